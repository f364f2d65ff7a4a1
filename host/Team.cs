// The team group's stand-ins in the host: for each served server, the Lenus match server at its
// shifted B[1]; the rooms it opens are on the host's battle server (Run.Battle, started here on a
// free port when the test panel has not started it). Both are updated on the frame loop (Frame).
using System;
using System.Collections.Generic;
using System.Net;

namespace Host
{
    public static class Team
    {
        static readonly List<MatchServer.Server> matches = new List<MatchServer.Server>();

        public static void Start(GameServer.Accounts accounts)
        {
            if (Run.Battle == null)
            {
                Run.Battle = new BattleServer.Server();
                Run.Battle.Start(IPAddress.Loopback, 0);
            }
            foreach (var s in Run.Servers())
                if (s.B.Length > 1)
                {
                    var m = new MatchServer.Server(accounts, Run.Battle);
                    m.Start(IPAddress.Loopback, Run.PortOf(s.B[1]));
                    matches.Add(m);
                }
        }

        public static void Frame()
        {
            foreach (var m in matches) m.Update();
        }

        public static void Stop()
        {
            foreach (var m in matches) m.Dispose();
            matches.Clear();
        }
    }
}
