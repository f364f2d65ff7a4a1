/*
 * Turns one tab-separated line of the chapter table into a Chapter_config row; the
 * ConfigExtensible helpers convert each number cell, so a blank or unparsable one becomes 0.
 * getEntry hands back ChapterID as the key the table is indexed by.
 */
namespace FastBuf {
    /// <summary>
    /// One row of the Chapter table: one chapter of the adventure map, keyed by ChapterID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Chapter_config : ConfigExtensible {
        public int 	ChapterID;
        public string 	Name;
        public int 	ReqLevel;
        public string 	BossHalfIcon;
        public int 	WantedBoxID;
        /// <summary>
        /// Columns 5 to 13 hold three normal slots, each a type, id and count triple.
        /// </summary>
        public int 	NorType1;
        public int 	NorID1;
        public int 	NorCnt1;
        public int 	NorType2;
        public int 	NorID2;
        public int 	NorCnt2;
        public int 	NorType3;
        public int 	NorID3;
        public int 	NorCnt3;
        /// <summary>
        /// Columns 14 to 22 repeat the same triple layout for three elite slots.
        /// </summary>
        public int 	EliteType1;
        public int 	EliteID1;
        public int 	EliteCnt1;
        public int 	EliteType2;
        public int 	EliteID2;
        public int 	EliteCnt2;
        public int 	EliteType3;
        public int 	EliteID3;
        public int 	EliteCnt3;
        public override void Deserialize (string buffer) {
         // Split keeps empty cells, so positions stay aligned. For example, "7\tX\t\t..." gives
         // fields[2] as an empty string, and ReqLevel becomes 0. Cells past index 22 are ignored.
         var fields = buffer.Split('\t');
        ChapterID = ParseDecInt(fields[0]);
        Name = fields[1];
        ReqLevel = ParseDecInt(fields[2]);
        BossHalfIcon = fields[3];
        WantedBoxID = ParseDecInt(fields[4]);
        NorType1 = ParseDecInt(fields[5]);
        NorID1 = ParseDecInt(fields[6]);
        NorCnt1 = ParseDecInt(fields[7]);
        NorType2 = ParseDecInt(fields[8]);
        NorID2 = ParseDecInt(fields[9]);
        NorCnt2 = ParseDecInt(fields[10]);
        NorType3 = ParseDecInt(fields[11]);
        NorID3 = ParseDecInt(fields[12]);
        NorCnt3 = ParseDecInt(fields[13]);
        EliteType1 = ParseDecInt(fields[14]);
        EliteID1 = ParseDecInt(fields[15]);
        EliteCnt1 = ParseDecInt(fields[16]);
        EliteType2 = ParseDecInt(fields[17]);
        EliteID2 = ParseDecInt(fields[18]);
        EliteCnt2 = ParseDecInt(fields[19]);
        EliteType3 = ParseDecInt(fields[20]);
        EliteID3 = ParseDecInt(fields[21]);
        EliteCnt3 = ParseDecInt(fields[22]);
        }
        public override int getEntry() {
            return ChapterID;
        }

        /// <summary>
        /// The row is keyed by an int, so there is no string key.
        /// </summary>
        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
