using System;
using System.Collections.Generic;
using System.Linq;
using CoreMath;
using EngineCore;
using FastBuf;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.CommonData;

namespace TalnoTec.IXRANOWorld.Elements
{
    /// <summary>
    /// Skills, basic attacks, roll, defence, tagging and triggered skills. The pending operation
    /// goes through myControl, which calls back into the unit through the delegates set here.
    /// Skill Cooltime is in milliseconds; roll and defence cool for AVOID_/DEFENCE_COOLTIME_ORI
    /// seconds.
    /// </summary>
    public partial class JDRUnit
    {
        /// <summary>
        /// Reads the unit's attack sequence and skills from its config and wires the control.
        /// </summary>
        void SetupSkills()
        {
            var ext = _world.View.GetUnitConfigExtend(info);
            AtkIndexList = new List<short>(ext.AtkIdList);
            skillIds.Clear();
            skillIds.AddRange(ext.SkillIDList);
            atk_info.Clear();
            skill_info.Clear();
            charged_power.Clear();
            charged_power[0] = 1f;
            foreach (var id in AtkIndexList)
                AddSkillInfo(id, atk_info);
            foreach (var id in skillIds)
                AddSkillInfo(id, skill_info);
            triggerSkills.Clear();
            foreach (var cfg in skill_info.Values)
            {
                if (cfg.TriggerType <= 0)
                    continue;
                var t = new TriggerSkillInfo();
                t.SkillID = cfg.SkillID;
                t.SkillLevel = GetSkillLevel(cfg.SkillID);
                t.SkillType = (SkillType)cfg.Type;
                t.Type = (TriggerSkillType)cfg.TriggerType;
                t.Prob = BattleBuffUtil.RealBuffVal(cfg.TriggerRatioBase + cfg.TriggerRatioGrowth * (t.SkillLevel - 1));
                t.RangeStart = cfg.TriggerRangeStart;
                t.RangeEnd = cfg.TriggerRangeEnd;
                t.CDLength = cfg.TriggerCDLength;
                t.MaxTimes = cfg.TriggerMaxTimes;
                t.TriggerEffectID = cfg.TriggerEffect;
                triggerSkills.Add(t);
            }
            bool preOperate = _world.PreOperateEnabled;
            myControl.Init(AtkIndexList, !IsHero, skillIds, actionInfo, info, preOperate, control_by, _world.preOperateComboRevise);
            myControl.PreOperateTime = _world.preOperateRevise;
            myControl.InitInterface(
                () => _world.TryUnitRoll(this) != null,
                () => _world.TryUnitDef(this) != null,
                idx => _world.TagInOut(this, (byte)idx),
                AjustCurOpDir,
                SelectTargetUpdate,
                (angle, force) => SetAngle(angle),
                OnReleaseOperation,
                id => { JDRSkill s; return ReleaseSkill(id, out s); },
                () => ElementView.GetPosistion(),
                () => state,
                () => CurSkill != null ? CurSkillId : -1,
                () => structMove,
                EnableAtk,
                EnableSkill,
                GetCoolStartTime,
                GetCoolTime,
                () => Now,
                CheckSkillEnergy,
                () => tarBest != null,
                () => tarBest != null && tarBest.IsHero,
                () => tarBest.ElementView.GetPosistion());
            myControl.ClearState();
        }

        void AddSkillInfo(int id, Dictionary<int, UnitSkill_config> into)
        {
            var cfg = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(id);
            if (cfg == null)
            {
                JDRDebug.LogError("UnitSkill_config not found: " + id);
                return;
            }
            into[id] = cfg;
            charged_power[id] = 1f;
            byte lv = GetSkillLevel(id);
            skill_add_damage[id] = cfg.AddDamage + cfg.AddDamageGrowth * (lv - 1);
            skill_damage_rate[id] = cfg.DamageRate > 0f ? cfg.DamageRate : 1f;
            skill_damage_ratio[id] = cfg.BaseRatio + cfg.GrowthRatio * (lv - 1);
        }

        public bool EnableAtk(int id)
        {
            return atk_info.ContainsKey(id);
        }

        public bool EnableSkill(int id)
        {
            return skill_info.ContainsKey(id);
        }

        /// <summary>
        /// A hero's skill level is the level at the skill's slot (raised by account and guild
        /// skills that add to all); otherwise the unit level.
        /// </summary>
        public byte GetSkillLevel(int id)
        {
            int lv = 0;
            if (unitInfo != null)
            {
                int idx = skillIds.IndexOf(id);
                if (idx >= 0 && idx < unitInfo.m_listSkillLv.Count)
                    lv = unitInfo.m_listSkillLv[idx];
                else if (unitInfo.m_dictAdditionalSkill != null && unitInfo.m_dictAdditionalSkill.ContainsKey((short)id))
                    lv = unitInfo.m_dictAdditionalSkill[(short)id];
                if (lv <= 0)
                    lv = ConfigMgrHelper.GetUnitLv(unitInfo.m_nUnitExp);
            }
            lv += (int)Val(LJAttrTypeEnum.AddAllSkillLevel);
            return (byte)Math.Max(1, Math.Min(255, lv));
        }

