/*
 * Declares an "Act" node type whose one setting is a wait time built from 300.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("普通攻击", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class NormalAttackActionNode : TreeNode
    {
        [Label("等待时间")]
        public ValueField waitTimes = (ValueField)300;
    }
}
