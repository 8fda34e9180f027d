namespace Sytato.SearchEngine
{
    /// <summary>
    /// Used for tracking the progress of an index builder.
    /// </summary>
    public interface IIndexerProgress
    {
        /// <summary>
        /// Initialize the indexer
        /// </summary>
        /// <param name="nDocumentCount">The document count.</param>
        /// <param name="nThreadCount">The thread count.</param>
        void Initialize(int nDocumentCount, int nThreadCount);

        /// <summary>
        /// Sets the document index building progress (0 to 1)
        /// </summary>
        /// <param name="fDocumentsIndexed">The progress of the document indexer for encoding the postings.</param>
        void SetDocumentIndexingProgress(double fDocumentsIndexed);

        /// <summary>
        /// Sets the document index building progress (0 to 1)
        /// </summary>
        /// <param name="fProgress">The progress of the document indexing task for encoding the postings.</param>
        void SetPostingsIndexingProgress(double fProgress);

        /// <summary>
        /// Sets the document index building progress (0 to 1)
        /// </summary>
        /// <param name="fProgress">The progress of the document indexing task for merging in-memory secondary indices.</param>
        void SetOtherMergeProgress(double fProgress);

        /// <summary>
        /// Sets the progress of the merge of the postings.
        /// </summary>
        /// <param name="fProgress">The progress of the document indexing task for writing the postings.</param>
        void SetPostingsMergeProgress(double fProgress);

        /// <summary>
        /// Sets the document index building progress (0 to 1)
        /// </summary>
        /// <param name="fProgress">The progress of the document indexing task for encoding the primary term index.</param>
        void SetTermDocumentIndexingProgress(double fProgress);
    }
}
