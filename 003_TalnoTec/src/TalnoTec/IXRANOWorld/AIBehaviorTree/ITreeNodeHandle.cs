/*
 * Lets an object be handed the TreeNode it should work with.
 */
using JDRModel.AITree;

namespace TalnoTec.IXRANOWorld.AIBehaviorTree
{

    public interface ITreeNodeHandle
    {
        void SetTreeNode(TreeNode node);
    }

}
