// Stand-in for the XNet library (namespace XNet.Libs.Net): the TCP framing under USocketClient
// and SocketServer. A frame is an Int32 length, then the class byte, the Int32 flag and the
// content. A reader thread queues whole messages for the owner's Update.
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace XNet.Libs.Net
{
	internal sealed class MessageLink
	{
		readonly TcpClient m_tcp;
		readonly NetworkStream m_stream;
		readonly object m_sendLock = new object();
		readonly ConcurrentQueue<Message> m_inbox = new ConcurrentQueue<Message>();
		volatile bool m_closed;
		int m_sent;
		int m_received;

		public MessageLink(TcpClient tcp)
		{
			m_tcp = tcp;
			m_tcp.NoDelay = true;
			m_stream = tcp.GetStream();
			Thread reader = new Thread(ReadLoop);
			reader.IsBackground = true;
			reader.Start();
		}

		public bool Closed { get { return m_closed; } }
		public int SentBytes { get { return m_sent; } }
		public int ReceivedBytes { get { return m_received; } }

		public bool TryTake(out Message message) { return m_inbox.TryDequeue(out message); }

		public bool Send(Message message)
		{
			if (m_closed) return false;
			byte[] content = message.Content ?? new byte[0];
			byte[] frame = new byte[9 + content.Length];
			BitConverter.GetBytes(5 + content.Length).CopyTo(frame, 0);
			frame[4] = (byte)message.Class;
			BitConverter.GetBytes(message.Flag).CopyTo(frame, 5);
			Buffer.BlockCopy(content, 0, frame, 9, content.Length);
			try
			{
				lock (m_sendLock) m_stream.Write(frame, 0, frame.Length);
				Interlocked.Add(ref m_sent, frame.Length);
				return true;
			}
			catch (Exception)
			{
				Close();
				return false;
			}
		}

		public void Close()
		{
			m_closed = true;
			try { m_tcp.Close(); } catch (Exception) { }
		}

		void ReadLoop()
		{
			byte[] head = new byte[4];
			try
			{
				while (!m_closed)
				{
					if (!ReadFull(head, 4)) break;
					int len = BitConverter.ToInt32(head, 0);
					if (len < 5) break;
					byte[] body = new byte[len];
					if (!ReadFull(body, len)) break;
					Interlocked.Add(ref m_received, 4 + len);
					byte[] content = new byte[len - 5];
					Buffer.BlockCopy(body, 5, content, 0, content.Length);
					m_inbox.Enqueue(new Message { Class = (MessageClass)body[0], Flag = BitConverter.ToInt32(body, 1), Size = content.Length, Content = content });
				}
			}
			catch (Exception) { }
			m_closed = true;
			try { m_tcp.Close(); } catch (Exception) { }
		}

		bool ReadFull(byte[] buf, int count)
		{
			int got = 0;
			while (got < count)
			{
				int n = m_stream.Read(buf, got, count - got);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}
	}
}
