/*
 * Builds client-to-server remote-call messages for boss raids, rooms, team matching, invites and
 * status notices, and hands each one to the inherited RmiSend. Every public method creates a fresh
 * Message and copies the packet mode from core. It writes the numeric ID from Common first, then
 * writes the arguments in a fixed order through Marshaler, or through JP2P.JMarshaler for
 * JEventBuff values. It then passes the message, the matching name constant and the ID to RmiSend
 * and returns its bool unchanged. Each call comes in two overloads, one taking a single HostID
 * that is wrapped in a one-element array and one taking an array of hosts. The class keeps no
 * state of its own and enforces no order between calls.
 */
using Nettention.Proud;
using JEvtSys;

namespace BossC2S
{
	/// <summary>
	/// Inherits RmiSend and the core field from RmiProxy, and every send method here relies on both
	/// of them. Because the write order inside each method defines the message layout, the
	/// receiving side must read the same fields in the same order and with the same types.
	/// </summary>
	public class Proxy : RmiProxy
	{
		/// <summary>
		/// Each name constant is used only as the name argument of RmiSend, paired with the Common
		/// ID of the same name. Renaming one without the other leaves RmiSend with a name and an ID
		/// that no longer match.
		/// </summary>
		const string RmiName_BossMatchStart_REQ = "BossMatchStart_REQ";
		const string RmiName_BossLeave_NOT = "BossLeave_NOT";
		const string RmiName_BossRaidStart_REQ = "BossRaidStart_REQ";
		const string RmiName_BossRaidFinish_REQ = "BossRaidFinish_REQ";
		/// <summary>
		/// The spelling "Revial" is the same in this constant, the method and the Common member it
		/// pairs with, so all three must change together or none of them.
		/// </summary>
		const string RmiName_BossRaidRevial_REQ = "BossRaidRevial_REQ";
		const string RmiName_BossLoadingFinish_NOT = "BossLoadingFinish_NOT";
		const string RmiName_BossRaidDie_NOT = "BossRaidDie_NOT";
		const string RmiName_BossRaidFPS_NOT = "BossRaidFPS_NOT";
		const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
		const string RmiName_RoomSetTeam_REQ = "RoomSetTeam_REQ";
		const string RmiName_RoomList_REQ = "RoomList_REQ";
		const string RmiName_RoomCreate_REQ = "RoomCreate_REQ";
		const string RmiName_RoomInvite_REQ = "RoomInvite_REQ";
		const string RmiName_RoomInviteRefuse_NOT = "RoomInviteRefuse_NOT";
		const string RmiName_TeamSwiftMatchStart_REQ = "TeamSwiftMatchStart_REQ";
		const string RmiName_TeamSwiftMatchCancel_REQ = "TeamSwiftMatchCancel_REQ";
		const string RmiName_RoomEnter_REQ = "RoomEnter_REQ";
		const string RmiName_RoomQuickEnter_REQ = "RoomQuickEnter_REQ";
		const string RmiName_RoomStart_REQ = "RoomStart_REQ";
		const string RmiName_RoomLeave_NOT = "RoomLeave_NOT";
		const string RmiName_RoomKick_NOT = "RoomKick_NOT";
		const string RmiName_TeamBattleLeave_NOT = "TeamBattleLeave_NOT";
		const string RmiName_TeamBattleEnd_REQ = "TeamBattleEnd_REQ";
		const string RmiName_RoomLoadingFinish_NOT = "RoomLoadingFinish_NOT";
		const string RmiName_WantedList_REQ = "WantedList_REQ";
		const string RmiName_AddRoomBot_REQ = "AddRoomBot_REQ";
		const string RmiName_BossStateTick_NOT = "BossStateTick_NOT";
		const string RmiName_RoomReadyState_NOT = "RoomReadyState_NOT";
		const string RmiName_RoomPing_NOT = "RoomPing_NOT";
        const string RmiName_First = "BossMatchStart_REQ";

        /// <summary>
        /// Nothing is assigned here, and in particular core, which every send method reads, is not
        /// set by this constructor.
        /// </summary>
        public Proxy()
		{
			
		}

		/// <summary>
		/// Single-host form of the match-start request. It carries the server, account, auth code,
		/// boss level, nickname title and an event buffer, in that order.
		/// </summary>
		public bool BossMatchStart_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,short sBossLv,string strNickTitle,JEventBuff jBuff )
		{
			// A new Message is built on every call, so successive sends never share or reuse a
			// buffer.
			Message msg_BossMatchStart_REQ = new Message();
			// The mode is read from core at build time, so a change to core's setting applies to
			// the next message built, not to messages already sent.
			msg_BossMatchStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossMatchStart_REQ.Write(Common.BossMatchStart_REQ);
			// This order is the wire layout: int serverId, long nAccountUID, short sAuthCode,
			// short sBossLv, string strNickTitle, then jBuff. If sAuthCode and sBossLv were
			// swapped, the message would still parse as two shorts but with the values exchanged.
			Marshaler.Write(msg_BossMatchStart_REQ,serverId);
			Marshaler.Write(msg_BossMatchStart_REQ,nAccountUID);
			Marshaler.Write(msg_BossMatchStart_REQ,sAuthCode);
			Marshaler.Write(msg_BossMatchStart_REQ,sBossLv);
			Marshaler.Write(msg_BossMatchStart_REQ,strNickTitle);
			// The event buffer goes through JP2P.JMarshaler rather than Marshaler and is always
			// the last field, after every plain value.
			JP2P.JMarshaler.Write(msg_BossMatchStart_REQ,jBuff);

			// Wrapping the single host in a one-element array lets both overloads share the same
			// RmiSend call shape.
			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			// The bool returned is exactly what RmiSend returns. This method adds no result of its
			// own and takes no action when the result is false.
			return RmiSend(remotes,rmiContext,msg_BossMatchStart_REQ, RmiName_BossMatchStart_REQ,Common.BossMatchStart_REQ);
		}

