/*
 * Builds a read-only IList from Count and the index getter a subclass provides. Search, copying
 * and enumeration all loop over indexes. Each changing member is explicit and throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Base of read-only lists: a subclass supplies Count and the indexer; every change throws NotSupportedException.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyListBase<T> : IList<T>
    {
        public abstract int Count { get; }

        public abstract T this[int index] { get; }

        T IList<T>.this[int index]
        {
            get { return this[index]; }
            set { throw ReadOnly(); }
        }

        public virtual int IndexOf(T item)
        {
            var comparer = EqualityComparer<T>.Default;
            // A linear search with the default equality comparer that reads Count on each pass.
            // Contains is built on it.
            for (int i = 0; i < Count; i++)
            {
                if (comparer.Equals(this[i], item))
                    return i;
            }
            return -1;
        }

        public virtual bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            // Writes the items at arrayIndex + i with no bounds check first, so a short array
            // throws after a partial copy.
            for (int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Enumerates lazily by index, reading Count and the indexer at each step, so no
            // version check is made while iterating.
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return true; }
        }

        void IList<T>.Insert(int index, T item) { throw ReadOnly(); }
        void IList<T>.RemoveAt(int index) { throw ReadOnly(); }
        void ICollection<T>.Add(T item) { throw ReadOnly(); }
        void ICollection<T>.Clear() { throw ReadOnly(); }
        bool ICollection<T>.Remove(T item) { throw ReadOnly(); }

        private static Exception ReadOnly()
        {
            return new NotSupportedException("The list is read-only.");
        }
    }
}
