using System.Linq;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Team
{
    /// <summary>
    /// 3v3 with two clients, each host in its own process: both open PopupTeamLenus from the town, form a
    /// troop of the 3v3 type (its BtnTeam: PopupFormATeam, create) and match (BtnMatch: the chat server's
    /// troop fight request, agree and start, PopupFormATeamFightWaiting, then TeamLenusMatchClient's
    /// e3V3_Match_C2S); the match server pairs the two troops, PageTeamLenusManager takes both into the
    /// battle server's room through RoomNotifyGate after PopupTeamLenusCombatPre's countdown, the room's
    /// battle plays on the server and the finish gives each its points and PopupTeamLenusBattleResult.
    /// </summary>
    public class TeamLenusJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        const string Page = Prefabs + "popupteamlenus.prefab/Board/Info/";

        static void ToMatch(HostProcess host)
        {
            Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.ClickTownButton("FUNC16004"));
            Assert.True(HostProcess.Until(() => host.ScreenShows(Page + "BtnTeam [button]"), 30));
            host.Send("click " + Page + "BtnTeam");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupformateam.prefab/obj_board/obj_down_info/btn_create_team [button]"), 30));
            host.Send("click " + Prefabs + "popupformateam.prefab/obj_board/obj_down_info/btn_create_team");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupformateamdetail.prefab/"), 30));
            host.Send("click " + Page + "BtnMatch");
        }

        [Fact]
        public void TeamLenus_TwoTroopsMatched_FightInTheRoom_TheFinishGivesThePoints()
        {
            string runA = HostProcess.NewRun("team-lenus33-a"), runB = HostProcess.NewRun("team-lenus33-b");
            Account alice = HostProcess.SeedGuest(runA, "guest33a", "Alice", out Accounts store);
            HostProcess.FightTeam(alice, 1, 2, 3);
            Account bob = store.Create("guest33b");
            bob.Nick = "Bob";
            HostProcess.FightTeam(bob, 1, 2, 3);
            store.Save();
            HostProcess.SeedGuest(runB, "guest33b", "Bob", out Accounts _);
            string port = HostProcess.FreeListPort().ToString();

            using (var a = new HostProcess(runA, "--port", port))
            using (var b = new HostProcess(runB, "--port", port, "--no-server-list"))
            {
                ToMatch(a);
                ToMatch(b);
                Assert.True(HostProcess.Until(() => a.Count("MatchServer: 3v3 room 1: ") > 0, 30));
                Assert.True(HostProcess.Until(() => a.Count("C2M_BeginRoomLogin:OK") > 0 && b.Count("C2M_BeginRoomLogin:OK") > 0, 30));
                Assert.True(HostProcess.Until(() => a.Count("battle server: room 1 ends: ") > 0, 120));
                Assert.True(HostProcess.Until(() => a.Count(" wins, score 20") > 0 && a.Count(" loses, score 5") > 0, 10));
                const string result = "popupteamlenusbattleresult.prefab/Board/txt_get_score_value";
                Assert.True(HostProcess.Until(() => a.ScreenShows(result) && b.ScreenShows(result), 30));
                Assert.True(a.Count(result + " \"+") > 0 && b.Count(result + " \"+") > 0);

                Accounts after = Accounts.Load(Accounts.FileIn(runA));
                Assert.Equal(new[] { 5, 20 }, after.All.Select(x => x.TeamLenusScore).OrderBy(s => s));
            }
        }
    }
}
