namespace EngineCore.Simulater
{
    /// <summary>
    /// The rules of a state: objects join through it, and it ticks once after every object has
    /// acted.
    /// </summary>
    public abstract class GPerception
    {
        public GState State { get; private set; }

        public GPerception(GState state)
        {
            State = state;
        }

        /// <summary>
        /// The object joins the state at the start of the next tick.
        /// </summary>
        public void JoinElement(GObject el)
        {
            State.AddElement(el);
        }

        internal void DoTick(GTime now)
        {
            Tick(now);
        }

        protected virtual void Tick(GTime now)
        {
        }

        public virtual void Clear()
        {
        }
    }
}
