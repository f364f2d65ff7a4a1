/*
 * Turns incoming server-to-client messages from the Nettention.Proud runtime into calls on
 * replaceable handler delegates. Each remote call has three parts: a delegate type, a public field
 * holding a default handler that returns false, and a name constant used in logs, warnings and
 * profiling summaries. ProcessReceivedMessage reads the RmiID at the front of a message and picks
 * the matching case. That case reads the arguments in a fixed order and invokes the field for the
 * call, optionally wrapped in call logging and before/after profiling hooks. A message whose ID
 * cannot be read or is not listed is rewound and reported as not handled.
 */
using Nettention.Proud;
using JEvtSys;
using JP2P;

namespace S2C
{
/// <summary>
/// Handlers are installed by assigning to the public delegate fields below. The core object and the
/// enableNotifyCallFromStub and enableStubProfiling flags are not declared in this class, so they
/// come from the base RmiStub. ProcessReceivedMessage reads them on every message it dispatches.
/// </summary>
public class Stub : Nettention.Proud.RmiStub 
{

	/// <summary>
	/// Every handler receives the sender's HostID and a fresh RmiContext ahead of the decoded
	/// arguments. The argument list must match, in order and type, what case 4001 reads, so adding
	/// or reordering a parameter means changing the delegate, the reads and the handler call
	/// together.
	/// </summary>
	public delegate bool PVPMatchResultDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess , int nRoomUID , JEvtSys.JEventBuff jTargetInfo , int nAdminHostID , bool bBotMatch , int nRemainTimeSec );
	/// <summary>
	/// The default handler returns false, so ProcessReceivedMessage shows a not-implemented warning
	/// each time 4001 arrives until a real handler is assigned. Using += instead of = keeps this
	/// default in the invocation list. C# then returns the result of the last delegate in the list,
	/// so the warning is silenced only if that last handler returns true.
	/// </summary>
	public PVPMatchResultDelegate PVPMatchResult = new PVPMatchResultDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess , int nRoomUID , JEvtSys.JEventBuff jTargetInfo , int nAdminHostID , bool bBotMatch , int nRemainTimeSec ) =>
	{
		return false;
	}
	);
	/// <summary>
	/// The same constant is passed to the post-read check, the call log, the not-implemented
	/// warning and both profiling summaries, so every report names call 4001 alike.
	/// </summary>
	private const string RmiName_PVPMatchResult = "PVPMatchResult";

	/// <summary>
	/// Arguments arrive as bool, bool, byte and int in the order case 4002 reads them. Because
	/// byLeague is a byte, it can only carry values from 0 to 255.
	/// </summary>
	public delegate bool PVPFinish_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess , bool bWin , byte byLeague , int nScore );
	/// <summary>
	/// Left as is, this handler makes every 4002 message count as handled while still producing the
	/// not-implemented warning, because its false result does not change the true that
	/// ProcessReceivedMessage returns.
	/// </summary>
	public PVPFinish_ACKDelegate PVPFinish_ACK = new PVPFinish_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , bool bSuccess , bool bWin , byte byLeague , int nScore ) =>
	{
		return false;
	}
	);
	private const string RmiName_PVPFinish_ACK = "PVPFinish_ACK";

	/// <summary>
	/// This call takes no decoded arguments. Case 4003 reads nothing after the ID and calls the
	/// handler with only the sender and the context.
	/// </summary>
	public delegate bool PVPAllLoadingFinish_NOTDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  );
	public PVPAllLoadingFinish_NOTDelegate PVPAllLoadingFinish_NOT = new PVPAllLoadingFinish_NOTDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ) =>
	{
		return false;
	}
	);
	private const string RmiName_PVPAllLoadingFinish_NOT = "PVPAllLoadingFinish_NOT";

	/// <summary>
	/// time is decoded as a float. Its log text comes from float.ToString, which follows the
	/// current culture, so a value such as 1.5 can log as 1,5 and run into the comma separators of
	/// the log string.
	/// </summary>
	public delegate bool S2CPingTimeDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , float time );
	public S2CPingTimeDelegate S2CPingTime = new S2CPingTimeDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , float time ) =>
	{
		return false;
	}
	);
	private const string RmiName_S2CPingTime = "S2CPingTime";

	/// <summary>
	/// JEventBuff arguments such as userInfo are decoded with JP2P.JMarshaler.Read rather than the
	/// base Marshaler, so both ends have to agree on that reader's format.
	/// </summary>
	public delegate bool BetLogin_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff userInfo );
	public BetLogin_ACKDelegate BetLogin_ACK = new BetLogin_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff userInfo ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetLogin_ACK = "BetLogin_ACK";

	/// <summary>
	/// error is read before info. The handler gets both together, so a handler that only needs the
	/// code still has the text available.
	/// </summary>
	public delegate bool BetError_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error , string info );
	public BetError_ACKDelegate BetError_ACK = new BetError_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error , string info ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetError_ACK = "BetError_ACK";

	/// <summary>
	/// This call carries a single int, error, and case 4007 reads nothing else after it.
	/// </summary>
	public delegate bool BetBeginMatching_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error );
	public BetBeginMatching_ACKDelegate BetBeginMatching_ACK = new BetBeginMatching_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetBeginMatching_ACK = "BetBeginMatching_ACK";

	/// <summary>
	/// buff is the only argument and is decoded by the JP2P reader, like the JEventBuff arguments
	/// of 4001, 4005, 4011 and 4013.
	/// </summary>
	public delegate bool BetMatch_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff );
	public BetMatch_ACKDelegate BetMatch_ACK = new BetMatch_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetMatch_ACK = "BetMatch_ACK";

	/// <summary>
	/// Three values arrive in the order long, int, int: accountId first, then pos, then unitId. A
	/// handler that reorders its own parameters still receives them in this order.
	/// </summary>
	public delegate bool BetSetTeam_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId , int pos , int unitId );
	public BetSetTeam_ACKDelegate BetSetTeam_ACK = new BetSetTeam_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId , int pos , int unitId ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetSetTeam_ACK = "BetSetTeam_ACK";

	/// <summary>
	/// The only argument is a long accountId. The same single-long layout is used by case 4016.
	/// </summary>
	public delegate bool BetBeginPrepare_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId );
	public BetBeginPrepare_ACKDelegate BetBeginPrepare_ACK = new BetBeginPrepare_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetBeginPrepare_ACK = "BetBeginPrepare_ACK";

	/// <summary>
	/// Decoded exactly like 4008 and 4013, as one JEventBuff, but dispatched through its own ID
	/// 4011 and its own handler.
	/// </summary>
	public delegate bool BetPrepareFinish_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff );
	public BetPrepareFinish_ACKDelegate BetPrepareFinish_ACK = new BetPrepareFinish_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetPrepareFinish_ACK = "BetPrepareFinish_ACK";

	/// <summary>
	/// This call has no arguments, as with 4003. The handler is called with just the sender and the
	/// context.
	/// </summary>
	public delegate bool BetAllLoadingFinish_NOTDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext  );
	public BetAllLoadingFinish_NOTDelegate BetAllLoadingFinish_NOT = new BetAllLoadingFinish_NOTDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetAllLoadingFinish_NOT = "BetAllLoadingFinish_NOT";

	/// <summary>
	/// One JEventBuff is read for 4013. Its log text is whatever JEventBuff.ToString returns,
	/// followed by a comma.
	/// </summary>
	public delegate bool BetFinish_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff );
	public BetFinish_ACKDelegate BetFinish_ACK = new BetFinish_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , JEvtSys.JEventBuff buff ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetFinish_ACK = "BetFinish_ACK";

	/// <summary>
	/// The single int error is read the same way as in 4007 but is routed by ID 4014 to this
	/// separate handler.
	/// </summary>
	public delegate bool BetMatch_Cancel_ACKDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error );
	public BetMatch_Cancel_ACKDelegate BetMatch_Cancel_ACK = new BetMatch_Cancel_ACKDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int error ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetMatch_Cancel_ACK = "BetMatch_Cancel_ACK";

	/// <summary>
	/// moneyType and v are both ints, read in that order. A handler must take them positionally,
	/// because both have the same type and a swap would not be caught by the compiler.
	/// </summary>
	public delegate bool BetTakeoffDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int moneyType , int v );
	public BetTakeoffDelegate BetTakeoff = new BetTakeoffDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , int moneyType , int v ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetTakeoff = "BetTakeoff";

	/// <summary>
	/// The single long accountId is read by case 4016. The delegate name is used as it stands in
	/// the name constant and the warnings.
	/// </summary>
	public delegate bool BetLeavaDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId );
	public BetLeavaDelegate BetLeava = new BetLeavaDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long accountId ) =>
	{
		return false;
	}
	);
	private const string RmiName_BetLeava = "BetLeava";

	/// <summary>
	/// Fields arrive as long, short, short. The two shorts limit sDBIdx and sDisconnectCnt to the
	/// range -32768 to 32767.
	/// </summary>
	public delegate bool PVPHBPause_NOTDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID , short sDBIdx , short sDisconnectCnt );
	public PVPHBPause_NOTDelegate PVPHBPause_NOT = new PVPHBPause_NOTDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID , short sDBIdx , short sDisconnectCnt ) =>
	{
		return false;
	}
	);
	private const string RmiName_PVPHBPause_NOT = "PVPHBPause_NOT";

	/// <summary>
	/// The first two fields are the same as in 4017 (long nAccountUID, short sDBIdx), but there is
	/// no disconnect count.
	/// </summary>
	public delegate bool PVPHBResume_NOTDelegate( Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID , short sDBIdx );
	public PVPHBResume_NOTDelegate PVPHBResume_NOT = new PVPHBResume_NOTDelegate(
		(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext , long nAccountUID , short sDBIdx ) =>
	{
		return false;
	}
	);
	private const string RmiName_PVPHBResume_NOT = "PVPHBResume_NOT";

	private const string RmiName_First = RmiName_PVPMatchResult;
	/// <summary>
	/// Called after each handler returns, and only while enableStubProfiling is set. It receives
	/// the RmiID, the name, the sender, the host tag and the elapsed milliseconds. The default body
	/// is empty, so turning profiling on without assigning a callback only costs building the
	/// summary objects.
	/// </summary>
	public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new Nettention.Proud.RmiStub.AfterRmiInvocationDelegate((Nettention.Proud.AfterRmiSummary summary) =>
	{

	});

	/// <summary>
	/// Called under the same flag just before the handler runs, with the same identifying fields
	/// but no timing. By then the arguments have already been read and the optional call log has
	/// been sent.
	/// </summary>
	public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate((Nettention.Proud.BeforeRmiSummary summary) =>
	{

	});

	// This is called when we receive a message and need to notify it to proxy/stub class.
	public override bool  ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
	{
		// A sender of HostID_None only triggers a warning. The message is still decoded and
		// dispatched below.
		HostID remote = pa.RemoteHostID;
		if(remote == HostID.HostID_None)
		{
			ShowUnknownHostIDWarning(remote);
		}
		Message __msg = pa.ReadOnlyMessage;
		// The starting read offset is saved so that, when the ID cannot be read or matches no
		// case, the message can be rewound and handed back unconsumed with false.
		int __msgReadOffsetOrg = __msg.ReadOffset;
		RmiID rmiID = RmiID.RmiID_None;
		// If too few bytes remain for an RmiID, the read fails. Restoring the saved offset means
		// the caller sees the message exactly as it was passed in.
		if(!__msg.Read(out rmiID))
		{
			__msg.ReadOffset = __msgReadOffsetOrg;
			return false;
		}
		// IDs 4001 through 4018 each map to one handler. Every case runs the same steps in order:
		// build the context, read the arguments, run the post-read check, send the optional log,
		// run the optional before-hook, make the timed handler call, warn if it returned false,
		// then run the optional after-hook. Any case that is reached returns true, even when the
		// handler returned false.
		switch(rmiID)
		{
			// 4001 carries six arguments, the most of any call here, including one JEventBuff in
			// the middle of plain values.
			case (RmiID)4001:
			{
				// A new RmiContext is built for each message. It copies the sender, the relay
				// flag, the host tag and the encryption and compression modes from the received
				// message, so a handler can tell how the message travelled without seeing pa.
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				bool bSuccess;
				// Reads must follow the sender's write order exactly: bool, int, JEventBuff, int,
				// bool, int. After a mismatch, later values come from the wrong bytes. The results
				// of these Read calls are not checked before the handler is invoked.
				Marshaler.Read(__msg, out bSuccess);
				int nRoomUID;
				Marshaler.Read(__msg, out nRoomUID);
				JEvtSys.JEventBuff jTargetInfo;
				JP2P.JMarshaler.Read(__msg, out jTargetInfo);
				int nAdminHostID;
				Marshaler.Read(__msg, out nAdminHostID);
				bool bBotMatch;
				Marshaler.Read(__msg, out bBotMatch);
				int nRemainTimeSec;
				Marshaler.Read(__msg, out nRemainTimeSec);

				// Runs after every argument is read and before any logging or handler call. It is
				// given the call name so that whatever the core reports about the message names
				// PVPMatchResult.
				core.PostCheckReadMessage(__msg, RmiName_PVPMatchResult);
				// The log string is each value's ToString followed by a comma, so the last value
				// also ends with one. For example, success true, room 7, admin host 3, no bot
				// match and 30 seconds give "True,7,", then the JEventBuff text, then
				// ",3,False,30,".
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += bSuccess.ToString() + ",";
					__stringForLog += nRoomUID.ToString() + ",";
					__stringForLog += jTargetInfo.ToString() + ",";
					__stringForLog += nAdminHostID.ToString() + ",";
					__stringForLog += bBotMatch.ToString() + ",";
					__stringForLog += nRemainTimeSec.ToString() + ",";
					NotifyCallFromStub((RmiID)4001, RmiName_PVPMatchResult, __stringForLog);
				}
				// The before-summary is filled and passed to BeforeRmiInvocation only when
				// profiling is on. With the default empty callback, nothing more happens.
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4001;
					__before_summary.rmiName = RmiName_PVPMatchResult;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				// The clock is read whether or not profiling is on, but only the after-summary
				// uses the value.
				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				// If the handler throws, the exception leaves ProcessReceivedMessage at this
				// point. The warning and the after-hook below are then skipped.
				bool __fncRet = PVPMatchResult(remote,rmiContext, bSuccess,nRoomUID,jTargetInfo,nAdminHostID,bBotMatch,nRemainTimeSec);
				// A false result only produces a warning. The message has still been consumed, and
				// the method still returns true.
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PVPMatchResult);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4001;
					__after_summary.rmiName = RmiName_PVPMatchResult;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					// Elapsed time is the difference of two millisecond readings: a start of 1000
					// and an end of 1012 give 12. The span also covers
					// ShowNotImplementedRmiWarning when the handler returned false, so that
					// warning's cost is counted.
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4002 decodes four plain values and no JEventBuff, so it is read entirely with the
			// base Marshaler.
			case (RmiID)4002:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				bool bSuccess;
				// The order bool, bool, byte, int must match the sender. Reading byLeague as a
				// wider type would consume extra bytes and leave nScore wrong.
				Marshaler.Read(__msg, out bSuccess);
				bool bWin;
				Marshaler.Read(__msg, out bWin);
				byte byLeague;
				Marshaler.Read(__msg, out byLeague);
				int nScore;
				Marshaler.Read(__msg, out nScore);

				core.PostCheckReadMessage(__msg, RmiName_PVPFinish_ACK);
				if(enableNotifyCallFromStub)
				{
					// With success true, loss, league 3 and score 120, the log string becomes
					// "True,False,3,120,". The byte logs as a plain decimal number.
					string __stringForLog = string.Empty;
					__stringForLog += bSuccess.ToString() + ",";
					__stringForLog += bWin.ToString() + ",";
					__stringForLog += byLeague.ToString() + ",";
					__stringForLog += nScore.ToString() + ",";
					NotifyCallFromStub((RmiID)4002, RmiName_PVPFinish_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4002;
					__before_summary.rmiName = RmiName_PVPFinish_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = PVPFinish_ACK(remote,rmiContext, bSuccess,bWin,byLeague,nScore);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PVPFinish_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4002;
					__after_summary.rmiName = RmiName_PVPFinish_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4003 has no arguments, so nothing is read between building the context and the
			// post-read check.
			case (RmiID)4003:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;



				// The check still runs with nothing read. Any bytes left after the ID are visible
				// to it.
				core.PostCheckReadMessage(__msg, RmiName_PVPAllLoadingFinish_NOT);
				if(enableNotifyCallFromStub)
				{
					// The log string stays empty because there are no values to append.
					string __stringForLog = string.Empty;
					NotifyCallFromStub((RmiID)4003, RmiName_PVPAllLoadingFinish_NOT, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4003;
					__before_summary.rmiName = RmiName_PVPAllLoadingFinish_NOT;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = PVPAllLoadingFinish_NOT(remote,rmiContext);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PVPAllLoadingFinish_NOT);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4003;
					__after_summary.rmiName = RmiName_PVPAllLoadingFinish_NOT;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4004 carries a single float.
			case (RmiID)4004:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				float time;
				// The float is read straight after the ID. Because it is the only field, any extra
				// trailing bytes are left for the post-read check.
				Marshaler.Read(__msg, out time);

				core.PostCheckReadMessage(__msg, RmiName_S2CPingTime);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					// A time of 0.25 logs as "0.25," under a culture with a dot decimal separator.
					// Under other cultures the separator may differ.
					__stringForLog += time.ToString() + ",";
					NotifyCallFromStub((RmiID)4004, RmiName_S2CPingTime, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4004;
					__before_summary.rmiName = RmiName_S2CPingTime;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = S2CPingTime(remote,rmiContext, time);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_S2CPingTime);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4004;
					__after_summary.rmiName = RmiName_S2CPingTime;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4005 decodes one JEventBuff, userInfo, with the JP2P reader.
			case (RmiID)4005:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				JEvtSys.JEventBuff userInfo;
				// This is the only argument, so the post-read check follows immediately. The
				// handler receives the buffer object exactly as JMarshaler produced it.
				JP2P.JMarshaler.Read(__msg, out userInfo);

				core.PostCheckReadMessage(__msg, RmiName_BetLogin_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += userInfo.ToString() + ",";
					NotifyCallFromStub((RmiID)4005, RmiName_BetLogin_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4005;
					__before_summary.rmiName = RmiName_BetLogin_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetLogin_ACK(remote,rmiContext, userInfo);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetLogin_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4005;
					__after_summary.rmiName = RmiName_BetLogin_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4006 reads an int and then a string. It is the only call here with a string
			// argument.
			case (RmiID)4006:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				int error;
				Marshaler.Read(__msg, out error);
				string info;
				// The string is read with the base Marshaler after error. Reversing these two
				// reads would decode the error code from string bytes.
				Marshaler.Read(__msg, out info);

				core.PostCheckReadMessage(__msg, RmiName_BetError_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					// An error of 5 with info "busy" logs as "5,busy,". Commas inside info are not
					// escaped, so they look like extra separators.
					__stringForLog += error.ToString() + ",";
					__stringForLog += info.ToString() + ",";
					NotifyCallFromStub((RmiID)4006, RmiName_BetError_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4006;
					__before_summary.rmiName = RmiName_BetError_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetError_ACK(remote,rmiContext, error,info);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetError_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4006;
					__after_summary.rmiName = RmiName_BetError_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4007 carries one int error and nothing else.
			case (RmiID)4007:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				int error;
				// After this single read the message should be fully consumed for the post-read
				// check.
				Marshaler.Read(__msg, out error);

				core.PostCheckReadMessage(__msg, RmiName_BetBeginMatching_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += error.ToString() + ",";
					NotifyCallFromStub((RmiID)4007, RmiName_BetBeginMatching_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4007;
					__before_summary.rmiName = RmiName_BetBeginMatching_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetBeginMatching_ACK(remote,rmiContext, error);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetBeginMatching_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4007;
					__after_summary.rmiName = RmiName_BetBeginMatching_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4008 reads one JEventBuff named buff.
			case (RmiID)4008:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				JEvtSys.JEventBuff buff;
				// The JP2P reader is used here, as in the other JEventBuff cases, not
				// Marshaler.Read.
				JP2P.JMarshaler.Read(__msg, out buff);

				core.PostCheckReadMessage(__msg, RmiName_BetMatch_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += buff.ToString() + ",";
					NotifyCallFromStub((RmiID)4008, RmiName_BetMatch_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4008;
					__before_summary.rmiName = RmiName_BetMatch_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetMatch_ACK(remote,rmiContext, buff);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetMatch_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4008;
					__after_summary.rmiName = RmiName_BetMatch_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4009 reads three numbers: a long and two ints.
			case (RmiID)4009:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				long accountId;
				// accountId is read as a long first. Reading it as an int would leave four of its
				// bytes to be taken as pos.
				Marshaler.Read(__msg, out accountId);
				int pos;
				Marshaler.Read(__msg, out pos);
				int unitId;
				Marshaler.Read(__msg, out unitId);

				core.PostCheckReadMessage(__msg, RmiName_BetSetTeam_ACK);
				if(enableNotifyCallFromStub)
				{
					// accountId 42, pos 1 and unitId 305 log as "42,1,305,".
					string __stringForLog = string.Empty;
					__stringForLog += accountId.ToString() + ",";
					__stringForLog += pos.ToString() + ",";
					__stringForLog += unitId.ToString() + ",";
					NotifyCallFromStub((RmiID)4009, RmiName_BetSetTeam_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4009;
					__before_summary.rmiName = RmiName_BetSetTeam_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetSetTeam_ACK(remote,rmiContext, accountId,pos,unitId);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetSetTeam_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4009;
					__after_summary.rmiName = RmiName_BetSetTeam_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4010 reads a single long, accountId.
			case (RmiID)4010:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				long accountId;
				// This is the same one-long layout as 4016. Only the ID and the handler differ.
				Marshaler.Read(__msg, out accountId);

				core.PostCheckReadMessage(__msg, RmiName_BetBeginPrepare_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += accountId.ToString() + ",";
					NotifyCallFromStub((RmiID)4010, RmiName_BetBeginPrepare_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4010;
					__before_summary.rmiName = RmiName_BetBeginPrepare_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetBeginPrepare_ACK(remote,rmiContext, accountId);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetBeginPrepare_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4010;
					__after_summary.rmiName = RmiName_BetBeginPrepare_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4011 reads one JEventBuff and hands it to BetPrepareFinish_ACK.
			case (RmiID)4011:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				JEvtSys.JEventBuff buff;
				// This read is identical in form to the one in 4008. The ID alone decides which
				// handler runs.
				JP2P.JMarshaler.Read(__msg, out buff);

				core.PostCheckReadMessage(__msg, RmiName_BetPrepareFinish_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += buff.ToString() + ",";
					NotifyCallFromStub((RmiID)4011, RmiName_BetPrepareFinish_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4011;
					__before_summary.rmiName = RmiName_BetPrepareFinish_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetPrepareFinish_ACK(remote,rmiContext, buff);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetPrepareFinish_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4011;
					__after_summary.rmiName = RmiName_BetPrepareFinish_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4012 has no arguments, like 4003, and is dispatched to its own handler.
			case (RmiID)4012:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;



				// With nothing to read, the check sees the message right after the ID.
				core.PostCheckReadMessage(__msg, RmiName_BetAllLoadingFinish_NOT);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					NotifyCallFromStub((RmiID)4012, RmiName_BetAllLoadingFinish_NOT, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4012;
					__before_summary.rmiName = RmiName_BetAllLoadingFinish_NOT;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetAllLoadingFinish_NOT(remote,rmiContext);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetAllLoadingFinish_NOT);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4012;
					__after_summary.rmiName = RmiName_BetAllLoadingFinish_NOT;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4013 decodes a single JEventBuff for BetFinish_ACK.
			case (RmiID)4013:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				JEvtSys.JEventBuff buff;
				// JMarshaler.Read fills buff. That object goes to the log text, if enabled, and
				// then to the handler.
				JP2P.JMarshaler.Read(__msg, out buff);

				core.PostCheckReadMessage(__msg, RmiName_BetFinish_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += buff.ToString() + ",";
					NotifyCallFromStub((RmiID)4013, RmiName_BetFinish_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4013;
					__before_summary.rmiName = RmiName_BetFinish_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetFinish_ACK(remote,rmiContext, buff);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetFinish_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4013;
					__after_summary.rmiName = RmiName_BetFinish_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4014 carries one int, error, decoded like 4007.
			case (RmiID)4014:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				int error;
				// The single int is read and then checked. The handler gets it unchanged.
				Marshaler.Read(__msg, out error);

				core.PostCheckReadMessage(__msg, RmiName_BetMatch_Cancel_ACK);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += error.ToString() + ",";
					NotifyCallFromStub((RmiID)4014, RmiName_BetMatch_Cancel_ACK, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4014;
					__before_summary.rmiName = RmiName_BetMatch_Cancel_ACK;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetMatch_Cancel_ACK(remote,rmiContext, error);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetMatch_Cancel_ACK);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4014;
					__after_summary.rmiName = RmiName_BetMatch_Cancel_ACK;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4015 reads two ints, moneyType and then v.
			case (RmiID)4015:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				int moneyType;
				// Both fields are ints, so swapping these reads would still decode without error
				// but would pass the values to the wrong parameters.
				Marshaler.Read(__msg, out moneyType);
				int v;
				Marshaler.Read(__msg, out v);

				core.PostCheckReadMessage(__msg, RmiName_BetTakeoff);
				if(enableNotifyCallFromStub)
				{
					// moneyType 2 and v 500 log as "2,500,".
					string __stringForLog = string.Empty;
					__stringForLog += moneyType.ToString() + ",";
					__stringForLog += v.ToString() + ",";
					NotifyCallFromStub((RmiID)4015, RmiName_BetTakeoff, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4015;
					__before_summary.rmiName = RmiName_BetTakeoff;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetTakeoff(remote,rmiContext, moneyType,v);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetTakeoff);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4015;
					__after_summary.rmiName = RmiName_BetTakeoff;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4016 reads a single long, accountId.
			case (RmiID)4016:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				long accountId;
				// This is the only field. A sender that wrote an int here would leave the long
				// read short of bytes.
				Marshaler.Read(__msg, out accountId);

				core.PostCheckReadMessage(__msg, RmiName_BetLeava);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += accountId.ToString() + ",";
					NotifyCallFromStub((RmiID)4016, RmiName_BetLeava, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4016;
					__before_summary.rmiName = RmiName_BetLeava;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = BetLeava(remote,rmiContext, accountId);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_BetLeava);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4016;
					__after_summary.rmiName = RmiName_BetLeava;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4017 reads a long followed by two shorts.
			case (RmiID)4017:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				long nAccountUID;
				// The order is nAccountUID (long), sDBIdx (short), sDisconnectCnt (short). The
				// shorts must be read as shorts to stay aligned.
				Marshaler.Read(__msg, out nAccountUID);
				short sDBIdx;
				Marshaler.Read(__msg, out sDBIdx);
				short sDisconnectCnt;
				Marshaler.Read(__msg, out sDisconnectCnt);

				core.PostCheckReadMessage(__msg, RmiName_PVPHBPause_NOT);
				if(enableNotifyCallFromStub)
				{
					// nAccountUID 9001, sDBIdx 2 and sDisconnectCnt 1 log as "9001,2,1,".
					string __stringForLog = string.Empty;
					__stringForLog += nAccountUID.ToString() + ",";
					__stringForLog += sDBIdx.ToString() + ",";
					__stringForLog += sDisconnectCnt.ToString() + ",";
					NotifyCallFromStub((RmiID)4017, RmiName_PVPHBPause_NOT, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4017;
					__before_summary.rmiName = RmiName_PVPHBPause_NOT;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = PVPHBPause_NOT(remote,rmiContext, nAccountUID,sDBIdx,sDisconnectCnt);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PVPHBPause_NOT);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4017;
					__after_summary.rmiName = RmiName_PVPHBPause_NOT;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// 4018 reads a long and one short, the same first two fields as 4017.
			case (RmiID)4018:
			{
				RmiContext rmiContext = new RmiContext();
				rmiContext.sentFrom = pa.RemoteHostID;
				rmiContext.relayed = pa.IsRelayed;
				rmiContext.hostTag = hostTag;
				rmiContext.encryptMode = pa.EncryptMode;
				rmiContext.compressMode = pa.CompressMode;

				long nAccountUID;
				// Only nAccountUID and sDBIdx are read. There is no third field, unlike 4017.
				Marshaler.Read(__msg, out nAccountUID);
				short sDBIdx;
				Marshaler.Read(__msg, out sDBIdx);

				core.PostCheckReadMessage(__msg, RmiName_PVPHBResume_NOT);
				if(enableNotifyCallFromStub)
				{
					string __stringForLog = string.Empty;
					__stringForLog += nAccountUID.ToString() + ",";
					__stringForLog += sDBIdx.ToString() + ",";
					NotifyCallFromStub((RmiID)4018, RmiName_PVPHBResume_NOT, __stringForLog);
				}
				if(enableStubProfiling)
				{
					BeforeRmiSummary __before_summary = new BeforeRmiSummary();
					__before_summary.rmiID = (RmiID)4018;
					__before_summary.rmiName = RmiName_PVPHBResume_NOT;
					__before_summary.hostID = remote;
					__before_summary.hostTag = hostTag;
					BeforeRmiInvocation(__before_summary);
				}

				long __stopWatch___ = PreciseCurrentTime.GetTimeMs();
				bool __fncRet = PVPHBResume_NOT(remote,rmiContext, nAccountUID,sDBIdx);
				if(!__fncRet)
				{
					core.ShowNotImplementedRmiWarning(RmiName_PVPHBResume_NOT);
				}
				if(enableStubProfiling)
				{
					AfterRmiSummary __after_summary = new AfterRmiSummary();
					__after_summary.rmiID = (RmiID)4018;
					__after_summary.rmiName = RmiName_PVPHBResume_NOT;
					__after_summary.hostID = remote;
					__after_summary.hostTag = hostTag;
					__after_summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stopWatch___;
					AfterRmiInvocation(__after_summary);
				}

			}
			break;
			// IDs outside this switch, such as 4019 or anything below 4001, rewind the message to
			// its saved offset and return false, so the caller knows this stub did not consume it.
			default:
				__msg.ReadOffset = __msgReadOffsetOrg;
				return false;
		}
		// Every handled case reaches this point, whether its handler returned true or false.
		return true;
	}
	/// <summary>
	/// Returns Common.RmiIDList as it stands. The list is not derived from the case labels above,
	/// so adding a case does not change it.
	/// </summary>
	public override RmiID[] GetRmiIDList 
	{
		get { return Common.RmiIDList; }
	}

}

}
