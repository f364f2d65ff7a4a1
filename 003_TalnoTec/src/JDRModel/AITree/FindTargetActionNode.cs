/*
 * Declares a target-finding "Act" node and the AppendFiter settings object it owns. AppendFiter
 * starts with type None, buff id -1 and a stack count of 1. The node adds a range source, a range
 * built from 10000, a camp that starts as Enemy, and a filter type that starts as Random.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    /// <summary>
    /// 查找目标的附加节点信息
    /// </summary>
    public class AppendFiter
    {
        /// <summary>
        /// 附加条件类型
        /// </summary>
        public AppendFiterType type = AppendFiterType.None;

        /// <summary>
        /// Buff的ID
        /// </summary>
        public int buffID = -1;

        /// <summary>
        /// 层数
        /// </summary>
        public int stackCount = 1;
    }

    [EditorAITreeNode("查找目标", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class FindTargetActionNode : TreeNode
    {
        [Label("附加条件", Description = "附加条件主要用来检测是否存在buff，和buff的层数")]
        public AppendFiter appendFiter;

        [Label("范围取值来源")]
        public RangeValueType rangeValueOf = RangeValueType.TreeNodeConfigValue;

        [Label("范围(厘米)")]
        public ValueField range = (ValueField)10000; 
        
        [Label("阵营")]
        public FiterCampType campType = FiterCampType.Enemy;

        [Label("过滤类型")]
        public FiterType fiterType = FiterType.Random;

        public FindTargetActionNode()
        {
            // Creating the filter here means a newly constructed node never starts with a null
            // appendFiter. It starts with a filter that holds the default values.
            appendFiter = new AppendFiter();
        }
    }
}
