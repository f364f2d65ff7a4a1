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

namespace GameServer
{
    /// <summary>A hero the account owns (JUnitInfo on the wire).</summary>
    public class Unit
    {
        public long UID;
        public short Id;            // Unit_config entry
        public byte Grade;
        public byte UpgStep;
        public int Exp;
        public List<byte> SkillLv = new List<byte>();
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
        /// <summary>The last UID given out to a unit or item of this account.</summary>
        public long LastUid;

        /// <summary>The account level, from Exp and the AccountLevel rows (the client's own rule).</summary>
        [JsonIgnore] public int Level => ConfigMgrHelper.GetAccountLv(Exp);
        [JsonIgnore] public int Gold => (int)Get(EMoneyType.eGold);
        [JsonIgnore] public int Cubic => (int)Get(EMoneyType.eCubic);
        [JsonIgnore] public short Gogi => (short)Get(EMoneyType.eGogi);

        public long NewUid() => UID * 100000 + ++LastUid;

        public long Get(EMoneyType kind) => Money.TryGetValue(kind, out long v) ? v : 0;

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

        public void GiveExp(int exp) => Exp += exp;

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
            Units[u.UID] = u;
            return u;
        }

        /// <summary>A reward as config rows give it: kind (EMoneyType), id, count.</summary>
        public void Give(EMoneyType kind, long id, long count)
        {
            if (kind == EMoneyType.eUnit) { for (long i = 0; i < count; i++) GiveUnit((short)id); }
            else if (kind > EMoneyType.eMinMoney) GiveMoney(kind, count);
            else GiveItem(id, count);
        }
    }

    /// <summary>Every account, by UID, platform id and nick; one JSON file in the run folder.</summary>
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
