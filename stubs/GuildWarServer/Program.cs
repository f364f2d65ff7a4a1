// The guild war server stand-in run alone: dotnet run --project stubs/GuildWarServer -- [--port N] [--run DIR]
// serves the guild war at port N (default 27013, the shipped list's first server's B[2]) for the
// accounts of the game server store DIR/GameServer/accounts.json (default run/, as it is at the
// start), until Enter or the end of input. The config rows come from the shipped bundles
// (002_FenviDex/Data/Bundles), read by the client's own ConfigMgr.
namespace GuildWarServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer.Program.Alone("GuildWarServer", args, 27013, "run", (file, port) =>
            {
                var server = new GuildWarServer(GameServer.Accounts.Load(file));
                server.Start(port);
                return server;
            });
        }
    }
}
