using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// The battle logic's reads over the config tables: unit and monster rows, levels, skills,
    /// static values.
    /// </summary>
    public static class ConfigMgrHelper
    {
        public static float AVOID_COOLTIME_ORI = 1.0f;
        public static float DEFENCE_COOLTIME_ORI = 1.0f;

        static readonly Dictionary<string, float> staticValues = new Dictionary<string, float>();
        static MagicEffect_config _perfectStunEff;

        /// <summary>
        /// SkillID1..SkillID10 that are set, in slot order; null for a null config.
        /// </summary>
        public static List<int> GetUnitSKill(Unit_config config)
        {
            if (config == null)
                return null;
            var skills = new List<int>();
            foreach (var id in new[] { config.SkillID1, config.SkillID2, config.SkillID3, config.SkillID4, config.SkillID5,
                config.SkillID6, config.SkillID7, config.SkillID8, config.SkillID9, config.SkillID10 })
            {
                if (id > 0)
                    skills.Add(id);
            }
            return skills;
        }

        /// <summary>
        /// The unit row, or else the monster row of that id turned into a unit row.
        /// </summary>
        public static Unit_config GetUnitOrMonsterInfo(int id)
        {
            Unit_config info = ConfigMgr.getInstance().getByEntry<Unit_config>(id);
            if (info == null)
                GetMonsterInfo(id, ref info);
            return info;
        }

        /// <summary>
        /// The monster row; when there is one, unit_config is set to its unit form (grade 1,
        /// physical, melee), otherwise it is left as it is.
        /// </summary>
        public static Monster_config GetMonsterInfo(int id, ref Unit_config unit_config)
        {
            Monster_config m = ConfigMgr.getInstance().getByEntry<Monster_config>(id);
            if (m == null)
                return null;
            var u = new Unit_config();
            u.UnitID = m.UnitID;
            u.Name = m.Name;
            u.Prefixes = m.Name;
            u.Body = m.Body;
            u.Woman = 2;
            u.Pierce = m.Pierce;
            u.Immune = m.Immune;
            u.Concentrate = true;
            u.Attr = 1;
            u.Range = 1;
            u.NearestAttack = true;
            u.AtkId = m.AtkId;
            u.SkillID1 = m.SkillID1;
            u.SkillID2 = m.SkillID2;
            u.SkillID3 = m.SkillID3;
            u.SkillID4 = m.SkillID4;
            u.SkillID5 = m.SkillID5;
            u.SkillID6 = m.SkillID6;
            u.SkillID7 = m.SkillID7;
            u.SkillID8 = m.SkillID8;
            u.SkillID9 = m.SkillID9;
            u.SkillID10 = m.SkillID10;
            u.Res = m.Res;
            u.ActionID = m.ActionID;
            u.Icon = m.Icon;
            u.CreateGrade = 1;
            u.SpecialStat = m.SpecialStat;
            u.GrowthStat1 = m.GrowthStat1;
            u.GrowthStat2 = m.GrowthStat2;
            u.GrowthStat3 = m.GrowthStat3;
            u.GrowthStat4 = m.GrowthStat4;
            u.Desc = m.Desc;
            u.AiTree = m.TreeAi;
            u.DungeonAi = m.TreeAi;
            u.IsNew = m.IsNew;
            unit_config = u;
            return m;
        }

        /// <summary>
        /// The monster's per-level stats times its level, in the network scale (x1000); empty for
        /// an unknown id.
        /// </summary>
        public static Dictionary<int, long> GetMonsterAttr(int id, int exp)
        {
            var val = new Dictionary<int, long>();
            Monster_config m = ConfigMgr.getInstance().getByEntry<Monster_config>(id);
            if (m == null)
                return val;
            int lv = GetUnitLv(exp);
            Action<LJAttrTypeEnum, float> add = (t, v) => val[(int)t] = (long)(v * LJUnitData.ExpDouble * lv);
            add(LJAttrTypeEnum.MaxHP, m.MaxHP);
            add(LJAttrTypeEnum.AtkAll, m.Attack);
            add(LJAttrTypeEnum.AtkPhysic, m.PhysicAttack);
            add(LJAttrTypeEnum.AtkMagic, m.MagicAttack);
            add(LJAttrTypeEnum.DefencePhysic, m.PhysicDefence);
            add(LJAttrTypeEnum.DefenceMagic, m.MagicDefence);
            add(LJAttrTypeEnum.Critical, m.Critical);
            add(LJAttrTypeEnum.ImmuneCritical, m.ImmuneCritical);
            add(LJAttrTypeEnum.Hit, m.Hit);
            add(LJAttrTypeEnum.Dodge, m.Dodge);
            return val;
        }

        /// <summary>
        /// The level of the first UnitLevel row whose TotalExp is above exp (the table ascends);
        /// 1 for exp 0 or less, the last level when exp is beyond the table.
        /// </summary>
        public static int GetUnitLv(int nExp)
        {
            if (nExp <= 0)
                return 1;
            UnitLevel_config last = null;
            foreach (UnitLevel_config row in ConfigMgr.getInstance().getList<UnitLevel_config>())
            {
                last = row;
                if (row.TotalExp > nExp)
                    break;
            }
            return last == null ? 1 : last.Level;
        }

        /// <summary>
        /// The largest exp still at level nLv; capped at the highest level of the table.
        /// </summary>
        public static int GetUnitMaxExp(int nLv)
        {
            if (nLv <= 0)
                return 0;
            ArrayList rows = ConfigMgr.getInstance().getList<UnitLevel_config>();
            if (rows.Count == 0)
                return 0;
            int maxLv = (rows[rows.Count - 1] as UnitLevel_config).Level;
            if (nLv >= maxLv)
            {
                var below = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(maxLv - 1);
                return below == null ? 0 : below.TotalExp;
            }
            var row = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(nLv);
            return row == null ? 0 : row.TotalExp - 1;
        }

        /// <summary>
        /// The UpgStep of the last promotion row whose DemandLv the level reaches; 1 when none.
        /// </summary>
        public static byte GetMaxUpgStep(int level)
        {
            byte step = 1;
            foreach (UnitPromotion_config row in ConfigMgr.getInstance().getList<UnitPromotion_config>())
            {
                if (level < row.DemandLv)
                    break;
                step = (byte)row.UpgStep;
            }
            return step;
        }

        /// <summary>
        /// The base stat grown by level: growth * (1 + (lv - 1) * grade growth ratio).
        /// </summary>
        public static float GetUnitBaseStat(JUnitInfo unitInfo, BaseStatType type)
        {
            Unit_config cfg = GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID);
            if (unitInfo.m_byUnitGrade <= 0)
                unitInfo.m_byUnitGrade = 1;
            UnitGrade_config grade = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)unitInfo.m_byUnitGrade);
            if (cfg == null || grade == null)
                return 0f;
            float growth = 0f;
            switch (type)
            {
                case BaseStatType.STR: growth = cfg.GrowthStat1; break;
                case BaseStatType.DEX: growth = cfg.GrowthStat2; break;
                case BaseStatType.WIS: growth = cfg.GrowthStat3; break;
                case BaseStatType.DUR: growth = cfg.GrowthStat4; break;
            }
            return growth * (1.0f + (GetUnitLv(unitInfo.m_nUnitExp) - 1) * grade.BaseStatGrowthRatio);
        }

        /// <summary>
        /// Skills a grade opens: 3, 4 and 5 for grades 1 to 3, none above.
        /// </summary>
        public static int GetUnitSkillCountByUnitGrade(int unitGrade)
        {
            if (unitGrade <= 0)
                unitGrade = 1;
            switch (unitGrade)
            {
                case 1: return 3;
                case 2: return 4;
                case 3: return 5;
            }
            return 0;
        }

        /// <summary>
        /// Entry idx of the unit's SpecialEff1 list ('|' separated); -1 past the end.
        /// </summary>
        public static short GetSpecialEff(Unit_config info, int idx)
        {
            if (info == null || string.IsNullOrEmpty(info.SpecialEff1))
                return -1;
            var effs = info.SpecialEff1.Split('|');
            return idx >= 0 && idx < effs.Length ? Convert.ToInt16(effs[idx]) : (short)-1;
        }

        /// <summary>
        /// The skill's magic effect ids; "-1" or no config gives an empty list.
        /// </summary>
        public static List<short> GetSkillMagicEffect(UnitSkill_config cfg)
        {
            var list = new List<short>();
            if (cfg == null || cfg.MagicEffect == "-1")
                return list;
            foreach (var id in StrParser.ParseDecIntList(cfg.MagicEffect, -1))
                list.Add((short)id);
            return list;
        }

        /// <summary>
        /// Reads the roll and defence cooldowns from the first static_var row.
        /// </summary>
        public static void InitBattleConst()
        {
            ArrayList rows = ConfigMgr.getInstance().getList<static_var_config>();
            var row = rows.Count > 0 ? rows[0] as static_var_config : null;
            if (row != null)
            {
                AVOID_COOLTIME_ORI = row.AVOID_COOLTIME_ORI;
                DEFENCE_COOLTIME_ORI = row.DEFENCE_COOLTIME_ORI;
            }
        }

        /// <summary>
        /// A named value of the StaticInfo table; 0 for an unknown name. The table is read once.
        /// </summary>
        // the values are read from StaticInfo_config again after the tables are reset
        internal static void ClearStaticValues()
        {
            lock (staticValues)
                staticValues.Clear();
        }

        public static float GetOldStaticConfig(string name)
        {
            lock (staticValues)
            {
                if (staticValues.Count == 0)
                {
                    foreach (StaticInfo_config row in ConfigMgr.getInstance().getList<StaticInfo_config>())
                        staticValues[row.Type] = row.Value;
                }
                float val;
                return staticValues.TryGetValue(name, out val) ? val : 0f;
            }
        }

        /// <summary>
        /// The stun a perfect guard puts on the attacker: an in-memory effect (id -99) of one
        /// second, not a table row.
        /// </summary>
        public static MagicEffect_config perfectStunEff
        {
            get
            {
                if (_perfectStunEff == null)
                {
                    var e = new MagicEffect_config();
                    e.ID = -99;
                    e.Name = string.Empty;
                    e.DescHeader = string.Empty;
                    e.AbState = (int)AbnormalState.PerfectStun;
                    e.Duration = 1;
                    e.Icon = "magicStun";
                    e.Effect = "debuffStun";
                    e.EffType1 = (int)LJAttrTypeEnum.Stun;
                    e.EffValue1 = 1;
                    e.BaseRatio1 = 1;
                    e.DamageRate1 = 1;
                    e.EffDesc1 = string.Empty;
                    e.EffType2 = -1;
                    e.EffType3 = -1;
                    e.NextBuffID = -1;
                    e.stack = 1;
                    e.PassiveHitBuff = string.Empty;
                    _perfectStunEff = e;
                }
                return _perfectStunEff;
            }
        }
    }
}
