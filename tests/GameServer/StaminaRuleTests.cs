using System;
using System.Collections.Generic;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.GameServer
{
    // The stamina's rules, on a clock the test sets (Account.Clock), through the client's own
    // requests (JNetClient) to the game server stand-in, with the shipped rows (StaticInfo
    // GogiRecTime 6 minutes, MaxGogi 60; Dungeon 1: 5 stamina, 10 account exp; AccountLevel 2:
    // BonusGogi 24 at 100 exp).
    [Collection("JNetClient")]
    public class StaminaRuleTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("stamina-test");
        readonly DateTime t0 = new DateTime(2030, 1, 1, 12, 0, 0);
        DateTime now;

        public StaminaRuleTests()
        {
            now = t0;
            Account.Clock = () => now;
        }

        public void Dispose()
        {
            Account.Clock = () => DateTime.Now;
            server.Dispose();
        }

        // the stamina and its seconds to the next point, as OnDynamicDataUpdate_ACK reads them
        (short gogi, int remain) Update()
        {
            JEvent e = server.Send(() => server.Client.DynamicDataUpdate_REQ());
            Assert.Equal(JError.eFRET_OK, e.m_eRetValue);
            short gogi = 0;
            int remain = 0;
            e.Read().Get(ref gogi).Get(ref remain);
            return (gogi, remain);
        }

        [Fact]
        public void Stamina_gains_a_point_every_GogiRecTime_minutes_up_to_MaxGogi_and_a_spent_point_starts_the_period()
        {
            Account a = server.SeedFighter("stamina-guest", "Runner", 1, 1, 50);
            server.Serve();
            server.As(a);

            Assert.Equal(((short)50, 360), Update());
            now = t0.AddMinutes(13);
            Assert.Equal(((short)52, 300), Update());
            now = t0.AddHours(2);
            Assert.Equal(((short)60, 0), Update());

            // the dungeon's 5 taken at the cap: the next point comes a period after it
            now = t0.AddHours(3);
            JEvent start = server.Send(() => server.Client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 }));
            Assert.Equal(JError.eFRET_OK, start.m_eRetValue);
            now = now.AddMinutes(5);
            Assert.Equal(((short)55, 60), Update());
            now = now.AddMinutes(1);
            Assert.Equal(((short)56, 360), Update());
        }

        [Fact]
        public void A_level_up_gives_its_BonusGogi_past_the_cap_where_no_point_is_gained()
        {
            GameServerRun.BattleGoldCounter();
            Account a = server.SeedFighter("stamina-guest2", "Climber", 1, 1, 60);
            a.Exp = 95;
            server.Serve();
            server.As(a);

            Assert.Equal(JError.eFRET_OK, server.Send(() => server.Client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 })).m_eRetValue);
            JEvent finish = server.Send(() => server.Client.DunAdvFinish_REQ(1, true, 3, new List<long>()));
            Assert.Equal(JError.eFRET_OK, finish.m_eRetValue);
            bool win = false, levelUp = false;
            int gold = 0;
            var drop = new JDropInfo();
            var expGogi = new JAccountExpGogiInfo();
            finish.Read().Get(ref win).Get(ref drop).Get(ref gold).Get(ref expGogi).Get(ref levelUp);
            Assert.True(levelUp);
            Assert.Equal(55 + 24, expGogi.m_sGogi);
            // the hero the start sent back got the UnitExp, though the finish names none (a new account's empty party)
            Assert.Equal(10, a.Units[a.FightTeam[0]].Exp);

            now = t0.AddHours(1);
            Assert.Equal(((short)79, 0), Update());
        }
    }
}
