/*
 * Exercises the dwarven mine two ways: an end-to-end run that drives the host process's console
 * until a seeded account has harvested a mine and claimed its rank reward, and rule tests that
 * send the client's requests straight to a game server run and read the reply codes and account
 * fields. In both, accounts are seeded before anything serves them: the store is saved before the
 * host starts, and the constructor seeds before Serve. Gold per day lives in MineGold, keyed by a
 * whole-day number. Index 1 of a day's pair holds robbed gold. The ranking adds both entries, so
 * Bo's 1500 and 200 today make 1700.
 */
using System;
using System.Collections.Generic;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The dwarven mine through the host (its own process, driven through its console): a returning
    // account with a team two hours at work in a mine opens the mine from the town's button
    // (MainUiFunClient 15150 -> function_limitlevel 30, DwarfMine), harvests the mine's gold, opens
    // the ranking (MainUiFunClient 15151), where a second account of the store ranks first, and takes
    // its reward for yesterday's place.
    public class MineJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        [Fact]
        public void The_mine_is_harvested_and_its_ranking_rewarded()
        {
            string run = HostProcess.NewRun("modes-mine");
            Account mia = HostProcess.SeedGuest(run, "guestmine", "Mia", out Accounts store);
            HostProcess.FightTeam(mia, 1, 2);
            // Only whole hours count: 2.5 hours at Lv 1's 500 gold an hour gives 2 × 500 = 1000,
            // the figure the harvest line and txt_point show.
            var gather = new MineGather { UID = mia.NewUid(), Lv = 1, Units = { mia.FightTeam[1] }, Start = DateTime.Now.AddHours(-2.5) };
            mia.MineGathers[gather.UID] = gather;
            Account bo = store.Create("guestbo");
            bo.Nick = "Bo";
            HostProcess.FightTeam(bo, 3);
            // Whole days since DateTime's zero, taken from today's midnight, so every call on the
            // same day gives the same key as MineRewardDay and the field in the rule tests.
            int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
            // Yesterday Mia has 300 and Bo 900 + 100 = 1000, so Mia places second and claims
            // MineRanking 2's reward.
            mia.MineGold[today - 1] = new[] { 300, 0 };
            bo.MineGold[today - 1] = new[] { 900, 100 };
            bo.MineGold[today] = new[] { 1500, 200 };
            store.Save();

            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                // The start button's text shows only once the home page is up, so the click waits
                // for it.
                Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
                host.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC15150"));

                // the day's candles and the team's two hours of MineRobSearchCost Lv 1's 500 gold
                string mine = P + "popupdwarvenmine.prefab/Board/";
                // A full day's candles, MineMaxCandle 10 of 10.
                Assert.True(HostProcess.Until(() => host.ScreenShows(mine + "MoneyFrame/Text \"10/10\""), 30));
                Assert.True(host.ScreenShows(mine + "Inner/ScrollRect/Contents/Elt0/txt_point \"1000\""));
                host.Send("click " + mine + "Inner/ScrollRect/Contents/Elt0/btn_harvest");
                Assert.True(HostProcess.Until(() => host.Count("harvested by \"Mia\": 1000 gold after 2 h") > 0, 30));
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupmultiplereward.prefab"), 20));

                // today: Bo 1700, Mia 1000; yesterday Mia's 300 was second of the bracket (MineRanking 2: 50 cubic)
                Assert.True(host.ClickTownButton("FUNC15151"));
                string rank = P + "popupdwarvenmineranking.prefab/Board/Panel/";
                Assert.True(HostProcess.Until(() => host.ScreenShows(rank + "ScrollGroup/ScrollRect/Elt0/TextName \"Bo\""), 30));
                Assert.True(host.ScreenShows(rank + "ScrollGroup/ScrollRect/Elt1/TextGet/Text \"1000\""));
                Assert.True(host.ScreenShows(rank + "Bottom/my_rank/text_rank \"2\""));
                host.Send("click " + rank + "Bottom/my_rank/BtnGet");
                string draw = P + "popupdwarvenminereward.prefab/Board/BtnDraw";
                Assert.True(HostProcess.Until(() => host.ScreenShows(draw), 20));
                host.Send("click " + draw);
                Assert.True(HostProcess.Until(() => host.Count("GameServer: mine rank 2 reward to \"Mia\"") > 0, 30));
                Assert.Equal(0, host.Count("Exception"));

                // The host writes the store on its own schedule, so this loop reloads it until the
                // reward day is recorded; a load that throws counts as not yet.
                Account after = null;
                Assert.True(HostProcess.Until(() =>
                {
                    try { after = Accounts.Load(Accounts.FileIn(run)).ByPlatform("guestmine"); return after.MineRewardDay == today - 1; }
                    catch (Exception) { return false; }
                }, 10));
                Assert.Equal(1000, after.Gold);
                Assert.Equal(50 + 5, after.Cubic);                             // the rank's 50, the harvest's 1 h row's 5
                // Harvesting leaves the account with no mine at work.
                Assert.Empty(after.MineGathers);
            }
        }
    }
}

