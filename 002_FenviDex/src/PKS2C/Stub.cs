/*
 * Receives PKS2C remote calls from ProudNet and turns each one into a call on a public handler
 * delegate. ProcessReceivedMessage reads the RmiID at the message's current read offset. For IDs
 * 13001 to 13008 it builds an RmiContext from the packet, reads the arguments in wire order and
 * calls core.PostCheckReadMessage. It then runs the matching delegate between optional notify and
 * profiling hooks. Any other ID, or a message whose ID cannot be read, gets its read offset
 * restored and yields false, so the caller can offer the same message elsewhere. Callers assign
 * the delegate fields before messages arrive, because any field left at its default returns false
 * and takes the not-implemented warning path.
 */
using JP2P;
using JEvtSys;
using Nettention.Proud;

namespace PKS2C
{
    /// <summary>
    /// Dispatches eight PKS2C messages by RmiID. The numeric IDs in the switch must match the IDs
    /// the sending side uses for the same names, or messages reach the wrong handler or fall
    /// through to the default case.
    /// </summary>
    public class Stub : RmiStub
    {
        /// <summary>
        /// Each delegate takes the arguments that follow rmiContext in the order
        /// ProcessReceivedMessage reads them. Its bool result reports whether the call was handled,
        /// and false makes the stub pass the RMI name to core.ShowNotImplementedRmiWarning.
        /// </summary>
        public delegate bool PKLogin_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
        public delegate bool PKSetTeam_ACKDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet);
        public delegate bool PKSetTeam_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo);
        /// <summary>
        /// nAdminHostID is the int read after jInfo for ID 13004, so the sender must write the
        /// event buffer first and the int second.
        /// </summary>
        public delegate bool PKStart_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID);
        /// <summary>
        /// PKLeave_NOT and PKAllLoadingFinish_NOT carry no payload beyond the RmiID, so their
        /// handlers receive only the remote host and the context.
        /// </summary>
        public delegate bool PKLeave_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);
        /// <summary>
        /// For ID 13006 the values arrive as int, bool, int, then JEventBuff, and they map onto
        /// ret, success, star and jInfo in that order.
        /// </summary>
        public delegate bool PKBattleEnd_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int ret, bool success, int star, JEvtSys.JEventBuff jInfo);
        public delegate bool PKErrorDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int cmd, int ret);
        public delegate bool PKAllLoadingFinish_NOTDelegate(
            Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext);


        /// <summary>
        /// These names are passed to PostCheckReadMessage, NotifyCallFromStub, the not-implemented
        /// warning and both profiling summaries, so each case reports under one consistent label.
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
        /// Holds the same text as RmiName_PKLogin_NOT, the name of the lowest ID handled here
        /// (13001).
        /// </summary>
        private const string RmiName_First = RmiName_PKLogin_NOT;

        /// <summary>
        /// The profiling hooks start as empty delegates, so BeforeRmiInvocation.Invoke and
        /// AfterRmiInvocation.Invoke do nothing until a caller replaces them.
        /// </summary>
        public AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary) { } ;
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary) {  };
        /// <summary>
        /// Every default handler returns false, so an incoming message whose handler was never
        /// assigned is still consumed, but it triggers the not-implemented warning.
        /// </summary>
        public PKLogin_NOTDelegate PKLogin_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; } ;
        public PKSetTeam_ACKDelegate PKSetTeam_ACK = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet) { return false; } ;
        public PKSetTeam_NOTDelegate PKSetTeam_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo) { return false; } ;
        public PKStart_NOTDelegate PKStart_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEvtSys.JEventBuff jInfo, int nAdminHostID) { return false; } ;
        public PKLeave_NOTDelegate PKLeave_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; } ;
        public PKBattleEnd_NOTDelegate PKBattleEnd_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int ret, bool success, int star, JEvtSys.JEventBuff jInfo) { return false; } ;
        public PKErrorDelegate PKError = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int cmd, int ret) { return false; } ;
        public PKAllLoadingFinish_NOTDelegate PKAllLoadingFinish_NOT = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext) { return false; } ;

        /// <summary>
        /// Returns true when the RmiID belongs to this stub, whatever the handler returned. It
        /// returns false with the read offset unchanged when the ID cannot be read or is unknown.
        /// hostTag is copied into each RmiContext and profiling summary but is not otherwise used
        /// here.
        /// </summary>
        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
        {
            Nettention.Proud.HostID remote=pa.RemoteHostID;

            // A HostID_None sender only triggers a warning. Processing continues, and remote is
            // still passed to the handler.
            if (remote==Nettention.Proud.HostID.HostID_None) ShowUnknownHostIDWarning(remote);
            Nettention.Proud.Message msg=pa.ReadOnlyMessage;
            // The offset is saved before the ID is read so that both rejection paths can rewind
            // the message to where it was when it arrived.
            int __ro = msg.ReadOffset;
            Nettention.Proud.RmiID rmiID=default(Nettention.Proud.RmiID);
            // Restoring ReadOffset here and in the default case leaves the message as it was
            // received, so another stub can read the same RmiID from the start.
            if(!msg.Read(out rmiID)) { msg.ReadOffset = __ro; return false; } // 헤더만 ReadMessage 함수인 경우
            switch(rmiID)
            {
                // Each case follows the same order: build the context, read the arguments,
                // post-check the read, notify, run the before-profile hook, time and call the
                // handler, run the after-profile hook.
                case (Nettention.Proud.RmiID)13001:
                    {
                        // A fresh context is made for every message. It records the sender, the
                        // relay flag, the encryption and compression modes of this packet, and the
                        // caller's hostTag for the handler.
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // JEventBuff values are read through JMarshaler, while plain ints and
                        // bools in other cases go through Nettention.Proud.Marshaler. The type of
                        // each argument decides which reader is used.
                        JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg,out p0);
                        // The check runs after all arguments are read, so the read offset at this
                        // point marks the end of the payload this case expects.
                        core.PostCheckReadMessage(msg, RmiName_PKLogin_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            // The notify text is each argument's ToString followed by a comma. For
                            // example, PKError with cmd 5 and ret -1 produces "5,-1,".
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13001, RmiName_PKLogin_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13001;
                            a.rmiName = RmiName_PKLogin_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        // The start time is taken even when profiling is off. Only the
                        // after-profile block uses it, as a millisecond difference.
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKLogin_NOT(remote,rmiContext, p0);
                        // A false result does not change this method's return value. The message
                        // still counts as processed, and only the warning is raised.
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKLogin_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13001;
                            a.rmiName = RmiName_PKLogin_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            // elapsedTime is measured in whole milliseconds around the handler
                            // call only. For example, a start of 1000 and an end of 1012 gives 12.
                            // The unmarshalling and the before-hook are not included.
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        // Each case ends by breaking to the shared return true below, never by
                        // returning from inside the case.
                        break;
                    }

                case (Nettention.Proud.RmiID)13002:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // For ID 13002 the single argument is an int result code read with the
                        // ProudNet marshaler, unlike the JEventBuff read by the other
                        // single-argument cases.
                        int p0 = 0; Nettention.Proud.Marshaler.Read(msg,out p0);
                        core.PostCheckReadMessage(msg, RmiName_PKSetTeam_ACK);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13002, RmiName_PKSetTeam_ACK, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13002;
                            a.rmiName = RmiName_PKSetTeam_ACK;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKSetTeam_ACK(remote,rmiContext, p0);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKSetTeam_ACK);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13002;
                            a.rmiName = RmiName_PKSetTeam_ACK;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13003:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // The ID 13003 payload has the same shape as 13001, one JEventBuff, and
                        // only the name and the handler delegate differ.
                        JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg,out p0);
                        core.PostCheckReadMessage(msg, RmiName_PKSetTeam_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13003, RmiName_PKSetTeam_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13003;
                            a.rmiName = RmiName_PKSetTeam_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKSetTeam_NOT(remote,rmiContext, p0);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKSetTeam_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13003;
                            a.rmiName = RmiName_PKSetTeam_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13004:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // The read order matters: the JEventBuff is read first and the int second.
                        // Swapping these lines would read the wrong bytes for both values.
                        JEvtSys.JEventBuff p0 = null; JMarshaler.Read(msg,out p0);
                        int p1 = 0; Nettention.Proud.Marshaler.Read(msg,out p1);
                        core.PostCheckReadMessage(msg, RmiName_PKStart_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            strText=strText+(p1).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13004, RmiName_PKStart_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13004;
                            a.rmiName = RmiName_PKStart_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // p1 is the int read second from the message, and it is passed as
                        // nAdminHostID.
                        bool __ret = PKStart_NOT(remote,rmiContext, p0, p1);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKStart_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13004;
                            a.rmiName = RmiName_PKStart_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13005:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // With no arguments to read, the post-check runs right after the RmiID, so
                        // any extra bytes after the ID are handled by core.PostCheckReadMessage
                        // and not by this stub.
                        core.PostCheckReadMessage(msg, RmiName_PKLeave_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            // The notify text for a call with no arguments is an empty string.
                            NotifyCallFromStub((Nettention.Proud.RmiID)13005, RmiName_PKLeave_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13005;
                            a.rmiName = RmiName_PKLeave_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKLeave_NOT(remote,rmiContext);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKLeave_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13005;
                            a.rmiName = RmiName_PKLeave_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13006:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // Four reads in a fixed sequence, int, bool, int, then JEventBuff. The
                        // sender must write ret, success, star and jInfo in exactly this order.
                        int p0 = 0; Nettention.Proud.Marshaler.Read(msg,out p0);
                        bool p1 = false; Nettention.Proud.Marshaler.Read(msg,out p1);
                        int p2 = 0; Nettention.Proud.Marshaler.Read(msg,out p2);
                        JEvtSys.JEventBuff p3 = null; JMarshaler.Read(msg,out p3);
                        core.PostCheckReadMessage(msg, RmiName_PKBattleEnd_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            strText=strText+(p1).ToString()+",";
                            strText=strText+(p2).ToString()+",";
                            // For ID 13006 the text has four comma-terminated fields, for example
                            // "0,True,3,<jInfo text>,", because bool.ToString produces True or
                            // False.
                            strText=strText+(p3).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13006, RmiName_PKBattleEnd_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13006;
                            a.rmiName = RmiName_PKBattleEnd_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKBattleEnd_NOT(remote,rmiContext, p0, p1, p2, p3);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKBattleEnd_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13006;
                            a.rmiName = RmiName_PKBattleEnd_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13007:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // The two ints are read as cmd and then ret. For example, a payload of 12
                        // followed by 2 calls PKError with cmd 12 and ret 2.
                        int p0 = 0; Nettention.Proud.Marshaler.Read(msg,out p0);
                        int p1 = 0; Nettention.Proud.Marshaler.Read(msg,out p1);
                        core.PostCheckReadMessage(msg, RmiName_PKError);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            strText=strText+(p0).ToString()+",";
                            strText=strText+(p1).ToString()+",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)13007, RmiName_PKError, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13007;
                            a.rmiName = RmiName_PKError;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKError(remote,rmiContext, p0, p1);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKError);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13007;
                            a.rmiName = RmiName_PKError;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                case (Nettention.Proud.RmiID)13008:
                    {
                        Nettention.Proud.RmiContext rmiContext=new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom=pa.RemoteHostID;
                        rmiContext.relayed=pa.IsRelayed;
                        rmiContext.hostTag=hostTag;
                        rmiContext.encryptMode=pa.EncryptMode;
                        rmiContext.compressMode=pa.CompressMode;
                        // Like ID 13005, this message carries no arguments, so the post-check
                        // follows the RmiID directly.
                        core.PostCheckReadMessage(msg, RmiName_PKAllLoadingFinish_NOT);
                        if(enableNotifyCallFromStub)
                        {
                            string strText=string.Empty;
                            NotifyCallFromStub((Nettention.Proud.RmiID)13008, RmiName_PKAllLoadingFinish_NOT, strText);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.BeforeRmiSummary a=new Nettention.Proud.BeforeRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13008;
                            a.rmiName = RmiName_PKAllLoadingFinish_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(a);
                        }
                        long __stubStartTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        bool __ret = PKAllLoadingFinish_NOT(remote,rmiContext);
                        if (!__ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_PKAllLoadingFinish_NOT);
                        }
                        if (enableStubProfiling)
                        {
                            Nettention.Proud.AfterRmiSummary a=new Nettention.Proud.AfterRmiSummary();
                            a.rmiID = (Nettention.Proud.RmiID)13008;
                            a.rmiName = RmiName_PKAllLoadingFinish_NOT;
                            a.hostID = remote;
                            a.hostTag = hostTag;
                            a.elapsedTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs() - __stubStartTime;
                            AfterRmiInvocation.Invoke(a);
                        }
                        break;
                    }

                // IDs outside 13001 to 13008 land here. The offset is rewound so that this method
                // does not consume the RmiID of a message it does not handle.
                default:
                    msg.ReadOffset = __ro;
                    return false;
            }
            // This point is reached only after one of the eight cases has run to completion.
            return true;

        }

        /// <summary>
        /// Returns this service's own list from PKS2C.Common, which holds IDs 13001 to 13008.
        /// </summary>
        public override Nettention.Proud.RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
    }


}
