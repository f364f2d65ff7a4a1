/*
 * Holds the editor settings of a "Cond" node with AllowChildType.None: three enum choices, a count
 * built from 1, and a range built from 100 whose label gives centimetres. The class has no
 * behaviour of its own.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("比较目标数量", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class CompareTargetNumberActionNode : TreeNode
    {
        [Label("比较取值来源", "比较自己周围还是目标周围")]
        public CampareBaseModeType baseModeType;

        [Label("比较方式")]
        public CampareType campareType;

        [Label("查找阵营")]
        public FiterCampType campType;

        [Label("比较值")]
        public ValueField number = (ValueField)1;

        [Label("范围(厘米)")]
        public ValueField range = (ValueField)100;
    }
}
