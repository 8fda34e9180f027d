namespace Sytato.DigitalLibrary.Searching
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using Sytato.Utility;
    using Sytato.Utility.Net;
    using Sytato.Utility.Windows;
    using Sytato.Utility.Threading;
    using Sytato.DigitalLibrary;
    using Sytato.DigitalLibrary.LibApi;

    /// <summary>
    /// The base type for objects that describe highlighted article preview search results.
    /// </summary>
    [ObjectiveCVisible]
    public class ResourceArticlePreviewSearchResultBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceArticlePreviewSearchResult" /> class.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="hitCount">The hit count.</param>
        public ResourceArticlePreviewSearchResultBase(string resourceId, int hitCount)
        {
            m_resourceId = resourceId;
            m_hitCount = hitCount;
        }

        /// <summary>
        /// Gets the resource id.
        /// </summary>
        public string ResourceId
        {
            get { return m_resourceId; }
        }

        /// <summary>
        /// Gets the number of distinct search result locations within the article that matched a user query.
        /// </summary>
        public int HitCount
        {
            get { return m_hitCount; }
        }

        /// <summary>
        /// The resource id.
        /// </summary>
        private readonly string m_resourceId;

        /// <summary>
        /// The hit count.
        /// </summary>
        private readonly int m_hitCount;
    }

    /// <summary>
    /// Describes a single highlighted preview synthesized for an online bookstore query result.
    /// </summary>
    [ObjectiveCVisible]
    public class BookstoreArticlePreviewSearchResult : ResourceArticlePreviewSearchResultBase, ICollapsableArticlePreviewSearchResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BookstoreArticlePreviewSearchResult"/> class.
        /// </summary>
        /// <param name="resourceId">The library resource id.</param>
        /// <param name="articleIndex">The zero-based offset of the article associated with this highlighted preview.</param>
        /// <param name="hitCount">The number of search results matched within the article.</param>
        /// <param name="articleTitle">The title of the article that generated this preview.</param>
        /// <param name="preview">The synthesized preview, as an immutable collection of rich text elements.</param>
        public BookstoreArticlePreviewSearchResult(string resourceId, int articleIndex,
            int hitCount, ReadOnlyCollection<Sytato.RichText.RichTextElement> articleTitle, ReadOnlyCollection<Sytato.RichText.RichTextElement> preview)
            : base(resourceId, hitCount)
        {
            m_articleIndex = articleIndex;
            m_articleTitle = articleTitle;
            m_preview = preview;
        }

        /// <summary>
        /// Gets the zero-based offset of the article associated with this preview.
        /// The full article preview can be extracted from the owning resource given its resource id and the
        /// article index.
        /// </summary>
        public int ArticleIndex
        {
            get { return m_articleIndex; }
        }

        /// <summary>
        /// Gets an immutable collection of rich text elements denoting the article title, optionally including the title of
        /// any parent articles.
        /// </summary>
        public ReadOnlyCollection<Sytato.RichText.RichTextElement> ArticleTitle
        {
            get { return m_articleTitle; }
        }

        /// <summary>
        /// Gets the fragmented preview describing the results located within the associated article.
        /// </summary>
        public ReadOnlyCollection<Sytato.RichText.RichTextElement> Preview
        {
            get { return m_preview; }
        }

        /// <summary>
        /// Gets the article index associated with this article preview.
        /// </summary>
        private readonly int m_articleIndex;


        /// <summary>
        /// Gets the article name associated with the preview.
        /// </summary>
        private readonly ReadOnlyCollection<Sytato.RichText.RichTextElement> m_articleTitle;

        /// <summary>
        /// Gets the fragmented preview describing the particular query matches within the article.
        /// </summary>
        private readonly ReadOnlyCollection<Sytato.RichText.RichTextElement> m_preview;
    }


    /// <summary>
    /// Stands in for one article row of an expanded resource until its hit is fetched; ArticleId is
    /// the zero-based article position within that resource.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class CollapsablePlaceHolderSearchResult
    {
        public CollapsablePlaceHolderSearchResult(string documentId, int articleId, PlaceHolderKind kind)
        {
            m_documentId = documentId;
            m_articleId = articleId;
            m_kind = kind;
        }

        public int ArticleId
        {
            get { return m_articleId; }
        }

        public string DocumentId
        {
            get { return m_documentId; }
        }

        public PlaceHolderKind Kind
        {
            get { return m_kind; }
        }

        private readonly string m_documentId;

        private readonly int m_articleId;

        private readonly PlaceHolderKind m_kind;
    }

    /// <summary>
    /// Describes a single highlighted preview synthesized from a locally materialized library resource.
    /// </summary>
    [ObjectiveCVisible]
    public class ResourceArticlePreviewSearchResult : ResourceArticlePreviewSearchResultBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceArticlePreviewSearchResult"/> class.
        /// </summary>
        /// <param name="resourceId">The library resource id.</param>
        /// <param name="hitCount">The number of search results matched within the article.</param>
        /// <param name="previewSegments">Preview segements containing highlighted search results as matched by the search query.</param>
        public ResourceArticlePreviewSearchResult(string resourceId,
            int hitCount, ReadOnlyCollection<PreviewSegment> previewSegments)
            : base(resourceId, hitCount)
        {
            m_previewSegments = previewSegments;
        }

        /// <summary>
        /// Gets the fragmented preview describing the results located within the associated article.
        /// </summary>
        public ReadOnlyCollection<PreviewSegment> PreviewSegments
        {
            get { return m_previewSegments; }
        }

        /// <summary>
        /// Gets the fragmented preview describing the particular query matches within the article.
        /// </summary>
        private readonly ReadOnlyCollection<PreviewSegment> m_previewSegments;
    }

    /// <summary>
    /// Describes a single highlighted preview synthesized from a locally materialized library resource.
    /// </summary>
    public sealed class CollapsableResourceArticlePreviewSearchResult : ResourceArticlePreviewSearchResult, ICollapsableArticlePreviewSearchResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsableResourceArticlePreviewSearchResult"/> class.
        /// </summary>
        /// <param name="strResourceId">The library resource id.</param>
        /// <param name="nHitCount">The number of search results matched within the article.</param>
        /// <param name="articleIndex">The zero-based article offset of the article matched within the resource.</param>
        /// <param name="collPreviewSegments">Preview segements containing highlighted search results as matched by the search query.</param>
        public CollapsableResourceArticlePreviewSearchResult(string strResourceId,
            int nHitCount, int articleIndex, ReadOnlyCollection<PreviewSegment> collPreviewSegments)
            : base(strResourceId, nHitCount, collPreviewSegments)
        {
            m_articleIndex = articleIndex;
        }

        /// <summary>
        /// Gets the article index associated with the article preview.
        /// </summary>
        public int ArticleIndex
        {
            get { return m_articleIndex; }
        }

        /// <summary>
        /// The article index.
        /// </summary>
        private readonly int m_articleIndex;
    }

    /// <summary>
    /// Searches the remote bookstore, lists up to five matching resources and fills expanded ones
    /// with up to three article previews each.
    /// </summary>
    public sealed class CollapsableResourceBookstoreSearcher : ICollapsableResourceSearcher
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsableResourceBookstoreSearcher"/> class, specifying the search query and keywords.
        /// </summary>
        /// <param name="webRequestFactory">The library services HTTP web request factory.</param>
        /// <param name="libApiClient">A client for searching library resources remotely.</param>
        /// <param name="query">The user search query.</param>
        public CollapsableResourceBookstoreSearcher(IHttpWebRequestFactory webRequestFactory, LibApiClient libApiClient,
            Query query)
        {
            m_webRequestFactory = webRequestFactory;
            m_libApiClient = libApiClient;
            m_query = query.Text;
            m_contentResults = new Dictionary<string, ReadOnlyCollection<LibApiArticleSearchHit>>();
        }

        /// <summary>
        /// Initializes this search.
        /// </summary>
        public SearchResultSummary Initialize(IWorkState state)
        {
            // Initialize may run only once; a second call fails because the resource list is
            // already set.
            Verify.IsNull(m_allResources);
            m_allResources = GetResources(state);
            return m_allResources.Summary;
        }

        /// <summary>
        /// Gets the collection of all resource-level results. This will return <see langword="null" /> until the search has been initialized.
        /// </summary>
        /// <value><see cref="CollapsableResourceCollection"/> or null if initialize is not called.</value>
        public CollapsableResourceCollection AllResources
        {
            get { return m_allResources; }
        }

        /// <summary>
        /// Gets the text of the search query.
        /// </summary>
        public string Query
        {
            get { return m_query; }
        }

        /// <summary>
        /// Gets the number of results per page.
        /// </summary>
        public int PageSize
        {
            get { return c_defaultPageSize; }
        }

        /// <summary>
        /// Gets the number of pages of results.
        /// </summary>
        public int PageCount
        {
            get { return 1; }
        }

        public IEnumerable<object> EnumerateAllResults(IWorkState state)
        {
            // Runs a fresh remote query and cover download rather than reusing the list from
            // Initialize, so expanded states set by the user are not reflected here.
            var collResources = GetResources(state);
            foreach (CollapsableResource resource in collResources.Resources)
            {
                RemoteCollapsableResource libraryResource = resource as RemoteCollapsableResource;
                Verify.IsNotNull(libraryResource);
                yield return GetResultForResource(libraryResource);
            }
        }

        /// <summary>
        /// Gets a placeholder result representing the indicated resource.
        /// </summary>
        public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page, bool nextPage = false)
        {
            // The nextPage flag is ignored, because all results fit on the single page.
            return GetPlaceholderResultsForPage(page);
        }


        /// <summary>
        /// Gets a placeholder result representing the indicated resource.
        /// </summary>
        public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page)
        {
            Verify.IsNotNull(AllResources);
            // Pages are one-based; the page number only needs to be positive, since every resource
            // is listed on each call.
            Verify.IsTrue(page > 0);
            var documentsToSearch = new List<string>();
            var results = new List<object>();
            foreach (CollapsableResource resource in AllResources.Resources)
            {
                RemoteCollapsableResource libraryResource = resource as RemoteCollapsableResource;
                Verify.IsNotNull(libraryResource);
                results.Add(GetResultForResource(libraryResource));
                if (libraryResource.Expanded)
                {
                    documentsToSearch.Add(resource.DocumentId);
                    // Adds at most three placeholders per expanded resource, for example two for a
                    // resource with two matching articles and three for one with ten.
                    for (int i = 0; i < Math.Min(resource.ArticleCount, c_preferredMaximumSearchResultsPerResource); ++i)
                    {
                        results.Add(new CollapsablePlaceHolderSearchResult(resource.DocumentId, i, PlaceHolderKind.Article));
                    }
                    // A resource-level preview entry follows that resource's article placeholders.
                    results.AddRange(GetResourceLevelSupplementaryResults(resource));
                }
            }
            return new CollapsableResourcePlaceholderSearchResults(results, documentsToSearch);
        }

        public CollapsableResourceSearchResults GetResultsForPlaceholderResults(CollapsableResourcePlaceholderSearchResults results, IWorkState state)
        {
            // If nothing is expanded, no remote calls are made and the placeholder list is
            // returned unchanged.
            if (results.DocumentsToSearch.Count == 0)
            {
                return new CollapsableResourceSearchResults(results.Results);
            }

            var newResults = results.Results.ToList();
            foreach (var documentId in results.DocumentsToSearch)
            {
                ReadOnlyCollection<LibApiArticleSearchHit> articleHits = null;
                // The lock covers only the dictionary access; the remote call runs unlocked, so
                // two threads may fetch the same document at once.
                lock (m_contentResults)
                {
                    articleHits = m_contentResults.GetValueOrDefault(documentId);
                }

                if (articleHits == null)
                {
                    // Blocks on the async call, and a null response is cached as an empty list so
                    // the document is not requested again.
                    articleHits = m_libApiClient.GetArticleHitsAsync(state, documentId, Query, 0, c_preferredMaximumSearchResultsPerResource).Result ?? ListUtility.CreateReadOnlyCollection<LibApiArticleSearchHit>();
                    lock (m_contentResults)
                    {
                        m_contentResults[documentId] = articleHits;
                    }
                }
                // Hit i is matched to the placeholder with ArticleId i, so hits must arrive in the
                // same order the placeholders were numbered.
                int i = 0;
                foreach (LibApiArticleSearchHit articleHit in articleHits)
                {
                    int found = -1;
                    for (int j = 0; j < results.Results.Count; ++j)
                    {

                        CollapsablePlaceHolderSearchResult placeholderResult = newResults[j] as CollapsablePlaceHolderSearchResult;
                        if (placeholderResult != null && placeholderResult.DocumentId == documentId &&
                            placeholderResult.ArticleId == i)
                        {
                            found = j;
                            break;
                        }
                    }

                    if (found >= 0)
                    {
                        // Each placeholder is replaced in place, which keeps the result order; a
                        // hit with no matching placeholder is dropped.
                        newResults.RemoveAt(found);
                        newResults.Insert(found,
                            new BookstoreArticlePreviewSearchResult(documentId,
                                i,
                                articleHit.HitCount,
                                articleHit.ArticleTitle,
                                articleHit.HitContext));
                    }
                    ++i;
                }
            }

            return new CollapsableResourceSearchResults(newResults);
        }

        private CollapsableResourceCollection GetResources(IWorkState state)
        {
            // At most five resources are requested, and PageCount stays one however many hits
            // exist.
            LibApiResourceSearchHits hits = m_libApiClient.GetResourceHitsAsync(state, Query, 0, c_maximumResourceHits).Result;

            if (hits == null)
            {
                // A null response yields an empty collection with an all-zero summary rather than
                // an error.
                return new CollapsableResourceCollection(ListUtility.CreateReadOnlyCollection<CollapsableResource>(), new SearchResultSummary(0,0,0,0));
            }
            var collResources = new List<CollapsableResource>();
            foreach (LibApiResourceSearchHit hit in hits.Hits)
            {
                // Cover images are downloaded one after another on this thread while the resource
                // list is being built.
                BitmapSource coverImage = RemoteCoverImageUtility.GetRemoteCoverImage(m_webRequestFactory, hit.ResourceId, state);
                collResources.Add(new RemoteCollapsableResource(hit.Title, coverImage, hit.ResourceId,
                    hit.ArticleHitCount, hit.TotalHitCount));
            }

            var summary = new SearchResultSummary(hits.TotalHitCount, hits.ArticleHitCount, hits.TotalHitCount, hits.ResourceHitCount);

            if (collResources.Count != 0)
            {
                // Only the first resource starts expanded, so the first page shows article
                // previews for the top hit alone.
                collResources[0].Expanded = true;
            }

            return new CollapsableResourceCollection(collResources.ToReadOnlyCollection(), summary);
        }

        public CollapsableResourceSearchResult GetResultForResource(RemoteCollapsableResource resource)
        {
            var metadataProvider = new RemoteResourceSearchResultMetadataProvider(resource.DocumentId, resource.Title, resource.Image);
            return new CollapsableResourceSearchResult
                (
                metadataProvider,
                resource.ArticleCount,
                resource.HitCount
                );
        }

        private ReadOnlyCollection<RemoteResourcePreviewSearchResult> GetResourceLevelSupplementaryResults(CollapsableResource resource)
        {
            return ListUtility.CreateReadOnlyCollection(new RemoteResourcePreviewSearchResult(resource.DocumentId));
        }

        public int GetPageForResource(string resourceId)
        {
            return 1;
        }

        public bool IsResourceExpanded(string resourceId)
        {
            // First throws if the id is not among the listed resources, and these members need
            // Initialize to have run first.
            return m_allResources.Resources.First(r => r.DocumentId == resourceId).Expanded;
        }

        public void ToggleResourceExpanded(string resourceId)
        {
            var resource = m_allResources.Resources.First(r => r.DocumentId == resourceId);
            resource.Expanded = !resource.Expanded;
        }

        public bool AnyResourcesCollapsed()
        {
            return m_allResources.Resources.Any(r => !r.Expanded);
        }

        public bool AnyResourcesExpanded()
        {
            return m_allResources.Resources.Any(r => r.Expanded);
        }

        public void ExpandAll()
        {
            UpdateExpandedOnAll(true);
        }

        public void CollapseAll()
        {
            UpdateExpandedOnAll(false);
        }

        public bool CanContinue { get; private set; }

        private void UpdateExpandedOnAll(bool expanded)
        {
            // Before Initialize, expanding or collapsing all does nothing instead of throwing.
            if (m_allResources != null)
            {
                m_allResources.Resources.ForEach(r => r.Expanded = expanded);
            }
        }


        private static class RemoteCoverImageUtility
        {
            /// <summary>
            /// Gets the remote image of the book's cover.
            /// </summary>
            /// <returns>The image source.</returns>
            public static BitmapSource GetRemoteCoverImage(IHttpWebRequestFactory webRequestFactory, string ResourceId, IWorkState state)
            {
                BitmapSource imgCover = HttpWebRequestUtility.ReadResponseStream(webRequestFactory.CreateHttpWebRequest(GetRemoteCoverImageUri(ResourceId)), BitmapSourceUtility.CreateFromCopyOfStream);
                // A failed or empty download falls back to the built-in default cover, so this
                // never returns null.
                return imgCover ?? BitmapSourceUtility.CreateFromByteArray(DigitalLibraryImages.DefaultCover);
            }

            private static Uri GetRemoteCoverImageUri(string ResourceId)
            {
                return UriUtility.FromPattern(c_coverImageUrlPattern,
                                              "resourceId", UriEncodedCoverImageResourceId(ResourceId));
            }

            private static string UriEncodedCoverImageResourceId(string ResourceId)
            {
                // Colons become underscores, braces are removed and the result is lowercased to
                // fit the cover path segment, for example "{A:B}" becomes "a_b".
                return ResourceId.Replace(":", "_").Replace("{", "").Replace("}", "").ToLower();
            }

            private const string c_coverImageUrlPattern = "http://covers.example/{resourceId}/50x80/cover.jpg";
        }

        private CollapsableResourceCollection m_allResources;

        private readonly LibApiClient m_libApiClient;
        private readonly string m_query;
        private readonly Dictionary<string, ReadOnlyCollection<LibApiArticleSearchHit>> m_contentResults;
        private readonly IHttpWebRequestFactory m_webRequestFactory;

        private const int c_defaultPageSize = 15;
        private const int c_maximumResourceHits = 5;
        private const int c_preferredMaximumSearchResultsPerResource = 3;
    }

    public sealed class CollapsableResourceCollection
    {
        public CollapsableResourceCollection(ReadOnlyCollection<CollapsableResource> resources, SearchResultSummary summary)
        {
            m_resources = resources;
            m_summary = summary;
        }

        public ReadOnlyCollection<CollapsableResource> Resources
        {
            get { return m_resources; }
        }

        public SearchResultSummary Summary
        {
            get { return m_summary; }
        }

        private readonly ReadOnlyCollection<CollapsableResource> m_resources;

        private readonly SearchResultSummary m_summary;
    }

    public sealed class CollapsableResourcePlaceholderSearchResults
    {
        public CollapsableResourcePlaceholderSearchResults(IEnumerable<object> results, IEnumerable<string> documentsToSearch)
        {
            m_documentsToSearch = documentsToSearch.ToList().AsReadOnly();
            m_results = results.ToList().AsReadOnly();
        }

        public ReadOnlyCollection<object> Results
        {
            get { return m_results; }
        }

        public ReadOnlyCollection<string> DocumentsToSearch
        {
            get { return m_documentsToSearch; }
        }

        private readonly ReadOnlyCollection<object> m_results;

        private readonly ReadOnlyCollection<string> m_documentsToSearch;
    }

    public sealed class CollapsableResourceSearchResult
    {
        public CollapsableResourceSearchResult(IResourceSearchResultMetadataProvider metadataProvider, int articleCount, int hitCount)
        {
            m_metadataProvider = metadataProvider;
            m_articleCount = articleCount;
            m_hitCount = hitCount;
        }

        public int ArticleCount
        {
            get { return m_articleCount; }
        }
        public string ResourceId
        {
            get { return MetadataProvider.ResourceId;  }
        }
        public int HitCount
        {
            get { return m_hitCount; }
        }
        public IResourceSearchResultMetadataProvider MetadataProvider
        {
            get { return m_metadataProvider; }
        }

        private readonly IResourceSearchResultMetadataProvider m_metadataProvider;

        private readonly int m_articleCount;

        private readonly int m_hitCount;
    }

}
