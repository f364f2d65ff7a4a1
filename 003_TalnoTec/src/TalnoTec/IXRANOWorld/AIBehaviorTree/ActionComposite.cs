/*
 * Base for leaf behavior nodes: SetTreeNode stores the data node as T, which is null on a type
 * mismatch, and FindGuid matches only this node.
 */
using BehaviorTree;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree
{
    public abstract class ActionComposite<T> : Composite,ITreeNodeHandle where T:JDRModel.AITree.TreeNode
    {
        public override Composite FindGuid(string id)
        {
            if (Guid == id) return this;
            return null;
        }

        public void SetTreeNode(JDRModel.AITree.TreeNode node)
        {
            Node = node as T;
        }
        public T Node { get; set; }
    }
}
