/*
 * Reads one tab-separated row of four columns by position, with DMG as the only float column,
 * exposes ID as the integer entry, and returns an empty string from getStringEntry.
 */
using FastBuf;
namespace FastBuf {
    public class MagicSign_config : ConfigExtensible {
        public int 	ID;
        public int 	Type;
        public float 	DMG;
        public int 	EffectID;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        ID = ParseDecInt(fields[0]);
        Type = ParseDecInt(fields[1]);
        DMG = ParseFloat(fields[2]);
        EffectID = ParseDecInt(fields[3]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
