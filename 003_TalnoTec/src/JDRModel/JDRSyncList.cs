/*
 * Wraps a List so that every access takes a lock on one private object. The list is only exposed
 * through ToList, which returns a copy. Add, Remove, Clear and Count each work under the same
 * lock.
 */
using System.Collections.Generic;
using System.Linq;

namespace JDRModel
{
    public class JDRSyncList<T>
    {
        private readonly object syncRoot = new object();

        private List<T> _list = new List<T>();

        public JDRSyncList()
        {
        }

        public JDRSyncList(List<T> list)
        {
            lock (syncRoot)
            {
                // A null list throws ArgumentNullException here. The items are copied in, so later
                // changes to the passed list are not seen.
                _list.AddRange(list);
            }
        }

        public List<T> ToList()
        {
            lock (syncRoot)
            {
                return _list.ToList();
            }
        }

        public void Add(T item)
        {
            lock (syncRoot)
            {
                _list.Add(item);
            }
        }

        public void Remove(T item)
        {
            lock (syncRoot)
            {
                // Only the first equal item is removed, and a missing item is silently ignored.
                _list.Remove(item);
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                _list.Clear();
            }
        }

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    return _list.Count;
                }
            }
        }
    }
}
