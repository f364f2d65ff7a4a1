// The battle server stand-in run alone: dotnet run --project stubs/BattleServer -- [--port N] [--data DIR]
// (port 2001, the test panel's; DIR the client's Data folder, for the config rows, AI trees and
// skill timelines the battles read). Enter stops it.
using System;
using System.IO;
using System.Net;
using System.Threading;
using JDRModel;

namespace BattleServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "--port");
            int port = at >= 0 ? int.Parse(args[at + 1]) : 2001;
            at = Array.IndexOf(args, "--data");
            string data = at >= 0 ? args[at + 1] : Path.Combine("002_FenviDex", "Data");
            JDRResourceManager.SetLoader(new FileLoader(data));
            using (var server = new Server())
            {
                server.Start(IPAddress.Parse("127.0.0.1"), port);
                Console.WriteLine("battle server stand-in on 127.0.0.1:" + server.Port + " (Enter stops it)");
                var stop = new ManualResetEventSlim();
                new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
                while (!stop.Wait(20)) server.Update();
            }
            return 0;
        }
    }

    /// <summary>003's resources from the client's Data folder, laid out as its bundles and Resources hold them.</summary>
    public class FileLoader : IResousceLoader
    {
        readonly string data;
        public FileLoader(string data) { this.data = data; }

        string Read(string path) { return File.Exists(path) ? File.ReadAllText(path) : null; }

        /// <summary>Configs/Name_config.tsv: the bundle resources/configs/name_config.bytes.</summary>
        public byte[] LoadBytes(string path, string ex)
        {
            string name = path.Replace(".tsv", string.Empty).Replace("Configs/", string.Empty);
            string file = Path.Combine(data, "Bundles", "resources", "configs", name.ToLowerInvariant() + ".bytes", name + ".bytes");
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>AITrees/Name: the bundle resources/aitrees_package.</summary>
        public string LoadText(string path, string ex)
        {
            if (path.StartsWith("AITrees/"))
                return Read(Path.Combine(data, "Bundles", "resources", "aitrees_package", path.Substring(8) + "." + ex));
            return Read(Path.Combine(data, "Resources", path + "." + ex));
        }

        /// <summary>Unit/Event and Effect/Template/LogicXml timelines: the client's Resources.</summary>
        public string LoadFromDataPath(string path, string ex) { return Read(Path.Combine(data, "Resources", path + ex)); }
    }
}
