// The boss server stand-in run alone: dotnet run --project stubs/BossServer -- [--port N] [--run DIR]
// serves the boss rooms (Proud) at port N (default 27014, the shipped list's first server's B[3]) for the
// accounts of the game server store DIR/GameServer/accounts.json (default run/, as it is at the
// start), until Enter or the end of input. The config rows come from the shipped bundles
// (002_FenviDex/Data/Bundles), read by the client's own ConfigMgr.
namespace BossServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer.Program.Alone("BossServer", args, 27014, "run", (file, port) =>
            {
                var server = new BossServer(GameServer.Accounts.Load(file));
                server.Start(port);
                return server;
            });
        }
    }
}
