/*
 * Declares a record type for account skills whose fields start at placeholder values, and a Dict
 * subclass that adds no members.
 */
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class DictAccountSkillInfo {

        public DictAccountSkillInfo () {
            // -1 marks the skill and effect ids as unassigned.
            m_sSkillID = (JShort)(-1);
            m_strName = string.Empty;
            m_byType = (JByte)0;
            m_sEffectID = (JShort)(-1);
            m_byOpenLevel = 0;
            m_strIcon = string.Empty;
            m_strDesc = string.Empty;
        }

        //技能ID
        public JShort m_sSkillID;
        //技能名称
        public string m_strName;
        //1：主动技能 2：被动技能
        public JByte m_byType;
        //特效
        public JShort m_sEffectID;
        //激活等级
        public byte m_byOpenLevel;
        //技能icon
        public string m_strIcon;
        //技能描述
        public string m_strDesc;
    }

    /// <summary>
    /// Adds nothing to its base type.
    /// </summary>
    public class DictSkill : Dict {
    }
}
