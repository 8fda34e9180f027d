namespace Sytato.SearchEngine
{
    using Sytato.SearchEngine.Resource;
    using Sytato.Utility.Threading;

    /// <summary>
    /// The root interface for accessing services for a given index.
    /// </summary>
    public interface IIndexServices
    {
        /// <summary>
        /// Gets the document metadata manager.
        /// </summary>
        ISimpleDocumentMetadataManager DocumentMetadataManager { get; }
    }
}
