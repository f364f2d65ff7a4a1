/*
 * Holds per-unit data for equipment, a minimal unit record, and a full unit that adds skill
 * levels, extra skills, costumes and an integer-keyed attribute table. GetRatio reads that table
 * at fixed key offsets. Clone copies the collections it handles into new instances.
 */
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class JEquipmentInfo
    {
        public JByte m_byIdx;
        public JByte m_byLv;
        public JByte m_byUpgStep;

        public JEquipmentInfo()
        {
            m_byIdx = 0;
            m_byLv = 0;
            m_byUpgStep = 0;
        }
    }

    public class JUnitMinInfo
    {
        public JByte m_byUnitGrade;
        public JByte m_byUpgStep;
        public JInt m_nUnitExp;
        public Int64 m_nUnitUID;
        public JShort m_sUnitID;

        public JUnitMinInfo()
        {
            // -1 in the UID and the unit ID marks an unset unit, and the upgrade step starts at 1.
            m_nUnitUID = -1;
            m_sUnitID = -1;
            m_nUnitExp = 0;
            m_byUnitGrade = 0;
            m_byUpgStep = 1;
        }
    }

    public class JUnitInfo : JUnitMinInfo
    {
        public JUnitInfo()
        {
            m_listSkillLv = new List<byte>();
            m_dictAdditionalSkill = new Dictionary<short, byte>();
            Attrs = new Dictionary<int, long>();
            m_sCostumeID = -1;
            m_listCostumeID = new List<short>();
            PersonalEquipId = -1;
            PersonalEquipScore = -1;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so the lists, the dictionaries
        /// and Attrs stay null, and PersonalEquipId stays 0.
        /// </summary>
        public JUnitInfo(JUnitMinInfo _right)
        {
            m_nUnitUID = _right.m_nUnitUID;
            m_sUnitID = _right.m_sUnitID;
            m_nUnitExp = _right.m_nUnitExp;
            m_byUnitGrade = _right.m_byUnitGrade;
            m_byUpgStep = _right.m_byUpgStep;
        }

        public string GetNetCharUID(Int64 nAccountUID)
        {
            // Account 12 and unit 34 give "12|34".
            return string.Format("{0}|{1}", nAccountUID, m_nUnitUID);
        }

        public float GetRatio(BaseStatType type)
        {
            // Ratio entries sit at the stat value + 1000, so stat 2 reads key 1002. The ability
            // overload below uses + 1050. A missing key returns 0 without calling RealAttrVal.
            return Attrs.ContainsKey((int)type + 1000) ? BattleBuffUtil.RealAttrVal(Attrs[(int)type + 1000]) : 0;
        }

        public float GetRatio(AbilityType type)
        {
            return Attrs.ContainsKey((int)type + 1050) ? BattleBuffUtil.RealAttrVal(Attrs[(int)type + 1050]) : 0;
        }

        #region 额外技能

        public byte AdditionalSkillLevel(int skillID)
        {
            // Units built from a JUnitMinInfo have no dictionary, and this check lets them report
            // level 0.
            if (m_dictAdditionalSkill == null)
                return 0;

            if (m_dictAdditionalSkill.ContainsKey((short)skillID))
                return m_dictAdditionalSkill[(short)skillID];
            return 0;
        }

        #endregion 额外技能

        public JUnitInfo Clone()
        {
            // The copy starts from the parameterless constructor. Fields not copied here keep
            // their defaults: m_sCostumeID -1, an empty m_listCostumeID, and FightValue and
            // PersonalEquipControlLv 0. The three copied collections are new instances, so edits
            // to the clone leave the source untouched.
            var clone = new JUnitInfo();
            clone.Attrs = new Dictionary<int, long>(Attrs);
            clone.m_listSkillLv.AddRange(m_listSkillLv);
            clone.m_dictAdditionalSkill = new Dictionary<Int16, Byte>(m_dictAdditionalSkill);
            clone.CurHp = CurHp;
            clone.m_byUnitGrade = m_byUnitGrade;
            clone.m_byUpgStep = m_byUpgStep;
            clone.m_nUnitExp = m_nUnitExp;
            clone.m_nUnitUID = m_nUnitUID;
            clone.m_sUnitID = m_sUnitID;
            clone.PersonalEquipId = PersonalEquipId;
            clone.PersonalEquipScore = PersonalEquipScore;
            return clone;
        }

        #region 英雄

        public JShort m_sCostumeID; // 使用中时装UID
        public List<Byte> m_listSkillLv; // 各等级技能
        public Dictionary<Int16, Byte> m_dictAdditionalSkill; // 额外技能: 技能id:技能等级, 例:<1216,1>
        public Dictionary<Int32, Int64> Attrs; // 最终属性
        public List<Int16> m_listCostumeID; // 拥有的时装
        public int CurHp = -1;                  // 用于战斗界面显示当前状态，非战斗时表示属性面板显示
        public int FightValue;           // 战力
        public int PersonalEquipId;
        public int PersonalEquipScore;
    	public int PersonalEquipControlLv;
        #endregion 英雄
    }
}
