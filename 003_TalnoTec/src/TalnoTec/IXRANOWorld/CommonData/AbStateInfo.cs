using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// The ailment a magic effect inflicts and its chance to land at a skill level.
    /// </summary>
    public class AbStateInfo
    {
        public AbnormalState m_type;
        public float m_hitRatio;

        public AbStateInfo()
        {
            m_type = AbnormalState.None;
            m_hitRatio = 0f;
        }

        /// <summary>
        /// The chance grows by HitRatioGrowth per level above 1, in buff units (RealBuffVal).
        /// </summary>
        public AbStateInfo(MagicEffect_config cfg, byte lv)
        {
            if (cfg == null)
            {
                m_type = AbnormalState.None;
                m_hitRatio = 0f;
                return;
            }
            m_type = (AbnormalState)cfg.AbState;
            m_hitRatio = BattleBuffUtil.RealBuffVal(cfg.HitRatioBase + cfg.HitRatioGrowth * (lv - 1));
        }

        /// <summary>
        /// The attribute whose value makes a unit immune to this ailment; Max when none does.
        /// </summary>
        public LJAttrTypeEnum m_immuneType
        {
            get
            {
                switch (m_type)
                {
                    case AbnormalState.Fear: return LJAttrTypeEnum.ImmuneFear;
                    case AbnormalState.Freeze: return LJAttrTypeEnum.ImmuneFreeze;
                    case AbnormalState.Shocked: return LJAttrTypeEnum.ImmuneShocked;
                    case AbnormalState.Rope: return LJAttrTypeEnum.ImmuneRope;
                    case AbnormalState.Paralyzed: return LJAttrTypeEnum.ImmuneParalyzed;
                    case AbnormalState.Stun: return LJAttrTypeEnum.ImmuneStun;
                    case AbnormalState.Disease: return LJAttrTypeEnum.ImmuneDisease;
                    case AbnormalState.Burn: return LJAttrTypeEnum.ImmuneBurn;
                    case AbnormalState.Poison: return LJAttrTypeEnum.ImmunePoison;
                    case AbnormalState.Bleeding: return LJAttrTypeEnum.ImmuneBleeding;
                    case AbnormalState.Confus: return LJAttrTypeEnum.ImmuneConfus;
                }
                return LJAttrTypeEnum.ClientMax;
            }
        }
    }
}
