/*
 * Declares the eight PKS2C RMI IDs, consecutive values from 13001 to 13008, and collects them in
 * RmiIDList.
 */
namespace PKS2C
{
	public class Common
	{
		public const Nettention.Proud.RmiID PKLogin_NOT = (Nettention.Proud.RmiID)13001;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKSetTeam_ACK = (Nettention.Proud.RmiID)13002;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKSetTeam_NOT = (Nettention.Proud.RmiID)13003;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKStart_NOT = (Nettention.Proud.RmiID)13004;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKLeave_NOT = (Nettention.Proud.RmiID)13005;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKBattleEnd_NOT = (Nettention.Proud.RmiID)13006;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKError = (Nettention.Proud.RmiID)13007;//REMOTE_INVOKE
		public const Nettention.Proud.RmiID PKAllLoadingFinish_NOT = (Nettention.Proud.RmiID)13008;//REMOTE_INVOKE
		/// <summary>
		/// Holds the IDs in declaration order. A constant added above appears in this list only
		/// once it is also added here, and because the array is public and static, any code can
		/// change its contents at run time.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = {
			PKLogin_NOT,
			PKSetTeam_ACK,
			PKSetTeam_NOT,
			PKStart_NOT,
			PKLeave_NOT,
			PKBattleEnd_NOT,
			PKError,
			PKAllLoadingFinish_NOT,
		};
	}
}
