/*
 * Runs a pull page. It reads Dimension_config entries to show prices, free-pull timers and a
 * preview grid. Before sending DimensionPull_REQ it checks cubic, ticket and VIP requirements, and
 * it lays out broadcast rows built from DimensionPullInfo lists. The static obj field points at
 * the most recently enabled instance, so static entry points such as SetPremUnit can reach the
 * live page. UpdateFocus polls timers each frame: it re-requests the broadcast list every sixty
 * seconds and the premium pull list once that timer runs out. ShowDiceReward locks input until
 * RollbackGraphicRaycaster restores the saved raycaster states.
 */
using FastBuf;
using JDict;
using JClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Proto;

/// <summary>
/// Overrides ExcuteCommand, Awake, Start, OnDestroy and UpdateFocus from PageTiny. The page
/// registers itself as obj in OnEnable and clears that reference in OnDestroy only if it still
/// points here.
/// </summary>
public class PageDimension : PageTiny
{
    /// <summary>
    /// Keys for the price label dictionaries; Awake fills only the Cash key, and RefreshPrice reads
    /// only that key.
    /// </summary>
    public enum EDimensionType
    {
        Gold,
        Cash,
        PremiumCash
    }

    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy; static callers test it before use, as SetPremUnit
    /// does.
    /// </summary>
    public static PageDimension obj = null;
    /// <summary>
    /// Written by SetPremUnit; being static, these keep their values even when no page instance
    /// exists.
    /// </summary>
    private static List<short> premiumUnitPieceID = new List<short>();
    private static short premiumUnitID = new short();

    /// <summary>
    /// Latch that stops UpdateFocus from sending PremDimPullList_REQ every frame once the timer
    /// reaches zero; SetPremUnit clears it so the next expiry sends again.
    /// </summary>
    private bool bSend = false;

    /// <summary>
    /// While true, ExcuteCommand swallows the escape command; ShowDiceReward sets it and
    /// RollbackGraphicRaycaster clears it.
    /// </summary>
    public bool canNotEscape = false;
    public GameObject objDice = null;
    GameObject objFirstTenCubicEventIcon = null;
    GameObject objFirstTenPremiumEventIcon = null;

    Dictionary<EDimensionType, Text> dicOnePrice = new Dictionary<EDimensionType, Text>();
    Dictionary<EDimensionType, Text> dicTenPrice = new Dictionary<EDimensionType, Text>();

    /// <summary>
    /// Each raycaster found by ShowDiceReward, paired with its enabled state from before it was
    /// disabled, so a rollback restores exactly that state rather than enabling all of them.
    /// </summary>
    List<KeyValuePair<GraphicRaycaster, bool>> listRaycasterEnable = new List<KeyValuePair<GraphicRaycaster, bool>>();
    float originalTenCashDesc = 0;
    DynamicSlot slotPremUnit = null;
    DynamicSlot[] slotPremUnitPiece = new DynamicSlot[3];

    Text textOneCashDesc = null;
    Image imgOneIcon = null;

    Text textTenCubicDesc = null;
    Image imgTenIcon = null;

    RectTransform trScrollRect = null;
    ScrollRect scrollRect = null;
    RectTransform trBroadcastScrollRect = null;
    Text textTicket = null;
    Text TextCubic = null;
    Transform IconTicket = null;

    /// <summary>
    /// Seconds between broadcast list requests; fTimeCheck accumulates frame time toward it.
    /// </summary>
    float fTimeInterval = 60.0f;
    float fTimeCheck = 0.0f;
    List<DimensionPullInfo> listBroadInfos = new List<DimensionPullInfo>();

    /// <summary>
    /// Stays -1 when the first static config entry does not cast to static_var_config; RefreshPrice
    /// also passes -1 to TooltipCreator for the cubic icon.
    /// </summary>
    private int ticketId = -1;

