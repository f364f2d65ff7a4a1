/*
 * Sets up one battle scene and builds its units. Awake resets shared static battle state and,
 * unless the scene is a labyrinth field or a replay, derives eWorldType from the static party
 * type. It then picks a start routine name and a per-frame update delegate for that world type.
 * AddNPC registers config-driven NPCs by id in dicNpc. The short-id AddUnit overload builds a
 * JUnitInfo from dungeon config and hands it to the full overload, which attaches a UnitBattle to
 * a pooled model, fills its stats and records it in dicCharUID and listAllUnit. Mode-dependent
 * properties read eWorldType, curDunType and cached config, and cur_dungeon_name also writes
 * hitSelfRate and hitOtherRate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UtilSys;

public partial class World : MonoBehaviour
{	
	// 게임 개체에 대한 참조
	public static FieldCamera   cam;
    /// <summary>
    /// Maps spawn transform positions into world positions in AddNPC and AddUnit; when it is null,
    /// AddUnit uses the transform's raw local position instead.
    /// </summary>
    public static FieldGrid		grid;
	public static UnitBattle	mainHero;

	/// <summary>
	/// When null, the hit-rate calculation in cur_dungeon_name uses Info.partyUnitScore instead of
	/// fightData.Units.FightPoint.
	/// </summary>
	public static LJFightPrepareResultBase fightData;
	
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened World.
	/// </summary>
	public static World single;
	
	[HideInInspector] public bool			appreciate_complete = false;
	[HideInInspector] public bool			WaitForColloctGold = false;

	public MapName						eMapSceneName;
	/// <summary>
	/// Read by the short-id AddUnit to look up the Dungeon_config that scales synthesized units;
	/// cur_dungeon_name reads Info.curSelectedDunID instead.
	/// </summary>
	public int							curSelectedDunID;
	
	[HideInInspector] public	UnitBattle[]	enemies;
	
	/// <summary>
	/// Awake overwrites this from World.partyType unless it is already LabyrinthField or Replay, so
	/// only those two values set here survive.
	/// </summary>
	public Type							eWorldType;

	[HideInInspector] public		FPSChecker			fps;
	[HideInInspector] public		UnitBattle[]		heroes;

	public GameObject			prefab_gauge;
	/// <summary>
	/// The base multiplier returned by GetAdditionalHPRatio.
	/// </summary>
	public JFloat				battletype_hpRatio = (JFloat)1.0f;

	public Dictionary<long, float>	cool_tag_starttime = new Dictionary<long, float>();

	[HideInInspector]
	public Dictionary<string, UnitBattle>	dicCharUID = new Dictionary<string, UnitBattle>();		
	[HideInInspector]
	public Dictionary<int, UnitBattle>		dicUnit = new Dictionary<int, UnitBattle>();	
	
	public int					editor_RaidFieldEff			= -1;
	public int					editor_RaidID				= -1;

	public JDict.ELbyType		eLbyFieldType				= JDict.ELbyType.eMAX;

	public int					forceHero					= -1;
	public int					forceMonster				= -1;

	public int					lbyFieldNum					= -1;
	
	[HideInInspector]
	public List<int>			listConsumeEff				= new List<int>();
	[HideInInspector]
	public List<UnitBattle>		listEnemy					= new List<UnitBattle>();
	[HideInInspector]
	public List<UnitBattle>		listFriendly				= new List<UnitBattle>();
	[HideInInspector]
	public List<ConsumeUID>		listRemoveEff				= new List<ConsumeUID>();
	
	public EHero[]				preset_heroes				= new EHero[3];
	public EHero[]				preset_enemy				= new EHero[3];

	[HideInInspector]
	public Saturation			saturation;      
	[HideInInspector]
	public bool					show_battle_title			= false;	
	
	[HideInInspector]
	public bool					strangeWinner				= false;

	public bool					team_raid_success			= false;
	public UnityEngine.Texture	tex_dissolve;
	
	protected WorldUpdate		update_function;

	private AsyncOperation			asyncLoadField;

	private FieldFlare				flare;

	private UnitBattle.ButtonState	_btnState					= UnitBattle.ButtonState.TagToA;

	private float					abStateRatio_enemy			= 1.0f;

	private FastBuf.Labyrinth_config	infoLabyrinth;
	
	private FastBuf.Raid_config		infoRaid;
	private FastBuf.TeamDun_config		infoTeamRaid;
	
	private Light					lightUnit;
	
	private Light					mainLight;

	private Color					colSky						= Color.black;
	
	[UnityEngine.HideInInspector]
	public JDict.EDunType			curDunType					= JDict.EDunType.eMax;
	/// <summary>
	/// Counts down from -2, one step per short-id AddUnit call, so synthesized units get -2, -3 and
	/// so on. This keeps them apart from -1, which AddUnit treats as "no UID", so they still get
	/// registered in dicCharUID.
	/// </summary>
	private int						new_monster_uid				= -2;
	
	/// <summary>
	/// Defaults to the dungeon routine; Awake replaces it according to the final world type.
	/// </summary>
	private string					start_routine_name			= "_start_dungeon";
	
	private float					timeToDark					= 0.0f;
	
	private EHero[]					tuto_heroes					= new EHero[]
	{
		EHero.HuchieNedbal, EHero.IrurilSereniel, EHero.KarlHelfant
	};
	
	public int							idCostume					= -1;
	public bool							BattleFinished				= false;
	[UnityEngine.HideInInspector]
	public Dictionary<int, UnitBattle>	dicNpc						= new Dictionary<int, UnitBattle>(); 
	List<GameObject> listPreload								= new List<GameObject>();

	public Light MainLight
	{
		get { return mainLight; }
		set { mainLight = value; }
	}

	public string cur_dungeon_name
	{
		// Besides returning the background name, the dungeon-backed cases write hitSelfRate and
		// hitOtherRate through GetComHitRate, so reading this property changes those fields. Types
		// with no case here return an empty string.
		get
		{
			string dunName = string.Empty;
			switch (eWorldType)
			{
				case Type.Battle:
				case Type.BattleBoss:
				case Type.BattleMonster:
				case Type.Tutorial:
				{
					FastBuf.Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(Info.curSelectedDunID);
					if (dunConfig == null)
					{
						GameDebug.LogError("Not Find Dungeon Info(" + Info.curSelectedDunID.ToString() + ")");
						// A missing dungeon config returns "-1" and leaves the hit rates
						// untouched.
						return "-1";
					}
					dunName = dunConfig.Background;
					// The server fight data takes precedence over the locally stored party score.
					int fightPoint = fightData == null ? Info.partyUnitScore : fightData.Units.FightPoint;
					JDictSys.DictMgrCommon.single.GetComHitRate(fightPoint, dunConfig.RecommendAbility, ref hitSelfRate, ref hitOtherRate);
				}
				break;

				case Type.LabyrinthField:
				{
					dunName = ConfigMgrHelper.GetFieldName(Info.lbyFieldProg.m_sLbyID, Info.lbyFieldProg.m_sCurFieldID);
					// Only logs; the field id is not changed here.
					if (Info.lbyFieldProg.m_sCurFieldID > 9)
					{
						GameDebug.Log("CurFieldID is modulated. " + Info.lbyFieldProg.m_sCurFieldID.ToString());
					}
					// A missing dungeon entry for the current id keeps the field name and leaves the
					// hit rates as they are.
					FastBuf.Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(Info.curSelectedDunID);
					int fightPoint = fightData == null ? Info.partyUnitScore : fightData.Units.FightPoint;
					if (dunConfig != null)
						JDictSys.DictMgrCommon.single.GetComHitRate(fightPoint, dunConfig.RecommendAbility, ref hitSelfRate, ref hitOtherRate);
				}
				break;

				case Type.Arena:		dunName = Info.arenaDunName;		break;
				case Type.Abyss:		dunName = Info.abyssDunName;		break;
				case Type.PVP:			dunName = Info.lenusDunName;		break;
				case Type.Combat:		dunName = Info.combatDunName;		break;
				case Type.GuildWarPVP:	dunName = Info.abyssDunName;		break;
				case Type.MineRob:		dunName = Info.mineRobDunName;		break;
				case Type.Replay:		dunName = Watcher.replay.map;		break;
				case Type.Raid:			dunName = Info.raidDunName;			break;

				case Type.TeamRaid:
				{
					// Team raids look up the dungeon selected on the team raid page rather than
					// Info.curSelectedDunID; without a config the name falls back to the raid name
					// and the hit rates stay as they are.
					FastBuf.Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(PageTeamRaid.SelectDunID);
					if (dunConfig != null)
					{
						dunName = dunConfig.Background;
					}
					else
					{
						dunName = Info.raidDunName;
					}
					int fightPoint = fightData == null ? Info.partyUnitScore : fightData.Units.FightPoint;
					if (dunConfig != null)
					{
						JDictSys.DictMgrCommon.single.GetComHitRate(fightPoint, dunConfig.RecommendAbility, ref hitSelfRate, ref hitOtherRate);
					}
				}
				break;

				case Type.TWR_Battle:
				case Type.TWR_Abyss:
				case Type.TWR_MineRob:
				case Type.TWR_Arena:
				// Tower types leave the name empty and the hit rates unchanged.
				break;

				case Type.GuildDun:
				{
					FastBuf.Dungeon_config dunConfig = Info.GetGuildDunConfig();
					if (dunConfig != null)
					{
						dunName = dunConfig.Background;
						int fightPoint = fightData == null ? Info.partyUnitScore : fightData.Units.FightPoint;
						JDictSys.DictMgrCommon.single.GetComHitRate(fightPoint, dunConfig.RecommendAbility, ref hitSelfRate, ref hitOtherRate);
					}
					else
					{
						dunName = Info.raidDunName;
					}
				}
				break;

				case Type.PK:			dunName = Info.lenusDunName;		break;
			}
			return dunName;
		}
	}

	public List<JShort> fieldEffIDs
	{
		// Builds a new list on every read. A raid yields at most one entry, from the raid page's
		// field buff when it is not -1 and its config exists. A labyrinth battle delegates to the
		// labyrinth config. Every other case returns an empty list.
		get
		{
			if (eWorldType == Type.Raid && infoRaid != null)
			{
				List<JShort> listEff = new List<JShort>();
				if (PageRaid.fieldBuffID != -1)
				{
					FastBuf.FieldEffect_config effConfig = ConfigMgr.getInstance().getByEntry<FastBuf.FieldEffect_config>(PageRaid.fieldBuffID);
					if (effConfig != null)
					{
						listEff.Add((JShort)(short)effConfig.MagicEffID);
					}
				}
				return listEff;
			}

			if (eWorldType == Type.TWR_Battle || eWorldType == Type.TWR_Abyss || eWorldType == Type.TWR_MineRob || eWorldType == Type.TWR_Arena)
			{
				return new List<JShort>();
			}

			if (eWorldType == Type.Battle && curDunType == JDict.EDunType.eDunLabyrinth && infoLabyrinth != null)
			{
				return ConfigMgrHelper.GetFieldEffIDList(infoLabyrinth);
			}

			return new List<JShort>();
		}
	}

	public bool isAdvOrElite
	{
		get
		{
			// True for the normal and elite dungeon types only.
			return curDunType == JDict.EDunType.eDunNomal 
			    || curDunType == JDict.EDunType.eDunElite;
		}
	}

    /// IsLbyBattle
    public bool isLbyBattle
	{
		get
		{
			return curDunType == JDict.EDunType.eDunLabyrinth;
		}
	}

	public bool isTutorial
	{
		get { return eWorldType == Type.Tutorial; }
	}

	public bool isTower
	{
		get { return false; }
	}

	public short lbyEnemyBuffID
	{
		// Returns -1 when no labyrinth config is cached.
		get { return infoLabyrinth != null ? (short)infoLabyrinth.EnemyEffID : (short)-1; }
	}

	public byte lbyFieldLv
	{
		// Without a labyrinth config the configured maximum level is used.
		get { return infoLabyrinth != null ? (byte)ConfigMgrHelper.GetFieldLv(infoLabyrinth) : (byte)ConfigMgrHelper.GetMaxLevel(); }
	}

	public float raidAbstateRatio
	{
		// Falls back to 1.0 when no raid config is cached.
		get { return infoRaid != null ? infoRaid.abStateRatio : 1.0f; }
	}

	public float teamRaidAbstateRatio
	{
		get { return 1.0f; }
	}

	public byte raidLv
	{
		// Falls back to the configured maximum level when no raid config is cached.
		get { return infoRaid != null ? (byte)infoRaid.RaidLv : (byte)ConfigMgrHelper.GetMaxLevel(); }
	}

	public byte teamRaidLv
	{
		get { return 50; }
	}

	public short allEnemyBuffID
	{
		get { return -1; }
	}

	private bool enable_helper
	{
		// True for the four TWR types plus Battle and Abyss; false for every other world type.
		get 
		{
			switch (eWorldType)
			{
				case Type.TWR_Battle:
				case Type.TWR_Abyss:
				case Type.TWR_MineRob:
				case Type.TWR_Arena:
				case Type.Battle:
				case Type.Abyss:
					return true;
					
				default:
					return false;
			}
		}
	}
	
	/// <summary>
	/// When set, the short-id AddUnit gives synthesized units grade 3 and a personal equip, as it
	/// does in the tutorial.
	/// </summary>
	private bool			isHeroCreate = false;
	public bool IsHeroCreate
	{
		get { return isHeroCreate; }
		set { isHeroCreate = value; }
	}

	private FightOperateMode		 operateMode;
	private FightOperateMode		 lastOperateMode;
	
	private Buff					curBuff;
	private const float				CUT_HIDE_BUFF_TIME	= 0.8f;

	public bool use_full_party
	{
		get
		{
			// True only for the Arena world type.
			return eWorldType == Type.Arena;
		}
	}
	
	private System.Collections.Generic.Dictionary<long, int>	dicAutoParty					= new System.Collections.Generic.Dictionary<long, int>();

	private readonly string[]									fightOperateModeNames			= new string[]
	{
		"UI21835",
		"UI21175",
		"UI21836"
	};
	
	#region DicBuff

	private readonly int										divideSpawnCount 				= 30;

	private System.Collections.Generic.Dictionary<int, Buff>	dicBuff 						= new System.Collections.Generic.Dictionary<int, Buff>();
	private System.Collections.Generic.Dictionary<int, Buff>	dicBuffForIcon					= new System.Collections.Generic.Dictionary<int, Buff>();
	private System.Collections.Generic.Dictionary<int, Buff>	dicBuffNetForIcon 				= new System.Collections.Generic.Dictionary<int, Buff>();
	
	#endregion
	
	public Dictionary<bool, List<JShort>> tagin_buff = new Dictionary<bool, List<JShort>>();
	public Dictionary<bool, List<JShort>> tagin_debuff = new Dictionary<bool, List<JShort>>();

	private short[]	weak;
	private short[]	strong;
	private short[]	bossAssistant;
	private int idxWeak;
	private int idxStrong;
	private int idxBossAssistant;

	private short boss = -1;
	

	private bool									spawning							= false;
	private List<FieldEvent>						waitSpawnEvts						= new List<FieldEvent>();
	
	private System.Collections.Generic.Dictionary<int, FieldEvent>		worldObjs					= new System.Collections.Generic.Dictionary<int, FieldEvent>();
	private System.Collections.Generic.Dictionary<UnitBattle, FieldEvent>	unitInitDic					= new System.Collections.Generic.Dictionary<UnitBattle, FieldEvent>();
	
	/// <summary>
	/// Start at 1.0 and are overwritten whenever cur_dungeon_name resolves a dungeon config for the
	/// current mode.
	/// </summary>
	public float				hitSelfRate					= 1.0f;
	public float				hitOtherRate				= 1.0f;
	
	private List<string>		event_keys					= new List<string>();
	private List<LightEvent>	listLightEvt				= new List<LightEvent>();
	
	public FieldAutoPoint[]		autoPoints;
	
	private float				powMainLight				= 0.75f;
	
	public float				riotRatio					= 1.0f;
	public float				riotRatio_pre				= 1.0f;
	public float				timeRiot					= 90.0f;
	
	/// private :
	// ----------------------------------------------------------------------------
	
	private bool				enableAuto					= true;

	private List<bool>			 orders						   = new List<bool>();

	private List<UnitBattle>	listUnitChangeTick = new List<UnitBattle>();	

	private string				show_title					= string.Empty;
	private int					lastStarIndex				= -1;
	
	private Dictionary<Renderer, ShadowQuality>		dicShadowHigh	= new Dictionary<Renderer, ShadowQuality>();
	private Dictionary<Renderer, ShadowQuality>		dicShadowLow	= new Dictionary<Renderer, ShadowQuality>();

	[HideInInspector]
	public List<UnitBattle[]>	   heroesEx = new List<UnitBattle[]>();
	public static int			   hit_real_col;
	public static float		   hit_real_push;
	public static float		   hit_real_quake;
	public static float		   hit_real_slow;
	public static string		  hit_real_str_col;
	[HideInInspector]
	public bool					is_auto_raid_revial;
	[HideInInspector]
	public short DBIdx = -1;

	internal List<long> m_listUserLeaveTo = new List<long>();
	public static UnitBattle m_attacker;
	private static List<WorldData.Painer> listPainer;
	private CustomRandom m_cusRandom;

	private LightEvent						ltEvent;
	private EffectSys.Effect				recentEff;

	internal const float					BUFF_RANGE_SQRT					= 4.0f;
	internal const float					MON_ALERT_RANGE_SQRT			= 20.25f;

	internal BuffObject[]					lby_buffs;
	internal UnitBattle						lby_dyeing_mon;
	internal Dictionary<byte, short>		lby_idx_dunID;
	internal float							lby_time_hero_trace;
	internal List<Vector2>					lby_unit_pos;
	internal LineRenderer					lineMinimap;
	internal SpriteRenderer[]				spriteMinimapBuff;
	internal Transform						trMinimap;
	internal Transform						trMinimapChar;

	private bool							make_other						= true;
	
	private Vector3							pos_boss						= Vector3.zero;
	private Vector3[]						pos_heroes						= new Vector3[3];



	[HideInInspector]
	public UnitBattle						raidBoss;
	private bool							lessAniPos						= true;

	internal bool							onProcessLeave					= false;
	private float							fBuffTick						= 0.0f;
	internal bool							m_bLbyReady                     = false;
	private bool							m_bOnSelectParty				= false;
	private Smog							smog;
	
	public bool								isHost							= true;
	private List<TimerEvent>				listTimerEvt					= new List<TimerEvent>();
	
	public bool								delayingReportFinish			= false;
	public bool                             hasRoit							= false;
	public float							totalBattleTime					= 0.0f;
	private float							accDamageRate					= 0.0f;

	internal bool							raid_first_scene_complete		= false;
	private UnitBattle[]					raid_first_scene_hero;
	[HideInInspector]
	private UnitBattle[]					team_raid_first_scene_hero;

	internal bool							_cheat_victory;
	internal int							_cheat_victory_time;
	public bool								devilAttack_friendly;
	public bool								devilAttack_enemy;
	private float							timeToPreload;
	
	private bool							reportFinishRecieve				= false;
	private bool							reportFinishResult				= false;
		
	/// <summary>
	/// IsStarting reports the inverse of this flag.
	/// </summary>
	private bool							fight_started					= false;

	private const float						RECOVER_HP_RATE_FOR_ABYSS		= 0.05f;

	private bool							collect_shadow					= false;

	[HideInInspector]
	public bool								pause;
	
	[HideInInspector]
	public bool								alreay_exit_zone				= true;
	private const float						cam_dist_from_hero				= 8.0f;
	private int								curRound						= -1;
	public int								check_zone;
	private List<FieldEvent>[]				evts_by_zone					= null;
	
	private float							timeEnterZone					= 0.0f;
	
	private UnitBattle						AssistHero						= null;
	public UnitBattle						unitBoss						= null;
	
	private bool							last_zone_event					= true;
	
	private int								uidEffZoneA						= -1;
	private int								uidEffZoneB						= -1;
	[HideInInspector]
	public List<UnitBattle>					listEnemyZone					= new List<UnitBattle>();

	private bool							battleStart						= true;

	public List<ChestObj>					listGameObj						= new List<ChestObj>();
	
	void Awake()
	{
		// Resets per-scene shared state before anything else runs, because the statics (unit
		// lists, uid counter, flags) outlive a previous World.
		ResourceCacheManager.IsPauseUpdate	= true;
		Application.targetFrameRate			= 40;
		if (EffectSys.EffManager.single) { EffectSys.EffManager.single.RemoveAll(); }
		// Must be set before the later helpers run, in case they reach World.single.
		World.single = this;
		// Restarts unit UIDs from zero for each new scene.
		UnitBattle.new_uid = 0;
		Info.InitScreen();
		cool_tag_starttime.Clear();
		World.hit_rack = true;
		World.enableUnitBrain = true;
		World.first_meet_boss = true;
		World.timeToReliableHit = 0.0f;
		// Both static unit lists are emptied so that AddUnit's appends only hold this scene's
		// units.
		World.listUnit.Clear();
		World.listAllUnit.Clear();
		ConfigMgrHelper.InitBattleConst();
		
		_load_system_option();
		_init_event();

		// The default delegate, kept for Battle, BattleBoss, BattleMonster and Tutorial, which the
		// second switch does not handle.
		update_function = _update_dungeon;
 
		// b is false at this point, so only the world type check decides whether the party type
		// mapping runs.
		bool b = false;
		if ( !b && eWorldType != Type.LabyrinthField && eWorldType != Type.Replay)
		{
			// Maps the party type to a world type. Party types not listed become Battle. For
			// example, PartyType.Arena_2 becomes Type.Arena, which the next switch routes to
			// "_start_team" and _update_team.
			switch (World.partyType)
			{
				case PartyType.DwarvenRob: eWorldType = Type.MineRob				; break;
				case PartyType.Abyss: eWorldType	= Type.Abyss					; break;
				
				case PartyType.Lenus:
				case PartyType.LenusSelected	: eWorldType = Type.PVP			; break;	
				
				case PartyType.Combat			: eWorldType = Type.Combat		; break;	
				
				case PartyType.GuildWar:
				case PartyType.GuildWarSelected	: eWorldType = Type.GuildWarPVP	; break;	
				
				case PartyType.Raid				: eWorldType = Type.Raid		; break;
				
				case PartyType.TeamRaid:
				case PartyType.TestTeamRaid		: eWorldType = Type.TeamRaid; break;	
					
				case PartyType.Arena_1: 
				case PartyType.Arena_2: 
				case PartyType.Arena_3: 
				case PartyType.Arena_Jpqx: eWorldType = Type.Arena				; break;
				
				case PartyType.BattleMonster	: eWorldType = Type.BattleMonster; break;
				
				case PartyType.BattleBoss: eWorldType = Type.BattleBoss; break;
				case PartyType.GuildDun: eWorldType = Type.GuildDun; break;
					
				case PartyType.Replay			: eWorldType = Type.Replay		; break;
					
				case PartyType.TWR_Battle: eWorldType = Type.TWR_Battle; break;
				case PartyType.TWR_Abyss: eWorldType = Type.TWR_Abyss; break;
				case PartyType.TWR_Mine: eWorldType = Type.TWR_MineRob; break;
				
				case PartyType.TWR_Arena_1:
				case PartyType.TWR_Arena_2:
				case PartyType.TWR_Arena_3 : eWorldType = Type.TWR_Arena;	break;
					
				case PartyType.PK		 : eWorldType = Type.PK;break;
				case PartyType.Tutorial	: eWorldType = Type.Tutorial; break;
				default: eWorldType = Type.Battle; break;
			}
		}

		// Sets the static host flag on Watcher to true.
		Watcher.isHost = true;
		Info.partyList.SetCurPartyType(World.partyType);
		// Chooses the start routine and update delegate from the final world type. TWR_Battle gets
		// the tower dungeon pair, while the other three TWR types share the team pair with the
		// PvP-style modes.
		switch (eWorldType)
		{
			case Type.LabyrinthField: 
				
				start_routine_name 	= "_start_labyrinth";
				
				update_function	= _update_labyrinth	;
				show_battle_title = true;
			
			break;
			
			case Type.Arena: 
			case Type.Abyss:
			case Type.MineRob:
			case Type.PVP:
			case Type.GuildWarPVP:
			case Type.TWR_Abyss:
			case Type.TWR_MineRob:
			case Type.TWR_Arena: 
			case Type.PK: 
			case Type.Combat: 
				start_routine_name 	= "_start_team";
				update_function = _update_team;
				
			break;
			
			case Type.Raid: 
			
				start_routine_name 	= "_start_raid";
				
				update_function	= _update_raid;
			
			break;
			
			case Type.TeamRaid: 
				
				start_routine_name 	= "_start_team_raid";
				
				update_function	= _update_team_raid;
				
			break;
			
			case Type.Replay: 
				
				start_routine_name 	= "_start_replay";
				
				update_function	= _update_replay;
			
			break;

			case Type.GuildDun:
				start_routine_name = "_start_common_boss";
				update_function = _update_common_boss;
			break;

			case Type.TWR_Battle:
				start_routine_name 	= "_start_tower_dungeon";
				update_function		= _update_tower_dungeon;
			break;
		}		
	}
	
	#region CREATE UNIT	
	
	/// <summary>
	/// Looks up the monster config, which also fills uConfig by ref. It takes a pooled model at
	/// unitStep, attaches a UnitBattle with no controller and places it through grid. If the id is
	/// already in dicNpc, the previously registered unit is returned.
	/// </summary>
	public UnitBattle AddNPC(int id, Transform tr, int unitStep = 1)
	{
		FastBuf.Unit_config uConfig = null;
		FastBuf.Monster_config monsterConfig = ConfigMgrHelper.GetMonsterInfo(id,ref uConfig);

		GameObject model = UnitContainer.single.Get(uConfig.Res, unitStep, false);
				
		model.name = STR.Get(uConfig.Name);
		
		UnitBattle u = model.AddComponent<UnitBattle>();
		u.monsterInfo = monsterConfig;
		u.info = (uConfig);
		u.unitInfo = new JClass.JUnitInfo();
		u.unitInfo.m_sUnitID = (JShort)(short)uConfig.UnitID;
		u.control_by = UnitBattle.ControlBy.None;
		u.transform.localPosition = grid.GetVector3(tr.localPosition);
		u.transform.localRotation = tr.localRotation;

		u.enabled = true;

		if (dicNpc.ContainsKey(id))
		{
			GameDebug.LogError("same Id");
			return dicNpc[id];
		}
			
		
		dicNpc.Add(id, u);
		
		return u;

	}
	
	/// <summary>
	/// Returns true only when the id was registered and its object was destroyed.
	/// </summary>
	public bool	RemoveNPC(int id)
	{
		bool returnValue = false;

		UnitBattle u;
		if( dicNpc.TryGetValue( id, out u ) )
		{
			Destroy( u.gameObject );
			dicNpc.Remove( id );

			returnValue = true;
		}

		return returnValue;
	}
		
	/// <summary>
	/// Returns null when unitInfo is null or when no unit or monster config matches its id.
	/// Otherwise it builds a pooled model and attaches a configured UnitBattle. Stats come from
	/// unitInfo.Attrs when present; if not, a fixed table is used for non-monsters and the monster
	/// attribute table for monsters. The unit is appended to listAllUnit and, when it has a UID, to
	/// dicCharUID.
	/// </summary>
	public UnitBattle AddUnit(long nAccountUID, JClass.JUnitInfo unitInfo,
	                          Transform tr, bool friendly, UnitBattle.ControlBy ctrl, JClass.JGuildSkillInfo guildSkillInfo = null, 
	                          Dictionary<short, byte> dictAccountSkill = null, Dictionary<short, float> dictUnitScore = null,
	                          float abilityRatio = 1, float cooltimeRatio = 1, float atkRatio = 1, float maxhpRatio = 1, float defenceRatio = 1)
	{
		if (unitInfo == null)
		{
			GameDebug.LogError("World::AddUnit() - unitInfo is null");
			return null;
		}

		// The unit grade selects the model step; for example, grade 3 requests step 3 from the
		// pool unless the monster fallback below resets it to 1.
		int step = (byte)unitInfo.m_byUnitGrade;
		
		FastBuf.Monster_config monsterConfig = null;
		FastBuf.Unit_config uConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)unitInfo.m_sUnitID);
		// A hero unit config is tried first; only when it is missing is the id treated as a
		// monster, and monsters always use model step 1.
		if (uConfig == null)
		{
			monsterConfig = ConfigMgrHelper.GetMonsterInfo( (short)unitInfo.m_sUnitID,ref uConfig);
			step = 1;
		}
		
		if ( uConfig == null )
	    {
			GameDebug.LogError("World::AddUnit() - dictUnitInfo is null  ID:" + unitInfo.m_sUnitID);
			return null;
	    }
		
		GameObject model = UnitContainer.single.Get(uConfig.Res, step,uConfig.IsNew == 1);

		// A personal weapon is attached only to models flagged IsNew, and only when both the equip
		// id and the score are positive.
		if (uConfig.IsNew == 1 &&
		    unitInfo.PersonalEquipId > 0 && unitInfo.PersonalEquipScore > 0)
		{
			UnitContainer.single.AddPersonaWeaponForHeroByIdAndScore(model, unitInfo.PersonalEquipId, unitInfo.PersonalEquipScore);
		}

		model.name = uConfig.ActionID;
		if (grid == null)
		{
			model.transform.localPosition = tr.localPosition;
		}
		else
		{
			model.transform.localPosition = grid.GetVector3(tr.localPosition);
		}

						
		model.transform.localRotation = tr.localRotation;

		UnitBattle u = model.AddComponent<UnitBattle>();
		u._world = this;
		u.monsterInfo = monsterConfig;
		u.AccountUID = nAccountUID;
		u.info = (uConfig);
		u.unitInfo = unitInfo;
		u.friendly = friendly;
		u.control_by = ctrl;

		// Monster cooldown ratios compound with the caller's ratio; for example, a monster ratio
		// of 0.8 with cooltimeRatio 1.5 gives 1.2, while heroes take cooltimeRatio unchanged.
		u.cooltimeRateOri = monsterConfig == null ? cooltimeRatio : (monsterConfig.CooltimeRatio * cooltimeRatio);
		
		u.ablityRatio = abilityRatio;
		u.atkRatio = atkRatio;
		u.maxhpRatio = maxhpRatio;
		u.defenceRatio = defenceRatio;

		if (unitInfo.Attrs.Count != 0)
		{
			u.PutAttrData(unitInfo.Attrs);
		}
		else if (monsterConfig == null)
		{
			Dictionary<int, long> attrs = new Dictionary<int, long>();

			if (this.isTutorial)
			{
				// Every tutorial attribute value is multiplied by tutuRate; for example, 15000 *
				// 80 = 1,200,000, and the largest, 5000000 * 80 = 400,000,000, still fits in an
				// int.
				int tutuRate = 80;
				attrs.Add(51, 5000000 * tutuRate);
				attrs.Add(52, 15000 * tutuRate);
				attrs.Add(59, 10000 * tutuRate);
				attrs.Add(60, 10000 * tutuRate); 
				attrs.Add(53, 20000 * tutuRate);
				attrs.Add(54, 20000 * tutuRate);
				attrs.Add(55, 10000 * tutuRate);
				attrs.Add(61, 10000 * tutuRate);
				attrs.Add(57, 10000 * tutuRate);
				attrs.Add(56, 20000 * tutuRate);
			}
			else
			{
				GameDebug.LogWarning("use test unit data!!!");

				attrs.Add(52, 1000);
				attrs.Add(51, 10000);
				attrs.Add(53, 1000);
				attrs.Add(54, 1000);
				attrs.Add(55, 1000);
			}

			u.PutAttrData(attrs);
		}
		else
		{			
			// Monster attributes are derived from the unit id and the unit's experience value.
			u.PutAttrData(ConfigMgrHelper.GetMonsterAttr((short)unitInfo.m_sUnitID, (int)unitInfo.m_nUnitExp));
		}
		
		u.guildSkillInfo = guildSkillInfo;
		u.dictAccountSkill = dictAccountSkill;
		u.dictUnitScore = dictUnitScore;
		
		// -1 marks a unit with no UID, which is left out of dicCharUID.
		if (unitInfo.m_nUnitUID != -1L)
		{
			dicCharUID.Add(u.GetNetCharUID(), u);
		}
		
		// A model outside layer 8 is only logged; the unit is still created and registered.
		if (u.gameObject.layer != 8)
		{
			GameDebug.LogError(uConfig.Res + " is not at layer Unit");
		}
		
		World.listAllUnit.Add(u);
		
		return u;
	}
	
	/// <summary>
	/// Builds a JUnitInfo from config for a unit with no server data. Level starts at 1 and grade
	/// at the config's CreateGrade, or 1 without config. When curSelectedDunID names a dungeon
	/// config, the level comes from that dungeon, the grade becomes 3, and the dungeon's attack,
	/// HP, defence and cooldown ratios are passed on.
	/// </summary>
	public UnitBattle AddUnit(short id, Transform tr, bool friendly, UnitBattle.ControlBy ctrl = UnitBattle.ControlBy.AI, JClass.JGuildSkillInfo guildSkillInfo = null,
	                          Dictionary<short, byte> dictAccountSkill = null, Dictionary<short, float> dictUnitScore = null)
	{
		int lv = 1;
		byte gd = 1;
		const float r = 1.0f;
		float cooltimeRatio = 1.0f;
		float atkRatio = 1.0f;
		float maxhpRatio = 1.0f;
		float defenceRatio = 1.0f;
		
		FastBuf.Unit_config config = ConfigMgrHelper.GetUnitOrMonsterInfo(id);
		if (config != null)
		{
			gd = (byte)config.CreateGrade;
		}
			
		FastBuf.Dungeon_config conf_dungeon = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(curSelectedDunID);
		if (conf_dungeon != null)
		{
			lv = (byte)conf_dungeon.Level;
			gd = 3;
			
			atkRatio = conf_dungeon.AttackRatio;
			maxhpRatio = conf_dungeon.HPRatio;
			defenceRatio = conf_dungeon.DefenceRatio;
			cooltimeRatio = conf_dungeon.CooltimeRatio;
		}
		
		JClass.JUnitInfo unit = new JClass.JUnitInfo();
		unit.m_sUnitID	= (JShort)id;
		unit.m_nUnitUID	= this.new_monster_uid;
		this.new_monster_uid--;
		// Experience, upgrade step and every skill level all follow the chosen level; for example,
		// a level-40 dungeon gives GetUnitMaxExp(40), GetMaxUpgStep(40) and skill level 40 for
		// each skill.
		unit.m_nUnitExp = (JInt)ConfigMgrHelper.GetUnitMaxExp(lv);
		unit.m_byUnitGrade = (JByte)gd;
		unit.m_byUpgStep = (JByte)ConfigMgrHelper.GetMaxUpgStep(lv);

		// Hero-create and tutorial units are forced to grade 3 and given personal equip id 500 +
		// id with score 18000, which the full overload uses to attach a personal weapon to IsNew
		// models.
		if (this.IsHeroCreate || isTutorial)
		{
			unit.PersonalEquipId = 500 + id;
			unit.PersonalEquipScore = 18000;
			unit.m_byUnitGrade = (JByte)(byte)3;
		}
		
		List<int> list_skill = ConfigMgrHelper.GetUnitSKill(config);
		for (int i = 0; i < (int)list_skill.Count; i++)
		{
			unit.m_listSkillLv.Add((byte)lv);
		}
		
		// Account UID -1 and an ability ratio of 1.0 are passed; the unit UID comes from the
		// counting-down new_monster_uid.
		return this.AddUnit(-1, unit, tr, friendly, ctrl, guildSkillInfo, dictAccountSkill, dictUnitScore,
		                    r, cooltimeRatio, atkRatio, maxhpRatio, defenceRatio);
	}
	
	#endregion	// CREATE UNIT		
	#region	GET factor_battletype

	/// <summary>
	/// Heals halve the ratio only when it is above 1.0; for example, 3.0 becomes 1.5 for a heal,
	/// while 0.8 stays 0.8.
	/// </summary>
	public float GetAdditionalHPRatio(bool friendly, bool isHeal = false)
	{
		float ratio = (float)battletype_hpRatio;
		if (isHeal && ratio > 1.0f) ratio *= 0.5f;
		return ratio;
	}
	#endregion GET factor_battletype


	/// <summary>
	/// Returns the slot in heroes or enemies whose unit UID matches, or -1. -1 is returned for UID
	/// -1, for a missing array, and for enemy lookups in labyrinth fields or when IsWorldTypeBattle
	/// reports true.
	/// </summary>
	public int GetHeroIndex(long unitUID, bool isFriendly)
	{
		if (unitUID == -1)
		{
			return -1;
		}

		if( isFriendly == false )
		{
			if (eWorldType == Type.LabyrinthField || IsWorldTypeBattle())
			{
				return -1;
			}
		}

		UnitBattle[] units = isFriendly ? heroes : enemies;
		if (units == null)
			return -1;
		
		for (int i = 0; i < units.Length; ++i)
		{
			if (units[i].unitInfo.m_nUnitUID == unitUID)
			{
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// True until fight_started is set.
	/// </summary>
	public bool IsStarting()
	{
		return !fight_started;
	}
	
	private void OnApplicationPause( bool pause )
	{
	}
}
