/*
 * Holds the settings of an "Act" node: a distance built from 200, an angle offset built from 0,
 * and a duration built from 1000. All three are ValueField values.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("保持一定距离于目标", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class KeepDistanceOfTargetActionNode : TreeNode
    {
        [Label("距离")]
        public ValueField distance = (ValueField)200;

        [Label("目标朝向偏角")]
        public ValueField offsetAngle = (ValueField)0;

        [Label("持续时间")]
        public ValueField durtionTime = (ValueField)1000;
    }
}
