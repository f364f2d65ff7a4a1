/*
 * Wraps a Dictionary so that every read and write takes a lock on one private object, and the
 * wrapped dictionary is never handed out. Keys, Values and enumeration all copy the contents into
 * a new List while holding the lock. As a result, callers iterate a snapshot that later changes do
 * not affect, and the lock is already released while they loop.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JDRModel
{
    public class JDRSyncDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        private readonly object syncRoot = new object();

        private Dictionary<K, V> _data = new Dictionary<K, V>();

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    return _data.Count;
                }
            }
        }

        /// <summary>
        /// This returns a new list on each access, so adding to or removing from it leaves the
        /// dictionary unchanged.
        /// </summary>
        public List<V> Values
        {
            get
            {
                lock (syncRoot)
                {
                    return _data.Values.ToList();
                }
            }
        }

        public List<K> Keys
        {
            get
            {
                lock (syncRoot)
                {
                    return _data.Keys.ToList();
                }
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                _data.Clear();
            }
        }

        public bool Add(K k, V v)
        {
            lock (syncRoot)
            {
                // Returning false on a duplicate key replaces the ArgumentException that
                // Dictionary.Add would throw. The stored value is left unchanged.
                if (_data.ContainsKey(k))
                    return false;
                _data.Add(k, v);
                return true;
            }
        }

        public bool Remove(K k)
        {
            lock (syncRoot)
            {
                return _data.Remove(k);
            }
        }

        public bool HaveKey(K k)
        {
            lock (syncRoot)
            {
                return _data.ContainsKey(k);
            }
        }

        public bool ContainsKey(K k)
        {
            return HaveKey(k);
        }

        public bool TryGetValue(K k, out V v)
        {
            lock (syncRoot)
            {
                return _data.TryGetValue(k, out v);
            }
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            lock (syncRoot)
            {
                // The snapshot is taken under the lock, so iteration cannot meet a
                // collection-modified error. Each call copies the whole dictionary.
                return _data.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (syncRoot)
            {
                return (IEnumerator)_data.ToList().GetEnumerator();
            }
        }

        public V this[K k]
        {
            get
            {
                lock (syncRoot)
                {
                    // A missing key throws KeyNotFoundException. Use TryGetValue when the key may
                    // be absent.
                    return _data[k];
                }
            }
            set
            {
                lock (syncRoot)
                {
                    // The setter adds a missing key or overwrites an existing one, unlike Add,
                    // which refuses duplicates.
                    _data[k] = value;
                }
            }
        }
    }
}
