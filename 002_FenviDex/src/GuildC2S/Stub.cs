/*
 * Turns incoming client-to-server remote calls into calls on application handlers.
 * ProcessReceivedMessage reads an RmiID from the received message. For IDs 7001 to 7013 it builds
 * an RmiContext, reads that call's arguments in a fixed order and invokes the matching public
 * delegate field. Each delegate field starts as a lambda that returns false, so until the
 * application assigns its own handler, every call of that kind raises
 * core.ShowNotImplementedRmiWarning. Two optional hooks wrap each call: enableNotifyCallFromStub
 * sends a comma-joined argument string, and enableStubProfiling brings the BeforeRmiInvocation and
 * AfterRmiInvocation callbacks with elapsed milliseconds. An unknown ID puts the read offset back
 * and returns false.
 */
#pragma warning disable 1591

namespace GuildC2S
{
	/// <summary>
	/// C2SStub
	/// </summary>
	public class Stub : Nettention.Proud.RmiStub
	{

		#region RMI name declaration
		/// <summary>
		/// These name strings go to PostCheckReadMessage, NotifyCallFromStub,
		/// ShowNotImplementedRmiWarning and both profiling summaries. Renaming one changes only
		/// those logs and reports, not which numeric ID the switch below dispatches on.
		/// </summary>
		private const string RmiName_GWarLogin_REQ = "GWarLogin_REQ";
		private const string RmiName_GWarMatchApply_REQ = "GWarMatchApply_REQ";
		private const string RmiName_GWarBuffDonateList_REQ = "GWarBuffDonateList_REQ";
		private const string RmiName_GWarBuffDonate_REQ = "GWarBuffDonate_REQ";
		private const string RmiName_GWarMatchCancel_REQ = "GWarMatchCancel_REQ";
		private const string RmiName_GWarBattleJoin_REQ = "GWarBattleJoin_REQ";
		private const string RmiName_GWarBattleMove_REQ = "GWarBattleMove_REQ";
		private const string RmiName_GWarBattlePVPFinish_REQ = "GWarBattlePVPFinish_REQ";
		private const string RmiName_GWarBattleSkillCast_REQ = "GWarBattleSkillCast_REQ";
		private const string RmiName_GWarBattleLeave_REQ = "GWarBattleLeave_REQ";
		private const string RmiName_GWarUserHistory_REQ = "GWarUserHistory_REQ";
		private const string RmiName_GWarBattlePVPLoadingFinish_NOT = "GWarBattlePVPLoadingFinish_NOT";
		private const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
		/// <summary>
		/// Holds the same text as RmiName_GWarLogin_REQ, the first name in this set.
		/// </summary>
		private const string RmiName_First = "GWarLogin_REQ";
			#endregion

		#region Before/After invocation notification region
		/// <summary>
		/// RMI delegate that is called after every stub function invocation
		/// </summary>
		public AfterRmiInvocationDelegate AfterRmiInvocation = new AfterRmiInvocationDelegate((Nettention.Proud.AfterRmiSummary summary) => {});

		/// <summary>
		/// RMI delegate that is called before every stub function invocation
		/// </summary>
		public BeforeRmiInvocationDelegate BeforeRmiInvocation = new BeforeRmiInvocationDelegate((Nettention.Proud.BeforeRmiSummary summary) => {});
		#endregion

		#region delegate for ProcessReceivedMessage declaration

