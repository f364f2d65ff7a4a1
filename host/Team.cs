// The team group's stand-ins in the host: for each served server, the match server (Lenus, 3v3) at
// its shifted B[1], and one (PK) on a free port that the boss group's front at B[3] passes
// PKMatchClient's connections to (Boss.XNet); the rooms they open are on the host's battle server
// (Run.Battle, started here on a free port when the test panel has not started it). All are updated
// on the frame loop (Frame).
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
            var pk = new MatchServer.Server(accounts, Run.Battle);
            pk.Start(IPAddress.Loopback, 0);
            matches.Add(pk);
            Boss.XNet = pk.Port;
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
