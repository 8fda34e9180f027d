/*
 * Abstract base of query tree nodes; each one must implement visitor acceptance.
 */
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    [ObjectiveCVisibleAttribute]
    public abstract class QueryNode
    {
        public abstract bool Accept(IQueryNodeVisitor visitor);

        protected QueryNode()
        {
        }
    }
}
