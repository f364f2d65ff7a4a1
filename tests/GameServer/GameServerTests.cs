using System;
using System.Reflection;
using FenviDex;
using GameServer;
using JClass;
using JEvtSys;
using Tests.Host;
using Xunit;

namespace Tests.GameServer
{
    [Collection("JNetClient")]
    public class GameServerTests
    {
        // The host as README starts it, in its own process, with a run folder that already holds
        // a guest (the GameSDK stand-in's id in PlayerPrefs) and its account record (a nick, gold,
        // a hero in the fight team): Start logs it in again, straight to the town (no CreateAccount),
        // whose first load ends with the player placed (its leader, the nick over it) and whose TopBar
        // shows its nick and gold.
        [Fact]
        public void A_returning_account_reaches_the_town_with_the_nick_and_gold_its_record_holds()
        {
            int port = HostProcess.FreeListPort();
            string run = HostProcess.NewRun("gs-host-test");
            Account alice = HostProcess.SeedGuest(run, "guest-alice", "Alice", out Accounts accounts);
            alice.GiveMoney(EMoneyType.eGold, 777);
            var hero = new Unit { UID = alice.NewUid(), Id = 12001, Grade = 1 };
            hero.SkillLv.Add(1);
            alice.Units[hero.UID] = hero;
            alice.FightTeam.Add(hero.UID);
            accounts.Save();

            using (var host = new HostProcess(run, "--port", port.ToString()))
            {
                Assert.True(HostProcess.Until(() => host.ScreenShows("After/BtnStart [button]"), 60));
                host.Send("click resources/uiprefabs/prefabs/pagehome.prefab/obj_board/After/BtnStart");
                Assert.True(HostProcess.Until(() => host.Count("GameServer: account " + alice.UID + " \"Alice\" logs in again") > 0, 20));
                Assert.True(host.UntilTownLoaded());
                Assert.Equal(1, host.Count("Add City Player Head Info : " + alice.UID + " Name : Alice"));
                Assert.True(HostProcess.Until(() => host.ScreenShows("AccountName \"Alice\""), 60));
                Assert.True(host.ScreenShows("Gold/Text \"777\""));
                Assert.True(host.Quit());
            }
        }

        // The client's own requests through JNetClient to the game server stand-in: a new guest
        // logs in (an account with no nick), then asks for a nick another account holds; the
        // server refuses it with the error PageInputNick.ErrorMessage shows, and the nick stays
        // the other's.
        [Fact]
        public void A_nick_another_account_holds_is_refused()
        {
            var server = new GameServerRun("gs-test");
            Accounts accounts = server.Accounts;
            accounts.Create("guest-holder").Nick = "Taken";
            server.Serve();
            JNetClient client = JNetClient.Obj;
            try
            {
                client.AccountLogin_REQ("guest-new", ELoginType.eHaiWai, "", "local", EOSType.eAndroid, "", "", "");
                JEvent login = server.Reply();
                Assert.Equal(EEventID.eAccountLogin_ACK, login.m_eEventID);
                var info = new JAccountInfo();
                long time = 0;
                login.Read().Get(ref info).Get(ref time);
                Assert.Equal(string.Empty, info.m_strNick);

                // what OnAccountLogin_ACK keeps for the next requests' header, and the picked hero
                client.m_nAccountUID = info.m_nAccountUID;
                typeof(JNetClient).GetField("m_sAuthCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, info.m_sAuthCode);
                info.m_sUnitID = 1;
                Info.jAccountInfo = info;
                client.AccountNickCreate_REQ("Taken");
                JEvent nick = server.Reply();
                Assert.Equal(EEventID.eAccountNickCreate_ACK, nick.m_eEventID);
                Assert.Equal(JError.eFRET_ACCOUNT_NICK_CREATE_OVERLAP, nick.m_eRetValue);
                Assert.Equal(string.Empty, accounts.ByPlatform("guest-new").Nick);
                Assert.Equal("guest-holder", accounts.ByNick("Taken").PlatformId);
            }
            finally
            {
                server.Dispose();
            }
        }
    }
}
