/// <summary>
/// Shared enumerations with no behaviour; unless a value is set, each member is one more than the
/// one before it. Several types give their "none" member -1 or start counting at 1. Some declare
/// aliases that share a number with an earlier member. A few place members after a Max or eMax end
/// mark, so those members carry numbers above it.
/// </summary>
public enum ABNState
{
    None = 0,
    OnlyEff,
    WithBodyCol,
}

public enum ActEventType
{
    None = 0,
    FirstCharge,
    DailyCharge,
    GrowUpPlan,
    MonthCard,
    LoginReward,
}

public enum AdAShowType
{
    /// <summary>
    /// None is -1 so that RoomList, the first real entry, is 0; a default-initialized field of this
    /// type therefore reads as RoomList, not None.
    /// </summary>
    None = -1,
    RoomList = 0,
    Distribute,
    Shop,
    SellPlatform,
    Market,
    SellToSystem,
    SellPlatformCancel,
}

public enum AlarmEventType
{
    All = 0,
    Unit,
    Item,
    Quest,
    Topbar,
    Gate,
    Equip,
    Relatoinship,
    Attend,
    Mail,
    FriendRequst,
    SevenDayGift,
    Activity,
    Task,
    Gem,
    UnitEquipItem,
    DailyTask,
    MainTask,
    Nobility,
}

public enum AlarmIconType
{
    SlideButton = 0,
    Unit,
    Friend,
    Quest,
    DailyMission,
    UnitEquipPromotion,
    UnitEquipLevelUp,
    UnitPromotion,
    UnitGrowth,
    UnitPromotionOrGrowthOrTranscend,
    Post,
    Attend,
    Rest,
    EventList,
    UnitEquipPromotionOrLevelUp,
    UnitSkillLevelUp,
    FreeGacha,
    UnitLevelUp,
    CarnivalList,
    AccrueConnect,
    VIP1Reward,
    ProgressGuildWar,
    NeedItem,
    TrainingUp,
    TrainingCenterLvUp,
    UnitTranscend,
    UnitTranscendEffUp,
    /// <summary>
    /// None sits in the middle of the list at 27, not at 0; SlideButton is the zero value and the
    /// members after None continue from 28.
    /// </summary>
    None,
    Equip,
    Relatoinship,
    FriendRequst,
    BtnSlideMid,
    BtnSlideBottom,
    Guild,
    Gem,
    Chat,
    ActivityOfNew,
    Task,
    UnitEquipItem,
    MainTask,
    UnitRecruit,
    UnitUpgrade,
    PersonalWeapon,
    MainUINav,
    MainUIMoreFunc,
    UnitPersonalWeaponControl,
    Nobility,
    StarMap,
    UnitPersonalWeaponControlBtnStrenth,
    PersonalWeaponBtnReplace,
    GuideTxt,
}

public enum AniCat
{
    /// <summary>
    /// None is -1 and Nor 0; counting on, Atk0 to Atk5 are 12 to 17, AtkMax 18, Spc0 to Spc9 19 to
    /// 28, Tagin 29, Tagout 30, Idle 31 and Max 32.
    /// </summary>
    None = -1,
    Nor = 0,
    Step,
    StepBack,
    Warming,
    Blitz,
    Roll,
    Def,
    Blocking,
    Pain,
    Down,
    Die,
    Stand,
    Atk0,
    Atk1,
    Atk2,
    Atk3,
    Atk4,
    Atk5,
    AtkMax,
    Spc0,
    Spc1,
    Spc2,
    Spc3,
    Spc4,
    Spc5,
    Spc6,
    Spc7,
    Spc8,
    Spc9,
    Tagin,
    Tagout,
    Idle,
    Max,
    /// <summary>
    /// Atk00 follows Max, so it is 33 and lies outside the 0 to 31 range below Max.
    /// </summary>
    Atk00,
    /// <summary>
    /// The battle view's clip slots: normal attack i plays Attack1 + i (seven of them), skill i
    /// plays Attack_8 + i; Attack1 to Attack_Max are all attacks.
    /// </summary>
    Attack1,
    /// <summary>
    /// Attack1 is 34, so Attack_8 is 41 and Attack_Max 56; normal attack 3, for example, plays clip
    /// 37 and skill 2 plays 43.
    /// </summary>
    Attack_8 = Attack1 + 7,
    Attack_Max = Attack_8 + 15,
}

internal enum AnimalState
{
    Stand = 0,
    Run,
    Follow,
    Round,
}

