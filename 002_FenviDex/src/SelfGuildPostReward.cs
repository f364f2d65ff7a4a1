/*
 * Drives the panel for the local player's guild post-reward team. SetSelPostTeamInfo lays out
 * member cards with the captain first and keeps their PostRewardSelfMemberItem components. It then
 * sets the buttons and the reward grid from the local player's entry in Info.myGuild. Update runs
 * two timers. The task countdown reads the local member's TaskEndTime and sends one exit-team
 * request when time runs out, guarded by m_isSenderMsg. The other is a 15-second cooldown after a
 * chat recruit message. The countdown does nothing until SetSelPostTeamInfo has filled the item
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JClass;
using ContainerSys;
using UtilSys;

public class SelfGuildPostReward : MonoBehaviour
{
    #region 控件声明
    private ScrollRect m_scrollrect_group;  //队员列表
    private Transform m_trListContent;  
    private Transform m_trDownInfo; 
    private Transform m_trTimeInfo; 
    private Button m_btnChat;   
    private Button m_btnGoToTaskOrQuit; 
    private Text m_txtBtnGoToTaskOrQuit;    //退出队伍或者执行任务
    private Transform m_trRewardInfo;   //奖励信息
    private Text m_txtRewardTag;    //奖励Tag
    private GridLayoutGroup m_gridReward;
    private Text m_txtBtnChat;  //聊天
    private Text m_txtTimeLeft; //剩余时间
    #endregion
    List<PostRewardSelfMemberItem> m_postRewardSelfMemberItemList = new List<PostRewardSelfMemberItem>();
    /// <summary>
    /// Set when a recruit message is sent. While it is true, further chat clicks only show a
    /// notice.
    /// </summary>
    bool m_isInChatCdTime = false;  //是否在聊天cd时间
    /// <summary>
    /// The next whole-second mark at which the chat button's countdown label is updated.
    /// </summary>
    float m_fCDInterval = 1f;    //cd时间倍数
    float m_fTimeCheck = 0;     //cd 计时器
    /// <summary>
    /// Total chat cooldown in seconds.
    /// </summary>
    float m_fTimeInterval = 15f;    //cd时间
    /// <summary>
    /// While true, Update skips UpdateTime. It is set after the timeout exit request is sent or
    /// when the local member's task is complete.
    /// </summary>
    bool m_isSenderMsg = false; //任务时间到时是否已发送

    void Awake()
    {
        m_scrollrect_group = (ScrollRect)this.transform.FindChild("obj_teamtype_list/scrollrect_group").GetComponent<ScrollRect>();
        m_trListContent = (Transform)this.transform.FindChild("obj_teamtype_list/scrollrect_group/content_list").GetComponent<Transform>();
        m_trDownInfo = (Transform)this.transform.FindChild("obj_down_info").GetComponent<Transform>();
        m_trTimeInfo = (Transform)this.transform.FindChild("obj_down_info/obj_time_left").GetComponent<Transform>();
        m_btnChat = (Button)this.transform.FindChild("obj_down_info/btn_chat").GetComponent<Button>();
        m_btnGoToTaskOrQuit = (Button)this.transform.FindChild("obj_down_info/btn_goto_task").GetComponent<Button>();
        m_txtBtnGoToTaskOrQuit = (Text)this.transform.FindChild("obj_down_info/btn_goto_task/txt_goto_task").GetComponent<Text>();
        m_trRewardInfo = (Transform)this.transform.FindChild("obj_down_info/obj_reward_info").GetComponent<Transform>();
        m_txtRewardTag = (Text)this.transform.FindChild("obj_down_info/obj_reward_info/txt_tag").GetComponent<Text>();
        m_gridReward = (GridLayoutGroup)this.transform.FindChild("obj_down_info/obj_reward_info/grid_reward").GetComponent<GridLayoutGroup>();
        m_txtBtnChat = (Text)this.transform.FindChild("obj_down_info/btn_chat/txt_chat").GetComponent<Text>();
        m_txtTimeLeft = (Text)this.transform.FindChild("obj_down_info/obj_time_left/txt_time_left").GetComponent<Text>();

        //聊天
        m_btnChat.onClick.AddListener(delegate ()
        {
            // A message is sent only when the creating member's info and its task config both
            // exist, and only then does the cooldown start.
            if (!m_isInChatCdTime)
            {
                string strContent = string.Empty;
                LJGuildTaskMemberInfo memberTeamInfo = Info.myGuild.GetCreateTaskMemeberInfo();
                if (memberTeamInfo != null)
                {
                    FastBuf.GuildTask_reward_config info = ConfigMgr.getInstance().getByEntry<FastBuf.GuildTask_reward_config>(memberTeamInfo.TaskType);
                    if (info != null)
                    {
                        strContent = string.Format(STR.Get("UI25396"), memberTeamInfo.Name, STR.Get(info.GuildTask_Name));
                        // The team id is appended to the formatted text after a "|" separator.
                        strContent = (strContent + "|" + memberTeamInfo.TeamId);
                        CommonFun.SendChatMsg(strContent, Info.ChatTabType.Guild);
                        m_isInChatCdTime = true;
                    }
                }

            }
            else if (m_isInChatCdTime)
            {
                PageMgr.AddSystemMessage(STR.Get("UI25398"), string.Empty, string.Empty, string.Empty);
            }
        });

        //退出或者任务前往
        m_btnGoToTaskOrQuit.onClick.AddListener(delegate ()
        {
            if (Info.myGuild != null && Info.myGuild.PostRewardMemberInfos != null)
            {
                // A non-captain member leaves the team. A captain, or a player with no member
                // entry, goes to the task instead when PostRewardTeamId is positive.
                LJGuildTaskMemberInfo _memberInfo = Info.myGuild.GetMyTaskMemeberInfo();
                if (_memberInfo != null && !_memberInfo.IsCaptain)
                {
                    LJGuildTaskMemberInfo memberTeamInfo = Info.myGuild.GetMyTaskMemeberInfo();
                    if (memberTeamInfo != null)
                    {
                        FenviDex.JNetClient.Obj.GuildTaskExitTeam_C2S(memberTeamInfo.TeamId, true);
                    }
                }
                else if (Info.myGuild.PostRewardTeamId > 0)
                {
                    CommonFun.AotuRoadOrOpenFun(true, 16);
                }
            }
            else if (Info.myGuild.PostRewardTeamId > 0)
            {
                CommonFun.AotuRoadOrOpenFun(true, 16);
            }
        });
    }

    /// <summary>
    /// 测试数据
    /// </summary>
    void TestData()
    {
        // Builds three sample members, the first as captain, each with three units, and passes
        // them through the normal display path.
        List<LJGuildTaskMemberInfo> list = new List<LJGuildTaskMemberInfo>();
        for (int i = 0; i < 3; i++)
        {
            LJGuildTaskMemberInfo memberInfo = new LJGuildTaskMemberInfo();
            memberInfo.AccountId = i;
            memberInfo.BossId = 10301 + i;
            if (i == 0)
                memberInfo.IsCaptain = true;
            else
                memberInfo.IsCaptain = false;
            memberInfo.IsComplete = false;
            memberInfo.Name = "公会成员" + i;
            List<LJGuildTaskUnit> unitList = new List<LJGuildTaskUnit>();
            for (int j = 0; j < 3; j++)
            {
                LJGuildTaskUnit memberUnit = new LJGuildTaskUnit();
                memberUnit.ConfigId = j + 1;
                memberUnit.Level = 10 + j;
                unitList.Add(memberUnit);
            }
            memberInfo.UnitList = unitList;
            list.Add(memberInfo);
        }
        SetSelPostTeamInfo(list);
    }

    void SetRewardInfo()
    {
        FastBuf.GuildTask_reward_config cfg = null;
        // Falls back to task type 1 when the local player has no entry in PostRewardMemberInfos.
        int _taskType = 1;
        foreach (LJGuildTaskMemberInfo member in Info.myGuild.PostRewardMemberInfos)
        {
            if (member.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                _taskType = member.TaskType;
                break;
            }
        }

        cfg = ConfigMgr.getInstance().getByEntry<FastBuf.GuildTask_reward_config>(_taskType);

        // Old reward items are cleared even when no config is found, which leaves the grid empty
        // in that case.
        PageMgr.ClearScroll(m_gridReward.transform);
        if (cfg != null)
        {
            string rewardstr = string.Empty;

            bool _bIsLeader = false;
            if (Info.myGuild != null)
            {
                foreach (LJGuildTaskMemberInfo form1 in Info.myGuild.PostRewardMemberInfos)
                {
                    if (form1 != null)
                    {
                        if (form1.AccountId == Info.jAccountInfo.m_nAccountUID)
                        {
                            if (form1.IsCaptain)
                            {
                                _bIsLeader = true;
                            }
                            break;
                        }
                    }
                }
            }

            // The captain sees Coptain_reward and everyone else sees Member_reward. Both are
            // parsed by GetRewardFromString.
            if (_bIsLeader)
            {
                rewardstr = cfg.Coptain_reward;
            }
            else
            {
                rewardstr = cfg.Member_reward;
            }

            List<JRewardInfo> rewardList = ConfigMgrHelper.GetRewardFromString(rewardstr);
            int i = 0;
            foreach (JRewardInfo jf in rewardList)
            {
                // Creates one item per reward, named objRewarItem_0, objRewarItem_1 and so on, and
                // parents it to the grid, which positions it.
                GameObject newObj = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_guildpost_rewrd_item"));
                newObj.name = "objRewarItem_" + i;
                RectTransform rtNewObj = (RectTransform)newObj.transform;
                rtNewObj.SetParent(m_gridReward.transform);
                JUtil.InitTransform(rtNewObj);

                GameObject slotObj = newObj.transform.FindChild("slot_item").gameObject;
                if (slotObj != null)
                {
                    DynamicSlot dynamicSlot = slotObj.GetComponent<DynamicSlot>();
                    if (dynamicSlot != null)
                    {
                        dynamicSlot.SetRewardInfo(jf, false);
                    }
                }
                i++;
            }
        }
    }

    void SetTimeInfo()
    {
        m_txtTimeLeft.text = string.Empty;
    }

    void Update()
    {
        // After m_isSenderMsg is set the task countdown stops, but the chat cooldown still
        // advances every frame.
        if (!m_isSenderMsg)
        {
            UpdateTime();
        }

        //聊天cd刷新
        UpdateChatTime();
    }
    /// <summary>
    /// 刷新cd时间
    /// </summary>
    void UpdateChatTime()
    {
        if (m_isInChatCdTime)
        {
            // Trace with the defaults: at 1 s the label shows 14 and the mark moves to 2, at 2 s
            // it shows 13, and so on until 14 s shows 1 and the mark becomes 15. At 15 s the mark
            // drops to 0, so the first frame of the next cooldown shows 15.
            float deltime = Time.deltaTime;
            m_fTimeCheck += deltime;
            if (m_fTimeCheck >= m_fCDInterval)
            {
                if (m_fTimeInterval == m_fCDInterval) 
                {
                    m_fCDInterval = 0;
                    
                }
                else
                {
                    m_txtBtnChat.text = (m_fTimeInterval - m_fCDInterval).ToString();
                    m_fCDInterval += 1;
                }
            }

            // Ends the cooldown, clears the elapsed time and restores the button's normal label.
            if (m_fTimeCheck >= m_fTimeInterval)
            {
                m_fTimeCheck = 0;
                m_isInChatCdTime = false;
                m_txtBtnChat.text = STR.Get("UI25397");
            }
        }
    }

    void UpdateTime()
    {
        if (m_postRewardSelfMemberItemList != null && m_postRewardSelfMemberItemList.Count > 0)
        {
            // The countdown is skipped when the local player has no card in the list.
            LJGuildTaskMemberInfo memberWithTimeInfo = null;
            foreach (PostRewardSelfMemberItem item in m_postRewardSelfMemberItemList)
            {
                if (item.GetMemberInfo().AccountId == Info.jAccountInfo.m_nAccountUID)
                {
                    memberWithTimeInfo = item.GetMemberInfo();
                    break;
                }
            }
            if (memberWithTimeInfo == null)
            {
                return;
            }
            // Remaining time truncated toward zero, e.g. 90.7 seconds left gives 90.
            int seconds = (int)(memberWithTimeInfo.TaskEndTime - TimeMgr.getInstance().ServerDateTime).TotalSeconds;
            if (seconds > 0)
            {
                if (!m_txtTimeLeft.gameObject.activeSelf)
                {
                    m_txtTimeLeft.gameObject.SetActive(true);
                }
                m_txtTimeLeft.text = "<color='#ff0000'>" + STR.Get("UI25767", CommonFun.GetTotalTime(seconds)) + "</color>";
            }
            else
            {
                if (m_txtTimeLeft.gameObject.activeSelf)
                {
                    m_txtTimeLeft.gameObject.SetActive(false);
                }
                // The exit request is sent once for each time SetBtnInfo clears m_isSenderMsg.
                // Setting the flag also stops Update from calling this method.
                if (!m_isSenderMsg)
                {
                    m_isSenderMsg = true;
                    FenviDex.JNetClient.Obj.GuildTaskExitTeam_C2S(Info.myGuild.PostRewardTeamId, false);
                }

            }
        }


    }

    /// <summary>
    /// Orders captains before non-captains. Null entries, and pairs with the same captain state,
    /// compare equal. List.Sort is not stable, so the order among plain members can differ from the
    /// input.
    /// </summary>
    static int SortGuildPostRewardMemberItem(LJGuildTaskMemberInfo left, LJGuildTaskMemberInfo right)
    {
        if (left == null || right == null)
        {
            return 0;
        }

        if (left.IsCaptain && !right.IsCaptain)
        {
            return -1;
        }
        else if (!left.IsCaptain && right.IsCaptain)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    public void SetSelPostTeamInfo(List<LJGuildTaskMemberInfo> list)
    {
        //排序 队长-队员
        List<LJGuildTaskMemberInfo> _list = list;
        // Sorts the caller's list in place, because _list refers to the same list object.
        _list.Sort(SortGuildPostRewardMemberItem);

        PageMgr.ClearScroll(m_trListContent); 

        m_postRewardSelfMemberItemList.Clear();

        int nIndex = 0;
        float width = 0f;
        foreach (LJGuildTaskMemberInfo member in list)
        {
            // Null members are skipped without advancing nIndex, so no gap is left in the row.
            if (member == null)
            {
                continue;
            }
            GameObject newObj = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_guildpostreward_myteam_item"));
            newObj.name = "objItem_" + member.BossId;
            RectTransform rtNewObj = (RectTransform)newObj.transform;
            rtNewObj.SetParent(m_trListContent);
            JUtil.InitTransform(rtNewObj);
            rtNewObj.anchorMax = new Vector2(0.5f, 1f);
            rtNewObj.anchorMin = new Vector2(0.5f, 1f);
            // Cards sit in one row starting at x = -458 with a 20-unit gap. For a 200-wide card
            // the positions are -458, -238 and -18.
            float x = -458 + (rtNewObj.rect.width + 20) * (nIndex);
            float y = -20f;
            rtNewObj.anchoredPosition = new Vector2(x, y);

            PostRewardSelfMemberItem insItem = newObj.GetComponent<PostRewardSelfMemberItem>();
            if (insItem != null)
            {
                m_postRewardSelfMemberItemList.Add(insItem);
                insItem.SetMemberInfo(member);
            }

            // After the loop, width holds the right edge of the last card (e.g. -18 + 200 = 182),
            // and the content is sized to the negative of that. With no members it stays 0.
            width = rtNewObj.anchoredPosition.x + rtNewObj.rect.width;
            nIndex += 1;
        }
        ((RectTransform)m_trListContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -width);
        this.m_scrollrect_group.verticalNormalizedPosition = 1.0f;


        // Both calls read Info.myGuild rather than the list passed in, and they run after the item
        // list has been rebuilt.
        SetBtnInfo();
        SetRewardInfo();
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    void SetBtnInfo()
    {
        // Read before the null check on Info.myGuild. A missing _memberInfo counts as not
        // complete.
        LJGuildTaskMemberInfo _memberInfo = Info.myGuild.GetMyTaskMemeberInfo();

        if (Info.myGuild != null && Info.myGuild.PostRewardMemberInfos != null)
        {

            // Only a non-captain member gets the leave-team label. Otherwise the label keeps its
            // current text, unless the guild data is missing and a team id is positive.
            if (_memberInfo != null && !_memberInfo.IsCaptain)
            {
                m_txtBtnGoToTaskOrQuit.text = "退出队伍";
            }
        }
        else if (Info.myGuild.PostRewardTeamId > 0)
        {
            m_txtBtnGoToTaskOrQuit.text = "执行任务";
        }

        // A completed task hides the timer and disables both buttons. Otherwise the buttons are
        // re-enabled and m_isSenderMsg is cleared, so UpdateTime resumes and can send another exit
        // request on timeout.
        if (_memberInfo != null && _memberInfo.IsComplete)
        {
            m_isSenderMsg = true;

            m_trTimeInfo.gameObject.SetActive(false);
            CommonFun.SetBtnStateBase(m_btnGoToTaskOrQuit, false);
            CommonFun.SetBtnStateBase(m_btnChat, false);
        }
        else
        {
            m_isSenderMsg = false;
            m_trTimeInfo.gameObject.SetActive(true);
            CommonFun.SetBtnStateBase(m_btnGoToTaskOrQuit, true);
            CommonFun.SetBtnStateBase(m_btnChat,true);
        }
    }
}
