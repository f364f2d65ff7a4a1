/*
 * Keeps a per-type singleton pool of arbitrary objects in one unkeyed stack, with no idle flag or
 * pool id. Pop takes the top object and refills with objectAddNumer new ones when the stack is
 * empty; PopBefore can reject a popped object, which is then dropped. Push runs PushAfter with a
 * caller-supplied info value and then stacks the object. All statistics go to thread slot 1 under
 * the type's full name, so Init(1) must run before InitPool while IsStatis is set.
 */
using System;
using System.Collections.Generic;
using JDRModel;

namespace TalnoTec
{
    public class SysObjectPool<T> : ObjectPoolMgrBase
    {
        protected Stack<T> objPool = new Stack<T>(128);

        protected List<T> switchList = new List<T>(32);

        public static Func<T> CreateFun;

        /// <summary>
        /// Called with Push's info argument before each object is stacked; the default does
        /// nothing.
        /// </summary>
        public static System.Action<object, T> PushAfter = (o, t) => { };

        /// <summary>
        /// Checked on every pooled pop. A false result discards the object instead of returning it
        /// to the stack.
        /// </summary>
        public static System.Func<T, bool> PopBefore = t => true;

        public static readonly SysObjectPool<T> Instance;
        protected static string tTypeName;

        static SysObjectPool()
        {
            tTypeName = typeof(T).FullName;
            Instance = new SysObjectPool<T>();
            Instance.IsLock = true;
            Instance.IsStatis = true;
            ObjectPoolManager.Add(Instance);
        }

        /// <summary>
        /// With pooling off, every call goes to CreateFun, so PopBefore is never consulted.
        /// </summary>
        public T Pop()
        {
            if (IsNoPool || !IsServer)
            {
                return CreateFun();
            }
            return PopObject();
        }

        /// <summary>
        /// Unlike ObjectPool, no idle check is made here, so the stack takes the object every time
        /// it is pushed.
        /// </summary>
        public void Push(object info, T obj)
        {
            if (IsNoPool || !IsServer)
            {
                return;
            }
            PushObject(info, obj);
        }
        public void Push(object info, IEnumerable<T> objs)
        {
            if (IsNoPool || !IsServer)
            {
                return;
            }
            if (objs == null) return;
            PushList(info, objs);
        }

        /// <summary>
        /// Appends to list without clearing it first.
        /// </summary>
        public virtual void Pop(List<T> list, int count)
        {
            if (IsNoPool || !IsServer)
            {
                for (var i = 0; i < count; i++)
                {
                    list.Add(CreateFun());
                }
                return;
            }
            PopList(list, count);
        }

        private void PushObject(object info, T obj)
        {
            if (IsLock)
            {
                lock (syncRoot)
                {
                    NoLockPushObject(info, obj);
                }
            }
            else
            {
                NoLockPushObject(info, obj);
            }
        }

        private void PushList(object info, IEnumerable<T> objs)
        {
            if (IsLock)
            {
                lock (syncRoot)
                {
                    NoLockPushObject(info, objs);
                }
            }
            else
            {
                NoLockPushObject(info,objs);
            }
        }

        private void NoLockPushObject(object info, IEnumerable<T> objs)
        {
            var count = 0;
            foreach (var t in objs)
            {
                PushAfter(info,t);
                objPool.Push(t);
                count++;
            }
            PushStatis(1, tTypeName, count);
        }
        private void NoLockPushObject(object info,T obj)
        {
            PushAfter(info, obj);
            objPool.Push(obj);
            PushStatis(1, tTypeName, 1);
        }

        private T PopObject()
        {
            if (IsLock)
            {
                lock (syncRoot)
                {
                    return NoLockPop();
                }
            }
            return NoLockPop();
        }

        protected virtual T NoLockPop()
        {
            if (objPool.Count == 0)
            {
                // With objectAddNumer still 0, as it is before InitPool, nothing is created and
                // Stack.Pop throws InvalidOperationException.
                CreateObject(objectAddNumer);
            }
            var t = objPool.Pop();
            // A rejected object is neither returned nor put back on the stack, and the pop is not
            // counted in the statistics.
            if (!PopBefore(t))
            {
                return default(T);
            }
            PopStatis(1, tTypeName, 1);
            return t;

        }

        protected virtual void CreateObject(int num)
        {
            for (var i = 0; i < num; i++)
            {
                objPool.Push(CreateFun());
            }
            AddCreate(1, tTypeName, num, num, 0);
        }

        /// <summary>
        /// initNumber objects are created now. An addNum below 1 becomes initNumber % 3, raised to
        /// at least 1, so an empty stack always grows on pop.
        /// </summary>
        public virtual void InitPool(int initNumber, int addNum, bool isServer)
        {
            IsServer = isServer;
            // objectAddNumer briefly holds initNumber so the % 3 fallback can read it. With addNum
            // 0, initNumber 11 gives 2, and initNumber 9 gives max(1, 0) = 1.
            objectAddNumer = initNumber;
            if (addNum < 1)
            {
                addNum = Math.Max(1, objectAddNumer % 3);
            }
            objectAddNumer = addNum;
            // The initial objects are created even when isServer is false, though Pop then
            // bypasses them.
            CreateObject(initNumber);
        }

        protected virtual void PopList(List<T> list, int count)
        {
            if (IsLock)
            {
                lock (syncRoot)
                {
                    NoLockPop(list, count);
                }
            }
            else
            {
                NoLockPop(list, count);
            }
        }

        protected void NoLockPop(List<T> list, int num)
        {
            var queue = objPool;
            var needCreate = num;
            if (queue.Count > 0)
            {
                var popNum = num;
                if (queue.Count < popNum)
                {
                    popNum = queue.Count;
                }
                needCreate = num - popNum;
                while (popNum > 0)
                {
                    var temp = queue.Pop();
                    // Each rejected object raises needCreate so that a new one replaces it. With 5
                    // stacked, num 3 and one rejection, list gets 2, PopStatis counts 2, and
                    // NewObject supplies the third.
                    if (!PopBefore(temp))
                    {
                        needCreate++;
                    }
                    else
                        list.Add(temp);
                    popNum--;
                }
                PopStatis(1, tTypeName, num - needCreate);
            }
            if (needCreate > 0)
            {
                NewObject(list, needCreate, queue, objectAddNumer);
            }
            if (JDRDebug.IsDebug())
            {
                JDRDebug.Debug("Pop:" + tTypeName + " Pool num:" + num);
            }
        }

        /// <summary>
        /// Makes max(needNum, num) objects, the first needNum for list and the rest for the stack;
        /// these new objects are not passed through PopBefore.
        /// </summary>
        protected virtual void NewObject(List<T> list, int needNum, Stack<T> queue, int num)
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
                var temp = CreateFun();

                if (i > needNum)
                {
                    queue.Push(temp);
                }
                else
                {
                    list.Add(temp);
                }
            }
            AddCreate(1, tTypeName, num, num - needNum, needNum);
        }

        /// <summary>
        /// Every object is reported under the type's full name, which is the same key the
        /// statistics use.
        /// </summary>
        public override void ForeachObject(Action<object, object> action)
        {
            foreach (var it in objPool)
            {
                action(tTypeName, it);
            }
        }

        public override void ForeachCount(Action<object, int> action)
        {
            action(tTypeName, objPool.Count);
        }
    }
}
