// Stand-in for the game server's troops (parties) and blood teams: create, list, apply, agree or
// refuse, invite by a friend, kick, hand over, leave; a blood team made of a troop's members. The
// members learn of each other's moves through the chat server's Troop*/BloodBrother* relays and the
// next troop info they ask for. Troop_config gives each troop type's level and member limits.
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuf;
using JEvtSys;

namespace GameServer
{
    /// <summary>
    /// Keeps troops and blood teams as plain fields on Account objects: a troop lives on its
    /// leader, whose UID is the troop id each member stores in Troop, and TroopLeader accepts an id
    /// only while that account still names itself as leader. Handlers deserialize their request,
    /// check through CanJoin or LeaderAsked, set r.Error and return on a failure, and otherwise
    /// change the accounts and serialize a reply built by TroopOf. When the leader leaves,
    /// LeaveTroop moves the member and application lists to the first remaining member. That is why
    /// HandOverCaption first puts the new leader at index 0 and the old one at index 1, then has
    /// the old leader leave and rejoin. A blood team takes one more than the highest BloodTeam id
    /// in the store, stamps that id and the captain on every member, and keeps the member list only
    /// on the captain, so dissolving walks the captain's list to clear each member.
    /// </summary>
    public class TroopApply
    {
        public long Account;
        public DateTime Time;
    }

    public partial class Account
    {
        /// <summary>The troop the account is in: its leader's UID (the troop id); 0 for none.</summary>
        public long Troop;
        // on the leader's account: the troop itself
        public int TroopType;
        public int TroopMinLevel;
        public int TroopMaxLevel;
        public List<long> TroopMembers = new List<long>();
        public List<TroopApply> TroopApplies = new List<TroopApply>();
        /// <summary>The blood team the account is in (0: none); the team is kept on its captain.</summary>
        public int BloodTeam;
        public long BloodCaptain;
        public string BloodTeamName = "";
        public List<long> BloodMembers = new List<long>();
    }

    static partial class Handlers
    {
        static Account TroopLeader(Request r, long troopId)
        {
            Account l = r.Accounts.ByUid(troopId);
            return l != null && l.Troop == l.UID ? l : null;
        }

        static int TroopLimit(int type)
        {
            var cfg = ConfigMgr.getInstance().getByEntry<Troop_config>(type) as Troop_config;
            return cfg == null ? 0 : cfg.TeamNum;
        }

        static TroopMemberInfo TroopMember(Account a, bool caption) => new TroopMemberInfo
        {
            AccountId = a.UID, IsCaption = caption, Level = a.Level, NickName = a.Nick, isonline = true,
            UnitId = a.FightTeam.Where(a.Units.ContainsKey).Select(u => (int)a.Units[u].Id).DefaultIfEmpty(0).First(),
            units = a.FightTeam.Where(a.Units.ContainsKey).Select(u => (int)a.Units[u].Id).ToList(),
        };

        /// <summary>The troop as the client shows it (an empty one when the account is in none).</summary>
        static TroopInfo TroopOf(Request r, Account asker, Account leader)
        {
            var info = new TroopInfo();
            if (leader == null) return info;
            info.TroopId = leader.UID;
            info.TroopType = leader.TroopType;
            info.MinLevel = leader.TroopMinLevel;
            info.MaxLevel = leader.TroopMaxLevel;
            foreach (long m in leader.TroopMembers)
            {
                Account a = r.Accounts.ByUid(m);
                if (a != null) info.list.Add(TroopMember(a, a == leader));
            }
            info.isHadReqInList = asker != null && leader.TroopApplies.Any(x => x.Account == asker.UID);
            return info;
        }

        static void JoinTroop(Account leader, Account a)
        {
            leader.TroopMembers.Add(a.UID);
            leader.TroopApplies.RemoveAll(x => x.Account == a.UID);
            a.Troop = leader.UID;
        }

        /// <summary>A member leaves; a leaving leader hands the troop to the next member.</summary>
        static void LeaveTroop(Request r, Account leader, Account a)
        {
            leader.TroopMembers.Remove(a.UID);
            a.Troop = 0;
            if (a != leader || leader.TroopMembers.Count == 0) return;
            Account next = r.Accounts.ByUid(leader.TroopMembers[0]);
            next.TroopType = leader.TroopType;
            next.TroopMinLevel = leader.TroopMinLevel;
            next.TroopMaxLevel = leader.TroopMaxLevel;
            next.TroopMembers = leader.TroopMembers;
            next.TroopApplies = leader.TroopApplies;
            leader.TroopMembers = new List<long>();
            leader.TroopApplies = new List<TroopApply>();
            foreach (long m in next.TroopMembers) r.Accounts.ByUid(m).Troop = next.UID;
        }

