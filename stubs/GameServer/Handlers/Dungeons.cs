// Stand-in for the game server's dungeon requests: the adventure dungeon's start (the dungeon's
// stamina taken, the fight team the request names sent back) and finish (on a win the dungeon
// row's gold and exp for the account and its units, the best stars kept). The tutorial battle
// (dungeon 8001, DunType 9) sends neither: its end enters the gate on the client
// (World.ReportFinish_, EDunType.eTutorial).
using System;
using System.Collections.Generic;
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
    }

    static partial class Handlers
    {
        // DunAdvStart_REQ: LJDunFightPrepare_C2S (the team's unit ids, the dungeon, a helper).
        // Reply: LJDunFightPrepare_S2C, as OnDunAdvStart_ACK reads it.
        [Handles(EEventID.eDunAdvStart_REQ)]
        static void DunAdvStart(Request r)
        {
            var c2s = new LJDunFightPrepare_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(c2s.DunId) as Dungeon_config;
            if (dun == null || dun.DunType != (int)JDict.EDunType.eDunNomal) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            // a dungeon another one leads to (NextDunID) opens once that one is cleared
            foreach (Dungeon_config before in ConfigMgr.getInstance().getList<Dungeon_config>())
                if (before.NextDunID == dun.DunID && before.DunType == dun.DunType && !a.DunStars.ContainsKey(before.DunID)) { r.Error = JError.eFRET_DUN_PER_NOT_PASS; return; }

            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (!a.Pay(EMoneyType.eGogi, dun.Gogi)) { r.Error = JError.eFRET_GOGI_NOT_ENOUGH; return; }
            team.FightPoint = a.StrongestForce;     // the fight power the account last showed (GetStrongestForce)
            a.DunFighting = dun.DunID;
            var s2c = new LJDunFightPrepare_S2C { DunId = dun.DunID, Gogi = (short)dun.Gogi, CurGogi = a.Gogi, Gold = dun.Gold, Units = team };
            s2c.Serialize(r.Out);
        }

        // DunAdvFinish_REQ: LJDunFightFinished_C2S (the team's unit UIDs, the dungeon, win, stars).
        // Reply, in OnDunAdvFinish_ACK's order: win, the drop, the account's gold, its exp and
        // stamina, whether its level rose, each unit's exp, the dungeon, its stars, the black
        // market's remaining seconds, the sweep item total, the sweep cubic.
        [Handles(EEventID.eDunAdvFinish_REQ)]
        static void DunAdvFinish(Request r)
        {
            var c2s = new LJDunFightFinished_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            if (a.DunFighting == 0 || a.DunFighting != c2s.DunID) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.DunFighting = 0;
            var dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(c2s.DunID) as Dungeon_config;

            int levelBefore = a.Level, addExp = 0;
            byte star = 0;
            var unitExp = new Dictionary<long, int>();
            if (c2s.Success)
            {
                a.GiveMoney(EMoneyType.eGold, dun.Gold);
                addExp = dun.GroupExp;
                a.GiveExp(addExp);
                foreach (long uid in c2s.UnitIds)
                    if (a.Units.TryGetValue(uid, out Unit u))
                    {
                        u.Exp += dun.UnitExp;
                        unitExp[uid] = u.Exp;
                    }
                star = Math.Min(c2s.Star, (byte)3);
                if (!a.DunStars.TryGetValue(dun.DunID, out byte best) || best < star) a.DunStars[dun.DunID] = star;
            }
            var expGogi = new JAccountExpGogiInfo { m_nAccountExp = a.Exp, m_sGogi = a.Gogi, AccountAddExp = addExp };
            r.Out.Put(c2s.Success).Put(new JDropInfo()).Put(a.Gold).Put(expGogi).Put(a.Level > levelBefore).Put(unitExp)
                .Put((short)dun.DunID).Put(star).Put(0).Put(0).Put(0);
        }
    }
}
