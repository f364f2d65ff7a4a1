namespace FastBuf {
    /// <summary>
    /// One row of the Charge table: one shop charge product, keyed by Entry. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Charge_config : ConfigExtensible {
        public int 	Entry;
        public string 	ProductID;
        public string 	Name;
        public string 	Recommend;
        public string 	Icon;
        public string 	DiamondsIcon;
        public int 	ShowType;
        public int 	ProductVal;
        public int 	ProductBoundVal;
        public string 	USARequirePrice;
        public string 	Reward;
        public int 	Limit;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        Entry = ParseDecInt(fields[0]);
        ProductID = fields[1];
        Name = fields[2];
        Recommend = fields[3];
        Icon = fields[4];
        DiamondsIcon = fields[5];
        ShowType = ParseDecInt(fields[6]);
        ProductVal = ParseDecInt(fields[7]);
        ProductBoundVal = ParseDecInt(fields[8]);
        USARequirePrice = fields[9];
        Reward = fields[10];
        Limit = ParseDecInt(fields[11]);
        }
        public override int getEntry() {
            return Entry;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
