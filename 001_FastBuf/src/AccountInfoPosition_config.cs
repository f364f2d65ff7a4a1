namespace FastBuf {
    /// <summary>
    /// One row of the AccountInfoPosition table: where a hero model stands on the account page, keyed by UnitID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class AccountInfoPosition_config : ConfigExtensible {
        public int 	UnitID;
        public float 	x;
        public float 	y;
        public float 	z;
        public float 	Scale;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        UnitID = ParseDecInt(fields[0]);
        x = ParseFloat(fields[1]);
        y = ParseFloat(fields[2]);
        z = ParseFloat(fields[3]);
        Scale = ParseFloat(fields[4]);
        }
        public override int getEntry() {
            return UnitID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
