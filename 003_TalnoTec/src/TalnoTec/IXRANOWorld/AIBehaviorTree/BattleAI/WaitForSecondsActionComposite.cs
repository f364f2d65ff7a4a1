/*
 * Waits for Node.value, converted by MilToSecond, returning Running each tick until root.Time
 * passes the end time.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    /// <summary>
    /// 等待
    /// </summary>
    [TreeNodeParse(typeof(WaitForSecondsActionNode))]
    public class WaitForSecondsActionComposite : ActionComposite<WaitForSecondsActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot root = context as AITreeRoot;
            // The start time is taken on the first Execute step, not when the tree was built.
            float currentTime = root.Time;
            float second = Node.value.MilToSecond();
            if (context.EnableDebug) Attach("second",second+root.Time);
            // With a value of zero the loop never runs, and Success is returned at once.
            while (currentTime + second > root.Time)
            {
                yield return RunStatus.Running;
            }
            yield return RunStatus.Success;
        }
    }
}
