using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads the list cells of the config tables and of event names: values split by a separator
/// ('|' unless told otherwise). An empty or null cell gives an empty list; an entry that is not
/// a number gives the default value in its place, so positions are kept. (The battle library
/// has its own, smaller StrParser in TalnoTec.IXRANOWorld.CommonData.)
/// </summary>
public static class StrParser
{
    static string[] Split(string str, char separator)
    {
        return string.IsNullOrEmpty(str) ? new string[0] : str.Split(separator);
    }

    public static int ParseDecInt(string str, int defaultValue = 0)
    {
        int value;
        return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static float ParseFloat(string str, float defaultValue = 0f)
    {
        float value;
        return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    /// <summary>true/false, or a number (0 is false).</summary>
    public static bool ParseBool(string str, bool defaultValue)
    {
        bool b;
        if (bool.TryParse(str == null ? null : str.Trim(), out b))
            return b;
        int n;
        return int.TryParse(str, out n) ? n != 0 : defaultValue;
    }

    public static List<int> ParseDecIntList(string str, int defaultValue = 0, char separator = '|')
    {
        var list = new List<int>();
        foreach (string s in Split(str, separator))
            list.Add(ParseDecInt(s, defaultValue));
        return list;
    }

    public static List<int> ParseDecIntListEx(string str, char separator = '|')
    {
        return ParseDecIntList(str, 0, separator);
    }

    public static List<int> ParseDecIntListEx(string str, int defaultValue, char separator = '|')
    {
        return ParseDecIntList(str, defaultValue, separator);
    }

    public static List<short> ParseDecShortList(string str, short defaultValue = 0, char separator = '|')
    {
        var list = new List<short>();
        foreach (string s in Split(str, separator))
        {
            short value;
            list.Add(short.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue);
        }
        return list;
    }

    public static List<float> ParseFloatList(string str, float defaultValue, char separator = '|')
    {
        var list = new List<float>();
        foreach (string s in Split(str, separator))
            list.Add(ParseFloat(s, defaultValue));
        return list;
    }

    public static List<string> ParseDecStringListEx(string str, char separator = '|')
    {
        return new List<string>(Split(str, separator));
    }

    /// <summary>"x,y,z" (talk box and assist unit positions); a missing or bad part is 0.</summary>
    public static UnityEngine.Vector3 ParseVec3(string str)
    {
        List<float> v = ParseFloatList(str, 0f, ',');
        return new UnityEngine.Vector3(v.Count > 0 ? v[0] : 0f, v.Count > 1 ? v[1] : 0f, v.Count > 2 ? v[2] : 0f);
    }

    public static List<string> ParseStringList(string str, string separator)
    {
        if (string.IsNullOrEmpty(str))
            return new List<string>();
        return new List<string>(str.Split(new[] { separator }, System.StringSplitOptions.None));
    }
}
