/*
 * Turns a unit's pending player operation into movement and skill calls. Operations are attack,
 * three skills, roll, defend and tag. It holds no reference to the unit: InitInterface must supply
 * delegates for state, time, cooldowns, targeting and actions, and Init must supply configuration
 * and the normal-attack sequence, before any update. SetOperator stores a request. CheckAtk then
 * runs OpUpdate, which turns the request into a pending skill id or calls roll, defend or tag
 * directly. Next, SkillUpdate checks cooldown, energy and the combo window, turns toward the best
 * target and releases the skill. timeToCombo is shared state, set by SetTimeToCombo and cleared
 * when a skill is released.
 */
using System;
using System.Collections.Generic;

using CoreMath;
using JDRModel;
using FastBuf;

using Proto;
using TalnoTec.IXRANOWorld.States;
using EngineCore;

namespace TalnoTec.IXRANOWorld.Elements
{
    public class JDRUnitControl
    {
        public const float MIN_PRE_ANI_REVISE_TIME = 0.067f;

        private float preOperateTime = 0;
        private bool preOperateEnabled = false; //是否提前判断玩家输入
        /// <summary>
        /// Seconds subtracted from timeToCombo in SkillUpdate, so a combo skill can be released
        /// this much earlier.
        /// </summary>
        private float skillComboRevise = 0;
        public float PreOperateTime 
        { 
            get { return preOperateTime; }
            set { preOperateTime = value;}
        }
        public float SkillComboRevise { get { return skillComboRevise; } set { skillComboRevise = value; } }
        private JDRUnit.ControlBy control_by = JDRUnit.ControlBy.None;

        public JDRUnit.ControlBy Controy_By { get { return control_by; } set { control_by = value; } }

        /// <summary>
        /// When this returns true for a skill id, CheckUseSkill skips the cooldown and energy
        /// checks for it.
        /// </summary>
        private System.Func<int, bool> EnableAtk;
        private System.Func<int, bool> EnableSkill;
        private bool useRandomSkillCD;
        private JDRPlayerOperationInfo infoOperationState;

        /// <summary>
        /// The lists are stored as given and not copied. CheckMustAtkOp needs _atkList to be
        /// non-empty whenever it restarts the sequence.
        /// </summary>
        public void Init(List<short> _atkList, bool _useRandomSkillCD, List<int> skillIds,
            UnitAction_config actionInfo,
            Unit_config unitInfo,
            bool _preOperateEnabled,
            JDRUnit.ControlBy _controy_by,
            float _skillComboRevise)
        {
            AtkIndexList = _atkList;
            useRandomSkillCD = _useRandomSkillCD;
            active_skill_ids = skillIds;
            this.actionInfo = actionInfo;
            info = unitInfo;
            preOperateEnabled = _preOperateEnabled;
            control_by = _controy_by;
            skillComboRevise = _skillComboRevise;
        }
        #region 注册事件

        private Func<bool> TryRoll = null;
        private Func<bool> TryDef = null;
        private Action<int> TagInOut = null;
        private Action AjustCurOpDir = null;
        private Action SelectTargetUpdate = null;
        private Action<float, float> SetDirTarget = null;

        private Action OnReleaseOperation = null;
        private Func<int, bool> ReleaseSkill = null;

        private Func<GVector3> GetPos = null;
        private Func<JDRUnit.State> GetState = null;
        private Func<int> GetCurSkillId = null;
        private Func<bool> IsStructMove = null;
        private Func<int, float> GetCoolStartTime = null;
        private Func<int, float> GetCoolTime = null;
        private Func<float> GetTimeSinceLevelLoad = null;
        private Func<int, bool> CheckSkillEnergy = null;

        private Func<bool> IsHasTarBest = null;
        private Func<bool> IsTarBestIsHero = null;
        private Func<GVector3> GetTarBestPos = null;

        #endregion

        public Unit_config info = null;
        public UnitAction_config actionInfo = null;

        /// <summary>
        /// 普攻序列
        /// </summary>
        List<short> AtkIndexList = null;
        public List<int> active_skill_ids = null;
        bool isMaintainAni = false;
        /// <summary>
        /// Absolute time on the level-load clock from which the next combo step may fire; 0 means
        /// no combo window is open.
        /// </summary>
        private float timeToCombo = 0;
        private JDRUnit.PlayerOperation curOpRequest = JDRUnit.PlayerOperation.None;
        /// <summary>
        /// Skill id waiting to be released; -1 means nothing is pending.
        /// </summary>
        private int mustAttackSkillId { get; set; } //预输入Op,转为技能指令

        public void ClearState()
        {
            mustAttackSkillId = -1;
        }

