// The host's social stand-ins: for each served game server, the chat server at its shifted B[0] and
// the guild war server at its B[2], on the game servers' account store (they share this process).
using System;
using System.Collections.Generic;

namespace Host
{
    public static class Social
    {
        sealed class All : IDisposable
        {
            public readonly List<IDisposable> Servers = new List<IDisposable>();
            public void Dispose() { foreach (IDisposable s in Servers) s.Dispose(); }
        }

        public static IDisposable Start(List<GameServer.Server> gameServers)
        {
            var all = new All();
            if (gameServers.Count == 0) return all;
            GameServer.Accounts accounts = gameServers[0].Accounts;
            foreach (var s in Run.Servers())
            {
                if (s.B.Length > 0)
                {
                    var chat = ChatServer.ChatServer.On(accounts);
                    chat.Start(Run.PortOf(s.B[0]));
                    all.Servers.Add(chat);
                }
                if (s.B.Length > 2)
                {
                    var war = new GuildWarServer.GuildWarServer(accounts);
                    war.Start(Run.PortOf(s.B[2]));
                    all.Servers.Add(war);
                }
            }
            return all;
        }
    }
}
