/*
 * Checks whether the blackboard target still resolves to a unit that is not null, not dead,
 * enabled and not untargetable by the character, without changing the blackboard. It succeeds on
 * the first tick if so and fails otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;


namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(ExistTagetActionNode))]
    public class ExistTargetActionComposite : ActionComposite<ExistTagetActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            int target = -1;
            if (AITreeRoot.TryGetTarget(treeRoot, out target))
            {
                JDRUnit targetObj = treeRoot.Perception.State.Get<JDRUnit>(target);
                // A missing target index and a target failing any of these checks both reach the
                // same Failure below.
                if (targetObj != null && !targetObj.Died() && targetObj.Enable && !targetObj.UnTargetable(treeRoot.Character))
                {
                    if (context.EnableDebug) this.Attach("target", targetObj);
                    yield return RunStatus.Success;
                    yield break;
                }
            }

            yield return RunStatus.Failure;
        }
    }
}
