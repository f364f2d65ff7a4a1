/*
 * Fills 34 fields from one tab-separated row by fixed position, converting integer and float
 * columns with the inherited parsers and keeping name and resource columns as text. getEntry
 * returns ID and getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class Npcbase_config : ConfigExtensible {
        public int 	ID;
        public string 	Name;
        /// <summary>
        /// Columns whose names start with Is, such as IsShowName, IsHaveEffect, IsHaveAnimate and
        /// IsNeedLight, are read as int with ParseDecInt rather than as bool.
        /// </summary>
        public int 	IsShowName;
        public int 	isShowInBlood;
        public int 	card_entry;
        public float 	modelHeight;
        public int 	IsHaveEffect;
        public float 	EffectRadius;
        public string 	EffectPrefabName;
        public int 	IsHaveAnimate;
        public float 	AnimateRadius;
        public string 	EnterAnimateName;
        public string 	LeaveAnimateName;
        public int 	cardQuality;
        /// <summary>
        /// PosX, PosY and PosZ come from consecutive columns 14 to 16, followed by Axis and Scale
        /// in columns 17 and 18.
        /// </summary>
        public float 	PosX;
        public float 	PosY;
        public float 	PosZ;
        public float 	Axis;
        public float 	Scale;
        public int 	Type;
        public int 	IsQuest;
        public float 	CameraHeight;
        public int 	billboard_offset;
        public string 	ResName;
        public int 	FuncType;
        public int 	IsOpen;
        public int 	IsNeedLight;
        /// <summary>
        /// The light columns run from 27 to 32: three float position values, then range and
        /// intensity, then LightColor kept as unparsed text.
        /// </summary>
        public float 	LightPosX;
        public float 	LightPosY;
        public float 	LightPosZ;
        public float 	LightRange;
        public float 	LightIntensity;
        public string 	LightColor;
        public int 	NpcWid;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // The last column read is 33 (NpcWid), so the row needs at least 34 tab-separated
         // columns; any extra columns are ignored.
         var fields = s.Split('\t');
         var count = fields.Length;
        ID = ParseDecInt(fields[0]);
        Name = fields[1];
        IsShowName = ParseDecInt(fields[2]);
        isShowInBlood = ParseDecInt(fields[3]);
        card_entry = ParseDecInt(fields[4]);
        modelHeight = ParseFloat(fields[5]);
        IsHaveEffect = ParseDecInt(fields[6]);
        EffectRadius = ParseFloat(fields[7]);
        EffectPrefabName = fields[8];
        IsHaveAnimate = ParseDecInt(fields[9]);
        AnimateRadius = ParseFloat(fields[10]);
        EnterAnimateName = fields[11];
        LeaveAnimateName = fields[12];
        cardQuality = ParseDecInt(fields[13]);
        PosX = ParseFloat(fields[14]);
        PosY = ParseFloat(fields[15]);
        PosZ = ParseFloat(fields[16]);
        Axis = ParseFloat(fields[17]);
        Scale = ParseFloat(fields[18]);
        Type = ParseDecInt(fields[19]);
        IsQuest = ParseDecInt(fields[20]);
        CameraHeight = ParseFloat(fields[21]);
        billboard_offset = ParseDecInt(fields[22]);
        ResName = fields[23];
        FuncType = ParseDecInt(fields[24]);
        IsOpen = ParseDecInt(fields[25]);
        IsNeedLight = ParseDecInt(fields[26]);
        LightPosX = ParseFloat(fields[27]);
        LightPosY = ParseFloat(fields[28]);
        LightPosZ = ParseFloat(fields[29]);
        LightRange = ParseFloat(fields[30]);
        LightIntensity = ParseFloat(fields[31]);
        LightColor = fields[32];
        NpcWid = ParseDecInt(fields[33]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
