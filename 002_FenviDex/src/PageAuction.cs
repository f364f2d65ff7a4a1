/*
 * Drives an auction screen with three top tabs: buy, sale and a show tab that requests listings
 * with the bShowItem flag set. Awake binds UI references by path, and init loads category
 * definitions from Auction_config into three category lists. Start reads the stall and focus
 * limits and opens the sale tab. Picking a category sends a request through JNetClient, and the
 * replies come back through public setters such as SetGoodsList, SetMyFocusList and
 * SetMySaleInfos, which rebuild paged grids. The static obj field lets those callbacks reach the
 * live page, and m_eCurTabTopType and m_eCurTabLeftType together decide which list a refresh
 * redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using XNet.Libs.Utility;
using Object = UnityEngine.Object;
using ContainerSys;
using UtilSys;
using JClass;
using JDict;
using FenviDex;

/// <summary>
/// 拍卖系统
/// </summary>
public class PageAuction : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to this instance, so a
    /// newer page is never cleared by an older one.
    /// </summary>
    public static PageAuction obj;

    /// <summary>
    /// Values arrive as ints in ChangeTableType: 0 buy, 1 sale, 2 show.
    /// </summary>
    private enum ETabTopType
    {
        EBuy,
        ESale,
        EShow,
    }

    /// <summary>
    /// Values 0 to 3 double as indexes into txtTab in ChangeLeftTabType; ENone means no category
    /// has been picked yet, and a hint text is shown instead of a grid.
    /// </summary>
    private enum ETabLeftType
    {
        ENone = -1,
        EFocus,
        EWeapon,
        EGem,
        EWarrant,
    }

    /// <summary>
    /// Cast from the second stypes entry of a category in OnClickDetails; decides how GetSortType
    /// turns a level number into a label.
    /// </summary>
    private enum ESortType
    {
        ENone = -1,
        ELevel,
        EQuality,
        EDifficulty,
    }

    private Transform trPanelBuy = null;
    private Transform trPanelSale = null;
    private Transform trPanelSort = null;

    private RectTransform rtScrollRect = null;
    private ScrollRect scrollRect = null;            		//滑动容器
    private RectTransform rtSaleStallScrollRect = null;
    private ScrollRect scrollSaleStallRect = null;		//展示货架滑动容器
    private RectTransform rtSaleBagScrollRect = null;
    private ScrollRect scrollSaleBagRect = null;          //展示物品背包滑动容器
    private RectTransform rtSaleBagScrollRect1 = null;
    private ScrollRect scrollSaleBagRect1 = null;          //展示物品背包滑动容器

    private Text txtGoldNum = null;                      //晶钻数量
    private Text txtFocusNum = null;
    private Text txtGoldNum1 = null;                //晶钻数量（拍卖）
    private Text txtStallNum = null;                //货架数量
    /// <summary>
    /// Labels of the four left category tabs, ordered like ETabLeftType so the selected index can
    /// be highlighted.
    /// </summary>
    private Text[] txtTab = new Text[4];

    private Transform trDisplay = null;
    private Text txtDisplay = null;

    private Transform trPage = null;
    private Text txtPage = null;

    /// <summary>
    /// Starts as EBuy so that the ChangeTableType(ESale) call in Start differs from it and is not
    /// skipped by the early return.
    /// </summary>
    private ETabTopType m_eCurTabTopType = ETabTopType.EBuy;
    private ETabLeftType m_eCurTabLeftType = ETabLeftType.ENone;

    private Toggle toggle_tabBuy;
    private Toggle toggle_tabSale;
    private Toggle toggle_tabShow;
    private Text m_txtTabBuy;
    private Text m_txtTabSale;
    private Text m_txtTabShow;

    private RectTransform selectedIcon;

    private RectTransform subTabTran;

    private Transform trSort = null;

    /// <summary>
    /// Six level choices in the sort popup; OpenSortPanel fills as many as the opened category has
    /// levels and hides the rest.
    /// </summary>
    private Button[] btnLevelButtons = new Button[6];
    private Text[] txtLevels = new Text[6];

    private Text txtSortLevel = null;
    /// <summary>
    /// True means ascending price order; the price arrow is rotated 180 degrees while ascending.
    /// </summary>
    private bool bAscending = true;
    private Transform trPriceArrow = null;

    /// <summary>
    /// Category lists built by init from AuctionType 1, 2 and 3 rows respectively.
    /// </summary>
    private List<GoodsInfo> listWeaponF = new List<GoodsInfo>();
    private List<GoodsInfo> listGemF = new List<GoodsInfo>();
    private List<GoodsInfo> listWarrantF = new List<GoodsInfo>();

    /// <summary>
    /// Cleared by OnClickDetails so that pressing the current left tab again after opening a
    /// category goes back to the category grid instead of being ignored.
    /// </summary>
    private bool bSecondType = false;
    /// <summary>
    /// 0 shows the item bag grid on the sale tab; any other value shows the warrant grid.
    /// </summary>
    private int nBagType = 0;
    private List<LJConsignSaleItemInfo> listMyFocus = new List<LJConsignSaleItemInfo>();
    private List<LJConsignSaleItemInfo> listMySaleInfos = new List<LJConsignSaleItemInfo>();
    private List<LJConsignSaleItemInfo> listSaleItemInfos = new List<LJConsignSaleItemInfo>();
    /// <summary>
    /// Kept from the last category opened; OnClickDetails only overwrites it when that category has
    /// a second stypes entry.
    /// </summary>
    private ESortType sortType = ESortType.ENone;
    private short sGoodsType = 0;
    private short sItemType = 0;
    /// <summary>
    /// Third stypes entry of the opened category, or 0 when it has none; sent with every listing
    /// request.
    /// </summary>
    private int itemId = 0;
    /// <summary>
    /// Level filter of the current listing request: the category's nTType when it has a sort label,
    /// -1 when it has none, and the chosen currlevs entry after SortByLevel.
    /// </summary>
    private int currLev = 0;
    /// <summary>
    /// Refers to the levs list of the opened GoodsInfo itself; used by the sort popup and by
    /// SortByPrice.
    /// </summary>
    private List<int> currlevs = new List<int>();

    /// <summary>
    /// Page count of the current grid at 8 entries per page; nCurPage counts from 1.
    /// </summary>
    private int nMaxPage = 1;
    private int nCurPage = 0;
    /// <summary>
    /// Defaults replaced in Start by AuctionStall and AuctionConcem from the first
    /// static_var_config row; they are the denominators of the stall and focus counters.
    /// </summary>
    private int nStallNum = 8;
    private int nFocusNum = 8;

    /// <summary>
    /// Minimum EquipEvo for a weapon to appear in the sale bag; Awake replaces it with the nTType
    /// of the first weapon category when there is one.
    /// </summary>
    private int SalePerWeaponEvo = 3;
    /// <summary>
    /// Minimum gem level for the sale bag; Awake replaces it with the nTType of the first gem
    /// category when there is one.
    /// </summary>
    private int SaleEquipLev = 20;
    private int SaleMatEvo = 1;
    private int SalePicLev = 1;

    /// <summary>
    /// Last list handed to UpdateGoodsList, kept so ChangePage can redraw another page of it.
    /// </summary>
    private List<LJConsignSaleItemInfo> _currentList;

    /// <summary>
    /// Every Smart.IN is matched by a Smart.OUT, so child paths resolve relative to Board and then
    /// to each panel in turn. init must run before the two threshold assignments at the end because
    /// they read the lists it fills.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI24092"), "background1");

        Smart.BeginSearch(this);

        Smart.IN("Board");
        trPanelBuy = Smart.CHILD<Transform>("PanelBuy");
        trPanelSale = Smart.CHILD<Transform>("PanelSale");
        trPanelSort = Smart.CHILD<Transform>("PanelSort");
        toggle_tabBuy = Smart.CHILD<Toggle>("TabTopGroup/TabBuy");
        toggle_tabSale = Smart.CHILD<Toggle>("TabTopGroup/TabSale");
        toggle_tabShow = Smart.CHILD<Toggle>("TabTopGroup/TabShow");

        m_txtTabBuy = Smart.CHILD<Text>("TabTopGroup/TabBuy/Text");
        m_txtTabSale = Smart.CHILD<Text>("TabTopGroup/TabSale/Text");
        m_txtTabShow = Smart.CHILD<Text>("TabTopGroup/TabShow/Text");

        txtTab[0] = Smart.CHILD<Text>("TabTopGroup/TabGroup/TabFocus/Text");
        txtTab[1] = Smart.CHILD<Text>("TabTopGroup/TabGroup/TabWeapon/Text");
        txtTab[2] = Smart.CHILD<Text>("TabTopGroup/TabGroup/TabGem/Text");
        txtTab[3] = Smart.CHILD<Text>("TabTopGroup/TabGroup/TabWarrant/Text");

        selectedIcon = Smart.CHILD<RectTransform>("TabTopGroup/TabGroup/ImageSelected");
        subTabTran = Smart.CHILD<RectTransform>("TabTopGroup/TabGroup");

        Smart.IN("PanelBuy");
        scrollRect = Smart.CHILD<ScrollRect>("ScrollGroup");
        rtScrollRect = Smart.CHILD<RectTransform>("ScrollGroup/ScrollRect");

        txtGoldNum = Smart.CHILD<Text>("Gold/Count");
        txtFocusNum = Smart.CHILD<Text>("Gold/MyFocus");

        trDisplay = Smart.CHILD<Transform>("Display");
        txtDisplay = Smart.CHILD<Text>("Display/txtDisplay");

        trSort = Smart.CHILD<Transform>("Sort");
        txtSortLevel = Smart.CHILD<Text>("Sort/LevelButton/Text");
        trPriceArrow = Smart.CHILD<Transform>("Sort/PriceButton/Icon");

        trPage = Smart.CHILD<Transform>("Page");
        txtPage = Smart.CHILD<Text>("Page/txt_page");
        Smart.OUT();

        Smart.IN("PanelSale");
        scrollSaleStallRect = Smart.CHILD<ScrollRect>("ScrollGroupStall");
        rtSaleStallScrollRect = Smart.CHILD<RectTransform>("ScrollGroupStall/ScrollRect");
        scrollSaleBagRect = Smart.CHILD<ScrollRect>("ScrollGroupBag");
        rtSaleBagScrollRect = Smart.CHILD<RectTransform>("ScrollGroupBag/ScrollRect");
        scrollSaleBagRect1 = Smart.CHILD<ScrollRect>("ScrollGroupBag1");
        rtSaleBagScrollRect1 = Smart.CHILD<RectTransform>("ScrollGroupBag1/ScrollRect");

        txtGoldNum1 = Smart.CHILD<Text>("Gold/Count");
        txtStallNum = Smart.CHILD<Text>("Gold/MyStall");
        Smart.OUT();

        Smart.IN("PanelSort");
        Smart.CHILD<Button>("Back").onClick.AddListener(() => { OnClickHideTips(); });
        // The buttons are named Button1 to Button6 while the arrays are zero-based, hence i - 1.
        for (int i = 1; i <= 6; ++i)
        {
            btnLevelButtons[i - 1] = Smart.CHILD<Button>("Button" + i);
            txtLevels[i - 1] = Smart.CHILD<Text>("Button" + i + "/Text");
        }
        Smart.OUT();

        Smart.OUT();

        init();

        // The first configured category of each kind sets the sale threshold; with no such
        // category the field defaults stay.
        if (listWeaponF.Count > 0)
        {
            SalePerWeaponEvo = listWeaponF[0].nTType;
        }
        if (listGemF.Count > 0)
        {
            SaleEquipLev = listGemF[0].nTType;
        }
    }

    private void OnClickHideTips()
    {
        trPanelSort.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads Auction_config rows in order. A row with an Icon starts a new GoodsInfo; a row with an
    /// empty Icon adds its Ttype as one more level to the GoodsInfo started last. For example rows
    /// (Icon set, Ttype 10), (empty, 20), (empty, 30) give one category with levs 10, 20, 30.
    /// </summary>
    public void init()
    {
        ArrayList alist = ConfigMgr.getInstance().getList<Auction_config>();

        GoodsInfo goodsInfo = null;
        for (int i = 0; i < alist.Count; ++i)
        {
            Auction_config config = alist[i] as Auction_config;
            if (string.IsNullOrEmpty(config.Icon))
            {
                goodsInfo.levs.Add(config.Ttype);
                continue;
            }
            goodsInfo = new GoodsInfo();
            goodsInfo.stypes = StrParser.ParseDecShortList(config.Stype);
            // Icon holds a string key and an icon name separated by '|'; the key goes through
            // STR.Get to give the displayed name.
            string[] text = config.Icon.Split('|');
            goodsInfo.name = STR.Get(text[0]);
            goodsInfo.icon = text[1];
            goodsInfo.nTType = config.Ttype;
            goodsInfo.levs.Add(config.Ttype);
            goodsInfo.sFtype = (short)config.Ftype;
            // A row with any other AuctionType still creates a GoodsInfo, which collects the
            // following level rows but is placed in no list.
            if (config.AuctionType == 1)
            {
                listWeaponF.Add(goodsInfo);
            }
            else if (config.AuctionType == 2)
            {
                listGemF.Add(goodsInfo);
            }
            else if (config.AuctionType == 3)
            {
                listWarrantF.Add(goodsInfo);
            }
        }
    }

    /// <summary>
    /// Shows the player's m_nDragonCoin, reads the limits from the first static_var_config row,
    /// then opens the sale tab, which also sends the stall info request.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        MusicContainer.single.Play("quantum");
        txtGoldNum.text = Info.jAccountInfo.m_nDragonCoin.ToString();
        static_var_config staticVariable = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (staticVariable != null)
        {
            nStallNum = staticVariable.AuctionStall;
            nFocusNum = staticVariable.AuctionConcem;
        }
        ChangeTableType((int)ETabTopType.ESale);
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (ReferenceEquals(obj, this))
        {
            obj = null;
        }
    }

    /// <summary>
    /// 购买出售切换
    /// </summary>
    /// <param name="type">Type.</param>
    public void ChangeTableType(int type)
    {
        // Casts the int from the UI; choosing the tab already active returns without touching
        // anything.
        ETabTopType TabType = (ETabTopType)type;
        if (TabType == m_eCurTabTopType)
            return;
        m_eCurTabTopType = TabType;

        // The buy panel serves both the buy and the show tab; only sale has its own panel.
        trPanelBuy.gameObject.SetActive(TabType != ETabTopType.ESale);
        trPanelSale.gameObject.SetActive(TabType == ETabTopType.ESale);
        trSort.gameObject.SetActive(false);
        trPage.gameObject.SetActive(false);
        // Cleared here and filled again only when a focus list is shown through SetMyFocusList or
        // RefreshSaleItemState.
        txtFocusNum.text = string.Empty;
        
        //购买
        if (TabType == ETabTopType.EBuy)
        {
            // Without a chosen category a hint text is shown; otherwise the remembered left tab is
            // redrawn, as a focus request or a category grid.
            if (m_eCurTabLeftType == ETabLeftType.ENone)
            {
                trDisplay.gameObject.SetActive(true);
                txtDisplay.text = STR.Get("UI24113");
            }
            else
            {
                trDisplay.gameObject.SetActive(false);

                if (m_eCurTabLeftType == ETabLeftType.EFocus)
                    GetMyFocus();
                else if (m_eCurTabLeftType == ETabLeftType.EWeapon)
                    ShowOuterItemType(listWeaponF);
                else if (m_eCurTabLeftType == ETabLeftType.EGem)
                    ShowOuterItemType(listGemF);
                else if (m_eCurTabLeftType == ETabLeftType.EWarrant)
                    ShowOuterItemType(listWarrantF);
            }
            // Under buy the sub tab group sits right below the buy tab, so the sale and show tabs
            // are moved down past it.
            subTabTran.gameObject.SetActive(true);
            m_txtTabSale.transform.parent.localPosition = new Vector3(0.0f, -380.0f, 0.0f);
            m_txtTabShow.transform.parent.localPosition = new Vector3(0.0f, -470.0f, 0.0f);
            subTabTran.localPosition = new Vector3(0.0f, -190.0f, 0.0f);
        }
        else if (TabType == ETabTopType.ESale)
        {
            // The stall contents arrive later through SetMySaleInfos, while the item bag grid is
            // drawn right away.
            JNetClient.Obj.RequestConsignSaleGetInfo();
            ShowBagSaleItems();
            subTabTran.gameObject.SetActive(false);
            m_txtTabSale.transform.parent.localPosition = new Vector3(0.0f, -90.0f, 0.0f);
            m_txtTabShow.transform.parent.localPosition = new Vector3(0.0f, -180.0f, 0.0f);
        }
        else if(TabType == ETabTopType.EShow)
        {
            // Same as the buy branch, but category grids pass true so their listing requests set
            // bShowItem.
            if (m_eCurTabLeftType == ETabLeftType.ENone)
            {
                trDisplay.gameObject.SetActive(true);
                txtDisplay.text = STR.Get("UI24108");
            }
            else
            {
                trDisplay.gameObject.SetActive(false);

                if (m_eCurTabLeftType == ETabLeftType.EFocus)
                    GetMyFocus();
                else if (m_eCurTabLeftType == ETabLeftType.EWeapon)
                    ShowOuterItemType(listWeaponF, true);
                else if (m_eCurTabLeftType == ETabLeftType.EGem)
                    ShowOuterItemType(listGemF, true);
                else if (m_eCurTabLeftType == ETabLeftType.EWarrant)
                    ShowOuterItemType(listWarrantF, true);
            }
            // Under show, the sub tab group is placed below the show tab instead.
            subTabTran.gameObject.SetActive(true);
            m_txtTabSale.transform.parent.localPosition = new Vector3(0.0f, -90.0f, 0.0f);
            m_txtTabShow.transform.parent.localPosition = new Vector3(0.0f, -180.0f, 0.0f);
            subTabTran.localPosition = new Vector3(0.0f, -370.0f, 0.0f);
        }

        // The active top tab label turns yellow and the others white.
        m_txtTabBuy.color = TabType == ETabTopType.EBuy ?
                new Color(1.0f, 0.921f, 0.0f) : new Color(1f, 1f, 1f);
        m_txtTabSale.color = TabType == ETabTopType.ESale ?
                new Color(1.0f, 0.921f, 0.0f) : new Color(1f, 1f, 1f);
        m_txtTabShow.color = TabType == ETabTopType.EShow ?
                new Color(1.0f, 0.921f, 0.0f) : new Color(1f, 1f, 1f);

        SetTabTangleShow(toggle_tabBuy);
        SetTabTangleShow(toggle_tabSale);
        SetTabTangleShow(toggle_tabShow);
    }

    /// <summary>
    /// Shows the toggle's img_tangle child only while the toggle is on; called for all three top
    /// toggles after every switch.
    /// </summary>
    private void SetTabTangleShow(Toggle toggle)
    {
        if (toggle == null)
        {
            return;
        }
        GameObject tangleObj = toggle.transform.FindChild("img_tangle").gameObject;
        if (tangleObj != null)
        {
            tangleObj.SetActive(toggle.isOn);
        }
    }

    /// <summary>
    /// 物品拍卖切换
    /// </summary>
    /// <param name="type">Type.</param>
    public void ChangeLeftTabType(int type)
    {
        // type must be 0 to 3, since it indexes txtTab below.
        ETabLeftType LeftType = (ETabLeftType)type;
        // Repeating the current tab is ignored only while bSecondType is true, that is, while the
        // category grid rather than a listing is shown.
        if (LeftType == m_eCurTabLeftType && bSecondType)
            return;
        bSecondType = true;
        trDisplay.gameObject.SetActive(false);
        trSort.gameObject.SetActive(false);
        trPage.gameObject.SetActive(false);
        txtFocusNum.text = string.Empty;

        for (int i = 0; i < txtTab.Length; i++)
        {
            if (txtTab[i] == null)
                continue;
            txtTab[i].color = i == type ?
                new Color(1.0f, 0.921f, 0.0f) : new Color(1f, 1f, 1f);
        }
        // Moves the selection marker to the height of the chosen tab's button.
        selectedIcon.localPosition = new Vector3(0.0f, txtTab[type].transform.parent.localPosition.y, 0.0f);
        m_eCurTabLeftType = LeftType;

        // On the sale tab only the highlight changes; no grid is drawn.
        if (m_eCurTabTopType == ETabTopType.EBuy)
        {
            ShowOuterItemType();
        }
        else if (m_eCurTabTopType == ETabTopType.EShow)
        {
            ShowOuterItemType(true);
        }
    }

    /// <summary>
    /// Routes the current left tab either to the focus request or to the matching category grid.
    /// </summary>
    private void ShowOuterItemType(bool bShowItem = false)
    {
        if (m_eCurTabLeftType == ETabLeftType.EFocus)
            GetMyFocus();
        else if (m_eCurTabLeftType == ETabLeftType.EWeapon)
            ShowOuterItemType(listWeaponF, bShowItem);
        else if (m_eCurTabLeftType == ETabLeftType.EGem)
            ShowOuterItemType(listGemF, bShowItem);
        else if (m_eCurTabLeftType == ETabLeftType.EWarrant)
            ShowOuterItemType(listWarrantF, bShowItem);
    }

    /// <summary>
    /// Draws one AuctionItemElt per category, two per row, each button opening that category's
    /// listings. The content height ends as the bottom edge of the last item, which is the lowest
    /// because items are laid out in order; with an empty list it stays 0.
    /// </summary>
    private void ShowOuterItemType(List<GoodsInfo> listGoods, bool bShowItem = false)
    {
        ClearList(rtScrollRect);
        float y = 0;
        for (int i = 0; i < listGoods.Count; ++i)
        {
            GoodsInfo info = listGoods[i];
            GameObject auctionItemObj = createAuctionItemObj(i, rtScrollRect);
            // info is declared inside the loop body, so each lambda captures its own GoodsInfo
            // rather than the last one.
            auctionItemObj.GetComponent<Button>().onClick.AddListener(() => { OnClickDetails(info, bShowItem); });
            AuctionItemElt auctionItemElt = auctionItemObj.GetComponent<AuctionItemElt>();
            auctionItemElt.SetFirstInfo(info.icon, info.name);
            RectTransform rectTrans = (RectTransform)auctionItemObj.transform;
            y = rectTrans.anchoredPosition.y - rectTrans.rect.height;
        }
        rtScrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y * -1);

        // Resets the scroll to the top through a zero-delay PerformAfterSeconds call rather than
        // directly.
        PerformAfterSeconds(0, () =>
        {
            scrollRect.verticalNormalizedPosition = 1.0f;
        });
    }

    /// <summary>
    /// Places item index in a two-column grid anchored top-left. With item width w and height h,
    /// index 3 lands in column 1, row 1: x = 7.5 + (w + 18), y = -8 - (h + 10). index / 2 is
    /// already integer division before FloorToInt.
    /// </summary>
    private GameObject createAuctionItemObj(int index, Transform transform)
    {
        float offsetX = 7.5f;
        float offsetY = -8f;
        float gapX = 18f;
        float gapY = 10f;
        GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AuctionItemElt"));
        obj.name = "Item" + index;
        RectTransform rectTrans = (RectTransform)obj.transform;
        rectTrans.SetParent(transform);
        rectTrans.InitTransform();
        float x = offsetX + (index % 2) * (rectTrans.rect.width + gapX);
        float y = offsetY - Mathf.FloorToInt(index / 2) * (rectTrans.rect.height + gapY);
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.anchoredPosition = new Vector2(x, y);
        return obj;
    }

    /// <summary>
    /// Same two-column layout as createAuctionItemObj with the stall prefab and tighter spacing:
    /// index 3 gives x = 5 + (w + 7), y = -4.5 - (h + 7).
    /// </summary>
    private GameObject createAuctionSaleItemObj(int index, Transform transform)
    {
        float offsetX = 5f;
        float offsetY = -4.5f;
        float gapX = 7f;
        float gapY = 7f;
        GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AuctionItemStallElt"));
        obj.name = "Item" + index;
        RectTransform rectTrans = (RectTransform)obj.transform;
        rectTrans.SetParent(transform);
        rectTrans.InitTransform();
        float x = offsetX + (index % 2) * (rectTrans.rect.width + gapX);
        float y = offsetY - Mathf.FloorToInt(index / 2) * (rectTrans.rect.height + gapY);
        rectTrans.anchorMin = new Vector2(0, 1);
        rectTrans.anchorMax = new Vector2(0, 1);
        rectTrans.anchoredPosition = new Vector2(x, y);
        return obj;
    }

    /// <summary>
    /// Opens a category's listings: stypes gives the item type, then an optional sort type and item
    /// id. It resets to ascending order, requests the category's base level nTType and shows the
    /// sort and page bars.
    /// </summary>
    private void OnClickDetails(GoodsInfo info, bool bShowItem)
    {
        itemId = 0;
        // Clearing this lets the current left tab be pressed again to return to the category grid.
        bSecondType = false;
        trSort.gameObject.SetActive(true);
        trPage.gameObject.SetActive(true);
        sGoodsType = info.sFtype;
        sItemType = info.stypes[0];
        if (info.stypes.Count > 1)
        {
            sortType = (ESortType)info.stypes[1];
        }
        if (info.stypes.Count > 2)
        {
            itemId = info.stypes[2];
        }
        bAscending = true;
        currlevs = info.levs;
        JNetClient.Obj.RequestConsignSaleGetItems(bShowItem, info.sFtype, sItemType, itemId, info.nTType, true);

        // An empty label, as for sortType ENone, hides the level button and sets currLev to -1.
        string sottType = GetSortType(info.nTType);
        if (string.IsNullOrEmpty(sottType))
        {
            txtSortLevel.transform.parent.gameObject.SetActive(false);
            currLev = -1;
        }
        else
        {
            txtSortLevel.transform.parent.gameObject.SetActive(true);
            txtSortLevel.text = sottType;
            currLev = info.nTType;
        }
        trPriceArrow.localRotation = Quaternion.Euler(0, 0, bAscending ? 180 : 0);
    }

    /// <summary>
    /// Label for a level number: a formatted level string, a quality name or a difficulty name
    /// depending on sortType; empty for ENone.
    /// </summary>
    private string GetSortType(int lev)
    {
        string str = string.Empty;
        if (sortType == ESortType.ELevel)
        {
            str = STR.Get("UI0236", lev.ToString());
        }
        else if (sortType == ESortType.EQuality)
        {
            str = ConfigMgrHelper.GetQualityByIndex(lev);
        }
        else if (sortType == ESortType.EDifficulty)
        {
            str = ConfigMgrHelper.GetDifficultyByIndex(lev);
        }
        return str;
    }

    /// <summary>
    /// 获取我的关注
    /// </summary>
    public void GetMyFocus()
    {
        // Clears the grid and asks the server for the followed listings; the reply is expected
        // through SetMyFocusList.
        trSort.gameObject.SetActive(false);
        trPage.gameObject.SetActive(false);
        ClearList(rtScrollRect);
        JNetClient.Obj.RequestConsignSaleGetMyAttentions();
    }

    /// <summary>
    /// 获取我的关注列表
    /// </summary>
    public void SetMyFocusList(List<LJConsignSaleItemInfo> consignInfo)
    {
        // Keeps the received list itself; RefreshSaleItemState later edits it in place.
        listMyFocus = consignInfo;
        // Counter text is label, count and limit, e.g. 3 followed items with nFocusNum 8 end in
        // ":3/8".
        txtFocusNum.text = STR.Get("UI24096") + ":" + listMyFocus.Count + "/" + nFocusNum;
        UpdateGoodsList(listMyFocus);
    }

    /// <summary>
    /// 获取指定类型物品列表
    /// </summary>
    /// <param name="ItemValue">指定Item ID</param>
    /// <param name="ItemLevel">等级/品质/难度</param>
    public void SetGoodsList(bool IsShowItem, short GoodsType, short ItemType,
        int ItemValue, int ItemLevel, bool IsAscending, List<LJConsignSaleItemInfo> consignInfo)
    {
        // Only goods type, item type and order are stored; ItemValue and ItemLevel are not kept
        // here.
        sGoodsType = GoodsType;
        sItemType = ItemType;
        bAscending = IsAscending;
        listSaleItemInfos = consignInfo;
        UpdateGoodsList(listSaleItemInfos);
    }

    /// <summary>
    /// 更新物品列表
    /// </summary>
    /// <param name="listGoods">数据列表</param>
    /// <param name="nCurPage">当前页，从1开始</param>
    public void UpdateGoodsList(List<LJConsignSaleItemInfo> listGoods, int nCurPage = 1)
    {
        // Eight entries per page. For 17 entries nMaxPage = ceil(17 / 8) = 3, and page 3 shows
        // Skip(16).Take(8), one entry. An empty list gives nMaxPage 0 and the text "1/1".
        nMaxPage = Mathf.CeilToInt(((float)listGoods.Count) / (2 * 4));
        // The parameter shadows the field, so this. is needed to store the page.
        this.nCurPage = nCurPage;
        txtPage.text = nMaxPage > 0 ? string.Format("{0}/{1}", nCurPage, nMaxPage) : "1/1";
        ClearList(rtScrollRect);
        _currentList = listGoods;
        float y = 0.0f;
        int n = 2 * 4;
        List<LJConsignSaleItemInfo> listTemp = listGoods.Skip((nCurPage - 1) * n).Take(n).ToList();
        // Slots past the end of a short last page are skipped; positions restart at 0 on every
        // page.
        for (int j = 0; j < n; j++)
        {
            if (j >= listTemp.Count)
                continue;
            LJConsignSaleItemInfo itemInfo = listTemp[j];
            GameObject auctionItemObj = createAuctionItemObj(j, rtScrollRect);
            AuctionItemElt auctionItemElt = auctionItemObj.GetComponent<AuctionItemElt>();
            auctionItemElt.SetSaleItemInfo(itemInfo);
            RectTransform rectTrans = (RectTransform)auctionItemObj.transform;
            y = rectTrans.anchoredPosition.y - rectTrans.rect.height;
        }
        // Height is the bottom edge of the last placed item, negated since y grows downward.
        rtScrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y * -1);

        PerformAfterSeconds(0, () =>
        {
            scrollRect.verticalNormalizedPosition = 1.0f;
        });
    }

    /// <summary>
    /// 更新关注状态
    /// </summary>
    /// <param name="nGoodsId">物品id</param>
    /// <param name="bFocus">是否关注</param>
    public void RefreshSaleItemState(long nGoodsId, bool bFocus)
    {
        // In the focus tab, unfollowing removes the first entry with that id from listMyFocus, and
        // the grid is rebuilt from page 1.
        if (m_eCurTabLeftType == ETabLeftType.EFocus)
        {
            if(!bFocus)
            {
                for (int i = 0; i < listMyFocus.Count; i++)
                {
                    if (listMyFocus[i].GoodsId == nGoodsId)
                    {
                        listMyFocus.Remove(listMyFocus[i]);
                        break;
                    }
                }
            }
            // Under the show tab only entries whose ShowEndTime is still ahead of the server time
            // are displayed and counted; listMyFocus itself keeps the others.
            if (m_eCurTabTopType == ETabTopType.EShow)
            {
                List<LJConsignSaleItemInfo> tmpList = new List<LJConsignSaleItemInfo>();
                int nRemainShowTime = 0;
                for (int i = 0; i < listMyFocus.Count; i++)
                {
                    LJConsignSaleItemInfo itemInfo = listMyFocus[i];
                    nRemainShowTime = (int)(itemInfo.ShowEndTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;
                    if (nRemainShowTime > 0)
                    {
                        tmpList.Add(itemInfo);
                    }
                }
                txtFocusNum.text = STR.Get("UI24096") + ":" + tmpList.Count + "/" + nFocusNum;
                UpdateGoodsList(tmpList);
            }
            else
            {
                txtFocusNum.text = STR.Get("UI24096") + ":" + listMyFocus.Count + "/" + nFocusNum;
                UpdateGoodsList(listMyFocus);
            }      
        }
        else
        {
            // Outside the focus tab the entry stays listed and only its IsAttention flag changes.
            for (int i = 0; i < listSaleItemInfos.Count; i++)
            {
                if (listSaleItemInfos[i].GoodsId == nGoodsId)
                {
                    listSaleItemInfos[i].IsAttention = bFocus;
                    break;
                }
            }
            UpdateGoodsList(listSaleItemInfos);
        }
    }

    /// <summary>
    /// 更新物品列表
    /// </summary>
    /// <param name="nGoodsId">物品id</param>
    /// <param name="RemainNum">剩余货物数量</param>
    public void RefreshSaleItemState(long nGoodsId, int RemainNum)
    {
        // On the sale tab the whole stall is requested again instead of being patched locally.
        if (m_eCurTabTopType == ETabTopType.ESale)
        {
            JNetClient.Obj.RequestConsignSaleGetInfo();
            return;
        }

        txtGoldNum.text = Info.jAccountInfo.m_nDragonCoin.ToString();
        if (m_eCurTabLeftType == ETabLeftType.EFocus)
        {
            for (int i = 0; i < listMyFocus.Count; i++)
            {
                if (listMyFocus[i].GoodsId == nGoodsId)
                {
                    // A positive remaining count updates the entry; zero or less removes it. Only
                    // the first entry with the id is touched.
                    if (RemainNum > 0)
                    {
                        listMyFocus[i].GoodsNum = RemainNum;
                    }
                    else
                    {
                        listMyFocus.Remove(listMyFocus[i]);
                    }
                    break;
                }
            }
            UpdateGoodsList(listMyFocus);
        }
        else
        {
            for (int i = 0; i < listSaleItemInfos.Count; i++)
            {
                if (listSaleItemInfos[i].GoodsId == nGoodsId)
                {
                    if (RemainNum > 0)
                    {
                        listSaleItemInfos[i].GoodsNum = RemainNum;
                    }
                    else
                    {
                        listSaleItemInfos.Remove(listSaleItemInfos[i]);
                    }
                    break;
                }
            }
            UpdateGoodsList(listSaleItemInfos);
        }
    }

    /// <summary>
    /// Choosing the bag type already shown does nothing; 0 shows the item bag, any other value the
    /// warrant bag.
    /// </summary>
    public void ChangeBagInfo(int type)
    {
        if (nBagType == type)
            return;
        nBagType = type;

        scrollSaleBagRect.gameObject.SetActive(type == 0);
        scrollSaleBagRect1.gameObject.SetActive(type != 0);
        if (type == 0)
        {
            ShowBagSaleItems();
        }
        else
        {
            ShowBagSaleWarrants();
        }
    }

    /// <summary>
    /// Builds the item bag grid as one sequence: qualifying weapons sorted by EquipEvo descending,
    /// qualifying gems sorted by ConfigId ascending, then the entries of the two dictionaries
    /// returned by GetConsumeToAuction.
    /// </summary>
    private void ShowBagSaleItems()
    {
        ClearList(rtSaleBagScrollRect);
        List<PersonalEquip> listEquips = Info.jAccountInfo.m_jExclusiveBag.GetAllForSale(true);
        List<PersonalEquip> listSaleWeapon = new List<PersonalEquip>();
        for (int i = 0; i < listEquips.Count; ++i)
        {
            PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(listEquips[i].EquipID);
            // A weapon qualifies only with a config, an EquipEvo of at least SalePerWeaponEvo and
            // an auction config found for its EquipID.
            if (cfg == null || cfg.EquipEvo < SalePerWeaponEvo)
                continue;
            Auction_config auctionConfig = ConfigMgrHelper.GetAuctionConfig(cfg.EquipID, 7);
            if (auctionConfig != null)
            {
                listSaleWeapon.Add(listEquips[i]);
            }
        }
        listSaleWeapon.Sort(SortWeapons);

        List<UnitEquipItem> listEquipItems = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
        List<UnitEquipItem> listSaleGems = new List<UnitEquipItem>();
        for (int i = 0; i < listEquipItems.Count; ++i)
        {
            // A gem qualifies only at level SaleEquipLev or above and with an auction config found
            // for its ConfigId.
            if (listEquipItems[i].Lv < SaleEquipLev)
                continue;
            Auction_config auctionConfig = ConfigMgrHelper.GetAuctionConfig(listEquipItems[i].ConfigId, 8);
            if (auctionConfig != null)
            {
                listSaleGems.Add(listEquipItems[i]);
            }
        }
        listSaleGems.Sort(SortGems);

        Dictionary<long, JConsumeItemInfo> _dicMatInfos = Info.GetConsumeToAuction(19, 5);
        Dictionary<long, JConsumeItemInfo> _dicPicInfos = Info.GetConsumeToAuction(18, 5);
        // The counts are cumulative, so each is the end boundary of its block. For 2 weapons, 3
        // gems, 1 entry in _dicMatInfos and 4 in _dicPicInfos they are 2, 5, 6 and 10, and slot 5
        // is the first _dicMatInfos entry.
        int nWeaponCount = listSaleWeapon.Count;
        int nGemCount = listSaleGems.Count + nWeaponCount;
        int nMatCount = _dicMatInfos.Count + nGemCount;
        int nPicCount = _dicPicInfos.Count + nMatCount;
        float y = 0.0f;
        for (int i = 0; i < nPicCount; ++i)
        {
            GameObject obj = createDynamicSlot(i, rtSaleBagScrollRect);
            DynamicSlot slot = obj.GetComponent<DynamicSlot>();
            if (i < nWeaponCount)
            {
                // Each branch declares its item inside the loop body, so every button's lambda
                // opens the deal popup for its own slot.
                PersonalEquip equipInfo = listSaleWeapon[i];
                slot.SetPersonalItemID(equipInfo, 0);
                slot.GetComponent<Button>().onClick.AddListener(() => { OnClickDeal(equipInfo); });
            }
            else if (i < nGemCount)
            {
                UnitEquipItem gemInfo = listSaleGems[i - nWeaponCount];
                slot.SetNewCommonID(ERandomBoxRewardType.eGemstone, gemInfo.ConfigId, 1);
                slot.GetComponent<Button>().onClick.AddListener(() => { OnClickDeal(gemInfo); });
            }
            else if (i < nMatCount)
            {
                JConsumeItemInfo matInfo = _dicMatInfos[i - nGemCount];
                slot.SetConsumeItemID(matInfo.m_sConsumeItemID, matInfo.m_nConsumeItemCnt, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                slot.GetComponent<Button>().onClick.AddListener(() => { OnClickDeal(matInfo, EMoneyType.eConsumeItem); });
            }
            else
            {
                JConsumeItemInfo picInfo = _dicPicInfos[i - nMatCount];
                slot.SetConsumeItemID(picInfo.m_sConsumeItemID, picInfo.m_nConsumeItemCnt, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                slot.GetComponent<Button>().onClick.AddListener(() => { OnClickDeal(picInfo, EMoneyType.eConsumeItem); });
            }
            
            RectTransform rectTrans = (RectTransform)obj.transform;
            // y tracks the last slot to size the content; slots are drawn at half scale.
            y = rectTrans.anchoredPosition.y - rectTrans.rect.height * 0.5f / 2;
        }
        rtSaleBagScrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y * -1);
        PerformAfterSeconds(0, () =>
        {
            scrollSaleBagRect.verticalNormalizedPosition = 1.0f;
        });
    }

    /// <summary>
    /// Same layout as the item bag, listing only the dictionary from GetConsumeToAuction(12, 5) in
    /// its enumeration order, with i counting slots.
    /// </summary>
    private void ShowBagSaleWarrants()
    {
        ClearList(rtSaleBagScrollRect1);
        Dictionary<long, JConsumeItemInfo> _dicWarrentInfos = Info.GetConsumeToAuction(12, 5);
        float y = 0.0f;
        int i = 0;
        foreach (var pair in _dicWarrentInfos)
        {
            JConsumeItemInfo itemInfo = pair.Value;
            GameObject obj = createDynamicSlot(i, rtSaleBagScrollRect1);
            DynamicSlot slot = obj.GetComponent<DynamicSlot>();
            slot.SetConsumeItemID(itemInfo.m_sConsumeItemID, itemInfo.m_nConsumeItemCnt, -1, DynamicSlot.ESlotType.ConsumeItemInven);
            slot.GetComponent<Button>().onClick.AddListener(() => { OnClickDeal(itemInfo, EMoneyType.eConsumeItem); });
            RectTransform rectTrans = (RectTransform)obj.transform;
            y = rectTrans.anchoredPosition.y - rectTrans.rect.height * 0.5f / 2;
            ++i;
        }
        rtSaleBagScrollRect1.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y * -1);
        PerformAfterSeconds(0, () =>
        {
            scrollSaleBagRect1.verticalNormalizedPosition = 1.0f;
        });
    }

    /// <summary>
    /// Three-column grid anchored at top center with slots scaled to half size, so widths and
    /// heights are halved in the spacing. With width w and height h, index 4 sits in column 1, row
    /// 1: x = -87 + (w * 0.5 + 10), y = -48 - (h * 0.5 + 12).
    /// </summary>
    private GameObject createDynamicSlot(int index, Transform trans)
    {
        float offsetX = -150f + 63f;
        float offsetY = -96f + 48f;
        float gapX = 10f;
        float gapY = 12f;
        GameObject obj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
        obj.name = "Item" + index;
        RectTransform rectTrans = (RectTransform)obj.transform;
        rectTrans.SetParent(trans);
        rectTrans.InitTransform();
        rectTrans.localScale = new Vector3(0.5f, 0.5f, 1);
        float x = offsetX + (index % 3) * (rectTrans.rect.width * 0.5f + gapX);
        float y = offsetY - Mathf.FloorToInt(index / 3) * (rectTrans.rect.height * 0.5f + gapY);
        rectTrans.anchorMin = new Vector2(0.5f, 1);
        rectTrans.anchorMax = new Vector2(0.5f, 1);
        rectTrans.anchoredPosition = new Vector2(x, y);
        return obj;
    }

    /// <summary>
    /// Comparison for List.Sort that puts higher EquipEvo first; the filter in ShowBagSaleItems
    /// only passes weapons whose config exists.
    /// </summary>
    private int SortWeapons(PersonalEquip left, PersonalEquip right)
    {
        PerEquip_config leftPerEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(left.EquipID);
        PerEquip_config rightPerEquip = ConfigMgr.getInstance().getByEntry<PerEquip_config>(right.EquipID);
        if (leftPerEquip.EquipEvo > rightPerEquip.EquipEvo)
        {
            return -1;
        }
        else if (leftPerEquip.EquipEvo < rightPerEquip.EquipEvo)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Orders gems by ConfigId ascending.
    /// </summary>
    private int SortGems(UnitEquipItem left, UnitEquipItem right)
    {
        if (left.ConfigId < right.ConfigId)
        {
            return -1;
        }
        else if (left.ConfigId > right.ConfigId)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Each OnClickDeal overload opens the PopupAuctionDeal page and hands it the chosen item; this
    /// one passes a consumable with true and the money type.
    /// </summary>
    private void OnClickDeal(JConsumeItemInfo itemInfo, EMoneyType type)
    {
        PageAuctionDeal deal = (PageAuctionDeal)PageMgr.Add("PopupAuctionDeal");
        deal.SetWarrantInfo(itemInfo, true, type);
    }

    private void OnClickDeal(PersonalEquip weaponInfo)
    {
        PageAuctionDeal deal = (PageAuctionDeal)PageMgr.Add("PopupAuctionDeal");
        deal.SetWeaponInfo(weaponInfo);
    }

    private void OnClickDeal(UnitEquipItem gemInfo)
    {
        PageAuctionDeal deal = (PageAuctionDeal)PageMgr.Add("PopupAuctionDeal");
        deal.SetGemInfo(gemInfo);
    }

    /// <summary>
    /// Acts as a toggle: an open popup closes, and it never opens for the focus tab or with no
    /// category chosen.
    /// </summary>
    public void OpenSortPanel()
    {
        if (trPanelSort.gameObject.activeSelf 
            || m_eCurTabLeftType == ETabLeftType.EFocus
            || m_eCurTabLeftType == ETabLeftType.ENone)
        {
            trPanelSort.gameObject.SetActive(false);
            return;
        }

        // At most six levels fit; a category with more shows only its first six.
        for (int i = 0; i < 6; ++i)
        {
            if (i < currlevs.Count)
            {
                btnLevelButtons[i].gameObject.SetActive(true);
                txtLevels[i].text = GetSortType(currlevs[i]);
            }
            else
            {
                btnLevelButtons[i].gameObject.SetActive(false);
            }
        }
        trPanelSort.gameObject.SetActive(true);
    }

    /// <summary>
    /// index comes from a popup button and must be below currlevs.Count; the request keeps the
    /// current price order.
    /// </summary>
    public void SortByLevel(int index)
    {
        int lev = currlevs[index];
        txtSortLevel.text = GetSortType(lev);
        currLev = lev;
        bool bShowItem = m_eCurTabTopType == ETabTopType.EShow;
        JNetClient.Obj.RequestConsignSaleGetItems(bShowItem, sGoodsType, sItemType, itemId, lev, bAscending);
        trPanelSort.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips the price order and requests again. A currLev of 0 is replaced by the first configured
    /// level; -1, set for categories without a sort label, is sent as is.
    /// </summary>
    public void SortByPrice()
    {
        bAscending = !bAscending;
        trPriceArrow.localRotation = Quaternion.Euler(0, 0, bAscending ? 180 : 0);
        if (currLev == 0 && currlevs.Count > 0)
        {
            currLev = currlevs[0];
        }
        bool bShowItem = m_eCurTabTopType == ETabTopType.EShow;
        JNetClient.Obj.RequestConsignSaleGetItems(bShowItem, sGoodsType, sItemType, itemId, currLev, bAscending);
    }

    /// <summary>
    /// 正在出售列表
    /// </summary>
    public void SetMySaleInfos(List<LJConsignSaleItemInfo> SaleInfos)
    {
        // Replaces the stall list with the one received and redraws.
        listMySaleInfos = SaleInfos;
        UpdateMySaleList();
    }

    /// <summary>
    /// 增加正在出售
    /// </summary>
    public void AddMySaleInfo(LJConsignSaleItemInfo saleInfo)
    {
        listMySaleInfos.Add(saleInfo);
        UpdateMySaleList();
    }

    /// <summary>
    /// 结束出售
    /// </summary>
    public void RemoveMySaleInfo(long lItemId)
    {
        for (int i = 0; i < listMySaleInfos.Count; i++)
        {
            if (listMySaleInfos[i].GoodsId == lItemId)
            {
                listMySaleInfos.Remove(listMySaleInfos[i]);
                break;
            }
        }
        UpdateMySaleList();
    }

    /// <summary>
    /// Redraws the active bag grid first, then the stall grid in list order, then the stall counter
    /// as count/nStallNum and the gold label.
    /// </summary>
    private void UpdateMySaleList()
    {
        if (nBagType == 0)
        {
            ShowBagSaleItems();
        }
        else
        {
            ShowBagSaleWarrants();
        }
        ClearList(rtSaleStallScrollRect);
        float y = 0.0f;
        for (int i = 0; i < listMySaleInfos.Count; ++i)
        {
            LJConsignSaleItemInfo info = listMySaleInfos[i];
            GameObject auctionItemObj = createAuctionSaleItemObj(i, rtSaleStallScrollRect);
            AuctionItemElt auctionItemElt = auctionItemObj.GetComponent<AuctionItemElt>();
            auctionItemElt.SetMyConsignSaleItemInfo(info);
            RectTransform rectTrans = (RectTransform)auctionItemObj.transform;
            y = rectTrans.anchoredPosition.y - rectTrans.rect.height;
        }
        rtSaleStallScrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y * -1);

        PerformAfterSeconds(0, () =>
        {
            scrollSaleStallRect.verticalNormalizedPosition = 1.0f;
        });
        txtStallNum.text = STR.Get("UI24111", listMySaleInfos.Count + "/" + nStallNum);
        txtGoldNum1.text = Info.jAccountInfo.m_nDragonCoin.ToString();
    }

    /// <summary>
    /// 更改当前页数
    /// </summary>
    /// <param name="nDelta">Delta.</param>
    public void ChangePage(int nDelta)
    {
        // Moves out of range are clamped to 1 or nMaxPage with a system message and no redraw. On
        // page 3 of 3, +1 gives 4, which is clamped back to 3 and shows UI21649.
        nCurPage = nCurPage + nDelta;
        if (nCurPage < 1)
        {
            PageMgr.AddSystemMessage("UI21648", string.Empty, string.Empty, string.Empty);
            nCurPage = 1;
            return;
        }
        else if (nCurPage > nMaxPage)
        {
            nCurPage = nMaxPage;
            PageMgr.AddSystemMessage("UI21649", string.Empty, string.Empty, string.Empty);
            return;
        }

        if (_currentList == null)
            return;

        UpdateGoodsList(_currentList, nCurPage);
    }

    /// <summary>
    /// Destroy takes effect after the current frame, so childCount and GetChild indexes stay valid
    /// during the loop, and items built in the same frame sit beside the old ones until then.
    /// </summary>
    private void ClearList(RectTransform rtRect)
    {
        for (int i = 0; i < rtRect.childCount; i++)
        {
            Destroy(rtRect.GetChild(i).gameObject);
        }
        rtRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    }

    /// <summary>
    /// One auction category from Auction_config: display name and icon, Ftype sent as goods type,
    /// stypes parsed from Stype, base level nTType and the full level list levs, whose first entry
    /// equals nTType.
    /// </summary>
    class GoodsInfo
    {
        public string name;
        public string icon;
        public short sFtype;
        public List<short> stypes;
        public int nTType;
        public List<int> levs = new List<int>();
    }
}
