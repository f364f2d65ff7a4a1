/*
 * Behavior-tree action bound to AIButtonInputTreeNode through TreeNodeParse; each run ends at once
 * with a single Failure, so any sequence that reaches it stops there.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI;
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{    
	[TreeNodeParse(typeof(AIButtonInputTreeNode))]
	public class AIButtonInputActionComposite : ActionComposite<AIButtonInputTreeNode>, ITreeNodeHandle
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            yield return RunStatus.Failure;
        }
    }
}
