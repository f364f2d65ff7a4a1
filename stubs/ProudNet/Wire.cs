// Stand-in for the ProudNet client library (namespace Nettention.Proud): the TCP framing under
// NetClient and NetServer. Each frame is an Int32 length, a kind byte and the kind's payload.
// A reader thread per link queues whole frames; the owner takes them in its FrameMove.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Nettention.Proud
{
	internal enum FrameKind : byte
	{
		Join = 1,        // c->s: Guid version, HostID wanted (None for a new one)
		JoinReply = 2,   // s->c: ErrorType, HostID given
		Rmi = 3,         // c->s: reliability, encrypt, compress, count, HostIDs, message
		                 // s->c: from HostID, relayed, encrypt, compress, message
		MemberJoin = 4,  // s->c: member, group, count
		MemberLeave = 5, // s->c: member, group, count
		PeerOffline = 6, // s->c: HostID
		PeerOnline = 7,  // s->c: HostID
		Ping = 8,        // c->s->c: origin HostID, target HostID, stamp ms
		Pong = 9,        // same fields, going back to origin
		Leave = 10,      // c->s: comment
	}

	internal sealed class Link
	{
		readonly TcpClient m_tcp;
		readonly NetworkStream m_stream;
		readonly object m_sendLock = new object();
		readonly ConcurrentQueue<byte[]> m_inbox = new ConcurrentQueue<byte[]>();
		volatile bool m_closed;

		public Link(TcpClient tcp)
		{
			m_tcp = tcp;
			m_tcp.NoDelay = true;
			m_stream = tcp.GetStream();
			Thread reader = new Thread(ReadLoop);
			reader.IsBackground = true;
			reader.Start();
		}

		/// <summary>True once the socket is closed by either side; frames already queued can still be taken.</summary>
		public bool Closed { get { return m_closed; } }

		public bool TryTake(out byte[] frame) { return m_inbox.TryDequeue(out frame); }

		public bool Send(FrameKind kind, byte[] payload)
		{
			if (m_closed) return false;
			byte[] frame = new byte[5 + payload.Length];
			BitConverter.GetBytes(1 + payload.Length).CopyTo(frame, 0);
			frame[4] = (byte)kind;
			Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
			try
			{
				lock (m_sendLock) m_stream.Write(frame, 0, frame.Length);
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
					if (len < 1) break;
					byte[] frame = new byte[len];
					if (!ReadFull(frame, len)) break;
					m_inbox.Enqueue(frame);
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

	/// <summary>Builds and reads frame payloads with the same encoding as Message.</summary>
	internal static class Frame
	{
		public static byte[] Build(Action<BinaryWriter> write)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter w = new BinaryWriter(ms))
			{
				write(w);
				w.Flush();
				return ms.ToArray();
			}
		}

		public static BinaryReader Reader(byte[] frame)
		{
			return new BinaryReader(new MemoryStream(frame, 1, frame.Length - 1));
		}
	}
}
