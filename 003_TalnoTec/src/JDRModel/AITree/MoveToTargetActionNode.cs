/*
 * Holds the settings of an "Act" node: an angle offset built from 0, a stop-distance source that
 * starts as TreeNodeConfigValue, and a stop distance built from 0.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("靠近目标", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class MoveToTargetActionNode : TreeNode
    {
        [Label("方向偏向角(度)")]
        public ValueField offsetAngle = (ValueField)0;

        [Label("停止距离取值来源")]
        public DistanceValueFrom distanceValueOf = DistanceValueFrom.TreeNodeConfigValue;

        [Label("停止距离(厘米)")]
        public ValueField stopDistance = (ValueField)0;
    }
}
