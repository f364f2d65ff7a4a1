/*
 * Displays the rewards from a dimension pull as a row or two of slots, and starts pulls or
 * forwards cash pulls for confirmation. The SetReward overloads turn reward data into a list of
 * JRewardInfo and start the ShowReward coroutine. That coroutine may first play the unit scene,
 * then places the slots one by one, then turns marked unit slots into pieces or hero-soul items.
 * While it runs, bFinished is false; Purchase ignores calls and UpdateFocus disables the buy
 * buttons. RefreshPrice shows each pull's cost as tickets or currency, depending on how many
 * tickets the player holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using JDict;
using JClass;
using UtilSys;
using FastBuf;

public class PageDimensionReward : PageTiny
{
    /// <summary>
    /// Upper limit on slots shown; ShowReward drops any rewards past this count, together with
    /// their index markers.
    /// </summary>
    private static int MAX_REWARD_COUNT = 12;

    /// <summary>
    /// Set to the most recently enabled page by OnEnable. OnDestroy clears it only if it still
    /// points to this page.
    /// </summary>
    public static PageDimensionReward obj;

    private RectTransform m_rtBoard;
    private RectTransform m_rtItemList;
    private Button btnOnce;
    private Button btnTen;
    private Text onePrice;
    private Text tenPrice;
    private Image imgOneIcon;
    private Image imgTenIcon;
    private Text textTicket;
    private Text TextCubic;
    private Transform IconTicket;

    /// <summary>
    /// Starts true so the buy buttons work before any reward has been shown. ShowReward clears it
    /// and sets it again only once its last animation step is done.
    /// </summary>
    private bool bFinished = true;

    /// <summary>
    /// Item ID that replaces unit rewards listed in existUnitRewardIdxs1 at the end of ShowReward.
    /// Read from the first static_var_config entry in Awake; stays 0 if that entry is not a
    /// static_var_config.
    /// </summary>
    private int heroSoulId = 0;
       
    public PageDimensionReward()
    {
    }

    /// <summary>
    /// Wraps a single reward in a one-item list so it goes through the same coroutine as the list
    /// overload.
    /// </summary>
    public void SetReward(JRewardInfo jInfo)
    {
        List<JRewardInfo> rewardList = new List<JRewardInfo>();
        rewardList.Add(jInfo);

        StartCoroutine(ShowReward(rewardList));
    }

    public void SetReward(List<JRewardInfo> listInfo)
    {
        StartCoroutine(ShowReward(listInfo));        
    }

    /// <summary>
    /// Builds the reward list in display order: money first, then the Commons entries, then the
    /// UnitInfos. Alongside it, this overload fills index tables keyed by position in that list, so
    /// ShowReward can treat those slots specially.
    /// </summary>
    public void SetReward(JDropInfo infoDrop, List<JMoneyInfo> listMoney)
    {
        // Positions of unit-piece rewards that came from a unit (SourceID > 0). ShowReward shows
        // these as units first, then turns them back into pieces.
        List<int> existUnitRewardIdxs = new List<int>();
        // Maps a list position to that unit's grade. ShowReward uses it to draw grade stars on the
        // slot.
        Dictionary<int, byte> unitStar = new Dictionary<int, byte>();

        List<JRewardInfo> rewardList = new List<JRewardInfo>();

        // 지역 변수
        List<int> existUnitRewardIdxs1 = new List<int>();
        // Unit IDs used to play the unit scene, with no duplicates. It gets every Commons SourceID
        // above 0, whatever the item type, plus each UnitInfos unit ID.
        List<int> unitNewDetail = new List<int>();

        if (listMoney != null)
        {
            foreach (var money in listMoney)
            {
                JRewardInfo reward = new JRewardInfo();
                // Money rewards have no ID of their own, so -1 is stored.
                reward.m_sRewardID = -1;
                reward.m_byRewardType = money.m_byRewardType;
                reward.m_nRewardValue = money.m_nGetValue;
                rewardList.Add(reward);
            }
        }

        foreach (BagItemDetail item in infoDrop.Commons)
        {
            if (item.SourceID > 0 && !unitNewDetail.Contains(item.SourceID))
            {
                unitNewDetail.Add(item.SourceID);
            }

            if (item.Type == (byte)TYPE.FT_CHANGE_ITEM)
            {
                JRewardInfo reward = new JRewardInfo();

                // An item that came from a unit is shown as that unit. Its position goes into
                // existUnitRewardIdxs1, so it is later swapped for the hero-soul item.
                if (item.SourceID > 0)
                {
                    reward.m_sRewardID = (short)item.SourceID;
                    reward.m_byRewardType = (byte)JRewardInfo.RewardType.eUnit;
                    reward.m_nRewardValue = item.ChangeNum;

                    // rewardList.Count is read before the Add below, so it equals the index this
                    // reward will have. For example, with two money entries already present, the
                    // stored index is 2.
                    existUnitRewardIdxs1.Add(rewardList.Count);
                }
                else
                {
                    reward.m_sRewardID = (short)item.ConfigId;
                    reward.m_byRewardType = (byte)JRewardInfo.RewardType.eItem;
                    reward.m_nRewardValue = item.ChangeNum;
                }
                rewardList.Add(reward);
            }
            else if (item.Type == (byte)TYPE.FT_CHANGE_ITEMBOX)
            {
                JRewardInfo reward = new JRewardInfo();
                reward.m_sRewardID = (short)item.ConfigId;
                reward.m_byRewardType = (byte)JRewardInfo.RewardType.eItemBox;
                reward.m_nRewardValue = item.ChangeNum;
                rewardList.Add(reward);
            }
            else if (item.Type == (byte)TYPE.FT_CHANGE_EQUIP)
            {
                JRewardInfo reward = new JRewardInfo();
                reward.m_sRewardID = (short)item.ConfigId;
                reward.m_byRewardType = (byte)JRewardInfo.RewardType.eEquip;
                reward.m_nRewardValue = item.ChangeNum;
                rewardList.Add(reward);
            }
            else if (item.Type == (byte)TYPE.FT_CHANGE_STAR)
            {
                JRewardInfo reward = new JRewardInfo();
                reward.m_sRewardID = (short)item.ConfigId;
                reward.m_byRewardType = (byte)JRewardInfo.RewardType.eStar;
                reward.m_nRewardValue = item.ChangeNum;
                rewardList.Add(reward);
            }
            else if (item.Type == (byte)TYPE.FT_CHANGE_UNIT)
            {
                JRewardInfo reward = new JRewardInfo();
                reward.m_sRewardID = (short)item.ConfigId;
                reward.m_byRewardType = (byte)JRewardInfo.RewardType.eUnitPiece;
                reward.m_nRewardValue = item.ChangeNum;

                // Only pieces that came from a unit are marked; other pieces stay pieces from the
                // start.
                if (item.SourceID > 0)
                {
                    existUnitRewardIdxs.Add(rewardList.Count);
                }

                rewardList.Add(reward);
            }
        }

        foreach (JUnitInfo unitInfo in infoDrop.UnitInfos)
        {           
            JRewardInfo reward = new JRewardInfo();
            reward.m_sRewardID = (short)unitInfo.m_sUnitID;
            reward.m_byRewardType = (byte)JRewardInfo.RewardType.eUnit;
            reward.m_nRewardValue = 1;

            // Keyed by the index the unit is about to take. Each index is used once, so Add never
            // meets a duplicate key.
            unitStar.Add(rewardList.Count, (byte)unitInfo.m_byUnitGrade);

            rewardList.Add(reward);

            // unit id 리스트
            if (!unitNewDetail.Contains((short)unitInfo.m_sUnitID))
            {
                unitNewDetail.Add((short)unitInfo.m_sUnitID);
            }
        }

        StartCoroutine(ShowReward(rewardList, existUnitRewardIdxs, existUnitRewardIdxs1, unitStar, unitNewDetail));
    }

    protected override void Awake()
    {
        base.Awake();

        // Smart.BeginSearch must come before the Smart.CHILD lookups below, which find children by
        // path under this page.
        SetCommonFrameInfo(STR.Get("UI0215"), "Dynamic_DiamondBg");
        Smart.BeginSearch(this);

        m_rtBoard = Smart.CHILD<RectTransform>("Broad");
        m_rtItemList = Smart.CHILD<RectTransform>("Broad/ItemList");
        onePrice = Smart.CHILD<Text>("Broad/Cash/Purchase/Price/Text");
        tenPrice = Smart.CHILD<Text>("Broad/Cash/Purchase10/Price/Text");
        btnOnce = Smart.CHILD<Button>("Broad/Cash/Purchase/Buy");
        btnTen = Smart.CHILD<Button>("Broad/Cash/Purchase10/Buy");
        textTicket = Smart.CHILD<Text>("Broad/Ticket/Text");
        // Uses the same path as textTicket, so the ticket tooltip is attached to the ticket
        // count's text.
        IconTicket = Smart.CHILD<Transform>("Broad/Ticket/Text");
        imgOneIcon = Smart.CHILD<Image>("Broad/Cash/Purchase/Price/Icon");
        imgTenIcon = Smart.CHILD<Image>("Broad/Cash/Purchase10/Price/Icon");
        TextCubic = Smart.CHILD<Text>("Broad/img_dimond_bg/text_dimond");

        var cfg = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (cfg != null)
        {
            heroSoulId = cfg.HeroSoulId;
        }
    }

    /// <summary>
    /// nIdx is a Dimension_config entry. Cash one and cash ten pulls are passed to PurchaseConfirm;
    /// every other type sends a pull request to the server right away.
    /// </summary>
    public void Purchase(int nIdx)
    {
        // Ignored while the reward animation is still running.
        if (!bFinished)
            return;

        var cfg = ConfigMgr.getInstance().getByEntry<Dimension_config>(nIdx);
        if (cfg == null)
            return;

        switch ((JDictDimensionInfo.Type)cfg.Index)
        {
            case JDictDimensionInfo.Type.eCashOne:
                PurchaseConfirm((byte)cfg.Index, cfg.Cost);
                break;
            case JDictDimensionInfo.Type.eCashTen:
                PurchaseConfirm((byte)cfg.Index, cfg.Cost);
                break;
            default:
                FenviDex.JNetClient.Obj.DimensionPull_REQ((byte)cfg.Index);
                break;
        }
    }

    /// <summary>
    /// Only passes the pull type to PageDimension.FinishPurchase; nPrice is not used here.
    /// </summary>
    private void PurchaseConfirm(byte byIdx, int nPrice)
    {
        PageDimension.FinishPurchase(byIdx);
    }

    /// <summary>
    /// Updates the ticket count and the currency shown with thousands separators ("n0", e.g. 12345
    /// shows as 12,345). It then sets the price label, icon and tooltip of each cash pull.
    /// </summary>
    public void RefreshPrice()
    {
        int nTicket = Info.GetTicketNum();
        textTicket.text = nTicket.ToString();
        TextCubic.text  = Info.jAccountInfo.m_nCubic.ToString("n0");

        int ticketID = -1;
        var cfgVar = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (cfgVar != null)
        {
            ticketID = cfgVar.AltarTicketId;
        }
        // ticketID stays -1 if the first static_var_config entry is missing or of another type.
        TooltipCreator.Add(ticketID, IconTicket);

        var vDimensionConfig = ConfigMgr.getInstance().getList<Dimension_config>();
        for (int i = 0; i < vDimensionConfig.Count; i++)
        {
            var cfgDim = vDimensionConfig[i] as Dimension_config;
            switch ((JDictDimensionInfo.Type)cfgDim.Index)
            {
                case JDictDimensionInfo.Type.eCashOne:
                    // If at least one ticket is held, the single pull shows a cost of 1 with the
                    // ticket icon and tooltip. Otherwise it shows the currency cost, with tooltip
                    // ID -1.
                    if (nTicket >= 1)
                    {
                        onePrice.text = "1";
                        ContainerSys.TexContainer.single.SetSprite("Icon__Dimension", imgOneIcon);
						TooltipCreator.Add(ticketID, imgOneIcon.transform);
                    }
                    else
                    {
                        onePrice.text = cfgDim.Cost.ToString();
                        ContainerSys.TexContainer.single.SetSprite("Dynamic_Dimond_BigIcon", imgOneIcon);
						TooltipCreator.Add(-1, imgOneIcon.transform);
                    }
                    break;
                case JDictDimensionInfo.Type.eCashTen:
                    // The ten pull switches to tickets only at 10 or more. With 7 tickets the
                    // single pull shows a ticket price, but the ten pull still shows its currency
                    // cost.
                    if (nTicket >= 10)
                    {
                        tenPrice.text = "10";
                        ContainerSys.TexContainer.single.SetSprite("Icon__Dimension", imgTenIcon);
						TooltipCreator.Add(ticketID, imgTenIcon.transform);
                    }
                    else
                    {
                        tenPrice.text = cfgDim.Cost.ToString();
                        ContainerSys.TexContainer.single.SetSprite("Dynamic_Dimond_BigIcon", imgTenIcon);
						TooltipCreator.Add(-1, imgTenIcon.transform);
                    }
                    break;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the static reference only if it still points to this instance, so a newer page
        // that is already enabled keeps its reference.
        if (obj == this)
            obj = null;

        if (PageDailySign.obj)
            PageMgr.RemoveTop(PageDailySign.obj);
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// The optional index tables may be null; they are replaced with empty ones before use. units
    /// drives the unit scene; it is only played when RandomBoxScene.single exists and units has at
    /// least one entry.
    /// </summary>
    IEnumerator ShowReward(List<JRewardInfo> listReward, 
        List<int> existUnitRewardIdxs = null, 
        List<int> existUnitRewardIdxs1 = null,
        Dictionary<int, byte> unitStar = null,
        List<int> units=null)
    {
        bFinished = false;

        // When the random-box scene has a test count, that many Unit_config IDs are added (at most
        // the config count), so the unit scene plays for them.
        if (null != RandomBoxScene.single && RandomBoxScene.single.m_nTestcount > 0)
        {
            if (units == null)
            {
                units = new List<int>();
            }
            var configs = ConfigMgr.getInstance().getList<Unit_config>();
            for (int i = 0; i < RandomBoxScene.single.m_nTestcount && i < configs.Count; ++i)
            {
                units.Add(((Unit_config)configs[i]).UnitID);
            }
        }


        if (units != null && units.Count > 0 && null != RandomBoxScene.single)
        {
            // Blocks leaving the dimension page while the unit scene plays. The wait below is the
            // sum of the scene's four phase times; the block is lifted after it.
            if (null != PageDimension.obj)
                PageDimension.obj.canNotEscape = true;
            if (QuestAlarm.obj != null)
            {
                GameObject.Destroy(QuestAlarm.obj);
            }
            PageGate.obj.GetUnitScene(units);
            yield return new WaitForSeconds(RandomBoxScene.single.m_fMagicTime + RandomBoxScene.single.m_fThunderTime + RandomBoxScene.single.m_fDramaTime + RandomBoxScene.single.m_fShowTime);
        }


        if (null != PageDimension.obj)
            PageDimension.obj.canNotEscape = false;

        if (existUnitRewardIdxs == null)
        {
            existUnitRewardIdxs = new List<int>();
        }

        if (existUnitRewardIdxs1 == null)
        {
            existUnitRewardIdxs1 = new List<int>();
        }

        if (unitStar == null)
        {
            unitStar = new Dictionary<int, byte>();
        }

        // Removes the slots from any earlier reward display before new ones are built.
        foreach (RectTransform item in m_rtItemList)
        {
			Destroy(item.gameObject);
        }

        int botNum = 0;
        int topNum = Mathf.Min(MAX_REWARD_COUNT, listReward.Count);
        listReward = listReward.GetRange(0, topNum); // 제한된 갯수까지만
        // More than 6 rewards are split into two rows, with the odd one on top. For example, 9
        // rewards give 5 on top and 4 below.
        if (topNum > 6)
        {
            topNum = listReward.Count / 2 + listReward.Count % 2;
            botNum = listReward.Count / 2;
        }

        // Offset that centres a row on x = 0. For example, topNum 5 gives -2, so the top columns
        // sit at -2..2 slot widths.
        float fStartRate = (topNum - 1) * -0.5f;
        float fStartRateBot = (botNum - 1) * -0.5f;


        List<KeyValuePair<int, DynamicSlot>> unit_to_piece = new List<KeyValuePair<int, DynamicSlot>>();
        List<KeyValuePair<int, DynamicSlot>> unit_to_item = new List<KeyValuePair<int, DynamicSlot>>();

        // Slots are only built once the inherited doStart flag is true. The old slots are already
        // gone at this point.
        while (!doStart)
            yield return null;

        int nUnitCount = 0;
        for (int i = 0; i < listReward.Count; i++)
        {
            if (i >= MAX_REWARD_COUNT)
                break;

            GameObject objSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + i.ToString();
            RectTransform rtSlot = (RectTransform)objSlot.transform;

            rtSlot.SetParent(m_rtItemList);
            rtSlot.InitTransform();
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
            rtSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
            rtSlot.localScale = new Vector3(0.7f, 0.7f, 1f);
            // Slots are 150 wide and scaled by 0.7, so each column takes 150 * 0.7 + 8 = 113
            // units.
            float width = rtSlot.rect.width * 0.7f + 8;

            float posX = 0f;
            float posY = 0f;
            if (botNum > 0)
            {
                // Top row at y 30, bottom at y -100; a single row sits at y 0. For example, with
                // 12 rewards (6 per row), indices 6..11 take bottom columns 0..5, from -282.5 to
                // 282.5.
                if (topNum <= i)
                {
                    posX = (fStartRateBot + (i % botNum)) * width;
                    posY = -100f;
                }
                else
                {
                    posX = (fStartRate + (i % topNum)) * width;
                    posY = 30f;
                }
            }
            else
            {
                posX = (fStartRate + i) * width;
                posY = 0.0f;
            }

            rtSlot.anchoredPosition = new Vector2(posX, posY);


            DynamicSlot dynamicSlot = rtSlot.GetComponent<DynamicSlot>();
            JRewardInfo rewardInfo = listReward[i];


            // Each slot whose reward type value is 1 gets a numbered tutorial tag, counting from 1
            // in display order.
            if (rewardInfo.m_byRewardType == 1)
            {
                nUnitCount++;
                var tutorialTag = objSlot.AddComponent<TutorialTag>();
                tutorialTag.SetTag("RandomBox_Unit" + nUnitCount.ToString());
            }


            // Marked slots are first shown as units. The loops after the 1 s pause change their
            // type in the same list entry and redraw them.
            if (existUnitRewardIdxs.Contains(i))
            {
                unit_to_piece.Add(new KeyValuePair<int, DynamicSlot>(i, dynamicSlot));

                rewardInfo.m_byRewardType = (byte)JRewardInfo.RewardType.eUnit;
            }
            else if (existUnitRewardIdxs1.Contains(i))
            {
                unit_to_item.Add(new KeyValuePair<int, DynamicSlot>(i, dynamicSlot));
                rewardInfo.m_byRewardType = (byte)JRewardInfo.RewardType.eUnit;
            }
			
            dynamicSlot.SetRewardInfo(rewardInfo);

            // Stars are set after SetRewardInfo; the conversion loops later remove them with
            // OffStar.
            if (unitStar.ContainsKey(i))
            {
                dynamicSlot.SetGradeStarEx(unitStar[i], GradeStar.eSort.Left);
            }

            if (rewardInfo.m_byRewardType == (byte)JRewardInfo.RewardType.eEquip ||
                rewardInfo.m_byRewardType == (byte)JRewardInfo.RewardType.eItemBox)
            {
                dynamicSlot.AddNeedItemAlarmIcon(rewardInfo.m_sRewardID);
            }

            dynamicSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            dynamicSlot.SetBtnEnable(false);
            dynamicSlot.AddEffect("RewardIcon", "Reward");

            // Slots appear one at a time, 0.1 s apart.
            yield return new WaitForSeconds(0.1f);            
        }
        yield return new WaitForSeconds(1.0f);
		
        foreach (KeyValuePair<int, DynamicSlot> pair in unit_to_piece)
        {
            // Turns a unit shown earlier back into unit pieces, 0.25 s per slot.
            listReward[pair.Key].m_byRewardType = (byte)JRewardInfo.RewardType.eUnitPiece;
            pair.Value.SetRewardInfo(listReward[pair.Key]);
			
            pair.Value.OffStar();
            pair.Value.AddEffect("UpgradeIcon", "Reward");
            yield return new WaitForSeconds(0.25f);
        }
        foreach (KeyValuePair<int,DynamicSlot> pair in unit_to_item)
		{
            // Replaces a unit shown earlier with the heroSoulId item. Init resets the slot before
            // the new reward is set.
            listReward[pair.Key].m_byRewardType = (byte)JRewardInfo.RewardType.eItem;
            listReward[pair.Key].m_sRewardID = (short)heroSoulId;
            pair.Value.Init();
            pair.Value.SetRewardInfo(listReward[pair.Key]);
			
           pair.Value.OffStar();
            pair.Value.AddEffect("UpgradeIcon", "Reward");
            yield return new WaitForSeconds(0.25f);
        }
		
        // Only now do Purchase and the buy buttons work again.
        bFinished = true;
    }

    /// <summary>
    /// Keeps both buy buttons disabled while a reward animation is running.
    /// </summary>
    public override void UpdateFocus()
    {
        btnOnce.enabled = bFinished;
        btnTen.enabled = bFinished;
    }
}
