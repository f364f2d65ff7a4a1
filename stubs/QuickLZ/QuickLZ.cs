// Stand-in for the QuickLZ compression library that JEventBuff.Compress/Decompress call.
// It keeps the called surface (compress(byte[], level), decompress(byte[])) and hands the work
// to .NET's Deflate: the output is not QuickLZ's format, but it round-trips.
using System;
using System.IO;
using System.IO.Compression;

public static class QuickLZ
{
    // Header: 1 format byte, then the original length (4 bytes, little-endian).
    const byte FormatDeflate = 1;
    const int HeaderSize = 5;

    public static byte[] compress(byte[] source, int level)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            ms.WriteByte(FormatDeflate);
            ms.Write(BitConverter.GetBytes(source.Length), 0, 4);
            CompressionLevel cl = level >= 3 ? CompressionLevel.Optimal : CompressionLevel.Fastest;
            using (DeflateStream ds = new DeflateStream(ms, cl, true))
            {
                ds.Write(source, 0, source.Length);
            }
            return ms.ToArray();
        }
    }

    public static byte[] decompress(byte[] source)
    {
        if (source == null || source.Length < HeaderSize || source[0] != FormatDeflate)
        {
            throw new InvalidDataException("not QuickLZ stand-in data");
        }
        int size = BitConverter.ToInt32(source, 1);
        if (size < 0)
        {
            throw new InvalidDataException("bad QuickLZ stand-in size");
        }
        byte[] result = new byte[size];
        using (MemoryStream ms = new MemoryStream(source, HeaderSize, source.Length - HeaderSize))
        using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Decompress))
        {
            int read = 0;
            while (read < size)
            {
                int n = ds.Read(result, read, size - read);
                if (n <= 0)
                {
                    throw new InvalidDataException("QuickLZ stand-in data is cut short");
                }
                read += n;
            }
        }
        return result;
    }
}
