/*
 * Parses a seven-column row by position, turning MonGroupID and Boss into integers and storing the
 * five columns between them as unparsed strings, with getEntry returning MonGroupID.
 */
using FastBuf;
namespace FastBuf {
    public class MonsterGroup_config : ConfigExtensible {
        public int 	MonGroupID;
        /// <summary>
        /// WeakMon, WeakOrder, StrongMon, StrongOrder and BossAssistant keep their column text as
        /// is, so any inner format in those columns is left for callers to split.
        /// </summary>
        public string 	WeakMon;
        public string 	WeakOrder;
        public string 	StrongMon;
        public string 	StrongOrder;
        public string 	BossAssistant;
        public int 	Boss;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        MonGroupID = ParseDecInt(fields[0]);
        WeakMon = fields[1];
        WeakOrder = fields[2];
        StrongMon = fields[3];
        StrongOrder = fields[4];
        BossAssistant = fields[5];
        Boss = ParseDecInt(fields[6]);
        }
        public override int getEntry() {
            return MonGroupID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
