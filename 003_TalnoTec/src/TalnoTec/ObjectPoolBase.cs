using System.Collections.Generic;

namespace TalnoTec
{
    /// <summary>
    /// Base of every pooled object: the pool stamps it with its key and a running id, calls
    /// PoolInit when it is handed out and PoolClear when it comes back.
    /// </summary>
    public class ObjectPoolBase
    {
        public object PoolKey { get; private set; }

        public long PoolId { get; private set; }

        public void SetPoolKey(object key)
        {
            PoolKey = key;
        }

        public void SetPoolId(long id)
        {
            PoolId = id;
        }

        /// <summary>
        /// True while the object waits in its pool.
        /// </summary>
        public bool idle { get; private set; }

        /// <summary>
        /// True from PoolClear until the next PoolInit, and for a new object.
        /// </summary>
        protected bool isClear = true;

        public void ChangeIdle(bool value)
        {
            idle = value;
        }

        public virtual void PoolInit(params object[] paras)
        {
            isClear = false;
        }

        public virtual void PoolClear()
        {
            isClear = true;
        }
    }

    /// <summary>
    /// Counters of one pool key: objects handed out, objects held and objects ever created.
    /// </summary>
    public class ObjectPoolStatis
    {
        public int CurPop;
        public int CurPush;
        public int AllNumber;

    }

    /// <summary>
    /// Registry of every pool created.
    /// </summary>
    public static class ObjectPoolManager
    {
        static readonly List<ObjectPoolMgrBase> pools = new List<ObjectPoolMgrBase>();

        public static void Add(ObjectPoolMgrBase pool)
        {
            lock (pools)
            {
                if (!pools.Contains(pool))
                    pools.Add(pool);
            }
        }
    }
}
