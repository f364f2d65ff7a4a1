/*
 * Declares an "Act" node type with AllowChildType.None that carries no settings.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("响应按钮", "Act", "Unit/操作", AllowChildType.None)]
    public class AIButtonInputTreeNode : TreeNode
    {
    }
}
