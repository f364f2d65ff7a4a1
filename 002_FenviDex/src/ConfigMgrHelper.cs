/*
 * Turns rows of the game's config tables into lists, dictionaries, numbers and rich-text strings
 * for units, monsters, skills, effects, dungeons, rewards, guild, VIP, labyrinth, gems, tower
 * fights and titles. Rows come from ConfigMgr.getInstance(): getByEntry reads one row and getList
 * reads a whole table. Every member is static. The shared state is small: a lazily filled
 * static-value cache, a lazily built perfect-stun effect, cooldown bases set by InitBattleConst,
 * and two labyrinth lists. LabyrinthList arrives through UpdateLabyrithDataList.
 * ClientLabyrinthList must be built by InitClientLabyrinthList before any method that reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JDict;
using JClass;
using FastBuf;

public class ConfigMgrHelper
{
    /// <summary>
    /// Cache for the effect that CreatePerfectStunEff builds. It stays null until perfectStunEff is
    /// first read, and that one instance is then handed out on every later read.
    /// </summary>
    private static FastBuf.MagicEffect_config _perfectStunEff = null;
    private static FastBuf.MagicEffect_config _perfect_guard_eff = null;
    private static FastBuf.MagicEffect_config _tower_magic_eff = null;

    /// <summary>
    /// GetMapSizeX and GetMapSizeY raise these stored sizes to at least 20 and 13. With the default
    /// of 0, the map is therefore 20 by 13.
    /// </summary>
    public static int GuildWarMapSizeX = 0;
    public static int GuildWarMapSizeY = 0;
    public static int CalculateLevelMax = 999;
    /// <summary>
    /// Both cooldown bases stay at 1.0 until InitBattleConst copies them from the first
    /// static_var_config row.
    /// </summary>
    public static float AVOID_COOLTIME_ORI = 1.0f;
    public static float DEFENCE_COOLTIME_ORI = 1.0f;
    /// <summary>
    /// Filled once, by the first GetOldStaticConfig call that finds it empty, with every
    /// StaticInfo_config row keyed by its Type. After that it is only read.
    /// </summary>
    private static Dictionary<string, float> _dictStatic = new Dictionary<string, float>();
    public static readonly int MaxChapterID = 15;
    public static readonly int EquipEvoGradeMin = 2;
    public static readonly int EquipEvoGradeMax = 7;

    public static readonly int LenusTopRankerMinScore = 2700; //说明：只有doc/data_tables/Lenus.xlsx里pro内&max改了这个数值才会变
    public static Dictionary<byte, Dictionary<byte, short>> dictGuildWarMap = new Dictionary<byte, Dictionary<byte, short>>(); // first---Y, second---X

    /// <summary>
    /// Replaced wholesale by UpdateLabyrithDataList and edited entry by entry by
    /// UpdateLabyrinthData. UpdateClientLabyrinthList copies marked entries from it into
    /// ClientLabyrinthList. It stays null until first assigned.
    /// </summary>
    public static List<LabyrinthData> LabyrinthList;
    /// <summary>
    /// Built by InitClientLabyrinthList with one entry for each of the types 0, 1 and 2. Every
    /// reader indexes it directly, so it must be initialized before GetClientLabyrinthData,
    /// UpdateClientLabyrinthData or the progress queries run.
    /// </summary>
    public static List<LabyrinthData> ClientLabyrinthList;
    public static short CurSelectedRealDunID;
    /// <summary>
    /// Set by InitCurSelLabyrinthData to the LabyrinthList entry whose CurSelFightType equals
    /// nCurSelLabytype, or to null when no entry matches.
    /// </summary>
    public static LabyrinthData CurSelLabyrinthData;
    /// <summary>
    /// Type key used by GetLabyrinthHeroState and InitCurSelLabyrinthData to pick a labyrinth
    /// entry.
    /// </summary>
    public static int nCurSelLabytype = 0;
    public static int nLastFightDiff = -1;
    /// <summary>
    /// Read only by GetLabyrinthCurDiffStar. newLastLabType picks the LabyrinthList entry, and
    /// newCurSeletDiff is compared against that entry's maxDiff.
    /// </summary>
    public static int newCurSeletDiff = 0;
    public static int newLastLabType = -1;
    /// <summary>
    /// GetSweepCost compares the zero-based floor index against this value before reading its cost
    /// array.
    /// </summary>
    private static int buffCnt = 3;
    
    #region Unit
    /// <summary>
    /// Collects the ten SkillID slots of a unit row in slot order and keeps only positive IDs, so
    /// empty slots leave no gap. Example: slots 101, 0, 103 give [101, 103]. Callers such as
    /// GetSkillLevel use the position in this compacted list as the index into the unit's stored
    /// skill levels. A null config returns null, not an empty list.
    /// </summary>
    public static List<int> GetUnitSKill(Unit_config config)
    {
        if(config == null)
            return null;

        List<int> skill = new List<int>();
        if (config.SkillID1 > 0)
            skill.Add(config.SkillID1);
        if (config.SkillID2 > 0)
            skill.Add(config.SkillID2);
        if (config.SkillID3 > 0)
            skill.Add(config.SkillID3);
        if (config.SkillID4 > 0)
            skill.Add(config.SkillID4);
        if (config.SkillID5 > 0)
            skill.Add(config.SkillID5);
        if (config.SkillID6 > 0)
            skill.Add(config.SkillID6);
        if (config.SkillID7 > 0)
            skill.Add(config.SkillID7);
        if (config.SkillID8 > 0)
            skill.Add(config.SkillID8);
        if (config.SkillID9 > 0)
            skill.Add(config.SkillID9);
        if (config.SkillID10 > 0)
            skill.Add(config.SkillID10);
        return skill;
    }

    /// <summary>
    /// Splits AtkId on '|' and parses each part as Int16, so "3|7" gives [3, 7]. A null or empty
    /// AtkId gives an empty list. Int16.Parse throws on a part that is not numeric or is out of
    /// range, and config must not be null.
    /// </summary>
    public static List<Int16> GetUnitAtk(Unit_config config)
    {
        List<Int16> atk = new List<Int16>();

        if (!string.IsNullOrEmpty(config.AtkId))
        {
            string[] Ids = config.AtkId.Split('|');
            foreach (string str in Ids)
            {
                Int16 id = Int16.Parse(str);
                atk.Add(id);
            }
        }

        return atk;
    }

    /// <summary>
    /// 获取可启用的技能列表
    /// unitID 英雄ID, unitExp 英雄经验, updStep 突破等级（10进制表示的三位数，每一位的范围：0-4）
    /// </summary>
    public static List<int> GetEnableSkillList(Int16 unitID, int unitExp, byte unitGrade = 1, byte updStep = 1)
    {
        // An ID of -1 is rejected before any table lookup.
        if (unitID == -1)
        {
            return null;
        }
        // Resolves the id as a unit first, then as a monster; a monster row is converted into a
        // partial Unit_config. An id that neither table has gives no list.
        Unit_config config = GetUnitOrMonsterInfo(unitID);
        if (config == null)
        {
            return null;
        }
        // The grade decides how many leading skills count: grade 1 gives 3, grade 2 gives 4, grade
        // 3 gives 5, and any higher grade gives 0, as GetUnitSkillCountByUnitGrade defines.
        int skillCnt = GetUnitSkillCountByUnitGrade(unitGrade);

        List<int> skillList = new List<int>();
        List<int> skillIDList = GetUnitSKill(config);
        for (int i = 0; i < skillIDList.Count; ++i)
        {
            UnitSkill_config uSkillInfo = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skillIDList[i]);
            // For IDs below 1000, the walk ends at the first existing skill whose position i has
            // reached skillCnt; IDs of 1000 and above keep every existing skill. A skill ID
            // missing from UnitSkill_config is skipped but still uses up a position. Example:
            // grade 1 (skillCnt 3) with list [a, missing, b, c]: a is kept, the missing one is
            // skipped, b is kept, and c at position 3 ends the walk, giving [a, b].
            if (uSkillInfo != null && i >= skillCnt && unitID < 1000)
            {
                break;
            }

            if (uSkillInfo != null)
            {
                skillList.Add(skillIDList[i]);
            }
        }

        return skillList;
    }

    /// <summary>
    /// Finds skillID's position in the compacted list from GetUnitSKill and reads the level stored
    /// at that index of m_listSkillLv, so both lists must share one order. The result is 0 in these
    /// cases: the unit or monster row is missing, the skill is absent, or its position is at or
    /// beyond either the number of stored levels or the grade's skill count.
    /// </summary>
    public static byte GetSkillLevel(JClass.JUnitInfo unitInfo, Int16 skillID)
    {
        Unit_config config = GetUnitOrMonsterInfo((Int16)unitInfo.m_sUnitID);
        if (config == null)
        {
            return 0;
        }

        int skillCnt = GetUnitSkillCountByUnitGrade((byte)unitInfo.m_byUnitGrade);
        byte skillLv = 0;

        List<int> skillIDList = GetUnitSKill(config);
        for (int i = 0; i < skillIDList.Count; ++i)
        {
            if (skillIDList[i] != skillID)
            {
                continue;
            }

            // Example: a grade-1 unit (count 3) whose skill sits at position 3 reads 0, even if a
            // level is stored there.
            if (i < unitInfo.m_listSkillLv.Count && i < skillCnt)
            {
                skillLv = unitInfo.m_listSkillLv[i];
            }
            // Stops at the first match, so a skill ID listed twice uses its earlier position.
            break;
        }

        return skillLv;
    }

    /// <summary>
    /// For each abnormal-immunity attribute, merges into result the largest value any of the unit's
    /// first skillCnt skills grants at its stored level. The path is: skill ID, then
    /// UnitSkill_config, then effect IDs from GetSkillMagicEffect, then MagicEffect_config, then
    /// MagicEffectInfo elements. Only elements whose type AbStateInfo.isAbnormalImmune accepts are
    /// kept. Values already in result take part: they can be raised but never lowered.
    /// </summary>
    public static void GetUnitAbRegistPoints(JUnitInfo infoUnit, ref Dictionary<LJAttrTypeEnum, float> result)
    {
        if (result == null)
        {
            return;
        }

        if (infoUnit == null)
        {
            return;
        }

        Unit_config config = ConfigMgrHelper.GetUnitOrMonsterInfo((Int16)infoUnit.m_sUnitID);
        if (config == null)
        {
            return;
        }

        // Logs and stops when the unit stores fewer skill levels than its grade allows;
        // m_listSkillLv[i] below relies on this check. Example: a grade-2 unit needs 4 stored
        // levels.
        byte skillCnt = (byte)GetUnitSkillCountByUnitGrade((byte)infoUnit.m_byUnitGrade);
        if (skillCnt > infoUnit.m_listSkillLv.Count)
        {
            GameDebug.LogError("skillCnt > infoUnit.m_listSkillLv.Count!");
            return;
        }

        List<int> skillIDList = ConfigMgrHelper.GetUnitSKill(config);

        for (int i = 0; i < skillCnt; ++i)
        {
            // A unit with fewer skills than its grade count skips the missing positions instead of
            // failing.
            if (i >= skillIDList.Count)
            {
                continue;
            }

            byte skillLv = infoUnit.m_listSkillLv[i];

            UnitSkill_config uSkillInfo = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skillIDList[i]);
            if (uSkillInfo == null)
            {
                continue;
            }

            List<Int16> effList = GetSkillMagicEffect(uSkillInfo);
            foreach (Int16 curEffID in effList)
            {
                MagicEffect_config magicEffectConfig = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(curEffID);
                if (magicEffectConfig == null)
                {
                    continue;
                }

                List<MagicEffectInfo> eltList = ConfigMgrHelper.GetMagicEffectInfo(magicEffectConfig);
                foreach(MagicEffectInfo eltInfo in eltList)
                {
                    if(JDict.AbStateInfo.isAbnormalImmune(eltInfo.m_byType))
                    {
                        LJAttrTypeEnum type = (LJAttrTypeEnum)(eltInfo.m_byType);
                        float val = eltInfo.GetLvValue(skillLv);
                        // The first sighting of a type adds its value, and later sightings keep
                        // the maximum. Example: the same type granted 0.2 by one skill and 0.35 by
                        // another leaves 0.35.
                        if (!result.ContainsKey(type))
                        {
                            result.Add(type, val);
                        }
                        if (result[type] < val)
                        {
                            result[type] = val;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Looks in Unit_config first. Only when that lookup is null does it fall back to
    /// Monster_config, converted by CreateInfoByMonster into a new, partly filled Unit_config. An
    /// ID present in both tables resolves to the unit; an ID in neither gives null.
    /// </summary>
    public static Unit_config GetUnitOrMonsterInfo(int id)
    {
        Unit_config info = ConfigMgr.getInstance().getByEntry<Unit_config>(id);
        if (info == null)
        {
            GetMonsterInfo(id, ref info);
        }

        return info;
    }

    ///<summary>创建一份怪物的信息，用来支持前端效果表现，所以目前删减了很多路线不需要的值，使用时候需谨慎</summary>
    private static Unit_config CreateInfoByMonster(Monster_config monster)
    {
        // Builds a fresh object on every call, so each caller gets its own copy. Fields not
        // assigned below keep whatever the Unit_config constructor gives them.
        Unit_config unit_config = new Unit_config();

        unit_config.UnitID = monster.UnitID;
        unit_config.SkillID5 = monster.SkillID5;
        unit_config.Res = monster.Res;
        unit_config.ActionID = monster.ActionID;
        unit_config.Icon = monster.Icon;

        // Every converted monster gets CreateGrade 1, whatever the monster row holds.
        unit_config.CreateGrade = 1;
        unit_config.SpecialStat = monster.SpecialStat;
        unit_config.GrowthStat1 = monster.GrowthStat1;
        unit_config.GrowthStat2 = monster.GrowthStat2;
        unit_config.GrowthStat3 = monster.GrowthStat3;
        unit_config.GrowthStat4 = monster.GrowthStat4;
        unit_config.Desc = monster.Desc;
        unit_config.SkillID4 = monster.SkillID4;
        unit_config.Name = monster.Name;
        unit_config.Body = monster.Body;
        unit_config.Woman = 2;    //0-male 1-female 2-not define
        unit_config.Pierce = monster.Pierce;
        unit_config.Immune = monster.Immune;
        unit_config.Concentrate = true;    //true－蓄力

        unit_config.SkillID3 = monster.SkillID3;
        unit_config.SkillID2 = monster.SkillID2;
        unit_config.SkillID1 = monster.SkillID1;
        unit_config.SkillID4 = monster.SkillID4;
        unit_config.SkillID5 = monster.SkillID5;
        unit_config.SkillID6 = monster.SkillID6;
        unit_config.SkillID7 = monster.SkillID7;
        unit_config.SkillID8 = monster.SkillID8;
        unit_config.SkillID9 = monster.SkillID9;
        unit_config.SkillID10 = monster.SkillID10;

        unit_config.AtkId = monster.AtkId;
        unit_config.Attr = 1;    //主属性固定为1.物理
        unit_config.Range = 1;    //默认1
        unit_config.NearestAttack = true;
        unit_config.Prefixes = monster.Name;  //怪物前缀用怪物名称
        unit_config.AiTree = monster.TreeAi;
        unit_config.IsNew = monster.IsNew;
        return unit_config;
    }

    /// <summary>
    /// Returns the monster row. Only when the row exists does it overwrite unit_config with a
    /// converted copy; otherwise unit_config keeps the caller's value, which lets
    /// GetUnitOrMonsterInfo keep its null.
    /// </summary>
    public static Monster_config GetMonsterInfo(int id, ref Unit_config unit_config)
    {
        Monster_config info = ConfigMgr.getInstance().getByEntry<Monster_config>(id);
        if (info != null)
        {
            unit_config = CreateInfoByMonster(info);
        }
        return info;
    }

    /// <summary>
    /// Scales ten stats of the monster row by 1000 and by the level derived from exp, keyed by the
    /// int value of LJAttrTypeEnum. Example: Attack 12 at a level of 5 stores 12 * 1000 * 5 =
    /// 60000. GetFightTourEnemyUnitData uses the same factor of 1000 for its attributes. An unknown
    /// monster gives an empty dictionary.
    /// </summary>
    public static Dictionary<int, Int64> GetMonsterAttr(int id, int exp)
    {
        Dictionary<int, Int64> val = new Dictionary<int, Int64>();

        Monster_config info = ConfigMgr.getInstance().getByEntry<Monster_config>(id);
        if (info != null)
        {
            int lv = GetUnitLv(exp);
            val.Add((int)LJAttrTypeEnum.MaxHP, (Int64)(info.MaxHP * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.Attack, (Int64)(info.Attack * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.PhysicAttack, (Int64)(info.PhysicAttack * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.MagicAttack, (Int64)(info.MagicAttack * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.PhysicDefence, (Int64)(info.PhysicDefence * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.MagicDefence, (Int64)(info.MagicDefence * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.Critical, (Int64)(info.Critical * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.ImmuneCritical, (Int64)(info.ImmuneCritical * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.Hit, (Int64)(info.Hit * 1000 * lv));
            val.Add((int)LJAttrTypeEnum.Dodge, (Int64)(info.Dodge * 1000 * lv));
        }
        return val;
    }

    /// <summary>
    /// Walks UnitLevel_config in table order and stops at the first row whose TotalExp exceeds
    /// nExp, returning that row's Level. TotalExp therefore acts as the cumulative threshold for
    /// leaving a level. Example: rows (1, 100) and (2, 300) with exp 150 give 2. Experience at or
    /// above every threshold leaves the last row selected, so the last level is returned. Exp of 0
    /// or below returns 1 without reading the table.
    /// </summary>
    public static int GetUnitLv(int nExp)
    {
        if (nExp <= 0)
        {
            return 1;
        }

        ArrayList itemList = ConfigMgr.getInstance().getList<UnitLevel_config>();

        UnitLevel_config unitLvInfo = null;
        for (int i = 0; i < itemList.Count; ++i)
        {
            unitLvInfo = itemList[i] as UnitLevel_config;
            if (unitLvInfo.TotalExp > nExp)
            {
                break;
            }
        }

        // Reached only with an empty level table. The fallback then reads the last level of
        // AccountLevel_config instead.
        if (unitLvInfo == null)
        {
            return GetMaxLevel();
        }

        return unitLvInfo.Level;
    }

    /// <summary>
    /// Returns the highest experience that still counts as level nLv: one below the TotalExp of the
    /// row fetched with key nLv. This pairs with GetUnitLv. Example: if that row has TotalExp 300
    /// the result is 299, and GetUnitLv(299) on the rows above gives 2. An nLv of 0 or below gives
    /// 0.
    /// </summary>
    public static int GetUnitMaxExp(int nLv)
    {
        if (nLv <= 0)
        {
            return 0;
        }
        //满级后专属武器也会提示获得经验不足，这里屏蔽以满级不升经验了
        if (nLv >= GetMaxLevel())
        {
            // At or above the cap (from AccountLevel_config) it returns the full TotalExp of the
            // row keyed GetMaxLevel() - 1, without subtracting one.
            return ConfigMgr.getInstance().getByEntry<UnitLevel_config>(GetMaxLevel() - 1).TotalExp;
        }
        return ConfigMgr.getInstance().getByEntry<UnitLevel_config>(nLv).TotalExp - 1;
    }

    /// <summary>
    /// Divides an effect point value by the EffPoint of the unit's current level row. Example: 50
    /// points at a level whose EffPoint is 200 gives 0.25. A missing level row gives 0.
    /// </summary>
    public static float GetMagicEffRatio(int nUnitExp, float fMagicEffPoint)
    {
        int iLv = GetUnitLv(nUnitExp);
        UnitLevel_config unitLv = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(iLv);

        if (unitLv != null)
        {
            return (fMagicEffPoint / unitLv.EffPoint);
        }
        return 0;
    }

    /// <summary>
    /// The level cap is the Level of the last AccountLevel_config row in table order, not the
    /// largest Level found; an empty table gives 0. GetUnitLv, GetUnitMaxExp and GetEffPointVal all
    /// take their cap from here.
    /// </summary>
    public static int GetMaxLevel()
    {
        ArrayList itemList = ConfigMgr.getInstance().getList<AccountLevel_config>();

        if (itemList.Count <= 0)
        {
            return 0;
        }

        return (itemList[itemList.Count - 1] as AccountLevel_config).Level;
    }

    /// <summary>
    /// Clamps lv to the cap, then reads that level's EffPoint. A missing row returns
    /// float.MaxValue, and any point value divided by that is close to zero.
    /// </summary>
    public static float GetEffPointVal(byte lv)
    {
        lv = (byte)Math.Min(lv, GetMaxLevel());
        UnitLevel_config unitLv = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(lv);

        if (unitLv != null)
        {
            return unitLv.EffPoint;
        }

        return float.MaxValue;
    }

    /// <summary>
    /// 根据怪物组获取boss怪
    /// </summary>
    public static Unit_config GetBossMonInfo(short sMonGroupID)
    {
        // Resolves the group's Boss ID through GetUnitOrMonsterInfo, so a unit row wins over a
        // monster with the same ID. A missing group gives null.
        MonsterGroup_config config = ConfigMgr.getInstance().getByEntry<MonsterGroup_config>(sMonGroupID);
        if (config == null)
        {
            return null;
        }

        return GetUnitOrMonsterInfo(config.Boss);
    }

    /// <summary>
    /// 根据怪物组获取弱势怪与强势怪,0-弱势怪, 1-强势怪,2-boss
    /// </summary>
    public static Dictionary<byte, List<short>> GetListMonID(short sMonGroupID)
    {
        // Result keys: 0 for weak monsters, 1 for strong, 2 for a one-element list holding Boss,
        // and 3 for BossAssistant. For keys 0 and 1, the order column replaces the plain monster
        // column unless it is empty or the literal "-1". Example: WeakOrder "-1" makes key 0 come
        // from WeakMon, while a filled WeakOrder makes key 0 come from WeakOrder. A missing group
        // gives an empty dictionary.
        Dictionary<byte, List<short>> _monList = new Dictionary<byte, List<short>>();
        MonsterGroup_config config = ConfigMgr.getInstance().getByEntry<MonsterGroup_config>(sMonGroupID);
        if (config != null)
        {
            List<short> bossList = new List<short>();
            bossList.Add((short)config.Boss);

            if (config.WeakOrder == "-1" || string.IsNullOrEmpty(config.WeakOrder))
            { _monList.Add((byte)0, StrParser.ParseDecShortList(config.WeakMon)); }
            else
            { _monList.Add((byte)0, StrParser.ParseDecShortList(config.WeakOrder)); }
            if (config.StrongOrder == "-1" || string.IsNullOrEmpty(config.StrongOrder))
            { _monList.Add((byte)1, StrParser.ParseDecShortList(config.StrongMon)); }
            else
            { _monList.Add((byte)1, StrParser.ParseDecShortList(config.StrongOrder)); }
            _monList.Add((byte)2, bossList);
            _monList.Add((byte)3, StrParser.ParseDecShortList(config.BossAssistant));
        }

        return _monList;

    }
    /// <summary>
    /// 根据怪物组获取弱势怪与强势怪,0-弱势怪, 1-强势怪,2-boss
    /// </summary>
    public static Dictionary<byte, List<short>> GetListMonIdAndOrder(short sMonGroupID, ref List<bool> orders)
    {
        // Builds the same lists as GetListMonID and also appends two flags to orders: first for
        // weak, then for strong. A flag is true when the order column was used. orders is appended
        // to, never cleared, gets nothing when the group is missing, and must not be null.
        Dictionary<byte, List<short>> _monList = new Dictionary<byte, List<short>>();
        MonsterGroup_config config = ConfigMgr.getInstance().getByEntry<MonsterGroup_config>(sMonGroupID);
        if (config != null)
        {
            List<short> bossList = new List<short>();
            bossList.Add((short)config.Boss);

            bool isWeak_rondom = config.WeakOrder == "-1" || string.IsNullOrEmpty(config.WeakOrder);
            orders.Add(!isWeak_rondom);

            bool isStrong_rondom = config.StrongOrder == "-1" || string.IsNullOrEmpty(config.StrongOrder);
            orders.Add(!isStrong_rondom);

            if (isWeak_rondom)
            { _monList.Add((byte)0, StrParser.ParseDecShortList(config.WeakMon)); }
            else
            { _monList.Add((byte)0, StrParser.ParseDecShortList(config.WeakOrder)); }
            if (isStrong_rondom)
            { _monList.Add((byte)1, StrParser.ParseDecShortList(config.StrongMon)); }
            else
            { _monList.Add((byte)1, StrParser.ParseDecShortList(config.StrongOrder)); }
            _monList.Add((byte)2, bossList);
            _monList.Add((byte)3, StrParser.ParseDecShortList(config.BossAssistant));
        }

        return _monList;

    }


    /// <summary>
    /// 获取兵种基础属性
    /// </summary>
    public static float GetUnitBaseStat(JClass.JUnitInfo unitInfo, JDict.BaseStatType type, UtilSys.JFloat[] buffVal = null, bool addVal = true)
    {
        // Buff part: only STR, DEX, WIS and DUR read buffVal, at the enum's byte value as index,
        // so buffVal must be long enough for those indices. Any other type adds 0.
        float val = 0;
        if (buffVal != null)
        {
            switch (type)
            {
                case BaseStatType.STR:
                    val = buffVal[(byte)BaseStatType.STR];
                    break;
                case BaseStatType.DEX:
                    val = buffVal[(byte)BaseStatType.DEX];
                    break;
                case BaseStatType.WIS:
                    val = buffVal[(byte)BaseStatType.WIS];
                    break;
                case BaseStatType.DUR:
                    val = buffVal[(byte)BaseStatType.DUR];
                    break;
            }
        }

        Unit_config config = GetUnitOrMonsterInfo((Int16)unitInfo.m_sUnitID);

        // A grade of 0 is written back to the caller's unitInfo as 1 before the grade row is read,
        // so this call changes its argument.
        unitInfo.m_byUnitGrade = unitInfo.m_byUnitGrade > 0 ? unitInfo.m_byUnitGrade : (byte)1;
        UnitGrade_config gradeInfo = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(unitInfo.m_byUnitGrade);

        // Base = growth stat * (1 + (level - 1) * BaseStatGrowthRatio). Example: GrowthStat1 10,
        // level 11 and ratio 0.1 give 10 * (1 + 10 * 0.1) = 20 STR, plus the buff when addVal is
        // true. Level 1 returns the growth stat unchanged. Both the unit row and the grade row
        // must exist.
        float baseVal = ConfigMgrHelper.GetGrowthStat(config, type) * (1.0f + (ConfigMgrHelper.GetUnitLv(unitInfo.m_nUnitExp) - 1) * gradeInfo.BaseStatGrowthRatio);

        if (addVal)
        {
            baseVal += val;
        }

        return baseVal;
    }

    /// <summary>
    /// Per-level increase of one stat: growth stat times the grade's ratio. This is the term
    /// GetUnitBaseStat multiplies by (level - 1). Example: growth 10 with ratio 0.1 gives 1 per
    /// level. A missing grade row logs an error and returns 1.
    /// </summary>
    public static float GetUnitGrowthStat(JClass.JUnitInfo unitInfo, JDict.BaseStatType type)
    {
        Unit_config config = GetUnitOrMonsterInfo((Int16)unitInfo.m_sUnitID);
        UnitGrade_config gradeInfo = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)unitInfo.m_byUnitGrade);
        if (gradeInfo == null)
        {
            GameDebug.LogError("Error Unit Grade " + unitInfo.m_byUnitGrade);
            return 1f;
        }

        //根据配置表来的数据，负数背后做了换底处理
        return ConfigMgrHelper.GetGrowthStat(config, type) * gradeInfo.BaseStatGrowthRatio;
    }

    /// <summary>
    /// Maps STR, DEX, WIS and DUR to GrowthStat1 through GrowthStat4 in that order; any other type
    /// gives 0. info must not be null.
    /// </summary>
    public static float GetGrowthStat(Unit_config info, BaseStatType type)
    {
        switch (type)
        {
            case BaseStatType.STR:
                return info.GrowthStat1;
            case BaseStatType.DEX:
                return info.GrowthStat2;
            case BaseStatType.WIS:
                return info.GrowthStat3;
            case BaseStatType.DUR:
                return info.GrowthStat4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 获取特殊望远镜类型
    /// </summary>
    public static Int16 GetSpecialEff(Unit_config info, int idx)
    {
        // Returns -1 when SpecialEff1 is null or idx is past the last '|'-separated part.
        // Otherwise it converts that part with Convert.ToInt16, which throws on text that is not
        // numeric. Example: "4|9" gives 9 for idx 1 and -1 for idx 2.
        if(info.SpecialEff1 == null)
            return -1;

        string[] effs = info.SpecialEff1.Split('|');
        if (idx < effs.Length)
        {
            return System.Convert.ToInt16(effs[idx]);
        }

        return -1;
    }

    /// <summary>
    /// Walks UnitPromotion_config in table order, keeps the UpgStep of the last row whose DemandLv
    /// is at or below level, and stops at the first row that demands more, so rows must be sorted
    /// by DemandLv. Example: rows (10, step 2) and (30, step 3): level 25 gives 2, and level 5
    /// gives the default 1.
    /// </summary>
    public static byte GetMaxUpgStep(int level)
    {
        byte maxStep = 1;

        ArrayList itemList = ConfigMgr.getInstance().getList<UnitPromotion_config>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            UnitPromotion_config info = itemList[i] as UnitPromotion_config;
            if (level < info.DemandLv)
            {
                break;
            }
            maxStep = (byte)info.UpgStep;
        }
        return maxStep;
    }

    /// <summary>
    /// Lists every unit row, then a converted copy of every monster row. An ID in both tables
    /// therefore appears twice, and the monster entries are new objects on each call.
    /// </summary>
    public static List<Unit_config> GetAllUnitInfo()
    {
        ArrayList uList = ConfigMgr.getInstance().getList<Unit_config>();
        ArrayList mList = ConfigMgr.getInstance().getList<Monster_config>();
        List<Unit_config> temp = new List<Unit_config>();
        for (int i = 0; i < uList.Count; ++i)
        {
            temp.Add(uList[i] as Unit_config);
        }

        for (int i = 0; i < mList.Count; ++i)
        {
            temp.Add(CreateInfoByMonster(mList[i] as Monster_config));
        }

        return temp;
    }

    /// <summary>
    /// Gets the level from experience, then that level row's SkillCnt; 0 when the row is missing.
    /// GetUnitSkillCountByUnitGrade instead goes by grade.
    /// </summary>
    public static int GetUnitSkillCountByExp(int exp)
    {
        int skillCnt = 0;

        int lv = ConfigMgrHelper.GetUnitLv(exp);
        UnitLevel_config uLvInfo = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(lv);
        if (uLvInfo != null)
        {
            skillCnt = uLvInfo.SkillCnt;
        }

        return skillCnt;
    }
    /// <summary>
    /// Fixed table: grade 0 or below is treated as 1 and gives 3, grade 2 gives 4, grade 3 gives 5,
    /// and any grade above 3 gives 0. Several callers use this count as the number of skill levels
    /// a unit owns.
    /// </summary>
    public static int GetUnitSkillCountByUnitGrade(int unitGrade)
    {
        int skillCnt = 0;

        if (unitGrade <= 0)
            unitGrade = 1;

        switch (unitGrade)
        {
            case 1:
                skillCnt = 3;
                break;
            case 2:
                skillCnt = 4;
                break;
            case 3:
                skillCnt = 5;
                break;
            default:
                break;
        }

        return skillCnt;
    }
    /// <summary>
    /// Each leading row whose SkillCnt does not exceed skillIndex sets the result to its Level + 1;
    /// a row whose SkillCnt equals skillIndex leaves it unchanged. The walk stops at the first row
    /// with SkillCnt above skillIndex. If the very first row already exceeds skillIndex, that row's
    /// own Level is returned. Example: rows (1, 3), (2, 3), (3, 4), (4, 5) with skillIndex 4 give
    /// 3.
    /// </summary>
    public static int GetUnitSkillOpenLv(int skillIndex)
    {
        int lv = 1;

        ArrayList lvInfo = ConfigMgr.getInstance().getList<UnitLevel_config>();

        int tempIndex = 0;
        foreach (var curUnit in lvInfo)
        {
            UnitLevel_config curLvInfo = curUnit as UnitLevel_config;
            if (curLvInfo != null)
            {
                if (tempIndex == 0 && skillIndex < curLvInfo.SkillCnt)
                {
                    lv = curLvInfo.Level;
                    break;
                }
                else
                {
                    if (skillIndex < curLvInfo.SkillCnt) break;
                    else
                    {
                        if (skillIndex != curLvInfo.SkillCnt)
                            lv = curLvInfo.Level + 1;
                    }
                }
                tempIndex++;
            }
        }

        return lv;
    }
    /// <summary>
    /// Only indices 3 and 4 have a text. Indices below 3 and above 4 give an empty string.
    /// </summary>
    public static string GetUnitSkillOpenDesc(int skillIndex)
    {
        string desc = string.Empty;
        if (skillIndex < 3)
            return desc;

        if (skillIndex == 3)
        {
            desc = STR.Get("UI25691");
        }
        else if (skillIndex == 4)
        {
            desc = STR.Get("UI25692");
        }

        return desc;
    }

    /// <summary>
    /// Wraps the localized Name in a Unity rich-text color tag, using ColVal exactly as stored. A
    /// null config gives an empty string.
    /// </summary>
    public static string FieldEffect_Color_Name(FieldEffect_config cfg)
    {
        if (cfg == null)
            return string.Empty;
        return "<color=" + cfg.ColVal + ">" + STR.Get (cfg.Name) + "</color>";
    }

    /// <summary>
    /// Fills the placeholders [lv], [etc], [oprt], [hit], [atk], [eff], [itv] and [val] in desc for
    /// one effect element. Percent placeholders use the "0.#%" format, and each is left empty when
    /// its value is 0, so 0.25 shows as 25% and 0 shows as nothing.
    /// </summary>
    public static string EffectStr(byte type, float valTotal, float valOri, float valRatio, float hitRatio, string desc, byte lv = 0, float interval = 0f, bool isLbyEff = false, bool isFieldEff = false, bool showAddVal = true)
    {
        // With showAddVal false, the base is set equal to the total. [val] below then takes the
        // plain branch and shows no bonus in parentheses.
        if (!showAddVal)
            valOri = valTotal;

        string str = desc;

        string eltName = "UI0857";

        // The two HP-change types and the two skill-energy types use a different positive word for
        // [etc] than every other type.
        switch ((LJAttrTypeEnum)type)
        {
            case LJAttrTypeEnum.ChangeHP_Per5s:
            case LJAttrTypeEnum.SkEnergyChange_Per5s:
            case LJAttrTypeEnum.SkEnergyChange:
            case LJAttrTypeEnum.ChangeHP:
                eltName = "UI0774";
                break;
        }

        // [lv] is replaced only for a positive lv. With the default of 0, any [lv] stays in the
        // text.
        if (lv > 0)
        {
            str = str.Replace("[lv]", lv.ToString());
        }

        // Field effects are multiplied by the current World's raidAbstateRatio before any
        // placeholder is formatted, and only while World.single is set.
        if(World.single && isFieldEff)
        {
            valTotal *= World.single.raidAbstateRatio;
        }

        // A valTotal of exactly 0 counts as negative here: it gets the second word and a "-" sign.
        str = str.Replace("[etc]", valTotal > 0 ? STR.Get(eltName) : STR.Get("UI0775"));
        str = str.Replace("[oprt]", valTotal > 0 ? "+" : "-");

        str = str.Replace("[hit]", hitRatio == 0 ? string.Empty : hitRatio.ToString("0.#%"));
        str = str.Replace("[atk]", valRatio == 0 ? string.Empty : valRatio.ToString("0.#%"));
        // Unlike [hit] and [atk], which format the raw ratio, [eff] first passes valTotal through
        // BattleBuffUtil.RealBuffVal.
        str = str.Replace("[eff]", valTotal == 0 ? string.Empty : BattleBuffUtil.RealBuffVal(valTotal).ToString("0.#%"));
        str = str.Replace("[itv]", interval == 0 ? string.Empty : interval.ToString());
        // With no bonus, [val] shows the absolute value of the total rounded up. Example: -12.3
        // becomes CeilToInt -12, shown as 12.
        if (valOri == valTotal)
        {
            str = str.Replace("[val]", Math.Abs(Mathf.CeilToInt(valTotal)).ToString());
        }
        else
        {
            // With a bonus, [val] shows the absolute truncated base and the rounded-up difference
            // in parentheses. Example: valOri 100 and valTotal 130.4 give "100 (+31)".
            float addVal = Math.Abs(valTotal - valOri);
            str = str.Replace("[val]", Math.Abs((int)valOri) + " (" + (addVal > 0 ? "+" : string.Empty) + Mathf.CeilToInt(addVal) + ")");
        }

        // ImmuneAbnormal gets an extra localized note in parentheses, but only while bonuses are
        // shown.
        if (showAddVal && type == (byte)LJAttrTypeEnum.ImmuneAbnormal)
        {
            str += " (" + STR.Get("UI1455") + ")";
        }

        return str;
    }

    /// <summary>
    /// Gets the element's value at the given grade and at grade 1, plus the ratio at the given
    /// grade, and formats them with EffectStr. Any difference between the two grades therefore
    /// appears as the "(+N)" part of [val].
    /// </summary>
    private static string _get_effectelt_str(MagicEffectInfo eltInfo, byte lv, float hitRatio, byte grade, bool isLbyEff, bool isFieldEff, bool showAddVal)
    {
        float valTotal = eltInfo.GetLvValue(lv, grade);
        float valOri = eltInfo.GetLvValue(lv, 1);
        float valRatio = eltInfo.GetLvRatio(lv, grade);
        return EffectStr(eltInfo.m_byType, valTotal, valOri, valRatio, hitRatio, eltInfo.m_strDesc, lv, eltInfo.m_fInterval, isLbyEff, isFieldEff, showAddVal);
    }

    /// <summary>
    /// Creates one MagicEffectInfo for each of the three slots whose EffType is positive, so the
    /// list holds 0 to 3 elements in slot order. Intervals are multiplied by 0.001, so an interval1
    /// of 5000 is passed as 5. Descriptions are localized here through STR.Get. A null config gives
    /// an empty list.
    /// </summary>
    public static List<MagicEffectInfo> GetMagicEffectInfo(MagicEffect_config cfg)
    {
        List<MagicEffectInfo> eltList = new List<MagicEffectInfo>();
        if (cfg != null)
        {
            if (cfg.EffType1 > 0)
            {
                eltList.Add(new MagicEffectInfo((byte)cfg.EffType1, (byte)cfg.EffAttrType1, cfg.EffGrowth1, cfg.interval1 * 0.001f, cfg.EffValue1, cfg.BaseRatio1, cfg.GrowthRatio1, cfg.DamageRate1, STR.Get(cfg.EffDesc1), cfg.NeedBUFF1));
            }
            if (cfg.EffType2 > 0)
            {
                eltList.Add(new MagicEffectInfo((byte)cfg.EffType2, (byte)cfg.EffAttrType2, cfg.EffGrowth2, cfg.interval2 * 0.001f, cfg.EffValue2, cfg.BaseRatio2, cfg.GrowthRatio2, cfg.DamageRate2, STR.Get(cfg.EffDesc2), cfg.NeedBUFF2));
            }
            if (cfg.EffType3 > 0)
            {
                eltList.Add(new MagicEffectInfo((byte)cfg.EffType3, (byte)cfg.EffAttrType3, cfg.EffGrowth3, cfg.interval3 * 0.001f, cfg.EffValue3, cfg.BaseRatio3, cfg.GrowthRatio3, cfg.DamageRate3, STR.Get(cfg.EffDesc3), cfg.NeedBUFF3));
            }
        }
        return eltList;
    }

    /// <summary>
    /// Returns true for exactly twelve types: the eleven Immune types listed plus RegistAbnormal.
    /// GetUnitAbRegistPoints uses a separate check, JDict.AbStateInfo.isAbnormalImmune.
    /// </summary>
    public static bool IsImmuneEffect(LJAttrTypeEnum type)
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
                return true;
            default:
                return false;
        }
    }

    /// <summary>获取 Effect 文本说明</summary>
    public static string GetMagicEffDesc(SkillType type, MagicEffect_config cfg, byte lv, byte grade = 1, bool addHeader = true, bool isRelationEff = false)
    {
        // Starts from a colored default header, which is all that a null config returns.
        string str = "<color=#6699cc>" + STR.Get("UI0778")/*Buff效果*/ + " </color>";
        if (cfg == null)
            return str;

        // Special rows swap the default header for a label plus the localized EffDesc1. Their
        // element texts are still appended below.
        if (cfg.IsSpecial)
        {
            str = "<color=#6699cc>" + STR.Get("UI1311")/*机制:*/ + " </color>" + STR.Get(cfg.EffDesc1);
        }
        else if (cfg.AbState == 0)
        {
            string header = string.Empty;
            if (addHeader)
            {
                // An explicit DescHeader takes priority. Without one, non-active skills get a
                // label chosen by Party and active skills get no header. With addHeader false the
                // result starts empty, which drops the default header.
                if (!string.IsNullOrEmpty(cfg.DescHeader))
                {
                    header = STR.Get(cfg.DescHeader);
                }
                else if (type != JDict.SkillType.Active)
                {
                    header = "<color=#6699cc>" + (cfg.Party == (int)SkillRefType.ePlayer ? STR.Get("UI0704")/*己方*/ : STR.Get("UI0703")/*敌方*/) + " </color>";
                }
            }
            str = header.Replace("[lv]", lv.ToString());
        }
        else
        {
            // Rows whose AbState is not 0 keep the default header. They append a text formatted
            // from the level and the localized DescHeader, followed by ", ".
            str = str + STR.Get("UI0714", lv.ToString(), STR.Get(cfg.DescHeader)) + ", ";
        }

        // A localized DescHeader that contains a line break replaces everything built so far,
        // special rows included. isRelationEff then clears the header completely, leaving only the
        // element texts.
        bool showInNewLine = (STR.Get(cfg.DescHeader) != null && STR.Get(cfg.DescHeader).Contains("\n"));
        if (showInNewLine)
        {
            str = STR.Get(cfg.DescHeader);
        }

        if (isRelationEff)
        {
            str = string.Empty;
        }

        List<MagicEffectInfo> eltList = GetMagicEffectInfo(cfg);
        //命中率
        float hitRatio = BattleBuffUtil.RealBuffVal(cfg.HitRatioBase + (lv - 1) * cfg.HitRatioGrowth);
        if (eltList.Count > 0)
        {
            float duration = cfg.Duration;
            if (cfg.AuraDuration != -1)
            {
                duration *= cfg.AuraDuration;
            }

            bool isLbyEff = false;
            int nCount = 0;
            foreach (MagicEffectInfo eltInfo in eltList)
            {
                // Element texts are joined with ", ". Arguments go in by position: showInNewLine
                // fills the isLbyEff slot, the local false fills isFieldEff, and addHeader becomes
                // showAddVal. Without a header, the bonus part of [val] is hidden, and field
                // scaling never applies from here.
                str += (nCount > 0 ? ", " : string.Empty) + _get_effectelt_str(eltInfo, lv, hitRatio, grade, showInNewLine, isLbyEff, addHeader);
                nCount++;
            }
        }

        // [dur] and [aur] are replaced last, so they are filled wherever they appear, header and
        // element texts alike. A zero value leaves them empty.
        str = str.Replace("[dur]", (float)cfg.Duration == 0 ? string.Empty : ((float)cfg.Duration).ToString());
        str = str.Replace("[aur]", (float)cfg.AuraDuration == 0 ? string.Empty : ((float)cfg.AuraDuration).ToString());

        return str;
    }

    /// <summary>【完美眩晕代表】</summary>
    public static FastBuf.MagicEffect_config perfectStunEff
    {
        // Built on first read and shared afterwards, so a change a caller makes to the returned
        // object is seen by every later reader.
        get
        {
            if (_perfectStunEff == null)
            {
                CreatePerfectStunEff();
            }
            return _perfectStunEff;
        }
    }
    
    /// <summary>
    /// Builds an effect in code rather than from the table, with ID -99. It has two elements,
    /// ImmunePerfectStun and ImmunePerfectBlock, each with value and growth 80. EffType3 is -1, so
    /// GetMagicEffectInfo skips the third slot.
    /// </summary>
    private static void CreatePerfectStunEff()
    { 
        _perfectStunEff = new FastBuf.MagicEffect_config();
        _perfectStunEff.ID = -99;
        _perfectStunEff.Name = string.Empty;
        _perfectStunEff.Party = 0;
        _perfectStunEff.AbState = 12;
        _perfectStunEff.Duration = 1;
        _perfectStunEff.AuraDuration = 0f;
        _perfectStunEff.Icon = "magicStun";
        _perfectStunEff.DescHeader = string.Empty;
        _perfectStunEff.Effect = "debuffStun";
        _perfectStunEff.EffType1 = (byte)JClass.LJAttrTypeEnum.ImmunePerfectStun;
        _perfectStunEff.EffGrowth1 = 80;
        _perfectStunEff.EffValue1 = 80;
        _perfectStunEff.DamageRate1 = 1;
        _perfectStunEff.EffDesc1 = string.Empty;
        _perfectStunEff.BaseRatio1 = 1;
        _perfectStunEff.EffType2 = (byte)JClass.LJAttrTypeEnum.ImmunePerfectBlock;
        _perfectStunEff.EffGrowth2 = 80;
        _perfectStunEff.EffValue2 = 80;
        _perfectStunEff.DamageRate2 = 1;
        _perfectStunEff.EffDesc2 = string.Empty;
        _perfectStunEff.BaseRatio2 = 1;
        _perfectStunEff.EffType3 = -1;
        _perfectStunEff.NextBuffID = -1;
        _perfectStunEff.stack = 1;
    }

    #endregion

    /// <summary>
    /// Parses the skill's MagicEffect column into effect IDs with StrParser.ParseDecShortList. The
    /// literal "-1" or a null config gives an empty list.
    /// </summary>
    public static List<Int16> GetSkillMagicEffect(UnitSkill_config cfg)
    {
        List<Int16> effList = new List<Int16>();
        if (cfg != null && cfg.MagicEffect != "-1")
        {
            effList = StrParser.ParseDecShortList(cfg.MagicEffect);
        }

        return effList;
    }

