namespace Sytato.SearchEngine
{
    using System.Collections.Generic;
    using Sytato.Utility.Threading;

    /// <summary>
    /// Used to provide hit lists for custom extensions.
    /// </summary>
    public interface ICustomSearchResultProvider
    {
        /// <summary>
        /// Checks if the document has any document hits for a custom result provider.
        /// </summary>
        /// <param name="documentId">The document to evaluate.</param>
        /// <param name="workState">The work state for calculating the positions.</param>
        /// <returns><c>true</c> if the document has hits.</returns>
        bool HasHits(int documentId, IWorkState workState);

        /// <summary>
        /// Gets all the document hits for a custom result provider.
        /// </summary>
        /// <param name="documentId">The document to evaluate.</param>
        /// <param name="workState">The work state for calculating the positions.</param>
        /// <returns>The set of valid positions.</returns>
        IReadOnlyCollection<CustomSearchResultHit> GetHits(int documentId, IWorkState workState);
    }
}
