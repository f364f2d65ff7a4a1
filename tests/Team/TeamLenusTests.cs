using System.Collections.Generic;
using System.Linq;
using GameServer;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Team
{
    /// <summary>
    /// 3v3 with three clients, each host in its own process: Alice forms a troop of the 3v3 type from
    /// PopupTeamLenus (BtnTeam: PopupFormATeam, create), Bob applies to it from the same list and Alice
    /// takes him in (PopupFormATeamDetail's application list); Carol forms a troop of one. Each leader
    /// matches (BtnMatch: the chat server's troop fight request); Bob's TroopRequestFight_NOT message box
    /// takes him to TeamLenusMatchClient and the waiting page, where he agrees and Alice's troop starts
    /// (e3V3_Match_C2S); the match server pairs the two troops, PageTeamLenusManager takes all three into
    /// the battle server's room through RoomNotifyGate after PopupTeamLenusCombatPre's countdown, the
    /// room's battle plays on the server and the finish gives each its points and PopupTeamLenusBattleResult.
    /// </summary>
    public class TeamLenusJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        const string Page = Prefabs + "popupteamlenus.prefab/Board/Info/";

        /// <summary>From the start to PopupTeamLenus's troop list (no troop yet: PopupFormATeam of the 3v3 type).</summary>
        static void ToTroops(HostProcess host)
        {
            Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
            Assert.True(host.ClickTownButton("FUNC16004"));
            Assert.True(HostProcess.Until(() => host.ScreenShows(Page + "BtnTeam [button]"), 30));
            host.Send("click " + Page + "BtnTeam");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupformateam.prefab/obj_board/obj_down_info/btn_create_team [button]"), 30));
        }

        static void CreateTroop(HostProcess host)
        {
            ToTroops(host);
            host.Send("click " + Prefabs + "popupformateam.prefab/obj_board/obj_down_info/btn_create_team");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupformateamdetail.prefab/"), 30));
        }

        [Fact]
        public void TeamLenus_ATroopOfTwoMatchedWithATroopOfOne_FightInTheRoom_TheFinishGivesThePoints()
        {
            string[] runs = HostProcess.SeedTroop("team-lenus33");
            string port = HostProcess.FreeListPort().ToString();

            using (var a = new HostProcess(runs[0], "--port", port))
            using (var b = new HostProcess(runs[1], "--port", port, "--no-server-list"))
            using (var c = new HostProcess(runs[2], "--port", port, "--no-server-list"))
            {
                CreateTroop(a);
                ToTroops(b);
                const string apply = "popupformateam.prefab/obj_board/obj_mid_info/obj_team_all/scrollrect_group/content_list/objTeam_0/btn_reqin";
                Assert.True(HostProcess.Until(() => b.ScreenShows(apply + " [button]"), 30));
                b.Send("click " + Prefabs + apply);
                Assert.NotNull(HostProcess.SavedAccount(runs[0], x => x.TroopApplies.Count > 0));   // Alice's, the first account
                a.Send("click " + Prefabs + "popupformateamdetail.prefab/obj_board/obj_down_info/btn_req_list");
                const string take = "popupformateamfriendlist.prefab/obj_board/obj_friend_info/rect_group/Viewport/obj_friend_list/objPerson_0/btn_req_or_accept";
                Assert.True(HostProcess.Until(() => a.ScreenShows(take + " [button]"), 30));
                a.Send("click " + Prefabs + take);
                Assert.True(HostProcess.Until(() => b.ScreenShows("popupformateamdetail.prefab/"), 30));   // Bob is in Alice's troop

                CreateTroop(c);
                c.Send("click " + Page + "BtnMatch");
                a.Send("click " + Page + "BtnMatch");
                Assert.True(HostProcess.Until(() => b.ScreenShows("msgbox.prefab/obj_board/btn_yes/obj_common_big_btn [button]"), 30));
                b.Send("click " + Prefabs + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");
                const string agree = "popupformateamfightwaiting.prefab/obj_board/obj_down_info/btn_agree";
                Assert.True(HostProcess.Until(() => b.ScreenShows(agree + " [button]"), 30));
                b.Send("click " + Prefabs + agree);

                Assert.True(HostProcess.Until(() => a.Count("MatchServer: 3v3 room 1: ") > 0, 60));
                Assert.Contains("Alice, Bob", a.LastLine(l => l.Contains("MatchServer: 3v3 room 1: ")));
                var all = new[] { a, b, c };
                Assert.True(HostProcess.Until(() => all.All(h => h.Count("C2M_BeginRoomLogin:OK") > 0), 30));
                Assert.True(HostProcess.Until(() => a.Count("battle server: room 1 ends: ") > 0, 120));
                Assert.True(HostProcess.Until(() => a.Count(" wins, score 20") + a.Count(" loses, score 5") == 3, 10));
                const string result = "popupteamlenusbattleresult.prefab/Board/txt_get_score_value";
                Assert.True(HostProcess.Until(() => all.All(h => h.ScreenShows(result)), 30));
                Assert.True(all.All(h => h.Count(result + " \"+") > 0));
                int left = b.Count("WorldView OnDestroy");
                b.Send("click " + Prefabs + "popupteamlenusbattleresult.prefab/Board/BtnReturn");   // the 3v3 is the team Lenus
                Assert.True(HostProcess.Until(() => b.Count("WorldView OnDestroy") > left, 30));

                Accounts after = Accounts.Load(Accounts.FileIn(runs[0]));
                Assert.Equal(3, after.All.Count(x => x.TeamLenusScore == 5 || x.TeamLenusScore == 20));
                Assert.Equal(after.All.First(x => x.Nick == "Alice").TeamLenusScore, after.All.First(x => x.Nick == "Bob").TeamLenusScore);
            }
        }
    }

    /// <summary>
    /// The chat server's troop fight round as JDRChatClient and PageFormATeamFightWaiting use it (the
    /// client's ChatC2S proxy and ChatS2C stub on a NetClient): the leader's request (the party type after
    /// the members in the users buffer) reaches the members; the start goes through only when every member
    /// agreed, and the members are told.
    /// </summary>
    public class TroopFightRuleTests
    {
        class Member : ChatClient
        {
            public int RequestType = -1, Agreed;
            public bool? CanFight, ToldCanFight;

            public Member(int port, long uid) : base(port)
            {
                Stub.TroopRequestFight_NOT = (remote, rc, troop, from, msg, ok, type, matching) => { RequestType = type; return true; };
                Stub.TroopAgreeFight_ACK = (remote, rc, ret, troop, who, msg, states) => { Agreed++; return true; };
                Stub.TroopStartFight_ACK = (remote, rc, ret, canFight, states) => { CanFight = canFight; return true; };
                Stub.TroopStartFight_NOT = (remote, rc, ret, troop, msg, canFight, states) => { ToldCanFight = canFight; return true; };
                Login(uid);
            }
        }

        static JEventBuff Users(params long[] ids) => new JEventBuff().Put(new List<long>(ids));

        [Fact]
        public void TheStartWaitsForEveryMembersAgreement()
        {
            using var server = ChatClient.StartServer();
            using var ann = new Member(server.Port, 1001);
            using var bob = new Member(server.Port, 1002);

            ann.Proxy.TroopRequestFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002).Put((int)PartyType.TeamLenus), 1001, "", -1);
            bob.Until(() => bob.RequestType != -1);
            Assert.Equal((int)PartyType.TeamLenus, bob.RequestType);
            ann.Proxy.TroopAgreeFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, "");
            ann.Until(() => ann.Agreed == 1);
            // Bob has not answered: no fight
            ann.Proxy.TroopStartFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, "", false);
            ann.Until(() => ann.CanFight != null);
            bob.Until(() => bob.ToldCanFight != null);
            Assert.False(ann.CanFight);
            Assert.False(bob.ToldCanFight);

            ann.CanFight = bob.ToldCanFight = null;
            bob.RequestType = -1;
            ann.Proxy.TroopRequestFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002).Put((int)PartyType.TeamLenus), 1001, "", -1);
            bob.Until(() => bob.RequestType != -1);
            ann.Proxy.TroopAgreeFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, "");
            bob.Proxy.TroopAgreeFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1001), 1001, "");
            ann.Until(() => ann.Agreed == 2);
            bob.Until(() => bob.Agreed == 1);
            ann.Proxy.TroopStartFight_REQ(HostID.HostID_Server, RmiContext.ReliableSend, Users(1002), 1001, "", false);
            ann.Until(() => ann.CanFight != null);
            bob.Until(() => bob.ToldCanFight != null);
            Assert.True(ann.CanFight);
            Assert.True(bob.ToldCanFight);
        }

        // A troop's fight state with nothing left to wait for closes the match client of its party type
        // (ChatS2CStub.OnGetTroopAllState_ACK): the 3v3's is TeamLenusMatchClient, the one its
        // reconnect opens; the boss match client stays.
        [Fact]
        public void TheTroopStateClosesTheMatchClientOfItsPartyType()
        {
            var field = typeof(JDRMatchClient).GetField("Client", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var lenus = new XNet.Libs.Net.USocketClient(System.Net.IPAddress.Loopback, 1);
            var boss = new XNet.Libs.Net.USocketClient(System.Net.IPAddress.Loopback, 1);
            field.SetValue(TeamLenusMatchClient.single, lenus);
            field.SetValue(BossMatchClient.single, boss);
            try
            {
                CommonFun.CloseMatchClientByFightBossType((int)PartyType.TeamLenus);
                Assert.Null(field.GetValue(TeamLenusMatchClient.single));
                Assert.Same(boss, field.GetValue(BossMatchClient.single));
            }
            finally
            {
                field.SetValue(TeamLenusMatchClient.single, null);
                field.SetValue(BossMatchClient.single, null);
            }
        }
    }
}
