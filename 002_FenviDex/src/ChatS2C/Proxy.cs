/*
 * Builds and sends the server-to-client messages of the ChatS2C set over the Nettention.Proud RMI
 * layer. Every public method serializes one message the same way. It creates a new Message, copies
 * the simple-packet setting from core, writes a numeric RmiID header, then writes the arguments in
 * parameter order. It then hands the buffer, the matching name constant and the ID to RmiSend from
 * the RmiProxy base. Every message has two overloads, one for a single HostID and one for an array
 * of hosts, and uses an ID from 4001 to 4071.
 */
using Nettention.Proud;
using System.Collections.Generic;

namespace ChatS2C
{
	/// <summary>
	/// Send side of the message set. It has no fields of its own and uses the inherited core and
	/// RmiSend in every call, so its methods depend on the base having a core available.
	/// </summary>
	public class Proxy : RmiProxy
	{
		
		
		/// <summary>
		/// Name strings passed to RmiSend next to each numeric ID. Each value equals its method
		/// name, and there is one constant per message, 71 in all, matching IDs 4001 through 4071
		/// in declaration order.
		/// </summary>
		private const string RmiName_Login_ACK = "Login_ACK";
		private const string RmiName_Chat_ACK = "Chat_ACK";
		private const string RmiName_Chat_NOT = "Chat_NOT";
		private const string RmiName_ChatGuild_ACK = "ChatGuild_ACK";
		private const string RmiName_ChatGuild_NOT = "ChatGuild_NOT";
		private const string RmiName_GuildJoin_ACK = "GuildJoin_ACK";
		private const string RmiName_GuildWithdrawal_ACK = "GuildWithdrawal_ACK";
		private const string RmiName_GuildDisperse_ACK = "GuildDisperse_ACK";
		private const string RmiName_GuildJoinAccept_NOT = "GuildJoinAccept_NOT";
		private const string RmiName_GuildKick_NOT = "GuildKick_NOT";
		private const string RmiName_ChatChannelChange_ACK = "ChatChannelChange_ACK";
		private const string RmiName_ChatOperNotice_NOT = "ChatOperNotice_NOT";
		private const string RmiName_GetGuildOnlineMember_ACK = "GetGuildOnlineMember_ACK";
		private const string RmiName_SendError = "SendError";
		private const string RmiName_RoomInviteToTarget_NOT = "RoomInviteToTarget_NOT";
		private const string RmiName_RoomInviteResult_NOT = "RoomInviteResult_NOT";
		private const string RmiName_RoomInviteSet_ACK = "RoomInviteSet_ACK";
		private const string RmiName_PrivateChat_NOT = "PrivateChat_NOT";
		private const string RmiName_PKInviteResult_ACK = "PKInviteResult_ACK";
		private const string RmiName_PKInviteToTarget_NOT = "PKInviteToTarget_NOT";
		private const string RmiName_PKInviteSet_ACK = "PKInviteSet_ACK";
		private const string RmiName_PKInviteCancel_NOT = "PKInviteCancel_NOT";
		private const string RmiName_PKInviteRefuse_NOT = "PKInviteRefuse_NOT";
		private const string RmiName_PKInviteConfirm_NOT = "PKInviteConfirm_NOT";
		private const string RmiName_GetOnlineFriendList_ACK = "GetOnlineFriendList_ACK";
		private const string RmiName_TroopInvite_ACK = "TroopInvite_ACK";
		private const string RmiName_TroopInvite_NOT = "TroopInvite_NOT";
		private const string RmiName_TroopChat_NOT = "TroopChat_NOT";
		private const string RmiName_TroopChat_ACK = "TroopChat_ACK";
		private const string RmiName_TroopEnter_ACK = "TroopEnter_ACK";
		private const string RmiName_TroopEnter_NOT = "TroopEnter_NOT";
		private const string RmiName_TroopLeave_ACK = "TroopLeave_ACK";
		private const string RmiName_TroopLeave_NOT = "TroopLeave_NOT";
		private const string RmiName_TroopChangeFormation_ACK = "TroopChangeFormation_ACK";
		private const string RmiName_TroopChangeFormation_NOT = "TroopChangeFormation_NOT";
		private const string RmiName_TroopHandOverCaption_ACK = "TroopHandOverCaption_ACK";
		private const string RmiName_TroopHandOverCaption_NOT = "TroopHandOverCaption_NOT";
		private const string RmiName_TroopAutoMatch_ACK = "TroopAutoMatch_ACK";
		private const string RmiName_TroopUpdateTroopInfo_ACK = "TroopUpdateTroopInfo_ACK";
		private const string RmiName_TroopUpdateTroopInfo_NOT = "TroopUpdateTroopInfo_NOT";
		private const string RmiName_TroopMatchState_ACK = "TroopMatchState_ACK";
		private const string RmiName_TroopMatchState_NOT = "TroopMatchState_NOT";
		private const string RmiName_TroopRequestFight_ACK = "TroopRequestFight_ACK";
		private const string RmiName_TroopRequestFight_NOT = "TroopRequestFight_NOT";
		private const string RmiName_TroopStartFight_ACK = "TroopStartFight_ACK";
		private const string RmiName_TroopStartFight_NOT = "TroopStartFight_NOT";
		private const string RmiName_TroopAgreeFight_ACK = "TroopAgreeFight_ACK";
		private const string RmiName_TroopAgreeFight_NOT = "TroopAgreeFight_NOT";
		private const string RmiName_TroopRefuseFight_ACK = "TroopRefuseFight_ACK";
		private const string RmiName_TroopRefuseFight_NOT = "TroopRefuseFight_NOT";
		private const string RmiName_TroopApply_NOT = "TroopApply_NOT";
		private const string RmiName_PlayerOnOffline_NOT = "PlayerOnOffline_NOT";
		private const string RmiName_GetOnlineGuildUserList_ACK = "GetOnlineGuildUserList_ACK";
		private const string RmiName_AdventureRoomInvite_ACK = "AdventureRoomInvite_ACK";
		private const string RmiName_AdventureRoomInviteNotify_ACK = "AdventureRoomInviteNotify_ACK";
		private const string RmiName_AdventureRoomInvite_Response_ACK = "AdventureRoomInvite_Response_ACK";
		private const string RmiName_AdventureRoomInvite_Response_Notify_ACK = "AdventureRoomInvite_Response_Notify_ACK";
		private const string RmiName_BloodBrotherRequest_ACK = "BloodBrotherRequest_ACK";
		private const string RmiName_BloodBrotherRequest_NOT = "BloodBrotherRequest_NOT";
		private const string RmiName_BloodBrotherAgreeOrRefuse_ACK = "BloodBrotherAgreeOrRefuse_ACK";
		private const string RmiName_BloodBrotherAgreeOrRefuse_NOT = "BloodBrotherAgreeOrRefuse_NOT";
		private const string RmiName_BloodBrotherRealEnter_ACK = "BloodBrotherRealEnter_ACK";
		private const string RmiName_BloodBrotherRealEnter_NOT = "BloodBrotherRealEnter_NOT";
		private const string RmiName_BloodBrotherCreateSuc_NOT = "BloodBrotherCreateSuc_NOT";
		private const string RmiName_BloodBrotherDissolveSuc_NOT = "BloodBrotherDissolveSuc_NOT";
		private const string RmiName_InviteResponse_NOT = "InviteResponse_NOT";
		private const string RmiName_InviteResponse_ACK = "InviteResponse_ACK";
		private const string RmiName_Message_Recv = "Message_Recv";
		private const string RmiName_OnGetTroopAllState_ACK = "OnGetTroopAllState_ACK";
		private const string RmiName_Notify_TroopMemberLeave = "Notify_TroopMemberLeave";
		private const string RmiName_RollingNoticeNotify = "RollingNoticeNotify";
		/// <summary>
		/// Alias of the name that belongs to the lowest ID in the range, 4001.
		/// </summary>
		private const string RmiName_First = RmiName_Login_ACK;
		/// <summary>
		/// Takes no arguments and sets nothing; all sending state comes from the base class.
		/// </summary>
		public Proxy()
		{
		}
		
