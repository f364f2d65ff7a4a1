/*
 * Builds and sends guild-war messages from the server over ProudNet. Every send method follows the
 * same steps: create a fresh Message, copy core's simple packet mode onto it, write the RmiID
 * taken from Common, marshal the arguments, then call the inherited RmiSend with the hosts,
 * context, message, name constant and id. Integers go through ProudNet's Marshaler and event
 * buffers through JP2P.JMarshaler. The single-host overloads wrap their host in a one-element
 * array, so both overloads end in the same RmiSend call. Each method returns the bool from
 * RmiSend.
 */
using Nettention.Proud;
using JEvtSys;

namespace GuildS2C
{
	/// <summary>
	/// Guild-war server-to-client sender, the counterpart of GuildS2C.Stub. Each message has one
	/// overload for a single host and one for an array of hosts, and both write the same bytes:
	/// the RmiID first, then the arguments in the order the stub reads them. Replies (_ACK) carry
	/// the result code and the payload buffer, pushes (_NOT) the payload buffer;
	/// GWarBattlePVPStart_NOT adds the admin host, and the all-loaded and dual-connect pushes carry
	/// nothing but their id.
	/// </summary>
	public class Proxy : RmiProxy
	{
		/// <summary>
		/// These names are passed to RmiSend together with each RmiID. Each string spells the name
		/// of the method that sends it, so a renamed message needs its constant, its Common id and
		/// both overloads kept in step.
		/// </summary>
		private const string RmiName_GWarLogin_ACK = "GWarLogin_ACK";
		private const string RmiName_GWarMatchApply_ACK = "GWarMatchApply_ACK";
		private const string RmiName_GWarBuffDonateList_ACK = "GWarBuffDonateList_ACK";
		private const string RmiName_GWarBuffDonate_ACK = "GWarBuffDonate_ACK";
		private const string RmiName_GWarMatchCancel_ACK = "GWarMatchCancel_ACK";
		private const string RmiName_GWarBattleJoin_ACK = "GWarBattleJoin_ACK";
		private const string RmiName_GWarBattleJoin_NOT = "GWarBattleJoin_NOT";
		private const string RmiName_GWarBattleMove_NOT = "GWarBattleMove_NOT";
		private const string RmiName_GWarBattlePVPStart_NOT = "GWarBattlePVPStart_NOT";
		private const string RmiName_GWarBattlePVPFinish_NOT = "GWarBattlePVPFinish_NOT";
		private const string RmiName_GWarBattleSkillMagicEye_NOT = "GWarBattleSkillMagicEye_NOT";
		private const string RmiName_GWarBattleSkillMeteo_NOT = "GWarBattleSkillMeteo_NOT";
		private const string RmiName_GWarBattleFinish_NOT = "GWarBattleFinish_NOT";
		private const string RmiName_GWarBattleLeave_ACK = "GWarBattleLeave_ACK";
		private const string RmiName_GWarBattleLeave_NOT = "GWarBattleLeave_NOT";
		private const string RmiName_GWarBattlePVPFinishUserUpdate_NOT = "GWarBattlePVPFinishUserUpdate_NOT";
		private const string RmiName_GWarBattleScore_NOT = "GWarBattleScore_NOT";
		private const string RmiName_GWarBattleSkillMagicEyeFinish_NOT = "GWarBattleSkillMagicEyeFinish_NOT";
		private const string RmiName_GWarBattleSkillSoldierRecovery_NOT = "GWarBattleSkillSoldierRecovery_NOT";
		private const string RmiName_GWarBattlePing_NOT = "GWarBattlePing_NOT";
		private const string RmiName_GWarBattleSkillHaste_ACK = "GWarBattleSkillHaste_ACK";
		private const string RmiName_GWarUserHistory_ACK = "GWarUserHistory_ACK";
		private const string RmiName_GWarBattlePVPAllLoadingFinish_NOT = "GWarBattlePVPAllLoadingFinish_NOT";
		private const string RmiName_GWarBattleSkillMagicEye_ACK = "GWarBattleSkillMagicEye_ACK";
		private const string RmiName_GWarBattleSkillMeteo_ACK = "GWarBattleSkillMeteo_ACK";
		/// <summary>
		/// This is the last name in the list; it belongs to a message whose methods write only the
		/// id.
		/// </summary>
		private const string RmiName_GWarLoginDualConnect_NOT = "GWarLoginDualConnect_NOT";