        public void SetAtk(int id)
        {
            mustAttackSkillId = id;
        }

        /// <summary>
        /// Example: with length 0.5 at level time 10, a combo may fire from 10.5 onward.
        /// </summary>
        public void SetTimeToCombo(float length)
        {
            timeToCombo = length + GetTimeSinceLevelLoad();
        }

        public void ResetCombo()
        {
            timeToCombo = 0;
        }
        /// <summary>
        /// withoutOp true skips turning the current request into a skill. Only the Normal and
        /// Attack states can release, and only the Attack state is held to the combo window.
        /// </summary>
        public bool CheckAtk(bool withoutOp)
        {
            if (!withoutOp)
            {
                OpUpdate();
            }
            //先做输入操作判断
            if (GetState() == JDRUnit.State.Normal)
            {
                return SkillUpdate(true);
            }
            else if (GetState() == JDRUnit.State.Attack)
            {
                return SkillUpdate(false);
            }
            return false;
        }
        public void SetOperator(JDRUnit.PlayerOperation op) { curOpRequest = op; }
        public JDRUnit.PlayerOperation GetOperator() { return curOpRequest; }

        #region 操作计算

        public void BreakMaintain()
        {
        }

        public float GetGetElpasedTime()
        {
            return 0;
        }

        /// <summary>
        /// 当前时间是否能连续操作，或者发动下一次技能
        /// </summary>
        /// <returns></returns>
        public bool IsCanUseSkillTime()
        {
            // In Attack state a combo needs an open window whose start time has been reached.
            // Every other state except Normal is refused.
            if (GetState() == JDRUnit.State.Attack)
            {
                if (timeToCombo <= 0) { return false; }

                if (GetTimeSinceLevelLoad() < timeToCombo) { return false; }
            }
            else if (GetState() != JDRUnit.State.Normal)
            { 
                return false; 
            }
            return true;
        }

