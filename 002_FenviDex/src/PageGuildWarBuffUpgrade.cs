/*
 * Runs a page for donating to one guild war buff, with four point options. SetInfo loads the buff
 * config and the current donation, then fills the title and the option labels. SetCurType picks an
 * option from 1 to 4 and redraws the preview line. UpgradeBuff checks the player's gold, opens a
 * waiting page and sends the donation request. The config, donation and selected option are shared
 * by all three. RefreshBuffBenefit reads the config that SetInfo loads, so SetInfo is expected to
 * run before SetCurType.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageGuildWarBuffUpgrade : PageTiny
{
	public static PageGuildWarBuffUpgrade obj;
	
	/// <summary>
	/// Points added by each option; option type n (1 to 4) uses entry n-1, so type 3 adds 50
	/// points.
	/// </summary>
	private int[] get_point_menu = { 10, 30, 50, 100 };
	private Text[] textUpgrade = new Text[4];
	private Text textBenefit;
	private Text textTitle;
	
	private byte byCurType = 1;
	
	private FastBuf.GuildWarBuff_config guildWarBuffConfig;
	private int nCurDonate;
		
	public void SetCurType( int nType )
	{
		// The byte cast wraps, so SetCurType(256) stores 0, which UpgradeBuff then rejects.
		byCurType = (byte)nType;
		
		RefreshBuffBenefit();
	}
	
	public void SetInfo( byte byBuffIdx, int nDonate )
	{
		 guildWarBuffConfig = ConfigMgrHelper.GetGuildWarBuffConfigInfo( byBuffIdx );		
		if( null == guildWarBuffConfig )
			return;
		nCurDonate = nDonate;
		
		textTitle.text = guildWarBuffConfig.Name + " " + STR.Get("UI0756");
		
		for( int i=0; i<4; ++i )
		{
			int nAdd = get_point_menu[i];
			// Gold cost is points times the static "GWarDonateGold" value, so the 100-point option
			// costs 100 times that value.
			int nGold = nAdd * (int)ConfigMgrHelper.GetOldStaticConfig( "GWarDonateGold" );
			
			textUpgrade[i].text = STR.Get("UI0758", nGold.ToString(), nAdd.ToString() );
		}
		RefreshBuffBenefit();
	}
	
	public void UpgradeBuff()
	{
		// Rejects any type outside 1 to 4, such as 0, before it is used as an array index.
		int nMenuIndex = byCurType-1;
		if( nMenuIndex < 0 || nMenuIndex > 3 )
			return;
		
		int nAdd = get_point_menu[byCurType-1];
		int nGoldSpend = nAdd * (int)ConfigMgrHelper.GetOldStaticConfig( "GWarDonateGold" );
		if( Info.jAccountInfo.m_nGold < nGoldSpend )
		{
			PageMgr.AddNotEnoughGold();
			return;
		}
		
		// Closes any waiting page that is already open, so only the new one stays.
		if( null != PageWaiting.obj )
			PageMgr.OperateWattingPage( false );		
		
		PageWaiting jWaiting = PageMgr.OperateWattingPage( true );
		jWaiting.timeout_cmd = "nothing";		
		
		if( null != guildWarBuffConfig )
			FenviDex.JGuildClient.Obj.GWarBuffDonate_REQ( (byte)guildWarBuffConfig.Index, nAdd );
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		
		Smart.BeginSearch( this );	// [start!]
		Smart.IN("Board");
		{
			textTitle = Smart.CHILD<Text>("Title/Text");
			
			textBenefit = Smart.CHILD<Text>("Benefit");
			Smart.IN("UpgradeType");
			for( int i=0; i<4; ++i )
			{
				int upgradeType = i+1;
				
				textUpgrade[i] = Smart.CHILD<Text>("chkUpgrade" + upgradeType.ToString()+ "Text");
				Toggle tg = Smart.CHILD<Toggle>("chkUpgrade" + upgradeType.ToString() );
				// Only the toggle matching the default type 1 starts on.
				tg.isOn = (upgradeType == byCurType);
			}
			Smart.OUT();			
		}
		Smart.OUT();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if( obj == this ) obj = null;
	}
		
	void OnEnable()
	{
		obj = this;
	}
	
	private void RefreshBuffBenefit()
	{
		byte byIndex = (byte)guildWarBuffConfig.Index;
		
		float fCurVal = ConfigMgrHelper.GetGuildWardBuffCalcVal( byIndex, nCurDonate );
		// Previews the value after donating; with 120 donated and type 2 selected, it reads the
		// value at 150.
		float fNextVal = ConfigMgrHelper.GetGuildWardBuffCalcVal( byIndex, nCurDonate+get_point_menu[ byCurType-1 ] );
		string strBenefit = string.Empty;
		// Buff index 1 is shown as a percentage, and every other buff uses the unit string UI0174.
		if(byIndex == 1)
		{
			strBenefit = STR.Get("UI0804");
			strBenefit = strBenefit + " " + fCurVal + " % -> <color=#ff3300>" + fNextVal + " %</color>";
		}
		else { strBenefit = STR.Get("UI0805");
			strBenefit = strBenefit + " " + fCurVal + " " + STR.Get("UI0174") + " -> <color=#ff3300>" + fNextVal + " "+ STR.Get("UI0174") + "</color>";
		}
		textBenefit.text = strBenefit;
	}
}
