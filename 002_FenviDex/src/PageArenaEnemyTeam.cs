/*
 * Shows an enemy arena player's name, rank, portrait, account level and first team. The team's
 * units and war power are revealed or shown as unknown, depending on how many teams the open arena
 * page allows for that rank. Awake binds only the first party, and SetInfo fills only that one.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using UtilSys;

public class PageArenaEnemyTeam : PageTiny 
{
	public static PageArenaEnemyTeam obj;

	class TeamInfo
	{
		public Text						warPower;
		public Text						team;
		public  System.Collections.Generic.List<DynamicSlot> listUnit = new System.Collections.Generic.List<DynamicSlot>();
	}

	Text			textNick;
	Text			textRank;
	DynamicSlot		slot;

	TeamInfo[]		team					= new TeamInfo[3];
	
	public void SetInfo( JArenaOtherInfo jInfo )
	{
		textNick.text = jInfo.GetName();
		textRank.text = jInfo.m_nRank.ToString();
		slot.SetUnitID( jInfo.m_sUnitID, 0, 0 );
		slot.SetAccountLv( jInfo.m_nAccountExp );
		int warPower = 0;
		
		byte byShowCount = 0;
		// Without an open arena page, the count stays 0 and the team is hidden.
		if( null != PageArena.obj )
			byShowCount = PageArena.obj.GetShowEnemyTeamCnt( jInfo.m_nRank );
		byte key = 1;
		
		// With no teams at all, only the header fields are filled.
		if( key > jInfo.m_dictUnitInfo.Count )
			return;
		
		bool bShow = false;
		// The team is shown only when the show count reaches its place from the end. With three
		// parties, key 1 needs a count of 3: a count of 3 gives 1 > 0, so it is shown, while a
		// count of 2 gives 1 > 1, which is false, so it is hidden.
		if( key > (team.Length - byShowCount))
			bShow = true;
		
		for( int j = 0; j < team[key-1].listUnit.Count; ++j )
		{
			if( j >= jInfo.m_dictUnitInfo[key].Units.Count )
				break;
			
			JUnitInfo unitInfo = jInfo.m_dictUnitInfo[key].Units[j];
			// Unit ID -1 is an empty slot and adds nothing to war power.
			if( unitInfo.m_sUnitID != (JShort)(short)(-1) )
				warPower += Info.Dict.GetUnitBattleScore( unitInfo );
			if( bShow )
				team[key-1].listUnit[j].SetUnitInfo( unitInfo, false );
			else
				team[key-1].listUnit[j].isUnknown = true;
		}

		team[key-1].team.gameObject.SetActive( false );
		// War power is summed even when hidden, but only displayed when shown.
		team[key-1].warPower.text = bShow ? warPower.ToString() : "???";

	}
	
	protected override void Awake()
	{
		base.Awake ();
		ShowConmonFrame( false );
		
		Smart.BeginSearch( this );
		Button btnExit = Smart.CHILD<Button>( "Close" );
		btnExit.onClick.AddListener(()=>{ PageMgr.RemoveTop(this); });

		Smart.IN( "Board" );
		
		Smart.IN( "Info" );
		{
			textNick = Smart.CHILD<Text>( "Nick" );
			textRank = Smart.CHILD<Text>( "Rank/Val" );
			slot = Smart.CHILD<DynamicSlot>( "DynamicSlot" );
			slot.SetBtnEnable( false );
		}
		Smart.OUT();
		
		Smart.IN( "PartyInfo" );
		{
			Smart.IN( "Party"+1 );
			{
				TeamInfo info = new TeamInfo();
				info.team		= Smart.CHILD<Text>( "Team" );
				info.warPower	= Smart.CHILD<Text>( "WarPower/Value" );
				
				for( int j = 1; j <= 3; ++j )
				{
					DynamicSlot unitSlot = Smart.CHILD<DynamicSlot>( "Unit"+j );
					unitSlot.SetBtnEnable( false );
					info.listUnit.Add( unitSlot );
				}
				
				// Only index 0 is assigned; the other two entries stay null.
				team[0] = info;
			}
			Smart.OUT();
		}
		Smart.OUT();
		
		
		Smart.OUT();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if( obj == this )
			obj = null;
	}

	void OnEnable()
	{
		obj = this;
	}
}
