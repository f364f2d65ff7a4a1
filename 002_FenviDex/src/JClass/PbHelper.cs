/*
 * Declares value sets for group-war battles and rewards, activity rewards and activity types,
 * attribute categories and attribute ids, event conditions and feature ids. The file holds no
 * methods or state, so its types matter only through the integer values their members stand for.
 * Several members are explicit aliases that share a number with another member. Some enums leave
 * gaps in their numbering, so a value's integer, not its name, is what identifies it. Members
 * without an explicit value take the previous value plus one, so inserting or reordering them
 * changes the numbers of those that follow.
 */
using XNet.Libs.Utility;
using Proto;
using JDict;

namespace JClass
{
    /// <summary>
    /// Backed by byte, so every value must fit in 0 to 255. VICTORY is declared as an alias of
    /// Success and shares the value 1, so converting 1 to text may give either name.
    /// </summary>
    public enum GroupWarBattelEndState : byte
    {
        /// <summary>
        /// 无
        /// </summary>
        None                = 0,
        
        /// <summary>
        /// 胜利
        /// </summary>
        Success             = 1,
        
        /// <summary>
        /// 失败
        /// </summary>
        Failed              = 2,
        /// <summary>
        /// 房间主人主动离开
        /// </summary>
        RoomMasterLeave     = 3,
        VICTORY = Success,

    }
    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so None is 0 and Gold is 3. Adding
    /// a member anywhere but the end renumbers every member after it.
    /// </summary>
    public enum GroupWarRewardType
    {
        None,
        Equipment,
        Material,
        Gold,
    }

    public enum GroupWarRoomPriority
    {
        MemberCount = 0,
        Difficulty = 1,
        Employ = 2,
    }

    /// <summary>
    /// Byte-backed like GroupWarBattelEndState, with Cooperate at 1 and Employ at 2.
    /// GroupWarRoomPriority.Employ above is also 2, but the two agree only by value, not by type.
    /// </summary>
    public enum GroupWarType : byte
    {
        None    = 0,
        //合作作战
        Cooperate= 1,
        //雇佣作战
        Employ   = 2,
    }
    /// <summary>
    /// Only None has an explicit value; Drawn, UnDrawn and UnFulfilled follow as 1, 2 and 3.
    /// </summary>
    public enum LJActivityRewardState
    {
        None = 0,
        Drawn,//已领取
        UnDrawn,//未领取，但已完成
        UnFulfilled,//未完成
    }
    public enum LJActivityType
    {
        eInvalid = 0,
        eSeperateLogin = 1,//活动期间累计登陆两天
        eAccountLvStage = 2,//阶段成长计划
        eWantedRaid = 3,//限时悬赏
        eLenusEnterCount = 4,//梦境活动
        eDescribe = 5,//描述
        eTowerCount = 6,//闯塔活动
        eTotalLogin = 7,//累计登陆领取超值大礼包
        /// <summary>
        /// This is the highest member at 8, and the values 0 to 8 have no gaps.
        /// </summary>
        eOpenServerAtSpecifiedTime = 8,
    }
    /// <summary>
    /// Implicit values run from Default at 0 to EquipStar at 5.
    /// </summary>
    public enum LJAttrCategoryEnum
    {
        Default,
        QualityAndStar,
        Equip,
        PersonalEquip,
        Destiny,
        EquipStar,
    }


