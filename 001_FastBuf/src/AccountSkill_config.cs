namespace FastBuf {
    /// <summary>
    /// One row of the AccountSkill table: one account skill, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AccountSkill_config : ConfigExtensible {
        public int 	ID;
        public int 	Type;
        public string 	Name;
        public string 	Desc;
        public int 	EffectID;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Type = ParseDecInt(fields[1]);
        Name = fields[2];
        Desc = fields[3];
        EffectID = ParseDecInt(fields[4]);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
