namespace FastBuf {
    /// <summary>
    /// One row of the AbyssSearch table: one abyss search step, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AbyssSearch_config : ConfigExtensible {
        public int 	ID;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
