// Stand-in for the game's HTTP server list and patch servers, run alone:
//   dotnet run --project stubs/ServerList -- [port] [bundle folder]
// (defaults: the port of 002_FenviDex/Data/StreamingAssets/server_config.txt, and that Data's Bundles).
using System;
using System.IO;

namespace ServerList
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(FindRepo(), "002_FenviDex", "Data");
            int port = args.Length > 0 ? int.Parse(args[0]) : PortOf(Path.Combine(data, "StreamingAssets", "server_config.txt"));
            string bundles = args.Length > 1 ? args[1] : Path.Combine(data, "Bundles");
            using (var server = new ServerListServer(Path.Combine(AppContext.BaseDirectory, "www"), bundles, port))
            {
                server.Start();
                Console.WriteLine("server list stand-in on " + server.Host + " (Enter stops it)");
                Console.ReadLine();
            }
            return 0;
        }

        // the port of the SERVER address in the client's settings file (section BUILD)
        public static int PortOf(string serverConfig)
        {
            foreach (string raw in File.ReadAllLines(serverConfig))
            {
                string line = raw.Trim();
                if (line.StartsWith("SERVER", StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                    return new Uri(line.Substring(line.IndexOf('=') + 1).Trim()).Port;
            }
            throw new InvalidDataException("no SERVER address in " + serverConfig);
        }

        static string FindRepo()
        {
            for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
                if (File.Exists(Path.Combine(d, "Client.slnx"))) return d;
            return Directory.GetCurrentDirectory();
        }
    }
}
