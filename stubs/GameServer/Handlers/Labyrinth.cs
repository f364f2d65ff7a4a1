// Stand-in for the game server's labyrinth requests as the client's labyrinth page sends them
// (PageLabyrinthOfNew, PageHardTypeSelect): the labyrinths' state of the account (each type's
// difficulties fought, their best stars), a difficulty's battle started (the stamina of its
// Dungeon row, DunType 3, ChapterID the type, OrderInChapter the difficulty) and finished (on a win
// the Labyrinth row's Rewards and ClearLabyrinthPoint, the dungeon's account exp; the best stars
// kept). A difficulty opens as the client's GetCanFigtMaxDiff opens it: the next one once the
// highest fought has three stars.
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    /// <summary>A labyrinth type's record: the best stars and best time of each difficulty fought, the last one.</summary>
    public class LabyRecord
    {
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public Dictionary<int, int> Times = new Dictionary<int, int>();
        public int LastDiff, LastStar, LastTime;
        public int Fighting;    // the difficulty whose battle was started and not finished (0: none)
    }

    public partial class Account
    {
        /// <summary>The labyrinths fought, by labyrinth type (Labyrinth_config LbyType).</summary>
        public Dictionary<int, LabyRecord> Labyrinths = new Dictionary<int, LabyRecord>();
    }

    static partial class Handlers
    {
        static List<Labyrinth_config> LabyRows(int type) =>
            ConfigMgr.getInstance().getList<Labyrinth_config>().Cast<Labyrinth_config>().Where(l => l.LbyType == type).ToList();

        static LabyRecord Laby(Account a, int type) => a.Labyrinths.TryGetValue(type, out LabyRecord l) ? l : a.Labyrinths[type] = new LabyRecord();

        // the highest difficulty reached (1 before any win) and its best stars, as LabyrinthData's maxDiff and maxStar
        static int MaxDiff(LabyRecord l) => Math.Max(1, l.Stars.Where(s => s.Value > 0).Select(s => s.Key).DefaultIfEmpty(0).Max());
        static int MaxStar(LabyRecord l) => l.Stars.TryGetValue(MaxDiff(l), out int s) ? s : 0;

        // the difficulties the account may fight: the client's GetCanFigtMaxDiff
        static int CanFightDiff(LabyRecord l, int type)
        {
            int top = LabyRows(type).Select(r => r.LbyDiff).DefaultIfEmpty(0).Max();
            return top == MaxDiff(l) || MaxStar(l) < 3 ? MaxDiff(l) : MaxDiff(l) + 1;
        }

        static LabyrinthData LabyData(Account a, int type)
        {
            LabyRecord l = Laby(a, type);
            var d = new LabyrinthData
            {
                CurSelFightType = type, CurSelFightDiff = Math.Max(1, l.LastDiff), LastFightDiff = l.LastDiff,
                HadPass = LabyRows(type).All(r => l.Stars.TryGetValue(r.LbyDiff, out int s) && s > 0),
                IsHadSelectedAndFight = l.LastDiff > 0, star = l.LastStar, LastFightTime = l.LastTime,
                StarMaxList = new List<int>(), FightTimeMinList = new List<int>(),
                maxDiff = MaxDiff(l), maxStar = MaxStar(l),
            };
            for (int diff = 1; diff <= 7; diff++)
            {
                d.StarMaxList.Add(l.Stars.TryGetValue(diff, out int s) ? s : 0);
                d.FightTimeMinList.Add(l.Times.TryGetValue(diff, out int t) ? t : 0);
            }
            return d;
        }

        static Dungeon_config LabyDungeon(int type, int diff) =>
            ConfigMgr.getInstance().getList<Dungeon_config>().Cast<Dungeon_config>().FirstOrDefault(d => d.DunType == (int)JDict.EDunType.eDunLabyrinth && d.ChapterID == type && d.OrderInChapter == diff);

        // LJLabyrinthGetInfo_C2S: each labyrinth type's state (GetLabyrinthData_SC2).
        [Handles(EEventID.LJLabyrinthGetInfo_C2S)]
        static void LabyrinthGetInfo(Request r)
        {
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            var types = ConfigMgr.getInstance().getList<Labyrinth_config>().Cast<Labyrinth_config>().Select(l => l.LbyType).Distinct().OrderBy(t => t);
            new GetLabyrinthData_SC2 { LabyrinthList = types.Select(t => LabyData(a, t)).ToList() }.Serialize(r.Out);
        }

        // LJLabyrinthStartBattle_C2S: the type, the difficulty, the team's unit ids. Refused when the
        // difficulty is not open (its row's ReqLevel: eFRET_LIMIT_LV; above the one the record opens:
        // eFRET_DUN_PER_NOT_PASS) or the stamina is short.
        [Handles(EEventID.LJLabyrinthStartBattle_C2S)]
        static void LabyrinthStartBattle(Request r)
        {
            var c2s = new StartBattleAboutLabyrinth_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            Labyrinth_config row = LabyRows(c2s.LabyType).FirstOrDefault(l => l.LbyDiff == c2s.LabyDiff);
            Dungeon_config dun = LabyDungeon(c2s.LabyType, c2s.LabyDiff);
            if (row == null || dun == null) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (a.Level < row.ReqLevel) { r.Error = JError.eFRET_LIMIT_LV; return; }
            LabyRecord l = Laby(a, c2s.LabyType);
            if (c2s.LabyDiff > CanFightDiff(l, c2s.LabyType)) { r.Error = JError.eFRET_DUN_PER_NOT_PASS; return; }
            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id)) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (!a.Pay(EMoneyType.eGogi, dun.Gogi)) { r.Error = JError.eFRET_GOGI_NOT_ENOUGH; return; }
            team.FightPoint = a.StrongestForce;
            l.Fighting = c2s.LabyDiff;
            l.LastDiff = c2s.LabyDiff;
            new StartBattleAboutLabyrinth_SC2 { Units = team, HeroList = team.Units.Select(u => u.m_nUnitUID).ToList(), data = LabyData(a, c2s.LabyType), iGogi = a.Gogi }.Serialize(r.Out);
        }

        // LJLabyrinthFinishBattle_C2S: the type, the difficulty, win, the stars and the time the
        // battle gave. Only the started battle finishes (eFRET_DUN_NO_FIGHTING).
        [Handles(EEventID.LJLabyrinthFinishBattle_C2S)]
        static void LabyrinthFinishBattle(Request r)
        {
            var c2s = new FinishBattleAboutLabyrinth_C2S();
            c2s.Deserialize(r.In);
            Account a = r.Account;
            if (a == null) { r.Error = JError.eFRET_WRONG_AUTH_CODE; return; }
            LabyRecord l = Laby(a, c2s.LabyType);
            if (l.Fighting == 0 || l.Fighting != c2s.LabyDiff) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            l.Fighting = 0;
            Labyrinth_config row = LabyRows(c2s.LabyType).First(x => x.LbyDiff == c2s.LabyDiff);
            Dungeon_config dun = LabyDungeon(c2s.LabyType, c2s.LabyDiff);
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            int addExp = 0;
            l.LastStar = c2s.Win ? Math.Min(3, c2s.star) : 0;
            l.LastTime = c2s.LastFightTime;
            if (c2s.Win)
            {
                GiveRewards(a, row.Rewards, drop, money);
                GiveReward(a, (int)EMoneyType.eLabyrinthPoint, 0, row.ClearLabyrinthPoint, drop, money);
                addExp = dun.GroupExp;
                a.GiveExp(addExp);
                if (!l.Stars.TryGetValue(c2s.LabyDiff, out int best) || best < l.LastStar) l.Stars[c2s.LabyDiff] = l.LastStar;
                if (!l.Times.TryGetValue(c2s.LabyDiff, out int t) || t == 0 || t > c2s.LastFightTime) l.Times[c2s.LabyDiff] = c2s.LastFightTime;
                Server.Log($"GameServer: labyrinth {c2s.LabyType} difficulty {c2s.LabyDiff} cleared by \"{a.Nick}\" with {l.LastStar} stars");
            }
            new FinishBattleAboutLabyrinth_SC2
            {
                Win = c2s.Win, curWinLabyType = c2s.LabyType, curWinLabyDiff = c2s.LabyDiff, DropInfo = drop, resultMoneyInfo = money,
                data = LabyData(a, c2s.LabyType),
                jAccountExpGogiInfo = new JAccountExpGogiInfo { m_nAccountExp = a.Exp - addExp, m_sGogi = a.Gogi, AccountAddExp = addExp },
            }.Serialize(r.Out);
        }
    }
}
