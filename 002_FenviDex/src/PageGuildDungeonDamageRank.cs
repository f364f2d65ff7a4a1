using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using FastBuf;
using UtilSys;

/// <summary>
/// Guild dungeon damage ranking: the guild members' damage from the last top-list reply
/// (Info.listGuildDunTopInfo), the account's own damage and rank, and a second tab with the rank
/// rewards of DamageBonus_config.
/// </summary>
public class PageGuildDungeonDamageRank : Page
{
    public static PageGuildDungeonDamageRank obj = null;

    Toggle m_togRank;
    Toggle m_togReward;
    GameObject m_objRank;
    GameObject m_objReward;
    RectTransform m_rtRankList;
    RectTransform m_rtRewardList;
    GameObject m_objEmpty;
    Text m_txtMyDamage;
    Text m_txtMyRank;

    /// <summary>
    /// Rebuilds the damage rows from Info.listGuildDunTopInfo, in the order the server sent them.
    /// </summary>
    public void SetDamageRankList()
    {
        List<GuildMapTopInfo> list = Info.listGuildDunTopInfo;
        long totalDamage = 0;
        foreach (GuildMapTopInfo info in list)
        {
            totalDamage += info.HurtValue;
        }

        PageMgr.ClearScroll(m_rtRankList);
        float fHeight = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            RectTransform rt = AddRow("GuildDunDamageElt", m_rtRankList, i, ref fHeight);
            rt.GetComponent<GuildDunDamageElt>().SetRankInfo(list[i], totalDamage, i);
        }
        m_rtRankList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fHeight);
        m_objEmpty.SetActive(list.Count == 0);

        m_txtMyDamage.text = Info.GuildDunDamageValue.ToString();
        // A rank of 0 or below means the account has no damage on the list yet.
        m_txtMyRank.text = Info.GuildDunCurrentRank > 0 ? Info.GuildDunCurrentRank.ToString() : "-";
    }

    void SetRewardList()
    {
        PageMgr.ClearScroll(m_rtRewardList);
        ArrayList configs = ConfigMgr.getInstance().getList<DamageBonus_config>();
        float fHeight = 0f;
        for (int i = 0; i < configs.Count; i++)
        {
            RectTransform rt = AddRow("GuildDunRankRewardElt", m_rtRewardList, i, ref fHeight);
            rt.GetComponent<GuildDunRankRewardElt>().SetRewardConfig(configs[i] as DamageBonus_config);
        }
        m_rtRewardList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fHeight);
    }

    /// <summary>
    /// Adds row idx of the named prefab under parent, stacked down from the top; fHeight becomes
    /// the height the rows take.
    /// </summary>
    RectTransform AddRow(string prefab, RectTransform parent, int idx, ref float fHeight)
    {
        GameObject go = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(prefab));
        go.name = prefab + "_" + idx;
        RectTransform rt = (RectTransform)go.transform;
        rt.SetParent(parent);
        JUtil.InitTransform(rt);
        rt.anchorMin = new Vector2(0.5f, 1f);
        rt.anchorMax = new Vector2(0.5f, 1f);
        rt.anchoredPosition = new Vector2(0f, -rt.rect.height / 2f - rt.rect.height * idx);
        fHeight = rt.rect.height * (idx + 1);
        return rt;
    }

    void ShowTab(bool bRank)
    {
        m_objRank.SetActive(bRank);
        m_objReward.SetActive(!bRank);
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_togRank = Smart.CHILD<Toggle>("TabGroup/TabRank");
        m_togReward = Smart.CHILD<Toggle>("TabGroup/TabReward");
        m_objRank = Smart.CHILD("Rank").gameObject;
        m_objReward = Smart.CHILD("Reward").gameObject;
        m_rtRankList = Smart.CHILD<RectTransform>("Rank/RankList/Content");
        m_rtRewardList = Smart.CHILD<RectTransform>("Reward/RewardList/Content");
        m_objEmpty = Smart.CHILD("Rank/Empty").gameObject;
        m_txtMyDamage = Smart.CHILD<Text>("Rank/MyInfo/Damage");
        m_txtMyRank = Smart.CHILD<Text>("Rank/MyInfo/Rank");
        Smart.OUT();

        m_togRank.onValueChanged.AddListener((bool isOn) => { if (isOn) ShowTab(true); });
        m_togReward.onValueChanged.AddListener((bool isOn) => { if (isOn) ShowTab(false); });
        ShowTab(true);
        SetRewardList();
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