        [Handles(EEventID.LJGetTroopInfo_C2S)]
        static void GetTroopInfo(Request r)
        {
            var req = new GetTroopInfo_C2S();
            req.Deserialize(r.In);
            new GetTroopInfo_S2C { info = TroopOf(r, r.Account, TroopLeader(r, r.Account.Troop)), openui = req.openui }.Serialize(r.Out);
        }

        [Handles(EEventID.LJGetTroopList_C2S)]
        static void GetTroopList(Request r)
        {
            var req = new GetTroopList_C2S();
            req.Deserialize(r.In);
            var res = new GetTroopList_S2C { TroopType = req.TroopType };
            foreach (Account l in r.Accounts.All.Where(a => a.Troop == a.UID && a.TroopType == req.TroopType && a != r.Account))
                if (l.TroopMembers.Count < TroopLimit(l.TroopType) && r.Account.Level >= l.TroopMinLevel && r.Account.Level <= l.TroopMaxLevel)
                    res.list.Add(TroopOf(r, r.Account, l));
            res.Serialize(r.Out);
        }

        /// <summary>Who waits on troops of a type: the accounts with an application to one (looking for a
        /// leader) and the troops with room (looking for members).</summary>
        [Handles(EEventID.LJRefreshWaitCount_C2S)]
        static void RefreshWaitCount(Request r)
        {
            var req = new RefreshWaitCount_C2S();
            req.Deserialize(r.In);
            var troops = r.Accounts.All.Where(a => a.Troop == a.UID && a.TroopType == req.TroopType).ToList();
            new RefreshWaitCount_S2C
            {
                WaitCaptionCount = troops.SelectMany(l => l.TroopApplies).Select(x => x.Account).Distinct().Count(),
                WaitMembercount = troops.Count(l => l.TroopMembers.Count < TroopLimit(l.TroopType)),
                isReqForAutoMatch = req.isReqForAutoMatch,
            }.Serialize(r.Out);
        }

        [Handles(EEventID.LJCreateTroop_C2S)]
        static void CreateTroop(Request r)
        {
            var req = new CreateTroop_C2S();
            req.Deserialize(r.In);
            Account a = r.Account;
            var cfg = ConfigMgr.getInstance().getByEntry<Troop_config>(req.TroopType) as Troop_config;
            if (cfg == null) { r.Error = JError.eFRET_TroopNotExist; return; }
            if (TroopLeader(r, a.Troop) != null) { r.Error = JError.eFRET_TroopAlreadyTroop; return; }
            if (a.Level < cfg.Level) { r.Error = JError.eFRET_TroopNotEnoughLevel; return; }
            a.TroopType = req.TroopType;
            a.TroopMinLevel = cfg.Level;
            a.TroopMaxLevel = ConfigMgrHelper.GetAccountLv(int.MaxValue);
            a.TroopMembers = new List<long>();
            a.TroopApplies = new List<TroopApply>();
            JoinTroop(a, a);
            new CreateTroop_S2C { info = TroopOf(r, a, a) }.Serialize(r.Out);
        }

        /// <summary>Checks an account may join the leader's troop: the error, or OK.</summary>
        static JError CanJoin(Request r, Account leader, Account a)
        {
            if (leader == null) return JError.eFRET_TroopNotExist;
            if (TroopLeader(r, a.Troop) != null) return JError.eFRET_TroopAlreadyTroop;
            if (leader.TroopMembers.Count >= TroopLimit(leader.TroopType)) return JError.eFRET_TroopMemberFull;
            if (a.Level < leader.TroopMinLevel || a.Level > leader.TroopMaxLevel) return JError.eFRET_TroopNotEnoughLevel;
            return JError.eFRET_OK;
        }

