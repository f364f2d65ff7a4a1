/*
 * Turns each received message into a call on one replaceable handler field. ProcessReceivedMessage
 * reads an RmiID from the front of the message, and the matching switch case decodes that
 * message's arguments, builds an RmiContext from the received message and calls the delegate. Two
 * inherited flags gate optional steps around that call: enableNotifyCallFromStub sends a
 * comma-joined text of the arguments to NotifyCallFromStub, and enableStubProfiling fires
 * BeforeRmiInvocation and AfterRmiInvocation with an elapsed time. Handlers are public fields, so
 * wiring code assigns them after construction; a message that arrives first reaches the default,
 * which returns false and triggers core's not-implemented warning. The only state the cases share
 * is the message's read offset, which advances as arguments are decoded and is put back only when
 * the ID is unreadable or unknown.
 */
using JP2P;
using JEvtSys;
using Nettention.Proud;

namespace GuildS2C
{
	/// <summary>
	/// Decodes the guild-war server's messages 6001 to 6026 and passes each to the handler field
	/// of the same name, reading the arguments in the order GuildS2C.Proxy writes them. Each step
	/// is optionally logged and timed.
	/// </summary>
	public class Stub : RmiStub
	{
		/// <summary>
		/// The _ACK handler shapes take the int decoded first (nRet) and then the JEventBuff. The
		/// bool they return only decides whether the stub raises the not-implemented warning, with
		/// true meaning the message was handled.
		/// </summary>
		public delegate bool GWarLogin_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarMatchApply_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBuffDonateList_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBuffDonate_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarMatchCancel_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleJoin_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		/// <summary>
		/// The _NOT shapes on this and the neighbouring lines receive only the decoded JEventBuff,
		/// with no int read before it.
		/// </summary>
		public delegate bool GWarBattleJoin_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleMove_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		/// <summary>
		/// Unlike the ACK shapes, this one takes the JEventBuff first and the int second, matching
		/// the read order in case 6009. Swapping the parameters without swapping those reads would
		/// hand the handler misdecoded values.
		/// </summary>
		public delegate bool GWarBattlePVPStart_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID);
		public delegate bool GWarBattlePVPFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillMagicEye_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillMeteo_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleLeave_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleLeave_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattlePVPFinishUserUpdate_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleScore_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillMagicEyeFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillSoldierRecovery_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattlePing_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillHaste_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarUserHistory_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		/// <summary>
		/// Takes no payload: case 6023 reads nothing after the ID, so the handler gets only the
		/// sender and the context.
		/// </summary>
		public delegate bool GWarBattlePVPAllLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
		public delegate bool GWarBattleSkillMagicEye_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		public delegate bool GWarBattleSkillMeteo_ACKDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo);
		/// <summary>
		/// Also payload-free, like the loading-finish shape; case 6026 passes just remote and
		/// rmiContext.
		/// </summary>
		public delegate bool GWarLoginDualConnect_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);

		/// <summary>
		/// Each name string is passed, in its own case, to PostCheckReadMessage,
		/// NotifyCallFromStub, both profiling summaries and the not-implemented warning. Renaming a
		/// constant therefore changes what all five receive for that message.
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
		private const string RmiName_GWarLoginDualConnect_NOT = "GWarLoginDualConnect_NOT";
		/// <summary>
		/// Aliases the name of ID 6001, the lowest ID this stub handles; no code in this class
		/// reads it.
		/// </summary>
		private const string RmiName_First = RmiName_GWarLogin_ACK;

		/// <summary>
		/// Both hooks start as no-op delegates, so the Invoke calls in each case have a target.
		/// Setting either to null would make Invoke throw a NullReferenceException once profiling
		/// is enabled.
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) { };
		/// <summary>
		/// Runs before the handler and only when enableStubProfiling is set. Its summary carries
		/// the ID, name, remote host and host tag, but no timing.
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) { };
		/// <summary>
		/// Each handler defaults to returning false, which triggers the not-implemented warning.
		/// </summary>
		public GWarLogin_ACKDelegate GWarLogin_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		/// <summary>
		/// Assigning a method that returns true suppresses the warning for this message. The stub
		/// inspects the handler's result for nothing else: ProcessReceivedMessage still returns
		/// true either way.
		/// </summary>
		public GWarMatchApply_ACKDelegate GWarMatchApply_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBuffDonateList_ACKDelegate GWarBuffDonateList_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBuffDonate_ACKDelegate GWarBuffDonate_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarMatchCancel_ACKDelegate GWarMatchCancel_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleJoin_ACKDelegate GWarBattleJoin_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleJoin_NOTDelegate GWarBattleJoin_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleMove_NOTDelegate GWarBattleMove_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		/// <summary>
		/// The default also ignores nAdminHostID; an assigned handler receives it as the int read
		/// after jInfo.
		/// </summary>
		public GWarBattlePVPStart_NOTDelegate GWarBattlePVPStart_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID) { return false; };
		public GWarBattlePVPFinish_NOTDelegate GWarBattlePVPFinish_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillMagicEye_NOTDelegate GWarBattleSkillMagicEye_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillMeteo_NOTDelegate GWarBattleSkillMeteo_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleFinish_NOTDelegate GWarBattleFinish_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleLeave_ACKDelegate GWarBattleLeave_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleLeave_NOTDelegate GWarBattleLeave_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattlePVPFinishUserUpdate_NOTDelegate GWarBattlePVPFinishUserUpdate_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleScore_NOTDelegate GWarBattleScore_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillMagicEyeFinish_NOTDelegate GWarBattleSkillMagicEyeFinish_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillSoldierRecovery_NOTDelegate GWarBattleSkillSoldierRecovery_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattlePing_NOTDelegate GWarBattlePing_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillHaste_ACKDelegate GWarBattleSkillHaste_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarUserHistory_ACKDelegate GWarUserHistory_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		/// <summary>
		/// The two argument-free defaults on this line and on GWarLoginDualConnect_NOT still return
		/// false, so their messages warn until real handlers are assigned.
		/// </summary>
		public GWarBattlePVPAllLoadingFinish_NOTDelegate GWarBattlePVPAllLoadingFinish_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; };
		public GWarBattleSkillMagicEye_ACKDelegate GWarBattleSkillMagicEye_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarBattleSkillMeteo_ACKDelegate GWarBattleSkillMeteo_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet, JEvtSys.JEventBuff jInfo) { return false; };
		public GWarLoginDualConnect_NOTDelegate GWarLoginDualConnect_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; };

		/// <summary>
		/// Returns false, with the read offset restored, when no ID can be read or the ID is not
		/// one of 6001 to 6026. Otherwise it returns true once the handler has run.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// remote is read once and reused for the handler call and both summaries, while each
			// case's rmiContext.sentFrom reads pa.RemoteHostID again.
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A missing host ID only raises a warning. Processing continues, and the handler still
			// receives HostID_None as remote.
			if (remote == Nettention.Proud.HostID.HostID_None) ShowUnknownHostIDWarning(remote);
			Nettention.Proud.Message msg = pa.ReadOnlyMessage;
			// The offset before the ID is saved so that both failure paths can rewind the message,
			// leaving the read position as it was on entry.
			int __ro = msg.ReadOffset;
			Nettention.Proud.RmiID rmiID = default(Nettention.Proud.RmiID);
			// If not even the RmiID can be read, the offset is restored and false is returned,
			// with no warning, notification or handler call.
			if (!msg.Read(out rmiID)) { msg.ReadOffset = __ro; return false; }
			// Each case label is a numeric ID cast to RmiID and must equal the ID written for that
			// message. Each block reads its arguments in a fixed order, and that order is the wire
			// layout.
			switch (rmiID)
			{
				// ID 6001 carries an int followed by a JEventBuff, which go to GWarLogin_ACK as
				// nRet and jInfo.
				case (Nettention.Proud.RmiID)6001:
					{
						// A fresh context is made for each message. It copies the sender, relay
						// flag, host tag, and encryption and compression modes from pa, so a
						// handler can tell how the message arrived.
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						// The int is read before the JEventBuff because that is the layout for
						// this ID; reordering these two reads would misdecode both. The results of
						// the Read calls are not inspected before dispatch.
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						// Runs after the last argument is read and before any logging or handler
						// call, with the message and this case's name.
						core.PostCheckReadMessage(msg, RmiName_GWarLogin_ACK);
						// The argument text is built only when this inherited flag is on, so the
						// ToString calls cost nothing otherwise.
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							// Each value is followed by a comma. With p0 = 0 and a p1 whose
							// ToString yields "X", strText becomes "0,X,".
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6001, RmiName_GWarLogin_ACK, strText);
						}
						// The before-summary is filled and sent only under profiling. A separate
						// AfterRmiSummary is built after the handler, with the elapsed time added.
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6001;
							a.rmiName = RmiName_GWarLogin_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						// The start time is taken even when profiling is off; it is read only by
						// the after-summary.
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The handler is called directly, so this case does not move on until the
						// handler returns.
						bool __ret = GWarLogin_ACK(remote, rmiContext, p0, p1);
						// A false return, including the default handler's, produces a warning with
						// this case's name but does not change the method's result.
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarLogin_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6001;
							a.rmiName = RmiName_GWarLogin_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							// elapsedTime covers the handler and any warning raised after it. A
							// start of 1000 and an end of 1004 gives 4, in GetTimeMs units.
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						// Breaking out leads to return true, whatever the handler returned.
						break;
					}

				// ID 6002 has the same two-argument layout as 6001, an int and then a JEventBuff,
				// and dispatches to GWarMatchApply_ACK.
				case (Nettention.Proud.RmiID)6002:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						// Decoding order is int first, JEventBuff second, the same as in every
						// int-plus-buffer case.
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarMatchApply_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6002, RmiName_GWarMatchApply_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6002;
							a.rmiName = RmiName_GWarMatchApply_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// If GWarMatchApply_ACK has not been assigned, this reaches the default
						// and the warning below fires with RmiName_GWarMatchApply_ACK.
						bool __ret = GWarMatchApply_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarMatchApply_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6002;
							a.rmiName = RmiName_GWarMatchApply_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6003 decodes an int and a JEventBuff and hands them to
				// GWarBuffDonateList_ACK.
				case (Nettention.Proud.RmiID)6003:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						// The post-read check receives this case's name, not the first RmiName, so
						// any report it makes names this message.
						core.PostCheckReadMessage(msg, RmiName_GWarBuffDonateList_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6003, RmiName_GWarBuffDonateList_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6003;
							a.rmiName = RmiName_GWarBuffDonateList_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBuffDonateList_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBuffDonateList_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6003;
							a.rmiName = RmiName_GWarBuffDonateList_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6004 follows the int-then-JEventBuff layout and dispatches to
				// GWarBuffDonate_ACK.
				case (Nettention.Proud.RmiID)6004:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBuffDonate_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6004, RmiName_GWarBuffDonate_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6004;
							a.rmiName = RmiName_GWarBuffDonate_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBuffDonate_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBuffDonate_ACK);
						}
						if (enableStubProfiling)
						{
							// The after-summary is a new object rather than the before-summary
							// reused; only this one carries elapsedTime.
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6004;
							a.rmiName = RmiName_GWarBuffDonate_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6005 decodes an int and a JEventBuff for GWarMatchCancel_ACK.
				case (Nettention.Proud.RmiID)6005:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarMatchCancel_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6005, RmiName_GWarMatchCancel_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6005;
							a.rmiName = RmiName_GWarMatchCancel_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						// Timing starts after the notify and before-summary steps, so their cost
						// is excluded from elapsedTime.
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarMatchCancel_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarMatchCancel_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6005;
							a.rmiName = RmiName_GWarMatchCancel_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6006 decodes an int and a JEventBuff for GWarBattleJoin_ACK. It is the last
				// ACK before the run of single-buffer notifications.
				case (Nettention.Proud.RmiID)6006:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleJoin_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6006, RmiName_GWarBattleJoin_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6006;
							a.rmiName = RmiName_GWarBattleJoin_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleJoin_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleJoin_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6006;
							a.rmiName = RmiName_GWarBattleJoin_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6007 starts the single-argument notifications: only a JEventBuff follows the
				// ID, and it goes to GWarBattleJoin_NOT.
				case (Nettention.Proud.RmiID)6007:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						// With no int in front, the buffer is the first value after the ID;
						// reading an int here would consume part of it.
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleJoin_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							// With one argument the text is one value and a trailing comma; a
							// jInfo printing as "X" gives "X,".
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6007, RmiName_GWarBattleJoin_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6007;
							a.rmiName = RmiName_GWarBattleJoin_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleJoin_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleJoin_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6007;
							a.rmiName = RmiName_GWarBattleJoin_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6008 carries a single JEventBuff for GWarBattleMove_NOT.
				case (Nettention.Proud.RmiID)6008:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleMove_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6008, RmiName_GWarBattleMove_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6008;
							a.rmiName = RmiName_GWarBattleMove_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// The same decoded buffer instance is passed on; the stub keeps no
						// reference to it after this case.
						bool __ret = GWarBattleMove_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleMove_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6008;
							a.rmiName = RmiName_GWarBattleMove_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6009 is the only case that reads a JEventBuff before an int; the int becomes
				// the handler's nAdminHostID.
				case (Nettention.Proud.RmiID)6009:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						// Read second because this ID's layout puts it after the buffer; reading
						// it first would misplace both values.
						int p1 = 0; Nettention.Proud.Marshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattlePVPStart_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							// A jInfo printing as "X" and an int of 7 give "X,7,", with the buffer
							// first, unlike the ACK cases.
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6009, RmiName_GWarBattlePVPStart_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6009;
							a.rmiName = RmiName_GWarBattlePVPStart_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Argument order here follows the delegate's signature: jInfo and then
						// nAdminHostID.
						bool __ret = GWarBattlePVPStart_NOT(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPStart_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6009;
							a.rmiName = RmiName_GWarBattlePVPStart_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6010 decodes one JEventBuff for GWarBattlePVPFinish_NOT.
				case (Nettention.Proud.RmiID)6010:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattlePVPFinish_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6010, RmiName_GWarBattlePVPFinish_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6010;
							a.rmiName = RmiName_GWarBattlePVPFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattlePVPFinish_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPFinish_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6010;
							a.rmiName = RmiName_GWarBattlePVPFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6011 decodes one JEventBuff for GWarBattleSkillMagicEye_NOT, which is a
				// separate field from the ACK handler for ID 6024.
				case (Nettention.Proud.RmiID)6011:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillMagicEye_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6011, RmiName_GWarBattleSkillMagicEye_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6011;
							a.rmiName = RmiName_GWarBattleSkillMagicEye_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillMagicEye_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillMagicEye_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6011;
							a.rmiName = RmiName_GWarBattleSkillMagicEye_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6012 decodes one JEventBuff for GWarBattleSkillMeteo_NOT. The ACK with the
				// same stem is ID 6025, which also carries an int.
				case (Nettention.Proud.RmiID)6012:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillMeteo_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6012, RmiName_GWarBattleSkillMeteo_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6012;
							a.rmiName = RmiName_GWarBattleSkillMeteo_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillMeteo_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillMeteo_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6012;
							a.rmiName = RmiName_GWarBattleSkillMeteo_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6013 decodes one JEventBuff for GWarBattleFinish_NOT.
				case (Nettention.Proud.RmiID)6013:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleFinish_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6013, RmiName_GWarBattleFinish_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6013;
							a.rmiName = RmiName_GWarBattleFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Only this handler runs for ID 6013; no case falls through to another,
						// because each block ends in break.
						bool __ret = GWarBattleFinish_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleFinish_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6013;
							a.rmiName = RmiName_GWarBattleFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6014 returns to the int-then-JEventBuff layout and dispatches to
				// GWarBattleLeave_ACK.
				case (Nettention.Proud.RmiID)6014:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleLeave_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6014, RmiName_GWarBattleLeave_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6014;
							a.rmiName = RmiName_GWarBattleLeave_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleLeave_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleLeave_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6014;
							a.rmiName = RmiName_GWarBattleLeave_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6015 decodes one JEventBuff for GWarBattleLeave_NOT, so it is decoded
				// differently from the ACK at 6014 despite the shared stem.
				case (Nettention.Proud.RmiID)6015:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleLeave_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6015, RmiName_GWarBattleLeave_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6015;
							a.rmiName = RmiName_GWarBattleLeave_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleLeave_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleLeave_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6015;
							a.rmiName = RmiName_GWarBattleLeave_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6016 decodes one JEventBuff for GWarBattlePVPFinishUserUpdate_NOT.
				case (Nettention.Proud.RmiID)6016:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						// The post-read check again runs before any handler-facing step, so it
						// sees the message exactly as decoding left it.
						core.PostCheckReadMessage(msg, RmiName_GWarBattlePVPFinishUserUpdate_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6016, RmiName_GWarBattlePVPFinishUserUpdate_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6016;
							a.rmiName = RmiName_GWarBattlePVPFinishUserUpdate_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattlePVPFinishUserUpdate_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPFinishUserUpdate_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6016;
							a.rmiName = RmiName_GWarBattlePVPFinishUserUpdate_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6017 decodes one JEventBuff for GWarBattleScore_NOT.
				case (Nettention.Proud.RmiID)6017:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleScore_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6017, RmiName_GWarBattleScore_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6017;
							a.rmiName = RmiName_GWarBattleScore_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleScore_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleScore_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6017;
							a.rmiName = RmiName_GWarBattleScore_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6018 decodes one JEventBuff for GWarBattleSkillMagicEyeFinish_NOT.
				case (Nettention.Proud.RmiID)6018:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillMagicEyeFinish_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6018, RmiName_GWarBattleSkillMagicEyeFinish_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6018;
							a.rmiName = RmiName_GWarBattleSkillMagicEyeFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillMagicEyeFinish_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillMagicEyeFinish_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6018;
							a.rmiName = RmiName_GWarBattleSkillMagicEyeFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6019 decodes one JEventBuff for GWarBattleSkillSoldierRecovery_NOT.
				case (Nettention.Proud.RmiID)6019:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillSoldierRecovery_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6019, RmiName_GWarBattleSkillSoldierRecovery_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6019;
							a.rmiName = RmiName_GWarBattleSkillSoldierRecovery_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillSoldierRecovery_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillSoldierRecovery_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6019;
							a.rmiName = RmiName_GWarBattleSkillSoldierRecovery_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6020 decodes one JEventBuff for GWarBattlePing_NOT. It is the last
				// single-buffer notification in the run that began at 6007.
				case (Nettention.Proud.RmiID)6020:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg, out p0);
						core.PostCheckReadMessage(msg, RmiName_GWarBattlePing_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6020, RmiName_GWarBattlePing_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6020;
							a.rmiName = RmiName_GWarBattlePing_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						// Under profiling, the time for this message includes whatever the
						// assigned handler does with the buffer before it returns.
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattlePing_NOT(remote, rmiContext, p0);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePing_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6020;
							a.rmiName = RmiName_GWarBattlePing_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6021 decodes an int and then a JEventBuff for GWarBattleSkillHaste_ACK.
				case (Nettention.Proud.RmiID)6021:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillHaste_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6021, RmiName_GWarBattleSkillHaste_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6021;
							a.rmiName = RmiName_GWarBattleSkillHaste_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillHaste_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillHaste_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6021;
							a.rmiName = RmiName_GWarBattleSkillHaste_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6022 decodes an int and then a JEventBuff for GWarUserHistory_ACK.
				case (Nettention.Proud.RmiID)6022:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarUserHistory_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6022, RmiName_GWarUserHistory_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6022;
							a.rmiName = RmiName_GWarUserHistory_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarUserHistory_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarUserHistory_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6022;
							a.rmiName = RmiName_GWarUserHistory_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6023 has no arguments. The context is built and the post-read check runs
				// straight after the ID, with nothing decoded in between.
				case (Nettention.Proud.RmiID)6023:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						// With nothing decoded, the check is made at the offset just past the ID.
						core.PostCheckReadMessage(msg, RmiName_GWarBattlePVPAllLoadingFinish_NOT);
						if (enableNotifyCallFromStub)
						{
							// strText is never appended to here, so NotifyCallFromStub receives an
							// empty string for this ID.
							string strText = string.Empty;
							NotifyCallFromStub((Nettention.Proud.RmiID)6023, RmiName_GWarBattlePVPAllLoadingFinish_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6023;
							a.rmiName = RmiName_GWarBattlePVPAllLoadingFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						// Only remote and rmiContext are passed, matching the argument-free
						// delegate shape.
						bool __ret = GWarBattlePVPAllLoadingFinish_NOT(remote, rmiContext);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPAllLoadingFinish_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6023;
							a.rmiName = RmiName_GWarBattlePVPAllLoadingFinish_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6024 decodes an int and then a JEventBuff for GWarBattleSkillMagicEye_ACK.
				case (Nettention.Proud.RmiID)6024:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillMagicEye_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6024, RmiName_GWarBattleSkillMagicEye_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6024;
							a.rmiName = RmiName_GWarBattleSkillMagicEye_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillMagicEye_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillMagicEye_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6024;
							a.rmiName = RmiName_GWarBattleSkillMagicEye_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6025 decodes an int and then a JEventBuff for GWarBattleSkillMeteo_ACK.
				case (Nettention.Proud.RmiID)6025:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						int p0 = 0; Nettention.Proud.Marshaler.Read(msg, out p0);
						JEvtSys.JEventBuff p1 = null; JMarshaler.Read(msg, out p1);
						core.PostCheckReadMessage(msg, RmiName_GWarBattleSkillMeteo_ACK);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							strText = strText + (p0).ToString() + ",";
							strText = strText + (p1).ToString() + ",";
							NotifyCallFromStub((Nettention.Proud.RmiID)6025, RmiName_GWarBattleSkillMeteo_ACK, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6025;
							a.rmiName = RmiName_GWarBattleSkillMeteo_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarBattleSkillMeteo_ACK(remote, rmiContext, p0, p1);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillMeteo_ACK);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6025;
							a.rmiName = RmiName_GWarBattleSkillMeteo_ACK;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// ID 6026 has no arguments, like 6023, and dispatches to GWarLoginDualConnect_NOT
				// with only the sender and the context.
				case (Nettention.Proud.RmiID)6026:
					{
						Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
						rmiContext.sentFrom = pa.RemoteHostID;
						rmiContext.relayed = pa.IsRelayed;
						rmiContext.hostTag = hostTag;
						rmiContext.encryptMode = pa.EncryptMode;
						rmiContext.compressMode = pa.CompressMode;
						core.PostCheckReadMessage(msg, RmiName_GWarLoginDualConnect_NOT);
						if (enableNotifyCallFromStub)
						{
							string strText = string.Empty;
							// The notification text is empty because no argument was decoded.
							NotifyCallFromStub((Nettention.Proud.RmiID)6026, RmiName_GWarLoginDualConnect_NOT, strText);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.BeforeRmiSummary a = new Nettention.Proud.BeforeRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6026;
							a.rmiName = RmiName_GWarLoginDualConnect_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							BeforeRmiInvocation.Invoke(a);
						}
						long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
						bool __ret = GWarLoginDualConnect_NOT(remote, rmiContext);
						if (!__ret)
						{
							core.ShowNotImplementedRmiWarning(RmiName_GWarLoginDualConnect_NOT);
						}
						if (enableStubProfiling)
						{
							Nettention.Proud.AfterRmiSummary a = new Nettention.Proud.AfterRmiSummary();
							a.rmiID = (Nettention.Proud.RmiID)6026;
							a.rmiName = RmiName_GWarLoginDualConnect_NOT;
							a.hostID = remote;
							a.hostTag = hostTag;
							a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
							AfterRmiInvocation.Invoke(a);
						}
						break;
					}

				// An ID outside the cases raises no warning and calls no handler; false tells the
				// caller this stub did not take the message.
				default:
					// The ID read above advanced the offset, and this rewind puts it back to where
					// it stood before the ID.
					msg.ReadOffset = __ro;
					return false;
			}
			// Reached only through a case's break, so true means a known ID was decoded and its
			// handler called, not that the handler returned true.
			return true;
		}

		/// <summary>
		/// Returns the array held by Common.RmiIDList; the switch in ProcessReceivedMessage does
		/// not consult it.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
	}
}