		/// <summary>
		/// The body repeats the single-host overload field for field, so any change to the layout
		/// must be made in both overloads or the two will send different formats under one ID.
		/// </summary>
		public bool BossMatchStart_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,short sBossLv,string strNickTitle,JEventBuff jBuff )
		{
			Message msg_BossMatchStart_REQ = new Message();
			msg_BossMatchStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossMatchStart_REQ.Write(Common.BossMatchStart_REQ);
			Marshaler.Write(msg_BossMatchStart_REQ,serverId);
			Marshaler.Write(msg_BossMatchStart_REQ,nAccountUID);
			Marshaler.Write(msg_BossMatchStart_REQ,sAuthCode);
			Marshaler.Write(msg_BossMatchStart_REQ,sBossLv);
			Marshaler.Write(msg_BossMatchStart_REQ,strNickTitle);
			JP2P.JMarshaler.Write(msg_BossMatchStart_REQ,jBuff);

			// The array is passed on as given, with no check here for null, empty or duplicate
			// hosts, so how those cases behave depends on RmiSend.
			return RmiSend(remotes, rmiContext,msg_BossMatchStart_REQ, RmiName_BossMatchStart_REQ,Common.BossMatchStart_REQ);
		}

		/// <summary>
		/// Carries no arguments, so the message consists only of the Common.BossLeave_NOT ID after
		/// the mode is set.
		/// </summary>
		public bool BossLeave_NOT(HostID remote,RmiContext rmiContext )
		{
			Message msg_BossLeave_NOT = new Message();
			msg_BossLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossLeave_NOT.Write(Common.BossLeave_NOT);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossLeave_NOT, RmiName_BossLeave_NOT,Common.BossLeave_NOT);
		}

		/// <summary>
		/// Sends the same ID-only message to every host in the array.
		/// </summary>
		public bool BossLeave_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_BossLeave_NOT = new Message();
			msg_BossLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossLeave_NOT.Write(Common.BossLeave_NOT);

			return RmiSend(remotes, rmiContext,msg_BossLeave_NOT, RmiName_BossLeave_NOT,Common.BossLeave_NOT);
		}

		/// <summary>
		/// Takes a room identifier and a raid identifier and writes nothing else.
		/// </summary>
		public bool BossRaidStart_REQ(HostID remote,RmiContext rmiContext , int nRoomUID,short sRaidID )
		{
			Message msg_BossRaidStart_REQ = new Message();
			msg_BossRaidStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidStart_REQ.Write(Common.BossRaidStart_REQ);
			// For example, a call with nRoomUID 7 and sRaidID 3 produces the ID, then 7 written as
			// an int, then 3 written as a short. A receiver that reads the second field as an int
			// would misread it.
			Marshaler.Write(msg_BossRaidStart_REQ,nRoomUID);
			Marshaler.Write(msg_BossRaidStart_REQ,sRaidID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossRaidStart_REQ, RmiName_BossRaidStart_REQ,Common.BossRaidStart_REQ);
		}

		public bool BossRaidStart_REQ(HostID[] remotes, RmiContext rmiContext,int nRoomUID,short sRaidID )
		{
			Message msg_BossRaidStart_REQ = new Message();
			msg_BossRaidStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidStart_REQ.Write(Common.BossRaidStart_REQ);
			Marshaler.Write(msg_BossRaidStart_REQ,nRoomUID);
			Marshaler.Write(msg_BossRaidStart_REQ,sRaidID);

			return RmiSend(remotes, rmiContext,msg_BossRaidStart_REQ, RmiName_BossRaidStart_REQ,Common.BossRaidStart_REQ);
		}

		/// <summary>
		/// Identical to the raid-start layout except for a trailing bool, so the receiver reads
		/// int, short and then bool.
		/// </summary>
		public bool BossRaidFinish_REQ(HostID remote,RmiContext rmiContext , int nRoomUID,short sRaidID,bool bSuccess )
		{
			Message msg_BossRaidFinish_REQ = new Message();
			msg_BossRaidFinish_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidFinish_REQ.Write(Common.BossRaidFinish_REQ);
			Marshaler.Write(msg_BossRaidFinish_REQ,nRoomUID);
			Marshaler.Write(msg_BossRaidFinish_REQ,sRaidID);
			// The success flag is last; a receiver that ignores it would still read the first two
			// fields correctly.
			Marshaler.Write(msg_BossRaidFinish_REQ,bSuccess);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossRaidFinish_REQ, RmiName_BossRaidFinish_REQ,Common.BossRaidFinish_REQ);
		}

		public bool BossRaidFinish_REQ(HostID[] remotes, RmiContext rmiContext,int nRoomUID,short sRaidID,bool bSuccess )
		{
			Message msg_BossRaidFinish_REQ = new Message();
			msg_BossRaidFinish_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidFinish_REQ.Write(Common.BossRaidFinish_REQ);
			Marshaler.Write(msg_BossRaidFinish_REQ,nRoomUID);
			Marshaler.Write(msg_BossRaidFinish_REQ,sRaidID);
			Marshaler.Write(msg_BossRaidFinish_REQ,bSuccess);

			return RmiSend(remotes, rmiContext,msg_BossRaidFinish_REQ, RmiName_BossRaidFinish_REQ,Common.BossRaidFinish_REQ);
		}

		/// <summary>
		/// Carries no arguments; only the ID is written.
		/// </summary>
		public bool BossRaidRevial_REQ(HostID remote,RmiContext rmiContext )
		{
			Message msg_BossRaidRevial_REQ = new Message();
			msg_BossRaidRevial_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidRevial_REQ.Write(Common.BossRaidRevial_REQ);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossRaidRevial_REQ, RmiName_BossRaidRevial_REQ,Common.BossRaidRevial_REQ);
		}

		public bool BossRaidRevial_REQ(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_BossRaidRevial_REQ = new Message();
			msg_BossRaidRevial_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidRevial_REQ.Write(Common.BossRaidRevial_REQ);

			return RmiSend(remotes, rmiContext,msg_BossRaidRevial_REQ, RmiName_BossRaidRevial_REQ,Common.BossRaidRevial_REQ);
		}

		/// <summary>
		/// Carries no arguments, like the other notices without parameters in this class.
		/// </summary>
		public bool BossLoadingFinish_NOT(HostID remote,RmiContext rmiContext )
		{
			Message msg_BossLoadingFinish_NOT = new Message();
			msg_BossLoadingFinish_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossLoadingFinish_NOT.Write(Common.BossLoadingFinish_NOT);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossLoadingFinish_NOT, RmiName_BossLoadingFinish_NOT,Common.BossLoadingFinish_NOT);
		}

		public bool BossLoadingFinish_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_BossLoadingFinish_NOT = new Message();
			msg_BossLoadingFinish_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossLoadingFinish_NOT.Write(Common.BossLoadingFinish_NOT);

			return RmiSend(remotes, rmiContext,msg_BossLoadingFinish_NOT, RmiName_BossLoadingFinish_NOT,Common.BossLoadingFinish_NOT);
		}

		/// <summary>
		/// ID-only notice with no payload after the ID.
		/// </summary>
		public bool BossRaidDie_NOT(HostID remote,RmiContext rmiContext )
		{
			Message msg_BossRaidDie_NOT = new Message();
			msg_BossRaidDie_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidDie_NOT.Write(Common.BossRaidDie_NOT);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossRaidDie_NOT, RmiName_BossRaidDie_NOT,Common.BossRaidDie_NOT);
		}

		public bool BossRaidDie_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_BossRaidDie_NOT = new Message();
			msg_BossRaidDie_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidDie_NOT.Write(Common.BossRaidDie_NOT);

			return RmiSend(remotes, rmiContext,msg_BossRaidDie_NOT, RmiName_BossRaidDie_NOT,Common.BossRaidDie_NOT);
		}

		/// <summary>
		/// Carries a single float, so the payload after the ID is exactly one float value.
		/// </summary>
		public bool BossRaidFPS_NOT(HostID remote,RmiContext rmiContext , float fFPS )
		{
			Message msg_BossRaidFPS_NOT = new Message();
			msg_BossRaidFPS_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidFPS_NOT.Write(Common.BossRaidFPS_NOT);
			// The value is written as float, not double or int, and the reader must use the same
			// type.
			Marshaler.Write(msg_BossRaidFPS_NOT,fFPS);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossRaidFPS_NOT, RmiName_BossRaidFPS_NOT,Common.BossRaidFPS_NOT);
		}

		public bool BossRaidFPS_NOT(HostID[] remotes, RmiContext rmiContext,float fFPS )
		{
			Message msg_BossRaidFPS_NOT = new Message();
			msg_BossRaidFPS_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossRaidFPS_NOT.Write(Common.BossRaidFPS_NOT);
			Marshaler.Write(msg_BossRaidFPS_NOT,fFPS);

			return RmiSend(remotes, rmiContext,msg_BossRaidFPS_NOT, RmiName_BossRaidFPS_NOT,Common.BossRaidFPS_NOT);
		}

		/// <summary>
		/// Carries no arguments. How often it is sent is decided by the caller, not by this class.
		/// </summary>
		public bool HeartBeat_NOT(HostID remote,RmiContext rmiContext )
		{
			Message msg_HeartBeat_NOT = new Message();
			msg_HeartBeat_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_HeartBeat_NOT.Write(Common.HeartBeat_NOT);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_HeartBeat_NOT, RmiName_HeartBeat_NOT,Common.HeartBeat_NOT);
		}

		public bool HeartBeat_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_HeartBeat_NOT = new Message();
			msg_HeartBeat_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_HeartBeat_NOT.Write(Common.HeartBeat_NOT);

			return RmiSend(remotes, rmiContext,msg_HeartBeat_NOT, RmiName_HeartBeat_NOT,Common.HeartBeat_NOT);
		}

		/// <summary>
		/// Uses the server, account and auth-code prefix shared by several requests here, followed
		/// directly by the event buffer.
		/// </summary>
		public bool RoomSetTeam_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,JEventBuff jBuff )
		{
			Message msg_RoomSetTeam_REQ = new Message();
			msg_RoomSetTeam_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomSetTeam_REQ.Write(Common.RoomSetTeam_REQ);
			Marshaler.Write(msg_RoomSetTeam_REQ,serverId);
			Marshaler.Write(msg_RoomSetTeam_REQ,nAccountUID);
			Marshaler.Write(msg_RoomSetTeam_REQ,sAuthCode);
			// The buffer follows sAuthCode directly, with no other field in between, unlike the
			// match-start layout.
			JP2P.JMarshaler.Write(msg_RoomSetTeam_REQ,jBuff);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomSetTeam_REQ, RmiName_RoomSetTeam_REQ,Common.RoomSetTeam_REQ);
		}

		public bool RoomSetTeam_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,JEventBuff jBuff )
		{
			Message msg_RoomSetTeam_REQ = new Message();
			msg_RoomSetTeam_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomSetTeam_REQ.Write(Common.RoomSetTeam_REQ);
			Marshaler.Write(msg_RoomSetTeam_REQ,serverId);
			Marshaler.Write(msg_RoomSetTeam_REQ,nAccountUID);
			Marshaler.Write(msg_RoomSetTeam_REQ,sAuthCode);
			JP2P.JMarshaler.Write(msg_RoomSetTeam_REQ,jBuff);

			return RmiSend(remotes, rmiContext,msg_RoomSetTeam_REQ, RmiName_RoomSetTeam_REQ,Common.RoomSetTeam_REQ);
		}

		/// <summary>
		/// The longest plain-value request in this group, with seven plain fields before the event
		/// buffer named jInfo.
		/// </summary>
		public bool RoomList_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,byte rewardType,byte orderType,int pageIndex,int listCount,JEventBuff jInfo )
		{
			Message msg_RoomList_REQ = new Message();
			msg_RoomList_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomList_REQ.Write(Common.RoomList_REQ);
			Marshaler.Write(msg_RoomList_REQ,serverId);
			Marshaler.Write(msg_RoomList_REQ,nAccountUID);
			Marshaler.Write(msg_RoomList_REQ,sAuthCode);
			// rewardType and orderType are single bytes, so values above 255 cannot be passed
			// through these parameters.
			Marshaler.Write(msg_RoomList_REQ,rewardType);
			Marshaler.Write(msg_RoomList_REQ,orderType);
			// pageIndex and listCount are written as given, with no range check here, so zero or
			// negative values reach the wire unchanged.
			Marshaler.Write(msg_RoomList_REQ,pageIndex);
			Marshaler.Write(msg_RoomList_REQ,listCount);
			JP2P.JMarshaler.Write(msg_RoomList_REQ,jInfo);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomList_REQ, RmiName_RoomList_REQ,Common.RoomList_REQ);
		}

		public bool RoomList_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,byte rewardType,byte orderType,int pageIndex,int listCount,JEventBuff jInfo )
		{
			Message msg_RoomList_REQ = new Message();
			msg_RoomList_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomList_REQ.Write(Common.RoomList_REQ);
			Marshaler.Write(msg_RoomList_REQ,serverId);
			Marshaler.Write(msg_RoomList_REQ,nAccountUID);
			Marshaler.Write(msg_RoomList_REQ,sAuthCode);
			Marshaler.Write(msg_RoomList_REQ,rewardType);
			Marshaler.Write(msg_RoomList_REQ,orderType);
			Marshaler.Write(msg_RoomList_REQ,pageIndex);
			Marshaler.Write(msg_RoomList_REQ,listCount);
			JP2P.JMarshaler.Write(msg_RoomList_REQ,jInfo);

			return RmiSend(remotes, rmiContext,msg_RoomList_REQ, RmiName_RoomList_REQ,Common.RoomList_REQ);
		}

		/// <summary>
		/// Nine plain fields are followed by the event buffer, mixing byte, int, string and bool
		/// values.
		/// </summary>
		public bool RoomCreate_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,byte roomType,int wantedId,string roomName,bool locked,int requireWarPower,JEventBuff jInfo )
		{
			Message msg_RoomCreate_REQ = new Message();
			msg_RoomCreate_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomCreate_REQ.Write(Common.RoomCreate_REQ);
			Marshaler.Write(msg_RoomCreate_REQ,serverId);
			Marshaler.Write(msg_RoomCreate_REQ,nAccountUID);
			Marshaler.Write(msg_RoomCreate_REQ,sAuthCode);
			Marshaler.Write(msg_RoomCreate_REQ,roomType);
			Marshaler.Write(msg_RoomCreate_REQ,wantedId);
			// roomName is written as a string between wantedId and the locked flag, so each of its
			// neighbours is read only after the string has been read.
			Marshaler.Write(msg_RoomCreate_REQ,roomName);
			Marshaler.Write(msg_RoomCreate_REQ,locked);
			// requireWarPower is the last plain field, an int written just before jInfo.
			Marshaler.Write(msg_RoomCreate_REQ,requireWarPower);
			JP2P.JMarshaler.Write(msg_RoomCreate_REQ,jInfo);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomCreate_REQ, RmiName_RoomCreate_REQ,Common.RoomCreate_REQ);
		}

		public bool RoomCreate_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,byte roomType,int wantedId,string roomName,bool locked,int requireWarPower,JEventBuff jInfo )
		{
			Message msg_RoomCreate_REQ = new Message();
			msg_RoomCreate_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomCreate_REQ.Write(Common.RoomCreate_REQ);
			Marshaler.Write(msg_RoomCreate_REQ,serverId);
			Marshaler.Write(msg_RoomCreate_REQ,nAccountUID);
			Marshaler.Write(msg_RoomCreate_REQ,sAuthCode);
			Marshaler.Write(msg_RoomCreate_REQ,roomType);
			Marshaler.Write(msg_RoomCreate_REQ,wantedId);
			Marshaler.Write(msg_RoomCreate_REQ,roomName);
			Marshaler.Write(msg_RoomCreate_REQ,locked);
			Marshaler.Write(msg_RoomCreate_REQ,requireWarPower);
			JP2P.JMarshaler.Write(msg_RoomCreate_REQ,jInfo);

			return RmiSend(remotes, rmiContext,msg_RoomCreate_REQ, RmiName_RoomCreate_REQ,Common.RoomCreate_REQ);
		}

		/// <summary>
		/// The room identifier is an int while the invited account is a long, which matches the
		/// account type used by the other requests in this class.
		/// </summary>
		public bool RoomInvite_REQ(HostID remote,RmiContext rmiContext , int nRoomUID,long nInviteAccountUID )
		{
			Message msg_RoomInvite_REQ = new Message();
			msg_RoomInvite_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomInvite_REQ.Write(Common.RoomInvite_REQ);
			Marshaler.Write(msg_RoomInvite_REQ,nRoomUID);
			Marshaler.Write(msg_RoomInvite_REQ,nInviteAccountUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomInvite_REQ, RmiName_RoomInvite_REQ,Common.RoomInvite_REQ);
		}

		public bool RoomInvite_REQ(HostID[] remotes, RmiContext rmiContext,int nRoomUID,long nInviteAccountUID )
		{
			Message msg_RoomInvite_REQ = new Message();
			msg_RoomInvite_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomInvite_REQ.Write(Common.RoomInvite_REQ);
			Marshaler.Write(msg_RoomInvite_REQ,nRoomUID);
			Marshaler.Write(msg_RoomInvite_REQ,nInviteAccountUID);

			return RmiSend(remotes, rmiContext,msg_RoomInvite_REQ, RmiName_RoomInvite_REQ,Common.RoomInvite_REQ);
		}

		/// <summary>
		/// Same layout as the invite request (int room, then long account) but sent under its own
		/// ID and name.
		/// </summary>
		public bool RoomInviteRefuse_NOT(HostID remote,RmiContext rmiContext , int nRoomUID,long nAccountUID )
		{
			Message msg_RoomInviteRefuse_NOT = new Message();
			msg_RoomInviteRefuse_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomInviteRefuse_NOT.Write(Common.RoomInviteRefuse_NOT);
			Marshaler.Write(msg_RoomInviteRefuse_NOT,nRoomUID);
			Marshaler.Write(msg_RoomInviteRefuse_NOT,nAccountUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomInviteRefuse_NOT, RmiName_RoomInviteRefuse_NOT,Common.RoomInviteRefuse_NOT);
		}

		public bool RoomInviteRefuse_NOT(HostID[] remotes, RmiContext rmiContext,int nRoomUID,long nAccountUID )
		{
			Message msg_RoomInviteRefuse_NOT = new Message();
			msg_RoomInviteRefuse_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomInviteRefuse_NOT.Write(Common.RoomInviteRefuse_NOT);
			Marshaler.Write(msg_RoomInviteRefuse_NOT,nRoomUID);
			Marshaler.Write(msg_RoomInviteRefuse_NOT,nAccountUID);

			return RmiSend(remotes, rmiContext,msg_RoomInviteRefuse_NOT, RmiName_RoomInviteRefuse_NOT,Common.RoomInviteRefuse_NOT);
		}

		/// <summary>
		/// Same field types and order as the boss match-start request (int, long, short, short,
		/// string, buffer), but the fourth field is sDunID instead of sBossLv.
		/// </summary>
		public bool TeamSwiftMatchStart_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,short sDunID,string strNickTitle,JEventBuff jBuff )
		{
			Message msg_TeamSwiftMatchStart_REQ = new Message();
			msg_TeamSwiftMatchStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamSwiftMatchStart_REQ.Write(Common.TeamSwiftMatchStart_REQ);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,serverId);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,nAccountUID);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,sAuthCode);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,sDunID);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,strNickTitle);
			JP2P.JMarshaler.Write(msg_TeamSwiftMatchStart_REQ,jBuff);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_TeamSwiftMatchStart_REQ, RmiName_TeamSwiftMatchStart_REQ,Common.TeamSwiftMatchStart_REQ);
		}

		public bool TeamSwiftMatchStart_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,short sDunID,string strNickTitle,JEventBuff jBuff )
		{
			Message msg_TeamSwiftMatchStart_REQ = new Message();
			msg_TeamSwiftMatchStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamSwiftMatchStart_REQ.Write(Common.TeamSwiftMatchStart_REQ);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,serverId);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,nAccountUID);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,sAuthCode);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,sDunID);
			Marshaler.Write(msg_TeamSwiftMatchStart_REQ,strNickTitle);
			JP2P.JMarshaler.Write(msg_TeamSwiftMatchStart_REQ,jBuff);

			return RmiSend(remotes, rmiContext,msg_TeamSwiftMatchStart_REQ, RmiName_TeamSwiftMatchStart_REQ,Common.TeamSwiftMatchStart_REQ);
		}

		/// <summary>
		/// Carries only serverId and nAccountUID. Unlike the start request, it has no auth code and
		/// no buffer.
		/// </summary>
		public bool TeamSwiftMatchCancel_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID )
		{
			Message msg_TeamSwiftMatchCancel_REQ = new Message();
			msg_TeamSwiftMatchCancel_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamSwiftMatchCancel_REQ.Write(Common.TeamSwiftMatchCancel_REQ);
			Marshaler.Write(msg_TeamSwiftMatchCancel_REQ,serverId);
			Marshaler.Write(msg_TeamSwiftMatchCancel_REQ,nAccountUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_TeamSwiftMatchCancel_REQ, RmiName_TeamSwiftMatchCancel_REQ,Common.TeamSwiftMatchCancel_REQ);
		}

		public bool TeamSwiftMatchCancel_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID )
		{
			Message msg_TeamSwiftMatchCancel_REQ = new Message();
			msg_TeamSwiftMatchCancel_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamSwiftMatchCancel_REQ.Write(Common.TeamSwiftMatchCancel_REQ);
			Marshaler.Write(msg_TeamSwiftMatchCancel_REQ,serverId);
			Marshaler.Write(msg_TeamSwiftMatchCancel_REQ,nAccountUID);

			return RmiSend(remotes, rmiContext,msg_TeamSwiftMatchCancel_REQ, RmiName_TeamSwiftMatchCancel_REQ,Common.TeamSwiftMatchCancel_REQ);
		}

		/// <summary>
		/// Extends the swift-match-start layout by inserting the int nRoomUID after strNickTitle
		/// and before the buffer.
		/// </summary>
		public bool RoomEnter_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,short sDunID,string strNickTitle,int nRoomUID,JEventBuff jBuff )
		{
			Message msg_RoomEnter_REQ = new Message();
			msg_RoomEnter_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomEnter_REQ.Write(Common.RoomEnter_REQ);
			Marshaler.Write(msg_RoomEnter_REQ,serverId);
			Marshaler.Write(msg_RoomEnter_REQ,nAccountUID);
			Marshaler.Write(msg_RoomEnter_REQ,sAuthCode);
			Marshaler.Write(msg_RoomEnter_REQ,sDunID);
			Marshaler.Write(msg_RoomEnter_REQ,strNickTitle);
			// Because nRoomUID comes after the string, the reader must finish reading strNickTitle
			// before it can reach the room identifier.
			Marshaler.Write(msg_RoomEnter_REQ,nRoomUID);
			JP2P.JMarshaler.Write(msg_RoomEnter_REQ,jBuff);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomEnter_REQ, RmiName_RoomEnter_REQ,Common.RoomEnter_REQ);
		}

		public bool RoomEnter_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,short sDunID,string strNickTitle,int nRoomUID,JEventBuff jBuff )
		{
			Message msg_RoomEnter_REQ = new Message();
			msg_RoomEnter_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomEnter_REQ.Write(Common.RoomEnter_REQ);
			Marshaler.Write(msg_RoomEnter_REQ,serverId);
			Marshaler.Write(msg_RoomEnter_REQ,nAccountUID);
			Marshaler.Write(msg_RoomEnter_REQ,sAuthCode);
			Marshaler.Write(msg_RoomEnter_REQ,sDunID);
			Marshaler.Write(msg_RoomEnter_REQ,strNickTitle);
			Marshaler.Write(msg_RoomEnter_REQ,nRoomUID);
			JP2P.JMarshaler.Write(msg_RoomEnter_REQ,jBuff);

			return RmiSend(remotes, rmiContext,msg_RoomEnter_REQ, RmiName_RoomEnter_REQ,Common.RoomEnter_REQ);
		}

		/// <summary>
		/// Uses the shared server, account and auth-code prefix plus one byte rewardType, then the
		/// buffer.
		/// </summary>
		public bool RoomQuickEnter_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,byte rewardType,JEventBuff jBuff )
		{
			Message msg_RoomQuickEnter_REQ = new Message();
			msg_RoomQuickEnter_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomQuickEnter_REQ.Write(Common.RoomQuickEnter_REQ);
			Marshaler.Write(msg_RoomQuickEnter_REQ,serverId);
			Marshaler.Write(msg_RoomQuickEnter_REQ,nAccountUID);
			Marshaler.Write(msg_RoomQuickEnter_REQ,sAuthCode);
			Marshaler.Write(msg_RoomQuickEnter_REQ,rewardType);
			JP2P.JMarshaler.Write(msg_RoomQuickEnter_REQ,jBuff);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomQuickEnter_REQ, RmiName_RoomQuickEnter_REQ,Common.RoomQuickEnter_REQ);
		}

		public bool RoomQuickEnter_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,byte rewardType,JEventBuff jBuff )
		{
			Message msg_RoomQuickEnter_REQ = new Message();
			msg_RoomQuickEnter_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomQuickEnter_REQ.Write(Common.RoomQuickEnter_REQ);
			Marshaler.Write(msg_RoomQuickEnter_REQ,serverId);
			Marshaler.Write(msg_RoomQuickEnter_REQ,nAccountUID);
			Marshaler.Write(msg_RoomQuickEnter_REQ,sAuthCode);
			Marshaler.Write(msg_RoomQuickEnter_REQ,rewardType);
			JP2P.JMarshaler.Write(msg_RoomQuickEnter_REQ,jBuff);

			return RmiSend(remotes, rmiContext,msg_RoomQuickEnter_REQ, RmiName_RoomQuickEnter_REQ,Common.RoomQuickEnter_REQ);
		}

		/// <summary>
		/// Takes an int room identifier and a short dungeon identifier, in that order.
		/// </summary>
		public bool RoomStart_REQ(HostID remote,RmiContext rmiContext , int nRoomUID,short sDunID )
		{
			Message msg_RoomStart_REQ = new Message();
			msg_RoomStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomStart_REQ.Write(Common.RoomStart_REQ);
			Marshaler.Write(msg_RoomStart_REQ,nRoomUID);
			Marshaler.Write(msg_RoomStart_REQ,sDunID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomStart_REQ, RmiName_RoomStart_REQ,Common.RoomStart_REQ);
		}

		public bool RoomStart_REQ(HostID[] remotes, RmiContext rmiContext,int nRoomUID,short sDunID )
		{
			Message msg_RoomStart_REQ = new Message();
			msg_RoomStart_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomStart_REQ.Write(Common.RoomStart_REQ);
			Marshaler.Write(msg_RoomStart_REQ,nRoomUID);
			Marshaler.Write(msg_RoomStart_REQ,sDunID);

			return RmiSend(remotes, rmiContext,msg_RoomStart_REQ, RmiName_RoomStart_REQ,Common.RoomStart_REQ);
		}

		/// <summary>
		/// Carries only the int room identifier.
		/// </summary>
		public bool RoomLeave_NOT(HostID remote,RmiContext rmiContext , int nRoomUID )
		{
			Message msg_RoomLeave_NOT = new Message();
			msg_RoomLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomLeave_NOT.Write(Common.RoomLeave_NOT);
			Marshaler.Write(msg_RoomLeave_NOT,nRoomUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomLeave_NOT, RmiName_RoomLeave_NOT,Common.RoomLeave_NOT);
		}

		public bool RoomLeave_NOT(HostID[] remotes, RmiContext rmiContext,int nRoomUID )
		{
			Message msg_RoomLeave_NOT = new Message();
			msg_RoomLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomLeave_NOT.Write(Common.RoomLeave_NOT);
			Marshaler.Write(msg_RoomLeave_NOT,nRoomUID);

			return RmiSend(remotes, rmiContext,msg_RoomLeave_NOT, RmiName_RoomLeave_NOT,Common.RoomLeave_NOT);
		}

		/// <summary>
		/// Carries the room identifier and the long identifier of the kicked account, so a single
		/// notice names exactly one account.
		/// </summary>
		public bool RoomKick_NOT(HostID remote,RmiContext rmiContext , int nRoomUID,long nKickedAccountID )
		{
			Message msg_RoomKick_NOT = new Message();
			msg_RoomKick_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomKick_NOT.Write(Common.RoomKick_NOT);
			Marshaler.Write(msg_RoomKick_NOT,nRoomUID);
			Marshaler.Write(msg_RoomKick_NOT,nKickedAccountID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomKick_NOT, RmiName_RoomKick_NOT,Common.RoomKick_NOT);
		}

		public bool RoomKick_NOT(HostID[] remotes, RmiContext rmiContext,int nRoomUID,long nKickedAccountID )
		{
			Message msg_RoomKick_NOT = new Message();
			msg_RoomKick_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomKick_NOT.Write(Common.RoomKick_NOT);
			Marshaler.Write(msg_RoomKick_NOT,nRoomUID);
			Marshaler.Write(msg_RoomKick_NOT,nKickedAccountID);

			return RmiSend(remotes, rmiContext,msg_RoomKick_NOT, RmiName_RoomKick_NOT,Common.RoomKick_NOT);
		}

		/// <summary>
		/// Same single-int payload as the room-leave notice, under a different ID.
		/// </summary>
		public bool TeamBattleLeave_NOT(HostID remote,RmiContext rmiContext , int nRoomUID )
		{
			Message msg_TeamBattleLeave_NOT = new Message();
			msg_TeamBattleLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamBattleLeave_NOT.Write(Common.TeamBattleLeave_NOT);
			Marshaler.Write(msg_TeamBattleLeave_NOT,nRoomUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_TeamBattleLeave_NOT, RmiName_TeamBattleLeave_NOT,Common.TeamBattleLeave_NOT);
		}

		public bool TeamBattleLeave_NOT(HostID[] remotes, RmiContext rmiContext,int nRoomUID )
		{
			Message msg_TeamBattleLeave_NOT = new Message();
			msg_TeamBattleLeave_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamBattleLeave_NOT.Write(Common.TeamBattleLeave_NOT);
			Marshaler.Write(msg_TeamBattleLeave_NOT,nRoomUID);

			return RmiSend(remotes, rmiContext,msg_TeamBattleLeave_NOT, RmiName_TeamBattleLeave_NOT,Common.TeamBattleLeave_NOT);
		}

		/// <summary>
		/// Starts with a bool rather than an identifier and names no room or account; only success,
		/// star and times are written.
		/// </summary>
		public bool TeamBattleEnd_REQ(HostID remote,RmiContext rmiContext , bool success,int star,int times )
		{
			Message msg_TeamBattleEnd_REQ = new Message();
			msg_TeamBattleEnd_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamBattleEnd_REQ.Write(Common.TeamBattleEnd_REQ);
			// The order is bool success, int star, int times, and reading star and times in the
			// wrong order would silently swap them.
			Marshaler.Write(msg_TeamBattleEnd_REQ,success);
			Marshaler.Write(msg_TeamBattleEnd_REQ,star);
			Marshaler.Write(msg_TeamBattleEnd_REQ,times);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_TeamBattleEnd_REQ, RmiName_TeamBattleEnd_REQ,Common.TeamBattleEnd_REQ);
		}

		public bool TeamBattleEnd_REQ(HostID[] remotes, RmiContext rmiContext,bool success,int star,int times )
		{
			Message msg_TeamBattleEnd_REQ = new Message();
			msg_TeamBattleEnd_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_TeamBattleEnd_REQ.Write(Common.TeamBattleEnd_REQ);
			Marshaler.Write(msg_TeamBattleEnd_REQ,success);
			Marshaler.Write(msg_TeamBattleEnd_REQ,star);
			Marshaler.Write(msg_TeamBattleEnd_REQ,times);

			return RmiSend(remotes, rmiContext,msg_TeamBattleEnd_REQ, RmiName_TeamBattleEnd_REQ,Common.TeamBattleEnd_REQ);
		}

		/// <summary>
		/// ID-only notice with no payload after the ID.
		/// </summary>
		public bool RoomLoadingFinish_NOT(HostID remote,RmiContext rmiContext )
		{
			Message msg_RoomLoadingFinish_NOT = new Message();
			msg_RoomLoadingFinish_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomLoadingFinish_NOT.Write(Common.RoomLoadingFinish_NOT);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomLoadingFinish_NOT, RmiName_RoomLoadingFinish_NOT,Common.RoomLoadingFinish_NOT);
		}

		public bool RoomLoadingFinish_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Message msg_RoomLoadingFinish_NOT = new Message();
			msg_RoomLoadingFinish_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomLoadingFinish_NOT.Write(Common.RoomLoadingFinish_NOT);

			return RmiSend(remotes, rmiContext,msg_RoomLoadingFinish_NOT, RmiName_RoomLoadingFinish_NOT,Common.RoomLoadingFinish_NOT);
		}

		/// <summary>
		/// Same shape as the team-set request, with the buffer parameter named jInfo.
		/// </summary>
		public bool WantedList_REQ(HostID remote,RmiContext rmiContext , int serverId,long nAccountUID,short sAuthCode,JEventBuff jInfo )
		{
			Message msg_WantedList_REQ = new Message();
			msg_WantedList_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_WantedList_REQ.Write(Common.WantedList_REQ);
			Marshaler.Write(msg_WantedList_REQ,serverId);
			Marshaler.Write(msg_WantedList_REQ,nAccountUID);
			Marshaler.Write(msg_WantedList_REQ,sAuthCode);
			JP2P.JMarshaler.Write(msg_WantedList_REQ,jInfo);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_WantedList_REQ, RmiName_WantedList_REQ,Common.WantedList_REQ);
		}

		public bool WantedList_REQ(HostID[] remotes, RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,JEventBuff jInfo )
		{
			Message msg_WantedList_REQ = new Message();
			msg_WantedList_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_WantedList_REQ.Write(Common.WantedList_REQ);
			Marshaler.Write(msg_WantedList_REQ,serverId);
			Marshaler.Write(msg_WantedList_REQ,nAccountUID);
			Marshaler.Write(msg_WantedList_REQ,sAuthCode);
			JP2P.JMarshaler.Write(msg_WantedList_REQ,jInfo);

			return RmiSend(remotes, rmiContext,msg_WantedList_REQ, RmiName_WantedList_REQ,Common.WantedList_REQ);
		}

		/// <summary>
		/// Carries a single int, named roomId here where other methods use nRoomUID.
		/// </summary>
		public bool AddRoomBot_REQ(HostID remote,RmiContext rmiContext , int roomId )
		{
			Message msg_AddRoomBot_REQ = new Message();
			msg_AddRoomBot_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_AddRoomBot_REQ.Write(Common.AddRoomBot_REQ);
			Marshaler.Write(msg_AddRoomBot_REQ,roomId);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_AddRoomBot_REQ, RmiName_AddRoomBot_REQ,Common.AddRoomBot_REQ);
		}

		public bool AddRoomBot_REQ(HostID[] remotes, RmiContext rmiContext,int roomId )
		{
			Message msg_AddRoomBot_REQ = new Message();
			msg_AddRoomBot_REQ.SimplePacketMode = core.IsSimplePacketMode();
			msg_AddRoomBot_REQ.Write(Common.AddRoomBot_REQ);
			Marshaler.Write(msg_AddRoomBot_REQ,roomId);

			return RmiSend(remotes, rmiContext,msg_AddRoomBot_REQ, RmiName_AddRoomBot_REQ,Common.AddRoomBot_REQ);
		}

		/// <summary>
		/// Carries one short tickUID, so only values that fit in a short can be sent.
		/// </summary>
		public bool BossStateTick_NOT(HostID remote,RmiContext rmiContext , short tickUID )
		{
			Message msg_BossStateTick_NOT = new Message();
			msg_BossStateTick_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossStateTick_NOT.Write(Common.BossStateTick_NOT);
			Marshaler.Write(msg_BossStateTick_NOT,tickUID);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_BossStateTick_NOT, RmiName_BossStateTick_NOT,Common.BossStateTick_NOT);
		}

		public bool BossStateTick_NOT(HostID[] remotes, RmiContext rmiContext,short tickUID )
		{
			Message msg_BossStateTick_NOT = new Message();
			msg_BossStateTick_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_BossStateTick_NOT.Write(Common.BossStateTick_NOT);
			Marshaler.Write(msg_BossStateTick_NOT,tickUID);

			return RmiSend(remotes, rmiContext,msg_BossStateTick_NOT, RmiName_BossStateTick_NOT,Common.BossStateTick_NOT);
		}

		/// <summary>
		/// The ready value is written as an int, not a bool, so any int value passes through
		/// unchanged.
		/// </summary>
		public bool RoomReadyState_NOT(HostID remote, RmiContext rmiContext,long accountId,int ready )
		{
			Message msg_RoomReadyState_NOT = new Message();
			msg_RoomReadyState_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomReadyState_NOT.Write(Common.RoomReadyState_NOT);
			Marshaler.Write(msg_RoomReadyState_NOT,accountId);
			Marshaler.Write(msg_RoomReadyState_NOT,ready);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomReadyState_NOT, RmiName_RoomReadyState_NOT,Common.RoomReadyState_NOT);
		}

		public bool RoomReadyState_NOT(HostID[] remotes, RmiContext rmiContext,long accountId,int ready )
		{
			Message msg_RoomReadyState_NOT = new Message();
			msg_RoomReadyState_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomReadyState_NOT.Write(Common.RoomReadyState_NOT);
			Marshaler.Write(msg_RoomReadyState_NOT,accountId);
			Marshaler.Write(msg_RoomReadyState_NOT,ready);

			return RmiSend(remotes, rmiContext,msg_RoomReadyState_NOT, RmiName_RoomReadyState_NOT,Common.RoomReadyState_NOT);
		}

		/// <summary>
		/// accountId is a long and ping an int, written in that order; the value is not checked or
		/// scaled here.
		/// </summary>
		public bool RoomPing_NOT(HostID remote, RmiContext rmiContext,long accountId,int ping )
		{
			Message msg_RoomPing_NOT = new Message();
			msg_RoomPing_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomPing_NOT.Write(Common.RoomPing_NOT);
			Marshaler.Write(msg_RoomPing_NOT,accountId);
			Marshaler.Write(msg_RoomPing_NOT,ping);

			HostID [] remotes = new HostID[1];
			remotes[0] = remote;
			return RmiSend(remotes,rmiContext,msg_RoomPing_NOT, RmiName_RoomPing_NOT,Common.RoomPing_NOT);
		}

		public bool RoomPing_NOT(HostID[] remotes, RmiContext rmiContext,long accountId,int ping )
		{
			Message msg_RoomPing_NOT = new Message();
			msg_RoomPing_NOT.SimplePacketMode = core.IsSimplePacketMode();
			msg_RoomPing_NOT.Write(Common.RoomPing_NOT);
			Marshaler.Write(msg_RoomPing_NOT,accountId);
			Marshaler.Write(msg_RoomPing_NOT,ping);

			return RmiSend(remotes, rmiContext,msg_RoomPing_NOT, RmiName_RoomPing_NOT,Common.RoomPing_NOT);
		}

		/// <summary>
		/// Supplies the shared ID table from Common rather than a list built in this class, so
		/// adding a message needs a matching entry there.
		/// </summary>
		public override RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
