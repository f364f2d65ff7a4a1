/*
 * Handles server-to-client messages for boss raids and team raid rooms: the constructor binds each
 * handler to a delegate on a ProudNet stub, and each handler closes any waiting page, logs, then
 * updates static client state and opens, refreshes or closes UI pages. Member lists live in shared
 * statics: Info.raidUsers gains boss raid members from a successful match result and loses them on
 * party leave, while Info.teamRaidUsers is seeded on room create, replaced on room enter and room
 * start, and edited in place by ping and ready notices. A battle start clears
 * JBossClient.Obj.isAllLoading, and the matching all-loading notice sets it again. Payloads arrive
 * packed in JEventBuff objects whose fields must be read in the exact order they were written.
 * Every handler returns true on every path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Nettention.Proud;
using FenviDex;
using JEvtSys;
using JClass;

namespace FenviDex
{
    internal class BossS2CStub
    {
        /// <summary>
        /// The delegate fields of this stub are filled by the constructor; a message reaches a
        /// handler below only through the delegate it was assigned to.
        /// </summary>
        public BossS2C.Stub stub = new BossS2C.Stub();

        /// <summary>
        /// Binds every bool handler in the class to its stub delegate; Room_Kick, RoomPing and
        /// RoomReadyState map to methods carrying an _S2C_ suffix, and ChangeHost is the only
        /// method left unbound because it is a helper called by other handlers.
        /// </summary>
        public BossS2CStub()
        {

            stub.BossMatchResult_NOT = BossMatchResult_NOT;
            stub.BossRaidStart_NOT = BossRaidStart_NOT;
            stub.BossPartyLeave_NOT = BossPartyLeave_NOT;
            stub.BossRaidFinish_ACK = BossRaidFinish_ACK;
            stub.BossRaidRevial_ACK = BossRaidRevial_ACK;
            stub.BossRaidRevial_NOT = BossRaidRevial_NOT;
            stub.BossAllLoadingFinish_NOT = BossAllLoadingFinish_NOT;
            stub.BossMatchStart_ACK = BossMatchStart_ACK;
            stub.BossLoadingFinishError_ACK = BossLoadingFinishError_ACK;
            stub.BossRaidAdminHostChange_NOT = BossRaidAdminHostChange_NOT;

            stub.RoomSetTeam_ACK = RoomSetTeam_ACK;
            stub.RoomList_ACK = RoomList_ACK;
            stub.RoomCreate_ACK = RoomCreate_ACK;
            stub.RoomEnter_NOT = RoomEnter_NOT;
            stub.TeamSwiftMatchStart_ACK = TeamSwiftMatchStart_ACK;
            stub.RoomStart_NOT = RoomStart_NOT;
            stub.RoomLeave_NOT = RoomLeave_NOT;
            stub.TeamBattleLeave_NOT = TeamBattleLeave_NOT;
            stub.TeamBattleEnd_ACK = TeamBattleEnd_ACK;
            stub.RoomAllLoadingFinish_NOT = RoomAllLoadingFinish_NOT;
            stub.RoomError = RoomError;
            stub.WantedList_ACK = WantedList_ACK;
            stub.Room_Start_Up_ACK = Room_Start_Up_ACK;
            stub.Room_Kick_NOT = RoomKick_S2C_NOT;

            stub.RoomPing_NOT = RoomPing_S2C_NOT;
            stub.RoomReadyState_NOT = RoomReadyState_S2C_NOT;
        }

        /// <summary>
        /// Marks the boss raid as fully loaded for all players; the flag was set to false by
        /// BossRaidStart_NOT, so the two together bracket the loading phase.
        /// </summary>
        protected bool BossAllLoadingFinish_NOT( // S->C
              HostID remote,
              RmiContext rmiContext)
        {
            // Each handler opens with this step, so a pending request indicator closes whatever
            // reply or notice arrives.
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            // The null check lets the notice arrive with no boss client alive; in that case only
            // the page and log steps take effect.
            if (null != JBossClient.Obj) JBossClient.Obj.isAllLoading = true;
            GameDebug.Log("<color='#ffff00'>[Boss] Recv BossAllLoadingFinish_NOT</color>");
            return true;
        }


        /// <summary>
        /// 보스 레이드에 입장를 실패하면 호출됨
        /// </summary>
        protected bool BossLoadingFinishError_ACK( // S->C
              HostID remote,
              RmiContext rmiContext)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("BossLoadingFinishError_ACK Error: eFRET_FAILED");

            // The client leaves the boss session first; PageMgr.Back(true) is then called only
            // while a loading page is still open.
            JBossClient.Obj.BossLeave_NOT();
            if (PageLoading.obj != null)
            {
                PageMgr.Back(true);
            }
            return true;
        }

   /// <summary>
        /// 보스 레이드에 입장여부
        /// </summary>
         protected bool BossMatchResult_NOT( // S->C
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            int nRoomUID,
            JEvtSys.JEventBuff jBuff,
            int nAdminHostID)
            {
                // The cast to JError makes the log show the enum member name, or the bare number
                // when nRet matches no member.
                GameDebug.Log("<color='#ffff00'>[Boss] Recv match result " + (JError)nRet + "</color>");

                if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

                if (nRet == (int)JError.eFRET_OK)
                {
                    // On success jBuff holds the matched member list; it is appended to
                    // Info.raidUsers, so entries already there are kept and BossPartyLeave_NOT
                    // later removes them one account id at a time.
                    List<JBossUserInfo> jInfo = new List<JBossUserInfo>();
                    jBuff.Get(ref jInfo);
                    Info.raidUsers.AddRange(jInfo);
                    int time = 0;

                    if (time > 0)
                    {
                        Info.raidRemainOpenSec = time;
                        PageMgr.RemoveTop(PageRaidMatching.obj);
                        PageMgr.AddSystemMessage("UI0831", string.Empty, string.Empty, string.Empty);
                        return true;
                    }
                    else
                        JBossClient.Obj.SetAdminID(nAdminHostID);

                    GameDebug.Log("nAdminHostID" + nAdminHostID);
                    // PageRaid.roomUID keeps the matched room; BossPartyLeave_NOT resets it to -1
                    // when the matching info page is torn down.
                    PageRaid.roomUID = nRoomUID;
                    JLog.LOG(nRoomUID.ToString());

                }
                else
                {
                    if (null != PageRaidMatching.obj)
                    {
                    }
                return true;
            }
            return true;
        }


        protected bool BossMatchStart_ACK(
              HostID remote,
              RmiContext rmiContext,
              int nRet)
        {
            // Whatever nRet holds, the client leaves the boss session, so reaching this handler
            // ends the match attempt.
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            
            GameDebug.LogWarning("Recv BossMatchStart_ACK Error: " + (JError)nRet);
            
            // For example, nRet equal to eRET_ALREADY_DOIN shows the double-connection box and
            // returns before the matching popup is closed; any other value closes that popup and
            // shows an error box.
            if (nRet == (int)JError.eRET_ALREADY_DOIN)
            {
                JBossClient.Obj.BossLeave_NOT();
                PageMgr.AddDoubleConnecMsgBox();
                return true;
            }
                
            JBossClient.Obj.BossLeave_NOT();

            // Page objects here are Unity objects, so this check is false both for null and for a
            // destroyed page.
            if (PageRaidMatching.obj)
                PageMgr.RemoveTop(PageRaidMatching.obj);

            PageMsgBox msg= PageMgr.AddMsgBox();
            // The message key is the JError member name; a value with no member turns into its
            // digits, so (JError)12345 looks up the key "12345".
            msg.SetConfirm(STR.Get(((JError)nRet).ToString()));
            
            return true;
        }

        /// <summary>
        /// nRet is only logged: the ready state is set, the self info is read and the war power
        /// views are refreshed for any result.
        /// </summary>
        protected bool RoomSetTeam_ACK(
             HostID remote,
             RmiContext rmiContext,
             int nRet,
             JEvtSys.JEventBuff jInfo)
        {

            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.LogWarning("Recv RoomSetTeam_ACK Ret: " + (JEvtSys.JError)nRet);

            if (null != PageAdA_Entrance.obj)
                PageAdA_Entrance.obj.SetTeamReady();

            // The static ready flag is set whether or not the entrance page is open.
            PageTeamRaid.TeamReady = true;

            JClass.JBossUserInfo tempUserInfo = new JClass.JBossUserInfo();
            // jInfo carries one JBossUserInfo for this client; it replaces Info.AdASelfInfo, which
            // the two refresh calls below then display.
            jInfo.Get(ref tempUserInfo);

            Info.AdASelfInfo = tempUserInfo;

            if (null != PageAdA_Common.obj)
                PageAdA_Common.obj.RefreshWarPower();

            if (null != PageAdA_RoomList.obj)
                PageAdA_RoomList.obj.RefershWarPower();

            if (null != PageTeamRaidRoomInfo.obj)
            {
            }

            return true;
        }


        protected bool RoomList_ACK(
               HostID remote,
               RmiContext rmiContext,
               int nRet,
               JEvtSys.JEventBuff jInfo)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.LogWarning("Recv RoomList_ACK Ret: " + (JEvtSys.JError)nRet);

            GroupWarRoomInfoList infoList = new GroupWarRoomInfoList();
            int selectDunID = 0;            
            // The room list comes first in jInfo and the selected dungeon id follows, so
            // Deserialize must run before the Get that reads selectDunID.
            infoList.Deserialize(jInfo);

            jInfo.Get(ref selectDunID);

            // When the list page is not open it is added by name; the second check then feeds it
            // only if adding it set PageAdA_RoomList.obj.
            if (null == PageAdA_RoomList.obj)
                PageMgr.Add("PageAdA_RoomList");                          

            if (null != PageAdA_RoomList.obj)
                PageAdA_RoomList.obj.SetRoomList(infoList, selectDunID);
            

            return true;
        }

        protected bool RoomCreate_ACK(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            int nRoomUID,
            JEvtSys.JEventBuff jBuff)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.LogWarning("Recv RoomCreate_ACK Error: " + (JEvtSys.JError)nRet);

            // On failure only a system message is shown, built from the raw number, e.g. nRet 7
            // gives "Error 7"; the room state stays as it was.
            if (nRet != (int)JError.eFRET_OK)
            {
                PageMgr.AddSystemMessage("Error " + nRet.ToString(), string.Empty, string.Empty, string.Empty);
                return true;
            }



            GroupWarRoomInfo room = new GroupWarRoomInfo();
            room.Deserialize(jBuff);

            // Convert.ToInt32 narrows roomUID; a value outside the int range throws
            // OverflowException instead of wrapping.
            PageTeamRaid.RoomUID = Convert.ToInt32(room.roomUID);

            // The creator starts as the sole member: the list is cleared, refilled with the self
            // entry built for the AdA party type, and this client is made the room admin.
            Info.teamRaidUsers.Clear();
            Info.teamRaidUsers.Add(Info.CreateSelfBossUserInfo(PartyType.AdA));
            JBossClient.Obj.SetAdminSelf();


            // The room page is added by the name TeamRaidRoomInfo and given the deserialized room
            // right away.
            PageTeamRaidRoomInfo roomInfoPage = PageMgr.Add("TeamRaidRoomInfo") as PageTeamRaidRoomInfo;
            roomInfoPage.SetRoomInfo(room);

            return true;
        }



        /// <summary>
        /// Only the open room page learns of the kick; Info.teamRaidUsers is left as it is, unlike
        /// in the ping and ready handlers.
        /// </summary>
        protected bool RoomKick_S2C_NOT( // S->C
              HostID remote,
              RmiContext rmiContext,
              long accountId)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv RoomPing_S2C_NOT accountId : " + accountId);

            if (null != PageTeamRaidRoomInfo.obj)
                PageTeamRaidRoomInfo.obj.UpdateRoomKickUser(accountId);

            return true;
        }

        /// <summary>
        /// The ping is stored only while the room info page is open; otherwise the notice changes
        /// nothing beyond closing the waiting page.
        /// </summary>
        protected bool RoomPing_S2C_NOT( // S->C
              HostID remote,
              RmiContext rmiContext,
              long accountId,
              int ping)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv RoomPing_S2C_NOT nAccountUID : " + accountId);
            GameDebug.Log("Recv RoomPing_S2C_NOT ping : " + ping);

            if (null != PageTeamRaidRoomInfo.obj)
            {
                // Every entry with a matching account id is updated, duplicates included; for
                // example accountId 42 with ping 80 sets m_nPing to 80 on each entry whose
                // m_nAccountUID is 42, after which the page redraws the whole list.
                foreach (JClass.JBossUserInfo info in Info.teamRaidUsers)
                {
                    if (info.m_nAccountUID == accountId)
                        info.m_nPing = ping;
                }
                PageTeamRaidRoomInfo.obj.RefreshMembers(Info.teamRaidUsers);
            }

            return true;
        }

        public bool RoomReadyState_S2C_NOT( // S->C
            HostID remote,
            RmiContext rmiContext,
            long accountId,
            int ready)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv RoomReadyState_S2C_NOT nAccountUID : " + accountId);
            GameDebug.Log("Recv RoomReadyState_S2C_NOT ready : " + ready);

            if (null != PageTeamRaidRoomInfo.obj)
            {
                foreach (JClass.JBossUserInfo info in Info.teamRaidUsers)
                {
                    // The int is narrowed to byte; in the default unchecked context 1 stays 1
                    // while 256 would become 0.
                    if (info.m_nAccountUID == accountId)
                        info.m_bReadyState = (byte)ready;
                }
                PageTeamRaidRoomInfo.obj.RefreshMembers(Info.teamRaidUsers);
            }    

            return true;
        }

        protected bool RoomEnter_NOT(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            int nRoomUID,
            JEvtSys.JEventBuff jBuff,
            int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("<color='#ffff00'>[Boss] Recv RoomEnter_NOT result " + (JError)nRet + "</color>");

            if (nRet == (int)JError.eFRET_OK)
            {
                JBossClient.Obj.SetAdminID(nAdminHostID);

                GameDebug.Log("Recv RoomEnter_NOT nAdminHostID" + nAdminHostID);

                // jBuff holds the member list first and the room info after it, so these two reads
                // must stay in this order.
                List<JBossUserInfo> userInfo = new List<JBossUserInfo>();
                jBuff.Get(ref userInfo);

                GroupWarRoomInfo roomInfo = new GroupWarRoomInfo();
                roomInfo.Deserialize(jBuff);

                // Info.teamRaidUsers takes the received list; an open room page refreshes its
                // members, otherwise a new page is created.
                if(null != PageTeamRaidRoomInfo.obj)
                {
                    Info.teamRaidUsers = userInfo;
                    PageTeamRaidRoomInfo.obj.RefreshMembers(userInfo);
                    PageTeamRaidRoomInfo.obj.SetRoomInfo(roomInfo);
                }
                else
                {
                    Info.teamRaidUsers = userInfo;
                    PageTeamRaidRoomInfo roomInfoPage = PageMgr.Add("TeamRaidRoomInfo") as PageTeamRaidRoomInfo;
                    roomInfoPage.SetRoomInfo(roomInfo);
                }
            }
            else
            {
                if (null != PageRaidMatching.obj)
                {
                }
                return true;
            }
            return true;
        }


        protected bool TeamSwiftMatchStart_ACK(
        HostID remote,
        RmiContext rmiContext,
        short sDunID)
        {
            // sDunID is not read; the reply only opens the matching popup.
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.LogWarning("Recv TeamSwiftMatchStart_ACK Ret");

            // The popup is added only if none is open, so a repeated reply does not stack a second
            // one; the static matchingType is set before the popup is added.
            if (null == PageRaidMatching.obj)
            {
                PageRaidMatching.matchingType = MatchingType.TeamRaid;
                PageMgr.Add("PopupRaidMatching");

            }

            return true;
        }

        protected bool RoomStart_NOT(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            short sDunID,
            JEvtSys.JEventBuff jEvt,
            int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("Recv RoomStart_NOT");

            if (nRet == (int)JError.eFRET_OK)
            {
                // On success the admin host and selected dungeon are recorded before the battle
                // starts.
                JBossClient.Obj.SetAdminID(nAdminHostID);
                PageTeamRaid.SelectDunID = sDunID;

                // The loading flag is cleared here and set back to true by
                // RoomAllLoadingFinish_NOT once every member has loaded.
                if (null != JBossClient.Obj) JBossClient.Obj.isAllLoading = false;

                List<JBossUserInfo> userInfo = new List<JBossUserInfo>();
                jEvt.Get(ref userInfo);

                // The received list replaces Info.teamRaidUsers outright, so room-phase edits such
                // as ping or ready state are dropped in favour of the server's copy.
                Info.teamRaidUsers = userInfo;

                JLog.WHITE("BossRaid - Start()");
                // StartBattle takes TeamRaid here, where BossRaidStart_NOT passes Raid.
                Info.StartBattle(PartyType.TeamRaid);

                if (PageChangeScene.obj)
                    PageChangeScene.obj.fade_music = false;
            }

            return true;
        }

        protected bool RoomLeave_NOT( // S->C
              HostID remote,
              RmiContext rmiContext,
              int nServerID,
              long nAccountUID,
              int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("Recv RoomLeave_NOT nAccountUID : " + nAccountUID);

            // The message and HandleAfterLeave run in every case except when no matching popup is
            // open and the room info page is; for example, with the matching popup open both run.
            if (null == PageRaidMatching.obj &&
                null != PageTeamRaidRoomInfo.obj)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI21959"), string.Empty, string.Empty, string.Empty);
                JBossClient.HandleAfterLeave();
            }


            // An nAdminHostID of 0 means the host did not change, so ChangeHost is skipped.
            if (nAdminHostID != 0)
                ChangeHost(nAdminHostID);

            // The leaving member is removed from the room page whenever that page is still open,
            // in either branch above.
            if(null != PageTeamRaidRoomInfo.obj)
                PageTeamRaidRoomInfo.obj.UserLeave(nAccountUID);

            return true;
        }

        /// <summary>
        /// Three exclusive paths depend on where the client is: on the matching info page, inside a
        /// running world, or elsewhere.
        /// </summary>
        protected bool BossPartyLeave_NOT( // S->C
             HostID remote,
             RmiContext rmiContext,
             int serverId,
             long nAccountUID,
             int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("Recv BossPartyLeave_NOT nAccountUID : " + nAccountUID);

            if (nAdminHostID != 0)
                ChangeHost(nAdminHostID);

            if (PageRaidMatchingInfo.obj)
            {
                // The room id is reset to -1 and the client goes from the matching info page back
                // to the matching popup.
                PageRaid.roomUID = -1;
                PageMgr.RemoveTop(PageRaidMatchingInfo.obj);
                PageMgr.Add("PopupRaidMatching");
                PageMgr.AddSystemMessage(STR.Get("UI1225"), string.Empty, string.Empty, string.Empty);
            }
            else if (World.single)
                World.single.AddLeaveRaidUser(nAccountUID);
            else
            {
                // Only the first entry with the account id is removed; the break stops the loop
                // right after RemoveAt, so the shifted indexes are never visited. For example, ids
                // [5, 9, 9] with 9 leaving become [5, 9].
                for (int i = 0; i < Info.raidUsers.Count; ++i)
                {
                    if (Info.raidUsers[i].m_nAccountUID == nAccountUID)
                    {
                        Info.raidUsers.RemoveAt(i);
                        break;
                    }
                }
            }
            
            return true;
        }

        protected bool TeamBattleLeave_NOT( // S->C
             HostID remote,
             RmiContext rmiContext,
             int serverId,
             long nAccountUID,
             int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("Recv TeamBattleLeave_NOT nAccountUID : " + nAccountUID);

            if(World.single)
                World.single.AddLeaveTeamRaidUser(nAccountUID);

            // ChangeHost runs here for any nAdminHostID, 0 included, unlike the zero-checked calls
            // in the two leave handlers above.
            ChangeHost(nAdminHostID);

            return true;
        }

        protected bool TeamBattleEnd_ACK( // S->C
             HostID remote,
             RmiContext rmiContext,
             int ret,
             JEvtSys.JEventBuff jBuff)
        {

            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            // The world flags are set before any payload is read, so they take effect even when
            // ret reports an error.
            if (null != World.single) {
                World.single.appreciate_complete=true;
                World.single.delayingReportFinish = true;
            }

            GameDebug.Log("Recv TeamBattleEnd_ACK ");

            byte teamfightResult = 0;
            byte fightCountResult = 0;
            List<JResultRandomBoxInfo> listFightCountAddRandomBoxInfo = new List<JResultRandomBoxInfo>();
            List<BagItemInfo> listFightBagItemInfo = new List<BagItemInfo> ();
            JDropInfo resultDropInfo = new JDropInfo ();
            List<JMoneyInfo> resultMoneyList = new List<JMoneyInfo> ();
            List<JMoneyInfo> resultMoneyDlist = new List<JMoneyInfo> ();
            List<JMoneyInfo> getSaveMoneyList = new List<JMoneyInfo> ();
            BagItemDetail itemDetail = new BagItemDetail ();

            JClass.JAccountExpGogiInfo accountExpGogi = new JAccountExpGogiInfo ();
            bool accountLevelUp = false;

            // Each Get returns the JEventBuff the next read continues from; the order is bag
            // items, team result, fight count result, drop info, three money lists, then the item
            // detail, default max slot, account exp and level-up flag read below.
            JEvtSys.JEventBuff nextBuf = jBuff.Get (ref listFightBagItemInfo).Get(ref teamfightResult).Get(ref fightCountResult).Get(ref resultDropInfo).Get(ref resultMoneyList).Get(ref resultMoneyDlist).Get(ref getSaveMoneyList);
            itemDetail.Deserialize (nextBuf);

            int defaultMaxSlot = 0;
            nextBuf.Get (ref defaultMaxSlot).Get (ref accountExpGogi).Get (ref accountLevelUp);

            // Money from resultMoneyList and the dropped items in itemDetail are stored before ret
            // is checked, so they apply on an error result too.
            Info.jAccountInfo.InsertMoney (resultMoneyList, true);

            Info.jAccountInfo.InsertItem (itemDetail, true); //드랍된 장비들 저장

            // Every bag item is converted into a random box entry; the list is kept only when the
            // fight count result is Success.
            foreach(BagItemInfo bagItemInfo in listFightBagItemInfo)
            {
                JResultRandomBoxInfo tempResult = ConfigMgrHelper.BagItemInfoChangeToJResultRandomBoxInfo(bagItemInfo);
                listFightCountAddRandomBoxInfo.Add(tempResult);
            }

            if (ret == (int)JError.eFRET_OK)
            {
                if (teamfightResult == (byte)JClass.GroupWarBattelEndState.Success)
                {
                    // When the server sends no exp, e.g. both values 0, the struct is filled from
                    // local data instead: with m_nExp 1200 and AccountRealExp 1350 it gets 1200
                    // and an added 150, which the reward popup then shows.
                    if(accountExpGogi.m_nAccountExp + accountExpGogi.AccountAddExp > 0)
                        Info.UpdateAccountExp(accountExpGogi.m_nAccountExp, accountExpGogi.AccountAddExp);
                    else
                    {
                        accountExpGogi.m_nAccountExp = Info.jAccountInfo.m_nExp;
                        accountExpGogi.AccountAddExp = Info.AccountRealExp - Info.jAccountInfo.m_nExp;
                    }


                    if (fightCountResult == (byte)JClass.GroupWarBattelEndState.Success)
                    {

                        // The converted boxes go into Info for the fight count page, which
                        // receives only the level-up flag directly.
                        Info.listTeamRaidRandomBoxInfo = listFightCountAddRandomBoxInfo;


                        PageTeamRaidFightCount pageFightCount = PageMgr.Add("TeamRaidFightCount") as PageTeamRaidFightCount;
                        pageFightCount.AccountLevelUp = accountLevelUp;
                    }
                    else
                    {

                        PageBattleTitleNew bossPageRaid = PageMgr.Add("PopupBattleTitleNew") as PageBattleTitleNew;
                        bossPageRaid.SetBossRaidReward(true, resultDropInfo, getSaveMoneyList, accountExpGogi, defaultMaxSlot);


                        if (accountLevelUp)
                        {
                            // In this branch the level-up page is requested through a static flag;
                            // the fight count branch passes the flag to its page instead.
                            PageLevelUp.showLevelUpPage = true;
                        }
                    }
                }
                else
                {
                    PageBattleTitleNew bossPageRaid = PageMgr.Add("PopupBattleTitleNew") as PageBattleTitleNew;
                    bossPageRaid.SetTeamRaidReward((JClass.GroupWarBattelEndState)teamfightResult);
                }

                // resultDropInfo is stored for any OK result, whether the team fight succeeded or
                // not.
                Info.jAccountInfo.InsertItem(resultDropInfo); // 획득아이템 정보저장
                
            }
            else
            {
                // The log text names BossRaidFinish_ACK even though it comes from the team battle
                // end handler.
                GameDebug.Log("BossRaidFinish_ACK Error: " + ret.ToString());

                PageMsgBox msg = PageMgr.AddMsgBox();
                msg.SetConfirm(STR.Get(((JError)ret).ToString()), "back_scene");
            }

            

            JLog.WHITE("BossRaidFinish_ACK");

            return true;
        }



        /// <summary>
        /// Team room counterpart of BossAllLoadingFinish_NOT; it sets the flag that RoomStart_NOT
        /// cleared.
        /// </summary>
        protected bool RoomAllLoadingFinish_NOT(
            HostID remote,
            RmiContext rmiContext)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("<color='#ffff00'>[Boss] Recv RoomAllLoadingFinish_NOT At</color>");
            JBossClient.Obj.isAllLoading = true;
            return true;
        }

        protected bool RoomError(
            HostID remote,
            RmiContext rmiContext,
            int cmd,
            int ret)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.LogWarning("Command | " + cmd.ToString() + " Error ID | "+ret.ToString());

            // The error text is shown for every cmd and ret before the cases below pick any
            // follow-up.
            PageMgr.AddSystemMessage(STR.Get(((JError)ret).ToString()), string.Empty, string.Empty, string.Empty);

            // Three cases follow: eHTTP_HANDLER gets no follow-up; a cm_RoomList error removes the
            // invalid room only for the three listed codes, e.g. ret DB_ERROR; any other cmd runs
            // the leave handling.
            if (JError.eHTTP_HANDLER == (JError)ret)
            {
            }
            else if ((int)FenviDex.N2SREQ.cm_RoomList == cmd)
            {
                // 잘못된 정보를 선택하여 삭제 요청 응답은 선택 ERROR에 의해 중복 처리 된다.
                if ((int)JError.eRET_TEAM_MATCHING_NOT_FOUND == ret || (int)JError.DB_ERROR == ret
                    || (int)JError.eRET_INVAILD_USER_CLASS == ret)
                {
                    if(null != PageAdA_RoomList.obj)
                        PageAdA_RoomList.obj.RemoveInvalidRoom();
                }                
            }
            else // Server Room Leave - Always
            {
                JBossClient.HandleAfterLeave();
            }

            
            return true;
        }

        protected bool WantedList_ACK( // S->C
           HostID remote,
           RmiContext rmiContext,
           int nRet,
           int employRoomCnt,
           JEvtSys.JEventBuff jInfo)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            // nRet and jInfo are not used beyond this log; the page opens for any result.
            GameDebug.Log("Recv WantedList_ACK Ret : " + (JEvtSys.JError)nRet);


            // The room count and the static ShowType are both set before the page is added.
            Info.employRoomCount = employRoomCnt;
            PageAdA_Common.ShowType = AdAShowType.Distribute;
            PageMgr.Add("PageAdA_Common");

            
            return true;
        }

        protected bool Room_Start_Up_ACK(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            JEvtSys.JEventBuff jInfo)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv Room_Start_Up_ACK Ret : " + (JEvtSys.JError)nRet);

            List<JClass.JMoneyInfo> moneyList = new List<JClass.JMoneyInfo>();
            // jInfo carries a money list that is stored for any nRet.
            jInfo.Get(ref moneyList);
            Info.jAccountInfo.InsertMoney(moneyList, true);

            return true;
        }

        protected bool BossRaidAdminHostChange_NOT(
            HostID remote,
            RmiContext rmiContext,
            int nAdminHostID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv BossRaidAdminHostChange_NOT nAdminHostID : " + nAdminHostID);
            // A host change notice does no more than what ChangeHost does.
            ChangeHost(nAdminHostID);
            return true;
        }

        protected bool BossRaidFinish_ACK(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            JEvtSys.JEventBuff jBuff)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv BossRaidFinish_ACK nRet : " + (JEvtSys.JError)nRet);
            bool canGiveReward = true;
            int nGold = 0;
            JDropInfo getDropInfo = new JDropInfo();
            bool isCrack = false;

            // All four fields are read before nRet is checked; the initial values are kept only if
            // a Get leaves its target unchanged.
            jBuff.Get(ref getDropInfo).Get(ref nGold).Get(ref canGiveReward).Get(ref isCrack);

            if (nRet == (int)JError.eFRET_OK)
            {
                if (PageRessurection.obj)
                    PageMgr.RemoveTop(PageRessurection.obj);

                PageBattleTitle bossPageRaid = PageMgr.Add("PopupBattleTitle") as PageBattleTitle;
                bossPageRaid.SetBossRaidReward(canGiveReward, isCrack, nGold, getDropInfo);

                // Gold is assigned, not added, so nGold replaces the stored amount; with 500
                // stored and nGold 800 the account shows 800. Neither gold nor items are stored
                // when the reward is withheld or isCrack is set.
                if (canGiveReward && !isCrack)
                {
                    Info.jAccountInfo.m_nGold = nGold; //보스 레이드로 얻은 금액은 바로 지불
                    Info.jAccountInfo.InsertItem(getDropInfo); //획득아이템 정보저장
                }
            }
            else
            {
                GameDebug.Log("BossRaidFinish_ACK Error: " + nRet.ToString());

                PageMsgBox msg = PageMgr.AddMsgBox();
                msg.SetConfirm(STR.Get(((JError)nRet).ToString()), "back_scene");
            }

            JLog.WHITE("BossRaidFinish_ACK");

            // The boss session is left for every result, after the reward popup or error box has
            // been added.
            if (null != JBossClient.Obj) JBossClient.Obj.BossLeave_NOT();
            return true;
        }

        protected bool BossRaidRevial_ACK(
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            int nCurCubic,
            short sRevivalCnt)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv BossRaidRevial_ACK nRet : " + (JEvtSys.JError)nRet);
            // wait_ACK is cleared before the result check, so the resurrection page stops waiting
            // whether the revival succeeded or failed.
            if (PageRessurection.obj)
                PageRessurection.obj.wait_ACK = false;
            if (nRet == (int)JError.eFRET_OK)
            {
                if (PageRessurection.obj)
                    PageMgr.RemoveTop(PageRessurection.obj);
                // On success the revival count and the cubic balance the server reports replace
                // the client values.
                PageRaid.revivalCnt = sRevivalCnt;
                if(Info.jAccountInfo != null)
                    Info.jAccountInfo.m_nCubic = nCurCubic;
                ContainerSys.MusicContainer.single.Play("ambush", true);
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get(((JEvtSys.JError)nRet).ToString()), string.Empty, string.Empty, string.Empty);
                GameDebug.Log("BossRaidRevial_ACK Error: " + ((JEvtSys.JError)nRet).ToString());
            }

            return true;
        }

        protected bool BossRaidRevial_NOT(
            HostID remote,
            RmiContext rmiContext,
            int serverId,
            long nAccountUID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            // The Unity bool conversion makes this return early when the world is null or
            // destroyed.
            if (false == World.single) return true;
            World.single.Ressurection(serverId, nAccountUID);
            return true;
        }

        protected bool BossRaidStart_NOT( // S->C
            HostID remote,
            RmiContext rmiContext,
            int nRet,
            short sRaidID)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);

            GameDebug.Log("BossRaidStart_NOT sRaidID: " + sRaidID + ", nRet: " + nRet);
            if (nRet == (int)JError.eFRET_OK)
            {
                // IsAdmin only decides the log line; the start sequence below is the same for host
                // and guests.
                if(JBossClient.Obj.IsAdmin())
                {
                    JLog.WHITE("I`m Host~!");
                }
                PageRaid.Start_NOT(sRaidID);
                // The loading flag is cleared after PageRaid.Start_NOT and set again by
                // BossAllLoadingFinish_NOT.
                if (null != JBossClient.Obj) JBossClient.Obj.isAllLoading = false;
                JLog.WHITE("BossRaid - Start()");
                Info.StartBattle(PartyType.Raid);

                if (PageChangeScene.obj)
                    PageChangeScene.obj.fade_music = false;
            }
            else
            {
                GameDebug.Log("BossRaidStart_NOT Error: " + nRet.ToString());
                // On a failed start the client leaves the boss session and the matching info page
                // is closed.
                JBossClient.Obj.BossLeave_NOT();
                PageMgr.RemoveTop(PageRaidMatchingInfo.obj);
            }
            return true;
        }
        /// <summary>
        /// Shared by the leave and host change handlers: it closes the waiting page and logs the
        /// new host id.
        /// </summary>
        void ChangeHost(int idHost)
        {
            if (null != PageWaiting.obj) PageMgr.RemoveTop(PageWaiting.obj);
            GameDebug.Log("Recv ChangeHost idHost : " + idHost);
        }

    }
}
