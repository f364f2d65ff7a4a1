namespace FastBuf {
    /// <summary>
    /// One row of the Box table: one breakable box in a dungeon, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class Box_config : ConfigExtensible {
        public int 	ID;
        public string 	Res;
        public string 	Res01;
        public int 	DestroyHit;
        public int 	DestroyCamp;
        public int 	EventType;
        public string 	Eparam1;
        public int 	Eparam2;
        public float 	Radius;
        public string 	BrokenSound;
        public float 	BrokenVolume;
        public bool 	IsGoldDrop;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        Res = fields[1];
        Res01 = fields[2];
        DestroyHit = ParseDecInt(fields[3]);
        DestroyCamp = ParseDecInt(fields[4]);
        EventType = ParseDecInt(fields[5]);
        Eparam1 = fields[6];
        Eparam2 = ParseDecInt(fields[7]);
        Radius = ParseFloat(fields[8]);
        BrokenSound = fields[9];
        BrokenVolume = ParseFloat(fields[10]);
        IsGoldDrop = ParseBool(fields[11], true);
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
