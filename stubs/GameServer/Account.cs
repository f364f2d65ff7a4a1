// Stand-in for the game server's account store: one record per player (created at the first
// login from the platform id), kept as JSON (public fields) in the run folder and saved after each
// request. Each handler group adds its own state to the partial class Account in its own file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using JClass;
using JEvtSys;

namespace GameServer
{
    /// <summary>A hero the account owns (JUnitInfo on the wire).</summary>
    public class Unit
    {
        public long UID;
        public short Id;            // Unit_config entry
        public byte Grade;
        public byte UpgStep = 1;
        public int Exp;
        /// <summary>The level of each of the unit's skills (Unit_config SkillID1..10), in order.</summary>
        public List<byte> SkillLv = new List<byte>();

        /// <summary>The unit as the client reads it.</summary>
        public JUnitInfo Info()
        {
            var info = new JUnitInfo();
            info.m_nUnitUID = UID;
            info.m_sUnitID = Id;
            info.m_nUnitExp = Exp;
            info.m_byUnitGrade = Grade;
            info.m_byUpgStep = UpgStep;
            info.m_listSkillLv = new List<byte>(SkillLv);
            return info;
        }
    }

    public partial class Account
    {
        public long UID;
        public string PlatformId = "";
        public short AuthCode;
        public string Nick = "";
        public int Exp;
        /// <summary>Money by kind (EMoneyType.eGold, eCubic, eGogi = stamina, points ...).</summary>
        public Dictionary<EMoneyType, long> Money = new Dictionary<EMoneyType, long>();
        /// <summary>The heroes by unit UID.</summary>
        public Dictionary<long, Unit> Units = new Dictionary<long, Unit>();
        /// <summary>The fight team: unit UIDs, each one of Units.</summary>
        public List<long> FightTeam = new List<long>();
        /// <summary>The bag: item id (Item/ConsumeItem entry) -> count.</summary>
        public Dictionary<long, long> Bag = new Dictionary<long, long>();
        /// <summary>Skill points (JAccountInfo.m_nSkillPoint), spent on skill level-ups.</summary>
        public int SkillPoint;
        /// <summary>The last UID given out to a unit or item of this account.</summary>
        public long LastUid;
        /// <summary>The start of the stamina's running recovery period (see RecoverGogi).</summary>
        public DateTime GogiSince;

        /// <summary>The clock of the stamina's recovery (a test sets it).</summary>
        public static Func<DateTime> Clock = () => DateTime.Now;

        /// <summary>The account level, from Exp and the AccountLevel rows (the client's own rule).</summary>
        [JsonIgnore] public int Level => ConfigMgrHelper.GetAccountLv(Exp);
        [JsonIgnore] public int Gold => (int)Get(EMoneyType.eGold);
        [JsonIgnore] public int Cubic => (int)Get(EMoneyType.eCubic);
        [JsonIgnore] public short Gogi => (short)Get(EMoneyType.eGogi);

        public long NewUid() => UID * 100000 + ++LastUid;

        public long Get(EMoneyType kind)
        {
            if (kind == EMoneyType.eGogi) RecoverGogi();
            return Money.TryGetValue(kind, out long v) ? v : 0;
        }

        /// <summary>StaticInfo's MaxGogi: the stamina recovers up to it (the client's tooltip, Tooltip.cs:334).</summary>
        public static int MaxGogi => (int)ConfigMgrHelper.GetOldStaticConfig("MaxGogi");

        /// <summary>StaticInfo's GogiRecTime in seconds: a point's period (the client's loop, JAccountInfo.SetGogiRemainTime).</summary>
        static int GogiRecSeconds => (int)ConfigMgrHelper.GetOldStaticConfig("GogiRecTime") * 60;

        /// <summary>
        /// The stamina recovered up to the clock's now: a point each GogiRecTime minutes while under
        /// MaxGogi; at or over the cap (bonuses and buys go over it) no period runs, so one starts
        /// when the stamina falls under it.
        /// </summary>
        void RecoverGogi()
        {
            DateTime now = Clock();
            long have = Money.TryGetValue(EMoneyType.eGogi, out long v) ? v : 0;
            int period = GogiRecSeconds;
            if (GogiSince == default || now < GogiSince || have >= MaxGogi || period <= 0) { GogiSince = now; return; }
            long points = (long)(now - GogiSince).TotalSeconds / period;
            if (points == 0) return;
            Money[EMoneyType.eGogi] = Math.Min(MaxGogi, have + points);
            GogiSince = Money[EMoneyType.eGogi] >= MaxGogi ? now : GogiSince.AddSeconds(points * period);
        }

