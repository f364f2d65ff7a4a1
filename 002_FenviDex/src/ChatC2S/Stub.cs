/*
 * Turns remote calls received through ProudNet into calls on replaceable handler fields.
 * ProcessReceivedMessage reads the call ID at the head of a received message and tests it against
 * each known ID in turn. The matching branch reads that call's arguments in a fixed order and
 * width, builds an RmiContext from the receipt, and invokes the handler delegate with the sender's
 * host ID. Every handler field starts as a lambda returning false, which the dispatcher reports as
 * a not-implemented warning, so the owning code has to assign real handlers. Optional tracing and
 * profiling hooks wrap each call, and an ID no branch knows is rewound and rejected.
 */
using System;
using System.Collections.Concurrent;
using Nettention.Proud;

namespace ChatC2S
{
    /// <summary>
    /// Derives from the library's RmiStub. The members used below without a declaration here (core,
    /// enableNotifyCallFromStub, enableStubProfiling, NotifyCallFromStub and
    /// ShowUnknownHostIDWarning) come from that base class. One instance holds one set of handler
    /// fields, so two parts of a program that need different handlers for the same calls need two
    /// instances.
    /// </summary>
    public class Stub 
        : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Each incoming call pairs a delegate type with a public field of that type. The
        /// parameters after the host ID and context must match, in type and order, what
        /// ProcessReceivedMessage reads for that call: here an Int64 followed by an Int16. If one
        /// side changes without the other, every later argument is read from the wrong offset.
        /// </summary>
        public delegate bool Login_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode);
        /// <summary>
        /// The default lambda returns false, so until a real handler is assigned the dispatcher
        /// logs a not-implemented warning for Login_REQ. The message is still reported as consumed.
        /// Assigning with = replaces the default. Using += chains the default in instead, and a
        /// multicast delegate returns only the last handler's result, so the order of subscription
        /// decides what the dispatcher sees.
        /// </summary>
        public Login_REQDelegate Login_REQ = new Login_REQDelegate((remote, rmiContext, nAccountUID, sAuthCode) => {return false;} );
        /// <summary>
        /// Chat_REQ carries a string and then a bool, and handlers receive them in that order after
        /// the sender and the context.
        /// </summary>
        public delegate bool Chat_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string strMsg, bool isVoice);
        /// <summary>
        /// A false return from this default only triggers the warning. It neither rejects the
        /// message nor makes the sender retry.
        /// </summary>
        public Chat_REQDelegate Chat_REQ = new Chat_REQDelegate((remote, rmiContext, strMsg, isVoice) => {return false;} );
        /// <summary>
        /// Has the same argument shape as Chat_REQ but is bound to its own call ID. The two calls
        /// are dispatched to separate fields, so a handler on one never sees messages for the
        /// other.
        /// </summary>
        public delegate bool ChatGuild_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string strMsg, bool isVoice);
        public ChatGuild_REQDelegate ChatGuild_REQ = new ChatGuild_REQDelegate((remote, rmiContext, strMsg, isVoice) => {return false;} );
        /// <summary>
        /// The value here is a 32-bit int, unlike the 64-bit account values other calls carry. The
        /// read code uses Int32 to match, and a sender writing 64 bits would shift the offset.
        /// </summary>
        public delegate bool GuildJoin_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nJoinGuildUID);
        public GuildJoin_REQDelegate GuildJoin_REQ = new GuildJoin_REQDelegate((remote, rmiContext, nJoinGuildUID) => {return false;} );
        /// <summary>
        /// Takes one Int64, which the dispatcher reads at full 64-bit width.
        /// </summary>
        public delegate bool GuildJoinAccept_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nJoinAccountUID);
        public GuildJoinAccept_REQDelegate GuildJoinAccept_REQ = new GuildJoinAccept_REQDelegate((remote, rmiContext, nJoinAccountUID) => {return false;} );
        /// <summary>
        /// Has no arguments beyond the sender and the context. The dispatcher reads nothing after
        /// the call ID before the post-read check.
        /// </summary>
        public delegate bool GuildWithdrawal_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public GuildWithdrawal_REQDelegate GuildWithdrawal_REQ = new GuildWithdrawal_REQDelegate((remote, rmiContext) => {return false;} );
        /// <summary>
        /// Takes one Int64, read with the same width as GuildJoinAccept_REQ's value.
        /// </summary>
        public delegate bool GuildKick_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nKickAccountUID);
        public GuildKick_REQDelegate GuildKick_REQ = new GuildKick_REQDelegate((remote, rmiContext, nKickAccountUID) => {return false;} );
        /// <summary>
        /// Has no arguments, like GuildWithdrawal_REQ. The handler works only from remote and
        /// rmiContext.
        /// </summary>
        public delegate bool GuildDisperse_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public GuildDisperse_REQDelegate GuildDisperse_REQ = new GuildDisperse_REQDelegate((remote, rmiContext) => {return false;} );
        /// <summary>
        /// The channel value is a 16-bit short both on the wire and in the handler, so only values
        /// from -32768 to 32767 can be carried.
        /// </summary>
        public delegate bool ChatChannelChange_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, short sChannelNum);
        public ChatChannelChange_REQDelegate ChatChannelChange_REQ = new ChatChannelChange_REQDelegate((remote, rmiContext, sChannelNum) => {return false;} );
        /// <summary>
        /// Also takes a short, here named type. GetOnlineFriendList_REQ uses a byte for a parameter
        /// with the same name, so the two are read differently and are not interchangeable.
        /// </summary>
        public delegate bool PlayerMoveJoinGroup_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, short type);
        public PlayerMoveJoinGroup_REQDelegate PlayerMoveJoinGroup_REQ = new PlayerMoveJoinGroup_REQDelegate((remote, rmiContext, type) => {return false;} );
        /// <summary>
        /// Has no arguments beyond the sender and the context.
        /// </summary>
        public delegate bool PlayerMoveLeaveGroup_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public PlayerMoveLeaveGroup_REQDelegate PlayerMoveLeaveGroup_REQ = new PlayerMoveLeaveGroup_REQDelegate((remote, rmiContext) => {return false;} );
        /// <summary>
        /// Has no arguments. Any answer to the sender is up to the handler, since the dispatcher
        /// sends nothing back.
        /// </summary>
        public delegate bool GetGuildOnlineMember_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public GetGuildOnlineMember_REQDelegate GetGuildOnlineMember_REQ = new GetGuildOnlineMember_REQDelegate((remote, rmiContext) => {return false;} );
        /// <summary>
        /// Mixes a plain int with a JEvtSys.JEventBuff. The buffer is read through JP2P.JMarshaler
        /// rather than the library Marshaler, so its layout on the wire depends on that reader.
        /// </summary>
        public delegate bool RoomInvite_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int targetHostId, JEvtSys.JEventBuff jbuff);
        public RoomInvite_REQDelegate RoomInvite_REQ = new RoomInvite_REQDelegate((remote, rmiContext, targetHostId, jbuff) => {return false;} );
        /// <summary>
        /// Takes a single bool flag.
        /// </summary>
        public delegate bool RoomInviteSet_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool isForbid);
        public RoomInviteSet_REQDelegate RoomInviteSet_REQ = new RoomInviteSet_REQDelegate((remote, rmiContext, isForbid) => {return false;} );
        /// <summary>
        /// The string parameter is named message here. The dispatcher's own variable for the
        /// incoming Message already uses that name, so the read code keeps the text in a local
        /// called privateMessage and passes it by position.
        /// </summary>
        public delegate bool PrivateChat_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long aimAccountId, string message, bool isVoice);
        public PrivateChat_REQDelegate PrivateChat_REQ = new PrivateChat_REQDelegate((remote, rmiContext, aimAccountId, message, isVoice) => {return false;} );
        /// <summary>
        /// Takes an Int64 and then a JEventBuff. This is the same pair of reads as RoomInvite_REQ,
        /// except that the first value is 64-bit rather than 32-bit.
        /// </summary>
        public delegate bool PKInvite_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long accountUID, JEvtSys.JEventBuff jbuff);
        public PKInvite_REQDelegate PKInvite_REQ = new PKInvite_REQDelegate((remote, rmiContext, accountUID, jbuff) => {return false;} );
        /// <summary>
        /// Takes a single bool, the same shape as RoomInviteSet_REQ but under its own call ID.
        /// </summary>
        public delegate bool PKInviteSet_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool isForbid);
        public PKInviteSet_REQDelegate PKInviteSet_REQ = new PKInviteSet_REQDelegate((remote, rmiContext, isForbid) => {return false;} );
        /// <summary>
        /// Takes one Int64.
        /// </summary>
        public delegate bool PKInviteCancel_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long toAccountUID);
        public PKInviteCancel_REQDelegate PKInviteCancel_REQ = new PKInviteCancel_REQDelegate((remote, rmiContext, toAccountUID) => {return false;} );
        /// <summary>
        /// Takes one Int64. The field name ends in _NOT instead of _REQ, and its RmiName constant
        /// and Common ID use the same spelling, so a rename has to touch all three together.
        /// </summary>
        public delegate bool PKInviteRefuse_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long accountUID);
        public PKInviteRefuse_NOTDelegate PKInviteRefuse_NOT = new PKInviteRefuse_NOTDelegate((remote, rmiContext, accountUID) => {return false;} );
        /// <summary>
        /// Takes one Int64.
        /// </summary>
        public delegate bool PKInviteConfirm_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long fromAccountUID);
        public PKInviteConfirm_REQDelegate PKInviteConfirm_REQ = new PKInviteConfirm_REQDelegate((remote, rmiContext, fromAccountUID) => {return false;} );
        /// <summary>
        /// Takes a byte, so only values from 0 to 255 can reach the handler.
        /// </summary>
        public delegate bool GetOnlineFriendList_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, byte type);
        public GetOnlineFriendList_REQDelegate GetOnlineFriendList_REQ = new GetOnlineFriendList_REQDelegate((remote, rmiContext, type) => {return false;} );
        /// <summary>
        /// Takes four values in the order string, Int64, Int64, Int32. This troopType is 32-bit,
        /// while TroopAutoMatch_REQ reads a 64-bit troopType, so each call owns its own widths and
        /// they cannot be shared.
        /// </summary>
        public delegate bool TroopInvite_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg, long AccountId, long troopId, int troopType);
        public TroopInvite_REQDelegate TroopInvite_REQ = new TroopInvite_REQDelegate((remote, rmiContext, msg, AccountId, troopId, troopType) => {return false;} );
        /// <summary>
        /// Takes a string followed by two bools, read in the order listed.
        /// </summary>
        public delegate bool TroopChat_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg, bool isVoice, bool isHorn);
        public TroopChat_REQDelegate TroopChat_REQ = new TroopChat_REQDelegate((remote, rmiContext, msg, isVoice, isHorn) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff first, then a string and an Int64. The buffer is read before the
        /// plain values, so the sender has to write it first too.
        /// </summary>
        public delegate bool TroopEnter_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId);
        public TroopEnter_REQDelegate TroopEnter_REQ = new TroopEnter_REQDelegate((remote, rmiContext, jbuffUsers, msg, AccountId) => {return false;} );
        /// <summary>
        /// Has the same argument shape and order as TroopEnter_REQ, under its own ID.
        /// </summary>
        public delegate bool TroopLeave_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId);
        public TroopLeave_REQDelegate TroopLeave_REQ = new TroopLeave_REQDelegate((remote, rmiContext, jbuffUsers, msg, AccountId) => {return false;} );
        /// <summary>
        /// Two JEventBuff values surround an Int64 and are read as buffer, Int64, buffer. The first
        /// buffer becomes jbuffUsers and the second becomes jbuffUnits.
        /// </summary>
        public delegate bool TroopChangeFormation_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long AccountId, JEvtSys.JEventBuff jbuffUnits);
        public TroopChangeFormation_REQDelegate TroopChangeFormation_REQ = new TroopChangeFormation_REQDelegate((remote, rmiContext, jbuffUsers, AccountId, jbuffUnits) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff followed by an Int64.
        /// </summary>
        public delegate bool TroopHandOverCaption_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long AccountId);
        public TroopHandOverCaption_REQDelegate TroopHandOverCaption_REQ = new TroopHandOverCaption_REQDelegate((remote, rmiContext, jbuffUsers, AccountId) => {return false;} );
        /// <summary>
        /// Takes a bool, then two Int64 values.
        /// </summary>
        public delegate bool TroopAutoMatch_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool IsCancel, long troopType, long troopId);
        public TroopAutoMatch_REQDelegate TroopAutoMatch_REQ = new TroopAutoMatch_REQDelegate((remote, rmiContext, IsCancel, troopType, troopId) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, an Int64 and three Int32 values. The last parameter is named
        /// nsMaxLv. The dispatcher passes it as read and does not compare it with nMinLv.
        /// </summary>
        public delegate bool TroopUpdateTroopInfo_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long nTroopId, int nTroopType, int nMinLv, int nsMaxLv);
        public TroopUpdateTroopInfo_REQDelegate TroopUpdateTroopInfo_REQ = new TroopUpdateTroopInfo_REQDelegate((remote, rmiContext, jbuffUsers, nTroopId, nTroopType, nMinLv, nsMaxLv) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, a bool and then an Int64.
        /// </summary>
        public delegate bool TroopMatchState_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, bool isMatch, long TroopId);
        public TroopMatchState_REQDelegate TroopMatchState_REQ = new TroopMatchState_REQDelegate((remote, rmiContext, jbuffUsers, isMatch, TroopId) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, an Int64, a string and an Int32, in that order.
        /// </summary>
        public delegate bool TroopRequestFight_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, int bossType);
        public TroopRequestFight_REQDelegate TroopRequestFight_REQ = new TroopRequestFight_REQDelegate((remote, rmiContext, jbuffUsers, TroopId, msg, bossType) => {return false;} );
        /// <summary>
        /// The first three parameters match TroopRequestFight_REQ, but this call ends in a bool
        /// instead of an Int32.
        /// </summary>
        public delegate bool TroopStartFight_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, bool IsEndTime);
        public TroopStartFight_REQDelegate TroopStartFight_REQ = new TroopStartFight_REQDelegate((remote, rmiContext, jbuffUsers, TroopId, msg, IsEndTime) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, an Int64 and a string.
        /// </summary>
        public delegate bool TroopAgreeFight_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg);
        public TroopAgreeFight_REQDelegate TroopAgreeFight_REQ = new TroopAgreeFight_REQDelegate((remote, rmiContext, jbuffUsers, TroopId, msg) => {return false;} );
        /// <summary>
        /// Has exactly the same shape as TroopAgreeFight_REQ, under its own ID.
        /// </summary>
        public delegate bool TroopRefuseFight_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg);
        public TroopRefuseFight_REQDelegate TroopRefuseFight_REQ = new TroopRefuseFight_REQDelegate((remote, rmiContext, jbuffUsers, TroopId, msg) => {return false;} );
        /// <summary>
        /// Takes one Int64. Unlike most handler fields, the name has no _REQ suffix, and the
        /// dispatcher, the constant and the Common member all use this exact name.
        /// </summary>
        public delegate bool GetTroopAllStateDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long teamId);
        public GetTroopAllStateDelegate GetTroopAllState = new GetTroopAllStateDelegate((remote, rmiContext, teamId) => {return false;} );
        /// <summary>
        /// Takes an Int64 and then a string. The suffix is _Req in mixed case, and its constant and
        /// Common member match it exactly.
        /// </summary>
        public delegate bool TroopApply_ReqDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long AccountId, string msg);
        public TroopApply_ReqDelegate TroopApply_Req = new TroopApply_ReqDelegate((remote, rmiContext, AccountId, msg) => {return false;} );
        /// <summary>
        /// Has no arguments beyond the sender and the context.
        /// </summary>
        public delegate bool GetOnlineGuildUserList_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        public GetOnlineGuildUserList_REQDelegate GetOnlineGuildUserList_REQ = new GetOnlineGuildUserList_REQDelegate((remote, rmiContext) => {return false;} );
        /// <summary>
        /// Takes an Int64 and two strings.
        /// </summary>
        public delegate bool AdventureRoomInvite_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long toAccountUid, string roomId, string msg);
        public AdventureRoomInvite_REQDelegate AdventureRoomInvite_REQ = new AdventureRoomInvite_REQDelegate((remote, rmiContext, toAccountUid, roomId, msg) => {return false;} );
        /// <summary>
        /// Takes an Int64, a string, a bool and a byte. funType is a byte here but an Int32 in
        /// InviteResponse_REQ.
        /// </summary>
        public delegate bool AdventureRoomInvite_Response_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long toAccountUid, string roomId, bool accepted, byte funType);
        public AdventureRoomInvite_Response_REQDelegate AdventureRoomInvite_Response_REQ = new AdventureRoomInvite_Response_REQDelegate((remote, rmiContext, toAccountUid, roomId, accepted, funType) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, two Int64 values and a string.
        /// </summary>
        public delegate bool BloodBrotherRequest_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg);
        public BloodBrotherRequest_REQDelegate BloodBrotherRequest_REQ = new BloodBrotherRequest_REQDelegate((remote, rmiContext, jbuffUsers, troopId, leaderAccountId, msg) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, two Int64 values, a bool and a string, in that order.
        /// </summary>
        public delegate bool BloodBrotherAgreeOrRefuse_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long troopId, long agreeAccountId, bool agreeState, string msg);
        public BloodBrotherAgreeOrRefuse_REQDelegate BloodBrotherAgreeOrRefuse_REQ = new BloodBrotherAgreeOrRefuse_REQDelegate((remote, rmiContext, jbuffUsers, troopId, agreeAccountId, agreeState, msg) => {return false;} );
        /// <summary>
        /// Has the same shape as BloodBrotherRequest_REQ, under its own ID.
        /// </summary>
        public delegate bool BloodBrotherRealEnter_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg);
        public BloodBrotherRealEnter_REQDelegate BloodBrotherRealEnter_REQ = new BloodBrotherRealEnter_REQDelegate((remote, rmiContext, jbuffUsers, troopId, leaderAccountId, msg) => {return false;} );
        /// <summary>
        /// Takes a JEventBuff, an Int64 and a string.
        /// </summary>
        public delegate bool BloodBrotherCreateSuc_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, long troopId, string msg);
        public BloodBrotherCreateSuc_REQDelegate BloodBrotherCreateSuc_REQ = new BloodBrotherCreateSuc_REQDelegate((remote, rmiContext, jbuffUsers, troopId, msg) => {return false;} );
        /// <summary>
        /// Like BloodBrotherCreateSuc_REQ, except that the id after the buffer is 32-bit.
        /// </summary>
        public delegate bool BloodBrotherDissolveSuc_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jbuffUsers, int bloodTeamId, string msg);
        public BloodBrotherDissolveSuc_REQDelegate BloodBrotherDissolveSuc_REQ = new BloodBrotherDissolveSuc_REQDelegate((remote, rmiContext, jbuffUsers, bloodTeamId, msg) => {return false;} );
        /// <summary>
        /// Takes string, Int64, string, Int32, bool. The last parameter is spelled accetped, but it
        /// is passed by position, so the spelling has no effect on what is read or sent.
        /// </summary>
        public delegate bool InviteResponse_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg, long toAccountId, string nickName, int funType, bool accetped);
        public InviteResponse_REQDelegate InviteResponse_REQ = new InviteResponse_REQDelegate((remote, rmiContext, msg, toAccountId, nickName, funType, accetped) => {return false;} );
        /// <summary>
        /// Takes a single JEventBuff and nothing else. It is the last ID the dispatcher tests
        /// before giving up.
        /// </summary>
        public delegate bool Message_SendDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        public Message_SendDelegate Message_Send = new Message_SendDelegate((remote, rmiContext, jEvt) => {return false;} );

        /// <summary>
        /// Each constant names a call for the core's post-read check, the not-implemented warning,
        /// the trace string and the profiling summaries. Dispatch itself compares RmiID values from
        /// Common, so editing one of these strings changes only logs and reports, not which handler
        /// runs.
        /// </summary>
        private const string RmiName_Login_REQ = "Login_REQ";
		private const string RmiName_Chat_REQ = "Chat_REQ";
		private const string RmiName_ChatGuild_REQ = "ChatGuild_REQ";
		private const string RmiName_GuildJoin_REQ = "GuildJoin_REQ";
		private const string RmiName_GuildJoinAccept_REQ = "GuildJoinAccept_REQ";
		private const string RmiName_GuildWithdrawal_REQ = "GuildWithdrawal_REQ";
		private const string RmiName_GuildKick_REQ = "GuildKick_REQ";
		private const string RmiName_GuildDisperse_REQ = "GuildDisperse_REQ";
		private const string RmiName_ChatChannelChange_REQ = "ChatChannelChange_REQ";
		private const string RmiName_PlayerMoveJoinGroup_REQ = "PlayerMoveJoinGroup_REQ";
		private const string RmiName_PlayerMoveLeaveGroup_REQ = "PlayerMoveLeaveGroup_REQ";
		private const string RmiName_GetGuildOnlineMember_REQ = "GetGuildOnlineMember_REQ";
		private const string RmiName_RoomInvite_REQ = "RoomInvite_REQ";
		private const string RmiName_RoomInviteSet_REQ = "RoomInviteSet_REQ";
		private const string RmiName_PrivateChat_REQ = "PrivateChat_REQ";
		private const string RmiName_PKInvite_REQ = "PKInvite_REQ";
		private const string RmiName_PKInviteSet_REQ = "PKInviteSet_REQ";
		private const string RmiName_PKInviteCancel_REQ = "PKInviteCancel_REQ";
		private const string RmiName_PKInviteRefuse_NOT = "PKInviteRefuse_NOT";
		private const string RmiName_PKInviteConfirm_REQ = "PKInviteConfirm_REQ";
		private const string RmiName_GetOnlineFriendList_REQ = "GetOnlineFriendList_REQ";
		private const string RmiName_TroopInvite_REQ = "TroopInvite_REQ";
		private const string RmiName_TroopChat_REQ = "TroopChat_REQ";
		private const string RmiName_TroopEnter_REQ = "TroopEnter_REQ";
		private const string RmiName_TroopLeave_REQ = "TroopLeave_REQ";
		private const string RmiName_TroopChangeFormation_REQ = "TroopChangeFormation_REQ";
		private const string RmiName_TroopHandOverCaption_REQ = "TroopHandOverCaption_REQ";
		private const string RmiName_TroopAutoMatch_REQ = "TroopAutoMatch_REQ";
		private const string RmiName_TroopUpdateTroopInfo_REQ = "TroopUpdateTroopInfo_REQ";
		private const string RmiName_TroopMatchState_REQ = "TroopMatchState_REQ";
		private const string RmiName_TroopRequestFight_REQ = "TroopRequestFight_REQ";
		private const string RmiName_TroopStartFight_REQ = "TroopStartFight_REQ";
		private const string RmiName_TroopAgreeFight_REQ = "TroopAgreeFight_REQ";
		private const string RmiName_TroopRefuseFight_REQ = "TroopRefuseFight_REQ";
		private const string RmiName_GetTroopAllState = "GetTroopAllState";
		private const string RmiName_TroopApply_Req = "TroopApply_Req";
		private const string RmiName_GetOnlineGuildUserList_REQ = "GetOnlineGuildUserList_REQ";
		private const string RmiName_AdventureRoomInvite_REQ = "AdventureRoomInvite_REQ";
		private const string RmiName_AdventureRoomInvite_Response_REQ = "AdventureRoomInvite_Response_REQ";
		private const string RmiName_BloodBrotherRequest_REQ = "BloodBrotherRequest_REQ";
		private const string RmiName_BloodBrotherAgreeOrRefuse_REQ = "BloodBrotherAgreeOrRefuse_REQ";
		private const string RmiName_BloodBrotherRealEnter_REQ = "BloodBrotherRealEnter_REQ";
		private const string RmiName_BloodBrotherCreateSuc_REQ = "BloodBrotherCreateSuc_REQ";
		private const string RmiName_BloodBrotherDissolveSuc_REQ = "BloodBrotherDissolveSuc_REQ";
		private const string RmiName_InviteResponse_REQ = "InviteResponse_REQ";
		private const string RmiName_Message_Send = "Message_Send";
		/// <summary>
		/// Holds the same text as RmiName_Login_REQ, the first name in the list above.
		/// </summary>
		private const string RmiName_First = "Login_REQ";
		/// <summary>
		/// Overrides the RmiStub message hook. It reads one call ID and runs the matching branch.
		/// It returns true whenever a branch matched, even if that branch's handler returned false.
		/// It returns false when the ID cannot be read or matches no branch. hostTag is not
		/// interpreted here; it is only copied into the context and the profiling summaries.
		/// </summary>
		public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
		{
			// Captured once, then passed as each handler's first argument and into both profiling
			// summaries.
			HostID remote = pa.RemoteHostID;

			// An unset sender only produces a warning. Processing continues, so a handler can be
			// called with HostID_None as remote and should not assume a real sender.
			if(remote == HostID.HostID_None)
			{
			    ShowUnknownHostIDWarning(remote);
			}
			// Every argument read below advances this message's ReadOffset. That is why the reads
			// in each branch must follow the sender's write order exactly.
			Message message=pa.ReadOnlyMessage;
			// Saved before the ID is read, so that an unmatched ID can be undone at the end and
			// the message is left as it arrived.
			int startReadOffset = message.ReadOffset;
			// Preset to RmiID_None; the out read below overwrites it.
			RmiID rmiID = RmiID.RmiID_None;
			// If even the ID cannot be read, the method returns false at once. The rewind used for
			// unknown IDs is skipped on this path.
			if(!message.Read(out rmiID))
			{
				return false;
			}
			// Branches are tested one after another in declaration order, and the first ID equal
			// to rmiID runs and returns, so at most one handler runs per message. Login_REQ reads
			// an Int64 and then an Int16.
			if (rmiID==Common.Login_REQ)
			{
				// Every branch builds a new context per call. It holds the sender, whether the
				// message was relayed, the hostTag argument, and the encryption and compression
				// modes the message arrived with, so the handler can see how it travelled without
				// touching pa.
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// Arguments are read strictly in the order the sender wrote them. Swapping these
				// two reads would misread both values, because the Int64 would start where the
				// Int16 begins.
				System.Int64 nAccountUID;
				Marshaler.Read(message, out nAccountUID);
				System.Int16 sAuthCode;
				Marshaler.Read(message, out sAuthCode);

				// Called once all arguments are read, with the call name so the core can report
				// problems against it. It runs before tracing and the handler, so the handler only
				// ever sees values read before that check.
				core.PostCheckReadMessage(message, RmiName_Login_REQ);

                // Tracing is off unless enableNotifyCallFromStub is set. When it is on, each
                // argument's ToString is appended with a trailing comma; for example, nAccountUID
                // 42 and sAuthCode 7 give "42,7,".
                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += nAccountUID.ToString() + ",";
                    s += sAuthCode.ToString() + ",";
                    NotifyCallFromStub(Common.Login_REQ, RmiName_Login_REQ, s);
                }

                // Profiling is also opt-in. The before summary carries the ID, the name, the
                // sender and the hostTag, but no timing.
                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.Login_REQ;
                    before.rmiName = RmiName_Login_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                // The start time is taken whether or not profiling is on. It is only used to
                // compute the elapsed time in the after summary.
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler runs inline on the thread that called ProcessReceivedMessage, and
				// this method does not return until it finishes.
				bool ret=Login_REQ(remote,rmiContext,nAccountUID,sAuthCode);
                // A false return from the handler only produces a warning that names the call. The
                // message still counts as handled.
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_Login_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.Login_REQ;
                    after.rmiName = RmiName_Login_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    // The elapsed value covers the handler and any warning. For example, a start
                    // of 1500 and an end of 1512 from GetTimeMs give 12.
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                // Returning true tells the caller that this stub consumed the message.
                return true;
			}
			// Reads a string and then a bool. The context build and the check, trace, profile,
			// call, warn order follow the Login_REQ branch.
			if (rmiID==Common.Chat_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				// The text is read before the bool, matching the parameter order of
				// Chat_REQDelegate.
				System.String strMsg;
				Marshaler.Read(message, out strMsg);
				System.Boolean isVoice;
				Marshaler.Read(message, out isVoice);

				core.PostCheckReadMessage(message, RmiName_Chat_REQ);

                // Trace example: strMsg "hi" and isVoice true give "hi,True,", because
                // bool.ToString yields True or False.
                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += strMsg.ToString() + ",";
                    s += isVoice.ToString() + ",";
                    NotifyCallFromStub(Common.Chat_REQ, RmiName_Chat_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.Chat_REQ;
                    before.rmiName = RmiName_Chat_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// If the default handler is still assigned, the warning here is named Chat_REQ,
				// because each branch passes its own constant.
				bool ret=Chat_REQ(remote,rmiContext,strMsg,isVoice);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_Chat_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.Chat_REQ;
                    after.rmiName = RmiName_Chat_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Same reads as Chat_REQ, a string and then a bool, but this branch calls the separate
			// ChatGuild_REQ field.
			if (rmiID==Common.ChatGuild_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.String strMsg;
				Marshaler.Read(message, out strMsg);
				System.Boolean isVoice;
				Marshaler.Read(message, out isVoice);

				core.PostCheckReadMessage(message, RmiName_ChatGuild_REQ);

                // The trace string is for reading, not parsing. Commas inside the text are kept as
                // they are, so "a,b" with isVoice false gives "a,b,False,".
                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += strMsg.ToString() + ",";
                    s += isVoice.ToString() + ",";
                    NotifyCallFromStub(Common.ChatGuild_REQ, RmiName_ChatGuild_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.ChatGuild_REQ;
                    before.rmiName = RmiName_ChatGuild_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Arguments are passed by position, so a local's name does not matter as long as
				// its order and type line up with the delegate.
				bool ret=ChatGuild_REQ(remote,rmiContext,strMsg,isVoice);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_ChatGuild_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.ChatGuild_REQ;
                    after.rmiName = RmiName_ChatGuild_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one 32-bit value, whose width must match what the sender wrote.
			if (rmiID==Common.GuildJoin_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int32 nJoinGuildUID;
				Marshaler.Read(message, out nJoinGuildUID);

				core.PostCheckReadMessage(message, RmiName_GuildJoin_REQ);

                // Trace example: nJoinGuildUID 1001 gives "1001,".
                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += nJoinGuildUID.ToString() + ",";
                    NotifyCallFromStub(Common.GuildJoin_REQ, RmiName_GuildJoin_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GuildJoin_REQ;
                    before.rmiName = RmiName_GuildJoin_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler receives rmiContext along with the value, so it can tell relayed or
				// encrypted arrivals apart.
				bool ret=GuildJoin_REQ(remote,rmiContext,nJoinGuildUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GuildJoin_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GuildJoin_REQ;
                    after.rmiName = RmiName_GuildJoin_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int64.
			if (rmiID==Common.GuildJoinAccept_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 nJoinAccountUID;
				Marshaler.Read(message, out nJoinAccountUID);

				core.PostCheckReadMessage(message, RmiName_GuildJoinAccept_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: 123456789012 gives "123456789012,". ToString prints the full
                    // 64-bit value.
                    string s = string.Empty;
                    s += nJoinAccountUID.ToString() + ",";
                    NotifyCallFromStub(Common.GuildJoinAccept_REQ, RmiName_GuildJoinAccept_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GuildJoinAccept_REQ;
                    before.rmiName = RmiName_GuildJoinAccept_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler receives the value exactly as read; no range check is made here.
				bool ret=GuildJoinAccept_REQ(remote,rmiContext,nJoinAccountUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GuildJoinAccept_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GuildJoinAccept_REQ;
                    after.rmiName = RmiName_GuildJoinAccept_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads no arguments, so PostCheckReadMessage is called straight after the ID.
			if (rmiID==Common.GuildWithdrawal_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;

				// With nothing read after the ID, the check runs at the offset just past it.
				core.PostCheckReadMessage(message, RmiName_GuildWithdrawal_REQ);

                if (enableNotifyCallFromStub)
                {
                    // With no arguments, the trace string stays empty and is still passed to
                    // NotifyCallFromStub.
                    string s = string.Empty;
                    NotifyCallFromStub(Common.GuildWithdrawal_REQ, RmiName_GuildWithdrawal_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GuildWithdrawal_REQ;
                    before.rmiName = RmiName_GuildWithdrawal_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Only the sender and the context reach the handler.
				bool ret=GuildWithdrawal_REQ(remote,rmiContext);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GuildWithdrawal_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GuildWithdrawal_REQ;
                    after.rmiName = RmiName_GuildWithdrawal_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int64.
			if (rmiID==Common.GuildKick_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 nKickAccountUID;
				Marshaler.Read(message, out nKickAccountUID);

				core.PostCheckReadMessage(message, RmiName_GuildKick_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: 77 gives "77,".
                    string s = string.Empty;
                    s += nKickAccountUID.ToString() + ",";
                    NotifyCallFromStub(Common.GuildKick_REQ, RmiName_GuildKick_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GuildKick_REQ;
                    before.rmiName = RmiName_GuildKick_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// As in every branch, a false return produces a warning but nothing is sent back
				// to the remote host by this method.
				bool ret=GuildKick_REQ(remote,rmiContext,nKickAccountUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GuildKick_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GuildKick_REQ;
                    after.rmiName = RmiName_GuildKick_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads no arguments; same flow as GuildWithdrawal_REQ, under its own ID and name.
			if (rmiID==Common.GuildDisperse_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;

				core.PostCheckReadMessage(message, RmiName_GuildDisperse_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    NotifyCallFromStub(Common.GuildDisperse_REQ, RmiName_GuildDisperse_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GuildDisperse_REQ;
                    before.rmiName = RmiName_GuildDisperse_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                // Timing still runs for calls without arguments, so the after summary measures the
                // handler plus any warning.
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=GuildDisperse_REQ(remote,rmiContext);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GuildDisperse_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GuildDisperse_REQ;
                    after.rmiName = RmiName_GuildDisperse_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int16.
			if (rmiID==Common.ChatChannelChange_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int16 sChannelNum;
				// Read as Int16 to match the short parameter. The value is passed on without range
				// checks, so zero or negative numbers reach the handler unchanged.
				Marshaler.Read(message, out sChannelNum);

				core.PostCheckReadMessage(message, RmiName_ChatChannelChange_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: channel 3 gives "3,".
                    string s = string.Empty;
                    s += sChannelNum.ToString() + ",";
                    NotifyCallFromStub(Common.ChatChannelChange_REQ, RmiName_ChatChannelChange_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.ChatChannelChange_REQ;
                    before.rmiName = RmiName_ChatChannelChange_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=ChatChannelChange_REQ(remote,rmiContext,sChannelNum);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_ChatChannelChange_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.ChatChannelChange_REQ;
                    after.rmiName = RmiName_ChatChannelChange_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int16, named type.
			if (rmiID==Common.PlayerMoveJoinGroup_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int16 type;
				Marshaler.Read(message, out type);

				core.PostCheckReadMessage(message, RmiName_PlayerMoveJoinGroup_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: type 2 gives "2,".
                    s += type.ToString() + ",";
                    NotifyCallFromStub(Common.PlayerMoveJoinGroup_REQ, RmiName_PlayerMoveJoinGroup_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PlayerMoveJoinGroup_REQ;
                    before.rmiName = RmiName_PlayerMoveJoinGroup_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=PlayerMoveJoinGroup_REQ(remote,rmiContext,type);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PlayerMoveJoinGroup_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PlayerMoveJoinGroup_REQ;
                    after.rmiName = RmiName_PlayerMoveJoinGroup_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads no arguments.
			if (rmiID==Common.PlayerMoveLeaveGroup_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;

				core.PostCheckReadMessage(message, RmiName_PlayerMoveLeaveGroup_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    NotifyCallFromStub(Common.PlayerMoveLeaveGroup_REQ, RmiName_PlayerMoveLeaveGroup_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PlayerMoveLeaveGroup_REQ;
                    before.rmiName = RmiName_PlayerMoveLeaveGroup_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Only the sender and the context reach the handler.
				bool ret=PlayerMoveLeaveGroup_REQ(remote,rmiContext);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PlayerMoveLeaveGroup_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PlayerMoveLeaveGroup_REQ;
                    after.rmiName = RmiName_PlayerMoveLeaveGroup_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads no arguments. Any list sent back has to come from the handler, because this
			// method sends nothing.
			if (rmiID==Common.GetGuildOnlineMember_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;

				core.PostCheckReadMessage(message, RmiName_GetGuildOnlineMember_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    NotifyCallFromStub(Common.GetGuildOnlineMember_REQ, RmiName_GetGuildOnlineMember_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GetGuildOnlineMember_REQ;
                    before.rmiName = RmiName_GetGuildOnlineMember_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=GetGuildOnlineMember_REQ(remote,rmiContext);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GetGuildOnlineMember_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GetGuildOnlineMember_REQ;
                    after.rmiName = RmiName_GetGuildOnlineMember_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int32 and then a JEventBuff.
			if (rmiID==Common.RoomInvite_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int32 targetHostId;
				Marshaler.Read(message, out targetHostId);
				JEvtSys.JEventBuff jbuff;
				// The buffer goes through JP2P.JMarshaler, while the int before it uses the
				// library Marshaler. Both advance the same message, so their order is fixed.
				JP2P.JMarshaler.Read(message, out jbuff);

				core.PostCheckReadMessage(message, RmiName_RoomInvite_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += targetHostId.ToString() + ",";
                    // The buffer's part of the trace is whatever JEventBuff.ToString returns. If
                    // that type does not override it, the text is just the type's full name.
                    s += jbuff.ToString() + ",";
                    NotifyCallFromStub(Common.RoomInvite_REQ, RmiName_RoomInvite_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.RoomInvite_REQ;
                    before.rmiName = RmiName_RoomInvite_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// targetHostId arrives as a plain int, separate from remote, which identifies the
				// sender.
				bool ret=RoomInvite_REQ(remote,rmiContext,targetHostId,jbuff);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomInvite_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.RoomInvite_REQ;
                    after.rmiName = RmiName_RoomInvite_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one bool.
			if (rmiID==Common.RoomInviteSet_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Boolean isForbid;
				Marshaler.Read(message, out isForbid);

				core.PostCheckReadMessage(message, RmiName_RoomInviteSet_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: true gives "True,".
                    s += isForbid.ToString() + ",";
                    NotifyCallFromStub(Common.RoomInviteSet_REQ, RmiName_RoomInviteSet_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.RoomInviteSet_REQ;
                    before.rmiName = RmiName_RoomInviteSet_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=RoomInviteSet_REQ(remote,rmiContext,isForbid);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomInviteSet_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.RoomInviteSet_REQ;
                    after.rmiName = RmiName_RoomInviteSet_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int64, a string and a bool.
			if (rmiID==Common.PrivateChat_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 aimAccountId;
				Marshaler.Read(message, out aimAccountId);
				// Named privateMessage because message already holds the incoming Message; the
				// delegate's own parameter is called message.
				System.String privateMessage;
				Marshaler.Read(message, out privateMessage);
				System.Boolean isVoice;
				Marshaler.Read(message, out isVoice);

				core.PostCheckReadMessage(message, RmiName_PrivateChat_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: 900, "hey" and false give "900,hey,False,".
                    string s = string.Empty;
                    s += aimAccountId.ToString() + ",";
                    s += privateMessage.ToString() + ",";
                    s += isVoice.ToString() + ",";
                    NotifyCallFromStub(Common.PrivateChat_REQ, RmiName_PrivateChat_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PrivateChat_REQ;
                    before.rmiName = RmiName_PrivateChat_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Passing by position lets the local name differ from the delegate parameter
				// without any effect.
				bool ret=PrivateChat_REQ(remote,rmiContext,aimAccountId,privateMessage,isVoice);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PrivateChat_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PrivateChat_REQ;
                    after.rmiName = RmiName_PrivateChat_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int64 and then a JEventBuff.
			if (rmiID==Common.PKInvite_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 accountUID;
				Marshaler.Read(message, out accountUID);
				JEvtSys.JEventBuff jbuff;
				// The buffer is read through JMarshaler after the plain value, the reverse of the
				// Troop calls, which put the buffer first.
				JP2P.JMarshaler.Read(message, out jbuff);

				core.PostCheckReadMessage(message, RmiName_PKInvite_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += accountUID.ToString() + ",";
                    s += jbuff.ToString() + ",";
                    NotifyCallFromStub(Common.PKInvite_REQ, RmiName_PKInvite_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PKInvite_REQ;
                    before.rmiName = RmiName_PKInvite_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler receives the buffer object exactly as JMarshaler produced it.
				bool ret=PKInvite_REQ(remote,rmiContext,accountUID,jbuff);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PKInvite_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PKInvite_REQ;
                    after.rmiName = RmiName_PKInvite_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one bool, like RoomInviteSet_REQ, but sends it to PKInviteSet_REQ.
			if (rmiID==Common.PKInviteSet_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Boolean isForbid;
				Marshaler.Read(message, out isForbid);

				core.PostCheckReadMessage(message, RmiName_PKInviteSet_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: false gives "False,".
                    s += isForbid.ToString() + ",";
                    NotifyCallFromStub(Common.PKInviteSet_REQ, RmiName_PKInviteSet_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PKInviteSet_REQ;
                    before.rmiName = RmiName_PKInviteSet_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=PKInviteSet_REQ(remote,rmiContext,isForbid);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PKInviteSet_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PKInviteSet_REQ;
                    after.rmiName = RmiName_PKInviteSet_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int64.
			if (rmiID==Common.PKInviteCancel_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 toAccountUID;
				Marshaler.Read(message, out toAccountUID);

				core.PostCheckReadMessage(message, RmiName_PKInviteCancel_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: 12 gives "12,".
                    s += toAccountUID.ToString() + ",";
                    NotifyCallFromStub(Common.PKInviteCancel_REQ, RmiName_PKInviteCancel_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PKInviteCancel_REQ;
                    before.rmiName = RmiName_PKInviteCancel_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=PKInviteCancel_REQ(remote,rmiContext,toAccountUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PKInviteCancel_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PKInviteCancel_REQ;
                    after.rmiName = RmiName_PKInviteCancel_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int64. This is the only branch whose name ends in _NOT, and it is
			// dispatched exactly like the _REQ branches.
			if (rmiID==Common.PKInviteRefuse_NOT)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 accountUID;
				Marshaler.Read(message, out accountUID);

				core.PostCheckReadMessage(message, RmiName_PKInviteRefuse_NOT);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += accountUID.ToString() + ",";
                    NotifyCallFromStub(Common.PKInviteRefuse_NOT, RmiName_PKInviteRefuse_NOT, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PKInviteRefuse_NOT;
                    before.rmiName = RmiName_PKInviteRefuse_NOT;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// If the default handler is still assigned, the warning here is named
				// PKInviteRefuse_NOT.
				bool ret=PKInviteRefuse_NOT(remote,rmiContext,accountUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PKInviteRefuse_NOT);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PKInviteRefuse_NOT;
                    after.rmiName = RmiName_PKInviteRefuse_NOT;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one Int64.
			if (rmiID==Common.PKInviteConfirm_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 fromAccountUID;
				Marshaler.Read(message, out fromAccountUID);

				core.PostCheckReadMessage(message, RmiName_PKInviteConfirm_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: 8 gives "8,".
                    s += fromAccountUID.ToString() + ",";
                    NotifyCallFromStub(Common.PKInviteConfirm_REQ, RmiName_PKInviteConfirm_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.PKInviteConfirm_REQ;
                    before.rmiName = RmiName_PKInviteConfirm_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=PKInviteConfirm_REQ(remote,rmiContext,fromAccountUID);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_PKInviteConfirm_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.PKInviteConfirm_REQ;
                    after.rmiName = RmiName_PKInviteConfirm_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads one byte.
			if (rmiID==Common.GetOnlineFriendList_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Byte type;
				// Read as Byte, so the value lies between 0 and 255.
				Marshaler.Read(message, out type);

				core.PostCheckReadMessage(message, RmiName_GetOnlineFriendList_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: 4 gives "4,". A byte prints as a number, not a character.
                    s += type.ToString() + ",";
                    NotifyCallFromStub(Common.GetOnlineFriendList_REQ, RmiName_GetOnlineFriendList_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GetOnlineFriendList_REQ;
                    before.rmiName = RmiName_GetOnlineFriendList_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=GetOnlineFriendList_REQ(remote,rmiContext,type);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GetOnlineFriendList_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GetOnlineFriendList_REQ;
                    after.rmiName = RmiName_GetOnlineFriendList_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads string, Int64, Int64, Int32 in that order, with the string first.
			if (rmiID==Common.TroopInvite_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);
				// troopType is 32-bit in this call.
				System.Int32 troopType;
				Marshaler.Read(message, out troopType);

				core.PostCheckReadMessage(message, RmiName_TroopInvite_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: "go", 10, 20 and 1 give "go,10,20,1,".
                    string s = string.Empty;
                    s += msg.ToString() + ",";
                    s += AccountId.ToString() + ",";
                    s += troopId.ToString() + ",";
                    s += troopType.ToString() + ",";
                    NotifyCallFromStub(Common.TroopInvite_REQ, RmiName_TroopInvite_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopInvite_REQ;
                    before.rmiName = RmiName_TroopInvite_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopInvite_REQ(remote,rmiContext,msg,AccountId,troopId,troopType);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopInvite_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopInvite_REQ;
                    after.rmiName = RmiName_TroopInvite_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a string and two bools.
			if (rmiID==Common.TroopChat_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Boolean isVoice;
				Marshaler.Read(message, out isVoice);
				System.Boolean isHorn;
				Marshaler.Read(message, out isHorn);

				core.PostCheckReadMessage(message, RmiName_TroopChat_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: "ok", false and true give "ok,False,True,".
                    string s = string.Empty;
                    s += msg.ToString() + ",";
                    s += isVoice.ToString() + ",";
                    s += isHorn.ToString() + ",";
                    NotifyCallFromStub(Common.TroopChat_REQ, RmiName_TroopChat_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopChat_REQ;
                    before.rmiName = RmiName_TroopChat_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The two bools are passed by position, so swapping them in the delegate
				// declaration would exchange isVoice and isHorn without any compile error.
				bool ret=TroopChat_REQ(remote,rmiContext,msg,isVoice,isHorn);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopChat_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopChat_REQ;
                    after.rmiName = RmiName_TroopChat_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a JEventBuff first, then a string and an Int64.
			if (rmiID==Common.TroopEnter_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				// The buffer comes first, so the plain reads after it start wherever JMarshaler
				// leaves the offset.
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);

				core.PostCheckReadMessage(message, RmiName_TroopEnter_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: a buffer whose ToString is B, "in" and 5 give "B,in,5,".
                    s += jbuffUsers.ToString() + ",";
                    s += msg.ToString() + ",";
                    s += AccountId.ToString() + ",";
                    NotifyCallFromStub(Common.TroopEnter_REQ, RmiName_TroopEnter_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopEnter_REQ;
                    before.rmiName = RmiName_TroopEnter_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopEnter_REQ(remote,rmiContext,jbuffUsers,msg,AccountId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopEnter_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopEnter_REQ;
                    after.rmiName = RmiName_TroopEnter_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Same reads as TroopEnter_REQ, routed to TroopLeave_REQ.
			if (rmiID==Common.TroopLeave_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);

				core.PostCheckReadMessage(message, RmiName_TroopLeave_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += msg.ToString() + ",";
                    s += AccountId.ToString() + ",";
                    NotifyCallFromStub(Common.TroopLeave_REQ, RmiName_TroopLeave_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopLeave_REQ;
                    before.rmiName = RmiName_TroopLeave_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Takes the same three arguments as TroopEnter_REQ but reaches a different field,
				// so a handler on one does not see the other.
				bool ret=TroopLeave_REQ(remote,rmiContext,jbuffUsers,msg,AccountId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopLeave_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopLeave_REQ;
                    after.rmiName = RmiName_TroopLeave_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64 and a second buffer.
			if (rmiID==Common.TroopChangeFormation_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);
				JEvtSys.JEventBuff jbuffUnits;
				// The second buffer is read after the Int64 and goes to the jbuffUnits parameter,
				// not jbuffUsers.
				JP2P.JMarshaler.Read(message, out jbuffUnits);

				core.PostCheckReadMessage(message, RmiName_TroopChangeFormation_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += AccountId.ToString() + ",";
                    s += jbuffUnits.ToString() + ",";
                    NotifyCallFromStub(Common.TroopChangeFormation_REQ, RmiName_TroopChangeFormation_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopChangeFormation_REQ;
                    before.rmiName = RmiName_TroopChangeFormation_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The two buffers are told apart only by position, so their argument order here
				// must match the delegate.
				bool ret=TroopChangeFormation_REQ(remote,rmiContext,jbuffUsers,AccountId,jbuffUnits);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopChangeFormation_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopChangeFormation_REQ;
                    after.rmiName = RmiName_TroopChangeFormation_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer and then an Int64.
			if (rmiID==Common.TroopHandOverCaption_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);

				core.PostCheckReadMessage(message, RmiName_TroopHandOverCaption_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    // Trace example: a buffer whose ToString is B and 6 give "B,6,".
                    s += AccountId.ToString() + ",";
                    NotifyCallFromStub(Common.TroopHandOverCaption_REQ, RmiName_TroopHandOverCaption_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopHandOverCaption_REQ;
                    before.rmiName = RmiName_TroopHandOverCaption_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopHandOverCaption_REQ(remote,rmiContext,jbuffUsers,AccountId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopHandOverCaption_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopHandOverCaption_REQ;
                    after.rmiName = RmiName_TroopHandOverCaption_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a bool and then two Int64 values.
			if (rmiID==Common.TroopAutoMatch_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Boolean IsCancel;
				Marshaler.Read(message, out IsCancel);
				System.Int64 troopType;
				// troopType is 64-bit in this call, unlike the Int32 in TroopInvite_REQ and
				// TroopUpdateTroopInfo_REQ.
				Marshaler.Read(message, out troopType);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);

				core.PostCheckReadMessage(message, RmiName_TroopAutoMatch_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: true, 3 and 99 give "True,3,99,".
                    string s = string.Empty;
                    s += IsCancel.ToString() + ",";
                    s += troopType.ToString() + ",";
                    s += troopId.ToString() + ",";
                    NotifyCallFromStub(Common.TroopAutoMatch_REQ, RmiName_TroopAutoMatch_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopAutoMatch_REQ;
                    before.rmiName = RmiName_TroopAutoMatch_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopAutoMatch_REQ(remote,rmiContext,IsCancel,troopType,troopId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopAutoMatch_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopAutoMatch_REQ;
                    after.rmiName = RmiName_TroopAutoMatch_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64 and three Int32 values.
			if (rmiID==Common.TroopUpdateTroopInfo_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 nTroopId;
				Marshaler.Read(message, out nTroopId);
				System.Int32 nTroopType;
				Marshaler.Read(message, out nTroopType);
				// The two level values are read independently, and nothing here checks that nMinLv
				// is at most nsMaxLv.
				System.Int32 nMinLv;
				Marshaler.Read(message, out nMinLv);
				System.Int32 nsMaxLv;
				Marshaler.Read(message, out nsMaxLv);

				core.PostCheckReadMessage(message, RmiName_TroopUpdateTroopInfo_REQ);

                if (enableNotifyCallFromStub)
                {
                    // Trace example: a buffer whose ToString is B, then 7, 2, 10 and 20, give
                    // "B,7,2,10,20,".
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += nTroopId.ToString() + ",";
                    s += nTroopType.ToString() + ",";
                    s += nMinLv.ToString() + ",";
                    s += nsMaxLv.ToString() + ",";
                    NotifyCallFromStub(Common.TroopUpdateTroopInfo_REQ, RmiName_TroopUpdateTroopInfo_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopUpdateTroopInfo_REQ;
                    before.rmiName = RmiName_TroopUpdateTroopInfo_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopUpdateTroopInfo_REQ(remote,rmiContext,jbuffUsers,nTroopId,nTroopType,nMinLv,nsMaxLv);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopUpdateTroopInfo_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopUpdateTroopInfo_REQ;
                    after.rmiName = RmiName_TroopUpdateTroopInfo_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, a bool and then an Int64.
			if (rmiID==Common.TroopMatchState_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Boolean isMatch;
				Marshaler.Read(message, out isMatch);
				System.Int64 TroopId;
				Marshaler.Read(message, out TroopId);

				core.PostCheckReadMessage(message, RmiName_TroopMatchState_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    // Trace example: a buffer whose ToString is B, false and 4 give "B,False,4,".
                    s += isMatch.ToString() + ",";
                    s += TroopId.ToString() + ",";
                    NotifyCallFromStub(Common.TroopMatchState_REQ, RmiName_TroopMatchState_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopMatchState_REQ;
                    before.rmiName = RmiName_TroopMatchState_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopMatchState_REQ(remote,rmiContext,jbuffUsers,isMatch,TroopId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopMatchState_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopMatchState_REQ;
                    after.rmiName = RmiName_TroopMatchState_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64, a string and an Int32.
			if (rmiID==Common.TroopRequestFight_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 TroopId;
				Marshaler.Read(message, out TroopId);
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Int32 bossType;
				Marshaler.Read(message, out bossType);

				core.PostCheckReadMessage(message, RmiName_TroopRequestFight_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += TroopId.ToString() + ",";
                    s += msg.ToString() + ",";
                    // Trace example: a buffer whose ToString is B, 4, "x" and 2 give "B,4,x,2,".
                    s += bossType.ToString() + ",";
                    NotifyCallFromStub(Common.TroopRequestFight_REQ, RmiName_TroopRequestFight_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopRequestFight_REQ;
                    before.rmiName = RmiName_TroopRequestFight_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopRequestFight_REQ(remote,rmiContext,jbuffUsers,TroopId,msg,bossType);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopRequestFight_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopRequestFight_REQ;
                    after.rmiName = RmiName_TroopRequestFight_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64, a string and a bool.
			if (rmiID==Common.TroopStartFight_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 TroopId;
				Marshaler.Read(message, out TroopId);
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Boolean IsEndTime;
				Marshaler.Read(message, out IsEndTime);

				core.PostCheckReadMessage(message, RmiName_TroopStartFight_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += TroopId.ToString() + ",";
                    s += msg.ToString() + ",";
                    // The final bool traces as True or False after the text.
                    s += IsEndTime.ToString() + ",";
                    NotifyCallFromStub(Common.TroopStartFight_REQ, RmiName_TroopStartFight_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopStartFight_REQ;
                    before.rmiName = RmiName_TroopStartFight_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopStartFight_REQ(remote,rmiContext,jbuffUsers,TroopId,msg,IsEndTime);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopStartFight_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopStartFight_REQ;
                    after.rmiName = RmiName_TroopStartFight_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64 and a string.
			if (rmiID==Common.TroopAgreeFight_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 TroopId;
				Marshaler.Read(message, out TroopId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_TroopAgreeFight_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += TroopId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.TroopAgreeFight_REQ, RmiName_TroopAgreeFight_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopAgreeFight_REQ;
                    before.rmiName = RmiName_TroopAgreeFight_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler gets the same three values as TroopRefuseFight_REQ's handler but is
				// a separate field.
				bool ret=TroopAgreeFight_REQ(remote,rmiContext,jbuffUsers,TroopId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopAgreeFight_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopAgreeFight_REQ;
                    after.rmiName = RmiName_TroopAgreeFight_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64 and a string, the same shape as TroopAgreeFight_REQ.
			if (rmiID==Common.TroopRefuseFight_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 TroopId;
				Marshaler.Read(message, out TroopId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_TroopRefuseFight_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += TroopId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.TroopRefuseFight_REQ, RmiName_TroopRefuseFight_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopRefuseFight_REQ;
                    before.rmiName = RmiName_TroopRefuseFight_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Routed to TroopRefuseFight_REQ.
				bool ret=TroopRefuseFight_REQ(remote,rmiContext,jbuffUsers,TroopId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopRefuseFight_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopRefuseFight_REQ;
                    after.rmiName = RmiName_TroopRefuseFight_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// The ID and name have no _REQ suffix. Reads one Int64, named teamId.
			if (rmiID==Common.GetTroopAllState)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 teamId;
				Marshaler.Read(message, out teamId);

				core.PostCheckReadMessage(message, RmiName_GetTroopAllState);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // Trace example: 15 gives "15,".
                    s += teamId.ToString() + ",";
                    NotifyCallFromStub(Common.GetTroopAllState, RmiName_GetTroopAllState, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GetTroopAllState;
                    before.rmiName = RmiName_GetTroopAllState;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=GetTroopAllState(remote,rmiContext,teamId);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GetTroopAllState);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GetTroopAllState;
                    after.rmiName = RmiName_GetTroopAllState;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int64 and then a string.
			if (rmiID==Common.TroopApply_Req)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 AccountId;
				Marshaler.Read(message, out AccountId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_TroopApply_Req);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += AccountId.ToString() + ",";
                    // Trace example: 3 and "hi" give "3,hi,".
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.TroopApply_Req, RmiName_TroopApply_Req, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.TroopApply_Req;
                    before.rmiName = RmiName_TroopApply_Req;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=TroopApply_Req(remote,rmiContext,AccountId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TroopApply_Req);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.TroopApply_Req;
                    after.rmiName = RmiName_TroopApply_Req;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads no arguments.
			if (rmiID==Common.GetOnlineGuildUserList_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;

				core.PostCheckReadMessage(message, RmiName_GetOnlineGuildUserList_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    NotifyCallFromStub(Common.GetOnlineGuildUserList_REQ, RmiName_GetOnlineGuildUserList_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.GetOnlineGuildUserList_REQ;
                    before.rmiName = RmiName_GetOnlineGuildUserList_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Only the sender and the context reach the handler.
				bool ret=GetOnlineGuildUserList_REQ(remote,rmiContext);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_GetOnlineGuildUserList_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.GetOnlineGuildUserList_REQ;
                    after.rmiName = RmiName_GetOnlineGuildUserList_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int64 and then two strings.
			if (rmiID==Common.AdventureRoomInvite_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 toAccountUid;
				Marshaler.Read(message, out toAccountUid);
				System.String roomId;
				// roomId is read as a string, not a number, and is passed through unchanged.
				Marshaler.Read(message, out roomId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_AdventureRoomInvite_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += toAccountUid.ToString() + ",";
                    s += roomId.ToString() + ",";
                    // Trace example: 9, "r1" and "go" give "9,r1,go,".
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.AdventureRoomInvite_REQ, RmiName_AdventureRoomInvite_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.AdventureRoomInvite_REQ;
                    before.rmiName = RmiName_AdventureRoomInvite_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=AdventureRoomInvite_REQ(remote,rmiContext,toAccountUid,roomId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInvite_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.AdventureRoomInvite_REQ;
                    after.rmiName = RmiName_AdventureRoomInvite_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads an Int64, a string, a bool and a byte.
			if (rmiID==Common.AdventureRoomInvite_Response_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.Int64 toAccountUid;
				Marshaler.Read(message, out toAccountUid);
				System.String roomId;
				Marshaler.Read(message, out roomId);
				System.Boolean accepted;
				Marshaler.Read(message, out accepted);
				// funType is read as a byte here. InviteResponse_REQ reads a field with the same
				// name as Int32, so the two are not interchangeable.
				System.Byte funType;
				Marshaler.Read(message, out funType);

				core.PostCheckReadMessage(message, RmiName_AdventureRoomInvite_Response_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += toAccountUid.ToString() + ",";
                    s += roomId.ToString() + ",";
                    s += accepted.ToString() + ",";
                    // Trace example: 9, "r1", true and 1 give "9,r1,True,1,".
                    s += funType.ToString() + ",";
                    NotifyCallFromStub(Common.AdventureRoomInvite_Response_REQ, RmiName_AdventureRoomInvite_Response_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.AdventureRoomInvite_Response_REQ;
                    before.rmiName = RmiName_AdventureRoomInvite_Response_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=AdventureRoomInvite_Response_REQ(remote,rmiContext,toAccountUid,roomId,accepted,funType);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInvite_Response_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.AdventureRoomInvite_Response_REQ;
                    after.rmiName = RmiName_AdventureRoomInvite_Response_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, two Int64 values and a string.
			if (rmiID==Common.BloodBrotherRequest_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);
				System.Int64 leaderAccountId;
				// The two Int64 reads are told apart only by order: troopId first, then
				// leaderAccountId.
				Marshaler.Read(message, out leaderAccountId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_BloodBrotherRequest_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += troopId.ToString() + ",";
                    s += leaderAccountId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.BloodBrotherRequest_REQ, RmiName_BloodBrotherRequest_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.BloodBrotherRequest_REQ;
                    before.rmiName = RmiName_BloodBrotherRequest_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Swapping troopId and leaderAccountId in either the read order or the argument
				// list would pass each value into the other's slot.
				bool ret=BloodBrotherRequest_REQ(remote,rmiContext,jbuffUsers,troopId,leaderAccountId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRequest_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.BloodBrotherRequest_REQ;
                    after.rmiName = RmiName_BloodBrotherRequest_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, two Int64 values, a bool and a string.
			if (rmiID==Common.BloodBrotherAgreeOrRefuse_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);
				System.Int64 agreeAccountId;
				Marshaler.Read(message, out agreeAccountId);
				System.Boolean agreeState;
				Marshaler.Read(message, out agreeState);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_BloodBrotherAgreeOrRefuse_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += troopId.ToString() + ",";
                    s += agreeAccountId.ToString() + ",";
                    // The bool traces as True or False between the second Int64 and the text.
                    s += agreeState.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.BloodBrotherAgreeOrRefuse_REQ, RmiName_BloodBrotherAgreeOrRefuse_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.BloodBrotherAgreeOrRefuse_REQ;
                    before.rmiName = RmiName_BloodBrotherAgreeOrRefuse_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=BloodBrotherAgreeOrRefuse_REQ(remote,rmiContext,jbuffUsers,troopId,agreeAccountId,agreeState,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherAgreeOrRefuse_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.BloodBrotherAgreeOrRefuse_REQ;
                    after.rmiName = RmiName_BloodBrotherAgreeOrRefuse_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, two Int64 values and a string, the same shape as
			// BloodBrotherRequest_REQ.
			if (rmiID==Common.BloodBrotherRealEnter_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);
				System.Int64 leaderAccountId;
				Marshaler.Read(message, out leaderAccountId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_BloodBrotherRealEnter_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += troopId.ToString() + ",";
                    s += leaderAccountId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.BloodBrotherRealEnter_REQ, RmiName_BloodBrotherRealEnter_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.BloodBrotherRealEnter_REQ;
                    before.rmiName = RmiName_BloodBrotherRealEnter_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// Routed to BloodBrotherRealEnter_REQ.
				bool ret=BloodBrotherRealEnter_REQ(remote,rmiContext,jbuffUsers,troopId,leaderAccountId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRealEnter_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.BloodBrotherRealEnter_REQ;
                    after.rmiName = RmiName_BloodBrotherRealEnter_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int64 and a string.
			if (rmiID==Common.BloodBrotherCreateSuc_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int64 troopId;
				Marshaler.Read(message, out troopId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_BloodBrotherCreateSuc_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    s += troopId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.BloodBrotherCreateSuc_REQ, RmiName_BloodBrotherCreateSuc_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.BloodBrotherCreateSuc_REQ;
                    before.rmiName = RmiName_BloodBrotherCreateSuc_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// The handler receives the buffer, the id and the text in read order.
				bool ret=BloodBrotherCreateSuc_REQ(remote,rmiContext,jbuffUsers,troopId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherCreateSuc_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.BloodBrotherCreateSuc_REQ;
                    after.rmiName = RmiName_BloodBrotherCreateSuc_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a buffer, an Int32 and a string. The id here is 32-bit, unlike the Int64
			// troopId in BloodBrotherCreateSuc_REQ.
			if (rmiID==Common.BloodBrotherDissolveSuc_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jbuffUsers;
				JP2P.JMarshaler.Read(message, out jbuffUsers);
				System.Int32 bloodTeamId;
				Marshaler.Read(message, out bloodTeamId);
				System.String msg;
				Marshaler.Read(message, out msg);

				core.PostCheckReadMessage(message, RmiName_BloodBrotherDissolveSuc_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += jbuffUsers.ToString() + ",";
                    // Trace example: bloodTeamId 12 contributes "12,".
                    s += bloodTeamId.ToString() + ",";
                    s += msg.ToString() + ",";
                    NotifyCallFromStub(Common.BloodBrotherDissolveSuc_REQ, RmiName_BloodBrotherDissolveSuc_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.BloodBrotherDissolveSuc_REQ;
                    before.rmiName = RmiName_BloodBrotherDissolveSuc_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=BloodBrotherDissolveSuc_REQ(remote,rmiContext,jbuffUsers,bloodTeamId,msg);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherDissolveSuc_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.BloodBrotherDissolveSuc_REQ;
                    after.rmiName = RmiName_BloodBrotherDissolveSuc_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads string, Int64, string, Int32, bool.
			if (rmiID==Common.InviteResponse_REQ)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				System.String msg;
				Marshaler.Read(message, out msg);
				System.Int64 toAccountId;
				Marshaler.Read(message, out toAccountId);
				System.String nickName;
				Marshaler.Read(message, out nickName);
				// funType is 32-bit in this call.
				System.Int32 funType;
				Marshaler.Read(message, out funType);
				System.Boolean accetped;
				Marshaler.Read(message, out accetped);

				core.PostCheckReadMessage(message, RmiName_InviteResponse_REQ);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    s += msg.ToString() + ",";
                    s += toAccountId.ToString() + ",";
                    s += nickName.ToString() + ",";
                    s += funType.ToString() + ",";
                    // Trace example: "m", 7, "n", 2 and true give "m,7,n,2,True,".
                    s += accetped.ToString() + ",";
                    NotifyCallFromStub(Common.InviteResponse_REQ, RmiName_InviteResponse_REQ, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.InviteResponse_REQ;
                    before.rmiName = RmiName_InviteResponse_REQ;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				bool ret=InviteResponse_REQ(remote,rmiContext,msg,toAccountId,nickName,funType,accetped);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_InviteResponse_REQ);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.InviteResponse_REQ;
                    after.rmiName = RmiName_InviteResponse_REQ;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// Reads a single JEventBuff.
			if (rmiID==Common.Message_Send)
			{
				RmiContext rmiContext=new RmiContext();
				rmiContext.sentFrom=pa.RemoteHostID;
				rmiContext.relayed=pa.IsRelayed;
                rmiContext.hostTag = hostTag;
				rmiContext.encryptMode=pa.EncryptMode;
				rmiContext.compressMode=pa.CompressMode;
				JEvtSys.JEventBuff jEvt;
				JP2P.JMarshaler.Read(message, out jEvt);

				core.PostCheckReadMessage(message, RmiName_Message_Send);

                if (enableNotifyCallFromStub)
                {
                    string s = string.Empty;
                    // The whole payload's trace is the buffer's ToString followed by a comma.
                    s += jEvt.ToString() + ",";
                    NotifyCallFromStub(Common.Message_Send, RmiName_Message_Send, s);
                }

                if (enableStubProfiling)
                {
                    BeforeRmiSummary before = new BeforeRmiSummary();
                    before.rmiID = Common.Message_Send;
                    before.rmiName = RmiName_Message_Send;
                    before.hostID = remote;
                    before.hostTag = hostTag;
                    BeforeRmiInvocation(before);
                }
                long originalStartTime = PreciseCurrentTime.GetTimeMs();
				// This is the last branch tested. A message with this ID passes every earlier
				// comparison before it reaches this one.
				bool ret=Message_Send(remote,rmiContext,jEvt);
                if (ret == false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_Message_Send);
				}
                if (enableStubProfiling)
                {
                    AfterRmiSummary after = new AfterRmiSummary();
                    after.rmiID = Common.Message_Send;
                    after.rmiName = RmiName_Message_Send;
                    after.hostID = remote;
                    after.hostTag = hostTag;
                    after.elapsedTime = PreciseCurrentTime.GetTimeMs() - originalStartTime;
                    AfterRmiInvocation(after);
                }


                return true;
			}
			// No branch matched. Restoring the saved offset undoes the ID read, so the message is
			// left at the position it had on entry.
			message.ReadOffset = startReadOffset;
			// False reports that this stub did not handle the message.
			return false;
		}

		/// <summary>
		/// Reports Common.RmiIDList as this stub's set of call IDs. The branches above compare
		/// against members of the same Common class.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
		/// <summary>
		/// The default is a no-op. It is invoked only when enableStubProfiling is set, after each
		/// handler returns, with the elapsed GetTimeMs difference in the summary.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = new AfterRmiInvocationDelegate(
			(Nettention.Proud.AfterRmiSummary summary) =>{}
			);
		/// <summary>
		/// The default is a no-op. It is invoked only when enableStubProfiling is set, before each
		/// handler runs, with no timing in the summary.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = new BeforeRmiInvocationDelegate(
			(Nettention.Proud.BeforeRmiSummary summary) =>{}
			);
	}
}
