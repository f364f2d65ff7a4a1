/*
 * Parses a three-column row by position, keyed by Lv, with EnhanceRatio as a float and EnhanceGold
 * kept as unparsed text, while getStringEntry returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipEnhance_config : ConfigExtensible {
        public int 	Lv;
        public float 	EnhanceRatio;
        public string 	EnhanceGold;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        Lv = ParseDecInt(fields[0]);
        EnhanceRatio = ParseFloat(fields[1]);
        EnhanceGold = fields[2];
        }
        public override int getEntry() {
            return Lv;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
