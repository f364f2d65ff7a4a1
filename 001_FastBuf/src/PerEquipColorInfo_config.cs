/*
 * Parses five columns of one row by position, keyed by EvoStep from column 0, keeping Name and
 * Frame as text and the others as integers, while getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipColorInfo_config : ConfigExtensible {
        public int 	EvoStep;
        public string 	Name;
        public int 	ColorType;
        public string 	Frame;
        public int 	StatCount;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        EvoStep = ParseDecInt(fields[0]);
        Name = fields[1];
        ColorType = ParseDecInt(fields[2]);
        Frame = fields[3];
        StatCount = ParseDecInt(fields[4]);
        }
        public override int getEntry() {
            return EvoStep;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
