/*
 * Maps one tab-separated row of twelve columns, by position, onto integer fields parsed with
 * ParseDecInt and text fields such as Cmd and the two picture names, which are stored unparsed;
 * getEntry returns Id and getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class MainUiFunClient_config : ConfigExtensible {
        public int 	Id;
        public string 	Name;
        public int 	Type;
        public int 	IsAutoRoad;
        public int 	LimitLevelId;
        public string 	Cmd;
        public string 	NormalPic;
        public string 	GreyPic;
        public int 	AlarmType;
        public int 	AlarmParam;
        public string 	TutorialTag;
        public int 	CJState;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // Text columns keep the exact characters between tabs, so Cmd or TutorialTag is an empty
         // string when two tabs are adjacent.
         var fields = s.Split('\t');
         var count = fields.Length;
        Id = ParseDecInt(fields[0]);
        Name = fields[1];
        Type = ParseDecInt(fields[2]);
        IsAutoRoad = ParseDecInt(fields[3]);
        LimitLevelId = ParseDecInt(fields[4]);
        Cmd = fields[5];
        NormalPic = fields[6];
        GreyPic = fields[7];
        AlarmType = ParseDecInt(fields[8]);
        AlarmParam = ParseDecInt(fields[9]);
        TutorialTag = fields[10];
        CJState = ParseDecInt(fields[11]);
        }
        public override int getEntry() {
            return Id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
