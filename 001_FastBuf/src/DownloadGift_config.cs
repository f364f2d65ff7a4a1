namespace FastBuf {
    /// <summary>
    /// One row of the DownloadGift table: one page of the download-gift intro, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class DownloadGift_config : ConfigExtensible {
        public int 	ID;
        public string 	Icon;
        public string 	Recommend;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Icon = fields[1];
        Recommend = fields[2];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
