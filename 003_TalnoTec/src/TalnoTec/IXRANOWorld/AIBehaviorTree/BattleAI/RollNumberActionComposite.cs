/*
 * Rolls a number and succeeds or fails in one tick by comparing that number with the node's
 * configured result.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(RollNumberActionNode))]
    public class RollNumberActionComposite : ActionComposite<RollNumberActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            int val = -1;
            // Fixed draws through Randomer.Range between 0 and min, RandomMinAndMax takes the
            // field's own value, and any other type leaves the value at -1.
            switch (Node.RollValue.type)
            {
                case JDRModel.AITree.ValueField.ValueType.Fixed:
                    val = JDRModel.Randomer.Range(0, Node.RollValue.min);
                    break;
                case JDRModel.AITree.ValueField.ValueType.RandomMinAndMax:
                    val = Node.RollValue.GetValue();
                    break;
            }
            if (context.EnableDebug) Attach("rollval", val);
            // Geater succeeds when the roll exceeds result and Less when it is below; for example,
            // result 30 with a roll of 45 succeeds for Geater and fails for Less and Equal.
            switch (Node.campareType)
            {
                case JDRModel.AITree.CampareType.Equal:
                    yield return Node.result == val ? RunStatus.Success : RunStatus.Failure;
                    break;
                case JDRModel.AITree.CampareType.Geater:
                    yield return Node.result < val ? RunStatus.Success : RunStatus.Failure;
                    break;
                case JDRModel.AITree.CampareType.Less:
                    yield return Node.result > val ? RunStatus.Success : RunStatus.Failure;
                    break;
            }
        }
    }
}
