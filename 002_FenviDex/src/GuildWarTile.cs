/*
 * Places one guild-war map tile, colours it, and keeps its on-screen unit-count labels and enemy
 * unit objects in step with server tile data. SetTile positions and colours the tile, then calls
 * RefreshTile, which recolours by owning team, toggles a battle effect and stores the data in
 * map_tile before RefreshUnitCount reads it. Input tells a tap from a camera drag: OnMouseDown
 * records the camera rates, LateUpdate drops the press once the camera moves, and
 * OnMouseUpAsButton then selects or moves. ShowUnit edits the enemy unit list shared through
 * GuildWarWorld.obj.
 */
using UnityEngine;
using EffectSys;
using UtilSys;

public class GuildWarTile : MonoBehaviour
{
	/// <summary>
	/// Passed to Info.GuildWarTileCol to get a material colour; the eWhite_ variants are picked
	/// when the tile was set up with bWhite true.
	/// </summary>
	public enum TileColor
	{
		eWhite,
		eBlack,
		eRed,
		eBlue,
		eWhite_Red,
		eWhite_Blue,
	}

	/// <summary>
	/// Latest tile data applied by RefreshTile; null until the first SetTile, so the first
	/// RefreshTile plays no team-change effect.
	/// </summary>
	public JClass.JGuildWarMapTile map_tile = null;

	/// <summary>
	/// Set once by SetTile and reused by RefreshTile to choose the white or dark variant of a team
	/// colour.
	/// </summary>
	bool bWhite = false;

	/// <summary>
	/// Created on the first battle, then only shown or hidden, so one effect object serves this
	/// tile.
	/// </summary>
	Effect eff_battle = null;

	Camera uiCam = null;

	void Start()
	{
		// 레벨 로딩이 된 다음에 컨테이너가 있음.
		uiCam = PageMgr.GetUICam();
		
		transform.localScale = new Vector3( 8f, 8f, 8f );
	}

