using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Boss
{
    /// <summary>
    /// The boss job as far as the client's own pages send it, the host in its own process: from the
    /// town, the team raid platform (PageTeamPlatform, opened by its page command) connects
    /// JBossClient to the server list's B[3], where the host's front passes the Proud join to the
    /// boss server stand-in.
    /// </summary>
    public class BossJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        const string Platform = Prefabs + "pageteamplatform.prefab/Board/Controller/";

        [Fact]
        public void ThePlatformConnectsTheBossClientThroughB3()
        {
            string run = HostProcess.NewRun("boss-job");
            Account a = HostProcess.SeedGuest(run, "guestboss", "Ann", out Accounts store);
            for (short id = 1; id <= 3; id++)
            {
                var u = new Unit { UID = a.NewUid(), Id = id, Grade = 1 };
                a.Units[u.UID] = u;
                a.FightTeam.Add(u.UID);
            }
            store.Save();
            int port = HostProcess.FreeListPort();
            using var host = new HostProcess(run, "--port", port.ToString());
            Assert.True(Shows(host, "BtnStart/Text \"Start\"", 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(Shows(host, "mainui.prefab/PageMainUi", 60));
            host.Send("cmd +PageTeamPlatform");
            Assert.True(Shows(host, Platform + "RoomID/Button", 20));
            host.Send("type " + Platform + "RoomID/InputField 1", "click " + Platform + "RoomID/Button");
            // B[3] of the first served server: 27014 moved with the list's port
            Assert.True(HostProcess.Until(() => host.Count("Set P2PServers : 127.0.0.1 " + (27014 + port - 18090)) > 0, 20));
            Assert.True(HostProcess.Until(() => host.Count("BossServer: client") > 0, 20));
        }

        static bool Shows(HostProcess host, string text, int seconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (host.ScreenShows(text)) return true;
                Thread.Sleep(200);
            }
            return false;
        }
    }
}
