// The host: plays Unity's part for the client. It sets the engine stand-in's run folder, copies the
// data the project ships (002_FenviDex/Data) into it, creates the root objects of each scene the
// code loads (Scenes.cs), plays the native sign-in SDK (NativeSdk.cs) and runs the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Text.Json.Nodes;
using UnityEngine;
using ServerList;

namespace Host
{
    public static class Run
    {
        // the repository: the folder holding Client.slnx, above the program or the working folder
        public static string Repo
        {
            get
            {
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (string d = Path.GetFullPath(start); d != null; d = Path.GetDirectoryName(d))
                        if (File.Exists(Path.Combine(d, "Client.slnx"))) return d;
                throw new DirectoryNotFoundException("Client.slnx not found above " + AppContext.BaseDirectory);
            }
        }

        public static string ShippedData => Path.Combine(Repo, "002_FenviDex", "Data");
        public static string Settings => Path.Combine(Application.streamingAssetsPath, "server_config.txt");

        /// <summary>Seconds a frame advances; 0: frames follow the real clock (EngineLoop.Frame()).</summary>
        public static float Step;

        /// <summary>
        /// Makes the run folder: Data/ is a fresh copy of the shipped data (dataPath, Resources,
        /// StreamingAssets), Persistent/ and PlayerPrefs stay from earlier runs unless fresh.
        /// </summary>
        public static void Prepare(string runFolder, bool fresh)
        {
            runFolder = Path.GetFullPath(runFolder);
            if (fresh && Directory.Exists(runFolder)) Directory.Delete(runFolder, true);
            string data = Path.Combine(runFolder, "Data");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Copy(ShippedData, data, "Bundles");
            EngineLoop.RootFolder = runFolder;
            EngineLoop.SceneLoaded = Scenes.Create;
            NativeSdk.Attach();
        }

