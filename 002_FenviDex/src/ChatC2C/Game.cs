/*
 * Defines five remote calls for the ProudNet RMI layer, carrying a player's position, init info,
 * head info and main hero or personal weapon changes, and gives both ends of each call. Common
 * holds the numeric IDs that Proxy and Stub share, and both report the same ID list to the
 * library. Proxy turns a local call into a Message made of the RMI ID followed by its arguments,
 * and hands it to RmiSend. Stub's ProcessReceivedMessage reads the ID back, decodes the arguments
 * in the same order and passes them to the handler delegate assigned for that call. The sender and
 * the receiver must agree on each ID and on each argument order.
 */
namespace ChatC2C {
    using System;
    using Nettention.Proud;

    /// <summary>
    /// Shared ID table: the sending and the receiving side both switch on these values, so an ID
    /// changed here changes both ends at once.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// IDs run 3001 to 3005 in declaration order, one per call; a new call needs its own unused
        /// value here, and that value must also be added to RmiIDList.
        /// </summary>
        public const RmiID BroadCastPlayerPos = (RmiID)3001;
        public const RmiID SendPlayerInitInfo = (RmiID)3002;
        public const RmiID SendPlayerHeadInfoChange = (RmiID)3003;
        public const RmiID SendPlayerMainHeroChange = (RmiID)3004;
        public const RmiID SendPlayerMainHeroPersonalWeaponChange = (RmiID)3005;

	    /// <summary>
	    /// Array of the five IDs, returned by GetRmiIDList on both Proxy and Stub. Both return this
	    /// same static instance, so any change to its contents is seen by both classes.
	    /// </summary>
	    public static RmiID[] RmiIDList = { BroadCastPlayerPos, SendPlayerInitInfo, SendPlayerHeadInfoChange, SendPlayerMainHeroChange, SendPlayerMainHeroPersonalWeaponChange };
    }

    /// <summary>
    /// Sending side: each call has two overloads, one for a single host and one for a host array,
    /// and the two build the same message body.
    /// </summary>
    public class Proxy : RmiProxy
    {
        /// <summary>
        /// Names passed to RmiSend and used by Stub for warnings and profiling; Stub declares the
        /// same strings.
        /// </summary>
        private const string RmiName_BroadCastPlayerPos = "BroadCastPlayerPos";
        private const string RmiName_SendPlayerInitInfo = "SendPlayerInitInfo";
        private const string RmiName_SendPlayerHeadInfoChange = "SendPlayerHeadInfoChange";
        private const string RmiName_SendPlayerMainHeroChange = "SendPlayerMainHeroChange";
        private const string RmiName_SendPlayerMainHeroPersonalWeaponChange = "SendPlayerMainHeroPersonalWeaponChange";
        private const string RmiName_First = RmiName_BroadCastPlayerPos;

        /// <summary>
        /// Sends strMsg to one host. The message layout is the RMI ID followed by the string, and
        /// Stub's BroadCastPlayerPos case reads it back in that order.
        /// </summary>
        public bool BroadCastPlayerPos(  HostID remote, RmiContext rmiContext , string strMsg )
#region user-implementation-BroadCastPlayerPos-send
        {
            Message __msg = new Message();
            // Copies the core's simple packet mode onto the message before anything is written to
            // it.
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.BroadCastPlayerPos;
            // The ID must be written first, because ProcessReceivedMessage reads it before
            // anything else to choose which case decodes the rest.
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            // Wraps the single host in a one-element array so that both overloads go through the
            // same RmiSend call.
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            // The result of RmiSend is returned unchanged to the caller.
            return RmiSend( __remotes , rmiContext , __msg , RmiName_BroadCastPlayerPos ,__rmiID );
        }

        /// <summary>
        /// Multi-host form: the same message is built once and passed to RmiSend together with the
        /// whole remotes array.
        /// </summary>
        public bool BroadCastPlayerPos(  HostID []remotes, RmiContext rmiContext , string strMsg )
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.BroadCastPlayerPos;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            return RmiSend( remotes , rmiContext , __msg , RmiName_BroadCastPlayerPos ,__rmiID );
        }
