/*
 * Declares callback signatures for multiplayer presence events, each keyed by a Proud HostID:
 * entry of the local peer, another player's arrival with appearance and profile data, hero and
 * weapon changes, movement, header text and departure.
 */
using UnityEngine;
using Nettention.Proud;

namespace FenviDex
{
	public delegate void OnSelfEnter(Nettention.Proud.HostID id);
	
	public delegate void OnPlayerEnter(Nettention.Proud.HostID id, int unit_id, string org_res, int upgStep, UnityEngine.Vector3 pos, string player_name ,string guild_name,int perEquipID, int perEquipScore ,long accountId ,string playerNameBg , int nobilityLv , int rankTitle);
	
	public delegate void OnPlayerChangeMainHero(Nettention.Proud.HostID id , int unitId, int upstep,int personalWeaponId ,int personalWeaponGrade);
	/// <summary>
	/// Its parameter list matches OnPlayerChangeMainHero, so one handler method can be bound to
	/// both delegate types.
	/// </summary>
	public delegate void OnPlayerChangeMainHeroPersonalWeaponChange(Nettention.Proud.HostID id ,int unitId , int upstep , int personalWeaponId , int personalWeaponGrade);
	
	public delegate void OnPlayerMove(Nettention.Proud.HostID id, UnityEngine.Vector3 pos);
	
	// 멀티 플레이어 머리 정보
	public delegate void OnPlayerHeaderInfoChange( Nettention.Proud.HostID id , string msg );

	public delegate void OnPlayerLeave(Nettention.Proud.HostID id);
}
