/*
 * Defines both ends of a two-message interface on the Proud RMI layer. Common holds the IDs, Proxy
 * serialises calls into messages, and Stub decodes them and invokes handler delegates. Each Proxy
 * method writes the method ID first and then its arguments in declaration order.
 * ProcessReceivedMessage reads the ID, switches on it and reads the arguments back in that same
 * order, so both sides must change together. Handlers are installed by assigning the Stub's
 * delegate fields. Optional notify and profiling hooks run around each handler call when their
 * flags are on.
 */
using JP2P;
using JEvtSys;
using Nettention.Proud;
using System.Collections.Generic;

namespace GuildC2C 
{
    public class Common
    {
        /// <summary>
        /// IDs 8001 and 8002 are also written as literals in Proxy and Stub, so changing a value
        /// here alone would make the three disagree.
        /// </summary>
        public const RmiID ReportControl = (RmiID)8001;
        public const RmiID BroadCastAction = (RmiID)8002;
				/// <summary>
				/// Holds the same two IDs as literals. GetRmiIDList on both Proxy and Stub returns
				/// this array.
				/// </summary>
				public static RmiID[] RmiIDList = { (RmiID)8001, (RmiID)8002, }; 
    }
    public class Proxy : RmiProxy
    {
        private const string RmiName_ReportControl = "ReportControl";
        private const string RmiName_BroadCastAction = "BroadCastAction";
        private const string RmiName_First = "ReportControl";

        /// <summary>
        /// Single-target overload that wraps the one HostID in a one-element array and sends
        /// through the same RmiSend as the array overload. For example, ReportControl(h, ctx, "x",
        /// 1, 2) writes 8001, then "x", then the bytes 1 and 2.
        /// </summary>
        public bool ReportControl(HostID remote, RmiContext rmiContext, string a, byte b, byte c)
        {
            Message bldmMessage = new Message();
            bldmMessage.SimplePacketMode = base.core.IsSimplePacketMode();
            RmiID methodID = (RmiID)8001;
            // The ID goes first because the Stub reads it before any argument to choose its
            // decoding branch.
            bldmMessage.Write(methodID);
            Marshaler.Write(bldmMessage,a);
            Marshaler.Write(bldmMessage,b);
            Marshaler.Write(bldmMessage,c);

            const string RmiName = "ReportControl";
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
			return (RmiSend(__remotes, rmiContext, bldmMessage, RmiName, methodID));
        }
        public bool ReportControl(HostID[] remotes, RmiContext rmiContext, string a, byte b, byte c)
        {
            Message bldmMessage = new Message();
            bldmMessage.SimplePacketMode = base.core.IsSimplePacketMode();
            RmiID methodID = (RmiID)8001;
            bldmMessage.Write(methodID);
            Marshaler.Write(bldmMessage,a);
            Marshaler.Write(bldmMessage,b);
            Marshaler.Write(bldmMessage,c);

            const string RmiName = "ReportControl";
			return (RmiSend(remotes, rmiContext, bldmMessage, RmiName, methodID));
        }
        /// <summary>
        /// The byte list is written with JMarshaler rather than Marshaler, and the Stub reads it
        /// back with JMarshaler as well.
        /// </summary>
        public bool BroadCastAction(HostID remote, RmiContext rmiContext, List<byte> a)
        {
            Message bldmMessage = new Message();
            bldmMessage.SimplePacketMode = base.core.IsSimplePacketMode();
            RmiID methodID = (RmiID)8002;
            bldmMessage.Write(methodID);
            JMarshaler.Write(bldmMessage,a);

            const string RmiName = "BroadCastAction";
            HostID[] __remotes = new HostID[1];
            __remotes[0] = remote;
			return (RmiSend(__remotes, rmiContext, bldmMessage, RmiName, methodID));
        }
        public bool BroadCastAction(HostID[] remotes, RmiContext rmiContext, List<byte> a)
        {
            Message bldmMessage = new Message();
            bldmMessage.SimplePacketMode = base.core.IsSimplePacketMode();
            RmiID methodID = (RmiID)8002;
            bldmMessage.Write(methodID);
            JMarshaler.Write(bldmMessage,a);

            const string RmiName = "BroadCastAction";
			return (RmiSend(remotes, rmiContext, bldmMessage, RmiName, methodID));
        }
        /// <summary>
        /// Returns the same Common array that the Stub reports.
        /// </summary>
        public override RmiID[] GetRmiIDList() { return Common.RmiIDList; } 
    }

        public class Stub : RmiStub
        {
        private const string RmiName_ReportControl = "ReportControl";
        private const string RmiName_BroadCastAction = "BroadCastAction";
        private const string RmiName_First = "ReportControl";

			public override RmiID[] GetRmiIDList{get{return Common.RmiIDList;}}
        public delegate bool ReportControlDelegate(HostID remote, RmiContext rmiContext , string a, byte b, byte c);
        /// <summary>
        /// The default handler returns false. Until a real handler is assigned, each ReportControl
        /// message is still consumed but logs the not-implemented warning.
        /// </summary>
        public ReportControlDelegate ReportControl = 
			delegate(HostID remote, RmiContext rmiContext , string a, byte b, byte c)
            {
				return false;
            };