	/// <summary>
	/// Checks X and Y separately and returns true when map_tile is null, so an unset tile matches
	/// any position; a tile at (3,4) tested against (3,5) returns false.
	/// </summary>
	public bool IsComparePos( byte byPosX, byte byPosY )
	{
		if( map_tile != null )
		{
			if( map_tile.m_byPosX != byPosX )
				return false;
		}
		
		if( map_tile != null )
		{
			if( map_tile.m_byPosY != byPosY )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Set on mouse down and cleared by mouse up or a detected drag; OnMouseUpAsButton acts only
	/// while it is true.
	/// </summary>
	bool pressed = false;
	float recCamRate_x = 0f;
	float recCamRate_z = 0f;
	
	void _release()
	{
		pressed = false;
	}
	
	void OnMouseDown()
	{
		// While a loading page exists, the UI-overlap and root-page checks are skipped and the
		// press always registers.
		if( PageLoading.obj == null )
		{
			if( CameraGuildWar.IsPointerOverGameObject() )
				return;

			if( PageMgr.onlyRootPage == false )
				return;
		}
		
		pressed = true;
		// Camera rates at press time, compared each LateUpdate to detect that the press became a
		// camera drag.
		recCamRate_x = CameraGuildWar.rate_x;
		recCamRate_z = CameraGuildWar.rate_z;
	}
	
	void OnMouseUpAsButton()
	{
		if( pressed == false )
			return;

		// The commander only selects the tile; every other job sends a move request.
		if( Info.GuildWarManager.ownUser.m_byJob == (byte)JDict.EGWarJob.eCommander )
		{
			ClickTile();
		}
		else
		{
			MoveTile();
		}	
	}
	
	void OnMouseUp()
	{
		_release();
	}
	
	void LateUpdate()
	{
		if( pressed == true )
		{
			// A change above 0.02 on either axis cancels the click; if rate_x goes from 0.50 to
			// 0.53 the difference 0.03 releases the press, so lifting the finger does nothing.
			if( Mathf.Abs( recCamRate_x - CameraGuildWar.rate_x ) > 0.02f ||
			    Mathf.Abs( recCamRate_z - CameraGuildWar.rate_z ) > 0.02f ||
			    CameraGuildWar.IsPointerOverGameObject() )
			{
				_release();
			}	
		}
	}

	void OnMouseExit()
	{
		if( pressed == false )
			return;
	}
	
	void OnMouseEnter()
	{
		if( pressed == false )
			return;
	}

	void Update()
	{
		if (Camera.main != null) {
			RectTransform rt = rtCntRed;
			if( rt ) {
				if (rt.gameObject.activeSelf == false) {
					return;
				}
				
				// Projects a point at the tile's -x,-z corner through the main camera into
				// viewport space, then back out through the UI camera, so the red label follows
				// the tile on screen; z is fixed at 100 for the UI plane.
				Vector3 res = uiCam.ViewportToWorldPoint (Camera.main.WorldToViewportPoint (transform.localPosition + new Vector3 (-0.5f, 0f, -0.5f)));
				res.z = 100f;
				rt.position = res;
			}
			rt = rtCntBlue;
			if (rt) {
				if (rt.gameObject.activeSelf == false) {
					return;
				}
				
				// Same projection as the red label, but from the +x corner, so the two labels sit
				// side by side.
				Vector3 res = uiCam.ViewportToWorldPoint (Camera.main.WorldToViewportPoint (transform.localPosition + new Vector3 (0.5f, 0f, -0.5f)));
				res.z = 100f;
				rt.position = res;
			}
		}
	}


	///////////////////////////////////////////////////////////////////////
	public void RefreshSelectTile()
	{
		if( GuildWarWorld.obj == null )
			return;

		// Requires map_tile to be set; only the tile matching the manager's selected position
		// moves the markers.
		if ( map_tile.m_byPosX == Info.GuildWarManager.selectTile.m_byPosX && 
		     map_tile.m_byPosY == Info.GuildWarManager.selectTile.m_byPosY )
		{
			if( Info.GuildWarManager.ownUser.m_byJob == (byte)JDict.EGWarJob.eCommander )
			{
				// The selection marker is shown only to the commander, lifted to y 0.5; the
				// direction effect is set for every job.
				Vector3 pos = transform.localPosition;
				pos.y = 0.5f;
				GuildWarWorld.obj.SetPosSelectEff( pos );
			}
			
			GuildWarWorld.obj.SetPosDirEff( Info.GuildWarManager.selectTile );
		}
	}
	
	public void RefreshTile( JClass.JGuildWarMapTile tileInfo )
	{
		// Only red and blue teams recolour the tile; any other team value keeps the colour already
		// on the material.
		switch( (JDict.EGuildWarTeam)tileInfo.m_byTeam )
		{
		case JDict.EGuildWarTeam.eRed:
			if( GetComponent<Renderer>() != null )
			{
				GetComponent<Renderer>().material.SetColor( "_Color", Info.GuildWarTileCol( bWhite ? GuildWarTile.TileColor.eWhite_Red : GuildWarTile.TileColor.eRed ) );
			}
			break;
		case JDict.EGuildWarTeam.eBlue:
			if( GetComponent<Renderer>() != null )
			{
				GetComponent<Renderer>().material.SetColor( "_Color", Info.GuildWarTileCol( bWhite ? GuildWarTile.TileColor.eWhite_Blue : GuildWarTile.TileColor.eBlue ) );
			}
			break;
		}

		if( map_tile != null )
		{
			if( map_tile.m_byTeam != tileInfo.m_byTeam )
			{
				// Plays effect 10 when ownership differs from the previously stored data, before
				// map_tile is overwritten below.
				EffManager.single.Add( Info.GuildWarManager.eff[ 10 ], this.transform.localPosition );
			}
		}

		if( tileInfo.m_bBattle == true )
		{
			if( eff_battle == null )
			{
				Vector3 pos = transform.localPosition;
				pos.y = 0.5f;
				
				eff_battle = EffManager.single.Add( Info.GuildWarManager.eff[ 9 ], pos );
			}
			else
			{
				eff_battle.gameObject.SetActive( true );
			}
		}
		else if( eff_battle != null )
		{
			eff_battle.gameObject.SetActive(false);
		}

		// Must be assigned before RefreshUnitCount, which reads m_byEnemyCount and the position
		// from map_tile.
		map_tile = tileInfo;

		RefreshUnitCount( tileInfo.m_byPosX, tileInfo.m_byPosY );

		if( PagePlayGuildWar.obj )
		{
			PagePlayGuildWar.obj.RefreshMiniMap( tileInfo.m_byPosX, tileInfo.m_byPosY, (JDict.EGuildWarTeam)tileInfo.m_byTeam );
		}
	}

	public void RefreshUnitCount( byte byPosX, byte byPosY )
	{
		// 전장 타일 유닛 갯수 표시..
		byte byRedPlayer = map_tile.m_byEnemyCount;
		// The enemy count goes on the side opposite the player's team and the player's own side is
		// filled from FindAllyUnit: with team 1 and 3 enemies, blue shows 3 and red gets the ally
		// count; with team 2, red shows the enemies and blue the allies.
		byte byBluePlayer = 0;

		// 팀 정보는 초기화 되있음..
		if( Info.GuildWarManager.ownUser.m_byTeam == 1 )
		{
			// 적은 Blue..
			byRedPlayer = 0;
			byBluePlayer = map_tile.m_byEnemyCount;
		}

		if( GuildWarWorld.obj )
		{
			if( Info.GuildWarManager.ownUser.m_byTeam == 1 && byRedPlayer == 0 )
			{
				byRedPlayer = GuildWarWorld.obj.FindAllyUnit( byPosX, byPosY );
			}
			else if( Info.GuildWarManager.ownUser.m_byTeam == 2 && byBluePlayer == 0 )
			{
				byBluePlayer = GuildWarWorld.obj.FindAllyUnit( byPosX, byPosY );
			}	
		}

		// A label is shown only for counts above 1; a count of 0 or 1 removes any existing label.
		if( byRedPlayer > 1 )
		{
			if( rtCntRed == null )
			{
				GameObject goCnt = UIContainer.single.Get( "GuildWarUnitCountRed" );
				
				GameObject goGuildWarUnitCount = ContainerSys.ContainerMonitor.Instantiate<GameObject>( goCnt );
				// Named with the tile coordinates, e.g. RedCnt[3][4].
				goGuildWarUnitCount.name = "RedCnt[" + map_tile.m_byPosX + "][" + map_tile.m_byPosY +"]";

				rtCntRed = goGuildWarUnitCount.transform as RectTransform;

				if( PagePlayGuildWar.obj )
				{
					rtCntRed.SetParent( PagePlayGuildWar.obj.rtParentUnitCount );
				}
				
				// The label is reset after parenting to the page's unit-count container; Update
				// sets its position each frame.
				JUtil.InitTransform( rtCntRed );
			}		
			
			if( rtCntRed != null )
			{
				Transform cntTrans = rtCntRed.FindChild( "Text" );
				if( cntTrans != null )
				{
					UnityEngine.UI.Text text = cntTrans.GetComponent<UnityEngine.UI.Text>();
					if( text != null )
					{
						text.text = byRedPlayer.ToString();
					}	
				}
			}
		}
		else
		{
			if( rtCntRed != null )
			{
				RemoveUnitCount( true );
			}
		}

		if( byBluePlayer > 1 )
		{
			if( rtCntBlue == null )
			{	
				GameObject goCnt = UIContainer.single.Get( "GuildWarUnitCountBlue" );
				
				GameObject goGuildWarUnitCount = ContainerSys.ContainerMonitor.Instantiate<GameObject>( goCnt );
				goGuildWarUnitCount.name = "BlueCnt[" + map_tile.m_byPosX + "][" + map_tile.m_byPosY +"]";

				rtCntBlue = goGuildWarUnitCount.transform as RectTransform;

				if( PagePlayGuildWar.obj )
				{
					rtCntBlue.SetParent( PagePlayGuildWar.obj.rtParentUnitCount );
				}
				
				JUtil.InitTransform( rtCntBlue );
			}		
			
			if( rtCntBlue != null )
			{
				Transform cntTrans = rtCntBlue.FindChild( "Text" );
				if( cntTrans != null )
				{
					UnityEngine.UI.Text text = cntTrans.GetComponent<UnityEngine.UI.Text>();
					if( text != null )
					{
						text.text = byBluePlayer.ToString();
					}	
				}
			}
		}
		else
		{
			if( rtCntBlue != null )
			{
				RemoveUnitCount( false );
			}
		}
	}
	// 팀별 타일 카운트 숫자..
	RectTransform rtCntRed = null;
	RectTransform rtCntBlue = null;
	/// <summary>
	/// Destroys the label and nulls the field so the next count above 1 instantiates a fresh one.
	/// </summary>
	public void RemoveUnitCount( bool bRed )
	{
		if( bRed == true )
		{
			if( rtCntRed == null )
				return;

			Destroy( rtCntRed.gameObject );
			rtCntRed = null;
		}
		else
		{
			if( rtCntBlue == null )
				return;

			Destroy( rtCntBlue.gameObject );
			rtCntBlue = null;
		}
	}

	// 타일 셋팅..
	public void SetTile( Transform parent, JClass.JGuildWarMapTile tileInfo, float rate_x, float rate_y, bool bColor_white )
	{
		bWhite = bColor_white;

		// The tile object is named after m_sValue.
		name = "" + tileInfo.m_sValue;

		transform.SetParent( parent );
		JUtil.InitTransform( transform );

		// Grid index plus a spacing share: X 3 with rate_x 0.1 gives 3.3; Z is negated below so
		// rows advance toward -z.
		float pos_x = tileInfo.m_byPosX + tileInfo.m_byPosX * rate_x;
		float pos_z = tileInfo.m_byPosY + tileInfo.m_byPosY * rate_y;

		transform.localPosition = new Vector3( pos_x, 0.5f, -pos_z );

		// Values -2 and -3 keep the material's own colour; every other value gets the white or
		// black base, and -9 and -8 then override it with red or blue.
		if( tileInfo.m_sValue != -2 && tileInfo.m_sValue != -3 )
		{
			Color col = bColor_white ? Info.GuildWarTileCol( GuildWarTile.TileColor.eWhite ) : Info.GuildWarTileCol( GuildWarTile.TileColor.eBlack );
			GetComponent<Renderer>().material.SetColor( "_Color", col );				
		}

		switch( tileInfo.m_sValue )
		{
		case -9:
			GetComponent<Renderer>().material.SetColor( "_Color", Info.GuildWarTileCol( bWhite ? GuildWarTile.TileColor.eWhite_Red : GuildWarTile.TileColor.eRed ) );
			break;
		case -8:
			GetComponent<Renderer>().material.SetColor( "_Color", Info.GuildWarTileCol( bWhite ? GuildWarTile.TileColor.eWhite_Blue : GuildWarTile.TileColor.eBlue ) );
			break;
		}


		transform.localRotation = Quaternion.Euler(270, 180, 0);

		// Applies team colour, battle effect, labels and minimap from the same data, overriding
		// the base colour for red or blue teams.
		RefreshTile( tileInfo );
	}

	void ClickTile()
	{		
		ContainerSys.SoundContainer.single.Play( "btnclick" );
		
		Info.GuildWarManager.Click( map_tile );
	}

	void MoveTile()
	{
		// 클라이언트 이펙트 표현..
		EffManager.single.Add( Info.GuildWarManager.eff[ 8 ], this.transform, false );

		if( Info.GuildWarManager.CheckMove( map_tile ) == false )
			return;
		
		// While isSendMove stays true, further taps send no request.
		if( Info.GuildWarManager.isSendMove == false )
		{
			FenviDex.JGuildClient.Obj.GWarBattleMove_REQ( map_tile.m_byPosX, map_tile.m_byPosY );
			Info.GuildWarManager.isSendMove = true;
		}
		
	}

	/// <summary>
	/// Without enemy info, units at this position are removed; otherwise, if any listed UID already
	/// has a unit here, the display is left alone; failing that, existing units here are cleared
	/// and one unit is built from the first entry whose UID is not -1.
	/// </summary>
	public void ShowUnit( JClass.JGuildWarMapTile tile )
	{
		// 해당 타일에 적 또는 아군 정보가 있다..
		if( tile.m_listEnemyInfo.Count <= 0 )
		{
			if( GuildWarWorld.obj == null )
				return;

			// 적 병력 정보 없음.. 있다면 제거..
			AllDestroyEnemyUnit( tile.m_byPosX, tile.m_byPosY );
			return;
		}
		
		if( GuildWarWorld.obj == null )
			return;

		//유저 uid
		long nEnemyUID = -1;
		
		// 현재 타일 위치에 적이 있는지 확인..
		for( int i = 0; i < tile.m_listEnemyInfo.Count; i++ )
		{
			long nUID = tile.m_listEnemyInfo[ i ].m_nEnemyUID;
			byte byPosX = tile.m_byPosX;
			byte byPosY = tile.m_byPosY;

			for( int j = 0; j < GuildWarWorld.obj.listGuildWarEnemyUnit.Count; j++ )
			{
				// UID로..
				if( GuildWarWorld.obj.listGuildWarEnemyUnit[ j ].IsCompareUID( nUID ) == false )
					continue;
				
				// Pos 검색..
				if( GuildWarWorld.obj.listGuildWarEnemyUnit[ j ].IsComparePos( byPosX, byPosY ) == false )
					continue;
				
				// 있는 적이다..
				nEnemyUID = nUID;
				break;
			}
		}
		
		// 표현중이면..
		if( nEnemyUID != -1 )
			return;

		// 기존 표현 리스트 제거.
		// 새로운 정보로 갱신하기.
		for( int i = 0; i < tile.m_listEnemyInfo.Count; i++ )
		{
			if( tile.m_listEnemyInfo[ i ].m_nEnemyUID != nEnemyUID )
			{
				AllDestroyEnemyUnit( tile.m_byPosX, tile.m_byPosY );
				CreateEnemyUnit( tile.m_listEnemyInfo[ i ] );
				break;
			}
		}
	}

	void AllDestroyEnemyUnit( byte byPosX, byte byPosY )
	{
		for( int i = 0; i < GuildWarWorld.obj.listGuildWarEnemyUnit.Count; i++ )
		{
			if( GuildWarWorld.obj.listGuildWarEnemyUnit[ i ].IsComparePos( byPosX, byPosY ) == false )
				continue;
			
			// 미니맵 정보 제거..
			if( PagePlayGuildWar.obj )
			{
				long nUID = GuildWarWorld.obj.listGuildWarEnemyUnit[ i ].user.m_nUID;
				PagePlayGuildWar.obj.RemoveMiniMapEnemyUnit( nUID, byPosX, byPosY );
			}
			
			// 제거..
			Destroy( GuildWarWorld.obj.listGuildWarEnemyUnit[ i ].gameObject );

			// Stepping i back after RemoveAt keeps the element that shifted into slot i from being
			// skipped.
			GuildWarWorld.obj.listGuildWarEnemyUnit.RemoveAt( i );
			i--;
		}
	}

	void CreateEnemyUnit( JClass.JGuildWarEnemyInfo enemy )
	{
		// 미니 맵 정보 갱신..
		if( PagePlayGuildWar.obj )
		{
			// An unit id of -1 skips the minimap update, but a world unit is still created.
			if( enemy.m_sEnemyUnitID != -1 )
			{
				PagePlayGuildWar.obj.RefreshMiniMapEnemyUnit( enemy.m_nEnemyUID, map_tile.m_byPosX, map_tile.m_byPosY );
			}
		}
		
		if( GuildWarWorld.obj == null )
			return;
		
		JClass.JGuildWarUser user = new JClass.JGuildWarUser();

		user.m_nUID = enemy.m_nEnemyUID;
		user.m_sUnitID = enemy.m_sEnemyUnitID;
		
		// 현재에 좌표를 적어준다. 이동 보간에 사용함으로..
		user.m_byPosX = map_tile.m_byPosX;
		user.m_byPosY = map_tile.m_byPosY;
		
		// 상하차된 유닛 정보..
		for( int i = 0; i < enemy.m_listHP.Count; i++ )
		{
			JClass.JUnitHPInfo unitInfo = new JClass.JUnitHPInfo();
			unitInfo.m_fHP = enemy.m_listHP[ i ];
			
			user.m_listUnitInfo.Add( unitInfo );
		}
		
		// 팀이 고정되어 서버를 보내더라도 따른 팀 정보라면..
		byte byTeam = (byte)( Info.GuildWarManager.ownUser.m_byTeam == 1 ? 2 : 1 );
		user.m_byTeam = byTeam;

		user.m_byJob = enemy.m_byJob;

		// true면 복제해서 유닛을 추가함..
		bool bFirst = true;
		
		// bFirst stays true only when no enemy unit is already at this position; after ShowUnit's
		// clearing it is normally true.
		for( int j = 0; j < GuildWarWorld.obj.listGuildWarEnemyUnit.Count; j++ )
		{
			if( GuildWarWorld.obj.listGuildWarEnemyUnit[ j ].IsComparePos( map_tile.m_byPosX, map_tile.m_byPosY ) == false )
				continue;
			
			bFirst = false;
		}
		
		// 적 유닛을 추가..
		GuildWarUnit unit = GuildWarWorld.obj.CreateUnit( enemy.m_sEnemyUnitID );
		
		unit.SetEnemyUnit( user, bFirst );
		GuildWarWorld.obj.listGuildWarEnemyUnit.Add( unit );
	}
}