    /// <summary>
    /// Stores the remaining seconds under ePremDimPullList, which UpdateFocus checks each frame,
    /// and clears bSend on the live page so a new request goes out when that time reaches zero.
    /// </summary>
    public static void SetPremUnit(short sUnitID, List<short> listUnitID, int nRemainTime)
    {
        premiumUnitID = sUnitID;
        premiumUnitPieceID = listUnitID;
        RemainTime.Set(RemainTime.EType.ePremDimPullList, nRemainTime);

        if (obj)
            obj.bSend = false;
    }

    public override void ExcuteCommand(string cmd)
    {
        // Only the escape command is blocked, and only while the dice reward sequence holds the
        // lock; every other command still reaches the base handler.
        if (cmd == cmdEscape && canNotEscape)
            return;

        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Static last check before the network request. It returns silently when no config exists for
    /// nIdx. For each listed cash type it shows a not-enough-cubic notice and returns when the
    /// account can't pay. Other types go straight to DimensionPull_REQ with the config's Index cast
    /// to a byte.
    /// </summary>
    public static void FinishPurchase(int nIdx)
    {
        FastBuf.Dimension_config config = ConfigMgr.getInstance().getByEntry<Dimension_config>(nIdx);
        if (config == null)
            return;

        int ticket = Info.GetTicketNum();

        switch ((JDictDimensionInfo.Type)config.Index)
        {
            case JDictDimensionInfo.Type.eCashOne:
                // The single pull is refused only if the free timer is still running, cubic is
                // below cost and no ticket is held. With 0 seconds left, the pull goes through
                // whatever the balance.
                if (RemainTime.Get(RemainTime.EType.eFreeGacha_Cash) > 0 && Info.jAccountInfo.m_nCubic < config.Cost && ticket < 1)
                {
                    PageMgr.AddNotEnoughCubic();
                    return;
                }
                break;
            case JDictDimensionInfo.Type.eCashTen:
                // Ten pulls need either enough cubic or at least ten tickets; for example, nine
                // tickets plus too little cubic is refused.
                if (Info.jAccountInfo.m_nCubic < config.Cost && ticket < 10)
                {
                    PageMgr.AddNotEnoughCubic();
                    return;
                }
                break;
            case JDictDimensionInfo.Type.eCashPremiumOne:
            case JDictDimensionInfo.Type.eCashPremiumTen:
                // Premium pulls are checked against cubic alone; tickets are not counted.
                if (Info.jAccountInfo.m_nCubic < config.Cost)
                {
                    PageMgr.AddNotEnoughCubic();
                    return;
                }
                break;
        }

        FenviDex.JNetClient.Obj.DimensionPull_REQ((byte)config.Index);
    }

    /// <summary>
    /// Cash pulls that cost something go through PurchaseConfirm instead of being requested at
    /// once, and premium pulls must first pass a VIP step check. Only a free single pull, or a type
    /// outside the switch, reaches the direct request at the end.
    /// </summary>
    public void Purchase(int nIdx)
    {
        FastBuf.Dimension_config config = ConfigMgr.getInstance().getByEntry<Dimension_config>(nIdx);
        if (config == null)
            return;

        switch ((JDictDimensionInfo.Type)config.Index)
        {
            case JDictDimensionInfo.Type.eCashOne:
                // CheckFree(true) is true once the free-pull timer has run out, so a free single
                // pull skips the confirm box and falls through to the direct request.
                if (!CheckFree(true))
                {
                    PurchaseConfirm((byte)config.Index, config.Cost);
                    return;
                }
                break;
            case JDictDimensionInfo.Type.eCashTen:                
                {
                    PurchaseConfirm((byte)config.Index, config.Cost);
                    return;
                }

            case JDictDimensionInfo.Type.eCashPremiumOne:
            case JDictDimensionInfo.Type.eCashPremiumTen:
                {
                    // Stays 0 if no VIP config has DimPremiumPull set, in which case every account
                    // passes the step check.
                    byte byNeedVIPStep = 0;
                    List<VIP_config> listConfig = ConfigMgrHelper.GetVipConfigList();
                    // Takes the VIPStep of the first config, in list order, that has
                    // DimPremiumPull set.
                    foreach (VIP_config cfg in listConfig)
                    {
                        if (cfg.DimPremiumPull == true)
                        {
                            byNeedVIPStep = (byte)cfg.VIPStep;
                            break;
                        }
                    }
                    if (byNeedVIPStep > Info.jAccountInfo.m_byVIPStep)
                    {
                        // Removes the top page and then shows a message box built from a command
                        // string, whose yes button carries open_charge.
                        PageMgr.RemoveTop();

                        string buf = STR.Get("UI0894", byNeedVIPStep.ToString(), Info.jAccountInfo.m_byVIPStep.ToString());
                        string strCommand = "+MsgBox,Title:UI0000,Text:" + buf + ",BtnYes:UI0004/open_charge,BtnNo:UI0005";
                        ExcuteCommand(strCommand);                        
                        return;
                    }

                    PurchaseConfirm((byte)config.Index, config.Cost);
                    return;
                }
        }

        FenviDex.JNetClient.Obj.DimensionPull_REQ((byte)config.Index);
    }

    /// <summary>
    /// Redraws the ticket and cubic counts, the prices, the free timer text and the ten-pull
    /// description, whatever byIdx is.
    /// </summary>
    public void RefreshPurchase(byte byIdx)
    {
        RefreshPrice();
        RefreshFree();
        RefreshDesc();
    }

    public void RollbackGraphicRaycaster()
    {
        for (int i = 0; i < listRaycasterEnable.Count; ++i)
        {
            // Null keys are skipped because a raycaster may have been destroyed after it was
            // saved.
            if (listRaycasterEnable[i].Key != null)
                listRaycasterEnable[i].Key.enabled = listRaycasterEnable[i].Value;
        }

        // Clearing the list keeps a second rollback from reapplying old states.
        listRaycasterEnable.Clear();

        canNotEscape = false;
    }

    /// <summary>
    /// PageDimensionReward.obj is read right after PageMgr.Add, so that call must leave the popup's
    /// obj set.
    /// </summary>
    public void ShowReward(JDropInfo jResultDrop)
    {
        PageMgr.Add("PopupDimensionReward");
        PageDimensionReward.obj.SetReward(jResultDrop, new List<JClass.JMoneyInfo>());
        PageDimensionReward.obj.RefreshPrice();
    }

    /// <summary>
    /// Coroutine for the animated result. It disables every raycaster and the escape command, then
    /// collects up to ten lowercase icon names in DiceShow.texReward from commons, equipment and
    /// units, in that order. It then activates objDice and yields one frame at a time until
    /// DiceShow.show_popup turns true, and finally opens the multiple reward popup. Input stays
    /// locked until RollbackGraphicRaycaster is called.
    /// </summary>
    public IEnumerator ShowDiceReward(JDropInfo jResultDrop)
    {
        canNotEscape = true;

        // Cleared first, so states saved by an earlier call that had no rollback are not restored
        // in place of the current ones.
        listRaycasterEnable.Clear();
        List<GraphicRaycaster> listRaycaster = new List<GraphicRaycaster>();
        // FindObjectsOfType returns components on active objects only, so raycasters on inactive
        // objects keep their state untouched.
        listRaycaster.AddRange(FindObjectsOfType<GraphicRaycaster>());
        for (int i = 0; i < listRaycaster.Count; ++i)
        {
            listRaycasterEnable.Add(new KeyValuePair<GraphicRaycaster, bool>(listRaycaster[i], listRaycaster[i].enabled));
            listRaycaster[i].enabled = false;
        }

        // The shared static list is rebuilt for each result.
        DiceShow.texReward.Clear();

        foreach (var item in jResultDrop.Commons)
        {
            // Items and item pieces both take Item_config icons. An entry whose config is missing
            // adds nothing, so there can be fewer icons than drops.
            if(item.Type == (byte)E_ItemType.eItem || item.Type == (byte)E_ItemType.eItemPiece)
            {
                Item_config itemCfg = ConfigMgr.getInstance().getByEntry<Item_config>(item.ConfigId);
                if(itemCfg != null)
                {
                    DiceShow.texReward.Add(itemCfg.Icon.ToLower());
                }
            }
            else if(item.Type == (byte)E_ItemType.eConsumeItem)
            {
                ConsumeItem_config consumeCfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.ConfigId);
                if(consumeCfg != null)
                {
                    DiceShow.texReward.Add(consumeCfg.Icon.ToLower());
                }
            }
            else if(item.Type == (byte)E_ItemType.eUnit)
            {
                Unit_config unitCfg = ConfigMgrHelper.GetUnitOrMonsterInfo(item.ConfigId);
                if(unitCfg != null)
                {
                    DiceShow.texReward.Add(unitCfg.Icon.ToLower());
                }
            }
            else if (item.Type == 8)
            {
                Gem_config gemCfg = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                if (gemCfg != null)
                {
                    DiceShow.texReward.Add(gemCfg.Icon.ToLower());
                }
            }
        }
        
        foreach( var item in jResultDrop.Equips)
        {
            PerEquip_config equipCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(item.EquipID);
            if(equipCfg != null)
            {
                DiceShow.texReward.Add(equipCfg.Icon.ToLower());
            }
        }

        foreach(var item in jResultDrop.UnitInfos)
        {
            Unit_config unitCfg = ConfigMgrHelper.GetUnitOrMonsterInfo((short)item.m_sUnitID);            
            if(unitCfg != null)
            {
                DiceShow.texReward.Add(unitCfg.Icon.ToLower());
            }
        }

        // Trims from the end, so at most ten icons remain and the earliest ones are kept; for
        // example, 8 commons and 4 units lose the last two unit icons.
        while(DiceShow.texReward.Count > 10)
        {
            DiceShow.texReward.RemoveAt(DiceShow.texReward.Count - 1);
        }

        objDice.SetActive(true);

        // Waits one frame per loop. If show_popup never becomes true, the popup never opens and
        // input stays locked.
        while (!DiceShow.show_popup)
        {
            yield return null;
        }

        PageMgr.Add("PopupMultipleReward");
        PageMultipleReward.obj.SetReward(jResultDrop, new List<JClass.JMoneyInfo>());
    }

