/*
 * Drives one combat unit on the battlefield on top of UnitBase: its state machine, AI choices,
 * player input, buff-derived stats, HP, shield and skill energy, trigger skills, targeting,
 * movement and death. Start loads the animation clips, fills update_state and update_ai_state and
 * computes abilities. Update then searches targets, applies push and runs the handler for the
 * current State, while update_base is pointed at UpdateAI or UpdateControl and swapped by
 * ToggleAuto. AI and input only pick an attack index into aiAttack or mustAttack, and
 * _check_attack turns mustAttack into an attack animation and State.Attack, so those fields are
 * the hand-off from deciding to acting. Stats accumulate in buffVal, indexed by the ATTR_
 * constants, and the Calc methods turn them into attack, defence and ratios.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UtilSys;
using JClass;
using FastBuf;
using EffectSys;
using TriggerAI;

/// <summary>
/// Unit component that extends UnitBase with battle logic; animation categories (cat, AniCat) and
/// clip loading come from the base class, while this class decides which category to play and when.
/// </summary>
public class UnitBattle : UnitBase
{
    #region variable
    /// <summary>
    /// Battle states; each value except Max has a handler in update_state, which Update calls every
    /// frame for the current state.
    /// </summary>
    public enum State
    {
        Normal,
        Attack,
        Blitz,
        Roll,
        Def,
        Blocking,
        Pain,
        TagIn,
        TagOut,
        Die,
        LbyEncount,
        Idle,
        /// <summary>
        /// Sizes update_state, so any new state must be added above it and registered in
        /// _init_state.
        /// </summary>
        Max
    }

    /// <summary>
    /// AI mood; Peace runs AIStateAdventure or AIStateSentry depending on isAdventure, Angry runs
    /// AIStateAngry.
    /// </summary>
    public enum AIState
    {
        Peace,
        Angry,
        /// <summary>
        /// Sizes update_ai_state.
        /// </summary>
        Max
    }

    /// <summary>
    /// Who drives the unit; ToggleAuto swaps only between User and AI, and the other modes are
    /// fixed from Start.
    /// </summary>
    public enum ControlBy
    {
        None = -1,
        User = 0,
        UserOnlyMove = 1,
        AI = 2,
        LbyField = 3,
        Replay = 4,
        /// <summary>
        /// Null, PLAYER, Player and Admin are aliases that share the numeric values of None and
        /// User, so they compare equal to them.
        /// </summary>
        Null = None,
        PLAYER = User,
        Player = User,
        Admin = User
    }

    /// <summary>
    /// Sidestep behaviour while approaching; SetStateFear maps config numbers 1 to 4 onto these by
    /// subtracting 1, so the order of the members matters.
    /// </summary>
    public enum FearState
    {
        Left,
        Right,
        Stop,
        /// <summary>
        /// Back only takes effect when the unit owns a step-back clip (existBackStep), in which
        /// case AIStateAngry makes it retreat facing the target.
        /// </summary>
        Back
    }

    /// <summary>
    /// UI button ids passed as int to InputFromUI; SkillA to SkillC must stay consecutive because
    /// ProcessInput subtracts SkillA to get the skill index.
    /// </summary>
    public enum ButtonState
    {
        None = -1,
        Atk = 0,
        Roll = 1,
        Def = 2,
        SkillA = 3,
        SkillB = 4,
        SkillC = 5,
        TagToA = 6,
        TagToB = 7,
        /// <summary>
        /// Charge1 to Charge4 have no explicit value and so continue from 8.
        /// </summary>
        Charge1,
        Charge2,
        Charge3,
        Charge4,
        Max
    }

    /// <summary>
    /// Target selection rule read by _SearchTarget; NEAREST and FAREST only log an error and pick
    /// nothing there.
    /// </summary>
    public enum eSetTar
    {
        STAR_DEFAULT = 1,
        STAR_NEAREST,
        STAR_FAREST,
        STAR_STRENGTHH,
        STAR_STRENGTHL,
        STAR_HPH,
        STAR_HPL,
        STAR_RANDOM
    }

    /// <summary>
    /// Callback run by UpdateAutoMoving when an auto move reaches its destination.
    /// </summary>
    public delegate void FuncArrived();
    /// <summary>
    /// One ability recalculation step; calc_ability and _dictBuffCalcFuncFlags hold these.
    /// </summary>
    private delegate void CalcAbilityFunc();

    /// <summary>
    /// AI cooldowns are multiplied by a fresh random factor between these bounds after each use, so
    /// each wait varies by up to 15 percent around its base value.
    /// </summary>
    private const float MAX_COOL_RATE = 1.15f;
    private const float MIN_COOL_RATE = 0.85f;

    // buffVal attribute indexes
    private const int ATTR_COUNT = 131;
    /// <summary>
    /// Indexes into buffVal, attrData, buffInterval, buffChangeTick and calc_ability; they must
    /// stay below ATTR_COUNT (131), which sizes all five arrays.
    /// </summary>
    private const int ATTR_BASE_HP = 1;
    private const int ATTR_BASE_ATTACK = 2;
    private const int ATTR_BASE_DEFENCE = 3;
    private const int ATTR_BASE_MAGIC_DEFENCE = 4;
    /// <summary>
    /// Attributes from 51 upwards are mapped one by one to Calc methods in InitCalcAbilityFunc; 1
    /// to 4 all map to CalcBaseAbility.
    /// </summary>
    private const int ATTR_MAX_HP = 51;
    private const int ATTR_ATTACK_ALL = 52;
    private const int ATTR_DEFENCE_ALL = 53;
    private const int ATTR_MAGIC_DEFENCE = 54;
    private const int ATTR_CRITICAL = 55;
    private const int ATTR_DODGE = 56;
    private const int ATTR_HIT = 57;
    private const int ATTR_PHYSIC_DEFENCE = 58;
    private const int ATTR_ADD_ATTACK_ALL = 59;
    private const int ATTR_ADD_ATTACK_MAGIC = 60;
    private const int ATTR_IMMUNE_CRITICAL = 61;
    /// <summary>
    /// The _RATIO values are fed through BattleBuffUtil.RealBuffVal and used as (1 + value)
    /// multipliers in the Calc methods.
    /// </summary>
    private const int ATTR_MAX_HP_RATIO = 62;
    private const int ATTR_ATTACK_ALL_RATIO = 63;
    private const int ATTR_ATTACK_PHYSIC_RATIO = 64;
    private const int ATTR_ATTACK_MAGIC_RATIO = 65;
    private const int ATTR_DEFENCE_ALL_RATIO = 66;
    private const int ATTR_PHYSIC_DEFENCE_RATIO = 67;
    private const int ATTR_MAGIC_DEFENCE_RATIO = 68;
    private const int ATTR_CRITICAL_RATIO = 69;
    private const int ATTR_IMMUNE_CRITICAL_RATIO = 70;
    private const int ATTR_HIT_RATIO = 71;
    private const int ATTR_DODGE_RATIO = 72;
    private const int ATTR_CRITICAL_DAMAGE_RATIO = 73;
    private const int ATTR_PARRY_DAMAGE_REDUCE_RATIO = 75;
    private const int ATTR_PHYSIC_PROFICIENT = 76;
    private const int ATTR_MAGIC_PROFICIENT = 77;
    private const int ATTR_ALL_PROFICIENT = 78;
    private const int ATTR_REDUCE_DAMAGE_ALL = 80;
    private const int ATTR_REDUCE_DAMAGE_PHYSIC = 81;
    private const int ATTR_REDUCE_DAMAGE_MAGIC = 82;
    /// <summary>
    /// The two PER5S entries get a 5 second tick interval in _AdjustBuff; the other change entries
    /// tick every second.
    /// </summary>
    private const int ATTR_CHANGE_HP_PER5S = 89;
    private const int ATTR_SK_ENERGY_CHANGE_PER5S = 90;
    private const int ATTR_SK_ENERGY_RECOVERY_RATIO = 91;
    private const int ATTR_SK_ENERGY_USE_DECREASE = 92;
    private const int ATTR_SKILL_COOLTIME_DECREASE = 93;
    private const int ATTR_AVOID_COOLTIME_DECREASE = 94;
    private const int ATTR_DEFENCE_COOLTIME_DECREASE = 95;
    private const int ATTR_SKILL_LEVEL_ADD = 97;
    /// <summary>
    /// PutAttrData registers the unit with the world's tick list when it receives any of the HP or
    /// SP change attributes.
    /// </summary>
    private const int ATTR_CHANGE_SP = 112;
    private const int ATTR_CHANGE_HP = 115;
    private const int ATTR_IMMUNE_ABNORMAL = 116;
    /// <summary>
    /// Control effects count as active whenever the buffVal entry is above zero; CheckInputFromUI,
    /// _check_ai_atk and Update read them that way.
    /// </summary>
    private const int ATTR_STUN = 117;
    private const int ATTR_SILENCE = 118;
    private const int ATTR_FREEZE = 119;
    private const int ATTR_ROOT = 120;
    private const int ATTR_SLEEP = 121;
    private const int ATTR_REDUCE_DAMAGE_GENDER0 = 122;
    private const int ATTR_NORMAL_ATTACK_COOLTIME_DOWN = 123;
    private const int ATTR_IMMUNE_CONTROL = 124;
    private const int ATTR_STABLE = 125;
    private const int ATTR_FAKE_MOVE = 126;
    /// <summary>
    /// A positive value stops tagging in CheckInputFromUI.
    /// </summary>
    private const int ATTR_FORBID_TAG = 127;
    /// <summary>
    /// A positive value makes Update run skill cooldowns faster per living opponent.
    /// </summary>
    private const int ATTR_COOLTIME_PER_TARGET = 128;
    private const int ATTR_REDUCE_DAMAGE_GENDER1 = 130;

    // abnormal indexes
    private const int ABN_COUNT = 15;
    /// <summary>
    /// Indexes into abnormal (size ABN_COUNT, 15); AbnormalBodyColor checks them in a fixed
    /// priority order.
    /// </summary>
    private const int ABN_POISON_POPO = 1;
    private const int ABN_POISON = 2;
    private const int ABN_PETRIFY = 3;
    private const int ABN_SLOW_MOVE_SPEED = 5;
    private const int ABN_FORBID_ATTACK = 7;
    private const int ABN_SHOCK = 8;
    private const int ABN_BLIND = 9;
    private const int ABN_SLOW_ANIM_SPEED = 10;

    /// <summary>
    /// Compared with UnitSkill_config.Type; default-attack counts drive the AI cooldown penalty and
    /// tag type enables the tag buff.
    /// </summary>
    private const int SKILL_TYPE_DEFAULT_ATTACK = 1;
    private const int SKILL_TYPE_MAGIC_ATTACK = 2;
    private const int SKILL_TYPE_TAG = 4;
    /// <summary>
    /// Compared with UnitSkill_config.RangeType in _set_ai_atk to pick the AI approach distance.
    /// </summary>
    private const int RANGE_TYPE_WIDE = 2;
    private const int RANGE_TYPE_SHOOT_TO_ORIGIN = 6;

    /// <summary>
    /// Normal combo attacks are AniCat.Atk0 to Atk0+5; _check_attack rejects mustAttack equal to
    /// this value or above MAX_ATTACK_INDEX.
    /// </summary>
    private const int LAST_NORMAL_ATK = 6;
    private const int MAX_ATTACK_INDEX = 16;

    /// <summary>
    /// Selects which update_ai_state entry UpdateAI runs.
    /// </summary>
    public AIState aiState;
    /// <summary>
    /// Reset to 0 when a trigger AI group is built in AddSmartAI.
    /// </summary>
    public int desire;
    [HideInInspector]
    public bool isAdventure;
    /// <summary>
    /// When true, skills are cast in tuff mode, IsImportantAni reports every animation as
    /// important, and the AI may start attacks from the pain state.
    /// </summary>
    [HideInInspector]
    public bool structMove = false;
    /// <summary>
    /// Time of the last AI attack decision; _Move zeroes it when movement is blocked.
    /// </summary>
    public float timeToSetAIAtk;
    /// <summary>
    /// Seconds of blocked movement in guild dungeons; ResetAiAtk is called once it passes 0.8.
    /// </summary>
    public float timeNoPass;
    /// <summary>
    /// Null unless the monster config lists trigger AI ids; UpdateAI updates it every AI frame.
    /// </summary>
    public TriggerAI.TriggerAIGroup _aigroup;
    /// <summary>
    /// When set, UpdateAI stops the unit and skips all AI.
    /// </summary>
    private bool stopAI;
    [HideInInspector]
    public float anglePad;
    [HideInInspector]
    public float charge_max_power;
    [HideInInspector]
    public float time_to_combo;
    [HideInInspector]
    public float timeChargeSound;
    [HideInInspector]
    public float timeEndCharge;
    [HideInInspector]
    public float timeStartCharge;

    /// <summary>
    /// Attack picked by the AI: -1 none, 0 to 6 a normal attack, first_spc + i skill i.
    /// </summary>
    public int aiAttack = -1;
    /// <summary>
    /// AI mood handlers indexed by AIState, filled by _init_ai_state.
    /// </summary>
    private UnitBase.OnState[] update_ai_state = new UnitBase.OnState[(int)AIState.Max];

    [HideInInspector]
    public ButtonState btnCharge = ButtonState.None;
    [HideInInspector]
    public ButtonState btnProcessed = ButtonState.None;
    /// <summary>
    /// Current button plus how long it has been held; btnState and btnStateElpased forward to it.
    /// </summary>
    private ButtonStateInfo infoBtnState = new ButtonStateInfo();
    public ButtonState btnState { get { return infoBtnState.state; } set { infoBtnState.state = value; } }
    public float btnStateElpased { get { return infoBtnState.elpased; } set { infoBtnState.elpased = value; } }

    private eSetTar _targetWay = eSetTar.STAR_DEFAULT;

    /// <summary>
    /// Minimum dot product between facing and the direction to a candidate for it to become
    /// tarBest: -0.8 in raids (about 143 degrees off facing), 0.1 elsewhere (about 84 degrees).
    /// </summary>
    private static float dotBestTarRaid = -0.8f;
    private static float dotBestTar = 0.1f;
    /// <summary>
    /// Squared distance, so tarBest must lie within 9 units outside raids.
    /// </summary>
    private static float distBestTarSqr = 81f;

    /// <summary>
    /// Attack index where skills start; skill i is attack first_spc + i, and _check_attack plays
    /// AniCat.Atk0 plus that index, so it has to line up with the skill clips InitSkill registers
    /// at AniCat.Atk00 + i.
    /// </summary>
    private static int first_spc = 7;

    /// <summary>
    /// Distance at which the AI considers itself in reach, set by _set_ai_atk for the chosen attack
    /// or fear distance.
    /// </summary>
    private float aiAttackRange = 2f;
    /// <summary>
    /// Seconds between AI rolls before the random rate factor; set per world type in
    /// _init_ai_state.
    /// </summary>
    private float aiCoolAvoid;
    private float aiCoolAvoidRate = 1.0f;
    /// <summary>
    /// Seconds between AI normal attacks before aiCoolNorRate and any speed-up are applied.
    /// </summary>
    private float aiCoolNor = 0f;
    private float aiCoolNorRate = 1.0f;
    /// <summary>
    /// Time of the last normal attack; set when Atk0 plays and lowered during pain for senior
    /// units.
    /// </summary>
    private float aiTimeLastNor = 0f;
    /// <summary>
    /// Cached approach offset in degrees from GetApproachDir.
    /// </summary>
    private float approachDir = 0f;
    /// <summary>
    /// UpdateAI does nothing until FIRST_DELAY_AI unscaled seconds after this time.
    /// </summary>
    private float initTime = 0f;
    /// <summary>
    /// True when no attack is chosen or the chosen one is not a default attack; enables
    /// sidestepping and makes the next chosen attack re-roll stateFear.
    /// </summary>
    private bool isOutofRange = false;
    [HideInInspector]
    public bool isMaintainAni = true;
    [HideInInspector]
    public bool tag_to_first = true;
    /// <summary>
    /// Monster skill factor from level, 0 at level 10 and 1 at level 50; level 30 gives 0.5. It
    /// scales sidestep chance, approach spread and pain speed-up.
    /// </summary>
    private float rateSenior = 0f;
    private float updateApproachDirTime = 0f;
    /// <summary>
    /// Seconds until GetApproachDir rolls a new direction; re-rolled between 1 and 2.
    /// </summary>
    private float nextUpdateApproachDir = 1f;
    /// <summary>
    /// Seconds after initTime before AI runs.
    /// </summary>
    private static float FIRST_DELAY_AI = 3f;
    /// <summary>
    /// Soft-move distance at which a remote hero counts as arrived.
    /// </summary>
    private static float SMALL_DISTANCE = 0.05f;
    /// <summary>
    /// AI reach for near attacks with no range in their animation event.
    /// </summary>
    private static float DISTANCE_RANGE_NEAR = 1.5f;
    /// <summary>
    /// AI reach for skills flagged NearestAttack without a monster override.
    /// </summary>
    private static float DISTANCE_RANGE_NEAREST = 1.1f;
    /// <summary>
    /// AI reach for wide range skills without a monster override.
    /// </summary>
    private static float DISTANCE_RANGE_SHOOT = 3.3f;
    /// <summary>
    /// AI reach for non-default skills whose event has no range.
    /// </summary>
    private static float DISTANCE_RANGE_BUFF = 3f;
    /// <summary>
    /// Shoot-to-origin skills are usable from any distance.
    /// </summary>
    private static float DISTANCE_RANGE_ORIGIN = 999f;
    /// <summary>
    /// Distance kept while no attack is ready; monsters may override it from their AIDistance
    /// config.
    /// </summary>
    private static float DISTANCE_FEAR_HERO = 4f;
    private static float DISTANCE_FEAR_MONSTER = 4f;

    /// <summary>
    /// Level at which rateSenior reaches 1.
    /// </summary>
    private static float GRADUATE_LV_JUNIOR = 50;
    /// <summary>
    /// Normal attack cooldown in Arena and MineRob; friendly units use 90 percent of it (1.8 s).
    /// </summary>
    private static float COOL_NOR_VS_TEAM = 2f;
    /// <summary>
    /// Default roll cooldown, also used when no world is set.
    /// </summary>
    private static float COOL_ROLL_ADVENTURE = 8f;//탐사던전
    /// <summary>
    /// Roll cooldown for enemy units in Raid and TeamRaid.
    /// </summary>
    private static float COOL_ROLL_RAID = 12f;
    /// <summary>
    /// Roll cooldown in Arena and MineRob.
    /// </summary>
    private static float COOL_ROLL_VERSUS = 4f;

    /// <summary>
    /// Ratios recalculated by the Calc methods from unit ability and buffVal.
    /// </summary>
    public float critical_ratio;
    public float immuneCritical_ratio;
    public float dodge_ratio;
    public float hit_ratio;
    public float parry_reduceDmg;
    /// <summary>
    /// Gold dropped through FlyManager on death; nothing drops unless put_gold_piece is above 0.
    /// </summary>
    public int put_gold;
    public int put_gold_piece;
    public bool put_item;
    public bool in_use_friend_hp;
    /// <summary>
    /// Per-skill damage values filled by CalcSkill; arrays are created by InitSkill.
    /// </summary>
    public float[] skill_add_damage;
    public float[] skill_damage_rate;
    public float[] skill_damage_ratio;
    /// <summary>
    /// Same per normal attack, indexed like atk_info.
    /// </summary>
    public float[] atk_add_damage;
    public float[] atk_damage_rate;
    public float[] atk_damage_ratio;
    /// <summary>
    /// Set whenever a buff tick changes HP or skill energy.
    /// </summary>
    public bool hp_sp_ticked;
    /// <summary>
    /// Absorbs damage in ChangeHP before HP; the Shield setter keeps it at 0 or above.
    /// </summary>
    private float shield;
    /// <summary>
    /// Reset to 0 by _check_attack; when above 0, StateAttack keeps turning toward tarBest at this
    /// speed.
    /// </summary>
    public float angle_speed_attack;
    /// <summary>
    /// Cleared whenever the unit leaves State.Normal, which cancels any auto move.
    /// </summary>
    public bool auto_moving;
    /// <summary>
    /// True when posMoveToFinal is the real destination and posMoveTo is only the current waypoint.
    /// </summary>
    public bool auto_moving_final;
    public Vector2 posMoveTo;
    public Vector2 posMoveToFinal;
    public State state;
    public bool tryBlocking;
    public bool bUsedSkill;
    public byte bUsedSkillIndex;
    /// <summary>
    /// 0 means arrival is tested by passing the target plane; a positive value means arrival within
    /// that radius.
    /// </summary>
    private float arrive_distance;
    private Vector2 posMoveFrom;
    /// <summary>
    /// Dissolve offset lowered in StateDie; starting from 0 the shader power drops below 0.2 after
    /// about 5.7 seconds, when the object is disabled.
    /// </summary>
    private float power_dissolve;
    private float spdFreeMove;
    /// <summary>
    /// Free move lasts this long from timeStartToFreeMove; IsFreeMove and _FreeMoving read both.
    /// </summary>
    private float timeLengthToFreeMove;
    private float timeStartToFreeMove;
    /// <summary>
    /// Accumulates while early in a pain animation; past the threshold it grants 3 seconds of tuff
    /// mode.
    /// </summary>
    private float painRage;
    private FuncArrived funcArrived;

    [HideInInspector]
    public bool stayValideTarget;
    [HideInInspector]
    public UnitBattle tarBest;
    [HideInInspector]
    public UnitBattle tarNearest;
    [HideInInspector]
    public float timeStayTarget;

    /// <summary>
    /// Static counter; each Awake takes the current value as uid and increments it.
    /// </summary>
    public static int new_uid;
    /// <summary>
    /// Current facing in degrees; _adjust_angle moves it toward target_angle and sets the
    /// transform.
    /// </summary>
    public float adjusted_angle;
    /// <summary>
    /// Byte counter advanced by each PlayAnimation and by the leaving event's effect count, so it
    /// wraps at 256; Summon uses it to break ties.
    /// </summary>
    public byte ani_uid;
    /// <summary>
    /// Damage multiplier per charge slot: index 0 for Atk0, 1 onward for skills; 1.0 means no
    /// charge bonus.
    /// </summary>
    public float[] charged_power;
    /// <summary>
    /// Time each skill cooldown started; coolRemains holds the matching length.
    /// </summary>
    public float[] cool_start;
    public float cool_start_avoid;
    public float cool_start_defence;
    /// <summary>
    /// When set, Start disables the object after setup.
    /// </summary>
    public bool deactive_after_start;
    /// <summary>
    /// If set, attackers aim at this transform instead of the unit unless they have the fake-move
    /// attribute (see CheckFakePos).
    /// </summary>
    public Transform fake_pos;
    /// <summary>
    /// Side flag; picks which world lists the unit joins and which side it targets.
    /// </summary>
    public bool friendly;
    public World _world;
    [HideInInspector]
    public FieldGrid grid;
    public byte idxLbyField;
    public bool isBoss;
    private float moveSpeed;
    /// <summary>
    /// Whether the unit should walk this frame; set by the pad, AI or auto move.
    /// </summary>
    public bool mustMoving;
    /// <summary>
    /// When set, the next PlayAnimation to a different category turns the unit 180 degrees.
    /// </summary>
    public bool nor_to_back;
    public int recvHitToDie;
    /// <summary>
    /// True while a teammate is tagged in for a single skill; StateAttack tags it out again when
    /// the attack ends.
    /// </summary>
    public bool summoned;
    public float target_angle;
    /// <summary>
    /// Whether a _die clip exists; otherwise death plays Down.
    /// </summary>
    private bool existDie;
    /// <summary>
    /// Cooldown length fixed when the skill was started, so the random parts of GetCooltime are
    /// rolled once per use.
    /// </summary>
    public float[] coolRemains;
    private bool isSummoned;
    public FieldEvent.Enemy EnemyType;

    /// <summary>
    /// Per-abnormal display state read by AbnormalBodyColor.
    /// </summary>
    public ABNState[] abnormal = new ABNState[ABN_COUNT];
    public float attack_magic = 1f;
    public float attack_physic = 1f;
    /// <summary>
    /// Skill list for the trigger AI; not used by the methods here.
    /// </summary>
    public List<TriggerAI.AIDoSkillData> _aiListSkills = new List<TriggerAI.AIDoSkillData>();
    /// <summary>
    /// Raw attribute values from PutAttrData; buffVal holds these plus buff contributions.
    /// </summary>
    public float[] attrData = new float[ATTR_COUNT];
    public float[] buffVal = new float[ATTR_COUNT];
    /// <summary>
    /// Tick interval per attribute; 0 means the default of 1 second.
    /// </summary>
    public float[] buffInterval = new float[ATTR_COUNT];
    /// <summary>
    /// Time of the last tick per attribute; 0 means ticking has not started.
    /// </summary>
    public float[] buffChangeTick = new float[ATTR_COUNT];
    /// <summary>
    /// Active buffs keyed by the id World.ClearBuff takes.
    /// </summary>
    public Dictionary<int, Buff> dicBuffs = new Dictionary<int, Buff>();
    public float criticalAttack_ratio = 1f;
    public float defence_magic = 1f;
    public float defence_physic = 1f;
    /// <summary>
    /// Backing field; the hp property also fires HP trigger skills on every write.
    /// </summary>
    private float _hp = 1f;
    /// <summary>
    /// -1 means unset; otherwise Start restores HP to this exact value.
    /// </summary>
    public float hp_prev = -1f;
    /// <summary>
    /// -1 means unset; otherwise Start sets HP to hpMax times this rate.
    /// </summary>
    public float hp_prev_rate = -1f;
    public float hpMax = 1f;
    /// <summary>
    /// -1 means unset; otherwise Start multiplies hpMax by it after abilities are computed.
    /// </summary>
    public float hpMax_prev_rate = -1f;
    public float skenergy_reco_ratio = 1f;
    /// <summary>
    /// Trigger skill bookkeeping keyed by SkillID: last fire time (cooldown), last interval start
    /// and times fired.
    /// </summary>
    private Dictionary<int, float> triggerSkillCoolStart = new Dictionary<int, float>();
    private Dictionary<int, float> triggerSkillIntervalStart = new Dictionary<int, float>();
    private Dictionary<int, int> triggerSkillTimes = new Dictionary<int, int>();
    /// <summary>
    /// Accumulated seconds per TriggerSkillType; Update grows the ByStable slot while the unit
    /// stands still.
    /// </summary>
    private float[] triggerSkillAccuTime = new float[9];
    public List<int> triggerSigns = new List<int>();
    private JFloat _timeToGod = (JFloat)0f;
    /// <summary>
    /// With these defaults one second of early pain animation at normal speed fills the rage;
    /// monsters use their ValueCounterattack threshold instead.
    /// </summary>
    private float PAIN_RAGE_MAX = 100f;
    private float PAIN_RAGE_INC_PER_SEC = 100f;
    /// <summary>
    /// State handlers indexed by State, filled by _init_state.
    /// </summary>
    private UnitBase.OnState[] update_state = new UnitBase.OnState[(int)State.Max];
    /// <summary>
    /// Distance from this unit to tarBest's hit radius; AddPush limits push with it.
    /// </summary>
    private float distBest = float.MaxValue;
    [HideInInspector]
    public float FieldOfView = float.MaxValue;
    /// <summary>
    /// Squared distance bound for the target search; shrinks as nearer units are found.
    /// </summary>
    private float distTargetSqr = float.MaxValue;
    /// <summary>
    /// Effect children queued by RecordEffectChild and taken first-in first-out by PopRecEffChild.
    /// </summary>
    private List<KeyValuePair<int, EffectSys.EffChild>> recEffChilds = new List<KeyValuePair<int, EffectSys.EffChild>>();
    /// <summary>
    /// Multiplier applied to most computed abilities.
    /// </summary>
    public float ablityRatio = 1f;
    public float atkRatio = 1f;
    /// <summary>
    /// None until set by the spawner; Start picks update_base from it.
    /// </summary>
    public ControlBy control_by = ControlBy.None;
    /// <summary>
    /// Skill cooldown multiplier; CalcSkillCDRate derives it from cooltimeRateOri and the cooldown
    /// decrease attribute.
    /// </summary>
    public float cooltimeRate = 1f;
    public float cooltimeRateOri = 1f;
    /// <summary>
    /// Hit name to expiry time; RecordHit adds and ContainsHit prunes.
    /// </summary>
    public Dictionary<string, float> dicHit = new Dictionary<string, float>();
    public float guildwarAtkRatio = 1f;
    /// <summary>
    /// Height where the current down jump began; -1 means not airborne.
    /// </summary>
    public float jumpBegin = -1f;
    /// <summary>
    /// Hit volumes rebuilt from the action info by BuildBound.
    /// </summary>
    public List<BoundReal> listBound = new List<BoundReal>();
    /// <summary>
    /// Effect uids tied to the current animation; PlayAnimation and ClearLifeEff remove them.
    /// </summary>
    public List<int> listLifeEff = new List<int>();
    public float maxhpRatio = 1f;
    /// <summary>
    /// Knockback still to be applied; Update moves by part of it each frame.
    /// </summary>
    public Vector2 push = Vector2.zero;
    /// <summary>
    /// Reset to -1 by each PlayAnimation.
    /// </summary>
    public int recent_hit_ani_uid = -1;
    public long AccountUID = -1L;
    /// <summary>
    /// Animation speed factor after heavy hits; PlayAnimation of Nor resets it to 1.
    /// </summary>
    public float slowDown = 1f;
    public int uid = -1;
    /// <summary>
    /// Field zone; targets in other zones are ignored. -1 is used for units outside zones.
    /// </summary>
    public int zone = -1;
    /// <summary>
    /// Position last frame, used to detect standing still for ByStable triggers.
    /// </summary>
    private Vector3 prevPos = Vector3.zero;
    public float defenceRatio = 1f;
    #endregion

    /// <summary>
    /// When true, UpdateAI stops the unit and runs no AI.
    /// </summary>
    public bool StopAI
    {
        get { return stopAI; }
        set { stopAI = value; }
    }

    /// <summary>
    /// Restarts the initial AI delay so the unit waits FIRST_DELAY_AI seconds before acting again.
    /// </summary>
    public void PauseAI()
    {
        initTime = Time.unscaledTime;
    }

    public FearState stateFear
    {
        get { return _stateFear; }
        set { _stateFear = value; }
    }

    private FearState _stateFear = FearState.Stop;

    /// <summary>
    /// Drops the chosen AI attack and marks now as the decision time.
    /// </summary>
    public void RefreshAI()
    {
        aiAttack = -1;
        timeToSetAIAtk = timeSinceLevelLoad;
    }

    /// <summary>
    /// Chooses the next AI attack: nothing while the target is invulnerable or this unit is stunned
    /// or a sheep, otherwise the highest usable skill index, else a normal attack once its cooldown
    /// has run. An existing choice or pending mustAttack is kept. Example: aiCoolNor 2,
    /// aiCoolNorRate 1.1 and a speed-up gives 2 × 1.1 × 0.33, about 0.73 seconds between normal
    /// attacks.
    /// </summary>
    private void _check_ai_atk()
    {
        // Attacking an invulnerable target is pointless, so the AI retreats to fear distance
        // instead.
        if (tarBest && tarBest.IsGodMode())
        {
            _set_ai_atk(-1);
            return;
        }

        if (buffVal[ATTR_STUN] > 0 || sheep)
        {
            _set_ai_atk(-1);
            return;
        }

        // In Normal state a queued combo follow-up (index 1 to 6) is stale, so it is cleared and a
        // fresh choice is made below.
        if (state == State.Normal && aiAttack > 0 && aiAttack < first_spc)
        {
            _set_ai_atk(-1);
        }

        // Keeps the current choice; mustAttack above -1 means an attack is already waiting for
        // _check_attack.
        if (aiAttack > -1 || mustAttack > -1) return;

        if (cool_start == null) return;

        //협동전이면 평타만 쓸 수 있도록 (2015-12-08)
        if (!_world.IsAssist || World.mainHero != this)
        {
            // Scans from the last skill down, so later skills win when several are ready.
            for (int i = cool_start.Length - 1; i > -1; i--)
            {
                // Monsters pass isAI true and so ignore skill energy; heroes must have enough.
                if (!CheckUseSkill(i, !IsHero))
                {
                    continue;
                }

                _set_ai_atk(first_spc + i);
                return;
            }
        }

        // Normal attacks come three times as often under the cooldown-down attribute or tuff mode.
        float curInterval = 1.0f;
        if (buffVal[ATTR_NORMAL_ATTACK_COOLTIME_DOWN] > 0 || IsTuffMode())
            curInterval = 0.33f;

        if (aiTimeLastNor + aiCoolNor * aiCoolNorRate * curInterval < timeSinceLevelLoad)
        {
            _set_ai_atk(0);
            // Rolls a new random factor for the next wait.
            aiCoolNorRate = UnityEngine.Random.Range(MIN_COOL_RATE, MAX_COOL_RATE);
        }
    }

    /// <summary>
    /// AI dodge: rolls when the roll cooldown is over and some opponent targeting this unit is in
    /// the active part of an attack. Example: a monster attack 1.5 long at position 0.6 has ratio
    /// 0.4, past its 0.4 start and below 0.66, so it counts.
    /// </summary>
    private void _check_roll(List<UnitBattle> listTar)
    {
        // Units without a roll clip never dodge.
        if (!IsExistAni(AniCat.Roll)) return;

        if (buffVal[ATTR_SLEEP] > 0 || buffVal[ATTR_FREEZE] > 0)
        {
            return;
        }

        // Roll cooldown is aiCoolAvoid scaled by its random factor, counted from the last roll.
        if (cool_start_avoid + aiCoolAvoid * aiCoolAvoidRate < timeSinceLevelLoad && !IsGodMode())
        {
            bool is_hit = false;
            foreach (UnitBattle unit in listTar)
            {
                if (unit.tarBest != this) continue; //타겟을 정한 상대방만

                float pos = unit.GetAniPos();
                float ratio = pos / unit.GetAniLength();
                // Heroes react from 0.1 into the attack, monsters from 0.4; the last third of the
                // animation is ignored.
                bool valid = pos > (unit.IsHero ? 0.1f : 0.4f) && ratio < 0.66f;

                if (unit.state != State.Attack) continue;
                if (!valid) continue;   // 시전동작이 시작되지 않았다.

                is_hit = true;
                break;
            }

            // Monsters always pass the energy check; heroes pay the dodge energy.
            if (is_hit && CheckSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge")))
            {
                UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge"));
                _set_ai_atk(-1);
                mustAttack = -1;

                //회피스킬 사용시 방향 정하기 (2015-12-11)
                if (ActionInfo.single.GetUnit(info.ActionID).smart_roll)
                {
                    Vector3 tar_pos = new Vector3(16.0f, 0.0f, 16.0f);
                    List<UnitBattle> temp_list = friendly ? _world.listEnemy : _world.listFriendly;
                    foreach (UnitBattle other in temp_list)
                    {
                        if (!other.gameObject.activeSelf) continue;
                        if (other == this) continue;

                        float curPotientialDist = Vector3.Distance(other.transform.localPosition, this.transform.localPosition);
                        if (curPotientialDist > 7.0f)
                        {
                            tar_pos = other.transform.localPosition;
                            break;
                        }
                    }

                    Vector3 tar_dir = tar_pos - this.transform.localPosition;
                    tar_dir.y = 0;
                    tar_dir.Normalize();
                    // acos of z gives 0 to 180 degrees and the sign comes from x; a direction of
                    // (-0.6, 0, 0.8) gives -36.87.
                    float angle = Mathf.Acos(tar_dir.z) * Mathf.Rad2Deg;
                    target_angle = tar_dir.x > 0 ? angle : -angle;
                }
                else
                {
                    // Without smart roll the dodge direction is random.
                    target_angle = UnityEngine.Random.Range(-180f, 180f);
                }

                // Speed 1 makes _adjust_angle snap to the new facing at once.
                speed_angle = 1.0f;
                _adjust_angle();
                // The Roll state turns on invulnerability and starts the avoid cooldown.
                ChangeState(State.Roll);
                aiCoolAvoidRate = UnityEngine.Random.Range(MIN_COOL_RATE, MAX_COOL_RATE);
            }
        }
    }

    /// <summary>
    /// Sets up AI handlers and cooldowns for the world type, adds trigger AI, and backdates the
    /// normal attack timer. Enemy level sets rateSenior; units with at most one default attack
    /// skill attack less often.
    /// </summary>
    private void _init_ai_state()
    {
        initTime = Time.unscaledTime;
        if (isAdventure)
        {
            update_ai_state[(int)AIState.Peace] = new OnState(AIStateAdventure);
        }
        else
        {
            update_ai_state[(int)AIState.Peace] = new OnState(AIStateSentry);
        }

        update_ai_state[(int)AIState.Angry] = new OnState(AIStateAngry);

        aiCoolNor = 0;
        // Roll cooldown default; the switch below overrides it per world type.
        aiCoolAvoid = COOL_ROLL_ADVENTURE;

        if (_world)
        {
            switch (_world.eWorldType)
            {
            case World.Type.Arena:
            case World.Type.MineRob:
                // Arena and MineRob use fixed team-versus cooldowns for both sides.
                aiCoolNor = COOL_NOR_VS_TEAM * (friendly ? 0.9f : 1.0f);
                aiCoolAvoid = COOL_ROLL_VERSUS;
                break;

            default:
            {
                if (!friendly)
                {
                    // Only enemies scale with level and get the world-specific cooldowns below.
                    int lv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
                    rateSenior = Mathf.Clamp(
                        (lv - 10.0f) / (GRADUATE_LV_JUNIOR - 10.0f)
                        , 0.0f, 1.0f);
                    switch (_world.eWorldType)
                    {
                    // These world types keep aiCoolNor at 0, so normal attacks are never delayed
                    // there.
                    case World.Type.Abyss:
                    case World.Type.PVP:
                    case World.Type.PK:
                    case World.Type.Combat:
                        break;
                    case World.Type.Battle:
                        aiCoolNor = ConfigMgrHelper.GetOldStaticConfig("HeroMonsterNormalAttackCooltime");
                        aiCoolAvoid = ConfigMgrHelper.GetOldStaticConfig("HeroMonsterRollCooltime");
                        break;
                    case World.Type.Raid:
                        aiCoolAvoid = COOL_ROLL_RAID;
                        break;
                    case World.Type.TeamRaid:
                        aiCoolAvoid = COOL_ROLL_RAID;
                        break;
                    case World.Type.GuildDun:
                        aiCoolNor = ConfigMgrHelper.GetOldStaticConfig("HeroMonsterNormalAttackCooltime") * 2.0f;
                        break;
                    }
                }
                break;
            }
            }
        }

        int monsterSkillCount = 0;
        List<int> skillList = ConfigMgrHelper.GetUnitSKill(info);

        for (int i = 0; i < skillList.Count; i++)
        {
            UnitSkill_config unitSkill = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skillList[i]) as UnitSkill_config;

            if (unitSkill.Type == SKILL_TYPE_DEFAULT_ATTACK)
            {
                monsterSkillCount += 1;
            }
        }

        // Units with at most one default-attack skill get 60 percent of the normal cooldown; the
        // def-in-attack penalty constant is reused as that factor.
        if (monsterSkillCount <= 1)
        {
            aiCoolNor *= PENALTY_TIME_DEF_IN_ATK;
        }

        // Backdates the timer by 40 percent of the cooldown, so the first normal attack comes
        // after about 60 percent of it; with aiCoolNor 2 and rate 1 that is 1.2 seconds.
        aiTimeLastNor = timeSinceLevelLoad - aiCoolNor * 0.4f;
        aiCoolNorRate = UnityEngine.Random.Range(MIN_COOL_RATE, MAX_COOL_RATE);
        aiCoolAvoidRate = UnityEngine.Random.Range(MIN_COOL_RATE, MAX_COOL_RATE);

        AddSmartAI();
    }

    /// <summary>
    /// Builds the trigger AI group from the monster config's pipe-separated id list; "-1" means
    /// none and non-numeric entries are skipped.
    /// </summary>
    private void AddSmartAI()
    {
        if (monsterInfo != null)
        {
            if (monsterInfo.TriggerAI.Equals("-1"))
            {
                return;
            }

            _aigroup = new TriggerAI.TriggerAIGroup(this);

            desire = 0;
            string[] trigger_ai_data = monsterInfo.TriggerAI.Split('|');

            foreach (string trigger_ai_uid in trigger_ai_data)
            {
                int trigger_id = 0;

                if (int.TryParse(trigger_ai_uid, out trigger_id))
                {
                    TrigAI_config trigger_info = ConfigMgr.getInstance().getByEntry<TrigAI_config>(trigger_id) as TrigAI_config;
                    TriggerAIBase ai_base = TriggerAI.TriggerAIGroup.CreateTriggerAI(trigger_info);

                    _aigroup.AddTriggerAI(ai_base);
                    // Each trigger keeps a back reference to its group.
                    ai_base._group = _aigroup;

                }
            }
        }
    }

    /// <summary>
    /// Forces an attack index into the AI choice; the AI carries it out when in reach.
    /// </summary>
    public void DoSkill(int index)
    {
        _set_ai_atk(index);
    }

    /// <summary>
    /// Picks stateFear from the monster's DefaultBehavior, a '_'-separated list of "behavior|rate".
    /// The first valid entry is taken, then a later one replaces it if its rate is at most a random
    /// 0 to 9999 and above the current rate. Example: "1|0_2|3000_4|7000" with roll 5000 ends on
    /// "2|3000", giving Right.
    /// </summary>
    private void SetStateFear()
    {
        Monster_config monsterInfo = ConfigMgr.getInstance().getByEntry<Monster_config>((short)unitInfo.m_sUnitID) as Monster_config;
        if (monsterInfo == null || monsterInfo.DefaultBehavior.Equals("-1") || monsterInfo.DefaultBehavior.Equals(string.Empty))
        {
            // Without config the unit sidesteps left or right at random.
            stateFear = (FearState)UnityEngine.Random.Range(0, 2);
            return;
        }

        int random_value = UnityEngine.Random.Range(0, 10000);

        string[] state_infos = monsterInfo.DefaultBehavior.Split('_');
        string behavior = string.Empty;
        foreach (string state_info in state_infos)
        {
            string[] state_rate = state_info.Split('|');
            if (state_rate.Length != 2)
            {
                continue;
            }

            int rate = 0;
            if (int.TryParse(state_rate[1], out rate))
            {
                // Behavior number 3 entries are skipped for units without a step-back clip.
                if (!existBackStep && int.Parse(state_rate[0]) == 3)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(behavior) || (rate <= random_value && rate > int.Parse(behavior.Split('|')[1])))
                {
                    behavior = state_info;
                }
            }
        }

        stateFear = (FearState)(int.Parse(behavior.Split('|')[0]) - 1);
    }

    /// <summary>
    /// Sets normal attack 0 as the AI choice.
    /// </summary>
    public void ResetAiAtk()
    {
        _set_ai_atk(0);
    }

    /// <summary>
    /// Takes an AniCat value, converts it to an attack index and tries to start it at once,
    /// ignoring the combo window.
    /// </summary>
    public void SetAiAtk(int atk)
    {
        mustAttack = atk - (int)AniCat.Atk0;
        _check_attack(true);
    }

    /// <summary>
    /// Stores an AI attack choice and derives the approach distance for it. -1 sets the fear
    /// distance; a normal index without its clip becomes -1. Monster AIDistance "a|b|c" overrides:
    /// the first part for nearest attacks, the second for fear and near attacks, the third for wide
    /// skills. Skills also restamp timeToSetAIAtk.
    /// </summary>
    private void _set_ai_atk(int atk)
    {
        // Values below -1 are ignored and leave the previous choice.
        if (atk < -1) return;

        if (atk > -1 && atk < first_spc && !IsExistAni((UnitBase.AniCat)((int)AniCat.Atk0 + atk)))
        {
            atk = -1;
        }

        aiAttack = atk;

        if (atk == -1)
        {
            isOutofRange = true;

            if (IsHero)
            {
                aiAttackRange = DISTANCE_FEAR_HERO;
            }
            else
            {
                aiAttackRange = DISTANCE_FEAR_MONSTER;

                string[] dist = null;
                if (monsterInfo != null && !monsterInfo.AIDistance.Equals("-1"))
                {
                    dist = monsterInfo.AIDistance.Split('|');
                    aiAttackRange = float.Parse(dist[1]);
                }
            }
        }
        else
        {
            // Coming back in range after fear, a new sidestep direction is picked; a hero set to
            // Stop sidesteps anyway with chance rateSenior × 0.75, so 75 percent at full
            // seniority.
            if (isOutofRange)
            {
                SetStateFear();
                if (IsHero && stateFear == FearState.Stop)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < rateSenior * 0.75f)
                    {
                        stateFear = (FearState)UnityEngine.Random.Range(0, 2);
                    }
                }

                // In the tutorial the unit stands still two times in three.
                if (_world.isTutorial && UnityEngine.Random.Range(0f, 1f) < 0.67f)
                {
                    stateFear = FearState.Stop;
                }
            }

            isOutofRange = false;

            string[] dist2 = null;
            if (monsterInfo != null && !monsterInfo.AIDistance.Equals("-1"))
            {
                dist2 = monsterInfo.AIDistance.Split('|');
            }

            int idxSkill = 0;
            UnitSkill_config skillCfg = null;
            if (atk < first_spc)
            {
                idxSkill = atk;
                // Only logs; the index is still used below.
                if (idxSkill > atk_info.Count - 1)
                {
                    GameDebug.LogError("idxSkill  " + idxSkill);
                }
                
                skillCfg = atk_info[idxSkill];
            }
            else if (atk >= first_spc)
            {
                idxSkill = atk - first_spc;
                if (idxSkill > skill_info.Count - 1)
                {
                    GameDebug.LogError("idxSkill  " + idxSkill);
                }
                skillCfg = skill_info[idxSkill];
                timeToSetAIAtk = timeSinceLevelLoad;
            }

            if (skillCfg != null)
            {
                if (skillCfg.NearestAttack)
                {
                    aiAttackRange = DISTANCE_RANGE_NEAREST;
                    if (dist2 != null)
                    {
                        aiAttackRange = float.Parse(dist2[0]);
                    }
                }
                else
                {
                    // Non-default skills count as out of range, so the unit stops sidestepping now
                    // and re-rolls fear on its next choice.
                    isOutofRange = skillCfg.Type != SKILL_TYPE_DEFAULT_ATTACK;
                    // Normal attacks read their event from Atk0 + index, skills from Atk00 + skill
                    // index.
                    int idxEvt = atk < first_spc ? (int)AniCat.Atk0 + atk : (int)AniCat.Atk00 + idxSkill;
                    aiAttackRange = (aniEvt[idxEvt] != null) ? aniEvt[idxEvt].range : 0;

                    if (skillCfg.RangeType == RANGE_TYPE_WIDE)
                    {
                        aiAttackRange = DISTANCE_RANGE_SHOOT;
                        if (dist2 != null)
                        {
                            aiAttackRange = float.Parse(dist2[2]);
                        }
                    }
                    else if(skillCfg.RangeType == RANGE_TYPE_SHOOT_TO_ORIGIN)
                    {
                        aiAttackRange = DISTANCE_RANGE_ORIGIN;
                    }
                    else if (aiAttackRange == 0)
                    {
                        aiAttackRange = isOutofRange ? DISTANCE_RANGE_BUFF : DISTANCE_RANGE_NEAR;
                        if (!isOutofRange && dist2 != null)
                        {
                            aiAttackRange = float.Parse(dist2[1]);
                        }
                    }

                    if (isOutofRange == true)
                    {
                        stateFear = FearState.Stop;
                    }
                }

            }
            
        }
    }

    /// <summary>
    /// Peaceful route walking: goes angry once a nearest target exists, otherwise walks to the
    /// world's next route point and flags the zone exit on arrival.
    /// </summary>
    private void AIStateAdventure()
    {
        if (state != State.Normal) return;
        if (tarNearest != null && World.timeToEntranceZone + 1.0f < timeSinceLevelLoad)// 1.0f secs for 'step' animation
        {
            aiState = AIState.Angry;
            auto_moving = false;
            auto_moving_final = false;
            _world.alreay_exit_zone = false;
            return;
        }
        if (!auto_moving)
        {
            // Units outside zones stop once the last zone has been reached.
            if (zone == -1 && _world.IsLastZoneArrived())
            {
                return;
            }
            Vector2 pos;
            if (_world.TryNextPoint(_world.alreay_exit_zone, out pos))
            {
                StartMoveToFinal(pos, ExitZone);
            }
        }
    }

    /// <summary>
    /// Main AI mood. In Normal it picks an attack, keeps distance with hysteresis and steers or
    /// sidesteps; in Attack it chains combo hits, finishes charges and follows free moves; in Pain
    /// it shortens timers for senior units. Example: a monster with range 1.5 and DistFar 3.5 stops
    /// walking inside 1.5 but only starts walking again beyond 5.0.
    /// </summary>
    private void AIStateAngry()
    {
        if (state == State.Normal)
        {
            _check_ai_atk();
            mustMoving = false;
            UnitBattle target = tarBest ? tarBest : tarNearest;
            if (target == null || target.state == State.Die)
            {
                aiState = AIState.Peace;
                return;
            }

            // Same step-animation test StateNormal uses before _Move; it feeds the hysteresis
            // below.
            bool attacking = IsStepAni(UnitBase.AniCat.Max);

            Vector2 tar_pos = target.CheckFakePos(this)
                    ? new Vector2(target.fake_pos.localPosition.x, target.fake_pos.localPosition.z)
                    : target.GetPos();

            Vector2 pos_auto = Vector2.zero;

            // Heroes may steer to a world-provided auto position instead of straight at the
            // target.
            if (IsHero)
            {
                pos_auto = tar_pos;
                World.single.GetAutoPos(ref pos_auto);
            }

            Vector2 diff = tar_pos - GetPos();
            float dist = diff.magnitude;

            const float buffer_margin = 3.5f;
            float dist_buffer = buffer_margin;
            if (monsterInfo != null)
                dist_buffer = monsterInfo.DistFar;

            float dist_attack = 0;
            float dist_enough = 0;
            float dist_attack_org = 0;

            // Sum of hit radii; the reach used when no attack range is set.
            float hit_range = target.radiusHit + radiusHit;
            if (IsHero)
            {
                // Heroes add their own radius to the attack range, or use hit range plus 0.5 when
                // no range is set.
                dist_attack = aiAttackRange > 0f ? aiAttackRange + this.radiusHit : hit_range + 0.5f;
                dist_enough = dist_attack + dist_buffer;
                dist_attack_org = dist_attack;
            }
            else
            {
                dist_attack = aiAttackRange > 0f
                    ? aiAttackRange
                    : hit_range;
                dist_enough = dist_attack + dist_buffer;
                dist_attack_org = dist_attack;
            }
            
            bool far = dist > dist_enough;
            bool close = dist < dist_attack;

            // While already stepping, walk until in reach; while standing, walk only once beyond
            // dist_enough.
            mustMoving = attacking ? dist > dist_attack : far;
            // A pending attack out of reach forces walking.
            if (mustAttack > 0 && dist > dist_attack_org)
            {
                mustMoving = true;
            }

            // The auto position only changes steering; distances above were measured to the real
            // target.
            if (pos_auto != Vector2.zero)
            {
                tar_pos = pos_auto;
                diff = tar_pos - GetPos();
            }

            AngleToTarget(tar_pos, false);
            {
                // In reach with an attack chosen: hand it to mustAttack, face the target at once
                // and clear the AI choice; _check_attack starts it from StateNormal.
                if (aiAttack >= 0 && !mustMoving)
                {
                    mustAttack = aiAttack;
                    speed_angle = 1.0f;
                    _adjust_angle();
                    _set_ai_atk(-1);
                }
                else
                {
                    if (mustMoving)
                    {
                        mustMoveBack = false;
                        
                        float randAng = 0f;
                        // Sidestep only while no attack is ready and nothing is pending; Right is
                        // +80 degrees, other fear values -80.
                        if (stateFear != FearState.Stop && isOutofRange && (mustAttack == -1) )
                        {
                            randAng = stateFear == FearState.Right ? 80f : -80f;
                        }
                        // Too close: units with a step-back clip retreat facing the target (offset
                        // by 60 percent of the sidestep), others turn away from the target.
                        if (close)
                        {
                            if (existBackStep && stateFear == FearState.Back)
                            {
                                AngleToTarget(tar_pos, 0f);
                                mustMoveBack = true;
                            }
                            else if (existBackStep)
                            {
                                AngleToTarget(tar_pos, randAng * PENALTY_TIME_DEF_IN_ATK);
                                mustMoveBack = true;
                            }
                            else
                            {
                                AngleToTarget(GetPos() - diff, randAng);
                            }
                        }
                        else if (IsHero)
                        {
                            // GetPos() - diff lies opposite the target, and approachDir adds about
                            // 180 degrees, so heroes head back toward the target with a random
                            // spread of up to ±60 × rateSenior.
                            AngleToTarget(GetPos() - diff, GetApproachDir());   //랜덤 접근 (2015-12-11)
                        }
                    }

                    // Slow turning while the walk decision matches the current animation and no
                    // attack is chosen; otherwise the turn snaps.
                    if (mustMoving == attacking && aiAttack < 0)
                    {
                        speed_angle = 0.1f;
                    }
                    else
                    {
                        speed_angle = 1.0f;
                    }
                }
            }

            // Only heroes and raid bosses dodge.
            if ((isBoss && grid.for_raid) || IsHero)
            {
                List<UnitBattle> listTar = friendly ? (PagePlayDungeon.obj ? _world.listEnemyZone : _world.listEnemy) : _world.listFriendly;
                _check_roll(listTar);
            }
        }
        else if (state == State.Attack)
        {
            // Starting Atk0 restarts the normal attack cooldown.
            if (cat == AniCat.Atk0) aiTimeLastNor = timeSinceLevelLoad;

            // During a free move the unit keeps walking toward tarBest.
            float delta_time_game = timeSinceLevelLoad - timeStartToFreeMove;
            if (delta_time_game < timeLengthToFreeMove && tarBest)
            {
                AngleToTarget(tarBest.GetPos(), false);
                mustMoving = true;
            }

            delta_time_game = timeSinceLevelLoad - timeStartEvt;
            // A charge ends when its time runs out, the target starts its own attack, or no
            // opponents remain; the roll cooldown is held at its start while charging.
            if (IsCharging())
            {
                List<UnitBattle> listTar = friendly ? (PagePlayDungeon.obj ? _world.listEnemyZone : _world.listEnemy) : _world.listFriendly;
                if (delta_time_game >= timeEndCharge)
                {
                    EndCharge(delta_time_game);
                }
                else if (tarBest && tarBest.state == State.Attack)
                {
                    EndCharge(delta_time_game);
                }
                else if (listTar.Count == 0)
                {
                    EndCharge(delta_time_game);
                }
                cool_start_avoid = timeSinceLevelLoad;
            }

            //AI Collaboration
            if ((int)cat >= (int)AniCat.Atk0 && (int)cat < (int)AniCat.Atk0 + LAST_NORMAL_ATK)
            {
                List<UnitBattle> listTar = friendly ? (PagePlayDungeon.obj ? _world.listEnemyZone : _world.listEnemy) : _world.listFriendly;

                _check_roll(listTar);

                Vector3 cur_dir = this.transform.TransformDirection(Vector3.forward);
                cur_dir.y = 0;
                cur_dir.Normalize();

                bool valid = false;
                for (int i = 0; i < listTar.Count; i++)
                {
                    Vector3 tar_pos = (listTar[i].fake_pos == null) ? listTar[i].transform.localPosition : listTar[i].fake_pos.localPosition;
                    Vector3 tar_dir = tar_pos - this.transform.localPosition;
                    tar_dir.y = 0;
                    tar_dir.Normalize();
                    if (Vector3.Angle(cur_dir, tar_dir) <= 60.0f)
                    {
                        valid = true;
                        break;
                    }
                }

                if (listTar.Count > 0 && valid)
                {
                    // Queues the next combo index; _check_attack(false) waits for time_to_combo
                    // before starting it.
                    _set_ai_atk((int)cat - (int)AniCat.Atk0 + 1);
                    mustAttack = aiAttack;
                    _check_attack(false);
                }
            }

            timeToSetAIAtk = timeSinceLevelLoad;
        }
        else if (state == State.Pain && cat == UnitBase.AniCat.Pain && hp > 0)
        {
            // In pain, senior units recover their attack and roll timers faster: at rateSenior 1
            // each second of pain makes them ready 0.4 seconds sooner.
            aiTimeLastNor -= 0.4f * Time.deltaTime * rateSenior;
            cool_start_avoid -= 0.4f * Time.deltaTime * rateSenior;

            // Struct-move units may attack straight out of pain.
            if (structMove)
            {
                _check_ai_atk();
                if (aiAttack >= 0)
                {
                    mustAttack = aiAttack;
                    _set_ai_atk(-1);
                    _check_attack(true);
                }
            }
        }
    }

    /// <summary>
    /// Waits until a target is near, then turns angry; monsters restart every skill cooldown at
    /// that moment so they cannot open with a skill.
    /// </summary>
    private void AIStateSentry()
    {
        if (tarNearest == null)
        {
            return;
        }

        aiState = AIState.Angry;
        // Keeps animating off screen once in combat.
        GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
        if (!IsHero)
        {
            for (int i = 0; i < skill_info.Count; i++)
            {
                cool_start[i] = timeSinceLevelLoad;
            }
        }
    }

    /// <summary>
    /// True once the unit is awake and sees the whole field.
    /// </summary>
    bool activeView = false;
    public bool ActiveView { get { return activeView; } set { activeView = value; } }

    /// <summary>
    /// Wakes every dormant unit in the enemy zone list that shares this unit's zone and is within
    /// the grid's AI view distance.
    /// </summary>
    private void ActiveAIView()
    {
        List<UnitBattle> listFriendly = World.single.listEnemyZone;
        UnitBattle unitChecking = null;

        for (int i = 0; i < listFriendly.Count; i++)
        {
            unitChecking = listFriendly[i];
            if (unitChecking.ActiveView == false
                && zone == unitChecking.zone
                && Vector2.Distance(unitChecking.GetPos(), this.GetPos()) <= World.grid.ActiveAIView)
            {
                unitChecking.ActiveView = true;
            }
            
        }
    }

    /// <summary>
    /// Arrival callback used by AIStateAdventure.
    /// </summary>
    private void ExitZone()
    {
        _world.alreay_exit_zone = true;
    }

    /// <summary>
    /// Returns an approach offset near 180 degrees, re-rolled every 1 to 2 seconds; spread is ±60 ×
    /// rateSenior.
    /// </summary>
    private float GetApproachDir()
    {
        if (updateApproachDirTime + nextUpdateApproachDir < timeSinceLevelLoad)
        {
            approachDir = UnityEngine.Random.Range(-60f, 60f) * rateSenior + 180f;
            updateApproachDirTime = timeSinceLevelLoad;
            nextUpdateApproachDir = UnityEngine.Random.Range(1f, 2f);
        }
        return approachDir;
    }

    /// <summary>
    /// AI update: halted while the unit brain is off, during loading or the battle title, before
    /// the start delay or when stopped; then the mood handler and trigger AI run.
    /// </summary>
    void UpdateAI()
    {
        if (!World.enableUnitBrain) return;

        // While halted the unit is also kept from walking.
        if (PageLoading.obj != null || PageBattleTitle.obj != null || Time.unscaledTime < initTime + FIRST_DELAY_AI || stopAI)
        {
            mustMoving = false;
            return;
        }

        if (CheckPlayAIAni()) return;

        if (update_ai_state[(int)aiState] != null)
        {
            update_ai_state[(int)aiState]();
        }

        if (_aigroup != null)
        {
            _aigroup.Update();
        }
    }

    /// <summary>
    /// Tutorial coroutine: after 0.4 seconds it resets the world and effects; at tutorial steps 2
    /// and 3 it shows the talk box and forces the first skill after a frame.
    /// </summary>
    public IEnumerator SetTutorialAction()
    {
        float time = 0.4f;
        yield return new WaitForSeconds(time);

        World.single.BackToInit();
        EffectSys.EffManager.single.RemoveAll();

        if (TalkBoxMgr.single.TutorialIndex == 3 || TalkBoxMgr.single.TutorialIndex == 2)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eTutorialBattle, "Tutorial" + TalkBoxMgr.single.TutorialIndex, false, null);
            yield return new WaitForEndOfFrame();
            _set_ai_atk(first_spc);
            mustAttack = aiAttack;
            _check_attack(true);
        }

        StopCoroutine(World.single.unitBoss.SetTutorialAction());
    }

    /// <summary>
    /// Applies the pad direction only while walking; heroes turn instantly.
    /// </summary>
    public void AdjustPadToAngle()
    {
        if (mustMoving)
        {
            if (IsHero)
            {
                speed_angle = 1.0f;
            }
            target_angle = anglePad;
        }
    }

    /// <summary>
    /// Decides whether a UI button is accepted. During talk-box input lock only SkillC, Roll and
    /// Def pass. Stun, sleep or freeze block attack, skills, Def and Roll; silence, freeze, root,
    /// tag ban or a tag/pain/die state block tagging.
    /// </summary>
    public bool CheckInputFromUI(int btn)
    {
        if (!World.enableUnitBrain) return false;
        if (TalkBoxMgr.single.NoInput())
        {
            return btn == (int)ButtonState.SkillC || btn == (int)ButtonState.Roll || btn == (int)ButtonState.Def;
        }

        ButtonState btnState = (ButtonState)btn;

        if (buffVal[ATTR_STUN] > 0 || buffVal[ATTR_SLEEP] > 0 || buffVal[ATTR_FREEZE] > 0)
        {
            if (btnState == ButtonState.Atk || btnState == ButtonState.SkillA || btnState == ButtonState.SkillB || btnState == ButtonState.SkillC || btnState == ButtonState.Def || btnState == ButtonState.Roll)
            {
                return false;
            }
        }

        if (buffVal[ATTR_SILENCE] > 0 || buffVal[ATTR_FREEZE] > 0
            || buffVal[ATTR_ROOT] > 0 || buffVal[ATTR_FORBID_TAG] > 0
            || IsAvoidUnableState())
        {
            if (btnState == ButtonState.TagToA || btnState == ButtonState.TagToB)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Pad input; any movement while on auto hands control back to the user.
    /// </summary>
    public void InputFromPad(bool moving, float angle = 0f)
    {
        if (TalkBoxMgr.single.NoInput())
        {
            moving = false;
        }
        mustMoving = moving;
        if (moving)
        {
            anglePad = angle;

            moving_after_auto = true;
            if (control_by == ControlBy.AI)
            {
                this.ToggleAuto();
            }
        }
    }

    /// <summary>
    /// Records an accepted button; pressing one while on auto hands control back to the user.
    /// </summary>
    public void InputFromUI(int btn)
    {
        if (!CheckInputFromUI(btn)) return;

        btnState = (ButtonState)btn;
        if (control_by == ControlBy.AI)
        {
            moving_after_auto = false;
            this.ToggleAuto();
        }
    }

    /// <summary>
    /// Shared across units: uid of the single next-direction arrow effect, -1 if none.
    /// </summary>
    public static int uidEffDir = -1;

    /// <summary>
    /// Per-frame main hero upkeep: switches between user and auto control for the world's auto
    /// flag, plays the charge sound, updates cooldown buttons, and places the next-direction arrow.
    /// </summary>
    public void UpdateMainHero()
    {
        if (PagePlayMoving.obj == null) return;

        if (btnState != ButtonState.None || mustMoving)
        {
            // Static, so it tracks the last input of whichever unit is the main hero.
            timeToLastNormal = Time.unscaledTime;
        }
        
        if (!PageLoading.obj)
        {
            if (Watcher.IsEnableProcess(uid))
            {
                if (_world.IsAuto)
                {
                    if (control_by == ControlBy.User)
                    {
                        // Returns to auto only once the user has been idle for 0.5 seconds (or
                        // last moved before auto), has no pending attack and holds no button.
                        if (!moving_after_auto || timeToLastNormal + 0.5f < Time.unscaledTime)
                        { 
                            if (mustAttack < 0 && btnState == ButtonState.None)
                            {
                                // In raids auto stays off until the Watcher is activated.
                                if (grid.for_raid && !Watcher.activated)
                                {
                                    return;
                                }
                                this.ToggleAuto();
                            }
                        }
                    }
                }
                else
                {
                    if (control_by == ControlBy.AI)
                    {
                        this.ToggleAuto();
                    }
                }

                _world.CheckPartyAuto(uid);
            }
            else
            {
                _world.CheckReportAuto();
            }
        }

        // The charge sound repeats every 0.2 seconds.
        if (IsCharging() && timeChargeSound <= Time.unscaledTime)
        {
            ContainerSys.SoundContainer.single.Play("accpower");
            timeChargeSound = Time.unscaledTime + 0.2f;
        }

        // Cool Time
        if (cool_start != null)
        {
            for (int idx = 0; idx < cool_start.Length; ++idx)
            {
                // Skill i is shown on button Skill0 + i.
                UpdateCooltime((SkillButton.Type)((int)SkillButton.Type.Skill0 + idx), cool_start[idx], coolRemains[idx]);
            }

            UpdateCooltime(SkillButton.Type.Avoid, cool_start_avoid, AVOID_COOLTIME);
            UpdateCooltime(SkillButton.Type.Defence, cool_start_defence, DEFENCE_COOLTIME);
        }

        // Once RemoveNextDir is set the arrow is no longer drawn.
        if (RemoveNextDir) return;

        Vector2 a, b;
        if (_world.IsShowNextDir(out b, out a))
        {
            if (trEffDir)
            {
                Vector2 dir = a - GetPos();
                Vector3 tmp = (Vector3)(b - GetPos());
                float dist = tmp.magnitude;
                // The arrow moves out from the unit as it nears the out point: 4 units or more
                // gives lerp 0, 2 units gives 0.5 and rate 0.6.
                float lerp = Mathf.Max(0.0f, 1.0f - dist * 0.25f);

                float rate = Mathf.Min(lerp * 1.2f, 1.0f);

                rate_good = rate;

                trEffDir.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(b.x, this.transform.localPosition.y, b.y), lerp);
                trEffDirDist.localPosition = Vector3.forward * (1.0f - rate) * 3;
                float angle = Mathf.Acos(dir.normalized.y) * Mathf.Rad2Deg;
                float tAngle = dir.x > 0 ? angle : 360f - angle;
                Vector2 diff = a - b;
                diff.Normalize();
                // Blends from pointing along the first direction to the direction between the two
                // points as rate rises.
                trEffDir.localRotation = 
                    Quaternion.Lerp(
                        Quaternion.Euler(0, tAngle, 0)
                        , Quaternion.FromToRotation(Vector3.forward, new Vector3(diff.x, 0, diff.y))
                        , rate
                    );
            }
            else
            {
                // The arrow is created on the first frame it is needed and positioned from the
                // next frame on.
                EffectSys.Effect newEff = EffManager.single.Add("nextdir", transform.localPosition);
                uidEffDir = newEff.uid;

                trEffDir = newEff.transform.FindChild("Starter");
                trEffDirDist = newEff.GetChild("dist").transform;
            }
        }
        else
        {
            if (uidEffDir != -1)
            {
                EffManager.single.RemoveEff(uidEffDir);
                trEffDir = null;
                uidEffDir = -1;
            }
        }
    }
    /// <summary>
    /// Once true, UpdateMainHero stops drawing the arrow.
    /// </summary>
    public bool RemoveNextDir { get { return removeNextDir; } set { removeNextDir = value; } }
    private bool removeNextDir = false;

    /// <summary>
    /// Removes the arrow and sets RemoveNextDir, but only when an arrow exists.
    /// </summary>
    public void ForceRemoveNextDir()
    {
        if (uidEffDir != -1)
        {
            EffManager.single.RemoveEff(uidEffDir);
            trEffDir = null;
            uidEffDir = -1;
            RemoveNextDir = true;
        }
    }

    public static Transform trEffDir = null;
    public static Transform trEffDirDist = null;
    public float rate_good = 0;

    /// <summary>
    /// Sends one button's cooldown to the UI: fill is elapsed / cooltime capped at 1, and the
    /// remaining time is rounded up to whole seconds, or to tenths below 1 second. Example:
    /// cooltime 8, elapsed 7.35 shows 0.7; elapsed 3.2 shows 5.
    /// </summary>
    private void UpdateCooltime(SkillButton.Type type, float start, float cooltime)
    {
        if (PagePlayAtk.obj == null) return;

        float elapsed = timeSinceLevelLoad - start;
        float cooltimeRate = Mathf.Min(1.0f, cooltime == 0.0f ? 1.0f : elapsed / cooltime);
        float fElapsed = cooltime - elapsed;
        if (fElapsed < 1f)
        {
            float maxRemainTime = Mathf.CeilToInt(fElapsed * 10) / 10f;
            PagePlayAtk.obj.UpdateCooltime(type, cooltimeRate, maxRemainTime);
        }
        else
        {
            PagePlayAtk.obj.UpdateCooltime(type, cooltimeRate, Mathf.CeilToInt(fElapsed));
        }
    }

    /// <summary>
    /// Set in Start when a step-back clip exists.
    /// </summary>
    bool existBackStep = false;

    /// <summary>
    /// User update: summoned helpers take no input; otherwise input runs only where the Watcher
    /// allows this unit to be processed.
    /// </summary>
    void UpdateControl()
    {
        if (summoned) return;

        if (Watcher.IsEnableProcess(uid))
        {
            ProcessInput();
        }
    }

    /// <summary>
    /// When set, Update applies free movement for units not processed locally.
    /// </summary>
    public bool mustFreeMoving = false;

    /// <summary>
    /// True until a soft position arrives; while dirty, soft move does not steer.
    /// </summary>
    private bool isDirty = true;
    private Vector2 simulatedPos = Vector2.zero;

    /// <summary>
    /// Soft move applies only to remote heroes that are idle or stepping.
    /// </summary>
    private bool IsEnableSoftMove()
    {
        if (Watcher.IsEnableProcess(uid)) return false;
        if (IsHero == false) return false;
        if (cat != AniCat.Nor && cat != AniCat.Step) return false;
        return true;
    }

    /// <summary>
    /// Receives a position for a remote unit; eligible heroes steer toward it smoothly, others
    /// snap.
    /// </summary>
    public void SetPosSoft(Vector2 pos, AniCat cat)
    {
        if (!IsEnableSoftMove())
        {
            SetPos(pos);
            return;
        }

        isDirty = false;
        simulatedPos = pos;
        simulateAngle = adjusted_angle;
        simulatedMove = (cat == AniCat.Step);
    }

    private float simulateAngle = 0;
    private bool simulatedMove = false;

    /// <summary>
    /// Steers a remote hero toward its soft position and switches between idle and step animations;
    /// StateNormal's _Move does the actual walking.
    /// </summary>
    private void _update_soft_move()
    {
        if (!IsEnableSoftMove())
        {
            isDirty = true;
            return;
        }

        if (simulatedMove)
        {
            _MoveSimulate();
        }

        if (isDirty) return;
        Vector2 curPos = GetPos();

        // Within 0.05 of the target and not simulating movement, the unit stops stepping.
        if (!simulatedMove && (simulatedPos - curPos).magnitude < SMALL_DISTANCE)
        {
            if (cat == AniCat.Step)
            {
                PlayAnimation(AniCat.Nor);
            }
            return;
        }

        if (cat == AniCat.Nor) 
        {
            PlayAnimation(AniCat.Step);
        }

        AngleToTarget(simulatedPos, true);
    }

    /// <summary>
    /// Dead-reckons the remote position along the last facing at move speed (4.5 as a sheep) and
    /// pulls it back inside the road.
    /// </summary>
    private void _MoveSimulate()
    {
        float fRad = simulateAngle * Mathf.Deg2Rad;
        float fSpd = this.sheep ? 4.5f : this.moveSpeed;
        Vector2 dt = new Vector2(Mathf.Sin(fRad), Mathf.Cos(fRad)) * Time.deltaTime * fSpd * this.scale;

        simulatedPos += dt;

        Vector2 delta;
        if (grid.CheckAtRoad(this.zone, this.simulatedPos, this.radiusRoad, out delta))//경계선 안에 넘어 왔을때 경계선 가까운 곳으로 도로돌림
        {
            simulatedPos += delta;
        }
    }

    /// <summary>
    /// Every write also starts and ends HP range trigger skills, even when the value is unchanged.
    /// </summary>
    public float hp
    {
        get
        {
            return _hp;
        }
        set
        {
            _hp = value;

            TriggerSkillStart(JDict.TriggerSkillType.ByHPRangeSection);
            TriggerSkillEnd(JDict.TriggerSkillType.ByHPRangeSection);
        }
    }

    public float Shield
    {
        get { return shield; }
        // Negative values are stored as 0.
        set { shield = Mathf.Max(value, 0f); }
    }

    /// <summary>
    /// Changes skill energy: friendly tutorial units gain double and lose half; gains are scaled by
    /// the world's riot ratio and capped at the maximum, losses floor at 0. Example: max 100,
    /// current 90, +20 gives 100.
    /// </summary>
    public void AddSkillEnergy(float add)
    {
        if (_world.isTutorial && friendly)
        {
            add *= add > 0f ? 2f : 0.5f;
        }

        if (add > 0f)
        {
            add *= _world.riotRatio;
            CurSkillEnergy = Mathf.Min(CurSkillEnergy + add, maxSkillEnergy);
        }
        else
        {
            CurSkillEnergy = Mathf.Max(CurSkillEnergy + add, 0f);
        }

        RefreshSkillButton();
    }

    /// <summary>
    /// Applies one HP change buff on its own timer. The enum is cast directly to a buffVal index,
    /// so its values must match the ATTR_ indexes. Example with a 5 second interval: the first tick
    /// comes 0.5 seconds after starting, and a late tick at elapsed 5.3 leaves 0.3 seconds carried
    /// over.
    /// </summary>
    public void ChangeHpByBuff(LJAttrTypeEnum changeType)
    {
        if (Died()) return;

        if (changeType != LJAttrTypeEnum.ChangeHP && changeType != LJAttrTypeEnum.ChangeHP_Per5s && changeType != LJAttrTypeEnum.ChangeHpByRatio)
        {
            return;
        }

        // Ratio buffs are a fraction of max HP.
        float amount = changeType == LJAttrTypeEnum.ChangeHpByRatio
            ? BattleBuffUtil.RealBuffVal(buffVal[(int)changeType]) * hpMax
            : buffVal[(int)changeType];

        // Friendly units take no buff HP change in the tutorial.
        if (_world.isTutorial && friendly)
        {
            amount = 0f;
        }

        // Zero amount also stops the timer, so a later buff starts fresh.
        if (amount == 0f)
        {
            buffChangeTick[(int)changeType] = 0f;
            return;
        }

        float interval = 1f;
        if (buffInterval[(int)changeType] > 0f)
        {
            interval = buffInterval[(int)changeType];
        }

        if (buffChangeTick[(int)changeType] == 0f)
        {
            // Backdating by interval − 0.5 makes the first tick land half a second after the buff
            // appears.
            buffChangeTick[(int)changeType] = timeSinceLevelLoad - (interval - 0.5f);
        }

        float elapsed = timeSinceLevelLoad - buffChangeTick[(int)changeType];
        if (elapsed < interval) return;

        // Keeps the leftover time so ticks stay on schedule after a late frame.
        buffChangeTick[(int)changeType] = timeSinceLevelLoad - Mathf.Repeat(elapsed, interval);

        if (amount != 0f)
        {
            ChangeHP(amount, true);
            hp_sp_ticked = true;

            // Damage over time to friendly non-assist units is reported to the world as a fraction
            // of max HP.
            if (friendly && amount < 0f && !IsAssist)
            {
                _world.AddDamageRate(-amount / hpMax);
            }

            if (PagePlay.obj && gameObject.activeSelf)
            {
                Vector3 pos = transform.localPosition;
                pos.y += height * 0.5f;
                // Shows the tick as a floating number at mid height.
                PagePlay.obj.AddDamage(pos, (int)amount, friendly, false, false, false, false, false);
            }
        }
    }

    /// <summary>
    /// Skill energy counterpart of ChangeHpByBuff with the same timing rules.
    /// </summary>
    public void ChangeSpByBuff(LJAttrTypeEnum changeType)
    {
        if (Died()) return;

        if (changeType != LJAttrTypeEnum.SkEnergyChange && changeType != LJAttrTypeEnum.SkEnergyChange_Per5s)
        {
            return;
        }

        float amount = buffVal[(int)changeType];
        if (amount == 0f)
        {
            buffChangeTick[(int)changeType] = 0f;
            return;
        }

        float interval = 1f;
        if (buffInterval[(int)changeType] > 0f)
        {
            interval = buffInterval[(int)changeType];
        }

        if (buffChangeTick[(int)changeType] == 0f)
        {
            buffChangeTick[(int)changeType] = timeSinceLevelLoad - (interval - 0.5f);
        }

        float elapsed = timeSinceLevelLoad - buffChangeTick[(int)changeType];
        if (elapsed < interval) return;

        buffChangeTick[(int)changeType] = timeSinceLevelLoad - Mathf.Repeat(elapsed, interval);

        if (amount != 0f)
        {
            AddSkillEnergy(amount);
            hp_sp_ticked = true;
        }
    }

    /// <summary>
    /// Treats zero HP as dead even before the Die state is set.
    /// </summary>
    public bool Died()
    {
        return hp <= 0f || state == State.Die;
    }

    /// <summary>
    /// Each change type has its own timer slot, so all five can tick independently.
    /// </summary>
    public void ChangeHpSpByBuff()
    {
        ChangeHpByBuff(LJAttrTypeEnum.ChangeHP);
        ChangeHpByBuff(LJAttrTypeEnum.ChangeHP_Per5s);
        ChangeHpByBuff(LJAttrTypeEnum.ChangeHpByRatio);
        ChangeSpByBuff(LJAttrTypeEnum.SkEnergyChange);
        ChangeSpByBuff(LJAttrTypeEnum.SkEnergyChange_Per5s);
    }

    /// <summary>
    /// Monsters never run out; heroes add tag energy for tagIdx above 0. The check uses the
    /// undiscounted cost, while UseSkillEnergy applies the use-decrease attribute.
    /// </summary>
    public bool CheckSkillEnergy(float use, int tagIdx = 0)
    {
        if (!IsHero) return true;

        use += GetAdditionalTagEnergy(tagIdx);
        return CurSkillEnergy >= use;
    }

    /// <summary>
    /// Carries energy over from the unit tagging out; the setter fires SP trigger skills.
    /// </summary>
    public void ContinueSkillEnergy(UnitBattle prevUnit)
    {
        GameDebug.Log("Continue Skill Energy(" + prevUnit.CurSkillEnergy.ToString() + ")");
        CurSkillEnergy = prevUnit.CurSkillEnergy;
        maxSkillEnergy = prevUnit.maxSkillEnergy;
    }

    /// <summary>
    /// Chance for an abnormal effect: hit ratio times (1 − immunity) times (1 − level gap term);
    /// only a higher target level reduces it. Example: if the two RealBuffVal terms come out as
    /// 0.25 and 0.1, a 0.8 hit ratio becomes 0.8 × 0.75 × 0.9 = 0.54.
    /// </summary>
    public float GetAbStateRatio(UnitBattle target, JDict.AbStateInfo abStateAtk)
    {
        if (null == target || target.buffVal == null || abStateAtk == null)
        {
            return 0f;
        }

        // Type 0 effects ignore immunity.
        if (abStateAtk.m_type == 0)
        {
            return abStateAtk.m_hitRatio;
        }

        // Specific immunity and general abnormal immunity add up.
        float immune = target.buffVal[(int)abStateAtk.m_immuneType] + target.buffVal[ATTR_IMMUNE_ABNORMAL];
        if (JDict.AbStateInfo.IsAbnormalControls(abStateAtk.m_type))
        {
            // Control effects use control immunity instead when it is larger.
            immune = Mathf.Max(immune, target.buffVal[ATTR_IMMUNE_CONTROL]);
        }

        int lvGap = ConfigMgrHelper.GetUnitLv((int)target.unitInfo.m_nUnitExp) - ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
        static_var_config staticInfo = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;

        return abStateAtk.m_hitRatio
            * (1f - BattleBuffUtil.RealBuffVal(immune))
            * (1f - BattleBuffUtil.RealBuffVal(Mathf.Max(0, lvGap) * staticInfo.ControlReduceRatio));
    }

    /// <summary>
    /// Types other than physic and magic use the larger attack.
    /// </summary>
    public float GetAttackByType(JDict.SkillAttrType type)
    {
        if (type == JDict.SkillAttrType.Physic) return attack_physic;
        if (type == JDict.SkillAttrType.Magic) return attack_magic;
        return Mathf.Max(attack_physic, attack_magic);
    }

    /// <summary>
    /// Proficiency is the general value plus the type-specific one; other types take the larger
    /// sum.
    /// </summary>
    public float GetAttackProficientByType(JDict.SkillAttrType type)
    {
        if (type == JDict.SkillAttrType.Physic)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_ALL_PROFICIENT] + buffVal[ATTR_PHYSIC_PROFICIENT]);
        }
        if (type == JDict.SkillAttrType.Magic)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_ALL_PROFICIENT] + buffVal[ATTR_MAGIC_PROFICIENT]);
        }
        return BattleBuffUtil.RealBuffVal(Mathf.Max(
            buffVal[ATTR_ALL_PROFICIENT] + buffVal[ATTR_PHYSIC_PROFICIENT],
            buffVal[ATTR_ALL_PROFICIENT] + buffVal[ATTR_MAGIC_PROFICIENT]));
    }

    /// <summary>
    /// Damage reduction follows the same pattern as proficiency.
    /// </summary>
    public float GetReduceDmgRatioByType(JDict.SkillAttrType type)
    {
        if (type == JDict.SkillAttrType.Physic)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_REDUCE_DAMAGE_ALL] + buffVal[ATTR_REDUCE_DAMAGE_PHYSIC]);
        }
        if (type == JDict.SkillAttrType.Magic)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_REDUCE_DAMAGE_ALL] + buffVal[ATTR_REDUCE_DAMAGE_MAGIC]);
        }
        return BattleBuffUtil.RealBuffVal(Mathf.Max(
            buffVal[ATTR_REDUCE_DAMAGE_ALL] + buffVal[ATTR_REDUCE_DAMAGE_PHYSIC],
            buffVal[ATTR_REDUCE_DAMAGE_ALL] + buffVal[ATTR_REDUCE_DAMAGE_MAGIC]));
    }

    /// <summary>
    /// Only genders 0 and 1 have reduction attributes; others return 0.
    /// </summary>
    public float GetReduceDmgRatioByGender(int nGender)
    {
        if (nGender == 1)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_REDUCE_DAMAGE_GENDER1]);
        }
        if (nGender == 0)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[ATTR_REDUCE_DAMAGE_GENDER0]);
        }
        return 0f;
    }

    /// <summary>
    /// Types other than physic and magic use the larger defence.
    /// </summary>
    public float GetDefenceByType(JDict.SkillAttrType type)
    {
        if (type == JDict.SkillAttrType.Physic) return defence_physic;
        if (type == JDict.SkillAttrType.Magic) return defence_magic;
        return Mathf.Max(defence_physic, defence_magic);
    }

    /// <summary>
    /// Returns 1 − (hit − target dodge); with hit_ratio 1.05 and a target dodge of 0.10 it returns
    /// 0.05.
    /// </summary>
    public float GetDodgeRatio(UnitBattle target)
    {
        if (null == target) return 0f;

        return 1f - (hit_ratio - target.dodge_ratio);
    }

    /// <summary>
    /// Pierces only when immunity is below 1, the unit config marks pierce, and friendly units are
    /// not told to ignore it.
    /// </summary>
    public bool IsPierceAtk(float immune_ratio, bool ignorePierce)
    {
        if (immune_ratio >= 1f) return false;
        if (info.Pierce != 1) return false;
        if (ignorePierce && friendly) return false;
        return true;
    }

    /// <summary>
    /// Sets energy from a byte value, clamped to 0 through the maximum.
    /// </summary>
    public void SetSkillEnergy(byte set)
    {
        CurSkillEnergy = Mathf.Min((float)set, maxSkillEnergy);
        CurSkillEnergy = Mathf.Max(CurSkillEnergy, 0f);
        RefreshSkillButton();
    }

    /// <summary>
    /// Spends energy: zero or negative costs do nothing; tag energy is added, then the use-decrease
    /// attribute discounts it. Example: cost 30 with a decrease of 0.2 spends 24.
    /// </summary>
    public void UseSkillEnergy(float use, int tagIdx = 0)
    {
        if (use <= 0f) return;

        use += GetAdditionalTagEnergy(tagIdx);
        use *= 1f - BattleBuffUtil.RealBuffVal(buffVal[ATTR_SK_ENERGY_USE_DECREASE]);
        CurSkillEnergy = Mathf.Max(CurSkillEnergy - use, 0f);
        RefreshSkillButton();
    }

    /// <summary>
    /// Sets the maximum from the account level config and starts at half of it; runs from
    /// _AdjustBuff, so resurrection resets energy too.
    /// </summary>
    private void InitSkillEnergy()
    {
        byte accountLv = (byte)Info.accountLv;
        AccountLevel_config levelCfg = ConfigMgr.getInstance().getByEntry<AccountLevel_config>(accountLv) as AccountLevel_config;
        maxSkillEnergy = levelCfg.MaxSkillEnergy;
        CurSkillEnergy = maxSkillEnergy * 0.5f;
        RefreshSkillButton();
    }

    /// <summary>
    /// Fires trigger skills of one type. Skipped while the battle is finishing or starting, and for
    /// inactive or summoned units. Each trigger is limited by MaxTimes and its cooldown, tested for
    /// its condition, then rolled against Prob with the world's random source; on success its
    /// effects are added as buffs and its cooldown and counters restart.
    /// </summary>
    public bool TriggerSkillStart(JDict.TriggerSkillType type, UnitBattle other = null, int effectID = -1, int effectStack = -1)
    {
        if (_world.appreciate_complete || _world.delayingReportFinish) return false;
        if (_world.IsStarting()) return false;
        if (!gameObject.activeSelf || summoned) return false;

        List<JDict.TriggerSkillInfo> triggerInfos = triggerSkillInfos[(int)type];
        if (triggerInfos == null) return false;

        bool triggered = false;
        foreach (JDict.TriggerSkillInfo trigger in triggerInfos)
        {
            if (trigger.MaxTimes > 0)
            {
                int times = 0;
                if (triggerSkillTimes.TryGetValue(trigger.SkillID, out times))
                {
                    // Triggers that reached MaxTimes are skipped for the rest of the battle.
                    if (times >= trigger.MaxTimes) continue;
                }
                else
                {
                    triggerSkillTimes[trigger.SkillID] = 0;
                }
            }

            float coolStart = 0f;
            if (triggerSkillCoolStart.TryGetValue(trigger.SkillID, out coolStart) && Time.timeSinceLevelLoad - coolStart < trigger.CDLength)
            {
                continue;
            }

            bool fire = false;
            switch (type)
            {
                case JDict.TriggerSkillType.ByHPRangeSection:
                    {
                        float rate = hp / hpMax;
                        // Fires inside the band (start, end]; with 0.3 and 0.5 it fires at 50
                        // percent HP but not at 30 percent.
                        fire = rate > trigger.RangeStart && rate <= trigger.RangeEnd;
                    }
                    break;
                case JDict.TriggerSkillType.BySPRangeSection:
                    {
                        float rate = CurSkillEnergy / maxSkillEnergy;
                        fire = rate > trigger.RangeStart && rate <= trigger.RangeEnd;
                    }
                    break;
                case JDict.TriggerSkillType.ByLethalDamage:
                case JDict.TriggerSkillType.ByHit:
                case JDict.TriggerSkillType.ByRoll:
                case JDict.TriggerSkillType.ByDefence:
                    fire = true;
                    break;
                case JDict.TriggerSkillType.ByStable:
                    fire = true;
                    // Stable triggers restart their cooldown before the roll, so standing still
                    // gives at most one roll per cooldown.
                    triggerSkillCoolStart[trigger.SkillID] = Time.timeSinceLevelLoad;
                    break;
                case JDict.TriggerSkillType.ByBuffStack:
                    // Fires once the given effect reaches the stack count stored in RangeStart.
                    fire = trigger.TriggerEffectID == effectID && effectStack >= (int)trigger.RangeStart;
                    break;
            }

            if (!fire) continue;

            // Prob 0.25 passes about a quarter of rolls.
            if (_world.CRandom.RandDouble(0d, 1d) > trigger.Prob) continue;

            foreach (int effId in trigger.GenerateEffectIDs)
            {
                MagicEffect_config config = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effId) as MagicEffect_config;
                if (config == null) continue;

                // Trigger_ToSelf buffs this unit; other types buff the unit passed in.
                UnitBattle buffTarget = trigger.SkillType == JDict.SkillType.Trigger_ToSelf ? this : other;
                if (config.Party == 1)
                {
                    _world.AddTeamBuff((short)effId, this, buffTarget, trigger.SkillLevel, (byte)unitInfo.m_byUnitGrade, true, false);
                }
                else
                {
                    _world.AddBuff((short)effId, this, buffTarget, trigger.SkillLevel, (byte)unitInfo.m_byUnitGrade, true, false, 0);
                }
            }

            triggered = true;
            triggerSkillCoolStart[trigger.SkillID] = Time.timeSinceLevelLoad;
            triggerSkillIntervalStart[trigger.SkillID] = Time.timeSinceLevelLoad;
            if (trigger.MaxTimes > 0)
            {
                triggerSkillTimes[trigger.SkillID]++;
            }
        }

        return triggered;
    }

    /// <summary>
    /// Removes range trigger buffs once HP or SP leaves the band; other trigger types never end
    /// here. It runs whether or not the trigger had fired.
    /// </summary>
    public bool TriggerSkillEnd(JDict.TriggerSkillType type, UnitBattle other = null, int effectID = -1, int effectStack = -1)
    {
        List<JDict.TriggerSkillInfo> triggerInfos = triggerSkillInfos[(int)type];
        if (triggerInfos == null) return false;

        bool ended = false;
        foreach (JDict.TriggerSkillInfo trigger in triggerInfos)
        {
            bool end = false;
            switch (type)
            {
                case JDict.TriggerSkillType.ByHPRangeSection:
                    {
                        float rate = hp / hpMax;
                        end = rate <= trigger.RangeStart || rate > trigger.RangeEnd;
                    }
                    break;
                case JDict.TriggerSkillType.BySPRangeSection:
                    {
                        float rate = CurSkillEnergy / maxSkillEnergy;
                        end = rate <= trigger.RangeStart || rate > trigger.RangeEnd;
                    }
                    break;
            }

            if (!end) continue;

            foreach (int effId in trigger.GenerateEffectIDs)
            {
                MagicEffect_config config = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effId) as MagicEffect_config;
                if (config == null) continue;

                if (config.Party == 1)
                {
                    _world.EndTeamBuff(this, effId);
                }
                else
                {
                    ClearUpBuffByID(effId);
                }
            }

            ended = true;
        }

        return ended;
    }

    /// <summary>
    /// Only the main hero shows its energy on the dungeon page.
    /// </summary>
    public void RefreshSkillButton()
    {
        if (World.mainHero != this) return;

        if (PagePlayDungeon.obj)
        {
            PagePlayDungeon.obj.RefreshSkillEnergy(CurSkillEnergy, maxSkillEnergy);
        }
    }

    /// <summary>
    /// Tagging costs the main hero's tag-out energy plus the tag-in energy of the group member at
    /// tagIdx.
    /// </summary>
    public float GetAdditionalTagEnergy(int tagIdx)
    {
        if (tagIdx <= 0) return 0f;

        float energy = World.mainHero.info.TagoutSkillEnergy;
        if (_world != null)
        {
            UnitBattle[] group = _world.GetUnitGroup(World.mainHero);
            if (group != null && tagIdx < group.Length)
            {
                energy += group[tagIdx].info.TaginSkillEnergy;
            }
        }
        return energy;
    }

    /// <summary>
    /// Replaces buffVal with zeros; derived stats keep their values until recalculated.
    /// </summary>
    public void BuffClear()
    {
        buffVal = new float[ATTR_COUNT];
    }

    /// <summary>
    /// The setter keeps the later time, so invulnerability can be extended but never shortened.
    /// </summary>
    public float timeToGod
    {
        get { return (float)_timeToGod; }
        set { _timeToGod = (JFloat)Mathf.Max((float)_timeToGod, value); }
    }

    /// <summary>
    /// Switches state and runs the entry work for the new one; repeating the current state does
    /// nothing, and leaving Normal cancels auto movement.
    /// </summary>
    public void ChangeState(State stateTo, int arg0 = -1)
    {
        if (state == stateTo) return;

        bool leaveNormal = state == State.Normal && stateTo != State.Normal;
        state = stateTo;
        if (leaveNormal)
        {
            auto_moving = false;
            auto_moving_final = false;
        }

        switch (state)
        {
            case State.Normal:
                // Back to Normal drops tuff, invulnerability and defence and clears life effects.
                tuff_mode = false;
                god_mode = false;
                def_mode = false;
                speed_angle = 1f;
                PlayAnimation(AniCat.Nor);
                listLifeEff.Clear();
                break;

            case State.Pain:
                // The pain voice plays at most once every 0.4 seconds.
                if (timeToPainSound + 0.4f < Time.unscaledTime)
                {
                    timeToPainSound = Time.unscaledTime;
                    if (!string.IsNullOrEmpty(info.Body))
                    {
                        string sndPain = (sheep ? "sheep" : info.Body) + "_ah";
                        if (ContainerSys.SoundContainer.single.Exist(sndPain, "Sound/"))
                        {
                            ContainerSys.SoundContainer.single.Play(sndPain, 1.3f, false);
                        }
                    }
                }
                break;

            case State.Die:
                SetAniSpd(1f);
                if (FlyManager.single)
                {
                    // Gold and items drop only when FlyManager exists.
                    if (put_gold_piece > 0)
                    {
                        FlyManager.single.AddGold(transform.localPosition, put_gold, put_gold_piece);
                    }
                    if (put_item)
                    {
                        FlyManager.single.AddItem(transform.localPosition, transform.localEulerAngles);
                    }
                }

                _change_shader(Info.DicReplacerDissolve);
                _set_shader_col("_DissolveEmissionColor", new Color(1f, 0.65f, 0.15f));
                _set_shader_float("_DissolvePower", 0.65f);
                _set_shader_tex("_DissolveTex", _world.tex_dissolve);
                // A random texture offset makes each dissolve look different.
                _set_tex_offset("_DissolveTex", new Vector2(UnityEngine.Random.Range(1f, 10f), UnityEngine.Random.Range(1f, 10f)));
                enableTwinkle = false;

                EffectSys.EffManager.single.Add("deathfire", transform, false);
                if (!string.IsNullOrEmpty(info.Body))
                {
                    ContainerSys.SoundContainer.single.Play((sheep ? "sheep" : info.Body) + "_die");
                }

                // When the whole friendly team is dead the lose music plays and the screen
                // desaturates.
                if (_world && friendly && _world.IsDieAllTeam(friendly))
                {
                    if (!ContainerSys.MusicContainer.single.isFading)
                    {
                        ContainerSys.MusicContainer.single.Play("Lose", false);
                    }
                    if (_world && _world.saturation)
                    {
                        _world.saturation.StartSaturation(999f, true, 1f);
                    }
                }

                ContainerSys.SoundContainer.single.PlayDelayed("flame", 0.5f);

                // A main-group death in a raid notifies the boss server and opens the resurrection
                // popup, unless the time limit passed or the unit was summoned.
                if (grid.for_raid && IsMainGroup())
                {
                    GameDebug.Log("IsMainGroup(): " + IsMainGroup().ToString() + "\nPagePlay.obj.overLimitTime " + PagePlay.obj.overLimitTime.ToString());
                    if (PagePlay.obj && PagePlay.obj.overLimitTime)
                    {
                        GameDebug.Log("Do not send BossRaidDie_NOT beacuse of overlimittime");
                    }
                    else if (!summoned)
                    {
                        if (PageMsgBox.obj)
                        {
                            PageMgr.RemoveTop(PageMsgBox.obj);
                        }

                        if (_world.eWorldType == World.Type.Raid)
                        {
                            if (FenviDex.JBossClient.Obj != null)
                            {
                                FenviDex.JBossClient.Obj.BossRaidDie_NOT();
                            }
                            PageMgr.Add("PopupRessurection");
                            if (_world && _world.is_auto_raid_revial)
                            {
                                _world.StartRaidAutoRevial();
                            }
                        }
                    }
                }

                if (_world)
                {
                    // arg0 carries Die's all-team flag to the world's finish check.
                    _world.CheckFinishByDie(friendly, this, arg0);
                }
                summoned = false;
                break;

            case State.Blitz:
                PlayAnimation(AniCat.Blitz);
                tuff_mode = true;
                break;

            // Tag-in: invulnerable until StateTagIn ends; unsummoned units get their side's tag-in
            // debuffs and put tag-in buffs on the first opponent.
            case State.TagIn:
                if (!summoned)
                {
                    ResetAngle(0f);
                }
                time_to_combo = 0f;
                god_mode = true;
                PlayAnimation(AniCat.Tagin);

                if (_world && !summoned)
                {
                    if (_world.tagin_debuff.Count > 0)
                    {
                        List<JShort> debuffs = _world.tagin_debuff[friendly];
                        foreach (JShort debuff in debuffs)
                        {
                            // Units whose resource name contains a specific string skip a debuff
                            // equal to their special effect.
                            if (info.Res.ToLower().Contains("tyburn") && ConfigMgrHelper.GetSpecialEff(info, 0) == (short)debuff)
                            {
                                continue;
                            }
                            _world.AddBuff((short)debuff, this, this, 1, 1, true, false, 0);
                        }
                    }

                    UnitBattle opponent = null;
                    if (friendly)
                    {
                        if (_world.listEnemy.Count > 0)
                        {
                            opponent = _world.listEnemy[0];
                        }
                    }
                    else
                    {
                        opponent = _world.listFriendly[0];
                    }

                    if (opponent && _world.tagin_buff.Count > 0)
                    {
                        // tagin_buff is keyed by side; the opposing side's list is applied to the
                        // opponent.
                        List<JShort> buffs = _world.tagin_buff[!friendly];
                        foreach (JShort buff in buffs)
                        {
                            _world.AddBuff((short)buff, this, opponent, 1, 1, true, false, 0);
                        }
                    }
                }

                if (World.mainHero == this && PagePlayDungeon.obj)
                {
                    PagePlayDungeon.obj.AddTagEffect();
                }
                break;

            case State.TagOut:
                _recover_shader();
                SetAniSpd(1f);
                if (World.cam)
                {
                    // Tag-out faces the raid camera angle (plus 45 degrees when summoned); one
                    // named resource keeps its facing unless summoned.
                    if (resUnit.ToLower() != "richmond" || summoned)
                    {
                        ResetAngle(World.cam.angRaid + (summoned ? 45f : 0f));
                    }
                    if (summoned && IsMainGroup())
                    {
                        World.cam.SetTarget(World.mainHero.transform, true);
                    }
                }
                god_mode = true;
                PlayAnimation(AniCat.Tagout);
                break;

            case State.Roll:
                // Rolling out of a normal attack starts the roll penalty at the last normal hit
                // time plus the carried extra; _check_attack then refuses normal attacks until 0.7
                // seconds after that.
                penalty_roll_in_hit = (JFloat)(IsNorAtkAni(AniCat.Max) ? (float)last_nor_hit_time + (float)add_to_penalty_def : 0f);
                add_to_penalty_def = (JFloat)0f;
                PlayAnimation(AniCat.Roll);
                def_mode = false;
                god_mode = true;
                def_mode = true;
                // The roll leaves the unit invulnerable and in defence mode, starts the avoid
                // cooldown and drops any pending attack.
                speed_angle = 1f;
                _adjust_angle();
                cool_start_avoid = timeSinceLevelLoad;
                mustAttack = -1;
                TriggerSkillStart(JDict.TriggerSkillType.ByRoll);
                break;

            case State.Def:
                // Defending out of a normal attack blocks normal attacks for 0.6 seconds from now
                // plus the carried extra.
                penalty_def_in_atk = (JFloat)(IsNorAtkAni(AniCat.Max) ? timeSinceLevelLoad + (float)add_to_penalty_def : 0f);
                PlayAnimation(AniCat.Def);
                def_mode = true;
                god_mode = false;
                speed_angle = 1f;
                _adjust_angle();
                cool_start_defence = timeSinceLevelLoad;
                mustAttack = -1;
                break;
        }
    }

    public void ZeroPush()
    {
        push = Vector2.zero;
    }

    /// <summary>
    /// Pushes forward by the full amount.
    /// </summary>
    public void AddPush(float pushTo)
    {
        AddPush(pushTo, -1);
    }
    /// <summary>
    /// Pushes along facing; with distMax of 0 or more the push is cut so the unit ends distMax from
    /// tarBest, and none is given if already closer. Example: distBest 3, distMax 1, pushTo 5 gives
    /// 2.
    /// </summary>
    public void AddPush(float pushTo, float distMax)
    {
        if (distMax >= 0)
        {
            if(distBest < distMax && tarBest)
            {
                return;
            }
            pushTo = Mathf.Min(Mathf.Max(0, distBest - distMax), pushTo);
        }

        // Facing 0 points along +y, so sin gives x and cos gives y.
        float a = adjusted_angle * Mathf.Deg2Rad;
        push += new Vector2(Mathf.Sin(a), Mathf.Cos(a)) * pushTo;
    }

    /// <summary>
    /// Ends the charge when the charge button changes or the charge time runs out.
    /// </summary>
    void CheckEndCharge()
    {
        if (!IsCharging()) return;

        float elapsed = timeSinceLevelLoad - timeStartEvt;
        if (btnCharge != btnState || elapsed >= timeEndCharge)
        {
            EndCharge(elapsed);
        }
    }

    public void EndCharge()
    {
        EndCharge(timeSinceLevelLoad - timeStartEvt);
    }
    /// <summary>
    /// Stores the charge bonus for the current attack: slot 0 for Atk0, slot k + 1 for skill k.
    /// Example: rate 0.5 and max power 2 give 2.0. Released early, the animation jumps to the
    /// charge end and timeStartEvt is shifted to match.
    /// </summary>
    public void EndCharge(float elapsed)
    {
        isMaintainAni = false;
        ClearLifeEffAfterCharge();

        int idxSkill = cat == AniCat.Atk0 ? 0 : (int)cat - (int)AniCat.Atk00 + 1;
        if (idxSkill > -1 && idxSkill < charged_power.Length)
        {
            float rate = GetChargeRate(elapsed);
            charged_power[idxSkill] = 1.0f + rate * charge_max_power;
        }

        if (elapsed >= timeEndCharge) return;

        timeStartEvt = timeSinceLevelLoad - timeEndCharge;
        SetAniPos(timeEndCharge);
    }

    /// <summary>
    /// Charging means the animation is held and chargeable.
    /// </summary>
    public bool IsCharging()
    {
        if (isMaintainAni)
        {
            return charge_max_power > 0; 
        }
        else
        {
            return false;
        }
    }

    public float GetChargeRate()
    {
        float elapsed = timeSinceLevelLoad - timeStartEvt;
        return GetChargeRate(elapsed);
    }

    /// <summary>
    /// Fraction of the charge window passed, clamped to 0..1; start 0.2, end 1.2 and elapsed 0.7
    /// give 0.5.
    /// </summary>
    public float GetChargeRate(float elapsed)
    {
        float charging = (elapsed - timeStartCharge) / (timeEndCharge - timeStartCharge);
        return Mathf.Clamp(charging, 0.0f, 1.0f);
    }

    /// <summary>
    /// True while the current free move is still running.
    /// </summary>
    public bool IsFreeMove()
    {
        float delta_time_game = timeSinceLevelLoad - timeStartToFreeMove;
        return delta_time_game < timeLengthToFreeMove;
    }

    /// <summary>
    /// Normal attacks stay blocked this long after the penalty time set by Def or Roll.
    /// </summary>
    private const float PENALTY_TIME_DEF_IN_ATK = 0.6f;
    private const float PENALTY_TIME_ROLL_IN_HIT = 0.7f;

    /// <summary>
    /// Penalty timing values in JFloat.
    /// </summary>
    public JFloat penalty_def_in_atk = (JFloat)0f;
    public JFloat penalty_roll_in_hit = (JFloat)0f;
    public JFloat add_to_penalty_def = (JFloat)0f;
    public JFloat last_nor_hit_time = (JFloat)0f;

    /// <summary>
    /// User input step: applies pad direction, checks charge end, then acts on the held button.
    /// While busy, buttons are ignored unless a combo window is open.
    /// </summary>
    public void ProcessInput()
    {
        AdjustPadToAngle();
        CheckEndCharge();

        bool isNewInput = btnProcessed != btnState;
        btnProcessed = btnState;

        if (btnState != ButtonState.None
            && state != State.Normal
            && time_to_combo == 0f)
        {
            return;
        }

        switch (btnState)
        {
            case ButtonState.Atk:
                {
                    if (state == State.Pain || state == State.Die) 
                    {
                        return;
                    }
                    
                    // Inside the combo window during a normal hit that is not the last, queue the
                    // next hit.
                    if (time_to_combo > 0f 
                        && cat >= AniCat.Atk0 
                        && (int)cat < (int)AniCat.Atk0 + ActionInfo.single.GetUnit(info.ActionID).max_atk - 1)
                    {
                        mustAttack = (int)cat - (int)AniCat.Atk0 + 1;

                    }
                    else if (state == State.Normal || time_to_combo > 0f)
                    {
                        if ((int)cat < (int)AniCat.Atk0 || (int)cat > (int)AniCat.Atk0 + LAST_NORMAL_ATK)  //캐스팅 중일 때 기본기 캐스팅 못하도록(2015-12-08)
                            mustAttack = 0;
                    }
                }
                break;
            case ButtonState.Roll:
                {
                    // Roll needs a free state, a spent cooldown and dodge energy; holding it
                    // during a roll does nothing.
                    if (IsAvoidUnableState()) return;
                    if (cat == AniCat.Roll) break;
                    if (cool_start_avoid + AVOID_COOLTIME >= timeSinceLevelLoad) return;
                    if (!CheckSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge"))) return;

                    UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDodge"));
                    ChangeState(State.Roll);
                }
                break;
            case ButtonState.Def:
                {
                    // Def needs a free state and not being a sheep, a spent cooldown and start
                    // energy.
                    if (IsAvoidUnableState() ||sheep)
                    {
                        break;
                    }
                    if (cat == AniCat.Def) break;
                    if (cool_start_defence + DEFENCE_COOLTIME >= timeSinceLevelLoad) return;
                    if (!CheckSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyStartDefence"))) return;
                    
                    UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyStartDefence"));
                    ChangeState(State.Def);
                }
                break;
            case ButtonState.TagToA:
            case ButtonState.TagToB:
                {
                    // The button is consumed at once; a repeated same-tag press right after is
                    // swallowed and resets btnProcessed so the following press counts.
                    tag_to_first = btnState == ButtonState.TagToA;
                    btnState = ButtonState.None;
                    if (!isNewInput)
                    {
                        btnProcessed = ButtonState.None;
                        return;
                    }

                    if (IsAvoidUnableState() || sheep) return;

                    // 스위치 인 시간인지 확인
                    if (!_world.EnableTag(this)) return;

                    if (!IsCanTag()) return;

                    UnitBattle out_unit = _world.GetUnitTagIn(this);
                    if (out_unit == null || out_unit.summoned || out_unit.IsSummoned) return;

                    // With the full party on field, tagging hands this unit to AI instead of
                    // tagging it out.
                    if (_world.use_full_party)
                    {
                        ToggleAuto();
                    }
                    else
                    {
                        ChangeState(State.TagOut);
                    }
                    _world.NextTagIn(this);
                }
                break;
            case ButtonState.SkillA:
            case ButtonState.SkillB:
            case ButtonState.SkillC:
                {
                    // SkillA to SkillC give skill indexes 0 to 2.
                    int idxSkill = (int)btnState - (int)ButtonState.SkillA;
                    ReserveSkill(idxSkill);
                }
                
                break;
        }
    }

    /// <summary>
    /// Releasing the held button clears it; releasing another is ignored.
    /// </summary>
    public void ReleaseFromUI(int btn)
    {
        if ((int)btnState == btn)
        {
            btnState = ButtonState.None;
        }
    }

    /// <summary>
    /// States in which roll, defence and tag are refused.
    /// </summary>
    private bool IsAvoidUnableState()
    {
        return state == State.TagIn ||
               state == State.TagOut ||
               state == State.Pain ||
               state == State.Die;
    }

    /// <summary>
    /// Queues a skill only if CheckUseSkill passes with energy required.
    /// </summary>
    private void ReserveSkill(int index)
    {
        if (!CheckUseSkill(index, false)) return;
        mustAttack = first_spc + index;
    }

    /// <summary>
    /// Tags out a dead unit, or an AI unit whose tag cooldown is over, to the slot the world
    /// considers safe. In PVP, PK and Combat only the main hero or a bot does this.
    /// </summary>
    public void SwitchHeroAuto()
    {
        if (!base.gameObject.activeSelf && !friendly)
        {
            return;
        }

        if (!Info.isBotPVP && this != World.mainHero)
        {
            if (_world.eWorldType == World.Type.PVP || _world.eWorldType == World.Type.PK || _world.eWorldType == World.Type.Combat)
            {
                return;
            }
        }

        if (GetCurHPRate() == 0f || control_by == ControlBy.AI)
        {
            if (GetCurHPRate() != 0f)
            {
                if (!IsCanTag()) return;
            }

            // A positive result names the slot; 1 means the first.
            int toTag = _world.GetSafeTag(this, control_by);
            if (toTag > 0)
            {
                if (!_world.use_full_party)
                {
                    // With the full party on field the unit is marked dead instead of tagged out.
                    ChangeState(State.TagOut);
                }
                else
                {
                    ChangeState(State.Die);
                }
                    
                tag_to_first = (toTag == 1);
                _world.NextTagIn(this);
            }
        }
    }

    /// <summary>
    /// Finds the tag cooldown whose group holds this unit's UID; ready once elapsed reaches the
    /// cooldown. No entry means ready. Example: cooldown 10, 6 seconds elapsed gives false.
    /// </summary>
    private bool IsCanTag()
    {
        var keySet = _world.cool_tag_starttime.Keys;
        foreach (long tag_start_seed in keySet)
        {
            var unitSet = _world.GetUnitGroupBySearchAll(tag_start_seed);
 
            foreach (var unit in unitSet)
            {
                if (unitInfo.m_nUnitUID == unit.unitInfo.m_nUnitUID)
                {
                    float elapsed = timeSinceLevelLoad - _world.cool_tag_starttime[tag_start_seed];
                    float coolTime = _world.GetTagCoolTime();
                    float ratio = Mathf.Min(1.0f, coolTime == 0.0f ? 1.0f : elapsed / coolTime);

                    if (ratio >= 1.0f)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Starts from this unit and switches to any living group member with a strictly higher score,
    /// so ties keep this unit.
    /// </summary>
    public UnitBattle GetBestScoreUnit(UnitBattle unit)
    {
        UnitBattle[] tempUnits = _world.GetUnitGroup(this);
        if (tempUnits == null)
        {
            return null;
        }
        UnitBattle bestUnit = this;
        int bestScore = CaclulateUnitScore(this);

        for (int i = 0; i < tempUnits.Length; i++)
        {
            if (CaclulateUnitScore(tempUnits[i]) > bestScore && tempUnits[i].hp > 0)
            {
                bestUnit = tempUnits[i];
                bestScore = CaclulateUnitScore(tempUnits[i]);
            }
        }

        return bestUnit;
    }

    /// <summary>
    /// Scores a unit for tagging: -100000 if dead, -2000 between 10 and 20 percent HP, -3000 below
    /// 10 percent, and +1000 or +500 for rival advantage against the current target. Example: 15
    /// percent HP with full advantage scores -1000.
    /// </summary>
    int CaclulateUnitScore(UnitBattle unit)
    {
        if (unit.hp <= 0)
        {
            return -100000;
        }
        int score = 0;
        if (unit.GetCurHPRate() < 0.2f && unit.GetCurHPRate() > 0.1f)
        {
            score += -2000;
        }

        if (unit.GetCurHPRate() < 0.1f)
        {
            score += -3000;
        }

        UnitBattle target = tarBest ? tarBest : tarNearest;
        if(target && null != _world)
        {
            if (_world.RivalRate(unit, target) == _world.RIVAL_RATE)
            {
                score += 1000;
            }
            else if (_world.RivalRate(unit, target) == 1)
            {
                score += 500;
            }
            else if (_world.RivalRate(unit, target) == -_world.RIVAL_RATE)
            {
                score += 0;
            } 
        }
        
        return score;
    }

    /// <summary>
    /// Fraction of the life timer used, capped at 1; started at 10 with 5 seconds, at 12 it is 0.4.
    /// </summary>
    public float GetLifeTimerRate()
    {
        return Mathf.Min(1.0f, (timeSinceLevelLoad - start_life_timer) / life_timer);
    }

    /// <summary>
    /// Starts the life timer and shows it for the main hero.
    /// </summary>
    public void StartLifeTimer(float timer)
    {
        stop_life_timer = false;
        start_life_timer = timeSinceLevelLoad;
        life_timer = timer;
        if (World.mainHero == this && PagePlayAtk.obj != null)
        {
            PagePlayAtk.obj.StartLifeTimer(this);
        }
    }

    //타임:Time
    [HideInInspector]
    public bool stop_life_timer = false;
    private float life_timer = 0;
    private float start_life_timer = 0;

    /// <summary>
    /// Summons an inactive teammate to cast a skill. Candidates are skills 0 to 2 that are enabled;
    /// score is index × 100, cut to a tenth for magic attacks, so skill 2 physical scores 200 and
    /// skill 2 magic 20. Among the best, ani_uid modulo the count picks one. Returns true without
    /// summoning when the chosen unit is not processed locally.
    /// </summary>
    public bool Summon()
    {
        UnitBattle[] tempUnits = _world.GetUnitGroup(this);
        if (tempUnits == null)
        {
            return false;
        }

        int bestScore = -1;
        UnitBattle bestTagUnit;
        int bestSkillIndex;
        List<KeyValuePair<UnitBattle, int>> ItemList = new List<KeyValuePair<UnitBattle, int>>();

        for (int i = 0; i < tempUnits.Length; i++)
        {
            if (tempUnits[i] == null)
            {
                continue;
            }

            if (tempUnits[i] == this)
            {
                continue;
            }

            if (tempUnits[i].gameObject.activeSelf)
            {
                continue;
            }

            for (int j = 0; j < 3; j++)
            {
                if (j > tempUnits[i].skill_info.Count - 1)
                {
                    continue;
                }

                if (tempUnits[i].skill_info[j] == null)
                {
                    continue;
                }

                if (!tempUnits[i].CheckEnableSkill(j))
                {
                    continue;
                }

                int skillscore = j * 100;

                if (tempUnits[i].skill_info[j].Type == SKILL_TYPE_MAGIC_ATTACK)
                {
                    skillscore /= 10;
                }

                if (bestScore < skillscore)
                {
                    ItemList.Clear();
                    KeyValuePair<UnitBattle, int> Item = new KeyValuePair<UnitBattle, int>(tempUnits[i], j);
                    ItemList.Add(Item);
                    bestScore = skillscore;
                }
                else if (bestScore == skillscore)
                {
                    KeyValuePair<UnitBattle, int> Item = new KeyValuePair<UnitBattle, int>(tempUnits[i], j);
                    ItemList.Add(Item);
                }
            }

        }

        if (bestScore == -1)
        {
            return false;
        }

        if (ItemList.Count == 0)
        {
            return false;
        }

        // Picking by ani_uid instead of a random draw gives the same choice for the same counter
        // value.
        int CalcIndex = ani_uid % ItemList.Count;
        bestTagUnit = ItemList[CalcIndex].Key;
        bestSkillIndex = ItemList[CalcIndex].Value;

        if (!Watcher.IsEnableProcess(bestTagUnit.uid))
        {
            return true;
        }

        bestTagUnit.summoned = true;
        bestTagUnit.TagIn(this, true);
        bestTagUnit.mustAttack = first_spc + bestSkillIndex;
        return true;
    }

    /// <summary>
    /// Swaps between user and AI control; other control modes are left alone. Going back to user
    /// stops auto movement and clears the AI choice.
    /// </summary>
    public void ToggleAuto()
    {
        JLog.WHITE("Toggle Auto!!!");

        if (control_by == ControlBy.User)
        {
            control_by = ControlBy.AI;
            update_base = UpdateAI;
        }
        else if (control_by == ControlBy.AI)
        {
            control_by = ControlBy.User;
            update_base = UpdateControl;
            auto_moving = false;
            auto_moving_final = false;
            RefreshAI();
        }
    }
    /// <summary>
    /// Static, shared by every unit.
    /// </summary>
    public static bool moving_after_auto = false;
    public static float timeToLastNormal = 0;

    /// <summary>
    /// Lobby encounter pose for user-driven units; Move refuses to move in this state.
    /// </summary>
    public void LbyStartEncount()
    {
        if (control_by == ControlBy.User || control_by == ControlBy.UserOnlyMove)
        {
            PlayAnimation(AniCat.Nor);
            ChangeState(UnitBattle.State.LbyEncount);
        }
    }

    /// <summary>
    /// Loops the idle animation during the encounter.
    /// </summary>
    private void StateLbyEncount()
    {
        if (!IsAniPlaying(UnitBase.AniCat.Max))
        {
            PlayAnimation(UnitBase.AniCat.Nor);
        }
    }

    public void LbyVictoryEncount()
    {
        if (control_by == ControlBy.User || control_by == ControlBy.UserOnlyMove)
        {
            ChangeState(UnitBattle.State.Normal);
        }
    }

    /// <summary>
    /// Sets an arrival radius; StartMoveTo resets it to 0, so call this afterwards.
    /// </summary>
    public void MovingDistantCheck(float dist)
    {
        arrive_distance = dist;
    }

    /// <summary>
    /// Starts a free move of the given length and speed from now; _FreeMoving eases it out.
    /// </summary>
    public void StartFreeMove(float timeLength, float speed)
    {
        timeStartToFreeMove = timeSinceLevelLoad;
        timeLengthToFreeMove = timeLength;
        spdFreeMove = speed;
    }

    /// <summary>
    /// Starts a single-leg auto move and switches to Normal, where UpdateAutoMoving steers it.
    /// </summary>
    public void StartMoveTo(Vector2 posTar, FuncArrived func = null)
    {
        auto_moving = true;
        arrive_distance = 0f;
        posMoveFrom = GetPos();
        posMoveTo = posTar;
        funcArrived = func;
        ChangeState(State.Normal);
    }

    /// <summary>
    /// Starts a multi-leg move: the grid gives the first waypoint toward the final point, and
    /// UpdateAutoMoving asks for the next one at each arrival.
    /// </summary>
    public void StartMoveToFinal(Vector2 posTar, FuncArrived func = null)
    {
        auto_moving = true;
        auto_moving_final = true;
        arrive_distance = 0f;
        posMoveFrom = GetPos();
        posMoveToFinal = posTar;
        funcArrived = func;
        posMoveTo = grid.GetPointToFinal(posMoveFrom, posMoveToFinal, radiusRoad);
        ChangeState(State.Normal);
    }

    /// <summary>
    /// Fixes the cooldown length now, so the random factors in GetCooltime are rolled once per use.
    /// </summary>
    public void StartSkillCool(int idxSkill)
    {
        cool_start[idxSkill] = timeSinceLevelLoad;
        coolRemains[idxSkill] = GetCooltime(idxSkill);
    }

    /// <summary>
    /// Starts mustAttack if allowed. Normal attacks wait out the Def and Roll penalties; free false
    /// means a combo follow-up that needs an open window whose time has come. Monsters abort if
    /// tarBest is beyond reach. It faces the target, plays the animation, starts skill cooldown and
    /// energy, enters Attack and clears mustAttack.
    /// </summary>
    private bool _check_attack(bool free)
    {
        if (mustAttack < 0) return false;

        if (sheep)
        {
            mustAttack = -1;
            return false;
        }

        if (mustAttack < first_spc)
        {
            // Example: Def entered at 10 with no extra keeps normal attacks blocked until 10.6.
            if (timeSinceLevelLoad < (float)penalty_def_in_atk + PENALTY_TIME_DEF_IN_ATK
                || timeSinceLevelLoad < (float)penalty_roll_in_hit + PENALTY_TIME_ROLL_IN_HIT)
            {
                return false;
            }
        }

        if (!free)
        {
            // No combo window means the queued follow-up is dropped.
            if (time_to_combo == 0f)
            {
                mustAttack = -1;
                return false;
            }

            if (timeSinceLevelLoad < time_to_combo) return false;
        }

        time_to_combo = 0f;

        if (tarBest)
        {
            Vector3 tar_pos = tarBest.CheckFakePos(this) ? tarBest.fake_pos.localPosition : tarBest.transform.localPosition;
            Vector3 dir = tar_pos - transform.localPosition;
            dir.y = 0f;
            // Monsters out of reach go back to Normal to walk closer, except in the tutorial.
            if (!IsHero && dir.magnitude > aiAttackRange && !World.single.isTutorial)
            {
                ChangeState(State.Normal);
                return false;
            }

            dir.Normalize();
            float angle = Mathf.Acos(dir.z) * Mathf.Rad2Deg;
            // Uses 0 to 360 degrees; _adjust_angle compares by DeltaAngle, so either range works.
            target_angle = dir.x > 0f ? angle : 360f - angle;
            speed_angle = 1f;
            nor_to_back = false;
        }

        AniCat catAtk = (AniCat)((int)AniCat.Atk0 + mustAttack);
        // Units with static angle keep their facing for combo hits against heroes.
        if (ActionInfo.single.GetUnit(info.ActionID).static_angle && tarBest && tarBest.IsHero)
        {
            if ((int)catAtk > (int)AniCat.Atk0 && (int)catAtk <= (int)AniCat.Atk0 + LAST_NORMAL_ATK)
            {
                speed_angle = 0f;
            }
        }

        if (speed_angle > 0f)
        {
            _adjust_angle();
        }

        angle_speed_attack = 0f;
        ClearLifeEff(true);
        timeAniBlend = 0f;

        if (cat != catAtk)
        {
            // Switching from one attack or a block blends 0.1 seconds and drops tuff and
            // invulnerability from the previous attack.
            bool fromAttack = (int)cat >= (int)AniCat.Atk0 && (int)cat <= (int)AniCat.Atk0 + MAX_ATTACK_INDEX;
            if (state == State.Blocking || fromAttack)
            {
                timeAniBlend = 0.1f;
            }
            if (fromAttack)
            {
                tuff_mode = false;
                god_mode = false;
            }
        }

        PlayAnimation(catAtk);

        int idxSkill = mustAttack - first_spc;
        if (idxSkill >= 0)
        {
            // Skill tuff and invulnerability come from config; struct-move units are tuff for
            // every skill.
            tuff_mode = skill_info[idxSkill].Tuff == 1 || structMove;
            god_mode = 1 == skill_info[idxSkill].God;
            StartSkillCool(idxSkill);
            // Skills 0 to 2 cost their configured energy; others cost none.
            UseSkillEnergyByIndex(idxSkill);
            bUsedSkill = true;
            bUsedSkillIndex = (byte)idxSkill;
            PageMgr.ShowBattleBubble(5, Info.curSelectedDunID, skill_info[idxSkill].SkillID);
        }

        // Index 6 and anything above 16 are rejected here, after the animation call.
        if (mustAttack < 0 || mustAttack > MAX_ATTACK_INDEX || mustAttack == LAST_NORMAL_ATK)
        {
            GameDebug.LogError("Unit Attack Out Of Range : " + mustAttack);
            mustAttack = -1;
            return false;
        }

        ChangeState(State.Attack);
        mustAttack = -1;
        return true;
    }

    /// <summary>
    /// Free move eased by cos(π/2 × progress), full speed at start and zero at the end; the total
    /// distance is speed × length × 2/π, so speed 6 for 0.5 seconds covers about 1.9 units.
    /// </summary>
    private void _FreeMoving()
    {
        float elapsed = timeSinceLevelLoad - timeStartToFreeMove;
        if (elapsed < timeLengthToFreeMove)
        {
            float rate = elapsed / timeLengthToFreeMove;
            rate = Mathf.Cos(Mathf.PI * rate * 0.5f);
            float rad = target_angle * Mathf.Deg2Rad;
            float dist = spdFreeMove * Time.deltaTime * rate;
            Move(new Vector3(Mathf.Sin(rad) * dist, 0f, Mathf.Cos(rad) * dist));
        }
    }

    //State
    private void _init_state()
    {
        // State.Max has no entry.
        update_state[(int)State.Normal] = StateNormal;
        update_state[(int)State.Attack] = StateAttack;
        update_state[(int)State.Blitz] = StateBlitz;
        update_state[(int)State.Roll] = StateRoll;
        update_state[(int)State.Def] = StateDef;
        update_state[(int)State.Blocking] = StateBlocking;
        update_state[(int)State.TagIn] = StateTagIn;
        update_state[(int)State.TagOut] = StateTagOut;
        update_state[(int)State.Pain] = StatePain;
        update_state[(int)State.Die] = StateDie;
        update_state[(int)State.LbyEncount] = StateLbyEncount;
        update_state[(int)State.Idle] = StateIdle;
    }

    /// <summary>
    /// Height handling. During Down or Die with a jump, the unit follows an arc that finishes at
    /// animation position 0.25 and lands on the ground. At 0.25 the landing hit runs once.
    /// Otherwise a unit above the ground sinks toward it quickly.
    /// </summary>
    private void ProcessDown()
    {
        if (cat == AniCat.Down || cat == AniCat.Die)
        {
            float aniPos = GetAniPos();
            if (jumpBegin != -1f)
            {
                // At rate 0.25 the nested sines give about 0.9998, so the rise reaches near full
                // height early and then holds.
                float rate = Mathf.Min(1f, aniPos * 4f);
                Vector3 pos = transform.localPosition;
                float height;
                if (rate < 0.5f)
                {
                    height = Mathf.Sin(rate * Mathf.PI);
                    height = Mathf.Sin(height * Mathf.PI * 0.5f);
                    height = Mathf.Sin(height * Mathf.PI * 0.5f);
                    height = Mathf.Sin(height * Mathf.PI * 0.5f);
                }
                else
                {
                    height = Mathf.Sin(rate * Mathf.PI);
                }

                float groundRate = 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
                // Ground height blends from the jump start ground to the ground under the current
                // position.
                float ground = Mathf.Lerp(jumpGround, grid.GetHeight(GetPos()), groundRate);
                pos.y = Mathf.Lerp(ground, jumpTarget, height);
                transform.localPosition = pos;

                if (rate == 1f)
                {
                    jumpBegin = -1f;
                    SetAniSpd(1f);
                    ContainerSys.SoundContainer.single.Play("cung");
                }
            }

            // Landing runs once per Down: clears slowdown, grants heroes and bosses 1.2 seconds of
            // tuff, stops push and shows a ground effect sized to the hit radius.
            if (aniPos >= 0.25f && checkCungEvt)
            {
                slowDown = 1f;
                checkCungEvt = false;
                if (cat != AniCat.Pain)
                {
                    if (IsHero || isBoss)
                    {
                        timeToTuff = timeSinceLevelLoad + 1.2f;
                    }
                }

                push = Vector2.zero;
                EffectSys.Effect eff = EffectSys.EffManager.single.Add("hit_ground", transform.localPosition);
                if (eff)
                {
                    eff.transStarter.localScale = Vector3.one * radiusHit;
                }
            }
        }
        else
        {
            Vector3 pos = transform.localPosition;
            float ground = grid.GetHeight(GetPos());
            if (pos.y > ground + 0.0001f)
            {
                // Closes 6 × dt of the gap per frame, 10 percent at 60 fps, and stops just above
                // the ground.
                pos.y = Mathf.Max(ground, pos.y - (pos.y - ground) * Time.deltaTime * 6f);
                if (pos.y < ground + 0.0002f)
                {
                    pos.y = ground + 0.0001f;
                }
                transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Attack handler: when the animation ends a summoned helper tags out and others return to
    /// Normal; otherwise combo follow-ups, turning toward the target and free moves are handled.
    /// </summary>
    private void StateAttack()
    {
        if (!IsAniPlaying(AniCat.Max))
        {
            if (summoned)
            {
                if (Watcher.IsEnableProcess(uid))
                {
                    ChangeState(State.TagOut);
                    summoned = false;
                }
            }
            else
            {
                ChangeState(State.Normal);
            }
            return;
        }

        if (_check_attack(false)) return;

        if (angle_speed_attack > 0f && tarBest)
        {
            Vector3 tar_pos = tarBest.CheckFakePos(this) ? tarBest.fake_pos.localPosition : tarBest.transform.localPosition;
            AngleToTarget(new Vector2(tar_pos.x, tar_pos.z), false);
            speed_angle = angle_speed_attack;
            _adjust_angle();
        }

        if (mustMoving)
        {
            _FreeMoving();
        }

        ProcessDown();
    }

    /// <summary>
    /// Blitz entrance: while past half the animation outside raids it adds the grid's blitz effect;
    /// at the end the HP bar comes back and the unit goes Normal.
    /// </summary>
    private void StateBlitz()
    {
        if (GetAniPos() >= 0.5f && !grid.for_raid)
        {
            EffectSys.Effect eff = EffectSys.EffManager.single.Add(grid.BlitzEffectName, transform.localPosition);
            if (eff)
            {
                eff.transStarter.localScale = Vector3.one * radiusRoad;
            }
        }

        if (!IsAniPlaying(AniCat.Max))
        {
            if (!IsAssist && mUnitHp != null)
            {
                mUnitHp.SetActive(true);
            }
            ChangeState(State.Normal);
        }
    }

    /// <summary>
    /// Block handler: may chain into a combo; at the end a locally held Def returns to the defence
    /// pose at 0.1, otherwise Normal.
    /// </summary>
    private void StateBlocking()
    {
        if (_check_attack(false)) return;

        if (!IsAniPlaying(AniCat.Max))
        {
            god_mode = false;
            if (Watcher.IsEnableProcess(uid) && btnState == ButtonState.Def)
            {
                timeAniBlend = 0.1f;
                ChangeState(State.Def);
                SetAniPos(0.1f);
            }
            else
            {
                ChangeState(State.Normal);
            }
        }
    }

    /// <summary>
    /// Defence handler: while Def is held and energy remains the pose is paused at 0.1; on release
    /// it resumes and drops defence mode. During the first 0.1 a press under 0.1 seconds old marks
    /// tryBlocking. The defence cooldown restarts every frame in Def, so it counts from the end.
    /// </summary>
    private void StateDef()
    {
        if (isMaintainAni && !summoned && Watcher.IsEnableProcess(uid))
        {
            if (btnState != ButtonState.Def || CurSkillEnergy <= 0f)
            {
                isMaintainAni = false;
            }
        }

        float aniPos = GetAniPos();
        if (aniPos >= 0.1f)
        {
            tryBlocking = false;
            if (isMaintainAni)
            {
                if (cat == AniCat.Def)
                {
                    PauseAni();
                    SetAniPos(0.1f);
                }
            }
            else if (IsAniPaused())
            {
                def_mode = false;
                ResumeAni();
            }
        }
        else if (btnState == ButtonState.Def || !Watcher.IsEnableProcess(uid))
        {
            if (btnStateElpased < 0.1f)
            {
                tryBlocking = true;
            }
        }

        if (!IsAniPlaying(AniCat.Max))
        {
            def_mode = false;
            ChangeState(State.Normal);
        }

        if (cat == AniCat.Def)
        {
            cool_start_defence = timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Hides the shadow and fades the dissolve until the object is disabled.
    /// </summary>
    private void StateDie()
    {
        Transform shadow = transform.FindChild("ShadowCircle");
        if (null != shadow)
        {
            shadow.gameObject.SetActive(false);
        }

        power_dissolve -= Time.deltaTime * 0.1f;
        // Power starts at 0.65 and falls about 0.078 per second.
        float power = 0.65f + Mathf.Sin(0.9f) * power_dissolve;
        _set_shader_float("_DissolvePower", power);
        if (power < 0.2f)
        {
            gameObject.SetActive(false);
        }

        ProcessDown();
    }

    /// <summary>
    /// Idle and walking handler. Remote units only walk or idle on their animation; local units may
    /// start a pending attack, follow auto moves, turn, and switch between idle, step and
    /// step-back.
    /// </summary>
    private void StateNormal()
    {
        if (!Watcher.IsEnableProcess(uid))
        {
            if (IsStepAni(AniCat.Max))
            {
                _Move();
            }
            else if (!IsAniPlaying(AniCat.Max))
            {
                tuff_mode = false;
                god_mode = false;
                def_mode = false;
                PlayAnimation(AniCat.Nor);
            }
            return;
        }

        if (CheckPlayAIAni()) return;

        if (_check_attack(true)) return;

        if (auto_moving)
        {
            UpdateAutoMoving();
        }

        _adjust_angle();

        AniCat catMove = mustMoveBack ? AniCat.StepBack : AniCat.Step;
        bool warming = false;
        // A hero's warming animation moves the unit without switching to a step.
        if (IsHero && cat == AniCat.Warming && IsAniPlaying(AniCat.Max))
        {
            warming = true;
        }

        if (!warming && cat != catMove && mustMoving)
        {
            PlayAnimation(catMove);
        }

        if (warming)
        {
            _Move();
        }
        else if (cat != AniCat.Nor)
        {
            // Stopping after a step blends 0.1 seconds into idle.
            if (!mustMoving)
            {
                if (cat == AniCat.Step || cat == AniCat.StepBack)
                {
                    timeAniBlend = 0.1f;
                }
                PlayAnimation(AniCat.Nor);
                return;
            }
            _Move();
        }

        // Height upkeep only runs for units animated off screen.
        if (GetComponent<Animation>().cullingType == AnimationCullingType.AlwaysAnimate)
        {
            ProcessDown();
        }
    }

    /// <summary>
    /// Pain handler: clears any queued attack; after a knockdown a living unit stands up, otherwise
    /// it returns to Normal when the animation ends.
    /// </summary>
    private void StatePain()
    {
        mustAttack = -1;
        if (!IsAniPlaying(AniCat.Max))
        {
            if (cat == AniCat.Down || cat == AniCat.Die)
            {
                if (hp > 0f)
                {
                    PlayAnimation(AniCat.Stand);
                }
            }
            else
            {
                ChangeState(State.Normal);
            }
            return;
        }

        ProcessDown();
    }

    /// <summary>
    /// Same as StatePain for the Idle state.
    /// </summary>
    private void StateIdle()
    {
        mustAttack = -1;
        if (!IsAniPlaying(AniCat.Max))
        {
            if (cat == AniCat.Down || cat == AniCat.Die)
            {
                if (hp > 0f)
                {
                    PlayAnimation(AniCat.Stand);
                }
            }
            else
            {
                ChangeState(State.Normal);
            }
            return;
        }

        ProcessDown();
    }

    /// <summary>
    /// Leaves the roll invulnerability when the animation ends.
    /// </summary>
    private void StateRoll()
    {
        if (!IsAniPlaying(AniCat.Max))
        {
            god_mode = false;
            ChangeState(State.Normal);
        }
    }

    /// <summary>
    /// A tagged-in unit may attack straight out of its entrance; either way invulnerability ends.
    /// </summary>
    private void StateTagIn()
    {
        if (!summoned && _check_attack(false))
        {
            god_mode = false;
            return;
        }

        if (!IsAniPlaying(AniCat.Max))
        {
            god_mode = false;
            ChangeState(State.Normal);
        }
    }

    /// <summary>
    /// Disables the unit once the tag-out animation ends.
    /// </summary>
    private void StateTagOut()
    {
        if (!IsAniPlaying(AniCat.Max))
        {
            summoned = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Steers an auto move and detects arrival. Without a radius, arrival is passing within 0.1 of
    /// the target plane: from (0,0) to (10,0), reaching x 9.95 counts. Multi-leg moves ask the grid
    /// for the next waypoint until it equals the final point, then call funcArrived.
    /// </summary>
    private void UpdateAutoMoving()
    {
        bool arrived = false;
        if (arrive_distance > 0f)
        {
            arrived = Vector2.Distance(GetPos(), posMoveTo) < arrive_distance;
        }
        else
        {
            arrived = Vector2.Dot((posMoveFrom - posMoveTo).normalized, GetPos() - posMoveTo) < 0.1f;
        }

        if (arrived)
        {
            if (auto_moving_final)
            {
                if (posMoveTo == posMoveToFinal)
                {
                    auto_moving = false;
                    auto_moving_final = false;
                    mustMoving = false;
                    if (funcArrived != null)
                    {
                        funcArrived();
                    }
                    return;
                }

                posMoveTo = grid.GetPointToFinal(GetPos(), posMoveToFinal, radiusRoad);
                StartMoveTo(posMoveTo, null);
            }
            else
            {
                auto_moving = false;
                mustMoving = false;
                if (funcArrived != null)
                {
                    funcArrived();
                }
                return;
            }
        }

        mustMoving = true;
        speed_angle = 1f;
        AngleToTarget(posMoveTo, false);
    }

    /// <summary>
    /// If the roll penalty is still running, restarts it from now.
    /// </summary>
    public void CheckExtensionPenaltyRollInHit()
    {
        if (timeSinceLevelLoad < (float)penalty_roll_in_hit + PENALTY_TIME_ROLL_IN_HIT)
        {
            penalty_roll_in_hit = (JFloat)timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Shows or hides the shadow, buff marker, HP bar, talk bubble and rank effects together.
    /// </summary>
    public void ShowShadow(bool active)
    {
        Transform shadow = transform.FindChild("ShadowCircle");
        if (null != shadow)
        {
            shadow.gameObject.SetActive(active);
        }

        Transform buffCri = transform.FindChild("BuffCriDMG");
        if (null != buffCri)
        {
            buffCri.gameObject.SetActive(active);
        }

        if (mUnitHp != null)
        {
            mUnitHp.SetActive(active);
        }

        if (mPopTalk != null)
        {
            mPopTalk.SetActive(active);
        }

        if (null != effJingY)
        {
            effJingY.gameObject.SetActive(active);
        }

        if (null != effBoss)
        {
            effBoss.gameObject.SetActive(active);
        }
    }

    public eSetTar TargetWay
    {
        get { return _targetWay; }
        set { _targetWay = value; }
    }

    /// <summary>
    /// Sets target_angle toward a point, measured from +y: a direction of (1,1) gives 45, (-1,0)
    /// gives -90. A point equal to the unit's position gives -90. With sync the unit turns at once.
    /// </summary>
    public void AngleToTarget(Vector2 tar, bool sync = false)
    {
        Vector2 dir = tar - GetPos();
        float angle = Mathf.Acos(dir.normalized.y) * Mathf.Rad2Deg;
        target_angle = dir.x > 0f ? angle : -angle;
        if (sync)
        {
            speed_angle = 1f;
            _adjust_angle();
        }
    }

    /// <summary>
    /// Same with an offset, wrapped into -180..180; the turn itself is left to _adjust_angle.
    /// </summary>
    public void AngleToTarget(Vector2 tar, float add_angle)
    {
        Vector2 dir = tar - GetPos();
        float angle = Mathf.Acos(dir.normalized.y) * Mathf.Rad2Deg;
        target_angle = (dir.x > 0f ? angle : -angle) + add_angle;
        if (target_angle > 180f)
        {
            target_angle -= 360f;
        }
        else if (target_angle < -180f)
        {
            target_angle += 360f;
        }
    }

    /// <summary>
    /// Picks a target for a skill: -1 returns tarBest; 0 returns the nearest living unit in range
    /// and zone; n above 0 returns the n-th in-range unit in list order, or wraps by n modulo the
    /// count. Example: 3 in range and n = 4 gives the second.
    /// </summary>
    public UnitBattle CollectTargets(int idxWanted, float maxRange)
    {
        if (idxWanted == -1) return tarBest;

        List<UnitBattle> listTar = _world.GetTargetList(friendly);
        if (listTar.Count == 0) return null;

        Vector2 posUnit = GetPos();
        if (idxWanted == 0)
        {
            listTar.Sort((a, b) =>
            {
                float distA = (a.GetPos() - posUnit).sqrMagnitude;
                float distB = (b.GetPos() - posUnit).sqrMagnitude;
                if (distA < distB) return -1;
                if (distA > distB) return 1;
                return 0;
            });
        }

        float rangeSqr = maxRange * maxRange;
        List<UnitBattle> listInRange = new List<UnitBattle>();
        foreach (UnitBattle unit in listTar)
        {
            if (unit.hp <= 0f) continue;
            if (zone != unit.zone) continue;

            float distSqr = (unit.GetPos() - posUnit).sqrMagnitude;
            if (distSqr > rangeSqr) continue;

            if (listInRange.Count == idxWanted) return unit;

            listInRange.Add(unit);
        }

        if (listInRange.Count == 0) return null;

        return listInRange[idxWanted % listInRange.Count];
    }

    /// <summary>
    /// Nearest living unit on the other list in range and zone that is not already in listExcept.
    /// </summary>
    public UnitBattle FindNextChain(List<Transform> listExcept, float maxRange)
    {
        List<UnitBattle> listTar = _world.GetTargetList(!friendly);
        if (listTar.Count == 0) return null;

        Vector2 pos = GetPos();
        float rangeSqr = maxRange * maxRange;
        float nearest = float.MaxValue;
        UnitBattle found = null;
        foreach (UnitBattle unit in listTar)
        {
            if (unit.hp <= 0f) continue;
            if (zone != unit.zone) continue;
            if (listExcept.Contains(unit.transform)) continue;

            float distSqr = (unit.GetPos() - pos).sqrMagnitude;
            if (distSqr > rangeSqr) continue;

            if (distSqr < nearest)
            {
                nearest = distSqr;
                found = unit;
            }
        }
        return found;
    }

    /// <summary>
    /// True when this unit is one of the world's heroes.
    /// </summary>
    public bool IsMainGroup()
    {
        if (_world == null) return false;
        if (_world.heroes == null) return false;

        foreach (UnitBattle unit in _world.heroes)
        {
            if (unit == this) return true;
        }
        return false;
    }

    /// <summary>
    /// Brings this unit in for out_unit: outside full-party mode it is enabled at out_unit's place
    /// and facing. It takes the zone, resets attacks, updates the main hero and portraits, moves
    /// the camera for the main group and enters TagIn with the tag buff, or switches to AI in
    /// full-party mode.
    /// </summary>
    public void TagIn(UnitBattle out_unit, bool summon = false)
    {
        if (!_world.use_full_party)
        {
            objEffChild.SetActive(false);
            gameObject.SetActive(true);
            _insert_world_list();
            transform.localPosition = grid.GetVector3(out_unit.transform.localPosition);
            transform.localRotation = out_unit.transform.localRotation;
        }

        zone = out_unit.zone;
        mustAttack = -1;
        time_to_combo = 0f;
        summoned = summon;

        bool isMain = IsMainGroup();
        if (!summon)
        {
            if (isMain)
            {
                World.mainHero = this;
                if (PagePlayDungeon.obj)
                {
                    PagePlayDungeon.obj.ChangePortrait();
                }
            }
            else if (!friendly)
            {
                if (PagePlayDungeon.obj)
                {
                    PagePlayDungeon.obj.ChangePortraitEnemy();
                }
            }
            else if (PagePlayDungeon.obj)
            {
                PagePlayDungeon.obj.TagPartyUI(out_unit.GetNetCharUID(), GetNetCharUID(), (short)info.UnitID);
            }
        }

        if (isMain)
        {
            World.cam.SetTarget(transform, false);
        }

        if (_world.use_full_party)
        {
            this.ToggleAuto();
        }
        else
        {
            ChangeState(State.TagIn);
            if (summon)
            {
                ResetAngle(out_unit.target_angle);
            }
            _adjust_tag_buff();
        }
    }

    //트리거 AI를 위해 StartMoveTo와 함수를 분리
    private void _SearchTarget()
    {
        // Refreshes tarBest and tarNearest unless still held by timeStayTarget. Dormant dungeon
        // monsters only see within FieldOfView; once hurt or woken they see everything and wake
        // their neighbours. tarBest depends on list order, since it only changes when a unit is
        // both a new nearest and inside the facing cone.
        if (_world == null) return;

        if(timeSinceLevelLoad < timeStayTarget) 
        {
            if(stayValideTarget)
            {
                if(tarBest != null && !tarBest.Died() && tarBest.gameObject.activeSelf)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        tarBest = null;
        tarNearest = null;
        distBest = float.MaxValue;

        if (World.single.eWorldType == World.Type.Dungeon && !friendly)
        {
            if (activeView || GetCurHPRate() < 1.0f)
            {
                distTargetSqr = float.MaxValue;

                if (!activeView)
                {
                    activeView = true;
                    ActiveAIView();
                }
            }
            else
            {
                distTargetSqr = FieldOfView;
            }
        }
        else
        {
            distTargetSqr = float.MaxValue;
        }

        float dotTar = grid.for_raid ? dotBestTarRaid : dotBestTar;

        Vector2 pos = GetPos();
        Vector2 dir = GetDir();

        List<UnitBattle> listFriendly = _world.GetTargetList(friendly);
        float distRef = grid.for_raid ? float.MaxValue : (distBestTarSqr);
        // During a free move or charge the facing cone is ignored.
        bool IsSearchIgnore = (IsFreeMove() || IsCharging());

        // Random targeting picks any list entry, regardless of HP or zone.
        if (TargetWay == eSetTar.STAR_RANDOM)
        {
            tarNearest = listFriendly[UnityEngine.Random.Range(0, listFriendly.Count)];
        }
        else
        {
            //새로 추가된 Target search way
            int strengthMax = int.MinValue;
            int strengthMin = int.MaxValue;
            float hpmax = float.MinValue;
            float hpmin2 = float.MaxValue;

            foreach (UnitBattle unit in listFriendly)
            {
                if (unit.hp <= 0) continue;

                if (unit.isGhosting)
                    continue;

                if (zone != unit.zone) continue;

                Vector2 posOther = unit.GetPosForTar(this);
                Vector2 diff = posOther - pos;
                float distSqr = diff.sqrMagnitude;

                switch (TargetWay)
                {
                    case eSetTar.STAR_NEAREST:
                    case eSetTar.STAR_FAREST:
                        GameDebug.LogError("You can not use this " + TargetWay + "type!");
                        break;

                    case eSetTar.STAR_DEFAULT:
                        if (distSqr < distTargetSqr)
                        {
                            tarNearest = unit;
                            distTargetSqr = distSqr;

                            if (distSqr < distRef)
                            {
                                float distDot = Vector2.Dot(dir, diff.normalized);
                                if (distDot > dotTar || IsSearchIgnore)
                                {
                                    tarBest = unit;
                                    // Distance to the target's surface, never below 0.
                                    distBest = Mathf.Max(0.0f, diff.magnitude - unit.radiusHit);
                                }
                            }
                        }
                        break;

                    case eSetTar.STAR_STRENGTHH:
                        if (unit.unitInfo.FightValue > strengthMax)
                        {
                            tarNearest = unit;
                            strengthMax = unit.unitInfo.FightValue;
                        }
                        break;

                    case eSetTar.STAR_STRENGTHL:
                        if (unit.unitInfo.FightValue < strengthMin)
                        {
                            tarNearest = unit;
                            strengthMin = unit.unitInfo.FightValue;
                        }
                        break;

                    case eSetTar.STAR_HPH:
                        if (unit.hp > hpmax)
                        {
                            tarNearest = unit;
                            hpmax = unit.hp;
                        }
                        break;

                    case eSetTar.STAR_HPL:
                        if (unit.hp < hpmin2)
                        {
                            tarNearest = unit;
                            hpmin2 = unit.hp;
                        }
                        break;

                }
            }
        }

        // Meeting the last zone's boss as main hero shows its info; the first time also plays the
        // intro camera, subtitle and music and puts the hero into warming.
        if (tarNearest && this == World.mainHero && !_world.isLbyBattle
            && !World.single.isTutorial && tarNearest.zone == World.last_zone && tarNearest.isBoss)
        {
            //Show DungeonBossInfo
            if (PagePlayDungeon.obj && !PagePlayDungeon.obj.objBoss.activeSelf)
            {
                PagePlayDungeon.obj.ShowDungenBossInfo(true);
            }

            if (World.first_meet_boss)
            {
                World.first_meet_boss = false;

                World.cam.StartSpecial(FieldCamera.Mode.Exclusive, tarNearest.transform, 0.35f, 0.25f, 2.25f);
                _world.AddTimerEventDelay(0.05f, 0.35f, 2.5f, 0.5f);

                if (tarNearest.IsHero)
                {
                    PagePlayDungeon.obj.StartSubtitle(tarNearest.info, -1f);
                }
                else
                {
                    PagePlayDungeon.obj.StartSubtitle(tarNearest.monsterInfo, -1f);
                }

                if (PagePlayDungeon.obj)
                {
                    PagePlayDungeon.obj.ShowDungenBossInfo(true);
                }

                ContainerSys.MusicContainer.single.Play("bringtherain");

                ChangeState(State.Normal);
                PlayAnimation(AniCat.Warming);
            }
        }
  
        // The first target met also removes the sight limit and fires first-meet trigger AI.
        if (firstMeetTar && tarNearest)
        {
            firstMeetTar = false;
            FieldOfView = float.MaxValue;

            if (_aigroup != null)
            {
                for (int i = 0; i < _aigroup.GetTriggerAINum(); i++)
                {
                    TriggerAIBase ai = _aigroup.GetTriggerAIBase(i);
                    if (ai != null)
                    {
                        if (ai.TriggerAIType == TriggerAI.TriggerAIType.TriggerAIType_FirstMeet)
                        {
                            ai.Fire(this, "1");
                        }
                    }
                }
            }
            PageMgr.ShowBattleBubble(4, Info.curSelectedDunID, info.UnitID);
        }
    }

    private bool firstMeetTar = true;

    /// <summary>
    /// Colours the body for the highest-priority abnormal: shock, poison, slow, petrify, forbid
    /// attack, then blind. Shock and petrify give a steady colour, the rest twinkle; heavy units
    /// are skipped.
    /// </summary>
    public override void AbnormalBodyColor()
    {
        if (ActionInfo.single.GetUnit(info.ActionID).heavy) return;

        int index = -1;
        bool isTemp = false;

        if (abnormal[ABN_SHOCK] == ABNState.WithBodyCol)
        {
            index = 0;
            isTemp = true;
        }
        else if (abnormal[ABN_POISON_POPO] == ABNState.WithBodyCol
            || abnormal[ABN_POISON] == ABNState.WithBodyCol)
        {
            index = 2;
        }
        else if (abnormal[ABN_SLOW_MOVE_SPEED] == ABNState.WithBodyCol
            || abnormal[ABN_SLOW_ANIM_SPEED] == ABNState.WithBodyCol)
        {
            index = 4;
        }
        else if (abnormal[ABN_PETRIFY] == ABNState.WithBodyCol)
        {
            index = 3; 
            isTemp = true;
        }
        else if (abnormal[ABN_FORBID_ATTACK] == ABNState.WithBodyCol)
        {
            index = 3;
        }
        else if (abnormal[ABN_BLIND] == ABNState.WithBodyCol)
        {
            index = 1;
        }

        if (index < 0) return;
        
        if (isTemp)
        {
            BodyColor(index);
        }
        else
        {
            Twinkle(1, index);
        }
    }

    /// <summary>
    /// Takes the oldest recorded child; it is dropped even when its effect is gone, returning null.
    /// </summary>
    public EffectSys.EffChild PopRecEffChild()
    {
        if (recEffChilds.Count == 0) return null;

        EffectSys.EffChild child = null;
        KeyValuePair<int, EffectSys.EffChild> pair = recEffChilds[0];
        if (EffectSys.EffManager.single.Exist(pair.Key))
        {
            child = pair.Value;
        }

        recEffChilds.RemoveAt(0);
        return child;
    }

    public void RecordEffectChild(int uid, EffectSys.EffChild child)
    {
        recEffChilds.Add(new KeyValuePair<int, EffectSys.EffChild>(uid, child));
    }

    #region Revive
    /// <summary>
    /// Restores full HP and shader, then re-enters as TagIn (finding its main hero slot) or idles
    /// inactive; _AdjustBuff reapplies passives and resets skill energy to half.
    /// </summary>
    public void Ressurection(bool active)
    {
        hp = hpMax;
        enableTwinkle = true;
        _recover_shader();
        gameObject.SetActive(active);
        btnState = ButtonState.None;
        def_mode = false;

        if (active)
        {
            ChangeState(State.TagIn);

            bool is_mygroup = false;
            foreach (UnitBattle unit in _world.heroes)
            {
                if (unit == this)
                {
                    is_mygroup = true;
                    World.mainHero = this;
                    World.cam.SetTarget(transform, false);
                    break;
                }
            }

            if (!is_mygroup)
            {
                int idx = 0;
                // Null groups are skipped without advancing idx.
                foreach (UnitBattle[] unit_group in _world.heroesEx)
                {
                    if (unit_group == null) continue;
                    foreach (UnitBattle unit in unit_group)
                    {
                        if (unit == this)
                        {
                            is_mygroup = true;
                            World.mainHeroEx[idx] = this;
                        }
                    }

                    idx++;
                }
            }
        }
        else
        {
            ChangeState(State.Normal);
        }

        _AdjustBuff();

        RefreshHpUI(true, true, false);
    }
    #endregion

    public void RotateTo(UnitBattle tar)
    {
        RotateTo(tar.transform.position);
    }
    /// <summary>
    /// Turns at once to face a point on the ground plane.
    /// </summary>
    public void RotateTo(Vector3 pos)
    {
        Vector3 diff = pos - transform.localPosition;
        diff.y = 0;
        diff.Normalize();

        float angleResult = Mathf.Acos(diff.z) * Mathf.Rad2Deg;
        ResetAngle(diff.x > 0 ? angleResult : -angleResult);
    }
    /// <summary>
    /// Preloads the textures and sounds listed by the unit's animation events.
    /// </summary>
    void _PoolEvent()
    {
        foreach (string evtname in evt_names)
        {
            if (string.IsNullOrEmpty(evtname)) continue;
            if (!ContainerSys.EventContainer.single.isExist(evtname)) continue;

            EventSys.AniEvent evt = ContainerSys.EventContainer.single.GetAniEvents(evtname);
            if (evt == null) continue;

            foreach (string effId in evt.listEff)
            {
                EffectSys.EffManager.single.PoolTextures(effId, true);
            }

            foreach (string sndId in evt.listSndPure)
            {
                Pool.InScene(ContainerSys.SoundContainer.single.Get(sndId, "Sound/"), true);
            }

            foreach (string sndId in evt.listSndHeadRes)
            {
                Pool.InScene(ContainerSys.SoundContainer.single.Get(resUnit + "_" + sndId, "Sound/"), true);
            }

            string body = info.Body;
            if (!string.IsNullOrEmpty(body))
            {
                foreach (string sndId in evt.listSndHeadBody)
                {
                    Pool.InScene(ContainerSys.SoundContainer.single.Get(body + "_" + sndId, "Sound/"), true);
                }
            }
        }
    }

    #region Sheep
    /// <summary>
    /// Attaches a sheep model under the unit and stops the move effect; while sheep is set the unit
    /// cannot attack, defend or tag.
    /// </summary>
    public void ChangeSheep()
    {
        GameObject goSheep = UnitContainer.single.Get("sheep", 1, false);
        goSheep.name = "Sheep";
        goSheep.transform.parent = transform;
        goSheep.transform.localPosition = Vector3.zero;
        goSheep.transform.localRotation = Quaternion.identity;
        goSheep.transform.localScale = Vector3.one;

        sheep = goSheep.GetComponent<Sheep>();

        _off_move_eff();
    }
    #endregion
    private int uidEffMove = -1;

    /// <summary>
    /// Removes the walking effect if one exists.
    /// </summary>
    void _off_move_eff()
    {
        if (uidEffMove < 0) return;

        EffectSys.EffManager.single.RemoveEff(uidEffMove);
        uidEffMove = -1;
    }

    /// <summary>
    /// Starts the action's walking effect; sheep get none.
    /// </summary>
    void _on_move_eff()
    {
        if (sheep) return;
        ActionUnitInfo ainfo = ActionInfo.single.GetUnit(info.ActionID);
        if (string.IsNullOrEmpty(ainfo.effMove)) return;

        EffectSys.Effect effMove = EffectSys.EffManager.single.Add(ainfo.effMove, transform, false);
        if (effMove)
        {
            uidEffMove = effMove.uid;
        }
    }

    /// <summary>
    /// Tag-out, roll and skills with invulnerability or tuff count as important, and every
    /// animation does for struct-move units.
    /// </summary>
    public bool IsImportantAni(AniCat check)
    {
        if (check == AniCat.Tagout || check == AniCat.Roll || structMove)
        {
            return true;
        }

        int idxSkill = (int)check - (int)AniCat.Atk00;
        if (idxSkill < 0 || idxSkill >= skill_info.Count)
        {
            return false;
        }
        UnitSkill_config skillCfg = skill_info[idxSkill];
        if (skillCfg == null)
        {
            return false;
        }

        return skillCfg.God != 0 || skillCfg.Tuff != 0;
    }

    /// <summary>
    /// Every write also starts and ends SP range trigger skills.
    /// </summary>
    public float CurSkillEnergy
    {
        get
        {
            return _curSkillEnergy;
        }
        set
        {
            _curSkillEnergy = value;

            TriggerSkillStart(JDict.TriggerSkillType.BySPRangeSection);
            TriggerSkillEnd(JDict.TriggerSkillType.BySPRangeSection);
        }
    }
    private float _curSkillEnergy = 0.0f;
    /// <summary>
    /// Mode flags stored as bytes; god_mode and tuff_mode have setters only, and IsGodMode and
    /// IsTuffMode read them.
    /// </summary>
    private byte _def_mode = 0;
    public bool def_mode { set { _def_mode = (byte)(value ? 1 : 0); } get { return _def_mode != 0; } }
    public bool god_mode { set { _god_mode = (byte)(value ? 1 : 0); } }
    private byte[] _enable_skill = null;
    private byte _enable_tag_skill = 0;
    private byte _god_mode = 0;
    private byte _tuff_mode = 0;

    private bool enable_tag_skill { get { return _enable_tag_skill != 0; } }

    public bool IsSummoned
    {
        get { return isSummoned; }
        set { isSummoned = value; }
    }

    /// <summary>
    /// Set by PlayAnimation(Down); ProcessDown clears it after the landing hit.
    /// </summary>
    private bool checkCungEvt = false;
    private float jumpGround = 0;
    private float jumpTarget = 0;
    private bool mustMoveBack = false;
    private bool registered = false;

    /// <summary>
    /// True without a world; otherwise the account must match and the unit must be one of the
    /// world's heroes.
    /// </summary>
    public bool isMyAccountUnit
    {
        get
        {
            if (_world == null) return true;
            if (AccountUID != Info.jAccountInfo.m_nAccountUID) return false;

            if (_world.heroes != null)
            {
                foreach (UnitBattle unit in _world.heroes)
                {
                    if (unit == this) return true;
                }
            }

            return false;
        }
    }

    public JGuildSkillInfo guildSkillInfo = null;
    public Dictionary<short, byte> dictAccountSkill = new Dictionary<short, byte>();
    public Dictionary<short, float> dictUnitScore = new Dictionary<short, float>();
    private float timeToAirMode = 0;
    private float timeToAirModeFade = 0;
    private float timeToPainSound = 0;
    public bool IsAssist = false;
    public bool IsNpc = false;

    /// <summary>
    /// Shorthand used for all battle timing.
    /// </summary>
    public float timeSinceLevelLoad { get { return Time.timeSinceLevelLoad; } }
    private float maxSkillEnergy = 0;

    /// <summary>
    /// Base avoid cooldown reduced by the attribute; a base of 5 with a decrease of 0.2 gives 4.
    /// </summary>
    public float AVOID_COOLTIME
    {
        get
        {
            return ConfigMgrHelper.AVOID_COOLTIME_ORI * (1.0f - BattleBuffUtil.RealBuffVal(buffVal[ATTR_AVOID_COOLTIME_DECREASE]));
        }
    }
    public float DEFENCE_COOLTIME
    {
        get
        {
            return ConfigMgrHelper.DEFENCE_COOLTIME_ORI * (1.0f - BattleBuffUtil.RealBuffVal(buffVal[ATTR_DEFENCE_COOLTIME_DECREASE]));
        }
    }

    /// <summary>
    /// For each buff with a passive hit entry "id|chance", adds that buff to the target when a
    /// random roll passes.
    /// </summary>
    public void AddPassiveHitBuff(UnitBattle to)
    {
        Dictionary<int, Buff>.Enumerator iter = this.dicBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (!string.IsNullOrEmpty(iter.Current.Value.info.PassiveHitBuff))
            {
                List<float> passive_buff = StrParser.ParseFloatList(iter.Current.Value.info.PassiveHitBuff, 0);
                if (UnityEngine.Random.Range(0f, 1f) <= passive_buff[1])
                {
                    World.single.AddAndCheckHitBuff((short)passive_buff[0], this, to, iter.Current.Value.lv, iter.Current.Value.grade, true, false, true, 0);
                }
            }
        }
    }

    /// <summary>
    /// Applies the skill's "id|chance" on-hit buff using the attacker's world random source.
    /// </summary>
    public void AddActiveHitBuff(UnitSkill_config skillCfg, UnitBattle attacker, UnitBattle unit, byte skill_lv, byte grade)
    {
        if (skillCfg != null && !string.IsNullOrEmpty(skillCfg.ActiveHitBuff))
        {
            List<float> active_hit_effect = StrParser.ParseFloatList(skillCfg.ActiveHitBuff, 0);
            if (attacker._world.CRandom.RandDouble(0, 1) <= active_hit_effect[1])
            {
                short Id = (short)active_hit_effect[0];
                World.single.AddAndCheckHitBuff(Id, attacker, unit, skill_lv, grade, true, true, false, 0);
            }
        }
    }

    /// <summary>
    /// Clears the first buff with this config id.
    /// </summary>
    public void ClearUpBuffByID(int id)
    {
        Dictionary<int, Buff>.Enumerator iter = this.dicBuffs.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.info.ID == id)
            {
                _world.ClearBuff(iter.Current.Key);
                break;
            }
        }
    }

    /// <summary>
    /// Turn speed: 1 or more snaps; below 1 turns 180 × speed degrees per frame at 60 fps, so 0.1
    /// gives 18.
    /// </summary>
    public float speed_angle = 1.0f;

    public bool tuff_mode { set { _tuff_mode = (byte)(value ? 1 : 0); } }
    public float timeToTuff = 0;    //강공격 사이에 넉백으로 밀어낼 수 있도록 하기위해 설정하는 타임
    /// <summary>
    /// Attack index waiting for _check_attack, -1 if none.
    /// </summary>
    public int mustAttack = -1;

    /// <summary>
    /// Rebuilds hit volumes; the first bound sets height, hit radius and volume. Example: radius
    /// 0.5, pos_ex.y 1 and scale 1.2 give height 1.8 and radius 0.6.
    /// </summary>
    public void BuildBound()
    {
        listBound.Clear();
        ActionUnitInfo ainfo = ActionInfo.single.GetUnit(info.ActionID);
        foreach (BoundInfo bound in ainfo.listBound)
        {
            listBound.Add(new BoundReal(transform, bound));
        }

        if (ainfo.listBound.Count > 0)
        {
            BoundInfo first = ainfo.listBound[0];
            height = (first.pos_ex.y + first.radius) * scale;
            radiusHit = first.radius * scale;
            volume = radiusHit * radiusHit * height;
        }

        // Road radius is the action's ground value scaled, or the hit radius when that is 0.
        radiusRoad = ainfo.ground > 0f ? ainfo.ground * scale : radiusHit;
    }

    /// <summary>
    /// Adds raw attributes: each value is added to buffVal and written to attrData; keys of 131 or
    /// more are ignored.
    /// </summary>
    public void PutAttrData(Dictionary<int, long> attr)
    {
        foreach (KeyValuePair<int, long> pair in attr)
        {
            if (pair.Key < ATTR_COUNT)
            {
                float val = BattleBuffUtil.RealAttrVal(pair.Value);
                buffVal[pair.Key] += val;
                attrData[pair.Key] = val;

                if (pair.Key == ATTR_CHANGE_HP || pair.Key == ATTR_CHANGE_HP_PER5S || pair.Key == ATTR_CHANGE_SP || pair.Key == ATTR_SK_ENERGY_CHANGE_PER5S)
                {
                    _world.AddChangeTickUnit(this);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes max HP and keeps the current HP fraction: at 50 percent, max going from 1000 to
    /// 1200 leaves 600.
    /// </summary>
    public void CalcHP()
    {
        float rate = GetCurHPRate();

        int guildBossID = 0;
        if (_world != null && _world.eWorldType == World.Type.GuildDun && !friendly)
        {
            GuildDunAward_config awardCfg = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(_world.curSelectedDunID) as GuildDunAward_config;
            if (awardCfg != null)
            {
                guildBossID = awardCfg.GuildBossID;
            }
        }

        // The guild dungeon boss takes its HP from the dungeon config instead.
        if (_world != null && _world.eWorldType == World.Type.GuildDun && !friendly && (short)unitInfo.m_sUnitID == guildBossID)
        {
            hpMax = PublicUtil.GetDungeonBossHp(_world.curSelectedDunID);
        }
        else
        {
            hpMax = JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.MaxHP, buffVal)
                * (1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_MAX_HP_RATIO])) * ablityRatio * maxhpRatio;
        }

        if (null != _world)
        {
            hpMax *= _world.GetAdditionalHPRatio(friendly, false);
            if (_world.isLbyBattle && !friendly)
            {
                hpMax *= ConfigMgrHelper.GetOldStaticConfig("HP_LabirynthMonster");
            }
        }

        hp = hpMax * rate;
    }

    /// <summary>
    /// Physic and magic attack each add the general attack, then scale by their ratio bonuses and
    /// the ability, guild war and attack multipliers.
    /// </summary>
    public void CalcAttack()
    {
        float attackAll = JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.Attack, buffVal);
        attack_physic = (JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.AttackPhysic, buffVal) + attackAll)
            * (1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_ATTACK_ALL_RATIO] + buffVal[ATTR_ATTACK_PHYSIC_RATIO])) * ablityRatio * guildwarAtkRatio * atkRatio;
        attack_magic = (JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.AttackMagic, buffVal) + attackAll)
            * (1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_ATTACK_ALL_RATIO] + buffVal[ATTR_ATTACK_MAGIC_RATIO])) * ablityRatio * guildwarAtkRatio * atkRatio;
    }

    /// <summary>
    /// Defence follows the same pattern as attack.
    /// </summary>
    public void CalcDefence()
    {
        float defenceAll = JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.DefenceAll, buffVal);
        defence_physic = (JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.PhysicDefence, buffVal) + defenceAll)
            * (1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_DEFENCE_ALL_RATIO] + buffVal[ATTR_PHYSIC_DEFENCE_RATIO])) * ablityRatio * defenceRatio;
        defence_magic = (JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.MagicDefence, buffVal) + defenceAll)
            * (1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_DEFENCE_ALL_RATIO] + buffVal[ATTR_MAGIC_DEFENCE_RATIO])) * ablityRatio * defenceRatio;
    }

    public void CalcCritical_Ratio()
    {
        critical_ratio = (ConfigMgrHelper.GetMagicEffRatio((int)unitInfo.m_nUnitExp, JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.Critical, buffVal))
            + BattleBuffUtil.RealBuffVal(buffVal[ATTR_CRITICAL_RATIO])) * ablityRatio;
    }

    public void CalcImmuneCritical_Ratio()
    {
        immuneCritical_ratio = (ConfigMgrHelper.GetMagicEffRatio((int)unitInfo.m_nUnitExp, JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.ImmuneCritical, buffVal))
            + BattleBuffUtil.RealBuffVal(buffVal[ATTR_IMMUNE_CRITICAL_RATIO])) * ablityRatio;
    }

    public void CalcDodge_Ratio()
    {
        dodge_ratio = ConfigMgrHelper.GetMagicEffRatio((int)unitInfo.m_nUnitExp, JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.Dodge, buffVal))
            + BattleBuffUtil.RealBuffVal(buffVal[ATTR_DODGE_RATIO]);
    }

    public void CalcHit_Ratio()
    {
        // Hit starts from 1 plus the level-based and buff bonuses.
        hit_ratio = 1f + ConfigMgrHelper.GetMagicEffRatio((int)unitInfo.m_nUnitExp, JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.Hit, buffVal))
            + BattleBuffUtil.RealBuffVal(buffVal[ATTR_HIT_RATIO]);
    }

    public void CalcParryReduceDmg()
    {
        parry_reduceDmg = JDictSys.DictMgrCommon.single.GetUnitAbility(unitInfo, info, JDict.AbilityType.ParryReduceDmg, buffVal) * ablityRatio;
    }

    public void CalcCriticalAttack_Ratio()
    {
        criticalAttack_ratio = ConfigMgrHelper.GetOldStaticConfig("CriticalDamageRatio") + BattleBuffUtil.RealBuffVal(buffVal[ATTR_CRITICAL_DAMAGE_RATIO]);
    }

    public void CalcSkillEnergyReco_Ratio()
    {
        skenergy_reco_ratio = 1f + BattleBuffUtil.RealBuffVal(buffVal[ATTR_SK_ENERGY_RECOVERY_RATIO]);
    }

    /// <summary>
    /// Creates the per-skill arrays and loads skill clips, preferring a costume variant such as
    /// "_C007". Friendly skills start half cooled, enemy skills ready, and friendly tutorial skills
    /// ready. A tag-type skill in the enabled list enables the tag buff.
    /// </summary>
    public void InitSkill()
    {
        if (skill_info.Count > 0)
        {
            _enable_skill = new byte[skill_info.Count];
            cool_start = new float[skill_info.Count];
            coolRemains = new float[skill_info.Count];
            skill_add_damage = new float[skill_info.Count];
            skill_damage_rate = new float[skill_info.Count];
            skill_damage_ratio = new float[skill_info.Count];

            List<int> enableList = ConfigMgrHelper.GetEnableSkillList((short)unitInfo.m_sUnitID, (int)unitInfo.m_nUnitExp, (byte)unitInfo.m_byUnitGrade, 1);
            if (enableList != null)
            {
                for (int i = 0; i < skill_info.Count; i++)
                {
                    AniCat catSkill = (AniCat)((int)AniCat.Atk00 + i);
                    string res_ani = skill_info[i].Res_Ani;
                    string res_evt = skill_info[i].Res_Evt;

                    if (unitInfo.m_sCostumeID != -1)
                    {
                        string suffix = "_C" + unitInfo.m_sCostumeID.ToString("000");
                        if (ContainerSys.AniContainer.single.isExist(res_ani + suffix))
                        {
                            res_ani += suffix;
                            res_evt += suffix;
                        }
                    }

                    AddAniClip(catSkill, res_ani, res_evt);
                    _enable_skill[i] = (byte)(enableList.Contains((short)skill_info[i].SkillID) ? 1 : 0);

                    if (friendly)
                    {
                        coolRemains[i] = GetCooltime(i);
                        cool_start[i] = timeSinceLevelLoad - coolRemains[i] * 0.5f;
                    }
                    else
                    {
                        coolRemains[i] = GetCooltime(i);
                        cool_start[i] = timeSinceLevelLoad - coolRemains[i];
                    }

                    if (_world != null && _world.isTutorial && friendly)
                    {
                        cool_start[i] = timeSinceLevelLoad - coolRemains[i];
                    }
                }

                for (int i = 0; i < enableList.Count; i++)
                {
                    UnitSkill_config skillCfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(enableList[i]) as UnitSkill_config;
                    if (skillCfg != null && skillCfg.Type == SKILL_TYPE_TAG)
                    {
                        _enable_tag_skill = 1;
                    }
                }
            }
        }

        if (atk_info.Count > 0)
        {
            atk_add_damage = new float[atk_info.Count];
            atk_damage_rate = new float[atk_info.Count];
            atk_damage_ratio = new float[atk_info.Count];
        }
    }

    /// <summary>
    /// Fills skill and normal attack damage from config at the current level; monster skills use
    /// unit level, hero skills their own level, plus the level-add attribute, minimum 1. Example:
    /// AddDamage 100, growth 10, level 5 gives 140. Does nothing before InitSkill creates the
    /// arrays.
    /// </summary>
    public void CalcSkill()
    {
        if (skill_add_damage == null || skill_add_damage.Length < skill_info.Count
            || skill_damage_rate == null || skill_damage_rate.Length < skill_info.Count
            || skill_damage_ratio == null || skill_damage_ratio.Length < skill_info.Count)
        {
            return;
        }

        if (skill_info.Count > 0)
        {
            List<int> enableList = ConfigMgrHelper.GetEnableSkillList((short)unitInfo.m_sUnitID, (int)unitInfo.m_nUnitExp, (byte)unitInfo.m_byUnitGrade, 1);
            if (enableList != null)
            {
                for (int i = 0; i < skill_info.Count; i++)
                {
                    int skillLv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
                    if (IsHero)
                    {
                        skillLv = ConfigMgrHelper.GetSkillLevel(unitInfo, (short)skill_info[i].SkillID);
                    }
                    skillLv += (int)buffVal[ATTR_SKILL_LEVEL_ADD];
                    if (skillLv <= 0)
                    {
                        skillLv = 1;
                    }

                    skill_add_damage[i] = skill_info[i].AddDamage + skill_info[i].AddDamageGrowth * (skillLv - 1);
                    skill_damage_rate[i] = skill_info[i].DamageRate;
                    skill_damage_ratio[i] = skill_info[i].BaseRatio + skill_info[i].GrowthRatio * (skillLv - 1);
                }
            }
        }

        if (atk_add_damage == null || atk_add_damage.Length < atk_info.Count
            || atk_damage_rate == null || atk_damage_rate.Length < atk_info.Count
            || atk_damage_ratio == null || atk_damage_ratio.Length < atk_info.Count)
        {
            return;
        }

        if (atk_info.Count > 0)
        {
            int atkLv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
            atkLv += (int)buffVal[ATTR_SKILL_LEVEL_ADD];
            if (atkLv <= 0)
            {
                atkLv = 1;
            }

            for (int i = 0; i < atk_info.Count; i++)
            {
                atk_add_damage[i] = atk_info[i].AddDamage + atk_info[i].AddDamageGrowth * (atkLv - 1);
                atk_damage_rate[i] = atk_info[i].DamageRate;
                atk_damage_ratio[i] = atk_info[i].BaseRatio + atk_info[i].GrowthRatio * (atkLv - 1);
            }
        }
    }

    /// <summary>
    /// Skill cooldown multiplier after the cooldown-decrease attribute.
    /// </summary>
    public void CalcSkillCDRate()
    {
        cooltimeRate = cooltimeRateOri * (1f - BattleBuffUtil.RealBuffVal(buffVal[ATTR_SKILL_COOLTIME_DECREASE]));
    }

    #region Invoke
    /// <summary>
    /// Recalculation per attribute index, filled by InitCalcAbilityFunc.
    /// </summary>
    private CalcAbilityFunc[] calc_ability = new CalcAbilityFunc[ATTR_COUNT];

    /// <summary>
    /// Recomputes HP and the core combat stats.
    /// </summary>
    public void CalcBaseAbility()
    {
        CalcHP();
        CalcAttack();
        CalcDefence();
        CalcCritical_Ratio();
        CalcImmuneCritical_Ratio();
        CalcDodge_Ratio();
        CalcHit_Ratio();
        CalcParryReduceDmg();
    }

    /// <summary>
    /// Recomputes every derived stat; used after buffs are reapplied.
    /// </summary>
    private void CalcAllAbility()
    {
        CalcHP();
        CalcAttack();
        CalcDefence();
        CalcCritical_Ratio();
        CalcImmuneCritical_Ratio();
        CalcDodge_Ratio();
        CalcHit_Ratio();
        CalcParryReduceDmg();
        CalcCriticalAttack_Ratio();
        CalcSkillEnergyReco_Ratio();
        CalcSkill();
        CalcSkillCDRate();
    }

    private Dictionary<CalcAbilityFunc, int> _dictBuffCalcFuncFlags = new Dictionary<CalcAbilityFunc, int>();

    private List<CalcAbilityFunc> _buffCalcFuncs = new List<CalcAbilityFunc>();

    /// <summary>
    /// Recomputes only what the changed attributes affect. The first loop drops duplicate functions
    /// while keeping order, so a function listed before CalcBaseAbility still runs before it.
    /// </summary>
    public void CalcAbilityByType(List<short> types)
    {
        _buffCalcFuncs.Clear();

        int _typeCount = types.Count;
        for (int _typeIdx = 0; _typeIdx < _typeCount; ++_typeIdx)
        {
            if (calc_ability[types[_typeIdx]] != null &&
                !_buffCalcFuncs.Contains(calc_ability[types[_typeIdx]]))
            {
                _buffCalcFuncs.Add(calc_ability[types[_typeIdx]]);
            }
        }

        // Each function carries a bit mask, and it runs unless all of its bits are already
        // set. Example: for [ATTR_BASE_ATTACK, ATTR_ATTACK_ALL], CalcBaseAbility runs first and
        // sets 0x02..0x80, so CalcAttack (0x02) is then skipped because its work is already done.
        int _flags = 0;
        _typeCount = _buffCalcFuncs.Count;
        for (int _funcIdx = 0; _funcIdx < _typeCount; ++_funcIdx)
        {
            if ((_flags & _dictBuffCalcFuncFlags[_buffCalcFuncs[_funcIdx]]) != _dictBuffCalcFuncFlags[_buffCalcFuncs[_funcIdx]])
            {
                _flags |= _dictBuffCalcFuncFlags[_buffCalcFuncs[_funcIdx]];
                _buffCalcFuncs[_funcIdx]();
            }
        }
    }

    /// <summary>
    /// Registers the bit masks and attribute mapping; Dictionary.Add throws if this runs twice.
    /// CalcBaseAbility's mask leaves out CalcHP's bit, so a later CalcHP still runs.
    /// </summary>
    public void InitCalcAbilityFunc()
    {
        _dictBuffCalcFuncFlags.Add(CalcHP, 0x00000001);
        _dictBuffCalcFuncFlags.Add(CalcAttack, 0x00000002);
        _dictBuffCalcFuncFlags.Add(CalcDefence, 0x00000004);
        _dictBuffCalcFuncFlags.Add(CalcCritical_Ratio, 0x00000008);
        _dictBuffCalcFuncFlags.Add(CalcImmuneCritical_Ratio, 0x00000010);
        _dictBuffCalcFuncFlags.Add(CalcDodge_Ratio, 0x00000020);
        _dictBuffCalcFuncFlags.Add(CalcHit_Ratio, 0x00000040);
        _dictBuffCalcFuncFlags.Add(CalcParryReduceDmg, 0x00000080);
        _dictBuffCalcFuncFlags.Add(CalcCriticalAttack_Ratio, 0x00000100);
        _dictBuffCalcFuncFlags.Add(CalcSkillEnergyReco_Ratio, 0x00000200);
        _dictBuffCalcFuncFlags.Add(CalcSkill, 0x00000400);
        _dictBuffCalcFuncFlags.Add(CalcSkillCDRate, 0x00000800);
        _dictBuffCalcFuncFlags.Add(CalcBaseAbility,
            _dictBuffCalcFuncFlags[CalcAttack]
            | _dictBuffCalcFuncFlags[CalcDefence]
            | _dictBuffCalcFuncFlags[CalcCritical_Ratio]
            | _dictBuffCalcFuncFlags[CalcImmuneCritical_Ratio]
            | _dictBuffCalcFuncFlags[CalcDodge_Ratio]
            | _dictBuffCalcFuncFlags[CalcHit_Ratio]
            | _dictBuffCalcFuncFlags[CalcParryReduceDmg]
            );

        calc_ability[ATTR_BASE_HP] = CalcBaseAbility;
        calc_ability[ATTR_BASE_ATTACK] = CalcBaseAbility;
        calc_ability[ATTR_BASE_DEFENCE] = CalcBaseAbility;
        calc_ability[ATTR_BASE_MAGIC_DEFENCE] = CalcBaseAbility;

        calc_ability[ATTR_MAX_HP] = CalcHP;
        calc_ability[ATTR_ATTACK_ALL] = CalcAttack;
        calc_ability[ATTR_DEFENCE_ALL] = CalcDefence;
        calc_ability[ATTR_MAGIC_DEFENCE] = CalcDefence;
        calc_ability[ATTR_CRITICAL] = CalcCritical_Ratio;
        calc_ability[ATTR_DODGE] = CalcDodge_Ratio;
        calc_ability[ATTR_HIT] = CalcHit_Ratio;
        calc_ability[ATTR_PHYSIC_DEFENCE] = CalcDefence;
        calc_ability[ATTR_ADD_ATTACK_ALL] = CalcAttack;
        calc_ability[ATTR_ADD_ATTACK_MAGIC] = CalcAttack;
        calc_ability[ATTR_IMMUNE_CRITICAL] = CalcImmuneCritical_Ratio;
        calc_ability[ATTR_MAX_HP_RATIO] = CalcHP;
        calc_ability[ATTR_ATTACK_ALL_RATIO] = CalcAttack;
        calc_ability[ATTR_ATTACK_PHYSIC_RATIO] = CalcAttack;
        calc_ability[ATTR_ATTACK_MAGIC_RATIO] = CalcAttack;
        calc_ability[ATTR_DEFENCE_ALL_RATIO] = CalcDefence;
        calc_ability[ATTR_PHYSIC_DEFENCE_RATIO] = CalcDefence;
        calc_ability[ATTR_MAGIC_DEFENCE_RATIO] = CalcDefence;
        calc_ability[ATTR_CRITICAL_RATIO] = CalcCritical_Ratio;
        calc_ability[ATTR_IMMUNE_CRITICAL_RATIO] = CalcImmuneCritical_Ratio;
        calc_ability[ATTR_HIT_RATIO] = CalcHit_Ratio;
        calc_ability[ATTR_DODGE_RATIO] = CalcDodge_Ratio;
        calc_ability[ATTR_CRITICAL_DAMAGE_RATIO] = CalcCriticalAttack_Ratio;
        calc_ability[ATTR_PARRY_DAMAGE_REDUCE_RATIO] = CalcParryReduceDmg;
        calc_ability[ATTR_SK_ENERGY_RECOVERY_RATIO] = CalcSkillEnergyReco_Ratio;
        calc_ability[ATTR_SKILL_COOLTIME_DECREASE] = CalcSkillCDRate;
        calc_ability[ATTR_SKILL_LEVEL_ADD] = CalcSkill;
    }
    #endregion

    /// <summary>
    /// Drops both a queued attack and the held button.
    /// </summary>
    public void CancelMustAttack()
    {
        mustAttack = -1;
        btnState = ButtonState.None;
    }

    /// <summary>
    /// Applies an HP change: ignored while the battle finishes, when dead, or damage while
    /// invulnerable. Damage hits the shield first. Lethal damage lets ByLethalDamage triggers act
    /// at 1 HP before that point is taken away. Zero HP calls Die, then the HP UI refreshes.
    /// </summary>
    public void ChangeHP(float amount, bool byBuff = false)
    {
        if (null != _world)
        {
            if (_world.appreciate_complete || _world.delayingReportFinish)
            {
                return;
            }
        }

        if (Died()) return;
        if (amount < 0 && IsGodMode()) return;

        if (Shield > 0 && amount < 0)
        {
            float valReduced = amount + Shield;
            Shield = valReduced;

            // Shield 30 and damage 50 leave shield 0 and damage 20; shield 30 and damage 10 leave
            // shield 20 and nothing to apply.
            amount = Mathf.Clamp(valReduced, valReduced, 0);
        }
        if (amount == 0) return;

        bool isLethalDamage = hp + amount <= 0;
        if (isLethalDamage)
        {
            hp = 1.0f;
            TriggerSkillStart(JDict.TriggerSkillType.ByLethalDamage);
            hp -= 1.0f;
        }
        else
        {
            hp = Mathf.Clamp(hp + amount, 0.0f, hpMax);
        }

        // A boss below 30 percent may start its talk box.
        if (isBoss && GetCurHPRate() < 0.3f)
        {
            PageMgr.CheckAutoStartTalkBox(EAutoStartType.eStopBoss, string.Empty, false, null);
        }

        if (hp <= 0)
        {
            Die();
        }

        RefreshHpUI(byBuff, amount > 0f);
    }

    /// <summary>
    /// Skill is usable when its cooldown has passed, it is enabled, and (for non-AI callers) energy
    /// suffices. A unit with one skill and a cooldown of 4 or more rolls a shorter cooldown on each
    /// check: 10 becomes 5 to 10.
    /// </summary>
    public bool CheckUseSkill(int index, bool isAI = true)
    {
        if (cool_start == null || cool_start.Length <= index) return false;

        float cooltime = coolRemains[index];
        if (skill_info.Count == 1)
        {
            if (cooltime >= 4.0f)
            {
                cooltime = UnityEngine.Random.Range(cooltime * 0.5f, cooltime);
            }
        }

        if (cool_start[index] + cooltime >= timeSinceLevelLoad)
        {
            return false;
        }

        if (!CheckEnableSkill(index))
        {
            return false;
        }

        bool skillEnergy = CheckSkillEnergy(skill_info[index].UseEnergy);
        if (!skillEnergy)
        {
            if (!isAI)
            {
                return false;
            }
        }
        return true;
    }

    public bool existDown = false;

    /// <summary>
    /// Removes life effects, only the looping ones when asked, then clears the whole list.
    /// </summary>
    public void ClearLifeEff(bool onlyLoopEff)
    {
        if (onlyLoopEff)
        {

            foreach (int uid in listLifeEff)
            {
                EffectSys.Effect eff = EffectSys.EffManager.single.Get(uid);
                if (eff == null) continue;
                if (eff.is_loop)
                {
                    EffectSys.EffManager.single.RemoveEffDelayed(uid);
                }
            }
        }
        else
        {
            foreach (int uid in listLifeEff)
            {
                EffectSys.EffManager.single.RemoveEffDelayed(uid);
            }
        }

        if (listLifeEff.Count > 0)
        {
            listLifeEff.Clear();
        }
    }

    /// <summary>
    /// Keeps effects marked afterCharge and drops the rest; iterates a copy because it removes from
    /// the list.
    /// </summary>
    public void ClearLifeEffAfterCharge()
    {
        List<int> copy = new List<int>(listLifeEff);
        foreach (int uid in copy)
        {
            EffectSys.Effect eff = EffectSys.EffManager.single.Get(uid);
            if (!eff)
            {
                listLifeEff.Remove(uid);
                continue;
            }

            if (eff.afterCharge) continue;

            EffectSys.EffManager.single.RemoveEffDelayed(uid);
            listLifeEff.Remove(uid);
        }
    }

    /// <summary>
    /// Removes at most one expired entry per call and stops right away, since the dictionary cannot
    /// be changed during enumeration.
    /// </summary>
    public bool ContainsHit(string hit_name)
    {
        foreach (var pair in dicHit)
        {
            if (pair.Value <= Time.timeSinceLevelLoad)
            {
                dicHit.Remove(pair.Key);
                break;
            }
        }
        return dicHit.ContainsKey(hit_name);
    }

    /// <summary>
    /// Starts death once: hides overlays, clears buffs, plays Die or Down, leaves the zone list and
    /// enters the Die state with the all-team flag.
    /// </summary>
    public void Die(bool dieAll = false)
    {
        if ( !base.gameObject.activeSelf )
        {
            return;
        }

        if (state == State.Die)
        {
            return;
        }

        if (mUnitHp != null)
        {
            mUnitHp.SetActive(false);
        }
   
        if (null != effJingY)
        {
            effJingY.gameObject.SetActive(false);
        }

        if (null != effBoss)
        {
            effBoss.gameObject.SetActive(false);
        }

        if (null != mPopTalk)
        {
            mPopTalk.SetActive(false);
        }

        // A dead main hero in a team raid hands the camera to the first enemy.
        bool isMine = this == World.mainHero;
        if (isMine && _world.eWorldType == World.Type.TeamRaid)
        {
            World.cam.SetTarget(_world.enemies[0].transform, false);
        }


        if (_world)
        {
            _world.ClearUnitBuff(uid);
        }

        PlayAnimation(existDie ? AniCat.Die : AniCat.Down);

        if (_world)
        {
            _world.listEnemyZone.Remove(this);
        }

        god_mode = true;
        int numAll = dieAll ? 1 : 0;
        ChangeState(State.Die, numAll);

        // Monster battles add this unit's point value to the page total.
        if (_world && _world.eWorldType == World.Type.BattleMonster && !IsHero)
        {
            //전투모드_카드배틀_몬스터 배틀 2016.11.22
            PagePlayDungeon.obj.SumPoint += GetPoint();
        }

        if (_world && _world.eWorldType == World.Type.Raid && isMine)
        {
            _world.DieAllTeam(true, false);
        }
    }

    /// <summary>
    /// Runs the loser finale toward the last attacker, if any.
    /// </summary>
    public void FinalizeEffectForLoser()
    {
        if (World.m_attacker != null)
        {
            FinalizeEffectForLoser(World.m_attacker.transform);
        }
    }

    /// <summary>
    /// Loser finale: sounds, music fade, finale camera on this unit, slow timer event and death of
    /// the whole team.
    /// </summary>
    public void FinalizeEffectForLoser(Transform tar)
    {
        ContainerSys.SoundContainer.single.Play("finalhit");
        ContainerSys.SoundContainer.single.Play("beasthuge_die");

        ContainerSys.MusicContainer.single.FadeMute(3.35f, true);

        if (_world.eWorldType == World.Type.Dungeon)
        {
            if (!friendly)
            {
                PageMgr.ShowBattleBubble(2, Info.curSelectedDunID, -1);
            }
        }

        World.cam.win = !friendly;
        World.cam.SetTarget(World.m_attacker.transform, false);
        World.cam.StartSpecial(FieldCamera.Mode.Finalize, transform, 0, 0.3f, 2.5f);
        _world.AddTimerEventDelay(0.05f, 0, 2.8f, 1f);
        _world.DieAllTeam(friendly, false);
    }

    /// <summary>
    /// Reads the monster's "index|rate" list separated by '_' and returns that rate ±0.4 at random,
    /// or 1. Example: "0|1.5_1|0.8" for index 1 gives 0.4 to 1.2.
    /// </summary>
    private float GetAICDRate(int index)
    {
        Monster_config monsterInfo = ConfigMgr.getInstance().getByEntry<Monster_config>((short)unitInfo.m_sUnitID) as Monster_config;
        if (monsterInfo == null || monsterInfo.AICDRate.Equals("-1"))
        {
            return 1.0f;
        }

        if (monsterInfo != null)
        {
            string[] cd_rate = monsterInfo.AICDRate.Split('_');
            foreach (string rates in cd_rate)
            {
                string[] rate = rates.Split('|');
                if (int.Parse(rate[0]) == index)
                {
                    float unrealRate = float.Parse(rate[1]);

                    return UnityEngine.Random.Range(unrealRate - 0.4f, unrealRate + 0.4f);
                }
            }
        }

        return 1;
    }

    /// <summary>
    /// Cooldown for a skill: base × rate × monster factor, with a random dungeon factor for
    /// monsters and a global rate for ids below 10000; friendly tutorial units get half.
    /// </summary>
    public float GetCooltime(int index)
    {
        float cd_rate = 1.0f;
        float skill_cooltimeRate = cooltimeRate;

        if (!IsHero)
        {
            cd_rate = GetAICDRate(index);

            static_var_config staticInfo = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
            skill_cooltimeRate = this.cooltimeRate * UnityEngine.Random.Range(staticInfo.DungeonCdDown, staticInfo.DungeonCdUp);
        }

        float fClone = skill_info[index].Cooltime * skill_cooltimeRate * cd_rate;

        if (!IsHero)
        {
            if (skill_info[index].SkillID < 10000)
            {
                fClone *= ConfigMgrHelper.GetOldStaticConfig("HeroMonsterSkillCooltimeRate");
            }
        }

        if (null != _world)
        {
            if (_world.isTutorial)
            {
                if (this.friendly)
                {
                    fClone *= 0.5f;
                }
            }
        }
        
        return fClone;
    }

    /// <summary>
    /// Current HP as a fraction of max HP.
    /// </summary>
    public float GetCurHPRate()
    {
        return hp / hpMax;
    }

    /// <summary>
    /// Movement factor for air mode: 0 until timeToAirMode, then rising to 1. StartAirMode(1, 2) at
    /// 10 gives 0 until 11, 0.5 at 12 and 1 from 13.
    /// </summary>
    public float GetMoveRateByAirMode()
    {
        if (timeToAirModeFade <= timeSinceLevelLoad) return 1;
        if (timeToAirMode < timeSinceLevelLoad)
        {
            float elapsed = timeSinceLevelLoad - timeToAirMode;
            return elapsed / (timeToAirModeFade - timeToAirMode);
        }

        return 0;
    }

    public string GetNetCharUID()
    {
        return unitInfo.GetNetCharUID(this.AccountUID);
    }

    /// <summary>
    /// Position an attacker should aim at, honouring the fake position.
    /// </summary>
    public Vector2 GetPosForTar(UnitBattle attacker)
    {
        Vector3 tar = CheckFakePos(attacker) ? fake_pos.localPosition : transform.localPosition;
        return new Vector2(tar.x, tar.z);
    }

    /// <summary>
    /// True when any buff on the unit has this config id.
    /// </summary>
    public bool ContainsBuffEffect(int effectID)
    {
        Dictionary<int, Buff>.Enumerator iter = this.dicBuffs.GetEnumerator();

        while (iter.MoveNext())
        {
            if (iter.Current.Value.info.ID == effectID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Effect id to damage bonus, added against targets carrying that effect.
    /// </summary>
    private Dictionary<int, float> affectEffectIDs = new Dictionary<int, float>();
    public void AddAffectEffectID(int effectID, float ratio)
    {
        if (affectEffectIDs.ContainsKey(effectID))
        {
            affectEffectIDs[effectID] += ratio;
        }
        else
        {
            affectEffectIDs.Add(effectID, ratio);
        }
    }

    /// <summary>
    /// Entries remain even when reduced to 0.
    /// </summary>
    public void RemoveEffectID(int effectID, float ratio)
    {
        if (affectEffectIDs.ContainsKey(effectID))
        {
            affectEffectIDs[effectID] -= ratio;
        }
    }

    /// <summary>
    /// Sums bonuses for each effect the victim carries and converts the total.
    /// </summary>
    public float EnhanceDamageRatio(UnitBattle painer)
    {
        if (null == painer)
        {
            return 0f;
        }

        float quan = 0f;
        var enumerator = affectEffectIDs.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (painer.ContainsBuffEffect(enumerator.Current.Key))
            {
                quan += enumerator.Current.Value;
            }
        }

        return BattleBuffUtil.RealBuffVal(quan);
    }

    /// <summary>
    /// Hit reaction after damage. Tuff units only slide when defending. Others lose their pending
    /// attack, get pushed, turn to face the hit, die, fall or flinch, and finally check whether the
    /// team is wiped for the loser finale.
    /// </summary>
    public void HitLogic(
        Vector3 dirAtk,
        float dmg,
        float pushTo,
        float jumpTo,
        bool down,
        bool isFreeze)
    {
        ChangeHP(-dmg);

        if (IsTuffMode() && hp > 0)
        {
            if (def_mode)
            {
                push += new Vector2(dirAtk.x, dirAtk.z) * pushTo;
            }
        }
        else
        {
            mustAttack = -1;
            if (World.mainHero == this && World.cam.mode != FieldCamera.Mode.Idle)
            {
                World.cam.FadeOut(World.cam.mode, 0.3f);
            }

            ActionUnitInfo actInfo = ActionInfo.single.GetUnit(this.info.ActionID);
            push += new Vector2(dirAtk.x, dirAtk.z) * pushTo;
            if (!isFreeze && !actInfo.heavy)
            {
                // Faces against the hit direction in 0 to 360 degrees; heavy or frozen units keep
                // their facing.
                float angle = Mathf.Acos(-dirAtk.z) * Mathf.Rad2Deg;
                target_angle = dirAtk.x < 0.0f ? angle : 360 - angle;
                speed_angle = slowDown < 1.0f ? slowDown * 0.2f : 1.0f;
                _adjust_angle();
            }

            bool dying = false;
            if (hp <= 0)
            {
                if (existDie || existDown)
                {
                    Die();
                    if (cat == AniCat.Down && jumpTo > 0.0f)
                    {
                        JumpDown(jumpTo);
                    }
                    dying = true;
                }
            }

            if (!dying && !def_mode && !isFreeze)
            {
                // A down needs a down clip; a hit while airborne with no new jump knocks the unit
                // down with jump 1.
                bool valDown = down && existDown;
                float valJump = Mathf.Max(0.0f, jumpTo);

                if (jumpBegin != -1f && jumpTo == 0.0f)
                {
                    valDown = true;
                    valJump = 1.0f;
                }

                if (valDown)
                {
                    PlayAnimation(AniCat.Down);
                    if (valJump > 0.0f)
                    {
                        JumpDown(valJump);
                    }
                    else
                    {
                        SetAniSpd(slowDown);
                    }

                    if (_aigroup != null)
                    {
                        for (int i = 0; i < _aigroup.GetTriggerAINum(); i++)
                        {
                            TriggerAIBase ai = _aigroup.GetTriggerAIBase(i);
                            if (ai != null && ai.TriggerAIType == TriggerAI.TriggerAIType.TriggerAIType_Fall)
                            {
                                ai.Fire(this, "true");
                            }
                        }
                    }
                }
                else
                {
                    PlayAnimation(AniCat.Pain);
                    SetAniSpd(slowDown);
                }
                ChangeState(State.Pain);
            }

            // Death ends the battle when the side is wiped in the world types listed; for enemies
            // only the last-zone boss, or any unit in versus and raid types, is checked.
            if (hp <= 0)
            {
                bool die_all = false;

                if (friendly)
                {
                    ContainerSys.SoundContainer.single.Play((sheep ? "sheep" : info.Body) + "_die");

                    if (_world.eWorldType == World.Type.PVP || _world.eWorldType == World.Type.GuildWarPVP || _world.eWorldType == World.Type.PK || _world.eWorldType == World.Type.Combat )
                    {
                        if (_world.IsDieAllTeam(friendly))
                        {
                            die_all = true;
                        }
                    }

                    if (_world.isTutorial)
                    {
                        FenviDex.JNetClient.Obj.EnterContentsGate();
                    }
                }
                else
                {
                    if (zone == World.last_zone && isBoss)
                    {
                        if (_world.IsDieAllTeam(friendly))
                        {
                            die_all = true;
                        }

                        if (_world.eWorldType == World.Type.TWR_Battle)
                        {
                            _world.TowerCollectEnemyRemainHP();
                        }
                    }
                    else if (_world.eWorldType == World.Type.Abyss || _world.eWorldType == World.Type.PVP || _world.eWorldType == World.Type.TWR_Abyss || _world.eWorldType == World.Type.GuildWarPVP || _world.eWorldType == World.Type.PK || _world.eWorldType == World.Type.Combat)
                    {
                        if (_world.IsDieAllTeam(friendly))
                        {
                            die_all = true;
                        }
                    }
                    else if (_world.eWorldType == World.Type.MineRob || _world.eWorldType == World.Type.Arena || _world.eWorldType == World.Type.TWR_MineRob || _world.eWorldType == World.Type.TWR_Arena)
                    {
                        if (_world.IsDieAllTeam(friendly))
                        {
                            die_all = true;
                        }
                    }
                    else if (_world.eWorldType == World.Type.Raid || _world.eWorldType == World.Type.TeamRaid || _world.eWorldType == World.Type.GuildDun)
                    {
                        if (_world.IsDieAllTeam(friendly))
                        {
                            die_all = true;
                        }
                    }
                }

                if (die_all && World.m_attacker)
                {
                    FinalizeEffectForLoser();
                }
            }
        }
    }

    /// <summary>
    /// Also invulnerable while the skinned renderer is hidden.
    /// </summary>
    public bool IsGodMode()
    {
        return _god_mode != 0
            || timeSinceLevelLoad < timeToGod
            || !((Renderer)Smr).enabled
            ;
    }

    /// <summary>
    /// Tuff mode from the flag, the timed window or the stable attribute.
    /// </summary>
    public bool IsTuffMode()
    {
        return _tuff_mode != 0 || timeSinceLevelLoad < timeToTuff || buffVal[ATTR_STABLE] > 0;
    }

    /// <summary>
    /// Starts an airborne fall during Down, for levels 0.25 to 3 only. Height adds half the current
    /// height above ground. The animation starts where asin undoes ProcessDown's sin(4 × position ×
    /// π), so the arc continues from the current height; from 0.5 above ground with level 1, the
    /// target is 1.25 and the start position about 0.033.
    /// </summary>
    public void JumpDown(float lv)
    {
        if (lv < 0.25f || lv > 3.0f) return;
        if (cat != AniCat.Down) return;

        float heightTo = lv;

        jumpBegin = transform.localPosition.y;
        jumpGround = grid.GetHeight(GetPos());

        float heightMin = jumpBegin - jumpGround;
        heightTo += heightMin * 0.5f;

        jumpTarget = Mathf.Max(jumpGround + heightTo, jumpBegin);

        float spd = (0.58f - heightTo * 0.09f) * slowDown;
        float h = Mathf.Clamp(heightMin / (jumpTarget - jumpGround), 0f, 1f);

        float pos = Mathf.Asin(h) * 0.25f / Mathf.PI;

        SetAniPos(pos);
        SetAniSpd(spd);
    }

    public bool Move(Vector2 delta)
    {
        return Move(new Vector3(delta.x, 0, delta.y));
    }

    /// <summary>
    /// Moves with road and obstacle checks. Returns false when rooted or when the road edge or an
    /// obstacle corrected the move, true otherwise. User units stop at obstacles; AI heroes attack
    /// the obstacle; others slide along the given direction.
    /// </summary>
    public bool Move(Vector3 delta)
    {
        if (World.single.IsHeroCreate) return true;

        bool blocked = true;

        if (state == State.LbyEncount) return blocked;
        if (buffVal[ATTR_ROOT] > 0) return false;

        Vector3 before = transform.localPosition;
        float pos_y = before.y;
        before += delta;
        before = grid.GetVector3(before);

        // While airborne the height is kept.
        if (jumpBegin != -1f) before.y = pos_y;

        Vector2 delta2;
        if (grid.CheckAtRoad(zone, new Vector2(before.x, before.z), radiusRoad, out delta2))
        {
            before.x += delta2.x;
            before.z += delta2.y;
            blocked = false;
        }

        if (World.single.eWorldType == World.Type.Dungeon && World.single.listGameObj.Count > 0)
        {
            Vector2 dir = new Vector2(before.x, before.z);
            int uidObs = 0;
            if (FieldUtil.CheckAtObstacle(transform.localPosition, radiusRoad, ref dir, ref uidObs))
            {
                blocked = false;

                if (control_by == ControlBy.User)
                {
                    before = transform.localPosition;
                }
                else
                {
                    if (IsHero && uidObs > 0)
                    {
                        before = transform.localPosition;
                        if (state != UnitBattle.State.Attack && mustAttack < 0)
                        {
                            _set_ai_atk(0);
                            mustAttack = 0;
                            _check_attack(true);
                        }
                        else
                        {
                            _check_attack(false);
                        }
                    }
                    else
                    {
                        float removeDist = UnityEngine.Vector3.Distance(before, transform.position);
                        dir *= removeDist;
                        before.x = transform.position.x + dir.x;
                        before.z = transform.position.z + dir.y;

                        if (grid.CheckAtRoad(zone, new Vector2(before.x, before.z), radiusRoad, out delta2))
                        {
                            before = transform.position;
                        }

                        before = grid.GetVector3(before);
                    }
                }
            }
        }

        transform.localPosition = before;

        return blocked;
    }

    /// <summary>
    /// Main hero only: clears the defence penalty and adds the account guard skill buff with a
    /// message.
    /// </summary>
    public void PerfectGuard()
    {
        if (World.mainHero != this)
        {
            return;
        }

        penalty_def_in_atk = (JFloat)0f;

        short accountSkillId = Info.GetAccountSkillIDByType(JDict.AccountSkillType.Guard);
        byte accountSkillLv = Info.jAccountInfo.GetAccountSkillLevel(accountSkillId);

        AccountSkill_config acccountSkillCfg = ConfigMgr.getInstance().getByEntry<AccountSkill_config>(accountSkillId) as AccountSkill_config;

        _world.AddBuff((short)acccountSkillCfg.EffectID, this, this, accountSkillLv, 1, true, false, 0);

        List<short> buff_list = new List<short>();
        buff_list.Add((short)acccountSkillCfg.EffectID);

        Info.ShowBuffMessage(this, JDict.SkillType.Buff, accountSkillLv, 1, buff_list);
    }

    public static float hpForAITag = 0.2f;

    /// <summary>
    /// Plays an animation: clears life effects, resets charge and hit data, handles 180-degree
    /// turns and move effects, ends ghosting on attack or hit, then calls the base and advances
    /// ani_uid.
    /// </summary>
    public override void PlayAnimation(AniCat catTo)
    {
        ClearLifeEff(false);

        if (catTo == AniCat.Nor)
        {
            slowDown = 1f;
            recEffChilds.Clear();
        }

        if (cat == AniCat.Tagin && catTo != AniCat.Tagin)
        {
            objEffChild.SetActive(true);
        }
        else if (catTo == AniCat.Tagout)
        {
            objEffChild.SetActive(false);
        }

        recent_hit_ani_uid = -1;
        charge_max_power = 0.0f;

        isMaintainAni = true;
        stop_life_timer = true;
        SetSmrEnable(true);

        switch (catTo)
        {
            case AniCat.Down:
                checkCungEvt = true;
                break;
            case AniCat.Pain:
                jumpBegin = -1.0f;
                break;
        }

        if (nor_to_back)
        {
            nor_to_back = false;
            if (cat != catTo)
            {
                float tAngle = adjusted_angle + 180f;
                if (tAngle > 180f)
                {
                    tAngle -= 360f;
                }
                else if (tAngle < -180f)
                {
                    tAngle += 360f;
                }

                ResetAngle(tAngle);
            }
        }

        bool beforeStep = IsStepAni(UnitBase.AniCat.Max);
        bool catToStep = IsStepAni(catTo);

        if (!beforeStep && catToStep)
        {
            _on_move_eff();
        }
        else if(beforeStep && !catToStep)
        {
            _off_move_eff();
        }

        if (nowEvt != null)
        {
            // ani_uid also skips over the effects made by the animation being left.
            ani_uid = (byte)(ani_uid + nowEvt.num_make_eff);
        }

        if (isGhosting)
        {
            if (IsAtkAni(catTo) ||
                catTo == UnitBase.AniCat.Pain ||
                catTo == UnitBase.AniCat.Down)
            {
                _world.CutHideBuff(uid);
            }
        }

        UnitBase.AniCat catPrev = cat;
        base.PlayAnimation(catTo);

        if (World.single)
        {
            if (World.single.isTutorial && IsHero)
            {
                if (TalkBoxMgr.single.BackToInit && World.single.unitBoss != null)
                {
                    TalkBoxMgr.single.BackToInit = false;
                    StartCoroutine(World.single.unitBoss.SetTutorialAction());
                }
            }
        }


        // Entering Def while paused resumes, since StateDef pauses the pose.
        if (catPrev != AniCat.Def && catTo == AniCat.Def && IsAniPaused())
        {
            ResumeAni(); 
        }

        ani_uid++;
    }

    /// <summary>
    /// Records a hit until its length ends, minus one frame; Dictionary.Add throws if the name is
    /// already present.
    /// </summary>
    public void RecordHit(string hit_name, float timeLength)
    {
        dicHit.Add(hit_name, timeSinceLevelLoad + timeLength - Time.deltaTime);
    }

    /// <summary>
    /// Sends the HP fraction to the page that shows it: team page, main hero bar, portraits, raid
    /// list, boss bar or the first enemy's bar, and to the floating HP bar.
    /// </summary>
    public void RefreshHpUI(bool byBuff = false, bool isHeal = false, bool init = false)
    {
        if (PagePlayTeam.obj)
        {
            PagePlayTeam.obj.SetHP(friendly, uid, GetCurHPRate(), byBuff, isHeal);
            return;
        }

        if (!PagePlayDungeon.obj)
        {
            return;
        }

        if (this == World.mainHero)
        {
            PagePlayDungeon.obj.SetHPRate(GetCurHPRate(), true);

            if (byBuff)
            {
                PagePlay.obj.PortraitHpChange(0, friendly, isHeal);
            }
        }
        else
        {
            if (init)
            {
                PagePlay.obj.PortraitHpChange(_world.GetHeroIndex(this.unitInfo.m_nUnitUID, friendly), friendly, isHeal);
            }
            else
            {
                bool raidOther = false;
                if (_world.eWorldType == World.Type.Raid || _world.eWorldType == World.Type.TeamRaid || _world.eWorldType == World.Type.GuildDun)
                {
                    if (!this.isMyAccountUnit)
                    {
                        EPotEff e = EPotEff.None;
                        if (byBuff)
                        {
                            e = isHeal ? EPotEff.Recover : EPotEff.Damage;
                        }
                        PagePlayDungeon.obj.SetRaidHPRate(this.GetNetCharUID(), GetCurHPRate(), e);
                        raidOther = true;
                    }
                }

                if (!raidOther)
                {
                    if (byBuff && IsHero)
                    {
                        if (unitInfo != null)
                            PagePlay.obj.PortraitHpChange(_world.GetHeroIndex(unitInfo.m_nUnitUID, friendly), friendly, isHeal);
                    }
                    else if (_world.eWorldType == World.Type.BattleBoss || _world.isTutorial)
                    {
                        PagePlayDungeon.obj.RefreshBossUI(GetCurHPRate(), hpMax - hp);
                    }
                    else if (_world.eWorldType == World.Type.Dungeon && isBoss)
                    {
                        PagePlayDungeon.obj.RefreshBossUI(GetCurHPRate(), World.single.unitBoss.hpMax - World.single.unitBoss.hp);
                    }
                    else if (_world.enemies.Length > 0 && this == _world.enemies[0])
                    {
                        PagePlayDungeon.obj.SetHPRate(GetCurHPRate(), false);
                    }
                    else if (unitInfo != null)
                    {
                        PagePlay.obj.PortraitHpChange(_world.GetHeroIndex(unitInfo.m_nUnitUID, friendly), friendly, isHeal);
                    }
                }
            }
        }

        if (mUnitHp)
        {
            UnitHp uh = mUnitHp.GetComponent<UnitHp>();
            if (uh)
            {
                uh.SetRate(GetCurHPRate());
            }
        }
    }

    /// <summary>
    /// Sets facing at once; ignored during hero creation.
    /// </summary>
    public void ResetAngle(float angle = 0.0f)
    {
        if (World.single.IsHeroCreate) return;

        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
        target_angle = angle;
        adjusted_angle = angle;
    }

    /// <summary>
    /// Turns at once by an offset, wrapped into -180..180.
    /// </summary>
    public void RotAngle(float angle = 0.0f)
    {
        angle += adjusted_angle;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle < -180f)
        {
            angle += 360f;
        }

        ResetAngle(angle);
    }
    /// <summary>
    /// Turns toward target_angle: snaps when close or at speed 1, otherwise moves at speed_angle;
    /// frozen while the camera follows this unit in blocking mode.
    /// </summary>
    public void _adjust_angle()
    {
        if (target_angle == adjusted_angle)
        {
            return;
        }

        if (World.cam != null && this.transform == World.cam.target && World.cam.mode == FieldCamera.Mode.Blocking)
        {
            return;
        }

        float dt = Mathf.DeltaAngle(adjusted_angle, target_angle);
        float rotate = Time.deltaTime * 60 * 180 * speed_angle;

        if (Mathf.Abs(dt) < rotate || speed_angle >= 1.0f)
        {
            transform.localRotation = Quaternion.AngleAxis(target_angle, Vector3.up);
            adjusted_angle = target_angle;

            return;
        }

        float an = Mathf.MoveTowardsAngle(adjusted_angle, target_angle, rotate);

        if (an > 180)
        {
            an -= 360;
        }
        else if (an < -180)
        {
            an += 360;
        }

        transform.localRotation = Quaternion.AngleAxis(an, Vector3.up);
        adjusted_angle = an;
    }

    /// <summary>
    /// Places the unit on the grid at a ground position.
    /// </summary>
    public void SetPos(Vector2 pos)
    {
        transform.localPosition = grid.GetVector3(pos);
    }

    /// <summary>
    /// Opens the combo window at now plus the given time.
    /// </summary>
    public void SetTimeToCombo(float timeLength)
    {
        time_to_combo = timeSinceLevelLoad + timeLength;
    }

    public void StartAirMode(float timeLength, float timeFade)
    {
        timeToAirMode = timeSinceLevelLoad + timeLength;
        timeToAirModeFade = timeToAirMode + timeFade;
    }

    /// <summary>
    /// Perfect-guard stun: a rolling unit stops and faces the guard point, then the stun is applied
    /// and, unless invulnerable or in pain, attacks are cancelled and the unit idles.
    /// </summary>
    public void StunByPerfectGuard(Vector2 tar)
    {
        if (cat == UnitBase.AniCat.Roll)
        {
            push = Vector2.zero;
            AngleToTarget(tar, true);
            ChangeState(State.Normal);
        }
        _world.AddBuff((short)ConfigMgrHelper.perfectStunEff.ID, null, this, (byte)ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp), 1, true, true, 0);

        if (!IsGodMode() && state != State.Pain)
        {
            CancelMustAttack();
            if (state != State.Normal)
            {
                ChangeState(State.Normal);
            }
            if (cat != AniCat.Nor)
            {
                PlayAnimation(AniCat.Nor);
            }
        }
    }

    public void UseSkillEnergyByIndex(int index)
    {
        switch (index)
        {
            case 0:
                UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillA"));
                break;
            case 1:
                UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillB"));
                break;
            case 2:
                UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergySkillC"));
                break;
        }
    }

    /// <summary>
    /// Takes its uid before the base Awake.
    /// </summary>
    protected override void Awake()
    {
        uid = new_uid++;
        base.Awake();

        CreateRelationBuffEff();
    }

    /// <summary>
    /// Setup order: world lists, control update, state and AI tables, animation clips, ability
    /// functions, buffs and abilities, skills, saved HP, bounds and HP bar, facing, entrance state,
    /// visibility, then pooling.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (IsSummoned)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        _insert_world_list();

        grid = World.grid;
        if (control_by == ControlBy.User || control_by == ControlBy.UserOnlyMove)
        {
            GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
            update_base = UpdateControl;
        }
        else if (control_by == ControlBy.AI)
        {
            if (IsAssist) GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
            else GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;

            update_base = UpdateAI;
        }

        moveSpeed = ActionInfo.single.GetUnit(info.ActionID).move;

        _init_state();
        _init_ai_state();

        if (World.mainHero == this)
        {
            if (PagePlayDungeon.obj) PagePlayDungeon.obj.SetHPRate(GetCurHPRate(), true);
            if (PagePlayAtk.obj) PagePlayAtk.obj.SetSkillIcon(skill_info, ConfigMgrHelper.GetEnableSkillList((short)unitInfo.m_sUnitID, (int)unitInfo.m_nUnitExp, (byte)unitInfo.m_byUnitGrade, 1));
        }

        bool useRun = false;
        if (IsHero)
        {
            useRun = ContainerSys.AniContainer.single.isExist(resUnit + "_run");
        }

        string res_step = resUnit + (useRun ? "_run" : "_step");

        if (unitInfo.m_sCostumeID != -1)
        {
            string suffix = "_C" + unitInfo.m_sCostumeID.ToString("000");
            if (ContainerSys.AniContainer.single.isExist(res_step + suffix))
            {
                res_step += suffix;
            }
        }
        AddAniClip(AniCat.Step, res_step);

        // Move-only units stop here with only the step clip loaded and no abilities or skills.
        if (control_by == ControlBy.UserOnlyMove)
        {
            return;
        }

        AddAniClip(AniCat.Pain, resUnit + "_pain");

        if (useRun)
        {
            moveSpeed = ActionInfo.single.GetUnit(info.ActionID).run;
        }
        else
        {
            string step_back = resUnit + "_stepb";
            if (ContainerSys.AniContainer.single.isExist(step_back))
            {
                existBackStep = true;
                AddAniClip(AniCat.StepBack, step_back);
            }
        }

        if (control_by == ControlBy.LbyField)
        {
            // Lobby field units move slower: speed 6 becomes 4.
            moveSpeed = 2.0f + moveSpeed / 3.0f;
        }

        ActionUnitInfo ainfo = ActionInfo.single.GetUnit(info.ActionID);
        for (int i = 0; i < (int)ainfo.max_atk; i++)
        {
            string res_atk = resUnit + "_atk" + i.ToString();
            string res_atkEvt = res_atk;

            if (unitInfo.m_sCostumeID != -1)
            {
                string suffix = "_C" + unitInfo.m_sCostumeID.ToString("000");
                if (ContainerSys.AniContainer.single.isExist(res_atk + suffix))
                {
                    res_atk += suffix;
                    res_atkEvt += suffix;
                }
            }
            AddAniClip(UnitBase.AniCat.Atk0 + i, res_atk, res_atkEvt);
        }

        string res_roll = resUnit + "_roll";
        if (ContainerSys.EventContainer.single.isExist(res_roll))
        {
            AddAniClip(AniCat.Roll, res_roll, res_roll);
        }
        else
        {
            AddAniClip(AniCat.Roll, res_roll, "common_roll");
        }

        AddAniClip(AniCat.Def, resUnit + "_def", "common_def");
        AddAniClip(AniCat.Blocking, resUnit + "_blocking");

        string res_tagin = resUnit + "_tagin";
        if (ContainerSys.EventContainer.single.isExist(res_tagin))
        {
            AddAniClip(AniCat.Tagin, res_tagin, res_tagin);
        }
        else
        {
            AddAniClip(AniCat.Tagin, res_tagin, "common_tagin");
        }


        string res_tagout = resUnit + "_tagout";
        if (ContainerSys.EventContainer.single.isExist(res_tagout))
        {
            AddAniClip(AniCat.Tagout, res_tagout, res_tagout);
        }
        else
        {
            AddAniClip(AniCat.Tagout, res_tagout);
        }


        if (catInit == AniCat.Blitz)
        {
            string blitz = resUnit + "_blitz";
            if (ContainerSys.EventContainer.single.isExist(blitz))
            {
                AddAniClip(AniCat.Blitz, blitz, blitz);
            }
            else
            {
                AddAniClip(AniCat.Blitz, blitz);
            }
        }

        // Without a down clip, knockdowns fall back to pain and deaths need a die clip.
        string down = resUnit + "_down";
        existDown = ContainerSys.AniContainer.single.isExist(down);
        if (existDown)
        {
            AddAniClip(AniCat.Down, down);
            AddAniClip(AniCat.Stand, resUnit + "_stand");
        }

        string die = resUnit + "_die";
        existDie = ContainerSys.AniContainer.single.isExist(die);
        if (existDie)
        {
            ani_names[(int)AniCat.Die] = die;
            string res_die = resUnit + "_die";
            if (ContainerSys.EventContainer.single.isExist(res_die))
            {
                AddAniClip(AniCat.Die, res_die, res_die);
            }
            else
            {
                AddAniClip(AniCat.Die);
            }
        }

        if (friendly)
        {
            ani_names[(int)AniCat.Warming] = resUnit + "_warming";
            AddAniClip(AniCat.Warming);
        }

        if (World.single.IsHeroCreate)
        {
            ani_names[(int)UnitBase.AniCat.Idle] = resUnit + "_idle";
            AddAniClip(AniCat.Idle);
        }

        // One slot for Atk0 plus one per skill, all starting at 1.
        charged_power = new float[skill_info.Count + 1];
        for (int i = 0; i < charged_power.Length; i++)
        {
            charged_power[i] = 1.0f;
        }

        // _AdjustBuff runs CalcSkill before InitSkill creates the arrays, where it returns early,
        // so it is called again after InitSkill.
        InitCalcAbilityFunc();
        _AdjustBuff();

        InitSkill();
        CalcSkill();

        // Scales max HP only; HP itself is restored from the saved values below.
        if (hpMax_prev_rate != -1f)
        {
            hpMax *= hpMax_prev_rate;
        }

        if (hp_prev != -1f)
        {
            hp = hp_prev;
            RefreshHpUI();
        }
        else if (hp_prev_rate != -1f)
        {
            hp = hpMax * hp_prev_rate;
            RefreshHpUI(false, false, true);
        }

        BuildBound();

        if (_world && this.IsAssist == false && this.control_by == ControlBy.AI && PagePlayTeam.obj == null)
        {
            MakeHp();
        }

        Vector3 dir = transform.TransformDirection(Vector3.forward);
        dir.y = 0f;
        dir.Normalize();

        float angle = Mathf.Acos(dir.z) * Mathf.Rad2Deg;
        target_angle = dir.x > 0 ? angle : -angle;
        adjusted_angle = target_angle;
        
        if (catInit == AniCat.Blitz && IsExistAni(UnitBase.AniCat.Blitz))
        {
            ChangeState(State.Blitz);
        }
        else if (catInit == AniCat.Tagin && IsExistAni(UnitBase.AniCat.Tagin))
        {
            ChangeState(State.TagIn);
        }

        // User-driven units that are not the leading slot (or an enemy or extra lead in versus and
        // raid types) are disabled.
        if (control_by == ControlBy.User)
        {
            bool mine = _world.heroes != null
                && _world.heroes.Length > 0
                && _world.heroes[0] == this;
            if (_world.eWorldType == World.Type.PVP || _world.eWorldType == World.Type.GuildWarPVP || _world.eWorldType == World.Type.PK || _world.eWorldType == World.Type.Combat)
            {
                if (_world.enemies != null
                    && _world.enemies.Length > 0
                    && _world.enemies[0] == this)
                {
                    mine = true;
                }
            }
            else if (_world.eWorldType == World.Type.Raid || _world.eWorldType == World.Type.TeamRaid)
            {
                if (_world.enemies != null
                    && _world.enemies.Length > 0
                    && _world.enemies[0] == this)
                {
                    mine = true;
                }
                if (World.mainHeroEx.Contains(this))
                {
                    mine = true;
                }
            }

            if (World.single.IsHeroCreate)
            {
                mine = true;
            }

            if (!mine)
            {
                gameObject.SetActive(false);
            }
        }
        else if (control_by == ControlBy.AI)
        {
            if (_world.eWorldType == World.Type.Abyss || _world.eWorldType == World.Type.PVP || _world.eWorldType == World.Type.PK || _world.eWorldType == World.Type.Combat)
            {
                if (_world.enemies[0] != this)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        if (deactive_after_start)
        {
            gameObject.SetActive(false);
        }

        _PoolEvent();
    }

    void OnDestroy()
    {
        if (unitInfo != null && _world)
        {
            _world.dicCharUID.Remove(GetNetCharUID());
        }
    }

    /// <summary>
    /// Leaves the world lists and restores normal looks.
    /// </summary>
    void OnDisable()
    {
        _remove_world_list();

        if (isGhosting)
        {
            EndGhost();
        }
        else
        {
            _recover_shader();
        }
        twinkle = 0;
    }

    /// <summary>
    /// Re-registers and recolours if the base is ready, and restarts the blitz animation.
    /// </summary>
    void OnEnable()
    {
        if (ready == true)
        {
            _insert_world_list();
            AbnormalBodyColor();
        }

        if (state == UnitBattle.State.Blitz)
        {
            this.PlayAnimation(AniCat.Blitz);
        }
    }

    public void RevertColor()
    {
        if (ready)
        {
            AbnormalBodyColor();
        }

        if (isGhosting)
        {
            EndGhost();
        }
        else
        {
            _recover_shader();
        }
    }

    /// <summary>
    /// Per-frame order: base update, stable trigger time, relevant-zone work (pain rage, freeze,
    /// cooldown speed-up, target search, push), soft move, then the state handler and free move.
    /// Sleeping in Normal skips the state handler.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (prevPos == transform.localPosition)
        {
            triggerSkillAccuTime[(int)JDict.TriggerSkillType.ByStable] += Time.deltaTime;
            TriggerSkillStart(JDict.TriggerSkillType.ByStable);
        }
        else
        {
            triggerSkillAccuTime[(int)JDict.TriggerSkillType.ByStable] = 0;
        }

        prevPos = transform.localPosition;

        // Zone work runs for friendly units, units outside zones, and those in the main hero's
        // zone.
        if (friendly || zone == -1 || (World.mainHero && World.mainHero.zone == zone))
        {
            if (cat == AniCat.Pain && GetAniPos() < 0.25f
                && (IsHero || (monsterInfo != null && monsterInfo.IsCounterattack == 1)))
            {
                painRage += PAIN_RAGE_INC_PER_SEC * Time.deltaTime * GetAniSpd();
                if (painRage > (monsterInfo != null ? monsterInfo.ValueCounterattack : PAIN_RAGE_MAX))
                {
                    timeToTuff = timeSinceLevelLoad + 3;
                    painRage = 0f;
                }
            }
            else if(state == UnitBattle.State.Attack && painRage > 0)
            {
                painRage = 0;
            }

            // Freeze stops animation and skips the rest of the frame.
            if (buffVal[ATTR_FREEZE] > 0 && hp > 0)
            {
                push = Vector2.zero;
                this.GetComponent<Animation>().Stop();
                return;
            }

            if (buffVal[ATTR_COOLTIME_PER_TARGET] > 0 && _world != null)
            {
                int targetCount = 0;

                if (!friendly)
                {
                    targetCount = _world.listFriendly.Count;
                }
                else
                {
                    if (_world.eWorldType == World.Type.Dungeon || _world.eWorldType == World.Type.TWR_Battle)
                    {
                        targetCount = _world.listEnemyZone.Count;
                    }
                    else
                    {
                        targetCount = _world.listEnemy.Count;
                    }
                }

                if (targetCount > 0)
                {
                    // With a value of 0.1 and 5 targets, cooldowns advance 0.5 extra seconds per
                    // second.
                    float spdCool = (buffVal[ATTR_COOLTIME_PER_TARGET] * targetCount);
                    for (int i = 0; i < cool_start.Length; i++)
                    {
                        cool_start[i] -= Time.deltaTime * spdCool;
                    }
                }
            }

            _SearchTarget();

            if (push.sqrMagnitude > 0.01f)
            {
                // Each frame moves 6 × dt × slowDown of the remaining push, about 10 percent at 60
                // fps, until its squared length drops below 0.01.
                Vector2 deltaP = push * Time.deltaTime * 6f * slowDown;
                push -= deltaP;
                Move(new Vector3(deltaP.x, 0, deltaP.y));
            }
        }

        _update_soft_move();

        if (buffVal[ATTR_SLEEP] > 0 && state == State.Normal) return;

        if (update_state[(int)state] != null)
        {
            update_state[(int)state]();
        }
        if (mustFreeMoving && !Watcher.IsEnableProcess(uid))
        {
            _FreeMoving();
        }

        if (null != _world)
        {
            if (_world.eWorldType == World.Type.GuildDun)
            {
                if (!IsHero)
                {
                    // Guild dungeon monsters have their normal attack cooldown held at 14 seconds.
                    aiCoolNor = 14.0f;
                }
            }
        }
    }

    private void LateUpdate()
    {
        UpdateFloatPos();
    }

    /// <summary>
    /// Places the HP bar and talk bubble over the unit on a 1136 by 640 UI centred on the screen: a
    /// point at (1440, 810) on 1920 by 1080 becomes (284, 160). The bar sits 50 lower; the bubble
    /// goes 40 plus its height above that, or 20 below plus its height without a bar.
    /// </summary>
    private void UpdateFloatPos()
    {
        if (null == Camera.main)
        {
            return;
        }

        if (mUnitHp != null || mPopTalk != null)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position + new Vector3(0, height, 2));

            screenPos -= new Vector3(Screen.width / 2, Screen.height / 2, 0);

            Vector3 nguiPos = new Vector3((screenPos.x / Screen.width) * 1136, (screenPos.y / Screen.height) * 640, 0);
            float addYBuf = -20;
            if (mUnitHp != null)
            {
                nguiPos.y += -50;
                mUnitHp.gameObject.transform.localPosition = nguiPos;
                mUnitHp.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

                addYBuf = 40;
            }

            if (mPopTalk != null)
            {
                addYBuf += talkH;
                nguiPos.y += addYBuf;
                mPopTalk.gameObject.transform.localPosition = nguiPos;
                mPopTalk.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    private void _add_guild_skill_list(JGuildSkillInfo guildSkillInfo)
    {
        foreach (var skillInfo in guildSkillInfo.SkillInfos)
        {
            _add_guild_skill(skillInfo.Key, skillInfo.Value);
        }
    }

    /// <summary>
    /// Adds a guild skill's buff at its level; unknown indexes are ignored.
    /// </summary>
    private void _add_guild_skill(byte guildSkillIdx, byte guildSkillLv)
    {
        GuildSkill_config guildSkillCfg = ConfigMgrHelper.GetGuildSkillConfigInfo(guildSkillIdx);

        if (null == guildSkillCfg)
        {
            return;
        }

        _world.AddBuff((short)guildSkillCfg.BuffID, null, this, guildSkillLv, (byte)unitInfo.m_byUnitGrade, true, true, 0);
    }

    /// <summary>
    /// Adds enemy dungeon buffs: the maze or tower buff, or each field effect scaled by its
    /// abnormal chance and raid ratio. The count passed is how many times that id appeared before,
    /// so ids [5, 5, 7] give 0, 1, 0.
    /// </summary>
    private void _adjust_dungeon_buff()
    {
        if (_world == null)
        {
            return;
        }

        if (!friendly)
        {
            if (_world.isLbyBattle || _world.isTower)
            {
                MagicEffect_config cfgEffect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(_world.lbyEnemyBuffID) as MagicEffect_config;

                if (null != cfgEffect)
                {
                    _world.AddBuff((short)cfgEffect.ID, null, this, (byte)ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp), 1, true, false, 0);
                }
            }
            else if (_world.fieldEffIDs.Count > 0)
            {
                byte fieldLv = 1;
                if (_world.isLbyBattle)
                {
                    fieldLv = _world.lbyFieldLv;
                }
                else if (_world.eWorldType == World.Type.TeamRaid)
                {
                    fieldLv = _world.teamRaidLv;
                }

                var countEffect = new Dictionary<short, int>();

                foreach (short effectID in _world.fieldEffIDs)
                {
                    var cfgEffect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effectID);

                    if (null == cfgEffect)
                    {
                        continue;
                    }

                    float abStateMultipler = 1.0f;

                    abStateMultipler = GetAbStateRatio(this, new JDict.AbStateInfo(cfgEffect, fieldLv));
                    if (_world.eWorldType == World.Type.Raid)
                    {
                        abStateMultipler *= _world.raidAbstateRatio;
                    }
                    else if (_world.eWorldType == World.Type.TeamRaid)
                    {
                        abStateMultipler *= _world.teamRaidAbstateRatio;
                    }

                    if (!countEffect.ContainsKey((short)cfgEffect.ID))
                    {
                        countEffect.Add((short)cfgEffect.ID, 0);
                    }
                    else
                    {
                        ++countEffect[(short)cfgEffect.ID];
                    }

                    _world.AddBuffWithValRatio((short)cfgEffect.ID, null, this, fieldLv, 1, true, false, abStateMultipler, countEffect[(short)cfgEffect.ID]);
                }
            }
        }
    }

    private void _adjust_guild_buff()
    {
        if (_world == null || guildSkillInfo == null)
        {
            return;
        }

        _add_guild_skill_list(guildSkillInfo);
    }

    /// <summary>
    /// Adds passive skill buffs at their level; skills at level 0 are skipped. Party effects go to
    /// the team. Passive icons show for raid enemies; additional passives always show icons.
    /// </summary>
    private void _adjust_passive_skill()
    {
        if (passive_skill.Count > 0)
        {
            foreach (UnitSkill_config passive_skill in this.passive_skill)
            {
                byte skillLv = ConfigMgrHelper.GetSkillLevel(unitInfo, (short)passive_skill.SkillID);

                if (skillLv <= 0)
                {
                    continue;
                }

                bool add_icon = grid.for_raid && !this.friendly;

                List<short> ids = ConfigMgrHelper.GetSkillMagicEffect(passive_skill);

                foreach (short id in ids)
                {
                    MagicEffect_config config = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(id) as MagicEffect_config;

                    if (null != config)
                    {
                        if (config.Party == 1)
                        {
                            _world.AddTeamBuff(id, this, this, skillLv, (byte)unitInfo.m_byUnitGrade, add_icon, false);
                        }
                        else
                        {
                            _world.AddBuff(id, this, this, skillLv, (byte)unitInfo.m_byUnitGrade, add_icon, false, 0);
                        }
                    }
                }
            }
        }

        if (additional_passive_skill.Count > 0)
        {
            foreach (UnitSkill_config passive_skill in this.additional_passive_skill)
            {
                byte skillLv = unitInfo == null ? (byte)0 : unitInfo.AdditionalSkillLevel(passive_skill.SkillID);

                if (skillLv <= 0)
                {
                    continue;
                }

                bool add_icon = true;

                List<short> ids = ConfigMgrHelper.GetSkillMagicEffect(passive_skill);

                foreach (short id in ids)
                {
                    MagicEffect_config config = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(id) as MagicEffect_config;

                    if (null != config)
                    {
                        if (config.Party == 1)
                        {
                            _world.AddTeamBuff(id, this, this, skillLv, (byte)unitInfo.m_byUnitGrade, add_icon, false);
                        }
                        else
                        {
                            _world.AddBuff(id, this, this, skillLv, (byte)unitInfo.m_byUnitGrade, add_icon, false, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the tag skill's team buffs when the unit has one at level 1 or higher, and shows the
    /// buff message.
    /// </summary>
    private void _adjust_tag_buff()
    {
        if (!enable_tag_skill)
        {
            return;
        }

        byte skillLv = ConfigMgrHelper.GetSkillLevel(unitInfo, (short)tag_skill_info.SkillID);

        if (skillLv <= 0)
        {
            return;
        }

        List<short> ids = ConfigMgrHelper.GetSkillMagicEffect(tag_skill_info);

        for (int i = 0; i < ids.Count; ++i)
        {
            _world.AddTeamBuff(ids[i], this, this, skillLv, (byte)unitInfo.m_byUnitGrade, true, false);
        }

        Info.ShowBuffMessage(
            this,
            (JDict.SkillType)tag_skill_info.Type,
            skillLv,
            (byte)unitInfo.m_byUnitGrade,
            ids);
    }

    /// <summary>
    /// Reapplies intrinsic buffs: 5 second intervals for per-5s ticks, energy reset, guild and
    /// passive buffs, icons, then every stat.
    /// </summary>
    private void _AdjustBuff()
    {
        buffInterval[ATTR_CHANGE_HP_PER5S] = 5f;
        buffInterval[ATTR_SK_ENERGY_CHANGE_PER5S] = 5f;

        InitSkillEnergy();

        _adjust_guild_buff();
        _adjust_passive_skill();

        if (PagePlay.obj)
        {
            PagePlay.obj.RefreshBuffIcon(this);
        }

        CalcAllAbility();
    }

    /// <summary>
    /// Adds the unit to the world lists once; the registered flag keeps dicUnit.Add from seeing the
    /// uid twice. Dungeon enemies join the zone list only when in the main hero's zone.
    /// </summary>
    private void _insert_world_list()
    {
        if (registered)
        {
            return;
        }

        if (_world == null)
        {
            return;
        }
        registered = true;

        World.listUnit.Add(this);
        _world.dicUnit.Add(uid, this);

        if (friendly)
        {
            _world.listFriendly.Add(this);
        }
        else
        {
            _world.listEnemy.Add(this);
            if (_world.eWorldType != World.Type.Dungeon)
            {
                _world.listEnemyZone.Add(this);
            }
            else if (World.mainHero != null && zone == World.mainHero.zone && !friendly && !_world.listEnemyZone.Contains(this))
            {
                _world.listEnemyZone.Add(this);
            }
        }
    }

    GameObject mUnitHp = null;
    GameObject mPopTalk = null;
    private float talkH = 0;
    private Transform effJingY = null;
    private Transform effBoss = null;

    /// <summary>
    /// Creates the floating HP bar on the dungeon page, hidden during blitz entrances and marked
    /// for bosses and strong enemies; guild dungeons get none.
    /// </summary>
    private void MakeHp()
    {
        // 길드던전 HP
        if (_world.eWorldType == World.Type.GuildDun)
        {
            return;
        }

        if (mUnitHp == null && PagePlayDungeon.obj)
        {
            mUnitHp = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("UnitHp"));
            mUnitHp.name = "UnitHp" + this.info.Name;
            UtilSys.JUtil.InitTransform(mUnitHp.transform);
            mUnitHp.transform.SetParent(PagePlayDungeon.obj.UnitHps.transform);

            mUnitHp.GetComponent<UnitHp>().SetOwner(this, radiusHit + 0.2f);

            //blitz에서는 HP꺼두기(2015-12-08)
            mUnitHp.SetActive(!(catInit == AniCat.Blitz));

            if (EnemyType == FieldEvent.Enemy.Boss)
            {
                mUnitHp.transform.FindChild("Boss").gameObject.SetActive(true);

                if (World.single.eWorldType == World.Type.Dungeon)
                {
                    EffectSys.EffManager.single.Add("Boss_guang", this.transform, false);
                    effBoss = Any.FindDeep(objEffChild.transform, "Boss");
                    // Rank effects scale with hit radius: 0.8 gives 1.
                    float hit2s = radiusHit / 0.8f;
                    effBoss.localScale = new Vector3(hit2s, 1, hit2s);
                }
            }
            else if (EnemyType == FieldEvent.Enemy.Strong)
            {
                mUnitHp.transform.FindChild("Jingying").gameObject.SetActive(true);

                if (World.single.eWorldType == World.Type.Dungeon)
                {
                    EffectSys.EffManager.single.Add("Jy_jx_guang", this.transform, false);
                    effJingY = Any.FindDeep(objEffChild.transform, "JingYing");
                    float hit2mi = radiusHit / 0.8f;
                    effJingY.localScale = new Vector3(hit2mi, 1, hit2mi);
                }
            }
        }
    }

    /// <summary>
    /// Shows a talk bubble with the text; the first one is created under the dungeon page.
    /// </summary>
    public void MakePoptalk(string str)
    {
        if (Died()) return;

        if (mPopTalk == null)
        {
            mPopTalk = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PopTalk"));
            mPopTalk.name = "PopTalk" + info.Name;
            UtilSys.JUtil.InitTransform(mPopTalk.transform);
            mPopTalk.transform.SetParent(PagePlayDungeon.obj.UnitHps.transform);
        }

        mPopTalk.SetActive(true);
        mPopTalk.GetComponent<TweenUIAlpha>().enabled = true;
        mPopTalk.transform.FindChild("img_boxbg/Desc").GetComponent<TextFit>().SetText(str);
        talkH = mPopTalk.transform.FindChild("img_boxbg").GetComponent<RectTransform>().rect.height;
    }

    /// <summary>
    /// Picks a random '_'-separated entry; an entry with "|chance" shows only when a roll passes
    /// it, one without shows at once.
    /// </summary>
    public void MakePoptalkByRandom(string str)
    {
        if (string.IsNullOrEmpty(str)) return;

        List<string> strPair = StrParser.ParseStringList(str, "_");

        if (strPair.Count > 0)
        {
            int randomIdx = UnityEngine.Random.Range(0, strPair.Count);

            List<string> voicingInfo = StrParser.ParseStringList(strPair[randomIdx], "|");
            if (voicingInfo.Count > 1)
            {
                float randomValue = UnityEngine.Random.Range(0f, 1f);

                if (randomValue <= StrParser.ParseFloat(voicingInfo[1]))
                {
                    MakePoptalk(STR.Get(voicingInfo[0]));
                }
            }
            else
            {
                MakePoptalk(STR.Get(voicingInfo[0]));
            }
        }
    }

    /// <summary>
    /// Walks along facing (backward for step-back) at move speed, 4.5 as a sheep; a corrected move
    /// resets the AI decision time and in guild dungeons adds to the blocked timer.
    /// </summary>
    private void _Move()
    {
        float ang = adjusted_angle * Mathf.Deg2Rad;
        Vector3 speedVec = new Vector3(Mathf.Sin(ang), 0, Mathf.Cos(ang));

        if (cat == AniCat.StepBack)
        {
            speedVec = -speedVec;
        }

        float spd = sheep ? 4.5f : moveSpeed;
        if (!Move(speedVec * Time.deltaTime * spd * scale))
        {
            timeToSetAIAtk = 0;
            if (_world.eWorldType == World.Type.GuildDun)
            {
                timeNoPass += Time.deltaTime;

                if (timeNoPass > 0.8f)
                {
                    ResetAiAtk();
                }
            }
        }
        else
		{
			timeNoPass = 0;
		}
    }

    /// <summary>
    /// Leaves the world lists if registered.
    /// </summary>
    private void _remove_world_list()
    {
        if (!registered)
        {
            return;
        }

        if (!_world)
        {
            return;
        }
        registered = false;

        World.listUnit.Remove(this);
        _world.dicUnit.Remove(uid);

        if (friendly)
        {
            _world.listFriendly.Remove(this);
        }
        else
        {
            _world.listEnemy.Remove(this);
            if (_world.eWorldType != World.Type.Dungeon)
            {
                _world.listEnemyZone.Remove(this);
            }
        }
    }

    /// <summary>
    /// Out-of-range indexes count as disabled.
    /// </summary>
    private bool CheckEnableSkill(int idx)
    {
        if (idx < 0 || idx >= _enable_skill.Length)
        {
            return false;
        }

        return _enable_skill[idx] != 0;
    }

    /// <summary>
    /// Builds a buff config for the relationship bonus with a fixed id and no duration.
    /// </summary>
    private void CreateRelationBuffEff()
    {
        relationEffInfo = new MagicEffect_config();
        relationEffInfo.ID = RELATION_EFF_ID;
        relationEffInfo.Name = STR.Get("UI1596");
        relationEffInfo.Party = 0;
        relationEffInfo.AbState = 0;
        relationEffInfo.Duration = -1;
        relationEffInfo.AuraDuration = -1;
        relationEffInfo.Icon = "magicRelationShipBuff";
        relationEffInfo.DescHeader = string.Empty;
        relationEffInfo.Effect = string.Empty;
    }

    public MagicEffect_config relationEffInfo = null;
    public const short RELATION_EFF_ID = -1000;

    /// <summary>
    /// Attackers aim at fake_pos unless they have the fake-move attribute.
    /// </summary>
    public bool CheckFakePos(UnitBattle attacker)
    {
        if (fake_pos == null)
        {
            return false;
        }

        if (attacker.buffVal != null && attacker.buffVal[ATTR_FAKE_MOVE] > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tutorial coroutine: after 0.2 seconds clears effects, starts the first tutorial talk and
    /// advances the tutorial index.
    /// </summary>
    public IEnumerator GuideUseSkill()
    {
        yield return new WaitForSeconds(0.2f);

        EffectSys.EffManager.single.RemoveAll();

        PageMgr.CheckAutoStartTalkBox(EAutoStartType.eTutorialBattle, "Tutorial1", false, null);

        TalkBoxMgr.single.TutorialIndex++;
    }
}
