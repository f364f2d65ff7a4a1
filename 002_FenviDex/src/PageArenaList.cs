/*
 * Fills a scrolling list with arena rank rows or battle record rows. SetRankList or SetRecordList
 * stores the data and the row type, then SetList creates one prefab per item, stacks them downward
 * from the top of rtScrollRect and sizes the content to fit. objWaiting and rtScrollRect are
 * assigned outside Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using UtilSys;
using System.Collections.Generic;

public class PageArenaList : PageTiny
{
	public static PageArenaList obj;

	enum ArenaListType
	{
		eNone,
		eRecord,
		eRank,
	}
	
	public GameObject		objWaiting;

	public RectTransform	rtScrollRect;

	Text					textTitle;

	ArenaListType			eCurType;
	
	List<JArenaOtherInfo>	m_listArenaRankInfo;
	List<JArenaRecordInfo>	m_listArenaRecordInfo;

	/// <summary>
	/// The list is stored so SetList can read item i while building row i.
	/// </summary>
	public void SetRankList( List<JArenaOtherInfo> listArenaRankInfo )
	{
		eCurType = ArenaListType.eRank;
		m_listArenaRankInfo = listArenaRankInfo;
		
		SetList( listArenaRankInfo.Count );
	}
	
	public void SetRecordList( List<JArenaRecordInfo> listArenaRecordInfo )
	{
		eCurType = ArenaListType.eRecord;
		m_listArenaRecordInfo = listArenaRecordInfo;
		
		SetList( listArenaRecordInfo.Count );
	}
	
	protected override void Awake()
	{
		base.Awake ();
		ShowConmonFrame( false );
		
		Smart.BeginSearch( this );
		textTitle = Smart.CHILD<Text>( "Board/Title/Text" );	
		
		Button btnExit = Smart.CHILD<Button>( "Close" );
		btnExit.onClick.AddListener(()=>{ PageMgr.RemoveTop(this); });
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
	
	/// <summary>
	/// Rows are parented to rtScrollRect; nothing here removes rows from an earlier call.
	/// </summary>
	void SetList( int nCount )
	{
		objWaiting.SetActive( false );
		textTitle.text = (eCurType == ArenaListType.eRecord ? STR.Get( "UI0199" ) : STR.Get( "UI0192" ));
		
		float vPrevPos = 0;
		for( int i = 0; i < nCount; ++i )
		{
			float fYOffset = 0;
			GameObject prepab = null;
			switch( eCurType )
			{
			case ArenaListType.eRecord:
				fYOffset = -3f;
				prepab = ContainerSys.ContainerMonitor.Instantiate<GameObject>( UIContainer.single.Get( "ArenaRecordElt" ) );
				prepab.name = "Elt"+i;
				ArenaRecordElt recrodElt = prepab.GetComponent<ArenaRecordElt>();
				recrodElt.SetInfo( m_listArenaRecordInfo[i] );
				break;
			case ArenaListType.eRank:
				fYOffset = -3f;
				prepab = ContainerSys.ContainerMonitor.Instantiate<GameObject>( UIContainer.single.Get( "ArenaRankElt" ) );
				prepab.name = "Elt"+i;
				ArenaRankElt rankElt = prepab.GetComponent<ArenaRankElt>();
				rankElt.SetInfo( m_listArenaRankInfo[i] );
				break;
			}

			RectTransform rtPrepab = (RectTransform)prepab.transform;
			rtPrepab.SetParent( rtScrollRect );
			
			rtPrepab.InitTransform();
			
			float x = 0;
			// Rows overlap by 3 because fYOffset is negative. With height 100, row 0 is centred at
			// -50 and row 1 at -(97) - 50 = -147.
			float y = -(i * (rtPrepab.rect.height + fYOffset)) - rtPrepab.rect.height/2;
			
			// Anchors are set before anchoredPosition because that position is measured from the
			// top-centre anchor.
			rtPrepab.anchorMin		= new Vector2( 0.5f, 1 );
			rtPrepab.anchorMax		= new Vector2( 0.5f, 1 );
			rtPrepab.anchoredPosition = new Vector2( x, y );
			
			// This tracks the last row's bottom edge plus 3. For two rows of height 100, that is
			// -147 - 50 + 3 = -194.
			vPrevPos = rtPrepab.anchoredPosition.y - rtPrepab.rect.height/2 - fYOffset;
		}
		
		// The content height becomes nCount × (height - 3), here 194, and 0 for an empty list.
		rtScrollRect.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, -vPrevPos );
	}
}
