/*
 * Runs one search query against an index and turns the matches into a list of results ordered by
 * relevance, by index position or by per-document hit count. ExecuteQuery builds a QueryProcessor;
 * its constructor wraps the external QueryOptions in the nested Options filter, hands itself to
 * QueryTreeConverter to build the reader tree, and then computes an inverse document frequency for
 * every registered term. GetResult pulls results one at a time from the root reader and groups
 * them by document. It keeps either the best-scoring results in a bounded priority queue or whole
 * documents in an ordered list. The public methods act as callbacks for the converter and readers:
 * registering terms, expanding text and data-type terms against the lexicon, creating posting
 * readers and recording per-term counts, with the work state's cancel flag checked along the way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.SQLite;
using Sytato.Globalization;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Lives for a single query: ExecuteQuery creates one instance, calls GetResult once, and the
    /// instance then holds a disposed reader tree.
    /// </summary>
    internal sealed class QueryProcessor
    {
        /// <summary>
        /// Per-query filter that readers consult for each document and hit position. It caches the
        /// per-document answers and evicts them once the main loop moves past a document.
        /// </summary>
        public class Options
        {
            /// <summary>
            /// Copies and sorts the include and skip id lists so that CacheDocumentInfo can use
            /// Array.BinarySearch with the default string comparer. A null list means no
            /// restriction of that kind.
            /// </summary>
            public Options(IDocumentMetadataManager documentManager, FieldManager fieldManager,
                QueryOptions options)
            {
                m_documentManager = documentManager;

                // A null section type is turned into an empty string before it is mapped to the
                // internal numeric section type.
                SectionType = m_documentManager.GetInternalSectionType(options.SectionType ?? "");

                if (options.DocumentIds != null)
                {
                    m_astrDocumentIds = new string[options.DocumentIds.Count];
                    options.DocumentIds.CopyTo(m_astrDocumentIds, 0);
                    Array.Sort(m_astrDocumentIds);
                }

                if (options.DocumentIdsToSkip != null)
                {
                    m_astrDocumentIdsToSkip = new string[options.DocumentIdsToSkip.Count];
                    options.DocumentIdsToSkip.CopyTo(m_astrDocumentIdsToSkip, 0);
                    Array.Sort(m_astrDocumentIdsToSkip);
                }

                m_documentPositionFilter = options.DocumentPositionFilter;

                m_fieldMatcher = options.ComprehensiveFieldsQuery == null ? null :
                    FieldMatcher.Create(fieldManager, options.ComprehensiveFieldsQuery);

                // The cache is allocated only when some per-document filter exists.
                // ShouldSearchDocument and IsValidHitPosition return early in exactly the cases
                // where it stays null, and EvictDocumentFromCache checks for the null queue.
                if (m_astrDocumentIds != null || m_astrDocumentIdsToSkip != null || m_documentPositionFilter != null)
                {
                    m_dictCachedInfo = new Dictionary<int, CachedDocumentInfo>();
                    m_queueCacheContents = new PriorityQueue<int>();
                }

                // Copy and preprocess field weights
                var fieldWeights = options.FieldWeights ?? new Dictionary<string, float>();
                // Weights are stored per field code rather than per field name, and both a missing
                // name and a missing code count as 1. If code 7 belongs to fields weighted 2 and
                // 3, the second pass multiplies the stored 2 by 3, so code 7 ends up at 6.
                FieldWeights = new Dictionary<int, float>();
                foreach (var strField in fieldManager.GetFields())
                {
                    foreach (var nFieldCode in fieldManager.GetFieldCodesForField(strField))
                    {
                        FieldWeights[nFieldCode] =
                            FieldWeights.GetValueOrDefault(nFieldCode, 1) * fieldWeights.GetValueOrDefault(strField, 1);
                    }
                }
            }

            /// <summary>
            /// With neither list set, every document is searched without touching the cache.
            /// Otherwise the answer is computed once per document id and reused until that id is
            /// evicted.
            /// </summary>
            public bool ShouldSearchDocument(int nDocumentId)
            {
                if (m_astrDocumentIds == null && m_astrDocumentIdsToSkip == null)
                    return true;
                CacheDocumentInfo(nDocumentId);
                return m_dictCachedInfo[nDocumentId].ShouldSearch;
            }

            /// <summary>
            /// With no position filter every offset is accepted. Otherwise the offset is looked up
            /// in the document's cached, sorted list of valid segments.
            /// </summary>
            public bool IsValidHitPosition(int nDocumentId, int nOffset)
            {
                if (m_documentPositionFilter == null)
                    return true;
                CacheDocumentInfo(nDocumentId);
                return FindHitPosition(m_dictCachedInfo[nDocumentId].ValidDocumentHitPositions, nOffset);
            }

            /// <summary>
            /// With no comprehensive-fields query every field code passes.
            /// </summary>
            public bool IsValidField(int nField)
            {
                return m_fieldMatcher == null || FieldMatcher.IsMatch(m_fieldMatcher, nField);
            }

            /// <summary>
            /// Binary search over segments sorted by Offset. When the offset lies before a
            /// segment's start the search moves left; otherwise it returns true if that segment
            /// includes the offset, or else moves right. For segments [0,10) and [20,30), offset 25
            /// first tests index 0 (25 ≥ 0, not included) and moves right, then finds it in index
            /// 1. Offset 15 ends with first &gt; last and returns false.
            /// </summary>
            public static bool FindHitPosition(Resource.TextSegment[] aSegments, int nOffset)
            {
                var nFirst = 0;
                var nLast = unchecked(aSegments.Length) - 1;
                while (nFirst <= nLast)
                {
                    var nTest = (nFirst + nLast) / 2;
                    var seg = aSegments[nTest];
                    if (nOffset < seg.Offset)
                    {
                        nLast = nTest - 1;
                    }
                    else
                    {
                        if (seg.Includes(nOffset))
                            return true;
                        nFirst = nTest + 1;
                    }
                }

                return false;
            }

            /// <summary>
            /// Called by the main loop each time the current document changes, so that the cache
            /// only holds entries for the documents still in play.
            /// </summary>
            public void EvictDocumentFromCache(int nDocumentId)
            {
                if (m_queueCacheContents != null)
                    SearchEngineImpl.EvictDocumentFromCache(m_queueCacheContents, m_dictCachedInfo, nDocumentId);
            }

            /// <summary>
            /// Immutable per-document answer: whether the document passes the id lists, and the
            /// valid hit segments when a position filter applies.
            /// </summary>
            private struct CachedDocumentInfo
            {
                public CachedDocumentInfo(bool bShouldSearch, IEnumerable<Resource.TextSegment> listValidDocumentHitPositions)
                {
                    m_bShouldSearch = bShouldSearch;
                    m_listValidDocumentHitPositions = null;
                    // The segments are copied into an array and sorted only if they are not
                    // already in order, because FindHitPosition relies on ascending order for its
                    // binary search.
                    if (listValidDocumentHitPositions != null)
                    {
                        m_listValidDocumentHitPositions = listValidDocumentHitPositions.ToArray();
                        if (!m_listValidDocumentHitPositions.IsSorted())
                            Array.Sort(m_listValidDocumentHitPositions);
                    }
                }

                public bool ShouldSearch
                {
                    get { return m_bShouldSearch; }
                }

                public Resource.TextSegment[] ValidDocumentHitPositions
                {
                    get { return m_listValidDocumentHitPositions; }
                }

                private readonly Resource.TextSegment[] m_listValidDocumentHitPositions;
                private readonly bool m_bShouldSearch;
            }

            public IDictionary<int, float> FieldWeights { get; private set; }
            public int SectionType { get; private set; }

            /// <summary>
            /// Fills the cache entry at most once per id. A document must appear in the include
            /// list (if there is one) and must not appear in the skip list (if there is one). Valid
            /// positions are requested from the filter only for documents that will be searched,
            /// and are null otherwise.
            /// </summary>
            private void CacheDocumentInfo(int nDocumentId)
            {
                if (!m_dictCachedInfo.ContainsKey(nDocumentId))
                {
                    var strDocumentId = m_documentManager.GetExternalDocumentId(nDocumentId);
                    var shouldSearch = (m_astrDocumentIds == null || Array.BinarySearch(m_astrDocumentIds, strDocumentId) >= 0) &&
                        (m_astrDocumentIdsToSkip == null || Array.BinarySearch(m_astrDocumentIdsToSkip, strDocumentId) < 0);
                    var validPositions = shouldSearch && m_documentPositionFilter != null ?
                        m_documentPositionFilter.GetValidHitPositions(strDocumentId) : null;
                    m_dictCachedInfo.Add(nDocumentId, new CachedDocumentInfo(shouldSearch, validPositions));
                }
            }

            private readonly string[] m_astrDocumentIds;
            private readonly string[] m_astrDocumentIdsToSkip;
            private readonly IDocumentMetadataManager m_documentManager;
            private readonly IDocumentPositionFilter m_documentPositionFilter;
            private readonly FieldMatcher m_fieldMatcher;
            private readonly Dictionary<int, CachedDocumentInfo> m_dictCachedInfo;
            private readonly PriorityQueue<int> m_queueCacheContents;
        }

        /// <summary>
        /// Adapter through which readers see the processor's document manager and the per-query
        /// Options without getting the processor itself.
        /// </summary>
        private sealed class OurQueryData : IQueryData
        {
            public OurQueryData(QueryProcessor queryProcessor, Options options)
            {
                m_queryProcessor = queryProcessor;
                m_options = options;
            }

            public IDocumentMetadataManager DocumentManager
            {
                get { return m_queryProcessor.m_documentManager; }
            }

            public int SectionType
            {
                get { return m_options.SectionType; }
            }

            public bool ShouldSearchDocument(int documentId)
            {
                return m_options.ShouldSearchDocument(documentId);
            }

            public bool IsValidHitPosition(int documentId, int offset)
            {
                return m_options.IsValidHitPosition(documentId, offset);
            }

            private readonly QueryProcessor m_queryProcessor;
            private readonly Options m_options;
        }

        /// <summary>
        /// Adapter exposing only the processor's document metadata manager as index services.
        /// </summary>
        private sealed class OurIndexServices : IIndexServices
        {
            public OurIndexServices(QueryProcessor processor)
            {
                m_processor = processor;
            }

            public ISimpleDocumentMetadataManager DocumentMetadataManager
            {
                get { return m_processor.DocumentManager; }
            }

            private readonly QueryProcessor m_processor;
        }

        /// <summary>
        /// Per-term bookkeeping. Index is the dense position 0..n-1 in registration order, Id is
        /// the caller's term id or a negative synthetic one, ResultCount is recorded through
        /// SetTermResultCount, and InverseDocumentFrequency is derived from ResultCount in the
        /// constructor.
        /// </summary>
        private class TermData
        {
            public int Index;
            public int Id;
            public int ResultCount;
            public double InverseDocumentFrequency;
        }

        /// <summary>
        /// Scratch data for one result: a hit count per term index and, when sorting by relevance,
        /// one proximity slot for each unordered pair of distinct terms. It is allocated once per
        /// GetResult and cleared with Reset before each result.
        /// </summary>
        private class ResultData
        {
            public ResultData(int nTermCount, bool bSortByScore)
            {
                m_nTermCount = nTermCount;
                TermHitCount = new float[m_nTermCount];

                // n terms have n*(n-1)/2 unordered pairs: 4 terms give 6 slots, and a single term
                // gives 0. Without relevance ordering the array stays null, and only Reset
                // tolerates that.
                if (bSortByScore)
                    m_afTermProximity = new float[(m_nTermCount * (m_nTermCount - 1)) / 2];
            }

            public readonly float[] TermHitCount;

            public void Reset()
            {
                if (m_afTermProximity != null)
                    Array.Clear(m_afTermProximity, 0, m_afTermProximity.Length);
                Array.Clear(TermHitCount, 0, TermHitCount.Length);
            }

            /// <summary>
            /// Adds a proximity contribution for a pair of distinct terms. Any distance of 1 or
            /// less counts fully, and larger gaps fall off with the square: a distance of 3 adds
            /// 1/3/3 ≈ 0.111. Repeated pairs within one result accumulate.
            /// </summary>
            public void AddTermDistance(int nFirstTermIndex, int nSecondTermIndex, int nDistance)
            {
                Verify.IsTrue(nFirstTermIndex != nSecondTermIndex);

                float termProximity;
                if (nDistance <= 1)
                    termProximity = 1;
                else
                    termProximity = 1f / nDistance / nDistance;

                m_afTermProximity[GetProximityIndex(nFirstTermIndex, nSecondTermIndex)] += termProximity;
            }

            public float GetTermProximity(int nFirstTermIndex, int nSecondTermIndex)
            {
                Verify.IsTrue(nFirstTermIndex != nSecondTermIndex);

                return m_afTermProximity[GetProximityIndex(nFirstTermIndex, nSecondTermIndex)];
            }

            /// <summary>
            /// Maps an unordered pair (i&lt;j) to its slot in a row-by-row upper triangle. With 4
            /// terms, (0,1)→0, (0,3)→2, (1,2)→0+(1*6)/2=3 and (2,3)→0+(2*5)/2=5, the last of 6
            /// slots. Swapping the arguments gives the same slot.
            /// </summary>
            private int GetProximityIndex(int nFirstTermIndex, int nSecondTermIndex)
            {
                var nFirstTerm = nFirstTermIndex < nSecondTermIndex ? nFirstTermIndex : nSecondTermIndex;
                var nSecondTerm = nFirstTermIndex < nSecondTermIndex ? nSecondTermIndex : nFirstTermIndex;
                return nSecondTerm - nFirstTerm - 1 + (nFirstTerm * (2 * m_nTermCount - nFirstTerm - 1)) / 2;
            }

            private readonly int m_nTermCount;
            private readonly float[] m_afTermProximity;
        }

        /// <summary>
        /// Entry point. A null state or query root is rejected before any index work starts; the
        /// processor is built and consumed in one call.
        /// </summary>
        public static ExecuteQueryResult ExecuteQuery(IWorkState state, IIndexReader indexReader, QueryNode nodeQueryRoot, QueryOptions options)
        {

            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            if (nodeQueryRoot == null)
            {
                throw new ArgumentNullException("nodeQueryRoot");
            }

            var processor = new QueryProcessor(state, indexReader, nodeQueryRoot, options);
            return processor.GetResult();
        }

        /// <summary>
        /// The field order matters: Options needs the document and field managers, and the reader
        /// tree is built only after the term dictionary exists, because the converter receives this
        /// instance.
        /// </summary>
        private QueryProcessor(IWorkState workState, IIndexReader indexReader, QueryNode nodeQueryRoot, QueryOptions options)
        {
            m_indexReader = indexReader;
            m_documentManager = indexReader.DocumentMetadataManager;
            m_fieldManager = indexReader.FieldManager;
            m_lexicon = indexReader.Lexicon;

            m_optionsExternal = options;
            m_workState = workState;
            m_optionsInternal = new Options(m_documentManager, m_fieldManager, m_optionsExternal);

            m_stringFolder = m_optionsExternal.StringFolder ?? StringFolder.Default;

            m_markupSearcher = m_optionsExternal.MarkupSearcher ?? new EmptyMarkupSearcher();

            m_dictTermData = new Dictionary<IHasTermId, TermData>();

            // The converter receives this instance, so the IDF loop below reads whatever TermData
            // entries exist once conversion has finished, and later ResultCount changes do not
            // update IDF.
            m_nodeRoot = QueryTreeConverter.ConvertQueryTreeToProcessorTree(this, nodeQueryRoot);

            // Compute inverse document frequency of all terms
            var cDocuments = m_documentManager.GetSectionCount(0) + 0.5;
            foreach (var data in m_dictTermData.Values)
            {
                // IDF is ln((N+0.5)/(count+0.5)). With 1000 sections and a term in 9 of them,
                // ln(1000.5/9.5) ≈ 4.66. A term found in all 1000 gives ln(1) = 0 and adds nothing
                // to scores.
                data.InverseDocumentFrequency = Math.Log(cDocuments / (data.ResultCount + 0.5));
            }
        }

        public IDocumentMetadataManager DocumentManager
        {
            get { return m_documentManager; }
        }

        /// <summary>
        /// Drives the reader tree to completion and assembles the final result list. Relevance
        /// order keeps the top results in a bounded priority queue. The other orders gather one
        /// document's results at a time and merge each finished document into the list through
        /// InsertDocumentResults. It returns the results with the number of documents seen, the
        /// total result count and the total hit count.
        /// </summary>
        private ExecuteQueryResult GetResult()
        {
            // If we are to search no documents, then just return at this point
            if (!m_documentManager.IsSectionTypeValid(m_optionsInternal.SectionType) ||
                (m_optionsExternal.DocumentIds != null && m_optionsExternal.DocumentIds.Count == 0))
            {
                // The reader tree is disposed even on this early exit, since the normal path
                // disposes it after the loop.
                if (m_nodeRoot != null)
                {
                    m_nodeRoot.Dispose();
                    m_nodeRoot = null;
                }

                return ExecuteQueryResult.Empty;
            }

            var resultOrder = m_optionsExternal.ResultOrder;

            TermData[] termData = null;

            IDictionary<int, int> dictTermIdToIndex = null;

            if (resultOrder == SearchResultOrder.Relevance)
            {
                // Only calculate scores if we're going to sort by score

                termData = new TermData[m_dictTermData.Count];
                m_dictTermData.Values.CopyTo(termData, 0);

                // Hits carry the term Id, while the scratch arrays are indexed by TermData.Index.
                // This map converts one to the other, and copying order does not matter because
                // each entry keeps its own Index.
                dictTermIdToIndex = termData.ToDictionary(td => td.Id, td => td.Index);
            }

            var fAveragePostingCount = m_documentManager.GetSectionTypeAveragePostingCount(m_optionsInternal.SectionType);

            var results = new List<SearchResult>();
            var documentResults = new List<SearchResult>();

            // Both comparers wrap the caller's optional document comparer. The count comparer is
            // given each finished document's total hits and is used as the document id order in
            // DocumentCount mode.
            var scoreComparer = new SearchResultScoreComparer(m_optionsExternal.DocumentComparer);
            var documentCountComparer = new DocumentCountComparer(m_optionsExternal.DocumentComparer);

            var documentIdComparer = resultOrder == SearchResultOrder.DocumentCount ? (IComparer<string>)documentCountComparer : (m_optionsExternal.DocumentComparer ?? StringComparer.Ordinal);

            // Used as a bounded heap in relevance mode: the head is the result that the loop
            // compares a newcomer against and replaces when the queue is full.
            var queueResults = new PriorityQueue<SearchResult>(scoreComparer);

            // Must exist before the loop, because SetTermResultHitCount writes into it while
            // results are produced.
            m_resultData = new ResultData(m_dictTermData.Count, resultOrder == SearchResultOrder.Relevance);

            // Starts at 0, so the first result always counts as a document change, and the first
            // eviction call is made for id 0.
            var nLastDocumentId = 0;
            var strLastExternalDocumentId = default(string);
            var nDocumentCount = 0;

            var cResultsTotal = 0;
            var cResultHitsTotal = 0;

            var nDocumentIndex = 0;
            // When set, the next document boundary skips inserting the document just gathered and
            // clears the flag again.
            var documentInsertionAtEnd = false;

            var maxResults = m_optionsExternal.ResultCount ?? int.MaxValue;
            var maxDocuments = m_optionsExternal.DocumentCount ?? int.MaxValue;

            // Cancellation is checked before each advance of the root reader.
            while (!IsCanceled() && m_nodeRoot.MoveToNextResult(m_workState))
            {
                var position = m_nodeRoot.Position;

                // Runs once per document boundary, before the first result of the new document is
                // handled, so the results still in documentResults all belong to the previous
                // document.
                if (position.DocumentId != nLastDocumentId)
                {
                    m_documentManager.EvictDocumentFromCache(nLastDocumentId);
                    m_optionsInternal.EvictDocumentFromCache(nLastDocumentId);

                    nLastDocumentId = position.DocumentId;
                    strLastExternalDocumentId = m_documentManager.GetExternalDocumentId(nLastDocumentId);

                    // In DocumentCount mode the finished document's total hit count must be
                    // registered before insertion, because InsertDocumentResults positions it with
                    // the count comparer.
                    if (resultOrder == SearchResultOrder.DocumentCount && documentResults.Count > 0)
                    {
                        documentCountComparer.AddDocumentCount(documentResults[0].DocumentId,
                            documentResults.Sum(x => x.HitCount));
                    }

                    if (resultOrder != SearchResultOrder.Relevance)
                    {
                        if (!documentInsertionAtEnd)
                        {
                            InsertDocumentResults(resultOrder, documentResults, results, maxResults,
                                maxDocuments,  ref nDocumentCount, documentIdComparer);
                        }
                        else
                        {
                            documentInsertionAtEnd = false;
                        }

                        documentResults.Clear();

                        // Uses counts from before this boundary's increment of nDocumentIndex. In
                        // Index order, and in DocumentCount order when the last kept document
                        // sorts at or before the new one, this sets the flag described above.
                        if (nDocumentIndex > maxDocuments || results.Count >= maxResults)
                        {
                            // We know (based on how DocumentIndexResultReader works) what the last 
                            // results will be, but not how many there will be. Exit when we have
                            // enough.
                            if (resultOrder == SearchResultOrder.Index || (resultOrder == SearchResultOrder.DocumentCount &&
                                documentIdComparer.Compare(results[results.Count - 1].DocumentId, strLastExternalDocumentId) <= 0))
                            {
                                documentInsertionAtEnd = true;
                            }
                        }
                    }

                    nDocumentIndex += 1;
                }

                DocumentSection documentInfo;
                int sectionOffset;
                // Maps the stream position to the section containing it and the offset inside that
                // section. Every result position is required to map to a section.
                var fResult = m_documentManager.TryGetDocumentSectionForOffset(
                    nLastDocumentId, m_optionsInternal.SectionType, position.SectionOffset, out documentInfo, out sectionOffset);
                Verify.IsTrue(fResult);

                // Cleared before the root produces this result's hits, so that counts and
                // proximities from the previous result do not carry over.
                m_resultData.Reset();

                var hits = m_nodeRoot.GetHits();
                if (m_optionsExternal.CollapseOverlappingHits)
                {
                    hits = CollapseOverlappingHits(hits, true).ToReadOnlyCollection();
                }

                // The overall counters below count every produced result, including results later
                // dropped by the limits.
                var searchResult = new SearchResult(
                    strLastExternalDocumentId, position, sectionOffset, hits, m_optionsExternal.ResultHitCount);
                cResultsTotal += 1;
                cResultHitsTotal += hits.Count;

                if (resultOrder == SearchResultOrder.Relevance)
                {
                    // A section with 150 postings against an average of 100 gives 1.5; shorter
                    // sections give values below 1 and score higher per hit.
                    var resultLengthFactor = (documentInfo.Postings / fAveragePostingCount);
                    var fResultScore = GetResultScore(termData, dictTermIdToIndex, m_resultData, hits, resultLengthFactor);
                    // The double score becomes a fixed-point integer: 1.23456 is stored as 12345.
                    searchResult.Score = (int)(fResultScore * 10000);

                    // Once the queue holds maxResults entries, a newcomer only gets in by
                    // replacing the head, and only when the head compares lower; ties keep the
                    // earlier result.
                    if (queueResults.Count == maxResults)
                    {
                        if (scoreComparer.Compare(queueResults.Peek(), searchResult) < 0)
                            queueResults.SwapHead(searchResult);
                    }
                    else
                    {
                        queueResults.Enqueue(searchResult);
                    }
                }
                else
                {
                    documentResults.Add(searchResult);
                }
            }

            // The tree is disposed before the cancel check so that a canceled run also releases
            // its readers.
            DisposableUtility.Dispose(ref m_nodeRoot);

            if (IsCanceled())
            {
                return ExecuteQueryResult.Empty;
            }

            // The last document never meets another boundary, so its hit count and its results are
            // flushed here.
            if (resultOrder != SearchResultOrder.Relevance)
            {
                if (resultOrder == SearchResultOrder.DocumentCount && documentResults.Count > 0)
                {
                    documentCountComparer.AddDocumentCount(documentResults[0].DocumentId,
                        documentResults.Sum(x => x.HitCount));
                }

                InsertDocumentResults(resultOrder, documentResults, results, maxResults,
                    maxDocuments, ref nDocumentCount, documentIdComparer);
            }
            else
            {
                // The queue is drained from the head and the list is then reversed, turning the
                // head-first order around.
                var nQueueResultCount = queueResults.Count;
                results = new List<SearchResult>(nQueueResultCount);
                for (var i = 0; i < nQueueResultCount; i += 1)
                    results.Add(queueResults.Dequeue());
                results.Reverse();
            }

            results.TrimExcess();

            return new ExecuteQueryResult(results, nDocumentIndex, cResultsTotal, cResultHitsTotal);
        }

        /// <summary>
        /// Merges one document's results into the ordered list while keeping the result and
        /// document limits at whole-document boundaries. Index order appends; other orders
        /// binary-search the list by the document id comparer. Nothing is added when the insertion
        /// point lies past nMaxResults, or when the document limit is reached and the document
        /// would only be appended.
        /// </summary>
        private void InsertDocumentResults(SearchResultOrder resultOrder,
            IList<SearchResult> listDocumentResults, List<SearchResult> listResults,
            int nMaxResults, int nMaxDocuments, ref int nDocumentCount,
            IComparer<string> documentIdComparer)
        {
            if (listDocumentResults.Count > 0)
            {
                int insertionIndex;
                if (resultOrder == SearchResultOrder.Index)
                {
                    insertionIndex = listResults.Count;
                }
                else
                {
                    var strDocumentId = listDocumentResults[0].DocumentId;
                    listResults.BinarySearchForKey(strDocumentId, (sr, s) => documentIdComparer.Compare(sr.DocumentId, s), out insertionIndex);
                }

                if (insertionIndex <= nMaxResults)
                {
                    if (nDocumentCount < nMaxDocuments || insertionIndex < listResults.Count)
                    {
                        listResults.InsertRange(insertionIndex, listDocumentResults);
                        nDocumentCount += 1;

                        // If max is 3 and the list holds documents [A,A,B,B,C], position 2 holds B
                        // while the last is C. The search from index 3 finds C at 4, which is
                        // removed, and the count drops by one. B stays whole even though the list
                        // now exceeds the limit.
                        if (listResults.Count > nMaxResults)
                        {
                            // We might be in the middle of part of this document. Make sure we get to the end 
                            // of the current result set.
                            var strLastReturnedDocumentId = listResults[nMaxResults - 1].DocumentId;
                            var strDocumentId = listResults[listResults.Count - 1].DocumentId;

                            if (strLastReturnedDocumentId != strDocumentId)
                            {
                                var nFindIndex = listResults.FindIndex(nMaxResults,
                                    sr => sr.DocumentId != strLastReturnedDocumentId);
                                nDocumentCount -= listResults.Skip(nFindIndex).Select(r => r.DocumentId).Distinct().Count();
                                listResults.RemoveRange(nFindIndex, listResults.Count - nFindIndex);
                            }
                        }

                        // With a limit of 2 documents and the list [A,B,C,C], the last result
                        // differing from C is at index 1. Indexes 2–3 are removed and the count
                        // goes from 3 to 2. A list holding a single document is left as it is.
                        if (nDocumentCount > nMaxDocuments)
                        {
                            var strLastReturnedDocumentId = listResults[listResults.Count - 1].DocumentId;
                            var nFindLastIndex = listResults.FindLastIndex(
                                sr => sr.DocumentId != strLastReturnedDocumentId);
                            if (nFindLastIndex != -1 && nFindLastIndex + 1 < listResults.Count)
                            {
                                var nFirstResultToRemove = nFindLastIndex + 1;
                                listResults.RemoveRange(nFirstResultToRemove, listResults.Count - nFirstResultToRemove);
                                nDocumentCount -= 1;
                            }
                        }
                    }
                }
            }
        }

        // This formula is based on Xapian's Inquery, which is used by Okapi BM25.
        // http://citeseerx.ist.psu.edu/viewdoc/summary?doi=10.1.1.17.9254
        // http://snowball.tartarus.org/papers/msri98.pdf
        // http://www.xapian.org/docs/omega/scoring.html
        private static double GetResultScore(TermData[] aTerms, IDictionary<int, int> dictTermIdToIndex, ResultData resultData, IList<SearchResultHit> collHits, double fResultLengthFactor)
        {
            // With a length factor of 1.5 this is 1.2 × (0.25 + 1.125) = 1.65; a section of
            // average length gives 1.2.
            var fDocumentRelevance = 1.2 * (0.25 + .75 * fResultLengthFactor);

            // Only neighbouring hits in list order are paired, only when they belong to different
            // terms and both have a nonzero word offset. Hits for A at word 5 and B at word 8 add
            // 1/9 to the (A,B) slot.
            if (collHits.Count > 1)
            {
                var hit = collHits[0];
                var nPreviousTermIndex = dictTermIdToIndex[hit.TermId];
                for (var i = 1; i < collHits.Count; i += 1)
                {
                    var hitCurrent = collHits[i];
                    var nTermIndex = dictTermIdToIndex[hitCurrent.TermId];
                    if (nTermIndex != nPreviousTermIndex && hitCurrent.WordOffset != 0 &&
                        hit.WordOffset != 0)
                    {
                        resultData.AddTermDistance(nTermIndex, nPreviousTermIndex,
                            hitCurrent.WordOffset - hit.WordOffset);
                    }
                    hit = hitCurrent;
                    nPreviousTermIndex = nTermIndex;
                }
            }

            double fScore = 0;
            foreach (var term in aTerms)
            {
                var nTermIndex = term.Index;
                var fTermHits = resultData.TermHitCount[nTermIndex];

                if (fTermHits > 0)
                {
                    // A term with 2 hits, IDF 4.66 and the 1.65 above adds 4.66 × 2 × 2.2 / (2 +
                    // 1.65) ≈ 5.62. Extra hits raise this less and less, toward IDF × 2.2.
                    fScore += term.InverseDocumentFrequency * fTermHits * 2.2 / ((double)fTermHits + fDocumentRelevance);

                    double fProximity = 0;
                    // A term's proximity sums its pair values weighted by the other term's IDF.
                    // Since pair slots are symmetric, both terms of a close pair benefit.
                    foreach (var otherTerm in aTerms)
                    {
                        var nOtherTermIndex = otherTerm.Index;
                        if (nTermIndex != nOtherTermIndex)
                            fProximity += otherTerm.InverseDocumentFrequency * resultData.GetTermProximity(nTermIndex, nOtherTermIndex);
                    }

                    // Proximity is damped in the same way as hit counts, and the term's own IDF
                    // factor is capped at 1, so proximity cannot outweigh a rare term's hit score.
                    fScore += Math.Min(1, term.InverseDocumentFrequency) * fProximity * 2.2 / ((double)fProximity + fDocumentRelevance);
                }
            }

            return fScore;
        }

        /// <summary>
        /// Lazily merges runs of consecutive hits of the same term where the next hit starts before
        /// the current one ends; with requireSurfaceText, only a current hit with SubLength 0 may
        /// absorb others. A hit at offset 10 of length 5 followed by one at 12 of length 6 becomes
        /// offset 10, length max(15,18) − 10 = 8. An identical duplicate is simply dropped, and
        /// empty input yields nothing.
        /// </summary>
        internal static IEnumerable<SearchResultHit> CollapseOverlappingHits(
            IEnumerable<SearchResultHit> hits, bool requireSurfaceText)
        {
            using (var enumerator = hits.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    var hit = enumerator.Current;
                    while (enumerator.MoveNext())
                    {
                        var nextHit = enumerator.Current;
                        var combined = false;
                        if (nextHit.TermId == hit.TermId &&
                            nextHit.Offset < hit.Offset + hit.Length &&
                            (!requireSurfaceText || hit.SubLength == 0))
                        {
                            // The merged hit keeps the first hit's word and sub positions and
                            // fields; only its length grows, and its last value is reset to 0.
                            if (nextHit.Offset != hit.Offset || nextHit.Length != hit.Length)
                            {
                                var length = Math.Max(hit.Offset + hit.Length, nextHit.Offset + nextHit.Length) - hit.Offset;
                                hit = new SearchResultHit(hit.TermId, hit.Offset, length,
                                    hit.WordOffset, hit.WordLength, hit.SubOffset, hit.SubLength,
                                    hit.SubWordOffset, hit.SubWordLength, hit.Fields, hit.Field, 0);
                            }
                            combined = true;
                        }
                        if (!combined)
                        {
                            yield return hit;
                            hit = nextHit;
                        }
                    }
                    yield return hit;
                }
            }
        }

        /// <summary>
        /// Expands a text term into the lexicon entries it matches. Media tokens become exact
        /// image-language terms and wildcards become regex or prefix terms, before candidate
        /// lookup, which rejects wildcards. Each candidate bucket is then filtered sub-term by
        /// sub-term by language and by string-folder matching.
        /// </summary>
        public ProcessedTerm FindMatchingTextTerms(TermQueryNode nodeTerm, TextQueryTerm termInput)
        {
            var term = termInput;
            Tuple<string, string> resultMedia;

            if (SearchEngineImpl.MediaTokens.TryFirst(x => x.Item1 == termInput.Text, out resultMedia))
                {
                    var strUnwrappedText = resultMedia.Item2;
                    var language = SearchEngineImpl.ImageLanguage;
                    var textMatch = TextMatch.Exact;
                    term = new TextQueryTerm(strUnwrappedText, language, textMatch,
                       termInput.RegexOptions, termInput.Fields, termInput.Markup, termInput.MatchFilters);
                }
            else if (term.Match == TextMatch.Wildcard)
            {
                var strNewText = term.Text;
                var match = term.Match;
                // Both the text and the match kind may be rewritten by this call.
                TextMatchUtility.ConvertWildcardToRegexOrPrefix(ref strNewText, ref match);
                term = new TextQueryTerm(strNewText, term.Language, match,
                    term.RegexOptions, term.Fields, term.Markup, term.MatchFilters);
            }

            var aBucketTermCandidates = GetMatchingTextTermCandidates(term);

            var collection = new ExpandedTermCollectionBuilder(term.Fields, term.Markup);
            foreach (var bucketTerms in aBucketTermCandidates)
            {
                if (IsCanceled())
                    break;

                var listTextTerms = m_lexicon.GetTextTermsInBucket(bucketTerms.BucketId);

                var setSubTerms = new HashSet<int>();
                // A null SubTerms list stands for every text term in the bucket.
                foreach (var nSubTerm in bucketTerms.SubTerms ?? Enumerable.Range(0, listTextTerms.Count))
                {
                    var strTermLanguage = listTextTerms[nSubTerm].InternalLanguage;

                    if (term.Language.HasValue &&
                        strTermLanguage != term.Language.Value.Language)
                    {
                        continue;
                    }

                    // Works out which string folders a sub-term must satisfy: by default the
                    // processor's own folder, replaced by the folders derived from the match
                    // filters, or, when there are no filters and the script is Hebrew, by a single
                    // sin/shin folding. If no filter yields a folder, the default stays.
                    IEnumerable<StringFolder> overrides;
                    {
                        var baseStringFolder = m_stringFolder;

                        overrides = new[] { baseStringFolder };

                        TextScript textScript;
                        if (term.Language != null)
                        {
                            // With a known language the folder base comes from that language's
                            // lexicon info and the script from the language; otherwise the script
                            // is detected from the term text. Only the filter-derived overrides
                            // use this base.
                            baseStringFolder = m_lexicon.GetLanguageInfo(term.Language.Value.Language).StringFolder;
                            textScript = TextScriptUtility.GetLanguageScript(term.Language.Value);
                        }
                        else
                        {
                            textScript = TextScriptUtility.GetTextScript(term.Text);
                        }

                        if (term.MatchFilters.Count > 0)
                        {
                            var overridesFromMatchFilters = term.MatchFilters
                                .Select(x => GetStringFolder(baseStringFolder, textScript, x))
                               .WhereNotNull().ToReadOnlyCollection();

                            if (overridesFromMatchFilters.Count > 0)
                            {
                                overrides = overridesFromMatchFilters;
                            }
                        }
                        else if (textScript == TextScript.Hebrew)
                        {
                            overrides = new[] {
                                        new OverrideStringFolder(baseStringFolder, textScript, StringFoldings.GetFolding(TextScript.Hebrew, "sinshin")) };
                        }
                    }

                    // A sub-term is kept only if it matches under every folder in the set.
                    if (overrides.All(
                        stringFolder => m_lexicon.IsMatch(listTextTerms[nSubTerm], term.Text, term.Match, term.CaseSensitivity, stringFolder)))
                    {
                        setSubTerms.Add(nSubTerm);
                    }


                }

                if (setSubTerms.Count > 0)
                {
                    // When every sub-term matched, the set becomes null, which marks the whole
                    // bucket.
                    var setAllSubTerms = setSubTerms.Count == listTextTerms.Count ? null : setSubTerms;
                    collection.Add(new ExpandedTerm(bucketTerms.BucketId, setAllSubTerms, term.Fields, term.Markup, 1));
                }
            }

            return new ExpandedTermListProcessedTerm(this, nodeTerm, collection.Collection);
        }

        /// <summary>
        /// Looks up the reference in its own data type and in every type it converts to, and
        /// flattens all matching term ids into one sequence. The sequence is evaluated lazily,
        /// inside DoFindMatchingTerms.
        /// </summary>
        public ProcessedTerm FindMatchingDataTypeReferenceTerms(TermQueryNode nodeTerm, DataTypeReferenceQueryTerm term)
        {
            var dataTypeReference = term.Reference;
            var allReferences = DataTypeUtility.ConvertToDataTypesAndSelf(dataTypeReference, dataTypeReference.DataType.GetConvertibleDataTypes());

            var termIds = from x in allReferences
                select m_lexicon.GetTermIdsForDataTypeReference(m_workState, x, term.Match) into ids
                from id in ids
                select id;

            return DoFindMatchingTerms(nodeTerm, term, termIds);
        }

        public ProcessedTerm FindMatchingDataTypeReferencePatternTerms(TermQueryNode nodeTerm,
            DataTypeReferencePatternQueryTerm term)
        {
            return DoFindMatchingTerms(nodeTerm, term,
                m_lexicon.GetTermIdsForDataTypeReferencePattern(m_workState, term.Pattern));
        }

        /// <summary>
        /// Adds each matched term as a whole bucket, keeping the lexicon's weight, and stops early
        /// once the work state is canceled.
        /// </summary>
        private ProcessedTerm DoFindMatchingTerms(TermQueryNode termNode, PostingQueryTerm term,
            IEnumerable<WeightedBucketTermId> termIds)
        {
            var collection = new ExpandedTermCollectionBuilder(term.Fields, term.Markup);
            foreach (var bucketTerm in termIds.UntilCanceled(m_workState))
            {
                collection.Add(new ExpandedTerm(bucketTerm.BucketTermId.BucketId, null, term.Fields, term.Markup, bucketTerm.Weight));
            }
            return new ExpandedTermListProcessedTerm(this, termNode, collection.Collection);
        }

        /// <summary>
        /// Lazily opens one posting reader per expanded term, passing along the internal Options so
        /// readers can apply the document and position filters. Terms with id −1 or an empty
        /// sub-term set are skipped, as are terms without posting info. Cancellation ends the
        /// sequence.
        /// </summary>
        public IEnumerable<SearchResultReader> CreateReadersForProcessedTerm(ExpandedTermListProcessedTerm termProcessed)
        {
            Verify.IsNotNull(termProcessed.ExpandedTerms);

            foreach (var expandedTerm in termProcessed.ExpandedTerms)
            {
                if (IsCanceled())
                {
                    yield break;
                }

                var nBucketTermId = expandedTerm.TermId;
                var subTermIds = expandedTerm.SubTermIds;
                if (nBucketTermId == -1 || (subTermIds != null && subTermIds.Count <= 0))
                {
                    continue;
                }

                int nTermType;
                long nPostingListOffset;
                int nPostingCount;
                if (m_lexicon.TryGetPostingInfo(nBucketTermId, out nTermType, out nPostingListOffset, out nPostingCount))
                {
                    // Each reader is tagged with the term node's Id, so that hits it reports can
                    // be mapped back to the index used in scoring.
                    yield return m_indexReader.CreateSearchResultReader(
                        this.GetTermId(termProcessed.TermNode), m_indexReader.OpenBitReader(nBucketTermId, nPostingListOffset),
                        nTermType, m_optionsInternal, subTermIds,
                        FieldMatcher.Create(m_fieldManager, expandedTerm.Fields), expandedTerm.Weight, MarkupMatcher.Create(m_markupSearcher, m_documentManager, expandedTerm.Markup, m_workState)
                    );
                }
            }
        }

        /// <summary>
        /// Registers a term node and returns its dense index; registering the same node again
        /// returns the existing index. A positive TermId already used by a different node raises
        /// ArgumentException. Nodes with TermId 0 get −(index+1): the third term registered gets
        /// −3, which cannot clash with positive ids.
        /// </summary>
        public int AddTerm(IHasTermId node)
        {
            if (node.TermId > 0 && !m_dictTermData.ContainsKey(node) && m_dictTermData.Values.Any(td => td.Id == node.TermId))
            {
                throw new ArgumentException(
                    "TermQueryNode.TermId must be unique (the value {0} was reused).".FormatInvariant(node.TermId), "nodeQueryRoot");
            }

            TermData temp;
            if (m_dictTermData.TryGetValue(node, out temp))
                return temp.Index;

            var pos = m_dictTermData.Count;

            temp = new TermData();
            temp.Index = pos;
            temp.Id = node.TermId == 0 ? 0 - pos - 1 : node.TermId;
            m_dictTermData.Add(node, temp);

            return pos;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a node that was never registered through AddTerm.
        /// </summary>
        internal int GetTermId(IHasTermId node)
        {
            return m_dictTermData[node].Id;
        }

        /// <summary>
        /// Valid only while GetResult is running, since m_resultData is null before then. The value
        /// goes into the scratch row of the current result.
        /// </summary>
        public void SetTermResultHitCount(int nTermIndex, float fHitCount)
        {
            m_resultData.TermHitCount[nTermIndex] = fHitCount;
        }

        /// <summary>
        /// Only counts recorded before the constructor's IDF loop affect the term's IDF.
        /// </summary>
        public void SetTermResultCount(TermQueryNode term, int nResultCount)
        {
            m_dictTermData[term].ResultCount = nResultCount;
        }

        public bool IsCanceled()
        {
            return m_workState.Canceled;
        }

        public IQueryData CreateQueryData()
        {
            return new OurQueryData(this, m_optionsInternal);
        }

        public IIndexServices CreateIndexServices()
        {
            return new OurIndexServices(this);
        }

        internal FieldManager FieldManager { get { return m_fieldManager; } }

        internal IWorkState WorkState { get { return m_workState; } }

        /// <summary>
        /// Builds the bucket candidates for a text term. Stem matching adds the stem ids of every
        /// stemmable language (the requested one, or the option's stem languages when none is
        /// given) plus the exact bucket. Simple and exact matching add the exact bucket, and prefix
        /// and regex matching add every bucket the lexicon returns, using a range-based collection.
        /// Wildcards must already have been rewritten by the caller.
        /// </summary>
        private ICollection<TextTermGroup> GetMatchingTextTermCandidates(TextQueryTerm term)
        {
            TextTermGroupCollectionBase collectionBase = new InMemoryTextTermGroupCollection();

            switch (term.Match)
            {
                case TextMatch.Stem:
                    var stemLanguages = new HashSet<string>();
                    if (term.Language == null)
                    {
                        stemLanguages.AddRange(m_optionsExternal.StemLanguages.Select(l => l.Language).Where(l => m_lexicon.CanStem(l)));
                    }
                    else
                    {
                        var language = term.Language.Value.Language;
                        if (m_lexicon.CanStem(language))
                            stemLanguages.Add(language);
                    }

                    if (stemLanguages.Count > 0)
                    {
                        foreach (var strLanguage in stemLanguages)
                        {
                            AddBucketTermIdsToDictionary(m_lexicon.GetTermIdsForStem(term.Text, strLanguage), collectionBase);
                        }
                    }

                    AddAllBucketTermIds(term.Text, collectionBase);
                    
                    break;
                case TextMatch.Simple:
                case TextMatch.Exact:
                    AddAllBucketTermIds(term.Text, collectionBase);
                    break;
                case TextMatch.Prefix:
                    collectionBase = new BucketRangeTextTermGroupCollection();
                    AddAllBucketTermIds(m_lexicon.GetTermIdsForPrefix(m_workState, term.Text), collectionBase);
                    break;
                case TextMatch.Regex:
                    collectionBase = new BucketRangeTextTermGroupCollection();
                    var bucketIdsForRegex = m_lexicon.GetTermIdsForRegex(m_workState, term.Text, term.RegexOptions);
                    AddAllBucketTermIds(bucketIdsForRegex, collectionBase);
                    break;
                case TextMatch.Wildcard:
                    throw new InvalidOperationException();
                default:
                    throw new InvalidOperationException();
            }

            return collectionBase;
        }

        /// <summary>
        /// Adds individual bucket/sub-term ids, so only those sub-terms are candidates.
        /// </summary>
        private static void AddBucketTermIdsToDictionary(IEnumerable<BucketTermId> listTermIds, TextTermGroupCollectionBase textTerms)
        {
            foreach (var bucketId in listTermIds)
            {
                textTerms.Add(bucketId);
            }
        }

        /// <summary>
        /// A bucket id of −1 means the text is not in the lexicon, and nothing is added.
        /// </summary>
        private void AddAllBucketTermIds(string strText, TextTermGroupCollectionBase textTerms)
        {
            List<TextTerm> listTextTerms;
            var bucketId = m_lexicon.GetTermsInBucket(strText, null, out listTextTerms);
            if (bucketId != -1)
                textTerms.AddAllBucketTermIds(bucketId);
        }

        /// <summary>
        /// Adds whole buckets: every sub-term of each returned bucket is a candidate.
        /// </summary>
        private static void AddAllBucketTermIds(IEnumerable<BucketTermId> seqBucketIds, TextTermGroupCollectionBase textTerms)
        {
            foreach (var bucketId in seqBucketIds)
            {
                textTerms.AddAllBucketTermIds(bucketId.BucketId);
            }
        }

        /// <summary>
        /// Maps one match-filter name to a string folder for the given script, comparing names
        /// case-insensitively under the current culture. The case filter yields null, which the
        /// caller drops. Each of the Hebrew, Greek and Syriac scripts has its own table with a
        /// fallback folding for unknown names. Other scripts support only exact and no-marks, and
        /// return null for anything else.
        /// </summary>
        private static StringFolder GetStringFolder(StringFolder baseStringFolder, TextScript textScript, string matchFilter)
        {
            var comparer = Culture.Current.StringComparerIgnoreCase;

                Func<string, StringFolder> overrideStringFolder = foldingName =>
                    new OverrideStringFolder(baseStringFolder, textScript, StringFoldings.GetFolding(textScript, foldingName));

            if (comparer.Equals(matchFilter, OurResources.TermMatchCase))
                return null;

            var matchMarks = comparer.Equals(matchFilter, OurResources.TermMatchMarks);
            var noMatchMarks = comparer.Equals(matchFilter, OurResources.TermMatchNoMarks);
            var matchesExact = comparer.Equals(matchFilter, OurResources.TermMatchExact);
            switch (textScript)
            {
                case TextScript.Hebrew:
                    if (matchesExact || matchMarks) return overrideStringFolder("exact"); // exact is the default
                    if (noMatchMarks) return overrideStringFolder("consonants");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewAccents)) return overrideStringFolder("accents");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewCantillated)) return overrideStringFolder("cantillation");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewCritical)) return overrideStringFolder("critical");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewDagesh)) return overrideStringFolder("dagesh");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewMassora)) return overrideStringFolder("massora");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewPointed)) return overrideStringFolder("pointed");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewRafe)) return overrideStringFolder("rafe");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewVowels)) return overrideStringFolder("vowels");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchHebrewHolemHaser)) return overrideStringFolder("holemhaser");
                    return overrideStringFolder("sinshin");
                case TextScript.Greek:
                    if (matchesExact || matchMarks) return overrideStringFolder("exact"); // exact is the default
                    if (noMatchMarks) return overrideStringFolder("letters");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekAccents)) return overrideStringFolder("accents");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekBreathing)) return overrideStringFolder("breathing");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekDieresis)) return overrideStringFolder("dieresis");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekIotaSubscript)) return overrideStringFolder("iotasubscript");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekPolytonic)) return overrideStringFolder("polytonic");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekTechnicalMarks)) return overrideStringFolder("technicalmarks");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchGreekUnaccented)) return overrideStringFolder("unaccented");
                    return overrideStringFolder("letters");
                case TextScript.Syriac:
                    if (matchesExact || matchMarks) return overrideStringFolder("exact"); // exact is the default
                    if (noMatchMarks) return overrideStringFolder("consonants");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacAbbrev)) return overrideStringFolder("abbrev");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacAccents)) return overrideStringFolder("accents");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacBarrekh)) return overrideStringFolder("barrekh");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacBegadkephat)) return overrideStringFolder("begadkephat");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacGrammar)) return overrideStringFolder("grammar");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacDialect)) return overrideStringFolder("dialect");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacMusic)) return overrideStringFolder("music");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacSilent)) return overrideStringFolder("silent");
                    if (comparer.Equals(matchFilter, OurResources.TermMatchSyriacVowels)) return overrideStringFolder("vowels");
                    return overrideStringFolder("consonants");
                default:
                    if (matchesExact || matchMarks)
                        return new OverrideStringFolder(baseStringFolder, textScript, StringFoldings.Exact);
                    if (noMatchMarks)
                        return StringFolder.Index;
                    return null;
            }
        }

        private readonly IIndexReader m_indexReader;
        private readonly IDocumentMetadataManager m_documentManager;
        private readonly FieldManager m_fieldManager;
        private readonly Lexicon m_lexicon;

        /// <summary>
        /// The caller's options as given, kept alongside the derived per-query filter built from
        /// them.
        /// </summary>
        private readonly QueryOptions m_optionsExternal;
        private readonly Options m_optionsInternal;

        /// <summary>
        /// One entry per registered term node; its count sets the size of the scoring arrays.
        /// </summary>
        private readonly Dictionary<IHasTermId, TermData> m_dictTermData;

        private readonly StringFolder m_stringFolder;

        private readonly IWorkState m_workState;

        // The overall top-level node representing the entire search.
        private SearchResultReader m_nodeRoot;

        /// <summary>
        /// Created at the start of GetResult and reused for every result of that run.
        /// </summary>
        private ResultData m_resultData;

        private readonly IMarkupSearcher m_markupSearcher;

    }
}
