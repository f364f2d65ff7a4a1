// The boss server stand-in run alone: dotnet run --project stubs/BossServer -- [--port N] [--run DIR]
// serves the boss rooms (Proud) at port N (default 27014, the shipped list's first server's B[3]) for the
// accounts of the game server store DIR/GameServer/accounts.json (default run/, as it is at the
// start), until Enter or the end of input. The config rows come from the shipped bundles
// (002_FenviDex/Data/Bundles), read by the client's own ConfigMgr.
using System;
using System.IO;
using JDRModel;

namespace BossServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 27014;
            string run = "run";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--run") run = args[++i];
            }
            string file = GameServer.Accounts.FileIn(run);
            JDRResourceManager.SetLoader(new GameServer.Program.ConfigFiles());
            var server = new BossServer(GameServer.Accounts.Load(file));
            server.Start(port);
            Console.WriteLine("BossServer at 127.0.0.1:" + port + ", accounts in " + Path.GetFullPath(file));
            Console.ReadLine();
            server.Dispose();
        }
    }
}
