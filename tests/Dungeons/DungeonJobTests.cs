using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Dungeons
{
    public class DungeonJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";

        // The host as README starts it, in its own process, on a returning guest with a hero in its
        // fight team and stamina: the town's button FUNC15001 opens the chapter map (PopupSelectZone),
        // the first dungeon's icon its info (PopupDunInfo), whose start takes the stamina and loads
        // the battle (BattleScene on the dungeon's field); on auto the hero fights it to its end and
        // the finish shows the rewards the stand-in gave (the row's gold, the drop list's items); its
        // OK goes to the dungeon gate, which reopens the dungeon's info (DungeonGate's open_dun_info),
        // where sweep tickets are bought and the dungeon swept.
        [Fact]
        public void A_chapter_dungeon_is_picked_on_the_map_fought_on_auto_and_its_rewards_shown()
        {
            string run = HostProcess.NewRun("dun-test");
            Account a = HostProcess.SeedGuest(run, "dun-guest", "Delver", out Accounts store);
            HostProcess.FightTeam(a, 1);
            a.Money[JClass.EMoneyType.eGogi] = 50;
            a.Money[JClass.EMoneyType.eCubic] = 50;
            store.Save();

            using var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString());
            Assert.True(HostProcess.Until(() => host.ScreenShows("After/BtnStart [button]"), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
            Assert.True(HostProcess.Until(() => host.ScreenShows("text_func \"FUNC15001\""), 60));
            string line = host.LastLine(l => l.Contains("text_func \"FUNC15001\""));
            host.Send("click " + line.Substring(0, line.IndexOf("/text_func")));
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupselectzone.prefab/Board/ZoneIcon/Normal01/txt_dupDetail \"1 Forest Path\""), 30));
            // chapter 2 (ReqLevel 10) is refused to the level-1 account: the map stays on chapter 1
            host.Send("frames 60", "click " + Prefabs + "popupselectzone.prefab/Board/BtnNextChapter");
            Assert.True(HostProcess.Until(() => host.ScreenShows("systemmessage.prefab/Board/Text \"UI0138\""), 30));
            host.Send("click " + Prefabs + "popupselectzone.prefab/Board/ZoneIcon/Normal01");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupduninfo.prefab/Board/SweepInfo/BtnOK [button]"), 30));
            host.Send("frames 60", "click " + Prefabs + "popupduninfo.prefab/Board/SweepInfo/BtnOK");
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagebattle.prefab/Icons/BtnAuto [button]"), 60));
            host.Send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupbattleresultnew.prefab/Board/Gold/Value \"100\""), 120));
            Assert.True(host.ScreenShows("popupbattleresultnew.prefab/Board/Reward/List/Reward_00/Amount \"2\""));
            Assert.True(host.ScreenShows("popupbattleresultnew.prefab/Board/Exp/Value \"10\""));
            Assert.Equal(1, host.Count("GameServer: dungeon 1 cleared by \"Delver\""));
            string info = "popupduninfo.prefab/Board/Desc/Title \"1-1. Forest Path\"";
            int shown = host.Count(info);
            host.Send("click " + Prefabs + "popupbattleresultnew.prefab/Board/BtnOk");
            Assert.True(HostProcess.Until(() => host.ScreenShows("dungeongate.prefab/Dynamic/ButtonBack [button]") && host.Count(info) > shown, 60));
            // no ticket: the buy button's message box buys ConsumeItem 1 (PageMgr.AddBuySweep), 10 of
            // them for 50 cubic, and the three-star dungeon is swept with one
            host.Send("click " + Prefabs + "popupduninfo.prefab/Board/SweepInfo/BtnBuySweep", "frames 30", "click " + Prefabs + "msgbox.prefab/obj_board/btn_no/obj_common_big_btn");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupduninfo.prefab/Board/Title/TotalVal \"10\""), 30));
            host.Send("click " + Prefabs + "popupduninfo.prefab/Board/SweepInfo/BtnSweep");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupsweepresult.prefab/Board/Inner/ScrollGroup/ScrollRect/Elt000/Turn"), 30));
            Assert.Equal(1, host.Count("GameServer: dungeon 1 swept 1 times by \"Delver\""));
            Assert.True(host.Quit());
        }
    }
}
