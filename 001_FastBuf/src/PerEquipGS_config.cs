/*
 * Parses a two-column row, SpecialStat as an integer that getEntry uses as the entry and
 * AbilityRatio as a float, while getStringEntry returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipGS_config : ConfigExtensible {
        public int 	SpecialStat;
        public float 	AbilityRatio;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        SpecialStat = ParseDecInt(fields[0]);
        AbilityRatio = ParseFloat(fields[1]);
        }
        public override int getEntry() {
            return SpecialStat;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
