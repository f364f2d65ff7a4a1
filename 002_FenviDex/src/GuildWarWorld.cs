/*
 * Builds and runs the guild-war board scene. Start initialises Info.GuildWarManager, lays out a
 * hex-offset grid of GuildWarTile objects, creates GuildWarUnit objects for users, sets camera
 * bounds, then waits for the loading page to close. Afterwards, methods such as Move, RefreshUnit,
 * RefreshTile, RefreshExistEnemyUnit and the UseSkill methods find tiles and units by grid
 * position or UID in the lists and forward updates to them, to the play page and to the effect
 * manager. Visibility is recomputed by grouping units per tile and preferring the player's own
 * unit. The static obj, set in OnEnable, reaches the live instance, and Update refreshes cooldown
 * displays.
 */
using UnityEngine;
using ContainerSys;
using System.Collections;
using System.Collections.Generic;
using EffectSys;

public class GuildWarWorld : MonoBehaviour
{
    public enum EHero
    {
        HuchieNedbal = 1,
        KarlHelfant = 2,
        SansonPercival = 3,
        Neria = 4,
        IrurilSereniel = 5,
        JereintChimber = 6,
        Aphnaidel = 7,
        AxelhandEindelf = 8,
        Unchai = 9,
        Warrior = 10,
        Jacques = 11,
        Richmond = 12,
        Pelail = 13,
        Samanda = 14,
        Thief = 15,
        Agsh = 16,
        Hellmaid = 17,
        Knight = 18,
        Hunter = 19,
        Mage = 20,
        Nexon = 21,
        ByForceHero = 22,
    }

    /// <summary>
    /// Spacing factor shared by tile layout and camera limits: _init_map passes it to every tile as
    /// its placement offset, and _set_camera turns grid counts into world limits as count * (1 +
    /// MOVE_RATE), e.g. column 10 gives RoundToInt(10 * 1.92) = 19. Changing it moves tiles and
    /// camera bounds together.
    /// </summary>
    public static float MOVE_RATE = 0.92f; 
    /// <summary>
    /// Live scene instance, assigned in OnEnable; several methods go through obj rather than this,
    /// so they act on whichever instance was enabled last.
    /// </summary>
    public static GuildWarWorld obj;

    /// <summary>
    /// Must be assigned before Awake, which reads its Saturation component; _set_camera also writes
    /// its movement bounds and start position.
    /// </summary>
    public CameraGuildWar cam;
    /// <summary>
    /// Its background colour is brightened toward white by _hide_smog when the war finishes, after
    /// which this camera is disabled.
    /// </summary>
    public Camera camSmog;

    public string eff_name_A;
    public string eff_name_Array;
    public string eff_name_B;
    public string eff_name_C;
    public string eff_name_D;

    /// <summary>
    /// Null until the first SetPosSelectEff call creates it; later calls only move it.
    /// </summary>
    public EffectSys.Effect eff_select;
    /// <summary>
    /// Effects spawned by the Detect skill, kept so RemoveEffDetect can remove each one by uid.
    /// </summary>
    public List<EffectSys.Effect> eff_detect = new List<EffectSys.Effect>();

    public GameObject prefab_gauge;
    public GameObject prefab_horse_obs;
    public GameObject prefab_horse_war;
    public GameObject prefab_light;

    Saturation saturation;

    Transform scanLight;

    GuildWarUnit testUnit;

    [HideInInspector]
    public Transform transParentUnit;
    /// <summary>
    /// Child named Map, found in Awake; _init_map hands it to every tile in SetTile.
    /// </summary>
    Transform transParentMap;
    
    /// <summary>
    /// One tile per grid cell, x and y both starting at 1, appended row by row in _init_map; every
    /// position lookup scans this list linearly.
    /// </summary>
    List<GuildWarTile> listGuildWarTile = new List<GuildWarTile>();
    /// <summary>
    /// Units created from user data in _init_guildwar_info and AddUnit; lookups compare UIDs, not
    /// list positions.
    /// </summary>
    List<GuildWarUnit> listGuildWarUnit = new List<GuildWarUnit>();

    /// <summary>
    /// Enemy units, searched by UID in the refresh and recovery methods and grouped per tile when
    /// visibility is recomputed.
    /// </summary>
    public List<GuildWarUnit> listGuildWarEnemyUnit = new List<GuildWarUnit>();

    public Dictionary<byte, List<int>> dictGuildWarDieUnit = new Dictionary<byte, List<int>>();

    public EHero preset_red_hero = EHero.HuchieNedbal;
    public EHero preset_blue_hero = EHero.HuchieNedbal;

    /// <summary>
    /// Used by Start to call UpdateMap when no account info is loaded.
    /// </summary>
    public JGuildWarManagerLocalServer server = new JGuildWarManagerLocalServer();

    public int start_ping_pos_x = 5;
    public int start_ping_pos_y = 5;

    /// <summary>
    /// Awake resets this to true whatever the inspector says; when false, the Detect skill places
    /// no scan light.
    /// </summary>
    public bool show_smog = true;

	/// <summary>
	/// One slot per orthogonal neighbour of the selected tile; SetPosDirEff fills the slots in the
	/// order neighbours appear in the tile list and reuses them on later calls.
	/// </summary>
	EffectDir[] eff_dir = new EffectDir[4];
	/// <summary>
	/// Pairs a direction effect with the visibility rule computed for it, so ShowDirEff can hide
	/// all arrows and later restore only the ones allowed.
	/// </summary>
	class EffectDir
	{
		public EffectSys.Effect eff;
		public bool bActive = true;
	}
    /// <summary>
    /// Instantiates the live instance's prefab_light under parent, then reapplies the prefab's own
    /// local position and scale, because assigning parent keeps world coordinates. UseSkillRange
    /// keeps the result as scanLight and destroys the old one before making another.
    /// </summary>
    public Transform AddLight(Transform parent)
    {
        Transform local_tr = obj.prefab_light.transform;
        Vector3 localPos = local_tr.localPosition;
        Vector3 localScale = local_tr.localScale;
        GameObject go = ContainerMonitor.Instantiate<GameObject>(obj.prefab_light);
        go.name = "Light";
        Transform go_tr = go.transform;

        go_tr.parent = parent;
        go_tr.localPosition = localPos;
        go_tr.localScale = localScale;
        // eulerAngles is world-space, so the light points the same way whatever the parent's
        // rotation.
        go_tr.eulerAngles = new Vector3(90f, 0f, 0f);

        return go_tr;
    }

    /// <summary>
    /// Adds a unit for userInfo unless its m_byJob is 3 or a unit with the same UID already exists,
    /// so repeated calls for one user create at most one object.
    /// </summary>
    public void AddUnit(JClass.JGuildWarUser userInfo)
    {
		bool bAdd = true;
		if (userInfo.m_byJob == 3)
		{
			bAdd = false ;
		}

        // The scan does not stop early; any match blocks the add, so the result is the same.
        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
			if (listGuildWarUnit[i].IsCompareUID(userInfo.m_nUID)) bAdd = false;
        }

