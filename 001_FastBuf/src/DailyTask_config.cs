namespace FastBuf {
    /// <summary>
    /// One row of the DailyTask table: one daily task, keyed by TaskId, with where its go-to button leads (IsAutoRoad 0 walks there, else BtnGoTo opens a function; CmdStr is the command the task row runs). Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class DailyTask_config : ConfigExtensible {
        public int 	TaskId;
        public string 	TaskName;
        public string 	TaskDesc;
        public string 	Icon;
        public int 	TaskMutipleSolo;
        public int 	Conditoin;
        public int 	Liveness;
        public int 	LevelLimitID;
        public string 	RewardValue;
        public int 	IsAutoRoad;
        public int 	BtnGoTo;
        public string 	CmdStr;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        TaskId = ParseDecInt(fields[0]);
        TaskName = fields[1];
        TaskDesc = fields[2];
        Icon = fields[3];
        TaskMutipleSolo = ParseDecInt(fields[4]);
        Conditoin = ParseDecInt(fields[5]);
        Liveness = ParseDecInt(fields[6]);
        LevelLimitID = ParseDecInt(fields[7]);
        RewardValue = fields[8];
        IsAutoRoad = ParseDecInt(fields[9]);
        BtnGoTo = ParseDecInt(fields[10]);
        CmdStr = fields[11];
        }
        public override int getEntry() {
            return TaskId;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
