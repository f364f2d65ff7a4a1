/*
 * Declares the node types that wrap exactly one child, since each passes AllowChildType.One and
 * the category "修饰节点". Their short names split them into "Dec", "Block" and "Break" groups. Most
 * of them carry no settings. The two tick nodes store a plain float interval, while CoolDown
 * stores a ValueField time built from 1000 together with a once-only flag.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    #region Dec修饰节点
    [EditorAITreeNode("结果取反", "Dec", "修饰节点", AllowChildType.One)]
    public class TreeNodeNegation : TreeNode
    {
    }
    [EditorAITreeNode("节点返回Success", "Dec", "修饰节点", AllowChildType.One)]
    public class TreeNodeSuccess : TreeNode
    {
    }
    [EditorAITreeNode("运行直到结果为Failure", "Dec", "修饰节点", AllowChildType.One)]
    public class TreeNodeRunUnitlFailure : TreeNode
    {
    }
    [EditorAITreeNode("运行直到结果为Success", "Dec", "修饰节点", AllowChildType.One)]
    public class TreeNodeRunUnitlSuccess : TreeNode
    {
    }
    #endregion Dec修饰节点
    #region  Block修饰节点
    [EditorAITreeNode("间隔时间执行", "Block", "修饰节点", AllowChildType.One)]
    public class TreeNodeTick : TreeNode
    {
        /// <summary>
        /// This is a raw float with no initializer, so it starts at 0. The label treats it as
        /// milliseconds.
        /// </summary>
        [Label("间隔时间(毫秒)")]
        public float tickTime;
    }
    #endregion Block修饰节点

    #region Dec修饰节点
    [EditorAITreeNode("间隔时间执行直到Success", "Dec", "修饰节点", AllowChildType.One)]
    public class TreeNodeTickUntilSuccess : TreeNode
    {
        [Label("间隔时间(毫秒)")]
        public float tickTime;
    }
    #endregion Dec修饰节点

    #region Break修饰节点
    [EditorAITreeNode("终止树并启动子树", "Break", "修饰节点", AllowChildType.One)]
    public class TreeNodeBreakTreeAndRunChild : TreeNode
    {
    }
    #endregion Break修饰节点

    #region Dec装饰节点
    [EditorAITreeNode("CD时间执行", "Dec", "修饰节点", AllowChildType.One)]
    public class CoolDown : TreeNode
    {
        /// <summary>
        /// This is a ValueField, unlike the float tickTime fields above. It is built from the
        /// integer 1000.
        /// </summary>
        [Label("CD时间(毫秒)")]
        public ValueField CdTime = (ValueField)1000;

        [Label("是否只运行一次")]
        public bool Once = false;
    }
    #endregion Dec修饰节点
}
