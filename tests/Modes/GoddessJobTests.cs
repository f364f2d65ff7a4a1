using System;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The goddess through the host (its own process, driven through its console): a returning
    // account with a new account's one hero opens the activity dungeons from the town's button
    // (MainUiFunClient 15103, PopupTeamDungeon), its goddess tab, and fights the goddess with its
    // fight team; the dungeon (9004) is fought on the World's BattleScene on auto, the points the
    // battle counted go back to the game server, which gives the rewards of the thresholds reached;
    // the result popup shows.
    public class GoddessJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        [Fact]
        public void The_goddess_is_fought_and_its_points_rewarded()
        {
            // the one hero of CreateAccount's Toggle_1 (Unit 2) in the fight team, as AccountNickCreate makes it, and 20 stamina
            string run = HostProcess.SeedRun("modes-goddess", "guestgoddess", "Iris", a => { HostProcess.FightTeam(a, 2); a.Money[EMoneyType.eGogi] = 20; });
            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(host.ClickStart());
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC15103"));

                string tab = P + "popupteamdungeon.prefab/board/Tabs/btn_tab0";
                Assert.True(HostProcess.Until(() => host.ScreenShows(tab), 30));
                host.Send("click " + tab);
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupteamdungeon.prefab/board/Goddess/txt_remain \"3\""), 30));
                host.Send("click " + P + "popupteamdungeon.prefab/board/Goddess/btn_fight");
                string auto = P + "pagebattle.prefab/Icons/BtnAuto";
                Assert.True(HostProcess.Until(() => host.ScreenShows(auto), 60));
                host.Send("click " + auto);

                Assert.True(HostProcess.Until(() => host.Count("GameServer: goddess 9004 points") > 0, 180));
                string points = host.LastLine(l => l.Contains("GameServer: goddess 9004 points"));
                points = points.Substring(points.IndexOf("points ") + 7).Split(' ')[0];
                // the battle's points on the result, a reward row for each threshold reached (1, 2, 3, 4)
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactivegodnessresult.prefab/Board/Point/Value \"" + points + "\""), 20));
                Assert.True(int.Parse(points) > 0);
                Assert.True(host.ScreenShows(P + "popupactivegodnessresult.prefab/Board/Reward/List/Reward_0" + (Math.Min(int.Parse(points), 4) - 1) + " "));
                Assert.Equal(0, host.Count("Exception"));

                Account after = HostProcess.SavedAccount(run, a => a.GoddessFought == 1 && a.GoddessFighting == 0);
                Assert.NotNull(after);
                Assert.Equal(15, after.Money[EMoneyType.eGogi]);              // the row's 5 stamina (the record: recovering reads StaticInfo, not loaded here)

                // the result's OK goes back to the town, whose load runs openActiveGodness: the
                // goddess tab again, a fight less
                host.Send("click " + P + "popupactivegodnessresult.prefab/Board/BtnOk");
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupteamdungeon.prefab/board/Goddess/txt_remain \"2\""), 60));
                Assert.Equal(0, host.Count("Exception"));
            }
        }
    }
}
