/*
 * Holds the two settings of a "Cond" node: a comparison type that starts as Less, and a value
 * built from 100.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("比较和目标的距离", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class DistanceWithTargetActionNode : TreeNode
    {
        [Label("比较方式")]
        public CampareType campareType = CampareType.Less;

        [Label("比较值(厘米)")]
        public ValueField value = (ValueField)100;
    }
}
