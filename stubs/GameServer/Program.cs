// The game server stand-in run alone: dotnet run --project stubs/GameServer -- [--port N] [--run DIR]
// serves one game server at port N (default 27001, the shipped list's first "T") with the account
// store DIR/GameServer/accounts.json (default run/), until Enter or the end of input.
using System;
using System.IO;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 27001;
            string run = "run";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--run") run = args[++i];
            }
            var server = new Server(port, Accounts.Load(Accounts.FileIn(run)));
            server.Start();
            Console.WriteLine("GameServer at 127.0.0.1:" + port + ", accounts in " + Path.GetFullPath(Accounts.FileIn(run)));
            Console.ReadLine();
            server.Dispose();
        }
    }
}
