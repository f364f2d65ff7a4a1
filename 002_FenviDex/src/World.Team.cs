/*
 * Sets up and runs the team-based battle modes of the World component. _start_team reads both
 * sides' unit lists from Info according to eWorldType, chooses who controls each side, and spawns
 * units at FieldEvent markers. For raids, _start_team_raid places the party and the boss, and
 * _team_raid_first_scene plays the camera intro, registers units with Watcher and sets
 * fight_started. Per-frame work runs through _update_team or _update_team_raid; both end in
 * _update_timer, which sets Time.timeScale from the queued TimerEvents. Leaving raid players are
 * queued and handled by one coroutine, and only once the intro is complete.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using JDictSys;
using FenviDex;
using JClass;
using EffectSys;
using UnityEngine.UI;

public partial class World : MonoBehaviour {

	#region TEAM_START

	/// <summary>
	/// Coroutine that builds a team battle. It fills infosMy and infosOther and the control modes
	/// per eWorldType, may remap start markers, and spawns units at every FieldEvent. It then aims
	/// the camera at mainHero and sets up Watcher, effects and UI. It exits early with yield break
	/// when an arena round lacks either team, or when Combat has fewer than two users.
	/// </summary>
	IEnumerator _start_team() {

		// Stays true unless a mode below takes it from a client's admin status (non-bot PVP and
		// GuildWarPVP).
		this.isHost = true;
		// Set from room UID parity in PVP and GuildWarPVP and compared with isHost further down.
		// When the two peers' isHost values differ, exactly one of them remaps the start markers.
		bool bReverse = false;

		FieldEvent[] listFieldEvents = FindObjectsOfType<FieldEvent>();
		// Both sides default to AI control; Arena and MineRob keep that.
		UnitBattle.ControlBy eControlByMe = UnitBattle.ControlBy.AI;
		UnitBattle.ControlBy eControlByOther = UnitBattle.ControlBy.AI;

		LJFightUnitInfos infosOther = new LJFightUnitInfos();
		LJFightUnitInfos infosMy = new LJFightUnitInfos();

		// Stays -1 unless PVP sets it from the matched account; it becomes the owner UID of
		// spawned enemies.
		long accountUIDOther = -1;

		switch (eWorldType) {
			case Type.Arena: {
					// Arena teams are keyed by the current round. A missing entry on either side
					// logs an error and ends the coroutine before anything spawns.
					if (!Info.arenaBattleData.Defender.m_dictUnitInfo.TryGetValue(Info.byCurArenaRound, out infosOther)) {
						GameDebug.LogError("Empty Arena Enemy Team");
						yield break;
					}

					if (!Info.arenaBattleData.Attacker.m_dictUnitInfo.TryGetValue(Info.byCurArenaRound, out infosMy)) {
						GameDebug.LogError("Empty Arena Hero Team");
						yield break;
					}

					single.show_battle_title = true;

					// Computes hit rates from both fight points and writes them into the
					// hitSelfRate and hitOtherRate fields.
					DictMgrCommon.single.GetPVPHitRate(infosMy.FightPoint, infosOther.FightPoint, ref hitSelfRate, ref hitOtherRate);
				}
				break;

			case Type.PVP: {
					eControlByMe = UnitBattle.ControlBy.User;
					eControlByOther = UnitBattle.ControlBy.User;

					// Against a bot, this client is always host and the opponent runs on AI.
					// Otherwise host status comes from the P2P client and is handed to Watcher.
					if (Info.isBotPVP) {
						isHost = true;
						Watcher.isHost = true;
						eControlByOther = UnitBattle.ControlBy.AI;
					}
					else {
						isHost = JP2PClient.Obj.IsAdmin();
						Watcher.Activate(isHost, JP2PClient.Obj);
					}

					infosOther = Info.lenusMachingInfo.m_listUnitList;
					infosMy = Info.lenusSelfInfo.m_listUnitList;
					accountUIDOther = Info.lenusMachingInfo.m_nAccountUID;

					// Example: room UID 8 gives true and room UID 7 gives false.
					bReverse = (Info.lenusMachingInfo.m_nRoomUID % 2) == 0;

					DictMgrCommon.single.GetPVPHitRate(infosMy.FightPoint, infosOther.FightPoint, ref hitSelfRate, ref hitOtherRate);
				}
				break;

			case Type.Abyss: {
				}
				break;

			case Type.MineRob: {
					infosOther = Info.mineRobEnemyUnitList;
					infosMy = Info.mineSelfUnitList;
					eControlByMe = UnitBattle.ControlBy.AI;
					eControlByOther = UnitBattle.ControlBy.AI;
				}
				break;

			case Type.GuildWarPVP: {
					eControlByMe = UnitBattle.ControlBy.User;
					eControlByOther = UnitBattle.ControlBy.User;

					isHost = JGuildClient.Obj.IsAdmin();
					Watcher.Activate(isHost, JGuildClient.Obj);

					// Appends the entries to the Units lists of the freshly created infos.
					// Per-unit HP from the same guild-war data is applied later in StartHero and
					// StartEnemy.
					foreach(var item in Info.GuildWarManager.ownUser.m_listUnitInfo) {
						infosMy.Units.Add(item);
					}

					foreach(var item in Info.guildwarPVPEnemyInfo.m_listUnitList) {
						infosOther.Units.Add(item);
					}

					bReverse = (Info.guildwarPVPEnemyInfo.m_nRoomUID % 2) == 0;
				}
				break;

			case Type.PK: {
				}
				break;

			case Type.Combat: {
					// Combat needs two users: index 0 becomes this side and index 1 the opposing
					// side. With fewer, a system message is shown and nothing spawns.
					if (Info.CombatUsers.Count < 2) {
						PageMgr.AddSystemMessage("UI25804", string.Empty, string.Empty, string.Empty);
						yield break;
					}

					eControlByMe = UnitBattle.ControlBy.User;
					eControlByOther = UnitBattle.ControlBy.User;
					isHost = true;

					Watcher.Activate(isHost, JP2PClient.Obj);

					infosMy.Units = Info.CombatUsers[0].UnitInfos;
					infosOther.Units = Info.CombatUsers[1].UnitInfos;
				}
				break;
		}
        
		mainHero = null;

		// Three slots for the TeamStart markers, which write by marker index. StartHero and
		// StartEnemy replace these arrays with ones sized to the team.
		this.heroes = new UnitBattle[3];
		this.enemies = new UnitBattle[3];

		if (eWorldType == Type.PVP || eWorldType == Type.GuildWarPVP || eWorldType == Type.PK || eWorldType == Type.Combat) {
			// Remapping turns markers of category Null into StartEnemy and StartEnemy markers into
			// StartHero. Example: room UID 8 on the host (isHost true) remaps, and the same room
			// on the non-host does not.
			if (bReverse == this.isHost) {
				foreach (var evt in listFieldEvents) {
					if ( evt.event_category == FieldEvent.Category.Null ) {
						evt.event_category = FieldEvent.Category.StartEnemy;
						continue;
					}

					if ( evt.event_category == FieldEvent.Category.StartEnemy) {
						evt.event_category = FieldEvent.Category.StartHero;
						continue;
					}
				}
			}
		}

		foreach (FieldEvent evt in listFieldEvents) {
			switch (evt.event_category) {

				case FieldEvent.Category.TeamStartHero: {
						// The index comes from the marker name after its first underscore, e.g.
						// "Hero_2" gives 2. The loop picks the idx-th non-null unit. Example:
						// Units [A, null, B] with idx 1 skips the null and returns B.
						int idx = int.Parse(evt.name.Substring(evt.name.IndexOf("_") + 1));

						int j = 0;
						JUnitInfo tmpInfo = null;
						foreach ( var v in infosMy.Units ) {
							if ( v == null ) {
								continue;
							}

							if ( idx == j ) {
								tmpInfo = v;
								break;
							}

							j++;
						}

						// If the team has fewer non-null units than idx + 1, the marker is skipped
						// and its slot stays null.
						if ( tmpInfo == null ) {
							continue;
						}

						heroes[idx] = AddUnit(
							-1
							, tmpInfo
							, evt.transform
							, true
							, eControlByMe
							, guildSkillInfo: infosMy.GuildSkillInfo
						);
					}
					break;

				case FieldEvent.Category.TeamStartEnemy: {
						int idx = int.Parse(evt.name.Substring(evt.name.IndexOf("_") + 1));

						int j = 0;
						JUnitInfo tmpInfo = null;
						foreach ( var v in infosOther.Units ) {
							if ( v == null ) {
								continue;
							}

							if ( idx == j ) {
								tmpInfo = v;
								break;
							}

							j++;
						}

						if ( tmpInfo == null ) {
							continue;
						}

						enemies[idx] = AddUnit(
							accountUIDOther
							, tmpInfo
							, evt.transform
							, false
							, eControlByOther
							, guildSkillInfo: infosOther.GuildSkillInfo
						);
					}
					break;

				case FieldEvent.Category.StartHero: {
                        // Every own unit spawns at this single marker's transform, under this
                        // account's UID.
                        heroes = new UnitBattle[infosMy.Units.Count];

						int idx = 0;
						foreach (JUnitInfo unitInfo in infosMy.Units) {
							heroes[idx] = AddUnit(
								Info.jAccountInfo.m_nAccountUID
								, unitInfo
								, evt.transform
								, true
								, eControlByMe
								, guildSkillInfo: infosMy.GuildSkillInfo
							);

							GameDebug.Log("AddUnit Heroes[" + idx + "]");

							// Abyss restores each unit's HP rate from the previous fight. A
							// non-positive rate is logged but still applied.
							if (eWorldType == Type.Abyss) {
								// 심연 특수처리: 이전 HP 값
								float origin_hp_rate = Info.GetAbyssHPRate(unitInfo.m_nUnitUID);

								if (origin_hp_rate <= 0.0f) {
									GameDebug.LogError("Abyss Party Unit Invaild HP!");
								}

								heroes[idx].hp_prev_rate = origin_hp_rate;
							}
							else if ( eWorldType == Type.GuildWarPVP ) {
								// m_byJob 2 marks a commander. Units are matched by UID against
								// the own guild-war list; HP comes from m_fHP, and commanders also
								// get hpMax_prev_rate from the "ScoutHPRatio" config.
								bool bIsCommander = Info.GuildWarManager.ownUser.m_byJob == 2;
								foreach(var e in Info.GuildWarManager.ownUser.m_listUnitInfo) {
									if ( e == null ) {
										GameDebug.LogError("Heros UnitInfo null");
										continue;
									}
									if ( unitInfo.m_nUnitUID == e.m_nUnitUID ) {
										heroes[idx].hp_prev_rate = e.m_fHP;
										if(bIsCommander) {
											heroes[idx].hpMax_prev_rate = ConfigMgrHelper.GetOldStaticConfig("ScoutHPRatio");
										}
									}
								}
							}

							idx++;
						}
					}
					break;

				case FieldEvent.Category.StartEnemy: {
                        // Enemies are spawned by list position.
                        enemies = new UnitBattle[infosOther.Units.Count];
						for (int idx = 0; idx < infosOther.Units.Count; ++idx) {
							enemies[idx] = AddUnit(
								accountUIDOther
								, infosOther.Units[idx]
								, evt.transform
								, false
								, eControlByOther
								, guildSkillInfo: infosOther.GuildSkillInfo
							);

							if (eWorldType == Type.Abyss && enemies[idx] != null) {
								// 심연 특수처리: 이전 HP 값

								for (int j = 0; j < Info.jAbyssInfo.m_listAbyssUnitInfo.Count; ++j) {
									JUnitInfo abUnitInfo = Info.jAbyssInfo.m_listAbyssUnitInfo[j].m_jUnitInfo;

									// Matching is by unit ID string and the loop does not stop at
									// a hit. With duplicate IDs, the last matching abyss entry
									// wins.
									if (infosOther.Units[idx].m_sUnitID == abUnitInfo.m_sUnitID) {
										enemies[idx].hp_prev_rate = Info.jAbyssInfo.m_listAbyssUnitInfo[j].GetHPRate();
									}
								}
							}
							else if ( eWorldType == Type.GuildWarPVP ) {
								// Same commander rule as the own side, matched by unit ID against
								// the enemy's guild-war list.
								bool bIsCommander = Info.guildwarPVPEnemyInfo.m_byJob == 2;
								for ( int j = 0; j < Info.guildwarPVPEnemyInfo.m_listUnitList.Count; ++j ) {
									JUnitHPInfo upInfo = Info.guildwarPVPEnemyInfo.m_listUnitList[j];
									if ( upInfo == null ) {
										GameDebug.LogError("Enemys UnitInfo null");
										continue;
									}

									if ( infosOther.Units[idx].m_sUnitID == upInfo.m_sUnitID ) {
										enemies[idx].hp_prev_rate = upInfo.m_fHP;

										if ( bIsCommander ) {
											enemies[idx].hpMax_prev_rate = ConfigMgrHelper.GetOldStaticConfig("ScoutHPRatio");
										}
									}
								}
							}
						}
					}
					break;
			}

			// Checked after every marker, so heroes[0] becomes mainHero as soon as it exists.
			// Later markers do not replace it.
			if (mainHero == null && heroes.Length > 0 && heroes[0] != null)
			{
				mainHero = heroes[0];

				GameDebug.Log("Main Hero is ___ || " + mainHero.name);
			}
		}

		cam.SetTarget(mainHero.transform, false);

		#region EFF

		bool bMySide = false;

		// Every listed mode sets bMySide, so each hero gets the "friendly" effect.
		if (eWorldType == Type.Arena || eWorldType == Type.Abyss || eWorldType == Type.MineRob) {
			bMySide = true;
		}
		else if (eWorldType == Type.PVP || eWorldType == Type.GuildWarPVP || eWorldType == Type.PK || eWorldType == Type.Combat) {
			bMySide = true;
			// Bot PVP skips Watcher registration; GuildWarPVP always registers its heroes. Arena,
			// Abyss and MineRob never reach this branch.
			if (Info.isBotPVP && eWorldType != Type.GuildWarPVP) {
				// Donothing
			}
			else {
				foreach (UnitBattle hero in heroes) {
					if (hero) {
						Watcher.AddUnit(hero);
					}
				}
				Watcher.logUnit();
			}
		}

		if (bMySide) {
			foreach (UnitBattle hero in heroes) {
				if (hero) {
					EffManager.single.Add("friendly", hero.transform);
				}
			}
		}

		#endregion

		// Portrait and info UI are refreshed only on the pages that currently exist.
		if (PagePlayDungeon.obj) {
			PagePlayDungeon.obj.ChangePortrait();
			PagePlayDungeon.obj.ChangePortraitEnemy();
		}

		if (PagePlayTeam.obj) {
			PagePlayTeam.obj.SetInfo();
		}
	}

	/// <summary>
	/// Per-frame update for team modes. _update_timer runs last so the time scale reflects this
	/// frame's timer events.
	/// </summary>
	void _update_team() {
		_update_hp_sp_change_tick();
		_collect_distance_with_team();
		_remove_consume_effect();
		_update_light();
		_update_timer();
	}

    #endregion

    /// <summary>
    /// The player's own account is ignored. Other accounts are queued, and only the first request
    /// starts the coroutine. Requests that arrive while it runs are taken up by the same loop.
    /// </summary>
    public void AddLeaveTeamRaidUser(long nAccountUID) {
		if ( Info.jAccountInfo.m_nAccountUID == nAccountUID ) {
			return;
		}

		m_listUserLeaveTo.Add(nAccountUID);

		if (!onProcessLeave)
		{
			onProcessLeave = true;
			StartCoroutine(_leaveTeamRaidUser());
		}
    }

	/// <summary>
	/// Waits until loading has finished, the dungeon page exists and the raid intro is complete. It
	/// then handles one queued account per frame, oldest first.
	/// </summary>
	IEnumerator _leaveTeamRaidUser() {
		while (PageLoading.obj != null)
		{
			yield return null;
		}

		while (PagePlayDungeon.obj == null)
		{
			yield return null;
		}

		while (raid_first_scene_complete == false)
		{
			yield return null;
		}

		while (true)
		{
			yield return null;

			// No yield happens between this break and clearing onProcessLeave. A request added in
			// between would still find the flag set, so none can be left unprocessed.
			if (m_listUserLeaveTo.Count == 0)
			{
				break;
			}

			long nAccountUID = m_listUserLeaveTo[0];

			JBossUserInfo userLeave = null;
			foreach ( var userInfo in Info.teamRaidUsers ) {
				if ( userInfo.m_nAccountUID == nAccountUID ) {
					userLeave = userInfo;
					break;
				}
			}

			// An unknown account is dropped from the queue without further processing.
			if ( userLeave == null ) {
				m_listUserLeaveTo.RemoveAt(0);
				continue;
			}

			// 유닛들 처리
			foreach (string strCharUID in userLeave.listNetCharUIDs)
			{
				UnitBattle unit = null;
				// A character UID already gone from dicCharUID is skipped.
				if ( !dicCharUID.TryGetValue(strCharUID, out unit) ) {
					continue;
				}

                // The unit is killed and its HP drained to zero. It is then removed from
                // dicCharUID so later lookups and leaves do not touch it again.
                unit.Die(false);
                unit.ChangeHP(-unit.hpMax, false);
				dicCharUID.Remove(strCharUID);
			}

			// 해당 UI
			PagePlayDungeon.obj.TeamRaidLeaveUser(userLeave);

			// 정리
			m_listUserLeaveTo.RemoveAt(0);
			// The user is removed only after the dungeon page has been given userLeave.
			Info.teamRaidUsers.Remove(userLeave);
		}

		onProcessLeave = false;
	}

	/// <summary>
	/// Raid intro coroutine. It poses heroes and the boss, waits for loading to finish, shows the
	/// boss, then moves the camera to each party slot in turn. It fades to white, hands control to
	/// Watcher and fades back. Every wait uses unscaledDeltaTime, so it keeps running while the
	/// "raid_first_scene" timer slows game time.
	/// </summary>
	IEnumerator _team_raid_first_scene() {
		// fps checker
		fps = gameObject.AddComponent<FPSChecker>();

		// button setting
		PagePlayDungeon.obj.cgButtons.gameObject.SetActive(false);

		// hero setting
		for (int i = 0; i < 3; ++i)
		{
			// Empty party slots are skipped.
			if (team_raid_first_scene_hero[i] == null)
			{
				continue;
			}

			team_raid_first_scene_hero[i].transform.position = pos_heroes[i];
			team_raid_first_scene_hero[i].RotateTo(pos_boss);
			team_raid_first_scene_hero[i].ChangeState(UnitBattle.State.Normal, -1);
		}

		// boss setting
		listEnemy[0].transform.position = pos_boss;
		listEnemy[0].RotateTo(pos_heroes[0]);

		// The boss uses its Blitz pose when it has one and is frozen on the first frame until
		// loading ends.
		if (listEnemy[0].IsExistAni(UnitBase.AniCat.Blitz))
		{
			listEnemy[0].ChangeState(UnitBattle.State.Blitz, -1);
		}
		else
		{
			listEnemy[0].ChangeState(UnitBattle.State.Normal, -1);
		}

		listEnemy[0].SetAniPos(0.0f);
		listEnemy[0].PauseAni();

		float totalTime = 28.0f;
		cam.SetTarget(listEnemy[0].transform, false);
		cam.StartSpecial(FieldCamera.Mode.Introduce, listEnemy[0].transform, 0.0f, 0.0f, totalTime);
		cam.intro_rate = 0.0f;
		cam.intro_euler_s = BOSS_RAID_S0;
		cam.intro_euler_e = BOSS_RAID_E0;
		cam.intro_look_s = BOSS_RAID_L0;
		cam.intro_look_e = BOSS_RAID_L0;
		cam.intro_dist = BOSS_RAID_D0;

		while (PageLoading.obj)
		{
			yield return null;
		}

		ContainerSys.MusicContainer.single.Stop();
		ContainerSys.MusicContainer.single.Play("ambush", true);

		listEnemy[0].SetAniPos(0.0f);
		listEnemy[0].ResumeAni();

		if (listEnemy[0].IsHero)
		{
			PagePlayDungeon.obj.StartSubtitle(listEnemy[0].info);
		}
		else
		{
			PagePlayDungeon.obj.StartSubtitle(listEnemy[0].monsterInfo);
		}

		float elapsed = 0.0f;

		// Rate is taken before elapsed advances, so the first frame shows 0 and the last stays
		// just below 1.
		while (elapsed < SHOW_BOSS_TIME)
		{
			float rate = elapsed / SHOW_BOSS_TIME;
			elapsed += Time.unscaledDeltaTime;

			cam.intro_rate = rate;

			yield return null;
		}

		// Holds the time scale at 0.03 under the reason "raid_first_scene" until ReleaseTimer
		// clears it after the fade-in.
		AddTimerEvent(0.03f, 16.0f, "raid_first_scene");

		// Fixed titles and nicknames used when no account is logged in (jAccountInfo null or UID
		// -1).
		string[] listHeadTitle =
		{
			"우리가 간다",
			"대성 통곡 중",
			"의리에 산다",
		};

		string[] listNickName =
		{
			"바람검객",
			"달빛궁수",
			"새벽기사",
		};

		for (int i = 0; i < 3; ++i)
		{
			if (team_raid_first_scene_hero[i] == null)
			{
				continue;
			}

			// Otherwise party member i's title and name are shown. When fewer than i + 1 members
			// exist, no subtitle is shown for this slot.
			if (Info.jAccountInfo == null || Info.jAccountInfo.m_nAccountUID == -1 )
			{
				PagePlayDungeon.obj.StartSubtitle(listHeadTitle[i], listNickName[i]);
			}
			else if ( Info.teamRaidUsers.Count > i )
			{
				PagePlayDungeon.obj.StartSubtitle(Info.teamRaidUsers[i].GetNickTitle(), Info.teamRaidUsers[i].GetName());
			}

			elapsed = 0.0f;
			cam.intro_rate = 0.0f;

			team_raid_first_scene_hero[i].PlayAnimation(UnitBase.AniCat.Warming);
			team_raid_first_scene_hero[i].SetAniPos(0.3f);

			cam.ex_target = team_raid_first_scene_hero[i].transform;
			cam.intro_euler_e = HERO_RAID_ES;
			cam.intro_look_e = HERO_RAID_LS;
			cam.intro_dist.y = HERO_RAID_D.x;

			// Finds the nearest earlier non-empty slot. Example: slots [A, null, C] with i = 2
			// steps from 1 to 0 and finds A. Without one, the camera starts from the boss framing
			// and uses MOVING_HERO_TIME.
			int prev = i - 1;
			while (prev >= 0 && team_raid_first_scene_hero[prev] == null)
			{
				--prev;
			}
			if (prev < 0)
			{
				cam.posStatic = pos_boss;
				cam.intro_euler_s = BOSS_RAID_E0;
				cam.intro_look_s = BOSS_RAID_L0;
				cam.intro_dist.x = BOSS_RAID_D0.y;
			}
			else
			{
				cam.posStatic = team_raid_first_scene_hero[prev].transform.position;
				cam.intro_euler_s = HERO_RAID_EE;
				cam.intro_look_s = HERO_RAID_LE;
				cam.intro_dist.x = HERO_RAID_D.y;
			}

			float time_length = (prev < 0) ? MOVING_HERO_TIME : MOVING_NEXT_HERO_TIME;

			while (elapsed < time_length)
			{
				float rate = elapsed / time_length;
				elapsed += Time.unscaledDeltaTime;

				cam.intro_rate = rate;

				yield return null;
			}

			// After the move, the camera is re-anchored on the current hero for the SHOW_HERO_TIME
			// shot.
			cam.intro_rate = 0.0f;

			cam.posStatic = cam.ex_target.position;
			cam.intro_euler_s = HERO_RAID_ES;
			cam.intro_euler_e = HERO_RAID_EE;
			cam.intro_look_s = HERO_RAID_LS;
			cam.intro_look_e = HERO_RAID_LE;
			cam.intro_dist = HERO_RAID_D;

			elapsed = 0.0f;

			while (elapsed < SHOW_HERO_TIME)
			{
				float rate = elapsed / SHOW_HERO_TIME;
				elapsed += Time.unscaledDeltaTime;

				cam.intro_rate = rate;

				yield return null;
			}
		}

		PagePlay.obj.imgFull.gameObject.SetActive(true);
		elapsed = 0.0f;

		// Fades the full-screen image from transparent toward opaque white.
		while (elapsed < RAID_FADE_IN)
		{
			float rate = elapsed / RAID_FADE_IN;
			elapsed += Time.unscaledDeltaTime;

			PagePlay.obj.imgFull.color = new Color(1.0f, 1.0f, 1.0f, rate);

			yield return null;
		}
		cam.SetTarget(mainHero.transform, false);
		cam.mode = FieldCamera.Mode.None;
		cam.enableUnitBrain = true;

		ReleaseTimer("raid_first_scene");
		PagePlayDungeon.obj.cgButtons.gameObject.SetActive(true);

		// With at least two players, host status comes from the boss client; a solo party is
		// always host, with no client.
		if (Info.GetTeamRaidNaturalPersonCount() >= 2) {
			// 원정대 플레이 인원이 2명 이상이면 관전로직 사용
			Watcher.Activate(JBossClient.Obj.IsAdmin(), JBossClient.Obj);
		}
		else {
			// 원정대 1인이라면 무조건 방장
			Watcher.Activate(true, null);
		}

		if (heroes != null) {
            foreach (UnitBattle hero in heroes) {
                Watcher.AddUnit(hero);
            }
		}

		// Only the host also registers the AI-controlled units in dicCharUID.
		if (Watcher.isHost) {
			foreach (UnitBattle unit in dicCharUID.Values) {
				// 나의 몹을 컨트롤
				if (unit.control_by == UnitBattle.ControlBy.AI) {
					Watcher.AddUnit(unit);
				}
			}
		}


		Watcher.logUnit();

		enableAuto = true;

		// Counts alpha down from 1. isRaidFade is also set after the loop, which covers a
		// RAID_FADE_OUT of zero or less where the loop never runs.
		elapsed = RAID_FADE_OUT;

		while (elapsed > 0.0f)
		{
			float rate = elapsed / RAID_FADE_OUT;
			elapsed -= Time.unscaledDeltaTime;

			PagePlay.obj.imgFull.color = new Color(1.0f, 1.0f, 1.0f, rate);

			yield return null;

			if (cam.isRaidFade == false)
			{
				cam.isRaidFade = true;
			}
		}

		if (cam.isRaidFade == false)
		{
			cam.isRaidFade = true;
		}

		PagePlay.obj.imgFull.gameObject.SetActive(false);

		raid_first_scene_complete = true;

		// On a non-host client, an AI-controlled boss has auto toggled.
		if (Watcher.isHost == false && listEnemy[0].control_by == UnitBattle.ControlBy.AI)
		{
			listEnemy[0].ToggleAuto();
		}

		fight_started = true;
	}

    #region TEAM_RAID_START
    /// <summary>
    /// Lays out three hero positions between the StartHero and EnemyWait markers, spawns each party
    /// member's units and the boss, then sets up the camera and the hero UI. Example: base (0,0,0)
    /// and boss (10,0,0) put slot 0 at (4,0,0). Slots 1 and 2 sit 2 and 4 units from it along the
    /// reversed direction turned 25 degrees about Y.
    /// </summary>
    IEnumerator _start_team_raid() {
		hit_rack = false;
		enableAuto = false;

		team_raid_first_scene_hero = new UnitBattle[3] { null, null, null, };

		// Two passes are needed: positions must be known from the markers before any unit is
		// placed on them.
		FieldEvent[] evts = FindObjectsOfType<FieldEvent>();

		Vector3 pos_base = Vector3.zero;
		foreach (FieldEvent evt in evts)
		{
			switch (evt.event_category)
			{
				case FieldEvent.Category.StartHero:
					pos_base = evt.transform.position;
					break;

				case FieldEvent.Category.EnemyWait:
					pos_boss = evt.transform.position;
					break;
			}
		}

		Vector3 dir = pos_boss - pos_base;
		dir.Normalize();

		pos_heroes[0] = pos_base + dir * 4.0f;

		dir = Quaternion.Euler(0.0f, 25.0f, 0.0f) * -dir;

		pos_heroes[1] = pos_heroes[0] + dir * 2.0f;
		pos_heroes[2] = pos_heroes[0] + dir * 4.0f;

		foreach (FieldEvent evt in evts)
		{
			switch (evt.event_category)
			{
				case FieldEvent.Category.StartHero:
					if (JNetClient.Obj.m_nAccountUID == -1)
					{


					}
					else
					{
						// A user's index in teamRaidUsers chooses both its position pos_heroes[i]
						// and its intro slot.
						for ( int i = 0; i < Info.teamRaidUsers.Count; ++i ) {
							var userInfo = Info.teamRaidUsers[i];

							if ( userInfo == null ) {
								continue;
							}

							// Own units are user-controlled, all share this account's slot, and
							// the first becomes mainHero.
							if (Info.isMyAccount(userInfo)) {
								var listUnitInfo = userInfo.m_listUnitList;
								heroes = new UnitBattle[listUnitInfo.Count];
								int idx = 0;
								foreach (var info in listUnitInfo) {
									heroes[idx] = AddUnit(
										Info.jAccountInfo.m_nAccountUID
										, info
										, evt.transform
										, true
										, UnitBattle.ControlBy.User
										, guildSkillInfo: userInfo.m_jGuildSkillInfo
									);
									idx++;
								}

								for (int j = 0; j < heroes.Length; ++j) {
									heroes[j].transform.position = pos_heroes[i];
								}
								mainHero = heroes[0];
								team_raid_first_scene_hero[i] = mainHero;
								cam.SetTarget(mainHero.transform, false);
							}
							else {
								// Other members with no units are skipped. Robot units are
								// AI-driven only on the admin client and get Null control
								// elsewhere. Only the first unit joins mainHeroEx; the rest are
								// flagged deactive_after_start.
								if (userInfo.m_listUnitList.Count <= 0) {
									GameDebug.LogError("RaidUser has no unit!! Party is empty!");
									continue;
								}

								var units = new UnitBattle[userInfo.m_listUnitList.Count];
								GameDebug.Log("<color=#00ff00>other team helper account uid is </color> | " + userInfo.m_nAccountUID);

								for ( int j = 0; j < units.Length; ++j) {
									units[j] = AddUnit(
										userInfo.m_nAccountUID
										, userInfo.m_listUnitList[j]
										, evt.transform
										, true
										, (userInfo.IsRobot && JBossClient.Obj.IsAdmin()) ? UnitBattle.ControlBy.AI : UnitBattle.ControlBy.Null
										, guildSkillInfo: userInfo.m_jGuildSkillInfo
									);

									if (j == 0) {
										mainHeroEx.Add(units[j]);
									}
									else {
										units[j].deactive_after_start = true;
									}
								}

								heroesEx.Add(units);
								team_raid_first_scene_hero[i] = units[0];

								for (int j = 0; j < units.Length; ++j) {
									units[j].transform.position = pos_heroes[i];
								}
							}
						}
					}
					break;

				case FieldEvent.Category.EnemyWait:
					short monsterID = -1;

					{
						// The boss ID comes from the TeamDun config for the selected dungeon. A
						// missing config, or an ID of 0 or -1, leaves the switch without spawning
						// a boss.
						TeamDun_config conf = ConfigMgr.getInstance().getByEntry<TeamDun_config>(PageTeamRaid.SelectDunID);
						if (conf == null) {
							JLog.FATAL("Invalid Raid ID!! - " + PageTeamRaid.SelectDunID);
							break;
						}

						monsterID = (short)conf.TeamDunBossID;

						if (monsterID == -1 || monsterID == 0)
							break;
					}

					// The boss is AI-controlled only on the admin client.
					UnitBattle unit = AddUnit(
						monsterID
                        , evt.transform
                        , false
						, JBossClient.Obj.IsAdmin() ? UnitBattle.ControlBy.AI : UnitBattle.ControlBy.Null
					);

                    unit.zone = evt.zone;
					unit.structMove = true;

					ActionUnitInfo aui = ActionInfo.single.GetUnit(unit.info.ActionID);

					// Scale comes from the action info's size z.
					unit.scale = aui.size.z;

					unit.isBoss = true;
		            unit.catInit = UnitBase.AniCat.Blitz;
		            enemies = new UnitBattle[1];
		            enemies[0] = unit;
		            raidBoss = unit;
					break;
			}

			// With fewer than two players, every unit in dicCharUID is removed from Watcher. This
			// runs once per marker.
			if (Info.GetTeamRaidNaturalPersonCount() < 2) {
				foreach (var friendAi in dicCharUID.Values) {
					Watcher.RemoveUnit(friendAi);
				}
			}
			
			if (PagePlayDungeon.obj)
			{
				PagePlayDungeon.obj.initTeamRaidUI_After_All_AddUnits();
			}

			// Yields one frame after each marker.
			yield return null;
		}

		cam.GetComponent<Camera>().farClipPlane = 35.0f;
		cam.GetComponent<Camera>().fieldOfView = 30.0f;

		if (PagePlayDungeon.obj)
		{
			List<string> skillicons = PagePlayDungeon.obj.GetMyHeroSkillIconNames();
			foreach (string skillicon in skillicons)
			{
				yield return null;
			}

			PagePlayDungeon.obj.ChangePortrait();

			if (heroes.Length > 0 && heroes[0] != null)
				PagePlayDungeon.obj.SetHPRate(heroes[0].GetCurHPRate());
		}

		show_battle_title = true;
		AddDamageRate(0.0f);
	}

	/// <summary>
	/// Per-frame update for raids. Heroes are kept outside the boss's minimum radius before
	/// distances are collected.
	/// </summary>
	void _update_team_raid() {
		_update_hp_sp_change_tick();

		if ( listEnemy.Count > 0 ) {
			pos_raid_boss = listEnemy[0].transform.localPosition;

			// Heroes inside the minimum radius around the boss are pushed out to its edge,
			// measured in the XZ plane. The pushed position keeps the hero's own height, because
			// the push is along the flattened direction.
			float length = listEnemy[0].GetMoveRateByAirMode() * MIN_RAID_BOSS_LENGTH;
			Vector3 bossPos = pos_raid_boss; bossPos.y = 0.0f;

			foreach (UnitBattle unit in listFriendly) {
				Vector3 heroPos = unit.transform.localPosition;
				Vector3 heroPos2 = heroPos; heroPos2.y = 0.0f;

				Vector3 dirBossToHero = heroPos2 - bossPos;

				// Example: with a radius of 3 and a hero 1 unit from the boss, diff is 2, and the
				// hero moves out to exactly 3. A hero exactly on the boss has a zero direction and
				// does not move.
				if (dirBossToHero.magnitude < length) {
					float diff = length - dirBossToHero.magnitude;
					heroPos += dirBossToHero.normalized * diff;

					unit.transform.localPosition = heroPos;
				}
			}
		}

		_collect_distance_from_hero();
		_prevent_duplicate_unit();
		_remove_consume_effect();
		_update_light();
		_update_timer();
	}

	#endregion

	#region WORLD_TIMER

	/// <summary>
	/// Overloads differ in what ends an event: a duration with zero delay, a duration after a
	/// delay, or a reason that only ReleaseTimer removes.
	/// </summary>
	public void AddTimerEvent(float scaleTime, float timeMainTain, float timeFade) {
		listTimerEvt.Add(new TimerEvent(scaleTime, 0.0f, timeMainTain, timeFade));
	}

	public void AddTimerEvent(float scaleTime, float timeMainTain, string reason) {
		listTimerEvt.Add(new TimerEvent(scaleTime, timeMainTain, reason));
	}

	public void AddTimerEventDelay(float scaleTime, float delay, float timeMainTain, float timeFade) {
		listTimerEvt.Add(new TimerEvent(scaleTime, delay, timeMainTain, timeFade));
	}

	/// <summary>
	/// Removes the first event with a matching reason. The immediate break keeps the enumeration
	/// from continuing over the changed list.
	/// </summary>
	public void ReleaseTimer(string reason) {
		foreach (TimerEvent evt in listTimerEvt)
		{
			if (evt.reason == reason)
			{
				listTimerEvt.Remove(evt);
				break;
			}
		}
	}

	/// <summary>
	/// Adds an event built from the reason alone.
	/// </summary>
	public void ZeroTimer(string reason) {
		listTimerEvt.Add(new TimerEvent(reason));
	}

	void _update_timer() {
		// Skipped only when there are no events and the scale is already 1. An empty list with a
		// different scale still resets it to 1.
		if (listTimerEvt.Count == 0 && Time.timeScale == 1.0f) return;

		float curTimeScale;
		OrganizeTimeScale(out curTimeScale);

		Time.timeScale = curTimeScale;
	}

	/// <summary>
	/// Takes the smallest non-negative Get() value, capped at 1; a negative value marks an expired
	/// event. Example: values 0.5, 0.03 and -1 give 0.03, and the third event is removed. Expired
	/// events are removed after the loop because the list cannot change during enumeration.
	/// </summary>
	void OrganizeTimeScale(out float min_scale) {
		List<TimerEvent> removelist = new List<TimerEvent>();

		min_scale = 1.0f;

		foreach (TimerEvent evt in listTimerEvt)
		{
			float get = evt.Get();

			if (get < 0.0f)
			{
				removelist.Add(evt);
			}
			else if (get < min_scale)
			{
				min_scale = get;
			}
		}

		foreach (TimerEvent evt in removelist)
		{
			listTimerEvt.Remove(evt);
		}
	}

	#endregion

	#region TOWER_DUNGEON

	IEnumerator _start_tower_dungeon() {
		yield return null;
	}

	void _update_tower_dungeon() {
		_update_dungeon();
	}

	public void TowerCollectEnemyRemainHP() {
	}

	#endregion

	#region WIP

	public void RegisterVertices(SkinnedMeshRenderer smr) {
	}
	public Vector3 GetSkinnedVerPos(SkinnedMeshRenderer smr, int idxVer = -1) {
		return Vector3.zero;
	}

	#endregion

	#region ZONE
	public bool GetIsLastZoneEvent() {
		return last_zone_event;
	}

	public bool IsLastZoneArrived() {
		// Example: an idx_zone length of 12 counts as arrived once check_zone reaches 3.
		return check_zone >= grid.idx_zone.Length / 4;
	}

	/// <summary>
	/// Also stores the starting distance in maxRedius. Finds the auto point closest to mainHero
	/// among those nearer than the target. If that point lies 90 degrees or more away from the
	/// target direction, the next point is taken instead. posTar changes only when the chosen index
	/// is in range.
	/// </summary>
	public void GetAutoPos(ref Vector2 posTar) {
		maxRedius = Vector2.Distance(posTar, mainHero.GetPos());
		
		int idxShortest = -1;
		
		for (int i = 0 ; i < single.autoPoints.Length ; i++) {
			float dis = Vector2.Distance(single.autoPoints[i].GetVector2(), mainHero.GetPos());
			
			if (dis < maxRedius) {
				maxRedius = dis;
				idxShortest = i;
			}
		}
		
		if (idxShortest != -1) {
			if ( Vector2.Dot(posTar - mainHero.GetPos(), single.autoPoints[idxShortest].GetVector2() - mainHero.GetPos()) <= 0) {
				idxShortest++;
			}
			
			if (idxShortest < single.autoPoints.Length) {
				posTar = single.autoPoints[idxShortest].GetVector2();
			}
		}
	}

	/// <summary>
	/// An empty zone grid does nothing. On the last zone, last_zone_event lets the delayed finish
	/// report start only once. Otherwise crossing check_zone's road at the hero's XZ position
	/// enters the next zone.
	/// </summary>
	void _check_next_zone() {
		if (grid.idx_zone.Length == 0) {
			return;
		}

		if (IsLastZoneArrived()) {
			if (last_zone_event) {
				last_zone_event = false;
				single.StartCoroutine(single.DelayedReportFinish(true, 0.2f));
			}
			
		}
		else {
			Vector3 heroPos = mainHero.transform.localPosition;
			if (grid.CrossAtRoad(check_zone, new Vector2(heroPos.x, heroPos.z))) {
				_enter_zone();
			}
		}
	}

	#endregion
}
