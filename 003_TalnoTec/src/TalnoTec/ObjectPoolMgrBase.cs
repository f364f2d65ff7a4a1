/*
 * Holds the bookkeeping shared by the generic pools. The lock object, the global off switch and
 * the id counter are static, so every pool shares them. Each instance keeps its own settings plus
 * counters of idle, handed-out and created objects per thread slot and key, and a slot must be set
 * up with Init before anything is counted in it.
 */
namespace TalnoTec
{
    public class ObjectPoolMgrBase
    {
        /// <summary>
        /// Static in this non-generic base, so every pool of every type locks the same object, and
        /// one pool's work blocks the others.
        /// </summary>
        protected static readonly object syncRoot = new object();

        /// <summary>
        /// Setting this makes every pool create fresh objects on pop and ignore pushes.
        /// </summary>
        public static bool IsNoPool = false;

        public static long poolIncId;

        protected System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<object, ObjectPoolStatis>> Statis = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<object, ObjectPoolStatis>>();

        protected int objectInitNumber = 0;
        protected int objectAddNumer = 0;

        public bool IsLock { get; set; }

        public bool IsStatis { get; set; }

        public System.Type PoolType { get; protected set; }

        public bool IsServer { get; protected set; }

        public ObjectPoolMgrBase()
        {

        }

        /// <summary>
        /// CurPush tracks idle objects and CurPop tracks handed-out ones. After a batch of 10 is
        /// created and 3 are popped, CurPush is 7 and CurPop is 3; pushing one back gives 8 and 2.
        /// </summary>
        public void PushStatis(int threadId, object key, int count = 1)
        {
            if (!IsStatis) return;
            ObjectPoolStatis statis = GetStatis(threadId, key);
            statis.CurPop -= count;
            statis.CurPush += count;
        }

        public void PopStatis(int threadId, object key, int num = 1)
        {
            if (!IsStatis) return;
            ObjectPoolStatis statis = GetStatis(threadId, key);
            statis.CurPop += num;
            statis.CurPush -= num;
        }

        public void AddCreate(int threadId, object key, int num, int push, int pop)
        {
            if (!IsStatis) return;
            ObjectPoolStatis statis = GetStatis(threadId, key);
            statis.CurPush += push;
            statis.AllNumber += num;
            statis.CurPop += pop;
        }

        public virtual void Init(int threadId)
        {
            if (Statis.ContainsKey(threadId)) return;
            Statis[threadId] = new System.Collections.Generic.Dictionary<object, ObjectPoolStatis>();
        }

        /// <summary>
        /// The slot dictionary must already exist from Init: for an unknown threadId dir is null
        /// and the lookup throws NullReferenceException. Key entries are created on first use.
        /// </summary>
        private ObjectPoolStatis GetStatis(int threadId, object key)
        {
            System.Collections.Generic.Dictionary<object, ObjectPoolStatis> dir;
            Statis.TryGetValue(threadId, out dir);
            ObjectPoolStatis statis;
            if (!dir.TryGetValue(key, out statis))
            {
                statis = new ObjectPoolStatis();
                dir[key] = statis;
            }
            return statis;
        }

        /// <summary>
        /// Hands out the live per-slot dictionaries, so any changes made in act affect the
        /// counters.
        /// </summary>
        public void Foreach(System.Action<int, System.Collections.Generic.Dictionary<object, ObjectPoolStatis>> act)
        {
            foreach (var it in Statis)
            {
                act(it.Key, it.Value);
            }
        }

        public virtual void ForeachCount(System.Action<object, int> action)
        {

        }

        public virtual void PrintInfo(System.Text.StringBuilder sb)
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void ForeachObject(System.Action<object, object> action)
        {
        }
    }
}
