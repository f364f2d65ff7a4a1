namespace FastBuf {
    /// <summary>
    /// One row of the drop scheme table: one drop scheme, keyed by drop_scheme_id; drop_group_entry lists its group ids split by bars. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class drop_scheme_config : ConfigExtensible {
        public int 	drop_scheme_id;
        public string 	drop_group_entry;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        drop_scheme_id = ParseDecInt(fields[0]);
        drop_group_entry = fields[1];
        }
        public override int getEntry() {
            return drop_scheme_id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