#region 技能描述

    /// <summary>
    /// Builds a multi-line description; cfg must not be null. Only Normal-type skills get the
    /// damage line: ratio = BaseRatio + (level - 1) * GrowthRatio and flat = AddDamage +
    /// AddDamageGrowth * (level - 1). Example: BaseRatio 1.2, GrowthRatio 0.1 and level 3 show
    /// 140%; AddDamage 50 with growth 10 shows 70. Then each listed effect adds one GetMagicEffDesc
    /// line at grade 1.
    /// </summary>
    public static string GetSkillActionStr(UnitSkill_config cfg, byte level, bool use_special_format = false)
    {
        string str = string.Empty;

        if (cfg.Type == (byte)SkillType.Normal)
        {
            float baseVal = cfg.AddDamage + cfg.AddDamageGrowth * (level - 1);
            float ratio = cfg.BaseRatio + (level - 1) * cfg.GrowthRatio;

            string val = string.Empty;
            // With use_special_format, the ratio and flat parts go on separate lines, and the flat
            // part is indented by padding whose width depends on MissileCount. Otherwise the parts
            // are joined by "+".
            if (ratio > 0f)
            {
                val += ratio.ToString("0.#%") + STR.Get("UI24203") + (use_special_format ? "\n" : "+");
            }
            if (baseVal > 0f)
            {
                val += (use_special_format ? (cfg.MissileCount <= 0 ? "       " : "         ") : string.Empty) + Mathf.CeilToInt(baseVal) + STR.Get("UI24204");
            }

            if (ratio > 0f || baseVal > 0f)
            {
                // MissileCount chooses which of two localized templates wraps the combined value.
                // The line is omitted when both parts are zero or negative.
                str += STR.Get(cfg.MissileCount <= 0 ? "UI0450" : "UI0768", val) + "\n";
            }

            if (cfg.Concentrate)
            {
                str += STR.Get("UI0987", "2") + "\n";
            }
        }

        List<Int16> effList = GetSkillMagicEffect(cfg);
        for (int i = 0; i < effList.Count; ++i)
        {
            // A missing effect row is still passed on, and GetMagicEffDesc then yields only its
            // default header for that line.
            MagicEffect_config eltCfg = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effList[i]);
            str += ConfigMgrHelper.GetMagicEffDesc((SkillType)cfg.Type, eltCfg, level, 1, true) + "\n";
        }
        return str;
    }
