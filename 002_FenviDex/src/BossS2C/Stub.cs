/*
 * Receives a fixed set of 26 remote calls over ProudNet and hands each one to a handler delegate
 * that the program can replace. ProcessReceivedMessage reads an RmiID from the incoming message. A
 * switch on the IDs 10001 to 10026 then builds an RmiContext, reads that call's arguments in a
 * fixed order and invokes the matching public delegate field. Around the handler call it can build
 * a comma-separated argument string for NotifyCallFromStub and, when stub profiling is on, report
 * before and after summaries with the elapsed milliseconds. Every delegate starts as a placeholder
 * that returns false, which only logs a not-implemented warning, so the program assigns real
 * handlers before messages arrive; an unknown ID leaves the message's read position unchanged and
 * returns false.
 */
namespace BossS2C {

using System;

/// <summary>
/// Derives from the ProudNet RmiStub base, which supplies core, the enableNotifyCallFromStub and
/// enableStubProfiling flags, NotifyCallFromStub and ShowUnknownHostIDWarning used below. Each of
/// the 26 calls has four matching pieces here: a name constant, a delegate type, a delegate field
/// and a switch case. Adding or changing a call means keeping all four consistent with each other
/// and with the sender's argument order.
/// </summary>
public class Stub : Nettention.Proud.RmiStub
{
 
	/// <summary>
	/// Each constant's value is the call's name spelled exactly as its identifier suffix. The
	/// dispatcher passes it to core.PostCheckReadMessage, NotifyCallFromStub, both profiling
	/// summaries and the not-implemented warning, so changing a value changes what all of those
	/// report for that call.
	/// </summary>
	const string RmiName_BossMatchResult_NOT = "BossMatchResult_NOT";
	const string RmiName_BossRaidStart_NOT = "BossRaidStart_NOT";
	const string RmiName_BossPartyLeave_NOT = "BossPartyLeave_NOT";
	const string RmiName_BossRaidFinish_ACK = "BossRaidFinish_ACK";
	const string RmiName_BossRaidRevial_ACK = "BossRaidRevial_ACK";
	const string RmiName_BossRaidRevial_NOT = "BossRaidRevial_NOT";
	const string RmiName_BossAllLoadingFinish_NOT = "BossAllLoadingFinish_NOT";
	const string RmiName_BossMatchStart_ACK = "BossMatchStart_ACK";
	const string RmiName_BossLoadingFinishError_ACK = "BossLoadingFinishError_ACK";
	const string RmiName_BossRaidAdminHostChange_NOT = "BossRaidAdminHostChange_NOT";
	const string RmiName_RoomSetTeam_ACK = "RoomSetTeam_ACK";
	const string RmiName_RoomList_ACK = "RoomList_ACK";
	const string RmiName_RoomCreate_ACK = "RoomCreate_ACK";
	const string RmiName_RoomEnter_NOT = "RoomEnter_NOT";
	const string RmiName_RoomStart_NOT = "RoomStart_NOT";
	const string RmiName_TeamSwiftMatchStart_ACK = "TeamSwiftMatchStart_ACK";
	const string RmiName_RoomLeave_NOT = "RoomLeave_NOT";
	const string RmiName_TeamBattleLeave_NOT = "TeamBattleLeave_NOT";
	const string RmiName_TeamBattleEnd_ACK = "TeamBattleEnd_ACK";
	const string RmiName_RoomError = "RoomError";
	const string RmiName_RoomAllLoadingFinish_NOT = "RoomAllLoadingFinish_NOT";
	const string RmiName_WantedList_ACK = "WantedList_ACK";
	const string RmiName_Room_Start_Up_ACK = "Room_Start_Up_ACK";
	const string RmiName_RoomReadyState_NOT = "RoomReadyState_NOT";
	const string RmiName_RoomPing_NOT = "RoomPing_NOT";
	const string RmiName_Room_Kick_NOT = "Room_Kick_NOT";
	
	/// <summary>
	/// Aliases the first name in the list, so it holds the same string as
	/// RmiName_BossMatchResult_NOT.
	/// </summary>
	const string RmiName_First = RmiName_BossMatchResult_NOT;

	
	/// <summary>
	/// Profiling hook run after a handler returns, receiving the call's ID, name, sender, host tag
	/// and elapsed milliseconds. The default lambda does nothing. The dispatcher calls it only
	/// while enableStubProfiling is set, so a handler assigned here has no effect until profiling
	/// is turned on. If it is set to null, every profiled call throws NullReferenceException after
	/// the handler has already run.
	/// </summary>
	public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation
		= new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate( (Nettention.Proud.AfterRmiSummary summary) => { return; } );
	
