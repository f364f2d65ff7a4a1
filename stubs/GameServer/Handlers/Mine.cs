// Stand-in for the game server's dwarven mine requests: the mine's
// state (the account's gathering teams, its candles, the day's candle buys), a team sent to a mine
// (MineGatherChangeUnit: the account's own heroes, one in a team, as many mines as its VIP row's
// MaxMineCnt), its harvest (the gold the mine yielded, MineRobSearchCost's Gold an hour for the
// mine's level, less what was robbed of it, and MineGatherRewardCubic's cubic for the hours), the
// candles (topped up to StaticInfo's MineMaxCandle each day, one bought at RefreshBuyCount type 19's
// price of the day's buy), the robbery (a search, for MineRobSearchCost's Cost in gold, finds the
// richest mine another account holds; the start takes a candle; the finish with the battle's result
// takes the row's Gold from the robbed mine and keeps the rob on both accounts' records) and the
// ranking (the accounts of a MineRanking level bracket by the day's harvested and robbed gold;
// yesterday's place gives its MineRanking row's reward, once).
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    /// <summary>A team at work in a mine.</summary>
    public class MineGather
    {
        public long UID;
        public byte Type;
        /// <summary>The mine's level: the account's level when the team went in.</summary>
        public int Lv;
        public List<long> Units = new List<long>();
        public DateTime Start;
        /// <summary>The gold robbed from the mine so far.</summary>
        public int Robbed;
    }

    /// <summary>A robbery as the account's records keep it (JMineRobHistory): won is "I robbed", else "I was robbed".</summary>
    public class MineRob
    {
        public long UID;
        public string Nick = "";
        public short UnitId;
        public byte Type;
        public int Gold;
        public int Day;
        public bool Won;
    }

    public partial class Account
    {
        public Dictionary<long, MineGather> MineGathers = new Dictionary<long, MineGather>();
        /// <summary>The day (Handlers.Today) of the candle top-up and the buy count below.</summary>
        public int MineDay, MineBuys;
        /// <summary>Mine gold of each day: day -> { harvested, robbed }.</summary>
        public Dictionary<int, int[]> MineGold = new Dictionary<int, int[]>();
        public List<MineRob> MineRobs = new List<MineRob>();
        /// <summary>The robbery searched for: the account and its mine (0: none); MineRobbing once started.</summary>
        public long MineRobTarget, MineRobMine;
        public bool MineRobbing;
        /// <summary>The day whose ranking reward was taken (0: none).</summary>
        public int MineRewardDay;
    }

    static partial class Handlers
    {
        static int MineMaxCandle => (int)ConfigMgrHelper.GetOldStaticConfig("MineMaxCandle");

        /// <summary>A new day tops the candles up to MineMaxCandle and starts the buys again.</summary>
        static void MineDay(Account a)
        {
            if (a.MineDay == Today) return;
            a.MineDay = Today;
            a.MineBuys = 0;
            if (a.Get(EMoneyType.eMineCandle) < MineMaxCandle) a.Money[EMoneyType.eMineCandle] = MineMaxCandle;
        }

        /// <summary>The MineRobSearchCost row of a level: the highest Lv not above it.</summary>
        static MineRobSearchCost_config MineRow(int lv) =>
            Rows<MineRobSearchCost_config>().Where(c => c.Lv <= lv).OrderBy(c => c.Lv).LastOrDefault() ?? Rows<MineRobSearchCost_config>().FirstOrDefault();

        static int MineHours(MineGather g) => Math.Max(0, (int)(DateTime.Now - g.Start).TotalHours);

        /// <summary>The gold the mine holds now: its row's Gold for each whole hour, less what was robbed.</summary>
        static int MinePoints(MineGather g)
        {
            var row = MineRow(g.Lv);
            return Math.Max(0, (row == null ? 0 : row.Gold) * MineHours(g) - g.Robbed);
        }

        /// <summary>
        /// The heroes' battle score by the client's rule (Info.Dict.GetUnitBattleScore), which also
        /// reads the signed-in client's own account (Info.jAccountInfo): 0 where this process holds no
        /// client (the server alone, the rule tests).
        /// </summary>
        static int TeamScore(List<JUnitInfo> units) => Info.jAccountInfo == null ? 0 : Info.Dict.GetUnitBattleScore(units);

        static JMineGatherInfo MineInfo(Account a, MineGather g)
        {
            var units = g.Units.Where(a.Units.ContainsKey).Select(uid => a.Units[uid].Info()).ToList();
            return new JMineGatherInfo
            {
                m_nMineUID = g.UID, m_listUnitUID = new List<long>(g.Units), m_byType = g.Type, Lv = g.Lv,
                m_nGetPoint = MinePoints(g), m_nTotalBattleScore = TeamScore(units), LastCalcTime = g.Start,
            };
        }

        static int[] MineGoldOf(Account a, int day)
        {
            if (!a.MineGold.TryGetValue(day, out int[] g)) a.MineGold[day] = g = new int[2];
            return g;
        }

        // eMineGatherStateGet_REQ: the account's teams by mine, its candles, the day's candle buys
        // (the page reads the last as its buy count).
        [Handles(EEventID.eMineGatherStateGet_REQ)]
        static void MineGatherStateGet(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            MineDay(a);
            var dict = new Dictionary<long, JMineGatherInfo>();
            foreach (MineGather g in a.MineGathers.Values) dict[g.UID] = MineInfo(a, g);
            r.Out.Put(dict).Put((int)a.Get(EMoneyType.eMineCandle)).Put(a.MineBuys);
        }

        // eMineGatherChangeUnit_REQ: a team to a mine (a mine of the account's: its team changed; any
        // other: a new mine of that type, while the VIP row's MaxMineCnt allows), the account's own
        // heroes, none of them at work in another mine.
        [Handles(EEventID.eMineGatherChangeUnit_REQ)]
        static void MineGatherChangeUnit(Request r)
        {
            long mineUid = 0; byte type = 0; var units = new List<long>();
            r.In.Get(ref mineUid).Get(ref type).Get(ref units);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (units.Count == 0 || !units.All(a.Units.ContainsKey)) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (a.MineGathers.Values.Any(g => g.UID != mineUid && g.Units.Intersect(units).Any())) { r.Error = JError.Error_MineCurrentUnitIsUsed; return; }
            if (!a.MineGathers.TryGetValue(mineUid, out MineGather gather))
            {
                VIP_config vip = ConfigMgrHelper.GetVipConfigByStep((byte)VipStep(a));
                if (a.MineGathers.Count >= (vip == null ? 0 : vip.MaxMineCnt)) { r.Error = JError.Error_MineCurrentPositionIsMax; return; }
                gather = new MineGather { UID = a.NewUid(), Type = type, Lv = a.Level, Start = DateTime.Now };
                a.MineGathers[gather.UID] = gather;
            }
            gather.Units = units.Distinct().ToList();
            r.Out.Put(MineInfo(a, gather));
        }

        // eMineGatherHarvest_REQ: the team comes home from the account's mine with the gold it holds
        // and the MineGatherRewardCubic row's cubic for its hours (the highest TimeHour reached).
        [Handles(EEventID.eMineGatherHarvest_REQ)]
        static void MineGatherHarvest(Request r)
        {
            long mineUid = 0;
            r.In.Get(ref mineUid);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (!a.MineGathers.TryGetValue(mineUid, out MineGather g)) { r.Error = JError.eFRET_STATE_ERROR; return; }
            a.MineGathers.Remove(mineUid);
            int gold = MinePoints(g), hours = MineHours(g);
            var cubic = Rows<MineGatherRewardCubic_config>().Where(c => c.TimeHour <= hours).OrderBy(c => c.TimeHour).LastOrDefault();
            var money = new List<JMoneyInfo>();
            a.GiveMoney(EMoneyType.eGold, gold);
            MineGoldOf(a, Today)[0] += gold;
            money.Add(MoneyInfo(a, EMoneyType.eGold, gold));
            if (cubic != null && cubic.RewardCubic > 0)
            {
                a.GiveMoney(EMoneyType.eCubic, cubic.RewardCubic);
                money.Add(MoneyInfo(a, EMoneyType.eCubic, cubic.RewardCubic));
            }
            Server.Log($"GameServer: mine {mineUid} harvested by \"{a.Nick}\": {gold} gold after {hours} h");
            r.Out.Put(a.UID).Put(new JDropInfo()).Put(money).Put(DateTime.Now).Put(hours);
        }

        // LJMineBuyRobNum_C2S: one candle, up to MineMaxCandle (Error_MineCurrentRobNumIsFull), for the
        // RefreshBuyCount row of type 19 at the day's buy count.
        [Handles(EEventID.LJMineBuyRobNum_C2S)]
        static void MineBuyRobNum(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            MineDay(a);
            if (a.Get(EMoneyType.eMineCandle) >= MineMaxCandle) { r.Error = JError.Error_MineCurrentRobNumIsFull; return; }
            var row = Rows<RefreshBuyCount_config>().FirstOrDefault(c => c.Type == (int)JDict.ERefreshBuyType.eBuyDwarvenMineCnt);
            int price = ConfigMgrHelper.GetVipReFreshPrice((byte)JDict.ERefreshBuyType.eBuyDwarvenMineCnt, a.MineBuys);
            if (row == null || price < 0) { r.Error = JError.eFRET_STATE_ERROR; return; }
            var kind = (EMoneyType)row.MoneyType;
            if (!a.Pay(kind, price)) { r.Error = JError.eFRET_CUBIC_NO_ENOUGH; return; }
            a.MineBuys++;
            a.GiveMoney(EMoneyType.eMineCandle, 1);
            new MineBuyRobNum_S2C { CurrentRobNum = (int)a.Get(EMoneyType.eMineCandle), AlreadyBuyNum = a.MineBuys, MoneyInfo = MoneyInfo(a, kind, -price) }.Serialize(r.Out);
        }

        // eMineRobSearch_REQ: with a candle, for the MineRobSearchCost row's Cost in gold (the
        // account's level), the richest mine another account holds: the mine, its team, the gold
        // left and the owner's nick.
        [Handles(EEventID.eMineRobSearch_REQ)]
        static void MineRobSearch(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            MineDay(a);
            if (a.Get(EMoneyType.eMineCandle) <= 0) { r.Error = JError.eFRET_MINE_ROB_CANDLE_NOT_ENOUGH; return; }
            var target = r.Accounts.All.Where(o => o.UID != a.UID).SelectMany(o => o.MineGathers.Values.Select(g => (o, g)))
                .OrderByDescending(t => MinePoints(t.g)).ThenBy(t => t.g.UID).FirstOrDefault();
            if (target.o == null) { r.Error = JError.eFRET_MINE_ROB_TARGET_CANT_FIND; return; }
            var row = MineRow(a.Level);
            if (!a.Pay(EMoneyType.eGold, row == null ? 0 : row.Cost)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            a.MineRobTarget = target.o.UID;
            a.MineRobMine = target.g.UID;
            a.MineRobbing = false;
            var units = target.g.Units.Where(target.o.Units.ContainsKey).Select(uid => { Unit u = target.o.Units[uid]; return new JUnitMinInfo { m_nUnitUID = u.UID, m_sUnitID = u.Id, m_nUnitExp = u.Exp, m_byUnitGrade = u.Grade, m_byUpgStep = u.UpgStep }; }).ToList();
            r.Out.Put(MineInfo(target.o, target.g)).Put(units).Put(a.Gold).Put(target.o.Nick);
        }

        // eMineRobStart_REQ: the searched mine (eFRET_MINE_ROB_TARGET_CANT_FIND when none or gone),
        // a candle taken (eFRET_MINE_ROB_CANDLE_NOT_ENOUGH), the account's heroes of those ids against
        // the mine's team.
        [Handles(EEventID.eMineRobStart_REQ)]
        static void MineRobStart(Request r)
        {
            var c2s = new MineRobStart_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            MineDay(a);
            Account owner = r.Accounts.ByUid(a.MineRobTarget);
            if (owner == null || !owner.MineGathers.TryGetValue(a.MineRobMine, out MineGather g)) { r.Error = JError.eFRET_MINE_ROB_TARGET_CANT_FIND; return; }
            if (a.Get(EMoneyType.eMineCandle) <= 0) { r.Error = JError.eFRET_MINE_ROB_CANDLE_NOT_ENOUGH; return; }
            var s2c = new MineRobStart_S2C();
            s2c.Units = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level, FightPoint = a.StrongestForce };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) s2c.Units.Units.Add(u.Info());
            if (s2c.Units.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            s2c.Defenders = new LJFightUnitInfos { AccountId = owner.UID, CharName = owner.Nick, CharLevel = owner.Level, FightPoint = owner.StrongestForce };
            foreach (long uid in g.Units)
                if (owner.Units.TryGetValue(uid, out Unit u)) s2c.Defenders.Units.Add(u.Info());
            a.Pay(EMoneyType.eMineCandle, 1);
            a.MineRobbing = true;
            s2c.CurCandle = (short)a.Get(EMoneyType.eMineCandle);
            s2c.Serialize(r.Out);
        }

        // eMineRobFinish_REQ: the started robbery's result (eFRET_DUN_NO_FIGHTING for none). A win
        // takes the mine row's Gold (for the mine's level), at most what the mine holds: the robber's
        // gold and the day's robbed gold go up, the mine's gold down; both accounts keep the rob.
        [Handles(EEventID.eMineRobFinish_REQ)]
        static void MineRobFinish(Request r)
        {
            var c2s = new MineRobFinish_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (!a.MineRobbing) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.MineRobbing = false;
            Account owner = r.Accounts.ByUid(a.MineRobTarget);
            MineGather g = null;
            owner?.MineGathers.TryGetValue(a.MineRobMine, out g);
            a.MineRobTarget = a.MineRobMine = 0;
            int gold = 0;
            if (c2s.Win && g != null)
            {
                var row = MineRow(g.Lv);
                gold = Math.Min(MinePoints(g), row == null ? 0 : row.Gold);
                g.Robbed += gold;
                a.GiveMoney(EMoneyType.eGold, gold);
                MineGoldOf(a, Today)[1] += gold;
            }
            if (owner != null)
            {
                a.MineRobs.Add(new MineRob { UID = owner.UID, Nick = owner.Nick, UnitId = owner.Info().m_sUnitID, Type = g == null ? (byte)0 : g.Type, Gold = gold, Day = Today, Won = true });
                if (gold > 0) owner.MineRobs.Add(new MineRob { UID = a.UID, Nick = a.Nick, UnitId = a.Info().m_sUnitID, Type = g.Type, Gold = gold, Day = Today, Won = false });
            }
            Server.Log($"GameServer: mine rob of \"{owner?.Nick}\" by \"{a.Nick}\": " + (c2s.Win ? "won " + gold + " gold" : "lost"));
            Structure item = new BagItemDetail();
            r.Out.Put(c2s.Win).Put(gold).Put(a.Gold).Put(item).Put((short)a.Get(EMoneyType.eMineCandle)).Put(0).Put(a.Cubic);
        }

        /// <summary>The level brackets of the MineRanking rows (each run of one Level, in order: its top level).</summary>
        static List<int> MineBrackets()
        {
            var tops = new List<int>();
            foreach (MineRanking_config c in ConfigMgr.getInstance().getList<MineRanking_config>())
                if (tops.Count == 0 || tops[tops.Count - 1] != c.Level) tops.Add(c.Level);
            return tops;
        }

        static int MineBracketOf(int level) { var tops = MineBrackets(); return tops.FirstOrDefault(t => level <= t, tops.LastOrDefault()); }

        /// <summary>The accounts of a bracket with mine gold that day, the most first.</summary>
        static List<Account> MineRanked(Request r, int top, int day)
        {
            var tops = MineBrackets();
            int i = tops.IndexOf(top), low = i > 0 ? tops[i - 1] : 0;
            return r.Accounts.All.Where(o => o.Level > low && (o.Level <= top || i == tops.Count - 1) && o.MineGold.TryGetValue(day, out int[] g) && g[0] + g[1] > 0)
                .OrderByDescending(o => o.MineGold[day][0] + o.MineGold[day][1]).ThenBy(o => o.UID).ToList();
        }

        static LJMyMineInfo MyMine(Request r, Account a)
        {
            int floor = MineBracketOf(a.Level);
            int rank = MineRanked(r, floor, Today).IndexOf(a) + 1, history = MineRanked(r, floor, Today - 1).IndexOf(a) + 1;
            int[] gold = MineGoldOf(a, Today);
            return new LJMyMineInfo { CurrentRank = rank, CurrentHarvestGolds = gold[0], CurrentRobGolds = gold[1], HistoryFloor = floor, HistoryRank = history, IsReceive = a.MineRewardDay == Today - 1 };
        }

        // LJMineGetTopList_C2S: the bracket of that top level (0: the last), the accounts of its levels
        // by the day's harvested and robbed gold; the account's own place today and yesterday.
        [Handles(EEventID.LJMineGetTopList_C2S)]
        static void MineGetTopList(Request r)
        {
            var c2s = new MineGetTopList_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var tops = MineBrackets();
            int top = tops.Contains(c2s.TopFloor) ? c2s.TopFloor : tops.LastOrDefault();
            var s2c = new MineGetTopList_S2C { TopFloor = top };
            var ranked = MineRanked(r, top, Today);
            for (int i = 0; i < ranked.Count; i++)
            {
                Account o = ranked[i];
                s2c.MineTopList.Add(new LJMineTopInfo { Rank = i + 1, AccountId = o.UID, Level = o.Level, Name = o.Nick, IconId = o.Info().m_sUnitID, HarvestGolds = o.MineGold[Today][0], RobGolds = o.MineGold[Today][1] });
            }
            s2c.MyMineInfo = MyMine(r, a);
            s2c.Serialize(r.Out);
        }

        // LJMineReceiveTopReward_C2S: yesterday's place in the account's bracket gives the reward of
        // its MineRanking row (Error_NotInTopAndNoAward when no row holds it), once
        // (Error_TopRewardIsAlreadyGet).
        [Handles(EEventID.LJMineReceiveTopReward_C2S)]
        static void MineReceiveTopReward(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            LJMyMineInfo me = MyMine(r, a);
            if (me.IsReceive) { r.Error = JError.Error_TopRewardIsAlreadyGet; return; }
            MineRanking_config row = null;
            foreach (MineRanking_config c in ConfigMgr.getInstance().getList<MineRanking_config>())
            {
                string[] range = c.Rank.Split('|');
                if (c.Level == me.HistoryFloor && me.HistoryRank > 0 && me.HistoryRank >= int.Parse(range[0]) && me.HistoryRank <= int.Parse(range[range.Length - 1])) { row = c; break; }
            }
            if (row == null) { r.Error = JError.Error_NotInTopAndNoAward; return; }
            a.MineRewardDay = Today - 1;
            var s2c = new MineReceiveTopReward_S2C { IsReceive = true, HistoryFloor = me.HistoryFloor, HistoryRank = me.HistoryRank };
            GiveRewards(a, row.Reward, s2c.DropInfo, s2c.MoneyInfos);
            Server.Log($"GameServer: mine rank {me.HistoryRank} reward to \"{a.Nick}\": {row.Reward}");
            s2c.Serialize(r.Out);
        }
    }
}
