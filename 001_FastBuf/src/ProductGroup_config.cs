/*
 * Parses one 32-column row by position into a group ID, a type and thirty product ID slots, all as
 * integers through ParseDecInt. getEntry returns ProductGroupID and getStringEntry always returns
 * an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class ProductGroup_config : ConfigExtensible {
        public int 	ProductGroupID;
        public int 	ProductType;
        /// <summary>
        /// ProductIDn is read from column n + 1, so ProductID1 comes from column 2, ProductID15
        /// from column 16 and ProductID30 from column 31. The slots are separate fields, not an
        /// array, so code walking them must name each one.
        /// </summary>
        public int 	ProductID1;
        public int 	ProductID2;
        public int 	ProductID3;
        public int 	ProductID4;
        public int 	ProductID5;
        public int 	ProductID6;
        public int 	ProductID7;
        public int 	ProductID8;
        public int 	ProductID9;
        public int 	ProductID10;
        public int 	ProductID11;
        public int 	ProductID12;
        public int 	ProductID13;
        public int 	ProductID14;
        public int 	ProductID15;
        public int 	ProductID16;
        public int 	ProductID17;
        public int 	ProductID18;
        public int 	ProductID19;
        public int 	ProductID20;
        public int 	ProductID21;
        public int 	ProductID22;
        public int 	ProductID23;
        public int 	ProductID24;
        public int 	ProductID25;
        public int 	ProductID26;
        public int 	ProductID27;
        public int 	ProductID28;
        public int 	ProductID29;
        public int 	ProductID30;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // Every column up to index 31 is required. A row with 31 or fewer columns throws
         // IndexOutOfRangeException at the first missing index, after the fields before it were
         // already overwritten. Empty slots still need their tab so that later slots keep their
         // positions, and what an empty text yields is up to ParseDecInt.
         var fields = s.Split('\t');
         var count = fields.Length;
        ProductGroupID = ParseDecInt(fields[0]);
        ProductType = ParseDecInt(fields[1]);
        ProductID1 = ParseDecInt(fields[2]);
        ProductID2 = ParseDecInt(fields[3]);
        ProductID3 = ParseDecInt(fields[4]);
        ProductID4 = ParseDecInt(fields[5]);
        ProductID5 = ParseDecInt(fields[6]);
        ProductID6 = ParseDecInt(fields[7]);
        ProductID7 = ParseDecInt(fields[8]);
        ProductID8 = ParseDecInt(fields[9]);
        ProductID9 = ParseDecInt(fields[10]);
        ProductID10 = ParseDecInt(fields[11]);
        ProductID11 = ParseDecInt(fields[12]);
        ProductID12 = ParseDecInt(fields[13]);
        ProductID13 = ParseDecInt(fields[14]);
        ProductID14 = ParseDecInt(fields[15]);
        ProductID15 = ParseDecInt(fields[16]);
        ProductID16 = ParseDecInt(fields[17]);
        ProductID17 = ParseDecInt(fields[18]);
        ProductID18 = ParseDecInt(fields[19]);
        ProductID19 = ParseDecInt(fields[20]);
        ProductID20 = ParseDecInt(fields[21]);
        ProductID21 = ParseDecInt(fields[22]);
        ProductID22 = ParseDecInt(fields[23]);
        ProductID23 = ParseDecInt(fields[24]);
        ProductID24 = ParseDecInt(fields[25]);
        ProductID25 = ParseDecInt(fields[26]);
        ProductID26 = ParseDecInt(fields[27]);
        ProductID27 = ParseDecInt(fields[28]);
        ProductID28 = ParseDecInt(fields[29]);
        ProductID29 = ParseDecInt(fields[30]);
        ProductID30 = ParseDecInt(fields[31]);
        }
        /// <summary>
        /// Two rows with the same ProductGroupID return the same entry; nothing here detects that.
        /// </summary>
        public override int getEntry() {
            return ProductGroupID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
