using System.Threading;
using TalnoTec;

namespace EngineCore.Simulater
{
    /// <summary>
    /// An object of the simulation. Its controllor gives it an action each tick. Destroy marks it;
    /// the state drops it once IsRealEnd holds, which subclasses tie to their reference count.
    /// </summary>
    public class GObject : ObjectPoolBase
    {
        static int indexSeed = 0;

        public int Index { get; private set; }

        public bool Enable { get; set; }

        public GControllor Controllor { get; private set; }

        public int RefCount { get; private set; }

        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// True once the object has left its state.
        /// </summary>
        public bool IsExit { get; private set; }

        internal GState InState;

        public GObject()
        {
            Index = Interlocked.Increment(ref indexSeed);
            Enable = true;
        }

        public GObject(GControllor controllor) : this()
        {
            Controllor = controllor;
        }

        /// <summary>
        /// An object counts as true while it exists, is not destroyed and is not back in its pool.
        /// </summary>
        public static implicit operator bool(GObject obj)
        {
            return !ReferenceEquals(obj, null) && !obj.IsDestroyed && !obj.idle;
        }

        public void SetControllor(GControllor controllor)
        {
            Controllor = controllor;
        }

        public void AddRef()
        {
            RefCount++;
        }

        public void DecRef()
        {
            if (RefCount > 0)
                RefCount--;
        }

        /// <summary>
        /// Marks the object as ended. It stops acting at once and leaves the state when it is
        /// really ended.
        /// </summary>
        public static void Destroy(GObject obj)
        {
            if (obj == null || obj.IsDestroyed)
                return;
            obj.IsDestroyed = true;
            obj.OnExeDestroy();
        }

        public virtual bool IsRealEnd()
        {
            return IsDestroyed;
        }

        internal void JoinState(GState state)
        {
            InState = state;
            IsExit = false;
            OnJoinState();
        }

        internal void ExitState()
        {
            InState = null;
            IsExit = true;
            OnExitState();
        }

        protected virtual void OnJoinState()
        {
        }

        protected virtual void OnExitState()
        {
        }

        protected virtual void OnExeDestroy()
        {
        }

        /// <summary>
        /// paras[0] is the controllor. A pooled object takes a new index, so it is never mistaken
        /// for its former use.
        /// </summary>
        public override void PoolInit(params object[] paras)
        {
            base.PoolInit(paras);
            Index = Interlocked.Increment(ref indexSeed);
            Controllor = paras != null && paras.Length > 0 ? paras[0] as GControllor : null;
            Enable = true;
            IsDestroyed = false;
            IsExit = false;
            RefCount = 0;
        }

        public override void PoolClear()
        {
            base.PoolClear();
            Controllor = null;
            RefCount = 0;
            InState = null;
        }
    }
}
