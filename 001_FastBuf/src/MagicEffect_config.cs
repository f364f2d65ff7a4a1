/*
 * Holds one row of a tab-separated magic effect table. Deserialize splits the row on tabs and
 * assigns 46 columns by fixed position. Numeric columns go through the inherited ParseDecInt,
 * ParseFloat and ParseBool helpers, and text columns are kept as raw strings. getEntry exposes ID
 * as the row's integer key, while getStringEntry always returns an empty string. Until Deserialize
 * runs, the fields keep their C# defaults.
 */
using FastBuf;
namespace FastBuf {
    public class MagicEffect_config : ConfigExtensible {
        public int 	ID;
        public string 	Name;
        public string 	DescHeader;
        public string 	Icon;
        public float 	Duration;
        public float 	AuraDuration;
        public int 	AbState;
        public int 	HitRatioBase;
        public int 	HitRatioGrowth;
        public int 	stack;
        public int 	Party;
        public string 	Effect;
        /// <summary>
        /// Columns 12 to 41 form three effect slots of ten columns each, in the same order: type,
        /// attribute type, value, growth, base ratio, growth ratio, damage rate, interval, needed
        /// buff, description. Slot k starts at column 12 + 10*(k-1), so slot 2 starts at 22 and
        /// slot 3 at 32.
        /// </summary>
        public int 	EffType1;
        public int 	EffAttrType1;
        public float 	EffValue1;
        public float 	EffGrowth1;
        public float 	BaseRatio1;
        public float 	GrowthRatio1;
        public float 	DamageRate1;
        public float 	interval1;
        public int 	NeedBUFF1;
        public string 	EffDesc1;
        public int 	EffType2;
        public int 	EffAttrType2;
        public float 	EffValue2;
        public float 	EffGrowth2;
        public float 	BaseRatio2;
        public float 	GrowthRatio2;
        public float 	DamageRate2;
        public float 	interval2;
        public int 	NeedBUFF2;
        public string 	EffDesc2;
        public int 	EffType3;
        public int 	EffAttrType3;
        public float 	EffValue3;
        public float 	EffGrowth3;
        public float 	BaseRatio3;
        public float 	GrowthRatio3;
        public float 	DamageRate3;
        public float 	interval3;
        public int 	NeedBUFF3;
        public string 	EffDesc3;
        public bool 	IsSpecial;
        public int 	NextBuffID;
        public string 	PassiveHitBuff;
        public int 	SignID;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // Splitting on a single char keeps empty entries, so two adjacent tabs give an empty
         // string at that index and do not shift later columns. A row with fewer than 46 columns
         // throws IndexOutOfRangeException at the first missing index, after the earlier fields
         // were already assigned. Columns past index 45 are ignored.
         var fields = s.Split('\t');
         var count = fields.Length;
        ID = ParseDecInt(fields[0]);
        Name = fields[1];
        DescHeader = fields[2];
        Icon = fields[3];
        Duration = ParseFloat(fields[4]);
        AuraDuration = ParseFloat(fields[5]);
        AbState = ParseDecInt(fields[6]);
        HitRatioBase = ParseDecInt(fields[7]);
        HitRatioGrowth = ParseDecInt(fields[8]);
        stack = ParseDecInt(fields[9]);
        Party = ParseDecInt(fields[10]);
        Effect = fields[11];
        EffType1 = ParseDecInt(fields[12]);
        EffAttrType1 = ParseDecInt(fields[13]);
        EffValue1 = ParseFloat(fields[14]);
        EffGrowth1 = ParseFloat(fields[15]);
        BaseRatio1 = ParseFloat(fields[16]);
        GrowthRatio1 = ParseFloat(fields[17]);
        DamageRate1 = ParseFloat(fields[18]);
        interval1 = ParseFloat(fields[19]);
        NeedBUFF1 = ParseDecInt(fields[20]);
        EffDesc1 = fields[21];
        EffType2 = ParseDecInt(fields[22]);
        EffAttrType2 = ParseDecInt(fields[23]);
        EffValue2 = ParseFloat(fields[24]);
        EffGrowth2 = ParseFloat(fields[25]);
        BaseRatio2 = ParseFloat(fields[26]);
        GrowthRatio2 = ParseFloat(fields[27]);
        DamageRate2 = ParseFloat(fields[28]);
        interval2 = ParseFloat(fields[29]);
        NeedBUFF2 = ParseDecInt(fields[30]);
        EffDesc2 = fields[31];
        EffType3 = ParseDecInt(fields[32]);
        EffAttrType3 = ParseDecInt(fields[33]);
        EffValue3 = ParseFloat(fields[34]);
        EffGrowth3 = ParseFloat(fields[35]);
        BaseRatio3 = ParseFloat(fields[36]);
        GrowthRatio3 = ParseFloat(fields[37]);
        DamageRate3 = ParseFloat(fields[38]);
        interval3 = ParseFloat(fields[39]);
        NeedBUFF3 = ParseDecInt(fields[40]);
        EffDesc3 = fields[41];
        // IsSpecial is the only column in this row parsed as a bool.
        IsSpecial = ParseBool(fields[42], true);
        NextBuffID = ParseDecInt(fields[43]);
        PassiveHitBuff = fields[44];
        SignID = ParseDecInt(fields[45]);
        }
        /// <summary>
        /// Returns ID, so two rows that share an ID give equal entries; nothing here checks for
        /// duplicates.
        /// </summary>
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
