// Stand-in for the ProudNet server side (namespace Nettention.Proud), kept small: it accepts
// NetClients on the address it is given, checks the protocol version at join and hands out
// HostIDs, runs calls addressed to HostID_Server through its attached stubs, relays calls to
// clients and P2P groups, keeps a dropped client's HostID for a while when it asked for
// connection recovery, and sends through attached proxies. Work happens in FrameMove.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	public class NetServer : RmiHost, IDisposable
	{
		class Remote
		{
			public HostID id;
			public Link link;
			public bool recovery;
			public long offlineSince = -1;
		}

		readonly System.Guid m_version;
		TcpListener m_listener;
		readonly ConcurrentQueue<TcpClient> m_accepted = new ConcurrentQueue<TcpClient>();
		readonly List<Link> m_unjoined = new List<Link>();
		readonly Dictionary<HostID, Remote> m_remotes = new Dictionary<HostID, Remote>();
		readonly Dictionary<HostID, List<HostID>> m_groups = new Dictionary<HostID, List<HostID>>();
		int m_nextHostID = 1000;

		/// <summary>How long a dropped client that asked for recovery keeps its HostID.</summary>
		public long RecoveryTimeoutMs = 10000;
		public ErrorDelegate ErrorHandler;
		/// <summary>A new client has joined (not one recovering its HostID).</summary>
		public event Action<HostID> ClientJoined;
		/// <summary>A client has left for good (left, dropped, or its recovery timed out).</summary>
		public event Action<HostID> ClientLeft;

		public NetServer(System.Guid protocolVersion)
		{
			m_version = protocolVersion;
		}

		/// <summary>The port listened on; Start with port 0 picks a free one.</summary>
		public int Port { get; private set; }

		public void Start(IPAddress address, int port)
		{
			m_listener = new TcpListener(address, port);
			// a TIME_WAIT left on the port by a closed connection does not keep it from listening
			m_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			TcpListener listener = m_listener;
			Thread accept = new Thread(() =>
			{
				try
				{
					while (true)
						m_accepted.Enqueue(listener.AcceptTcpClient());
				}
				catch (Exception) { }
			});
			accept.IsBackground = true;
			accept.Start();
		}

		public void Stop()
		{
			if (m_listener != null) m_listener.Stop();
			m_listener = null;
			foreach (Remote r in m_remotes.Values)
				if (r.link != null) r.link.Close();
			foreach (Link l in m_unjoined) l.Close();
			m_remotes.Clear();
			m_unjoined.Clear();
			m_groups.Clear();
		}

		public void Dispose() { Stop(); }

		/// <summary>Makes a group; every member is told of every member, itself included.</summary>
		public HostID CreateP2PGroup(params HostID[] members)
		{
			HostID group = (HostID)m_nextHostID++;
			List<HostID> list = new List<HostID>(members);
			m_groups[group] = list;
			foreach (HostID to in list)
				foreach (HostID member in list)
					SendTo(to, FrameKind.MemberJoin, Frame.Build(w => { w.Write((int)member); w.Write((int)group); w.Write(list.Count); }));
			return group;
		}

		public void FrameMove()
		{
			TcpClient tcp;
			while (m_accepted.TryDequeue(out tcp))
				m_unjoined.Add(new Link(tcp));

			foreach (Link link in m_unjoined.ToArray())
			{
				bool closed = link.Closed;
				byte[] frame;
				if (link.TryTake(out frame))
				{
					m_unjoined.Remove(link);
					if ((FrameKind)frame[0] == FrameKind.Join)
						Join(link, frame);
					else
						link.Close();
				}
				else if (closed)
					m_unjoined.Remove(link);
			}

			long now = PreciseCurrentTime.GetTimeMs();
			foreach (Remote remote in new List<Remote>(m_remotes.Values))
			{
				Link link = remote.link;
				if (link == null)
				{
					if (now - remote.offlineSince > RecoveryTimeoutMs)
						RemoveRemote(remote.id);
					continue;
				}
				bool closed = link.Closed;
				byte[] frame;
				while (remote.link == link && m_remotes.ContainsKey(remote.id) && link.TryTake(out frame))
					Handle(remote, frame);
				if (closed && remote.link == link && m_remotes.ContainsKey(remote.id))
				{
					if (remote.recovery)
					{
						remote.link = null;
						remote.offlineSince = now;
						foreach (HostID peer in PeersOf(remote.id))
							SendTo(peer, FrameKind.PeerOffline, Frame.Build(w => w.Write((int)remote.id)));
					}
					else
						RemoveRemote(remote.id);
				}
			}
		}

		void Join(Link link, byte[] frame)
		{
			BinaryReader r = Frame.Reader(frame);
			System.Guid version = new System.Guid(r.ReadBytes(16));
			HostID wanted = (HostID)r.ReadInt32();
			bool recovery = r.ReadBoolean();
			ErrorType err = ErrorType.Ok;
			Remote remote = null;
			if (version != m_version)
				err = ErrorType.ProtocolVersionMismatch;
			else if (wanted != HostID.HostID_None)
			{
				// A recovering client gets its HostID back only while the server still holds it offline.
				if (m_remotes.TryGetValue(wanted, out remote) && remote.link == null)
				{
					remote.link = link;
					remote.offlineSince = -1;
				}
				else
				{
					remote = null;
					err = ErrorType.DisconnectFromRemote;
				}
			}
			else
			{
				remote = new Remote { id = (HostID)m_nextHostID++, link = link, recovery = recovery };
				m_remotes[remote.id] = remote;
			}
			HostID given = remote != null ? remote.id : HostID.HostID_None;
			link.Send(FrameKind.JoinReply, Frame.Build(w => { w.Write((int)err); w.Write((int)given); }));
			if (remote == null)
			{
				link.Close();
				return;
			}
			if (wanted != HostID.HostID_None)
			{
				foreach (HostID peer in PeersOf(remote.id))
					SendTo(peer, FrameKind.PeerOnline, Frame.Build(w => w.Write((int)remote.id)));
			}
			else if (ClientJoined != null)
				ClientJoined(remote.id);
		}

		void RemoveRemote(HostID id)
		{
			Remote remote;
			if (!m_remotes.TryGetValue(id, out remote))
				return;
			m_remotes.Remove(id);
			if (remote.link != null) remote.link.Close();
			foreach (KeyValuePair<HostID, List<HostID>> g in new List<KeyValuePair<HostID, List<HostID>>>(m_groups))
			{
				if (!g.Value.Remove(id))
					continue;
				foreach (HostID to in g.Value)
					SendTo(to, FrameKind.MemberLeave, Frame.Build(w => { w.Write((int)id); w.Write((int)g.Key); w.Write(g.Value.Count); }));
				if (g.Value.Count == 0)
					m_groups.Remove(g.Key);
			}
			if (ClientLeft != null)
				ClientLeft(id);
		}

		IEnumerable<HostID> PeersOf(HostID id)
		{
			HashSet<HostID> peers = new HashSet<HostID>();
			foreach (List<HostID> members in m_groups.Values)
				if (members.Contains(id))
					foreach (HostID m in members)
						if (m != id) peers.Add(m);
			return peers;
		}

		/// <summary>Groups become their members; duplicates go once.</summary>
		HashSet<HostID> Expand(IEnumerable<HostID> targets)
		{
			HashSet<HostID> ret = new HashSet<HostID>();
			foreach (HostID t in targets)
			{
				List<HostID> members;
				if (m_groups.TryGetValue(t, out members))
					ret.UnionWith(members);
				else
					ret.Add(t);
			}
			return ret;
		}

		bool SendTo(HostID to, FrameKind kind, byte[] payload)
		{
			Remote remote;
			if (!m_remotes.TryGetValue(to, out remote) || remote.link == null)
				return false;
			return remote.link.Send(kind, payload);
		}

		bool SendRmi(HostID to, HostID from, bool relayed, EncryptMode enc, CompressMode comp, byte[] body)
		{
			return SendTo(to, FrameKind.Rmi, Frame.Build(w =>
			{
				w.Write((int)from);
				w.Write(relayed);
				w.Write((byte)enc);
				w.Write((byte)comp);
				w.Write(body.Length);
				w.Write(body);
			}));
		}

		void Handle(Remote from, byte[] frame)
		{
			BinaryReader r = Frame.Reader(frame);
			switch ((FrameKind)frame[0])
			{
				case FrameKind.Rmi:
					{
						r.ReadByte(); // reliability: every frame goes over the one TCP link
						EncryptMode enc = (EncryptMode)r.ReadByte();
						CompressMode comp = (CompressMode)r.ReadByte();
						int n = r.ReadInt32();
						HostID[] targets = new HostID[n];
						for (int i = 0; i < n; i++) targets[i] = (HostID)r.ReadInt32();
						byte[] body = r.ReadBytes(r.ReadInt32());
						// Each target other than the server gets the call relayed through this
						// server, marked as relayed, and the encrypt and compress modes travel
						// only as flags beside an untouched body. ProudNet itself sends peer calls
						// directly between clients where it can, and encrypts and compresses the
						// body as those modes ask.
						foreach (HostID to in Expand(targets))
						{
							if (to == HostID.HostID_Server)
								Dispatch(from.id, false, enc, comp, body, 0, body.Length);
							else
								SendRmi(to, from.id, true, enc, comp, body);
						}
					}
					break;
				case FrameKind.Ping:
					{
						r.ReadInt32();
						HostID target = (HostID)r.ReadInt32();
						byte[] same = new byte[frame.Length - 1];
						Buffer.BlockCopy(frame, 1, same, 0, same.Length);
						if (target == HostID.HostID_Server)
							from.link.Send(FrameKind.Pong, same);
						else
							SendTo(target, FrameKind.Ping, same);
					}
					break;
				case FrameKind.Pong:
					{
						HostID origin = (HostID)r.ReadInt32();
						byte[] same = new byte[frame.Length - 1];
						Buffer.BlockCopy(frame, 1, same, 0, same.Length);
						SendTo(origin, FrameKind.Pong, same);
					}
					break;
				case FrameKind.Leave:
					RemoveRemote(from.id);
					break;
				default:
					RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, "unknown frame " + frame[0] + " from " + from.id));
					break;
			}
		}

		internal override bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
		{
			byte[] body = msg.ToArray();
			bool all = true;
			foreach (HostID to in Expand(remotes))
				all &= SendRmi(to, HostID.HostID_Server, false, rmiContext.encryptMode, rmiContext.compressMode, body);
			return all;
		}

		internal override void RaiseError(ErrorInfo info)
		{
			if (ErrorHandler != null)
				ErrorHandler(info);
			else
				System.Diagnostics.Trace.WriteLine("[Proud server] " + info);
		}
	}
}
