/*
 * Reads an RmiID from the front of each incoming message and dispatches it to the ChatS2C handler
 * method for that ID. Each case reads that RMI's parameters in a fixed order, then calls
 * core.PostCheckReadMessage. It can then build a comma-joined argument log and, when profiling is
 * on, raise before and after summaries. Last, it calls the handler with the sender's HostID and a
 * fresh RmiContext. An unreadable or unknown ID puts the read offset back where it was on entry
 * and returns false. Any matched ID returns true, whatever the handler returns.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO.Compression;
using Nettention.Proud;

namespace ChatS2C
{
    public partial class Stub : RmiStub
    {
        /// <summary>
        /// Entry point for one received message. The return value only says whether the RmiID was
        /// one of this stub's IDs, 4001 through 4071. A handler returning false leads only to a
        /// warning, and this method still returns true. hostTag is never interpreted here; it is
        /// only copied into the RmiContext and into both profiling summaries.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, System.Object hostTag)
        {
            // remote is read once here and reused as the handler's first argument and as the
            // hostID of both profiling summaries. rmiContext.sentFrom reads the same
            // pa.RemoteHostID property again in each case.
            HostID remote = pa.RemoteHostID;
            // A sender of HostID_None only produces a warning. There is no return here, so
            // dispatch goes on and handlers can receive HostID_None as remote.
            if (remote == HostID.HostID_None)
				ShowUnknownHostIDWarning(remote);
				
			// Every Read below advances this message's ReadOffset. Each case's parameter reads
			// therefore start right after the RmiID and must follow one another in order.
			Message message = pa.ReadOnlyMessage;
			//Record stream start index. If the RMI name is not matched, we will have to reset the stream index.
			int streamStartIndex = message.ReadOffset;
            // The initial value is replaced through the out parameter of Read. The branch below
            // stops before the value is used if that read fails.
            RmiID rmiID = RmiID.RmiID_None;
            // When even the ID cannot be read, for example from a message too short to hold one,
            // nothing has been dispatched. The offset is rewound so the message is left as it
            // arrived.
            if (!message.Read(out rmiID))
            {
                message.ReadOffset = streamStartIndex;
                return false;
            }
            // Every case below follows the same order: build the context, read parameters,
            // post-check, optional log, optional before summary, timed handler call, warning on
            // false, optional after summary. Each case body sits in its own braces, so every case
            // can reuse the names rmiContext, param1, summary, ret and beginTime.
            switch(rmiID)
            {
			// Login_ACK. Its payload on the wire is Boolean, Int16, then JEvtSys.JEventBuff, read
			// in that order.
			case (RmiID)4001:
				{
					// A new RmiContext is built for every dispatched message, so a handler that
					// keeps a reference does not see it overwritten by the next message.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					// relayed, encryptMode and compressMode are copied straight from the received
					// message, so a handler can check how this particular call arrived without
					// access to pa.
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The parameters must be read in the order the sender wrote them. Swapping the
					// Boolean and Int16 reads would shift every later offset and hand the handler
					// misread values.
					Boolean param1;
					Marshaler.Read(message,out param1);
					Int16 param2;
					Marshaler.Read(message,out param2);
					// JEventBuff is read through JP2P.JMarshaler instead of the library Marshaler.
					// Both read from the same message, so the cursor continues straight after the
					// Int16.
					JEvtSys.JEventBuff param3;
					JP2P.JMarshaler.Read(message,out param3);
					

					// This case passes the name as the literal "Login_ACK" in the post-check, the
					// log call, both summaries and the warning. The other cases use RmiName_
					// members. Renaming this RMI means editing every literal in this case.
					core.PostCheckReadMessage(message,"Login_ACK");
					if(enableNotifyCallFromStub)
					{
						// The log string is built only when enableNotifyCallFromStub is set, so
						// the ToString calls cost nothing otherwise. Each value is followed by a
						// comma: true and 3 give "True,3," followed by param3's text and a final
						// comma.
						String stringForLog=string.Empty;
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4001,"Login_ACK",stringForLog);
					}
					// The before summary carries the ID, name, host and tag but no elapsed time.
					// It is raised before the clock is read, so the time it takes is not counted
					// in elapsedTime.
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4001;
						summary.rmiName="Login_ACK";
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					// beginTime is taken even when profiling is off. It is only consumed inside
					// the after-summary block.
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = Login_ACK(remote, rmiContext, param1, param2, param3);
					// A false return from the handler only produces a not-implemented warning
					// naming the RMI. The switch still breaks and the method returns true, so the
					// message counts as consumed.
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning("Login_ACK");
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4001;
						summary.rmiName="Login_ACK";
						summary.hostID=remote;
						summary.hostTag=hostTag;
						// The elapsed time is measured after the warning step, so it includes the
						// warning when the handler returned false. Example: beginTime 1000 and a
						// later reading of 1004 give 4. If the handler throws, no after summary is
						// raised and the exception leaves this method.
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// Chat_ACK. Its payload is a single Int32 and nothing else.
			case (RmiID)4002:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// This Int32 is the only field. Any extra bytes the sender appended stay
					// unread when core.PostCheckReadMessage is called.
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					// The post-check runs after every parameter read and before any logging or
					// handler call. It receives the message in its final read position and the RMI
					// name.
					core.PostCheckReadMessage(message,RmiName_Chat_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// A param1 of 0 logs as "0,". A negative value keeps its sign, so -12 logs
						// as "-12,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4002,RmiName_Chat_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4002;
						summary.rmiName=RmiName_Chat_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					// Timing starts right before the handler call, so reading parameters and
					// building the log are not included in the profiled time.
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = Chat_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_Chat_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4002;
						summary.rmiName=RmiName_Chat_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// Chat_NOT. Its payload is a List of bytes read through JP2P.JMarshaler, followed by a
			// Boolean.
			case (RmiID)4003:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The byte list is read first, and its length determines where the Boolean
					// starts. Reading the Boolean first would misplace both values.
					List<System.Byte> param1;
					JP2P.JMarshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_Chat_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// List<Byte>.ToString returns the type name, not the bytes. This log entry
						// therefore shows the list's type name followed by a comma, and the
						// Boolean shows as "True," or "False,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4003,RmiName_Chat_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4003;
						summary.rmiName=RmiName_Chat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// The handler receives the list instance produced by the read above together
					// with the Boolean. rmiContext still carries the relay and encryption flags of
					// this message.
					bool ret = Chat_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_Chat_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4003;
						summary.rmiName=RmiName_Chat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// ChatGuild_ACK. Like Chat_ACK, its payload is one Int32.
			case (RmiID)4004:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					// The post-check receives the message after the single Int32 has been
					// consumed, under this RMI's RmiName_ member.
					core.PostCheckReadMessage(message,RmiName_ChatGuild_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// With param1 equal to 1 the log is "1,". NotifyCallFromStub is passed the
						// numeric ID 4004, the name and that string.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4004,RmiName_ChatGuild_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4004;
						summary.rmiName=RmiName_ChatGuild_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// Only the handler's bool is checked here. What the handler does with param1
					// does not affect the method's return value.
					bool ret = ChatGuild_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ChatGuild_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4004;
						summary.rmiName=RmiName_ChatGuild_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// ChatGuild_NOT. It has the same wire layout as Chat_NOT: a JP2P-marshaled byte list,
			// then a Boolean.
			case (RmiID)4005:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The list comes from JP2P.JMarshaler, and the Boolean after it from the
					// library Marshaler. Both advance the one shared read offset.
					List<System.Byte> param1;
					JP2P.JMarshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_ChatGuild_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// As in the other byte-list cases, the log shows the list's type name
						// rather than its contents, then the Boolean, for example "...,False,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4005,RmiName_ChatGuild_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4005;
						summary.rmiName=RmiName_ChatGuild_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = ChatGuild_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ChatGuild_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4005;
						summary.rmiName=RmiName_ChatGuild_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GuildJoin_ACK. Its payload is a Boolean followed by a JEvtSys.JEventBuff.
			case (RmiID)4006:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					// The JEventBuff read starts right after the one Boolean and uses
					// JP2P.JMarshaler, as every JEventBuff parameter in this switch does.
					JEvtSys.JEventBuff param2;
					JP2P.JMarshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_GuildJoin_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The JEventBuff entry in the log is whatever that type's ToString
						// returns, followed by a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4006,RmiName_GuildJoin_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4006;
						summary.rmiName=RmiName_GuildJoin_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = GuildJoin_ACK(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildJoin_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4006;
						summary.rmiName=RmiName_GuildJoin_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GuildWithdrawal_ACK. Its payload is a single Boolean.
			case (RmiID)4007:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_GuildWithdrawal_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// A true value logs as "True,", with Boolean.ToString's capital letter,
						// not "true,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4007,RmiName_GuildWithdrawal_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4007;
						summary.rmiName=RmiName_GuildWithdrawal_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// The handler gets the Boolean as read. A false handler return still leaves
					// the method returning true after the warning.
					bool ret = GuildWithdrawal_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildWithdrawal_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4007;
						summary.rmiName=RmiName_GuildWithdrawal_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GuildDisperse_ACK. Its payload is one Boolean, the same layout as
			// GuildWithdrawal_ACK.
			case (RmiID)4008:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_GuildDisperse_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log for this RMI is either "True," or "False,", since only one value
						// is read.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4008,RmiName_GuildDisperse_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4008;
						summary.rmiName=RmiName_GuildDisperse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// The sender's HostID is passed twice, as remote and inside
					// rmiContext.sentFrom, and both come from the same pa.RemoteHostID.
					bool ret = GuildDisperse_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildDisperse_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4008;
						summary.rmiName=RmiName_GuildDisperse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GuildJoinAccept_NOT. Its payload is two Strings followed by a JEventBuff.
			case (RmiID)4009:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// Two consecutive String reads. The first must be consumed completely before
					// the second starts, so their order has to match the sender's write order.
					String param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					JEvtSys.JEventBuff param3;
					JP2P.JMarshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_GuildJoinAccept_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// String.ToString returns the string itself, and commas inside it are not
						// escaped. "a,b" and "c" log as "a,b,c," and then the JEventBuff text.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4009,RmiName_GuildJoinAccept_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4009;
						summary.rmiName=RmiName_GuildJoinAccept_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = GuildJoinAccept_NOT(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildJoinAccept_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4009;
						summary.rmiName=RmiName_GuildJoinAccept_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GuildKick_NOT. Its payload is a single Boolean.
			case (RmiID)4010:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_GuildKick_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Only one Boolean goes into the log string, giving "True," or "False,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4010,RmiName_GuildKick_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4010;
						summary.rmiName=RmiName_GuildKick_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// The handler's return value decides only whether a not-implemented warning is
					// shown for this name.
					bool ret = GuildKick_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GuildKick_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4010;
						summary.rmiName=RmiName_GuildKick_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// ChatChannelChange_ACK. Its payload is Int16, then JEventBuff, then Int32: the event
			// buffer sits between two primitives.
			case (RmiID)4011:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int16 param1;
					Marshaler.Read(message,out param1);
					// The JEventBuff read must finish exactly where the sender's buffer ended.
					// Otherwise the Int32 that follows starts at the wrong offset.
					JEvtSys.JEventBuff param2;
					JP2P.JMarshaler.Read(message,out param2);
					Int32 param3;
					Marshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_ChatChannelChange_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: param1 = 2 and param3 = 7 log as "2," + the JEventBuff text +
						// ",7,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4011,RmiName_ChatChannelChange_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4011;
						summary.rmiName=RmiName_ChatChannelChange_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = ChatChannelChange_ACK(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ChatChannelChange_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4011;
						summary.rmiName=RmiName_ChatChannelChange_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// ChatOperNotice_NOT. Its payload is a single byte list read with JP2P.JMarshaler.
			case (RmiID)4012:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// With only the list to read, the message is expected to end right after it,
					// before the post-check.
					List<System.Byte> param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_ChatOperNotice_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log holds only the list's type name and a comma, not the bytes
						// received.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4012,RmiName_ChatOperNotice_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4012;
						summary.rmiName=RmiName_ChatOperNotice_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = ChatOperNotice_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_ChatOperNotice_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4012;
						summary.rmiName=RmiName_ChatOperNotice_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GetGuildOnlineMember_ACK. Its payload is one JEventBuff.
			case (RmiID)4013:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The whole payload is a single JEventBuff read through JP2P.JMarshaler. The
					// library Marshaler reads nothing in this case.
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_GetGuildOnlineMember_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4013,RmiName_GetGuildOnlineMember_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4013;
						summary.rmiName=RmiName_GetGuildOnlineMember_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// The handler receives the JEventBuff instance as produced by the read,
					// together with remote and the context.
					bool ret = GetGuildOnlineMember_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GetGuildOnlineMember_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4013;
						summary.rmiName=RmiName_GetGuildOnlineMember_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// SendError. Its payload is two Int32 values in sequence.
			case (RmiID)4014:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Int32 param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_SendError);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: param1 = 3 and param2 = -1 log as "3,-1,". The values are
						// logged in read order.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4014,RmiName_SendError,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4014;
						summary.rmiName=RmiName_SendError;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = SendError(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_SendError);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4014;
						summary.rmiName=RmiName_SendError;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// RoomInviteToTarget_NOT. Its payload is one JEventBuff.
			case (RmiID)4015:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_RoomInviteToTarget_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log for this case is the JEventBuff's ToString result and a trailing
						// comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4015,RmiName_RoomInviteToTarget_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4015;
						summary.rmiName=RmiName_RoomInviteToTarget_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = RoomInviteToTarget_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RoomInviteToTarget_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4015;
						summary.rmiName=RmiName_RoomInviteToTarget_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// RoomInviteResult_NOT. Its payload is an Int32 followed by a Boolean.
			case (RmiID)4016:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_RoomInviteResult_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 5 and true log as "5,True,". The Boolean comes second because
						// it was read second.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4016,RmiName_RoomInviteResult_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4016;
						summary.rmiName=RmiName_RoomInviteResult_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = RoomInviteResult_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RoomInviteResult_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4016;
						summary.rmiName=RmiName_RoomInviteResult_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// RoomInviteSet_ACK. Its payload is one Boolean.
			case (RmiID)4017:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_RoomInviteSet_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The single Boolean makes a log of "True," or "False,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4017,RmiName_RoomInviteSet_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4017;
						summary.rmiName=RmiName_RoomInviteSet_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = RoomInviteSet_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RoomInviteSet_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4017;
						summary.rmiName=RmiName_RoomInviteSet_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PrivateChat_NOT. It has the same byte-list-then-Boolean layout as Chat_NOT,
			// ChatGuild_NOT and TroopChat_NOT.
			case (RmiID)4018:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					List<System.Byte> param1;
					JP2P.JMarshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_PrivateChat_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// As with the other byte lists, the first log entry is the list type's
						// name, not the bytes.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4018,RmiName_PrivateChat_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4018;
						summary.rmiName=RmiName_PrivateChat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PrivateChat_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PrivateChat_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4018;
						summary.rmiName=RmiName_PrivateChat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteResult_ACK. Its payload is one Int32.
			case (RmiID)4019:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteResult_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// With param1 = 0 the log is "0,". The full Int32 range logs as plain
						// decimal digits.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4019,RmiName_PKInviteResult_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4019;
						summary.rmiName=RmiName_PKInviteResult_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteResult_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteResult_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4019;
						summary.rmiName=RmiName_PKInviteResult_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteToTarget_NOT. Its payload is one JEventBuff read with JP2P.JMarshaler.
			case (RmiID)4020:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteToTarget_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log is the JEventBuff's ToString text followed by a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4020,RmiName_PKInviteToTarget_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4020;
						summary.rmiName=RmiName_PKInviteToTarget_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteToTarget_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteToTarget_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4020;
						summary.rmiName=RmiName_PKInviteToTarget_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteSet_ACK. Its payload is one Boolean.
			case (RmiID)4021:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteSet_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Only one value is logged, so the string is "True," or "False,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4021,RmiName_PKInviteSet_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4021;
						summary.rmiName=RmiName_PKInviteSet_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteSet_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteSet_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4021;
						summary.rmiName=RmiName_PKInviteSet_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteCancel_NOT. Its payload is a single Int64, the first 64-bit value in this
			// switch.
			case (RmiID)4022:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The library Marshaler is called with an Int64 out parameter here, so the
					// read takes the 64-bit form the sender used for this field.
					Int64 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteCancel_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Int64 logs as its full decimal value: 9000000000 gives "9000000000,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4022,RmiName_PKInviteCancel_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4022;
						summary.rmiName=RmiName_PKInviteCancel_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteCancel_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteCancel_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4022;
						summary.rmiName=RmiName_PKInviteCancel_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteRefuse_NOT. Its payload is one Int64, the same layout as PKInviteCancel_NOT.
			case (RmiID)4023:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteRefuse_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The single Int64 becomes the whole log string, for example "42,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4023,RmiName_PKInviteRefuse_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4023;
						summary.rmiName=RmiName_PKInviteRefuse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteRefuse_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteRefuse_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4023;
						summary.rmiName=RmiName_PKInviteRefuse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PKInviteConfirm_NOT. Its payload is one JEventBuff.
			case (RmiID)4024:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_PKInviteConfirm_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Only the JEventBuff's text and a comma are logged for this RMI.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4024,RmiName_PKInviteConfirm_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4024;
						summary.rmiName=RmiName_PKInviteConfirm_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PKInviteConfirm_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PKInviteConfirm_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4024;
						summary.rmiName=RmiName_PKInviteConfirm_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GetOnlineFriendList_ACK. Its payload is a Byte followed by a JEventBuff.
			case (RmiID)4025:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The Byte is unsigned, so values 0 to 255 are read here. The JEventBuff read
					// starts right after this one value.
					Byte param1;
					Marshaler.Read(message,out param1);
					JEvtSys.JEventBuff param2;
					JP2P.JMarshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_GetOnlineFriendList_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: a Byte of 255 logs as "255," followed by the JEventBuff text
						// and a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4025,RmiName_GetOnlineFriendList_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4025;
						summary.rmiName=RmiName_GetOnlineFriendList_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = GetOnlineFriendList_ACK(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GetOnlineFriendList_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4025;
						summary.rmiName=RmiName_GetOnlineFriendList_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopInvite_ACK. Its payload is one Int32.
			case (RmiID)4026:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopInvite_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The single Int32 gives a log such as "1,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4026,RmiName_TroopInvite_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4026;
						summary.rmiName=RmiName_TroopInvite_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopInvite_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopInvite_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4026;
						summary.rmiName=RmiName_TroopInvite_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopInvite_NOT. Its payload is String, Int64, Int32, Int64: four fields of mixed
			// width.
			case (RmiID)4027:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The String comes first, so the three numeric reads all start after its
					// encoded length. A mismatch in the string shifts all three.
					String param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					Int32 param3;
					Marshaler.Read(message,out param3);
					Int64 param4;
					Marshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_TroopInvite_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: "x", 10, 2 and 20 log as "x,10,2,20,". There is one entry per
						// read, in read order.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4027,RmiName_TroopInvite_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4027;
						summary.rmiName=RmiName_TroopInvite_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopInvite_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopInvite_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4027;
						summary.rmiName=RmiName_TroopInvite_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopChat_NOT. Its payload is a byte list followed by a Boolean.
			case (RmiID)4028:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					List<System.Byte> param1;
					JP2P.JMarshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_TroopChat_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log shows the list's type name and the Boolean text, for example
						// ending in "True,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4028,RmiName_TroopChat_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4028;
						summary.rmiName=RmiName_TroopChat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopChat_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopChat_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4028;
						summary.rmiName=RmiName_TroopChat_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopChat_ACK. Its payload is one Int32.
			case (RmiID)4029:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopChat_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// A value of 4 logs as "4,". NotifyCallFromStub also receives ID 4029 and
						// the RMI name.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4029,RmiName_TroopChat_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4029;
						summary.rmiName=RmiName_TroopChat_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopChat_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopChat_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4029;
						summary.rmiName=RmiName_TroopChat_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopEnter_ACK. Its payload is one Int32.
			case (RmiID)4030:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopEnter_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log string holds only this Int32 and a trailing comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4030,RmiName_TroopEnter_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4030;
						summary.rmiName=RmiName_TroopEnter_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopEnter_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopEnter_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4030;
						summary.rmiName=RmiName_TroopEnter_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopEnter_NOT. Its payload is a String followed by an Int64.
			case (RmiID)4031:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					String param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_TroopEnter_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: "ab" and 7 log as "ab,7,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4031,RmiName_TroopEnter_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4031;
						summary.rmiName=RmiName_TroopEnter_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopEnter_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopEnter_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4031;
						summary.rmiName=RmiName_TroopEnter_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopLeave_ACK. Its payload is one Int32.
			case (RmiID)4032:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopLeave_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log for this ID is a single number and comma, such as "0,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4032,RmiName_TroopLeave_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4032;
						summary.rmiName=RmiName_TroopLeave_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopLeave_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopLeave_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4032;
						summary.rmiName=RmiName_TroopLeave_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopLeave_NOT. It has the same String-then-Int64 layout as TroopEnter_NOT.
			case (RmiID)4033:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					String param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_TroopLeave_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The String is logged as is, so a string containing commas adds extra
						// apparent fields to the log line.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4033,RmiName_TroopLeave_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4033;
						summary.rmiName=RmiName_TroopLeave_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopLeave_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopLeave_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4033;
						summary.rmiName=RmiName_TroopLeave_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopChangeFormation_ACK. Its payload is one Int32.
			case (RmiID)4034:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopChangeFormation_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// One Int32 is logged, for example "2,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4034,RmiName_TroopChangeFormation_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4034;
						summary.rmiName=RmiName_TroopChangeFormation_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopChangeFormation_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopChangeFormation_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4034;
						summary.rmiName=RmiName_TroopChangeFormation_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopChangeFormation_NOT. Its payload is an Int64 followed by a JEventBuff.
			case (RmiID)4035:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					JEvtSys.JEventBuff param2;
					JP2P.JMarshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_TroopChangeFormation_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 15 and a buffer log as "15," followed by the buffer's ToString
						// text and a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4035,RmiName_TroopChangeFormation_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4035;
						summary.rmiName=RmiName_TroopChangeFormation_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopChangeFormation_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopChangeFormation_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4035;
						summary.rmiName=RmiName_TroopChangeFormation_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopHandOverCaption_ACK. Its payload is one Int32.
			case (RmiID)4036:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopHandOverCaption_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log holds just this Int32, for example "1,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4036,RmiName_TroopHandOverCaption_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4036;
						summary.rmiName=RmiName_TroopHandOverCaption_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopHandOverCaption_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopHandOverCaption_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4036;
						summary.rmiName=RmiName_TroopHandOverCaption_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopHandOverCaption_NOT. Its payload is one Int64.
			case (RmiID)4037:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopHandOverCaption_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The single Int64 logs in decimal with a trailing comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4037,RmiName_TroopHandOverCaption_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4037;
						summary.rmiName=RmiName_TroopHandOverCaption_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopHandOverCaption_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopHandOverCaption_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4037;
						summary.rmiName=RmiName_TroopHandOverCaption_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopAutoMatch_ACK. Its payload is one Int32.
			case (RmiID)4038:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopAutoMatch_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// One value is logged, so 3 gives "3,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4038,RmiName_TroopAutoMatch_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4038;
						summary.rmiName=RmiName_TroopAutoMatch_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopAutoMatch_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopAutoMatch_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4038;
						summary.rmiName=RmiName_TroopAutoMatch_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopUpdateTroopInfo_ACK. Its payload is one Int32.
			case (RmiID)4039:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopUpdateTroopInfo_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log string is the Int32 followed by a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4039,RmiName_TroopUpdateTroopInfo_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4039;
						summary.rmiName=RmiName_TroopUpdateTroopInfo_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopUpdateTroopInfo_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopUpdateTroopInfo_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4039;
						summary.rmiName=RmiName_TroopUpdateTroopInfo_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopUpdateTroopInfo_NOT. Its payload is one Int64 followed by three Int32 values.
			case (RmiID)4040:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// The Int64 comes first, then the three Int32 reads in turn. Reading it as
					// Int32 would misalign each later field.
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int32 param2;
					Marshaler.Read(message,out param2);
					Int32 param3;
					Marshaler.Read(message,out param3);
					Int32 param4;
					Marshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_TroopUpdateTroopInfo_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 100, 1, 2, 3 log as "100,1,2,3,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4040,RmiName_TroopUpdateTroopInfo_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4040;
						summary.rmiName=RmiName_TroopUpdateTroopInfo_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopUpdateTroopInfo_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopUpdateTroopInfo_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4040;
						summary.rmiName=RmiName_TroopUpdateTroopInfo_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopMatchState_ACK. Its payload is one Int32.
			case (RmiID)4041:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopMatchState_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// A single number is logged, for example "0,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4041,RmiName_TroopMatchState_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4041;
						summary.rmiName=RmiName_TroopMatchState_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopMatchState_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopMatchState_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4041;
						summary.rmiName=RmiName_TroopMatchState_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopMatchState_NOT. Its payload is a Boolean followed by an Int64.
			case (RmiID)4042:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Boolean param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_TroopMatchState_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: true and 50 log as "True,50,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4042,RmiName_TroopMatchState_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4042;
						summary.rmiName=RmiName_TroopMatchState_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopMatchState_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopMatchState_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4042;
						summary.rmiName=RmiName_TroopMatchState_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopRequestFight_ACK. Its payload is JEventBuff, Int64, Boolean, Int32. It is the
			// one case here where a JEventBuff comes before other fields and starts the payload.
			case (RmiID)4043:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// This JEventBuff is read first, so where it ends determines where the Int64,
					// Boolean and Int32 reads begin.
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					Boolean param3;
					Marshaler.Read(message,out param3);
					Int32 param4;
					Marshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_TroopRequestFight_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: a buffer, 8, false and 1 log as the buffer text, then
						// ",8,False,1,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4043,RmiName_TroopRequestFight_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4043;
						summary.rmiName=RmiName_TroopRequestFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopRequestFight_ACK(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopRequestFight_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4043;
						summary.rmiName=RmiName_TroopRequestFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopRequestFight_NOT. Its payload has six fields: Int64, Int64, String, Boolean,
			// Int32, Boolean.
			case (RmiID)4044:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					// The String sits in the middle of the six fields. Its length decides the
					// offsets of the Boolean, Int32 and Boolean after it.
					String param3;
					Marshaler.Read(message,out param3);
					Boolean param4;
					Marshaler.Read(message,out param4);
					Int32 param5;
					Marshaler.Read(message,out param5);
					Boolean param6;
					Marshaler.Read(message,out param6);
					

					core.PostCheckReadMessage(message,RmiName_TroopRequestFight_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 1, 2, "n", true, 0 and false log as "1,2,n,True,0,False,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						stringForLog=stringForLog+param6.ToString()+",";
						NotifyCallFromStub((RmiID)4044,RmiName_TroopRequestFight_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4044;
						summary.rmiName=RmiName_TroopRequestFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// This is one of the largest handler calls here. Argument order follows read
					// order, so changing the wire order means changing this call as well.
					bool ret = TroopRequestFight_NOT(remote, rmiContext, param1, param2, param3, param4, param5, param6);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopRequestFight_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4044;
						summary.rmiName=RmiName_TroopRequestFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopStartFight_ACK. Its payload is Int32, Boolean, then JEventBuff.
			case (RmiID)4045:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					JEvtSys.JEventBuff param3;
					JP2P.JMarshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_TroopStartFight_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 0 and true log as "0,True," followed by the JEventBuff text and
						// a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4045,RmiName_TroopStartFight_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4045;
						summary.rmiName=RmiName_TroopStartFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopStartFight_ACK(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopStartFight_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4045;
						summary.rmiName=RmiName_TroopStartFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopStartFight_NOT. Its payload is Int32, Int64, String, Boolean, JEventBuff.
			case (RmiID)4046:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					Boolean param4;
					Marshaler.Read(message,out param4);
					// The JEventBuff is the last field, so it ends the payload just before the
					// post-check.
					JEvtSys.JEventBuff param5;
					JP2P.JMarshaler.Read(message,out param5);
					

					core.PostCheckReadMessage(message,RmiName_TroopStartFight_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 1, 9, "t" and false log as "1,9,t,False," followed by the
						// buffer text.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						NotifyCallFromStub((RmiID)4046,RmiName_TroopStartFight_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4046;
						summary.rmiName=RmiName_TroopStartFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopStartFight_NOT(remote, rmiContext, param1, param2, param3, param4, param5);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopStartFight_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4046;
						summary.rmiName=RmiName_TroopStartFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopAgreeFight_ACK. Its payload is Int32, Int64, Int64, String, JEventBuff.
			case (RmiID)4047:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					Int64 param3;
					Marshaler.Read(message,out param3);
					String param4;
					Marshaler.Read(message,out param4);
					JEvtSys.JEventBuff param5;
					JP2P.JMarshaler.Read(message,out param5);
					

					core.PostCheckReadMessage(message,RmiName_TroopAgreeFight_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 0, 5, 6 and "s" log as "0,5,6,s," and then the buffer text with
						// a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						NotifyCallFromStub((RmiID)4047,RmiName_TroopAgreeFight_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4047;
						summary.rmiName=RmiName_TroopAgreeFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopAgreeFight_ACK(remote, rmiContext, param1, param2, param3, param4, param5);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopAgreeFight_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4047;
						summary.rmiName=RmiName_TroopAgreeFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopAgreeFight_NOT. Its payload is Int64, Int64, String, JEventBuff: the ACK layout
			// without its leading Int32.
			case (RmiID)4048:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					JEvtSys.JEventBuff param4;
					JP2P.JMarshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_TroopAgreeFight_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 5, 6 and "s" log as "5,6,s," followed by the buffer's text.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4048,RmiName_TroopAgreeFight_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4048;
						summary.rmiName=RmiName_TroopAgreeFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopAgreeFight_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopAgreeFight_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4048;
						summary.rmiName=RmiName_TroopAgreeFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopRefuseFight_ACK. It has the same five-field layout as TroopAgreeFight_ACK:
			// Int32, Int64, Int64, String, JEventBuff.
			case (RmiID)4049:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					Int64 param3;
					Marshaler.Read(message,out param3);
					String param4;
					Marshaler.Read(message,out param4);
					JEvtSys.JEventBuff param5;
					JP2P.JMarshaler.Read(message,out param5);
					

					core.PostCheckReadMessage(message,RmiName_TroopRefuseFight_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log follows read order, for example "2,5,6,s," and then the buffer
						// text.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						NotifyCallFromStub((RmiID)4049,RmiName_TroopRefuseFight_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4049;
						summary.rmiName=RmiName_TroopRefuseFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopRefuseFight_ACK(remote, rmiContext, param1, param2, param3, param4, param5);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopRefuseFight_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4049;
						summary.rmiName=RmiName_TroopRefuseFight_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopRefuseFight_NOT. It has the same Int64, Int64, String, JEventBuff layout as
			// TroopAgreeFight_NOT.
			case (RmiID)4050:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					JEvtSys.JEventBuff param4;
					JP2P.JMarshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_TroopRefuseFight_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The two Int64 values log first, then the String and the buffer text,
						// each followed by a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4050,RmiName_TroopRefuseFight_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4050;
						summary.rmiName=RmiName_TroopRefuseFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopRefuseFight_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopRefuseFight_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4050;
						summary.rmiName=RmiName_TroopRefuseFight_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// TroopApply_NOT. Its payload is a single String.
			case (RmiID)4051:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					String param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_TroopApply_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The String is logged unchanged, so "abc" gives "abc,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4051,RmiName_TroopApply_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4051;
						summary.rmiName=RmiName_TroopApply_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = TroopApply_NOT(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_TroopApply_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4051;
						summary.rmiName=RmiName_TroopApply_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// PlayerOnOffline_NOT. Its payload is Int64, Boolean, Int64.
			case (RmiID)4052:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					Int64 param3;
					Marshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_PlayerOnOffline_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 11, true and 22 log as "11,True,22,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4052,RmiName_PlayerOnOffline_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4052;
						summary.rmiName=RmiName_PlayerOnOffline_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = PlayerOnOffline_NOT(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_PlayerOnOffline_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4052;
						summary.rmiName=RmiName_PlayerOnOffline_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// GetOnlineGuildUserList_ACK. Its payload is one JEventBuff.
			case (RmiID)4053:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_GetOnlineGuildUserList_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log is the buffer's ToString text and a comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4053,RmiName_GetOnlineGuildUserList_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4053;
						summary.rmiName=RmiName_GetOnlineGuildUserList_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = GetOnlineGuildUserList_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_GetOnlineGuildUserList_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4053;
						summary.rmiName=RmiName_GetOnlineGuildUserList_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// AdventureRoomInvite_ACK. Its payload is Int64, String, Int32.
			case (RmiID)4054:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					Int32 param3;
					Marshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_AdventureRoomInvite_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 3, "r" and 1 log as "3,r,1,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4054,RmiName_AdventureRoomInvite_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4054;
						summary.rmiName=RmiName_AdventureRoomInvite_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = AdventureRoomInvite_ACK(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInvite_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4054;
						summary.rmiName=RmiName_AdventureRoomInvite_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// AdventureRoomInviteNotify_ACK. Its payload is Int64 followed by two Strings.
			case (RmiID)4055:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_AdventureRoomInviteNotify_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 3, "a" and "b" log as "3,a,b,". A comma inside either string is
						// not escaped.
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4055,RmiName_AdventureRoomInviteNotify_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4055;
						summary.rmiName=RmiName_AdventureRoomInviteNotify_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = AdventureRoomInviteNotify_ACK(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInviteNotify_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4055;
						summary.rmiName=RmiName_AdventureRoomInviteNotify_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// AdventureRoomInvite_Response_ACK. It has the same Int64, String, Int32 layout as
			// AdventureRoomInvite_ACK.
			case (RmiID)4056:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					Int32 param3;
					Marshaler.Read(message,out param3);
					

					core.PostCheckReadMessage(message,RmiName_AdventureRoomInvite_Response_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 3, "r" and 0 log as "3,r,0,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						NotifyCallFromStub((RmiID)4056,RmiName_AdventureRoomInvite_Response_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4056;
						summary.rmiName=RmiName_AdventureRoomInvite_Response_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = AdventureRoomInvite_Response_ACK(remote, rmiContext, param1, param2, param3);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInvite_Response_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4056;
						summary.rmiName=RmiName_AdventureRoomInvite_Response_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// AdventureRoomInvite_Response_Notify_ACK. Its payload has six fields: Int64, String,
			// Boolean, Byte, Int32, Boolean.
			case (RmiID)4057:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					Boolean param3;
					Marshaler.Read(message,out param3);
					// The Byte sits between a Boolean and an Int32. Its read takes the Byte form,
					// so the Int32 starts right after it.
					Byte param4;
					Marshaler.Read(message,out param4);
					Int32 param5;
					Marshaler.Read(message,out param5);
					Boolean param6;
					Marshaler.Read(message,out param6);
					

					core.PostCheckReadMessage(message,RmiName_AdventureRoomInvite_Response_Notify_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 1, "p", true, 2, 3 and false log as "1,p,True,2,3,False,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						stringForLog=stringForLog+param6.ToString()+",";
						NotifyCallFromStub((RmiID)4057,RmiName_AdventureRoomInvite_Response_Notify_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4057;
						summary.rmiName=RmiName_AdventureRoomInvite_Response_Notify_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = AdventureRoomInvite_Response_Notify_ACK(remote, rmiContext, param1, param2, param3, param4, param5, param6);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_AdventureRoomInvite_Response_Notify_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4057;
						summary.rmiName=RmiName_AdventureRoomInvite_Response_Notify_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherRequest_ACK. Its payload is one JEventBuff.
			case (RmiID)4058:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherRequest_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Only the buffer's text and a comma make up this log entry.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4058,RmiName_BloodBrotherRequest_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4058;
						summary.rmiName=RmiName_BloodBrotherRequest_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherRequest_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRequest_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4058;
						summary.rmiName=RmiName_BloodBrotherRequest_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherRequest_NOT. Its payload is Int64, Int64, String, Boolean.
			case (RmiID)4059:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					Boolean param4;
					Marshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherRequest_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 1, 2, "q" and true log as "1,2,q,True,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4059,RmiName_BloodBrotherRequest_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4059;
						summary.rmiName=RmiName_BloodBrotherRequest_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherRequest_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRequest_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4059;
						summary.rmiName=RmiName_BloodBrotherRequest_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherAgreeOrRefuse_ACK. Its payload is an Int32 followed by a Boolean.
			case (RmiID)4060:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					Boolean param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherAgreeOrRefuse_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 0 and false log as "0,False,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4060,RmiName_BloodBrotherAgreeOrRefuse_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4060;
						summary.rmiName=RmiName_BloodBrotherAgreeOrRefuse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherAgreeOrRefuse_ACK(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherAgreeOrRefuse_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4060;
						summary.rmiName=RmiName_BloodBrotherAgreeOrRefuse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherAgreeOrRefuse_NOT. Its payload is Int64, Int64, Boolean, String. The
			// Boolean comes before the String here, the reverse of BloodBrotherRequest_NOT.
			case (RmiID)4061:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					// Because of that reversed order, this Boolean read must come before the
					// String read. Copying the order from BloodBrotherRequest_NOT would misread
					// both fields.
					Boolean param3;
					Marshaler.Read(message,out param3);
					String param4;
					Marshaler.Read(message,out param4);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherAgreeOrRefuse_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 1, 2, true and "q" log as "1,2,True,q,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						NotifyCallFromStub((RmiID)4061,RmiName_BloodBrotherAgreeOrRefuse_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4061;
						summary.rmiName=RmiName_BloodBrotherAgreeOrRefuse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherAgreeOrRefuse_NOT(remote, rmiContext, param1, param2, param3, param4);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherAgreeOrRefuse_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4061;
						summary.rmiName=RmiName_BloodBrotherAgreeOrRefuse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherRealEnter_ACK. Its payload is one Int32.
			case (RmiID)4062:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherRealEnter_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// One Int32 is logged, for example "0,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4062,RmiName_BloodBrotherRealEnter_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4062;
						summary.rmiName=RmiName_BloodBrotherRealEnter_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherRealEnter_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRealEnter_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4062;
						summary.rmiName=RmiName_BloodBrotherRealEnter_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherRealEnter_NOT. Its payload is an Int64 followed by a String.
			case (RmiID)4063:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherRealEnter_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 8 and "m" log as "8,m,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4063,RmiName_BloodBrotherRealEnter_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4063;
						summary.rmiName=RmiName_BloodBrotherRealEnter_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherRealEnter_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherRealEnter_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4063;
						summary.rmiName=RmiName_BloodBrotherRealEnter_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherCreateSuc_NOT. It has the same Int64-then-String layout as
			// BloodBrotherRealEnter_NOT.
			case (RmiID)4064:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherCreateSuc_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The Int64 and String log in order, for example "8,m,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4064,RmiName_BloodBrotherCreateSuc_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4064;
						summary.rmiName=RmiName_BloodBrotherCreateSuc_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherCreateSuc_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherCreateSuc_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4064;
						summary.rmiName=RmiName_BloodBrotherCreateSuc_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// BloodBrotherDissolveSuc_NOT. Its payload is an Int32 followed by a String. The first
			// field is Int32 here, unlike the Int64 of the neighboring BloodBrother notifications.
			case (RmiID)4065:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					// This read must stay Int32. Reading an Int64 would consume part of the String
					// that follows.
					Int32 param1;
					Marshaler.Read(message,out param1);
					String param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_BloodBrotherDissolveSuc_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4065,RmiName_BloodBrotherDissolveSuc_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4065;
						summary.rmiName=RmiName_BloodBrotherDissolveSuc_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = BloodBrotherDissolveSuc_NOT(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_BloodBrotherDissolveSuc_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4065;
						summary.rmiName=RmiName_BloodBrotherDissolveSuc_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// InviteResponse_NOT. Its payload is String, Int64, String, Int32, Boolean.
			case (RmiID)4066:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					String param1;
					Marshaler.Read(message,out param1);
					Int64 param2;
					Marshaler.Read(message,out param2);
					String param3;
					Marshaler.Read(message,out param3);
					Int32 param4;
					Marshaler.Read(message,out param4);
					Boolean param5;
					Marshaler.Read(message,out param5);
					

					core.PostCheckReadMessage(message,RmiName_InviteResponse_NOT);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: "a", 1, "b", 2 and true log as "a,1,b,2,True,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						NotifyCallFromStub((RmiID)4066,RmiName_InviteResponse_NOT,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4066;
						summary.rmiName=RmiName_InviteResponse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = InviteResponse_NOT(remote, rmiContext, param1, param2, param3, param4, param5);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_InviteResponse_NOT);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4066;
						summary.rmiName=RmiName_InviteResponse_NOT;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// InviteResponse_ACK. Its payload is one Int32.
			case (RmiID)4067:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int32 param1;
					Marshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_InviteResponse_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// A single Int32 is logged, for example "1,".
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4067,RmiName_InviteResponse_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4067;
						summary.rmiName=RmiName_InviteResponse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = InviteResponse_ACK(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_InviteResponse_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4067;
						summary.rmiName=RmiName_InviteResponse_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// Message_Recv. Its payload is one JEventBuff.
			case (RmiID)4068:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					JEvtSys.JEventBuff param1;
					JP2P.JMarshaler.Read(message,out param1);
					

					core.PostCheckReadMessage(message,RmiName_Message_Recv);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// The log is the JEventBuff's ToString text with a trailing comma.
						stringForLog=stringForLog+param1.ToString()+",";
						NotifyCallFromStub((RmiID)4068,RmiName_Message_Recv,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4068;
						summary.rmiName=RmiName_Message_Recv;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = Message_Recv(remote, rmiContext, param1);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_Message_Recv);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4068;
						summary.rmiName=RmiName_Message_Recv;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// OnGetTroopAllState_ACK. Its payload is Int64, two JEventBuffs in a row, then two
			// Int32 values.
			case (RmiID)4069:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					Int64 param1;
					Marshaler.Read(message,out param1);
					// The two JEventBuff reads are back to back. The second starts exactly where
					// the first ended, and the Int32 reads follow the second.
					JEvtSys.JEventBuff param2;
					JP2P.JMarshaler.Read(message,out param2);
					JEvtSys.JEventBuff param3;
					JP2P.JMarshaler.Read(message,out param3);
					Int32 param4;
					Marshaler.Read(message,out param4);
					Int32 param5;
					Marshaler.Read(message,out param5);
					

					core.PostCheckReadMessage(message,RmiName_OnGetTroopAllState_ACK);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: 4, two buffers, 1 and 2 log as "4,", the two buffer texts each
						// with a comma, then "1,2,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						stringForLog=stringForLog+param3.ToString()+",";
						stringForLog=stringForLog+param4.ToString()+",";
						stringForLog=stringForLog+param5.ToString()+",";
						NotifyCallFromStub((RmiID)4069,RmiName_OnGetTroopAllState_ACK,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4069;
						summary.rmiName=RmiName_OnGetTroopAllState_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = OnGetTroopAllState_ACK(remote, rmiContext, param1, param2, param3, param4, param5);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_OnGetTroopAllState_ACK);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4069;
						summary.rmiName=RmiName_OnGetTroopAllState_ACK;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// Notify_TroopMemberLeave. It carries no parameters after the RmiID.
			case (RmiID)4070:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					

					// With no reads in this case, the post-check sees the message positioned right
					// after the RmiID.
					core.PostCheckReadMessage(message,RmiName_Notify_TroopMemberLeave);
					if(enableNotifyCallFromStub)
					{
						// The log string stays empty, so NotifyCallFromStub receives "" for this
						// RMI.
						String stringForLog=string.Empty;
						NotifyCallFromStub((RmiID)4070,RmiName_Notify_TroopMemberLeave,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4070;
						summary.rmiName=RmiName_Notify_TroopMemberLeave;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					// Only remote and the context are passed, since this RMI has no arguments.
					bool ret = Notify_TroopMemberLeave(remote, rmiContext);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_Notify_TroopMemberLeave);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4070;
						summary.rmiName=RmiName_Notify_TroopMemberLeave;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			// RollingNoticeNotify. Its payload is a String followed by an Int32.
			case (RmiID)4071:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;
					String param1;
					Marshaler.Read(message,out param1);
					Int32 param2;
					Marshaler.Read(message,out param2);
					

					core.PostCheckReadMessage(message,RmiName_RollingNoticeNotify);
					if(enableNotifyCallFromStub)
					{
						String stringForLog=string.Empty;
						// Example: "hi" and 3 log as "hi,3,".
						stringForLog=stringForLog+param1.ToString()+",";
						stringForLog=stringForLog+param2.ToString()+",";
						NotifyCallFromStub((RmiID)4071,RmiName_RollingNoticeNotify,stringForLog);
					}
					if(enableStubProfiling)
					{
						BeforeRmiSummary summary=new BeforeRmiSummary();
						summary.rmiID=(RmiID)4071;
						summary.rmiName=RmiName_RollingNoticeNotify;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						BeforeRmiInvocation.Invoke(summary);
					}
					long beginTime=PreciseCurrentTime.GetTimeMs();
					bool ret = RollingNoticeNotify(remote, rmiContext, param1, param2);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning(RmiName_RollingNoticeNotify);
					}
					if(enableStubProfiling)
					{
						AfterRmiSummary summary=new AfterRmiSummary();
						summary.rmiID=(RmiID)4071;
						summary.rmiName=RmiName_RollingNoticeNotify;
						summary.hostID=remote;
						summary.hostTag=hostTag;
						summary.elapsedTime=PreciseCurrentTime.GetTimeMs()-beginTime;
						AfterRmiInvocation.Invoke(summary);
					}
				}
				break;
			
                // Any ID outside 4001 to 4071 lands here. The offset is restored to its value
                // before the RmiID read, so the message is left unconsumed.
                default:
                    message.ReadOffset = streamStartIndex;
                    return false;
            }
            // Reached only after a matched case has run. The handler's own result does not change
            // this value.
            return true;
		}
	}
}