        static void Copy(string from, string to, string skip)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from))
                if (Path.GetFileName(d) != skip) Copy(d, Path.Combine(to, Path.GetFileName(d)), null);
        }

        /// <summary>
        /// The bundles as the player ships them, for a run without the update step (the test
        /// panel): Build/Android/AssetBundleBuild/ beside Data/, one folder per bundle.
        /// </summary>
        public static void ShipBundles()
        {
            string to = Path.Combine(EngineLoop.RootFolder, "Build", "Android", "AssetBundleBuild");
            if (Directory.Exists(to)) Directory.Delete(to, true);
            Copy(Path.Combine(ShippedData, "Bundles"), to, null);
        }

        /// <summary>The server list stand-in on the port of the SERVER address in the run's settings file.</summary>
        public static ServerListServer StartServerList()
        {
            var server = new ServerListServer(Www(),
                Path.Combine(ShippedData, "Bundles"), ServerListServer.PortOf(Settings));
            server.Start();
            return server;
        }

        // --port N moves every stand-in by Shift = N - the shipped list's port (18090): the server
        // list listens at N and serves the run folder's www/, the shipped one with each "T" and "B"
        // port of index.html shifted; the game servers start at the shifted "T" ports. Proud/XNet
        // servers take their addresses from the same list (Servers: each server's "B" addresses).
        public static int Shift;
        static int ShippedListPort => ServerListServer.PortOf(Path.Combine(ShippedData, "StreamingAssets", "server_config.txt"));

        /// <summary>The served www folder: the shipped one with the list's ports shifted by Shift.</summary>
        public static string Www()
        {
            string from = Path.Combine(Repo, "stubs", "ServerList", "www");
            string to = Path.Combine(EngineLoop.RootFolder, "www");
            Copy(from, to, null);
            JsonNode list = JsonNode.Parse(File.ReadAllText(Path.Combine(from, "index.html")));
            foreach (JsonNode s in list["GameServerInfo"].AsArray())
            {
                s["T"] = (int)s["T"] + Shift;
                var b = new List<string>();
                foreach (string a in ((string)s["B"]).Split('|', StringSplitOptions.RemoveEmptyEntries))
                    b.Add(a.Substring(0, a.LastIndexOf(':') + 1) + (PortOf(a) + Shift));
                s["B"] = string.Join("|", b);
            }
            File.WriteAllText(Path.Combine(to, "index.html"), list.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
            return to;
        }

        /// <summary>The served list's servers: game server port ("T"), the "B" addresses.</summary>
        public static List<(int Port, string[] B)> Servers()
        {
            var servers = new List<(int, string[])>();
            JsonNode list = JsonNode.Parse(File.ReadAllText(Path.Combine(EngineLoop.RootFolder, "www", "index.html")));
            foreach (JsonNode s in list["GameServerInfo"].AsArray())
                servers.Add(((int)s["T"], ((string)s["B"]).Split('|', StringSplitOptions.RemoveEmptyEntries)));
            return servers;
        }

        /// <summary>The port of a "B" address ("127.0.0.1:27011").</summary>
        public static int PortOf(string address) => int.Parse(address.Substring(address.LastIndexOf(':') + 1));

        /// <summary>The game server stand-in at each served "T" port; one account store in the run folder.</summary>
        public static List<GameServer.Server> StartGameServers()
        {
            var accounts = GameServer.Accounts.Load(GameServer.Accounts.FileIn(EngineLoop.RootFolder));
            var started = new List<GameServer.Server>();
            foreach (var s in Servers())
            {
                var server = new GameServer.Server(s.Port, accounts);
                server.Start();
                started.Add(server);
            }
            return started;
        }

        /// <summary>Points the settings file at another server list port (SERVER and PATCHURL).</summary>
        public static void SetServerListPort(int port)
        {
            Shift = port - ShippedListPort;
            var lines = new List<string>();
            foreach (string line in File.ReadAllLines(Settings))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Contains("http://127.0.0.1:"))
                {
                    var u = new UriBuilder(line.Substring(eq + 1).Trim()) { Port = port };
                    lines.Add(line.Substring(0, eq + 1) + u.Uri);
                }
                else lines.Add(line);
            }
            File.WriteAllLines(Settings, lines);
        }

        /// <summary>The battle server stand-in of the test panel's Connect, updated each frame (StartBattleServer).</summary>
        public static BattleServer.Server Battle;

        /// <summary>With the test panel: the battle server on 127.0.0.1 at --battle-port N (default the panel's 2001).</summary>
        public static void StartBattleServer(string[] args)
        {
            int at = Array.IndexOf(args, "--battle-port");
            int port = at >= 0 ? int.Parse(args[at + 1]) : 2001;
            try
            {
                Battle = new BattleServer.Server();
                Battle.Start(System.Net.IPAddress.Parse("127.0.0.1"), port);
                Console.WriteLine("battle server stand-in on 127.0.0.1:" + Battle.Port);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // the panel's Local battle needs no server: it goes on without one
                Battle = null;
                Console.WriteLine("battle server stand-in not started (127.0.0.1:" + port + ": " + e.Message + ")");
            }
        }

        public static void Frame()
        {
            bool firstLoad = PageMgr.IsFirstLoadGateSence;
            if (Step > 0)
            {
                EngineLoop.Frame(Step);
                Thread.Sleep(1);
            }
            else EngineLoop.Frame();
            NativeSdk.Deliver();
            Battle?.Update();
            Team.Frame();
            // the sign of the town's first load's end for any account (Bridge.Update: the player placed,
            // `Add City Player Head Info` where the account has a leader, and the Bridge gone)
            if (firstLoad && !PageMgr.IsFirstLoadGateSence) Console.WriteLine("host: the town's first load ends, the Bridge goes");
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds (true) or the real time runs out (false).</summary>
        public static bool Until(Func<bool> condition, TimeSpan timeout)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > timeout || EngineLoop.QuitRequested) return false;
                Frame();
            }
            return true;
        }
    }
}
