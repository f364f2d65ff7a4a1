/*
 * Declares value sets for dungeons, shops, guild war, skills, abnormal states and events. It also
 * declares one data struct, TriggerSkillInfo, which describes a triggered skill by id, level,
 * SkillType, TriggerSkillType, chance, range, cooldown and effect ids. Nothing here runs logic;
 * the types connect only by value and through TriggerSkillInfo holding two of the enums. Many
 * enums end with an eMax or Max member one past the last real value, and a few declare aliases or
 * members after that marker, so the marker is not always the largest value.
 */
using System.Collections.Generic;

namespace JDict
{
    /// <summary>
    /// Values run from 0 to 19 with 8 unused, then from 100 to 104. eMax follows PVP3V3 and so is
    /// 105, while EDUN_TEAM and EDUN_TEAM_ADVANCE are 200 and 201, above eMax.
    /// </summary>
    public enum EDunType
    {
        eNone = 0,              //无
        eDunNomal = 1,     //主线本
        eDunElite = 2,     //精英本
        eDunLabyrinth = 3,   //活动本
        eArena = 4,            //竞技场
        eAbyss = 5,             //深渊
        eMineRob = 6,           //巨人通缉令
        eRaid = 7,               //打boss
        eTutorial = 9,          //教学关
        eDupBoss = 10,         //单挑BOSS
        eDupMonster = 11,   //单挑小怪
        eDunGuild = 12,         //公会副本
        eTeamRaid = 13,         //多人Raid
        eDunLabyrinthOfNew = 14,//  新迷宫
        eTower = 15,            //爬塔
        eDunExperience = 16,    //经验副本
        eKinght = 17,   //试炼
        eKingChallenge= 18,   //宗师试炼活动
        eBossAdventure = 19,     //boss讨伐活动

        //PVP -- 
        Lenus = 100,   //连怒
        PK    = 101,   //自定义擂台
        Combat= 102,    //格斗,
        GuildWarPVP = 103,    //公会战,
        PVP3V3  =104,  //3v3
        eMax,
        /// <summary>
        /// None, ENormal and EElite alias eNone, eDunNomal and eDunElite. STAGE_MASK_ADV is also 0,
        /// so three names share 0 and converting 0 to text may give any of them.
        /// </summary>
        None = eNone,
        ENormal = eDunNomal,
        EElite = eDunElite,
        EDUN_TEAM = 200,
        EDUN_TEAM_ADVANCE,

        // Stage id ranges: adventure ids run up to 1000 with no offset, elite ids start at 1001.
        STAGE_MASK_ADV = 0,
        /// <summary>
        /// STAGE_MAX_ID_ADV and STAGE_FIRST_ID_ELITE differ by one, so the two ranges meet without
        /// overlap. Because they sit in the same enum as the dungeon types, a value of type
        /// EDunType can hold either kind.
        /// </summary>
        STAGE_MAX_ID_ADV = 1000,
        STAGE_FIRST_ID_ELITE = 1001,
    }

    /// <summary>
    /// Values are explicit and sparse: 1, 2, 3, 11 and 21.
    /// </summary>
    public enum EGuildBuffSkillIdx
    {
        ePing       = 1,    //1 平静的羽翼
        eMagiceye   = 2,    //2 炙热的视野
        eMeteo      = 3,    //3 陨石雨
        eHaste      = 11,   //11 加速术
        eHPRecovery = 21,   //21 永燃的炉心
    }

    /// <summary>
    /// eMax follows eGold and so is 11; Gold is an alias for 10.
    /// </summary>
    public enum ERandomBoxRewardType
    {
        eNone = 0,
        eUnit = 1,
        eUnitPiece = 2,//碎片
        eItem = 3,
        eItemPiece = 4,//物品碎片
        eConsumeItem = 5,//耗费品
        eGroupBox = 6,
        ePersonEquip = 7,
        eGemstone = 8,
        eExp = 9,
        eGold = 10,//代币

        eMax,
        Gold = eGold,
    }

