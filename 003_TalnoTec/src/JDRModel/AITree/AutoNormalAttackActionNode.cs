/*
 * Declares an "Act" node type with AllowChildType.None and one labelled index setting, built from
 * the integer 0.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("自动普通攻击", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class AutoNormalAttackActionNode : TreeNode
    {
        [Label("执行到第几个普攻")]
        public ValueField finishIndex = (ValueField)0;
    }
}
