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

        // The platform's SetTeam opens the party page for the team raid; a hero clicked into the
        // party, its start sends BossTeamSet, whose answer closes it. Then its RoomID button connects JBossClient through B[3].
        [Fact]
        public void ThePlatformSetsTheRaidParty_AndConnectsTheBossClientThroughB3()
        {
            string run = HostProcess.NewRun("boss-job");
            Seed(run, "guestboss", "Ann", out Accounts store);
            store.Save();
            int port = HostProcess.FreeListPort();
            using var host = new HostProcess(run, "--port", port.ToString());
            ToTown(host);
            host.Send("cmd +PageTeamPlatform");
            Assert.True(Shows(host, Platform + "RoomID/Button", 20));
            host.Send("click " + Platform + "Total/SetTeam");
            Assert.True(Shows(host, Prefabs + "popupsetparty.prefab/Board/BtnStart", 20));
            host.Send("click " + Prefabs + "popupsetparty.prefab/Board/Inven/ScrollGroup/ScrollRect/Elt000", "click " + Prefabs + "popupsetparty.prefab/Board/BtnStart");
            Assert.True(HostProcess.Until(() => host.Count("GameServer: raid party of \"Ann\": ") > 0, 20));
            host.Send("type " + Platform + "RoomID/InputField 1", "click " + Platform + "RoomID/Button");
            // B[3] of the first served server: 27014 moved with the list's port
            Assert.True(HostProcess.Until(() => host.Count("Set P2PServers : 127.0.0.1 " + (27014 + port - 18090)) > 0, 20));
            Assert.True(HostProcess.Until(() => host.Count("BossServer: client") > 0, 20));
        }

        // Two clients in one room, from the start: the first opens the team raid entrance (its page
        // command; AdventureBossClient logs in through B[3]'s front to the adventure server) and
        // creates a room for Wanted row 9501; the second opens the room list and joins it; both
        // room pages list both; the second's ready reaches the first; the master kicks the second.
        [Fact]
        public void TwoClientsMeetInOneAdventureRoom_ReadyAndKick()
        {
            string runA = HostProcess.NewRun("boss-a"), runB = HostProcess.NewRun("boss-b");
            Account ann = Seed(runA, "guestann", "Ann", out Accounts store);
            store.Save();
            Directory.CreateDirectory(runB);
            File.WriteAllText(Path.Combine(runB, "PlayerPrefs.txt"), "GameSDK_GuestId\ts\tguestbob\n");
            Account bob = store.Create("guestbob");
            bob.Nick = "Bob";
            Heroes(bob);
            store.Save();
            int port = HostProcess.FreeListPort();
            using var a = new HostProcess(runA, "--port", port.ToString());
            ToTown(a);
            using var b = new HostProcess(runB, "--port", port.ToString(), "--no-server-list");
            ToTown(b);

            a.Send("cmd +PageAdA_Entrance");
            Assert.True(HostProcess.Until(() => a.Count("BossServer: \"Ann\" logs in") > 0, 20));
            a.Send("cmd +PageAdA_CreateRoom,Wanted:9501");
            Assert.True(Shows(a, Prefabs + "pageada_createroom.prefab/Board/BtnCreate", 20));
            a.Send("type " + Prefabs + "pageada_createroom.prefab/Board/Name/Input Lions", "click " + Prefabs + "pageada_createroom.prefab/Board/BtnCreate");
            Assert.True(Shows(a, Room + "Member1/Fill/Nick \"Ann\"", 20));

            b.Send("cmd +PageAdA_Entrance");
            Assert.True(HostProcess.Until(() => a.Count("BossServer: \"Bob\" logs in") > 0, 20));
            b.Send("click " + Prefabs + "pageada_entrance.prefab/obj_board/btn_fun_0/bt_img_role_0");
            const string elt = Prefabs + "pageada_roomlist.prefab/Board/RoomList/ScrollGroup/ScrollRect/Elt_1/";
            Assert.True(Shows(b, elt + "Name \"Lions\"", 20));
            b.Send("click " + elt + "Join");
            Assert.True(Shows(b, Room + "Member2/Fill/Nick \"Bob\"", 20));
            Assert.True(Shows(a, Room + "Member2/Fill/Nick \"Bob\"", 20));

            b.Send("click " + Room + "Member2/Fill/BtnReady");
            Assert.True(HostProcess.Until(() => a.Count("Receive_AdventureRoomReady_S2C ready : 1") > 0, 20));

            a.Send("click " + Room + "Member2/Fill/Kick");
            Assert.True(HostProcess.Until(() => a.Count("BossServer: \"Ann\" kicks \"Bob\"") > 0, 20));
            Assert.True(Shows(a, Room + "Member2/Empty/Hint", 20));
        }

        const string Room = Prefabs + "teamraidroominfo.prefab/Members/";

        static Account Seed(string run, string guest, string nick, out Accounts store)
        {
            Account a = HostProcess.SeedGuest(run, guest, nick, out store);
            Heroes(a);
            return a;
        }

        // heroes with their skills (the battle score the platform's party shows reads them)
        static void Heroes(Account a) => HostProcess.FightTeam(a, 1, 2, 3);

        static void ToTown(HostProcess host)
        {
            Assert.True(Shows(host, "BtnStart/Text \"Start\"", 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
            Assert.True(Shows(host, "mainui.prefab/PageMainUi", 60));
        }

        /// <summary>Until a screen asked for after this call shows the text.</summary>
        static bool Shows(HostProcess host, string text, int seconds)
        {
            var clock = Stopwatch.StartNew();
            int before = host.Count(text);
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                host.Send("screen");
                Thread.Sleep(200);
                if (host.Count(text) > before) return true;
            }
            return false;
        }
    }
}
