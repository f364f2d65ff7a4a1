/*
 * Fills one recharge record from a tab-separated row by reading its columns in fixed order;
 * getEntry returns Entry, while getStringEntry always returns an empty string.
 */
using System;


namespace FastBuf
{
    public class WebReCharge_config : ConfigExtensible
    {
        public int Entry;
        public String ProductID;
        public int RequirePrice;
        public int ProductVal;
        public int ProductVal_First;
        public override void Deserialize(String buffer)
        {
            // A row with fewer than five tokens throws IndexOutOfRangeException, and any tokens
            // after the fifth are ignored.
            String[] tokens = buffer.Split('\t');            
            int i = 0;
            Entry = ParseDecInt(tokens[i++]);
            ProductID = tokens[i++];
            RequirePrice = ParseDecInt(tokens[i++]);
            ProductVal = ParseDecInt(tokens[i++]);
            ProductVal_First = ParseDecInt(tokens[i++]);
        }
		public override int getEntry() {return Entry;}
		public override string getStringEntry() {return "";}
    }
}
