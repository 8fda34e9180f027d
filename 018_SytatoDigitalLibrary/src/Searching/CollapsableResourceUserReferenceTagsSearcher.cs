/*
 * Lists the resources that carry user tags for one data-type reference, ranks them by tag count,
 * and pages them as collapsible rows, 50 to a page. Initialize fetches the counts once and must
 * run before the paging, enumeration and toggle members, because they read the resource collection
 * it creates. GetPlaceholderResultsForPage lays out one header row per resource and, when the
 * resource is expanded, one row per tag, emitting placeholders where tags belong.
 * GetResultsForPlaceholderResults then replaces those placeholders with real results, fetching
 * each tag slice against the resource's current version. Every expand or collapse recomputes the
 * cached page count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.UserReferenceTags;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class CollapsableResourceUserReferenceTagsSearcher : ICollapsableResourceSearcher
    {
        /// <summary>
        /// resourceLimit caps how many resources are laid out, and resultLimitPerResource caps the
        /// tag rows shown under an expanded resource. Int32.MaxValue in both means no limiting.
        /// </summary>
        public CollapsableResourceUserReferenceTagsSearcher([NotNull] UserReferenceTagsClient client, [NotNull] LibraryCatalog libraryCatalog, [NotNull] ResourceManager resourceManager, [NotNull] DataTypeReference reference, int resourceLimit, int resultLimitPerResource)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");

            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");

            if (reference == null)
                throw new ArgumentNullException("reference");

            m_client = client;
            m_libraryCatalog = libraryCatalog;
            m_resourceManager = resourceManager;
            m_reference = reference;
            m_resourceLimit = resourceLimit;
            m_resultLimitPerResource = resultLimitPerResource;
        }

        public SearchResultSummary Initialize(IWorkState state)
        {
            // Blocks on the async call through Result, so a failed request surfaces here as an
            // AggregateException.
            var response = m_client.GetTagCountsAsync(m_reference.SaveToString(), null, null, null).Result;
            // Each tag count becomes one collapsed resource whose HitCount is that count. Ordering
            // by highest count first makes the most-tagged resource row 1.
            var resources = response.TagCounts.Select(x => new CollapsableResource(documentId: x.ResourceId, articleCount: 0, hitCount: x.Count)).OrderByDescending(x => x.HitCount).ToReadOnlyCollection();

            // Expand the first resource if we are doing any limiting.
            if (resources.Count != 0 && (m_resourceLimit != Int32.MaxValue || m_resultLimitPerResource != Int32.MaxValue))
                resources[0].Expanded = true;

            // Create a results summary indicating that we found out how many total highlights there were, what the resource limit was, and the per-resource limit.
            var resultsSummary = new SearchResultSummary(totalItemCount: response.TotalCount, articleLimit: 0, resourceLimit: 0, resultLimitPerResource: response.TagCounts.Count);

            // Replaces any earlier collection, so calling Initialize again discards all expand
            // states.
            m_resourceCollection = new CollapsableResourceCollection(resources, resultsSummary);

            // Must follow the assignment above, because page counting walks the new collection.
            UpdatePageCount();

            return resultsSummary;
        }

        public IEnumerable<object> EnumerateAllResults(IWorkState state)
        {
            // Yields every resource, ignoring both resourceLimit and expand state, each with the
            // article count of 0 set in Initialize.
            foreach (var resource in m_resourceCollection.Resources.UntilCanceled(state))
            {
                var metadataProvider = new LocalResourceSearchResultMetadataProvider(resource.DocumentId, m_libraryCatalog);
                yield return new CollapsableResourceSearchResult(metadataProvider, resource.ArticleCount, resource.HitCount);
            }
        }

        /// <summary>
        /// Forwards to the one-parameter overload, which C# overload resolution prefers because it
        /// needs no default argument; nextPage does not change the result.
        /// </summary>
        public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page, bool nextPage = false)
        {
            return GetPlaceholderResultsForPage(page);
        }

        /// <summary>
        /// Each resource takes one header row, followed when expanded by min(HitCount,
        /// resultLimitPerResource) tag rows. Rows are numbered from 1, and page p covers rows
        /// (p-1)*50+1 through p*50. Each resource overlapping the page adds a tag-range result and,
        /// if it has tag rows, a placeholder for GetResultsForPlaceholderResults to resolve.
        /// </summary>
        public CollapsableResourcePlaceholderSearchResults GetPlaceholderResultsForPage(int page)
        {
            var list = new List<object>();
            var documentsToCheckForConflicts = new List<string>();

            // skipCount is the last row of the previous page and takeCount the last row of this
            // page; page 2 gives 50 and 100.
            int skipCount = (page - 1) * c_resultsPerPage;
            int takeCount = c_resultsPerPage * page;

            // itemCount becomes the 1-based row of the current header. itemOffset starts at -1 so
            // that the first resource's index is 0.
            int itemCount = 0;
            int itemOffset = -1;

            foreach (var resource in m_resourceCollection.Resources.Take(m_resourceLimit))
            {
                itemCount++;
                itemOffset++;

                // The last row this resource occupies, which is its header row alone when
                // collapsed.
                var resourceItemCount = resource.Expanded ? itemCount + Math.Min(resource.HitCount, m_resultLimitPerResource) : itemCount;

                // True when any of the resource's rows fall inside this page.
                if (resourceItemCount > skipCount && itemCount <= takeCount)
                {
                    // Counts the tag rows already shown on earlier pages. Example: on page 2, one
                    // expanded resource with 80 tags starting at row 1 ends at row 81, so skip is
                    // 50-1=49 and take is 81-1-49=31, the tags on rows 51 to 81.
                    var resourceSkipCount = Math.Max(0, skipCount - itemCount);
                    // Takes this book's tag rows that fall on this page: up to the page's last row
                    // or the book's last visible row, less the tags shown on earlier pages.
                    var resourceTakeCount = Math.Min(resourceItemCount, takeCount) - itemCount - resourceSkipCount;

                    var metadataProvider = new LocalResourceSearchResultMetadataProvider(resource.DocumentId, m_libraryCatalog);
                    list.Add(new UserReferenceTagsSearchResult(resource.DocumentId, resource.HitCount, itemOffset, resourceSkipCount, resourceTakeCount, metadataProvider));

                    // Only resources with at least one visible tag row need their tags fetched;
                    // the placeholder marks where those tags will go.
                    if (resourceItemCount != itemCount)
                    {
                        documentsToCheckForConflicts.Add(resource.DocumentId);
                        list.Add(new CollapsablePlaceHolderSearchResult(resource.DocumentId, 1, PlaceHolderKind.Article));
                    }
                }

                // Stops once a resource reaches the page's last row, since later resources belong
                // to later pages.
                if (resourceItemCount >= takeCount)
                    break;

                itemCount = resourceItemCount;
                // The index advances by the full HitCount rather than the capped row count, so
                // each resource's tags are numbered after its header's index whatever its expand
                // state. Example: a first resource with 3 tags has index 0, and the next has index
                // 4.
                itemOffset += resource.HitCount;
            }

            return new CollapsableResourcePlaceholderSearchResults(list, documentsToCheckForConflicts);
        }

        /// <summary>
        /// Rebuilds the page list in place. Each tag-range result becomes a resource header
        /// followed by previews for its tag slice, and each placeholder is removed. Lists built by
        /// GetPlaceholderResultsForPage hold only these two kinds, which keeps the cursor i aligned
        /// with resultsList.
        /// </summary>
        public CollapsableResourceSearchResults GetResultsForPlaceholderResults(CollapsableResourcePlaceholderSearchResults results, IWorkState state)
        {
            // If there are no documents to search, we're done.
            if (results.DocumentsToSearch.Count == 0)
            {
                // A list without documents to search has no placeholders either, so it can be
                // returned unchanged.
                return new CollapsableResourceSearchResults(results.Results);
            }

            var documentVersions = new Dictionary<string, string>();
            // Distinct keeps Dictionary.Add from throwing on a repeated id. Resources that cannot
            // be opened get no entry, so their tags are never fetched.
            foreach (var resourceId in results.DocumentsToSearch.Distinct().UntilCanceled(state))
            {
                var resource = m_resourceManager.OpenResource(resourceId);
                if (resource != null)
                {
                    documentVersions.Add(resourceId, resource.Version);
                }
            }

            var resultsList = results.Results.ToList();

            // i is the position in resultsList, which drifts away from the source list as results
            // are inserted and removed.
            var i = 0;
            foreach (var result in results.Results.UntilCanceled(state))
            {
                if (result is UserReferenceTagsSearchResult)
                {
                    var result2 = (UserReferenceTagsSearchResult)result;
                    // Replaces the tag-range result with a resource header at the same position.
                    resultsList.RemoveAt(i);
                    resultsList.Insert(i, GetResourceResult(result2));
                    i++;

                    var matchedDocumentVersion = documentVersions.GetValueOrDefault(result2.ResourceId);
                    if (matchedDocumentVersion != null)
                    {
                        var results2 = m_client.GetTagsAsync(
                            resourceId: result2.ResourceId,
                            resourceVersionId: matchedDocumentVersion,
                            categoryId: null, 
                            subCategoryId: null,
                            referenceString: m_reference.SaveToString(),
                            offset: result2.TagOffset,
                            limit: result2.TagLimit).Result;

                        // Continues numbering from the header's index; with Index 0 and TagOffset
                        // 49, the first preview is numbered 50.
                        var index = result2.Index + result2.TagOffset + 1;
                        foreach (var tag in results2)
                        {
                            var result3 = new CollapsableResourceArticlePreviewSearchResult(resourceId: tag.TextRange.Resource.ResourceId, articleCount: 1, index: index, previewSegments: CreatePreviewSegments(tag.TextRange));
                            // Each preview lands after the header and before this resource's
                            // placeholder, which the next loop step removes.
                            resultsList.Insert(i, result3);
                            i++;
                            index++;
                        }
                    }
                }
                else if (result is CollapsablePlaceHolderSearchResult)
                {
                    // There is no i++ here, because the following entry shifts into position i.
                    resultsList.RemoveAt(i);
                }
            }

            return new CollapsableResourceSearchResults(resultsList);
        }

        public int GetPageForResource(string resourceId)
        {
            // Returns the page holding the resource's header row. An id not found among the first
            // resourceLimit resources yields the total page count.
            return GetPageCount(resourceId);
        }

        public bool IsResourceExpanded(string resourceId)
        {
            // First throws InvalidOperationException when no resource has this id.
            return m_resourceCollection.Resources.First(x => x.DocumentId == resourceId).Expanded;
        }

        public void ToggleResourceExpanded(string resourceId)
        {
            var resource = m_resourceCollection.Resources.First(x => x.DocumentId == resourceId);
            
            resource.Expanded = !resource.Expanded;

            // Expanding or collapsing changes the row count, so the cached PageCount must be
            // refreshed.
            UpdatePageCount();
        }

        public bool CanContinue { get; private set; }

        public bool AnyResourcesCollapsed()
        {
            // Before Initialize there is no collection, and the answer is false.
            if (m_resourceCollection != null)
            {
                return m_resourceCollection.Resources.Any(x => !x.Expanded);
            }

            return false;
        }

        public bool AnyResourcesExpanded()
        {
            if (m_resourceCollection != null)
            {
                return m_resourceCollection.Resources.Any(x => x.Expanded);
            }

            return false;
        }

        public void ExpandAll()
        {
            // Does nothing before Initialize.
            if (m_resourceCollection != null)
            {
                m_resourceCollection.Resources.ForEach(x => x.Expanded = true);
                UpdatePageCount();
            }
        }

        public void CollapseAll()
        {
            if (m_resourceCollection != null)
            {
                m_resourceCollection.Resources.ForEach(x => x.Expanded = false);
                UpdatePageCount();
            }
        }

        public int PageCount
        {
            get { return m_pageCount; }
        }

        /// <summary>
        /// Builds the preview for one tag: up to 100 indexed positions of context on each side of
        /// the tagged span, clamped to its display article, then an ellipsis for the rest of the
        /// article. Example: article 0-1000 and span 500-520 give context 400-500, hit 500-520,
        /// context 520-620 and ellipsis 620-1000.
        /// </summary>
        private static ReadOnlyCollection<PreviewSegment> CreatePreviewSegments(ResourceTextRange textRange)
        {
            var previews = new List<PreviewSegment>();
            var displayArticle = textRange.Position.DisplayArticle;
            var displayStart = displayArticle.TextRange.IndexedOffset;
            var displayEnd = displayArticle.TextRange.IndexedOffset + displayArticle.TextRange.IndexedLength;
            var spanStart = textRange.IndexedOffset;
            var spanEnd = textRange.IndexedOffset + textRange.IndexedLength;
            var contextStart = Math.Max(displayStart, spanStart - 100);
            var contextEnd = Math.Min(displayEnd, spanEnd + 100);
            // Leading context is left out when the span begins at or before the article start.
            if (spanStart > contextStart)
            {
                previews.Add(PreviewSegment.CreateNonHit(contextStart, spanStart - contextStart, PreviewSegmentType.Context));
            }

            previews.Add(PreviewSegment.CreateHit(textRange.IndexedOffset, textRange.IndexedLength, 1, PreviewSegmentHitLocation.Surface));

            if (spanEnd < contextEnd)
            {
                previews.Add(PreviewSegment.CreateNonHit(spanEnd, contextEnd - spanEnd, PreviewSegmentType.Context));
            }

            if (displayEnd > contextEnd)
            {
                previews.Add(PreviewSegment.CreateNonHit(contextEnd, displayEnd - contextEnd, PreviewSegmentType.Ellipsis));
            }

            return previews.ToReadOnlyCollection();
        }

        private void UpdatePageCount()
        {
            m_pageCount = GetPageCount(null);
        }

        private CollapsableResourceSearchResult GetResourceResult(UserReferenceTagsSearchResult result)
        {
            return new CollapsableResourceSearchResult(metadataProvider: new LocalResourceSearchResultMetadataProvider(result.ResourceId, m_libraryCatalog), articleCount: 0, hitCount: result.HitCount);
        }

        private int GetPageCount(string resourceId)
        {
            // Rounds up so that a partial page still counts: 52 rows give 2 pages, and 0 rows give
            // 0.
            return (int)Math.Ceiling(GetItemCount(resourceId: resourceId) / ((double)c_resultsPerPage));
        }

        /// <summary>
        /// Counts layout rows the same way GetPlaceholderResultsForPage does: one per resource
        /// within resourceLimit, plus the capped tag rows of expanded ones. Given a resourceId, it
        /// stops right after that resource's header row, returning that row's number.
        /// </summary>
        private int GetItemCount(string resourceId)
        {
            var totalCount = 0;
            foreach (var resource in m_resourceCollection.Resources.Take(m_resourceLimit))
            {
                totalCount++;

                if (resourceId != null && resourceId == resource.DocumentId)
                {
                    break;
                }

                if (resource.Expanded)
                {
                    totalCount += Math.Min(resource.HitCount, m_resultLimitPerResource);
                }
            }

            return totalCount;
        }

        /// <summary>
        /// Rows per page, shared by the page layout and the page-count arithmetic.
        /// </summary>
        private const int c_resultsPerPage = 50;
        private readonly UserReferenceTagsClient m_client;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceManager m_resourceManager;
        private readonly DataTypeReference m_reference;
        private readonly int m_resourceLimit;
        private readonly int m_resultLimitPerResource;
        /// <summary>
        /// Null until Initialize; only AnyResourcesCollapsed, AnyResourcesExpanded, ExpandAll and
        /// CollapseAll check for that.
        /// </summary>
        private CollapsableResourceCollection m_resourceCollection;
        /// <summary>
        /// Cached total of pages, recomputed after every expand-state change.
        /// </summary>
        private int m_pageCount;
    }
}