#endregion

#region 兵团技能

    public static GuildSkill_config GetGuildSkillConfigInfo(byte bySkillIdx)
    {
        GuildSkill_config config = null;
        config = ConfigMgr.getInstance().getByEntry<GuildSkill_config>(bySkillIdx);
        return config;
    }
#endregion

#region 稻草人战斗关联基础

    /// <summary>
    /// Collects FieldEffID1, then FieldEffID2, skipping IDs of zero or below. Each ID is narrowed
    /// to Int16 and wrapped as JShort. A null config gives an empty list.
    /// </summary>
    public static List<UtilSys.JShort> GetFieldEffIDList(Labyrinth_config config)
    {
        List<UtilSys.JShort> fieldEffIDList = new List<UtilSys.JShort>();
        if (config != null)
        {
            if (config.FieldEffID1 > 0)
                fieldEffIDList.Add((UtilSys.JShort)(Int16)config.FieldEffID1);

            if (config.FieldEffID2 > 0)
                fieldEffIDList.Add((UtilSys.JShort)(Int16)config.FieldEffID2);
        }
        return fieldEffIDList;
    }
    public static LabyrinthBuff_config GetLbyBuffInfo(Int16 sLbyBuffID)
    {
        LabyrinthBuff_config config = new LabyrinthBuff_config();
        config = ConfigMgr.getInstance().getByEntry<LabyrinthBuff_config>(sLbyBuffID);
        return config;
    }
    /// <summary>
    /// Field level = ReqLevel + (Floor - 1). Example: ReqLevel 30 on floor 3 gives 32. A null
    /// config gives 0.
    /// </summary>
    public static Int16 GetFieldLv(Labyrinth_config config)
    {
        Int16 field = 0;
        if (config != null)
        {
            field = (Int16)(config.ReqLevel + (config.Floor - 1));
        }
        return field;
    }

#endregion

#region 据点战基础
    /// <summary>
    /// Until this runs, both cooldown bases keep their 1.0 defaults.
    /// </summary>
    public static void InitBattleConst()
    {
        // Index [0] is read before any check, so the table needs at least one row.
        static_var_config var = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if(var != null)
        {
            AVOID_COOLTIME_ORI = var.AVOID_COOLTIME_ORI;
            DEFENCE_COOLTIME_ORI = var.DEFENCE_COOLTIME_ORI;
        }
    }

    /// <summary>
    /// Fills _dictStatic on the first call and answers from it afterwards, so later table changes
    /// are not seen. An empty table leaves the cache empty, and the table is then scanned again on
    /// every call. Dictionary.Add throws if two rows share a Type. Unknown names return 0.
    /// </summary>
    public static float GetOldStaticConfig(string name)
    {
        if (_dictStatic.Count == 0)
        {
            ArrayList itemList = ConfigMgr.getInstance().getList<StaticInfo_config>();
            foreach (StaticInfo_config it in itemList)
                _dictStatic.Add(it.Type, it.Value);
        }

        float val = 0;
        if (_dictStatic.TryGetValue(name, out val))
            return val;

        return 0;
    }
    #endregion

    #region 副本基础信息相关
    /// <summary>
    /// Builds "chapter-order. name" (chapter 2, order 5 gives "2-5. " followed by the name). Elite
    /// dungeons get a bracketed localized tag in front. Unknown IDs give an empty string.
    /// </summary>
    public static string GetDungeonName(int dunID, bool addNumber = true)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
        if (info == null)
        {
            return string.Empty;
        }

        string str = STR.Get(info.DunName);
        if (addNumber)
        {
            str = info.ChapterID.ToString() + "-" + info.OrderInChapter.ToString() + ". " + str;
        }
        if (info.DunType == (byte)EDunType.eDunElite)
        {
            str = "[" + STR.Get("UI0021"/*精英*/) + "] " + str;
        }
        return str;
    }

    /// <summary>
    /// With addNumber, the name is replaced by just "chapter-order". For elite dungeons the result
    /// becomes only the bracketed tag and a space, replacing anything built before.
    /// </summary>
    public static string GetDungeonNameWithOutName(int dunID, bool addNumber = true)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
        if (info == null)
        {
            return string.Empty;
        }

        string str = STR.Get(info.DunName);
        if (addNumber)
        {
            str = info.ChapterID.ToString() + "-" + info.OrderInChapter.ToString();
        }
        if (info.DunType == (byte)EDunType.eDunElite)
        {
            str = "[" + STR.Get("UI0021"/*精英*/) + "] ";
        }
        return str;
    }

    public static string GetDunName(int id)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(id);
        if (info == null)
        {
            return string.Empty;
        }

        string str = STR.Get(info.DunName);

        return str;
    }
    /// <summary>
    /// Only "chapter-order", such as "3-1"; an unknown ID gives an empty string.
    /// </summary>
    public static string GetDunChapter(int id)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(id);
        if (info == null)
        {
            return string.Empty;
        }

        string str = info.ChapterID.ToString() + "-" + info.OrderInChapter.ToString();

        return str;
    }

    /// <summary>
    /// 0 when the dungeon row is missing.
    /// </summary>
    public static int GetDunChapterIdByDupId(int dupId)
    {
        int chapter = 0;
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dupId);
        if (info != null)
        {
            chapter = info.ChapterID;
        }
        return chapter;
    }

    /// <summary>
    /// Elite dungeons get the elite label, and every other type gets the normal label.
    /// </summary>
    public static string GetDunTypeName(int id)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(id);
        if (info == null)
        {
            return string.Empty;
        }

        string str = STR.Get("UI0020");
        if (info.DunType == (byte)EDunType.eDunElite)
        {
            str = STR.Get("UI0021");
        }
        return str;
    }

    public static string GetChapterName(short chapterID, bool addChapterNum = true)
    {
        //ChapterID对应UI文本编号
        //Name对应章节ID
        Chapter_config info = ConfigMgr.getInstance().getByEntry<Chapter_config>(chapterID);
        if (info == null)
        {
            return string.Empty;
        }
        string str = STR.Get(info.Name);
        if (addChapterNum)
        {
            // The chapter number text is looked up under "UI255" followed by 70 + chapterID
            // (chapter 3 uses "UI25573"). It is passed into the UI0142 template and placed before
            // the name.
            str = STR.Get("UI0142", STR.Get("UI255" + (70 + chapterID).ToString())) + " " + str;
        }

        return str;
    }

    /// <summary>
    /// Same lookup as GetChapterName, but with addChapterNum the result is only the numbered
    /// chapter label, without the name.
    /// </summary>
    public static string GetChapteNameWithOutName(short chapterID, bool addChapterNum = true)
    {
        //ChapterID对应UI文本编号
        //Name对应章节ID
        Chapter_config info = ConfigMgr.getInstance().getByEntry<Chapter_config>(chapterID);
        if (info == null)
        {
            return string.Empty;
        }
        string str = STR.Get(info.Name);
        if (addChapterNum)
        {
            str = STR.Get("UI0142", STR.Get("UI255" + (70 + chapterID).ToString()));
        }

        return str;
    }

    /// <summary>
    /// eNone for unknown IDs. Otherwise DunType is cast directly, so a value outside EDunType
    /// passes through unchanged.
    /// </summary>
    public static EDunType GetDunType(int dunID)
    {
        Dungeon_config info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
        if (info == null)
        {
            return EDunType.eNone;
        }

        return (EDunType)info.DunType;
    }

    /// <summary>
    /// Filters the whole dungeon table by chapter and type, keeping table order.
    /// GetListOrderInChapter applies the same filter, so the two lists line up index by index.
    /// </summary>
    public static List<int> GetListDunID(int byChapterID, EDunType eType)
    {
        List<int> list = new List<int>();

        ArrayList itemList = ConfigMgr.getInstance().getList<Dungeon_config>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            Dungeon_config info = itemList[i] as Dungeon_config;
            if (info.ChapterID != byChapterID)
            {
                continue;
            }

            if (info.DunType != (byte)eType)
            {
                continue;
            }

            list.Add(info.DunID);
        }

        return list;
    }

    public static List<int> GetListOrderInChapter(int byChapterID, EDunType eType)
    {
        List<int> list = new List<int>();

        ArrayList itemList = ConfigMgr.getInstance().getList<Dungeon_config>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            Dungeon_config info = itemList[i] as Dungeon_config;
            if (info.ChapterID != byChapterID)
            {
                continue;
            }

            if (info.DunType != (byte)eType)
            {
                continue;
            }

            list.Add(info.OrderInChapter);
        }

        return list;
    }

    /// <summary>
    /// Fills a reward from one of three normal or three elite slots of the chapter row. An index
    /// outside 1 to 3 returns a JRewardInfo holding only its constructor defaults. A missing
    /// chapter returns null.
    /// </summary>
    public static JRewardInfo GetChapterReward(int chapterID, int index, bool isElite)
    {
        Chapter_config info = ConfigMgr.getInstance().getByEntry<Chapter_config>(chapterID);
        if (info != null)
        {
            JRewardInfo reward = new JRewardInfo();
            if (!isElite)
            {
                switch (index)
                {
                    case 1:
                        reward.m_sRewardID = (Int16)info.NorID1;
                        reward.m_byRewardType = (byte)info.NorType1;
                        reward.m_nRewardValue = info.NorCnt1;
                        break;
                    case 2:
                        reward.m_sRewardID = (Int16)info.NorID2;
                        reward.m_byRewardType = (byte)info.NorType2;
                        reward.m_nRewardValue = info.NorCnt2;
                        break;
                    case 3:
                        reward.m_sRewardID = (Int16)info.NorID3;
                        reward.m_byRewardType = (byte)info.NorType3;
                        reward.m_nRewardValue = info.NorCnt3;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (index)
                {
                    case 1:
                        reward.m_sRewardID = (Int16)info.EliteID1;
                        reward.m_byRewardType = (byte)info.EliteType1;
                        reward.m_nRewardValue = info.EliteCnt1;
                        break;
                    case 2:
                        reward.m_sRewardID = (Int16)info.EliteID2;
                        reward.m_byRewardType = (byte)info.EliteType2;
                        reward.m_nRewardValue = info.EliteCnt2;
                        break;
                    case 3:
                        reward.m_sRewardID = (Int16)info.EliteID3;
                        reward.m_byRewardType = (byte)info.EliteType3;
                        reward.m_nRewardValue = info.EliteCnt3;
                        break;
                    default:
                        break;
                }
            }

            return reward;
        }
        return null;
    }
    #endregion

    #region 等级相关(账号等级,佣兵等级,技能等级,活动赠送经验)

    /// <summary>
    /// Counts AccountLevel_config rows. GetMaxLevel instead reads the last row's Level, so the two
    /// agree only when the levels run 1 to N without gaps.
    /// </summary>
    public static int GetAccountMaxLevel()
    {
        ArrayList itemList = ConfigMgr.getInstance().getList<AccountLevel_config>();

        return itemList.Count;
    }
    /// <summary>
    /// Returns the Level of the first row whose TotalExp exceeds nExp or whose TotalExp is -1,
    /// whichever comes first in table order; 1 when neither occurs. Example: rows (1, 100), (2,
    /// 300), (3, -1): exp 150 gives 2, and exp 500 reaches the -1 row and gives 3.
    /// </summary>
    public static int GetAccountLv(int nExp)
    {
        ArrayList itemList = ConfigMgr.getInstance().getList<AccountLevel_config>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            AccountLevel_config info = itemList[i] as AccountLevel_config;
            if (nExp < info.TotalExp)
            {
                return info.Level;
            }
            else if (info.TotalExp == -1)
            {
                return info.Level;
            }
        }

        return 1;
    }

    /// <summary>
    /// TotalExp of the row for byLv, or 0 when the row is missing.
    /// </summary>
    public static int GetAccountMaxExp(int byLv)
    {
        AccountLevel_config info = ConfigMgr.getInstance().getByEntry<AccountLevel_config>(byLv);
        if (info != null)
        {
            return info.TotalExp;
        }
        return 0;
    }
    /// <summary>
    /// Splits GoldDemand on '|' and parses each part with int.Parse, which throws on text that is
    /// not numeric. Position i is the cost for skill index i, as GetSkillLevelUpInfo reads it.
    /// </summary>
    public static List<int> GetSkillUpDemandGold(UnitSkillLevel_config cfg)
    {
        List<int> arrayList = new List<int>();
        if (cfg != null)
        {
            string[] vas = cfg.GoldDemand.Split('|');
            for (int i = 0; i < vas.Length; ++i)
            {
                arrayList.Add(int.Parse(vas[i]));
            }
        }
        return arrayList;
    }
    /// <summary>
    /// Reads the row for nLevel, then the cost at nSkillIdx. Example: GoldDemand "100|200|300" with
    /// nSkillIdx 1 gives 200. Returns false, leaving nDemandGold untouched, when the row is missing
    /// or the index is past the end.
    /// </summary>
    public static bool GetSkillLevelUpInfo(int nLevel, int nSkillIdx, ref int nDemandGold)
    {
        UnitSkillLevel_config config = ConfigMgr.getInstance().getByEntry<UnitSkillLevel_config>(nLevel);
        if (config == null)
        {
            return false;
        }

        List<int> lisDemandGold = GetSkillUpDemandGold(config);

        if (lisDemandGold.Count <= nSkillIdx)
        {
            return false;
        }

        nDemandGold = lisDemandGold[nSkillIdx];
        return true;
    }

    #endregion

    #region 相关说明基础 稻草人战斗掉落配置  奖励盒子

    /// <summary>
    /// Appends a (type, ID) pair only for a positive ID. The type is narrowed to byte and the ID to
    /// Int16.
    /// </summary>
    private static void InsertGroupBoxReward(ref List<KeyValuePair<byte, short>> result, int rewardType, int rewardID)
    {
        if (rewardID > 0)
        {
            result.Add(new KeyValuePair<byte, short>((byte)rewardType, (Int16)rewardID));
        }
    }

    /// <summary>
    /// All thirty slots share the row's single RewardType. The result lists the positive reward IDs
    /// in slot order, all with that type. A missing box gives null.
    /// </summary>
    public static List<KeyValuePair<byte, short>> GetGroupBoxReward(int id)
    {
        GroupBox_config info = ConfigMgr.getInstance().getByEntry<GroupBox_config>(id);
        if (info == null)
        {
            return null;
        }

        List<KeyValuePair<byte, short>> result = new List<KeyValuePair<byte, short>>();
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_1);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_2);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_3);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_4);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_5);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_6);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_7);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_8);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_9);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_10);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_11);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_12);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_13);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_14);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_15);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_16);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_17);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_18);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_19);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_20);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_21);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_22);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_23);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_24);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_25);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_26);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_27);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_28);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_29);
        ConfigMgrHelper.InsertGroupBoxReward(ref result, info.RewardType, info.RewardID_30);

        return result;
    }
    /// <summary>
    /// The type is narrowed to byte before the test, so only values whose low byte is 0 are
    /// skipped. For example, -1 becomes 255 and is kept.
    /// </summary>
    private static void InsertRandomBoxRewardInfoes(ref List<JDictRandomBoxRewardInfo> result, int rewardType, int rewardID, float rewardProb, int rewardMinCnt, int rewardMaxCnt)
    {
        byte curType = (byte)rewardType;
        if (curType <= 0)
            return;
        
        JDictRandomBoxRewardInfo curReward = new JDictRandomBoxRewardInfo();
        curReward.m_byRewardType = curType;
        curReward.m_sRewardID = (Int16)rewardID;
        curReward.m_fProb = rewardProb;
        curReward.m_nMinCnt = rewardMinCnt;
        curReward.m_nMaxCnt = rewardMaxCnt;
        result.Add(curReward);
    }

    /// <summary>
    /// Up to twenty slots, each with its own type, probability and count range, kept in slot order.
    /// A missing box gives null.
    /// </summary>
    public static List<JDictRandomBoxRewardInfo> GetRandomBoxRewardInfoes(int id)
    {
        RandomBox_config info = ConfigMgr.getInstance().getByEntry<RandomBox_config>(id);
        if (info == null)
        {
            return null;
        }

        List<JDictRandomBoxRewardInfo> result = new List<JDictRandomBoxRewardInfo>();
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_1, info.RewardID_1, info.RewardProb_1, info.MinCnt_1, info.MaxCnt_1);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_2, info.RewardID_2, info.RewardProb_2, info.MinCnt_2, info.MaxCnt_2);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_3, info.RewardID_3, info.RewardProb_3, info.MinCnt_3, info.MaxCnt_3);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_4, info.RewardID_4, info.RewardProb_4, info.MinCnt_4, info.MaxCnt_4);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_5, info.RewardID_5, info.RewardProb_5, info.MinCnt_5, info.MaxCnt_5);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_6, info.RewardID_6, info.RewardProb_6, info.MinCnt_6, info.MaxCnt_6);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_7, info.RewardID_7, info.RewardProb_7, info.MinCnt_7, info.MaxCnt_7);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_8, info.RewardID_8, info.RewardProb_8, info.MinCnt_8, info.MaxCnt_8);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_9, info.RewardID_9, info.RewardProb_9, info.MinCnt_9, info.MaxCnt_9);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_10, info.RewardID_10, info.RewardProb_10, info.MinCnt_10, info.MaxCnt_10);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_11, info.RewardID_11, info.RewardProb_11, info.MinCnt_11, info.MaxCnt_11);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_12, info.RewardID_12, info.RewardProb_12, info.MinCnt_12, info.MaxCnt_12);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_13, info.RewardID_13, info.RewardProb_13, info.MinCnt_13, info.MaxCnt_13);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_14, info.RewardID_14, info.RewardProb_14, info.MinCnt_14, info.MaxCnt_14);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_15, info.RewardID_15, info.RewardProb_15, info.MinCnt_15, info.MaxCnt_15);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_16, info.RewardID_16, info.RewardProb_16, info.MinCnt_16, info.MaxCnt_16);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_17, info.RewardID_17, info.RewardProb_17, info.MinCnt_17, info.MaxCnt_17);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_18, info.RewardID_18, info.RewardProb_18, info.MinCnt_18, info.MaxCnt_18);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_19, info.RewardID_19, info.RewardProb_19, info.MinCnt_19, info.MaxCnt_19);
        ConfigMgrHelper.InsertRandomBoxRewardInfoes(ref result, info.RewardType_20, info.RewardID_20, info.RewardProb_20, info.MinCnt_20, info.MaxCnt_20);
        return result;
    }

    /// <summary>
    /// Expands a drop list through four levels: list, then scheme IDs, then group IDs, then pool
    /// IDs, then item IDs, each parsed from a text column with StrParser.ParseDecIntList. Every
    /// item becomes a pair of its pool's drop_type and the item ID, so an item in several pools
    /// repeats. Missing scheme and pool rows are skipped, but every listed group row must exist.
    /// </summary>
    public static List<KeyValuePair<ERandomBoxRewardType, int>> GetDropItems(int dropId)
    {
        List<KeyValuePair<ERandomBoxRewardType, int>> rewards = new List<KeyValuePair<ERandomBoxRewardType, int>>();
        drop_list_config dropCfg = ConfigMgr.getInstance().getByEntry<drop_list_config>(dropId);
        if (dropCfg != null)
        {
            //一级结构
            List<int> _scheme = StrParser.ParseDecIntList(dropCfg.drop_scheme);
            foreach (int scheme_id in _scheme)
            {
                drop_scheme_config schemeCfg = ConfigMgr.getInstance().getByEntry<drop_scheme_config>(scheme_id);
                if (schemeCfg != null)
                {
                    //二级结构
                    List<int> _group = StrParser.ParseDecIntList(schemeCfg.drop_group_entry);
                    foreach (int group_id in _group)
                    {
                        drop_group_config groupCfg = ConfigMgr.getInstance().getByEntry<drop_group_config>(group_id);
                        List<int> _pool = StrParser.ParseDecIntList(groupCfg.drop_pool_entry);
                        //一级掉落
                        foreach (int pool_id in _pool)
                        {
                            drop_pool_config poolCfg = ConfigMgr.getInstance().getByEntry<drop_pool_config>(pool_id);
                            if (poolCfg != null)
                            {
                                List<int> _items = StrParser.ParseDecIntList(poolCfg.drop_item_entry);
                                foreach (int _item in _items)
                                {
                                    rewards.Add(new KeyValuePair<ERandomBoxRewardType, int>((ERandomBoxRewardType)poolCfg.drop_type, _item));
                                }
                            }
                        }
                    }
                }
            }
        }
        return rewards;
    }

    /// <summary>
    /// Same walk as GetDropItems, but stopping at pool level: each pool row is returned with its
    /// drop_type. A pool reached through two groups appears twice.
    /// </summary>
    public static List<KeyValuePair<int, drop_pool_config>> GetDropPoolCfg(int dropId)
    {
        List<KeyValuePair<int, drop_pool_config>> rewards = new List<KeyValuePair<int, drop_pool_config>>();
        drop_list_config dropCfg = ConfigMgr.getInstance().getByEntry<drop_list_config>(dropId);
        if (dropCfg != null)
        {
            //一级结构
            List<int> _scheme = StrParser.ParseDecIntList(dropCfg.drop_scheme);
            foreach (int scheme_id in _scheme)
            {
                drop_scheme_config schemeCfg = ConfigMgr.getInstance().getByEntry<drop_scheme_config>(scheme_id);
                if (schemeCfg != null)
                {
                    //二级结构
                    List<int> _group = StrParser.ParseDecIntList(schemeCfg.drop_group_entry);
                    foreach (int group_id in _group)
                    {
                        drop_group_config groupCfg = ConfigMgr.getInstance().getByEntry<drop_group_config>(group_id);
                        List<int> _pool = StrParser.ParseDecIntList(groupCfg.drop_pool_entry);
                        //一级掉落
                        foreach (int pool_id in _pool)
                        {
                            drop_pool_config poolCfg = ConfigMgr.getInstance().getByEntry<drop_pool_config>(pool_id);
                            if (poolCfg != null)
                            {
                                rewards.Add(new KeyValuePair<int, drop_pool_config>(poolCfg.drop_type, poolCfg));
                            }
                        }
                    }
                }
            }
        }
        return rewards;
    }