        [Handles(EEventID.LJApplyJoinTroop_C2S)]
        static void ApplyJoinTroop(Request r)
        {
            var req = new ApplyJoinTroop_C2S();
            req.Deserialize(r.In);
            Account leader = TroopLeader(r, req.TroopId);
            r.Error = CanJoin(r, leader, r.Account);
            if (r.Error == JError.eFRET_OK && leader.TroopApplies.Any(x => x.Account == r.Account.UID)) r.Error = JError.eFRET_TroopAlreadyApply;
            if (r.Error != JError.eFRET_OK) return;
            leader.TroopApplies.Add(new TroopApply { Account = r.Account.UID, Time = DateTime.Now });
            new ApplyJoinTroop_S2C { info = TroopOf(r, r.Account, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJGetApplyList_C2S)]
        static void GetApplyList(Request r)
        {
            var req = new GetApplyList_C2S();
            req.Deserialize(r.In);
            Account leader = TroopLeader(r, req.TroopId);
            if (leader == null) { r.Error = JError.eFRET_TroopNotExist; return; }
            var res = new GetApplyList_S2C();
            foreach (TroopApply x in leader.TroopApplies)
            {
                Account a = r.Accounts.ByUid(x.Account);
                if (a == null) continue;
                TroopMemberInfo m = TroopMember(a, false);
                res.list.Add(new TroopApplyInfo { AccountId = a.UID, Level = m.Level, UnitId = m.UnitId, NickName = a.Nick, time = x.Time });
            }
            res.Serialize(r.Out);
        }

        static Account LeaderAsked(Request r)
        {
            Account leader = TroopLeader(r, r.Account.Troop);
            if (leader == null) r.Error = JError.eFRET_TroopNotExist;
            else if (leader != r.Account) { r.Error = JError.eFRET_TroopNotCaption; leader = null; }
            return leader;
        }

        [Handles(EEventID.LJAgreeApply_C2S)]
        static void AgreeApply(Request r)
        {
            var req = new AgreeApply_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r), a = r.Accounts.ByUid(req.AccountId);
            if (leader == null) return;
            if (a == null || !leader.TroopApplies.Any(x => x.Account == a.UID)) { r.Error = JError.eFRET_TroopNotTroopMember; return; }
            r.Error = CanJoin(r, leader, a);
            if (r.Error != JError.eFRET_OK) { if (r.Error != JError.eFRET_TroopMemberFull) leader.TroopApplies.RemoveAll(x => x.Account == a.UID); return; }
            JoinTroop(leader, a);
            new AgreeApply_S2C { info = TroopOf(r, leader, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJRefuseApply_C2S)]
        static void RefuseApply(Request r)
        {
            var req = new RefuseApply_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r);
            if (leader == null) return;
            leader.TroopApplies.RemoveAll(x => x.Account == req.AccountId);
        }

        [Handles(EEventID.LJClearApplyList_C2S)]
        static void ClearApplyList(Request r)
        {
            Account leader = LeaderAsked(r);
            if (leader != null) leader.TroopApplies.Clear();
        }

        [Handles(EEventID.LJFriendAgree_C2S)]
        static void FriendAgree(Request r)
        {
            var req = new FriendAgree_C2S();
            req.Deserialize(r.In);
            Account leader = TroopLeader(r, req.TroopId);
            r.Error = CanJoin(r, leader, r.Account);
            if (r.Error != JError.eFRET_OK) return;
            JoinTroop(leader, r.Account);
            new FriendAgree_S2C { info = TroopOf(r, r.Account, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJUpdateTroopInfo_C2S)]
        static void UpdateTroopInfo(Request r)
        {
            var req = new UpdateTroopInfo_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r);
            if (leader == null) return;
            if (TroopLimit(req.TroopType) == 0) { r.Error = JError.eFRET_TroopNotExist; return; }
            leader.TroopType = req.TroopType;
            leader.TroopMinLevel = req.MinLevel;
            leader.TroopMaxLevel = req.MaxLevel;
            new UpdateTroopInfo_S2C { info = TroopOf(r, leader, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJKickTroop_C2S)]
        static void KickTroop(Request r)
        {
            var req = new KickTroop_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r), a = r.Accounts.ByUid(req.AccountId);
            if (leader == null) return;
            if (a == null || a == leader || !leader.TroopMembers.Contains(a.UID)) { r.Error = JError.eFRET_TroopNotTroopMember; return; }
            LeaveTroop(r, leader, a);
            new KickTroop_S2C { info = TroopOf(r, leader, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJHandOverCaption_C2S)]
        static void HandOverCaption(Request r)
        {
            var req = new HandOverCaption_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r), a = r.Accounts.ByUid(req.AccountId);
            if (leader == null) return;
            if (a == null || a == leader || !leader.TroopMembers.Contains(a.UID)) { r.Error = JError.eFRET_TroopNotTroopMember; return; }
            leader.TroopMembers.Remove(a.UID);
            leader.TroopMembers.Insert(0, a.UID);
            leader.TroopMembers.Remove(leader.UID);
            leader.TroopMembers.Insert(1, leader.UID);
            LeaveTroop(r, leader, leader);
            JoinTroop(a, leader);
            new HandOverCaption_S2C { info = TroopOf(r, leader, a) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJExitTroop_C2S)]
        static void ExitTroop(Request r)
        {
            Account leader = TroopLeader(r, r.Account.Troop);
            if (leader == null || !leader.TroopMembers.Contains(r.Account.UID)) { r.Error = JError.eFRET_TroopNotTroopMember; return; }
            LeaveTroop(r, leader, r.Account);
        }

