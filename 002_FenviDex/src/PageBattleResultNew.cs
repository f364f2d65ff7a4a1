using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using JClass;
using UtilSys;

/// <summary>
/// Result popup of a dungeon, labyrinth or experience-boss fight: win or loss, the stars, the
/// account experience and gold gained, the experience each fighting unit gained and the dropped
/// rewards. It is filled before the account values are updated, so gains are worked out against
/// the values the account still holds. The confirm button leaves the battle the way the dungeon
/// type asks.
/// </summary>
public class PageBattleResultNew : PageTiny
{
    /// <summary>
    /// Set while the popup is open; PageMgr checks it to show a pending level-up over the result.
    /// </summary>
    public static PageBattleResultNew obj = null;

    const int MAX_STAR = 3;
    const int MAX_UNIT = 5;

    GameObject m_objWin;
    GameObject m_objLose;
    GameObject[] m_objStars = new GameObject[MAX_STAR];
    Text m_txtExp;
    Text m_txtLevel;
    Image m_imgExpBar;
    Text m_txtGold;
    RectTransform m_rtReward;
    GameObject m_objRewardEmpty;
    DynamicSlot[] m_slotUnits = new DynamicSlot[MAX_UNIT];
    Text[] m_txtUnitExps = new Text[MAX_UNIT];
    Button m_btnOk;

    /// <summary>
    /// The account experience gained is expInfo's AccountAddExp; nSweepCubic is the cubic a sweep
    /// item gave (the dungeon reply's last field), not shown here. bGoldIsTotal tells that nGold is the account's new gold total, so
    /// the gain shown is its difference from the gold the account still holds (1500 - 1200 shows
    /// 300); otherwise nGold is shown as it is. expInfo gives the level bar after the fight.
    /// dicUnitExp holds each unit's new total experience by unit UID.
    /// </summary>
    public void InitData(bool isWin, byte byStar, JAccountExpGogiInfo expInfo, int nSweepCubic, int nGold, JDropInfo jDrop, Dictionary<long, int> dicUnitExp, bool bGoldIsTotal)
    {
        m_objWin.SetActive(isWin);
        m_objLose.SetActive(!isWin);
        for (int i = 0; i < MAX_STAR; i++)
        {
            // A loss shows no star whatever the server sends.
            m_objStars[i].SetActive(isWin && i < byStar);
        }

        m_txtExp.text = Mathf.Max(0, expInfo.AccountAddExp).ToString();
        int nCurExp;
        int nCurMaxExp;
        float rate = Info.GetAccountExpRatio(expInfo.m_nAccountExp, out nCurExp, out nCurMaxExp);
        m_txtLevel.text = ConfigMgrHelper.GetAccountLv(expInfo.m_nAccountExp).ToString();
        m_imgExpBar.fillAmount = Mathf.Clamp(rate, 0f, 1f);

        int nGainGold = bGoldIsTotal ? nGold - Info.jAccountInfo.m_nGold : nGold;
        // Gold is only credited on a win, so a loss shows no gain.
        m_txtGold.text = (isWin ? Mathf.Max(0, nGainGold) : 0).ToString();

        SetUnitExp(isWin ? dicUnitExp : null);

        List<JRewardInfo> rewards = new List<JRewardInfo>();
        if (isWin && jDrop != null)
        {
            rewards = CommonFun.GetJRewardListByDropInfoOrJMoneyInfos(jDrop);
        }
        m_objRewardEmpty.SetActive(rewards.Count == 0);
        FillRewardSlots(m_rtReward, rewards);
    }

    /// <summary>
    /// Lays the rewards out in one centred row of scaled DynamicSlots under parent, replacing what
    /// was there. Shared with the other result popups.
    /// </summary>
    public static void FillRewardSlots(RectTransform parent, List<JRewardInfo> rewards)
    {
        PageMgr.ClearScroll(parent);
        const float SCALE_RATE = 0.6f;
        const float SLOT_SIZE = 150f;
        const float GAP = 8f;
        float step = SLOT_SIZE * SCALE_RATE + GAP;
        // Centres the row: 3 slots sit at -step, 0 and step.
        float startX = -0.5f * step * (rewards.Count - 1);
        for (int i = 0; i < rewards.Count; i++)
        {
            GameObject item = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            item.name = "Reward_" + i.ToString("00");
            RectTransform trans = (RectTransform)item.transform;
            trans.SetParent(parent);
            JUtil.InitTransform(trans);
            trans.localScale = new Vector3(SCALE_RATE, SCALE_RATE, SCALE_RATE);
            trans.anchoredPosition = new Vector2(startX + step * i, 0f);

            DynamicSlot slot = item.GetComponent<DynamicSlot>();
            slot.SetRewardInfo(rewards[i], false);
            slot.SetBtnEnable(false);
            TooltipCreator.Add(slot, false);
        }
    }

    void SetUnitExp(Dictionary<long, int> dicUnitExp)
    {
        int idx = 0;
        if (dicUnitExp != null)
        {
            foreach (KeyValuePair<long, int> pair in dicUnitExp)
            {
                if (idx >= MAX_UNIT)
                {
                    break;
                }
                JUnitInfo unit;
                if (!Info.jAccountInfo.m_dictUnit.TryGetValue(pair.Key, out unit))
                {
                    continue;
                }
                m_slotUnits[idx].gameObject.SetActive(true);
                m_slotUnits[idx].SetUnitUID(pair.Key);
                m_slotUnits[idx].SetBtnEnable(false);
                // The reply carries the new total; the unit still holds the old one.
                m_txtUnitExps[idx].text = "+" + Mathf.Max(0, pair.Value - (int)unit.m_nUnitExp).ToString();
                idx++;
            }
        }
        for (; idx < MAX_UNIT; idx++)
        {
            m_slotUnits[idx].gameObject.SetActive(false);
        }
    }

    void OnClickOk()
    {
        PageMgr.RemoveTop(this);
        if (World.single == null)
        {
            return;
        }
        switch (World.single.curDunType)
        {
            // These dungeons leave through World.Restart, which reopens the page they came from.
            case JDict.EDunType.eDunNomal:
            case JDict.EDunType.eDunElite:
            case JDict.EDunType.eDunLabyrinth:
                World.single.Restart();
                break;
            // The others (the experience boss, the new labyrinth) go back to the previous scene.
            default:
                PageMgr.obj.ExcuteCommand("back_scene");
                break;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_objWin = Smart.CHILD("Win").gameObject;
        m_objLose = Smart.CHILD("Lose").gameObject;
        for (int i = 0; i < MAX_STAR; i++)
        {
            m_objStars[i] = Smart.CHILD("Stars/Star" + (i + 1).ToString()).gameObject;
        }
        m_txtExp = Smart.CHILD<Text>("Exp/Value");
        m_txtLevel = Smart.CHILD<Text>("Exp/Level");
        m_imgExpBar = Smart.CHILD<Image>("Exp/Bar");
        m_txtGold = Smart.CHILD<Text>("Gold/Value");
        m_rtReward = Smart.CHILD<RectTransform>("Reward/List");
        m_objRewardEmpty = Smart.CHILD("Reward/Empty").gameObject;
        for (int i = 0; i < MAX_UNIT; i++)
        {
            m_slotUnits[i] = Smart.CHILD<DynamicSlot>("Units/Unit" + (i + 1).ToString());
            m_txtUnitExps[i] = Smart.CHILD<Text>("Units/Unit" + (i + 1).ToString() + "/Exp");
        }
        m_btnOk = Smart.CHILD<Button>("BtnOk");
        Smart.OUT();

        m_btnOk.onClick.AddListener(() => { OnClickOk(); });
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
