/*
 * Lists the S2C remote call IDs, 4001 to 4018, as named RmiID constants, and gathers the same
 * values in RmiIDList. Code that needs the IDs by name reads the constants, and code that needs
 * the whole set reads the list.
 */
using JP2P;
using JEvtSys;
using Nettention.Proud;

namespace S2C
{
    public class Common
    {
        /// <summary>
        /// Each constant is its name's RmiID. A stub and proxy that use these names must agree on
        /// the numbers, or messages reach the wrong handler.
        /// </summary>
        public const Nettention.Proud.RmiID PVPMatchResult = (Nettention.Proud.RmiID)4001;
        public const Nettention.Proud.RmiID PVPFinish_ACK = (Nettention.Proud.RmiID)4002;
        public const Nettention.Proud.RmiID PVPAllLoadingFinish_NOT = (Nettention.Proud.RmiID)4003;
        public const Nettention.Proud.RmiID S2CPingTime = (Nettention.Proud.RmiID)4004;
        public const Nettention.Proud.RmiID BetLogin_ACK = (Nettention.Proud.RmiID)4005;
        public const Nettention.Proud.RmiID BetError_ACK = (Nettention.Proud.RmiID)4006;
        public const Nettention.Proud.RmiID BetBeginMatching_ACK = (Nettention.Proud.RmiID)4007;
        public const Nettention.Proud.RmiID BetMatch_ACK = (Nettention.Proud.RmiID)4008;
        public const Nettention.Proud.RmiID BetSetTeam_ACK = (Nettention.Proud.RmiID)4009;
        public const Nettention.Proud.RmiID BetBeginPrepare_ACK = (Nettention.Proud.RmiID)4010;
        public const Nettention.Proud.RmiID BetPrepareFinish_ACK = (Nettention.Proud.RmiID)4011;
        public const Nettention.Proud.RmiID BetAllLoadingFinish_NOT = (Nettention.Proud.RmiID)4012;
        public const Nettention.Proud.RmiID BetFinish_ACK = (Nettention.Proud.RmiID)4013;
        public const Nettention.Proud.RmiID BetMatch_Cancel_ACK = (Nettention.Proud.RmiID)4014;
        public const Nettention.Proud.RmiID BetTakeoff = (Nettention.Proud.RmiID)4015;
        /// <summary>
        /// BetLeava is used as spelled. Renaming it would break any code that refers to this name.
        /// </summary>
        public const Nettention.Proud.RmiID BetLeava = (Nettention.Proud.RmiID)4016;
        public const Nettention.Proud.RmiID PVPHBPause_NOT = (Nettention.Proud.RmiID)4017;
        public const Nettention.Proud.RmiID PVPHBResume_NOT = (Nettention.Proud.RmiID)4018;
        /// <summary>
        /// The array holds the eighteen IDs 4001 to 4018 in ascending order. C# requires the size
        /// literal 18 to equal the number of initializers, so adding an ID means changing both the
        /// size and the list, plus adding a matching constant.
        /// </summary>
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[18]{
            (Nettention.Proud.RmiID)4001,
            (Nettention.Proud.RmiID)4002,
            (Nettention.Proud.RmiID)4003,
            (Nettention.Proud.RmiID)4004,
            (Nettention.Proud.RmiID)4005,
            (Nettention.Proud.RmiID)4006,
            (Nettention.Proud.RmiID)4007,
            (Nettention.Proud.RmiID)4008,
            (Nettention.Proud.RmiID)4009,
            (Nettention.Proud.RmiID)4010,
            (Nettention.Proud.RmiID)4011,
            (Nettention.Proud.RmiID)4012,
            (Nettention.Proud.RmiID)4013,
            (Nettention.Proud.RmiID)4014,
            (Nettention.Proud.RmiID)4015,
            (Nettention.Proud.RmiID)4016,
            (Nettention.Proud.RmiID)4017,
            (Nettention.Proud.RmiID)4018,
        };
    }


}