        /// <summary>The seconds until the stamina's next point (0 at the cap), as the login and dynamic-update replies tell them.</summary>
        public int GogiRemainSec() => Get(EMoneyType.eGogi) >= MaxGogi ? 0 : GogiRecSeconds - (int)(Clock() - GogiSince).TotalSeconds;

        /// <summary>Takes the amount of money; false (nothing taken) when the account has less.</summary>
        public bool Pay(EMoneyType kind, long amount)
        {
            if (amount < 0 || Get(kind) < amount) return false;
            Money[kind] = Get(kind) - amount;
            return true;
        }

        public void GiveMoney(EMoneyType kind, long amount)
        {
            if (kind == EMoneyType.eExp) { GiveExp((int)amount); return; }
            Money[kind] = Get(kind) + amount;
        }

        /// <summary>The exp given; each level it gains brings its AccountLevel row's BonusGogi (the client's PageLevelUp shows the stamina less those as the stamina before).</summary>
        public void GiveExp(int exp)
        {
            int before = Level;
            Exp += exp;
            for (int lv = before + 1; lv <= Level; lv++)
                if (ConfigMgr.getInstance().getByEntry<FastBuf.AccountLevel_config>(lv) is FastBuf.AccountLevel_config row)
                    GiveMoney(EMoneyType.eGogi, row.BonusGogi);
        }

        public long Count(long itemId) => Bag.TryGetValue(itemId, out long n) ? n : 0;

        public void GiveItem(long itemId, long count)
        {
            Bag[itemId] = Count(itemId) + count;
        }

        /// <summary>Takes count of the item; false (nothing taken) when the bag holds fewer.</summary>
        public bool TakeItem(long itemId, long count)
        {
            long have = Count(itemId);
            if (count < 0 || have < count) return false;
            if (have == count) Bag.Remove(itemId); else Bag[itemId] = have - count;
            return true;
        }

        /// <summary>A new hero of the Unit_config entry; its grade is the row's.</summary>
        public Unit GiveUnit(short unitId)
        {
            var cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitId) as FastBuf.Unit_config;
            var u = new Unit { UID = NewUid(), Id = unitId, Grade = cfg == null ? (byte)1 : (byte)cfg.CreateGrade };
            if (cfg != null)
                foreach (int skill in new[] { cfg.SkillID1, cfg.SkillID2, cfg.SkillID3, cfg.SkillID4, cfg.SkillID5, cfg.SkillID6, cfg.SkillID7, cfg.SkillID8, cfg.SkillID9, cfg.SkillID10 })
                    if (skill != 0) u.SkillLv.Add(1);
            Units[u.UID] = u;
            return u;
        }

        /// <summary>The units by UID as the client reads them (m_dictUnit).</summary>
        public Dictionary<long, JUnitInfo> UnitInfos()
        {
            var d = new Dictionary<long, JUnitInfo>();
            foreach (Unit u in Units.Values) d[u.UID] = u.Info();
            return d;
        }

        /// <summary>
        /// The bag as the client reads it (CommonItemDetails): one stack an item id, its kind from
        /// the config row that holds the id (ConsumeItem_config: 5, Item_config: 3), the id as its UID.
        /// </summary>
        public List<BagItemDetail> BagDetails()
        {
            var list = new List<BagItemDetail>();
            foreach (var kv in Bag)
                list.Add(ItemDetail((int)BagKind(kv.Key), kv.Key, kv.Value));
            return list;
        }

        /// <summary>A bag stack as a reply tells it: its kind, the id as its UID, its count now and the change.</summary>
        public BagItemDetail ItemDetail(int type, long itemId, long change) =>
            new BagItemDetail { Type = type, ConfigId = (int)itemId, Id = itemId, Num = (int)Count(itemId), ChangeNum = (int)change };

        public static EMoneyType BagKind(long itemId) =>
            ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>((int)itemId) != null ? EMoneyType.eConsumeItem : EMoneyType.eItem;

