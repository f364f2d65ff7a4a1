/*
 * Defines a four-call peer-to-peer remote call protocol over the Proud networking library: a
 * sending side packs arguments into a Message, and a receiving side decodes them and hands them to
 * handlers the application can assign. Common holds the call IDs and their list, which both sides
 * share. Proxy writes the ID first and then each argument in order. Stub reads the ID, then reads
 * the arguments in exactly that order, so any change to a call's parameters must be made in Proxy,
 * Stub and the delegate signature together. Stub's handlers return false by default, so each
 * received call raises a not-implemented warning until the application replaces them.
 */
using System.Collections.Generic;
using Nettention.Proud;

namespace C2C {
    public class Common
    {
        /// <summary>
        /// Each ID is the only thing on the wire that tells calls apart, so both peers must use the
        /// same numbers. They must also not clash with other protocols attached to the same host,
        /// such as the C2S IDs starting at 3001.
        /// </summary>
        public const RmiID ReportControl = (RmiID)2001;
        public const RmiID BroadCastAction = (RmiID)2002;
        public const RmiID SendPingTime = (RmiID)2003;
        public const RmiID RecievePingTime = (RmiID)2004;
         

        /// <summary>
        /// Proxy and Stub both report this array from GetRmiIDList. A new call needs its ID added
        /// here as well as a case in Stub.ProcessReceivedMessage.
        /// </summary>
        public static RmiID[] RmiIDList=new RmiID[] {ReportControl,BroadCastAction,SendPingTime,RecievePingTime};
    }
	
    /// <summary>
    /// Sending side. Each call has two overloads, one for a single remote host and one for a set of
    /// hosts, and both end in the same RmiSend with that call's name and ID.
    /// </summary>
    public class Proxy : Nettention.Proud.RmiProxy
    {
        private const string RmiName_ReportControl="ReportControl";
        private const string RmiName_BroadCastAction="BroadCastAction";
        private const string RmiName_SendPingTime="SendPingTime";
        private const string RmiName_RecievePingTime="RecievePingTime";
        private const string RmiName_First = RmiName_ReportControl;

        public Proxy()
        {
        }
        
        /// <summary>
        /// Message layout is the ID, then string a, then byte b, then byte c. The result is
        /// whatever RmiSend returns for the send.
        /// </summary>
        public bool ReportControl(HostID remote, RmiContext rmiContext, string a, byte b, byte c)
        {
            Message __msg = new Message();
            // Copying the core's simple-packet setting keeps this message encoded the same way as
            // the rest of the traffic on that core.
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.ReportControl;
            // The ID must come before the arguments because Stub reads it first to choose which
            // arguments to decode.
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            Marshaler.Write(__msg, b);
            Marshaler.Write(__msg, c);
            // The single host is wrapped in a one-element array so this overload shares the
            // multi-host RmiSend path.
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return base.RmiSend(__remotes, rmiContext, __msg, RmiName_ReportControl, Common.ReportControl);
        }
        
        public  bool ReportControl( HostID[] remotes, RmiContext rmiContext, string a, byte b, byte c)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.ReportControl;
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            Marshaler.Write(__msg, b);
            Marshaler.Write(__msg, c);
            return base.RmiSend(remotes,rmiContext,__msg,RmiName_ReportControl, Common.ReportControl);
        }
        
        
        /// <summary>
        /// The byte list is serialized with JP2P.JMarshaler rather than Marshaler, so the receiving
        /// case must read it back with the same marshaler.
        /// </summary>
        public bool BroadCastAction(HostID remote, RmiContext rmiContext, List<byte> a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.BroadCastAction;
            __msg.Write(__rmiID);
            
            JP2P.JMarshaler.Write(__msg, a);
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return base.RmiSend(__remotes, rmiContext, __msg, RmiName_BroadCastAction, Common.BroadCastAction);
        }
        
