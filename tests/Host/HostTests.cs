using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using ServerList;
using Xunit;

namespace Tests.Host
{
    public class HostTests
    {
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static bool Until(Func<bool> condition, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        // The host as README starts it, in its own process (the client's singletons live once a
        // process, as in the player), driven through its console. The chain from HealthyPrompt:
        // while the server list is missing, the launcher keeps asking for it and goes no further;
        // once the stand-in answers, the update step, Bundle.Init, the configs, the guest sign-in,
        // the login record and the server list bring PageHome up with the recommended server of
        // the stand-in's list selected; the server list popup shows the others, and a pick
        // becomes the selected server.
        [Fact]
        public void StartChain_WaitsForTheServerList_ThenShowsPageHomeWithItsServers()
        {
            int port = FreePort();
            string run = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", run, "--fresh", "--no-server-list", "--port", port.ToString() })
                psi.ArgumentList.Add(a);
            var lines = new List<string>();
            Func<string, int> count = text => { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; };
            Process host = null;
            Action<string> send = command => { host.StandardInput.WriteLine(command); Thread.Sleep(100); };
            Func<string, bool> screenShows = text => { send("screen"); return count(text) > 0; };

            using (host = Process.Start(psi))
            using (var server = new ServerListServer(Path.Combine(Run.Repo, "stubs", "ServerList", "www"), Path.Combine(Run.ShippedData, "Bundles"), port))
            {
                DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                host.OutputDataReceived += take;
                host.ErrorDataReceived += take;
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                try
                {
                    Assert.True(Until(() => count("RecommendServer www") >= 3, 40));
                    Assert.True(Until(() => screenShows("Launcher/Progress/Text"), 10));
                    Assert.Equal(0, count("pagehome.prefab/"));

                    server.Start();
                    Assert.True(Until(() => screenShows("SelectedServer/Name \"Local One\""), 40));
                    Assert.Contains("/record/get", server.Requests);

                    const string list = "resources/uiprefabs/prefabs/popupserverlist.prefab/Board/";
                    send("click resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/SelectedServer");
                    send("click " + list + "TableControl/ScrollGroup/ScrollRect/ServerTabElt_3");
                    Assert.True(Until(() => screenShows("ServerElt_3/ServerName \"Local Closed\""), 10));
                    send("click " + list + "ServerList/ScrollGroup/ScrollRect/ServerElt_2/ButtonBg");
                    Assert.True(Until(() => screenShows("SelectedServer/Name \"Local Two\""), 10));

                    send("quit");
                    Assert.True(host.WaitForExit(10000));
                }
                finally
                {
                    if (!host.HasExited) host.Kill();
                    host.WaitForExit();
                    Directory.Delete(run, true);
                }
            }
        }
    }
}
