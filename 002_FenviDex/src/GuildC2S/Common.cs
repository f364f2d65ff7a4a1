/*
 * Names the thirteen message IDs of the GuildC2S interface, 7001 to 7013, and collects them into
 * one array.
 */
using JP2P;
using JEvtSys;
using Nettention.Proud;

namespace GuildC2S 
{
    public class Common
    {
        /// <summary>
        /// The IDs run consecutively from 7001. RmiIDList refers to these constants by name, so a
        /// renumbered constant is picked up by the list automatically. A new ID must still be
        /// appended to the list by hand.
        /// </summary>
        public const RmiID GWarLogin_REQ = (RmiID)7001;
        public const RmiID GWarMatchApply_REQ = (RmiID)7002;
        public const RmiID GWarBuffDonateList_REQ = (RmiID)7003;
        public const RmiID GWarBuffDonate_REQ = (RmiID)7004;
        public const RmiID GWarMatchCancel_REQ = (RmiID)7005;
        public const RmiID GWarBattleJoin_REQ = (RmiID)7006;
        public const RmiID GWarBattleMove_REQ = (RmiID)7007;
        public const RmiID GWarBattlePVPFinish_REQ = (RmiID)7008;
        public const RmiID GWarBattleSkillCast_REQ = (RmiID)7009;
        public const RmiID GWarBattleLeave_REQ = (RmiID)7010;
        public const RmiID GWarUserHistory_REQ = (RmiID)7011;
        public const RmiID GWarBattlePVPLoadingFinish_NOT = (RmiID)7012;
        public const RmiID HeartBeat_NOT = (RmiID)7013;
        /// <summary>
        /// RmiIDList holds every request ID of this interface, in order.
        /// </summary>
        public static RmiID[] RmiIDList = new RmiID[] {
            GWarLogin_REQ,
            GWarMatchApply_REQ,
            GWarBuffDonateList_REQ,
            GWarBuffDonate_REQ,
            GWarMatchCancel_REQ,
            GWarBattleJoin_REQ,
            GWarBattleMove_REQ,
            GWarBattlePVPFinish_REQ,
            GWarBattleSkillCast_REQ,
            GWarBattleLeave_REQ,
            GWarUserHistory_REQ,
            GWarBattlePVPLoadingFinish_NOT,
            HeartBeat_NOT,
        };
    }
}