        float GetCoolStartTime(int id)
        {
            float start;
            return dictCoolStart.TryGetValue(id, out start) ? start : float.MinValue;
        }

        /// <summary>
        /// Cooltime (ms) times the unit's cooldown ratio, less SkCDReduce_Ratio.
        /// </summary>
        float GetCoolTime(int id)
        {
            UnitSkill_config cfg;
            if (!skill_info.TryGetValue(id, out cfg) && !atk_info.TryGetValue(id, out cfg))
                return 0f;
            return cfg.Cooltime / 1000f * cooltimeRateOri * Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.SkCDReduce_Ratio));
        }

        bool CheckSkillEnergy(int id)
        {
            UnitSkill_config cfg;
            if (!skill_info.TryGetValue(id, out cfg))
                return true;
            return skillEnergy >= cfg.UseEnergy * Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.SkEnergyUseReduce_Ratio));
        }

        public bool CheckUseSkill(int skillID, bool isAI = true)
        {
            return myControl.CheckUseSkill(skillID, isAI);
        }

        public bool IsCanUseSkillTime()
        {
            return myControl.IsCanUseSkillTime();
        }

        /// <summary>
        /// Skills that can be used now: off cooldown and, for heroes, paid for.
        /// </summary>
        public List<int> GetCurrentEnableSkill()
        {
            var list = new List<int>();
            foreach (var id in skillIds)
            {
                if (skill_info.ContainsKey(id) && CheckUseSkill(id, !IsHero))
                    list.Add(id);
            }
            return list;
        }

        /// <summary>
        /// Records the operation. With setDir, a non-zero dir becomes the direction the unit turns
        /// to when the operation is acted on.
        /// </summary>
        public void SetOperator(PlayerOperation op, GVector3 dir, bool setDir = true)
        {
            myControl.SetOperator(op);
            if (setDir && dir.sqrMagnitude > 1E-06f)
                curOpDir = dir;
        }

        public void SetOperator(PlayerOperation op)
        {
            SetOperator(op, GVector3.zero, false);
        }

        /// <summary>
        /// Fires a skill by id at once (network or replay input), facing dir; startTime is the
        /// level time the input was made, and the skill is fast-forwarded by the difference.
        /// </summary>
        public void FireSkillID(int skillID, PlayerOperation op, GVector3 dir, float startTime, bool setDir)
        {
            if (setDir && dir.sqrMagnitude > 1E-06f)
                curOpDir = dir;
            float cool = GetCoolTime(skillID);
            if (state != State.Normal && !(state == State.Attack && IsCanUseSkillTime()))
            {
                ElementView.FireSkillFailedState(skillID, (byte)state, Mathf.Max(0f, GetCoolStartTime(skillID) + cool - Now));
                return;
            }
            if (!CheckUseSkill(skillID, !IsHero))
            {
                ElementView.FireSkillFailedTime(skillID, Now, Mathf.Max(0f, GetCoolStartTime(skillID) + cool - Now));
                return;
            }
            AjustCurOpDir();
            JDRSkill skill;
            if (!ReleaseSkill(skillID, out skill))
            {
                ElementView.FireSkillFailedDefault(skillID, Mathf.Max(0f, GetCoolStartTime(skillID) + cool - Now));
                return;
            }
            float late = Now - startTime;
            if (late > 0f)
                skill.SetAniPos(late);
        }

        /// <summary>
        /// Releases a skill or basic attack now, if the unit may use it.
        /// </summary>
        public bool ReleaseSkill(int skillId, out JDRSkill skill)
        {
            skill = null;
            if (Died() || !Enabled || IsAvoidUnableState())
                return false;
            if (!EnableAtk(skillId) && !EnableSkill(skillId))
                return false;
            if (CurSkill != null)
                CurSkill.EndSkill();
            skill = _world.ReleaseSkill(skillId, this);
            return skill != null;
        }

        void OnReleaseOperation()
        {
            if (charging)
                EndCharge(Now);
        }

        public void ReleaseOperation()
        {
            myControl.ReleaseOperation();
        }

        /// <summary>
        /// Called by a skill as it begins: it becomes the current skill, starts its cooldown and
        /// takes its energy. Roll, defence and tagging skills set their own states.
        /// </summary>
        public void OnSkillBegin(int typeId, JDRSkill skill)
        {
            CurSkill = skill;
            CurSkillId = typeId;
            StopMove();
            charged_power[EnableAtk(typeId) ? 0 : typeId] = 1f;
            switch (typeId)
            {
                case JDRSkill.RollSkillID:
                    rollCoolStart = Now;
                    ChangeState(State.Roll, true);
                    RaiseEvent(UnitEventType.OnRoll);
                    TriggerSkillStart(TriggerSkillType.ByRoll, tarBest, -1, -1);
                    return;
                case JDRSkill.DefSkillID:
                    defCoolStart = Now;
                    tryBlocking = true;
                    ChangeState(State.Def, true);
                    RaiseEvent(UnitEventType.OnDef);
                    return;
                case JDRSkill.TagInSkillID:
                    ChangeState(State.TagIn, true);
                    return;
                case JDRSkill.TagOutkillID:
                    return;
            }
            dictCoolStart[typeId] = Now;
            ChangeState(State.Attack, true);
            UnitSkill_config cfg;
            if (skill_info.TryGetValue(typeId, out cfg))
            {
                if (IsHero && cfg.UseEnergy > 0)
                    UseSkillEnergy(cfg.UseEnergy, typeId);
                RaiseEvent(UnitEventType.OnSkill);
            }
            else
            {
                RaiseEvent(UnitEventType.OnAttack);
            }
        }

        /// <summary>
        /// Called when a skill ends: the unit goes back to Normal from the state the skill gave it.
        /// CurSkillId stays, so a combo can follow the last attack.
        /// </summary>
        public void OnSkillEnd(JDRSkill skill, bool notify)
        {
            if (CurSkill != skill)
                return;
            CurSkill = null;
            isMaintainAni = false;
            def_mode = false;
            tryBlocking = false;
            if (charging)
                EndCharge(Now);
            if (state == State.Attack || state == State.Roll || state == State.Def || state == State.TagIn)
                ChangeState(State.Normal, notify);
        }

        /// <summary>
        /// A skill handed back to its pool no longer belongs to the unit.
        /// </summary>
        public void PoolSkillEnd(JDRSkill skill)
        {
            if (CurSkill == skill)
                CurSkill = null;
        }

        public bool IsCanRoll()
        {
            if (Died() || !Enabled || IsAvoidUnableState() || structMove)
                return false;
            if (state != State.Normal && state != State.Attack && state != State.Pain)
                return false;
            float cool = ConfigMgrHelper.AVOID_COOLTIME_ORI * Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.RollCDReduce_Ratio));
            return Now - rollCoolStart >= cool;
        }

        public bool IsCanDef()
        {
            if (Died() || !Enabled || IsAvoidUnableState() || structMove)
                return false;
            if (state != State.Normal && state != State.Attack)
                return false;
            float cool = ConfigMgrHelper.DEFENCE_COOLTIME_ORI * Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.PerfectDefenceCDReduce_Ratio));
            return Now - defCoolStart >= cool;
        }

        public bool IsCharging()
        {
            return charging;
        }

        /// <summary>
        /// Starts charging the current skill for length seconds; a full charge multiplies its
        /// push by 1 + maxPower.
        /// </summary>
        public void StartCharge(float length, float endTime, float maxPower)
        {
            charging = true;
            chargeStart = Now;
            chargeLength = Mathf.Max(0.001f, length);
            charge_max_power = Mathf.Max(0f, maxPower);
        }

        void EndCharge(float now)
        {
            charging = false;
            float rate = Mathf.Clamp((now - chargeStart) / chargeLength, 0f, 1f);
            charged_power[EnableAtk(CurSkillId) ? 0 : CurSkillId] = 1f + charge_max_power * rate;
            ElementView.EndCharge();
        }

        public void StartLifeTimer(float length)
        {
            lifeTimerStart = Now;
            lifeTimerLength = length;
            stop_life_timer = false;
        }

        /// <summary>
        /// Share of the life timer run, 0..1; 1 when no timer runs.
        /// </summary>
        public float GetLifeTimerRate()
        {
            if (lifeTimerStart < 0f || lifeTimerLength <= 0f)
                return 1f;
            return Mathf.Clamp((Now - lifeTimerStart) / lifeTimerLength, 0f, 1f);
        }

        public bool MaintainingAtk()
        {
            return EnableAtk(CurSkillId);
        }

        public bool MaintainingSkill()
        {
            return EnableSkill(CurSkillId);
        }

        /// <summary>
        /// Slot of a skill in the unit's skill list; -1 asks for the current skill.
        /// </summary>
        public int SkillOpIndex(int skillId)
        {
            return skillIds.IndexOf(skillId < 0 ? CurSkillId : skillId);
        }

        public void ReverseAni(float pos)
        {
            if (CurSkill != null)
                CurSkill.ReverseSkill(pos);
        }

        public void ResumeAni()
        {
            if (motionStopped)
                ResumeMotion();
        }

        public void SetTimeToCombo(float length, float keyTime)
        {
            myControl.SetTimeToCombo(length);
        }

        /// <summary>
        /// Fires the unit's triggered skills whose condition this event meets, within their
        /// chance, cooldown and count. Returns true when one fired.
        /// </summary>
        public bool TriggerSkillStart(TriggerSkillType type, JDRUnit target, int buffId, int buffStack)
        {
            if (Died() || !Enabled)
                return false;
            bool fired = false;
            foreach (var t in triggerSkills)
            {
                if (t.Type != type)
                    continue;
                switch (type)
                {
                    case TriggerSkillType.ByHPRangeSection:
                        float hpRate = GetCurHPRate() * 100f;
                        if (hpRate < t.RangeStart || hpRate > t.RangeEnd)
                            continue;
                        break;
                    case TriggerSkillType.BySPRangeSection:
                        if (skillEnergy < t.RangeStart || skillEnergy > t.RangeEnd)
                            continue;
                        break;
                    case TriggerSkillType.ByBuffStack:
                        if ((int)t.RangeStart != buffId || buffStack < t.RangeEnd)
                            continue;
                        break;
                }
                float last;
                if (triggerLastTime.TryGetValue(t.SkillID, out last) && Now - last < t.CDLength)
                    continue;
                int times;
                triggerTimes.TryGetValue(t.SkillID, out times);
                if (t.MaxTimes > 0 && times >= t.MaxTimes)
                    continue;
                if (t.Prob < 1f && _world.CRandom != null && _world.CRandom.RandDouble(0, 1) >= t.Prob)
                    continue;
                triggerLastTime[t.SkillID] = Now;
                triggerTimes[t.SkillID] = times + 1;
                aiTarget = target;
                if (_world.ReleaseSkill(t.SkillID, this) != null)
                    fired = true;
            }
            return fired;
        }

        /// <summary>
        /// A roll made right after a basic attack hit is taken as cancelling the attack: the roll
        /// cooldown restarts.
        /// </summary>
        public void CheckExtensionPenaltyRollInHit()
        {
            if (add_to_penalty_def > 0f && state == State.Roll)
                rollCoolStart = Now + add_to_penalty_def;
        }

        public float GetTagCoolTime()
        {
            return TAG_COOL_TIME * Mathf.Max(0f, 1f - Ratio(LJAttrTypeEnum.SwitchHeroCDReduce));
        }

        /// <summary>
        /// Comes in for unitTagOut: takes its place and facing, and control passes over.
        /// </summary>
        public void TagIn(JDRUnit unitTagOut, bool summon)
        {
            Enabled = true;
            summoned = summon;
            if (unitTagOut != null)
            {
                ElementView.SetPosWithoutSync(unitTagOut.ElementView.GetPosistion());
                if (!summon && _world != null && !_world.use_full_party)
                {
                    control_by = unitTagOut.control_by;
                    myControl.Controy_By = control_by;
                    ElementView.SetControlBy(control_by);
                }
            }
            ChangeState(State.Normal, true);
            _world.View.TagIn(Index, unitTagOut == null ? -1 : unitTagOut.Index, GetTagCoolTime(), summon);
        }

        /// <summary>
        /// Brings in, as a summoned helper, the group member the current skill names
        /// (SkillActHeroId). False when there is none to bring.
        /// </summary>
        public bool Summon()
        {
            if (CurSkill == null || CurSkill.Config == null || CurSkill.Config.SkillActHeroId <= 0)
                return false;
            var group = _world.GetUnitGroup(this);
            if (group == null)
                return false;
            foreach (var u in group)
            {
                if (u == null || u == this || u.Died() || u.Enabled || u.info == null || u.info.UnitID != CurSkill.Config.SkillActHeroId)
                    continue;
                u.TagIn(this, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forgets the NPC's buff skill; RandomNPCBuffSkill gives it a new one.
        /// </summary>
        public void ClearSkill()
        {
            npcBuffSkill = -1;
        }

        /// <summary>
        /// Picks one of the NPC's skills at random and casts it.
        /// </summary>
        public void RandomNPCBuffSkill()
        {
            if (skillIds.Count == 0)
                return;
            npcBuffSkill = skillIds[Mathf.Range(0, skillIds.Count)];
            JDRSkill s;
            ReleaseSkill(npcBuffSkill, out s);
        }
    }
}
