namespace FastBuf {
    /// <summary>
    /// One row of the AdventureGrade table: one adventure grade, keyed by Grade. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AdventureGrade_config : ConfigExtensible {
        public int 	Grade;
        public string 	AdventureName;
        public int 	LvLimit;
        public int 	ConditionDunID;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        Grade = ParseDecInt(fields[0]);
        AdventureName = fields[1];
        LvLimit = ParseDecInt(fields[2]);
        ConditionDunID = ParseDecInt(fields[3]);
        }
        public override int getEntry() {
            return Grade;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
