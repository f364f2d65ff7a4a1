using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests.Town
{
    public class TownTests
    {
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // a server list port N whose game server ports (N-18090 + 27001..27003, as --port moves
        // them) are free too
        static int FreeListPort()
        {
            for (int i = 0; ; i++)
            {
                int n = FreePort();
                if (n > 65535 - 8913) continue;
                try
                {
                    foreach (int t in new[] { n + 8911, n + 8912, n + 8913 })
                    {
                        var l = new TcpListener(IPAddress.Loopback, t);
                        l.Start();
                        l.Stop();
                    }
                    return n;
                }
                catch (SocketException) { if (i > 50) throw; }
            }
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

        const string Prefabs = "resources/uiprefabs/prefabs/";

        // The host as README starts it, in its own process, with a fresh run folder (a new guest):
        // Start logs in with no nick, so CreateAccount offers its heroes; OK starts the tutorial
        // battle (BattleScene, the picked hero on dungeon 8001's field, its HUD); on auto the hero
        // fights the three monsters down and the battle's end leads to PopupInputNick; an
        // empty nick is refused by the client's own check, a typed one is created by the stand-in,
        // and the town shows it with the account's level and its function buttons.
        [Fact]
        public void A_new_account_picks_a_hero_plays_the_tutorial_and_reaches_the_town_with_its_nick()
        {
            int port = FreeListPort();
            string run = Path.Combine(Path.GetTempPath(), "town-test-" + Guid.NewGuid().ToString("N"));
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--run", run, "--fresh", "--port", port.ToString() })
                psi.ArgumentList.Add(a);
            var lines = new List<string>();
            Func<string, int> count = text => { lock (lines) return lines.FindAll(l => l.Contains(text)).Count; };
            Process host = null;
            Action<string> send = command => { host.StandardInput.WriteLine(command); Thread.Sleep(100); };
            Func<string, bool> screenShows = text => { send("screen"); return count(text) > 0; };
            using (host = Process.Start(psi))
            {
                DataReceivedEventHandler take = (o, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                host.OutputDataReceived += take;
                host.ErrorDataReceived += take;
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                try
                {
                    Assert.True(Until(() => screenShows("After/BtnStart [button]"), 60));
                    send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
                    Assert.True(Until(() => screenShows("pagecreateaccount.prefab/RContainer/BtnOK [button]"), 60));
                    send("click " + Prefabs + "pagecreateaccount.prefab/RContainer/Toggle/Toggle_1");
                    send("click " + Prefabs + "pagecreateaccount.prefab/RContainer/BtnOK");
                    Assert.True(Until(() => screenShows("pagebattle.prefab/ClipCU/Boss/FrameBoss/TextHP \"100%\""), 60));
                    send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
                    Assert.True(Until(() => screenShows("popupinputnick.prefab/obj_board/Input [input \"\"]"), 90));

                    send("click " + Prefabs + "popupinputnick.prefab/obj_board/btn_ok/obj_common_big_btn");
                    Assert.True(Until(() => screenShows("systemmessage.prefab/Board/Text \"UI0833\""), 10));
                    Assert.Equal(0, count("named \""));

                    send("type " + Prefabs + "popupinputnick.prefab/obj_board/Input Hanna");
                    send("click " + Prefabs + "popupinputnick.prefab/obj_board/btn_ok/obj_common_big_btn");
                    Assert.True(Until(() => count("named \"Hanna\"") > 0, 20));
                    Assert.True(Until(() => screenShows("mainui.prefab/TopBar/Account/AccountName \"Hanna\""), 60));
                    Assert.True(screenShows("img_level_bg/text_level \"1\""));
                    Assert.True(screenShows("btn_func/text_func \"UI_FUNC_QUEST\""));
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
