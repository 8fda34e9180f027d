/*
 * Base for query expressions that become search terms. Subclasses supply ConvertToQueryTerm; the
 * sealed ConvertToQueryNode wraps the result in a TermQueryNode and fills in the source text when
 * the term lacks it. Attributes start from the token or constructor and grow through
 * AddAttributes, which merges with TermAttributes.Combine. The protected helpers turn child
 * expressions into term lists, passing attributes along from one child to the next, and collapse
 * those lists into a single term.
 */
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.SearchEngine.Parser
{
    internal abstract class TermQueryExpression : QueryExpression
    {
        /// <summary>
        /// When set, GetCompleterContexts offers text completion for this expression's segment; it
        /// can be changed after construction through HasImpliedEnd.
        /// </summary>
        bool m_hasImpliedEnd;
        TermAttributes m_attributes;
        /// <summary>
        /// Null until set through Include; this class only stores it.
        /// </summary>
        bool? m_bInclude;

        #region Constructors
        protected TermQueryExpression(QueryToken token) : base(token.QuerySegment)
        {
            m_attributes = token.Attributes;
            m_hasImpliedEnd = token.HasImpliedEnd;
        }
        protected TermQueryExpression(StringSegment segQuery, TermAttributes attributes, bool hasImpliedEnd)
            : base(segQuery)
        {
            m_attributes = attributes;
            m_hasImpliedEnd = hasImpliedEnd;
        }
        #endregion

        #region Methods

        public abstract QueryTerm ConvertToQueryTerm(QueryParserSettings settings);

        public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
        {
            var listCompleterContexts = new List<CompleterContext>();
            // Without an implied end the result is an empty collection, not null.
            if (m_hasImpliedEnd)
            {
                listCompleterContexts.Add(new TextCompleterContext(QuerySegment.ToString(), QuerySegment));
            }

            return listCompleterContexts.ToReadOnlyCollection();
        }

        #endregion

        #region QueryExpression Overrides

        public sealed override QueryNode ConvertToQueryNode(QueryParserSettings settings)
        {
            var term = ConvertToQueryTerm(settings);
            if (term != null)
            {
                // A term whose original text has no owning string has not recorded where it came
                // from, so this expression's own segment is used; an owned value is left as is.
                if (term.OriginalQueryText.Owner == null)
                {
                    term.SetOriginalQueryText(this.QuerySegment, false);
                }
                return new TermQueryNode(term);
            }

            return null;
        }
        #endregion

        #region Properties
        public bool HasImpliedEnd
        {
            get
            {
                return m_hasImpliedEnd;
            }

            set
            {
                m_hasImpliedEnd = value;
            }
        }

        public TermAttributes Attributes
        {
            get { return m_attributes; }
        }

        public bool? Include
        {
            get { return m_bInclude; }
            set { m_bInclude = value; }
        }
        #endregion

        #region Public Methods
        public void AddAttributes(TermAttributes taNew)
        {
            this.OnAddAttributes(taNew);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Subclasses may override to push the new attributes further, but the base merge keeps
        /// taNew ahead of the existing attributes wherever both set a value.
        /// </summary>
        protected virtual void OnAddAttributes(TermAttributes taNew)
        {
            m_attributes = TermAttributes.Combine(m_attributes, taNew);
        }

        /// <summary>
        /// Converts each child in order, merging this expression's attributes into every child,
        /// which changes the child expressions themselves. A child that is not a term expression is
        /// wrapped as an implied-end text term that starts from the previous child's resulting
        /// attributes (taIn), so options carry forward across the sequence. Text terms can expand
        /// into several words, so the list may hold more entries than there are children.
        /// </summary>
        protected List<QueryTerm> ConvertExpressionsToTerms(IEnumerable<QueryExpression> expressions, QueryParserSettings settings)
        {
            var listTerms = new List<QueryTerm>();

            TermAttributes taIn = Attributes;

            foreach (var exp in expressions)
            {
                var textExpression = exp as TextTermQueryExpression;
                var termExpression = exp as TermQueryExpression;
                if (termExpression == null)
                {
                    // On the first pass taIn is this.Attributes, so the AddAttributes call below
                    // hits Combine's same-instance case and leaves the attributes unchanged.
                    termExpression = textExpression = new TextTermQueryExpression(exp.QuerySegment, taIn, true);
                }

                termExpression.AddAttributes(Attributes);
                if (textExpression != null)
                {
                    listTerms.AddRange(textExpression.GetWords(settings));
                }
                else
                {
                    var term = termExpression.ConvertToQueryTerm(settings);
                    if (term != null)
                    {
                        listTerms.Add(term);
                    }
                }

                // The merged attributes of this child become the starting point for the next
                // wrapped child.
                taIn = termExpression.Attributes;
            }

            return listTerms;
        }

        /// <summary>
        /// Zero terms give null and one term is returned as is, so fnCreateTerm only ever builds a
        /// compound from two or more terms.
        /// </summary>
        protected static QueryTerm ConvertListToTerm<TQueryTerm>(List<TQueryTerm> listTerms, Func<List<TQueryTerm>, QueryTerm> fnCreateTerm) where TQueryTerm : QueryTerm
        {
            switch (listTerms.Count)
            {
                case 1:
                    return listTerms[0];
                case 0:
                    return null;
                default:
                    return fnCreateTerm(listTerms);
            }
        }


        protected static QueryTerm CreateTermFromValidExpressions(Func<List<QueryTerm>, QueryTerm> fnCreateTerm, QueryParserSettings settings, params TermQueryExpression[] expressions)
        {
            // Expressions that convert to null are dropped before counting, so one valid
            // expression out of several is returned directly.
            var listTerms = expressions.Select(e => e.ConvertToQueryTerm(settings)).WhereNotNull().ToList();

            return ConvertListToTerm(listTerms, fnCreateTerm);
        }
        #endregion
        #region Protected methods

        /// <summary>
        /// Returns null rather than an empty collection when no fields are set; the markup and
        /// match-filter helpers below do the same.
        /// </summary>
        protected ReadOnlyCollection<QueryTermFields> GetFieldsFromAttributes()
        {
            ReadOnlyCollection<QueryTermFields> collFields = null;

            if (Attributes != null && Attributes.Fields != null && Attributes.Fields.Count > 0)
            {
                collFields = Attributes.Fields;
            }

            return collFields;

        }

        protected ReadOnlyCollection<QueryTermMarkup> GetMarkupFromAttributes()
        {
            ReadOnlyCollection<QueryTermMarkup> collMarkup = null;

            if (Attributes != null && Attributes.Markup != null && Attributes.Markup.Count > 0)
            {
                collMarkup = Attributes.Markup;
            }

            return collMarkup;
        }

        protected HashSet<String> GetMatchFiltersFromAttributes()
        {
            HashSet<String> collMatchFilters = null;

            if (Attributes != null && Attributes.MatchFilters != null && Attributes.MatchFilters.Count > 0 )
            {
                collMatchFilters = Attributes.MatchFilters;
            }

            return collMatchFilters;
        }
        #endregion
    }
}
