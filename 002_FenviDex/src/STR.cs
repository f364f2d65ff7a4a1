/*
 * Serves localized strings through static methods. TryLoad fills a single static Strings table
 * from the text assets assigned to taList and adds the ban word list from taBanChats. Each asset
 * is fetched through the bundle manager, with the inspector asset as the default. Get looks keys
 * up, and its overloads fill "_1_", "_2_" and similar placeholders. Other helpers turn shorthand
 * color markers into color tags, substitute role names, and pass ban-word checks to the same
 * table. The table is static and shared, and OnDestroy sets it back to null, so lookups rely on
 * TryLoad having run on a live instance.
 */
using System;
using UnityEngine;

public class STR : MonoBehaviour
{
    /// <summary>
    /// Text holding the banned-chat words, passed to the table with AddBanString at load.
    /// </summary>
    public TextAsset taBanChats;
    /// <summary>
    /// One text asset per string table. Its name becomes both the table name and the bundle path
    /// suffix.
    /// </summary>
    public TextAsset[] taList;

    static Strings strings;

    protected void OnDestroy()
    {
        strings = null;
    }

    static Strings.Log log;

    static public string Get(string key)
    {
        // CR and LF are stripped from the lookup key only. On a miss the caller gets back the
        // untouched key, line breaks included.
        string ret = key;
        bool hit = false;

        ret = ret.Replace("\r", string.Empty);
        ret = ret.Replace("\n", string.Empty);
        // The local Strings table is used when no Bundle singleton exists or it is enabled;
        // otherwise the lookup goes to BundleHelperStr.
        if (null == Bundle.single || Bundle.single.Enabled)
        {
            ret = strings.Get_Out(ret, out hit);
        }
        else
        {
            ret = BundleHelperStr.GetSTR(ret);
            hit = true;
        }
        // The fallback bundle path always counts its lookup result as a hit.
        return hit ? ret : key;
    }
    /// <summary>A key kept as a number in a table (e.g. AccountTitle_config's texts).</summary>
    static public string Get(int key)
    {
        return Get(key.ToString());
    }
    /// <summary>
    /// Placeholders are literal tokens. For example, a text "Lv _1_" with param "5" becomes "Lv 5".
    /// These overloads skip the line-break stripping and the bundle branch of Get(string).
    /// </summary>
    static public string Get(string key, string param)
    {
        return strings.Get(key).Replace("_1_", param);
    }
    static public string Get(string key, string param1, string param2)
    {
        return strings.Get(key).Replace("_1_", param1).Replace("_2_", param2);
    }
    static public string Get(string key, string param1, string param2, string param3)
    {
        return strings.Get(key).Replace("_1_", param1).Replace("_2_", param2).Replace("_3_", param3);

    }
    static public string GetColorStr(string key)
    {
        // Every ">" is turned into "</color>" before the opening markers are expanded, because the
        // inserted tags contain ">" themselves. For example, "<@Hi>" becomes
        // "<color=#99ccff>Hi</color>". Strings without "<" are returned unchanged.
        if (!string.IsNullOrEmpty(key) && key.Contains("<"))
        {
            key = key.Replace(">", "</color>");
            key = key.Replace("<@", "<color=#99ccff>");
            key = key.Replace("<#", "<color=#ff0000>");
            key = key.Replace("<$", "<color=#ffbb33>");
            key = key.Replace("<!", "<color=#9dff75>");
        }
        return key;
    }
    static public string GetRoleName(string key,string roleName)
    {
        if (!string.IsNullOrEmpty(key) && key.Contains("_RN_"))
        {
            // Every occurrence of "_RN_" is replaced.
            key = key.Replace("_RN_", roleName);           
        }
        return key;
    }
    static public string Get(string key, string param1, string param2, string param3, string param4)
    {
        return strings.Get(key).Replace("_1_", param1).Replace("_2_", param2).Replace("_3_", param3).Replace("_4_", param4);
    }

    static public string Get(string key, string param1, string param2, string param3, string param4, string param5, string param6, string param7)
    {
        return strings.Get(key).Replace("_1_", param1).Replace("_2_", param2).Replace("_3_", param3).Replace("_4_", param4).Replace("_5_", param5).Replace("_6_", param6).Replace("_7_", param7);
    }

    /// <summary>Any number of parameters, given as an array: the i-th fills "_i_".</summary>
    static public string Get(string key, params object[] args)
    {
        string ret = strings.Get(key);
        for (int i = 0; i < args.Length; i++)
            ret = ret.Replace("_" + (i + 1) + "_", args[i] == null ? string.Empty : args[i].ToString());
        return ret;
    }

    static public bool IsBanChat(string str)
    {
        return strings.IsBanChat(str);
    }

    static public bool IsBanNick(string str)
    {
        return strings.IsBanNick(str);
    }

    /// <summary>
    /// Handed to the Strings table as its logger. Level 0 logs, 1 warns, and any other value,
    /// including negatives, logs an error.
    /// </summary>
    static public void Log(string str, int lv)
    {
        if (0 == lv)
        {
            GameDebug.Log(str);
        }
        else if (1 == lv)
        {
            GameDebug.LogWarning(str);
        }
        else
        {
            GameDebug.LogError(str);
        }
    }

    static public void ReplaceBanChat(ref string str)
    {
        strings.ReplaceBanChat(ref str);
    }

    public void TryLoad()
    {
        strings = null;
        if (null == strings)
        {
            strings = new Strings();
            strings.log = Log;

            foreach (TextAsset ta in taList)
            {
                if (!ta)
                    continue;

                // The asset is looked up in bundles by "Assets/Text/" plus the asset's name with a
                // ".txt" extension, and the inspector asset is passed as the default.
                string tempStr = XSingleton<BundleMgr>.S.LoadAssetByNameUseDefault<TextAsset>("Assets/Text/" + ta.name, ".txt", ta).text;

                strings.AddString(ta.name, tempStr);
            }

            if (taBanChats != null)
            {
                // Ban words are added after all string tables are loaded.
                strings.AddBanString(taBanChats.text, false);
            }
        }
    }
}
