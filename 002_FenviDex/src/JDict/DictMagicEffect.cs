/*
 * Holds the magic effect data and the helpers that interpret it. DictMagicEffect loads the
 * MagicEffect table into JDictMagicEffectInfo entries, each carrying JDictMagicEffectElt values
 * read from numbered columns. It then loads FieldEffect rows into JDictFieldBuffInfo and finally
 * builds a fixed perfect-stun effect kept outside the dictionaries. AbStateInfo turns an effect
 * config and level into an abnormal state and hit ratio, with static maps from abnormal states to
 * the matching immunity attribute. Level scaling in both AbStateInfo and JDictMagicEffectElt is
 * linear: base plus growth times (level - 1).
 */
using FastBuf;
using JClass;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilSys;

namespace JDict
{
    /// <summary>
    /// Abnormal state plus its hit ratio; the default is None with a zero ratio.
    /// </summary>
    public class AbStateInfo
    {
        public float m_hitRatio;
        public AbnormalState m_type;

        public AbStateInfo()
        {
            this.m_type = AbnormalState.None;
            this.m_hitRatio = 0f;
        }
        /// <summary>
        /// A null config gives the same None and 0 state as the default constructor. Otherwise the
        /// ratio grows linearly from level 1 before RealBuffVal converts it: HitRatioBase 10,
        /// HitRatioGrowth 2 and lv 3 pass 10 + 2 * 2 = 14. Level 0 yields base minus one growth,
        /// because lv - 1 is computed as an int.
        /// </summary>
        public AbStateInfo(MagicEffect_config cfg, byte lv)
        {
            if (null == cfg)
            {
                this.m_type = AbnormalState.None;
                this.m_hitRatio = 0f;
                return;
            }

            this.m_type = (AbnormalState)cfg.AbState;
            this.m_hitRatio = BattleBuffUtil.RealBuffVal(cfg.HitRatioBase + (cfg.HitRatioGrowth * (lv - 1)));
        }

        /// <summary>
        /// Recomputed on each read from m_type, so it follows any later change to m_type.
        /// </summary>
        public LJAttrTypeEnum m_immuneType { get { return getAbnormalImmuneType(m_type); } }

        /// <summary>
        /// Maps each of eleven abnormal states to its matching immunity; any other state, including
        /// None, maps to LJAttrTypeEnum.None.
        /// </summary>
        public static JClass.LJAttrTypeEnum getAbnormalImmuneType(AbnormalState abState)
        {
            switch (abState)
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

            return LJAttrTypeEnum.None;
        }

