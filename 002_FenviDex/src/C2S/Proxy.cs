/*
 * Builds and sends client-to-server remote calls over ProudNet. Each public method creates a
 * Message and copies the core's packet mode onto it. It then writes the call's RmiID from Common,
 * followed by the call's arguments in a fixed order, and passes the result to RmiSend together
 * with a name constant and the same ID. Every call has two overloads: one takes a single HostID
 * and wraps it in a one-element array, and the other sends to a caller-supplied array of hosts.
 * Because the arguments are written back to back with nothing between them, the receiving side
 * must read the same types in the same order.
 */
namespace C2S
{
	/// <summary>
	/// Each public method returns the bool that RmiSend gives back, so callers see the send outcome
	/// directly; nothing here retries or queues. base.core is dereferenced on every call, so the
	/// proxy must be attached to a core before any of these methods is used.
	/// </summary>
	public class Proxy : Nettention.Proud.RmiProxy
	{
		/// <summary>
		/// Each name constant is passed to RmiSend next to the matching Common ID, so a call's name
		/// and ID always travel together; renaming one of these changes only the name passed to
		/// RmiSend, not the ID written into the message.
		/// </summary>
		private const string RmiName_PVPMatchStart = "PVPMatchStart";
		private const string RmiName_PVP_TestJoin = "PVP_TestJoin";
		private const string RmiName_PVPLeave_NOT = "PVPLeave_NOT";
		private const string RmiName_PVPFinish_REQ = "PVPFinish_REQ";
		private const string RmiName_PVPBotFinish_REQ = "PVPBotFinish_REQ";
		private const string RmiName_PVPLoadingFinish_NOT = "PVPLoadingFinish_NOT";
		private const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
		private const string RmiName_C2SPingTime = "C2SPingTime";
		private const string RmiName_BetLogin = "BetLogin";
		private const string RmiName_BetQuickMatch = "BetQuickMatch";
		private const string RmiName_BetMatchCancel = "BetMatchCancel";
		private const string RmiName_BetSetTeam = "BetSetTeam";
		private const string RmiName_BetPrepareFinish = "BetPrepareFinish";
		private const string RmiName_BetLoadingFinish_NOT = "BetLoadingFinish_NOT";
		private const string RmiName_BetFinish = "BetFinish";
		/// <summary>
		/// Aliases the name of PVPMatchStart, the first call declared in this class.
		/// </summary>
		private const string RmiName_First = RmiName_PVPMatchStart;
		/// <summary>
		/// Has no setup of its own; the core and the sending machinery come from RmiProxy.
		/// </summary>
		public Proxy()
		{
		}

