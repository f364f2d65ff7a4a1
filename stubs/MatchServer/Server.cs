// Stand-in for the game's match servers (XNet TaskMessages, JDRMatchClient's frame: the event id as
// the message's Flag, a JEventBuff body headed by the account id) on stubs/XNet's SocketServer: the
// Lenus PVP matching of PVPMatchClient and the 3v3 matching of TeamLenusMatchClient (both read the
// served list's B[1]), and the PK matching of PKMatchClient (B[3]). It pairs two waiting accounts (3v3: two troops), opens their battle room on
// the battle server stand-in (OpenRoom) and hands each player its address and keys; when the room's
// battle has ended it reports the finish (Lenus: score and rewards from RewardLenus by the result; 3v3:
// static_var's Lenus33Integral points) to each.
// Call Update from the thread that updates the battle server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FastBuf;
using GameServer;
using JClass;
using JEvtSys;
using XNet.Libs.Net;

namespace MatchServer
{
    public class Server : IDisposable
    {
        /// <summary>The dungeon PVPMatchClient prepares its room battle with.</summary>
        public const int LenusDunID = 7000;
        /// <summary>The dungeon PKMatchClient prepares its room battle with.</summary>
        public const int PKDunID = 7001;
        /// <summary>The dungeon PageTeamLenusManager prepares the 3v3 room battle with.</summary>
        public const int TeamLenusDunID = 7004;

        class Waiting
        {
            public ServerConnection Connection;
            public long Account;
            /// <summary>PK: the key the chat server's invitation confirm gave both (PKConfirm_S2C).</summary>
            public string ConfirmKey = string.Empty;
        }

        class Match
        {
            public int RoomUID;
            /// <summary>3v3: the accounts by camp (1 blue, 2 red); Lenus: none.</summary>
            public Dictionary<long, byte> TeamCamps;
            public bool PK;
            public Dictionary<long, ServerConnection> Players = new Dictionary<long, ServerConnection>();
            public Dictionary<long, LJPVPMatchResult_S2C> Results = new Dictionary<long, LJPVPMatchResult_S2C>();
        }

        readonly SocketServer socket = new SocketServer();
        readonly Accounts accounts;
        readonly BattleServer.Server battle;
        readonly List<Waiting> waiting = new List<Waiting>();
        readonly List<Match> matches = new List<Match>();
        /// <summary>3v3: the accounts logged in (their connections) and the troops waiting (leader UIDs).</summary>
        readonly Dictionary<long, ServerConnection> teamLogins = new Dictionary<long, ServerConnection>();
        readonly List<long> waitingTroops = new List<long>();
        /// <summary>PK: the accounts waiting for an opponent.</summary>
        readonly List<Waiting> waitingPK = new List<Waiting>();

        public int Port { get { return socket.Port; } }
        /// <summary>Every match made: the room and its two accounts (for the console log and tests).</summary>
        public static Action<string> Log = s => Console.WriteLine(s);

        public Server(Accounts accounts, BattleServer.Server battle)
        {
            this.accounts = accounts;
            this.battle = battle;
        }

        public void Start(IPAddress address, int port)
        {
            socket.OnMessage = Receive;
            socket.OnDisconnected = c =>
            {
                waiting.RemoveAll(w => w.Connection == c);
                waitingPK.RemoveAll(w => w.Connection == c);
                foreach (long a in teamLogins.Where(t => t.Value == c).Select(t => t.Key).ToList()) teamLogins.Remove(a);
            };
            socket.Start(address, port);
        }

        public void Dispose() { socket.Dispose(); }

        public void Update()
        {
            socket.Update();
            foreach (Match m in matches.ToList())
            {
                BattleServer.Room room = battle[m.RoomUID];
                if (room == null || room.Results == null) continue;
                matches.Remove(m);
                if (m.TeamCamps != null) TeamFinish(m, room.Results);
                else if (m.PK) PKFinish(m, room.Results);
                else Finish(m, room.Results);
            }
        }

        static void Send(ServerConnection c, EEventID id, Structure body)
        {
            var buff = new JEventBuff();
            body.Serialize(buff);
            c.Send(new Message { Class = MessageClass.TaskMessage, Flag = (int)id, Size = buff.m_listBuff.Count, Content = buff.m_listBuff.ToArray() });
        }

