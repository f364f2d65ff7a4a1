/*
 * Client-to-server sending stubs built on the ProudNet RmiProxy base class. Each public method
 * packs one remote call into a new Nettention.Proud.Message and returns the bool that RmiSend
 * gives back. Every message starts with a numeric RmiID, one per call name and running from 5001
 * to 5046, followed by the arguments in parameter order. Arguments are written by
 * Nettention.Proud.Marshaler, or by JP2P.JMarshaler for JEventBuff values. Each call has two
 * overloads that build identical bytes, one for a single HostID and one for a HostID array. The
 * only inherited state read is base.core, queried on every call for the packet mode, so it must be
 * set before any send method runs.
 */
namespace ChatC2S
{
/// <summary>
/// Holds no instance fields of its own; its only members besides the send methods are private name
/// constants and the ID-list override, so all connection and delivery state lives in the RmiProxy
/// base and its core.
/// </summary>
public class Proxy : Nettention.Proud.RmiProxy
{
	/// <summary>
	/// The constructor does nothing itself, so the proxy is usable only once the base class has
	/// been given its core; every method below dereferences base.core before writing anything.
	/// </summary>
	public Proxy()
	{
	}

	#region RMI names
	/// <summary>
	/// Each RmiName_ constant is passed to RmiSend next to the numeric ID as a text label for the
	/// call. Only the ID is written into the message body, so renaming a constant leaves the bytes
	/// on the wire unchanged.
	/// </summary>
	private const string RmiName_Login_REQ = "Login_REQ";
	/// <summary>
	/// Sends call 5001 to one host: the message carries the ID, then nAccountUID as a long, then
	/// sAuthCode as a short. Swapping the two arguments or changing either type changes the
	/// Marshaler overload that runs, and with it the bytes the receiver has to decode.
	/// </summary>
	public bool Login_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID, short sAuthCode)
	{
		// A fresh Message is built on each call and handed to RmiSend, so two sends never share a
		// buffer, even when both go to the same host.
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		// The packet mode is copied from the core every time rather than cached in the proxy, so a
		// mode change on the core takes effect on the next message this proxy builds.
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		// The int literal is cast to RmiID; the trailing comment only repeats the call name. This
		// same number is passed to RmiSend below, and the two must stay equal.
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5001;// Login_REQ
		// The ID goes in before any argument so it heads the message; a reader can pick the call,
		// and with it the argument layout, before parsing anything else.
		__msg.Write(__rmiID);
		
		// Argument order on the wire matches parameter order: for example, nAccountUID is written
		// first as a long and sAuthCode second as a short, and the receiving side must read them
		// in that same order and with those same types.
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID );
		Nettention.Proud.Marshaler.Write(__msg,sAuthCode );
		
		
		// The single remote is wrapped in a one-element array, so this overload sends exactly what
		// the array overload sends when it is given a one-host array. The bool from RmiSend is
		// returned unchanged.
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_Login_REQ, (Nettention.Proud.RmiID)5001);
	}

	/// <summary>
	/// Array overload of call 5001: the message is built once and the whole remotes array goes to
	/// one RmiSend call, instead of one send per host.
	/// </summary>
	public bool Login_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long nAccountUID, short sAuthCode)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5001;// Login_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nAccountUID );
		Nettention.Proud.Marshaler.Write(__msg,sAuthCode );
		
		
		// The ID passed here repeats the 5001 written into the message; editing one without the
		// other would make the ID in the message body disagree with the ID RmiSend is given.
		return RmiSend(remotes, rmiContext, __msg, RmiName_Login_REQ, (Nettention.Proud.RmiID)5001);
	}

	/// <summary>
	/// Call 5002 carries a string followed by a bool.
	/// </summary>
	private const string RmiName_Chat_REQ = "Chat_REQ";
	/// <summary>
	/// Writes strMsg and then isVoice after ID 5002 and sends to one host. Whatever Marshaler does
	/// with a null string is left to the library; nothing here checks strMsg.
	/// </summary>
	public bool Chat_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string strMsg, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5002;// Chat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,strMsg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		// Same one-element wrapping as in the other single-host overloads, with the ID literal
		// again matching the 5002 written above.
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_Chat_REQ, (Nettention.Proud.RmiID)5002);
	}

	/// <summary>
	/// Builds the same 5002 layout as the single-host overload and hands every host in remotes to a
	/// single RmiSend.
	/// </summary>
	public bool Chat_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string strMsg, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5002;// Chat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,strMsg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_Chat_REQ, (Nettention.Proud.RmiID)5002);
	}

	/// <summary>
	/// Call 5003 has exactly the parameter layout of Chat_REQ (string, then bool), so a receiver
	/// can tell the two apart only by the ID at the head of the message, 5003 against 5002.
	/// </summary>
	private const string RmiName_ChatGuild_REQ = "ChatGuild_REQ";
	/// <summary>
	/// Writes strMsg and isVoice after ID 5003, in the same order as Chat_REQ, and sends to one
	/// host.
	/// </summary>
	public bool ChatGuild_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string strMsg, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5003;// ChatGuild_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,strMsg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_ChatGuild_REQ, (Nettention.Proud.RmiID)5003);
	}

	public bool ChatGuild_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string strMsg, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5003;// ChatGuild_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,strMsg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_ChatGuild_REQ, (Nettention.Proud.RmiID)5003);
	}

	/// <summary>
	/// Call 5004 carries one int. It is an int here, while the account identifiers in other calls
	/// in this file are long, so the two kinds of identifier use different Marshaler overloads.
	/// </summary>
	private const string RmiName_GuildJoin_REQ = "GuildJoin_REQ";
	/// <summary>
	/// Writes nJoinGuildUID as an int after ID 5004 and sends it to one host.
	/// </summary>
	public bool GuildJoin_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int nJoinGuildUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5004;// GuildJoin_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nJoinGuildUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GuildJoin_REQ, (Nettention.Proud.RmiID)5004);
	}

	public bool GuildJoin_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int nJoinGuildUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5004;// GuildJoin_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nJoinGuildUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GuildJoin_REQ, (Nettention.Proud.RmiID)5004);
	}

	/// <summary>
	/// Call 5005 carries a single long account identifier after the ID.
	/// </summary>
	private const string RmiName_GuildJoinAccept_REQ = "GuildJoinAccept_REQ";
	/// <summary>
	/// Writes nJoinAccountUID after ID 5005 and sends to one host; the array overload below builds
	/// the same bytes.
	/// </summary>
	public bool GuildJoinAccept_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nJoinAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5005;// GuildJoinAccept_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nJoinAccountUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GuildJoinAccept_REQ, (Nettention.Proud.RmiID)5005);
	}

	public bool GuildJoinAccept_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long nJoinAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5005;// GuildJoinAccept_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nJoinAccountUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GuildJoinAccept_REQ, (Nettention.Proud.RmiID)5005);
	}

	/// <summary>
	/// Call 5006 takes no arguments, so its message holds only the RmiID; the ID alone tells the
	/// receiver which call was made.
	/// </summary>
	private const string RmiName_GuildWithdrawal_REQ = "GuildWithdrawal_REQ";
	/// <summary>
	/// With no Marshaler writes, the single-host overload goes straight from writing the ID to
	/// RmiSend.
	/// </summary>
	public bool GuildWithdrawal_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5006;// GuildWithdrawal_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GuildWithdrawal_REQ, (Nettention.Proud.RmiID)5006);
	}

	/// <summary>
	/// Array overload of the argument-free call 5006; the same ID-only message is sent to every
	/// host in remotes through one RmiSend.
	/// </summary>
	public bool GuildWithdrawal_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5006;// GuildWithdrawal_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GuildWithdrawal_REQ, (Nettention.Proud.RmiID)5006);
	}

	/// <summary>
	/// Call 5007 carries one long, in the same single-long layout as 5005, 5018, 5019 and 5020.
	/// </summary>
	private const string RmiName_GuildKick_REQ = "GuildKick_REQ";
	/// <summary>
	/// Writes nKickAccountUID after ID 5007 and sends it to one host.
	/// </summary>
	public bool GuildKick_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nKickAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5007;// GuildKick_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nKickAccountUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GuildKick_REQ, (Nettention.Proud.RmiID)5007);
	}

	public bool GuildKick_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long nKickAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5007;// GuildKick_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,nKickAccountUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GuildKick_REQ, (Nettention.Proud.RmiID)5007);
	}

	/// <summary>
	/// Call 5008 is another argument-free call whose message is only its ID.
	/// </summary>
	private const string RmiName_GuildDisperse_REQ = "GuildDisperse_REQ";
	public bool GuildDisperse_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5008;// GuildDisperse_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GuildDisperse_REQ, (Nettention.Proud.RmiID)5008);
	}

	/// <summary>
	/// Array form of 5008: an ID-only message sent through one RmiSend.
	/// </summary>
	public bool GuildDisperse_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5008;// GuildDisperse_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GuildDisperse_REQ, (Nettention.Proud.RmiID)5008);
	}

	/// <summary>
	/// Call 5009 carries a single short, so the value must fit that type; a larger number has to be
	/// narrowed by the caller before it reaches this method.
	/// </summary>
	private const string RmiName_ChatChannelChange_REQ = "ChatChannelChange_REQ";
	/// <summary>
	/// Writes sChannelNum after ID 5009 and sends it to one host.
	/// </summary>
	public bool ChatChannelChange_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , short sChannelNum)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5009;// ChatChannelChange_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,sChannelNum );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_ChatChannelChange_REQ, (Nettention.Proud.RmiID)5009);
	}

	public bool ChatChannelChange_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , short sChannelNum)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5009;// ChatChannelChange_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,sChannelNum );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_ChatChannelChange_REQ, (Nettention.Proud.RmiID)5009);
	}

	/// <summary>
	/// Call 5010 carries one short parameter named type.
	/// </summary>
	private const string RmiName_PlayerMoveJoinGroup_REQ = "PlayerMoveJoinGroup_REQ";
	/// <summary>
	/// Writes type as a short after ID 5010 and sends to one host.
	/// </summary>
	public bool PlayerMoveJoinGroup_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , short type)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5010;// PlayerMoveJoinGroup_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,type );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PlayerMoveJoinGroup_REQ, (Nettention.Proud.RmiID)5010);
	}

	public bool PlayerMoveJoinGroup_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , short type)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5010;// PlayerMoveJoinGroup_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,type );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerMoveJoinGroup_REQ, (Nettention.Proud.RmiID)5010);
	}

	/// <summary>
	/// Call 5011 takes no arguments; the message is just ID 5011.
	/// </summary>
	private const string RmiName_PlayerMoveLeaveGroup_REQ = "PlayerMoveLeaveGroup_REQ";
	public bool PlayerMoveLeaveGroup_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5011;// PlayerMoveLeaveGroup_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PlayerMoveLeaveGroup_REQ, (Nettention.Proud.RmiID)5011);
	}

	public bool PlayerMoveLeaveGroup_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5011;// PlayerMoveLeaveGroup_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PlayerMoveLeaveGroup_REQ, (Nettention.Proud.RmiID)5011);
	}

	/// <summary>
	/// Call 5012 takes no arguments. It is separate from the equally argument-free call 5037
	/// further down, and only the ID tells the two apart.
	/// </summary>
	private const string RmiName_GetGuildOnlineMember_REQ = "GetGuildOnlineMember_REQ";
	public bool GetGuildOnlineMember_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5012;// GetGuildOnlineMember_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GetGuildOnlineMember_REQ, (Nettention.Proud.RmiID)5012);
	}

	public bool GetGuildOnlineMember_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5012;// GetGuildOnlineMember_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GetGuildOnlineMember_REQ, (Nettention.Proud.RmiID)5012);
	}

	/// <summary>
	/// Call 5013 mixes the two writers: the int goes through Nettention.Proud.Marshaler and the
	/// JEventBuff through JP2P.JMarshaler, in that order.
	/// </summary>
	private const string RmiName_RoomInvite_REQ = "RoomInvite_REQ";
	/// <summary>
	/// Writes targetHostId, then jbuff, after ID 5013 and sends to one host.
	/// </summary>
	public bool RoomInvite_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int targetHostId, JEvtSys.JEventBuff jbuff)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5013;// RoomInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,targetHostId );
		// JEventBuff has no Write overload on the library Marshaler as used here, so
		// JP2P.JMarshaler writes it into the same message directly after the int.
		JP2P.JMarshaler.Write(__msg,jbuff );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_RoomInvite_REQ, (Nettention.Proud.RmiID)5013);
	}

	/// <summary>
	/// Array overload of 5013; the int and JEventBuff are written once, in the same order as the
	/// single-host form, and sent to every host in remotes.
	/// </summary>
	public bool RoomInvite_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , int targetHostId, JEvtSys.JEventBuff jbuff)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5013;// RoomInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,targetHostId );
		JP2P.JMarshaler.Write(__msg,jbuff );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_RoomInvite_REQ, (Nettention.Proud.RmiID)5013);
	}

	/// <summary>
	/// Call 5014 carries a single bool, isForbid, after the ID.
	/// </summary>
	private const string RmiName_RoomInviteSet_REQ = "RoomInviteSet_REQ";
	/// <summary>
	/// Writes isForbid after ID 5014 and sends it to one host.
	/// </summary>
	public bool RoomInviteSet_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool isForbid)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5014;// RoomInviteSet_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,isForbid );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_RoomInviteSet_REQ, (Nettention.Proud.RmiID)5014);
	}

	public bool RoomInviteSet_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , bool isForbid)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5014;// RoomInviteSet_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,isForbid );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_RoomInviteSet_REQ, (Nettention.Proud.RmiID)5014);
	}

	/// <summary>
	/// Call 5015 writes a long, a string and a bool, in that order.
	/// </summary>
	private const string RmiName_PrivateChat_REQ = "PrivateChat_REQ";
	/// <summary>
	/// Writes aimAccountId, message and isVoice after ID 5015 and sends to one host. The parameter
	/// named message is the chat text and is unrelated to the __msg buffer being built.
	/// </summary>
	public bool PrivateChat_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long aimAccountId, string message, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5015;// PrivateChat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,aimAccountId );
		Nettention.Proud.Marshaler.Write(__msg,message );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PrivateChat_REQ, (Nettention.Proud.RmiID)5015);
	}

	public bool PrivateChat_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long aimAccountId, string message, bool isVoice)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5015;// PrivateChat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,aimAccountId );
		Nettention.Proud.Marshaler.Write(__msg,message );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PrivateChat_REQ, (Nettention.Proud.RmiID)5015);
	}

	/// <summary>
	/// Call 5016 has the layout of RoomInvite_REQ except that the leading value is a long instead
	/// of an int.
	/// </summary>
	private const string RmiName_PKInvite_REQ = "PKInvite_REQ";
	/// <summary>
	/// Writes accountUID through the library Marshaler and jbuff through JP2P.JMarshaler after ID
	/// 5016, then sends to one host.
	/// </summary>
	public bool PKInvite_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountUID, JEvtSys.JEventBuff jbuff)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5016;// PKInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,accountUID );
		JP2P.JMarshaler.Write(__msg,jbuff );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PKInvite_REQ, (Nettention.Proud.RmiID)5016);
	}

	public bool PKInvite_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long accountUID, JEvtSys.JEventBuff jbuff)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5016;// PKInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,accountUID );
		JP2P.JMarshaler.Write(__msg,jbuff );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PKInvite_REQ, (Nettention.Proud.RmiID)5016);
	}

	/// <summary>
	/// Call 5017 has the same single-bool layout as RoomInviteSet_REQ; only the ID, 5017 against
	/// 5014, separates them.
	/// </summary>
	private const string RmiName_PKInviteSet_REQ = "PKInviteSet_REQ";
	/// <summary>
	/// Writes isForbid after ID 5017 and sends to one host.
	/// </summary>
	public bool PKInviteSet_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool isForbid)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5017;// PKInviteSet_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,isForbid );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PKInviteSet_REQ, (Nettention.Proud.RmiID)5017);
	}

	public bool PKInviteSet_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , bool isForbid)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5017;// PKInviteSet_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,isForbid );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteSet_REQ, (Nettention.Proud.RmiID)5017);
	}

	/// <summary>
	/// Call 5018 carries one long, toAccountUID.
	/// </summary>
	private const string RmiName_PKInviteCancel_REQ = "PKInviteCancel_REQ";
	/// <summary>
	/// Writes toAccountUID after ID 5018 and sends it to one host.
	/// </summary>
	public bool PKInviteCancel_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long toAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5018;// PKInviteCancel_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PKInviteCancel_REQ, (Nettention.Proud.RmiID)5018);
	}

	public bool PKInviteCancel_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long toAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5018;// PKInviteCancel_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteCancel_REQ, (Nettention.Proud.RmiID)5018);
	}

	/// <summary>
	/// The name ends in _NOT rather than _REQ, yet this call is built exactly like the others: ID
	/// 5019 followed by one long.
	/// </summary>
	private const string RmiName_PKInviteRefuse_NOT = "PKInviteRefuse_NOT";
	/// <summary>
	/// Writes accountUID after ID 5019 and sends to one host.
	/// </summary>
	public bool PKInviteRefuse_NOT( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5019;// PKInviteRefuse_NOT
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,accountUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PKInviteRefuse_NOT, (Nettention.Proud.RmiID)5019);
	}

	public bool PKInviteRefuse_NOT( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long accountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5019;// PKInviteRefuse_NOT
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,accountUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteRefuse_NOT, (Nettention.Proud.RmiID)5019);
	}

	/// <summary>
	/// Call 5020 carries one long, fromAccountUID.
	/// </summary>
	private const string RmiName_PKInviteConfirm_REQ = "PKInviteConfirm_REQ";
	/// <summary>
	/// Writes fromAccountUID after ID 5020 and sends it to one host.
	/// </summary>
	public bool PKInviteConfirm_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long fromAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5020;// PKInviteConfirm_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,fromAccountUID );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_PKInviteConfirm_REQ, (Nettention.Proud.RmiID)5020);
	}

	public bool PKInviteConfirm_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long fromAccountUID)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5020;// PKInviteConfirm_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,fromAccountUID );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_PKInviteConfirm_REQ, (Nettention.Proud.RmiID)5020);
	}

	/// <summary>
	/// Call 5021 carries a single byte, so the only values it can send are 0 to 255.
	/// </summary>
	private const string RmiName_GetOnlineFriendList_REQ = "GetOnlineFriendList_REQ";
	/// <summary>
	/// Writes type as a byte after ID 5021 and sends it to one host.
	/// </summary>
	public bool GetOnlineFriendList_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , byte type)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5021;// GetOnlineFriendList_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,type );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GetOnlineFriendList_REQ, (Nettention.Proud.RmiID)5021);
	}

	public bool GetOnlineFriendList_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , byte type)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5021;// GetOnlineFriendList_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,type );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GetOnlineFriendList_REQ, (Nettention.Proud.RmiID)5021);
	}

	/// <summary>
	/// Call 5022 writes four values: a string, two longs and an int. troopType is an int here but a
	/// long in TroopAutoMatch_REQ, so the same name is encoded with different widths in the two
	/// calls.
	/// </summary>
	private const string RmiName_TroopInvite_REQ = "TroopInvite_REQ";
	/// <summary>
	/// Writes msg, AccountId, troopId and troopType after ID 5022 and sends to one host.
	/// </summary>
	public bool TroopInvite_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string msg, long AccountId, long troopId, int troopType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5022;// TroopInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,troopType );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopInvite_REQ, (Nettention.Proud.RmiID)5022);
	}

	public bool TroopInvite_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string msg, long AccountId, long troopId, int troopType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5022;// TroopInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,troopType );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopInvite_REQ, (Nettention.Proud.RmiID)5022);
	}

	/// <summary>
	/// Call 5023 carries a string and then two bools; the receiver can separate isVoice from isHorn
	/// only by their position.
	/// </summary>
	private const string RmiName_TroopChat_REQ = "TroopChat_REQ";
	/// <summary>
	/// Writes msg, isVoice and isHorn after ID 5023 and sends them to one host.
	/// </summary>
	public bool TroopChat_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string msg, bool isVoice, bool isHorn)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5023;// TroopChat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		Nettention.Proud.Marshaler.Write(__msg,isHorn );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopChat_REQ, (Nettention.Proud.RmiID)5023);
	}

	public bool TroopChat_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string msg, bool isVoice, bool isHorn)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5023;// TroopChat_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,isVoice );
		Nettention.Proud.Marshaler.Write(__msg,isHorn );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChat_REQ, (Nettention.Proud.RmiID)5023);
	}

	/// <summary>
	/// Call 5024 puts the JEventBuff first, before the string and the long, unlike RoomInvite_REQ
	/// and PKInvite_REQ, where it comes last.
	/// </summary>
	private const string RmiName_TroopEnter_REQ = "TroopEnter_REQ";
	/// <summary>
	/// Writes jbuffUsers, msg and AccountId after ID 5024 and sends to one host.
	/// </summary>
	public bool TroopEnter_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5024;// TroopEnter_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopEnter_REQ, (Nettention.Proud.RmiID)5024);
	}

	public bool TroopEnter_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5024;// TroopEnter_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopEnter_REQ, (Nettention.Proud.RmiID)5024);
	}

	/// <summary>
	/// Call 5025 has the same layout as TroopEnter_REQ (JEventBuff, string, long), so only the ID,
	/// 5025 against 5024, tells them apart.
	/// </summary>
	private const string RmiName_TroopLeave_REQ = "TroopLeave_REQ";
	/// <summary>
	/// Writes jbuffUsers, msg and AccountId after ID 5025 and sends to one host.
	/// </summary>
	public bool TroopLeave_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5025;// TroopLeave_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopLeave_REQ, (Nettention.Proud.RmiID)5025);
	}

	public bool TroopLeave_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, string msg, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5025;// TroopLeave_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopLeave_REQ, (Nettention.Proud.RmiID)5025);
	}

	/// <summary>
	/// Call 5026 writes two JEventBuff values with a long between them; the receiver can tell
	/// jbuffUsers from jbuffUnits only by their position around AccountId.
	/// </summary>
	private const string RmiName_TroopChangeFormation_REQ = "TroopChangeFormation_REQ";
	/// <summary>
	/// Writes jbuffUsers, AccountId and jbuffUnits after ID 5026 and sends to one host.
	/// </summary>
	public bool TroopChangeFormation_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long AccountId, JEvtSys.JEventBuff jbuffUnits)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5026;// TroopChangeFormation_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		JP2P.JMarshaler.Write(__msg,jbuffUnits );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopChangeFormation_REQ, (Nettention.Proud.RmiID)5026);
	}

	public bool TroopChangeFormation_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long AccountId, JEvtSys.JEventBuff jbuffUnits)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5026;// TroopChangeFormation_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		JP2P.JMarshaler.Write(__msg,jbuffUnits );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopChangeFormation_REQ, (Nettention.Proud.RmiID)5026);
	}

	/// <summary>
	/// Call 5027 writes a JEventBuff followed by one long.
	/// </summary>
	private const string RmiName_TroopHandOverCaption_REQ = "TroopHandOverCaption_REQ";
	/// <summary>
	/// Writes jbuffUsers, then AccountId, after ID 5027 and sends to one host.
	/// </summary>
	public bool TroopHandOverCaption_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5027;// TroopHandOverCaption_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopHandOverCaption_REQ, (Nettention.Proud.RmiID)5027);
	}

	public bool TroopHandOverCaption_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long AccountId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5027;// TroopHandOverCaption_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopHandOverCaption_REQ, (Nettention.Proud.RmiID)5027);
	}

	/// <summary>
	/// Call 5028 writes a bool followed by two longs. The order is IsCancel, troopType, troopId,
	/// which is not the order of the troopId and troopType parameters in TroopInvite_REQ.
	/// </summary>
	private const string RmiName_TroopAutoMatch_REQ = "TroopAutoMatch_REQ";
	/// <summary>
	/// Writes IsCancel, troopType and troopId after ID 5028 and sends to one host.
	/// </summary>
	public bool TroopAutoMatch_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool IsCancel, long troopType, long troopId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5028;// TroopAutoMatch_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,IsCancel );
		Nettention.Proud.Marshaler.Write(__msg,troopType );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopAutoMatch_REQ, (Nettention.Proud.RmiID)5028);
	}

	public bool TroopAutoMatch_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , bool IsCancel, long troopType, long troopId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5028;// TroopAutoMatch_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,IsCancel );
		Nettention.Proud.Marshaler.Write(__msg,troopType );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopAutoMatch_REQ, (Nettention.Proud.RmiID)5028);
	}

	/// <summary>
	/// Call 5029 writes a JEventBuff, one long and three ints, so it is the widest fixed layout in
	/// the file; nTroopType is an int here, as in TroopInvite_REQ.
	/// </summary>
	private const string RmiName_TroopUpdateTroopInfo_REQ = "TroopUpdateTroopInfo_REQ";
	/// <summary>
	/// Writes jbuffUsers, nTroopId, nTroopType, nMinLv and nsMaxLv after ID 5029, in parameter
	/// order, and sends to one host.
	/// </summary>
	public bool TroopUpdateTroopInfo_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long nTroopId, int nTroopType, int nMinLv, int nsMaxLv)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5029;// TroopUpdateTroopInfo_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,nTroopId );
		Nettention.Proud.Marshaler.Write(__msg,nTroopType );
		Nettention.Proud.Marshaler.Write(__msg,nMinLv );
		Nettention.Proud.Marshaler.Write(__msg,nsMaxLv );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_REQ, (Nettention.Proud.RmiID)5029);
	}

	public bool TroopUpdateTroopInfo_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long nTroopId, int nTroopType, int nMinLv, int nsMaxLv)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5029;// TroopUpdateTroopInfo_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,nTroopId );
		Nettention.Proud.Marshaler.Write(__msg,nTroopType );
		Nettention.Proud.Marshaler.Write(__msg,nMinLv );
		Nettention.Proud.Marshaler.Write(__msg,nsMaxLv );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopUpdateTroopInfo_REQ, (Nettention.Proud.RmiID)5029);
	}

	/// <summary>
	/// Call 5030 writes a JEventBuff, a bool, then a long.
	/// </summary>
	private const string RmiName_TroopMatchState_REQ = "TroopMatchState_REQ";
	/// <summary>
	/// Writes jbuffUsers, isMatch and TroopId after ID 5030 and sends to one host.
	/// </summary>
	public bool TroopMatchState_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, bool isMatch, long TroopId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5030;// TroopMatchState_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,isMatch );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopMatchState_REQ, (Nettention.Proud.RmiID)5030);
	}

	public bool TroopMatchState_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, bool isMatch, long TroopId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5030;// TroopMatchState_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,isMatch );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopMatchState_REQ, (Nettention.Proud.RmiID)5030);
	}

	/// <summary>
	/// Call 5031 writes a JEventBuff, a long, a string and an int.
	/// </summary>
	private const string RmiName_TroopRequestFight_REQ = "TroopRequestFight_REQ";
	/// <summary>
	/// Writes jbuffUsers, TroopId, msg and bossType after ID 5031 and sends to one host.
	/// </summary>
	public bool TroopRequestFight_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, int bossType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5031;// TroopRequestFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,bossType );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopRequestFight_REQ, (Nettention.Proud.RmiID)5031);
	}

	public bool TroopRequestFight_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, int bossType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5031;// TroopRequestFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,bossType );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRequestFight_REQ, (Nettention.Proud.RmiID)5031);
	}

	/// <summary>
	/// Call 5032 matches TroopRequestFight_REQ except that the last value is a bool instead of an
	/// int.
	/// </summary>
	private const string RmiName_TroopStartFight_REQ = "TroopStartFight_REQ";
	/// <summary>
	/// Writes jbuffUsers, TroopId, msg and IsEndTime after ID 5032 and sends to one host.
	/// </summary>
	public bool TroopStartFight_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, bool IsEndTime)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5032;// TroopStartFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,IsEndTime );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopStartFight_REQ, (Nettention.Proud.RmiID)5032);
	}

	public bool TroopStartFight_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg, bool IsEndTime)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5032;// TroopStartFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,IsEndTime );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopStartFight_REQ, (Nettention.Proud.RmiID)5032);
	}

	/// <summary>
	/// Calls 5033 and 5034 share one layout (JEventBuff, long, string), so agreement and refusal
	/// differ on the wire only by their ID.
	/// </summary>
	private const string RmiName_TroopAgreeFight_REQ = "TroopAgreeFight_REQ";
	/// <summary>
	/// Writes jbuffUsers, TroopId and msg after ID 5033 and sends to one host.
	/// </summary>
	public bool TroopAgreeFight_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5033;// TroopAgreeFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopAgreeFight_REQ, (Nettention.Proud.RmiID)5033);
	}

	public bool TroopAgreeFight_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5033;// TroopAgreeFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopAgreeFight_REQ, (Nettention.Proud.RmiID)5033);
	}

	/// <summary>
	/// Call 5034 writes the same three values as 5033, in the same order.
	/// </summary>
	private const string RmiName_TroopRefuseFight_REQ = "TroopRefuseFight_REQ";
	/// <summary>
	/// Writes jbuffUsers, TroopId and msg after ID 5034 and sends to one host.
	/// </summary>
	public bool TroopRefuseFight_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5034;// TroopRefuseFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopRefuseFight_REQ, (Nettention.Proud.RmiID)5034);
	}

	public bool TroopRefuseFight_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long TroopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5034;// TroopRefuseFight_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,TroopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopRefuseFight_REQ, (Nettention.Proud.RmiID)5034);
	}

	/// <summary>
	/// Unlike most call names here, this one has no _REQ suffix, but it is built the same way: ID
	/// 5035 followed by one long.
	/// </summary>
	private const string RmiName_GetTroopAllState = "GetTroopAllState";
	/// <summary>
	/// Writes teamId after ID 5035 and sends it to one host.
	/// </summary>
	public bool GetTroopAllState( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long teamId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5035;// GetTroopAllState
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,teamId );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GetTroopAllState, (Nettention.Proud.RmiID)5035);
	}

	public bool GetTroopAllState( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long teamId)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5035;// GetTroopAllState
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,teamId );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GetTroopAllState, (Nettention.Proud.RmiID)5035);
	}

	/// <summary>
	/// The suffix is written _Req, and both the constant and the label passed to RmiSend keep that
	/// spelling; the payload is a long followed by a string.
	/// </summary>
	private const string RmiName_TroopApply_Req = "TroopApply_Req";
	/// <summary>
	/// Writes AccountId and msg after ID 5036 and sends to one host.
	/// </summary>
	public bool TroopApply_Req( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long AccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5036;// TroopApply_Req
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_TroopApply_Req, (Nettention.Proud.RmiID)5036);
	}

	public bool TroopApply_Req( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long AccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5036;// TroopApply_Req
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,AccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_TroopApply_Req, (Nettention.Proud.RmiID)5036);
	}

	/// <summary>
	/// Call 5037 takes no arguments, so its message is only its ID, just like 5012.
	/// </summary>
	private const string RmiName_GetOnlineGuildUserList_REQ = "GetOnlineGuildUserList_REQ";
	public bool GetOnlineGuildUserList_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5037;// GetOnlineGuildUserList_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_GetOnlineGuildUserList_REQ, (Nettention.Proud.RmiID)5037);
	}

	public bool GetOnlineGuildUserList_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5037;// GetOnlineGuildUserList_REQ
		__msg.Write(__rmiID);
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_GetOnlineGuildUserList_REQ, (Nettention.Proud.RmiID)5037);
	}

	/// <summary>
	/// Call 5038 writes a long followed by two strings, so the receiver can tell roomId from msg
	/// only by their order.
	/// </summary>
	private const string RmiName_AdventureRoomInvite_REQ = "AdventureRoomInvite_REQ";
	/// <summary>
	/// Writes toAccountUid, roomId and msg after ID 5038 and sends to one host.
	/// </summary>
	public bool AdventureRoomInvite_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long toAccountUid, string roomId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5038;// AdventureRoomInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUid );
		Nettention.Proud.Marshaler.Write(__msg,roomId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_AdventureRoomInvite_REQ, (Nettention.Proud.RmiID)5038);
	}

	public bool AdventureRoomInvite_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long toAccountUid, string roomId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5038;// AdventureRoomInvite_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUid );
		Nettention.Proud.Marshaler.Write(__msg,roomId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_REQ, (Nettention.Proud.RmiID)5038);
	}

	/// <summary>
	/// Call 5039 writes a long, a string, a bool and a byte. funType is a byte here, while
	/// InviteResponse_REQ sends a value of the same name as an int.
	/// </summary>
	private const string RmiName_AdventureRoomInvite_Response_REQ = "AdventureRoomInvite_Response_REQ";
	/// <summary>
	/// Writes toAccountUid, roomId, accepted and funType after ID 5039 and sends to one host.
	/// </summary>
	public bool AdventureRoomInvite_Response_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long toAccountUid, string roomId, bool accepted, byte funType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5039;// AdventureRoomInvite_Response_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUid );
		Nettention.Proud.Marshaler.Write(__msg,roomId );
		Nettention.Proud.Marshaler.Write(__msg,accepted );
		Nettention.Proud.Marshaler.Write(__msg,funType );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_REQ, (Nettention.Proud.RmiID)5039);
	}

	public bool AdventureRoomInvite_Response_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , long toAccountUid, string roomId, bool accepted, byte funType)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5039;// AdventureRoomInvite_Response_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,toAccountUid );
		Nettention.Proud.Marshaler.Write(__msg,roomId );
		Nettention.Proud.Marshaler.Write(__msg,accepted );
		Nettention.Proud.Marshaler.Write(__msg,funType );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_AdventureRoomInvite_Response_REQ, (Nettention.Proud.RmiID)5039);
	}

	/// <summary>
	/// Call 5040 writes a JEventBuff, two longs and a string; BloodBrotherRealEnter_REQ, call 5042,
	/// has exactly this layout.
	/// </summary>
	private const string RmiName_BloodBrotherRequest_REQ = "BloodBrotherRequest_REQ";
	/// <summary>
	/// Writes jbuffUsers, troopId, leaderAccountId and msg after ID 5040 and sends to one host.
	/// </summary>
	public bool BloodBrotherRequest_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5040;// BloodBrotherRequest_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,leaderAccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_BloodBrotherRequest_REQ, (Nettention.Proud.RmiID)5040);
	}

	public bool BloodBrotherRequest_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5040;// BloodBrotherRequest_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,leaderAccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRequest_REQ, (Nettention.Proud.RmiID)5040);
	}

	/// <summary>
	/// Call 5041 writes a JEventBuff, two longs, a bool and a string; agreeState carries the agree
	/// or refuse choice inside one call rather than through two IDs.
	/// </summary>
	private const string RmiName_BloodBrotherAgreeOrRefuse_REQ = "BloodBrotherAgreeOrRefuse_REQ";
	/// <summary>
	/// Writes jbuffUsers, troopId, agreeAccountId, agreeState and msg after ID 5041 and sends to
	/// one host.
	/// </summary>
	public bool BloodBrotherAgreeOrRefuse_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long agreeAccountId, bool agreeState, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5041;// BloodBrotherAgreeOrRefuse_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,agreeAccountId );
		Nettention.Proud.Marshaler.Write(__msg,agreeState );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_REQ, (Nettention.Proud.RmiID)5041);
	}

	public bool BloodBrotherAgreeOrRefuse_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long agreeAccountId, bool agreeState, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5041;// BloodBrotherAgreeOrRefuse_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,agreeAccountId );
		Nettention.Proud.Marshaler.Write(__msg,agreeState );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherAgreeOrRefuse_REQ, (Nettention.Proud.RmiID)5041);
	}

	/// <summary>
	/// Call 5042 repeats the JEventBuff, long, long, string layout of 5040, so only the ID
	/// separates them.
	/// </summary>
	private const string RmiName_BloodBrotherRealEnter_REQ = "BloodBrotherRealEnter_REQ";
	/// <summary>
	/// Writes jbuffUsers, troopId, leaderAccountId and msg after ID 5042 and sends to one host.
	/// </summary>
	public bool BloodBrotherRealEnter_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5042;// BloodBrotherRealEnter_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,leaderAccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_BloodBrotherRealEnter_REQ, (Nettention.Proud.RmiID)5042);
	}

	public bool BloodBrotherRealEnter_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, long leaderAccountId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5042;// BloodBrotherRealEnter_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,leaderAccountId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherRealEnter_REQ, (Nettention.Proud.RmiID)5042);
	}

	/// <summary>
	/// Call 5043 writes a JEventBuff, a long troopId and a string.
	/// </summary>
	private const string RmiName_BloodBrotherCreateSuc_REQ = "BloodBrotherCreateSuc_REQ";
	/// <summary>
	/// Writes jbuffUsers, troopId and msg after ID 5043 and sends to one host.
	/// </summary>
	public bool BloodBrotherCreateSuc_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5043;// BloodBrotherCreateSuc_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_BloodBrotherCreateSuc_REQ, (Nettention.Proud.RmiID)5043);
	}

	public bool BloodBrotherCreateSuc_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, long troopId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5043;// BloodBrotherCreateSuc_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,troopId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherCreateSuc_REQ, (Nettention.Proud.RmiID)5043);
	}

	/// <summary>
	/// Call 5044 looks like 5043 but its middle value, bloodTeamId, is an int rather than a long,
	/// so the two layouts differ in width as well as in ID.
	/// </summary>
	private const string RmiName_BloodBrotherDissolveSuc_REQ = "BloodBrotherDissolveSuc_REQ";
	/// <summary>
	/// Writes jbuffUsers, bloodTeamId and msg after ID 5044 and sends to one host.
	/// </summary>
	public bool BloodBrotherDissolveSuc_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, int bloodTeamId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5044;// BloodBrotherDissolveSuc_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,bloodTeamId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_BloodBrotherDissolveSuc_REQ, (Nettention.Proud.RmiID)5044);
	}

	public bool BloodBrotherDissolveSuc_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jbuffUsers, int bloodTeamId, string msg)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5044;// BloodBrotherDissolveSuc_REQ
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jbuffUsers );
		Nettention.Proud.Marshaler.Write(__msg,bloodTeamId );
		Nettention.Proud.Marshaler.Write(__msg,msg );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_BloodBrotherDissolveSuc_REQ, (Nettention.Proud.RmiID)5044);
	}

	/// <summary>
	/// Call 5045 writes five values: a string, a long, a string, an int and a bool. The two
	/// strings, msg and nickName, are separated only by their positions around toAccountId.
	/// </summary>
	private const string RmiName_InviteResponse_REQ = "InviteResponse_REQ";
	/// <summary>
	/// Writes msg, toAccountId, nickName, funType and accetped after ID 5045; the parameter
	/// spelling accetped stays as declared. Sends to one host.
	/// </summary>
	public bool InviteResponse_REQ( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , string msg, long toAccountId, string nickName, int funType, bool accetped)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5045;// InviteResponse_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,toAccountId );
		Nettention.Proud.Marshaler.Write(__msg,nickName );
		Nettention.Proud.Marshaler.Write(__msg,funType );
		Nettention.Proud.Marshaler.Write(__msg,accetped );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_InviteResponse_REQ, (Nettention.Proud.RmiID)5045);
	}

	public bool InviteResponse_REQ( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , string msg, long toAccountId, string nickName, int funType, bool accetped)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5045;// InviteResponse_REQ
		__msg.Write(__rmiID);
		
		Nettention.Proud.Marshaler.Write(__msg,msg );
		Nettention.Proud.Marshaler.Write(__msg,toAccountId );
		Nettention.Proud.Marshaler.Write(__msg,nickName );
		Nettention.Proud.Marshaler.Write(__msg,funType );
		Nettention.Proud.Marshaler.Write(__msg,accetped );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_InviteResponse_REQ, (Nettention.Proud.RmiID)5045);
	}

	/// <summary>
	/// Call 5046, the highest ID in this file, carries only a single JEventBuff written by
	/// JP2P.JMarshaler, so any structure inside the payload is whatever that buffer holds.
	/// </summary>
	private const string RmiName_Message_Send = "Message_Send";
	/// <summary>
	/// Writes jEvt after ID 5046 and sends to one host.
	/// </summary>
	public bool Message_Send( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jEvt)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5046;// Message_Send
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jEvt );
		
		
		return RmiSend(new Nettention.Proud.HostID[1] {remote}, rmiContext, __msg, RmiName_Message_Send, (Nettention.Proud.RmiID)5046);
	}

	/// <summary>
	/// Array form of 5046: one JEventBuff written once and delivered to every host in remotes
	/// through a single RmiSend.
	/// </summary>
	public bool Message_Send( Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff jEvt)
	{
		Nettention.Proud.Message __msg=new Nettention.Proud.Message();
		__msg.SimplePacketMode = base.core.IsSimplePacketMode();
		
		Nettention.Proud.RmiID __rmiID=(Nettention.Proud.RmiID)5046;// Message_Send
		__msg.Write(__rmiID);
		
		JP2P.JMarshaler.Write(__msg,jEvt );
		
		
		return RmiSend(remotes, rmiContext, __msg, RmiName_Message_Send, (Nettention.Proud.RmiID)5046);
	}

	#endregion

	/// <summary>
	/// The ID list reported to the base class is taken from Common.RmiIDList rather than built from
	/// the 5001 to 5046 literals above, so adding or renumbering a call here does not change what
	/// this method returns.
	/// </summary>
	public override Nettention.Proud.RmiID[] GetRmiIDList() { return Common.RmiIDList;}

	/// <summary>
	/// Holds the label of the lowest-numbered call, Login_REQ, ID 5001, the first one declared in
	/// this class.
	/// </summary>
	private const string RmiName_First = "Login_REQ";
}
}
