/*
 * Collects, for each bucket, either the set of term offsets chosen from it or a mark that every
 * term of the bucket is chosen, and exposes the result as read-only TextTermGroup values. The
 * collection is filled through Add and AddAllBucketTermIds. The ICollection Add, Clear and Remove
 * methods all throw NotSupportedException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    internal readonly struct TextTermGroup
    {
        public TextTermGroup(int nBucketId, IEnumerable<int> seqSubTerms)
        {
            BucketId = nBucketId;
            // ToArray takes a snapshot, so the group does not change when the source set changes
            // later. A null sequence stays null, which marks all terms of the bucket.
            SubTerms = seqSubTerms is null ? null : ((IList<int>) seqSubTerms.ToArray()).AsReadOnly();
        }

        public int BucketId { get; }
        public ReadOnlyCollection<int> SubTerms { get; }
    }

    internal abstract class TextTermGroupCollectionBase : ICollection<TextTermGroup>
    {
        public abstract void Add(BucketTermId termId);

        public abstract void AddAllBucketTermIds(int nBucketId);

        protected abstract IEnumerator<TextTermGroup> OnGetEnumerator();
        protected abstract int OnGetCount();

        public IEnumerator<TextTermGroup> GetEnumerator()
        {
            return OnGetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<TextTermGroup>.Add(TextTermGroup item)
        {
            throw new System.NotSupportedException();
        }

        void ICollection<TextTermGroup>.Clear()
        {
            throw new System.NotSupportedException();
        }

        bool ICollection<TextTermGroup>.Contains(TextTermGroup item)
        {
            return CollectionImpl.Contains(this, item);
        }

        void ICollection<TextTermGroup>.CopyTo(TextTermGroup[] array, int arrayIndex)
        {
            CollectionImpl.CopyTo(this, array, arrayIndex);
        }

        bool ICollection<TextTermGroup>.Remove(TextTermGroup item)
        {
            throw new System.NotSupportedException();
        }

        public int Count => OnGetCount();
        public bool IsReadOnly => true;
    }

    internal sealed class InMemoryTextTermGroupCollection : TextTermGroupCollectionBase
    {
        private readonly Dictionary<int, HashSet<int>> m_dictTextTermCandidates;

        public InMemoryTextTermGroupCollection()
        {
            m_dictTextTermCandidates = new Dictionary<int, HashSet<int>>();
        }

        public override void Add(BucketTermId termId)
        {
            // A bucket marked by AddAllBucketTermIds holds a null set, so the ?. leaves it
            // unchanged and the bucket keeps meaning all terms. Duplicate offsets collapse in the
            // HashSet.
            var t = m_dictTextTermCandidates.GetOrAddValue(termId.BucketId);
            t?.Add(termId.TermOffset);
        }

        public override void AddAllBucketTermIds(int nBucketId)
        {
            // Replaces any offsets gathered so far with null, the all-terms mark, and later Add
            // calls do not undo it.
            m_dictTextTermCandidates[nBucketId] = null;
        }

        protected override IEnumerator<TextTermGroup> OnGetEnumerator()
        {
            foreach (KeyValuePair<int, HashSet<int>> p in m_dictTextTermCandidates)
                yield return new TextTermGroup(p.Key, p.Value);
        }

        protected override int OnGetCount()
        {
            // This counts buckets, not term offsets.
            return m_dictTextTermCandidates.Count;
        }
    }

}
