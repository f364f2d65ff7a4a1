/*
 * Changes an integer on the AI blackboard under the node's key, then succeeds in one tick.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(SetIntBlackbroadActionNode))]
    public class SetIntBlackbroadActionComposite : ActionComposite<SetIntBlackbroadActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var ai = context as AITreeRoot;
            // Add and Sub read the stored int first, while Reset overwrites it; for example, a
            // stored 5 with a set value of 3 gives 8, 2 or 3.
            switch (Node.OperatMode)
            {
                case JDRModel.AITree.OperatValueMode.Add:
                    int ad = ai.GetInt(Node.KeyOfBlackbroad);
                    ai.SetValue(Node.KeyOfBlackbroad, ad + Node.valueOfSet.GetValue());
                    break;
                case JDRModel.AITree.OperatValueMode.Reset:
                    ai.SetValue(Node.KeyOfBlackbroad, Node.valueOfSet.GetValue());
                    break;
                case JDRModel.AITree.OperatValueMode.Sub:
                    int sb = ai.GetInt(Node.KeyOfBlackbroad);
                    ai.SetValue(Node.KeyOfBlackbroad, sb - Node.valueOfSet.GetValue());
                    break;
            }
            // Reads back the stored value after the change for debug display.
            if (context.EnableDebug) Attach(Node.KeyOfBlackbroad, ai.GetInt(Node.KeyOfBlackbroad));
            yield return RunStatus.Success;
        }
    }
}
