/*
 * Computes sell prices, ability values and battle scores for units from config tables read through
 * ConfigMgr and from account state in Info. A single shared instance is created on first use of
 * single. A battle score builds up in stages (weighted base stats, skill levels, personal
 * equipment, stars and equipped items) and is rounded up between stages; the list and party
 * overloads sum the per-unit score. The hit-rate helpers turn the relative gap between two scores
 * into a pair of rates chosen from three config thresholds, which are parsed once and cached for
 * later calls. Personal equipment scores split into an attribute part and a skill part, which the
 * total combines.
 */
using UnityEngine;
using System.Collections.Generic;
using JClass;
using FastBuf;
namespace JDictSys
{
	public class DictMgrCommon
	{
		/// <summary>
		/// Created lazily on the first read of single and kept for the rest of the run.
		/// </summary>
		static DictMgrCommon s_dict = null;
        public static DictMgrCommon single
        {
            get
            {
                if (s_dict == null)
                {
                    s_dict = new DictMgrCommon();
                }
                return s_dict;
            }
        }
        public DictMgrCommon()
        {
        	
        }
        /// <summary>
        /// Always returns true and performs no checks.
        /// </summary>
        public bool CheckDataValid()
        {
            return true;
        }

        /// <summary>
        /// 获得所有物品类型 和 道具类型 的 售卖价格
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetSellPrice(EMoneyType type, short id)
        {
            // Each money type reads its own price field; an unknown ID or any unlisted type falls
            // through to 0.
            switch (type)
            {
                case JClass.EMoneyType.eItem:
                    {
                        Item_config sell = ConfigMgr.getInstance().getByEntry<Item_config>(id);
                        if (sell != null)
                        {
                            return sell.SellPrice;
                        }
                        break;
                    }
                case JClass.EMoneyType.eItemPiece:
                    {
                        Item_config sell = ConfigMgr.getInstance().getByEntry<Item_config>(id);
                        if (sell != null)
                        {
                            return sell.PiecePrice;
                        }
                        break;
                    }
                case JClass.EMoneyType.eConsumeItem:
                    {
                        ConsumeItem_config sell = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>((int)id);
                        if (sell != null)
                        {
                            return sell.SellPrice;
                        }
                        break;
                    }
                case JClass.EMoneyType.eUnitPiece:
                    // Unit pieces share one global price that does not depend on id.
                    return (int)ConfigMgrHelper.GetOldStaticConfig("UnitPieceSellPrice");
                default:
                    break;
            }

            return 0;
        }

		/// <summary>
		/// 获得某个单位的属性
		/// buffVal : 效果的总加成
		/// </summary>
		/// <param name="unitInfo"></param>
		/// <param name="type">需要获得属性的类型</param>
        public int GetUnitAbility(JUnitInfo unitInfo, Unit_config dictUnitInfo, JDict.AbilityType type, float[] buffVal = null)
        {
			// 取出所有的基础属性
			float fStatTotal = 0.0f;

            // Treats BaseStatType values as 1 through the member count, so the loop visits each
            // stat index in that range once.
            int unitBaseStatCount = System.Enum.GetValues(typeof(JDict.BaseStatType)).Length;

            for (int nIdx = 1; nIdx <= unitBaseStatCount; ++nIdx )
            {
                // For Attack, only the unit's SpecialStat counts; other abilities take every base
                // stat.
                if (type == JDict.AbilityType.Attack && nIdx != dictUnitInfo.SpecialStat)
                {
                    continue;
                }

				JDict.BaseStatType baseType = (JDict.BaseStatType)nIdx;
                // fStat starts at zero, so a stat contributes only the buff entry mapped from it,
                // scaled by the unit's ratio for that stat and converted by GetStatToAbility. For
                // example, buff 40, ratio 0.25 and factor 2 add 40 × 1.25 × 2 = 100.
                float fStat = 0.0f;
				// 加上效果值
				if ( buffVal != null )
				{
                    fStat += buffVal[((int)JClass.EnumExtensions.ToMagicType(baseType))];
				}
                
				// 加上特性的提升
				fStat *= (1.0f + unitInfo.GetRatio(baseType)); 

                fStatTotal += fStat * JClass.PublicUtil.GetStatToAbility(baseType, type);
			}
			
			// 加上直属属性
			if ( buffVal != null )
			{
                // Buffs aimed directly at an ability sit 50 slots past its enum value, so buffVal
                // must be long enough to hold that index.
                fStatTotal += buffVal[(short)type + 50];
            }
			// The unit's ratio for the ability scales the whole sum, including both the base-stat
			// part and the direct buffs.
			fStatTotal *= 1.0f + unitInfo.GetRatio(type);
			
			if ( type == JDict.AbilityType.MaxHP)
			{
                // Only MaxHP is further scaled, by an HP rate for the level derived from the
                // unit's experience.
                int lv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);

                float unitHPRate = PublicUtil.GetUnitHPRate(dictUnitInfo, lv);

				fStatTotal *= unitHPRate;
			}
			
