using System;
using System.Collections.Generic;
using CoreMath;
using EngineCore;
using JDRModel.AITree;
using Proto;
using TalnoTec.IXRANOWorld.CommonData;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// Attributes, HP, damage taken, buffs and the modes that change how hits land.
    /// Flat attributes are plain values; _Ratio attributes and the buff-driven ones are in buff
    /// units (x10000, read through RealBuffVal); chances (Critical, Dodge, Hit) are 0-100.
    /// </summary>
    public partial class JDRUnit
    {
        float Ratio(LJAttrTypeEnum t)
        {
            return BattleBuffUtil.RealBuffVal(buffVal[(int)t]);
        }

        float Val(LJAttrTypeEnum t)
        {
            return buffVal[(int)t];
        }

        /// <summary>
        /// Works the derived values out again from buffVal; HP stays within the new maximum.
        /// </summary>
        void CalcAbility()
        {
            hpMax = Val(LJAttrTypeEnum.MaxHP) * (1f + Ratio(LJAttrTypeEnum.MaxHP_Ratio)) * maxhpRatio * ablityRatio;
            if (hp > hpMax)
                hp = hpMax;
            critical_ratio = Val(LJAttrTypeEnum.Critical) / 100f + Ratio(LJAttrTypeEnum.Critical_Ratio);
            immuneCritical_ratio = Val(LJAttrTypeEnum.ImmuneCritical) / 100f + Ratio(LJAttrTypeEnum.ImmuneCritical_Ratio);
            criticalAttack_ratio = CRITICAL_BASE + Ratio(LJAttrTypeEnum.AtkCritical_Ratio);
            parry_reduceDmg = Val(LJAttrTypeEnum.ParryReduceDmg);
            skenergy_reco_ratio = 1f + Ratio(LJAttrTypeEnum.SkEnergyReco_Ratio);
        }

        public void CalcAbilityByType(List<short> types)
        {
            CalcAbility();
        }

        public float GetAttackByType(SkillAttrType type)
        {
            float atk = Val(LJAttrTypeEnum.AtkAll);
            float ratio = Ratio(LJAttrTypeEnum.AtkAll_Ratio);
            if (type == SkillAttrType.Physic)
            {
                atk += Val(LJAttrTypeEnum.AtkPhysic);
                ratio += Ratio(LJAttrTypeEnum.AtkPhysic_Ratio);
            }
            else if (type == SkillAttrType.Magic)
            {
                atk += Val(LJAttrTypeEnum.AtkMagic);
                ratio += Ratio(LJAttrTypeEnum.AtkMagic_Ratio);
            }
            return atk * (1f + ratio) * atkRatio * ablityRatio;
        }

        public float GetAttackProficientByType(SkillAttrType type)
        {
            float pro = Ratio(LJAttrTypeEnum.AllDmgProficient_Ratio);
            if (type == SkillAttrType.Physic)
                pro += Ratio(LJAttrTypeEnum.PhysicalProficient_Ratio);
            else if (type == SkillAttrType.Magic)
                pro += Ratio(LJAttrTypeEnum.MagicProficient_Ratio);
            return pro;
        }

        public float GetDefenceByType(SkillAttrType type)
        {
            float def = Val(LJAttrTypeEnum.DefenceAll);
            float ratio = Ratio(LJAttrTypeEnum.DefenceAll_Ratio);
            if (type == SkillAttrType.Physic)
            {
                def += Val(LJAttrTypeEnum.DefencePhysic);
                ratio += Ratio(LJAttrTypeEnum.DefencePhysic_Ratio);
            }
            else if (type == SkillAttrType.Magic)
            {
                def += Val(LJAttrTypeEnum.DefenceMagic);
                ratio += Ratio(LJAttrTypeEnum.DefenceMagic_Ratio);
            }
            return def * (1f + ratio) * defenceRatio * ablityRatio;
        }

        public float GetReduceDmgRatioByType(SkillAttrType type)
        {
            float reduce = Ratio(LJAttrTypeEnum.ReduceDmg_Ratio);
            if (type == SkillAttrType.Physic)
                reduce += Ratio(LJAttrTypeEnum.ReducePhysic_Ratio);
            else if (type == SkillAttrType.Magic)
                reduce += Ratio(LJAttrTypeEnum.ReduceMagic_Ratio);
            return reduce;
        }

        /// <summary>
        /// woman is the attacker's Woman column: 0 male, 1 female, anything else neither.
        /// </summary>
        public float GetReduceDmgRatioByGender(int woman)
        {
            if (woman == 0)
                return Ratio(LJAttrTypeEnum.ManReduce);
            if (woman == 1)
                return Ratio(LJAttrTypeEnum.WomanReduce);
            return 0f;
        }

        /// <summary>
        /// Chance that target dodges this unit: its dodge less this unit's hit, 0..1.
        /// </summary>
        public float GetDodgeRatio(JDRUnit target)
        {
            float dodge = (target.Val(LJAttrTypeEnum.Dodge) - Val(LJAttrTypeEnum.Hit)) / 100f
                + target.Ratio(LJAttrTypeEnum.Dodge_Ratio) - Ratio(LJAttrTypeEnum.Hit_Ratio);
            return Mathf.Clamp(dodge, 0f, 1f);
        }

        /// <summary>
        /// Extra share of damage target takes from this unit's hits.
        /// </summary>
        public float EnhanceDamageRatio(JDRUnit target)
        {
            return target.Ratio(LJAttrTypeEnum.EnhanceDamage_Ratio);
        }

        public float GetAbnormalReduce()
        {
            float reduce = monsterInfo != null ? monsterInfo.AbnormalReduce : 0f;
            return Mathf.Clamp(1f - reduce - Ratio(LJAttrTypeEnum.StunDown), 0f, 1f);
        }

        /// <summary>
        /// Chance that this unit's ailment lands on target; negative when target is immune.
        /// </summary>
        public float GetAbStateRatio(JDRUnit target, AbStateInfo info)
        {
            if (info == null || info.m_type == AbnormalState.None)
                return 1f;
            int immune = (int)info.m_immuneType;
            if (immune < target.buffVal.Length && target.buffVal[immune] > 0f)
                return -1f;
            if (target.buffVal[(int)LJAttrTypeEnum.ImmuneControl] > 0f)
                return -1f;
            return info.m_hitRatio * target.GetAbnormalReduce();
        }

        /// <summary>No HP left (once it has HP) or in a death state, as the client's UnitBattle.Died: a dead
        /// hero that AutoSwitchHero puts back to Normal stays dead.</summary>
        public bool Died()
        {
            return (hpMax > 0f && hp <= 0f) || state == State.Die || state == State.DIED;
        }

        public float GetCurHPRate()
        {
            return hpMax <= 0f ? 0f : hp / hpMax;
        }

        public bool IsGodMode()
        {
            return god_mode;
        }

        public bool IsTuffMode()
        {
            return tuff_mode || timeToTuff > Now || Val(LJAttrTypeEnum.Tuff) > 0f;
        }

        /// <summary>
        /// Stunned, frozen in place or turned into a sheep: no roll, no defence, no move.
        /// </summary>
        public bool IsAvoidUnableState()
        {
            return Val(LJAttrTypeEnum.Stun) > 0f || Val(LJAttrTypeEnum.DisableAttack) > 0f || sheep || motionStopped;
        }

        /// <summary>
        /// Out of reach of attacker's hits: disabled, dead, tagging or in god mode.
        /// </summary>
        public bool Invulnerable(JDRUnit attacker)
        {
            return !Enabled || Died() || god_mode || state == State.TagIn || state == State.TagOut;
        }

        /// <summary>
        /// Not to be chosen as a target by owner: disabled, dead, hidden from enemies or tagging.
        /// </summary>
        public bool UnTargetable(JDRUnit owner)
        {
            if (!Enabled || Died() || state == State.TagOut)
                return true;
            return (ghost || Val(LJAttrTypeEnum.Hiding) > 0f) && owner != null && owner.campType != campType;
        }

        /// <summary>
        /// Changes HP by amount, within 0..hpMax, and tells the view; reaching 0 kills the unit.
        /// </summary>
        public void ChangeHP(float amount, bool byBuff)
        {
            if (Died() || hpMax <= 0f)
                return;
            if (amount < 0f && god_mode)
                return;
            hp = Mathf.Clamp(hp + amount, 0f, hpMax);
            ElementView.ChangeHP(amount, hp, hpMax, byBuff, amount > 0f);
            if (hp <= 0f)
                Die();
        }

        /// <summary>
        /// A monster wave ends when its last monster (or one that ends the battle) dies: the next
        /// node is shown, or the battle ends on the last node. A hero's death brings in the next
        /// living member of its group, or ends the battle when its whole camp is down.
        /// </summary>
        void Die()
        {
            var world = _world;
            ChangeState(State.Die, true);
            StopMove();
            if (CurSkill != null)
                CurSkill.EndSkill();
            ClearLifeEff(true);
            ElementView.Die(die_for_finish);
            RaiseEvent(UnitEventType.OnDied);
            if (world == null || world.appreciate_complete)
                return;
            world.ClearUnitBuff(this);
            if (campType == CampType.Monster)
            {
                if (die_for_finish || world.DiedAllGroup(this))
                {
                    if (world.IsLastBattleNode())
                        world.CalcResult(this, false);
                    else
                        world.ShowNextBattleNode();
                }
                else
                {
                    // a group that fights one at a time (the tower's bots, one account, the others
                    // kept back): its next one comes on
                    var group = world.GetUnitGroup(this);
                    if (group != null && group[0] == this && Array.Exists(group, u => u != null && u != this && !u.Died() && !u.Enabled))
                        world.AutoSwitchHero(this);
                }
            }
            else if (campType != CampType.NPC)
            {
                if (!world.DiedAllGroup(this))
                    world.AutoSwitchHero(this);
                else if (world.DiedAllCamp(this))
                    world.CalcResult(this, false);
            }
        }

        /// <summary>
        /// Takes a hit: a shield absorbs first, the rest comes off HP; unless tough, frozen or
        /// dead the unit is pushed and pained.
        /// </summary>
        public void Hit(JDRUnit attacker, GVector3 dir, float damage, float push, float jump, bool down, bool freeze)
        {
            lastAttacker = attacker;
            if (shield > 0f && damage > 0f)
            {
                float absorbed = Math.Min(shield, damage);
                shield -= absorbed;
                damage -= absorbed;
                float shieldMax = Val(LJAttrTypeEnum.Shield);
                ElementView.UpdateShield(shieldMax > 0f ? shield / shieldMax : 0f);
                if (shield <= 0f)
                    _world.ClearShieldBuff(this);
            }
            if (damage > 0f)
                ChangeHP(-damage, false);
            RaiseEvent(UnitEventType.OnHit);
            if (Died())
                return;
            if (!IsTuffMode() && !freeze && state != State.Def && state != State.Blocking)
            {
                if (CurSkill != null)
                    CurSkill.EndSkill();
                ChangeState(State.Pain, true);
                AddPush(new GVector3(dir.x, 0f, dir.z), push, jump, down);
            }
        }

        public void AddSkillEnergy(float amount, bool byBuff)
        {
            if (Died())
                return;
            float before = skillEnergy;
            skillEnergy = Mathf.Clamp(skillEnergy + amount, 0f, MAX_SKILL_ENERGY);
            if ((byte)before != (byte)skillEnergy)
                ElementView.ChangeSkillEnergy((byte)Math.Abs(skillEnergy - before), (byte)skillEnergy, (byte)MAX_SKILL_ENERGY);
        }

        /// <summary>
        /// Spends energy, lessened by SkEnergyUseReduce_Ratio; with no skill (-1 or 0) the amount
        /// is spent as given.
        /// </summary>
        public void UseSkillEnergy(float amount, int skillId)
        {
            if (skillId > 0)
                amount *= Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.SkEnergyUseReduce_Ratio));
            AddSkillEnergy(-amount, false);
        }

        readonly Dictionary<int, float> lastBuffTick = new Dictionary<int, float>();

        /// <summary>
        /// Applies the HP and energy changes that buffs give over time, each at its interval
        /// (the per-5s kinds every 5 s). The first call of a kind only starts its clock.
        /// </summary>
        public void ChangeHpSpByBuff()
        {
            float now = Now;
            TickBuffChange((int)LJAttrTypeEnum.ChangeHP_Per5s, 5f, now, true);
            TickBuffChange((int)LJAttrTypeEnum.ChangeHP, 1f, now, true);
            TickBuffChange((int)LJAttrTypeEnum.SkEnergyChange_Per5s, 5f, now, false);
            TickBuffChange((int)LJAttrTypeEnum.SkEnergyChange, 1f, now, false);
        }

        void TickBuffChange(int type, float defaultInterval, float now, bool isHp)
        {
            float val = buffVal[type] - attrData[type];
            if (val == 0f)
            {
                lastBuffTick.Remove(type);
                return;
            }
            float interval = buffInterval[type] > 0f ? buffInterval[type] : defaultInterval;
            float last;
            if (!lastBuffTick.TryGetValue(type, out last))
            {
                lastBuffTick[type] = now;
                return;
            }
            if (now - last < interval)
                return;
            lastBuffTick[type] = now;
            if (isHp)
                ChangeHP(val, true);
            else
                AddSkillEnergy(val, true);
        }

        public void OnBuffAdd(JDRBuff buff)
        {
            ElementView.OnBuffAdd(buff.uid, (short)buff.info.ID, buff.lv, (byte)buff.curStack, buff.timeLength, buff.show_icon);
            RaiseEvent(UnitEventType.OnBuffAdd);
        }

        public void OnBuffEnd(JDRBuff buff)
        {
            ElementView.OnBuffEnd(buff.uid);
        }

        public void ClearUpBuffByID(int id)
        {
            var uids = new List<int>();
            foreach (var pair in dicBuffs)
            {
                if (pair.Value.info != null && pair.Value.info.ID == id)
                    uids.Add(pair.Key);
            }
            foreach (var uid in uids)
                _world.ClearBuff(uid);
        }

        /// <summary>
        /// Clears the buffs whose first effect is of the given attribute type.
        /// </summary>
        public void ClearUpBuffByType(int type)
        {
            var uids = new List<int>();
            foreach (var pair in dicBuffs)
            {
                if (pair.Value.info != null && pair.Value.info.EffType1 == type)
                    uids.Add(pair.Key);
            }
            foreach (var uid in uids)
                _world.ClearBuff(uid);
        }

        /// <summary>
        /// A buff that swaps a skill's effect registers the effect id with its value; the effect
        /// stays while any buff holds it.
        /// </summary>
        public void AddAffectEffectID(int effectId, float val)
        {
            float cur;
            affectEffects.TryGetValue(effectId, out cur);
            affectEffects[effectId] = cur + val;
        }

        public void RemoveEffectID(int effectId, float val)
        {
            float cur;
            if (!affectEffects.TryGetValue(effectId, out cur))
                return;
            cur -= val;
            if (Math.Abs(cur) < 1E-06f)
                affectEffects.Remove(effectId);
            else
                affectEffects[effectId] = cur;
        }

        /// <summary>
        /// The buffs a skill's ActiveHitBuff column ('|' separated ids) puts on the hit target.
        /// </summary>
        public void AddActiveHitBuff(FastBuf.UnitSkill_config skill, JDRUnit attacker, JDRUnit target, byte lv, byte grade)
        {
            if (skill == null || string.IsNullOrEmpty(skill.ActiveHitBuff))
                return;
            foreach (var id in StrParser.ParseDecIntList(skill.ActiveHitBuff, -1))
            {
                if (id > 0)
                    _world.AddAndCheckHitBuff((short)id, attacker, target, lv, grade, true);
            }
        }

        /// <summary>
        /// Buffs on this unit whose PassiveHitBuff column names buffs strike back at the attacker.
        /// </summary>
        public void AddPassiveHitBuff(JDRUnit attacker)
        {
            if (attacker == null)
                return;
            var ids = new List<int>();
            foreach (var buff in dicBuffs.Values)
            {
                if (buff.info == null || string.IsNullOrEmpty(buff.info.PassiveHitBuff))
                    continue;
                foreach (var id in StrParser.ParseDecIntList(buff.info.PassiveHitBuff, -1))
                {
                    if (id > 0)
                        ids.Add(id);
                }
            }
            foreach (var id in ids)
                _world.AddAndCheckHitBuff((short)id, this, attacker, 1, 1, true);
        }

        public bool ContainsHit(string key)
        {
            float until;
            return hitRecords.TryGetValue(key, out until) && until > Now;
        }

        public void RecordHit(string key, float duration)
        {
            hitRecords[key] = Now + duration;
        }

        public void StartGhost()
        {
            if (ghost)
                return;
            ghost = true;
            ElementView.StartGhost();
        }

        public void EndGhost()
        {
            if (!ghost)
                return;
            ghost = false;
            ElementView.EndGhost();
        }

        public void ChangeSheep()
        {
            sheep = true;
            StopMove();
            ElementView.ChangeSheep();
        }

        public void StopMotion()
        {
            motionStopped = true;
            StopMove();
            ElementView.StopMotion();
        }

        public void ResumeMotion()
        {
            motionStopped = false;
            ElementView.ResumeMotion();
        }

        public void StartShield()
        {
            shield = Val(LJAttrTypeEnum.Shield);
            ElementView.UpdateShield(shield > 0f ? 1f : 0f);
        }

        /// <summary>
        /// Tells the view the cooldown rate of one kind: 1 less its reduction.
        /// </summary>
        public void SetCDRatio(LJAttrTypeEnum type)
        {
            ElementView.SetCDRate((byte)type, Mathf.Max(0f, 1f - Ratio(type)));
        }

        /// <summary>
        /// A perfect guard: the defender gains energy and a short toughness.
        /// </summary>
        public void PerfectGuard()
        {
            AddSkillEnergy(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyDefence"), false);
            timeToTuff = Mathf.Max(timeToTuff, Now + BLOCKING_WINDOW);
            TriggerSkillStart(TriggerSkillType.ByDefence, lastAttacker, -1, -1);
        }

        /// <summary>
        /// The attacker whose hit was perfectly guarded is stunned and turned toward the guard.
        /// </summary>
        public void StunByPerfectGuard(GVector3 guardPos)
        {
            if (CurSkill != null)
                CurSkill.EndSkill();
            AngleToTarget(guardPos, -1f);
            ChangeState(State.Pain, true);
            _world.AddBuff((short)ConfigMgrHelper.perfectStunEff.ID, this, this, 1, 1, true);
        }
    }
}
