/*
 * Shows a popup after an arena or Lenus ranking improves, comparing the last rank seen with the
 * new top rank and showing the reward, or showing the new league badge. SetInfo fills the controls
 * that Awake looked up, then copies the current values into the Info "pre" fields, so the next
 * popup compares against this one. The static obj points at whichever instance was enabled last.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using UtilSys;

public class PageArenaBestRecord : PageTiny 
{
	public static PageArenaBestRecord obj;
	
	public enum ERecordType
	{
		eNone,
		eArenaRank,
		eLenusRank,
		eLenusLeague,
	}
	
	RectTransform	trLeague;
	RectTransform	trRank;
	
	Text			textTitle;
	Text			textBestRecord;
	Text			textClass;
	Text			textRank;
	Text			textReward;
	Text			textUpRank;
	
	Image			imgIcon;
	
    /// <summary>
    /// eNone and any other value fall through the switch and leave the controls and the saved
    /// values unchanged.
    /// </summary>
    public void SetInfo( ERecordType eType )
	{
		switch( eType )
		{
		case ERecordType.eArenaRank:
			textTitle.text = STR.Get( "UI0693" );
			trRank.gameObject.SetActive( true );
			trLeague.gameObject.SetActive( false );
			textBestRecord.text = Info.preArenaTopRank.ToString();
			textRank.text = Info.curArenaTopRank.ToString();
			// The gain is the old rank minus the new one, because a lower number is a better rank.
			// For example, pre 120 and cur 95 shows "(+25)".
			textUpRank.text = "(+" + (Info.preArenaTopRank - Info.curArenaTopRank).ToString() + ")";
			textReward.text = Info.rewardArenaTopRank.ToString();
			
			// Saving the shown rank here keeps the next popup from counting the same gain twice.
			Info.preArenaTopRank = Info.curArenaTopRank;
			break;

		case ERecordType.eLenusRank:
			textTitle.text = STR.Get( "UI0693" );
			trRank.gameObject.SetActive( true );
			trLeague.gameObject.SetActive( false );
			textBestRecord.text = Info.preLenusTopRank.ToString();
			textRank.text = Info.lenusMyRankInfo.m_nTopRank.ToString();
			textUpRank.text = "(+" + (Info.preLenusTopRank - Info.lenusMyRankInfo.m_nTopRank).ToString() + ")";
			textReward.text = Info.GetLenusTopRankReward().ToString();
			
			Info.preLenusTopRank = Info.lenusMyRankInfo.m_nTopRank;
			Info.preLenusTopLeague = Info.lenusMyRankInfo.m_byTopLeague;
			break;
			
		case ERecordType.eLenusLeague:
			textTitle.text = STR.Get( "UI0694" );
			trRank.gameObject.SetActive( false );
			trLeague.gameObject.SetActive( true );
			FastBuf.RewardLenus_config lenus = ConfigMgrHelper.GetLenusLeague( Info.lenusMyRankInfo.m_byLeague, Info.lenusMyRankInfo.m_nRank );
			if( null != lenus )
			{
				// When the top league has not changed, this falls back to the rank view. That call
				// also saves both Lenus "pre" values, and the break skips the league-only code
				// below.
				if( Info.preLenusTopLeague == Info.lenusMyRankInfo.m_byTopLeague )
				{
					SetInfo( ERecordType.eLenusRank );
					break;
				}
				ContainerSys.TexContainer.single.SetSprite( lenus.LeagueIcon, imgIcon );
				textClass.text = STR.Get( "UI0695", Info.GetLeagueName( Info.lenusMyRankInfo.m_byLeague, Info.lenusMyRankInfo.m_nRank, false ) );
			}
			// With no league config, the icon and class name keep their previous contents, but the
			// reward and the saved values are still updated.
			textReward.text = Info.GetLenusTopRankReward().ToString();

			Info.preLenusTopRank = Info.lenusMyRankInfo.m_nTopRank;
			Info.preLenusTopLeague = Info.lenusMyRankInfo.m_byTopLeague;
			break;
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		ShowConmonFrame( false );
		
		Smart.BeginSearch( this );
		Button btnExit = Smart.CHILD<Button>( "Close" );
		btnExit.onClick.AddListener(()=>{ PageMgr.RemoveTop(this); });

		textTitle = Smart.CHILD<Text>( "Board/Title/Text" );
		
		// Paths below resolve relative to "Board/InnerDark" until Smart.OUT, so IN and OUT must
		// stay paired.
		Smart.IN( "Board/InnerDark" );
		{
			
			trRank = (RectTransform)Smart.CHILD( "Record" );
			{
				textBestRecord = Smart.CHILD<Text>( "Record/BestRecordVal" );
				textRank = Smart.CHILD<Text>( "Record/RankVal" );
				textUpRank = Smart.CHILD<Text>( "Record/RankUpVal" );
			}
			
			trLeague = (RectTransform)Smart.CHILD( "Class" );
			{
				textClass = Smart.CHILD<Text>( "Class/Name" );
				imgIcon = Smart.CHILD<Image>( "Class/Icon" );
			}
			
			textReward = Smart.CHILD<Text>( "Reward/RewardVal" );
			
		}
		Smart.OUT();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The static is cleared only if it still points at this instance, so destroying an older
		// copy does not unregister a newer one.
		if( obj == this )
			obj = null;
	}

	
	void OnEnable()
	{
		obj = this;
	}
}
