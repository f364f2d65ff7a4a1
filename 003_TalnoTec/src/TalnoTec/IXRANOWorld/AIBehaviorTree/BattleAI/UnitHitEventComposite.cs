/*
 * Makes a tree node that waits for a chosen event on a target unit, with limits on how often it
 * can fire. Start looks up the target and subscribes Unit_EventHandles to its EventHandles, and
 * Stop unsubscribes it, so Start must run before Execute. Execute first checks the fire type's
 * limit, which is stored in the root under Node.guid. It then returns Running until the handler
 * sets HaveEvent. Last, it records the firing under the same key and returns Success.
 */
using System.Collections.Generic;
using BehaviorTree;
using JDRModel.AITree;
using TalnoTec.IXRANOWorld.Elements;
namespace TalnoTec.IXRANOWorld.AIBehaviorTree.BattleAI
{
    /// <summary>
    /// 单位受击事件
    /// </summary>
    [TreeNodeParse(typeof(UnitHitEventNode))]
    public class UnitHitEventComposite : ActionComposite<UnitHitEventNode>
    {
        /// <summary>
        /// Unit whose EventHandles this node is subscribed to; it stays null when Start finds no
        /// target, and then Execute fails at once.
        /// </summary>
        JDRUnit eventUnit;

        public override IEnumerable<RunStatus> Execute(ITreeRoot context)
        {
            AITreeRoot root = context as AITreeRoot;
            // A null eventUnit means Start found no target and no handler was added.
            if (eventUnit == null)
            {
                yield return RunStatus.Failure;
                yield break;
            }
            switch (Node.eType.eType)
            {
                // Once: any stored value under the guid means the event already fired, so the node
                // fails.
                case EventFireType.Once:
                    if(root.HaveKey(Node.guid))
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    break;
                case EventFireType.TimeCd:
                    // The default of -1 lets a node that has never fired pass, as long as
                    // root.Time is not below -1.
                    float t = root.GetFloat(Node.guid,-1);
                    if (t > root.Time)
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    break;
                case EventFireType.Times:
                    int times = root.GetInt(Node.guid, 0);
                    // Times: fails once the stored count reaches eventParams; with eventParams 3,
                    // the fourth run fails.
                    if (times >= Node.eType.eventParams)
                    {
                        yield return RunStatus.Failure;
                        yield break;
                    }
                    break;
                default: break;
            }
            // HaveEvent changes only inside Unit_EventHandles, so this loop runs until the
            // subscribed unit raises the matching event.
            while (!HaveEvent)
            {
                yield return RunStatus.Running;
            }
            // Clearing the flag makes a later pass through this loop wait for a new event.
            HaveEvent = false;
            switch (Node.eType.eType)
            {
                case EventFireType.Once:
                    root.SetValue(Node.guid, 0);
                    break;
                case EventFireType.TimeCd:
                    
                    // Stores when the cooldown ends; eventParams 2500 at root.Time 10 stores 12.5,
                    // and the check above fails until root.Time reaches 12.5.
                    float t = root.Time + Node.eType.eventParams / 1000f;
                    root.SetValue(Node.guid, t);
                    break;
                case EventFireType.Times:
                    int times = root.GetInt(Node.guid, 0);
                    root.SetValue(Node.guid, ++times);
                    break;
                default: break;
            }
            yield return RunStatus.Success;

        }

        /// <summary>
        /// Set by Unit_EventHandles and cleared by Execute, Start, Stop and PoolClear.
        /// </summary>
        bool HaveEvent = false;
        public override void Start(ITreeRoot context)
        {
            base.Start(context);
            AITreeRoot root = context as AITreeRoot;
            JDRUnit unit = root.Character;
            HaveEvent = false;
            eventUnit = null;
            if (!root.TryGetTarget(Node.target, out eventUnit))
            {
                if(context.EnableDebug)Attach("failure", "no found target");
                eventUnit = null;
                return;
            }
            if (context.EnableDebug) Attach("eventTarget", eventUnit);
            eventUnit.EventHandles += Unit_EventHandles;
        }

        void Unit_EventHandles(UnitEventType eType)
        {
            // Events of other types are ignored, so HaveEvent stays false.
            if (eType == Node.eventType)
                HaveEvent = true;
        }

        public override void Stop(ITreeRoot context)
        {
            base.Stop(context);
            // Removes the handler only if Start subscribed one.
            if (eventUnit != null)
            {
                HaveEvent = false;
                eventUnit.EventHandles -= Unit_EventHandles;
            }
            HaveEvent = false;
            eventUnit = null;
        }

        public override void PoolClear()
        {
            base.PoolClear();
            HaveEvent = false;
            eventUnit = null;
        }
    }
}
