/*
 * Describes a search limited to one resource. It holds the caller's clause sequence and an
 * optional list of data-type references, and gives the base class the query text plus a range over
 * that single resource with no reference filter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class ClauseQuery : QueryBase 
    {
        private readonly IEnumerable<object> m_query;
        private readonly ReadOnlyCollection<DataTypeReference> m_searchRange;
        private readonly string m_resourceId;

        public ClauseQuery(IEnumerable<object> query, string resourceId, ReadOnlyCollection<DataTypeReference> searchRange, string queryText) : base(queryText, new QueryRange(new SingleResourceRange(resourceId), new UnfilteredReferenceRange()))
        {
            // Only query is checked; resourceId, searchRange and queryText are stored as given,
            // null included.
            if (query == null)
                throw new System.ArgumentNullException(nameof(query));

            this.m_query = query;
            this.m_searchRange = searchRange;
            this.m_resourceId = resourceId;
        }

        public IEnumerable<object> Query
        {
            get { return m_query; }
        }

        public ReadOnlyCollection<DataTypeReference> SearchRange
        {
            get { return m_searchRange; }
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        /// <summary>
        /// The copy shares the same Query sequence and SearchRange collection. Its range is rebuilt
        /// by the constructor as the single-resource, unfiltered range for ResourceId, not taken
        /// from the range argument.
        /// </summary>
        public override QueryBase DuplicateForRange(QueryRange range)
        {
            return new ClauseQuery(Query, ResourceId, SearchRange, Text);
        }
    }
}