        /// <summary>
        /// A None request fires the release callback first and then falls through to the checks
        /// below.
        /// </summary>
        public void OpUpdate()
        {
            if (JDRUnit.PlayerOperation.None == curOpRequest)
            {
                ReleaseOperation();
            }

            // Any operation except Atk is ignored while the unit is out of Normal state and no
            // combo window is open.
            if (curOpRequest != JDRUnit.PlayerOperation.Atk && GetState() != JDRUnit.State.Normal && timeToCombo == 0) //非普攻操作,并且非正常攻击状态,如果不在连招计时范围内一定不能操作
            {
                return;
            }
            MaintainOperation(curOpRequest);
            switch (curOpRequest)
            {
                case JDRUnit.PlayerOperation.Atk:
                    // With pre-input on and user control, Atk, Roll and Def are not handled here,
                    // and Roll and Def stay as the current request.
                    if (preOperateEnabled && Controy_By == JDRUnit.ControlBy.User)
                    {
                        break;
                    }
                    {
                        CheckMustAtkOp();
                    }
                    break;
                case JDRUnit.PlayerOperation.SkillA:
                case JDRUnit.PlayerOperation.SkillB:
                case JDRUnit.PlayerOperation.SkillC:
                    {
                        CheckSkillOp(curOpRequest);
                    }
                    break;
                case JDRUnit.PlayerOperation.Roll:
                    {
                        if (preOperateEnabled && Controy_By == JDRUnit.ControlBy.User)
                        {
                            break;
                        }
                        SetOperator(JDRUnit.PlayerOperation.None);
                        TryRoll();
                        break;
                    }
                case JDRUnit.PlayerOperation.Def:
                    {
                        if (preOperateEnabled && Controy_By == JDRUnit.ControlBy.User)
                        {
                            break;
                        }
                        SetOperator(JDRUnit.PlayerOperation.None);
                        TryDef();
                        break;
                    }
                // Tag requests are cleared before the callback, so each one fires only once;
                // TagToA maps to 1 and TagToB to 2.
                case JDRUnit.PlayerOperation.TagToA:
                    {
                        SetOperator(JDRUnit.PlayerOperation.None);
                        TagInOut(1);
                        break;
                    }
                case JDRUnit.PlayerOperation.TagToB:
                    {
                        SetOperator(JDRUnit.PlayerOperation.None);
                        TagInOut(2);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Looks for the current skill in the attack sequence and picks its successor. The loop
        /// stops one short of the end, so the last entry has none. Example: with sequence
        /// [101,102,103], current skill 102 and an open window, 103 becomes pending. With no
        /// successor or no window, in Normal state or during a window, the sequence restarts at its
        /// first entry unless the current skill is itself an attack. Returns whatever is pending
        /// afterwards.
        /// </summary>
        public int CheckMustAtkOp()
        {
            List<short> AtkIndexList = this.AtkIndexList;
            int nextId = -1;
            for (int i = 0; i < AtkIndexList.Count - 1; i++)
            {
                if (AtkIndexList[i] == GetCurSkillId())
                {
                    nextId = AtkIndexList[i + 1];
                    break;
                }
            }
            if (timeToCombo > 0 && nextId >= 0)
            {
                mustAttackSkillId = nextId;
            }
            else if (GetState() == JDRUnit.State.Normal || timeToCombo > 0)
            {
                if (!EnableAtk(GetCurSkillId()))
                {
                    mustAttackSkillId = AtkIndexList[0];
                }
            }
            return mustAttackSkillId;
        }

        public int CheckSkillOp(JDRUnit.PlayerOperation Op)
        {
            // SkillA, SkillB and SkillC map to indexes 0, 1 and 2, so these enum values must stay
            // consecutive. Non-heroes pass as AI, which skips the energy check. An index beyond
            // active_skill_ids returns -1.
            int index = (int)Op - (int)JDRUnit.PlayerOperation.SkillA;
            //1 check index enable
            if (index < 0 || index >= active_skill_ids.Count) { return -1; }

            //2 check enable
            if (!CheckUseSkill(active_skill_ids[index], !IsHero)) { return -1; }

            mustAttackSkillId = active_skill_ids[index];
            return mustAttackSkillId;
        }


        /// <summary>
        /// 释放技能
        /// </summary>
        /// <param name="skillID"></param>
        /// <param name="isAI">非AI（由玩家操作)需要检查能量</param>
        /// <returns></returns>
        public bool CheckUseSkill(int skillID, bool isAI = true)
        {
            // Heavy actions and struct moves accept any skill at once, bypassing every later
            // check.
            if (actionInfo.heavy || IsStructMove())
            {
                return true;
            }

            if (EnableAtk(skillID)) { return true; }

            if (!EnableSkill(skillID)) { return false; }

            float coolTime = GetCoolTime(skillID);

            // The random cooldown is drawn again on every call and only for cooldowns of 4 or
            // more. For example, a cooldown of 8 becomes a value between 4 and 8.
            if (useRandomSkillCD)
            {
                if (coolTime >= 4)
                {
                    coolTime = Randomer.Range(coolTime / 2, coolTime);
                }
            }

            // Example: start 20 and cooldown 5 still block at level time 25, because the
            // comparison is >=.
            if (GetCoolStartTime(skillID) + coolTime >= GetTimeSinceLevelLoad())
            {
                return false;
            }

            // Energy is enforced only when the caller is not AI.
            if (!CheckSkillEnergy(skillID) && !isAI) { return false; }
            return true;
        }

        /// <summary>
        /// 执行技能更新
        /// </summary>
        /// <returns></returns>
        public bool SkillUpdate(bool isNormalState, bool summon = false)
        {
            // summon true skips CheckUseSkill but still applies the combo window.
            if (mustAttackSkillId < 0) { return false; }

            if (!summon && !CheckUseSkill(mustAttackSkillId, !IsHero))
            {
                return false;
            }

            if (!isNormalState)
            {
                // A closed window in Attack state discards the pending skill, not just delays it.
                if (timeToCombo <= 0)
                {
                    mustAttackSkillId = -1;
                    return false;
                }
                // Example: with timeToCombo 10.5 and revise 0.1, release is allowed from level
                // time 10.4.
                if (GetTimeSinceLevelLoad() < timeToCombo - SkillComboRevise) //连招限制
                {
                    return false;
                }
            }
            else
            {
                AjustCurOpDir();
                //旋转目标角
            }

            // Clearing the window here means one window allows only one combo step.
            timeToCombo = 0;

            SelectTargetUpdate();

            float angle = 0;
            float forceScale = 0;

            if (IsHasTarBest())
            {
                GVector3 tarDir = GetTarBestPos() - GetPos();
                tarDir.y = 0;
                tarDir.Normalize();

                // Heading in degrees from +z, increasing toward +x. (1,0,0) gives acos(0)=90, so
                // 90; (-1,0,0) gives 90 with x not positive, so 360-90=270.
                float front = Mathf.Acos(tarDir.z) * 180 / Mathf.PI;
                angle = tarDir.x > 0 ? front : 360 - front;
                forceScale = 1;
            }
            // With a static angle and a hero target, an attack other than the first of the
            // sequence keeps its current facing, because forceScale is zeroed.
            if (actionInfo.static_angle) // 静止方向
            {
                if (!IsHasTarBest() || !IsTarBestIsHero()) { ; }
                else if (EnableAtk(mustAttackSkillId)) //平A
                {
                    if (AtkIndexList[0] == mustAttackSkillId) {  }
                    else
                    {
                        forceScale = 0;
                    }
                }
            }

            // Facing is set only when a target was found and turning was not suppressed.
            if (forceScale > 0)
            {
                SetDirTarget(angle, forceScale);
            }

            // The pending id is cleared and true is returned whatever ReleaseSkill reports.
            ReleaseSkill(mustAttackSkillId);
            mustAttackSkillId = -1;
            return true;
        }

        #endregion

        #region 功能函数
        public void ReleaseOperation()
        {
            isMaintainAni = false;
            OnReleaseOperation();
        }

        public void MaintainOperation(JDRUnit.PlayerOperation op)
        {
            isMaintainAni = true;
        }

        /// <summary>
        /// Heroes are unit ids below 1000; they are treated as non-AI, so their energy is checked.
        /// </summary>
        public bool IsHero
        {
            get { return info.UnitID < 1000; }
        }
        #endregion

        #region 全局函数
        /// <summary>
        /// The range test relies on SkillA through SkillC being consecutive enum values.
        /// </summary>
        public static bool IsAtkOp(JDRUnit.PlayerOperation op)
        {
            return op == JDRUnit.PlayerOperation.Atk || (op >= JDRUnit.PlayerOperation.SkillA && op <= JDRUnit.PlayerOperation.SkillC);
        }

        public static bool IsTagOp(JDRUnit.PlayerOperation op)
        {
            return op == JDRUnit.PlayerOperation.TagToA || op == JDRUnit.PlayerOperation.TagToB;
        }

        #endregion

        /// <summary>
        /// Every delegate must be set before OpUpdate, CheckAtk, SkillUpdate or SetTimeToCombo
        /// runs, since they are called without null checks.
        /// </summary>
        public void InitInterface(Func<bool> _TryRoll,
            Func<bool> _TryDef,
            Action<int> _TagInOut,
            Action _AjustCurOpDir,
            Action _SelectTargetUpdate,
            Action<float, float> _SetDirTarget,
            Action _OnReleaseOperation,
            Func<int, bool> _ReleaseSkill,
            Func<GVector3> _GetPos,
            Func<JDRUnit.State> _GetState,
            Func<int> _GetCurSkillId,
            Func<bool> _IsStructMove,
            Func<int, bool> _EnableAtk,
            Func<int, bool> _EnableSkill,
            Func<int, float> _GetCoolStartTime,
            Func<int, float> _GetCoolTime,
            Func<float> _GetTimeSinceLevelLoad,
            Func<int, bool> _CheckSkillEnergy,

            Func<bool> _IsHasTarBest,
            Func<bool> _IsTarBestIsHero,
            Func<GVector3> _GetTarBestPos
            )
        {
            TryRoll = _TryRoll;
            TryDef = _TryDef;
            TagInOut = _TagInOut;
            AjustCurOpDir = _AjustCurOpDir;
            SelectTargetUpdate = _SelectTargetUpdate;
            SetDirTarget = _SetDirTarget;
            ReleaseSkill = _ReleaseSkill;
            OnReleaseOperation = _OnReleaseOperation;
            GetPos = _GetPos;
            GetState = _GetState;
            GetCurSkillId = _GetCurSkillId;
            IsStructMove = _IsStructMove;
            EnableAtk = _EnableAtk;
            EnableSkill = _EnableSkill;
            GetCoolStartTime = _GetCoolStartTime;
            GetCoolTime = _GetCoolTime;
            GetTimeSinceLevelLoad = _GetTimeSinceLevelLoad;
            CheckSkillEnergy = _CheckSkillEnergy;

            IsHasTarBest = _IsHasTarBest;
            IsTarBestIsHero = _IsTarBestIsHero;
            GetTarBestPos = _GetTarBestPos;
        }

        #region 缓存Clear
        /// <summary>
        /// Resets configuration and per-use state for pooling; the delegates set by InitInterface
        /// are kept.
        /// </summary>
        public void PoolClear()
        {
            info = null;
            actionInfo = null;
            AtkIndexList = null;
            active_skill_ids = null;
            useRandomSkillCD = false;
            isMaintainAni = false;
            timeToCombo = 0;
            if(infoOperationState != null) infoOperationState.Clear();
            curOpRequest =  JDRUnit.PlayerOperation.None;
            mustAttackSkillId = 0;
            preOperateTime = 0;
            preOperateEnabled = false;
            skillComboRevise = 0;
            control_by = JDRUnit.ControlBy.None;            
        }
        #endregion

    }
}
