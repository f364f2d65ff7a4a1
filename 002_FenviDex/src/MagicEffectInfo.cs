/*
 * Holds one magic effect's parameters and derives its level-scaled value and ratio by linear
 * growth from level 1.
 */
using UnityEngine;

public class MagicEffectInfo
{
    public byte m_byType;                                       // 魔法效果类型
    public byte m_byAttrType;                                   // 魔法属性
    public float m_fGrowth;                                     // 成长率
    public float m_fBaseRatio;
    public float m_fGrowthRatio;
    public float m_fInterval;                               // 间隔
    public float m_fValue;                                      // 当前值
    public float m_fDamageRate;                                 // 击杀提示伤害百分比，HURT_MP、HURT_HP有效(默认100)
    public string m_strDesc;
    public int m_nAffectEffectID;

    public MagicEffectInfo(byte type, byte attrType, float growth, float interval, float value, float bratio, float gratio, float damageRate, string desc, int affectEffectID)
    {
        m_byType	= type;
        m_byAttrType	= attrType;
        m_fValue		= value;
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

    /// <summary>
    /// Linear in level: base 0.5, growth ratio 0.1 and level 3 give 0.5 + 2 × 0.1 = 0.7. Level 0
    /// gives one step below the base, since the byte minus one is computed as the int -1.
    /// </summary>
    public float GetLvRatio(byte lv, byte grade)
    {
        float ratio = m_fBaseRatio + (lv - 1) * m_fGrowthRatio;

        return ratio;
    }

    /// <summary>
    /// Level 1 returns m_fValue unchanged; value 10, growth 2 and level 5 give 10 + 4 × 2 = 18.
    /// </summary>
    public float GetLvValue(byte lv, byte grade = 1)
    {
        float fValue = m_fValue + (lv - 1) * m_fGrowth;

        return fValue;
    }
}
