using UnityEngine;

/// <summary>
/// PlayerPrefs settings, each kept either for the signed-in account (the key gets the account
/// UID added, so two accounts on one device keep their own values) or for the whole device
/// (account = false, e.g. the options). Before sign-in the account keys are the plain keys.
/// </summary>
public class PlayerSettingAccount
{
    static string Key(string key, bool account)
    {
        if (account && Info.jAccountInfo != null && Info.jAccountInfo.m_nAccountUID > 0)
        {
            return key + "_" + Info.jAccountInfo.m_nAccountUID;
        }
        return key;
    }

    public static bool HasKey(string key, bool account = true)
    {
        return PlayerPrefs.HasKey(Key(key, account));
    }

    public static void DeleteKey(string key, bool account = true)
    {
        PlayerPrefs.DeleteKey(Key(key, account));
    }

    public static int GetInt(string key, int defaultValue, bool account = true)
    {
        return PlayerPrefs.GetInt(Key(key, account), defaultValue);
    }

    public static void SetInt(string key, int value, bool account = true)
    {
        PlayerPrefs.SetInt(Key(key, account), value);
        PlayerPrefs.Save();
    }

    public static string GetString(string key, string defaultValue, bool account = true)
    {
        return PlayerPrefs.GetString(Key(key, account), defaultValue);
    }

    public static void SetString(string key, string value, bool account = true)
    {
        PlayerPrefs.SetString(Key(key, account), value);
        PlayerPrefs.Save();
    }
}
