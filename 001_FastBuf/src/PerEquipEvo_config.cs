/*
 * Parses thirteen integer columns by position into one row keyed by RandmID, with the five weight
 * columns and the five plain color columns following in the same color order; getStringEntry
 * always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class PerEquipEvo_config : ConfigExtensible {
        public int 	RandmID;
        public int 	EquipEvo;
        public int 	Stat;
        /// <summary>
        /// Weights sit in columns 3 to 7 and their matching values in columns 8 to 12, five apart.
        /// For example, the Blue pair is read from columns 5 and 10.
        /// </summary>
        public int 	WhiteWeight;
        public int 	GreenWeight;
        public int 	BlueWeight;
        public int 	PurpleWeight;
        public int 	OrangeWeight;
        public int 	White;
        public int 	Green;
        public int 	Blue;
        public int 	Purple;
        public int 	Orange;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        RandmID = ParseDecInt(fields[0]);
        EquipEvo = ParseDecInt(fields[1]);
        Stat = ParseDecInt(fields[2]);
        WhiteWeight = ParseDecInt(fields[3]);
        GreenWeight = ParseDecInt(fields[4]);
        BlueWeight = ParseDecInt(fields[5]);
        PurpleWeight = ParseDecInt(fields[6]);
        OrangeWeight = ParseDecInt(fields[7]);
        White = ParseDecInt(fields[8]);
        Green = ParseDecInt(fields[9]);
        Blue = ParseDecInt(fields[10]);
        Purple = ParseDecInt(fields[11]);
        Orange = ParseDecInt(fields[12]);
        }
        public override int getEntry() {
            return RandmID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
