namespace FastBuf {
    /// <summary>
    /// One row of the drop list table: the top level of a drop list (list, scheme, group, pool), keyed by drop_list_id; drop_scheme lists its scheme ids split by bars. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class drop_list_config : ConfigExtensible {
        public int 	drop_list_id;
        public string 	drop_scheme;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        drop_list_id = ParseDecInt(fields[0]);
        drop_scheme = fields[1];
        }
        public override int getEntry() {
            return drop_list_id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
