/*
 * Holds the per-index caches for document metadata headers and for document sections keyed by
 * string. Create chooses, for each CacheOptions flag, either a StandardIndexComponentCache or a
 * shared non-caching instance, so callers use GetOrAdd the same way whether caching is on or off.
 */
namespace Sytato.SearchEngine {
    using System;

    internal sealed class IndexCache {
        /// <summary>
        /// Built with CacheOptions.None, so both members are the shared non-caching instances.
        /// </summary>
        public static IndexCache None = IndexCache.Create(CacheOptions.None);

        private readonly IIndexComponentCache<DocumentMetadataHeaderData> m_documentMetadataHeaderCache;
        private readonly IIndexComponentKeyedCache<DocumentSection[]> m_documentMetadataSectionsCache;

        public static IndexCache Create(CacheOptions options) {
            var documentMetadataHeaderCache = CreateCache<DocumentMetadataHeaderData>(options.HasFlag(CacheOptions.DocumentMetadataHeaders));
            var documentMetadataSectionsCache = CreateKeyedCache<DocumentSection[]>(options.HasFlag(CacheOptions.DocumentMetadataSections));
            return new IndexCache(documentMetadataHeaderCache, documentMetadataSectionsCache);
        }

        /// <summary>
        /// The header cache holds a single value with no key, so its factory takes no argument.
        /// </summary>
        public DocumentMetadataHeaderData GetOrAdd(Func<DocumentMetadataHeaderData> dataFactory) {
            return m_documentMetadataHeaderCache.GetOrAdd(dataFactory);
        }

        /// <summary>
        /// The key is passed on to the factory, so one delegate can build the sections for any key.
        /// </summary>
        public DocumentSection[] GetOrAdd(string key, Func<string, DocumentSection[]> dataFactory) {
            return m_documentMetadataSectionsCache.GetOrAdd(key, dataFactory);
        }

        private IndexCache(IIndexComponentCache<DocumentMetadataHeaderData> documentMetadataHeaderCache, IIndexComponentKeyedCache<DocumentSection[]> documentMetadataSectionsCache) {
            m_documentMetadataHeaderCache = documentMetadataHeaderCache;
            m_documentMetadataSectionsCache = documentMetadataSectionsCache;
        }

        /// <summary>
        /// A disabled cache returns the shared singleton rather than allocating; otherwise each
        /// call makes a new, separate cache.
        /// </summary>
        private static IIndexComponentCache<T> CreateCache<T>(bool shouldCache) where T : class {
            if(!shouldCache) {
                return NonCachingIndexComponentCache<T>.Instance;
            }

            return new StandardIndexComponentCache<T>();
        }

        private static IIndexComponentKeyedCache<T> CreateKeyedCache<T>(bool shouldCache) where T : class {
            if(!shouldCache) {
                return NonCachingIndexComponentCache<T>.KeyedInstance;
            }

            return new StandardIndexComponentCache<T>();
        }
    }
}
