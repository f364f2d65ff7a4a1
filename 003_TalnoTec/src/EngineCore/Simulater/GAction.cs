namespace EngineCore.Simulater
{
    /// <summary>
    /// What a controllor decides an object does on one tick; the state runs it right away.
    /// </summary>
    public abstract class GAction
    {
        /// <summary>
        /// The action of an object that does its work itself (or nothing) inside GetAction.
        /// </summary>
        public static readonly GAction Empty = new EmptyAction();

        public abstract void Execute(GObject current, GTime time);

        sealed class EmptyAction : GAction
        {
            public override void Execute(GObject current, GTime time)
            {
            }
        }
    }
}
