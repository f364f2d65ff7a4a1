using CoreMath;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public enum AccountSkillType
    {
        None = 0,
        Guard = 1,
    }


    /// <summary>
    /// 基础属性类型
    /// </summary>
    public enum BaseStatType
    {
        /// <summary>
        /// Same numbers as the first four LJAttrTypeEnum members, so a base stat casts directly to
        /// its attribute kind.
        /// </summary>
        STR = 1,            // 力量
        DEX = 2,            // 敏捷
        WIS = 3,            // 智力
        DUR = 4,            // 耐力
    };


    /// <summary>
    /// Attribute kinds. Numbers are fixed data keys and leave gaps (5-50, 100), so never renumber
    /// or fill gaps without matching the data.
    /// </summary>
    public enum LJAttrTypeEnum
    {
        STR = 1,             // 力量
        DEX = 2,             // 敏捷
        WIS = 3,             // 智力
        DUR = 4,             // 耐力

        //数值型属性
        //所有变属性已//1.00 +值形式生效
        MaxHP = 51,// 最大生命值
        AtkAll = 52,// 攻击强度
        DefencePhysic = 53,// 物理防御
        DefenceMagic = 54,// 魔法防御
        /// <summary>
        /// Percent-style values such as Critical, Dodge and Hit run 0 to 100, not 0 to 1.
        /// </summary>
        Critical = 55,// 暴击概率，0-100
        Dodge = 56,// 闪避概率，0-100
        Hit = 57,// 命中概率，0-100
        DefenceAll = 58,// 防御强度=物防+魔防
        AtkPhysic = 59,// 物理攻击，0-?
        AtkMagic = 60,// 魔法攻击，0-?
        ImmuneCritical = 61,// 免疫暴击

        //比率型属性 加成后*(1.00 +效果值)生效
        MaxHP_Ratio = 62,
        AtkAll_Ratio = 63,
        AtkPhysic_Ratio = 64,
        AtkMagic_Ratio = 65,
        DefenceAll_Ratio = 66,
        DefencePhysic_Ratio = 67,
        DefenceMagic_Ratio = 68,
        Critical_Ratio = 69,
        ImmuneCritical_Ratio = 70,
        Hit_Ratio = 71,
        Dodge_Ratio = 72,
        AtkCritical_Ratio = 73,//暴击增伤率
        Parry_Ratio = 74,//格挡概率
        ParryReduceDmg = 75,//格挡减伤

        PhysicalProficient_Ratio = 76,//物伤增益（正=增益，负=伤害增益
        MagicProficient_Ratio = 77,//魔伤增益（正=增益，负=伤害增益
        AllDmgProficient_Ratio = 78,//全伤增益（正=增益，负=伤害增益
        HealProficient_Ratio = 79,//治疗提升

        ReduceDmg_Ratio = 80,//伤害降低
        ReducePhysic_Ratio = 81,//物伤降低
        ReduceMagic_Ratio = 82,//魔伤降低
        ImmuneStun = 83,//免疫眩晕
        ImmuneFreeze = 84,//免疫冻结
        ImmuneParalyzed = 85,//免疫麻痹
        ImmuneRope = 86,//免疫束缚

        ReflectDmg_Ratio = 87,//反伤率
        DrainHP_Ratio = 88,//吸血率
        ChangeHP_Per5s = 89,//每5s生命回复（为正数时 增益，即加每5秒最大生命回复的值 负伤

        SkEnergyChange_Per5s = 90,//每5s奥义能量回复（为正数时 增益，即加每5秒最大奥义能量回复的值 负伤

        SkEnergyReco_Ratio = 91,//奥义能量回复变化  1.00+
        SkEnergyUseReduce_Ratio = 92,//奥义消耗减少
        /// <summary>
        /// 0.1 means a 10% cooldown cut, so 10 s becomes 9 s.
        /// </summary>
        SkCDReduce_Ratio = 93,//技能（战技+奥义）Cd减少 = 0.1，代表减少10%
        RollCDReduce_Ratio = 94,//闪避Cd减少 1.00+
        PerfectDefenceCDReduce_Ratio = 95,//弹反Cd减少 1.00+
        SwitchHeroCDReduce = 96,//永久摆脱角色间切换cd

        //绝对值型属性
        AddAllSkillLevel = 97,//加奥战技等级 指在原Lv基础帮上 +1 +2 +3递增 系数=1 2 3 ...
        ChangeHpByRatio = 98,//回复或伤害移随生命值（正值为回复比例，负值为伤害比例）
        SelfDamageByHit_Ratio = 99,//造成伤害后自伤

        EnhanceDamage_Ratio = 101,//受到伤害增加
        Shield = 102,//获得一个护盾
        ImmuneFear = 103,//免疫恐惧
        ImmuneShocked = 104,//免疫感电
        ImmuneDisease = 105,//免疫疾病
        ImmuneBurn = 106,//免疫燃烧
        ImmunePoison = 107,//免疫中毒
        ImmuneBleeding = 108,//免疫流血
        ImmuneConfus = 109,//免疫混乱

        AtkNear = 110,//近距离攻击力
        AtkShoot = 111,//远距离攻击力

        SkEnergyChange = 112,//奥义能量变化值
        DrainDmg = 113,//生命偷取值
        ReflectDmg = 114,//反伤值
        ChangeHP = 115,//CueSkill
        /// <summary>
        /// Here the value is a lookup into skill state data, not an amount.
        /// </summary>
        RegistAbnormal = 116,//登记异常状态免疫，通过skillstatedata中套表，1-7依次对应眩晕到流血，注销不注销通过value1-15控制

        DisableAttack = 117, //禁止攻击
        DisableTag = 118, //禁止替人
        StopMotion = 119,//减速到0
        ChangeMoveSpeed = 120,//改变目标速度
        StunDown = 121,//眩晕衰减

        ManReduce = 122,//男性伤害降低
        Hiding = 123,//隐匿，目标无法被普通选中,无法被作为目标提交
        ImmuneControl = 124,//免疫骇入
        Tuff = 125,//坚韧属性，强制免疫硬直
        ImmuneFakePos = 126,//视野内免疫假象
        ChangeSheep = 127,//变形+变形无法攻击
        CoolByCnt = 128,//根据次数计算伤害
        NoDamage = 129,//不受任何物理伤害或者魔法伤害
        WomanReduce = 130,//女性伤害降低
        FineLoyaltyterms = 131,//对目标增伤开关（EnhanceDamageRatio）
        Knockdown = 132,//击倒值

        // Names the battle code uses for the attributes above.
        MaxHp = MaxHP,
        Pow = AtkAll,
        DefPhy = DefencePhysic,
        DefMag = DefenceMagic,
        Parry = Parry_Ratio,
        Stun = StopMotion,
        Ghost = Hiding,
        DisableTagOut = DisableTag,
        CoolDown = SkCDReduce_Ratio,
        CoolDown_CarendDown = RollCDReduce_Ratio,
        CoolDown_ChasingDown = PerfectDefenceCDReduce_Ratio,
        ChangeHpByHit = DrainHP_Ratio,
        ChangeHpBySkill = DrainDmg,
        ChangeHpByAttacked = ReflectDmg_Ratio,
        ChangeHpBySkillAttacked = ReflectDmg,
        ChangeHpAtker = SelfDamageByHit_Ratio,
        /// <summary>
        /// ClientMax ends the 1-132 block. Later members take explicit numbers from 1001 up, so new
        /// client kinds go before ClientMax.
        /// </summary>
        ClientMax = 133,

        // 军师属性
        STRRatio = 1001,// 基础属性加成
        DEXRatio = 1002,// 基础属性加成
        WISRatio = 1003,// 基础属性加成
        DURRatio = 1004,// 基础属性加成

        /** 武将属性 */
        MaxHPRatio = 1051,//
        AttackRatio = 1052,//
        PhysicDefenceRatio = 1053,//
        MagicDefenceRatio = 1054,//
        CriticalRatio = 1055,//
        DodgeRatio = 1056,//
        HitRatio = 1057,//
        DefenceAllRatio = 1058,//
        AttackPhysicRatio = 1059,//
        AttackMagicRatio = 1060,//
        ImmuneCriticalRatio = 1061,//免疫暴击

    };

    /// <summary>
    /// Source of an attribute value. Default overwrites the value rather than adding to it.
    /// </summary>
    public enum LJAttrCategoryEnum
    {
        Default = 0,// 默认直接覆盖机制的属性
        QualityAndStar = 1,//品质星级的属性
        Equip = 2,//配装 的属性
        PersonalEquip = 3,//个人装备强化 的属性
        Destiny = 4,//宿命 的属性
        EquipStar = 5,//装备升星 的属性
    }

    /// <summary>
    /// Values run from 0 in this order, so inserting a member shifts every stored number after it.
    /// </summary>
    public enum MonType
    {
        Weak = 0,   //弱怪
        Strong,     //精英怪
        Boss,       //boss
        BossAssistant, //boss召唤的怪
    }

    public enum EBuffAddType
    {
        BuffSkill,
        TagSkill,
        PassiveSkill,
        FieldBuff,
        SystemBuff,
    }

    /// <summary>
    /// Dungeon kinds. 8 is unused, and the PVP-style modes start at 100, so keep explicit values
    /// when adding.
    /// </summary>
    public enum EDunType
    {
        eNone = 0,
        eDunNomal = 1,      //普通副本
        eDunElite = 2,      //精英副本
        eDunLabyrinth = 3,  //无尽试炼
        eArena = 4,         //竞技场
        eAbyss = 5,         //深渊矿洞
        eMineRob = 6,       //矿脉争夺
        eRaid = 7,          //远征肉鸽
        eTutorial = 9,      //新手副本
        eDupBoss = 10,     //支线副本Boss
        eDupMonster = 11,  //支线副本小怪
        eDunGuild = 12,       //军团副本
        eTeamRaid = 13,            //组队副本
        eDunLabyrinthOfNew = 14,   //无尽试炼的大副本
        eTower = 15,               // 镇魔塔
        eDunExperience = 16,       // 经验本
        eKinght = 17,              // 修行的女骑士
        eKingChallenge = 18,       // 单挑魔王
        eBossAdventure = 19,       // 势魂之历练（巫女）
        Lenus = 100,
        PK = 101,
        Combat = 102,
        GuildWarPVP = 103,
        PVP3V3 = 104,
        TEAMLENUS = PVP3V3,   // the team Lenus is the 3v3
        eMax,

        // Kinds only the battle views name. No table gives their numbers: they follow eMax.
        CoinDun,
        DUT_DEFENCE,
        DUT_GUILD_ARENA,
        DUT_MOIRA,
        DUT_MOON_LIGHT_HEART,
        DUT_SAND_TABLE,
        DUT_TOWER_OF_BABEL_BOSS,
        DUT_WING_OF_ANCIENT_BEACON,
        DUT_WING_OF_ANCIENT_BEACON_BOSS,
        Denfense,
        District,
        DragonNestPVP,
        DragonNestPVP_Final,
        ExpMaterialWorld,
        ExpWorld,
        FreeFight,
        GuildBoss,
        HaveABoat,
        Low_Pvp,
        MaterialWorld,
        Mid_Pvp,
        NewGuide,
        NewGuide2,
        NewGuide8,
        Open_PVP,
        PVP6Mass2,
        PVP6Mass3,
        PVPBattle,
        PVPMass2,
        PVPMass3,
        Peak_Pvp,
        Proving,
        RaidBoss,
        RaidChallengeDrangonNest,
        RaidChallengeWorld,
        Tournament,
        TowerDefense,
        TowerPvp,
        Training,
        TreasureLeagueTwo,
        Tutor_Pvp,
        UndergroundPVP,
        World,
        WorldBoss,
        client_local,
        client_pvp,
        eBA,
        eBaAll,
        ePVPEntertainment,
        holy_war,
        invokingspirit,
        legend_arena,
        legend_invasion,
        pvp,
        tale_of_hero,

        // Names the battle views use for the kinds above.
        Arena = eArena,
        arena = eArena,
        DUT_ARENA = eArena,
        Abyss = eAbyss,
        Raid = eRaid,
        team_raid = eTeamRaid,
        guild_pvp = GuildWarPVP,
    }
}
