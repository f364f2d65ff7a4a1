/*
 * Drives a character through its normal attack chain until a chosen combo step is reached and that
 * skill allows the next action. Execute sets the Atk operator, picks the finishing skill from
 * AtkIndexList, then polls once per tick, failing if the character leaves the Attack state. Every
 * exit path resets the operator to None, including a Stop that arrives while the node is running.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.AIBehaviorTree;
using TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI;
using CoreMath;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{    
	[TreeNodeParse(typeof(AutoNormalAttackActionNode))]
	public class AutoNormalAttackActionComposite : ActionComposite<AutoNormalAttackActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            var aiContext = context as AITreeRoot;
            var character = aiContext.Character;
            character.SetOperator(JDRUnit.PlayerOperation.Atk);
            // finishIndex is one-based and clamped to the list length, and zero or less means the
            // last entry. With three entries, finishIndex 2 picks AtkIndexList[1], while 0 or 5
            // both pick AtkIndexList[2].
            int index = (int)Node.finishIndex > 0 ? Node.finishIndex : character.AtkIndexList.Count;
          	if (index >= character.AtkIndexList.Count)
			 		index = character.AtkIndexList.Count;
  			var finishSkillId = character.AtkIndexList[index - 1];
            // The state checks begin only on the third tick, after these two Running results.
            yield return RunStatus.Running;
            yield return RunStatus.Running;
            if (context.EnableDebug)
            {
                Attach("atkindexlist", character.AtkIndexList.Count);
                Attach("finishSkillId", finishSkillId);
            }
            while (character.CurSkillId != finishSkillId)
            {
                if (context.EnableDebug)
                    Attach("CurSkillId", character.CurSkillId);
                if (character.state != JDRUnit.State.Attack)
                {
                    character.SetOperator(JDRUnit.PlayerOperation.None);
                    yield return RunStatus.Failure;
                    yield break;
                }

                yield return RunStatus.Running;
            }
            // Once the finishing skill is current, this waits until the character reports it can
            // use a skill again, or has no current skill.
            while (character.CurSkill !=null &&  !character.IsCanUseSkillTime())
            {
                if (context.EnableDebug)
                {
                    Attach("CurSkillId", character.CurSkillId);
                    Attach("IsCanUseSkillTime", character.IsCanUseSkillTime());
                }
                if (character.state != JDRUnit.State.Attack)
                {
                    character.SetOperator(JDRUnit.PlayerOperation.None);
                    yield return RunStatus.Failure;
                    yield break;
                }

                yield return RunStatus.Running;  
            }
            character.SetOperator(JDRUnit.PlayerOperation.None);
            yield return RunStatus.Success;
        }

        /// <summary>
        /// Only a run cut off while Running still holds the Atk operator, so only then is it
        /// cleared.
        /// </summary>
        public override void Stop(ITreeRoot context)
        {
            var last = this.LastStatus;
            if (last == RunStatus.Running)
            {
                var aiContext = context as AITreeRoot;
                var character = aiContext.Character;
                character.SetOperator(JDRUnit.PlayerOperation.None);
            }
            base.Stop(context);
        }
    }

}
