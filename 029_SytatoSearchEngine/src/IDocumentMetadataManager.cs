namespace Sytato.SearchEngine
{
    /// <summary>
    /// Manager for document metadata (namely sections).
    /// </summary>
    internal interface IDocumentMetadataManager : ISimpleDocumentMetadataManager
    {
        /// <summary>
        /// Gets the internal document id for an external document id.
        /// </summary>
        /// <param name="strDocumentId">The external document id.</param>
        /// <returns>The internal document id, or <see cref="DocumentId.Invalid"/> if not found.</returns>
        int GetInternalDocumentId(string strDocumentId);

        /// <summary>
        /// Gets a document section.
        /// </summary>
        /// <param name="nDocumentId">The internal document id.</param>
        /// <param name="nSectionType">The internal section type.</param>
        /// <param name="nDocumentSectionIndex">The section index.</param>
        /// <returns>The document section.</returns>
        DocumentSection GetDocumentSection(int nDocumentId, int nSectionType, int nDocumentSectionIndex);

        /// <summary>
        /// Gets the number of documents sections for a document. May read from the disk. 
        /// May throw UnsupportedFeatureException if the generator was configured not
        /// to store section metadata.
        /// </summary>
        /// <param name="nDocumentId">The internal document id.</param>
        /// <param name="nSectionType">The internal section type.</param>
        /// <returns>The number of scections.</returns>
        int GetDocumentSectionCount(int nDocumentId, int nSectionType);

        /// <summary>
        /// Gets the number of documents sections for a document. May read from the disk.
        /// </summary>
        /// <param name="nDocumentId">The internal document id.</param>
        /// <param name="nSectionType">The internal section type.</param>
        /// <param name="nCount">The number of scections.</param>
        /// <returns><c>true</c> if the section metadata was available, or <c>false</c> otherwise</returns>
        bool TryGetDocumentSectionCount(int nDocumentId, int nSectionType, out int nCount);

        /// <summary>
        /// Gets the document section that contains a given offset, and the length of that section.
        /// </summary>
        /// <param name="nDocumentId">The internal document id.</param>
        /// <param name="nSectionType">The internal section type.</param>
        /// <param name="nOffset">The offset.</param>
        /// <param name="section">The section.</param>
        /// <param name="nSectionLength">The section length.</param>
        /// <returns><c>true</c> if the section was found, or <c>false</c> otherwise</returns>
        bool TryGetDocumentSectionForOffset(int nDocumentId, int nSectionType, int nOffset, out DocumentSection section, out int nSectionLength);

        /// <summary>
        /// Gets the internal section type for a section type name.
        /// </summary>
        /// <param name="strSectionType">The name of the section type.</param>
        /// <returns>The internal section type.</returns>
        int GetInternalSectionType(string strSectionType);

        /// <summary>
        /// Gets the number of sections of a section type.
        /// </summary>
        /// <param name="nSectionType">The internal section type.</param>
        /// <returns>The number of sections.</returns>
        int GetSectionCount(int nSectionType);

        /// <summary>
        /// Gets the total number of postings in sections of a section type.
        /// </summary>
        /// <param name="nSectionType">The internal section type.</param>
        /// <returns>The total posting count.</returns>
        long GetSectionTypeTotalPostingCount(int nSectionType);

        /// <summary>
        /// Gets the average number of postings in sections of a section type.
        /// </summary>
        /// <param name="nSectionType">The internal section type.</param>
        /// <returns>The average posting count.</returns>
        int GetSectionTypeAveragePostingCount(int nSectionType);

        /// <summary>
        /// Determines whether the section type is valid.
        /// </summary>
        /// <param name="nSectionType">The internal section type.</param>
        /// <returns><c>true</c> if the section type is valid, or <c>false</c> otherwise</returns>
        bool IsSectionTypeValid(int nSectionType);
        
        /// <summary>
        /// Evicts the document from the section count cache.
        /// </summary>
        /// <param name="nDocumentId">The internal document id.</param>
        void EvictDocumentFromCache(int nDocumentId);
    }
}
