/*
 * Builds and sends server-to-client remote calls through the Nettention.Proud messaging layer,
 * with a pair of public methods for each call. Each method creates a fresh Message and copies the
 * simple-packet setting from the base core. It then writes the call's numeric RmiID, followed by
 * its arguments in declaration order. Finally it hands the message to RmiSend along with the
 * call's name constant and the same ID. The single-host overload wraps its HostID in a one-element
 * array so that both overloads reach RmiSend the same way, and the class keeps no state of its own
 * beyond constants.
 */
namespace S2C {
	using Nettention.Proud;

	/// <summary>
	/// The RmiIDs run from 4001 to 4018 in the same order as the name constants below. Every send
	/// method reads base.core to set the packet mode, so the base core has to be in place before
	/// any of them is called.
	/// </summary>
	public class Proxy : Nettention.Proud.RmiProxy {
	
		/// <summary>
		/// Each name constant's text is the same as the method that uses it, and it is passed as
		/// the name argument of RmiSend for that call alone; a renamed method and its constant
		/// change together.
		/// </summary>
		const string RmiName_PVPMatchResult = "PVPMatchResult";

		const string RmiName_PVPFinish_ACK = "PVPFinish_ACK";

		const string RmiName_PVPAllLoadingFinish_NOT = "PVPAllLoadingFinish_NOT";

		const string RmiName_S2CPingTime = "S2CPingTime";

		const string RmiName_BetLogin_ACK = "BetLogin_ACK";

		const string RmiName_BetError_ACK = "BetError_ACK";

		const string RmiName_BetBeginMatching_ACK = "BetBeginMatching_ACK";

		const string RmiName_BetMatch_ACK = "BetMatch_ACK";

		const string RmiName_BetSetTeam_ACK = "BetSetTeam_ACK";

		const string RmiName_BetBeginPrepare_ACK = "BetBeginPrepare_ACK";

		const string RmiName_BetPrepareFinish_ACK = "BetPrepareFinish_ACK";

		const string RmiName_BetAllLoadingFinish_NOT = "BetAllLoadingFinish_NOT";

		const string RmiName_BetFinish_ACK = "BetFinish_ACK";

		const string RmiName_BetMatch_Cancel_ACK = "BetMatch_Cancel_ACK";

		const string RmiName_BetTakeoff = "BetTakeoff";

		const string RmiName_BetLeava = "BetLeava";

		const string RmiName_PVPHBPause_NOT = "PVPHBPause_NOT";

		const string RmiName_PVPHBResume_NOT = "PVPHBResume_NOT";

		/// <summary>
		/// RmiName_First aliases the name of the lowest-ID call, 4001. Because it is a compile-time
		/// constant, it reads "PVPMatchResult" and moves only if this line is edited.
		/// </summary>
		const string RmiName_First = RmiName_PVPMatchResult;


		/// <summary>
		/// The parameterless constructor only runs the RmiProxy base constructor; no fields of this
		/// class are set here.
		/// </summary>
		public Proxy() : base() {
		}

		/// <summary>
		/// Sends call 4001 to one host. The returned bool is whatever RmiSend reports. This method
		/// adds no checks of its own, so every argument, including jTargetInfo, goes to the
		/// marshalers as given.
		/// </summary>
		public bool PVPMatchResult(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess,int nRoomUID , JEvtSys.JEventBuff jTargetInfo,int nAdminHostID ,bool bBotMatch,int nRemainTimeSec  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			// SimplePacketMode is read from the core on each call rather than cached, so a change
			// to the core's mode applies to the next message built.
			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4001;
				// The RmiID is the first value in the payload, and the arguments begin right after
				// it. The same pattern, ID first and then arguments, holds for every method in the
				// class.
				__msg.Write(__id);
		// The order of these writes is the wire layout. A reader of message 4001 has to take bool,
		// int, event buffer, int, bool, int in exactly this sequence, so reordering these writes
		// without changing the reader breaks decoding.
		Nettention.Proud.Marshaler.Write(__msg, bSuccess);
		Nettention.Proud.Marshaler.Write(__msg, nRoomUID);
		// JEventBuff arguments are written with JP2P.JMarshaler.Write, while the built-in types go
		// through Nettention.Proud.Marshaler. This split holds for every JEventBuff argument in
		// the class.
		JP2P.JMarshaler.Write(__msg, jTargetInfo);
		Nettention.Proud.Marshaler.Write(__msg, nAdminHostID);
		Nettention.Proud.Marshaler.Write(__msg, bBotMatch);
		Nettention.Proud.Marshaler.Write(__msg, nRemainTimeSec);

			// Wrapping the single host in a one-element array lets this overload share RmiSend
			// with the array overload; sending to host H gives remoteList = { H }.
			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			// The ID is passed again next to the name constant, separately from the copy already
			// written into __msg, so both places carry 4001 and have to stay equal.
			return RmiSend(remoteList, rmiContext, __msg, RmiName_PVPMatchResult, (Nettention.Proud.RmiID)4001);
		}

