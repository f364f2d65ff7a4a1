/*
 * Holds the saved form of an AI tree as nested nodes, each with an id and an ordered list of child
 * nodes. XmlSerializer only accepts derived types it has been told about. The XmlInclude list lets
 * a TreeNode field or a child list hold any of these node classes, with the concrete class written
 * and read back as xsi:type. A node class not listed here cannot be written or read through a
 * TreeNode-typed member. So adding a node class means adding its XmlInclude too.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    /// <summary>
    /// Data of one AI tree node as the editor saves it. The serializer writes the concrete type as
    /// xsi:type, so every node type is listed here.
    /// </summary>
    [XmlInclude(typeof(KeepDistanceOfTargetActionNode))]
    [XmlInclude(typeof(EventNode))]
    [XmlInclude(typeof(DistanceWithTargetActionNode))]
    [XmlInclude(typeof(TreeNodeSelector))]
    [XmlInclude(typeof(TreeNodeSequence))]
    [XmlInclude(typeof(TreeNodeParallelSelector))]
    [XmlInclude(typeof(TreeNodeParallelSequence))]
    [XmlInclude(typeof(TreeNodeProbabilitySelector))]
    [XmlInclude(typeof(TreeNodeProbabilityNode))]
    [XmlInclude(typeof(MoveAwayActionNode))]
    [XmlInclude(typeof(FindTargetActionNode))]
    [XmlInclude(typeof(AIButtonInputTreeNode))]
    [XmlInclude(typeof(CheckBuffStackActionNode))]
    [XmlInclude(typeof(UnitHitEventNode))]
    [XmlInclude(typeof(AutoNormalAttackActionNode))]
    [XmlInclude(typeof(RollNumberActionNode))]
    [XmlInclude(typeof(CampareIntBlackbroadActionNode))]
    [XmlInclude(typeof(LastSkillRangeTypeActionNode))]
    [XmlInclude(typeof(CompareUnitHPActionNode))]
    [XmlInclude(typeof(DefActionNode))]
    [XmlInclude(typeof(NormalAttackActionNode))]
    [XmlInclude(typeof(MoveActionNode))]
    [XmlInclude(typeof(GetCanReleaseSkillActionNode))]
    [XmlInclude(typeof(RollActionNode))]
    [XmlInclude(typeof(CompareTargetNumberActionNode))]
    [XmlInclude(typeof(TreeNodeNegation))]
    [XmlInclude(typeof(TreeNodeSuccess))]
    [XmlInclude(typeof(TreeNodeRunUnitlFailure))]
    [XmlInclude(typeof(TreeNodeRunUnitlSuccess))]
    [XmlInclude(typeof(TreeNodeTick))]
    [XmlInclude(typeof(TreeNodeTickUntilSuccess))]
    [XmlInclude(typeof(TreeNodeBreakTreeAndRunChild))]
    [XmlInclude(typeof(CoolDown))]
    [XmlInclude(typeof(TalkTopicActionNode))]
    [XmlInclude(typeof(UnitStateActionNode))]
    [XmlInclude(typeof(WaitForSecondsActionNode))]
    [XmlInclude(typeof(ExistTagetActionNode))]
    [XmlInclude(typeof(MoveToTargetActionNode))]
    [XmlInclude(typeof(ReleaseSkillActionNode))]
    [XmlInclude(typeof(SetIntBlackbroadActionNode))]
    public class TreeNode
    {
        /// <summary>
        /// Unique id of the node; the runtime node built for it carries the same id.
        /// </summary>
        [HideInEditor]
        public string guid;

        // Children in tree order. The initializer gives a node built in code an empty list, so a
        // leaf has no children and not a null list.
        [HideInEditor]
        public List<TreeNode> childs = new List<TreeNode>();
    }
}