		if (bAdd) {
			GuildWarUnit unit = CreateUnit ( userInfo.m_sUnitID ) ;
			unit.SetUnit( userInfo ) ;
			listGuildWarUnit.Add( unit ) ;
		}
    }

	/// <summary>
	/// Looks up the unit or monster config for id, takes its resource object from UnitContainer,
	/// renames it to the config's ActionID and attaches a GuildWarUnit holding the config and a
	/// fresh JUnitInfo that carries only the id. Returns null when no config exists; callers then
	/// call SetUnit on the result.
	/// </summary>
	public GuildWarUnit CreateUnit( short id)
	{
		FastBuf.Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo ( id ) ;
		if (unitInfo == null)
		{
			GameDebug.LogError("CreateUnit -> DictUnitInfo is null");
			return null;
		}
		
		GameObject clone=UnitContainer.single.Get(unitInfo.Res, 1,false);
		clone.name = unitInfo.ActionID;

		JClass.JUnitInfo jUnitInfo = new JClass.JUnitInfo() ;
		jUnitInfo.m_sUnitID = (UtilSys.JShort)id;

		var u = clone.AddComponent<GuildWarUnit>();
		u.info = unitInfo;
		u.unitInfo = jUnitInfo;

		// The object is still returned when its layer is not 8; only an error naming the Unit
		// layer is logged.
		if (u.gameObject.layer != 8)
		{
			GameDebug.LogError (unitInfo.Res + " is not at layer Unit");
		}

		return u;  
	}

    /// <summary>
    /// Counts units on (byPosX, byPosY) that have user data and a state other than 4; e.g. three
    /// units there with one in state 4 gives 2.
    /// </summary>
    public byte FindAllyUnit(byte byPosX, byte byPosY)
    {
        byte byUnitCount = 0;

        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
            if (listGuildWarUnit[i].user == null)
            {
                continue;
            }

            if (!listGuildWarUnit[i].IsComparePos(byPosX, byPosY))
            {
                continue;
            }

            // 쥬펙으로 인해 주인공의 유니트도 서버로부터 받아오는데 주인공일 때 제외시킴 -> 멀티방에서도 주인공 유니트 제외되도록 수정. 제외시키지 않으면 유닛의 좌표가 0 0 0 으로 나옴.
            if (listGuildWarUnit[i].user.m_byState == 4)
            {
                continue;
            }

            byUnitCount++;
        }

        return byUnitCount;
    }

    /// <summary>
    /// Ends the war view: starts the saturation effect, hides the play page's UI when that page
    /// exists, and fades the smog camera out.
    /// </summary>
    public void FinishGuildWar()
    {
        saturation.StartSaturation(6000f, true, 1f);

        if (PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.HideUI();
        }

        StartCoroutine(_hide_smog());
    }

    /// <summary>
    /// Returns m_bBattle of the tile at the given position, or false when no tile matches; the loop
    /// does not stop, so the last matching tile decides.
    /// </summary>
    public bool IsBattleTile(byte byPosX, byte byPosY)
    {
        bool bBattle = false;

        for (int i = 0; i < listGuildWarTile.Count; i++)
        {
            if (!listGuildWarTile[i].IsComparePos(byPosX, byPosY))
            {
                continue;
            }

            bBattle = listGuildWarTile[i].map_tile.m_bBattle;
        }


        return bBattle;
    }

    /// <summary>
    /// Forwards the move to every unit whose UID matches, without stopping at the first one.
    /// </summary>
    public void Move(JClass.JGuildWarUser userInfo)
    {
        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
            if (!listGuildWarUnit[i].IsCompareUID(userInfo.m_nUID))
            {
                continue;
            }

            listGuildWarUnit[i].Move(userInfo);
        }
    }
    /// <summary>
    /// Recomputes which ally and enemy units are shown; does nothing before any instance has been
    /// enabled, since both helpers go through obj.
    /// </summary>
    public void RefeshAllUnitCheckActive()
    {
        if (obj == null)
        {
            return;
        }

        _refresh_all_ally_unit_active();
        _refresh_all_enemy_unit_active();
    }

    /// <summary>
    /// Overwrites the HP of each unit entry of the matching enemy with listHP in order, then
    /// refreshes it without moving. listHP needs at least as many values as the user has unit
    /// entries; extra values are ignored.
    /// </summary>
    public void RefreshEnemyUnit(long nUID, List<float> listHP)
    {
        for (int i = 0; i < obj.listGuildWarEnemyUnit.Count; i++)
        {
            if (obj.listGuildWarEnemyUnit[i].IsCompareUID(nUID))
            {
                JClass.JGuildWarUser jUser = obj.listGuildWarEnemyUnit[i].user;

                for (int j = 0; j < jUser.m_listUnitInfo.Count; j++)
                {
                    jUser.m_listUnitInfo[j].m_fHP = listHP[j];
                }

                obj.listGuildWarEnemyUnit[i].RefreshUnit(jUser, false);
            }
        }
    }

    /// <summary>
    /// For each enemy reported on tile, moves the matching enemy unit onto that tile only when it
    /// is exactly one orthogonal step away; the two checks below leave px + py == 1 as the only
    /// case that passes. Example: enemy at (3,4) and tile (3,5) give px 0, py 1, so it moves; tile
    /// (4,5) gives a sum of 2 and is skipped. A move copies HP from the report and updates the
    /// minimap.
    /// </summary>
    public void RefreshExistEnemyUnit(JClass.JGuildWarMapTile tile)
    {
        for (int i = 0; i < tile.m_listEnemyInfo.Count; i++)
        {
            long enemyUID = tile.m_listEnemyInfo[i].m_nEnemyUID;

            for (int j = 0; j < obj.listGuildWarEnemyUnit.Count; j++)
            {
                if (obj.listGuildWarEnemyUnit[j].IsCompareUID(enemyUID))
                {
                    int px = Mathf.Abs((int)obj.listGuildWarEnemyUnit[j].user.m_byPosX - (int)tile.m_byPosX);
                    int py = Mathf.Abs((int)obj.listGuildWarEnemyUnit[j].user.m_byPosY - (int)tile.m_byPosY);

                    // 네트워크 간격으로 인해 한칸에 오랫동안 머무르게 됨으로 한칸 이상 넘어갔을 때만
                    // 움직이도록 수정.                
                    if (px > 1 || py > 1 || (px + py > 1))
                    {
                        continue;
                    }

                    // 내가 있는 위치일 때는 서버로부터의 위치정보를 수정하지 않도록.
                    if (px + py == 0)
                    {
                        continue;
                    }

                    JClass.JGuildWarUser jUser = obj.listGuildWarEnemyUnit[j].user;

                    jUser.m_byPosX = tile.m_byPosX;
                    jUser.m_byPosY = tile.m_byPosY;

                    // The tile's m_listHP for this enemy must hold at least one value per unit
                    // entry of the user.
                    for (int k = 0; k < jUser.m_listUnitInfo.Count; k++)
                    {
                        jUser.m_listUnitInfo[k].m_fHP = tile.m_listEnemyInfo[i].m_listHP[k];
                    }

                    obj.listGuildWarEnemyUnit[j].Move(jUser);

                    if (PagePlayGuildWar.obj)
                    {
                        PagePlayGuildWar.obj.RefreshMiniMapEnemyUnit(jUser.m_nUID, tile.m_byPosX, tile.m_byPosY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates the first tile at tileInfo's position, optionally refreshing its selection display
    /// and showing its units. _init_guildwar_info calls it for every tile with selection off and
    /// units shown, then once for the selected tile with selection on.
    /// </summary>
    public void RefreshTile(JClass.JGuildWarMapTile tileInfo, bool bSelect = true, bool bShowEnemyUnit = false)
    {
        for (int i = 0; i < listGuildWarTile.Count; i++)
        {
            if (!listGuildWarTile[i].IsComparePos(tileInfo.m_byPosX, tileInfo.m_byPosY))
            {
                continue;
            }

            listGuildWarTile[i].RefreshTile(tileInfo);

            if (bSelect)
            {
                listGuildWarTile[i].RefreshSelectTile();
            }

            if (bShowEnemyUnit)
            {
                listGuildWarTile[i].ShowUnit(tileInfo);
            }

            // Stops after the first tile at that position.
            break;
        }
    }
    /// <summary>
    /// Refreshes every unit with the user's UID, then recounts units on every tile, so both the
    /// tile left and the tile entered show current counts.
    /// </summary>
    public void RefreshUnit(JClass.JGuildWarUser userInfo, bool bMove = true)
    {
        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
            if (!listGuildWarUnit[i].IsCompareUID(userInfo.m_nUID))
            {
                continue;
            }
            listGuildWarUnit[i].RefreshUnit(userInfo, bMove);
        }

        for (int i = 0; i < listGuildWarTile.Count; i++)
        {
            byte byX = listGuildWarTile[i].map_tile.m_byPosX;
            byte byY = listGuildWarTile[i].map_tile.m_byPosY;

            listGuildWarTile[i].RefreshUnitCount(byX, byY);
        }
    }

	/// <summary>
	/// Undoes the Detect skill: removes each stored effect through the effect manager, empties the
	/// list and destroys the scan light if one exists. A second call with nothing stored does
	/// nothing.
	/// </summary>
	public void RemoveEffDetect()
	{
		for(int i=0; i<eff_detect.Count; i++)
		{
			EffManager.single.RemoveEff(eff_detect[i].uid);
		}
		eff_detect.Clear ();

		if (scanLight != null)
		{
			Destroy(scanLight.gameObject);
			this.scanLight = null;
		}
	}

    /// <summary>
    /// Removes the first unit with nUID: clears its minimap marker at its last known position,
    /// destroys its GameObject and drops it from the list.
    /// </summary>
    public void RemoveUnit(long nUID)
    {
        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
            if (!listGuildWarUnit[i].IsCompareUID(nUID))
            {
                continue;
            }

            if (PagePlayGuildWar.obj)
            {
                PagePlayGuildWar.obj.RemoveMiniMapAllyUnit(nUID, listGuildWarUnit[i].user.m_byPosX, listGuildWarUnit[i].user.m_byPosY);
            }

            Destroy(listGuildWarUnit[i].gameObject);
            listGuildWarUnit.RemoveAt(i);
            // Leaving right after RemoveAt keeps the loop from reading a shifted index.
            break;
        }
    }

	/// <summary>
	/// Places direction arrows on the tiles orthogonally next to jTile, one reusable eff_dir slot
	/// per neighbour, and records for each one whether it may be shown. Skipped entirely for the
	/// commander job.
	/// </summary>
	public void SetPosDirEff(JClass.JGuildWarMapTile jTile)
	{
		if (Info.GuildWarManager.ownUser.m_byJob == JClass.JGuildWarConst.WAR_JOB_COMMANDER) return;

		byte by_x = jTile.m_byPosX;
		byte by_y = jTile.m_byPosY;

		int idx = 0;

        for (int i = 0; i < listGuildWarTile.Count; ++i)
        {
			int px = Mathf.Abs((int)listGuildWarTile[i].map_tile.m_byPosX - (int)by_x);
			int py = Mathf.Abs((int)listGuildWarTile[i].map_tile.m_byPosY - (int)by_y);
			// Only px + py == 1 passes, which is the orthogonal neighbours; diagonals such as
			// (1,1) and jTile itself are skipped, so on this grid idx stays within the four slots.
			if( px > 1 || py > 1 || (px + py > 1) || (px + py == 0) )
			{
				continue;
			}
			
			// Signed differences pick the arrow direction. Example: neighbour (4,5) of jTile (5,5)
			// gives px -1, so rot is -90 and the arrow shifts 0.4 toward +x.
			px = ((int)listGuildWarTile[i].map_tile.m_byPosX - (int)by_x);
			py = ((int)listGuildWarTile[i].map_tile.m_byPosY - (int)by_y);
			
			float rot = 0f;
			float offset_x = 0f;
			float offset_z = 0f;
			
			if( px == -1 )
			{
				rot = -90f;
				offset_x = 0.4f;
			}
			else if( px == +1 )
			{
				rot = 90f;
				offset_x = -0.4f;
			}
			else if( py == -1 )
			{
				rot = 0f;
				offset_z = -0.4f;
			}
			else if( py == +1 )
			{
				rot = 180f;
				offset_z = 0.4f;
			}
			
			bool bActive = true;
			// Negative tile values: -9 is hidden for team B, -8 is hidden for team A, and any
			// other negative value is hidden. Non-negative tiles are hidden only when jTile is a
			// battle tile and the neighbour's team differs from the player's.
			if( listGuildWarTile[i].map_tile.m_sValue < 0 )
			{
				if( listGuildWarTile[i].map_tile.m_sValue == -9 )
				{
					if( Info.GuildWarManager.ownUser.m_byTeam == (byte)JClass.JGuildWarConst.WAR_TEAM_B ) bActive = false;
				}
				else if( listGuildWarTile[i].map_tile.m_sValue == -8 )
				{
					if( Info.GuildWarManager.ownUser.m_byTeam == (byte)JClass.JGuildWarConst.WAR_TEAM_A ) bActive = false;
				}
				else
				{
					bActive = false;
				}
			}
			else
			{
				if( jTile.m_bBattle )
				if( Info.GuildWarManager.ownUser != null )
				if( listGuildWarTile[i].map_tile.m_byTeam != Info.GuildWarManager.ownUser.m_byTeam )
				{
					bActive = false;
				}
			}
			

			// 해당 이펙트 할당 상황에서 방향만 변경.
			if( eff_dir[idx] == null ) 
			{
				// First use of a slot: spawns the team's arrow effect (index 6 for team A,
				// otherwise 7) under the neighbour tile and shifts it from its starting local
				// position.
				int eff_idx = ( Info.GuildWarManager.ownUser.m_byTeam == (byte)JClass.JGuildWarConst.WAR_TEAM_A ) ? 6 : 7 ;
				EffectSys.Effect eff = EffectSys.EffManager.single.Add ( Info.GuildWarManager.eff[eff_idx] , listGuildWarTile[i].transform , false ) ;
				eff.transStarter.localRotation = Quaternion.Euler(0f, rot, 0f);
				Vector3 eff_pos = eff.transStarter.localPosition;
				eff_pos.x += offset_x;
				eff_pos.z += offset_z;
				eff.transStarter.localPosition = eff_pos;
				eff_dir[idx] = new EffectDir();
				eff_dir[idx].bActive = bActive;
				eff_dir[idx].eff = eff;
			}
			else
			{
				// On reuse, only the flag, rotation and position change. The position is reset
				// from the neighbour tile's localPosition before the offset is added, so offsets
				// do not pile up over repeated calls.
				eff_dir[idx].bActive = bActive;
				eff_dir[idx].eff.transStarter.localRotation = Quaternion.Euler(0f, rot, 0f);
				// 이펙트 `해당 타일의 포지션`으로 다시 위치 지정.
				eff_dir[idx].eff.transStarter.localPosition = listGuildWarTile[i].transform.localPosition;
				Vector3 eff_pos = eff_dir[idx].eff.transStarter.localPosition;
				eff_pos.x += offset_x;
				eff_pos.z += offset_z;
				eff_dir[idx].eff.transStarter.localPosition = eff_pos;

			}

			// Applies the flag now; ShowDirEff can later hide the arrow and then restore it to
			// this flag.
			eff_dir[idx].eff.transStarter.gameObject.SetActive(bActive);
			
			idx++;
		}
	}
    /// <summary>
    /// Moves the selection marker to pos, creating it from effect index 12 and activating it on the
    /// first call.
    /// </summary>
    public void SetPosSelectEff(Vector3 pos)
    {
        if( eff_select != null )
        {
            eff_select.transStarter.localPosition = pos;
        }
        else
        {
            eff_select = EffectSys.EffManager.single.Add( Info.GuildWarManager.eff[12] , pos );
            eff_select.gameObject.SetActive( true );
        }
    }

	/// <summary>
	/// Each arrow shows only when bShow and its own recorded flag are both true, so hiding and
	/// reshowing keeps arrows that SetPosDirEff ruled out hidden. Empty slots are skipped, and the
	/// commander job is excluded.
	/// </summary>
	public void ShowDirEff(bool bShow)
	{
		if (Info.GuildWarManager.ownUser.m_byJob == JClass.JGuildWarConst.WAR_JOB_COMMANDER) return;

		for(int i=0;i<eff_dir.Length;i++)
		{
			if (eff_dir[i] == null) continue;
			if (eff_dir[i].eff == null) continue;

			eff_dir[i].eff.transStarter.gameObject.SetActive( bShow && eff_dir[i].bActive );
		}
	}
    /// <summary>
    /// Does nothing for the commander job or before the marker has been created.
    /// </summary>
    public void ShowSelectEff(bool bShow)
    {
		if (Info.GuildWarManager.ownUser.m_byJob == JClass.JGuildWarConst.WAR_JOB_COMMANDER) return;

		if (eff_select != null)
		{
			eff_select.gameObject.SetActive(bShow);
		}
    }

    /// <summary>
    /// Starts the death view: turns saturation on, runs a countdown coroutine that restores the
    /// player after delay seconds, and refreshes the play page's info at once.
    /// </summary>
    public void StartDieView(float delay)
    {
        saturation.StartSaturation(6000f, true, 1f);
        StartCoroutine(_start_die_delay(delay));

        if (PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.RefreshInfo();
        }
    }

    /// <summary>
    /// The press handler runs for every type. Ping spawns effect 0 on the target tile when the tile
    /// exists and starts the minimap ping in either case. Meteo starts the meteor sequence only
    /// when the tile exists. Other types get only the press handler.
    /// </summary>
    public void UseSkillPoint(GuildWarSkillButton.Type type, JClass.JGWarPosInfo skill_pos)
    {
        if (PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.OnPressAtk(type);
        }

        Transform skill_tr = null;

        switch (type)
        {
            case GuildWarSkillButton.Type.Ping:

                skill_tr = GetTileTransform(skill_pos);

                if (skill_tr != null)
                {
                    int eff_idx = 0;
                    EffectSys.EffManager.single.Add(Info.GuildWarManager.eff[eff_idx], skill_tr, false);
                }

                if (PagePlayGuildWar.obj)
                {
                    PagePlayGuildWar.obj.StartPing(skill_pos.m_byPosX, skill_pos.m_byPosY);
                }

                break;

            case GuildWarSkillButton.Type.Meteo:

                skill_tr = GetTileTransform(skill_pos);

                if (skill_tr != null)
                {
                    StartCoroutine(_show_meteo_eff(skill_tr));
                }
                break;
        }
    }

    /// <summary>
    /// Only Detect is handled; for any other type nothing runs, not even the press handler.
    /// </summary>
    public void UseSkillRange(GuildWarSkillButton.Type type, JClass.JGWarPosInfo skill_pos)
    {
        switch (type)
        {
            case GuildWarSkillButton.Type.Detect:

                if (PagePlayGuildWar.obj)
                {
                    PagePlayGuildWar.obj.OnPressAtk(type);
                }

                byte byDetectPosX = skill_pos.m_byPosX;
                byte byDetectPosY = skill_pos.m_byPosY;

                // hexa 타일 구분 X Y 2칸 이상 넘어가면 처리 안 함
                for (int i = 0; i < listGuildWarTile.Count; i++)
                {
                    byte byEnemyPosX = listGuildWarTile[i].map_tile.m_byPosX;
                    byte byEnemyPosY = listGuildWarTile[i].map_tile.m_byPosY;

                    int px = Mathf.Abs(byDetectPosX - byEnemyPosX);
                    int py = Mathf.Abs(byDetectPosY - byEnemyPosY);
                    // Manhattan distance up to 2: an interior target marks 13 tiles (1 + 4 + 8),
                    // fewer near edges. Example: target (5,5) includes (7,5) and (6,6) but not
                    // (7,6).
                    if (px + py <= 2)
                    {
                        Vector3 pos = listGuildWarTile[i].transform.localPosition;
                        // The effects are spawned at a world position at height 0.5, not under the
                        // tile, and stay until RemoveEffDetect removes them.
                        pos.y = 0.5f;
                        Effect eff = EffectSys.EffManager.single.Add(Info.GuildWarManager.eff[1], pos);
                        eff_detect.Add( eff );
                    }
                }

                if (show_smog)
                {
                    Transform tile_trans = GetTileTransform(skill_pos);

                    if (tile_trans != null)
                    {
                        // Only one scan light exists at a time; the previous one is destroyed
                        // before the new one is made.
                        if (scanLight != null)
                        {
                            Destroy(scanLight.gameObject);
                        }

                        scanLight = AddLight(tile_trans);
                        // Dividing by the parent's x scale cancels the tile's own scaling, so with
                        // uniform tile scale the light covers the same world size on any tile.
                        scanLight.localScale = new Vector3(11f, 11f, 1f) / scanLight.parent.localScale.x; // 11f -> 타일 11개를 비추기 위함.
                    }
                }

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shows effect 13 on every unit with nUID, searching the ally list when byTeam is the player's
    /// team and the enemy list otherwise. The press handler runs only when the caster is the
    /// player.
    /// </summary>
    public void UseSkillRecovery(byte byTeam, long nUID)
    {
        if (Info.GuildWarManager.ownUser.m_byTeam == byTeam)
        {
            if (Info.GuildWarManager.ownUser.m_nUID == nUID)
            {
                if (PagePlayGuildWar.obj)
                {
                    PagePlayGuildWar.obj.OnPressAtk(GuildWarSkillButton.Type.Recovery);
                }
            }

            for (int i = 0; i < listGuildWarUnit.Count; i++)
            {
                if (listGuildWarUnit[i].IsCompareUID(nUID))
                {
                    int eff_idx = 13;
                    EffectSys.EffManager.single.Add(Info.GuildWarManager.eff[eff_idx], listGuildWarUnit[i].transform, false);
                }
            }
        }
        else
        {
            for (int i = 0; i < listGuildWarEnemyUnit.Count; i++)
            {
                if (listGuildWarEnemyUnit[i].IsCompareUID(nUID))
                {
                    int eff_idx = 13;
                    EffectSys.EffManager.single.Add(Info.GuildWarManager.eff[eff_idx], listGuildWarEnemyUnit[i].transform, false);
                }
            }
        }
    }

    /// <summary>
    /// Takes units grouped by x and then y and decides who is visible on each tile. If the tile
    /// holds the player's own non-commander unit, that unit is shown, moving units only get
    /// move_arrive_active cleared, and the rest are hidden. Otherwise the first unit in the tile's
    /// list is shown with move_arrive_active set and the rest are hidden, so list order decides
    /// which unit represents the tile.
    /// </summary>
    void _check_first_show_unit(Dictionary<byte, Dictionary<byte, List<GuildWarUnit>>> dicUnit)
    {
        if (dicUnit.Count <= 0)
        {
            return;
        }

        foreach (KeyValuePair<byte, Dictionary<byte, List<GuildWarUnit>>> kvp in dicUnit)
        {
            foreach (KeyValuePair<byte, List<GuildWarUnit>> kvp2 in kvp.Value)
            {
                bool bExistSelectUnitInTile = false;

                for (int j = 0; j < kvp2.Value.Count; j++)
                {
                    if (kvp2.Value[j].user.m_byTeam == Info.GuildWarManager.ownUser.m_byTeam && kvp2.Value[j].user.m_nUID == Info.GuildWarManager.ownUser.m_nUID && (kvp2.Value[j].user.m_byJob != JClass.JGuildWarConst.WAR_JOB_COMMANDER))
                    {
                        // When the player's unit becomes visible again in the normal state, the
                        // state UI is refreshed and the arrows are rebuilt around the selected
                        // tile.
                        if (!kvp2.Value[j].IsShowUnit() && kvp2.Value[j].user.m_byState == JClass.JGuildWarConst.WAR_STATE_NOR)
                        {
                            if (PagePlayGuildWar.obj)
                            {
                                PagePlayGuildWar.obj.RefreshState();
                            }

                            SetPosDirEff( Info.GuildWarManager.selectTile );
                        }

                        kvp2.Value[j].ShowUnit(true);
                        bExistSelectUnitInTile = true;
                    }
                    else if (kvp2.Value[j].user.m_byState == JClass.JGuildWarConst.WAR_STATE_MOV)
                    {
                        kvp2.Value[j].move_arrive_active = false;
                    }
                    else
                    {
                        kvp2.Value[j].ShowUnit(false);
                    }
                }

                if (!bExistSelectUnitInTile)
                {
                    bool bExistFrontUnitInTile = false;

                    for (int i = 0; i < kvp2.Value.Count; i++)
                    {
                        if (!bExistFrontUnitInTile)
                        {
                            bExistFrontUnitInTile = true;

                            kvp2.Value[i].move_arrive_active = true;

                            kvp2.Value[i].ShowUnit(true);
                        }
                        else
                        {
                            kvp2.Value[i].ShowUnit(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the PVP enemy popup if a match was reserved and clears the flag, so the popup opens
    /// once.
    /// </summary>
    void _check_reserve_match()
    {
        if (Info.GuildWarManager.isReserveMatchPVP)
        {
            PageMgr.Add("PopupGuildWarPVPEnemyInfo");
            Info.GuildWarManager.isReserveMatchPVP = false; 
        }
    }

    /// <summary>
    /// Adds a growing amount to each colour channel every frame: elapsed is seconds since the start
    /// times 0.05, e.g. 2 s in adds 0.1 per frame, so the fade speeds up. It stops once red, green
    /// and blue all reach 1, then disables the smog camera.
    /// </summary>
    IEnumerator _hide_smog()
    {
        float start = Time.timeSinceLevelLoad;

        while (true)
        {
            float elapsed = (Time.timeSinceLevelLoad - start) * 0.05f; 

            camSmog.backgroundColor += new Color(elapsed, elapsed, elapsed) ;

            if (camSmog.backgroundColor.r >= 1f)
            if (camSmog.backgroundColor.g >= 1f)
            if (camSmog.backgroundColor.b >= 1f)
            {
                break;
            }

            yield return null;
        }

        camSmog.enabled = false;
    }

    /// <summary>
    /// Order matters: _init_map sets ownUser and selectTile and builds the tiles, and
    /// _init_guildwar_info then refreshes those tiles by position and reads ownUser.
    /// </summary>
    void _init()
    {
        Info.GuildWarManager.Init();

        _init_map();
        _init_skill_cool();

        if (PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.InitInfo();
        }

        _init_guildwar_info();
        _init_history_info();
    }

    /// <summary>
    /// Creates units for every user of every team except those with unit id -1 and commanders,
    /// pushes each map tile's state into its tile object, marks the selected tile and recomputes
    /// visibility. Observers get the selection and direction markers hidden.
    /// </summary>
    void _init_guildwar_info()
    {
        foreach (KeyValuePair<byte, JClass.JGuildWarTeam> kvp in Info.GuildWarManager.m_dicTeam)
        {
            foreach (KeyValuePair<long, JClass.JGuildWarUser> kvp2 in kvp.Value.m_dicUsers)
            {

				// 주어진 유니트 정보가 없음( ID = -1 )
				if( kvp2.Value.m_sUnitID == -1 ) continue;
                // 주인공의 경우 유니트 정보 존재 X
                if (kvp2.Value.m_byJob == JClass.JGuildWarConst.WAR_JOB_COMMANDER)
                {
                    continue;
                }

                GuildWarUnit unit = CreateUnit(kvp2.Value.m_sUnitID);
                unit.SetUnit(kvp2.Value);

                listGuildWarUnit.Add(unit);
            }
        }

        foreach (KeyValuePair<byte, Dictionary<byte, JClass.JGuildWarMapTile>> kvp in Info.GuildWarManager.m_dicMap)
        {
            foreach (KeyValuePair<byte, JClass.JGuildWarMapTile> kvp2 in kvp.Value)
            {
                RefreshTile(kvp2.Value, false, true);
            }
        }

        RefreshTile(Info.GuildWarManager.selectTile, true, false);

        RefeshAllUnitCheckActive();

        if (Info.GuildWarManager.ownUser.m_byState == JClass.JGuildWarConst.WAR_STATE_OBS)
        {
            ShowSelectEff(false);
            ShowDirEff(false);
        }
    }
    /// <summary>
    /// Replays the stored history entries into the play page in order; skipped when the page is
    /// absent.
    /// </summary>
    void _init_history_info()
    {
        if (PagePlayGuildWar.obj == null)
        {
            return;
        }

        for (int i = 0; i < Info.GuildWarManager.listHistory.Count; i++)
        {
            PagePlayGuildWar.obj.RefreshHistory(Info.GuildWarManager.listHistory[i]);
        }
    }

    /// <summary>
    /// Clears all effects, resolves the player's user and selected tile, then builds one tile per
    /// grid cell from a prefab chosen by the cell's m_sValue. m_dicMap is indexed [x][y] and must
    /// hold every x in 1..width and every y in 1..height.
    /// </summary>
    void _init_map()
    {
        EffManager.single.RemoveAll();

        _set_own_unit();
        _set_select_tile();

        // Hexagonal - Y축 홀수라인 2칸 옮김.
        bool bMoveTile = false;

		for ( byte byY = 1 ; byY <= Info.GuildWarManager.m_byMapHeight ; ++byY )
		{
			bool bMoveOdd = false;

			for ( byte byX = 1 ; byX <= Info.GuildWarManager.m_byMapWidth ; ++byX )
			{
				// This local obj is the tile prefab; inside the loop it hides the static obj
				// field.
				GameObject obj = UIContainer.single.Get( "ChessNor" ) ;
				
				// -3 and -2 use the barrier prefab; 5, 10, 20 and 40 use their own prefabs; any
				// other value keeps ChessNor.
				switch ( Info.GuildWarManager.m_dicMap [ byX ][ byY ].m_sValue )
				{
				case -3 :
				case -2 : obj = UIContainer.single.Get( "ChessBarrier" ) ; break ;
				case  5 : obj = UIContainer.single.Get( "ChessX5" ) ; break ;
				case 10 : obj = UIContainer.single.Get( "ChessX10" ) ; break ;
				case 20 : obj = UIContainer.single.Get( "ChessX20" ) ; break ;
				case 40 : obj = UIContainer.single.Get( "ChessX40" ) ; break ;
				}
				
				GameObject clone = ContainerSys.ContainerMonitor.Instantiate<GameObject>( obj ) ;

				// 처음 이동값.
				float move_x = ( byX > 0 ) ? GuildWarWorld.MOVE_RATE : 0f ;
				float move_y = ( byY > 0 ) ? GuildWarWorld.MOVE_RATE : 0f ;

				// Hex offset: bMoveOdd flips every column and bMoveTile flips at the end of each
				// row, so rows alternate their starting parity. With width 3, row 1 gets false,
				// true, false and row 2 gets true, false, true.
				if( byX == 1 ) bMoveOdd = bMoveTile ;

                BoxCollider bc = clone.AddComponent<BoxCollider>(); //Hexagonal 
                bc.center = Vector3.zero;

                Vector3 v = bc.size;
                v.z = 0f; //0.1f 마우스 클릭 튕김 현상을 심각하게 만듦.
                bc.size = v;

                GuildWarTile tile = clone.AddComponent<GuildWarTile>();
				tile.SetTile( transParentMap , Info.GuildWarManager.m_dicMap[byX][byY] , move_x , move_y , bMoveOdd ) ;
				listGuildWarTile.Add( tile ) ;

				// 행렬 간격 맞추기 위함. 이 값이 없으면 위치 틀어짐.
				bMoveOdd = !bMoveOdd ;

				// Hexa 매번 홀수/짝수 밀림 -> 보정값 필요.
				if( byX == Info.GuildWarManager.m_byMapWidth ) bMoveTile = !bMoveTile ;
			}
		}
    }

	/// <summary>
	/// Sets every cooldown start to the current scene time, so each skill with a nonzero cooldown
	/// begins the match fully cooling.
	/// </summary>
	void _init_skill_cool()
	{
		// 각 버튼 별 쿨타임 체크를 위해.
		for( int i=0;i<Info.GuildWarManager.cool_start.Length;i++ )
		{
			Info.GuildWarManager.cool_start[i] = Time.timeSinceLevelLoad ;
		}
	}

    /// <summary>
    /// Units on battle tiles are left out of the grouping: standing ones are hidden and moving ones
    /// only get move_arrive_active cleared. The rest are grouped into an [x][y] dictionary for
    /// _check_first_show_unit.
    /// </summary>
    void _refresh_all_ally_unit_active()
    {
        Dictionary<byte, Dictionary<byte, List<GuildWarUnit>>> dicUnitInfo = new Dictionary<byte, Dictionary<byte, List<GuildWarUnit>>>();

        for (int i = 0; i < listGuildWarUnit.Count; i++)
        {
            // Every unit in the list needs user set at this point.
            byte byX = listGuildWarUnit[i].user.m_byPosX;
            byte byY = listGuildWarUnit[i].user.m_byPosY;

            if (obj.IsBattleTile(byX, byY)) // 전투 발생한 위치면 숨김.
            {
                if (listGuildWarUnit[i].user.m_byState == JClass.JGuildWarConst.WAR_STATE_MOV) // 이동중 상태라면
                {
                    listGuildWarUnit[i].move_arrive_active = false;
                }
                else
                {
                    listGuildWarUnit[i].ShowUnit(false);
                }

                continue;
            }

            if (dicUnitInfo.ContainsKey(byX))
            {
                if (dicUnitInfo[byX].ContainsKey(byY))
                {
                    dicUnitInfo[byX][byY].Add(listGuildWarUnit[i]);
                }
                else
                {
                    List<GuildWarUnit> listUnit = new List<GuildWarUnit>();
                    listUnit.Add(listGuildWarUnit[i]);
                    dicUnitInfo[byX].Add(byY, listUnit);
                }
            }
            else
            {
                List<GuildWarUnit> listUnit = new List<GuildWarUnit>();
                listUnit.Add(listGuildWarUnit[i]);

                Dictionary<byte, List<GuildWarUnit>> dictInfo = new Dictionary<byte, List<GuildWarUnit>>();
                dictInfo.Add(byY, listUnit);

                dicUnitInfo.Add(byX, dictInfo);
            }
        }

        _check_first_show_unit(dicUnitInfo);
    }

    /// <summary>
    /// Same grouping as the ally version, applied to listGuildWarEnemyUnit.
    /// </summary>
    void _refresh_all_enemy_unit_active()
    {
        Dictionary<byte, Dictionary<byte, List<GuildWarUnit>>> dicUnitInfo = new Dictionary<byte, Dictionary<byte, List<GuildWarUnit>>>();

        for (int i = 0; i < listGuildWarEnemyUnit.Count; i++)
        {
            byte byX = listGuildWarEnemyUnit[i].user.m_byPosX;
            byte byY = listGuildWarEnemyUnit[i].user.m_byPosY;

            if (obj.IsBattleTile(byX, byY)) // 전투 발생한 위치면 숨김.
            {
                if (listGuildWarEnemyUnit[i].user.m_byState == JClass.JGuildWarConst.WAR_STATE_MOV) // 이동중 상태라면
                {
                    listGuildWarEnemyUnit[i].move_arrive_active = false;
                }
                else
                {
                    listGuildWarEnemyUnit[i].ShowUnit(false);
                }

                continue;
            }

            if (dicUnitInfo.ContainsKey(byX))
            {
                if (dicUnitInfo[byX].ContainsKey(byY))
                {
                    dicUnitInfo[byX][byY].Add(listGuildWarEnemyUnit[i]);
                }
                else
                {
                    List<GuildWarUnit> listUnit = new List<GuildWarUnit>();
                    listUnit.Add(listGuildWarEnemyUnit[i]);
                    dicUnitInfo[byX].Add(byY, listUnit);
                }
            }
            else
            {
                List<GuildWarUnit> listUnit = new List<GuildWarUnit>();
                listUnit.Add(listGuildWarEnemyUnit[i]);

                Dictionary<byte, List<GuildWarUnit>> dictInfo = new Dictionary<byte, List<GuildWarUnit>>();
                dictInfo.Add(byY, listUnit);

                dicUnitInfo.Add(byX, dictInfo);
            }
        }

        _check_first_show_unit(dicUnitInfo);
    }

    /// <summary>
    /// Gives the effect manager the camera and sets the camera's movement rectangle from the map
    /// size. With MOVE_RATE 0.92, posStart is x 2, z -5 (RoundToInt(1.92) = 2, then -2 - 3), and a
    /// 10 by 10 map gives posEnd x 19, z -26 (RoundToInt(19.2) = 19, then -19 - 7). The camera then
    /// starts over the player's tile, so ownUser must be set first.
    /// </summary>
    void _set_camera()
    {
        EffectSys.EffManager.single.SetCamera(cam.transform);

        Vector3 left_bottom = Vector3.one;
        left_bottom.x = Mathf.RoundToInt(1f * (1f + MOVE_RATE)); // + 1 -> 맵의 가장 자리에서 화면의 위치값이 수정되는 것을 방지.
        left_bottom.y = cam.transform.localPosition.y;
        left_bottom.z = (-1 * Mathf.RoundToInt(1f * (1f + MOVE_RATE)) - 3); // 맵 가장 자리에서 중앙으로 카메라 강제이동 방지.
        cam.posStart = left_bottom;

        Vector3 right_top = Vector3.one;
        right_top.x = Mathf.RoundToInt(Info.GuildWarManager.m_byMapWidth * (1f + MOVE_RATE));
        right_top.y = cam.transform.localPosition.y;
        right_top.z = (-1 * Mathf.RoundToInt(Info.GuildWarManager.m_byMapHeight * (1f + MOVE_RATE)) - 7);
        cam.posEnd = right_top;

        cam.StartPos(Info.GuildWarManager.ownUser.m_byPosX, Info.GuildWarManager.ownUser.m_byPosY);
    }

    /// <summary>
    /// Stores the user whose UID equals the account UID as ownUser. Pending values in listHP are
    /// copied into its unit entries by index and then cleared, so they apply once; listHP needs at
    /// least one value per unit entry.
    /// </summary>
    void _set_own_unit()
    {
        // Data, 팀 정보
        foreach (KeyValuePair<byte, JClass.JGuildWarTeam> kvp in Info.GuildWarManager.m_dicTeam)
        {
            foreach (KeyValuePair<long, JClass.JGuildWarUser> kvp2 in kvp.Value.m_dicUsers)
            {
                long nAccountUID = -1;

                nAccountUID = Info.jAccountInfo.m_nAccountUID;

                if (kvp2.Value.m_nUID == nAccountUID)
                {
                    Info.GuildWarManager.ownUser = kvp2.Value;

                    // 쥬펙 비동기식 - 팀정보의 HP를 오너정보에 대입해줌.
                    if (Info.GuildWarManager.listHP.Count > 0)
                    {
                        for (int j = 0; j < kvp2.Value.m_listUnitInfo.Count; j++)
                        {
                            kvp2.Value.m_listUnitInfo[j].m_fHP = Info.GuildWarManager.listHP[j];
                        }

                        Info.GuildWarManager.listHP.Clear();
                    }
                }
            }

        }
    }

    /// <summary>
    /// Sets selectTile to the map tile at ownUser's position; if no tile matches, selectTile keeps
    /// its previous value.
    /// </summary>
    void _set_select_tile()
    {
        foreach (KeyValuePair<byte, Dictionary<byte, JClass.JGuildWarMapTile>> kvp in Info.GuildWarManager.m_dicMap)
        {
            foreach (KeyValuePair<byte, JClass.JGuildWarMapTile> kvp2 in kvp.Value)
            {
                if (Info.GuildWarManager.ownUser.m_byPosX == kvp2.Value.m_byPosX)
                {
                    if (Info.GuildWarManager.ownUser.m_byPosY == kvp2.Value.m_byPosY)
                    {
                        Info.GuildWarManager.selectTile = kvp2.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays meteor effect 2 once at once, then twice more at 0.4 s intervals with an explosion
    /// sound, three effects in all. When the center/center_meteo child exists, the delayed two are
    /// tilted: x 0 for the first and -30 for the second, z 25 both times.
    /// </summary>
    IEnumerator _show_meteo_eff(Transform trans)
    {
        int eff_idx = 2;
        EffectSys.EffManager.single.Add(Info.GuildWarManager.eff[eff_idx], trans, false);

        int idx = 0;
        float delay = 0.4f;
        float TimeToReset = Time.timeSinceLevelLoad + delay;

        while (true)
        {
            float elapsed = Time.timeSinceLevelLoad;

            if (elapsed > TimeToReset)
            {
                TimeToReset = elapsed + delay;

                Effect eff = EffManager.single.Add(Info.GuildWarManager.eff[eff_idx], trans, false);
                ContainerSys.SoundContainer.single.Play("explosion", 1.4f, false);

                Transform defTrans = eff.transStarter.FindChild("center");
                if (defTrans != null)
                {
                    defTrans = defTrans.FindChild("center_meteo");
                    if (defTrans != null)
                    {
                        Vector3 rot = defTrans.localEulerAngles;
                        rot.x = (idx == 0) ? 0f : -30f;
                        rot.z = 25f;
                        defTrans.localEulerAngles = rot;
                    }
                }

                idx++;

                // idx counts the delayed strikes; reaching 2 ends the coroutine.
                if (idx == 2)
                {
                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Set by Start as the loading page's callback; shows the start title only while
    /// m_bSetFirstTitle is set, then clears the flag so the title appears once.
    /// </summary>
    void _show_title()
    {
        if (!Info.GuildWarManager.m_bSetFirstTitle)
        {
            return;
        }

        PageMgr.Add("PopupBattleTitle");

        PageBattleTitle page = PageBattleTitle.obj;
        page.Setup("Start", false);
        page.StartTitle(0f);

        // 레이캐스트가 되는 오브젝트를 맨 위에 올림.
        page.raycaster.enabled = true;

        Info.GuildWarManager.m_bSetFirstTitle = false;
    }

    /// <summary>
    /// Counts down delay seconds and writes the remaining whole seconds, rounded up, into
    /// ownUser.m_nCoolTime each frame; e.g. delay 5 with 1.2 s gone gives 4. Afterwards it turns
    /// saturation off, recentres the camera, zeroes the cooldown and refreshes the player's unit
    /// without moving it, using a new user object copied from ownUser with normal state and zero
    /// cooldown.
    /// </summary>
    IEnumerator _start_die_delay(float delay)
    {
        float start = Time.timeSinceLevelLoad;

        while ((Time.timeSinceLevelLoad) < ( start + delay ) )
        {
            Info.GuildWarManager.ownUser.m_nCoolTime = (int)Mathf.CeilToInt(start + delay - Time.timeSinceLevelLoad);

            if (PagePlayGuildWar.obj)
            {
                PagePlayGuildWar.obj.RefreshState();

            }

            yield return null;
        }

        saturation.enabled = false;

        // 죽을 때의 위치로 카메라도 이동
        cam.StartPos(Info.GuildWarManager.ownUser.m_byPosX, Info.GuildWarManager.ownUser.m_byPosY);

        if (Info.GuildWarManager.ownUser.m_nCoolTime > 0)
        {
            Info.GuildWarManager.ownUser.m_nCoolTime = 0;
        }

        JClass.JGuildWarUser jUser = new JClass.JGuildWarUser();
        jUser.m_byJob = Info.GuildWarManager.ownUser.m_byJob;
        jUser.m_byPosX = Info.GuildWarManager.ownUser.m_byPosX;
        jUser.m_byPosY = Info.GuildWarManager.ownUser.m_byPosY;
        jUser.m_byScoutSkillMoveCnt = Info.GuildWarManager.ownUser.m_byScoutSkillMoveCnt;
        jUser.m_byState = JClass.JGuildWarConst.WAR_STATE_NOR; //0
        jUser.m_byTeam = Info.GuildWarManager.ownUser.m_byTeam;
        jUser.m_listUnitInfo = Info.GuildWarManager.ownUser.m_listUnitInfo;
        jUser.m_nCoolTime = 0;
        jUser.m_nRemainSkillCoolTime1 = Info.GuildWarManager.ownUser.m_nRemainSkillCoolTime1;
        jUser.m_nRemainSkillCoolTime2 = Info.GuildWarManager.ownUser.m_nRemainSkillCoolTime2;
        jUser.m_nUID = Info.GuildWarManager.ownUser.m_nUID;
        jUser.m_sLv = Info.GuildWarManager.ownUser.m_sLv;
        jUser.m_strNick = Info.GuildWarManager.ownUser.m_strNick;
        jUser.m_sUnitID = Info.GuildWarManager.ownUser.m_sUnitID;

        RefreshUnit(jUser, false);

        if (PagePlayGuildWar.obj)
        {
            PagePlayGuildWar.obj.RefreshInfo();
        }
    }

    /// <summary>
    /// Maps cooldown slot i to the i-th value of GuildWarSkillButton.Type as returned by
    /// Enum.GetValues, sorted by value, and updates its display; cool_start must not be longer than
    /// that enum. Observers get no updates.
    /// </summary>
    void _update_cooltime()
    {
		if( Info.GuildWarManager.cool_start != null )
		{
            if (Info.GuildWarManager.ownUser != null)
            {
                if (Info.GuildWarManager.ownUser.m_byState == JClass.JGuildWarConst.WAR_STATE_OBS) // 관전 중일 때에는 별도의 처리를 하지 않음.
                {
                    return;
                }
            }

			for(int i=0;i<Info.GuildWarManager.cool_start.Length;i++)
			{
				int idx = (int) (System.Enum.GetValues(typeof(GuildWarSkillButton.Type))).GetValue(i) ;
				
				_update_skill_cooltime( (GuildWarSkillButton.Type) idx, Info.GuildWarManager.cool_start[i], Info.GuildWarManager.GetSkillCoolTime((byte)idx) );
			}
		}
    }
    /// <summary>
    /// radius is the finished fraction, capped at 1 and set straight to 1 for a zero cooldown. With
    /// under a second left the label shows tenths rounded up, e.g. 0.43 s shows 0.5; otherwise it
    /// shows whole seconds rounded up, e.g. 2.1 s shows 3.
    /// </summary>
    void _update_skill_cooltime(GuildWarSkillButton.Type type , float start, float cooltime)
    {
        if( PagePlayGuildWar.obj == null) return;

		// 지나간 시간
		float elapsed = Time.timeSinceLevelLoad - start;

		float radius = Mathf.Min( 1.0f , cooltime==0?1.0f:elapsed/cooltime );
		float myTime = cooltime-elapsed;


		if(myTime < 1f)
		{
			float myCalc = Mathf.CeilToInt(myTime*10f) / 10f;
			PagePlayGuildWar.obj.UpdateCooltime(type, radius, myCalc.ToString());
		}
		else
		{
			PagePlayGuildWar.obj.UpdateCooltime(type, radius, Mathf.CeilToInt(myTime).ToString());
		}
    }

	/// <summary>
	/// Runs before Start and needs cam assigned and children named Map and Unit; FindChild returns
	/// null for a missing child.
	/// </summary>
	void Awake()
	{
		show_smog = true ;

		transParentMap = transform.FindChild("Map");
		transParentUnit = transform.FindChild("Unit");

		saturation = cam.GetComponent<Saturation>();
	}

    /// <summary>
    /// Returns the transform of the tile at pos, or null when no tile matches; the skill methods
    /// check for null before spawning effects on it.
    /// </summary>
    Transform GetTileTransform(JClass.JGWarPosInfo pos)
    {
        Transform trans = null;

        for (int i = 0; i < listGuildWarTile.Count; i++)
        {
            if (listGuildWarTile[i].map_tile.m_byPosX == pos.m_byPosX)
            {
                if (listGuildWarTile[i].map_tile.m_byPosY == pos.m_byPosY)
                {
                    trans = listGuildWarTile[i].transform;
                    break;
                }
            }
        }

        return trans;
    }

    /// <summary>
    /// On pause, shuts down the guild client connection if one exists and loads the Guild scene, so
    /// the war view is left whenever the app is paused.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if ( pause )
        {
			if (FenviDex.JGuildClient.Obj != null)
			{
				FenviDex.JGuildClient.Obj.Shutdown("Client Shutown Connect");
			}
            // 포커스가 나갈 때 접속 종료.
            PageMgr.LoadScene("Guild", string.Empty);
        }
    }

    /// <summary>
    /// Removes all effects through the shared effect manager when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        EffManager.single.RemoveAll();
    }

    /// <summary>
    /// Sets the static instance before Start runs, which the refresh methods rely on.
    /// </summary>
    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// When no account info exists, the local server's UpdateMap runs first. The scene is then
    /// initialised, the title is registered to show when loading completes, and the camera is
    /// placed after _init has chosen ownUser. The coroutine waits until the loading page object is
    /// gone before checking for a reserved PVP match.
    /// </summary>
    IEnumerator Start()
    {
        if( Info.jAccountInfo == null )
        {
            server.UpdateMap();
        }

        _init();

        if (PageLoading.obj)
        {
            PageLoading.obj.callback_func = _show_title;
        }

        _set_camera();

        MusicContainer.single.Play("Annihilation");

        if (PageLoading.obj)
        {
            PageLoading.obj.CompleteLoading();
        }

        while (PageLoading.obj)
        {
            yield return null;
        }

        _check_reserve_match();
    }

    /// <summary>
    /// Cooldown displays refresh every frame.
    /// </summary>
    void Update()
    {
        _update_cooltime();
    }
}
