/*
 * Holds game-table data for raids, rest points, skills and several record types. Each table class
 * builds its dictionaries inside a LoadData coroutine: it asks GetDictRowData for the rows of its
 * named tables, copies each row's columns into a record with GetData, keys the record by its ID
 * column and yields a frame whenever YieldTick returns true. The success flag is set only after
 * every row has been stored. After loading, the lookup methods read those dictionaries and report
 * absent IDs as null, false or -1 instead of throwing. The record classes near the end carry
 * default values and hold no logic.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using JDictSys;


namespace JDict {
    /// <summary>
    /// One row of the raid table, filled field by field in DictRaid.LoadData; the min and max raid
    /// IDs and the max raid type are copied straight from their columns and are not checked against
    /// each other here.
    /// </summary>
    public class JDictRaidInfo
    {
        public short m_sRaidID;
        public byte m_byRaidType;
        public byte m_byMaxRaidType;
        public byte m_byRaidLv;
        public short m_sMinRaidID;
        public short m_sMaxRaidID;
        public float m_fAtkRatio;
        public float m_fMaxHPRatio;
        public float m_fCooltimeRatio;
        public float m_fabStateRatio;
        public short m_sDunID;
        public short m_sBossID;

        public string m_strBossType;
        public string m_strBossHint;
        public string m_strBossImage;

        public short m_sRewardRandomBoxID;
        public int m_nRewardGold;
        public string m_strGradeName;

        /// <summary>
        /// Casts the raw RaidType byte to ERaidType; a byte with no named member still casts and
        /// gives an unnamed enum value.
        /// </summary>
        public ERaidType m_eRaidType { get { return (ERaidType)m_byRaidType; } }
        
    }
    public class DictRaid : Dict
    {
        #region Public Method
        /// <summary>
        /// Raid records keyed by RaidID, filled only by LoadData, so the map is empty until that
        /// coroutine has run.
        /// </summary>
        public Dictionary<short, JDictRaidInfo> m_dictRaidList = new Dictionary<short, JDictRaidInfo>();
        public DictRaid()
        {
            m_listTextFileName.Add("Text_Raid_loc_Kor");
        }
        /// <summary>
        /// Returns null for an unknown ID, because TryGetValue leaves info at its default.
        /// </summary>
        public JDictRaidInfo GetRaidInfo(short sRaidID)
        {
            JDictRaidInfo info;
            m_dictRaidList.TryGetValue(sRaidID, out info);
            return info;
        }

        /// <summary>
        /// Copies a raid's reward box ID and gold into the ref arguments and returns true; for an
        /// unknown raid it returns false and leaves both arguments as the caller set them.
        /// </summary>
        public bool GetRaidReward(short sRaidID, ref short sRandomBoxID, ref int nGetGold)
        {
            JDictRaidInfo getInfo = GetRaidInfo(sRaidID);
            if (getInfo == null)
            {
                return false;
            }

            sRandomBoxID = getInfo.m_sRewardRandomBoxID;
            nGetGold = getInfo.m_nRewardGold;
            return true;
        }

        /// <summary>
        /// Same lookup as GetRaidReward but returns only the box ID, using -1 for an unknown raid;
        /// a row whose box column holds -1 looks the same to the caller.
        /// </summary>
        public short GetRaidRewardID(short sRaidID)
        {
            JDictRaidInfo getInfo = GetRaidInfo(sRaidID);
            if (getInfo == null)
            {
                return -1;
            }
            return getInfo.m_sRewardRandomBoxID;
        }
        #endregion


        #region Base
        /// <summary>
        /// Count of loaded raid records, which stays zero until LoadData stores rows.
        /// </summary>
        protected override  int GetNumElement()
        {
            return m_dictRaidList.Count;
        }
        protected override IEnumerator LoadData()
        {
            // GetDictRowData fills one row list per name in listFileName, in the same order, so
            // index 0 below is the raid table.
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();
            List<string> listFileName = new List<string>();
            listFileName.Add("xls.Raid");
            // If the rows cannot be read, the coroutine ends at once and success stays unset.
            if (!GetDictRowData(listFileName, ref dicRowData)) { yield break; }

            int nIdx = 1;
            foreach (Dictionary<string, string> row in dicRowData[0])
            {
                JDictRaidInfo info = new JDictRaidInfo();
                GetData(row, "RaidID", ref info.m_sRaidID);
                GetData(row, "RaidType", ref info.m_byRaidType);
                GetData(row, "RaidLv", ref info.m_byRaidLv);
                GetData(row, "AttackRatio", ref info.m_fAtkRatio);
                GetData(row, "HPRatio", ref info.m_fMaxHPRatio);
                GetData(row, "CooltimeRatio", ref info.m_fCooltimeRatio);
                GetData(row, "abStateRatio", ref info.m_fabStateRatio);
                GetData(row, "RaidDunID", ref info.m_sDunID);
                GetData(row, "RaidBossID", ref info.m_sBossID);
                GetData(row, "RewardRandomBoxID", ref info.m_sRewardRandomBoxID);
                GetData(row, "RewardGold", ref info.m_nRewardGold);

                GetData(row, "BossType", ref info.m_strBossType, true);
                GetData(row, "BossHint", ref info.m_strBossHint, true);
                GetData(row, "BossFullImage", ref info.m_strBossImage, false);

                GetData(row, "MaxRaidType", ref info.m_byMaxRaidType);
                GetData(row, "MinRaidID", ref info.m_sMinRaidID);
                GetData(row, "MaxRaidID", ref info.m_sMaxRaidID);

                GetData(row, "GradeName", ref info.m_strGradeName, true);
                
                // Dictionary.Add throws on a repeated RaidID, which aborts the coroutine before
                // success is set, so IDs in the table must be unique.
                m_dictRaidList.Add(info.m_sRaidID, info);
                nIdx++;
                // Yielding null lets Unity resume this coroutine on a later frame, which spreads a
                // large table over several frames.
                if (YieldTick())
                {
                    yield return null;
                }
            }
            // Reached only when every row was stored without an exception.
            success = true;
        }
        #endregion
    }

    /// <summary>
    /// One weighted reward entry of a random box; the constructor marks it empty with type eNone,
    /// ID -1, zero probability and a zero count range.
    /// </summary>
    public class JDictRandomBoxRewardInfo
    {
        public JDictRandomBoxRewardInfo()
        {
            m_byRewardType = Convert.ToByte(ERandomBoxRewardType.eNone);
            m_sRewardID = -1;
            m_fProb = 0;
            m_nMinCnt = 0;
            m_nMaxCnt = 0;
        }
        public byte m_byRewardType;
        public short m_sRewardID;
        public float m_fProb;
        public int m_nMinCnt;
        public int m_nMaxCnt;
    }

    public class DictRest : Dict
    {
        #region Public Method
        /// <summary>
        /// Maps an hour threshold to the rest point earned once that many hours have passed;
        /// LoadData fills it in table row order.
        /// </summary>
        public Dictionary<int, int> m_dictRestPoint = new Dictionary<int, int>();
        public DictRest()
        {
        }

        /// <summary>
        /// 접속한지 지난 시간만큼의 휴게포인트를 돌려준다.
        /// </summary>
        /// <param name="nHour"></param>
        /// <returns></returns>
        public int GetRestPoint(int nHour)
        {
            // Walks the entries in enumeration order and keeps the point of each entry whose hour
            // is not above nHour, stopping at the first larger key, so thresholds must be added in
            // ascending order. With entries 0→10, 3→20 and 6→30, nHour 4 gives 20; an nHour below
            // every threshold leaves the result at 0.
            int nPoint = 0;

            foreach (KeyValuePair<int, int> pair in m_dictRestPoint)
            {
                if (nHour < pair.Key)
                {
                    break;
                }

                nPoint = pair.Value;
            }

            return nPoint;
        }
        #endregion

        #region Base
        protected override int GetNumElement()
        {
            return m_dictRestPoint.Count;
        }
        protected override IEnumerator LoadData()
        {
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();
            List<string> listFileName = new List<string>();
            listFileName.Add("xls.rest");
            if (!GetDictRowData(listFileName, ref dicRowData)) { yield break; }

            foreach (Dictionary<string, string> row in dicRowData[0])
            {
                int nHour = 0;
                int nPoint = 0;
                GetData(row, "Hour", ref nHour);
                GetData(row, "Point", ref nPoint);

                // A repeated Hour value makes Add throw and stops loading before success is set.
                m_dictRestPoint.Add(nHour, nPoint);
                if (YieldTick())
                {
                    yield return null;
                }
            }
            success = true;
        }
        #endregion
    }



    public class JDictDimensionInfo
    {
		/// <summary>
		/// Only eNone has an explicit value, so the members after it number consecutively from 1.
		/// </summary>
		public enum Type {
			eNone = 0,
			eGoldOne,
			eGoldTen,
			eCashOne,
			eCashTen,
			eCashTenFirst,
			eCashPremiumOne,
			eCashPremiumTen,
			eCashPremiumTenFirst,
			eCashOneFirst,
			eMax,
		};
		
        /// <summary>
        /// A price of -1 and box IDs of -1 mark an unset record; the box counts start at zero.
        /// </summary>
        public JDictDimensionInfo()
        {
            m_byIdx = 0;
            m_byMoneyType = 0;
            m_nPrice = -1;
            m_sBoxID1 = -1;
            m_byBoxCount1 = 0;
            m_sBoxID2 = -1;
            m_byBoxCount2 = 0;
        }
        public byte m_byIdx;
        public byte m_byMoneyType;
        public int m_nPrice;
        public short m_sBoxID1;
        public byte m_byBoxCount1;
        public short m_sBoxID2;
        public byte m_byBoxCount2;
    };

    public class JDictShopInfo
    {
        public JDictShopInfo()
        {
            m_byShopType = 0;
            m_byProductType = 0;
            m_sProductID = 0;
            m_nProductCount = 0;

            m_byReqValueType = 0;
            m_nReqValue = 0;

            m_bFix = false;
        }
        public byte m_byShopType;
        public byte m_byProductType;
        public Int16 m_sProductID;
        public int m_nProductCount;

        public byte m_byReqValueType;
        public int m_nReqValue;

        public bool m_bFix;
    };


    // -----------------------------------------------------
    // Skill
    // -----------------------------------------------------
	public class DictSkillInfo
	{
		public UtilSys.JShort	m_sID;
		public bool				isHeroSkill;
		public string			m_strName;
		public string			m_strDesc;		
		public string			m_strRes_Ani;
		public string			m_strRes_Evt;
		public List<UtilSys.JShort>		m_listMagicEffect = new List<UtilSys.JShort>();
		public UtilSys.JFloat			m_fAddDamage;
		public UtilSys.JFloat			m_fAddDamageGrowth;
		public UtilSys.JFloat			m_fCooltime;
		/// <summary>
		/// Initialized to 1 at construction, before LoadData reads the DamageRate column;
		/// m_sMissileCount likewise starts at -1.
		/// </summary>
		public UtilSys.JFloat			m_fDamageRate = 1f;
		public string			m_strIcon;
		public UtilSys.JByte			m_byTuff;
		public UtilSys.JByte			m_byGod;
		public bool				m_bConcentrate;
		public short 				m_sMissileCount = -1;
		public SkillType		m_eType;
		public SkillAttrType 	m_eAttrType;
		public SkillRangeType 	m_eRangeType;
		public bool 			m_bNearestAttack; // 가장 가까운 대상에게 어택을 하는지, 오브적으로 할것인지 여부

		/// <summary>
		/// Table flags are stored as bytes, and any nonzero value counts as set.
		/// </summary>
		public bool	m_bGod		{ get { return m_byGod != 0; } }
		public bool	m_bTuff		{ get { return m_byTuff != 0; } }
		
		public DictSkillInfo()
		{
			m_sID = (UtilSys.JShort)0;
			m_strName = string.Empty;
			m_strDesc = string.Empty;
			m_strRes_Ani = string.Empty;
			m_strRes_Evt = string.Empty;
			m_fAddDamage = (UtilSys.JFloat)0.0f;
			m_fAddDamageGrowth = (UtilSys.JFloat)0.0f;
			// The cooldown starts at 1 rather than 0 before the Cooltime column is read.
			m_fCooltime = (UtilSys.JFloat)1f;
			m_strIcon = string.Empty;
		}
	}

	public class DictUnitSkillLevelUp
	{
		public int m_nLevel;
		/// <summary>
		/// Gold cost per skill slot at this level, parsed from one '|'-separated column; LoadData
		/// keeps a row only when it holds exactly five entries.
		/// </summary>
		public List<int> m_listDemandGold;

		public DictUnitSkillLevelUp()
		{
			m_nLevel = -1;
			m_listDemandGold = new List<int>();
		}

	}

    /// <summary>
    /// 계정 스킬 정보
    /// </summary>
    public class DictAccountSkillInfo
    {
        public UtilSys.JShort m_sSkillID;
        public string m_strName;
        public UtilSys.JByte m_byType; // 1.Gold가속 2.Tap가속 3.Only하나!
        public UtilSys.JShort m_sEffectID;
        public byte m_byOpenLevel;
        public string m_strIcon;
        public string m_strDesc;

        public DictAccountSkillInfo()
        {
            m_sSkillID = (UtilSys.JShort)(-1); ;
            m_strName = string.Empty;
            m_byType = (UtilSys.JByte)0;
            m_sEffectID = (UtilSys.JShort)(-1); ;
            m_byOpenLevel = 0;
            m_strIcon = string.Empty;
            m_strDesc = string.Empty;
        }
    }

    public class DictSkill : Dict
    {
        #region Public Method
        /// <summary>
        /// Unit and monster skills keyed by SkillID, filled from the first table only.
        /// </summary>
        private Dictionary<UtilSys.JShort, DictSkillInfo> dicSkill = new Dictionary<UtilSys.JShort, DictSkillInfo>();

        /// <summary>
        /// Skill level-up costs keyed by level.
        /// </summary>
        private Dictionary<int, DictUnitSkillLevelUp> dicSkillLevelUp = new Dictionary<int, DictUnitSkillLevelUp>();

        public DictSkill()
        {
            m_listTextFileName.Add("Text_UnitSkill_loc_Kor");
            m_listTextFileName.Add("Text_MonSkill_loc_Kor");
            m_listTextFileName.Add("Text_AccountSkill_loc_Kor");
        }

        public DictSkillInfo Get(short skillID)
        {
            DictSkillInfo info;
            dicSkill.TryGetValue(skillID, out info);
            return info;
        }

        /// <summary>
        /// Account skills keyed by ID; unlike the other two maps, this one is public.
        /// </summary>
        public Dictionary<UtilSys.JShort, DictAccountSkillInfo> dicAccSkill = new Dictionary<UtilSys.JShort, DictAccountSkillInfo>();

        /// <summary>
        /// 계정스킬 가져오기
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DictAccountSkillInfo GetAccountSkill(short id)
        {
            DictAccountSkillInfo info;
            dicAccSkill.TryGetValue(id, out info);
            return info;
        }

        /// <summary>
        /// 계정스킬의 오픈레벨정보 가져오기
        /// </summary>
        /// <param name="nSkillId"></param>
        /// <returns></returns>
        public bool GetAccountSkillOpenLv(short nSkillId, ref byte byOpenLevel)
        {
            // Returns false for an unknown skill and leaves byOpenLevel untouched.
            DictAccountSkillInfo getDic = new DictAccountSkillInfo();
            if (!dicAccSkill.TryGetValue(nSkillId, out getDic))
            {
                return false;
            }

            byOpenLevel = getDic.m_byOpenLevel;
            return true;
        }

        /// <summary>
        /// Looks up the level row first, then the slot index within it, and returns false when
        /// either is missing, leaving nDemandGold unchanged. For a level with costs
        /// 100|200|300|400|500, slot 2 gives 300.
        /// </summary>
        public bool GetSkillLevelUpInfo(int nLevel, int nSkillIdx, ref int nDemandGold)
        {
            DictUnitSkillLevelUp getSkillLevelUp = new DictUnitSkillLevelUp();
            if (!dicSkillLevelUp.TryGetValue(nLevel, out getSkillLevelUp))
            {
                return false;
            }
            if (getSkillLevelUp.m_listDemandGold.Count <= nSkillIdx)
            {
                return false;
            }

            nDemandGold = getSkillLevelUp.m_listDemandGold[nSkillIdx];
            return true;
        }
        #endregion

        #region Base
        protected override int GetNumElement()
        {
            // Sums all three maps, so skills, level rows and account skills count together.
            return dicSkill.Count + dicSkillLevelUp.Count + dicAccSkill.Count;
        }

        protected override IEnumerator LoadData()
        {
            // Rows arrive in file order: index 0 holds unit skills, index 1 level costs and index
            // 2 account skills.
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();
            List<string> listFileName = new List<string>();
            listFileName.Add("xls.UnitSkill");
            listFileName.Add("xls.UnitSkillLevel");
            listFileName.Add("xls.AccountSkill");
            if (!GetDictRowData(listFileName, ref dicRowData)) { yield break; }

            // The loop bound covers only index 0, the skill table; the other two tables have their
            // own loops below.
            for (int nFile = 0; nFile < 1; nFile++)
            {
                foreach (Dictionary<string, string> row in dicRowData[nFile])
                {
                    DictSkillInfo info = new DictSkillInfo();
                    GetData(row, "SkillID", ref info.m_sID);
					// IDs below 10000 are marked as hero skills and all others are not.
					info.isHeroSkill= info.m_sID < 10000;
					
					GetData(row, "Name", ref info.m_strName, true);
					GetData(row, "Desc", ref info.m_strDesc, true);
					// Turns each pair of consecutive quote characters in the description into a
					// single quote character.
					info.m_strDesc = info.m_strDesc.Replace("\"\"", "\"");
					
					GetData(row, "Res_Ani", ref info.m_strRes_Ani, false);
					GetData(row, "Res_Evt", ref info.m_strRes_Evt, false);
					GetData(row, "AddDamage", ref info.m_fAddDamage);
					GetData(row, "AddDamageGrowth", ref info.m_fAddDamageGrowth);
					GetData(row, "Cooltime", ref info.m_fCooltime);
					GetData(row, "Tuff", ref info.m_byTuff);
					GetData(row, "God", ref info.m_byGod);
					GetData(row, "Icon", ref info.m_strIcon, false);
					GetData(row, "Concentrate", ref info.m_bConcentrate);
					GetData(row, "MagicEffect", ref info.m_listMagicEffect, 1);
					GetData(row, "MissileCount", ref info.m_sMissileCount);
					GetData(row, "DamageRate", ref info.m_fDamageRate);

					// One byte is reused for the three enum columns; each read is cast straight
					// away, before the next read overwrites it.
					byte type = 0;
					GetData(row, "Type", ref type);
					info.m_eType = (SkillType)type;
					GetData(row, "AttrType", ref type);
					info.m_eAttrType = (SkillAttrType)type;
					GetData(row, "RangeType", ref type);
					info.m_eRangeType = (SkillRangeType)type;
                    GetData(row, "NearestAttack", ref info.m_bNearestAttack);
					
					dicSkill.Add(info.m_sID, info);
					
					if (YieldTick())
					{
						yield return null;
					}
					
                }
            }

            foreach (Dictionary<string, string> row in dicRowData[1])
            {
                DictUnitSkillLevelUp skillLevelUp = new DictUnitSkillLevelUp();
                GetData(row, "Level", ref skillLevelUp.m_nLevel);
                string demandGoldStr = string.Empty;
                GetData(row, "GoldDemand", ref demandGoldStr, false);

                // Splits on '|', and int.Parse throws on any empty or non-numeric piece, so an
                // empty column aborts loading with an exception.
                string[] goldDemands = demandGoldStr.Split('|');

                for (int nSkillIdx = 0; nSkillIdx < goldDemands.Length; nSkillIdx++)
                {
                    skillLevelUp.m_listDemandGold.Add(int.Parse(goldDemands[nSkillIdx]));
                }

                // A row with any count other than five ends the coroutine, leaving this row and
                // later rows unloaded, the account skill table unread and success unset.
                if (skillLevelUp.m_listDemandGold.Count != 5)
                {
                    yield break;
                }

                // A repeated Level makes Add throw and stops loading.
                dicSkillLevelUp.Add(skillLevelUp.m_nLevel, skillLevelUp);
				
				if (YieldTick())
				{
					yield return null;
				}
            }

            foreach (Dictionary<string, string> row in dicRowData[2])
            {
                DictAccountSkillInfo info = new DictAccountSkillInfo();
                GetData(row, "ID", ref info.m_sSkillID);
                GetData(row, "Name", ref info.m_strName, true);
                GetData(row, "Type", ref info.m_byType);
                GetData(row, "EffectID", ref info.m_sEffectID);
                GetData(row, "OpenLevel", ref info.m_byOpenLevel);
                GetData(row, "Icon", ref info.m_strIcon, false);
                GetData(row, "Desc", ref info.m_strDesc, true);

                // A repeated account skill ID makes Add throw before success is set.
                dicAccSkill.Add(info.m_sSkillID, info);
				
				if (YieldTick())
				{
					yield return null;
				}
            }

            // Reached only after all three tables have loaded in full.
            success = true;
        }
        #endregion
    }

    //-------------------------------------------------------
    //-- 수련소
    //-------------------------------------------------------
    public class JDictTrainingInfo
    {
        /// <summary>
        /// Training step record; the monster ID starts at -1 and every other field starts at zero.
        /// </summary>
        public JDictTrainingInfo()
        {
            m_byStep = 0;
            m_byReqUnitLv = 0;
            m_sMaxStatVal = 0;
            m_sReqItemCnt = 0;
            m_MaxType = 0;
            m_sMonID = -1;
            m_fPriceRate = 0.0f;
        }
        public byte m_byStep;
        public byte m_byReqUnitLv;
        public Int16 m_sMaxStatVal;
        public Int16 m_sReqItemCnt;
        public byte m_MaxType;
        public Int16 m_sMonID;
        public float m_fPriceRate;
    };

    /// <summary>
    /// Per-type training costs and random roll limits, all zero until they are set.
    /// </summary>
    public class JDictTrainingTypeInfo
    {
        public JDictTrainingTypeInfo()
        {
            m_byType = 0;
            m_nReqGold = 0;
            m_nReqCash = 0;
            m_byReqItemCnt = 0;
            m_byRandMaxAdd = 0;
            m_fRandMinRate = 0;
        }
        public byte m_byType;
        public int m_nReqGold;
        public int m_nReqCash;
        public byte m_byReqItemCnt;
        public byte m_byRandMaxAdd;
        public float m_fRandMinRate;
    };

    /// <summary>
    /// One achievement effect entry: a base stat, a goal value, and an effect index with its value,
    /// all starting at zero.
    /// </summary>
    public class JDictTrainingAchEffElt
    {		
		public JDictTrainingAchEffElt()
		{
			m_byBaseStat = 0;
			m_sGoalVal = 0;
			m_sEffectIdx = 0;
			m_fEffectValue = 0.0f;
		}

        public byte m_byBaseStat;
        public Int16 m_sGoalVal;
        public Int16 m_sEffectIdx;
        public float m_fEffectValue;
    };
	
}
