namespace Sytato.SearchEngine
{
    using System;

    /// <summary>
    /// Flags for document search engine instance caching done in the search engine term document
    /// enumerators.
    /// </summary>
    [Flags]
    public enum CacheOptions
    {
        /// <summary>
        /// Cache disabled
        /// </summary>
        None = 0,

        /// <summary>
        /// Cache document metadata header info
        /// </summary>
        DocumentMetadataHeaders = 1,

        /// <summary>
        /// Cache the set of sections in a document
        /// </summary>
        DocumentMetadataSections = 2,

        /// <summary>
        /// Open memory mapped files immediately upon open of the document search engine instance
        /// </summary>
        OpenMemoryMappedFilesImmediately = 4,

        /// <summary>
        /// Default caches only metadata headers. Section caching and immediate memory mapping must
        /// be requested explicitly.
        /// </summary>
        Default = DocumentMetadataHeaders,

        /// <summary>
        /// All combines every flag. A new flag must be added here for All to keep covering it.
        /// </summary>
        All = DocumentMetadataHeaders | DocumentMetadataSections | OpenMemoryMappedFilesImmediately,

        // The names the library and atlas indexes use.
        Normal = Default,

        AllPostings = All,
    }
}