		/// <summary>
		/// Alias for the GWarLogin_ACK name, the first constant in the list above.
		/// </summary>
		private const string RmiName_First = RmiName_GWarLogin_ACK;

		/// <summary>
		/// The constructor sets nothing up; core and RmiSend come from the RmiProxy base.
		/// </summary>
		public Proxy()
		{
		}

		/// <summary>
		/// Sends the login reply to one host. nRet is written before jInfo, so whoever reads it
		/// must take the int first and then the buffer, or the buffer is read from the wrong
		/// offset.
		/// </summary>
		public bool GWarLogin_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			// This is set before any Write, so the whole message is built under one packet-mode
			// setting.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarLogin_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			// The one-element array lets the single-host form share the array form's RmiSend path.
			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarLogin_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the login reply. The message is built once and passed with the whole
		/// remotes array in a single RmiSend call, with bytes identical to the single-host form.
		/// </summary>
		public bool GWarLogin_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarLogin_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarLogin_ACK, __rmiID);
		}

		/// <summary>
		/// Match-apply reply to one host. It has the login reply's layout, result code then buffer,
		/// and only the RmiID written first tells the two apart.
		/// </summary>
		public bool GWarMatchApply_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarMatchApply_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarMatchApply_ACK, __rmiID);
		}

		/// <summary>
		/// remotes goes to RmiSend as given; this method does no null or empty check of its own.
		/// </summary>
		public bool GWarMatchApply_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarMatchApply_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarMatchApply_ACK, __rmiID);
		}

		/// <summary>
		/// GWarBuffDonateList reply to one host: the id, then nRet through Marshaler, then jInfo
		/// through JMarshaler.
		/// </summary>
		public bool GWarBuffDonateList_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBuffDonateList_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBuffDonateList_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the GWarBuffDonateList reply, with the same three fields in the same
		/// order.
		/// </summary>
		public bool GWarBuffDonateList_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBuffDonateList_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBuffDonateList_ACK, __rmiID);
		}

		/// <summary>
		/// GWarBuffDonate reply to one host. It differs from the list reply above only in its RmiID
		/// and name constant.
		/// </summary>
		public bool GWarBuffDonate_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBuffDonate_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBuffDonate_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the GWarBuffDonate reply; all hosts receive the same nRet and buffer.
		/// </summary>
		public bool GWarBuffDonate_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBuffDonate_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBuffDonate_ACK, __rmiID);
		}

		/// <summary>
		/// Match-cancel reply to one host: id, result code, buffer.
		/// </summary>
		public bool GWarMatchCancel_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarMatchCancel_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarMatchCancel_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the match-cancel reply, built and sent in one call.
		/// </summary>
		public bool GWarMatchCancel_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarMatchCancel_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarMatchCancel_ACK, __rmiID);
		}

		/// <summary>
		/// Battle-join reply to one host. This reply carries nRet; the push of the same name below
		/// does not.
		/// </summary>
		public bool GWarBattleJoin_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleJoin_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleJoin_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-join reply.
		/// </summary>
		public bool GWarBattleJoin_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleJoin_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleJoin_ACK, __rmiID);
		}

		/// <summary>
		/// Battle-join push. After the id only jInfo is written, so a reader takes one buffer here,
		/// while the _ACK of the same name has an int before it.
		/// </summary>
		public bool GWarBattleJoin_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleJoin_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleJoin_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-join push; the same single buffer goes to every host in
		/// remotes.
		/// </summary>
		public bool GWarBattleJoin_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleJoin_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleJoin_NOT, __rmiID);
		}

		/// <summary>
		/// Battle-move push to one host, carrying jInfo only.
		/// </summary>
		public bool GWarBattleMove_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleMove_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleMove_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-move push.
		/// </summary>
		public bool GWarBattleMove_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleMove_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleMove_NOT, __rmiID);
		}

		/// <summary>
		/// PVP-start push. The int comes after the buffer here, the reverse of the _ACK replies:
		/// id, jInfo, then nAdminHostID.
		/// </summary>
		public bool GWarBattlePVPStart_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPStart_NOT;

			__msg.Write(__rmiID);
			// Swapping these two writes would change the byte layout, and the receiver would then
			// read buffer bytes as the host number.
			JP2P.JMarshaler.Write(__msg, jInfo);
			Marshaler.Write(__msg, nAdminHostID);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattlePVPStart_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the PVP-start push; every host in remotes gets the same nAdminHostID.
		/// </summary>
		public bool GWarBattlePVPStart_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPStart_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);
			Marshaler.Write(__msg, nAdminHostID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPStart_NOT, __rmiID);
		}

		/// <summary>
		/// PVP-finish push to one host, with a buffer only.
		/// </summary>
		public bool GWarBattlePVPFinish_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattlePVPFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the PVP-finish push.
		/// </summary>
		public bool GWarBattlePVPFinish_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Push form of MagicEye with a buffer only. The _ACK form further down adds nRet in front.
		/// </summary>
		public bool GWarBattleSkillMagicEye_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEye_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillMagicEye_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the MagicEye push.
		/// </summary>
		public bool GWarBattleSkillMagicEye_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEye_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillMagicEye_NOT, __rmiID);
		}

		/// <summary>
		/// Push form of Meteo with a buffer only; its reply counterpart is
		/// GWarBattleSkillMeteo_ACK.
		/// </summary>
		public bool GWarBattleSkillMeteo_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMeteo_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillMeteo_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the Meteo push.
		/// </summary>
		public bool GWarBattleSkillMeteo_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMeteo_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillMeteo_NOT, __rmiID);
		}

		/// <summary>
		/// Battle-finish push to one host, carrying jInfo only.
		/// </summary>
		public bool GWarBattleFinish_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-finish push.
		/// </summary>
		public bool GWarBattleFinish_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Battle-leave reply to one host, with nRet followed by jInfo.
		/// </summary>
		public bool GWarBattleLeave_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleLeave_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleLeave_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-leave reply.
		/// </summary>
		public bool GWarBattleLeave_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleLeave_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleLeave_ACK, __rmiID);
		}

		/// <summary>
		/// Battle-leave push. Leave exists both as a reply and as a push, and this push has no
		/// nRet, so a receiver tells them apart only by the RmiID.
		/// </summary>
		public bool GWarBattleLeave_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleLeave_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleLeave_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the battle-leave push.
		/// </summary>
		public bool GWarBattleLeave_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleLeave_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleLeave_NOT, __rmiID);
		}

		/// <summary>
		/// PVP-finish user-update push, carrying jInfo only. It has its own RmiID, separate from
		/// GWarBattlePVPFinish_NOT.
		/// </summary>
		public bool GWarBattlePVPFinishUserUpdate_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPFinishUserUpdate_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattlePVPFinishUserUpdate_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the PVP-finish user-update push.
		/// </summary>
		public bool GWarBattlePVPFinishUserUpdate_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPFinishUserUpdate_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPFinishUserUpdate_NOT, __rmiID);
		}

		/// <summary>
		/// Score push to one host, with a buffer only.
		/// </summary>
		public bool GWarBattleScore_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleScore_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleScore_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the score push; one message is shared by all hosts.
		/// </summary>
		public bool GWarBattleScore_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleScore_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleScore_NOT, __rmiID);
		}

		/// <summary>
		/// MagicEye-finish push, carrying jInfo only and using its own RmiID separate from the
		/// MagicEye push and reply.
		/// </summary>
		public bool GWarBattleSkillMagicEyeFinish_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEyeFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillMagicEyeFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the MagicEye-finish push.
		/// </summary>
		public bool GWarBattleSkillMagicEyeFinish_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEyeFinish_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillMagicEyeFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Soldier-recovery push to one host, with a buffer only.
		/// </summary>
		public bool GWarBattleSkillSoldierRecovery_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillSoldierRecovery_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillSoldierRecovery_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the soldier-recovery push.
		/// </summary>
		public bool GWarBattleSkillSoldierRecovery_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillSoldierRecovery_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillSoldierRecovery_NOT, __rmiID);
		}

		/// <summary>
		/// Ping push. Like the other pushes, it writes the id and then jInfo.
		/// </summary>
		public bool GWarBattlePing_NOT(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePing_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattlePing_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the ping push.
		/// </summary>
		public bool GWarBattlePing_NOT(HostID[] remotes, RmiContext rmiContext, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePing_NOT;

			__msg.Write(__rmiID);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePing_NOT, __rmiID);
		}

		/// <summary>
		/// Haste reply to one host, with nRet followed by jInfo. No haste push appears among these
		/// methods.
		/// </summary>
		public bool GWarBattleSkillHaste_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillHaste_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillHaste_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the haste reply.
		/// </summary>
		public bool GWarBattleSkillHaste_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillHaste_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillHaste_ACK, __rmiID);
		}

		/// <summary>
		/// User-history reply to one host: id, result code, buffer.
		/// </summary>
		public bool GWarUserHistory_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarUserHistory_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarUserHistory_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the user-history reply.
		/// </summary>
		public bool GWarUserHistory_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarUserHistory_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarUserHistory_ACK, __rmiID);
		}

		/// <summary>
		/// The message holds nothing but the RmiID, so receiving it is the whole signal and there
		/// are no arguments to read.
		/// </summary>
		public bool GWarBattlePVPAllLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPAllLoadingFinish_NOT;

			__msg.Write(__rmiID);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattlePVPAllLoadingFinish_NOT, __rmiID);
		}

		/// <summary>
		/// Array form with the same id-only message; it lets one call reach every host listed in
		/// remotes.
		/// </summary>
		public bool GWarBattlePVPAllLoadingFinish_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattlePVPAllLoadingFinish_NOT;

			__msg.Write(__rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPAllLoadingFinish_NOT, __rmiID);
		}

		/// <summary>
		/// MagicEye reply. Unlike the push of the same name, it carries nRet before the buffer, and
		/// the two use different RmiIDs.
		/// </summary>
		public bool GWarBattleSkillMagicEye_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEye_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillMagicEye_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the MagicEye reply.
		/// </summary>
		public bool GWarBattleSkillMagicEye_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMagicEye_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillMagicEye_ACK, __rmiID);
		}

		/// <summary>
		/// Meteo reply to one host, with nRet followed by jInfo.
		/// </summary>
		public bool GWarBattleSkillMeteo_ACK(HostID remote, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMeteo_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarBattleSkillMeteo_ACK, __rmiID);
		}

		/// <summary>
		/// Array form of the Meteo reply.
		/// </summary>
		public bool GWarBattleSkillMeteo_ACK(HostID[] remotes, RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarBattleSkillMeteo_ACK;

			__msg.Write(__rmiID);
			Marshaler.Write(__msg, nRet);
			JP2P.JMarshaler.Write(__msg, jInfo);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillMeteo_ACK, __rmiID);
		}

		/// <summary>
		/// Dual-connect push. Like the all-loaded push, it writes only the RmiID and takes no
		/// payload arguments.
		/// </summary>
		public bool GWarLoginDualConnect_NOT(HostID remote, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarLoginDualConnect_NOT;

			__msg.Write(__rmiID);

			HostID[] __remoteArr = new HostID[1];
			__remoteArr[0] = remote;
			return RmiSend(__remoteArr, rmiContext, __msg, RmiName_GWarLoginDualConnect_NOT, __rmiID);
		}

		/// <summary>
		/// Array form of the id-only dual-connect push.
		/// </summary>
		public bool GWarLoginDualConnect_NOT(HostID[] remotes, RmiContext rmiContext)
		{
			Nettention.Proud.Message __msg = new Nettention.Proud.Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			Nettention.Proud.RmiID __rmiID = Common.GWarLoginDualConnect_NOT;

			__msg.Write(__rmiID);

			return RmiSend(remotes, rmiContext, __msg, RmiName_GWarLoginDualConnect_NOT, __rmiID);
		}

		/// <summary>
		/// Hands the base class Common.RmiIDList, taken from the same Common class that supplies
		/// every id the send methods write.
		/// </summary>
		public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }
	}
}
