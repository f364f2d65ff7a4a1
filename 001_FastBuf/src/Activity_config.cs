namespace FastBuf {
    /// <summary>
    /// One row of the Activity table: one activity, keyed by its event type. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Activity_config : ConfigExtensible {
        public int 	ID;
        public string 	ActivityName;
        public string 	ActivityTitle;
        public string 	ActivityDesc;
        public string 	ActivityDec;
        public string 	ActivityIcon;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        ActivityName = fields[1];
        ActivityTitle = fields[2];
        ActivityDesc = fields[3];
        ActivityDec = fields[4];
        ActivityIcon = fields[5];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
