/*
 * Holds the editor settings of a "Cond" node with AllowChildType.None: a reset flag that starts
 * false, a comparison type, a key string that starts empty, and a comparison value built from 0.
 * The class has no behaviour of its own.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("比较Int黑板值", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class CampareIntBlackbroadActionNode : TreeNode
    {
        [Label("比较条件满足时重置")]
        public bool ResetWhenSuccess = false;

        [Label("比较方式")]
        public CampareType campareType = CampareType.Geater;

        [Label("获取KEY")]
        public string valueOfKey = string.Empty;

        [Label("比较值")]
        public ValueField compareValue = (ValueField)0;

    }
}
