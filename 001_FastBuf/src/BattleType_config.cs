using FastBuf;
namespace FastBuf {
    /// <summary>
    /// One row of the battle type table, keyed by ID (a dungeon's DunType). Times are in seconds
    /// except the two pre-input revisions, which are in milliseconds; bool columns hold 0 or 1.
    /// </summary>
    public class BattleType_config : ConfigExtensible {
        public int 	ID;
        public float 	TotalTime;
        public bool 	OverTime2Lose;
        public float 	RiotTime;
        public float 	RiotRatio;
        public float 	NPCBuffCD;
        public bool 	EnableHitRate;
        public float 	PreOperateRevise;
        public float 	PreComboRevise;
        public float 	DamageTextScale;
        public bool 	EnableEffectOptimize;
        public int 	EnterCGType;
        public float 	ClientLoadingTimeOut;
        public override void Deserialize (string buffer) {
         // Thirteen columns are read by position. A shorter line throws IndexOutOfRangeException.
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        TotalTime = ParseFloat(fields[1]);
        OverTime2Lose = ParseBool(fields[2], true);
        RiotTime = ParseFloat(fields[3]);
        RiotRatio = ParseFloat(fields[4]);
        NPCBuffCD = ParseFloat(fields[5]);
        EnableHitRate = ParseBool(fields[6], true);
        PreOperateRevise = ParseFloat(fields[7]);
        PreComboRevise = ParseFloat(fields[8]);
        DamageTextScale = ParseFloat(fields[9]);
        EnableEffectOptimize = ParseBool(fields[10], true);
        EnterCGType = ParseDecInt(fields[11]);
        ClientLoadingTimeOut = ParseFloat(fields[12]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
