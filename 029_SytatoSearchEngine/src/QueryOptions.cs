using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    [ObjectiveCVisible]
    /// <summary>
    /// Optional options to change how a query is evaluated and results returned.
    /// </summary>
    public class QueryOptions
    {
        /// <summary>
        /// The stem-language list starts empty rather than null, so StemLanguages can be enumerated
        /// without a null check on a fresh instance.
        /// </summary>
        public QueryOptions()
        {
            m_listStemLanguages = ListUtility.CreateReadOnlyCollection<LanguageName>();
        }

        /// <summary>
        /// If non-<see langword="null"/>, limit the search to the specific section type.
        /// Can be <see langword="null"/>.
        /// </summary>
        public string SectionType;

        /// <summary>
        /// If not <see langword="null" />, instead of searching the entire index, try to match only with documents having
        /// the IDs in this property. Document IDs not in the index may also be specified, in which case they are
        /// indexed on-the-fly.
        /// </summary>
        public IList<string> DocumentIds
        {
            get;
            set;
        }

        /// <summary>
        /// If not <see langword="null" />, documents having the IDs in this property are left out of the search.
        /// </summary>
        public IList<string> DocumentIdsToSkip
        {
            get;
            set;
        }

        /// <summary>
        /// If not <see langword="null" />, only postings whose position is acceptable by this filter will be returned.
        /// </summary>
        public IDocumentPositionFilter DocumentPositionFilter
        {
            get;
            set;
        }

        /// <summary>
        /// The fields to use for the implicit field query term search for a given query.
        /// </summary>
        public QueryTermFields ComprehensiveFieldsQuery
        {
            get;
            set;
        }

        /// <summary>
        /// If to order the result by <see cref="SearchResultOrder.QueryOrder" /> or <see cref="SearchResultOrder.DocumentOrder" />
        /// </summary>
        public SearchResultOrder ResultOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Orders document IDs when results are ordered by document; can be left null.
        /// </summary>
        public IComparer<string> DocumentComparer
        {
            get;
            set;
        }

        /// <summary>
        /// An implementation of <see cref="IMarkupSearcher" /> used to extract the markup from a search hit.
        /// </summary>
        public IMarkupSearcher MarkupSearcher
        {
            get;
            set;
        }

        /// <summary>
        /// The number of max. results to return. If not given (null), return all results.
        /// </summary>
        public int? ResultCount
        {
            get;
            set;
        }

        /// <summary>
        /// The number of max. distinct documents to return results for. If not given (null), return all results.
        /// </summary>
        public int? DocumentCount
        {
            get;
            set;
        }

        /// <summary>
        /// The number of max. hits to return. Hits can specify to contain multiple postings.
        /// </summary>
        public int? ResultHitCount
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to ignore overlapping hits.
        /// </summary>
        public bool CollapseOverlappingHits
        {
            get;
            set;
        }

        /// <summary>
        /// The default weights per field used for ranking.
        /// </summary>
        public IDictionary<string, float> FieldWeights
        {
            get;
            set;
        }

        /// <summary>
        /// The <see cref="StringFolder" /> to use for normalizing materials before either adding
        /// them to an index or searching for them.
        /// </summary>
        public StringFolder StringFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Languages used for stemming. The getter never returns null, and an empty list is valid.
        /// </summary>
        public IEnumerable<LanguageName> StemLanguages
        {
            get
            {
                return m_listStemLanguages;
            }
            set
            {
                // Null is rejected so the never-null rule above holds; assign an empty sequence to
                // clear the list.
                if (value == null)
                    throw new ArgumentNullException("value");

                // The value is copied into a new read-only list, so later changes to the caller's
                // sequence or list do not affect these options.
                m_listStemLanguages = value.ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Holds the copy built in the setter; it is never null after construction.
        /// </summary>
        private ReadOnlyCollection<LanguageName> m_listStemLanguages;
    }
}
