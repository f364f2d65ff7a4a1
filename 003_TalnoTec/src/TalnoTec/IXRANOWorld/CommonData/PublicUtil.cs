/*
 * Derives game numbers from static configuration read through ConfigMgr. It computes a dungeon
 * boss's HP from the dungeon, monster group and monster tables, and reads the factor that converts
 * one base stat into one ability.
 */
using TalnoTec.IXRANOWorld.CommonData;
using System;
using Proto;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
public class PublicUtil
{
	/// <summary>
	/// 获取副本BossHP
	/// </summary>
	public static int GetDungeonBossHp(int dunID)
	{
		var cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
		if (null != cfgDun)
		{
			var monId = 0;
			var hpRatio = cfgDun.HPRatio;
			var dunLv = cfgDun.Level;
			var cfgMg = ConfigMgr.getInstance().getByEntry<MonsterGroup_config>(cfgDun.MonGroup);
			if (null != cfgMg)
			{
				monId = cfgMg.Boss;
			}
			var cfgMon = ConfigMgr.getInstance().getByEntry<Monster_config>(monId);
			if (null != cfgMon)
			{
				// Boss HP is MaxHP × HPRatio × Level rounded up: 333 × 1.5 × 1 gives 500. A
				// missing dungeon or monster row yields 0, and a missing group leaves monId at 0.
				return (int)Math.Ceiling(cfgMon.MaxHP * hpRatio * dunLv);
			}
		}
		return 0;
	}
	/// <summary>
	/// 计算珍兽HP系数
	/// </summary>
	public static float GetUnitHPRate(Unit_config info, int level)
	{
		return 1;
	}

	/// <summary>
	/// 获取基础属性转换为属性的比率
	/// </summary>
	public static float GetStatToAbility(BaseStatType statType, AbilityType abilityType)
	{
		// The row is keyed by the stat's numeric value. A missing row, or an ability not listed
		// below, gives 0.
		StatToAbility_config myCfg = ConfigMgr.getInstance()
		  .getByEntry<StatToAbility_config>((int)statType);
		if (null == myCfg)
			return 0;

		switch (abilityType)
		{
			case AbilityType.MaxHP:
				return myCfg.MaxHP;

			case AbilityType.Attack:
				return myCfg.Attack;

			case AbilityType.PhysicDefence:
				return myCfg.PhysicDefence;

			case AbilityType.MagicDefence:
				return myCfg.MagicDefence;

			case AbilityType.Critical:         //      暴击
				return myCfg.Critical;

			case AbilityType.Dodge:            //      闪避
				return myCfg.Dodge;

			case AbilityType.Hit:              //      命中
				return myCfg.Hit;

			case AbilityType.AttackPhysic:
				return myCfg.PhysicAttack;

			case AbilityType.AttackMagic:
				return myCfg.magicAttack;
			case AbilityType.ImmuneCritical:
				return myCfg.ImmuneCritical;
			default:
				return 0f;
		}
	}
}
}
