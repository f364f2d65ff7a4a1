/*
 * Shows the opponent's profile and three-unit party on a countdown page before a Lenus or PK
 * battle. Awake binds the widgets. Start reads the static BattleType and fills the page from
 * Info.lenusMachingInfo for Lenus or from Info.PKUsers for PK. When the countdown ends, the same
 * BattleType picks the party type passed to Info.StartBattle. BattleType must be set before Start
 * runs, and an enabled instance registers itself in obj, which is cleared on destroy only while it
 * still points to that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using JDict;
using JClass;
using FenviDex;
using FastBuf;

public class PageLenusPVPUserInfo : PageTinyCountdown {
	public static PageLenusPVPUserInfo obj = null;
	/// <summary>
	/// Read both in Start and in FuncFinishCountDown, so the shown opponent and the battle that
	/// starts follow the same value; any other value fills nothing and starts no battle.
	/// </summary>
	public static EDunType BattleType = EDunType.Lenus;
	
	Image m_iconLeague; 
	DynamicSlot[] m_partySlot;	
	Text m_txtLevel;                		// 레벨 
	Text m_txtName;                 		// 이름
	Text m_txtScore;
	Text m_txtStreakWin;
	Text m_txtLeague; 
	
	protected override void Awake() {
		base.Awake();
		ShowConmonFrame(false);
		
		Smart.BeginSearch(this);
		Smart.IN("Board");
			Smart.IN("PVPUserInfo");
				m_iconLeague = Smart.CHILD<Image>("Flag/Icon");
				m_txtScore = Smart.CHILD<Text>("Flag/Score");
				m_txtStreakWin = Smart.CHILD<Text>("Flag/StreakWin");
				m_txtLevel = Smart.CHILD<Text>("Lv");
				m_txtName = Smart.CHILD<Text>("Name");				
				m_txtLeague = Smart.CHILD<Text>("Flag/League");
				
				Smart.IN("PartyInfo");
					// Fixed at three slots bound to the children Slot1 to Slot3;
					// InitPKOppoUserInfo loops over exactly these three.
					m_partySlot = new DynamicSlot[3];
					for(int i = 0; i < m_partySlot.Length; i++) {
						m_partySlot[i] = Smart.CHILD<DynamicSlot>("Slot" + (i + 1));
					}
				Smart.OUT();
			Smart.OUT();
		Smart.OUT();
	}

	protected override void FuncFinishCountDown() {
		base.FuncFinishCountDown();

		switch(BattleType){
		case EDunType.Lenus:
			Info.StartBattle(PartyType.Lenus, null);
			break;
		case EDunType.PK:
			Info.StartBattle(PartyType.PK, null);	
			break;
		}
		
		if(PageChangeScene.obj) {
			(PageChangeScene.obj as PageChangeScene).fade_music = false;
		}
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
		if (obj == this) {
			obj = null;
		}
	}
	
	// PVP 상대정보를 붙여넣는다
	void InitPVPOppoUserInfo() {
		// A league of 0 is treated as unset and replaced by the league derived from the opponent's
		// score, which is written back into the shared matching info.
		if (Info.lenusMachingInfo.m_byLeague == 0) {
			Info.lenusMachingInfo.m_byLeague = ConfigMgrHelper.GetLeagueIDByPoint(Info.lenusMachingInfo.m_nScore);
		}
		RewardLenus_config func_type = ConfigMgrHelper.GetLenusLeague(Info.lenusMachingInfo.m_byLeague, 101);
		// When no league config is found, the icon and league text keep whatever they held before.
		if (func_type != null) {
			ContainerSys.TexContainer.single.SetSprite(func_type.LeagueIcon, m_iconLeague);
			m_txtLeague.text = STR.Get(func_type.LeagueName);
		}
		
		m_txtScore.text = STR.Get("UI0434", Info.lenusMachingInfo.m_nScore.ToString());
		m_txtStreakWin.text = STR.Get("UI0908", Info.lenusMachingInfo.m_byStreakWin.ToString());
		// The streak line is hidden when the streak is zero.
		m_txtStreakWin.gameObject.SetActive(Info.lenusMachingInfo.m_byStreakWin > 0);
		
		m_txtLevel.text = STR.Get("UI0135", Info.lenusMachingInfo.m_sAccountLv.ToString());
		m_txtName.text = Info.lenusMachingInfo.GetName();
		
		int i = 0;
		// Fills slots in unit order, one unit per slot, starting at slot 0.
		foreach(JUnitInfo unit in Info.lenusMachingInfo.m_listUnitList.Units) {	
			m_partySlot[i].SetUnitInfo(unit);
			m_partySlot[i].SetBtnEnable(false);
			i++;
		}		
	}
	
	void InitPKOppoUserInfo() {
		PKUserInfo pkUser = null;
		// Takes the first entry whose account differs from the local account; if every entry is
		// the local player, the method returns and nothing is filled.
		foreach(PKUserInfo user in Info.PKUsers){
			if(user.AccountId != Info.jAccountInfo.m_nAccountUID) {
				pkUser = user;
				break;
			}
		}	
		if(pkUser == null) return;

		// The league icon is reused to show the icon of the opponent's first unit, and it stays
		// hidden unless that unit's config is found.
		m_iconLeague.gameObject.SetActive(false);
		if(pkUser.UnitInfos != null &&
		   pkUser.UnitInfos.Units != null && pkUser.UnitInfos.Units.Count > 0) {
			Unit_config unitInfo = ConfigMgr.getInstance().getByEntry<Unit_config>(pkUser.UnitInfos.Units[0].m_sUnitID);
			if(unitInfo != null) {
				m_iconLeague.gameObject.SetActive(true);
				ContainerSys.TexContainer.single.SetSprite(unitInfo.Icon, m_iconLeague);
			}
		}
		// In PK mode the score and league labels carry wins and losses, and the streak label
		// carries the win rate.
		m_txtScore.text = STR.Get("UI25535", pkUser.FightInfo.WinTimes.ToString()); // 승리
		m_txtLeague.text = STR.Get("UI25536", pkUser.FightInfo.LoseTimes.ToString()); // 패배
		m_txtStreakWin.gameObject.SetActive(true);
        // With no recorded games the rate shows as 100.0%; otherwise it is wins over total games,
        // so 3 wins and 1 loss give 0.75, shown as 75.0%.
        float winRate = pkUser.FightInfo.WinTimes + pkUser.FightInfo.LoseTimes <= 0 ? 1f : (float)pkUser.FightInfo.WinTimes / (pkUser.FightInfo.WinTimes + pkUser.FightInfo.LoseTimes);
        winRate = winRate * 100f;
		m_txtStreakWin.text = STR.Get("UI23016") + " " + winRate.ToString("0.0") + "%"; // "승률"
		
		m_txtLevel.text = STR.Get("UI0135", pkUser.AccountLv.ToString());
		m_txtName.text = pkUser.Nick;
		
        int count = (pkUser.UnitInfos != null && pkUser.UnitInfos.Units != null) ? pkUser.UnitInfos.Units.Count : 0;		
		// Every slot is reset first, so slots beyond the opponent's unit count stay empty.
		for(int k = 0; k < 3; k++) {
			m_partySlot[k].Init();
			if(k < count) {
				m_partySlot[k].SetUnitInfo(pkUser.UnitInfos.Units[k]);
				m_partySlot[k].SetBtnEnable(false);
			}
		}		
	}
	
	protected override void Start() {
		base.Start();
		switch(BattleType){
		case EDunType.Lenus:
			InitPVPOppoUserInfo();
			break;
		case EDunType.PK:
			InitPKOppoUserInfo();
			break;
		}
	}	
	
	void OnEnable() {
		obj = this;
	}
} // end of class PageLenusPVPUserInfo

/////////////////////////////////////////
