using System.Collections;
using System.Collections.Generic;

namespace ContamBase
{
    /// <summary>
    /// The zones, paths, junctions, ducts, controls or systems of a project, numbered from 1 as
    /// in the project file.
    /// </summary>
    public class IconList<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>The item numbered i; null for a number the list does not hold.</summary>
        public T this[int i]
        {
            get { return i >= 1 && i <= items.Count ? items[i - 1] : null; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
