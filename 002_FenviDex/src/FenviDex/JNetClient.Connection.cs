/*
 * Client-side request/reply networking over one TCP socket. Request builders serialize a message
 * into a JEvent, and PushSendEvt numbers it and queues it in m_queProcess. Loop, the worker
 * stopped through m_bLoopRun and m_thLoop, drains that queue one event at a time: SendEvt connects
 * when needed, sends a length-prefixed encrypted frame, then blocks in Receive for exactly one
 * reply frame, which it parses and queues in m_queReceiveEvt. Dispatch, called from the UI side,
 * drains the reply queue. It turns error codes into pages or message boxes, runs the registered
 * handler and fires ack callbacks. curHandleEvt, isCanSendMsg and m_setSendFailed link the two
 * sides, and m_lockObject guards the numbering and the failed-send set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;

using UnityEngine;

using UtilSys;
using JEvtSys;
using JClass;
using XNet.Libs.Net;
using ClientStage;

namespace FenviDex
{
    partial class JNetClient : JEvtMapper
    {
        #region Client 관련 변수 및 함수
        /// <summary>
        /// The event the send loop currently holds; Dispatch reads it to decide whether a waiting
        /// page should be up, and it stays set after a failed send so the same event is retried.
        /// </summary>
        public JEvent CurrentHandlEvt { get { return curHandleEvt; } set { curHandleEvt = value; } }
        /// <summary>
        /// Reads only the millisecond component of the last round trip that SendEvt measured, so
        /// values run from 0 to 999; a round trip of 1.5 s reads as 500.
        /// </summary>
        public float CostTime { get { return new System.TimeSpan(LastCostTime).Milliseconds; } }

        public bool IsCanSendMsg()
        {
            return isCanSendMsg;
        }
        /// <summary>
        /// While this is false, Loop keeps its current event and sends nothing, and Dispatch shows
        /// the waiting page for any in-flight event.
        /// </summary>
        public void SetCanSendMsg( bool enable )
        {
            lock (m_lockObject)
            {
                isCanSendMsg = enable;
            }
        }

		/// <summary>
		/// Each request builder below follows one pattern: create a JEvent with the request id,
		/// fill a message object, serialize it into the event's buffer, and hand the event to
		/// PushSendEvt, which returns at once; the reply arrives later through Dispatch and the
		/// handler registered for its id.
		/// </summary>
		public void GuildTaskGetMyTeamInfo_C2S()
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildTaskGetMyTeamInfo_C2S);
			GuildTaskGetMyTeamInfo_C2S Evt = new GuildTaskGetMyTeamInfo_C2S();
			Evt.Serialize(jEvt.m_jBuff);

			PushSendEvt(jEvt);
		}
	
		/// <summary>
		/// The task type travels as one byte, so only values 0 to 255 fit.
		/// </summary>
		public void GuildTaskPublish_C2S(byte type)
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildTaskPublish_C2S);
			GuildTaskPublish_C2S Evt = new GuildTaskPublish_C2S();
			Evt.TaskType = type;
			Evt.Serialize(jEvt.m_jBuff);

			PushSendEvt(jEvt);
		}
	
		public void GuildTaskJoinTeam_C2S(long teamId)
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildTaskJoinTeam_C2S);
			GuildTaskJoinTeam_C2S Evt = new GuildTaskJoinTeam_C2S();
			Evt.TeamId = teamId;
			Evt.Serialize(jEvt.m_jBuff);
			PushSendEvt(jEvt);
		}
	
		/// <summary>
		/// isInitiative defaults to true, so callers that pass only a team id send a self-initiated
		/// exit.
		/// </summary>
		public void GuildTaskExitTeam_C2S(long teamId, bool isInitiative = true)
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildTaskExitTeam_C2S);
			GuildTaskExitTeam_C2S Evt = new GuildTaskExitTeam_C2S();
			Evt.TeamId = teamId;
			Evt.IsInitiative = isInitiative;
			Evt.Serialize(jEvt.m_jBuff);	
			PushSendEvt(jEvt);
		}

		public void GuildGetWelfareShopInfo_C2S()
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildGetWelfareShopInfo_C2S);
			GuildGetWelfareShopInfo_C2S Evt = new GuildGetWelfareShopInfo_C2S();
			Evt.Serialize(jEvt.m_jBuff);
			PushSendEvt(jEvt);
		}
	
		public void GuildBuyWelfareGift_C2S(int goodsId)
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildBuyWelfareGift_C2S);
			GuildBuyWelfareGift_C2S Evt = new GuildBuyWelfareGift_C2S();
			Evt.GoodsId = goodsId;
			Evt.Serialize(jEvt.m_jBuff);
			PushSendEvt(jEvt);
		}
	
		/// <summary>
		/// The target account id goes into the message field that holds the guild master being
		/// replaced.
		/// </summary>
		public void GuildImpeach_C2S(long targetAccountId)
		{
			JEvent jEvt = new JEvent(EEventID.LJGuildImpeach_C2S);
			GuildImpeach_C2S Evt = new GuildImpeach_C2S();
			Evt.OldMasterId = targetAccountId;
			Evt.Serialize(jEvt.m_jBuff);
			PushSendEvt(jEvt);
        }

        /// <summary>
        /// Requests ranks iBeginRank through iEndRank of the given list; the enum is sent as its
        /// int value.
        /// </summary>
        public void GetCommonRankList_REQ(EnumRankListType RankListType, int iBeginRank, int iEndRank)
        {
            JEvent jEvt = new JEvent(EEventID.LJGetCommonRankList_C2S);
            GetCommonRankList_C2S Evt = new GetCommonRankList_C2S();
            Evt.iRankListType = (int)RankListType;
            Evt.iBeginRank = iBeginRank;
            Evt.iEndRank = iEndRank;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Same as GetCommonRankList_REQ but scoped to one unit's personal equipment ranking
        /// through iUnitId.
        /// </summary>
        public void GetPerEquipRankList_REQ(EnumRankListType RankListType, int iUnitId, int iBeginRank, int iEndRank)
        {
            JEvent jEvt = new JEvent(EEventID.LJGetPerEquipRankList_C2S);
            GetPerEquipRankList_C2S Evt = new GetPerEquipRankList_C2S();
            Evt.iRankListType = (int)RankListType;
            Evt.iUnitId = iUnitId;
            Evt.iBeginRank = iBeginRank;
            Evt.iEndRank = iEndRank;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void GetGuildeInfoById_REQ(int guildID)
        {
            JEvent jEvt = new JEvent(EEventID.LJGuildGetInfoById_C2S);
            GuildGetInfoById_C2S Evt = new GuildGetInfoById_C2S();
            Evt.GuideId = guildID;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// type defaults to 0 when the caller passes nothing.
        /// </summary>
        public void LJGet3v3Info_C2S_REQ(int type = 0)
        {
            JEvent jEvt = new JEvent(EEventID.e3V3_GetInfo_C2S);
            LJGet3v3Info_C2S Evt = new LJGet3v3Info_C2S();
            Evt.type = type;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// The member list is handed to the message as it is, and its contents are written into the
        /// buffer when Serialize runs.
        /// </summary>
        public void CreateBloodTeam_C2S(string name, List<long> memberList)
        {
            JEvent jEvt = new JEvent(EEventID.LJCreateBloodTeam_C2S);
            CreateBloodTeam_C2S Evt = new CreateBloodTeam_C2S();
            Evt.TeamName = name;
            Evt.Mumbers = memberList;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        public void GetBloodTeamInfos_C2S()
        {
            JEvent jEvt = new JEvent(EEventID.LJGetBloodTeamInfos_C2S);
            GetBloodTeamInfos_C2S Evt = new GetBloodTeamInfos_C2S();
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void DissolveBloodTeam_C2S(int teamId)
        {
            JEvent jEvt = new JEvent(EEventID.LJBloodBrotherDissolve_C2S);
            DissolveBloodTeam_C2S Evt = new DissolveBloodTeam_C2S();
            Evt.teamId = teamId;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void BagItemUse_C2S(int itemId, int useNum)
        {
            JEvent jEvt = new JEvent(EEventID.LJBagItemUse_C2S);
            BagItemUse_C2S Evt = new BagItemUse_C2S();
            Evt.ItemId = itemId;
            Evt.UseNum = useNum;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// The foundry id is sent in the message's ItemId field, and ouputCnt defaults to one
        /// crafted item.
        /// </summary>
        public void ItemMake_C2S(int foundryId, int ouputCnt = 1) {
            JEvent jEvt = new JEvent(EEventID.LJItemMake_C2S);
            ItemMake_C2S Evt = new ItemMake_C2S();
            Evt.ItemId = foundryId;
            Evt.Num = ouputCnt;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// unitCfgId must fit in a short; the unchecked cast keeps only the low 16 bits, so 40000
        /// would be sent as -25536.
        /// </summary>
        public void HeroUpGrade_C2S(int unitCfgId )
        {
            JEvent jEvt = new JEvent(EEventID.LJHeroUpGrade_C2S);
            HeroUpGrade_C2S Evt = new HeroUpGrade_C2S();
            Evt.ConfigId = (short)unitCfgId;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Same short cast as HeroUpGrade_C2S; the config id must stay within the short range.
        /// </summary>
        public void HeroUpPersonalEquipControlLv_C2S(int unitCfgId) {
            JEvent jEvt = new JEvent(EEventID.LJHeroUpPersonalEquipControlLv_C2S);
            UpPersonalEquipControlLv_C2S Evt = new UpPersonalEquipControlLv_C2S();
            Evt.unitId = (short)unitCfgId;
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void RequestFigtTourInfo()
        {
            JEvent jEvt = new JEvent(EEventID.LJTowerGetInfo_C2S);
            TowerGetInfo_C2S Evt = new TowerGetInfo_C2S();
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Sweeps the given tower floor sweapNum times.
        /// </summary>
        public void RequestFigtTourSweap(int tourId, int sweapNum)
        {
            JEvent jEvt = new JEvent(EEventID.LJTowerSweep_C2S);
            TowerSweep_C2S Evt = new TowerSweep_C2S();
            Evt.SweepFloor = tourId;
            Evt.SweepNum = sweapNum;
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Builds the challenge team from the account's current fight team. Each id is looked up in
        /// Info, ids with no unit info are skipped, and each found unit id is sent as a short, so
        /// the list can be shorter than FightTeams.
        /// </summary>
        public void RequestFigtTourBattleStart(int tourId)
        {
            JEvent jEvt = new JEvent(EEventID.LJTowerFightStart_C2S);
            TowerFightStart_C2S Evt = new TowerFightStart_C2S();
            Evt.ChallengeFloor = tourId;
            foreach (long unitInfo in Info.jAccountInfo.FightTeams)
            {
                JUnitInfo jSelInfo = Info.GetUnitInfo(unitInfo, false);
                if (jSelInfo != null)
                {
                    Evt.Units.Add((short)jSelInfo.m_sUnitID);
                }
            }
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Reports a tower battle result for the floor that RequestFigtTourBattleStart challenged.
        /// </summary>
        public void RequestFigtTourBattleEnd(int tourId, bool isWin)
        {
            JEvent jEvt = new JEvent(EEventID.LJTowerFightEnd_C2S);
            TowerFightEnd_C2S Evt = new TowerFightEnd_C2S();
            Evt.ChallengeFloor = tourId;
            Evt.IsWin = isWin;
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        public void RequestBuyChallengeNum( int buyNum )
        {
            JEvent jEvt = new JEvent(EEventID.LJTowerBuyChallengeNum_C2S);
            TowerBuyChallengeNum_C2S Evt = new TowerBuyChallengeNum_C2S();
            Evt.BuyNum = buyNum;
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        public void RequestAccountTitleUpdate_REQ(int titleId)
        {
            JEvent jEvt = new JEvent(EEventID.LJAccountTitleUpdate_C2S);
            AccountTitleUpdate_C2S Evt = new AccountTitleUpdate_C2S();
            Evt.titleId = titleId;
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        public void RequestAccountTitleDown_REQ(int titleId)
        {
            JEvent jEvt = new JEvent(EEventID.LJAccountTitleDown_C2S);
            AccountTitleDown_C2S Evt = new AccountTitleDown_C2S();
            Evt.titleId = titleId;
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        public void RequestAccountTitleGet_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.LJAccountTitleGet_C2S);
            AccountTitleGet_C2S Evt = new AccountTitleGet_C2S();
            Evt.Serialize(jEvt.m_jBuff);

            PushSendEvt(jEvt);
        }
        //充值
        public void RequestGetChargeInfo_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.LJGetChargeInfo_C2S);
            GetChargeInfo_C2S Evt = new GetChargeInfo_C2S();
            Evt.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// If the platform still holds the order, its reqCount is bumped before each request, which
        /// counts how often completion was asked for. The order id is written directly into the
        /// event buffer rather than through a message class.
        /// </summary>
        public void RequestChargeCubicFinish_REQ(string orderId) 
        {
            if (PlatformDefine.Instance.GetOrderInfo(orderId) != null)
            {
                PlatformDefine.Instance.GetOrderInfo(orderId).reqCount++;
            }
            JEvent jEvt = new JEvent(EEventID.eChargeCubicFinish_REQ);
            jEvt.Write().Put(orderId);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the client and shuts the connection down
        /// through Shutdown, which also clears the singleton.
        /// </summary>
        ~JNetClient()
        {
            Shutdown();

        }
        /// <summary>
        /// Consumes the failure flag for one event id: a true result removes the id, so the next
        /// call returns false until Loop records another failed send of that id. A successful
        /// resend also clears it.
        /// </summary>
        public bool CheckSendFailed(EEventID eventID)
        {
            bool result = m_setSendFailed.Contains(eventID);
            if (result)
            {
                m_setSendFailed.Remove(eventID);
            }
            return result;
        }
        /// <summary>
        /// Lazily creates the shared client on first access. Shutdown sets m_jInstance to null, so
        /// the next access builds a fresh client.
        /// </summary>
        public static JNetClient Obj
        {
            get
            {
                if (m_jInstance == null)
                {
                    m_jInstance = new JNetClient();
                }
                return m_jInstance;
            }
        }
        /// <summary>
        /// Write-only switch for the [SEND]/[RECV] and size logging in PushSendEvt, Dispatch,
        /// Receive and Send.
        /// </summary>
        public bool showEvtLog
        {
            set
            {
                m_bShowEvtLog = value;
                GameDebug.LogWarning("Show Network Event Log " + (value ? "On" : "Off"));
            }
        }

        /// <summary>
        /// Runs in two phases. It first raises the waiting page for the event the send loop holds,
        /// then drains every reply received since the last call, handling error codes before
        /// handlers and ack callbacks run.
        /// </summary>
        public void Dispatch()
        {
            JEvent jEvt = curHandleEvt;
            bool bCanSend = this.IsCanSendMsg();
            if (jEvt != null)
            {
                // The waiting page is raised only when the main UI page or a battle world exists.
                if( (PageMainUi.obj != null || World.single != null) )
                {
                    string strProcessingNotificationEvtID = jEvt.m_eEventID.ToString();
                    // This is the same as !bCanSend || CheckShowIndicator(...). While sending is
                    // blocked after a failure the page always shows; otherwise only ids that
                    // CheckShowIndicator accepts raise it.
                    if( !bCanSend || (bCanSend && CheckShowIndicator(jEvt.m_eEventID)))
                    {
                        // No page is raised when one is already tracked, when the network error
                        // tip is showing, or for auto-match and guild team join, which run without
                        // a blocking indicator.
                        if( pageWating == null && 
                             PageNetErrorTip.obj == null &&
                            (jEvt.m_eEventID != EEventID.LJAutoMatch_C2S && jEvt.m_eEventID != EEventID.LJGuildTaskJoinTeam_C2S))
                        {
                            pageWating = PageMgr.OperateWattingPage(true);
                        }
                    }
                }
            }

            // Takes the batch of replies that Receive queued on the send thread, so handlers run
            // on the caller of Dispatch.
            Queue<JEvent> queRecv = m_queReceiveEvt.GetMessage();
            while (queRecv.Count > 0)
            {
                JEvent jRocvEvt = queRecv.Dequeue();

                // Any arriving reply closes the waiting page, whichever request it answers.
                if (pageWating != null)
                {
                    PageMgr.OperateWattingPage(false);
                    pageWating = null;
                }

                if (m_bShowEvtLog)
                {
                    GameDebug.Log("[RECV] " + jRocvEvt.m_eEventID.ToString());
                }


                // Error codes are sorted in order. Session-level codes (wrong auth, forced
                // relogin, version mismatch) show a box and skip everything else. Battle failures
                // inside a world return to the gate scene. Per-event codes in the switch go to
                // their own page. Every other event falls through to its handler.
                if (jRocvEvt.m_eRetValue != JError.eFRET_OK)
                {
                    if (jRocvEvt.m_eRetValue == JError.eFRET_WRONG_AUTH_CODE)
                    {
                        PageMgr.AddDoubleConnecMsgBox();
                        // Inside the loop, continue moves to the next reply, so neither the
                        // handler nor ExecuteAckCallBack runs for this one.
                        continue;
                    }
                    else if (jRocvEvt.m_eRetValue == JError.eFRET_RE_LOGIN)
                    {
                        PageMsgBox pMsgBox = PageMgr.AddMsgBox();
                        pMsgBox.SetConfirm("eFRET_RE_LOGIN", "forced_relogin_game", true);
                        pMsgBox.SetTitle("UI0000");
                        continue;
                    }
                    else if (jRocvEvt.m_eRetValue == JError.eFRET_VERSION_NOT_MATCH)
                    {
                        PageMsgBox pMsgBox = PageMgr.AddMsgBox();
                        pMsgBox.SetTitle("UI0000");
                        pMsgBox.SetText(STR.Get("eFRET_VERSION_NOT_MATCH"));
                        pMsgBox.SetBtnYes("UI0003", "OpenUpdateVersion");
                        continue;
                    }
                    else if (jRocvEvt.m_eRetValue == JError.eFRET_FAILED || jRocvEvt.m_eRetValue == JError.eFRET_ACTIVE_NOT_TURN_ON_TIME)
                    {
                        if (World.single != null)
                        {
                            string tip = STR.Get("UI24042");
                            if (jRocvEvt.m_eRetValue == JError.eFRET_ACTIVE_NOT_TURN_ON_TIME)
                            {
                                tip = STR.Get("UI24041"); 
                            }
                            
                            // The gate scene receives "errorInBattle," plus the localized tip as a
                            // load callback parameter, so the message shows after the scene
                            // change.
                            string param = "errorInBattle," + tip;
                            CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, param, 0);

                            if (PageMgr.obj!= null)
                            {
                                PageMgr.obj.ExcuteCommand("errorInBattleToMainScene");
                            }
                            continue;
                        }
                    }


                    // In the cases below, continue also applies to the enclosing while loop. Those
                    // replies skip their handler and ack callback, while the default break lets
                    // the reply reach its handler.
                    switch (jRocvEvt.m_eEventID)
                    {
                        case EEventID.eAccountChange_ACK:
							if (PageSystemOption.obj != null)
                            {
                                PageSystemOption.obj.recieveAck = true;
                                PageSystemOption.obj.recieveError = jRocvEvt.m_eRetValue;
                            }
                            continue;
                        case EEventID.eAccountNickCreate_ACK:
                            if (PageInputNick.obj != null)
                            {
                                PageInputNick.obj.ErrorMessage(jRocvEvt.m_eRetValue);
                            }
                            continue;
                        case EEventID.eGuildCreate_ACK:
                            if (PageGuildCreate.obj != null)
                            {
                                PageGuildCreate.obj.ErrorMessage(jRocvEvt.m_eRetValue);
                            }
                            continue;
                        case EEventID.eCouponEnter_ACK:
                            if( PageCoupon.obj != null )
                            {
                                PageCoupon.obj.ErrorMessage( jRocvEvt.m_eRetValue );
                            }
                            continue;
                        case EEventID.eAccountLogin_ACK:
                            if( PageHome.obj != null )
                            {
                                // Only a blocked account passes its error name to the login page;
                                // every other login error passes an empty string.
                                if( jRocvEvt.m_eRetValue == JError.eFRET_ACCOUNT_BLOCK )
                                {
                                    PageHome.obj.LoginFail(true, jRocvEvt.m_eRetValue.ToString());
                                }
                                else
                                {
                                    PageHome.obj.LoginFail(true, string.Empty);
                                }
                            }
                            continue;

                        // A failed finish report for any of these battle modes tells the world its
                        // result was not accepted.
                        case EEventID.eDunAdvFinish_ACK:
                        case EEventID.eDunEliteFinish_ACK:
                        case EEventID.eLabyrinthDunFinish_ACK:
                        case EEventID.eArenaFinish_ACK:
                        case EEventID.eAbyssFinish_ACK:
                        case EEventID.eMineRobFinish_ACK:
                        case EEventID.LJGuildMapWarEnd_S2C:
                            if (World.single != null)
                            {
                                World.single.ReportFinishResult(false);
                            }
                            continue;
                        // A failed arena list request sends the player back to the gate scene.
                        case EEventID.eArenaList_ACK:
                            PageMgr.LoadScene(PageMgr.GateScene, string.Empty);
                            continue;
                        default:
                            // Errors without their own case still flag PageUnitInfo to move on,
                            // then reach the handler with the non-OK code.
                            if (PageUnitInfo.obj != null)
                            {
                                PageUnitInfo.obj.sendNext = true;
                            }
                            break;
                    }
                }

                // Handlers are looked up by numeric event id. A handler exception is logged so one
                // bad reply does not stop the rest of the batch.
                EvtFun JEvtHandler = GetEvtHandler((int)jRocvEvt.m_eEventID);
                if (JEvtHandler != null)
                {
                    JError jError = JError.eFRET_FAILED;

                    try
                    {
                        jError = JEvtHandler(jRocvEvt);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                    finally
                    {
                        //!!Net에러처리
                        if (jRocvEvt.m_eRetValue != JError.eFRET_OK
                            && IsCanShowErrorMsg((int)jRocvEvt.m_eEventID))
                        {
                            PageMgr.AddSystemMessage(jRocvEvt.m_eRetValue.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    AlarmIcon.CheckAlarms(jRocvEvt.m_eEventID);
                    AlarmIcon.CheckAlarms_Time();
                }
                else
                {
                    // An event with no registered handler always shows its return code as a system
                    // message, even when the code is OK.
                    PageMgr.AddSystemMessage(jRocvEvt.m_eRetValue.ToString(), string.Empty, string.Empty, string.Empty);
                    GameDebug.LogWarning("DispatchEvent Error : " + jRocvEvt.m_eEventID.ToString());
                }

                //!! Command처리
                CommandMgr.sharedMgr().ExecuteAckCallBack((int)jRocvEvt.m_eEventID);
            }
        }

        /// <summary>
        /// Ignores null. Increments eventNumber and assigns No under the lock before queueing, so
        /// sequence numbers rise in queue order even when several threads push. The waiting page is
        /// raised here, before sending, for ids that CheckShowIndicator accepts, except auto-match
        /// and guild team join.
        /// </summary>
        public void PushSendEvt( JEvent jEvt )
        {
            if( jEvt != null )
            {
                lock( m_lockObject )
                {
                    eventNumber++;
                    jEvt.No = eventNumber;
                    m_queProcess.AddMessage(jEvt);
                }

                if (m_bShowEvtLog)
                {
                    GameDebug.Log("[SEND] " + jEvt.m_eEventID.ToString());
                }
                if ( CheckShowIndicator(jEvt.m_eEventID))
                {
                    switch ( jEvt.m_eEventID )
                    {
                        case EEventID.LJAutoMatch_C2S:
                        case EEventID.LJGuildTaskJoinTeam_C2S:
                            {
                            }
                            break;
                        default:
                            {
                                // This checks the page object itself, not pageWating, so a page
                                // opened elsewhere is not opened again.
                                if( PageWaiting.obj == null)
                                {
                                    pageWating = PageMgr.OperateWattingPage(true);
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one reply frame. It accumulates chunks until the 2-byte length prefix says the
        /// whole frame is in, and that length includes the prefix itself, as Send writes it. It
        /// returns false when the peer closes or on any exception, including the 7 s receive
        /// timeout set in SendEvt, and in both cases the socket is closed.
        /// </summary>
        public bool Receive()
        {
            byte[] buffData = new byte[2048];
            List<byte> listPacket = new List<byte>();

            int nRecvSocketSize = 0;
            int nCurReadBuffSize = 0;
            int nRecvByte = 0;

            bool bFlag = true;

            try
            {
                while (bFlag)
                {
                    nRecvSocketSize = m_socClient.Receive(buffData, SocketFlags.None);
                    if(m_bShowEvtLog)
                    {
                        GameDebug.Log("--------[RECV SIZE] :" + nRecvSocketSize + " " + nCurReadBuffSize);
                    }
                    // Zero bytes means the peer closed the connection; the code after the loop
                    // sees zero and closes the socket.
                    if (nRecvSocketSize == 0)
                    {
                        break;
                    }
                    for (int i = 0; i < nRecvSocketSize; i++)
                    {
                        listPacket.Add(buffData[i]);
                    }

                    nCurReadBuffSize += nRecvSocketSize;

                    // The length is decoded once, as soon as two bytes exist. BitConverter uses
                    // machine byte order, which matches how Send builds the prefix; for example
                    // bytes 0x34 0x01 on a little-endian device mean a 308-byte frame.
                    if (nRecvByte == 0)
                    {
                        if (nCurReadBuffSize >= sizeof(short))
                        {
                            byte[] byteSize = new byte[sizeof(short)];
                            listPacket.CopyTo(0, byteSize, 0, sizeof(short));
                            nRecvByte = BitConverter.ToInt16(byteSize, 0);
                        }
                    }
                    if (nRecvByte > 0 && nCurReadBuffSize >= nRecvByte)
                    {
                        bFlag = false;
                    }
                }

                if (nRecvSocketSize > 0)
                {
                    // After the prefix is stripped the rest is decrypted and read in a fixed
                    // order: event id, error code, quest-completion map, then the event body
                    // buffer.
                    listPacket.RemoveRange(0, sizeof(short));
                    byte[] decryptedBody;
                    UtilSys.JUtil.DecryptData(listPacket.ToArray(), out decryptedBody);
                    short nEventID = -1;
                    short nError = -1;
                    JEventBuff _buff = new JEventBuff(decryptedBody);
                    // The shared map is cleared first so it holds only this reply's quest
                    // completions.
                    m_dictQuestComList.Clear();
                    _buff.Get(ref nEventID).
                        Get(ref nError).
                        Get(ref m_dictQuestComList);

                    JEvent jEvt = new JEvent(((EEventID)nEventID));
                    jEvt.m_eRetValue = (JError)nError;
                    _buff.Get(ref jEvt.m_jBuff);

                    // A failed decompression is only logged, and the event is still queued with
                    // its body as it stands.
                    if (jEvt.m_jBuff.m_bIsCompress && !jEvt.m_jBuff.Decompress())
                    {
                        GameDebug.LogError("Decompress fail : " + jEvt.m_eEventID);
                    }

                    // Quest completions piggyback on any reply; they go into Info on the send
                    // thread, before Dispatch sees the event.
                    if (m_dictQuestComList.Count > 0)
                    {
                        foreach (KeyValuePair<short, byte> comInfo in m_dictQuestComList)
                        {
                            Info.questCompList.Add(comInfo);
                        }
                        Info.CheckQuestAlarm();
                    }

                    m_queReceiveEvt.AddMessage(jEvt);
                }
                else if (nRecvSocketSize == 0)
                {
                    GameDebug.Log("Server connect EXIT");
                    SocketClose();
                    return false;
                }
            }
            catch (Exception e)
            {
                GameDebug.LogError("Receive Ex : " + e.ToString());
                SocketClose();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores the address and lets the platform layer map it to a host string and address
        /// family. When no host comes back the raw IP is used. IPAddress.Parse needs an IP literal
        /// and throws on a host name, which Connect catches as a failed attempt.
        /// </summary>
        public void SetServerIPPort(string strIP, ushort nPort)
        {
            m_strIP = strIP;
            m_usPort = nPort;
			
			string host = string.Empty;

			PlatformInterface.Instance.getIPType(m_strIP, m_usPort.ToString(), out host, out m_addressfamily);

			if(string.IsNullOrEmpty(host))
			{
				host = m_strIP;
			}

			IPAddress hostAdd = IPAddress.Parse(host);
			m_ipEndPoint = new IPEndPoint(hostAdd, m_usPort);
            FPSShow.CurServerIP = host + ":" + m_usPort;
        }


        /// <summary>
        /// Stops the send loop, waits up to 5 s for the thread to end, then closes the socket so a
        /// blocked send or receive gives up. The queues are replaced first, so pending requests are
        /// dropped.
        /// </summary>
        public void Shutdown()
        {
            // Cleared first so Obj hands out a new client instead of this one while it shuts down.
            m_jInstance = null;

            this.ReSetNetState();

            m_bLoopRun = false;
            if( m_thLoop.Join(5000) == false )
            {
                SocketClose();
                m_thLoop.Join(1000);
            }

            SocketClose();
        }

        /// <summary>
        /// Queues are swapped for new empty ones rather than drained, so unsent requests and
        /// undispatched replies are lost. The failed set is cleared under the lock, the in-flight
        /// event is dropped and sending is enabled again.
        /// </summary>
        public void ReSetNetState()
        {
            m_queProcess = new MessageQueue<JEvent>();
            m_queReceiveEvt = new MessageQueue<JEvent>();
            lock (m_lockObject)
            {
                m_setSendFailed.Clear();
            }

            curHandleEvt = null;
            isCanSendMsg = true;
        }

        #region TCP Client
        /// <summary>
        /// Makes up to two connect attempts and returns whether one succeeded. Any existing socket
        /// is closed first, and each attempt stops early with false once m_bLoopRun has been
        /// cleared.
        /// </summary>
        protected bool Connect()
        {
            if (m_socClient != null)
            {
                SocketClose();
            }
            for (int i = 0; i < 2; ++i)
            {
                try
                {
                    if (!m_bLoopRun)
                    {
                        return false;
                    }

                    // The event must be reset before BeginConnect so a signal from an earlier
                    // attempt is not mistaken for this one.
                    m_evtConnect.Reset();

                    // The endpoint is rebuilt from m_strIP and m_usPort on every attempt, so
                    // platform address mapping is redone each time.
                    SetServerIPPort(m_strIP, m_usPort);
                    m_socClient = new Socket(m_ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                    IAsyncResult result = m_socClient.BeginConnect(m_ipEndPoint, new AsyncCallback(OnConnectResult), m_socClient);
                    // On the 3 s timeout the socket is closed and detached. Its late callback then
                    // fails the socket-identity check in OnConnectResult and only sets the event,
                    // leaving m_bConnect false.
                    if (result != null && result.AsyncWaitHandle.WaitOne(3000, true) == false)
                    {
                        GameDebug.LogError("Connect Time out ");
                        Socket socClient = m_socClient;
                        m_socClient = null;
                        socClient.Close();
                        m_bConnect = false;
                    }

                    // The callback gets another 500 ms to signal; if it has not, this attempt
                    // counts as failed and the next one starts.
                    if ( m_evtConnect.WaitOne(500, true) == false)
                    {
                        GameDebug.LogError("m_evtConnect WaitOne Error");
                        continue;
                    }

                    if (m_bConnect)
                    {
                        GameDebug.Log("Connect Success");
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                catch (Exception e)
                {
                    GameDebug.LogError("Connect Exception : " + e.ToString());
                    continue;
                }
            }
            GameDebug.Log("Connect Loop Exit : " + m_bConnect.ToString());
            return m_bConnect;
        }

        /// <summary>
        /// Every 50 ms it takes the batch queued so far and sends it one event at a time. An event
        /// that fails stays in curHandleEvt with sending disabled, and the inner loop waits in 1 ms
        /// steps until isCanSendMsg is true again, then resends the same event. The inner loop ends
        /// only when the batch is empty and nothing is held.
        /// </summary>
        protected void Loop()
        {
            GameDebug.Log("JNetClient thread is Started successfuly");
            while (m_bLoopRun)
            {
                try
                {
                    Thread.Sleep(50);
                    Queue<JEvent> queProcess = m_queProcess.GetMessage();

                    // TimeToCloeseSocket is stamped on each send and receive, so a socket idle
                    // longer than TimeOfCloseScocket seconds is closed here, and the next send
                    // reconnects.
                    double elapsed = (DateTime.Now - TimeToCloeseSocket).TotalSeconds;
					if(m_socClient != null && elapsed > TimeOfCloseScocket )
					{
						SocketClose();
					}

                    // This is reached after the inner loop ended with nothing held, or after an
                    // exception; in the exception case the held event is dropped.
                    curHandleEvt = null;

                    while (true)
                    {
                        if (isCanSendMsg)
                        {
                            if (queProcess.Count == 0 && curHandleEvt == null)
                            {
                                break;
                            }
                            if (curHandleEvt == null)
                            {
                                curHandleEvt = queProcess.Dequeue();
                            }
                            bool bSendSuccess = this.SendEvtNew(curHandleEvt);
                            if (!bSendSuccess)
                            {
                                // Disabling sends freezes the queue: this event and the rest of
                                // the batch wait until SetCanSendMsg(true) or ReSetNetState. The
                                // id goes into the failed set so callers can learn of the failure
                                // through CheckSendFailed.
                                isCanSendMsg = false;
                                SocketClose();
                                lock (m_lockObject)
                                {
                                    if(!m_setSendFailed.Contains(curHandleEvt.m_eEventID))
                                    {
                                        m_setSendFailed.Add(curHandleEvt.m_eEventID);
                                    }
                                }
                                Thread.Sleep(50);
                            }
                            else
                            {
                                lock (m_lockObject)
                                {
                                    // A successful send of an id clears any earlier failure
                                    // recorded for it.
                                    if (m_setSendFailed.Contains(curHandleEvt.m_eEventID))
                                    {
                                        m_setSendFailed.Remove(curHandleEvt.m_eEventID);
                                    }
                                }
                                curHandleEvt = null;
                            }
                        }

                        Thread.Sleep(1);
                    }
                }
                catch (Exception e)
                {
                    GameDebug.LogError("JTCPServer Loop Exception : " + e.ToString());
                    SocketClose();
                }
            }
        }

        /// <summary>
        /// Runs on the callback thread of BeginConnect. It records success only for the socket
        /// Connect is still waiting on, and it always sets m_evtConnect, so Connect's 500 ms wait
        /// ends even for a socket that timed out.
        /// </summary>
        protected void OnConnectResult(IAsyncResult result)
        {
            Socket socClient = (Socket)result.AsyncState;
            if (socClient == null)
            {
                return;
            }

            if (m_socClient != null && socClient == m_socClient)
            {
                bool bSuccess = true;
                try
                {
                    // EndConnect throws when the connection failed; the socket is then closed and
                    // detached so SendEvt reconnects next time.
                    socClient.EndConnect(result);
                }
                catch (Exception e)
                {
                    if (socClient == m_socClient)
                    {
                        m_socClient = null;
                    }
                    socClient.Close();
                    bSuccess = false;
                    GameDebug.LogError("OnConnectResult Exception : " + e.ToString());
                }
                m_bConnect = bSuccess;
            }
            else
            {
                GameDebug.LogError("OnConnectResult Error");
            }
            m_evtConnect.Set();
        }

        /// <summary>
        /// Frame layout: a body over 100 bytes is compressed, then the event id as a short,
        /// sequence number, version, account UID and auth code go ahead of the body. The whole is
        /// encrypted and prefixed with a 2-byte length of encrypted size plus 2; for example 300
        /// encrypted bytes get the prefix 302.
        /// </summary>
        protected bool Send(JEvent evtSend)
        {
            try
            {
                JEventBuff jSend = new JEventBuff();

                if (evtSend.m_jBuff.m_listBuff.Count > 100)
                {
                    evtSend.m_jBuff.Compress(false);
                }
                jSend.Put((short)(int)evtSend.m_eEventID).Put(evtSend.No).Put(m_nVersion).Put(m_nAccountUID).Put(m_sAuthCode).Put(evtSend.m_jBuff);

                byte[] encData = UtilSys.JUtil.EncryptData(jSend.m_listBuff.ToArray());
                List<byte> listSend = new List<byte>();
                listSend.InsertRange(0, BitConverter.GetBytes((short)(encData.Length + 2)));
                listSend.InsertRange(2, encData);


                int nLen = listSend.Count;
                int nSentByte = 0;
                // Socket.Send may accept fewer bytes than offered, so already-sent bytes are
                // removed and the rest is offered again until the full frame is out.
                while (nLen > nSentByte)
                {
                    int nSendLen = m_socClient.Send(listSend.ToArray(), SocketFlags.None);
                    nSentByte += nSendLen;

                    listSend.RemoveRange(0, nSendLen);
                    Thread.Sleep(1);
                    if (nLen < nSentByte)
                    {
                        GameDebug.LogError("DIVIDE SEND :" + nLen + " " + nSentByte);
                    }
                }

                if (m_bShowEvtLog)
                {
                    GameDebug.Log("Send Finish : " + nSentByte + " " + nLen );
                }
            }
            catch (Exception e)
            {
                // On any exception the socket is closed and false is returned; SendEvt only logs
                // that false and goes on to Receive, whose result decides the round trip.
                GameDebug.LogError("Send Ex (" + m_nAccountUID + ")  : " + e.ToString());
                SocketClose();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Opens or closes the waiting page based on whether the page object exists, and keeps
        /// pageWating in step with it.
        /// </summary>
        void SetWaitingPopupVisible(bool isShow)
        {
            if (isShow)
            {
                if (PageWaiting.obj == null)
                {
                    pageWating = PageMgr.OperateWattingPage(true);
                    GameDebug.Log("PageWaiting Added");
                }
            }
            else
            {
                if (PageWaiting.obj != null)
                {
                    PageMgr.OperateWattingPage(false);
                    pageWating = null;
                    GameDebug.Log("PageWaiting Removed");
                }
            }
        }

        /// <summary>
        /// Tries the full round trip up to three times and stops at the first success. Each try can
        /// reconnect with up to two attempts of 3 s plus 500 ms, so an unreachable server can hold
        /// the loop for about 3 × 2 × 3.5 = 21 s. A retry resends the same event with the same No.
        /// </summary>
        protected bool SendEvtNew(JEvent jEvt)
        {
            bool bSuccessSended = true;
            for (int i = 3; i > 0; i--)
            {
                bSuccessSended = SendEvt(jEvt);

                if (bSuccessSended)
                {
                    break;
                }
            }
            return bSuccessSended;
        }
        /// <summary>
        /// One blocking request/reply exchange: connect if no socket exists, set 7 s send and
        /// receive timeouts, send, then wait for one reply frame. Only a connect or receive failure
        /// returns false. LastCostTime spans the whole exchange, including any connect.
        /// </summary>
        protected bool SendEvt(JEvent jEvt)
        {
            DateTime t = DateTime.Now;
            TimeToCloeseSocket = DateTime.Now;
            if (m_socClient == null)
            {
                if (!this.Connect())
                {
                    return false;
                }
            }

            m_socClient.ReceiveTimeout = 7000;
            m_socClient.SendTimeout = 7000;

            if (!this.Send(jEvt))
            {
				GameDebug.LogWarning( "JTCPServer re connect " );
            }

            TimeToCloeseSocket = DateTime.Now;
            if (!this.Receive())
            {
                return false;
            }

            TimeToCloeseSocket = DateTime.Now;
            LastCostTime = (DateTime.Now - t).Ticks;
            return true;
        }

        /// <summary>
        /// Picks an endpoint from the server list. Unity's integer Random.Range excludes its upper
        /// bound, so with three servers idx is 0 or 1, and with one server Range(0, 0) gives 0.
        /// Only m_ipEndPoint changes; Connect rebuilds it from m_strIP and m_usPort through
        /// SetServerIPPort.
        /// </summary>
        protected void SetRandomServerSelect()
        {
            int idx = UnityEngine.Random.Range( 0, ( Info.listServers.Count - 1 ) );
            Info.ServerInfo pInfo = Info.GetServerInfoByID(Info.listServers[idx]);

            IPAddress hostAdd = IPAddress.Parse(pInfo.IP);
            m_ipEndPoint = new IPEndPoint(hostAdd, (int)pInfo.Port);
        }
        #endregion
        #endregion
    }
}
