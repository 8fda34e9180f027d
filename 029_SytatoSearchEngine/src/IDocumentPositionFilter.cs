namespace Sytato.SearchEngine
{
    using System.Collections.Generic;
    using Sytato.SearchEngine.Resource;

    /// <summary>
    /// Used to indicate the valid hits for a document.
    /// </summary>
    public interface IDocumentPositionFilter
    {
        /// <summary>
        /// Called to gets the valid hit positions in a resource.
        /// </summary>
        /// <param name="strDocumentId">The document.</param>
        /// <returns>The collection of valid hit positions.</returns>
        IEnumerable<TextSegment> GetValidHitPositions(string strDocumentId);
    }
}
