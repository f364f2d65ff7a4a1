/*
 * Holds the editor settings of a "Cond" node with AllowChildType.None. Its value starts from 10000
 * and its comparison type starts as Less, and the label lets the value stand for either a plain
 * figure or parts per ten thousand.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("比较当前血量", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class CompareUnitHPActionNode : TreeNode
    {
        [Label("比较值方式")]
        public HPCampareModeType modeType;

        [Label("目标类型")]
        public EventTagert target = EventTagert.Owner;

        [Label("比较值(具体血量或者万分比数)")]
        public ValueField value = (ValueField)10000;

        [Label("比较类型")]
        public CampareType campareType = CampareType.Less;
    }
}
