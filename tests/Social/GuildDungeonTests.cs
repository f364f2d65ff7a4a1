using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using FenviDex;
using GameServer;
using JClass;
using JDRModel;
using JEvtSys;
using Xunit;

namespace Tests.Social
{
    // The guild dungeon's rules: the client's own GuildMap requests through JNetClient to the game
    // server stand-in, for Ann in her guild "Lions", on the shipped rows (GuildDunAward 9601-9602:
    // 9602 after 9601; the boss's HP from Dungeon 9601's boss, Monster 9601).
    [Collection("JNetClient")]
    public class GuildDungeonTests : IDisposable
    {
        readonly string run = Path.Combine(Path.GetTempPath(), "guilddun-test-" + Guid.NewGuid().ToString("N"));
        readonly Accounts accounts;
        readonly Server server;
        readonly JNetClient client = JNetClient.Obj;
        readonly Account ann;
        readonly int bossHp;

        public GuildDungeonTests()
        {
            ConfigMgr.getInstance().Reset();
            JDRResourceManager.SetLoader(new global::GameServer.Program.ConfigFiles());
            accounts = new Accounts(Accounts.FileIn(run));
            ann = accounts.Create("guest-ann");
            ann.Nick = "Ann";
            ann.AuthCode = 11;
            ann.GiveUnit(1);
            ann.Guild = new Guild { UID = (int)ann.UID, Name = "Lions" };
            ann.GuildUID = ann.Guild.UID;
            bossHp = PublicUtil.GetDungeonBossHp(9601);
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new Server(port, accounts);
            server.Start();
            client.SetServerIPPort("127.0.0.1", (ushort)port);
            new UnityEngine.GameObject("PopupWaiting").AddComponent<PageWaiting>();
            client.m_nAccountUID = ann.UID;
            typeof(JNetClient).GetField("m_sAuthCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, (UtilSys.JShort)ann.AuthCode);
        }

        public void Dispose()
        {
            client.Shutdown();
            server.Dispose();
            PageWaiting.obj = null;
            if (Directory.Exists(run)) Directory.Delete(run, true);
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
            throw new TimeoutException("no reply");
        }

        GuildMapInfo Dun(int id)
        {
            client.GuildMapGetInfo_REQ();
            var info = new GuildMapGetInfo_S2C();
            info.Deserialize(Reply().m_jBuff);
            return info.GuildInfo.Find(d => d.GuildDunId == id);
        }

        // a fight on the dungeon whose end reports this hurt on the boss
        JError Fight(int id, float hurt)
        {
            client.GuildMapWarStart_REQ(id, new List<short> { 1 });
            JError start = Reply().m_eRetValue;
            if (start != JError.eFRET_OK) return start;
            client.GuildMapWarEnd_REQ(id, new Dictionary<long, float>(), new Dictionary<short, float> { { 9601, hurt } });
            return Reply().m_eRetValue;
        }

        [Fact]
        public void TheHurtLowersTheBossesHP_TheRankListsIt()
        {
            Assert.Equal(JError.eFRET_OK, Fight(9601, 300));
            Assert.Equal(bossHp - 300, Dun(9601).CurHP);
            client.GuildMapGetTopList_REQ();
            var top = new GuildMapGetTopList_S2C();
            top.Deserialize(Reply().m_jBuff);
            Assert.Equal("Ann", top.TopInfos[0].CharName);
            Assert.Equal(300, top.TopInfos[0].HurtValue);
            // an end with no fight started is refused
            client.GuildMapWarEnd_REQ(9601, new Dictionary<long, float>(), new Dictionary<short, float> { { 9601, 300 } });
            Assert.Equal(JError.eFRET_DUN_NO_FIGHTING, Reply().m_eRetValue);
        }

        [Fact]
        public void ADungeonBeforeItsPredecessorFallsIsNotOpen()
        {
            client.GuildMapOpen_REQ(9602);
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Reply().m_eRetValue);
            Assert.Equal(JError.eFRET_DUN_PER_NOT_PASS, Fight(9602, 10));
            Assert.Equal(JError.eFRET_OK, Fight(9601, bossHp));
            client.GuildMapOpen_REQ(9602);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
        }

        [Fact]
        public void TheAwardOfAPassedDungeonIsGivenOnce()
        {
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.Error_ThisDunIsNotFinish, Reply().m_eRetValue);
            Assert.Equal(JError.eFRET_OK, Fight(9601, bossHp * 2));
            Assert.Equal((int)GuildDunType.Passed_UnDrawed, Dun(9601).MapType);
            int gold = ann.Gold;
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.eFRET_OK, Reply().m_eRetValue);
            Assert.Equal(gold + 500, ann.Gold);
            client.GuildMapGetAward_REQ(9601);
            Assert.Equal(JError.Error_ThisDunAwardIsAlreadyGet, Reply().m_eRetValue);
            Assert.Equal(gold + 500, ann.Gold);
            Assert.Equal((int)GuildDunType.Drawed, Dun(9601).MapType);
        }
    }
}
