using System.Collections.Generic;
using System.Linq;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Team
{
    /// <summary>
    /// Lenus PVP with two clients, each host in its own process: both open PopupLenus from the town
    /// and search (lenus_start_matching_new); the match server pairs them, JDRAppliaction.PrepareBattle
    /// takes both into the battle server's room through RoomNotifyGate (C2M_BeginRoomLogin with the
    /// keys it handed out), the room's battle plays on the server, Notify_PerBattleResult ends it and
    /// the match server reports the finish: the scores and the league's rewards, both clients' result pages.
    /// </summary>
    public class LenusJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";

        static void Heroes(Account a)
        {
            foreach (short id in new short[] { 1, 2, 3 })
            {
                var u = new Unit { UID = a.NewUid(), Id = id, Grade = 1, SkillLv = new List<byte> { 1, 1, 1, 1, 1 } };
                a.Units[u.UID] = u;
                a.FightTeam.Add(u.UID);
            }
        }

        static void ToLenusSearch(HostProcess host)
        {
            Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
            Assert.True(host.ClickTownButton("FUNC16002"));
            Assert.True(HostProcess.Until(() => host.ScreenShows("popuplenus.prefab/Board/PanelRight/PanelStart/BtnFind [button]"), 30));
            host.Send("click " + Prefabs + "popuplenus.prefab/Board/PanelRight/PanelStart/BtnFind");
        }

        [Fact]
        public void Lenus_TwoClientsMatched_FightInTheRoom_TheFinishGivesTheScore()
        {
            string runA = HostProcess.NewRun("team-lenus-a"), runB = HostProcess.NewRun("team-lenus-b");
            Account alice = HostProcess.SeedGuest(runA, "guestlenusa", "Alice", out Accounts store);
            Heroes(alice);
            Account bob = store.Create("guestlenusb");
            bob.Nick = "Bob";
            Heroes(bob);
            // both start at 100 (league 14): the result page shows the change, not the new total
            alice.LenusScore = bob.LenusScore = 100;
            store.Save();
            HostProcess.SeedGuest(runB, "guestlenusb", "Bob", out Accounts _);
            string port = HostProcess.FreeListPort().ToString();

            using (var a = new HostProcess(runA, "--port", port))
            using (var b = new HostProcess(runB, "--port", port, "--no-server-list"))
            {
                ToLenusSearch(a);
                ToLenusSearch(b);
                Assert.True(HostProcess.Until(() => a.Count("MatchServer: Lenus room 1: ") > 0, 30));
                Assert.True(HostProcess.Until(() => a.Count("C2M_BeginRoomLogin:OK") > 0 && b.Count("C2M_BeginRoomLogin:OK") > 0, 30));
                Assert.True(HostProcess.Until(() => a.Count("battle server: room 1 ends: ") > 0, 120));
                Assert.True(HostProcess.Until(() => a.Count(" wins, score 120") > 0 && a.Count(" loses, score 100") > 0, 10));
                const string result = "popupbattletitlenew.prefab/Broad/Arena/Slot";
                Assert.True(HostProcess.Until(() => a.ScreenShows(result) && b.ScreenShows(result), 30));
                Assert.True(a.Count("(+20)</color>") > 0 && b.Count("(+20)</color>") > 0);

                Accounts after = Accounts.Load(Accounts.FileIn(runA));
                Assert.Equal(new[] { 100, 120 }, after.All.Select(x => x.LenusScore).OrderBy(s => s));
                // the league's (RewardLenus 14) lose and win rewards: 500 and 2000 gold
                Assert.Equal(new long[] { 500, 2000 }, after.All.Select(x => x.Get(EMoneyType.eGold)).OrderBy(g => g));
                Assert.All(after.All, x => Assert.Equal(1, x.LenusPlayed));
            }
        }
    }
}