		/// <summary>
		/// Layout: ID 4001, bool bSuccess, short sChannelNum, then listMsg through JP2P.JMarshaler.
		/// Example: Login_ACK(h, ctx, true, 3, buf) writes 4001, true, (short)3, then buf, and
		/// sends it to h alone.
		/// </summary>
		public bool Login_ACK(HostID remote, RmiContext rmiContext ,bool bSuccess,short sChannelNum,JEvtSys.JEventBuff listMsg)
		{
			// A new Message is made per call, so nothing written here carries over into another
			// send.
			Message __msg = new Message();
			// Copied from core on every call and set before the first Write, so each message
			// follows the core's current packet-mode setting.
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			// The ID is written into the payload here and also passed separately to RmiSend below;
			// the two numbers must stay equal.
			RmiID __rmiID = (RmiID)4001;
			__msg.Write(__rmiID);
			// The Marshaler.Write overload is picked by the static C# type of the argument, so
			// sChannelNum goes out through the short overload; changing a parameter's type changes
			// the bytes on the wire.
			Marshaler.Write(__msg, bSuccess);
			Marshaler.Write(__msg, sChannelNum);
			// The event buffer is not one of the scalar types written through Marshaler, so it
			// goes through JP2P.JMarshaler. It is written last, after the two scalar fields, and a
			// reader must take it in that position.
			JP2P.JMarshaler.Write(__msg, listMsg);
			// Wrapping the one host in a one-element array lets the single-target overload use the
			// same RmiSend call as the array overload, so both overloads produce identical payload
			// bytes.
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			// Returns RmiSend's bool result unchanged; this method adds no check of its own.
			return RmiSend(__remotes, rmiContext, __msg, RmiName_Login_ACK, (RmiID)4001);

		}
		
		/// <summary>
		/// Array form of 4001: the payload is built exactly as in the single-host overload, and the
		/// caller's array goes to RmiSend as given. An empty or null array is not checked here.
		/// </summary>
		public bool Login_ACK(HostID[] remotes, RmiContext rmiContext ,bool bSuccess,short sChannelNum,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4001;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			Marshaler.Write(__msg, sChannelNum);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Login_ACK, (RmiID)4001);

		}

