using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using JEvtSys;

namespace Tests.Host
{
    /// <summary>
    /// The game server stand-in run alone (its own process) on a free port, its store in a fresh run
    /// folder seeded with the given accounts.json text, asked in the frames JNetClient.Send writes;
    /// what it stores is read back from the file it saves after each request. The run folder goes
    /// when it is done.
    /// </summary>
    public sealed class GameServerAlone : IDisposable
    {
        readonly string run;
        readonly int port;
        readonly Process server;

        public GameServerAlone(string name, string store)
        {
            run = HostProcess.NewRun(name);
            port = HostProcess.FreePort();
            string file = Path.Combine(run, "GameServer", "accounts.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, store);

            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), "--port", port.ToString(), "--run", run })
                psi.ArgumentList.Add(a);
            server = Process.Start(psi);
            server.StandardOutput.ReadLine();   // "GameServer at ..." once it listens
        }

        public void Dispose()
        {
            server.StandardInput.WriteLine();
            if (!server.WaitForExit(5000)) server.Kill();
            Directory.Delete(run, true);
        }

        /// <summary>One request as JNetClient.Send frames it; the reply's error and body.</summary>
        public (JError error, JEventBuff body) Ask(long uid, short auth, EEventID id, Action<JEventBuff> write = null)
        {
            var body = new JEventBuff();
            write?.Invoke(body);
            var head = new JEventBuff();
            head.Put((short)(int)id).Put(1).Put((short)0).Put(uid).Put((UtilSys.JShort)auth).Put(body);
            byte[] enc = UtilSys.JUtil.EncryptData(head.m_listBuff.ToArray());
            using var client = new TcpClient("127.0.0.1", port);
            NetworkStream s = client.GetStream();
            s.Write(BitConverter.GetBytes((short)(enc.Length + 2)), 0, 2);
            s.Write(enc, 0, enc.Length);
            byte[] len = Read(s, 2);
            UtilSys.JUtil.DecryptData(Read(s, BitConverter.ToInt16(len, 0) - 2), out byte[] plain);
            short replyId = 0, error = 0;
            var done = new Dictionary<short, byte>();
            var reply = new JEventBuff();
            new JEventBuff(plain).Get(ref replyId).Get(ref error).Get(ref done).Get(ref reply);
            if (reply.m_bIsCompress) reply.Decompress();
            return ((JError)error, reply);
        }

        static byte[] Read(Stream s, int n)
        {
            var buf = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0) throw new IOException("closed");
                got += r;
            }
            return buf;
        }

        /// <summary>The account as the store holds it now.</summary>
        public JsonNode Stored(long uid)
        {
            foreach (JsonNode a in JsonNode.Parse(File.ReadAllText(Path.Combine(run, "GameServer", "accounts.json")))["All"].AsArray())
                if ((long)a["UID"] == uid) return a;
            return null;
        }

        public long Money(long uid, string kind) => Stored(uid)["Money"][kind] == null ? 0 : (long)Stored(uid)["Money"][kind];
        public long Count(long uid, int item) => Stored(uid)["Bag"][item.ToString()] == null ? 0 : (long)Stored(uid)["Bag"][item.ToString()];
    }
}
