/*
 * Controller that never acts: on every tick it returns the empty action for whatever object it
 * drives.
 */
using EngineCore.Simulater;
using EngineCore;

namespace TalnoTec.IXRANOWorld.Controllors
{
    public class GameEmptyControllor : GControllor
    {

        public GameEmptyControllor(GPerception per) : base(per) { }
        public override GAction GetAction(GTime time, GObject current)
        {
            return GAction.Empty;
        }
    }
}
