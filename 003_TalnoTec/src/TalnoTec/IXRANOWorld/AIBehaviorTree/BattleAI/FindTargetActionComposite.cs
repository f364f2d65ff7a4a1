/*
 * Asks the perception for a target near the character, filtered by the node's camp, filter and
 * extra filter. It stores the found unit's index with SetTarget, where target-reading nodes pick
 * it up through TryGetTarget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(FindTargetActionNode))]
    public class FindTargetActionComposite : ActionComposite<FindTargetActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            JDRUnit Character = treeRoot.Character;
            // The range stays at float.MaxValue, meaning no distance limit, unless rangeValueOf is
            // Value; in that case node.range is converted with CMToM.
            float maxRange = float.MaxValue;
            switch(this.Node.rangeValueOf)
            {
                case RangeValueType.Value:
                    {
                        maxRange = this.Node.range.CMToM();
                    }
                    break;
            }
            JDRUnit unit = treeRoot.Perception.FindTarget(Character, maxRange, this.Node.campType, this.Node.fiterType, this.Node.appendFiter);
            if (unit == null)
            {
                // When no unit is found, the previously stored target is left as it was and the
                // node fails.
                if (context.EnableDebug) this.Attach("failure", "can't find any target!");
                yield return RunStatus.Failure;
                yield break;
            }

            if (context.EnableDebug) this.Attach("target", unit);
            AITreeRoot.SetTarget(treeRoot, unit.Index);
            yield return RunStatus.Success;
        }
    }
}