    public enum ERefreshBuyType
    {
        eNone = 0,
        eBuyGogiCnt = 1,    //购买体力次数
        eBuyGoldCnt = 2,    //购买金币次数
        eBuyEliteDunCnt = 3,    //购买精英本
        eBuyLenusPlayCnt = 4,    //购买连怒次数
        eBuyArenaPlayCnt = 5,    //购买竞技场
        eBuySkillPointCnt = 6,    //技能点
        eBuyNormalShopCnt = 7,   //购物商店刷新次数
        eBuyLenusShopCnt = 8,   //连怒商店刷新次数
        eBuyLabyrinthShopCnt = 9,  //迷宫商店刷新次数
        eBuyGuildShopCnt = 10,   //公会商店刷新次数
        eBuyAbyssShopCnt = 11,   //深渊商店刷新次数
        eBuyArenaShopCnt = 12,   //竞技场商店刷新次数
        eBuyRestShopCnt = 13,   //休整商店刷新次数
        eBuyBlackMarketShopCnt = 14,  //黑市商店刷新次数
        eBuyGuildWarShopCnt = 15,  //公会战商店刷新次数
        eBuyRaidPlayCnt = 16,  //boss游戏次数
        eWantedShopGogiCnt = 17,  //通缉令商店体力次数
        eWantedShopCnt = 18,  //通缉令商店刷新次数
        eBuyDwarvenMineCnt = 19,  //购买巨人矿山次数
        eBuyRefreshBlackMallCnt = 20,  //购买黑市购物商店刷新次数
        /// <summary>
        /// eMax is 21, one more than the last member, eBuyRefreshBlackMallCnt at 20.
        /// </summary>
        eMax = 21,
    }

    /// <summary>
    /// eMax is 15, one above eBlackShopMall. eShop_AdA is declared after eMax with value 12, so
    /// declaration order here is not numeric order.
    /// </summary>
    public enum EShopType
    {
        eNone               = 0,
        eShop               = 1,
        eShopAbyss          = 2,
        eShopLabyrinth      = 3,
        eShopGuild          = 4,
        eShopArena          = 5,
        eShopLenus          = 6,
        eShopRest           = 7,
        eShopBlackMarket    = 8,
        eShopGuildWar       = 9,
        eShopGroupWar       = 10,
        eShopFriend         = 11,
        eShopMall           = 13,
        eBlackShopMall      = 14,
        eMax                = 15,
        eShop_AdA           = 12,   // the adventure (AdA) rooms' shop, in the gap between eShopFriend and eShopMall
    }

    /// <summary>
    /// The numbering differs from SkillType: a buff skill is 0 here but Buff is 2 there, so a cast
    /// between the two changes meaning.
    /// </summary>
    public enum EBuffAddType
    {
        BuffSkill       = 0,    //BUFF类技能
        TagSkill        = 1,    //默认技能
        PassiveSkill    = 2,    //被动技能
        FieldBuff       = 3,    //地板BUff
        SystemBuff      = 4,    //系统BUFF
    }

    public enum EGuildWarTeam
    {
        eNeutral            = 0,    //中立
        eRed                = 1,    //红队
        eBlue               = 2,    //蓝队
    }

    /// <summary>
    /// Every member is negative, and the declared values -3, -2, -9 and -8 are not in numeric
    /// order.
    /// </summary>
    public enum EGuildWarTileType
    {
        eOutOfMap           = -3,
        eCanNotMove         = -2,
        eRedTeamBase        = -9,   //红队基地
        eBlueTeamBase       = -8,   //蓝队基地
    }

    public enum EGuildWarUserState
    {
        eNormal             = 0,        //未开始
        eMove               = 1,        //移动中
        eBattle             = 2,        //单次
        eBattleReady        = 3,        //已经经过战斗了，但是没到begin
        eDie                = 4,
    }

    /// <summary>
    /// confirm_eGuildMaster takes the implicit value 4, after viceChairman at 3.
    /// </summary>
    public enum EGuildGrade
    {
        eNone          = 0,
        eGuildMaster   = 1,
        eGuildUser     = 2,
        viceChairman   = 3,
        confirm_eGuildMaster,

    }

