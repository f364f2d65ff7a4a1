using System.Globalization;
namespace FastBuf
{
    /// <summary>
    /// Base of every config row keyed by an int. A table is a TSV text, one row a line; Deserialize
    /// reads one line's cells by position, and getEntry gives the key the table is indexed by.
    /// The Parse helpers read one cell: an empty or unparsable number cell gives 0 (false for a
    /// bool), so a blank column keeps the row loading.
    /// </summary>
    public abstract class ConfigExtensible
    {
        public abstract void Deserialize(string buffer);
        public abstract int getEntry();
        public abstract string getStringEntry();

        public static int ParseDecInt(string cell)
        {
            int value;
            return int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static float ParseFloat(string cell)
        {
            float value;
            return float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>
        /// A bool cell holds a number (any but 0 is true) or the words true/false. Every table
        /// passes true as the second argument.
        /// </summary>
        public static bool ParseBool(string cell, bool numeric)
        {
            int value;
            if (int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value != 0;
            bool b;
            return bool.TryParse(cell == null ? null : cell.Trim(), out b) && b;
        }
    }

    /// <summary>
    /// Base of the config rows keyed by a string (their first column kept as text): the table is
    /// indexed by getStringEntry.
    /// </summary>
    public abstract class ConfigExtensibleStringKey : ConfigExtensible
    {
    }

    /// <summary>Source of an IExtensible's binary form.</summary>
    public class BufferReader
    {
    }

    /// <summary>Destination of an IExtensible's binary form.</summary>
    public class BufferWriter
    {
    }
}
