/*
 * Lets the player reorder their three arena teams by ticking one party and then another; the two
 * swap places with a position, scale and colour animation. The team array is kept in on-screen
 * order, while each entry's idx remembers which server team it came from. SetInfo must run after
 * Awake has built the entries. Closing the page sends the resulting order to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using JClass;
using UtilSys;
using FastBuf;
using FenviDex;

public class PageArenaChangeTeam : PageTiny
{
	class TeamInfo
	{
		public int idx;
		public float pos_y;
		
		public Image                       check;
		public Button                      btn;
		public List<DynamicSlot>           listUnit = new List<DynamicSlot>();
							   
		public PageAniPos                  ani_pos;
		public PageAniScale                ani_scale;
		public PageAniColor                ani_color;
		
		/// <summary>
		/// This only exchanges the two references passed in and ignores the instance it is called
		/// on. The caller passes array elements by ref.
		/// </summary>
		public void Swap( ref TeamInfo team1, ref TeamInfo team2 )
		{
			TeamInfo tmpTeam = team1;
			team1 = team2;
			team2 = tmpTeam;
		}
	}
			
	public static PageArenaChangeTeam obj;

	/// <summary>
	/// The index is the on-screen slot; TeamInfo.idx is the original team number minus one and is
	/// never changed by swaps.
	/// </summary>
	TeamInfo[]		team					= new TeamInfo[3];
	/// <summary>
	/// These are the fixed Y positions of the three slots, recorded in Awake, so pos_y can be reset
	/// after entries move between slots.
	/// </summary>
	float[]			elt_pos_y				= new float[3];
	
	int				nSelected1				= -1;
	int				nSelected2				= -1;
	Dictionary<byte, JArenaTeamInfo> dictTeam = new Dictionary<byte, JArenaTeamInfo>();

	
	/// <summary>
	/// Clicking the already-ticked party unticks it. Clicking with nothing ticked ticks the clicked
	/// party. Clicking another party while one is ticked swaps the two.
	/// </summary>
	public void Check( int idx )
	{
		if( idx < 0 || idx >= team.Length )
			return;
		
		int old_idx = 0;
		int new_idx = idx;
		bool bCheck = true;
		
		for( int i = 0; i < team.Length; ++i )
		{
			if( team[i].check.enabled)
			{
				if( i == idx )
				{
					team[i].check.enabled = false;
					return;
				}
				else
				{
					old_idx = i;
					bCheck = false;
				}
			}
		}
		
		// For example, with party 0 ticked, clicking party 2 gives nSelected1 = 0 and nSelected2 =
		// 2, then animates. With nothing ticked, nSelected1 stays 0, but SetAni is not reached.
		nSelected1 = old_idx;
		nSelected2 = new_idx;
		
		if( bCheck)
			team[idx].check.enabled = !team[idx].check.enabled;
		else
			SetAni();
	}

	public override void ExcuteCommand(string cmd)
	{
		if( "ChangeTeam" == cmd )
		{
			Dictionary<byte, JArenaTeamInfo> dictChangeInfo = new Dictionary<byte, JArenaTeamInfo>();
			for( int i = 0; i < team.Length; ++i )
			{
				if( i >= 3 )
					break;
				
				byte byKey = (byte)(i + 1);
				// Slot i takes the team that started at idx. After swapping slots 0 and 2, key 1
				// receives dictTeam[3].
				byte byCheckKey = (byte)(team[i].idx + 1);
				
				// dictTeam must hold every key idx+1; a missing key makes the Dictionary indexer
				// throw KeyNotFoundException.
				dictChangeInfo.Add( byKey, dictTeam[byCheckKey] );
			}
		
			Dictionary<byte, JArenaTeamInfo> dictReqInfo = new Dictionary<byte, JArenaTeamInfo>();
			foreach( KeyValuePair<byte, JArenaTeamInfo> pair in dictChangeInfo )
			{
				JArenaTeamInfo info = new JArenaTeamInfo();
				// Each UID is passed through Info.GetUnitEntry before being sent in the request,
				// which builds fresh JArenaTeamInfo objects rather than the ones shown on screen.
				info.m_nUnitUID1 = Info.GetUnitEntry( pair.Value.m_nUnitUID1 );
				info.m_nUnitUID2 = Info.GetUnitEntry( pair.Value.m_nUnitUID2 );
				info.m_nUnitUID3 = Info.GetUnitEntry( pair.Value.m_nUnitUID3 );
				
				dictReqInfo.Add( pair.Key, info );
			}
			
			JNetClient.Obj.ArenaTeamSet_REQ( dictReqInfo );
		}
	}

    public void SetInfo( Dictionary<byte, JArenaTeamInfo> dictInfo )
	{
		dictTeam = dictInfo;
		// The loop stops after dictInfo.Count teams, so with two teams the third party's slots
		// stay hidden as Awake left them.
		for( byte i = 0; i < team.Length; ++i )
		{
			if( i >= dictInfo.Count )
				break;
			for( int j = 0; j < team[i].listUnit.Count; ++j )
			{
				long uid = -1;
				byte byKey = (byte)(i+1);
				switch( j )
				{
				case 0:
					uid = dictInfo[byKey].m_nUnitUID1;
					break;

				case 1:
					uid = dictInfo[byKey].m_nUnitUID2;
					break;

				case 2:
					uid = dictInfo[byKey].m_nUnitUID3;
					break;
				}
				
				// A UID of -1 marks an empty slot, which stays inactive.
				if( uid == -1 )
					continue;
				
				team[i].listUnit[j].gameObject.SetActive( true );
				team[i].listUnit[j].SetUnitUID( uid );
				team[i].listUnit[j].SetTeam( (byte)(i+1), true );
			}
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		ShowConmonFrame( false );
		
		Smart.BeginSearch( this );
		Button btnExit = Smart.CHILD<Button>( "Close" );
		// Closing always runs ChangeTeam, so the current order is sent even when nothing was
		// swapped.
		btnExit.onClick.AddListener(()=>{ PageMgr.RemoveTop(this); ExcuteCommand("ChangeTeam");});

		Smart.IN( "Board" );
		Smart.IN( "PartyInfo" );
		{
			for( int i = 0; i < team.Length; ++i )
			{
				Transform trParty = Smart.IN( "Party"+i );
				
				TeamInfo info = new TeamInfo();
				info.idx			= i;
				info.check			= Smart.CHILD<Image>( "Check" );
				info.btn			= trParty.GetComponent<Button>();
				// Before any swap, idx equals the slot position, so this matches the
				// position-based listeners set by SwapTeamInfo.
				info.btn.onClick.AddListener( ()=>{ Check(info.idx); } );
				info.pos_y			= trParty.localPosition.y;
				elt_pos_y[i]		= trParty.localPosition.y;
				info.ani_pos		= trParty.GetComponent<PageAniPos>();
				info.ani_scale		= trParty.GetComponent<PageAniScale>();
				info.ani_color		= trParty.GetComponent<PageAniColor>();
				
				for( int j = 0; j < 3; ++j )
				{
					DynamicSlot slot	= Smart.CHILD<DynamicSlot>( "Unit"+(j+1) );
					slot.SetBtnEnable( false );
					slot.gameObject.SetActive( false );
					info.listUnit.Add( slot );
				}
				
				team[i] = info;

				Smart.OUT();
			}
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
	void SetAni()
	{
		for( int i = 0; i < team.Length; ++i )
		{
			if( team[i].check.enabled )
				team[i].check.enabled = false;
			
			for( int j = 0; j < 3; ++j )
			{
				Vector2 vScale = Vector2.one;
				// Only the second of the three scale keys changes. The party moving first grows to
				// 1.04 and the other shrinks to 0.96, and both start and end at normal size.
				if( 1 == j )
				{
					if( i == nSelected1 )
						vScale = new Vector2( 1.04f, 1.04f );
					else if( i == nSelected2 )
						vScale = new Vector2( 0.96f, 0.96f );
				}
				team[i].ani_scale.key[j].scale = vScale;
			}
		}
		
		TeamInfo team1 = team[nSelected1];
		TeamInfo team2 = team[nSelected2];
		
		// The last sibling is drawn on top, so the enlarged party passes over the shrinking one
		// while they cross.
		team1.btn.transform.SetAsLastSibling();
		team2.btn.transform.SetAsFirstSibling();
		
		// Each party animates from its own Y to the other's Y. This reads pos_y before
		// SwapTeamInfo resets it.
		team1.ani_pos.key[0].pos = new Vector2( 0, team1.pos_y );
		team1.ani_pos.key[1].pos = new Vector2( 0, team2.pos_y );
		
		team2.ani_pos.key[0].pos = new Vector2( 0, team2.pos_y );
		team2.ani_pos.key[1].pos = new Vector2( 0, team1.pos_y );
		
		StartAni( team1.ani_pos.group_name );
		StartAni( team2.ani_pos.group_name );
		
		StartAni( "ChangeTeam" );
		
		ContainerSys.SoundContainer.single.Play( "slashswordhuge", 1.5f, false );
		
		SwapTeamInfo();
	}
	
	void SwapTeamInfo()
	{
		// Exchanging the array entries makes team[] match the new on-screen order once the
		// animation ends.
		team[nSelected1].Swap( ref team[nSelected1], ref team[nSelected2] );
		
		for( int i = 0; i < team.Length; ++i )
		{
			int idx = i;
			team[i].btn.onClick.RemoveAllListeners();
			// The listener captures the copy idx rather than i; the loop variable would otherwise
			// be shared by all three closures. The click now refers to a screen slot, not to the
			// team.
			team[i].btn.onClick.AddListener( ()=>{ Check(idx); } );
			// The entry in slot i now takes that slot's fixed Y, so the next swap animates from
			// the correct place.
			team[i].pos_y = elt_pos_y[i];
		}
	}
}
