/*
 * Reads a four-column tab-separated row by position, parsing ID and Level as integers and leaving
 * Rank and Reward as raw text, with getEntry returning ID.
 */
using FastBuf;
namespace FastBuf {
    public class MineRanking_config : ConfigExtensible {
        public int 	ID;
        public string 	Rank;
        public int 	Level;
        public string 	Reward;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        ID = ParseDecInt(fields[0]);
        Rank = fields[1];
        Level = ParseDecInt(fields[2]);
        Reward = fields[3];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
