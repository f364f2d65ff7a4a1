/*
 * Holds the settings of an "Act" node with AllowChildType.None. Its direction source starts as
 * ForwardOfTarget, its angle offset is built from 0, and its end mode starts as FixedTime. Its
 * single moveParams value, built from 1000, is labelled in either centimetres or milliseconds
 * depending on that mode.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("远离目标", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class MoveAwayActionNode : TreeNode
    {
        [Label("方向取值来源")]
        public BaseMoveForwardType baseForward = BaseMoveForwardType.ForwardOfTarget;

        [Label("方向偏向角(度)")]
        public ValueField offsetAngle = (ValueField)0;

        [Label("移动结束方式")]
        public MoveType moveType = MoveType.FixedTime;

        [Label("移动参数(厘米|毫秒)")]
        public ValueField moveParams = (ValueField)1000;

        [Label("后退")]
        public bool moveNegative = false;
    }
}
