/*
 * Builds outgoing remote-call messages for eight PK calls on the Proud networking layer and passes
 * them to the inherited RmiSend. Each call has two overloads. One takes a single HostID and wraps
 * it in a one-element array. The other takes an array of recipients. Both create a new Message,
 * copy the packet mode from core, write the call's RmiID from Common, then write the arguments in
 * parameter order. JEventBuff values are written with JP2P.JMarshaler and ints and bools with
 * Marshaler, so a receiver must read fields in exactly this order for each ID.
 */
using Nettention.Proud;
using JEvtSys;


namespace PKS2C
{
	public class Proxy : RmiProxy
	{
		/// <summary>
		/// These name strings are only passed to RmiSend as the fifth argument next to the RmiID.
		/// They are never written into the message body.
		/// </summary>
		private const string RmiName_PKLogin_NOT = "PKLogin_NOT";
		private const string RmiName_PKSetTeam_ACK = "PKSetTeam_ACK";
		private const string RmiName_PKSetTeam_NOT = "PKSetTeam_NOT";
		private const string RmiName_PKStart_NOT = "PKStart_NOT";
		private const string RmiName_PKLeave_NOT = "PKLeave_NOT";
		private const string RmiName_PKBattleEnd_NOT = "PKBattleEnd_NOT";
		private const string RmiName_PKError = "PKError";
		private const string RmiName_PKAllLoadingFinish_NOT = "PKAllLoadingFinish_NOT";

		/// <summary>
		/// Holds the same text as RmiName_PKLogin_NOT, which is the first name declared above.
		/// </summary>
		private const string RmiName_First = "PKLogin_NOT";

		public Proxy()
		{
		}

		public bool PKLogin_NOT(HostID remote, RmiContext rmiContext, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// The mode is read from core each time a message is built, so a change to core's
			// setting affects every message built after it.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKLogin_NOT;

			// The RmiID must be the first thing in the message, ahead of any argument, because the
			// receiver needs it to pick how to read the rest.
			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg,jInfo);




			// Wrapping the single target in a one-element array lets this overload use the same
			// array-based RmiSend call as the multi-target overload.
			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			// The bool returned here is RmiSend's result, passed back unchanged; this method adds
			// no checks of its own.
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKLogin_NOT, __rmiID);
		}
		
		public bool PKLogin_NOT(HostID[] remotes, RmiContext rmiContext, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKLogin_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg,jInfo);





			// The caller's array goes straight to RmiSend. Nothing here checks it for null, empty
			// or duplicate entries.
			return RmiSend(remotes, rmiContext, __msg, RmiName_PKLogin_NOT, __rmiID);

		}

		public bool PKSetTeam_ACK(HostID remote, RmiContext rmiContext, int nRet)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKSetTeam_ACK;

			__msg.Write(__rmiID);
			// Sends a single int result code, written after the ID.
			Marshaler.Write(__msg,nRet);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKSetTeam_ACK, __rmiID);
		}
		
		public bool PKSetTeam_ACK(HostID[] remotes, RmiContext rmiContext, int nRet)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKSetTeam_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg,nRet);





			return RmiSend(remotes, rmiContext, __msg, RmiName_PKSetTeam_ACK, __rmiID);

		}

		public bool PKSetTeam_NOT(HostID remote, RmiContext rmiContext, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKSetTeam_NOT;

			__msg.Write(__rmiID);
			// The JEventBuff is written by JP2P.JMarshaler, not Marshaler, so its layout on the
			// wire depends on that marshaler.
			JP2P.JMarshaler.Write(__msg,jInfo);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKSetTeam_NOT, __rmiID);
		}
		
		public bool PKSetTeam_NOT(HostID[] remotes, RmiContext rmiContext, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKSetTeam_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg,jInfo);





			return RmiSend(remotes, rmiContext, __msg, RmiName_PKSetTeam_NOT, __rmiID);

		}

		public bool PKStart_NOT(HostID remote, RmiContext rmiContext, JEventBuff jInfo, int nAdminHostID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKStart_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg,jInfo);
			// nAdminHostID is written after jInfo. Swapping these two lines would change the wire
			// layout, and a receiver reading in the old order would decode the wrong fields.
			Marshaler.Write(__msg,nAdminHostID);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKStart_NOT, __rmiID);
		}
		
		public bool PKStart_NOT(HostID[] remotes, RmiContext rmiContext, JEventBuff jInfo, int nAdminHostID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKStart_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg,jInfo);
			Marshaler.Write(__msg,nAdminHostID);





			return RmiSend(remotes, rmiContext, __msg, RmiName_PKStart_NOT, __rmiID);

		}

		public bool PKLeave_NOT(HostID remote, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKLeave_NOT;

			// PKLeave_NOT has no arguments, so the message holds only the RmiID.
			__msg.Write(__rmiID);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKLeave_NOT, __rmiID);
		}
		
		public bool PKLeave_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKLeave_NOT;

			__msg.Write(__rmiID);




			return RmiSend(remotes, rmiContext, __msg, RmiName_PKLeave_NOT, __rmiID);

		}

		public bool PKBattleEnd_NOT(HostID remote, RmiContext rmiContext, int ret, bool success, int star, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKBattleEnd_NOT;

			__msg.Write(__rmiID);
			// The field order is ret, success, star, then jInfo. For example, ret 0, success true
			// and star 3 are written in that order before the event buffer.
			Marshaler.Write(__msg,ret);
			Marshaler.Write(__msg,success);
			Marshaler.Write(__msg,star);
			JP2P.JMarshaler.Write(__msg,jInfo);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKBattleEnd_NOT, __rmiID);
		}
		
		public bool PKBattleEnd_NOT(HostID[] remotes, RmiContext rmiContext, int ret, bool success, int star, JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKBattleEnd_NOT;

			__msg.Write(__rmiID);
			// Uses the same field order as the single-target overload, so both overloads produce
			// identical message bodies.
			Marshaler.Write(__msg,ret);
			Marshaler.Write(__msg,success);
			Marshaler.Write(__msg,star);
			JP2P.JMarshaler.Write(__msg,jInfo);





			return RmiSend(remotes, rmiContext, __msg, RmiName_PKBattleEnd_NOT, __rmiID);

		}

		public bool PKError(HostID remote, RmiContext rmiContext, int cmd, int ret)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKError;

			__msg.Write(__rmiID);
			// cmd is written before ret, and a receiver must read the two ints in that order.
			Marshaler.Write(__msg,cmd);
			Marshaler.Write(__msg,ret);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKError, __rmiID);
		}
		
		public bool PKError(HostID[] remotes, RmiContext rmiContext, int cmd, int ret)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKError;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg,cmd);
			Marshaler.Write(__msg,ret);





			return RmiSend(remotes, rmiContext, __msg, RmiName_PKError, __rmiID);

		}

		public bool PKAllLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKAllLoadingFinish_NOT;

			// Like PKLeave_NOT, this call sends only the ID with no payload.
			__msg.Write(__rmiID);




			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;

			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_PKAllLoadingFinish_NOT, __rmiID);
		}
		
		public bool PKAllLoadingFinish_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.PKAllLoadingFinish_NOT;

			__msg.Write(__rmiID);




			return RmiSend(remotes, rmiContext, __msg, RmiName_PKAllLoadingFinish_NOT, __rmiID);

		}

		/// <summary>
		/// Returns the ID list kept in Common, which is the same Common that supplies the RmiID
		/// each send method writes.
		/// </summary>
		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }
	}
}
