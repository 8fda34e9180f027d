/*
 * Builds the search engine's default query options from a query's range and the current culture,
 * and supplies a filter that merges two document position filters. Combine returns the single
 * filter when one of them is null, so a combined filter exists only when both are present. That
 * filter keeps only the hit positions both filters allow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching {
    internal static class ResourceSearcherImpl {
        public static QueryOptions GetDefaultQueryOptions(Query query) {
            var options = new QueryOptions {
                CollapseOverlappingHits     = true,
                DocumentComparer            = Comparer<string>.Default,
                DocumentIds                 = query.Range.ResourceRange.GetResourceIds(),
                DocumentPositionFilter      = CombinedDocumentPositionFilter.Combine(query.Range.ReferenceRange.GetDocumentFilter(), query.Range.MarkupRange.GetDocumentFilter()),
                ComprehensiveFieldsQuery    = query.Range.ComprehensiveFieldsQuery,
                SectionType                 = "",
                StemLanguages               = new LanguageName[] { new LanguageName(Culture.Current.LanguageName.Language) },
                StringFolder                = new LanguageInfo(Culture.Current.LanguageName).StringFolder,
            };
            return options;
        }
    }

    class CombinedDocumentPositionFilter : IDocumentPositionFilter {
        readonly IDocumentPositionFilter m_filter1;
        readonly IDocumentPositionFilter m_filter2;

        CombinedDocumentPositionFilter(IDocumentPositionFilter filter1, IDocumentPositionFilter filter2) {
            this.m_filter1 = filter1;
            this.m_filter2 = filter2;
        }

        public static IDocumentPositionFilter Combine(IDocumentPositionFilter filter1, IDocumentPositionFilter filter2) {
            if ((filter1 != null) && (filter2 != null)) {
                return new CombinedDocumentPositionFilter(filter1, filter2);
            } else {
                // With one null filter the other is returned as it is; with both null the result
                // is null.
                return filter1 ?? filter2;
            }
        }

        public IEnumerable<Sytato.SearchEngine.Resource.TextSegment> GetValidHitPositions(string strDocumentId) {
            // Each filter's positions become a set, and the two sets are intersected so that only
            // positions both filters allow are kept.
            var set = new Sytato.SearchEngine.Resource.TextSegmentSet(m_filter1.GetValidHitPositions(strDocumentId));
            set.IntersectWith(new Sytato.SearchEngine.Resource.TextSegmentSet(m_filter2.GetValidHitPositions(strDocumentId)));
            return set.ToArray();
        }
    }
}
