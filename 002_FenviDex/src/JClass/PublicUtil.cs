/*
 * Computes gameplay numbers from config tables read through the ConfigMgr singleton: a dungeon
 * boss's HP, a unit HP rate and a stat-to-ability conversion factor. Every method is static and
 * keeps no state, so the methods can be called in any order. A missing config entry gives a
 * neutral result (0, or 1 for the HP rate) instead of throwing.
 */
using UnityEngine;
using System;
using FastBuf;
namespace JClass
{
    public class PublicUtil
    {
        public PublicUtil()
        {
        }
        /// <summary>
        /// Follows the chain dungeon, then its monster group, then the group's boss monster, and
        /// returns ceil(MaxHP * HPRatio * Level); for example, MaxHP 1000, ratio 1.5 and level 2
        /// give 3000. It returns 0 when the dungeon or the boss monster entry is missing.
        /// </summary>
        public static int GetDungeonBossHp(int dunID)
        {
            FastBuf.Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Dungeon_config>(dunID);
            if (dunConfig != null)
            {
                int nBossId = 0;
                float fRatio = dunConfig.HPRatio;
                int fLvl = dunConfig.Level;
                FastBuf.MonsterGroup_config mongroup_Config = ConfigMgr.getInstance().getByEntry<FastBuf.MonsterGroup_config>(dunConfig.MonGroup);
                if (mongroup_Config != null)
                    nBossId = mongroup_Config.Boss;
                FastBuf.Monster_config monConfig = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>(nBossId);
                if (monConfig != null)
                    return (int)Math.Ceiling((double)(monConfig.MaxHP * fRatio * fLvl));
            }
            return 0;
        }

        public static float GetUnitHPRate(FastBuf.Unit_config info, int level)
        {
            // The result is 1 for any input, including a null info; level is not read.
            float HpRate = 1;
            if (info == null)
            {
                return HpRate;
            }

            return HpRate;
        }

        public static float GetStatToAbility(JDict.BaseStatType statType, JDict.AbilityType abilityType)
        {
            // The numeric value of statType is used as the config entry key.
            FastBuf.StatToAbility_config config = ConfigMgr.getInstance().getByEntry<FastBuf.StatToAbility_config>((int)statType);
            if (config == null)
            {
                return 0;
            }

            // Maps each listed ability type to its matching column; any other type falls through
            // to 0.
            switch (abilityType)
            {
                case JDict.AbilityType.MaxHP:
                    return config.MaxHP;
                case JDict.AbilityType.Attack:
                    return config.Attack;
                case JDict.AbilityType.PhysicDefence:
                    return config.PhysicDefence;
                case JDict.AbilityType.MagicDefence:
                    return config.MagicDefence;
                case JDict.AbilityType.Critical:
                    return config.Critical;
                case JDict.AbilityType.Dodge:
                    return config.Dodge;
                case JDict.AbilityType.Hit:
                    return config.Hit;
                case JDict.AbilityType.AttackPhysic:
                    return config.PhysicAttack;
                case JDict.AbilityType.AttackMagic:
                    return config.magicAttack;
                case JDict.AbilityType.ImmuneCritical:
                    return config.ImmuneCritical;
            }

            return 0;
        }
    }
}