			// Rounds up, so 100.2 becomes 101.
			return (int)System.Math.Ceiling( (double)fStatTotal );
        }

        public int GetUnitBattleScore(long unitUID)
        {
            // -1 marks an empty slot and scores 0 without a lookup.
            if(unitUID == -1L)
            {
                return 0;
            }

            return GetUnitBattleScore(Info.GetUnitInfo(unitUID, false));
		}

        public int GetUnitBattleScore(List<long> listUnitUID)
        {
            int score = 0;
            foreach (long unitUid in listUnitUID)
            {
                score += GetUnitBattleScore(unitUid);
            }
            return score;
        }

        public int GetUnitBattleScore(short sUnitID)
        {
            // -1 scores 0 without a lookup, as in the UID overload.
            if(sUnitID == -1)
            {
                return 0;
            }

            return GetUnitBattleScore(Info.GetUnitInfoByID(sUnitID)); 
        }

        public int GetUnitBattleScore(List<short> listUnitID)
        {
            int score = 0;
            foreach (short unitID in listUnitID)
            {
                score += GetUnitBattleScore(unitID);
            }
            return score;
        }

        /// <summary>
        /// 获取PVE队伍战力
        /// </summary>
        /// <returns></returns>
        public int GetBatttlePartyScore()
        {
            int power = 0;
            // Units listed in FightTeams but missing from m_dictUnit are skipped rather than
            // counted.
            for (int i = 0; i < Info.jAccountInfo.FightTeams.Count; i++)
            {
                JUnitInfo unitInfo;
                if (Info.jAccountInfo.m_dictUnit.TryGetValue(Info.jAccountInfo.FightTeams[i], out unitInfo))
                {
                    power += GetUnitBattleScore(unitInfo);
                }
            }
            return power;
        }

        public int GetUnitBattleScore(List<JUnitInfo> listUnits)
        {
            int score = 0;
            foreach (JUnitInfo unitInfo in listUnits)
            {
                score += GetUnitBattleScore(unitInfo);
            }
            return score;
        }

        /// <summary>
        /// 获取单位战力  unitInfo 有可能为null
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <returns></returns>
        public int GetUnitBattleScore(JUnitInfo unitInfo)
        {
            if (unitInfo == null)
            {
                return 0;
            }

            //基础战力
            float fStatTotal = 0.0f;
            Unit_config dataUnitCfg = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID);

            int unitBaseStatCount = System.Enum.GetValues(typeof(JDict.BaseStatType)).Length;
            for (int nIdx = 1; nIdx <= unitBaseStatCount; ++nIdx)
            {
                // Each base stat is weighted by the AbilityRatio of the PerEquipGS_config row with
                // the same index.
                PerEquipGS_config config = ConfigMgr.getInstance().getByEntry<PerEquipGS_config>(nIdx);
                fStatTotal += config.AbilityRatio * ConfigMgrHelper.GetUnitBaseStat(unitInfo, (JDict.BaseStatType)nIdx, null, true);
            }
            
