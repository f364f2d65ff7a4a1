// Stand-in for the ProudNet client library (namespace Nettention.Proud): the plain value types,
// enums and event argument classes its callers in 002 use. Written from those callers only.
using System;
using System.Diagnostics;

namespace Nettention.Proud
{
	/// <summary>Host of a connection: none, the server, a client or a P2P group.</summary>
	public enum HostID : int
	{
		HostID_None = 0,
		HostID_Server = 1,
	}

	/// <summary>Number of one remote call; the generated Common classes give the values.</summary>
	public enum RmiID : ushort
	{
		RmiID_None = 0,
	}

	public enum MessagePriority : byte
	{
		High,
	}

	public enum MessageReliability : byte
	{
		Reliable,
		Unreliable,
	}

	public enum EncryptMode : byte
	{
		NotEncrypt,
		Secure,
	}

	public enum CompressMode : byte
	{
		NoCompression,
	}

	public enum ErrorType : int
	{
		Ok = 0,
		ErrorType_Ok = Ok,
		TCPConnectFailure,
		ProtocolVersionMismatch,
		DisconnectFromRemote,
		DisconnectFromLocal,
		InvalidPacketFormat,
	}

	public class ErrorInfo
	{
		public ErrorType errorType = ErrorType.Ok;
		public ErrorType detailType = ErrorType.Ok;
		public HostID remote = HostID.HostID_None;
		public string comment = string.Empty;

		public ErrorInfo() { }

		public ErrorInfo(ErrorType type, string comment)
		{
			errorType = type;
			detailType = type;
			this.comment = comment ?? string.Empty;
		}

		public override string ToString()
		{
			return errorType + " / " + detailType + (comment.Length > 0 ? " : " + comment : string.Empty);
		}
	}

	/// <summary>A byte block handed to or from the library (join replies, disconnect comments).</summary>
	public class ByteArray
	{
		byte[] m_data;

		public ByteArray() { m_data = new byte[0]; }
		public ByteArray(byte[] data) { m_data = data ?? new byte[0]; }

		public int Count { get { return m_data.Length; } }
		public byte[] ToArray() { return (byte[])m_data.Clone(); }
	}

	/// <summary>The library's own Guid, used for the protocol version checked at join.</summary>
	public class Guid
	{
		public System.Guid value = System.Guid.Empty;

		public void Set(System.Guid src) { value = src; }

		public override string ToString() { return value.ToString(); }
	}

	public class NetConnectionParam
	{
		public Guid protocolVersion = new Guid();
		public string serverIP = string.Empty;
		public ushort serverPort;
		/// <summary>When the link drops, the client reconnects and keeps its HostID if the server still holds it.</summary>
		public bool enableAutoConnectionRecovery;
	}

	public class DisconnectArgs
	{
		public ByteArray comment = new ByteArray();

		public void SetComment(ByteArray c) { comment = c ?? new ByteArray(); }
	}

	public class NetPeerInfo
	{
		public HostID hostID;
		/// <summary>True when messages to this peer pass through the server.</summary>
		public bool relayedP2P;
	}

	public class RemoteOfflineEventArgs
	{
		public HostID remoteHostID;
	}

	public class RemoteOnlineEventArgs
	{
		public HostID remoteHostID;
	}

	public class BeforeRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
	}

	public class AfterRmiSummary
	{
		public RmiID rmiID;
		public string rmiName;
		public HostID hostID;
		public object hostTag;
		public long elapsedTime;
	}

	public static class PreciseCurrentTime
	{
		static readonly Stopwatch s_watch = Stopwatch.StartNew();

		/// <summary>Milliseconds from a steady clock, for measuring spans.</summary>
		public static long GetTimeMs() { return s_watch.ElapsedMilliseconds; }
	}

	public delegate void JoinServerCompleteDelegate(ErrorInfo info, ByteArray replyFromServer);
	public delegate void LeaveServerDelegate(ErrorInfo errorInfo);
	public delegate void P2PMemberJoinDelegate(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField);
	public delegate void P2PMemberLeaveDelegate(HostID memberHostID, HostID groupHostID, int memberCount);
	public delegate void RemoteOfflineDelegate(RemoteOfflineEventArgs args);
	public delegate void RemoteOnlineDelegate(RemoteOnlineEventArgs args);
	public delegate void ErrorDelegate(ErrorInfo errorInfo);
}
