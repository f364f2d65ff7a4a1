/*
 * Updates a JDRUnit each tick with the simulation time, but only while the unit is Enabled.
 * Disabled units are skipped, and the empty action is always returned.
 */
using EngineCore.Simulater;
using TalnoTec.IXRANOWorld.Elements;
using TalnoTec.IXRANOWorld.States;
using FastBuf;
using JDRModel;

namespace TalnoTec.IXRANOWorld.Controllors
{
    public class JDRUnitAIBehaviorTreeControllor : GControllor
    {
        internal JDRUnitAIBehaviorTreeControllor(GPerception per) : base(per)
        { }

        public override GAction GetAction(GTime time, GObject current)
        {
            JDRUnit unit = current as JDRUnit;
            if (unit.Enabled)
            {
                unit.Update(time);
            }
            return GAction.Empty;
        }
    }
}