            // The total is rounded up after each stage, so fractions never carry across stages.
            fStatTotal = (int)System.Math.Ceiling((double)fStatTotal);
            
            // 技能
            List<int> unitSkillList = ConfigMgrHelper.GetUnitSKill(dataUnitCfg);
            // Only as many skills as the unit's grade allows are scored, so unitSkillList and
            // m_listSkillLv each need at least that many entries.
            int skillCount = ConfigMgrHelper.GetUnitSkillCountByUnitGrade((byte)unitInfo.m_byUnitGrade);
            for (int i = 0; i < skillCount; i++)
            {
                UnitSkill_config skillConfig = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(unitSkillList[i]);

                // Every listed skill type uses 12.5 per level and any other type uses 1; two
                // scored skills of listed types at levels 3 and 2 add (3 + 2) × 12.5 = 62.5.
                float rate = 1;
                switch ((JDict.SkillType)skillConfig.Type)
                {
                    case JDict.SkillType.Active:    
                        rate = 12.5f;
                        break;
                    case JDict.SkillType.Buff:
                        rate = 12.5f;
                        break;
                    case JDict.SkillType.Passive:
                        rate = 12.5f;
                        break;
                    case JDict.SkillType.Tag:
                        rate = 12.5f;
                        break;
                    default:
                        break;
                }

                fStatTotal += unitInfo.m_listSkillLv[i] * rate;
            }

			fStatTotal = (int)System.Math.Ceiling((double)fStatTotal);

