/*
 * Compares an integer read from the AI blackboard with a configured value and yields one Success
 * or Failure, optionally clearing the key after a match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using BehaviorTree;
using CoreMath;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{    
	[TreeNodeParse(typeof(CampareIntBlackbroadActionNode))] 
	internal class CampareIntBlackbroadActionComposite : ActionComposite<CampareIntBlackbroadActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var aiContext = context as AITreeRoot;
            var value = aiContext.GetInt(Node.valueOfKey);
            // Starts as Failure, so a compare type outside the three cases fails.
            var result = RunStatus.Failure;
            var comparevalue = Node.compareValue.GetValue();
            if (context.EnableDebug)
            {
                Attach("comparevalue",comparevalue);
                Attach("blackbroadvalue",value);
            }

            // comparevalue is the left operand: with compareValue 3 and a blackboard value of 5,
            // Geater succeeds and Less fails.
            switch (Node.campareType)
            {
                case CampareType.Equal:
                    result = comparevalue == value ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Geater:
                    result = comparevalue < value ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Less:
                    result = comparevalue > value ? RunStatus.Success : RunStatus.Failure;
                    break;
            }

            if (result == RunStatus.Success)
            {
                if (Node.ResetWhenSuccess)
                {
                    if (context.EnableDebug)
                        Attach("resetkey", Node.valueOfKey);
                    // The key is overwritten with null only after a match; a failed comparison
                    // leaves the blackboard unchanged.
                    aiContext.SetValue(Node.valueOfKey, null);
                }
            }
            yield return result;
        }
    }
}