        /// <summary>The account as the login reply carries it (JAccountInfo).</summary>
        public JAccountInfo Info()
        {
            var info = new JAccountInfo();
            info.m_nAccountUID = UID;
            info.m_strMail = PlatformId;
            info.m_strNick = Nick;
            info.m_nExp = Exp;
            info.m_nGold = Gold;
            info.m_nCubic = Cubic;
            info.m_sGogi = Gogi;
            info.m_nGogiRemainSec = GogiRemainSec();
            info.m_nSkillPoint = SkillPoint;
            info.m_nArenaPoint = (int)Get(EMoneyType.eArenaPoint);
            info.m_nUserDonatePoint = (int)Get(EMoneyType.eUserDonatePoint);
            info.m_nAbyssPoint = (int)Get(EMoneyType.eAbyssPoint);
            info.m_nLenusPoint = (int)Get(EMoneyType.eLenusPoint);
            info.m_nLabyrinthPoint = (int)Get(EMoneyType.eLabyrinthPoint);
            info.m_sCandleCnt = (short)Get(EMoneyType.eMineCandle);
            info.m_nCurRestPoint = (int)Get(EMoneyType.eRestPoint);
            info.m_nGuildWarPoint = (int)Get(EMoneyType.eGuildWarPoint);
            info.m_GroupWarHonorPoint = (int)Get(EMoneyType.eGroupWarPoint);
            info.m_nGemCrystal = (int)Get(EMoneyType.eGemCrystal);
            info.m_nDragonCoin = (int)Get(EMoneyType.eDragonCoin);
            info.m_FriendshipPoint = (int)Get(EMoneyType.eFriendshipPoint);
            // only heroes Unit_config knows, and a fight team among them
            info.m_dictUnit = UnitInfos().Where(u => ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)u.Value.m_sUnitID) != null).ToDictionary(u => u.Key, u => u.Value);
            info.CommonItemDetails = BagDetails();
            info.CommonItemDetails.AddRange(PieceDetails());
            info.m_sAuthCode = AuthCode;
            if (BloodTeam != 0) info.BloodTeamId = BloodTeam;
            // the three team places, -1 an empty one (the client indexes them by place)
            info.FightTeams = FightTeam.Select(uid => info.m_dictUnit.ContainsKey(uid) ? uid : -1).Concat(Enumerable.Repeat(-1L, 3)).Take(Math.Max(3, FightTeam.Count)).ToList();
            info.m_sUnitID = info.m_dictUnit.Values.Any(u => u.m_sUnitID == LeaderUnit) ? LeaderUnit : info.FightTeams.Where(info.m_dictUnit.ContainsKey).Select(uid => Units[uid].Id).DefaultIfEmpty((short)-1).First();
            DungeonInfo(info);
            return info;
        }

        /// <summary>The dungeon group's state on the login reply (stars, elite clears, chapter rewards).</summary>
        partial void DungeonInfo(JAccountInfo info);

        /// <summary>A reward as config rows give it: kind (EMoneyType), id, count.</summary>
        public void Give(EMoneyType kind, long id, long count)
        {
            if (kind == EMoneyType.eUnit) { for (long i = 0; i < count; i++) GiveUnit((short)id); }
            else if (kind > EMoneyType.eMinMoney) GiveMoney(kind, count);
            else GiveItem(id, count);
        }
    }

    /// <summary>
    /// Every account, by UID, platform id and nick; one JSON file in the run folder. The game
    /// servers lock the store itself while a request runs; other stand-ins that touch accounts
    /// from their own threads lock it too.
    /// </summary>
    public class Accounts
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        [JsonIgnore] public string File;
        public List<Account> All = new List<Account>();
        public long LastUid = 1000;

        public Accounts() { }
        public Accounts(string file) { File = file; }

        /// <summary>The store's file in a run folder.</summary>
        public static string FileIn(string runFolder) => Path.Combine(runFolder, "GameServer", "accounts.json");

        public static Accounts Load(string file)
        {
            if (!System.IO.File.Exists(file)) return new Accounts(file);
            var a = JsonSerializer.Deserialize<Accounts>(System.IO.File.ReadAllText(file), Json);
            return new Accounts(file) { All = a.All, LastUid = a.LastUid };
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(this, Json));
        }

        public Account ByUid(long uid) => All.FirstOrDefault(a => a.UID == uid);
        public Account ByPlatform(string platformId) => All.FirstOrDefault(a => a.PlatformId == platformId);
        /// <summary>The account a request's header names: its UID with the auth code the login gave.</summary>
        public Account Named(long uid, short authCode)
        {
            Account a = ByUid(uid);
            return a != null && a.AuthCode == authCode ? a : null;
        }

        public Account ByNick(string nick) => string.IsNullOrEmpty(nick) ? null : All.FirstOrDefault(a => a.Nick == nick);

        public Account Create(string platformId)
        {
            var a = new Account { UID = ++LastUid, PlatformId = platformId };
            All.Add(a);
            return a;
        }
    }
}
