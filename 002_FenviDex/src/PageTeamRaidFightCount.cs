using System.Collections.Generic;
using JClass;
using JDict;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team raid reward cards after a victory. The cards already won (Info.listTeamRaidRandomBoxInfo)
/// show face up; each other card can be turned for a price (set on the page's layout), which asks
/// the server for one more random award. AccountLevelUp opens the level-up popup over this page.
/// </summary>
public class PageTeamRaidFightCount : PageMgr
{
    public static PageTeamRaidFightCount obj = null;

    public bool AccountLevelUp = false;

    /// <summary>Price of turning one more card, and the money it is paid in.</summary>
    public int turnCardCost = 50;
    public int turnCardMoneyType = (int)EMoneyType.eCubic;

    private List<RewardCardElt> m_cards = new List<RewardCardElt>();
    private int m_nTurningIndex = -1;
    private obj_personal_weapon_info m_weaponInfo;

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        Transform trCards = transform.Find("Cards");
        if (trCards != null)
        {
            for (int i = 0; i < trCards.childCount; ++i)
            {
                RewardCardElt card = trCards.GetChild(i).GetComponent<RewardCardElt>();
                if (card != null)
                {
                    card.CardIndex = m_cards.Count;
                    m_cards.Add(card);
                }
            }
        }
        m_weaponInfo = GetComponentInChildren<obj_personal_weapon_info>(true);
        if (m_weaponInfo != null)
        {
            m_weaponInfo.gameObject.SetActive(false);
        }
    }

    protected override void Start()
    {
        base.Start();
        List<JResultRandomBoxInfo> won = Info.listTeamRaidRandomBoxInfo;
        for (int i = 0; i < m_cards.Count; ++i)
        {
            m_cards[i].SetRewardInfo(won != null && i < won.Count ? won[i] : null);
        }
        RefreshCost();
        if (AccountLevelUp)
        {
            PageMgr.Add("PopupLevelUp");
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void RefreshCost()
    {
        foreach (RewardCardElt card in m_cards)
        {
            card.SetCost(turnCardCost, turnCardMoneyType);
        }
    }

    private int OpenedCount()
    {
        int n = 0;
        foreach (RewardCardElt card in m_cards)
        {
            if (card.Opened)
            {
                ++n;
            }
        }
        return n;
    }

    /// <summary>
    /// Turning a closed card: a free card asks the server at once, a priced one after the
    /// player confirms the price (the message box sends the request).
    /// </summary>
    public void TurnCardReq(int nCardIndex, int nCost, int nMoneyType)
    {
        if (nCardIndex < 0 || nCardIndex >= m_cards.Count || m_cards[nCardIndex].Opened)
        {
            return;
        }
        m_nTurningIndex = nCardIndex;
        int nRandTimes = OpenedCount();
        if (nCost <= 0)
        {
            FenviDex.JNetClient.Obj.TeamBossGetRandomAward_REQ(PageTeamRaid.SelectDunID, nRandTimes);
            return;
        }
        PageMsgBox box = PageMgr.AddMsgBox();
        box.SetConfirm(nCost.ToString() + " " + MoneyInfo.GetTypeName((EMoneyType)nMoneyType),
            "finish_get_turn_card_reward," + PageTeamRaid.SelectDunID + "," + nRandTimes);
    }

    /// <summary>
    /// The server's award goes face up on the card being turned and joins the won list.
    /// </summary>
    public void TurnCardSucceed(TeamBossGetRandomAward_S2C msg)
    {
        if (m_nTurningIndex < 0 || m_nTurningIndex >= m_cards.Count)
        {
            return;
        }
        JResultRandomBoxInfo info = new JResultRandomBoxInfo();
        if (msg.Item != null && msg.Item.ConfigId > 0)
        {
            info.m_byRewardType = (byte)ERandomBoxRewardType.eConsumeItem;
            info.m_sRewardID = msg.Item.ConfigId;
            info.m_nCount = msg.Item.Num;
        }
        else if (msg.MoneyInfo != null)
        {
            info.m_byRewardType = msg.MoneyInfo.m_byRewardType;
            info.m_nCount = msg.MoneyInfo.m_nRewardValue;
        }
        info.Index = m_nTurningIndex;

        if (Info.listTeamRaidRandomBoxInfo == null)
        {
            Info.listTeamRaidRandomBoxInfo = new List<JResultRandomBoxInfo>();
        }
        Info.listTeamRaidRandomBoxInfo.Add(info);
        m_cards[m_nTurningIndex].SetRewardInfo(info, true);
        m_nTurningIndex = -1;
        RefreshCost();
    }

    public void ShowEffectPanel(PersonalEquip pe)
    {
        if (m_weaponInfo == null || pe == null)
        {
            return;
        }
        m_weaponInfo.gameObject.SetActive(true);
        m_weaponInfo.ShowEffectPanel(pe);
    }
}
