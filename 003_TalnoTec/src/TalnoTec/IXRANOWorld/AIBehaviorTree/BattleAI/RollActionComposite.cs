/*
 * Makes the AI character roll in a direction chosen by the node, as a tick-by-tick behavior-tree
 * action. Execute checks that the owner can roll and builds a direction from one of three sources:
 * the target's facing, the owner's facing, or the owner-to-target vector. Each is rotated by
 * offsetAngle about the up axis. It then holds the Roll operation for three ticks, releases it and
 * waits for the Roll state to end. Stop clears the operation if the node is interrupted while
 * Running.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;
using Proto;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(RollActionNode))]
    public class RollActionComposite : ActionComposite<RollActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var ai = context as AITreeRoot;
            var owner = ai.Character;
            // Used unchanged if baseForward matches none of the cases.
            GVector3 forward = GVector3.forward;
            // The rotation is built once, before the roll check, and multiplied onto the right of
            // whichever direction is chosen.
            var toffset = GQuaternion.AxisAngle((int)Node.offsetAngle, GVector3.up);
            if (!owner.IsCanRoll())
            {
                yield return RunStatus.Failure;
                yield break;
            }
            switch (Node.baseForward)
            {
                case BaseMoveForwardType.TargetForward:
                    int targetpos = 0;
                    // The target must be on the blackboard and in perception, enabled, alive and
                    // targetable by the owner, or the node fails without rolling.
                    if (!ai.TryGetTarget(out targetpos))
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    var target = ai.Perception.State.Get<JDRUnit>(targetpos);
                    if (target == null || !target.Enable || target.Died() || target.UnTargetable(owner))
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    var dr = target.ElementView.GetDir();
                    // Rolls along the target's own facing, rotated by the offset.
                    forward = dr * toffset;
                    target = null;
                    break;
                case BaseMoveForwardType.OwnerForward:
                    forward = owner.ElementView.GetDir() * toffset;
                    break;
                case BaseMoveForwardType.ForwardOfTarget:
                    int targetpos1 = 0;
                    if (!ai.TryGetTarget(out targetpos1))
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    var target1 = ai.Perception.State.Get<JDRUnit>(targetpos1);
                    if (target1 == null || !target1.Enable || target1.Died() || target1.UnTargetable(owner))
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    // The owner-to-target vector is rotated without being normalised first.
                    var hidr = target1.ElementView.GetPosistion() - owner.ElementView.GetPosistion();
                    forward = hidr * toffset;
                    target1 = null;
                    break;
            }
            // The roll operation is held for three ticks and then released; the node keeps Running
            // until the owner leaves the Roll state.
            owner.SetOperator(JDRUnit.PlayerOperation.Roll, forward);
            yield return RunStatus.Running;
            yield return RunStatus.Running;
            yield return RunStatus.Running;
            owner.SetOperator(JDRUnit.PlayerOperation.None, GVector3.zero, false);
            while (owner.state == JDRUnit.State.Roll)
            {
                yield return RunStatus.Running;
            }
            yield return RunStatus.Success;
        }

        public override void Stop(ITreeRoot context)
        {
            // Interrupted while Running, so the roll operation set by Execute is cleared.
            if (LastStatus == RunStatus.Running)
            {
                var ai = context as AITreeRoot;
                var owner = ai.Character;
                owner.SetOperator(JDRUnit.PlayerOperation.None, GVector3.zero, false);
            }
            base.Stop(context);
        }
    }
}
