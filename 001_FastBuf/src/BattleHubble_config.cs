namespace FastBuf {
    /// <summary>
    /// One row of the BattleHubble table: one talk bubble shown in battle, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class BattleHubble_config : ConfigExtensible {
        public int 	ID;
        public int 	TalkType;
        public int 	TalkValue1;
        public int 	TalkValue2;
        public int 	IsRepeat;
        public int 	TalkHero;
        public string 	TalkContent;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        TalkType = ParseDecInt(fields[1]);
        TalkValue1 = ParseDecInt(fields[2]);
        TalkValue2 = ParseDecInt(fields[3]);
        IsRepeat = ParseDecInt(fields[4]);
        TalkHero = ParseDecInt(fields[5]);
        TalkContent = fields[6];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
