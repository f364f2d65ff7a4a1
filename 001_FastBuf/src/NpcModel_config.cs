/*
 * Parses four columns by position, Id and Entry as integers and Materials and ModelName as raw
 * text, and getEntry returns Id from column 0 rather than the Entry field from column 1.
 */
using FastBuf;
namespace FastBuf {
    public class NpcModel_config : ConfigExtensible {
        public int 	Id;
        public int 	Entry;
        public string 	Materials;
        public string 	ModelName;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        Id = ParseDecInt(fields[0]);
        Entry = ParseDecInt(fields[1]);
        Materials = fields[2];
        ModelName = fields[3];
        }
        public override int getEntry() {
            return Id;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
