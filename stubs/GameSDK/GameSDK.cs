// Stand-in for the publisher's native game SDK (account sign-in, payment, voice chat). No SDK
// and no account service run here: sign-in is a local guest account, and it answers the way the
// native SDK does, by a message to the "PlatformInterface" object (loginCb_Hw, payCb_Hw). Billing
// always answers unpaid. Voice chat has no voice service: nothing is recorded or played.
using System;
using UnityEngine;

public class GameSDK
{
    public static GameSDK obj = new GameSDK();

    const string GuestKey = "GameSDK_GuestId";
    const string Receiver = "PlatformInterface";

    public static void Init()
    {
    }

    public static void FlyTekInit()
    {
    }

    /// <summary>
    /// Signs in the device's guest account (made on first use and kept in PlayerPrefs) and answers
    /// "1,userType,userId,isNew,openId,token" to PlatformInterface.loginCb_Hw.
    /// </summary>
    public static void Login()
    {
        string id = PlayerPrefs.GetString(GuestKey, string.Empty);
        bool isNew = string.IsNullOrEmpty(id);
        if (isNew)
        {
            id = "guest" + Guid.NewGuid().ToString("N").Substring(0, 12);
            PlayerPrefs.SetString(GuestKey, id);
            PlayerPrefs.Save();
        }
        Answer("loginCb_Hw", "1,guest," + id + "," + (isNew ? "1" : "0") + "," + id + "," + id);
    }

    /// <summary>No account service here: the report of the chosen server goes nowhere.</summary>
    public static void LoginSuccess(string accountUid, string nick, string serverId, string serverName, int level, int vip)
    {
    }

    public static void Logout()
    {
    }

    public static void Reset()
    {
    }

    /// <summary>No store here: every payment answers "0,productId" (not paid) to payCb_Hw.</summary>
    public static void Pay(string productId, string price)
    {
        Answer("payCb_Hw", "0," + productId);
    }

    public void PlayVoice(string path)
    {
    }

    public void UploadVoiceMsg(string msg, string fileName, float seconds)
    {
    }

    static void Answer(string method, string msg)
    {
        GameObject receiver = GameObject.Find(Receiver);
        if (receiver != null)
        {
            receiver.SendMessage(method, msg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
