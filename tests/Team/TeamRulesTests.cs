/*
 * Tests the team rules end to end. Each test starts a real game server, or a match server paired
 * with a battle server, on loopback ports, and sends frames built like the client's. It then
 * checks the results through the replies and through the Account objects the servers were built
 * over. The game-server tests go through Call, which sends one encrypted, length-prefixed request
 * per TCP connection and reads one reply. The match tests use USocketClient connections whose
 * TaskMessages reach a Take handler. They keep calling Update on the server and every client from
 * the test thread until a condition holds or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using JClass;
using JDRModel;
using JEvtSys;
using Xunit;

namespace Tests.Team
{
    // The rules the team jobs rest on, with the client's own request and reply classes over the
    // frames its JNetClient and match clients use: a won arena fight swaps the ranks and a fight
    // with no plays left is refused; a full troop refuses one more; the Lenus matching pairs two.
    [Collection("JNetClient")]
    public class TeamRulesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own account store
        /// under a unique temp folder, which Dispose removes.
        /// </summary>
        readonly string run = Path.Combine(Path.GetTempPath(), "team-test-" + Guid.NewGuid().ToString("N"));
        readonly Accounts accounts;

        public TeamRulesTests()
        {
            // getInstance hands back one shared configuration object, so it is reset here and
            // every test starts from the same configuration rows.
            ConfigMgr.getInstance().Reset();
            // The static resource loader is pointed at the shipped data before anything reads a
            // row, such as the Troop_config entry or the ArenaPaly value used below.
            JDRResourceManager.SetLoader(new BattleServer.FileLoader(global::Host.Run.ShippedData));
            accounts = new Accounts(Accounts.FileIn(run));
        }

        public void Dispose()
        {
            // The existence check lets Dispose run even when the test never wrote to the folder;
            // the delete is recursive because the store may hold files.
            if (Directory.Exists(run)) Directory.Delete(run, true);
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free port; the listener is stopped so the Server
        /// can bind that same port right after.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Every test account holds the same auth code and gets units 1, 2 and 3; their UIDs go
        /// into FightTeam, which the PVP login sends as its unit list.
        /// </summary>
        Account NewAccount(string nick)
        {
            Account a = accounts.Create(nick);
            a.Nick = nick;
            a.AuthCode = 7;
            foreach (short id in new short[] { 1, 2, 3 }) a.FightTeam.Add(a.GiveUnit(id).UID);
            return a;
        }

        // one request as JNetClient.Send frames it; the reply's error and body as its Receive reads them
        static (JError error, JEventBuff body) Call(int port, Account a, EEventID id, JEventBuff body)
        {
            // Each request opens its own connection, and the using block closes it once the single
            // reply is read.
            using (var tcp = new TcpClient("127.0.0.1", port))
            {
                NetworkStream s = tcp.GetStream();
                var plain = new JEventBuff();
                // Header order: event id as a short, the int 1, the short 0, the account UID, the
                // auth code as a JShort, then the body buffer.
                plain.Put((short)(int)id).Put(1).Put((short)0).Put(a.UID).Put((UtilSys.JShort)a.AuthCode).Put(body);
                byte[] enc = UtilSys.JUtil.EncryptData(plain.m_listBuff.ToArray());
                // The 2-byte length prefix counts itself, so a 30-byte encrypted payload is sent
                // after the prefix 32; BitConverter writes it in the host's byte order.
                s.Write(BitConverter.GetBytes((short)(enc.Length + 2)), 0, 2);
                s.Write(enc, 0, enc.Length);
                byte[] head = Read(s, 2);
                // The reply uses the same framing: its length includes the 2 prefix bytes, so only
                // length - 2 bytes follow.
                UtilSys.JUtil.DecryptData(Read(s, BitConverter.ToInt16(head, 0) - 2), out byte[] replyBytes);
                var reply = new JEventBuff(replyBytes);
                short replyId = 0, error = 0;
                var done = new Dictionary<short, byte>();
                var outBody = new JEventBuff();
                // Reply layout: id, error code, a short-to-byte dictionary, then the body; only
                // the error and the body are handed back.
                reply.Get(ref replyId).Get(ref error).Get(ref done).Get(ref outBody);
                // The body can arrive compressed, so it is expanded here and callers can read its
                // fields directly.
                if (outBody.m_bIsCompress) outBody.Decompress();
                return ((JError)error, outBody);
            }
        }

        static byte[] Read(NetworkStream s, int n)
        {
            var buf = new byte[n];
            // NetworkStream.Read can return fewer bytes than asked for, so reading continues until
            // all n bytes are in.
            for (int got = 0; got < n;) got += s.Read(buf, got, n - got);
            return buf;
        }

        /// <summary>
        /// Body lets a test build a request body inline with a lambda that writes its fields.
        /// </summary>
        static JEventBuff Body(Action<JEventBuff> put) { var b = new JEventBuff(); put(b); return b; }

        [Fact]
        public void ArenaWinOverBetterRank_SwapsTheRanks_AndNoPlaysLeftIsRefused()
        {
            Account first = NewAccount("First"), second = NewAccount("Second");
            int port = FreePort();
            using (var server = new Server(port, accounts))
            {
                server.Start();
                Assert.Equal(JError.eFRET_OK, Call(port, first, EEventID.eArenaList_REQ, new JEventBuff()).error);
                // After the list request the two accounts hold ranks 1 and 2 in order of creation,
                // and the rest of the test depends on that.
                Assert.Equal((1, 2), (first.ArenaRank, second.ArenaRank));

                // The attacking team is keyed by slot 1 and lists three unit UIDs.
                var team = new Dictionary<byte, JArenaTeamInfo> { [1] = new JArenaTeamInfo { m_nUnitUID1 = 1, m_nUnitUID2 = 2, m_nUnitUID3 = 3 } };
                // The account ranked 2 challenges the account ranked 1, named by its UID.
                var start = Call(port, second, EEventID.eArenaStart_REQ, Body(b => b.Put(first.UID).Put(team)));
                Assert.Equal(JError.eFRET_OK, start.error);
                var ack = new ArenaStart_ACK();
                ack.Deserialize(start.body);
                // The reply carries the defender's side, and its slot 1 must hold all three of its
                // units.
                Assert.Equal(3, ack.Defender.m_dictUnitInfo[1].Units.Count);

                var finish = new ArenaFinish_REQ { Win = true, OtherAccountUID = first.UID };
                var res = new ArenaFinish_S2C();
                res.Deserialize(Call(port, second, EEventID.eArenaFinish_REQ, Body(b => b.Put(finish))).body);
                // A win by the worse-ranked account swaps the two ranks: 1 and 2 become 2 and 1.
                Assert.Equal((2, 1), (first.ArenaRank, second.ArenaRank));
                // nCurTopRank reports the winner's best rank, which is now 1.
                Assert.Equal(1, res.nCurTopRank);
                Assert.True(second.Get(EMoneyType.eArenaPoint) > 0);

                // Setting the played count to the ArenaPaly config value uses up the plays, so the
                // next start request must be refused.
                second.ArenaPlayed = (short)ConfigMgrHelper.GetOldStaticConfig("ArenaPaly");
                Assert.Equal(JError.eFRET_ARENA_PLAY_NOT_ENOUGH, Call(port, second, EEventID.eArenaStart_REQ, Body(b => b.Put(first.UID).Put(team))).error);
            }
        }

        // PlayBuy's price is RefreshBuyCount's first step (50 cubic), the cool time's ArenaCooltimeInitCubic
        // (50, for a VIP step whose row allows it); short of cubic both are refused and take nothing.
        [Fact]
        public void ArenaPlayAndCooltimeBuys_TakeTheirCubic_RefusedWhenShort()
        {
            Account a = NewAccount("Buyer");
            a.ChargedCubic = 300;
            // Plays counted today, five already used and a cool time ten minutes ahead give both
            // buys something to buy.
            a.ArenaDay = DateTime.Today;
            a.ArenaPlayed = 5;
            a.ArenaCoolUntil = DateTime.Now.AddMinutes(10);
            // 40 cubic is below the 50 each purchase costs.
            a.Money[EMoneyType.eCubic] = 40;
            int port = FreePort();
            using (var server = new Server(port, accounts))
            {
                server.Start();
                Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Call(port, a, EEventID.eArenaPlayBuy_REQ, new JEventBuff()).error);
                Assert.Equal(JError.eFRET_MONEY_NOT_ENOUGH, Call(port, a, EEventID.eArenaCooltimeBuy_REQ, new JEventBuff()).error);
                // Both refusals left the balance at 40.
                Assert.Equal(40, a.Get(EMoneyType.eCubic));

                // 100 cubic covers exactly both 50-cubic purchases.
                a.Money[EMoneyType.eCubic] = 100;
                var play = Call(port, a, EEventID.eArenaPlayBuy_REQ, new JEventBuff());
                byte bought = 0;
                short plays = 0;
                // The play-buy body holds a byte count of purchases, then the play count: 1 and 5
                // here.
                play.body.Get(ref bought).Get(ref plays);
                Assert.Equal(((byte)1, (short)5), (bought, plays));
                var cool = Call(port, a, EEventID.eArenaCooltimeBuy_REQ, new JEventBuff());
                // seconds starts at -1, so a 0 can only come from the reply's own field.
                int cubic = 0, seconds = -1;
                cool.body.Get(ref cubic).Get(ref seconds);
                Assert.Equal((0, 0), (cubic, seconds));
                // 100 - 50 - 50 leaves 0.
                Assert.Equal(0, a.Get(EMoneyType.eCubic));
            }
        }

        [Fact]
        public void FullTroop_RefusesOneMore()
        {
            // Four accounts are made, so this test needs a TeamNum of at most 3, because a[limit]
            // must exist.
            Account[] a = Enumerable.Range(0, 4).Select(i => NewAccount("T" + i)).ToArray();
            int port = FreePort();
            using (var server = new Server(port, accounts))
            {
                server.Start();
                var create = new CreateTroop_C2S { TroopType = 1 };
                // The creator's UID becomes the troop id, which the join requests below name.
                Assert.Equal(JError.eFRET_OK, Call(port, a[0], EEventID.LJCreateTroop_C2S, Body(b => create.Serialize(b))).error);
                // The member limit comes from row 1 of Troop_config, matching TroopType 1.
                int limit = ((FastBuf.Troop_config)ConfigMgr.getInstance().getByEntry<FastBuf.Troop_config>(1)).TeamNum;
                var join = new FriendAgree_C2S { TroopId = a[0].UID, TroopType = 1 };
                // a[1] through a[limit - 1] join through FriendAgree, which brings the troop,
                // creator included, to exactly limit members.
                for (int i = 1; i < limit; i++)
                    Assert.Equal(JError.eFRET_OK, Call(port, a[i], EEventID.LJFriendAgree_C2S, Body(b => join.Serialize(b))).error);
                var apply = new ApplyJoinTroop_C2S { TroopId = a[0].UID, TroopType = 1 };
                // One more account then tries through ApplyJoinTroop, a separate request, and is
                // refused.
                Assert.Equal(JError.eFRET_TroopMemberFull, Call(port, a[limit], EEventID.LJApplyJoinTroop_C2S, Body(b => apply.Serialize(b))).error);
                // The refused account was not added, so the count stays at limit.
                Assert.Equal(limit, a[0].TroopMembers.Count);
            }
        }

        [Fact]
        public void LenusMatching_PairsTwo_IntoOneRoom()
        {
            // Three accounts leave one without a partner.
            Account[] a = { NewAccount("L1"), NewAccount("L2"), NewAccount("L3") };
            using (var battle = new BattleServer.Server())
            using (var match = new MatchServer.Server(accounts, battle))
            {
                // Port 0 lets each server pick its own port; match.Port is read after Start.
                battle.Start(IPAddress.Loopback, 0);
                match.Start(IPAddress.Loopback, 0);
                var results = new Dictionary<long, LJPVPMatchResult_S2C>();
                var clients = a.Select(x => Login(match.Port, x, results)).ToList();
                // No background loop runs here, so every poll calls Update on the match server and
                // on each client; results is locked because the handler writes to it.
                Assert.True(SpinWait.SpinUntil(() => { match.Update(); foreach (var c in clients) c.Update(); lock (results) return results.Count >= 2; }, 10000));
                // After a short wait one more round of Update runs, so a late third result would
                // raise the count and fail the next assert.
                Thread.Sleep(200);
                match.Update();
                foreach (var c in clients) c.Update();
                // two of the three are paired, each the other's opponent, in one room of the battle server; the third waits
                Assert.Equal(2, results.Count);
                long[] paired = results.Keys.ToArray();
                Assert.Equal(results[paired[0]].roomUID, results[paired[1]].roomUID);
                // paired holds the two dictionary keys, and each result's opponent must be the
                // other key.
                Assert.Equal(paired[1], results[paired[0]].oppoUserInfo.m_nAccountUID);
                // Indexing the battle server by room UID gives the room, which must hold both
                // players.
                Assert.Equal(2, battle[results[paired[0]].roomUID].Players.Count);
                foreach (var c in clients) c.Disconnect();
            }
        }

        [Fact]
        public void TeamLenusMatching_PairsTwoTroops_IntoOneRoom()
        {
            Account[] a = Enumerable.Range(0, 4).Select(i => NewAccount("M" + i)).ToArray();
            foreach (int l in new[] { 0, 2 })
            {
                // Accounts 0 and 1 form a troop led by 0, and accounts 2 and 3 a troop led by 2;
                // the troop id is the leader's UID, and only the leader lists the members.
                a[l].Troop = a[l + 1].Troop = a[l].UID;
                a[l].TroopMembers.AddRange(new[] { a[l].UID, a[l + 1].UID });
            }
            using (var battle = new BattleServer.Server())
            using (var match = new MatchServer.Server(accounts, battle))
            {
                battle.Start(IPAddress.Loopback, 0);
                match.Start(IPAddress.Loopback, 0);
                var got = new Dictionary<long, List<XNet.Libs.Net.Message>>();
                // Every TaskMessage is kept per account UID, under a lock, so later checks can
                // search them by Flag.
                var clients = a.Select(x => TaskClient(match.Port, m => { lock (got) { if (!got.ContainsKey(x.UID)) got[x.UID] = new List<XNet.Libs.Net.Message>(); got[x.UID].Add(m); } })).ToList();
                Func<Func<bool>, bool> pump = until => SpinWait.SpinUntil(() => { match.Update(); foreach (var c in clients) c.Update(); lock (got) return until(); }, 10000);
                // SendTask has no connect callback, so the test waits until every client is
                // connected before sending.
                Assert.True(pump(() => clients.All(c => c.IsConnect)));
                // TeamLenusMatchClient's login, then the two leaders enter their troops
                for (int i = 0; i < 4; i++)
                    SendTask(clients[i], a[i], EEventID.e3V3_Login_C2S, new LJ3V3_Login_C2S { AccountId = a[i].UID, AuthCode = a[i].AuthCode, UnitUIds = new List<long>() });
                // got.Count counts accounts, so 4 means every account has received at least one
                // reply to its login.
                Assert.True(pump(() => got.Count == 4));
                // Only the two leaders ask for a match, each sending its troop id.
                foreach (int l in new[] { 0, 2 })
                    SendTask(clients[l], a[l], EEventID.e3V3_Match_C2S, new LJ3V3_Match_C2S { AccountId = a[l].UID, troopId = a[l].UID, UnitUIds = new List<long>() });
                Func<long, LJ3V3_FightStart_NOT> start = uid =>
                {
                    // start finds the first fight-start notice for an account and returns null
                    // until one has arrived.
                    var m = got[uid].FirstOrDefault(x => x.Flag == (int)EEventID.e3V3_FightStart_NOT);
                    if (m == null) return null;
                    var n = new LJ3V3_FightStart_NOT();
                    n.Deserialize(new JEventBuff(m.Content));
                    return n;
                };
                Assert.True(pump(() => a.All(x => start(x.UID) != null)));
                // all four in one room of the battle server, each troop one side, each player its own key
                var starts = a.Select(x => start(x.UID)).ToList();
                Assert.Single(starts.Select(n => n.FightRoomId).Distinct());
                // Each side's account UIDs are sorted and joined, and the two strings are sorted,
                // so the check does not depend on which troop is blue.
                var sides = new[] { starts[0].BlueInfo, starts[0].RedInfo }.Select(l => string.Join(",", l.Select(u => u.m_nAccountUID).OrderBy(u => u))).OrderBy(x => x);
                Assert.Equal(new[] { a[0].UID + "," + a[1].UID, a[2].UID + "," + a[3].UID }, sides);
                // Four distinct login keys means no two players share one.
                Assert.Equal(4, starts.Select(n => n.LoginKey).Distinct().Count());
                Assert.Equal(4, battle[starts[0].FightRoomId].Players.Count);
                foreach (var c in clients) c.Disconnect();
            }
        }

        // PKMatchClient's login (the fight team's unit ids, the invitation's confirm key): the two of one key
        // are paired in a room of dungeon 7001, the one of another key waits
        [Fact]
        public void PKMatching_PairsTheTwoOfAnInvitation_IntoOneRoom()
        {
            Account[] a = { NewAccount("P1"), NewAccount("P2"), NewAccount("P3") };
            // P1 and P3 share key k1, and P2's key k2 has no partner.
            string[] keys = { "k1", "k2", "k1" };
            using (var battle = new BattleServer.Server())
            using (var match = new MatchServer.Server(accounts, battle))
            {
                battle.Start(IPAddress.Loopback, 0);
                match.Start(IPAddress.Loopback, 0);
                var starts = new Dictionary<long, PKStart_S2C>();
                var clients = a.Select(x => TaskClient(match.Port, m =>
                {
                    if (m.Flag != (int)EEventID.ePKStart_S2C) return;
                    var n = new PKStart_S2C();
                    n.Deserialize(new JEventBuff(m.Content));
                    lock (starts) starts[x.UID] = n;
                })).ToList();
                Func<Func<bool>, bool> pump = until => SpinWait.SpinUntil(() => { match.Update(); foreach (var c in clients) c.Update(); lock (starts) return until(); }, 10000);
                Assert.True(pump(() => clients.All(c => c.IsConnect)));
                for (int i = 0; i < 3; i++)
                    SendTask(clients[i], a[i], EEventID.ePKLogin_C2S, new PKLogin_C2S { AuthCode = a[i].AuthCode, confirmKey = keys[i], PartyInfo = new List<short> { 1, 2, 3 } });
                // Once two starts have arrived, a pause and one more round of Update give a third
                // start the chance to show up.
                Assert.True(pump(() => starts.Count == 2));
                Thread.Sleep(200);
                // With a condition that is already true, pump runs exactly one round of Update.
                pump(() => true);
                Assert.Equal(new[] { a[0].UID, a[2].UID }, starts.Keys.OrderBy(k => k));
                Assert.Equal(starts[a[0].UID].roomUID, starts[a[2].UID].roomUID);
                Assert.Equal(new[] { a[0].UID, a[2].UID }, starts[a[0].UID].UserList.Select(u => u.AccountId).OrderBy(id => id));
                // The room's dungeon must be the match server's PKDunID constant.
                Assert.Equal(MatchServer.Server.PKDunID, battle[starts[a[0].UID].roomUID].DunID);
                foreach (var c in clients) c.Disconnect();
            }
        }

        static XNet.Libs.Net.USocketClient TaskClient(int port, Action<XNet.Libs.Net.Message> take)
        {
            var client = new XNet.Libs.Net.USocketClient(IPAddress.Loopback, port);
            // The handler is registered before Connect, so no TaskMessage is missed.
            client.RegisterHandler(XNet.Libs.Net.MessageClass.TaskMessage, new Take(take));
            client.Connect();
            return client;
        }

        // JDRMatchClient's frame: a TaskMessage flagged with the event id, the account id then the body
        static void SendTask(XNet.Libs.Net.USocketClient client, Account a, EEventID id, JClass.Structure body)
        {
            var buff = new JEventBuff();
            buff.Put(a.UID);
            body.Serialize(buff);
            // Size is set to the content length: the account UID followed by the serialized body.
            client.SendMessage(new XNet.Libs.Net.Message { Class = XNet.Libs.Net.MessageClass.TaskMessage, Flag = (int)id, Size = buff.m_listBuff.Count, Content = buff.m_listBuff.ToArray() });
        }

        // PVPMatchClient's login: a TaskMessage flagged eP2P_PVPMatchStart_REQ, the account id then LJPVPLogin_C2S
        static XNet.Libs.Net.USocketClient Login(int port, Account a, Dictionary<long, LJPVPMatchResult_S2C> results)
        {
            var client = new XNet.Libs.Net.USocketClient(IPAddress.Loopback, port);
            client.RegisterHandler(XNet.Libs.Net.MessageClass.TaskMessage, new Take(m =>
            {
                // Any other flag is ignored, so only match results are stored, keyed by the
                // logging-in account.
                if (m.Flag != (int)EEventID.eP2P_PVPMatchStart_ACK) return;
                var ack = new LJPVPMatchResult_S2C();
                ack.Deserialize(new JEventBuff(m.Content));
                lock (results) results[a.UID] = ack;
            }));
            // The login goes out from the connect callback, so it is sent only once the connection
            // is up.
            client.OnConnectCompleted = (s, e) =>
            {
                var buff = new JEventBuff();
                buff.Put(a.UID);
                new LJPVPLogin_C2S { AccountId = a.UID, AuthCode = a.AuthCode, UnitUIds = a.FightTeam.ToList() }.Serialize(buff);
                client.SendMessage(new XNet.Libs.Net.Message { Class = XNet.Libs.Net.MessageClass.TaskMessage, Flag = (int)EEventID.eP2P_PVPMatchStart_REQ, Size = buff.m_listBuff.Count, Content = buff.m_listBuff.ToArray() });
            };
            client.Connect();
            return client;
        }

        /// <summary>
        /// Take adapts a lambda to the handler type USocketClient expects.
        /// </summary>
        sealed class Take : XNet.Libs.Net.ServerMessageHandler
        {
            readonly Action<XNet.Libs.Net.Message> take;
            public Take(Action<XNet.Libs.Net.Message> take) { this.take = take; }
            /// <summary>
            /// Every message is forwarded unfiltered; each lambda chooses the flags it cares about.
            /// </summary>
            public override void Handle(XNet.Libs.Net.Message message) { take(message); }
        }
    }
}