		/// <summary>
		/// Handler signature for ID 7001. The arguments arrive in the order they are read from the
		/// message: nAccountUID, then sAuthCode, then serverId. Return true to report the call as
		/// handled; false triggers the not-implemented warning.
		/// </summary>
		public delegate bool GWarLogin_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  long nAccountUID,  short sAuthCode,  int serverId);
		/// <summary>
		/// Delegate for GWarLogin_REQ RMI
		/// </summary>
		public GWarLogin_REQDelegate GWarLogin_REQ = new GWarLogin_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  long nAccountUID,  short sAuthCode,  int serverId) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7002. byMatchHour is read before byMatchMinute, and both are
		/// single bytes taken from the message with no range check in this stub.
		/// </summary>
		public delegate bool GWarMatchApply_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byMatchHour,  byte byMatchMinute);
		/// <summary>
		/// Delegate for GWarMatchApply_REQ RMI
		/// </summary>
		public GWarMatchApply_REQDelegate GWarMatchApply_REQ = new GWarMatchApply_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byMatchHour,  byte byMatchMinute) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7003. It carries no payload, so only the sender and context
		/// reach the handler.
		/// </summary>
		public delegate bool GWarBuffDonateList_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for GWarBuffDonateList_REQ RMI
		/// </summary>
		public GWarBuffDonateList_REQDelegate GWarBuffDonateList_REQ = new GWarBuffDonateList_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7004. byBuffIdx (a byte) is read before nGWarDonate (an int),
		/// so a sender that writes them in the other order gives garbled values.
		/// </summary>
		public delegate bool GWarBuffDonate_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byBuffIdx,  int nGWarDonate);
		/// <summary>
		/// Delegate for GWarBuffDonate_REQ RMI
		/// </summary>
		public GWarBuffDonate_REQDelegate GWarBuffDonate_REQ = new GWarBuffDonate_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byBuffIdx,  int nGWarDonate) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7005. It has no payload arguments.
		/// </summary>
		public delegate bool GWarMatchCancel_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for GWarMatchCancel_REQ RMI
		/// </summary>
		public GWarMatchCancel_REQDelegate GWarMatchCancel_REQ = new GWarMatchCancel_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7006. It has no payload arguments.
		/// </summary>
		public delegate bool GWarBattleJoin_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for GWarBattleJoin_REQ RMI
		/// </summary>
		public GWarBattleJoin_REQDelegate GWarBattleJoin_REQ = new GWarBattleJoin_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7007. byPosX is read before byPosY, and each is one byte, so
		/// coordinates passed here fit in 0 to 255.
		/// </summary>
		public delegate bool GWarBattleMove_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byPosX,  byte byPosY);
		/// <summary>
		/// Delegate for GWarBattleMove_REQ RMI
		/// </summary>
		public GWarBattleMove_REQDelegate GWarBattleMove_REQ = new GWarBattleMove_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byPosX,  byte byPosY) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7008. The single list argument is read with JP2P.JMarshaler
		/// rather than Nettention.Proud.Marshaler.
		/// </summary>
		public delegate bool GWarBattlePVPFinish_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  System.Collections.Generic.List<byte> jInfo);
		/// <summary>
		/// Delegate for GWarBattlePVPFinish_REQ RMI
		/// </summary>
		public GWarBattlePVPFinish_REQDelegate GWarBattlePVPFinish_REQ = new GWarBattlePVPFinish_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  System.Collections.Generic.List<byte> jInfo) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7009. byBuffIdx, byPosX and byPosY are read in that order, one
		/// byte each.
		/// </summary>
		public delegate bool GWarBattleSkillCast_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byBuffIdx,  byte byPosX,  byte byPosY);
		/// <summary>
		/// Delegate for GWarBattleSkillCast_REQ RMI
		/// </summary>
		public GWarBattleSkillCast_REQDelegate GWarBattleSkillCast_REQ = new GWarBattleSkillCast_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  byte byBuffIdx,  byte byPosX,  byte byPosY) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7010. It has no payload arguments.
		/// </summary>
		public delegate bool GWarBattleLeave_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for GWarBattleLeave_REQ RMI
		/// </summary>
		public GWarBattleLeave_REQDelegate GWarBattleLeave_REQ = new GWarBattleLeave_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7011. Like 7008, it takes one byte list read through
		/// JP2P.JMarshaler.
		/// </summary>
		public delegate bool GWarUserHistory_REQDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  System.Collections.Generic.List<byte> jInfo);
		/// <summary>
		/// Delegate for GWarUserHistory_REQ RMI
		/// </summary>
		public GWarUserHistory_REQDelegate GWarUserHistory_REQ = new GWarUserHistory_REQDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext,  System.Collections.Generic.List<byte> jInfo) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7012. It has no payload arguments.
		/// </summary>
		public delegate bool GWarBattlePVPLoadingFinish_NOTDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for GWarBattlePVPLoadingFinish_NOT RMI
		/// </summary>
		public GWarBattlePVPLoadingFinish_NOTDelegate GWarBattlePVPLoadingFinish_NOT = new GWarBattlePVPLoadingFinish_NOTDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);

		/// <summary>
		/// Handler signature for ID 7013. It has no payload arguments, so the call itself is the
		/// whole message.
		/// </summary>
		public delegate bool HeartBeat_NOTDelegate( Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Delegate for HeartBeat_NOT RMI
		/// </summary>
		public HeartBeat_NOTDelegate HeartBeat_NOT = new HeartBeat_NOTDelegate(
				 (Nettention.Proud.HostID remote,  Nettention.Proud.RmiContext rmiContext) => 
		{  return false; }
		);
		#endregion

		#region Constructor and Processor
		/// <summary>
		/// Sets up nothing itself. Every handler and both profiling callbacks already have non-null
		/// defaults from their field initializers, so a freshly built stub can dispatch at once.
		/// Each call simply warns until handlers are assigned.
		/// </summary>
		public Stub()
		{
		}
		
		/// <summary>
		/// Returns true when the RmiID belongs to this stub, even if the handler returned false. It
		/// returns false when the ID cannot be read or is unknown; in those cases the message read
		/// offset is restored to where it was on entry.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// A message with no sender host ID only produces a warning. Processing carries on, and
			// remote is still passed to the handler.
			if(remote == Nettention.Proud.HostID.HostID_None)
			{
				ShowUnknownHostIDWarning(remote);
			}

			Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
			// Saves the read position so the failure paths can rewind the message, leaving it as
			// it was for whatever the caller does next.
			int __msgOrgOffset = __msg.ReadOffset;

			Nettention.Proud.RmiID rmi;
			// If even the RmiID cannot be read, the message is rewound and reported as not
			// handled.
			if(!__msg.Read(out rmi))
			{
				__msg.ReadOffset = __msgOrgOffset;
				return false;
			}

			// IDs 7001 through 7013 follow the order of the name constants above. Each case
			// repeats the same steps: build the context, read the arguments, post-check, the
			// optional notify, the optional before-profile, time the handler, then the optional
			// after-profile.
			switch(rmi)
			{
				case (Nettention.Proud.RmiID)7001:
				{
					// A new context per call copies the sender, relay flag, host tag, encryption
					// mode and compression mode from the received message. The handler can see how
					// the call arrived without access to pa.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					long nAccountUID;
					// The reads must follow the order and types the sender wrote: long, then
					// short, then int. Swapping two reads here would move bytes into the wrong
					// fields without any error at this point.
					Nettention.Proud.Marshaler.Read(__msg, out nAccountUID);
					short sAuthCode;
					Nettention.Proud.Marshaler.Read(__msg, out sAuthCode);
					int serverId;
					Nettention.Proud.Marshaler.Read(__msg, out serverId);
					// Runs after all arguments are read and before any hook or handler, with the
					// call name for its reporting.
					core.PostCheckReadMessage(__msg, RmiName_GWarLogin_REQ);


					// Builds the notify text from the argument values, each followed by a comma.
					// For example, nAccountUID 5, sAuthCode 3 and serverId 1 give "5,3,1,".
					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						debugString += nAccountUID.ToString() + ",";
						debugString += sAuthCode.ToString() + ",";
						debugString += serverId.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7001, RmiName_GWarLogin_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						// The before-summary has no elapsed time. It carries only the ID, name,
						// sender and host tag, and it is sent before the timer starts.
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7001;
						summary.rmiName = RmiName_GWarLogin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					// The start time is taken whether or not profiling is on. It is used only to
					// work out the elapsed time in the after-summary.
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					bool __retstub_GWarLogin_REQ = GWarLogin_REQ.Invoke( remote,rmiContext, nAccountUID, sAuthCode, serverId);
					// A false return only logs the not-implemented warning. The case still breaks
					// to the final return true, so the message counts as consumed.
					if(!__retstub_GWarLogin_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarLogin_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7001;
						summary.rmiName = RmiName_GWarLogin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// Elapsed time is the millisecond difference around the handler call. For
						// example, a start of 1000 and a reading of 1004 afterwards gives 4. The
						// hook calls and the notify step fall outside this window.
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// Leaving the case goes to the final return true.
				break;
				case (Nettention.Proud.RmiID)7002:
				{
					// Same context set-up as every other case, one new RmiContext per call.
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					byte byMatchHour;
					// Hour byte first, then minute byte. For example, 20 and 30 reach the handler
					// as byMatchHour 20 and byMatchMinute 30, and the notify text is "20,30,".
					Nettention.Proud.Marshaler.Read(__msg, out byMatchHour);
					byte byMatchMinute;
					Nettention.Proud.Marshaler.Read(__msg, out byMatchMinute);
					core.PostCheckReadMessage(__msg, RmiName_GWarMatchApply_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						debugString += byMatchHour.ToString() + ",";
						debugString += byMatchMinute.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7002, RmiName_GWarMatchApply_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7002;
						summary.rmiName = RmiName_GWarMatchApply_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives the two bytes unchanged.
					bool __retstub_GWarMatchApply_REQ = GWarMatchApply_REQ.Invoke( remote,rmiContext, byMatchHour, byMatchMinute);
					if(!__retstub_GWarMatchApply_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarMatchApply_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7002;
						summary.rmiName = RmiName_GWarMatchApply_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7002.
				break;
				case (Nettention.Proud.RmiID)7003:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// With no arguments, the post-check comes straight after the context is built.
					core.PostCheckReadMessage(__msg, RmiName_GWarBuffDonateList_REQ);


					if(enableNotifyCallFromStub)
					{
						// The notify text stays empty because there are no arguments to add.
						string debugString = string.Empty;
						NotifyCallFromStub((Nettention.Proud.RmiID)7003, RmiName_GWarBuffDonateList_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7003;
						summary.rmiName = RmiName_GWarBuffDonateList_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed.
					bool __retstub_GWarBuffDonateList_REQ = GWarBuffDonateList_REQ.Invoke( remote,rmiContext);
					if(!__retstub_GWarBuffDonateList_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBuffDonateList_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7003;
						summary.rmiName = RmiName_GWarBuffDonateList_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7003.
				break;
				case (Nettention.Proud.RmiID)7004:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					byte byBuffIdx;
					// The byte index is read first, then the int amount. For example, index 2 and
					// amount 500 give the notify text "2,500,".
					Nettention.Proud.Marshaler.Read(__msg, out byBuffIdx);
					int nGWarDonate;
					Nettention.Proud.Marshaler.Read(__msg, out nGWarDonate);
					core.PostCheckReadMessage(__msg, RmiName_GWarBuffDonate_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						debugString += byBuffIdx.ToString() + ",";
						debugString += nGWarDonate.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7004, RmiName_GWarBuffDonate_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7004;
						summary.rmiName = RmiName_GWarBuffDonate_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Both values go to the handler exactly as read.
					bool __retstub_GWarBuffDonate_REQ = GWarBuffDonate_REQ.Invoke( remote,rmiContext, byBuffIdx, nGWarDonate);
					if(!__retstub_GWarBuffDonate_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBuffDonate_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7004;
						summary.rmiName = RmiName_GWarBuffDonate_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7004.
				break;
				case (Nettention.Proud.RmiID)7005:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// No arguments to read for this call.
					core.PostCheckReadMessage(__msg, RmiName_GWarMatchCancel_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Empty notify text, since there are no arguments.
						NotifyCallFromStub((Nettention.Proud.RmiID)7005, RmiName_GWarMatchCancel_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7005;
						summary.rmiName = RmiName_GWarMatchCancel_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed.
					bool __retstub_GWarMatchCancel_REQ = GWarMatchCancel_REQ.Invoke( remote,rmiContext);
					if(!__retstub_GWarMatchCancel_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarMatchCancel_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7005;
						summary.rmiName = RmiName_GWarMatchCancel_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7005.
				break;
				case (Nettention.Proud.RmiID)7006:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// No arguments to read for this call.
					core.PostCheckReadMessage(__msg, RmiName_GWarBattleJoin_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Empty notify text, since there are no arguments.
						NotifyCallFromStub((Nettention.Proud.RmiID)7006, RmiName_GWarBattleJoin_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7006;
						summary.rmiName = RmiName_GWarBattleJoin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed.
					bool __retstub_GWarBattleJoin_REQ = GWarBattleJoin_REQ.Invoke( remote,rmiContext);
					if(!__retstub_GWarBattleJoin_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattleJoin_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7006;
						summary.rmiName = RmiName_GWarBattleJoin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7006.
				break;
				case (Nettention.Proud.RmiID)7007:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					byte byPosX;
					// X before Y. For example, bytes 12 and 7 arrive as byPosX 12 and byPosY 7,
					// and the notify text is "12,7,".
					Nettention.Proud.Marshaler.Read(__msg, out byPosX);
					byte byPosY;
					Nettention.Proud.Marshaler.Read(__msg, out byPosY);
					core.PostCheckReadMessage(__msg, RmiName_GWarBattleMove_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						debugString += byPosX.ToString() + ",";
						debugString += byPosY.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7007, RmiName_GWarBattleMove_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7007;
						summary.rmiName = RmiName_GWarBattleMove_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Coordinates are passed on as raw bytes, with no bounds applied here.
					bool __retstub_GWarBattleMove_REQ = GWarBattleMove_REQ.Invoke( remote,rmiContext, byPosX, byPosY);
					if(!__retstub_GWarBattleMove_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattleMove_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7007;
						summary.rmiName = RmiName_GWarBattleMove_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7007.
				break;
				case (Nettention.Proud.RmiID)7008:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					System.Collections.Generic.List<byte> jInfo;
					// The list is read through JP2P.JMarshaler, so its wire layout is set by that
					// reader and not by Nettention.Proud.Marshaler.
					JP2P.JMarshaler.Read(__msg, out jInfo);
					core.PostCheckReadMessage(__msg, RmiName_GWarBattlePVPFinish_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Calling ToString on a List<byte> gives its type name, so the notify text
						// records the list type rather than the byte contents.
						debugString += jInfo.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7008, RmiName_GWarBattlePVPFinish_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7008;
						summary.rmiName = RmiName_GWarBattlePVPFinish_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives the list object produced by the read.
					bool __retstub_GWarBattlePVPFinish_REQ = GWarBattlePVPFinish_REQ.Invoke( remote,rmiContext, jInfo);
					if(!__retstub_GWarBattlePVPFinish_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPFinish_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7008;
						summary.rmiName = RmiName_GWarBattlePVPFinish_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7008.
				break;
				case (Nettention.Proud.RmiID)7009:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					byte byBuffIdx;
					// Three bytes in a fixed order: index, X, Y. For example, 1, 4 and 9 give the
					// notify text "1,4,9,".
					Nettention.Proud.Marshaler.Read(__msg, out byBuffIdx);
					byte byPosX;
					Nettention.Proud.Marshaler.Read(__msg, out byPosX);
					byte byPosY;
					Nettention.Proud.Marshaler.Read(__msg, out byPosY);
					core.PostCheckReadMessage(__msg, RmiName_GWarBattleSkillCast_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						debugString += byBuffIdx.ToString() + ",";
						debugString += byPosX.ToString() + ",";
						debugString += byPosY.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7009, RmiName_GWarBattleSkillCast_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7009;
						summary.rmiName = RmiName_GWarBattleSkillCast_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The arguments are passed in the same order they were read.
					bool __retstub_GWarBattleSkillCast_REQ = GWarBattleSkillCast_REQ.Invoke( remote,rmiContext, byBuffIdx, byPosX, byPosY);
					if(!__retstub_GWarBattleSkillCast_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattleSkillCast_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7009;
						summary.rmiName = RmiName_GWarBattleSkillCast_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7009.
				break;
				case (Nettention.Proud.RmiID)7010:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// No arguments to read for this call.
					core.PostCheckReadMessage(__msg, RmiName_GWarBattleLeave_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Empty notify text, since there are no arguments.
						NotifyCallFromStub((Nettention.Proud.RmiID)7010, RmiName_GWarBattleLeave_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7010;
						summary.rmiName = RmiName_GWarBattleLeave_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed.
					bool __retstub_GWarBattleLeave_REQ = GWarBattleLeave_REQ.Invoke( remote,rmiContext);
					if(!__retstub_GWarBattleLeave_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattleLeave_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7010;
						summary.rmiName = RmiName_GWarBattleLeave_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7010.
				break;
				case (Nettention.Proud.RmiID)7011:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					System.Collections.Generic.List<byte> jInfo;
					// Same JP2P.JMarshaler list read as in case 7008.
					JP2P.JMarshaler.Read(__msg, out jInfo);
					core.PostCheckReadMessage(__msg, RmiName_GWarUserHistory_REQ);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// As in case 7008, the list's ToString adds its type name to the notify
						// text, not its bytes.
						debugString += jInfo.ToString() + ",";
						NotifyCallFromStub((Nettention.Proud.RmiID)7011, RmiName_GWarUserHistory_REQ, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7011;
						summary.rmiName = RmiName_GWarUserHistory_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// The handler receives the list object produced by the read.
					bool __retstub_GWarUserHistory_REQ = GWarUserHistory_REQ.Invoke( remote,rmiContext, jInfo);
					if(!__retstub_GWarUserHistory_REQ)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarUserHistory_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7011;
						summary.rmiName = RmiName_GWarUserHistory_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7011.
				break;
				case (Nettention.Proud.RmiID)7012:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// No arguments to read for this call.
					core.PostCheckReadMessage(__msg, RmiName_GWarBattlePVPLoadingFinish_NOT);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Empty notify text, since there are no arguments.
						NotifyCallFromStub((Nettention.Proud.RmiID)7012, RmiName_GWarBattlePVPLoadingFinish_NOT, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7012;
						summary.rmiName = RmiName_GWarBattlePVPLoadingFinish_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed.
					bool __retstub_GWarBattlePVPLoadingFinish_NOT = GWarBattlePVPLoadingFinish_NOT.Invoke( remote,rmiContext);
					if(!__retstub_GWarBattlePVPLoadingFinish_NOT)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GWarBattlePVPLoadingFinish_NOT);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7012;
						summary.rmiName = RmiName_GWarBattlePVPLoadingFinish_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7012.
				break;
				case (Nettention.Proud.RmiID)7013:
				{
					Nettention.Proud.RmiContext rmiContext = new Nettention.Proud.RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// No arguments to read for this call.
					core.PostCheckReadMessage(__msg, RmiName_HeartBeat_NOT);


					if(enableNotifyCallFromStub)
					{
						string debugString = string.Empty;
						// Empty notify text, since there are no arguments.
						NotifyCallFromStub((Nettention.Proud.RmiID)7013, RmiName_HeartBeat_NOT, debugString);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7013;
						summary.rmiName = RmiName_HeartBeat_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long __fpBegin = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
					// Only the sender and context are passed. The default handler still returns
					// false, so each message of this kind warns until a handler is assigned.
					bool __retstub_HeartBeat_NOT = HeartBeat_NOT.Invoke( remote,rmiContext);
					if(!__retstub_HeartBeat_NOT)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeartBeat_NOT);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = (Nettention.Proud.RmiID)7013;
						summary.rmiName = RmiName_HeartBeat_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __fpBegin;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				// End of case 7013, the last ID this stub handles.
				break;
				default:
					// Any ID outside 7001 to 7013 rewinds the message past the RmiID just read and
					// reports it as not handled. No hook or warning fires for it.
					__msg.ReadOffset = __msgOrgOffset;
					return false;
			}

			// Reached only from a matched case, whatever its handler returned.
			return true;
		}
		#endregion
		/// <summary>
		/// Gives the ID list held in Common. The switch above handles IDs 7001 to 7013.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get{ return Common.RmiIDList; } }
	}
}

#pragma warning restore 1591
