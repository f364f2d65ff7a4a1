namespace BossS2C
{
	using Nettention.Proud;

	public class Proxy : RmiProxy
	{
	private const string RmiName_BossMatchResult_NOT = "BossMatchResult_NOT";
	private const string RmiName_BossRaidStart_NOT = "BossRaidStart_NOT";
	private const string RmiName_BossPartyLeave_NOT = "BossPartyLeave_NOT";
	private const string RmiName_BossRaidFinish_ACK = "BossRaidFinish_ACK";
	private const string RmiName_BossRaidRevial_ACK = "BossRaidRevial_ACK";
	private const string RmiName_BossRaidRevial_NOT = "BossRaidRevial_NOT";
	private const string RmiName_BossAllLoadingFinish_NOT = "BossAllLoadingFinish_NOT";
	private const string RmiName_BossMatchStart_ACK = "BossMatchStart_ACK";
	private const string RmiName_BossLoadingFinishError_ACK = "BossLoadingFinishError_ACK";
	private const string RmiName_BossRaidAdminHostChange_NOT = "BossRaidAdminHostChange_NOT";
	private const string RmiName_RoomSetTeam_ACK = "RoomSetTeam_ACK";
	private const string RmiName_RoomList_ACK = "RoomList_ACK";
	private const string RmiName_RoomCreate_ACK = "RoomCreate_ACK";
	private const string RmiName_RoomEnter_NOT = "RoomEnter_NOT";
	private const string RmiName_RoomStart_NOT = "RoomStart_NOT";
	private const string RmiName_TeamSwiftMatchStart_ACK = "TeamSwiftMatchStart_ACK";
	private const string RmiName_RoomLeave_NOT = "RoomLeave_NOT";
	private const string RmiName_TeamBattleLeave_NOT = "TeamBattleLeave_NOT";
	private const string RmiName_TeamBattleEnd_ACK = "TeamBattleEnd_ACK";
	private const string RmiName_RoomError = "RoomError";
	private const string RmiName_RoomAllLoadingFinish_NOT = "RoomAllLoadingFinish_NOT";
	private const string RmiName_WantedList_ACK = "WantedList_ACK";
	private const string RmiName_Room_Start_Up_ACK = "Room_Start_Up_ACK";
	private const string RmiName_RoomReadyState_NOT = "RoomReadyState_NOT";
	private const string RmiName_RoomPing_NOT = "RoomPing_NOT";
	private const string RmiName_Room_Kick_NOT = "Room_Kick_NOT";
	private const string RmiName_First = RmiName_BossMatchResult_NOT; // defines first rmi's name. do not edit this.
	
	public bool BossMatchResult_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,int nRoomUID,JEvtSys.JEventBuff jTargetInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10001;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nRoomUID);
		JP2P.JMarshaler.Write(__msg,jTargetInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossMatchResult_NOT,(RmiID)10001);
	}
	
	public bool BossMatchResult_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,int nRoomUID,JEvtSys.JEventBuff jTargetInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10001;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nRoomUID);
		JP2P.JMarshaler.Write(__msg,jTargetInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossMatchResult_NOT,(RmiID)10001);
	}
	
	public bool BossRaidStart_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,short sRaidID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10002;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,sRaidID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossRaidStart_NOT,(RmiID)10002);
	}
	
	public bool BossRaidStart_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,short sRaidID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10002;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,sRaidID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossRaidStart_NOT,(RmiID)10002);
	}
	
	public bool BossPartyLeave_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10003;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossPartyLeave_NOT,(RmiID)10003);
	}
	
	public bool BossPartyLeave_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10003;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossPartyLeave_NOT,(RmiID)10003);
	}
	
	public bool BossRaidFinish_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10004;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossRaidFinish_ACK,(RmiID)10004);
	}
	
	public bool BossRaidFinish_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10004;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossRaidFinish_ACK,(RmiID)10004);
	}
	
	public bool BossRaidRevial_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,int nCurCubic,short sRevivalCnt )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10005;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nCurCubic);
		Nettention.Proud.Marshaler.Write(__msg,sRevivalCnt);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossRaidRevial_ACK,(RmiID)10005);
	}
	
	public bool BossRaidRevial_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,int nCurCubic,short sRevivalCnt )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10005;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nCurCubic);
		Nettention.Proud.Marshaler.Write(__msg,sRevivalCnt);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossRaidRevial_ACK,(RmiID)10005);
	}
	
	public bool BossRaidRevial_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10006;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossRaidRevial_NOT,(RmiID)10006);
	}
	
	public bool BossRaidRevial_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10006;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossRaidRevial_NOT,(RmiID)10006);
	}
	
	public bool BossAllLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10007;
		__msg.Write(__msgID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossAllLoadingFinish_NOT,(RmiID)10007);
	}
	
	public bool BossAllLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10007;
		__msg.Write(__msgID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossAllLoadingFinish_NOT,(RmiID)10007);
	}
	
	public bool BossMatchStart_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10008;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossMatchStart_ACK,(RmiID)10008);
	}
	
	public bool BossMatchStart_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10008;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossMatchStart_ACK,(RmiID)10008);
	}
	
	public bool BossLoadingFinishError_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10009;
		__msg.Write(__msgID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossLoadingFinishError_ACK,(RmiID)10009);
	}
	
	public bool BossLoadingFinishError_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10009;
		__msg.Write(__msgID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossLoadingFinishError_ACK,(RmiID)10009);
	}
	
	public bool BossRaidAdminHostChange_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10010;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_BossRaidAdminHostChange_NOT,(RmiID)10010);
	}
	
	public bool BossRaidAdminHostChange_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10010;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_BossRaidAdminHostChange_NOT,(RmiID)10010);
	}
	
	public bool RoomSetTeam_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10011;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomSetTeam_ACK,(RmiID)10011);
	}
	
	public bool RoomSetTeam_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10011;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomSetTeam_ACK,(RmiID)10011);
	}
	
	public bool RoomList_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10012;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomList_ACK,(RmiID)10012);
	}
	
	public bool RoomList_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10012;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomList_ACK,(RmiID)10012);
	}
	
	public bool RoomCreate_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10013;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,employRoomCnt);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomCreate_ACK,(RmiID)10013);
	}
	
	public bool RoomCreate_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10013;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,employRoomCnt);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomCreate_ACK,(RmiID)10013);
	}
	
	public bool RoomEnter_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,int nRoomUID,JEvtSys.JEventBuff jInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10014;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nRoomUID);
		JP2P.JMarshaler.Write(__msg,jInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomEnter_NOT,(RmiID)10014);
	}
	
	public bool RoomEnter_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,int nRoomUID,JEvtSys.JEventBuff jInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10014;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,nRoomUID);
		JP2P.JMarshaler.Write(__msg,jInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomEnter_NOT,(RmiID)10014);
	}
	
	public bool RoomStart_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,short sDunID,JEvtSys.JEventBuff jInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10015;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,sDunID);
		JP2P.JMarshaler.Write(__msg,jInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomStart_NOT,(RmiID)10015);
	}
	
	public bool RoomStart_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,short sDunID,JEvtSys.JEventBuff jInfo,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10015;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,sDunID);
		JP2P.JMarshaler.Write(__msg,jInfo);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomStart_NOT,(RmiID)10015);
	}
	
	public bool TeamSwiftMatchStart_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , short sDunID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10016;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,sDunID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_TeamSwiftMatchStart_ACK,(RmiID)10016);
	}
	
	public bool TeamSwiftMatchStart_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , short sDunID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10016;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,sDunID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_TeamSwiftMatchStart_ACK,(RmiID)10016);
	}
	
	public bool RoomLeave_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10017;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomLeave_NOT,(RmiID)10017);
	}
	
	public bool RoomLeave_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10017;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomLeave_NOT,(RmiID)10017);
	}
	
	public bool TeamBattleLeave_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10018;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_TeamBattleLeave_NOT,(RmiID)10018);
	}
	
	public bool TeamBattleLeave_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int serverId,long nAccountUID,int nAdminHostID )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10018;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,serverId);
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg,nAdminHostID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_TeamBattleLeave_NOT,(RmiID)10018);
	}
	
	public bool TeamBattleEnd_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int ret,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10019;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_TeamBattleEnd_ACK,(RmiID)10019);
	}
	
	public bool TeamBattleEnd_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int ret,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10019;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_TeamBattleEnd_ACK,(RmiID)10019);
	}
	
	public bool RoomError(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int cmd,int ret )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10020;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,cmd);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomError,(RmiID)10020);
	}
	
	public bool RoomError(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int cmd,int ret )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10020;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,cmd);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomError,(RmiID)10020);
	}
	
	public bool RoomAllLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10021;
		__msg.Write(__msgID);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomAllLoadingFinish_NOT,(RmiID)10021);
	}
	
	public bool RoomAllLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext  )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10021;
		__msg.Write(__msgID);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomAllLoadingFinish_NOT,(RmiID)10021);
	}
	
	public bool WantedList_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10022;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,employRoomCnt);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_WantedList_ACK,(RmiID)10022);
	}
	
	public bool WantedList_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10022;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,nRet);
		Nettention.Proud.Marshaler.Write(__msg,employRoomCnt);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_WantedList_ACK,(RmiID)10022);
	}
	
	public bool Room_Start_Up_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int ret,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10023;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		JP2P.JMarshaler.Write(__msg,jInfo);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_Room_Start_Up_ACK,(RmiID)10023);
	}
	
	public bool Room_Start_Up_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int ret,JEvtSys.JEventBuff jInfo )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10023;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,ret);
		JP2P.JMarshaler.Write(__msg,jInfo);
		return RmiSend(remotes,rmiContext,__msg,RmiName_Room_Start_Up_ACK,(RmiID)10023);
	}
	
	public bool RoomReadyState_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId,int ready )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10024;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		Nettention.Proud.Marshaler.Write(__msg,ready);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomReadyState_NOT,(RmiID)10024);
	}
	
	public bool RoomReadyState_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long accountId,int ready )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10024;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		Nettention.Proud.Marshaler.Write(__msg,ready);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomReadyState_NOT,(RmiID)10024);
	}
	
	public bool RoomPing_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId,int ping )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10025;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		Nettention.Proud.Marshaler.Write(__msg,ping);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_RoomPing_NOT,(RmiID)10025);
	}
	
	public bool RoomPing_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long accountId,int ping )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10025;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		Nettention.Proud.Marshaler.Write(__msg,ping);
		return RmiSend(remotes,rmiContext,__msg,RmiName_RoomPing_NOT,(RmiID)10025);
	}
	
	public bool Room_Kick_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10026;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		HostID[] __sendTo = new HostID[1];
		__sendTo[0] = remote;

		return RmiSend(__sendTo,rmiContext,__msg,RmiName_Room_Kick_NOT,(RmiID)10026);
	}
	
	public bool Room_Kick_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long accountId )
	{
		Message __msg = new Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		RmiID __msgID=(RmiID)10026;
		__msg.Write(__msgID);
		Nettention.Proud.Marshaler.Write(__msg,accountId);
		return RmiSend(remotes,rmiContext,__msg,RmiName_Room_Kick_NOT,(RmiID)10026);
	}
	

	public override RmiID[] GetRmiIDList()
	{
		return Common.RmiIDList;
	}

	}
	
}
