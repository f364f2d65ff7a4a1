/*
 * Runs the rules of one battle on the simulation side. It keeps every unit in two indexes: groups
 * keyed by account, with slot 0 as the active unit, and lists keyed by camp. SetBattleCfgID reads
 * the dungeon and battle-type config, sets the time limit and HP ratios, and stages the first
 * node's monsters out of play. AllLoadingFinish sends all units to the View, reveals the staged
 * node and computes hit rates. Tick then advances buffs, timed HP/energy changes, node pauses,
 * riot and overtime until CalcResult ends the battle. ProcessHit turns a hit into damage, buffs
 * and one compressed Painer per target, and Clear returns everything to the pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EngineCore;
using EngineCore.Simulater;

using CoreMath;
using Proto;
using FastBuf;

using JDRModel;
using JDRModel.AITree;
using BehaviorTree;

using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.Controllors;

namespace TalnoTec.IXRANOWorld.States
{
    /// <summary>
    /// Every scan over live units goes through State.Each, whose delegates here return true after
    /// the match they want and false to keep scanning, or through State[index] casts.
    /// </summary>
    public class WorldPerception : GPerception
    {
        /// <summary>
        /// Seconds that Tick counts down after ShowNextBattleNode before the staged monsters are
        /// revealed; battleTimeElapsed does not advance during this pause.
        /// </summary>
        public const float NODE_PAUSE_INTERVAL = 3f;

        /// <summary>
        /// Ordered monster group config ids, one per battle node, indexed by CurBattleCfgID's
        /// CurBattleNodeIndex; when null or used up, node progression follows the dungeon NextDunID
        /// chain instead.
        /// </summary>
        public List<int> MonsterGroupIDs;
        /// <summary>
        /// Spawn points read in list order: enemy events are consumed by PrepareNextMonsterGroup
        /// and NPCGroup events by InitNPC, so the position of each event decides which configured
        /// id it receives.
        /// </summary>
        public List<FieldEvent> FieldEvents;
        /// <summary>
        /// The controllers below are created once in the constructor with this perception as owner,
        /// are shared by every unit, skill and effect created here, and are PoolClear'd in Clear.
        /// </summary>
        public JDRUnitAIBehaviorTreeControllor AiControllor { get; private set; }
        public JDRSkillControllor SkillControllor { get; private set; }
        public GameEmptyControllor EmptyControllor { get; private set; }
        public JDREffectController EffectController { get; private set; }
        public JDREffectChildController EffectChildController { get; private set; }

        /// <summary>
        /// Raid types change the overtime result (camp 1 loses), cut damage into a defending target
        /// to 0.3 instead of 0.1, and let SearchTarget pick a best target at any distance within a
        /// wide angle.
        /// </summary>
        public bool for_raid
        {
            get
            {
                return EDunType.eRaid == DunType || EDunType.eTeamRaid == DunType
                    || EDunType.eKinght == DunType || EDunType.eKingChallenge == DunType
                    || EDunType.eBossAdventure == DunType;
            }
        }

        /// <summary>
        /// PvP types make heroes use AiTree instead of DungeonAi, take the HP ratio from the
        /// dungeon config, and decide overtime by average HP rate per camp.
        /// </summary>
        public bool for_pvp
        {
            get
            {
                return EDunType.Lenus == DunType || EDunType.PK == DunType
                    || EDunType.eArena == DunType 
                    || EDunType.GuildWarPVP == DunType || EDunType.Combat == DunType
                    || EDunType.PVP3V3 == DunType;
            }
        }

        /// <summary>
        /// Arena only: every group member is enabled at load, tagging skips the cooldown and state
        /// checks, and a tag swaps AI/User control instead of releasing tag skills.
        /// </summary>
        public bool use_full_party
        {
            get
            {
                return EDunType.eArena == DunType;
            }
        }

        public void SetDebugCommand(byte command)
        {
        }

        /// <summary>
        /// Shared with every skill and effect created here; ProcessHit reads its incBuff to choose
        /// which magic effect of a skill to apply and its isRange to choose the push direction.
        /// </summary>
        private JDRSkillManager skillManager;

        /// <summary>
        /// Set by CalcWorldType from the dungeon config; stays eNone until SetBattleCfgID and is
        /// reset by Clear.
        /// </summary>
        public EDunType DunType = EDunType.eNone;

        /// <summary>
        /// StartBattleCfgID keeps the dungeon the battle began with, while CurBattleCfgID moves
        /// along NextDunID as nodes advance; CurBattleNodeIndex counts nodes and is what the View
        /// receives in ShowNextNode.
        /// </summary>
        public int StartBattleCfgID = 0;
        public int CurBattleCfgID = 0;
        public byte CurBattleNodeIndex = 0;

        private const float CUT_HIDE_BUFF_TIME = 0.8f;
        /// <summary>
        /// Generated unit UIDs count down from -2 (-2, -3, ...), so they are always negative; Clear
        /// resets the counter.
        /// </summary>
        private int new_monster_uid = -2;
        /// <summary>
        /// Set by CalcResult; once true, Tick returns right after base.Tick, so no further timers,
        /// buffs or overtime checks run.
        /// </summary>
        public bool appreciate_complete = false;
        public bool isLbyBattle = false;
        /// <summary>
        /// Multiplies the duration ratio of buffs that a Monster-camp attacker puts on a
        /// non-monster target in Hit_2_Buff.
        /// </summary>
        public float abStateRatio_enemy = 1f;
        /// <summary>
        /// Every damaging hit in ProcessHit is multiplied by this; it stays 1 until the riot time
        /// passes and _update_riot_time copies riotRatio_pre into it.
        /// </summary>
        public float riotRatio = 1f;

        // limit time
        private float timeLimit = 0f;
        /// <summary>
        /// Battle clock used for the time limit; it only advances while no node pause is running,
        /// unlike timeSinceBattleStart.
        /// </summary>
        private float battleTimeElapsed = 0f;
        private float nodePauseCount = 0f;
        /// <summary>
        /// nodePaused is set by ShowNextBattleNode and cleared by ResumeNode once nodePauseCount
        /// reaches zero.
        /// </summary>
        private bool nodePaused = false;
        /// <summary>
        /// When true, overtime makes camp 1 the loser; SetTimeLimit forces it false for limits
        /// under one second.
        /// </summary>
        private bool overTime2Lose = false;
        private float riotRatio_pre = 1f;
        private float timeRiot = 0f;
        /// <summary>
        /// Riot fires once: hasRiot is set only when the config has a positive RiotTime, and
        /// _update_riot_time clears it after applying riotRatio_pre.
        /// </summary>
        private bool hasRiot = false;
        public bool PreOperateEnabled = false;
        /// <summary>
        /// Stored in seconds: InitLimitTime divides the config values by 1000, so a config value of
        /// 150 becomes 0.15.
        /// </summary>
        public float preOperateRevise = 0f;
        public float preOperateComboRevise = 0f;

        /// <summary>
        /// Cached config rows for the current battle; both stay null when the dungeon id is
        /// unknown, which disables hit rates, NPC buffs and the time limit.
        /// </summary>
        BattleType_config battle_type_info = null;
        Dungeon_config dungeon_info = null;

        /// <summary>
        /// HP multiplier for the battle type, set by CalcBattleTypeHpRatio and read through
        /// GetAdditionalHPRatio for energy gain and healing.
        /// </summary>
        public float battletype_hpRatio = 1f;

        /// <summary>
        /// Per-account multiplier applied to damage dealt in ProcessHit and passed to every buff
        /// the account applies; filled by CalcHitRate, and accounts without an entry use 1.
        /// </summary>
        public Dictionary<long, float> dictHitOtherRate = new Dictionary<long, float>();

        /// <summary>
        /// Account UID to its units; slot 0 is the active unit (tagging swaps into it and
        /// FirstEnemy, CalcHitRate and AllLoadingFinish read it). Revealed monsters live under
        /// account 50 and NPCs under account 0.
        /// </summary>
        public Dictionary<long, JDRUnit[]> dictGroups = new Dictionary<long, JDRUnit[]>();

        /// <summary>
        /// First unit added per account, replaced only by TagInOut with the unit tagged in.
        /// </summary>
        public Dictionary<long, JDRUnit> dictMainHero = new Dictionary<long, JDRUnit>();

        /// <summary>
        /// Simulation time of each account's last tag, read by IsCanTag to enforce the tag
        /// cooldown.
        /// </summary>
        Dictionary<long, float> cool_tag_starttime = new Dictionary<long, float>();

        /// <summary>
        /// Camp (as byte) to units; AddUnitToGroup only appends, so units are never removed before
        /// Clear.
        /// </summary>
        Dictionary<byte, List<JDRUnit>> dictCampUnits = new Dictionary<byte, List<JDRUnit>>();
        List<JDRUnit> listNPC = new List<JDRUnit>(); // NPC

        /// <summary>
        /// Monster groups replaced by a newer node; ReleaseMasterUnits hands each one back to the
        /// View once its IsExit is true.
        /// </summary>
        private List<JDRUnit> delayReleaseUnits = new List<JDRUnit>(8);

        #region CalcHit2
        /// <summary>
        /// Per account, starts at 1 and drops by each hit's damage as a fraction of the target's
        /// max HP; nothing clamps it.
        /// </summary>
        private Dictionary<long, float> dictDamageRate = new Dictionary<long, float>();
        #endregion

        /// <summary>
        /// Display names per account, written by AddAccountInfo on every AddUnit and read when
        /// building StartGroup entries.
        /// </summary>
        private Dictionary<long, string> dictAccountNicks = new Dictionary<long, string>();
        private Dictionary<long, string> dictAccountBloodLeagues = new Dictionary<long, string>();

        /// <summary>
        /// Indices of effects that vanish on hit; ProcessHit either destroys them at once or queues
        /// them in listRemoveEff with the hit time.
        /// </summary>
        public List<int> listConsumeEff = new List<int>(); // eff

        /// <summary>
        /// Pending removals in the order they were queued; _remove_consume_effect drops timed-out
        /// entries from the front only.
        /// </summary>
        public List<ConsumeUID> listRemoveEff = new List<ConsumeUID>(); // remove eff

        /// <summary>
        /// Null until InitCustomRandom (called by DoStart); ProcessHit draws its dodge, critical,
        /// parry and buff rolls from it, in that order for each hit target.
        /// </summary>
        private CustomRandom m_cusRandom = null;

        public CustomRandom CRandom
        {
            get
            {
                return m_cusRandom;
            }
            set
            {
                m_cusRandom = value;
            }
        }

        /// <summary>
        /// Every active buff by uid across all units; each target's dicBuffs holds the same buff
        /// objects for that unit, and ClearBuff removes from both.
        /// </summary>
        private Dictionary<int, JDRBuff> dicBuff = new Dictionary<int, JDRBuff>();

        /// <summary>
        /// Units with a timed HP or energy change; ticked every frame by _update_hp_sp_change_tick
        /// until their tracked buff slots all read zero.
        /// </summary>
        private List<JDRUnit> listUnitChangeTick = new List<JDRUnit>();
        private float npcBuffRefreshTime = 0f;
        /// <summary>
        /// A negative cooldown disables NPC buffs. SetBattleCfgID starts the timer at minus the
        /// cooldown, so with a 30 s cooldown the check (elapsed + 30 &gt; 30) fires as soon as
        /// elapsed is above 0.
        /// </summary>
        private float npcBuffRefreshCD = -1f;

        /// <summary>
        /// Counts down from int.MaxValue; each AddUnit passes the current value to CreateUnitView
        /// and then decrements it.
        /// </summary>
        private int FakeUnitIndex = int.MaxValue;

        /// <summary>
        /// Monsters of the next node, created in camp MonsterInPrepare and kept out of dictGroups
        /// and dictCampUnits until _ShowNextBattleNode reveals them.
        /// </summary>
        private List<JDRUnit> monsterInPrepare = new List<JDRUnit>();

        /// <summary>
        /// Per-camp lists of special effects built by CheckTagInEff from hero resources.
        /// </summary>
        public Dictionary<JDRUnit.CampType, List<JShort>> tagin_buff = new Dictionary<JDRUnit.CampType, List<JShort>>();
        public Dictionary<JDRUnit.CampType, List<JShort>> tagin_debuff = new Dictionary<JDRUnit.CampType, List<JShort>>();

        #region CountHit
        /// <summary>
        /// Bit flags, each a distinct single bit, OR-ed into ProcessHit's hit_chunk and tested with
        /// &amp;; this file itself tests down, no_dmg, consume_one and flyto_ori1.
        /// </summary>
        public static uint hit_chunk_blue = 0x10;
        public static uint hit_chunk_body = 0x4000;
        public static uint hit_chunk_body_col = 0x40;
        public static uint hit_chunk_def = 0x200;
        public static uint hit_chunk_down = 0x1000;
        public static uint hit_chunk_fire = 0x80;
        public static uint hit_chunk_ice = 0x100;
        public static uint hit_chunk_inv = 0x400;
        public static uint hit_chunk_no_combo = 0x8;
        public static uint hit_chunk_no_delay = 0x1;
        public static uint hit_chunk_no_dmg = 0x2000;
        public static uint hit_chunk_no_eff = 0x2;
        public static uint hit_chunk_no_sound = 0x4;
        public static uint hit_chunk_purple = 0x20;
        public static uint hit_chunk_slash = 0x800;
        public static uint hit_chunk_consume_one = 0x8000;
        public static uint hit_chunk_change_hp = 0x10000;
        public static uint hit_chunk_green = 0x20000;
        public static uint hit_chunk_flyto_ori1 = 0x40000;
        public static uint hit_chunk_flyto_ori2 = 0x80000;
        #endregion 

        public void AddUnits()
        {
           
        }

        /// <summary>
        /// Grows the account's array by copying it into a new one of length n + 1, so an array
        /// fetched earlier through GetUnitGroup keeps its old contents. Example: a group of 2
        /// becomes an array of 3 with the new unit at index 2.
        /// </summary>
        public void AddUnitToGroup(JDRUnit unit)
        {
            if (unit == null)
                return;

            // Staged monsters are grouped only when _ShowNextBattleNode puts them under account 50
            // as a whole array.
            if (JDRUnit.CampType.MonsterInPrepare == unit.campType)
                return;

            var oldGroup = GetUnitGroup(unit);
            int cnt = 0;
            if (oldGroup != null)
            {
                cnt = oldGroup.Length;
            }
            var newGroup = new JDRUnit[cnt + 1];
            if (oldGroup != null)
            {
                for (int i = 0; i < oldGroup.Length; i++)
                {
                    newGroup[i] = oldGroup[i];
                }
            }
            newGroup[cnt] = unit;
            dictGroups[unit.AccountUID] = newGroup;
            // Only the first unit of an account becomes its main hero; later units of the same
            // account do not replace it.
            if (!dictMainHero.ContainsKey(unit.AccountUID))
            {
                dictMainHero.Add(unit.AccountUID, unit);
            }

            List<JDRUnit> units = null;
            if (dictCampUnits.TryGetValue((byte)unit.campType, out units))
            {
                units.Add(unit);
            }
            else
            {
                units = new List<JDRUnit>();
                units.Add(unit);
                dictCampUnits.Add((byte)unit.campType, units);
            }
        }

        /// <summary>
        /// Returns the stored camp list itself, so callers that change it change the index; null
        /// for a null unit or a camp with no units.
        /// </summary>
        public List<JDRUnit> GetUnitsCamp(JDRUnit unit) 
        {
            if (unit == null)
                return null;

            List<JDRUnit> units = new List<JDRUnit>();
            if (dictCampUnits.TryGetValue((byte)unit.campType, out units))
            {
                return units;
            }
            return null;
        }

        public JDRUnit GetMainHero(long accountUID)
        {
            JDRUnit unit = null;
            if (dictMainHero.TryGetValue(accountUID, out unit))
            {
                return unit;
            }
            return null;
        }

        /// <summary>
        /// Scans groups in dictionary order and returns the front unit of the first non-empty group
        /// whose camp differs; for a tagged group that front unit is the active one.
        /// </summary>
        public JDRUnit FirstEnemy(JDRUnit unit)
        {
            if (unit == null)
                return null;

            foreach (JDRUnit[] group in dictGroups.Values)
            {
                if (group == null || group.Length == 0)
                {
                    continue;
                }
                if (group[0].campType != unit.campType)
                {
                    return group[0];
                }
            }
            return null;
        }

        public JDRUnit[] GetUnitGroup(JDRUnit unit)
        {
            if (unit == null)
                return null;

            JDRUnit[] group = null;
            if (dictGroups.TryGetValue(unit.AccountUID, out group))
            {
                return group;
            }
            return null;
        }

        /// <summary>
        /// Accounts with no entry (before CalcHitRate or with hit rates disabled) get 1.
        /// </summary>
        public float GetHitOtherRate(JDRUnit unit)
        {
            if (unit == null)
                return 1.0f;

            float rate = 1f;
            if (!dictHitOtherRate.TryGetValue(unit.AccountUID, out rate))
            {
                rate = 1.0f;
            }
            return rate;
        }

        /// <summary>
        /// For healing, ratios above 1 are halved while others pass through: 3.0 becomes 1.5, but
        /// 0.8 stays 0.8.
        /// </summary>
        public float GetAdditionalHPRatio(JDRUnit.CampType campType, bool isHeal = false)
        {
            float ratio = battletype_hpRatio;
            if (isHeal)
            {
                if (ratio > 1.0f)
                    ratio *= 0.5f;
            }
            return ratio;
        }

        /// <summary>
        /// Averages hp/hpMax over the camp's units with positive max HP. Example: 500/1000 and
        /// 1000/1000 give (0.5 + 1.0) / 2 = 0.75.
        /// </summary>
        private float CurHPRateByCamp(JDRUnit.CampType campType)
        {
            float totalHpRate = 0.0f;
            int totalUnitsCount = 0;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (t.hpMax > 0.0f && (campType == t.campType))
                {
                    totalHpRate += (t.hp / t.hpMax);
                    totalUnitsCount++;
                }
                return false;
            });
            return totalHpRate / totalUnitsCount;
        }

        /// <summary>
        /// Returns the first unit with this account, in State order; the delegate's true return
        /// ends the scan at that match.
        /// </summary>
        public JDRUnit FindUnitByAccountID(long AccountUID)
        {
            JDRUnit unit = null;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (t.AccountUID == AccountUID)
                {
                    unit = t;
                    return true;
                }
                return false;
            });
            return unit;
        }

        /// <summary>
        /// Entry point for a battle, and its order matters: configs are cached first, CalcWorldType
        /// needs them for DunType, HP ratio and time limit, the node index is reset before staging,
        /// and the first node is staged from MonsterGroupIDs[0] or the dungeon's own monster group.
        /// </summary>
        public void SetBattleCfgID(int dunID, List<int> monsterGroupIDs, List<FieldEvent> evts)
        {
            StartBattleCfgID = dunID;
            CurBattleCfgID = dunID;
            FieldEvents = evts;
            MonsterGroupIDs = monsterGroupIDs;
            dungeon_info = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
            if (dungeon_info != null)
            {
                battle_type_info = ConfigMgr.getInstance().getByEntry<BattleType_config>(dungeon_info.DunType);
                // The NPC buff timer is armed only when the dungeon config exists; otherwise the
                // cooldown stays at its disabled value.
                npcBuffRefreshCD = battle_type_info.NPCBuffCD;
                npcBuffRefreshTime = -1f * npcBuffRefreshCD;
            }
            CalcWorldType();
            CurBattleNodeIndex = 0;
            if (MonsterGroupIDs != null && MonsterGroupIDs.Count > 0)
            {
                PrepareNextMonsterGroup(MonsterGroupIDs[0], CurBattleCfgID);
            }
            else
            {
                PrepareNextDun(CurBattleCfgID);
            }
            // NPCs come after staging so they take the next monster UIDs; InitNPC reads
            // FieldEvents, which must be set by now.
            InitNPC();
        }

        /// <summary>
        /// Pairs NPCGroup field events with the dungeon's NPC id list in order; events beyond the
        /// end of the list and ids with no Unit_config are skipped.
        /// </summary>
        private void InitNPC()
        {
            if (dungeon_info == null)
                return;

            List<int> npcs = StrParser.ParseDecIntList(dungeon_info.NPCGroup, -1);
            int ncount = 0;
            foreach (FieldEvent evt in FieldEvents)
            {
                var evtType = evt.eventType;
                if (evtType != EventType.NPCGroup)
                    continue;

                if (ncount >= npcs.Count)
                    continue;

                int monsterID = npcs[ncount++];
                Unit_config cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(monsterID);
                if (cfg == null)
                    continue;

                // A fixed level of 10 drives the experience, upgrade step and every skill level of
                // each NPC.
                byte lv = 10;
                var monsterInfo = new JUnitInfo();
                monsterInfo.m_sUnitID = (short)monsterID;
                monsterInfo.m_nUnitUID = NewMonsterID();
                monsterInfo.m_nUnitExp = (int)ConfigMgrHelper.GetUnitMaxExp(lv);
                monsterInfo.m_byUnitGrade = (byte)1;
                monsterInfo.m_byUpgStep = (byte)ConfigMgrHelper.GetMaxUpgStep(lv);
                var skillIDs = ConfigMgrHelper.GetUnitSKill(cfg);
                for (int j = 0; j < skillIDs.Count; j++)
                {
                    monsterInfo.m_listSkillLv.Add(lv);
                }
                // NPCs use account 0 and neutral ratios; AddUnit also puts them into group 0 and
                // their camp list, and they are kept in listNPC for the NPC buff timer.
                listNPC.Add(AddUnit(0L, lv, string.Empty, string.Empty, monsterInfo, new GVector3(evt.position.x, evt.position.y, evt.position.z), GVector3.forward, JDRUnit.CampType.NPC, JDRUnit.ControlBy.AI, null, null, 1.0f,1.0f,1.0f,1.0f,1.0f,1.0f));
            }
        }

        public void SetTestMonsterLevel(byte testLevel)
        {
        }

        /// <summary>
        /// With no dungeon config the battle defaults to Lenus, which counts as PvP. The HP ratio
        /// is computed after DunType because it reads for_pvp, and the time limit comes last.
        /// </summary>
        private void CalcWorldType()
        {
            if (dungeon_info != null)
            {
                DunType = (EDunType)dungeon_info.DunType;
            }
            else
            {
                DunType = EDunType.Lenus;
            }

            CalcBattleTypeHpRatio();
            InitLimitTime();
        }

        /// <summary>
        /// Sums fightPower over every unit of the account in State, including reserve members of a
        /// group.
        /// </summary>
        private int TotalFightValueOfAccount(long accountUID)
        {
            int ret = 0;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (accountUID == t.AccountUID)
                {
                    ret += t.fightPower;
                }
                return false;
            });
            return ret;
        }

        private int TotalFightValueOfCamp(JDRUnit.CampType camp)
        {
            int ret = 0;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (camp == t.campType)
                {
                    ret += t.fightPower;
                }
                return false;
            });
            return ret;
        }

        /// <summary>
        /// Does nothing unless the battle type exists and enables hit rates. With a positive
        /// RecommendAbility, each non-monster account's total fight power is compared against it;
        /// otherwise camp 1 and camp 2 totals are compared and every group gets its camp's rate.
        /// AllLoadingFinish calls it last, once every unit exists.
        /// </summary>
        private void CalcHitRate()
        {
            if (battle_type_info == null)
                return;

            if (!battle_type_info.EnableHitRate)
                return;

            if (dungeon_info != null)
            {
                if (dungeon_info.RecommendAbility > 0)
                {
                    foreach (var group in dictGroups)
                    {
                        // Monster groups keep the default rate of 1 in this mode; the camp is read
                        // from the group's front unit.
                        if (JDRUnit.CampType.Monster == group.Value[0].campType || JDRUnit.CampType.MonsterInPrepare == group.Value[0].campType)
                            continue;
                        int teamPS = TotalFightValueOfAccount(group.Key);
                        float hitRate1 = 1f, hitRate2 = 1f;
                        DictMgrCommon.single.GetComHitRate(teamPS, dungeon_info.RecommendAbility, ref hitRate1, ref hitRate2);
                        // Camp 1 takes hitRate1 and any other camp hitRate2.
                        dictHitOtherRate[group.Key] = (group.Value[0].campType == JDRUnit.CampType.Camp1) ? hitRate1 : hitRate2;
                    }
                }
                else
                {
                    // In this mode monster groups are not skipped, so they also receive hitRate2
                    // unless their front unit is in camp 1.
                    int ps1 = TotalFightValueOfCamp(JDRUnit.CampType.Camp1);
                    int ps2 = TotalFightValueOfCamp(JDRUnit.CampType.Camp2);
                    float hitRate1 = 1f, hitRate2 = 1f;
                    DictMgrCommon.single.GetPVPHitRate(ps1, ps2, ref hitRate1, ref hitRate2);
                    foreach (var group in dictGroups)
                    {
                        dictHitOtherRate[group.Key] = (group.Value[0].campType == JDRUnit.CampType.Camp1) ? hitRate1 : hitRate2;
                    }
                }
            }
        }
        /// <summary>
        /// Three battle types read their ratio from static config and others use 1; PvP types then
        /// take the dungeon's HPRatio whenever the config exists, which replaces the arena's static
        /// value too.
        /// </summary>
        private void CalcBattleTypeHpRatio()
        {
            switch (DunType)
            {
                case EDunType.eArena:
                    {
                        battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_TvT");
                    }
                    break;
                case EDunType.eAbyss:
                    {
                        battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_Avyss");
                    }
                    break;
                case EDunType.eMineRob:
                    {
                        battletype_hpRatio = ConfigMgrHelper.GetOldStaticConfig("HP_DwarvenMine");
                    }
                    break;
                default:
                    {
                        battletype_hpRatio = 1f;
                    }
                    break;
            }
            if (for_pvp)
            {
                if (dungeon_info != null)
                {
                    battletype_hpRatio = dungeon_info.HPRatio;
                }
            }
        }

        /// <summary>
        /// Reads the time limit, overtime rule, riot and pre-operate settings from the battle type;
        /// riot is armed only for a positive RiotTime. Without battle type config the limit stays
        /// 0, which turns the limit off.
        /// </summary>
        public void InitLimitTime()
        {
            timeLimit = 0f;
            if (battle_type_info != null)
            {
                timeLimit = battle_type_info.TotalTime;
                overTime2Lose = battle_type_info.OverTime2Lose;
                if (battle_type_info.RiotTime > 0f)
                {
                    timeRiot = battle_type_info.RiotTime;
                    riotRatio_pre = battle_type_info.RiotRatio;
                    hasRiot = true;
                }
                preOperateRevise = battle_type_info.PreOperateRevise / 1000.0f;
                preOperateComboRevise = battle_type_info.PreComboRevise / 1000.0f;
            }
            SetTimeLimit(timeLimit);
        }

        /// <summary>
        /// A limit under one second cannot cause a loss, and _check_over_time ignores limits of one
        /// second or less, so 0 means no time limit.
        /// </summary>
        public void SetTimeLimit(float limit)
        {
            timeLimit = limit;
            if (timeLimit < 1.0f)
            {
                overTime2Lose = false;
            }
        }

        public IWorldPerceptionView View { get; private set; }

        /// <summary>
        /// Each controller and the skill manager receives this perception, and units, skills and
        /// effects created later take them from here.
        /// </summary>
        public WorldPerception(WorldState world, IWorldPerceptionView perView) : base(world)
        {
            View = perView;
            AiControllor = new JDRUnitAIBehaviorTreeControllor(this);
            SkillControllor = new JDRSkillControllor(this);
            EmptyControllor = new GameEmptyControllor(this);
            EffectController = new JDREffectController(this);
            skillManager = new JDRSkillManager(this);
            EffectChildController = new JDREffectChildController(this);
        }

        #region 创建单位
        /// <summary>
        /// Builds one unit. It looks up Unit_config, falling back to monster config with grade
        /// forced to 1, and returns null when neither exists. It then takes a pooled unit and view
        /// from the View, copies ratios and attributes, builds bounds, copies guild and account
        /// skills, assigns the AI tree, indexes the unit and joins it to the simulation.
        /// </summary>
        public JDRUnit AddUnit(long AccountUID, byte AccountLv, string NickName, string BloodLeagueName, JUnitInfo unitInfo, 
            GVector3 pos, GVector3 dir, JDRUnit.CampType camp, JDRUnit.ControlBy ctrl, 
            Dictionary<byte, byte> guildSkillInfo = null, Dictionary<byte, byte> dictAccountSkill = null, 
            float abilityRatio = 1.0f, float cooltimeRatio = 1.0f, 
            float atkRatio = 1.0f, float maxhpRatio = 1.0f, float defenceRatio = 1.0f, float scale = 1.0f)
        {
            if (unitInfo == null)
            {
                JDRDebug.LogError("World::AddUnit() - unitInfo is null");
                return null;
            }

            // Names are recorded for every account, including monster and NPC accounts with empty
            // names; a later call for the same account overwrites them.
            AddAccountInfo(AccountUID, NickName, BloodLeagueName);

            int UnitGrade = (byte)unitInfo.m_byUnitGrade;

            Monster_config monsterInfo = null;
            Unit_config info = ConfigMgr.getInstance().getByEntry<Unit_config>((short)unitInfo.m_sUnitID);
            if (info == null)
            {
                monsterInfo = ConfigMgrHelper.GetMonsterInfo((short)unitInfo.m_sUnitID, ref info);
                UnitGrade = 1;
                unitInfo.m_byUnitGrade = (JByte)1;
            }
            if (info == null)
            {
                JDRDebug.LogError("World::AddUnit() - dictUnitInfo is null  ID:" + unitInfo.m_sUnitID);
                return null;
            }

            UnitAction_config actionInfo = ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(info.ActionID);

            JDRUnit unit = View.CreateUnit();

            // Post-decrement: the first unit ever created gets int.MaxValue, the next int.MaxValue
            // - 1.
            unit.PoolInit(AiControllor, View.CreateUnitView(AccountUID, BattleData.GenerateUnitInfo(View.GetPUnitInfo(), unitInfo, actionInfo.move), pos, scale, (byte)camp, (byte)ctrl, FakeUnitIndex--));

            unit.InitData();

            unit.monsterInfo = monsterInfo;
            unit.AccountUID = AccountUID;
            unit.AccountLv = AccountLv;
            unit.info = info;
            unit.unitInfo = unitInfo;
            unit.campType = camp;
            unit.control_by = ctrl;
            // A monster's own cooldown ratio is combined with the argument: 0.8 from config and
            // 1.2 passed in give 0.96.
            unit.cooltimeRateOri = (monsterInfo == null) ? cooltimeRatio : monsterInfo.CooltimeRatio * cooltimeRatio;
            unit.ablityRatio = abilityRatio;
            unit.atkRatio = atkRatio;
            unit.maxhpRatio = maxhpRatio;
            unit.defenceRatio = defenceRatio;
            unit.actionInfo = actionInfo;

            // Attribute source in order of preference: explicit attributes in unitInfo, then
            // monster attributes by id and experience, then a fixed default set of five attributes
            // for non-monsters.
            if (unitInfo.Attrs.Count != 0)
            {
                unit.PutAttrData(unitInfo.Attrs);
            }
            else
            {
                if (monsterInfo == null)
                {
                    Dictionary<int, long> attrs = new Dictionary<int, long>();
                    attrs.Add((int)LJAttrTypeEnum.Pow, 1000);
                    attrs.Add((int)LJAttrTypeEnum.MaxHp, 10000);
                    attrs.Add((int)LJAttrTypeEnum.DefPhy, 1000);
                    attrs.Add((int)LJAttrTypeEnum.DefMag, 1000);
                    attrs.Add((int)LJAttrTypeEnum.Knockdown, 1000);
                    unit.PutAttrData(attrs);
                }
                else
                {
                    unit.PutAttrData(ConfigMgrHelper.GetMonsterAttr((short)unitInfo.m_sUnitID, (int)unitInfo.m_nUnitExp));
                }
            }

            unit.BuildBound(scale);

            // Entries are copied key by key, overwriting any the unit already has.
            if (guildSkillInfo != null)
            {
                foreach (var info2 in guildSkillInfo)
                {
                    unit.guildSkillInfo[info2.Key] = info2.Value;
                }
            }
            if (dictAccountSkill != null)
            {
                foreach (var info3 in dictAccountSkill)
                {
                    unit.dictAccountSkill[info3.Key] = info3.Value;
                }
            }
            unit.fightPower = unitInfo.FightValue;
            // The AI tree is assigned before the unit is grouped and joined, so it is already in
            // place when the unit enters the simulation.
            SwitchAIControl(unit, ctrl);
            AddUnitToGroup(unit);
            JoinElement(unit);
            return unit;
        }

        /// <summary>
        /// Builds a JUnitInfo for monsters and other units created by id. Level, grade and the
        /// attack, HP, defence and cooldown ratios come from the dungeon config; without it, level
        /// is 1 and grade is the unit's CreateGrade. abilityRatio is always 1 here.
        /// </summary>
        public JDRUnit AddUnit(long AccountUID, int id, GVector3 pos, GVector3 dir, JDRUnit.CampType camp, JDRUnit.ControlBy ctrl = JDRUnit.ControlBy.AI, bool die_for_finish = false, int dunID = -1, float scale = 1f)
        {
            byte testGrade = 1;
            byte testLevel = 1;
            float abilityRatio = 1f;
            float cooltimeRatio = 1f;
            float atkRatio = 1.0f;
            float maxhpRatio = 1.0f;
            float defenceRatio = 1.0f;

            Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(id);
            if (unitInfo != null)
                testGrade = (byte)unitInfo.CreateGrade;

            // A non-positive dunID means the current dungeon: -1 becomes CurBattleCfgID.
            dunID = dunID > 0 ? dunID : CurBattleCfgID;
            var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
            if (dunConfig != null)
            {
                testLevel = (byte) dunConfig.Level;
                // When the dungeon config exists its MonsterGroup grade overrides the CreateGrade
                // read above.
                testGrade = (byte) dunConfig.MonsterGrade;

                atkRatio = dunConfig.AttackRatio;
                maxhpRatio = dunConfig.HPRatio;
                defenceRatio = dunConfig.DefenceRatio;
                cooltimeRatio = dunConfig.CooltimeRatio;
            }

          
            if (JDRDebug.IsDebug())
                JDRDebug.LogWarning("DunID : " + dunID + " atkRatio : " + atkRatio.ToString() + " maxhpRatio : " + maxhpRatio.ToString() + " defenceRatio : " + defenceRatio.ToString());
            
            JUnitInfo monsterInfo = new JUnitInfo();
            monsterInfo.m_sUnitID = (short)id;
            monsterInfo.m_nUnitUID = NewMonsterID();
            monsterInfo.m_nUnitExp = (int)ConfigMgrHelper.GetUnitMaxExp(testLevel);
            monsterInfo.m_byUnitGrade = (byte)testGrade;
            monsterInfo.m_byUpgStep = (byte)ConfigMgrHelper.GetMaxUpgStep(testLevel);

            // One skill level entry per configured skill, all set to the dungeon level.
            var skillIDs = ConfigMgrHelper.GetUnitSKill(unitInfo);
            for (int j = 0; j < skillIDs.Count; j++)
            {
                monsterInfo.m_listSkillLv.Add(testLevel);
            }

            JDRUnit unit = AddUnit(AccountUID, testLevel, string.Empty, string.Empty, monsterInfo, pos, dir, camp, ctrl, null, null,  abilityRatio,  cooltimeRatio,
                 atkRatio,  maxhpRatio,  defenceRatio,  scale);
            unit.die_for_finish = die_for_finish;

            return unit;
        }

        private int NewMonsterID()
        {
            return new_monster_uid--;
        }

        /// <summary>
        /// User control uses the shared default tree; AI control uses DungeonAi for heroes outside
        /// PvP and AiTree otherwise. Trees are cached in XmlDocConfigManager and loaded from
        /// resources on first use; if no tree results, the unit keeps its current one. Other
        /// control values do nothing.
        /// </summary>
        public void SwitchAIControl(JDRUnit unit, JDRUnit.ControlBy controlBy)
        {
            if (unit == null)
                return;

            if (JDRDebug.IsDebug())
                JDRDebug.LogWarning(unit.AccountUID + " " + unit.info.Res + " SwitchAutoControl -------------------------------------------------------- SwitchAutoControl : " + controlBy);
            
            switch (controlBy)
            {
                case JDRUnit.ControlBy.User:
                    {
                        TreeNode treeData;
                        if (!XmlDocConfigManager.S.TryToGetAiTree("AITrees/DefaultTree", out treeData))
                        {
                            var samTree = JDRResourceManager.LoadText("AITrees/DefaultTree", "xml");
                            treeData = XmlDocConfigManager.S.AddAiTree("AITrees/DefaultTree", samTree);
                        }
                        if (treeData != null)
                        {
                            ChangeAiTree(unit, treeData);
                        }
                    }
                    break;
                case JDRUnit.ControlBy.AI:
                    {
                        // Without unit info the name stays the bare folder prefix.
                        string treeName = "AITrees/";
                        if (unit.info != null)
                        {
                            treeName += (unit.IsHero && (!for_pvp)) ? unit.info.DungeonAi : unit.info.AiTree;
                        }
                        TreeNode treeData;
                        if (!XmlDocConfigManager.S.TryToGetAiTree(treeName, out treeData))
                        {
                            var samTree = JDRResourceManager.LoadText(treeName, "xml");
                            treeData = XmlDocConfigManager.S.AddAiTree(treeName, samTree);
                        }
                        if (treeData != null)
                        {
                            ChangeAiTree(unit, treeData);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Toggles each member's control through the unit's own SwitchAiControl, then installs the
        /// tree matching the control_by that toggle leaves.
        /// </summary>
        public void SwitchAutoControl(JDRUnit unit)
        {
            var group = GetUnitGroup(unit);
            if (group == null)
                return;

            var cnt = group.Length;
            for (var i = 0; i < cnt; i++)
            {
                var gunit = group[i];
                gunit.SwitchAiControl();
                SwitchAIControl(gunit, gunit.control_by);
            }
        }

        /// <summary>
        /// Example: hits worth 0.2 and 0.1 of max HP leave the account's rate at 1 - 0.2 - 0.1 =
        /// 0.7.
        /// </summary>
        public void AddDamageRate(long accountUID, float damageRateChange)
        {
            if (!dictDamageRate.ContainsKey(accountUID))
            {
                dictDamageRate.Add(accountUID, 1.0f);
            }
            dictDamageRate[accountUID] -= damageRateChange;
        }
        #endregion

        /// <summary>
        /// A null root releases the unit's current tree and leaves it with none. Otherwise the new
        /// tree is taken from the View pools and initialised before the old one is stopped and
        /// released, and only then is it attached to the unit's view and the AI controller set.
        /// </summary>
        public void ChangeAiTree(JDRUnit unit, TreeNode root)
        {
            if (root == null)
            {
                if (unit.AIRoot != null)
                {
                    View.ReleaseAIRoot(unit.AIRoot.NodeRoot, unit.AIRoot.Root);
                    View.ReleaseAITreeRoom(unit.AIRoot);
                }
                unit.AIRoot = null;
                return;
            }

            Composite aiRoot = View.GetAIRoot(root);
            aiRoot.PoolInit();
            AITreeRoot treeRoot = View.GetAITreeRoom();
            treeRoot.InitTree(View.Simulater, unit, aiRoot, root);
            if (unit.AIRoot != null)
            {
                unit.AIRoot.Stop();
                View.ReleaseAIRoot(unit.AIRoot.NodeRoot, unit.AIRoot.Root);
                View.ReleaseAITreeRoom(unit.AIRoot);
            }
            unit.AIRoot = treeRoot;
            if (unit.AIRoot != null)
                unit.ElementView.SetAiRoot(unit.AIRoot, unit.AIRoot.NodeRoot);
            unit.SetControllor(AiControllor);
        }

        /// <summary>
        /// Simulation clock; timeSinceBattleStart returns the same value, so it keeps running
        /// through node pauses, unlike battleTimeElapsed.
        /// </summary>
        public float timeSinceLevelLoad
        {
            get
            {
                return View.Simulater.Now.Time;
            }
        }

        public float timeSinceBattleStart
        {
            get
            {
                return timeSinceLevelLoad;
            }
        }

        public float realtimeSinceStartup
        {
            get
            {
                return View.Simulater.Now.Realtime;
            }
        }

        /// <summary>
        /// The index addresses State directly; the element there is expected to be a JDRUnit.
        /// </summary>
        public void RequestOperation(int index, JDRUnit.PlayerOperation op, GVector3 dir)
        {
            var unit = State[index] as JDRUnit;
            unit.SetOperator(op, dir, true);
        }

        public void RequestFireSkill(int index, int skillID, byte op, GVector3 dir, float startTime)
        {
            var unit = State[index] as JDRUnit;
            unit.FireSkillID(skillID, (JDRUnit.PlayerOperation)op, dir, startTime, true);
        }

        public void RequestMoveToDir(int index, GVector3 dir)
        {
            RequestMoveToDir(State[index] as JDRUnit, dir);
        }

        /// <summary>
        /// Directions of length 0.1 or less count as no direction: a stick input of length 0.05
        /// passes null and stops movement.
        /// </summary>
        public void RequestMoveToDir(JDRUnit unit, GVector3 dir)
        {
            GVector3? moveDir = null;
            if (dir.Length > 0.1f)
            {
                moveDir = dir;
            }
            AITreeRoot.SetMoveDir(unit.AIRoot, moveDir);
        }

        /// <summary>
        /// Quitting counts as losing only while the unit's camp and group still have living
        /// members; if either is already all dead, nothing happens.
        /// </summary>
        public void RequestQuit(JDRUnit unit)
        {
            if (unit == null)
                return;

            if (JDRDebug.IsDebug())
                JDRDebug.Debug("RequestQuit : " + unit.AccountUID);

            if (DiedAllCamp(unit))
                return;

            if (DiedAllGroup(unit))
                return;

            CalcResult(unit, false);
        }

        /// <summary>
        /// Only two dungeon types report node completion, passing the current node index to the
        /// world's callback.
        /// </summary>
        public void CompleteCurNode()
        {
            if (CurBattleNodeIndex < 0)
                return;

            WorldState world = State as WorldState;
            if (EDunType.eKingChallenge == DunType || EDunType.eKinght == DunType)
            {
                if (world != null && world.CompleteNodeCallBack != null)
                {
                    if (JDRDebug.IsDebug())
                        JDRDebug.Debug("CompleteNodeCallBack : NodeIndex : " + (CurBattleNodeIndex - 1).ToString());
                    world.CompleteNodeCallBack(CurBattleNodeIndex);
                }
            }
        }

        /// <summary>
        /// Not last while MonsterGroupIDs still has a later entry (3 groups at index 1 is not
        /// last); after that, not last if the current dungeon has a NextDunID.
        /// </summary>
        public bool IsLastBattleNode()
        {
            if (MonsterGroupIDs != null && CurBattleNodeIndex < MonsterGroupIDs.Count - 1)
                return false;

            if (CurBattleCfgID > 0)
            {
                var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(CurBattleCfgID);
                if (dunConfig.NextDunID > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors IsLastBattleNode: steps through monster groups first, then along the dungeon
        /// chain, where the index keeps growing and CurBattleCfgID moves to the next dungeon.
        /// </summary>
        public void MoveToNextBattleNode()
        {
            if (MonsterGroupIDs != null && CurBattleNodeIndex < MonsterGroupIDs.Count - 1)
            {
                CurBattleNodeIndex++;
            }
            else if (CurBattleCfgID > 0)
            {
                var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(CurBattleCfgID);
                if (dunConfig.NextDunID > 0)
                {
                    CurBattleNodeIndex++;
                    CurBattleCfgID = dunConfig.NextDunID;
                }
            }
        }

        /// <summary>
        /// Stages the node after the current one, so it must run after MoveToNextBattleNode has
        /// updated the index and dungeon id.
        /// </summary>
        public void PrepareNextBattleNode()
        {
            if (MonsterGroupIDs != null && CurBattleNodeIndex < MonsterGroupIDs.Count - 1)
            {
                PrepareNextMonsterGroup(MonsterGroupIDs[CurBattleNodeIndex + 1], CurBattleCfgID);
            }
            else if (CurBattleCfgID > 0)
            {
                var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(CurBattleCfgID);
                if (dunConfig.NextDunID > 0)
                {
                    PrepareNextDun(dunConfig.NextDunID);
                }
            }
        }

        /// <summary>
        /// Maps each enemy field event to a monster id by enemy type. With an order list, ids are
        /// taken in sequence and events past its end get -1. Without one, the pool is cycled by
        /// modulo, so WeakMon [101, 102] and three weak events give 101, 102, 101. Monsters are
        /// created under account 50 in camp MonsterInPrepare.
        /// </summary>
        private void PrepareNextMonsterGroup(int monsterGroupID, int dunID)
        {
            if (FieldEvents == null)
                return;

            var groupCfg = ConfigMgr.getInstance().getByEntry<MonsterGroup_config>(monsterGroupID);
            if (groupCfg == null)
                return;

            List<int> weakOrder = StrParser.ParseDecIntList(groupCfg.WeakOrder, -1);
            // An order list counts as absent when it is empty or its first entry is negative, and
            // the pool is cycled instead.
            if (weakOrder.Count == 0 || weakOrder[0] < 0)
                weakOrder = null;
            List<int> weakMon = StrParser.ParseDecIntList(groupCfg.WeakMon, -1);
            int weakIdx = 0;

            List<int> strongOrder = StrParser.ParseDecIntList(groupCfg.StrongOrder, -1);
            if (strongOrder.Count == 0 || strongOrder[0] < 0)
                strongOrder = null;
            // The strong monster pool is parsed from StrongMon.
            List<int> strongMon = StrParser.ParseDecIntList(groupCfg.StrongMon, -1);
            int strongIdx = 0;

            List<int> bossAssistant = StrParser.ParseDecIntList(groupCfg.BossAssistant, -1);
            int assistantIdx = 0;

            // The staging list is emptied here, so staged units are tracked only until the next
            // call.
            monsterInPrepare.Clear();
            foreach (FieldEvent evt in FieldEvents)
            {
                switch (evt.eventType)
                {
                    case EventType.Enemy:
                    case EventType.EnemyTrigger:
                    case EventType.EnemyDelay:
                        {
                            int monsterID = -1;
                            switch (evt.enemyType)
                            {
                                case EnemyType.Weak:
                                    if (weakOrder != null)
                                        monsterID = weakIdx >= weakOrder.Count ? -1 : weakOrder[weakIdx];
                                    else
                                        monsterID = weakMon[weakIdx % weakMon.Count];
                                    weakIdx++;
                                    break;
                                case EnemyType.Strong:
                                    if (strongOrder != null)
                                        monsterID = strongIdx >= strongOrder.Count ? -1 : strongOrder[strongIdx];
                                    else
                                        monsterID = strongMon[strongIdx % strongMon.Count];
                                    strongIdx++;
                                    break;
                                case EnemyType.BossAssistant:
                                    monsterID = assistantIdx >= bossAssistant.Count ? -1 : bossAssistant[assistantIdx];
                                    assistantIdx++;
                                    break;
                                case EnemyType.Boss:
                                    monsterID = groupCfg.Boss;
                                    break;
                            }
                            // Ids of 0 or less spawn nothing, which covers used-up order lists and
                            // a group with no boss.
                            if (monsterID > 0)
                            {
                                JDRUnit monster = AddUnit(50L, monsterID, new GVector3(evt.position.x, evt.position.y, evt.position.z), GVector3.left, JDRUnit.CampType.MonsterInPrepare, JDRUnit.ControlBy.AI, evt.die_for_finish, dunID, 1f);
                                monsterInPrepare.Add(monster);
                            }
                        }
                        break;
                }
            }
        }

        private void PrepareNextDun(int dunID)
        {
            var dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
            if (dunConfig == null)
                return;

            PrepareNextMonsterGroup(dunConfig.MonGroup, dunID);
        }

        /// <summary>
        /// Called by Tick once the node pause has run out.
        /// </summary>
        private void ResumeNode()
        {
            nodePaused = false;
            _ShowNextBattleNode(true, true);
        }

        /// <summary>
        /// Does not reveal anything yet; it starts the countdown that Tick runs before calling
        /// ResumeNode.
        /// </summary>
        public void ShowNextBattleNode()
        {
            nodePaused = true;
            nodePauseCount = NODE_PAUSE_INTERVAL;
        }

        /// <summary>
        /// Reveals the staged monsters: moves them to the Monster camp, enables them and makes them
        /// the account-50 group, queueing the old group for delayed release. It then optionally
        /// advances the node, stages the following one, and tells the View the revealed members and
        /// the new index. AllLoadingFinish passes didMoveNext false because the first node already
        /// has index 0.
        /// </summary>
        private void _ShowNextBattleNode(bool didMoveNext = true, bool syncData = true)
        {
            if (monsterInPrepare == null || monsterInPrepare.Count <= 0)
                return;

            List<int> members = new List<int>();
            foreach (JDRUnit monster in monsterInPrepare)
            {
                if (syncData)
                {
                    monster.SendInitData();
                }
                monster.campType = JDRUnit.CampType.Monster;
                monster.Enabled = true;
                members.Add(monster.Index);
            }
            if (dictGroups.ContainsKey(50L))
            {
                AddDelayReleaseMonsterUnits(dictGroups[50L]);
            }
            dictGroups[50L] = monsterInPrepare.ToArray();
            monsterInPrepare.Clear();
            if (didMoveNext)
            {
                MoveToNextBattleNode();
            }
            PrepareNextBattleNode();
            if (syncData)
            {
                View.ShowNextNode(members, CurBattleNodeIndex);
            }
        }

        /// <summary>
        /// Results are camp/result byte pairs. On overtime in PvP, camp 1 wins only with a strictly
        /// higher average HP rate, so a 0.5 to 0.5 tie goes to camp 2, while raid overtime records
        /// camp 1 as the loser. Otherwise the loser's camp decides. Other battle types complete
        /// with an empty list.
        /// </summary>
        public void CalcResult(JDRUnit unitLose, bool bOverTime)
        {
            List<BattleResult> results = new List<BattleResult>();
            if (bOverTime)
            {
                if (for_pvp)
                {
                    float hpRate1 = CurHPRateByCamp(JDRUnit.CampType.Camp1);
                    float hpRate2 = CurHPRateByCamp(JDRUnit.CampType.Camp2);
                    results.Add(new BattleResult() { camp = 1, result = (byte)(hpRate1 > hpRate2 ? 1 : 0) });
                    results.Add(new BattleResult() { camp = 2, result = (byte)(hpRate1 > hpRate2 ? 0 : 1) });
                }
                else if (for_raid)
                {
                    results.Add(new BattleResult() { camp = 1, result = 0 });
                }
            }
            else
            {
                // Without a loser and without overtime nothing completes and the battle continues.
                if (unitLose == null)
                    return;

                if (for_pvp)
                {
                    results.Add(new BattleResult() { camp = 1, result = (byte)(unitLose.campType == JDRUnit.CampType.Camp2 ? 1 : 0) });
                    results.Add(new BattleResult() { camp = 2, result = (byte)(unitLose.campType == JDRUnit.CampType.Camp2 ? 0 : 1) });
                }
                else if (for_raid)
                {
                    results.Add(new BattleResult() { camp = 1, result = (byte)(unitLose.campType == JDRUnit.CampType.Monster ? 1 : 0) });
                }
            }
            // Set before the View and callback run so that Tick stops advancing the battle.
            appreciate_complete = true;
            View.CompleteWithResult(results, bOverTime);
            WorldState world = State as WorldState;
            if (world != null && world.CompleteAllCallBack != null)
            {
                if (JDRDebug.IsDebug())
                {
                    if (results.Count > 0)
                        JDRDebug.Debug("CompleteCallBack : Camp : " + results[0].camp.ToString() + " Result : " + results[0].result.ToString());
                    else
                        JDRDebug.Debug("CompleteCallBack : Empty Results!!!");
                }
                world.CompleteAllCallBack(results);
            }
        }

        public void InitCustomRandom(uint seed)
        {
            m_cusRandom = new CustomRandom(seed);
        }

        public JDRSkill ReleaseSkill(int id, JDRUnit unit)
        {
            return ReleaseSkillByType(id, unit, JDRSkill.JDRSkillType.Normal);
        }

        /// <summary>
        /// The fixed skill id -3 goes with the Roll type; ProcessHit checks this same id to pick
        /// the unit's special effect. The current operation direction is adjusted before the skill
        /// starts.
        /// </summary>
        public JDRSkill TryUnitRoll(JDRUnit unit)
        {
            if (!unit.IsCanRoll())
                return null;

            unit.AjustCurOpDir();
            return ReleaseSkillByType(-3, unit, JDRSkill.JDRSkillType.Roll);
        }

        public JDRSkill TryUnitDef(JDRUnit unit)
        {
            if (!unit.IsCanDef())
                return null;

            unit.AjustCurOpDir();
            return ReleaseSkillByType(-2, unit, JDRSkill.JDRSkillType.Def);
        }

        /// <summary>
        /// The skill comes from the View pool and is joined to the simulation before BeginSkill.
        /// </summary>
        private JDRSkill ReleaseSkillByType(int id, JDRUnit unit, JDRSkill.JDRSkillType type)
        {
            JDRSkill skill = View.GetSkill(id, unit, (int)type, SkillControllor, skillManager);
            JoinElement(skill);
            skill.BeginSkill();
            return skill;
        }

        public bool IsWorldTypeBattle()
        {
            return (DunType == EDunType.eDunNomal || DunType == EDunType.eDunElite);
        }

        /// <summary>
        /// Uses the target's world. In normal and elite dungeons the duration ratio is the target's
        /// abnormal reduction, further scaled when a monster hits a non-monster, and monster
        /// non-hero skills with id below 10000 get a value ratio from static config. Boss adventure
        /// applies only the enemy duration ratio, and other types add the buff unchanged. The
        /// called methods clamp duration to 0..1 and value to at least 0.
        /// </summary>
        public static void Hit_2_Buff(short idBuff, JDRUnit attacker, JDRUnit unit, UnitSkill_config dictskill, byte skill_lv, byte grade, bool buff_instant_sync)
        {
            if (unit == null || unit._world == null)
                return;

            if (unit._world.IsWorldTypeBattle())
            {
                float uRatio = 1.0f;
                float dRatio = unit.GetAbnormalReduce();
                if (attacker.campType == JDRUnit.CampType.Monster && unit.campType != JDRUnit.CampType.Monster)
                {
                    dRatio *= unit._world.abStateRatio_enemy;

                    // 小怪普攻伤害减低
                    if (!attacker.IsHero && dictskill != null && dictskill.SkillID < 10000)
                        uRatio *= ConfigMgrHelper.GetOldStaticConfig("HeroMonsterNormalAttackDamageRate");
                }


                // apply a buff to target
                unit._world.AddBuffWithAllRatio(idBuff, attacker, unit, skill_lv, grade, true, buff_instant_sync, dRatio, uRatio, 0);
            }
            else if (unit._world.DunType == EDunType.eBossAdventure)
            {
                float dRatio = 1.0f;
                if (attacker.campType == JDRUnit.CampType.Monster && unit.campType != JDRUnit.CampType.Monster)
                    dRatio = unit._world.abStateRatio_enemy;
                unit._world.AddBuffWithDurationRatio(idBuff, attacker, unit, skill_lv, grade, true, buff_instant_sync, dRatio, 0);
            }
            else
            {
                unit._world.AddBuff(idBuff, attacker, unit, skill_lv, grade, true, buff_instant_sync, 0);
            }
        }

		/// <summary>
		/// Perfect guard: clears the defender's guard flags, opens a short combo window, puts it in
		/// Blocking with no push and turns it toward the attacker, schedules a View timer event,
		/// and finally stuns the attacker at the defender's position.
		/// </summary>
		public void Blocking(JDRUnit atker, JDRUnit painer) 
		{
			painer.tryBlocking = false;
			painer.def_mode = false;
			painer.SetTimeToCombo (0.08f, 0f);
			painer.ResumeAni ();
			painer.ChangeState (JDRUnit.State.Blocking, false);
			painer.ZeroPush ();
			painer.AngleToTarget (atker.ElementView.GetPosistion (), -1f);
			
			View.AddTimerEventDelay(0.07f, 0.1f, 2f, CUT_HIDE_BUFF_TIME);			
			painer.PerfectGuard ();
			atker.StunByPerfectGuard( painer.ElementView.GetPosistion() );
		}

        /// <summary>
        /// Resolves one hit event. For each target it rolls dodge, otherwise computes damage and
        /// energy, buffs, life leech and reflected HP, tuff time and defence or blocking, then
        /// builds one compressed Painer. The list is broadcast with a HitInfo when at least one
        /// target was valid or defended. Key values: [0] force rate, [1] per-target push, [2] jump.
        /// </summary>
        public void ProcessHit(Dictionary<JDRUnit, List<HitPosInfo>> dictHitTargets, JDRUnit attacker, EffectChild effChild, string hitName, JDREventKey key, 
            uint hit_chunk, byte hit_data_eff, byte hit_data_flyto_ori_eff1, byte hit_data_flyto_ori_eff2, byte hit_data_quake, byte hit_data_slow)
        {
            List<Painer> listTarget = new List<Painer>();
            if (effChild.owner.TargetSkill == null)
            {
                if (JDRDebug.IsWarning())
                    JDRDebug.LogWarning("Not found targetSkill:" + hitName + " SimulaterId:" + View.GetSimulaterId());
            }
            var dictskill_id = effChild.owner.TargetSkill == null ? -1 : effChild.owner.TargetSkill.TypeId;
            
            bool bValidTarget = false;
            bool bDef = false;

            var jump = 0f;

            // A consume-one template forces the consume flag so the effect is destroyed on its
            // first hit below.
            if (effChild.owner.template.consumeOne)
                hit_chunk |= hit_chunk_consume_one;

            // A positive jump is kept only when the down flag is set; negative jumps always pass.
            // Example: values[2] = 2 without the down flag becomes 0.
            if (key.values.Length > 2)
            {
                jump = key.values[2];
                if ((hit_chunk & hit_chunk_down) == 0)
                {
                    if (jump > 0)
                        jump = 0;
                }
            }
            var forceRate = key.values[0];

            float powerRate = 1f;
            float addDmgValue = 0.0f;
            float addDmgRate = 1f;
            float dmgRatio = 1.0f;
            // Defaults from the unit's own config, replaced below by the attack or skill config
            // when one applies.
            SkillAttrType skillAttrType = (SkillAttrType)attacker.info.Attr;
            SkillRangeType skillRangeType = (SkillRangeType)attacker.info.Range;

            #region hit_key_effect
            AbStateInfo abInfo = new AbStateInfo();
            UnitSkill_config dictSkill = null;

            byte skill_slv = 0;
            byte atkerGrade = 1;

            short idBuff = -1;
            // Normal attacks take precedence over skills; attacks read charged power slot 0,
            // skills the slot of their own id.
            if (attacker.EnableSkill(dictskill_id) || attacker.EnableAtk(dictskill_id))
            {
                if (attacker.EnableAtk(dictskill_id))
                {
                    powerRate = attacker.charged_power[0];
                    dictSkill = attacker.atk_info[dictskill_id];
                    skillAttrType = (SkillAttrType)(attacker.atk_info[dictskill_id].AttrType);
                    skillRangeType = (SkillRangeType)(attacker.atk_info[dictskill_id].RangeType);
                }
                else if (attacker.EnableSkill(dictskill_id))
                {
                    powerRate = attacker.charged_power[dictskill_id];
                    dictSkill = attacker.skill_info[dictskill_id];
                    skillAttrType = (SkillAttrType)(attacker.skill_info[dictskill_id].AttrType);
                    skillRangeType = (SkillRangeType)(attacker.skill_info[dictskill_id].RangeType);
                }
                addDmgValue = attacker.skill_add_damage[dictskill_id];
                addDmgRate = attacker.skill_damage_rate[dictskill_id];
                dmgRatio = attacker.skill_damage_ratio[dictskill_id];
                skill_slv = attacker.GetSkillLevel(dictskill_id);
                var effIDs = ConfigMgrHelper.GetSkillMagicEffect(dictSkill);
                atkerGrade = (byte)attacker.unitInfo.m_byUnitGrade;
                // incBuff selects which of the skill's magic effects to apply; any index outside
                // the list leaves idBuff at -1, so no buff is tried.
                if (skillManager.incBuff >= 0 && skillManager.incBuff < effIDs.Count)
                {
                    idBuff = effIDs[skillManager.incBuff];
                }
            }
            else if (dictskill_id == -3)
            {
                if (skillManager.incBuff >= 0)
                    idBuff = ConfigMgrHelper.GetSpecialEff(attacker.info, skillManager.incBuff);
            }
            // Without a skill level, the attacker's unit level derived from its experience is
            // used.
            if (skill_slv <= 0)
            {
                skill_slv = (byte)ConfigMgrHelper.GetUnitLv((int)attacker.unitInfo.m_nUnitExp);
            }
            if (idBuff != -1)
            {
                MagicEffect_config eff = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(idBuff);
                if (eff != null)
                {
                    abInfo = new AbStateInfo(eff, skill_slv);
                }
            }
            // A charged hit scales the force and spends the charge: powerRate 1.5 and force 2 give
            // 3.
            if (powerRate != 1f)
            {
                forceRate *= powerRate;
                attacker.charge_max_power = 0f;
            }
            #endregion

            float atkV = attacker.GetAttackByType(skillAttrType);
            float atkProV = attacker.GetAttackProficientByType(skillAttrType);

            string skillKey = string.Empty;
            float next_time = 0f;
            bool exit_hit = false;
            // next_time stops repeat hits: the key joins the attacker index, the hit name and
            // either the effect name (eff_group) or the effect index with an optional group value,
            // and each target records it with next_time as its duration.
            if (key.Contains("next_time"))
            {
                next_time = key.GetValue("next_time");
                skillKey = attacker.Index.ToString() + hitName;
                if (key.Contains("eff_group"))
                {
                    skillKey += effChild.name;
                }
                else
                {
                    skillKey += effChild.Index.ToString();
                    if (key.Contains("group"))
                    {
                        skillKey = skillKey + "_" + key.GetValue("group").ToString();
                    }
                }
            }

            // Melee pushes along the attacker's flattened facing; ranged hits replace this per
            // target with the reverse of the hit direction.
            GVector3 dirLocal = GVector3.forward;
            if (!skillManager.isRange)
            {
                dirLocal = attacker.ElementView.Transform.TransformDirection(GVector3.forward);
                dirLocal.y = 0;
                dirLocal.Normalize();
            }

            // push_to_arrive needs an "arrived" child effect; without one the option is dropped.
            // With it, each target's push is its distance to that point times the factor, so 4
            // units at 0.5 gives 2.
            bool handle_push = key.Contains("push_to_arrive");
            GVector2 arrive_pos = GVector2.zero;
            float arrive_push = 0;
            if (handle_push)
            {
                var arrived_eff = effChild.owner.GetChild("arrived");
                if (arrived_eff == null)
                {
                    handle_push = false;
                }
                else
                {
                    var wt = arrived_eff.transform.position;
                    arrive_pos = new GVector2(wt.x, wt.z);
                    arrive_push = key.GetValue("push_to_arrive");
                }
            }

            var hp_slow_percent = Mathf.ExtractRate(hit_data_slow);
            float make_tuff_sec = 0;
            if (key.Contains("make_tuff"))
            {
                make_tuff_sec = key.GetValue("make_tuff");
            }
            float hp_change_sum = 0;
            float hp_change_pain = 0;
            // Dodge chance is computed once per target; the hit positions of a target share it.
            foreach (JDRUnit pair in dictHitTargets.Keys)
            {
                float dodgeV = attacker.GetDodgeRatio(pair);

                var listHitPos = dictHitTargets[pair];
                if (listHitPos == null)
                    continue;

                foreach (HitPosInfo hitPos in listHitPos)
                {
                    GVector3 posOri = hitPos.pos;
                    GVector3 dirMove = hitPos.dir;
                    var jump_private = key.values[1];

                    #region skill_maintain_same_hit
                    // A target already holding this key skips the position, so it takes no damage
                    // and produces no Painer.
                    if (next_time > 0)
                    {
                        if (pair.ContainsHit(skillKey))
                        {
                            continue;
                        }
                        pair.RecordHit(skillKey, next_time);
                    }
                    #endregion

                    float dmgValueTrue = 0.0f;
                    #region
                    bool handle_immune_buff = false;
                    bool handle_freeze = false;
                    bool handle_success_buff = false;
                    bool handle_parry = false;
                    bool handle_tuff = false;
                    bool handle_prev_jump = (pair.jumpBegin != -1f);
                    float criticalRate = 1f;
                    float parryRefValue = 0f;
                    bool reduPainTrue = false;
                    #endregion
                    // A dodged target still counts as valid and still gets a Painer, with the
                    // dodge flag and 0 damage.
                    bool hitDodge = attacker._world.CRandom.RandDouble(0.0, 1.0) < dodgeV;
                    if (hitDodge)
                    {
                        bValidTarget = true;
                    }
                    else
                    {
                        #region normalProcess

                        // Critical chance is the attacker's ratio minus the target's immunity: 0.3
                        // - 0.1 gives 0.2.
                        float critical = attacker.critical_ratio - pair.immuneCritical_ratio;
                        // Damage rate is 1 plus proficiency minus the larger of the type and
                        // gender reductions: 1 + 0.1 - 0.25 = 0.85, and any value below 1 sets the
                        // immune flag later.
                        float dmgRate = 1.0f + atkProV - Mathf.Max(pair.GetReduceDmgRatioByType(skillAttrType), pair.GetReduceDmgRatioByGender(attacker.info.Woman));
                        float parry = BattleBuffUtil.RealBuffVal(pair.buffVal[(int)LJAttrTypeEnum.Parry]);

                        float atkDef = pair.GetDefenceByType(skillAttrType);
                        static_var_config staticCfg = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;

                        reduPainTrue = dmgRate < 1.0f;
                        // A target defends only against damaging hits while in def mode; damage is
                        // then cut to 0.3 in raids and 0.1 otherwise.
                        bool containDef = (hit_chunk & hit_chunk_no_dmg) == 0 && pair.def_mode;
                        float deftDmgRatio = containDef ? (for_raid ? 0.3f : 0.1f) : 1.0f;
                        if (skillManager.isRange)
                        {
                            dirLocal = -dirMove;
                            dirLocal.Normalize();
                        }
                        if (handle_push)
                        {
                            dirLocal = new GVector3(arrive_pos.x, 0, arrive_pos.y) - pair.ElementView.GetPosistion();
                            dirLocal.y = 0;
                            jump_private = dirLocal.magnitude * arrive_push;
                            dirLocal.Normalize();
                        }

                        if (attacker._world.CRandom.RandDouble(0, 1) < critical)
                        {
                            criticalRate = attacker.criticalAttack_ratio;
                        }
                        if (attacker._world.CRandom.RandDouble(0, 1) < parry)
                        {
                            handle_parry = true;
                            parryRefValue = pair.parry_reduceDmg;
                        }

                        // Base damage blends full attack and attack above defence: with attack
                        // 1000, defence 600 and minimum ratio 0.1, 100 + 400 * 0.9 = 460. That is
                        // scaled by skill ratio and bonuses, multipliers and critical, minus
                        // parry, times force and defence ratio, and floored at 1: 460 * 0.85 =
                        // 391, times force 2 gives 782.
                        float ratio7 = ConfigMgrHelper.GetOldStaticConfig("MinDamageRatio");
                        float base_ratio = 1f;
                        // A positive value in buff slot 129 zeroes the base, which leaves only the
                        // floor of 1 after the Max below.
                        if (pair.buffVal[129] > 0f)
                            base_ratio = 0f;
                        if (pair.sheep)
                            base_ratio *= 0.67f;
                        float temp_value = atkV * ratio7 + Mathf.Max(0.0f, atkV - atkDef) * (1.0f - ratio7);
                        temp_value = temp_value * dmgRatio + addDmgValue;

                        float baseDamageValue = base_ratio * temp_value * addDmgRate * dmgRate * criticalRate - parryRefValue;
                        float damageValue = Mathf.Max(1.0f, baseDamageValue * forceRate * deftDmgRatio);                 
                    
                        if (attacker.buffVal[(int)LJAttrTypeEnum.FineLoyaltyterms] > 0f)
                        {
                            damageValue = damageValue * (1.0f + attacker.EnhanceDamageRatio(pair));
                        }

                        damageValue *= BattleBuffUtil.PercentRevise(0.05f);

                        if (dictSkill != null)
                        {
                            damageValue *= JDRBuff.CalculateSign(attacker, pair, dictSkill.SignID, skill_slv);
                            if (dictSkill.ClearBufType > 0)
                            {
                                ClearUpBuff(pair, dictSkill);
                            }
                        }

                        damageValue *= attacker._world.GetHitOtherRate(attacker);
                        // An undefended damaging hit gives the attacker energy (force counts at
                        // most 1) and the target energy in proportion to damage as a percentage of
                        // its max HP; a defended hit costs the target energy and fires its
                        // defence-triggered skills.
                        if ((hit_chunk & hit_chunk_no_dmg) == 0)
                        {
                            if (!containDef)
                            {
                                var addEnergy = ConfigMgrHelper.GetOldStaticConfig("SkillEnergyHit") * attacker.skenergy_reco_ratio * Mathf.Min(1f, forceRate);
                                attacker.AddSkillEnergy(addEnergy, false);
                                pair.AddSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyHitted") * pair.skenergy_reco_ratio * (damageValue / pair.hpMax * 100f) * Mathf.Max(1.0f, attacker._world.GetAdditionalHPRatio(pair.campType) * 0.4f), false);
                            }
                            else
                            {
                                pair.UseSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDefence"), 0);
                                pair.TriggerSkillStart(TriggerSkillType.ByDefence, attacker, -1, -1);
                            }
                        }
                        pair.slowDown = hp_slow_percent;
                        // The buff lands when the roll is at or below the attacker's ability-state
                        // ratio, but never when a damaging hit meets a target in Def or Blocking
                        // state.
                        if (idBuff >= 0 && !pair.Died())
                        {
                            if (attacker._world.CRandom.RandDouble(0, 1) <= attacker.GetAbStateRatio(pair, abInfo))
                                handle_success_buff = true;
						    if ((hit_chunk & hit_chunk_no_dmg) == 0 && (pair.state == JDRUnit.State.Def || pair.state == JDRUnit.State.Blocking))
		                    {
							    handle_success_buff = false;
						    }
                        }
                        handle_freeze = (pair.buffVal[(int)LJAttrTypeEnum.Stun] != 0);
                        // Heavy targets take half the push.
                        if (pair.actionInfo != null && pair.actionInfo.heavy)
                        {
                            jump_private *= 0.5f;
                        }
                        if ((hit_chunk & hit_chunk_no_dmg) == 0)
                        {
                            // The final damage adds the RivalRate share and is multiplied by the
                            // riot ratio; this is the value shown and counted in dictDamageRate,
                            // while leech and reflect below use the earlier damageValue.
                            dmgValueTrue = (damageValue + damageValue * attacker._world.RivalRate(attacker, pair)) * attacker._world.riotRatio; 
                            pair.Hit(attacker, dirLocal, dmgValueTrue, jump_private, jump, (hit_chunk & hit_chunk_down) != 0, handle_freeze);

                            #region BuffSpecialHit
                            pair.AddActiveHitBuff(dictSkill, attacker, pair, skill_slv, atkerGrade);
                            pair.AddPassiveHitBuff(attacker);
                            pair._world.AddDamageRate(pair.AccountUID, dmgValueTrue/pair.hpMax);
                            // Only undefended normal attacks (no skill config) update the last
                            // normal hit time.
                            if (dictSkill == null && !containDef)
                            {
                                attacker.last_nor_hit_time = attacker._world.timeSinceLevelLoad;
                                attacker.CheckExtensionPenaltyRollInHit();
                            }
                            #endregion

                        }
                        else
                        {
                            // A non-damaging hit only pushes, and a target in tuff mode ignores it
                            // unless it is defending.
                            if (!pair.IsTuffMode() || containDef)
                            {
                                pair.AddPush(new GVector3(dirLocal.x, 0f, dirLocal.z), jump_private, -1f , false);
                            }
                        }
                        // A failed roll for a real buff marks the target as immune to it in the
                        // result.
                        if (handle_success_buff)
                        {
                            Hit_2_Buff(idBuff, attacker, pair, dictSkill, skill_slv, atkerGrade, false);
                        }
                        else if (idBuff >= 0)
                        {
                            handle_immune_buff = true;
                        }
                        if ((hit_chunk & hit_chunk_flyto_ori1) != 0)
                        {
                            Add("flyto_ori", attacker, pair.ElementView.GetPosistion(), false, effChild.owner.TargetSkill);
                        }

                        if ((hit_chunk & hit_chunk_no_dmg) == 0)
                        {
                            attacker.TriggerSkillStart(TriggerSkillType.ByHit, pair, -1, -1);
                            // Leech: the hit-based value as a rate times damage plus a flat skill
                            // amount, scaled by the halved HP ratio for healing; it is summed into
                            // hp_change_sum for the HitInfo.
                            if ((attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpByHit] > 0 || attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpBySkill] > 0) && !containDef)
                            {
                                var additionHp = BattleBuffUtil.RealBuffVal(attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpByHit]) * damageValue + attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpBySkill];
                                additionHp *= attacker._world.GetAdditionalHPRatio(attacker.campType, true);
                                attacker.ChangeHP(additionHp, false);
                                hp_change_sum += additionHp;
                            }
                            // Reflected HP is charged to the attacker unless it is in god mode.
                            if (!attacker.IsGodMode())
                            {
                                if ((pair.buffVal[(int)LJAttrTypeEnum.ChangeHpByAttacked] > 0 || pair.buffVal[(int)LJAttrTypeEnum.ChangeHpBySkillAttacked] > 0) || (attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpAtker] > 0))
                                {
                                    var reduceHp = BattleBuffUtil.RealBuffVal(pair.buffVal[(int)LJAttrTypeEnum.ChangeHpByAttacked] + attacker.buffVal[(int)LJAttrTypeEnum.ChangeHpAtker]) * damageValue + pair.buffVal[(int)LJAttrTypeEnum.ChangeHpBySkillAttacked];
                                    attacker.ChangeHP(-reduceHp, false);
                                    hp_change_pain -= reduceHp;
                                }
                            }
                        }
                        handle_tuff = pair.IsTuffMode();
                        // Tuff time is only extended, never shortened, because the later of the
                        // two end times is kept.
                        if (!containDef && make_tuff_sec > 0 && (pair.isBoss || pair.IsHero))
                        {
                            pair.timeToTuff = Mathf.Max(pair.timeToTuff, pair._world.timeSinceLevelLoad + make_tuff_sec);
                        }
                    

                        if (containDef)
                        {
                            bDef = true;
                            // Blocking needs the target to be trying to block and the skill not to
                            // be a pressure attack; normal attacks without skill config can always
                            // be blocked.
                            if (pair.tryBlocking && (dictSkill == null || dictSkill.PressureAttack == false))
                            {
                                attacker._world.Blocking(attacker, pair);
                            }
                        }
                        else
                        {
                            bValidTarget = true;
                        }

                        #endregion
                    }

                    if (key.Contains("exit_maintain"))
                    {
                        attacker.isMaintainAni = false;
                    }
                    // A consumable effect stops after this target through exit_hit. Consume-one
                    // destroys its owner and removes it from the list at once; otherwise the
                    // removal is queued with the current time.
                    if (attacker._world.listConsumeEff.Contains(effChild.owner.Index))
                    {
                        exit_hit = true;
                        if ((hit_chunk & hit_chunk_consume_one) != 0)
                        {
                            if (effChild.owner != null && effChild.owner.TargetSkill != null)
                            {
                                View.OnSkillRemoveEffect(effChild.owner.TargetSkill.Index, effChild.owner.skill_gen_id);
                                EngineCore.Simulater.GObject.Destroy(effChild.owner);
                            }
                            attacker._world.listConsumeEff.Remove(effChild.owner.Index);
                        }
                        else
                        {
                            attacker._world.listRemoveEff.Add(new ConsumeUID(effChild.owner.Index, attacker._world.timeSinceLevelLoad));
                        }
                    }

                    #region ResultData
                    // Result options are OR-ed bits; freeze takes precedence over defence, which
                    // takes precedence over tuff.
                    Painer res = View.GetPainer();

                    res.unitIndex = pair.Index;
                    if (handle_immune_buff)
                    {
                        res.option |= Painer.option_immune_buff;
                    }
                    if (handle_success_buff)
                        res.option |= Painer.option_success_buff;
                    if (handle_prev_jump)
                    {
                        res.option |= Painer.option_prev_jump;
                    }
                    if (criticalRate > 1f)
                    {
                        res.option |= Painer.option_cri;
                    }
                    if (hitDodge)
                    {
                        res.option |= Painer.option_dodge;
                    }
                    if (reduPainTrue)
                    {
                        res.option |= Painer.option_immune;
                    }
                    if (pair.hp <= 0f)
                    {
                        res.option |= Painer.option_die;
                    }
                    if (handle_freeze)
                        res.option |= Painer.option_freeze;
                    else if (bDef)
                    {
                        res.option |= Painer.option_def;
                        if (pair.state == JDRUnit.State.Blocking)
                        {
                            res.option |= Painer.option_blocking;
                        }
                    }
                    else if (handle_tuff)
                        res.option |= Painer.option_tuff;
                    if (handle_parry)
                    {
                        res.option |= Painer.option_parry;
                    }
                    // res.jump carries the hit's jump, res.hit_push the per-target push; positions
                    // are sent relative to the unit and compressed.
                    res.jump = Mathf.CompressPush(jump);
                    GVector3 posUnit = pair.ElementView.GetPosistion();
                    res.idBuff = idBuff;
                    res.dmg = Mathf.CeilToInt(dmgValueTrue);
                    res.energy = (byte)pair.CurSkillEnergy;
                    res.hp_rate = Mathf.CompressHPRate(pair.GetCurHPRate());
                    res.unit_pos[0] = Mathf.CompressPos(posUnit.x);
                    res.unit_pos[1] = Mathf.CompressHeight(posUnit.y);
                    res.unit_pos[2] = Mathf.CompressPos(posUnit.z);
                    res.hit_pos[0] = Mathf.CompressPos(posOri.x - posUnit.x);
                    res.hit_pos[1] = Mathf.CompressHeight(posOri.y - posUnit.y);
                    res.hit_pos[2] = Mathf.CompressPos(posOri.z - posUnit.z);
                    res.hit_dir[0] = Mathf.CompressDir(dirLocal.x);
                    res.hit_dir[1] = Mathf.CompressDir(dirLocal.y);
                    res.hit_dir[2] = Mathf.CompressDir(dirLocal.z);
                    res.hit_push = Mathf.CompressPush(jump_private);
                    if (dictSkill != null)
                        res.idSkill = (short)dictSkill.SkillID;
                    res.skill_lv = skill_slv;
                    res.grade = atkerGrade;
                    listTarget.Add(res);
                    // Ends the position loop, so each target yields at most one Painer per call,
                    // from its first position not skipped by next_time.
                    break;
                    #endregion
                }

                #region 单体处理
                if (exit_hit)
                {
                    break;
                }
                #endregion
            }

            #region FinalPainer
            // Painers return to the View pool on every path, broadcast or not.
            if (listTarget.Count <= 0)
                return;

            if (!bValidTarget && !bDef)
            {
                ReleasePainer(listTarget);
                listTarget.Clear();
                listTarget = null;
                return;
            }

            // The HitInfo carries the attacker's net HP change rounded up: leech 12.3 and reflect
            // -5 give 8.
            HitInfo tInfo = new HitInfo(hit_chunk, dictskill_id, hit_data_slow, hit_data_quake, hit_data_eff, attacker.Index, (byte)attacker.CurSkillEnergy, Mathf.CompressHPRate(attacker.GetCurHPRate()), (short)Mathf.CeilToInt(hp_change_sum + hp_change_pain));
            View.BroadcastHitWrapper(tInfo, listTarget);
            ReleasePainer(listTarget);
            listTarget.Clear();
            listTarget = null;
            #endregion


        }
		
        private void ReleasePainer( List<Painer> list )
        {
            if (list == null)
                return;

            View.ReleasePaineres(list);
        }

        /// <summary>
        /// Type 1 clears by id on the target, type 2 by type on the target, type 3 by id on every
        /// unit of the target's camp; other values do nothing.
        /// </summary>
        private void ClearUpBuff(JDRUnit unit, UnitSkill_config skill)
        {
            if (skill.ClearBufType == 1)
            {
                unit.ClearUpBuffByID(skill.ClearBufValue);
            }
            else if (skill.ClearBufType == 2)
            {
                unit.ClearUpBuffByType(skill.ClearBufValue);
            }
            else if (skill.ClearBufType == 3)
            {
                ClearUpBuffByID(unit, skill.ClearBufValue);
            }
        }

        private void ClearUpBuffByID(JDRUnit unit, int id)
        {
            State.Each<JDRUnit>(delegate(JDRUnit val)
            {
                if (val.campType == unit.campType)
                {
                    val.ClearUpBuffByID(id);
                }
                return false;
            });
        }

        /// <summary>
        /// Must run before any hit, since ProcessHit rolls on CRandom, which is null until seeded
        /// here.
        /// </summary>
        public void DoStart()
        {
            ConfigMgrHelper.InitBattleConst();

            var seed = (uint)Randomer.Range(1, 9999);
            InitCustomRandom(seed);
        }

        void AddAccountInfo(long accountUID, string nickName, string bloodLeagueName)
        {
            dictAccountNicks[accountUID] = nickName;
            dictAccountBloodLeagues[accountUID] = bloodLeagueName;
        }

        string GetNickName(long accountUID)
        {
            if (dictAccountNicks.ContainsKey(accountUID))
            {
                return dictAccountNicks[accountUID];
            }
            return string.Empty;
        }

        private string GetBloodLeagueName(long accountUID)
        {
            if (dictAccountBloodLeagues.ContainsKey(accountUID))
            {
                return dictAccountBloodLeagues[accountUID];
            }
            return string.Empty;
        }

        public void SetPreOperateEnable(Boolean bEnable)
        {
            PreOperateEnabled = bEnable;
        }

        /// <summary>
        /// For each group that is not staged, sends init data, collects member indexes, and enables
        /// only the front unit unless all members fight. It then reveals the first node without
        /// advancing it, sends the start groups with the time limit cut to a short, and finally
        /// computes hit rates once every unit is known.
        /// </summary>
        public void AllLoadingFinish()
        {
            Dictionary<long, List<int>> dictGroupMem = new Dictionary<long, List<int>>();
            foreach (var pair in dictGroups)
            {
                if (pair.Value == null || pair.Value.Length == 0)
                    continue;

                if (JDRUnit.CampType.MonsterInPrepare == pair.Value[0].campType)
                    continue;

                var members = new List<int>();
                for (var value = 0; value < pair.Value.Length; value++)
                {
                    pair.Value[value].SendInitData();
                    members.Add(pair.Value[value].Index);
                    // Outside the arena a 3-hero group enables index 0 only; the others stay
                    // disabled until tagged in.
                    pair.Value[value].Enabled = use_full_party || value == 0;    
                }
                dictGroupMem.Add(pair.Key, members);
            }
            _ShowNextBattleNode(false, true); // sync data

            var startGroups = dictGroupMem.Select(t => new StartGroup() { AccountID = t.Key, Group = t.Value, NickName = GetNickName(t.Key), BloodLeagueName = GetBloodLeagueName(t.Key)}).ToList();
            View.AllLoadingFinish(startGroups, (short)timeLimit, PreOperateEnabled);
            CalcHitRate();
        }

        /// <summary>  
        /// 判读玩家是否死亡  
        /// </summary>  
        /// <param name="unit"></param>  
        /// <returns></returns>  
        public bool DiedAllGroup(JDRUnit unit)
        {
            var group = GetUnitGroup(unit);
            if (group == null)
                return true;

            foreach (var target in group)
            {
                if (!target.Died())
                {
                    return false;
                }
            }
            return true;

        }

        public void DieAllGroup(JDRUnit unit)
        {
            var group = GetUnitGroup(unit);
            if (group == null)
                return;

            // Twice max HP below zero takes any unit down even at full HP: 1000 max HP from 1000
            // HP ends at -1000.
            foreach (var target in group)
            {
                target.ChangeHP(target.hpMax * -2f, false);
            }
        }

        /// <summary>
        /// Scans every unit in State; a null unit gives false.
        /// </summary>
        public bool DiedAllCamp(JDRUnit unit)
        {
            if (unit == null)
                return false;

            bool allDead = true;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if ((t.campType == unit.campType) && !t.Died())
                {
                    allDead = false;
                    return true;
                }
                return false;
            });
            return allDead;
        }

        /// <summary>
        /// 自动切换英雄
        /// </summary>
        public void AutoSwitchHero(JDRUnit unitTagout)
        {
            if (unitTagout != null) 
            {
                unitTagout.ChangeState(JDRUnit.State.Normal, false);
            }
            var group = GetUnitGroup(unitTagout);
            if (group == null || group.Length == 0)
                return;

            if ((group[0] != unitTagout))
                return;

            for (int j = 1; j < group.Length; j++)
            {
                if (group[j] != null && !group[j].Died())
                {
                    TagInOut(unitTagout, (byte)j, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Dead units never tag; arena units always can. Several buff slots or an avoid-unable
        /// state block tagging, and so does the per-account cooldown: tagged at 10 s with a 5 s
        /// cooldown, tagging is refused at 14 s and allowed at 15 s.
        /// </summary>
        bool IsCanTag(JDRUnit unitTagOut)
        {
            if (unitTagOut == null)
                return false;

            if (unitTagOut.Died())
                return false;

            if (use_full_party)
                return true;

            if (unitTagOut.buffVal[(int)LJAttrTypeEnum.DisableTagOut] > 0 //切换
                || unitTagOut.buffVal[(int)LJAttrTypeEnum.Stun] > 0 //眩晕
                || unitTagOut.buffVal[120] > 0
                || unitTagOut.buffVal[127] > 0
                || unitTagOut.IsAvoidUnableState())
                return false;

            if (cool_tag_starttime.ContainsKey(unitTagOut.AccountUID))
            {
                if (cool_tag_starttime[unitTagOut.AccountUID] + unitTagOut.GetTagCoolTime() > timeSinceLevelLoad)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Swaps the chosen member into slot 0 and makes it the main hero. Outside the arena it
        /// releases the tag-out skill (id -5) when the resource event is set, changes state,
        /// releases the tag-in skill (id -4) and stamps the cooldown; in the arena it swaps AI and
        /// user control instead.
        /// </summary>
        public void TagInOut(JDRUnit unitTagOut, byte tagIndex, bool for_die = false)
        {
            if (!for_die)
            {
                if (!IsCanTag(unitTagOut))
                {
                    return;
                }
            }
            JDRUnit[] group = GetUnitGroup(unitTagOut);
            if (group == null)
            {
                return;
            }
            // Slot 0 is the unit being replaced, so the index must lie between 1 and the last
            // slot.
            if (tagIndex <= 0 || tagIndex >= group.Length)
            {
                return;
            }
            JDRUnit unitTagIn = group[tagIndex];
            if (unitTagIn == null || unitTagIn.Died() || unitTagIn.summoned)
            {
                return;
            }

            group[0] = unitTagIn;
            group[tagIndex] = unitTagOut;
            dictMainHero[unitTagIn.AccountUID] = unitTagIn;

            if (!use_full_party)
            {
                if (unitTagOut.actionInfo != null && !string.IsNullOrEmpty(unitTagOut.actionInfo.Tagout_Res_Evt))
                {
                    ReleaseSkillByType(-5, unitTagOut, JDRSkill.JDRSkillType.TagOut);
                }
                unitTagOut.ChangeState(JDRUnit.State.TagOut, true);
            }
            unitTagIn.TagIn(unitTagOut, false);

            if (!use_full_party)
            {
                ReleaseSkillByType(-4, unitTagIn, JDRSkill.JDRSkillType.TagIn);
                cool_tag_starttime[unitTagOut.AccountUID] = timeSinceLevelLoad;
            }
            else
            {
                SwitchAIControl(unitTagOut, JDRUnit.ControlBy.AI);
                SwitchAIControl(unitTagIn, JDRUnit.ControlBy.User);
            }
        }

        #region consumeEff
        public bool Exist(int uid)
        {
            return false;
        }

        /// <summary>
        /// Drops timed-out entries from the front only and stops at the first one still pending.
        /// For each remaining entry it destroys consume effects whose consume_uid matches and drops
        /// indices that no longer resolve; removals are applied after the loops so the lists are
        /// not changed while being enumerated.
        /// </summary>
        private void _remove_consume_effect()
        {
            while (listRemoveEff.Count > 0)
            {
                if ((listRemoveEff[0]).IsTimeOver(timeSinceLevelLoad))
                {
                    listRemoveEff.RemoveAt(0);
                }
                else
                {
                    break;
                }
            }
            List<int> tokill = new List<int>();
            foreach (ConsumeUID iter in listRemoveEff)
            {
                foreach (int eff in listConsumeEff)
                {
                    JDREffect unit = State.Get<JDREffect>(eff);
                    if (unit != null)
                    {
                        if (unit.consume_uid == iter.index && unit.TargetSkill != null)
                        {
                            View.OnSkillRemoveEffect(unit.TargetSkill.Index, unit.skill_gen_id);
                            EngineCore.Simulater.GObject.Destroy(unit);
                            tokill.Add(eff);
                        }
                    }
                    else
                        tokill.Add(eff);
                }
            }
            foreach (var eff in tokill)
            {
                listConsumeEff.Remove(eff);
            }
        }
        #endregion

        #region Buff管理
        /// <summary>
        /// All AddBuff variants funnel into _add_buff; this one uses neutral duration and value
        /// ratios.
        /// </summary>
        public int AddBuff(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync = true, int dupl_idx = 0)
        {
            return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, instant_sync, 1f, 1f, dupl_idx);
        }

        public int AddBuffWithAllRatio(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync, float dur_ratio, float val_ratio, int dupl_idx)
        {
            // Duration is clamped to 0..1 and value to at least 0: 1.3 becomes 1 and -0.2 becomes
            // 0.
            return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, instant_sync, Mathf.Clamp(dur_ratio, 0f, 1f), Mathf.Max(0f, val_ratio), dupl_idx);
        }

        public int AddBuffWithDurationRatio(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync, float dur_ratio, int dupl_idx)
        {
            return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, instant_sync, Mathf.Clamp(dur_ratio, 0f, 1f), 1f, dupl_idx);
        }

        public int AddBuffWithValRatio(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync, float val_ratio, int dupl_idx)
        {
            return _add_buff(id, unitFrom, unitTo, lv, grade, show_icon, instant_sync, 1f, Mathf.Max(0f, val_ratio), dupl_idx);
        }

        /// <summary>
        /// Adds the buff only when the attacker's ability-state ratio against the target is
        /// non-negative; a buff without config is added without the check. Returns -1 for null
        /// units or a refused buff.
        /// </summary>
        public int AddAndCheckHitBuff(short id, JDRUnit attacker, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool inform = false, bool instant_sync = true, int dupl_idx = 0)
        {
            if (unitTo != null && attacker != null)
            {
                bool can_add = true;
                MagicEffect_config eff = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(id);
                if (eff != null)
                {
                    AbStateInfo abInfo = new AbStateInfo();
                    abInfo = new AbStateInfo(eff, lv);
                    can_add = (attacker.GetAbStateRatio(unitTo, abInfo) >= 0f);
                }
                if (can_add)
                {
                    return _add_buff(id, attacker, unitTo, lv, grade, show_icon, instant_sync, 1f, 1f, dupl_idx);
                }
            }
            return -1;
        }

        /// <summary>
        /// Applies to every non-null member of the target's group, or to the target alone when it
        /// has none; the set can hold -1 for adds that failed.
        /// </summary>
        public HashSet<int> AddTeamBuff(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync = true)
        {
            var group = GetUnitGroup(unitTo);
            var set = new HashSet<int>();
            if (group == null)
            {
                var buffID = AddBuff(id, unitFrom, unitTo, lv, grade, show_icon, instant_sync, 0);
                set.Add(buffID);
                return set;
            }
            foreach (JDRUnit unit in group)
            {
                if (unit == null)
                    continue;

                var buffID = AddBuff(id, unitFrom, unit, lv, grade, show_icon, instant_sync, 0);
                set.Add(buffID);
            }
            return set;
        }

        /// <summary>
        /// Clears by effect id on every member of the source unit's group.
        /// </summary>
        public void EndTeamBuff(JDRUnit unitFrom, int effectID)
        {
            var group = GetUnitGroup(unitFrom);
            if (group == null || group.Length == 0)
                return;

            var size = group.Length;
            for (var j = 0; j < size; j++)
            {
                var _unit = group[j];
                _unit.ClearUpBuffByID(effectID);
            } 
        }

        /// <summary>
        /// Party 1 in the effect config spreads the buff over the target's whole group.
        /// </summary>
        public void General_Add_Buff(short idBuff, byte lv, byte grade, JDRUnit unitFrom, JDRUnit target, MagicEffect_config effCfg, byte skillIdx)
        {
            if (target == null || effCfg == null)
                return;

            if (1 == effCfg.Party)
            {
                AddTeamBuff(idBuff, unitFrom, target, lv, grade, true, true);
            }
            else
            {
                AddBuff(idBuff, unitFrom, target, lv, grade, true, true);
            }
        }

        /// <summary>
        /// Ends the buff, drops its sign from the target, recomputes every attribute type the buff
        /// touched, then removes it from both dictionaries and returns it to the View pool.
        /// </summary>
        public void ClearBuff(int uid)
        {
            JDRBuff buff;
            if (!dicBuff.TryGetValue(uid, out buff))
            {
                return;
            }
            buff.End();
            JDRUnit target = buff.target;
            target.triggerSigns.Remove(buff.info.SignID);
            var effTypes = new List<short>();
            foreach (var iter in buff.listEffectElt)
            {
                _CalcBuffElt(iter.m_byType, target);
                effTypes.Add((short)iter.m_byType);
            }
            if (buff.target != null)
            {
                buff.target.CalcAbilityByType(effTypes);
                buff.target.dicBuffs.Remove(uid);
            }
            dicBuff.Remove(uid);
            View.ReleaseBuff(buff);
        }

        /// <summary>
        /// Clears only the first buff, on any unit, whose first effect type matches; the break also
        /// keeps the loop from enumerating dicBuff after ClearBuff has removed an entry.
        /// </summary>
        public void ClearBuffByType(LJAttrTypeEnum type)
        {
            foreach (var kv in dicBuff)
            {
                var buff = kv.Value;
                if (buff.info.EffType1 == (int)type)
                {
                    ClearBuff(buff.uid);
                    break;
                }
            }
        }

        public void ReviseBuffTime(int uid, float timeToStart)
        {
            JDRBuff buff;
            if (dicBuff.TryGetValue(uid, out buff))
            {
                buff.timeToStart = timeToStart;
            }
        }

        public void ReviseBuffTime( HashSet<int> uids, float timeToStart)
        {
            foreach (int uid in uids)
            {
                ReviseBuffTime(uid, timeToStart);
            }
        }

        /// <summary>
        /// Uids are collected first because ClearBuff removes entries from dicBuff, which must not
        /// change during the enumeration.
        /// </summary>
        public void ClearUnitBuff(JDRUnit target)
        {
            List<int> buffIDS = new List<int>();
            foreach (KeyValuePair<int, JDRBuff> buffPair in dicBuff)
            {
                if (buffPair.Value.target != target)
                    continue;

                buffIDS.Add(buffPair.Value.uid);
            }
            foreach (int buffID in buffIDS)
            {
                ClearBuff(buffID);
            }
        }

        /// <summary>
        /// Same collect-then-clear pattern, limited to the target's buffs whose first effect type
        /// equals 102.
        /// </summary>
        public void ClearShieldBuff(JDRUnit target)
        {
            List<int> buffIDS = new List<int>();
            foreach (KeyValuePair<int, JDRBuff> buffPair in dicBuff)
            {
                if (buffPair.Value.target != target)
                    continue;

                if (buffPair.Value.info.EffType1 != 102)
                    continue;

                buffIDS.Add(buffPair.Value.uid);
            }
            foreach (int buffID in buffIDS)
            {
                ClearBuff(buffID);
            }
        }

        /// <summary>
        /// Returns the stack of the first matching buff, or 0 for no unit or no such buff.
        /// </summary>
        public int GetBuffStackForUnit(int unitIndex, int buffID)
        {
            var unit = State[unitIndex] as JDRUnit;
            if (unit == null)
                return 0;

            foreach (var kb in dicBuff)
            {
                var buff = kb.Value;
                if (buff.target == unit && buff.info != null && buff.info.ID == buffID)
                {
                    return buff.curStack;
                }
            }
            return 0;
        }
        #region AddMethod

        /// <summary>
        /// Returns the buff uid, or -1 for a null or dead target, id -1, or a buff consumed by a
        /// triggered skill. When Init yields a uid already present, the old buff ends and the stack
        /// grows by one, or stays 1 for single-stack buffs. On reaching the maximum stack, a
        /// NextBuffID replaces it through a recursive call; otherwise the stack is capped.
        /// </summary>
        private int _add_buff(short id, JDRUnit unitFrom, JDRUnit unitTo, byte lv, byte grade, bool show_icon, bool instant_sync, float dur_ratio, float val_ratio, int dupl_idx)
        {
            if (unitTo == null)
                return -1;
            if (id == -1)
                return -1;
            if (unitTo.Died())
                return -1;

            JDRBuff newBuff = View.GetBuff();

            MagicEffect_config info;
            // The perfect-stun effect is taken from ConfigMgrHelper instead of the config table.
            if (id == (short)ConfigMgrHelper.perfectStunEff.ID)
            {
                info = ConfigMgrHelper.perfectStunEff;
            }
            else
            {
                info = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(id);
            }

            newBuff.Init(timeSinceLevelLoad, info, View.GetMagicEffectInfo(info), unitFrom, unitTo, lv, grade, dur_ratio, val_ratio, dupl_idx, GetHitOtherRate(unitFrom));
            info = null;
            if (!instant_sync)
                newBuff.do_not_instant_sync = true;
            var eff = newBuff.info.Effect;
            var has_eff = (!string.IsNullOrEmpty(eff)) && eff != "-1" && eff != "none";
            // Any effect name other than empty, "-1" or "none" is spawned at the target.
            if (has_eff)
            {
                Add(eff, unitTo, unitTo.ElementView.GetPosistion(), false, null);
            }

            //叠加判定处理
            JDRBuff tBuff;
            MagicEffect_config buffInfo = newBuff.info;
            if (dicBuff.TryGetValue(newBuff.uid, out tBuff))
            {
                tBuff.End();

                if (buffInfo.stack == 1)
                {
                    newBuff.curStack = buffInfo.stack;
                }
                else
                {
                    newBuff.curStack = tBuff.curStack + 1;
                }                

                dicBuff[newBuff.uid] = newBuff;
                View.ReleaseBuff(tBuff);
            }
            else
            {
                newBuff.curStack = 1;
                dicBuff.Add(newBuff.uid, newBuff);
            }
            // With a maximum of 3, the third application reaches 3 and either turns into the next
            // buff or stays at 3.
            if (newBuff.curStack >= buffInfo.stack)
            {
                if (buffInfo.NextBuffID >= 0)
                {
                    ClearBuff(newBuff.uid);
                    var uid = _add_buff((short)buffInfo.NextBuffID, unitFrom, unitTo, lv, grade, show_icon, instant_sync, dur_ratio, val_ratio, dupl_idx);
                    return uid;
                }
                newBuff.curStack = buffInfo.stack;
            }

            //触发新技能
            if (unitTo.TriggerSkillStart(TriggerSkillType.ByBuffStack, null, newBuff.info.ID, newBuff.curStack))
            {
                if (newBuff != null)
                {
                    ClearBuff(newBuff.uid);
                    return -1;
                }
            }

            if (unitTo.dicBuffs.ContainsKey(newBuff.uid))
            {
                unitTo.dicBuffs[newBuff.uid] = newBuff;
            }
            else
            {
                unitTo.dicBuffs.Add(newBuff.uid, newBuff);
            }

            // Icons are shown only when the icon name contains "magic"; a buff without an icon
            // never shows one.
            if (newBuff.info != null && newBuff.info.Icon != string.Empty)
            {
                if (!newBuff.info.Icon.Contains("magic"))
                {
                    show_icon = false;
                }
            }
            else
            {
                show_icon = false;
            }

            #region MagicEffectType
            // Three effect types, including Stun, break the target's maintained action.
            foreach (MagicEffectInfo el in newBuff.listEffectElt)
            {
                switch (el.m_byType)
                {
                    case 117:
                    case (int)LJAttrTypeEnum.Stun:
                    case 121:
                        {
                            unitTo.myControl.BreakMaintain();
                        }
                        break;
                }
            }
            #endregion
            this._CalcBuff(newBuff, unitTo);
            if (newBuff.info == null) 
                return -1;

            newBuff.show_icon = show_icon;
            // The target is notified when there is an icon or a visual effect, which includes
            // instant buffs.
            if (show_icon | has_eff)
            {
                if (newBuff.target == null)
				{	
					JDRDebug.LogError(string.Format("buff.target is null buffid:{0} unitId:{1}", id, unitFrom.info.UnitID));
				}
                newBuff.target.OnBuffAdd(newBuff); // 瞬时buff也是要通知的
            }
            if (!unitTo.triggerSigns.Contains(newBuff.info.SignID))
                unitTo.triggerSigns.Add(newBuff.info.SignID);

            return newBuff.uid;
        }
        #endregion

        /// <summary>
        /// Recomputes each attribute the buff touches. A buff with zero length applies HP or energy
        /// once: the ratio form uses the value as a rate times max HP, so 0.1 on 5000 HP is 500. A
        /// timed buff registers the unit for per-frame change ticks.
        /// </summary>
        private void _CalcBuff(JDRBuff newBuff, JDRUnit unitTo)
        {
            var types = new List<short>();            
            var buffElts = View.GetMagicEffectInfo(newBuff.info);
            foreach (MagicEffectInfo iter in buffElts)
            {
                var type = iter.m_byType;
                _CalcBuffElt(type, unitTo);
                types.Add((short)iter.m_byType);
                switch ((LJAttrTypeEnum)type)
                {
                    case LJAttrTypeEnum.ChangeHP_Per5s:
                    case LJAttrTypeEnum.ChangeHpByRatio:
                    case LJAttrTypeEnum.ChangeHP:
                        {
                            if (newBuff.timeLength == 0f)
                            {
                                float val;
                                if (newBuff.dict_real_val.TryGetValue((LJAttrTypeEnum)type, out val))
                                {
                                    if (LJAttrTypeEnum.ChangeHpByRatio == (LJAttrTypeEnum)type)
                                    {
                                        unitTo.ChangeHP(BattleBuffUtil.RealBuffVal(val) * unitTo.hpMax, true);
                                    }
                                    else
                                    {
                                        unitTo.ChangeHP(val, true);
                                    }
                                }
                            }
                            else
                            {
                                AddChangeTickUnit(unitTo);
                                unitTo.ChangeHpSpByBuff();
                            }
                        }
                        break;
                    case LJAttrTypeEnum.SkEnergyChange_Per5s:
                    case LJAttrTypeEnum.SkEnergyChange:
                        {
                            if (newBuff.timeLength == 0f)
                            {
                                var val = iter.GetLvValue(newBuff.lv, newBuff.grade);
                                unitTo.AddSkillEnergy(val, true);
                            }
                            else
                            {
                                AddChangeTickUnit(unitTo);
                                unitTo.ChangeHpSpByBuff();
                            }
                        }
                        break;
                }
            }
            if (unitTo != null)
            {
                unitTo.CalcAbilityByType(types);
            }
        }


        /// <summary>
        /// Sums the real value times stack over every valid, timed buff on the unit with this
        /// effect type; two buffs of 50 at stack 2 and 30 at stack 1 give 130, which is added to
        /// the base attribute. Instant buffs are skipped because _CalcBuff applied them once. The
        /// interval comes from the last match.
        /// </summary>
        private void _CalcBuffElt(int typeTo, JDRUnit unitTo)
        {
            float val = 0f;
            float interval = 0f;
            foreach (var iter in dicBuff)
            {
                if (unitTo != iter.Value.target)
                    continue;

                var buff = iter.Value;
                if (!buff.valide)
                {
                    continue;
                }
                foreach (MagicEffectInfo iterInfo in buff.listEffectElt)
                {
                    if (typeTo != iterInfo.m_byType)
                        continue;

                    if (buff.timeLength == 0f)
                    {
                        continue;
                    }
                    float val2;
                    if (!buff.dict_real_val.TryGetValue((LJAttrTypeEnum)iterInfo.m_byType, out val2))
                    {
                        val2 = 0f;
                    }

                    val += val2 * buff.curStack;
                    interval = iterInfo.m_fInterval;
                }
            }

            // Types beyond the unit's buff array are summed but not stored.
            if (typeTo >= unitTo.buffVal.Length)
                return;

            unitTo.buffVal[typeTo] = val + unitTo.attrData[typeTo];
            // Slots 89 and 90 keep their interval when recomputed.
            if (89 != typeTo && 90 != typeTo)
            {
                unitTo.buffInterval[typeTo] = interval;
            }
            if (typeTo == (int)LJAttrTypeEnum.Ghost)
            {
                if (val > 0)
                {
                    unitTo.StartGhost();
                }
                else
                {
                    unitTo.EndGhost();
                }
            }
            else if (typeTo == 127)
            {
                // Slot 127 only starts the sheep state here; nothing in this method ends it.
                if (val > 0f)
                {
                    if (!unitTo.sheep)
                        unitTo.ChangeSheep();
                }
            }
            else if (typeTo == (int)LJAttrTypeEnum.Stun)
            {
                if (val > 0f)
                {
                    unitTo.StopMotion();
                }
                else
                {
                    unitTo.ResumeMotion();
                }
            }
            else if (typeTo == (int)LJAttrTypeEnum.CoolDown || typeTo == (int)LJAttrTypeEnum.CoolDown_CarendDown || typeTo == (int)LJAttrTypeEnum.CoolDown_ChasingDown)
            {
                unitTo.SetCDRatio((LJAttrTypeEnum)typeTo);
            }
            else if (typeTo == 102)
            {
                if (val > 0f)
                {
                    unitTo.StartShield();
                }
            }
        }

        #region cutHideBuff
        /// <summary>
        /// Shortens the target's ghost buffs by moving their start time back to now - (timeLength -
        /// 0.8), so timeToStart + timeLength is at most now + 0.8. Example: length 5 at time 10
        /// gives a start of at most 5.8.
        /// </summary>
        public void CutHideBuff(JDRUnit unit)
        {
            foreach (var iter in dicBuff)
            {
                if (iter.Value.target != unit)
                    continue;

                for (int i = 0; i < iter.Value.listEffectElt.Count; i++)
                {
                    if (iter.Value.listEffectElt[i].m_byType == (byte)LJAttrTypeEnum.Ghost)
                        if (iter.Value.timeToStart > timeSinceLevelLoad - (iter.Value.timeLength - CUT_HIDE_BUFF_TIME))
                            iter.Value.timeToStart = timeSinceLevelLoad - (iter.Value.timeLength - CUT_HIDE_BUFF_TIME);
                }
            }
        }

        /// <summary>
        /// Buffs past their time are collected, then cleared after the enumeration; a one_time_live
        /// buff gets one extra tick before it is cleared.
        /// </summary>
        void _update_buff()
        {
            List<int> listBuffToKill = new List<int>();
            foreach (var iter in dicBuff)
            {
                var buff = iter.Value;
                if (!buff.IsOverTime(timeSinceLevelLoad))
                    continue;

                if (buff.one_time_live)
                {
                    buff.one_time_live = false;
                    continue;
                }
                listBuffToKill.Add(buff.uid);
            }
            foreach (var uid in listBuffToKill)
            {
                ClearBuff(uid);
            }
        }

        /// <summary>
        /// Ticks each living unit. A unit leaves the list once four buff slots all read zero; count
        /// and index step back after removal so the next unit is not skipped.
        /// </summary>
        void _update_hp_sp_change_tick()
        {
            var count = listUnitChangeTick.Count;
            if (count > 0)
            {
                for (var value = 0; value < count; value++)
                {
                    var unit = listUnitChangeTick[value];
                    if (!unit.Died())
                    {
                        unit.ChangeHpSpByBuff();
                    }
                    if (unit.buffVal[115] == 0.0f 
                        && unit.buffVal[89] == 0.0f 
                        && unit.buffVal[112] == 0.0f
                        && unit.buffVal[90] == 0.0f)
                    {
                        listUnitChangeTick.Remove(unit);
                        count--;
                        value--;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills a buff and a debuff list for every camp value, then walks heroes: one name match
        /// adds its special effect to its own camp's buffs, the other to the debuffs of every other
        /// camp except value 0.
        /// </summary>
        private void CheckTagInEff()
        {
            var allCampTypes = Enum.GetValues(typeof(JDRUnit.CampType));
            
            foreach(JDRUnit.CampType camp in allCampTypes)
            {
                tagin_buff.Add(camp, new List<JShort>());
                tagin_debuff.Add(camp, new List<JShort>());
            }

            State.Each<JDRUnit>(delegate(JDRUnit unit)
            {
                if (unit == null || unit.info == null)
                {
                    return false;
                }
                if (unit.IsHero)
                {
                    string name = unit.info.Res.ToLower();
                    if (name.Contains("samanda"))
                    {
                        tagin_buff[unit.campType].Add(ConfigMgrHelper.GetSpecialEff(unit.info, 0));
                    }
                    else if (name.Contains("tyburn"))
                    {
                        foreach (JDRUnit.CampType camp in allCampTypes)             
                        {
                            if (camp != unit.campType && (uint)camp != 0)
                                tagin_debuff[camp].Add(ConfigMgrHelper.GetSpecialEff(unit.info, 0));                                                           
                        }
                    }
                }
                return false;
            });
         }

        public void AddChangeTickUnit(JDRUnit unit)
        {
            if (!listUnitChangeTick.Contains(unit))
            {
                listUnitChangeTick.Add(unit);
            }
        }

        /// <summary>
        /// Every cooldown period, clears the skills of all NPCs, then gives a random buff skill to
        /// the first 1 to n of them after a sort whose comparer returns a random sign, and asks the
        /// View to refresh.
        /// </summary>
        void _check_npc_buff(float elapsed)
        {
            if (npcBuffRefreshCD < 0f)
                return;

            if ((elapsed - npcBuffRefreshTime) <= npcBuffRefreshCD)
                return;

            npcBuffRefreshTime = elapsed;
            var npcCount = listNPC.Count;
            if (npcCount <= 0)
                return;

            for (var i = 0; i < npcCount; i++)
            {
                listNPC[i].ClearSkill();
            }
            var releaseCount = Mathf.Range( 1, npcCount + 1);

            listNPC.Sort(delegate(JDRUnit a, JDRUnit b)
            {
                var range = Mathf.Range(0, 2);
                return range > 0 ? 1 : -1;
            });
            for (var number = 0; number < releaseCount; number++)
            {
                listNPC[number].RandomNPCBuffSkill();
            }
            View.RefreshNPCBuff();
        }

        #region 辅助方法
        /// <summary>
        /// Filters units by range (0 or less means no range), targetability, the optional buff
        /// filter (HaveBuff needs at least stackCount stacks, NoHuff needs none) and camp, then
        /// picks one by fiterType; strict comparisons keep the earliest unit in scan order on ties.
        /// </summary>
        internal JDRUnit FindTarget(JDRUnit owner, float range, FiterCampType campType, FiterType fiterType, AppendFiter fiter)
        {
            List<JDRUnit> list = new List<JDRUnit>();
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if ((range > 0f) && (GVector3.Distance(owner.ElementView.GetPosistion(), t.ElementView.GetPosistion()) > range))
                {
                    return false;
                }
                if (t.UnTargetable(owner))
                {
                    return false ;
                }
                if (fiter != null)
                {
                    switch (fiter.type)
                    {
                        case AppendFiterType.HaveBuff:
                            if (GetBuffStackForUnit(t.Index, fiter.buffID) < fiter.stackCount)
                                return false;
                            break;
                        case AppendFiterType.NoHuff:
                            if (GetBuffStackForUnit(t.Index, fiter.buffID) > 0)
                                return false;
                            break;
                    }
                }
                switch (campType)
                {
                    case FiterCampType.ALL:
                        list.Add(t);
                        return false;
                    case FiterCampType.ALLWithOutSelf:
                        if (t.Index != owner.Index)
                        {
                            list.Add(t);
                        }
                        return false;
                    case FiterCampType.Enemy:
                        if (t.campType != owner.campType)
                        {
                            list.Add(t);
                        }
                        return false;
                    case FiterCampType.SelfCamp:
                        if (t.campType == owner.campType)
                        {
                            list.Add(t);
                        }
                        return false;
                    case FiterCampType.SelfCampWithOutSelf:
                        if (t.Index != owner.Index)
                        {
                            if (t.campType == owner.campType)
                            {
                                list.Add(t);
                            }
                        }
                        return false;
                    case FiterCampType.Self:
                        if (t.Index == owner.Index)
                        {
                            list.Add(t);
                        }
                        return false;
                }
                return false;
            });

            if (list.Count == 0)
                return null;

            switch (fiterType)
            {
                case FiterType.Nearest:
                {
                    JDRUnit unit = list[0];
                    var distH = GVector3.Distance(owner.ElementView.GetPosistion(), unit.ElementView.GetPosistion());
                    for (int i = 1; i < list.Count; i++)
                    {
                        var target = list[i];
                        var dist = GVector3.Distance(owner.ElementView.GetPosistion(), target.ElementView.GetPosistion());
                        if (dist < distH)
                        {
                            distH = dist;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.Farest:
                {
                    JDRUnit unit = list[0];
                    var distL = GVector3.Distance(owner.ElementView.GetPosistion(), unit.ElementView.GetPosistion());
                    for (int i = 1; i < list.Count; i++)
                    {
                        var target = list[i];
                        var dist = GVector3.Distance(owner.ElementView.GetPosistion(), target.ElementView.GetPosistion());
                        if (dist > distL)
                        {
                            distL = dist;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.Random:
                    return Randomer.RandList(list);

                case FiterType.Strongest:
                {
                    JDRUnit unit = list[0];
                    int hP_H = unit.fightPower;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.fightPower > hP_H)
                        {
                            hP_H = target.fightPower;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.Weakest:
                {
                    JDRUnit unit = list[0];
                    var hP_L = unit.fightPower;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.fightPower < hP_L)
                        {
                            hP_L = target.fightPower;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.HPMin:
                {
                    JDRUnit unit = list[0];
                    var hP_Min = unit.hp;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.hp < hP_Min)
                        {
                            hP_Min = target.hp;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.HPMax:
                {
                    JDRUnit unit = list[0];
                    var hP_MAX = unit.hp;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.hp > hP_MAX)
                        {
                            hP_MAX = target.hp;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.EnMax:
                {
                    JDRUnit unit = list[0];
                    var eN_MAX = unit.CurSkillEnergy;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.CurSkillEnergy > eN_MAX)
                        {
                            eN_MAX = target.CurSkillEnergy;
                            unit = target;
                        }
                    }
                    return unit;
                }
                case FiterType.EnMin:
                {
                    JDRUnit unit = list[0];
                    var eN_Min = unit.CurSkillEnergy;
                    for (int i = 1; i < list.Count; i++)
                    {
                        JDRUnit target = list[i];
                        if (target.CurSkillEnergy < eN_Min)
                        {
                            eN_Min = target.CurSkillEnergy;
                            unit = target;
                        }
                    }
                    return unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Self returns 1 without scanning; unlike FindTarget, the range is always applied.
        /// </summary>
        internal int FindTargetNumbers(JDRUnit owner, float range, FiterCampType campType)
        {
            if (campType == FiterCampType.Self)
                return 1;

            int number = 0;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (GVector3.Distance(owner.ElementView.GetPosistion(), t.ElementView.GetPosistion()) > range)
                {
                    return false;
                }

                if (t.UnTargetable(owner))
                {
                    return false;
                }

                switch (campType)
                {
                    case FiterCampType.ALL:
                        number++;
                        return false;
                    case FiterCampType.ALLWithOutSelf:
                        if (t.Index != owner.Index)
                        {
                            number++;
                        }
                        return false;
                    case FiterCampType.Enemy:
                        if (t.campType != owner.campType)
                        {
                            number++;
                        }
                        return false;
                    case FiterCampType.SelfCamp:
                        if (t.campType == owner.campType)
                        {
                            number++;
                        }
                        return false;
                    case FiterCampType.SelfCampWithOutSelf:
                        if (t.Index != owner.Index)
                        {
                            if (t.campType == owner.campType)
                            {
                                number++;
                            }
                        }
                        return false;
                }
                return false;
            });
            return number;
        }

        /// <summary>
        /// Returns the nearest enemy outside the exception list, ignoring units of the owner's
        /// account, compared by squared distance: a maxRange of 10 allows squared distances up to
        /// 100.
        /// </summary>
        public JDRUnit FindNextTarget(JDRUnit owner, int maxRange, List<int> excpetList, bool isFriendly)
        {
            float minRange = float.MaxValue;
            float maxRanageSqr = maxRange * maxRange;
            JDRUnit result = null;
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (excpetList.Count > 0)
                    if (excpetList.Contains(t.Index))
                        return false;

                if (t.campType == owner.campType || t.AccountUID == owner.AccountUID)
                    return false;
                if (t.UnTargetable(owner))
                    return false;
                
                GVector3 posT = t.ElementView.GetPosistion();
                GVector3 dist = owner.ElementView.GetPosistion() - posT;
                float sqrMagnitude = dist.sqrMagnitude;
                if (sqrMagnitude > maxRanageSqr)
                    return false;
                
                if (sqrMagnitude < minRange)
                {
                    result = t;
                    minRange = sqrMagnitude;
                }
                return false;
            });
            return result;
        }

        /// <summary>
        /// -1 returns the owner's stored best target. Otherwise enemies in range are sorted by
        /// Index so the order does not depend on scan order, idxWanted may be remapped through
        /// randTargetKeyArray, and the result wraps by modulo: 3 candidates and index 4 pick the
        /// second lowest index.
        /// </summary>
        public JDRUnit CollectTargets(JDRUnit owner, int idxWanted, float maxRange, bool isFriendly = false)
        {
            if (owner == null)
                return null;
            
            if (-1 == idxWanted)
                return owner.tarBest;

            var maxRangeSqr = maxRange * maxRange;
            var listResult = new List<JDRUnit>();
            State.Each<JDRUnit>(delegate(JDRUnit t)
            {
                if (t.campType == owner.campType || t.AccountUID == owner.AccountUID)
                    return false;
                if (t.UnTargetable(owner))
                    return false;

	            var posT = t.ElementView.GetPosistion() - owner.ElementView.GetPosistion();
                var sqrMagnitude = posT.sqrMagnitude;
                if (sqrMagnitude > maxRangeSqr)
                    return false;

                listResult.Add(t);
                return false;
            });

            listResult.Sort(new Comparison<JDRUnit>(
                delegate(JDRUnit l, JDRUnit r) 
                {
                    if (l.Index > r.Index)
                    {
                        return 1;
                    }
                    else if (l.Index == r.Index)
                    {
                        return 0;
                   
                    }
                    else
                    {
                        return -1;
                    }
                }));
            if (listResult.Count > 0)
            {
                if (owner.randTargetKeyArray != null && owner.randTargetKeyArray.Length != 0 )
                {
                    idxWanted = owner.randTargetKeyArray[idxWanted % owner.randTargetKeyArray.Length];
                }
                var result = listResult[idxWanted % listResult.Count];
                return result;
            }
            return null;
        }

        /// <summary>
        /// Only enemies in the owner's zone count. In default mode the nearest one by flat distance
        /// becomes tarNearest, and it also becomes tarBest when within squared distance 81 (radius
        /// 9, unlimited in raids) and in front with dot above 0.1 (-0.8 in raids) or ignoreDot.
        /// distBest subtracts the target's hit radius, floored at 0.
        /// </summary>
        public void SearchTarget(JDRUnit owner, out JDRUnit tarBest, out JDRUnit tarNearest, out float distBest, out float distTargetSqr, bool ignoreDot)
        {
            IWorldView worldView = (State as WorldState).View;

            JDRUnit _tarBest = null;
            JDRUnit _tarNearest = null;
            float _distBest = float.MaxValue;
            float _distTargetSqr = float.MaxValue;
            float base_dist = 81f;
            float base_dot = 0.1f;
            float raid_dot = -0.8f;
            float dotBest = this.for_raid ? raid_dot : base_dot;
            GVector3 posUnit = owner.ElementView.GetPosistion();
            GVector3 dirUnit = owner.ElementView.GetDir();
            float distBestTarSqrTo = this.for_raid ? float.MaxValue : base_dist;

            List<JDRUnit> LowTarget = new List<JDRUnit>();
            int lowPower = int.MinValue;
            int highPower = int.MaxValue;
            float lowHp = float.MinValue;
            float hightHp = float.MaxValue;

            State.Each<JDRUnit>(delegate(JDRUnit unit)
            {
                if (unit.campType == owner.campType || unit.AccountUID == owner.AccountUID)
                    return false;
                if (unit.UnTargetable(owner))
                    return false;
                if (owner.zone != unit.zone)
                {
                    return false;
                }
                GVector3 target = unit.ElementView.GetPosistion() - posUnit;
                target.y = 0f;
                float magnitudeSqr = target.sqrMagnitude;

                // tarBest changes only together with tarNearest, so it is always the nearest
                // target so far that passed both checks.
                if (owner.TargetWay == JDRUnit.eSetTar.STAR_DEFAULT)
                {
                    if (magnitudeSqr < _distTargetSqr)
                    {
                        _tarNearest = unit;
                        _distTargetSqr = magnitudeSqr;
                        if (magnitudeSqr < distBestTarSqrTo)
                        {
                            var dotBetween = GVector3.Dot(dirUnit.normalized, target.normalized);
                            if (dotBetween > dotBest || ignoreDot)
                            {
                                _tarBest = unit;
                                _distBest = Mathf.Max(0f, target.Length - unit.radiusHit);
                            }
                        }
                    }
                }
                else if (owner.TargetWay == JDRUnit.eSetTar.STAR_NEAREST || owner.TargetWay == JDRUnit.eSetTar.STAR_FAREST)
                {
                    JDRDebug.LogError("You can not use this " + owner.TargetWay + "type!");
                }
                else if (owner.TargetWay == JDRUnit.eSetTar.STAR_STRENGTHH)
                {
                    // The other modes write only tarNearest and leave distTargetSqr and distBest
                    // at float.MaxValue.
                    if (unit.fightPower > lowPower)
                    {
                        _tarNearest = unit;
                        lowPower = unit.fightPower;
                    }
                }
                else if (owner.TargetWay == JDRUnit.eSetTar.STAR_STRENGTHL)
                {
                    if (unit.fightPower < highPower)
                    {
                        _tarNearest = unit;
                        highPower = unit.fightPower;
                    }
                }
                else if (owner.TargetWay == JDRUnit.eSetTar.STAR_HPH)
                {
                    if (unit.hp > lowHp)
                    {
                        _tarNearest = unit;
                        lowHp = unit.hp;
                    }
                }
                else if (owner.TargetWay == JDRUnit.eSetTar.STAR_HPL)
                {
                    if (unit.hp < hightHp)
                    {
                        _tarNearest = unit;
                        hightHp = unit.hp;
                    }
                }
                LowTarget.Add(unit);
                return false;
            });
            // Random mode picks from every enemy that passed the camp, targetable and zone checks.
            if(owner.TargetWay == JDRUnit.eSetTar.STAR_RANDOM)
            {
               _tarNearest = Randomer.RandList(LowTarget);
            }
            tarBest = _tarBest;
            tarNearest = _tarNearest;
            distTargetSqr = _distTargetSqr;
            distBest = _distBest;
              
        }
        #endregion

        #region 添加eff
        public JDREffect Add(string name, JDRUnit unit, bool loop = false, JDRSkill skill = null)
        {
            return Add(name, unit, GVector3.Zero, loop, skill);
        }
        /// <summary>
        /// Names are lowercased before lookup; templates are cached after the first load from the
        /// logic XML folder, and a missing file returns null with a warning instead of an effect.
        /// </summary>
        public JDREffect Add(string name, JDRUnit unit, GVector3 pos, bool loop = false, JDRSkill skill = null)
        {
            name = name.ToLower();
            string tmp = name;
            JDREffectTemplate t;
            if (!XmlDocConfigManager.S.TryToGetEffectTemplate(tmp, out t))
            {   
                var xmlDoc = JDRResourceManager.LoadFromDataPath("Effect/Template/LogicXml/" + tmp, ".xml");
                if (string.IsNullOrEmpty(xmlDoc))
                {
                    JDRDebug.LogWarning("can not found '" + name + "' effect");
                    return null;
                }  
                t = XmlDocConfigManager.S.AddEffectTemplate(tmp, xmlDoc, name);
            }
            var eff = CreateEff(unit, pos, loop, skill, t);
            JoinElement(eff);
            return eff;
        }

        /// <summary>
        /// The effect takes a "Starter" child view from the View; template children are created
        /// before its animations are attached.
        /// </summary>
        private JDREffect CreateEff(JDRUnit unit, GVector3 pos, bool loop, JDRSkill skill, JDREffectTemplate template)
        {
            var eff = View.CreateEff(EffectController, skillManager, View.CreateEffectChildView("Starter"));
            eff.is_loop = loop;
            eff.template = template;
            eff.TargetSkill = skill;
            eff.Init(unit, pos);
            foreach (var child in template.listObj)
            {
                child.CreateChild(eff);
            }
            eff.Attach(template.listAni);
            return eff;
        }

        #endregion

        /// <summary>
        /// Reads SubdueHit from the first static_var_config entry.
        /// </summary>
        public float RIVAL_RATE
        {
            get
            {
                var config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                return config.SubdueHit;
            }
        }

        #region CalcHit2

        public float RivalRate(JDRUnit attacter, JDRUnit def)
        {
            return 0;
        }
        #endregion //CalcHit2

        #endregion

        /// <summary>
        /// Limits of one second or less are ignored. With overTime2Lose the first camp 1 unit found
        /// is passed as loser, otherwise null; either way CalcResult takes its overtime branch, and
        /// appreciate_complete stops further checks.
        /// </summary>
        private void _check_over_time(float elapsed)
        {
            if (timeLimit > 1f && timeLimit < elapsed)
            {
                if (overTime2Lose)
                {
                    State.Each<JDRUnit>(delegate(JDRUnit t)
                    {
                        if (JDRUnit.CampType.Camp1 == t.campType)
                        {
                            CalcResult(t, true);
                            return true;
                        }
                        return false;
                    });
                }
                else
                {
                    CalcResult(null, true);
                }
            }
        }

        /// <summary>
        /// Applies the riot ratio once, after the configured time on the simulation clock, and
        /// tells the View the extra rate: 1.5 gives 0.5.
        /// </summary>
        private void _update_riot_time(float elapsed)
        {
            if (hasRiot && elapsed > timeRiot)
            {
                riotRatio = riotRatio_pre;
                hasRiot = false;
                View.StartRiot(riotRatio - 1f);
            }
        }

        /// <summary>
        /// After completion only base.Tick runs. Buff ticks, consume removal and buff expiry run
        /// first; NPC buff and riot use the simulation clock, while the time limit uses
        /// battleTimeElapsed, which does not advance during a node pause.
        /// </summary>
        protected override void Tick(GTime now)
        {
            base.Tick(now);
            if (appreciate_complete)
                return;

            _update_hp_sp_change_tick();
            _remove_consume_effect();
            _update_buff();
            float elapsed = timeSinceBattleStart;
            _check_npc_buff(elapsed);
            _update_riot_time(elapsed);
            if (nodePaused)
            {
                nodePauseCount -= now.DeltaTime;
                if (nodePauseCount <= 0f)
                {
                    ResumeNode();
                }
            }
            else
            {
                battleTimeElapsed += now.DeltaTime;
            }
            _check_over_time(battleTimeElapsed);
            ReleaseMasterUnits();
        }

        /// <summary>
        /// Iterates backwards so RemoveAt does not shift entries still to be visited.
        /// </summary>
        private void ReleaseMasterUnits()
        {
            for (int i = delayReleaseUnits.Count - 1; i >= 0; i--)
            {
                if (delayReleaseUnits[i].IsExit)
                {
                    JDRUnit unit = delayReleaseUnits[i];
                    delayReleaseUnits.RemoveAt(i);
                    View.ReleaseUnit(unit);
                }
            }
        }

        private void AddDelayReleaseMonsterUnits(JDRUnit[] units)
        {
            if (units == null)
                return;

            delayReleaseUnits.AddRange(units);
        }

        /// <summary>
        /// Returns every unit, buff, staged and delayed unit to the View pools, resets all battle
        /// fields to their starting values, clears the pools, and calls the View and base Clear
        /// last.
        /// </summary>
        public override void Clear()
        {
            foreach (JDRUnit[] group in dictGroups.Values)
            {
                // NPCs are also in group 0, so they are left out here and released once through
                // listNPC.
                View.ReleaseUnit(group.Where(u => !listNPC.Contains(u)));
            }
            if (listNPC.Count > 0)
            {
                View.ReleaseUnit((IEnumerable<JDRUnit>)listNPC);
            }
            if (dicBuff != null)
            {
                foreach (var iter in dicBuff)
                {
                    View.ReleaseBuff(iter.Value);
                }
                dicBuff.Clear();
            }
            if (monsterInPrepare != null && monsterInPrepare.Count > 0)
            {
                View.ReleaseUnit((IEnumerable<JDRUnit>)monsterInPrepare);
                monsterInPrepare.Clear();
            }
            if (delayReleaseUnits != null && delayReleaseUnits.Count > 0)
            {
                View.ReleaseUnit((IEnumerable<JDRUnit>)delayReleaseUnits);
                delayReleaseUnits.Clear();
            }
            DunType = EDunType.eNone;
            StartBattleCfgID = 0;
            CurBattleCfgID = 0;
            MonsterGroupIDs = null;
            FieldEvents = null;
            CurBattleNodeIndex = 0;
            new_monster_uid = -2;
            appreciate_complete = false;
            isLbyBattle = false;
            abStateRatio_enemy = 1f;
            riotRatio = 1f;
            timeLimit = 0f;
            battleTimeElapsed = 0f;
            nodePauseCount = 0f;
            nodePaused = false;
            overTime2Lose = false;
            riotRatio_pre = 1f;
            timeRiot = 0f;
            hasRiot = false;
            PreOperateEnabled = false;
            preOperateRevise = 0f;
            preOperateComboRevise = 0f;
            battle_type_info = null;
            dungeon_info = null;
            battletype_hpRatio = 1f;
            dictHitOtherRate.Clear();
            dictGroups.Clear();
            dictMainHero.Clear();
            cool_tag_starttime.Clear();
            dictCampUnits.Clear();
            listNPC.Clear();
            dictDamageRate.Clear();
            dictAccountNicks.Clear();
            dictAccountBloodLeagues.Clear();
            listConsumeEff.Clear();
            listRemoveEff.Clear();
            listUnitChangeTick.Clear();
            npcBuffRefreshTime = 0f;
            npcBuffRefreshCD = -1f;
            FakeUnitIndex = int.MaxValue;
            skillManager.PoolClear();
            AiControllor.PoolClear();
            SkillControllor.PoolClear();
            EmptyControllor.PoolClear();
            EffectController.PoolClear();
            EffectChildController.PoolClear();
            View.Clear();
            base.Clear();
        }

    }
}
