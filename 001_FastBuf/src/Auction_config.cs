namespace FastBuf {
    /// <summary>
    /// One row of the Auction table: one auction goods class, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Auction_config : ConfigExtensible {
        public int 	ID;
        public int 	AuctionType;
        public int 	Ftype;
        public string 	Stype;
        public int 	Ttype;
        public string 	Icon;
        public string 	ItemID;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        AuctionType = ParseDecInt(fields[1]);
        Ftype = ParseDecInt(fields[2]);
        Stype = fields[3];
        Ttype = ParseDecInt(fields[4]);
        Icon = fields[5];
        ItemID = fields[6];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