public enum ButtonState
{
    /// <summary>
    /// None is -1 so that Atk is 0; Max is 8, one past TagToB, the count of real buttons.
    /// </summary>
    None = -1,
    Atk = 0,
    Roll,
    Def,
    SkillA,
    SkillB,
    SkillC,
    TagToA,
    TagToB,
    Max,
}

public enum DailyTaskState
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no member.
    /// </summary>
    eNormalTask = 1,
    eImmediateTask,
    eEndTask,
    eTendOpenTask,
}

public enum EAutoStartType
{
    eNone = 0,
    eObjectOnEnable,
    eObjectOnDisable,
    eDungeonClear,
    eEnterZone,
    eBlitzEnemy,
    eDungeonStart,
    eChapterSelect,
    eDungeonReward,
    eAttackHit,
    eHuchiPromotion,
    eEnterEliteDungeon,
    eEnterAbyss,
    eSweepable,
    eContentsUnlock,
    eNotAutoStart,
    eEndCinematic,
    eStopBoss,
    eTutorialBattle,
}

public enum EChargeType
{
    eCubic = 0,
    eGrowthPack,
}

public enum EConsumeItemType
{
    eNone = 0,
    eSweep,
    ePotion,
    eChangeGold,
    eMagicStone,
    eEquipPower,
    eEquipAgile,
    eEquipIntelligence,
    eEquipCommon,
    ePersonalEquipGodGold,
    eAltarTicket,
    eStarStone,
    eWanted,
    /// <summary>
    /// Set to 14 explicitly, so 13 is unused; eWanted is 12.
    /// </summary>
    eGiftBox = 14,
    eGiftBoxCanUse,
    eGiftBoxCompose,
    eStageAdvance,
    eFoundry,
    eEquipMat,
    /// <summary>
    /// eMax is 20, one past eEquipMat; eSpirit and eTicketCompleteDungeon follow as 21 and 22.
    /// </summary>
    eMax,
    // Used by callers only; their numbers in the item table are not known from the code.
    eSpirit,
    eTicketCompleteDungeon,
}

public enum ECurtainClickWaitType
{
    eDefault = 0,
    eCharMove,
    eWait1sec,
    eCharAttack,
    eCharTag,
    eCharSkill,
    eCharAvoid,
    eAutoBattle,
    eCharDef,
    eClickBox,
    eClickTips,
}

public enum EFunType
{
    eSkillLv = 0,
    eStrenth,
    eWeaponQuality,
    eWeaponSkill,
    eEquip,
    eEquipScore,
    eStar,
    eJazz,
    eLvUp,
}

public enum EGSAchieve
{
    eNone = 0,
    eAccountLv,
    eChapClear,
    eEliteChapClear,
    eUnitCount,
    eLenusGrade,
    eDimensionPull,
    eLenusPlay,
    eLabyrinthPlay,
    eAbyssPlay,
    eArenaPlay,
}

public enum EHPFrame
{
    Normal = 0,
    Portrait,
    RaidParty,
    RaidBoss,
    Boss,
}

public enum EHelpEltType
{
    eNone = 0,
    eTitle,
    eBlockText,
    eSimpleText,
    eRankText,
    eMultiText,
    eRankReward,
    eRankList,
}

public enum EHelpType
{
    eNone = 0,
    eLenus,
    eLabyrinth,
    eArena,
    eAbyss,
    eDwarf,
    eGuildBlackSmith,
    eGuildDonate,
    eGuildWar,
    eRaid,
    eTraining,
    eGodness,
    eKillEvil,
    eTeamRaid,
    eAdA,
    ePublicHouse,
    eFightTower,
    ePersonalWeaponControl,
    eGuildPostReward,
    eRechargeActivity,
}

public enum EPotEff
{
    None = 0,
    DotDmg,
    Heal,
    /// <summary>
    /// Damage and Recover are aliases: Damage equals DotDmg (1) and Recover equals Heal (2), so a
    /// switch can list only one name of each pair.
    /// </summary>
    Damage = DotDmg,
    Recover = Heal,
}

