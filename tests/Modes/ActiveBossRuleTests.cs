using System;
using System.Collections.Generic;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The rules the active boss rests on: the client's own requests (JNetClient) to the game server
    // stand-in, with the shipped rows (Dungeon 9003 of type 10: 5 stamina, 200 gold, drop list 15001;
    // static_var: open all day, 3 fights a day; RankingList 1: levels 1-10).
    [Collection("JNetClient")]
    public class ActiveBossRuleTests : IDisposable
    {
        readonly GameServerRun run = new GameServerRun("modes-boss");
        readonly Account ann, bob;

        public ActiveBossRuleTests()
        {
            ann = run.SeedFighter("boss-ann", "Ann", 1, 1, 10);
            bob = run.SeedFighter("boss-bob", "Bob", 2, 1, 10);
            run.Serve();
            Info.curSelectedDunID = 9003;
        }

        public void Dispose() => run.Dispose();

        /// <summary>
        /// Returns the start's error without sending a finish when the start is refused; otherwise
        /// the finish reports one unit, 103, dealing the given hurt over 30 seconds.
        /// </summary>
        JError Fight(Account a, int hurt)
        {
            JError start = run.Send(a, () => run.Client.DunEvilStart_REQ(new List<short> { 1 })).m_eRetValue;
            if (start != JError.eFRET_OK) return start;
            var damages = new Dictionary<int, DunEvilDamage> { { 103, new DunEvilDamage { unitID = 103, damageHp = hurt, time = 30 } } };
            return run.Send(a, () => run.Client.DunEvilFinish_REQ(9003, damages, 0.5f, 30)).m_eRetValue;
        }

        [Fact]
        public void A_fight_takes_stamina_reports_its_hurt_once_and_ranks_the_best_of_the_day()
        {
            Assert.Equal(JError.eFRET_OK, Fight(ann, 700));
            Assert.Equal(5, ann.Gogi);
            Assert.Equal(200, ann.Gold);
            // A finish with no start in progress is refused and pays no gold a second time.
            var again = new Dictionary<int, DunEvilDamage> { { 103, new DunEvilDamage { damageHp = 9999 } } };
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, run.Send(ann, () => run.Client.DunEvilFinish_REQ(9003, again, 1f, 10)).m_eRetValue);
            Assert.Equal(200, ann.Gold);

            Assert.Equal(JError.eFRET_OK, Fight(ann, 300));
            Assert.Equal(JError.eFRET_OK, Fight(bob, 500));

            JEvent harm = run.Send(ann, () => run.Client.DunEvilHarmRankList_REQ());
            var records = new DunEvilInfo_S2C();
            records.Deserialize(harm.m_jBuff);
            // The records list each of Ann's fights in the order fought.
            Assert.Equal(new[] { 700, 300 }, records.recordList.ConvertAll(l => l[0].damageHp));

            JEvent rank = run.Send(bob, () => run.Client.DunEvilRankList_REQ(1, 0));
            var list = new DunEvilRankList_Ack();
            list.Deserialize(rank.m_jBuff);
            // The rank keeps each account's best fight of the day, so Ann shows 700, not 700 +
            // 300, ahead of Bob's 500.
            Assert.Equal(new[] { "Ann", "Bob" }, list.RabkList.ConvertAll(e => e.CharName));
            Assert.Equal(new[] { 700, 500 }, list.RabkList.ConvertAll(e => e.TotalDamage));
        }

        [Fact]
        public void The_day_fights_and_the_stamina_run_out()
        {
            // Two fights of 5 stamina use up all of Ann's stamina, so the third start is refused
            // for stamina and counts no fight.
            Assert.Equal(JError.eFRET_OK, Fight(ann, 1));
            Assert.Equal(JError.eFRET_OK, Fight(ann, 1));
            Assert.Equal(JError.eFRET_GOGI_NOT_ENOUGH, Fight(ann, 1));
            ann.GiveMoney(EMoneyType.eGogi, 10);
            Assert.Equal(JError.eFRET_OK, Fight(ann, 1));
            // With 10 more stamina, the third fight of the day goes through; the fourth meets the
            // limit of 3 while 5 stamina is still left.
            Assert.Equal(JError.eFRET_PLAY_NOTENABLE, Fight(ann, 1));
        }
    }
}
