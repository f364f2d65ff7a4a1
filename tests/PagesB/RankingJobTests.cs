using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.PagesB
{
    /// <summary>
    /// The rankings from the town's button (MainUiFunClient 16003), the host in its own process:
    /// PageRankingList.Start sets its own frame (obj_common_pageframe): the title UI25333 and the
    /// account's money.
    /// </summary>
    public class RankingJobTests
    {
        const string Frame = "resources/uiprefabs/prefabs/popuprankinglist.prefab/obj_common_pageframe/";

        [Fact]
        public void Rankings_ShowTheirFramesTitleAndMoney()
        {
            string run = HostProcess.SeedRun("pages-rank", "guestrank", "Rita", a =>
            {
                HostProcess.FightTeam(a, 1);
                a.Money[EMoneyType.eGold] = 4321;
            });
            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(host.ClickStart());
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC16003"));
                Assert.True(host.UntilScreenShows(Frame + "txt_title \"UI25333\""));
                Assert.True(host.ScreenShows(Frame + "MoneyInfo/Gold/txt_money \"4321\""));
                Assert.Equal(0, host.Count("NullReferenceException"));
            }
        }
    }
}