public enum EQuestGoalType
{
    eNone = 0,
    eDaily_adv_dun_clear_count,
    eDaily_elite_dun_clear_count,
    eDaily_equip_updgrade_count,
    eDaily_skill_level_up_count,
    eDaily_labyrinth_join_count,
    eDaily_lenus_play_count,
    eDaily_guild_donate_count,
    eDaily_random_buy_count,
    eDaily_abyss_play_count,
    eDaily_arena_paly_count,
    eDaily_mine_harvest_count,
    eDaily_gold_by_cubic,
    eQuest_account_lv,
    eQuest_elite_dun_clear,
    eQuest_elite_chap_clear,
    eQuest_elite_dun_star_clear,
    eQuest_elite_chap_star_clear,
    eQuest_adv_dun_clear,
    eQuest_adv_chap_clear,
    eQuest_adv_dun_star_clear,
    eQuest_adv_chap_star_clear,
    eQuest_keep_unit_count,
    eQuest_cubic_charge,
    eDaily_time_pay,
    eDaily_pack_cubic1,
    eQuest_promotion_unit,
    eQuest_promotion_equip,
    eQuest_sweep_pay,
    eDaily_pack_cubic2,
    eQuest_growth_pack,
    eDaily_consume_cubic,
    eDaily_gogi_buy,
    eDaily_raid_dun_clear_count,
    eDaily_training_count,
    /// <summary>
    /// Explicitly 41; eDaily_training_count is 34, so 35 to 40 are unused, and eMax is set apart at
    /// 200.
    /// </summary>
    eDaily_AdA_boss_count = 41,
    eMax = 200,
}

public enum EQuestProgType
{
    eNone = 0,
    /// <summary>
    /// Numbers are set by hand with gaps: 2 and 5 to 9 are unused, and after eQuestRefresh at 10
    /// the rest count on to EQPT_DEATH at 17.
    /// </summary>
    eQuest_Dun_Clear = 1,
    eQuest_Npc_Talk = 3,
    eQuest_Guide = 4,
    eQuestRefresh = 10,
    eQuest_Dun_Count,
    eQuest_Lenus_Count,
    eQuest_Arena_Count,
    eQuest_GuildTask,
    eQuest_GuildDonate,
    eQuest_NobilityDonate,
    EQPT_DEATH,
}

public enum ETalkBoxAction
{
    eNone = 0,
    eStartTalkBox,
    eEnterLeft,
    eEnterRight,
    eExit,
    eTalk,
    eDisableSkip,
    eEnableSkip,
    eStopBattle,
    eStartBattle,
    eCurtainClick,
    eWait_Sec,
    eWait_TagExist,
    eShake,
    eAddSkillEnergy,
    eShowUI,
    eHideUI,
    eMainHeroAngle,
    eCurtainClickForStartDun,
    eFlashScreen,
    eBgImageOn,
    eBgImageOff,
    ePauseAI,
    eBlackOn,
    eBlackOff,
    eMoveHero,
    eMoveMonster,
    ePlayAni,
    eKillMonster,
    eMoveCamera,
    eRotateCamera,
    eChat,
    eSwithDialog,
    eSunDialog,
    eAddNpc,
    eRemoveNpc,
    eGameWin,
    eStopAI,
    eStartAI,
    eExcuteCommand,
    eCurtainClickSerialTag,
    eAddAssistUnit,
    eNextStep,
    eSelectSubDialog,
    eQuestTalk,
    eAssist,
    eDialog,
}

public enum EnumDamage
{
    DAMAGE = 0,
    DAMAGECRI,
    DAMAGEWORD,
    Msg,
}

public enum EnumPKInviteType
{
    None = 0,
    Guild,
    Friend,
    Stranger,
}

public enum EnumTeamRaidInviteType
{
    None = 0,
    GuildMember,
    Friend,
}

public enum Flare
{
    /// <summary>
    /// Max is 4, the number of flares listed before it.
    /// </summary>
    DistantSun = 0,
    LastSunSet,
    IceWorld,
    CoboltFlare,
    Max,
}

public enum ForceTouchState
{
    Available = 0,
    Unavailable,
    Unknown,
    IncompatibleOS,
}

public enum GameObjectType
{
    /// <summary>
    /// Starts at 1: Trap is 1 and Chest 2, and 0 names no member.
    /// </summary>
    Trap = 1,
    Chest,
}

public enum GemBagOpenType
{
    EquipOnly = 0,
    UpgradeOnly,
    Both,
}

public enum GemBloodLineType
{
    /// <summary>
    /// STR, DEX and WIS are 1, 2 and 3, the same numbers TeamRaidBossPro gives Strength, Agile and
    /// Intelligence.
    /// </summary>
    STR = 1,
    DEX,
    WIS,
}

public enum GemInfoDisPlayType
{
    /// <summary>
    /// Here eNone is 1, not 0, so a default-initialized field of this type holds a value that is
    /// not eNone.
    /// </summary>
    eNone = 1,
    eGemInBag,
    eGemImplanted,
}

public enum GemPageType
{
    Tattoo = 1,
    Forge,
}

public enum GuildDunType
{
    UnPassed = 1,
    Passed_UnDrawed,
    Drawed,
}

