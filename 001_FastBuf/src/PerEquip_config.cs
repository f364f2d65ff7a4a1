/*
 * Deserializes one 29-column equipment row by fixed position, parsing integer columns with
 * ParseDecInt and keeping every other column as raw text, since none is read as float or bool.
 * getEntry returns EquipID and getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquip_config : ConfigExtensible {
        public int 	EquipID;
        public int 	UnitID;
        public int 	EquipEvo;
        public int 	Lv;
        public int 	EquipIndex;
        public string 	Icon;
        public string 	Name;
        /// <summary>
        /// AddStatMin and AddStatMax are stored as strings, unlike the SkillSpace and SkillNum
        /// min/max pairs that are parsed as integers; any comparison between them is left to
        /// callers.
        /// </summary>
        public string 	AddStatMin;
        public string 	AddStatMax;
        public int 	SkillSpaceMin;
        public int 	SkillSpaceMax;
        public int 	SkillNumMin;
        public int 	SkillNumMax;
        public int 	SkillEntryId;
        /// <summary>
        /// The consume and gold columns 14 to 17 are kept as unparsed text, including RecastGold,
        /// so no numeric conversion happens for them here.
        /// </summary>
        public string 	RecastConsume;
        public string 	RecastGold;
        public string 	InheritConsume;
        public string 	SmeltConsume;
        public int 	Expression;
        public int 	SellPrice;
        public string 	Model_Left;
        public string 	Model_Right;
        public string 	Effect_Left;
        public string 	Effect_Right;
        public string 	Model_Score;
        public string 	DressLevel;
        /// <summary>
        /// EffectSecondIsOn is read as an integer from column 26, apart from the two EffectSecond
        /// text columns 27 and 28 that follow it.
        /// </summary>
        public int 	EffectSecondIsOn;
        public string 	EffectSecond_Left;
        public string 	EffectSecond_Right;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // The row needs at least 29 columns, since the last read is column 28.
         var fields = s.Split('\t');
         var count = fields.Length;
        EquipID = ParseDecInt(fields[0]);
        UnitID = ParseDecInt(fields[1]);
        EquipEvo = ParseDecInt(fields[2]);
        Lv = ParseDecInt(fields[3]);
        EquipIndex = ParseDecInt(fields[4]);
        Icon = fields[5];
        Name = fields[6];
        AddStatMin = fields[7];
        AddStatMax = fields[8];
        SkillSpaceMin = ParseDecInt(fields[9]);
        SkillSpaceMax = ParseDecInt(fields[10]);
        SkillNumMin = ParseDecInt(fields[11]);
        SkillNumMax = ParseDecInt(fields[12]);
        SkillEntryId = ParseDecInt(fields[13]);
        RecastConsume = fields[14];
        RecastGold = fields[15];
        InheritConsume = fields[16];
        SmeltConsume = fields[17];
        Expression = ParseDecInt(fields[18]);
        SellPrice = ParseDecInt(fields[19]);
        Model_Left = fields[20];
        Model_Right = fields[21];
        Effect_Left = fields[22];
        Effect_Right = fields[23];
        Model_Score = fields[24];
        DressLevel = fields[25];
        EffectSecondIsOn = ParseDecInt(fields[26]);
        EffectSecond_Left = fields[27];
        EffectSecond_Right = fields[28];
        }
        public override int getEntry() {
            return EquipID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
