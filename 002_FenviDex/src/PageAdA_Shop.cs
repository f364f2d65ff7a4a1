using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using JClass;
using UtilSys;

/// <summary>
/// The adventure (AdA) shop: the products of JDict.EShopType.eShop_AdA as AdA_ShopElt rows, the
/// account's adventure points and the price of a paid refresh. The rows open the buy popup
/// themselves; the refresh button asks first and the Yes of that box comes back in FinishRefresh.
/// </summary>
public class PageAdA_Shop : Page
{
    public static PageAdA_Shop obj = null;

    const JDict.EShopType SHOP_TYPE = JDict.EShopType.eShop_AdA;
    const int COLUMN = 4;

    RectTransform m_rtList;
    ScrollRect m_srList;
    MoneyInfo m_myPoint;
    MoneyInfo m_refreshCost;
    Button m_btnRefresh;

    Dictionary<int, AdA_ShopElt> m_dicElt = new Dictionary<int, AdA_ShopElt>();

    /// <summary>
    /// Shows the products of a shop-list reply, keyed by product UID, in the reply's order; the
    /// rows of the previous list are dropped.
    /// </summary>
    public void SetItemList(Dictionary<int, JShopInfo> dictProductInfo)
    {
        PageMgr.ClearScroll(m_rtList);
        m_dicElt.Clear();
        float fHeight = 0f;
        int idx = 0;
        foreach (KeyValuePair<int, JShopInfo> pair in dictProductInfo)
        {
            GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AdA_ShopElt"));
            go.name = "AdA_ShopElt" + idx.ToString("00");
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(m_rtList);
            JUtil.InitTransform(rt);
            // COLUMN rows to a line, lines stacked down from the top left of the content.
            rt.anchorMin = new Vector2(0f, 1f);
            rt.anchorMax = new Vector2(0f, 1f);
            int col = idx % COLUMN;
            int row = idx / COLUMN;
            rt.anchoredPosition = new Vector2(rt.rect.width / 2f + rt.rect.width * col, -rt.rect.height / 2f - rt.rect.height * row);
            fHeight = rt.rect.height * (row + 1);

            AdA_ShopElt elt = go.GetComponent<AdA_ShopElt>();
            elt.SetInfo((byte)pair.Key, pair.Value);
            m_dicElt[pair.Key] = elt;
            idx++;
        }
        m_rtList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fHeight);
        m_srList.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Redraws the account's adventure points and the refresh price after a purchase or refresh.
    /// </summary>
    public void RefreshMoneyAndCost()
    {
        m_myPoint.Set(EMoneyType.eRenownExp, Mathf.Max(0, Info.jAccountInfo.m_GroupWarHonorPoint));
        EMoneyType costType = Info.GetShopRefreshMoneyType(SHOP_TYPE);
        m_refreshCost.Set(costType, Info.GetShopRefreshPrice(SHOP_TYPE));
    }

    /// <summary>
    /// The Yes of the refresh box: without enough money the box stays and the shortage is shown;
    /// otherwise the box closes and the paid refresh is sent. Its reply asks for the list again.
    /// </summary>
    public void FinishRefresh()
    {
        if (!Info.CanRefreshShop(SHOP_TYPE))
        {
            EMoneyType costType = Info.GetShopRefreshMoneyType(SHOP_TYPE);
            PageMgr.AddSystemMessage("UI0550", MoneyInfo.GetTypeName(costType, -1), string.Empty, string.Empty);
            return;
        }
        PageMgr.RemoveTop();
        FenviDex.JNetClient.Obj.ShopRefreshBuy_REQ((byte)SHOP_TYPE);
    }

    void OnClickRefresh()
    {
        string text = STR.Get("UI0546", MoneyInfo.GetTypeName(Info.GetShopRefreshMoneyType(SHOP_TYPE), -1), Info.GetShopRefreshPrice(SHOP_TYPE).ToString());
        // The Yes button sends finish_refresh_shop, which PageMsgBox hands to FinishRefresh while
        // no PageShop is open.
        ExcuteCommand("+MsgBox,Title:UI0116,Text:" + text + ",BtnYes:UI0003/finish_refresh_shop,BtnNo:UI0118");
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_srList = Smart.CHILD<ScrollRect>("ScrollGroup");
        m_rtList = Smart.CHILD<RectTransform>("ScrollGroup/Content");
        m_myPoint = Smart.CHILD<MoneyInfo>("MyPoint");
        m_refreshCost = Smart.CHILD<MoneyInfo>("Refresh/Cost");
        m_btnRefresh = Smart.CHILD<Button>("Refresh/BtnRefresh");
        Smart.OUT();

        m_btnRefresh.onClick.AddListener(() => { OnClickRefresh(); });
    }

    protected override void Start()
    {
        base.Start();
        RefreshMoneyAndCost();
        FenviDex.JNetClient.Obj.ShopList_REQ((byte)SHOP_TYPE);
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
