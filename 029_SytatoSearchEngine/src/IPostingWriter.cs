namespace Sytato.SearchEngine
{
    using System;

    /// <summary>
    /// Indicates an index writer that supports posting ordering verification. This interface is
    /// used to write postings.
    /// </summary>
    internal interface IPostingWriter : IDisposable
    {
        /// <summary>
        /// Writes a posting. The posting <b>must</b> be either the same as the last 
        /// posting , or comparer.Sort(_lastPosting, posting) must be less than zero.
        /// If it is not a exception is thrown.
        /// </summary>
        /// <param name="posting">The new posting.</param>
        void Write(Posting posting);

        /// <summary>
        /// Cancels the write, discarding the target instance.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Completes the write, closing and disposing of the target instance.
        /// </summary>
        void FinishWriting();
    }
}
