/*
 * Compares the distance between the character and its blackboard target with the node's configured
 * value, and succeeds or fails in a single tick. The target must resolve to a unit that is not
 * null, enabled, alive and not untargetable by the character; otherwise the node fails before any
 * distance is measured. In debug mode the node attaches either the failure reason or both
 * distances.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
using CoreMath;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(DistanceWithTargetActionNode))]
    public class DistanceWithTargetActionComposite : ActionComposite<DistanceWithTargetActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            JDRUnit Character = treeRoot.Character;
            int target = -1;
            if(!AITreeRoot.TryGetTarget(treeRoot, out target))
            {
                if (context.EnableDebug) this.Attach("failure", "no target");
                yield return RunStatus.Failure;
                yield break;
            }
            
            JDRUnit targetObj = treeRoot.Perception.State.Get<JDRUnit>(target);
            // An untargetable unit fails here just like a missing, disabled or dead one.
            if (!(targetObj != null && targetObj.Enable && !targetObj.Died()) || targetObj.UnTargetable(Character))
            {
                if (context.EnableDebug) this.Attach("failure", "not enable");
                yield return RunStatus.Failure;
                yield break;
            }

            // The world-space distance is scaled by 100 and truncated to an int, so 2.345 becomes
            // 234, and is then compared with the node's value in the units the debug label calls
            // cm.
            int distance = (int)(GVector3.Distance(targetObj.ElementView.GetPosistion(), Character.ElementView.GetPosistion()) * 100f);
            ValueField campareDistance = this.Node.value;

            if (context.EnableDebug)
            {
                this.Attach("distance(cm)", distance);
                this.Attach("campareDistance(cm)", campareDistance);
            }

            // Each listed compare type yields exactly one status; a campareType not listed here
            // ends the enumerator without yielding any status.
            switch (this.Node.campareType)
            {
                case CampareType.Equal:
                    yield return distance == campareDistance ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Geater:
                    yield return distance > campareDistance ? RunStatus.Success : RunStatus.Failure;
                    break;
                case CampareType.Less:
                    yield return distance < campareDistance ? RunStatus.Success : RunStatus.Failure;
                    break;
            }
        }
    }
}