            PersonalEquip peInfo = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)unitInfo.m_sUnitID);//获得该英雄或怪物的专属装备
            // Personal equipment is scored at the unit's own control level, and this part can be
            // -1 when the equipment has no config.
            fStatTotal += GetUnitPersonalTotalEquipScore(peInfo, unitInfo.PersonalEquipControlLv);

            fStatTotal += Info.GetStarsScoreByType();

			fStatTotal = (int)System.Math.Ceiling((double)fStatTotal);

			fStatTotal += Info.GetEquipedItemOnUnitScore((short)unitInfo.m_sUnitID);

            return (int)fStatTotal;
        }

		/// <summary>
		/// Cached PvE thresholds: each list's first value is its key, index 1 holds the other
		/// side's rate and index 2 the caller's own rate.
		/// </summary>
		private Dictionary<float, List<float>> comHitRateDic;

		public void GetComHitRate(int selfScore,int score,ref float selfRate,ref float otherRate)
		{
			// Parsed on the first call from the first static_var_config row; if two of the three
			// lists start with the same value, Add throws.
			if(comHitRateDic == null)
			{
				comHitRateDic = new Dictionary<float, List<float>>();
				static_var_config globalCfg = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
				List<float> dic = StrParser.ParseFloatList(globalCfg.PvEPowerCorrect1, 0);
				comHitRateDic.Add(dic [0],dic );
				List<float> dic1 = StrParser.ParseFloatList(globalCfg.PvEPowerCorrect2, 0);
				comHitRateDic.Add(dic1 [0],dic1);
				List<float> dic2 = StrParser.ParseFloatList(globalCfg.PvEPowerCorrect3, 0);
				comHitRateDic.Add(dic2 [0],dic2);
			}

			// Rates are set only when the caller has the lower score; otherwise the ref arguments
			// keep their incoming values.
			if(selfScore < score)
			{
				// The gap is taken relative to the higher score and clamped to 0..1: 800 against
				// 1000 gives 0.2, which picks the first key in enumeration that is not below 0.2;
				// if no key is that high, the rates stay unchanged.
				float factor = (float)(score - selfScore) / (float)score;

				foreach (float key in comHitRateDic.Keys) {

                    factor = Mathf.Clamp(factor, 0, 1f);
                    if (factor <= key) {

						otherRate = comHitRateDic[key][1];
						selfRate = comHitRateDic[key][2];

						break;
					}

				}

			}


		}

		Dictionary<float,List<float>> pvpHitRateDic;
		public void GetPVPHitRate(int selfScore,int score,ref float selfRate,ref float otherRate)
		{
			if(pvpHitRateDic == null)
			{
				pvpHitRateDic = new Dictionary<float , List<float>>();
				static_var_config globalCfg = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                List<float> dic = StrParser.ParseFloatList(globalCfg.PvPPowerCorrect1, 0);
				pvpHitRateDic.Add(dic [0],dic );
				List<float> dic1 = StrParser.ParseFloatList(globalCfg.PvPPowerCorrect2 , 0);
				pvpHitRateDic.Add(dic1 [0],dic1);
				List<float> dic2 = StrParser.ParseFloatList(globalCfg.PvPPowerCorrect3, 0);
				pvpHitRateDic.Add(dic2 [0],dic2);
			}

			// The gap is taken relative to the opponent's score; equal scores give 0 and leave
			// both rates as passed in.
			float factor = (float)System.Math.Abs(score - selfScore) / (float)score;

			if(factor != 0)
			{
                factor = Mathf.Clamp(factor, 0, 1f);
                foreach (float key in pvpHitRateDic.Keys) {

					if(factor <= key)
					{
						// The lower-scoring side's rate comes from index 1 and the higher side's
						// from index 2: with 1200 against 1000 the factor is 0.2, the caller gets
						// index 1 and the opponent index 2.
						otherRate = pvpHitRateDic[key][selfScore < score ? 1 : 2];
						selfRate = pvpHitRateDic[key][selfScore > score ? 1 : 2];
						break;
					}

				}
			}

		}
		
		/// <summary>
		/// 获得单位的个人装备的战力
		/// </summary>
		/// <returns></returns>
		public int GetUnitPersonalTotalEquipScore(PersonalEquip personalEquip,int personalControlLv = 0)
		{
			// Returns 0 for no equipment or an unknown control level, but -1 when the equipment ID
			// has no config.
			if (personalEquip == null) return 0;
			
			int fStatTotal = 0; 
			
			PerEquipEnhance_config peConfig = ConfigMgr.getInstance().getByEntry<PerEquipEnhance_config>((int)personalControlLv);
			
			if(peConfig == null) return (int)fStatTotal;
			
			PerEquip_config peInfo = ConfigMgr.getInstance().getByEntry<PerEquip_config>((int)personalEquip.EquipID);
			
			if(peInfo == null)
			{
                GameDebug.LogError("GetUnitPersonalEquipScore  config is null ");
                return -1;
            }
            else
            {
                 Dictionary<LJAttrTypeEnum, float> attrValues = new Dictionary<LJAttrTypeEnum, float>();
                 foreach (PersonalEquipAttr equipAttr in personalEquip.Attrs)
                 { 
                     // Each attribute is scaled by the control level's EnhanceRatio; two
                     // attributes with the same id make Add throw.
                     attrValues.Add((LJAttrTypeEnum)equipAttr.id, equipAttr.value * peConfig.EnhanceRatio);
                }
                //属性价值
                fStatTotal += (int)System.Math.Ceiling((double)Info.CalAddPower(attrValues));
        
                //技能价值
                foreach (PersonalEquipSikll peSkill in personalEquip.Skills)
                {
         
                    UnitSkill_config cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>((int)peSkill.id);
                    // Skills with no config, or with a level of 0 or less, add nothing; others add
                    // SkillScore plus ScoreAdd for each level above 1, so level 3 with values 100
                    // and 20 adds 140.
                    if (cfg == null || peSkill.value <= 0) continue; 
                    fStatTotal += cfg.SkillScore + (peSkill.value - 1)*cfg.ScoreAdd;
                }
        
                //未解锁技能价值
                static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                int unlocked_score = config.PerEquipScoreBase;
                
                // Each slot still empty up to MaxSkillCount adds PerEquipScoreBase, so two open
                // slots at a base of 50 add 100.
                fStatTotal +=  (personalEquip.MaxSkillCount - personalEquip.Skills.Count) * unlocked_score;
            }
            return fStatTotal;
		}


		/// <summary>
		/// Skill and open-slot part of the total score, with the same 0 and -1 exits; the control
		/// level only has to have a config, because its ratio is not used here.
		/// </summary>
		public int GetUnitPersonalEquipSkillScore(PersonalEquip personalEquip,int personalControlLv = 0)
		{
			if (personalEquip == null) return 0;
			
			int fStatTotal = 0; 
			
			PerEquipEnhance_config peConfig = ConfigMgr.getInstance().getByEntry<PerEquipEnhance_config>((int)personalControlLv);
			
			if(peConfig == null) return (int)fStatTotal;
			
			PerEquip_config peInfo = ConfigMgr.getInstance().getByEntry<PerEquip_config>((int)personalEquip.EquipID);
			
			if(peInfo == null)
			{
				GameDebug.LogError("GetUnitPersonalEquipScore  config is null ");
				return -1;
			}
			else
			{	
				//技能价值
				foreach (PersonalEquipSikll peSkill in personalEquip.Skills)
				{
					
					UnitSkill_config cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>((int)peSkill.id);
					if (cfg == null || peSkill.value <= 0) continue; 
					fStatTotal += cfg.SkillScore + (peSkill.value - 1)*cfg.ScoreAdd;
				}
				
				//未解锁技能价值
				static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
				int unlocked_score = config.PerEquipScoreBase;
				
				fStatTotal +=  (personalEquip.MaxSkillCount - personalEquip.Skills.Count) * unlocked_score;
			}
			return fStatTotal;
		}
		/// <summary>
		/// Attribute part of the total score, using the same exits and the same EnhanceRatio
		/// scaling.
		/// </summary>
		public int GetUnitPersonalEquipAttrsScore(PersonalEquip personalEquip,int personalControlLv = 0)
		{
			if (personalEquip == null) return 0;
			
			int fStatTotal = 0; 
			
			PerEquipEnhance_config peConfig = ConfigMgr.getInstance().getByEntry<PerEquipEnhance_config>((int)personalControlLv);
			
			if(peConfig == null) return (int)fStatTotal;
			
			PerEquip_config peInfo = ConfigMgr.getInstance().getByEntry<PerEquip_config>((int)personalEquip.EquipID);
			
			if(peInfo == null)
			{
				GameDebug.LogError("GetUnitPersonalEquipScore  config is null ");
				return -1;
			}
			else
			{
				Dictionary<LJAttrTypeEnum, float> attrValues = new Dictionary<LJAttrTypeEnum, float>();
				foreach (PersonalEquipAttr equipAttr in personalEquip.Attrs)
				{ 
					attrValues.Add((LJAttrTypeEnum)equipAttr.id, equipAttr.value * peConfig.EnhanceRatio);
				}
				//属性价值
				fStatTotal += (int)System.Math.Ceiling((double)Info.CalAddPower(attrValues));
			}
			return fStatTotal;
		}



		/// <summary>
		/// Scores the equipment at control level 0, so that level's config must exist for a nonzero
		/// result.
		/// </summary>
		public int GetUnitPersonalEquipPower(PersonalEquip pe)
		{
			int score = 0;
			score = GetUnitPersonalTotalEquipScore(pe, 0);
			return score;
		}

		public int GetUnitPersonalEquipGrade(int equipId,int peScore)
		{
			int grade = 0;
			
			PerEquip_config peConfig = ConfigMgr.getInstance().getByEntry<PerEquip_config>((int)equipId);
			if(peScore <= 0 || peConfig == null) return 0;
			List<int> models = StrParser.ParseDecIntListEx(peConfig.Model_Score,-1,'|');

            // Scans the '|'-separated Model_Score thresholds from the last one down, and the first
            // threshold at or below peScore gives the grade index. With 0|100|300 and a score of
            // 250 the grade is 1; a score below every threshold, a score of zero or less, or an
            // unknown equipment gives 0.
            for (int index = models.Count - 1; index >= 0; index--)
            {
                if (peScore >= models[index])
                {
                    grade = index;
                    break;
                }
            }
			
			return grade;
		}
	}
}