        public  bool BroadCastAction( HostID[] remotes, RmiContext rmiContext, List<byte> a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.BroadCastAction;
            __msg.Write(__rmiID);
            
            JP2P.JMarshaler.Write(__msg, a);
            return base.RmiSend(remotes,rmiContext,__msg,RmiName_BroadCastAction, Common.BroadCastAction);
        }
        
        
        /// <summary>
        /// Layout is the ID followed by one float.
        /// </summary>
        public bool SendPingTime(HostID remote, RmiContext rmiContext, float a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.SendPingTime;
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return base.RmiSend(__remotes, rmiContext, __msg, RmiName_SendPingTime, Common.SendPingTime);
        }
        
        public  bool SendPingTime( HostID[] remotes, RmiContext rmiContext, float a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.SendPingTime;
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            return base.RmiSend(remotes,rmiContext,__msg,RmiName_SendPingTime, Common.SendPingTime);
        }
        
        
        /// <summary>
        /// The layout is identical to SendPingTime (one float), so the receiver tells the two apart
        /// only by the ID written below.
        /// </summary>
        public bool RecievePingTime(HostID remote, RmiContext rmiContext, float a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.RecievePingTime;
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
            return base.RmiSend(__remotes, rmiContext, __msg, RmiName_RecievePingTime, Common.RecievePingTime);
        }
        
        public  bool RecievePingTime( HostID[] remotes, RmiContext rmiContext, float a)
        {
            Message __msg = new Message();
            __msg.SimplePacketMode = base.core.IsSimplePacketMode();
            
            RmiID __rmiID = Common.RecievePingTime;
            __msg.Write(__rmiID);
            
            Marshaler.Write(__msg, a);
            return base.RmiSend(remotes,rmiContext,__msg,RmiName_RecievePingTime, Common.RecievePingTime);
        }
        
        
                
