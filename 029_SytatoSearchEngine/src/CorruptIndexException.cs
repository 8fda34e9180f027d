using System;

namespace Sytato.SearchEngine
{
  ///<summary>
  /// The exception that is thrown when an index is corrupted.
  ///</summary>
  public sealed class CorruptIndexException : Exception
  {
    // CODE ///////////////////////////////////////////////////////////////

    internal CorruptIndexException(string message, string indexName) : this(message, indexName, null)
    {
    }

    // The forms the posting and lexicon readers use, which know no index name.
    internal CorruptIndexException(string message) : this(message, null, null)
    {
    }

    internal CorruptIndexException(string message, Exception innerException) : this(message, null, innerException)
    {
    }

    ///<summary>
    /// Creates a new corrupt index exception.
    ///</summary>
    ///<remarks>
    /// <para>
    /// This constructor is used internally when the search engine encounters a problem with an index when executing a query.
    /// </para>
    /// </remarks>
    ///<param name="message">
    /// A message describing the error.
    ///</param>
    ///<param name="innerException">
    /// The exception that describes the underlying cause of the corrupt index.
    ///</param>
    ///<param name="indexName">
    /// The name of the index that caused this exception
    ///</param>
    internal CorruptIndexException(string message, string indexName, Exception innerException) : base(message, innerException)
    {
      // indexName is not checked and may be null. The two-argument constructor passes null as the
      // inner exception.
      IndexName = indexName;
    }

    /// <summary>
    /// Gets the name of the index associated with the current exception.
    /// </summary>
    public string IndexName
    {
      // Set only by the constructors, so the name is fixed for the exception's lifetime.
      get; private set;
    }
  }
}
