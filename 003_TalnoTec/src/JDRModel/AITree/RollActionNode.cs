/*
 * Holds an "Act" node's direction source, which has no initializer, and an angle offset built from
 * 0.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("翻滚", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class RollActionNode : TreeNode
    {
        [Label("方向取值来源")]
        public BaseMoveForwardType baseForward;

        [Label("方向偏向角(度)")]
        public ValueField offsetAngle = (ValueField)0;
    }
}
