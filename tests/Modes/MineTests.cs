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
            var gather = new MineGather { UID = mia.NewUid(), Lv = 1, Units = { mia.FightTeam[1] }, Start = DateTime.Now.AddHours(-2.5) };
            mia.MineGathers[gather.UID] = gather;
            Account bo = store.Create("guestbo");
            bo.Nick = "Bo";
            HostProcess.FightTeam(bo, 3);
            int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
            mia.MineGold[today - 1] = new[] { 300, 0 };
            bo.MineGold[today - 1] = new[] { 900, 100 };
            bo.MineGold[today] = new[] { 1500, 200 };
            store.Save();

            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
                host.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(host.ClickTownButton("FUNC15150"));

                // the day's candles and the team's two hours of MineRobSearchCost Lv 1's 500 gold
                string mine = P + "popupdwarvenmine.prefab/Board/";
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

                Account after = null;
                Assert.True(HostProcess.Until(() =>
                {
                    try { after = Accounts.Load(Accounts.FileIn(run)).ByPlatform("guestmine"); return after.MineRewardDay == today - 1; }
                    catch (Exception) { return false; }
                }, 10));
                Assert.Equal(1000, after.Gold);
                Assert.Equal(50 + 5, after.Cubic);                             // the rank's 50, the harvest's 1 h row's 5
                Assert.Empty(after.MineGathers);
            }
        }
    }
}
