/*
 * Holds the settings of an "Act" node that requests a skill release. They cover where the skill id
 * comes from, whether to wait for the skill to end and for a minimum time, facing and angle
 * offset, moving closer, and two skip-check flags. IgnoreCd starts true while IgnoreCheck starts
 * false.
 */
using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    /// <summary>
    /// 释放技能Actionnode
    /// </summary>
    [EditorAITreeNode("请求释放技能", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class ReleaseSkillActionNode : TreeNode
    {
        [Label("技能取值来源")]
        public SkillIDValueOf ValueOf;

        [Label("技能ID")]
        public int SkillID = 0;

        [Label("是否等待结束")]
        public bool IsWaitingEnd = true;

        [Label("最少等待时间(毫秒)")]
        public ValueField mustWaitTime = (ValueField)0;

        [Label("面向目标")]
        public bool faceToTarget = true;

        [Label("朝向偏角")]
        public ValueField offsetAngle = (ValueField)0;

        [Label("尝试靠近目标", Description = "会向目标尝试移动，如果可以施法并移动的技能会响应")]
        public bool CloseTarget = false;

        [Label("无视技能检查", Description = "Boss使用不检查cd和释放魔法")]
        public bool IgnoreCheck = false;

        [Label("无视CD检查", Description = "Boss使用不检查cd和释放魔法")]
        public bool IgnoreCd = true;
    }
}