#endregion

#region 装备相关(新装备可用 只保留计算装备评分接口)

    /// <summary>
    /// Largest EquipID in the table, or -1 when the table is empty.
    /// </summary>
    public static int GetMaxEquipIdx()
    {
        ArrayList itemList = ConfigMgr.getInstance().getList<Equip_config>();
        int maxCnt = -1;
        for (int i = 0; i < itemList.Count; ++i)
        {
            Equip_config info = itemList[i] as Equip_config;
            if (info.EquipID > maxCnt)
            {
                maxCnt = info.EquipID;
            }
        }
        return maxCnt;
    }

    public static Dictionary<int, int> GetEquipComMaterilaList(int id)
    {
        return null;
    }

    public static int GetEvoGrade(Equip_config equip_config, int curUpgStep)
    {
        return -1;
    }

    public static Dictionary<int, Equip_config> GetEquipsByUnit(int unitID)
    {
        return null;
    }

    public static Equip_config GetEquipsByUnitAndIndex(int unitID, int index)
    {
        return null;
    }

    /// <summary>
    /// 设备效果相关 新的效果从英雄属性界面脚本中计算，以属性作为主键
    /// </summary>
    public static List<KeyValuePair<Int16, float>> GetEquipEffect(Equip_config jDict)
    {
        List<KeyValuePair<Int16, float>> dicEff = new List<KeyValuePair<short, float>>();

        return dicEff;
    }

    public static void GetEquipableUnit(Int16 sItemID, ref Dictionary<Int16, byte> dictUnit)
    {
    }

    /// <summary>
    /// Adds to nUseGold, without resetting it, the ReqGold of every level from byMinItemLv + 1
    /// through byMaxItemLv, skipping missing rows. Example: min 3 and max 5 add the costs of levels
    /// 4 and 5. Returns false when the running total is 0 or less, for instance when max is not
    /// above min and nUseGold started at 0.
    /// </summary>
    public static bool GetItemLvUpUseGold(byte byMinItemLv, byte byMaxItemLv, ref int nUseGold)
    {
        //大于最小等级升级到大于最大等级需要花费金币
        for (byte iLv = (byte)(byMinItemLv + 1); iLv <= byMaxItemLv; ++iLv)
        {
            EquipLevel_config equipLevelConfig = ConfigMgr.getInstance().getByEntry<EquipLevel_config>(iLv);
            if (equipLevelConfig == null)
            {
                continue;
            }
            nUseGold += equipLevelConfig.ReqGold;
        }
        if (nUseGold <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The row for level must exist.
    /// </summary>
    public static float GetEquipAbilityRatio(byte level, byte upgStep)
    {
        EquipLevel_config equipLvInfo = ConfigMgr.getInstance().getByEntry<EquipLevel_config>(level);
        return equipLvInfo.Ratio;
    }
#endregion

#region 奥秘宝箱奖励琉璃宝宫奖励基础
    /// <summary>
    /// bagIteminfo转换成
    /// </summary>
    /// <param name="bagItemInfo"></param>
    /// <returns></returns>
    public static List<JClass.JRewardInfo> ConvertBagItemToRewardInfo(List<BagItemInfo> bagItemInfos)
    {
        // One JRewardInfo per bag item, in order. ConfigId is narrowed to Int16 before widening
        // back to int, so only its low 16 bits survive, as a signed value. A null list gives an
        // empty result.
        List<JClass.JRewardInfo> jRewardInfo = new List<JRewardInfo>();
        if (bagItemInfos != null)
        {
            foreach (var bagItemInfo in bagItemInfos)
            {
                jRewardInfo.Add(new JClass.JRewardInfo((EMoneyType)bagItemInfo.Type, (int)(Int16)bagItemInfo.ConfigId, bagItemInfo.Num));
            }
        }

        return jRewardInfo;
    }

    /// <summary>
    /// For league 12 and above with a rank from 1 to 100, the row key is 113 - rank: rank 1 reads
    /// row 112 and rank 100 reads row 13. Every other case reads the row keyed by the league ID
    /// itself.
    /// </summary>
    public static RewardLenus_config GetLenusLeague(byte byLeagueID, int nRank)
    {
        int byLeagueId = 0;
        if (byLeagueID >= 12 && nRank > 0 && nRank <= 100)
        {
            byLeagueId = 113 - nRank;
        }
        else if (byLeagueID >= 1 && byLeagueID <= 11)
        {
            byLeagueId = byLeagueID;
        }
        else
        {
            byLeagueId = byLeagueID;
        }
        return ConfigMgr.getInstance().getByEntry<RewardLenus_config>(byLeagueId);
    }
    public static Troop_config GetTroopConfig(int troopType)
    {
        return ConfigMgr.getInstance().getByEntry<Troop_config>(troopType);
    }
    /// <summary>
    /// Converts the row's RankRenown text into bag items with JBagItemInfoHelper.ToBagItems, then
    /// into reward infos. config must not be null.
    /// </summary>
    public static List<JRewardInfo> GetRewardLenus(RewardLenus_config config)
    {
        List<BagItemInfo> bagItemInfos;
        JClass.JBagItemInfoHelper.ToBagItems(config.RankRenown, out bagItemInfos);
        return ConvertBagItemToRewardInfo(bagItemInfos);
    }

    /// <summary>
    /// Returns the first row whose half-open range [ScoreMin, ScoreMax) contains the points.
    /// Example: ScoreMin 1000 and ScoreMax 1500 accept 1000 but not 1500. Points matched by no row
    /// fall back to lbg14.
    /// </summary>
    public static byte GetLeagueIDByPoint(int nLenusPoint)
    {
        ArrayList itemList = ConfigMgr.getInstance().getList<RewardLenus_config>();
        for (int i = 0; i < itemList.Count; ++i)
        {
            RewardLenus_config info = itemList[i] as RewardLenus_config;
            if (nLenusPoint >= info.ScoreMin && nLenusPoint < info.ScoreMax)
            {
                return (byte)info.LenusID;
            }
        }

        return (byte)FastBuf.LEAUGE.lbg14;
    }

    /// <summary>
    /// 数值为Int类型的字典 Key(等级)
    /// </summary>
    /// <returns></returns>
    public static Dictionary<byte, int> GetLenusLeagueGroup()
    {
        // Returns a new dictionary on each call: lbg14 maps to 1, lbg13 to 2, and lbg12 down to
        // lbg1 all map to 101.
        Dictionary<byte, int> dicGroup = new Dictionary<byte, int>();
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg14, 1);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg13, 2);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg12, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg11, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg10, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg9, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg8, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg7, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg6, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg5, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg4, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg3, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg2, 101);
        dicGroup.Add((byte)FastBuf.LEAUGE.lbg1, 101);
        return dicGroup;
    }


    /// <summary>
    /// Parses '_'-separated entries of the form "type|id|value", so "1|20|5_3|7|100" gives two
    /// rewards. Entries with fewer than three parts are skipped, and extra parts are ignored.
    /// Convert.ToByte and Convert.ToInt32 throw on text that is not numeric, and strReward must not
    /// be null.
    /// </summary>
    public static List<JRewardInfo> GetRewardFromString(string strReward)
    {
        string[] rewards = strReward.Split('_');
        List<JRewardInfo> jReward = new List<JRewardInfo>();
        foreach (string reward in rewards)
        {
            string[] rewardInfo = reward.Split('|');
            if (rewardInfo.Length >= 3)
            {
                jReward.Add(new JRewardInfo(System.Convert.ToByte(rewardInfo[0]), System.Convert.ToInt32(rewardInfo[1]), System.Convert.ToInt32(rewardInfo[2])));
            }
        }
        return jReward;
    }
    #endregion

    #region 征兵事件数据基础
    //征兵事件
    public static List<Event_config> GetEventList(int groupID)
    {
        // All Event_config rows of the group, in table order.
        List<Event_config> eventConfigList = new List<Event_config>();

        ArrayList eventList = ConfigMgr.getInstance().getList<Event_config>();

        for (int i = 0; i < eventList.Count; ++i)
        {
            Event_config event_config = eventList[i] as Event_config;
            if (event_config.GroupID == groupID)
            {
                eventConfigList.Add(event_config);
            }
        }

        return eventConfigList;
    }

    /// <summary>
    /// Always four entries in slot order, empty slots included, unlike GetVipLimitItemList, which
    /// drops slots of type 0.
    /// </summary>
    public static List<JRewardInfo> GetEventRewards(Event_config event_config)
    {
        List<JRewardInfo> stepReward = new List<JRewardInfo>();
        stepReward.Add(new JRewardInfo((byte)event_config.RewardType1, event_config.RewardID1, event_config.RewardValue1));
        stepReward.Add(new JRewardInfo((byte)event_config.RewardType2, event_config.RewardID2, event_config.RewardValue2));
        stepReward.Add(new JRewardInfo((byte)event_config.RewardType3, event_config.RewardID3, event_config.RewardValue3));
        stepReward.Add(new JRewardInfo((byte)event_config.RewardType4, event_config.RewardID4, event_config.RewardValue4));
        return stepReward;
    }

    /// <summary>
    /// Rewards of the first row matching group, event type and step. No match gives null, not an
    /// empty list.
    /// </summary>
    public static List<JRewardInfo> GetEventRewardInfo(short sGroupID, byte byEventType, byte byStep)
    {
        ArrayList eventList = ConfigMgr.getInstance().getList<Event_config>();

        for (int i = 0; i < eventList.Count; ++i)
        {
            Event_config info = eventList[i] as Event_config;
            if (info.GroupID == sGroupID &&
                info.EventType == byEventType &&
                info.Step == byStep)
            {
                return GetEventRewards(info);
            }
        }

        return null;
    }

    #endregion

    #region 竞技场奖励基础
    /// <summary>
    /// Uses the first row whose inclusive range RankMin to RankMax contains the rank (4 matches 4
    /// to 10) and turns its RankRenown text into rewards. No match gives an empty list.
    /// </summary>
    public static List<JRewardInfo> GetArenaRewards(int nMyRank)
    {
        List<JRewardInfo> rewards = new List<JRewardInfo>();

        ArrayList rewardList = ConfigMgr.getInstance().getList<RewardArena_config>();

        for (int i = 0; i < rewardList.Count; ++i)
        {
            RewardArena_config info = rewardList[i] as RewardArena_config;
            if (nMyRank >= info.RankMin && nMyRank <= info.RankMax)
            {
                List<BagItemInfo> bagItemInfos;
                JBagItemInfoHelper.ToBagItems(info.RankRenown,out bagItemInfos);
                return ConvertBagItemToRewardInfo(bagItemInfos);
            }
        }

        return rewards;
    }
    #endregion

    #region 据点战

    /// <summary>
    /// Never below 20, so an unset size of 0 gives 20.
    /// </summary>
    public static byte GetMapSizeX()
    {
        return (byte)Math.Max(ConfigMgrHelper.GuildWarMapSizeX, 20);
    }

    /// <summary>
    /// Never below 13, so an unset size of 0 gives 13.
    /// </summary>
    public static byte GetMapSizeY()
    {
        return (byte)Math.Max(ConfigMgrHelper.GuildWarMapSizeY, 13);
    }

    /// <summary>
    /// Scans every GuildLv_config row for the largest GuildLv and compares byLevel with it. Only an
    /// exact match counts, so a level above the table's top is not treated as max.
    /// </summary>
    public static bool isGuildMaxLevel(byte byLevel)
    {
        bool bMaxLv = false;

        int byMaxLv = 0;
        ArrayList itemList = ConfigMgr.getInstance().getList<GuildLv_config>();
        foreach (GuildLv_config curLv in itemList)
        {
            if (curLv.GuildLv > byMaxLv)
            {
                byMaxLv = curLv.GuildLv;
            }
        }

        bMaxLv = (byLevel == byMaxLv);

        return bMaxLv;
    }

    /// <summary>
    /// The "Lv." prefix is followed by the number, or by a localized replacement text at the max
    /// guild level.
    /// </summary>
    public static string GetLvStr(byte byLevel)
    {
        string szLevel = STR.Get("UI0110"/*Lv.*/) + (isGuildMaxLevel(byLevel)?STR.Get("UI0790"):byLevel.ToString()/*当前兵团等级*/);

        return szLevel;
    }

    /// <summary>
    /// -1 when the level row is missing. This method and the two below follow the same pattern,
    /// each reading a different requirement column of GuildLv_config.
    /// </summary>
    public static int getSkillLvUpPoint(byte byCurLv)
    {
        int nLvUpPoint = -1;

        GuildLv_config gInfo = ConfigMgr.getInstance().getByEntry<GuildLv_config>(byCurLv);
        if (gInfo != null)
        {
            nLvUpPoint = gInfo.GongbangSkillReqPoint;
        }

        return nLvUpPoint;
    }

    public static int GetGongbangLvUpPoint(byte byCurLv)
    {
        int nLvUpPoint = -1;

        GuildLv_config gInfo = ConfigMgr.getInstance().getByEntry<GuildLv_config>(byCurLv);
        if (gInfo != null)
        {
            nLvUpPoint = gInfo.GongbangReqPoint;
        }

        return nLvUpPoint;
    }

    public static int GetGuildLvUpPoint(byte byCurLv)
    {
        int nLvUpPoint = -1;

        GuildLv_config gInfo = ConfigMgr.getInstance().getByEntry<GuildLv_config>(byCurLv);
        if (gInfo != null)
        {
            nLvUpPoint = gInfo.GuildReqPoint;
        }

        return nLvUpPoint;
    }


    /// <summary>
    /// A missing row returns (byte)-1, which is 255.
    /// </summary>
    public static byte GetGuildMaxUserCnt(byte byGuildLv)
    {
        int byMaxUserCnt = -1;

        GuildLv_config gInfo = ConfigMgr.getInstance().getByEntry<GuildLv_config>(byGuildLv);
        if (gInfo != null)
        {
            byMaxUserCnt = gInfo.UserMaxCnt;
        }

        return (byte)byMaxUserCnt;
    }
    /// <summary>
    /// 获取兵团config info
    /// </summary>
    /// <param name="byGuildLv"></param>
    /// <returns></returns>
    public static GuildLv_config GetGuildInfoByLv(byte byGuildLv)
    {
        GuildLv_config config = null;
        config = ConfigMgr.getInstance().getByEntry<GuildLv_config>(byGuildLv);
        return config;
    }
    /// <summary>
    /// 获取兵团当前等级技能
    /// </summary>
    /// <param name="byGuildLv"></param>
    /// <returns></returns>
    public static List<int> GetSkillIndexListByCurGuildLv(byte byGuildLv)
    {
        // Only skills whose ReqLevel equals the level exactly, not those unlocked at lower levels.
        List<int> skillIndexs = new List<int>();
        ArrayList itemList = ConfigMgr.getInstance().getList<GuildSkill_config>();
        
        foreach (GuildSkill_config curSkillCfg in itemList)
        {
            if (curSkillCfg != null && curSkillCfg.ReqLevel == byGuildLv)
            {
                skillIndexs.Add(curSkillCfg.Index);
            }
        }

        return skillIndexs;
    }
    /// <summary>
    /// 获取兵团徽章名字
    /// </summary>
    /// <param name="byCurLv"></param>
    /// <returns></returns>
    public static string GetGuildMark(byte byCurLv)
    {
        // Falls back to the fixed name "matGuildPt" when the level row is missing.
        string szMark = string.Empty;
        GuildLv_config info = GetGuildInfoByLv(byCurLv);
        if (info != null)
        {
            szMark = info.GuildMark;
        }
        else
        {
            szMark = "matGuildPt";
        }

        return szMark;
    }
    /// <summary>
    /// 获取兵团buff计算值
    /// </summary>
    /// <param name="byIdx"></param>
    /// <param name="nDonate"></param>
    /// <returns></returns>
    public static float GetGuildWardBuffCalcVal(byte byIdx, int nDonate)
    {
        // Any -1 among MinVal, MaxVal and MaxDonate gives 0. Otherwise the value moves linearly
        // with the share nDonate / MaxDonate: index 1 rises from MinVal to MaxVal, and every other
        // index falls from MaxVal to MinVal. Example: MinVal 0.1, MaxVal 0.5, MaxDonate 1000,
        // nDonate 250: index 1 gives 0.2 and index 2 gives 0.4. The share is not clamped, so
        // donations above MaxDonate go past the bounds.
        float fRet = 0f;
        GuildWarBuff_config config = GetGuildWarBuffConfigInfo(byIdx);
        if (config == null)
        {
            return fRet;
        }

        if (config.MinVal == -1 || config.MaxVal == -1 || config.MaxDonate == -1)
        {
            return fRet;
        }

        float fDonateRatio = (float)nDonate / (float)config.MaxDonate;

        if (byIdx == 1)
        {
            fRet = config.MinVal + (config.MaxVal - config.MinVal) * fDonateRatio;
        }
        else
        {
            fRet = config.MaxVal - (config.MaxVal - config.MinVal) * fDonateRatio;
        }

        // A positive result below 0.0001 is raised to exactly 0.0001; zero and negative results
        // pass unchanged.
        if (fRet > 0f && fRet < 0.0001f)
        {
            fRet = 0.0001f;
        }
        return fRet;
    }
     /// <summary>
     /// 获取兵团buff
     /// </summary>
     /// <param name="byIdx"></param>
     /// <returns></returns>
    public static GuildWarBuff_config GetGuildWarBuffConfigInfo(byte byIdx)
    {
        GuildWarBuff_config config = null;
        config = ConfigMgr.getInstance().getByEntry<GuildWarBuff_config>(byIdx);
        return config;
    }

#endregion

