/*
 * Bridges the game to native Android code through a lazily created singleton component, turning
 * game requests into static or instance calls on fixed Java classes via AndroidJavaClass. Outgoing
 * calls cover SDK init, login, bind, logout, payments, sharing, event tracking, local
 * notifications and reading packaged assets. Incoming results arrive as comma-separated strings in
 * the methods ending in Cb_Hw, which split them, check the field count and update shared login,
 * order and UI state. A successful login callback sends the deduplicated product list to the SDK,
 * and the SDK's answer comes back through onQueryGoingCb_Hw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using UnityEngine;
using ClientStage;
using LitJson;

public class PlatformInterface : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy so the next Instance access builds a fresh object instead of returning
    /// a destroyed component.
    /// </summary>
    static PlatformInterface _instance;
    private const string ANDROID_ANDROID_HELPER_CLASS = "com.cymevel.longzu.utils.AndroidHelper";

    private const string ANDROID_JAVA_CLASS = "com.cymevel.longzu.hw.UnityPlayerActivity";

    //海外
    private const string ANDROID_HW_SDK_JAVA_CLASS = "com.cymevel.sdk.CymevelSDK";
    
    private const string ANDROID_HW_APPSFLYER_SDK_CLASS = "com.cymevel.sdk.AppsflyerSdk";

    public static PlatformInterface Instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed component as false, so this also
            // recreates the object after it has been destroyed.
            if(!_instance)
            {
                GameObject obj = new GameObject("PlatformInterface");
                obj.name = "PlatformInterface";
                _instance = obj.AddComponent<PlatformInterface>();
                // Keeps the component alive across scene loads, so the one instance persists for
                // the whole session.
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    public void Init()
    {
    }

    protected void OnDestroy()
    {
        _instance = null;
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Reads the notifications saved under the current account id plus "notification" and hands
    /// each one to the Java activity singleton as one JSON string per call; nothing is sent when
    /// the saved string is empty or missing.
    /// </summary>
    public void PlatformPushAllNotification()
    {
        string allnotification = PlayerPrefs.GetString(Global.GetAccountId() + "notification", string.Empty);
        if (string.IsNullOrEmpty(allnotification))
        {
            return;
        }
        // The saved JSON is an object whose "notification" member is re-serialised with ToString
        // and parsed again as a map from notification id to PushMgr.Notify.
        var dict = JsonMapper.ToObject<Dictionary<string, object>>(allnotification);

        Dictionary<int, PushMgr.Notify> lzIOSPushContainer = JsonMapper.ToObject<Dictionary<int, PushMgr.Notify>>(dict["notification"].ToString());
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_JAVA_CLASS);
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance");


        foreach (var push in lzIOSPushContainer)
        {
            NotifyInfo info;
            info.notifyid = push.Key;
            info.action = push.Value.Action;
            info.body = push.Value.Content;
            // The seconds offset relative to now comes from the TimespanSinceJan1st1970 extension;
            // the absolute time is also kept in expiredTime.
            info.secondSinceNow = (int)DateTime.Now.TimespanSinceJan1st1970(push.Value.Time).TotalSeconds;
            info.expiredTime = push.Value.Time;
            // JsonMapper writes the NotifyInfo field names as JSON keys, so renaming a field
            // changes what the Java side receives.
            string jsonPush = JsonMapper.ToJson(info);
            GameDebug.Log("PushLocalAllNotification :" + jsonPush);
            jo.Call("PushLocalAllNotification", jsonPush);
        }
    }

    /// <summary>
    /// Appends "&amp;&amp;ipv4" to the host and ignores the port; getIPType parses this
    /// host&amp;&amp;type format.
    /// </summary>
    string GetIPv6(string mHost, string mPort)
    {
        return mHost + "&&ipv4";
    }

    /// <summary>
    /// Defaults to the given address with IPv4 and only switches to IPv6 when the second part is
    /// "ipv6". Traced with GetIPv6 as written: "example.host" becomes "example.host&amp;&amp;ipv4",
    /// splits into two parts, the second is "ipv4", so the outputs stay the input address and
    /// InterNetwork.
    /// </summary>
    public void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily mIPType)
    {
        mIPType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        // Both outputs are assigned before the try, so even if an exception is logged the caller
        // gets the original address and IPv4.
        try
        {
            string mIPv6 = GetIPv6(serverIp, serverPorts);
            if (!string.IsNullOrEmpty(mIPv6))
            {
                // "&" is not a regex metacharacter, so this splits on the literal "&&".
                string[] strIPaddress = Regex.Split(mIPv6, "&&");
                if (strIPaddress != null && strIPaddress.Length >= 2)
                {
                    string IPType = strIPaddress[1];
                    if (IPType == "ipv6")
                    {
                        newServerIp = strIPaddress[0];
                        mIPType = AddressFamily.InterNetworkV6;
                    }
                }
            }
        }
        catch (Exception e)
        {
            GameDebug.Log("GetIPv6 error:" + e);
            return;
        }
    }

    #region 海外
    public void Init_Hw()
    {
        GameDebug.Log("haiwai---------------Init_Hw");
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        jc.CallStatic("init");
    }

    public void Login_Hw()
    {
        GameDebug.Log("haiwai---------------Login_Hw");
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        jc.CallStatic("login");
    }

    public void Bind_Hw()
    {
        GameDebug.Log("haiwai---------------Bind_Hw");
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        jc.CallStatic("bind");
    }

    /// <summary>
    /// The argument order must match the Java "pay" method; the pay type enum is first converted to
    /// its string form.
    /// </summary>
    public void Pay_Hw(PlatformDefine.JoyPayType payType, string sku, string accountId, string serverId, string channelId, string playerLv, string goodEntry)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        jc.CallStatic("pay", new object[] { PlatformDefine.GetJoyPayTiypeStr(payType), sku, accountId, serverId, channelId, playerLv, goodEntry });

    }

    public void MyCardPay_Hw(int payType, string sku, string cpInfo)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        // payType is boxed as an int here, unlike Pay_Hw which sends a string.
        jc.CallStatic("myCardPay", new object[] { payType, sku, cpInfo });

    }

    /// <summary>
    /// Collects every distinct ProductID from the charge config table, in first-seen order, and
    /// sends them to the SDK as one comma-joined string; an empty or null table sends nothing. For
    /// IDs p1, p2, p1 the string is "p1,p2".
    /// </summary>
    public void CheckOnGoingPurchases_Hw()
    {
        ArrayList list = ConfigMgr.getInstance().getList<FastBuf.Charge_config>();
        if (null == list || list.Count <= 0)
            return;
        StringBuilder sb = new StringBuilder();
        List<string> products = new List<string>();
        for (int i = 0; i < list.Count; i++)
        {
            FastBuf.Charge_config config = (FastBuf.Charge_config)list[i];
            if (!products.Contains(config.ProductID))
            {
                products.Add(config.ProductID);
            }
        }
        for (int i = 0; i < products.Count; i++)
        {
            sb.Append(products[i]);
            // The comma goes between items only, so no trailing separator is sent.
            if (i < products.Count - 1)
                sb.Append(',');
        }
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("checkOngoingPurchases", new object[] { sb.ToString() });
    }

    public void FacebookShareContentURL_Hw(string contentURL, string contentTitle, string contentDescription, string imageURL)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("facebookShareContentURL", new object[] { contentURL, contentTitle, contentDescription, imageURL });
    }

    public void facebookShareImage_Hw(string imageUri)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("facebookShareImage", new object[] { imageUri });
    }

    /// <summary>
    /// Unlike the Facebook share methods, this and the next two are static and can be called
    /// without Instance.
    /// </summary>
    public static void twitterShareContentURL_Hw(string contentURL, string contentTitle, string contentDescription, string imageURL)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("twitterShareContentURL", new object[] { contentURL, contentTitle, contentDescription, imageURL });
    }

    public static void googleplusShareContentURL_Hw(string contentURL, string contentTitle, string contentDescription, string imageURL)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("googleplusShareContentURL", new object[] { contentURL, contentTitle, contentDescription, imageURL });
    }

    public static void googleplusShareImage_Hw(string imageUri)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);

        jc.CallStatic("googleplusShareImage", new object[] { imageUri });
    }

    public void onStart_Hw()
    {

    }

    public void onStop_Hw()
    {

    }

    public void onResume_Hw()
    {

    }

    public void onPause_Hw()
    {

    }

    public void onDestroy_Hw()
    {

    }

    public void logout_Hw()
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_SDK_JAVA_CLASS);
        jc.CallStatic("logout");
    }

    /// <summary>
    /// Expects "ret,message". "1" is success and needs no action; any other ret, such as
    /// "0,timeout", shows a system message and calls Init_Hw again, so repeated failures keep
    /// retrying. Messages without exactly two fields are ignored.
    /// </summary>
    public void initCb_Hw(string msg)
    {
        GameDebug.Log("initCb_Hw...." + msg);
        if (string.IsNullOrEmpty(msg))
            return;

        string[] result = msg.Split(',');
        if (result.Length != 2)
            return;
        string ret = result[0];
        string initMsg = result[1];
        if (ret.Equals("1"))
        {
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25784"), string.Empty, string.Empty, string.Empty);
            Init_Hw();
        }
    }

    /// <summary>
    /// Expects six fields: ret, user type, user id, is-new flag, open id and access token. Any
    /// other count is ignored, so a field that itself contains a comma drops the whole callback.
    /// </summary>
    public void loginCb_Hw(string msg)
    {
        GameDebug.Log("loginCb_Hw....");
        if (string.IsNullOrEmpty(msg))
            return;
        string[] result = msg.Split(',');
        if (result.Length != 6)
            return;
        // Set before ret is checked, so a failed login still marks the login type.
        Info.eLoginType = JClass.ELoginType.eCymevel;
        string ret = result[0];
        string userType = result[1];
        string userId = result[2];
        string isNew = result[3];
        string openId = result[4];
        string accessToken = result[5];

        if (ret.Equals("1"))
        {
            PlatformDefine.Instance.userTypeHaiWai = userType;

            Info.strPlatformId = userId;
            Info.strAccessToken = accessToken;
            Info.ExternLoginResult(true);
            PushMgr.SetAccount(userId);

            PageHome.obj.SetHaiWaiLoginRetState(true, isNew);
            // Requests pending purchases right after login so earlier unfinished orders are
            // reported through onQueryGoingCb_Hw.
            Instance.CheckOnGoingPurchases_Hw();
        }
        else
        {
            PageHome.obj.SetHaiWaiLoginRetState(false, "test");
        }
    }

    /// <summary>
    /// Uses the same six-field format as the login callback but on success only updates stored ids
    /// and the option page's guest bind state; it does not call ExternLoginResult.
    /// </summary>
    public void bindCb_Hw(string msg)
    {
        GameDebug.Log("bindCb_Hw....");
        if (string.IsNullOrEmpty(msg))
            return;
        string[] result = msg.Split(',');
        if (result.Length != 6)
            return;
        Info.eLoginType = JClass.ELoginType.eCymevel;
        string ret = result[0];
        string userType = result[1];
        string userId = result[2];
        string isNew = result[3];
        string openId = result[4];
        string accessToken = result[5];

        if (ret.Equals("1"))
        {
            PlatformDefine.Instance.userTypeHaiWai = userType;

            Info.strPlatformId = userId;
            Info.strAccessToken = accessToken;
            PageMgr.AddSystemMessage(STR.Get("UI25818"), string.Empty, string.Empty, string.Empty);
            // The option page may not be open, so its bind state is only refreshed when it exists.
            if (PageSystemOption.obj != null)
            {
                PageSystemOption.obj.SetGuestBindState();
            }
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25819"), string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Expects "ret,productId"; only ret "1" with a non-empty product id records an order, so
    /// "1,p1" adds p1 and "1," is logged as a failure.
    /// </summary>
    public void payCb_Hw(string msg)
    {
        GameDebug.Log("payCb_Hw...." + msg);
        if (string.IsNullOrEmpty(msg))
            return;
        string[] result = msg.Split(',');
        if (result.Length != 2)
            return;
        string ret = result[0];
        string productId = result[1];

        if (ret.Equals("1") && !string.IsNullOrEmpty(productId))
        {
            PlatformDefine.Instance.AddSingleOrderInfo(productId);
        }
        else
        {
            GameDebug.Log("payCb_Hw..faile..");
        }
    }

    /// <summary>
    /// Parses the comma list produced for checkOngoingPurchases replies and records each non-empty
    /// id as an order, so "p1,,p2" adds p1 and p2.
    /// </summary>
    public void onQueryGoingCb_Hw(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return;
        string[] result = msg.Split(',');
        for (int i = 0; i < result.Length; i++)
        {
            if (string.IsNullOrEmpty(result[i]))
                continue;
            PlatformDefine.Instance.AddSingleOrderInfo(result[i]);
        }
    }

    public void shareCb_Hw(string msg)
    {

    }


    public void appsFlyerTrackCustomEvent(string contentType, string contentId)
    {
        GameDebug.Log("appsFlyerSdk---------------appsFlyerTrackCustomEvent");
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_APPSFLYER_SDK_CLASS);
        jc.CallStatic("TrackCustomEvent", new object[] { contentType, contentId });
    }

    public void appsFlyerTrackRegisterEvent(string contentType, string contentId)
    {
        GameDebug.Log("appsFlyerSdk---------------appsFlyerTrackRegisterEvent");
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_APPSFLYER_SDK_CLASS);
        jc.CallStatic("TrackRegisterEvent", new object[] { contentType, contentId });
    }

    /// <summary>
    /// Looks up the charge entry and sends its USA price, product id and the entry number as a
    /// string; an unknown entry sends no event.
    /// </summary>
    public void appsFlyerTrackPurchaseEvent(int goodEntry)
    {
        GameDebug.Log("appsFlyerSdk---------------appsFlyerTrackRegisterEvent");
        FastBuf.Charge_config config = ConfigMgr.getInstance().getByEntry<FastBuf.Charge_config>(goodEntry);
        if (config == null)
        {
            return;
        }

        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_HW_APPSFLYER_SDK_CLASS);
        jc.CallStatic("TrackPurchaseEvent", new object[] { config.USARequirePrice, config.ProductID, goodEntry.ToString() });
    }
#endregion

    /// <summary>
    /// The three asset helpers call static Java methods synchronously and return whatever the Java
    /// side returns for the given path.
    /// </summary>
    public bool IsAssetExists(string path)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_ANDROID_HELPER_CLASS);
        return jc.CallStatic<bool>("isAssetExists", path);
    }

    public string GetAssetString(string path)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_ANDROID_HELPER_CLASS);
        return jc.CallStatic<string>("getAssetString", path);
    }

    public byte[] GetAssetBytes(string path)
    {
        AndroidJavaClass jc = new AndroidJavaClass(ANDROID_ANDROID_HELPER_CLASS);
        return jc.CallStatic<byte[]>("getAssetBytes", path);
    }

    /// <summary>
    /// Serialised by JsonMapper for each local notification; notifyid is the key from the saved
    /// notification map.
    /// </summary>
    struct NotifyInfo
    {
        public int notifyid;
        public string action;
        public string body;
        public int secondSinceNow;
        public DateTime expiredTime;
    };
}
