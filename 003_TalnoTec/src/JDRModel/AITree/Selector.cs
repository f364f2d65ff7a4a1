/*
 * Declares editor tree-node kinds that add no behaviour of their own: selectors, sequences,
 * parallel forms and probability selection. Each attribute gives a label, a short tag, a category
 * and, where set, an allowed child type.
 */
using JDRModel.EditorAttributes;
using System.Xml.Serialization;

namespace JDRModel.AITree
{
    [EditorAITreeNode("选择节点", "Sel", "基础节点")]
    public class TreeNodeSelector : TreeNode
    {
    }

    [EditorAITreeNode("顺序节点", "Seq", "基础节点")]
    public class TreeNodeSequence : TreeNode
    {
    }

    [EditorAITreeNode("并行选择节点", "PSel", "基础节点")]
    public class TreeNodeParallelSelector : TreeNode
    {
    }

    [EditorAITreeNode("并行顺序节点", "PSeq", "基础节点")]
    public class TreeNodeParallelSequence : TreeNode
    {
    }

    [EditorAITreeNode("分段概率选择节点", "PRSel", "基础节点", AllowChildType.Probability)]
    public class TreeNodeProbabilitySelector : TreeNode
    {

    }

    [EditorAITreeNode("分段概率节点", "PRNode", "基础节点", AllowChildType.One)]
    public class TreeNodeProbabilityNode : TreeNode
    {
        /// <summary>
        /// Integer weight, default 1.
        /// </summary>
        [Label("概率权重值")]
        public int probability = 1;
    }
}
