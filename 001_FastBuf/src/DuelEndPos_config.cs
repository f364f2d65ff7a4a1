namespace FastBuf {
    /// <summary>
    /// One row of the DuelEndPos table: the pose of one hero at the end of a duel, keyed by UnitID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class DuelEndPos_config : ConfigExtensible {
        public int 	UnitID;
        public float 	Scale;
        public float 	EAy0;
        public float 	EAy1;
        public float 	EAy2;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        UnitID = ParseDecInt(fields[0]);
        Scale = ParseFloat(fields[1]);
        EAy0 = ParseFloat(fields[2]);
        EAy1 = ParseFloat(fields[3]);
        EAy2 = ParseFloat(fields[4]);
        }
        public override int getEntry() {
            return UnitID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
