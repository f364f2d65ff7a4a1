namespace FastBuf {
    /// <summary>
    /// One row of the ColorTag table: one coloured word of the talk boxes, keyed by ID. Columns are read by position in the order
    /// the fields stand here; a shorter line throws IndexOutOfRangeException.
    /// </summary>
    public class ColorTag_config : ConfigExtensible {
        public int 	ID;
        public string 	WordChunk;
        public string 	Color;
        public override void Deserialize (string buffer) {
         var fields = buffer.Split('\t');
        ID = ParseDecInt(fields[0]);
        WordChunk = fields[1];
        Color = fields[2];
        }
        public override int getEntry() {
            return ID;
        }

        public override string getStringEntry() {
            return string.Empty;
        }
    }
}
