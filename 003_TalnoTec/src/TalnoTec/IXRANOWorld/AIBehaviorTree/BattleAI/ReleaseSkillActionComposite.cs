/*
 * Runs a skill for an AI-controlled character as a behavior-tree action that yields one RunStatus
 * per tick. Execute resolves the skill id and, when it is needed, a target, and fails on any check
 * that does not pass. It then optionally turns the owner toward the target and releases the skill.
 * After that it waits a fixed time, and optionally until the skill ends, steering toward the
 * target meanwhile. The current skill and the haveMove flag are shared with Start, Stop and
 * PoolClear, which reset them so that an interrupted or pooled node stops the skill and any
 * movement it started.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using CoreMath;
using EngineCore;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    /// <summary>
    /// 释放技能行为
    /// </summary>
    [TreeNodeParse(typeof(ReleaseSkillActionNode))]
    public class ReleaseSkillActionComposite : ActionComposite<ReleaseSkillActionNode>, ITreeNodeHandle
    {
        /// <summary>
        /// Set while the chase loop has told the owner to move; Stop, PoolClear and the end of
        /// Execute use it to call StopMove only for movement this node started.
        /// </summary>
        private bool haveMove = false;
        /// <summary>
        /// Skill instance returned by ReleaseSkill; Stop destroys it when the node is interrupted
        /// while the skill is not idle.
        /// </summary>
        JDRSkill current;
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var ai = context as AITreeRoot;
            var owner = ai.Character;
            // Starts at -1, so a ValueOf matching neither case, or a negative configured id, fails
            // the skill id check further down.
            int skillId = -1;
            switch (Node.ValueOf)
            {
                case SkillIDValueOf.Blackbroad:
                    {
                        // A failed blackboard lookup ends the node at once with Failure.
                        if (!ai.TryGetSkillID(out skillId))
                        {
                            if (context.EnableDebug) Attach("failure", "no found  in blackbroad");
                            yield return RunStatus.Failure;
                            yield break;
                        }
                        break;
                    }
                case SkillIDValueOf.TreeNodeConfigValue:
                    skillId = Node.SkillID;
                    break;
            }



            JDRUnit target = null;
            GVector3 hidr = GVector3.zero;
            // A target is resolved only when it will be chased or faced; otherwise target stays
            // null and the skill is released without one.
            if (Node.CloseTarget || Node.faceToTarget)
            {
                int targetId = -1;
                ai.TryGetTarget(out targetId);
                if (targetId < 0)
                {
                    if (context.EnableDebug) Attach("failure", "no found target index");
                    yield return RunStatus.Failure;
                    yield break;
                }
                // The target must exist, be enabled, be alive and be targetable by the owner; any
                // other case fails before the skill id is even checked.
                target = ai.Perception.State[targetId] as JDRUnit;
                if (target == null || !target.Enable || target.Died() || target.UnTargetable(owner))
                {
                    if (context.EnableDebug) Attach("failure", "target no enable!");
                    yield return RunStatus.Failure;
                    yield break;
                }
            }


            if (skillId < 0)
            {
                if (context.EnableDebug) Attach("failure", "skill id less 0!");
                yield return RunStatus.Failure;
                yield break;
            }


            if (owner.IsAvoidUnableState())
            {
                if (context.EnableDebug) Attach("failure", "unit IsAvoidUnableState()!");
                yield return RunStatus.Failure;
                yield break;
            }

            // IgnoreCheck skips both the usability check and the wait below, while IgnoreCd skips
            // only CheckUseSkill.
            if (!Node.IgnoreCheck)
            {

                if (!Node.IgnoreCd)
                {
                    if (!owner.CheckUseSkill(skillId))
                    {
                        if (context.EnableDebug) Attach("failure", "CheckUseSkill false");
                        yield return RunStatus.Failure;
                        yield break;
                    }
                }

                // Waits tick by tick instead of failing, so the node stays Running until the owner
                // may cast.
                while (!owner.IsCanUseSkillTime())
                {
                    yield return RunStatus.Running;
                }
            }

            owner.isMaintainAni = true;

            // Faces the target, rotated by offsetAngle about the up axis; the offset is converted
            // through int before it is used.
            if (Node.faceToTarget && target != null)
            {
                float angle = (int)Node.offsetAngle;
                if (context.EnableDebug) Attach("offset", angle);
                var dir = target.ElementView.GetPosistion() - owner.ElementView.GetPosistion();
                // Skipped when both positions coincide, because a zero vector has no direction to
                // normalise.
                if (dir.sqrMagnitude > 0)
                {
                    dir *= GQuaternion.AxisAngle(angle, GVector3.up);
                    dir.Normalize();
                    owner.ElementView.SetDir(dir);
                }
            }
            // aiTarget is set before ReleaseSkill and cleared again if the release fails, so a
            // failed cast leaves no target behind.
            owner.aiTarget = target;
            if (!owner.ReleaseSkill(skillId, out current))
            {
                owner.aiTarget = null;
                yield return RunStatus.Failure;
                yield break;
            }
            else
            {
                // Stamps this node's hash code on the released skill instance, then reports
                // Running for the release tick.
                current.AIHashCode = GetHashCode();
                yield return RunStatus.Running;
            }
            // The wait is measured from the tick after the release; for example, with a converted
            // waittime of 0.5 the node stays Running until ai.Time exceeds oldtime + 0.5.
            var oldtime = ai.Time;
            float waittime = Node.mustWaitTime.MilToSecond();
            if (context.EnableDebug) Attach("mustwaittime", waittime);
            if (waittime > 0)
            {
                while (oldtime + waittime > ai.Time)
                {
                    yield return RunStatus.Running;
                }
            }
            // Charging gets only one extra Running tick here; this is not a loop.
            if (owner.IsCharging())
            {
                yield return RunStatus.Running;
            }
            // Starting half a second back makes the first redirect due as soon as ai.Time moves
            // past its current value.
            float lastsetpostion = ai.Time - 0.5f;
            bool ismove = false;
            if (Node.IsWaitingEnd)
            {
                while (current && !current.IsEnd())
                {
                    // Chases only while every condition holds; otherwise the else branch stops any
                    // movement this loop started.
                    if (Node.CloseTarget && owner.IsCanMove() && owner.CanFreeMove() && target != null && !target.Died())
                    {
                        hidr = target.ElementView.GetPosistion() - owner.ElementView.GetPosistion();
                        // Within 1 unit the owner stops, but only if this loop set it moving.
                        if (hidr.magnitude < 1)
                        {
                            if (ismove)
                            {
                                ismove = false;
                                haveMove = false;
                                owner.StopMove();
                            }
                        }
                        else if (lastsetpostion + 0.5f < ai.Time)
                        {
                            // Redirects at most every 0.5 seconds; for example, at a distance of 3
                            // the owner is sent along the normalised owner-to-target direction.
                            lastsetpostion = ai.Time;
                            hidr = target.ElementView.GetPosistion() - owner.ElementView.GetPosistion();
                            // Rechecks the distance just before moving, so a distance of exactly 1
                            // neither stops nor moves the owner.
                            if (hidr.magnitude > 1)
                            {
                                haveMove = true;
                                hidr.Normalize();
                                ismove = true;
                                owner.SetMoveDir(hidr, owner.ElementView.GetPosistion(), false);
                            }
                        }
                    }
                    else
                    {
                        if (haveMove)
                        {
                            owner.StopMove();
                            haveMove = false;
                            ismove = false;
                        }
                    }
                    yield return RunStatus.Running;
                }
            }
            // Clears leftover chase movement once the skill has ended or the wait was skipped,
            // before reporting Success.
            if (haveMove)
            {
                owner.StopMove();
            }
            yield return RunStatus.Success;
        }

        /// <summary>
        /// Resets per-run state before the base start, so a reused node begins with no skill and no
        /// movement.
        /// </summary>
        public override void Start(ITreeRoot context)
        {
            haveMove = false;
            current = null;
            base.Start(context);
        }

        public override void Stop(ITreeRoot context)
        {
            // Running at stop time means the node was interrupted mid-skill, so a non-idle skill
            // is destroyed and chase movement is halted; this failure note is attached whether or
            // not debug is enabled.
            if (LastStatus == RunStatus.Running)
            {
                if (current != null)
                {
                    if (!current.idle)
                    {
                        current.OnDestroy();
                    }
                }
                current = null;
                var ai = context as AITreeRoot;
                var owner = ai.Character;
                if (haveMove)
                {
                    owner.StopMove();
                }
                Attach("failure", "stoped");
            }
            // Cleared on every stop, whatever the last status was.
            current = null;
            haveMove = false;
            base.Stop(context);
        }

        public override void PoolInit(params object[] paras)
        {
            // Base initialisation runs only when isClear is set; otherwise the call does nothing.
            if (!isClear) return;
            base.PoolInit(paras);
        }

        public override void PoolClear()
        {
            base.PoolClear();

            // Drops the skill reference and the move flag so a reused instance carries neither
            // over.
            current = null;
            haveMove = false;
        }
    }

}
