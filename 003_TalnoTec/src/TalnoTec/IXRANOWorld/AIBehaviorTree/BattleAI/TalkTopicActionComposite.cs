/*
 * Shows a talk topic on the AI character once, then keeps Running until the configured wait has
 * passed and succeeds.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(TalkTopicActionNode))]
    public class TalkTopicActionComposite : ActionComposite<TalkTopicActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var ai = context as AITreeRoot;
            var owner = ai.Character;
            owner.ElementView.ShowTalkTopic(Node.talkIndex, (int)Node.showType);
            // A converted wait of 0 skips the loop, so Success comes on the first tick.
            float maxwait = Node.waitTime.MilToSecond();
            float oldtime = ai.Time;
            if (context.EnableDebug)
            {
                Attach("waittimes", oldtime + maxwait);
            }
            while (maxwait + oldtime > ai.Time)
            {
                yield return RunStatus.Running;
            }
            yield return RunStatus.Success;
        }
    }
}
