namespace FastBuf {
    /// <summary>
    /// One row of the Attend_Info table: one day of the monthly attendance reward, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Attend_Info_config : ConfigExtensible {
        public int 	ID;
        public int 	Month;
        public int 	AttendCnt;
        public int 	RewardType;
        public int 	RewardID;
        public int 	RewardCnt;
        public int 	DoubleVIP;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Month = ParseDecInt(fields[1]);
        AttendCnt = ParseDecInt(fields[2]);
        RewardType = ParseDecInt(fields[3]);
        RewardID = ParseDecInt(fields[4]);
        RewardCnt = ParseDecInt(fields[5]);
        DoubleVIP = ParseDecInt(fields[6]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
