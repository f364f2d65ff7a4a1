/*
 * Checks how many stacks of a configured buff sit on either the AI's own character or its current
 * blackboard target, and compares the count with a configured value. The target branch fails early
 * when no target is stored or the stored unit is missing, disabled, dead or untargetable by the
 * character. Otherwise the stack count comes from Perception by unit index and buff ID.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI;
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{    
	[TreeNodeParse(typeof(CheckBuffStackActionNode))] 
	public class CheckBuffStackActionComposite : ActionComposite<CheckBuffStackActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var aiContext = context as AITreeRoot;
            var character = aiContext.Character;
            if (Node.checkTarget == TargetType.Target)
            {
                int target = 0;
                // TryGetTarget reads the target index from the blackboard, and the index is then
                // resolved through the perceived world state.
                if (!aiContext.TryGetTarget(out target))
                {
                    yield return RunStatus.Failure;
                    yield break;
                }
                var targetInfo = aiContext.Perception.State.Get<JDRUnit>(target);
                if (targetInfo == null || !targetInfo.Enable || targetInfo.Died() || targetInfo.UnTargetable(character))
                {
                    yield return RunStatus.Failure;
                    yield break;
                }
                // Reassigning character makes the stack lookup below use the target instead of the
                // AI's own unit.
                character = targetInfo;
            }
            var stack = aiContext.Perception.GetBuffStackForUnit(character.Index,Node.buffID);
            var campareValue = Node.campareValue.GetValue();
            if (context.EnableDebug)
            {
                Attach("stack",stack);
                Attach("campareValue",campareValue);
            }
            // campareValue is the left operand. Geater succeeds when the stack count is above the
            // set value, and Less when it is below. Any other compare type yields no status at
            // all.
            switch (Node.campareType)
            {
                case CampareType.Equal:
                    // With campareValue 2 and a stack count of 3, Equal and Less fail while Geater
                    // succeeds.
                    yield return campareValue == stack ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Geater:
                    yield return campareValue < stack ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Less:
                    yield return campareValue > stack ? RunStatus.Success : RunStatus.Failure;
                    break;
            }
        }
    }
}
