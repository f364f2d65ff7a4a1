/*
 * Friend and guild rules are checked by sending the client's own requests through the shared
 * JNetClient to a fresh game server run, with As choosing the acting account before each request
 * and Reply returning that request's answer. Each test sets its preconditions by editing the
 * Account objects directly (money, guild, membership), then checks the returned JError codes and
 * the balances left behind. Because xUnit builds the class anew for every test, each test gets its
 * own server, accounts and waiting page. The Collection attribute places this class in the same
 * xUnit collection as any other class naming it, so those never run in parallel on the shared
 * JNetClient.Obj.
 */
using System;
using System.Collections.Generic;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Social
{
    // The client's own friend and guild requests through JNetClient to the game server stand-in,
    // the one client acting as each account in turn (its header's UID and auth code), the config
    // rows the shipped bundles hold.
    [Collection("JNetClient")]
    public class SocialRuleTests : IDisposable
    {
        /// <summary>
        /// A new server run per test instance, so no account or guild state carries over between
        /// tests.
        /// </summary>
        readonly GameServerRun server = new GameServerRun("social-test");
        readonly JNetClient client = JNetClient.Obj;
        readonly Account ann, bob;

        public SocialRuleTests()
        {
            // Both accounts are seeded before Serve is called; accounts seeded later, as Cy and
            // Dan are, are added to a run already serving.
            ann = server.Seed("guest-ann", "Ann", 11);
            bob = server.Seed("guest-bob", "Bob", 22);
            server.Serve();
            // the waiting page a request opens (no page manager here)
            new UnityEngine.GameObject("PopupWaiting").AddComponent<PageWaiting>();
        }

        public void Dispose()
        {
            server.Dispose();
            // The static waiting-page reference is reset after the server stops.
            PageWaiting.obj = null;
        }

        /// <summary>
        /// Only one client exists, so every request goes out as whichever account was last passed
        /// here.
        /// </summary>
        void As(Account a) => server.As(a);
        /// <summary>
        /// Tests read m_eRetValue for the result code or deserialize m_jBuff for the payload.
        /// </summary>
        JEvent Reply() => server.Reply();

        /// <summary>
        /// Returns the friend list of whichever account As last selected.
        /// </summary>
        List<LJFriendInfo> Friends()
        {
            client.GetFriendInfos_C2S();
            var list = new GetFriendInfos_S2C();
            list.Deserialize(Reply().m_jBuff);
            return list.FriendInfos;
        }

        [Fact]
        public void AFriendRequestNeedsTheOthersAccept()
        {
            As(ann);
            client.GetRecommendedFriendInfos_C2S("Bo");
            var found = new GetRecommendedFriendInfos_S2C();
            found.Deserialize(Reply().m_jBuff);
            // The search text "Bo" must match exactly one account, Bob.
            Assert.Equal("Bob", Assert.Single(found.RecommendedInfos).CharName);
            client.SendFriendRequest_C2S(bob.UID);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            // Sending the request alone adds nobody to Ann's list.
            Assert.Empty(Friends());

            // the asker can't answer its own request
            client.FriendRequestAcceptOrRefuse_C2S(bob.UID, 1);
            Assert.Equal(JError.Error_ItsNotRequestForYou, Reply().m_eRetValue);
            Assert.Empty(Friends());

            As(bob);
            // Bob accepts Ann's request with 1; afterwards each account's list holds exactly the
            // other.
            client.FriendRequestAcceptOrRefuse_C2S(ann.UID, 1);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal("Ann", Assert.Single(Friends()).CharName);
            As(ann);
            Assert.Equal("Bob", Assert.Single(Friends()).CharName);
        }

        [Fact]
        public void AGuildNameTakenIsRefused()
        {
            // Each account gets exactly the creation price, so Ann's balance of 0 after creating
            // shows that the whole price, and nothing more, was charged.
            long price = (long)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold");
            ann.GiveMoney(EMoneyType.eGold, price);
            bob.GiveMoney(EMoneyType.eGold, price);

            As(ann);
            client.GuildCreate_REQ("Lions");
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(0, ann.Gold);

            As(bob);
            client.GuildCreate_REQ("Lions");
            Assert.Equal(JError.eFRET_GUILD_NAME_EXIST, Reply().m_eRetValue);
            // The refused creation leaves Bob's gold untouched and his GuildUID at -1.
            Assert.Equal(price, bob.Gold);
            Assert.Equal(-1, bob.GuildUID);
        }

        /// <summary>
        /// Gives the account a guild named "Lions" whose UID is the account's own UID, holding the
        /// given points, and sets the account's GuildUID to match.
        /// </summary>
        void Master(Account a, int points)
        {
            a.Guild = new Guild { UID = (int)a.UID, Name = "Lions", Point = points };
            a.GuildUID = a.Guild.UID;
        }

        // GuildGift rows: the master alone buys, with the guild's points (row 2: 50, row 1: 20 of 30)
        [Fact]
        public void AWelfareGiftTakesTheGuildsPoints_TheMasterOnly()
        {
            Master(ann, 30);
            // Bob joins only by sharing the GuildUID; he is not the master, so his purchase is
            // refused.
            bob.GuildUID = ann.GuildUID;

            As(bob);
            client.GuildBuyWelfareGift_C2S(1);
            Assert.Equal(JError.eFRET_GUILD_MASTER_NOT, Reply().m_eRetValue);
            As(ann);
            client.GuildBuyWelfareGift_C2S(2);
            // Row 2 costs 50, more than the 30 points held, so it is refused and the points stay
            // 30; row 1 then takes 20, leaving 10.
            Assert.Equal(JError.eFRET_GuildDonatePoint_NO_ENOUGH, Reply().m_eRetValue);
            Assert.Equal(30, ann.Guild.Point);
            client.GuildBuyWelfareGift_C2S(1);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(10, ann.Guild.Point);
            Assert.Equal(1, ann.Count(14001));
        }

        // GuildAttendType row 2 (30 cubic for 40 points) signs today once; today's GuildAttend gift
        // once; another day's only when signed, the week's (row 8) only with every day signed
        [Fact]
        public void TodaySignedOnce_ItsGiftDrawnOnce()
        {
            Master(ann, 0);
            ann.GiveMoney(EMoneyType.eCubic, 100);
            As(ann);
            // Signing with row 2 takes 30 of the 100 cubic (70 left) and adds 40 to both Ann's
            // donate points and the guild's points; any second sign the same day is refused.
            client.GuildSignOn_REQ(2);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            client.GuildSignOn_REQ(1);
            Assert.Equal(JError.Error_ThisTypeIsAlreadySign, Reply().m_eRetValue);
            Assert.Equal(70, ann.Cubic);
            Assert.Equal(40, ann.Get(EMoneyType.eUserDonatePoint));
            Assert.Equal(40, ann.Guild.Point);

            client.GuildAwardGift_REQ(Account.AttendDay);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            client.GuildAwardGift_REQ(Account.AttendDay);
            Assert.Equal(JError.Error_ThisSignAwardIsAlreadyGet, Reply().m_eRetValue);
            // The day after today in a 1-7 cycle: AttendDay 3 gives 4, AttendDay 7 wraps to 1.
            client.GuildAwardGift_REQ(Account.AttendDay % 7 + 1);
            Assert.Equal(JError.Error_ThisDayNotSign, Reply().m_eRetValue);
            client.GuildAwardGift_REQ(8);
            Assert.Equal(JError.Error_ThisWeekNotSignCompletly, Reply().m_eRetValue);
        }

        // GuildLv rows: the workshop goes up only below the guild's level, a skill only below the
        // workshop's; each for its level's points
        [Fact]
        public void TheWorkshopStaysBelowTheGuild_ASkillBelowTheWorkshop()
        {
            Master(ann, 200);
            As(ann);
            // At the guild's starting level both upgrades are refused and none of the 200 points
            // are spent.
            client.GuildGongbangLvUp_REQ();
            Assert.Equal(JError.eFRET_GUILD_LV_GONGBANG_LV, Reply().m_eRetValue);
            client.GuildGongbangSkillLvUp_REQ(1);
            Assert.Equal(JError.eFRET_GONGBANG_LV_SKILL_LV, Reply().m_eRetValue);
            Assert.Equal(200, ann.Guild.Point);

            // After raising the guild to level 2, the workshop and then the skill rise once each:
            // 200 - 50 - 50 = 100 points left; a second skill step is refused.
            ann.Guild.Lv = 2;
            client.GuildGongbangLvUp_REQ();
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            client.GuildGongbangSkillLvUp_REQ(1);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            client.GuildGongbangSkillLvUp_REQ(1);
            Assert.Equal(JError.eFRET_GONGBANG_LV_SKILL_LV, Reply().m_eRetValue);
            Assert.Equal(100, ann.Guild.Point);
            Assert.Equal(2, ann.Guild.GongbangLv);
        }

        // GuildTask_reward row 1 costs 1000 gold (its Consume): refused when short, then taken; one
        // team an account
        [Fact]
        public void APostRewardTeamCostsItsRowsConsume_OneAnAccount()
        {
            Master(ann, 0);
            As(ann);
            // With no gold the publish is refused and no team is created; after 1500 is given, it
            // succeeds and leaves 500.
            client.GuildTaskPublish_C2S(1);
            Assert.Equal(JError.eFRET_GOLD_NOT_ENOUGH, Reply().m_eRetValue);
            Assert.Empty(ann.Guild.PostTeams);
            ann.GiveMoney(EMoneyType.eGold, 1500);
            client.GuildTaskPublish_C2S(1);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(500, ann.Gold);
            // Ann is already in the team she published, so publishing another row is refused.
            client.GuildTaskPublish_C2S(2);
            Assert.Equal(JError.Error_GuildTaskYouAlreadyInTeam, Reply().m_eRetValue);
            Assert.Single(ann.Guild.PostTeams);
        }

        // a post reward team takes three at most (the client's MAX_MEMBER_COUNT), members of its guild
        [Fact]
        public void APostRewardTeamTakesThreeAtMost()
        {
            Master(ann, 0);
            // A team already holding Ann, ending an hour from now, so joins are tested against an
            // open team.
            var team = new PostTeam { Id = 7, Type = 1, End = DateTime.Now.AddHours(1) };
            team.Members.Add(ann.UID);
            ann.Guild.PostTeams.Add(team);
            Account cy = server.Seed("guest-cy", "Cy", 33), dan = server.Seed("guest-dan", "Dan", 44);

            As(bob);
            client.GuildTaskJoinTeam_C2S(7);
            // Bob is refused before his GuildUID is set to Ann's guild.
            Assert.Equal(JError.Error_NotInGuild, Reply().m_eRetValue);
            foreach (Account a in new[] { bob, cy, dan }) a.GuildUID = ann.GuildUID;
            client.GuildTaskJoinTeam_C2S(7);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            As(cy);
            client.GuildTaskJoinTeam_C2S(7);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            As(dan);
            client.GuildTaskJoinTeam_C2S(7);
            Assert.Equal(JError.Error_GuildTaskTeamNumAlreadyReachTopLimit, Reply().m_eRetValue);
            // Members stay in join order; Dan, the fourth, was refused and is not added.
            Assert.Equal(new[] { ann.UID, bob.UID, cy.UID }, team.Members);
        }
    }
}
