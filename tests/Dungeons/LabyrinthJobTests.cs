using System.Collections.Generic;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.Dungeons
{
    public class LabyrinthJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";

        // The host on a returning guest who cleared labyrinth 0's first difficulty with three stars
        // (the battle's auto button shows only then): the town's button FUNC15002 opens the
        // labyrinth page with each type from the stand-in, its start the difficulty choice, whose
        // fight button starts the difficulty's battle; on auto the hero clears it and the result
        // shows the Labyrinth row's rewards; its OK goes back to the town, where the scene-load command
        // the battle's finish left (req_Labyrinth) reopens the labyrinth page.
        [Fact]
        public void A_labyrinth_difficulty_is_chosen_from_the_town_fought_on_auto_and_its_rewards_shown()
        {
            string run = HostProcess.NewRun("laby-test");
            Account a = HostProcess.SeedGuest(run, "laby-guest", "Delver", out Accounts store);
            HostProcess.FightTeam(a, 1);
            a.Money[JClass.EMoneyType.eGogi] = 50;
            a.Labyrinths[0] = new LabyRecord { Stars = new Dictionary<int, int> { [1] = 3 }, LastDiff = 1, LastStar = 3 };
            store.Save();

            using var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString());
            Assert.True(HostProcess.Until(() => host.ScreenShows("After/BtnStart [button]"), 60));
            host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
            Assert.True(host.UntilTownLoaded());
            Assert.True(HostProcess.Until(() => host.ScreenShows("text_func \"FUNC15002\""), 60));
            string line = host.LastLine(l => l.Contains("text_func \"FUNC15002\""));
            host.Send("click " + line.Substring(0, line.IndexOf("/text_func")));
            Assert.True(HostProcess.Until(() => host.ScreenShows("obj_labyrith_item1/txt_title \"LBY15001\""), 30));
            host.Send("frames 60", "click " + Prefabs + "popuplabyrithofnew.prefab/obj_board/obj_new/obj_right/btn_start_battle/obj_comon_btn");
            Assert.True(HostProcess.Until(() => host.ScreenShows("obj_hardtypeitem_0/txt_hardtype \"LBYDUN3001\""), 30));
            host.Send("frames 60", "click " + Prefabs + "popuphardtypeselect.prefab/obj_board/btn_back");
            Assert.True(HostProcess.Until(() => host.ScreenShows("pagebattle.prefab/Icons/BtnAuto [button]"), 60));
            host.Send("click " + Prefabs + "pagebattle.prefab/Icons/BtnAuto");
            Assert.True(HostProcess.Until(() => host.ScreenShows("popupbattleresultnew.prefab/Board/Reward/List/Reward_00/Amount \"3\""), 120));
            Assert.Equal(1, host.Count("GameServer: labyrinth 0 difficulty 1 cleared by \"Delver\""));
            string page = "popuplabyrithofnew.prefab/obj_board/obj_new/obj_right/btn_start_battle/obj_comon_btn [button]";
            int shown = host.Count(page);
            host.Send("click " + Prefabs + "popupbattleresultnew.prefab/Board/BtnOk");
            Assert.True(HostProcess.Until(() => host.ScreenShows(page) && host.Count(page) > shown, 60));
            Assert.True(host.Quit());
        }
    }
}
