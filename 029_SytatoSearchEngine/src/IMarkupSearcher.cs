namespace Sytato.SearchEngine
{
    using System.Collections.Generic;
    using Sytato.SearchEngine.Resource;
    using Sytato.Utility.Threading;

    /// <summary>
    /// Used for searching for positions that match markup criteria.
    /// </summary>
    public interface IMarkupSearcher
    {
        /// <summary>
        /// Gets the positions (using resource offsets and character counts) for the given query.
        /// </summary>
        /// <param name="state">The work state.</param>
        /// <param name="strResourceId">The resource.</param>
        /// <param name="criteria">The markup criteria.</param>
        /// <returns>The set of matching ranges.</returns>
        TextSegment[] GetMarkupRangesMatchingCriteria(IWorkState state, string strResourceId, IEnumerable<QueryTermMarkup> criteria);
    }
}
