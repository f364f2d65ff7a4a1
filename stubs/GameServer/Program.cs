// The game server stand-in run alone: dotnet run --project stubs/GameServer -- [--port N] [--run DIR]
// serves one game server at port N (default 27001, the shipped list's first "T") with the account
// store DIR/GameServer/accounts.json (default run/ in the repository), until Enter or the end of
// input. The config rows come from the shipped bundles (002_FenviDex/Data/Bundles), read by the
// client's own ConfigMgr.
using System;
using System.IO;
using JDRModel;

namespace GameServer
{
    public static class Program
    {
        static void Main(string[] args)
        {
            Alone("GameServer", args, 27001, Path.Combine(Repo, "run"), (file, port) =>
            {
                var server = new Server(port, Accounts.Load(file));
                server.Start();
                return server;
            });
        }

        /// <summary>
        /// A server stand-in run alone (this one and the Proud ones): --port N and --run DIR from the
        /// arguments (the port and folder given otherwise), the config rows from the shipped bundles,
        /// the server started on the store DIR/GameServer/accounts.json, until Enter or the end of input.
        /// </summary>
        public static void Alone(string name, string[] args, int port, string run, Func<string, int, IDisposable> start)
        {
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--run") run = args[++i];
            }
            string file = Accounts.FileIn(run);
            JDRResourceManager.SetLoader(new ConfigFiles());
            IDisposable server = start(file, port);
            Console.WriteLine(name + " at 127.0.0.1:" + port + ", accounts in " + Path.GetFullPath(file));
            Console.ReadLine();
            server.Dispose();
        }

        // the folder holding Client.slnx, above the program or the working folder
        static string Repo
        {
            get
            {
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (string d = Path.GetFullPath(start); d != null; d = Path.GetDirectoryName(d))
                        if (File.Exists(Path.Combine(d, "Client.slnx"))) return d;
                throw new DirectoryNotFoundException("Client.slnx not found above " + AppContext.BaseDirectory);
            }
        }

        // ConfigMgr's "Configs/<Name>_config.tsv" as the bundle file resources/configs/<name>_config.bytes/<Name>_config.bytes
        public sealed class ConfigFiles : IResousceLoader
        {
            public byte[] LoadBytes(string path, string ex)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                string f = Path.Combine(Repo, "002_FenviDex", "Data", "Bundles", "resources", "configs", name.ToLowerInvariant() + ".bytes", name + ".bytes");
                return File.Exists(f) ? File.ReadAllBytes(f) : null;
            }

            public string LoadText(string path, string ex) => null;
            public string LoadFromDataPath(string path, string ex) => null;
        }
    }
}
