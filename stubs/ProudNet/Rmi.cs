// Stand-in for the ProudNet client library (namespace Nettention.Proud): the RMI layer. RmiProxy
// sends a written Message through its host, RmiStub decodes one by RmiID, RmiContext says how a
// call is sent or how it arrived, and RmiHost is the part NetClient and NetServer share: the
// attached proxies and stubs, dispatch of received calls, and the checks stubs call.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Nettention.Proud
{
	public class RmiContext
	{
		public static readonly RmiContext ReliableSend = new RmiContext(MessagePriority.High, MessageReliability.Reliable, EncryptMode.NotEncrypt);
		public static readonly RmiContext UnreliableSend = new RmiContext(MessagePriority.High, MessageReliability.Unreliable, EncryptMode.NotEncrypt);
		public static readonly RmiContext SecureReliableSend = new RmiContext(MessagePriority.High, MessageReliability.Reliable, EncryptMode.Secure);

		public MessagePriority priority = MessagePriority.High;
		public MessageReliability reliability = MessageReliability.Reliable;
		public EncryptMode encryptMode = EncryptMode.NotEncrypt;
		public CompressMode compressMode = CompressMode.NoCompression;
		/// <summary>Kept as set; every peer message passes through the server here.</summary>
		public double forceRelayThresholdRatio;

		// Filled in on the receiving side.
		public HostID sentFrom = HostID.HostID_None;
		public bool relayed;
		public object hostTag;

		public RmiContext() { }

		public RmiContext(MessagePriority priority, MessageReliability reliability, EncryptMode encryptMode)
		{
			this.priority = priority;
			this.reliability = reliability;
			this.encryptMode = encryptMode;
		}
	}

	public class ReceivedMessage
	{
		public HostID RemoteHostID;
		public bool IsRelayed;
		public EncryptMode EncryptMode;
		public CompressMode CompressMode;
		public Message ReadOnlyMessage;
	}

	public abstract class RmiProxy
	{
		public RmiHost core;

		public abstract RmiID[] GetRmiIDList();

		protected bool RmiSend(HostID[] remotes, RmiContext rmiContext, Message msg, string rmiName, RmiID rmiID)
		{
			if (core == null || remotes == null || msg == null)
				return false;
			return core.Send(remotes, rmiContext ?? RmiContext.ReliableSend, msg);
		}
	}

	public abstract class RmiStub
	{
		public delegate void AfterRmiInvocationDelegate(AfterRmiSummary summary);
		public delegate void BeforeRmiInvocationDelegate(BeforeRmiSummary summary);

		public RmiHost core;
		public bool enableNotifyCallFromStub;
		public bool enableStubProfiling;

		public abstract RmiID[] GetRmiIDList { get; }

		/// <summary>True when the message's RmiID is one of this stub's; false leaves ReadOffset as it was.</summary>
		public abstract bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag);

		public void ShowUnknownHostIDWarning(HostID remote)
		{
			Trace.WriteLine("[Proud] message from unknown host " + remote);
		}

		public void NotifyCallFromStub(RmiID rmiID, string rmiName, string args)
		{
			Trace.WriteLine("[Proud] " + rmiName + "(" + (ushort)rmiID + ") " + args);
		}
	}

	/// <summary>What proxies and stubs reach through their core: NetClient or NetServer.</summary>
	public abstract class RmiHost
	{
		readonly List<RmiStub> m_stubs = new List<RmiStub>();
		readonly List<RmiProxy> m_proxies = new List<RmiProxy>();

		public void AttachProxy(RmiProxy proxy)
		{
			proxy.core = this;
			m_proxies.Add(proxy);
		}

		public void AttachStub(RmiStub stub)
		{
			stub.core = this;
			m_stubs.Add(stub);
		}

		public bool IsSimplePacketMode() { return false; }

		/// <summary>Called by a stub after reading its arguments: bytes left over mean the sender wrote another layout.</summary>
		public void PostCheckReadMessage(Message msg, string rmiName)
		{
			if (msg.ReadOffset != msg.Length)
				RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, rmiName + ": " + (msg.Length - msg.ReadOffset) + " bytes not read"));
		}

		public void ShowNotImplementedRmiWarning(string rmiName)
		{
			Trace.WriteLine("[Proud] RMI " + rmiName + " is not implemented by its handler");
		}

		internal abstract bool Send(HostID[] remotes, RmiContext rmiContext, Message msg);
		internal abstract void RaiseError(ErrorInfo info);

		/// <summary>Offers a received call to each stub in attach order; reports one nobody takes.</summary>
		internal void Dispatch(HostID from, bool relayed, EncryptMode encrypt, CompressMode compress, byte[] data, int offset, int count)
		{
			ReceivedMessage pa = new ReceivedMessage();
			pa.RemoteHostID = from;
			pa.IsRelayed = relayed;
			pa.EncryptMode = encrypt;
			pa.CompressMode = compress;
			pa.ReadOnlyMessage = new Message(data, offset, count);
			foreach (RmiStub stub in m_stubs.ToArray())
			{
				pa.ReadOnlyMessage.ReadOffset = 0;
				if (stub.ProcessReceivedMessage(pa, null))
					return;
			}
			pa.ReadOnlyMessage.ReadOffset = 0;
			RmiID id;
			pa.ReadOnlyMessage.Read(out id);
			RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, "no stub handles RMI " + (ushort)id + " from " + from));
		}
	}
}
