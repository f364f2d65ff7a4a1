/*
 * Advances a JDREffect once per tick through its own Update and always returns the empty action.
 * Only code in the same assembly can create it.
 */
using EngineCore.Simulater;
using EngineCore;
using TalnoTec.IXRANOWorld.States;
using TalnoTec.IXRANOWorld.Elements;


namespace TalnoTec.IXRANOWorld.Controllors
{
    public class JDREffectController : GControllor
    {
        internal JDREffectController(GPerception per) : base(per) { }
        public override GAction GetAction(GTime time, GObject current)
        {
            JDREffect effect = current as JDREffect;
            effect.Update();
            return GAction.Empty;
        }
    }
}
