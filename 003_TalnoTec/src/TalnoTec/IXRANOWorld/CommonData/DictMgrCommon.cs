/*
 * Computes unit ability values, battle scores and hit-rate corrections from configuration tables
 * through one lazily created shared instance. GetUnitAbility adds per-stat contributions from an
 * optional buff array, scaled by the unit's ratios and stat-to-ability factors. It then applies
 * the ability's own buff slot, its ratio and, for MaxHP, a level-based rate. GetUnitBattleScore
 * weights base stats by per-stat config ratios and adds grade-limited skill levels weighted by
 * skill type; the list overload sums it over units. The two hit-rate methods each parse three
 * config strings once into a dictionary keyed by each list's first value, then pick rates from the
 * score gap.
 */
using System.Collections.Generic;
using System;
using EngineCore;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class DictMgrCommon {

        /// <summary>
        /// Created on first access and reused afterwards, so the getter never returns null.
        /// </summary>
        public static DictMgrCommon single {
            get { if (s_dict == null) s_dict = new DictMgrCommon (); return s_dict; }
        }
        private static DictMgrCommon s_dict = null;

        /// <summary>
        /// Performs no checks and always reports the data as valid.
        /// </summary>
        public bool CheckDataValid ()
        {
            return true;
        }

        /// <summary>
        /// 获取英雄属性值
        /// </summary>
        /// <returns>The unit ability.</returns>
        /// <param name="unitInfo">Unit identifier.</param>
        /// <param name="type">Type.</param>
        /// <param name="buffVal">Buff value.</param>
        public int GetUnitAbility (JUnitInfo unitInfo, Unit_config dictUnitInfo, AbilityType type, float[] buffVal = null) {
            float val = 0;

            // Stat types are treated as numbered 1 through the enum's member count, so the loop
            // depends on that numbering.
            int count = Enum.GetValues (typeof(BaseStatType)).Length;
            for (int i = 1; i <= count; ++i) {
                // For Attack only the unit's special stat contributes; if SpecialStat is 2, only i
                // = 2 is summed and every other stat is skipped.
                if (type == AbilityType.Attack) {
                    if (i != (int)dictUnitInfo.SpecialStat) {
                        continue;
                    }
                }

                BaseStatType statType = (BaseStatType)i;

                //计算属性值
                float statF = 0f;
                // With a null buffVal every stat term stays 0 and the final scaling keeps 0, so
                // the method returns 0.
                if (buffVal != null) {
                    statF += buffVal[(int)statType.ToMagicType()];
                }

                // Ratios are fractional bonuses: a ratio of 0.2 turns a buffed stat of 10 into 12.
                statF *= (1 + unitInfo.GetRatio (statType));

                val += statF * PublicUtil.GetStatToAbility ((BaseStatType)i, type);
            }

            if (buffVal != null) {
                // Ability-specific buff entries sit 50 slots past the ability's enum value, so the
                // array must reach that far.
                val += buffVal[(int)type + 50];
            }

            val *= (1 + unitInfo.GetRatio (type));

            if (type == AbilityType.MaxHP) {
                // The HP rate depends on the unit config and on the level derived from the unit's
                // experience.
                val *= PublicUtil.GetUnitHPRate (dictUnitInfo, ConfigMgrHelper.GetUnitLv ((int)unitInfo.m_nUnitExp));
            }

            // Rounded up, so 10.2 becomes 11.
            return (int)Math.Ceiling (val);
        }

        /// <summary>
        /// 根据英雄（或怪物）数据获得战斗力
        /// </summary>
        /// <returns>The unit battle score.</returns>
        /// <param name="listUnits">Units.</param>
        public int GetUnitBattleScore (List<JUnitInfo> listUnits) {
            int score = 0;
            // Null entries add nothing because the single-unit overload returns 0 for null.
            foreach (JUnitInfo unit in listUnits) {
                score += GetUnitBattleScore (unit);
            }
            return score;
        }
        public int GetUnitBattleScore (JUnitInfo unitInfo) {
            if (unitInfo == null)
                return 0;

            float score = 0;
            Unit_config dict = ConfigMgrHelper.GetUnitOrMonsterInfo ((short)unitInfo.m_sUnitID);

            int count = Enum.GetValues (typeof(BaseStatType)).Length;




            for (int i = 1; i <= count; ++i) {
                // Config entry i supplies the weight for stat i, so entries 1 through the stat
                // count must exist.
                score += ConfigMgr.getInstance ().getByEntry<PerEquipGS_config> (i).AbilityRatio * ConfigMgrHelper.GetUnitBaseStat (unitInfo, (BaseStatType)i);
            }

            // Stat part is rounded up on its own before skill points are added.
            score = (int)Math.Ceiling(score);

            List<int> skillList = ConfigMgrHelper.GetUnitSKill (dict);

            // Only the first skillCount skills count, so both the unit's skill list and
            // m_listSkillLv need at least that many entries.
            int skillCount = ConfigMgrHelper.GetUnitSkillCountByUnitGrade ((byte)unitInfo.m_byUnitGrade);

            for (int i = 0; i < skillCount; ++i) {
                UnitSkill_config skillInfo = ConfigMgr.getInstance ().getByEntry<UnitSkill_config> (skillList [i]);

                float weight = 1f;
                // All four listed types weigh 12.5 and any other type keeps 1; a level 4 Active
                // skill adds 50.
                switch ((SkillType)skillInfo.Type) {
                    case SkillType.Active:
                        weight = 12.5f;
                        break;
                    case SkillType.Buff:
                        weight = 12.5f;
                        break;
                    case SkillType.Passive:
                        weight = 12.5f;
                        break;
                    case SkillType.Tag:
                        weight = 12.5f;
                        break;
                }

                score += unitInfo.m_listSkillLv [i] * weight;
            }

            score = (int)Math.Ceiling (score);
         
            return (int)score;
        }

        private Dictionary<float, List<float>> comHitRateDic;
        /// <summary>
        /// 获取pve的命中率，防止高战力的一方一直无法击打
        /// </summary>
        /// <param name="selfScore">Self score.</param>
        /// <param name="score">Score.</param>
        /// <param name="selfRate">Self rate.</param>
        /// <param name="otherRate">Other rate.</param>
        public void GetComHitRate (int selfScore, int score, ref float selfRate, ref float otherRate) {

            // Built once per instance on first use; in each parsed list, element 0 is the gap
            // threshold, element 1 the stronger side's rate and element 2 the weaker side's rate.
            if (comHitRateDic == null) {
                comHitRateDic = new Dictionary<float, List<float>> ();
                static_var_config cfg = ConfigMgr.getInstance ().getList<static_var_config> () [0] as static_var_config;
                List<float> parma3 = StrParser.ParseFloatList (cfg.PvEPowerCorrect1);
                comHitRateDic.Add (parma3 [0], parma3);
                List<float> parma2 = StrParser.ParseFloatList (cfg.PvEPowerCorrect2);
                comHitRateDic.Add (parma2 [0], parma2);
                List<float> parma1 = StrParser.ParseFloatList (cfg.PvEPowerCorrect3);
                comHitRateDic.Add (parma1 [0], parma1);
            }

            // Only applies when self is weaker; otherwise both rates are left as passed in. Self
            // 800 versus 1000 gives a gap of 0.2, and the first key met that is at least 0.2
            // supplies the rates.
            if (selfScore < score) {
                float def = (float)(score - selfScore) / (float)score;
                foreach (float f in comHitRateDic.Keys) {
                    def = Mathf.Clamp (def, 0, 1);
                    // If no key reaches the gap, the rates stay unchanged.
                    if (def <= f) {
                        otherRate = comHitRateDic [f] [1];
                        selfRate = comHitRateDic [f] [2];
                        break;
                    }
                }
            }
        }

        private Dictionary<float, List<float>> pvpHitRateDic;
        /// <summary>
        /// 设置pvp中的的命中率，防止低战力的一方一直无法击打
        /// </summary>
        /// <param name="selfScore">Self score.</param>
        /// <param name="score">Score.</param>
        /// <param name="selfRate">Self rate.</param>
        /// <param name="otherRate">Other rate.</param>
        public void GetPVPHitRate (int selfScore, int score, ref float selfRate, ref float otherRate) {
            if (pvpHitRateDic == null) {
                pvpHitRateDic = new Dictionary<float, List<float>> ();
                static_var_config cfg = ConfigMgr.getInstance ().getList<static_var_config> () [0] as static_var_config;
          
                List<float> parma3 = StrParser.ParseFloatList (cfg.PvPPowerCorrect1);
                pvpHitRateDic.Add (parma3 [0], parma3);
              
                List<float> parma2 = StrParser.ParseFloatList (cfg.PvPPowerCorrect2);
                pvpHitRateDic.Add (parma2 [0], parma2);
       
                List<float> parma1 = StrParser.ParseFloatList (cfg.PvPPowerCorrect3);
                pvpHitRateDic.Add (parma1 [0], parma1);
            }
            // The gap is measured against the other side's score in either direction: 1200 versus
            // 1000 gives 0.2.
            float def = (float)Math.Abs (score - selfScore) / (float)score;

            // Equal scores leave both rates as passed in.
            if (def == 0)
                return;

            def = Mathf.Clamp (def, 0, 1);
            foreach (float f in pvpHitRateDic.Keys) {
                if (def <= f) {
                    // The stronger side always takes column 1 and the weaker column 2, as in the
                    // PvE method.
                    otherRate = pvpHitRateDic [f] [selfScore < score ? 1 : 2];
                    selfRate = pvpHitRateDic [f] [selfScore > score ? 1 : 2];
                    break;
                }
            }
        }
    }
}
