using System.IO;
using System.IO.Compression;

/// <summary>
/// The compression of patch files: each file of a patch travels gzip-compressed and is
/// unpacked once its md5 has been checked.
/// </summary>
public static class FileCompression
{
    /// <summary>Unpacks the gzip file src into dst; src and dst may be the same file.</summary>
    public static void Decompress(string src, string dst)
    {
        byte[] packed = File.ReadAllBytes(src);
        using (var input = new GZipStream(new MemoryStream(packed), CompressionMode.Decompress))
        using (var output = new MemoryStream())
        {
            input.CopyTo(output);
            File.WriteAllBytes(dst, output.ToArray());
        }
    }
}
