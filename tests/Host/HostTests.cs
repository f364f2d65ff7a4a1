using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ClientStage;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Host
{
    public class HostTests
    {
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // The chain from HealthyPrompt: while the server list is missing, the launcher keeps asking
        // for it and goes no further; once the stand-in answers, the update step, Bundle.Init, the
        // configs, the guest sign-in, the login record and the server list bring PageHome up with
        // the recommended server of the stand-in's list selected; the server list popup shows the
        // others, and picking one selects it.
        [Fact]
        public void StartChain_WaitsForTheServerList_ThenShowsPageHomeWithItsServer()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N")), true);
            Run.SetServerListPort(FreePort());
            Run.Step = 1f / 30f;
            int failures = 0;
            LogCallback count = (text, stack, type) => { if (text.Contains("RecommendServer www")) failures++; };
            Application.logMessageReceived += count;

            Scenes.HealthyPrompt();
            Assert.True(Run.Until(() => failures >= 3, TimeSpan.FromSeconds(60)));
            Application.logMessageReceived -= count;
            Assert.Equal("Launcher", Application.loadedLevelName);
            Assert.Null(PageHome.obj);

            using (var server = Run.StartServerList())
            {
                Assert.True(Run.Until(() => PageHome.obj != null && PageHome.obj.objAfter.activeInHierarchy, TimeSpan.FromSeconds(60)));
                Assert.Contains("SelectedServer/Name \"Local One\"", global::Host.Program.Screen());
                Assert.Contains("/record/get", server.Requests);
                Assert.Contains("/Build/Android/1/AssetBundleBuild/resources/uiprefabs/prefabs/pagehome.prefab", server.Requests);

                // the server selector opens the list; its page of servers shows them all, and a pick becomes the selected server
                const string home = "resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/SelectedServer";
                const string list = "resources/uiprefabs/prefabs/popupserverlist.prefab/Board/";
                global::Host.Program.Command("click " + home);
                global::Host.Program.Command("click " + list + "TableControl/ScrollGroup/ScrollRect/ServerTabElt_3");
                Assert.Contains("ServerElt_3/ServerName \"Local Closed\"", global::Host.Program.Screen());
                global::Host.Program.Command("click " + list + "ServerList/ScrollGroup/ScrollRect/ServerElt_2/ButtonBg");
                Assert.Null(PageServerList.obj);
                Assert.Contains("SelectedServer/Name \"Local Two\"", global::Host.Program.Screen());
            }
        }
    }
}
