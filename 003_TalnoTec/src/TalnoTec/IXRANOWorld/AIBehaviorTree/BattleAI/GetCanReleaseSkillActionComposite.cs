/*
 * Picks a skill for the character and writes it to the skill blackboard, failing when none is
 * usable. The starting ID comes from the blackboard, and the node's default mode may replace it
 * with a random enabled skill or with the configured SkillID. The chosen ID must be non-negative
 * and, unless IgnoreCD is set, pass CheckUseSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BehaviorTree;
using JDRModel;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    [TreeNodeParse(typeof(GetCanReleaseSkillActionNode))]
    public class GetCanReleaseSkillActionComposite : ActionComposite<GetCanReleaseSkillActionNode>
    {
        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot treeRoot = context as AITreeRoot;
            JDRUnit Character = treeRoot.Character;

            int skillID = -1;
            // The return value is ignored. For a defaultValueOfNormalAttack other than the two
            // cases below, whatever TryGetSkillID writes is the ID that gets checked.
            AITreeRoot.TryGetSkillID(treeRoot, out skillID, true);

            switch (this.Node.defaultValueOfNormalAttack)
            {
                case DefaultValueType.CanRelease:
                    List<int> skills = Character.GetCurrentEnableSkill();
                    // A null or empty list of enabled skills fails at once; otherwise RandList
                    // picks one entry.
                    if (skills != null && skills.Count > 0)
                    {
                        if (context.EnableDebug) this.Attach("canrelaseskills", skills.Count);
                        skillID = Randomer.RandList(skills);
                    }
                    else
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    break;
                case DefaultValueType.ConfigSkillID:
                    skillID = this.Node.SkillID;
                    break;
            }
            if (context.EnableDebug) this.Attach("skillid", skillID);
            // A negative ID, such as -1 read from the blackboard or configured on the node, counts
            // as no skill.
            if (skillID < 0)
            {
                yield return RunStatus.Failure;
                yield break;
            }

            // The second argument is true only for characters that are not heroes.
            if (!this.Node.IgnoreCD && !Character.CheckUseSkill(skillID, !Character.IsHero))
            {
                this.Attach("failure", "checkUseSkill");
                yield return RunStatus.Failure;
                yield break;
            }

            AITreeRoot.SetSkillBlackbroad(treeRoot, skillID);
            yield return RunStatus.Success;
        }
    }
}