#endregion
        /// <summary>
        /// Same layout as BroadCastPlayerPos (ID, then one string), so only the ID and the name
        /// passed to RmiSend tell the two calls apart on the wire.
        /// </summary>
        public bool SendPlayerInitInfo(  HostID remote, RmiContext rmiContext , string strMsg )
#region user-implementation-SendPlayerInitInfo-send
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerInitInfo;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return RmiSend( __remotes , rmiContext , __msg , RmiName_SendPlayerInitInfo ,__rmiID );
        }

        public bool SendPlayerInitInfo(  HostID []remotes, RmiContext rmiContext , string strMsg )
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerInitInfo;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            return RmiSend( remotes , rmiContext , __msg , RmiName_SendPlayerInitInfo ,__rmiID );
        }
#endregion
        /// <summary>
        /// Again an ID followed by a single string; the receiver passes it to the
        /// SendPlayerHeadInfoChange delegate.
        /// </summary>
        public bool SendPlayerHeadInfoChange(  HostID remote, RmiContext rmiContext , string strMsg )
#region user-implementation-SendPlayerHeadInfoChange-send
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerHeadInfoChange;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return RmiSend( __remotes , rmiContext , __msg , RmiName_SendPlayerHeadInfoChange ,__rmiID );
        }

        public bool SendPlayerHeadInfoChange(  HostID []remotes, RmiContext rmiContext , string strMsg )
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerHeadInfoChange;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , strMsg );
            return RmiSend( remotes , rmiContext , __msg , RmiName_SendPlayerHeadInfoChange ,__rmiID );
        }
#endregion
        /// <summary>
        /// Sends four Int32 values after the ID. All four have the same type, so if the write order
        /// here and the read order in Stub stop matching, the receiver gets the values in the wrong
        /// parameters with no read error.
        /// </summary>
        public bool SendPlayerMainHeroChange(  HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
#region user-implementation-SendPlayerMainHeroChange-send
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerMainHeroChange;
            __msg.Write( __rmiID );
            // Order is unitId, heroUpStep, personalWeaponId, personalWeaponGrade; Stub reads them
            // back in exactly this sequence.
            Marshaler.Write( __msg , unitId );
            Marshaler.Write( __msg , heroUpStep );
            Marshaler.Write( __msg , personalWeaponId );
            Marshaler.Write( __msg , personalWeaponGrade );
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return RmiSend( __remotes , rmiContext , __msg , RmiName_SendPlayerMainHeroChange ,__rmiID );
        }

        /// <summary>
        /// Array overload with the same four-field body as the single-host form above.
        /// </summary>
        public bool SendPlayerMainHeroChange(  HostID []remotes, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerMainHeroChange;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , unitId );
            Marshaler.Write( __msg , heroUpStep );
            Marshaler.Write( __msg , personalWeaponId );
            Marshaler.Write( __msg , personalWeaponGrade );
            return RmiSend( remotes , rmiContext , __msg , RmiName_SendPlayerMainHeroChange ,__rmiID );
        }
