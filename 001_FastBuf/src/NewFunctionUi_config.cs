/*
 * Parses a five-column tab-separated row by position, with FuctionIcon as the one text column and
 * the rest as integers; getEntry returns Id and getStringEntry returns an empty string.
 */
using FastBuf;
namespace FastBuf {
    public class NewFunctionUi_config : ConfigExtensible {
        public int 	Id;
        public int 	FuntionId;
        public string 	FuctionIcon;
        public int 	FlyType;
        public int 	PlaceID;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        Id = ParseDecInt(fields[0]);
        FuntionId = ParseDecInt(fields[1]);
        FuctionIcon = fields[2];
        FlyType = ParseDecInt(fields[3]);
        PlaceID = ParseDecInt(fields[4]);
        }
        public override int getEntry() {
            return Id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
