using System.IO;
using Host;
using ServerList;
using Xunit;

namespace Tests.Host
{
    public class HostTests
    {
        // The host as README starts it (HostProcess). The chain from HealthyPrompt:
        // while the server list is missing, the launcher keeps asking for it and goes no further;
        // once the stand-in answers, the update step, Bundle.Init, the configs, the guest sign-in,
        // the login record and the server list bring PageHome up with the recommended server of
        // the stand-in's list selected; the server list popup shows the others, and a pick
        // becomes the selected server.
        [Fact]
        public void StartChain_WaitsForTheServerList_ThenShowsPageHomeWithItsServers()
        {
            int port = HostProcess.FreePort();
            using (var host = new HostProcess(HostProcess.NewRun("host-test"), "--fresh", "--no-server-list", "--port", port.ToString()))
            using (var server = new ServerListServer(Path.Combine(Run.Repo, "stubs", "ServerList", "www"), Path.Combine(Run.ShippedData, "Bundles"), port))
            {
                Assert.True(HostProcess.Until(() => host.Count("RecommendServer www") >= 3, 40));
                Assert.True(HostProcess.Until(() => host.ScreenShows("Launcher/Progress/Text"), 10));
                Assert.Equal(0, host.Count("pagehome.prefab/"));

                server.Start();
                Assert.True(HostProcess.Until(() => host.ScreenShows("SelectedServer/Name \"Local One\""), 40));
                Assert.Contains("/record/get", server.Requests);

                const string list = "resources/uiprefabs/prefabs/popupserverlist.prefab/Board/";
                host.Send("click resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/SelectedServer");
                host.Send("click " + list + "TableControl/ScrollGroup/ScrollRect/ServerTabElt_3");
                Assert.True(HostProcess.Until(() => host.ScreenShows("ServerElt_3/ServerName \"Local Closed\""), 10));
                host.Send("click " + list + "ServerList/ScrollGroup/ScrollRect/ServerElt_2/ButtonBg");
                Assert.True(HostProcess.Until(() => host.ScreenShows("SelectedServer/Name \"Local Two\""), 10));
                Assert.True(host.Quit());
            }
        }
    }
}
