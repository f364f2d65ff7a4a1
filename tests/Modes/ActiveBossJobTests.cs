using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The active boss through the host (its own process, driven through its console): a returning
    // account with three heroes opens the activity from the town's button (MainUiFunClient 15102,
    // openActiveMonster), challenges it with a hero in the party; the boss dungeon (9003) is fought
    // on the World's BattleScene on auto, the hurt the battle computed goes back to the game server,
    // which keeps it as the account's record; the result popup shows the best progress and the drop.
    public class ActiveBossJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        // the returning guest of the Modes job tests: three heroes (Unit 1-3) in its fight team and 20 stamina
        internal static void ThreeHeroesAndStamina(Account a)
        {
            HostProcess.FightTeam(a, 1, 2, 3);
            a.Money[EMoneyType.eGogi] = 20;
        }

        [Fact]
        public void The_active_boss_is_fought_and_its_hurt_recorded_on_the_account()
        {
            string run = HostProcess.SeedRun("modes-boss", "guestboss", "Vex", ThreeHeroesAndStamina);
            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(host.ClickStart());
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC15102"));

                string challenge = P + "popupactivebosschallenge.prefab/Board/BtnChallenge";
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactivebosschallenge.prefab/Board/SurplusNum/Value \"3\""), 30));
                host.Send("click " + challenge);
                string hero = P + "popupsetparty.prefab/Board/Inven/ScrollGroup/ScrollRect/Elt000";
                Assert.True(HostProcess.Until(() => host.ScreenShows(hero), 30));
                host.Send("click " + hero, "click " + P + "popupsetparty.prefab/Board/BtnStart");
                string auto = P + "pagebattle.prefab/Icons/BtnAuto";
                Assert.True(HostProcess.Until(() => host.ScreenShows(auto), 60));
                host.Send("click " + auto);

                Assert.True(HostProcess.Until(() => host.Count("GameServer: active boss 9003 hurt") > 0, 180));
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactivegodnessresult.prefab/Board/Point/Value \"100\""), 20));
                Assert.Equal(0, host.Count("Exception"));

                Account after = HostProcess.SavedAccount(run, a => a.EvilRecords.Count == 1);
                Assert.NotNull(after);
                Assert.Equal(15, after.Money[EMoneyType.eGogi]);              // the row's 5 stamina (the record: recovering reads StaticInfo, not loaded here)
                Assert.True(after.EvilRecords[0][0].damageHp > 0);
                string hurt = after.EvilRecords[0][0].damageHp.ToString();

                // the result's OK goes back to the town, whose load runs openActiveMonster: the
                // activity shows a fight less, the fight among the records and the account in its
                // level section's rank
                host.Send("click " + P + "popupactivegodnessresult.prefab/Board/BtnOk");
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactivebosschallenge.prefab/Board/SurplusNum/Value \"2\""), 60));
                host.Send("click " + P + "popupactivebosschallenge.prefab/Board/BtnHarmRank");
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactiveharmrank.prefab/Board/HarmRank/RankList/Content/ectObj_0/txt_damage \"" + hurt + "\""), 30));
                host.Send("click " + P + "popupactivebosschallenge.prefab/Board/BtnRankReward");
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popupactivebossrankreward.prefab/Board/RankList/Content/playerRank0/Text_UserName \"Vex\""), 30));
                Assert.Equal(0, host.Count("Exception"));
            }
        }
    }
}