    /// <summary>
    /// Attribute ids fall into bands. Base stats are 1 to 4, and combat and effect ids run from 51
    /// to 131, with 100 unused. In a 1000-offset band each id is its base id plus 1000, for example
    /// STRRatio 1001 from STR 1 and MaxHPRatio 1051 from MaxHP 51. A state band starts at 200. None
    /// is declared late but is still 0.
    /// </summary>
    public enum LJAttrTypeEnum {
        STR = 1,
        DEX = 2,
        WIS = 3,
        DUR = 4,
        MaxHP = 51,
        AtkAll = 52,
        DefencePhysic = 53,
        DefenceMagic = 54,
        Critical = 55,
        Dodge = 56,
        Hit = 57,
        DefenceAll = 58,
        AtkPhysic = 59,
        AtkMagic = 60,
        ImmuneCritical = 61,
        MaxHP_Ratio = 62,
        AtkAll_Ratio = 63,
        AtkPhysic_Ratio = 64,
        AtkMagic_Ratio = 65,
        DefenceAll_Ratio = 66,
        DefencePhysic_Ratio = 67,
        DefenceMagic_Ratio = 68,
        Critical_Ratio = 69,
        ImmuneCritical_Ratio = 70, //免疫暴击变化
        Hit_Ratio = 71,
        Dodge_Ratio = 72,
        AtkCritical_Ratio = 73,//攻击暴击
        Parry_Ratio = 74,//格挡次数
        ParryReduceDmg = 75,//格挡减伤
        PhysicalProficient_Ratio = 76,
        MagicProficient_Ratio = 77,
        AllDmgProficient_Ratio = 78,
        HealProficient_Ratio = 79,
        ReduceDmg_Ratio = 80,
        ReducePhysic_Ratio = 81,
        ReduceMagic_Ratio = 82,
        ImmuneStun  = 83,
        ImmuneFreeze = 84,
        ImmuneParalyzed = 85,
        ImmuneRope = 86,
        ReflectDmg_Ratio = 87,	//反弹伤害变化
        DrainHP_Ratio = 88,	//伤害吸血变化
        ChangeHP_Per5s = 89,//每5秒回血
        SkEnergyChange_Per5s = 90,	//每5秒技能能量变化
        SkEnergyReco_Ratio = 91,	//技能能量恢复变化
        SkEnergyUseReduce_Ratio = 92,	//技能能量消耗变化
        SkCDReduce_Ratio = 93,	//技能冷却缩减比
        RollCDReduce_Ratio = 94,	//Roll冷却缩减比
        PerfectDefenceCDReduce_Ratio = 95,	//几月冷都缩减系数
        SwitchHeroCDReduce = 96, //角色切换冷却缩减系数
        AddAllSkillLevel = 97,    //增加所有技能等级,
        ChangeHpByRatio = 98, //按比例回血
        SelfDamageByHit_Ratio = 99, //自伤
        EnhanceDamage_Ratio = 101,
        Shield = 102,
        ImmuneFear = 103,
        ImmuneShocked = 104,
        ImmuneDisease = 105,
        ImmuneBurn = 106,
        ImmunePoison = 107,
        ImmuneBleeding = 108,
        ImmuneConfus = 109,
        AtkNear = 110,//近战攻击附带
        AtkShoot = 111,//远程攻击附带
        SkEnergyChange = 112,//技能能量变化
        DrainDmg = 113,//伤害吸血
        ReflectDmg   = 114,//伤害反弹
        ChangeHP = 115,//bufftype15 用在黑麦酒上
        //性格特有扩展属性不需要在协议中体现
        RegistAbnormal = 116,   //异常抵抗
        DisableAttack    = 117, //眩晕效果
        DisableTag    = 118,     //沉默效果
        StopMotion    = 119,     //静止效果
        ChangeMoveSpeed    = 120,//改变移速效果
        StunDown           = 121,//眩晕减免效果
        ManReduce          = 122,
        Hiding = 123,//隐匿
        ImmuneControl       = 124,
        Tuff = 125,//硬喹第一次抵消
        ImmuneFakePos       = 126, //假身
        ChangeSheep         = 127,
        CoolByCnt           = 128, //冷却缩短
        NoDamage            = 129, //无伤
        WomanReduce         = 130,
        /// <summary>
        /// ClientMax is 131, one above WomanReduce. The 1000-band and 200-band members lie above
        /// it, while the aliases below reuse values inside it.
        /// </summary>
        ClientMax           = 131,
        STRRatio = 1001,
        DEXRatio = 1002,
        WISRatio = 1003,
        DURRatio = 1004,
        MaxHPRatio = 1051,
        AttackRatio = 1052,
        PhysicDefenceRatio = 1053,
        MagicDefenceRatio = 1054,
        CriticalRatio = 1055,
        DodgeRatio = 1056,
        HitRatio = 1057,
        DefenceAllRatio = 1058,
        AttackPhysicRatio = 1059,
        AttackMagicRatio = 1060,
        ImmuneCriticalRatio = 1061,
        None = 0,
        /// <summary>
        /// These aliases reuse existing numbers: Attack is 52 like AtkAll, PhysicAttack is 59,
        /// MagicAttack is 60, PhysicDefence is 53 and MagicDefence is 54. Each pair is therefore
        /// one value under two names.
        /// </summary>
        Attack = AtkAll,
        PhysicAttack = AtkPhysic,
        MagicAttack = AtkMagic,
        PhysicDefence = DefencePhysic,
        MagicDefence = DefenceMagic,
        /// <summary>
        /// Only ImmuneAbnormal has an explicit value. The members after it count up by one, so
        /// ImmunePerfectBlock is 201 and TimeStop is 207.
        /// </summary>
        ImmuneAbnormal = 200,
        ImmunePerfectBlock,
        ImmunePerfectStun,
        Invisible,
        Polymorph,
        Sleep,
        Stun,
        TimeStop,
    }
    

