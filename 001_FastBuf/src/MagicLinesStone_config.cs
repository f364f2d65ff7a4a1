/*
 * Parses one tab-separated row of five integer columns by position into the gem slot fields, keyed
 * by GemSlotID through getEntry, and getStringEntry always returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class MagicLinesStone_config : ConfigExtensible {
        public int 	GemSlotID;
        public int 	TattooingType;
        public int 	GemType;
        public int 	GemPlace;
        public int 	OpenLv;
        public override void Deserialize (string buffer) {
             string s = buffer;
         // The row needs at least five columns; any columns beyond index 4 are ignored.
         var fields = s.Split('\t');
         var count = fields.Length;
        GemSlotID = ParseDecInt(fields[0]);
        TattooingType = ParseDecInt(fields[1]);
        GemType = ParseDecInt(fields[2]);
        GemPlace = ParseDecInt(fields[3]);
        OpenLv = ParseDecInt(fields[4]);
        }
        public override int getEntry() {
            return GemSlotID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
