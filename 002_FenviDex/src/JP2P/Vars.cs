/*
 * Holds a protocol version Guid and Proud marshaling for event buffers, byte lists, int lists and
 * int-to-float dictionaries. Each Write puts a scalar count before the items, and the matching
 * Read takes them back in the same order, so every pair must change together. Event buffers also
 * put a compression flag before the count; a buffer with more than 100 entries is compressed
 * before it is written, and a read decompresses it when the flag is set.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
using JEvtSys;

namespace JP2P
{
	public class Vars 
	{
		//version
		public static System.Guid m_Version = new System.Guid( "{3AE33249-ECC6-4980-BC5D-7B0A999C0739}" ) ;
	}

public class JMarshaler : Marshaler
{
    public static void Read(Message msg, out JEventBuff buff)
    {
        bool bCompress = false;
        msg.Read(out bCompress);

        int Count = 0;
        msg.ReadScalar(ref Count);

        Byte[] bTemp;
        // Count is the length after compression, because Write compresses the buffer before it
        // writes the count.
        msg.Read(out bTemp, Count);

        buff = new JEventBuff(bTemp, bCompress);

        // Decompressing here gives callers the original bytes whether or not the sender compressed
        // them.
        if (buff.m_bIsCompress)
        {
            buff.Decompress();
        }
    }

    public static void Read(Message msg, out List<byte> value)
    {
        int Count = 0;
        msg.ReadScalar(ref Count);

        Byte[] bTemp;
        msg.Read(out bTemp, Count);
        value = new List<byte>(bTemp);
    }

    public static void Read(Message msg, out List<int> value)
    {
        value = new List<int>();

        int Count = 0;
        msg.ReadScalar(ref Count);
        for (int i = 0; i < Count; ++i)
        {
            int piItem = 0;
            msg.Read(out piItem);
            value.Add(piItem);
        }
    }

    public static void Read(Message msg, out Dictionary<int, float> value)
    {
        value = new Dictionary<int, float>();

        int Count = 0;
        msg.ReadScalar(ref Count);
        for (int i = 0; i < Count; ++i)
        {
            int key = 0;
            float valueItem = 0;

            // Key then value, matching the order of Write; a repeated key in the stream would
            // throw, because Add rejects duplicates.
            msg.Read(out key);
            msg.Read(out valueItem);

            value.Add(key, valueItem);
        }
    }

    public static void Write(Message msg, JEventBuff buff)
    {
        // Compressing first means the flag and count written next describe the data actually sent.
        if (buff.m_listBuff.Count > 100)
        {
            buff.Compress(false);
        }

        msg.Write(buff.m_bIsCompress);
        msg.WriteScalar(buff.m_listBuff.Count);
        msg.Write(buff.m_listBuff.ToArray());
    }

    public static void Write(Message msg, List<byte> value)
    {
        msg.WriteScalar(value.Count);
        msg.Write(value.ToArray());
    }

    public static void Write(Message msg, List<int> value)
    {
        int Count = value.Count;
        msg.WriteScalar(Count);
        foreach (int item in value)
        {
            msg.Write(item);
        }
    }

    public static void Write(Message msg, Dictionary<int, float> value)
    {
        int Count = value.Count;
        msg.WriteScalar(Count);
        foreach (var item in value)
        {
            msg.Write(item.Key);
            msg.Write(item.Value);
        }
    }
}
}
