/*
 * Compares a unit's health with a configured value, either as the raw hp or as a rate of hp to
 * hpMax scaled by 10000. The unit comes from a TryGetTarget overload that takes the node's target
 * setting, and if that lookup fails the node fails. Every path yields exactly one Success or
 * Failure, with unmatched mode or compare types falling to Failure.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorTree;
using CoreMath;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{    
	[TreeNodeParse(typeof(CompareUnitHPActionNode))] 
	public class CompareUnitHPActionComposite : ActionComposite<CompareUnitHPActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var aiContext = context as AITreeRoot;
	
            // The initial Character value is overwritten by the out argument whatever TryGetTarget
            // returns.
            JDRUnit eventTarget = aiContext.Character;
            if (!aiContext.TryGetTarget(Node.target, out eventTarget))
            {
                if(context.EnableDebug)
                    Attach("failure","no found target");
                yield return RunStatus.Failure;
                yield break;
            }
            // ExitNum is the threshold for both modes, so in Rate mode it must be given in the
            // same ten-thousandths scale as hprate.
            var ExitNum = Node.value;
            if (context.EnableDebug)
            {
                            Attach("eventTarget",eventTarget);
            Attach("comparevalue",ExitNum);
            }
            switch (Node.modeType)
            {
                case  HPCampareModeType.Number:
                {
                   if (context.EnableDebug)
                    Attach("hp",eventTarget.hp);
                    switch (Node.campareType)
                    {
                        case CampareType.Equal:
                            // Here the unit's value is the left operand, unlike the blackboard and
                            // buff checks: Geater succeeds when hp exceeds ExitNum.
                            yield return eventTarget.hp == ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        case CampareType.Geater:
                            yield return eventTarget.hp > ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        case CampareType.Less:
                            yield return eventTarget.hp < ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        // Compare types outside the three cases fail rather than yield nothing.
                        default:
                            yield return RunStatus.Failure;
                            break;
                    }
                }
                    break;
                case  HPCampareModeType.Rate:
                {
                    // A unit with hp equal to hpMax gives exactly 10000.
                    var hprate = eventTarget.hp / eventTarget.hpMax  * 10000f;
                    if (context.EnableDebug)
                        Attach("hprate",hprate);
                    switch (Node.campareType)
                    {
                        case CampareType.Equal:
                            yield return hprate == ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        case CampareType.Geater:
                            yield return hprate > ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        case CampareType.Less:
                            yield return hprate < ExitNum ? RunStatus.Success : RunStatus.Failure;
                            break;
                        default:
                            yield return RunStatus.Failure;
                            break;
                    }
                }
                    break;
                // Any mode other than Number and Rate fails.
                default:
                    yield return RunStatus.Failure;
                    break;
            }
           
        }
    }
}
