using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads an INI file: "[SECTION]" lines open a section, "KEY=VALUE" lines set a key in it, and
/// lines starting with ';' or '#' are comments. A missing file gives no settings.
/// </summary>
public class IniParser
{
    private Dictionary<string, string> settings;

    /// <summary>ignoreCase: section and key names match whatever their case.</summary>
    public IniParser(string iniPath, bool ignoreCase)
    {
        settings = new Dictionary<string, string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
        if (!File.Exists(iniPath))
            return;
        string section = string.Empty;
        foreach (string raw in File.ReadAllLines(iniPath))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                continue;
            if (line[0] == '[' && line[line.Length - 1] == ']')
            {
                section = line.Substring(1, line.Length - 2).Trim();
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0)
                continue;
            settings[section + "\n" + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    /// <summary>The value of key in section, or null when it is not set.</summary>
    public string GetSetting(string section, string key)
    {
        string value;
        return settings.TryGetValue(section + "\n" + key, out value) ? value : null;
    }

    public int GetSettingInt(string section, string key, int defaultValue)
    {
        int value;
        return int.TryParse(GetSetting(section, key), out value) ? value : defaultValue;
    }

    /// <summary>true/false, or a number (0 is false).</summary>
    public bool GetSettingBool(string section, string key, bool defaultValue)
    {
        string value = GetSetting(section, key);
        bool b;
        if (bool.TryParse(value, out b))
            return b;
        int n;
        return int.TryParse(value, out n) ? n != 0 : defaultValue;
    }
}
