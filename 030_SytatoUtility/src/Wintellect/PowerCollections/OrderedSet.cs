using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// A set kept in sorted order, whose items can also be read by index.
    /// </summary>
    [Serializable]
    public class OrderedSet<T> : ICollection<T>
    {
        public OrderedSet()
            : this(Comparer<T>.Default)
        {
        }

        public OrderedSet(IComparer<T> comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");
            m_comparer = comparer;
        }

        public OrderedSet(IEnumerable<T> collection)
            : this()
        {
            AddMany(collection);
        }

        /// <summary>Gets the number of items in the set.</summary>
        public int Count
        {
            get { return m_list.Count; }
        }

        /// <summary>Gets the item at the given position in sorted order.</summary>
        public T this[int index]
        {
            get { return m_list[index]; }
        }

        /// <summary>Adds the item; returns false if an equal item was already present.</summary>
        public bool Add(T item)
        {
            int nIndex = m_list.BinarySearch(item, m_comparer);
            if (nIndex >= 0)
                return false;
            m_list.Insert(~nIndex, item);
            return true;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        /// <summary>Adds each of the items.</summary>
        public void AddMany(IEnumerable<T> collection)
        {
            foreach (T item in collection)
                Add(item);
        }

        public bool Contains(T item)
        {
            return m_list.BinarySearch(item, m_comparer) >= 0;
        }

        /// <summary>Gets the index of the item in sorted order, or -1.</summary>
        public int IndexOf(T item)
        {
            int nIndex = m_list.BinarySearch(item, m_comparer);
            return nIndex >= 0 ? nIndex : -1;
        }

        public bool Remove(T item)
        {
            int nIndex = m_list.BinarySearch(item, m_comparer);
            if (nIndex < 0)
                return false;
            m_list.RemoveAt(nIndex);
            return true;
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        readonly List<T> m_list = new List<T>();
        readonly IComparer<T> m_comparer;
    }
}
