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
        // the recommended server of the stand-in's list selected.
        [Fact]
        public void StartChain_WaitsForTheServerList_ThenShowsPageHomeWithItsServer()
        {
            Run.Prepare(Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N")), true);
            Run.SetServerListPort(FreePort());
            Run.Step = 1f / 30f;
            int failures = 0;
            Application.logMessageReceived += (text, stack, type) => { if (text.StartsWith("RecommendServer www")) failures++; };

            Scenes.HealthyPrompt();
            Assert.True(Run.Until(() => failures >= 3, TimeSpan.FromSeconds(60)));
            Assert.Equal("Launcher", Application.loadedLevelName);
            Assert.Null(PageHome.obj);

            using (var server = Run.StartServerList())
            {
                Assert.True(Run.Until(() => PageHome.obj != null && PageHome.obj.objAfter.activeInHierarchy, TimeSpan.FromSeconds(60)));
                Assert.Contains("SelectedServer/Name \"Local One\"", global::Host.Program.Screen());
                Assert.Contains("/record/get", server.Requests);
                Assert.Contains("/Build/Android/1/AssetBundleBuild/resources/uiprefabs/prefabs/pagehome.prefab", server.Requests);
            }
        }
    }
}
