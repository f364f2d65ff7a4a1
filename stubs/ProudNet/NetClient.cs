// Stand-in for the ProudNet client library (namespace Nettention.Proud): NetClient, one TCP link
// to a server (NetServer here) at the address the caller gives. Connect joins in the background;
// everything the caller sees (join result, received RMIs, P2P group changes, offline/online,
// errors) is handed out inside FrameMove, on the caller's thread. Calls to peers are relayed by
// the server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Nettention.Proud
{
	public class NetClient : RmiHost, IDisposable
	{
		const long PingIntervalMs = 1000;
		const long RecoveryWindowMs = 10000;
		const long RecoveryRetryMs = 1000;

		public JoinServerCompleteDelegate JoinServerCompleteHandler;
		public LeaveServerDelegate LeaveServerHandler;
		public P2PMemberJoinDelegate P2PMemberJoinHandler;
		public P2PMemberLeaveDelegate P2PMemberLeaveHandler;
		public RemoteOfflineDelegate P2PMemberOfflineHandler;
		public RemoteOnlineDelegate P2PMemberOnlineHandler;
		public RemoteOfflineDelegate ServerOfflineHandler;
		public RemoteOnlineDelegate ServerOnlineHandler;
		public ErrorDelegate ErrorHandler;

		NetConnectionParam m_param;
		Link m_link;
		HostID m_hostID = HostID.HostID_None;
		bool m_joined;
		bool m_connecting;
		int m_generation;
		readonly ConcurrentQueue<KeyValuePair<int, Link>> m_connectResults = new ConcurrentQueue<KeyValuePair<int, Link>>();

		bool m_recovering;
		long m_recoverDeadline;
		long m_nextRecoverTry;

		readonly Dictionary<HostID, List<HostID>> m_groups = new Dictionary<HostID, List<HostID>>();
		readonly Dictionary<HostID, int> m_pingMs = new Dictionary<HostID, int>();
		long m_nextPing;

		/// <summary>False when a connection is already up or being made, or the parameters name no server.</summary>
		public bool Connect(NetConnectionParam param)
		{
			if (m_link != null || m_connecting || m_recovering)
				return false;
			if (param == null || string.IsNullOrEmpty(param.serverIP))
				return false;
			m_param = param;
			m_hostID = HostID.HostID_None;
			m_joined = false;
			StartConnect();
			return true;
		}

		void StartConnect()
		{
			m_connecting = true;
			int generation = m_generation;
			string host = m_param.serverIP;
			int port = m_param.serverPort;
			byte[] join = Frame.Build(w =>
			{
				w.Write(m_param.protocolVersion.value.ToByteArray());
				w.Write((int)m_hostID);
				w.Write(m_param.enableAutoConnectionRecovery);
			});
			Task.Run(async () =>
			{
				Link link = null;
				TcpClient tcp = new TcpClient();
				try
				{
					await tcp.ConnectAsync(host, port);
					link = new Link(tcp);
					link.Send(FrameKind.Join, join);
				}
				catch (Exception)
				{
					tcp.Close();
					link = null;
				}
				m_connectResults.Enqueue(new KeyValuePair<int, Link>(generation, link));
			});
		}

		public void Disconnect(DisconnectArgs args)
		{
			m_generation++;
			if (m_link != null)
			{
				byte[] comment = args != null ? args.comment.ToArray() : new byte[0];
				m_link.Send(FrameKind.Leave, Frame.Build(w => { w.Write(comment.Length); w.Write(comment); }));
				m_link.Close();
			}
			Reset();
		}

		public void Dispose()
		{
			Disconnect(new DisconnectArgs());
		}

		void Reset()
		{
			m_link = null;
			m_joined = false;
			m_connecting = false;
			m_recovering = false;
			m_hostID = HostID.HostID_None;
			m_groups.Clear();
			m_pingMs.Clear();
		}

		public HostID GetLocalHostID() { return m_hostID; }

		/// <summary>Null unless the host shares a P2P group with this client.</summary>
		public NetPeerInfo GetPeerInfo(HostID peer)
		{
			if (peer == m_hostID)
				return null;
			foreach (List<HostID> members in m_groups.Values)
			{
				if (members.Contains(peer))
				{
					NetPeerInfo info = new NetPeerInfo();
					info.hostID = peer;
					// This stub reports every peer as relayed because all peer traffic goes
					// through the server here. ProudNet itself tries a direct UDP path to peers
					// and sets relayedP2P only when it falls back to relaying through the server.
					info.relayedP2P = true;
					return info;
				}
			}
			return null;
		}

		/// <summary>Last measured round trip to the server or a peer, -1 before the first answer.</summary>
		public int GetRecentReliablePingMs(HostID remote)
		{
			int ms;
			return m_pingMs.TryGetValue(remote, out ms) ? ms : -1;
		}

		public void FrameMove()
		{
			KeyValuePair<int, Link> result;
			while (m_connectResults.TryDequeue(out result))
			{
				if (result.Key != m_generation)
				{
					if (result.Value != null) result.Value.Close();
					continue;
				}
				m_connecting = false;
				if (result.Value != null)
					m_link = result.Value;
				else if (!m_recovering)
				{
					Reset();
					Raise(JoinServerCompleteHandler, new ErrorInfo(ErrorType.TCPConnectFailure, "cannot reach " + m_param.serverIP + ":" + m_param.serverPort));
				}
			}

			Link link = m_link;
			if (link != null)
			{
				bool closed = link.Closed;
				byte[] frame;
				while (link == m_link && link.TryTake(out frame))
					Handle(frame);
				if (closed && link == m_link)
					OnDropped();
			}

			long now = PreciseCurrentTime.GetTimeMs();
			if (m_recovering && !m_connecting && m_link == null && now >= m_nextRecoverTry)
			{
				if (now > m_recoverDeadline)
				{
					ErrorInfo info = new ErrorInfo(ErrorType.DisconnectFromRemote, "connection recovery failed");
					Reset();
					if (LeaveServerHandler != null) LeaveServerHandler(info);
				}
				else
				{
					m_nextRecoverTry = now + RecoveryRetryMs;
					StartConnect();
				}
			}

			if (m_joined && m_link != null && now >= m_nextPing)
			{
				m_nextPing = now + PingIntervalMs;
				SendPing(HostID.HostID_Server, now);
				foreach (List<HostID> members in m_groups.Values)
					foreach (HostID peer in members)
						if (peer != m_hostID)
							SendPing(peer, now);
			}
		}

		void SendPing(HostID target, long now)
		{
			m_link.Send(FrameKind.Ping, Frame.Build(w => { w.Write((int)m_hostID); w.Write((int)target); w.Write(now); }));
		}

		void OnDropped()
		{
			m_link = null;
			if (!m_joined)
			{
				if (m_recovering)
					return;
				Reset();
				Raise(JoinServerCompleteHandler, new ErrorInfo(ErrorType.DisconnectFromRemote, "server closed the connection before the join completed"));
				return;
			}
			m_joined = false;
			if (m_param.enableAutoConnectionRecovery)
			{
				m_recovering = true;
				long now = PreciseCurrentTime.GetTimeMs();
				m_recoverDeadline = now + RecoveryWindowMs;
				m_nextRecoverTry = now;
				if (ServerOfflineHandler != null)
					ServerOfflineHandler(new RemoteOfflineEventArgs { remoteHostID = HostID.HostID_Server });
				return;
			}
			Reset();
			if (LeaveServerHandler != null)
				LeaveServerHandler(new ErrorInfo(ErrorType.DisconnectFromRemote, "server closed the connection"));
		}

		void Raise(JoinServerCompleteDelegate handler, ErrorInfo info)
		{
			if (handler != null) handler(info, new ByteArray());
		}

		void Handle(byte[] frame)
		{
			BinaryReader r = Frame.Reader(frame);
			switch ((FrameKind)frame[0])
			{
				case FrameKind.JoinReply:
					{
						ErrorType err = (ErrorType)r.ReadInt32();
						HostID id = (HostID)r.ReadInt32();
						bool recovered = m_recovering;
						if (err != ErrorType.Ok)
						{
							m_link.Close();
							Reset();
							ErrorInfo fail = new ErrorInfo(err, "join refused");
							if (recovered) { if (LeaveServerHandler != null) LeaveServerHandler(fail); }
							else Raise(JoinServerCompleteHandler, fail);
							return;
						}
						m_hostID = id;
						m_joined = true;
						m_recovering = false;
						m_nextPing = 0;
						if (recovered)
						{
							if (ServerOnlineHandler != null)
								ServerOnlineHandler(new RemoteOnlineEventArgs { remoteHostID = HostID.HostID_Server });
						}
						else
							Raise(JoinServerCompleteHandler, new ErrorInfo());
					}
					break;
				case FrameKind.Rmi:
					{
						HostID from = (HostID)r.ReadInt32();
						bool relayed = r.ReadBoolean();
						EncryptMode enc = (EncryptMode)r.ReadByte();
						CompressMode comp = (CompressMode)r.ReadByte();
						int count = r.ReadInt32();
						Dispatch(from, relayed, enc, comp, frame, frame.Length - count, count);
					}
					break;
				case FrameKind.MemberJoin:
					{
						HostID member = (HostID)r.ReadInt32();
						HostID group = (HostID)r.ReadInt32();
						int count = r.ReadInt32();
						List<HostID> members;
						if (!m_groups.TryGetValue(group, out members))
							m_groups[group] = members = new List<HostID>();
						if (!members.Contains(member))
							members.Add(member);
						if (P2PMemberJoinHandler != null)
							P2PMemberJoinHandler(member, group, count, new ByteArray());
					}
					break;
				case FrameKind.MemberLeave:
					{
						HostID member = (HostID)r.ReadInt32();
						HostID group = (HostID)r.ReadInt32();
						int count = r.ReadInt32();
						List<HostID> members;
						if (m_groups.TryGetValue(group, out members))
						{
							members.Remove(member);
							if (members.Count == 0) m_groups.Remove(group);
						}
						m_pingMs.Remove(member);
						if (P2PMemberLeaveHandler != null)
							P2PMemberLeaveHandler(member, group, count);
					}
					break;
				case FrameKind.PeerOffline:
					if (P2PMemberOfflineHandler != null)
						P2PMemberOfflineHandler(new RemoteOfflineEventArgs { remoteHostID = (HostID)r.ReadInt32() });
					break;
				case FrameKind.PeerOnline:
					if (P2PMemberOnlineHandler != null)
						P2PMemberOnlineHandler(new RemoteOnlineEventArgs { remoteHostID = (HostID)r.ReadInt32() });
					break;
				case FrameKind.Ping:
					// A peer measuring its round trip to us: send it back the way it came.
					m_link.Send(FrameKind.Pong, Frame.Build(w => w.Write(frame, 1, frame.Length - 1)));
					break;
				case FrameKind.Pong:
					{
						r.ReadInt32();
						HostID target = (HostID)r.ReadInt32();
						long stamp = r.ReadInt64();
						m_pingMs[target] = (int)(PreciseCurrentTime.GetTimeMs() - stamp);
					}
					break;
				default:
					RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, "unknown frame " + frame[0]));
					break;
			}
		}

		internal override bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
		{
			if (m_link == null || !m_joined)
				return false;
			byte[] body = msg.ToArray();
			byte[] payload = Frame.Build(w =>
			{
				// Reliability is written as a flag, but every RMI in this stub, unreliable ones
				// included, goes over the single TCP link. ProudNet sends unreliable traffic over
				// UDP where it has a UDP path.
				w.Write((byte)rmiContext.reliability);
				// Encrypt and compress modes are only written as flags, and the body goes out as
				// it is. This stub neither encrypts nor compresses, unlike ProudNet, which applies
				// the requested mode to the message.
				w.Write((byte)rmiContext.encryptMode);
				w.Write((byte)rmiContext.compressMode);
				w.Write(remotes.Length);
				foreach (HostID h in remotes) w.Write((int)h);
				w.Write(body.Length);
				w.Write(body);
			});
			return m_link.Send(FrameKind.Rmi, payload);
		}

		internal override void RaiseError(ErrorInfo info)
		{
			if (ErrorHandler != null)
				ErrorHandler(info);
			else
				System.Diagnostics.Trace.WriteLine("[Proud] " + info);
		}
	}
}
