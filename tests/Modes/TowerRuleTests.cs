using System;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The rules the tower rests on: the client's own tower requests (JNetClient) to the game server
    // stand-in, with the shipped rows (TowerDun floors 1-3, floor 1's first clear 500 gold and 50
    // cubic, its reward 100 gold; static_var: 3 challenges and 5 sweeps a day, a challenge bought
    // for 50 cubic).
    [Collection("JNetClient")]
    public class TowerRuleTests : IDisposable
    {
        readonly GameServerRun server = new GameServerRun("modes-tower-test");
        readonly JNetClient client = JNetClient.Obj;
        readonly Account account;
        readonly JAccountInfo infoBefore = Info.jAccountInfo;

        public TowerRuleTests()
        {
            account = server.Seed("tower-guest", "Climber", 1);
            account.FightTeam.Add(account.GiveUnit(1).UID);
            // the team the client's challenge request names (Info's fight team)
            Info.jAccountInfo = account.Info();
            server.Serve();
            server.As(account);
        }

        public void Dispose()
        {
            Info.jAccountInfo = infoBefore;
            server.Dispose();
        }

        // a request the client's own code sends (queued before PushSendEvt opens the waiting page,
        // which this process, with no UI, can't)
        void Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
        }

        JError Reply() => server.Reply().m_eRetValue;

        [Fact]
        public void A_floor_opens_only_after_the_one_before_and_its_first_clear_is_given_once()
        {
            Send(() => client.RequestFigtTourBattleStart(2));
            Assert.Equal(JError.Error_TowerPreChallengeFloorNotPass, Reply());
            Send(() => client.RequestFigtTourSweap(1, 1));
            Assert.Equal(JError.Error_TowerFloorNotReachAndNotSweep, Reply());

            Send(() => client.RequestFigtTourBattleStart(1));
            Assert.Equal(JError.eFRET_OK, Reply());
            Send(() => client.RequestFigtTourBattleEnd(1, true));
            Assert.Equal(JError.eFRET_OK, Reply());
            Assert.Equal(1, account.TowerTop);
            Assert.Equal(600, account.Gold);
            Assert.Equal(50, account.Cubic);

            // a second report of the one battle gives nothing
            Send(() => client.RequestFigtTourBattleEnd(1, true));
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Reply());
            Assert.Equal(600, account.Gold);

            // a cleared floor is swept for its reward alone; the next floor is open
            Send(() => client.RequestFigtTourSweap(1, 2));
            Assert.Equal(JError.eFRET_OK, Reply());
            Assert.Equal(800, account.Gold);
            Assert.Equal(50, account.Cubic);
            Send(() => client.RequestFigtTourBattleStart(2));
            Assert.Equal(JError.eFRET_OK, Reply());
        }

        [Fact]
        public void Challenges_run_out_and_a_bought_one_is_refused_until_the_account_can_pay()
        {
            for (int i = 0; i < 3; i++)
            {
                Send(() => client.RequestFigtTourBattleStart(1));
                Assert.Equal(JError.eFRET_OK, Reply());
                Send(() => client.RequestFigtTourBattleEnd(1, false));
                Assert.Equal(JError.eFRET_OK, Reply());
            }
            Assert.Equal(0, account.TowerTop);
            Send(() => client.RequestFigtTourBattleStart(1));
            Assert.Equal(JError.Error_TowerChallengeNumNotEnough, Reply());

            Send(() => client.RequestBuyChallengeNum(1));
            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Reply());
            account.GiveMoney(EMoneyType.eCubic, 60);
            Send(() => client.RequestBuyChallengeNum(1));
            Assert.Equal(JError.eFRET_OK, Reply());
            Assert.Equal(10, account.Cubic);
            Send(() => client.RequestFigtTourBattleStart(1));
            Assert.Equal(JError.eFRET_OK, Reply());
        }
    }
}
