using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using GameServer;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The knight trial through the host (its own process, driven through its console): a returning
    // account leading a troop of its own opens the activity dungeons from the town's button
    // (MainUiFunClient 15103, PopupTeamDungeon), the knight trial tab (the game server's state),
    // and fights: BossMatchClient logs in at B[3], the troop's waiting popup counts its time down and
    // starts through the chat server, the boss adventure server opens the battle room of the trial's
    // first order (Dungeon 9201) with the dungeon's monsters; the room's battle is fought to the
    // boss's fall and its end gives the row's reward; the client goes back to the town.
    public class TeamDungeonJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        [Fact]
        public void The_knight_trial_is_fought_in_a_battle_room_and_its_order_cleared()
        {
            string run = HostProcess.NewRun("modes-knight");
            Account a = HostProcess.SeedGuest(run, "guestknight", "Kai", out Accounts store);
            HostProcess.FightTeam(a, 1, 2, 3);
            a.Troop = a.UID;
            a.TroopType = 1;
            a.TroopMinLevel = 1;
            a.TroopMaxLevel = 100;
            a.TroopMembers.Add(a.UID);
            store.Save();

            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
                host.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC15103"));

                string tab = P + "popupteamdungeon.prefab/board/Tabs/btn_tab1";
                Assert.True(HostProcess.Until(() => host.ScreenShows(tab), 30));
                host.Send("click " + tab);
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupteamdungeon.prefab/board/Trial/txt_order \"0 / 2\""), 30));
                host.Send("click " + P + "popupteamdungeon.prefab/board/Trial/btn_fight");
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupformateamfightwaiting.prefab/obj_board/obj_down_info/btn_agree"), 30));

                // the waiting time (20 s) runs out with no other member: the leader's start goes
                Assert.True(HostProcess.Until(() => { host.Send("frames 100"); return host.Count("BossServer: knight trial 9201 room") > 0; }, 120));
                Assert.True(HostProcess.Until(() => { host.Send("frames 100"); return host.Count("BossServer: knight trial 9201 won by \"Kai\"") > 0; }, 180));
                Assert.True(host.Count("battle server: room 1 ends: camp 1 wins") > 0);
                // the end's title, then the town again: the loads of the town, the battle and the town
                Assert.True(HostProcess.Until(() => { host.Send("frames 100"); return host.Count("load scene finish") >= 3; }, 60));
                Assert.Equal(0, host.Count("Exception"));

                Account after = null;
                Assert.True(HostProcess.Until(() =>
                {
                    try { after = Accounts.Load(Accounts.FileIn(run)).All[0]; return after.KnightOrder == 1; }
                    catch (Exception) { return false; }
                }, 10));
                Assert.Equal(2, after.Count(15002));                            // GainID 15001's pool
                Assert.Equal(0, after.TeamFighting);
            }
        }
    }

    // The rules the team dungeons rest on (GameServer.TeamDungeons, which the boss adventure server
    // calls at a troop's start and at its room's end; the tabs' state through the client's own
    // requests), with the shipped rows: KnightDungeon 9201 (order 1) and 9202 (order 2), GainID 15001
    // (item 15002 x2), FriendGainID 15002 (item 15001 x1); TyrantDungeon 9211 (difficulty 0, level 1)
    // and 9212 (difficulty 1, level 5); TyrantGroup 9201 (3 fights a day).
    [Collection("JNetClient")]
    public class TeamDungeonRuleTests : IDisposable
    {
        readonly GameServerRun run = new GameServerRun("modes-team");
        readonly Account ann, bob;

        public TeamDungeonRuleTests()
        {
            ann = run.Seed("team-ann", "Ann", 1);
            bob = run.Seed("team-bob", "Bob", 2);
            run.Serve();
            run.As(ann);
        }

        public void Dispose() => run.Dispose();

        JEvent Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
            return run.Reply();
        }

        [Fact]
        public void A_won_trial_clears_the_leaders_order_once_and_a_member_past_it_gets_the_friend_reward()
        {
            bob.KnightOrder = 1;
            int dun = TeamDungeons.Start(JDict.EDunType.eKinght, 0, new List<Account> { ann, bob }, out JError error);
            Assert.Equal(9201, dun);                                            // the leader's next order
            foreach (Account a in new[] { ann, bob })
                Assert.True(TeamDungeons.Finish(a, dun, true, new JDropInfo(), new List<JMoneyInfo>()));
            Assert.Equal(1, ann.KnightOrder);
            Assert.Equal(2, ann.Count(15002));
            Assert.Equal(1, bob.Count(15001));
            Assert.Equal(0, bob.Count(15002));
            Assert.False(TeamDungeons.Finish(ann, dun, true, new JDropInfo(), new List<JMoneyInfo>()));
            Assert.Equal(2, ann.Count(15002));

            var info = new KinghtInfo_S2C();
            info.Deserialize(Send(() => run.Client.RequestKinghtInfo()).m_jBuff);
            Assert.Equal(1, info.pOrder);
            Assert.Equal(2, info.sOrder);
            Assert.Equal(1, info.attacktimes);
            Assert.Equal(9202, TeamDungeons.Start(JDict.EDunType.eKinght, 0, new List<Account> { ann }, out error));
        }

        [Fact]
        public void The_master_challenge_needs_its_level_and_its_fights_of_the_day_run_out()
        {
            Assert.Equal(0, TeamDungeons.Start(JDict.EDunType.eKingChallenge, 1, new List<Account> { ann }, out JError error));
            Assert.Equal(JError.eFRET_LIMIT_LV, error);

            int dun = TeamDungeons.Start(JDict.EDunType.eKingChallenge, 0, new List<Account> { ann }, out error);
            Assert.Equal(9211, dun);
            Assert.True(TeamDungeons.Finish(ann, dun, false, new JDropInfo(), new List<JMoneyInfo>()));
            Assert.Empty(ann.TyrantCleared);                                     // a lost fight clears nothing
            Assert.Equal(0, ann.Count(15002));
            TeamDungeons.Start(JDict.EDunType.eKingChallenge, 0, new List<Account> { ann }, out error);
            Assert.True(TeamDungeons.Finish(ann, dun, true, new JDropInfo(), new List<JMoneyInfo>()));
            Assert.Equal(new List<int> { 0 }, ann.TyrantCleared);

            var info = new TyrantInfo_S2C();
            info.Deserialize(Send(() => run.Client.RequestTyrantInfo()).m_jBuff);
            Assert.Equal(9201, info.TyrantGroupId);
            Assert.Equal(new List<bool> { true, false }, info.statelist);
            Assert.Equal(2, info.attacktimes);

            Assert.Equal(9211, TeamDungeons.Start(JDict.EDunType.eKingChallenge, 0, new List<Account> { ann }, out error));
            Assert.Equal(0, TeamDungeons.Start(JDict.EDunType.eKingChallenge, 0, new List<Account> { ann }, out error));
            Assert.Equal(JError.eFRET_PLAY_NOTENABLE, error);
        }
    }
}
