/*
 * Declares an "Act" node type with AllowChildType.None and no settings.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("防御", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class DefActionNode : TreeNode
    {
    }
}
