// Stand-in for the game server's team group: the arena (ranks, defence teams, enemy lists, the fight's
// start and result, records, the wait after a fight, bought plays), the rankings. Every answer comes
// from the accounts the store holds and the config rows (StaticInfo's ArenaPaly, ArenaCooltime,
// ArenaCooltimeInitCubic, RewardArena's bands, RefreshBuyCount).
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JDict;
using JEvtSys;
using UtilSys;

namespace GameServer
{
    /// <summary>One arena fight as one side saw it (JArenaRecordInfo on the wire).</summary>
    public class ArenaRecord
    {
        public bool Win;
        public long Other;
        public int RankChange;
        public DateTime Time;
    }

    public partial class Account
    {
        /// <summary>The arena rank (1 is the top); 0 until the account has a team in the arena.</summary>
        public int ArenaRank;
        public int ArenaTopRank;
        /// <summary>Fights used on ArenaDay.</summary>
        public short ArenaPlayed;
        public DateTime ArenaDay;
        /// <summary>The defence team: team number -> unit UIDs.</summary>
        public Dictionary<byte, List<long>> ArenaTeam = new Dictionary<byte, List<long>>();
        /// <summary>Until when the next fight waits (StaticInfo ArenaCooltime after each fight).</summary>
        public DateTime ArenaCoolUntil;
        /// <summary>The enemy of the fight started and not yet finished (0: none).</summary>
        public long ArenaEnemy;
        /// <summary>How many times the enemy list was refreshed (which enemies it shows).</summary>
        public int ArenaRefresh;
        public List<ArenaRecord> ArenaRecords = new List<ArenaRecord>();
        /// <summary>The Lenus (PVP) and 3v3 scores the match results gave.</summary>
        public int LenusScore;
        public int LenusStreak;
        public int LenusTopRank;
        public byte LenusTopLeague;
        /// <summary>Lenus fights used on LenusDay (the match server counts them).</summary>
        public short LenusPlayed;
        public DateTime LenusDay;

        /// <summary>The Lenus fights left today: StaticInfo's LenusPlay less those used.</summary>
        public short LenusPlays()
        {
            if (LenusDay != DateTime.Today) { LenusDay = DateTime.Today; LenusPlayed = 0; }
            return (short)Math.Max(0, (short)ConfigMgrHelper.GetOldStaticConfig("LenusPlay") - LenusPlayed);
        }
        public int TeamLenusScore;
        /// <summary>PK fights won and lost (the match server counts them).</summary>
        public int PKWins, PKLosses;
    }

    static partial class Handlers
    {
        const int ArenaEnemies = 3;

        /// <summary>Every account with heroes takes a rank, after the ranked ones, in the order they came.</summary>
        static void ArenaRanks(Accounts accounts)
        {
            int last = accounts.All.Max(a => a.ArenaRank);
            foreach (Account a in accounts.All)
                if (a.ArenaRank == 0 && a.Units.Count > 0)
                {
                    a.ArenaRank = ++last;
                    if (a.ArenaTopRank == 0) a.ArenaTopRank = a.ArenaRank;
                }
        }

        static short ArenaPlays(Account a)
        {
            if (a.ArenaDay != DateTime.Today) { a.ArenaDay = DateTime.Today; a.ArenaPlayed = 0; }
            return (short)Math.Max(0, (short)ConfigMgrHelper.GetOldStaticConfig("ArenaPaly") - a.ArenaPlayed);
        }

        static int ArenaCoolSeconds(Account a) => Math.Max(0, (int)Math.Ceiling((a.ArenaCoolUntil - DateTime.Now).TotalSeconds));

        /// <summary>The defence team: the one set, else the first three of the fight team.</summary>
        static Dictionary<byte, List<long>> ArenaTeamOf(Account a)
        {
            var team = new Dictionary<byte, List<long>>();
            foreach (var t in a.ArenaTeam)
                team[t.Key] = t.Value.Where(a.Units.ContainsKey).ToList();
            if (team.Count == 0 || team.Values.All(l => l.Count == 0))
                team = new Dictionary<byte, List<long>> { [1] = a.FightTeam.Where(a.Units.ContainsKey).Take(3).ToList() };
            return team;
        }

        static LJFightUnitInfos FightUnits(Account a, IEnumerable<long> uids)
        {
            var infos = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (long uid in uids)
                if (a.Units.TryGetValue(uid, out Unit u)) infos.Units.Add(u.Info());
            infos.FightPoint = infos.Units.Sum(u => u.FightValue);
            return infos;
        }

