/*
 * Builds a read-only IDictionary from the count, lookup and enumeration a subclass provides.
 * Lookups go through TryGetValue, and listings walk the enumerator. Every changing member of
 * IDictionary and ICollection is implemented explicitly and throws NotSupportedException, so those
 * members are reached only through an interface reference, and IsReadOnly reports true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Base of read-only dictionaries: a subclass supplies Count, TryGetValue and GetEnumerator; every change throws
    /// NotSupportedException.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyDictionaryBase<TKey, TValue> : IDictionary<TKey, TValue>
    {
        public abstract int Count { get; }

        public abstract bool TryGetValue(TKey key, out TValue value);

        public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        /// <exception cref="KeyNotFoundException">The key is absent.</exception>
        public virtual TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException("Key not found: " + key);
                return value;
            }
        }

        /// <summary>
        /// The public indexer has no setter. IDictionary requires one, so this explicit indexer
        /// supplies it, and the setter fails through ReadOnly.
        /// </summary>
        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get { return this[key]; }
            set { throw ReadOnly(); }
        }

        public virtual ICollection<TKey> Keys
        {
            // Each call walks the enumerator and builds a fresh read-only list of keys. This costs
            // O(n) and gives a snapshot taken at the moment of the call.
            get { return this.Select(x => x.Key).ToList().AsReadOnly(); }
        }

        public virtual ICollection<TValue> Values
        {
            get { return this.Select(x => x.Value).ToList().AsReadOnly(); }
        }

        public virtual bool ContainsKey(TKey key)
        {
            TValue value;
            return TryGetValue(key, out value);
        }

        public virtual bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            return TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        public virtual void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // There is no bounds check first, so an array that is too small throws partway
            // through, after some pairs are written.
            foreach (var pair in this)
                array[arrayIndex++] = pair;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return true; }
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value) { throw ReadOnly(); }
        bool IDictionary<TKey, TValue>.Remove(TKey key) { throw ReadOnly(); }
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { throw ReadOnly(); }
        void ICollection<KeyValuePair<TKey, TValue>>.Clear() { throw ReadOnly(); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) { throw ReadOnly(); }

        /// <summary>
        /// Returns the exception rather than throwing it, so each one-line member can write throw
        /// ReadOnly() and share one message.
        /// </summary>
        private static Exception ReadOnly()
        {
            return new NotSupportedException("The dictionary is read-only.");
        }
    }
}
