/*
 * Holds client-side records for equipment, units and guild skills, mostly in JByte, JShort and
 * JInt wrappers that are converted with explicit casts. JUnitInfo extends the minimal unit record
 * with skill levels, attribute values and equipment figures. It can be built fresh, built from a
 * minimal record, or cloned.
 */
using System.Collections.Generic;
using JDict;
using UtilSys;

namespace JClass
{
    /// <summary>
    /// 装备信息
    /// </summary>
    public class JEquipmentInfo
    {
        public JByte m_byIdx;
        public JByte m_byLv;
        public JByte m_byUpgStep;

        public JEquipmentInfo()
        {
            m_byIdx = (JByte)(byte)0;
            m_byLv = (JByte)(byte)0;
            m_byUpgStep = (JByte)(byte)0;
        }
    }

    /// <summary>
    /// 角色最小信息
    /// </summary>
    public class JUnitMinInfo
    {
        public JByte m_byUnitGrade;
        public JByte m_byUpgStep;
        public JInt m_nUnitExp;
        public long m_nUnitUID;
        public JShort m_sUnitID;

        public JUnitMinInfo()
        {
            // -1 marks an unset UID and unit ID; the upgrade step starts at 1, not 0.
            m_nUnitUID = -1;
            m_sUnitID = (JShort)(short)(-1);
            m_nUnitExp = (JInt)0;
            m_byUnitGrade = (JByte)(byte)0;
            m_byUpgStep = (JByte)(byte)1;
        }
    }

    /// <summary>
    /// 角色完整信息
    /// </summary>
    public class JUnitInfo : JUnitMinInfo
    {
        public List<byte> m_listSkillLv;
        public Dictionary<short, byte> m_dictAdditionalSkill;
        public Dictionary<int, long> Attrs;
        public JShort m_sCostumeID;
        public List<short> m_listCostumeID;
        public int FightValue;
        public int PersonalEquipId;
        public int PersonalEquipScore;
        public int PersonalEquipControlLv;
        public int CurHp = -1;

        public JUnitInfo()
        {
            m_listSkillLv = new List<byte>();
            m_dictAdditionalSkill = new Dictionary<short, byte>();
            Attrs = new Dictionary<int, long>();
            m_sCostumeID = (JShort)(short)(-1);
            m_listCostumeID = new List<short>();
            PersonalEquipId = -1;
            PersonalEquipScore = -1;
        }

        /// <summary>
        /// Copies only the five inherited fields. Unlike the parameterless constructor, this leaves
        /// the list and dictionary fields null, and CurHp keeps its -1 initializer.
        /// </summary>
        public JUnitInfo(JUnitMinInfo _right)
        {
            m_nUnitUID = _right.m_nUnitUID;
            m_sUnitID = _right.m_sUnitID;
            m_nUnitExp = _right.m_nUnitExp;
            m_byUnitGrade = _right.m_byUnitGrade;
            m_byUpgStep = _right.m_byUpgStep;
        }

        public string GetNetCharUID(long nAccountUID)
        {
            // Joins the account and unit UIDs with '|', so 1001 and 7 give "1001|7".
            return nAccountUID.ToString() + "|" + m_nUnitUID.ToString();
        }

        public float GetRatio(BaseStatType type)
        {
            // Ratio entries live in Attrs at 1000 plus the combined attribute number. Abilities
            // are 50 higher in the combined enum, so the ability overload uses 1050, and ability 3
            // reads key 1053. A missing key gives 0.
            int key = (int)type + 1000;
            return Attrs.ContainsKey(key) ? BattleBuffUtil.RealAttrVal(Attrs[key]) : 0f;
        }

        public float GetRatio(AbilityType type)
        {
            int key = (int)type + 1050;
            return Attrs.ContainsKey(key) ? BattleBuffUtil.RealAttrVal(Attrs[key]) : 0f;
        }

        public byte AdditionalSkillLevel(int skillID)
        {
            // A null dictionary and a missing skill are both treated as level 0; the int ID is
            // narrowed to short for the lookup.
            if (m_dictAdditionalSkill == null)
            {
                return 0;
            }

            short id = (short)skillID;
            if (m_dictAdditionalSkill.ContainsKey(id))
            {
                return m_dictAdditionalSkill[id];
            }

            return 0;
        }

        public JUnitInfo Clone()
        {
            // Collections are copied into new instances, so editing the clone's Attrs or skill
            // lists leaves the original alone. Fields not assigned here, such as m_sCostumeID,
            // m_listCostumeID and FightValue, keep the constructor's defaults.
            JUnitInfo copy = new JUnitInfo();
            copy.Attrs = new Dictionary<int, long>(Attrs);
            copy.m_listSkillLv.AddRange(m_listSkillLv);
            copy.m_dictAdditionalSkill = new Dictionary<short, byte>(m_dictAdditionalSkill);
            copy.CurHp = CurHp;
            copy.m_byUnitGrade = m_byUnitGrade;
            copy.m_byUpgStep = m_byUpgStep;
            copy.m_nUnitExp = m_nUnitExp;
            copy.m_nUnitUID = m_nUnitUID;
            copy.m_sUnitID = m_sUnitID;
            copy.PersonalEquipId = PersonalEquipId;
            copy.PersonalEquipScore = PersonalEquipScore;
            return copy;
        }
    }

    /// <summary>
    /// 公会技能信息
    /// </summary>
    public class JGuildSkillInfo
    {
        public Dictionary<byte, byte> SkillInfos;
        public int m_nGuildUID;
        public string m_nGuildName;

        public JGuildSkillInfo()
        {
            Reset();
        }

        public void Reset()
        {
            // Allocates a new dictionary rather than clearing the old one, so any reference taken
            // to the old SkillInfos keeps its entries.
            SkillInfos = new Dictionary<byte, byte>();
            m_nGuildUID = -1;
            m_nGuildName = string.Empty;
        }
    }
}
