#pragma warning disable 1591



namespace C2S
{
	/// <summary>
	/// Application code configures an instance by assigning its own lambdas to the delegate fields
	/// below, then lets the base RmiStub machinery feed it received messages through
	/// ProcessReceivedMessage.
	/// </summary>
	public class Stub : Nettention.Proud.RmiStub
	{

		/// <summary>
		/// Display names for each call, passed to the trace, profiling and warning helpers so logs
		/// show a readable name instead of the numeric RmiID; the switch cases pair them with the
		/// IDs by hand, so renaming or reordering calls means changing both places.
		/// </summary>
		const string RmiName_PVPMatchStart = "PVPMatchStart";
		const string RmiName_PVP_TestJoin = "PVP_TestJoin";
		const string RmiName_PVPLeave_NOT = "PVPLeave_NOT";
		const string RmiName_PVPFinish_REQ = "PVPFinish_REQ";
		const string RmiName_PVPBotFinish_REQ = "PVPBotFinish_REQ";
		const string RmiName_PVPLoadingFinish_NOT = "PVPLoadingFinish_NOT";
		const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
		const string RmiName_C2SPingTime = "C2SPingTime";
		const string RmiName_BetLogin = "BetLogin";
		const string RmiName_BetQuickMatch = "BetQuickMatch";
		const string RmiName_BetMatchCancel = "BetMatchCancel";
		const string RmiName_BetSetTeam = "BetSetTeam";
		const string RmiName_BetPrepareFinish = "BetPrepareFinish";
		const string RmiName_BetLoadingFinish_NOT = "BetLoadingFinish_NOT";
		const string RmiName_BetFinish = "BetFinish";
		/// <summary>
		/// Alias for the lowest-numbered call's name; it has the same value as the 3001 name and
		/// nothing in this class reads it.
		/// </summary>
		const string RmiName_First = RmiName_PVPMatchStart;

