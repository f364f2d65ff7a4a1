/*
 * Shows the player's own team: its target type and level range, three member slots, and
 * leader-only action buttons. SetTeamDetailInfo is the main entry: it sets button visibility,
 * builds the slots, and fills the target, request-list and auto-match displays. Leader-only clicks
 * check the team last passed in. UpdateFocus runs two timers from Time.deltaTime. One is a
 * team-chat cooldown countdown shown on the chat button; Awake starts it from the time of the last
 * team chat and SetChatTime restarts it. The other resends an auto-match request every 3 seconds
 * for a 180-second budget.
 */
using System;
using FastBuf;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PageOwnTeamDetal : PageTiny
{
    /// <summary>
    /// Registered in OnEnable and cleared in OnDestroy.
    /// </summary>
    public static PageOwnTeamDetal obj = null;

    private Button m_btnReqInList;//申请入队列表
    private Button m_btnInventFriend;//邀请好友
    private Button m_btnChatForForm;
    private Button m_btnChangeTarget;//修改目标
    private Text m_txtBtnChangeTarget;
    private Text m_txtBtnReqInList;
    private Text m_txtBtnInventFriend;
    private Text m_txtBtnChatForForm;

    private Text m_txtTargetType;
    private Text m_txtTargetLv;

    private Image m_imgBtnReqInRed;

    private ScrollRect m_scrollRectGroup;
    private Transform m_rtContent;

    private Button m_btnAutoMatch;//自动匹配
    private Button m_btnQuitTeam;//退出
    private Button m_btnChangeHero;//阵型调整
    private Text m_txtBtnAutoMatch;
    private Text m_txtBtnQuitTeam;
    private Text m_txtBtnChangeHero;

    /// <summary>
    /// The number of member slots always built, whether filled or empty.
    /// </summary>
    private int m_nTeamMemberMaxCnt = 3;
    private List<OwnTeamDetailItem> m_ownTeamDetailItemList = new List<OwnTeamDetailItem>();

    private int m_nSelectedIndex;

    /// <summary>
    /// True while the chat button is cooling down.
    /// </summary>
    private bool m_isInChatCdTime;
    /// <summary>
    /// Seconds counted since the current cooldown started.
    /// </summary>
    private float m_fTimeCheck;
    /// <summary>
    /// Whole-second counter that drives the countdown label; starts at 1.
    /// </summary>
    private float m_fCDInterval = 1f;
    /// <summary>
    /// Length in seconds of the current cooldown.
    /// </summary>
    private float m_fTimeInterval = 12f;
    /// <summary>
    /// The full cooldown from config; stays 0 if the config row is not a static_var_config.
    /// </summary>
    private float m_realTeamChatCD;

    /// <summary>
    /// Remaining auto-match budget in seconds. Each 3-second round takes 3 off, so 180 allows 60
    /// rounds.
    /// </summary>
    private float m_fCdTime = 180f;
    public bool IsAutoMatch = false;
    /// <summary>
    /// Despite its name, this counts up to the 3-second round length.
    /// </summary>
    private float m_fOneSecond;
    /// <summary>
    /// The team last passed to SetTeamDetailInfo or SetTeamTargetInfo. Leader checks on clicks read
    /// this, not Info.mySelfTroopInfo.
    /// </summary>
    private TroopInfo m_testTeamData;

    /// <summary>
    /// Works out the remaining cooldown from the time of the last team chat. For example, a
    /// 30-second cooldown with 12 seconds elapsed leaves 18; 30 or more elapsed means no cooldown.
    /// </summary>
    private void SetTeamChatTimeData()
    {
        static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (config != null)
        {
            m_realTeamChatCD = config.TeamChatCD;
        }
        var timeBea = DateTime.Now - Info.lastTeamChat;
        int curUseTime = (int)timeBea.TotalSeconds;
        // A negative elapsed time means the stored chat time is ahead of the local clock; that is
        // treated as no cooldown.
        if (curUseTime < 0)
        {
            m_isInChatCdTime = false;
            m_fTimeCheck = 0f;
            m_fTimeInterval = m_realTeamChatCD;
            return;
        }

        if (curUseTime >= m_realTeamChatCD)
        {
            m_isInChatCdTime = false;
            m_fTimeCheck = 0f;
            m_fTimeInterval = m_realTeamChatCD;
            return;
        }
        else
        {
            m_isInChatCdTime = true;
            m_fTimeCheck = 0f;
            m_fTimeInterval = m_realTeamChatCD - curUseTime;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI25481"), "Dynamic_MainBg_Guild", null, false, true);
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        Smart.IN("obj_up_info");
        m_txtTargetType = Smart.CHILD<Text>("img_target_detail/txt_target_type");
        m_txtTargetLv = Smart.CHILD<Text>("img_target_detail/txt_target_lv");
        m_btnChangeTarget = Smart.CHILD<Button>("img_target_detail/btn_change_target");
        m_txtBtnChangeTarget = Smart.CHILD<Text>("img_target_detail/btn_change_target/txt_btnChange_target");
        Smart.OUT();
        Smart.IN("obj_mid_info");
        m_scrollRectGroup = Smart.CHILD<ScrollRect>("obj_teamtype_list/scrollrect_group");
        m_rtContent = Smart.CHILD<Transform>("obj_teamtype_list/scrollrect_group/content_list");
        Smart.OUT();
        Smart.IN("obj_down_info");
        m_btnAutoMatch = Smart.CHILD<Button>("btn_auto_match");
        m_btnQuitTeam = Smart.CHILD<Button>("btn_quit_team");
        m_btnChangeHero = Smart.CHILD<Button>("btn_change_hero");
        m_txtBtnAutoMatch = Smart.CHILD<Text>("btn_auto_match/txt_automatch");
        m_txtBtnQuitTeam = Smart.CHILD<Text>("btn_quit_team/txt_quit_team");
        m_txtBtnChangeHero = Smart.CHILD<Text>("btn_change_hero/txt_change_hero");
        m_btnReqInList = Smart.CHILD<Button>("btn_req_list");
        m_btnInventFriend = Smart.CHILD<Button>("btn_invent_friend");
        m_btnChatForForm = Smart.CHILD<Button>("btn_chat_for_form");
        m_txtBtnReqInList = Smart.CHILD<Text>("btn_req_list/txt_req_list");
        m_txtBtnInventFriend = Smart.CHILD<Text>("btn_invent_friend/txt_invent_friend");
        m_txtBtnChatForForm = Smart.CHILD<Text>("btn_chat_for_form/txt_chat");
        m_imgBtnReqInRed = Smart.CHILD<Image>("btn_req_list/img_red_record");
        Smart.OUT();
        Smart.OUT();
        // Called in Awake so the countdown state is ready before the first UpdateFocus.
        SetTeamChatTimeData();
    }

    protected override void Start()
    {
        base.Start();
        // Listeners are added once per instance, in Start.
        InitData();
        IsAutoMatch = false;
    }

    private void InitData()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        m_btnReqInList.onClick.AddListener(delegate () {
            OnClickBtnReqInlist();
        });
        m_btnInventFriend.onClick.AddListener(delegate () {
            OnClickBtnInventFriend();
        });
        m_btnChatForForm.onClick.AddListener(delegate () {
            OnClickBtnChatForForm();
        });
        m_btnChangeTarget.onClick.AddListener(delegate () {
            OnClickBtnChangeTarget();
        });
        m_btnAutoMatch.onClick.AddListener(delegate () {
            OnClickBtnAutoMatch();
        });
        m_btnQuitTeam.onClick.AddListener(delegate () {
            OnClickBtnQuitTeam();
        });
        m_btnChangeHero.onClick.AddListener(delegate () {
            OnClickBtnChangeHero();
        });
    }
    /// <summary>
    /// True only if an entry matches the current account UID and is marked captain; a null team
    /// gives false.
    /// </summary>
    private bool CheckSelIsLeader(TroopInfo teamInfo)
    {
        bool isLeader = false;
        if (teamInfo != null)
        {
            foreach (var memberInfo in teamInfo.list)
            {
                if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID && memberInfo.IsCaption)
                {
                    isLeader = true;
                    break;
                }
            }
        }
        else
        {
            isLeader = false;
        }
        return isLeader;
    }
    private void SetBtnState(TroopInfo teamInfo)
    {
        bool isLeader = CheckSelIsLeader(teamInfo);
        m_btnReqInList.gameObject.SetActive(isLeader);//申请入队列表
        m_btnInventFriend.gameObject.SetActive(isLeader);//邀请好友
        m_btnChatForForm.gameObject.SetActive(isLeader);
        m_btnChangeTarget.gameObject.SetActive(isLeader);//修改目标
        // The auto-match button is not hidden; it is passed to CommonFun.SetBtnStateBase with the
        // leader flag.
        CommonFun.SetBtnStateBase(m_btnAutoMatch, isLeader);
    }
    private void OnClickBtnReqInlist()
    {
        if (CheckSelIsLeader(m_testTeamData))
        {
            FenviDex.JNetClient.Obj.GetApplyList_C2S(m_testTeamData.TroopId);
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }
    private void OnClickBtnInventFriend()
    {
        if (CheckSelIsLeader(m_testTeamData))
        {
            FenviDex.JDRChatClient.single.GetOnlineFriendList_REQ(0);
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }

    private void OnClickBtnChatForForm()
    {
        // The cooldown is checked before the leader check, so a non-leader who is cooling down
        // sees the cooldown message.
        if (m_isInChatCdTime)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25398"), string.Empty, string.Empty, string.Empty);
            return;
        }
        if (CheckSelIsLeader(m_testTeamData))
        {
            var pageFormATeam = (PageFormATeamForChat)PageMgr.Add("PopupFormATeamForChat");
            pageFormATeam.InitData(m_testTeamData);
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }

    /// <summary>
    /// Restarts the countdown at the full configured cooldown. m_fTimeCheck and m_fCDInterval are
    /// not reset here.
    /// </summary>
    public void SetChatTime()
    {
        m_isInChatCdTime = true;
        m_fTimeInterval = m_realTeamChatCD;
    }

    private void OnClickBtnChangeTarget()
    {
        if (CheckSelIsLeader(m_testTeamData))
        {
            // The target popup sends the changed target itself when it is destroyed; this page
            // only opens it and asks it to build its toggles.
            var pageFormATeam = (PageFormATeamTarget)PageMgr.Add("PopupFormATeamTarget");
            pageFormATeam.SetTargetInfo();
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }

    private void OnClickBtnAutoMatch()
    {
        if (CheckSelIsLeader(m_testTeamData))
        {
            // The 180-second budget restarts on every click, before the request is sent.
            InitAutoMatchData();
            // IsAutoMatch is passed as the second argument but is not changed here; it changes
            // through StartMatch, StopMatch and SetAutoMatchInfo.
            if (!IsAutoMatch)
            {
                FenviDex.JNetClient.Obj.AutoMatch_C2S(Info.mySelfTroopInfo.TroopType, false);
            }
            else
            {
                FenviDex.JNetClient.Obj.AutoMatch_C2S(Info.mySelfTroopInfo.TroopType, true);
            }
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }

    private void ErrorMsgForOnlyLeadCanUse()
    {
        PageMgr.AddSystemMessage(STR.Get("UI25480"), string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// There is no leader check here; any member can send the exit request for
    /// Info.mySelfTroopInfo.
    /// </summary>
    private void OnClickBtnQuitTeam()
    {
        FenviDex.JNetClient.Obj.ExitTroop_C2S(Info.mySelfTroopInfo.TroopId);
    }

    private void OnClickBtnChangeHero()
    {
        GameDebug.Log("OnClickBtnChangeHero");

        // Opens the popup only when no PageUnitInfo instance is registered, so clicking again does
        // not stack a second one.
        if (PageUnitInfo.obj == null)
        {
            var pageUnitInfo = (PageUnitInfo)PageMgr.Add("PopupUnitInfo");
        }
    }

    private void OnClickBtnDupDetail()
    {
        if (CheckSelIsLeader(m_testTeamData))
        {
            GameDebug.Log("OnClickBtnDupDetail");
        }
        else
        {
            ErrorMsgForOnlyLeadCanUse();
        }
    }

    public void SetReqInListRed(bool isHadRecord)
    {
        m_imgBtnReqInRed.gameObject.SetActive(isHadRecord);
    }
    /// <summary>
    /// Also stores the team for later leader checks. The type label is set only when a config entry
    /// is found; the level label is always set.
    /// </summary>
    public void SetTeamTargetInfo(TroopInfo teamInfo)
    {
        m_testTeamData = teamInfo;
        Troop_config itemInfo = ConfigMgr.getInstance().getByEntry<Troop_config>(teamInfo.TroopType);
        string formatStrType = "UI25762";
        if (itemInfo != null)
        {
            m_txtTargetType.text = string.Format(STR.Get(formatStrType), STR.Get(itemInfo.Name));
        }
        string formatStrLevel = "UI25763";
        m_txtTargetLv.text = string.Format(STR.Get(formatStrLevel), teamInfo.MinLevel, teamInfo.MaxLevel);
    }

    /// <summary>
    /// Only the captain proceeds. The leader check stops at the player's own entry and reads its
    /// captain flag.
    /// </summary>
    public void SetTeamTargetInfoAfterJump(int type)
    {
        bool isLeader = false;
        foreach (var memberInfo in Info.mySelfTroopInfo.list)
        {
            if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                isLeader = memberInfo.IsCaption;
                break;
            }
        }
        if (!isLeader)
        {
            //不是队长退出
            return;
        }
        Troop_config itemInfo = ConfigMgr.getInstance().getByEntry<Troop_config>(type);
        string levelArrayStr = itemInfo.Levellist;
        if (levelArrayStr.Equals(string.Empty))
        {
            return;
        }
        // The ranges are matched against the account level. For example, with "1|10_11|20_30" and
        // level 15, the range 11|20 matches and the max is 20. At level 25 no range matches, so
        // the single entry 30 is used. If nothing matches, the max stays -1.
        List<string> levelArray = StrParser.ParseDecStringListEx(levelArrayStr, '_');
        // The config's Level field is sent as the minimum level.
        int targetType = itemInfo.Level;
        int targetLv = -1;
        int curHeroLv = Info.accountLv;
        for (int i = 0; i < levelArray.Count; i++)
        {
            if(levelArray[i].Equals(string.Empty))
            {
                continue;
            }
            List<int> curLevelInt = StrParser.ParseDecIntListEx(levelArray[i], -1, '|');
            if (curLevelInt.Count == 2)//区间
            {
                if (curHeroLv >= curLevelInt[0] && curHeroLv <= curLevelInt[1])
                {
                    targetLv = curLevelInt[1];
                    break;
                }
            }
            else if (curLevelInt.Count == 1)
            {
                // A single-number entry is taken but the loop keeps going, so a later single entry
                // replaces it and a later matching range stops the loop.
                targetLv = curLevelInt[0];
            }
        }
        // The update is sent only when the type, the minimum or the maximum differs from the
        // troop's current data.
        if (Info.mySelfTroopInfo.TroopType != type || Info.mySelfTroopInfo.MinLevel != targetType || Info.mySelfTroopInfo.MaxLevel != targetLv)
        {
            FenviDex.JNetClient.Obj.UpdateTroopInfo_C2S(Info.mySelfTroopInfo.TroopId, type, targetType, targetLv);
        }
    }

    /// <summary>
    /// Updates the flag and the label only; the auto-match budget is not reset.
    /// </summary>
    public void SetAutoMatchInfo(bool isMatch)
    {
        IsAutoMatch = isMatch;
        if(isMatch)
        {
            m_txtBtnAutoMatch.text = STR.Get("UI25461");
        }
        else
        {
            m_txtBtnAutoMatch.text = STR.Get("UI25748");
        }
    }

    public void SetTeamDetailInfo(TroopInfo teamInfo)
    {
        // Runs before the null check, so a null team hides the leader buttons.
        SetBtnState(teamInfo);
        if (teamInfo == null)
        {
            return;
        }
        m_testTeamData = teamInfo;
        List<TroopMemberInfo> memberList = teamInfo.list;
        PageMgr.ClearScroll(m_rtContent);
        float contentLastXPos = 0;
        for (int i = 0; i < m_nTeamMemberMaxCnt; i++)
        {
            var itemIndex = i;

            TroopMemberInfo memberInfoTemp = null;
            // A missing member leaves a null entry, shown as an empty slot.
            if (memberList.Count > i)
            {
                memberInfoTemp = memberList[i];
            }
            var objTeamItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_team_detail_item"));
            objTeamItem.name = "objTeamMember_" + itemIndex;
            RectTransform rt = objTeamItem.transform as RectTransform;
            rt.SetParent(m_rtContent);
            UtilSys.JUtil.InitTransform(rt);
            rt.anchorMin = new Vector2(0.5f, 1f);
            rt.anchorMax = new Vector2(0.5f, 1f);
            // Slots are anchored at the top centre. For example, with a slot width of 300 the x
            // positions are -468, -149 and 170, each at y -18.
            float xPos = -468 + itemIndex * (rt.rect.width + 19);
            float yPos = -18f;
            rt.anchoredPosition = new Vector2(xPos, yPos);

            OwnTeamDetailItem teamDetailItem = objTeamItem.GetComponent<OwnTeamDetailItem>();
            if (null != teamDetailItem)
            {
                m_ownTeamDetailItemList.Add(teamDetailItem);
                teamDetailItem.SetTeamDetailInfo(memberInfoTemp, false);
            }
            var btnItem = objTeamItem.GetComponent<Button>();
            if (null != btnItem)
            {
                // Each slot keeps its own member; clicking an empty slot does nothing because
                // OnClickTeamDetailItem ignores null.
                btnItem.onClick.AddListener(delegate () {
                    OnClickTeamDetailItem(memberInfoTemp);
                });
            }
            // After the last slot this is its x minus its width. With the widths above that is 170
            // - 300 = -130, so the content is set 130 wide.
            contentLastXPos = rt.anchoredPosition.x - rt.rect.width;
        }
        ((RectTransform)m_rtContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -contentLastXPos);
        // Scrolls to the right end of the content.
        m_scrollRectGroup.horizontalNormalizedPosition = 1f;

        // Only logs the stored index.
        OnClickTeamDetail(m_nSelectedIndex);

        SetTeamTargetInfo(teamInfo);
        SetReqInListRed(teamInfo.isHadReqInList);
        SetAutoMatchInfo(teamInfo.Matching);
    }

    private void OnClickTeamDetailItem(TroopMemberInfo memberInfo)
    {
        if (memberInfo != null)
        {
            var pageFormATeam = (PageFormATeamPlayerInfo)PageMgr.Add("PopupFormATeamPlayerInfo");
            pageFormATeam.SetPlayerInfo(memberInfo, true);
        }
    }
    private void OnClickTeamDetail(int index)
    {
        GameDebug.Log("OnClickTeamDetail____;" + index);
    }

    private void InitAutoMatchData()
    {
        m_fCdTime = 180f;
        m_fOneSecond = 0;
    }
    public void StartMatch()
    {
        IsAutoMatch = true;
        InitAutoMatchData();
        m_txtBtnAutoMatch.text = STR.Get("UI25461");
    }
    
    public void StopMatch()
    {
        IsAutoMatch = false;
        InitAutoMatchData();
        m_txtBtnAutoMatch.text = STR.Get("UI25748");
    }
    
    /// <summary>
    /// Both timers advance by Time.deltaTime on each call, so they run only while UpdateFocus is
    /// being called.
    /// </summary>
    public override void UpdateFocus()
    {
        base.UpdateFocus();
        UpdateChatTime();
        if(IsAutoMatch && m_fCdTime > 0)
        {
            m_fOneSecond += Time.deltaTime;
            if (m_fOneSecond >= 3f)
            {
                GameDebug.Log("PageOwnTeamDetail________________________SendAutoMsg____:AutoMatch_C2S");
                bool isLeader = false;
                // This leader check reads Info.mySelfTroopInfo, not m_testTeamData.
                foreach (var memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.IsCaption && memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
                    {
                        isLeader = true;
                        break;
                    }
                }

                if(isLeader)
                {
                    // Requests are sent only while the team has fewer than 3 members, but a full
                    // team still uses up budget each round.
                    if(Info.mySelfTroopInfo.list.Count < 3)
                    {
                        FenviDex.JNetClient.Obj.AutoMatch_C2S(Info.mySelfTroopInfo.TroopType, false);
                    }
                }

                // After 60 rounds, about 180 seconds, IsAutoMatch turns false; the button label is
                // not changed here.
                m_fCdTime -= 3f;//初始化时间后减三秒
                m_fOneSecond = 0;
                if (m_fCdTime <= 0)
                {
                    IsAutoMatch = false;
                }
            }
        }
    }

    /// <summary>
    /// Once per counted second, the label shows the remaining time and the counter goes up. For
    /// example, with an 18-second cooldown it shows 17 after 1 second and 16 after 2. When the
    /// counter equals the cooldown it resets to 0. Once the counted time reaches the cooldown, the
    /// label changes to the ready text and the cooldown ends.
    /// </summary>
    private void UpdateChatTime()
    {
        if (m_isInChatCdTime)
        {
            float time = Time.deltaTime;
            m_fTimeCheck += time;

            if (m_fTimeCheck >= m_fCDInterval)
            {
                if (m_fTimeInterval == m_fCDInterval)
                {
                    m_fCDInterval = 0;
                }
                else
                {
                    m_txtBtnChatForForm.text = (m_fTimeInterval - m_fCDInterval).ToString();
                    m_fCDInterval++;
                }
            }

            if (m_fTimeCheck >= m_fTimeInterval)
            {
                m_fTimeCheck = 0f;
                m_isInChatCdTime = false;
                m_txtBtnChatForForm.text = STR.Get("UI25397");
            }
            else
            {
                if (m_fTimeInterval.ToString() != m_txtBtnChatForForm.text)
                {
                    m_txtBtnChatForForm.text = (m_fTimeInterval - m_fCDInterval).ToString();
                }
            }
        }
        else
        {
            // When not cooling down, the label is set to the ready text whenever it does not show
            // the cooldown length as a number.
            if (m_fTimeInterval.ToString() != m_txtBtnChatForForm.text)
            {
                m_txtBtnChatForForm.text = STR.Get("UI25397");
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        InitAutoMatchData();
        // The static reference is cleared whichever instance it points to.
        if (obj != null)
        {
            obj = null;
        }
    }

    void OnEnable()
    {
        obj = this;
    }
}
