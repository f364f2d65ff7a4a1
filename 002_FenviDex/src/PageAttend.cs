/*
 * Shows the current month's attendance calendar, with up to 28 reward slots in rows of eight, and
 * marks the days already claimed. SetItemInfo builds the slots from the Attend_Info_config entries
 * for the month and highlights today through CheckTodayAttend. It also shows the featured hero
 * with its chip count and sets up the attend button. Claiming calls Attend_REQ, and AttendNewDay
 * re-marks the slots from the updated m_byAttendDay. The static obj is set in OnEnable and cleared
 * in OnDestroy.
 */
using FastBuf;
using JClass;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageAttend : PageTiny
{
    /// <summary>
    /// Spacing between slots in both directions; the same value also appears as a literal in
    /// SetItemInfo.
    /// </summary>
    private const float GAP = 103.5f;

    private const int NUM_OF_DAYS = 28;

    public static PageAttend obj;

    /// <summary>
    /// Slots keyed by 0-based day index, with day 1 at key 0.
    /// </summary>
    private Dictionary<byte, AttendSlot> m_dictAttendSlot = new Dictionary<byte, AttendSlot>();
    private Image m_imgUnit;
    private Text m_txtStaticInfo;
    private Text m_txtUnitName;
    private Text m_textDec;

    private Transform transItemInfo;
    private int ownedHeroChipsNum;
    private int totoalHeroChipsNum;
    private Button btnAttend;
    private Text textBtnAttend;

    /// <summary>
    /// Every slot whose index is below m_byAttendDay is marked attended before today's highlight is
    /// redone.
    /// </summary>
    public void AttendNewDay()
    {
        AttendSlot attendSlot;
        for (int i = 0; i < m_dictAttendSlot.Count; i++)
        {
            if (m_dictAttendSlot.TryGetValue((byte)i, out attendSlot) && i < Info.jAccountInfo.m_jAttendinfo.m_byAttendDay)
            {
                attendSlot.HaveAttended();
            }
        }
        CheckTodayAttend();
    }

    /// <summary>
    /// If today's reward is taken, m_byAttendDay already counts today, so today is index
    /// m_byAttendDay-1; otherwise index m_byAttendDay is the next day to claim. For example, a day
    /// count of 5 gives slot 4 or slot 5. A day count of 0 with the reward taken wraps the byte to
    /// 255, so no slot is highlighted.
    /// </summary>
    public void CheckTodayAttend()
    {
        AttendSlot attendSlot;
        if (Info.jAccountInfo.m_jAttendinfo.m_bIsReward)
        {
            if (m_dictAttendSlot.TryGetValue((byte)(Info.jAccountInfo.m_jAttendinfo.m_byAttendDay - 1), out attendSlot))
            {
                attendSlot.TodaysAttend();
            }
        }
        else if (m_dictAttendSlot.TryGetValue(Info.jAccountInfo.m_jAttendinfo.m_byAttendDay, out attendSlot))
        {
            attendSlot.TodaysAttend();
        }
        m_txtStaticInfo.text = STR.Get("UI0468", Info.jAccountInfo.m_jAttendinfo.m_byAttendDay.ToString());
    }

    /// <summary>
    /// Returns false only for the slot that is still waiting to be claimed today.
    /// </summary>
    private bool IsAddSlotTip(int index)
    {
        bool result = true;
        if (!Info.jAccountInfo.m_jAttendinfo.m_bIsReward)
        {
            result = (Info.jAccountInfo.m_jAttendinfo.m_byAttendDay != index);
        }
        return result;
    }

    public void OnAttend()
    {
        FenviDex.JNetClient.Obj.Attend_REQ();
    }

    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI21462", Info.jAccountInfo.m_jAttendinfo.m_sMonth.ToString()), "default", null, false, true);
        Smart.BeginSearch(this);
        Smart.IN("Board");
        transItemInfo = Smart.CHILD("ItemList/Slot").transform;
        m_imgUnit = Smart.CHILD<Image>("ItemList/Unit/ScrollRect/Image");
        m_txtUnitName = Smart.CHILD<Text>("ItemList/Unit/Name/Text");
        m_textDec = Smart.CHILD<Text>("ItemList/Unit/Name/Desc");
        m_txtStaticInfo = Smart.CHILD("StaticInfo2").GetComponent<Text>();

        btnAttend = Smart.CHILD("BtnAttend").GetComponent<Button>();
        textBtnAttend = Smart.CHILD("BtnAttend/Text").GetComponent<Text>();
        Smart.OUT();
        SetItemInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void AddAttendCallBack(AttendSlot slot)
    {
        if (null != slot)
        {
            // Claiming is allowed only while today's reward is not taken and the next 0-based
            // index is at most 27, the last of the 28 days.
            bool canClaimToday = !Info.jAccountInfo.m_jAttendinfo.m_bIsReward && Info.jAccountInfo.m_jAttendinfo.m_byAttendDay <= 27;
            DynamicSlot dySlot = slot.GetDySlot();
            dySlot.SetBtnEnable(canClaimToday);
            if (canClaimToday)
            {
                Button component = (dySlot).gameObject.GetComponent<Button>();
                // Each call adds another listener to the slot's button.
                component.onClick.AddListener(delegate
                {
                    OnAttendCallBack(dySlot);
                });
            }
        }
    }

    private void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// Only configs whose Month matches the account's m_sMonth are used, taken in list order. Slots
    /// start at y=-51.75, half the gap, and each group of eight moves down 103.5. For example, b=9
    /// is placed at x = 103.5 × 1 + 42 = 145.5 and y = -155.25. A month with fewer than 28 configs
    /// stops early.
    /// </summary>
    private void SetItemInfo()
    {
        short featuredHeroId = 0;
        totoalHeroChipsNum = 0;
        ownedHeroChipsNum = 0;
        m_dictAttendSlot.Clear();
        float rowY = -51.75f;
        List<Attend_Info_config> list = new List<Attend_Info_config>();
        ArrayList allAttendConfigs = ConfigMgr.getInstance().getList<Attend_Info_config>();
        for (int i = 0; i < allAttendConfigs.Count; i++)
        {
            Attend_Info_config attend_Info_config = allAttendConfigs[i] as Attend_Info_config;
            if (Info.jAccountInfo.m_jAttendinfo.m_sMonth == attend_Info_config.Month)
            {
                list.Add(attend_Info_config);
            }
        }
        for (byte b = 0; b < 28; b++)
        {
            if (b > 0 && b % 8 == 0)
            {
                rowY -= 103.5f;
            }
            if (b >= list.Count)
            {
                break;
            }
            Attend_Info_config dayConfig = list[(int)b];
            if (dayConfig != null)
            {
                int slotRewardId = dayConfig.RewardID;
                // Type-2 rewards show a hero: the config's RewardID is used unless m_sAttendHero
                // is set, meaning not -1. Each type-2 day adds to the total chip count.
                if (dayConfig.RewardType == 2)
                {
                    featuredHeroId = (short)dayConfig.RewardID;
                    if (Info.jAccountInfo.m_jAttendinfo.m_sAttendHero != -1)
                    {
                        featuredHeroId = Info.jAccountInfo.m_jAttendinfo.m_sAttendHero;
                    }
                    slotRewardId = (int)featuredHeroId;
                    totoalHeroChipsNum++;
                }
                AttendSlot attendSlot;
                if (!m_dictAttendSlot.TryGetValue(b, out attendSlot))
                {
                    GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AttendSlot"));
                    gameObject.name = "Item_" + b.ToString();
                    RectTransform rectTransform = (RectTransform)gameObject.transform;
                    rectTransform.SetParent(transItemInfo);
                    UtilSys.JUtil.InitTransform(rectTransform);
                    rectTransform.anchoredPosition = new Vector2(103.5f * (float)(b % 8) + 42f, rowY);
                    attendSlot = gameObject.GetComponent<AttendSlot>();
                    attendSlot.SetSlot(dayConfig, slotRewardId, true);
                    m_dictAttendSlot.Add(b, attendSlot);
                }
                else
                {
                    attendSlot.SetSlot(dayConfig, slotRewardId, true);
                }
                // Days already attended are marked, and the type-2 ones among them add to the
                // owned count.
                if (b < Info.jAccountInfo.m_jAttendinfo.m_byAttendDay)
                {
                    if (dayConfig.RewardType == 2)
                    {
                        ownedHeroChipsNum++;
                    }
                    attendSlot.HaveAttended();
                }
            }
        }
        CheckTodayAttend();

        // If the month has no type-2 reward, featuredHeroId stays 0 and entry 0 is looked up.
        TalkBoxUnit_config byEntry = ConfigMgr.getInstance().getByEntry<TalkBoxUnit_config>((short)featuredHeroId);
        // The sprite name is the hero's Icon with the whole-body icon suffix added.
        ContainerSys.TexContainer.single.SetSprite(byEntry.Icon + "_F_WholeBody_NewIcon", this.m_imgUnit);
        this.m_txtUnitName.text = STR.Get(byEntry.Name);
        // Shows the text as owned over total, for example 2 of 4 type-2 days claimed.
        this.m_textDec.text = STR.Get("UI21461") + STR.Get("UI0209", this.ownedHeroChipsNum.ToString(), this.totoalHeroChipsNum.ToString());

        SetAddendBtn();
    }

    private void OnAttendCallBack(DynamicSlot slot)
    {
        if (null != slot)
        {
            // The slot is disabled before the request is sent, so further clicks on it do nothing.
            slot.SetBtnEnable(false);
            OnAttend();
        }
    }

    /// <summary>
    /// The label switches to UI0453 once today's reward is taken or the day count passes 28. The
    /// button is disabled only when the reward is taken, and a new grey material is made on each
    /// call whenever UI0453 shows.
    /// </summary>
    private void SetAddendBtn()
    {
        this.textBtnAttend.text = ((Info.jAccountInfo.m_jAttendinfo.m_bIsReward || Info.jAccountInfo.m_jAttendinfo.m_byAttendDay > NUM_OF_DAYS) ? STR.Get("UI0453") : STR.Get("UI0452"));
        this.btnAttend.enabled = !Info.jAccountInfo.m_jAttendinfo.m_bIsReward;
        this.btnAttend.GetComponent<Image>().material = (Info.jAccountInfo.m_jAttendinfo.m_bIsReward || Info.jAccountInfo.m_jAttendinfo.m_byAttendDay > NUM_OF_DAYS) ? new Material(Bundle.single.UiGreyShader) : null;
    }
}
