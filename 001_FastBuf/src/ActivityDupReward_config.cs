namespace FastBuf {
    /// <summary>
    /// One row of the ActivityDupReward table: the labyrinth clear points of one activity dungeon and the reward of each, keyed by DupID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class ActivityDupReward_config : ConfigExtensible {
        public int 	DupID;
        public float 	ClearLabyrinthPoint1;
        public float 	ClearLabyrinthPoint2;
        public float 	ClearLabyrinthPoint3;
        public float 	ClearLabyrinthPoint4;
        public int 	ClearReward1;
        public int 	ClearReward2;
        public int 	ClearReward3;
        public int 	ClearReward4;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        DupID = ParseDecInt(fields[0]);
        ClearLabyrinthPoint1 = ParseFloat(fields[1]);
        ClearLabyrinthPoint2 = ParseFloat(fields[2]);
        ClearLabyrinthPoint3 = ParseFloat(fields[3]);
        ClearLabyrinthPoint4 = ParseFloat(fields[4]);
        ClearReward1 = ParseDecInt(fields[5]);
        ClearReward2 = ParseDecInt(fields[6]);
        ClearReward3 = ParseDecInt(fields[7]);
        ClearReward4 = ParseDecInt(fields[8]);
        }
        public override int getEntry() {
            return DupID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