		/// <summary>
		/// Layout: ID 4002 then a single int nRet; for example, nRet 0 gives the payload 4002, 0.
		/// </summary>
		public bool Chat_ACK(HostID remote, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4002;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_Chat_ACK, (RmiID)4002);

		}
		
		/// <summary>
		/// Array form of 4002; every host in remotes gets the same nRet.
		/// </summary>
		public bool Chat_ACK(HostID[] remotes, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4002;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Chat_ACK, (RmiID)4002);

		}

		/// <summary>
		/// Layout: ID 4003, listMsg as a byte list through JP2P.JMarshaler, then bool isVoice. The
		/// list comes first, so a reader takes the bytes before the flag.
		/// </summary>
		public bool Chat_NOT(HostID remote, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4003;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_Chat_NOT, (RmiID)4003);

		}
		
		/// <summary>
		/// Array form of 4003; one payload holding the same byte list and isVoice flag is built
		/// once and handed over for all listed hosts.
		/// </summary>
		public bool Chat_NOT(HostID[] remotes, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4003;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Chat_NOT, (RmiID)4003);

		}

		/// <summary>
		/// Layout: ID 4004 then int nRet. This is the same shape as 4002, so only the header ID
		/// tells the two apart.
		/// </summary>
		public bool ChatGuild_ACK(HostID remote, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4004;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_ChatGuild_ACK, (RmiID)4004);

		}
		
		/// <summary>
		/// Array form of 4004, sending one nRet to every host in remotes.
		/// </summary>
		public bool ChatGuild_ACK(HostID[] remotes, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4004;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ChatGuild_ACK, (RmiID)4004);

		}

		/// <summary>
		/// Layout: ID 4005, byte list, bool isVoice. The field order is the same as 4003 and 4018,
		/// and only the header ID tells them apart.
		/// </summary>
		public bool ChatGuild_NOT(HostID remote, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4005;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_ChatGuild_NOT, (RmiID)4005);

		}
		
		/// <summary>
		/// Array form of 4005; the byte list and voice flag are serialized once for all listed
		/// hosts.
		/// </summary>
		public bool ChatGuild_NOT(HostID[] remotes, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4005;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ChatGuild_NOT, (RmiID)4005);

		}

		/// <summary>
		/// Layout: ID 4006, bool bSuccess, then the event buffer. Unlike 4001, there is no channel
		/// number between the flag and the buffer.
		/// </summary>
		public bool GuildJoin_ACK(HostID remote, RmiContext rmiContext ,bool bSuccess,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4006;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			JP2P.JMarshaler.Write(__msg, listMsg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GuildJoin_ACK, (RmiID)4006);

		}
		
		/// <summary>
		/// Array form of 4006 with the same flag-then-buffer order.
		/// </summary>
		public bool GuildJoin_ACK(HostID[] remotes, RmiContext rmiContext ,bool bSuccess,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4006;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildJoin_ACK, (RmiID)4006);

		}

		/// <summary>
		/// Layout: ID 4007 followed by one bool bSuccess.
		/// </summary>
		public bool GuildWithdrawal_ACK(HostID remote, RmiContext rmiContext ,bool bSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4007;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GuildWithdrawal_ACK, (RmiID)4007);

		}
		
		/// <summary>
		/// Array form of 4007; the single bool reaches every host in remotes.
		/// </summary>
		public bool GuildWithdrawal_ACK(HostID[] remotes, RmiContext rmiContext ,bool bSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4007;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildWithdrawal_ACK, (RmiID)4007);

		}

		/// <summary>
		/// Layout: ID 4008 and one bool. This is the same shape as 4007, so the header ID alone
		/// separates the two messages.
		/// </summary>
		public bool GuildDisperse_ACK(HostID remote, RmiContext rmiContext ,bool bSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4008;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GuildDisperse_ACK, (RmiID)4008);

		}
		
		/// <summary>
		/// Array form of 4008, one bool for all listed hosts.
		/// </summary>
		public bool GuildDisperse_ACK(HostID[] remotes, RmiContext rmiContext ,bool bSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4008;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bSuccess);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildDisperse_ACK, (RmiID)4008);

		}

		/// <summary>
		/// Layout: ID 4009, string charName, string strGuildName, then the event buffer. The two
		/// strings are adjacent, so swapping the arguments still compiles but sends each name in
		/// the other's slot.
		/// </summary>
		public bool GuildJoinAccept_NOT(HostID remote, RmiContext rmiContext ,string charName,string strGuildName,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4009;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, charName);
			Marshaler.Write(__msg, strGuildName);
			JP2P.JMarshaler.Write(__msg, listMsg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GuildJoinAccept_NOT, (RmiID)4009);

		}
		
		/// <summary>
		/// Array form of 4009; charName must still come before strGuildName.
		/// </summary>
		public bool GuildJoinAccept_NOT(HostID[] remotes, RmiContext rmiContext ,string charName,string strGuildName,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4009;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, charName);
			Marshaler.Write(__msg, strGuildName);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildJoinAccept_NOT, (RmiID)4009);

		}

		/// <summary>
		/// Layout: ID 4010 and one bool bKick.
		/// </summary>
		public bool GuildKick_NOT(HostID remote, RmiContext rmiContext ,bool bKick)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4010;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bKick);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GuildKick_NOT, (RmiID)4010);

		}
		
		/// <summary>
		/// Array form of 4010 carrying the same single bool.
		/// </summary>
		public bool GuildKick_NOT(HostID[] remotes, RmiContext rmiContext ,bool bKick)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4010;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bKick);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GuildKick_NOT, (RmiID)4010);

		}

		/// <summary>
		/// Layout: ID 4011, short sChannelNum, event buffer, int nRet. The result code comes last
		/// here, unlike the ACKs that send nRet alone.
		/// </summary>
		public bool ChatChannelChange_ACK(HostID remote, RmiContext rmiContext ,short sChannelNum,JEvtSys.JEventBuff listMsg,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4011;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, sChannelNum);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, nRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_ChatChannelChange_ACK, (RmiID)4011);

		}
		
		/// <summary>
		/// Array form of 4011; the short channel number, buffer and int result keep this order.
		/// </summary>
		public bool ChatChannelChange_ACK(HostID[] remotes, RmiContext rmiContext ,short sChannelNum,JEvtSys.JEventBuff listMsg,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4011;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, sChannelNum);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, nRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ChatChannelChange_ACK, (RmiID)4011);

		}

		/// <summary>
		/// Layout: ID 4012 and only the byte list. Unlike 4003, 4005 and 4018, no isVoice flag
		/// follows it.
		/// </summary>
		public bool ChatOperNotice_NOT(HostID remote, RmiContext rmiContext ,List<byte> listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4012;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_ChatOperNotice_NOT, (RmiID)4012);

		}
		
		/// <summary>
		/// Array form of 4012; the byte list is the whole payload after the header.
		/// </summary>
		public bool ChatOperNotice_NOT(HostID[] remotes, RmiContext rmiContext ,List<byte> listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4012;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_ChatOperNotice_NOT, (RmiID)4012);

		}

		/// <summary>
		/// Layout: ID 4013 and one event buffer, nothing else.
		/// </summary>
		public bool GetGuildOnlineMember_ACK(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4013;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GetGuildOnlineMember_ACK, (RmiID)4013);

		}
		
		/// <summary>
		/// Array form of 4013 with the single buffer.
		/// </summary>
		public bool GetGuildOnlineMember_ACK(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4013;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GetGuildOnlineMember_ACK, (RmiID)4013);

		}

		/// <summary>
		/// Layout: ID 4014, int cmd, int ret. Both are ints, so passing them swapped still compiles
		/// but puts each value in the other's slot. Example: SendError(h, ctx, 7, -1) writes 4014,
		/// 7, -1.
		/// </summary>
		public bool SendError(HostID remote, RmiContext rmiContext ,int cmd,int ret)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4014;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, cmd);
			Marshaler.Write(__msg, ret);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_SendError, (RmiID)4014);

		}
		
		/// <summary>
		/// Array form of 4014; cmd is written before ret, as in the single-host overload.
		/// </summary>
		public bool SendError(HostID[] remotes, RmiContext rmiContext ,int cmd,int ret)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4014;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, cmd);
			Marshaler.Write(__msg, ret);
			return RmiSend(remotes, rmiContext, __msg, RmiName_SendError, (RmiID)4014);

		}

		/// <summary>
		/// Layout: ID 4015 and one event buffer jEvt.
		/// </summary>
		public bool RoomInviteToTarget_NOT(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4015;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_RoomInviteToTarget_NOT, (RmiID)4015);

		}
		
		/// <summary>
		/// Array form of 4015 with the one buffer.
		/// </summary>
		public bool RoomInviteToTarget_NOT(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4015;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RoomInviteToTarget_NOT, (RmiID)4015);

		}

		/// <summary>
		/// Layout: ID 4016, int targetHostId, bool isSendSuccess. The target goes out through the
		/// int overload, as a plain int rather than a HostID value.
		/// </summary>
		public bool RoomInviteResult_NOT(HostID remote, RmiContext rmiContext ,int targetHostId,bool isSendSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4016;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetHostId);
			Marshaler.Write(__msg, isSendSuccess);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_RoomInviteResult_NOT, (RmiID)4016);

		}
		
		/// <summary>
		/// Array form of 4016; the int target comes before the bool result.
		/// </summary>
		public bool RoomInviteResult_NOT(HostID[] remotes, RmiContext rmiContext ,int targetHostId,bool isSendSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4016;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, targetHostId);
			Marshaler.Write(__msg, isSendSuccess);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RoomInviteResult_NOT, (RmiID)4016);

		}

		/// <summary>
		/// Layout: ID 4017 and one bool isForbid.
		/// </summary>
		public bool RoomInviteSet_ACK(HostID remote, RmiContext rmiContext ,bool isForbid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4017;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isForbid);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_RoomInviteSet_ACK, (RmiID)4017);

		}
		
		/// <summary>
		/// Array form of 4017 with the one flag.
		/// </summary>
		public bool RoomInviteSet_ACK(HostID[] remotes, RmiContext rmiContext ,bool isForbid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4017;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isForbid);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RoomInviteSet_ACK, (RmiID)4017);

		}

		/// <summary>
		/// Layout: ID 4018, byte list, bool isVoice, in the same order as 4003 and 4005.
		/// </summary>
		public bool PrivateChat_NOT(HostID remote, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4018;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PrivateChat_NOT, (RmiID)4018);

		}
		
		/// <summary>
		/// Array form of 4018; the list is still written before the voice flag.
		/// </summary>
		public bool PrivateChat_NOT(HostID[] remotes, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4018;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PrivateChat_NOT, (RmiID)4018);

		}

		/// <summary>
		/// Layout: ID 4019 and int nRet.
		/// </summary>
		public bool PKInviteResult_ACK(HostID remote, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4019;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteResult_ACK, (RmiID)4019);

		}
		
		/// <summary>
		/// Array form of 4019 carrying one int.
		/// </summary>
		public bool PKInviteResult_ACK(HostID[] remotes, RmiContext rmiContext ,int nRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4019;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteResult_ACK, (RmiID)4019);

		}

		/// <summary>
		/// Layout: ID 4020 and one event buffer, the same shape as 4015.
		/// </summary>
		public bool PKInviteToTarget_NOT(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4020;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteToTarget_NOT, (RmiID)4020);

		}
		
		/// <summary>
		/// Array form of 4020 with the one buffer.
		/// </summary>
		public bool PKInviteToTarget_NOT(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4020;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteToTarget_NOT, (RmiID)4020);

		}

		/// <summary>
		/// Layout: ID 4021 and bool isForbid, the same as 4017 except for the ID.
		/// </summary>
		public bool PKInviteSet_ACK(HostID remote, RmiContext rmiContext ,bool isForbid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4021;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isForbid);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteSet_ACK, (RmiID)4021);

		}
		
		/// <summary>
		/// Array form of 4021 with the one flag.
		/// </summary>
		public bool PKInviteSet_ACK(HostID[] remotes, RmiContext rmiContext ,bool isForbid)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4021;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isForbid);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteSet_ACK, (RmiID)4021);

		}

		/// <summary>
		/// Layout: ID 4022 and long fromAccountUID. The parameter is a long, so an int argument is
		/// widened by C# before this call, and the long overload always writes it.
		/// </summary>
		public bool PKInviteCancel_NOT(HostID remote, RmiContext rmiContext ,long fromAccountUID)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4022;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUID);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteCancel_NOT, (RmiID)4022);

		}
		
		/// <summary>
		/// Array form of 4022 carrying the one long.
		/// </summary>
		public bool PKInviteCancel_NOT(HostID[] remotes, RmiContext rmiContext ,long fromAccountUID)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4022;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteCancel_NOT, (RmiID)4022);

		}

		/// <summary>
		/// Layout: ID 4023 and long accountUID, the same shape as 4022.
		/// </summary>
		public bool PKInviteRefuse_NOT(HostID remote, RmiContext rmiContext ,long accountUID)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4023;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, accountUID);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteRefuse_NOT, (RmiID)4023);

		}
		
		/// <summary>
		/// Array form of 4023 with the single long.
		/// </summary>
		public bool PKInviteRefuse_NOT(HostID[] remotes, RmiContext rmiContext ,long accountUID)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4023;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, accountUID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteRefuse_NOT, (RmiID)4023);

		}

		/// <summary>
		/// Layout: ID 4024 and one event buffer.
		/// </summary>
		public bool PKInviteConfirm_NOT(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4024;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PKInviteConfirm_NOT, (RmiID)4024);

		}
		
		/// <summary>
		/// Array form of 4024 with the one buffer.
		/// </summary>
		public bool PKInviteConfirm_NOT(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff listMsg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4024;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteConfirm_NOT, (RmiID)4024);

		}

		/// <summary>
		/// Layout: ID 4025, byte type, then the event buffer. Because type is declared as a byte,
		/// only values 0 to 255 can be sent in that field.
		/// </summary>
		public bool GetOnlineFriendList_ACK(HostID remote, RmiContext rmiContext ,byte type,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4025;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, type);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GetOnlineFriendList_ACK, (RmiID)4025);

		}
		
		/// <summary>
		/// Array form of 4025; the byte comes before the buffer.
		/// </summary>
		public bool GetOnlineFriendList_ACK(HostID[] remotes, RmiContext rmiContext ,byte type,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4025;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, type);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GetOnlineFriendList_ACK, (RmiID)4025);

		}

		/// <summary>
		/// Layout: ID 4026 and int eRet.
		/// </summary>
		public bool TroopInvite_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4026;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopInvite_ACK, (RmiID)4026);

		}
		
		/// <summary>
		/// Array form of 4026 with one int.
		/// </summary>
		public bool TroopInvite_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4026;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopInvite_ACK, (RmiID)4026);

		}

		/// <summary>
		/// Layout: ID 4027, string msg, long troopId, int troopType, long accountId. The int sits
		/// between two longs, so a reader must follow this exact order.
		/// </summary>
		public bool TroopInvite_NOT(HostID remote, RmiContext rmiContext ,string msg,long troopId,int troopType,long accountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4027;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, troopType);
			Marshaler.Write(__msg, accountId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopInvite_NOT, (RmiID)4027);

		}
		
		/// <summary>
		/// Array form of 4027; all four fields keep the string, long, int, long order.
		/// </summary>
		public bool TroopInvite_NOT(HostID[] remotes, RmiContext rmiContext ,string msg,long troopId,int troopType,long accountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4027;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, troopType);
			Marshaler.Write(__msg, accountId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopInvite_NOT, (RmiID)4027);

		}

		/// <summary>
		/// Layout: ID 4028, byte list, bool isVoice. Here the NOT holds the lower ID and its ACK
		/// the next one, 4029, the reverse of most ACK/NOT pairs in this class.
		/// </summary>
		public bool TroopChat_NOT(HostID remote, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4028;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopChat_NOT, (RmiID)4028);

		}
		
		/// <summary>
		/// Array form of 4028; list then voice flag.
		/// </summary>
		public bool TroopChat_NOT(HostID[] remotes, RmiContext rmiContext ,List<byte> listMsg,bool isVoice)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4028;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, listMsg);
			Marshaler.Write(__msg, isVoice);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChat_NOT, (RmiID)4028);

		}

		/// <summary>
		/// Layout: ID 4029 and int eRet.
		/// </summary>
		public bool TroopChat_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4029;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopChat_ACK, (RmiID)4029);

		}
		
		/// <summary>
		/// Array form of 4029 with one int.
		/// </summary>
		public bool TroopChat_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4029;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChat_ACK, (RmiID)4029);

		}

		/// <summary>
		/// Layout: ID 4030 and int eRet.
		/// </summary>
		public bool TroopEnter_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4030;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopEnter_ACK, (RmiID)4030);

		}
		
		/// <summary>
		/// Array form of 4030 with one int.
		/// </summary>
		public bool TroopEnter_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4030;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopEnter_ACK, (RmiID)4030);

		}

		/// <summary>
		/// Layout: ID 4031, string msg, long AccountId. 4033 uses the same two fields in the same
		/// order.
		/// </summary>
		public bool TroopEnter_NOT(HostID remote, RmiContext rmiContext ,string msg,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4031;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, AccountId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopEnter_NOT, (RmiID)4031);

		}
		
		/// <summary>
		/// Array form of 4031; text first, then account ID.
		/// </summary>
		public bool TroopEnter_NOT(HostID[] remotes, RmiContext rmiContext ,string msg,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4031;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, AccountId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopEnter_NOT, (RmiID)4031);

		}

		/// <summary>
		/// Layout: ID 4032 and int eRet.
		/// </summary>
		public bool TroopLeave_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4032;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopLeave_ACK, (RmiID)4032);

		}
		
		/// <summary>
		/// Array form of 4032 with one int.
		/// </summary>
		public bool TroopLeave_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4032;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopLeave_ACK, (RmiID)4032);

		}

		/// <summary>
		/// Layout: ID 4033, string msg, long AccountId, the same as 4031 apart from the header.
		/// </summary>
		public bool TroopLeave_NOT(HostID remote, RmiContext rmiContext ,string msg,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4033;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, AccountId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopLeave_NOT, (RmiID)4033);

		}
		
		/// <summary>
		/// Array form of 4033; text, then account ID.
		/// </summary>
		public bool TroopLeave_NOT(HostID[] remotes, RmiContext rmiContext ,string msg,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4033;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, AccountId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopLeave_NOT, (RmiID)4033);

		}

		/// <summary>
		/// Layout: ID 4034 and int eRet.
		/// </summary>
		public bool TroopChangeFormation_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4034;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopChangeFormation_ACK, (RmiID)4034);

		}
		
		/// <summary>
		/// Array form of 4034 with one int.
		/// </summary>
		public bool TroopChangeFormation_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4034;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChangeFormation_ACK, (RmiID)4034);

		}

		/// <summary>
		/// Layout: ID 4035, long AccountId, then the jbuffUnits event buffer.
		/// </summary>
		public bool TroopChangeFormation_NOT(HostID remote, RmiContext rmiContext ,long AccountId,JEvtSys.JEventBuff jbuffUnits)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4035;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			JP2P.JMarshaler.Write(__msg, jbuffUnits);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopChangeFormation_NOT, (RmiID)4035);

		}
		
		/// <summary>
		/// Array form of 4035; the long precedes the buffer.
		/// </summary>
		public bool TroopChangeFormation_NOT(HostID[] remotes, RmiContext rmiContext ,long AccountId,JEvtSys.JEventBuff jbuffUnits)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4035;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			JP2P.JMarshaler.Write(__msg, jbuffUnits);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChangeFormation_NOT, (RmiID)4035);

		}

		/// <summary>
		/// Layout: ID 4036 and int eRet.
		/// </summary>
		public bool TroopHandOverCaption_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4036;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopHandOverCaption_ACK, (RmiID)4036);

		}
		
		/// <summary>
		/// Array form of 4036 with one int.
		/// </summary>
		public bool TroopHandOverCaption_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4036;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopHandOverCaption_ACK, (RmiID)4036);

		}

		/// <summary>
		/// Layout: ID 4037 and a single long AccountId.
		/// </summary>
		public bool TroopHandOverCaption_NOT(HostID remote, RmiContext rmiContext ,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4037;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopHandOverCaption_NOT, (RmiID)4037);

		}
		
		/// <summary>
		/// Array form of 4037 with the one long.
		/// </summary>
		public bool TroopHandOverCaption_NOT(HostID[] remotes, RmiContext rmiContext ,long AccountId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4037;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopHandOverCaption_NOT, (RmiID)4037);

		}

		/// <summary>
		/// Layout: ID 4038 and int eRet.
		/// </summary>
		public bool TroopAutoMatch_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4038;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopAutoMatch_ACK, (RmiID)4038);

		}
		
		/// <summary>
		/// Array form of 4038 with one int.
		/// </summary>
		public bool TroopAutoMatch_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4038;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopAutoMatch_ACK, (RmiID)4038);

		}

		/// <summary>
		/// Layout: ID 4039 and int eRet.
		/// </summary>
		public bool TroopUpdateTroopInfo_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4039;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_ACK, (RmiID)4039);

		}
		
		/// <summary>
		/// Array form of 4039 with one int.
		/// </summary>
		public bool TroopUpdateTroopInfo_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4039;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_ACK, (RmiID)4039);

		}

		/// <summary>
		/// Layout: ID 4040, long nTroopId, then three ints nTroopType, nMinLv, nsMaxLv. The three
		/// ints share one type, so only their order separates them. For example, (id, 2, 10, 30)
		/// sends 4040, id, 2, 10, 30, with 10 in the nMinLv slot and 30 in the nsMaxLv slot;
		/// nothing here checks that min is at most max.
		/// </summary>
		public bool TroopUpdateTroopInfo_NOT(HostID remote, RmiContext rmiContext ,long nTroopId,int nTroopType,int nMinLv,int nsMaxLv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4040;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nTroopId);
			Marshaler.Write(__msg, nTroopType);
			Marshaler.Write(__msg, nMinLv);
			Marshaler.Write(__msg, nsMaxLv);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_NOT, (RmiID)4040);

		}
		
		/// <summary>
		/// Array form of 4040; the long, then the three ints in the same order.
		/// </summary>
		public bool TroopUpdateTroopInfo_NOT(HostID[] remotes, RmiContext rmiContext ,long nTroopId,int nTroopType,int nMinLv,int nsMaxLv)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4040;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nTroopId);
			Marshaler.Write(__msg, nTroopType);
			Marshaler.Write(__msg, nMinLv);
			Marshaler.Write(__msg, nsMaxLv);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_NOT, (RmiID)4040);

		}

		/// <summary>
		/// Layout: ID 4041 and int eRet.
		/// </summary>
		public bool TroopMatchState_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4041;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopMatchState_ACK, (RmiID)4041);

		}
		
		/// <summary>
		/// Array form of 4041 with one int.
		/// </summary>
		public bool TroopMatchState_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4041;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopMatchState_ACK, (RmiID)4041);

		}

		/// <summary>
		/// Layout: ID 4042, bool isMatch, then long TroopId.
		/// </summary>
		public bool TroopMatchState_NOT(HostID remote, RmiContext rmiContext ,bool isMatch,long TroopId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4042;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isMatch);
			Marshaler.Write(__msg, TroopId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopMatchState_NOT, (RmiID)4042);

		}
		
		/// <summary>
		/// Array form of 4042; the flag precedes the troop ID.
		/// </summary>
		public bool TroopMatchState_NOT(HostID[] remotes, RmiContext rmiContext ,bool isMatch,long TroopId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4042;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, isMatch);
			Marshaler.Write(__msg, TroopId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopMatchState_NOT, (RmiID)4042);

		}

		/// <summary>
		/// Layout: ID 4043, event buffer, long troopId, bool Matching, int bossType. The buffer
		/// leads here, before any scalar field.
		/// </summary>
		public bool TroopRequestFight_ACK(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt,long troopId,bool Matching,int bossType)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4043;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, Matching);
			Marshaler.Write(__msg, bossType);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopRequestFight_ACK, (RmiID)4043);

		}
		
		/// <summary>
		/// Array form of 4043; buffer, long, bool, int.
		/// </summary>
		public bool TroopRequestFight_ACK(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt,long troopId,bool Matching,int bossType)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4043;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, Matching);
			Marshaler.Write(__msg, bossType);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRequestFight_ACK, (RmiID)4043);

		}

		/// <summary>
		/// Layout: ID 4044, long TroopId, long AccountId, string msg, bool IsSuccess, int bossType,
		/// bool Matching. bossType and Matching are written in the opposite order to 4043, so the
		/// two layouts cannot share read code.
		/// </summary>
		public bool TroopRequestFight_NOT(HostID remote, RmiContext rmiContext ,long TroopId,long AccountId,string msg,bool IsSuccess,int bossType,bool Matching)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4044;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AccountId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, IsSuccess);
			Marshaler.Write(__msg, bossType);
			Marshaler.Write(__msg, Matching);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopRequestFight_NOT, (RmiID)4044);

		}
		
		/// <summary>
		/// Array form of 4044; all six fields keep the same order.
		/// </summary>
		public bool TroopRequestFight_NOT(HostID[] remotes, RmiContext rmiContext ,long TroopId,long AccountId,string msg,bool IsSuccess,int bossType,bool Matching)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4044;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AccountId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, IsSuccess);
			Marshaler.Write(__msg, bossType);
			Marshaler.Write(__msg, Matching);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRequestFight_NOT, (RmiID)4044);

		}

		/// <summary>
		/// Layout: ID 4045, int eRet, bool canFight, then the jbuffFightState buffer.
		/// </summary>
		public bool TroopStartFight_ACK(HostID remote, RmiContext rmiContext ,int eRet,bool canFight,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4045;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, canFight);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopStartFight_ACK, (RmiID)4045);

		}
		
		/// <summary>
		/// Array form of 4045; int, bool, buffer.
		/// </summary>
		public bool TroopStartFight_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet,bool canFight,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4045;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, canFight);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopStartFight_ACK, (RmiID)4045);

		}

		/// <summary>
		/// Layout: ID 4046, int eRet, long TroopId, string msg, bool canFight, buffer. This is 4045
		/// with the troop ID and text inserted after eRet.
		/// </summary>
		public bool TroopStartFight_NOT(HostID remote, RmiContext rmiContext ,int eRet,long TroopId,string msg,bool canFight,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4046;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, canFight);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopStartFight_NOT, (RmiID)4046);

		}
		
		/// <summary>
		/// Array form of 4046 with the same five fields.
		/// </summary>
		public bool TroopStartFight_NOT(HostID[] remotes, RmiContext rmiContext ,int eRet,long TroopId,string msg,bool canFight,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4046;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, canFight);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopStartFight_NOT, (RmiID)4046);

		}

		/// <summary>
		/// Layout: ID 4047, int eRet, long TroopId, long AgreeAccountId, string msg, buffer. The
		/// two longs are adjacent, so swapping the troop and account arguments compiles but sends
		/// them in each other's slots.
		/// </summary>
		public bool TroopAgreeFight_ACK(HostID remote, RmiContext rmiContext ,int eRet,long TroopId,long AgreeAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4047;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AgreeAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopAgreeFight_ACK, (RmiID)4047);

		}
		
		/// <summary>
		/// Array form of 4047; eRet, two longs, text, buffer.
		/// </summary>
		public bool TroopAgreeFight_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet,long TroopId,long AgreeAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4047;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AgreeAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopAgreeFight_ACK, (RmiID)4047);

		}

		/// <summary>
		/// Layout: ID 4048, the same as 4047 without the leading eRet: long TroopId, long
		/// AgreeAccountId, string msg, buffer.
		/// </summary>
		public bool TroopAgreeFight_NOT(HostID remote, RmiContext rmiContext ,long TroopId,long AgreeAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4048;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AgreeAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopAgreeFight_NOT, (RmiID)4048);

		}
		
		/// <summary>
		/// Array form of 4048 with the four fields in order.
		/// </summary>
		public bool TroopAgreeFight_NOT(HostID[] remotes, RmiContext rmiContext ,long TroopId,long AgreeAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4048;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, AgreeAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopAgreeFight_NOT, (RmiID)4048);

		}

		/// <summary>
		/// Layout: ID 4049, int eRet, long TroopId, long RefuseAccountId, string msg, buffer. This
		/// is the same field layout as 4047, with the second long holding the refusing account.
		/// </summary>
		public bool TroopRefuseFight_ACK(HostID remote, RmiContext rmiContext ,int eRet,long TroopId,long RefuseAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4049;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, RefuseAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopRefuseFight_ACK, (RmiID)4049);

		}
		
		/// <summary>
		/// Array form of 4049; eRet first, buffer last.
		/// </summary>
		public bool TroopRefuseFight_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet,long TroopId,long RefuseAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4049;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, RefuseAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRefuseFight_ACK, (RmiID)4049);

		}

		/// <summary>
		/// Layout: ID 4050, long TroopId, long RefuseAccountId, string msg, buffer, the same layout
		/// as 4048.
		/// </summary>
		public bool TroopRefuseFight_NOT(HostID remote, RmiContext rmiContext ,long TroopId,long RefuseAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4050;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, RefuseAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopRefuseFight_NOT, (RmiID)4050);

		}
		
		/// <summary>
		/// Array form of 4050 with the four fields in order.
		/// </summary>
		public bool TroopRefuseFight_NOT(HostID[] remotes, RmiContext rmiContext ,long TroopId,long RefuseAccountId,string msg,JEvtSys.JEventBuff jbuffFightState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4050;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, TroopId);
			Marshaler.Write(__msg, RefuseAccountId);
			Marshaler.Write(__msg, msg);
			JP2P.JMarshaler.Write(__msg, jbuffFightState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRefuseFight_NOT, (RmiID)4050);

		}

		/// <summary>
		/// Layout: ID 4051 and a single string msg.
		/// </summary>
		public bool TroopApply_NOT(HostID remote, RmiContext rmiContext ,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4051;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_TroopApply_NOT, (RmiID)4051);

		}
		
		/// <summary>
		/// Array form of 4051 with the one string.
		/// </summary>
		public bool TroopApply_NOT(HostID[] remotes, RmiContext rmiContext ,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4051;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_TroopApply_NOT, (RmiID)4051);

		}

		/// <summary>
		/// Layout: ID 4052, long AccountId, bool IsOnline, long TroopId. The flag sits between the
		/// two longs.
		/// </summary>
		public bool PlayerOnOffline_NOT(HostID remote, RmiContext rmiContext ,long AccountId,bool IsOnline,long TroopId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4052;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			Marshaler.Write(__msg, IsOnline);
			Marshaler.Write(__msg, TroopId);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_PlayerOnOffline_NOT, (RmiID)4052);

		}
		
		/// <summary>
		/// Array form of 4052; long, bool, long.
		/// </summary>
		public bool PlayerOnOffline_NOT(HostID[] remotes, RmiContext rmiContext ,long AccountId,bool IsOnline,long TroopId)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4052;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, AccountId);
			Marshaler.Write(__msg, IsOnline);
			Marshaler.Write(__msg, TroopId);
			return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerOnOffline_NOT, (RmiID)4052);

		}

		/// <summary>
		/// Layout: ID 4053 and one event buffer, the same shape as 4013.
		/// </summary>
		public bool GetOnlineGuildUserList_ACK(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4053;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_GetOnlineGuildUserList_ACK, (RmiID)4053);

		}
		
		/// <summary>
		/// Array form of 4053 with the one buffer.
		/// </summary>
		public bool GetOnlineGuildUserList_ACK(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4053;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_GetOnlineGuildUserList_ACK, (RmiID)4053);

		}

		/// <summary>
		/// Layout: ID 4054, long toAccountUid, string roomId, int eRet. The room is identified by a
		/// string here, while troop IDs in this class are sent as longs.
		/// </summary>
		public bool AdventureRoomInvite_ACK(HostID remote, RmiContext rmiContext ,long toAccountUid,string roomId,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4054;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, toAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_ACK, (RmiID)4054);

		}
		
		/// <summary>
		/// Array form of 4054; long, string, int.
		/// </summary>
		public bool AdventureRoomInvite_ACK(HostID[] remotes, RmiContext rmiContext ,long toAccountUid,string roomId,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4054;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, toAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_ACK, (RmiID)4054);

		}

		/// <summary>
		/// Layout: ID 4055, long fromAccountUid, string roomId, string msg. The two strings are
		/// adjacent, so their order matters to a reader.
		/// </summary>
		public bool AdventureRoomInviteNotify_ACK(HostID remote, RmiContext rmiContext ,long fromAccountUid,string roomId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4055;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_AdventureRoomInviteNotify_ACK, (RmiID)4055);

		}
		
		/// <summary>
		/// Array form of 4055; the account ID precedes both strings.
		/// </summary>
		public bool AdventureRoomInviteNotify_ACK(HostID[] remotes, RmiContext rmiContext ,long fromAccountUid,string roomId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4055;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInviteNotify_ACK, (RmiID)4055);

		}

		/// <summary>
		/// Layout: ID 4056, long toAccountUid, string roomId, int eRet, the same layout as 4054.
		/// </summary>
		public bool AdventureRoomInvite_Response_ACK(HostID remote, RmiContext rmiContext ,long toAccountUid,string roomId,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4056;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, toAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_ACK, (RmiID)4056);

		}
		
		/// <summary>
		/// Array form of 4056; long, string, int.
		/// </summary>
		public bool AdventureRoomInvite_Response_ACK(HostID[] remotes, RmiContext rmiContext ,long toAccountUid,string roomId,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4056;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, toAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_ACK, (RmiID)4056);

		}

		/// <summary>
		/// Layout: ID 4057, long fromAccountUid, string roomId, bool accepted, byte funType, int
		/// charLevel, bool isWarring. funType is a byte here, while 4066 sends its funType as an
		/// int.
		/// </summary>
		public bool AdventureRoomInvite_Response_Notify_ACK(HostID remote, RmiContext rmiContext ,long fromAccountUid,string roomId,bool accepted,byte funType,int charLevel,bool isWarring)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4057;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, accepted);
			Marshaler.Write(__msg, funType);
			Marshaler.Write(__msg, charLevel);
			Marshaler.Write(__msg, isWarring);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_Notify_ACK, (RmiID)4057);

		}
		
		/// <summary>
		/// Array form of 4057; the six fields keep this order, including the byte between the bool
		/// and the int.
		/// </summary>
		public bool AdventureRoomInvite_Response_Notify_ACK(HostID[] remotes, RmiContext rmiContext ,long fromAccountUid,string roomId,bool accepted,byte funType,int charLevel,bool isWarring)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4057;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, fromAccountUid);
			Marshaler.Write(__msg, roomId);
			Marshaler.Write(__msg, accepted);
			Marshaler.Write(__msg, funType);
			Marshaler.Write(__msg, charLevel);
			Marshaler.Write(__msg, isWarring);
			return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_Notify_ACK, (RmiID)4057);

		}

		/// <summary>
		/// Layout: ID 4058 and one event buffer.
		/// </summary>
		public bool BloodBrotherRequest_ACK(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4058;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherRequest_ACK, (RmiID)4058);

		}
		
		/// <summary>
		/// Array form of 4058 with the one buffer.
		/// </summary>
		public bool BloodBrotherRequest_ACK(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4058;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRequest_ACK, (RmiID)4058);

		}

		/// <summary>
		/// Layout: ID 4059, long troopId, long accountId, string msg, bool isSuccess.
		/// </summary>
		public bool BloodBrotherRequest_NOT(HostID remote, RmiContext rmiContext ,long troopId,long accountId,string msg,bool isSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4059;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, accountId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, isSuccess);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherRequest_NOT, (RmiID)4059);

		}
		
		/// <summary>
		/// Array form of 4059; two longs, text, flag.
		/// </summary>
		public bool BloodBrotherRequest_NOT(HostID[] remotes, RmiContext rmiContext ,long troopId,long accountId,string msg,bool isSuccess)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4059;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, accountId);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, isSuccess);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRequest_NOT, (RmiID)4059);

		}

		/// <summary>
		/// Layout: ID 4060, int eRet, then bool agreeState.
		/// </summary>
		public bool BloodBrotherAgreeOrRefuse_ACK(HostID remote, RmiContext rmiContext ,int eRet,bool agreeState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4060;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, agreeState);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_ACK, (RmiID)4060);

		}
		
		/// <summary>
		/// Array form of 4060; int before bool.
		/// </summary>
		public bool BloodBrotherAgreeOrRefuse_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet,bool agreeState)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4060;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			Marshaler.Write(__msg, agreeState);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_ACK, (RmiID)4060);

		}

		/// <summary>
		/// Layout: ID 4061, long troopId, long agreeAccountId, bool agreeState, string msg. The
		/// text comes after the flag here, whereas 4059 writes msg before its bool.
		/// </summary>
		public bool BloodBrotherAgreeOrRefuse_NOT(HostID remote, RmiContext rmiContext ,long troopId,long agreeAccountId,bool agreeState,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4061;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, agreeAccountId);
			Marshaler.Write(__msg, agreeState);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_NOT, (RmiID)4061);

		}
		
		/// <summary>
		/// Array form of 4061; two longs, flag, text.
		/// </summary>
		public bool BloodBrotherAgreeOrRefuse_NOT(HostID[] remotes, RmiContext rmiContext ,long troopId,long agreeAccountId,bool agreeState,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4061;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, agreeAccountId);
			Marshaler.Write(__msg, agreeState);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_NOT, (RmiID)4061);

		}

		/// <summary>
		/// Layout: ID 4062 and int eRet.
		/// </summary>
		public bool BloodBrotherRealEnter_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4062;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherRealEnter_ACK, (RmiID)4062);

		}
		
		/// <summary>
		/// Array form of 4062 with one int.
		/// </summary>
		public bool BloodBrotherRealEnter_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4062;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRealEnter_ACK, (RmiID)4062);

		}

		/// <summary>
		/// Layout: ID 4063, long troopId, then string msg.
		/// </summary>
		public bool BloodBrotherRealEnter_NOT(HostID remote, RmiContext rmiContext ,long troopId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4063;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherRealEnter_NOT, (RmiID)4063);

		}
		
		/// <summary>
		/// Array form of 4063; long before string.
		/// </summary>
		public bool BloodBrotherRealEnter_NOT(HostID[] remotes, RmiContext rmiContext ,long troopId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4063;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRealEnter_NOT, (RmiID)4063);

		}

		/// <summary>
		/// Layout: ID 4064, long troopId, string msg, the same as 4063.
		/// </summary>
		public bool BloodBrotherCreateSuc_NOT(HostID remote, RmiContext rmiContext ,long troopId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4064;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherCreateSuc_NOT, (RmiID)4064);

		}
		
		/// <summary>
		/// Array form of 4064; long before string.
		/// </summary>
		public bool BloodBrotherCreateSuc_NOT(HostID[] remotes, RmiContext rmiContext ,long troopId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4064;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, troopId);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherCreateSuc_NOT, (RmiID)4064);

		}

		/// <summary>
		/// Layout: ID 4065, int bloodTeamId, string msg. The leading ID is an int here, not a long
		/// as in 4063 and 4064, so it goes through the int overload.
		/// </summary>
		public bool BloodBrotherDissolveSuc_NOT(HostID remote, RmiContext rmiContext ,int bloodTeamId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4065;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bloodTeamId);
			Marshaler.Write(__msg, msg);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_BloodBrotherDissolveSuc_NOT, (RmiID)4065);

		}
		
		/// <summary>
		/// Array form of 4065; int before string.
		/// </summary>
		public bool BloodBrotherDissolveSuc_NOT(HostID[] remotes, RmiContext rmiContext ,int bloodTeamId,string msg)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4065;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, bloodTeamId);
			Marshaler.Write(__msg, msg);
			return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherDissolveSuc_NOT, (RmiID)4065);

		}

		/// <summary>
		/// Layout: ID 4066, string msg, long fromAccountId, string nickName, int funType, bool
		/// accepted. The two strings are separated by the long, and funType is written as an int.
		/// </summary>
		public bool InviteResponse_NOT(HostID remote, RmiContext rmiContext ,string msg,long fromAccountId,string nickName,int funType,bool accepted)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4066;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, fromAccountId);
			Marshaler.Write(__msg, nickName);
			Marshaler.Write(__msg, funType);
			Marshaler.Write(__msg, accepted);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_InviteResponse_NOT, (RmiID)4066);

		}
		
		/// <summary>
		/// Array form of 4066 with all five fields in order.
		/// </summary>
		public bool InviteResponse_NOT(HostID[] remotes, RmiContext rmiContext ,string msg,long fromAccountId,string nickName,int funType,bool accepted)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4066;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, msg);
			Marshaler.Write(__msg, fromAccountId);
			Marshaler.Write(__msg, nickName);
			Marshaler.Write(__msg, funType);
			Marshaler.Write(__msg, accepted);
			return RmiSend(remotes, rmiContext, __msg, RmiName_InviteResponse_NOT, (RmiID)4066);

		}

		/// <summary>
		/// Layout: ID 4067 and int eRet. This ACK holds the higher ID of its pair, after 4066.
		/// </summary>
		public bool InviteResponse_ACK(HostID remote, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4067;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_InviteResponse_ACK, (RmiID)4067);

		}
		
		/// <summary>
		/// Array form of 4067 with one int.
		/// </summary>
		public bool InviteResponse_ACK(HostID[] remotes, RmiContext rmiContext ,int eRet)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4067;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, eRet);
			return RmiSend(remotes, rmiContext, __msg, RmiName_InviteResponse_ACK, (RmiID)4067);

		}

		/// <summary>
		/// Layout: ID 4068 and one event buffer.
		/// </summary>
		public bool Message_Recv(HostID remote, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4068;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_Message_Recv, (RmiID)4068);

		}
		
		/// <summary>
		/// Array form of 4068 with the one buffer.
		/// </summary>
		public bool Message_Recv(HostID[] remotes, RmiContext rmiContext ,JEvtSys.JEventBuff jEvt)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4068;
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jEvt);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Message_Recv, (RmiID)4068);

		}

		/// <summary>
		/// Layout: ID 4069, long teamId, buffer teamReqStartTime, buffer troopFightStateList, int
		/// bossType, int FightType. The two buffers are written back to back, as are the two ints,
		/// so the argument order is all that separates each pair.
		/// </summary>
		public bool OnGetTroopAllState_ACK(HostID remote, RmiContext rmiContext ,long teamId,JEvtSys.JEventBuff teamReqStartTime,JEvtSys.JEventBuff troopFightStateList,int bossType,int FightType)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4069;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, teamId);
			JP2P.JMarshaler.Write(__msg, teamReqStartTime);
			JP2P.JMarshaler.Write(__msg, troopFightStateList);
			Marshaler.Write(__msg, bossType);
			Marshaler.Write(__msg, FightType);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_OnGetTroopAllState_ACK, (RmiID)4069);

		}
		
		/// <summary>
		/// Array form of 4069; long, two buffers, two ints.
		/// </summary>
		public bool OnGetTroopAllState_ACK(HostID[] remotes, RmiContext rmiContext ,long teamId,JEvtSys.JEventBuff teamReqStartTime,JEvtSys.JEventBuff troopFightStateList,int bossType,int FightType)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4069;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, teamId);
			JP2P.JMarshaler.Write(__msg, teamReqStartTime);
			JP2P.JMarshaler.Write(__msg, troopFightStateList);
			Marshaler.Write(__msg, bossType);
			Marshaler.Write(__msg, FightType);
			return RmiSend(remotes, rmiContext, __msg, RmiName_OnGetTroopAllState_ACK, (RmiID)4069);

		}

		/// <summary>
		/// Layout: ID 4070 and nothing else; the header alone is the whole message.
		/// </summary>
		public bool Notify_TroopMemberLeave(HostID remote, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4070;
			__msg.Write(__rmiID);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_Notify_TroopMemberLeave, (RmiID)4070);

		}
		
		/// <summary>
		/// Array form of 4070, sending the bare header to every host in remotes.
		/// </summary>
		public bool Notify_TroopMemberLeave(HostID[] remotes, RmiContext rmiContext )
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4070;
			__msg.Write(__rmiID);
			return RmiSend(remotes, rmiContext, __msg, RmiName_Notify_TroopMemberLeave, (RmiID)4070);

		}

		/// <summary>
		/// Layout: ID 4071, string content, then int type.
		/// </summary>
		public bool RollingNoticeNotify(HostID remote, RmiContext rmiContext ,string content,int type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4071;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, content);
			Marshaler.Write(__msg, type);
			HostID[] __remotes = new HostID[1];
			__remotes[0] = remote;
			return RmiSend(__remotes, rmiContext, __msg, RmiName_RollingNoticeNotify, (RmiID)4071);

		}
		
		/// <summary>
		/// Array form of 4071; string before int.
		/// </summary>
		public bool RollingNoticeNotify(HostID[] remotes, RmiContext rmiContext ,string content,int type)
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode(); 
			RmiID __rmiID = (RmiID)4071;
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, content);
			Marshaler.Write(__msg, type);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RollingNoticeNotify, (RmiID)4071);

		}

		/// <summary>
		/// Hands back Common.RmiIDList rather than a list built from the IDs 4001 to 4071 used
		/// here, so this class does not check that the two agree.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
		
	}

}
