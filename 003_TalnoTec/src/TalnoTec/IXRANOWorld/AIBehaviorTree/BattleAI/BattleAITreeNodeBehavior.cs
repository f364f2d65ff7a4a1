/*
 * Holds behavior-tree action composites that a battle AI character runs: one checks the range type
 * of a target's current skill, and three steer the character with `SetMoveDir`. Each `Execute` is
 * an iterator: it yields one `RunStatus` per tick and reads live state from the `AITreeRoot`
 * context on every step, so position, time and target are always current. The three movers work
 * the same way. They return `Failure` or `Success` early when the character cannot move or the
 * target is gone, and otherwise yield `Running` while they keep resending a direction. The two
 * composites that override `Stop` call `StopMove` when they are halted while `Running`, so an
 * interrupted move does not leave the character walking.
 */
using BehaviorTree;
using CoreMath;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    /// <summary>
    /// Succeeds or fails depending on whether the range type in the resolved target's current skill
    /// config equals the node's `rangeTypeOfSkill`. It ends in a single tick and never yields
    /// `Running`.
    /// </summary>
    [TreeNodeParse(typeof(LastSkillRangeTypeActionNode))]
    //判断上个释放技能的范围类型
    public class LastSkillRangeTypeActionComposite : ActionComposite<LastSkillRangeTypeActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var treeContext = context as AITreeRoot;
            // The `Character` value is only an initial value, because `TryGetTarget` overwrites
            // `target` through its out parameter.
            var target = treeContext.Character;
            if(!treeContext.TryGetTarget(Node.target,out target))
            {
                if(context.EnableDebug)
                    Attach("failure", "no found target");
                yield return RunStatus.Failure;
                yield break;
            }
          
            if(context.EnableDebug)
            Attach("eventTarget", target);

            // `CurSkill` is read from the resolved target, not from the AI's own character, so the
            // node can inspect whatever skill another unit is casting.
            var lastcurSkill = target.CurSkill;
            if (lastcurSkill == null)
            {
                yield return RunStatus.Failure;
                yield break;
            }
            if (context.EnableDebug)
                Attach("currentskill", lastcurSkill);
            var skillCfg = lastcurSkill.Config;

            if (skillCfg == null)
            {
                yield return RunStatus.Failure;
                yield break;
            }

            if (context.EnableDebug)
            {
                Attach("rangetype", skillCfg.RangeType);
                Attach("noderangetype", (int)Node.rangeTypeOfSkill);
            }
            
            // Casts 0 for a match and 1 for a mismatch straight to `RunStatus`, so the result
            // depends on the enum's underlying numbering.
            yield return (RunStatus)(skillCfg.RangeType == (int)Node.rangeTypeOfSkill?0:1);
        }
    }

    /// <summary>
    /// Follows `treeContext.MoveDir` for as long as it stays non-null and its squared length is
    /// above 0.01, then sends a zero direction and succeeds.
    /// </summary>
    [TreeNodeParse(typeof(MoveActionNode))]
    public class MoveActionCompoiste : ActionComposite<MoveActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var treeContext = context as AITreeRoot;
            var c = treeContext.Character;

            // Remembers the last direction sent, so an unchanged `MoveDir` does not resend
            // `SetMoveDir` on every tick.
            GVector3? lastDir = null;
            
            //移动方向为空
            if(treeContext.MoveDir == null)
            {
                yield return RunStatus.Failure;
                yield break;
            }

            //该角色不可移动
            if(!c.IsCanMove())
            {
                yield return RunStatus.Failure;
                yield break;
            }

            // `MoveDir` is read again on each tick, so other nodes can steer or stop this move by
            // changing or clearing it. For example, a direction of (0.05, 0, 0.05) has a squared
            // length of 0.005, which ends the loop.
            while (treeContext.MoveDir != null && treeContext.MoveDir.Value.sqrMagnitude > 0.01f)
            {
                //方向一致且在移动中，此时不重复设置移动方向
                if(lastDir != null && lastDir == treeContext.MoveDir.Value)
                {
                    // `continue` comes after the yield, so the unchanged-direction path still
                    // gives up one tick before it checks the loop condition again.
                    yield return RunStatus.Running;
                    continue;
                }
                   
                //设置移动方向
                if(!c.IsCanMove())
                {
                    // `IsCanMove` is checked again only when the direction changes, so a character
                    // that becomes immobile while the direction stays the same keeps yielding
                    // `Running`.
                    yield return RunStatus.Failure;
                    yield break;
                }

                lastDir = treeContext.MoveDir.Value;
                c.SetMoveDir(treeContext.MoveDir.Value, c.ElementView.GetPosistion(), false);
                yield return RunStatus.Running;
            }

            // Sends a zero direction instead of calling `StopMove`, so the halt goes through the
            // same `SetMoveDir` path as the earlier steps.
            c.SetMoveDir(GVector3.zero, c.ElementView.GetPosistion(), false);
            yield return RunStatus.Success;
        }
    }

    //移动离开该点
    [TreeNodeParse(typeof(MoveAwayActionNode))]
    public class MoveAwayActionComposite : ActionComposite<MoveAwayActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var treenode = Node as MoveAwayActionNode;
            var treeContext = context as AITreeRoot;
            var c = treeContext.Character;

            var moveDir = GVector3.forward;//移动方向
            // The offset rotation about the up axis is built once. Every direction mode below
            // multiplies its base vector by it.
            var offsetRot = GQuaternion.AxisAngle(treenode.offsetAngle, GVector3.up);//偏移角度

            var originPos = c.ElementView.GetPosistion();//起始位置
            var originTime = treeContext.Time;//当前时间
            var lastMoveDirTime = originTime;//上次修正方向的时间
            var moveTerminate = false;//移动终止标记
            // Distance and duration both come from the same `moveParams` field, converted by
            // `CMToM` and `MilToSecond`. Only one of them is used, depending on `moveType`.
            var moveDis = treenode.moveParams.CMToM();//移动距离
            var moveTime = treenode.moveParams.MilToSecond();//移动时间
            var originDir = c.ElementView.GetDir();//起始方向
            var targetIndex = 0;
            JDRUnit targetRole = null;
            // The target is resolved once at the start. If no index is found, `targetRole` stays
            // null and any target-based mode ends the move.
            if (AITreeRoot.TryGetTarget(treeContext, out targetIndex, false))
            {
                targetRole = treeContext.Perception.State.Get<JDRUnit>(targetIndex);
            }

            while (!moveTerminate)
            {
                var deadEnd = false;
                // The direction is recomputed in cycles. The inner loop below keeps one direction
                // until 0.5 time units have passed since this timestamp, then the outer loop picks
                // a new one.
                lastMoveDirTime = treeContext.Time;
                switch (treenode.baseForward)
                {
                    // Moves along the direction the target is facing, rotated by the offset.
                    case BaseMoveForwardType.TargetForward://目标正向
                        if (targetRole == null || targetRole.Died() || !targetRole.Enable || targetRole.UnTargetable(c))
                        {
                            moveTerminate = true;
                            deadEnd = true;
                        }
                        else
                        {
                            var tempTargetDir = targetRole.ElementView.GetDir();
                            moveDir = tempTargetDir * offsetRot;
                        }
                        break;
                    // Uses the character's facing captured at the start, so this mode never
                    // changes direction during the move.
                    case BaseMoveForwardType.OwnerForward://自身正向
                        moveDir = originDir * offsetRot;
                        break;
                    // Moves along the vector from the character to the target, rotated by the
                    // offset. With an offset of 0 the character walks straight at the target.
                    case BaseMoveForwardType.ForwardOfTarget://目标朝向
                        if (targetRole == null || targetRole.Died() || !targetRole.Enable || targetRole.UnTargetable(c))
                        {
                            moveTerminate = true;
                            deadEnd = true;
                        }
                        else
                        {
                            var diffPos = targetRole.ElementView.GetPosistion() - c.ElementView.GetPosistion();
                            moveDir = diffPos * offsetRot;
                        }
                        break;
                }

                //该角色不可移动
                if (!c.IsCanMove())
                {
                    // Being unable to move counts as `Success` here, unlike in the other movers,
                    // where it counts as `Failure`.
                    yield return RunStatus.Success;
                    yield break;
                }

                // Drops the vertical part and normalizes, so the move stays on the ground plane.
                // `moveNegative` is passed on as is.
                c.SetMoveDir(new GVector3(moveDir.x, 0, moveDir.z).normalized, c.ElementView.GetPosistion(), treenode.moveNegative);

                while (lastMoveDirTime + 0.5f > treeContext.Time && !deadEnd)
                {
                    switch (treenode.moveType)
                    {
                        // The distance is measured from the start position, not along the path
                        // taken. With `moveDis` 3, the move ends on the first tick where the
                        // straight-line displacement is more than 3.
                        case MoveType.FixedDistance://固定距离终止
                            if (GVector3.Distance(originPos, c.ElementView.GetPosistion()) > moveDis)
                            {
                                moveTerminate = true;
                                deadEnd = true;
                            }
                            break;
                        // With `originTime` 10 and `moveTime` 2, the move ends on the first check
                        // after the time passes 12.
                        case MoveType.FixedTime://固定时间终止
                            if (originTime + moveTime < treeContext.Time)
                            {
                                moveTerminate = true;
                                deadEnd = true;
                            }
                            break;
                        // Ends once the character is farther than `moveDis` from the target, or
                        // once the target stops being valid.
                        case MoveType.DistanceOfTarget://目标距离终止
                            if (targetRole == null || targetRole.Died() || !targetRole.Enable || targetRole.UnTargetable(c))
                            {
                                moveTerminate = true;
                                deadEnd = true;
                            }
                            else if (GVector3.Distance(targetRole.ElementView.GetPosistion(), c.ElementView.GetPosistion()) > moveDis)
                            {
                                moveTerminate = true;
                                deadEnd = true;
                            }
                            break;
                    }

                    yield return RunStatus.Running;
                }
            }

            // Runs after the outer loop ends for any reason other than the early `Success` taken
            // when the character cannot move, so the view is told to stop at its current position
            // and facing.
            c.ElementView.StopMove(c.ElementView.GetDir(), c.ElementView.GetPosistion());
            yield return RunStatus.Success;
        }

        /// <summary>
        /// Stops the movement only if the node was interrupted mid-run. A node that already
        /// finished has stopped on its own.
        /// </summary>
        public override void Stop(ITreeRoot context)
        {
            if(LastStatus == RunStatus.Running)
            {
                var treeContext = context as AITreeRoot;
                var c = treeContext.Character;
                c.ElementView.StopMove(c.ElementView.GetDir(), c.ElementView.GetPosistion());
            }
            base.Stop(context);
        }
    }

    [TreeNodeParse(typeof(MoveToTargetActionNode))]
    //向目标移动，注意只会移动合适距离
    public class MoveToTargetActionComposite : ActionComposite<MoveToTargetActionNode>
    {
        /// <summary>
        /// Walks toward the chosen target with an optional angle offset, one step per tick, until
        /// it reaches `stopDistance` or the direction vector becomes effectively zero.
        /// </summary>
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var treenode = Node as MoveToTargetActionNode;
            var treeContext = context as AITreeRoot;
            var role = treeContext.Character;
            
            //获取目标
            var selectIndex = -1;
            AITreeRoot.TryGetTarget(treeContext, out selectIndex, false);
            // `selectIndex` starts at -1, so if `TryGetTarget` does not set an index, the node
            // fails here.
            if(selectIndex<0)
            {
                if(context.EnableDebug)
                    Attach("failure", "no target index");
                yield return RunStatus.Failure;
                yield break;
            }

            var target = treeContext.Perception.State[selectIndex] as JDRUnit;

            //目标不存在，或死亡，或不可被目标
            if(target == null || (!target.Enable || target.Died()) || target.UnTargetable(role) )
            {
                if(context.EnableDebug)
                    Attach("failure", "no target");
                yield return RunStatus.Failure;
                yield break;
            }

            //移动方向偏移
            var offset = GQuaternion.AxisAngle(treenode.offsetAngle, GVector3.up);
            if(context.EnableDebug)
            Attach("offset", offset);

            //到此为止，也不表示停，有了后续的状态判定来进行表示
            var stopDistance = 0f;//停止距离
            // Only `TreeNodeConfigValue` sets a stop distance. Any other setting leaves it at 0,
            // so the walk ends only when the target's position is reached.
            switch (treenode.distanceValueOf)
            {
                case DistanceValueFrom.TreeNodeConfigValue://从节点配置的值获取
                    stopDistance = treenode.stopDistance.CMToM();
                    break;
            }

            //开始时间
            var originTime = treeContext.Time;
            //开始距离
            var originDis = GVector3.Distance(role.ElementView.GetPosistion(), target.ElementView.GetPosistion());
            //移动方向,初值给
            var moveDir = (target.ElementView.GetPosistion() - role.ElementView.GetPosistion());
            // Faces the target before the first move tick, without the offset.
            role.ElementView.SetDir(moveDir.normalized);
            //已发送移动方向
            var hasSendMoveMsg = false;
            // `originDis` is updated inside the loop after the checks, so this condition tests the
            // distance measured on the previous tick.
            while (originDis > stopDistance)
            {
                //目标不可战斗了
                if (!target.Enable || target.Died())
                {
                    yield return RunStatus.Failure;
                    yield break;
                }

                //无法移动了
                if (!role.IsCanMove())
                {
                    if (hasSendMoveMsg)
                    {
                        role.ElementView.StopMove(role.ElementView.GetDir(), role.ElementView.GetPosistion());
                    }
                    yield return RunStatus.Failure;
                    yield break;
                }

                originDis = GVector3.Distance(role.ElementView.GetPosistion(), target.ElementView.GetPosistion());
                // Applies the offset to the vector that points at the target. A non-zero angle
                // makes the path curve around the target instead of leading straight to it.
                moveDir = ((target.ElementView.GetPosistion() - role.ElementView.GetPosistion()))*offset;

                originTime = treeContext.Time;

                // If the target's position is almost the same as the character's, the loop stops
                // without sending a direction and the node succeeds.
                if (moveDir.sqrMagnitude > 1e-7)
                {
                    role.SetMoveDir(moveDir.normalized, role.ElementView.GetPosistion(), false);
                    hasSendMoveMsg = true;
                }
                else break;

                yield return RunStatus.Running;
            }

            // `StopMove` is called only if at least one direction was sent, so a node that ends at
            // once does not send a stop it never needed.
            if (hasSendMoveMsg)
            {
                role.ElementView.StopMove(role.ElementView.GetDir(), role.ElementView.GetPosistion());
            }

            yield return RunStatus.Success;
        }

        /// <summary>
        /// 环将结束，释放该角色的动作权限
        /// </summary>
        /// <param name="context"></param>
        public override void Stop(ITreeRoot context)
        {
            var treeContext = context as AITreeRoot;
            var role = treeContext.Character;
            if(LastStatus == RunStatus.Running)
            {
                role.ElementView.StopMove(role.ElementView.GetDir(), role.ElementView.GetPosistion());
            }
            base.Stop(context);
        }
    }
}
