/*
 * Holds a live buff applied to one unit. Init takes the config, the effect entries and the
 * caster's stats, and computes one final value per effect type into dict_real_val. It also derives
 * the instance and sync ids and the scaled duration, and for type-101 entries registers the
 * affect-effect id on the target. IsOverTime is polled against the current time. End reverses the
 * type-101 registrations and marks the buff invalid. Clear resets the instance for reuse, and Init
 * must run again before use.
 */
using FastBuf;
using TalnoTec.IXRANOWorld.Elements;
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    //运行态buff 存在于instance类中
    public class JDRBuff
    {

        /// <summary>
        /// Durations up to 2 seconds are never scaled. Only the part above 2 is multiplied by
        /// duration_ratio.
        /// </summary>
        private const float MIN_BUFF_LENGTH = 2f;
        public bool do_not_instant_sync = false;

        //Buff的配置
        public MagicEffect_config info;

        public bool show_icon = false;

        public List<MagicEffectInfo> listEffectElt = new List<MagicEffectInfo>();
        public byte lv = 1;//技能Buff当前等级


        public long BattleId { get; set; }

        //客户端上用的表现ID
        public int affectEffectID;

        //是否是一次性buff，如果是一次性buff，就无计时器
        public bool one_time_live = false;

        //是否结束，标记有效性
        public bool valide = false;

        //Buff作用的target
        public JDRUnit target;

        //buff生效的总体时间
        public float timeLength = 0;
        //buff开始生效的时间
        public float timeToStart = 0;
        //buff实例编号
        public int uid = -1;
        //buff实例当前表现的编号
        public int uidEff = -1;

        //buff实例用于跨客户端表现同步的编号
        public int uidNet = -1;

        //最终数值乘以一个比率，用于技能的范围衰减
        public float val_ratio = 1f;

        //当前buff堆叠的层数
        public int curStack = 0;

        //根据buff所属技能的技能等级来判断consts的等级
        public byte grade = 1;

        /// <summary>
        /// Keyed by each effect entry's m_byType cast to LJAttrTypeEnum. End reads it back to undo
        /// type-101 registrations.
        /// </summary>
        public Dictionary<LJAttrTypeEnum, float> dict_real_val = new Dictionary<LJAttrTypeEnum, float>();

        /// <summary>
        /// 初始化buff信息
        /// </summary>
        /// <param name="timeStart">当前时间</param>
        /// <param name="effect_Info">配置信息</param>
        /// <param name="unitFrom">攻击者</param>
        /// <param name="unitTo">受击者</param>
        /// <param name="levelTo">攻击者技能等级</param>
        /// <param name="gradeTo">攻击者成长等级</param>
        /// <param name="duration_ratio">持续时间乘系数</param>
        /// <param name="value_ratio">强度乘系数</param>
        /// <param name="dupl_idx">堆叠层数</param>
        public void Init(

            float timeStart,
            MagicEffect_config effect_Info,
            List<MagicEffectInfo> infoList,
            JDRUnit unitFrom,
            JDRUnit unitTo,
            byte levelTo,
            byte gradeTo,
            float duration_ratio,
            float value_ratio,
            int dupl_idx,
            float reviseRate
            )
        {
            // A null config returns at once, leaving every other field as it was and valide
            // unchanged.
            info = effect_Info;
            if (info == null)
            {
                return;
            }
            int buffId = effect_Info.ID;
            
            // Example: target index 3, buff 120 and stack slot 0 give "3/120/0". The same buff can
            // therefore hold a separate uid per stack slot on one unit.
            string str = unitTo.Index + "/" + buffId + "/" + dupl_idx;
            // 每个buff在同一个unit身上的id唯一,可以一个技能作用多次
            uid = str.GetHashCode();
            // buff表现编号
            
            str += levelTo;

            // levelTo is appended as text, so level 2 turns "3/120/0" into "3/120/02". The network
            // id then also differs by skill level.
            uidNet = str.GetHashCode();
            timeToStart = timeStart;
            target = unitTo;
            lv = levelTo;
            grade = gradeTo;
            listEffectElt = infoList;
            val_ratio = value_ratio;
            // Example: Duration 10 with duration_ratio 0.5 gives (10 - 2) × 0.5 + 2 = 6, and
            // Duration 1.5 stays 1.5. A negative Duration stays negative, so IsOverTime never
            // reports expiry.
            this.timeLength = effect_Info.Duration <= MIN_BUFF_LENGTH ? effect_Info.Duration :
                Math.Max(0, effect_Info.Duration - MIN_BUFF_LENGTH) * duration_ratio + MIN_BUFF_LENGTH;//缩放的继续时间为2 + 0.?
            valide = true;

            // A zero length marks an instant effect.
            one_time_live = (timeLength == 0); //瞬发效果

            int count = listEffectElt.Count;
            for (int i = 0; i < count; ++i)
            {
                float modA = 0;
                float modB = 0;
                // The level and grade base value; its sign decides the direction of the whole
                // result.
                float modC = listEffectElt[i].GetLvValue(lv, grade);

                if (unitFrom != null)
                {

                    switch ((SkillAttrType)listEffectElt[i].m_byAttrType)
                    {
                        case SkillAttrType.None:
                        case SkillAttrType.Physic:
                        case SkillAttrType.Magic:
                            modA = unitFrom.GetAttackByType((SkillAttrType)listEffectElt[i].m_byAttrType);
                            modB = unitFrom.GetAttackProficientByType((SkillAttrType)listEffectElt[i].m_byAttrType);
                            // When the base value is negative, the attack term is flipped so both
                            // terms push the same way.
                            if (modC < 0)
                            {
                                modA *= -1;
                            }
                            // reviseRate is the method parameter, so its extra PercentRevise(0.05)
                            // factor carries over to every later entry in this loop.
                            if (115 == listEffectElt[i].m_byType && modC > 0) // 吸血特殊计算
                            {
                                modB = BattleBuffUtil.RealBuffVal(unitFrom.buffVal[79]);
                                reviseRate *= BattleBuffUtil.PercentRevise(0.05f);
                            }
                            break;
                        case SkillAttrType.AttackAddHP:
                            break;
                        case SkillAttrType.MagicAddHP:
                            break;
                        case SkillAttrType.PhysicalAddHP:
                            break;
                        default:
                            break;
                    }

                }
                // Example: modA 100, level ratio 0.5, modC 20, modB 0.1, damage rate 1 and
                // reviseRate 1 give (50 + 20) × 1.1 = 77. Without a caster, modA and modB stay 0
                // and only modC × rate remains.
                float val = (modA * listEffectElt[i].GetLvRatio(lv, grade) + modC) * (1 + modB) * listEffectElt[i].m_fDamageRate * reviseRate;
                // Add throws if two entries share a type or if dict_real_val was not emptied,
                // which Clear does, before Init runs again.
                this.dict_real_val.Add((LJAttrTypeEnum)listEffectElt[i].m_byType, val);
                if (unitTo != null)
                {
                    //替换技能ID
                    if (101 == listEffectElt[i].m_byType)
                    {
                        // Registers the replacement id with the computed value. End removes it
                        // with the same stored value.
                        unitTo.AddAffectEffectID(listEffectElt[i].m_nAffectEffectID, val);
                    }

                }

            }
        }

        //buff作用完毕
        public void End()
        {
            if (target != null)
            {
                // The target is notified first. The type-101 ids are then removed using the values
                // Init stored.
                target.OnBuffEnd(this);
                //结束时如果替换了技能，效果消失
                int len = listEffectElt.Count;
                for (int i = 0; i < len; ++i)
                {
                    //替换技能ID
                    if (101 == listEffectElt[i].m_byType)
                    {
                        target.RemoveEffectID(listEffectElt[i].m_nAffectEffectID, this.dict_real_val[(LJAttrTypeEnum)listEffectElt[i].m_byType]);
                    }
                }
            }
            // The buff becomes invalid even when it has no target.
            valide = false;
        }

        //buff结束了吗？
        public bool IsOverTime(float nowTime)
        {
            // A negative length never expires.
            if (timeLength < 0)
            {
                return false;
            }
            // Example: start 5 and length 6 give false at 10.9 and true at 11. A zero length is
            // over at once.
            if ((nowTime - timeToStart) < timeLength)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 返回1，或者改变打击伤害比
        /// 施放时检查
        /// </summary>
        public static float CalculateSign(JDRUnit attacker, JDRUnit unit, int signID, byte skillLevel)
        {
            // -1 means no sign and leaves the damage ratio at 1.
            if (signID == -1)
                return 1;
            int addbuff = -1;
            foreach (var val in unit.triggerSigns)
            {
                if (signID == val)
                {
                    var cfg = ConfigMgr.getInstance().getByEntry<MagicSign_config>(signID);

                    // Type 1 returns its DMG at once as the ratio. Type 2 records an effect id and
                    // stops scanning. Any other type keeps scanning.
                    if (cfg.Type == 1) //普攻毒添加
                    {
                        return cfg.DMG;
                    }
                    else if (cfg.Type == 2) //技能伤害标记
                    {
                        addbuff = (int)cfg.EffectID;
                        break;
                    }


                }
            }

            // The recorded buff goes onto the hit unit with the attacker and skill level. The
            // ratio returned is still 1.
            if (addbuff != -1)
                unit._world.AddAndCheckHitBuff((short)addbuff, attacker, unit, skillLevel, 1, true, true, true, 0);

            return 1;
        }

        /// <summary>
        /// 清空 -
        /// </summary>
        public void Clear()
        {
            // Resets to the same values as the field initializers, except listEffectElt.
            info = null;
            // Left null rather than empty; Init assigns a list before any loop reads it.
            listEffectElt = null;
            do_not_instant_sync = false;
            show_icon = false;
            lv = 1;
            affectEffectID = 0;
            one_time_live = false;
            target = null;
            timeLength = 0;
            timeToStart = 0;
            uid = -1;
            uidEff = -1;
            uidNet = -1;
            val_ratio = 1f;
            valide = false;
            curStack = 0;
            grade = 1;
            dict_real_val.Clear();
            BattleId = 0;
        }
    }
}
