using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.Social
{
    // The social jobs with two clients, as README runs them: two hosts in their own processes, the
    // first with every stand-in, the second joining them with its own run folder (another guest),
    // each driven through its console.
    public class SocialJobTests
    {
        sealed class HostProcess : IDisposable
        {
            readonly Process process;
            readonly List<string> lines = new List<string>();
            public readonly string Run = Path.Combine(Path.GetTempPath(), "social-job-" + Guid.NewGuid().ToString("N"));

            public HostProcess(int port, bool standIns)
            {
                var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
                };
                var args = new List<string> { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", Run, "--fresh", "--port", port.ToString() };
                if (!standIns) args.Add("--no-server-list");
                foreach (string a in args) psi.ArgumentList.Add(a);
                process = Process.Start(psi);
                DataReceivedEventHandler take = (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                process.OutputDataReceived += take;
                process.ErrorDataReceived += take;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            public int Count(string text) { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; }

            public void Send(string command) { process.StandardInput.WriteLine(command); Thread.Sleep(100); }

            public bool Shows(string text) { Send("screen"); return Count(text) > 0; }

            public void Quit()
            {
                Send("quit");
                process.WaitForExit(10000);
            }

            public void Dispose()
            {
                if (!process.HasExited) process.Kill();
                process.WaitForExit();
                if (Directory.Exists(Run)) Directory.Delete(Run, true);
            }
        }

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
                Thread.Sleep(200);
            }
            return true;
        }

        const string Start = "click resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/BtnStart";

        // Logging in, each client's JDRChatClient joins the chat stand-in (the first host's, at the
        // moved B[0]) and logs in with its account; the second client's quit ends its connection
        // and the chat server lets the member go.
        [Fact]
        public void Chat_TwoClientsLogIn_AndTheOneThatQuitsLeaves()
        {
            int port = FreePort();
            using (var first = new HostProcess(port, true))
            using (var second = new HostProcess(port, false))
            {
                Assert.True(Until(() => first.Shows("SelectedServer/Name \"Local One\""), 90));
                first.Send(Start);
                Assert.True(Until(() => first.Count("ChatServer: account 1001 ") > 0, 30));

                Assert.True(Until(() => second.Shows("SelectedServer/Name \"Local One\""), 90));
                second.Send(Start);
                Assert.True(Until(() => first.Count("ChatServer: account 1002 ") > 0, 30));
                Assert.Equal(0, first.Count("ChatServer: account 1001 leaves"));

                second.Quit();
                Assert.True(Until(() => first.Count("ChatServer: account 1002 leaves") > 0, 30));
                Assert.Equal(0, first.Count("ChatServer: account 1001 leaves"));
                first.Quit();
            }
        }
    }
}