namespace Tests.Modes
{
    // The rules the mine rests on: the client's own requests (JNetClient) to the game server
    // stand-in, with the shipped rows (MineRobSearchCost Lv 1: the search 100 gold, 500 gold a mine
    // hour and a robbery; MineMaxCandle 10; RefreshBuyCount 19: 20 cubic the first candle; VIP 0: one
    // mine; MineRanking 1-3: levels to 20, places 1, 2-3, 4-10). No page of the client sends the
    // team to a mine (MineGatherChangeUnit_REQ) or the robbery's search and start (MineRobSearch_REQ,
    // MineRobStart_REQ), so they run here only.
    [Collection("JNetClient")]
    public class MineRuleTests : IDisposable
    {
        readonly GameServerRun run = new GameServerRun("modes-mine");
        readonly Account mia, bo;
        readonly int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);

        public MineRuleTests()
        {
            mia = run.Seed("mine-mia", "Mia", 1);
            mia.GiveUnit(1);
            mia.GiveMoney(EMoneyType.eGold, 1000);
            bo = run.Seed("mine-bo", "Bo", 2);
            bo.GiveUnit(2);
            run.Serve();
        }

        public void Dispose() => run.Dispose();

        /// <summary>
        /// A NullReferenceException from the request is ignored, so the server's reply is still
        /// read and returned.
        /// </summary>
        JEvent Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
            return run.Reply();
        }

        /// <summary>
        /// Sends the account's units to slot 0, 0, requires OK and returns the mine UID from the
        /// reply's JMineGatherInfo; the tests index MineGathers with it.
        /// </summary>
        long SendTeam(Account a, params long[] units)
        {
            run.As(a);
            JEvent reply = Send(() => run.Client.MineGatherChangeUnit_REQ(0, 0, new List<long>(units)));
            Assert.Equal(JError.eFRET_OK, reply.m_eRetValue);
            var info = new JMineGatherInfo();
            reply.m_jBuff.Get(ref info);
            return info.m_nMineUID;
        }

        [Fact]
        public void A_won_robbery_takes_the_mines_gold_once_and_goes_on_both_records()
        {
            long mine = SendTeam(bo, new List<long>(bo.Units.Keys)[0]);
            // Three hours at 500 an hour: 1500 gold mined.
            bo.MineGathers[mine].Start = DateTime.Now.AddHours(-3);               // 1500 gold mined

            run.As(mia);
            Assert.Equal(JError.eFRET_OK, Send(() => run.Client.MineRobSearch_REQ()).m_eRetValue);
            Assert.Equal(900, mia.Gold);                                           // the search's 100
            // Starting the robbery spends one candle: 10 to 9.
            JEvent start = Send(() => run.Client.MineRobStart_REQ(new List<short> { 1 }));
            Assert.Equal(JError.eFRET_OK, start.m_eRetValue);
            var s2c = new MineRobStart_S2C();
            s2c.Deserialize(start.m_jBuff);
            Assert.Equal(9, s2c.CurCandle);
            Assert.Equal("Bo", s2c.Defenders.CharName);
            Assert.Single(s2c.Defenders.Units);

            // The win adds one hour's 500 to the 900 left after the search, giving 1400. It counts
            // the 500 as robbed on Mia's day and on Bo's mine.
            Assert.Equal(JError.eFRET_OK, Send(() => run.Client.MineRobFinish_REQ(true, new List<byte>())).m_eRetValue);
            Assert.Equal(1400, mia.Gold);
            Assert.Equal(500, mia.MineGold[today][1]);
            Assert.Equal(500, bo.MineGathers[mine].Robbed);
            Assert.True(mia.MineRobs[0].Won);
            Assert.False(bo.MineRobs[0].Won);
            // A second finish finds no robbery in progress and pays nothing.
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Send(() => run.Client.MineRobFinish_REQ(true, new List<byte>())).m_eRetValue);
            Assert.Equal(1400, mia.Gold);

            // the owner harvests what the robbery left
            run.As(bo);
            // The owner gets 1500 mined less 500 robbed, 1000. The mine is then done, so a second
            // harvest is a state error.
            Assert.Equal(JError.eFRET_OK, Send(() => run.Client.MineGatherHarvest_REQ(mine)).m_eRetValue);
            Assert.Equal(1000, bo.Gold);
            Assert.Equal(JError.eFRET_STATE_ERROR, Send(() => run.Client.MineGatherHarvest_REQ(mine)).m_eRetValue);
        }

        [Fact]
        public void The_account_is_refused_what_it_cant_and_the_rank_reward_is_given_once()
        {
            run.As(mia);
            long unit = new List<long>(mia.Units.Keys)[0];
            // No other account has a mine at work, so the search finds no target.
            Assert.Equal(JError.eFRET_MINE_ROB_TARGET_CANT_FIND, Send(() => run.Client.MineRobSearch_REQ()).m_eRetValue);
            SendTeam(mia, unit);
            // A unit already at work is refused, and a second mine goes past VIP 0's one.
            Assert.Equal(JError.Error_MineCurrentUnitIsUsed, Send(() => run.Client.MineGatherChangeUnit_REQ(0, 0, new List<long> { unit })).m_eRetValue);
            Assert.Equal(JError.Error_MineCurrentPositionIsMax, Send(() => run.Client.MineGatherChangeUnit_REQ(0, 0, new List<long> { mia.GiveUnit(2).UID })).m_eRetValue);

            // Candles are full at 10, so none can be bought.
            Assert.Equal(JError.Error_MineCurrentRobNumIsFull, Send(() => run.Client.MineBuyRobNum_C2S()).m_eRetValue);
            mia.Money[EMoneyType.eMineCandle] = 0;
            // With no candles and no cubic the purchase fails. 20 cubic then pays for the first
            // candle, leaving 0.
            Assert.Equal(JError.eFRET_CUBIC_NO_ENOUGH, Send(() => run.Client.MineBuyRobNum_C2S()).m_eRetValue);
            mia.GiveMoney(EMoneyType.eCubic, 20);
            Assert.Equal(JError.eFRET_OK, Send(() => run.Client.MineBuyRobNum_C2S()).m_eRetValue);
            Assert.Equal(1, mia.Get(EMoneyType.eMineCandle));
            Assert.Equal(0, mia.Cubic);
            // With no candles, the search fails for the candle even though Bo's mine is now a
            // target.
            mia.Money[EMoneyType.eMineCandle] = 0;
            run.As(bo);
            SendTeam(bo, new List<long>(bo.Units.Keys)[0]);
            run.As(mia);
            Assert.Equal(JError.eFRET_MINE_ROB_CANDLE_NOT_ENOUGH, Send(() => run.Client.MineRobSearch_REQ()).m_eRetValue);

            // yesterday: Bo first, Mia second (MineRanking 2: 50 cubic)
            Assert.Equal(JError.Error_NotInTopAndNoAward, Send(() => run.Client.MineReceiveTopReward_C2S()).m_eRetValue);
            mia.MineGold[today - 1] = new[] { 300, 0 };
            bo.MineGold[today - 1] = new[] { 400, 0 };
            // 300 against Bo's 400 puts Mia second: 50 cubic.
            Assert.Equal(JError.eFRET_OK, Send(() => run.Client.MineReceiveTopReward_C2S()).m_eRetValue);
            Assert.Equal(50, mia.Cubic);
            // The reward is given once a day; the second claim leaves cubic at 50.
            Assert.Equal(JError.Error_TopRewardIsAlreadyGet, Send(() => run.Client.MineReceiveTopReward_C2S()).m_eRetValue);
            Assert.Equal(50, mia.Cubic);
        }
    }
}
