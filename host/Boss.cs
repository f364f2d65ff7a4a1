// The boss group's stand-ins in the host: for each served server, the boss server (stubs/BossServer,
// Proud) behind its shifted B[3]. The client reads B[3] for two protocols: JP2PClient.Connect gives
// JBossClient Info.ServerType.BossRaid (the list's fourth "B" address), and JDRMatchClient.Connect
// gives its XNet match clients of the boss, team raid, PK and knight dungeon types (BossMatchClient,
// AdventureBossClient, PKMatchClient) the same ServerType.BossRaid. So B[3] is one shared port: a
// connection whose first frame is the Proud stand-in's join (stubs/ProudNet's Wire.cs: length 22,
// kind 1) is passed to the boss server, which listens on a free port; an XNet connection whose first
// message is the boss login (eBoss_Login_C2S: AdventureBossClient, BossMatchClient) to the boss
// adventure server (stubs/BossServer/AdventureServer.cs) on a free port; any other to the
// XNet server whose port is set in XNet (PKMatchClient's match server may set it; none: the adventure
// server).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Host
{
    public static class Boss
    {
        /// <summary>The port of the XNet server that takes B[3]'s other XNet connections (0: the adventure server's).</summary>
        public static int XNet;

        sealed class All : IDisposable
        {
            public readonly List<IDisposable> Servers = new List<IDisposable>();
            public readonly List<TcpListener> Fronts = new List<TcpListener>();
            public void Dispose()
            {
                foreach (TcpListener l in Fronts) l.Stop();
                foreach (IDisposable s in Servers) lock (s) s.Dispose();
            }
        }

        public static IDisposable Start(List<GameServer.Server> gameServers)
        {
            var all = new All();
            if (gameServers.Count == 0) return all;
            foreach (var s in Run.Servers())
            {
                if (s.B.Length <= 3) continue;
                var boss = new BossServer.BossServer(gameServers[0].Accounts);
                boss.Start(0);
                all.Servers.Add(boss);
                var front = new TcpListener(IPAddress.Loopback, Run.PortOf(s.B[3]));
                front.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                try { front.Start(); }
                catch (SocketException e)
                {
                    // another stand-in already listens at B[3]: this server's boss rooms are not reachable
                    Console.WriteLine("boss servers: " + s.B[3] + " is taken (" + e.Message + ")");
                    continue;
                }
                all.Fronts.Add(front);
                var adventure = new BossServer.AdventureServer(gameServers[0].Accounts);
                adventure.Battle = Run.Battle;
                adventure.Start(IPAddress.Loopback, 0);
                all.Servers.Add(adventure);
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            lock (adventure) adventure.Update();
                            Thread.Sleep(5);
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true, Name = "boss adventure server" }.Start();
                int proud = boss.Port;
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            TcpClient c = front.AcceptTcpClient();
                            new Thread(() => Pass(c, proud, adventure.Port)) { IsBackground = true }.Start();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true, Name = "boss front" }.Start();
            }
            return all;
        }

        /// <summary>Waits for the connection's first bytes (left in the socket), then relays it to the server they name.</summary>
        static void Pass(TcpClient c, int proud, int adventure)
        {
            try
            {
                var head = new byte[9];
                int n = 0;
                while (n < head.Length)
                {
                    if (!c.Client.Poll(30000000, SelectMode.SelectRead)) { c.Close(); return; }
                    n = c.Client.Receive(head, 0, head.Length, SocketFlags.Peek);
                    if (n == 0) { c.Close(); return; }
                    if (n < head.Length) Thread.Sleep(5);
                }
                bool join = BitConverter.ToInt32(head, 0) == 22 && head[4] == 1;
                var eventId = (JEvtSys.EEventID)BitConverter.ToInt32(head, 5);
                bool boss = eventId == JEvtSys.EEventID.eBoss_Login_C2S;
                int port = join ? proud : boss || XNet <= 0 ? adventure : XNet;
                if (port <= 0) { c.Close(); return; }
                var to = new TcpClient();
                to.Connect(IPAddress.Loopback, port);
                c.NoDelay = to.NoDelay = true;
                Action<TcpClient, TcpClient> pipe = (a, b) =>
                {
                    try { a.GetStream().CopyTo(b.GetStream()); }
                    catch (Exception) { }
                    a.Close();
                    b.Close();
                };
                new Thread(() => pipe(c, to)) { IsBackground = true }.Start();
                pipe(to, c);
            }
            catch (Exception) { c.Close(); }
        }
    }
}
