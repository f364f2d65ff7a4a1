using System.Linq;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Dungeons
{
    public class FirstDungeonJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";

        // The host as README starts it, in its own process, with a fresh run folder and no seeded
        // account: the new guest picks its hero, plays the tutorial and takes a nick; in the town
        // its stamina is at the cap (StaticInfo MaxGogi), so the first chapter dungeon starts; on
        // auto the hero fights it to its end, and the result shows the hero's share of the row's
        // UnitExp, which the account keeps; the town's top bar shows the stamina over the cap, 60/60,
        // and 55/60 back from the battle (the result's OK, the dungeon gate's back).
        [Fact]
        public void A_new_account_plays_its_first_chapter_dungeon_and_its_hero_gets_the_exp()
        {
            using var host = new HostProcess(HostProcess.NewRun("first-dun"), "--fresh", "--port", HostProcess.FreeListPort().ToString());
            Assert.True(host.ClickStart());
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagecreateaccount.prefab/RContainer/BtnOK [button]"), 60));
            host.Send("click " + Prefabs + "pagecreateaccount.prefab/RContainer/Toggle/Toggle_1", "click " + Prefabs + "pagecreateaccount.prefab/RContainer/BtnOK");
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagebattle.prefab/ClipCU/Boss/FrameBoss/TextHP \"100%\""), 60));
            host.Send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupinputnick.prefab/obj_board/Input [input \"\"]"), 90));
            host.Send("type " + Prefabs + "popupinputnick.prefab/obj_board/Input Nova", "click " + Prefabs + "popupinputnick.prefab/obj_board/btn_ok/obj_common_big_btn");
            Assert.True(host.UntilTownLoaded());
            Assert.True(host.UntilScreenShows("obj_strength/text_strength \"60\""));
            Assert.True(host.UntilScreenShows("mainui.prefab/TopBar/MoneyPartMain/Stamina/Text \"<color='#3Bffff'>60</color>/60\""));

            Assert.True(host.ClickTownButton("FUNC15001"));
            Assert.True(host.UntilScreenShows("popupselectzone.prefab/Board/ZoneIcon/Normal01/txt_dupDetail \"1 Forest Path\"", 30));
            host.Send("click " + Prefabs + "popupselectzone.prefab/Board/ZoneIcon/Normal01");
            Assert.True(host.UntilScreenShows("popupduninfo.prefab/Board/Title/Strength/Text \"5/60\"", 30));
            host.Send("frames 60", "click " + Prefabs + "popupduninfo.prefab/Board/SweepInfo/BtnOK");
            Assert.True(host.UntilScreenShows("pagebattle.prefab/Icons/BtnAuto [button]", 60));   // this battle's (the tutorial's showed before)
            host.Send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupbattleresultnew.prefab/Board/Units/Unit1/Exp \"+10\""), 120));
            Assert.Equal(1, host.Count("GameServer: dungeon 1 cleared by \"Nova\""));
            Account a = HostProcess.SavedAccount(host.RunFolder, s => s.DunStars.ContainsKey(1));
            Assert.Equal(10, a.Units.Values.Single().Exp);
            Assert.Equal(55, a.Money[JClass.EMoneyType.eGogi]);
            host.Send("click " + Prefabs + "popupbattleresultnew.prefab/Board/BtnOk");
            Assert.True(host.UntilScreenShows("dungeongate.prefab/Dynamic/ButtonBack [button]", 60));
            host.Send("click " + Prefabs + "dungeongate.prefab/Dynamic/ButtonBack");
            Assert.True(host.UntilScreenShows("mainui.prefab/TopBar/MoneyPartMain/Stamina/Text \"<color='#3Bffff'>55</color>/60\"", 60));
            Assert.True(host.Quit());
        }
    }
}
