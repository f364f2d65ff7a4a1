// Stand-in for the game server's side of the boss group: the account's team raid plays of the day,
// which the boss server stand-in (stubs/BossServer) counts at each battle's end and checks at a
// room's start (static_var's TeamRaidMaxEnterTimes; a 0 there sets no limit); the raid party the
// party page sets (BossTeamSet: the boss raid's and the team raid's, one request id).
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
        /// <summary>The raid party (unit UIDs) BossTeamSet kept.</summary>
        public List<long> RaidParty = new List<long>();

        /// <summary>Team raid battles ended on TeamRaidDay.</summary>
        public short TeamRaidPlayed;
        public DateTime TeamRaidDay;

        /// <summary>The team raid battles left today (int.MaxValue with no limit set).</summary>
        public int TeamRaidPlays()
        {
            if (TeamRaidDay != DateTime.Today) { TeamRaidDay = DateTime.Today; TeamRaidPlayed = 0; }
            var vars = ConfigMgr.getInstance().getList<static_var_config>();
            int max = vars.Count > 0 ? ((static_var_config)vars[0]).TeamRaidMaxEnterTimes : 0;
            return max > 0 ? Math.Max(0, max - TeamRaidPlayed) : int.MaxValue;
        }
    }

    static partial class Handlers
    {
        /// <summary>
        /// The raid party (PageSetParty's start for PartyType.Raid and TeamRaid): each unit named
        /// must be the account's (eFRET_UNIT_NOT_EXISTS); kept, and the team answered.
        /// </summary>
        [Handles(EEventID.eBossTeamSet_REQ)]
        static void BossTeamSet(Request r)
        {
            var team = new JArenaTeamInfo();
            r.In.Get(ref team);
            var uids = new[] { team.m_nUnitUID1, team.m_nUnitUID2, team.m_nUnitUID3 }.Where(u => u != -1).ToList();
            if (uids.Any(u => !r.Account.Units.ContainsKey(u))) { r.Error = JError.eFRET_UNIT_NOT_EXISTS; return; }
            r.Account.RaidParty = uids;
            r.Out.Put(team);
            Server.Log($"GameServer: raid party of \"{r.Account.Nick}\": {string.Join(", ", uids)}");
        }
    }
}
