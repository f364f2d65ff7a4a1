/*
 * Runs the end-of-battle result page: a title, elapsed-time and gold counters, reward slots, unit
 * lineups with exp or HP bars, and up to three action buttons. Each mode-specific Set...Reward
 * method calls _set to choose the title and time, then _set_* helpers to fill slots and counters.
 * It then adds buttons through AddButton/AddButtonEx/AddButtonEx2, calls SetForReward for music,
 * and finally calls StartTitle. The coroutine started by StartTitle arms the counters and sets
 * timeToStart; Update then counts the numbers up and, after REWARD_SHOW_TIME, either removes a
 * Start/Round banner or reveals the flagged buttons. The exp-bar arrays filled by _set_unit_exp
 * are animated by UpdateExpBar once ShowStarAndLineup sets bFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using FastBuf;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using JClass;
using JDict;
using XNet.Libs.Utility;
using UnityEngine.Events;
using UtilSys;
using Proto;
using XNet.Libs.Net;

public class PageBattleTitleNew : PageTiny
{
	/// <summary>
	/// One queued reward entry for listRwdID; each constructor fills a different subset of fields
	/// according to the category it is built for.
	/// </summary>
	public class RewardID
	{
		public RewardCategory cat = RewardCategory.None;		// 종류
		public int amount = 0;									// 보상량
		public List<DynamicSlot> listSlot = new List<DynamicSlot>();
		/// <summary>
		/// listUnits, listUnitRateS, listUnitRateE and listUnitExpAmount are parallel: index i of
		/// each belongs to the same unit. listUnitExpAmount is filled only for UnitsExp entries.
		/// </summary>
		public List<FastBuf.Unit_config> listUnits = new List<FastBuf.Unit_config>();
		public List<float> listUnitRateS = new List<float>();
		public List<float> listUnitRateE = new List<float>();
		public List<int> listUnitExpAmount = new List<int>();
		/// <summary>
		/// Stays -1 unless a typed constructor sets it; AddRewardGuildWar stores a guild level
		/// here, and AddRewardArena/AddRewardLenusScore store a unit ID.
		/// </summary>
		public int material_type = -1;
		public string desc = string.Empty;
		/// <summary>
		/// Selects the left or right clip variant ("_L"/"_R") in _StartReward for GuildWar,
		/// LenusScore and Arena entries.
		/// </summary>
		public bool both_left = false;
		public float rate_s = 0f;
		public float rate_e = 0f;

		public RewardID(RewardCategory catTo, int amountTo)
		{
			cat = catTo;
			amount = amountTo;
		}

		public RewardID(RewardCategory catTo, int amountTo, float rateS, float rateE)
		{
			cat = catTo;
			rate_s = rateS;
			rate_e = rateE;
			amount = amountTo;
		}

		public RewardID( RewardCategory catTo, int typeTo, int amountTo )
		{
			cat = catTo;
			material_type = typeTo;
			amount = amountTo;
		}

		/// <summary>
		/// Used by AddRewardGuildWar.
		/// </summary>
		public RewardID(RewardCategory catTo, int typeTo, int amountTo, string descTo, bool both_leftTo)
		{
			cat = catTo;
			material_type = typeTo;
			amount = amountTo;
			desc = descTo;
			both_left = both_leftTo;
		}

		/// <summary>
		/// Used by AddRewardArena and AddRewardLenusScore; the float argument lands in rate_s.
		/// </summary>
		public RewardID(RewardCategory catTo, int typeTo, int amountTo, float rateS, string descTo, bool both_leftTo)
		{
			cat = catTo;
			amount = amountTo;
			material_type = typeTo;
			rate_s = rateS;
			desc = descTo;
			both_left = both_leftTo;
		}

		// 템형 아이템 보상
		public RewardID( DynamicSlot slot )
		{
			cat = RewardCategory.ChestItem;
			listSlot.Add( slot );
		}

		// 유닛 경험치
		public RewardID(FastBuf.Unit_config info, int exp, float rateS, float rateE)
		{
			cat = RewardCategory.UnitsExp;
			listUnits.Add(info);
			listUnitRateS.Add(rateS);
			listUnitRateE.Add(rateE);
			listUnitExpAmount.Add(exp);
		}

		// 유닛 생명
		public RewardID(FastBuf.Unit_config info, float rateS, float rateE)
		{
			cat = RewardCategory.UnitsHP;
			listUnits.Add(info);
			listUnitRateS.Add(rateS);
			listUnitRateE.Add(rateE);
		}
	};

	/// <summary>
	/// cntDynamic grows once per slot made in _MakeDynamicSlot, so slot names stay unique across
	/// every call; cntClip and cntSlot do the same for the objects built in _StartReward.
	/// </summary>
	int cntClip = 0;
	int cntDynamic = 0;
	int cntSlot = 0;
	/// <summary>
	/// Set when another arena round follows; Update runs "&gt;BattleTeam" once the eNextArenaBattle
	/// timer expires, then clears it so the command runs a single time.
	/// </summary>
	bool autoNext = false;
	bool passLevUp = false;
	public bool PassLevUp { set { passLevUp = value; } }
	/// <summary>
	/// Its Count is published to RewardElt.totalReward when the title starts, so entries must be
	/// queued before StartTitle's coroutine runs.
	/// </summary>
	List<RewardID> listRwdID = new List<RewardID>();

	public Text txtTime = null;
	/// <summary>
	/// Target values that the counters count up to from zero; a zero value means that counter is
	/// never armed.
	/// </summary>
	int sec = 0;
	int gold = 0;

	/// <summary>
	/// The counters appear CLEAR_SHOW_TIME seconds after being armed and reach their target
	/// CLEAR_COUNT_TIME seconds later. A tick sound plays about every CLEAR_SOUND_GAP seconds while
	/// a count is running.
	/// </summary>
	static float CLEAR_SHOW_TIME = 1.0f;
	static float CLEAR_FADING_TIME = 0.3f;
	static float CLEAR_COUNT_TIME = 1.2f;
	static float CLEAR_SOUND_GAP = 0.07f;
	/// <summary>
	/// Zero means the counter is off; otherwise this holds the unscaled time at which counting
	/// begins.
	/// </summary>
	float timeToClearTime = 0.0f;	
	float timeToClearGold = 0.0f;	
	/// <summary>
	/// Sound accumulator shared by both counters, so running the time and gold counts together does
	/// not double the tick rate.
	/// </summary>
	float timeToSoundGap = 0.0f;

	/// <summary>
	/// Seconds after timeToStart before buttons are revealed or a Start/Round banner removes
	/// itself.
	/// </summary>
	static float REWARD_SHOW_TIME = 1.8f;

	/// <summary>
	/// Compared against JMoneyInfo.m_byRewardType to pick out particular money entries.
	/// </summary>
	const int MONEY_TYPE_LABYRINTH = 52;
	const int MONEY_TYPE_CUBIC = 53;
	const int MONEY_TYPE_LENUS_SCORE = 69;
	const int MONEY_TYPE_LENUS_SCORE_BONUS = 70;
	const int MONEY_TYPE_ARENA_SCORE_BONUS = 71;
	const int MONEY_TYPE_BOSS_RAID_POINT = 70;

	/// <summary>
	/// Points at whichever instance was enabled most recently (set in OnEnable).
	/// </summary>
	public static PageBattleTitleNew obj;

	/// <summary>
	/// Indices 0, 1 and 2 belong to AddButton, AddButtonEx and AddButtonEx2 respectively.
	/// </summary>
	public Button[] btnCommand = null;
	public Text[] textCommand = null;
	public Transform trBoard = null;
	public Transform trTitleBg = null;
	public Text txtTitle = null;
	public Transform gradeStar = null;
	public UnityEngine.UI.Text txtGold = null;
	public RectTransform trScrollRect = null;
	/// <summary>
	/// Needs at least three entries: Awake, UpdateExpBar and ShowStarAndLineup all read indices 0
	/// to 2.
	/// </summary>
	public RectTransform[] trSlot = null;
	public Text txtTitleFront = null;
	/// <summary>
	/// Entry 0 is the player's side (left) and entry 1 the opponent's (right).
	/// </summary>
	public RectTransform[] trArenaSlot = null;
	/// <summary>
	/// Indexed by hero position in World.single.heroes, so it needs an entry for every hero index
	/// that is shown.
	/// </summary>
	public RectTransform[] trGuildDunSlot = null;
	public Transform[] trStars = null;
	private Text m_txtFailedReason = null;

	bool both_showing = false;
	bool enableBtn = false;
	bool enableBtnEx = false;
	bool enableBtnEx2 = false;
	/// <summary>
	/// _SetButtonState runs every frame once buttons are due; this flag keeps its vibration and
	/// talk-box check to the first pass.
	/// </summary>
	bool doFirst = true;
	/// <summary>
	/// Written by Setup; a true value blocks the reward talk box in _SetButtonState.
	/// </summary>
	bool lose = false;
	int star = 0;
	/// <summary>
	/// Stays 0 until _StartTitle runs, and Update does nothing while it is 0.
	/// </summary>
	float timeToStart;
	/// <summary>
	/// Last title passed to Setup; Update uses it to decide between self-removal and showing
	/// buttons.
	/// </summary>
	string word;

	/// <summary>
	/// Caches the exp bars of the first three trSlot entries for UpdateExpBar and the fail-reason
	/// text used by SetFailReason.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		for (int i = 0; i < 3; i++)
			trExpBar[i] = trSlot[i].FindChild("ExpbarBg/ExpBar").GetComponent<RectTransform>();
		m_txtFailedReason = transform.FindChild("Broad/FailedInfo/Reason").GetComponent<Text>();
		ShowConmonFrame(false);
	}

	/// <summary>
	/// Field initialisers run before Awake, so this array already exists when Awake fills it.
	/// </summary>
	RectTransform[] trExpBar = new RectTransform[3];

	/// <summary>
	/// expbarLength holds the fraction of bar width still to add; expbarPrevLength holds the
	/// starting width in pixels. Both are indexed like trSlot.
	/// </summary>
	float[] expbarLength = new float[3];
	float[] expbarPrevLength = new float[3];

	/// <summary>
	/// _timer accumulates unscaled time once bFinished is set by ShowStarAndLineup, driving a
	/// one-second bar fill.
	/// </summary>
	float _timer = 0f;
	bool bFinished = false;

	List<GUIEffect> guiEffList = new List<GUIEffect>();


	/// <summary>
	/// Flags button 0 for display and returns it so the caller can attach a listener. The button
	/// stays hidden until _SetButtonState runs after REWARD_SHOW_TIME. An empty string keeps the
	/// label the prefab already has.
	/// </summary>
	public UnityEngine.UI.Button AddButton( string str="" )
	{
		enableBtn = true;
		if(!string.IsNullOrEmpty( str ))
		{
			textCommand[0].text = str;
		}
		return btnCommand[0];
	}

	/// <summary>
	/// Same as AddButton for button 1.
	/// </summary>
	public UnityEngine.UI.Button AddButtonEx( string str="" )
	{
		enableBtnEx = true;
		if(!string.IsNullOrEmpty( str ))
		{
			textCommand[1].text = str;
		}
		return btnCommand[1];
	}

	/// <summary>
	/// Same as AddButton for button 2.
	/// </summary>
	public UnityEngine.UI.Button AddButtonEx2( string str="" )
	{
		enableBtnEx2 = true;
		if(!string.IsNullOrEmpty( str ))
		{
			textCommand[2].text = str;
		}
		return btnCommand[2];
	}

	/// <summary>
	/// Instantiates a reward slot under trScrollRect and places it in a single top-anchored row at
	/// position idx. The slot's button is disabled and a tooltip is attached.
	/// </summary>
	private DynamicSlot _MakeDynamicSlot( int idx )
	{
		var prefab = UIContainer.single.Get( "DynamicSlot" );
		var go = ContainerMonitor.Instantiate<GameObject>( prefab );
		// The name uses the global cntDynamic while the position uses idx, so two calls with the
		// same idx get distinct names but the same position.
		go.name = "Item" + cntDynamic.ToString( "00" );
		cntDynamic++;
		go.transform.SetParent( trScrollRect );
		var rt = (RectTransform)go.transform;
		JUtil.InitTransform( rt );
		rt.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, 150f );
		rt.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, 150f );
		rt.localScale = new Vector3( 0.55f, 0.55f, 0.55f );
		float startX = -144f;
		float startY = -41.5f;
		// The step is the 150 rect width times 0.55 plus an 8 gap, which is 90.5. So idx 0 sits at
		// x -144, and idx 2 at -144 + 181 = 37.
		float x = startX + (rt.rect.width * 0.55f + 8f) * idx;
		float y = startY;
		rt.anchorMin = new Vector2( 0.5f, 1f );
		rt.anchorMax = new Vector2( 0.5f, 1f );
		rt.anchoredPosition = new Vector2( x, y );
		var slot = go.GetComponent<DynamicSlot>();
		slot.SetBtnEnable( false );
		TooltipCreator.Add( slot, false );
		return slot;
	}

	/// <summary>
	/// Chooses a clip name from the reward category. For ChestItem it also creates an inactive,
	/// half-scale RwdClip object under this page.
	/// </summary>
	private void _StartReward( RewardID id )
	{
		var go = new GameObject( "Reward" + 0 );
		go.layer = 13;
		go.name = "Slot" + cntSlot.ToString( "000" );
		cntSlot++;

		string clip = string.Empty;
		if(id.cat == RewardCategory.ChestGold)
			clip = "Gold";
		else if(id.cat == RewardCategory.ChestCubic)
			clip = "Cubic";
		else if(id.cat == RewardCategory.ChestMaterial)
		{
			// Only material types 0 and 1 map to a clip; any other type leaves clip empty.
			if(id.material_type == 0)
				clip = "DragonCoin";
			else if(id.material_type == 1)
				clip = "Abyss";
		}
		else if(id.cat == RewardCategory.UserExp)
			clip = "UserLv";
		else if(id.cat == RewardCategory.UnitsHP)
			clip = "UnitsHP";
		else if(id.cat == RewardCategory.UnitsExp)
			clip = "UnitsExp";
		else if(id.cat == RewardCategory.GuildWar)
			clip = id.both_left ? "GuildWar_L" : "GuildWar_R";
		else if(id.cat == RewardCategory.LenusScore || id.cat == RewardCategory.Arena)
			clip = id.both_left ? "LenusScore_L" : "LenusScore_R";
		else if(id.cat == RewardCategory.ChestItem)
		{
			clip = "Item" + cntClip.ToString( "00" );
			var goClip = new GameObject( "RwdClip" + clip );
			goClip.transform.SetParent( transform );
			goClip.transform.localScale = new Vector3( 0.5f, 0.5f, 1f );
			goClip.transform.localPosition = Vector3.zero;
			goClip.AddComponent<RectTransform>();
			goClip.layer = 5;
			goClip.SetActive( false );
			cntClip++;
		}
	}

	/// <summary>
	/// Adds a retry button (World.single.Restart) and, when the next dungeon is playable, a
	/// next-stage button. IDs up to 1000 get the buttons only on success; higher IDs get them
	/// whenever m_sTopEliteDunID is at least 1001, win or lose.
	/// </summary>
	public void CheckAddButtonEx( bool bSuccess )
	{
		bool bAdd = false;
		if(Info.curSelectedDunID <= 1000)
		{
			if(bSuccess)
			{
				// The buttons are skipped only when the top adventure ID is 10 and the current ID
				// is also 10; for example, top 10 with current 7 still adds them.
				if(Info.jAccountInfo.m_sTopAdvDunID - 1 != 9 || Info.curSelectedDunID != 10)			// 해당 월드 마지막 스테이지가 아니면				
					bAdd = true;
			}
		}
		else
		{
			if(Info.jAccountInfo.m_sTopEliteDunID >= 1001)
				bAdd = true;			
		}


		if(bAdd)		
		{	
			var btnQuit = AddButtonEx(STR.Get("UI0362"));

			btnQuit.onClick.AddListener(() =>
			{
				World.single.Restart();
			});

			// The next dungeon ID is the current ID plus one, cast to short.
			if(bSuccess && Info.CheckPlayableDungeon((short)(Info.curSelectedDunID + 1)))
			{
				btnQuit = AddButtonEx2(STR.Get("UI0767"));

				btnQuit.onClick.AddListener(() =>
				{
					World.single.NextStart();
				});
			}
		}
	}
	
	/// <summary>
	/// On success, shows the gold gain, abyss points from the first config row whose Step matches
	/// byStep and whose AbyssPoint is non-zero, the drop, and hero HP. The OK button and the
	/// achievement update happen whether or not the run succeeded.
	/// </summary>
	public void SetAbyssReward( bool bSuccess, byte byStep, int nGold, JDropInfo jDrop )
	{
		if( _set( bSuccess ))
		{
			// With bComp left true, nGold is read as the new total and the display is the
			// difference from the current account gold.
			_set_gold( nGold );

			ArrayList alConfigs = ConfigMgr.getInstance().getList<FastBuf.RewardAbyss_config>();
			for( int i = 0; i < alConfigs.Count; ++i )
			{
				FastBuf.RewardAbyss_config config = alConfigs[i] as FastBuf.RewardAbyss_config;
				if( config.Step != byStep )
					continue;

				if( 0 == config.AbyssPoint )
					continue;

				// Points are scaled by the VIP rate and rounded up, so 10 points at a rate of 1.15
				// gives 11.5, shown as 12. Material type 1 keeps the amount unchanged.
				_set_material( 1, Mathf.CeilToInt( config.AbyssPoint * Info.fVIPAbyssRewardRate ));
				break;
			}

			_set_drop( jDrop );
			_set_unit_hp();
		}


		Button btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			World.single.Restart();
		});

		SetForReward( bSuccess );
		StartTitle();

		Info.UpdateGoogleAchieve( EGSAchieve.eAbyssPlay, 1, -1 );
	}

	/// <summary>
	/// With bNextArena the round counter advances, the button relabels to go to team setup, and
	/// autoNext runs that command automatically after the six-unit timer. Otherwise the button goes
	/// back a scene.
	/// </summary>
	public void SetArenaReward( bool bSuccess, bool bNextArena )
	{
		_set( bSuccess );

		both_showing = true;

		Button btnOk = AddButton( STR.Get( "UI0770" ));
		if( bNextArena )
		{
			Info.byCurArenaRound ++;

			btnOk.onClick.AddListener(() =>
			{
				PageMgr.obj.ExcuteCommand(">BattleTeam");
			});

			Any.CHILD<Text>( btnOk, "Text" ).text = STR.Get( "UI0227" );
			autoNext = true;
			RemainTime.Set( RemainTime.EType.eNextArenaBattle, 6 );
		}
		else			
		{
			btnOk.onClick.AddListener(() =>
			{
				PageMgr.obj.ExcuteCommand("back_scene");
			});
		}

		SetForReward( bSuccess );
		StartTitle( 0f );
		Info.UpdateGoogleAchieve( EGSAchieve.eArenaPlay, 1, -1 ); // 구글플레이 스테이지 업적.
	}

	/// <summary>
	/// SetPageState sets the lineup, cash and failed panels first, and _set then decides whether
	/// rewards are filled. Only the first money entry of type MONEY_TYPE_BOSS_RAID_POINT is shown,
	/// through the Cash counter.
	/// </summary>
	public void SetBossRaidReward( bool bSuccess, JDropInfo jDrop,
		List<JMoneyInfo> rewardOtherMoney, JAccountExpGogiInfo expInfo, int nGetAccountExp )
	{
		SetPageState( bSuccess );

		if( _set( bSuccess ))
		{		
			// Zero stars hides gradeStar, but ShowStarAndLineup still runs, so the lineup bounce
			// and bFinished still happen.
			SetupStar( 0 );

			_set_account_exp( expInfo, nGetAccountExp );

			_set_drop( jDrop );

			foreach(var it in rewardOtherMoney)
			{
				if(it.m_byRewardType == MONEY_TYPE_BOSS_RAID_POINT)
				{
					_set_drop_money( it );
					break;
				}
			}
		}

		Button btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			SetTeamRaidBackQueue( bSuccess );
		});

		SetForReward( bSuccess );
		StartTitle();
	}

	/// <summary>
	/// The winner's money is shown only on success; the drop and the other money entries are shown
	/// either way. jDrop must not be null, and on success neither may winnerDropMoney, since both
	/// are read directly.
	/// </summary>
	public void SetCombatReward( bool bSuccess, JDropInfo jDrop, List<JMoneyInfo> rewardOtherMoney, JMoneyInfo winnerDropMoney)
	{
		if( _set( bSuccess ))
		{
			GameDebug.LogError("winnerDropMoney.m_byRewardType___:" + winnerDropMoney.m_byRewardType + "=====winnerDropMoney.m_nGetValue___:" + winnerDropMoney.m_nGetValue);
			_set_drop_money(winnerDropMoney);
		}

		_set_drop( jDrop );

		foreach(var it in rewardOtherMoney)
		{
			// cntDynamic counts every slot made so far, so these money slots continue the row
			// after the drop slots; for example, three drop slots put the first money slot at
			// index 3.
			AddRewardItem( cntDynamic ).SetETC( (EMoneyType)it.m_byRewardType, it.m_nGetValue );
		}


		Button btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			SetPublicHouseCombatBackQueuee( bSuccess );
		});

		SetForReward( bSuccess );
		StartTitle();
	}

	/// <summary>
	/// _set is called with bShowTime false, so no clear-time counter is armed here. Passing true to
	/// SetupStar also fires the automatic quest-reward request.
	/// </summary>
	public void SetDunReward( bool bSuccess, byte byStar, JAccountExpGogiInfo expInfo, int nGetExp, int nGold, JDropInfo jDrop, Dictionary<long, int> unitExp )
	{
		SetPageState( bSuccess );

		if( _set( bSuccess, false ))
		{
			SetupStar( byStar , true);

			_set_gold( nGold );

			_set_account_exp( expInfo, nGetExp );

			_set_drop( jDrop );

			_set_unit_exp( unitExp );
		}


		var btnOk = AddButton( STR.Get( "UI0770" ));

		btnOk.onClick.AddListener(() => {
			CommonFun.OpenPageSelectZone();
		});
		// Tags the OK button as "BtnDunBack" for tutorial lookups.
		btnOk.gameObject.AddComponent<TutorialTag>().SetTag("BtnDunBack", null);

		SetForReward( bSuccess );

		StartTitle();
	}

	/// <summary>
	/// Adds no buttons; instead delay_cmd is run after delay seconds through DelayBack.
	/// </summary>
	public void SetGuildWarPVPReward( bool bSuccess, float delay, string delay_cmd )
	{
		_set( bSuccess );

		SetForReward( bSuccess );

		StartTitle( 0.2f );

		DelayBack( delay, delay_cmd );
	}

	/// <summary>
	/// Maps the result byte to a title and lays out both guilds. Team 1 puts its own guild on the
	/// left; team 2 puts the enemy on the left; any other team value leaves both sides at zero and
	/// empty names.
	/// </summary>
	public void SetGuildWarReward( byte byResult, List<JContributeExtend> listRed, List<JContributeExtend> listBlue )
	{
		string result = "Lose";
		switch((EGWarResult)byResult)
		{
		case EGWarResult.eWin: result = "Victory"; break;
		case EGWarResult.eDraw: result = "Draw"; break;
		case EGWarResult.eLose: result = "Lose"; break;
		}
		Setup(result);

		both_showing = true;
		// Forced false after Setup, so a lost war does not block the reward talk-box check in
		// _SetButtonState.
		lose = false;
		var lvs = new int[2];
		var score = new int[2];
		var name = new string[2] { string.Empty, string.Empty };
		if(Info.GuildWarManager.ownUser.m_byTeam == 1)
		{
			lvs [0] = Info.GuildWarManager.own_guild.lv;
			score[0] = Info.GuildWarManager.own_guild.score;
			name[0] = Info.GuildWarManager.own_guild.name;

			lvs [1] = Info.GuildWarManager.enemy_guild.lv;
			score[1] = Info.GuildWarManager.enemy_guild.score;
			name[1] = Info.GuildWarManager.enemy_guild.name;
		}
		else if(Info.GuildWarManager.ownUser.m_byTeam == 2)
		{
			lvs [0] = Info.GuildWarManager.enemy_guild.lv;
			score[0] = Info.GuildWarManager.enemy_guild.score;
			name[0] = Info.GuildWarManager.enemy_guild.name;

			lvs [1] = Info.GuildWarManager.own_guild.lv;
			score[1] = Info.GuildWarManager.own_guild.score;
			name[1] = Info.GuildWarManager.own_guild.name;
		}
		// The guild level travels in the RewardID material_type field.
		AddRewardGuildWar( lvs[0], score[0], name[0], true );
		AddRewardGuildWar( lvs[1], score[1], name[1], false );
		
		var btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			PageMgr.obj.ExcuteCommand(">Guild");
		});
		Button btnDetail = AddButtonEx( STR.Get( "UI0769" ));
		btnDetail.onClick.AddListener(() => 
		{
			// The captured names and lists are passed unchanged to the detail popup each time the
			// button is pressed.
			_set_detail_guildwar( name[0], name[1], listRed, listBlue );
		});

		// Plays music directly, without the camera wait in SetForReward; "win" plays only when
		// byResult is 1.
		MusicContainer.single.Play( byResult == 1 ? "win" : "lose" );

		StartTitle();
	}

	/// <summary>
	/// On success, shows the hero lineup without bars and the drop; when bSuccess is true, jDrop
	/// must be non-null because _set_drop reads it directly.
	/// </summary>
	public void SetLabyrinthReward( bool bSuccess, bool bDungeon, JDropInfo jDrop = null, int nLabyrinthPoint = 0, List<JClass.JMoneyInfo> moneyInfoList = null)
	{
		transform.FindChild("Broad/GuildDun").gameObject.SetActive( bSuccess );

		if( _set( bSuccess ))
		{
			_set_unit();

			_set_drop( jDrop );
		}

		string btnMsg = "UI0018";
		
		var btnOk = AddButton( STR.Get( btnMsg ));

		if(moneyInfoList != null && moneyInfoList.Count > 0)
        {
			var tag = 0;
			// If several entries match MONEY_TYPE_LABYRINTH, the last one wins; with no match the
			// gold counter gets 0 and never starts.
			foreach(var it in moneyInfoList) 
				if(it.m_byRewardType == MONEY_TYPE_LABYRINTH) { tag = it.m_nGetValue; }
			_set_gold(tag, false); 
		}
		btnOk.onClick.AddListener( () => { OnClickBtnExit(); });

		SetForReward( bSuccess );

		StartTitle();

		if(bDungeon)
		{
			Info.UpdateGoogleAchieve( EGSAchieve.eLabyrinthPlay, 1, -1 );
		}
	}

	/// <summary>
	/// Goes back a scene and registers "open_Labyrinth" to run once the gate scene loads.
	/// </summary>
	private void OnClickBtnExit()
	{
		PageMgr.obj.ExcuteCommand( "back_scene" );
		CommandMgr.sharedMgr().AddSceneLoadCallBack( PageMgr.GateScene, "open_Labyrinth", 0.0f );
	}

	/// <summary>
	/// Title and back button only; arena-style, so the title starts after 0.2 seconds of the page's
	/// timing.
	/// </summary>
	public void SetLenusReward( bool bSuccess )
	{
		_set( bSuccess );

		both_showing = true;

		Button btnOk = AddButton( STR.Get( "UI0770" ));

		btnOk.onClick.AddListener(() =>
		{
			obj.ExcuteCommand( "back_scene" );
		});

		SetForReward( bSuccess );
		StartTitle(0.2f);
	}

	/// <summary>
	/// Shows both players' units with exp bars and league text, then slides them in through
	/// ShowArena. Passing isArena to _set keeps the failed panel hidden on a loss. Each recognised
	/// money entry posts one system message.
	/// </summary>
	public void SetLenusRewardEx( bool bSuccess, // 성공 여부.
		JUnitInfo self, // 최초 유닛.
		int add_score, // 유닛마다 획득한 점수.
		float bonus_score, // 유닛마다 보너스 점수.
		string nick, // 아군 닉네임.
		JUnitInfo enemy, // 최초 유닛.
		int enemy_add_score, // 유닛마다 획득한 점수.
		float enemyBonus_score, // 유닛마다 보너스 점수.
		string enemyNick, // 적군 닉네임.
		int enemy_level,
		List<JMoneyInfo> jMoneyInfos )
	{
		_set( bSuccess, true, true );

		var list_exp = new List<System.Collections.Generic.KeyValuePair<JUnitInfo, int>>();
		list_exp.Add( new System.Collections.Generic.KeyValuePair<JUnitInfo, int>( self, add_score ));
		list_exp.Add( new System.Collections.Generic.KeyValuePair<JUnitInfo, int>( enemy, enemy_add_score ));

		// Slots start off-screen at x = ±650; ShowArena later tweens them to ±144.
		Transform trPart = trArenaSlot[0].parent;
		trPart.gameObject.SetActive( true );

		for(int i = 0; i < trArenaSlot.Count(); i++)
		{
			int dir = (i == 0) ? -1 : 1;
			trArenaSlot[i].anchoredPosition = new Vector2(dir * 650, 18);
		}

		int slotIdx = 0;
		// slotIdx advances only for non-null units, and the league and level branch follows
		// slotIdx rather than which pair is being drawn.
		foreach(var e in list_exp)
		{
			if(e.Key == null)
				continue;

			trArenaSlot[slotIdx].gameObject.SetActive( true );

			JUnitInfo info = e.Key;

			var slot = trArenaSlot[slotIdx].GetComponent<DynamicSlot>();
			slot.SetUnitID( (short)info.m_sUnitID, 0, 0 );

			float rate = Info.GetUnitExpRatio((int)info.m_nUnitExp);
			RectTransform trExpBar = trArenaSlot[slotIdx].FindChild("ExpbarBg/ExpBar").GetComponent<RectTransform>();
			Text txt = trArenaSlot[slotIdx].FindChild("Count").GetComponent<Text>();

			var width = trExpBar.parent.AsRect().rect.width * rate;
			trExpBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

			FastBuf.RewardLenus_config config = null;
			if(slotIdx == 0)
			{
				config = ConfigMgrHelper.GetLenusLeague(Info.lenusMyRankInfo.m_byLeague, 0);
				slot.SetUnitLv( (short)Info.accountLv );
			}
			else
			{
				config = ConfigMgrHelper.GetLenusLeague(Info.lenusMachingInfo.m_byLeague, 0);
				slot.SetUnitLv( (short)enemy_level );
			}

			// This return leaves the whole method, so no button, title, arena animation or message
			// follows when a league config is missing.
			if(config == null)
				return;

			// For example, +15 shows "(+15)" in green and -8 shows "(-8)" in red; zero takes the
			// red branch and shows "(0)".
			if(e.Value > 0)
				txt.text = STR.Get( config.LeagueName ) + @"<color=#00ff00>(+" + e.Value + ")</color>";
			else
				txt.text = STR.Get( config.LeagueName ) + @"<color=#ff0000>(" + (e.Value) + ")</color>";

			slot.SetBtnEnable( false );

			// Only the opponent's slot gets the match-info tooltip.
			if(slotIdx == 1)
				TooltipCreator.Add(Info.lenusMachingInfo, slot.transform);

			slotIdx++;
		}

		Button btnOk = AddButton( STR.Get( "UI0770" ));

		btnOk.onClick.AddListener(() =>
		{
			obj.ExcuteCommand( "back_scene" );
			CommandMgr.sharedMgr().AddSceneLoadCallBack( PageMgr.GateScene, "PopupLenus", 0.0f );
		});

		SetForReward( bSuccess );
		StartTitle( 0.2f );
		StartCoroutine( ShowArena( bSuccess ));

		// Removes a message box if one is currently open.
		if(PageMsgBox.obj)
			PageMgr.RemoveTop( PageMsgBox.obj );

		if(jMoneyInfos != null)
        {
			foreach(var it in jMoneyInfos)
			{
				switch(it.m_byRewardType)
				{
				case MONEY_TYPE_LENUS_SCORE: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24250")), string.Empty, string.Empty, string.Empty); 
					break;
				case MONEY_TYPE_LENUS_SCORE_BONUS: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24251")), string.Empty, string.Empty, string.Empty); 
					break;
				case MONEY_TYPE_ARENA_SCORE_BONUS: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24252")), string.Empty, string.Empty, string.Empty); 
					break;
				}
			}
        }
	}

	/// <summary>
	/// 아레나 보상.
	/// </summary>
	/// <param name="bSuccess"></param>
	/// <param name="bNextArena"></param>
	/// <param name="winCount"></param>
	/// <param name="loseCount"></param>
	/// <param name="self_sUnitID"></param>
	/// <param name="eney_sUnitID"></param>
	public void SetArenaReward( bool bSuccess, bool bNextArena, int winCount, int loseCount,
		short self_sUnitID, short eney_sUnitID, 
		string selfNick, string enemyNick, List<JMoneyInfo> jMoneyInfos) 
	{
		_set( bSuccess, true, true );


		var list_exp = new List<System.Collections.Generic.KeyValuePair<short, int>>();
		list_exp.Add( new System.Collections.Generic.KeyValuePair<short, int>( self_sUnitID, winCount ));
		list_exp.Add( new System.Collections.Generic.KeyValuePair<short, int>( eney_sUnitID, (int)eney_sUnitID )); // 적은 어차피 count는 필요 없으니까-

		Transform trPart = trArenaSlot[0].parent;
		trPart.gameObject.SetActive( true );

		for(int i = 0; i < trArenaSlot.Count(); i++)
		{
			int dir = (i == 0) ? -1 : 1;
			trArenaSlot[i].anchoredPosition = new Vector2( dir * 650, 18 );
		}

		int slotIdx = 0;
		foreach(var e in list_exp)
		{
			if(e.Key < 0)
				continue;

			trArenaSlot[slotIdx].gameObject.SetActive( true );

			short info = e.Key;

			var slot = trArenaSlot[slotIdx].GetComponent<DynamicSlot>();
			slot.SetUnitID( info, 0, 0 );

			RectTransform trExpBar = trArenaSlot[slotIdx].FindChild("ExpbarBg").GetComponent<RectTransform>();
			trExpBar.gameObject.SetActive( false );
			Text txt = trArenaSlot[slotIdx].FindChild("Count").GetComponent<Text>();
			txt.gameObject.SetActive( false );
			slot.SetBtnEnable( false );

			if(slotIdx == 1)
				TooltipCreator.Add(Info.jArenaEnemyInfo, slot.transform);

			slotIdx++;
		}

		Button btnOk = AddButton( STR.Get( "UI0770" ));

		if( bNextArena )
		{
			Info.byCurArenaRound ++;

			btnOk.onClick.AddListener(() =>
			{
				PageMgr.obj.ExcuteCommand(">BattleTeam");
			});

			Any.CHILD<Text>( btnOk, "Text" ).text = STR.Get( "UI0227" );
			autoNext = true;
			RemainTime.Set( RemainTime.EType.eNextArenaBattle, 6 );
		}
		else			
		{
			btnOk.onClick.AddListener(() =>
			{
				PageMgr.obj.ExcuteCommand("back_scene");
			});
		}

		SetForReward( bSuccess );
		StartTitle( 0f );
		StartCoroutine( ShowArena( bSuccess ));
		Info.UpdateGoogleAchieve( EGSAchieve.eArenaPlay, 1, -1 ); // 구글플레이 스테이지 업적.

		if( jMoneyInfos != null) 
        { 
			foreach(var it in jMoneyInfos) 
			{ 
				switch(it.m_byRewardType)
				{
				case MONEY_TYPE_LENUS_SCORE: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24250")), string.Empty, string.Empty, string.Empty); 
					break;
				case MONEY_TYPE_LENUS_SCORE_BONUS: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24251")), string.Empty, string.Empty, string.Empty); 
					break;
				case MONEY_TYPE_ARENA_SCORE_BONUS: 
					PageMgr.AddSystemMessage(STR.Get("UI24253", it.m_nGetValue.ToString(), STR.Get("UI24252")), string.Empty, string.Empty, string.Empty); 
					break;
				}
			}
        }
	}


	/// <summary>
	/// Timed sequence: after 0.1 s the VS mark shrinks from 3x to 1x over 0.1 s. After a further
	/// 0.3 s both slots slide to x = ±144. After 0.5 s more, WIN or LOSE pops in the same way. Each
	/// call adds new tween components.
	/// </summary>
	IEnumerator ShowArena( bool isSuccess )
	{
		yield return new WaitForSeconds( 0.1f );

		var trArena = trArenaSlot[0].parent;
		var trVS = trArena.FindChild("VS");
		trVS.gameObject.SetActive( true );
		trVS.localScale = new Vector3( 3, 3, 1 );
		var twScale = trVS.gameObject.AddComponent<TweenUIScale>();
		twScale.scaleFrom = new Vector2( 3, 3 );
		twScale.scaleTo = Vector2.one;
		twScale.duration = 0.1f;
		twScale.algType = TweenUI.Alg.Faster;
		twScale.BeginTween();

		yield return new WaitForSeconds( 0.3f );

		for(int i = 0; i < trArenaSlot.Count(); i++)
		{
			int dir = (i == 0) ? -1 : 1;
			var twPos = trArenaSlot[i].gameObject.AddComponent<TweenUIPosition>();
			twPos.Add( new TweenPoint( dir * 144, 18, 0.4f ));
			twPos.algType = TweenUI.Alg.Faster;
			twPos.duration = 0.5f;
			twPos.startdelay = 0;
			twPos.BeginTween();
		}

		yield return new WaitForSeconds( 0.5f );

		var trResult = isSuccess ? trArena.FindChild("WIN") : trArena.FindChild("LOSE");
		trResult.gameObject.SetActive( true );
		trResult.localScale = new Vector3( 4, 4, 1 );
		var twScale1 = trResult.gameObject.AddComponent<TweenUIScale>();
		twScale1.scaleFrom = new Vector2( 3, 3 );
		twScale1.scaleTo = Vector2.one;
		twScale1.duration = 0.1f;
		twScale1.algType = TweenUI.Alg.Faster;
		twScale1.BeginTween();

		yield return null;
	}

	/// <summary>
	/// On success, gold is shown as an absolute amount if positive; otherwise a consumable item,
	/// when present, takes slot 0. Cubic then goes to the next index. jConsume must be non-null
	/// whenever nGold is not positive.
	/// </summary>
	public void SetMineRobReward( bool bSuccess, int nGold, int nCubic, JConsumeItemInfo jConsume )
	{
		transform.FindChild("Broad/GuildDun").gameObject.SetActive( bSuccess );

		if( _set( bSuccess ))
		{
			// Becomes 1 only when the consumable occupies slot 0, pushing the cubic slot to index
			// 1.
			int index = 0; // 보상 슬롯 위치.
			if(nGold > 0)
				_set_gold( nGold, false );
			else
			{
				if(jConsume.m_sConsumeItemID != 0)
				{
					index = 1;
					_set_consumeitem(jConsume);
				}
			}

			_set_unit_hp();

			if(nCubic > 0)
				_set_cubic( nCubic, false, index );
		}

		var btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			PageMgr.LoadScene(PageMgr.GateScene, "open_dwarven_mine");
		});

		SetForReward( bSuccess );
		StartTitle();
	}
	/// <summary>
	/// 대전장(pvp) 보상
	/// </summary>
	/// <param name="bSuccess"></param>
	public void SetPKResult( bool bSuccess )
	{
		_set(bSuccess);

		both_showing = true;

		Button btnOk = AddButton(STR.Get("UI0770"));

		btnOk.onClick.AddListener(() =>
		{
			obj.ExcuteCommand("back_scene");
		});

		SetForReward(bSuccess);
		StartTitle(0.2f);
	}
	/// <summary>
	/// 각 페이지별 SetReward에는 있으나 해당 페이지에는 해당 유저데이터가 없어서 보상내역에 표시하지 못하는 부분이 존재 .. 해당부분 표현하고자 함수추가 
	/// </summary>
	/// <param name="bSuccess"></param>
	/// <param name="jDrop"></param>
	/// <param name="baseDrop"></param>
	public void SetBattleDunReward( bool bSuccess, JDropInfo jDrop, JDropInfo baseDrop )
	{
		_set( bSuccess );

		_set_drop( jDrop );

		if(baseDrop != null)
			_set_drop( baseDrop );

		Button btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener( () =>
		{
			PageMgr.obj.ExcuteCommand( "back_scene" );
		});

		if( bSuccess )
		{
			SetupStar( 3 , true);
			if( passLevUp )
			{
				PageMsgBox popup = PageMgr.AddMsgBox();
				popup.SetTitle( "UI21241" );
				popup.SetText( "UI21242" );
				popup.SetBtnYes( "UI0003", "pass_lev_up" );
				popup.SetBtnNo( "UI0118", string.Empty );
				passLevUp = false;
			}
		}

		SetForReward( bSuccess );
		StartTitle();
	}

	/// <summary>
	/// Shows surviving heroes' HP on success; the OK button restarts the world either way.
	/// </summary>
	public void SetGuildDunReward( bool bSuccess )
	{
		transform.FindChild("Broad/GuildDun").gameObject.SetActive( bSuccess );

		if( _set( bSuccess ))
		{
			_set_unit_hp();
		}

		var btnOk = AddButton( STR.Get( "UI0770" ));
		btnOk.onClick.AddListener(() =>
		{
			World.single.Restart();
		});

		SetForReward( bSuccess );
		StartTitle();
	}

	/// <summary>
	/// Every end state other than Success counts as a loss; RoomMasterLeave additionally shows a
	/// fail reason.
	/// </summary>
	public void SetTeamRaidReward( GroupWarBattelEndState stateSuccess )
	{
		bool bSuccess = stateSuccess == GroupWarBattelEndState.Success;

		_set(bSuccess);

		var btnOk = AddButton(STR.Get("UI0770"));
		btnOk.onClick.AddListener(() =>
		{
			SetTeamRaidBackQueue(bSuccess);
		});

		SetForReward(bSuccess);

		if(stateSuccess == GroupWarBattelEndState.RoomMasterLeave)
			SetFailReason(STR.Get("UI21959"));

		StartTitle();
	}

	/// <summary>
	/// After 0.5 seconds, resets the gate and loads the gate scene with "open_team_raid".
	/// </summary>
	protected void SetTeamRaidBackQueue(bool bSuccess)
	{
		CoroutineMgr.single.PerformAfterSeconds(0.5f, () => 
		{
			XSingleton<JDRAppliaction>.S.ChangeGate(null);
			PageMgr.LoadScene(PageMgr.GateScene, "open_team_raid");
		});
	}

	/// <summary>
	/// Goes back a scene and queues "req_publichouse_entrance" for when the gate scene loads.
	/// </summary>
	protected void SetPublicHouseCombatBackQueuee(bool bSuccess)
	{
		PageMgr.obj.ExcuteCommand( "back_scene" );
		CommandMgr.sharedMgr().AddSceneLoadCallBack( PageMgr.GateScene, "req_publichouse_entrance", 0.0f );
	}

	/// <summary>
	/// Sets the Victory or Lose title, shows the failed panel only for non-arena losses, and on a
	/// win records the clear time. It returns bSuccess so callers can gate reward filling on it.
	/// </summary>
	private bool _set(bool bSuccess, bool bShowTime = true, bool isArena = false)
	{
		transform.FindChild("Broad/FailedInfo").gameObject.SetActive( !bSuccess && !isArena );
		if(bSuccess)
		{
			Setup("Victory");
			if(bShowTime)
			{
                // 실패내역 표시 페이지가 아닌경우, 전투 준비 후의 경과시간을 가지고 표시한다.
                if ( null != JDRPagePlay.obj)
                {
                    // When the play page exists, the WorldView real-time length is used; otherwise
                    // the world's elapsed time truncated to whole seconds.
                    SetupTime(XSingleton<WorldView>.Singleton.RealTimeLength);
                }
                else
                {
                    SetupTime((int)World.single.GetElapsed());
                }
			}
		}
		else
			Setup("Lose");

		return bSuccess;
	}

	/// <summary>
	/// Sizes the account exp bar from total exp and writes the count text. A zero amount-for-level
	/// shows a fixed string instead. When AccountAddExp is positive the numerator becomes
	/// AccountAddExp + nAmountForLevel - 1; for example, 5 and 100 gives "104 / 100".
	/// </summary>
	private void _set_account_exp( JAccountExpGogiInfo expInfo, int nGetAccountExp )
	{
		if(expInfo == null)
			return;

		int nLevel;
		int nAmountForLevel;
		float rate = Info.GetAccountExpRatio( expInfo.m_nAccountExp, out nLevel, out nAmountForLevel );

		RectTransform trExpBar = transform.FindChild("Broad/Lineup/ExpbarBg/ExpBar").GetComponent<RectTransform>();
		Text txt = transform.FindChild("Broad/Lineup/ExpbarBg/Count").GetComponent<Text>();

		float width = trExpBar.parent.AsRect().rect.width * rate;
		trExpBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

		if(nAmountForLevel == 0)
			txt.text = STR.Get( "UI0136" );
		else
		{
			if(expInfo.AccountAddExp > 0)
			{
				nLevel = expInfo.AccountAddExp + nAmountForLevel - 1;
			}

			txt.text = nLevel.ToString() + " / " + nAmountForLevel.ToString();
		}
	}

	private void _set_consumeitem(JConsumeItemInfo info )
	{
		var slot = AddRewardItem();
		slot.SetConsumeItemID( info.m_sConsumeItemID, info.m_nConsumeItemCnt, -1 , DynamicSlot.ESlotType.ConsumeItemInven);
	}

	/// <summary>
	/// With bComp true, nCubic is treated as a new total and the account's current cubic is
	/// subtracted. The slot is built from a JRewardInfo with ID -1 and type MONEY_TYPE_CUBIC.
	/// </summary>
	private void _set_cubic( int nCubic, bool bComp=true, int index = 0 )
	{
		int amount = nCubic;
		if( bComp )
		{
			amount = nCubic - Info.jAccountInfo.m_nCubic;
		}

		JRewardInfo info = new JRewardInfo();
		info.m_sRewardID = -1;
		info.m_byRewardType = MONEY_TYPE_CUBIC;
		info.m_nRewardValue = amount;

		var slot = AddRewardItem( index );
		slot.SetRewardInfo( info, false );
	}

	private void _set_detail_guildwar( string guildNameRed, string guildNameBlue, List<JContributeExtend> listRed, List<JContributeExtend> listBlue )
	{
		PageGuildWarDetailResult page = (PageGuildWarDetailResult)PageMgr.Add( "PopupGuildWarDetailResult" );
		page.SetGuildName( guildNameRed, guildNameBlue );
		page.SetInfo( listRed, listBlue );
	}
	
	/// <summary>
	/// Fills the row in order: units first, then common items of types 2 to 5 in list order, then
	/// gemstones (type 8) merged by ConfigId. Types 2 and 4 show as pieces, and any other type is
	/// skipped. drop must not be null.
	/// </summary>
	private void _set_drop( JDropInfo drop )
	{
		DynamicSlot slot;
		int index = 0;
		foreach(JUnitInfo info in drop.UnitInfos)
		{
			slot = _MakeDynamicSlot( index );
			slot.SetUnitID( (short)info.m_sUnitID, 1, (byte)info.m_byUpgStep );
			index ++;
		}

		foreach(BagItemDetail it in drop.Commons)
		{
			if(2 == it.Type)
			{
				slot = _MakeDynamicSlot( index );
				slot.showPiece = true;
				slot.SetUnitID( (short)it.ConfigId, it.ChangeNum, 0 );
				index ++;
			}
			else if(3 == it.Type)
			{
				slot = _MakeDynamicSlot( index );
				slot.SetItemID( (short)it.ConfigId, it.ChangeNum );
				slot.AddNeedItemAlarmIcon( (short)it.ConfigId, 30f );
				index ++;
			}
			else if(4 == it.Type)
			{
				slot = _MakeDynamicSlot( index );
				slot.showPiece = true;
				slot.SetItemID( (short)it.ConfigId, it.ChangeNum );
				slot.AddNeedItemAlarmIcon( (short)it.ConfigId, 30f );
				index ++;
			}
			else if(5 == it.Type)
			{
				slot = _MakeDynamicSlot( index );
				slot.SetConsumeItemID( (short)it.ConfigId, it.ChangeNum, -1 , DynamicSlot.ESlotType.ConsumeItemInven);
				index ++;
			}
		}

		List<BagItemDetail> listGemStone = new List<BagItemDetail>();
		List<int> listGemNum = new List<int>();
		foreach(BagItemDetail reward in drop.Commons)
		{
			if(reward.Type == 8)
			{
				bool same = false;

				// Gemstones with the same ConfigId are merged into one slot, and their ChangeNum
				// amounts are summed in listGemNum.
				for(int i = 0; i < listGemStone.Count; i++)
				{
					BagItemDetail prev = listGemStone[i];

					if(prev.ConfigId == reward.ConfigId)
					{
						listGemNum[i] += (int)reward.ChangeNum;
						same = true;
						break;
					}
				}

				if(!same)
				{
					listGemStone.Add( reward );
					listGemNum.Add( (int)reward.ChangeNum );
				}
			}
		}

		foreach(BagItemDetail reward in listGemStone)
		{
			slot = _MakeDynamicSlot( index );
			// IndexOf finds the stored entry itself, so the summed count lines up; gems A×2, B×1
			// and A×3 become slots A×5 and B×1.
			slot.SetNewCommonID( JDict.ERandomBoxRewardType.eGemstone, (short)reward.ConfigId, listGemNum[listGemStone.IndexOf( reward )] );
			slot.AddNeedItemAlarmIcon( (short)reward.ConfigId, 40f );
			index ++;
		}
	}

	/// <summary>
	/// With bComp, nGold is a new total: 1500 against 1200 held shows 300. The Cash panel is always
	/// activated, but the counter runs only if the amount is non-zero.
	/// </summary>
	private void _set_gold(int nGold, bool bComp = true )
	{
		int amount = nGold;
		if(bComp)
		{
			amount = nGold - Info.jAccountInfo.m_nGold;
		}

		transform.FindChild("Broad/Cash").gameObject.SetActive( true );
		gold = amount;
	}

	/// <summary>
	/// Relabels the Cash text and icon for the money type, then lets the gold counter count up to
	/// the money value.
	/// </summary>
	private void _set_drop_money(JMoneyInfo info)
	{
		int nMoney = info.m_nGetValue;

		Text txt = transform.FindChild("Broad/Cash").GetComponent<Text>();
		txt.text = STR.Get( "UI0373" ) + MoneyInfo.GetTypeName( (EMoneyType)info.m_byRewardType, -1 );
		ContainerSys.TexContainer.single.SetSprite( MoneyInfo.GetIconName( (EMoneyType)info.m_byRewardType, -1 ), txt.transform.FindChild("Icon").GetComponent<Image>() );
		txt.gameObject.SetActive(true);
		gold = nMoney;
	}

	private void _set_item( JItemInfo info )
	{
		var slot = AddRewardItem();
		slot.SetItemID( info.m_sItemID, info.m_nItemCnt );
		slot.AddNeedItemAlarmIcon( info.m_sItemID, 30f );
	}

	private void _set_item_piece( JItemPieceInfo info )
	{
		var slot = AddRewardItem();
		slot.showPiece = true;
		slot.SetItemID( info.m_sItemPieceID, info.m_nItemPieceCnt );
		slot.AddNeedItemAlarmIcon( info.m_sItemPieceID, 30f );
	}
	/// <summary>
	/// Queues a material entry rather than making a slot. Type 0 subtracts the current labyrinth
	/// points, type 1 keeps the amount, and any other type queues 0.
	/// </summary>
	private void _set_material( int type, int amount)
	{
		int sum = 0;
		if(type == 0)
		{
			sum = amount - Info.jAccountInfo.m_nLabyrinthPoint;
		}
		else if(type == 1)
		{
			sum = amount;
		}

		AddRewardMaterial( type, sum);
	}

	private void _set_money(EMoneyType eType, int amount)
	{
		var slot = AddRewardItem();
		slot.SetETC( eType, amount );
	}

	private void _set_unit( JUnitInfo info )
	{
		var slot = AddRewardItem();
		slot.SetUnitID( (short)info.m_sUnitID, 1, (byte)info.m_byUpgStep );
	}

	/// <summary>
	/// Keys are unit UIDs and values are new total exp. Units missing from the account or the
	/// config are skipped. At most three displayed units fit trSlot, while the layout branch uses
	/// the full dictionary count.
	/// </summary>
	private void _set_unit_exp(Dictionary<long, int> unitExp)
	{
		int nTotalUnitCount = unitExp.Count;

		int nIndex = 0;

		int pivot = 175;

		foreach(var u in unitExp)
		{
			if(!Info.jAccountInfo.m_dictUnit.ContainsKey(u.Key))
				continue;

			short unitID = (short)Info.jAccountInfo.m_dictUnit[u.Key].m_sUnitID;

			Unit_config unitConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(unitID);
			if(unitConfig == null)
				continue;

			trSlot[nIndex].gameObject.SetActive(true);

			
			JUnitInfo info = Info.GetUnitInfoByID(unitID);

			int exp = (int)Info.jAccountInfo.m_dictUnit[u.Key].m_nUnitExp;

			// New total minus old total; zero shows a fixed string in parentheses instead of "+N".
			int gainExp = u.Value - exp;

			var slot = trSlot[nIndex].GetComponent<DynamicSlot>();
			slot.SetUnitInfo(info, false);
			slot.SetUnitLv(u.Value);

			float rate = Info.GetUnitExpRatio(exp);

			// Stores the fraction to add. For 0.3 before and 0.7 after, 0.4 is added. For 0.8
			// before and 0.5 after, 0.5 is kept, and UpdateExpBar grows from 0.8 and wraps to 0.3.
			expbarLength[nIndex] = Info.GetUnitExpRatio( u.Value );
			if(expbarLength[nIndex] > rate)
				expbarLength[nIndex] = expbarLength[nIndex] - rate;

			RectTransform trExpBar = trSlot[nIndex].FindChild("ExpbarBg/ExpBar").GetComponent<RectTransform>();
			Text txt = trSlot[nIndex].FindChild("Count").GetComponent<Text>();

			float width = trExpBar.parent.AsRect().rect.width * rate;
			trExpBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

			expbarPrevLength[nIndex] = width;

			if(gainExp == 0)
				txt.text = "(" + STR.Get("UI21250") + ")";
			else
				txt.text = "+" + gainExp;

			// A level gain lights UpIcon, which ShowStarAndLineup later uses to play the reward
			// effect.
			int beforeLv = ConfigMgrHelper.GetUnitLv( exp );
			int afterLv = ConfigMgrHelper.GetUnitLv( u.Value );
			int diff = afterLv - beforeLv;
			if(diff > 0)
			{
				trSlot[nIndex].FindChild("UpIcon").gameObject.SetActive(true);
            }

            slot.SetBtnEnable( false );
			TooltipCreator.Add(slot, false);

			float x = 0f;
			// pivot/2 is integer division, so two units sit at -87 and 88 and three at -175, 0 and
			// 175; any other count stacks at 0.
			if(nTotalUnitCount == 2)
				x = -pivot / 2 + pivot * nIndex;
			else if(nTotalUnitCount == 3)
				x = -pivot + pivot * nIndex;
			trSlot[nIndex].transform.localPosition = new Vector3(x, 30, 0);
			nIndex++;
		}
	}

	/// <summary>
	/// Lists heroes that have an entry in dictUnitHPRatio, each drawing its current HP rate, and
	/// slides the board in from x 1136. Slots and x offsets use the hero's array index, while the
	/// layout branch counts every non-null hero.
	/// </summary>
	private void _set_unit_hp()
    {
        if( null == World.single.heroes )
        {
			return;
        }

		int total = 0;
		for(int i = 0; i < World.single.heroes.Length; i++)
		{
			UnitBattle u = World.single.heroes[i];
			if(u != null)
				total++;
		}
		Transform trUnitBroad = transform.FindChild("Broad/GuildDun");

		trUnitBroad.AsRect().anchoredPosition = new Vector2(1136, 0);

		int pivot = 175;
		for(int i = 0; i < World.single.heroes.Length; i++)
		{
			UnitBattle unit = World.single.heroes[i];
			if(unit == null)
				continue;

			float ratio;
			if(!Info.dictUnitHPRatio.TryGetValue(unit.unitInfo.m_nUnitUID, out ratio))
				continue;

			trGuildDunSlot[i].gameObject.SetActive(true);

			JUnitInfo info = Info.GetUnitInfoByID((short)unit.unitInfo.m_sUnitID);

			var slot = trGuildDunSlot[i].GetComponent<DynamicSlot>();
			slot.SetUnitInfo(info, false);

			float rate = unit.GetCurHPRate();

			RectTransform trExpBar = trGuildDunSlot[i].FindChild("ExpbarBg/ExpBar").GetComponent<RectTransform>();
			Text txt = trGuildDunSlot[i].FindChild("Count").GetComponent<Text>();

			float width = trExpBar.parent.AsRect().rect.width * rate;
			trExpBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
						
			// Rates of 30% and above show green; "N0" rounds the percentage, so 0.456 shows 46%.
			if(rate >= 0.3F)
				txt.text = STR.Get("UI21614") + @"<color=#00ff00>" + string.Format("{0:N0}", (rate * 100)) + @"%</color>";
			else
				txt.text = STR.Get("UI21614") + @"<color=#ff0000>" + string.Format("{0:N0}", (rate * 100)) + @"%</color>";

			float x = 0;

			if(total == 2)
				x = -pivot / 2 + pivot * i;
			else if(total == 3)
				x = -pivot + pivot * i;
			trGuildDunSlot[i].transform.localPosition = new Vector3(x, 30, 0);
		}

		StartCoroutine(ShowLineup(trUnitBroad));
    }

	/// <summary>
	/// Same lineup as _set_unit_hp, but the bar and count are hidden, leaving only the unit
	/// portraits.
	/// </summary>
	private void _set_unit()
	{
		if(World.single.heroes == null)
			return;

		int total = 0;
		for(int i = 0; i < World.single.heroes.Length; i++)
		{
			UnitBattle u = World.single.heroes[i];
			if(u != null)
				total++;
		}
		Transform trUnitBroad = transform.FindChild("Broad/GuildDun");

		trUnitBroad.AsRect().anchoredPosition = new Vector2(1136, 0);			

		int pivot = 175;
		for(int i = 0; i < World.single.heroes.Length; i++)
		{
			UnitBattle unit = World.single.heroes[i];
			if(unit == null)
				continue;

			float ratio;
			if(!Info.dictUnitHPRatio.TryGetValue(unit.unitInfo.m_nUnitUID, out ratio))
				continue;

			trGuildDunSlot[i].gameObject.SetActive(true);


			JUnitInfo info = Info.GetUnitInfoByID((short)unit.unitInfo.m_sUnitID);

			var slot = trGuildDunSlot[i].GetComponent<DynamicSlot>();
			slot.SetUnitInfo(info, false);
			trGuildDunSlot[i].FindChild("ExpbarBg").gameObject.SetActive(false);
			trGuildDunSlot[i].FindChild("Count").gameObject.SetActive(false);

			float x = 0;

			if(total == 2)
				x = -pivot / 2 + pivot * i;
			else if(total == 3)
				x = -pivot + pivot * i;
			trGuildDunSlot[i].transform.localPosition = new Vector3(x, 30, 0);
		}

		StartCoroutine(ShowLineup(trUnitBroad));
	}

	private void _set_unit_piece( JUnitPieceInfo info )
	{
		var slot = AddRewardItem();
		slot.showPiece = true;
		slot.SetUnitID( info.m_sUnitPieceID, info.m_nUnitPieceCnt, 0 );
	}

	/// <summary>
	/// Holds the music while the main FieldCamera is in Finalize mode; with no main camera or
	/// FieldCamera it plays at once.
	/// </summary>
	IEnumerator _WaitAndPlayMusic( string music )
	{
		FieldCamera fc = null;
		if(Camera.main)
			fc = Camera.main.GetComponent<FieldCamera>();
		while(fc)
		{
			if(fc.mode != FieldCamera.Mode.Finalize)
				break;
			yield return null;
		}
		MusicContainer.single.Play( music );
	}

	/// <summary>
	/// Stops the main hero from moving and queues win or lose music, except in the tutorial.
	/// </summary>
	private void SetForReward( bool win )
	{
		if(World.mainHero != null)
			World.mainHero.mustMoving = false;

		if(World.single != null && !World.single.isTutorial)
			StartCoroutine( _WaitAndPlayMusic( win ? "win" : "lose" ));
	}

	/// <summary>
	/// Removes every instance of this page from the page stack and destroys it.
	/// </summary>
	void _find_start_page_destroy()
	{
		var pages = GameObject.FindObjectsOfType<PageBattleTitleNew>();
		for(int i = 0; i < pages.Length; i++)
		{
			PageMgr.RemoveTop( pages[i] );
			Destroy( pages[i].transform.gameObject );
		}
	}

	/// <summary>
	/// Arms the time counter only when a clear time was recorded and the text exists; the text is
	/// hidden until the count starts.
	/// </summary>
	void _init_time()
	{
		if(this.sec == 0)
			return;
		if(txtTime == null)
		{
			Debug.LogWarning( "PageBattleTitle has no TimeUI" );
			return;
		}

		txtTime.gameObject.SetActive(false);
		txtTime.text = "0:00";
		timeToClearTime = Time.unscaledTime + CLEAR_SHOW_TIME;
	}

	/// <summary>
	/// Gold counterpart of _init_time, using txtGold and the gold target.
	/// </summary>
	void _init_gold()
	{
		if(gold == 0)
			return;
		if(txtGold == null)
		{
			Debug.LogWarning( "PageBattleTitle has no TimeUI" );
			return;
		}

		txtGold.gameObject.SetActive(false);
		txtGold.text = "0:00";
		timeToClearGold = Time.unscaledTime + CLEAR_SHOW_TIME;
	}

	/// <summary>
	/// Counts the shown time from 0 to sec over CLEAR_COUNT_TIME. For sec 95, halfway gives
	/// round(47.5) = 48, shown as "0:48"; the end shows "1:35".
	/// </summary>
	void _update_time()
	{
		if(timeToClearTime == 0.0f)
			return;
		float sr = Time.unscaledTime - timeToClearTime;
		if(sr < 0.0f)
			return;

		if(!txtTime.gameObject.activeSelf)
			txtTime.gameObject.SetActive(true);

		float t = Mathf.Clamp( sr / CLEAR_COUNT_TIME, 0, 1 );
		int sec = Mathf.RoundToInt( this.sec * t );
		if(t < 1.0f)
		{
			this.timeToSoundGap += Time.unscaledDeltaTime;
			if(timeToSoundGap > CLEAR_SOUND_GAP)
			{
				ContainerSys.SoundContainer.single.Play( "countfast", 1.2f, false );
				timeToSoundGap -= CLEAR_SOUND_GAP;
			}
		}
		int m = sec / 60;
		int s = sec % 60;
		string str = m.ToString() + ":" + s.ToString("00");
		if(txtTime.text != str)
			txtTime.text = str;
	}

	/// <summary>
	/// Counts gold from 0 to the target in the same way, shown as a plain number.
	/// </summary>
	void _update_gold()
	{
		if(timeToClearGold == 0.0f)
			return;
		float sr = Time.unscaledTime - timeToClearGold;
		if(sr < 0.0f)
			return;

		if(!txtGold.gameObject.activeSelf)
			txtGold.gameObject.SetActive(true);

		float t = Mathf.Clamp( sr / CLEAR_COUNT_TIME, 0, 1 );
		int gold = Mathf.RoundToInt( this.gold * t );
		if(t < 1.0f)
		{
			this.timeToSoundGap += Time.unscaledDeltaTime;
			if(timeToSoundGap > CLEAR_SOUND_GAP)
			{
				ContainerSys.SoundContainer.single.Play( "countfast", 1.2f, false );
				timeToSoundGap -= CLEAR_SOUND_GAP;
			}
		}

		string str = gold.ToString();
		if(txtGold.text != str)
			txtGold.text = str;
	}

	/// <summary>
	/// Queued entries feed only RewardElt.totalReward here; the win count goes into amount and the
	/// lose count into rate_s.
	/// </summary>
	public void AddRewardArena( int unitID, int winCount, float loseCount, string nick, bool both_left )
	{
		var id = new RewardID( RewardCategory.Arena, unitID, winCount, loseCount, nick, both_left );
		listRwdID.Add( id );
	}

	public void AddRewardCubic( int amount )
	{
		var id = new RewardID( RewardCategory.ChestCubic, amount );
		listRwdID.Add( id );
	}

	public void AddRewardGold( int amount )
	{
		var id = new RewardID( RewardCategory.ChestGold, amount );
		listRwdID.Add( id );
	}

	public void AddRewardGuildWar(int material_type, int amount, string desc, bool both_left )
	{
		var id = new RewardID( RewardCategory.GuildWar, material_type, amount, desc, both_left );
		listRwdID.Add( id );
	}

	public void AddRewardLenusScore(int unitID, int add_score, float bonus_score, string nick, bool both_left)
	{
		var id = new RewardID(RewardCategory.LenusScore, unitID, add_score, bonus_score, nick, both_left);
		listRwdID.Add(id);
	}

	/// <summary>
	/// Unlike the AddReward* queueing methods, this creates a visible slot immediately at row
	/// position index.
	/// </summary>
	public DynamicSlot AddRewardItem(int index=0)
	{
		var slot = _MakeDynamicSlot( index );
		return slot;
	}


	public void AddRewardMaterial( int material_type, int amount)
	{
		var id = new RewardID( RewardCategory.ChestMaterial, material_type, amount);
		listRwdID.Add( id );
	}

	/// <summary>
	/// Appends to the last UnitsExp entry holding at most two units, otherwise starts a new entry.
	/// So four calls give one entry with three units and a second with one.
	/// </summary>
	public void AddRewardUnitExp( FastBuf.Unit_config info, int exp, float rateS, float rateE)
	{
		RewardID reward = null;

		foreach(RewardID r in listRwdID)
		{
			if(r.cat != RewardCategory.UnitsExp)
				continue;
			if(r.listUnits.Count > 2)
				continue;
			reward = r;
		}

		if(reward == null)
		{
			var id = new RewardID(info, exp, rateS, rateE);
			listRwdID.Add(id);
		}
		else
		{
			reward.listUnits.Add( info );
			reward.listUnitRateS.Add( rateS );
			reward.listUnitRateE.Add( rateE );
			reward.listUnitExpAmount.Add( exp );
		}
	}

	/// <summary>
	/// Same grouping rule as AddRewardUnitExp, capping each UnitsHP entry at three units.
	/// </summary>
	public void AddRewardUnitHP(FastBuf.Unit_config info, float rateS, float rateE)
	{
		RewardID reward = null;

		foreach(RewardID r in listRwdID)
		{
			if(r.cat != RewardCategory.UnitsHP)
				continue;
			if(r.listUnits.Count > 2)
				continue;
			reward = r;
		}

		if(reward == null)
		{
			var id = new RewardID(info, rateS, rateE);
			listRwdID.Add(id);
		}
		else
		{
			reward.listUnits.Add(info);
			reward.listUnitRateS.Add(rateS);
			reward.listUnitRateE.Add(rateE);
		}
	}

	public void AddRewardUserExp( int exp, float rateS, float rateE)
	{
		var id = new RewardID( RewardCategory.UserExp, exp, rateS, rateE);
		listRwdID.Add( id );
	}

	

	/// <summary>
	/// "Start" and any title containing "Round" show the banner instead of the board, and such
	/// pages remove themselves in Update. "Round3" shows the round text followed by "3".
	/// Unrecognised titles leave the text empty.
	/// </summary>
	public void Setup(string str)
	{
		trBoard.gameObject.SetActive( str != "Start" && !str.Contains("Round") );
		trTitleBg.gameObject.SetActive( str == "Start" || str.Contains("Round") );

		string msg = string.Empty;
		if(str == "Start")
            msg = STR.Get("UI21392");
		else if(str == "Victory")
            msg = STR.Get("UI21393");
		else if(str == "Lose")
            msg = STR.Get("UI21394");
		else if(str.Contains( "Round" ))
            msg = STR.Get("UI21395") + str.Substring( 5 );

		word = str;
		txtTitle.text = msg;
		txtTitleFront.text = msg;
		lose = str == "Lose";
	}

	/// <summary>
	/// An empty or null reason hides the text instead of showing it blank.
	/// </summary>
	public void SetFailReason(string reason)
	{
		if(string.IsNullOrEmpty(reason))
		{
			m_txtFailedReason.gameObject.SetActive(false);
			return;
		}
		m_txtFailedReason.gameObject.SetActive(true);
		m_txtFailedReason.text = reason;
	}

	public void SetupTime(int secClearTime)
	{
		sec = secClearTime;
	}

	/// <summary>
	/// gradeStar is shown only for a positive count; the star animation, lineup bounce and exp-bar
	/// start run regardless.
	/// </summary>
	public void SetupStar( int num_star , bool isAutoGetReward = false )
	{
		gradeStar.gameObject.SetActive(num_star > 0);

		if(isAutoGetReward)
			StartCoroutine( ShowAutoGetReward() );

		StartCoroutine( ShowStarAndLineup( num_star ) );
	}

	/// <summary>
	/// The effect is toggled off and on so that setting eff to "WinEff" takes effect on enable.
	/// </summary>
	GUIEffect AddStarEff(RectTransform trans)
	{
		GUIEffect eff = null;
		if(eff == null)
			eff = trans.gameObject.AddComponent<GUIEffect>();
		eff.enabled = false;
		eff.eff = "WinEff";
		eff.enabled = true;
		return eff;
	}

	public IEnumerator ShowAutoGetReward()
	{
		AutoGetReward();
		yield return null;
	}

	/// <summary>
	/// After one second, each star pops in 0.3 s apart; trStars needs num_star entries. The lineup
	/// then bounces, slots with UpIcon get a reward effect when this page is focused, and bFinished
	/// starts the exp-bar fill.
	/// </summary>
	public IEnumerator ShowStarAndLineup(int num_star)
	{
		yield return new WaitForSeconds(1);

		for(int i = 0; i < num_star; i++)
		{
			trStars[i].gameObject.SetActive(true);
			trStars[i].localScale = new Vector3(4, 4, 1);

			// A copy of the star is parented under it at 1x1 size to carry the win effect.
			var img1 = Instantiate(trStars[i].gameObject);
			var rtImg = img1.GetComponent<RectTransform>();
			rtImg.SetParent(trStars[i]);
			rtImg.anchoredPosition = Vector2.zero;
			rtImg.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1);
			rtImg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1);

			var twScale = trStars[i].gameObject.AddComponent<TweenUIScale>();
			twScale.scaleFrom = new Vector2(3, 3);
			twScale.scaleTo = Vector2.one;
			twScale.duration = 0.2f;
			twScale.algType = TweenUI.Alg.Faster;
			twScale.BeginTween();
			
			guiEffList.Add(AddStarEff(rtImg));

			yield return new WaitForSeconds(0.3f);
		}

		Transform trLineup = transform.FindChild("Broad/Lineup");
		var twMove = trLineup.gameObject.AddComponent<TweenUIPosition>();
		twMove.Add(new TweenPoint(-50, 0, 0.4f));       // Bounce left
		twMove.Add(new TweenPoint(0, 0, 0.1f));         // Go back to center
		twMove.algType = TweenUI.Alg.Faster;
        twMove.duration = 0.6f;
		twMove.startdelay = 0;
		twMove.BeginTween();

		yield return new WaitForSeconds(0.5f);

		for(int i = 0; i < 3; i++)
		{
			var objRwd = trSlot[i].FindChild("UpIcon").gameObject;
			if(objRwd.activeSelf && PageMgr.focused == this)
			{
				var slot = trSlot[i].GetComponent<DynamicSlot>();
				slot.AddEffect("RewardIcon", "Reward", false, 1f);
			}
		}

		bFinished = true;

		yield return null;
	}

    /// <summary>
    /// Disables any GUIEffect on the first three slots, stopping at the first slot or component
    /// that is missing.
    /// </summary>
    public void StopUnitLvUpAnimation()
    {
        for ( int i = 0; i < 3; ++i )
        {
            if ( i >= this.trSlot.Length )
                break;

            if ( null == this.trSlot[i] )
                break;

            var slot = this.trSlot[i].GetComponent<DynamicSlot>();
            if ( null == slot )
                break;

            GUIEffect eff = slot.GetComponent<GUIEffect>();
            if ( null != eff )
                eff.enabled = false;
        }
    }

	/// <summary>
	/// After one second, bounces the given board left to -50 and back to 0.
	/// </summary>
	public IEnumerator ShowLineup(Transform trLineup)
	{
		yield return new WaitForSeconds(1);

		var twMove = trLineup.gameObject.AddComponent<TweenUIPosition>();
		twMove.Add(new TweenPoint(-50, 0, 0.4f));       // Bounce left
		twMove.Add(new TweenPoint(0, 0, 0.1f));         // Go back to center
		twMove.algType = TweenUI.Alg.Faster;
		twMove.duration = 0.6f;
		twMove.startdelay = 0;
		twMove.BeginTween();

		yield return null;

	}

	/// <summary>
	/// Parks the lineup off-screen at x 1136, where the bounce tween later moves it, and toggles
	/// the cash, failed and star panels by result.
	/// </summary>
	public void SetPageState( bool bSuccess )
	{
		Transform trLineup = transform.FindChild("Broad/Lineup");
		trLineup.gameObject.SetActive( bSuccess );
		trLineup.AsRect().anchoredPosition = new Vector2(1136, 0);
		transform.FindChild("Broad/Cash").gameObject.SetActive( bSuccess );
		transform.FindChild("Broad/FailedInfo").gameObject.SetActive( !bSuccess );
		gradeStar.gameObject.SetActive( bSuccess );
	}

	/// <summary>
	/// Marks the world as showing the battle title, then starts _StartTitle, which unlocks Update.
	/// </summary>
	public void StartTitle( float delay = 0f )
	{
		if(World.single != null)
			World.single.show_battle_title = true;

		StartCoroutine( _StartTitle( 0f ));
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void OnEnable()
	{
		obj = this;
	}

	/// <summary>
	/// Waits using level time, then runs cmd if a page manager is still present.
	/// </summary>
	IEnumerator _DelayBack( float delay, string cmd )
	{
		float wait = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad < wait + delay)
			yield return null;

		if(PageMgr.obj)
			PageMgr.obj.ExcuteCommand( cmd );
	}

	/// <summary>
	/// Must run after sec, gold and listRwdID are set. It arms both counters, publishes the reward
	/// count, hides the play UI when any button will appear, and sets timeToStart.
	/// </summary>
	IEnumerator _StartTitle(float delay)
	{
		float wait = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad < wait + delay)
			yield return null;

		_init_time();
		_init_gold();

		RewardElt.totalReward = listRwdID.Count;

		if(enableBtn || enableBtnEx || enableBtnEx2)
		{
			if(PagePlay.obj)
				PagePlay.obj.HideUI();
		}

		timeToStart = Time.unscaledTime + delay;
	}

	void DelayBack( float delay, string cmd )
	{
		StartCoroutine( _DelayBack( delay, cmd ) );
    }

	/// <summary>
	/// Sets the auto-collect flag before the quest list request so the reply can act on it.
	/// </summary>
	void AutoGetReward()
	{
		TaskDataMgr.IsAutoGetMainLineReward = true;
		FenviDex.JNetClient.Obj.QuestList_REQ();
	}

	/// <summary>
	/// Drives the counters each frame, the automatic next-arena command, the banner removal or
	/// button reveal after REWARD_SHOW_TIME, and the exp-bar fill.
	/// </summary>
	void Update()
	{
		if(timeToStart == 0.0f)
			return;
		_update_time();
		_update_gold();
		
		var sr = Time.unscaledTime - timeToStart;

		if(autoNext && RemainTime.Check( RemainTime.EType.eNextArenaBattle ))
		{
			PageMgr.obj.ExcuteCommand(">BattleTeam");
			autoNext = false;
		}

		if(sr > REWARD_SHOW_TIME)
		{
			// Banner titles remove and destroy this page once the show time passes; result titles
			// call _SetButtonState every frame from then on.
			if(word == "Start" || word.Contains( "Round" ))
			{
				PageMgr.RemoveTop();
				Destroy( gameObject );
			}
			else
			{
				_SetButtonState();
			}
		}
		UpdateExpBar();
	}

	/// <summary>
	/// Fills active bars over one second: width = start width + bar width × fraction × progress,
	/// minus one bar width when it reaches full. A bar starting at 0.8 with 0.5 added ends at 0.3.
	/// </summary>
	void UpdateExpBar()
	{
		if(bFinished)
		{
			_timer += Time.unscaledDeltaTime;

			float ratio = Mathf.Min( 1, _timer / 1f );

			for(int i = 0; i < 3; i++)
			{
				if(trSlot[i].gameObject.activeSelf)
				{
					float length = expbarPrevLength[i] + (trExpBar[i].parent.AsRect().rect.width * expbarLength[i] * ratio);
					if(length >= trExpBar[i].parent.AsRect().rect.width)
						length -= trExpBar[i].parent.AsRect().rect.width;

					trExpBar[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, length);
				}
			}

			if(ratio >= 1f)
				bFinished = false;
		}        
	}

	/// <summary>
	/// Shows button 0 if it was flagged. On the first pass only, it may vibrate and open the
	/// dungeon reward talk box. Buttons 1 and 2 follow their flags each call.
	/// </summary>
	private void _SetButtonState()
	{
		if(enableBtn)
		{
			btnCommand[0].gameObject.SetActive(true);

			if(doFirst)
			{
				// Vibrates only in auto mode with the vibration option set to 1.
				if(World.single && World.single.IsAuto && Info.optionInfo.Get(JOptionInfo.EOptionType.Vibration) == 1)
					Handheld.Vibrate();

				// The talk box needs a non-lost result, a completed world flagged
				// appreciate_complete, and an adventure or elite dungeon.
				if(!lose && World.single != null && World.single.appreciate_complete
						&& (World.single.isAdvOrElite))
					PageMgr.CheckAutoStartTalkBox(EAutoStartType.eDungeonReward, Info.curSelectedDunID.ToString());

				doFirst = false;
			}
		}

		btnCommand[1].gameObject.SetActive( enableBtnEx );
		btnCommand[2].gameObject.SetActive( enableBtnEx2 );
	}

	/// <summary>
	/// Selects the first hero's unit ID for viewing and opens the unit list on the gate scene;
	/// heroes[0] must be non-null.
	/// </summary>
	public void JumpToHeroUI()
    {
		Info.curSelViewUnitUID = (short)World.single.heroes[0].unitInfo.m_sUnitID;
		Info.curSelOnlyViewUnitID = -1;
        PageMgr.LoadScene( PageMgr.GateScene, "+PopupUnitList" );
    }
}
