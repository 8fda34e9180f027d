namespace Sytato.SearchEngine
{
    /// <summary>
    /// Provides a mechanism for indexing documents. Each call to BeginDocument indicates the start of a new document.
    /// </summary>
    public interface IIndexer
    {
        /// <summary>
        /// Starts a new document
        /// </summary>
        /// <param name="strDocumentId">The document identifier.</param>
        /// <returns>An IDocumenIndexer instance to use to insert word offsets and text into the document text.</returns>
        IDocumentIndexer BeginDocument(string strDocumentId);
    }
}
