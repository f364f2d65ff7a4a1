// Stand-in for the Unity engine: PlayerPrefs kept in <EngineLoop.RootFolder>/PlayerPrefs.txt, written by
// Save(), at the end of a frame with changes, and on exit
// (one "key<TAB>type<TAB>value" line each; tabs, newlines and backslashes escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Prefs live in one dictionary, read from the file on first use, with each value tagged by its
    /// type, and every access takes one lock, so any thread may call these methods, while Unity
    /// allows them only on the main thread.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> s_Values;
        static readonly object s_Lock = new object();

        static string FilePath => Path.Combine(EngineLoop.RootFolder, "PlayerPrefs.txt");

        internal static void Reload()
        {
            lock (s_Lock) { s_Values = null; s_Dirty = false; }
        }

        static Dictionary<string, (char type, string value)> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, (char type, string value)>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[1].Length == 1) s_Values[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
                    }
                return s_Values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static bool s_Dirty;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => SaveIfDirty();
        }

        static void Set(string key, char type, string value)
        {
            lock (s_Lock)
            {
                Values[key] = (type, value);
                s_Dirty = true;
            }
        }

        // the frame loop writes changed prefs at the end of each frame, and on exit
        internal static void SaveIfDirty()
        {
            lock (s_Lock) { if (s_Dirty) Save(); }
        }

        static bool TryGet(string key, char type, out string value)
        {
            lock (s_Lock)
            {
                if (Values.TryGetValue(key, out var v) && v.type == type) { value = v.value; return true; }
            }
            value = null;
            return false;
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                s_Dirty = false;
                Directory.CreateDirectory(EngineLoop.RootFolder);
                var sb = new StringBuilder();
                foreach (var kv in Values)
                    sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.Item1).Append('\t').Append(Escape(kv.Value.Item2)).Append('\n');
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;

        public static bool HasKey(string key)
        {
            lock (s_Lock) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock) { if (Values.Remove(key)) s_Dirty = true; }
        }
    }
}