#region Vip基础
    /// <summary>
    /// One price entry built by GetVipReFreshPrice. m_type and m_byReFreshType both receive the
    /// row's Type.
    /// </summary>
    public class ReFreshBuyCountData
    {
        public int m_type;
        public int m_byMoneyType;
        public int m_byReFreshType;
        public int m_reqValue;
    }

    /// <summary>
    /// Largest VIPStep in the table, or 0 when the table is empty.
    /// </summary>
    public static byte GetVipMaxVipLevel() 
    { 
        byte VipMaxLv = 0;

        ArrayList itemList = ConfigMgr.getInstance().getList<VIP_config>();

        foreach (VIP_config cur in itemList)
        {
            if (VipMaxLv < cur.VIPStep)
            {
                VipMaxLv = (byte)cur.VIPStep;
            }
        }

        return VipMaxLv; 
    }
    /// <summary>
    /// vip当前等级的info
    /// </summary>
    /// <param name="byStep"></param>
    /// <returns></returns>
    public static VIP_config GetVipConfigByStep(byte byStep)
    {
        VIP_config config = null;
        config = ConfigMgr.getInstance().getByEntry<VIP_config>(byStep);
        return config;
    }
    /// <summary>
    /// 获取vip配置表
    /// </summary>
    /// <returns></returns>
    public static List<VIP_config> GetVipConfigList()
    {
        // A new list on each call, holding the table rows in order.
        List<VIP_config> temp = new List<VIP_config>();
        ArrayList tempArray = ConfigMgr.getInstance().getList<VIP_config>();
        foreach (VIP_config cur in tempArray)
        {
            temp.Add(cur);
        }

        return temp;
    }

    /// <summary>
    /// 钻石在配置标中的标识与前端显示存在偏差，进行分离处理放在前端，0为钻石 1为金币
    /// </summary>
    /// <param name="byType"></param>
    /// <returns></returns>
    public static byte GetVipRefreshMoneyType(byte byType)
    {
        // The row's MoneyType narrowed to byte, or 0 when the row is missing.
        int nRet = 0;

        RefreshBuyCount_config info = ConfigMgr.getInstance().getByEntry<RefreshBuyCount_config>(byType);
        if (info != null)
        {
            nRet = info.MoneyType;
        }

        return (byte)nRet;
    }

    /// <summary>
    /// 这里需要获取Vip配置表的价格
    /// </summary>
    /// <param name="byType"></param>
    /// <returns></returns>
    public static int GetVipReFreshPrice(byte byType
                                            , int byCount)
    {
        // Price of the byCount-th purchase of a refresh type. Counts above 15 are clamped to 15,
        // so every later purchase keeps the ReqValue15 price. Example: byCount 3 returns
        // ReqValue3, and byCount 20 returns ReqValue15. An unknown type or a negative count gives
        // -1.
        int nPrice = -1;

        ArrayList itemList = ConfigMgr.getInstance().getList<RefreshBuyCount_config>();
        //这里使用扩展性强的方法
        Dictionary<int, ReFreshBuyCountData> temp = new Dictionary<int, ReFreshBuyCountData>();
        if (byCount > 15)
        {
            byCount = 15;
        }
        foreach(var cur in itemList)
        {
            RefreshBuyCount_config config = cur as RefreshBuyCount_config;
            if (config.Type == byType)
            {
                // Builds all sixteen entries, keys 0 through 15 from ReqValue0 through ReqValue15,
                // into a dictionary, then picks one by count.
                for (int i = 0; i <= 15; ++i)
                {
                    ReFreshBuyCountData data = new ReFreshBuyCountData();
                    data.m_type = config.Type;
                    data.m_byMoneyType = config.MoneyType;
                    data.m_byReFreshType = config.Type;

                    int nReqValue = 0;
                    switch (i)
                    {
                        case 0:
                            nReqValue = config.ReqValue0;
                            break;
                        case 1:
                            nReqValue = config.ReqValue1;
                            break;
                        case 2:
                            nReqValue = config.ReqValue2;
                            break;
                        case 3:
                            nReqValue = config.ReqValue3;
                            break;
                        case 4:
                            nReqValue = config.ReqValue4;
                            break;
                        case 5:
                            nReqValue = config.ReqValue5;
                            break;
                        case 6:
                            nReqValue = config.ReqValue6;
                            break;
                        case 7:
                            nReqValue = config.ReqValue7;
                            break;
                        case 8:
                            nReqValue = config.ReqValue8;
                            break;
                        case 9:
                            nReqValue = config.ReqValue9;
                            break;
                        case 10:
                            nReqValue = config.ReqValue10;
                            break;
                        case 11:
                            nReqValue = config.ReqValue11;
                            break;
                        case 12:
                            nReqValue = config.ReqValue12;
                            break;
                        case 13:
                            nReqValue = config.ReqValue13;
                            break;
                        case 14:
                            nReqValue = config.ReqValue14;
                            break;
                        case 15:
                            nReqValue = config.ReqValue15;
                            break;
                    }
                    data.m_reqValue = nReqValue;

                    temp.Add(i, data);
                }

                // Only the first row with a matching Type is used.
                break;
            }
        }

        ReFreshBuyCountData buyData;
        if (temp.TryGetValue(byCount, out buyData))
        {
            nPrice = buyData.m_reqValue;
        }

        return nPrice;
    }
    /// <summary>
    /// vip特权礼包
    /// </summary>
    /// <param name="byStep"></param>
    /// <returns></returns>
    public static List<JClass.JRewardInfo> GetVipLimitItemList(byte byStep)
    {
        // For the first row with the given VIPStep, collects up to six gift slots in order. A slot
        // is dropped when its type narrows to 0. An unknown step gives an empty list.
        List<JClass.JRewardInfo> temp = new List<JClass.JRewardInfo>();
        ArrayList itemList = ConfigMgr.getInstance().getList<VIP_config>();
        foreach (var cur in itemList)
        {
            VIP_config config = cur as VIP_config;
            if (byStep == config.VIPStep)
            {
                JRewardInfo rewardInfo1 = new JRewardInfo();
                rewardInfo1.m_byRewardType = (byte)config.LP_Type1;
                rewardInfo1.m_nRewardValue = config.LP_Cnt1;
                rewardInfo1.m_sRewardID = (Int16)config.LP_ID1;
                if (rewardInfo1.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo1);
                }

                JRewardInfo rewardInfo2 = new JRewardInfo();
                rewardInfo2.m_byRewardType = (byte)config.LP_Type2;
                rewardInfo2.m_nRewardValue = config.LP_Cnt2;
                rewardInfo2.m_sRewardID = (Int16)config.LP_ID2;
                if (rewardInfo2.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo2);
                }

                JRewardInfo rewardInfo3 = new JRewardInfo();
                rewardInfo3.m_byRewardType = (byte)config.LP_Type3;
                rewardInfo3.m_nRewardValue = config.LP_Cnt3;
                rewardInfo3.m_sRewardID = (Int16)config.LP_ID3;
                if (rewardInfo3.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo3);
                }

                JRewardInfo rewardInfo4 = new JRewardInfo();
                rewardInfo4.m_byRewardType = (byte)config.LP_Type4;
                rewardInfo4.m_nRewardValue = config.LP_Cnt4;
                rewardInfo4.m_sRewardID = (Int16)config.LP_ID4;
                if (rewardInfo4.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo4);
                }

                JRewardInfo rewardInfo5 = new JRewardInfo();
                rewardInfo5.m_byRewardType = (byte)config.LP_Type5;
                rewardInfo5.m_nRewardValue = config.LP_Cnt5;
                rewardInfo5.m_sRewardID = (Int16)config.LP_ID5;
                if (rewardInfo5.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo5);
                }

                JRewardInfo rewardInfo6 = new JRewardInfo();
                rewardInfo6.m_byRewardType = (byte)config.LP_Type6;
                rewardInfo6.m_nRewardValue = config.LP_Cnt6;
                rewardInfo6.m_sRewardID = (Int16)config.LP_ID6;
                if (rewardInfo6.m_byRewardType > 0)
                {
                    temp.Add(rewardInfo6);
                }

                break;
            }
        }

        return temp;
    }
#endregion