    /// <summary>
    /// Values are explicit and skip 4, 6 and 7, so casting one of those numbers gives a value with
    /// no named member.
    /// </summary>
    public enum LJEventType
    {
        EventType_TeamLv = 1,   //1 角色达到x级
        EventType_UnitLvCount = 2,   //2 拥有x个角色达到x等级
        EventType_DunAdvStarCount = 3,   //3 任意活动章节达到x星的数量达到X
        EventType_DnfAdvPass = 5,   //5 通关活动第x章节
        EventType_ArenaTimes = 8,   //8 竞技场挑战x次
        EventType_AbyssHard = 9,   //9 深渊达到X层
        EventType_LoginDays = 10,   //10 登录天数达到X天
        EventType_Charge = 11,   //11 充值X钻石
        EventType_CumulativeCharge = 12,  //12 累计充值x钻石
        EventType_EquipQalityCount = 13,   //13 拥有x个特定品质的装备
        EventType_BuyGoldTimes = 14,  //14 购买金币X次
        EventType_UnitSkillLv = 15,   //15 拥有x个技能达到x等级
        EventType_EquipLvCount = 16,   //16 拥有x个装备到达x等级
        EventType_DestinyOpenCount = 17,   //17 拥有x个开启的命脉
        EventType_TeamPower = 18,  //18 战队战力达到X
        EventType_DayAward = 19,  //19 累计登录x天领取X天奖励
        EventType_Half = 20,  //20 活动n天结束后x个角色达到x等级
        EventType_SevenCount = 21,  //21 收集x个限定角色
        EventType_FriendCount = 22,  //22 达到XX好友数量
        EventType_RefreshPerEquipNum = 23,  //23 重铸装备X次
        EventType_SyntheticGemsNum = 24,  //24 合成宝石X次
        EventType_ArenaJoinNum = 25,  //25 自选擂台挑战X次
        EventType_GoddnessNum = 26,  //26 成功挑战神次
        EventType_EvilNum = 27,  //27 成功挑战恶魔X次
        EventType_MineGetRewardNum = 28,  //28 领取巨人矿山奖励X次
        EventType_ShopBuyNum = 29,  //29 在商店购买X次
        EventType_UnitUpSkillNum = 30,  //30 提升英雄技能X次
        EventType_UseExpBookNum = 31,  //31 使用技能书X个
        EventType_AttackDunNum = 32,  //32 攻打就副本X次_
        EventType_DunSweepNum = 33, //33 扫荡x次_
        EventType_QuestDoneNum = 34,  //34 完成日常任务
        EventType_EquipInstallLvCount = 35,  //35 拥有X件装备生效等级达到某等级
        EventType_WordChartNum = 36,  //36 世界聊天X次_
        EventType_UnitQualityCount = 37,  //37 拥有X个品质达到X的英雄_
        EventType_UnitChangeFormationNum = 38,  //38 调整英雄阵位X次
        EventType_GuildJoinNum = 39,  //39 加入公会X次
        EventType_ArtifactLvCount = 40,  //40 拥有X个达到X品质神器
        EventType_ArtifactInheritNum = 41,  //41 使用神器传承X次
        EventType_ArtifactMeltingNum = 42,  //42 神器熔炼X神器
        EventType_NobilityLv = 43,  //43 达到x骑士爵位
        EventType_TreasuryNum = 44,  //44 进入黑市X次
        EventType_BloodJoinNum = 45,  //45 加入血盟X次
        EventType_StarLv = 46,  //46 英雄升x星
        EventType_TaibanKnight = 47,  //47 挑战X次太阿骑士（剑神赛）
        EventType_WantedNum = 48,  //48 挑战X次悬赏成功
        EventType_KnightNum = 49,  //49 挑战X次悬赏骑士成功
        EventType_GuildOfferRewardNum = 50,  //50 公会悬赏战X次
        EventType_TyrantNum = 51,  //51 压制X次
        EventType_3V3Num = 52,  //52 3V3活动X次
        EventType_SeniorBoxNum = 53,  //53 打开X次高级宝箱
    }

