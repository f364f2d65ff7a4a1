///以下操作时间间隔，如果时间不够，则随机选择，或者修改一下参数
namespace TriggerAI
{
	/// <summary>
	/// The numbering starts at 1 and every later member counts up by one, so inserting a member
	/// changes the value of every trigger after it.
	/// </summary>
	public enum TriggerAIType
	{
		TriggerAIType_Hp = 1,			//以多少生命值作为触发判断
		TriggerAIType_FixTime,			//xx秒后触发判断
		TriggerAIType_AddEff,			//添加xx个工作，触发判断
		TriggerAIType_Fall,				//从空中降落
		TriggerAIType_HitVal,			//被击中xx次触发判断
		TriggerAIType_HitDistance,		//被击中，X距离触发判断
		TriggerAIType_Desire,			//欲望超过
		TriggerAIType_EnemyBuff,		//敌方拥有xx个buff，触发判断
		TriggerAIType_UnitCount,		//敌方存活xx个单位
		TriggerAIType_UnitState,		//敌方有xx个人做什么
		TriggerAIType_FirstMeet,		//碰到敌方单位判断
	};
	
	/// <summary>
	/// The numbering starts at 1, so any stored value of 0 does not match any action kind.
	/// </summary>
	public enum TriggerAIActionType
	{
		TriggerAIActionType_DoSkill = 1,	//执行技能
		TriggerAIActionType_PlayAni,		//播放动画
		TriggerAIActionType_Talk,			//说话
		TriggerAIActionType_SetTar,			//攻击目标
	};
}
