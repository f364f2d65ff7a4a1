/*
 * Builds and sends the boss-adventure room requests, and turns the server's replies into updates
 * of the shared Info state and the open UI pages. Each request follows the same pattern: fill a
 * protocol object, serialize it into TaskBuff(), and send it with its event ID. Dispatch copies
 * each incoming message into a new JEventBuff and routes it by flag to a Receive_ method. Several
 * room replies are dropped while a play page exists, while battle-end is handled only then. The
 * battle-start notice stores loginKey, which ReConnectLogin later sends; the instance is shared
 * through the lazily created single property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JDict;
using Proto;
using JEvtSys;
using UnityEngine;
using XNet.Libs.Net;

public class AdventureBossClient : JDRMatchClient
{
    /// <summary>
    /// Created on the first read of single and reused after that.
    /// </summary>
    private static AdventureBossClient _single = null;

    /// <summary>
    /// True when the local account UID equals the room's roomMasterUid; it is set again by every
    /// create and enter reply.
    /// </summary>
    public bool isAdmin = false;
    /// <summary>
    /// Holds the last ping value this client sent; ping replies from the server update entries in
    /// Info.teamRaidUsers instead.
    /// </summary>
    public int nPing = 0;

    /// <summary>
    /// Type is set before ProcessInit, so it is already in place when Login casts it to int for
    /// bossType.
    /// </summary>
    public AdventureBossClient() { Type = JDict.EDunType.eBossAdventure; ProcessInit(); }

    /// <summary>
    /// Lazily created shared instance; ReceiveBossLogin_S2C also reaches the team request through
    /// it rather than through this.
    /// </summary>
    public static AdventureBossClient single
    {
        get
        {
            if (_single == null)
            {
                _single = new AdventureBossClient();
            }
            return _single;
        }
    }

    /// <summary>
    /// Adds to the base setup the request IDs passed to AddNeedBlockUIEvent: room enter, start,
    /// list, set team, add bot, kick, ready, create, quick enter, and both boss logins. Leave and
    /// ping requests are not in this set.
    /// </summary>
    override protected void ProcessInit()
    {
        base.ProcessInit();

        AddNeedBlockUIEvent(JEvtSys.EEventID.eROOM_Enter_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eROOM_Start_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eRoomList_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eRoomSetTeam_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eRoom_AddRoomBot_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eRoom_Kick_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eRoom_User_Update_Ready_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eROOM_Create_REQ);
        AddNeedBlockUIEvent(JEvtSys.EEventID.RoomQuickEnter_REQ);

        AddNeedBlockUIEvent(JEvtSys.EEventID.eBoss_Login_C2S);
        AddNeedBlockUIEvent(JEvtSys.EEventID.eBoss_ReLogin_C2S);
    }

    /// <summary>
    /// Sends the unit IDs of the first troop member whose AccountId matches the local account. If
    /// no member matches, an empty unit list is sent with the boss type and auth code.
    /// </summary>
    override protected void Login()
    {
        List<int> units = new List<int>();

        foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
        {
            if (info.AccountId == Info.jAccountInfo.m_nAccountUID)
            {
                for (int i = 0; i < info.units.Count; ++i)
                {
                    units.Add(info.units[i]);
                }

                break;
            }
        }

        Boss_Login_C2S Req = new Boss_Login_C2S();
        Req.info.units = units;
        Req.bossType = (int)Type;
        // Narrowing to short keeps only the low 16 bits of the stored auth code.
        Req.AuthCode = (short)Info.jAccountInfo.m_sAuthCode;
        JEvtSys.JEventBuff JBuff = this.TaskBuff();

        Req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eBoss_Login_C2S);
    }

    /// <summary>
    /// Only bossType 19 triggers follow-up work; any other value is deserialized and then ignored.
    /// </summary>
    public void ReceiveBossLogin_S2C(JEvtSys.JEventBuff newBuff)
    {
        GameDebug.Log("ReceiveBossLogin_S2C");

        Boss_Login_S2C ret = new Boss_Login_S2C();
        ret.Deserialize(newBuff);

        if (ret.bossType == 19)
        {
            TyrantInfo_C2S tyrantInfo = new TyrantInfo_C2S();

            JEvtSys.JEventBuff JBuff = this.TaskBuff();
            tyrantInfo.Serialize(JBuff);

            // Sets the entrance page's client-ready flag when that page is open.
            if (PageAdA_Entrance.obj != null)
                PageAdA_Entrance.obj.isInvitedToAdaRoomBossClientInitReady = true;

            // When GetDefaultTeamRaidParty returns true, each unit in RealyFightTeam is mapped to
            // its entry and the list is sent as the room team. The request itself returns early
            // while a play page exists.
            if (PageAdA_Common.GetDefaultTeamRaidParty())
            {
                List<short> unitIdList = new List<short>();
                for (int i = 0; i < Info.jAccountInfo.RealyFightTeam.Count; ++i)
                    unitIdList.Add(Info.GetUnitEntry(Info.jAccountInfo.RealyFightTeam[i]));

                AdventureBossClient.single.Request_AdventureRoomSetTeam_C2S(unitIdList);
            }
        }
    }

    /// <summary>
    /// Resends the loginKey stored by the most recent Receive_Boss_BattleStart_NOT.
    /// </summary>
    override public void ReConnectLogin()
    {
        Boss_ReLogin_C2S Req = new Boss_ReLogin_C2S();

        Req.LoginKey = loginKey;

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        Req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eBoss_ReLogin_C2S);
    }
    /// <summary>
    /// Create, enter, battle-start, list, kick and leave replies return early while JDRPagePlay.obj
    /// exists, so they cannot open or change room pages during a battle. Battle end is the reverse
    /// and runs only while it exists. Start-up, invite and wanted-list acknowledgements are
    /// accepted but do nothing, and unlisted flags are ignored.
    /// </summary>
    override public void Dispatch(Message message)
    {
        JEvtSys.JEventBuff JBuff = new JEvtSys.JEventBuff();
        JBuff.m_listBuff = message.Content.ToList();

        switch ((JEvtSys.EEventID)message.Flag)
        {
            case JEvtSys.EEventID.eBoss_Login_S2C: { ReceiveBossLogin_S2C(JBuff); } break;
            case JEvtSys.EEventID.eROOM_Create_ACK:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_AdventureRoomCreate_S2C(JBuff);
                }
                break;
            case JEvtSys.EEventID.eROOM_Enter_ACK:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_AdventureRoomEnter_S2C(JBuff);
                }
                break;
            case JEvtSys.EEventID.eBoss_BattleStart_NOT:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_Boss_BattleStart_NOT(JBuff);
                }
                break;
            case JEvtSys.EEventID.eRoomSetTeam_ACK: { Receive_AdventureRoomSetTeam_S2C(JBuff); } break;
            case JEvtSys.EEventID.eRoom_Start_Up_ACK: { } break;
            case JEvtSys.EEventID.eRoomInvite_ACK: { } break;
            case JEvtSys.EEventID.eRoomList_ACK:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_AdventureRoomList_S2C(JBuff);
                }
                break;
            case JEvtSys.EEventID.eROOM_WantedList_ACK: { } break;
            case JEvtSys.EEventID.eRoom_Kick_ACK:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_AdventureRoomKick_S2C(JBuff);
                }
                break;
            case JEvtSys.EEventID.eRoom_User_Update_Ready_ACK: { Receive_AdventureRoomReady_S2C(JBuff); } break;
            case JEvtSys.EEventID.eROOM_Leave_NOT_ACK:
                {
                    if (JDRPagePlay.obj != null)
                        return;

                    Receive_AdventureRoomLeave_S2C(JBuff);
                }
                break;
            case JEvtSys.EEventID.eRoom_Update_Ping_ACK: { Receive_AdventureRoomPing_S2C(JBuff); } break;
            case JEvtSys.EEventID.eTeamBattleEnd_ACK:
                {
                    if (JDRPagePlay.obj != null)
                    {
                        Receive_AdventureRoomEnd_S2C(JBuff);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The reply arrives as eROOM_Create_ACK and is handled by Receive_AdventureRoomCreate_S2C.
    /// </summary>
    public void Request_AdventureRoomCreate_C2S(byte roomType, int wantedID, string roomName, bool bLocked, int requireWarPower)
    {
        AdventureRoomCreate_C2S req = new AdventureRoomCreate_C2S();
        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.locked = bLocked;
        req.requireWarPower = requireWarPower;
        req.roomName = roomName;
        req.roomType = roomType;
        req.wantedId = wantedID;

        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eROOM_Create_REQ);
    }
    /// <summary>
    /// Removes the create page if it is open and resets the member list to only the local user's
    /// own entry. It then records the room UID and the admin flag and opens a fresh room info page.
    /// </summary>
    public void Receive_AdventureRoomCreate_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomCreate_S2C ret = new AdventureRoomCreate_S2C();
        ret.Deserialize(newBuff);

        // 创建房间的页面在收到创建回复时移除自己。
        if (null != PageAdA_CreateRoom.obj)
            PageMgr.RemoveTop(PageAdA_CreateRoom.obj);

        GroupWarRoomInfo info = ret.roomInfo;
        // Convert.ToInt32 throws if roomUID cannot be represented as an int.
        PageTeamRaid.RoomUID = Convert.ToInt32(info.roomUID);
        Info.teamRaidUsers.Clear();
        Info.teamRaidUsers.Add(Info.CreateSelfBossUserInfo(PartyType.AdA));

        isAdmin = Info.jAccountInfo.m_nAccountUID == info.roomMasterUid;

        PageTeamRaidRoomInfo page = (PageTeamRaidRoomInfo)PageMgr.Add("TeamRaidRoomInfo");
        page.SetRoomInfo(info);
    }

    public void Request_AdventureRoomEnter_C2S(string sNickTitle, string nRoomUID)
    {
        AdventureRoomEnter_C2S req = new AdventureRoomEnter_C2S();
        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.roomId = nRoomUID;
        req.title = sNickTitle;

        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eROOM_Enter_REQ);
    }

    /// <summary>
    /// Replaces Info.teamRaidUsers with the server's list, so later ready and ping replies edit
    /// these entries. The open room page is reused if there is one; otherwise a new page is added.
    /// </summary>
    public void Receive_AdventureRoomEnter_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomEnter_S2C ret = new AdventureRoomEnter_S2C();
        ret.Deserialize(newBuff);

        List<JClass.JBossUserInfo> rets = ret.users;
        GroupWarRoomInfo info = ret.roomInfo;
        Info.teamRaidUsers = rets;

        isAdmin = Info.jAccountInfo.m_nAccountUID == info.roomMasterUid;
        GameDebug.Log("Recv Receive_AdventureRoomEnter_S2C nAdminHostID" + (int)info.roomMasterUid);

        if (null != PageTeamRaidRoomInfo.obj)
        {
            PageTeamRaidRoomInfo.obj.SetRoomInfo(info);
            PageTeamRaidRoomInfo.obj.RefreshMembers(rets);
        }
        else
        {
            PageTeamRaidRoomInfo page = (PageTeamRaidRoomInfo)PageMgr.Add("TeamRaidRoomInfo");
            page.SetRoomInfo(info);

            page.RefreshMembers(rets);
        }
    }

    public void Request_AdventureRoomQuickEnter_C2S(JClass.GroupWarRewardType _type)
    {
        AdventureRoomQuickEnter_C2S req = new AdventureRoomQuickEnter_C2S();
        // The reward type is narrowed to a byte for the wire.
        req.rewardType = (byte)_type;

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.RoomQuickEnter_REQ);
    }

    public void Request_AdventureRoomStart_C2S()
    {
        AdventureRoomStart_C2S req = new AdventureRoomStart_C2S();

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eROOM_Start_REQ);
    }

    /// <summary>
    /// RemoteInfo must have the form host:port; for example, "gamehost:7000" splits into host
    /// "gamehost" and port 7000. Any parts after a second colon are ignored.
    /// </summary>
    public void Receive_Boss_BattleStart_NOT(JEvtSys.JEventBuff newBuff)
    {
        Boss_BattleStart_NOT Ret = new Boss_BattleStart_NOT();
        Ret.Deserialize(newBuff);

        string[] arrIpPortStr = Ret.RemoteInfo.Split(':');

        // A value with no colon splits into one part and is rejected here.
        if (arrIpPortStr == null || arrIpPortStr.Length < 2)
        {
            UnityEngine.Debug.LogError("Invalid IP_Port : " + Ret.RemoteInfo);
            return;
        }

        int nPort = 0;
        // A non-numeric port, such as "gamehost:abc", also aborts the method before loginKey is
        // stored.
        if (System.Int32.TryParse(arrIpPortStr[1], out nPort) == false)
        {
            UnityEngine.Debug.LogError("Invalid IP_Port : " + Ret.RemoteInfo);
            return;
        }

        // The key is kept even when battle entry is skipped below, so ReConnectLogin can still
        // send it.
        this.loginKey = Ret.LoginKey;

        // Battle preparation runs only when no play page exists and the current gate is not a
        // RoomNotifyGate. Otherwise only the key is kept.
        if (null == JDRPagePlay.obj && !(JDRAppliaction.S.Current is RoomNotifyGate))
        {
            Info.NewNetBattle = true;
            UnityEngine.Debug.Log("Receive IP_Port : " + Ret.RemoteInfo + " RoomUID : " + Ret.FightRoomId);
            JDRAppliaction.S.PrepareBattle(arrIpPortStr[0], nPort, Ret.DunId, Ret.FightRoomId, Ret.SessionKey, Ret.LoginKey);

            Info.StartBattle(PartyType.AdA);
        }
    }

    /// <summary>
    /// Sent with eROOM_Leave_NOT; it is not among the UI-blocking events, so the UI stays usable
    /// while waiting.
    /// </summary>
    public void Request_AdventureRoomLeave_C2S()
    {
        AdventureRoomLeave_C2S Req = new AdventureRoomLeave_C2S();

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        Req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eROOM_Leave_NOT);
    }

    /// <summary>
    /// If a matching page is open or no room page is open, it shows a system message and calls
    /// JBossClient.HandleAfterLeave. If a room page is open, the departing account is removed from
    /// it. Both branches run when both pages are open.
    /// </summary>
    public void Receive_AdventureRoomLeave_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomLeave_S2C ret = new AdventureRoomLeave_S2C();
        ret.Deserialize(newBuff);

        GameDebug.Log("Recv Receive_AdventureRoomLeave_S2C nAccountUID : " + ret.accountUid.ToString());

        if (null != PageRaidMatching.obj || null == PageTeamRaidRoomInfo.obj)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21959"), string.Empty, string.Empty, string.Empty);
            FenviDex.JBossClient.HandleAfterLeave();
        }

        if (null != PageTeamRaidRoomInfo.obj)
        {
            PageTeamRaidRoomInfo.obj.UserLeave(ret.accountUid);
        }
    }

    /// <summary>
    /// Returns before sending while a play page exists, which also covers the automatic call from
    /// ReceiveBossLogin_S2C.
    /// </summary>
    public void Request_AdventureRoomSetTeam_C2S(List<short> unitIds)
    {
        if (JDRPagePlay.obj != null)
            return;

        AdventureRoomSetTeam_C2S Req = new AdventureRoomSetTeam_C2S();
        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        Req.unitIds = unitIds;

        Req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoomSetTeam_REQ);
    }

    /// <summary>
    /// Stores the server's copy of the local user's info and the employ room count. It then
    /// refreshes the war power on each of the three pages that is open.
    /// </summary>
    public void Receive_AdventureRoomSetTeam_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomSetTeam_S2C ret = new AdventureRoomSetTeam_S2C();
        ret.Deserialize(newBuff);
        GameDebug.LogWarning("Recv AdventureRoomSetTeam_S2C Ret: " + ret.userInfo.ToString());

        Info.employRoomCount = ret.currentEmployRoomCnt;
        JClass.JBossUserInfo info = ret.userInfo;
        Info.AdASelfInfo = info;

        if (null != PageAdA_Common.obj)
        {
            PageAdA_Common.obj.RefreshWarPower();
        }

        if (null != PageAdA_RoomList.obj)
        {
            PageAdA_RoomList.obj.RefershWarPower();
        }

        if (null != PageTeamRaidRoomInfo.obj)
        {
            PageTeamRaidRoomInfo.obj.RefreshWarPower();
        }
    }

    /// <summary>
    /// The reply is handled by Receive_AdventureRoomList_S2C.
    /// </summary>
    public void Request_AdventureRoomList_C2S(byte rewardType, byte orderType, int pageIndex, int pageCount)
    {
        AdventureRoomList_C2S req = new AdventureRoomList_C2S();

        req.rewardType = rewardType;
        req.orderType = orderType;
        req.pageIndex = pageIndex;      // | 当前列表页数(Index:0开始) |
        req.pageCount = pageCount;      // | 当前页的项目数 | 

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoomList_REQ);
    }

    /// <summary>
    /// Adds the list page if it is missing and then fills it. The second null check skips the fill
    /// if obj is still null after Add.
    /// </summary>
    public void Receive_AdventureRoomList_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomList_S2C ret = new AdventureRoomList_S2C();
        ret.Deserialize(newBuff);
        GameDebug.LogWarning("Recv AdventureRoomList_S2C Ret: " + ret.totalRoomCnt);

        GroupWarRoomInfoList roomInfo = new GroupWarRoomInfoList();
        roomInfo.List = ret.rooms;
        int totalRoomCnt = ret.totalRoomCnt;

        if (null == PageAdA_RoomList.obj)
        {
            PageMgr.Add("PageAdA_RoomList");
        }

        if (null != PageAdA_RoomList.obj)
        {
            PageAdA_RoomList.obj.SetRoomList(roomInfo, totalRoomCnt);
        }
    }

    public void Request_AdventureRoomAddBot_C2S(string roomId)
    {
        AdventureRoomAddBot_C2S req = new AdventureRoomAddBot_C2S();
        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.roomId = roomId;

        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoom_AddRoomBot_REQ);
    }

    public void Request_AdventureRoomReady_C2S(int readyState)
    {
        AdventureRoomReady_C2S req = new AdventureRoomReady_C2S();

        req.state = readyState;

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoom_User_Update_Ready_REQ);
    }

    /// <summary>
    /// Sets the ready state on every entry whose account UID matches the reply, but only while the
    /// room page is open. Otherwise the update is dropped and the shared list is left as it was.
    /// </summary>
    public void Receive_AdventureRoomReady_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomReady_S2C ret = new AdventureRoomReady_S2C();
        ret.Deserialize(newBuff);

        GameDebug.Log("Recv Receive_AdventureRoomReady_S2C nAccountUID : " + ret.accountUid.ToString());
        GameDebug.Log("Recv Receive_AdventureRoomReady_S2C ready : " + ret.state.ToString());

        if (null != PageTeamRaidRoomInfo.obj)
        {
            foreach (JClass.JBossUserInfo info in Info.teamRaidUsers)
            {
                if (info.m_nAccountUID == ret.accountUid)
                {
                    // The cast keeps only the low 8 bits of state.
                    info.m_bReadyState = (byte)ret.state;
                }
            }

            PageTeamRaidRoomInfo.obj.RefreshMembers(Info.teamRaidUsers);
        }
    }

    public void Request_AdventureRoomKick_C2S(long targetAccount)
    {
        AdventureRoomKick_C2S req = new AdventureRoomKick_C2S();

        req.targetAccount = targetAccount;

        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoom_Kick_REQ);
    }

    /// <summary>
    /// Passes the kicked account to the room page only; Info.teamRaidUsers is not changed here.
    /// </summary>
    public void Receive_AdventureRoomKick_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomKick_S2C ret = new AdventureRoomKick_S2C();
        ret.Deserialize(newBuff);

        GameDebug.Log("Recv Receive_AdventureRoomKick_S2C accountId : " + ret.targetAccount.ToString());

        if (null != PageTeamRaidRoomInfo.obj)
        {
            PageTeamRaidRoomInfo.obj.UpdateRoomKickUser(ret.targetAccount);
        }
    }

    /// <summary>
    /// Records the value in nPing before sending; the reply then updates the matching user's
    /// m_nPing.
    /// </summary>
    public void Request_AdventureRoomPing_C2S(int nPing)
    {
        AdventureRoomPing_C2S req = new AdventureRoomPing_C2S();

        req.ping = nPing;
        this.nPing = nPing;
        JEvtSys.JEventBuff JBuff = this.TaskBuff();
        req.Serialize(JBuff);
        SendTaskMessage(JBuff, JEvtSys.EEventID.eRoom_Update_Ping_REQ);
    }

    /// <summary>
    /// As with ready replies, the shared list is edited only while the room page is open.
    /// </summary>
    public void Receive_AdventureRoomPing_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRoomPing_S2C ret = new AdventureRoomPing_S2C();
        ret.Deserialize(newBuff);

        GameDebug.Log("Recv Receive_AdventureRoomPing_S2C ping : " + ret.ping.ToString());
        GameDebug.Log("Recv Receive_AdventureRoomPing_S2C accountUid : " + ret.accountUid.ToString());

        if (null != PageTeamRaidRoomInfo.obj)
        {
            foreach (JClass.JBossUserInfo info in Info.teamRaidUsers)
            {
                if (info.m_nAccountUID == ret.accountUid)
                {
                    info.m_nPing = ret.ping;
                }
            }

            PageTeamRaidRoomInfo.obj.RefreshMembers(Info.teamRaidUsers);
        }
    }

    /// <summary>
    /// FightState 3 opens a message box whose two buttons share one callback key. FightState 1
    /// counts as cleared, and any other value counts as not cleared. In those cases rewards are
    /// applied, and after the title popup the result page is shown or the gate scene is reloaded.
    /// </summary>
    public void Receive_AdventureRoomEnd_S2C(JEvtSys.JEventBuff newBuff)
    {
        AdventureRooEnd_S2C Req = new AdventureRooEnd_S2C();

        Req.Deserialize(newBuff);

        PushMgr.SetTDMsg(Req.FightState, "AdventureRoo");

        if (Req.FightState == 3)
        {
            PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
            pageMsgBox.SetTitle(STR.Get("UI0000"));
            pageMsgBox.SetConfirm(STR.Get("UI24248"), "load_battle_timeout", false);
            pageMsgBox.SetBtnNo(STR.Get("UI0018"), "load_battle_timeout");
            pageMsgBox.auto_close = false;
            pageMsgBox.GetComponent<Canvas>().sortingOrder = 99;
        }
        else
        {
            GameDebug.Log("Recv Receive_AdventureTeamBattleEnd_S2C ping : ");

            bool bClear = (Req.FightState == 1);
            byte stateSuccess = 0;

            if (bClear)
            {
                stateSuccess = 1;
            }
            else
            {
                stateSuccess = 2;
            }

            byte rewardType = Req.rewardType;
            List<JClass.JResultRandomBoxInfo> listResultRandomBoxInfo = new List<JClass.JResultRandomBoxInfo>();
            List<BagItemInfo> returnBoxInfo = Req.boxInfo;
            JDropInfo dropReward = Req.dropReward;

            List<JClass.JMoneyInfo> changeMoneyInfo = Req.changedMoneys;
            List<JClass.JMoneyInfo> rewardOtherMoney = Req.rewardOtherMoney;
            List<JClass.JMoneyInfo> spendOtherMoney = Req.spendOtherMoney;

            BagItemDetail consumeTicket = Req.consumeTicket;
            JClass.JAccountExpGogiInfo expInfo = Req.expGogiInfo;

            bool bLvUp = false;

            int InvitationCount = 0;
            // Room count, money, ticket and the stored end result are applied at once, before the
            // title popup ends.
            Info.employRoomCount = Req.employRoomCnt;
            Info.jAccountInfo.InsertMoney(changeMoneyInfo, true);
            Info.jAccountInfo.InsertMoney(rewardOtherMoney, false);
            Info.jAccountInfo.InsertItem(consumeTicket, true);
            Info.adventureRooEndRet = Req;

            // Each returned box item is converted for the result display; the list is used only
            // when rewardType is 1.
            foreach (BagItemInfo rewardItem in returnBoxInfo)
            {
                JClass.JResultRandomBoxInfo tmpRandomRewardItem = ConfigMgrHelper.BagItemInfoChangeToJResultRandomBoxInfo(rewardItem);
                listResultRandomBoxInfo.Add(tmpRandomRewardItem);
            }


            if (null != JDRPagePlay.obj)
            {
                // Runs when the title finishes. On a clear, it applies the reply's exp if the sum
                // of m_nAccountExp and AccountAddExp is positive, or else fills expInfo from the
                // local account. Reward type 1 opens the fight count page; every other outcome
                // returns to the gate scene after 0.5 seconds.
                Action lambdaHandleAfterTitle = () =>
                {
                    if (stateSuccess == 1)
                    {
                        if (expInfo.m_nAccountExp + expInfo.AccountAddExp > 0)
                        {
                            Info.UpdateAccountExp(expInfo.m_nAccountExp, expInfo.AccountAddExp);
                        }
                        else
                        {
                            expInfo.m_nAccountExp = Info.jAccountInfo.m_nExp;
                            // For example, an m_nExp of 1200 and an AccountRealExp of 1500 give an
                            // AccountAddExp of 300.
                            expInfo.AccountAddExp = Info.AccountRealExp - Info.jAccountInfo.m_nExp;
                        }

                        if (rewardType == 1)
                        {
                            Info.listTeamRaidRandomBoxInfo = listResultRandomBoxInfo;
                            if (null == PageTeamRaidFightCount.obj)
                            {
                                PageTeamRaidFightCount page = (PageTeamRaidFightCount)PageMgr.Add("TeamRaidFightCount");
                                page.AccountLevelUp = bLvUp;
                            }
                        }
                        else
                        {

                            CoroutineMgr.single.PerformAfterSeconds(0.5f, () =>
                            {
                                JDRAppliaction.S.ChangeGate(null);
                                PageMgr.LoadScene(PageMgr.GateScene, "open_team_raid");
                                return;
                            });
                        }
                    }
                    else
                    {
                        CoroutineMgr.single.PerformAfterSeconds(0.5f, () =>
                        {
                            JDRAppliaction.S.ChangeGate(null);
                            PageMgr.LoadScene(PageMgr.GateScene, "open_team_raid");
                            return;
                        });
                    }

                    // The drop reward is added only when the callback runs, which can be later
                    // than the money above.
                    Info.jAccountInfo.InsertItem(dropReward);
                    JLog.WHITE("BossRaidFinish_ACK");
                };

                // With no title page, a new one is created and given the callback. An existing
                // page runs the callback now if its show has ended, or otherwise stores it to run
                // at its end.
                if (null == PageTitle.obj)
                {
                    PageTitle page = (PageTitle)PageMgr.Add("PopupTitle");
                    page.ShowTitle(EDunType.eNone, bClear, false);
                    page.ShowEndCallBack = lambdaHandleAfterTitle;
                }
                else
                {
                    if (PageTitle.obj.ShowEnded)
                    {
                        lambdaHandleAfterTitle.Invoke();
                    }
                    else
                    {
                        PageTitle.obj.ShowEndCallBack = lambdaHandleAfterTitle;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when a client object exists, reports that it is connected, and isEngaged is set.
    /// </summary>
    public bool IsConnect()
    {
        if (Client == null || !Client.IsConnect || !isEngaged)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns Client.ReceiveSize, or 0 when there is no client.
    /// </summary>
    public int Received
    {
        get
        {
            if (Client == null)
                return 0;

            return Client.ReceiveSize;
        }
    }
}
