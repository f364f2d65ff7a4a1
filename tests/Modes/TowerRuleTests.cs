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
            account = server.SeedFighter("tower-guest", "Climber", 1, 1, 0);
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

        // a request the client's own code sends: its reply's error
        JError Send(Action request) => server.Send(request).m_eRetValue;

        [Fact]
        public void A_floor_opens_only_after_the_one_before_and_its_first_clear_is_given_once()
        {
            Assert.Equal(JError.Error_TowerPreChallengeFloorNotPass, Send(() => client.RequestFigtTourBattleStart(2)));
            Assert.Equal(JError.Error_TowerFloorNotReachAndNotSweep, Send(() => client.RequestFigtTourSweap(1, 1)));

            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleStart(1)));
            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleEnd(1, true)));
            Assert.Equal(1, account.TowerTop);
            Assert.Equal(600, account.Gold);
            Assert.Equal(50, account.Cubic);

            // a second report of the one battle gives nothing
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Send(() => client.RequestFigtTourBattleEnd(1, true)));
            Assert.Equal(600, account.Gold);

            // a cleared floor is swept for its reward alone; the next floor is open
            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourSweap(1, 2)));
            Assert.Equal(800, account.Gold);
            Assert.Equal(50, account.Cubic);
            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleStart(2)));
        }

        [Fact]
        public void Challenges_run_out_and_a_bought_one_is_refused_until_the_account_can_pay()
        {
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleStart(1)));
                Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleEnd(1, false)));
            }
            Assert.Equal(0, account.TowerTop);
            Assert.Equal(JError.Error_TowerChallengeNumNotEnough, Send(() => client.RequestFigtTourBattleStart(1)));

            Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Send(() => client.RequestBuyChallengeNum(1)));
            account.GiveMoney(EMoneyType.eCubic, 60);
            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestBuyChallengeNum(1)));
            Assert.Equal(10, account.Cubic);
            Assert.Equal(JError.eFRET_OK, Send(() => client.RequestFigtTourBattleStart(1)));
        }
    }
}
