/*
 * An editor leaf node that waits for a unit event, by default OnHit on the owner.
 */
using JDRModel.EditorAttributes;
using System.Xml.Serialization;

namespace JDRModel.AITree
{
    [EditorAITreeNode("Unit事件", "Event", "Unit/战斗Event", AllowChildType.None)]
    public class UnitHitEventNode : EventNode
    {
        [Label("等待事件类型")]
        public UnitEventType eventType = UnitEventType.OnHit;

        [Label("事件目标")]
        public EventTagert target = EventTagert.Owner;
    }
}
