using System.Collections;
using System.Collections.Generic;

namespace ContamBase
{
    /// <summary>
    /// A list of values kept in the order of their keys. Adding a key that is already present
    /// replaces its value, so each key is held once. Enumerating yields the values in key order.
    /// </summary>
    public class SortedElementList<TKey, TValue> : IEnumerable<TValue>
    {
        private readonly SortedList<TKey, TValue> list = new SortedList<TKey, TValue>();

        public int Count
        {
            get { return list.Count; }
        }

        public IList<TValue> Values
        {
            get { return list.Values; }
        }

        public TValue this[TKey key]
        {
            get { return list[key]; }
        }

        public void Add(TKey key, TValue value)
        {
            list[key] = value;
        }

        public bool ContainsName(TKey key)
        {
            return list.ContainsKey(key);
        }

        public void Remove(TKey key)
        {
            list.Remove(key);
        }

        public int IndexOfKey(TKey key)
        {
            return list.IndexOfKey(key);
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return list.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
