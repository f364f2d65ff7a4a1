/*
 * Drives an EffectChild on each tick. Once the child's owner is disabled the child is destroyed;
 * otherwise it is advanced using the perception's time since level load. It always returns the
 * empty action.
 */
using EngineCore.Simulater;
using EngineCore;
using TalnoTec.IXRANOWorld.States;
using TalnoTec.IXRANOWorld.Elements;


namespace TalnoTec.IXRANOWorld.Controllors
{
    public class JDREffectChildController : GControllor
    {
        /// <summary>
        /// Kept as a WorldPerception because the base GPerception does not give timeSinceLevelLoad.
        /// </summary>
        WorldPerception per = null;
        public JDREffectChildController(WorldPerception per) : base(per) { this.per = per; }
        public override GAction GetAction(GTime time, GObject current)
        {
            EffectChild child = current as EffectChild;

            if (!child.owner.Enable)
            {
                GObject.Destroy(child);
                return GAction.Empty;
            }

            child.Update((per.timeSinceLevelLoad));
            return GAction.Empty;
        }
    }
}
