/*
 * Supplies a default for every callback of IQueryNodeVisitor and IQueryTermVisitor, so a subclass
 * that only reads a query tree overrides just the cases it needs. Operator nodes and parent terms
 * get an entering and a leaving callback, while term nodes, custom nodes and leaf terms get a
 * single Visit. Unlike the transformer's private visitor, nothing here keeps state between
 * callbacks.
 */
namespace Sytato.SearchEngine
{
    /* Uses the visitor pattern to iterate over an immutable query tree of query nodes
     * and query terms.
     * 
     * NOTE: The default implementations of all visit callbacks do nothing and return true.
     */
    public abstract class QueryVisitorBase : IQueryNodeVisitor, IQueryTermVisitor
    {
        #region visitors

        /// <summary>
        /// Operator node callbacks come in VisitEnter and VisitLeave pairs, one pair per operator
        /// type. A subclass that tracks nesting can push in VisitEnter and pop in the matching
        /// VisitLeave, as the transformer's visitor does.
        /// </summary>
        public virtual bool VisitEnter(AndQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(NotAndQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(IntersectsQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(NotIntersectsQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(OrQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(ProximityQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(NotProximityQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(WithinQueryNode node)
        {
            return true;
        }

        public virtual bool VisitEnter(NotWithinQueryNode node)
        {
            return true;
        }

        /// <summary>
        /// The leaving half of each operator pair. An override here can act on the whole node after
        /// its children have been seen.
        /// </summary>
        public virtual bool VisitLeave(AndQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(NotAndQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(IntersectsQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(NotIntersectsQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(OrQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(ProximityQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(NotProximityQueryNode node)
        {
            return true;
        }
        
        public virtual bool VisitLeave(WithinQueryNode node)
        {
            return true;
        }

        public virtual bool VisitLeave(NotWithinQueryNode node)
        {
            return true;
        }

        /// <summary>
        /// This default does not pass the visitor to node.Term. The transformer's visitor, by
        /// contrast, calls node.Term.Accept itself from this callback to reach the term tree.
        /// </summary>
        public virtual bool Visit(TermQueryNode node)
        {
            return true;
        }

        public virtual bool Visit(CustomQueryNode node)
        {
            return true;
        }

        /// <summary>
        /// Parent terms have the same entering and leaving pairs as operator nodes, covering multi,
        /// and, intersects, phrase, and-equals and not-equals terms.
        /// </summary>
        public virtual bool VisitEnter(MultiQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitEnter(AndQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitEnter(IntersectsQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitEnter(PhraseQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitEnter(AndEqualsQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitEnter(NotEqualsQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(MultiQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(AndQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(IntersectsQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(PhraseQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(AndEqualsQueryTerm term)
        {
            return true;
        }

        public virtual bool VisitLeave(NotEqualsQueryTerm term)
        {
            return true;
        }

        /// <summary>
        /// Leaf terms have no children, so they get one Visit callback each instead of a pair.
        /// </summary>
        public virtual bool Visit(TextQueryTerm term)
        {
            return true;
        }

        public virtual bool Visit(DataTypeReferenceQueryTerm term)
        {
            return true;
        }

        public virtual bool Visit(DataTypeReferencePatternQueryTerm term)
        {
            return true;
        }

        public virtual bool Visit(CustomQueryTerm term)
        {
            return true;
        }

        public virtual bool Visit(ExtensionQueryTerm term)
        {
            return true;
        }

        #endregion
    }
}