        static JArenaOtherInfo ArenaInfo(Account a)
        {
            var info = new JArenaOtherInfo
            {
                m_nAccountUID = a.UID, m_strNick = a.Nick, m_nAccountExp = a.Exp, m_nRank = a.ArenaRank,
                m_sAccountLv = (short)a.Level,
            };
            foreach (var t in ArenaTeamOf(a))
                info.m_dictUnitInfo[t.Key] = FightUnits(a, t.Value);
            info.m_sUnitID = info.m_dictUnitInfo.Values.SelectMany(f => f.Units).Select(u => (short)u.m_sUnitID).DefaultIfEmpty((short)-1).First();
            return info;
        }

        static Dictionary<byte, JArenaTeamInfo> ArenaTeamInfos(Account a)
        {
            var dict = new Dictionary<byte, JArenaTeamInfo>();
            foreach (var t in ArenaTeamOf(a))
                dict[t.Key] = new JArenaTeamInfo
                {
                    m_nUnitUID1 = t.Value.Count > 0 ? t.Value[0] : -1,
                    m_nUnitUID2 = t.Value.Count > 1 ? t.Value[1] : -1,
                    m_nUnitUID3 = t.Value.Count > 2 ? t.Value[2] : -1,
                };
            return dict;
        }

        /// <summary>The enemies: the ranked accounts nearest above the account's rank (then below),
        /// each refresh moving on to the next ones.</summary>
        static List<JArenaOtherInfo> ArenaEnemyList(Account me, Accounts accounts)
        {
            var others = accounts.All.Where(a => a != me && a.ArenaRank > 0)
                .OrderBy(a => a.ArenaRank < me.ArenaRank ? me.ArenaRank - a.ArenaRank : 1000000 + a.ArenaRank).ToList();
            if (others.Count <= ArenaEnemies) return others.Select(ArenaInfo).ToList();
            int start = me.ArenaRefresh * ArenaEnemies % others.Count;
            return Enumerable.Range(0, ArenaEnemies).Select(i => ArenaInfo(others[(start + i) % others.Count])).ToList();
        }

        [Handles(EEventID.eArenaList_REQ)]
        static void ArenaList(Request r)
        {
            Account a = r.Account;
            ArenaRanks(r.Accounts);
            var my = new JArenaMyInfo { m_nRank = a.ArenaRank, m_dictArenaTeam = ArenaTeamInfos(a) };
            r.Out.Put(my).Put(ArenaEnemyList(a, r.Accounts)).Put(ArenaCoolSeconds(a)).Put(ArenaPlays(a))
                .Put((byte)RefreshCount(a, ERefreshBuyType.eBuyArenaPlayCnt))
                .Put((int)a.Get(EMoneyType.eArenaPoint));
        }

        [Handles(EEventID.eArenaRefresh_REQ)]
        static void ArenaRefresh(Request r)
        {
            ArenaRanks(r.Accounts);
            r.Account.ArenaRefresh++;
            r.Out.Put(ArenaEnemyList(r.Account, r.Accounts));
        }

        [Handles(EEventID.eArenaRank_REQ)]
        static void ArenaRank(Request r)
        {
            ArenaRanks(r.Accounts);
            var list = r.Accounts.All.Where(a => a.ArenaRank > 0).OrderBy(a => a.ArenaRank).Select(ArenaInfo).ToList();
            r.Out.Put(list);
        }

        [Handles(EEventID.eArenaRecord_REQ)]
        static void ArenaRecords(Request r)
        {
            var list = new List<JArenaRecordInfo>();
            foreach (ArenaRecord rec in Enumerable.Reverse(r.Account.ArenaRecords))
            {
                Account other = r.Accounts.ByUid(rec.Other);
                if (other == null) continue;
                list.Add(new JArenaRecordInfo
                {
                    m_bWin = rec.Win, m_strNick = other.Nick, m_nAccountExp = other.Exp, m_nGetRank = rec.RankChange,
                    m_sLastArenaMinute = (short)Math.Min(short.MaxValue, (DateTime.Now - rec.Time).TotalMinutes),
                    m_sUnitID = ArenaInfo(other).m_sUnitID,
                });
            }
            r.Out.Put(list);
        }

        [Handles(EEventID.eArenaTeamSet_REQ)]
        static void ArenaTeamSet(Request r)
        {
            var dict = new Dictionary<byte, JArenaTeamInfo>();
            r.In.Get(ref dict);
            var team = new Dictionary<byte, List<long>>();
            foreach (var t in dict)
            {
                var uids = new[] { t.Value.m_nUnitUID1, t.Value.m_nUnitUID2, t.Value.m_nUnitUID3 }.Where(u => u != -1).ToList();
                if (uids.Any(u => !r.Account.Units.ContainsKey(u))) { r.Error = JError.eFRET_ARENA_DFN_NOT_EXISTS; return; }
                team[t.Key] = uids;
            }
            r.Account.ArenaTeam = team;
            r.Out.Put(ArenaTeamInfos(r.Account));
        }

