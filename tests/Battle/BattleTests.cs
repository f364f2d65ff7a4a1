using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Host;
using JDRModel;
using Proto;
using Tests.Host;
using TalnoTec.IXRANOWorld.CommonData;
using XNet.Libs.Net;
using Xunit;

namespace Tests.Battle
{
    /// <summary>A test-panel host in its own process, driven through its console.</summary>
    public sealed class PanelHost : HostProcess
    {
        public PanelHost(int battlePort) : base(NewRun("battle-test"), "--test-panel", "--fresh", "--battle-port", battlePort.ToString()) { }

        /// <summary>Runs frames until the output (screens included) holds text; each screen is awaited, so commands don't pile up.</summary>
        public bool Until(string text, int seconds, int already = 0)
        {
            var clock = Stopwatch.StartNew();
            while (Count(text) <= already)
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                int screens = Count("GUI Label:OP");
                Send("frames 10", "screen");
                while (Count("GUI Label:OP") == screens && clock.Elapsed.TotalSeconds <= seconds) Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Two test-panel clients on the battle server of the first one's host: A creates a room, B
    /// joins it, A starts it; both scenes get ready (Task_M2C_StartRoom, C2M_IsSceneReady) and the
    /// room's battle runs on the server's WorldState to its end.
    /// </summary>
    public class RoomBattle : IDisposable
    {
        public readonly int Port = PanelHost.FreePort();
        public readonly PanelHost A, B;

        public RoomBattle()
        {
            A = new PanelHost(Port);
            B = new PanelHost(PanelHost.FreePort());
            A.Send("type #1 " + Port, "click Connect", "frames 30", "click Create");
            Assert.True(A.Until("GUI Button:StartGame", 60));
            B.Send("type #1 " + Port, "type #2 2", "click Connect", "frames 30", "click Refresh");
            Assert.True(B.Until("GUI Button:Join", 60));
            B.Send("click Join");
            Assert.True(A.Until("battle server: account 2 joins room 1", 30));
            A.Send("click StartGame");
            Assert.True(A.Until("battle server: room 1 ends", 90));
        }

        public void Dispose() { A.Dispose(); B.Dispose(); }
    }

    public class LocalBattleTests
    {
        // README's Local battle: the hero walks to enemy 1001 and hits it; the hit's damage word
        // shows on the battle page (the enemy's HP drops) and nothing throws.
        [Fact]
        public void LocalBattle_HitLandsWithNoException_AndItsDamageShows()
        {
            using (var host = new PanelHost(PanelHost.FreePort()))
            {
                host.Send("type #4 1001", "click enablAI", "frames 1", "click Local");
                Assert.True(host.Until("JDRPagePlay/Damage \"", 60));
                Assert.True(host.Until("Died", 30));
                Assert.Equal(0, host.Count("Exception"));
            }
        }
    }

    public class RoomBattleTests : IClassFixture<RoomBattle>
    {
        readonly RoomBattle room;
        public RoomBattleTests(RoomBattle room) { this.room = room; }

        // The two clients' room battle ends with a result: one camp wins, the other loses.
        [Fact]
        public void RoomBattle_StartedByTwoClients_EndsWithAResult()
        {
            Assert.Equal(1, room.A.Count("battle server: room 1 ends: camp 1 wins, camp 2 loses") + room.A.Count("battle server: room 1 ends: camp 1 loses, camp 2 wins"));
            Assert.Equal(0, room.A.Count("Exception") + room.B.Count("Exception"));
        }

        // The finished room's record (C2M_GetRecordData, Recorder's format) replays its units and
        // their hits: their damage words show again.
        [Fact]
        public void Replay_OfTheFinishedRoom_PlaysTheRecordedUnits()
        {
            PanelHost b = room.B;
            b.Send("frames 60", "screen");
            int before = b.Count("JDRPagePlay/Damage \"");
            b.Send("type #15 1", "click Replay");
            Assert.True(b.Until("JDRPagePlay/Damage \"", 60, before));
        }
    }

    /// <summary>The room rules the battles rest on, through the XNet client the gates use.</summary>
    [Collection("JNetClient")]
    public class RoomRuleTests : IDisposable
    {
        readonly BattleServer.Server server = new BattleServer.Server();
        readonly List<RequestClient> clients = new List<RequestClient>();

        public RoomRuleTests()
        {
            ConfigMgr.getInstance().Reset();
            JDRResourceManager.SetLoader(new BattleServer.FileLoader(Run.ShippedData));
            server.Start(IPAddress.Parse("127.0.0.1"), 0);
        }

        public void Dispose()
        {
            foreach (RequestClient c in clients) c.Disconnect();
            server.Dispose();
            ConfigMgr.getInstance().Reset();
        }

        RequestClient Client()
        {
            var client = new RequestClient(IPAddress.Parse("127.0.0.1"), server.Port);
            bool connected = false;
            client.OnConnectCompleted = (s, e) => connected = e.Success;
            client.Connect();
            NetTests.Pump(() => connected, server.Update, client.Update);
            clients.Add(client);
            return client;
        }

        TResponse Ask<TRequest, TResponse>(RequestClient client, Action<TRequest> fill) where TRequest : class, ISerializerable, new() where TResponse : class, ISerializerable, new()
        {
            var request = client.C<TRequest, TResponse>();
            fill(request.RequestMessage);
            TResponse reply = null;
            request.OnCompleted = (su, r) => reply = r;
            request.SendRequest();
            NetTests.Pump(() => reply != null, server.Update, client.Update);
            return reply;
        }

        static List<BattleServer.RoomPlayer> Players()
        {
            return new List<BattleServer.RoomPlayer>
            {
                new BattleServer.RoomPlayer { AccountID = 7, Camp = 1, Units = { new JUnitInfo { m_sUnitID = 1, m_nUnitUID = 1, m_byUnitGrade = 1, m_byUpgStep = 1 } } },
                new BattleServer.RoomPlayer { AccountID = 8, Camp = 2, Units = { new JUnitInfo { m_sUnitID = 2, m_nUnitUID = 2, m_byUnitGrade = 1, m_byUpgStep = 1 } } },
            };
        }

        ErrorCode Login(RequestClient client, long account, int room, string session, string user)
        {
            return Ask<C2M_BeginRoomLogin, M2C_BeginRoomLogin>(client, m =>
            {
                m.AccountID = account; m.SimulaterIndex = room; m.SessionKey = session; m.UserKey = user; m.version = ProtoTool.GetVersion();
            }).Code;
        }

        // RoomNotifyGate's login carries the keys the match server handed out: only the room's
        // player with its own user key and the room's session key gets in.
        [Fact]
        public void RoomLogin_WithAWrongKey_IsRefused()
        {
            BattleServer.RoomKeys keys = server.OpenRoom(7000, Players());
            RequestClient c = Client();
            Assert.Equal(ErrorCode.ERR_RoomLogin_LoginKeyInvalid, Login(c, 7, keys.RoomUID, keys.SessionKey, keys.UserKeys[8]));
            Assert.Equal(ErrorCode.ERR_RoomLogin_LoginKeyInvalid, Login(c, 7, keys.RoomUID, "stale", keys.UserKeys[7]));
            Assert.Equal(ErrorCode.ERR_RoomLogin_NotRegist, Login(c, 9, keys.RoomUID, keys.SessionKey, keys.UserKeys[7]));
            Assert.Equal(ErrorCode.ERR_Not_InRoomSimulater, Login(c, 7, keys.RoomUID + 1, keys.SessionKey, keys.UserKeys[7]));
            Assert.Equal(ErrorCode.OK, Login(c, 7, keys.RoomUID, keys.SessionKey, keys.UserKeys[7]));
        }

        // The room's battle starts once every player's scene is ready, not before.
        [Fact]
        public void RoomBattle_StartsWhenEveryPlayersSceneIsReady()
        {
            BattleServer.RoomKeys keys = server.OpenRoom(7000, Players());
            RequestClient a = Client(), b = Client();
            Assert.Equal(ErrorCode.OK, Login(a, 7, keys.RoomUID, keys.SessionKey, keys.UserKeys[7]));
            Assert.Equal(ErrorCode.OK, Login(b, 8, keys.RoomUID, keys.SessionKey, keys.UserKeys[8]));
            Assert.Equal(ErrorCode.OK, Ask<C2M_IsSceneReady, M2C_IsSceneReady>(a, m => m.BattleIndex = keys.RoomUID).Code);
            Assert.False(server[keys.RoomUID].Started);
            Assert.Equal(ErrorCode.OK, Ask<C2M_IsSceneReady, M2C_IsSceneReady>(b, m => m.BattleIndex = keys.RoomUID).Code);
            Assert.True(server[keys.RoomUID].Started);
        }
    }
}
