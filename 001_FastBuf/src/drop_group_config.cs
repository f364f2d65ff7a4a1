namespace FastBuf {
    /// <summary>
    /// One row of the drop group table: one drop group, keyed by drop_group_id; drop_pool_entry lists its pool ids split by bars. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class drop_group_config : ConfigExtensible {
        public int 	drop_group_id;
        public string 	drop_pool_entry;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        drop_group_id = ParseDecInt(fields[0]);
        drop_pool_entry = fields[1];
        }
        public override int getEntry() {
            return drop_group_id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