        /// <summary>
        /// True only for Fear, Freeze, Rope, Paralyzed and Stun; the other states, such as Shocked
        /// or Burn, return false.
        /// </summary>
        public static bool IsAbnormalControls(AbnormalState abState)
        {
            switch (abState)
            {
                case AbnormalState.Fear: return true;
                case AbnormalState.Freeze: return true;
                case AbnormalState.Rope: return true;
                case AbnormalState.Paralyzed: return true;
                case AbnormalState.Stun: return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the attribute as a raw byte and casts it; true for the eleven per-state immunities
        /// plus RegistAbnormal and ImmuneControl.
        /// </summary>
        public static bool isAbnormalImmune(byte type)
        {
            switch ((LJAttrTypeEnum)type)
            {
                case LJAttrTypeEnum.ImmuneFear:
                case LJAttrTypeEnum.ImmuneShocked:
                case LJAttrTypeEnum.ImmuneDisease:
                case LJAttrTypeEnum.ImmuneBurn:
                case LJAttrTypeEnum.ImmunePoison:
                case LJAttrTypeEnum.ImmuneBleeding:
                case LJAttrTypeEnum.ImmuneConfus:
                case LJAttrTypeEnum.RegistAbnormal:
                case LJAttrTypeEnum.ImmuneStun:
                case LJAttrTypeEnum.ImmuneFreeze:
                case LJAttrTypeEnum.ImmuneParalyzed:
                case LJAttrTypeEnum.ImmuneRope:
                case LJAttrTypeEnum.ImmuneControl:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One numbered effect line of a magic effect: its attribute type, base value, per-level growth
    /// and description.
    /// </summary>
    public class JDictMagicEffectElt
    {
        public JByte m_byType;
        public JFloat m_fGrowth;
        public JFloat m_fValue;
        public string m_strDesc;

        public JDictMagicEffectElt()
        {
            m_byType = 0;
            m_fValue = 0.0f;
            m_fGrowth = 0.0f;
            m_strDesc = string.Empty;
        }
        /// <summary>
        /// Copies the four fields from elt, which must not be null.
        /// </summary>
        public JDictMagicEffectElt(JDictMagicEffectElt elt)
        {
            m_byType = elt.m_byType;
            m_fValue = elt.m_fValue;
            m_fGrowth = elt.m_fGrowth;
            m_strDesc = elt.m_strDesc;
        }

        public JClass.LJAttrTypeEnum m_eType { get { return (JClass.LJAttrTypeEnum)(byte)m_byType; } }
        /// <summary>
        /// Linear by level: value + (lv - 1) * growth, so value 5, growth 1.5 and lv 4 give 5 + 3 *
        /// 1.5 = 9.5, and lv 1 gives the base value.
        /// </summary>
        public float GetLvValue(byte lv, byte grade)
        {
            float fValue = (float)m_fValue + ((lv - 1) * (float)m_fGrowth);
            return fValue;
        }
    }

    public class DictMagicEffect : Dict
    {
        /// <summary>
        /// Field buffs keyed by BuffID, filled from the FieldEffect table.
        /// </summary>
        Dictionary<JShort, JDictFieldBuffInfo> m_dictFieldBuff = new Dictionary<JShort, JDictFieldBuffInfo>();
        /// <summary>
        /// Magic effects keyed by ID; the perfect-stun effect is kept separately and is not added
        /// here.
        /// </summary>
        Dictionary<JShort, JDictMagicEffectInfo> m_dictMagicEffect = new Dictionary<JShort, JDictMagicEffectInfo>();

        /// <summary>
        /// Replaced by CreatePerfectStunEff at the end of LoadData; before that it is an empty
        /// instance.
        /// </summary>
        JDictMagicEffectInfo m_perfect_stun_eff = new JDictMagicEffectInfo();
        JDictMagicEffectInfo m_perfect_guard_eff = new JDictMagicEffectInfo();
        JDictMagicEffectInfo m_tower_magic_eff = new JDictMagicEffectInfo();

        public DictMagicEffect()
        {
            m_listTextFileName.Add("Text_MagicEffect_loc_Kor");
            m_listTextFileName.Add("Text_FieldEffect_loc_Kor");
        }

        /// <summary>
        /// Returns the built effect once LoadData has finished, otherwise the empty initial
        /// instance.
        /// </summary>
        public JDictMagicEffectInfo perfectStunEff
        {
            get
            {
                return m_perfect_stun_eff;
            }
        }

        /// <summary>
        /// Null for an unknown ID, since TryGetValue leaves the default.
        /// </summary>
        public JDictMagicEffectInfo GetEffect(short id)
        {
            JDictMagicEffectInfo info;
            m_dictMagicEffect.TryGetValue(id, out info);
            return info;
        }

        public JDictFieldBuffInfo GetFieldBuff(short id)
        {
            JDictFieldBuffInfo info;
            m_dictFieldBuff.TryGetValue(id, out info);
            return info;
        }

        public int GetFieldBuffCount()
        {
            return m_dictFieldBuff.Count;
        }

        /// <summary>
        /// Same set as AbStateInfo.isAbnormalImmune minus ImmuneControl, which returns false here.
        /// </summary>
        public bool IsImmuneEffect(JClass.LJAttrTypeEnum type)
        {
            switch (type)
            {
                case LJAttrTypeEnum.ImmuneFear:
                case LJAttrTypeEnum.ImmuneShocked:
                case LJAttrTypeEnum.ImmuneDisease:
                case LJAttrTypeEnum.ImmuneBurn:
                case LJAttrTypeEnum.ImmunePoison:
                case LJAttrTypeEnum.ImmuneBleeding:
                case LJAttrTypeEnum.ImmuneConfus:
                case LJAttrTypeEnum.RegistAbnormal:
                case LJAttrTypeEnum.ImmuneStun:
                case LJAttrTypeEnum.ImmuneFreeze:
                case LJAttrTypeEnum.ImmuneParalyzed:
                case LJAttrTypeEnum.ImmuneRope:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts only the two dictionaries; the perfect-stun effect is not included.
        /// </summary>
        protected override int GetNumElement()
        {
            return m_dictMagicEffect.Count + m_dictFieldBuff.Count;
        }

        /// <summary>
        /// Slot 0 is MagicEffect and slot 1 FieldEffect, matching the order of listFileName. If the
        /// rows cannot be read it exits without setting success or building the perfect-stun
        /// effect.
        /// </summary>
        protected override IEnumerator LoadData()
        {
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();
            List<string> listFileName = new List<string>();

            listFileName.Add("xls.MagicEffect");
            listFileName.Add("xls.FieldEffect");

            if (GetDictRowData(listFileName, ref dicRowData) == false)
                yield break;

            foreach (var row in dicRowData[0])
            {
                JDictMagicEffectInfo dictMagicEffect = new JDictMagicEffectInfo();
                GetData(row, "ID", ref dictMagicEffect.m_sID);
                GetData(row, "Name", ref dictMagicEffect.m_strName, true);
                GetData(row, "Party", ref dictMagicEffect.m_byParty);
                // AbState is read as a byte and cast, so any value is accepted even if it has no
                // named AbnormalState.
                byte abState = 0;
                GetData(row, "AbState", ref abState);
                dictMagicEffect.m_eAbState = (AbnormalState)abState;
                GetData(row, "Duration", ref dictMagicEffect.m_nDuration);
                GetData(row, "AuraDuration", ref dictMagicEffect.m_nAuraDuration);
                GetData(row, "Icon", ref dictMagicEffect.m_strIcon, false);
                GetData(row, "DescHeader", ref dictMagicEffect.m_strDescHeader, true);
                GetData(row, "Effect", ref dictMagicEffect.m_strEffect, false);

                // Reads EffType1, EffType2 and so on until a type reads as 0; a fresh element
                // starts at type 0, so the first index that yields no type ends the list. With
                // EffType1 and EffType2 set and EffType3 reading 0, the effect gets two elements
                // and EffType4 is never read.
                int index = 1;
                while (true)
                {
                    JDictMagicEffectElt magicEffElt = new JDictMagicEffectElt();

                    GetData(row, "EffType" + index.ToString(), ref magicEffElt.m_byType);
                    if (magicEffElt.m_byType <= 0)
                        break;

                    GetData(row, "EffValue" + index.ToString(), ref magicEffElt.m_fValue);
                    GetData(row, "EffGrowth" + index.ToString(), ref magicEffElt.m_fGrowth);
                    GetData(row, "EffDesc" + index.ToString(), ref magicEffElt.m_strDesc, true);

                    dictMagicEffect.m_listElt.Add(magicEffElt);
                    ++index;
                }

                // A repeated ID throws.
                m_dictMagicEffect.Add(dictMagicEffect.m_sID, dictMagicEffect);

                if (YieldTick())
                    yield return null;
            }

            foreach (var row in dicRowData[1])
            {
                JDictFieldBuffInfo infoFieldBuff = new JDictFieldBuffInfo();
                GetData(row, "BuffID", ref infoFieldBuff.m_sBuffID);
                GetData(row, "MagicEffID", ref infoFieldBuff.m_sMagicEffID);
                GetData(row, "Icon", ref infoFieldBuff.m_strIcon, false);
                GetData(row, "Name", ref infoFieldBuff.m_strName, true);
                GetData(row, "ColVal", ref infoFieldBuff.m_strColVal, false);

                // A repeated BuffID throws.
                m_dictFieldBuff.Add(infoFieldBuff.m_sBuffID, infoFieldBuff);

                if (YieldTick())
                    yield return null;
            }

            // Runs after both tables but reads neither; it only replaces m_perfect_stun_eff.
            CreatePerfectStunEff();

            success = true;
        }

        /// <summary>
        /// Builds the effect with ID -99, duration 1 and two elements whose value and growth are
        /// both 80, so GetLvValue gives 80 at level 1 and 160 at level 2.
        /// </summary>
        private void CreatePerfectStunEff()
        {
            // 퍼펙트 스턴 효과는 그냥 하드코딩.
            m_perfect_stun_eff = new JDictMagicEffectInfo();
            m_perfect_stun_eff.m_sID = -99;
            m_perfect_stun_eff.m_strName = string.Empty;
            m_perfect_stun_eff.m_byParty = 0;
            m_perfect_stun_eff.m_eAbState = AbnormalState.PerfectStun;
            m_perfect_stun_eff.m_nDuration = 1;
            m_perfect_stun_eff.m_nAuraDuration = 0;
            m_perfect_stun_eff.m_strIcon = "magicStun";
            m_perfect_stun_eff.m_strDescHeader = string.Empty;
            m_perfect_stun_eff.m_strEffect = "debuffStun";

            JDictMagicEffectElt tmpMagicEffElt = new JDictMagicEffectElt();
            tmpMagicEffElt.m_byType = (byte)118;
            tmpMagicEffElt.m_fValue = 80;
            tmpMagicEffElt.m_fGrowth = 80.0f;
            tmpMagicEffElt.m_strDesc = string.Empty;

            m_perfect_stun_eff.m_listElt.Add(tmpMagicEffElt);

            tmpMagicEffElt = new JDictMagicEffectElt();
            tmpMagicEffElt.m_byType = (byte)121;
            tmpMagicEffElt.m_fValue = 80.0f;
            tmpMagicEffElt.m_fGrowth = 80.0f;
            tmpMagicEffElt.m_strDesc = string.Empty;

            m_perfect_stun_eff.m_listElt.Add(tmpMagicEffElt);
        }
    }

    /// <summary>
    /// Loaded magic effect: header fields from the row plus the elements in m_listElt.
    /// </summary>
    public class JDictMagicEffectInfo
    {
        public JByte m_byParty;
        public AbnormalState m_eAbState;
        public int m_nAuraDuration;
        public JInt m_nDuration;
        public JShort m_sID;
        public string m_strDescHeader;
        public string m_strEffect;
        public string m_strIcon;
        public string m_strName;
        public bool m_bIsSpecial;

        public JDictMagicEffectInfo()
        {
        }

        /// <summary>
        /// Any nonzero party byte counts as a party effect.
        /// </summary>
        public bool m_isParty { get { return m_byParty != 0; } }

        internal enum Attr
        {
            eCharacterBuff = 0,
            ePartyBuff = 1
        }

        /// <summary>
        /// Starts empty for each instance; LoadData appends elements in numbered-column order.
        /// </summary>
        public List<JDictMagicEffectElt> m_listElt = new List<JDictMagicEffectElt>();
    }

    public class JDictFieldBuffInfo
    {
        public JShort m_sBuffID;
        public JShort m_sMagicEffID;
        public string m_strColVal;
        public string m_strIcon;
        public string m_strName;

        public JDictFieldBuffInfo()
        {
        }

        /// <summary>
        /// Wraps the name in a rich-text color tag: ColVal red and Name Fire give
        /// &lt;color=red&gt;Fire&lt;/color&gt;.
        /// </summary>
        public string color_name
        {
            get
            {
                return string.Format("<color={0}>{1}</color>", 
                    m_strColVal, 
                    m_strName);
            }
        }
    }

    public class JTowerMagicEffEltGroup
    {
        public byte m_byType;
        public float m_fValue;
        public string m_strDesc;

        /// <summary>
        /// m_fValue is not set here and starts at 0.
        /// </summary>
        public JTowerMagicEffEltGroup(byte type, string desc)
        {
            m_byType = type;
            m_strDesc = desc;
        }

        public string GetEffectStr()
        {
            return string.Empty;
        }
    }
}
