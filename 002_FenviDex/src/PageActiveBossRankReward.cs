using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using FenviDex;
using UtilSys;

/// <summary>
/// Rank list of the devil tower, split into level-bracket tabs from RankingList_config (1-based,
/// as the server takes them) and a today / yesterday switch. Each tab or day change asks the
/// server for the list; the reply arrives in SetActRankInfo, so the page must be open for it.
/// </summary>
public class PageActiveBossRankReward : PageTiny
{
    /// <summary>
    /// Set while the page is open; the rank list reply writes through it.
    /// </summary>
    public static PageActiveBossRankReward Obj = null;

    const int MAX_TAB = 8;

    List<Toggle> m_tabTogList = new List<Toggle>();
    List<Text> m_tabTextList = new List<Text>();
    Toggle m_togToday;
    Toggle m_togYesterday;
    RectTransform m_rtRankList;
    ScrollRect m_srRank;
    GameObject m_objEmpty;

    List<GodnessRankElt> m_rankEltList = new List<GodnessRankElt>();

    int m_nSelectTab = 0;
    /// <summary>
    /// 0 asks for today's list, 1 for yesterday's.
    /// </summary>
    byte m_byDayType = 0;

    /// <summary>
    /// Shows the rows in the order the server sent them, reusing the rows of the previous list.
    /// </summary>
    public void SetActRankInfo(List<EvilRankInfo> listRank)
    {
        foreach (GodnessRankElt elt in m_rankEltList)
        {
            elt.gameObject.SetActive(false);
        }
        int count = listRank != null ? listRank.Count : 0;
        m_objEmpty.SetActive(count == 0);

        float fHeight = 0f;
        for (int i = 0; i < count; i++)
        {
            GodnessRankElt elt;
            if (i < m_rankEltList.Count)
            {
                elt = m_rankEltList[i];
            }
            else
            {
                GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GodnessRankElt"));
                go.name = "playerRank" + i;
                RectTransform rtNew = (RectTransform)go.transform;
                rtNew.SetParent(m_rtRankList);
                JUtil.InitTransform(rtNew);
                elt = go.GetComponent<GodnessRankElt>();
                m_rankEltList.Add(elt);
            }
            elt.gameObject.SetActive(true);
            elt.SetGodnessInfo(listRank[i], (i % 2) == 0);

            // Rows stack down from the top of the content.
            RectTransform rt = (RectTransform)elt.transform;
            rt.anchorMin = new Vector2(0.5f, 1f);
            rt.anchorMax = new Vector2(0.5f, 1f);
            rt.anchoredPosition = new Vector2(0f, -rt.rect.height / 2f - rt.rect.height * i);
            fHeight = rt.rect.height * (i + 1);
        }
        m_rtRankList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, fHeight);
        m_srRank.verticalNormalizedPosition = 1f;
    }

    void RequestRankList()
    {
        if (m_nSelectTab > 0)
        {
            JNetClient.Obj.DunEvilRankList_REQ(m_nSelectTab, m_byDayType);
        }
    }

    void OnSelectTab(int index)
    {
        if (m_nSelectTab == index)
        {
            return;
        }
        m_nSelectTab = index;
        RequestRankList();
    }

    void OnSelectDay(byte dayType)
    {
        if (m_byDayType == dayType)
        {
            return;
        }
        m_byDayType = dayType;
        RequestRankList();
    }

    /// <summary>
    /// Names the tabs after the level brackets and hides the tabs past the configured ones. Returns
    /// the tab of the account's own bracket (1-based), 0 when there are none.
    /// </summary>
    int InitTab()
    {
        ArrayList configs = ConfigMgr.getInstance().getList<RankingList_config>();
        int nOwnTab = 0;
        int index = 0;
        for (; index < configs.Count && index < m_tabTogList.Count; index++)
        {
            RankingList_config config = configs[index] as RankingList_config;
            int tab = index + 1;
            m_tabTextList[index].text = (config.StartLevel == config.EndLevel) ? config.StartLevel.ToString() : STR.Get("UI21406", config.StartLevel.ToString(), config.EndLevel.ToString());
            m_tabTogList[index].onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    OnSelectTab(tab);
                }
            });
            if (config.StartLevel <= Info.accountLv)
            {
                nOwnTab = tab;
            }
        }
        for (; index < m_tabTogList.Count; index++)
        {
            m_tabTogList[index].gameObject.SetActive(false);
        }
        return nOwnTab;
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        for (int i = 0; i < MAX_TAB; i++)
        {
            Toggle tog = Smart.CHILD<Toggle>("TabGroup/tog" + (i + 1));
            if (tog == null)
            {
                break;
            }
            m_tabTogList.Add(tog);
            m_tabTextList.Add(Smart.CHILD<Text>("TabGroup/tog" + (i + 1) + "/Text"));
        }
        m_togToday = Smart.CHILD<Toggle>("DayGroup/togToday");
        m_togYesterday = Smart.CHILD<Toggle>("DayGroup/togYesterday");
        m_srRank = Smart.CHILD<ScrollRect>("RankList");
        m_rtRankList = Smart.CHILD<RectTransform>("RankList/Content");
        m_objEmpty = Smart.CHILD("Empty").gameObject;
        Smart.OUT();

        m_togToday.onValueChanged.AddListener((bool isOn) => { if (isOn) OnSelectDay(0); });
        m_togYesterday.onValueChanged.AddListener((bool isOn) => { if (isOn) OnSelectDay(1); });
    }

    protected override void Start()
    {
        base.Start();
        int nOwnTab = InitTab();
        if (nOwnTab > 0)
        {
            m_tabTogList[nOwnTab - 1].isOn = true;
            // Switching the toggle on asks for the list already; this covers a tab that was on.
            OnSelectTab(nOwnTab);
        }
    }

    void OnEnable()
    {
        Obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Obj == this)
        {
            Obj = null;
        }
    }
}
