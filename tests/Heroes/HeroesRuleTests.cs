using System;
using System.Collections.Generic;
using System.Linq;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Heroes
{
    // The rules the hero, summon and quest jobs rest on: the client's own requests (JNetClient) to the
    // game server stand-in, with the shipped config rows; each test checks what the account pays or
    // gets and the refusal the client shows.
    [Collection("JNetClient")]
    public class HeroesRuleTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("heroes-test");
        readonly JNetClient client = JNetClient.Obj;
        readonly Account account;

        public HeroesRuleTests()
        {
            account = server.Seed("heroes-guest", "Hero", 1);
            server.Serve();
            server.As(account);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        // a request the client's own code sends; the request is queued before PushSendEvt opens the
        // waiting page, which this process (no UI) can't
        void Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
        }

        // 12003 is an exp potion of 100 exp; the account's level (exp 100: level 2) caps a hero at 299 exp
        [Fact]
        public void Exp_potions_are_taken_from_the_bag_and_refused_when_the_bag_holds_fewer()
        {
            account.Exp = 100;
            Unit hero = account.GiveUnit(12001);
            account.GiveItem(12003, 3);

            Send(() => client.UnitExpPotion_REQ(hero.UID, 12003, 2));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(200, hero.Exp);
            Assert.Equal(1, account.Count(12003));

            Send(() => client.UnitExpPotion_REQ(hero.UID, 12003, 2));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(200, hero.Exp);
            Assert.Equal(1, account.Count(12003));
        }

        // a skill's next level costs its UnitSkillLevel row's gold for the skill's slot (level 2: 100)
        [Fact]
        public void A_skill_level_takes_its_gold_and_is_refused_when_the_gold_is_short()
        {
            Unit hero = account.GiveUnit(12001);
            hero.Exp = 300;     // unit level 3
            account.GiveMoney(EMoneyType.eGold, 150);

            Send(() => client.SkillLevelUp_REQ(hero.UID, 101, 0));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(2, hero.SkillLv[0]);
            Assert.Equal(50, account.Gold);

            Send(() => client.SkillLevelUp_REQ(hero.UID, 101, 0));
            Assert.Equal(JError.eFRET_GOLD_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(2, hero.SkillLv[0]);
            Assert.Equal(50, account.Gold);
        }

        // a grade up (Unit 12001's columns, grade 1): unit level 2, two 12005 and 500 gold; refused
        // below the level and when the items are short, nothing taken
        [Fact]
        public void A_grade_up_takes_its_items_and_gold_and_is_refused_below_the_level_or_short_of_items()
        {
            Unit hero = account.GiveUnit(12001);
            account.GiveItem(12005, 1);
            account.GiveMoney(EMoneyType.eGold, 600);

            Send(() => client.HeroUpGrade_C2S(12001));
            Assert.Equal(JError.Error_HeroLevelNotEnough, server.Reply().m_eRetValue);

            hero.Exp = 100;     // unit level 2
            Send(() => client.HeroUpGrade_C2S(12001));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(1, hero.Grade);
            Assert.Equal(600, account.Gold);

            account.GiveItem(12005, 1);
            Send(() => client.HeroUpGrade_C2S(12001));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(2, hero.Grade);
            Assert.Equal(0, account.Count(12005));
            Assert.Equal(100, account.Gold);
        }

        // a promotion (HeroUpStar) to grade 2 takes UnitGrade row 2's 10 pieces and 1000 gold, refused
        // short of pieces; a soul exchange takes Unit 12001's SoulExchange (10) hero souls a piece,
        // refused short of souls
        [Fact]
        public void A_promotion_takes_its_pieces_and_gold_and_a_soul_exchange_its_souls_refused_when_short()
        {
            Unit hero = account.GiveUnit(12001);
            account.Pieces[12001] = 9;
            account.GiveMoney(EMoneyType.eGold, 1000);
            account.GiveItem(12002, 15);

            Send(() => client.UnitPromotion_REQ(12001));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(1, hero.Grade);

            Send(() => client.UnitSoulExchange_REQ(12001, 1));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(10, account.Pieces[12001]);
            Assert.Equal(5, account.Count(12002));
            Send(() => client.UnitSoulExchange_REQ(12001, 1));
            Assert.Equal(JError.eFRET_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(5, account.Count(12002));

            Send(() => client.UnitPromotion_REQ(12001));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(2, hero.Grade);
            Assert.Equal(0, account.Pieces[12001]);
            Assert.Equal(0, account.Gold);
        }

        // the ten pull (Dimension row 4) costs 900 cubic and gives ten rewards of the row's preview:
        // heroes new to the account join its heroes, the others come as hero souls
        [Fact]
        public void A_ten_pull_takes_its_cubic_and_gives_heroes_and_is_refused_when_the_cubic_is_short()
        {
            account.GiveMoney(EMoneyType.eCubic, 899);
            Send(() => client.DimensionPull_REQ(4));
            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(899, account.Cubic);
            Assert.Empty(account.Units);

            account.GiveMoney(EMoneyType.eCubic, 1);
            Send(() => client.DimensionPull_REQ(4));
            JEvent pull = server.Reply();
            Assert.Equal(JError.eFRET_OK, pull.m_eRetValue);
            Assert.Equal(0, account.Cubic);
            byte type = 0;
            var money = new JMoneyInfo();
            var drop = new JDropInfo();
            pull.Read().Get(ref type).Get(ref money).Get(ref drop);
            Assert.Equal(account.Units.Count, drop.UnitInfos.Count);
            Assert.NotEmpty(account.Units);
            Assert.Equal(10, drop.UnitInfos.Count + drop.Commons.Count(c => c.SourceID > 0 || c.ConfigId == 12003));
        }

        // quest 10's step waits for the guide 12001; once it is done its reward (300 gold) is given once
        [Fact]
        public void A_done_quest_step_gives_its_reward_once()
        {
            Send(() => client.GetQuestReward_REQ(10, 1, 1));
            Assert.Equal(JError.Error_QuestNotCompleteSoCannotGetReward, server.Reply().m_eRetValue);

            Info.questCompList.Clear();
            Send(() => client.QuestGuideFinish_REQ((int)EQuestProgType.EQPT_DEATH, 12001));
            Assert.Equal(EEventID.eQuestGuideFinish_ACK, server.Reply().m_eEventID);
            Assert.Contains(new KeyValuePair<short, byte>(10, 1), Info.questCompList);

            Send(() => client.GetQuestReward_REQ(10, 1, 1));
            JEvent reward = server.Reply();
            Assert.Equal(EEventID.eQuestReward_ACK, reward.m_eEventID);
            Assert.Equal(JError.eFRET_OK, reward.m_eRetValue);
            Assert.Equal(300, account.Gold);

            Send(() => client.GetQuestReward_REQ(10, 1, 1));
            Assert.Equal(JError.Error_NoQuestRewardToGet, server.Reply().m_eRetValue);
            Assert.Equal(300, account.Gold);
        }
    }
}
