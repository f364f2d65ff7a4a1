using TalnoTec;

namespace EngineCore.Simulater
{
    /// <summary>
    /// Decides, once per tick, the action of each object it drives.
    /// </summary>
    public abstract class GControllor : ObjectPoolBase
    {
        public GPerception Perception { get; private set; }

        public GControllor(GPerception per)
        {
            Perception = per;
        }

        public abstract GAction GetAction(GTime time, GObject current);
    }
}
