using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching {
    internal static class ResourceSearcherUtility {
        public const int StandardPreviewLength = 200;

        /// <summary>
        /// Walks backward from nResult, excluding it, for as long as results share its document id;
        /// results of one document are expected to be adjacent.
        /// </summary>
        public static IEnumerable<SearchResult> GetPrecedingResultsForDocument(IList<SearchResult> listResults, int nResult) {
            string strDocumentId = listResults[nResult].DocumentId;
            for (int i = nResult - 1; (i >= 0) && (listResults[i].DocumentId == strDocumentId); i--) {
                yield return listResults[i];
            }
        }
        public static IEnumerable<SearchResult> GetFollowingResultsForDocument(IList<SearchResult> listResults, int nResult) {
            string strDocumentId = listResults[nResult].DocumentId;
            for (int i = nResult + 1; (i < listResults.Count) && (listResults[i].DocumentId == strDocumentId); i++) {
                yield return listResults[i];
            }
        }

        /// <summary>
        /// Builds segments for one section: context, hits, trailing context and an ellipsis when
        /// the section continues past the preview. hits must hold at least one element, since
        /// hits[0] is read without a check.
        /// </summary>
        public static ReadOnlyCollection<PreviewSegment> CreatePreviewFromHits(
            int nMinimumPreviewOffset,
            int nMaximumPreviewOffset,
            int nMaximumPreviewLength,
            IList<SearchResultHit> hits) {

            if (nMaximumPreviewLength <= 0) throw new ArgumentOutOfRangeException("nMaximumPreviewLength");
            if (hits == null) throw new ArgumentNullException("hits");

            // I. Determine how many hits will be focused on in the preview.
            int nFirstHitOffset = hits[0].Offset;
            int nLastHitIndexInPreview = 0;

            // Skip first hit; we'll never need to look at it
            for (int i = 1; i < hits.Count; i++) {
                // Hits are taken while they start within nMaximumPreviewLength of the first hit;
                // the loop stops at the first one that doesn't, so hits are expected in offset
                // order.
                if (nMaximumPreviewLength <= ((hits[i].Offset - nFirstHitOffset))) break;

                nLastHitIndexInPreview = i;
            }

            // Determine the preview's position relative to the hits
            // We'll center the hits

            int nHitAreaLengthInPreview = hits[nLastHitIndexInPreview].Offset - nFirstHitOffset + hits[nLastHitIndexInPreview].Length;
            // Half the spare space goes before the first hit. E.g. length 200 with a 40-character
            // hit area gives 80 characters of leading context.
            int nFinalHitSpareSpaceInPreview = nMaximumPreviewLength - nHitAreaLengthInPreview;
            int nPreviewFirstHitOffset = Math.Max(0, nFinalHitSpareSpaceInPreview / 2);

            int nPreviewRelativeOffset = nFirstHitOffset - nPreviewFirstHitOffset;
            // The start is clamped so the preview never begins before the section offset.
            int nAbsolutePreviewStart  = Math.Max(nPreviewRelativeOffset, nMinimumPreviewOffset);

            // II. Assemble the PreviewSegments into the <ret> array
            List<PreviewSegment> ret = new List<PreviewSegment>(nLastHitIndexInPreview *  2 + 3);

            // ni. Maintain a pointer of where the next PreviewSegment should start
            int nNextPreviewSegmentStart = nAbsolutePreviewStart;

            // ii. Use <i> to iterate through the hits
            for (int i = 0; i <= nLastHitIndexInPreview; i++) {
                var hit = hits[i];

                // iii. <nHitStartOffset> is our eventual offset for hit PreviewSegment.
                int nHitStartOffset          = hit.Offset;

                // iv. <nHighlightedHitSectionLength> is the number of characters in the document covered by the highlighted section of surface hits
                int nHighlightedHitSectionLength = hit.Length;

                // v. <hitDescriptor> will eventually hold the description of the hit that we take highlighting parameters from
                var hitDescriptor = hit;

                // v. Combine immediately overlapping hits
                while (i < nLastHitIndexInPreview) {
                    var nextHit = hits[i + 1];

                    // vi. If this hit occurs immediately after the last (and highlighted) character in the last hit
                    if (nHitStartOffset + nHighlightedHitSectionLength < nextHit.Offset) break;

                    // Overlapping or touching hits merge into one highlighted span. E.g. hits at
                    // 10 (length 5) and 13 (length 6) give one span of 9 from offset 10.
                    nHighlightedHitSectionLength = Math.Max(nHighlightedHitSectionLength, nextHit.Offset - nHitStartOffset + nextHit.Length);
                    i++;

                    // The merged span takes its term id, and its surface flag, from the hit with
                    // the highest TermId.
                    if (nextHit.TermId > hitDescriptor.TermId) hitDescriptor = nextHit;
                }

                // vi. Enter a context-only PreviewSegment if one is needed
                if (nHitStartOffset - nNextPreviewSegmentStart > 0) {
                    ret.Add(PreviewSegment.CreateNonHit(
                        nOffset: nNextPreviewSegmentStart,
                        nLength: nHitStartOffset - nNextPreviewSegmentStart,
                        type: PreviewSegmentType.Context
                    ));
                }

                // vii. Continue if hitSectionLength == 0; this indicates a noise word occurring at the end of the previous hit
                if (nHighlightedHitSectionLength > 0) {
                    // A non-zero sub offset or sub length marks the hit as NonSurface.
                    bool bSpanningFromSurfaceToNonSurface = (hitDescriptor.SubOffset != 0 || hitDescriptor.SubLength != 0);

                    ret.Add(PreviewSegment.CreateHit(
                        nOffset: nHitStartOffset,
                        nLength: nHighlightedHitSectionLength,
                        nTermId: hitDescriptor.TermId,
                        hitLocation: (bSpanningFromSurfaceToNonSurface
                                     ? PreviewSegmentHitLocation.NonSurface
                                     : PreviewSegmentHitLocation.Surface)
                    ));
                }

                nNextPreviewSegmentStart = nHitStartOffset + nHighlightedHitSectionLength;
            }

            // III. Determine the endpoints of various elements of the preview

            // i. <nAbsolutePreviewEnd> will expand if possible to meet the preview's maximumLength
            int nAbsolutePreviewEnd = nAbsolutePreviewStart + Math.Min(nMaximumPreviewLength, nMaximumPreviewOffset - nAbsolutePreviewStart);

            // ii. If we still have more results to build the preview on, add them
            if (nNextPreviewSegmentStart < nAbsolutePreviewEnd) {
                ret.Add(PreviewSegment.CreateNonHit(
                    nOffset: nNextPreviewSegmentStart,
                    nLength: nAbsolutePreviewEnd - nNextPreviewSegmentStart,
                    type: PreviewSegmentType.Context
                ));

                nNextPreviewSegmentStart = nAbsolutePreviewEnd;
            }

            // iii. Supply an ellipsis to indicate to anyone using this preview that there is more content not retrieved
            if ((nMaximumPreviewOffset != int.MaxValue) && (nNextPreviewSegmentStart < nMaximumPreviewOffset)) {
                ret.Add(PreviewSegment.CreateNonHit(
                    nOffset: nNextPreviewSegmentStart,
                    nLength: nMaximumPreviewOffset - nNextPreviewSegmentStart,
                    type: PreviewSegmentType.Ellipsis
                ));
            }

            return ret.AsReadOnly();
        }

        public static ReadOnlyCollection<ResourceArticlePreviewSearchResult> CreateResourceArticlePreviewSearchResults(int nStartIndex, int nResultCount, int nPreviewLength, IEnumerable<SearchResult> seqResults) {
            if (seqResults == null) throw new ArgumentNullException("seqResults");

            var ret = seqResults.Skip(nStartIndex).Take(nResultCount).Select(
               (SearchResult result) => new ResourceArticlePreviewSearchResult(
                    result.DocumentId,
                    result.HitCount,
                    CreatePreviewFromHits(result.SectionOffset, result.SectionOffset + result.SectionLength, nPreviewLength, result.Hits)
               )
            ).ToList().AsReadOnly();
            return ret;
        }

        public static ReadOnlyCollection<ResourcePreviewsSearchResult> CreateResourcePreviewsSearchResults(int nMaxPreviewLength, int nStartIndex, int nResultCount, IList<SearchResult> listResults) {
            if (listResults == null) throw new ArgumentNullException("listResults");

            // I. Determine the range of results that we'll display
            int nStartArticle   = nStartIndex;
            // Inclusive end index, clamped to the list size; it becomes -1 or less when the page
            // is empty or past the end.
            int nEndArticle     = Math.Min(nStartArticle + nResultCount, listResults.Count) - 1;

            // II. Build the preview
            List<ResourcePreviewsSearchResult> listResources = new List<ResourcePreviewsSearchResult>();
            List<ResourceArticlePreviewSearchResult> listArticles = new List<ResourceArticlePreviewSearchResult>();

            string strCurrentResource = null;

            for (int i = nStartArticle; i <= nEndArticle; i++) {
                var result = listResults[i];
                var strResourceId   = result.DocumentId;

                // Results of one resource are grouped only while they are contiguous; the same
                // resource appearing again later produces a second entry.
                if (strCurrentResource != strResourceId) {
                    AddResourceResult(strCurrentResource, listResources, ref listArticles);
                    strCurrentResource = strResourceId;
                }

                // We'll be expanding the preview for this resource article with the preview we need
                listArticles.Add(new ResourceArticlePreviewSearchResult(
                    result.DocumentId,
                    result.HitCount,
                    CreatePreviewFromHits(result.SectionOffset, result.SectionOffset + result.SectionLength, nMaxPreviewLength, result.Hits)
                ));
            }
            AddResourceResult(strCurrentResource, listResources, ref listArticles);

            // III. Ensure the first (top) and last (bottom) documents have their counts updated to include all included and excluded results within their document
            if (listResources.Count > 0) {
                // Only the page edges are extended: results of the same document just before or
                // just after the page add to the article and hit counts of the first and last
                // entries.
                listResources[0]                        = IncreaseCounts(listResources[0], GetPrecedingResultsForDocument(listResults, nStartArticle));
                listResources[listResources.Count - 1]  = IncreaseCounts(listResources[listResources.Count - 1], GetFollowingResultsForDocument(listResults, nEndArticle));
            }

            return listResources.AsReadOnly();
        }

        static void AddResourceResult(string strResourceId, ICollection<ResourcePreviewsSearchResult> listResources, ref List<ResourceArticlePreviewSearchResult> listArticles) {
            if (strResourceId != null) {
                listResources.Add(new ResourcePreviewsSearchResult(
                    strResourceId,
                    listArticles.Count,
                    listArticles.Sum((ResourceArticlePreviewSearchResult a) => a.HitCount),
                    listArticles.AsReadOnly()
                ));
                // A fresh list is required because the previous one is now wrapped by the stored
                // read-only view.
                listArticles = new List<ResourceArticlePreviewSearchResult>();
            }
        }

        static ResourcePreviewsSearchResult IncreaseCounts(ResourcePreviewsSearchResult resource, IEnumerable<SearchResult> results) {
            var counts = results.Aggregate(new { Articles = 0, Hits = 0 }, (a, result) => new { Articles = a.Articles + 1, Hits = a.Hits + result.HitCount });
            return resource.IncreaseCounts(counts.Articles, counts.Hits);
        }

        public static ReadOnlyCollection<ResourceHitsSearchResult> CreateResourceHitsSearchResults(int nStartIndex, int nResultCount, IList<SearchResult> listResults) {
            if (listResults == null) throw new ArgumentNullException("listResults");

            int nStartHit = nStartIndex;
            int nEndHit   = nStartHit + nResultCount - 1;

            int nResultStart = -1;
            int nResultEnd   = -1;

            List<ResourceHitsSearchResult> listResources = new List<ResourceHitsSearchResult>();
            List<ResourceHitSearchResult>  listHits      = new List<ResourceHitSearchResult>();

            string strCurrentResource = null;
            int nCurrentResourceHitCount = 0;

            // i counts hits across results while j indexes results, so paging is by hit rather
            // than by result. E.g. start 5, count 3 over results of 4, 4 hits takes hits 1 to 3 of
            // the second result.
            for (int i = 0, j = 0; i <= nEndHit && j < listResults.Count; j++) { // short-circuit if we've run off the end of the results list
                var result   = listResults[j];
                int nHitCount = result.HitCount;
                // Results that end before the page start are skipped, but their hits still advance
                // i.
                if(i + nHitCount > nStartHit) {
                    var strResourceId   = result.DocumentId;

                    if (strCurrentResource != strResourceId) {
                        AddResourceResult(strCurrentResource, listResources, ref nCurrentResourceHitCount, ref listHits);
                        strCurrentResource = strResourceId;
                    }

                    // Skip drops hits before the page start within this result; Take limits the
                    // count to what remains up to nEndHit.
                    listHits.AddRange(result.Hits.Skip(Math.Max(0, nStartHit - i)).Take(Math.Max(0, nEndHit - Math.Max(i, nStartHit) + 1)).Select(hit => new ResourceHitSearchResult(){
                        Offset          = hit.Offset,
                        Length          = hit.Length,
                        TermId          = hit.TermId,
                        MinimumContextOffset    = result.SectionOffset,
                        MaximumContextOffset    = result.SectionOffset + result.SectionLength - 1,
                    }));

                    // The full hit count of the result is added even when only part of its hits
                    // fall inside the page.
                    nCurrentResourceHitCount += nHitCount;

                    if (nResultStart == -1) nResultStart = j;
                    nResultEnd = j;
                }

                i += nHitCount;
            }
            AddResourceResult(strCurrentResource, listResources, ref nCurrentResourceHitCount, ref listHits);

            // III. Ensure the first (top) and last (bottom) documents have their counts updated to include all included and excluded results within their document
            if (listResources.Count > 0) {
                // nResultStart and nResultEnd are only set when some result overlapped the page,
                // which is also when listResources is non-empty.
                listResources[0]                        = IncreaseCounts(listResources[0], GetPrecedingResultsForDocument(listResults, nResultStart));
                listResources[listResources.Count - 1]  = IncreaseCounts(listResources[listResources.Count - 1], GetFollowingResultsForDocument(listResults, nResultEnd));
            }

            return listResources.AsReadOnly();
        }

        static void AddResourceResult(string strResourceId, ICollection<ResourceHitsSearchResult> listResources, ref int nHitCount, ref List<ResourceHitSearchResult> listHits) {
            if (strResourceId != null) {
                listResources.Add(new ResourceHitsSearchResult(strResourceId, nHitCount, listHits.AsReadOnly()));
                listHits = new List<ResourceHitSearchResult>();
                nHitCount = 0;
            }
        }

        static ResourceHitsSearchResult IncreaseCounts(ResourceHitsSearchResult resource, IEnumerable<SearchResult> results) {
            var counts = results.Aggregate(new { Articles = 0, Hits = 0 }, (a, result) => new { Articles = a.Articles + 1, Hits = a.Hits + result.HitCount });
            // Only the hit count is applied; the article count is computed but this result type
            // has nowhere to keep it.
            return resource.IncreaseCounts(counts.Hits);
        }
    }
}
