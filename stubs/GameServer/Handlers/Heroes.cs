// Stand-in for the game server's hero, summon and quest services: the hero actions of the hero page
// (exp items, skill levels, promotion, soul exchange, the leader and the fight team), the summon
// altar (the Dimension rows, the free pull timer, the pull record all accounts see) and the quests
// (Quest rows and the account's progress, guide/talk steps, rewards once). Each answer is computed
// from the request, the account and the config rows; a request the account can't meet gets the
// error the client shows.
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JEvtSys;

namespace GameServer
{
    /// <summary>A quest's progress: steps done and steps rewarded (LJQuestInfo on the wire).</summary>
    public class QuestProgress
    {
        public int Step;
        public int RewardStep;
    }

    /// <summary>One summon pull, as the altar's record shows it.</summary>
    public class PullRecord
    {
        public short UnitId;
        public int Grade;
        public DateTime Time;
    }

    public partial class Account
    {
        /// <summary>Unit pieces by unit id.</summary>
        public Dictionary<short, int> Pieces = new Dictionary<short, int>();
        public short LeaderUnit = -1;
        public Dictionary<int, QuestProgress> Quests = new Dictionary<int, QuestProgress>();
        public List<PullRecord> Pulls = new List<PullRecord>();
        public DateTime FreeCubicPullAt;
        public bool CubicTenDone;
        /// <summary>The talks the account has played (the client's three history words) and its story choice.</summary>
        public long[] StoryHistory = new long[3];
        public string StoryChoose = "";
        /// <summary>The rank titles the account holds (none are given here) and the one it shows.</summary>
        public string RankTitles = "";
        public int RankTitleUsed;
        /// <summary>The adventure grade (AdventureGrade rows).</summary>
        public int Grade = 1;

        /// <summary>The unit pieces as the login's bag tells them (Type eUnitPiece, the unit id as the stack's UID).</summary>
        public List<BagItemDetail> PieceDetails()
            => Pieces.Select(p => new BagItemDetail { Type = (int)EMoneyType.eUnitPiece, ConfigId = p.Key, Id = p.Key, Num = p.Value, ChangeNum = p.Value }).ToList();
    }

    static partial class Handlers
    {
        static readonly Random s_Random = new Random();

        static Unit UnitById(Account a, int unitId) => a.Units.Values.FirstOrDefault(u => u.Id == unitId);

        static int PieceCount(Account a, short unitId) => a.Pieces.TryGetValue(unitId, out int n) ? n : 0;

        static int HeroSoulId()
        {
            var vars = ConfigMgr.getInstance().getList<static_var_config>();
            return vars.Count > 0 ? ((static_var_config)vars[0]).HeroSoulId : -1;
        }

        // a unit's pieces as the bag shows them (Type 2, the stack's UID is the unit id)
        static BagItemDetail PieceItem(Account a, short unitId, int change)
            => new BagItemDetail { Type = (int)EMoneyType.eUnitPiece, ConfigId = unitId, Id = unitId, Num = PieceCount(a, unitId), ChangeNum = change };

        static JMoneyInfo MoneyInfo(Account a, EMoneyType kind, long got = 0)
            => new JMoneyInfo { m_byRewardType = (byte)kind, m_nRewardValue = (int)a.Get(kind), m_nGetValue = (int)got };

        /// <summary>A reward "type|id|count" (type: EMoneyType) given to the account and told in the drop/money lists.</summary>
        static void GiveReward(Account a, EMoneyType kind, int id, int count, JDropInfo drop, List<JMoneyInfo> money, List<PullRecord> pulled = null)
        {
            if (kind == EMoneyType.eUnit)
            {
                var cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(id);
                if (cfg == null) return;
                // a unit the account already has comes as hero souls: what its create grade's row returns for it
                if (UnitById(a, id) != null)
                {
                    var grade = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(cfg.CreateGrade);
                    int souls = grade == null ? 0 : grade.CreateUnitRetunCnt, soul = HeroSoulId();
                    a.GiveItem(soul, souls);
                    drop.Commons.Add(new BagItemDetail { Type = (int)EMoneyType.eConsumeItem, ConfigId = soul, Id = soul, Num = (int)a.Count(soul), ChangeNum = souls, SourceID = id });
                    return;
                }
                Unit u = a.GiveUnit((short)id);
                drop.UnitInfos.Add(u.Info());
                pulled?.Add(new PullRecord { UnitId = u.Id, Grade = u.Grade, Time = DateTime.Now });
            }
            else if (kind == EMoneyType.eUnitPiece)
            {
                a.Pieces[(short)id] = PieceCount(a, (short)id) + count;
                drop.Commons.Add(PieceItem(a, (short)id, count));
            }
            else if (kind > EMoneyType.eMinMoney)
            {
                a.GiveMoney(kind, count);
                money.Add(MoneyInfo(a, kind, count));
            }
            else
            {
                a.GiveItem(id, count);
                drop.Commons.Add(a.ItemDetail((int)kind, id, count));
            }
        }