	/// <summary>
	/// Profiling hook run just before a handler is invoked, with the call's ID, name, sender and
	/// host tag but no timing. Like the after hook, it defaults to a no-op and is called only when
	/// enableStubProfiling is true; a null value would throw before the handler runs and so skip
	/// the handler.
	/// </summary>
	public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation
		= new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate( (Nettention.Proud.BeforeRmiSummary summary) => { return; } );
		
	
	/// <summary>
	/// Handler signature for ID 10001. The sender and its RmiContext come first, then the four
	/// values in the order they are read from the message. A return of true tells the dispatcher
	/// the call was handled; false makes it log a not-implemented warning, though the message still
	/// counts as consumed.
	/// </summary>
	public delegate bool BossMatchResult_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nRoomUID,JEvtSys.JEventBuff jTargetInfo,int nAdminHostID);
	/// <summary>
	/// Public and reassignable, so the program installs its own handler by assigning this field.
	/// Until it is replaced, every BossMatchResult_NOT message reaches the anonymous default below
	/// and triggers core.ShowNotImplementedRmiWarning.
	/// </summary>
	public BossMatchResult_NOTDelegate BossMatchResult_NOT
	= new BossMatchResult_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nRoomUID,JEvtSys.JEventBuff jTargetInfo,int nAdminHostID)
{
// Returning false is how the placeholder marks the call as unhandled; every default delegate in
// this class uses the same body.
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10002: an int result and a short, in that order. The short must stay a
	/// short here, in the read below and on the sender's side, or the arguments stop lining up.
	/// </summary>
	public delegate bool BossRaidStart_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,short sRaidID);
	public BossRaidStart_NOTDelegate BossRaidStart_NOT
	= new BossRaidStart_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,short sRaidID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10003: a 32-bit serverId, a 64-bit account UID and a 32-bit admin host ID.
	/// IDs 10017 and 10018 use the same three-value layout.
	/// </summary>
	public delegate bool BossPartyLeave_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID);
	public BossPartyLeave_NOTDelegate BossPartyLeave_NOT
	= new BossPartyLeave_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10004: an int result and an event buffer, which is read with the JP2P
	/// marshaler rather than the ProudNet one.
	/// </summary>
	public delegate bool BossRaidFinish_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo);
	public BossRaidFinish_ACKDelegate BossRaidFinish_ACK
	= new BossRaidFinish_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10005: two ints followed by a short revival count, read in exactly this
	/// order.
	/// </summary>
	public delegate bool BossRaidRevial_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nCurCubic,short sRevivalCnt);
	public BossRaidRevial_ACKDelegate BossRaidRevial_ACK
	= new BossRaidRevial_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nCurCubic,short sRevivalCnt)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10006: the same serverId and 64-bit account UID as ID 10003, without the
	/// trailing admin host ID.
	/// </summary>
	public delegate bool BossRaidRevial_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID);
	public BossRaidRevial_NOTDelegate BossRaidRevial_NOT
	= new BossRaidRevial_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10007, which carries no arguments; the handler only learns who sent it and
	/// how, through remote and rmiContext.
	/// </summary>
	public delegate bool BossAllLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
	public BossAllLoadingFinish_NOTDelegate BossAllLoadingFinish_NOT
	= new BossAllLoadingFinish_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10008: a single int result.
	/// </summary>
	public delegate bool BossMatchStart_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet);
	public BossMatchStart_ACKDelegate BossMatchStart_ACK
	= new BossMatchStart_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10009, which, like 10007, has no payload beyond the RMI ID.
	/// </summary>
	public delegate bool BossLoadingFinishError_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
	public BossLoadingFinishError_ACKDelegate BossLoadingFinishError_ACK
	= new BossLoadingFinishError_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10010: a single int naming the new admin host ID.
	/// </summary>
	public delegate bool BossRaidAdminHostChange_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nAdminHostID);
	public BossRaidAdminHostChange_NOTDelegate BossRaidAdminHostChange_NOT
	= new BossRaidAdminHostChange_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10011: an int result and an event buffer, the same layout as IDs 10004 and
	/// 10012.
	/// </summary>
	public delegate bool RoomSetTeam_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo);
	public RoomSetTeam_ACKDelegate RoomSetTeam_ACK
	= new RoomSetTeam_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10012: an int result and an event buffer.
	/// </summary>
	public delegate bool RoomList_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo);
	public RoomList_ACKDelegate RoomList_ACK
	= new RoomList_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10013: an int result, an int employRoomCnt and an event buffer; ID 10022
	/// uses the same layout.
	/// </summary>
	public delegate bool RoomCreate_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo);
	public RoomCreate_ACKDelegate RoomCreate_ACK
	= new RoomCreate_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10014: an int result, an int room UID, an event buffer and an int admin
	/// host ID, the same order as ID 10001.
	/// </summary>
	public delegate bool RoomEnter_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nRoomUID,JEvtSys.JEventBuff jInfo,int nAdminHostID);
	public RoomEnter_NOTDelegate RoomEnter_NOT
	= new RoomEnter_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int nRoomUID,JEvtSys.JEventBuff jInfo,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10015: like ID 10014, but the second value is a short sDunID instead of an
	/// int room UID.
	/// </summary>
	public delegate bool RoomStart_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,short sDunID,JEvtSys.JEventBuff jInfo,int nAdminHostID);
	public RoomStart_NOTDelegate RoomStart_NOT
	= new RoomStart_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,short sDunID,JEvtSys.JEventBuff jInfo,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10016: a single short sDunID and no result code.
	/// </summary>
	public delegate bool TeamSwiftMatchStart_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,short sDunID);
	public TeamSwiftMatchStart_ACKDelegate TeamSwiftMatchStart_ACK
	= new TeamSwiftMatchStart_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,short sDunID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10017: serverId, a 64-bit account UID and the admin host ID.
	/// </summary>
	public delegate bool RoomLeave_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID);
	public RoomLeave_NOTDelegate RoomLeave_NOT
	= new RoomLeave_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10018: identical in layout to ID 10017.
	/// </summary>
	public delegate bool TeamBattleLeave_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID);
	public TeamBattleLeave_NOTDelegate TeamBattleLeave_NOT
	= new TeamBattleLeave_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,Int64 nAccountUID,int nAdminHostID)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10019: an int named ret and an event buffer. The case body has to use a
	/// different name for the handler's bool result because ret is already taken there.
	/// </summary>
	public delegate bool TeamBattleEnd_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ret,JEvtSys.JEventBuff jInfo);
	public TeamBattleEnd_ACKDelegate TeamBattleEnd_ACK
	= new TeamBattleEnd_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ret,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10020: two ints, cmd then ret. Both reach the handler unchanged.
	/// </summary>
	public delegate bool RoomErrorDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int cmd,int ret);
	public RoomErrorDelegate RoomError
	= new RoomErrorDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int cmd,int ret)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10021, which carries no arguments.
	/// </summary>
	public delegate bool RoomAllLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
	public RoomAllLoadingFinish_NOTDelegate RoomAllLoadingFinish_NOT
	= new RoomAllLoadingFinish_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10022: the same int, int, event-buffer layout as ID 10013.
	/// </summary>
	public delegate bool WantedList_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo);
	public WantedList_ACKDelegate WantedList_ACK
	= new WantedList_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int nRet,int employRoomCnt,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10023: an int ret and an event buffer.
	/// </summary>
	public delegate bool Room_Start_Up_ACKDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ret,JEvtSys.JEventBuff jInfo);
	public Room_Start_Up_ACKDelegate Room_Start_Up_ACK
	= new Room_Start_Up_ACKDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int ret,JEvtSys.JEventBuff jInfo)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10024: a 64-bit accountId, then an int ready flag.
	/// </summary>
	public delegate bool RoomReadyState_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId,int ready);
	public RoomReadyState_NOTDelegate RoomReadyState_NOT
	= new RoomReadyState_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId,int ready)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10025: a 64-bit accountId, then an int ping value.
	/// </summary>
	public delegate bool RoomPing_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId,int ping);
	public RoomPing_NOTDelegate RoomPing_NOT
	= new RoomPing_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId,int ping)
{
return false;
}
);
			
	/// <summary>
	/// Signature for ID 10026: only a 64-bit accountId.
	/// </summary>
	public delegate bool Room_Kick_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId);
	public Room_Kick_NOTDelegate Room_Kick_NOT
	= new Room_Kick_NOTDelegate (
delegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,Int64 accountId)
{
return false;
}
);
			
	/// <summary>
	/// Does no setup of its own. The field initializers have already put a placeholder in every
	/// delegate and no-ops in both profiling hooks, so a new Stub can dispatch messages at once,
	/// logging warnings until handlers are assigned.
	/// </summary>
	public Stub()
	{
	}
	
		
	
	
	// This method handles the received packet. 
    public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
    {
		// The remote host ID is taken from the received message. HostID_None only produces a
		// warning; processing carries on and the handler still receives HostID_None as remote.
		Nettention.Proud.HostID remote = pa.RemoteHostID;
		if(remote == Nettention.Proud.HostID.HostID_None)
			ShowUnknownHostIDWarning(remote);
			
        // A read-only view of the payload. Each Read below advances its ReadOffset, so the reads
        // have to happen in the sender's write order.
        Nettention.Proud.Message message = pa.ReadOnlyMessage;
		// Saves the position before the RMI ID. It is restored on both rejection paths, so a
		// message this stub does not take is left exactly as it was received.
		int offset = message.ReadOffset;
        Nettention.Proud.RmiID rmiID;
        // If no RmiID can be read, nothing is dispatched, no handler runs and the method returns
        // false with the offset reset.
        if(message.Read(out rmiID)==false)
        {
            message.ReadOffset = offset;
            return false;
        }

		// Every case follows the same order: build the context, read the arguments, post-check,
		// optional notify string, optional before-summary, timed handler call, warning on false,
		// optional after-summary. The handler runs synchronously on the calling thread, and an
		// exception it throws leaves ProcessReceivedMessage early and skips the after-summary.
		switch(rmiID)
		{
		
		// ID 10001 dispatches to BossMatchResult_NOT with four values: int, int, event buffer,
		// int.
		case (Nettention.Proud.RmiID)10001:
			{
				// A fresh context per call records the sender, whether the message was relayed,
				// the caller's hostTag and the encryption and compression modes it arrived with.
				// The handler can then see how the message was delivered without reaching back
				// into pa.
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// The local is named pnRet but is passed as the handler's nRet. The read order
				// int, int, buffer, int has to mirror the sender exactly; swapping two reads would
				// hand each value to the wrong parameter without any error here.
				int pnRet;
				Nettention.Proud.Marshaler.Read(message, out pnRet);
				int nRoomUID;
				Nettention.Proud.Marshaler.Read(message, out nRoomUID);
				JEvtSys.JEventBuff jTargetInfo;
				// Event buffers are read through JP2P.JMarshaler, the reader used for every
				// JEventBuff in this switch, while plain numbers use the ProudNet Marshaler.
				JP2P.JMarshaler.Read(message, out jTargetInfo);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				// Called only after every argument has been read, so the message's read position
				// at this point is past the whole payload.
				core.PostCheckReadMessage(message, RmiName_BossMatchResult_NOT);
				// The notify string lists each value followed by a comma, including the last. With
				// pnRet 0, nRoomUID 15, a buffer whose ToString gives B and nAdminHostID 3, str
				// becomes "0,15,B,3,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += pnRet.ToString();
					str += ",";
					str += nRoomUID.ToString();
					str += ",";
					str += jTargetInfo.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10001,RmiName_BossMatchResult_NOT,str);
				}
				
				// The before-summary carries the ID, the name, the remote and the hostTag, and it
				// reaches BeforeRmiInvocation only while profiling is enabled.
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10001;
					beforeSummary.rmiName = RmiName_BossMatchResult_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				// Taken whether or not profiling is on, just before the handler call, so the
				// elapsed time covers only the handler and not the reads or the notify string.
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler gets remote and rmiContext first, then the values in read order.
				bool ret = BossMatchResult_NOT(remote,rmiContext, pnRet,nRoomUID,jTargetInfo,nAdminHostID);
				// A false result, including the one from the default placeholder, only logs a
				// warning. The case still breaks and the method returns true, so an unhandled call
				// still counts as consumed.
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossMatchResult_NOT);
				}
				
				// elapsedTime is the difference in milliseconds; for example, timePreInvoke 5000
				// and a current time of 5012 give 12.
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10001;
					afterSummary.rmiName = RmiName_BossMatchResult_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10002 dispatches to BossRaidStart_NOT with an int result and a short.
		case (Nettention.Proud.RmiID)10002:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// nRet comes first and sRaidID second, read as a short to match the delegate's
				// parameter type.
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				short sRaidID;
				Nettention.Proud.Marshaler.Read(message, out sRaidID);
				
				// The post-check for this call runs once both values have been consumed.
				core.PostCheckReadMessage(message, RmiName_BossRaidStart_NOT);
				// With nRet 1 and sRaidID 7, the notify string is "1,7,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += sRaidID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10002,RmiName_BossRaidStart_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10002;
					beforeSummary.rmiName = RmiName_BossRaidStart_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// Hands the two decoded values to whatever handler is currently assigned to the
				// BossRaidStart_NOT field.
				bool ret = BossRaidStart_NOT(remote,rmiContext, nRet,sRaidID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossRaidStart_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10002;
					afterSummary.rmiName = RmiName_BossRaidStart_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10003 dispatches to BossPartyLeave_NOT with serverId, a 64-bit account UID and an
		// admin host ID.
		case (Nettention.Proud.RmiID)10003:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int serverId;
				Nettention.Proud.Marshaler.Read(message, out serverId);
				// The account UID is read as Int64, while serverId and nAdminHostID are 32-bit
				// ints; each read has to use the same width the sender wrote.
				Int64 nAccountUID;
				Nettention.Proud.Marshaler.Read(message, out nAccountUID);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_BossPartyLeave_NOT);
				// With serverId 2, nAccountUID 900000000001 and nAdminHostID 4, the notify string
				// is "2,900000000001,4,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += serverId.ToString();
					str += ",";
					str += nAccountUID.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10003,RmiName_BossPartyLeave_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10003;
					beforeSummary.rmiName = RmiName_BossPartyLeave_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The three values reach the handler in the same order they were read.
				bool ret = BossPartyLeave_NOT(remote,rmiContext, serverId,nAccountUID,nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossPartyLeave_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10003;
					afterSummary.rmiName = RmiName_BossPartyLeave_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10004 dispatches to BossRaidFinish_ACK with an int result and an event buffer.
		case (Nettention.Proud.RmiID)10004:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				JEvtSys.JEventBuff jInfo;
				// The buffer is the last item, so the post-check follows it directly.
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_BossRaidFinish_ACK);
				// The buffer's part of the string is whatever JEventBuff.ToString returns. With
				// nRet 0 and a buffer text of B, str is "0,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10004,RmiName_BossRaidFinish_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10004;
					beforeSummary.rmiName = RmiName_BossRaidFinish_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler receives the decoded buffer object itself, not its string form.
				bool ret = BossRaidFinish_ACK(remote,rmiContext, nRet,jInfo);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossRaidFinish_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10004;
					afterSummary.rmiName = RmiName_BossRaidFinish_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10005 dispatches to BossRaidRevial_ACK with two ints and a short.
		case (Nettention.Proud.RmiID)10005:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// The reads go nRet, then nCurCubic, then the short sRevivalCnt; the short has to
				// be read last to match the sender.
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				int nCurCubic;
				Nettention.Proud.Marshaler.Read(message, out nCurCubic);
				short sRevivalCnt;
				Nettention.Proud.Marshaler.Read(message, out sRevivalCnt);
				
				core.PostCheckReadMessage(message, RmiName_BossRaidRevial_ACK);
				// With nRet 0, nCurCubic 250 and sRevivalCnt 2, the notify string is "0,250,2,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += nCurCubic.ToString();
					str += ",";
					str += sRevivalCnt.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10005,RmiName_BossRaidRevial_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10005;
					beforeSummary.rmiName = RmiName_BossRaidRevial_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The short count is passed through unchanged; no range checks are applied here.
				bool ret = BossRaidRevial_ACK(remote,rmiContext, nRet,nCurCubic,sRevivalCnt);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossRaidRevial_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10005;
					afterSummary.rmiName = RmiName_BossRaidRevial_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10006 dispatches to BossRaidRevial_NOT with serverId and a 64-bit account UID.
		case (Nettention.Proud.RmiID)10006:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// Shares its first two fields with ID 10003 but stops before the admin host ID.
				int serverId;
				Nettention.Proud.Marshaler.Read(message, out serverId);
				Int64 nAccountUID;
				Nettention.Proud.Marshaler.Read(message, out nAccountUID);
				
				core.PostCheckReadMessage(message, RmiName_BossRaidRevial_NOT);
				// With serverId 1 and nAccountUID 42, str is "1,42,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += serverId.ToString();
					str += ",";
					str += nAccountUID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10006,RmiName_BossRaidRevial_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10006;
					beforeSummary.rmiName = RmiName_BossRaidRevial_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// Only these two values and the sender information reach the handler.
				bool ret = BossRaidRevial_NOT(remote,rmiContext, serverId,nAccountUID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossRaidRevial_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10006;
					afterSummary.rmiName = RmiName_BossRaidRevial_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10007 dispatches to BossAllLoadingFinish_NOT, a call with no arguments.
		case (Nettention.Proud.RmiID)10007:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// Nothing is read after the RMI ID, so the post-check sees the offset right after
				// the ID.
				core.PostCheckReadMessage(message, RmiName_BossAllLoadingFinish_NOT);
				if(enableNotifyCallFromStub)
				{
					// No values are appended, so NotifyCallFromStub receives an empty argument
					// string.
					string str = string.Empty;
					NotifyCallFromStub((Nettention.Proud.RmiID)10007,RmiName_BossAllLoadingFinish_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10007;
					beforeSummary.rmiName = RmiName_BossAllLoadingFinish_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler is called with just the sender and the context.
				bool ret = BossAllLoadingFinish_NOT(remote,rmiContext);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossAllLoadingFinish_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10007;
					afterSummary.rmiName = RmiName_BossAllLoadingFinish_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10008 dispatches to BossMatchStart_ACK with a single int result.
		case (Nettention.Proud.RmiID)10008:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				
				core.PostCheckReadMessage(message, RmiName_BossMatchStart_ACK);
				// With nRet -1, the notify string is "-1,"; negative values keep their sign
				// through ToString.
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10008,RmiName_BossMatchStart_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10008;
					beforeSummary.rmiName = RmiName_BossMatchStart_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The single int is the handler's only payload argument.
				bool ret = BossMatchStart_ACK(remote,rmiContext, nRet);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossMatchStart_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10008;
					afterSummary.rmiName = RmiName_BossMatchStart_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10009 dispatches to BossLoadingFinishError_ACK, which carries no arguments.
		case (Nettention.Proud.RmiID)10009:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				core.PostCheckReadMessage(message, RmiName_BossLoadingFinishError_ACK);
				// As with ID 10007, the notify string stays empty.
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					NotifyCallFromStub((Nettention.Proud.RmiID)10009,RmiName_BossLoadingFinishError_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10009;
					beforeSummary.rmiName = RmiName_BossLoadingFinishError_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// Profiling and the not-implemented warning still apply even though there is no
				// payload.
				bool ret = BossLoadingFinishError_ACK(remote,rmiContext);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossLoadingFinishError_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10009;
					afterSummary.rmiName = RmiName_BossLoadingFinishError_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10010 dispatches to BossRaidAdminHostChange_NOT with one int.
		case (Nettention.Proud.RmiID)10010:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_BossRaidAdminHostChange_NOT);
				// With nAdminHostID 7, str is "7,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10010,RmiName_BossRaidAdminHostChange_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10010;
					beforeSummary.rmiName = RmiName_BossRaidAdminHostChange_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The new admin host ID is passed as received, without comparing it against
				// remote.
				bool ret = BossRaidAdminHostChange_NOT(remote,rmiContext, nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_BossRaidAdminHostChange_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10010;
					afterSummary.rmiName = RmiName_BossRaidAdminHostChange_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10011 dispatches to RoomSetTeam_ACK with an int result and an event buffer.
		case (Nettention.Proud.RmiID)10011:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				JEvtSys.JEventBuff jInfo;
				// Same buffer reader and position as in IDs 10004 and 10012.
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_RoomSetTeam_ACK);
				// With nRet 0 and a buffer text of B, the string is "0,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10011,RmiName_RoomSetTeam_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10011;
					beforeSummary.rmiName = RmiName_RoomSetTeam_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The result code and the buffer go to the handler unchanged.
				bool ret = RoomSetTeam_ACK(remote,rmiContext, nRet,jInfo);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomSetTeam_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10011;
					afterSummary.rmiName = RmiName_RoomSetTeam_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10012 dispatches to RoomList_ACK with an int result and an event buffer.
		case (Nettention.Proud.RmiID)10012:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_RoomList_ACK);
				// With nRet 2 and a buffer text of B, the notify string is "2,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10012,RmiName_RoomList_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10012;
					beforeSummary.rmiName = RmiName_RoomList_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The decoded buffer is passed to the handler as the second payload argument.
				bool ret = RoomList_ACK(remote,rmiContext, nRet,jInfo);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomList_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10012;
					afterSummary.rmiName = RmiName_RoomList_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10013 dispatches to RoomCreate_ACK: int result, int employRoomCnt, event buffer.
		case (Nettention.Proud.RmiID)10013:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// The two ints precede the buffer; reading the buffer first would shift every
				// value.
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				int employRoomCnt;
				Nettention.Proud.Marshaler.Read(message, out employRoomCnt);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_RoomCreate_ACK);
				// With nRet 0, employRoomCnt 3 and a buffer text of B, str is "0,3,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += employRoomCnt.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10013,RmiName_RoomCreate_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10013;
					beforeSummary.rmiName = RmiName_RoomCreate_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The three values are passed to the handler in read order.
				bool ret = RoomCreate_ACK(remote,rmiContext, nRet,employRoomCnt,jInfo);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomCreate_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10013;
					afterSummary.rmiName = RmiName_RoomCreate_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10014 dispatches to RoomEnter_NOT with the same four-value layout as ID 10001.
		case (Nettention.Proud.RmiID)10014:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// Here the first local is named nRet, matching the delegate parameter, unlike
				// pnRet in ID 10001.
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				int nRoomUID;
				Nettention.Proud.Marshaler.Read(message, out nRoomUID);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_RoomEnter_NOT);
				// With nRet 0, nRoomUID 8, a buffer text of B and nAdminHostID 5, the notify
				// string is "0,8,B,5,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += nRoomUID.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10014,RmiName_RoomEnter_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10014;
					beforeSummary.rmiName = RmiName_RoomEnter_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The admin host ID comes last in both the read and the call.
				bool ret = RoomEnter_NOT(remote,rmiContext, nRet,nRoomUID,jInfo,nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomEnter_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10014;
					afterSummary.rmiName = RmiName_RoomEnter_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10015 dispatches to RoomStart_NOT: int result, short sDunID, event buffer, int admin
		// host ID.
		case (Nettention.Proud.RmiID)10015:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				// The second value is a short here, where ID 10014 has an int; the two layouts
				// must not be mixed up.
				short sDunID;
				Nettention.Proud.Marshaler.Read(message, out sDunID);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_RoomStart_NOT);
				// With nRet 0, sDunID 12, a buffer text of B and nAdminHostID 5, str is
				// "0,12,B,5,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += sDunID.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10015,RmiName_RoomStart_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10015;
					beforeSummary.rmiName = RmiName_RoomStart_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler receives the short dungeon value and the buffer in the order they
				// were read.
				bool ret = RoomStart_NOT(remote,rmiContext, nRet,sDunID,jInfo,nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomStart_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10015;
					afterSummary.rmiName = RmiName_RoomStart_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10016 dispatches to TeamSwiftMatchStart_ACK with a single short and no result code.
		case (Nettention.Proud.RmiID)10016:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				short sDunID;
				Nettention.Proud.Marshaler.Read(message, out sDunID);
				
				core.PostCheckReadMessage(message, RmiName_TeamSwiftMatchStart_ACK);
				// With sDunID 12, the notify string is "12,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += sDunID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10016,RmiName_TeamSwiftMatchStart_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10016;
					beforeSummary.rmiName = RmiName_TeamSwiftMatchStart_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The short is the handler's only payload argument.
				bool ret = TeamSwiftMatchStart_ACK(remote,rmiContext, sDunID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TeamSwiftMatchStart_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10016;
					afterSummary.rmiName = RmiName_TeamSwiftMatchStart_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10017 dispatches to RoomLeave_NOT with the same layout as IDs 10003 and 10018.
		case (Nettention.Proud.RmiID)10017:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int serverId;
				Nettention.Proud.Marshaler.Read(message, out serverId);
				Int64 nAccountUID;
				Nettention.Proud.Marshaler.Read(message, out nAccountUID);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_RoomLeave_NOT);
				// With serverId 1, nAccountUID 77 and nAdminHostID 4, str is "1,77,4,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += serverId.ToString();
					str += ",";
					str += nAccountUID.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10017,RmiName_RoomLeave_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10017;
					beforeSummary.rmiName = RmiName_RoomLeave_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The values reach the handler in read order.
				bool ret = RoomLeave_NOT(remote,rmiContext, serverId,nAccountUID,nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomLeave_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10017;
					afterSummary.rmiName = RmiName_RoomLeave_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10018 dispatches to TeamBattleLeave_NOT with serverId, a 64-bit account UID and an
		// admin host ID.
		case (Nettention.Proud.RmiID)10018:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int serverId;
				Nettention.Proud.Marshaler.Read(message, out serverId);
				Int64 nAccountUID;
				Nettention.Proud.Marshaler.Read(message, out nAccountUID);
				int nAdminHostID;
				Nettention.Proud.Marshaler.Read(message, out nAdminHostID);
				
				core.PostCheckReadMessage(message, RmiName_TeamBattleLeave_NOT);
				// With serverId 3, nAccountUID 77 and nAdminHostID 6, the notify string is
				// "3,77,6,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += serverId.ToString();
					str += ",";
					str += nAccountUID.ToString();
					str += ",";
					str += nAdminHostID.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10018,RmiName_TeamBattleLeave_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10018;
					beforeSummary.rmiName = RmiName_TeamBattleLeave_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler receives the same argument shape as RoomLeave_NOT.
				bool ret = TeamBattleLeave_NOT(remote,rmiContext, serverId,nAccountUID,nAdminHostID);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TeamBattleLeave_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10018;
					afterSummary.rmiName = RmiName_TeamBattleLeave_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10019 dispatches to TeamBattleEnd_ACK with an int and an event buffer.
		case (Nettention.Proud.RmiID)10019:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// The received int is held in a local named ret, so this case cannot also declare
				// its bool result as ret.
				int ret;
				Nettention.Proud.Marshaler.Read(message, out ret);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_TeamBattleEnd_ACK);
				// With ret 1 and a buffer text of B, str is "1,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += ret.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10019,RmiName_TeamBattleEnd_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10019;
					beforeSummary.rmiName = RmiName_TeamBattleEnd_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler's result goes into tret because ret already holds the received int
				// in this scope. C# forbids redeclaring it, and the int must not be overwritten
				// before it is passed.
				bool tret = TeamBattleEnd_ACK(remote,rmiContext, ret,jInfo);
				if(tret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_TeamBattleEnd_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10019;
					afterSummary.rmiName = RmiName_TeamBattleEnd_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10020 dispatches to RoomError with two ints, cmd then ret.
		case (Nettention.Proud.RmiID)10020:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// cmd is read before ret; their order on the wire decides which parameter each
				// value lands in.
				int cmd;
				Nettention.Proud.Marshaler.Read(message, out cmd);
				int ret;
				Nettention.Proud.Marshaler.Read(message, out ret);
				
				core.PostCheckReadMessage(message, RmiName_RoomError);
				// With cmd 10013 and ret 5, the notify string is "10013,5,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += cmd.ToString();
					str += ",";
					str += ret.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10020,RmiName_RoomError,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10020;
					beforeSummary.rmiName = RmiName_RoomError;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// rret holds the handler's result because ret is already the received int.
				bool rret = RoomError(remote,rmiContext, cmd,ret);
				if(rret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomError);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10020;
					afterSummary.rmiName = RmiName_RoomError;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10021 dispatches to RoomAllLoadingFinish_NOT, a call with no arguments.
		case (Nettention.Proud.RmiID)10021:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				core.PostCheckReadMessage(message, RmiName_RoomAllLoadingFinish_NOT);
				// Nothing is appended, so str stays empty.
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					NotifyCallFromStub((Nettention.Proud.RmiID)10021,RmiName_RoomAllLoadingFinish_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10021;
					beforeSummary.rmiName = RmiName_RoomAllLoadingFinish_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The handler is called with only the sender and the context.
				bool ret = RoomAllLoadingFinish_NOT(remote,rmiContext);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomAllLoadingFinish_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10021;
					afterSummary.rmiName = RmiName_RoomAllLoadingFinish_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10022 dispatches to WantedList_ACK with the same int, int, buffer layout as ID 10013.
		case (Nettention.Proud.RmiID)10022:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int nRet;
				Nettention.Proud.Marshaler.Read(message, out nRet);
				int employRoomCnt;
				Nettention.Proud.Marshaler.Read(message, out employRoomCnt);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_WantedList_ACK);
				// With nRet 0, employRoomCnt 4 and a buffer text of B, str is "0,4,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += nRet.ToString();
					str += ",";
					str += employRoomCnt.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10022,RmiName_WantedList_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10022;
					beforeSummary.rmiName = RmiName_WantedList_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The three values are passed in read order.
				bool ret = WantedList_ACK(remote,rmiContext, nRet,employRoomCnt,jInfo);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_WantedList_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10022;
					afterSummary.rmiName = RmiName_WantedList_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10023 dispatches to Room_Start_Up_ACK with an int named ret and an event buffer.
		case (Nettention.Proud.RmiID)10023:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				int ret;
				Nettention.Proud.Marshaler.Read(message, out ret);
				JEvtSys.JEventBuff jInfo;
				JP2P.JMarshaler.Read(message, out jInfo);
				
				core.PostCheckReadMessage(message, RmiName_Room_Start_Up_ACK);
				// With ret 0 and a buffer text of B, the notify string is "0,B,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += ret.ToString();
					str += ",";
					str += jInfo.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10023,RmiName_Room_Start_Up_ACK,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10023;
					beforeSummary.rmiName = RmiName_Room_Start_Up_ACK;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// ret2 takes the handler's result because ret already names the received int.
				bool ret2 = Room_Start_Up_ACK(remote,rmiContext, ret,jInfo);
				if(ret2==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_Room_Start_Up_ACK);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10023;
					afterSummary.rmiName = RmiName_Room_Start_Up_ACK;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10024 dispatches to RoomReadyState_NOT: a 64-bit accountId, then an int ready value.
		case (Nettention.Proud.RmiID)10024:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				// The 64-bit ID comes first here, unlike the leave calls, where a 32-bit serverId
				// precedes it.
				Int64 accountId;
				Nettention.Proud.Marshaler.Read(message, out accountId);
				int ready;
				Nettention.Proud.Marshaler.Read(message, out ready);
				
				core.PostCheckReadMessage(message, RmiName_RoomReadyState_NOT);
				// With accountId 123 and ready 1, str is "123,1,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += accountId.ToString();
					str += ",";
					str += ready.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10024,RmiName_RoomReadyState_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10024;
					beforeSummary.rmiName = RmiName_RoomReadyState_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// ready is passed as an int exactly as received.
				bool ret = RoomReadyState_NOT(remote,rmiContext, accountId,ready);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomReadyState_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10024;
					afterSummary.rmiName = RmiName_RoomReadyState_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10025 dispatches to RoomPing_NOT: a 64-bit accountId, then an int ping.
		case (Nettention.Proud.RmiID)10025:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				Int64 accountId;
				Nettention.Proud.Marshaler.Read(message, out accountId);
				int ping;
				Nettention.Proud.Marshaler.Read(message, out ping);
				
				core.PostCheckReadMessage(message, RmiName_RoomPing_NOT);
				// With accountId 123 and ping 45, the notify string is "123,45,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += accountId.ToString();
					str += ",";
					str += ping.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10025,RmiName_RoomPing_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10025;
					beforeSummary.rmiName = RmiName_RoomPing_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The ping value reaches the handler without any scaling or bounds applied.
				bool ret = RoomPing_NOT(remote,rmiContext, accountId,ping);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_RoomPing_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10025;
					afterSummary.rmiName = RmiName_RoomPing_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
			
		// ID 10026 dispatches to Room_Kick_NOT with only a 64-bit accountId.
		case (Nettention.Proud.RmiID)10026:
			{
				Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;
				
				
				Int64 accountId;
				Nettention.Proud.Marshaler.Read(message, out accountId);
				
				core.PostCheckReadMessage(message, RmiName_Room_Kick_NOT);
				// With accountId 123, str is "123,".
				if(enableNotifyCallFromStub)
				{
					string str = string.Empty;
					str += accountId.ToString();
					str += ",";
					NotifyCallFromStub((Nettention.Proud.RmiID)10026,RmiName_Room_Kick_NOT,str);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.BeforeRmiSummary beforeSummary = new Nettention.Proud.BeforeRmiSummary();
					beforeSummary.rmiID = (Nettention.Proud.RmiID)10026;
					beforeSummary.rmiName = RmiName_Room_Kick_NOT;
					beforeSummary.hostID = remote;
					beforeSummary.hostTag = hostTag;
					BeforeRmiInvocation(beforeSummary);
				}
				
				long timePreInvoke = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

				// The single account ID is the handler's only payload argument.
				bool ret = Room_Kick_NOT(remote,rmiContext, accountId);
				if(ret==false)
				{
				    core.ShowNotImplementedRmiWarning(RmiName_Room_Kick_NOT);
				}
				
				if(enableStubProfiling) 
				{
					Nettention.Proud.AfterRmiSummary afterSummary = new Nettention.Proud.AfterRmiSummary();
					afterSummary.rmiID = (Nettention.Proud.RmiID)10026;
					afterSummary.rmiName = RmiName_Room_Kick_NOT;
					afterSummary.hostID = remote;
					afterSummary.hostTag = hostTag;
					afterSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs()- timePreInvoke;
					AfterRmiInvocation(afterSummary);
				}
			}
			break;
// Any ID outside 10001 to 10026 lands here, before any context is built or any argument is read.
default:
// Puts the read position back to before the RMI ID, so the rejected message is left unchanged.
message.ReadOffset = offset;
return false;
}
// Reached after every matched case, whether the handler returned true or false.
return true;
}
		/// <summary>
		/// Reports the IDs this stub serves by returning Common.RmiIDList instead of building a
		/// list from the switch. Adding a case without adding its ID to that list, or the reverse,
		/// leaves the two out of step.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList
		{
			get
			{
				return Common.RmiIDList;
			}
		}
};
}
