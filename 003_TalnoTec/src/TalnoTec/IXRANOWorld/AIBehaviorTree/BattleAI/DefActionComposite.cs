/*
 * Puts the character into a defend action if it can roll. It reports Running while its state stays
 * Def and Success once the state changes; Stop clears the operator if the node is cut off
 * mid-action.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using CoreMath;

using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(DefActionNode))]
    public class DefActionComposite : ActionComposite<DefActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            JDRUnit Character = treeRoot.Character;

            // When IsCanRoll is false the node fails on its first tick without touching the
            // operator.
            if(!Character.IsCanRoll())
            {
                yield return RunStatus.Failure;
                yield break;
            }

            Character.SetOperator(JDRUnit.PlayerOperation.Def, GVector3.zero);

            // Three Running ticks pass before the state is first polled, so the Def check does not
            // run on the same tick as SetOperator.
            yield return RunStatus.Running;
            yield return RunStatus.Running;
            yield return RunStatus.Running;

            for (;Character.state == JDRUnit.State.Def;)
            {
                yield return RunStatus.Running;
            }

            yield return RunStatus.Success;
        }

        public override void Stop(ITreeRoot context)
        {

            // Only a node interrupted while Running resets the operator to None; a finished or
            // failed node leaves it unchanged.
            if (LastStatus == RunStatus.Running)
            {
                AITreeRoot treeRoot = context as AITreeRoot;
                JDRUnit Character = treeRoot.Character;
                Character.SetOperator(JDRUnit.PlayerOperation.None, GVector3.zero);
            }

            base.Stop(context);
        }
    }
}
