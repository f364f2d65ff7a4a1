using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One set of string tables and the banned-word lists. A table is text, one entry a line:
/// the key, then tab-separated columns, one per language (the column is Localization's custom
/// language, 3 when none is set), the same layout BundleHelperStr reads. A "\\r" in a value is a
/// line break, and a value in double quotes loses them.
/// </summary>
public class Strings
{
    /// <summary>lv: 0 info, 1 warning, anything else an error.</summary>
    public delegate void Log(string str, int lv);

    public Log log;

    private Dictionary<string, string> dicString = new Dictionary<string, string>();
    private List<string> banChats = new List<string>();
    private List<string> banNicks = new List<string>();

    void WriteLog(string str, int lv)
    {
        if (log != null)
            log(str, lv);
    }

    /// <summary>
    /// Adds one table. False (and the rest of the table is not read) when the text is empty or a
    /// key is already there.
    /// </summary>
    public bool AddString(string taName, string strAll)
    {
        if (string.IsNullOrEmpty(strAll))
        {
            WriteLog("[" + taName + "] Nothing to load. File has 0 rows.", 1);
            return false;
        }
        int nLangType = 3;
        if (Localization.ELanguage.ENone != XSingleton<Localization>.Singleton.CustomLanguage)
            nLangType = (int)XSingleton<Localization>.Singleton.CustomLanguage;

        foreach (string raw in strAll.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0)
                continue;
            string[] strSplit = line.Split('\t');
            if (strSplit.Length <= nLangType)
            {
                WriteLog("[" + taName + "] " + strSplit[0] + " : size = 0", 0);
                continue;
            }
            if (dicString.ContainsKey(strSplit[0]))
            {
                WriteLog("[" + taName + "] Same Key String is found(" + strSplit[0] + ")", 2);
                return false;
            }
            string value = strSplit[nLangType].Replace("\\\\r", "\n");
            if (value.Length > 1 && value[0] == '\"' && value[value.Length - 1] == '\"')
                value = value.Substring(1, value.Length - 2);
            dicString.Add(strSplit[0], value);
        }
        return true;
    }

    /// <summary>Reads the table file fileName in the folder path; false when it is missing.</summary>
    public bool LoadString(string path, string fileName)
    {
        string file = Path.Combine(path, fileName);
        if (!File.Exists(file))
        {
            WriteLog("String table not found: " + file, 2);
            return false;
        }
        return AddString(fileName, File.ReadAllText(file));
    }

    /// <summary>
    /// Adds banned words, one a line. nickOnly: the words are banned in nicks only; otherwise in
    /// chat and in nicks.
    /// </summary>
    public void AddBanString(string strAll, bool nickOnly)
    {
        if (string.IsNullOrEmpty(strAll))
            return;
        List<string> list = nickOnly ? banNicks : banChats;
        foreach (string raw in strAll.Split('\n'))
        {
            string word = raw.Trim();
            if (word.Length > 0 && !list.Contains(word))
                list.Add(word);
        }
    }

    public string Get(string key)
    {
        bool hit;
        return Get_Out(key, out hit);
    }

    /// <summary>The text of key, or key itself (hit false) when no table has it.</summary>
    public string Get_Out(string key, out bool hit)
    {
        string value = null;
        hit = key != null && dicString.TryGetValue(key, out value);
        return hit ? value : key;
    }

    static bool ContainsAny(string str, List<string> words)
    {
        foreach (string word in words)
        {
            if (str.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
        }
        return false;
    }

    public bool IsBanChat(string str)
    {
        return !string.IsNullOrEmpty(str) && ContainsAny(str, banChats);
    }

    public bool IsBanNick(string str)
    {
        return !string.IsNullOrEmpty(str) && (ContainsAny(str, banNicks) || ContainsAny(str, banChats));
    }

    /// <summary>Every banned chat word in str becomes as many '*'.</summary>
    public void ReplaceBanChat(ref string str)
    {
        if (string.IsNullOrEmpty(str))
            return;
        foreach (string word in banChats)
        {
            int idx;
            while ((idx = str.IndexOf(word, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                str = str.Substring(0, idx) + new string('*', word.Length) + str.Substring(idx + word.Length);
            }
        }
    }
}