    /// <summary>
    /// The numbering skips 34 and 45. eMax is 47, the same value as RechargeActivity, and Max
    /// aliases eMax, so a comparison against eMax includes RechargeActivity itself. NO_CONTROL at
    /// 48 lies past eMax.
    /// </summary>
    public enum LJFunType
    {
        //0 无
        None = 0,
        //1 婢女
        Goddess  = 1,
        //2 公会悬赏
        GuildOfferReward  = 2,
        //3 公会锻造
        GuildBlackSmith = 3,
        //4 公会福利
        GuildWelfare = 4,
        //5 公会贡献
        GuildContribute = 5,
        //6 公会战
        GuildBattle = 6,
        //7 公会商店
        GuildShop = 7,
        //8 连怒
        Lenus = 8,
        //9 多人竞技场
        MultiArena = 9,
        //10 装备升星
        EquipStar  = 10,
        //11 装备宝石
        EquipStone = 11,
        //12 公会
        Guild = 12,
        //13 每日任务
        DailyTask = 13,
        //14 获胜再挑
        BetLenus = 14,
        //15 解锁任务
        UnLockTask = 15,
        //16 解锁ADA
        UnLockAdA = 16,
        //17 迷宫
        Labyrinth = 17,
        //18 骑士爵位
        Nobility = 18,
        //19 专属神器
        ExclusiveWeapon  = 19,
        //20 神器锻造
        WeaponForge = 20,
        //21 神器传承
        WeaponInherit = 21,
        //22 神器熔炼
        WeaponSmelt = 22,
        //23 排行榜
        RankingList = 23,
        //24 试炼
        KngihtTrail = 24,
        //25 宗师试炼
        MasterChallenge = 25,
        //26 装备锻造
        EquipmentForge = 26,
        //27 联盟---血盟
        Alliance = 27,
        //28 3v3擂台
        Fight3V3  = 28,
        //29 指引
        Guide = 29,
        //30 巨人矿山
        DwarfMine = 30,
        //31 杂货店
        VarietyShop  = 31,
        //32 试炼关卡
        Dup = 32,
        //33 账户信息
        AcountInfo = 33,
        
        //35 排行榜
        RankList = 35,
        //36 行囊
        Bag = 36,
        //37 商店
        ShopMall = 37,
        //38 血盟建立
        BloodBrotherCreate = 38,
        //39 血盟组队
        FormATeam  = 39,
        //40 游戏直播
        GameLive = 40,
        //41 英雄前锋
        HeroForward  = 41,
        //42 爬塔
        FightTower = 42,
        //43 活动日常
        ActionDeal = 43,
        //44 骑士试炼
        TaiBanChallenge = 44,
        //46 运营活动助手
        eAssistant = 46,
        //47 充值活动
        RechargeActivity = 47,

        eMax = 47,
        Max = eMax,
        NO_CONTROL = 48,
    }
}
