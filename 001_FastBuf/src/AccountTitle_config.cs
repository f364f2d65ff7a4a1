namespace FastBuf {
    /// <summary>
    /// One row of the AccountTitle table: one account rank title, keyed by TitleID; the text columns hold string-table ids. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AccountTitle_config : ConfigExtensible {
        public int 	TitleID;
        public string 	RankType;
        public int 	Ranking;
        public string 	PictureName;
        public int 	MainTitleText;
        public int 	InfoTitleText;
        public int 	TitleDetails;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        TitleID = ParseDecInt(fields[0]);
        RankType = fields[1];
        Ranking = ParseDecInt(fields[2]);
        PictureName = fields[3];
        MainTitleText = ParseDecInt(fields[4]);
        InfoTitleText = ParseDecInt(fields[5]);
        TitleDetails = ParseDecInt(fields[6]);
        }
        public override int getEntry() {
            return TitleID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
