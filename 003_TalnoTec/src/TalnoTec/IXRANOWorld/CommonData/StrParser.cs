using System.Collections.Generic;
using System.Globalization;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// Reads the list cells of the config tables: values separated by '|'.
    /// </summary>
    public static class StrParser
    {
        static readonly char[] Separator = { '|' };

        /// <summary>
        /// An empty or null cell gives an empty list; an entry that is not a number gives
        /// defaultValue in its place, so positions are kept.
        /// </summary>
        public static List<int> ParseDecIntList(string str, int defaultValue)
        {
            var list = new List<int>();
            if (string.IsNullOrEmpty(str))
                return list;
            foreach (var part in str.Split(Separator))
            {
                int v;
                list.Add(int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue);
            }
            return list;
        }

        /// <summary>
        /// An entry that is not a number reads as 0.
        /// </summary>
        public static List<float> ParseFloatList(string str)
        {
            var list = new List<float>();
            if (string.IsNullOrEmpty(str))
                return list;
            foreach (var part in str.Split(Separator))
            {
                float v;
                list.Add(float.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f);
            }
            return list;
        }
    }
}