		/// <summary>
		/// Writes the ID, then nAccountUID (long), sAuthCode (short), the three unit UIDs (long
		/// each) and serverId (int), in that order. For example, a call with account 10, code 3,
		/// units 1, 2, 3 and server 7 produces the ID followed by 10, 3, 1, 2, 3, 7.
		/// </summary>
		public bool PVPMatchStart(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, long nUnitUID1, long nUnitUID2, long nUnitUID3, int serverId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// Taken from the core on every call rather than cached, so the message always matches
			// the core's current mode at send time.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPMatchStart;
			// The ID goes in before any argument, so the receiver can pick the handler before it
			// reads the payload.
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
			Nettention.Proud.Marshaler.Write(__msg, sAuthCode);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID1);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID2);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID3);
			Nettention.Proud.Marshaler.Write(__msg, serverId);
			// RmiSend takes an array, so the single target is wrapped in a one-element array.
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVPMatchStart, Common.PVPMatchStart );
		}
		/// <summary>
		/// Produces the same payload as the single-host overload but hands remotes to RmiSend
		/// unchanged; any handling of an empty or null array is left to RmiSend.
		/// </summary>
		public bool PVPMatchStart(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, long nUnitUID1, long nUnitUID2, long nUnitUID3, int serverId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPMatchStart;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
			Nettention.Proud.Marshaler.Write(__msg, sAuthCode);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID1);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID2);
			Nettention.Proud.Marshaler.Write(__msg, nUnitUID3);
			Nettention.Proud.Marshaler.Write(__msg, serverId);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPMatchStart, Common.PVPMatchStart );
		}

		/// <summary>
		/// Sends only the ID with no payload; the receiver can tell this call apart from the others
		/// only by that ID.
		/// </summary>
		public bool PVP_TestJoin(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVP_TestJoin;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVP_TestJoin, Common.PVP_TestJoin );
		}
		/// <summary>
		/// Multicast form of the same ID-only message.
		/// </summary>
		public bool PVP_TestJoin(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVP_TestJoin;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVP_TestJoin, Common.PVP_TestJoin );
		}

		/// <summary>
		/// Carries no arguments, so the ID itself is the whole notice.
		/// </summary>
		public bool PVPLeave_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPLeave_NOT;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVPLeave_NOT, Common.PVPLeave_NOT );
		}
		/// <summary>
		/// Same ID-only message, sent to every host in remotes.
		/// </summary>
		public bool PVPLeave_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPLeave_NOT;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPLeave_NOT, Common.PVPLeave_NOT );
		}

		/// <summary>
		/// Writes bStrangeWin, then the event buffer, then times. The buffer sits between two
		/// ProudNet-encoded values, so the reader has to decode it with the matching JMarshaler
		/// read before it can reach times.
		/// </summary>
		public bool PVPFinish_REQ(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bStrangeWin, JEvtSys.JEventBuff buff, int times)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPFinish_REQ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, bStrangeWin);
			// Uses the project's JP2P.JMarshaler, not ProudNet's Marshaler, so the buffer's wire
			// form is whatever that marshaler defines.
			JP2P.JMarshaler.Write(__msg, buff);
			Nettention.Proud.Marshaler.Write(__msg, times);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVPFinish_REQ, Common.PVPFinish_REQ);
		}
		/// <summary>
		/// Multicast overload with the same bool, buffer, int layout.
		/// </summary>
		public bool PVPFinish_REQ(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool bStrangeWin, JEvtSys.JEventBuff buff, int times)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPFinish_REQ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, bStrangeWin);
			JP2P.JMarshaler.Write(__msg, buff);
			Nettention.Proud.Marshaler.Write(__msg, times);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPFinish_REQ, Common.PVPFinish_REQ);
		}

		/// <summary>
		/// Has the same field layout as PVPFinish_REQ, a bool, a buffer and an int, but uses a
		/// different ID. Only the ID tells a receiver which of the two results arrived.
		/// </summary>
		public bool PVPBotFinish_REQ(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bWin, JEvtSys.JEventBuff buff, int times)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPBotFinish_REQ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, bWin);
			JP2P.JMarshaler.Write(__msg, buff);
			Nettention.Proud.Marshaler.Write(__msg, times);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVPBotFinish_REQ, Common.PVPBotFinish_REQ);
		}
		/// <summary>
		/// Multicast overload; writes bWin, the buffer and times in that order.
		/// </summary>
		public bool PVPBotFinish_REQ(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool bWin, JEvtSys.JEventBuff buff, int times)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPBotFinish_REQ;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, bWin);
			JP2P.JMarshaler.Write(__msg, buff);
			Nettention.Proud.Marshaler.Write(__msg, times);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPBotFinish_REQ, Common.PVPBotFinish_REQ);
		}

		/// <summary>
		/// ID-only notice with no payload.
		/// </summary>
		public bool PVPLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPLoadingFinish_NOT;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_PVPLoadingFinish_NOT, Common.PVPLoadingFinish_NOT );
		}
		/// <summary>
		/// ID-only notice sent to each host in remotes.
		/// </summary>
		public bool PVPLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PVPLoadingFinish_NOT;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPLoadingFinish_NOT, Common.PVPLoadingFinish_NOT );
		}

		/// <summary>
		/// Carries nothing beyond the ID, so each send is the smallest message this proxy builds.
		/// </summary>
		public bool HeartBeat_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.HeartBeat_NOT;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_HeartBeat_NOT, Common.HeartBeat_NOT );
		}
		/// <summary>
		/// Multicast form of the ID-only heartbeat.
		/// </summary>
		public bool HeartBeat_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.HeartBeat_NOT;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_HeartBeat_NOT, Common.HeartBeat_NOT );
		}

		/// <summary>
		/// Writes a single float after the ID; the value is passed through exactly as given by the
		/// caller.
		/// </summary>
		public bool C2SPingTime(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float time )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.C2SPingTime;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, time);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_C2SPingTime, Common.C2SPingTime );
		}
		/// <summary>
		/// Multicast form carrying the same single float.
		/// </summary>
		public bool C2SPingTime(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, float time )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.C2SPingTime;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, time);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_C2SPingTime, Common.C2SPingTime );
		}

		/// <summary>
		/// Starts with the same two fields as PVPMatchStart, nAccountUID as a long and sAuthCode as
		/// a short, but then goes straight to serverId with no unit UIDs. A handler must not reuse
		/// the PVPMatchStart reader for it.
		/// </summary>
		public bool BetLogin(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetLogin;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
			Nettention.Proud.Marshaler.Write(__msg, sAuthCode);
			Nettention.Proud.Marshaler.Write(__msg, serverId);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetLogin, Common.BetLogin );
		}
		/// <summary>
		/// Multicast overload with the same long, short, int layout.
		/// </summary>
		public bool BetLogin(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetLogin;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
			Nettention.Proud.Marshaler.Write(__msg, sAuthCode);
			Nettention.Proud.Marshaler.Write(__msg, serverId);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetLogin, Common.BetLogin );
		}

		/// <summary>
		/// Writes one int after the ID.
		/// </summary>
		public bool BetQuickMatch(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int id )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetQuickMatch;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, id);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetQuickMatch, Common.BetQuickMatch );
		}
		/// <summary>
		/// Multicast form with the same single int.
		/// </summary>
		public bool BetQuickMatch(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int id )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetQuickMatch;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, id);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetQuickMatch, Common.BetQuickMatch );
		}

		/// <summary>
		/// ID-only request.
		/// </summary>
		public bool BetMatchCancel(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetMatchCancel;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetMatchCancel, Common.BetMatchCancel );
		}
		/// <summary>
		/// ID-only request sent to each host in remotes.
		/// </summary>
		public bool BetMatchCancel(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetMatchCancel;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetMatchCancel, Common.BetMatchCancel );
		}

		/// <summary>
		/// pos is a byte, so the type already limits it to 0 through 255 before it is written. A
		/// value such as 300 cannot reach this method without an explicit cast that wraps it.
		/// unitId follows pos as an int.
		/// </summary>
		public bool BetSetTeam(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, byte pos, int unitId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetSetTeam;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, pos);
			Nettention.Proud.Marshaler.Write(__msg, unitId);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetSetTeam, Common.BetSetTeam );
		}
		/// <summary>
		/// Multicast overload; writes pos first, then unitId.
		/// </summary>
		public bool BetSetTeam(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, byte pos, int unitId )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetSetTeam;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, pos);
			Nettention.Proud.Marshaler.Write(__msg, unitId);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetSetTeam, Common.BetSetTeam );
		}

		/// <summary>
		/// The three unit IDs are written as int, unlike the long unit UIDs in PVPMatchStart, so
		/// the two sets of values are not interchangeable on the receiving side.
		/// </summary>
		public bool BetPrepareFinish(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int unitId1, int unitId2, int unitId3 )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetPrepareFinish;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, unitId1);
			Nettention.Proud.Marshaler.Write(__msg, unitId2);
			Nettention.Proud.Marshaler.Write(__msg, unitId3);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetPrepareFinish, Common.BetPrepareFinish );
		}
		/// <summary>
		/// Multicast overload writing unitId1, unitId2 and unitId3 in order.
		/// </summary>
		public bool BetPrepareFinish(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int unitId1, int unitId2, int unitId3 )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetPrepareFinish;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, unitId1);
			Nettention.Proud.Marshaler.Write(__msg, unitId2);
			Nettention.Proud.Marshaler.Write(__msg, unitId3);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetPrepareFinish, Common.BetPrepareFinish );
		}

		/// <summary>
		/// ID-only notice.
		/// </summary>
		public bool BetLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetLoadingFinish_NOT;
			__msg.Write(__rmiID);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetLoadingFinish_NOT, Common.BetLoadingFinish_NOT );
		}
		/// <summary>
		/// ID-only notice sent to each host in remotes.
		/// </summary>
		public bool BetLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetLoadingFinish_NOT;
			__msg.Write(__rmiID);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetLoadingFinish_NOT, Common.BetLoadingFinish_NOT );
		}

		/// <summary>
		/// Writes isDraw, then winner as a long, then times. winner is written even when isDraw is
		/// true, so the message length does not depend on the outcome.
		/// </summary>
		public bool BetFinish(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool isDraw, long winner, int times )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetFinish;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, isDraw);
			Nettention.Proud.Marshaler.Write(__msg, winner);
			Nettention.Proud.Marshaler.Write(__msg, times);
			Nettention.Proud.HostID[] __hostIDArray = new Nettention.Proud.HostID[1];
			__hostIDArray[0] = remote;
			
			return RmiSend(__hostIDArray, rmiContext, __msg, RmiName_BetFinish, Common.BetFinish );
		}
		/// <summary>
		/// Multicast overload with the same bool, long, int layout.
		/// </summary>
		public bool BetFinish(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool isDraw, long winner, int times )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.BetFinish;
			__msg.Write(__rmiID);
			Nettention.Proud.Marshaler.Write(__msg, isDraw);
			Nettention.Proud.Marshaler.Write(__msg, winner);
			Nettention.Proud.Marshaler.Write(__msg, times);
			
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetFinish, Common.BetFinish );
		}

		/// <summary>
		/// Returns the shared list from Common, the same class that supplies every ID written
		/// above, so the IDs these methods send come from the same source as the reported list.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList()
		{
			return Common.RmiIDList;
		}
	}
}
