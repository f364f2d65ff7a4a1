/*
 * Deserializes one monster row from tab-separated text into 51 fields by fixed column position.
 * Integer and float columns are parsed with the inherited helpers, and text columns are stored
 * unchanged. getEntry returns UnitID as the integer entry and getStringEntry always returns an
 * empty string. The assignment order in Deserialize must match the table's column layout exactly,
 * since nothing checks headers or names.
 */
using FastBuf;
namespace FastBuf {
    public class Monster_config : ConfigExtensible {
        public int 	UnitID;
        public string 	Nick;
        public string 	Name;
        public string 	Body;
        public int 	Pierce;
        public int 	Immune;
        public string 	AtkId;
        /// <summary>
        /// The ten skill slots occupy columns 7 to 16 in order, so SkillIDn is read from column n +
        /// 6. For example, SkillID1 comes from column 7 and SkillID10 from column 16.
        /// </summary>
        public int 	SkillID1;
        public int 	SkillID2;
        public int 	SkillID3;
        public int 	SkillID4;
        public int 	SkillID5;
        public int 	SkillID6;
        public int 	SkillID7;
        public int 	SkillID8;
        public int 	SkillID9;
        public int 	SkillID10;
        public string 	Res;
        public string 	ActionID;
        public string 	Icon;
        public int 	SpecialStat;
        public float 	GrowthStat1;
        public float 	GrowthStat2;
        public float 	GrowthStat3;
        public float 	GrowthStat4;
        public float 	CooltimeRatio;
        public float 	AbnormalReduce;
        public int 	IsCounterattack;
        public float 	ValueCounterattack;
        public string 	Desc;
        public int 	Point;
        /// <summary>
        /// Columns 31 to 40 hold ten float stats in a fixed order from MaxHP to Attack. Swapping
        /// two of these assignments would silently exchange values, since all of them share the
        /// same type.
        /// </summary>
        public float 	MaxHP;
        public float 	PhysicAttack;
        public float 	MagicAttack;
        public float 	PhysicDefence;
        public float 	MagicDefence;
        public float 	Critical;
        public float 	ImmuneCritical;
        public float 	Hit;
        public float 	Dodge;
        public float 	Attack;
        /// <summary>
        /// AIDistance, AICDRate, DefaultBehavior and TriggerAI, along with TreeAi and M_SkillID,
        /// stay as raw strings; Deserialize neither splits nor validates them.
        /// </summary>
        public string 	AIDistance;
        public string 	AICDRate;
        public string 	DefaultBehavior;
        public string 	TriggerAI;
        public float 	DistFar;
        public int 	Desire;
        public int 	DesireDes;
        public string 	TreeAi;
        public string 	M_SkillID;
        public int 	IsNew;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // The row needs at least 51 columns because the last read is column 50. Extra trailing
         // columns are ignored, and a short row throws IndexOutOfRangeException after the earlier
         // fields were already set.
         var fields = s.Split('\t');
         var count = fields.Length;
        UnitID = ParseDecInt(fields[0]);
        Nick = fields[1];
        Name = fields[2];
        Body = fields[3];
        Pierce = ParseDecInt(fields[4]);
        Immune = ParseDecInt(fields[5]);
        AtkId = fields[6];
        SkillID1 = ParseDecInt(fields[7]);
        SkillID2 = ParseDecInt(fields[8]);
        SkillID3 = ParseDecInt(fields[9]);
        SkillID4 = ParseDecInt(fields[10]);
        SkillID5 = ParseDecInt(fields[11]);
        SkillID6 = ParseDecInt(fields[12]);
        SkillID7 = ParseDecInt(fields[13]);
        SkillID8 = ParseDecInt(fields[14]);
        SkillID9 = ParseDecInt(fields[15]);
        SkillID10 = ParseDecInt(fields[16]);
        Res = fields[17];
        ActionID = fields[18];
        Icon = fields[19];
        SpecialStat = ParseDecInt(fields[20]);
        GrowthStat1 = ParseFloat(fields[21]);
        GrowthStat2 = ParseFloat(fields[22]);
        GrowthStat3 = ParseFloat(fields[23]);
        GrowthStat4 = ParseFloat(fields[24]);
        CooltimeRatio = ParseFloat(fields[25]);
        AbnormalReduce = ParseFloat(fields[26]);
        IsCounterattack = ParseDecInt(fields[27]);
        ValueCounterattack = ParseFloat(fields[28]);
        Desc = fields[29];
        Point = ParseDecInt(fields[30]);
        MaxHP = ParseFloat(fields[31]);
        PhysicAttack = ParseFloat(fields[32]);
        MagicAttack = ParseFloat(fields[33]);
        PhysicDefence = ParseFloat(fields[34]);
        MagicDefence = ParseFloat(fields[35]);
        Critical = ParseFloat(fields[36]);
        ImmuneCritical = ParseFloat(fields[37]);
        Hit = ParseFloat(fields[38]);
        Dodge = ParseFloat(fields[39]);
        Attack = ParseFloat(fields[40]);
        AIDistance = fields[41];
        AICDRate = fields[42];
        DefaultBehavior = fields[43];
        TriggerAI = fields[44];
        DistFar = ParseFloat(fields[45]);
        Desire = ParseDecInt(fields[46]);
        DesireDes = ParseDecInt(fields[47]);
        TreeAi = fields[48];
        M_SkillID = fields[49];
        IsNew = ParseDecInt(fields[50]);
        }
        public override int getEntry() {
            return UnitID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
