/*
 * Represents a list entry that carries only a numeric limit. It has an empty title, supplies no
 * resource IDs, passes every filter, and throws when asked for its kind name or to be saved.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    public class ResourceListProviderLimiter : ResourceListProvider
    {
        private readonly int m_nLimit;

        public ResourceListProviderLimiter(int nLimit)
        {
            m_nLimit = nLimit;
        }

        public int Limit
        {
            get
            {
                return m_nLimit;
            }
        }

        public override string Title
        {
            get { return String.Empty; }
        }

        public override string Name
        {
            get { throw new NotSupportedException(); }
        }

        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListProviderLimiter);
        }

        public bool Equals(ResourceListProviderLimiter other)
        {
            // Equality depends only on the limit, so limiters of 10 and 10 are equal, and 10 and
            // 20 are not.
            return other != null && m_nLimit == other.m_nLimit;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListProviderLimiter);
        }

        public override int GetHashCode()
        {
            // Every limiter hashes to zero, which still agrees with Equals, since equal limiters
            // share a hash.
            return 0;
        }

        public override bool MatchesFilter(string strNormalizedFilterText)
        {
            // Any filter text matches, so filtering never hides a limiter.
            return true;
        }

        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Yields null rather than an empty collection, as the default provider does.
            return null;
        }

        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            throw new InvalidOperationException("Limiters cannot be saved.");
        }
    }
}
