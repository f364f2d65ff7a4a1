/*
 * Enumerations with no behaviour. Most count up implicitly from their first member, but
 * EMoneyType, ELogActiveID and EOSType set numbers by hand, leaving gaps and giving some numbers
 * two names.
 */
namespace JClass
{
    public enum EBetLenusType
    {
        /// <summary>
        /// Starts at 1, so 0 names no member.
        /// </summary>
        Low = 1,
        Mid,
        Adv,
    }

    public enum EChatPlayerJoinGroupState
    {
        eLogin = 0,
        eUnFormATeam,
        eFormATeam,
        eKnown,
    }

    public enum EFormATeamFightWaitState
    {
        eDefault = 0,
        eAgree,
        eRefuse,
    }

    public enum EGuildActionType
    {
        /// <summary>
        /// eGuildJoin is 0 and the run ends with eGuildCreateSuc at 15.
        /// </summary>
        eGuildJoin = 0,
        eGuildQuit,
        eGuildAttend,
        eGuildDonate,
        eGuildSmithLvUp,
        eGuildLvUp,
        eGuildWar,
        eGuildShopOpen,
        eGuildDup,
        eGuildSkillAdd,
        eGuildSkillUp,
        eGuildKick,
        eGuildUpViceChairman,
        eGuildMasterChange,
        eGuildDownViceChairman,
        eGuildCreateSuc,
    }

    public enum ELogActiveID
    {
        eLA_None = 0,
        eLA_DunAdv,
        eLA_Elite,
        eLA_Arena,
        eLA_Labyrinth,
        eLA_MineGather,
        eLA_Abyss,
        eLA_Lenus,
        eLA_Shop,
        eLA_Attend,
        eLA_ChapterReward,
        eLA_DimensionPull,
        eLA_PostReceipt,
        eLA_QuestReward,
        eLA_ItemCompose,
        eLA_ItemPromotion,
        eLA_ItemSell,
        eLA_EquipLvUp,
        eLA_UnitGrowth,
        eLA_UnitPromotion,
        eLA_SkillLvUp,
        eLA_AccountSkillLvUp,
        eLA_MineRobSearch,
        eLA_RefreshGogiBuy,
        eLA_RefreshGoldBuy,
        eLA_RefreshEliteDunInit,
        eLA_RefreshShopBuy,
        eLA_RefreshSkillPointBuy,
        eLA_Rest,
        eLA_CubicCharge,
        eLA_VIPProductBuy,
        eLA_ConsumeBuy,
        eLA_CubicChargeGrowth,
        eLA_EventRewardRecipt,
        eLA_CouponEnter,
        eLA_Training,
        eLA_TrainingAuto,
        eLA_MineRob,
        eLA_BossRaid,
        /// <summary>
        /// The guild entries restart at 100; eLA_BossRaid before them is 38, so 39 to 99 are
        /// unused, and the guild run ends with eLA_GuildUpViceChairman at 115.
        /// </summary>
        eLA_Guild_Join_Request = 100,
        eLA_Guild_Join_Accept_alljoin,
        eLA_Guild_Join_Accept,
        eLA_Guild_Join_Reject,
        eLA_GUild_Disperse,
        eLA_Guild_Kick,
        eLA_Guild_Withdrawal,
        eLA_GuildCreate,
        eLA_GuildDonate,
        eLA_GuildLvUp,
        eLA_GuildGongbangLvUp,
        eLA_GuildGongbangSkillLvUp,
        eLA_GuildGongbangSkillSelect,
        eLA_GuildNotice,
        eLA_GuildDelegate,
        eLA_GuildUpViceChairman,
    }

    public enum ELoginType
    {
        eNone = 0,
        eiWan,
        eTxQQ,
        eTxWeiXin,
        eCymevel,
        eHaiWai,
    }

    public enum EMoneyType
    {
        /// <summary>
        /// Item kinds take 1 to 10 and money kinds 52 to 71 (eGold to eRenownWealth); eMinItem,
        /// eMaxItem, eMinMoney and eMaxMoney mark the edges at 1, 10, 51 and 72.
        /// </summary>
        eNone = 0,
        eMinItem = 1,
        /// <summary>
        /// eUnit is an alias of eMinItem; both are 1.
        /// </summary>
        eUnit = 1,
        eUnitPiece = 2,
        eItem = 3,
        eItemPiece = 4,
        eConsumeItem = 5,
        eGroupBox = 6,
        ePersonEquip = 7,
        eGemstone = 8,
        eUnitExp = 9,
        eMaxItem = 10,
        eMinMoney = 51,
        eGold,
        eCubic,
        eArenaPoint,
        eGuildDonatePoint,
        eUserDonatePoint,
        eAbyssPoint,
        eLenusPoint,
        eGogi,
        eExp,
        eLabyrinthPoint,
        eMineCandle,
        eRestPoint,
        eGuildWarPoint,
        eGroupWarPoint,
        eGemCrystal,
        eDragonCoin,
        eFriendshipPoint,
        eRenownFight,
        eRenownExp,
        eRenownWealth,
        eMaxMoney,
        /// <summary>
        /// eCash is an alias of eCubic, 53.
        /// </summary>
        eCash = eCubic,
        // the bounds JBagItemInfoHelper.ToBagItem reads: item kinds from ePreset up to eBlackPearl,
        // none from eBlackPearl through eUnitCoin, money kinds below eGuildDungeonChange
        eBlackPearl = eMaxItem + 1,
        /// <summary>
        /// eBlackPearl works out to 11 and eGuildDungeonChange to 73; with ePreset at -1 and
        /// eUnitCoin at 50, eGold (52) falls above eUnitCoin and below eGuildDungeonChange.
        /// </summary>
        eGuildDungeonChange = eMaxMoney + 1,
        ePreset = -1,
        eUnitCoin = eMinMoney - 1,
    }

    public enum EOSType
    {
        eNone = 0,
        eiOS = 1,
        eiOSx = 2,
        eAndroid = 3,
        /// <summary>
        /// eWP is set to 5, so 4 is unused.
        /// </summary>
        eWP = 5,
    }

    public enum EUnitType
    {
        /// <summary>
        /// Power, Agile and intelligence are 1, 2 and 3; 0 names no member.
        /// </summary>
        Power = 1,
        Agile,
        intelligence,
    }

    public enum EnumFriendOnlineInviteType
    {
        TeamType = 0,
        AdaType,
    }

    public enum EnumRankListType
    {
        /// <summary>
        /// Starts at 1; TowerDun is 7.
        /// </summary>
        PersonalEquipRank = 1,
        LevelRank,
        NobilityRank,
        GuildRank,
        Rank3V3,
        LenusRank,
        TowerDun,
    }

    public enum EnumRenownExpFromType
    {
        RenownExpMultiPlayerBoss = 1,
    }

    public enum EnumRenownFightFromType
    {
        RenownFightLenus = 1,
        RenownFightArena,
        RenownFight323Pvp,
        RenownFightGuildFight,
    }

    public enum EnumRenownType
    {
        RenownFigth = 1,
        RenowExp,
        RenowWealth,
    }

    public enum EnumRenownWealthDonate
    {
        RenownWealthDonateNormal = 1,
        RenownWealthDonateSpecial,
    }

    public enum ExclusiveWeaponType
    {
        MainHand = 0,
        SecondHand,
    }
}