        // ---- heroes ----

        // exp items on a hero: each gives its row's Value; the hero's exp stops at the account level's cap
        [Handles(EEventID.eUnitExpPotion_REQ)]
        static void UnitExpPotion(Request r)
        {
            long uid = 0; short itemId = 0; int count = 0;
            r.In.Get(ref uid).Get(ref itemId).Get(ref count);
            Account a = r.Account;
            var item = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemId);
            if (!a.Units.TryGetValue(uid, out Unit u)) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            if (item == null || count <= 0 || !a.TakeItem(itemId, count)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            int max = ConfigMgrHelper.GetUnitMaxExp(a.Level);
            if (max < 0) max = ConfigMgrHelper.GetUnitMaxExp(a.Level - 1);
            u.Exp = Math.Min(u.Exp + item.Value * count, Math.Max(max, u.Exp));
            r.Out.Put(new Dictionary<long, int> { { u.UID, u.Exp } }).Put((Structure)a.ItemDetail((int)EMoneyType.eConsumeItem, itemId, -count));
        }

        // a skill one level up: the level's gold for the skill's slot; never above the hero's level
        [Handles(EEventID.eSkill_LevelUp_REQ)]
        static void SkillLevelUp(Request r)
        {
            long uid = 0; short skillId = 0; byte type = 0;
            r.In.Get(ref uid).Get(ref skillId).Get(ref type);
            Account a = r.Account;
            if (!a.Units.TryGetValue(uid, out Unit u)) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            List<int> skills = ConfigMgrHelper.GetUnitSKill(ConfigMgr.getInstance().getByEntry<Unit_config>(u.Id)) ?? new List<int>();
            int slot = skills.IndexOf(skillId);
            if (slot < 0) { r.Error = JError.eFRET_InvalidArgument; return; }
            while (u.SkillLv.Count <= slot) u.SkillLv.Add(1);
            int gold = 0;
            if (u.SkillLv[slot] >= ConfigMgrHelper.GetUnitLv(u.Exp) || !ConfigMgrHelper.GetSkillLevelUpInfo(u.SkillLv[slot] + 1, slot, ref gold))
            { r.Error = JError.eFRET_UNIT_SKILL_LEVEL_MAX; return; }
            if (!a.Pay(EMoneyType.eGold, gold)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            u.SkillLv[slot]++;
            r.Out.Put(u.Info()).Put(new List<JMoneyInfo> { MoneyInfo(a, EMoneyType.eGold) });
        }

        [Handles(EEventID.eLeaderUnitChange_REQ)]
        static void LeaderUnitChange(Request r)
        {
            short unitId = 0;
            r.In.Get(ref unitId);
            if (UnitById(r.Account, unitId) == null) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            r.Account.LeaderUnit = unitId;
            r.Out.Put(unitId);
        }

        // a hero to a team place (1..3; -1 takes it off): the place's hero goes to the hero's old place
        [Handles(EEventID.LJHeroFightTeamSet_C2S)]
        static void FightTeamSet(Request r)
        {
            var set = new HeroFightTeamSet_C2S();
            set.Deserialize(r.In);
            Account a = r.Account;
            Unit u = UnitById(a, set.ConfigId);
            if (u == null) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            while (a.FightTeam.Count < 3) a.FightTeam.Add(-1);
            int old = a.FightTeam.IndexOf(u.UID);
            if (set.PosIndex == -1)
            {
                if (old >= 0) a.FightTeam[old] = -1;
            }
            else
            {
                int at = set.PosIndex - 1;
                if (at < 0 || at >= a.FightTeam.Count) { r.Error = JError.eFRET_InvalidArgument; return; }
                if (old >= 0) a.FightTeam[old] = a.FightTeam[at];
                a.FightTeam[at] = u.UID;
            }
            new HeroFightTeamSet_S2C { ConfigId = set.ConfigId, PosIndex = set.PosIndex, IsInterchange = set.IsInterchange }.Serialize(r.Out);
        }

        // a grade up: the next grade's row takes its pieces and gold
        [Handles(EEventID.LJHeroUpStar_C2S)]
        static void UnitPromotion(Request r)
        {
            var up = new HeroUpStar_C2S();
            up.Deserialize(r.In);
            Account a = r.Account;
            Unit u = UnitById(a, up.HeroId);
            if (u == null) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            var next = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(u.Grade + 1);
            if (next == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (PieceCount(a, u.Id) < next.ReqPieceCnt) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            if (!a.Pay(EMoneyType.eGold, next.ReqGold)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            a.Pieces[u.Id] -= next.ReqPieceCnt;
            u.Grade++;
            new HeroUpStar_S2C { HeroId = u.Id, HeroStar = u.Grade, UnitPieceInfo = PieceItem(a, u.Id, -next.ReqPieceCnt), CurrentGoldNum = a.Gold }.Serialize(r.Out);
        }

        // a grade up by the hero's Unit row: Advanced's level for the grade, Material's items and
        // Currency's gold ("type|id|num", one ','-part a grade); the last grade is Introduction's count + 1
        [Handles(EEventID.LJHeroUpGrade_C2S)]
        static void HeroUpGrade(Request r)
        {
            var up = new HeroUpGrade_C2S();
            up.Deserialize(r.In);
            Account a = r.Account;
            Unit u = UnitById(a, up.ConfigId);
            var cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(up.ConfigId);
            if (u == null || cfg == null) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            int at = u.Grade - 1;
            string[] advanced = cfg.Advanced.Split('_'), materials = cfg.Material.Split(','), gold = cfg.Currency.Split(',');
            if (at < 0 || u.Grade >= cfg.Introduction.Split('_').Length + 1 || at >= advanced.Length || at >= materials.Length || at >= gold.Length)
            { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (ConfigMgrHelper.GetUnitLv(u.Exp) < int.Parse(advanced[at].Split('|')[0])) { r.Error = JError.Error_HeroLevelNotEnough; return; }
            var costs = materials[at].Split('_').Where(m => m.Length > 0).Select(Info.GetCostData).ToList();
            if (costs.Any(c => a.Count(c.id) < c.num)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            var goldCost = Info.GetCostData(gold[at]);
            if (goldCost != null && !a.Pay(EMoneyType.eGold, goldCost.num)) { r.Error = JError.eFRET_GOLD_NOT_ENOUGH; return; }
            var drop = new JDropInfo();
            foreach (var c in costs)
            {
                a.TakeItem(c.id, c.num);
                drop.Commons.Add(a.ItemDetail((int)EMoneyType.eConsumeItem, c.id, -c.num));
            }
            u.Grade++;
            new HeroUpGrade_S2C { ConfigId = u.Id, NewGrade = (byte)u.Grade, DropInfo = drop, MoneyInfos = new List<JMoneyInfo> { MoneyInfo(a, EMoneyType.eGold) } }.Serialize(r.Out);
        }

        // hero souls into a hero's pieces: its row's SoulExchange souls a piece
        [Handles(EEventID.LJHeroSoulExchange_C2S)]
        static void SoulExchange(Request r)
        {
            var ex = new HeroSoulExchange_C2S();
            ex.Deserialize(r.In);
            Account a = r.Account;
            var cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(ex.HeroId);
            if (cfg == null || ex.Number <= 0 || cfg.SoulExchange <= 0) { r.Error = JError.eFRET_InvalidArgument; return; }
            int soul = HeroSoulId();
            if (!a.TakeItem(soul, (long)cfg.SoulExchange * ex.Number)) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            short unitId = (short)ex.HeroId;
            a.Pieces[unitId] = PieceCount(a, unitId) + ex.Number;
            var piece = new JUnitPieceInfo { m_nUnitPieceUID = unitId, m_sUnitPieceID = unitId, m_nUnitPieceCnt = PieceCount(a, unitId) };
            new HeroSoulExchange_S2C { HeroSoul = new BagItemInfo { Type = (int)EMoneyType.eConsumeItem, ConfigId = soul, Num = (int)a.Count(soul) }, HeroPieceInfo = piece }.Serialize(r.Out);
        }

        // a new hero from its pieces: the create grade's total pieces
        [Handles(EEventID.eUnitCreate_REQ)]
        static void UnitCreate(Request r)
        {
            short unitId = 0;
            r.In.Get(ref unitId);
            Account a = r.Account;
            var cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
            if (cfg == null) { r.Error = JError.eFRET_UNIT_NOT_EXIST_InConfig; return; }
            if (UnitById(a, unitId) != null) { r.Error = JError.eFRET_UNIT_EXISTS_NOT_CREATE; return; }
            int need = Info.GetUnitPieceCount_Total((byte)cfg.CreateGrade);
            if (PieceCount(a, unitId) < need) { r.Error = JError.eFRET_NOT_ENOUGH; return; }
            a.Pieces[unitId] -= need;
            var drop = new JDropInfo();
            drop.UnitInfos.Add(a.GiveUnit(unitId).Info());
            r.Out.Put(drop).Put((Structure)PieceItem(a, unitId, -need)).Put(new List<JMoneyInfo>());
        }

        // the heroes the account has not yet, each recruitable once its pieces make it
        [Handles(EEventID.LJHeroGetRecruitList_C2S)]
        static void RecruitList(Request r)
        {
            var list = new HeroGetRecruitList_S2C();
            foreach (Unit_config cfg in ConfigMgr.getInstance().getList<Unit_config>())
            {
                if (!cfg.IsShow || UnitById(r.Account, cfg.UnitID) != null) continue;
                bool enough = PieceCount(r.Account, (short)cfg.UnitID) >= Info.GetUnitPieceCount_Total((byte)cfg.CreateGrade);
                list.HeroRecruitInfos.Add(new LJHeroRecruitInfo { ConfigId = (short)cfg.UnitID, IsRecruit = enough });
            }
            list.Serialize(r.Out);
        }

        // the account's adventure grade and exp
        [Handles(EEventID.LJGetAccountGradeInfo_C2S)]
        static void AccountGradeGet(Request r)
        {
            r.ReplyId = EEventID.eAccountGradeInfoGet_ACK;
            new GetAccountGradeInfo_S2C { AccountGrade = r.Account.Grade, AccountExp = r.Account.Exp }.Serialize(r.Out);
        }

        // the next grade, once the account has its grade row's level and has cleared its dungeon
        [Handles(EEventID.LJAccountGradeLevelUp_C2S)]
        static void AccountGradeUp(Request r)
        {
            r.ReplyId = EEventID.eAccountGradeUp_ACK;
            Account a = r.Account;
            var row = ConfigMgr.getInstance().getByEntry<AdventureGrade_config>(a.Grade);
            if (row == null || ConfigMgr.getInstance().getByEntry<AdventureGrade_config>(a.Grade + 1) == null) { r.Error = JError.eFRET_STATE_ERROR; return; }
            if (a.Level < row.LvLimit || !DungeonCleared(a, row.ConditionDunID)) { r.Error = JError.eFRET_FUNCTION_LEVEL_NOT_ENOUGH; return; }
            a.Grade++;
            new AccountGradeLevelUp_S2C { AccountGrade = a.Grade, CurrentExp = a.Exp, IsLvUp = false, CurrentGogi = a.Gogi }.Serialize(r.Out);
        }

        // the rank titles the account holds and the one it shows
        [Handles(EEventID.LJAccountTitleGet_C2S)]
        static void AccountTitleGet(Request r)
        {
            new AccountTitleGet_S2C { rankTitleUsed = r.Account.RankTitleUsed, rankTitle = r.Account.RankTitles }.Serialize(r.Out);
        }

        // ---- summon ----

        static int SecondsToReset()
        {
            var vars = ConfigMgr.getInstance().getList<static_var_config>();
            TimeSpan at = vars.Count > 0 && TimeSpan.TryParse(((static_var_config)vars[0]).DayResetTime, out TimeSpan t) ? t : TimeSpan.Zero;
            DateTime reset = DateTime.Today + at;
            if (reset <= DateTime.Now) reset = reset.AddDays(1);
            return (int)(reset - DateTime.Now).TotalSeconds + 1;
        }

        // the premium altar's heroes: the first premium row's preview, until the day's reset
        [Handles(EEventID.ePremDimPullList_REQ)]
        static void PremDimPullList(Request r)
        {
            var cfg = ConfigMgr.getInstance().getByEntry<Dimension_config>((int)JDict.JDictDimensionInfo.Type.eCashPremiumOne);
            var units = new List<short>();
            if (cfg != null)
                foreach (string[] e in cfg.Preview.Split('_').Select(p => p.Split('|')))
                    if (e.Length > 1 && int.Parse(e[0]) == (int)JDict.ERandomBoxRewardType.eUnit) units.Add(short.Parse(e[1]));
            short first = units.Count > 0 ? units[0] : (short)-1;
            r.Out.Put(first).Put(units.Skip(1).ToList()).Put(false).Put(SecondsToReset());
        }

        /// <summary>Seconds until the account's free cubic pull; the interval is the StaticInfo row FreeCubicPullSec.</summary>
        static int FreeCubicLeft(Account a) => Math.Max(0, (int)Math.Ceiling((a.FreeCubicPullAt - DateTime.Now).TotalSeconds));

        // a pull: its row's cost (a single cubic pull is free when the timer is out, else a ticket or
        // the cubic; a ten pull ten tickets or the cubic), then one reward (ten for a ten pull) from the row's preview
        [Handles(EEventID.eDimensionPull_REQ)]
        static void DimensionPull(Request r)
        {
            byte idx = 0;
            r.In.Get(ref idx);
            Account a = r.Account;
            var type = (JDict.JDictDimensionInfo.Type)idx;
            var cfg = ConfigMgr.getInstance().getByEntry<Dimension_config>(idx);
            if (cfg == null || string.IsNullOrEmpty(cfg.Preview)) { r.Error = JError.eFRET_InvalidArgument; return; }
            bool ten = type == JDict.JDictDimensionInfo.Type.eCashTen || type == JDict.JDictDimensionInfo.Type.eCashPremiumTen || type == JDict.JDictDimensionInfo.Type.eGoldTen;
            int count = ten ? 10 : 1;
            var vars = ConfigMgr.getInstance().getList<static_var_config>();
            int ticket = vars.Count > 0 ? ((static_var_config)vars[0]).AltarTicketId : -1;
            bool premium = type == JDict.JDictDimensionInfo.Type.eCashPremiumOne || type == JDict.JDictDimensionInfo.Type.eCashPremiumTen;
            bool gold = type == JDict.JDictDimensionInfo.Type.eGoldOne || type == JDict.JDictDimensionInfo.Type.eGoldTen;
            EMoneyType paid = gold ? EMoneyType.eGold : EMoneyType.eCubic;
            bool byTicket = false;
            if (type == JDict.JDictDimensionInfo.Type.eCashOne && FreeCubicLeft(a) <= 0)
                a.FreeCubicPullAt = DateTime.Now.AddSeconds(ConfigMgrHelper.GetOldStaticConfig("FreeCubicPullSec"));
            else if (!premium && !gold && ticket > 0 && a.TakeItem(ticket, count)) byTicket = true;
            else if (!a.Pay(paid, cfg.Cost)) { r.Error = gold ? JError.eFRET_GOLD_NOT_ENOUGH : JError.eFRET_MONEY_NOT_ENOUGH; return; }
            if (type == JDict.JDictDimensionInfo.Type.eCashTen) a.CubicTenDone = true;

            string[] pool = cfg.Preview.Split('_');
            var drop = new JDropInfo();
            var money = new List<JMoneyInfo>();
            var pulled = new List<PullRecord>();
            for (int i = 0; i < count; i++)
            {
                string[] e = pool[s_Random.Next(pool.Length)].Split('|');
                var kind = (JDict.ERandomBoxRewardType)int.Parse(e[0]);
                int id = int.Parse(e[1]);
                EMoneyType give = kind == JDict.ERandomBoxRewardType.eUnit ? EMoneyType.eUnit
                    : kind == JDict.ERandomBoxRewardType.eUnitPiece ? EMoneyType.eUnitPiece
                    : kind == JDict.ERandomBoxRewardType.eItem ? EMoneyType.eItem : EMoneyType.eConsumeItem;
                GiveReward(a, give, id, kind == JDict.ERandomBoxRewardType.eUnit ? 1 : Math.Max(1, e.Length > 2 ? int.Parse(e[2]) : 1), drop, money, pulled);
            }
            a.Pulls.AddRange(pulled);
            var money1 = MoneyInfo(a, paid);
            if (byTicket)
            {
                // the tickets left: the bag's stack set to its count (the client's extra id/count pair)
                r.Out.Put(idx).Put(money1).Put(drop).Put((byte)0).Put(0).Put(FreeCubicLeft(a)).Put(ticket).Put((int)a.Count(ticket));
                return;
            }
            r.Out.Put(idx).Put(money1).Put(drop).Put((byte)0).Put(0).Put(FreeCubicLeft(a)).Put(0).Put(0);
        }

        // the heroes every account pulled, newest first
        [Handles(EEventID.eDimensionPullInfos_C2S)]
        static void DimensionPullInfos(Request r)
        {
            var infos = new DimensionPullInfos_S2C();
            foreach (var (nick, p) in r.Accounts.All.SelectMany(a => a.Pulls.Select(p => (a.Nick, p))).OrderByDescending(x => x.p.Time).Take(10))
                infos.Infos.Add(new DimensionPullInfo { CharName = nick, UnitId = p.UnitId, Grade = p.Grade, Time = p.Time });
            infos.Serialize(r.Out);
        }

        // ---- quests ----
        // A quest's Step is the step the account is on (1 at first); the steps below it are done, and
        // RewardStep of them are rewarded. A step is done by the guide, talk or guide battle whose id
        // is its goal value (QuestGuide), or, for a dungeon step, once the account has cleared the dungeon.

        static List<Quest_config> QuestRows(int questId)
            => ConfigMgr.getInstance().getList<Quest_config>().Cast<Quest_config>().Where(q => q.QuestID == questId).OrderBy(q => q.QuestStep).ToList();

        static QuestProgress Progress(Account a, int questId)
        {
            if (!a.Quests.TryGetValue(questId, out QuestProgress p)) a.Quests[questId] = p = new QuestProgress { Step = 1 };
            return p;
        }

        /// <summary>A dungeon the account has cleared (the dungeon group's best stars).</summary>
        static bool DungeonCleared(Account a, int dungeon) => a.DunStars.ContainsKey(dungeon);

        // steps done by what the account holds; each newly done step rides on the reply's quest-done map
        static void QuestsFromState(Request r)
        {
            foreach (var rows in ConfigMgr.getInstance().getList<Quest_config>().Cast<Quest_config>().GroupBy(q => q.QuestID))
            {
                QuestProgress p = Progress(r.Account, rows.Key);
                Quest_config step;
                while ((step = rows.FirstOrDefault(q => q.QuestStep == p.Step)) != null
                    && step.QuestType == (int)EQuestProgType.eQuest_Dun_Clear && DungeonCleared(r.Account, step.Condition))
                    r.QuestDone[(short)rows.Key] = (byte)p.Step++;
            }
        }

        // every quest of the rows with the account's progress
        [Handles(EEventID.LJQuestGetInfo_C2S)]
        static void QuestList(Request r)
        {
            QuestsFromState(r);
            var list = new QuestGetInfo_S2C();
            foreach (int id in ConfigMgr.getInstance().getList<Quest_config>().Cast<Quest_config>().Select(q => q.QuestID).Distinct())
            {
                QuestProgress p = Progress(r.Account, id);
                list.TaskInfos.Add(new LJQuestInfo { QuestId = id, Step = p.Step, CurValue = p.Step - 1, RewardStep = p.RewardStep });
            }
            list.Serialize(r.Out);
        }

        // a guide, talk or guide battle done (its type and id): the quest whose current step waits for it has that step done
        [Handles(EEventID.LJQuestGuide_C2S)]
        static void QuestGuide(Request r)
        {
            var guide = new QuestGuide_C2S();
            guide.Deserialize(r.In);
            foreach (var rows in ConfigMgr.getInstance().getList<Quest_config>().Cast<Quest_config>().GroupBy(q => q.QuestID))
            {
                QuestProgress p = Progress(r.Account, rows.Key);
                Quest_config step = rows.FirstOrDefault(q => q.QuestStep == p.Step);
                if (step == null || step.Condition != guide.GuideId
                    || (step.QuestType != guide.GuideType && guide.GuideType != (int)EQuestProgType.EQPT_DEATH)) continue;
                r.QuestDone[(short)rows.Key] = (byte)p.Step++;
            }
            r.ReplyId = EEventID.eQuestGuideFinish_ACK;
            new QuestGuide_S2C { GuideType = guide.GuideType, GuideId = guide.GuideId }.Serialize(r.Out);
        }

        // a done step's reward, once: the step after the last rewarded one
        static void QuestAward(Request r, int questId, int step, int rewardIndex)
        {
            Account a = r.Account;
            QuestProgress p = Progress(a, questId);
            Quest_config row = QuestRows(questId).FirstOrDefault(q => q.QuestStep == step);
            if (row == null || step <= p.RewardStep) { r.Error = JError.Error_NoQuestRewardToGet; return; }
            if (step >= p.Step || step != p.RewardStep + 1) { r.Error = JError.Error_QuestNotCompleteSoCannotGetReward; return; }
            p.RewardStep = step;
            var award = new QuestGetAward_S2C { QuestId = questId, Step = step, RewardIndex = rewardIndex };
            bool two = rewardIndex == 2 && !string.IsNullOrEmpty(row.RewardsTwo);
            // RewardsOne of RewardsType 1 leads each entry with a field the client skips
            int at = !two && row.RewardsType == 1 ? 1 : 0;
            foreach (string entry in (two ? row.RewardsTwo : row.RewardsOne).Split('_'))
            {
                string[] e = entry.Split('|');
                if (e.Length < at + 3) continue;
                GiveReward(a, (EMoneyType)int.Parse(e[at]), int.Parse(e[at + 1]), int.Parse(e[at + 2]), award.DropInfo, award.MoneyInfos);
            }
            award.Serialize(r.Out);
        }

        // the played talks the client records: kept, and told back
        [Handles(EEventID.eStory_Update_REQ)]
        static void StoryUpdate(Request r)
        {
            long[] h = r.Account.StoryHistory;
            r.In.Get(ref h[0]).Get(ref h[1]).Get(ref h[2]);
            r.Out.Put(h[0]).Put(h[1]).Put(h[2]);
        }

        [Handles(EEventID.LJStoryChoose_C2S)]
        static void StoryChoose(Request r)
        {
            var choose = new StoryChoose_C2S();
            choose.Deserialize(r.In);
            r.Account.StoryChoose = choose.ChooseResult;
            r.ReplyId = EEventID.eQuestStoryChoose_S2C;
            new StoryChoose_S2C().Serialize(r.Out);
        }

        [Handles(EEventID.LJQuestGetAward_C2S)]
        static void QuestGetAward(Request r)
        {
            var get = new QuestGetAward_C2S();
            get.Deserialize(r.In);
            r.ReplyId = EEventID.eQuestReward_ACK;
            QuestAward(r, get.QuestId, get.Step, get.RewardIndex);
        }

        [Handles(EEventID.eQuestReward_REQ)]
        static void QuestReward(Request r)
        {
            short questId = 0;
            r.In.Get(ref questId);
            QuestAward(r, questId, Progress(r.Account, questId).RewardStep + 1, 1);
        }
    }
}
