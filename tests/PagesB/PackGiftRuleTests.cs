using GameServer;
using Tests.Host;
using Xunit;

namespace Tests.PagesB
{
    /// <summary>
    /// ConfirmDownloadPack (LJDownloadRescore_C2S) through the client's JNetClient: the download gift
    /// (static_var's DownloadGift: 5000 gold, 100 cubic) comes once for a pack count; the same count
    /// again gives nothing, the next one gives it again.
    /// </summary>
    [Collection("JNetClient")]
    public class PackGiftRuleTests
    {
        [Fact]
        public void TheDownloadGift_ComesOncePerPackCount()
        {
            using (var run = new GameServerRun("pages-packgift"))
            {
                Account a = run.Seed("guest-gift", "Gia", 7);
                run.Serve();
                Assert.True(run.Send(a, () => run.Client.ConfirmDownloadPack(2)).IsOK());
                Assert.Equal((5000, 100, 2), (a.Gold, a.Cubic, a.PackCount));
                Assert.True(run.Send(a, () => run.Client.ConfirmDownloadPack(2)).IsOK());
                Assert.Equal((5000, 100), (a.Gold, a.Cubic));
                Assert.True(run.Send(a, () => run.Client.ConfirmDownloadPack(3)).IsOK());
                Assert.Equal((10000, 200, 3), (a.Gold, a.Cubic, a.PackCount));
            }
        }
    }
}
