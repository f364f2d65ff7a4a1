/*
 * Holds shared platform login flags, channel settings and a list of pending charge orders in one
 * lazily created instance. AddSingleOrderInfo registers an order and sends a finish request
 * through the network client, while GetOrderInfo and RemoveOrderInfo look up and drop entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformDefine
{
    private static PlatformDefine _instance = null;

    /// <summary>
    /// Members carry explicit numbers with 2 and 5 unused, so adding a member does not shift
    /// existing values.
    /// </summary>
    public enum JoyAccountType
    {
        NONE = 0,
        EXPRESS = 1,
        FACEBOOK = 3,
        GOOGLE = 4,
        TWITTER = 6,
        GOOGLEPLUS = 7,
        RECOVERY = 8,
        TOKEN = 9,
        GOOGLEGAMES = 10,
    }

    public enum JoyPayType
    {
        GOOGLE_PAY,
        MYCARD_PAY,
    }

    public bool isHaiWaiInitSuccess = false;
    public bool isHaiWaiLoginSuccess = false;
    public bool isBeforeHaiWaiLoginReady = false;
    public bool isRequestGetChargeInfo = false;

    public string GameId = string.Empty;
    public string Channel = string.Empty;
    public bool IsChuShouTest = true;
    public string userTypeHaiWai = string.Empty;

    public class RequestOrderInfo
    {
        public string order = string.Empty;
        public int reqCount = 0;
    }
    public List<RequestOrderInfo> requestOrderInfoList = new List<RequestOrderInfo>();


    /// <summary>
    /// Any value outside the two handled cases yields an empty string.
    /// </summary>
    public static string GetJoyPayTiypeStr(JoyPayType type)
    {
        string strType = string.Empty;

        switch (type)
        {
            case JoyPayType.GOOGLE_PAY:
                strType = "google_pay";
                break;
            case JoyPayType.MYCARD_PAY:
                strType = "com.locojoy.sdk.mycard.LJMyCardPay";
                break;
            default:
                break;
        }
        return strType;
    }

    public static PlatformDefine Instance
    {
        get
        {
            // Created on first read; every later read returns the same object.
            if (_instance == null)
            {
                _instance = new PlatformDefine();
                return _instance;
            }

            return _instance;
        }
    }

    public string GetPlatformChannelId()
    {
            return Channel;
    }

    public void AddSingleOrderInfo(string orderid)
    {
        bool isfind = true;
        // The flag turns false when an entry with this id exists, so a repeated id neither adds an
        // entry nor sends a second request.
        foreach (RequestOrderInfo orderInfo in requestOrderInfoList)
        {
            if (orderid == orderInfo.order)
            {
                isfind = false;
                break;
            }
        }
        if (isfind)
        {
            // Entries start with reqCount 0, and nothing in this class changes it.
            requestOrderInfoList.Add(new RequestOrderInfo { order = orderid, reqCount = 0 });
            FenviDex.JNetClient.Obj.RequestChargeCubicFinish_REQ(orderid);
        }
    }

    public RequestOrderInfo GetOrderInfo(string orderId)
    {
        // Find returns null when no entry matches.
        RequestOrderInfo info = requestOrderInfoList.Find((RequestOrderInfo o) =>
        {
            return o.order == orderId;
        });
        return info;
    }

    public void RemoveOrderInfo(string orderId)
    {
        // Null or empty ids are ignored, and because ids are kept unique, removing one match
        // clears the order.
        if (string.IsNullOrEmpty(orderId)) return;
        RequestOrderInfo info = GetOrderInfo(orderId);
        if (info != null)
        {
            requestOrderInfoList.Remove(info);
        }
    }

    public bool isGuestHaiWai()
    {
       // The empty default gives false.
       return userTypeHaiWai.Equals("99");
    }
}
