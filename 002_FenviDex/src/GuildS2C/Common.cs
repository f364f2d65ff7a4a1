/*
 * Declares the numeric message IDs for guild-war messages as RmiID constants, numbered one after
 * another from 6001 to 6026, and gathers all 26 of them in one array. Each constant is cast from a
 * plain integer, so the number alone decides which message a name refers to. The constants and the
 * array have to change together: a new message needs both its own constant and an entry in
 * RmiIDList.
 */
using Nettention.Proud;

namespace GuildS2C
{
    /// <summary>
    /// Holds only constants and one static array, so callers use it without creating an instance.
    /// </summary>
    public class Common // 길드전 서버 들어오는 패킷 
    {
        /// <summary>
        /// The IDs run from 6001 to 6026 with no gaps, so a new message would take 6027. Giving two
        /// names the same number would make them one message ID.
        /// </summary>
        public const RmiID GWarLogin_ACK = (RmiID)6001;
        public const RmiID GWarMatchApply_ACK = (RmiID)6002;
        public const RmiID GWarBuffDonateList_ACK = (RmiID)6003;
        public const RmiID GWarBuffDonate_ACK = (RmiID)6004;
        public const RmiID GWarMatchCancel_ACK = (RmiID)6005;
        public const RmiID GWarBattleJoin_ACK = (RmiID)6006;
        public const RmiID GWarBattleJoin_NOT = (RmiID)6007;
        public const RmiID GWarBattleMove_NOT = (RmiID)6008;
        public const RmiID GWarBattlePVPStart_NOT = (RmiID)6009;
        public const RmiID GWarBattlePVPFinish_NOT = (RmiID)6010;
        public const RmiID GWarBattleSkillMagicEye_NOT = (RmiID)6011;
        public const RmiID GWarBattleSkillMeteo_NOT = (RmiID)6012;
        public const RmiID GWarBattleFinish_NOT = (RmiID)6013;
        public const RmiID GWarBattleLeave_ACK = (RmiID)6014;
        public const RmiID GWarBattleLeave_NOT = (RmiID)6015;
        public const RmiID GWarBattlePVPFinishUserUpdate_NOT = (RmiID)6016;
        public const RmiID GWarBattleScore_NOT = (RmiID)6017;
        public const RmiID GWarBattleSkillMagicEyeFinish_NOT = (RmiID)6018;
        public const RmiID GWarBattleSkillSoldierRecovery_NOT = (RmiID)6019;
        public const RmiID GWarBattlePing_NOT = (RmiID)6020;
        public const RmiID GWarBattleSkillHaste_ACK = (RmiID)6021;
        public const RmiID GWarUserHistory_ACK = (RmiID)6022;
        public const RmiID GWarBattlePVPAllLoadingFinish_NOT = (RmiID)6023;
        public const RmiID GWarBattleSkillMagicEye_ACK = (RmiID)6024;
        public const RmiID GWarBattleSkillMeteo_ACK = (RmiID)6025;
        public const RmiID GWarLoginDualConnect_NOT = (RmiID)6026;

        /// <summary>
        /// Lists each constant above exactly once, in ascending ID order. Unlike the constants, it
        /// is a static field, so the array is built once when the class is first used.
        /// </summary>
        public static RmiID[] RmiIDList =
        {
            GWarLogin_ACK,
            GWarMatchApply_ACK,
            GWarBuffDonateList_ACK,
            GWarBuffDonate_ACK,
            GWarMatchCancel_ACK,
            GWarBattleJoin_ACK,
            GWarBattleJoin_NOT,
            GWarBattleMove_NOT,
            GWarBattlePVPStart_NOT,
            GWarBattlePVPFinish_NOT,
            GWarBattleSkillMagicEye_NOT,
            GWarBattleSkillMeteo_NOT,
            GWarBattleFinish_NOT,
            GWarBattleLeave_ACK,
            GWarBattleLeave_NOT,
            GWarBattlePVPFinishUserUpdate_NOT,
            GWarBattleScore_NOT,
            GWarBattleSkillMagicEyeFinish_NOT,
            GWarBattleSkillSoldierRecovery_NOT,
            GWarBattlePing_NOT,
            GWarBattleSkillHaste_ACK,
            GWarUserHistory_ACK,
            GWarBattlePVPAllLoadingFinish_NOT,
            GWarBattleSkillMagicEye_ACK,
            GWarBattleSkillMeteo_ACK,
            GWarLoginDualConnect_NOT
        };
    }
}
