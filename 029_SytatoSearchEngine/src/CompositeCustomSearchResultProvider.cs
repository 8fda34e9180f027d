using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  /// <summary>
  /// Represents a composite search result provider that aggregates multiple existing
  /// <see cref="ICustomSearchResultProvider"/> objects into a single provider.
  /// </summary>
  sealed public class CompositeCustomSearchResultProvider : ICustomSearchResultProvider
  {
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeCustomSearchResultProvider"/> class.
    /// </summary>
    /// <param name="providers">
    /// The collection of providers for this composite to manage.
    /// </param>
    public CompositeCustomSearchResultProvider(IEnumerable<ICustomSearchResultProvider> providers)
    {
      if (providers == null)
        throw new ArgumentNullException("providers");

      // Copied into a read-only list, so later changes to the source sequence do not affect the
      // composite. An empty list yields no hits, and null entries are not checked.
      m_providers = providers.ToList().AsReadOnly();
    }
    #endregion Construction
    
    #region Methods

    /// <summary>
    /// Determines whether the provider has hits for the specified document.
    /// </summary>
    /// <param name="documentId">
    /// The document to examine.
    /// </param>
    /// <param name="workState">
    /// The work state used to enumerate over providers.
    /// </param>
    /// <returns>
    /// <c>true</c> if the provider has search result hits; <c>false</c> otherwise.
    /// </returns>
    /// <exception cref="WorkCanceledException">
    /// The operation was canceled before it completed.
    /// </exception>
    public bool HasHits(int documentId, IWorkState workState)
    {
      // Any stops at the first provider that reports hits, so later providers are not asked.
      return m_providers.UntilCanceled(workState).Any(x => x.HasHits(documentId, workState));
    }

    /// <summary>
    /// Gets the hits for the custom query term for the specified document.
    /// </summary>
    /// <param name="documentId">
    /// The document to query.
    /// </param>
    /// <param name="workState">
    /// The work state used to enumerate over providers.
    /// </param>
    /// <returns>
    /// The hits within the document.
    /// </returns>
    /// <exception cref="WorkCanceledException">
    /// The operation was canceled before it completed.
    /// </exception>
    /// <remarks>
    /// <para>
    /// Duplicate hits yielded by providers are filtered out.
    /// </para>
    /// </remarks>
    public IReadOnlyCollection<CustomSearchResultHit> GetHits(int documentId, IWorkState workState)
    {
      // HasHits is checked before GetHits because a provider such as
      // EmptyCustomSearchResultProvider throws from GetHits when it has none. Sorting by offset,
      // then longest first, puts the widest hit at each start first, and the merge below relies on
      // that order.
      var rawHits = m_providers.Where(x => x.HasHits(documentId, workState))
        .SelectMany(x => x.GetHits(documentId, workState)).OrderBy(x => x.Offset).ThenByDescending(x => x.Length)
        .EmptyIfCanceled(workState);

      var returnHits = new List<CustomSearchResultHit>();

      CustomSearchResultHit currentHit = null;
      foreach (var hit in rawHits.UntilCanceled(workState))
      {
        if (currentHit == null)
        {
          currentHit = hit;
        }
        // These hits are all disjoint
        else if (currentHit.Offset + currentHit.Length < hit.Offset)
        {
          // Only a hit that starts past the current end is kept separate. A hit starting exactly
          // at the end merges, so (10,5) followed by (15,3) becomes (10,8).
          returnHits.Add(currentHit);
          currentHit = hit;
        }
        else
        {
          // Merge hits that are pathological cases
          int wordOffset = currentHit.WordOffset == -1 || hit.WordOffset == -1 ? -1 : currentHit.WordOffset;
          // If either hit has no word position (-1), the merged hit has none either. Otherwise the
          // word span runs from the current word start to the further word end.
          int wordLength = currentHit.WordOffset == -1 || hit.WordOffset == -1
            ? -1
            : Math.Max(currentHit.WordOffset + currentHit.WordLength, hit.WordOffset + hit.WordLength) - currentHit.WordOffset;
          // The merged byte span keeps the current start and extends to the further end, so (10,5)
          // and (12,10) give (10,12).
          currentHit = new CustomSearchResultHit(
            currentHit.Offset,
            (Math.Max(currentHit.Offset + currentHit.Length, hit.Offset + hit.Length) - currentHit.Offset),
            wordOffset,
            wordLength);
        }
      }

      // The last open hit is added here. When there are no raw hits, the list stays empty.
      if (currentHit != null)
        returnHits.Add(currentHit);

      return returnHits.EmptyIfCanceled(workState);
    }
    #endregion Methods

    #region Data members
    
    private ReadOnlyCollection<ICustomSearchResultProvider> m_providers;

    #endregion Data members
  }
}
