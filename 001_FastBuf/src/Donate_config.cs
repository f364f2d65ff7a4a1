namespace FastBuf {
    /// <summary>
    /// One row of the Donate table: one nobility donation step, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Donate_config : ConfigExtensible {
        public int 	ID;
        public int 	Num;
        public int 	RewardValue;
        public string 	RewardString;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Num = ParseDecInt(fields[1]);
        RewardValue = ParseDecInt(fields[2]);
        RewardString = fields[3];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
