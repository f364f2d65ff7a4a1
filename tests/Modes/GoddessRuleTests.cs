/*
 * Plays the goddess dungeons through the client's own requests as one seeded account, Ann, chosen
 * with run.As so later sends need no account. Each fight is a start followed by a finish that
 * carries the points, and the test follows how rewards, difficulty and the day's fights change
 * from one fight to the next.
 */
using System;
using System.Collections.Generic;
using GameServer;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The rules the goddess rests on: the client's own requests (JNetClient) to the game server
    // stand-in, with the shipped rows (Dungeon 9004 and 9005 of type 11, difficulties 1 and 2, 5
    // stamina; ActivityDupReward 9004: thresholds 1-4 points, drop lists 15001 x3 and 15002;
    // static_var: open all day, 3 fights a day).
    [Collection("JNetClient")]
    public class GoddessRuleTests : IDisposable
    {
        readonly GameServerRun run = new GameServerRun("modes-goddess");
        readonly Account ann;

        public GoddessRuleTests()
        {
            ann = run.SeedFighter("goddess-ann", "Ann", 1, 1, 20);
            run.Serve();
            run.As(ann);
        }

        public void Dispose() => run.Dispose();

        /// <summary>
        /// Asserts that both the start and the finish succeed, so a refused step fails the test
        /// here; the finish's reply is read back as its ack.
        /// </summary>
        LJGuardianGoddessFinish_Ack Fight(int dun, int points)
        {
            Assert.Equal(JError.eFRET_OK, run.Send(() => run.Client.DunGoddessStart_REQ(new List<short> { 1 })).m_eRetValue);
            JEvent end = run.Send(() => run.Client.DunGoddessFinish_REQ(points, dun, 30));
            Assert.Equal(JError.eFRET_OK, end.m_eRetValue);
            var ack = new LJGuardianGoddessFinish_Ack();
            ack.Deserialize(end.m_jBuff);
            return ack;
        }

        [Fact]
        public void The_points_reached_give_their_rewards_once_and_a_pass_opens_the_next_difficulty()
        {
            LJGuardianGoddessFinish_Ack first = Fight(9004, 3);
            Assert.Equal(3, first.DropInfo.Count);                       // thresholds 1, 2 and 3
            Assert.False(first.IsPass);
            Assert.Equal(15, ann.Gogi);
            long items = ann.Count(15002);
            // A second finish without a new start is refused and gives no items, so it does not
            // pay out threshold 4.
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, run.Send(() => run.Client.DunGoddessFinish_REQ(4, 9004, 30)).m_eRetValue);
            Assert.Equal(items, ann.Count(15002));
            // Raising the difficulty is refused until a fight has passed.
            Assert.Equal(JError.eFRET_GODDESS_HARD_NOT_UP, run.Send(() => run.Client.DunGoddessUpHard_Req()).m_eRetValue);

            // Reaching 4 points, the last threshold, passes the dungeon and opens the next
            // difficulty.
            LJGuardianGoddessFinish_Ack second = Fight(9004, 4);
            Assert.True(second.IsPass);
            Assert.True(second.IsHardUp);
            Assert.Equal(4, second.maxProcess);
            Assert.Equal(JError.eFRET_OK, run.Send(() => run.Client.DunGoddessUpHard_Req()).m_eRetValue);

            JEvent info = run.Send(() => run.Client.eGuardianGoddessInfo_REQ());
            var goddess = new LJGuardianGoddessInfo();
            goddess.Deserialize(info.m_jBuff);
            Assert.Equal(2, goddess.HardLevel);
            Assert.Equal(9005, goddess.DunId);
            // Difficulty 2 leads to dungeon 9005, and two of the day's three fights are used.
            Assert.Equal(1, goddess.RemainNum);

            // The third fight counts even with 0 points, so a fourth start is refused.
            Fight(9005, 0);
            Assert.Equal(JError.eFRET_GODDESS_TIMES_NOT_ENOUGH, run.Send(() => run.Client.DunGoddessStart_REQ(new List<short> { 1 })).m_eRetValue);
        }
    }
}
