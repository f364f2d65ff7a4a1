/*
 * Counts units that Perception finds within a configured range of either the AI's character or its
 * blackboard target, filtered by camp, and compares that count with a configured number. The
 * target path fails, with a debug note, when no target is stored or the stored unit cannot be
 * used.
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
	/// <summary>
	/// 附近是否敌人
	/// </summary>
	[TreeNodeParse(typeof(CompareTargetNumberActionNode))]
	public class CompareTargetNumberActionComposite : ActionComposite<CompareTargetNumberActionNode>
	{
		public override IEnumerable<RunStatus> Execute(ITreeRoot context)
		{
			var aiContext = context as AITreeRoot;
			var character = aiContext.Character;
			JDRUnit sourceUnit = null;
			switch (Node.baseModeType)
			{
				case CampareBaseModeType.Owner:
					sourceUnit = character;
					break;
				case CampareBaseModeType.Target:
					{
						int target = -1;
						if (!aiContext.TryGetTarget(out target))
						{
							if (context.EnableDebug)
								Attach("failure","no target in blackbroad");
							yield return RunStatus.Failure;
							yield break;
						}
							
						var targetInfo = aiContext.Perception.State.Get<JDRUnit>(target);
						if (targetInfo == null || !targetInfo.Enable || targetInfo.Died() || targetInfo.UnTargetable(character))
						{
							if (context.EnableDebug)
								Attach("failure","target not enable");
							yield return RunStatus.Failure;
							yield break;
						}
						sourceUnit = targetInfo;
					}
					break;
			}	
			// range passes through CMToM before the search, and the result is a number of units
			// that is compared directly with Node.number.
			var targets = aiContext.Perception.FindTargetNumbers(sourceUnit, Node.range.CMToM(), Node.campType);
			if (context.EnableDebug)
				Attach("targets",targets);
			// Here the found count is the left operand, so Geater succeeds when more units than
			// Node.number are found: 4 found against 3 succeeds. Any other compare type yields no
			// status.
			switch (Node.campareType)
			{
				case CampareType.Equal:
					yield return targets == Node.number ? RunStatus.Success : RunStatus.Failure;
					break;
				case CampareType.Geater:
					yield return targets > Node.number ? RunStatus.Success : RunStatus.Failure;
					break;
				case CampareType.Less:
					yield return targets < Node.number ? RunStatus.Success : RunStatus.Failure;
					break;
			}
		}
	}
}
