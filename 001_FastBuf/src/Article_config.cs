namespace FastBuf {
    /// <summary>
    /// One row of the Article table: one object placed in a dungeon, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Article_config : ConfigExtensible {
        public int 	ID;
        public int 	Type;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Type = ParseDecInt(fields[1]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