#endregion
        /// <summary>
        /// Same four parameters and the same field order as SendPlayerMainHeroChange; only the ID
        /// written next decides which Stub delegate receives the values.
        /// </summary>
        public bool SendPlayerMainHeroPersonalWeaponChange(  HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
#region user-implementation-SendPlayerMainHeroPersonalWeaponChange-send
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            // Using Common.SendPlayerMainHeroChange here instead would send the data to the other
            // handler, because the payloads cannot be told apart.
            RmiID __rmiID = Common.SendPlayerMainHeroPersonalWeaponChange;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , unitId );
            Marshaler.Write( __msg , heroUpStep );
            Marshaler.Write( __msg , personalWeaponId );
            Marshaler.Write( __msg , personalWeaponGrade );
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return RmiSend( __remotes , rmiContext , __msg , RmiName_SendPlayerMainHeroPersonalWeaponChange ,__rmiID );
        }

        /// <summary>
        /// Multi-host form of the personal weapon change, written in the same field order.
        /// </summary>
        public bool SendPlayerMainHeroPersonalWeaponChange(  HostID []remotes, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = core.IsSimplePacketMode();
            RmiID __rmiID = Common.SendPlayerMainHeroPersonalWeaponChange;
            __msg.Write( __rmiID );
            Marshaler.Write( __msg , unitId );
            Marshaler.Write( __msg , heroUpStep );
            Marshaler.Write( __msg , personalWeaponId );
            Marshaler.Write( __msg , personalWeaponGrade );
            return RmiSend( remotes , rmiContext , __msg , RmiName_SendPlayerMainHeroPersonalWeaponChange ,__rmiID );
        }
        #endregion

        /// <summary>
        /// Reports the five IDs this proxy sends, from the same array that Stub returns.
        /// </summary>
        public override RmiID[] GetRmiIDList() { return Common.RmiIDList; }
    }

    /// <summary>
    /// Receiving side: the delegate fields below are its handlers, and ProcessReceivedMessage
    /// decodes each incoming message and calls the matching one.
    /// </summary>
    public class Stub : RmiStub 
    {
        private const string RmiName_BroadCastPlayerPos = "BroadCastPlayerPos";
        private const string RmiName_SendPlayerInitInfo = "SendPlayerInitInfo";
        private const string RmiName_SendPlayerHeadInfoChange = "SendPlayerHeadInfoChange";
        private const string RmiName_SendPlayerMainHeroChange = "SendPlayerMainHeroChange";
        private const string RmiName_SendPlayerMainHeroPersonalWeaponChange = "SendPlayerMainHeroPersonalWeaponChange";
        private const string RmiName_First = RmiName_BroadCastPlayerPos;
        /// <summary>
        /// The handler's return value is checked by ProcessReceivedMessage: false makes the core
        /// show a not-implemented warning for the call.
        /// </summary>
        public delegate bool BroadCastPlayerPosDelegate( HostID remote, RmiContext rmiContext , string strMsg );
        /// <summary>
        /// The default handler returns false, so until a handler that returns true is assigned,
        /// every BroadCastPlayerPos received produces the not-implemented warning.
        /// </summary>
        public BroadCastPlayerPosDelegate BroadCastPlayerPos = 
            delegate ( HostID remote, RmiContext rmiContext , string strMsg )
            { return false; } ;
        public delegate bool SendPlayerInitInfoDelegate( HostID remote, RmiContext rmiContext , string strMsg );
        public SendPlayerInitInfoDelegate SendPlayerInitInfo = 
            delegate ( HostID remote, RmiContext rmiContext , string strMsg )
            { return false; } ;
        public delegate bool SendPlayerHeadInfoChangeDelegate( HostID remote, RmiContext rmiContext , string strMsg );
        public SendPlayerHeadInfoChangeDelegate SendPlayerHeadInfoChange = 
            delegate ( HostID remote, RmiContext rmiContext , string strMsg )
            { return false; } ;
        public delegate bool SendPlayerMainHeroChangeDelegate( HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade );
        /// <summary>
        /// The four ints reach this handler in the same order Proxy wrote them.
        /// </summary>
        public SendPlayerMainHeroChangeDelegate SendPlayerMainHeroChange = 
            delegate ( HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
            { return false; } ;
        public delegate bool SendPlayerMainHeroPersonalWeaponChangeDelegate( HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade );
        /// <summary>
        /// Receives the same four ints as SendPlayerMainHeroChange, but only for messages carrying
        /// the personal weapon change ID.
        /// </summary>
        public SendPlayerMainHeroPersonalWeaponChangeDelegate SendPlayerMainHeroPersonalWeaponChange = 
            delegate ( HostID remote, RmiContext rmiContext , Int32 unitId, Int32 heroUpStep, Int32 personalWeaponId, Int32 personalWeaponGrade )
            { return false; } ;

        /// <summary>
        /// Profiling hooks with empty defaults; they are invoked only when enableStubProfiling is
        /// set, once before and once after each handler call.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) { }; 
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) { }; 

        /// <summary>
        /// Returns true when the message held one of the five IDs and its handler was called. It
        /// returns false with the read position restored when the ID cannot be read or is not one
        /// of this stub's.
        /// </summary>
        public override bool ProcessReceivedMessage( ReceivedMessage pa, object hostTag )  
        { 
            HostID remote = pa.RemoteHostID;
            // A missing remote host only triggers a warning; decoding and dispatch still go ahead
            // with that HostID.
            if(remote == HostID.HostID_None) { ShowUnknownHostIDWarning(remote); }
            Message __msg = pa.ReadOnlyMessage;
            // Saves the read position so that each false return leaves the message as it was
            // received.
            int __offset = __msg.ReadOffset; 
            RmiID __rmiID = RmiID.RmiID_None; 
            // If not even the ID can be read, the offset is put back and the message is reported
            // as not handled.
            if(!__msg.Read(out __rmiID))
            {
                __msg.ReadOffset = __offset;
                return false; 
            }

             // Each case reads its arguments, checks the read, optionally notifies and profiles,
             // then calls the handler.
             switch ( __rmiID ) 
             { 
            case Common.BroadCastPlayerPos:
            { 
                // Per-call context passed to the handler: sender, relay flag, host tag, and the
                // encryption and compression modes of the received message.
                RmiContext __rmiContext = new RmiContext();
                __rmiContext.sentFrom = pa.RemoteHostID;
                __rmiContext.relayed = pa.IsRelayed;
                __rmiContext.hostTag = hostTag;
                __rmiContext.encryptMode = pa.EncryptMode;
                __rmiContext.compressMode = pa.CompressMode;
                string strMsg;
                // Reads the string in the position Proxy wrote it, directly after the ID.
                Marshaler.Read( __msg , out strMsg );
                // Called after the last argument is read and before the handler runs, with the
                // call's name.
                core.PostCheckReadMessage(__msg, RmiName_BroadCastPlayerPos);
                if( enableNotifyCallFromStub )
                {
                    string __text = string.Empty;
                    // Notify text is each argument followed by a comma, so a strMsg of "abc" gives
                    // "abc,".
                    __text  +=  strMsg.ToString() + ","; 
                    NotifyCallFromStub( Common.BroadCastPlayerPos , "BroadCastPlayerPos" , __text );
                }
                if( enableStubProfiling ) 
                {
                    BeforeRmiSummary __temp_rmi_summary =  new BeforeRmiSummary();
                    __temp_rmi_summary.rmiID = Common.BroadCastPlayerPos; 
                    __temp_rmi_summary.rmiName = "BroadCastPlayerPos"; 
                    __temp_rmi_summary.hostID = remote; 
                    __temp_rmi_summary.hostTag = hostTag;
                    this.BeforeRmiInvocation(__temp_rmi_summary); 
                }
                // Timing starts after BeforeRmiInvocation returns, so elapsedTime covers the
                // handler and the warning check, not the before hook.
                Int64 __processTime__ = PreciseCurrentTime.GetTimeMs();
                bool __ret__ = BroadCastPlayerPos(remote , __rmiContext , strMsg );
                // A false return from the handler triggers the not-implemented warning for this
                // call.
                if( !__ret__ ) { core.ShowNotImplementedRmiWarning( RmiName_BroadCastPlayerPos ); }
                if( enableStubProfiling )
                {
                    AfterRmiSummary summary = new AfterRmiSummary();
                    summary.rmiID = Common.BroadCastPlayerPos; 
                    summary.rmiName = "BroadCastPlayerPos"; 
                    summary.hostID = remote; 
                    summary.hostTag = hostTag;
                    // Elapsed milliseconds, taken from the same PreciseCurrentTime clock as the
                    // start value.
                    summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __processTime__;
                    this.AfterRmiInvocation(summary); 
                }
            } 
            break;
            // Decoded the same way as BroadCastPlayerPos, one string after the ID, but passed to
            // the SendPlayerInitInfo delegate.
            case Common.SendPlayerInitInfo:
            { 
                RmiContext __rmiContext = new RmiContext();
                __rmiContext.sentFrom = pa.RemoteHostID;
                __rmiContext.relayed = pa.IsRelayed;
                __rmiContext.hostTag = hostTag;
                __rmiContext.encryptMode = pa.EncryptMode;
                __rmiContext.compressMode = pa.CompressMode;
                string strMsg;
                Marshaler.Read( __msg , out strMsg );
                core.PostCheckReadMessage(__msg, RmiName_SendPlayerInitInfo);
                if( enableNotifyCallFromStub )
                {
                    string __text = string.Empty;
                    __text  +=  strMsg.ToString() + ","; 
                    NotifyCallFromStub( Common.SendPlayerInitInfo , RmiName_SendPlayerInitInfo , __text );
                }
                if( enableStubProfiling ) 
                {
                    BeforeRmiSummary __temp_rmi_summary =  new BeforeRmiSummary();
                    __temp_rmi_summary.rmiID = Common.SendPlayerInitInfo; 
                    __temp_rmi_summary.rmiName = RmiName_SendPlayerInitInfo; 
                    __temp_rmi_summary.hostID = remote; 
                    __temp_rmi_summary.hostTag = hostTag;
                    this.BeforeRmiInvocation(__temp_rmi_summary); 
                }
                Int64 __processTime__ = PreciseCurrentTime.GetTimeMs();
                // The string is passed on exactly as it was read.
                bool __ret__ = SendPlayerInitInfo(remote , __rmiContext , strMsg );
                if( !__ret__ ) { core.ShowNotImplementedRmiWarning( RmiName_SendPlayerInitInfo ); }
                if( enableStubProfiling )
                {
                    AfterRmiSummary summary = new AfterRmiSummary();
                    summary.rmiID = Common.SendPlayerInitInfo; 
                    summary.rmiName = RmiName_SendPlayerInitInfo; 
                    summary.hostID = remote; 
                    summary.hostTag = hostTag;
                    summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __processTime__;
                    this.AfterRmiInvocation(summary); 
                }
            } 
            break;
            // Head info change: one string argument, handled with the same steps as the two cases
            // above.
            case Common.SendPlayerHeadInfoChange:
            { 
                RmiContext __rmiContext = new RmiContext();
                __rmiContext.sentFrom = pa.RemoteHostID;
                __rmiContext.relayed = pa.IsRelayed;
                __rmiContext.hostTag = hostTag;
                __rmiContext.encryptMode = pa.EncryptMode;
                __rmiContext.compressMode = pa.CompressMode;
                string strMsg;
                Marshaler.Read( __msg , out strMsg );
                core.PostCheckReadMessage(__msg, RmiName_SendPlayerHeadInfoChange);
                if( enableNotifyCallFromStub )
                {
                    string __text = string.Empty;
                    __text  +=  strMsg.ToString() + ","; 
                    NotifyCallFromStub( Common.SendPlayerHeadInfoChange , RmiName_SendPlayerHeadInfoChange , __text );
                }
                if( enableStubProfiling ) 
                {
                    BeforeRmiSummary __temp_rmi_summary =  new BeforeRmiSummary();
                    __temp_rmi_summary.rmiID = Common.SendPlayerHeadInfoChange; 
                    __temp_rmi_summary.rmiName = RmiName_SendPlayerHeadInfoChange; 
                    __temp_rmi_summary.hostID = remote; 
                    __temp_rmi_summary.hostTag = hostTag;
                    this.BeforeRmiInvocation(__temp_rmi_summary); 
                }
                Int64 __processTime__ = PreciseCurrentTime.GetTimeMs();
                bool __ret__ = SendPlayerHeadInfoChange(remote , __rmiContext , strMsg );
                if( !__ret__ ) { core.ShowNotImplementedRmiWarning( RmiName_SendPlayerHeadInfoChange ); }
                if( enableStubProfiling )
                {
                    AfterRmiSummary summary = new AfterRmiSummary();
                    summary.rmiID = Common.SendPlayerHeadInfoChange; 
                    summary.rmiName = RmiName_SendPlayerHeadInfoChange; 
                    summary.hostID = remote; 
                    summary.hostTag = hostTag;
                    summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __processTime__;
                    this.AfterRmiInvocation(summary); 
                }
            } 
            break;
            // Four Int32 reads must follow the writer's order: unitId, heroUpStep,
            // personalWeaponId, personalWeaponGrade.
            case Common.SendPlayerMainHeroChange:
            { 
                RmiContext __rmiContext = new RmiContext();
                __rmiContext.sentFrom = pa.RemoteHostID;
                __rmiContext.relayed = pa.IsRelayed;
                __rmiContext.hostTag = hostTag;
                __rmiContext.encryptMode = pa.EncryptMode;
                __rmiContext.compressMode = pa.CompressMode;
                Int32 unitId;
                // Each read moves the offset forward, so swapping two of these lines would pass
                // each value to the wrong parameter.
                Marshaler.Read( __msg , out unitId );
                Int32 heroUpStep;
                Marshaler.Read( __msg , out heroUpStep );
                Int32 personalWeaponId;
                Marshaler.Read( __msg , out personalWeaponId );
                Int32 personalWeaponGrade;
                Marshaler.Read( __msg , out personalWeaponGrade );
                // Checked only after all four ints are read, so it sees the final read position.
                core.PostCheckReadMessage(__msg, RmiName_SendPlayerMainHeroChange);
                if( enableNotifyCallFromStub )
                {
                    string __text = string.Empty;
                    // Notify text for unitId 7, heroUpStep 2, personalWeaponId 15,
                    // personalWeaponGrade 3 is built as "7,2,15,3,", with a trailing comma.
                    __text  +=  unitId.ToString() + ","; 
                    __text  +=  heroUpStep.ToString() + ","; 
                    __text  +=  personalWeaponId.ToString() + ","; 
                    __text  +=  personalWeaponGrade.ToString() + ","; 
                    NotifyCallFromStub( Common.SendPlayerMainHeroChange , RmiName_SendPlayerMainHeroChange , __text );
                }
                if( enableStubProfiling ) 
                {
                    BeforeRmiSummary __temp_rmi_summary =  new BeforeRmiSummary();
                    __temp_rmi_summary.rmiID = Common.SendPlayerMainHeroChange; 
                    __temp_rmi_summary.rmiName = RmiName_SendPlayerMainHeroChange; 
                    __temp_rmi_summary.hostID = remote; 
                    __temp_rmi_summary.hostTag = hostTag;
                    this.BeforeRmiInvocation(__temp_rmi_summary); 
                }
                Int64 __processTime__ = PreciseCurrentTime.GetTimeMs();
                // Arguments are passed in the order they were read.
                bool __ret__ = SendPlayerMainHeroChange(remote , __rmiContext , unitId , heroUpStep , personalWeaponId , personalWeaponGrade );
                if( !__ret__ ) { core.ShowNotImplementedRmiWarning( RmiName_SendPlayerMainHeroChange ); }
                if( enableStubProfiling )
                {
                    AfterRmiSummary summary = new AfterRmiSummary();
                    summary.rmiID = Common.SendPlayerMainHeroChange; 
                    summary.rmiName = RmiName_SendPlayerMainHeroChange; 
                    summary.hostID = remote; 
                    summary.hostTag = hostTag;
                    summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __processTime__;
                    this.AfterRmiInvocation(summary); 
                }
            } 
            break;
            // Same four-int decoding as the main hero change; only the ID selects this case and
            // its delegate.
            case Common.SendPlayerMainHeroPersonalWeaponChange:
            { 
                RmiContext __rmiContext = new RmiContext();
                __rmiContext.sentFrom = pa.RemoteHostID;
                __rmiContext.relayed = pa.IsRelayed;
                __rmiContext.hostTag = hostTag;
                __rmiContext.encryptMode = pa.EncryptMode;
                __rmiContext.compressMode = pa.CompressMode;
                Int32 unitId;
                // Read order matches SendPlayerMainHeroPersonalWeaponChange in Proxy.
                Marshaler.Read( __msg , out unitId );
                Int32 heroUpStep;
                Marshaler.Read( __msg , out heroUpStep );
                Int32 personalWeaponId;
                Marshaler.Read( __msg , out personalWeaponId );
                Int32 personalWeaponGrade;
                Marshaler.Read( __msg , out personalWeaponGrade );
                core.PostCheckReadMessage(__msg, RmiName_SendPlayerMainHeroPersonalWeaponChange);
                if( enableNotifyCallFromStub )
                {
                    string __text = string.Empty;
                    __text  +=  unitId.ToString() + ","; 
                    __text  +=  heroUpStep.ToString() + ","; 
                    __text  +=  personalWeaponId.ToString() + ","; 
                    __text  +=  personalWeaponGrade.ToString() + ","; 
                    NotifyCallFromStub( Common.SendPlayerMainHeroPersonalWeaponChange , RmiName_SendPlayerMainHeroPersonalWeaponChange , __text );
                }
                if( enableStubProfiling ) 
                {
                    BeforeRmiSummary __temp_rmi_summary =  new BeforeRmiSummary();
                    __temp_rmi_summary.rmiID = Common.SendPlayerMainHeroPersonalWeaponChange; 
                    __temp_rmi_summary.rmiName = RmiName_SendPlayerMainHeroPersonalWeaponChange; 
                    __temp_rmi_summary.hostID = remote; 
                    __temp_rmi_summary.hostTag = hostTag;
                    this.BeforeRmiInvocation(__temp_rmi_summary); 
                }
                Int64 __processTime__ = PreciseCurrentTime.GetTimeMs();
                // The result goes through the same not-implemented check as in every other case.
                bool __ret__ = SendPlayerMainHeroPersonalWeaponChange(remote , __rmiContext , unitId , heroUpStep , personalWeaponId , personalWeaponGrade );
                if( !__ret__ ) { core.ShowNotImplementedRmiWarning( RmiName_SendPlayerMainHeroPersonalWeaponChange ); }
                if( enableStubProfiling )
                {
                    AfterRmiSummary summary = new AfterRmiSummary();
                    summary.rmiID = Common.SendPlayerMainHeroPersonalWeaponChange; 
                    summary.rmiName = RmiName_SendPlayerMainHeroPersonalWeaponChange; 
                    summary.hostID = remote; 
                    summary.hostTag = hostTag;
                    // Elapsed time measured the same way as in the other cases.
                    summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __processTime__;
                    this.AfterRmiInvocation(summary); 
                }
            } 
            break;
                 // Unknown IDs restore the saved offset and return false without calling any
                 // handler or hook.
                 default:
                __msg.ReadOffset = __offset;
                return false; 
            } 

            // Reached only after one of the five cases has run.
            return true; 
        } 
        /// <summary>
        /// Property form of the ID list, returning the same shared array as Proxy.GetRmiIDList.
        /// </summary>
        public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
    }

}
