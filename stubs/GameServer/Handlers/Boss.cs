// Stand-in for the game server's side of the boss group: the account's team raid plays of the day,
// which the boss server stand-in (stubs/BossServer) counts at each battle's end and checks at a
// room's start (static_var's TeamRaidMaxEnterTimes; a 0 there sets no limit).
using System;
using FastBuf;

namespace GameServer
{
    public partial class Account
    {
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
}