        [Handles(EEventID.eArenaTeamSwap_REQ)]
        static void ArenaTeamSwap(Request r)
        {
            byte t1 = 0, t2 = 0;
            r.In.Get(ref t1).Get(ref t2);
            var team = ArenaTeamOf(r.Account);
            team.TryGetValue(t1, out List<long> l1);
            team.TryGetValue(t2, out List<long> l2);
            team[t1] = l2 ?? new List<long>();
            team[t2] = l1 ?? new List<long>();
            r.Account.ArenaTeam = team;
            r.Out.Put(ArenaTeamInfos(r.Account));
        }

        /// <summary>A fight against a listed enemy: the attacker's teams (unit entries) against the enemy's
        /// defence teams; it uses one of the day's plays.</summary>
        [Handles(EEventID.eArenaStart_REQ)]
        static void ArenaStart(Request r)
        {
            long enemyUid = 0;
            var teams = new Dictionary<byte, JArenaTeamInfo>();
            r.In.Get(ref enemyUid).Get(ref teams);
            Account a = r.Account, enemy = r.Accounts.ByUid(enemyUid);
            ArenaRanks(r.Accounts);
            if (ArenaPlays(a) <= 0) { r.Error = JError.eFRET_ARENA_PLAY_NOT_ENOUGH; return; }
            if (ArenaCoolSeconds(a) > 0) { r.Error = JError.eFRET_ARENA_START_COOLTIME; return; }
            if (enemy == null || enemy == a || enemy.ArenaRank == 0) { r.Error = JError.eFRET_ARENA_USER_FIND_NOT; return; }

            var attacker = ArenaInfo(a);
            attacker.m_dictUnitInfo.Clear();
            foreach (var t in teams)
            {
                // the client sends unit entries: the account's first hero of each entry fights
                var entries = new long[] { t.Value.m_nUnitUID1, t.Value.m_nUnitUID2, t.Value.m_nUnitUID3 };
                var uids = entries.Where(e => e != -1)
                    .Select(e => a.Units.Values.FirstOrDefault(u => u.Id == e)?.UID ?? -1).Where(u => u != -1);
                attacker.m_dictUnitInfo[t.Key] = FightUnits(a, uids);
            }
            if (attacker.m_dictUnitInfo.Values.All(f => f.Units.Count == 0)) { r.Error = JError.eFRET_ARENA_DFN_NOT_EXISTS; return; }

            a.ArenaPlayed++;
            a.ArenaEnemy = enemy.UID;
            var ack = new ArenaStart_ACK { Attacker = attacker, Defender = ArenaInfo(enemy) };
            ack.Serialize(r.Out);
        }

        /// <summary>The result the client's battle computed: a win over a better-ranked enemy swaps the
        /// two ranks; both sides get a record; the rewards are the RewardArena band's.</summary>
        [Handles(EEventID.eArenaFinish_REQ)]
        static void ArenaFinish(Request r)
        {
            var msg = new ArenaFinish_REQ();
            msg.Deserialize(r.In);
            Account a = r.Account, enemy = r.Accounts.ByUid(msg.OtherAccountUID);
            if (enemy == null || a.ArenaEnemy != enemy.UID) { r.Error = JError.eFRET_ARENA_USER_FIND_NOT; return; }
            a.ArenaEnemy = 0;
            a.ArenaCoolUntil = DateTime.Now.AddSeconds(ConfigMgrHelper.GetOldStaticConfig("ArenaCooltime"));

            var res = new ArenaFinish_S2C { nBeforeTopRank = a.ArenaTopRank, bWin = msg.Win };
            int change = 0;
            if (msg.Win && enemy.ArenaRank < a.ArenaRank)
            {
                change = a.ArenaRank - enemy.ArenaRank;
                (a.ArenaRank, enemy.ArenaRank) = (enemy.ArenaRank, a.ArenaRank);
            }
            if (a.ArenaTopRank == 0 || a.ArenaRank < a.ArenaTopRank) a.ArenaTopRank = a.ArenaRank;
            res.nCurTopRank = a.ArenaTopRank;
            Server.Log("GameServer: arena " + a.Nick + (msg.Win ? " beats " : " loses to ") + enemy.Nick + ", ranks " + a.ArenaRank + " and " + enemy.ArenaRank);
            a.ArenaRecords.Add(new ArenaRecord { Win = msg.Win, Other = enemy.UID, RankChange = change, Time = DateTime.Now });
            enemy.ArenaRecords.Add(new ArenaRecord { Win = !msg.Win, Other = a.UID, RankChange = change, Time = DateTime.Now });

            foreach (RewardArena_config band in ConfigMgr.getInstance().getList<RewardArena_config>())
                if (a.ArenaRank >= band.RankMin && a.ArenaRank <= band.RankMax)
                    foreach (var (kind, id, count) in Rewards(msg.Win ? band.WinRenown : band.LoseRenown))
                    {
                        a.Give(kind, id, count);
                        if (kind > EMoneyType.eMinMoney)
                            res.jMoneyInfos.Add(new JMoneyInfo { m_byRewardType = (byte)kind, m_nRewardValue = (int)(kind == EMoneyType.eExp ? a.Exp : a.Get(kind)), m_nGetValue = count });
                    }
            res.Serialize(r.Out);
        }

