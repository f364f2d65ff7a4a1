/*
 * Declares the IDs of fifteen client-to-server calls and the array listing them. Client and server
 * must agree on every number, and each ID declared here must also appear in RmiIDList.
 */
using Nettention.Proud;

namespace C2S{
	public class Common
	{
		/// <summary>
		/// The IDs run consecutively from 3001 to 3015, apart from the C2C IDs that start at 2001.
		/// </summary>
		public const RmiID PVPMatchStart = (RmiID)3001;
		public const RmiID PVP_TestJoin = (RmiID)3002;
		public const RmiID PVPLeave_NOT = (RmiID)3003;
		public const RmiID PVPFinish_REQ = (RmiID)3004;
		public const RmiID PVPBotFinish_REQ = (RmiID)3005;
		public const RmiID PVPLoadingFinish_NOT = (RmiID)3006;
		public const RmiID HeartBeat_NOT = (RmiID)3007;
		public const RmiID C2SPingTime = (RmiID)3008;
		public const RmiID BetLogin = (RmiID)3009;
		public const RmiID BetQuickMatch = (RmiID)3010;
		public const RmiID BetMatchCancel = (RmiID)3011;
		public const RmiID BetSetTeam = (RmiID)3012;
		public const RmiID BetPrepareFinish = (RmiID)3013;
		public const RmiID BetLoadingFinish_NOT = (RmiID)3014;
		public const RmiID BetFinish = (RmiID)3015;
		/// <summary>
		/// Holds all fifteen IDs above in declaration order. A newly added ID must be appended here
		/// too.
		/// </summary>
		public static RmiID[] RmiIDList=new RmiID[] {PVPMatchStart,PVP_TestJoin,PVPLeave_NOT,PVPFinish_REQ,PVPBotFinish_REQ,PVPLoadingFinish_NOT,HeartBeat_NOT,C2SPingTime,BetLogin,BetQuickMatch,BetMatchCancel,BetSetTeam,BetPrepareFinish,BetLoadingFinish_NOT,BetFinish};
	}
	
	
}
