/*
 * Keeps the single chat server connection and turns each chat, invitation, team, blood brother and
 * city call into a ProudNet request on one ChatC2S proxy. Connect builds a NetClient with its
 * handlers attached and starts joining. OnJoinServerComplete then sends the login. A failed join
 * or a leave only sets m_bLeft, and the next OnTick acts on it by calling OnExit. Every request
 * goes through CanSend, so none is sent before the join succeeds or after the client is closed;
 * the caller gets false instead. City messages are packed into a JEventBuff whose first int names
 * the EChatEventType that HandleEvent switches on.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
using JEvtSys;

namespace FenviDex
{
    /// <summary>
    /// Connection to the chat server (ProudNet): channel, guild, private and team chat, invitations,
    /// team and blood brother notices, and the shared city (player groups). Replies arrive on
    /// ChatS2CStub; city messages come back through Message_Recv into HandleEvent.
    /// PageMgr ticks it every frame; nothing is received between ticks.
    /// </summary>
    public class JDRChatClient
    {
        /// <summary>
        /// Kinds of the free-form city messages carried by Message_Send / Message_Recv.
        /// </summary>
        public enum EChatEventType
        {
            /// <summary>
            /// PlayerMainHeroChange writes this as the first int of a city message. HandleEvent has
            /// a case only for this value and logs any other.
            /// </summary>
            PlayerChangeMainHero = 1,
        }

        /// <summary>
        /// The one instance every caller uses, JChatClient included; the static initializer creates
        /// it before first use.
        /// </summary>
        public static JDRChatClient single = new JDRChatClient();

        /// <summary>
        /// HandleEvent raises this with the sender's host id, unit id, grade, weapon id and weapon
        /// grade. With no handler attached, the message is read and dropped.
        /// </summary>
        public event OnPlayerChangeMainHero onPlayerChangeMainHero;

        /// <summary>
        /// Null whenever there is no connection attempt. Connect sets it and OnExit clears it, and
        /// both HasConnection and IsConnected test it.
        /// </summary>
        private NetClient m_client;
        private ChatC2S.Proxy m_proxy;
        /// <summary>
        /// Only a join that reports Ok sets this. A failed join, a leave and OnExit all clear it.
        /// </summary>
        private bool m_bConnected;
        /// <summary>
        /// Set by the join and leave handlers. OnTick reads it after FrameMove and calls OnExit,
        /// which clears it again.
        /// </summary>
        private bool m_bLeft;
        /// <summary>
        /// Filled by Connect from the server list; empty until a lookup succeeds.
        /// </summary>
        private string m_strIP = string.Empty;
        private ushort m_usPort;

        public bool IsConnected
        {
            // Needs both a client and a successful join. While joining, HasConnection is already
            // true but this stays false.
            get { return m_client != null && m_bConnected; }
        }

        /// <summary>
        /// True from Connect until the connection is closed or lost (joining counts).
        /// </summary>
        internal bool HasConnection
        {
            // JChatClient.CheckChatConnect retries only while this is false, which means only
            // after OnExit has run.
            get { return m_client != null; }
        }

        /// <summary>
        /// Connects to the chat server entry of the selected game server and logs in with the
        /// account id and auth code once the join completes. An open connection is closed first.
        /// </summary>
        public bool Connect()
        {
            // Reconnecting disposes the old client and resets its flags first, so two clients
            // never run at once.
            if (m_client != null)
            {
                OnExit();
            }

            // The chat entry is looked up for Info._nSelectServerID, so the game server must
            // already be selected.
            Info.OtherServerInfo serverInfo = Info.GetOtherServerInfoByID(Info._nSelectServerID, Info.ServerType.Chat);
            if (serverInfo != null)
            {
                m_strIP = serverInfo.IP;
                m_usPort = serverInfo.Port;
            }
            // Without an address, no client is created and false is returned, and HasConnection
            // stays false.
            if (string.IsNullOrEmpty(m_strIP))
            {
                GameDebug.LogError("[Chat] No chat server for server " + Info._nSelectServerID);
                return false;
            }

            // The proxy, both stubs and both handlers are attached before Connect is called, so
            // the join result reaches OnJoinServerComplete.
            m_client = new NetClient();
            m_proxy = new ChatC2S.Proxy();
            m_client.AttachProxy(m_proxy);
            m_client.AttachStub(new ChatS2CStub().stub);
            m_client.AttachStub(new ChatC2CStub().stub);
            m_client.JoinServerCompleteHandler = OnJoinServerComplete;
            m_client.LeaveServerHandler = OnLeaveServer;

            NetConnectionParam cp = new NetConnectionParam();
            cp.protocolVersion = new Nettention.Proud.Guid();
            cp.protocolVersion.Set(JP2P.Vars.m_Version);
            cp.serverIP = m_strIP;
            cp.serverPort = m_usPort;
            // A true result only means the attempt started. IsConnected stays false until
            // OnJoinServerComplete sees Ok, and CanSend drops any request made in the meantime.
            try
            {
                if (!m_client.Connect(cp))
                {
                    GameDebug.LogError("[Chat] Connect failed " + m_strIP + ":" + m_usPort);
                    return false;
                }
            }
            catch (Exception e)
            {
                GameDebug.LogError("[Chat] Connect error : " + e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs inside FrameMove. On failure it only marks the connection as left, so OnTick closes
        /// it. On success it logs in with the account UID and the auth code cast to short.
        /// </summary>
        private void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
        {
            if (info.errorType != ErrorType.Ok)
            {
                m_bConnected = false;
                m_bLeft = true;
                GameDebug.LogError("[Chat] Failed to connect server : " + info.errorType);
                return;
            }
            m_bConnected = true;
            m_proxy.Login_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Info.jAccountInfo.m_nAccountUID, (short)Info.jAccountInfo.m_sAuthCode);
        }

        /// <summary>
        /// Sets the same flags as a failed join: IsConnected turns false at once, and the client is
        /// disposed at the end of the current OnTick.
        /// </summary>
        private void OnLeaveServer(ErrorInfo errorInfo)
        {
            m_bConnected = false;
            m_bLeft = true;
            GameDebug.LogWarning("[Chat] Left the chat server : " + errorInfo);
        }

        /// <summary>
        /// Replies, join results and leaves are all handled during FrameMove, so this must be
        /// called once per frame.
        /// </summary>
        public void OnTick()
        {
            if (m_client != null)
            {
                m_client.FrameMove();
                // A lost or refused connection is closed after the frame that reported it.
                if (m_bLeft)
                {
                    OnExit();
                }
            }
        }

        /// <summary>
        /// Disconnects and disposes the client if one exists. It always drops the proxy and clears
        /// both flags, so calling it again, or before any Connect, is harmless.
        /// </summary>
        public void OnExit()
        {
            if (m_client != null)
            {
                m_client.Disconnect(new DisconnectArgs());
                m_client.Dispose();
                m_client = null;
            }
            m_proxy = null;
            m_bConnected = false;
            m_bLeft = false;
        }

        /// <summary>
        /// Every request method calls this first; its false result is also what the request
        /// returns, and a warning is logged.
        /// </summary>
        private bool CanSend()
        {
            if (!IsConnected || m_proxy == null)
            {
                GameDebug.LogWarning("[Chat] Not connected; request dropped");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Member id lists travel as a JEventBuff. Callers that add more data put it after the ids,
        /// so the server reads the ids first.
        /// </summary>
        private static JEventBuff Users(List<long> accountIds)
        {
            JEventBuff jbuff = new JEventBuff();
            jbuff.Put(accountIds);
            return jbuff;
        }

        #region chat
        /// <summary>
        /// These wrappers short-circuit. When CanSend is false the proxy is not touched and false
        /// comes back; otherwise the result is the proxy call's own.
        /// </summary>
        public bool ChatREQ(string msg, bool isVoice)
        {
            return CanSend() && m_proxy.Chat_REQ(HostID.HostID_Server, RmiContext.ReliableSend, msg, isVoice);
        }

        public bool ChatGuild_REQ(string msg, bool isVoice)
        {
            return CanSend() && m_proxy.ChatGuild_REQ(HostID.HostID_Server, RmiContext.ReliableSend, msg, isVoice);
        }

        public bool ChatPrivate_REQ(long aimAccountId, string msg, bool isVoice = false)
        {
            return CanSend() && m_proxy.PrivateChat_REQ(HostID.HostID_Server, RmiContext.ReliableSend, aimAccountId, msg, isVoice);
        }

        public bool ChatChannelChange_REQ(short sChannel)
        {
            return CanSend() && m_proxy.ChatChannelChange_REQ(HostID.HostID_Server, RmiContext.ReliableSend, sChannel);
        }

        public bool GetOnlineFriendList_REQ(byte type)
        {
            return CanSend() && m_proxy.GetOnlineFriendList_REQ(HostID.HostID_Server, RmiContext.ReliableSend, type);
        }

        public bool GuildWithdrawal_REQ()
        {
            return CanSend() && m_proxy.GuildWithdrawal_REQ(HostID.HostID_Server, RmiContext.ReliableSend);
        }

        public bool RoomInviteSet_REQ(bool isForbid)
        {
            // JChatClient.RoomInviteForbidden_REQ routes here.
            return CanSend() && m_proxy.RoomInviteSet_REQ(HostID.HostID_Server, RmiContext.ReliableSend, isForbid);
        }
        #endregion

        #region invitations
        public bool InviteResponse_REQ(string msg, long toAccountId, string nickName, int funType, bool accepted)
        {
            return CanSend() && m_proxy.InviteResponse_REQ(HostID.HostID_Server, RmiContext.ReliableSend, msg, toAccountId, nickName, funType, accepted);
        }

        public bool AdventureRoomInvite_REQ(long toAccountUid, string roomId, string msg)
        {
            return CanSend() && m_proxy.AdventureRoomInvite_REQ(HostID.HostID_Server, RmiContext.ReliableSend, toAccountUid, roomId, msg);
        }

        public bool AdventureRoomInvite_Response_REQ(long toAccountUid, string roomId, bool accepted, short funType)
        {
            // funType is cast to byte: values from 0 to 255 pass unchanged, while 256 would be
            // sent as 0.
            return CanSend() && m_proxy.AdventureRoomInvite_Response_REQ(HostID.HostID_Server, RmiContext.ReliableSend, toAccountUid, roomId, accepted, (byte)funType);
        }

        /// <summary>
        /// pkType goes in the request's buffer (2 is the PVP duel).
        /// </summary>
        public bool PKInvite_REQ(long accountUID, int pkType)
        {
            // The buffer is built before CanSend runs, but it is sent only when the connection is
            // up.
            JEventBuff jbuff = new JEventBuff();
            jbuff.Put(pkType);
            return CanSend() && m_proxy.PKInvite_REQ(HostID.HostID_Server, RmiContext.ReliableSend, accountUID, jbuff);
        }

        public bool PKInviteCancel_REQ(long toAccountUID)
        {
            return CanSend() && m_proxy.PKInviteCancel_REQ(HostID.HostID_Server, RmiContext.ReliableSend, toAccountUID);
        }

        public bool PKInviteConfirm_REQ(long fromAccountUID)
        {
            return CanSend() && m_proxy.PKInviteConfirm_REQ(HostID.HostID_Server, RmiContext.ReliableSend, fromAccountUID);
        }

        public bool PKInviteRefuse_NOT(long accountUID)
        {
            return CanSend() && m_proxy.PKInviteRefuse_NOT(HostID.HostID_Server, RmiContext.ReliableSend, accountUID);
        }

        public bool PKInviteSet_REQ(bool isForbid)
        {
            return CanSend() && m_proxy.PKInviteSet_REQ(HostID.HostID_Server, RmiContext.ReliableSend, isForbid);
        }
        #endregion

        #region team (troop)
        public bool GetTroopAllState_REQ(long troopId)
        {
            return CanSend() && m_proxy.GetTroopAllState(HostID.HostID_Server, RmiContext.ReliableSend, troopId);
        }

        public bool TroopInvite_REQ(long accountId, long troopId, int troopType, string msg)
        {
            // The proxy takes msg first, ahead of the account, troop and type, which differs from
            // this method's parameter order.
            return CanSend() && m_proxy.TroopInvite_REQ(HostID.HostID_Server, RmiContext.ReliableSend, msg, accountId, troopId, troopType);
        }

        public bool TroopApply_Req(long captainAccountId, string msg)
        {
            return CanSend() && m_proxy.TroopApply_Req(HostID.HostID_Server, RmiContext.ReliableSend, captainAccountId, msg);
        }

        public bool TroopChat_REQ(string msg, bool isVoice, bool isHorn)
        {
            return CanSend() && m_proxy.TroopChat_REQ(HostID.HostID_Server, RmiContext.ReliableSend, msg, isVoice, isHorn);
        }

        public bool TroopEnter_REQ(List<long> accountIds, string msg, long accountId)
        {
            return CanSend() && m_proxy.TroopEnter_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), msg, accountId);
        }

        public bool TroopLeave_REQ(List<long> accountIds, string msg, long accountId)
        {
            return CanSend() && m_proxy.TroopLeave_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), msg, accountId);
        }

        public bool TroopChangeFormation_REQ(List<long> accountIds, long accountId, List<int> units)
        {
            // The formation units go in their own buffer, separate from the member buffer that
            // Users builds.
            JEventBuff jbuffUnits = new JEventBuff();
            jbuffUnits.Put(units);
            return CanSend() && m_proxy.TroopChangeFormation_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), accountId, jbuffUnits);
        }

        public bool TroopHandOverCaption_REQ(List<long> accountIds, long accountId)
        {
            return CanSend() && m_proxy.TroopHandOverCaption_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), accountId);
        }

        public bool TroopUpdateTroopInfo_REQ(List<long> accountIds, long troopId, int troopType, int minLv, int maxLv)
        {
            return CanSend() && m_proxy.TroopUpdateTroopInfo_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, troopType, minLv, maxLv);
        }

        public bool TroopMatchState_REQ(List<long> accountIds, bool isMatch, long troopId)
        {
            return CanSend() && m_proxy.TroopMatchState_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), isMatch, troopId);
        }

        /// <summary>
        /// The party type of the fight follows the member ids in the users buffer.
        /// </summary>
        public bool TroopRequestFight_REQ(List<long> accountIds, long troopId, string msg, int partyType, int bossType)
        {
            JEventBuff jbuffUsers = Users(accountIds);
            jbuffUsers.Put(partyType);
            // bossType travels as its own argument, not inside the buffer.
            return CanSend() && m_proxy.TroopRequestFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, jbuffUsers, troopId, msg, bossType);
        }

        public bool TroopStartFight_REQ(List<long> accountIds, long troopId, string msg, bool isEndTime)
        {
            return CanSend() && m_proxy.TroopStartFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, msg, isEndTime);
        }

        public bool TroopAgreeFight_REQ(List<long> accountIds, long troopId, string msg)
        {
            return CanSend() && m_proxy.TroopAgreeFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, msg);
        }

        public bool TroopRefuseFight_REQ(List<long> accountIds, long troopId, string msg)
        {
            return CanSend() && m_proxy.TroopRefuseFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, msg);
        }
        #endregion

        #region blood brother
        public bool BloodBrotherRequest_REQ(List<long> accountIds, long troopId, long leaderAccountId, string msg)
        {
            return CanSend() && m_proxy.BloodBrotherRequest_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, leaderAccountId, msg);
        }

        /// <summary>
        /// The members' fight states follow the member ids in the users buffer.
        /// </summary>
        public bool BloodBrotherAgreeOrRefuse_REQ(List<long> accountIds, long troopId, long agreeAccountId, bool agreeState, string msg, List<TroopFightState> fightStates)
        {
            JEventBuff jbuffUsers = Users(accountIds);
            jbuffUsers.Put(fightStates);
            return CanSend() && m_proxy.BloodBrotherAgreeOrRefuse_REQ(HostID.HostID_Server, RmiContext.ReliableSend, jbuffUsers, troopId, agreeAccountId, agreeState, msg);
        }

        /// <summary>
        /// Leaving the blood brother preparation is this account refusing it.
        /// </summary>
        public bool BloodBrotherExitPrepare_REQ(List<long> accountIds, long troopId, string msg)
        {
            // Sends this account's UID with agreeState false. Info.jAccountInfo is read only when
            // CanSend passes, because && short-circuits.
            return CanSend() && m_proxy.BloodBrotherAgreeOrRefuse_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, Info.jAccountInfo.m_nAccountUID, false, msg);
        }

        public bool BloodBrotherRealEnter_REQ(List<long> accountIds, long troopId, long leaderAccountId)
        {
            // The real enter always sends an empty message.
            return CanSend() && m_proxy.BloodBrotherRealEnter_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, leaderAccountId, string.Empty);
        }

        public bool BloodBrotherCreateSuc_REQ(List<long> accountIds, long troopId, string msg)
        {
            return CanSend() && m_proxy.BloodBrotherCreateSuc_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), troopId, msg);
        }

        public bool BloodBrotherDissolveSuc_REQ(List<long> accountIds, int bloodTeamId, string msg)
        {
            // The dissolve carries an int blood team id in place of the troop id that the other
            // blood brother requests take.
            return CanSend() && m_proxy.BloodBrotherDissolveSuc_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(accountIds), bloodTeamId, msg);
        }
        #endregion

        #region city
        /// <summary>
        /// Joins the city player group of the given kind (EChatPlayerJoinGroupState), or leaves the
        /// current one.
        /// </summary>
        public bool EnterCity(bool enter, int groupType)
        {
            // When CanSend refuses, false is returned before either group request is chosen.
            if (!CanSend())
            {
                return false;
            }
            if (enter)
            {
                // groupType is cast to short for the join; leaving sends no group kind.
                return m_proxy.PlayerMoveJoinGroup_REQ(HostID.HostID_Server, RmiContext.ReliableSend, (short)groupType);
            }
            return m_proxy.PlayerMoveLeaveGroup_REQ(HostID.HostID_Server, RmiContext.ReliableSend);
        }

        /// <summary>
        /// Tells the city group this account's new main hero: unit id, grade, personal weapon id
        /// and its grade.
        /// </summary>
        public bool PlayerMainHeroChange(short unitId, byte upStep, int personalWeaponId, int personalWeaponGrade)
        {
            JEventBuff jEvt = new JEventBuff();
            // Every value is written as an int. For unit 12, grade 3 and weapon 5001 at grade 2,
            // the body is 1, 12, 3, 5001, 2. The receiver reads hostId first, then 12, 3, 5001, 2.
            jEvt.Put((int)EChatEventType.PlayerChangeMainHero).Put((int)unitId).Put((int)upStep).Put(personalWeaponId).Put(personalWeaponGrade);
            return CanSend() && m_proxy.Message_Send(HostID.HostID_Server, RmiContext.ReliableSend, jEvt);
        }

        /// <summary>
        /// Handles one city message; the buffer is already past its type. The sender's host id
        /// leads the body the server relays.
        /// </summary>
        public void HandleEvent(int chatType, JEventBuff jEvt)
        {
            // chatType is cast to the enum without a range check, so any value with no case falls
            // to default.
            switch ((EChatEventType)chatType)
            {
                case EChatEventType.PlayerChangeMainHero:
                    {
                        int hostId = 0, unitId = 0, upStep = 0, weaponId = 0, weaponGrade = 0;
                        // These reads must follow the sender's write order, so any change to
                        // PlayerMainHeroChange needs the same change here.
                        jEvt.Get(ref hostId).Get(ref unitId).Get(ref upStep).Get(ref weaponId).Get(ref weaponGrade);
                        if (onPlayerChangeMainHero != null)
                        {
                            // The int host id is cast back to HostID before it reaches the
                            // handlers.
                            onPlayerChangeMainHero((HostID)hostId, unitId, upStep, weaponId, weaponGrade);
                        }
                    }
                    break;
                default:
                    // Unknown kinds are only logged, and the rest of the buffer is left unread.
                    GameDebug.LogWarning("[Chat] Unknown city message " + chatType);
                    break;
            }
        }
        #endregion
    }
}
