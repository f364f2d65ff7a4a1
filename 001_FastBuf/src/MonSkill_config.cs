/*
 * Turns one tab-separated row of thirteen columns into fields by fixed position: integer columns
 * via ParseDecInt, DamageRate via ParseFloat, and the name and resource columns as raw strings.
 * getEntry returns SkillID and getStringEntry returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class MonSkill_config : ConfigExtensible {
        public int 	SkillID;
        public string 	Name;
        public int 	Type;
        public int 	Attr;
        public int 	RangeType;
        public float 	DamageRate;
        /// <summary>
        /// MagicEffect1 and MagicEffect2 hold plain integers read from columns 6 and 7; no lookup
        /// into another table happens here.
        /// </summary>
        public int 	MagicEffect1;
        public int 	MagicEffect2;
        public int 	Cooltime;
        public int 	Tuff;
        public int 	God;
        public string 	Res_Ani;
        public string 	Res_Evt;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        SkillID = ParseDecInt(fields[0]);
        Name = fields[1];
        Type = ParseDecInt(fields[2]);
        Attr = ParseDecInt(fields[3]);
        RangeType = ParseDecInt(fields[4]);
        DamageRate = ParseFloat(fields[5]);
        MagicEffect1 = ParseDecInt(fields[6]);
        MagicEffect2 = ParseDecInt(fields[7]);
        Cooltime = ParseDecInt(fields[8]);
        Tuff = ParseDecInt(fields[9]);
        God = ParseDecInt(fields[10]);
        Res_Ani = fields[11];
        Res_Evt = fields[12];
        }
        public override int getEntry() {
            return SkillID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
