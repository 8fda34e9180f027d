/*
 * Match rule that pairs a required source line, document or resource, with a required query
 * string. Equivalence passes the source to Equivalence.AreEquivalent and compares the query
 * ordinally.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class Match
        :
            IHasEquivalence<Match>
    {
        public Match(DocumentOrResourceLine source, string query)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (query == null)
                throw new ArgumentNullException("query");
            // Only null and empty queries are rejected, so a whitespace-only query is accepted.
            if (query.Length == 0)
                throw new ArgumentException("query must not be empty.", "query");

            m_source = source;
            m_query = query;
        }
        
        public bool IsEquivalentTo(Match other)
        {
            return
                Equivalence.AreEquivalent(other.Source, this.Source) &&
                other.Query == this.Query;
        }

        public DocumentOrResourceLine Source
        {
            get
            {
                return m_source;
            }
        }

        public string Query
        {
            get
            {
                return m_query;
            }
        }

        private readonly DocumentOrResourceLine m_source;

        private readonly string m_query;
    }
}
