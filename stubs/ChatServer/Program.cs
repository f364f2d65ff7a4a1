// The chat server stand-in run alone: dotnet run --project stubs/ChatServer -- [--port N] [--run DIR]
// serves chat at port N (default 27011, the shipped list's first server's B[0]) for the accounts of
// the game server store DIR/GameServer/accounts.json (default run/, read at each lookup), until
// Enter or the end of input. The config rows come from the shipped bundles
// (002_FenviDex/Data/Bundles), read by the client's own ConfigMgr.
using System;
using System.IO;
using JDRModel;

namespace ChatServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 27011;
            string run = "run";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--run") run = args[++i];
            }
            string file = GameServer.Accounts.FileIn(run);
            JDRResourceManager.SetLoader(new GameServer.Program.ConfigFiles());
            // alone, the store is another process's: read afresh at each lookup
            var server = new ChatServer(uid => ChatServer.On(GameServer.Accounts.Load(file)).FindAccount(uid));
            server.Start(port);
            Console.WriteLine("ChatServer at 127.0.0.1:" + port + ", accounts in " + Path.GetFullPath(file));
            Console.ReadLine();
            server.Dispose();
        }
    }
}
