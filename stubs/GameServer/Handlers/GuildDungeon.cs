// Stand-in for the game server's guild dungeon requests (the GuildMap* pairs): the guild's dungeons
// (GuildDunAward rows: the boss, the dungeon before, the award), each boss's HP (its Dungeon row's
// boss, PublicUtil.GetDungeonBossHp) lowered by the hurt a member's battle reports, the members'
// damage ranking, the award of a passed dungeon once a member, the heroes' HP kept between fights
// and their revive (static_var's GuildDunRevialCubic, GuildDunRevivalLimitTimes). A dungeon whose
// dungeon before still stands, or above the account's level, is not open.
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
        /// <summary>The heroes' HP rate left from the guild dungeon fights (none kept: full) and their revives.</summary>
        public Dictionary<long, float> GuildDunHP = new Dictionary<long, float>();
        public Dictionary<long, int> GuildDunRevives = new Dictionary<long, int>();
        /// <summary>The guild dungeon of the battle started and not ended yet (0: none).</summary>
        public int GuildDunFighting;
    }

    /// <summary>One guild dungeon's state: the boss's HP lost, the fights made, each member's hurt, the members who took its award.</summary>
    public class GuildDun
    {
        public int Hurt;
        public int WarNum;
        public Dictionary<long, int> Hurts = new Dictionary<long, int>();
        public List<long> Drawn = new List<long>();
    }

    public partial class Guild
    {
        public Dictionary<int, GuildDun> Duns = new Dictionary<int, GuildDun>();

        public GuildDun Dun(int id)
        {
            GuildDun d;
            if (!Duns.TryGetValue(id, out d)) Duns[id] = d = new GuildDun();
            return d;
        }

        public int DunHurt(long account) => Duns.Values.Sum(d => d.Hurts.TryGetValue(account, out int h) ? h : 0);

        /// <summary>The dungeon as the account sees it: GuildDunType 1 standing, 2 passed and its award not taken, 3 taken.</summary>
        public GuildMapInfo DunInfo(int id, long account)
        {
            int max = PublicUtil.GetDungeonBossHp(id);
            GuildDun d = Dun(id);
            int cur = Math.Max(0, max - d.Hurt);
            int type = cur > 0 ? (int)GuildDunType.UnPassed : d.Drawn.Contains(account) ? (int)GuildDunType.Drawed : (int)GuildDunType.Passed_UnDrawed;
            return new GuildMapInfo { GuildDunId = id, MapType = type, CurHP = cur, MaxHP = max };
        }
    }

    static partial class Handlers
    {
        /// <summary>The guild dungeon asked for, if it is open to the account; else refused.</summary>
        static GuildDunAward_config OpenDun(Request r, Guild g, int id)
        {
            var row = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(id) as GuildDunAward_config;
            var dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(id) as Dungeon_config;
            if (row == null || dun == null) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return null; }
            if (r.Account.Level < dun.Level) { r.Error = JError.eFRET_FUNCTION_LEVEL_NOT_ENOUGH; return null; }
            if (ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(row.PreDunID) != null
                && g.DunInfo(row.PreDunID, r.Account.UID).MapType == (int)GuildDunType.UnPassed)
            { r.Error = JError.eFRET_DUN_PER_NOT_PASS; return null; }
            return row;
        }

        static Guild DunGuild(Request r)
        {
            Guild g = MyGuild(r);
            if (g == null) r.Error = JError.Error_NotInGuild;
            return g;
        }

        /// <summary>The member's rank by its hurt over all the guild's dungeons (0: no hurt).</summary>
        static List<Account> DunRanking(Request r, Guild g) =>
            g.Members(r.Accounts).Where(a => g.DunHurt(a.UID) > 0).OrderByDescending(a => g.DunHurt(a.UID)).ToList();

        [Handles(EEventID.LJGuildMapGetInfo_C2S)]
        static void GuildMapGetInfo(Request r)
        {
            Guild g = DunGuild(r);
            if (g == null) return;
            var reply = new GuildMapGetInfo_S2C { CurrentHurtValue = g.DunHurt(r.Account.UID) };
            reply.CurrentRank = DunRanking(r, g).FindIndex(a => a.UID == r.Account.UID) + 1;
            foreach (GuildDunAward_config row in ConfigMgr.getInstance().getList<GuildDunAward_config>())
                reply.GuildInfo.Add(g.DunInfo(row.GuildDunID, r.Account.UID));
            reply.Serialize(r.Out);
        }

        /// <summary>The members with hurt, the most first (static_var's GuildDunTopLimit of them when set).</summary>
        [Handles(EEventID.LJGuildMapGetTopList_C2S)]
        static void GuildMapGetTopList(Request r)
        {
            Guild g = DunGuild(r);
            if (g == null) return;
            var reply = new GuildMapGetTopList_S2C();
            foreach (Account a in DunRanking(r, g).Take(StaticVar.GuildDunTopLimit > 0 ? StaticVar.GuildDunTopLimit : int.MaxValue))
                reply.TopInfos.Add(new GuildMapTopInfo { AccountId = a.UID, CharName = a.Nick, CharExp = a.Exp, IconId = a.MainUnitId(), HurtValue = g.DunHurt(a.UID) });
            reply.Serialize(r.Out);
        }

        /// <summary>A passed dungeon's award (its row's NorType) once a member.</summary>
        [Handles(EEventID.LJGuildMapGetAward_C2S)]
        static void GuildMapGetAward(Request r)
        {
            int id = 0;
            r.In.Get(ref id);
            Guild g = DunGuild(r);
            if (g == null) return;
            var row = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(id) as GuildDunAward_config;
            GuildMapInfo info = row == null ? null : g.DunInfo(id, r.Account.UID);
            if (info == null || info.MapType == (int)GuildDunType.UnPassed) { r.Error = JError.Error_ThisDunIsNotFinish; return; }
            if (info.MapType == (int)GuildDunType.Drawed) { r.Error = JError.Error_ThisDunAwardIsAlreadyGet; return; }
            g.Dun(id).Drawn.Add(r.Account.UID);
            Server.Log($"GameServer: guild \"{g.Name}\" dungeon {id}: award to \"{r.Account.Nick}\"");
            var reply = new GuildMapGetAward_S2C { GuildDunId = id };
            foreach (JRewardInfo gift in ConfigMgrHelper.GetRewardFromString(row.NorType))
                GiveReward(r.Account, gift.m_byRewardType, gift.m_sRewardID, gift.m_nRewardValue, reply.DropInfo, reply.JMoneyInfos);
            reply.Serialize(r.Out);
        }

        /// <summary>An open dungeon's state and the fights made on it.</summary>
        [Handles(EEventID.LJGuildMapOpen_C2S)]
        static void GuildMapOpen(Request r)
        {
            int id = 0;
            r.In.Get(ref id);
            Guild g = DunGuild(r);
            if (g == null || OpenDun(r, g, id) == null) return;
            new GuildMapOpen_S2C { DunInfo = g.DunInfo(id, r.Account.UID), WarNum = g.Dun(id).WarNum }.Serialize(r.Out);
        }

        static GuildMapHeroInfo DunHero(Account a, long uid) => new GuildMapHeroInfo
        {
            HeroUId = uid,
            HPRate = a.GuildDunHP.TryGetValue(uid, out float hp) ? hp : 1f,
            AlreadyReviveNum = a.GuildDunRevives.TryGetValue(uid, out int n) ? n : 0,
        };

        /// <summary>The account's heroes with the HP they have left for the open dungeon's party.</summary>
        [Handles(EEventID.LJGuildMapEnter_C2S)]
        static void GuildMapEnter(Request r)
        {
            int id = 0;
            r.In.Get(ref id);
            Guild g = DunGuild(r);
            if (g == null || OpenDun(r, g, id) == null) return;
            var reply = new GuildMapEnter_S2C();
            foreach (long uid in r.Account.Units.Keys)
                reply.HeroInfos.Add(DunHero(r.Account, uid));
            reply.Serialize(r.Out);
        }

        /// <summary>A fallen hero back to full HP for static_var's GuildDunRevialCubic, up to GuildDunRevivalLimitTimes (when set).</summary>
        [Handles(EEventID.LJGuildMapHeroRevive_C2S)]
        static void GuildMapHeroRevive(Request r)
        {
            long uid = 0;
            r.In.Get(ref uid);
            Account a = r.Account;
            GuildMapHeroInfo hero = DunHero(a, uid);
            if (!a.Units.ContainsKey(uid)) r.Error = JError.eFRET_UNIT_NOT_EXISTS;
            else if (hero.HPRate > 0f) r.Error = JError.Error_HeroCurrentHpNotEmpty;
            else if (StaticVar.GuildDunRevivalLimitTimes > 0 && hero.AlreadyReviveNum >= StaticVar.GuildDunRevivalLimitTimes) r.Error = JError.eFRET_FAILED;
            else if (!a.Pay(EMoneyType.eCubic, StaticVar.GuildDunRevialCubic)) r.Error = JError.eFRET_CUBIC_NO_ENOUGH;
            else
            {
                a.GuildDunHP.Remove(uid);
                a.GuildDunRevives[uid] = hero.AlreadyReviveNum + 1;
                new GuildMapHeroRevive_S2C { HeroId = uid, AlreadyReviveNum = hero.AlreadyReviveNum + 1, CurCubic = a.Cubic }.Serialize(r.Out);
            }
        }

        /// <summary>The party's fight on a standing open dungeon (static_var's GuildDunMaxBattleTeam fights, when set): the heroes named that have HP left.</summary>
        [Handles(EEventID.LJGuildMapWarStart_C2S)]
        static void GuildMapWarStart(Request r)
        {
            var c2s = Read<GuildMapWarStart_C2S>(r);
            Account a = r.Account;
            Guild g = DunGuild(r);
            if (g == null || OpenDun(r, g, c2s.GuildDunId) == null) return;
            GuildDun d = g.Dun(c2s.GuildDunId);
            GuildMapInfo info = g.DunInfo(c2s.GuildDunId, a.UID);
            if (info.MapType != (int)GuildDunType.UnPassed) { r.Error = JError.eFRET_DUN_TYPE_ERROR; return; }
            if (StaticVar.GuildDunMaxBattleTeam > 0 && d.WarNum >= StaticVar.GuildDunMaxBattleTeam) { r.Error = JError.Error_ThisDunEnterNumIsReachMax; return; }
            var team = new LJFightUnitInfos { AccountId = a.UID, CharName = a.Nick, CharLevel = a.Level };
            foreach (Unit u in a.Units.Values)
                if (c2s.Units.Contains(u.Id) && DunHero(a, u.UID).HPRate > 0f) team.Units.Add(u.Info());
            if (team.Units.Count == 0) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            d.WarNum++;
            a.GuildDunFighting = c2s.GuildDunId;
            new GuildMapWarStart_S2C { Units = team, DunInfo = info }.Serialize(r.Out);
        }

        /// <summary>The started fight's end: the boss's hurt (its entry of the enemy hurt, up to the HP it had) off the dungeon's HP and onto the member's, the heroes' HP kept.</summary>
        [Handles(EEventID.LJGuildMapWarEnd_C2S)]
        static void GuildMapWarEnd(Request r)
        {
            var c2s = Read<GuildMapWarEnd_C2S>(r);
            Account a = r.Account;
            Guild g = DunGuild(r);
            if (g == null) return;
            if (a.GuildDunFighting == 0 || a.GuildDunFighting != c2s.GuildDunId) { r.Error = JError.eFRET_DUN_NO_FIGHTING; return; }
            a.GuildDunFighting = 0;
            var row = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(c2s.GuildDunId) as GuildDunAward_config;
            GuildDun d = g.Dun(c2s.GuildDunId);
            int cur = g.DunInfo(c2s.GuildDunId, a.UID).CurHP;
            float got;
            int hurt = row != null && c2s.listEnemyHurt.TryGetValue((short)row.GuildBossID, out got) ? (int)Math.Min(Math.Max(got, 0f), cur) : 0;
            d.Hurt += hurt;
            d.Hurts[a.UID] = (d.Hurts.TryGetValue(a.UID, out int had) ? had : 0) + hurt;
            foreach (KeyValuePair<long, float> hp in c2s.dictUnitHP)
                if (a.Units.ContainsKey(hp.Key)) a.GuildDunHP[hp.Key] = Math.Max(0f, Math.Min(1f, hp.Value));
            Server.Log($"GameServer: guild \"{g.Name}\" dungeon {c2s.GuildDunId}: \"{a.Nick}\" hurts the boss {hurt}, HP {cur - hurt}/{PublicUtil.GetDungeonBossHp(c2s.GuildDunId)}");
            new GuildMapWarEnd_S2C().Serialize(r.Out);
        }
    }
}
