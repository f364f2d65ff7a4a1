/*
 * Static helpers for the game client's UI and feature routing. A function id from
 * function_limitlevel_config passes through AotuRoadOrOpenFun or OpenModuleByType, which clear
 * pages and check open time, account level and dungeon progress before a per-feature opener adds a
 * popup, switches a tab or sends a server request; the caller can first walk the player to the
 * function's NPC through PageGate.MovePlayer and open the feature in the arrival callback. Other
 * helpers format durations and large numbers as localized text, send chat by tab, sort personal
 * weapons and gems, and turn drop data into merged reward lists. They also handle troop and
 * blood-brother pages, grey out UI, and toggle weapon effects. Almost all state is shared through
 * the global Info statics and page singletons such as PageGate.obj, so most calls assume those
 * exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviDex;
using JClass;
using JEvtSys;
using FastBuf;
using JDict;
using Proto;

public class CommonFun
{
    /// <summary>
    /// Divisor used by ChangeToNewShowValue: a value is shortened only when dividing it by this
    /// gives 10 or more, that is from 10,000,000 upward.
    /// </summary>
    const int changeStandard = 1000000;
    /// <summary>
    /// These public statics hold drag and pointer state shared by every caller; they start out as
    /// empty names, false and the default JUnitInfo.
    /// </summary>
    public static string curDragHeroName = string.Empty;
    public static string curPointEnterHeroName = string.Empty;
    public static bool isDraggingTeamHero = false;
    public static JUnitInfo CurDragInfo = default(JUnitInfo);

#region 监听

    private static System.Action onListen;

    public CommonFun()
    {
    }

#endregion

#region 获取时间

    /// <summary>
    /// Converts a count of seconds into one localized string for its largest non-zero unit. For
    /// example, 3725 seconds becomes 1 h 2 min 5 s, so the hour branch picks UI21586 with "1" and
    /// "2"; 125 seconds gives UI21587 with "2". Zero or negative input leaves every component at or
    /// below zero, so the result is an empty string.
    /// </summary>
    public static string GetTotalTime(int _OverTime)
    {
        string _result = string.Empty;
        // The (hours, minutes, seconds) constructor normalizes the seconds, so 90000 becomes Days
        // 1 and Hours 1, and each branch below reads a single component.
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, _OverTime);
        // Any span of a day or more is shown with the fixed number 12, not the real day or hour
        // count.
        if (timeSpan.Days > 0)
        {
            _result = 12 + STR.Get("UI0171");
        }
        else if (timeSpan.Hours > 0)
        {
            // From 12 hours up, only the hour count is shown with the UI0171 suffix; shorter spans
            // also show minutes.
            if (timeSpan.Hours >= 12)
            {
                _result = timeSpan.Hours + STR.Get("UI0171");
            }
            else
            {
                _result = STR.Get("UI21586", timeSpan.Hours.ToString(), timeSpan.Minutes.ToString());
            }
        }
        else if (timeSpan.Minutes > 0)
        {
            _result = STR.Get("UI21587", timeSpan.Minutes.ToString());
        }
        else if (timeSpan.Seconds > 0)
        {
            _result = STR.Get("UI21588", timeSpan.Seconds.ToString());
        }
        return _result;
    }

    /// <summary>
    /// Formats a number for display, with integer division deciding the form. 12,345,678 /
    /// 1,000,000 = 12, which is at least 10, so the result is "12" plus the UI21579 suffix and the
    /// remainder is dropped; 9,999,999 gives 9, so the digits are shown in full. Negative values
    /// divide to zero or below and are always shown in full.
    /// </summary>
    public static string ChangeToNewShowValue(int value)
    {
        string _result = string.Empty;
        int _tempValue = value / changeStandard;
        if (_tempValue >= 10)
        {
            _result = _tempValue + STR.Get("UI21579");
        }
        else
        {
            _result = value.ToString();
        }
        return _result;
    }

#endregion

#region 聊天

    #region 发送聊天

    /// <summary>
    /// Checks the text, then sends it through JDRChatClient on the chosen tab and stamps the tab's
    /// last-send time in Info. Tab types not listed in the switch send nothing.
    /// </summary>
    public static void SendChatMsg(string chatMsg, Info.ChatTabType chatType)
    {
        // A separate local is needed because ReplaceBanChat takes it by ref; reassigning it leaves
        // the caller's chatMsg untouched.
        string msgCheck = string.Empty;
        msgCheck = chatMsg;

        // An empty message, any newline, or a leading space (IndexOf returns 0) drops the message
        // silently. A null chatMsg throws here on Length.
        if (msgCheck.Length == 0 || msgCheck.Contains("\n") || (msgCheck.IndexOf(" ") == 0)) return;

        // Runs before the switch, so the normal and guild requests carry the replaced text.
        STR.ReplaceBanChat(ref msgCheck);

        switch (chatType)
        {
            case Info.ChatTabType.Normal:
                JDRChatClient.single.ChatREQ(msgCheck, false);
                Info.lastNormalCD = System.DateTime.Now;
                break;
            case Info.ChatTabType.Team:
                JDRChatClient.single.TroopChat_REQ(chatMsg, false, true);
                Info.lastTeamChat = System.DateTime.Now;
                break;
            case Info.ChatTabType.Guild:
                // Without a guild, nothing goes to the server; a local notice built from UI21183
                // and UI0715 is added to the guild chat list.
                if (!Info.IsExistGuild())
                {
                    Info.AddGuildChatMsg(
                        new JChatMsg
                        {
                            m_eType = JChatMsg.Type.eNotice,
                            m_strNick = STR.Get("UI21183"),
                            m_strMsg = STR.Get("UI0715"),
                        }, false, true, false);
                }
                else
                {
                    // Logs the outgoing guild text as a warning before it is sent.
                    GameDebug.LogWarning("strChat__:" + msgCheck);

                    JDRChatClient.single.ChatGuild_REQ(msgCheck, false);
                    Info.lastGuildCD = System.DateTime.Now;
                }
                break;
        }
    }
#endregion

#endregion
    #region 寻路并且触发Npc功能
    /// <summary>
    /// Walks the player to an NPC and runs action on arrival. If there is no NPC config row, no
    /// move starts and action never runs. SetNpcId is called before MovePlayer so the player
    /// already carries the target NPC id while walking.
    /// </summary>
    static void AutoRoadToNpcAndDoFunc(int npcId, Action action)
    {
        Npcbase_config npcConfig = ConfigMgr.getInstance().getByEntry<Npcbase_config>(npcId);
        if (npcConfig != null)
        {
            Vector3 npcPos = new Vector3(npcConfig.PosX, npcConfig.PosY, npcConfig.PosZ);
            PageGate.obj.CurPlayer.SetNpcId(npcId);
            // MovePlayer is called on the PageGate found by FindObjectOfType, while the player
            // itself comes from PageGate.obj; both must refer to a live gate scene.
            UnityEngine.Object.FindObjectOfType<PageGate>().MovePlayer(npcPos, delegate()
            {
                    // The action runs first, and only then is the player's position set to
                    // Info.JustWillTriggerCBPos.
                    action();
                    PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;
            });
        }
    }
    #endregion

    #region 寻路 并且 打开功能

    /// <summary>
    /// 自动寻路并且打开某功能界面
    /// </summary>
    /// <param name="isAutiRoad">判断 是否自动寻路</param>
    /// <param name="btnGoToFunId">触发功能的Id</param>
    public static void AotuRoadOrOpenFun(bool isAutiRoad, int btnGoToFunId)
    {        
        //策划要求:无论是否还有战斗没结束，都移除当前page，包括寻路中
        if(PageGate.obj != null && PageGate.obj.GetCameraDoing())
        {
            //当摄像机在做动作时禁止获取全部数据
            PageGate.obj.RenewCheckPlayerStateData();
            // While the gate camera is animating, the call only refreshes the player-state data
            // and returns, so no page is removed and nothing opens.
            return;
        }
        
        // Pops pages until PageGate is focused, at most 11 pops, so the feature opens over the
        // gate scene rather than over another popup.
        RemoveTopBreak();

        if (PageMainUi.obj != null)
        {
            PageMainUi.obj.CloseNavFunction(3, false);
        }

        // Auto-road chain: the function id finds its config row, whose NpcId finds the NPC
        // position. The feature opens in the arrival callback. If either lookup returns null, the
        // call ends with nothing opened.
        if (isAutiRoad)
        {
            function_limitlevel_config funcConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(btnGoToFunId);
            if (funcConfig != null)
            {
                Npcbase_config npcConfig = ConfigMgr.getInstance().getByEntry<Npcbase_config>(funcConfig.NpcId);
                if (npcConfig != null)
                {
                    Vector3 npcPos = new Vector3(npcConfig.PosX, npcConfig.PosY, npcConfig.PosZ);
                    PageGate.obj.CurPlayer.SetNpcId(funcConfig.NpcId);
                    UnityEngine.Object.FindObjectOfType<PageGate>().MovePlayer(npcPos, delegate()
                    {
                        // The callback casts the config row's Id, which is the same id looked up,
                        // back to LJFunType, so OpenModuleByType runs all its gates again on
                        // arrival.
                        CommonFun.OpenModuleByType((LJFunType)funcConfig.Id);
                        PageGate.obj.CurPlayer.Pos = Info.JustWillTriggerCBPos;
                    });
                }
            }
        }
        else
        {
            function_limitlevel_config funcConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(btnGoToFunId);
            if (funcConfig != null)
            {
                // Returning here means the -1 branch below is reached only when no config row
                // exists for the id.
                CommonFun.OpenModuleByType((LJFunType)funcConfig.Id);
                return;
            }

            //八日七夜 -1
            if (btnGoToFunId == -1)
            {
                // Id -1 has no config row of its own; it opens the random quest tutorial popup,
                // but only while TaskDataMgr.bOpenRandomQuestUI is true.
                if (TaskDataMgr.bOpenRandomQuestUI)
                {
                    PageMgr.Add("PopupRandomQuestTutorial");
                }
            }
        }
    }
    #endregion

    #region 打开功能模块
    /// <summary>
    /// Gates and opens one feature. The chat page is closed first. Lenus and Fight3V3 are swapped
    /// for whichever arena is open now; every other type must be inside its configured open time.
    /// The account level must then pass IsFuncOpenByType. Any failed gate shows a system message
    /// and returns before the switch, so the opener runs only when every gate passes.
    /// </summary>
    public static void OpenModuleByType(LJFunType funType)
    {
        //打开模块干掉聊天
        if (PageChat.obj != null)
        {
            PageMgr.RemoveTop(PageChat.obj);
        }

        if (funType == LJFunType.Lenus || funType == LJFunType.Fight3V3)
        {
            // JudgeLenusOpenType returns 28, 8 or -1. Whatever comes back replaces funType, so a
            // request for one arena type can open the other, and the level check and switch below
            // use the replaced type.
            int vsOpenType = CommonFun.JudgeLenusOpenType();
            if (vsOpenType == -1)
            {
                //未在开放时间内提醒
                PageMgr.AddSystemMessage(STR.Get("UI25485"), string.Empty, string.Empty, string.Empty);
                return;
            }
            else
            {
                funType = (LJFunType)vsOpenType;
            }
        }
        else
        {
            bool isInOpenTime = CommonFun.JudgeModuleIsInOpenTime((int)funType);
            if (!isInOpenTime)
            {
                //未在开放时间内提醒
                PageMgr.AddSystemMessage(STR.Get("UI25485"), string.Empty, string.Empty, string.Empty);
                return;
            }
        }

        //未开放功能提示
        bool isFuncOpen = ConfigMgrHelper.IsFuncOpenByType((int)funType, Info.accountLv);
        if (!isFuncOpen)
        {
            //未开启提示
            int funOpenLv = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId((int)funType);
            // When the level is too low, the message shows the function name, localized from the
            // config Name key, and the required level.
            if (funOpenLv > Info.accountLv)
            {
                string funName = GetModuleNameByType(funType);
                PageMgr.AddSystemMessage(STR.Get("UI24293", STR.Get(funName), funOpenLv.ToString()), string.Empty, string.Empty, string.Empty);
            }
            else
            {
                // The level is enough but the function is still closed, so the row's Dungeon field
                // is treated as the progress requirement. -1 means there is none, and then no
                // message is shown.
                function_limitlevel_config fConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)funType);
                if (fConfig.Dungeon != -1)
                {
                    // Dungeon numbers map to chapter and index with 5 dungeons per chapter. For
                    // 12: 12 % 5 = 2, so chap = 12 / 5 + 1 = 3 and idx = 2. For 10: 10 % 5 = 0, so
                    // chap = 2 and idx = 5.
                    int chap = (fConfig.Dungeon % 5 == 0) ? (fConfig.Dungeon / 5) : (fConfig.Dungeon / 5 + 1);
                    int idx = fConfig.Dungeon % 5 == 0 ? 5 : fConfig.Dungeon % 5;
                    string dungeonPass = STR.Get("UI21354", chap.ToString(), idx.ToString());
                    PageMgr.AddSystemMessage(STR.Get("UI24052"), dungeonPass, string.Empty, string.Empty);
                }
            }
            // Returns after the level gate fails whether or not a message was shown.
            return;
        }

        // Several types share one opener, for example every guild sub-feature opens the guild.
        // FormATeam does nothing, Guide only logs an error, and a type with no case falls through
        // with nothing opened.
        switch (funType)
        {
            case LJFunType.Goddess:
                OpenGodNess();
                break;
            case LJFunType.GuildOfferReward:
                OpenGuild();
                break;
            case LJFunType.GuildBlackSmith:
                OpenGuild();
                break;
            case LJFunType.GuildWelfare:
                OpenGuild();
                break;
            case LJFunType.GuildContribute:
                OpenGuild();
                break;
            case LJFunType.GuildBattle:
                OpenGuild();
                break;
            case LJFunType.GuildShop:
                OpenGuild();
                break;
            case LJFunType.Lenus:
                OpenLenus();
                break;
            case LJFunType.MultiArena:
                OpenArena();
                break;
            case LJFunType.EquipStar:
                OpenStarMap();
                break;
            case LJFunType.EquipStone:
                OpenEquip();
                break;
            case LJFunType.Guild:
                OpenGuild();
                break;
            case LJFunType.DailyTask:
                OpenDailyTask();
                break;
            case LJFunType.BetLenus:
                OpenBetLenus();
                break;
            case LJFunType.UnLockTask:
                OpenTask();
                break;
            case LJFunType.UnLockAdA:
                OpenAdA();
                break;
            case LJFunType.Labyrinth:
                OpenLabyrinth();
                break;
            case LJFunType.Nobility:
                OpenJazz();
                break;
            case LJFunType.ExclusiveWeapon:
                OpenPersonalEquip();
                break;
            case LJFunType.WeaponForge:
                OpenSmith();
                break;
            case LJFunType.WeaponInherit:
                OpenSmith();
                break;
            case LJFunType.WeaponSmelt:
                OpenSmith();
                break;
            case LJFunType.RankingList:
            {
                OpenRankList();
                break;
            }
            case LJFunType.KngihtTrail:
                OpenTeamDungeonKngihtTrail();
                break;
            case LJFunType.MasterChallenge:
                OpenTeamDungeonMasterChallenge();
                break;
            case LJFunType.EquipmentForge:
                OpenSmith();
                break;
            case LJFunType.Alliance:
                BloodBrotherChat();
                break;
            case LJFunType.Fight3V3:
                OpenTeamLenus();
                break;
            case LJFunType.Guide:
                GameDebug.LogError("function_limitlevel_config is error about Guide!!");
                break;
            case LJFunType.DwarfMine:
                OpenDwarfMine();
                break;
            case LJFunType.VarietyShop:
                OpenVarietyShop();
                break;
            case LJFunType.Dup:
                OpenDungeon();
                break;
            case LJFunType.AcountInfo:
                OpenAccountInfo();
                break;
            case LJFunType.RankList:
                OpenRankList();
                break;
            case LJFunType.Bag:
                OpenAllItemBag();
                break;
            case LJFunType.ShopMall:
                OpenShopMall();
                break;
            case LJFunType.BloodBrotherCreate:
                OpenCreateBloodBrother();
                break;
            case LJFunType.FormATeam:
                break;
            case LJFunType.GameLive:
                OpenGameLive();
                break;
            case LJFunType.FightTower:
                OpenFightTower();
                break;
            case LJFunType.ActionDeal:
                OpenActionDeal();
                break;
            case LJFunType.TaiBanChallenge:
                OpenTaiBanChallengeTip();
                break;
            case LJFunType.RechargeActivity:
                OpenChargeActivity();
                break;
			case LJFunType.eAssistant:
				OpenAssistant();
				break;
        }
    }

	
	/// <summary>
	/// Like most openers below, this checks the page's static instance first, so a page that is
	/// already open is not added a second time.
	/// </summary>
	static void OpenAssistant()
	{
		if(PageAssistant.obj == null){
			PageMgr.Add("PopupAssistant");
		}
	}
	
    /// <summary>
    /// 根据功能类型得到其功能名称
    /// </summary>
    /// <param name="funType"></param>
    /// <returns></returns>
    public static string GetModuleNameByType(JClass.LJFunType funType)
    {
        // Returns the config row's raw Name field, which is a key that callers pass to STR.Get, or
        // an empty string when no row exists. GetFunNameLimitedLvId returns the localized text
        // instead.
        string moduleName = string.Empty;
        function_limitlevel_config fConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)funType);
        if (fConfig != null)
        {
            return fConfig.Name;
        }
        return moduleName;
    }

    static void OpenPersonalEquip()
    {
        //找到第一个满足条件的英雄，战力最大
        long unitUid = -1;
        short unitTargetStart = 0;
        long personalId = -1;

        // Opens the first unit in the existing-unit list, whatever order that list has, on hero
        // page tab 4 with personal id -1. With no units, nothing opens.
        List<JClass.JUnitInfo> listAllUnitInfo = Info.GetUnitInfoListRealExist();
        if (listAllUnitInfo.Count > 0)
        {
            JClass.JUnitInfo testUnitInfo = listAllUnitInfo[0];
            if (testUnitInfo != null)
            {
                unitUid = testUnitInfo.m_nUnitUID;
                PageUnitInfo.OpenHeroPageByTab(unitUid, personalId, 4);
            }
        }
    }

    static void OpenSmith()
    {
        // Shared by forge, inherit, smelt and equipment forge; each of them opens the same weapon
        // popup with no tab choice.
        if (PopupExclusiveWeaponMain.Obj == null)
        {
            PopupExclusiveWeaponMain popupExclusiveWeaponMain = PageMgr.Add("PopupExclusiveWeaponMain") as PopupExclusiveWeaponMain;
        }
    }

    static void OpenCreateBloodBrother()
    {
        // When an NPC config exists and Info.jBloodBrotherInfo.isTalkNpc is false, the NPC is
        // triggered at its position first. The popup is then set up for one of four cases: already
        // in a blood-brother team, no troop, troop leader, or troop member. An open page is reused
        // through PageBloodBrotherCreate.obj, otherwise a new one is added; both paths pass the
        // same SetDataInfo arguments.
        int _sendNpcId = CommonFun.GetModuleNpcIdByType(LJFunType.BloodBrotherCreate);

        Npcbase_config npcConfig = ConfigMgr.getInstance().getByEntry<Npcbase_config>(_sendNpcId);
        if (npcConfig != null && !Info.jBloodBrotherInfo.isTalkNpc)
        {
            PageGate.obj.OnTriggerNpc(new Vector3(npcConfig.PosX, npcConfig.PosY, npcConfig.PosZ));
        }

        // Membership is checked first, so a player already in a blood-brother team gets UI25697
        // even if they also lead a troop.
        if (Info.jBloodBrotherInfo.JudgeSelIsInBloodBrotherTeam(Info.jAccountInfo.BloodTeamId))
        {
            //成员离开血盟
            if (PageBloodBrotherCreate.obj == null)
            {
                PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                pageBloodBrotherCreate.SetDataInfo(false, true, "UI25697", 1);
            }
            else
            {
                PageBloodBrotherCreate.obj.SetDataInfo(false, true, "UI25697", 1);
            }
        }
        else
        {
            // A null troop or an empty member list counts as having no troop.
            if (Info.mySelfTroopInfo == null || Info.mySelfTroopInfo.list.Count <= 0)
            {
                //队长点确定申请创建血盟
                if (PageBloodBrotherCreate.obj == null)
                {
                    PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                    pageBloodBrotherCreate.SetDataInfo(false, true, "UI25698", 1);
                }
                else
                {
                    PageBloodBrotherCreate.obj.SetDataInfo(false, true, "UI25698", 1);
                }
            }
            else
            {
                bool isLeader = false;
                // Only the entry whose AccountId is the player's own and whose IsCaption flag is
                // set makes the player leader; leader and member receive different flags and
                // texts.
                foreach (TroopMemberInfo troopMember in Info.mySelfTroopInfo.list)
                {
                    if (Info.jAccountInfo.m_nAccountUID == troopMember.AccountId && troopMember.IsCaption)
                    {
                        isLeader = true;
                        break;
                    }
                }
                //队长可申请创建
                if (isLeader)
                {
                    if (PageBloodBrotherCreate.obj == null)
                    {
                        PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                        pageBloodBrotherCreate.SetDataInfo(true, false, "UI25696", 0);
                    }
                    else
                    {
                        PageBloodBrotherCreate.obj.SetDataInfo(true, false, "UI25696", 0);
                    }
                }
                else
                {
                    if (PageBloodBrotherCreate.obj == null)
                    {
                        PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                        pageBloodBrotherCreate.SetDataInfo(false, false, "UI25699", 0);
                    }
                    else
                    {
                        PageBloodBrotherCreate.obj.SetDataInfo(false, false, "UI25699", 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 进入血盟副本
    /// </summary>
    public static void BloodBrotherEnter()
    {
        // Walks to the BloodBrotherCreate NPC and runs OpenCreateBloodBrother on arrival. If the
        // NPC lookup for the returned id gives null, nothing happens.
        int _sendNpcId = CommonFun.GetModuleNpcIdByType(LJFunType.BloodBrotherCreate);
        AutoRoadToNpcAndDoFunc(_sendNpcId, OpenCreateBloodBrother);
    }

    /// <summary>
    /// 瞬间传送到血盟城
    /// </summary>
    public static void BloodBrotherSceneEnter()
    {
        // The first call sets PageGate.ChangeSceneToBloodBrother and loads the XueMeng_01 scene.
        // While the flag stays true, later calls only close the fight-waiting popup. Nothing in
        // this method sets the flag back to false, and without a PageGate nothing happens at all.
        if (PageGate.obj != null)
        {
            //等待服务器的响应
            if (!PageGate.ChangeSceneToBloodBrother)
            {
                //reset
                PageGate.ChangeSceneToBloodBrother = true;
                PageMgr.LoadScene("XueMeng_01", string.Empty);
            }
            else
            {
                if (PageFormATeamFightWaiting.obj)
                {
                    PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                }
            }
        }
    }

    public static void OpenBloodBrotherConfirmPage()
    {
        // Builds one fight state per troop member, all set to state 0, opens the waiting popup in
        // BloodBrother mode, and sends the agree request only when the player is the leader.
        // Info.mySelfTroopInfo must be non-null, and the popup is skipped entirely if one is
        // already open.
        if (PageFormATeamFightWaiting.obj == null)
        {
            // Starts true and becomes false only when the player appears in the list without
            // IsCaption, so a player who is missing from the list is treated as leader.
            bool _isLeader = true;
            long _selfTeamLeader = -1L;

            List<long> _formTeamInvitedFriList = new List<long>();
            List<TroopFightState> _troopFightState = new List<TroopFightState>();

            for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
            {
                TroopMemberInfo formTeamMemberInfo = Info.mySelfTroopInfo.list[i];
                if (formTeamMemberInfo != null)
                {
                    TroopFightState troopFightInfo = new TroopFightState();
                    troopFightInfo.AccountId = formTeamMemberInfo.AccountId;
                    troopFightInfo.state = 0;
                    _troopFightState.Add(troopFightInfo);

                    if (!formTeamMemberInfo.IsCaption && formTeamMemberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
                    {
                        _isLeader = false;
                    }
                    if (formTeamMemberInfo.IsCaption)
                    {
                        // If several members carry IsCaption, the last one in list order is sent
                        // as the leader.
                        _selfTeamLeader = formTeamMemberInfo.AccountId;
                    }
                    // The invite list holds every other member's id once; the player's own id and
                    // repeats are left out.
                    if (!_formTeamInvitedFriList.Contains(formTeamMemberInfo.AccountId) && formTeamMemberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        _formTeamInvitedFriList.Add(formTeamMemberInfo.AccountId);
                    }
                }
            }

            PageFormATeamFightWaiting pageFormATeamFightWaiting = PageMgr.Add("PopupFormATeamFightWaiting") as PageFormATeamFightWaiting;
            pageFormATeamFightWaiting.OpenUiOfNew(Info.mySelfTroopInfo, _troopFightState, PageFormATeamFightWaiting.PageEnterType.BloodBrother, 0f);

            if (_isLeader)
            {
                JDRChatClient.single.BloodBrotherAgreeOrRefuse_REQ(_formTeamInvitedFriList, Info.mySelfTroopInfo.TroopId, _selfTeamLeader, true, string.Empty, _troopFightState);
            }
        }
    }

    /// <summary>
    /// 获取发送Npc的Id
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetModuleNpcIdByType(LJFunType type)
    {
        // Returns the NpcId column of the function's config row, or -1 when the row is missing.
        int _sendNpcId = -1;

        function_limitlevel_config npcConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)type);
        if (npcConfig != null)
        {
            _sendNpcId = npcConfig.NpcId;
        }
        return _sendNpcId;
    }

    /// <summary>
    /// The NPC is triggered only when PageGate exists. A player already in a blood-brother team
    /// gets UI25697 and mode 1. A troop of 3 or more members gets UI25700 and mode 2. Anything
    /// smaller gets UI25698 and mode 1.
    /// </summary>
    static void BloodBrotherChat()
    {
        if (PageGate.obj != null)
        {
            int _sendNpcId = CommonFun.GetModuleNpcIdByType(LJFunType.Alliance);

            Npcbase_config npcConfig = ConfigMgr.getInstance().getByEntry<Npcbase_config>(_sendNpcId);
            if (npcConfig != null && !Info.jBloodBrotherInfo.isTalkNpc)
            {
                PageGate.obj.OnTriggerNpc(new Vector3(npcConfig.PosX, npcConfig.PosY, npcConfig.PosZ));
            }
        }

        bool isJoinedOtherTeam = false;
        isJoinedOtherTeam = Info.jBloodBrotherInfo.JudgeSelIsInBloodBrotherTeam(Info.jAccountInfo.BloodTeamId);
        if (!isJoinedOtherTeam)
        {
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count >= 3)
            {
                if (PageBloodBrotherCreate.obj == null)
                {
                    PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                    pageBloodBrotherCreate.SetDataInfo(false, true, "UI25700", 2);
                }
                else
                {
                    PageBloodBrotherCreate.obj.SetDataInfo(false, true, "UI25700", 2);
                }
            }
            else
            {
                if (PageBloodBrotherCreate.obj == null)
                {
                    PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                    pageBloodBrotherCreate.SetDataInfo(false, true, "UI25698", 1);
                }
                else
                {
                    PageBloodBrotherCreate.obj.SetDataInfo(false, true, "UI25698", 1);
                }
            }
        }
        else
        {
            if (PageBloodBrotherCreate.obj == null)
            {
                PageBloodBrotherCreate pageBloodBrotherCreate = PageMgr.Add("PopupBloodBrotherCreate") as PageBloodBrotherCreate;
                pageBloodBrotherCreate.SetDataInfo(false, true, "UI25697", 1);
            }
            else
            {
                PageBloodBrotherCreate.obj.SetDataInfo(false, true, "UI25697", 1);
            }
        }
    }

    /// <summary>
    /// 点击血盟详细（除队长）
    /// </summary>
    public static void OpenBloodBrotherDetail()
    {
        // Acts only when the player is not in a blood-brother team, the troop has at least 3
        // members and no waiting popup is open; in every other case it returns with no effect. It
        // gathers the leader id and the other members' ids the same way
        // OpenBloodBrotherConfirmPage does, and sends BloodBrotherRequest_REQ without opening a
        // page.
        bool isJoinedOtherTeam = false;
        isJoinedOtherTeam = Info.jBloodBrotherInfo.JudgeSelIsInBloodBrotherTeam(Info.jAccountInfo.BloodTeamId);

        if (!isJoinedOtherTeam)
        {
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count >= 3)
            {
                if (PageFormATeamFightWaiting.obj == null)
                {
                    long _selfTeamLeader = -1L;

                    List<long> _formTeamInvitedFriList = new List<long>();
                    List<TroopFightState> _troopFightState = new List<TroopFightState>();

                    for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                    {
                        TroopMemberInfo formTeamMemberInfo = Info.mySelfTroopInfo.list[i];
                        if (formTeamMemberInfo != null)
                        {
                            TroopFightState troopFightInfo = new TroopFightState();
                            troopFightInfo.AccountId = formTeamMemberInfo.AccountId;
                            troopFightInfo.state = 0;
                            _troopFightState.Add(troopFightInfo);

                            if (formTeamMemberInfo.IsCaption)
                            {
                                _selfTeamLeader = formTeamMemberInfo.AccountId;
                            }
                            if (!_formTeamInvitedFriList.Contains(formTeamMemberInfo.AccountId) && formTeamMemberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                            {
                                _formTeamInvitedFriList.Add(formTeamMemberInfo.AccountId);
                            }
                        }
                    }
                    JDRChatClient.single.BloodBrotherRequest_REQ(_formTeamInvitedFriList, Info.mySelfTroopInfo.TroopId, _selfTeamLeader, string.Empty);
                }
            }
        }
    }

    static void OpenRankList()
    {
        if (PageRankingList.Obj == null)
        {
            // Used for both RankingList and RankList.
            PageRankingList pageRankList = PageMgr.Add("PopupRankingList") as PageRankingList;
        }
    }
    static void OpenDwarfMine()
    {
        // Only requests the mine gather state from the server; no page is added here.
        JNetClient.Obj.MineGatherStateGet_REQ();
    }
    static void OpenVarietyShop()
    {
        if (PageShop.obj == null)
        {
            // Info.openShopUIType is written before the page is added, then SetType picks the
            // eShop view. OpenShopMall follows the same order with ShopMall and eShopMall.
            Info.openShopUIType = LJFunType.VarietyShop;
            PageShop pageShop = PageMgr.Add("PopupShop") as PageShop;
            pageShop.SetType(EShopType.eShop, 0);
        }
    }
    static void OpenShopMall()
    {
        if (PageShop.obj == null)
        {
            Info.openShopUIType = LJFunType.ShopMall;
            PageShop pageShop = PageMgr.Add("PopupShop") as PageShop;
            pageShop.SetType(EShopType.eShopMall, 0);
        }
    }
    public static void OpenAdA()
    {
        // Fewer than 3 units in RealyFightTeam blocks entry with UI21501.
        int itemCount = Info.jAccountInfo.RealyFightTeam.Count;
        if (itemCount < 3)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21501"), string.Empty, string.Empty, string.Empty);
            return;
        }
        if (PageAdA_Entrance.obj == null)
        {
            PageMgr.Add("PageAdA_Entrance");
            // troopFightType is set before TerminateBattleWithOutByType runs, and the same value
            // is passed to it. The team openers below follow the same order with their own
            // PartyType.
            Info.troopFightType = PartyType.AdA;
            XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
        }
    }
    public static void OpenLabyrinth()
    {
        if (PageLabyrinthOfNew.obj == null)
        {
            PageLabyrinthOfNew pageLabyrinthOfNew = PageMgr.Add("PopupLabyrithOfNew") as PageLabyrinthOfNew;
        }
    }
    static void OpenJazz()
    {
        // All three PageEquipment openers act only when no equipment page exists, so an open page
        // keeps its current tab rather than switching to Jazz, Starts or Info.
        if (PageEquipment.Instance == null)
        {
            PageEquipment pageEquipment = PageMgr.Add("PopupEquipment") as PageEquipment;
            pageEquipment.OpenTabByType(OpenInfoType.Jazz);
        }
    }
    static void OpenStarMap()
    {
        if (PageEquipment.Instance == null)
        {
            PageEquipment pageEquipment = PageMgr.Add("PopupEquipment") as PageEquipment;
            pageEquipment.OpenTabByType(OpenInfoType.Starts);
        }
    }

    static void OpenAccountInfo()
    {
        if (PageEquipment.Instance == null)
        {
            PageEquipment pageEquipment = PageMgr.Add("PopupEquipment") as PageEquipment;
            pageEquipment.OpenTabByType(OpenInfoType.Info);
        }
    }
    static void OpenTeamLenus()
    {
        if (PageTeamLenus.obj == null)
        {
            // Unlike the other openers, this one asks PageTeamLenusManager to open the page
            // instead of adding it directly.
            PageTeamLenusManager.single.RequestOpenTeamLenus();
            Info.troopFightType = PartyType.TeamLenus;
            XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
        }
    }
    public static void OpenDungeon()
    {
        PageMgr.LoadScene(PageMgr.DungeonSceneName, string.Empty);
    }
    public static void OpenPageSelectZone()
    {
        // Inside the dungeon scene, the zone popup is added straight away. From any other scene,
        // the dungeon scene loads with "OpenSelectZone" as its second argument.
        if (Application.loadedLevelName == PageMgr.DungeonSceneName)
        {
            if (PageSelectZone.obj == null)
            {
                PageMgr.Add("PopupSelectZone");
            }
        }
        else
        {
            PageMgr.LoadScene(PageMgr.DungeonSceneName, "OpenSelectZone");
        }
    }
    static void OpenEquip()
    {
        //找到第一个满足条件的英雄，战力最大
        long unitUid = -1;
        short unitTargetStart = 0;
        long personalId = -1;

        // Same selection as OpenPersonalEquip, using the first unit in the list, but the hero page
        // opens on tab 3.
        List<JClass.JUnitInfo> listAllUnitInfo = Info.GetUnitInfoListRealExist();
        if (listAllUnitInfo.Count > 0)
        {
            JClass.JUnitInfo testUnitInfo = listAllUnitInfo[0];
            if (testUnitInfo != null)
            {
                unitUid = testUnitInfo.m_nUnitUID;
                PageUnitInfo.OpenHeroPageByTab(unitUid, personalId, 3);
            }
        }
    }
    static void OpenGuild()
    {
        if (PageGuildInfo.obj == null)
        {
            // Only sends the guild list request and registers an acknowledgement callback under 79
            // with "open_guild"; no guild page is added here.
            JNetClient.Obj.GuildList_REQ();
            CommandMgr.sharedMgr().AddAckCallBack(79, "open_guild", 0f);
        }
    }
    static void OpenDailyTask()
    {
        // Has no existing-page check, so each call adds another daily task popup; OpenTask and
        // OpenAllItemBag behave the same way.
        PageDailyTask pageDailyTask = PageMgr.Add("PopupDailyTask") as PageDailyTask;
    }
    static void OpenBetLenus()
    {
    }
    static void OpenTask()
    {
        PageStoryQuestList pageStoryQuestList = PageMgr.Add("PopupStoryQuestList") as PageStoryQuestList;
    }
    static void OpenLenus()
    {
        if (PageLenus.obj == null)
        {
            PageMgr.Add("PopupLenus");
        }
    }
    static void OpenGodNess()
    {
        if (PageTeamDungeon.obj == null)
        {
            PageTeamDungeon pageTeamDungeon = PageMgr.Add("PopupTeamDungeon") as PageTeamDungeon;
            // The three team-dungeon openers differ only in tab: 0 here, 1 for knight trial and 2
            // for master challenge. The last two also set troopFightType.
            pageTeamDungeon.ChangeTab(0);
        }
    }
    static void OpenGameLive()
    {
        if (PageGameLive.obj == null)
        {
            PageMgr.Add("PopupGameLive");
        }
    }
    static void OpenTeamDungeonKngihtTrail()
    {
        if (PageTeamDungeon.obj == null)
        {
            PageTeamDungeon pageTeamDungeon = PageMgr.Add("PopupTeamDungeon") as PageTeamDungeon;
            pageTeamDungeon.ChangeTab(1);
            Info.troopFightType = PartyType.TeamTrialBattle;
            XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
        }
    }
    static void OpenTeamDungeonMasterChallenge()
    {
        if (PageTeamDungeon.obj == null)
        {
            PageTeamDungeon pageTeamDungeon = PageMgr.Add("PopupTeamDungeon") as PageTeamDungeon;
            pageTeamDungeon.ChangeTab(2);
            Info.troopFightType = PartyType.TeamTyrantBattle;
            XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
        }
    }
    static void OpenFightTower()
    {
        // Config row 42's Dungeon field is the required normal-dungeon progress. If the current
        // dungeon is below it, or the row is missing, nothing opens and no message is shown.
        function_limitlevel_config npcConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(42);
        if (npcConfig != null)
        {
            int dungeonCount = npcConfig.Dungeon;
            int curDungeon = Info.GetCurrentDungeon(EDunType.eDunNomal);
            if (curDungeon >= dungeonCount)
            {
                if (PageFightTower.Obj == null)
                {
                    // Requests the tower data, then adds the popup in the same call, without
                    // waiting for the reply.
                    JNetClient.Obj.RequestFigtTourInfo();
                    PageMgr.Add("PopupFightTower");
                }
            }
        }
    }

    public static void OpenChargeActivity()
    {
        // Only sends the charge-info request; no page is added here.
        JNetClient.Obj.RequestGetChargeInfo_REQ();
    }

    static void OpenActionDeal()
    {
        if (PageAuction.obj == null)
        {
            PageMgr.Add("PopupAuction");

        }
    }
    static void OpenArena()
    {
        if (PageArena.obj == null)
        {
            PageArena pageArena = PageMgr.Add("PopupArena") as PageArena;
        }
    }

    static void OpenAllItemBag()
    {
        PageAllItemBag pageBag = PageMgr.Add("PopupAllItemBag") as PageAllItemBag;
        pageBag.InitData(PageAllItemBag.EBagTabType.eAll);
    }

    static void OpenTaiBanChallengeTip()
    {
        // Opens the same tutorial popup that AotuRoadOrOpenFun opens for id -1.
        PageMgr.Add("PopupRandomQuestTutorial");
    }

    #endregion

#region public static fun

    /// <summary>
    /// 设置特效挂点层级
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="layer"></param>
    public static void SetObjLayer(Transform tr,string layer)
    {
        // The no-argument GetComponentsInChildren includes tr itself and skips inactive children,
        // so objects that are inactive at call time keep their old layer.
        Transform[] trChildren = tr.GetComponentsInChildren<Transform>();
        foreach (Transform _child in trChildren)
        {
            _child.gameObject.layer = LayerMask.NameToLayer(layer);
        }
    }

    /// <summary>
    /// 根据英雄Id获取英雄UID
    /// </summary>
    /// <param name="unitId"></param>
    /// <returns></returns>
    public static long GetUnitUIDByUnitId(int unitId)
    {
        // Returns 0 when no unit matches. unitId is compared with m_sUnitID cast to short, so an
        // id outside the short range never matches. The search is linear and stops at the first
        // match.
        long _uid = 0L;                     //  没找到为0

        List<JClass.JUnitInfo> listAllUnitInfo = Info.GetUnitInfoListRealExist();
        if (listAllUnitInfo.Count > 0)
        {
            JClass.JUnitInfo testUnitInfo = null;
            foreach (JClass.JUnitInfo _child in listAllUnitInfo)
            {
                if (unitId == (short)_child.m_sUnitID)
                {
                    testUnitInfo = _child;
                    break;
                }
            }
            if (testUnitInfo != null)
            {
                _uid = testUnitInfo.m_nUnitUID;
            }
        }
        return _uid;
    }

    /// <summary>
    /// 专武排序规则 越小越靠前 按Id排序
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static int SortPersonalWeapon(PersonalEquip left, PersonalEquip right)
    {
        // Comparison for List.Sort. Lower UnitID comes first. For the same unit, higher EquipEvo,
        // then higher Lv, then higher EquipID come first. Example: two weapons of UnitID 3 with
        // EquipEvo 2 and 1 give -1, so the evo-2 one sorts first. When either config is missing
        // the pair counts as equal.
        PerEquip_config leftEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(left.EquipID);
        PerEquip_config rightEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(right.EquipID);

        if (leftEquipConfig == null || rightEquipConfig == null)
        {
            return 0;
        }

        //越小越靠前
        if (leftEquipConfig.UnitID > rightEquipConfig.UnitID)
        {
            return 1;
        }
        else if (leftEquipConfig.UnitID < rightEquipConfig.UnitID)
        {
            return -1;
        }
        else //相同的英雄 根据进阶排序
        {
            if (leftEquipConfig.EquipEvo > rightEquipConfig.EquipEvo)
            {
                return -1;
            }
            else if (leftEquipConfig.EquipEvo < rightEquipConfig.EquipEvo)
            {
                return 1;
            }
            else
            {
                //进阶相同根据等级排序
                if (leftEquipConfig.Lv > rightEquipConfig.Lv)
                {
                    return -1;
                }
                else if (leftEquipConfig.Lv < rightEquipConfig.Lv)
                {
                    return 1;
                }
                else
                {
                    if (leftEquipConfig.EquipID > rightEquipConfig.EquipID)
                    {
                        return -1;
                    }
                    else if (leftEquipConfig.EquipID < rightEquipConfig.EquipID)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 宝石排序 越大越靠前
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static int SortUnitEquipItem(UnitEquipItem left, UnitEquipItem right)
    {
        // Comparison for List.Sort. Lower EquipType comes first. Within a type, higher Lv, then
        // higher GemEvo, then higher item score come first. Example: same type, Lv 5 against Lv 3
        // returns -1, so Lv 5 sorts first. Both scores are computed before the null check, so
        // GetUnitEquipItemScore runs even when a config is missing and the pair counts as equal.
        Gem_config gemEquipConfigLeft = ConfigMgr.getInstance().getByEntry<Gem_config>(left.ConfigId);
        Gem_config gemEquipConfigRight = ConfigMgr.getInstance().getByEntry<Gem_config>(right.ConfigId);

        float leftScore = Info.jNewUnitEquipItem.GetUnitEquipItemScore(left);
        float rightScore = Info.jNewUnitEquipItem.GetUnitEquipItemScore(right);

        if (gemEquipConfigLeft == null || gemEquipConfigRight == null) { return 0; }

        if (left.EquipType > right.EquipType)           //类型从小到大
        {
            return 1;
        }
        else if (left.EquipType < right.EquipType)
        {
            return -1;
        }
        else
        {
                if (left.Lv < right.Lv)
                {
                    return 1;
                }
                else if (left.Lv > right.Lv)
                {
                    return -1;
                }
                else
                {
                    if (gemEquipConfigLeft.GemEvo < gemEquipConfigRight.GemEvo)
                    {
                        return 1;
                    }
                    else if (gemEquipConfigLeft.GemEvo > gemEquipConfigRight.GemEvo)
                    {
                        return -1;
                    }
                    else//宝石同阶再按评分排
                    {
                        if (leftScore < rightScore)
                        {
                            return 1;
                        }
                        else if (leftScore > rightScore)
                        {
                            return -1;
                        }
                        return 0;
                    }
                    
                }
        }
    }

    /// <summary>
    /// 判断服务器开放的是哪个公会战
    /// </summary>
    /// <returns></returns>
    public static int JudgeLenusOpenType()
    {
        // Checks function ids 8 and 28 against their open times. 28 wins when both are open, 8 is
        // returned when only it is open, and -1 when neither is. OpenModuleByType casts the result
        // to LJFunType.
        int openFunType = -1;
        bool is3v3 = JudgeModuleIsInOpenTime(8);
        bool is5v5 = JudgeModuleIsInOpenTime(28);
        if (is5v5)
        {
            openFunType = 28;
        }
        else if (is3v3)
        {
            openFunType = 8;
        }
        return openFunType;
    }

    /// <summary>
    /// Localized name of a function id, or an empty string when no config row exists.
    /// </summary>
    public static string GetFunNameLimitedLvId(int limitId)
    {
        function_limitlevel_config migangConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(limitId);
        if (migangConfig != null)
        {
            return STR.Get(migangConfig.Name);
        }
        return string.Empty;
    }

    /// <summary>
    /// 判断功能是否是开放时间
    /// </summary>
    /// <param name="funType"></param>
    public static bool JudgeModuleIsInOpenTime(int funType)
    {
        // Returns false when the config row is missing and true when IsOpenByTime is 0. Otherwise
        // OpenDay decides the weekday and OpenTime decides the time of day, both read from
        // TimeMgr's server time. The method is true if any OpenTime window contains the current
        // time.
        bool isInOpenTime = false;
        function_limitlevel_config fConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(funType);
        if (fConfig != null)
        {
            if (fConfig.IsOpenByTime == 0)
            {
                isInOpenTime = true;
                return isInOpenTime;
            }
            else
            {
                #region 先判断周期，再判断开放时间
                // An empty OpenDay falls to the else branch near the end, where the function is
                // open only if OpenTime is also empty.
                if (!string.IsNullOrEmpty(fConfig.OpenDay))
                {
                    List<int> listDay = new List<int>();
                    string[] day = fConfig.OpenDay.Split('|');
                    if (day.Length > 0)
                    {
                        foreach (string week in day)
                        {
                            // Days are '|'-separated integers. A non-numeric entry throws a
                            // FormatException from int.Parse.
                            listDay.Add(int.Parse(week));
                        }
                    }
                    // DayOfWeek casts to 0 for Sunday through 6 for Saturday, so OpenDay "0|6"
                    // means weekends.
                    int weekDay = (int)(TimeMgr.getInstance().ServerDateTime.DayOfWeek);

                    if (listDay.Contains(weekDay))
                    {
                        if (string.IsNullOrEmpty(fConfig.OpenTime))
                        {
                            isInOpenTime = true;
                            return isInOpenTime;
                        }
                        else
                        {
                            // Windows are separated by '_' and each one is written "begin|end" as
                            // four-digit HHMM. For example, "1200|1330_2000|2130" gives two
                            // windows.
                            string[] fullTimes = fConfig.OpenTime.Split('_');
                            foreach (string timeFull in fullTimes)
                            {
                                // Empty segments, such as the one after a trailing '_', are
                                // skipped. A segment without '|' is skipped as well and leaves the
                                // result unchanged.
                                if (timeFull != string.Empty && timeFull != "")
                                {
                                    string[] times = timeFull.Split('|');
                                    if (times.Length > 1)
                                    {
                                        string beginTime = times[0];
                                        string endTime = times[1];
                                        // The hour is the first two characters and the minute the
                                        // last two, so "1330" becomes 13 and 30. A time of two
                                        // characters or fewer yields an empty string, and
                                        // int.Parse then throws.
                                        string beginHour = CommonFun.GetStringBefore(beginTime, 2);
                                        string beginMinute = CommonFun.GetStringLastChar(beginTime, 2);
                                        string endHour = CommonFun.GetStringBefore(endTime, 2);
                                        string endMinute = CommonFun.GetStringLastChar(endTime, 2);
                                        int curHour = TimeMgr.getInstance().ServerDateTime.Hour;
                                        int curMinute = TimeMgr.getInstance().ServerDateTime.Minute;

                                        int startHour = int.Parse(beginHour);
                                        int startMinute = int.Parse(beginMinute);
                                        int closeHour = int.Parse(endHour);
                                        int closeMinute = int.Parse(endMinute);
                                        // Example at 13:10 with window "1200|1330": 13 > 12, and
                                        // 13 equals the close hour with 10 < 30, so the function
                                        // is open and the loop stops. At 21:45 the first window
                                        // fails (21 > 13), and the second, "2000|2130", fails
                                        // because 45 ≥ 30, so the result is false. Both minute
                                        // branches below apply the same close check.
                                        if (curHour > startHour)
                                        {
                                            if (curMinute >= startMinute)
                                            {
                                                if (curHour < closeHour)
                                                {
                                                    isInOpenTime = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (curHour == closeHour)
                                                    {
                                                        if (curMinute < closeMinute)
                                                        {
                                                            isInOpenTime = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            isInOpenTime = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        isInOpenTime = false;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (curHour < closeHour)
                                                {
                                                    isInOpenTime = true;
                                                    break;
                                                }
                                                else
                                                {
                                                    if (curHour == closeHour)
                                                    {
                                                        if (curMinute < closeMinute)
                                                        {
                                                            isInOpenTime = true;
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            isInOpenTime = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        isInOpenTime = false;
                                                    }
                                                }
                                            }
                                        }
                                        else if (curHour == startHour)
                                        {
                                            // When the current hour equals the start hour, being
                                            // at or past the start minute is enough; the close
                                            // time is not consulted here.
                                            if (curMinute >= startMinute)
                                            {
                                                isInOpenTime = true;
                                                break;
                                            }
                                            else
                                            {
                                                isInOpenTime = false;
                                            }
                                        }
                                        else//curHour < startHour
                                        {
                                            isInOpenTime = false;
                                        }
                                    }
                                }
                                else
                                {
                                    isInOpenTime = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        isInOpenTime = false;
                    }
                }
                else//只在日期内开放不需要判断时间点
                {
                    // OpenDay is empty, so OpenTime is not parsed at all; only an empty OpenTime
                    // makes the function open.
                    if (string.IsNullOrEmpty(fConfig.OpenTime))
                    {
                        isInOpenTime = true;
                        return isInOpenTime;
                    }
                    else
                    {
                        isInOpenTime = false;
                    }
                }
                #endregion
            }
        }
        return isInOpenTime;
    }

    /// <summary>
    /// 获取字符串中从后往前num个字符
    /// </summary>
    /// <param name="str"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string GetStringLastChar(string str, int num)
    {
        // Returns the last num characters, but only when the string is strictly longer than num.
        // ("1330", 2) gives "30", while ("30", 2) gives an empty string. A null string throws.
        string resultStr = string.Empty;
        int beginIndex = 0;
        if (str.Length > num)
        {
            beginIndex = str.Length - num;
            resultStr = str.Substring(beginIndex, num);
        }
        return resultStr;
    }

    /// <summary>
    /// 获取字符串中前面num个字符
    /// </summary>
    /// <param name="str"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string GetStringBefore(string str, int num)
    {
        // Returns the first num characters under the same strictly-longer rule. ("1330", 2) gives
        // "13", and a string of num characters or fewer gives an empty string.
        string resultStr = string.Empty;
        if (str.Length > num)
        {
            resultStr = str.Substring(0, num);
        }
        return resultStr;
    }

    /// <summary>
    /// 设置专武技能框外观
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="img"></param>
    public static void SetPersonalSkillFrameSp(int lv, Image img, bool isEmptySolt = false)
    {
        // isEmptySolt takes priority over lv. The sprite name ends in "Empty" or in the level
        // number, for example "..._Lv_3" for lv 3.
        if (isEmptySolt)
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_PersonalWeapon_Skill_Lv_" + "Empty", img);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_PersonalWeapon_Skill_Lv_" + lv, img);
        }
    }

    public static bool JudgeSelIsTroopLeader()
    {
        bool isLeader = false;
        foreach (TroopMemberInfo member in Info.mySelfTroopInfo.list)
        {
            // The non-short-circuit & evaluates both operands but returns the same result as &&.
            // Info.mySelfTroopInfo must be non-null.
            if (member.IsCaption & member.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                isLeader = true;
                break;
            }
        }
        return isLeader;
    }
    public static void AddDebugLogData(string moduleName, string errorTips)
    {
    }

    /// <summary>
    /// 特效缩放 普攻
    /// </summary>
    /// <param name="role"></param>
    /// <param name="scale"></param>
    public static void SetUnitRoleParticleScale(GameObject role, float scale)
    {
        // A null role, or a role without UnitWeaponChanger, is left unchanged. Otherwise the same
        // scale goes to the left and right weapon effects.
        if (role == null)
        {
            return;
        }
        UnitWeaponChanger unitWeaponChanger = role.GetComponent<UnitWeaponChanger>();
        if (unitWeaponChanger == null)
        {
            return;
        }
        unitWeaponChanger.SetWeaponEffectParticleSizeLeft(scale);
        unitWeaponChanger.SetWeaponEffectParticleSizeRight(scale);
    }

    public static void SetBtnStateBase(Button btn, bool state)
    {
        // Passing false disables the button and its ButtonEffect and gives the Image a new
        // grey-shader material on each call. Passing true clears the material back to the default
        // and enables both again.
        btn.enabled = state;
        Image img = btn.gameObject.GetComponent<Image>();
        if (img != null)
        {
            if (!state)
            {
                img.material = new Material(Bundle.single.UiGreyShader);
            }
            else
            {
                img.material = null;
            }
        }
        ButtonEffect effect = btn.gameObject.GetComponent<ButtonEffect>();
        if (effect != null)
        {
            effect.enabled = state;
        }
    }

    /// <summary>
    /// 功能尚未开启判断方法
    /// 自带灰色效果
    /// </summary>
    /// <param name="img"></param>
    /// <param name="state"></param>
    /// <param name="effect"></param>
    public static void SetImageStateBase(Image img, bool state, ButtonEffect effect = null)
    {
        // Same grey-out as SetBtnStateBase, but for an Image with no Button; either argument may
        // be null and is then skipped.
        if (img != null)
        {
            if (!state)
            {
                img.material = new Material(Bundle.single.UiGreyShader);
            }
            else
            {
                img.material = null;
            }
        }
        if (effect != null)
        {
            effect.enabled = state;
        }
    }

    /// <summary>
    /// 检测字符串长度是否符合规定
    /// </summary>
    /// <param name="str"></param>
    /// <param name="strLen">限定长度一个中文算2个文字</param>
    /// <returns></returns>
    public static bool CheckStringLengthIsInRule(string str,int strLen)
    {
        // Counts characters above 255 as 2 and all others as 1, then accepts totals from 1 to
        // strLen. Example: "ab" plus two CJK characters gives 1 + 1 + 2 + 2 = 6, which passes with
        // strLen 6 and fails with 5. An empty string always fails.
        bool isBillLow = false;
        int curNameLen = 0;
        char[] chs = str.ToCharArray();
        foreach (char _ch in chs)
        {
            if (_ch > 255)
            {
                curNameLen += 2;
            }
            else
            {
                curNameLen += 1;
            }
        }
        if (curNameLen > 0 && curNameLen <= strLen)
        {
            isBillLow = true;
        }
        else
        {
            isBillLow = false;
        }
        return isBillLow;
    }

    #region 专武属性区间显示
    /// <summary>
    /// 获取专武属性加成区间String(2-4)
    /// </summary>
    /// <param name="pe">判断最大最小值的专武</param>
    /// <param name="attrTypeId">属性类型</param>
    /// <returns></returns>
    public static string GetAttsMinMaxStr(PersonalEquip pe, int attrTypeId)
    {
        // Reads AddStatMin and AddStatMax as '_'-separated entries, each a '|'-separated list of
        // numbers. The first entry whose first number equals attrTypeId supplies its third number.
        // Example: min "1|0|2_3|0|5", max "1|0|4_3|0|5", and attribute 1 give "2-4" through
        // UI25464. Attribute 3 gives 5 and 5, which is equal, so the result is an empty string.
        string strMinMax = string.Empty;

        if (pe == null)
        {
            return strMinMax;
        }

        int attList = pe.Attrs.Count;

        PerEquip_config perconfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(pe.EquipID);

        if (perconfig == null)
        {
            return strMinMax;
        }

        string addStatMin = perconfig.AddStatMin;
        string addStatMax = perconfig.AddStatMax;

        List<string> minList = StrParser.ParseDecStringListEx(addStatMin, '_');

        List<string> maxList = StrParser.ParseDecStringListEx(addStatMax, '_');

        int min = 0;
        int max = 0;

        foreach (string item in minList)
        {
            if (item.Equals(string.Empty))
            {
                continue;
            }

            List<int> minAdd = StrParser.ParseDecIntListEx(item, -1, '|');

            // Each matched entry needs at least three numbers, because index 2 is read.
            if (attrTypeId == minAdd[0])
            {
                min = minAdd[2];

                break;
            }
        }

        foreach (string item in maxList)
        {
            if (item.Equals(string.Empty))
            {
                continue;
            }
            List<int> maxAdd = StrParser.ParseDecIntListEx(item, -1, '|');

            if (attrTypeId == maxAdd[0])
            {
                max = maxAdd[2];

                break;
            }
        }

        // An attribute found in neither list leaves both values at 0, so it also returns an empty
        // string.
        if (max == min)
        {
            strMinMax = string.Empty;
        }
        else
        {
            strMinMax = STR.Get("UI25464", min + "-" + max);
        }

        return strMinMax;

    }
    #endregion


    /// <summary>
    /// 判断在对抗砍王队伍里的人是否存在
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public static bool IsHaveInTeamRaidAdaUsers(long uid)
    {
        // Linear search of Info.teamRaidUsers by account UID.
        bool isExist = false;

        foreach (JBossUserInfo _accountInfo in Info.teamRaidUsers)
        {
            if (_accountInfo.m_nAccountUID == uid)
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }

    /// <summary>
    /// 判断功能是否开启
    /// </summary>
    /// <param name="funType"></param>
    /// <returns></returns>
    public static bool CheckFunLevelIsCanOpenWithTips(int funType)
    {
        // Checks only the level requirement, not open time or dungeon progress. It shows the same
        // UI24293 message as OpenModuleByType when the account level is below the requirement.
        bool isCanOpen = true;
        int funOpenLv = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(funType);
        if (Info.accountLv < funOpenLv)
        {
            string funName = GetModuleNameByType((LJFunType)funType);
            PageMgr.AddSystemMessage(STR.Get("UI24293", STR.Get(funName), funOpenLv.ToString()), string.Empty, string.Empty, string.Empty);
            isCanOpen = false;
        }
        return isCanOpen;
    }

    /// <summary>
    /// Same level check as CheckFunLevelIsCanOpenWithTips, but it shows no message.
    /// </summary>
    public static bool CheckFunLevelIsCanOpen(int funType)
    {
        bool isCanOpen = true;
        int funOpenLv = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId(funType);
        if (Info.accountLv < funOpenLv)
        {
            isCanOpen = false;
        }
        return isCanOpen;
    }

    /// <summary>
    /// Adds the post-send popup only when none exists, and passes the type, target account and
    /// nickname to it. With the defaults, it opens a guild post with no target.
    /// </summary>
    public static void OpenSmallChatOrPostUI(PagePostSend.EPageType type = PagePostSend.EPageType.eGuildPost, long accountId = -1, string nickName = "")
    {
        if (PagePostSend.obj == null)
        {
            PagePostSend postSend = PageMgr.Add("PopupPostSend").GetComponent<PagePostSend>();
            postSend.SetPageData(type, accountId, nickName);
        }
    }

    /// <summary>
    /// Account ids of every troop member other than the player, in list order; duplicates are kept.
    /// Info.mySelfTroopInfo must be non-null.
    /// </summary>
    public static List<long> GetTroopWithOutSelfList()
    {
        List<long> _accountUIDList = new List<long>();
        foreach (TroopMemberInfo _troopMember in Info.mySelfTroopInfo.list)
        {
            if (_troopMember.AccountId != Info.jAccountInfo.m_nAccountUID)
            {
                _accountUIDList.Add(_troopMember.AccountId);
            }
        }
        return _accountUIDList;
    }

    /// <summary>
    /// 打组队战错误提示用这个接口处理(sort out 道 adaMatchClient)
    /// </summary>
    /// <param name="errorCode"></param>
    public static void HandJErrorCodeEx(JError errorCode)
    {
        //AdaClinet 报房间不存在从新请求大厅数据
        if (errorCode == JError.eFRET_ROOM_NOT_FIND)
        {
            // Only eFRET_ROOM_NOT_FIND is handled, and only while the room list page is open:
            // Research(true) re-requests the list. Every other code is ignored.
            if (PageAdA_RoomList.obj != null)
            {
                PageAdA_RoomList.obj.Research(true);
            }
        }

    }

    #region 播放动作前武器及后挂特效显示控制
    /// <summary>
    /// 播放动作前对武器和后挂特效显示控制
    /// </summary>
    /// <param name="goHero">角色对象</param>
    /// <param name="resAniName">动作名字</param>
    /// <param name="unitId">角色id</param>
    public static void SetWeaponAndEffShowStateBeforePlayAni(GameObject goHero, string resAniName, int unitId)
    {
        // A unit id of 0 or less returns without touching the weapon or its effect.
        if (unitId <= 0)
        {
            return;
        }

        Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
        if (unitConfig != null)
        {
            // NoWeaponAni holds '|'-separated suffixes, and each full name is Res + "_" + suffix.
            // Example: Res "hero01" with NoWeaponAni "idle|win" hides the weapon for "hero01_win"
            // and shows it for "hero01_run". An empty list always shows the weapon.
            if (unitConfig.NoWeaponAni != null
                && !unitConfig.NoWeaponAni.Equals(string.Empty))
            {
                List<string> listNoWeaponAni = StrParser.ParseDecStringListEx(unitConfig.NoWeaponAni, '|');
                bool isShowWeapon = true;
                for (int aniItemIndex = 0; aniItemIndex < listNoWeaponAni.Count; ++aniItemIndex)
                {
                    if (resAniName.Equals(unitConfig.Res + "_" + listNoWeaponAni[aniItemIndex]))
                    {
                        isShowWeapon = false;
                        break;
                    }
                }
                ShowWeapon(goHero, isShowWeapon);
            }
            else
            {
                ShowWeapon(goHero, true);
            }

            // Unlike the weapon, an empty NoEffectAni leaves the effect's current state unchanged.
            if (unitConfig.NoEffectAni != null
                && !unitConfig.NoEffectAni.Equals(string.Empty))
            {
                List<string> listNoEffectAni = StrParser.ParseDecStringListEx(unitConfig.NoEffectAni, '|');
                bool isShowEff = true;
                for (int aniItemIndex = 0; aniItemIndex < listNoEffectAni.Count; ++aniItemIndex)
                {
                    if (resAniName.Equals(unitConfig.Res + "_" + listNoEffectAni[aniItemIndex]))
                    {
                        isShowEff = false;
                        break;
                    }
                }
                ShowWeaponEff(goHero, isShowEff);
            }
        }
        else
        {
            // Without a unit config both the weapon and its effect are shown.
            ShowWeapon(goHero, true);
            ShowWeaponEff(goHero, true);
        }
    } 

    /// <summary>
    /// 控制 后挂特效显示 关闭
    /// </summary>
    /// <param name="goHero"></param>
    /// <param name="bShow"></param>
    public static void ShowWeaponEff(GameObject goHero, bool bShow)
    {
        // Skips a null object or one without UnitWeaponChanger; ShowWeapon below uses the same
        // guard.
        if (goHero == null)
        {
            return;
        }
        UnitWeaponChanger unitWeaponChanger = goHero.GetComponent<UnitWeaponChanger>();
        if (unitWeaponChanger == null)
        {
            return;
        }
        unitWeaponChanger.ShowWeaponEff(bShow);
    }

    /// <summary>
    /// 控制普攻触发特效显示 关闭
    /// </summary>
    /// <param name="goHero"></param>
    /// <param name="bShow"></param>
    public static void ShowWeapon(GameObject goHero, bool bShow)
    {
        if (goHero == null)
        {
            return;
        }
        UnitWeaponChanger unitWeaponChanger = goHero.GetComponent<UnitWeaponChanger>();
        if (unitWeaponChanger == null)
        {
            return;
        }
        unitWeaponChanger.ShowWeapon(bShow);
    }
    #endregion

    /// <summary>
    /// 匹配战 队伍失效，继续玩家 与sort的连接
    /// </summary>
    /// <param name="bossType"></param>
    public static void CloseMatchClientByFightBossType(int bossType)
    {
        // The int is cast to PartyType. TeamLenus closes the team-arena match client, and both
        // team battle types close the boss match client. Other types do nothing, and a missing
        // client is skipped.
        switch ((PartyType)bossType)
        {
            case PartyType.TeamLenus:
                if (TeamLenusMatchClient.single != null)
                {
                    TeamLenusMatchClient.single.OnExit();
                }
                break;
            case PartyType.TeamTyrantBattle:
            case PartyType.TeamTrialBattle:
                if (BossMatchClient.single != null)
                {
                    BossMatchClient.single.OnExit();
                }
                break;
        }
    }
    /// <summary>
    /// 和匹配战 对应连接开启
    /// </summary>
    /// <param name="bossType"></param>
    public static void TryConnectMatchClientByFightBossType(int bossType)
    {
        // Runs on CoroutineMgr.single, so the connect happens on a later frame, not during this
        // call.
        CoroutineMgr.single.StartCoroutine(_TryConnectMatchClientByFightBossType(bossType));
    }

    static IEnumerator _TryConnectMatchClientByFightBossType(int bossType)
    {
        // Waits frame by frame until the main UI page exists before it connects.
        while (null == PageMainUi.obj)
        {
            yield return null;
        }

        // Connects only when IsConnect reports false, so repeated calls do not reconnect a live
        // client. These singletons are not null-checked here, unlike in
        // CloseMatchClientByFightBossType.
        switch ((PartyType)bossType)
        {
            case PartyType.TeamLenus:
                if (!TeamLenusMatchClient.single.IsConnect())
                {
                    TeamLenusMatchClient.single.Connect();
                }
                break;
            case PartyType.TeamTyrantBattle:
            case PartyType.TeamTrialBattle:
                if (!BossMatchClient.single.IsConnect())
                {
                    BossMatchClient.single.Connect();
                }
                break;
        }
    }

    public static string GetCommonItemNameByJReward(JRewardInfo rewardInfo)
    {
        string _itemName = string.Empty;
        // Looks up the reward's config by type and returns its name through STR.Get. A missing
        // config gives an empty string.
        switch (rewardInfo.m_byRewardType)
        {
            case (int)EMoneyType.eConsumeItem:
                {
                    ConsumeItem_config config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(rewardInfo.m_sRewardID);
                    if (config != null)
                    {
                        _itemName = STR.Get(config.Name);
                    }
                }
                break;
            case (int)EMoneyType.eItem:
                {
                    Item_config config = ConfigMgr.getInstance().getByEntry<Item_config>(rewardInfo.m_sRewardID);
                    if (config != null)
                    {
                        _itemName = STR.Get(config.Name);
                    }
                }
                break;
            case (int)EMoneyType.eGemstone:
                {
                    Gem_config config = ConfigMgr.getInstance().getByEntry<Gem_config>(rewardInfo.m_sRewardID);
                    if (config != null)
                    {
                        _itemName = STR.Get(config.GemName);
                    }
                }
                break;
            case (int)EMoneyType.ePersonEquip:
                {
                    PerEquip_config config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(rewardInfo.m_sRewardID);
                    if (config != null)
                    {
                        _itemName = STR.Get(config.Name);
                    }

                }
                break;
            case (int)EMoneyType.eUnit:
                {
                    Unit_config config = ConfigMgr.getInstance().getByEntry<Unit_config>(rewardInfo.m_sRewardID);
                    if (config != null)
                    {
                        _itemName = STR.Get(config.Name);
                    }
                }
                break;

            // Any other reward type passes the literal colour pattern, the reward value and
            // MoneyInfo's type name to STR.Get.
            default:
                _itemName = STR.Get("<color='#ffb009'>_1_</color> _2_", rewardInfo.m_nRewardValue.ToString(), MoneyInfo.GetTypeName(rewardInfo.m_eMoneyType, -1));
                break;
        }

        return _itemName;
    }

    /// <summary>
    /// Output order: one entry per money info, with id -1; then the merged Commons list; then
    /// SingleItems; then one entry per unit with value 1; then the personal equips with their
    /// counts. infoDrop must be non-null, while listMoney may be null.
    /// </summary>
    public static List<JRewardInfo> GetJRewardListByDropInfoOrJMoneyInfos(JDropInfo infoDrop, List<JMoneyInfo> listMoney = null)
    {
        List<JRewardInfo> reuslt = new List<JRewardInfo>();
        if (listMoney != null)
        {
            foreach (JMoneyInfo _jMoneyInfo in listMoney)
            {
                JRewardInfo jRewardInfo = new JRewardInfo();
                jRewardInfo.m_sRewardID = -1;
                jRewardInfo.m_byRewardType = _jMoneyInfo.m_byRewardType;
                jRewardInfo.m_nRewardValue = _jMoneyInfo.m_nGetValue;
                reuslt.Add(jRewardInfo);
            }
        }

        List<JClass.JRewardInfo> temp = new List<JClass.JRewardInfo>();

        // Commons go through ChangeBagDetailItemOfCommonsToJRewardList, so repeated config ids
        // arrive already summed.
        temp = ChangeBagDetailItemOfCommonsToJRewardList(infoDrop.Commons);

        foreach (JRewardInfo j in temp)
        {
            reuslt.Add(j);
        }

        // SingleItems are not merged. Only consume items, items, gems and the numeric types 2 and
        // 4 are copied; other item types are dropped. ConfigId is cast to short.
        foreach (SingleItemDetail item in infoDrop.SingleItems)
        {
            switch (item.ItemType)
            {
                case (int)EMoneyType.eConsumeItem:
                    {
                        JClass.JRewardInfo jReward = new JRewardInfo();
                        jReward.m_sRewardID = (short)item.ConfigId;
                        jReward.m_byRewardType = (int)EMoneyType.eConsumeItem;
                        jReward.m_nRewardValue = item.ChangeNum;
                        reuslt.Add(jReward);
                    }
                    break;
                case (int)EMoneyType.eItem:
                    {
                        JClass.JRewardInfo jReward = new JRewardInfo();
                        jReward.m_sRewardID = (short)item.ConfigId;
                        jReward.m_byRewardType = (int)EMoneyType.eItem;
                        jReward.m_nRewardValue = item.ChangeNum;
                        reuslt.Add(jReward);
                    }
                    break;
                case (int)EMoneyType.eGemstone:
                    {
                        JClass.JRewardInfo jReward = new JRewardInfo();
                        jReward.m_sRewardID = (short)item.ConfigId;
                        jReward.m_byRewardType = (int)EMoneyType.eGemstone;
                        jReward.m_nRewardValue = item.ChangeNum;
                        reuslt.Add(jReward);
                    }
                    break;
                case 2:
                    {
                        JClass.JRewardInfo jReward = new JRewardInfo();
                        jReward.m_sRewardID = (short)item.ConfigId;
                        jReward.m_byRewardType = 2;
                        jReward.m_nRewardValue = item.ChangeNum;
                        reuslt.Add(jReward);
                    }
                    break;
                case 4:
                    {
                        JClass.JRewardInfo jReward = new JRewardInfo();
                        jReward.m_sRewardID = (short)item.ConfigId;
                        jReward.m_byRewardType = 4;
                        jReward.m_nRewardValue = item.ChangeNum;
                        reuslt.Add(jReward);
                    }
                    break;
            }
        }

        foreach (JUnitInfo _jUnitInfo in infoDrop.UnitInfos)
        {
            JClass.JRewardInfo jReward = new JRewardInfo();
            jReward.m_sRewardID = (short)_jUnitInfo.m_sUnitID;
            jReward.m_byRewardType = (int)EMoneyType.eUnit;
            jReward.m_nRewardValue = 1;
            reuslt.Add(jReward);
        }

        foreach (JPersonalEquipInfo _jPerInfo in infoDrop.Equips)
        {
            JClass.JRewardInfo jReward = new JRewardInfo();
            jReward.m_sRewardID = _jPerInfo.EquipID;
            jReward.m_byRewardType = (int)EMoneyType.ePersonEquip;
            jReward.m_nRewardValue = _jPerInfo.m_nPersonalEquipCnt;
            reuslt.Add(jReward);
        }

        return reuslt;
    }

    /// <summary>
    /// Builds a separate dictionary for each reward type and sums ChangeNum per config id. Example:
    /// two consume entries for config 101 with 3 and 5 become one reward worth 8. The lists are
    /// then concatenated in this order: consume, item, gem, type 4, type 2. Types outside these
    /// five are dropped.
    /// </summary>
    public static List<JClass.JRewardInfo> ChangeBagDetailItemOfCommonsToJRewardList(List<BagItemDetail> commons)
    {
        List<JRewardInfo> reuslt = new List<JRewardInfo>();

        Dictionary<int, JRewardInfo> jRewardConsumeIdToRewardDic = new Dictionary<int, JRewardInfo>();
        Dictionary<int, JRewardInfo> jItemInfoIdToRewardDic = new Dictionary<int, JRewardInfo>();
        Dictionary<long, JRewardInfo> gemUIDToRewardListDic = new Dictionary<long, JRewardInfo>();
		Dictionary<int, JRewardInfo> jEquipIdToRewardDic = new Dictionary<int, JRewardInfo>();
        Dictionary <int, JRewardInfo> jItemIdToRewardDic = new Dictionary<int, JRewardInfo>();

        foreach (BagItemDetail item in commons)
        {
            switch (item.Type)
            {
                case (int)EMoneyType.eConsumeItem:
                    {
                        JClass.JRewardInfo consumeItem = new JRewardInfo();
                        consumeItem.m_sRewardID = (short)item.ConfigId;
                        consumeItem.m_byRewardType = (int)EMoneyType.eConsumeItem;
                        consumeItem.m_nRewardValue = item.ChangeNum;

                        JRewardInfo reward = new JRewardInfo();
                        // The new JRewardInfo above is replaced by TryGetValue's out value. On a
                        // hit, the sum goes into the object already stored, so the first entry for
                        // an id carries the total.
                        if (jRewardConsumeIdToRewardDic.TryGetValue(consumeItem.m_sRewardID, out reward))
                        {
                            reward.m_nRewardValue += consumeItem.m_nRewardValue;
                        }
                        else
                        {
                            jRewardConsumeIdToRewardDic.Add(consumeItem.m_sRewardID, consumeItem);
                        }
                    }
                    break;
                case (int)EMoneyType.eItem:
                    {
                        JClass.JRewardInfo jitem = new JRewardInfo();
                        jitem.m_sRewardID = (short)item.ConfigId;
                        jitem.m_byRewardType = (int)EMoneyType.eItem;
                        jitem.m_nRewardValue = item.ChangeNum;
                        JRewardInfo reward = new JRewardInfo();
                        if (jItemInfoIdToRewardDic.TryGetValue(jitem.m_sRewardID, out reward))
                        {
                            reward.m_nRewardValue += jitem.m_nRewardValue;
                        }
                        else
                        {
                            jItemInfoIdToRewardDic.Add(jitem.m_sRewardID, jitem);
                        }
                    }
                    break;
                case (int)EMoneyType.eGemstone:
                    {
                        JClass.JRewardInfo gem = new JRewardInfo();
                        gem.m_sRewardID = (short)item.ConfigId;
                        gem.m_byRewardType = (int)EMoneyType.eGemstone;
                        gem.m_nRewardValue = item.ChangeNum;

                        JRewardInfo reward = new JRewardInfo();
                        // Gems are keyed by the instance Id, not by config id, so they are never
                        // summed. A repeated instance Id is logged and dropped.
                        if (gemUIDToRewardListDic.TryGetValue(item.Id, out reward))
                        {
                            GameDebug.LogError("gemUIDToRewardListDic  is had error data!");
                        }
                        else
                        {
                            gemUIDToRewardListDic.Add(item.Id, gem);
                        }
                    }
                    break;

                case 4:
                    {
                        JClass.JRewardInfo personalEquip = new JRewardInfo();
                        personalEquip.m_sRewardID = (short)item.ConfigId;
                        personalEquip.m_byRewardType = 4;
                        personalEquip.m_nRewardValue = item.ChangeNum;

                        JRewardInfo reward = new JRewardInfo();
                        if (jEquipIdToRewardDic.TryGetValue(personalEquip.m_sRewardID, out reward))
                        {
                            reward.m_nRewardValue += personalEquip.m_nRewardValue;
                        }
                        else
                        {
                            jEquipIdToRewardDic.Add(personalEquip.m_sRewardID, personalEquip);
                        }

                    }
                    break;
                case 2:
                    {
                        JClass.JRewardInfo unit = new JRewardInfo();
                        unit.m_sRewardID = (short)item.ConfigId;
                        unit.m_byRewardType = 2;
                        unit.m_nRewardValue = item.ChangeNum;
                        JRewardInfo reward = new JRewardInfo();
                        if (jItemIdToRewardDic.TryGetValue(unit.m_sRewardID, out reward))
                        {
                            reward.m_nRewardValue += unit.m_nRewardValue;
                        }
                        else
                        {
                            jItemIdToRewardDic.Add(unit.m_sRewardID,unit);
                        }
                    }
                    break;
            }
        }

        foreach (KeyValuePair<int, JRewardInfo> _KeyValue in jRewardConsumeIdToRewardDic)
        {
            reuslt.Add(_KeyValue.Value);
        }
        foreach (KeyValuePair<int, JRewardInfo> _KeyValue in jItemInfoIdToRewardDic)
        {
            reuslt.Add(_KeyValue.Value);
        }
        foreach (KeyValuePair<long, JRewardInfo> _KeyValue in gemUIDToRewardListDic)
        {
            reuslt.Add(_KeyValue.Value);
        }
        foreach (KeyValuePair<int, JRewardInfo> _KeyValue in jEquipIdToRewardDic)
        {
            reuslt.Add(_KeyValue.Value);
        }
        foreach (KeyValuePair<int, JRewardInfo> _KeyValue in jItemIdToRewardDic)
        {
            reuslt.Add(_KeyValue.Value);
        }

        return reuslt;
    }

    /// <summary>
    /// 判断道具是否是锻造台可合成的材料
    /// </summary>
    public static bool JudgeItemIsCanComposeTo(EMoneyType itemType,int itemId)
    {
        // Scans every Foundry_config row and parses its Output_result into rewards. The method is
        // true once a row with a positive Id lists this item with the matching id. Consume items
        // count only when their config Type is 16, 17 or 18, and their reward type is not
        // compared. Any other itemType returns false.
        bool isCan = false;
        Foundry_config targetFoundryConfig = null;
        int targetFoundryCfgId = -1;

        var configs = ConfigMgr.getInstance().getList<Foundry_config>();
        foreach (Foundry_config item in configs)
        {
            // The inner break leaves only the reward loop, so the scan stops here at the start of
            // the next row. A match in a row whose Id is 0 or less does not stop it.
            if (targetFoundryCfgId > 0)
            {
                break;
            }
            if (item != null)
            {
                List<JRewardInfo> rewardList = new List<JRewardInfo>();
                rewardList = ConfigMgrHelper.GetRewardFromString(item.Output_result);
                switch (itemType)
                {
                    case EMoneyType.eConsumeItem:
                        {
                            ConsumeItem_config consumeItemCfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemId);
                            if (consumeItemCfg != null)
                            {
                                foreach (JRewardInfo rewardItem in rewardList)
                                {
                                    if (consumeItemCfg.Type == 18 ||
                                        consumeItemCfg.Type == 16 ||
                                        consumeItemCfg.Type == 17)
                                    {
                                        if (rewardItem != null && rewardItem.m_sRewardID == itemId)
                                        {
                                            targetFoundryCfgId = item.Id;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case EMoneyType.eItem:
                        {
                            Item_config itemCfg = ConfigMgr.getInstance().getByEntry<Item_config>(itemId);
                            if (itemCfg != null)
                            {
                                foreach (JRewardInfo rewardItem in rewardList)
                                {
                                    if ((rewardItem != null) && (rewardItem.m_sRewardID == itemId)&&(rewardItem.m_eMoneyType == itemType))
                                    {
                                        targetFoundryCfgId = item.Id;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case EMoneyType.eGemstone:
                        {
                            Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(itemId);
                            if (gemConfig != null)
                            {
                                foreach (JRewardInfo rewardItem in rewardList)
                                {
                                    if ((rewardItem != null) && (rewardItem.m_sRewardID == itemId) && (rewardItem.m_eMoneyType == itemType))
                                    {
                                        targetFoundryCfgId = item.Id;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case EMoneyType.ePersonEquip:
                        {
                            PerEquip_config personalEquipConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>(itemId);
                            if (personalEquipConfig != null)
                            {
                                foreach (JRewardInfo rewardItem in rewardList)
                                {
                                    if ((rewardItem != null) && (rewardItem.m_sRewardID == itemId) && (rewardItem.m_eMoneyType == itemType))
                                    {
                                        targetFoundryCfgId = item.Id;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
        isCan = targetFoundryCfgId > 0 ? true : false; 
        return  isCan;
    }

    /// <summary>
    /// 清空组队信息
    /// </summary>
    public static void ClearTroopDataInfo()
    {
        // Resets the shared Info.mySelfTroopInfo in place, setting the id to -1, clearing the
        // members and turning matching off, so every holder of that object sees an empty troop. It
        // then refreshes the main UI, closes the troop pages and shows UI25529.
        Info.mySelfTroopInfo.TroopId = -1;
        Info.mySelfTroopInfo.list.Clear();
        Info.mySelfTroopInfo.Matching = false;
        if (PageMainUi.obj != null)
        {
            PageMainUi.obj.SetFormATeamInfo();
        }
        if (PageOwnTeamDetal.obj != null)
        {
            PageMgr.RemoveTop(PageOwnTeamDetal.obj);
        }
        if (PageFormATeamFightWaiting.obj != null)
        {
            PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
        }
        PageMgr.AddSystemMessage(STR.Get("UI25529"), string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// 血盟副本隐藏天空盒
    /// </summary>
    /// <param name="bShow"></param>
    public static void ShowSkyBox(bool bShow)
    {
        // Does nothing when there is no PageGate or no sky box.
        if (PageGate.obj != null && PageGate.obj.goSkyBox != null)
            PageGate.obj.goSkyBox.gameObject.SetActive(bShow);
    }

    internal static void ProcessAccountExp(List<JMoneyInfo> infos)
    {
        for (int i = 0; i < infos.Count; ++i)
        {
            // Only entries with reward type 60 are checked; all others are skipped.
            if (infos[i].m_byRewardType != 60)
            {
                continue;
            }

            // Each entry is compared with the current m_nExp on its own, so every type-60 entry
            // that would raise the level adds another level-up popup. The stored experience is not
            // changed here.
            int _maxAmount = Info.jAccountInfo.GetCalcMaxAmount(EMoneyType.eExp, infos[i].m_nRewardValue);
            int _oldLv = ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp);
            int _newLv = ConfigMgrHelper.GetAccountLv(_maxAmount);
            if (_oldLv < _newLv)
            {
                PageMgr.Add("PopupLevelUp");
            }
        }
    }

    /// <summary>
    /// 判断队伍里的成员是否都达到相应功能开放等级
    /// </summary>
    /// <param name="funType"></param>
    /// <returns></returns>
    public static bool CheckTroopAllPlayerIsInRightLv(LJFunType funType)
    {
        // Any troop member below the function's open level makes the result false and shows
        // UI25636 once. An empty troop returns true.
        bool isCanOpen = true;
        int funOpenLv = ConfigMgrHelper.GetFunctionOpenLvByLimitedLvId((int)funType);
        foreach (TroopMemberInfo _troopInfo in Info.mySelfTroopInfo.list)
        {
            if (_troopInfo.Level < funOpenLv)
            {
                isCanOpen = false;
                break;
            }
        }
        if (!isCanOpen)
        {
            PageMgr.AddSystemMessage(STR.Get("UI25636"), string.Empty, string.Empty, string.Empty);
        }
        return isCanOpen;
    }

    /// <summary>
    /// 移除界面栈，直到走完栈
    /// </summary>
    public static void RemoveTopBreak()
    {
        // Stops when nothing is focused or the focused page is named PageGate. The counter stops
        // the loop after 11 pops, so a page that stays focused after RemoveTop cannot loop
        // forever.
        int ___count = 0;
        while (null != PageMgr.focused && ("PageGate" != PageMgr.focused.name))
        {
            PageMgr.RemoveTop(true);
            ___count++;
            if (___count > 10)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 考虑专武等级，选择最大控制等级
    /// </summary>
    /// <returns></returns>
    public static int GetPersonalHeroControlMaxLv(int unitId, int unitGrade)
    {
        int maxCotrolLv = 0;
        int controlLv = 0;
        int PersonlLv = Info.accountLv;
        Unit_config uconfig = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);

        if (uconfig != null)
        {
            // AdvancedPerEquipLevel is a '|' list indexed by unit grade, and the result is capped
            // by account level. Example: "10|20|30" with grade 1 gives 20, and account level 15
            // returns 15. A grade past the end throws.
            var AdvancedPerEquipLevelList = StrParser.ParseDecIntListEx(uconfig.AdvancedPerEquipLevel, 0, '|');

			controlLv = AdvancedPerEquipLevelList[unitGrade];
        }

        // A missing unit config leaves controlLv at 0, so the result is 0 or the account level,
        // whichever is smaller.
        maxCotrolLv = System.Math.Min(controlLv, PersonlLv);
        return maxCotrolLv;
    }

    public static bool DownloadPack(int nPackCount = -1)
    {
        // Returns true only when the confirm box is shown.
        if (null == ResUpdateManager.single || !ResUpdateManager.single.AllowCheckUpdate)
        {
            return false;
        }

        // At account level 10 or above the argument is ignored and 2 is used.
        if (Info.accountLv >= 10)
        {
            nPackCount = 2;
        }

        if (nPackCount <= 0)
        {
            return false;
        }

        // Compares against the saved UnlockPackCount, which defaults to 0. Example: pack count 2
        // with 0 saved gives 1 > 0, so the box is shown; with 1 saved, 1 ≤ 1 returns false.
        if (nPackCount-1 <= PlayerPrefs.GetInt("UnlockPackCount", 0))
        {
            return false;
        }

        // Shows a confirm box with text UI25807, title UI0000 and "DownloadPack" as its second
        // argument.
        PageMsgBox msg = PageMgr.AddMsgBox();
        msg.SetConfirm("UI25807", "DownloadPack", true);
        msg.SetTitle("UI0000");

        return true;
    }

#endregion
}
