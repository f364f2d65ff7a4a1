/*
 * Holds a "Cond" node's settings. RollValue is a ValueField built from 100, while result is a
 * plain int of 50 that is compared using campareType, which starts as Geater.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("Roll一个数字", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class RollNumberActionNode : TreeNode
    {
        [Label("Roll区间")]
        public ValueField RollValue = (ValueField)100;

        [Label("比较类型")]
        public CampareType campareType = CampareType.Geater;

        [Label("比较结果")]
        public int result = 50;
    }
}
