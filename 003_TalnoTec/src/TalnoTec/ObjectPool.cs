/*
 * Keeps a per-type singleton pool of ObjectPoolBase objects, split into stacks by a key computed
 * from the argument given to Pop. Pop takes from that key's stack or, when it is empty, creates a
 * batch through CreateFun, stamping each new object with its key and a pool id. Push returns an
 * object to the stack named by its own PoolKey and marks it idle. Every internal path forces the
 * thread slot to 1, so all threads share one set of stacks, guarded by the shared syncRoot when
 * IsLock is set. Pooling is bypassed unless IsServer is true and IsNoPool is false, and Init must
 * run first so statistics have a slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using JDRModel;

namespace TalnoTec
{
    public class ObjectPool<T> : ObjectPoolMgrBase where T:ObjectPoolBase
    {
        /// <summary>
        /// Maps thread slot to pool key to a stack of idle objects. Only slot 1 is ever filled,
        /// because callers overwrite threadId.
        /// </summary>
        protected Dictionary<int, Dictionary<object, System.Collections.Generic.Stack<T>>> container = new Dictionary<int, Dictionary<object, System.Collections.Generic.Stack<T>>>();

        protected List<T> switchList = new List<T>(64);

        /// <summary>
        /// One instance per closed T, made in the static constructor with locking and statistics
        /// turned on and registered with ObjectPoolManager.
        /// </summary>
        public static readonly ObjectPool<T> Instance;

        /// <summary>
        /// Every creation path calls this with the object given to Pop, so it must be set before
        /// the first pop or InitCreatePool.
        /// </summary>
        public static Func<object, T> CreateFun;

        /// <summary>
        /// The default key is the argument's full type name plus its hash code. For an argument of
        /// type A.B whose GetHashCode returns 7 the key is "A.B_7", so arguments with different
        /// hash codes get separate stacks.
        /// </summary>
        public static Func<object, object> GetPoolKeyFun = obj => obj.GetType().FullName + "_" + obj.GetHashCode();

        static Dictionary<Type, Func<T>> objectCreateFuns = new Dictionary<Type, Func<T>>();

        static ObjectPool()
        {
            Instance = new ObjectPool<T>();
            Instance.IsLock = true;
            Instance.IsStatis = true;
            ObjectPoolManager.Add(Instance);
        }

        public ObjectPool()
        {
            PoolType = typeof(T);
        }

        public virtual T Pop(object obj)
        {
            // When pooling is off, the new object gets no key, id or idle state, and Push drops it
            // while pooling stays off.
            if (IsNoPool || !IsServer)
            {
                return CreateFun(obj);
            }
            return Pop(Thread.CurrentThread.ManagedThreadId, obj);
        }

        public virtual void Pop(List<T> list, object obj, int count)
        {
            // The list is cleared first, so its earlier contents are lost; on the pooled path it
            // is then filled from thread slot 1.
            list.Clear();
            if (IsNoPool || !IsServer)
            {
                for (var i = 0; i < count; i++)
                {
                    list.Add(CreateFun(obj));
                }
                return;
            }
            PopList(list, 1, GetObjKey(obj), count, obj);

        }

        public virtual R PopTo<R>(object obj) where R : T
        {
            var t = Pop(obj);
            // Yields null when the popped object is a T but not an R; the object has still been
            // counted as popped.
            return t as R;
        }

        public virtual void Push(object obj, T poolObject)
        {
            if (IsNoPool || !IsServer)
            {
                return;
            }
            // The stack is picked by the key stamped on poolObject when it was created, not by
            // obj, which is unused here.
            PushObject(Thread.CurrentThread.ManagedThreadId, poolObject.PoolKey, poolObject);
        }

        public virtual void Pushs(IEnumerable<T> objs,bool isClear=true)
        {
            if (IsNoPool || !IsServer) return;
            if (objs == null) return;
            PushObject(Thread.CurrentThread.ManagedThreadId, objs,isClear);
        }

        /// <summary>
        /// Only records sizes; objects are created later by InitCreatePool or on demand. With
        /// addNum 0, initNumber 10 gives 10 % 3 = 1 per refill, while initNumber 9 gives 0 and
        /// falls back to 10. The isServer default of false leaves pooling off.
        /// </summary>
        public void InitCapacity(int initNumber, int addNum = 0, bool isServer = false)
        {
            IsServer = isServer;
            objectInitNumber = initNumber;
            if (addNum == 0)
            {
                addNum = initNumber % 3;
            }
            if (addNum == 0)
            {
                addNum = 10;
            }
            objectAddNumer = addNum;
        }

        public override void Init(int threadId)
        {
            // All threads share slot 1, so base.Init also creates the statistics slot for 1, which
            // GetStatis needs before any pop, push or create is counted.
            threadId = 1;
            base.Init(threadId);
            if (container.ContainsKey(threadId)) return;
            container[threadId] = new Dictionary<object, System.Collections.Generic.Stack<T>>();
        }

        /// <summary>
        /// Each call adds another objectInitNumber objects to the key's stack, even when it already
        /// holds some.
        /// </summary>
        public void InitCreatePool(int threadId, object obj)
        {
            if (IsNoPool || !IsServer) return;
            threadId = 1;
            var key = GetObjKey(obj);
            if (IsLock)
            {
                lock (syncRoot)
                {
                    InitObject(threadId, GetStack(threadId, key), key, objectInitNumber, obj);
                }
                return;
            }
            var queue = GetStack(threadId, key);
            InitObject(threadId, queue, key, objectInitNumber, obj);
        }

        public override void Clear()
        {
            // Stacks are emptied and dropped but statistics are kept. Objects still handed out go
            // into fresh stacks when they are pushed back.
            foreach (var con in container.Values)
            {
                foreach (var stack in con.Values)
                {
                    while (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                }
            }
            container.Clear();
        }

        public virtual object GetObjKey(object obj)
        {
            return GetPoolKeyFun(obj);
        }

        public override void PrintInfo(StringBuilder sb)
        {
            base.PrintInfo(sb);
            foreach (var con in container)
            {
                foreach (var val in con.Value)
                {
                    sb.AppendLine(string.Format("thread:{0} Key:{1} Count:{2}", con.Key,
                        val.Key, val.Value.Count));
                }
            }
        }
        protected virtual void InitObject(int threadId, Stack<T> queue, object key, int num, object createObj)
        {
            for (var i = 0; i < num; i++)
            {
                var temp = CreateFun(createObj);
                temp.SetPoolKey(key);
                // poolIncId is static on the base, so ids are unique across all pools only under
                // syncRoot. InitCreatePool calls this path under the lock when IsLock is set.
                poolIncId++;
                temp.SetPoolId(poolIncId);
                queue.Push(temp);
            }
            // Counts num objects as created, all of them idle and none popped.
            AddCreate(threadId, key, num, num, 0);
        }

        /// <summary>
        /// Creates max(needNum, num) objects: the first needNum go to list marked not idle, and the
        /// rest go onto the stack. With needNum 3 and num 10, 3 go to list and 7 are stacked; with
        /// needNum 12 and num 10, all 12 go to list.
        /// </summary>
        protected virtual void NewObject(List<T> list, int needNum, int threadId, Stack<T> queue, object key, int num, object createObj)
        {
            if (needNum > 0)
            {
                if (needNum > num)
                {
                    num = needNum;
                }
            }
            for (var i = 1; i <= num; i++)
            {
                var temp = CreateFun(createObj);
                temp.SetPoolKey(key);
                poolIncId++;
                temp.SetPoolId(poolIncId);

                if (i > needNum)
                {
                    queue.Push(temp);
                }
                else
                {
                    list.Add(temp);
                    SetPopStat(temp);
                }
            }
            AddCreate(threadId, key, num, num - needNum, needNum);
        }

        private void PushObject(int threadId, IEnumerable<T> list,bool isClear)
        {
            threadId = 1;
            // Each item is stacked under its own PoolKey and counted one at a time, so one call
            // can fill several stacks.
            if (list == null || !list.Any()) return;
            if (IsLock)
            {
                lock (syncRoot)
                {
                    foreach (var t in list)
                    {
                        NoLockPushObject(threadId, GetStack(threadId, t.PoolKey), t, isClear);
                        PushStatis(threadId, t.PoolKey, 1);
                    }
                }
            }
            else
            {
                foreach (var t in list)
                {
                    NoLockPushObject(threadId, GetStack(threadId, t.PoolKey), t,isClear);
                    PushStatis(threadId, t.PoolKey, 1);
                }
            }
         }

        private void PushObject(int threadId, object key, T t)
        {
            threadId = 1;
            if (IsLock)
            {
                lock (syncRoot)
                {
                    NoLockPushObject(threadId, key, t);
                }
            }
            else
            {
                NoLockPushObject(threadId, key, t);
            }
        }

        private void NoLockPushObject(int threadId, Stack<T> queue, T t, bool isClear = true)
        {
            // An object that is already idle is skipped, so pushing the same object twice does not
            // put it on the stack twice.
            if (t.idle) return;
            if (JDRDebug.IsDebug())
            {
                JDRDebug.Debug("Push:" + t.PoolKey + " PoolId:" + t.PoolId);
            }
            // The object is marked idle before PoolClear runs, and PoolClear runs only when
            // isClear is true.
            t.ChangeIdle(true);
            if (isClear)
                t.PoolClear();
            queue.Push(t);
        }

        private void NoLockPushObject(int threadId, object key, T t)
        {
            var queue = GetStack(threadId, key);
            // This single-object path always clears, since isClear keeps its default of true.
            NoLockPushObject(threadId, queue, t);
            PushStatis(threadId, key, 1);
        }

        protected virtual T Pop(int threadId, object obj)
        {
            threadId = 1;
            if (IsLock)
            {
                lock (syncRoot)
                {
                    return NoLockPop(threadId, obj);
                }
            }
            return NoLockPop(threadId, obj);
        }

        protected virtual void PopList(List<T> list, int threadId, object key, int count, object createObj)
        {
            threadId = 1;
            if (IsLock)
            {
                lock (syncRoot)
                {
                    NoLockPop(list, threadId, key, count, createObj);
                }
            }
            else
            {
                NoLockPop(list, threadId, key, count, createObj);
            }
        }

        protected virtual T NoLockPop(int threadId, object obj)
        {
            var type = GetObjKey(obj);
            var queue = GetStack(threadId, type);
            // A refill creates objectAddNumer objects. If that is 0, as it is before InitCapacity,
            // the stack stays empty and Stack.Pop throws InvalidOperationException.
            if (queue.Count == 0)
            {
                InitObject(threadId, queue, type, objectAddNumer, obj);
            }
            var t = queue.Pop();
            t.ChangeIdle(false);
            PopStatis(threadId, type, 1);
            if (JDRDebug.IsDebug())
            {
                JDRDebug.Debug("Pop:" + type + " PoolID:" + t.PoolId);
            }
            return t;
        }

        protected void NoLockPop(List<T> list,int threadId,object key,int num,object createObj)
        {
            var queue = GetStack(threadId, key);
            // Takes what the stack holds, up to num, and creates the rest. With 4 stacked, num 6
            // and objectAddNumer 10, the 4 are popped and counted, then NewObject makes 10,
            // sending 2 to list and stacking 8.
            var needCreate = num;
            if (queue.Count > 0)
            {
                var popNum = num;
                if (queue.Count < popNum)
                {
                    popNum = queue.Count;
                }
                needCreate = num - popNum;
                for (; popNum > 0; popNum--)
                {
                    var temp = queue.Pop();
                    list.Add(temp);
                    SetPopStat(temp);
                }
                PopStatis(threadId, key, num - needCreate);
            }
            if (needCreate > 0)
            {
                NewObject(list, needCreate, threadId, queue, key, objectAddNumer, createObj);
            }
            if (JDRDebug.IsDebug())
            {
                JDRDebug.Debug("Pop:" + key + " Pool num:" + num);
            }
        }

        protected void SetPopStat(T t)
        {
            t.ChangeIdle(false);
        }

        /// <summary>
        /// Creates the slot dictionary and the key's stack on first use, so a pop on an unseen key
        /// starts from an empty stack and triggers a refill.
        /// </summary>
        protected Stack<T> GetStack(int threadId, object key)
        {
            Dictionary<object, System.Collections.Generic.Stack<T>> typeDir;
            if (!container.TryGetValue(threadId, out typeDir))
            {
                typeDir = new Dictionary<object, System.Collections.Generic.Stack<T>>();
                container[threadId] = typeDir;
            }
            System.Collections.Generic.Stack<T> queue;
            if (!typeDir.TryGetValue(key, out queue))
            {
                queue = new System.Collections.Generic.Stack<T>();
                typeDir[key] = queue;
            }
            return queue;
        }

        public static void Register(Type type, Func<T> fun)
        {
            objectCreateFuns[type] = fun;
        }

        /// <summary>
        /// Visits only objects sitting in stacks, passing each one with its pool key; objects that
        /// are handed out can't be reached from here.
        /// </summary>
        public override void ForeachObject(Action<object, object> action)
        {
            foreach (var k in container.Values)
            {
                foreach (var it in k)
                {
                    foreach (var tt in it.Value)
                    {
                        action(it.Key, tt);
                    }
                }
            }
        }

        public override void ForeachCount(Action<object, int> action)
        {
            foreach (var k in container.Values)
            {
                foreach (var it in k)
                {
                    action(it.Key, it.Value.Count);
                }
            }
        }
    }
}
