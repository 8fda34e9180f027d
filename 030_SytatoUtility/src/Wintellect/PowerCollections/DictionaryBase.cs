/*
 * Builds the rest of IDictionary on the lookup, enumeration, removal and clearing a subclass
 * provides. ContainsKey, Contains and the getter all go through TryGetValue, and Keys, Values and
 * CopyTo walk the enumerator. Adding stores through the indexer setter, which throws
 * NotSupportedException here, so a subclass overrides the setter to make both Add overloads work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Base of dictionaries: a subclass supplies Count, TryGetValue, GetEnumerator, the indexer setter, Remove and
    /// Clear; the rest of <see cref="IDictionary{TKey,TValue}"/> is built on them.
    /// </summary>
    [Serializable]
    public abstract class DictionaryBase<TKey, TValue> : IDictionary<TKey, TValue>
    {
        public abstract int Count { get; }

        public abstract bool TryGetValue(TKey key, out TValue value);

        public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        public abstract bool Remove(TKey key);

        public abstract void Clear();

        /// <summary>Gets or sets the value of the key; getting an absent key throws KeyNotFoundException.</summary>
        public virtual TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException("Key not found: " + key);
                return value;
            }
            // Add relies on this setter to store the value. Unless a subclass overrides it, both
            // Add overloads throw NotSupportedException once the duplicate check passes.
            set { throw new NotSupportedException(); }
        }

        /// <exception cref="ArgumentException">The key is already present.</exception>
        public virtual void Add(TKey key, TValue value)
        {
            // The duplicate check comes first, so an existing key throws ArgumentException instead
            // of being overwritten by the setter.
            if (ContainsKey(key))
                throw new ArgumentException("The key is already present.", "key");
            this[key] = value;
        }

        public virtual ICollection<TKey> Keys
        {
            // Each call copies the keys into a new read-only list. The result costs O(n) and is a
            // snapshot that does not follow later changes.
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
            // through, after some pairs are already written.
            foreach (var pair in this)
                array[arrayIndex++] = pair;
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // A pair is removed only when both its key and its value match. A key that holds a
            // different value is left in place.
            return Contains(item) && Remove(item.Key);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
