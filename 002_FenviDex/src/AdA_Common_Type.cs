/*
 * Drives one UI panel that serves several screens: party setup, token selling, system buyback,
 * market browsing with a refresh cooldown, and sale cancellation. Awake finds every child widget
 * by path, skips any that are absent, and wires button clicks to handlers. The public Set* methods
 * store the selected token id or market item, the screen type and the currency in fields that
 * later click handlers read, so a Set* call must come before Sell, price-step or clear-cooldown
 * clicks do anything useful. SetSellPlatformInfo stores the token before calling
 * ChooseSaleTokenType, which reads it to build the price range, fee and suggested price. A named
 * coroutine counts the market cooldown down and leaves the remaining seconds in a field that the
 * clear-cooldown button reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JClass;
using FastBuf;

using UnityEngine;
using UnityEngine.UI;

public class AdA_Common_Type : MonoBehaviour
{
	#region
    /// <summary>
    /// Three party slots, filled in Awake from the children slot1 to slot3; an entry stays null
    /// when its child is missing.
    /// </summary>
    private DynamicSlot[] m_slotParty = new DynamicSlot[3];
	private Text m_txtCount;
    private Text m_txtEmployCount;
    private MoneyInfo m_MyAdAPoint;
    private Text m_txtSellCount;
    private MoneyInfo m_MyDiamond;
    private Button m_btnCooperate;
    private Button m_btnEmploy;
    private Button m_btnChangeTeam;
    private Button m_btnSellList;
    private Button m_btnSell;
    private Button m_btnRefresh;
    private Button m_btnBuy;
    private Button m_btnCancel;
    private Text m_txtRange;

    private Text m_txtOwner;
    //CD
    private Text m_txtRefreshCD;
    private Text m_txtWarPower;
    private Toggle m_tabPriceDiamond;
    private Toggle m_tabPriceAdAPoint;
    private MoneyInfo m_Fee;
    private Text text_Fee;
    private MoneyInfo m_Price;

    /// <summary>
    /// Screen mode, set by the Set* methods only when the selected token has a config entry;
    /// OnClickSell branches on it.
    /// </summary>
    private AdAShowType adType;
    /// <summary>
    /// Currency of the asking price; ChooseSaleTokenType sets it last, so JudgePriceOutRange checks
    /// against the newly chosen range.
    /// </summary>
    private EMoneyType payType;
    /// <summary>
    /// Market item chosen by SetSellTokenMarketInfo or SetCancelSaleTokenInfo.
    /// </summary>
    private LJConsignSaleItemInfo tendBuyToken = null;
    /// <summary>
    /// -1 means no token is selected; sale requests and price steps are ignored while it holds -1.
    /// </summary>
    private int tendSaleTokenId = -1;
    private Button btn_clearCD = null;
    #region
    /// <summary>
    /// Current asking price, reset to the suggested price by ChooseSaleTokenType and stepped by one
    /// by the plus and minus buttons.
    /// </summary>
    private int sellPrice = 0;
    private Text text_salePrice;
    private Button btn_dddPrice;
    private Button btn_minusPrice;
    /// <summary>
    /// Seconds left on the refresh cooldown, written every frame by UpdateCdTime and passed to
    /// OnClickClearCD when the clear button is pressed.
    /// </summary>
    private double seconds_refeshCD;

    #endregion
    #region
    /// <summary>
    /// Owner row container, hidden whenever the market screen is shown.
    /// </summary>
    private GameObject objOwner;
    #endregion
#endregion

    #region
    /// <summary>
    /// Copies the fight team's unit ids into the slots in order, refreshes the war power text, then
    /// sends the party list to the server as the room team.
    /// </summary>
    public void RefreshPartyInfo()
    {
        for (int i = 0; i < Info.jAccountInfo.RealyFightTeam.Count; ++i)
        {
            m_slotParty[i].SetUnitUID(Info.jAccountInfo.RealyFightTeam[i]);
        }
        RefreshWarPower();
        AdventureBossClient.single.Request_AdventureRoomSetTeam_C2S(Info.listAdAParty);
    }

    public void RefreshWarPower()
    {
        if (null != m_txtWarPower)
        {
            // Shows "0" until self info has arrived.
            m_txtWarPower.text = Info.AdASelfInfo != null ? Info.AdASelfInfo.WarPower.ToString() : "0";
        }
    }

    /// <summary>
    /// The ping request is asynchronous: the room is created right away, and the measured ping,
    /// truncated to an int, is sent whenever the callback fires.
    /// </summary>
    private void OnClickCooperate()
    {
        if (null != PageAdA_Common.obj)
        {
            AdventureBossClient.single.GetPing(delegate(float ping)
            {
                AdventureBossClient.single.Request_AdventureRoomPing_C2S((int)ping);
            });
            PageAdA_Common.obj.CreateRoom(GroupWarType.Cooperate);
        }
    }

    private void OnClickEmploy()
    {
        // Employ rooms are capped by config; at or over the cap a message is shown and no room is
        // created.
        if (Info.employRoomCount >= Info.StaticConfig.WantedGoldNum)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21866"));
            return;
        }

        if (null != PageAdA_Common.obj)
        {
            PageAdA_Common.obj.CreateRoom(GroupWarType.Employ);
        }
    }

    private void OnClickChangeTeam()
    {
        PageMgr.Add("PopupUnitInfo");
    }

    /// <summary>
    /// Rounds the remaining time up to whole minutes for the confirm box, so 61 seconds becomes 2
    /// minutes and 120 seconds stays 2. Yes carries the clearCDInTokenMarket action key and No does
    /// nothing.
    /// </summary>
    private void OnClickClearCD(double seconds)
    {
        double mimutes = Math.Ceiling(seconds / 60);
        int wholeMinutes = (int)mimutes;
        var msg_box = PageMgr.AddMsgBox();
        msg_box.SetTitle("UI21882");
        msg_box.SetText(STR.Get("UI21881", wholeMinutes.ToString()));
        msg_box.SetBtnYes(STR.Get("UI0003"), "clearCDInTokenMarket");
        msg_box.SetBtnNo(STR.Get("UI0118"), null);
        msg_box.SetBtnX(null);
    }

    private void OnChangeParty()
    {
        PageMgr.Add("PopupUnitInfo");
    }

    private void OnClickSellList()
    {
        if (PageAdA_Common.obj != null)
        {
            PageAdA_Common.obj.OnClickBackToLastShowType(AdAShowType.SellPlatformCancel);
        }
    }

    /// <summary>
    /// Acts on the mode stored by the last Set* call; any other mode does nothing.
    /// </summary>
    private void OnClickSell()
    {
        switch (adType)
        {
            case AdAShowType.SellPlatform:
                {
                    if (text_salePrice != null)
                    {
                        // An empty price field shows a message instead of sending a request.
                        if (!string.IsNullOrEmpty(text_salePrice.text))
                        {
                            static_var_config staticConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                            int max_sale = staticConfig.MaxWantedOnSaleNum;
                            // Selling is refused once the number of tokens already on sale reaches
                            // the configured maximum.
                            if (Info.listTokensOnSale.Count < max_sale)
                            {
                                // int.Parse throws if the field text is not a whole number.
                                int saleNum = int.Parse(text_salePrice.text);
                                bool outOfRange = JudgePriceOutRange(saleNum);
                                // A price inside the configured range and a selected token are
                                // both needed; if either check fails, the same out-of-range
                                // message is shown.
                                if (!outOfRange && tendSaleTokenId != -1)
                                {
                                    // The currency is sent as a byte.
                                    FenviDex.JNetClient.Obj.RequestConsignTokenSale(tendSaleTokenId, (byte)payType, saleNum);
                                }
                                else
                                {
                                    PageMgr.AddSystemMessage(STR.Get("UI21837"));
                                }
                            }
                            else
                            {
                                PageMgr.AddSystemMessage(STR.Get("UI21910"));
                            }
                        }
                        else
                        {
                            PageMgr.AddSystemMessage(STR.Get("UI21838"));
                        }
                    }
                    break;
                }
            case AdAShowType.SellToSystem:
                {
                    // A sale to the system needs only a selected token; the price comes from
                    // config.
                    if (tendSaleTokenId != -1)
                    {
                        FenviDex.JNetClient.Obj.RequestAssociationSaleToSystem(tendSaleTokenId);
                    }
                    break;
                }
            default:
                break;
        }
    }

    private void OnClickRefresh()
    {
        FenviDex.JNetClient.Obj.RequestTokenListInMarket(true);
    }

    private void OnClickBuy()
    {
    }

    private void OnClickCancel()
    {
    }

    /// <summary>
    /// Runs every time the panel is enabled, so the slots and the server team are resynced on each
    /// show.
    /// </summary>
    protected void OnEnable()
    {
        RefreshPartyInfo();
    }
    #endregion

    #region
    /// <summary>
    /// Both counters turn from yellow to red once the count reaches its limit, e.g. 3/5 is yellow
    /// and 5/5 is red.
    /// </summary>
    public void SetDistributeMyInfo(int nAllWantedCount)
    {
        if (null != m_txtCount)
        {
            m_txtCount.text = nAllWantedCount + "/" + Info.StaticConfig.MaxWantedHoldNum;
            m_txtCount.color = (nAllWantedCount < Info.StaticConfig.MaxWantedHoldNum) ? new Color(1, 0.8f, 0f) : new Color(1, 0, 0f);
        }
        if (null != m_txtEmployCount)
        {
            m_txtEmployCount.text = Info.employRoomCount + "/" + Info.StaticConfig.WantedGoldNum;
            m_txtEmployCount.color = (Info.employRoomCount < Info.StaticConfig.WantedGoldNum) ? new Color(1, 0.8f, 0f) : new Color(1, 0, 0f);
        }
        if (null != m_MyDiamond)
        {
            m_MyDiamond.Set(EMoneyType.eCubic, Info.jAccountInfo.m_nCubic);
        }
    }

    /// <summary>
    /// Reads the currency from the prestige toggle and defaults to diamonds. When the token has no
    /// config entry, the stored token id and mode keep their previous values and the price and sell
    /// buttons are greyed out. ChooseSaleTokenType still runs with whatever id is stored.
    /// </summary>
    public void SetSellPlatformInfo(int slectedTokenID, AdAShowType type)
    {
        SetPlayerAllInfo();
        EMoneyType showPayType = EMoneyType.eCubic;
        if (m_tabPriceAdAPoint.isOn)
        {
            showPayType = EMoneyType.eRenownExp;
        }
        Wanted_config consignsale = ConfigMgr.getInstance().getByEntry<Wanted_config>(slectedTokenID);
        if (consignsale != null)
        {
            adType = type;
            tendSaleTokenId = slectedTokenID;
        }

        SetBtnState(btn_dddPrice, consignsale == null ? false : true);
        SetBtnState(btn_minusPrice, consignsale == null ? false : true);
        SetBtnState(m_btnSell, consignsale == null ? false : true);

        ChooseSaleTokenType((int)showPayType);
    }

    /// <summary>
    /// type is the step, +1 or -1. The new price is checked before it is applied, so a rejected
    /// step leaves both the price and the field unchanged.
    /// </summary>
    private void OnClickAdjustSalePrice(int type)
    {
        if (tendSaleTokenId == -1)
        {
            return;
        }
        int tmp_flag = type;
        bool outOfRange = JudgePriceOutRange(sellPrice + tmp_flag);
        if (outOfRange)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21837"));
        }
        else
        {
            sellPrice = sellPrice + tmp_flag;
            text_salePrice.text = sellPrice.ToString();
        }
    }

    /// <summary>
    /// Returns true, meaning out of range, unless the token's config exists and the price lies
    /// within the inclusive bounds for the current currency. Any currency other than prestige or
    /// diamonds is always out of range. With bounds 10 to 50, 50 passes and 51 fails.
    /// </summary>
    private bool JudgePriceOutRange(int price)
    {
        bool result = true;
        Wanted_config findConsignsale = ConfigMgr.getInstance().getByEntry<Wanted_config>(tendSaleTokenId);
        if (findConsignsale != null)
        {
            if (payType == EMoneyType.eRenownExp)
            {
                if (price >= findConsignsale.Sale_Prestige_bottom && price <= findConsignsale.Sale_Prestige_top)
                {
                    result = false;
                    return result;
                }
            }
            else if (payType == EMoneyType.eCubic)
            {
                if (price >= findConsignsale.Sale_gold_bottom && price <= findConsignsale.Sale_gold_top)
                {
                    result = false;
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Starts from the gold range and suggested gold price, and swaps in the prestige values when
    /// the requested currency is prestige. The fee's currency and amount come from the config's own
    /// pay type and pay amount. Without a config entry the range reads 0 to 0 and the fee is 0 in
    /// gold.
    /// </summary>
    public void ChooseSaleTokenType(int itype)
    {
        EMoneyType tmp_payType = EMoneyType.eGold;
        EMoneyType cur_payType = (EMoneyType)itype;
        int pay_num = 0;
        int sug_num = 0;

        Wanted_config consignsale = ConfigMgr.getInstance().getByEntry<Wanted_config>(tendSaleTokenId);
        if (consignsale != null)
        {
            string priceRangeMin = consignsale.Sale_gold_bottom.ToString();
            string priceRangeMax = consignsale.Sale_gold_top.ToString();
            sug_num = consignsale.Sale_gold;
            tmp_payType = (EMoneyType)consignsale.Sale_Paytype;
            if (cur_payType == EMoneyType.eRenownExp)
            {
                priceRangeMin = consignsale.Sale_Prestige_bottom.ToString();
                priceRangeMax = consignsale.Sale_Prestige_top.ToString();
                sug_num = consignsale.Sale_Prestige;
            }
            m_txtRange.text = STR.Get("UI21406", priceRangeMin, priceRangeMax);
            pay_num = consignsale.Sale_Pay;
        }
        else
        {
            m_txtRange.text = STR.Get("UI21406", "0", "0");
        }
        m_Fee.Set(tmp_payType, pay_num);
        // The fee turns red when it exceeds the account's gold, whatever currency the fee is shown
        // in.
        text_Fee.color = pay_num <= Info.jAccountInfo.m_nGold ? new Color(1, 0.8f, 0f) : new Color(1, 0, 0f);

        // Picking a currency discards any manual price and restarts from the suggested one.
        text_salePrice.text = sug_num.ToString();
        sellPrice = sug_num;

        payType = cur_payType;
    }

    /// <summary>
    /// Shows the config's NPC buyback price. With no config entry the price shows 0 in prestige and
    /// the sell button is greyed out.
    /// </summary>
    public void SetSellToSystemInfo(int slectedTokenID, AdAShowType type)
    {
        SetPlayerAllInfo();
        int pay_num = 0;
        payType = EMoneyType.eRenownExp;
        Wanted_config consignsale = ConfigMgr.getInstance().getByEntry<Wanted_config>(slectedTokenID);
        SetBtnState(m_btnSell, consignsale == null ? false : true);
        if (consignsale != null)
        {
            adType = type;
            tendSaleTokenId = slectedTokenID;
            payType = (EMoneyType)consignsale.Buy_npctype;
            pay_num = consignsale.Buy_npcnumber;
        }
        m_Price.Set(payType, pay_num);
    }

    /// <summary>
    /// Refresh starts enabled and the cooldown text starts at 00:00; UpdateRefeshCD then sets the
    /// real button states and countdown. The owner name stays empty.
    /// </summary>
    public void SetSellTokenMarketInfo(LJConsignSaleItemInfo slectedToken, AdAShowType type,bool isCdUnitlEnd, DateTime time)
    {
        SetPlayerAllInfo();
        objOwner.SetActive(false);
        SetBtnState(m_btnBuy, slectedToken == null ? false : true);
        SetBtnState(btn_clearCD, slectedToken == null ? false : true);
        SetBtnState(m_btnRefresh, true);

        string ownerName = string.Empty;
        m_txtOwner.text = STR.Get("UI21812") + STR.Get("UI21827") + ownerName;

        m_txtRefreshCD.text = STR.Get("UI21839", string.Format("{0:D2}",0), string.Format("{0:D2}",0));

        int pay_num = 0;
        // Local variable, so the payType field is left untouched on this screen.
        EMoneyType payType = EMoneyType.eRenownExp;

        if (slectedToken != null)
        {
            tendBuyToken = slectedToken;
            adType = type;
            payType = (EMoneyType)slectedToken.MoneyType;
            pay_num = slectedToken.MoneyNum;
        }

        UpdateRefeshCD(isCdUnitlEnd, time);

        m_Price.Set(payType, pay_num);
    }

    /// <summary>
    /// Refresh is disabled only while the cooldown is running and isCdUnitlEnd is set, and the
    /// clear-cooldown button is enabled exactly then. The text is red when isCdUnitlEnd is set or
    /// more than 20 minutes (1200 seconds) remain.
    /// </summary>
    private void UpdateRefeshCD(bool isCdUnitlEnd, DateTime surplusTime)
    {
        bool isInCd = TimeMgr.getInstance().ServerDateTime < surplusTime;
        bool isRefreshEnable = !(isInCd && isCdUnitlEnd);
        SetBtnState(m_btnRefresh, isRefreshEnable);
        SetBtnState(btn_clearCD, !isRefreshEnable);
        m_txtRefreshCD.color = Color.white;

        // Any previous countdown is stopped first so only one runs; stopping by name works because
        // the coroutine is always started by name.
        StopCoroutine("UpdateCdTime");
        if (isInCd)
        {
            double secondLeft = (surplusTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;
            if(isCdUnitlEnd || secondLeft>20*60)
            {
                m_txtRefreshCD.color = Color.red;
            }
            StartCoroutine("UpdateCdTime", secondLeft);
        }
    }

    /// <summary>
    /// Skips the starting frame, then subtracts unscaled frame time each frame, so pausing the time
    /// scale does not stall the countdown.
    /// </summary>
    private IEnumerator UpdateCdTime(double seconds)
    {
        bool isComplete = false;
        yield return null;
        while (!isComplete)
        {
            float timeElaps = Time.unscaledDeltaTime;
            seconds -= timeElaps;
            if (seconds > 0)
            {
                // Adding the seconds to the zero DateTime splits them into clock fields: 125.4
                // seconds gives minute 2 and second 5, shown as 02:05.
                DateTime tempTime = new DateTime(); 
                DateTime date = tempTime.AddSeconds(seconds);

                int mins = date.Minute;
                int secs = date.Second;

                m_txtRefreshCD.text = STR.Get("UI21839", string.Format("{0:D2}", mins), string.Format("{0:D2}", secs));
            }
            else
            {
                isComplete = true;
                m_txtRefreshCD.text = STR.Get("UI21839", string.Format("{0:D2}", 0), string.Format("{0:D2}", 0));
            }

            // Stored even after completion, so a finished countdown leaves a value of zero or
            // below.
            seconds_refeshCD = seconds;
            if (isComplete)
            {
                m_txtRefreshCD.color = Color.white;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// As on the market screen, the price comes from the listing itself; neither the mode nor the
    /// payType field is changed here.
    /// </summary>
    public void SetCancelSaleTokenInfo(LJConsignSaleItemInfo slectedToken, AdAShowType type)
    {
        SetPlayerAllInfo();
        SetBtnState(m_btnCancel, slectedToken == null ? false : true);

        int pay_num = 0;
        EMoneyType payType = EMoneyType.eRenownExp;
        if (slectedToken != null)
        {
            tendBuyToken = slectedToken;
            pay_num = slectedToken.MoneyNum;
            payType = (EMoneyType)slectedToken.MoneyType;
        }
        m_Price.Set(payType, pay_num);
    }

    /// <summary>
    /// Takes the first static config entry; if the cast gives null, every limit is 0 and each
    /// counter turns red.
    /// </summary>
    public void SetPlayerAllInfo()
    {
        static_var_config staticConfig = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        int max_hold = staticConfig != null ? staticConfig.MaxWantedHoldNum : 0;
        int max_sale = staticConfig != null ? staticConfig.MaxWantedOnSaleNum : 0;
        int max_employ = staticConfig != null ? staticConfig.WantedGoldNum : 0;
        if (m_txtCount != null)
        {
            int heldTokenCount = 0;
            if (PageAdA_Common.obj != null)
            {
                // The held count comes from the page's bag dictionary and stays 0 when the page
                // object is absent.
                heldTokenCount = Mathf.Max(0, PageAdA_Common.obj.dicToknesInBag.Count);
            }
            m_txtCount.text = STR.Get("UI21834", heldTokenCount.ToString(), max_hold.ToString());
            m_txtCount.color = heldTokenCount < max_hold ? new Color(1, 0.8f, 0f) : new Color(1, 0, 0f);
        }
        if (m_txtSellCount != null)
        {
            m_txtSellCount.text = STR.Get("UI21834", Info.listTokensOnSale.Count.ToString(), max_sale.ToString());
            m_txtSellCount.color = Info.listTokensOnSale.Count < max_sale ? new Color(1, 0.8f, 0f) : new Color(1, 0, 0f);
        }
        if (m_MyDiamond != null)
        {
            m_MyDiamond.Set(EMoneyType.eCubic, Mathf.Max(0, Info.jAccountInfo.m_nCubic));
        }
        if (m_MyAdAPoint != null)
        {
            m_MyAdAPoint.Set(EMoneyType.eRenownExp, Mathf.Max(0, Info.jAccountInfo.m_GroupWarHonorPoint));
        }
    }

    /// <summary>
    /// Returns early when the button is already in the requested state, so a grey material is only
    /// created on an actual change. Disabling swaps in a material made from the grey UI shader, and
    /// enabling clears the material back to the default.
    /// </summary>
    private void SetBtnState(Button button,bool isActive)
    {
        if (isActive == button.enabled)
        {
            return;
        }
        Image image = button.GetComponent<Image>();
        // These three buttons grey a child named Image instead of their own image.
        if (button == btn_dddPrice || button == btn_minusPrice || button == btn_clearCD)
        {
            image = button.transform.FindChild("Image").GetComponent<Image>();
        }
        button.enabled = isActive;
        image.material = isActive ? null : new Material(Bundle.single.UiGreyShader);
        // Every button passed in needs a ButtonEffect component.
        button.GetComponent<ButtonEffect>().enabled = isActive;
    }
    #endregion

    #region
    /// <summary>
    /// Every lookup is optional: a missing child leaves its field null. Paths are relative to this
    /// panel.
    /// </summary>
    protected void Awake()
    {
        Transform transMyCount = transform.FindChild("MyInfo/Count");
        if (null != transMyCount)
        {
            m_txtCount = transMyCount.FindChild("Value").GetComponent<Text>();
        }
        Transform transMyEmployCount = transform.FindChild("MyInfo/Employ");
        if (null != transMyEmployCount)
        {
            m_txtEmployCount = transMyEmployCount.FindChild("Value").GetComponent<Text>();
        }
        Transform transMySellCount = transform.FindChild("MyInfo/SellCount");
        if (null != transMySellCount)
        {
            m_txtSellCount = transMySellCount.FindChild("Value").GetComponent<Text>();
        }
        Transform transMyDiamond = transform.FindChild("MyInfo/Diamond");
        if (null != transMyDiamond)
        {
            m_MyDiamond = transMyDiamond.GetComponent<MoneyInfo>();
        }
        Transform transrBtnCooperate = transform.FindChild("Operation/Cooperate");
        if (null != transrBtnCooperate)
        {
            m_btnCooperate = transrBtnCooperate.GetComponent<Button>();
            m_btnCooperate.onClick.AddListener(() => { OnClickCooperate(); });
        }
        Transform transrBtnEmploy = transform.FindChild("Operation/Employ");
        if (null != transrBtnEmploy)
        {
            m_btnEmploy = transrBtnEmploy.GetComponent<Button>();
            m_btnEmploy.onClick.AddListener(() => { OnClickEmploy(); });
        }
        Transform transrBtnChangeTeam = transform.FindChild("Operation/ChangeTeam");
        if (null != transrBtnChangeTeam)
        {
            m_btnChangeTeam = transrBtnChangeTeam.GetComponent<Button>();
            m_btnChangeTeam.onClick.AddListener(() => { OnClickChangeTeam(); });
        }
        Transform transrBtnSellList = transform.FindChild("Operation/SellList");
        if (null != transrBtnSellList)
        {
            m_btnSellList = transrBtnSellList.GetComponent<Button>();
            m_btnSellList.onClick.AddListener(() => { OnClickSellList(); });
        }
        Transform transrBtnSell = transform.FindChild("Operation/Sell");
        if (null != transrBtnSell)
        {
            m_btnSell = transrBtnSell.GetComponent<Button>();
            m_btnSell.onClick.AddListener(() => { OnClickSell(); });
        }
        Transform transrBtnRefresh = transform.FindChild("Operation/Refresh");
        if (null != transrBtnRefresh)
        {
            m_btnRefresh = transrBtnRefresh.GetComponent<Button>();
            m_btnRefresh.onClick.AddListener(() => { OnClickRefresh(); });
        }
        Transform transrBtnBuy = transform.FindChild("Operation/Buy");
        if (null != transrBtnBuy)
        {
            m_btnBuy = transrBtnBuy.GetComponent<Button>();
            m_btnBuy.onClick.AddListener(() => { OnClickBuy(); });
        }
        Transform transrtBtnCancel = transform.FindChild("Operation/Cancel");
        if (null != transrtBtnCancel)
        {
            m_btnCancel = transrtBtnCancel.GetComponent<Button>();
            m_btnCancel.onClick.AddListener(() => { OnClickCancel(); });
        }
        Transform transRange = transform.FindChild("Operation/Range/Value");
        if (null != transRange)
        {
            m_txtRange = transRange.GetComponent<Text>();
        }
        Transform transOwner = transform.FindChild("Operation/Owner/Name");
        if (null != transOwner)
        {
            m_txtOwner = transOwner.GetComponent<Text>();
        }
        Transform transOwnerParent = transform.FindChild("Operation/Owner");
        if (null != transOwnerParent)
        {
            objOwner = transOwnerParent.gameObject;
        }
        //CD
        Transform transRefreshCD = transform.FindChild("Operation/CD/Value");
        if (null != transRefreshCD)
        {
            m_txtRefreshCD = transRefreshCD.GetComponent<Text>();
        }
        Transform transWarPower = transform.FindChild("Operation/WarPower/Value");
        if (null != transWarPower)
        {
            m_txtWarPower = transWarPower.GetComponent<Text>();
        }

        // Slot children are named slot1 to slot3, one above the array index.
        for (int i = 0; i < 3; ++i)
        {
            Transform trans = transform.FindChild("Operation/slot" + (i + 1).ToString());
            if (null != trans)
            {
                m_slotParty[i] = trans.GetComponent<DynamicSlot>();
                m_slotParty[i].GetComponent<Button>().onClick.AddListener(() => { OnChangeParty(); });
            }
        }
        Transform transTabPriceDiamond = transform.FindChild("Operation/PricePlate/ToggleDiamond");
        if (null != transTabPriceDiamond)
        {
            m_tabPriceDiamond = transTabPriceDiamond.GetComponent<Toggle>();
        }
        Transform transTabPriceAdAPoint = transform.FindChild("Operation/PricePlate/ToggleAdAPoint");
        if (null != transTabPriceAdAPoint)
        {
            m_tabPriceAdAPoint = transTabPriceAdAPoint.GetComponent<Toggle>();
        }

        Transform transFee = transform.FindChild("Operation/Fee");
        if (null != transFee)
        {
            m_Fee = transFee.GetComponent<MoneyInfo>();
        }
        Transform transFeeText = transform.FindChild("Operation/Fee/txt_money");
        if (null != transFeeText)
        {
            text_Fee = transFeeText.GetComponent<Text>();
        } 
        Transform transPrice = transform.FindChild("Operation/Price");
        if (null != transPrice)
        {
            m_Price = transPrice.GetComponent<MoneyInfo>();
        }

        Transform transInputPrice = transform.FindChild("Operation/InputPrice/Text");
        if (null != transInputPrice)
        {
            text_salePrice = transInputPrice.GetComponent<Text>();
        }
        
        Transform transClearCD = transform.FindChild("Operation/Btn_ClearCD");
        if (null != transClearCD)
        {
            btn_clearCD = transClearCD.GetComponent<Button>();
            // The lambda reads the field at click time, so it passes the current remaining time,
            // not the value at Awake.
            btn_clearCD.onClick.AddListener(() => { OnClickClearCD(seconds_refeshCD); });
        }


        Transform transMinus = transform.FindChild("Operation/BtnMinus");
        if (null != transMinus)
        {
            btn_minusPrice = transMinus.GetComponent<Button>();
            // Each step is registered both as a normal click and on the RepeatButton callback, so
            // that component must sit on the same object.
            btn_minusPrice.onClick.AddListener(() => { OnClickAdjustSalePrice(-1); });
            btn_minusPrice.GetComponent<RepeatButton>().callBackFunc.AddListener(() =>
            {
                OnClickAdjustSalePrice(-1);
            });
        }
        Transform transAdd = transform.FindChild("Operation/BtnAdd");
        if (null != transAdd)
        {
            btn_dddPrice = transAdd.GetComponent<Button>();
            btn_dddPrice.onClick.AddListener(() => { OnClickAdjustSalePrice(1); });
            btn_dddPrice.GetComponent<RepeatButton>().callBackFunc.AddListener(() =>
            {
                OnClickAdjustSalePrice(1);
            });
        }
    }
    /// <summary>
    /// Stops the named countdown coroutine.
    /// </summary>
    protected void OnDestroy()
    {
        StopCoroutine("UpdateCdTime");
    }
    #endregion
}
