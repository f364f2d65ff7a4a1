/*
 * Declares the data records for a skill's definition and for the gold its level-ups require; all
 * fields are public and set by whoever loads them. Defaults are set in the constructors or field
 * initialisers.
 */
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class DictSkillInfo {

        public DictSkillInfo () {
            m_sID = (JShort)0;
            m_strName = string.Empty;
            m_strDesc = string.Empty;
            m_strRes_Ani = string.Empty;
            m_strRes_Evt = string.Empty;
            m_fAddDamage = (JFloat)0f;
            m_fAddDamageGrowth = (JFloat)0f;
            // Cooldown defaults to 1 rather than 0.
            m_fCooltime = (JFloat)1f;
            m_strIcon = string.Empty;
        }

        public JShort m_sID;
        public string m_strName;
        public SkillType m_eType;
        public string m_strDesc;
        public string m_strRes_Ani;
        public string m_strRes_Evt;
        public SkillAttrType m_eAttrType;
        public JFloat m_fAddDamage;
        public JFloat m_fAddDamageGrowth;
        public JFloat m_fCooltime;
        public SkillRangeType m_eRangeType;
        //魔法伤害转换比率
        public JFloat m_fDamageRate = (JFloat)1f;
        /// <summary>
        /// Stored as a byte; the property below treats any nonzero value as true.
        /// </summary>
        public JByte m_byGod;
        public bool m_bGod {
            get { return m_byGod != 0; }
        }
        /// <summary>
        /// Same byte-to-bool rule as m_byGod.
        /// </summary>
        public JByte m_byTuff;
        public bool m_bTuff {
            get { return m_byTuff != 0; }
        }
        /// <summary>
        /// Each instance gets its own list, so instances never share effect ids.
        /// </summary>
        public List<JShort> m_listMagicEffect = new List<JShort> ();
        /// <summary>
        /// -1 is the default until a missile count is loaded.
        /// </summary>
        public short m_sMissileCount = -1;
        public string m_strIcon;
        /// <summary>
        /// 是否专注
        /// </summary>
        public bool m_bConcentrate;
        /// <summary>
        /// 是否以最近目标为中心进行攻击
        /// </summary>
        public bool m_bNearestAttack;
        /// <summary>
        /// 是否英雄技能
        /// </summary>
        public bool isHeroSkill = false;
    }


    /// <summary>
    /// Level starts at -1 until set, and the gold list starts empty rather than null.
    /// </summary>
    public class DictUnitSkillLevelUp {

        public DictUnitSkillLevelUp () {
            m_nLevel = -1;
            m_listDemandGold = new List<int> ();
        }

        public int m_nLevel;

        public List<int> m_listDemandGold;
    }
}