		/// <summary>
		/// Profiling hooks start as empty delegates so the dispatcher can invoke them without a
		/// null check; they only fire while enableStubProfiling is set, and a caller who assigns
		/// null here would cause a NullReferenceException on the next profiled call.
		/// </summary>
		public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary){};
		public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary){};

		/// <summary>
		/// Returns true when the message's RmiID matches one of the fifteen cases, whether or not
		/// the handler reports success; returns false, with the read offset restored, when the ID
		/// cannot be read or matches no case.
		/// </summary>
		public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
		{
			// A message from HostID_None only produces a warning; dispatch still goes on with that
			// host ID passed to the handler.
			Nettention.Proud.HostID	remote = pa.RemoteHostID;
			if(remote == Nettention.Proud.HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);

			Nettention.Proud.Message	__msg = pa.ReadOnlyMessage;
			// Offset saved before the ID is read, so the two rejection paths can put the message
			// back exactly as it arrived.
			int __msgCur = __msg.ReadOffset;
			
			Nettention.Proud.RmiID	__nRmiID;
			// Read reports failure through its return value rather than by throwing, so the rewind
			// below is the only cleanup needed.
			if (!__msg.Read(out __nRmiID)) // original RMI header is not 'Nettention.Proud.RmiID'
			{
				__msg.ReadOffset = __msgCur;
				return false;
			}

			// Every case follows the same order: build the context, read parameters, post-check
			// the read, trace, profiling before-hook, handler call, not-implemented warning,
			// profiling after-hook.
			switch(__nRmiID)
			{
			// Wire layout: long account UID, short auth code, three long unit UIDs, int server id;
			// the reads must stay in exactly this order and width to match what the sender wrote.
			case (Nettention.Proud.RmiID)3001: // PVPMatchStart
				{
					// A new context per message carries the sender's host ID, relay flag, the
					// caller's hostTag and the message's encryption and compression modes into the
					// handler.
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					long	__nAccountUID;
					// The return value of each Marshaler.Read is ignored here; the whole parameter
					// block is handed to PostCheckReadMessage below instead.
					Nettention.Proud.Marshaler.Read(__msg, out __nAccountUID);
					short	__sAuthCode;
					Nettention.Proud.Marshaler.Read(__msg, out __sAuthCode);
					long	__nUnitUID1;
					Nettention.Proud.Marshaler.Read(__msg, out __nUnitUID1);
					long	__nUnitUID2;
					Nettention.Proud.Marshaler.Read(__msg, out __nUnitUID2);
					long	__nUnitUID3;
					Nettention.Proud.Marshaler.Read(__msg, out __nUnitUID3);
					int	__serverId;
					Nettention.Proud.Marshaler.Read(__msg, out __serverId);
					// Called after all parameters are read and before any handler work, with the
					// call name so its diagnostics identify which RMI the message belonged to.
					core.PostCheckReadMessage(__msg, RmiName_PVPMatchStart);
					// The trace text appends every value followed by a comma, so account 7, auth
					// 3, units 10, 11, 12 and server 1 give "7,3,10,11,12,1," with a trailing
					// comma.
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __nAccountUID.ToString() + ",";
						__text += __sAuthCode.ToString() + ",";
						__text += __nUnitUID1.ToString() + ",";
						__text += __nUnitUID2.ToString() + ",";
						__text += __nUnitUID3.ToString() + ",";
						__text += __serverId.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_PVPMatchStart, __text);
					}
					
					if(enableStubProfiling)
					{
						// The before-summary carries only the ID, name, host and tag; elapsed time
						// exists only on the after-summary.
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVPMatchStart;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					// The start time is taken even when profiling is off, so this clock read costs
					// a little on every call.
					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// The handler's bool means "implemented", not "request valid": false only
					// produces the warning below and does not change the true returned for this
					// message.
					bool __ret = PVPMatchStart(remote,__rmiContext,__nAccountUID, __sAuthCode, __nUnitUID1, __nUnitUID2, __nUnitUID3, __serverId );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVPMatchStart);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVPMatchStart;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						// Elapsed time covers the handler call and the possible warning; a start
						// of 1000 ms and an end of 1012 ms record 12.
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Carries no parameters, so the context is built and the post-check runs on an empty
			// body; the trace text stays empty.
			case (Nettention.Proud.RmiID)3002: // PVP_TestJoin
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_PVP_TestJoin);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_PVP_TestJoin, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVP_TestJoin;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// Only the host ID and context reach this handler.
					bool __ret = PVP_TestJoin(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVP_TestJoin);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVP_TestJoin;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// No-parameter call; apart from its ID and name it runs the same sequence as the other
			// empty-bodied cases.
			case (Nettention.Proud.RmiID)3003: // PVPLeave_NOT
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_PVPLeave_NOT);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_PVPLeave_NOT, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVPLeave_NOT;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PVPLeave_NOT(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVPLeave_NOT);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVPLeave_NOT;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: bool, then a JEventBuff, then int; the middle value is read through
			// JP2P.JMarshaler rather than the Proud Marshaler used for the plain types.
			case (Nettention.Proud.RmiID)3004: // PVPFinish_REQ
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					bool	__bStrangeWin;
					Nettention.Proud.Marshaler.Read(__msg, out __bStrangeWin);
					JEvtSys.JEventBuff	__buff;
					// Unmarshaled with a different marshaler than the neighbouring fields, so a
					// change to how JEventBuff is written must be mirrored there to keep the
					// following int aligned.
					JP2P.JMarshaler.Read(__msg, out __buff);
					int	__times;
					Nettention.Proud.Marshaler.Read(__msg, out __times);
					core.PostCheckReadMessage(__msg, RmiName_PVPFinish_REQ);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __bStrangeWin.ToString() + ",";
						// The buffer's trace text is whatever its ToString returns.
						__text += __buff.ToString() + ",";
						__text += __times.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_PVPFinish_REQ, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVPFinish_REQ;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PVPFinish_REQ(remote,__rmiContext,__bStrangeWin, __buff, __times );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVPFinish_REQ);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVPFinish_REQ;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Same wire layout as 3004, bool then JEventBuff then int, dispatched to a separate
			// handler.
			case (Nettention.Proud.RmiID)3005: // PVPBotFinish_REQ
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					bool	__bWin;
					Nettention.Proud.Marshaler.Read(__msg, out __bWin);
					JEvtSys.JEventBuff	__buff;
					JP2P.JMarshaler.Read(__msg, out __buff);
					int	__times;
					Nettention.Proud.Marshaler.Read(__msg, out __times);
					core.PostCheckReadMessage(__msg, RmiName_PVPBotFinish_REQ);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __bWin.ToString() + ",";
						__text += __buff.ToString() + ",";
						__text += __times.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_PVPBotFinish_REQ, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVPBotFinish_REQ;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// Arguments are passed in read order: win flag, buffer, times.
					bool __ret = PVPBotFinish_REQ(remote,__rmiContext,__bWin, __buff, __times );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVPBotFinish_REQ);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVPBotFinish_REQ;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// No-parameter call; its handler receives only the sender and context.
			case (Nettention.Proud.RmiID)3006: // PVPLoadingFinish_NOT
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_PVPLoadingFinish_NOT);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_PVPLoadingFinish_NOT, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_PVPLoadingFinish_NOT;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = PVPLoadingFinish_NOT(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_PVPLoadingFinish_NOT);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_PVPLoadingFinish_NOT;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// No-parameter call; like the other empty cases it still goes through the post-check,
			// trace and profiling steps.
			case (Nettention.Proud.RmiID)3007: // HeartBeat_NOT
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_HeartBeat_NOT);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_HeartBeat_NOT, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_HeartBeat_NOT;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// A placeholder handler here logs a not-implemented warning on every such
					// message received.
					bool __ret = HeartBeat_NOT(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_HeartBeat_NOT);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_HeartBeat_NOT;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: a single float.
			case (Nettention.Proud.RmiID)3008: // C2SPingTime
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					float	__time;
					Nettention.Proud.Marshaler.Read(__msg, out __time);
					core.PostCheckReadMessage(__msg, RmiName_C2SPingTime);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						// float.ToString uses the current culture, so a trace of 1.5 may read
						// "1,5," on some locales, which collides with the comma separator.
						__text += __time.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_C2SPingTime, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_C2SPingTime;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = C2SPingTime(remote,__rmiContext,__time );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_C2SPingTime);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_C2SPingTime;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: long account UID, short auth code, int server id, the same leading and
			// trailing fields as 3001 without the three unit UIDs.
			case (Nettention.Proud.RmiID)3009: // BetLogin
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					long	__nAccountUID;
					Nettention.Proud.Marshaler.Read(__msg, out __nAccountUID);
					short	__sAuthCode;
					Nettention.Proud.Marshaler.Read(__msg, out __sAuthCode);
					int	__serverId;
					Nettention.Proud.Marshaler.Read(__msg, out __serverId);
					core.PostCheckReadMessage(__msg, RmiName_BetLogin);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __nAccountUID.ToString() + ",";
						__text += __sAuthCode.ToString() + ",";
						__text += __serverId.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_BetLogin, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetLogin;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// Argument order matches the read order above; swapping reads would silently
					// misassign values of compatible width.
					bool __ret = BetLogin(remote,__rmiContext,__nAccountUID, __sAuthCode, __serverId );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetLogin);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetLogin;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: a single int.
			case (Nettention.Proud.RmiID)3010: // BetQuickMatch
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					int	__id;
					Nettention.Proud.Marshaler.Read(__msg, out __id);
					core.PostCheckReadMessage(__msg, RmiName_BetQuickMatch);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __id.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_BetQuickMatch, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetQuickMatch;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = BetQuickMatch(remote,__rmiContext,__id );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetQuickMatch);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetQuickMatch;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// No-parameter call.
			case (Nettention.Proud.RmiID)3011: // BetMatchCancel
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_BetMatchCancel);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_BetMatchCancel, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetMatchCancel;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = BetMatchCancel(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetMatchCancel);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetMatchCancel;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: one byte then one int; the byte limits the position to the range 0 to
			// 255.
			case (Nettention.Proud.RmiID)3012: // BetSetTeam
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					byte	__pos;
					Nettention.Proud.Marshaler.Read(__msg, out __pos);
					int	__unitId;
					Nettention.Proud.Marshaler.Read(__msg, out __unitId);
					core.PostCheckReadMessage(__msg, RmiName_BetSetTeam);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __pos.ToString() + ",";
						__text += __unitId.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_BetSetTeam, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetSetTeam;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// Position and unit id go to the handler in the order they were read.
					bool __ret = BetSetTeam(remote,__rmiContext,__pos, __unitId );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetSetTeam);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetSetTeam;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: three ints read in order, passed to the handler as its first, second
			// and third unit ids.
			case (Nettention.Proud.RmiID)3013: // BetPrepareFinish
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					int	__unitId1;
					Nettention.Proud.Marshaler.Read(__msg, out __unitId1);
					int	__unitId2;
					Nettention.Proud.Marshaler.Read(__msg, out __unitId2);
					int	__unitId3;
					Nettention.Proud.Marshaler.Read(__msg, out __unitId3);
					core.PostCheckReadMessage(__msg, RmiName_BetPrepareFinish);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __unitId1.ToString() + ",";
						__text += __unitId2.ToString() + ",";
						__text += __unitId3.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_BetPrepareFinish, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetPrepareFinish;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = BetPrepareFinish(remote,__rmiContext,__unitId1, __unitId2, __unitId3 );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetPrepareFinish);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetPrepareFinish;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// No-parameter call.
			case (Nettention.Proud.RmiID)3014: // BetLoadingFinish_NOT
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					core.PostCheckReadMessage(__msg, RmiName_BetLoadingFinish_NOT);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						NotifyCallFromStub(__nRmiID, RmiName_BetLoadingFinish_NOT, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetLoadingFinish_NOT;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					bool __ret = BetLoadingFinish_NOT(remote,__rmiContext );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetLoadingFinish_NOT);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetLoadingFinish_NOT;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// Wire layout: bool, then long, then int.
			case (Nettention.Proud.RmiID)3015: // BetFinish
				{
					Nettention.Proud.RmiContext __rmiContext = new Nettention.Proud.RmiContext();
					__rmiContext.sentFrom = pa.RemoteHostID;
					__rmiContext.relayed = pa.IsRelayed;
					__rmiContext.hostTag = hostTag;
					__rmiContext.encryptMode = pa.EncryptMode;
					__rmiContext.compressMode = pa.CompressMode;
					bool	__isDraw;
					Nettention.Proud.Marshaler.Read(__msg, out __isDraw);
					long	__winner;
					Nettention.Proud.Marshaler.Read(__msg, out __winner);
					int	__times;
					Nettention.Proud.Marshaler.Read(__msg, out __times);
					core.PostCheckReadMessage(__msg, RmiName_BetFinish);
					if(enableNotifyCallFromStub)
					{
						string __text = string.Empty;
						__text += __isDraw.ToString() + ",";
						__text += __winner.ToString() + ",";
						__text += __times.ToString() + ",";
						NotifyCallFromStub(__nRmiID, RmiName_BetFinish, __text);
					}
					
					if(enableStubProfiling)
					{
						Nettention.Proud.BeforeRmiSummary __beforeRmiSummary = new Nettention.Proud.BeforeRmiSummary();
						__beforeRmiSummary.rmiID = __nRmiID;
                        __beforeRmiSummary.rmiName = RmiName_BetFinish;
						__beforeRmiSummary.hostID = remote;
						__beforeRmiSummary.hostTag = hostTag;
						BeforeRmiInvocation(__beforeRmiSummary);
					}

					long __ret_time = Nettention.Proud.PreciseCurrentTime.GetTimeMs();

					// Arguments reach the handler as draw flag, winner, times, matching the read
					// order.
					bool __ret = BetFinish(remote,__rmiContext,__isDraw, __winner, __times );
					if(__ret == false)
						core.ShowNotImplementedRmiWarning(RmiName_BetFinish);

					if(enableStubProfiling)
					{
						Nettention.Proud.AfterRmiSummary __afterRmiSummary = new Nettention.Proud.AfterRmiSummary();
						__afterRmiSummary.rmiID = __nRmiID;
                        __afterRmiSummary.rmiName = RmiName_BetFinish;
						__afterRmiSummary.hostID = remote;
						__afterRmiSummary.hostTag = hostTag;
						__afterRmiSummary.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __ret_time ;
						AfterRmiInvocation(__afterRmiSummary);
					}
				}
				break;
			// An ID outside 3001 to 3015 is rewound like a failed header read, so this stub leaves
			// the message untouched when it declines it.
			default:
				__msg.ReadOffset = __msgCur;
				return false;
			}

			// Reached only after a matched case completes, including when the handler returned
			// false.
			return true;
		}

		/// <summary>
		/// The list of IDs this stub handles comes from Common.RmiIDList, which must contain the
		/// same IDs as the switch cases above for messages to be dispatched consistently.
		/// </summary>
		public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }

        /// <summary>
        /// Each handler delegate takes the sender's host ID and the per-message context first, then
        /// the call's unmarshaled parameters in wire order.
        /// </summary>
        public delegate bool PVPMatchStartDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, long nUnitUID1, long nUnitUID2, long nUnitUID3, int serverId);
        /// <summary>
        /// Defaults to a placeholder returning false, so until it is replaced every 3001 message
        /// triggers a not-implemented warning.
        /// </summary>
        public PVPMatchStartDelegate PVPMatchStart = new PVPMatchStartDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, long nUnitUID1, long nUnitUID2, long nUnitUID3, int serverId)
            {
                return false;
            }
            );
        /// <summary>
        /// Parameterless handlers share the same two-argument shape: sender host ID and context.
        /// </summary>
        public delegate bool PVP_TestJoinDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder returning false until the application assigns a handler for 3002.
        /// </summary>
        public PVP_TestJoinDelegate PVP_TestJoin = new PVP_TestJoinDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );

        public delegate bool PVPLeave_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder returning false until replaced; assigning null would throw when a 3003
        /// message arrives, since the dispatcher calls it without a check.
        /// </summary>
        public PVPLeave_NOTDelegate PVPLeave_NOT = new PVPLeave_NOTDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );
        /// <summary>
        /// The JEventBuff argument is passed as read from the message by JP2P.JMarshaler.
        /// </summary>
        public delegate bool PVPFinish_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bStrangeWin, JEvtSys.JEventBuff buff, int times);
        /// <summary>
        /// Placeholder for 3004 returning false, which triggers the not-implemented warning.
        /// </summary>
        public PVPFinish_REQDelegate PVPFinish_REQ = new PVPFinish_REQDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bStrangeWin, JEvtSys.JEventBuff buff, int times)
            {
                return false;
            }
            );
        public delegate bool PVPBotFinish_REQDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bWin, JEvtSys.JEventBuff buff, int times);
        /// <summary>
        /// Placeholder for 3005 returning false until replaced.
        /// </summary>
        public PVPBotFinish_REQDelegate PVPBotFinish_REQ = new PVPBotFinish_REQDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool bWin, JEvtSys.JEventBuff buff, int times)
            {
                return false;
            }
            );
        public delegate bool PVPLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder for 3006 returning false until replaced.
        /// </summary>
        public PVPLoadingFinish_NOTDelegate PVPLoadingFinish_NOT = new PVPLoadingFinish_NOTDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );
        public delegate bool HeartBeat_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder for 3007; while unreplaced, each of these messages logs a warning.
        /// </summary>
        public HeartBeat_NOTDelegate HeartBeat_NOT = new HeartBeat_NOTDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );
        /// <summary>
        /// The float argument is the single value read for 3008.
        /// </summary>
        public delegate bool C2SPingTimeDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float time);
        /// <summary>
        /// Placeholder for 3008 returning false until replaced.
        /// </summary>
        public C2SPingTimeDelegate C2SPingTime = new C2SPingTimeDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, float time)
            {
                return false;
            }
            );
        public delegate bool BetLoginDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId);
        /// <summary>
        /// Placeholder for 3009 returning false until replaced.
        /// </summary>
        public BetLoginDelegate BetLogin = new BetLoginDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId)
            {
                return false;
            }
            );
        public delegate bool BetQuickMatchDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int id);
        /// <summary>
        /// Placeholder for 3010 returning false until replaced.
        /// </summary>
        public BetQuickMatchDelegate BetQuickMatch = new BetQuickMatchDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int id)
            {
                return false;
            }
            );
        public delegate bool BetMatchCancelDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder for 3011 returning false until replaced.
        /// </summary>
        public BetMatchCancelDelegate BetMatchCancel = new BetMatchCancelDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );
        /// <summary>
        /// The byte position argument can only hold 0 to 255, as read from the wire.
        /// </summary>
        public delegate bool BetSetTeamDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, byte pos, int unitId);
        /// <summary>
        /// Placeholder for 3012 returning false until replaced.
        /// </summary>
        public BetSetTeamDelegate BetSetTeam = new BetSetTeamDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, byte pos, int unitId)
            {
                return false;
            }
            );
        public delegate bool BetPrepareFinishDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int unitId1, int unitId2, int unitId3);
        /// <summary>
        /// Placeholder for 3013 returning false until replaced.
        /// </summary>
        public BetPrepareFinishDelegate BetPrepareFinish = new BetPrepareFinishDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int unitId1, int unitId2, int unitId3)
            {
                return false;
            }
            );
        public delegate bool BetLoadingFinish_NOTDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// Placeholder for 3014 returning false until replaced.
        /// </summary>
        public BetLoadingFinish_NOTDelegate BetLoadingFinish_NOT = new BetLoadingFinish_NOTDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
            {
                return false;
            }
            );
        /// <summary>
        /// Last handler in the ID range, receiving the bool, long and int read for 3015.
        /// </summary>
        public delegate bool BetFinishDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool isDraw, long winner, int times);
        /// <summary>
        /// Placeholder for 3015 returning false; as with every field here, replacing it changes
        /// only whether the warning appears, never the value ProcessReceivedMessage returns.
        /// </summary>
        public BetFinishDelegate BetFinish = new BetFinishDelegate(
            delegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, bool isDraw, long winner, int times)
            {
                return false;
            }
            );
	}
}

#pragma warning restore 1591
