/*
 * Serves milestone lookups from a text segment index that is either reference-based or
 * headword-based. The constructor sets up the base index by the index's runtime type, and Kind
 * then picks the path that queries and range requests follow. Reference queries turn each matching
 * segment into a start/end milestone range and settle on one reference for the result. When
 * nothing matches and the query allows it, the search is retried once with a neighbouring
 * reference. Headword queries fetch extra candidates, rank them by match quality, then trim.
 * Subclasses supply the milestone factory, and the overloads that receive references or headwords
 * pass them over by default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine.Resource;
using Sytato.Utility; 

namespace Sytato.DigitalLibrary.Resources.Core
{
    public abstract class TextSegmentResourceMilestoneIndex : ResourceMilestoneIndex
    {
        /// <summary>
        /// AllowFallback lets an empty reference search retry with a neighbour. IsFallback marks
        /// that retry's results and, because it is not AllowFallback, stops any further retry.
        /// </summary>
        enum FallbackOption
        {
            NoFallback,
            AllowFallback,
            IsFallback
        }

        readonly TextSegmentIndex m_index;

        /// <summary>
        /// Subclasses build the concrete milestone for a segment; every path in this class ends up
        /// here.
        /// </summary>
        protected abstract TextSegmentResourceMilestone CreateMilestone(Resource resource, TextSegmentIndex index, TextSegment segment);

        protected TextSegmentResourceMilestoneIndex(Resource resource, TextSegmentIndex index)
            : base(resource)
        {
            m_index = index;

            // The reference type is checked first and the headword type second; any other index
            // type is rejected with ArgumentException.
            var indexReference = index as TextSegmentReferenceIndex;
            if (indexReference != null)
            {
                InitializeReferenceIndex(indexReference.DataType.Name, indexReference.DataType.Name); 
                return;
            }

            var indexHeadword = index as TextSegmentHeadwordIndex;
            if (indexHeadword != null)
            {
                InitializeHeadwordIndex(indexHeadword.ToString(), indexHeadword.Language);
                return;
            }

            throw new ArgumentException("Invalid index.", "index");
        }

        protected TextSegmentIndex Index { get { return m_index; } }

        public override ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore()
        {
            // A headword index has no reference supersets, so null is returned. Otherwise the
            // constructor has ensured the index is a reference index.
            if (m_index is TextSegmentHeadwordIndex)
                return null;

            var indexReference = (TextSegmentReferenceIndex)m_index;
            return indexReference.GetReferenceSupersets(); 
        }

        protected override ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query)
        {
            // A null MaxResults means no limit.
            int nMaxResults = query.MaxResults ?? int.MaxValue;

            if (Kind == ResourceMilestoneIndexKind.Headword)
                return GetMilestonesForHeadword(query.Headword, query.IsHeadwordPrefix, nMaxResults);

            DataTypeReference reference = query.Reference;
            Verify.IsNotNull(reference);
            return GetMilestoneRangesForReference(reference, nMaxResults, query.AllowFallback ? FallbackOption.AllowFallback : FallbackOption.NoFallback);
        }

        protected override bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference)
        {
            // Assumes a reference index; on a headword index the cast throws InvalidCastException.
            var indexReference = (TextSegmentReferenceIndex)m_index;
            return indexReference.AnyTextSegments(reference);
        }

        protected override ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast)
        {
            var tsmsFirst = msFirst as TextSegmentResourceMilestone;
            // Both milestones must come from this same index, since their segment offsets are
            // reused against m_index.
            if (tsmsFirst == null || tsmsFirst.TextSegmentIndex != m_index)
                throw new ArgumentException("The ResourceMilestone is from a different ResourceMilestoneIndex.", "msFirst");

            var tsmsLast = msLast as TextSegmentResourceMilestone;
            if (tsmsLast == null || tsmsLast.TextSegmentIndex != m_index)
                throw new ArgumentException("The ResourceMilestone is from a different ResourceMilestoneIndex.", "msLast");

            if (Kind == ResourceMilestoneIndexKind.Headword)
            {
                var indexHeadword = (TextSegmentHeadwordIndex)m_index;
                // The span ends at the last segment's offset plus its length, so that segment is
                // fully covered: offsets 100 and 400 with length 50 search 100 to 450.
                ReadOnlyCollection<TextSegmentReferences> listSegments = indexHeadword.FindTextSegmentReferences(tsmsFirst.TextSegment.Offset, tsmsLast.TextSegment.Offset + tsmsLast.TextSegment.Length);

                var listResults = new List<ResourceMilestone>(listSegments.Count);
                foreach (TextSegmentReferences item in listSegments)
                    listResults.Add(CreateMilestone(Resource, m_index, item.Start, item.Headwords));

                return listResults.AsReadOnly();
            }
            else
            {
                var indexReference = (TextSegmentReferenceIndex)m_index;

                ReadOnlyCollection<TextSegmentReferences> listSegments = indexReference.FindTextSegmentReferences(tsmsFirst.TextSegment.Offset, tsmsLast.TextSegment.Offset + tsmsLast.TextSegment.Length);

                var listResults = new List<ResourceMilestone>(listSegments.Count);
                foreach (TextSegmentReferences item in listSegments)
                    listResults.Add(CreateMilestone(Resource, m_index, item.Start, item.References));

                return listResults.AsReadOnly();
            }
        }

        /// <summary>
        /// By default the extra references or headwords are dropped and the abstract factory is
        /// used.
        /// </summary>
        protected virtual TextSegmentResourceMilestone CreateMilestone(Resource resource, TextSegmentIndex index, TextSegment segment, ReadOnlyCollection<DataTypeReference> listReferences)
        {
            return CreateMilestone(resource, index, segment);
        }

        protected virtual TextSegmentResourceMilestone CreateMilestone(Resource resource, TextSegmentIndex index, TextSegment segment, ReadOnlyCollection<string> listHeadwords)
        {
            return CreateMilestone(resource, index, segment);
        }

        ReadOnlyCollection<ResourceMilestoneQueryResult> GetMilestoneRangesForReference(DataTypeReference reference, int nMaxResults, FallbackOption fallbackOption)
        {
            var indexReference = (TextSegmentReferenceIndex)m_index;

            ReadOnlyCollection<TextSegmentReferences> listSegments = indexReference.FindTextSegmentReferences(reference, nMaxResults);
            if (listSegments.Count != 0)
            {
                var listResults = new List<ResourceMilestoneQueryResult>(listSegments.Count);

                foreach (TextSegmentReferences item in listSegments)
                {
                    ResourceMilestoneRange msRange = CreateMilestoneRange(
                        CreateMilestone(Resource, m_index, item.Start),
                        CreateMilestone(Resource, m_index, item.End));

                    // Resolve references:
                    // 1. If there is one reference, that is used for the query result.
                    // 2. If there are multiple refs, sort and merge them and see if a single reference remains.
                    // 3. If there are still multiple references for this location, add the query reference, merge again and see if a single
                    //    reference remains.
                    // 4. If there are still multiple references for this location, stay with the query reference.

                    DataTypeReference best = reference;

                    // If a segment has no references, best stays the query reference.
                    if (item.References.Count == 1)
                    {
                        best = item.References[0];
                    }
                    else if (item.References.Count > 1)
                    {
                        var collReducedRef = DataTypeUtility.Merge(DataTypeUtility.Sort(item.References));
                        if (collReducedRef.Count == 1)
                        {
                            best = collReducedRef[0];
                        }
                        else if (collReducedRef.Count > 1)
                        {
                            // The query reference is added before sorting again, so it can join
                            // with the segment's references into one range.
                            collReducedRef = DataTypeUtility.Merge(DataTypeUtility.Sort(collReducedRef.Prepend(reference)));
                            if (collReducedRef.Count == 1)
                                best = collReducedRef[0];
                        }
                    }

                    // The flag marks results produced by the fallback retry.
                    listResults.Add(new ResourceMilestoneQueryResult(msRange, best, fallbackOption == FallbackOption.IsFallback));
                }

                return listResults.AsReadOnly();
            }
            else
            {
                // Handle case if not found... try to find surrounding fragments and engage a fallback algorithm

                if (fallbackOption == FallbackOption.AllowFallback)
                {
                    // Find an insert position and see if one on either side intersects the query reference

                    DataTypeReference refIntersects = null;

                    // The neighbours just before and after the place where the reference would be
                    // inserted; either can be null at the ends of the index.
                    var position = indexReference.FindInsertPosition(reference);
                    var pair = TupleStruct.Create(position.refPrior, position.refNext);
                    if (pair.First != null && pair.First.CompareToRange(reference).Intersects)
                        refIntersects = pair.First;
                    else if (pair.Second != null && pair.Second.CompareToRange(reference).Intersects)
                        refIntersects = pair.Second;

                    // Find the narrow superset of the query reference and see if either member of the pair is a subset of the surrounding narrow superset

                    if (refIntersects == null && pair.First != null && pair.Second != null)
                    {
                        // Tried only when both neighbours exist and neither intersects the query
                        // directly.
                        var refSuperset = reference.GetNarrowSuperset();
                        if (refSuperset != null)
                        {
                            if (pair.First.CompareToRange(refSuperset).IsSubset)
                                refIntersects = pair.First;
                            else if (pair.Second.CompareToRange(refSuperset).IsSubset)
                                refIntersects = pair.Second;
                        }
                    }

                    if (refIntersects != null)
                    {
                        // Get the results for the chosen member of the pair and filter them down to results whose references intersect the query reference

                        var listResult = GetMilestoneRangesForReference(refIntersects, nMaxResults, FallbackOption.IsFallback);
                        // Only results whose reference intersects the original query are kept; if
                        // none do, all results for the neighbour are returned rather than none.
                        var listIntersects = listResult.Where(result => result.Reference.Intersects(reference)).ToReadOnlyCollection();
                        if (listIntersects.Count == 0)
                            return listResult;

                        return listIntersects;
                    }
                }

                // Empty when fallback is not allowed or no neighbour qualifies.
                return ListUtility.CreateReadOnlyCollection<ResourceMilestoneQueryResult>();
            }
        }

        ReadOnlyCollection<ResourceMilestoneQueryResult> GetMilestonesForHeadword(string headwordQuery, bool isHeadwordPrefix, int maxResults)
        {
            var indexHeadword = (TextSegmentHeadwordIndex)m_index;

            // At least 250 candidates are fetched so ranking sees enough of them: maxResults 10
            // fetches 250, ranks them, then keeps 10.
            int nFetchResults = Math.Max(maxResults, 250);
            ReadOnlyCollection<TextSegmentReferences> listSegments = isHeadwordPrefix ? indexHeadword.FindPrefixHeadwordSegments(headwordQuery, nFetchResults) : indexHeadword.FindHeadwordSegments(headwordQuery, nFetchResults);
            var s = listSegments.SelectMany(segment =>
            {
                var range = CreateMilestoneRange(
                        CreateMilestone(Resource, m_index, segment.Start),
                        CreateMilestone(Resource, m_index, segment.End));
                // Each headword of a segment becomes its own result, and all of them share the
                // segment's range.
                return segment.Headwords.Select(x => new ResourceMilestoneQueryResult(range, x, false));
            });
            // Ranking uses the query text and the index language, and Take keeps the first
            // maxResults after ranking.
            return ResourceUtility.OrderByBestMatch(s, headwordQuery, indexHeadword.Language).Take(maxResults).ToReadOnlyCollection();
        }
    }
}