        /// <summary>More fights: StaticInfo's ArenaPaly of them for the day's n-th RefreshBuyCount price, as
        /// many buys a day as the account's VIP row allows (Shop's paid buys).</summary>
        [Handles(EEventID.eArenaPlayBuy_REQ)]
        static void ArenaPlayBuy(Request r)
        {
            Account a = r.Account;
            if (!PaidBuy(r, ERefreshBuyType.eBuyArenaPlayCnt, VipCount(a, v => v.BuyArenaPlayCnt), out int count)) return;
            ArenaPlays(a);
            a.ArenaPlayed -= (short)ConfigMgrHelper.GetOldStaticConfig("ArenaPaly");
            r.Out.Put((byte)count).Put(ArenaPlays(a)).Put((byte)EMoneyType.eCubic).Put(a.Cubic);
        }

        /// <summary>Ends the wait before the next fight for StaticInfo's ArenaCooltimeInitCubic, where the
        /// account's VIP row allows it.</summary>
        [Handles(EEventID.eArenaCooltimeBuy_REQ)]
        static void ArenaCooltimeBuy(Request r)
        {
            Account a = r.Account;
            VIP_config vip = ConfigMgrHelper.GetVipConfigByStep((byte)VipStep(a));
            if (vip == null || !vip.ArenaCooltimeInit) { r.Error = JError.eFRET_VIP_STEP_NOT_ENABLE; return; }
            if (ArenaCoolSeconds(a) <= 0) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (!a.Pay(EMoneyType.eCubic, (long)ConfigMgrHelper.GetOldStaticConfig("ArenaCooltimeInitCubic"))) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            a.ArenaCoolUntil = DateTime.Now;
            r.Out.Put(a.Cubic).Put(ArenaCoolSeconds(a));
        }

        /// <summary>An account's score in a ranking the team group keeps (level, Lenus, 3v3); null when the
        /// account has none.</summary>
        static long? RankScore(Account a, EnumRankListType type)
        {
            switch (type)
            {
                case EnumRankListType.LevelRank: return a.Level;
                case EnumRankListType.LenusRank: return a.LenusScore > 0 ? a.LenusScore : (long?)null;
                case EnumRankListType.Rank3V3: return a.TeamLenusScore > 0 ? a.TeamLenusScore : (long?)null;
                default: return null;
            }
        }

        /// <summary>The ranking of one kind from the accounts the store holds, best first; the rows from
        /// iBeginRank to iEndRank and the asker's own rank (-1: not ranked).</summary>
        [Handles(EEventID.LJGetCommonRankList_C2S)]
        static void CommonRankList(Request r)
        {
            var req = new GetCommonRankList_C2S();
            req.Deserialize(r.In);
            var type = (EnumRankListType)req.iRankListType;
            var ranked = r.Accounts.All.Select(a => (a, score: RankScore(a, type))).Where(x => x.score.HasValue && x.a.Nick != "")
                .OrderByDescending(x => x.score.Value).ThenByDescending(x => x.a.Exp).ThenBy(x => x.a.UID).ToList();
            var res = new GetCommonRankList_S2C { iRankListType = req.iRankListType, myRank = -1 };
            for (int i = 0; i < ranked.Count; i++)
            {
                var row = new RankListCommon { iRank = i + 1, lAccountId = ranked[i].a.UID, lScore = ranked[i].score.Value, sNickName = ranked[i].a.Nick, level = ranked[i].a.Level };
                if (ranked[i].a == r.Account) { res.myRank = i + 1; res.myData = row; }
                if (i + 1 >= req.iBeginRank && i + 1 <= req.iEndRank) res.lRankListCommon.Add(row);
            }
            res.Serialize(r.Out);
        }

