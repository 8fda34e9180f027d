using System;

namespace Sytato.SearchEngine
{
  ///<summary>
  /// The exception that is thrown when the convolution process fails while trying to merge a collection of indices.
  ///</summary>
  public sealed class IndexMergeException : Exception
  {
    ///<summary>
    /// Creates a new IndexMergeException.
    ///</summary>
    ///<param name="message">
    /// A message describing the failure.
    ///</param>
    public IndexMergeException(string message) : base(message)
    {
    }

    ///<summary>
    /// Creates a new IndexMergeException.
    ///</summary>
    ///<param name="message">
    /// A message describing the failure.
    ///</param>
    ///<param name="innerException">
    /// The exception that describes the underlying cause of this exception.
    ///</param>
    public IndexMergeException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