        void Receive(ServerConnection c, Message message)
        {
            if (message.Class != MessageClass.TaskMessage) return;
            var buff = new JEventBuff(message.Content);
            long account = 0;
            buff.Get(ref account);
            lock (accounts)
            {
                switch ((EEventID)message.Flag)
                {
                    case EEventID.eP2P_PVPMatchStart_REQ:
                        {
                            var req = new LJPVPLogin_C2S();
                            req.Deserialize(buff);
                            Account a = accounts.Named(req.AccountId, req.AuthCode);
                            if (a == null) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_WRONG_AUTH_CODE }); return; }
                            if (a.FightTeam.Count(a.Units.ContainsKey) < 3) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_PLAY_NOTENABLE }); return; }
                            if (a.LenusPlays() <= 0) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_PLAY_NOTENABLE }); return; }
                            waiting.RemoveAll(w => w.Account == a.UID);
                            waiting.Add(new Waiting { Connection = c, Account = a.UID });
                            Pair();
                            break;
                        }
                    case EEventID.e3V3_Login_C2S:
                        {
                            var req = new LJ3V3_Login_C2S();
                            req.Deserialize(buff);
                            Account a = accounts.Named(req.AccountId, req.AuthCode);
                            if (a == null) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_WRONG_AUTH_CODE }); return; }
                            teamLogins[a.UID] = c;
                            Send(c, EEventID.e3V3_Login_S2C, new LJ3V3_Login_S2C { m_nScore = a.TeamLenusScore, LoginKey = Guid.NewGuid().ToString("N") });
                            break;
                        }
                    case EEventID.e3V3_Match_C2S:
                        {
                            // the troop's leader enters its troop: every member logged in here, each with three heroes
                            var req = new LJ3V3_Match_C2S();
                            req.Deserialize(buff);
                            Account leader = accounts.ByUid(req.troopId);
                            if (!teamLogins.ContainsKey(account) || leader == null || leader.UID != account || leader.Troop != leader.UID
                                || leader.TroopMembers.Any(u => !teamLogins.ContainsKey(u) || accounts.ByUid(u).FightTeam.Count(accounts.ByUid(u).Units.ContainsKey) < 3))
                            {
                                Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_PLAY_NOTENABLE });
                                return;
                            }
                            if (!waitingTroops.Contains(leader.UID)) waitingTroops.Add(leader.UID);
                            foreach (long u in leader.TroopMembers) Send(teamLogins[u], EEventID.e3V3_Match_S2C, new LJ3V3_Match_S2C { success = true });
                            PairTroops();
                            break;
                        }
                    case EEventID.ePKLogin_C2S:
                        {
                            var req = new PKLogin_C2S();
                            req.Deserialize(buff);
                            Account a = accounts.Named(account, req.AuthCode);
                            if (a == null) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_WRONG_AUTH_CODE }); return; }
                            if (a.FightTeam.Count(a.Units.ContainsKey) < 3) { Send(c, EEventID.eP2P_ERROR_S2C, new LJP2PError_S2C { ErrorCode = (int)JError.eFRET_PLAY_NOTENABLE }); return; }
                            waitingPK.RemoveAll(w => w.Account == a.UID);
                            waitingPK.Add(new Waiting { Connection = c, Account = a.UID, ConfirmKey = req.confirmKey ?? string.Empty });
                            PairPK();
                            break;
                        }
                    case EEventID.ePKUrgeMatchState_C2S:
                    case EEventID.ePKLeave_C2S:
                        {
                            // the search given up: the account leaves the queue
                            waitingPK.RemoveAll(w => w.Connection == c);
                            if ((EEventID)message.Flag == EEventID.ePKLeave_C2S) Send(c, EEventID.ePKLeave_S2C, new PKLeave_S2C());
                            else Send(c, EEventID.ePKUrgeMatchState_S2C, new PKUrgeMatchState_S2C());
                            break;
                        }
                    case EEventID.eP2P_PVP_Request_State:
                        {
                            // a reconnect: the match the account is in, again
                            var req = new LJPVPRequestState_C2S();
                            req.Deserialize(buff);
                            Match m = matches.FirstOrDefault(x => x.Results.TryGetValue(req.AccountId, out var res) && res.LoginKey == req.LoginKey);
                            if (m == null) return;
                            m.Players[req.AccountId] = c;
                            Send(c, EEventID.eP2P_PVPMatchStart_ACK, m.Results[req.AccountId]);
                            break;
                        }
                }
            }
        }

        JPVPUserInfo UserInfo(Account a, int roomUID)
        {
            var info = new JPVPUserInfo
            {
                m_nAccountUID = a.UID, m_sAccountLv = (short)a.Level, m_nRoomUID = roomUID, m_strNick = a.Nick,
                m_nScore = a.LenusScore, m_byLeague = ConfigMgrHelper.GetLeagueIDByPoint(a.LenusScore), m_byStreakWin = (byte)a.LenusStreak,
            };
            info.m_listUnitList = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (long uid in a.FightTeam.Where(a.Units.ContainsKey).Take(3))
            {
                Unit u = a.Units[uid];
                info.m_listUnitList.Units.Add(u.Info());
            }
            info.m_UnitId = info.m_listUnitList.Units.Select(u => (short)u.m_sUnitID).DefaultIfEmpty((short)-1).First();
            return info;
        }

        /// <summary>The first two waiting accounts fight in a new room: camp 1 and camp 2.</summary>
        void Pair()
        {
            while (waiting.Count >= 2)
            {
                Waiting[] two = waiting.Take(2).ToArray();
                waiting.RemoveRange(0, 2);
                Account[] acc = two.Select(w => accounts.ByUid(w.Account)).ToArray();
                var players = new List<BattleServer.RoomPlayer> { Player(acc[0], 1), Player(acc[1], 2) };
                BattleServer.RoomKeys keys = battle.OpenRoom(LenusDunID, players);
                foreach (Account a in acc) a.LenusPlayed++;
                accounts.Save();
                var m = new Match { RoomUID = keys.RoomUID };
                for (int i = 0; i < 2; i++)
                {
                    m.Players[acc[i].UID] = two[i].Connection;
                    m.Results[acc[i].UID] = new LJPVPMatchResult_S2C
                    {
                        state = 0, RemoteIP = "127.0.0.1:" + battle.Port, roomUID = keys.RoomUID, RemoteLoginKey = keys.SessionKey,
                        LoginKey = keys.UserKeys[acc[i].UID], oppoUserInfo = UserInfo(acc[1 - i], keys.RoomUID),
                    };
                }
                matches.Add(m);
                Log("MatchServer: Lenus room " + keys.RoomUID + ": " + acc[0].Nick + " vs " + acc[1].Nick);
                foreach (var p in m.Players) Send(p.Value, EEventID.eP2P_PVPMatchStart_ACK, m.Results[p.Key]);
            }
        }

        /// <summary>A fighter of a room: the account's first three heroes of its fight team.</summary>
        static BattleServer.RoomPlayer Player(Account a, byte camp)
        {
            var p = new BattleServer.RoomPlayer { AccountID = a.UID, Level = (byte)a.Level, Nick = a.Nick, Camp = camp };
            foreach (long uid in a.FightTeam.Where(a.Units.ContainsKey).Take(3))
            {
                Unit u = a.Units[uid];
                var unit = new TalnoTec.IXRANOWorld.CommonData.JUnitInfo { m_nUnitUID = u.UID, m_sUnitID = u.Id, m_byUnitGrade = u.Grade, m_byUpgStep = u.UpgStep, m_nUnitExp = u.Exp };
                unit.m_listSkillLv = new List<byte>(u.SkillLv);
                p.Units.Add(unit);
            }
            return p;
        }

        LJ3V3UserInfo TeamUserInfo(Account a, Account leader)
        {
            var info = new LJ3V3UserInfo { m_nAccountUID = a.UID, m_nScore = a.TeamLenusScore, m_sAccountLv = (short)a.Level, m_strNick = a.Nick, IsCaption = a == leader };
            info.m_listUnitList = UserInfo(a, 0).m_listUnitList;
            info.UnitId = info.m_listUnitList.Units.Select(u => (int)u.m_sUnitID).DefaultIfEmpty(-1).First();
            return info;
        }

        /// <summary>The first two waiting troops whose members are all still here fight in a new room: the
        /// first troop blue (camp 1), the second red (camp 2).</summary>
        void PairTroops()
        {
            waitingTroops.RemoveAll(l => accounts.ByUid(l).TroopMembers.Any(u => !teamLogins.ContainsKey(u)));
            while (waitingTroops.Count >= 2)
            {
                Account[] leaders = waitingTroops.Take(2).Select(accounts.ByUid).ToArray();
                waitingTroops.RemoveRange(0, 2);
                var m = new Match { TeamCamps = new Dictionary<long, byte>() };
                var players = new List<BattleServer.RoomPlayer>();
                var sides = new[] { new List<LJ3V3UserInfo>(), new List<LJ3V3UserInfo>() };
                for (int i = 0; i < 2; i++)
                    foreach (Account a in leaders[i].TroopMembers.Select(accounts.ByUid))
                    {
                        players.Add(Player(a, (byte)(i + 1)));
                        sides[i].Add(TeamUserInfo(a, leaders[i]));
                        m.TeamCamps[a.UID] = (byte)(i + 1);
                        m.Players[a.UID] = teamLogins[a.UID];
                    }
                BattleServer.RoomKeys keys = battle.OpenRoom(TeamLenusDunID, players);
                m.RoomUID = keys.RoomUID;
                matches.Add(m);
                Log("MatchServer: 3v3 room " + keys.RoomUID + ": " + string.Join(", ", sides[0].Select(u => u.m_strNick)) + " vs " + string.Join(", ", sides[1].Select(u => u.m_strNick)));
                foreach (var p in m.Players)
                    Send(p.Value, EEventID.e3V3_FightStart_NOT, new LJ3V3_FightStart_NOT
                    {
                        FightRoomId = keys.RoomUID, LoginKey = keys.UserKeys[p.Key], SessionKey = keys.SessionKey,
                        RemoteInfo = "127.0.0.1:" + battle.Port, BlueInfo = sides[0], RedInfo = sides[1], state = 0,
                    });
            }
        }

        PKUserInfo PKUser(Account a) => new PKUserInfo
        {
            AccountId = a.UID, Nick = a.Nick, AccountLv = (byte)a.Level,
            FightInfo = new PKUser_S2C { AccountId = a.UID, WinTimes = a.PKWins, LoseTimes = a.PKLosses },
            UnitInfos = UserInfo(a, 0).m_listUnitList,
        };

        /// <summary>Two waiting PK accounts of one confirm key (an invitation both confirmed), else of none,
        /// fight in a new room (dungeon 7001): camp 1 and camp 2.</summary>
        void PairPK()
        {
            while (true)
            {
                Waiting[] two = waitingPK.GroupBy(w => w.ConfirmKey).Select(g => g.Take(2).ToArray()).FirstOrDefault(g => g.Length == 2);
                if (two == null) return;
                foreach (Waiting w in two) waitingPK.Remove(w);
                Account[] acc = two.Select(w => accounts.ByUid(w.Account)).ToArray();
                BattleServer.RoomKeys keys = battle.OpenRoom(PKDunID, new List<BattleServer.RoomPlayer> { Player(acc[0], 1), Player(acc[1], 2) });
                var m = new Match { RoomUID = keys.RoomUID, PK = true };
                var users = acc.Select(PKUser).ToList();
                for (int i = 0; i < 2; i++) m.Players[acc[i].UID] = two[i].Connection;
                matches.Add(m);
                Log("MatchServer: PK room " + keys.RoomUID + ": " + acc[0].Nick + " vs " + acc[1].Nick);
                foreach (var p in m.Players)
                    Send(p.Value, EEventID.ePKStart_S2C, new PKStart_S2C
                    {
                        InviteType = (byte)(two[0].ConfirmKey == string.Empty ? 1 : 0), UserList = users, state = 0, RemoteIP = "127.0.0.1:" + battle.Port, roomUID = keys.RoomUID,
                        RemoteLoginKey = keys.SessionKey, LoginKey = keys.UserKeys[p.Key],
                    });
            }
        }

        /// <summary>A PK room's result: each side's win or loss is counted (PKUser_S2C's WinTimes, LoseTimes).</summary>
        void PKFinish(Match m, List<Proto.BattleResult> results)
        {
            lock (accounts)
            {
                byte camp = 1;
                foreach (var p in m.Players)
                {
                    Account a = accounts.ByUid(p.Key);
                    Proto.BattleResult r = results.FirstOrDefault(x => x.camp == camp++);
                    bool win = r != null && r.result == 1;
                    if (win) a.PKWins++; else a.PKLosses++;
                    Log("MatchServer: PK room " + m.RoomUID + ": " + a.Nick + (win ? " wins" : " loses"));
                    // PKMatchClient counts result 1 a win, any other but 3 a loss
                    if (p.Value.IsConnect) Send(p.Value, EEventID.ePKBattleEnd_S2C, new PKBattleEnd_S2C { result = (byte)(win ? 1 : 2) });
                }
                accounts.Save();
            }
        }

        /// <summary>A 3v3 room's result: each member's 3v3 score goes up by static_var's Lenus33IntegralWin on
        /// a win, by its Lenus33IntegralLose on a loss (the points the result page shows as "+N").</summary>
        void TeamFinish(Match m, List<Proto.BattleResult> results)
        {
            lock (accounts)
            {
                var rules = (static_var_config)ConfigMgr.getInstance().getList<static_var_config>()[0];
                foreach (var p in m.TeamCamps)
                {
                    Account a = accounts.ByUid(p.Key);
                    Proto.BattleResult r = results.FirstOrDefault(x => x.camp == p.Value);
                    bool win = r != null && r.result == 1;
                    int points = win ? rules.Lenus33IntegralWin : rules.Lenus33IntegralLose;
                    a.TeamLenusScore += points;
                    Log("MatchServer: 3v3 room " + m.RoomUID + ": " + a.Nick + (win ? " wins" : " loses") + ", score " + a.TeamLenusScore);
                    ServerConnection c = m.Players[a.UID];
                    if (c.IsConnect) Send(c, EEventID.e3V3_FightEnd_NOT, new LJ3V3_FightEnd_NOT { isWin = win, FightState = win ? 1 : 2, Score = points });
                }
                accounts.Save();
            }
        }

        /// <summary>The room's result: the winner's score goes up by its band's IsScore, the loser's down by
        /// its DemotionScore; each gets its band's win or lose rewards.</summary>
        void Finish(Match m, List<Proto.BattleResult> results)
        {
            lock (accounts)
            {
                var acc = m.Players.Keys.Select(accounts.ByUid).ToList();
                var changes = new Dictionary<Account, int>();
                var finishes = new Dictionary<Account, LJPVPFinish_S2C>();
                foreach (Account a in acc)
                {
                    byte camp = (byte)(acc.IndexOf(a) + 1);
                    Proto.BattleResult r = results.FirstOrDefault(x => x.camp == camp);
                    bool win = r != null && r.result == 1;
                    Account other = acc.First(x => x != a);
                    var band = ConfigMgr.getInstance().getList<RewardLenus_config>().Cast<RewardLenus_config>()
                        .FirstOrDefault(b => a.LenusScore >= b.ScoreMin && a.LenusScore < b.ScoreMax);
                    int change = band == null ? 0 : win ? band.IsScore : -band.DemotionScore;
                    a.LenusScore = Math.Max(0, a.LenusScore + change);
                    a.LenusStreak = win ? a.LenusStreak + 1 : 0;
                    changes[a] = change;
                    var res = new LJPVPFinish_S2C
                    {
                        state = (byte)(win ? 1 : 2), byLeague = ConfigMgrHelper.GetLeagueIDByPoint(a.LenusScore),
                        oppoLv = (byte)other.Level, oppoNick = other.Nick, nScore = a.LenusScore,
                    };
                    if (band != null)
                        foreach (string entry in (win ? band.WinRenown : band.LoseRenown ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] f = entry.Split('|');
                            if (f.Length < 3) continue;
                            var kind = (EMoneyType)int.Parse(f[0]);
                            int count = int.Parse(f[2]);
                            a.Give(kind, string.IsNullOrEmpty(f[1]) ? 0 : long.Parse(f[1]), count);
                            if (kind > EMoneyType.eMinMoney)
                                res.jMoneyInfos.Add(new JMoneyInfo { m_byRewardType = (byte)kind, m_nRewardValue = (int)(kind == EMoneyType.eExp ? a.Exp : a.Get(kind)), m_nGetValue = count });
                        }
                    Log("MatchServer: Lenus room " + m.RoomUID + ": " + a.Nick + (win ? " wins" : " loses") + ", score " + a.LenusScore);
                    finishes[a] = res;
                }
                foreach (Account a in acc)
                {
                    finishes[a].OtherAddScore = Math.Abs(changes[acc.First(x => x != a)]);
                    ServerConnection c = m.Players[a.UID];
                    if (c.IsConnect) Send(c, EEventID.eP2P_PVPFinish_ACK, finishes[a]);
                }
                accounts.Save();
            }
        }
    }
}
