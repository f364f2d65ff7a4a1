using JDRModel.EditorAttributes;

namespace JDRModel.AITree
{
    [EditorAITreeNode("喊话", "Act", "Unit/战斗Action", AllowChildType.None)]
    public class TalkTopicActionNode : TreeNode
    {
        [Label("喊话ID")]
        public string talkIndex = string.Empty;

        [Label("显示方式")]
        public TopicShowType showType = TopicShowType.Normal;

        /// <summary>
        /// How long the talk waits, in milliseconds.
        /// </summary>
        [Label("等待时间(毫秒)")]
        public ValueField waitTime = (ValueField)1000;
    }
}