    /// <summary>
    /// Max is 15, one above Daze, the last state.
    /// </summary>
    public enum AbnormalState
    {
        None = 0,    //正常状态
        Fear = 1,    //恐惧
        Freeze = 2,  //冻结
        Shocked = 3, //感电
        Rope = 4,    //捆绑
        Paralyzed =5, //麻痹
        Stun = 6,    //眩晕
        Disease = 7,//染疾
        Burn = 8,   //灼烧
        Poison = 9, //中毒
        Bleeding = 10,//出血
        Confus = 11, //混乱
        PerfectStun = 12,//昏迷  
        Overwhelm = 13,//震慑
        Daze = 14,//呆滞
        Max,

    }

    public enum ActDupType
    {
        actDupBoss,          
        actDupGodProtect,          
    }

    /// <summary>
    /// This is a value type, so copying it copies the number fields. GenerateEffectIDs is a
    /// reference, so copies share one list, and a default instance leaves that list null.
    /// </summary>
    public struct TriggerSkillInfo
    {
        public int      SkillID;            //SkillID
        public byte     SkillLevel;         //技能等级
        public SkillType SkillType;          //技能类型
        public TriggerSkillType Type;       //触发类型  
        public float    Prob;               //触发概率
        public float    RangeStart;         //攻击范围起始点
        public float    RangeEnd;           //攻击范围结束点
        public float    CDLength;           //冷却时间
        public int      MaxTimes;           //支持最大触发次数
        public int      TriggerEffectID;    //当前触发的特效
        public List<int>     GenerateEffectIDs;  //生成的特效ID列表--技能生成的特效
    }

    /// <summary>
    /// Values 1 to 4 are the same as STR to DUR in LJAttrTypeEnum.
    /// </summary>
    public enum BaseStatType
    {
        STR = 1,
        DEX = 2,
        WIS = 3,
        DUR = 4,
    }

    public enum AccountSkillType
    {
        None = 0,
        Guard = 1,
    }

    /// <summary>
    /// eMAX is 3, the count of the members before it.
    /// </summary>
    public enum ELbyType
    {
        eA_Type = 0,
        eB_Type = 1,
        eC_Type = 2,

        eMAX,
    }

    public enum ERaidType
    {
        eRaidA = 0,
        eRaidB = 1,
        eRaidC = 2,
        eRaidD = 3,
    }

    /// <summary>
    /// eMax is 5, one past eFinishWar.
    /// </summary>
    public enum EGWarstate
    {
        eNone              = 0,
        eMatching          = 1,
        ePrepareWar        = 2,
        eWar               = 3,
        eFinishWar         = 4,

        eMax,
    }

    /// <summary>
    /// eMax is 4 and eWatcher comes after it as 5, so a check for values below eMax leaves the
    /// watcher out.
    /// </summary>
    public enum EGWarJob
    {
        eNone         = 0,
        eSoldier      = 1,
        eScout        = 2,
        eCommander    = 3,

        eMax,
        eWatcher,
    }

    /// <summary>
    /// eMax is 4, one past eLose.
    /// </summary>
    public enum EGWarResult
    {
        eNone           = 0,
        eWin            = 1,
        eDraw           = 2,
        eLose           = 3,

        eMax,
    }

    /// <summary>
    /// Values start at 1, so the default value 0 of this type has no named member.
    /// </summary>
    public enum ETrainingType {
        eEasy=1,//简易
        eNormal=2,//普通
        eHard=3,//困难
        eHell=4,//地狱
    }

    /// <summary>
    /// Implicit values run from eNone at 0 to eFinalTest at 12.
    /// </summary>
    public enum EPostTitle
    {
        eNone = 0,
        eNotice,
        eEvent,
        eArena,
        eArenaTopRank,
        eGuildNotice,
        eLenusTopRank,
        eLenus,
        eGuildWar,
        eCoupon,
        eEventFinishAchieve,
        eEventLogin,
        eFinalTest,

    }

