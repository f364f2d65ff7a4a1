namespace FastBuf {
    /// <summary>
    /// One row of the Dimension table: one kind of dimension draw, keyed by Index. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Dimension_config : ConfigExtensible {
        public int 	Index;
        public int 	Cost;
        public string 	Preview;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        Index = ParseDecInt(fields[0]);
        Cost = ParseDecInt(fields[1]);
        Preview = fields[2];
        }
        public override int getEntry() {
            return Index;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
