// Stand-in for the game server's social requests: friends (requests by id or found by nick, accept
// or refuse by the asked account, delete, the daily gogi gift and its collection) and guilds
// (create, search and list, join requests and the master's answer, donate, level up, notice, kick,
// leave, disperse, the master's welfare gifts, the weekly attend and its gifts, the workshop and its
// skills, the post reward teams: publish, join, leave, list). Every answer comes from the accounts in the store and the config rows
// (static_var: friend numbers and gogi; Guild* tables).
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JClass;
using JDict;
using JEvtSys;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The friends' account UIDs (each friend holds this account too).</summary>
        public List<long> Friends = new List<long>();
        /// <summary>The accounts that asked this one to be friends, waiting for its answer.</summary>
        public List<long> FriendRequests = new List<long>();
        /// <summary>The day the gogi lists below are of (yyyy-MM-dd).</summary>
        public string GogiDay = "";
        public List<long> GogiGivenTo = new List<long>();
        public List<long> GogiFrom = new List<long>();
        public List<long> GogiTaken = new List<long>();

        /// <summary>The hero the account shows (the first of its fight team), -1 with none.</summary>
        public short MainUnitId()
        {
            Unit u;
            return FightTeam.Count > 0 && Units.TryGetValue(FightTeam[0], out u) ? u.Id : (short)-1;
        }

        /// <summary>The UID of the guild the account is in, -1 with none.</summary>
        public int GuildUID = -1;
        /// <summary>The guild this account is the master of (it lives with its master).</summary>
        public Guild Guild;
        /// <summary>The account's guild donations of DonateDay (the client counts them against DailyDonateMax).</summary>
        public string DonateDay = "";
        public int DonateTodayCount;

        /// <summary>The week (Monday's day number) the attend bits are of: days signed (bit day-1, Monday day 1), gifts drawn (the extra gift: its row's bit), today's sign type.</summary>
        public int AttendWeek;
        public int AttendSigned;
        public int AttendDrawn;
        public int AttendTypeDay;
        public int AttendType;

        /// <summary>A new week starts the attend bits afresh; a new day today's sign type.</summary>
        public void AttendToday()
        {
            int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
            int monday = today - ((int)DateTime.Now.DayOfWeek + 6) % 7;
            if (AttendWeek != monday) { AttendWeek = monday; AttendSigned = 0; AttendDrawn = 0; }
            if (AttendTypeDay != today) { AttendTypeDay = today; AttendType = 0; }
        }

        /// <summary>Today as the attend page numbers the week's days (Monday 1 .. Sunday 7).</summary>
        public static int AttendDay => ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;

        public string GuildName(Accounts accounts)
        {
            Guild g = Guild.Of(accounts, GuildUID);
            return g == null ? string.Empty : g.Name;
        }

        public void DonateToday()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (DonateDay == today) return;
            DonateDay = today;
            DonateTodayCount = 0;
        }

        /// <summary>A new day starts the gogi lists afresh.</summary>
        public void GogiToday()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (GogiDay == today) return;
            GogiDay = today;
            GogiGivenTo.Clear();
            GogiFrom.Clear();
            GogiTaken.Clear();
        }
    }

    /// <summary>A guild: its UID is its master's account UID; the members are the accounts holding its UID.</summary>
    public partial class Guild
    {
        public int UID;
        public string Name = "";
        public string Notice = "";
        public byte Lv = 1;
        public int Point;
        /// <summary>The workshop's level and its skills' levels (a GuildSkill row's skill opens at level 1 once the workshop reaches its ReqLevel).</summary>
        public byte GongbangLv = 1;
        public Dictionary<byte, byte> SkillLv = new Dictionary<byte, byte>();
        public JGuildSetting Setting = new JGuildSetting();
        /// <summary>The accounts asking to join, waiting for the master's answer.</summary>
        public List<long> JoinRequests = new List<long>();
        /// <summary>The post reward teams its members published.</summary>
        public List<PostTeam> PostTeams = new List<PostTeam>();

        public static IEnumerable<Guild> All(Accounts accounts) => accounts.All.Where(a => a.Guild != null).Select(a => a.Guild);
        public static Guild Of(Accounts accounts, int uid) => uid < 0 ? null : All(accounts).FirstOrDefault(g => g.UID == uid);
        public List<Account> Members(Accounts accounts) => accounts.All.Where(a => a.GuildUID == UID).ToList();
        [System.Text.Json.Serialization.JsonIgnore] public byte MaxUsers => (byte)(ConfigMgr.getInstance().getByEntry<GuildLv_config>(Lv) is GuildLv_config c ? c.UserMaxCnt : 0);

        public JGuildRecommendInfo Recommend(Accounts accounts)
        {
            Account master = accounts.ByUid(UID);
            return new JGuildRecommendInfo
            {
                m_nGuildUID = UID, m_byGuildLv = Lv, m_strGuildName = Name, m_strGuildNotice = Notice,
                m_byUserCnt = (byte)Members(accounts).Count, m_byUserMaxCnt = MaxUsers,
                m_sUnitID = master == null ? (short)-1 : master.MainUnitId(), m_jSetting = Setting,
            };
        }

        /// <summary>The skills the workshop's level has opened, with their levels.</summary>
        public Dictionary<byte, byte> Skills()
        {
            var skills = new Dictionary<byte, byte>();
            foreach (GuildSkill_config row in ConfigMgr.getInstance().getList<GuildSkill_config>())
                if (row.ReqLevel <= GongbangLv)
                    skills[(byte)row.Index] = SkillLv.TryGetValue((byte)row.Index, out byte lv) ? lv : (byte)1;
            return skills;
        }

        public static JGuildUserInfo User(Account a)
        {
            a.DonateToday();
            return new JGuildUserInfo
            {
                m_nAccountUID = a.UID, m_nAccountExp = a.Exp, m_strNick = a.Nick, m_sUnitID = a.MainUnitId(),
                m_byGrade = (byte)(a.Guild != null ? EGuildGrade.eGuildMaster : EGuildGrade.eGuildUser),
                m_nTodayDonatePoint = a.DonateTodayCount, FightValue = a.StrongestForce,
            };
        }

        /// <summary>The guild as the account in it sees it.</summary>
        public JGuildInfo Info(Accounts accounts, Account me)
        {
            me.DonateToday();
            var info = new JGuildInfo
            {
                m_nGuildUID = UID, m_byGuildLv = Lv, m_strGuildName = Name, m_strNotice = Notice,
                m_byUserMaxCnt = MaxUsers, m_nDonatePoint = Point,
                m_nTodayMyDonatePoint = me.DonateTodayCount, m_nMyDonatePoint = (int)me.Get(EMoneyType.eUserDonatePoint),
                m_byGrade = User(me).m_byGrade, m_jSetting = Setting, m_byReqCnt = (byte)JoinRequests.Count,
                m_byGongbangLv = GongbangLv, m_dictGuildSkillLv = Skills(),
                isHadPostRewardData = PostTeams.Any(t => t.Members.Contains(me.UID)),
            };
            foreach (Account a in Members(accounts))
                info.m_dictGuildUserInfo[a.UID] = User(a);
            info.m_byUserCnt = (byte)info.m_dictGuildUserInfo.Count;
            return info;
        }
    }

    /// <summary>A post reward team: a GuildTask_reward row's task, its captain (the publisher) first in its members, the task's end (static_var's GuildTaskTime seconds after it was published).</summary>
    public class PostTeam
    {
        public long Id;
        public byte Type;
        public List<long> Members = new List<long>();
        public DateTime End;
    }

    static partial class Handlers
    {
        static static_var_config StaticVar => ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;

        static T Fill<T>(T info, Account a, Accounts accounts) where T : LJAccountBaseInfo
        {
            info.AccountId = a.UID;
            info.CharName = a.Nick;
            info.IconId = a.MainUnitId();
            info.Level = a.Level;
            info.FightValue = a.StrongestForce;
            info.GuildName = a.GuildName(accounts);
            return info;
        }

        static T Read<T>(Request r) where T : JClass.Structure, new()
        {
            T t = new T();
            t.Deserialize(r.In);
            return t;
        }

        [Handles(EEventID.LJGetFriendInfos_C2S)]
        static void GetFriendInfos(Request r)
        {
            Account me = r.Account;
            me.GogiToday();
            var reply = new GetFriendInfos_S2C { TodayGetNum = me.GogiTaken.Count };
            foreach (long id in me.Friends)
            {
                Account f = r.Accounts.ByUid(id);
                if (f == null) continue;
                reply.FriendInfos.Add(Fill(new LJFriendInfo
                {
                    IsPresentToFriend = me.GogiGivenTo.Contains(id),
                    IsPresentToMe = me.GogiFrom.Contains(id),
                    IsReward = me.GogiTaken.Contains(id),
                }, f, r.Accounts));
            }
            reply.Serialize(r.Out);
        }

        [Handles(EEventID.LJGetFriendRequestInfos_C2S)]
        static void GetFriendRequestInfos(Request r)
        {
            var reply = new GetFriendRequestInfos_S2C();
            foreach (long id in r.Account.FriendRequests)
            {
                Account from = r.Accounts.ByUid(id);
                if (from != null) reply.RequestInfos.Add(Fill(new LJRequestInfo(), from, r.Accounts));
            }
            reply.Serialize(r.Out);
        }

        /// <summary>Accounts not yet friends nor asked: those whose nick holds the search, or a few others.</summary>
        [Handles(EEventID.LJGetRecommendedFriendInfos_C2S)]
        static void GetRecommendedFriendInfos(Request r)
        {
            Account me = r.Account;
            string search = Read<GetRecommendedFriendInfos_C2S>(r).SearchMsg;
            var reply = new GetRecommendedFriendInfos_S2C();
            foreach (Account a in r.Accounts.All)
            {
                if (a == me || string.IsNullOrEmpty(a.Nick) || me.Friends.Contains(a.UID) || a.FriendRequests.Contains(me.UID)) continue;
                if (!string.IsNullOrEmpty(search) ? a.Nick.Contains(search) : reply.RecommendedInfos.Count < StaticVar.RecommendedFriendNum)
                    reply.RecommendedInfos.Add(Fill(new LJRecommendedInfo(), a, r.Accounts));
            }
            reply.Serialize(r.Out);
        }

        [Handles(EEventID.LJSendFriendRequest_C2S)]
        static void SendFriendRequest(Request r)
        {
            Account me = r.Account;
            long id = Read<SendFriendRequest_C2S>(r).RequestId;
            Account to = r.Accounts.ByUid(id);
            if (id == me.UID) r.Error = JError.Error_CanotRequestFriendToYourSelf;
            else if (to == null) r.Error = JError.eFRET_ACCOUNT_NOT_EXISTS;
            else if (me.Friends.Contains(id)) r.Error = JError.Error_HeIsAlreadyYourFriend;
            else if (to.FriendRequests.Contains(me.UID)) r.Error = JError.Error_RequestIsSended;
            else if (me.Friends.Count >= StaticVar.FriendTopNum) r.Error = JError.Error_YourFriendNumReachTopLimit;
            else
            {
                to.FriendRequests.Add(me.UID);
                new SendFriendRequest_S2C { RequestId = id }.Serialize(r.Out);
            }
        }

        /// <summary>OptType 1 accepts the request (both become friends); any other refuses it.</summary>
        [Handles(EEventID.LJFriendRequestAcceptOrRefuse_C2S)]
        static void FriendRequestAcceptOrRefuse(Request r)
        {
            Account me = r.Account;
            var req = Read<FriendRequestAcceptOrRefuse_C2S>(r);
            Account from = r.Accounts.ByUid(req.RequestId);
            if (!me.FriendRequests.Contains(req.RequestId) || from == null)
            {
                r.Error = JError.Error_ItsNotRequestForYou;
                return;
            }
            if (req.OptType == 1)
            {
                if (me.Friends.Contains(from.UID)) { me.FriendRequests.Remove(from.UID); r.Error = JError.Error_HeIsAlreadyYourFriend; return; }
                if (me.Friends.Count >= StaticVar.FriendTopNum) { r.Error = JError.Error_YourFriendNumReachTopLimit; return; }
                if (from.Friends.Count >= StaticVar.FriendTopNum) { r.Error = JError.Error_EachFriendNumReachTopLimit; return; }
                me.Friends.Add(from.UID);
                from.Friends.Add(me.UID);
                from.FriendRequests.Remove(me.UID);
            }
            me.FriendRequests.Remove(from.UID);
            new FriendRequestAcceptOrRefuse_S2C { RequestId = req.RequestId, OptType = req.OptType }.Serialize(r.Out);
        }

        [Handles(EEventID.LJDeleteFriend_C2S)]
        static void DeleteFriend(Request r)
        {
            Account me = r.Account;
            long id = Read<DeleteFriend_C2S>(r).FriendId;
            if (!me.Friends.Remove(id)) { r.Error = JError.Error_NotYourFriend; return; }
            Account f = r.Accounts.ByUid(id);
            if (f != null) f.Friends.Remove(me.UID);
        }

        /// <summary>An account's details (the friend detail and the other pages that ask): what it holds.</summary>
        [Handles(EEventID.LJGetAccountDetail_C2S)]
        static void GetAccountDetail(Request r)
        {
            Account a = r.Accounts.ByUid(Read<GetAccountDetail_C2S>(r).AccountId);
            if (a == null) { r.Error = JError.eFRET_ACCOUNT_NOT_EXISTS; return; }
            var reply = new GetAccountDetail_S2C { IsFriend = r.Account.Friends.Contains(a.UID) };
            reply.AccountDetail = Fill(new LJAccountDetail
            {
                GuildId = a.GuildUID, HeroNum = a.Units.Count, LenusScore = a.LenusScore, LenusLeague = ConfigMgrHelper.GetLeagueIDByPoint(a.LenusScore),
                LenusUnitInfos = a.FightTeam.Where(a.Units.ContainsKey).Take(3).Select(uid => a.Units[uid])     // the team the Lenus match takes
                    .Select(u => new LJLenusUnitInfo { ConfigId = u.Id, UnitLevel = ConfigMgrHelper.GetUnitLv(u.Exp), UnitStar = u.Grade }).ToList(),
            }, a, r.Accounts);
            reply.PKMsg = a.PKRecord();
            reply.Serialize(r.Out);
        }

        /// <summary>Gogi to a friend (-1: to every friend not yet given today), once a day each.</summary>
        [Handles(EEventID.LJFriendPresentGogi_C2S)]
        static void FriendPresentGogi(Request r)
        {
            Account me = r.Account;
            long id = Read<FriendPresentGogi_C2S>(r).FriendId;
            me.GogiToday();
            if (id != -1 && !me.Friends.Contains(id)) { r.Error = JError.Error_NotYourFriend; return; }
            if (id != -1 && me.GogiGivenTo.Contains(id)) { r.Error = JError.Error_AlreadyPresentGogiToFriend; return; }
            var reply = new FriendPresentGogi_S2C();
            foreach (long f in id == -1 ? me.Friends.Where(f => !me.GogiGivenTo.Contains(f)).ToList() : new List<long> { id })
            {
                Account friend = r.Accounts.ByUid(f);
                if (friend == null) continue;
                friend.GogiToday();
                me.GogiGivenTo.Add(f);
                friend.GogiFrom.Add(me.UID);
                reply.FriendIds.Add(f);
            }
            reply.Serialize(r.Out);
        }

        /// <summary>Takes the gogi a friend gave (-1: from every one), FriendGogiNum each, FriendMaxGetNum a day.</summary>
        [Handles(EEventID.LJFriendGetGogi_C2S)]
        static void FriendGetGogi(Request r)
        {
            Account me = r.Account;
            long id = Read<FriendGetGogi_C2S>(r).FriendId;
            me.GogiToday();
            int max = StaticVar.FriendMaxGetNum;
            if (id != -1 && !me.GogiFrom.Contains(id)) { r.Error = JError.Error_FriendNotPresentGogiToMe; return; }
            if (id != -1 && me.GogiTaken.Contains(id)) { r.Error = JError.Error_AlreadyGetGogiWithFriend; return; }
            if (me.GogiTaken.Count >= max) { r.Error = JError.Error_GetNumReachMax; return; }
            var reply = new FriendGetGogi_S2C();
            foreach (long f in id == -1 ? me.GogiFrom.Where(f => !me.GogiTaken.Contains(f)).ToList() : new List<long> { id })
            {
                if (me.GogiTaken.Count >= max) break;
                me.GogiTaken.Add(f);
                me.GiveMoney(EMoneyType.eGogi, StaticVar.FriendGogiNum);
                reply.FriendIds.Add(f);
            }
            reply.TodayGetNum = me.GogiTaken.Count;
            reply.CurrentGogi = me.Gogi;
            reply.Serialize(r.Out);
        }
    
        static Guild MyGuild(Request r) => Guild.Of(r.Accounts, r.Account.GuildUID);

        /// <summary>The guild the account masters; refused (the client's code) otherwise.</summary>
        static Guild Mastered(Request r)
        {
            Guild g = MyGuild(r);
            if (g == null) r.Error = JError.Error_NotInGuild;
            else if (r.Account.Guild != g) { r.Error = JError.eFRET_GUILD_MASTER_NOT; g = null; }
            return g;
        }

        static List<JGuildRecommendInfo> Recommends(Request r, Func<Guild, bool> which) =>
            Guild.All(r.Accounts).Where(g => g.UID != r.Account.GuildUID && which(g)).Select(g => g.Recommend(r.Accounts)).ToList();

        /// <summary>The own guild (UID -1: none), then the others (the reply of "open_guild").</summary>
        [Handles(EEventID.eGuildList_REQ)]
        static void GuildList(Request r)
        {
            Guild g = MyGuild(r);
            r.Out.Put(g != null ? g.Info(r.Accounts, r.Account) : new JGuildInfo());
            r.Out.Put(Recommends(r, x => true));
        }

        [Handles(EEventID.eGuildSearch_REQ)]
        static void GuildSearch(Request r)
        {
            string name = "";
            r.In.Get(ref name);
            r.Out.Put(Recommends(r, g => g.Name.Contains(name)));
        }

        [Handles(EEventID.eGuildCreate_REQ)]
        static void GuildCreate(Request r)
        {
            Account me = r.Account;
            string name = "";
            r.In.Get(ref name);
            name = name.Trim();
            if (MyGuild(r) != null) r.Error = JError.eFRET_GUILD_JOIN_ALREADY;
            else if (Guild.All(r.Accounts).Any(g => g.Name == name)) r.Error = JError.eFRET_GUILD_NAME_EXIST;
            else if (!me.Pay(EMoneyType.eGold, (long)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold"))) r.Error = JError.eFRET_GOLD_NOT_ENOUGH;
            else
            {
                me.Guild = new Guild { UID = (int)me.UID, Name = name };
                me.GuildUID = me.Guild.UID;
                foreach (Guild other in Guild.All(r.Accounts)) other.JoinRequests.Remove(me.UID);
                r.Out.Put(me.Guild.Info(r.Accounts, me)).Put(me.Gold);
            }
        }

        /// <summary>A guild that takes everyone (m_bAllJoin) takes the account at once; others keep the request for the master.</summary>
        [Handles(EEventID.eGuildJoinReq_REQ)]
        static void GuildJoinReq(Request r)
        {
            Account me = r.Account;
            int uid = 0;
            r.In.Get(ref uid);
            Guild g = Guild.Of(r.Accounts, uid);
            if (MyGuild(r) != null) r.Error = JError.eFRET_GUILD_JOIN_ALREADY;
            else if (g == null) r.Error = JError.eFRET_GUILD_NOT_EXISTS;
            else if (g.JoinRequests.Contains(me.UID)) r.Error = JError.eFRET_GUILD_JOIN_REQ_ALREADY;
            else if (g.Members(r.Accounts).Count >= g.MaxUsers) r.Error = JError.eFRET_GUILD_MAX_COUNT;
            else if (me.Level < g.Setting.m_byLimitLv) r.Error = JError.Error_GuildGradeNotEnough;
            else if (g.Setting.m_bAllJoin)
            {
                Join(r, me, g);
                r.Out.Put(true).Put(g.Info(r.Accounts, me));
            }
            else
            {
                g.JoinRequests.Add(me.UID);
                r.Out.Put(false);
            }
        }

        static void Join(Request r, Account a, Guild g)
        {
            a.GuildUID = g.UID;
            foreach (Guild other in Guild.All(r.Accounts)) other.JoinRequests.Remove(a.UID);
        }

        [Handles(EEventID.eGuildJoinMasterList_REQ)]
        static void GuildJoinMasterList(Request r)
        {
            Guild g = Mastered(r);
            if (g == null) return;
            var list = new List<JGuildJoinReqInfo>();
            foreach (long id in g.JoinRequests)
            {
                Account a = r.Accounts.ByUid(id);
                if (a != null) list.Add(new JGuildJoinReqInfo { m_nAccountUID = a.UID, m_nAccountExp = a.Exp, m_strNick = a.Nick, m_sUnitID = a.MainUnitId() });
            }
            r.Out.Put(list);
        }

        [Handles(EEventID.eGuildJoinAccept_REQ)]
        static void GuildJoinAccept(Request r)
        {
            long id = 0;
            r.In.Get(ref id);
            Guild g = Mastered(r);
            if (g == null) return;
            Account a = r.Accounts.ByUid(id);
            if (a == null || !g.JoinRequests.Contains(id)) r.Error = JError.eFRET_ACCOUNT_NOT_EXISTS;
            else if (a.GuildUID >= 0) { g.JoinRequests.Remove(id); r.Error = JError.eFRET_GUILD_JOIN_ALREADY; }
            else if (g.Members(r.Accounts).Count >= g.MaxUsers) r.Error = JError.eFRET_GUILD_MAX_COUNT;
            else
            {
                Join(r, a, g);
                r.Out.Put(Guild.User(a));
            }
        }

        [Handles(EEventID.eGuildJoinReject_REQ)]
        static void GuildJoinReject(Request r)
        {
            long id = 0;
            r.In.Get(ref id);
            Guild g = Mastered(r);
            if (g == null) return;
            if (!g.JoinRequests.Remove(id)) r.Error = JError.eFRET_ACCOUNT_NOT_EXISTS;
            else r.Out.Put(id);
        }

        [Handles(EEventID.eGuildJoinStateChange_REQ)]
        static void GuildJoinStateChange(Request r)
        {
            var setting = new JGuildSetting();
            r.In.Get(ref setting);
            Guild g = Mastered(r);
            if (g == null) return;
            g.Setting = setting;
            r.Out.Put(setting);
        }

        [Handles(EEventID.eGuildNotice_REQ)]
        static void GuildNotice(Request r)
        {
            string notice = "";
            r.In.Get(ref notice);
            Guild g = Mastered(r);
            if (g != null) g.Notice = notice;
        }

        [Handles(EEventID.eGuildKick_REQ)]
        static void GuildKick(Request r)
        {
            long id = 0;
            r.In.Get(ref id);
            Guild g = Mastered(r);
            if (g == null) return;
            Account a = r.Accounts.ByUid(id);
            if (id == r.Account.UID) r.Error = JError.Error_GuildNotOptToYourself;
            else if (a == null || a.GuildUID != g.UID) r.Error = JError.Error_OtherNotInGuild;
            else
            {
                a.GuildUID = -1;
                LeavePostTeam(g, id);
                r.Out.Put(id);
            }
        }

        [Handles(EEventID.eGuildWithdrawal_REQ)]
        static void GuildWithdrawal(Request r)
        {
            if (MyGuild(r) == null) r.Error = JError.Error_NotInGuild;
            else if (r.Account.Guild != null) r.Error = JError.eFRET_GUILD_MASTER_CANT_WITHDRAW;
            else
            {
                LeavePostTeam(MyGuild(r), r.Account.UID);
                r.Account.GuildUID = -1;
            }
        }

        [Handles(EEventID.eGuildDisperse_REQ)]
        static void GuildDisperse(Request r)
        {
            Guild g = Mastered(r);
            if (g == null) return;
            foreach (Account a in g.Members(r.Accounts)) a.GuildUID = -1;
            r.Account.Guild = null;
        }

        /// <summary>A GuildDonate row's gold for its points, to the guild and to the account's own donate points, DailyDonateMax times a day.</summary>
        [Handles(EEventID.eGuildDonate_REQ)]
        static void GuildDonate(Request r)
        {
            Account me = r.Account;
            byte type = 0;
            r.In.Get(ref type);
            Guild g = MyGuild(r);
            var row = ConfigMgr.getInstance().getByEntry<GuildDonate_config>(type) as GuildDonate_config;
            me.DonateToday();
            if (g == null) r.Error = JError.Error_NotInGuild;
            else if (row == null) r.Error = JError.eFRET_GuildDonatePoint_NO_ENOUGH;
            else if (me.DonateTodayCount >= ConfigMgrHelper.GetOldStaticConfig("DailyDonateMax")) r.Error = JError.eFRET_GUILD_DONATE_DAILY;
            else if (!me.Pay(EMoneyType.eGold, row.ReqGold)) r.Error = JError.eFRET_GOLD_NOT_ENOUGH;
            else
            {
                me.DonateTodayCount++;
                me.GiveMoney(EMoneyType.eUserDonatePoint, row.DonatePoint);
                g.Point += row.DonatePoint;
                int mine = (int)me.Get(EMoneyType.eUserDonatePoint);
                r.Out.Put(g.Point).Put(me.DonateTodayCount).Put(mine).Put(new List<JMoneyInfo> {
                    MoneyInfo(me, EMoneyType.eGold),
                    MoneyInfo(me, EMoneyType.eUserDonatePoint) });
            }
        }

        /// <summary>The level's GuildReqPoint from the guild's points for the next level (its row must exist).</summary>
        [Handles(EEventID.eGuildLvUp_REQ)]
        static void GuildLvUp(Request r)
        {
            Guild g = Mastered(r);
            if (g == null) return;
            var now = ConfigMgr.getInstance().getByEntry<GuildLv_config>(g.Lv) as GuildLv_config;
            var next = ConfigMgr.getInstance().getByEntry<GuildLv_config>(g.Lv + 1) as GuildLv_config;
            if (now == null || next == null) r.Error = JError.eFRET_GUILD_MAX_LV;
            else if (g.Point < now.GuildReqPoint) r.Error = JError.eFRET_GuildDonatePoint_NO_ENOUGH;
            else
            {
                g.Point -= now.GuildReqPoint;
                g.Lv++;
                // the client keeps the second value as the guild's user limit
                r.Out.Put(g.Point).Put(g.MaxUsers);
            }
        }

        /// <summary>A GuildGift row bought by the master with the guild's donate points (its Value); its Count given to the master.</summary>
        [Handles(EEventID.LJGuildBuyWelfareGift_C2S)]
        static void GuildBuyWelfareGift(Request r)
        {
            int id = Read<GuildBuyWelfareGift_C2S>(r).GoodsId;
            Guild g = Mastered(r);
            if (g == null) return;
            var row = ConfigMgr.getInstance().getByEntry<GuildGift_config>(id) as GuildGift_config;
            if (row == null || g.Point < row.Value) { r.Error = JError.eFRET_GuildDonatePoint_NO_ENOUGH; return; }
            g.Point -= row.Value;
            var reply = new GuildBuyWelfareGift_S2C { GoodsInfo = new LJGuildGoodsInfo { GoodsId = id, Num = 1 } };
            foreach (JRewardInfo gift in ConfigMgrHelper.GetRewardFromString(row.Count))
                GiveReward(r.Account, gift.m_byRewardType, gift.m_sRewardID, gift.m_nRewardValue, new JDropInfo(), reply.MoneyInfos);
            reply.MoneyInfos.Add(new JMoneyInfo { m_byRewardType = (byte)EMoneyType.eGuildDonatePoint, m_nRewardValue = g.Point, m_nGetValue = -row.Value });
            reply.Serialize(r.Out);
        }

        /// <summary>The week's attend bits: days signed, gifts drawn, today's sign type.</summary>
        [Handles(EEventID.LJGuildGetSignInfoCmd)]
        static void GuildGetSignInfo(Request r)
        {
            Account me = r.Account;
            if (MyGuild(r) == null) { r.Error = JError.Error_NotInGuild; return; }
            me.AttendToday();
            new GuildGetSignInfo_Ack { SignMsg = me.AttendSigned, SignAwardInfo = me.AttendDrawn, SignTypeInfo = me.AttendType }.Serialize(r.Out);
        }

        /// <summary>Today signed once with a GuildAttendType row: its spend taken, its gain to the account and the guild's points.</summary>
        [Handles(EEventID.LJGuildSignCmd)]
        static void GuildSignOn(Request r)
        {
            Account me = r.Account;
            int type = 0;
            r.In.Get(ref type);
            Guild g = MyGuild(r);
            var row = ConfigMgr.getInstance().getByEntry<GuildAttendType_config>(type) as GuildAttendType_config;
            me.AttendToday();
            int day = 1 << (Account.AttendDay - 1);
            if (g == null) r.Error = JError.Error_NotInGuild;
            else if ((me.AttendSigned & day) != 0) r.Error = JError.Error_ThisTypeIsAlreadySign;
            else if (row == null || !me.Pay((EMoneyType)row.SpendMoneyType, row.SpendMoneyCnt))
                r.Error = row != null && row.SpendMoneyType == (int)EMoneyType.eCubic ? JError.eFRET_CUBIC_NO_ENOUGH : JError.eFRET_MONEY_NOT_ENOUGH;
            else
            {
                me.AttendSigned |= day;
                me.AttendType = type;
                me.GiveMoney((EMoneyType)row.GainResType, row.GainResCnt);
                g.Point += row.GainResCnt;
                new GuildSign_Ack
                {
                    SignType = 1, SignMsg = me.AttendSigned, SignTypeInfo = me.AttendType, CurrentMoneyNum = me.Cubic,
                    CurrentGuildPoint = (int)me.Get(EMoneyType.eUserDonatePoint), GuildPoint = g.Point,
                }.Serialize(r.Out);
            }
        }

        /// <summary>A GuildAttend row's gift once a week: a signed day's (1..7), or the last row's once every day is signed.</summary>
        [Handles(EEventID.LJGuildAwardGiftCmd)]
        static void GuildAwardGift(Request r)
        {
            Account me = r.Account;
            int index = 0;
            r.In.Get(ref index);
            var rows = ConfigMgr.getInstance().getList<GuildAttend_config>();
            var row = ConfigMgr.getInstance().getByEntry<GuildAttend_config>(index) as GuildAttend_config;
            me.AttendToday();
            int bit = 1 << (index - 1), week = (1 << (rows.Count - 1)) - 1;
            if (MyGuild(r) == null) r.Error = JError.Error_NotInGuild;
            else if (row == null || index < 1) r.Error = JError.Error_ThisDayNotSign;
            else if ((me.AttendDrawn & bit) != 0) r.Error = JError.Error_ThisSignAwardIsAlreadyGet;
            else if (index == rows.Count && (me.AttendSigned & week) != week) r.Error = JError.Error_ThisWeekNotSignCompletly;
            else if (index < rows.Count && (me.AttendSigned & bit) == 0) r.Error = JError.Error_ThisDayNotSign;
            else
            {
                me.AttendDrawn |= bit;
                var drop = new JDropInfo();
                var money = new List<JMoneyInfo>();
                GiveReward(me, row.RewardType, row.RewardId, row.RewardCount, drop, money);
                r.Out.Put(index).Put(me.AttendDrawn).Put(drop).Put(money);
            }
        }

        /// <summary>The workshop one level up, below the guild's level, for its GuildLv row's GongbangReqPoint of the guild's points.</summary>
        [Handles(EEventID.eGuildGongbangLvUp_REQ)]
        static void GuildGongbangLvUp(Request r)
        {
            Guild g = Mastered(r);
            if (g == null) return;
            var now = ConfigMgr.getInstance().getByEntry<GuildLv_config>(g.GongbangLv) as GuildLv_config;
            if (now == null || ConfigMgr.getInstance().getByEntry<GuildLv_config>(g.GongbangLv + 1) == null) r.Error = JError.eFRET_GUILD_MAX_LV;
            else if (g.GongbangLv >= g.Lv) r.Error = JError.eFRET_GUILD_LV_GONGBANG_LV;
            else if (g.Point < now.GongbangReqPoint) r.Error = JError.eFRET_GuildDonatePoint_NO_ENOUGH;
            else
            {
                g.Point -= now.GongbangReqPoint;
                g.GongbangLv++;
                r.Out.Put(g.Point);
            }
        }

        /// <summary>An opened skill one level up, below the workshop's level, for its level's GuildLv row's GongbangSkillReqPoint.</summary>
        [Handles(EEventID.eGuildGongbangSkillLvUp_REQ)]
        static void GuildGongbangSkillLvUp(Request r)
        {
            byte idx = 0;
            r.In.Get(ref idx);
            Guild g = Mastered(r);
            if (g == null) return;
            Dictionary<byte, byte> skills = g.Skills();
            var now = skills.TryGetValue(idx, out byte lv) ? ConfigMgr.getInstance().getByEntry<GuildLv_config>(lv) as GuildLv_config : null;
            if (now == null || ConfigMgr.getInstance().getByEntry<GuildLv_config>(lv + 1) == null) r.Error = JError.eFRET_GUILD_MAX_LV;
            else if (lv >= g.GongbangLv) r.Error = JError.eFRET_GONGBANG_LV_SKILL_LV;
            else if (g.Point < now.GongbangSkillReqPoint) r.Error = JError.eFRET_GuildDonatePoint_NO_ENOUGH;
            else
            {
                g.Point -= now.GongbangSkillReqPoint;
                g.SkillLv[idx] = (byte)(lv + 1);
                r.Out.Put(idx).Put(g.Point);
            }
        }

        // ---- post reward teams (PageGuildPostReward) --------------------------------------------

        /// <summary>A team's members at most: the client's PostRewardGuildListItem.MAX_MEMBER_COUNT.</summary>
        const int PostTeamMax = 3;

        /// <summary>The account out of its team of the guild (a member that leaves the guild too); the captain's leaving ends the team.</summary>
        static void LeavePostTeam(Guild g, long uid)
        {
            PostTeam team = PostTeamOf(g, uid);
            if (team == null) return;
            if (team.Members[0] == uid) g.PostTeams.Remove(team);
            else team.Members.Remove(uid);
        }

        static PostTeam PostTeamOf(Guild g, long uid) => g == null ? null : g.PostTeams.FirstOrDefault(t => t.Members.Contains(uid));

        /// <summary>The GuildTask row whose LvRange ("min|max") holds the level: the member's target.</summary>
        static int PostTask(int level)
        {
            foreach (GuildTask_config row in ConfigMgr.getInstance().getList<GuildTask_config>())
            {
                string[] range = row.LvRange.Split('|');
                if (range.Length == 2 && int.Parse(range[0]) <= level && level <= int.Parse(range[1])) return row.ID;
            }
            return 0;
        }

        static LJGuildTaskMemberInfo PostMember(Request r, PostTeam t, long uid)
        {
            Account a = r.Accounts.ByUid(uid);
            var info = new LJGuildTaskMemberInfo
            {
                AccountId = uid, TeamId = t.Id, TaskType = t.Type, Name = a.Nick, IsCaptain = t.Members[0] == uid,
                BossId = PostTask(a.Level), TaskEndTime = t.End,
            };
            foreach (long unit in a.FightTeam)
                if (a.Units.TryGetValue(unit, out Unit u))
                    info.UnitList.Add(new LJGuildTaskUnit { ConfigId = u.Id, Level = ConfigMgrHelper.GetUnitLv(u.Exp) });
            return info;
        }

        static List<LJGuildTaskMemberInfo> PostMembers(Request r, PostTeam t) => t == null ? new List<LJGuildTaskMemberInfo>() : t.Members.Select(uid => PostMember(r, t, uid)).ToList();

        /// <summary>The guild's teams, each named by its captain.</summary>
        [Handles(EEventID.LJGuildTaskGetTeamList_C2S)]
        static void GuildTaskGetTeamList(Request r)
        {
            Guild g = MyGuild(r);
            if (g == null) { r.Error = JError.Error_NotInGuild; return; }
            var reply = new GuildTaskGetTeamList_S2C();
            foreach (PostTeam t in g.PostTeams)
            {
                Account captain = r.Accounts.ByUid(t.Members[0]);
                reply.TeamInfos.Add(new LJGuildTaskTeamInfo { TeamId = t.Id, TaskType = t.Type, TeamIcon = captain.MainUnitId(), TeamName = captain.Nick, NumberCount = t.Members.Count });
            }
            reply.Serialize(r.Out);
        }

        /// <summary>The members of the account's team (none when it is in no team).</summary>
        [Handles(EEventID.LJGuildTaskGetMyTeamInfo_C2S)]
        static void GuildTaskGetMyTeamInfo(Request r)
        {
            Guild g = MyGuild(r);
            if (g == null) { r.Error = JError.Error_NotInGuild; return; }
            new GuildTaskGetMyTeamInfo_S2C { MemberInfos = PostMembers(r, PostTeamOf(g, r.Account.UID)) }.Serialize(r.Out);
        }

        /// <summary>A new team of a GuildTask_reward row's task with the account its captain, for the row's Consume.</summary>
        [Handles(EEventID.LJGuildTaskPublish_C2S)]
        static void GuildTaskPublish(Request r)
        {
            Account me = r.Account;
            byte type = Read<GuildTaskPublish_C2S>(r).TaskType;
            Guild g = MyGuild(r);
            var row = ConfigMgr.getInstance().getByEntry<GuildTask_reward_config>(type) as GuildTask_reward_config;
            if (g == null) { r.Error = JError.Error_NotInGuild; return; }
            if (PostTeamOf(g, me.UID) != null) { r.Error = JError.Error_GuildTaskYouAlreadyInTeam; return; }
            if (row == null) { r.Error = JError.Error_GuildTaskNotExit; return; }
            List<JRewardInfo> cost = ConfigMgrHelper.GetRewardFromString(row.Consume);
            foreach (JRewardInfo c in cost)
            {
                EMoneyType kind = (EMoneyType)c.m_byRewardType;
                if (kind > EMoneyType.eMinMoney ? me.Get(kind) >= c.m_nRewardValue : me.Count(c.m_sRewardID) >= c.m_nRewardValue) continue;
                r.Error = kind == EMoneyType.eGold ? JError.eFRET_GOLD_NOT_ENOUGH : kind == EMoneyType.eCubic ? JError.eFRET_CUBIC_NO_ENOUGH : JError.eFRET_MONEY_NOT_ENOUGH;
                return;
            }
            var reply = new GuildTaskPublish_S2C();
            foreach (JRewardInfo c in cost)
            {
                EMoneyType kind = (EMoneyType)c.m_byRewardType;
                if (kind > EMoneyType.eMinMoney) { me.Pay(kind, c.m_nRewardValue); reply.MoneyInfos.Add(MoneyInfo(me, kind)); }
                else me.TakeItem(c.m_sRewardID, c.m_nRewardValue);
            }
            var team = new PostTeam { Id = me.NewUid(), Type = type, End = DateTime.Now.AddSeconds(StaticVar.GuildTaskTime) };
            team.Members.Add(me.UID);
            g.PostTeams.Add(team);
            Server.Log($"GameServer: guild \"{g.Name}\" post reward: \"{me.Nick}\" publishes task {type}, team {team.Id}");
            reply.MemberInfo = PostMember(r, team, me.UID);
            reply.Serialize(r.Out);
        }

        /// <summary>The account into a team of its guild that has room.</summary>
        [Handles(EEventID.LJGuildTaskJoinTeam_C2S)]
        static void GuildTaskJoinTeam(Request r)
        {
            long id = Read<GuildTaskJoinTeam_C2S>(r).TeamId;
            Guild g = MyGuild(r);
            PostTeam team = g == null ? null : g.PostTeams.FirstOrDefault(t => t.Id == id);
            if (g == null) r.Error = JError.Error_NotInGuild;
            else if (PostTeamOf(g, r.Account.UID) != null) r.Error = JError.Error_GuildTaskYouAlreadyInTeam;
            else if (team == null) r.Error = JError.Error_GuildTaskPointTeamNotExist;
            else if (team.Members.Count >= PostTeamMax) r.Error = JError.Error_GuildTaskTeamNumAlreadyReachTopLimit;
            else
            {
                team.Members.Add(r.Account.UID);
                Server.Log($"GameServer: guild \"{g.Name}\" post reward: \"{r.Account.Nick}\" joins team {id}");
                new GuildTaskJoinTeam_S2C { TeamId = id, MemberInfos = PostMembers(r, team) }.Serialize(r.Out);
            }
        }

        /// <summary>The account out of its team; the captain's leaving ends the team.</summary>
        [Handles(EEventID.LJGuildTaskExitTeam_C2S)]
        static void GuildTaskExitTeam(Request r)
        {
            long id = Read<GuildTaskExitTeam_C2S>(r).TeamId;
            Guild g = MyGuild(r);
            PostTeam team = PostTeamOf(g, r.Account.UID);
            if (g == null) r.Error = JError.Error_NotInGuild;
            else if (team == null || team.Id != id) r.Error = JError.Error_GuildTaskNotInTeam;
            else
            {
                LeavePostTeam(g, r.Account.UID);
                new GuildTaskExitTeam_S2C { TeamId = id }.Serialize(r.Out);
            }
        }
    }
}
