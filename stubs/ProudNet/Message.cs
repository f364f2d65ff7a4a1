// Stand-in for the ProudNet client library (namespace Nettention.Proud): Message, the byte buffer
// an RMI is written into and read back from, and Marshaler, the typed writers and readers the
// generated proxies and stubs call. Little-endian; strings are UTF-8 behind a scalar length.
using System;
using System.Text;

namespace Nettention.Proud
{
	public class Message
	{
		byte[] m_data;
		int m_length;

		public Message() { m_data = new byte[64]; }

		internal Message(byte[] data, int offset, int count)
		{
			m_data = new byte[Math.Max(count, 1)];
			Buffer.BlockCopy(data, offset, m_data, 0, count);
			m_length = count;
		}

		/// <summary>Where the next Read starts; stubs save and restore it.</summary>
		public int ReadOffset { get; set; }
		public bool SimplePacketMode { get; set; }
		public int Length { get { return m_length; } }

		internal byte[] ToArray()
		{
			byte[] ret = new byte[m_length];
			Buffer.BlockCopy(m_data, 0, ret, 0, m_length);
			return ret;
		}

		void Put(byte[] src, int offset, int count)
		{
			if (m_length + count > m_data.Length)
				Array.Resize(ref m_data, Math.Max(m_data.Length * 2, m_length + count));
			Buffer.BlockCopy(src, offset, m_data, m_length, count);
			m_length += count;
		}

		bool Take(int count, out int at)
		{
			at = ReadOffset;
			if (count < 0 || ReadOffset + count > m_length)
				return false;
			ReadOffset += count;
			return true;
		}

		public void Write(byte[] data) { Put(data, 0, data.Length); }
		public void Write(bool v) { Write((byte)(v ? 1 : 0)); }
		public void Write(byte v) { if (m_length + 1 > m_data.Length) Array.Resize(ref m_data, m_data.Length * 2 + 1); m_data[m_length++] = v; }
		public void Write(sbyte v) { Write((byte)v); }
		public void Write(short v) { Write(BitConverter.GetBytes(v)); }
		public void Write(ushort v) { Write(BitConverter.GetBytes(v)); }
		public void Write(int v) { Write(BitConverter.GetBytes(v)); }
		public void Write(uint v) { Write(BitConverter.GetBytes(v)); }
		public void Write(long v) { Write(BitConverter.GetBytes(v)); }
		public void Write(ulong v) { Write(BitConverter.GetBytes(v)); }
		public void Write(float v) { Write(BitConverter.GetBytes(v)); }
		public void Write(double v) { Write(BitConverter.GetBytes(v)); }
		public void Write(RmiID v) { Write((ushort)v); }
		public void Write(HostID v) { Write((int)v); }
		public void Write(string v)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(v ?? string.Empty);
			WriteScalar(bytes.Length);
			Write(bytes);
		}

		/// <summary>A count in 7-bit groups, low group first; small counts take one byte.</summary>
		public void WriteScalar(long v)
		{
			ulong u = (ulong)v;
			while (u >= 0x80)
			{
				Write((byte)(u | 0x80));
				u >>= 7;
			}
			Write((byte)u);
		}

		public bool ReadScalar(ref int v)
		{
			long l = 0;
			if (!ReadScalar(ref l)) return false;
			v = (int)l;
			return true;
		}

		public bool ReadScalar(ref long v)
		{
			int start = ReadOffset;
			ulong u = 0;
			for (int shift = 0; shift < 64; shift += 7)
			{
				byte b;
				if (!Read(out b)) { ReadOffset = start; return false; }
				u |= (ulong)(b & 0x7f) << shift;
				if ((b & 0x80) == 0) { v = (long)u; return true; }
			}
			ReadOffset = start;
			return false;
		}

		public bool Read(out byte[] data, int count)
		{
			int at;
			if (!Take(count, out at)) { data = null; return false; }
			data = new byte[count];
			Buffer.BlockCopy(m_data, at, data, 0, count);
			return true;
		}

