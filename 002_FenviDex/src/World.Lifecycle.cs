/*
 * Sets up and tears down a battle scene and runs its per-frame work. Start is a coroutine that
 * waits for the loading screen, additively loads the camera scene and then the field scene, and
 * reads per-mode configuration and lighting. It then runs the mode's start routine and, for modes
 * with a network client, waits for all participants before ending loading and starting the fight.
 * Update does nothing until the camera is found; after that it pauses timers while the battle is
 * starting and refreshes the tag cooldown display. OnDestroy resets the static state that Start
 * and Update rely on, so a later World does not see stale values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ContainerSys;
using EffectSys;
using FastBuf;
using JDict;
using FenviDex;
using UnityEngine;
using UtilSys;
using Random = UnityEngine.Random;

public partial class World : MonoBehaviour
{
	private void OnDestroy()
	{
		ResourceCacheManager.IsPauseUpdate = false;
		if (EffManager.single)
		{
			EffManager.single.RemoveAll();
		}

		// Static fields outlive this component, so they are reset here. Update returns early when
		// cam is null, so clearing it stops per-frame work from touching stale references.
		cam = null;
		single = null;
		grid = null;

		mainHero = null;
		
		mainHeroEx.Clear();

		listUnit.Clear();
		listAllUnit.Clear();

		Emoticon.Unregister();

		totalGoldPut = 0;
		totalItemPut = 0;

		Info.isBotPVP = false;

		// timeScale is global and would otherwise carry a changed battle speed into the next
		// scene.
		Time.timeScale = 1f;

		_destroy_event();
		_save_system_option();
		// The record is ended before the reference is dropped, so End runs once and later code
		// sees null.
		if (Watcher.record != null)
		{
			Watcher.record.End();
			Watcher.record = null;
		}

		// boss raid leave
		if (eWorldType == Type.Raid && JBossClient.Obj != null)
		{
			// A leave notice is sent only for the two boss modes, and only when the boss client
			// exists.
			JBossClient.Obj.BossLeave_NOT();
		}
		if (eWorldType == Type.TeamRaid && JBossClient.Obj != null)
		{
			{
				JBossClient.Obj.TeamBattleLeave_NOT();
			}
		}

		if (CRandom != null)
		{
			CRandom.End();
		}
	}

	private IEnumerator Start()
	{
		GameDebug.Log("Wait Loading screen show..");
		// Polls every frame until the loading screen no longer asks to wait; with no loading page
		// the loop is skipped.
		while (PageLoading.obj != null && PageLoading.obj.CheckWait())
		{
			yield return null;
		}
		curSelectedDunID = Info.curSelectedDunID;
		SceneContainer.single.Get("FieldCamera", "field/");
		// Yielding the AsyncOperation suspends Start until the additive load completes, so
		// FindObjectOfType below can see the FieldCamera. The SceneContainer Get and RemoveCache
		// calls bracket each such load.
		AsyncOperation asyncLoad = Application.LoadLevelAdditiveAsync("FieldCamera");
		yield return asyncLoad;
		SceneContainer.single.RemoveCache("FieldCamera", "field/");
		UnitBattle.moving_after_auto = false;
		cam = FindObjectOfType<FieldCamera>();
		saturation = cam.GetComponent<Saturation>();
		// Battle and TeamRaid take abStateRatio from the dungeon config and skip it if the config
		// is missing. Raid takes it from the raid config, labyrinth modes resolve the selected
		// difficulty's LbyID into infoLabyrinth, and the TWR_ modes set nothing here.
		switch (eWorldType)
		{
		case Type.Battle:
		{
			Dungeon_config dungeon_config = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(Info.curSelectedDunID);
			if (dungeon_config != null)
			{
				curDunType = (EDunType)dungeon_config.DunType;
				this.abStateRatio_enemy = dungeon_config.abStateRatio;
				if (curDunType == EDunType.eDunLabyrinth)
				{
					LabyrinthData cur_labyrinth_data = ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype);
					int dif_id = ConfigMgrHelper.GetLabyrinthConfig(ConfigMgrHelper.nCurSelLabytype, cur_labyrinth_data.CurSelFightDiff).LbyID;
					infoLabyrinth = ConfigMgrHelper.GetLabyrinthInfo((short)dif_id);
				}
			}
			break;
		}
		case Type.LabyrinthField:
		{
			{
				LabyrinthData cur_labyrinth_data = ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype);
				int dif_id = ConfigMgrHelper.GetLabyrinthConfig(ConfigMgrHelper.nCurSelLabytype, cur_labyrinth_data.CurSelFightDiff).LbyID;
				infoLabyrinth = ConfigMgrHelper.GetLabyrinthInfo((short)dif_id);
			}
			break;
		}
		case Type.Arena:
			curDunType = EDunType.eArena;
			break;
		case Type.Abyss:
			curDunType = EDunType.eAbyss;
			break;
		case Type.MineRob:
			curDunType = EDunType.eMineRob;
			break;
		case Type.Raid:
		{
			infoRaid = ConfigMgr.getInstance().getByEntry<FastBuf.Raid_config>(PageRaid.playRaidID);
			this.abStateRatio_enemy = infoRaid.abStateRatio;

			break;
		}
		case Type.TeamRaid:
		{
			curDunType = EDunType.eRaid;
			infoTeamRaid = ConfigMgr.getInstance().getByEntry<FastBuf.TeamDun_config>(PageTeamRaid.SelectDunID);
			FastBuf.Dungeon_config conf = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(PageTeamRaid.SelectDunID);
			if (conf != null)
			{
				this.abStateRatio_enemy = conf.abStateRatio;
			}

			break;
		}

		case Type.GuildDun:
		{
			curDunType = EDunType.eDunGuild;
			break;
		}

		case Type.TWR_Battle:
			break;
		case Type.TWR_Abyss:
			break;
		case Type.TWR_MineRob:
			break;
		case Type.TWR_Arena:
			break;
		}
		_InitSecuritySet();
		_ReserveTitle();
		// Each TWR_ variant shares the HP key of its base mode, and any mode not listed, such as
		// Battle or Raid, uses a ratio of 1.
		switch (eWorldType)
		{
		case Type.Arena:
		case Type.TWR_Arena:
			battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_TvT");
			break;
		case Type.Abyss:
		case Type.TWR_Abyss:
			battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_Avyss");
			break;
		case Type.MineRob:
		case Type.TWR_MineRob:
			battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_DwarvenMine");
			break;
		case Type.PVP:
		case Type.PK:
		case Type.Combat:
			battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_PvP");
			break;
		case Type.GuildWarPVP:
			battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_GuildWar");
			break;
		default:
			battletype_hpRatio = 1f;
			break;
		}

		if (PagePlayDungeon.obj)
		{
			PagePlayDungeon.obj.SetButtonActive();
		}

		if (PagePlayDungeon.obj != null && PagePlayDungeon.obj.tggAuto != null)
		{
			bool is_auto = false;
			// In labyrinth parties, auto play is offered only when the current difficulty has 3
			// stars; otherwise Info decides. When auto is not allowed, the button is hidden.
			if (partyType == PartyType.Labyrinth)
			{
				is_auto = ConfigMgrHelper.GetLabyrinthCurDiffStar() == 3;
			} else
			{
				is_auto = Info.CheckBattleAuto();
			}
			if (is_auto)
			{
				InitAutoState(FightOperateMode.HAND);
			} else
			{
				PagePlayDungeon.obj.HideAutoBtn();
			}
		}

		EffManager.single.SetCamera(cam.transform);

		// An empty dungeon name skips the field load, leaving the grid and light lookups to scenes
		// that are already loaded.
		string sceneName = cur_dungeon_name;
		if (!string.IsNullOrEmpty(sceneName))
		{
			SceneContainer.single.Get(sceneName, "field/");
			asyncLoadField = Application.LoadLevelAdditiveAsync(sceneName);
			yield return asyncLoadField;
			SceneContainer.single.RemoveCache(sceneName, "field/");
		}
		grid = FindObjectOfType<FieldGrid>();
		if (eWorldType == Type.LabyrinthField && grid != null)
		{
			grid.AwakeMinimap();
		}
		// The loaded scenes must contain a FieldLight, since flt is used below without a null
		// check. Its sky, rim, flare and skybox settings are copied onto the camera and statics.
		FieldLight flt = FindObjectOfType<FieldLight>();

		colSky = flt.sky;
		mainLight = flt.GetComponent<Light>();
		mainLight.cullingMask |= 256;
		mainLight.shadowStrength = 0.8f;
		cam.GetComponent<Camera>().backgroundColor = colSky;		
		powMainLight = mainLight.intensity;
		RenderSettings.skybox = flt.use_sky_box;
		if (cam.transform.FindChild("Flare") != null)
		{
			flare = cam.transform.FindChild("Flare").GetComponent<FieldFlare>();
			if ((bool)flare)
			{
				flare.Activate(flt.flare);
			}
		}
		UnitBase.colRim = flt.rim;
		// With a skybox assigned the camera clears to it; otherwise the backgroundColor set from
		// colSky shows.
		if ((bool)RenderSettings.skybox)
		{
			cam.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
		}
		// Waits for the coroutine named by start_routine_name to finish before the heroes array is
		// read.
		yield return StartCoroutine(start_routine_name);
		// The dictionary is cleared first because Dictionary.Add throws on an existing key; two
		// heroes sharing an m_nUnitUID would still throw.
		Info.dictUnitHPRatio.Clear();
		for (int i = 0; i < heroes.Length; i++)
		{
			if (heroes[i] == null)
			{
				continue;
			}
			Info.dictUnitHPRatio.Add(heroes[i].unitInfo.m_nUnitUID, heroes[i].GetCurHPRate());
			PartyPool.SearchAndPush(heroes[i].transform);
		}
		// Random BGM plays only outside the maze page and outside PVP, Raid, PK and Combat; a
		// tutorial replaces the random pick with a fixed track.
		if (!PagePlayMaze.obj && eWorldType != Type.PVP && eWorldType != Type.Raid && eWorldType != Type.PK && eWorldType != Type.Combat)
		{
			string[] bgmChoices = new string[5]
			{
				"universaloblivion",
				"clashofpower",
				"argonauts",
				"burningarrow",
				"dragonlandshybrid"
			};
			int bgmIndex = Random.Range(0, bgmChoices.Length);
			string soundID = bgmChoices[bgmIndex];
			if (isTutorial)
			{
				soundID = "dragonlandshybrid";
			}
			MusicContainer.single.Play(soundID);
		}
		PartyPool.CompletePush();
		AdjustQuality();
		yield return null;
		// The battle title popup is instantiated and only its PageBattleTitle component is
		// destroyed; the instantiated object stays.
		GameObject objForPool = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("popupbattletitle"));
		PageBattleTitle pageForDestroy = objForPool.transform.FindChild("PageBattleTitle").GetComponent<PageBattleTitle>();
		if ((bool)pageForDestroy)
		{
			Destroy(pageForDestroy);
		}
		if ((bool)PagePlayAtk.obj)
		{
			PagePlayAtk.obj.ShowAtkBtnImmediate(false);
			yield return null;
		}
		if ((bool)PagePlayDungeon.obj)
		{
			yield return null;
		}
		Emoticon.AutoRegister();
		ClearPreloadUnit();
		CheckTagInEff();
		GameDebug.LogWarning(string.Empty + eWorldType.ToString());
		// Networked modes report that this client finished loading, then wait every frame until
		// their client reports all participants loaded. PVP does neither, PK and TeamRaid skip the
		// loading text, and TeamRaid waits only when NewNetBattle is off.
		if (eWorldType == Type.PVP)
		{
		}
		else if (eWorldType == Type.Combat)
		{
			if (JP2PClient.Obj != null)
			{
				GameDebug.Log("Report loading finish");
				CoroutineMgr.single.CombatBetLoadingFinish();
				if (PageLoading.obj != null)
				{
					PageLoading.obj.SetText(STR.Get("UI1483"));
				}
				while (!JP2PClient.Obj.isAllLoading)
				{
					yield return null;
				}
			}
		}
		else if (eWorldType == Type.GuildWarPVP)
		{
			if (JGuildClient.Obj != null)
			{
				JGuildClient.Obj.LoadingFinish();
				GameDebug.Log("Report loading finish");
				if ((bool)PageLoading.obj)
				{
					PageLoading.obj.SetText(STR.Get("UI1483"));
				}
				while (!JGuildClient.Obj.isAllLoading)
				{
					yield return null;
				}
			}
		}
		else if (eWorldType == Type.Raid)
		{

			if (JBossClient.Obj != null)
			{
				JBossClient.Obj.LoadingFinish();
				GameDebug.Log("Report loading finish");
				if ((bool)PageLoading.obj)
				{
					PageLoading.obj.SetText(STR.Get("UI1483"));
				}
				while (!JBossClient.Obj.isAllLoading)
				{
					yield return null;
				}
			}
		}
		else if (eWorldType == Type.TeamRaid)
		{
			if (!Info.NewNetBattle && JBossClient.Obj != null)
			{
				JBossClient.Obj.RoomLoadingFinish_NOT();
				GameDebug.Log("Report TeamRaid loading finish");
				while (!JBossClient.Obj.isAllLoading)
				{
					yield return null;
				}
			}
		}
		else if (eWorldType == Type.PK && JPKClient.Obj != null)
		{
			JPKClient.Obj.PKLoadingFinish_NOT();
			GameDebug.Log("Report PK loading finish");
			while (!JPKClient.Obj.isAllLoading)
			{
				yield return null;
			}
		}
		if ((bool)PageLoading.obj)
		{
			PageLoading.obj.CompleteLoading();
		}
		// This is the time origin that Update shifts forward while IsStarting is true.
		timeBattleStart = Time.timeSinceLevelLoad;
		// Raid, TeamRaid and GuildDun hand off to an opening coroutine instead of setting
		// fight_started here.
		if (eWorldType == Type.Raid)
		{
			StartCoroutine(_raid_first_scene());
		}
		else if (eWorldType == Type.TeamRaid)
		{
			StartCoroutine(_team_raid_first_scene());
		}
		else if (eWorldType == Type.GuildDun)
		{
			StartCoroutine(_common_boss_first_scene());
		}
		else
		{
			fight_started = true;
		}
		// The attack button and time limit are enabled only after the loading page object is gone.
		while ((bool)PageLoading.obj)
		{
			yield return null;
		}
		if ((bool)PagePlayAtk.obj)
		{
			PagePlayAtk.obj.ShowAtkBtn(true);
		}
		if (eWorldType == Type.GuildWarPVP)
		{
			Info.GuildWarManager.CheckPVPFinish();
		}

		if ((bool)PagePlay.obj)
		{
			PagePlay.obj.InitLimitTime();
		}

		ExecuteBattleFinish();
	}

	private void ExecuteBattleFinish()
	{
		// Only Arena and Combat queue a popup for when the gate scene loads; other modes queue
		// nothing.
		switch (eWorldType)
		{
		case Type.Arena:
			CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "PopupArena", 0f);
			break;
		case Type.Abyss:
			break;
		case Type.MineRob:
			break;
		case Type.PVP:
			break;
		case Type.GuildWarPVP:
			break;
		case Type.Combat:
			CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "PopupPublicHouseGambling", 0f);
			break;
		default:
			break;
		}
	}

	private void Update()
	{
		// cam is set in Start after the camera scene loads and is cleared in OnDestroy, so Update
		// only works between those points.
		if (cam == null)
		{
			return;
		}
		World.enableUnitBrain = World.cam.enableUnitBrain;
		if(update_function != null)
		{
			update_function();
		}
		if ((bool)mainHero)
		{
			mainHero.UpdateMainHero();
		}
		// While starting, each frame's elapsed time is added to every unit's cooldown starts, buff
		// starts and AI attack time, and timeBattleStart moves to now, so those timers stand
		// still. Example: if 0.02 s passed, each value gains 0.02 and the next frame measures from
		// the new start.
		if (IsStarting())
		{
			float elapsedTime = Time.timeSinceLevelLoad - timeBattleStart;
			for (int i = 0; i < listAllUnit.Count; i++)
			{
				for (int j = 0; listAllUnit[i].cool_start != null && j < listAllUnit[i].cool_start.Length; j++)
				{
					listAllUnit[i].cool_start[j] += elapsedTime;
				}

				foreach (Buff eachBuff in listAllUnit[i].dicBuffs.Values)
				{
					eachBuff.timeToStart += elapsedTime;
				}

				listAllUnit[i].timeToSetAIAtk += elapsedTime;
			}
			timeBattleStart += elapsedTime;
		}
		_update_system();
		_update_buff();
		_update_riot_time();
		UpdateTagCooltime(single.cool_tag_starttime, GetTagCoolTime());
	}

	/// <summary>
	/// The base is SubstitutionTime from the first static_var_config entry, or 0 if that entry is
	/// not one; it is then reduced by the main hero's buff value at slot 96. Example: 10 s with a
	/// real buff value of 0.2 gives 10 × 0.8 = 8 s.
	/// </summary>
	public float GetTagCoolTime()
	{
		float time = 0;
		var container = ConfigMgr.getInstance().getList<static_var_config>();
		static_var_config conf = container[0] as static_var_config;
		if (conf != null)
		{
			time = conf.SubstitutionTime;
		}
		if (null != mainHero && mainHero.buffVal != null)
		{
			time *= 1f - BattleBuffUtil.RealBuffVal(mainHero.buffVal[96]);
		}
		return time;
	}

	/// <summary>
	/// True for both the plain and the TWR_ battle modes.
	/// </summary>
	public bool IsWorldTypeBattle()
	{
		return eWorldType == Type.Battle || eWorldType == Type.TWR_Battle;
	}

	/// <summary>
	/// dict maps a unit UID to the time its tag cooldown started. Only the main hero's entry
	/// updates the UI, and keys are unique, so at most one entry matches.
	/// </summary>
	private void UpdateTagCooltime(Dictionary<long, float> dict, float cooltime)
	{
		if (PagePlayDungeon.obj == null)
		{
			return;
		}
		foreach (long uid in dict.Keys)
		{
			if (mainHero.unitInfo.m_nUnitUID == uid)
			{
				float elapse = (Time.timeSinceLevelLoad - dict[uid]);
				// ratio is the filled fraction, capped at 1, and a cooltime of 0 counts as full
				// instead of dividing by zero. Example: cooltime 8 and elapse 2 give ratio 0.25
				// and remain 6, which goes to the whole-second branch and shows "6".
				float ratio = Mathf.Min(1.0f, cooltime == 0 ? 1 : elapse / cooltime);
				float remain = cooltime - elapse;
				if (remain < 1)
				{
					// 1초 이하 10분의 1초단위 표시
					float displayRemain = (Mathf.CeilToInt(remain * 10) / 10.0f);
					// Example: remain 0.43 gives CeilToInt(4.3) = 5, shown as 0.5.
					PagePlayDungeon.obj.UpdateTagCooltime(ratio, displayRemain.ToString());
				}
				else
				{
					// 1초 이상 올림 정수 표시
					PagePlayDungeon.obj.UpdateTagCooltime(ratio, Mathf.CeilToInt(remain).ToString());
				}
			}
		}
	}
}
