namespace FastBuf {
    /// <summary>
    /// One row of the ConsumeItem table: one consumable item, keyed by ConsumeItemID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class ConsumeItem_config : ConfigExtensible {
        public int 	ConsumeItemID;
        public string 	Name;
        public string 	Desc;
        public string 	Icon;
        public int 	Type;
        public int 	Grade;
        public int 	Value;
        public int 	SellPrice;
        public int 	CubicPrice;
        public int 	CubicBuyReqLevel;
        public int 	RefineGold;
        public int 	romanLv;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ConsumeItemID = ParseDecInt(fields[0]);
        Name = fields[1];
        Desc = fields[2];
        Icon = fields[3];
        Type = ParseDecInt(fields[4]);
        Grade = ParseDecInt(fields[5]);
        Value = ParseDecInt(fields[6]);
        SellPrice = ParseDecInt(fields[7]);
        CubicPrice = ParseDecInt(fields[8]);
        CubicBuyReqLevel = ParseDecInt(fields[9]);
        RefineGold = ParseDecInt(fields[10]);
        romanLv = ParseDecInt(fields[11]);
        }
        public override int getEntry() {
            return ConsumeItemID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
