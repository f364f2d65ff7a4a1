/*
 * Dispatches incoming PKC2S remote calls. ProcessReceivedMessage reads an RMI ID from a received
 * message and matches it against seven known IDs. For a match it unmarshals that call's arguments
 * in a fixed order and invokes the matching public delegate field, which the application replaces
 * with its own handler. Around each handler call it can report the call and its arguments as text,
 * and when stub profiling is on it raises BeforeRmiInvocation and AfterRmiInvocation with the
 * elapsed milliseconds. An unrecognised ID puts the message's read offset back and returns false.
 */
namespace PKC2S
{
	public class Stub : Nettention.Proud.RmiStub
	{
		/// <summary>
		/// Profiling hooks, raised around a handler call only when enableStubProfiling is set. Both
		/// start as no-op lambdas, so the dispatcher calls them without a null check. Assigning
		/// null to either one makes every profiled call throw.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = (summary) => {};
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = (summary) => {};/// <summary>
		/// Invocation delegate of HeartBeat_NOT(). Override this to implement.
		/// </summary>
		public HeartBeat_NOTDelegate HeartBeat_NOT = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)=>{return false;};
		/// <summary>
		/// Delegation declaration of HeartBeat_NOT().
		/// </summary>
		public delegate bool HeartBeat_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Invocation delegate of PKLogin_REQ(). Override this to implement.
		/// </summary>
		public PKLogin_REQDelegate PKLogin_REQ = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,int nRoomUID)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKLogin_REQ().
		/// </summary>
		public delegate bool PKLogin_REQDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,int serverId,long nAccountUID,short sAuthCode,int nRoomUID);
		/// <summary>
		/// Invocation delegate of PKSetTeam_REQ(). Override this to implement.
		/// </summary>
		public PKSetTeam_REQDelegate PKSetTeam_REQ = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,JEvtSys.JEventBuff jBuff)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKSetTeam_REQ().
		/// </summary>
		public delegate bool PKSetTeam_REQDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,JEvtSys.JEventBuff jBuff);
		/// <summary>
		/// Invocation delegate of PKStart_REQ(). Override this to implement.
		/// </summary>
		public PKStart_REQDelegate PKStart_REQ = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKStart_REQ().
		/// </summary>
		public delegate bool PKStart_REQDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Invocation delegate of PKLeave_NOT(). Override this to implement.
		/// </summary>
		public PKLeave_NOTDelegate PKLeave_NOT = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKLeave_NOT().
		/// </summary>
		public delegate bool PKLeave_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// Invocation delegate of PKBattleEnd_REQ(). Override this to implement.
		/// </summary>
		public PKBattleEnd_REQDelegate PKBattleEnd_REQ = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,bool success,int star)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKBattleEnd_REQ().
		/// </summary>
		public delegate bool PKBattleEnd_REQDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext,bool success,int star);
		/// <summary>
		/// Invocation delegate of PKLoadingFinish_NOT(). Override this to implement.
		/// </summary>
		public PKLoadingFinish_NOTDelegate PKLoadingFinish_NOT = (Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext)=>{return false;};
		/// <summary>
		/// Delegation declaration of PKLoadingFinish_NOT().
		/// </summary>
		public delegate bool PKLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote,Nettention.Proud.RmiContext rmiContext);
		/// <summary>
		/// These names go to the core's read check, the not-implemented warning, the call
		/// notification and both profiling summaries. Each must match its case so that logs and
		/// timings are attributed to the right call.
		/// </summary>
		private const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
		private const string RmiName_PKLogin_REQ = "PKLogin_REQ";
		private const string RmiName_PKSetTeam_REQ = "PKSetTeam_REQ";
		private const string RmiName_PKStart_REQ = "PKStart_REQ";
		private const string RmiName_PKLeave_NOT = "PKLeave_NOT";
		private const string RmiName_PKBattleEnd_REQ = "PKBattleEnd_REQ";
		private const string RmiName_PKLoadingFinish_NOT = "PKLoadingFinish_NOT";
		private const string RmiName_First = "HeartBeat_NOT";
		/// <summary>
		/// Returns true whenever the ID is one of the seven handled here, even if the handler
		/// itself returned false. Returns false when the ID cannot be read or is not recognised.
		/// Each handler runs inline on the calling thread before this method returns.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			Nettention.Proud.HostID remote = pa.RemoteHostID;
			// HostID_None only triggers a warning; dispatch continues with that sender.
			if ((int)(remote) == (int)(Nettention.Proud.HostID.HostID_None))
				base.ShowUnknownHostIDWarning(remote);

			Nettention.Proud.Message __msg = pa.ReadOnlyMessage;
			// Saved before the ID is read, so that an unrecognised ID can be undone at the end of
			// the method.
			int msgReadOffsetForRollback = __msg.ReadOffset;
			
			Nettention.Proud.RmiID rmiID = (Nettention.Proud.RmiID)0;
			// If no ID can be read, the method returns false at once and skips the rollback
			// further down.
			if (__msg.Read(out rmiID) == false)
				return false;
			
			// Every case follows the same order: build the context, read the arguments, pass the
			// message to PostCheckReadMessage, notify, raise the before-hook, call the handler,
			// warn if it returned false, raise the after-hook, then return true.
			switch(rmiID)
			{
			// The numeric IDs 12001 to 12007 in these cases must equal the IDs the sending side
			// uses for the same calls.
			case (Nettention.Proud.RmiID)12001: // HeartBeat_NOT
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					// The context copies this message's sender, relay flag, host tag, and
					// encryption and compression modes, so the handler can see how the call
					// arrived.
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_HeartBeat_NOT);

					// Calls without arguments pass an empty argument string to the notification.
					if(enableNotifyCallFromStub)
					{
						string __rmiNameString = System.String.Empty;
						NotifyCallFromStub(rmiID, RmiName_HeartBeat_NOT, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_HeartBeat_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					// The tick is taken even when profiling is off but is only read when profiling
					// is on. The measured span covers the handler call and the warning, not the
					// argument reading.
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = HeartBeat_NOT(remote,__rmiContext);//SYNCABBLE_INVOKE:HeartBeat_NOT
					// A false return is treated as not implemented, which is also what the default
					// delegate returns. A real handler must return true to avoid the warning.
					// Either way the message counts as handled.
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_HeartBeat_NOT);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_HeartBeat_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						// Elapsed whole milliseconds. For example, a tick of 5000 and a later
						// reading of 5012 give 12.
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)12002: // PKLogin_REQ
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					// Arguments are read in exactly this order and at these widths: serverId as
					// int, nAccountUID as long, sAuthCode as short, nRoomUID as int. The sender
					// must write them the same way, or every later value shifts.
					int serverId; Nettention.Proud.Marshaler.Read(__msg,out serverId);
					long nAccountUID; Nettention.Proud.Marshaler.Read(__msg,out nAccountUID);
					short sAuthCode; Nettention.Proud.Marshaler.Read(__msg,out sAuthCode);
					int nRoomUID; Nettention.Proud.Marshaler.Read(__msg,out nRoomUID);
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKLogin_REQ);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						// Builds a comma-separated argument list with a trailing comma. For
						// example, serverId 3, account 100, auth code 7 and room 9 give
						// "3,100,7,9,".
						__rmiNameString += serverId.ToString() + ",";
						__rmiNameString += nAccountUID.ToString() + ",";
						__rmiNameString += sAuthCode.ToString() + ",";
						__rmiNameString += nRoomUID.ToString() + ",";
						NotifyCallFromStub(rmiID, RmiName_PKLogin_REQ, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLogin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// The handler receives the decoded values exactly as read; this dispatcher
					// applies no range checks.
					bool __ret = PKLogin_REQ(remote,__rmiContext,serverId,nAccountUID,sAuthCode,nRoomUID);//SYNCABBLE_INVOKE:PKLogin_REQ
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKLogin_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLogin_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)12003: // PKSetTeam_REQ
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					// The team payload is read with JP2P.JMarshaler rather than the library
					// Marshaler, so its wire layout is whatever that reader defines.
					JEvtSys.JEventBuff jBuff; JP2P.JMarshaler.Read(__msg,out jBuff);
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKSetTeam_REQ);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						// The notification text is whatever jBuff.ToString returns, followed by a
						// comma.
						__rmiNameString += jBuff.ToString() + ",";
						NotifyCallFromStub(rmiID, RmiName_PKSetTeam_REQ, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKSetTeam_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PKSetTeam_REQ(remote,__rmiContext,jBuff);//SYNCABBLE_INVOKE:PKSetTeam_REQ
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKSetTeam_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKSetTeam_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			// Like HeartBeat_NOT, this case reads no arguments, so PostCheckReadMessage sees the
			// message straight after the ID.
			case (Nettention.Proud.RmiID)12004: // PKStart_REQ
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKStart_REQ);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						NotifyCallFromStub(rmiID, RmiName_PKStart_REQ, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKStart_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PKStart_REQ(remote,__rmiContext);//SYNCABBLE_INVOKE:PKStart_REQ
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKStart_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKStart_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)12005: // PKLeave_NOT
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKLeave_NOT);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						NotifyCallFromStub(rmiID, RmiName_PKLeave_NOT, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLeave_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PKLeave_NOT(remote,__rmiContext);//SYNCABBLE_INVOKE:PKLeave_NOT
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKLeave_NOT);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLeave_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			case (Nettention.Proud.RmiID)12006: // PKBattleEnd_REQ
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					// The bool is read before the int. For example, success true and star 3 appear
					// in the notification as "True,3,", because bool.ToString yields True or
					// False.
					bool success; Nettention.Proud.Marshaler.Read(__msg,out success);
					int star; Nettention.Proud.Marshaler.Read(__msg,out star);
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKBattleEnd_REQ);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						__rmiNameString += success.ToString() + ",";
						__rmiNameString += star.ToString() + ",";
						NotifyCallFromStub(rmiID, RmiName_PKBattleEnd_REQ, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKBattleEnd_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PKBattleEnd_REQ(remote,__rmiContext,success,star);//SYNCABBLE_INVOKE:PKBattleEnd_REQ
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKBattleEnd_REQ);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKBattleEnd_REQ;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			// The last handled ID. It carries no arguments, like PKStart_REQ and PKLeave_NOT.
			case (Nettention.Proud.RmiID)12007: // PKLoadingFinish_NOT
				{
					// RmiContext instance. This includes additional information about the received RMI message.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					
					// Profiler Start RMI of Stub
					core.PostCheckReadMessage(__msg,RmiName_PKLoadingFinish_NOT);

					if(enableNotifyCallFromStub)
					{
						System.String __rmiNameString = System.String.Empty;
						NotifyCallFromStub(rmiID, RmiName_PKLoadingFinish_NOT, __rmiNameString);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary summary = new Nettention.Proud.BeforeRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLoadingFinish_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						BeforeRmiInvocation(summary);
					}
					long __tick = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PKLoadingFinish_NOT(remote,__rmiContext);//SYNCABBLE_INVOKE:PKLoadingFinish_NOT
					if (__ret == false)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKLoadingFinish_NOT);
					}
					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary summary = new Nettention.Proud.AfterRmiSummary();
						summary.rmiID = rmiID;
						summary.rmiName = RmiName_PKLoadingFinish_NOT;
						summary.hostID = remote;
						summary.hostTag = hostTag;
						summary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __tick;
						AfterRmiInvocation(summary);
					}
					return true;
				}
			}
			// Reached only when no case matched. The offset goes back to where it was before the
			// ID was read, so the whole message, ID included, can be read again.
			__msg.ReadOffset = msgReadOffsetForRollback;
			return false;
		}
	
		/// <summary>
		/// Supplies the IDs this stub reports as its own, taken from Common in this namespace. The
		/// switch above handles 12001 to 12007.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { 
			get { return Common.RmiIDList; }
		}
	}
}
