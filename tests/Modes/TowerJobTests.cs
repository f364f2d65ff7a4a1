using System;
using System.Collections.Generic;
using System.Threading;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Modes
{
    // The tower job through the host (its own process, driven through its console): a returning
    // account with three heroes opens the tower from the town's button (MainUiFunClient 15101),
    // picks floor 1 and challenges it; the floor's battle runs on 003's WorldState in the client's
    // LocalGate, its result goes back to the game server, which clears the floor on the account and
    // gives the floor's rewards; the result banner shows the win.
    public class TowerJobTests
    {
        const string P = "resources/uiprefabs/prefabs/";

        [Fact]
        public void A_tower_floor_is_fought_on_a_LocalGate_and_cleared_on_the_account()
        {
            string run = HostProcess.NewRun("modes-tower");
            Account a = HostProcess.SeedGuest(run, "guesttower", "Tia", out Accounts store);
            HostProcess.FightTeam(a, 1, 2, 3);
            store.Save();

            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
                host.Send("click " + P + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC15101"));

                string floor1 = P + "popupfighttower.prefab/Board/Obj_Body/Obj_Tour/FightTourElt_1/Obj_Normal/Btn_Elt";
                Assert.True(HostProcess.Until(() => host.ScreenShows(floor1), 30));
                host.Send("click " + floor1);
                string challenge = P + "popuptourinfo.prefab/Board/Img_Bg/Obj_Bottom/Btn_Challenge";
                Assert.True(HostProcess.Until(() => host.ScreenShows(challenge + " [button]"), 30));
                host.Send("click " + challenge);

                Assert.True(HostProcess.Until(() => host.Count("GameServer: tower floor 1 cleared by Tia, top floor 1") > 0, 120));
                Assert.True(HostProcess.Until(() => host.ScreenShows(P + "popuptitle.prefab/EndTitleBg/Win"), 10));
                Assert.Equal(0, host.Count("Exception"));

                Account after = null;
                Assert.True(HostProcess.Until(() =>
                {
                    try { after = Accounts.Load(Accounts.FileIn(run)).All[0]; return after.TowerTop == 1; }
                    catch (Exception) { return false; }
                }, 10));
                Assert.Equal(600, after.Gold);       // floor 1's first-clear 500 and its 100
                Assert.Equal(50, after.Cubic);
                Assert.Equal(1, after.TowerChallenged);
            }
        }
    }
}
