/*
 * Keeps the items in a LinkedList, so adding or removing at either end takes constant time, while
 * Contains and Remove walk the list. The getters and removers at both ends share one empty check,
 * so an empty deque always fails with the same InvalidOperationException message. Enumeration runs
 * from front to back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// A double-ended queue: items are added and removed at either end in constant time.
    /// </summary>
    [Serializable]
    public class Deque<T> : ICollection<T>
    {
        public int Count
        {
            get { return m_list.Count; }
        }

        public void AddToFront(T item)
        {
            m_list.AddFirst(item);
        }

        public void AddToBack(T item)
        {
            m_list.AddLast(item);
        }

        /// <exception cref="InvalidOperationException">The deque is empty.</exception>
        public T GetAtFront()
        {
            CheckNotEmpty();
            return m_list.First.Value;
        }

        /// <exception cref="InvalidOperationException">The deque is empty.</exception>
        public T GetAtBack()
        {
            CheckNotEmpty();
            return m_list.Last.Value;
        }

        /// <exception cref="InvalidOperationException">The deque is empty.</exception>
        public T RemoveFromFront()
        {
            // GetAtFront runs the empty check before RemoveFirst, so the deque's own message is
            // thrown. It also takes the value before the node is removed.
            T item = GetAtFront();
            m_list.RemoveFirst();
            return item;
        }

        /// <exception cref="InvalidOperationException">The deque is empty.</exception>
        public T RemoveFromBack()
        {
            T item = GetAtBack();
            m_list.RemoveLast();
            return item;
        }

        public void Clear()
        {
            m_list.Clear();
        }

        void ICollection<T>.Add(T item)
        {
            // Adding through the ICollection interface appends at the back, so filling the deque
            // as an ICollection keeps the source order.
            AddToBack(item);
        }

        public bool Contains(T item)
        {
            return m_list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            // A linear search from the front removes only the first equal item it finds. It
            // returns false when no item matches.
            return m_list.Remove(item);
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

        private void CheckNotEmpty()
        {
            if (m_list.Count == 0)
                throw new InvalidOperationException("The deque is empty.");
        }

        readonly LinkedList<T> m_list = new LinkedList<T>();
    }
}
