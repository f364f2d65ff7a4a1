/*
 * Holds the editor settings of a "Cond" node with AllowChildType.None: a TargetType, a buff id
 * that starts at -1, a comparison value built from 1, and a comparison type. The class has no
 * behaviour of its own.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("监测当前buff层数", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class CheckBuffStackActionNode : TreeNode
    {
        [Label("监测目标")]
        public TargetType checkTarget = TargetType.Target;

        [Label("监测buffID")]
        public int buffID = -1;

        [Label("比较大小")]
        public ValueField campareValue = (ValueField)1;

        [Label("比较类型")]
        public CampareType campareType = CampareType.Geater;
    }
}
