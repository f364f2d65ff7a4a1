/*
 * Parses four integer columns from one tab-separated row by position and uses Lv as the integer
 * entry; getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class MineRobSearchCost_config : ConfigExtensible {
        public int 	Lv;
        public int 	Cost;
        public int 	Gold;
        public int 	ExpBook;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // A row shorter than four columns throws when column 3 is read.
         var fields = s.Split('\t');
         var count = fields.Length;
        Lv = ParseDecInt(fields[0]);
        Cost = ParseDecInt(fields[1]);
        Gold = ParseDecInt(fields[2]);
        ExpBook = ParseDecInt(fields[3]);
        }
        public override int getEntry() {
            return Lv;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