        #region 3v3
        /// <summary>The account's 3v3 score and its rank in the 3v3 ranking (0: not ranked); the type asked
        /// comes back (it picks the page the client opens).</summary>
        [Handles(EEventID.e3V3_GetInfo_C2S)]
        static void TeamLenusInfo(Request r)
        {
            var req = new LJGet3v3Info_C2S();
            req.Deserialize(r.In);
            Account a = r.Account;
            var ranked = r.Accounts.All.Where(x => RankScore(x, EnumRankListType.Rank3V3).HasValue && x.Nick != "")
                .OrderByDescending(x => x.TeamLenusScore).ThenByDescending(x => x.Exp).ThenBy(x => x.UID).ToList();
            new LJGet3v3Info_S2C { type = req.type, Score = a.TeamLenusScore, Rank = ranked.IndexOf(a) + 1 }.Serialize(r.Out);
        }
        #endregion

        /// <summary>The exclusive weapon ranking of a hero: the accounts holding that hero with an exclusive
        /// weapon on it (the items group's state; none is known here, so the list holds none).</summary>
        [Handles(EEventID.LJGetPerEquipRankList_C2S)]
        static void PerEquipRankList(Request r)
        {
            var req = new GetPerEquipRankList_C2S();
            req.Deserialize(r.In);
            var res = new GetPerEquipRankList_S2C { iRankListType = req.iRankListType, myRank = -1 };
            res.Serialize(r.Out);
        }

        /// <summary>The Lenus ranking: the accounts with a Lenus score, best first.</summary>
        static List<Account> LenusRanked(Accounts accounts) =>
            accounts.All.Where(a => a.LenusScore > 0).OrderByDescending(a => a.LenusScore).ThenBy(a => a.UID).ToList();

        [Handles(EEventID.eLenusList_REQ)]
        static void LenusList(Request r)
        {
            Account a = r.Account;
            int rank = LenusRanked(r.Accounts).IndexOf(a) + 1;
            byte league = ConfigMgrHelper.GetLeagueIDByPoint(a.LenusScore);
            if (rank > 0 && (a.LenusTopRank == 0 || rank < a.LenusTopRank)) a.LenusTopRank = rank;
            if (league > a.LenusTopLeague) a.LenusTopLeague = league;
            var my = new JLenusMyRankInfo
            {
                m_nRank = rank, m_nScore = a.LenusScore, m_byLeague = league, m_byTopLeague = a.LenusTopLeague,
                m_nTopRank = a.LenusTopRank, m_byStreakWin = (byte)Math.Min(a.LenusStreak, byte.MaxValue),
            };
            var team = new JArenaTeamInfo();
            var uids = a.FightTeam.Where(a.Units.ContainsKey).ToList();
            if (uids.Count > 0) team.m_nUnitUID1 = uids[0];
            if (uids.Count > 1) team.m_nUnitUID2 = uids[1];
            if (uids.Count > 2) team.m_nUnitUID3 = uids[2];
            r.Out.Put(my).Put((int)a.Get(EMoneyType.eLenusPoint)).Put(a.LenusPlays()).Put((byte)0).Put(team).Put(-1).Put(DateTime.Today.Ticks);
        }

        [Handles(EEventID.eLenusRank_REQ)]
        static void LenusRank(Request r)
        {
            var list = new List<JLenusRankInfo>();
            var ranked = LenusRanked(r.Accounts);
            for (int i = 0; i < ranked.Count; i++)
                list.Add(new JLenusRankInfo
                {
                    m_nRank = i + 1, m_strNick = ranked[i].Nick, m_nScore = ranked[i].LenusScore, m_nExp = ranked[i].Exp,
                    m_byLeague = ConfigMgrHelper.GetLeagueIDByPoint(ranked[i].LenusScore),
                    m_sLeaderUnitID = ranked[i].FightTeam.Where(ranked[i].Units.ContainsKey).Select(u => ranked[i].Units[u].Id).DefaultIfEmpty((short)-1).First(),
                });
            r.Out.Put(list);
        }

        /// <summary>A reward cell of the config rows: "kind|id|count" entries, separated by ','.</summary>
        static IEnumerable<(EMoneyType kind, long id, int count)> Rewards(string cell)
        {
            foreach (string entry in (cell ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split('|');
                if (f.Length < 3) continue;
                yield return ((EMoneyType)int.Parse(f[0]), string.IsNullOrEmpty(f[1]) ? 0 : long.Parse(f[1]), int.Parse(f[2]));
            }
        }
    }
}