public enum MainUiFunEltState
{
    eNone = 0,
    eStrength,
    eThrink,
    eEnd,
    /// <summary>
    /// eNon is an alias of eNone; both are 0.
    /// </summary>
    eNon = eNone,
}

public enum MainUiFunc
{
    ENav = 1,
    ERank,
    EGuide,
    ECommerce,
    EReward,
    EHero,
    EFriend,
    EAuction,
    EBag,
    EActivity,
    ECombat,
    EForge,
    EShop,
    EGuild,
    EGameLive,
}

public enum MainUiFuncEltMoveDirection
{
    /// <summary>
    /// ENone is 1; the zero value names no member.
    /// </summary>
    ENone = 1,
    EHor,
    EVir,
}

public enum MatchingType
{
    TeamRaid = 0,
    PKInvite,
    PKLogin,
}

public enum OpenInfoType
{
    /// <summary>
    /// Null is the member numbered 1; 0 names no member.
    /// </summary>
    Null = 1,
    Info,
    Jazz,
    Starts,
    Team,
}

public enum PartyType
{
    /// <summary>
    /// None is -1 and Battle 0; the implicit run ends with TeamLenus at 32.
    /// </summary>
    None = -1,
    Battle = 0,
    Labyrinth,
    Arena_1,
    Arena_2,
    Arena_3,
    DwarvenMine,
    DwarvenRob,
    Abyss,
    Lenus,
    GuildWar,
    Raid,
    BattleBoss,
    BattleMonster,
    GuildDun,
    TeamRaid,
    LabyrinthOfNew,
    Replay,
    TWR_Battle,
    TWR_Arena_1,
    TWR_Arena_2,
    TWR_Arena_3,
    TWR_Mine,
    TWR_Abyss,
    LenusSelected,
    GuildWarSelected,
    PK,
    Tutorial,
    AdA,
    Combat,
    Arena_Jpqx,
    TeamTyrantBattle,
    TeamTrialBattle,
    TeamLenus,
    /// <summary>
    /// TestTeamRaid jumps to 199; 200 is unused, and CommonBoss through eTyrant are 201 to 205.
    /// </summary>
    TestTeamRaid = 199,
    LenusBoss = TeamLenus,   // the team Lenus fight a troop's message box joins (PageMsgBox)
    CommonBoss = 201,
    AdvancedBoss,
    TeamDoom,
    eKinght,
    eTyrant,
}

public enum RefeshTimeType
{
    eZeroAM = 0,
    eFiveAM,
}

public enum RewardCategory
{
    None = -1,
    ChestGold = 0,
    ChestMaterial,
    ChestCubic,
    ChestItem,
    UserExp,
    UnitsExp,
    UnitsHP,
    GuildWar,
    LenusScore,
    Arena,
}

public enum ServerListType
{
    LastServer = 0,
    ServerList,
    RecommendServer,
    MyServer,
}

public enum ServerTabType
{
    /// <summary>
    /// The same names carry different numbers than in ServerListType: MyServer is 1 here and 3
    /// there, so a cast between the two types maps ServerTabType.MyServer to
    /// ServerListType.ServerList.
    /// </summary>
    None = 0,
    MyServer,
    RecommendServer,
    ServerList,
    /// <summary>
    /// Invalid is declared last but is -1, below None.
    /// </summary>
    Invalid = -1,
}

public enum SignState
{
    /// <summary>
    /// eNone is 1, so 0 names no member; eSignToday is 2 and eSinged 3.
    /// </summary>
    eNone = 1,
    eSignToday,
    eSinged,
}

public enum TeamRaidBossPro
{
    Strength = 1,
    Agile,
    Intelligence,
}

public enum TeamViewType
{
    None = -1,
    Self = 0,
    Enemy,
    Ex1,
    Ex2,
    Ex3,
    Ex4,
    Boss,
    Team1,
    Team2,
}

internal enum TrapTarget
{
    Monster = 0,
    Player,
    Both,
    /// <summary>
    /// Enemy is an alias of Monster; both are 0.
    /// </summary>
    Enemy = Monster,
}

internal enum TrapType
{
    /// <summary>
    /// Starts at 1; TotalAttack is 2.
    /// </summary>
    SeprateSingleAttack = 1,
    TotalAttack,
}

public enum UnitEquipItemType
{
    /// <summary>
    /// eHelmet through eRing are 1 to 6; 0 names no member.
    /// </summary>
    eHelmet = 1,
    eNeckLace,
    eArmour,
    eGlove,
    eShoes,
    eRing,
}
