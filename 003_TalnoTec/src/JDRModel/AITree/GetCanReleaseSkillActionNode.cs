/*
 * Holds the settings of an "Act" node that chooses a skill: a selection type that starts as
 * ConfigSkillID, a CD-ignore flag that starts false, and a skill id that starts at -1.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("选择技能", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class GetCanReleaseSkillActionNode : TreeNode
    {
        [Label("选择类型")]
        public DefaultValueType defaultValueOfNormalAttack = DefaultValueType.ConfigSkillID;

        [Label("忽略CD")]
        public bool IgnoreCD = false;

        [Label("技能ID")]
        public int SkillID = -1;
    }
}
