// The team group's stand-ins in the host: for each served server, the Lenus match server at its
// shifted B[1] with a battle server of its own (on a free port; the match hands its address to the
// players). Both run on one thread of their own, as the match server asks.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Host
{
    public static class Team
    {
        public static IDisposable Start(GameServer.Accounts accounts)
        {
            var battle = new BattleServer.Server();
            battle.Start(IPAddress.Loopback, 0);
            var matches = new List<MatchServer.Server>();
            foreach (var s in Run.Servers())
                if (s.B.Length > 1)
                {
                    var m = new MatchServer.Server(accounts, battle);
                    m.Start(IPAddress.Loopback, int.Parse(s.B[1].Substring(s.B[1].LastIndexOf(':') + 1)));
                    matches.Add(m);
                }
            var stop = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                while (!stop.Wait(20))
                {
                    battle.Update();
                    foreach (var m in matches) m.Update();
                }
                foreach (var m in matches) m.Dispose();
                battle.Dispose();
            }) { IsBackground = true, Name = "team servers" };
            thread.Start();
            return new Stopper(() => { stop.Set(); thread.Join(2000); });
        }

        sealed class Stopper : IDisposable
        {
            readonly Action stop;
            public Stopper(Action stop) { this.stop = stop; }
            public void Dispose() { stop(); }
        }
    }
}