        /// <summary>
        /// Lets the core learn which IDs this proxy sends.
        /// </summary>
        public override RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }

    /// <summary>
    /// Receiving side. The core passes each incoming message here, and a recognised call is decoded
    /// and forwarded to the matching public delegate field declared at the end of the class.
    /// </summary>
    public class Stub : Nettention.Proud.RmiStub
    {
        private const string RmiName_ReportControl="ReportControl";
        private const string RmiName_BroadCastAction="BroadCastAction";
        private const string RmiName_SendPingTime="SendPingTime";
        private const string RmiName_RecievePingTime="RecievePingTime";
        private const string RmiName_First = RmiName_ReportControl;

        /// <summary>
        /// Both hooks default to doing nothing and are only invoked when enableStubProfiling is
        /// set. Assign them to collect per-call timing.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = new RmiStub.AfterRmiInvocationDelegate((AfterRmiSummary summary) => { return; });
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = new RmiStub.BeforeRmiInvocationDelegate((BeforeRmiSummary summary) => { return; });
         

        /// <summary>
        /// Returns false, with the read offset restored, when the ID cannot be read or is not one
        /// of this protocol's four, so the message stays unread for whatever handles it next.
        /// Returns true once a known call has been decoded and dispatched, whether or not its
        /// handler reported success.
        /// </summary>
        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);
            Message __msg = pa.ReadOnlyMessage; //참조읽기전용. 절대 건드리지 말 것. 단, 인덱스는 건드려도 무방.
            
            // The offset is saved so both failure paths can rewind to where the message stood on
            // entry.
            int __msg_offset = __msg.ReadOffset;
            
            RmiID rmiID = RmiID.RmiID_None;
            if (!__msg.Read(out rmiID))
            {
                // Rewinds past any partial read of the ID before reporting the message as not
                // handled.
                __msg.ReadOffset = __msg_offset;
                return false;
            }

            switch(rmiID)
            {
                    
                case Common.ReportControl:
                    {
                        // The context is built from the received packet so the handler can see the
                        // sender, whether it was relayed, the host tag, and the encryption and
                        // compression used.
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        string a;
                        // Read order must mirror Proxy.ReportControl's write order of string,
                        // byte, byte. Reordering either side would mis-decode every argument.
                        Marshaler.Read(__msg, out a);
                        byte b;
                        Marshaler.Read(__msg, out b);
                        byte c;
                        Marshaler.Read(__msg, out c);
                        
                        // 받기에러 확인
                        base.core.PostCheckReadMessage(__msg, RmiName_ReportControl);
                        
                        // Builds a text trace with each argument followed by a comma. For example,
                        // a = "x", b = 1 and c = 2 give "x,1,2,".
                        if (enableNotifyCallFromStub)
                        {
                            string __text="";
                             __text += a.ToString() + ",";
                             __text += b.ToString() + ",";
                             __text += c.ToString() + ",";
                            NotifyCallFromStub(Common.ReportControl, RmiName_ReportControl, __text);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary before = new BeforeRmiSummary();
                            before.rmiID = Common.ReportControl;
                            before.rmiName = RmiName_ReportControl;
                            before.hostID = remote;
                            before.hostTag = hostTag;
                            this.BeforeRmiInvocation(before);
                        }

                        // Timing covers only the handler call, not decoding. After-hook
                        // elapsedTime is the difference of two millisecond readings.
                        long begin2 = PreciseCurrentTime.GetTimeMs();
                        bool ret6 = ReportControl(remote, rmiContext,a,b,c);

                        // A false return, including from the default handler, only raises a
                        // warning. The message still counts as handled and the method returns
                        // true.
                        if (!ret6)
                            base.core.ShowNotImplementedRmiWarning(RmiName_ReportControl);
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary after = new AfterRmiSummary();
                            after.rmiID = Common.ReportControl;
                            after.rmiName = RmiName_ReportControl;
                            after.hostID = remote;
                            after.hostTag = hostTag;
                            after.elapsedTime = PreciseCurrentTime.GetTimeMs() - begin2;
                            this.AfterRmiInvocation(after);
                        }
                        break;
                    }
                case Common.BroadCastAction:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        List<byte> a;
                        // Mirrors the JP2P.JMarshaler write in Proxy.BroadCastAction.
                        JP2P.JMarshaler.Read(__msg, out a);
                        
                        // 받기에러 확인
                        base.core.PostCheckReadMessage(__msg, RmiName_BroadCastAction);
                        
                        if (enableNotifyCallFromStub)
                        {
                            string __text="";
                             __text += a.ToString() + ",";
                            NotifyCallFromStub(Common.BroadCastAction, RmiName_BroadCastAction, __text);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary before = new BeforeRmiSummary();
                            before.rmiID = Common.BroadCastAction;
                            before.rmiName = RmiName_BroadCastAction;
                            before.hostID = remote;
                            before.hostTag = hostTag;
                            this.BeforeRmiInvocation(before);
                        }

                        long begin2 = PreciseCurrentTime.GetTimeMs();
                        // The decoded list is passed to the handler as-is.
                        bool ret6 = BroadCastAction(remote, rmiContext,a);

                        if (!ret6)
                            base.core.ShowNotImplementedRmiWarning(RmiName_BroadCastAction);
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary after = new AfterRmiSummary();
                            after.rmiID = Common.BroadCastAction;
                            after.rmiName = RmiName_BroadCastAction;
                            after.hostID = remote;
                            after.hostTag = hostTag;
                            after.elapsedTime = PreciseCurrentTime.GetTimeMs() - begin2;
                            this.AfterRmiInvocation(after);
                        }
                        break;
                    }
                case Common.SendPingTime:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        float a;
                        // A single float, matching Proxy.SendPingTime.
                        Marshaler.Read(__msg, out a);
                        
                        // 받기에러 확인
                        base.core.PostCheckReadMessage(__msg, RmiName_SendPingTime);
                        
                        if (enableNotifyCallFromStub)
                        {
                            string __text="";
                             __text += a.ToString() + ",";
                            NotifyCallFromStub(Common.SendPingTime, RmiName_SendPingTime, __text);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary before = new BeforeRmiSummary();
                            before.rmiID = Common.SendPingTime;
                            before.rmiName = RmiName_SendPingTime;
                            before.hostID = remote;
                            before.hostTag = hostTag;
                            this.BeforeRmiInvocation(before);
                        }

                        long begin2 = PreciseCurrentTime.GetTimeMs();
                        bool ret6 = SendPingTime(remote, rmiContext,a);

                        if (!ret6)
                            base.core.ShowNotImplementedRmiWarning(RmiName_SendPingTime);
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary after = new AfterRmiSummary();
                            after.rmiID = Common.SendPingTime;
                            after.rmiName = RmiName_SendPingTime;
                            after.hostID = remote;
                            after.hostTag = hostTag;
                            after.elapsedTime = PreciseCurrentTime.GetTimeMs() - begin2;
                            this.AfterRmiInvocation(after);
                        }
                        break;
                    }
                case Common.RecievePingTime:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        float a;
                        // Decoding is identical to SendPingTime, and only the case label routes it
                        // to the other handler.
                        Marshaler.Read(__msg, out a);
                        
                        // 받기에러 확인
                        base.core.PostCheckReadMessage(__msg, RmiName_RecievePingTime);
                        
                        if (enableNotifyCallFromStub)
                        {
                            string __text="";
                             __text += a.ToString() + ",";
                            NotifyCallFromStub(Common.RecievePingTime, RmiName_RecievePingTime, __text);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary before = new BeforeRmiSummary();
                            before.rmiID = Common.RecievePingTime;
                            before.rmiName = RmiName_RecievePingTime;
                            before.hostID = remote;
                            before.hostTag = hostTag;
                            this.BeforeRmiInvocation(before);
                        }

                        long begin2 = PreciseCurrentTime.GetTimeMs();
                        // Dispatches to the RecievePingTime handler with the same context fields
                        // as the other cases.
                        bool ret6 = RecievePingTime(remote, rmiContext,a);

                        if (!ret6)
                            base.core.ShowNotImplementedRmiWarning(RmiName_RecievePingTime);
                        if(enableStubProfiling)
                        {
                            AfterRmiSummary after = new AfterRmiSummary();
                            after.rmiID = Common.RecievePingTime;
                            after.rmiName = RmiName_RecievePingTime;
                            after.hostID = remote;
                            after.hostTag = hostTag;
                            after.elapsedTime = PreciseCurrentTime.GetTimeMs() - begin2;
                            this.AfterRmiInvocation(after);
                        }
                        break;
                    }
                // An unknown ID belongs to another protocol or is invalid. Rewinding leaves the ID
                // unread for the next consumer.
                default:
                    {
                        __msg.ReadOffset = __msg_offset;   // uncaught exception와의 일관성을 위함. SetReadOffset과 혼동주의
                        return false;
                    }
            }
            // Reached only after one of the four known cases has run.
            return true;
        }

        /// <summary>
        /// Exposes the same shared ID list as Proxy, here through a property.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList; }
        }

        /// <summary>
        /// Each handler returns false until the application assigns its own, which is what triggers
        /// the not-implemented warning in ProcessReceivedMessage. Assigning a handler replaces the
        /// default.
        /// </summary>
        public ReportControlDelegate ReportControl = new ReportControlDelegate((HostID remote,RmiContext rmiContext, string a,byte b,byte c)=> { return false; } );
        public BroadCastActionDelegate BroadCastAction = new BroadCastActionDelegate((HostID remote,RmiContext rmiContext, List<byte> a)=> { return false; } );
        public SendPingTimeDelegate SendPingTime = new SendPingTimeDelegate((HostID remote,RmiContext rmiContext, float a)=> { return false; } );
        public RecievePingTimeDelegate RecievePingTime = new RecievePingTimeDelegate((HostID remote,RmiContext rmiContext, float a)=> { return false; } );
                
        /// <summary>
        /// These signatures must keep the argument types and order that the matching Proxy methods
        /// write.
        /// </summary>
        public delegate bool ReportControlDelegate(HostID remote,RmiContext rmiContext, string a,byte b,byte c);
        public delegate bool BroadCastActionDelegate(HostID remote,RmiContext rmiContext, List<byte> a);
        public delegate bool SendPingTimeDelegate(HostID remote,RmiContext rmiContext, float a);
        public delegate bool RecievePingTimeDelegate(HostID remote,RmiContext rmiContext, float a);
                
    }
}
