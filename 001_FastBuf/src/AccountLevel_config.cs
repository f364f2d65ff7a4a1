namespace FastBuf {
    /// <summary>
    /// One row of the AccountLevel table: one account level, keyed by Level; TotalExp is the experience that ends the level, -1 on the last one. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AccountLevel_config : ConfigExtensible {
        public int 	Level;
        public int 	TotalExp;
        public int 	BonusGogi;
        public float 	MaxSkillEnergy;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        Level = ParseDecInt(fields[0]);
        TotalExp = ParseDecInt(fields[1]);
        BonusGogi = ParseDecInt(fields[2]);
        MaxSkillEnergy = ParseFloat(fields[3]);
        }
        public override int getEntry() {
            return Level;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
