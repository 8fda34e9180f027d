/*
 * Base of query tree nodes, each rendering itself as SQL text.
 */
namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public abstract class ClauseSearchQueryNode
    {
        internal abstract string ComposeSqlQuery();
    }
}
