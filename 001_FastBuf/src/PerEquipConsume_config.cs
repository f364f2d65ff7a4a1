/*
 * Reads five integer columns by position, taking Type from column 0 as the entry and then Lock0 to
 * Lock3 from columns 1 to 4, so LockN comes from column N + 1.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipConsume_config : ConfigExtensible {
        public int 	Type;
        public int 	Lock0;
        public int 	Lock1;
        public int 	Lock2;
        public int 	Lock3;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        Type = ParseDecInt(fields[0]);
        Lock0 = ParseDecInt(fields[1]);
        Lock1 = ParseDecInt(fields[2]);
        Lock2 = ParseDecInt(fields[3]);
        Lock3 = ParseDecInt(fields[4]);
        }
        public override int getEntry() {
            return Type;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