        static LJBloodTeamInfo BloodTeamOf(Request r, Account a)
        {
            var info = new LJBloodTeamInfo();
            Account captain = r.Accounts.ByUid(a.BloodCaptain);
            if (a.BloodTeam == 0 || captain == null) return info;
            info.teamId = captain.BloodTeam;
            info.TeamName = captain.BloodTeamName;
            foreach (long m in captain.BloodMembers)
            {
                Account b = r.Accounts.ByUid(m);
                if (b != null) info.NumberInfos.Add(new LJBloodTeamMumber { AccountId = b.UID, IsCaptain = b == captain, CharName = b.Nick, Level = b.Level, LastTime = DateTime.Now, ConfigId = b.Info().m_sUnitID });
            }
            return info;
        }

        /// <summary>A blood team of the troop's members: the leader asks, each member must be in the troop
        /// and in no blood team yet.</summary>
        [Handles(EEventID.LJCreateBloodTeam_C2S)]
        static void CreateBloodTeam(Request r)
        {
            var req = new CreateBloodTeam_C2S();
            req.Deserialize(r.In);
            Account leader = LeaderAsked(r);
            if (leader == null) return;
            var members = new List<Account> { leader };
            foreach (long m in req.Mumbers.Where(m => m != leader.UID))
            {
                Account b = r.Accounts.ByUid(m);
                if (b == null || !leader.TroopMembers.Contains(m)) { r.Error = JError.eFRET_TroopNotTroopMember; return; }
                members.Add(b);
            }
            if (leader.BloodTeam != 0) { r.Error = JError.Error_AlreadyInBloodTeam; return; }
            if (members.Any(b => b.BloodTeam != 0)) { r.Error = JError.Error_NumberAlreadyInBloodTeam; return; }
            int id = r.Accounts.All.Max(b => b.BloodTeam) + 1;
            leader.BloodTeamName = req.TeamName;
            leader.BloodMembers = members.Select(b => b.UID).ToList();
            foreach (Account b in members) { b.BloodTeam = id; b.BloodCaptain = leader.UID; }
            Server.Log("GameServer: blood team " + id + " \"" + req.TeamName + "\": " + string.Join(", ", members.Select(b => b.Nick)));
            new CreateBloodTeam_S2C { TeamInfo = BloodTeamOf(r, leader) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJGetBloodTeamInfos_C2S)]
        static void GetBloodTeamInfos(Request r)
        {
            new GetBloodTeamInfos_S2C { TeamInfo = BloodTeamOf(r, r.Account) }.Serialize(r.Out);
        }

        [Handles(EEventID.LJBloodBrotherDissolve_C2S)]
        static void DissolveBloodTeam(Request r)
        {
            var req = new DissolveBloodTeam_C2S();
            req.Deserialize(r.In);
            r.ReplyId = EEventID.eDissolveBloodTeam_S2C;
            Account a = r.Account, captain = r.Accounts.ByUid(a.BloodCaptain);
            if (a.BloodTeam == 0 || a.BloodTeam != req.teamId || captain == null) { r.Error = JError.Error_NotInBloodTeam; return; }
            foreach (long m in captain.BloodMembers)
            {
                Account b = r.Accounts.ByUid(m);
                if (b != null) { b.BloodTeam = 0; b.BloodCaptain = 0; }
            }
            captain.BloodMembers = new List<long>();
        }
    }
}
