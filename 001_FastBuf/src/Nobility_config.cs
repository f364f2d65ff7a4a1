/*
 * Reads an eleven-column row by position into integer and text fields; getEntry returns ID from
 * column 0, not NobilityLv from column 1, even when the two differ.
 */
using FastBuf;
namespace FastBuf {
    public class Nobility_config : ConfigExtensible {
        public int 	ID;
        public int 	NobilityLv;
        public string 	Name;
        public string 	Emblem;
        public string 	NPC;
        public string 	String;
        /// <summary>
        /// DamageRatio, DamagedReduce and HpRatio are parsed with ParseDecInt into int fields, not
        /// with ParseFloat, so whatever these columns contain is converted as an integer.
        /// </summary>
        public int 	DamageRatio;
        public int 	DamagedReduce;
        public int 	HpRatio;
        public int 	Privilege;
        public string 	AddRatio;
        public override void Deserialize (string buffer) {
             string s = buffer;
         var fields = s.Split('\t');
         var count = fields.Length;
        ID = ParseDecInt(fields[0]);
        NobilityLv = ParseDecInt(fields[1]);
        Name = fields[2];
        Emblem = fields[3];
        NPC = fields[4];
        String = fields[5];
        DamageRatio = ParseDecInt(fields[6]);
        DamagedReduce = ParseDecInt(fields[7]);
        HpRatio = ParseDecInt(fields[8]);
        Privilege = ParseDecInt(fields[9]);
        AddRatio = fields[10];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
