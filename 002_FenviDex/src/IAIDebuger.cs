/// <summary>
/// Single method taking a TreeNode root and returning an AITreeRoot.
/// </summary>
public interface IAIDebuger
{
    TalnoTec.IXRANOWorld.AIBehaviorTree.AITreeRoot SetNode(JDRModel.AITree.TreeNode root);
}
