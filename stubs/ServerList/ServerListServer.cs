// Stand-in for the game's HTTP servers that the client reads before login: the server list
// (GameConfigInfo and GameServerInfo), the player login record, the patch config, the login notice, the bundle
// checksum list and the bundles themselves. A small HttpListener on 127.0.0.1 serving the
// project's own files: www/ holds the server list, record and patch config, where "{host}" stands
// for this server's address; the bundles are the folders under the bundle folder named in its
// manifest (AssetBundleBuild/AssetBundleManifest), each sent as a zip of its files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ServerList
{
    public sealed class ServerListServer : IDisposable
    {
        public const string ManifestBundle = "AssetBundleBuild";
        public const string VersionDir = "1";

        readonly string m_Www;
        readonly string m_Bundles;
        readonly HttpListener m_Listener = new HttpListener();
        readonly Dictionary<string, byte[]> m_Zips = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        readonly List<string> m_Order = new List<string>();
        Thread m_Thread;

        public int Port { get; }
        public string Host => "http://127.0.0.1:" + Port + "/";
        /// <summary>Paths asked for, in order ("/serverlist/.../index.html", ...).</summary>
        public readonly List<string> Requests = new List<string>();

        public ServerListServer(string wwwFolder, string bundleFolder, int port)
        {
            m_Www = Path.GetFullPath(wwwFolder);
            m_Bundles = bundleFolder == null ? null : Path.GetFullPath(bundleFolder);
            Port = port;
            if (m_Bundles != null) PackBundles();
            m_Listener.Prefixes.Add(Host);
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "ServerList" };
            m_Thread.Start();
        }

        public void Dispose()
        {
            try { m_Listener.Stop(); m_Listener.Close(); } catch (Exception) { }
        }

        // the bundles the manifest names, and the manifest bundle itself
        void PackBundles()
        {
            var names = new List<string> { ManifestBundle };
            string manifest = Path.Combine(m_Bundles, ManifestBundle, "AssetBundleManifest");
            foreach (string raw in File.ReadAllLines(manifest))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                names.Add(line.Split('\t')[0]);
            }
            foreach (string name in names)
            {
                string dir = Path.Combine(m_Bundles, name);
                if (!Directory.Exists(dir)) throw new DirectoryNotFoundException("bundle folder missing: " + dir);
                m_Zips[name] = Zip(dir);
                m_Order.Add(name);
            }
        }

        static byte[] Zip(string dir)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    ZipArchiveEntry e = zip.CreateEntry(Path.GetRelativePath(dir, f).Replace('\\', '/'));
                    e.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using (Stream s = e.Open()) { byte[] b = File.ReadAllBytes(f); s.Write(b, 0, b.Length); }
                }
            }
            return ms.ToArray();
        }

        // the checksum in the client's own form: each hash byte as four hex digits
        public static string Md5(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in MD5.HashData(bytes)) sb.Append(b.ToString("x4"));
            return sb.ToString();
        }

        // one "bundle<TAB>md5<TAB>versionDir" line per bundle
        string ChecksumList()
        {
            var sb = new StringBuilder();
            foreach (string name in m_Order) sb.Append(name).Append('\t').Append(Md5(m_Zips[name])).Append('\t').Append(VersionDir).Append('\n');
            return sb.ToString();
        }

        void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_Listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception e) { Console.Error.WriteLine("ServerList: " + e.Message); }
                finally { try { ctx.Response.Close(); } catch (Exception) { } }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            lock (Requests) Requests.Add(path);
            byte[] body = Find(path);
            if (body == null)
            {
                ctx.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("not found");
            }
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        // serverlist/<game>/<version>/<channel>/index.html, record/get, patch/patch_config.txt, notice/notice.txt,
        // crypt/<platform>/BundleMD5Pack<n>.txt, Build/<platform>/<versionDir>/AssetBundleBuild/<bundle>
        byte[] Find(string path)
        {
            if (path.StartsWith("/serverlist/") && path.EndsWith("/index.html")) return Template("index.html");
            if (path == "/record/get") return Template("record.json");
            if (path == "/patch/patch_config.txt") return Template("patch_config.txt");
            if (path == "/notice/notice.txt") return Template("notice.txt");
            if (m_Bundles == null) return null;
            if (path.StartsWith("/crypt/") && path.EndsWith("/BundleMD5Pack1.txt")) return Encoding.UTF8.GetBytes(ChecksumList());
            if (path.StartsWith("/crypt/") && path.Contains("/BundleMD5Pack")) return Array.Empty<byte>();
            const string build = "/AssetBundleBuild/";
            int at = path.IndexOf(build, StringComparison.Ordinal);
            if (path.StartsWith("/Build/") && at >= 0)
            {
                byte[] zip;
                return m_Zips.TryGetValue(path.Substring(at + build.Length), out zip) ? zip : null;
            }
            return null;
        }

        /// <summary>The port of the SERVER address in the client's settings file (server_config.txt).</summary>
        public static int PortOf(string serverConfig)
        {
            foreach (string raw in File.ReadAllLines(serverConfig))
            {
                string line = raw.Trim();
                if (line.StartsWith("SERVER", StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                    return new Uri(line.Substring(line.IndexOf('=') + 1).Trim()).Port;
            }
            throw new InvalidDataException("no SERVER address in " + serverConfig);
        }

        byte[] Template(string file)
        {
            string f = Path.Combine(m_Www, file);
            if (!File.Exists(f)) return null;
            return Encoding.UTF8.GetBytes(File.ReadAllText(f).Replace("{host}", Host));
        }
    }
}
