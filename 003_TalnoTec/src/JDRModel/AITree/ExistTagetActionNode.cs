using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    /// <summary>
    /// Condition with no settings.
    /// </summary>
    [EditorAITreeNode("目标存在", "Cond", "Unit/战斗Condition", AllowChildType.None)]
    public class ExistTagetActionNode : TreeNode
    {
    }
}
