/*
 * Reads config rows by key and parses raw table bytes into row objects. The key lookups find a
 * per-type map and, when a type has none yet, call the matching list getter once and look again,
 * returning null if it is still missing. The loaders turn bytes into non-blank lines with
 * SplitRows, then build one row per line with its parameterless constructor and Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// Lookup by key and the parsing of a table file. A table file is UTF-8 text, one row a line,
    /// cells separated by tabs; blank lines are skipped.
    /// </summary>
    public partial class ConfigMgr
    {
        /// <summary>
        /// The row with this key, or null. The table is loaded on first use.
        /// </summary>
        public T getByEntry<T>(int entry) where T : ConfigExtensible
        {
            Dictionary<int, ConfigExtensible> map;
            if (!_configMap.TryGetValue(typeof(T), out map))
            {
                getList<T>();
                if (!_configMap.TryGetValue(typeof(T), out map))
                    return null;
            }
            ConfigExtensible row;
            // A row stored under this key that is not a T also comes back null, through the as
            // cast.
            return map.TryGetValue(entry, out row) ? row as T : null;
        }

        public T getByEntryStringKey<T>(string entry) where T : ConfigExtensibleStringKey
        {
            Dictionary<string, ConfigExtensibleStringKey> map;
            if (!_configMapStringKey.TryGetValue(typeof(T), out map))
            {
                getListStringKey<T>();
                if (!_configMapStringKey.TryGetValue(typeof(T), out map))
                    return null;
            }
            ConfigExtensibleStringKey row;
            // The null check comes first because Dictionary lookups throw on a null key.
            return entry != null && map.TryGetValue(entry, out row) ? row as T : null;
        }

        public static T[] LoadDataArrayFromMemery<T>(byte[] txt) where T : ConfigExtensible
        {
            var rows = new List<T>();
            foreach (var line in SplitRows(txt))
            {
                T row = Activator.CreateInstance<T>();
                row.Deserialize(line);
                rows.Add(row);
            }
            return rows.ToArray();
        }

        public static T[] LoadDataArrayFromMemeryStringKey<T>(byte[] txt) where T : ConfigExtensibleStringKey
        {
            // String-key tables use the same line parser and row construction.
            return LoadDataArrayFromMemery<T>(txt);
        }

        static IEnumerable<string> SplitRows(byte[] txt)
        {
            if (txt == null)
                yield break;
            string text = Encoding.UTF8.GetString(txt);
            // Drops a leading byte-order mark so it does not end up in the first row's first cell.
            if (text.Length > 0 && text[0] == '\uFEFF')
                text = text.Substring(1);
            foreach (var raw in text.Split('\n'))
            {
                // Trimming '\r' lets CRLF files parse like LF files, e.g. "a\tb\r\n\r\nc" yields
                // "a\tb" and "c".
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0)
                    continue;
                yield return line;
            }
        }
    }
}