		/// <summary>
		/// This is the array overload of call 4001. It builds one Message and passes the whole
		/// remotes array to RmiSend in a single call; with remotes = { A, B }, one message with ID
		/// 4001 and the six arguments is handed over once.
		/// </summary>
		public bool PVPMatchResult(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool bSuccess,int nRoomUID , JEvtSys.JEventBuff jTargetInfo,int nAdminHostID ,bool bBotMatch,int nRemainTimeSec  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4001;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, bSuccess);
		Nettention.Proud.Marshaler.Write(__msg, nRoomUID);
		JP2P.JMarshaler.Write(__msg, jTargetInfo);
		Nettention.Proud.Marshaler.Write(__msg, nAdminHostID);
		Nettention.Proud.Marshaler.Write(__msg, bBotMatch);
		Nettention.Proud.Marshaler.Write(__msg, nRemainTimeSec);

			// No array is allocated here. remotes goes to RmiSend exactly as the caller supplied
			// it, so an empty or null array is not filtered by this method.
			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPMatchResult, (Nettention.Proud.RmiID)4001);
		}

		/// <summary>
		/// Traced payload of call 4002: ID 4002, then bSuccess, bWin, byLeague through the byte
		/// overload, and nScore as an int.
		/// </summary>
		public bool PVPFinish_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess,bool bWin,byte byLeague,int nScore  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4002;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, bSuccess);
		Nettention.Proud.Marshaler.Write(__msg, bWin);
		// byLeague is declared as byte, so the byte overload of Marshaler.Write is chosen.
		// Changing its type here would change the field a reader expects at this position.
		Nettention.Proud.Marshaler.Write(__msg, byLeague);
		Nettention.Proud.Marshaler.Write(__msg, nScore);

			// This is the same one-element wrapping as in call 4001; the payload is complete
			// before the array is made.
			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_PVPFinish_ACK, (Nettention.Proud.RmiID)4002);
		}

		public bool PVPFinish_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, bool bSuccess,bool bWin,byte byLeague,int nScore  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4002;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, bSuccess);
		Nettention.Proud.Marshaler.Write(__msg, bWin);
		Nettention.Proud.Marshaler.Write(__msg, byLeague);
		Nettention.Proud.Marshaler.Write(__msg, nScore);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPFinish_ACK, (Nettention.Proud.RmiID)4002);
		}

		/// <summary>
		/// Call 4003 carries no arguments. Its payload is only the RmiID, so the ID alone tells the
		/// receiver which notice arrived.
		/// </summary>
		public bool PVPAllLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4003;
				__msg.Write(__id);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_PVPAllLoadingFinish_NOT, (Nettention.Proud.RmiID)4003);
		}

		public bool PVPAllLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4003;
				// With no arguments, the array overload differs from the single-host one only in
				// passing remotes straight to RmiSend.
				__msg.Write(__id);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPAllLoadingFinish_NOT, (Nettention.Proud.RmiID)4003);
		}

		/// <summary>
		/// Call 4004 sends one float. C# does not narrow a double to float implicitly, so a caller
		/// holding a double must cast it before calling.
		/// </summary>
		public bool S2CPingTime(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , float time  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4004;
				__msg.Write(__id);
		// time goes through the float overload of Marshaler.Write, which fixes the single field's
		// type for the reader.
		Nettention.Proud.Marshaler.Write(__msg, time);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_S2CPingTime, (Nettention.Proud.RmiID)4004);
		}

		public bool S2CPingTime(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, float time  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4004;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, time);

			return RmiSend(remotes, rmiContext, __msg, RmiName_S2CPingTime, (Nettention.Proud.RmiID)4004);
		}

		/// <summary>
		/// Call 4005 carries a single JEventBuff, userInfo, and nothing after it.
		/// </summary>
		public bool BetLogin_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff userInfo  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4005;
				__msg.Write(__id);
		// Whatever userInfo holds is serialized by JMarshaler. This method neither inspects nor
		// copies the buffer before writing.
		JP2P.JMarshaler.Write(__msg, userInfo);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetLogin_ACK, (Nettention.Proud.RmiID)4005);
		}

		public bool BetLogin_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff userInfo  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4005;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, userInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetLogin_ACK, (Nettention.Proud.RmiID)4005);
		}

		/// <summary>
		/// Call 4006 writes error as an int and then info as a string. Because the int comes first,
		/// a reader takes the code before the text.
		/// </summary>
		public bool BetError_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error,string info  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4006;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);
		// info is the last field, so the string ends this payload.
		Nettention.Proud.Marshaler.Write(__msg, info);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetError_ACK, (Nettention.Proud.RmiID)4006);
		}

		public bool BetError_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int error,string info  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4006;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);
		Nettention.Proud.Marshaler.Write(__msg, info);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetError_ACK, (Nettention.Proud.RmiID)4006);
		}

		/// <summary>
		/// Call 4007 and call 4014 have the same shape, a lone int named error, and differ only in
		/// ID and name constant; the ID is the only thing in the payload that tells them apart.
		/// </summary>
		public bool BetBeginMatching_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4007;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetBeginMatching_ACK, (Nettention.Proud.RmiID)4007);
		}

		public bool BetBeginMatching_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int error  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4007;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetBeginMatching_ACK, (Nettention.Proud.RmiID)4007);
		}

		/// <summary>
		/// Calls 4008, 4011 and 4013 each send one JEventBuff named buff. As with 4007 and 4014,
		/// only the leading ID distinguishes these payloads.
		/// </summary>
		public bool BetMatch_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4008;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetMatch_ACK, (Nettention.Proud.RmiID)4008);
		}

		public bool BetMatch_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4008;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetMatch_ACK, (Nettention.Proud.RmiID)4008);
		}

		/// <summary>
		/// Call 4009 writes accountId as a long, then pos and unitId as ints, in that order.
		/// </summary>
		public bool BetSetTeam_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId,int pos,int unitId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4009;
				__msg.Write(__id);
		// accountId is a long parameter, so the long overload of Marshaler.Write is chosen. The
		// same holds for the account fields of 4010, 4016, 4017 and 4018.
		Nettention.Proud.Marshaler.Write(__msg, accountId);
		Nettention.Proud.Marshaler.Write(__msg, pos);
		Nettention.Proud.Marshaler.Write(__msg, unitId);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetSetTeam_ACK, (Nettention.Proud.RmiID)4009);
		}

		public bool BetSetTeam_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long accountId,int pos,int unitId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4009;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, accountId);
		Nettention.Proud.Marshaler.Write(__msg, pos);
		Nettention.Proud.Marshaler.Write(__msg, unitId);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetSetTeam_ACK, (Nettention.Proud.RmiID)4009);
		}

		/// <summary>
		/// Call 4010 sends only accountId after the ID.
		/// </summary>
		public bool BetBeginPrepare_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4010;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, accountId);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetBeginPrepare_ACK, (Nettention.Proud.RmiID)4010);
		}

		public bool BetBeginPrepare_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long accountId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4010;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, accountId);

			// Like every array overload, this one skips the wrapping step and passes remotes
			// unchanged.
			return RmiSend(remotes, rmiContext, __msg, RmiName_BetBeginPrepare_ACK, (Nettention.Proud.RmiID)4010);
		}

		public bool BetPrepareFinish_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4011;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetPrepareFinish_ACK, (Nettention.Proud.RmiID)4011);
		}

		public bool BetPrepareFinish_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4011;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetPrepareFinish_ACK, (Nettention.Proud.RmiID)4011);
		}

		/// <summary>
		/// Call 4012, like 4003, is an ID-only message with no arguments.
		/// </summary>
		public bool BetAllLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4012;
				__msg.Write(__id);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetAllLoadingFinish_NOT, (Nettention.Proud.RmiID)4012);
		}

		public bool BetAllLoadingFinish_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4012;
				__msg.Write(__id);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetAllLoadingFinish_NOT, (Nettention.Proud.RmiID)4012);
		}

		/// <summary>
		/// Call 4013 writes one JEventBuff after ID 4013; its layout matches 4008 and 4011 field
		/// for field.
		/// </summary>
		public bool BetFinish_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4013;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetFinish_ACK, (Nettention.Proud.RmiID)4013);
		}

		public bool BetFinish_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff buff  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4013;
				__msg.Write(__id);
		JP2P.JMarshaler.Write(__msg, buff);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetFinish_ACK, (Nettention.Proud.RmiID)4013);
		}

		/// <summary>
		/// Call 4014 mirrors 4007 apart from its ID and name constant.
		/// </summary>
		public bool BetMatch_Cancel_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4014;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetMatch_Cancel_ACK, (Nettention.Proud.RmiID)4014);
		}

		public bool BetMatch_Cancel_ACK(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int error  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4014;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, error);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetMatch_Cancel_ACK, (Nettention.Proud.RmiID)4014);
		}

		/// <summary>
		/// Call 4015 writes moneyType and then v, both ints. Swapping the two at a call site still
		/// compiles because they share a type, so the caller's order is the only thing that keeps
		/// them apart.
		/// </summary>
		public bool BetTakeoff(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int moneyType,int v  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4015;
				__msg.Write(__id);
		// moneyType precedes v on the wire; a reader takes the first int as moneyType.
		Nettention.Proud.Marshaler.Write(__msg, moneyType);
		Nettention.Proud.Marshaler.Write(__msg, v);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetTakeoff, (Nettention.Proud.RmiID)4015);
		}

		public bool BetTakeoff(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, int moneyType,int v  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4015;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, moneyType);
		Nettention.Proud.Marshaler.Write(__msg, v);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetTakeoff, (Nettention.Proud.RmiID)4015);
		}

		/// <summary>
		/// Call 4016 sends one long, accountId, after its ID.
		/// </summary>
		public bool BetLeava(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4016;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, accountId);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_BetLeava, (Nettention.Proud.RmiID)4016);
		}

		public bool BetLeava(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long accountId  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4016;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, accountId);

			return RmiSend(remotes, rmiContext, __msg, RmiName_BetLeava, (Nettention.Proud.RmiID)4016);
		}

		/// <summary>
		/// Call 4017 writes nAccountUID as a long, followed by sDBIdx and sDisconnectCnt as shorts.
		/// Each short goes through the short overload of Marshaler.Write.
		/// </summary>
		public bool PVPHBPause_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID,short sDBIdx,short sDisconnectCnt  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4017;
				__msg.Write(__id);
		// The long comes first and the two shorts follow in the order declared, so a reader takes
		// the account value, then sDBIdx, then sDisconnectCnt.
		Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg, sDBIdx);
		Nettention.Proud.Marshaler.Write(__msg, sDisconnectCnt);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_PVPHBPause_NOT, (Nettention.Proud.RmiID)4017);
		}

		public bool PVPHBPause_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long nAccountUID,short sDBIdx,short sDisconnectCnt  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4017;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg, sDBIdx);
		Nettention.Proud.Marshaler.Write(__msg, sDisconnectCnt);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPHBPause_NOT, (Nettention.Proud.RmiID)4017);
		}

		/// <summary>
		/// Call 4018 is 4017 without the final sDisconnectCnt: a long, then one short.
		/// </summary>
		public bool PVPHBResume_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID,short sDBIdx  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4018;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg, sDBIdx);

			Nettention.Proud.HostID[] remoteList = new Nettention.Proud.HostID[] { remote };
			return RmiSend(remoteList, rmiContext, __msg, RmiName_PVPHBResume_NOT, (Nettention.Proud.RmiID)4018);
		}

		/// <summary>
		/// The array overload of 4018 writes the same two fields and passes remotes unchanged to
		/// RmiSend.
		/// </summary>
		public bool PVPHBResume_NOT(Nettention.Proud.HostID[] remotes, Nettention.Proud.RmiContext rmiContext, long nAccountUID,short sDBIdx  )
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();

			__msg.SimplePacketMode = base.core.IsSimplePacketMode();
			#pragma warning disable 0219 
				const Nettention.Proud.RmiID __id = (Nettention.Proud.RmiID)4018;
				__msg.Write(__id);
		Nettention.Proud.Marshaler.Write(__msg, nAccountUID);
		Nettention.Proud.Marshaler.Write(__msg, sDBIdx);

			return RmiSend(remotes, rmiContext, __msg, RmiName_PVPHBResume_NOT, (Nettention.Proud.RmiID)4018);
		}
		/// <summary>
		/// GetRmiIDList does not list the IDs itself; it returns Common.RmiIDList. That list, not
		/// this class, is what the base class receives when it asks for the IDs, so 4001 to 4018
		/// need to match what it holds.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList() { return Common.RmiIDList; }
	}
}
