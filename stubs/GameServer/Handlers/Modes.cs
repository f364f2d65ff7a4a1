// Stand-in for the game server's mode requests (without the boss server):
// the tower (TowerDun floors: the day's challenges and sweeps of static_var, a floor opens once the
// one before is cleared, its first-clear reward given once, its reward on each win and sweep, the
// battle fought on the client's LocalGate and its result reported back); the active boss (the devil
// tower: static_var's open hours, level and day's count, its Dungeon row of type 10 fought on the
// World's BattleBoss, the hurt the battle computed kept as the account's records and the day's best,
// which the level sections' rank lists read); the goddess (static_var's open hours, level and day's
// count, its Dungeon rows of type 11 by difficulty, the points the battle computed against its
// ActivityDupReward row's thresholds, each threshold's drop list given once a fight).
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
        /// <summary>The highest tower floor cleared (0: none).</summary>
        public int TowerTop;
        /// <summary>The tower floor whose battle was started and not reported yet (0: none).</summary>
        public int TowerFighting;
        /// <summary>The day (Handlers.Today) the tower counts below belong to.</summary>
        public int TowerDay;
        public int TowerChallenged, TowerSwept, TowerBought;

        /// <summary>The active boss's dungeon whose battle was started and not reported yet (0: none).</summary>
        public int EvilFighting;
        /// <summary>The day (Handlers.Today) EvilFought counts.</summary>
        public int EvilDay, EvilFought;
        /// <summary>The active boss's fights reported, the latest last: each the hurt per boss unit.</summary>
        public List<List<DunEvilDamage>> EvilRecords = new List<List<DunEvilDamage>>();
        /// <summary>The best fight of each day: day -> { total hurt, its time }.</summary>
        public Dictionary<int, int[]> EvilBest = new Dictionary<int, int[]>();
        /// <summary>The best progress on the boss (percent of its HP taken).</summary>
        public int EvilMaxProcess;

        /// <summary>The goddess's difficulty (1 the first), the highest passed (0: none), its best points.</summary>
        public int GoddessHard = 1, GoddessPassed, GoddessBest;
        /// <summary>The goddess dungeon whose battle was started and not reported yet (0: none).</summary>
        public int GoddessFighting;
        public int GoddessDay, GoddessFought;
    }

    static partial class Handlers
    {
        /// <summary>The account's tower counts of today (a new day starts them again).</summary>
        static void TowerDay(Account a)
        {
            if (a.TowerDay == Today) return;
            a.TowerDay = Today;
            a.TowerChallenged = a.TowerSwept = a.TowerBought = 0;
        }

        static int TowerChallengesLeft(Account a) => StaticVar.Count_DayChallengeTower + a.TowerBought - a.TowerChallenged;
        static int TowerSweepsLeft(Account a) => StaticVar.Count_DaySweepTower - a.TowerSwept;

        // LJTowerGetInfo_C2S: the highest floor cleared and the day's sweeps and challenges left.
        [Handles(EEventID.LJTowerGetInfo_C2S)]
        static void TowerGetInfo(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TowerDay(a);
            new TowerGetInfo_S2C { TopFloor = a.TowerTop, SweepNum = TowerSweepsLeft(a), ChallengeNum = TowerChallengesLeft(a) }.Serialize(r.Out);
        }

        // LJTowerFightStart_C2S: the floor after the highest cleared, with the team's unit ids. Takes
        // one of the day's challenges and sends the team back (one fighter: the account and the
        // units it holds of those named), which PageFightTourInfo.StartBattle fights on a LocalGate.
        [Handles(EEventID.LJTowerFightStart_C2S)]
        static void TowerFightStart(Request r)
        {
            var c2s = new TowerFightStart_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TowerDay(a);
            if (ConfigMgr.getInstance().getByEntry<TowerDun_config>(c2s.ChallengeFloor) == null) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (c2s.ChallengeFloor > a.TowerTop + 1) { r.Error = JError.Error_TowerPreChallengeFloorNotPass; return; }
            if (c2s.ChallengeFloor <= a.TowerTop) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (TowerChallengesLeft(a) <= 0) { r.Error = JError.Error_TowerChallengeNumNotEnough; return; }

            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level, FightPoint = a.StrongestForce };
            foreach (long uid in a.FightTeam)
                if (a.Units.TryGetValue(uid, out Unit u) && c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            a.TowerChallenged++;
            a.TowerFighting = c2s.ChallengeFloor;
            var s2c = new TowerFightStart_S2C { ChallengeFloor = c2s.ChallengeFloor };
            s2c.FightUnitInfos.Add(team);
            s2c.Serialize(r.Out);
        }

        // LJTowerFightEnd_C2S: the result of the started floor's battle. A win clears the floor (the
        // next one opens), gives its first-clear reward (OneReward: a floor is cleared once) and its
        // reward (Reward).
        [Handles(EEventID.LJTowerFightEnd_C2S)]
        static void TowerFightEnd(Request r)
        {
            var c2s = new TowerFightEnd_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.TowerFighting == 0 || a.TowerFighting != c2s.ChallengeFloor) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.TowerFighting = 0;
            TowerDay(a);
            var s2c = new TowerFightEnd_S2C { ChallengeFloor = c2s.ChallengeFloor, IsWin = c2s.IsWin };
            if (c2s.IsWin)
            {
                var floor = ConfigMgr.getInstance().getByEntry<TowerDun_config>(c2s.ChallengeFloor);
                a.TowerTop = c2s.ChallengeFloor;
                GiveRewards(a, floor.OneReward, s2c.FirstDropMsg.DropInfo, s2c.FirstDropMsg.MoneyInfos);
                GiveRewards(a, floor.Reward, s2c.DropMsg.DropInfo, s2c.DropMsg.MoneyInfos);
            }
            Server.Log("GameServer: tower floor " + c2s.ChallengeFloor + (c2s.IsWin ? " cleared by " : " lost by ") + a.Nick + ", top floor " + a.TowerTop);
            s2c.SweepNum = TowerSweepsLeft(a);
            s2c.ChallengeNum = TowerChallengesLeft(a);
            s2c.Serialize(r.Out);
        }

        // LJTowerSweep_C2S: a cleared floor swept the asked number of times, each one of the day's
        // sweeps and giving the floor's reward.
        [Handles(EEventID.LJTowerSweep_C2S)]
        static void TowerSweep(Request r)
        {
            var c2s = new TowerSweep_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TowerDay(a);
            var floor = ConfigMgr.getInstance().getByEntry<TowerDun_config>(c2s.SweepFloor);
            if (floor == null || c2s.SweepFloor > a.TowerTop) { r.Error = JError.Error_TowerFloorNotReachAndNotSweep; return; }
            if (c2s.SweepNum <= 0 || c2s.SweepNum > TowerSweepsLeft(a)) { r.Error = JError.Error_TowerSweepNumNotEnough; return; }
            var s2c = new TowerSweep_S2C { SweepFloor = c2s.SweepFloor };
            for (int i = 0; i < c2s.SweepNum; i++)
            {
                var drop = new LJDropMsg();
                GiveRewards(a, floor.Reward, drop.DropInfo, drop.MoneyInfos);
                s2c.SweepDropMsgs.Add(drop);
            }
            a.TowerSwept += c2s.SweepNum;
            s2c.SweepNum = TowerSweepsLeft(a);
            s2c.ChallengeNum = TowerChallengesLeft(a);
            s2c.Serialize(r.Out);
        }

        // LJTowerBuyChallengeNum_C2S: more of the day's challenges, up to the day's count, each for
        // static_var's Cost_DayChallengeTower ("money type|...|amount").
        [Handles(EEventID.LJTowerBuyChallengeNum_C2S)]
        static void TowerBuyChallengeNum(Request r)
        {
            var c2s = new TowerBuyChallengeNum_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TowerDay(a);
            if (c2s.BuyNum <= 0 || TowerChallengesLeft(a) + c2s.BuyNum > StaticVar.Count_DayChallengeTower) { r.Error = JError.Error_TowerChallengeNumAlreadyReachMax; return; }
            string[] cost = (StaticVar.Cost_DayChallengeTower ?? "").Split('|');
            if (cost.Length < 3) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            var kind = (EMoneyType)int.Parse(cost[0]);
            long price = (long)int.Parse(cost[2]) * c2s.BuyNum;
            if (!a.Pay(kind, price)) { r.Error = JError.eFRET_MONEY_NOT_ENOUGH; return; }
            a.TowerBought += c2s.BuyNum;
            var s2c = new TowerBuyChallengeNum_S2C { BuyNum = c2s.BuyNum, ChallengeNum = TowerChallengesLeft(a) };
            s2c.MoneyInfos.Add(MoneyInfo(a, kind, -price));
            s2c.Serialize(r.Out);
        }

        // The active boss opens each day from static_var's StartTime_Evil to FinishTime_Evil (hours).
        static long EvilRemainSec(DateTime now)
        {
            DateTime start = now.Date.AddHours(StaticVar.StartTime_Evil), end = now.Date.AddHours(StaticVar.FinishTime_Evil);
            return now >= start && now < end ? (long)(end - now).TotalSeconds : 0;
        }

        static int EvilLeft(Account a)
        {
            if (a.EvilDay != Today) { a.EvilDay = Today; a.EvilFought = 0; }
            return StaticVar.Count_Evil - a.EvilFought;
        }

        // eDunDevilRemainSec_C2S: the seconds the activity stays open, the day's fights left and the
        // account's level (PageActiveBossChallenge's page).
        [Handles(EEventID.eDunDevilRemainSec_C2S)]
        static void DunEvilRemainSec(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            new DunEvilGetRemainSec_S2C { RemainSec = EvilRemainSec(DateTime.Now), surplusNum = Math.Max(0, EvilLeft(a)), LastUsrLv = a.Level }.Serialize(r.Out);
        }

        // eDunKillDevilStart_REQ: the boss dungeon (a Dungeon row of type 10) with the party's unit
        // ids, while the activity is open, for an account of ReqLevel_Evil with a fight left of the
        // day; the row's stamina is taken and the party sent back for the World's BattleBoss.
        [Handles(EEventID.eDunKillDevilStart_REQ)]
        static void DunEvilStart(Request r)
        {
            var c2s = new DunEvilStart_Req();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = DunRow(c2s.sDunID);
            if (dun == null || dun.DunType != (int)JDict.EDunType.eDupBoss) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (EvilRemainSec(DateTime.Now) <= 0) { r.Error = JError.eFRET_ACTIVE_NOT_TURN_ON_TIME; return; }
            if (a.Level < StaticVar.ReqLevel_Evil) { r.Error = JError.eFRET_LIMIT_LV; return; }
            if (EvilLeft(a) <= 0) { r.Error = JError.eFRET_PLAY_NOTENABLE; return; }
            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level, FightPoint = a.StrongestForce };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (!a.Pay(EMoneyType.eGogi, dun.Gogi)) { r.Error = JError.eFRET_GOGI_NOT_ENOUGH; return; }
            a.EvilFought++;
            a.EvilFighting = dun.DunID;
            new DunEvilStart_Ack { Units = team, nTotalGoldPut = dun.Gold, nTotalItemPut = DropCount(dun.RandomBoxID), sCurGogi = a.Gogi }.Serialize(r.Out);
        }

        // eDunKillDevilFinish_REQ: the started fight's hurt per boss unit, its progress and time. The
        // fight is kept among the account's records (static_var's DevilBossMaxHarmRecordNum latest)
        // and as the day's best if its hurt is more; the row's gold, exp and drops are given (once a
        // started fight); bSuccess is the boss taken down.
        [Handles(EEventID.eDunKillDevilFinish_REQ)]
        static void DunEvilFinish(Request r)
        {
            var c2s = new DunEvilFinish_Req();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.EvilFighting == 0 || a.EvilFighting != c2s.sDunID) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.EvilFighting = 0;
            var record = new List<DunEvilDamage>();
            int hurt = 0;
            foreach (var d in c2s.dictUnit)
            {
                record.Add(new DunEvilDamage { unitID = d.Key, damageHp = Math.Max(0, d.Value.damageHp), time = d.Value.time });
                hurt += Math.Max(0, d.Value.damageHp);
            }
            a.EvilRecords.Add(record);
            while (a.EvilRecords.Count > Math.Max(1, StaticVar.DevilBossMaxHarmRecordNum)) a.EvilRecords.RemoveAt(0);
            if (!a.EvilBest.TryGetValue(Today, out int[] best) || best[0] < hurt) a.EvilBest[Today] = new[] { hurt, c2s.time };
            a.EvilMaxProcess = Math.Max(a.EvilMaxProcess, (int)(Math.Min(1f, c2s.process) * 100));

            var drop = new JDropInfo();
            DunReward(a, DunRow(c2s.sDunID), drop);
            var s2c = new DunEvilFinish_Ack { bSuccess = c2s.process >= 1f, maxProcess = a.EvilMaxProcess };
            s2c.resultDropInfos.Add(drop);
            Server.Log($"GameServer: active boss {c2s.sDunID} hurt {hurt} in {c2s.time} s by \"{a.Nick}\", best of the day {a.EvilBest[Today][0]}");
            s2c.Serialize(r.Out);
        }

        // eDunKillDevilInfo_C2S: the account's kept fights (PageActiveHarmRank's cards).
        [Handles(EEventID.eDunKillDevilInfo_C2S)]
        static void DunEvilHarmRankList(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var s2c = new DunEvilInfo_S2C();
            s2c.recordList.AddRange(a.EvilRecords);
            s2c.Serialize(r.Out);
        }

        // eDunKillDevilRankList_REQ: the rank of a level section (RankingList's row by its place,
        // 1 the first) of today (type 0) or yesterday (1): the accounts of those levels with a
        // fight that day, by their best hurt (then the shorter time).
        [Handles(EEventID.eDunKillDevilRankList_REQ)]
        static void DunEvilRankList(Request r)
        {
            var c2s = new DunEvilRankList_Req();
            c2s.Deserialize(r.In);
            if (r.Account == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var rows = ConfigMgr.getInstance().getList<RankingList_config>();
            if (c2s.LvSection < 1 || c2s.LvSection > rows.Count) { r.Error = JError.eFRET_STATE_ERROR; return; }
            var section = (RankingList_config)rows[c2s.LvSection - 1];
            int day = Today - (c2s.type == 1 ? 1 : 0);
            var s2c = new DunEvilRankList_Ack();
            var ranked = new List<(Account a, int[] best)>();
            foreach (Account o in r.Accounts.All)
                if (o.Level >= section.StartLevel && o.Level <= section.EndLevel && o.EvilBest.TryGetValue(day, out int[] b)) ranked.Add((o, b));
            ranked.Sort((x, y) => x.best[0] != y.best[0] ? y.best[0].CompareTo(x.best[0]) : x.best[1].CompareTo(y.best[1]));
            for (int i = 0; i < ranked.Count; i++)
            {
                Account o = ranked[i].a;
                JAccountInfo info = o.Info();
                Unit lead = null;
                foreach (Unit u in o.Units.Values) if (u.Id == info.m_sUnitID) lead = u;
                s2c.RabkList.Add(new EvilRankInfo { AccountId = o.UID, CharName = o.Nick, TotalDamage = ranked[i].best[0], TotalTime = (short)ranked[i].best[1], order = (short)(i + 1), AccountLv = o.Level, UnitId = info.m_sUnitID, UnitGrade = lead != null ? lead.Grade : 0 });
            }
            s2c.Serialize(r.Out);
        }

        // The goddess's dungeon of a difficulty: the Dungeon row of type 11 with that OrderInChapter.
        static Dungeon_config GoddessDun(int hard)
        {
            foreach (Dungeon_config d in ConfigMgr.getInstance().getList<Dungeon_config>())
                if (d.DunType == (int)JDict.EDunType.eDupMonster && d.OrderInChapter == hard) return d;
            return null;
        }

        static int GoddessLeft(Account a)
        {
            if (a.GoddessDay != Today) { a.GoddessDay = Today; a.GoddessFought = 0; }
            return StaticVar.Count_Goddess - a.GoddessFought;
        }

        static bool GoddessOpen(DateTime now) => now >= now.Date.AddHours(StaticVar.StartTime_Goddess) && now < now.Date.AddHours(StaticVar.FinishTime_Goddess);

        // eGuardianGoddessInfo_C2S: the day's fights left, the difficulty and its dungeon (PageTeamDungeon's goddess tab).
        [Handles(EEventID.eGuardianGoddessInfo_C2S)]
        static void GuardianGoddessInfo(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = GoddessDun(a.GoddessHard);
            new LJGuardianGoddessInfo { RemainNum = Math.Max(0, GoddessLeft(a)), HardLevel = a.GoddessHard, DunId = dun != null ? dun.DunID : 0 }.Serialize(r.Out);
        }

        // eDunGoddessStart_REQ: the party's unit ids; the account's difficulty is fought, while open
        // (eFRET_ACTIVE_NOT_TURN_ON_TIME), from ReqLevel_Goddess (eFRET_LIMIT_LV), with a fight left
        // of the day (eFRET_GODDESS_TIMES_NOT_ENOUGH); the row's stamina is taken.
        [Handles(EEventID.eDunGoddessStart_REQ)]
        static void DunGoddessStart(Request r)
        {
            var c2s = new LJGuardianGoddessStart_Req();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = GoddessDun(a.GoddessHard);
            if (dun == null) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (!GoddessOpen(DateTime.Now)) { r.Error = JError.eFRET_ACTIVE_NOT_TURN_ON_TIME; return; }
            if (a.Level < StaticVar.ReqLevel_Goddess) { r.Error = JError.eFRET_LIMIT_LV; return; }
            if (GoddessLeft(a) <= 0) { r.Error = JError.eFRET_GODDESS_TIMES_NOT_ENOUGH; return; }
            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level, FightPoint = a.StrongestForce };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (!a.Pay(EMoneyType.eGogi, dun.Gogi)) { r.Error = JError.eFRET_GOGI_NOT_ENOUGH; return; }
            a.GoddessFought++;
            a.GoddessFighting = dun.DunID;
            new LJGuardianGoddessStart_Ack { Units = team, RemainNum = GoddessLeft(a), DunId = dun.DunID }.Serialize(r.Out);
        }

        // eDunGoddessFinish_REQ: the started fight's points. Each of the ActivityDupReward row's
        // thresholds the points reach gives its ClearReward drop list (once: the fight is reported
        // once); the last threshold passes the difficulty (IsHardUp when a next one exists and was
        // not open yet); maxProcess is the best points.
        [Handles(EEventID.eDunGoddessFinish_REQ)]
        static void DunGoddessFinish(Request r)
        {
            var c2s = new LJGuardianGoddessFinish_Req();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.GoddessFighting == 0 || a.GoddessFighting != c2s.DunId) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.GoddessFighting = 0;
            var dun = DunRow(c2s.DunId);
            var row = ConfigMgr.getInstance().getByEntry<ActivityDupReward_config>(c2s.DunId) as ActivityDupReward_config;
            var s2c = new LJGuardianGoddessFinish_Ack();
            if (row != null)
            {
                float[] points = { row.ClearLabyrinthPoint1, row.ClearLabyrinthPoint2, row.ClearLabyrinthPoint3, row.ClearLabyrinthPoint4 };
                int[] rewards = { row.ClearReward1, row.ClearReward2, row.ClearReward3, row.ClearReward4 };
                for (int i = 0; i < points.Length && c2s.Points >= points[i]; i++)
                {
                    var drop = new JDropInfo();
                    var money = new List<JMoneyInfo>();
                    GiveDropList(a, rewards[i], drop, money);
                    s2c.DropInfo.Add(drop);
                    s2c.MoneyInfo.Add(money);
                }
                s2c.IsPass = c2s.Points >= points[points.Length - 1];
            }
            if (s2c.IsPass && a.GoddessPassed < a.GoddessHard)
            {
                a.GoddessPassed = a.GoddessHard;
                s2c.IsHardUp = GoddessDun(a.GoddessHard + 1) != null;
            }
            a.GoddessBest = Math.Max(a.GoddessBest, c2s.Points);
            s2c.maxProcess = a.GoddessBest;
            Server.Log($"GameServer: goddess {c2s.DunId} points {c2s.Points} by \"{a.Nick}\", {s2c.DropInfo.Count} rewards" + (s2c.IsPass ? ", passed" : ""));
            s2c.Serialize(r.Out);
        }

        /// <summary>Gives a drop list's pools (list -> scheme -> group -> pool): money to money, the rest to drop.</summary>
        internal static void GiveDropList(Account a, int dropList, JDropInfo drop, List<JMoneyInfo> money)
        {
            foreach (drop_pool_config pool in DropPools(dropList))
                foreach (int id in StrParser.ParseDecIntList(pool.drop_item_entry))
                {
                    // the pool's type is the client's ERandomBoxRewardType: 9 exp, 10 gold, else the EMoneyType of that number
                    var kind = pool.drop_type == (int)JDict.ERandomBoxRewardType.eGold ? EMoneyType.eGold
                        : pool.drop_type == (int)JDict.ERandomBoxRewardType.eExp ? EMoneyType.eExp : (EMoneyType)pool.drop_type;
                    if (kind == EMoneyType.eExp || kind == EMoneyType.eGold || kind > EMoneyType.eMinMoney)
                    {
                        if (kind == EMoneyType.eExp) a.GiveExp(pool.drop_item_param); else a.GiveMoney(kind, pool.drop_item_param);
                        money.Add(MoneyInfo(a, kind, pool.drop_item_param));
                    }
                    else
                    {
                        a.Give(kind, id, pool.drop_item_param);
                        if (kind != EMoneyType.eUnit) drop.Commons.Add(a.ItemDetail(pool.drop_type, id, pool.drop_item_param));
                    }
                }
        }

        // eDunGoddessUpHard_REQ: the next difficulty, once the current one is passed and a next one
        // exists (eFRET_GODDESS_HARD_NOT_UP).
        [Handles(EEventID.eDunGoddessUpHard_REQ)]
        static void DunGoddessUpHard(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.GoddessPassed < a.GoddessHard || GoddessDun(a.GoddessHard + 1) == null) { r.Error = JError.eFRET_GODDESS_HARD_NOT_UP; return; }
            a.GoddessHard++;
        }
    }

    #region Team dungeons
    public partial class Account
    {
        /// <summary>The knight trial's highest order cleared (0: none); the day (Handlers.Today) KnightFought counts.</summary>
        public int KnightOrder, KnightDay, KnightFought;
        /// <summary>The master challenge's difficulties cleared; the day TyrantFought counts.</summary>
        public List<int> TyrantCleared = new List<int>();
        public int TyrantDay, TyrantFought;
        /// <summary>The team dungeon whose room battle was started and not finished yet (0: none).</summary>
        public int TeamFighting;
    }

    /// <summary>
    /// The rules of the two team dungeons PageTeamDungeon's team tabs fight through the boss match
    /// server (the boss adventure server stand-in calls them): the knight trial (EDunType 17: the
    /// KnightDungeon rows in Order, the troop fights the order after its leader's highest; static_var's
    /// KnightDunPlayMaxCount fights a day, 0 in the shipped row: no limit) and the master challenge
    /// (EDunType 18: the TyrantDungeon row of the difficulty, from its Level; the TyrantGroup row's Times
    /// fights a day). A row's KnightID / TyrantID is its Dungeon row. A won fight gives each member the
    /// row's GainID drop list the first time it clears the row, its FriendGainID after.
    /// </summary>
    public static class TeamDungeons
    {
        static int Today => (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
        static List<T> Rows<T>() where T : ConfigExtensible => ConfigMgr.getInstance().getList<T>().Cast<T>().ToList();

        static KnightDungeon_config Knight(Func<KnightDungeon_config, bool> which) => Rows<KnightDungeon_config>().Find(x => which(x));
        static TyrantDungeon_config Tyrant(Func<TyrantDungeon_config, bool> which) => Rows<TyrantDungeon_config>().Find(x => which(x));
        static TyrantGroup_config TyrantGroup => Rows<TyrantGroup_config>().Find(x => true);

        static void Day(Account a)
        {
            if (a.KnightDay != Today) { a.KnightDay = Today; a.KnightFought = 0; }
            if (a.TyrantDay != Today) { a.TyrantDay = Today; a.TyrantFought = 0; }
        }

        /// <summary>eBoss_KinghtInfo_C2S's answer: the day's fights, the highest order cleared, the last order.</summary>
        public static KinghtInfo_S2C KnightInfo(Account a)
        {
            Day(a);
            return new KinghtInfo_S2C { attacktimes = a.KnightFought, pOrder = a.KnightOrder, sOrder = Rows<KnightDungeon_config>().ConvertAll(x => x.Order).DefaultIfEmpty(0).Max() };
        }

        /// <summary>eBoss_TyrantInfo_C2S's answer: the group, the day's fights, each difficulty cleared.</summary>
        public static TyrantInfo_S2C TyrantInfo(Account a)
        {
            Day(a);
            var s2c = new TyrantInfo_S2C { TyrantGroupId = TyrantGroup != null ? TyrantGroup.TyrantGroupID : 0, attacktimes = a.TyrantFought, statelist = new List<bool>() };
            foreach (var row in Rows<TyrantDungeon_config>().OrderBy(x => x.Difficulty))
                s2c.statelist.Add(a.TyrantCleared.Contains(row.Difficulty));
            return s2c;
        }

        /// <summary>A troop's start (the leader first): the Dungeon id fought, or 0 with the refusal. Each member's fight is counted.</summary>
        public static int Start(JDict.EDunType type, int difficulty, List<Account> members, out JError error)
        {
            error = JError.eFRET_OK;
            int dun = 0, level = 0, perDay = 0;
            members.ForEach(Day);
            if (type == JDict.EDunType.eKinght)
            {
                var row = Knight(x => x.Order == members[0].KnightOrder + 1);
                if (row != null) dun = row.KnightID;
                perDay = Handlers.StaticVarRow.KnightDunPlayMaxCount;
            }
            else if (type == JDict.EDunType.eKingChallenge)
            {
                var row = Tyrant(x => x.Difficulty == difficulty);
                if (row != null) { dun = row.TyrantID; level = row.Level; }
                perDay = TyrantGroup != null ? TyrantGroup.Times : 0;
            }
            if (dun == 0 || ConfigMgr.getInstance().getByEntry<Dungeon_config>(dun) == null) { error = JError.eFRET_ROOM_DUN_NOT_FIND; return 0; }
            if (members.Exists(a => a.Level < level)) { error = JError.eFRET_LIMIT_LV; return 0; }
            if (perDay > 0 && members.Exists(a => (type == JDict.EDunType.eKinght ? a.KnightFought : a.TyrantFought) >= perDay)) { error = JError.eFRET_PLAY_NOTENABLE; return 0; }
            foreach (Account a in members)
            {
                if (type == JDict.EDunType.eKinght) a.KnightFought++; else a.TyrantFought++;
                a.TeamFighting = dun;
            }
            return dun;
        }

        /// <summary>A member's end of the started fight (false, nothing given: not started, or reported
        /// already); a win gives the row's rewards into drop and money.</summary>
        public static bool Finish(Account a, int dun, bool win, JDropInfo drop, List<JMoneyInfo> money)
        {
            if (a.TeamFighting == 0 || a.TeamFighting != dun) return false;
            a.TeamFighting = 0;
            if (!win) return true;
            var knight = Knight(x => x.KnightID == dun);
            var tyrant = Tyrant(x => x.TyrantID == dun);
            bool first = knight != null ? a.KnightOrder < knight.Order : tyrant != null && !a.TyrantCleared.Contains(tyrant.Difficulty);
            if (knight != null && first) a.KnightOrder = knight.Order;
            if (tyrant != null && first) a.TyrantCleared.Add(tyrant.Difficulty);
            int gain = knight != null ? (first ? knight.GainID : knight.FriendGainID) : tyrant != null ? (first ? tyrant.GainID : tyrant.FriendGainID) : 0;
            Handlers.GiveDropList(a, gain, drop, money);
            return true;
        }
    }

    static partial class Handlers
    {
        internal static static_var_config StaticVarRow => StaticVar;

        // eBoss_KinghtInfo_C2S / eBoss_TyrantInfo_C2S: PageTeamDungeon's knight trial and master challenge tabs.
        [Handles(EEventID.eBoss_KinghtInfo_C2S)]
        static void KinghtInfo(Request r)
        {
            if (r.Account == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TeamDungeons.KnightInfo(r.Account).Serialize(r.Out);
        }

        [Handles(EEventID.eBoss_TyrantInfo_C2S)]
        static void TyrantInfo(Request r)
        {
            if (r.Account == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            TeamDungeons.TyrantInfo(r.Account).Serialize(r.Out);
        }
    }
    #endregion
}
