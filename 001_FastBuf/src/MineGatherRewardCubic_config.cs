/*
 * Parses a three-column integer row by position, keyed through getEntry by the value in column 0
 * (TimeHour), and getStringEntry returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class MineGatherRewardCubic_config : ConfigExtensible {
        public int 	TimeHour;
        public int 	RewardCubic;
        public int 	IfRandomBox;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        TimeHour = ParseDecInt(fields[0]);
        RewardCubic = ParseDecInt(fields[1]);
        IfRandomBox = ParseDecInt(fields[2]);
        }
        /// <summary>
        /// Rows with the same TimeHour produce the same entry value.
        /// </summary>
        public override int getEntry() {
            return TimeHour;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
