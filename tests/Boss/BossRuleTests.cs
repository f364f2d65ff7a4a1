/*
 * Tests the team raid room rules on an in-process boss server with four real network clients. The
 * constructor seeds four accounts with one unit each, starts the server, connects one Peer per
 * account and waits until each has a host id. Dispose closes the peers before the server and the
 * account store. Each Peer turns the server's and other peers' callbacks into short strings in its
 * Got list and keeps its room, admin and P2P member state. Tests send requests through a Peer's
 * proxy and poll Got with Until, which drives every peer's FrameMove. Create, Enter and Started
 * chain these steps, so a test can begin from a room or a started battle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using FastBuf;
using GameServer;
using JClass;
using JEvtSys;
using Nettention.Proud;
using Tests.Host;
using Xunit;

namespace Tests.Boss
{
    // The rules of the team raid rooms on the boss server stand-in, each member on the client's own
    // BossC2S proxy and BossS2C stub over a NetClient: a full room refuses one more, the start waits
    // for every member's ready and makes the P2P group that relays the battle, the loading barrier
    // tells all once all have loaded, and a battle's end rewards a member once.
    [Collection("JNetClient")]
    public class BossRuleTests : IDisposable
    {
        sealed class Peer : IDisposable
        {
            public readonly Account Account;
            public readonly NetClient Net = new NetClient();
            public readonly BossC2S.Proxy Proxy = new BossC2S.Proxy();
            public readonly BossC2C.Proxy P2P = new BossC2C.Proxy();
            public readonly BossS2C.Stub Stub = new BossS2C.Stub();
            public readonly BossC2C.Stub P2PStub = new BossC2C.Stub();
            /// <summary>
            /// Each callback appends one line here, such as "create 0", "enter OK" or "ready 12";
            /// tests wait on and assert these exact strings.
            /// </summary>
            public readonly List<string> Got = new List<string>();
            /// <summary>
            /// Room stays -1 until a create answer or a successful enter sets it.
            /// </summary>
            public int Room = -1, Admin;
            public readonly List<HostID> Members = new List<HostID>();

            public Peer(Account a, int port)
            {
                Account = a;
                Net.AttachProxy(Proxy);
                Net.AttachProxy(P2P);
                Net.AttachStub(Stub);
                Net.AttachStub(P2PStub);
                // Each join adds one HostID, so two members in a group give a Count of 2 per peer.
                Net.P2PMemberJoinHandler = (member, group, count, field) => Members.Add(member);
                // The create answer records its raw code, not its name, which is why Create waits
                // for "create 0" rather than "create OK".
                Stub.RoomCreate_ACK = (r, c, ret, room, b) => { Room = room; Got.Add("create " + ret); return true; };
                // The room is taken only when ret is 0, so a refused enter leaves Room as it was.
                Stub.RoomEnter_NOT = (r, c, ret, room, b, admin) => { if (ret == 0) Room = room; Got.Add("enter " + Name(ret)); return true; };
                Stub.RoomReadyState_NOT = (r, c, who, ready) => { Got.Add("ready " + who); return true; };
                Stub.RoomStart_NOT = (r, c, ret, dun, b, admin) => { Admin = admin; Got.Add("start " + Name(ret)); return true; };
                Stub.RoomAllLoadingFinish_NOT = (r, c) => { Got.Add("all loaded"); return true; };
                Stub.TeamBattleEnd_ACK = (r, c, ret, b) => { Got.Add("end " + Name(ret)); return true; };
                P2PStub.BroadCastAuto = (r, c, uid, auto) => { Got.Add("relayed auto " + auto); return true; };
                var cp = new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)port, protocolVersion = new Nettention.Proud.Guid() };
                // The protocol version is set on the parameters before Connect uses them.
                cp.protocolVersion.Set(JP2P.Vars.m_Version);
                Assert.True(Net.Connect(cp));
            }

            /// <summary>
            /// 0 becomes "OK" and any other code its JError name, e.g. "eFRET_ROOM_MEMBER_FULL" for
            /// a full room.
            /// </summary>
            static string Name(int ret) => ret == 0 ? "OK" : ((JError)ret).ToString();

            /// <summary>
            /// Each read builds a new buffer holding the list { 1 }, passed as the party of create
            /// and enter.
            /// </summary>
            public JEventBuff Party => new JEventBuff().Put(new List<short> { 1 });
            public void Dispose() => Net.Dispose();
        }

        readonly GameServerRun store = new GameServerRun("boss-test");
        readonly BossServer.BossServer server;
        readonly List<Peer> peers = new List<Peer>();

        public BossRuleTests()
        {
            // An empty delegate keeps the server's log lines out of the test output.
            BossServer.BossServer.Log = s => { };
            foreach (string nick in new[] { "Ann", "Bob", "Cid", "Dan" })
            {
                Account a = store.Seed("guest-" + nick, nick, 7);
                var u = new Unit { UID = a.NewUid(), Id = 1, Grade = 1 };
                a.Units[u.UID] = u;
            }
            server = new BossServer.BossServer(store.Accounts);
            // Port 0 lets the server take a free port, read back through server.Port for each
            // Peer.
            server.Start(0);
            foreach (Account a in store.Accounts.All) peers.Add(new Peer(a, server.Port));
            // A peer is ready only once its local host id is no longer HostID_None.
            Assert.True(Until(() => peers.TrueForAll(p => p.Net.GetLocalHostID() != HostID.HostID_None)));
        }

        public void Dispose()
        {
            foreach (Peer p in peers) p.Dispose();
            server.Dispose();
            store.Dispose();
        }

        /// <summary>
        /// Returns false after about 5 s instead of throwing, so callers assert it and can pass Got
        /// as the failure message.
        /// </summary>
        bool Until(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > 5000) return false;
                foreach (Peer p in peers) p.Net.FrameMove();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// Unlike Until, it always runs the full time, for checks that something has not arrived.
        /// </summary>
        void Pump(int ms)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < ms) { foreach (Peer p in peers) p.Net.FrameMove(); Thread.Sleep(5); }
        }

        void Create(Peer p)
        {
            p.Proxy.RoomCreate_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1, p.Account.UID, p.Account.AuthCode, 0, 0, "raid", false, 0, p.Party);
            Assert.True(Until(() => p.Got.Contains("create 0")), string.Join(",", p.Got));
        }

        void Enter(Peer p, int room, string expect)
        {
            p.Proxy.RoomEnter_REQ(HostID.HostID_Server, RmiContext.ReliableSend, 1, p.Account.UID, p.Account.AuthCode, 9501, "", room, p.Party);
            Assert.True(Until(() => p.Got.Contains("enter " + expect)), string.Join(",", p.Got));
        }

        /// <summary>Ann's room with Bob in it, started on team dungeon 9501 once Bob is ready.</summary>
        void Started()
        {
            Peer ann = peers[0], bob = peers[1];
            Create(ann);
            Enter(bob, ann.Room, "OK");
            bob.Proxy.RoomReadyState_NOT(HostID.HostID_Server, RmiContext.ReliableSend, bob.Account.UID, 1);
            // The start is sent only after Ann has seen Bob's ready; before it the server answers
            // eFRET_ROOM_WAIT_ALL_READY, as the second test shows.
            Assert.True(Until(() => ann.Got.Contains("ready " + bob.Account.UID)));
            ann.Proxy.RoomStart_REQ(HostID.HostID_Server, RmiContext.ReliableSend, ann.Room, 9501);
            Assert.True(Until(() => ann.Got.Contains("start OK") && bob.Got.Contains("start OK")));
        }

        [Fact]
        public void AFullRoomRefusesOneMore()
        {
            Create(peers[0]);
            Enter(peers[1], peers[0].Room, "OK");
            Enter(peers[2], peers[0].Room, "OK");
            // The creator and two entrants make three members, so the fourth peer gets the
            // full-room code.
            Enter(peers[3], peers[0].Room, "eFRET_ROOM_MEMBER_FULL");
        }

        [Fact]
        public void TheStartWaitsForAllReady_ThenTheGroupRelaysAndTheLoadingBarrierTellsAll()
        {
            Peer ann = peers[0], bob = peers[1];
            Create(ann);
            Enter(bob, ann.Room, "OK");
            ann.Proxy.RoomStart_REQ(HostID.HostID_Server, RmiContext.ReliableSend, ann.Room, 9501);
            Assert.True(Until(() => ann.Got.Contains("start eFRET_ROOM_WAIT_ALL_READY")));
            Assert.DoesNotContain("start OK", bob.Got);

            bob.Proxy.RoomReadyState_NOT(HostID.HostID_Server, RmiContext.ReliableSend, bob.Account.UID, 1);
            Assert.True(Until(() => ann.Got.Contains("ready " + bob.Account.UID)));
            ann.Proxy.RoomStart_REQ(HostID.HostID_Server, RmiContext.ReliableSend, ann.Room, 9501);
            Assert.True(Until(() => ann.Got.Contains("start OK") && bob.Got.Contains("start OK")));
            // Bob's Admin is the host id of Ann's connection, so the master given on start is the
            // room's creator.
            Assert.Equal((int)ann.Net.GetLocalHostID(), bob.Admin);

            // the group: each member is told of both, and a peer's message reaches the other
            Assert.True(Until(() => ann.Members.Count == 2 && bob.Members.Count == 2));
            // The message goes straight to Bob's host id; it reaches him only because the start
            // made the group.
            ann.P2P.BroadCastAuto(new[] { bob.Net.GetLocalHostID() }, RmiContext.ReliableSend, ann.Account.UID, 1);
            Assert.True(Until(() => bob.Got.Contains("relayed auto 1")));

            ann.Proxy.RoomLoadingFinish_NOT(HostID.HostID_Server, RmiContext.ReliableSend);
            // A fixed 300 ms of frames gives an early "all loaded" time to arrive before its
            // absence is asserted.
            Pump(300);
            Assert.DoesNotContain("all loaded", ann.Got);
            bob.Proxy.RoomLoadingFinish_NOT(HostID.HostID_Server, RmiContext.ReliableSend);
            Assert.True(Until(() => ann.Got.Contains("all loaded") && bob.Got.Contains("all loaded")));
        }

        [Fact]
        public void ABattleEndRewardsOnce()
        {
            Started();
            Peer ann = peers[0];
            // The row of dungeon 9501, the one Started starts on, gives the expected gold and
            // group exp.
            var dun = (Dungeon_config)ConfigMgr.getInstance().getByEntry<Dungeon_config>(9501);
            ann.Proxy.TeamBattleEnd_REQ(HostID.HostID_Server, RmiContext.ReliableSend, true, 3, 60);
            Assert.True(Until(() => ann.Got.Contains("end OK")));
            Assert.Equal(dun.Gold, ann.Account.Gold);
            Assert.Equal(dun.GroupExp, ann.Account.Exp);

            ann.Proxy.TeamBattleEnd_REQ(HostID.HostID_Server, RmiContext.ReliableSend, true, 3, 60);
            // A second end request for the same battle is refused and Ann's gold stays at the
            // first reward's value.
            Assert.True(Until(() => ann.Got.Contains("end eFRET_ROOM_REWARD_ALREADY")));
            Assert.Equal(dun.Gold, ann.Account.Gold);
        }
    }
}
