/*
 * Holds the World's nested helper types, shared static battle state and the zone flow of dungeon
 * play. Each frame _update_zone waits for or starts a zone, activates the current zone's field
 * events by distance or elapsed time, and calls _release_zone once no events, enemies or pending
 * spawns remain. _enter_zone and _release_zone move mainHero and any AssistHero in and out of
 * zones, rebuild listEnemyZone and swap barrier effects through _make_zone_effect, whose two
 * tracked effect uids are shared state. Assist units are spawned from talk-box data using stats of
 * the first unit in fightData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using ContainerSys;
using UtilSys;

public partial class World : MonoBehaviour
{
	public class HitPosInfo
	{
		public Vector3 pos;
		public Vector3 dir;

		public HitPosInfo(Vector3 pos, Vector3 dir)
		{
			this.pos = pos;
			this.dir = dir;
		}
	}
	
	/// <summary>
	/// Light intensity multiplier that holds intensity for the maintain time, then fades linearly
	/// back to 1 over the fade time, measured in unscaled time so time-scale changes do not stretch
	/// it.
	/// </summary>
	public class LightEvent
	{
		float timeToStart;
		float timeToFadeLength;
		float timeToMaintainLength;
		
		float intensity = 1.0f;
		
		public LightEvent( float intensityTo, float timeMaintainTo, float timeFadeTo)
		{
			timeToStart = Time.unscaledTime;
			timeToMaintainLength = timeMaintainTo;
			timeToFadeLength = timeFadeTo;
			intensity = intensityTo;
		}
		
		public float Get()
		{
			float time = Time.unscaledTime - timeToStart;
			
			if( time < timeToMaintainLength)
			{
				return intensity;
			}
			
			// With no fade time the intensity drops straight to 1 once the maintain time ends.
			if( timeToFadeLength > 0.0f)
			{
				time -= timeToMaintainLength;
				// Example: intensity 3, maintain 1, fade 2, at 2 seconds: t = (2 - 1) / 2 = 0.5,
				// result 1 + 2 * 0.5 = 2.
				var t = time / timeToFadeLength;
				if( t >= 1.0f)
				{
					return 1.0f;
				}
				else
				{
					return 1.0f + ( intensity - 1.0f) * ( 1.0f - t);
				}
			}
			
			return 1.0f;
		}
	};
	
	/// <summary>
	/// Pairs an owner transform with a byte consume id to find the matching consume effect among
	/// World.single.listConsumeEff.
	/// </summary>
	public class ConsumeUID
	{
        private static float TIME_LIMIT = 1.0f;	// too fast sticky hits make strange

		public Transform owner;
		public byte uid;

        public float timeToStart;

		public ConsumeUID( Transform ownerTo, byte uidTo)
		{
			owner = ownerTo;
			uid = uidTo;
            timeToStart = Time.timeSinceLevelLoad;
		}
		
		public EffectSys.Effect Check()
		{
			if( World.single == null)
			{
				return null;
			}
			
			// Returns the first listed effect attached to owner with the same consume id; keys
			// whose effect no longer exists are skipped, and null means no match.
			foreach( int key in World.single.listConsumeEff)
			{
				EffectSys.Effect eff = EffectSys.EffManager.single.Get( key);
				if( eff == null)
				{
					continue;
				}
				
				if( eff.transUnit == owner && eff.consume_uid == uid)
				{
					return eff;
				}
			}
			
			return null;
		}

        public bool IsTimeOver()
        {
            // True only when strictly more than TIME_LIMIT has passed since construction, measured
            // in level-load time.
            return (Time.timeSinceLevelLoad - timeToStart > TIME_LIMIT);
        }

        public short GetRessurectionCounting( short idxDB, int accUID)
        {
            return 0;

        }

        public void SetRessurectionCounting(short idxDB, int accUID, short sRevivalCnt)
        {
        }

	};
	
	public struct ShadowQuality
	{
		public bool receive;
		public bool cast;
		
		public ShadowQuality( bool recvTo, bool castTo)
		{
			receive = recvTo;
			cast = castTo;
		}
	};

	/// <summary>
	/// Time-scale event: Get returns 1 before its start, scaleTime while maintained, a linear blend
	/// back to 1 during the fade, and -1 once over.
	/// </summary>
	public class TimerEvent
	{
		public string reason = "";
		float timeToStart = 0.0f;
		float timeToMaintainLength = 0.0f;
		float timeToFadeLength = 0.0f;
		float scaleTime = 1.0f;

        /// <summary>
        /// Scale 0 with an endless maintain time makes Get return 0 indefinitely.
        /// </summary>
        public TimerEvent(string reasonTo)
        {
            this.reason = reasonTo;

            timeToStart = Time.unscaledTime;
            timeToMaintainLength = float.MaxValue;
            timeToFadeLength = 0.0f;
            this.scaleTime = 0.0f;
        }

        /// <summary>
        /// No fade, so Get switches from scaleTime straight to -1 when the maintain time ends.
        /// </summary>
        public TimerEvent(float scaleTimeTo, float timeMaintainTo, string reasonTo)
		{
            this.reason = reasonTo;

            scaleTime = scaleTimeTo;
			timeToStart = Time.unscaledTime;
			timeToMaintainLength = timeMaintainTo;
			timeToFadeLength = 0;
		}
		
		public TimerEvent( float scaleTimeTo, float delayTimeTo, float timeMaintainTo, float timeFadeTo)
		{
			scaleTime = scaleTimeTo;
			// The delay pushes the start into the future; until then Get returns 1. This
			// constructor leaves reason empty.
			timeToStart = Time.unscaledTime + delayTimeTo;
			timeToMaintainLength = timeMaintainTo;
			timeToFadeLength = timeFadeTo;
		}
		
		public float Get()
		{
			var time = Time.unscaledTime - timeToStart;
			
			if( time < 0.0f)
			{
				return 1.0f;
			}
			
			if( time < timeToMaintainLength)
			{
				return scaleTime;
			}
			
			if( timeToFadeLength > 0.0f)
			{
				time -= timeToMaintainLength;
				var t = time / timeToFadeLength;
				if( t >= 1.0f)
				{
					return -1.0f;
				}
				else
				{
					// Example: scaleTime 0.2 halfway through the fade gives 0.5 + 0.2 * 0.5 = 0.6.
					return t + scaleTime * ( 1.0f - t);
				}
			}
			
			return -1.0f;
		}
	};

	public class MeshInfo
	{
		public Vector3[] vertices;
		public BoneWeight[] boneWeights;
		public Matrix4x4[] bindposes;

	}
	
	public enum FightOperateMode{
		HAND = 0,
		AUTO = 1,
		ASSIST = 2,
		MAX = 3,
	}

	public static bool enableUnitBrain = true;

	public static List<UnitBattle> listUnit = new List<UnitBattle>();    
	public static List<UnitBattle> listAllUnit = new List<UnitBattle>();

    public static PartyType partyType = PartyType.Battle;
    public static bool skipBookAnimation = false;
    public static float timeBattleStart = 0.0f;

    public static bool tuto_meet_blitz = true;
    public static bool first_meet_boss = true;
    public static int last_zone = 0;
    public static float timeToEntranceZone = 0.0f;

    public static short dunID = -1;

	private static List<short> extBuffs = null;

    public static int totalGoldPut = 0;
    public static int totalItemPut = 0;

    private static float maxRedius = float.MaxValue;

	#region Hit Control
		/// <summary>
		/// hit_chunk starts with no flags set; each hit_chunk_* below is one distinct bit, combined
		/// with bitwise OR (bit 0x6 is hit_chunk_body_col, listed out of order).
		/// </summary>
		public static uint hit_chunk = 0;
		public static uint hit_chunk_no_delay = 1 << 0x0;
		public static uint hit_chunk_no_eff = 1 << 0x1;
		public static uint hit_chunk_no_sound = 1 << 0x2;
		public static uint hit_chunk_no_combo = 1 << 0x3;	// 돌림세나 품세에 의해 parry나 counter에 들어가거나 하는 수가 있으니 명시적으로 막아 주도록..!
		public static uint hit_chunk_blue = 1 << 0x4;
		public static uint hit_chunk_purple = 1 << 0x5;
		public static uint hit_chunk_fire = 1 << 0x7;
		public static uint hit_chunk_ice = 1 << 0x8;
		public static uint hit_chunk_def = 1 << 0x9;
		public static uint hit_chunk_inv = 1 << 0xa;
		public static uint hit_chunk_slash = 1 << 0xb;
		public static uint hit_chunk_down = 1 << 0xc;
		public static uint hit_chunk_no_dmg = 1 << 0xd;
		public static uint hit_chunk_body = 1 << 0xe;
		public static uint hit_chunk_body_col = 1 << 0x6;
		public static uint hit_chunk_consume_one = 1 << 0xf;  // 관통성 스킬의 경우 hit되는 것들이 여러명이라고 해도 소모 드는 양은 1임
		public static uint hit_chunk_change_hp = 1 << 0x10;  // 레벨 시뮬레이션용 전투의 경우 같은 팀들 끼리 체력을 공유 하는데 이 때 켜준다.
		public static uint hit_chunk_green = 1 << 0x11;
		public static uint hit_chunk_flyto_ori1 = 1 << 0x12;
		public static uint hit_chunk_flyto_ori2 = 1 << 0x13;

		public static byte hit_real_consume_uid = 0;   // 스킬에 의한 hit과 스킬이 아닌 hit을 구분 하기 위함
		public static byte hit_data_eff = 0xff;	// when consuming hit pack, effects shall be played or not.
		private static byte hit_data_flyto_ori_eff1 = 0;
		private static byte hit_data_flyto_ori_eff2 = 0;
		private static byte hit_data_quake = 0;
		private static byte hit_data_slow = 0xff;

		// 같은 동작에 대해서 타격 효과가 두번 가지 않도록 하는 막는 기능
		private static bool hit_rack = true;

        private static bool isMyPain = false;

		// 같은 스킬이 여러 타격 효과 소리를 내지 않도록 한다.
		private static bool blocking_sound_ex = false;

		// hit effect reliability test
		private static float timeToReliableHit = 0.0f;

		/// <summary>
		/// Five colours, indexed 0 to 4.
		/// </summary>
		private static Color[] colSnap = new Color[]
		{
			new Color( 0.79f, 0.49f, 0.16f, 1.0f),
			new Color( 0.15f, 0.74f, 0.17f, 1.0f),
			new Color( 0.17f, 0.26f, 0.81f, 1.0f),
			new Color( 0.41f, 0.17f, 0.81f, 1.0f),
			new Color( 1.0f, 0.15f, 0.15f, 1.0f),
		};

    #endregion

    #region Battle Camera
		// Lighting
		static float defFade = 0.8f;
		static float defMaintain = 1.8f;
		static float defSpd = 0.07f;

		public static List<UnitBattle> mainHeroEx = new List<UnitBattle>();
	
		public static Vector3 pos_raid_boss = new Vector3( 16, 0, 16);
		static Vector2 BOSS_RAID_D0 = new Vector2( 7, 12);
		static Vector3 BOSS_RAID_E0 = new Vector3( 20, -20, -15);
		static Vector3 BOSS_RAID_L0 = new Vector3( 0, 1.2f, 0);
		static Vector3 BOSS_RAID_S0 = new Vector3( 20, 20, 15);

		static Vector2 HERO_RAID_D = new Vector2( 3.0f, 2.5f);
		static Vector3 HERO_RAID_EE = new Vector3( 0, -10, 10);
		static Vector3 HERO_RAID_ES = new Vector3( 0, -30, -10);
		static Vector3 HERO_RAID_LE = new Vector3( 0.5f, 1.0f, 0);
		static Vector3 HERO_RAID_LS = new Vector3( 0, 1.0f, 0);
		
		static float MIN_RAID_BOSS_LENGTH = 1.5f;
		public static float RAID_REVIAL_TIME = 2.0f;
		static float MOVING_HERO_TIME = 0.4f;
		static float MOVING_NEXT_HERO_TIME = 0.2f;
		static float RAID_FADE_IN = 0.4f;
		static float RAID_FADE_OUT = 0.6f;
		static float SHOW_BOSS_TIME = 3.0f;
		static float SHOW_HERO_TIME = 2.0f;
	#endregion
    #region Cheat
		public static bool updateWindow = false;
		public static bool slowWorld = false;
		public static bool dmgLog = false;
		public static bool isLockAni = false;
		public static float lengthLockAni = 0;
		public static float posLockAni = 0;
		public static float posStopAni = 0;
		public static UnitBattle unitToLock = null;
		public static bool simulateP2P = false;
		public static float simulatePing = 0.0f;
		public static float simulateLose = 0.0f;
		public static bool godHero = false;
		public static bool godEnemy = false;
		public static bool fastCool = false;
		public static bool judgment = false;
		public static bool stopAI = false;
		public static bool stopNetwork = false;
    #endregion

	protected delegate void WorldUpdate();

    /// <summary>
    /// Values start at 1 and each following member adds one, so Unchai is 9, Mage 20 and
    /// ByForceHero 22.
    /// </summary>
    public enum EHero
    {
        HuchieNedbal = 1,
        KarlHelfant,
        SansonPercival,
        Neria,
        IrurilSereniel,
        JereintChimber,
        Aphnaidel,
        AxelhandEindelf,

        Unchai,
        Warrior,
        Jacques,
        Richmond,
        Pelail,
        Samanda,
        Thief,
        Agsh,
        Hellmaid,
        Knight,
        Hunter,
        Mage,

        Cyletix,

        ByForceHero,
    }

	/// <summary>
	/// None takes the implicit value 0, just before FieldForest = 1.
	/// </summary>
	public enum MapName
	{
		None,
		FieldForest=1,
		FieldForest1,
		FieldForest2,
		FieldCanyon,
		FieldCanyon1,
		FieldCanyon2,
		FieldTown,
		FieldTown1,
		FieldTown2,
		FieldDungeon,
		FieldDungeon1,
		FieldDungeon2,
		FieldCave,
		FieldCave1,
		FieldCave2,
		FieldTutoForest,
		FieldLbyBattleNorA,
		FieldLbyBattleNorB,
		FieldLbyBattleNorC,		
		FieldLbyBattleBossA,
		FieldLbyBattleBossB,
		FieldLbyBattleBossC,
		FieldForestRaid,
		FieldCanyonRaid
	}	

    /// <summary>
    /// Members after TeamRaid = 12 continue by one: TWR_Battle is 13, Campaign 23 and Max 24.
    /// </summary>
    public enum Type
	{
		Battle = 0,
		LabyrinthField=1,
		Arena=2,
		Abyss=3,
		MineRob=4,
		PVP=5,
		GuildWarPVP=6,
        Replay = 7,					// 리플레이.
        Raid = 8,					// 레이드.
        BattleBoss = 9,             // 보스모드 
        BattleMonster = 10,         // 몬스터모드 
        GuildDun = 11,              // 공허의던전
        TeamRaid = 12,
        TWR_Battle,                     // 타워 배틀
        TWR_Abyss,                      // 타워 어비스
        TWR_MineRob,                    // 타워 광산
        TWR_Arena,                      // 타워 투기장

        PK,
        Combat,
        Tutorial,
        Dungeon,
        Field,
        LocalTreasure,
        Campaign,

        Max,
    }

    /// <summary>
    /// Sets the camera's secondary target for the current camera unit: a summoned unit always looks
    /// to mainHero, any other to its best target or else its nearest.
    /// </summary>
    void _collect_distance_from_hero()
    {
        UnitBattle speaker = cam.targetUnit;
        if (speaker == null)
        {
            return;
        }

        UnitBattle best = null;

        if (speaker.summoned)
        {
            best = mainHero;                    // 무조건 주인.
        }
        else
        {
            best = speaker.tarBest == null ? speaker.tarNearest : speaker.tarBest;
        }

		// A missing target, or one whose air-mode move rate is not exactly 1, clears the secondary
		// target.
		if( best == null || best.GetMoveRateByAirMode() != 1.0f)
		{
			cam.NoneBasicTargetSec();
		}
		else
		{
            // 일단 Y는 화자 기준으로.
            Vector2 posBest = best.GetPos();
			// GetPos is 2D, so its y becomes world z, while the height comes from the speaker.
			cam.SetBasicTargetSec(
				new Vector3(posBest.x, speaker.transform.localPosition.y, posBest.y));
		}
    }

    /// <summary>
    /// Puts the heroes into zone check_zone, draws its barriers, then advances check_zone and
    /// collects the non-assist units of that zone, other than mainHero, into listEnemyZone.
    /// </summary>
    private void _enter_zone()
    {
        if (null != AssistHero)
        {
            AssistHero.zone = check_zone;
            AssistHero.RefreshAI();
        }
        PageMgr.ShowBattleBubble(3, Info.curSelectedDunID, check_zone);
        mainHero.zone = check_zone;
        mainHero.RefreshAI();
        timeToEntranceZone = Time.timeSinceLevelLoad;

        // Zone 0 enters silently; later zones play the entry sound.
        if (check_zone > 0)
        {
            SoundContainer.single.Play("InnerZone");
        }

		// Must run before the increment below so the barrier is drawn for the zone being entered.
		_make_zone_effect( check_zone, true);

        check_zone++;

        // Rebuilt from scratch so units from a previous zone do not linger.
        listEnemyZone.Clear();
        foreach (UnitBattle unit in listUnit)
        {
            if (unit == mainHero)
            {
                continue;
            }
            if (unit.zone != mainHero.zone)
            {
                continue;
            }
            if (unit.IsAssist == true)
            {
                continue;
            }
            listEnemyZone.Add(unit);
        }

		timeEnterZone = Time.timeSinceLevelLoad;

        PageMgr.CheckAutoStartTalkBox(EAutoStartType.eEnterZone, Info.curSelectedDunID.ToString() + "," + mainHero.zone.ToString());

        // Assist check type 41, keyed by dungeon id and zone like the talk box above.
        CheckAssistFun(41,Info.curSelectedDunID.ToString() + "," + mainHero.zone.ToString());

        tuto_meet_blitz = true;
    }

	/// <summary>
	/// Replaces the two tracked barrier effects. Inner mode draws both barriers of the given zone;
	/// outer mode fades out both barriers of zone - 1 and, only while check_zone is 0, draws the
	/// entrance.
	/// </summary>
	void _make_zone_effect( int zone, bool inner)
	{       
        // The previous barriers are removed first so at most one pair stays tracked; fade-out
        // effects are not tracked.
        EffectSys.EffManager.single.RemoveEff(uidEffZoneA);
        EffectSys.EffManager.single.RemoveEff(uidEffZoneB);
        uidEffZoneA = -1;
        uidEffZoneB = -1;

		Vector3 pos, dir;
		
		// fade out

		if( inner == false && zone > 0)
		{
			// Example: after entering zone 0, check_zone is 1, so releasing fades out zone 0's two
			// barriers.
			if( grid.GetZoneInfo( zone - 1, true, out pos, out dir))
			{
				EffectSys.Effect eff = EffectSys.EffManager.single.Add( "zoneblockfadeout", Vector3.zero);
				eff.gameObject.transform.localPosition = pos;
				eff.gameObject.transform.LookAt( pos + dir);
			}
			if( grid.GetZoneInfo( zone - 1, false, out pos, out dir))
			{
				EffectSys.Effect eff = EffectSys.EffManager.single.Add( "zoneblockfadeout", Vector3.zero);
				eff.gameObject.transform.localPosition = pos;
				eff.gameObject.transform.LookAt( pos + dir);
			}
		}

		string kind = inner == true ? "zoneent2block" : "zoneentrance";
		
		// The first-side barrier is drawn when entering, or as the entrance marker before any zone
		// was entered.
		if( inner == true || check_zone == 0)
		{
			if( grid.GetZoneInfo( zone, true, out pos, out dir))
			{
				EffectSys.Effect eff = EffectSys.EffManager.single.Add( kind, Vector3.zero);
				eff.gameObject.transform.localPosition = pos;
				eff.gameObject.transform.LookAt( pos + dir);
                uidEffZoneA = eff.uid;
			}
		}

		if( inner == true)
		{
			if( grid.GetZoneInfo( zone, false, out pos, out dir))
			{
				EffectSys.Effect eff = EffectSys.EffManager.single.Add( "zoneblock", Vector3.zero);
				eff.gameObject.transform.localPosition = pos;
				eff.gameObject.transform.LookAt( pos + dir);
                uidEffZoneB = eff.uid;
			}
		}
	}

    /// <summary>
    /// Takes the heroes out of any zone, clears the secondary camera target, fades the cleared
    /// zone's barriers and sets battleStart.
    /// </summary>
    private void _release_zone()
    {
        mainHero.zone = -1;
        if (null != AssistHero)
        {
            AssistHero.zone = -1;
        }
        cam.NoneBasicTargetSec();

		_make_zone_effect( check_zone, false);
        battleStart = true;
    }

	/// <summary>
	/// One-time boss intro. It skips when no line is set, the intro is done or in a tutorial, and a
	/// single-point line just marks it done.
	/// </summary>
	void SpecialCamera()
	{
		if( grid.FirstMeetBossLine == null)
			return;
	
		if( !first_meet_boss || single.isTutorial)
			return;
			
		if( grid.FirstMeetBossLine.Length == 1)
		{
			first_meet_boss = false;
			return ;
		}		
	
		if( mainHero.zone == last_zone)
		{
			if( first_meet_boss && grid.FirstMeetBossLine.Length >= 2){
	            //  현재 위치에서 선 위로 수직으로 올린점의 위치.
				Vector3 dir = (grid.FirstMeetBossLine[1]-grid.FirstMeetBossLine[0]).normalized;
				// proj is the hero's offset along the line through the first two points, so line
				// point plus proj is the foot of the perpendicular and distnce is the hero's
				// distance to that line.
				Vector3 proj = Vector3.Project( mainHero.transform.localPosition-grid.FirstMeetBossLine[0], dir);
				float distnce = (grid.FirstMeetBossLine[0]+proj-mainHero.transform.localPosition).magnitude;
	            
				// Within 1 unit of the line and with a boss present, the flag is cleared first so
				// the intro fires once.
				if( distnce < 1.0f && unitBoss != null)
				{
					first_meet_boss = false;
					cam.StartSpecial( FieldCamera.Mode.Exclusive, unitBoss.transform, 0.35f, 0.25f, 2.25f);
                    AddTimerEventDelay(RECOVER_HP_RATE_FOR_ABYSS, 0.35f, 2.5f, 0.5f);

					PagePlayDungeon.obj.StartSubtitle( unitBoss.monsterInfo, -1.0f);
					MusicContainer.single.Play("bringtherain");
					mainHero.ChangeState( UnitBattle.State.Normal);
					mainHero.PlayAnimation( UnitBase.AniCat.Warming);
    					
					if( PagePlayDungeon.obj)
						PagePlayDungeon.obj.ShowDungenBossInfo( true);
				}
			}				
		}
	}
			
	//call everyframe when main character find a enemy besped by field event
	void _update_zone()
	{
		// Without a main hero nothing in the zone flow runs.
		if( mainHero == null)
		{
			return;
		}

		// In battle and tutorial worlds, while the hero is outside any zone, _check_next_zone is
		// polled and nothing else runs this frame.
		if( IsWorldTypeBattle() == true || isTutorial == true)
		{
			// wait for entering trigger entrance area
			if( mainHero.zone < 0)
			{
				_check_next_zone();
				return;
			}			
		}
		else if( eWorldType == Type.BattleBoss || eWorldType == Type.BattleMonster)
		{
			// mission complete
			if( mainHero.zone < 0 && IsLastZoneArrived() == true)
			{
				// last_zone_event makes the finish report fire once, after a 0.2 second delay.
				if( last_zone_event == true)
				{
					last_zone_event = false;
					single.StartCoroutine( single.DelayedReportFinish( true, 0.2f));
				}
                
				return;
			}
			// wait for start of battle which is called by talk box after dialogue has done
			else if (battleStart == true)
			{
				// StartZone clears battleStart, so it runs once per start signal.
				StartZone();
			}
		}

		// spawn if needed
		float added_time = Time.timeSinceLevelLoad-timeEnterZone;
        
		// Only EnemyBlitzNear and EnemyBlitzTimer events can activate; any other category is
		// passed over.
		foreach( FieldEvent evt in evts_by_zone[mainHero.zone])
		{
			bool active = false;
		
			switch( evt.event_category)
			{
			case FieldEvent.Category.EnemyBlitzNear:
			{
				// Squared distances avoid a square root; the event fires once the hero is strictly
				// inside the aggro radius.
				if( ( evt.trTar.localPosition-mainHero.transform.localPosition).sqrMagnitude >= evt.SqrAggro)
				{
					continue;
				}
				
				active = true;
			}
			break;
			
			case FieldEvent.Category.EnemyBlitzTimer:
			{
				if( added_time < evt.timer)
				{
					continue;
				}
				
				active = true;
			}
			break;
			}
			
			if( active == true)
			{
				evt.objTar.SetActive( true);

				// not_exist is set when the unit is already listed, so the unit is added only
				// once.
				bool not_exist = false;
				for( int i = 0; i < listEnemyZone.Count; i++)
				{
					if( listEnemyZone[i] == evt.objTar.GetComponent<UnitBattle>())
					{
						not_exist = true;
					}
				}
				if( not_exist == false)
				{
					listEnemyZone.Add( evt.objTar.GetComponent<UnitBattle>());
				}

				if( evt.awake_event != null)
				{
					// A linked event becomes a timer firing 0.3 seconds after now, relative to
					// zone entry time.
					evt.awake_event.event_category = FieldEvent.Category.EnemyBlitzTimer;
					evt.awake_event.timer = added_time + 0.3f;       // 0.3초 후에 발동하도록
				}

				TutorialTag tag = evt.gameObject.GetComponent<TutorialTag>();
				if( tag != null)
				{
					PageMgr.CheckAutoStartTalkBox( EAutoStartType.eBlitzEnemy, tag.tag);
				}

				// The break is needed because removing from the list inside the foreach would
				// break its enumeration; it also limits activation to one event per frame.
				evts_by_zone[mainHero.zone].Remove( evt);
				break;
			}
		}

		// release if no event and no enemy 
		if( evts_by_zone[mainHero.zone].Count == 0 && listEnemyZone.Count == 0 
			&& waitSpawnEvts.Count <= 0)
		{
			// The zone ends only when its events, its live enemies and all pending spawns are
			// gone.
			_release_zone();
		}

		// Runs every frame the hero has a zone, so the boss intro is checked continuously.
		SpecialCamera();
	}

	//call by talk manager
	void StartZone()
	{
		// Starts zone 0 directly and sets check_zone to 1, as _enter_zone would after entering
		// zone 0, then refreshes AI and clears listGameObj.
		mainHero.zone = 0;
		check_zone = 1;
		battleStart = false;
		mainHero.RefreshAI();
		timeToEntranceZone = Time.timeSinceLevelLoad;
		SoundContainer.single.Play("InnerZone");
		timeEnterZone = Time.timeSinceLevelLoad;
		PageMgr.CheckAutoStartTalkBox(EAutoStartType.eEnterZone, Info.curSelectedDunID.ToString() + "," + mainHero.zone.ToString());
		tuto_meet_blitz = true;
		listGameObj.Clear();
	}


	/// <summary>
	/// Each talk entry spawns one assist unit: m_fParam is the unit id and m_dynamicParam the
	/// position.
	/// </summary>
	void CheckAssistFun(byte checkType, string checkParam)
	{
        List<JTalkInfo> data = TalkBoxMgr.single.GetAssistIDs(checkType, checkParam, Info.curSelectedDunID.ToString());
		if (data == null || data.Count == 0)
			return;

		foreach (var obj in data)
		{
			Vector3 pos = StrParser.ParseVec3(obj.m_dynamicParam);
			// StartCoroutine runs up to the first yield at once, so each AssistHero assignment
			// happens inside this loop and later entries replace the reference.
			StartCoroutine(single.AddAssistUnit((Int16)obj.m_fParam, pos));
		}
	}

	/// <summary>
	/// Builds an AI-controlled assist unit in mainHero's zone, copying skills, attributes, HP and
	/// costume from the first unit of fightData.
	/// </summary>
	public IEnumerator AddAssistUnit(Int16 id, Vector3 pos)
	{
		GameObject go = new GameObject();

		go.transform.localRotation = World.mainHero.transform.localRotation;
		// A zero position means 4 units ahead of mainHero along its facing, since the new object
		// copies its rotation.
		if (pos == Vector3.zero)
		{
			go.transform.localPosition = World.mainHero.transform.localPosition;
			Vector3 dir = go.transform.forward;
			dir.Normalize();
			go.transform.localPosition = go.transform.localPosition + dir * 4.0f;
		}
		else
		{
			go.transform.localPosition = pos;
		}

		JClass.JUnitInfo mainInfo = World.fightData.Units.Units[0];
        JClass.JUnitInfo unitInfo = new JClass.JUnitInfo();
        unitInfo.m_sUnitID = id;
        unitInfo.m_nUnitUID = -1;
		unitInfo.m_listSkillLv = mainInfo.m_listSkillLv;
        unitInfo.Attrs = mainInfo.Attrs;
        unitInfo.CurHp = mainInfo.CurHp;
        unitInfo.m_sCostumeID = mainInfo.m_sCostumeID;
        unitInfo.m_listCostumeID = mainInfo.m_listCostumeID;
        unitInfo.PersonalEquipId = GetAssistHeroEquipId(id, mainInfo.PersonalEquipId);
        unitInfo.PersonalEquipScore = mainInfo.PersonalEquipScore;
        unitInfo.PersonalEquipControlLv = mainInfo.PersonalEquipControlLv;

		// Added under the player's account uid with the new object's transform as its anchor.
		AssistHero = AddUnit( Info.jAccountInfo.m_nAccountUID, unitInfo, go.transform, true, UnitBattle.ControlBy.AI);
        AssistHero.IsAssist = true;
        AssistHero.zone = World.mainHero.zone;
        AssistHero.isAdventure = true;
        AssistHero.catInit = UnitBase.AniCat.Tagin;

        AssistHero.RefreshAI();

		yield return null;
	}

	// personal equip을 조합할 monster의 body 찾기.
	int GetAssistHeroEquipId(Int32 id, int eId)
	{
		// tmpId stays 0 when no unit config shares the monster's Body; the first match wins.
		int tmpId = 0;
		// 아군이 될 monster id
		string body = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>(id).Body;
		ArrayList unitConfigList =ConfigMgr.getInstance().getList<FastBuf.Unit_config>();
		FastBuf.Unit_config monConfig = null;
		// unit_config list, monster body의 캐릭터가 있다면 아군이 되는 monster와 해당 unit의 Body를 체크
		for (int k = 0; k < unitConfigList.Count; k++)
		{
			monConfig = (FastBuf.Unit_config)unitConfigList[k];
			if (monConfig.Body == body)
			{
				tmpId = monConfig.UnitID;
				break;
			}
		}
		// peronal equip 번호를 original eId(본래 유저의 personal equip id)와 새롭게 합성
		tmpId = eId / 100 * 100 + tmpId;
		
		// The personal equip id keeps eId's hundreds and above and adds the unit id: eId 12345
		// with unit 7 gives 12300 + 7 = 12307.
		return tmpId;
	}

	/// <summary>
	/// Kills a living assist unit; does nothing if there is none or it has already died.
	/// </summary>
	void DieAssistHero()
	{
		if (null != AssistHero)
			if (false == AssistHero.Died())
			{
				// Subtracting twice the current HP drives HP below zero before Die is called.
				AssistHero.ChangeHP(-1 * AssistHero.hp * 2);
				AssistHero.Die(false);
			}
	}
}
