/*
 * Checks once whether the target unit is in the state named by Node.stateType, returning Success
 * or Failure in a single step.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    /// <summary>
    /// 单位状态
    /// </summary>
    [TreeNodeParse(typeof(UnitStateActionNode))]
    public class UnitStateActionComposite : ActionComposite<UnitStateActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot root = context as AITreeRoot;
            JDRUnit unit = root.Character;
            // TryGetTarget overwrites the Character value held in unit; if it finds no target, the
            // node fails.
            if (!root.TryGetTarget(Node.target, out unit))
            {
                if (context.EnableDebug) Attach("failure", "no found target");
                yield return RunStatus.Failure; 
                yield break;
            }
            if (context.EnableDebug) Attach("eventTarget", unit);
            // GodMode and TuffMode use the unit's query methods, and Pain compares its state
            // field; any other state type fails.
            switch (Node.stateType)
            {
                case StateType.GodMode:
                    yield return unit.IsGodMode() ? RunStatus.Success : RunStatus.Failure;
                    break;
                case StateType.TuffMode:
                    yield return unit.IsTuffMode() ? RunStatus.Success : RunStatus.Failure;
                    break;
                case StateType.Pain:
                    yield return (unit.state == JDRUnit.State.Pain) ? RunStatus.Success : RunStatus.Failure;
                    break;
                default:
                    yield return RunStatus.Failure;break;
            }
        }
    }
}
