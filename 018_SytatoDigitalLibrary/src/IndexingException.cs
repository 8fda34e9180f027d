using System;

namespace Sytato.DigitalLibrary
 {
    /// <summary>
    /// This exception is thrown whenever there is an error indexing, like an invalid format or a corrupt file.
    /// </summary>
    public sealed class IndexingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the IndexingException class.
        /// </summary>
        /// <param name="message">Error message where the error occurred.</param>
        /// <param name="innerException">The thrown exception causing the error.</param>
        public IndexingException( string message, Exception innerException ) : base( message, innerException ) { }
    }
}
