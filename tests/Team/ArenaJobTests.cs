using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using JClass;
using Tests.Host;
using Xunit;

namespace Tests.Team
{
    /// <summary>
    /// The arena from the town through the client's own pages, the host in its own process: a
    /// returning guest ("Alice", rank 2, the day's plays used) buys plays, fights the rank 1 enemy
    /// ("Bob", one hero) in the client's battle scene and wins; the result the battle computed
    /// swaps the ranks and both get a record.
    /// </summary>
    public class ArenaJobTests
    {
        const string Prefabs = "resources/uiprefabs/prefabs/";
        const string Arena = Prefabs + "popuparena.prefab/Board/";

        static void Heroes(Account a, int count)
        {
            foreach (short id in new short[] { 16001, 16002, 16003 }.Take(count))
            {
                var u = new Unit { UID = a.NewUid(), Id = id, Grade = 1, SkillLv = new List<byte> { 1, 1, 1, 1, 1 } };
                a.Units[u.UID] = u;
                a.FightTeam.Add(u.UID);
            }
        }

        [Fact]
        public void Arena_BuyPlays_FightAndWin_SwapsTheRanks()
        {
            string run = HostProcess.NewRun("team-arena");
            Account alice = HostProcess.SeedGuest(run, "guestarena", "Alice", out Accounts store);
            Heroes(alice, 3);
            alice.Money[EMoneyType.eCubic] = 500;
            alice.ArenaRank = 2;
            alice.ArenaDay = DateTime.Today;
            alice.ArenaPlayed = 5;
            Account bob = store.Create("guestbob");
            bob.Nick = "Bob";
            Heroes(bob, 1);
            bob.ArenaRank = 1;
            store.Save();

            using (var host = new HostProcess(run, "--port", HostProcess.FreeListPort().ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("BtnStart/Text \"Start\""), 60));
                host.Send("click " + Prefabs + "pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(host.UntilTownLoaded());
                Assert.True(host.ClickTownButton("FUNC16001"));
                Assert.True(HostProcess.Until(() => host.ScreenShows(Arena + "right/RemainTimes/RamainCntVal \"0/5\""), 30));

                // no plays left: the page's buy (its message box's yes) takes the RefreshBuyCount price
                host.Send("click " + Arena + "right/RemainTimes/BtnBuy");
                Assert.True(HostProcess.Until(() => host.ScreenShows("msgbox.prefab/obj_board/obj_inner/txt_info \"UI0206\""), 10));
                host.Send("click " + Prefabs + "msgbox.prefab/obj_board/btn_yes/obj_common_big_btn");
                Assert.True(HostProcess.Until(() => host.ScreenShows(Arena + "right/RemainTimes/RamainCntVal \"5/5\""), 10));
                Assert.True(HostProcess.Until(() => host.ScreenShows("TopBar/MoneyPartMain/Cash/Text \"450\""), 10));

                // the fight: BattleScene on the arena's field, on auto; its win goes to ArenaFinish
                host.Send("click " + Arena + "right/EnemyInfo/PanelEnemy0/BtnStart");
                Assert.True(HostProcess.Until(() => host.Count("GameServer: arena Alice beats Bob, ranks 1 and 2") > 0, 60));
                Assert.True(HostProcess.Until(() => host.ScreenShows("popupbattletitlenew.prefab/Broad/Title \"UI21393\""), 20));
                Assert.True(HostProcess.Until(() => host.ScreenShows("popupbattletitlenew.prefab/Broad/Buttons/BtnOk [button]"), 20));
                host.Send("click " + Prefabs + "popupbattletitlenew.prefab/Broad/Buttons/BtnOk");
                Assert.True(HostProcess.Until(() => host.ScreenShows(Arena + "left/MyRankVal \"1\""), 40));
                host.Send("click " + Arena + "left/DefenceInfo/BtnRecord");
                Assert.True(HostProcess.Until(() => host.ScreenShows("popuparenalist.prefab/Board/ScrollGroup/ScrollRect/Elt0/RefreshRank \"+1\""), 10));
            }
        }
    }
}
