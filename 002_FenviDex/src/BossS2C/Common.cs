/*
 * Defines the numeric identifiers for the messages of this Nettention ProudNet remote method
 * invocation group and collects them into a single array. There are 26 constants, numbered
 * consecutively from 10001 to 10026. RmiIDList holds the same set in the same order for code that
 * needs to enumerate them. Each value is a compile-time constant, while the list is a static field
 * filled once when the class is initialized.
 */
namespace BossS2C
{
public class Common
{
    /// <summary>
    /// IDs start at 10001 and rise by one per constant. A new message should take the next unused
    /// value, 10027 here, because two constants with the same number could not be told apart by
    /// their ID.
    /// </summary>
    public const Nettention.Proud.RmiID BossMatchResult_NOT = (Nettention.Proud.RmiID)10001;
    public const Nettention.Proud.RmiID BossRaidStart_NOT = (Nettention.Proud.RmiID)10002;
    public const Nettention.Proud.RmiID BossPartyLeave_NOT = (Nettention.Proud.RmiID)10003;
    public const Nettention.Proud.RmiID BossRaidFinish_ACK = (Nettention.Proud.RmiID)10004;
    public const Nettention.Proud.RmiID BossRaidRevial_ACK = (Nettention.Proud.RmiID)10005;
    public const Nettention.Proud.RmiID BossRaidRevial_NOT = (Nettention.Proud.RmiID)10006;
    public const Nettention.Proud.RmiID BossAllLoadingFinish_NOT = (Nettention.Proud.RmiID)10007;
    public const Nettention.Proud.RmiID BossMatchStart_ACK = (Nettention.Proud.RmiID)10008;
    public const Nettention.Proud.RmiID BossLoadingFinishError_ACK = (Nettention.Proud.RmiID)10009;
    public const Nettention.Proud.RmiID BossRaidAdminHostChange_NOT = (Nettention.Proud.RmiID)10010;
    public const Nettention.Proud.RmiID RoomSetTeam_ACK = (Nettention.Proud.RmiID)10011;
    public const Nettention.Proud.RmiID RoomList_ACK = (Nettention.Proud.RmiID)10012;
    public const Nettention.Proud.RmiID RoomCreate_ACK = (Nettention.Proud.RmiID)10013;
    public const Nettention.Proud.RmiID RoomEnter_NOT = (Nettention.Proud.RmiID)10014;
    public const Nettention.Proud.RmiID RoomStart_NOT = (Nettention.Proud.RmiID)10015;
    public const Nettention.Proud.RmiID TeamSwiftMatchStart_ACK = (Nettention.Proud.RmiID)10016;
    public const Nettention.Proud.RmiID RoomLeave_NOT = (Nettention.Proud.RmiID)10017;
    public const Nettention.Proud.RmiID TeamBattleLeave_NOT = (Nettention.Proud.RmiID)10018;
    public const Nettention.Proud.RmiID TeamBattleEnd_ACK = (Nettention.Proud.RmiID)10019;
    public const Nettention.Proud.RmiID RoomError = (Nettention.Proud.RmiID)10020;
    public const Nettention.Proud.RmiID RoomAllLoadingFinish_NOT = (Nettention.Proud.RmiID)10021;
    public const Nettention.Proud.RmiID WantedList_ACK = (Nettention.Proud.RmiID)10022;
    public const Nettention.Proud.RmiID Room_Start_Up_ACK = (Nettention.Proud.RmiID)10023;
    public const Nettention.Proud.RmiID RoomReadyState_NOT = (Nettention.Proud.RmiID)10024;
    public const Nettention.Proud.RmiID RoomPing_NOT = (Nettention.Proud.RmiID)10025;
    public const Nettention.Proud.RmiID Room_Kick_NOT = (Nettention.Proud.RmiID)10026;
	/// <summary>
	/// Holds each of the 26 constants exactly once, in declaration order, so index 0 is 10001 and
	/// index 25 is 10026. A new constant must also be appended here, or it will be absent from the
	/// list.
	/// </summary>
	public static Nettention.Proud.RmiID[] RmiIDList =
	{
		BossMatchResult_NOT
,		BossRaidStart_NOT
,		BossPartyLeave_NOT
,		BossRaidFinish_ACK
,		BossRaidRevial_ACK
,		BossRaidRevial_NOT
,		BossAllLoadingFinish_NOT
,		BossMatchStart_ACK
,		BossLoadingFinishError_ACK
,		BossRaidAdminHostChange_NOT
,		RoomSetTeam_ACK
,		RoomList_ACK
,		RoomCreate_ACK
,		RoomEnter_NOT
,		RoomStart_NOT
,		TeamSwiftMatchStart_ACK
,		RoomLeave_NOT
,		TeamBattleLeave_NOT
,		TeamBattleEnd_ACK
,		RoomError
,		RoomAllLoadingFinish_NOT
,		WantedList_ACK
,		Room_Start_Up_ACK
,		RoomReadyState_NOT
,		RoomPing_NOT
,		Room_Kick_NOT
	};

}
}
