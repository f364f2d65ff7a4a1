using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GameServer;
using JClass;
using JEvtSys;
using Nettention.Proud;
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

    /// <summary>
    /// The chat server's troop fight round as JDRChatClient and PageFormATeamFightWaiting use it (the
    /// client's ChatC2S proxy and ChatS2C stub on a NetClient): the leader's request (the party type after
    /// the members in the users buffer) reaches the members; the start goes through only when every member
    /// agreed, and the members are told.
    /// </summary>
    public class TroopFightRuleTests
    {
        class Member : IDisposable
        {
            public readonly NetClient Net = new NetClient();
            public readonly ChatC2S.Proxy Proxy = new ChatC2S.Proxy();
            public readonly ChatS2C.Stub Stub = new ChatS2C.Stub();
            public int RequestType = -1, Agreed;
            public bool? CanFight, ToldCanFight;

            public Member(int port, long uid)
            {
                bool joined = false, logged = false;
                Net.AttachProxy(Proxy);
                Net.AttachStub(Stub);
                Net.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
                Stub.Login_ACK = (remote, rc, ok, channel, buff) => logged = ok;
                Stub.TroopRequestFight_NOT = (remote, rc, troop, from, msg, ok, type, matching) => { RequestType = type; return true; };
                Stub.TroopAgreeFight_ACK = (remote, rc, ret, troop, who, msg, states) => { Agreed++; return true; };
                Stub.TroopStartFight_ACK = (remote, rc, ret, canFight, states) => { CanFight = canFight; return true; };
                Stub.TroopStartFight_NOT = (remote, rc, ret, troop, msg, canFight, states) => { ToldCanFight = canFight; return true; };
                var cp = new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)port, protocolVersion = new Nettention.Proud.Guid() };
                cp.protocolVersion.Set(JP2P.Vars.m_Version);
                Assert.True(Net.Connect(cp));
                Until(() => joined);
                Proxy.Login_REQ(HostID.HostID_Server, RmiContext.ReliableSend, uid, 7);
                Until(() => logged);
            }

            public void Until(Func<bool> done)
            {
                var clock = Stopwatch.StartNew();
                while (!done())
                {
                    Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
                    Net.FrameMove();
                    Thread.Sleep(2);
                }
            }

            public void Dispose() => Net.Dispose();
        }

        static JEventBuff Users(params long[] ids) => new JEventBuff().Put(new List<long>(ids));

        [Fact]
        public void TheStartWaitsForEveryMembersAgreement()
        {
            var users = new Dictionary<long, ChatServer.ChatUser>
            {
                [1001] = new ChatServer.ChatUser { AccountUID = 1001, AuthCode = 7, Nick = "Ann" },
                [1002] = new ChatServer.ChatUser { AccountUID = 1002, AuthCode = 7, Nick = "Bob" },
            };
            using var server = new ChatServer.ChatServer(uid => users.TryGetValue(uid, out var u) ? u : null);
            server.Start(0);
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
    }
}
