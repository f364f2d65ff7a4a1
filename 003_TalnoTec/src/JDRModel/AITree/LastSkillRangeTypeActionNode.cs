/*
 * Holds the settings of a "Cond" node: a caster that starts as EventTagert.Owner, and a range type
 * that starts as RangeTypeOfSkill.ALL.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("当前技能范围类型", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class LastSkillRangeTypeActionNode : TreeNode
    {
        [Label("技能释放者")]
        public EventTagert target = EventTagert.Owner;

        [Label("技能范围类型")]
        public RangeTypeOfSkill rangeTypeOfSkill = RangeTypeOfSkill.ALL;
    }
}
