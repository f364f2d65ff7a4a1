namespace FastBuf {
    /// <summary>
    /// One row of the DamageBonus table: one rank band of the guild dungeon damage reward, keyed by ID; NorType lists its rewards as "type|id|value" parts joined by '_'. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class DamageBonus_config : ConfigExtensible {
        public int 	ID;
        public int 	MinRank;
        public int 	MaxRank;
        public string 	NorType;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        MinRank = ParseDecInt(fields[1]);
        MaxRank = ParseDecInt(fields[2]);
        NorType = fields[3];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