		public bool Read(out byte v) { int at; v = 0; if (!Take(1, out at)) return false; v = m_data[at]; return true; }
		public bool Read(out bool v) { byte b; bool ok = Read(out b); v = b != 0; return ok; }
		public bool Read(out sbyte v) { byte b; bool ok = Read(out b); v = (sbyte)b; return ok; }
		public bool Read(out short v) { int at; v = 0; if (!Take(2, out at)) return false; v = BitConverter.ToInt16(m_data, at); return true; }
		public bool Read(out ushort v) { int at; v = 0; if (!Take(2, out at)) return false; v = BitConverter.ToUInt16(m_data, at); return true; }
		public bool Read(out int v) { int at; v = 0; if (!Take(4, out at)) return false; v = BitConverter.ToInt32(m_data, at); return true; }
		public bool Read(out uint v) { int at; v = 0; if (!Take(4, out at)) return false; v = BitConverter.ToUInt32(m_data, at); return true; }
		public bool Read(out long v) { int at; v = 0; if (!Take(8, out at)) return false; v = BitConverter.ToInt64(m_data, at); return true; }
		public bool Read(out ulong v) { int at; v = 0; if (!Take(8, out at)) return false; v = BitConverter.ToUInt64(m_data, at); return true; }
		public bool Read(out float v) { int at; v = 0; if (!Take(4, out at)) return false; v = BitConverter.ToSingle(m_data, at); return true; }
		public bool Read(out double v) { int at; v = 0; if (!Take(8, out at)) return false; v = BitConverter.ToDouble(m_data, at); return true; }
		public bool Read(out RmiID v) { ushort u; bool ok = Read(out u); v = (RmiID)u; return ok; }
		public bool Read(out HostID v) { int i; bool ok = Read(out i); v = (HostID)i; return ok; }
		public bool Read(out string v)
		{
			int start = ReadOffset;
			int count = 0;
			byte[] bytes;
			v = string.Empty;
			if (!ReadScalar(ref count) || !Read(out bytes, count)) { ReadOffset = start; return false; }
			v = Encoding.UTF8.GetString(bytes);
			return true;
		}

		public override string ToString()
		{
			return "Message(" + m_length + " bytes, read " + ReadOffset + ")";
		}
	}

	/// <summary>Typed writers and readers for RMI arguments; JP2P.JMarshaler adds the game's own types.</summary>
	public class Marshaler
	{
		public static void Write(Message msg, bool v) { msg.Write(v); }
		public static void Write(Message msg, byte v) { msg.Write(v); }
		public static void Write(Message msg, sbyte v) { msg.Write(v); }
		public static void Write(Message msg, short v) { msg.Write(v); }
		public static void Write(Message msg, ushort v) { msg.Write(v); }
		public static void Write(Message msg, int v) { msg.Write(v); }
		public static void Write(Message msg, uint v) { msg.Write(v); }
		public static void Write(Message msg, long v) { msg.Write(v); }
		public static void Write(Message msg, ulong v) { msg.Write(v); }
		public static void Write(Message msg, float v) { msg.Write(v); }
		public static void Write(Message msg, double v) { msg.Write(v); }
		public static void Write(Message msg, string v) { msg.Write(v); }
		public static void Write(Message msg, HostID v) { msg.Write(v); }

		public static bool Read(Message msg, out bool v) { return msg.Read(out v); }
		public static bool Read(Message msg, out byte v) { return msg.Read(out v); }
		public static bool Read(Message msg, out sbyte v) { return msg.Read(out v); }
		public static bool Read(Message msg, out short v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ushort v) { return msg.Read(out v); }
		public static bool Read(Message msg, out int v) { return msg.Read(out v); }
		public static bool Read(Message msg, out uint v) { return msg.Read(out v); }
		public static bool Read(Message msg, out long v) { return msg.Read(out v); }
		public static bool Read(Message msg, out ulong v) { return msg.Read(out v); }
		public static bool Read(Message msg, out float v) { return msg.Read(out v); }
		public static bool Read(Message msg, out double v) { return msg.Read(out v); }
		public static bool Read(Message msg, out string v) { return msg.Read(out v); }
		public static bool Read(Message msg, out HostID v) { return msg.Read(out v); }
	}
}
