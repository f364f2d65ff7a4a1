/*
 * Declares an "Act" node type in the "Unit/操作" category with no settings.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("根据输入移动", "Act", "Unit/操作", AllowChildType.None)]
    public class MoveActionNode : TreeNode
    {
    }
}
