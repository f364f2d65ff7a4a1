using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using FenviDex;
using GameServer;
using Host;
using JClass;
using JDRModel;
using JEvtSys;
using Xunit;

namespace Tests.Town
{
    // The rules the adventure dungeon rests on: the client's own requests (JNetClient) to the game
    // server stand-in, with the shipped config rows (Dungeon 1: 5 stamina, 100 gold, 10 account and
    // unit exp; Dungeon 2 opens once 1 is cleared).
    [Collection("JNetClient")]
    public class DungeonRuleTests : IDisposable
    {
        sealed class ShippedConfigs : IResousceLoader
        {
            public byte[] LoadBytes(string path, string ex)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                string f = Path.Combine(Run.ShippedData, "Bundles", "resources", "configs", name.ToLowerInvariant() + ".bytes", name + ".bytes");
                return File.Exists(f) ? File.ReadAllBytes(f) : null;
            }
            public string LoadText(string path, string ex) => null;
            public string LoadFromDataPath(string path, string ex) => null;
        }

        readonly string run = Path.Combine(Path.GetTempPath(), "town-dun-test-" + Guid.NewGuid().ToString("N"));
        readonly Accounts accounts;
        readonly Server server;
        readonly JNetClient client = JNetClient.Obj;
        readonly Account account;

        public DungeonRuleTests()
        {
            JDRResourceManager.SetLoader(new ShippedConfigs());
            accounts = new Accounts(Accounts.FileIn(run));
            account = accounts.Create("town-guest");
            account.Nick = "Walker";
            account.AuthCode = 1;
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new Server(port, accounts);
            server.Start();
            client.SetServerIPPort("127.0.0.1", (ushort)port);
            // what OnAccountLogin_ACK keeps for the next requests' header
            client.m_nAccountUID = account.UID;
            typeof(JNetClient).GetField("m_sAuthCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, (UtilSys.JShort)(short)1);
        }

        public void Dispose()
        {
            client.Shutdown();
            server.Dispose();
            if (Directory.Exists(run)) Directory.Delete(run, true);
        }

        // a request the client's own code sends (queued before PushSendEvt opens the waiting page,
        // which this process, with no UI, can't)
        void Send(Action request)
        {
            try { request(); }
            catch (NullReferenceException) { }
        }

        JEvent Reply()
        {
            FieldInfo f = typeof(JNetClient).GetField("m_queReceiveEvt", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 200; i++)
            {
                Queue<JEvent> q = ((XNet.Libs.Net.MessageQueue<JEvent>)f.GetValue(client)).GetMessage();
                if (q.Count > 0) return q.Dequeue();
                Thread.Sleep(50);
            }
            return null;
        }

        [Fact]
        public void A_dungeon_takes_its_stamina_rewards_its_win_once_and_is_refused_when_stamina_is_short()
        {
            // the battle scene's gold counter the finish request reports (FlyManager, with its camera)
            var fly = new UnityEngine.GameObject("FlyManager");
            fly.SetActive(false);
            new UnityEngine.GameObject("Camera").AddComponent<UnityEngine.Camera>().transform.SetParent(fly.transform);
            fly.AddComponent<FlyManager>();
            fly.SetActive(true);
            Unit hero = account.GiveUnit(1);
            account.GiveMoney(EMoneyType.eGogi, 7);

            Send(() => client.DunAdvStart_REQ(2, 0, 0, new List<short> { 1 }));
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Reply().m_eRetValue);

            Send(() => client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 }));
            JEvent start = Reply();
            Assert.Equal(JError.eFRET_OK, start.m_eRetValue);
            var prepare = new LJDunFightPrepare_S2C();
            prepare.Deserialize(start.Read());
            Assert.Equal(2, prepare.CurGogi);
            Assert.Equal(hero.UID, prepare.Units.Units[0].m_nUnitUID);

            Send(() => client.DunAdvFinish_REQ(1, true, 3, new List<long> { hero.UID }));
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(100, account.Gold);
            Assert.Equal(10, account.Exp);
            Assert.Equal(10, hero.Exp);

            Send(() => client.DunAdvFinish_REQ(1, true, 3, new List<long> { hero.UID }));
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Reply().m_eRetValue);
            Assert.Equal(100, account.Gold);

            Send(() => client.DunAdvStart_REQ(1, 0, 0, new List<short> { 1 }));
            Assert.Equal(JError.eFRET_GOGI_NOT_ENOUGH, Reply().m_eRetValue);
            Assert.Equal(2, account.Gogi);
        }
    }
}
