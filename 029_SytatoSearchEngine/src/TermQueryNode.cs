using System;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Represents a query node for a term.
    /// </summary>
    public sealed class TermQueryNode : QueryNode, IHasTermId
    {
        /// <summary>
        /// Constructor that takes the term that the query node represents as input.
        /// </summary>
        /// <param name="term">Specifies the term that this query node represents.</param>
        public TermQueryNode(QueryTerm term)
            : this(term, 0, false)
        {
        }

        /// <summary>
        /// Constructs the query node.
        /// </summary>
        /// <param name="term">Specifies the term of the query node.</param>
        /// <param name="nTermId">Specifies the id of this term within the Lexicon (range is [1..n])</param>
        public TermQueryNode(QueryTerm term, int nTermId)
            : this(term, nTermId, true)
        {
        }

        /// <summary>
        /// Constructs the query node.
        /// </summary>
        /// <param name="term">Specifies the term of the query node.</param>
        /// <param name="nTermId">Specifies the id of this term within the Lexicon (range is [1..n])</param>
        /// <param name="bValidateTermId">Specifies whether the term id should be validated.</param>
        internal TermQueryNode(QueryTerm term, int nTermId, bool bValidateTermId)
        {
            if (term is null)
                throw new ArgumentNullException(nameof(term));
            // Term id 0 marks a term without a lexicon id and is allowed only through the
            // single-argument constructor. Ids given explicitly must be 1 or more.
            if (bValidateTermId && nTermId <= 0)
                throw new ArgumentOutOfRangeException(nameof(nTermId));

            m_term = term;
            m_nTermId = nTermId;
        }

        /// <summary>
        /// Specifies the term that this query node represents.
        /// </summary>
        public QueryTerm Term => m_term;

        /// <summary>
        /// Gets the term ID of this query node.
        /// </summary>
        public int TermId => m_nTermId;

        /// <inheritdoc />
        public override bool Accept(IQueryNodeVisitor visitor)
        {
            if (visitor is null)
                throw new ArgumentNullException(nameof(visitor));

            // Double dispatch: the visitor receives its TermQueryNode overload.
            return visitor.Visit(this);
        }

        private readonly QueryTerm m_term;
        private readonly int m_nTermId;
    }
}
