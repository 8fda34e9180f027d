namespace Sytato.SearchEngine
{
    using System;

    /// <summary>
    /// Collects postings from indexing threads and writes them to a postings file.
    /// </summary>
    internal interface IPostingsFileWriter : IDisposable
    {
        /// <summary>
        /// Registers the thread.
        /// </summary>
        /// <param name="threadId">The thread id.</param>
        void RegisterThread(int threadId);

        /// <summary>
        /// Adds postings.
        /// </summary>
        /// <param name="threadId">The thread ID.</param>
        /// <param name="postings">The array of postings.</param>
        /// <param name="count">The number of elements.</param>
        void AddPostings(int threadId, Posting[] postings, int count);

        /// <summary>
        /// Adds postings.
        /// </summary>
        /// <param name="threadId">The thread ID.</param>
        /// <param name="stream">The stream of postings.</param>
        void AddPostings(int threadId, System.IO.Stream stream);

        /// <summary>
        /// Walks the postings feed and passes blocks of postings to a writer.
        /// </summary>
        /// <param name="state">The state object.</param>
        /// <param name="progress">Progress output</param>
        /// <param name="stream">The feed stream.</param>
        /// <param name="createPostingWriter">A function that creates the posting writer.</param>
        void WritePostings(Sytato.Utility.Threading.IWorkState state, IIndexerProgress progress, System.IO.Stream stream, Func<System.IO.Stream, IPostingWriter> createPostingWriter);
    }
}
