namespace Sytato.SearchEngine
{
    /// <summary>
    /// Interface implemented by QueryData for QueryDataProvider in HitMetadataQueryNodeProvider.
    /// </summary>
    internal interface IQueryData
    {
        /// <summary>
        /// Gets the document manager.
        /// </summary>
        /// <value>The document manager.</value>
        IDocumentMetadataManager DocumentManager { get; }

        /// <summary>
        /// Gets the section number.
        /// </summary>
        /// <value>The number or the section.</value>
        int SectionType { get; }

        /// <summary>
        /// Determines whether the document should be searched.
        /// </summary>
        /// <param name="documentId">The document ID.</param>
        /// <returns>
        /// 	<c>true</c> if the document should be searched; otherwise, <c>false</c>.
        /// </returns>
        bool ShouldSearchDocument(int documentId);

        /// <summary>
        /// Determines whether the offset inside a document is an valid hit position 
        /// (outside of the query filter).
        /// </summary>
        /// <param name="documentId">The document ID.</param>
        /// <param name="offset">The offset inside the document.</param>
        /// <returns>
        ///  <c>true</c> if the offset inside the document is a valid hit position; otherwise, <c>false</c>.
        /// </returns>
        bool IsValidHitPosition(int documentId, int offset);
    }
}
