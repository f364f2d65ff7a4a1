using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public enum SkillAttrType
    {
        None = 0,
        Physic,     //物理
        Magic,      //魔法
        AttackAddHP,     //按攻击回复
        MagicAddHP,      //按魔攻回复
        PhysicalAddHP,   //按物攻回复
    }

    public enum SkillRangeType
    {
        None = 0,
        Near,
        Shoot,
        Character, //单体，不区分友方还是敌人
        Party,     // 队伍群体，不区分友方还是敌人
        CharParty, // 单体+扇形
        Origin,    // 原地群体(直线AOE)
    }

    public enum SkillType
    {
		Active = 1, // 主动技
		Buff = 2, // Buff技能
		Passive = 3, // 被动技
		Tag = 4, // 切换技
        Trigger_ToSelf = 5,     // 触发技-自己
        Trigger_ToEnemy = 6,    // 触发技-敌人
    }
	/// <summary>
	/// Settings for a skill fired by a condition instead of by input.
	/// </summary>
	public struct TriggerSkillInfo
	{
		public int SkillID;
		public byte SkillLevel;
		public SkillType SkillType;				//技能归类，触发给BUFF用的
		public TriggerSkillType Type;
		/// <summary>
		/// Chance to fire. 1.0 always fires.
		/// </summary>
		public float Prob;		//默认状态下1.0			
		/// <summary>
		/// Bounds used by range-based triggers such as the HP or SP section kinds.
		/// </summary>
		public float RangeStart;
		public float RangeEnd;
		public float CDLength;
		public int MaxTimes;
		public int TriggerEffectID;		// 触发该技能后的被敌人身上的光效
		/// <summary>
		/// Reference type inside a struct, so a copy of this struct shares the same list.
		/// </summary>
		public List<int> GenerateEffectIDs;		//状态特效（Buff Tag等特效）
	}

	//DO NOT try to modify the line number of this enum
	//Data masats used it
	public enum TriggerSkillType
	{
		/// <summary>
		/// Members are numbered implicitly, so reordering or inserting changes the stored values.
		/// </summary>
		None,
		ByHPRangeSection,// 
		BySPRangeSection,
		ByLethalDamage,
		ByHit,
		ByRoll,
		ByDefence,
		ByStable,
		ByBuffStack,
		/// <summary>
		/// Max counts the trigger kinds and must stay last.
		/// </summary>
		Max, 	//!< 最大值
	}
}