        public delegate bool BroadCastActionDelegate(HostID remote, RmiContext rmiContext , List<byte> a);
        public BroadCastActionDelegate BroadCastAction = 
			delegate(HostID remote, RmiContext rmiContext , List<byte> a)
            {
				return false;
            };

        /// <summary>
        /// The profiling hooks default to empty delegates, so they can be invoked without a null
        /// check whenever stub profiling is enabled.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation =  
			delegate(AfterRmiSummary summary)
            {};
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation =  
			delegate(BeforeRmiSummary summary)
            {};
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            // A message from HostID_None only produces a warning; decoding still goes ahead.
            if (remote == HostID.HostID_None)
            {
                ShowUnknownHostIDWarning(remote);
            }

            Message bldmMessage = pa.ReadOnlyMessage;
            // Remembers where reading began so the offset can be restored when the ID cannot be
            // read or is not one of this stub's IDs.
            int __msgBeginOffset = bldmMessage.ReadOffset;
            RmiID methodID;
            if (bldmMessage.Read(out methodID) == false)
            {
				bldmMessage.ReadOffset = __msgBeginOffset;
				return false;
			}
			switch(methodID)
			{
				case (RmiID)8001:
				{
					// A fresh context per call copies the sender, relay flag, host tag, and
					// encryption and compression modes from the received message.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					string a;
					{ 
					// Arguments are read in exactly the order the Proxy wrote them: string, then
					// the two bytes.
					Marshaler.Read(bldmMessage, out a);

					}

					byte b;
					{ 
					Marshaler.Read(bldmMessage, out b);

					}

					byte c;
					{ 
					Marshaler.Read(bldmMessage, out c);

					}

					// Runs after all arguments are read and before the handler is called, with the
					// method name passed for its report.
					base.core.PostCheckReadMessage(bldmMessage, "ReportControl");
                    if (enableNotifyCallFromStub == true)
                    {
                        // Builds a comma-terminated argument string; for example, a="x", b=1, c=2
                        // gives "x,1,2,".
                        string __notifyCallString = string.Empty;
						{ 
                    	__notifyCallString += a.ToString()+",";

						}

						{ 
                    	__notifyCallString += b.ToString()+",";

						}

						{ 
                    	__notifyCallString += c.ToString()+",";

						}
                        NotifyCallFromStub((RmiID)8001, "ReportControl", __notifyCallString);
                    }
                    if (enableStubProfiling == true)
                    {
                        BeforeRmiSummary __summary = new BeforeRmiSummary();
                        __summary.rmiID = (RmiID)8001;		
						__summary.rmiName = "ReportControl";		
						__summary.hostID = remote;		
						__summary.hostTag = hostTag;		
                        BeforeRmiInvocation(__summary);
                    }
                    // The start time is taken even when profiling is off, but it is only used in
                    // the after-summary.
                    long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
                    bool __ret = ReportControl(remote, rmiContext, a,b,c);
                    // A false return logs a warning, yet the branch still returns true because the
                    // ID was recognised and its arguments were read.
                    if (__ret == false)
                    {
                        base.core.ShowNotImplementedRmiWarning("ReportControl");
                    }
                    if (enableStubProfiling == true)
                    {
                        AfterRmiSummary __summary = new AfterRmiSummary();
                        __summary.rmiID = (RmiID)8001;		
						__summary.rmiName = "ReportControl";		
						__summary.hostID = remote;		
						__summary.hostTag = hostTag;		
                        // Elapsed time covers only the handler call, measured in milliseconds from
                        // PreciseCurrentTime.
                        __summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                        AfterRmiInvocation(__summary);
                    }
					return true;
				}
				case (RmiID)8002:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					List<byte> a;
					{ 
					JMarshaler.Read(bldmMessage, out a);

					}

					const string RmiName = "BroadCastAction";
					base.core.PostCheckReadMessage(bldmMessage, RmiName);
                    if (enableNotifyCallFromStub == true)
                    {
                        string __notifyCallString = string.Empty;
						{ 
                    	__notifyCallString += a.ToString()+",";

						}
                        NotifyCallFromStub((RmiID)8002, RmiName, __notifyCallString);
                    }
                    if (enableStubProfiling == true)
                    {
                        BeforeRmiSummary __summary = new BeforeRmiSummary();
                        __summary.rmiID = (RmiID)8002;		
						__summary.rmiName = RmiName;		
						__summary.hostID = remote;		
						__summary.hostTag = hostTag;		
                        BeforeRmiInvocation(__summary);
                    }
                    long __stubProfilingStartTime = PreciseCurrentTime.GetTimeMs();
                    bool __ret = BroadCastAction(remote, rmiContext, a);
                    if (__ret == false)
                    {
                        base.core.ShowNotImplementedRmiWarning(RmiName);
                    }
                    if (enableStubProfiling == true)
                    {
                        AfterRmiSummary __summary = new AfterRmiSummary();
                        __summary.rmiID = (RmiID)8002;		
						__summary.rmiName = RmiName;		
						__summary.hostID = remote;		
						__summary.hostTag = hostTag;		
                        __summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __stubProfilingStartTime;
                        AfterRmiInvocation(__summary);
                    }
					return true;
				}
			}

			// For an unrecognised ID, the read offset is put back to its value on entry and false
			// is returned, leaving the message unread.
			bldmMessage.ReadOffset = __msgBeginOffset;
			return false;

        }
    } 

} 
