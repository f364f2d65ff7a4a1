// Stand-in for the XNet server side (namespace XNet.Libs.Net), kept small: it accepts clients on
// the address it is given, answers pings, hands requests to OnRequest and sends back the reply
// paired to them, hands actions to OnAction and any other message to OnMessage. Through a
// ServerConnection it pushes notify batches and tasks. Work happens in Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Proto;
using XNet.Libs.Utility;

namespace XNet.Libs.Net
{
	public class ServerConnection
	{
		internal readonly MessageLink link;

		internal ServerConnection(MessageLink link) { this.link = link; }

		public bool IsConnect { get { return !link.Closed; } }

		public void Send(Message message) { link.Send(message); }
		public void NotifyBatch(int frame, IList<ISerializerable> notifies) { Send(Packets.NotifyBatch(frame, notifies)); }
		public void RunTask(ISerializerable task) { Send(Packets.Task(task)); }
		public void Close() { link.Close(); }
	}

	public class SocketServer : IDisposable
	{
		TcpListener m_listener;
		readonly ConcurrentQueue<TcpClient> m_accepted = new ConcurrentQueue<TcpClient>();
		readonly List<ServerConnection> m_connections = new List<ServerConnection>();

		public Action<ServerConnection> OnDisconnected;
		/// <summary>Answers one request; the reply goes back under the request's number.</summary>
		public Func<ServerConnection, ISerializerable, ISerializerable> OnRequest;
		public Action<ServerConnection, ISerializerable, float> OnAction;
		public Action<ServerConnection, Message> OnMessage;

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
			foreach (ServerConnection c in m_connections) c.Close();
			m_connections.Clear();
		}

		public void Dispose() { Stop(); }

		public void Update()
		{
			TcpClient tcp;
			while (m_accepted.TryDequeue(out tcp))
			{
				ServerConnection c = new ServerConnection(new MessageLink(tcp));
				m_connections.Add(c);
			}
			foreach (ServerConnection c in m_connections.ToArray())
			{
				bool closed = c.link.Closed;
				Message message;
				while (c.link.TryTake(out message))
					Receive(c, message);
				if (closed)
				{
					m_connections.Remove(c);
					if (OnDisconnected != null) OnDisconnected(c);
				}
			}
		}

		void Receive(ServerConnection c, Message message)
		{
			switch (message.Class)
			{
				case MessageClass.Ping:
					c.Send(message);
					break;
				case MessageClass.Request:
					{
						int id;
						ISerializerable request = Packets.ReadCall(message, out id);
						ISerializerable reply = request != null && OnRequest != null ? OnRequest(c, request) : null;
						if (reply != null)
							c.Send(Packets.Reply(id, reply));
						else
							Debuger.LogError("request " + message.Flag + " not answered");
					}
					break;
				case MessageClass.Action:
					{
						float time;
						ISerializerable action = Packets.ReadAction(message, out time);
						if (action != null && OnAction != null) OnAction(c, action, time);
					}
					break;
				default:
					if (OnMessage != null) OnMessage(c, message);
					break;
			}
		}
	}
}
