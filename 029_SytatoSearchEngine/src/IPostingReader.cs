namespace Sytato.SearchEngine
{
    using System;

    /// <summary>
    /// Indicates an index reader that supports "read-ahaead" semantics. This interface is used
    /// to read postings from an index, one after the other, and indicate whether there are more
    /// postings in the index.
    /// </summary>
    internal interface IPostingReader : IDisposable
    {
        /// <summary>
        /// Moves to the next posting, and indicates whether a posting was available.
        /// </summary>
        /// <returns><c>true</c> if the posting was read, or <c>false</c> otherwise.</returns>
        bool MoveNext();

        /// <summary>
        /// Gets the posting.
        /// </summary>
        Posting Current { get; }
    }
}
