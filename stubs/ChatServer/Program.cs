// The chat server stand-in run alone: dotnet run --project stubs/ChatServer -- [--port N] [--run DIR]
// serves chat at port N (default 27011, the shipped list's first server's B[0]) for the accounts of
// the game server store DIR/GameServer/accounts.json (default run/, read at each lookup), until
// Enter or the end of input. The config rows come from the shipped bundles
// (002_FenviDex/Data/Bundles), read by the client's own ConfigMgr.
namespace ChatServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer.Program.Alone("ChatServer", args, 27011, "run", (file, port) =>
            {
                // alone, the store is another process's: read afresh at each lookup
                var server = new ChatServer(uid => ChatServer.On(GameServer.Accounts.Load(file)).FindAccount(uid));
                server.Start(port);
                return server;
            });
        }
    }
}