    /// <summary>
    /// Looks up UI parts by path through Smart. Broad/LInfo/Cash is entered before the
    /// purchase-button lookups and left before the page-level ones. RefreshFree and RefreshDesc at
    /// the end need these references, so they must follow the lookups.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21754"), "Dynamic_DiamondBg", null, false, true);

        Smart.BeginSearch(this);

        Smart.IN("Broad/LInfo/Cash");
        Text cashOne = Smart.CHILD<Text>("Purchase/Price/Text");
        Text cashTen = Smart.CHILD<Text>("Purchase10/Price/Text");
        dicOnePrice.Add(EDimensionType.Cash, cashOne);
        dicTenPrice.Add(EDimensionType.Cash, cashTen);

        textOneCashDesc = Smart.CHILD<Text>("Purchase/Desc");
        textTenCubicDesc = Smart.CHILD<Text>("Purchase10/Desc");

        objFirstTenCubicEventIcon = Smart.CHILD("Purchase10/EventIcon").gameObject;

        imgOneIcon = Smart.CHILD<Image>("Purchase/Price/Icon");
        imgTenIcon = Smart.CHILD<Image>("Purchase10/Price/Icon");
        Smart.OUT();

        trScrollRect = Smart.CHILD<RectTransform>("Broad/Preview/ScrollGroup/ScrollRect");
        scrollRect = Smart.CHILD<ScrollRect>("Broad/Preview/ScrollGroup");
        trBroadcastScrollRect = Smart.CHILD<RectTransform>("Broad/Broadcast/ScrollGroup/ScrollRect");
        textTicket = Smart.CHILD<Text>("Broad/Ticket/Text");
        IconTicket = Smart.CHILD<Transform>("Broad/Ticket/Icon");
        TextCubic = Smart.CHILD<Text>("Broad/img_dimond_bg/text_dimond");

