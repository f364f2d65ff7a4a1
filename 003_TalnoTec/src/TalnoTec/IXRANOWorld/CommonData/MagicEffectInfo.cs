/*
 * Holds the numbers of one magic effect and computes its level-scaled coefficient and value, each
 * rising linearly from a base by a fixed step per level above 1.
 */
namespace TalnoTec.IXRANOWorld.CommonData
{
    public class MagicEffectInfo
    {
        public byte m_byType;
        // 效果类型
        public byte m_byAttrType;
        // 属性类型;
        public float m_fGrowth;
        // 效果基础
        public float m_fBaseRatio;
        // 技能基础系数
        public float m_fGrowthRatio;
        // 技能系数增长
        public float m_fInterval;
        // 时间间隔
        public float m_fValue;
        // 效果数值
        public float m_fDamageRate;
        // 核心伤害系统技能威力系数 
        public string m_strDesc;
        // 说明描述
        public int m_nAffectEffectID;
        // 该buff有可能也在技能表中出现。为了便于使用该Id所产生的buff效果类型。

        public MagicEffectInfo(byte type, byte attrType, float growth
            , float interval, float value, float bratio, float gratio, float damageRate, string desc, int affectEffectID)  //效果类型-> 属性类型 -> 效果增量 ->	时间间隔 -> 效果数值 ->技能基础系数 ->技能系数增长
        {
            // Fields are set by name; value is the fifth parameter even though growth comes third.
            m_byType = type;
            m_byAttrType = attrType;
            m_fValue = value;
            m_fGrowth = growth;
            m_fInterval = interval;
            m_fBaseRatio = bratio;
            m_fGrowthRatio = gratio;
            m_fDamageRate = damageRate;
            m_strDesc = desc;
            m_nAffectEffectID = affectEffectID;
        }

        public MagicEffectInfo()
        {
        }

        public float GetLvRatio(byte lv,byte grade)
        {
            // Level 1 gives the base coefficient, e.g. base 1.0, growth 0.1, lv 3 gives 1.0 + 2 ×
            // 0.1 = 1.2; grade is unused, and lv 0 gives one step below base since lv - 1 is an
            // int.
            float ratio = m_fBaseRatio + (lv - 1) * m_fGrowthRatio;
            return ratio;
        }

        public float GetLvValue(byte lv,byte grade)
        {
            // Same linear rule for the value: m_fValue 100, m_fGrowth 10, lv 5 gives 140; grade is
            // ignored here too.
            float value = m_fValue + (lv - 1) * m_fGrowth;
            return value;
        }

    }
}
