/*
 * Implements the markup searcher by ignoring every argument and returning no ranges.
 */
using System.Collections.Generic;
using Sytato.SearchEngine.Resource;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  sealed class EmptyMarkupSearcher : IMarkupSearcher
  {
    public TextSegment[] GetMarkupRangesMatchingCriteria(IWorkState state, string strResourceId, IEnumerable<QueryTermMarkup> criteria)
    {
      return s_aEmpty;
    }
    
    #region Constants
    
    /// <summary>
    /// One shared zero-length array is returned on every call, so nothing is allocated per search.
    /// </summary>
    private static readonly TextSegment[] s_aEmpty  = new TextSegment[0];

    #endregion Constants
  }
}
