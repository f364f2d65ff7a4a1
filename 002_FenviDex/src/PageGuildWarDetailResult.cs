/*
 * Fills a guild war result board with per-member contribution rows for a red panel and a blue
 * panel. Awake finds each panel's texts, scroll content rect and waiting indicator. The one-list
 * SetInfo narrows the board, hides the blue panel and fills only red. The two-list overload hides
 * both waiting indicators, tints the names and fills both panels. _set_list sorts each list by
 * contribution in descending order, creates one row per member, stacks the rows from the top and
 * resizes the content to fit. SetGuildName leaves a name unchanged when it is given an empty
 * string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using JClass;

public class PageGuildWarDetailResult : PageTiny
{
	private GameObject objBlue;
	private RectTransform rtBoard;
	private GameObject[] objWaiting = new GameObject[2];
	private RectTransform[] rtScrollRect = new RectTransform[2];
	private Text[] textBattle = new Text[2];
	private Text[]  textConqure = new Text[2];
	private Text[] textContribute = new Text[2];
	private Text[] textName = new Text[2];
	private Text[] textNick = new Text[2];

	public void SetGuildName( string guildRed="", string guildBlue = "" )
	{
		if( guildRed.Length > 0 )
			textName[0].text = guildRed;

		if( guildBlue.Length > 0 )
			textName[1].text = guildBlue;
	}
	
	public void SetInfo( List<JContributeExtend> listInfo )
	{
		// Narrows the board to the 786-unit width used when only the red panel is shown.
		rtBoard.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, 786f );
		objBlue.SetActive(false);
		
		objWaiting[0].SetActive( false );
		
		_set_list( rtScrollRect[0], listInfo );
	}	
	
	public void SetInfo( List<JContributeExtend> listInfoRed, List<JContributeExtend> listInfoBlue )
	{
		for( int i=0; i<objWaiting.Length; ++i )
		{
			objWaiting[i].SetActive( false );
		}
		textName[0].color = new Color( 1f, 0.125f, 0f );
		textName[1].color = new Color( 0.328f, 0.718f, 1f );
		
		_set_list( rtScrollRect[0], listInfoRed );
		_set_list( rtScrollRect[1], listInfoBlue );		
	}
		
	protected override void Awake ()
	{
		base.Awake ();
		
		Smart.BeginSearch( this );	// [start!]
		rtBoard = (RectTransform)Smart.IN("Board");
		{
			Smart.IN( "Red" );
			{
				textName[0] = Smart.CHILD<Text>("Title/Name" );
				textNick[0] = Smart.CHILD<Text>( "Nick" );
				textContribute[0] = Smart.CHILD<Text>( "Contribute" );
            	textConqure[0] = Smart.CHILD<Text>( "Conqure" );
				textBattle[0] = Smart.CHILD<Text>( "Battle" );
	
				rtScrollRect[0] = Smart.CHILD<RectTransform>( "ScrollGroup/ScrollRect" );
				objWaiting[0] = Smart.CHILD( "Waiting" ).gameObject;
			}
			Smart.OUT();
			
			objBlue = Smart.IN( "Blue" ).gameObject;
			{
				textName[1] = Smart.CHILD<Text>("Title/Name" );
				textNick[1] = Smart.CHILD<Text>( "Nick" );
				textContribute[1] = Smart.CHILD<Text>( "Contribute" );
            	textConqure[1] = Smart.CHILD<Text>( "Conqure" );
				textBattle[1] = Smart.CHILD<Text>( "Battle" );
	
				rtScrollRect[1] = Smart.CHILD<RectTransform>( "ScrollGroup/ScrollRect" );
				objWaiting[1] = Smart.CHILD( "Waiting" ).gameObject;
			}
			Smart.OUT();		
		}
		Smart.OUT();
	}
	
	private void _set_list( RectTransform transParent, List<JContributeExtend> listInfo )
	{
		// Sorts the caller's list in place, so the caller sees the new order.
		_sort_list( listInfo );
		
		float fPadding = 4f;
		float fBottomY = 0f;
		
		for( int i=0; i<listInfo.Count; ++i )
		{
			float fGapY = 4f;
			
			GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>( UIContainer.single.Get( "GuildWarDetailResultElt") );
			go.name = "Elt" + i.ToString();
			
			RectTransform trans = (RectTransform)go.transform;
			// Each call adds new rows under transParent; it does not remove rows from earlier
			// calls.
			trans.SetParent( transParent );
			
			UtilSys.JUtil.InitTransform( trans );
			Text t = trans.FindChild( "Nick" ).GetComponent<Text>();
			if( null != t ) t.text = listInfo[i].m_strNick;
			
			t = trans.FindChild( "Contribute" ).GetComponent<Text>();
			if( null != t ) t.text = listInfo[i].m_nContribute.ToString();
			
			t = trans.FindChild( "Conqure" ).GetComponent<Text>();
			if( null != t ) t.text = listInfo[i].m_nConqure.ToString();
			
			t = trans.FindChild( "Battle" ).GetComponent<Text>();
			// Battle is shown as wins / total battles.
			if( null != t ) t.text = listInfo[i].m_sBattleWinCnt.ToString() + " / " + listInfo[i].m_sBattleCnt.ToString();
			
			float fX = 0f;
			// Centres row i below a 4-unit top padding with 4-unit gaps; with a 40-unit row, row 0
			// sits at -24 and row 1 at -68.
			float fY = -fPadding  - ( i * ( trans.rect.height + fGapY ) ) - trans.rect.height/2f;
			
			// Top-centre anchors make negative y values move down from the parent's top edge,
			// which the offsets above expect.
			trans.anchorMin = new Vector2( 0.5f, 1f );
			trans.anchorMax = new Vector2( 0.5f, 1f );
			trans.anchoredPosition = new Vector2( fX, fY );
			
			// After the last row this adds the padding and gap below it; for two 40-unit rows it
			// gives -68-4-20-4 = -96.
			fBottomY = trans.anchoredPosition.y - fPadding - trans.rect.height/2f - fGapY;
		}
		
		// Sets the content height to the stacked extent, 96 in the example; an empty list leaves
		// fBottomY at 0 and a height of 0.
		transParent.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, -fBottomY );
	}
	
	private void _sort_list( List<JContributeExtend> listInfo )
	{
		// List.Sort is not stable, so members with equal contribution can end up in any order.
		listInfo.Sort((JContributeExtend x, JContributeExtend y)=>
		{
			if( x.m_nContribute > y.m_nContribute ) return -1;
			else if( x.m_nContribute < y.m_nContribute ) return 1;
			
			return 0;
		});
	}
}
