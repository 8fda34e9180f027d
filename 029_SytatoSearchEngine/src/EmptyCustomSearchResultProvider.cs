using System;
using System.Collections.Generic;

using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  /// <summary>
  /// Represents an empty custom search result provider that provides result capabilities in the absence of any actual
  /// provider.
  /// </summary>
  sealed public class EmptyCustomSearchResultProvider : ICustomSearchResultProvider
  {
    #region Data members

    /// <summary>
    /// The type holds no state, so this one shared instance can serve every caller.
    /// </summary>
    public static readonly ICustomSearchResultProvider Instance = new EmptyCustomSearchResultProvider();

    #endregion Data members

    #region Methods

    /// <summary>
    /// Returns <c>false</c> because an empty provider never has hits.
    /// </summary>
    /// <param name="documentId">
    /// The document to examine.
    /// </param>
    /// <param name="workState">
    /// The work state used to enumerate over providers.
    /// </param>
    /// <returns>
    /// Always <c>false</c>.
    /// </returns>
    public bool HasHits(int documentId, IWorkState workState)
    {
      // Callers must check HasHits first, because false here means GetHits throws.
      return false;
    }

    /// <summary>
    /// Throws an exception because an empty provider never has hits.
    /// </summary>
    /// <param name="documentId">
    /// The document to query.
    /// </param>
    /// <param name="workState">
    /// The work state used to enumerate over providers.
    /// </param>
    /// <returns>
    /// Throws an exception.
    /// </returns>
    /// <exception cref="NotSupportedException">
    /// <para>
    /// An empty provider never has hits, so this operation is not supported.
    /// </para>
    /// </exception>
    public IReadOnlyCollection<CustomSearchResultHit> GetHits(int documentId, IWorkState workState)
    {
      // CompositeCustomSearchResultProvider calls GetHits only on providers that report hits, so
      // it never reaches this path.
      throw new NotSupportedException("There are no hits for document ID {0}.".FormatInvariant(documentId));
    }
    #endregion Methods
  }
}
