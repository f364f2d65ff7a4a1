/*
 * Two editor leaf nodes: one checks a state type on a target, and the other waits a time given in
 * milliseconds.
 */
using JDRModel.EditorAttributes;
using System.Xml.Serialization;

namespace JDRModel.AITree
{
    [EditorAITreeNode("检查状态", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class UnitStateActionNode : TreeNode
    {
        [Label("状态类型")]
        public StateType stateType = StateType.TuffMode;

        [Label("状态目标")]
        public EventTagert target = EventTagert.Owner;
    }


    [EditorAITreeNode("等待一段时间", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class WaitForSecondsActionNode : TreeNode
    {
        [Label("等待时间(毫秒)")]
        public ValueField value = 1000;
    }
}
