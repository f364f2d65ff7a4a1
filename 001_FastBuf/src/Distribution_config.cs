namespace FastBuf {
    /// <summary>
    /// One row of the Distribution table: what stands in one dungeon, keyed by DunID; TrapID is a list split by bars. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Distribution_config : ConfigExtensible {
        public int 	DunID;
        public string 	TrapID;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        DunID = ParseDecInt(fields[0]);
        TrapID = fields[1];
        }
        public override int getEntry() {
            return DunID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