#region 星期

    /// <summary>
    /// Zero-based index into seven consecutive text keys. Anything outside 0 to 6 gives an empty
    /// string.
    /// </summary>
    public static string ChangeIndexToString(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 0:
                str = STR.Get("UI21234");
                break;
            case 1:
                str = STR.Get("UI21235");
                break;
            case 2:
                str = STR.Get("UI21236");
                break;
            case 3:
                str = STR.Get("UI21237");
                break;
            case 4:
                str = STR.Get("UI21238");
                break;
            case 5:
                str = STR.Get("UI21239");
                break;
            case 6:
                str = STR.Get("UI21240");
                break;
            default:
                str = string.Empty;
                break;
        }
        return str;
    }

    /// <summary>
    /// Same seven keys as ChangeIndexToString, rotated by one: index i here equals index (i + 6) %
    /// 7 there. So 1 gives the first key and 0 the seventh.
    /// </summary>
    public static string ChangeIndexToStringEx(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 1:
                str = STR.Get("UI21234");
                break;
            case 2:
                str = STR.Get("UI21235");
                break;
            case 3:
                str = STR.Get("UI21236");
                break;
            case 4:
                str = STR.Get("UI21237");
                break;
            case 5:
                str = STR.Get("UI21238");
                break;
            case 6:
                str = STR.Get("UI21239");
                break;
            case 0:
                str = STR.Get("UI21240");
                break;
            default:
                str = string.Empty;
                break;
        }
        return str;
    }

    /// <summary>
    /// Indices 0 to 5 match ChangeIndexToString. Indices 6 to 9 use four other keys, so index 6
    /// differs between the two methods.
    /// </summary>
    public static string ChangeIndexToStringByCommon(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 0:
                str = STR.Get("UI21234");
                break;
            case 1:
                str = STR.Get("UI21235");
                break;
            case 2:
                str = STR.Get("UI21236");
                break;
            case 3:
                str = STR.Get("UI21237");
                break;
            case 4:
                str = STR.Get("UI21238");
                break;
            case 5:
                str = STR.Get("UI21239");
                break;
            case 6:
                str = STR.Get("UI21455");
                break;
            case 7:
                str = STR.Get("UI21456");
                break;
            case 8:
                str = STR.Get("UI21457");
                break;
            case 9:
                str = STR.Get("UI21458");
                break;
            default:
                str = string.Empty;
                break;
        }
        return str;
    }

    /// <summary>
    /// Indices 1 to 5 join a per-index text with one shared suffix text. Other values give an empty
    /// string.
    /// </summary>
    public static string GetQualityByIndex(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 1:
                str = STR.Get("UI25676") + STR.Get("UI0798");
                break;
            case 2:
                str = STR.Get("UI25410") + STR.Get("UI0798");
                break;
            case 3:
                str = STR.Get("UI25411") + STR.Get("UI0798");
                break;
            case 4:
                str = STR.Get("UI25412") + STR.Get("UI0798");
                break;
            case 5:
                str = STR.Get("UI25413") + STR.Get("UI0798");
                break;
        }
        return str;
    }

    /// <summary>
    /// Indices 1 to 5 select one of five texts; 1 and 2 use the same keys GetDunTypeName uses.
    /// Other values give an empty string.
    /// </summary>
    public static string GetDifficultyByIndex(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 1:
                str = STR.Get("UI0020");
                break;
            case 2:
                str = STR.Get("UI0021");
                break;
            case 3:
                str = STR.Get("UI24104");
                break;
            case 4:
                str = STR.Get("UI24105");
                break;
            case 5:
                str = STR.Get("UI24106");
                break;
        }
        return str;
    }

    #endregion

    #region 相关实体基础

    /// <summary>
    /// Copies field by field; ConfigId is narrowed to Int16.
    /// </summary>
    public static JClass.JResultRandomBoxInfo BagItemInfoChangeToJResultRandomBoxInfo(BagItemInfo bagItemInfo)
    {
        JClass.JResultRandomBoxInfo jResultRandomBoxInfo = new JClass.JResultRandomBoxInfo();
        jResultRandomBoxInfo.m_byRewardType = (byte)bagItemInfo.Type;
        jResultRandomBoxInfo.m_nCount = bagItemInfo.Num;
        jResultRandomBoxInfo.m_sRewardID = (Int16)bagItemInfo.ConfigId;
        jResultRandomBoxInfo.Index = bagItemInfo.Index;
        jResultRandomBoxInfo.Weight = bagItemInfo.Weight;

        return jResultRandomBoxInfo;
    }

    /// <summary>
    /// Copies count, UID, config ID and source ID; both IDs are narrowed to Int16.
    /// </summary>
    public static JClass.JConsumeItemInfo BageItemDetailToJconsumeItemInfo(BagItemDetail info)
    {
        JClass.JConsumeItemInfo ret = new JClass.JConsumeItemInfo();
        ret.m_nConsumeItemCnt = info.Num;
        ret.m_nConsumeItemUID = info.Id;
        ret.m_sConsumeItemID = (Int16)info.ConfigId;
        ret.m_sSourceID = (Int16)info.SourceID;
        return ret;
    }

    /// <summary>
    /// Reverse of BageItemDetailToJconsumeItemInfo. Type is always set to eConsumeItem.
    /// </summary>
    public static BagItemDetail JconsumeItemInfoToBageItemDetail(JClass.JConsumeItemInfo info)
    {
        BagItemDetail ret = new BagItemDetail();
        ret.Num = info.m_nConsumeItemCnt;
        ret.Id = info.m_nConsumeItemUID;
        ret.ConfigId = (Int16)info.m_sConsumeItemID;
        ret.SourceID = (Int16)info.m_sSourceID;
        ret.Type = (byte)ERandomBoxRewardType.eConsumeItem;
        return ret;
    }

    public static PersonalEquip JPersonalEquipInfoToPersonEquip(JClass.JPersonalEquipInfo jPersonEquipInfo)
    {
        PersonalEquip personalEquip = new PersonalEquip
        {
            Id = jPersonEquipInfo.Id,
            UnitID = jPersonEquipInfo.UnitID,
            EquipID = jPersonEquipInfo.EquipID,
            EquipExProperties = jPersonEquipInfo.EquipExProperties,
            EquipExPropertiesEvo = jPersonEquipInfo.EquipExPropertiesEvo,
            Attrs = jPersonEquipInfo.Attrs,
            Skills = jPersonEquipInfo.Skills,
            MaxSkillCount = jPersonEquipInfo.MaxSkillCount,
            SaleCoolTime = jPersonEquipInfo.SaleCoolTime
        };
        return personalEquip;
    }

    /// <summary>
    /// The money type is translated into the random-box numbering by
    /// EMoneyTypeToERandomBoxRewardTypeValue before it is stored.
    /// </summary>
    public static JClass.JResultInfo BagItemDetailToJResultInfo(BagItemDetail bagItemDetail)
    {
        JResultInfo info = new JResultInfo();

        info.m_byRewardType = EMoneyTypeToERandomBoxRewardTypeValue((EMoneyType)bagItemDetail.Type);
        info.m_nUID = bagItemDetail.Id;
        info.m_sID = (short)bagItemDetail.ConfigId;
        info.m_nCurCount = bagItemDetail.Num;
        info.ChangeCount = bagItemDetail.ChangeNum;

        return info;
    }

    /// <summary>暂时做法先，以后需要进一步整理代码</summary>
    public static byte EMoneyTypeToERandomBoxRewardTypeValue(EMoneyType emoneyType)
    {
        // Maps seven money types to random-box types, with eMinItem mapping to eUnit; any other
        // type gives eNone. ERandomBoxRewardTypeToEMoneyTypeValue maps the same seven pairs in the
        // other direction.
        byte byRet = 0;
        switch (emoneyType)
        {
            case EMoneyType.eMinItem:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eUnit);
                break;
            case EMoneyType.eUnitPiece:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eUnitPiece);
                break;
            case EMoneyType.eItem:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eItem);
                break;
            case EMoneyType.eItemPiece:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eItemPiece);
                break;
            case EMoneyType.eConsumeItem:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eConsumeItem);
                break;
            case EMoneyType.ePersonEquip:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.ePersonEquip);
                break;
            case EMoneyType.eGemstone:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eGemstone);
                break;
            default:
                byRet = Convert.ToByte(JDict.ERandomBoxRewardType.eNone);
                break;
        }

        return byRet;
    }

    /// <summary>
    /// Reverse of the mapping above; an unmapped type gives the value of eNone.
    /// </summary>
    public static int ERandomBoxRewardTypeToEMoneyTypeValue(JDict.ERandomBoxRewardType type)
    {
        int nRet = 0;
        switch (type)
        {
            case JDict.ERandomBoxRewardType.eUnit:
                nRet = Convert.ToInt32(JClass.EMoneyType.eMinItem);
                break;
            case JDict.ERandomBoxRewardType.eUnitPiece:
                nRet = Convert.ToInt32(JClass.EMoneyType.eUnitPiece);
                break;
            case JDict.ERandomBoxRewardType.eItem:
                nRet = Convert.ToInt32(JClass.EMoneyType.eItem);
                break;
            case JDict.ERandomBoxRewardType.eItemPiece:
                nRet = Convert.ToInt32(JClass.EMoneyType.eItemPiece);
                break;
            case JDict.ERandomBoxRewardType.eConsumeItem:
                nRet = Convert.ToInt32(JClass.EMoneyType.eConsumeItem);
                break;
            case JDict.ERandomBoxRewardType.ePersonEquip:
                nRet = Convert.ToInt32(JClass.EMoneyType.ePersonEquip);
                break;
            case JDict.ERandomBoxRewardType.eGemstone:
                nRet = Convert.ToInt32(JClass.EMoneyType.eGemstone);
                break;
            default:
                nRet = Convert.ToInt32(JClass.EMoneyType.eNone);
                break;
        }
        return nRet;
    }
    #endregion

    /// <summary>
    /// 女神-大排行榜
    /// </summary>
    /// <param name="userLv"></param>
    /// <param name="userRank"></param>
    /// <returns></returns>
    public static List<JRewardInfo> GetGodnessRankReward(int userLv, int userRank)
    {
        // Scans rows in order while userLv is at least the row's Level and stops at the first row
        // needing more, so rows must be sorted by Level. Among the scanned rows, the last whose
        // Rank equals userRank wins, because each match clears the list and stores its two
        // rewards. Example: rows (10, rank 1) and (30, rank 1): level 40 takes the second row,
        // level 20 the first. A rank of 0 or below gives an empty list.
        List<JRewardInfo> rewardInfo = new List<JRewardInfo>();
        if (userRank > 0)
        {
            ArrayList itemList = ConfigMgr.getInstance().getList<GoddessRanking_config>();
            for (int i = 0; i < itemList.Count; ++i)
            {
                GoddessRanking_config config = itemList[i] as GoddessRanking_config;
                if (userLv >= config.Level)
                {
                    if (config.Rank == userRank)
                    {
                        rewardInfo.Clear();
                        JRewardInfo info1 = new JRewardInfo();
                        info1.m_byRewardType = (byte)config.RewardType1;
                        info1.m_sRewardID = (Int16)config.RewardID1;
                        info1.m_nRewardValue = config.RewardValue1;

                        JRewardInfo info2 = new JRewardInfo();
                        info2.m_byRewardType = (byte)config.RewardType2;
                        info2.m_sRewardID = (Int16)config.RewardID2;
                        info2.m_nRewardValue = config.RewardValue2;

                        rewardInfo.Add(info1);
                        rewardInfo.Add(info2);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        return rewardInfo;

    }

#region 活动妖怪二层奖励

    /// <summary>
    /// The four ClearLabyrinthPoint values in column order, or an empty list for an unknown ID.
    /// </summary>
    public static List<float> GetActivityDupRewardPoints(int dupId)
    {
        List<float> points = new List<float>();
        ActivityDupReward_config config = ConfigMgr.getInstance().getByEntry<ActivityDupReward_config>(dupId);
        if (config != null)
        {
            points.Add(config.ClearLabyrinthPoint1);
            points.Add(config.ClearLabyrinthPoint2);
            points.Add(config.ClearLabyrinthPoint3);
            points.Add(config.ClearLabyrinthPoint4);
        }

        return points;
    }

#endregion

#region MoneyInfo

    /// <summary>
    /// Stores type and nValue, and sets m_nGetValue to the current amount of that currency minus
    /// nValue. Example: 1200 gold held and nValue 200 give 1000. Guild donation points are read
    /// from Info.myGuild; the other listed types need Info.jAccountInfo. Types not listed leave
    /// m_nGetValue at its default.
    /// </summary>
    public static JClass.JMoneyInfo PackageJMoneyInfoByTypeAndValue(int type, int nValue)
    {
        JClass.JMoneyInfo jMn = new JClass.JMoneyInfo();
        jMn.m_byRewardType = (byte)type;
        jMn.m_nRewardValue = nValue;
        switch ((EMoneyType)type)
        {
            case EMoneyType.eGold:
                jMn.m_nGetValue = Info.jAccountInfo.m_nGold - nValue;
                break;
            case EMoneyType.eCubic:
                jMn.m_nGetValue = Info.jAccountInfo.m_nCubic - nValue;
                break;
            case EMoneyType.eGogi:
                jMn.m_nGetValue = Info.jAccountInfo.m_sGogi - (short)nValue;
                break;
            case EMoneyType.eExp:
                jMn.m_nGetValue = Info.jAccountInfo.m_nExp - nValue;
                break;
            case EMoneyType.eLabyrinthPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nLabyrinthPoint - nValue;
                break;
            case EMoneyType.eArenaPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nArenaPoint - nValue;
                break;
            case EMoneyType.eUserDonatePoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nUserDonatePoint - nValue;
                break;
            case EMoneyType.eAbyssPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nAbyssPoint - nValue;
                break;
            case EMoneyType.eLenusPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nLenusPoint - nValue;
                break;
            case EMoneyType.eRestPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nCurRestPoint - nValue;
                break;
            case EMoneyType.eGuildWarPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_nGuildWarPoint - nValue;
                break;
            case EMoneyType.eGuildDonatePoint:
                jMn.m_nGetValue = Info.myGuild.guildPt - nValue;
                break;
            case EMoneyType.eGroupWarPoint:
                jMn.m_nGetValue = Info.jAccountInfo.m_GroupWarHonorPoint - nValue;
                break;
            default:
                break;

        }

        return jMn;
    }
#endregion

#region 根据表格ID获取功能开启等级

    /// <summary>
    /// 获得竞技场开启等级
    /// </summary>
    /// <returns>琉璃开放等级</returns>
    public static int GetLenusOpenLv()
    {
        // Later matches overwrite earlier ones, so this is the Level of the last row whose
        // ModulName is "Lenus"; 0 when no row matches.
        int nLv = 0;

        ArrayList itemList = ConfigMgr.getInstance().getList<function_limitlevel_config>();

        foreach (function_limitlevel_config curFuncUnit in itemList)
        {
            if (curFuncUnit != null && curFuncUnit.ModulName == "Lenus")
            {
                nLv = curFuncUnit.Level;
            }
        }

        return nLv;
    }

    /// <summary>
    /// 获得兵团开启等级
    /// </summary>
    /// <returns>兵团开放等级</returns>
    public static int GetGuildOpenLv()
    {
        // Level of the last row whose ModulName is "Guild"; 0 when no row matches.
        int nLv = 0;
        ArrayList itemList = ConfigMgr.getInstance().getList<function_limitlevel_config>();

        foreach (function_limitlevel_config curFuncUnit in itemList)
        {
            if (curFuncUnit != null && curFuncUnit.ModulName == "Guild")
            {
                nLv = curFuncUnit.Level;
            }
        }

        return nLv;
    }
#endregion

#region labyrinth

    /// <summary>
    /// 获取活动英雄状态
    /// </summary>
    /// <returns></returns>
    public static int GetLabyrinthHeroState()
    {
        // Reads the client entry for nCurSelLabytype, then the config row for that type at the
        // entry's selected difficulty, and returns its NoticeType, or 0 when the row is missing.
        // The client entry must exist.
        int nLabyrinthHeroState = 0;

        LabyrinthData labData = GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype);

        FastBuf.Labyrinth_config config = GetLabyrithConfigById(ConfigMgrHelper.nCurSelLabytype, labData.CurSelFightDiff);

        if (config != null)
        {
            nLabyrinthHeroState = config.NoticeType;
        }

        GameDebug.Log("GetLabyrinthHeroState____;" + nLabyrinthHeroState);

        return nLabyrinthHeroState;
    }

    /// <summary>
    /// Scans the whole table and keeps the last row matching both type and difficulty.
    /// GetLabyrinthConfig keeps the first instead.
    /// </summary>
    public static Labyrinth_config GetLabyrithConfigById(int lbyType, int lbydiff)
    {
        Labyrinth_config config = null;

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;

            if (curConfig != null && curConfig.LbyType == lbyType && curConfig.LbyDiff == lbydiff)
            {
                config = curConfig;
            }
        }

        return config;
    }

    /// <summary>
    /// Smallest ReqLevel among the type's rows, or -1 when the type has none.
    /// </summary>
    public static int GetLabyrintyOpenMinReqLvByLabyType(int lbyType)
    {
        int nMinLv = -1;
        List<Labyrinth_config> diffList = GetAllLabyrithByType(lbyType);
        foreach (Labyrinth_config curConfig in diffList)
        {
            if (nMinLv == -1)
            {
                nMinLv = curConfig.ReqLevel;
            }
            else if (nMinLv > curConfig.ReqLevel)
            {
                nMinLv = curConfig.ReqLevel;
            }
        }
        return nMinLv;
    }

    /// <summary>
    /// All rows of one type, in table order. Most of the labyrinth queries below build on this
    /// list.
    /// </summary>
    public static List<Labyrinth_config> GetAllLabyrithByType(int lbyType)
    {
        List<Labyrinth_config> curLabTypeList = new List<Labyrinth_config>();

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;
            if (curConfig != null && curConfig.LbyType == lbyType)
            {
                curLabTypeList.Add(curConfig);
            }
        }

        return curLabTypeList;
    }

    /// <summary>
    /// Replaces ClientLabyrinthList with three new entries for types 0, 1 and 2. Each starts at
    /// difficulty 1, not passed and not in progress, with seven zeros in StarMaxList and in
    /// FightTimeMinList. The counts come from the Capacity values set first and then used as loop
    /// bounds.
    /// </summary>
    public static void InitClientLabyrinthList()
    {
        ConfigMgrHelper.ClientLabyrinthList = new List<LabyrinthData>();
        ConfigMgrHelper.ClientLabyrinthList.Capacity = 3;
        for (int i = 0; i < ConfigMgrHelper.ClientLabyrinthList.Capacity; ++i)
        {
            LabyrinthData newLaby = new LabyrinthData();
            newLaby.CurSelFightType = i;
            newLaby.CurSelFightDiff = 1;

            newLaby.HadPass = false;
            newLaby.IsHadSelectedAndFight = false;
            newLaby.LastFightDiff = 0;

            newLaby.StarMaxList = new List<int>();
            newLaby.StarMaxList.Capacity = 7;
            for (int j = 0; j < newLaby.StarMaxList.Capacity; ++j)
            {
                newLaby.StarMaxList.Add(0);
            }

            newLaby.FightTimeMinList = new List<int>();
            newLaby.FightTimeMinList.Capacity = 7;
            for (int k = 0; k < newLaby.FightTimeMinList.Capacity; ++k)
            {
                newLaby.FightTimeMinList.Add(0);
            }
            ConfigMgrHelper.ClientLabyrinthList.Add(newLaby);
        }
    }

    /// <summary>
    /// For every server entry marked IsHadSelectedAndFight, replaces the client entry of the same
    /// type with a new copy. Unmarked entries, and types absent from the client list, leave it
    /// unchanged. Both LabyrinthList and ClientLabyrinthList must be set.
    /// </summary>
    public static void UpdateClientLabyrinthList()
    {
        foreach (LabyrinthData laby in ConfigMgrHelper.LabyrinthList)
        {
            if (laby.IsHadSelectedAndFight)
            {
                for (int i = 0; i < ConfigMgrHelper.ClientLabyrinthList.Count; ++i)
                {
                    LabyrinthData cliLaby = ConfigMgrHelper.ClientLabyrinthList[i];
                    if (cliLaby.CurSelFightType == laby.CurSelFightType)
                    {
                        LabyrinthData newLaby = new LabyrinthData();
                        newLaby.CurSelFightType = laby.CurSelFightType;
                        // A selected difficulty of 0 or below is stored as 1.
                        newLaby.CurSelFightDiff = laby.CurSelFightDiff > 0 ? laby.CurSelFightDiff : 1;
                        newLaby.HadPass = laby.HadPass;
                        newLaby.IsHadSelectedAndFight = laby.IsHadSelectedAndFight;
                        newLaby.LastFightDiff = laby.LastFightDiff;
                        newLaby.star = laby.star;


                        newLaby.StarMaxList = new List<int>();
                        newLaby.StarMaxList.Capacity = 7;
                        for (int j = 0; j < laby.StarMaxList.Count; ++j)
                        {
                            // Only the star count at the selected difficulty's position is kept;
                            // every other position becomes 0. Example: difficulty 3 with stars [3,
                            // 2, 1, 0] gives [0, 0, 1, 0]. If the source list is shorter than the
                            // difficulty, every position becomes 0.
                            if (laby.StarMaxList.Count >= newLaby.CurSelFightDiff && newLaby.CurSelFightDiff - 1 == j)
                            {
                                newLaby.StarMaxList.Add(laby.StarMaxList[j]);
                            }
                            else
                            {
                                newLaby.StarMaxList.Add(0);
                            }
                        }



                        newLaby.FightTimeMinList = new List<int>();
                        newLaby.FightTimeMinList.Capacity = 7;
                        // Fight times are copied in full, unlike the star counts.
                        for (int k = 0; k < laby.FightTimeMinList.Count; ++k)
                        {
                            newLaby.FightTimeMinList.Add(laby.FightTimeMinList[k]);
                        }

                        ConfigMgrHelper.ClientLabyrinthList[i] = newLaby;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the selected difficulty on the first client entry of that type that is not passed. A
    /// passed entry keeps its difficulty.
    /// </summary>
    public static void UpdateClientLabyrinthData(int type, int diff)
    {
        for (int i = 0; i < ConfigMgrHelper.ClientLabyrinthList.Count; ++i)
        {
            LabyrinthData cliLaby = ConfigMgrHelper.ClientLabyrinthList[i];
            if (cliLaby.CurSelFightType == type)
            {
                if (!cliLaby.HadPass)
                {
                    cliLaby.CurSelFightDiff = diff;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored object itself, the first client entry of the type, or null. Changes made
    /// to it show up in ClientLabyrinthList.
    /// </summary>
    public static LabyrinthData GetClientLabyrinthData(int type)
    {
        LabyrinthData labData = null;
        for (int i = 0; i < ConfigMgrHelper.ClientLabyrinthList.Count; ++i)
        {
            LabyrinthData cliLaby = ConfigMgrHelper.ClientLabyrinthList[i];
            if (cliLaby.CurSelFightType == type)
            {
                labData = cliLaby;
                break;
            }
        }
        return labData;
    }

    /// <summary>
    /// True only when the client entry's selected difficulty equals diff and the entry is marked in
    /// progress. Every other difficulty of the same type reads false.
    /// </summary>
    public static bool GetIsInProgressByTypeAndDiff(int type, int diff)
    {
        bool bInProgress = false;

        LabyrinthData labData = GetClientLabyrinthData(type);
        if (labData != null)
        {
            if (labData.CurSelFightDiff == diff)
            {
                bInProgress = labData.IsHadSelectedAndFight;
            }
        }
        return bInProgress;
    }

    /// <summary>
    /// True only when the client entry's selected difficulty equals diff and the entry is marked
    /// passed.
    /// </summary>
    public static bool GetIsPassedByTypeAndDiff(int type, int diff)
    {
        bool bInProgress = false;

        LabyrinthData labData = GetClientLabyrinthData(type);
        if (labData != null)
        {
            if (labData.CurSelFightDiff == diff)
            {
                bInProgress = labData.HadPass;
            }
        }

        return bInProgress;
    }

    /// <summary>
    /// 遍历有无已完成的活动类型
    /// </summary>
    /// <param name="type">活动类型</param>
    /// <returns></returns>
    public static bool GetLabyIsPassedByType(int type)
    {
        // The client entry tracks one selected difficulty, so this is true exactly when that
        // difficulty appears among the type's config rows and the entry is marked passed.
        bool bIsPassed = false;

        List<Labyrinth_config> diffList = GetAllLabyrithByType(type);

        foreach (Labyrinth_config curConfig in diffList)
        {
            if (GetIsPassedByTypeAndDiff(curConfig.LbyType, curConfig.LbyDiff))
            {
                bIsPassed = true;
                break;
            }
        }
        return bIsPassed;
    }

    /// <summary>
    /// 遍历是否有进行中的活动类型
    /// </summary>
    /// <param name="type">活动类型</param>
    /// <returns></returns>
    public static bool GetLabyIsProgressByType(int type)
    {
        // True exactly when the entry's selected difficulty appears among the type's config rows
        // and the entry is marked in progress.
        bool bIsProgress = false;
        List<Labyrinth_config> diffList = GetAllLabyrithByType(type);
        foreach (Labyrinth_config curConfig in diffList)
        {
            if (GetIsInProgressByTypeAndDiff(curConfig.LbyType, curConfig.LbyDiff))
            {
                bIsProgress = true;
                break;
            }
        }
        return bIsProgress;
    }

    /// <summary>
    /// Same search as GetClientLabyrinthData.
    /// </summary>
    public static LabyrinthData GetCurSelClientDataByType(int type)
    {
        LabyrinthData labData = null;
        for (int i = 0; i < ConfigMgrHelper.ClientLabyrinthList.Count; ++i)
        {
            LabyrinthData cliLaby = ConfigMgrHelper.ClientLabyrinthList[i];
            if (cliLaby.CurSelFightType == type)
            {
                labData = cliLaby;
                break;
            }
        }

        return labData;
    }

    /// <summary>
    /// 初使化 稻草人战斗当前信息
    /// </summary>
    public static void InitCurSelLabyrinthData()
    {
        // Null when LabyrinthList is unset, empty, or has no entry of the selected type.
        CurSelLabyrinthData = InitCurSelLabyrinthDataByType(nCurSelLabytype);
    }

    /// <summary>
    /// 初使化 稻草人战斗当前信息
    /// </summary>
    public static LabyrinthData InitCurSelLabyrinthDataByType(int type)
    {
        // Only searches: returns the first LabyrinthList entry of the type, or null. Nothing is
        // created or reset.
        LabyrinthData labyData = null;
        if (ConfigMgrHelper.LabyrinthList == null || ConfigMgrHelper.LabyrinthList.Count == 0)
        {
            return labyData;
        }

        foreach (LabyrinthData curLaby in ConfigMgrHelper.LabyrinthList)
        {
            if (curLaby.CurSelFightType == type)
            {
                labyData = curLaby;
                break;
            }
        }

        return labyData;
    }

    /// <summary>
    /// Swaps in newData for the first entry of the same type. A type of -1 never matches, and a
    /// type not yet in the list is dropped. LabyrinthList must be set.
    /// </summary>
    public static void UpdateLabyrinthData(LabyrinthData newData)
    {
        if (newData == null)
        {
            return;
        }

        for (int i = 0; i < LabyrinthList.Count; ++i)
        {
            if (newData.CurSelFightType == LabyrinthList[i].CurSelFightType && newData.CurSelFightType != -1)
            {
                LabyrinthList[i] = newData;
                break;
            }
        }
    }

    /// <summary>
    /// A null or empty list is ignored, so the previous contents stay. Otherwise the caller's list
    /// itself is stored, not a copy.
    /// </summary>
    public static void UpdateLabyrithDataList(List<LabyrinthData> list)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }

        ConfigMgrHelper.LabyrinthList = list;
    }

    /// <summary>
    /// Highest playable difficulty. It is the entry's maxDiff, or maxDiff + 1 when maxStar is at
    /// least e3Star and the type has a higher difficulty in the config. Example: config up to 5 and
    /// maxDiff 2 give 3 at e3Star or above and 2 below it; maxDiff 5 gives 5. No server entry gives
    /// 1.
    /// </summary>
    public static int GetCanFigtMaxDiff(int type)
    {
        LabyrinthData curLaby = ConfigMgrHelper.InitCurSelLabyrinthDataByType(type);
        List<Labyrinth_config> maxDiff = ConfigMgrHelper.GetAllLabyrithByType(type);
        int nMaxDiffLevel = 0;
        foreach (Labyrinth_config cur in maxDiff)
        {
            if (nMaxDiffLevel < cur.LbyDiff)
            {
                nMaxDiffLevel = cur.LbyDiff;
            }
        }
        if (curLaby != null)
        {
            int nCanFightLevel = nMaxDiffLevel == curLaby.maxDiff || curLaby.maxStar < (int)ELbyStarPos.e3Star ? curLaby.maxDiff : curLaby.maxDiff + 1;
            return nCanFightLevel;
        }
        return 1;
    }

    /// <summary>
    /// First row of the type at the given difficulty, or null.
    /// </summary>
    public static Labyrinth_config GetLabyrinthConfig(int type, int diff)
    {
        Labyrinth_config config = null;
        List<Labyrinth_config> maxDiff = ConfigMgrHelper.GetAllLabyrithByType(type);
        foreach (Labyrinth_config cur in maxDiff)
        {
            if (cur.LbyDiff == diff)
            {
                config = cur;
                break;
            }
        }

        return config;
    }

    /// <summary>
    /// Finds the dungeon row with DunType 3, ChapterID equal to the type and OrderInChapter equal
    /// to the difficulty; -1 when none matches.
    /// </summary>
    public static int GetDunIdByLabyrithTypeAndDiff(int type, int diff)
    {
        int nDunId = -1;

        ArrayList itemList = ConfigMgr.getInstance().getList<Dungeon_config>();

        foreach (Dungeon_config oupCur in itemList)
        {
            if (oupCur.DunType == 3 && oupCur.ChapterID == type)
            {
                if (oupCur.OrderInChapter == diff)
                {
                    nDunId = oupCur.DunID;
                    break;
                }
            }
        }

        return nDunId;
    }

    /// <summary>
    /// 获取当前活动类型 最低等级
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetLabyrinthMinReqLvByType(int type)
    {
        // Takes the first row's ReqLevel, then stops at the first later row with a lower one, so
        // rows beyond that point are not compared. Example: 20, 15, 10 gives 15, whereas
        // GetLabyrintyOpenMinReqLvByLabyType scans every row and gives 10.
        int nMinLv = -1;
        List<Labyrinth_config> diffList = GetAllLabyrithByType(type);
        foreach (Labyrinth_config curConfig in diffList) {
            if (nMinLv < 0) {
                nMinLv = curConfig.ReqLevel;
            }
            if (nMinLv > curConfig.ReqLevel) {
                nMinLv = curConfig.ReqLevel;
                break;
            }
        }
        return nMinLv;
    }

    /// <summary>
    /// 获取某类型难度的星数
    /// </summary>
    /// <returns></returns>
    public static int GetLabyrinthCurDiffStar()
    {
        // Stars for difficulty newCurSeletDiff of type newLastLabType; the entry must exist. With
        // maxStar below 3, difficulties under maxDiff show 3 and the others show maxStar. With 3
        // or more, difficulties up to maxDiff show 3 and higher ones 0. Example: maxDiff 4 and
        // maxStar 2: difficulty 3 gives 3, difficulty 4 gives 2.
        int totalStar = 0;
        LabyrinthData curDiffData = InitCurSelLabyrinthDataByType(ConfigMgrHelper.newLastLabType);

        if (curDiffData.maxStar < 3)
        {
            totalStar = (ConfigMgrHelper.newCurSeletDiff < curDiffData.maxDiff ? 3 : curDiffData.maxStar);
        }
        else
        {
            totalStar = (ConfigMgrHelper.newCurSeletDiff < curDiffData.maxDiff + 1 ? 3 : 0);
        }

        return totalStar;
    }

#endregion

#region 相关稻草人

    /// <summary>
    /// Joins a prefix chosen by the row's LbyType (types 0, 1 and 2 each have one; other types get
    /// none) with a field number folded by % 9. After the fold, 0, 1 and 2 become 0, 5 becomes 4,
    /// and the rest stay. Example: field 14 gives 5, then 4, so type 1 gives "FieldLbyTypeB4". An
    /// ID of -1 or an unknown row gives "-1".
    /// </summary>
    public static string GetFieldName(Int16 sLbyID, Int16 sFieldID)
    {
        string str = string.Empty;

        if (sLbyID == -1)
        {
            str = "-1";
            return str;
        }

        Labyrinth_config config = ConfigMgr.getInstance().getByEntry<Labyrinth_config>(sLbyID);
        if (config == null)
        {
            str = "-1";
            return str;
        }

        string szFieldName = string.Empty;
        switch (config.LbyType)
        {
            case 0:
                szFieldName = "FieldLbyTypeA";
                break;
            case 1:
                szFieldName = "FieldLbyTypeB";
                break;
            case 2:
                szFieldName = "FieldLbyTypeC";
                break;
            default:
                break;
        }

        sFieldID = (Int16)(sFieldID % 9);
        switch (sFieldID)
        {
            case 0:
            case 1:
            case 2:
                sFieldID = 0;
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                sFieldID = 4;
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            default:
                break;
        }

        str = szFieldName + sFieldID.ToString();
        return str;
    }

    /// <summary>
    /// 获取稻草人战斗ID
    /// </summary>
    /// <param name="sLbyID"></param>
    /// <returns></returns>
    public static Labyrinth_config GetLabyrinthInfo(Int16 sLbyID)
    {
        Labyrinth_config config = ConfigMgr.getInstance().getByEntry<Labyrinth_config>(sLbyID);
        return config;
    }


    /// <summary>
    /// 获取稻草人战斗信息根据类型
    /// </summary>
    public static Labyrinth_config GetLabyrinthInfoByType(int type)
    {
        // First row of the type in table order, or null.
        Labyrinth_config config = null;

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;
            if (curConfig.LbyType == type)
            {
                config = curConfig;
                break;
            }
        }

        return config;
    }


    /// <summary>
    /// 获得稻草人战斗类型信息
    /// </summary>
    public static List<Int16> GetLbyIDListByType(int type) {
        // LbyID of every row of the type, in table order.
        List<Int16> curLbyDiffList = new List<Int16>();

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;

            if (curConfig.LbyType == type)
            {
                curLbyDiffList.Add((Int16)curConfig.LbyID);
            }
        }

        return curLbyDiffList;
    }

    /// <summary>
    /// 获取稻草人信息
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static Int16 GetLbyIDByTypeAndIdx(ELbyType eType, int idx)
    {
        // Returns the row's ID column, not LbyID, for the first row matching type and difficulty;
        // -1 when none matches.
        Int16 lbyID = -1;
        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;

            if (curConfig.LbyType == (int)eType && idx == curConfig.LbyDiff)
            {
                lbyID = (Int16)curConfig.ID;
                break;
            }
        }

        return lbyID;
    }

    /// <summary>
    /// 获取稻草人等级需求
    /// </summary>
    /// <param name="sID"></param>
    /// <returns></returns>
    public static Int16 GetReqLevel(Int16 sID)
    {
        // -1 for an unknown row.
        Int16 reqLv = -1;
        Labyrinth_config config = ConfigMgr.getInstance().getByEntry<Labyrinth_config>(sID);
        if (config != null)
        {
            reqLv = (Int16)config.ReqLevel;
        }

        return reqLv;
    }

    /// <summary>
    /// 获取扫荡次数
    /// </summary>
    /// <param name="sLbyID"></param>
    /// <returns></returns>
    public static int GetSweepCost(Int16 sLbyID)
    {
        // Finds the row by LbyID, turns its Floor into a zero-based index, and returns
        // LbySweepCost1, 2 or 3 from LabyrinthStatic_config, with 0 for a missing key. Example:
        // Floor 2 reads LbySweepCost2. A Floor of 0 or below, above buffCnt + 1, or an unknown ID
        // leaves -1.
        int nSweepAmount = -1;

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;
            if (curConfig.LbyID == sLbyID)
            {
                int nFloor = curConfig.Floor - 1;
                if (nFloor >= 0 && nFloor <= buffCnt)
                {
                    int[] arrSweepCost = new int[3];
                    LabyrinthStatic_config info1 = ConfigMgr.getInstance().getByEntryStringKey<LabyrinthStatic_config>("LbySweepCost1");
                    if (info1 != null) { arrSweepCost[0] = info1.Value; }else{arrSweepCost[0] = 0;}

                    LabyrinthStatic_config info2 = ConfigMgr.getInstance().getByEntryStringKey<LabyrinthStatic_config>("LbySweepCost2");
                    if (info2 != null) { arrSweepCost[1] = info2.Value; }else{arrSweepCost[1] = 0;}

                    LabyrinthStatic_config info3 = ConfigMgr.getInstance().getByEntryStringKey<LabyrinthStatic_config>("LbySweepCost3");
                    if (info3 != null) { arrSweepCost[2] = info3.Value; }else{arrSweepCost[2] = 0;}

                    nSweepAmount = arrSweepCost[nFloor];
                    break;
                }
            }
        }

        return nSweepAmount;
    }

    /// <summary>
    /// 得到当前选择个类型
    /// </summary>
    /// <param name="sID"></param>
    /// <returns></returns>
    public static ELbyType GetType(Int16 sID)
    {
        // eMAX when no row has this LbyID; otherwise that row's LbyType cast to ELbyType.
        ELbyType eType = ELbyType.eMAX;

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;
            if (curConfig.LbyID == sID)
            {
                eType = (ELbyType)curConfig.LbyType;
                break;
            }
        }

        return eType;
    }

    /// <summary>
    /// 稻草人战斗是不是进行了三次
    /// </summary>
    /// <param name="sLbyID"></param>
    /// <returns></returns>
    public static bool isLastFloor(Int16 sLbyID)
    {
        // True only when the row with this LbyID has Floor 3. An unknown ID reads floor 0 and
        // gives false.
        bool bRet = false; ;

        int nFloor = 0;

        ArrayList itemList = ConfigMgr.getInstance().getList<Labyrinth_config>();

        foreach (var cur in itemList)
        {
            Labyrinth_config curConfig = cur as Labyrinth_config;

            if (curConfig.LbyID == sLbyID)
            {
                nFloor = curConfig.Floor;
                break;
            }
        }

        bRet = (nFloor == 3);

        return bRet;
    }

#endregion

#region 限时功能开启信息

    /// <summary>
    /// 查询某功能是否开启判断地下城
    /// </summary>
    /// <param name="limitId">对应配置表ID ex 42</param>
    /// <returns> 是否开启</returns>
    public static bool IsFuncOpenByType(int limitId) {

        // ID 40 is always reported closed. Every other ID is checked against the current account
        // level.
        if (limitId == 40)
        {
            return false;
        }

        return IsFuncOpenByType(limitId, Info.accountLv);
    }

    /// <summary>
    /// 查询某功能是否开启判断地下城
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool IsFuncOpenByType(int limitId, int lv) {
        // A negative level is closed, and an ID with no row counts as open. Otherwise the function
        // is open once the level reaches the row's Level. IDs 42 and 16 also need normal-dungeon
        // progress strictly past the row's Dungeon value.
        if (lv < 0) {
            return false;
        }
        function_limitlevel_config fLvConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(limitId);
        if (fLvConfig != null)
        {
            bool isRealOpen = lv >= fLvConfig.Level;
            if (limitId == 42 || limitId == 16)
            {
                //找出配置表
                int nReqDup = fLvConfig.Dungeon;
                //获取当前玩家所在地下城进度
                int nCurDup = Info.GetCurrentDungeon(EDunType.eDunNomal);
                isRealOpen = isRealOpen && nCurDup > nReqDup;
            }
            return isRealOpen;
        }
        return true;
    }

    /// <summary>
    /// 获取功能开启的角色等级需求
    /// </summary>
    /// <param name="limitId"></param>
    /// <returns></returns>
    public static int getMainUiFuncLimitLv(int id)
    {
        // Level required by the function_limitlevel_config row that the MainUiFunClient_config row
        // points to. Returns 0 when either row is missing or the link is EFunctionLimit.NONE.
        int limitLv = 0;
        MainUiFunClient_config config = ConfigMgr.getInstance().getByEntry<MainUiFunClient_config>(id);
        if (config != null)
        {
            int funcLimitId = config.LimitLevelId;
            if (funcLimitId != (int)EFunctionLimit.NONE)
            {
                function_limitlevel_config limitConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(funcLimitId);
                if (limitConfig != null)
                {
                    limitLv = limitConfig.Level;
                }
            }
        }
        return limitLv;
    }


    /// <summary>
    /// 功能开启判断（限于刚检测到限时功能的）
    /// </summary>
    /// <param name="limitId"></param>
    /// <returns></returns>
    public static bool IsFunctionOpenByLimitedLvId(int limitId)
    {
        // Needs the row and a loaded account; otherwise false. Unlike IsFuncOpenByType, a missing
        // row means closed, and no dungeon condition applies.
        function_limitlevel_config info = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(limitId);
         
        if (info != null && (Info.jAccountInfo != null && Info.accountLv >= info.Level)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得开功能时的角色等级需求值
    /// </summary>
    /// <param name="limitId"></param>
    /// <returns></returns>
    public static int GetFunctionOpenLvByLimitedLvId(int limitId) {
        // -1 when the row is missing.
        function_limitlevel_config info = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(limitId);
        
        if (info != null) {
            return info.Level;
        }
        return -1;
    }

#endregion

#region 活动基础

    /// <summary>
    /// 判断服务器返回的所有活动中存不存在可领取的活动
    /// </summary>
    /// <param name="activityDic"></param>
    /// <returns></returns>
    public static bool IsActivityHadSomeThingTodo(Dictionary<int, LJActivity> activityDic) {
        // True as soon as any activity has an item whose RewardStat is UnDrawn. Null activities
        // are skipped by the helper, but activityDic itself must not be null.
        bool bRet = false;
        foreach (var cur in activityDic) {
            if (JudgeActivityDataIsHaveSomeTodo(cur.Value)) {
                bRet = true;
                break;
            }
        }
        return bRet;
    }

    /// <summary>
    /// When data is not null, data.ItemInfos must not be null either. Null items are skipped.
    /// </summary>
    private static bool JudgeActivityDataIsHaveSomeTodo(LJActivity data) {
        bool bRet = false;
        if (data == null) {
            return bRet;
        }
        foreach (var cur in data.ItemInfos) {
            if (cur != null && cur.RewardStat == (byte)JClass.LJActivityRewardState.UnDrawn) {
                bRet = true;
                break;
            }
        }

        return bRet;
    }

#endregion

#region 今日佣兵探险

    /// <summary>
    /// 获取配置目标可探险的LJHeroRecruitInfo 空则不可探险
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public static LJHeroRecruitInfo GetCanExploreUnit(Int16 unitId)
    {
        // Null for an ID of 0 or below, for a unit row with IsShow false, or when the unit is not
        // in Info.unitExploreList. A missing unit row does not stop the search. Otherwise returns
        // the first matching entry from that list.
        LJHeroRecruitInfo info = null;

        if (unitId > 0)
        {
            Unit_config config = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
            if (config != null && !config.IsShow)
            {
                return null;
            }

            if (Info.unitExploreList != null)
            {
                foreach (LJHeroRecruitInfo cur in Info.unitExploreList)
                {
                    if (cur.ConfigId == unitId)
                    {
                        info = cur;
                        break;
                    }
                }
            }
        }

        return info;
    }
    #endregion

    #region 佣兵炎职界限 Add By 2015.09.07

    /// <summary>
    /// One parsed unlock condition: a type from RecruitUnitParamType and up to two numeric
    /// arguments, which default to 0.
    /// </summary>
    public class RecruitUnitParam
    {
        public int paramType;
        public int param0;
        public int param1;

        public RecruitUnitParam()
        {
            paramType = 0;
            param0 = 0;
            param1 = 0;
        }
    }

    /// <summary>
    /// 【佣兵系统界限类型】
    /// </summary>
    public enum RecruitUnitParamType
    {
        eNone = 0,
        eDungeonPassed = 1,//通关某地下城
        eSignInDays = 2,//签到天数
        eMoney = 3,//金币(Cubic&Gold)
        eQuestOrMoney = 4,//通过主线任务或者金币购买
        eUnitLv = 5,//兵团等级(账号等级)
        eUnitGrade = 6,//职业
        eNobility = 7,//爵位
    };

    /// <summary>
    /// 【解析佣兵解锁条件】
    /// </summary>
    /// <param name="nTableID"></param>
    /// <returns></returns>
    public static List<RecruitUnitParam> GetRecruitParams(int nTableID)
    {
        // Splits the unit's Recruit text on '_' into conditions and parses each with
        // StrParser.ParseDecIntList. The first number is the type and the next two are the
        // arguments; missing ones become 0 and extra ones are ignored. A condition with no numbers
        // is skipped. An unknown unit gives an empty list, and Recruit must not be null.
        List<RecruitUnitParam> _retVal = new List<RecruitUnitParam>();

        Unit_config __config = ConfigMgr.getInstance().getByEntry<Unit_config>(nTableID);
        if (__config != null)
        {
            string[] _rCondStrs = __config.Recruit.Split('_');
            if (_rCondStrs != null && _rCondStrs.Length > 0)
            {
                for (int i = 0, j = _rCondStrs.Length; i < j; ++i)
                {
                    List<int> params_ = StrParser.ParseDecIntList(_rCondStrs[i], 0);
                    if (params_.Count < 1)
                    {
                        continue;
                    }

                    RecruitUnitParam __rParam = new RecruitUnitParam();
                    __rParam.paramType = params_[0];
                    if (params_.Count > 1)
                    {
                        __rParam.param0 = params_[1];
                    }
                    else
                    {
                        __rParam.param0 = 0;
                    }

                    if (params_.Count > 2)
                    {
                        __rParam.param1 = params_[2];
                    }
                    else
                    {
                        __rParam.param1 = 0;
                    }
                    _retVal.Add(__rParam);
                }
            }
        }
        return _retVal;
    }

    /// <summary>
    /// Filters the parsed conditions by type and keeps their order, so every condition of that type
    /// is returned.
    /// </summary>
    public static List<RecruitUnitParam> GetRecruitParam(List<RecruitUnitParam> _rParams, int nType)
    {
        List<RecruitUnitParam> _retParams = new List<RecruitUnitParam>();

        for (int i = _rParams.Count, j = 0; j < i; ++j)
        {
            if (_rParams[j].paramType == nType)
            {
                _retParams.Add(_rParams[j]);
            }
        }
        return _retParams;
    }

    #endregion

    #region 宝石相关方法
    /// <summary>
    /// 【获取宝石主属性文本ID】
    /// </summary>
    /// <returns></returns>
    public static string GetGemPropertyText(LJAttrTypeEnum propertyType)
    {
        // Text key for nine attribute types; any other type returns null, whereas
        // GetPersonalEquipAbilityName returns an empty string.
        string textID = null;
        switch (propertyType)
        {
            case LJAttrTypeEnum.MaxHP:
                textID = "UI24137";
                break;
            case LJAttrTypeEnum.AtkPhysic:
                textID = "UI24138";
                break;
            case LJAttrTypeEnum.DefencePhysic:
                textID = "UI24139";
                break;
            case LJAttrTypeEnum.Critical:
                textID = "UI24140";
                break;
            case LJAttrTypeEnum.AtkMagic:
                textID = "UI24141";
                break;
            case LJAttrTypeEnum.DefenceMagic:
                textID = "UI24142";
                break;
            case LJAttrTypeEnum.ImmuneCritical:
                textID = "UI24143";
                break;
            case LJAttrTypeEnum.ParryReduceDmg:
                textID= "UI24167";
                break;
            case LJAttrTypeEnum.ChangeHP_Per5s:
                textID = "UI24168";
                break;

        }
        return textID;
    }
    /// <summary>
    /// 【获取掉落信息结果掉落个数】
    /// </summary>
    /// <param name="jResultDrop"></param>
    /// <returns></returns>
    public static int GetItemNumInDropInfo(JDropInfo jResultDrop)
    {
        // Adds up the entry counts of the four drop lists, treating a null list or a null info as
        // 0. It counts list entries, not item quantities.
        int nRet = 0;
        if (jResultDrop != null)
        {
            if (jResultDrop.Commons != null)
            {
                nRet = nRet + jResultDrop.Commons.Count;
            }
            if (jResultDrop.Equips != null)
            {
                nRet = nRet + jResultDrop.Equips.Count;
            }
            if (jResultDrop.SingleItems != null)
            {
                nRet = nRet + jResultDrop.SingleItems.Count;
            }
            if (jResultDrop.UnitInfos != null)
            {
                nRet = nRet + jResultDrop.UnitInfos.Count;
            }
        }

        return nRet;
    }

    /// <summary>
    /// 【获取宝石配置表主属性】
    /// </summary>
    /// <param name="gemId"></param>
    /// <returns></returns>
    public static Dictionary<LJAttrTypeEnum, float> GetGemsMainProperty(int configID)
    {
        // Parses the gem row's GemMainAttribute with LJStringToAttr.ToAttr (second argument 1). An
        // unknown gem gives an empty dictionary.
        Dictionary<LJAttrTypeEnum, float> dicMainAttr = new Dictionary<LJAttrTypeEnum,float>();
        Gem_config gemCon = ConfigMgr.getInstance().getByEntry<Gem_config>(configID);
        if (gemCon != null)
        { 
               dicMainAttr = JDict.LJStringToAttr.ToAttr(gemCon.GemMainAttribute,1);
        }
       
        return dicMainAttr;
    }

    /// <summary>
    /// 【获取宝石配置表主属性已到list<>】
    /// </summary>
    /// <param name="configID"></param>
    /// <returns></returns>
    public static List<LJGemstoneAttrInfo> GetGemsMainPropertyToList(int configID)
    {
        // Same parse as GetGemsMainProperty, flattened into attribute info objects in dictionary
        // enumeration order.
        List<LJGemstoneAttrInfo> listAttr = new List<LJGemstoneAttrInfo>();
        Gem_config gemCon = ConfigMgr.getInstance().getByEntry<Gem_config>(configID);
        if (gemCon != null)
        {
            Dictionary<LJAttrTypeEnum,float> mainAttr = JDict.LJStringToAttr.ToAttr(gemCon.GemMainAttribute, 1);
            if (mainAttr != null)
            {
                foreach (KeyValuePair<LJAttrTypeEnum, float> curKV in mainAttr)
                {
                    LJGemstoneAttrInfo curInfo = new LJGemstoneAttrInfo();
                    curInfo.AttrType = (int)curKV.Key;
                    curInfo.AttrValue = curKV.Value;
                    listAttr.Add(curInfo);
                }
            }
        }

        return listAttr;
        
    }
    /// <summary>
    /// 【获取宝石附加属性】
    /// </summary>
    /// <param name="gemInfo"></param>
    /// <returns></returns> 
    public static Dictionary<LJAttrTypeEnum, float> GetGemsAdditionalProperty(UnitEquipItem gemInfo)
    {
        // Sums AdditionAttr values per attribute type, so two entries of one type add up (5 and 3
        // give 8). gemInfo must not be null.
        Dictionary<LJAttrTypeEnum, float> dicAdditionalAttr = new Dictionary<LJAttrTypeEnum,float>();
        for (int i = 0, j = gemInfo.AdditionAttr.Count; i < j; ++i)
        { 
            float pValue = 0;
            if (dicAdditionalAttr.TryGetValue((LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType,out pValue))
            {
                dicAdditionalAttr[(LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType] = pValue + gemInfo.AdditionAttr[i].AttrValue;
            }
            else
            {
                dicAdditionalAttr.Add((LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType, gemInfo.AdditionAttr[i].AttrValue);
            }
        }
        return dicAdditionalAttr;
    }

    /// <summary>
    /// 【获取宝石基础属性附加属性的集合】
    /// </summary>
    /// <param name="gemInfo"></param>
    /// <returns></returns>
    public static List<LJGemstoneAttrInfo> GetGemsAllPropertyToList(UnitEquipItem gemInfo)
    {
        // BaseAttr entries first, then AdditionAttr. Types are not merged, unlike
        // GetGemsAllProperty.
        List<LJGemstoneAttrInfo> listAllAttr = new List<LJGemstoneAttrInfo>();
        if (gemInfo != null)
        {
            // AddRange appends to a copy of the gem's BaseAttr list, which stays as it was.
            List<LJGemstoneAttrInfo> mainAttr = new List<LJGemstoneAttrInfo>(gemInfo.BaseAttr);
            mainAttr.AddRange(gemInfo.AdditionAttr);
            listAllAttr = mainAttr;
        }
        return listAllAttr;
    }

    /// <summary>
    /// 【获取宝石所有属性，主+附加：用于计算和显示】
    /// </summary>
    /// <param name="gemInfo"></param>
    /// <returns></returns>
    public static Dictionary<LJAttrTypeEnum, float> GetGemsAllProperty(UnitEquipItem gemInfo)
    {
        // Starts from the config's main attributes, not the BaseAttr stored on the item, and adds
        // each AdditionAttr value per type. Example: main MaxHP 100 plus an addition of 20 gives
        // 120.
        Dictionary<LJAttrTypeEnum, float> dicCountAttr = new Dictionary<LJAttrTypeEnum, float>();
        if (gemInfo != null)
        {
           
            Dictionary<LJAttrTypeEnum, float> dicMainAttr = GetGemsMainProperty(gemInfo.ConfigId);
            
            for (int i = 0, j = gemInfo.AdditionAttr.Count; i < j; ++i)
            {
                float propertyValue = 0;

                if (dicMainAttr.TryGetValue((LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType, out propertyValue))
                {
                    dicMainAttr[(LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType] = propertyValue + gemInfo.AdditionAttr[i].AttrValue;
                }
                else
                {
                    dicMainAttr.Add((LJAttrTypeEnum)gemInfo.AdditionAttr[i].AttrType, gemInfo.AdditionAttr[i].AttrValue);
                }

            }
            dicCountAttr = dicMainAttr;
        }
        return dicCountAttr;
    }

    /// <summary>
    /// 【获取 所有已装备魔石 作用在英雄头像上的评分-获取VIP框底(按照总评分)】
    /// </summary>
    /// <param name="heroId"></param>
    /// <returns></returns>
    public static string GetAllEquipedGemOnHeroScroeBg(short heroId)
    {
        // Walks GemTitleBg_config in order and keeps the TotleBg of the last row whose GemEvo the
        // hero's total reaches, so rows must be sorted by GemEvo. Example: thresholds 0, 100, 200
        // and a total of 150 pick the second row. A total below the first threshold, or no
        // equipment data, gives null.
        if (Info.jNewUnitEquipItem != null)
        {
            float heroEquipTotalEvo = Info.jNewUnitEquipItem.GetEquipOnHeroTotalQuality(heroId);

            ArrayList gemTitleBgList = ConfigMgr.getInstance().getList<GemTitleBg_config>();
            string bgName = null;
            foreach (FastBuf.GemTitleBg_config cur in gemTitleBgList)
            {
                if (heroEquipTotalEvo < cur.GemEvo)
                {
                    break;
                }
                bgName = cur.TotleBg;
            
            }
            return bgName;
        }
        return null;
    }
    /// <summary>
    /// 【获取玩家信息头像框底根据装备评分】
    /// </summary>
    /// <param name="equipEvo"></param>
    /// <returns></returns>
    public static string GetPlayerHeadInfoNameBgByEquipScroe(float equipEvo) 
    {
        // Same threshold walk as the method above, on a given score. A negative score is treated
        // as 0.
        if (equipEvo < 0)
        {
            equipEvo = 0;
        }
        ArrayList gemList = ConfigMgr.getInstance().getList<GemTitleBg_config>();
        string bgName = null;
        foreach (FastBuf.GemTitleBg_config cur in gemList)
        {
            if (equipEvo < cur.GemEvo)
            {
                break; 
            }

            bgName = cur.TotleBg;
        }
        return bgName;
    }
    #endregion

    #region 装备套装设定(显示用)
    /// <summary>
    /// 【获取装备的套装描述】
    /// </summary>
    /// <param name="equipId"></param>
    /// <returns></returns>
    public static string GetEquipSuitDesc(short equipId,short unitId = -1)
    {
        // Lists the SuitInfo text of every tier of the gem's suit, one per line. With a unit
        // given, a line whose SuitCount the unit's worn pieces reach is colored with no note;
        // other lines get a different color and a localized note. Example: 3 worn pieces make tier
        // 2 reached and tier 4 not. With unitId -1 the lines are plain.
        string retVal = string.Empty;
        Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(equipId);
        if (gemConfig != null && gemConfig.SuitID != -1)
        { 
            ArrayList gemSuitList = ConfigMgr.getInstance().getList<GemSuit_config>();
            // With unitId -1 the count is still computed; GetEquipSuitMaxOnNum then returns 0
            // unless a unit with that ID exists.
            int curCount = GetEquipSuitMaxOnNum(equipId, unitId);
            string normalSuitColores = "<color='#989EA5'>";
            string lvSuitColores = "<color='#00ff00'>";
            foreach (FastBuf.GemSuit_config cur in gemSuitList)
            {
                if(cur.GemSuitID == gemConfig.SuitID)
                {
                    string curGemColor = normalSuitColores;
                    string curGemStr = STR.Get("UI25684"); //"（未装备）";
                    if (cur.SuitCount <= curCount)
                    {
                        curGemColor = lvSuitColores;
                        curGemStr = string.Empty;   
                    }

                    string tempStr = STR.Get(cur.SuitInfo);
                    if (unitId != -1)
                    {
                        tempStr = curGemColor + STR.Get(cur.SuitInfo) + curGemStr + "</color>";
                    }
                    retVal = retVal + tempStr + "\n";
                   
                }
            }
        }

        return retVal;

    }

    public static string GetEquipSuitName(short equipId)
    {
        // Localized name of the first tier row with the gem's SuitID. Empty when the gem is
        // unknown or has no suit (-1).
        string retVal = string.Empty;
        Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(equipId);
        if (gemConfig != null && gemConfig.SuitID != -1)
        {
            ArrayList gemSuitList = ConfigMgr.getInstance().getList<GemSuit_config>();
            foreach (FastBuf.GemSuit_config cur in gemSuitList)
            {
                if (cur.GemSuitID == gemConfig.SuitID)
                {
                    retVal = STR.Get(cur.SuitName);
                    break;
                }
            }
        }
        return retVal;
    }
    /// <summary>
    /// 【获取某个武器在某个英雄上的指定Key和Val】
    /// </summary>
    /// <param name="equipId"></param>
    /// <param name="unitId"></param>
    /// <returns></returns>
    public static int GetEquipSuitMaxOnNum(short equipId, short unitId)
    {
        // Counts the unit's equipped items whose config shares the gem's SuitID, the given gem
        // included if it is worn. Returns 0 for an unknown unit or a gem without a suit.
        // Info.jNewUnitEquipItem must be set.
        int sameSuitCount = 0;
        JClass.JUnitInfo curJUnitInfo = Info.GetUnitInfoByID(unitId);
        if (curJUnitInfo == null) 
        {
            return sameSuitCount;
        }

        Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(equipId);
        if (gemConfig != null && gemConfig.SuitID != -1)
        {
            int suitID = gemConfig.SuitID;

            Dictionary<short, UnitEquipItem> temp = Info.jNewUnitEquipItem.GetUnitEquipedItems(unitId);
            if (temp != null)
            {
                foreach (KeyValuePair<short, UnitEquipItem> cur in temp)
                {
                    FastBuf.Gem_config curGemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(cur.Value.ConfigId);
                    if (curGemConfig != null && curGemConfig.SuitID == suitID)
                    {
                        sameSuitCount += 1;
                    }
                }
            }
        }

        return sameSuitCount;
    }
    /// <summary>
    /// 【获取武器评价（根据套装类型和套装数量）】
    /// </summary>
    /// <param name="suitType"></param>
    /// <param name="suitNum"></param>
    /// <returns></returns>
    public static int GetEquipSuitScroe(short suitType, short suitNum)
    {
       // Sum of SkillScore over the suit skills unlocked at suitNum pieces. Skill IDs missing from
       // the table add nothing.
       List<int> suitSkillList = GetEquipSuitSkill(suitType, suitNum);
       int score = 0;
       if (suitSkillList.Count > 0)
       {
           foreach (int cur in suitSkillList)
           {
               UnitSkill_config config = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(cur);
               if (config != null)
               {
                   score += config.SkillScore;
               }
           }
       }
       return score;
    }
    /// <summary>
    /// 【获取装备套装技能根据套装类型和套装数量】
    /// </summary>
    /// <param name="suitType"></param>
    /// <param name="suitNum"></param>
    /// <returns></returns>
    public static List<int> GetEquipSuitSkill(short suitType, short suitNum)
    {
        // Every tier of the suit with SuitCount at or below suitNum adds its skill, so tiers
        // stack: 4 pieces unlock both the 2-piece and the 4-piece skill. A suitNum of 0 or below
        // gives none.
        List<int> temp = new List<int>();
        if (suitNum > 0)
        {
            ArrayList gemSuitList = ConfigMgr.getInstance().getList<GemSuit_config>();
            foreach (FastBuf.GemSuit_config cur in gemSuitList)
            {
                if (cur.GemSuitID == suitType && suitNum >= cur.SuitCount)
                {
                    temp.Add(cur.SuitSkill);
                }
            }
        }

        return temp;
    }

    #endregion

    #region 每日任务

    /// <summary>
    /// Goes from the task to its function_limitlevel_config row and parses that row's OpenTime and
    /// OpenDay with AnalysisDailyTaskTime. Null when either row is missing.
    /// </summary>
    public static List<DailyTaskTime> GetDailyTaskTime(int taskID)
    {
        DailyTask_config config = ConfigMgr.getInstance().getByEntry<DailyTask_config>(taskID);
        if (config != null)
        {
            function_limitlevel_config limitConfig = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>(config.LevelLimitID);
            if (limitConfig != null)
            {
                return ConfigMgrHelper.AnalysisDailyTaskTime(limitConfig.OpenTime,limitConfig.OpenDay);
            }
        }

        return null;
    }

    // OpenDay=1|2|3|4|5|6|7 1代表周一
    // OpenTime=1000|1200_1800|2000
    public static List<DailyTaskTime> AnalysisDailyTaskTime(string time,string weekStr)
    {
        // Turns each '_'-separated window into a start and end DateTime. Without a day list (empty
        // or "-1") each window is dated today. With one, each window is repeated for every listed
        // weekday and dated on that weekday's next occurrence, today included. The result is
        // sorted by start time. Empty time gives null.
        if (string.IsNullOrEmpty(time))
        {
            return null;
        }
        string[] weeks = string.IsNullOrEmpty(weekStr) ? new string[0] : weekStr.Split('|');
        string[] times = time.Split('_');
        if (times != null && times.Length > 0)
        {
            List<DailyTaskTime> retVal = new List<DailyTaskTime>();
            int indexOpenTime = 0;
            foreach (string timeItem in times)
            {
                string[] timeArray = timeItem.Split('|');
                if (timeArray != null && timeArray.Length > 0)
                {
                    if (!string.IsNullOrEmpty(weekStr) && !weekStr.Equals("-1") && weeks.Length > 0)
                    {
                        foreach (string week in weeks)
                        {
                            // Both sides count Monday as 1 and Sunday as 7: a config 0 and .NET's
                            // Sunday 0 both become 7. A weekday earlier than today rolls to next
                            // week by configWeek + (7 - nowWeek). Example: on a Thursday (4),
                            // Tuesday (2) gives 2 + 3 = 5 days ahead.
                            int configWeek = int.Parse(week);
                            if (configWeek == 0)
                            {
                                configWeek = 7;
                            }
                            int nowWeek = Convert.ToInt32(System.DateTime.Now.DayOfWeek);
                            nowWeek = nowWeek == 0 ? 7 : nowWeek;
                            int addDayCount = configWeek - nowWeek;
                            if (addDayCount < 0)
                            {
                                addDayCount = configWeek + (7 - nowWeek);
                            }
                            DailyTaskTime dailyTaskTime = new DailyTaskTime();
                            for (int i = 0; i < timeArray.Length; i++)
                            {
                                System.DateTime tempNow = System.DateTime.Now.Date;
                                int configTime = int.Parse(timeArray[i]);
                                // Each HHMM value splits into hours = value / 100 and minutes =
                                // value % 100, so 1830 gives 18:30 on the target day. int.Parse
                                // throws on a part that is not numeric.
                                System.DateTime targetTime = tempNow.AddDays(addDayCount).AddHours(configTime / 100).AddMinutes(configTime % 100);
                                if (i == 0)
                                {
                                    dailyTaskTime.startTime = targetTime;
                                }
                                else if (i == 1)
                                {
                                    dailyTaskTime.endTime = targetTime;
                                }
                                else
                                {
                                    // A third or later part in one window is only logged; just the
                                    // first two set start and end.
                                    Debug.LogError("Analysis Daily Task Time error");
                                }
                            }
                            retVal.Add(dailyTaskTime);
                        }
                    }
                    else
                    {
                        DailyTaskTime dailyTaskTime = new DailyTaskTime();
                        for (int i = 0; i < timeArray.Length; i++)
                        {
                            System.DateTime tempNow = System.DateTime.Now.Date;
                            int configTime = int.Parse(timeArray[i]);
                            System.DateTime targetTime = tempNow.AddHours(configTime / 100).AddMinutes(configTime % 100);
                            if (i == 0)
                            {
                                dailyTaskTime.startTime = targetTime;
                            }
                            else if (i == 1)
                            {
                                dailyTaskTime.endTime = targetTime;
                            }
                            else
                            {
                                Debug.LogError("Analysis Daily Task Time error");
                            }
                        }
                        retVal.Add(dailyTaskTime);                       
                    }
                }
                indexOpenTime++;
            }

            // Ascending by start time; the comparer returns -1, 0 or 1 from the sign of the
            // difference.
            retVal.Sort((DailyTaskTime left, DailyTaskTime right) => {
                if ((left.startTime - right.startTime).TotalSeconds > 0)
                {
                    return 1;
                }
                else if ((left.startTime - right.startTime).TotalSeconds == 0)
                {
                    return 0;
                }
                return -1;
            });

            return retVal;
        }
        return null;
    }
    
    /// <summary>
    /// Parses RewardValue as '_'-separated "type|id|value" triples. An entry with any count of
    /// parts other than exactly three is skipped, whereas GetRewardFromString accepts three or
    /// more. byte.Parse, Int16.Parse and int.Parse throw on bad numbers.
    /// </summary>
    public static List<JRewardInfo> AnalysisDailyTaskReward(int taskId)
    {
        List<JRewardInfo> rewards = new List<JRewardInfo>();
        DailyTask_config config = ConfigMgr.getInstance().getByEntry<DailyTask_config>(taskId);
        if (config != null)
        {
            string[] temp = config.RewardValue.Split('_');
            if (temp != null && temp.Length > 0)
            {
                int index = 0;
                foreach (string strReward in temp)
                {
                    string[] strRewards = strReward.Split('|');
                    if (strRewards != null && strRewards.Length == 3)
                    {
                        JClass.JRewardInfo reward = new JRewardInfo();
                        reward.m_byRewardType = byte.Parse(strRewards[0]);
                        reward.m_sRewardID = Int16.Parse(strRewards[1]);
                        reward.m_nRewardValue = int.Parse(strRewards[2]);
                        
                        rewards.Add(reward);
                    }
                    index++;
                }
            }
        }

        return rewards;
    }

    #endregion

#region 拍卖

    /// <summary>
    /// 获取拍卖配置表
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Auction_config GetAuctionConfig(int itemId, int type)
    {
        // First row of the given Ftype whose ItemID list, parsed with StrParser.ParseDecIntList,
        // contains itemId; otherwise null.
        Auction_config config = null;

        ArrayList itemList = ConfigMgr.getInstance().getList<Auction_config>();

        List<int> temp = new List<int>();
        foreach (var cur in itemList)
        {
            Auction_config curConfig = cur as Auction_config;
            if (curConfig.Ftype == type)
            {
                temp.Clear();
                temp = StrParser.ParseDecIntList(curConfig.ItemID);
                if (temp.IndexOf(itemId) > -1) 
                {
                    config = curConfig;
                    break;
                }
            }
        }

        return config;
    }

    /// <summary>
    /// 拍卖等级
    /// </summary>
    /// <param name="type"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static int GetAuctionLevel(EMoneyType type, Int16 itemId)
    {
        // Returns the Ttype of a row of this money type whose ItemID lists itemId. A '|' in ItemID
        // means a list; otherwise it holds one ID. Each part is parsed as int and compared after
        // narrowing to Int16.
        int level = -1;

        ArrayList itemList = ConfigMgr.getInstance().getList<Auction_config>();

        foreach (var cur in itemList)
        {
            Auction_config curConfig = cur as Auction_config;
            if (curConfig.Ftype == (int)type)
            {
                string temp = curConfig.ItemID;
                if (temp.Contains("|"))
                {
                    string[] itemIdList = temp.Split('|');
                    foreach (string curItemId in itemIdList)
                    {
                        int curItemIdInt = int.Parse(curItemId);
                        if ((Int16)curItemIdInt == itemId) 
                        {
                            level = curConfig.Ttype;
                            // This break leaves only the inner loop, so scanning goes on and a
                            // later matching list row overwrites the level. A matching single-ID
                            // row ends the whole scan.
                            break;
                        }
                    }
                }
                else
                {
                    int orgItemIdInt = int.Parse(curConfig.ItemID);
                    if ((Int16)orgItemIdInt == itemId)
                    {
                        level = curConfig.Ttype;
                        break;
                    }
                }
            }
        }

        return level;
    }

#endregion

#region 情报

    /// <summary>
    /// Zero-based position of the unit UID in the account's FightTeams. Returns -1 for a negative
    /// UID, an absent UID, or no loaded account.
    /// </summary>
    public static int HeroInFightTeamIndex(long unitUnioId)
    {
        if (unitUnioId < 0)
            return -1;

        if (Info.jAccountInfo != null)
        {
            int index = 0;
            foreach (var cur in Info.jAccountInfo.FightTeams)
            {
                if (cur == unitUnioId)
                {
                    return index;
                }
                index++;
            }
        }

        return -1;
    }

#endregion

#region 个人装备

    /// <summary>
    /// 【获取个人装备属性文本ID】
    /// </summary>
    /// <returns></returns>
    public static string GetPersonalEquipAbilityName(LJAttrTypeEnum propertyType)
    {
        // Eleven attribute types have a key; any other type gives an empty string.
        string textID = string.Empty;
        switch (propertyType)
        {
            case LJAttrTypeEnum.MaxHP:
                textID = "UI0153";
                break;
            case LJAttrTypeEnum.AtkPhysic:
                textID = "UI24225";
                break;
            case LJAttrTypeEnum.DefencePhysic:
                textID = "UI0155";
                break;
            case LJAttrTypeEnum.Critical:
                textID = "UI0157";
                break;
            case LJAttrTypeEnum.AtkMagic:
                textID = "UI24226";
                break;
            case LJAttrTypeEnum.DefenceMagic:
                textID = "UI0156";
                break;
            case LJAttrTypeEnum.ImmuneCritical:
                textID = "UI24227";
                break;
            case LJAttrTypeEnum.ParryReduceDmg:
                textID = "UI24229";
                break;
            case LJAttrTypeEnum.ChangeHP_Per5s:
                textID = "UI24228";
                break;
            case LJAttrTypeEnum.Hit:
                textID = "UI0159";
                break;
            case LJAttrTypeEnum.Dodge:
                textID = "UI0158";
                break;
        }
        return textID;

    }

#endregion

#region 贵族

    /// <summary>
    /// Name of the last row whose NobilityLv is at or below nobilityLv, walking in table order and
    /// stopping at the first higher row. Null below the first row.
    /// </summary>
    public static string GetNobilityName(int nobilityLv)
    {
        ArrayList nobilityList = ConfigMgr.getInstance().getList<Nobility_config>();
        string _nName = null;
        foreach (FastBuf.Nobility_config _curNobility in nobilityList)
        {
            if (nobilityLv < _curNobility.NobilityLv)
                break;
            _nName = _curNobility.Name;
        }
        return _nName;
    }

#endregion

#region 尖塔战斗数据

    /// <summary>
    /// Goes from the tower dungeon to its Boss column, used as the TowerBot_config key, and returns
    /// that bot's three unit IDs in slot order. Null when either row is missing.
    /// </summary>
    public static List<int> GetFightTourHeroId(short tourId)
    {
        TowerDun_config towerDunConf = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if(towerDunConf == null)
            return null;

        TowerBot_config towerBot = ConfigMgr.getInstance().getByEntry<TowerBot_config>(towerDunConf.Boss);
        if(towerBot == null)
            return null;

        List<int> ids = new List<int>();
        ids.Add(towerBot.UnitID_1);
        ids.Add(towerBot.UnitID_2);
        ids.Add(towerBot.UnitID_3);
        return ids;
    }

    /// <summary>
    /// First-pass rewards read OneReward, repeat rewards read Reward. Each '_'-separated
    /// "type|id|value" entry with at least three parts becomes a reward; empty entries are skipped.
    /// Null when the dungeon or the chosen string is missing.
    /// </summary>
    public static List<JClass.JRewardInfo> GetFightTowerRewards(short tourId, bool isFirstPassRewards = true)
    {
        TowerDun_config towerDunConf = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if(towerDunConf == null)
            return null;

        string rewardStr = isFirstPassRewards ? towerDunConf.OneReward : towerDunConf.Reward;
        if(string.IsNullOrEmpty(rewardStr))
            return null;

        List<JRewardInfo> rewards = new List<JRewardInfo>();
        string[] rewardArr = rewardStr.Split('_');
        foreach (string strReward in rewardArr)
        {
            if (string.IsNullOrEmpty(strReward))
                continue;

            string[] temp = strReward.Split('|');
            if(temp.Length >= 3)
            {
                JClass.JRewardInfo reward = new JRewardInfo((EMoneyType)byte.Parse(temp[0]), int.Parse(temp[1]), int.Parse(temp[2]));
                rewards.Add(reward);
            }
        }
        return rewards;
    }

    /// <summary>
    /// 获得尖塔战斗所有敌人数据
    /// </summary>
    /// <param name="tourId"></param>
    /// <returns></returns>
    public static LocalFightUserData GetNewFightTourEnemyData(short tourId)
    {
        // Builds an AI-controlled monster-camp opponent from the bot row. It holds three units
        // built by GetFightTourEnemyUnitData at the bot's grade and level, each with its own stat
        // string and equipment text, and uses the bot's GSNum as fight value. A unit ID missing
        // from Unit_config adds a null entry.
        TowerDun_config towerDunConf = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if (towerDunConf == null)
            return null;

        TowerBot_config towerBot = ConfigMgr.getInstance().getByEntry<TowerBot_config>(towerDunConf.Boss);
        if (towerBot == null)
            return null;

        List<JClass.JUnitInfo> userInfos = new List<JClass.JUnitInfo>();
        userInfos.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_1, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_1, 1), towerBot.LenusBotEquip1));
        userInfos.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_2, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_2, 1), towerBot.LenusBotEquip2));
        userInfos.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_3, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_3, 1), towerBot.LenusBotEquip3));

        return new LocalFightUserData
        {
            unitsInfo = userInfos,
            FightValue = towerBot.GSNum,
            AccountID = -1,
            AccountLv = (byte)towerBot.Lv,
            CampType = (byte)TalnoTec.IXRANOWorld.Elements.JDRUnit.CampType.Monster,
            ControlBy = (byte)TalnoTec.IXRANOWorld.Elements.JDRUnit.ControlBy.AI,
            dictAccountSkill = null
        };
    }

    /// <summary>
    /// The same three units as GetNewFightTourEnemyData, wrapped in LJFightUnitInfos instead of
    /// LocalFightUserData.
    /// </summary>
    public static LJFightUnitInfos GetFightTourEnemyData(short tourId)
    {
        TowerDun_config towerDunConf = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if(towerDunConf == null)
            return null;

        TowerBot_config towerBot = ConfigMgr.getInstance().getByEntry<TowerBot_config>(towerDunConf.Boss);
        if(towerBot == null)
            return null;

        var fightUnitInfos = new LJFightUnitInfos();

        fightUnitInfos.Units.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_1, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_1, 1), towerBot.LenusBotEquip1) );
        fightUnitInfos.Units.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_2, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_2, 1), towerBot.LenusBotEquip2) );
        fightUnitInfos.Units.Add( GetFightTourEnemyUnitData((short)towerBot.UnitID_3, towerBot.UnitGrade, towerBot.Lv, JDict.LJStringToAttr.ToAttr(towerBot.UnitStat_3, 1), towerBot.LenusBotEquip3) );

        return fightUnitInfos;
    }

    /// <summary>
    /// 【获取某兵团数据】
    /// </summary>
    /// <param name="unitId"></param>
    /// <param name="grade"></param>
    /// <param name="lv"></param>
    /// <param name="attr"></param>
    /// <returns></returns>
    public static JClass.JUnitInfo GetFightTourEnemyUnitData(short unitId, int grade, int lv, Dictionary<LJAttrTypeEnum, float> attr = null, string personEquipInfo = null, int fightValue = 0)
    {
        // Sets the level by giving the unit GetUnitMaxExp(lv), the highest experience that still
        // counts as that level. It gets one skill level of lv for each skill its grade allows.
        // Only Unit_config is checked, so monster IDs give null.
        Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
        if(unitConfig == null)
            return null;
        
        int exp = GetUnitMaxExp(lv);

        JClass.JUnitInfo retValue = new JHelperUnitInfo
        {
            m_sUnitID = (short)unitId,
            m_nUnitUID = (long)0,
            m_nUnitExp = exp,
            m_byUnitGrade = (byte)grade,
            FightValue = fightValue
        };

        int skillCnt = GetUnitSkillCountByUnitGrade(grade);
        for (int i = 0; i < skillCnt; ++i)
        {
            // Example: grade 2 and lv 40 give four skill levels of 40.
            retValue.m_listSkillLv.Add((byte)lv);
        }

        if (attr != null)
        {
            foreach (var pair in attr)
            {
                // Values are stored times 1000 and truncated, so 12.5 becomes 12500, the same
                // scaling GetMonsterAttr uses.
                retValue.Attrs.Add((int)pair.Key, (Int64)(pair.Value * 1000));
            }
        }

        //专属武器ID|专属武器等级
        if (!string.IsNullOrEmpty(personEquipInfo))
        {
            // The equipment ID and score are set only when the equipment row exists and the level
            // is an index inside its '|'-separated Model_Score. Example: level 2 with "10|20|30"
            // gives 30. Int16.Parse and Int32.Parse throw on bad text.
            string[] tempArray = personEquipInfo.Split('|');
            if (tempArray.Length >= 2)
            {
                Int16 equipConfigId = Int16.Parse(tempArray[0]);
                Int16 equipLevel = Int16.Parse(tempArray[1]);

                PerEquip_config equipCfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(equipConfigId);
                if (equipCfg != null)
                {
                    string[] score = equipCfg.Model_Score.Split('|');
                    if (equipLevel < score.Length)
                    {
                        string curScore = score[equipLevel];
                        retValue.PersonalEquipId = equipConfigId;
                        retValue.PersonalEquipScore = Int32.Parse(curScore);
                    }
                }
            }
        }
        
        return retValue;
    }
