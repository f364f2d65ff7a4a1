/*
 * Declares the option sets that AI tree settings pick from: target filters, comparisons, move
 * kinds, value sources, event triggers and unit event kinds. AllowChildType sits in a separate
 * namespace. Every enum except TopicShowType numbers its members from 0 in declared order, so
 * inserting or reordering members shifts their numeric values.
 */
using System;

namespace JDRModel.AITree
{
    /// <summary>
    /// Members are used exactly as spelled, including NoHuff, and cannot be renamed without
    /// touching every reference.
    /// </summary>
    public enum AppendFiterType
    {
        None,
        HaveBuff,
        NoHuff
    }
    public enum BaseMoveForwardType
    {
        OwnerForward,
        TargetForward,
        ForwardOfTarget
    }
    public enum CampareBaseModeType
    {
        Target,
        Owner
    }
    /// <summary>
    /// Geater is the member name as declared; the values are Less = 0, Equal = 1 and Geater = 2.
    /// </summary>
    public enum CampareType
    {
        Less,
        Equal,
        Geater
    }
    
    public enum DefaultValueType
    {
        CanRelease,
        ConfigSkillID,
    }
    public enum DistanceValueFrom
    {
        SkillRange,
        TreeNodeConfigValue,
    }

    /// <summary>
    /// Once, TimeCd and Times take the values 0, 1 and 2.
    /// </summary>
    public enum EventFireType
    {
        Once,
        TimeCd,
        Times,
    }
    public enum EventTagert
    {
        Owner,
        Target,
        HitSources,
    }

    /// <summary>
    /// Six camp filters numbered 0 to 5, starting with ALL = 0.
    /// </summary>
    public enum FiterCampType
    {
        ALL,
        ALLWithOutSelf,
        Enemy,
        Self,
        SelfCamp,
        SelfCampWithOutSelf,
    }

    
    public enum FiterType
    {
        Random,
        Nearest,
        Farest,
        Strongest,
        Weakest,
        HPMax,
        HPMin,
        EnMax,
        EnMin,
    }
    public enum HPCampareModeType
    {
        Number,
        Rate
    }
    public enum MoveType
    {
        FixedTime,
        FixedDistance,
        DistanceOfTarget,
    }

    public enum OperatValueMode
    {
        Reset,
        Add,
        Sub
    }

    public enum RangeTypeOfSkill
    {
        ALL,
        Close,
        Remote,
        Single,
        Area,
        SingleAndArea,
    }
    public enum RangeValueType
    {
        TreeNodeConfigValue,
        Value
    }
    public enum SkillIDValueOf
    {
        Blackbroad,
        TreeNodeConfigValue
    }
    public enum StateType
    {
        TuffMode,
        GodMode,
        Pain,
    }
    public enum TargetType
    {
        Owner,
        Target
    }
    
    /// <summary>
    /// Numbering starts at 1, so default(TopicShowType), which is 0, matches no declared member.
    /// </summary>
    public enum TopicShowType
    {
        Normal = 1,// 通知正常居中提示
        Notify = 2,//循环滚动提示
    }

    /// <summary>
    /// The eight event kinds run from OnHit = 0 to OnPush = 7.
    /// </summary>
    public enum UnitEventType
    {
        OnHit,
        OnRoll,
        OnAttack,
        OnDied,
        OnSkill,
        OnDef,
        OnBuffAdd,
        OnPush
    }
}

namespace JDRModel.EditorAttributes
{
    /// <summary>
    /// Manay is the member name as declared; its value is 0.
    /// </summary>
    public enum AllowChildType
    {
        Manay,
        None,
        One,
        Probability
    }
}
