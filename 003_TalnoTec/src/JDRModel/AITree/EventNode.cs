/*
 * A base node whose new instances fire Once with parameter 1; XmlInclude lets serialized trees
 * hold UnitHitEventNode.
 */
using JDRModel.EditorAttributes;
using System.Xml.Serialization;
using TalnoTec;
using JDRModel;

namespace JDRModel.AITree
{
    [XmlInclude(typeof(UnitHitEventNode))]
    public class EventNode : TreeNode
    {
        [Label("触发类型")]
        public EventFireMode eType;

        public EventNode()
        {
            eType = new EventFireMode() { eType = EventFireType.Once, eventParams = 1 };
        }
    }
}
