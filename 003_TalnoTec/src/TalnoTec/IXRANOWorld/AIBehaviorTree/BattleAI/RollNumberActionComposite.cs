using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using ELBETIXModel;
using ELBETIXModel.AITree;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(RollNumberActionNode))]
    public class RollNumberActionComposite : ActionComposite<RollNumberActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            int val = -1;
            switch (Node.RollValue.type)
            {
                case ELBETIXModel.AITree.ValueField.ValueType.Fixed:
                    // Fixed rolls from 0 to min; whether min itself can come up depends on
                    // Randomer.Range.
                    val = ELBETIXModel.Randomer.Range(0, Node.RollValue.min);
                    break;
                case ELBETIXModel.AITree.ValueField.ValueType.RandomMinAndMax:
                    val = Node.RollValue.GetValue();
                    break;
            }
            if (context.EnableDebug) Attach("rollval", val);
            // Result is the fixed value and val the roll, so Geater succeeds when the roll exceeds
            // result and Less when it falls below it. An unmatched compare type yields nothing.
            switch (Node.campareType)
            {
                case ELBETIXModel.AITree.CampareType.Equal:
                    yield return Node.result == val ? RunStatus.Success : RunStatus.Failure;
                    break;
                case ELBETIXModel.AITree.CampareType.Geater:
                    yield return Node.result < val ? RunStatus.Success : RunStatus.Failure;
                    break;
                case ELBETIXModel.AITree.CampareType.Less:
                    yield return Node.result > val ? RunStatus.Success : RunStatus.Failure;
                    break;
            }
        }
    }
}
