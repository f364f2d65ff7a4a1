using System.IO;
using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.PagesB
{
    /// <summary>
    /// The extra pack from the tower, the host in its own process: floor 2's Challenge asks for the
    /// pack (UI25807); its OK loads the scene BundlePackLoader (the DownloadGift pages, the download
    /// gift of static_var); the download (ResUpdateManager through the server list stand-in) unlocks
    /// pack 2, the game server gives the gift once, the page goes back to Home; then, in the town
    /// again, floor 2's challenge is fought.
    /// </summary>
    public class PackDownloadTests
    {
        const string P = "resources/uiprefabs/prefabs/";
        const string Challenge = P + "popuptourinfo.prefab/Board/Img_Bg/Obj_Bottom/Btn_Challenge";
        const string Loader = "BundlePackLoader/";

        static void ChallengeFloor2(HostProcess host)
        {
            Assert.True(host.ClickTownButton("FUNC15101"));
            string floor2 = P + "popupfighttower.prefab/Board/Obj_Body/Obj_Tour/FightTourElt_2/Obj_Normal/Btn_Elt";
            Assert.True(host.UntilScreenShows(floor2 + " [button]", 30));
            host.Send("click " + floor2);
            Assert.True(host.UntilScreenShows(Challenge + " [button]", 30));
            host.Send("click " + Challenge);
        }

        [Fact]
        public void Floor2_AsksForThePack_TheDownloadGivesTheGift_ThenTheFloorIsFought()
        {
            string run = HostProcess.SeedRun("pages-pack", "guestpack", "Tia", a =>
            {
                HostProcess.FightTeam(a, 1, 2, 3);
                a.TowerTop = 1;
            });
            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(host.ClickStart());
                Assert.True(host.UntilTownLoaded());
                ChallengeFloor2(host);
                Assert.True(host.UntilScreenShows("msgbox.prefab/obj_board/obj_inner/txt_info \"UI25807\""));
                host.Send("click " + P + "msgbox.prefab/obj_board/btn_yes_only/obj_common_big_btn");

                Assert.True(host.UntilScreenShows(Loader + "Reward/Reward_1/txt_money \"5000\""));
                Assert.True(host.ScreenShowsNow(Loader + "Intro \"UI_DOWNLOADGIFT1\""));
                host.Send("click " + Loader + "ArrowRight");
                Assert.True(host.UntilScreenShows(Loader + "Intro \"UI_DOWNLOADGIFT2\""));
                host.Send("click " + Loader + "BtnDownload");
                Assert.True(HostProcess.Until(() => host.Count("GameServer: Tia unlocks pack 2, download gift 52|0|5000_53|0|100") > 0, 30));

                // back at Home: Start again, the town with the gift, and floor 2 is fought
                Assert.True(host.UntilScreenShows("pagehome.prefab/obj_board/After/BtnStart [button]", 60));
                host.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(HostProcess.Until(() => host.Count("Add City Player Head Info") > 1, 60));
                Assert.True(host.UntilScreenShows("TopBar/MoneyPartMain/Gold/Text \"5000\""));
                ChallengeFloor2(host);
                Assert.True(HostProcess.Until(() => host.Count("GameServer: tower floor 2 ") > 0, 120));
                Assert.Equal(0, host.Count("Exception"));
                Assert.Contains("UnlockPackCount\ti\t1", File.ReadAllText(Path.Combine(run, "PlayerPrefs.txt")));
            }
        }
    }
}
