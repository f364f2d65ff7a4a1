// The login notice through the client's own code as the host joins it: after the guest sign-in,
// PageHome opens PopupNoticeList (the served list's NoticeUrl is set), PageNotice fetches the
// server list stand-in's notice and shows it; its close button goes back to PageHome, whose Start
// still logs in.
using Tests.Host;
using Xunit;

namespace Tests.Shop
{
    public class NoticeTests
    {
        [Fact]
        public void Start_ShowsTheNotice_CloseGoesBackToPageHome()
        {
            const string Prefabs = "resources/uiprefabs/prefabs/";
            using (var host = new HostProcess(HostProcess.NewRun("notice"), "--fresh", "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("Title<Welcome to the local servers>"), 60));
                Assert.Contains("popupnoticelist.prefab/Board/TextList/ScrollRect/Value", host.LastLine(l => l.Contains("Value \"NumNotice<")));

                host.Send("click " + Prefabs + "popupnoticelist.prefab/Board/BtnClose", "frames 60", "click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(HostProcess.Until(() => host.Count("GameServer: new account") > 0, 60));
                Assert.True(HostProcess.Until(() => host.ScreenShows("pagecreateaccount.prefab/"), 60));
                Assert.Equal(0, host.Count("Exception"));
                Assert.True(host.Quit());
            }
        }
    }
}
