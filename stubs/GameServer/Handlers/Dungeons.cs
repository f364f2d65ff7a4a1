// Stand-in for the game server's dungeon requests: the adventure dungeon's start (the dungeon's
// stamina taken, the fight team the request names sent back) and finish (on a win the dungeon
// row's gold and exp for the account and its units, the drops of its drop_list row, the best stars
// kept); the elite dungeon's start and finish (the same, with the day's clears of StaticInfo's
// EliteClearCount); the sweeps (a dungeon cleared with three stars: its rewards without the fight,
// a sweep ticket and the stamina taken a run); the chapter's star rewards (Chapter_config, each
// once). The tutorial battle (dungeon 8001, DunType 9) sends neither: its end enters the gate on
// the client (World.ReportFinish_, EDunType.eTutorial).
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The best star count of each adventure dungeon cleared, by dungeon id.</summary>
        public Dictionary<int, byte> DunStars = new Dictionary<int, byte>();
        /// <summary>The dungeon whose battle was started and not finished yet (0: none).</summary>
        public int DunFighting;
        /// <summary>The unit UIDs of the team its start sent back: the heroes the battle fields (World.Buff.cs:806).</summary>
        public List<long> DunTeam = new List<long>();
        /// <summary>The best star count of each elite dungeon cleared, by dungeon id.</summary>
        public Dictionary<int, byte> EliteStars = new Dictionary<int, byte>();
        /// <summary>The clears each elite dungeon has used (of StaticInfo's EliteClearCount), by dungeon id.</summary>
        public Dictionary<int, int> EliteCleared = new Dictionary<int, int>();
        /// <summary>The chapter rewards taken: chapter * 100 + dungeon type * 10 + reward index.</summary>
        public List<int> ChapterRewards = new List<int>();
        /// <summary>The chapter map's wanted searches: the day (days since 0001-01-01), how many that day, the last one's time.</summary>
        public int WantedSearchDay, WantedSearches;
        public DateTime WantedSearchLast;

        // the dungeon state as the login reply carries it
        partial void DungeonInfo(JAccountInfo info)
        {
            info.m_dictDunList = DunStars.ToDictionary(d => (short)d.Key, d => d.Value);
            info.m_dicEliteList = EliteStars.Keys.Union(EliteCleared.Keys).ToDictionary(id => (short)id, id => Handlers.EliteInfo(this, id));
            info.m_listChapterReward = ChapterRewards.Select(c => new JChapterRewardinfo { m_sChapter = (short)(c / 100), m_byDunType = (byte)(c / 10 % 10), m_byRewardIndex = (byte)(c % 10) }).ToList();
        }
    }

    static partial class Handlers
    {
        static Dungeon_config DunRow(int id) => ConfigMgr.getInstance().getByEntry<Dungeon_config>(id) as Dungeon_config;

        static Dictionary<int, byte> Stars(Account a, int dunType) => dunType == (int)JDict.EDunType.eDunElite ? a.EliteStars : a.DunStars;

        // StaticInfo's EliteClearCount: the clears an elite dungeon allows (the client's own default)
        static int EliteClearCount()
        {
            foreach (StaticInfo_config row in ConfigMgr.getInstance().getList<StaticInfo_config>())
                if (row.Type == "EliteClearCount") return (int)row.Value;
            return 0;
        }

        internal static JEliteInfo EliteInfo(Account a, int dunId) => new JEliteInfo
        {
            m_sDunID = (short)dunId,
            m_byStar = a.EliteStars.TryGetValue(dunId, out byte s) ? s : (byte)0,
            m_sRemainClearCount = (short)Math.Max(0, EliteClearCount() - (a.EliteCleared.TryGetValue(dunId, out int n) ? n : 0)),
        };

        /// <summary>
        /// Why the account can't enter the dungeon (eFRET_OK: it can): a row of its type, its chapter's
        /// level reached, the dungeon that leads to it (NextDunID) cleared, and for an elite one the
        /// chapter's normal dungeons cleared and a clear left.
        /// </summary>
        static JError DunOpen(Account a, Dungeon_config dun, JDict.EDunType type)
        {
            if (dun == null || dun.DunType != (int)type) return JError.eFRET_DUN_TYPE_ERROR;
            var chapter = ConfigMgr.getInstance().getByEntry<Chapter_config>(dun.ChapterID) as Chapter_config;
            if (chapter != null && a.Level < chapter.ReqLevel) return JError.eFRET_LIMIT_LV;
            var cleared = Stars(a, dun.DunType);
            foreach (Dungeon_config before in ConfigMgr.getInstance().getList<Dungeon_config>())
            {
                if (before.NextDunID == dun.DunID && before.DunType == dun.DunType && !cleared.ContainsKey(before.DunID)) return JError.eFRET_DUN_PER_NOT_PASS;
                if (type == JDict.EDunType.eDunElite && before.ChapterID == dun.ChapterID && before.DunType == (int)JDict.EDunType.eDunNomal && !a.DunStars.ContainsKey(before.DunID)) return JError.eFRET_DUN_PER_NOT_PASS;
            }
            if (type == JDict.EDunType.eDunElite && EliteInfo(a, dun.DunID).m_sRemainClearCount <= 0) return JError.eFRET_PLAY_NOTENABLE;
            return JError.eFRET_OK;
        }

        // DunAdvStart_REQ: LJDunFightPrepare_C2S (the team's unit ids, the dungeon, a helper).
        // Reply: LJDunFightPrepare_S2C, as OnDunAdvStart_ACK reads it.
        [Handles(EEventID.eDunAdvStart_REQ)]
        static void DunAdvStart(Request r) => DunStart(r, JDict.EDunType.eDunNomal);

        // DunEliteStart_REQ: the same request and reply (OnDunEliteStart_ACK is OnDunAdvStart_ACK).
        [Handles(EEventID.eDunEliteStart_REQ)]
        static void DunEliteStart(Request r) => DunStart(r, JDict.EDunType.eDunElite);

        static void DunStart(Request r, JDict.EDunType type)
        {
            var c2s = new LJDunFightPrepare_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = DunRow(c2s.DunId);
            JError open = DunOpen(a, dun, type);
            if (open != JError.eFRET_OK) { r.Error = open; return; }

            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (!a.Pay(EMoneyType.eGogi, dun.Gogi)) { r.Error = JError.eFRET_GOGI_NOT_ENOUGH; return; }
            team.FightPoint = a.StrongestForce;     // the fight power the account last showed (GetStrongestForce)
            a.DunFighting = dun.DunID;
            a.DunTeam = team.Units.Select(u => u.m_nUnitUID).ToList();
            var s2c = new LJDunFightPrepare_S2C { DunId = dun.DunID, Gogi = (short)dun.Gogi, CurGogi = a.Gogi, Gold = dun.Gold, Units = team, RewardCount = DropCount(dun.RandomBoxID) };
            s2c.Serialize(r.Out);
        }

        // DunAdvFinish_REQ: LJDunFightFinished_C2S (the team's unit UIDs, the dungeon, win, stars).
        // Reply, in OnDunAdvFinish_ACK's order: win, the drop, the account's gold, its exp and
        // stamina, whether its level rose, each unit's exp, the dungeon, its stars, the black
        // market's remaining seconds, the sweep item total, the sweep cubic (the exp gained rides in
        // the exp info, before the gain plus the gain, as Info.UpdateAccountExp adds them).
        [Handles(EEventID.eDunAdvFinish_REQ)]
        static void DunAdvFinish(Request r) => DunFinish(r);

        // DunEliteFinish_REQ: the same request and reply (OnDunEliteFinish_ACK is OnDunAdvFinish_ACK).
        [Handles(EEventID.eDunEliteFinish_REQ)]
        static void DunEliteFinish(Request r) => DunFinish(r);

        static void DunFinish(Request r)
        {
            var c2s = new LJDunFightFinished_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.DunFighting == 0 || a.DunFighting != c2s.DunID) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.DunFighting = 0;
            var dun = DunRow(c2s.DunID);

            int levelBefore = a.Level, addExp = 0;
            byte star = 0;
            var unitExp = new Dictionary<long, int>();
            var drop = new JDropInfo();
            if (c2s.Success)
            {
                addExp = DunReward(a, dun, drop);
                // the heroes that fought: the team the start sent back; the request's UnitIds are the
                // client's saved party (World.Finish.cs:305, PartyList's adv_party_unit_ keys), empty until
                // a party page saves one
                foreach (long uid in a.DunTeam)
                    if (a.Units.TryGetValue(uid, out Unit u))
                    {
                        u.Exp += dun.UnitExp;
                        unitExp[uid] = u.Exp;
                    }
                star = Math.Min(c2s.Star, (byte)3);
                var stars = Stars(a, dun.DunType);
                if (!stars.TryGetValue(dun.DunID, out byte best) || best < star) stars[dun.DunID] = star;
                if (dun.DunType == (int)JDict.EDunType.eDunElite) a.EliteCleared[dun.DunID] = (a.EliteCleared.TryGetValue(dun.DunID, out int n) ? n : 0) + 1;
                Server.Log($"GameServer: dungeon {dun.DunID} cleared by \"{a.Nick}\" with {star} stars, {dun.Gold} gold, {drop.Commons.Count} drops");
            }
            var expGogi = new JAccountExpGogiInfo { m_nAccountExp = a.Exp - addExp, m_sGogi = a.Gogi, AccountAddExp = addExp };
            r.Out.Put(c2s.Success).Put(drop).Put(a.Gold).Put(expGogi).Put(a.Level > levelBefore).Put(unitExp)
                .Put((short)dun.DunID).Put(star).Put(0).Put(0).Put(0);
        }

        /// <summary>A won run's rewards: the row's gold and account exp, and its drop_list's drops; the exp given.</summary>
        static int DunReward(Account a, Dungeon_config dun, JDropInfo drop)
        {
            a.GiveMoney(EMoneyType.eGold, dun.Gold);
            a.GiveExp(dun.GroupExp);
            foreach (drop_pool_config pool in DropPools(dun.RandomBoxID))
                foreach (int id in StrParser.ParseDecIntList(pool.drop_item_entry))
                {
                    // the pool's type is the client's ERandomBoxRewardType: 9 exp, 10 gold, else the EMoneyType of that number
                    if (pool.drop_type == (int)JDict.ERandomBoxRewardType.eGold) a.GiveMoney(EMoneyType.eGold, pool.drop_item_param);
                    else if (pool.drop_type == (int)JDict.ERandomBoxRewardType.eExp) a.GiveExp(pool.drop_item_param);
                    else if (pool.drop_type > (int)EMoneyType.eMinMoney) a.GiveMoney((EMoneyType)pool.drop_type, pool.drop_item_param);
                    else
                    {
                        a.Give((EMoneyType)pool.drop_type, id, pool.drop_item_param);
                        if (pool.drop_type != (int)EMoneyType.eUnit) drop.Commons.Add(a.ItemDetail(pool.drop_type, id, pool.drop_item_param));
                    }
                }
            return dun.GroupExp;
        }

        // the pools of a drop list: list -> schemes -> groups -> pools (the client's GetDropItems)
        static IEnumerable<drop_pool_config> DropPools(int dropList)
        {
            var list = ConfigMgr.getInstance().getByEntry<drop_list_config>(dropList) as drop_list_config;
            if (list == null) yield break;
            foreach (int s in StrParser.ParseDecIntList(list.drop_scheme))
                if (ConfigMgr.getInstance().getByEntry<drop_scheme_config>(s) is drop_scheme_config scheme)
                    foreach (int g in StrParser.ParseDecIntList(scheme.drop_group_entry))
                        if (ConfigMgr.getInstance().getByEntry<drop_group_config>(g) is drop_group_config group)
                            foreach (int p in StrParser.ParseDecIntList(group.drop_pool_entry))
                                if (ConfigMgr.getInstance().getByEntry<drop_pool_config>(p) is drop_pool_config pool)
                                    yield return pool;
        }

        static int DropCount(int dropList) => DropPools(dropList).Sum(p => StrParser.ParseDecIntList(p.drop_item_entry).Count);

        // the account's sweep tickets (ConsumeItem rows of the type PageDunInfo counts)
        static int SweepTicket(Account a)
        {
            foreach (ConsumeItem_config row in ConfigMgr.getInstance().getList<ConsumeItem_config>())
                if (row.Type == (int)EConsumeItemType.eTicketCompleteDungeon && a.Count(row.ConsumeItemID) > 0) return row.ConsumeItemID;
            return 0;
        }

        /// <summary>
        /// Up to runs sweeps of a dungeon cleared with three stars: each takes a sweep ticket and the
        /// row's stamina and gives a won run's rewards; the runs done (eFRET_OK with none when the
        /// first can't be paid: the caller refuses).
        /// </summary>
        static JError Sweep(Account a, Dungeon_config dun, int runs, List<JDropInfo> drops, List<BagItemDetail> tickets, ref int exp)
        {
            if (!Stars(a, dun.DunType).TryGetValue(dun.DunID, out byte star) || star < 3) return JError.eFRET_DUN_STAR_NOT_ENOUGH;
            int done = 0;
            for (; done < runs; done++)
            {
                if (dun.DunType == (int)JDict.EDunType.eDunElite && EliteInfo(a, dun.DunID).m_sRemainClearCount <= 0) break;
                int ticket = SweepTicket(a);
                if (ticket == 0) return done == 0 ? JError.eFRET_NOT_ENOUGH : JError.eFRET_OK;
                if (a.Gogi < dun.Gogi) return done == 0 ? JError.eFRET_GOGI_NOT_ENOUGH : JError.eFRET_OK;
                a.TakeItem(ticket, 1);
                a.Pay(EMoneyType.eGogi, dun.Gogi);
                tickets.Add(a.ItemDetail((int)EMoneyType.eConsumeItem, ticket, -1));
                var drop = new JDropInfo();
                exp += DunReward(a, dun, drop);
                drops.Add(drop);
                if (dun.DunType == (int)JDict.EDunType.eDunElite) a.EliteCleared[dun.DunID] = (a.EliteCleared.TryGetValue(dun.DunID, out int n) ? n : 0) + 1;
            }
            return done == 0 && dun.DunType == (int)JDict.EDunType.eDunElite ? JError.eFRET_PLAY_NOTENABLE : JError.eFRET_OK;
        }

        // SweepDunAdvFinish_REQ: the dungeon, the runs. Reply in OnSweepDunAdvFinish_ACK's order:
        // each run's drop, the gold, the exp and stamina, level up, the tickets used, the ticket
        // stacks, the black market's seconds, the next reward money, the dungeon, the exp got.
        [Handles(EEventID.eSweepDunAdvFinish_REQ)]
        static void SweepDunAdvFinish(Request r)
        {
            short dunId = 0, runs = 0;
            r.In.Get(ref dunId).Get(ref runs);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = DunRow(dunId);
            if (dun == null || dun.DunType != (int)JDict.EDunType.eDunNomal || runs <= 0) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            int levelBefore = a.Level, exp = 0;
            var drops = new List<JDropInfo>();
            var tickets = new List<BagItemDetail>();
            JError e = Sweep(a, dun, runs, drops, tickets, ref exp);
            if (e != JError.eFRET_OK) { r.Error = e; return; }
            Server.Log($"GameServer: dungeon {dun.DunID} swept {drops.Count} times by \"{a.Nick}\"");
            var expGogi = new JAccountExpGogiInfo { m_nAccountExp = a.Exp - exp, m_sGogi = a.Gogi, AccountAddExp = exp };
            r.Out.Put(drops).Put(a.Gold).Put(expGogi).Put(a.Level > levelBefore).Put((short)drops.Count).Put(tickets).Put(0).Put(0).Put((short)dun.DunID).Put(exp);
        }

        // SweepDunEliteFinish_REQ: the chapter (-1: just the dungeon), the dungeon. With a chapter every
        // elite dungeon of it cleared with three stars is swept of its clears left. Reply in
        // OnSweepDunEliteFinish_ACK's order: the drops, the gold, the exp got, the dungeon, level up,
        // the tickets used, the elite dungeons' state, the ticket stacks, the black market's seconds,
        // the next reward money, the missions.
        [Handles(EEventID.eSweepDunEliteFinish_REQ)]
        static void SweepDunEliteFinish(Request r)
        {
            short chapter = 0, dunId = 0;
            r.In.Get(ref chapter).Get(ref dunId);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var duns = new List<Dungeon_config>();
            foreach (Dungeon_config d in ConfigMgr.getInstance().getList<Dungeon_config>())
                if (d.DunType == (int)JDict.EDunType.eDunElite && (chapter > 0 ? d.ChapterID == chapter && a.EliteStars.TryGetValue(d.DunID, out byte s) && s >= 3 : d.DunID == dunId))
                    duns.Add(d);
            if (duns.Count == 0) { r.Error = chapter > 0 ? JError.eFRET_DUN_STAR_NOT_ENOUGH : JError.eFRET_DUN_TYPE_ERROR; return; }
            int levelBefore = a.Level, exp = 0;
            var drops = new List<JDropInfo>();
            var tickets = new List<BagItemDetail>();
            JError e = JError.eFRET_OK;
            foreach (Dungeon_config d in duns)
            {
                e = Sweep(a, d, EliteClearCount(), drops, tickets, ref exp);
                if (e != JError.eFRET_OK && e != JError.eFRET_PLAY_NOTENABLE) break;
            }
            if (drops.Count == 0) { r.Error = e == JError.eFRET_OK ? JError.eFRET_PLAY_NOTENABLE : e; return; }
            Server.Log($"GameServer: elite dungeons swept {drops.Count} times by \"{a.Nick}\"");
            r.Out.Put(drops).Put(a.Gold).Put(exp).Put((short)duns[0].DunID).Put(a.Level > levelBefore).Put((short)drops.Count)
                .Put(duns.Select(d => EliteInfo(a, d.DunID)).ToList()).Put(tickets).Put(0).Put(0).Put(new List<int>());
        }

        // ChapterReward_REQ: JChapterRewardinfo (the chapter, the dungeon type, the reward 1-3). The
        // reward n of 3 needs n/3 of the chapter's stars (three a dungeon: ChapterRewardElt's count)
        // and is given once. Reply: the reward info, the drop, the money.
        [Handles(EEventID.eChapterReward_REQ)]
        static void ChapterReward(Request r)
        {
            var info = new JChapterRewardinfo();
            r.In.Get(ref info);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var chapter = ConfigMgr.getInstance().getByEntry<Chapter_config>(info.m_sChapter) as Chapter_config;
            bool elite = info.m_byDunType == (byte)JDict.EDunType.eDunElite;
            int[] reward = chapter == null ? null : info.m_byRewardIndex switch
            {
                1 => elite ? new[] { chapter.EliteType1, chapter.EliteID1, chapter.EliteCnt1 } : new[] { chapter.NorType1, chapter.NorID1, chapter.NorCnt1 },
                2 => elite ? new[] { chapter.EliteType2, chapter.EliteID2, chapter.EliteCnt2 } : new[] { chapter.NorType2, chapter.NorID2, chapter.NorCnt2 },
                3 => elite ? new[] { chapter.EliteType3, chapter.EliteID3, chapter.EliteCnt3 } : new[] { chapter.NorType3, chapter.NorID3, chapter.NorCnt3 },
                _ => null,
            };
            if (reward == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            int key = info.m_sChapter * 100 + info.m_byDunType * 10 + info.m_byRewardIndex;
            if (a.ChapterRewards.Contains(key)) { r.Error = JError.eFRET_STATE_ERROR; return; }
            var stars = Stars(a, info.m_byDunType);
            int max = 0, have = 0;
            foreach (Dungeon_config d in ConfigMgr.getInstance().getList<Dungeon_config>())
                if (d.ChapterID == info.m_sChapter && d.DunType == info.m_byDunType)
                {
                    max += 3;
                    if (stars.TryGetValue(d.DunID, out byte s)) have += s;
                }
            if (have < (int)(max * (info.m_byRewardIndex / 3f))) { r.Error = JError.eFRET_DUN_STAR_NOT_ENOUGH; return; }
            a.ChapterRewards.Add(key);
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            GiveReward(a, reward[0], reward[1], reward[2], drop, money);
            Server.Log($"GameServer: chapter {info.m_sChapter} reward {info.m_byRewardIndex} given to \"{a.Nick}\"");
            r.Out.Put(info).Put(drop).Put(money);
        }

        // eDiscoveryWantedInfo_C2S (PageSelectZone's start): the day's wanted searches and the last
        // one's time, as OnDiscoveryWantedInfo_ACK reads WantedDiscoveryInfo_S2C.
        [Handles(EEventID.eDiscoveryWantedInfo_C2S)]
        static void DiscoveryWantedInfo(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
            new WantedDiscoveryInfo_S2C { discoveryTimes = a.WantedSearchDay == today ? a.WantedSearches : 0, lastDiscoveryTime = a.WantedSearchLast }.Serialize(r.Out);
        }
    }
}
