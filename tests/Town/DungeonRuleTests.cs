using System;
using System.Collections.Generic;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Town
{
    // The rules the adventure dungeon rests on: the client's own requests (JNetClient) to the game
    // server stand-in, with the shipped config rows (Dungeon 1: 5 stamina, 100 gold, 10 account and
    // unit exp; Dungeon 2 opens once 1 is cleared).
    [Collection("JNetClient")]
    public class DungeonRuleTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("town-dun-test");
        readonly JNetClient client = JNetClient.Obj;
        readonly Account account;

        public DungeonRuleTests()
        {
            account = server.Seed("town-guest", "Walker", 1);
            server.Serve();
            server.As(account);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        // a request the client's own code sends (queued before PushSendEvt opens the waiting page,
        // which this process, with no UI, can't)
        void Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
        }

        [Fact]
        public void A_dungeon_takes_its_stamina_rewards_its_win_once_and_is_refused_when_stamina_is_short()
        {
            GameServerRun.BattleGoldCounter();
            Unit hero = account.GiveUnit(1);
            account.GiveMoney(EMoneyType.eGogi, 7);

            Send(() => client.DunAdvStart_REQ(2, 0, 0, new List<short> { 1 }));
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, server.Reply().m_eRetValue);

            Send(() => client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 }));
            JEvent start = server.Reply();
            Assert.Equal(JError.eFRET_OK, start.m_eRetValue);
            var prepare = new LJDunFightPrepare_S2C();
            prepare.Deserialize(start.Read());
            Assert.Equal(2, prepare.CurGogi);
            Assert.Equal(hero.UID, prepare.Units.Units[0].m_nUnitUID);

            Send(() => client.DunAdvFinish_REQ(1, true, 3, new List<long> { hero.UID }));
            Assert.Equal(JError.eFRET_OK, server.Reply().m_eRetValue);
            Assert.Equal(100, account.Gold);
            Assert.Equal(10, account.Exp);
            Assert.Equal(10, hero.Exp);

            Send(() => client.DunAdvFinish_REQ(1, true, 3, new List<long> { hero.UID }));
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, server.Reply().m_eRetValue);
            Assert.Equal(100, account.Gold);

            Send(() => client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 }));
            Assert.Equal(JError.eFRET_GOGI_NOT_ENOUGH, server.Reply().m_eRetValue);
            Assert.Equal(2, account.Gogi);
        }
    }
}
