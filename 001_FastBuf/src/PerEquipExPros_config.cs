/*
 * Reads one 26-column row by position into an ID, an EquipEvo value and two parallel groups of
 * twelve integers, keyed by ExpressionID through getEntry, while getStringEntry always returns an
 * empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipExPros_config : ConfigExtensible {
        public int 	ExpressionID;
        public int 	EquipEvo;
        /// <summary>
        /// RandProsID_n is read from column n + 1, covering columns 2 to 13, so RandProsID_1 comes
        /// from column 2 and RandProsID_12 from column 13.
        /// </summary>
        public int 	RandProsID_1;
        public int 	RandProsID_2;
        public int 	RandProsID_3;
        public int 	RandProsID_4;
        public int 	RandProsID_5;
        public int 	RandProsID_6;
        public int 	RandProsID_7;
        public int 	RandProsID_8;
        public int 	RandProsID_9;
        public int 	RandProsID_10;
        public int 	RandProsID_11;
        public int 	RandProsID_12;
        /// <summary>
        /// RandProb_n is read from column n + 13, covering columns 14 to 25. The two groups sit
        /// twelve columns apart, so RandProsID_5 and RandProb_5 come from columns 6 and 18.
        /// </summary>
        public int 	RandProb_1;
        public int 	RandProb_2;
        public int 	RandProb_3;
        public int 	RandProb_4;
        public int 	RandProb_5;
        public int 	RandProb_6;
        public int 	RandProb_7;
        public int 	RandProb_8;
        public int 	RandProb_9;
        public int 	RandProb_10;
        public int 	RandProb_11;
        public int 	RandProb_12;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // The row needs at least 26 columns, since column 25 is the last read. A shorter row
         // throws once a missing index is reached, with the earlier fields already set.
         var fields = s.Split('\t');
         var count = fields.Length;
        ExpressionID = ParseDecInt(fields[0]);
        EquipEvo = ParseDecInt(fields[1]);
        RandProsID_1 = ParseDecInt(fields[2]);
        RandProsID_2 = ParseDecInt(fields[3]);
        RandProsID_3 = ParseDecInt(fields[4]);
        RandProsID_4 = ParseDecInt(fields[5]);
        RandProsID_5 = ParseDecInt(fields[6]);
        RandProsID_6 = ParseDecInt(fields[7]);
        RandProsID_7 = ParseDecInt(fields[8]);
        RandProsID_8 = ParseDecInt(fields[9]);
        RandProsID_9 = ParseDecInt(fields[10]);
        RandProsID_10 = ParseDecInt(fields[11]);
        RandProsID_11 = ParseDecInt(fields[12]);
        RandProsID_12 = ParseDecInt(fields[13]);
        RandProb_1 = ParseDecInt(fields[14]);
        RandProb_2 = ParseDecInt(fields[15]);
        RandProb_3 = ParseDecInt(fields[16]);
        RandProb_4 = ParseDecInt(fields[17]);
        RandProb_5 = ParseDecInt(fields[18]);
        RandProb_6 = ParseDecInt(fields[19]);
        RandProb_7 = ParseDecInt(fields[20]);
        RandProb_8 = ParseDecInt(fields[21]);
        RandProb_9 = ParseDecInt(fields[22]);
        RandProb_10 = ParseDecInt(fields[23]);
        RandProb_11 = ParseDecInt(fields[24]);
        RandProb_12 = ParseDecInt(fields[25]);
        }
        public override int getEntry() {
            return ExpressionID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