#endregion

#region 玩家等级称号

    /// <summary>
    /// 获得玩家身份称号的信息
    /// </summary>
    public static string GetPlayerRankTitle(int rankType)
    {
        // RankType is compared as text, so rankType 3 matches "3" exactly. Returns the first
        // match's PictureName, or null for 0 or below or when no row matches.
        if (rankType > 0)
        {
            ArrayList tempList = ConfigMgr.getInstance().getList<AccountTitle_config>();

            foreach (var cur in tempList)
            {
                AccountTitle_config config = cur as AccountTitle_config;
                if (config.RankType.Equals(rankType.ToString()))
                {
                    string curRankPro = config.PictureName;
                    return curRankPro;
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// 获得玩家身份称号的文字信息
    /// </summary>
    public static string GetPlayerRankTitleName(int rankType)
    {
        // Finds the first row whose RankType text equals the number. If its MainTitleText is not
        // -1, returns the localized InfoTitleText in a color chosen by Ranking: 2 and 3 have their
        // own colors, others a default. A matching row with MainTitleText -1 ends the search with
        // null.
        if (rankType > 0)
        {
            ArrayList tempList = ConfigMgr.getInstance().getList<AccountTitle_config>();

            foreach (var cur in tempList)
            {
                AccountTitle_config config = cur as AccountTitle_config;
                if (config.RankType.Equals(rankType.ToString()))
                {
                    if (config.MainTitleText != -1)
                    {
                        string curRankName = STR.Get((int)config.InfoTitleText);
                        string retRankName = "<color='#fff883'>";
                        switch (config.Ranking)
                        {
                            case 2:
                                retRankName = "<color='#cbffab'>";
                                break;
                            case 3:
                                retRankName = "<color='#e1f9ff'>";
                                break;
                            default:
                                break;
                        }

                        return retRankName + curRankName + "</color>";
                    }
                    break;
                }
            }
        }

        return null;
    }
#endregion

}
