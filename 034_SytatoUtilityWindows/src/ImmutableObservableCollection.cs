/*
 * Presents any IList<T> through IList<T>, INotifyCollectionChanged and INotifyPropertyChanged.
 * Every read is forwarded to the wrapped list, and every write is rejected with
 * NotSupportedException. The mutating members are explicit interface implementations, so they are
 * hidden from the class's public surface and can only be reached through an interface cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// This class simply wraps a List, allowing objects that require
    /// ObservableCollection semantics to use immutable collections.
    /// However, this class will never raise change-notification events;
    /// it is purely an interface wrapper.
    ///
    /// To check for changes, wait for one of the object's properties to
    /// change, and then call GetEnumerator again.
    /// </summary>
    public sealed class ImmutableObservableCollection<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the caller's list by reference, so later changes made through that list are
        /// visible here even though no event reports them.
        /// </summary>
        private readonly IList<T> m_listBase;

        public ImmutableObservableCollection(IList<T> listBase)
        {
            if (listBase == null)
                throw new ArgumentNullException("listBase");

            m_listBase = listBase;
        }

        #region INotifyCollectionChanged events
#pragma warning disable 67  // These events never happen.
        /// <summary>
        /// The empty accessors store no handler, so subscribing is accepted but nothing is kept or
        /// ever invoked.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged { add { } remove { } }
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
#pragma warning restore 67
        #endregion

        #region IEnumerable<T> methods
        public IEnumerator<T> GetEnumerator()
        {
            return m_listBase.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_listBase.GetEnumerator();
        }
        #endregion

        #region ICollection<T> methods
        /// <summary>
        /// Explicit implementation: reachable only through ICollection&lt;T&gt;, and it throws
        /// whether or not the wrapped list itself is writable.
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        public Boolean Contains(T item)
        {
            return m_listBase.Contains(item);
        }

        public void CopyTo(T[] array, Int32 arrayIndex)
        {
            m_listBase.CopyTo(array, arrayIndex);
        }
        
        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        public Int32 Count
        {
            get { return m_listBase.Count; }
        }

        /// <summary>
        /// Reports true even when the wrapped list is writable, matching the throwing mutators.
        /// </summary>
        public Boolean IsReadOnly
        {
            get { return true; }
        }
        #endregion

        #region IList<T> methods
        public Int32 IndexOf(T item)
        {
            return m_listBase.IndexOf(item);
        }

        void IList<T>.Insert(Int32 index, T item)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        void IList<T>.RemoveAt(Int32 index)
        {
            throw new NotSupportedException("The collection is read-only.");
        }

        /// <summary>
        /// Reads defer to the wrapped list, so an out-of-range index fails with whatever that list
        /// throws. The setter is public yet always throws.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return m_listBase[index];
            }
            set
            {
                throw new NotSupportedException("The collection is read-only.");
            }
        }
        #endregion
    }
}