    /// <summary>
    /// Every member after eNone is implicit, from eAccountLvAchieve at 1 to eUnitPackBuy at 26.
    /// Inserting a member shifts every later number.
    /// </summary>
    public enum ELocalEvent
    {
        eNone = 0,
        eAccountLvAchieve,
        eLimitedPeriodChargeDailyCubic,
        eDunClear,
        eEliteDunClear,
        eUnitGain,
        eUnitUpgStep,
        eUnitGrade,
        eEquipUpgStep,
        eDimensionPullCnt_Gold,
        eDimensionPullCnt_Cash,
        eLenusLeague,
        eLenusBattleCnt,
        eArenaBattleCnt,
        eLabyrinthFloorClearCnt,
        eAbyssClearCnt,
        eAccrueConnectDay,
        eAccrueCubic,
        eEventFinish,
        eTotalAccrueCubic,
        eConsumeCubic,
        eAdvDunClearCount,
        eEliteDunClearCount,
        eRaidClearCount,
        eTrainingCount,
        eNewFairy,
        eUnitPackBuy,
    }

    public enum MonType
    {
         Weak = 0,       //弱
         Strong = 1,     //强
         Boss = 2,         //Boss
         BossAssistant = 3 //Boss护卫
    }

    public enum EEvent
    {
        eNone = 0,
        eDunItemIncrease = 1,
        eEliteDunItemIncrease = 2,
        eEliteDunUnitIncrease = 3,
    }

    /// <summary>
    /// Normal is declared last but is 0; Trigger_ToSelf and Trigger_ToEnemy are 5 and 6.
    /// </summary>
    public enum SkillType
    {
        Active = 1,     //主动技能
        Buff = 2,       //BUFF类技能
        Passive = 3,    //被动技能
        Tag = 4,        //选中时的攻击朝向技能
        Trigger_ToSelf = 5, //给自己添加的触发技能
        Trigger_ToEnemy = 6, //给对方添加的触发技能
        Normal = 0,
    }


    /// <summary>
    /// Max is 9, one above ByBuffStack.
    /// </summary>
    public enum TriggerSkillType
    {
        None = 0,       //没有
        ByHPRangeSection = 1,   //HP值范围触发
        BySPRangeSection = 2,   //SP值范围触发
        ByLethalDamage = 3,     //受到致死伤害触发
        ByHit = 4,              //攻击时
        ByRoll = 5,             //Roll时被触发
        ByDefence = 6,          //防御时被触发
        ByStable = 7,           //PerfectDefence时触发
        ByBuffStack = 8,        //当效果堆叠到特定层数后触发
        Max,

    }

    public enum SkillAttrType
    {
        None = 0,   //不关联攻击属性
        Physic = 1, //物理关联
        Magic = 2,  //魔法关联
    }

    //技能范围类型(EffectPoint用的)
    public enum SkillRangeType
    {
        None = 0,
        Near = 1,           //近战攻击(前方)
        Shoot = 2,          //远程攻击(前方--含障碍物的判定)
        Character = 3,      //角色范围(对方角色)
        Party = 4,          //小队范围(己方小队)
        CharParty = 5,      //角色周边(角色为中心Range范围内的内容--全方向设置，配置为球半径)
        Origin = 6,         //己方角色周边(角色为中心Range范围内的内容--全方向设置，配置为球半径)
    }

    /// <summary>
    /// Each value is 50 below the matching id in LJAttrTypeEnum, for example MaxHP 1 against 51,
    /// ImmuneCritical 11 against 61 and ParryReduceDmg 25 against 75. The values 12 to 24 are
    /// unused here.
    /// </summary>
    public enum AbilityType
    {
        MaxHP = 1,
        Attack = 2,
        PhysicDefence = 3,
        MagicDefence = 4,
        Critical = 5,   //5
        Dodge = 6,      //6
        Hit = 7,        //7
        DefenceAll = 8, //8
        AttackPhysic = 9,
        AttackMagic = 10,
        ImmuneCritical = 11,    //免疫暴击把
        ParryReduceDmg = 25,        //格挡减伤s
    }

}
