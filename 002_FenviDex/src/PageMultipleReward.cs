/*
 * Shows a popup board of reward slots for equipment, single items, reward records, drop results or
 * a wanted entry, with confirm and close buttons and an optional cancel/confirm selection pair.
 * Callers register callbacks and then call a SetReward overload, which turns its input into a list
 * and starts a coroutine. Each coroutine waits for the inherited doStart flag, then creates one
 * DynamicSlot per reward at 0.1-second intervals: up to six go into a centred one- or two-row
 * layout under the board's item list, while drop results with more than six go into a three-column
 * grid. Unit rewards flagged by index are first drawn as type 1 and later redrawn as type 2. The
 * static obj field points at the most recently enabled instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ToolExtands;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

public class PageMultipleReward : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to the instance being
    /// destroyed, so it follows the most recently enabled page.
    /// </summary>
    public static PageMultipleReward obj;
    /// <summary>
    /// Cap on slots in the row layout; every ShowReward overload trims its list to this many.
    /// SetReward(JDropInfo) compares against a literal 6 to pick between the row and grid layouts,
    /// so the two values must stay equal.
    /// </summary>
    private static int MAX_REWARD_COUNT = 6;
    private RectTransform m_rtBoard;
    private RectTransform m_rtTopLine;
    private RectTransform m_rtItemList;
    /// <summary>
    /// Grid container used when a drop has more than six rewards; Awake looks it up directly under
    /// the page, not under the board.
    /// </summary>
    private RectTransform m_rtItemListNew;
    private Text m_txtTitleName;
    private Text m_txtQuestName;
    private Button m_btnClose;
    private GameObject m_objConfirm;
    private Button m_btnConfirm;
    private Text m_txtBtnConfirm;
    private GameObject m_objDoCancel;
    private Button m_btnDoCancel;
    private GameObject m_objDoConfirm;
    private Button m_btnDoConfirm;
    /// <summary>
    /// Made visible only by SetWantedReward.
    /// </summary>
    private AdA_WantedElt m_wantedInfo;
    private Action CloseCallBack;
    private Action DoCancelCallBack;
    private Action DoConfirmCallBack;
    private Action ConfirmCallBack;
    /// <summary>
    /// When true, the close button skips the close_page command but still runs the confirm and
    /// close callbacks.
    /// </summary>
    private bool m_bCloseReConfirm;

    /// <summary>
    /// Whenever the close button is pressed, the close callback runs after the confirm callback;
    /// see OnClickBtnClose.
    /// </summary>
    public void SetCloseFun(Action fun, bool bCloseReConfirm = false)
    {
        this.CloseCallBack = fun;
        this.m_bCloseReConfirm = bCloseReConfirm;
    }

    /// <summary>
    /// Runs on the select-mode cancel button, which does not close the page by itself.
    /// </summary>
    public void SetDoCancelFun(Action fun)
    {
        this.DoCancelCallBack = fun;
    }

    public void SetDoConfirmFun(Action fun)
    {
        this.DoConfirmCallBack = fun;
    }

    /// <summary>
    /// Writes into the first Text component found under each select button.
    /// </summary>
    public void SetSelectText(string strCancel, string strConfirm)
    {
        this.m_btnDoCancel.GetComponentInChildren<Text>().text = strCancel;
        this.m_btnDoConfirm.GetComponentInChildren<Text>().text = strConfirm;
    }

    /// <summary>
    /// Runs on the confirm button and also on the close button.
    /// </summary>
    public void SetConfirmFun(Action fun)
    {
        this.ConfirmCallBack = fun;
    }

    /// <summary>
    /// Clears the quest line and wraps the item in a one-element list; the SingleItemDetail
    /// coroutine sets slot content only for item type 8, so other types leave the slot without
    /// reward data.
    /// </summary>
    public void SetReward(SingleItemDetail item)
    {
        this.m_txtQuestName.text = string.Empty;
        List<SingleItemDetail> list = new List<SingleItemDetail>();
        list.Add(item);
        base.StartCoroutine(this.ShowReward(list));
    }

    /// <summary>
    /// Clears the quest line, then shows the one equipment item; a null item still gets a slot and
    /// its effect, but no content or tooltip.
    /// </summary>
    public void SetReward(UnitEquipItem item)
    {
        this.m_txtQuestName.text = string.Empty;
        List<UnitEquipItem> list = new List<UnitEquipItem>();
        list.Add(item);
        base.StartCoroutine(this.ShowReward(list));
    }

    /// <summary>
    /// Unlike the item overloads, leaves the quest name text unchanged. Passing null index data
    /// means no slot goes through the type 1 to type 2 redraw.
    /// </summary>
    public void SetReward(JClass.JRewardInfo jInfo)
    {
        List<JClass.JRewardInfo> list = new List<JClass.JRewardInfo>();
        list.Add(jInfo);
        base.StartCoroutine(this.ShowReward(list, null, null));
    }

    /// <summary>
    /// Lists longer than six are cut to their first six entries by the coroutine; within this class
    /// the grid layout is reached only through SetReward(JDropInfo).
    /// </summary>
    public void SetReward(List<JClass.JRewardInfo> listInfo)
    {
        base.StartCoroutine(this.ShowReward(listInfo, null, null));
    }

    /// <summary>
    /// Shows the wanted entry for the first common drop only. A null drop, an empty Commons list or
    /// a missing Wanted_config entry posts an invalid-argument system message and removes this page
    /// instead.
    /// </summary>
    public void SetWantedReward(JDropInfo dropInfo)
    {
        if (dropInfo == null || dropInfo.Commons.Count <= 0)
        {
            PageMgr.AddSystemMessage(STR.Get("eFRET_InvalidArgument"), string.Empty, string.Empty, string.Empty);
            PageMgr.RemoveTop(this);
        }
        else
        {
            this.m_txtQuestName.text = string.Empty;
            FastBuf.Wanted_config wantedConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Wanted_config>(dropInfo.Commons[0].ConfigId);
            if (wantedConfig == null)
            {
                PageMgr.AddSystemMessage(STR.Get("eFRET_InvalidArgument"), string.Empty, string.Empty, string.Empty);
                PageMgr.RemoveTop(this);
            }
            else
            {
                this.m_wantedInfo.gameObject.SetActive(true);
                this.m_wantedInfo.SetWantedID(-1L, dropInfo.Commons[0].ConfigId, JClass.GroupWarType.None, false);
                this.m_wantedInfo.AddEffectForFrame("RewardIcon", "Reward", false, 1f);
                // Enlarges the board by 97 units in height to make room for the wanted element and
                // moves it down slightly; both changes are applied relative to the current size
                // and position.
                this.m_rtBoard.sizeDelta = new Vector2(this.m_rtBoard.sizeDelta.x, this.m_rtBoard.sizeDelta.y + 97f);
                // The Vector3 converts implicitly to the Vector2 anchoredPosition, so its z of 0
                // is dropped.
                this.m_rtBoard.anchoredPosition = new Vector3(this.m_rtBoard.anchoredPosition.x, this.m_rtBoard.anchoredPosition.y - 0.6f);
                this.m_objConfirm.SetActive(true);
                TooltipCreator.Add(this.m_wantedInfo);
            }
        }
    }

    /// <summary>
    /// Flattens a drop result into one JRewardInfo list in a fixed order: money, commons, single
    /// items, units, then personal equipment. List positions are recorded for type 2 entries
    /// (unitRewardIdxs) and for unit grades (unitStars), so reordering these loops would break
    /// those keys. Common and single entries of any other type are skipped. infoDrop must not be
    /// null, since its four collections are read directly.
    /// </summary>
    public void SetReward(JDropInfo infoDrop, List<JClass.JMoneyInfo> listMoney = null, bool bNeedSelect = false, int nQuestID = -1, byte bStep = 0, string titleName = "")
    {
        if (!string.IsNullOrEmpty(titleName))
        {
            this.m_txtTitleName.text = titleName;
        }
        // Runs after the custom title is applied, so a valid quest id and step replace titleName
        // with the quest title string.
        this.SetTaskInfo(nQuestID, bStep);
        List<int> unitRewardIdxs = new List<int>();
        Dictionary<int, byte> unitStars = new Dictionary<int, byte>();
        List<JClass.JRewardInfo> rewards = new List<JClass.JRewardInfo>();
        if (listMoney != null)
        {
            foreach (JClass.JMoneyInfo money in listMoney)
            {
                // Money rewards carry no id (-1); only their type and gained amount are kept.
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = -1,
                    m_byRewardType = money.m_byRewardType,
                    m_nRewardValue = money.m_nGetValue
                };
                rewards.Add(rewardInfo);
            }
        }
        // Each handled type keeps its config id, cast to short, and its change count as the reward
        // value; ids outside the short range wrap when cast.
        foreach (BagItemDetail common in infoDrop.Commons)
        {
            if (common.Type == 5)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)common.ConfigId,
                    m_byRewardType = 5,
                    m_nRewardValue = common.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (common.Type == 4)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)common.ConfigId,
                    m_byRewardType = 4,
                    m_nRewardValue = common.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (common.Type == 3)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)common.ConfigId,
                    m_byRewardType = 3,
                    m_nRewardValue = common.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (common.Type == 2)
            {
                JClass.JRewardInfo jRewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)common.ConfigId,
                    m_byRewardType = 2,
                    m_nRewardValue = common.ChangeNum
                };
                // The index is taken before Add, so it equals the new entry's position: with two
                // entries already in the list, 2 is recorded and the entry lands at index 2.
                unitRewardIdxs.Add(rewards.Count);
                rewards.Add(jRewardInfo);
            }
            else if (common.Type == 8)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)common.ConfigId,
                    m_byRewardType = 8,
                    m_nRewardValue = common.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
        }
        foreach (SingleItemDetail single in infoDrop.SingleItems)
        {
            if (single.ItemType == 5)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)single.ConfigId,
                    m_byRewardType = 5,
                    m_nRewardValue = single.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (single.ItemType == 4)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)single.ConfigId,
                    m_byRewardType = 4,
                    m_nRewardValue = single.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (single.ItemType == 3)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)single.ConfigId,
                    m_byRewardType = 3,
                    m_nRewardValue = single.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
            else if (single.ItemType == 2)
            {
                JClass.JRewardInfo jRewardInfo2 = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)single.ConfigId,
                    m_byRewardType = 2,
                    m_nRewardValue = single.ChangeNum
                };
                unitRewardIdxs.Add(rewards.Count);
                rewards.Add(jRewardInfo2);
            }
            else if (single.ItemType == 8)
            {
                JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
                {
                    m_sRewardID = (short)single.ConfigId,
                    m_byRewardType = 8,
                    m_nRewardValue = single.ChangeNum
                };
                rewards.Add(rewardInfo);
            }
        }
        // Each unit becomes one type 1 reward with value 1, and its grade is keyed by list
        // position for the star display. Keys come from the growing Count, so Dictionary.Add never
        // meets a duplicate.
        foreach (JClass.JUnitInfo unit in infoDrop.UnitInfos)
        {
            JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
            {
                m_sRewardID = (short)unit.m_sUnitID,
                m_byRewardType = 1,
                m_nRewardValue = 1
            };
            unitStars.Add(rewards.Count, (byte)unit.m_byUnitGrade);
            rewards.Add(rewardInfo);
        }
        // Personal equipment uses type 7 with its count as the value; EquipID is stored without a
        // cast.
        foreach (JClass.JPersonalEquipInfo equip in infoDrop.Equips)
        {
            JClass.JRewardInfo rewardInfo = new JClass.JRewardInfo
            {
                m_sRewardID = equip.EquipID,
                m_byRewardType = 7,
                m_nRewardValue = equip.m_nPersonalEquipCnt
            };
            rewards.Add(rewardInfo);
        }
        // Select mode hides the single confirm button and shows the cancel/confirm pair, whose
        // callbacks come from SetDoCancelFun and SetDoConfirmFun.
        this.m_objConfirm.SetActive(!bNeedSelect);
        this.m_objDoCancel.SetActive(bNeedSelect);
        this.m_objDoConfirm.SetActive(bNeedSelect);
        // Six or fewer rewards use the centred row layout; seven or more use the three-column
        // grid, which shows every entry.
        base.StartCoroutine((rewards.Count <= 6) ? this.ShowReward(rewards, unitRewardIdxs, unitStars) : this.ShowRewardNew(rewards, unitRewardIdxs, unitStars));
    }

    /// <summary>
    /// Clears the quest line, then fills it only for a non-negative quest id and a step above zero.
    /// In that case the title becomes the UI24033 string even when QuestMgr has no such quest,
    /// which leaves the quest line empty.
    /// </summary>
    private void SetTaskInfo(int nQuestID, byte bStep)
    {
        this.m_txtQuestName.text = string.Empty;
        if (nQuestID < 0 || bStep <= 0)
        {
            RectTransform rtTitle = this.m_txtTitleName.GetComponent<RectTransform>();
        }
        else
        {
            this.m_txtTitleName.text = STR.Get("UI24033");
            JDictQuestInfo jDictQuestInfo;
            if (!QuestMgr.getInstance().m_dictQuest.TryGetValue((short)nQuestID, out jDictQuestInfo))
            {
                return;
            }
            int nPlace = 0;
            string questName = string.Empty;
            string questDesc = string.Empty;
            // nPlace is always 0 here; name and description come back through the ref parameters,
            // and only the name is shown.
            Info.GetQuestNameAndDesc(jDictQuestInfo, bStep, nPlace, ref questName, ref questDesc);
            // Wraps the name in a Unity rich-text colour tag.
            this.m_txtQuestName.text = "<color='#ffcc00'>" + questName + "</color>";
        }
    }

    /// <summary>
    /// Resolves child widgets by path, sets the default title and confirm label, and wires each
    /// button to its handler. Every setter uses these references, so this must run before any
    /// SetReward call.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        base.ShowConmonFrame(false);
        Smart.BeginSearch(this);
        this.m_rtBoard = Smart.CHILD<RectTransform>("obj_board");
        this.m_rtTopLine = Smart.CHILD<RectTransform>("obj_board/topLine");
        this.m_rtItemList = Smart.CHILD<RectTransform>("obj_board/list_item");
        this.m_rtItemListNew = base.transform.FindChild<RectTransform>("list_itemNew");
        this.m_txtTitleName = Smart.CHILD<Text>("obj_board/txt_titlename");
        this.m_txtQuestName = Smart.CHILD<Text>("obj_board/QuestName");
        this.m_btnClose = Smart.CHILD<Button>("Close");
        this.m_objConfirm = Smart.CHILD("obj_board/btn_confirm").gameObject;
        this.m_btnConfirm = Smart.CHILD<Button>("obj_board/btn_confirm/obj_comon_btn");
        this.m_txtBtnConfirm = Smart.CHILD<Text>("obj_board/btn_confirm/obj_comon_btn/txt_btn");
        this.m_objDoCancel = Smart.CHILD("obj_board/btn_do_cancel").gameObject;
        this.m_btnDoCancel = Smart.CHILD<Button>("obj_board/btn_do_cancel/obj_comon_btn");
        this.m_objDoConfirm = Smart.CHILD("obj_board/btn_do_confirm").gameObject;
        this.m_btnDoConfirm = Smart.CHILD<Button>("obj_board/btn_do_confirm/obj_comon_btn");
        this.m_wantedInfo = Smart.CHILD<AdA_WantedElt>("obj_board/wantedInfo");
        this.m_txtTitleName.text = STR.Get("UI0185");
        this.m_txtBtnConfirm.text = STR.Get("UI0003");
        this.m_btnConfirm.onClick.AddListener(delegate
        {
            this.OnClickBtnConfirm();
        });
        this.m_btnClose.onClick.AddListener(delegate
        {
            this.OnClickBtnClose();
        });
        this.m_btnDoCancel.onClick.AddListener(delegate
        {
            this.OnClickBtnDoCancel();
        });
        this.m_btnDoConfirm.onClick.AddListener(delegate
        {
            this.OnClickBtnDoConfirm();
        });
        // Tags the confirm object as "Close_" plus the runtime type name, so a subclass gets its
        // own tag.
        this.m_objConfirm.gameObject.AddComponent<TutorialTag>().SetTag("Close_" + base.GetType().ToString(), null);
    }

    /// <summary>
    /// The argument is a string key passed through STR.Get, not literal text.
    /// </summary>
    public void SetTitle(string title)
    {
        this.m_txtTitleName.text = STR.Get(title);
    }

    /// <summary>
    /// Unless re-confirmation is on, close_page is issued first; then the confirm callback and the
    /// close callback run, in that order, whichever of them are set.
    /// </summary>
    private void OnClickBtnClose()
    {
        if (!this.m_bCloseReConfirm)
        {
            base.ExcuteCommand("close_page");
        }
        if (this.ConfirmCallBack != null)
        {
            this.ConfirmCallBack();
        }
        if (this.CloseCallBack != null)
        {
            this.CloseCallBack();
        }
    }

    /// <summary>
    /// Closes and then runs the confirm callback; the close callback is not called on this path.
    /// </summary>
    private void OnClickBtnConfirm()
    {
        base.ExcuteCommand("close_page");
        if (this.ConfirmCallBack != null)
        {
            this.ConfirmCallBack();
        }
    }

    /// <summary>
    /// Does not close the page; the callback decides what happens next.
    /// </summary>
    private void OnClickBtnDoCancel()
    {
        if (this.DoCancelCallBack != null)
        {
            this.DoCancelCallBack();
        }
    }

    /// <summary>
    /// Closes the page before running the callback, like the plain confirm button.
    /// </summary>
    private void OnClickBtnDoConfirm()
    {
        base.ExcuteCommand("close_page");
        if (this.DoConfirmCallBack != null)
        {
            this.DoConfirmCallBack();
        }
    }

    /// <summary>
    /// Once this page starts, stops the unit level-up animation on the battle title page if one
    /// exists.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (null != PageBattleTitleNew.obj)
        {
            PageBattleTitleNew.obj.StopUnitLvUpAnimation();
        }
    }

    /// <summary>
    /// Clears the static reference only if it still points here, so a newer page is not lost. Also
    /// removes the daily-sign page when one exists, using Unity's object-to-bool check.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (PageMultipleReward.obj == this)
        {
            PageMultipleReward.obj = null;
        }
        if (PageDailySign.obj)
        {
            PageMgr.RemoveTop(PageDailySign.obj);
        }
    }

    /// <summary>
    /// Each enable makes this instance the static obj, replacing any earlier one.
    /// </summary>
    private void OnEnable()
    {
        PageMultipleReward.obj = this;
    }

    /// <summary>
    /// Shows up to six equipment items. With four or more, items split into a top row of ceil(n/2)
    /// at y=+70 and a bottom row of floor(n/2) at y=-70, and the board grows. For 5 items: top 3,
    /// bottom 2; top x offsets are -1, 0, 1 slot widths and bottom offsets come from -0.5 and 0.5.
    /// With three or fewer, one row sits at y=0, centred on zero.
    /// </summary>
    private IEnumerator ShowReward(List<UnitEquipItem> itemsList)
    {
        int botNum = 0;
        int rewardNum = Mathf.Min(PageMultipleReward.MAX_REWARD_COUNT, itemsList.Count);
        itemsList = itemsList.GetRange(0, rewardNum);
        float fListBoardHeight = 94f;
        if (rewardNum >= 4)
        {
            rewardNum = itemsList.Count / 2 + itemsList.Count % 2;
            botNum = itemsList.Count / 2;
            // Width is fixed at 567; height grows by 130 per full group of three, so 4 or 5 items
            // add 130 and 6 add 260.
            this.m_rtBoard.sizeDelta = new Vector2(567f, this.m_rtBoard.rect.height + (float)(itemsList.Count / 3) * 130f);
        }
        // Centring offset in slot widths: the leftmost slot sits at -(count-1)/2, e.g. -1 for
        // three slots, so they span -1..1.
        float fStartRate = (float)((rewardNum - 1) * -1) * 0.5f;
        float fStartRateBot = (float)((botNum - 1) * -1) * 0.5f;
        // Slots are created only once the inherited doStart flag turns true; the board resize
        // above happens at once.
        while (!this.doStart)
        {
            yield return null;
        }
        for (int i = 0; i < itemsList.Count; i++)
        {
            if (i >= PageMultipleReward.MAX_REWARD_COUNT)
            {
                break;
            }
            GameObject objSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + i.ToString();
            RectTransform objRt = (RectTransform)objSlot.transform;
            // Scales slots from a 150-unit base to a 94-unit row height, about 0.627.
            float scaleRate = fListBoardHeight / 150f;
            objSlot.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            RectTransform rtSlot = (RectTransform)objSlot.transform;
            // Spacing uses the slot's own rect width plus an 8-unit gap; rect size does not
            // include localScale.
            float width = rtSlot.rect.width + 8f;
            // In two-row mode indexes below rewardNum fill the top row and the rest the bottom
            // row; for six items, i = 3, 4, 5 give bottom offsets 0, 1, 2 added to -1.
            float posX = (botNum > 0) ? ((rewardNum > i) ? ((fStartRate + (float)(i % rewardNum)) * width) : ((fStartRateBot + (float)(i % botNum)) * width)) : ((fStartRate + (float)i) * width);
            float posY = (botNum > 0) ? ((rewardNum > i) ? 70f : -70f) : 0f;
            rtSlot.SetParent(this.m_rtItemList);
            // InitTransform runs after reparenting, and the position and scale set next come after
            // it, so they are the final values.
            JUtil.InitTransform(rtSlot);
            rtSlot.anchoredPosition = new Vector2(posX, posY);
            rtSlot.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            DynamicSlot dynamicSlot = rtSlot.GetComponent<DynamicSlot>();
            UnitEquipItem item = itemsList[i];
            UnitEquipItem unitEquipItem = item;
            // A null entry still gets a slot and its effect, but no content or tooltip.
            if (unitEquipItem != null)
            {
                dynamicSlot.SetNewUnitEquipItem(unitEquipItem);
                TooltipCreator.Add(dynamicSlot, false);
            }
            dynamicSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            dynamicSlot.SetBtnEnable(false);
            dynamicSlot.AddEffect("RewardIcon", "Reward", false, 1f);
            // Staggers slot appearance by 0.1 seconds each.
            yield return new WaitForSeconds(0.1f);
        }
        yield break;
    }

    /// <summary>
    /// Same layout as the equipment overload. Only items of type 8 are converted to equipment data
    /// through the gem bag and shown; other items leave the slot without content, and no tooltip is
    /// added here.
    /// </summary>
    private IEnumerator ShowReward(List<SingleItemDetail> itemsList)
    {
        int botNum = 0;
        int rewardNum = Mathf.Min(PageMultipleReward.MAX_REWARD_COUNT, itemsList.Count);
        itemsList = itemsList.GetRange(0, rewardNum);
        float fListBoardHeight = 94f;
        if (rewardNum >= 4)
        {
            rewardNum = itemsList.Count / 2 + itemsList.Count % 2;
            botNum = itemsList.Count / 2;
            this.m_rtBoard.sizeDelta = new Vector2(567f, this.m_rtBoard.rect.height + (float)(itemsList.Count / 3) * 130f);
        }
        float fStartRate = (float)((rewardNum - 1) * -1) * 0.5f;
        float fStartRateBot = (float)((botNum - 1) * -1) * 0.5f;
        while (!this.doStart)
        {
            yield return null;
        }
        for (int i = 0; i < itemsList.Count; i++)
        {
            if (i >= PageMultipleReward.MAX_REWARD_COUNT)
            {
                break;
            }
            GameObject objSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + i.ToString();
            RectTransform objRt = (RectTransform)objSlot.transform;
            float scaleRate = fListBoardHeight / 150f;
            objSlot.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            RectTransform rtSlot = (RectTransform)objSlot.transform;
            float width = rtSlot.rect.width + 8f;
            float posX = (botNum > 0) ? ((rewardNum > i) ? ((fStartRate + (float)(i % rewardNum)) * width) : ((fStartRateBot + (float)(i % botNum)) * width)) : ((fStartRate + (float)i) * width);
            float posY = (botNum > 0) ? ((rewardNum > i) ? 70f : -70f) : 0f;
            rtSlot.SetParent(this.m_rtItemList);
            JUtil.InitTransform(rtSlot);
            rtSlot.anchoredPosition = new Vector2(posX, posY);
            rtSlot.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            DynamicSlot dynamicSlot = rtSlot.GetComponent<DynamicSlot>();
            SingleItemDetail item = itemsList[i];
            if (item.ItemType == 8)
            {
                UnitEquipItem unitEquipItem = Info.jGemBag.SetSingleItemDetailToEquipInfo(item);
                if (unitEquipItem != null)
                {
                    dynamicSlot.SetNewUnitEquipItem(unitEquipItem);
                }
            }
            dynamicSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            dynamicSlot.SetBtnEnable(false);
            dynamicSlot.AddEffect("RewardIcon", "Reward", false, 1f);
            yield return new WaitForSeconds(0.1f);
        }
        yield break;
    }

    /// <summary>
    /// Same layout for reward records, plus a second phase. Indexes listed in existUnitRewardIdxs
    /// are first drawn as type 1; after all slots appear and a one-second pause, each is switched
    /// to type 2, redrawn and given the UpgradeIcon effect, 0.25 seconds apart. The type changes
    /// are made on the JRewardInfo objects themselves, which GetRange shares with the caller's
    /// list.
    /// </summary>
    private IEnumerator ShowReward(List<JClass.JRewardInfo> listReward, List<int> existUnitRewardIdxs = null, Dictionary<int, byte> unitStar = null)
    {
        if (existUnitRewardIdxs == null)
        {
            existUnitRewardIdxs = new List<int>();
        }
        if (unitStar == null)
        {
            unitStar = new Dictionary<int, byte>();
        }
        int botNum = 0;
        int rewardNum = Mathf.Min(PageMultipleReward.MAX_REWARD_COUNT, listReward.Count);
        // GetRange keeps positions 0..5, so indexes recorded by SetReward(JDropInfo) still match.
        listReward = listReward.GetRange(0, rewardNum);
        float fListBoardHeight = 94f;
        if (rewardNum >= 4)
        {
            rewardNum = listReward.Count / 2 + listReward.Count % 2;
            botNum = listReward.Count / 2;
            this.m_rtBoard.sizeDelta = new Vector2(567f, this.m_rtBoard.rect.height + (float)(listReward.Count / 3) * 130f);
        }
        float fStartRate = (float)((rewardNum - 1) * -1) * 0.5f;
        float fStartRateBot = (float)((botNum - 1) * -1) * 0.5f;
        while (!this.doStart)
        {
            yield return null;
        }
        List<KeyValuePair<int, DynamicSlot>> unit_to_piece = new List<KeyValuePair<int, DynamicSlot>>();
        for (int i = 0; i < listReward.Count; i++)
        {
            if (i >= PageMultipleReward.MAX_REWARD_COUNT)
            {
                break;
            }
            GameObject objSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + i.ToString();
            RectTransform objRt = (RectTransform)objSlot.transform;
            float scaleRate = fListBoardHeight / 150f;
            objSlot.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            RectTransform rtSlot = (RectTransform)objSlot.transform;
            float width = rtSlot.rect.width + 8f;
            float posX = (botNum > 0) ? ((rewardNum > i) ? ((fStartRate + (float)(i % rewardNum)) * width) : ((fStartRateBot + (float)(i % botNum)) * width)) : ((fStartRate + (float)i) * width);
            float posY = (botNum > 0) ? ((rewardNum > i) ? 70f : -70f) : 0f;
            rtSlot.SetParent(this.m_rtItemList);
            JUtil.InitTransform(rtSlot);
            rtSlot.anchoredPosition = new Vector2(posX, posY);
            rtSlot.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            DynamicSlot dynamicSlot = rtSlot.GetComponent<DynamicSlot>();
            JClass.JRewardInfo jRewardInfo = listReward[i];
            // Forced to type 1 before SetRewardInfo so the slot first shows the unit; the pair
            // remembers which slot to redraw later.
            if (existUnitRewardIdxs.Contains(i))
            {
                unit_to_piece.Add(new KeyValuePair<int, DynamicSlot>(i, dynamicSlot));
                jRewardInfo.m_byRewardType = 1;
            }
            dynamicSlot.SetRewardInfo(jRewardInfo, false);
            // Grades in unitStar are keyed by the same positions as the list.
            if (unitStar.ContainsKey(i))
            {
                dynamicSlot.SetGradeStarEx(unitStar[i], GradeStar.eSort.Center);
            }
            // Types 3 and 4 get the need-item alarm marker for their reward id.
            if (jRewardInfo.m_byRewardType == 3 || jRewardInfo.m_byRewardType == 4)
            {
                dynamicSlot.AddNeedItemAlarmIcon((int)jRewardInfo.m_sRewardID, 40f);
            }
            dynamicSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            dynamicSlot.SetBtnEnable(false);
            dynamicSlot.AddEffect("RewardIcon", "Reward", false, 1f);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        foreach (KeyValuePair<int, DynamicSlot> pair in unit_to_piece)
        {
            // Sets type 2 on the shared record before redrawing the same slot with it.
            listReward[pair.Key].m_byRewardType = 2;
            pair.Value.SetRewardInfo(listReward[pair.Key], false);
            pair.Value.AddEffect("UpgradeIcon", "Reward", false, 1f);
            yield return new WaitForSeconds(0.25f);
        }
        yield break;
    }

    /// <summary>
    /// Grid layout for more than six rewards, with no cap: three columns under the separate grid
    /// container, and the board is not resized. Slot i goes to column i % 3 and row i / 3; for i =
    /// 4 that is column 1, row 1, so x = width + 8 and y = -0.8 * height. The type 1 to type 2
    /// phase works as in ShowReward.
    /// </summary>
    private IEnumerator ShowRewardNew(List<JClass.JRewardInfo> listReward, List<int> existUnitRewardIdxs = null, Dictionary<int, byte> unitStar = null)
    {
        if (existUnitRewardIdxs == null)
        {
            existUnitRewardIdxs = new List<int>();
        }
        if (unitStar == null)
        {
            unitStar = new Dictionary<int, byte>();
        }
        float fListBoardHeight = 94f;
        while (!this.doStart)
        {
            yield return null;
        }
        List<KeyValuePair<int, DynamicSlot>> unit_to_piece = new List<KeyValuePair<int, DynamicSlot>>();
        for (int i = 0; i < listReward.Count; i++)
        {
            int index = i + 1;
            GameObject objSlot = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            objSlot.name = "Reward_" + i.ToString();
            float scaleRate = fListBoardHeight / 150f;
            objSlot.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            RectTransform rtSlot = (RectTransform)objSlot.transform;
            int column = (index - 1) % 3;
            Vector2 anchoredPosition = default(Vector2);
            anchoredPosition.x = rtSlot.rect.width * (float)column + 8f;
            // Rows step down by 80% of the slot height; integer division already floors the row
            // number.
            anchoredPosition.y = -(rtSlot.rect.height * 0.8f) * Mathf.Floor((float)((index - 1) / 3));
            rtSlot.SetParent(this.m_rtItemListNew);
            JUtil.InitTransform(rtSlot);
            rtSlot.anchoredPosition = anchoredPosition;
            rtSlot.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            DynamicSlot dynamicSlot = rtSlot.GetComponent<DynamicSlot>();
            JClass.JRewardInfo jRewardInfo = listReward[i];
            if (existUnitRewardIdxs.Contains(i))
            {
                unit_to_piece.Add(new KeyValuePair<int, DynamicSlot>(i, dynamicSlot));
                jRewardInfo.m_byRewardType = 1;
            }
            dynamicSlot.SetRewardInfo(jRewardInfo, false);
            if (unitStar.ContainsKey(i))
            {
                dynamicSlot.SetGradeStarEx(unitStar[i], GradeStar.eSort.Center);
            }
            if (jRewardInfo.m_byRewardType == 3 || jRewardInfo.m_byRewardType == 4)
            {
                dynamicSlot.AddNeedItemAlarmIcon((int)jRewardInfo.m_sRewardID, 40f);
            }
            dynamicSlot.slotType = DynamicSlot.ESlotType.RewardShow;
            dynamicSlot.SetBtnEnable(false);
            // Only the first row of three gets the RewardIcon effect.
            if (i < 3)
            {
                dynamicSlot.AddEffect("RewardIcon", "Reward", false, 1f);
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        foreach (KeyValuePair<int, DynamicSlot> pair in unit_to_piece)
        {
            listReward[pair.Key].m_byRewardType = 2;
            pair.Value.SetRewardInfo(listReward[pair.Key], false);
            pair.Value.AddEffect("UpgradeIcon", "Reward", false, 1f);
            yield return new WaitForSeconds(0.25f);
        }
        yield break;
    }
}