        // Measured from the current layout, after the lookups.
        originalTenCashDesc = textTenCubicDesc.rectTransform.rect.width;

        // Runs before Start, which fills in prices and the ticket count.
        RefreshFree();
        RefreshDesc();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the static reference only when it still points here, so a newer enabled instance
        // is not lost.
        if (obj == this)
            obj = null;
    }

    protected override void Start()
    {
        base.Start();

        ContainerSys.MusicContainer.single.Play("serenemajesticbeauty");

        int ticket = Info.GetTicketNum();
        textTicket.text = ticket.ToString();
        // Uses the first static_var_config entry; if the cast fails, ticketId stays -1, and the
        // tooltip is added either way.
        FastBuf.static_var_config staticVarInfo = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        if (staticVarInfo != null)
        {
            ticketId = staticVarInfo.AltarTicketId;
        }
        TooltipCreator.Add(ticketId, IconTicket);

        RefreshPrice();
        SetReward();
        // Sends the first broadcast request at once; UpdateFocus repeats it every fTimeInterval
        // seconds.
        FenviDex.JNetClient.Obj.DimensionBroadcastList_REQ();
    }

    /// <summary>
    /// Builds the preview grid from the Preview string of Dimension_config entry 4. Entries are
    /// split on '_', and each holds a drop type and a config ID split on '|'. Slots are scaled to
    /// 0.67 and placed four per row from the top centre, and the content height is set from the
    /// bottom edge of the last slot.
    /// </summary>
    private void SetReward()
    {
        Dimension_config config = ConfigMgr.getInstance().getByEntry<Dimension_config>(4);
        if (config == null)
        {
            return;
        }
        string[] reward = config.Preview.Split('_');
        float posY = 0;
        float endPosY = 0;

        for(int i = 0; i < reward.Count(); ++i)
        {
            string[] rewardDetail = reward[i].Split('|');

            int dropType;
            // A field that fails to parse leaves 0 in its out variable.
            Int32.TryParse(rewardDetail[0], out dropType); 
            int configID;
            Int32.TryParse(rewardDetail[1], out configID); 

            GameObject objTemp = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objTemp.name = "Unit" + i;
            RectTransform rectTrans = objTemp.transform as RectTransform;
            float slotSize = 150f;
            int maxCount = 4;
            float gap = 24f;
            float gapY = 12f;
            float startX = -200f;
            float startY = -1f;

            rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, slotSize);
            rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, slotSize);
            rectTrans.SetParent(trScrollRect);
            rectTrans.InitTransform();
            rectTrans.localScale = new Vector3(0.67f, 0.67f, 1f);            
            // For a 150-wide rect scaled to 0.67, each column step is 100.5 + 24 = 124.5. Columns
            // therefore sit at x = -200, -75.5, 49 and 173.5, and index 4 wraps back to -200.
            float xPos = startX + i % maxCount * (rectTrans.rect.width*0.67f + gap);
            // Rows step down by 100.5 + 12 = 112.5, starting from a first centre at -1 - 50.25 =
            // -51.25, so the second row is centred at -163.75.
            float yPos = startY - rectTrans.rect.height*0.67f/2 - Mathf.FloorToInt(i / maxCount) * (rectTrans.rect.height*0.67f + gapY);
            rectTrans.anchorMin = new Vector2(0.5f, 1);
            rectTrans.anchorMax = new Vector2(0.5f, 1);
            rectTrans.anchoredPosition = new Vector2(xPos, yPos);
            DynamicSlot slot = objTemp.GetComponent<DynamicSlot>();

            posY = endPosY;
            // Bottom edge of the latest slot; after the loop it holds the lowest row's bottom,
            // e.g. -51.25 - 50.25 = -101.5 for a single row.
            endPosY = rectTrans.anchoredPosition.y - (rectTrans.rect.height*0.67f / 2);

            switch((JDict.ERandomBoxRewardType)dropType)
            {
                case JDict.ERandomBoxRewardType.eUnit:
                case JDict.ERandomBoxRewardType.eUnitPiece:
                    FastBuf.Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(configID);
                    if (unitInfo == null)
                    {
                        // A missing unit config stops the whole layout: later slots are not
                        // created and the content height is not set.
                        return;
                    }
                    slot.SetUnitID((short)configID, 0, (byte)unitInfo.CreateGrade);
                    slot.ResizeElt();
                    break;
                case JDict.ERandomBoxRewardType.eItem:
                case JDict.ERandomBoxRewardType.eItemPiece:
                    slot.SetItemID((short)configID, 0);
                    break;
                case JDict.ERandomBoxRewardType.eConsumeItem:
                    slot.SetConsumeItemID((short)configID);
                    break;
                case JDict.ERandomBoxRewardType.eGemstone:
                    slot.SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)configID, 1);
                    break;
            }

            // Slot buttons are disabled, but tooltips are still attached.
            slot.SetBtnEnable(false);

            TooltipCreator.Add(slot, false);
        }
        trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, endPosY * -1);
        // Deferred through PerformAfterSeconds(0) so the scroll position is set after this call
        // returns, pinning the view to the top of the resized content.
        PerformAfterSeconds(0, () => {scrollRect.verticalNormalizedPosition = 1f;});

    }

    /// <summary>
    /// Accumulates frame time toward the broadcast refresh, redraws the free-pull timer text, and
    /// sends the premium list request once its timer has expired.
    /// </summary>
    public override void UpdateFocus()
    {
        float DeltaTime = Time.deltaTime;
        fTimeCheck += DeltaTime;
        if (fTimeCheck >= fTimeInterval)
        {
            // Resets to zero rather than subtracting the interval, so time left over past the
            // interval is dropped.
            fTimeCheck = 0.0f;
            // 전체 차원문 기록
            FenviDex.JNetClient.Obj.DimensionBroadcastList_REQ();
        }

        RefreshFree();

        if (!bSend && RemainTime.Get(RemainTime.EType.ePremDimPullList) <= 0)
        {
            FenviDex.JNetClient.Obj.PremDimPullList_REQ();
            bSend = true;
        }
    }    

    /// <summary>
    /// For cash, a pull is free once its timer has expired. For gold, the timer must have expired
    /// and the daily allowance minus today's gold pulls must be positive; for example, 3 allowed
    /// and 2 used leaves 1.
    /// </summary>
    private bool CheckFree(bool cash)
    {
        if (cash)
        {
            return RemainTime.Get(RemainTime.EType.eFreeGacha_Cash) <= 0;
        }
        else
        {
            return (RemainTime.Get(RemainTime.EType.eFreeGacha_Gold) <= 0 && (byte)ConfigMgrHelper.GetOldStaticConfig("DailyFreeGoldCnt") - Info.jAccountInfo.m_byDailyFreeGoldPullCnt > 0);
        }
    }

    private void OnEnable()
    {
        // Whichever instance was enabled last becomes obj.
        obj = this;
    }

    /// <summary>
    /// Opens a confirm box whose yes button runs finish_buy_confirm with dimension and the index.
    /// count is 10 only for eCashTen; every other index uses 1.
    /// </summary>
    private void PurchaseConfirm(byte byIdx, int nPrice)
    {
        string strCommand = "finish_buy_confirm,dimension," + byIdx.ToString();

        string text = STR.Get("UI0022");
        int count = 1;

        switch ((JDictDimensionInfo.Type)byIdx)
        {
            case JDictDimensionInfo.Type.eCashOne:
                text = STR.Get("UI0725");
                break;
            case JDictDimensionInfo.Type.eCashTen:
                text = STR.Get("UI0725");
                count = 10;
                break;
        }

        int ticket = Info.GetTicketNum();

        PageMsgBox pageMsgBox = PageMgr.AddMsgBox();

        pageMsgBox.SetTitle("UI0178");
        // Ticket wording is shown when at least count tickets are held; otherwise the price
        // wording receives nPrice and count.
        if (count == 1)
        {
            if (ticket >= 1)
            {
                pageMsgBox.SetText(STR.Get("UI0893", count.ToString(), count.ToString()));
            }
            else
            {
                pageMsgBox.SetText(STR.Get("UI1099", nPrice.ToString(), count.ToString()));
            }
        }
        else if (count == 10)
        {
            if (ticket >= 10)
            {
                pageMsgBox.SetText(STR.Get("UI0893", count.ToString(), count.ToString()));
            }
            else
            {
                pageMsgBox.SetText(STR.Get("UI1099", nPrice.ToString(), count.ToString()));
            }
        }
        pageMsgBox.SetBtnYes("UI0004", strCommand);
        pageMsgBox.SetBtnNo("UI0005", null);
    }

    private void RefreshDesc()
    {
        // The event text and icon stay shown until the account's first ten-pull flag is set.
        RefreshDesc(!Info.jAccountInfo.m_bDimenCubicTenFirst, textTenCubicDesc, objFirstTenCubicEventIcon, "UI1148");
    }

    private void RefreshDesc(bool first, Text desc, GameObject objEvent, string eventStringID)
    {
        // first selects the given event string instead of UI0762, and the event icon is shown or
        // hidden to match.
        desc.text = STR.Get((first) ? eventStringID : "UI0762");
        objEvent.SetActive(first);
    }

    private void RefreshFree()
    {
        // Passes a fixed count of 1, so SetFreeDesc shows the countdown while the timer runs and
        // the count text once it reaches zero.
        SetFreeDesc(textOneCashDesc, RemainTime.Get(RemainTime.EType.eFreeGacha_Cash), 1);
    }

    /// <summary>
    /// Updates the ticket and cubic labels, then goes through every Dimension_config entry to set
    /// the single and ten-pull labels. Each label shows the free text when a free single pull is
    /// ready, the pull count with the ticket icon when enough tickets are held, and otherwise the
    /// cubic cost with its icon.
    /// </summary>
    private void RefreshPrice()
    {
        int ticket = Info.GetTicketNum();
        textTicket.text = ticket.ToString();
        // The n0 format adds group separators and no decimals, e.g. 12345 becomes 12,345 under an
        // en-US culture.
        TextCubic.text = Info.jAccountInfo.m_nCubic.ToString("n0");
        ArrayList listDimensionCfg = ConfigMgr.getInstance().getList<Dimension_config>();
        for (int i = 0; i < listDimensionCfg.Count; ++i)
        {
            FastBuf.Dimension_config config = listDimensionCfg[i] as FastBuf.Dimension_config;

            switch ((JDictDimensionInfo.Type)config.Index)
            {
                case JDictDimensionInfo.Type.eCashOne:
                    if (CheckFree(true))
                    {
                        dicOnePrice[PageDimension.EDimensionType.Cash].text = STR.Get("UI0727");
                    }
                    else
                    {
                        if (Info.GetTicketNum() >= 1)
                        {
                            dicOnePrice[PageDimension.EDimensionType.Cash].text = "1";
                            ContainerSys.TexContainer.single.SetSprite("Icon__Dimension", imgOneIcon);
                            // The tooltip target changes with the icon: ticketId for the ticket
                            // icon, -1 for the cubic icon.
                            TooltipCreator.Add(ticketId, imgOneIcon.transform);
                        }
                        else
                        {
                            dicOnePrice[PageDimension.EDimensionType.Cash].text = config.Cost.ToString();
                            ContainerSys.TexContainer.single.SetSprite("Dynamic_Dimond_BigIcon", imgOneIcon);
                            TooltipCreator.Add(-1, imgOneIcon.transform);
                        }
                    }                    
                    break;

                case JDictDimensionInfo.Type.eCashTen:
                    if (Info.GetTicketNum() >= 10)
                    {
                        dicTenPrice[PageDimension.EDimensionType.Cash].text = "10";
                        ContainerSys.TexContainer.single.SetSprite("Icon__Dimension", imgTenIcon);
                        TooltipCreator.Add(ticketId, imgTenIcon.transform);
                    }
                    else
                    {
                        dicTenPrice[PageDimension.EDimensionType.Cash].text = config.Cost.ToString();
                        ContainerSys.TexContainer.single.SetSprite("Dynamic_Dimond_BigIcon", imgTenIcon);
                        TooltipCreator.Add(-1, imgTenIcon.transform);
                    }                    
                    break;
            }
        }
    }

    private void SetFreeDesc(Text text, int remainSec, int remainCount)
    {
        // The countdown shows only when both remainSec and remainCount are positive; at zero
        // seconds the count text is shown instead.
        if (remainSec > 0 && remainCount > 0)
        {
            // 남은 시간 표시
            text.text = STR.Get("UI0726", Info.TimeToString_HHMMSS(remainSec));
        }
        else
        {
            // 남은 횟수 표시
            text.text = STR.Get("UI0730", remainCount.ToString());
        }
    }

    /// <summary>
    /// Lays out one text row per broadcast entry under the broadcast scroll content, reusing
    /// existing children by index and instantiating only the missing ones. The loop index i starts
    /// at 1, so each row sits below the top by its own position. Children left over from a longer
    /// earlier list keep their old content and position.
    /// </summary>
    public void SetBroadcastInfo(List<DimensionPullInfo> list)
    {
        float endPosY = 0;
        for (int i = 1; i <= list.Count; ++i)
        {
            RectTransform rectTrans;
            if (i > trBroadcastScrollRect.childCount)
            {
                GameObject objTemp = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("CommonTextElt"));
                objTemp.name = "Text" + i;
                rectTrans = objTemp.transform as RectTransform;
                rectTrans.SetParent(trBroadcastScrollRect);
                rectTrans.InitTransform();
            }
            else
            {
                rectTrans = trBroadcastScrollRect.GetChild(i - 1).GetComponent<RectTransform>();
            }
            Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(list[i - 1].UnitId);
            if (unitInfo == null)
            {
                // A missing unit or grade config ends the layout early and leaves the content
                // height unchanged.
                return;
            }
            UnitGrade_config gradeInfo = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(list[i - 1].Grade);
            if (gradeInfo == null)
            {
                return;
            }
            Text text = rectTrans.FindChild("Text").GetComponent<Text>();
            // The ID appends ShowGrade + 6 as digits, e.g. ShowGrade 3 gives UI21389 and ShowGrade
            // 4 gives UI213810.
            string strID = "UI2138" + (gradeInfo.ShowGrade + 6);
            text.text = STR.Get(strID, list[i - 1].CharName, gradeInfo.ShowGrade.ToString(), STR.Get(unitInfo.Prefixes));
            float startPosX = 0;
            float startPosY = 20f;
            float xPos = startPosX;
            // Each row steps down by its height minus 10; for a 60-high row, i = 1 sits at 20 - 50
            // = -30 and i = 2 at -80.
            float yPos = startPosY - (rectTrans.rect.height - 10f) * i;
            rectTrans.anchorMin = new Vector2(0.5f, 1);
            rectTrans.anchorMax = new Vector2(0.5f, 1);
            rectTrans.anchoredPosition = new Vector2(xPos, yPos);

            // Bottom edge of the last placed row; continuing the example, row 2 gives -80 - 30 =
            // -110, so the content is sized 110 tall.
            endPosY = rectTrans.anchoredPosition.y - (rectTrans.rect.height / 2);
        }

        // Negated because endPosY lies below the top anchor; with an empty list it stays 0 and the
        // content height becomes zero.
        trBroadcastScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -endPosY);
    }
}
