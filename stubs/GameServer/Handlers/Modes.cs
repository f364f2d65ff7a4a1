// Stand-in for the game server's mode requests (issue 17's jobs 3 and 4 without the boss server):
// the tower (TowerDun floors: the day's challenges and sweeps of static_var, a floor opens once the
// one before is cleared, its first-clear reward given once, its reward on each win and sweep, the
// battle fought on the client's LocalGate and its result reported back).
using System;
using System.Collections.Generic;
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
    }
}
