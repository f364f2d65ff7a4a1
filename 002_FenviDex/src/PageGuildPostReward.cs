/*
 * Runs the guild bounty page, whose two tabs switch among three panels: the overview list, the
 * issue panel and the player's own team. Clicking a tab calls SetTabType, which only sends a
 * server request for the overview and own-team cases. The issue case goes straight to
 * SetTabTypeData, which shows the matching panel, fills it from the guild info and syncs the tab
 * highlights. A static instance set in OnEnable lets child panels switch tabs, and event binding
 * waits for Start so Awake's lookups are already done.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Proto;
using JClass;
using FenviDex;


/// <summary>
/// 悬赏任务主界面
/// </summary>
public class PageGuildPostReward : PageTiny {
    #region UI
    Toggle m_toggleGuildPostRewardList;
    Toggle m_toggleIssueOrSelfPostReward;

    GuildPostRewardList m_guildPostRewardList;
    IssueGuildPostReward m_issueGuildPostReward;     //发布悬赏
    SelfGuildPostReward m_selfGuildPostReward;     //自己的悬赏
    /// <summary>
    /// Set on enable and cleared only by the instance that holds it when destroyed, so destroying
    /// an older page does not unregister a newer one.
    /// </summary>
    static public PageGuildPostReward obj;
    #endregion

    public enum PostRewardTabType
    {
        eTotal,
        eSelf,        //我的悬赏小队
        eIssue        //发布悬赏
    }

    PostRewardTabType m_curPostRewardTab;
    List<Toggle> m_toggleTabList = new List<Toggle>();

    protected override void Awake() {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI24306"), "Dynamic_MainBg_Guild", () => {
            ShowHelp();
        }, true, true);

        // The lookups are nested: obj_board, then obj_up_info for the tabs, back out, then
        // obj_mid_info for the panels; each OUT mirrors an IN above.
        Smart.BeginSearch(this);

        Smart.IN("obj_board");
        Smart.IN("obj_up_info");

        m_toggleGuildPostRewardList = Smart.CHILD<Toggle>("obj_tab_group/tab_guild_postreward");
        m_toggleIssueOrSelfPostReward = Smart.CHILD<Toggle>("obj_tab_group/tab_self_postreward");

        Smart.OUT();
        Smart.IN("obj_mid_info");

        m_guildPostRewardList = Smart.CHILD<GuildPostRewardList>("obj_guildtotal_postreward");
        m_issueGuildPostReward = Smart.CHILD<IssueGuildPostReward>("obj_issue_postreward");
        m_selfGuildPostReward = Smart.CHILD<SelfGuildPostReward>("obj_mypostreward_detail");

        Smart.OUT();

        Smart.OUT();

        // The order here sets the index used by InitAllTabToggleState: 0 is the overview tab, and
        // 1 is the issue or own-team tab.
        m_toggleTabList.Add(m_toggleGuildPostRewardList);
        m_toggleTabList.Add(m_toggleIssueOrSelfPostReward);
    }

    private void ShowHelp()
    {
        Info.byHelpContent = 18;
        PageMgr.Add("PopupHelp");
    }

    //初始化按钮事件
    void InitEvent()
    {
        //点击悬赏任务总览
        m_toggleGuildPostRewardList.onValueChanged.AddListener((bool isOn) =>
        {
            OnClickTab(isOn, PostRewardTabType.eTotal);
        });

        //点击悬赏或自己的悬赏
        m_toggleIssueOrSelfPostReward.onValueChanged.AddListener((bool isOn) =>
        {
            PostRewardTabType type = PostRewardTabType.eIssue;
            // The second tab opens the own-team panel when the guild has bounty data, and the
            // issue panel otherwise.
            if(Info.myGuild != null && Info.myGuild.isHadPostRewardData)
            {
                type = PostRewardTabType.eSelf;
            }
            else
            {
                type = PostRewardTabType.eIssue;
            }
            OnClickTab(isOn, type);
        });
    }

    protected override void Start() {
        base.Start();
        InitEvent();
        InitData();
    }

    //初始化数据
    public void InitData()
    {
        SetMoneyInfo();
    }

    //根据点上的标签更改tab的类型
    public void SetTabType(PostRewardTabType tabType)
    {
        switch (tabType)
        {
            case PostRewardTabType.eTotal:
                JNetClient.Obj.GuildTaskGetTeamList_C2S();
                break;
            case PostRewardTabType.eIssue:
                SetTabTypeData(tabType);
                break;
            case PostRewardTabType.eSelf:
                JNetClient.Obj.GuildTaskGetMyTeamInfo_C2S();
                break;
            default:
                break;
        }
    }

    //根据服务器信息设置tab的内容
    public void SetTabTypeData(PostRewardTabType tabType)
    {
        InitTabInfo(tabType);

        // Both eSelf and eIssue map to tab 1 because they share the second toggle.
        int index = 0;
        if (tabType == PostRewardTabType.eTotal)
        {
            index = 0;
        }
        else if (tabType == PostRewardTabType.eSelf || tabType == PostRewardTabType.eIssue)
        {
            index = 1;
        }
        InitAllTabToggleState(index);
        SetMoneyInfo();
    }

    //根据类型初始化隐藏对应的tab
    private void InitTabInfo(PostRewardTabType tabType)
    {
        m_guildPostRewardList.gameObject.SetActive(tabType == PostRewardTabType.eTotal);
        m_issueGuildPostReward.gameObject.SetActive(tabType == PostRewardTabType.eIssue);
        m_selfGuildPostReward.gameObject.SetActive(tabType == PostRewardTabType.eSelf);

        // Each panel is rebuilt from guild info already held, so it shows whatever data arrived
        // before this call.
        if (tabType == PostRewardTabType.eSelf)
        {
            m_selfGuildPostReward.SetSelPostTeamInfo(Info.myGuild.PostRewardMemberInfos);
        }
        else if (tabType == PostRewardTabType.eIssue)
        {
            m_issueGuildPostReward.SetIssueTypeListInfo();
        }
        else if (tabType == PostRewardTabType.eTotal)
        {
            m_guildPostRewardList.SetGuildPostRewadListOfAll(Info.myGuild.PostRewardTeamList);
        }
    }

    //初始化所有的toggle的状态
    private void InitAllTabToggleState(int idx)
    {
        int index = 0;
        foreach (Toggle toggle in m_toggleTabList)
        {
            Image imgTangle = toggle.transform.FindChild("img_tangle").GetComponent<Image>();
            if(imgTangle != null)
            {
                imgTangle.gameObject.SetActive(idx == index);
                // Setting isOn only when it is off avoids a redundant change; turning it on also
                // fires the tab's onValueChanged listener.
                if(index == idx && !toggle.isOn)
                {
                    toggle.isOn = true;
                }
                toggle.GetComponentInChildren<Text>().color = Info.ToggleTextColor(idx == index);
            }
            index++;
        }
    }

    //点击tab的时候的事件
    private void OnClickTab(bool isOn, PostRewardTabType type)
    {
        // Events from the toggle being turned off are ignored, so one tab switch acts once.
        if (isOn)
        {
            SetTabType(type);
        }
    }

    //设置顶部的货币信息
    void SetMoneyInfo()
    {
        pageFrameController.FreshAllMoneyInfo(true);
    }

    public override void UpdateFocus() {
        base.UpdateFocus();

    }

    #region 引导用
    private void OnEnable()
    {
        obj = this;

        SetMoneyInfo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
    #endregion
}
