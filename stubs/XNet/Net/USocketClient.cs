// Stand-in for the XNet library (namespace XNet.Libs.Net): USocketClient, one TCP link to the
// address the caller gives. Connect runs in the background; the connect result, received
// messages (to the handler registered for their class), ping answers and drops are all handed
// out in Update, on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using XNet.Libs.Utility;

namespace XNet.Libs.Net
{
	public class USocketClient
	{
		const long PingIntervalTicks = TimeSpan.TicksPerSecond;

		IPEndPoint m_remote;
		MessageLink m_link;
		bool m_connecting;
		int m_generation;
		readonly ConcurrentQueue<KeyValuePair<int, MessageLink>> m_connectResults = new ConcurrentQueue<KeyValuePair<int, MessageLink>>();
		readonly Dictionary<MessageClass, ServerMessageHandler> m_handlers = new Dictionary<MessageClass, ServerMessageHandler>();
		bool m_usePing = true;
		long m_nextPing;
		int m_sentBefore;
		int m_receivedBefore;

		public EventHandler<ConnectCommpletedArgs> OnConnectCompleted;
		public EventHandler OnDisconnectCompleted;
		public EventHandler<PingCompletedArgs> OnPingCompleted;

		public USocketClient(IPAddress address, int port)
		{
			m_remote = new IPEndPoint(address, port);
		}

		public bool IsConnect { get { return m_link != null && !m_link.Closed; } }

		/// <summary>Round trip of the last ping, in ticks.</summary>
		public long Delay { get; private set; }
		public int SentSize { get { return m_sentBefore + (m_link != null ? m_link.SentBytes : 0); } }
		public int ReceiveSize { get { return m_receivedBefore + (m_link != null ? m_link.ReceivedBytes : 0); } }

		/// <summary>Takes effect at the next Connect.</summary>
		public void ResetRemoteIP(IPAddress address, int port)
		{
			m_remote = new IPEndPoint(address, port);
		}

		public void RegisterHandler(MessageClass cls, ServerMessageHandler handler)
		{
			m_handlers[cls] = handler;
		}

		/// <summary>With ping on (the default), a ping goes out every second while connected.</summary>
		public void UsePing(bool use) { m_usePing = use; }

		public void Connect()
		{
			if (m_connecting || IsConnect)
				return;
			m_connecting = true;
			int generation = m_generation;
			IPEndPoint remote = m_remote;
			Task.Run(async () =>
			{
				MessageLink link = null;
				TcpClient tcp = new TcpClient(remote.AddressFamily);
				try
				{
					await tcp.ConnectAsync(remote.Address, remote.Port);
					link = new MessageLink(tcp);
				}
				catch (Exception e)
				{
					tcp.Close();
					Debuger.LogError("connect " + remote + " failed: " + e.Message);
				}
				m_connectResults.Enqueue(new KeyValuePair<int, MessageLink>(generation, link));
			});
		}

		public void Disconnect()
		{
			m_generation++;
			m_connecting = false;
			if (m_link != null)
			{
				m_link.Close();
				Dropped();
			}
		}

		public void SendMessage(Message message)
		{
			if (m_link != null)
				m_link.Send(message);
		}

		/// <summary>The answer comes to OnPingCompleted in a later Update.</summary>
		public void Ping()
		{
			SendMessage(Packets.Ping(DateTime.UtcNow.Ticks));
		}

		public void Update()
		{
			KeyValuePair<int, MessageLink> result;
			while (m_connectResults.TryDequeue(out result))
			{
				if (result.Key != m_generation)
				{
					if (result.Value != null) result.Value.Close();
					continue;
				}
				m_connecting = false;
				m_link = result.Value;
				m_nextPing = 0;
				if (OnConnectCompleted != null)
					OnConnectCompleted(this, new ConnectCommpletedArgs { Success = m_link != null });
			}

			MessageLink link = m_link;
			if (link != null)
			{
				bool closed = link.Closed;
				Message message;
				while (link == m_link && link.TryTake(out message))
					Receive(message);
				if (closed && link == m_link)
					Dropped();
			}

			if (m_usePing && IsConnect && DateTime.UtcNow.Ticks >= m_nextPing)
			{
				m_nextPing = DateTime.UtcNow.Ticks + PingIntervalTicks;
				Ping();
			}

			// A handler registered under several classes is updated once.
			foreach (ServerMessageHandler handler in new HashSet<ServerMessageHandler>(m_handlers.Values))
				handler.Update();
		}

		void Dropped()
		{
			m_sentBefore += m_link.SentBytes;
			m_receivedBefore += m_link.ReceivedBytes;
			m_link = null;
			OnDropped();
			if (OnDisconnectCompleted != null)
				OnDisconnectCompleted(this, EventArgs.Empty);
		}

		protected virtual void OnDropped() { }

		protected virtual void Receive(Message message)
		{
			if (message.Class == MessageClass.Ping)
			{
				Delay = DateTime.UtcNow.Ticks - BitConverter.ToInt64(message.Content, 0);
				if (OnPingCompleted != null)
					OnPingCompleted(this, new PingCompletedArgs { DelayMillisecond = (float)TimeSpan.FromTicks(Delay).TotalMilliseconds });
				return;
			}
			ServerMessageHandler handler;
			if (m_handlers.TryGetValue(message.Class, out handler))
				handler.Handle(message);
			else
				Debuger.DebugLog("no handler for " + message.Class + " flag " + message.Flag);
		}
	}
}
