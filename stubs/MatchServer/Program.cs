// The match server stand-in run alone: dotnet run --project stubs/MatchServer -- [--port N]
// [--battle-port M] [--run DIR] [--data DIR]: the Lenus matching at port N (default 27012, the shipped
// list's first B[1]) with its own battle server at M (default 2001) and the game server's account
// store DIR/GameServer/accounts.json (default run/); DIR of --data is the client's Data folder the
// battles read. Enter stops it.
using System;
using System.IO;
using System.Net;
using System.Threading;
using GameServer;

namespace MatchServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 27012, battlePort = 2001;
            string run = "run", data = Path.Combine("002_FenviDex", "Data");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--battle-port") battlePort = int.Parse(args[++i]);
                else if (args[i] == "--run") run = args[++i];
                else if (args[i] == "--data") data = args[++i];
            }
            JDRModel.JDRResourceManager.SetLoader(new BattleServer.FileLoader(data));
            using (var battle = new BattleServer.Server())
            using (var server = new Server(Accounts.Load(Accounts.FileIn(run)), battle))
            {
                battle.Start(IPAddress.Loopback, battlePort);
                server.Start(IPAddress.Loopback, port);
                Console.WriteLine("match server stand-in on 127.0.0.1:" + server.Port + ", its battle server on 127.0.0.1:" + battle.Port + " (Enter stops it)");
                var stop = new ManualResetEventSlim();
                new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
                while (!stop.Wait(20)) { battle.Update(); server.Update(); }
            }
            return 0;
        }
    }
}
