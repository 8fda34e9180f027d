/*
 * Carries a corrupt-index exception together with the info of the affected index; the constructor
 * rejects null for either, so both properties are always set.
 */
using System;

namespace Sytato.SearchEngine
{
  public class CorruptIndexEventArgs : EventArgs
  {
    internal CorruptIndexEventArgs(CorruptIndexException exception, IndexInfo indexInfo)
    {
      if (exception == null)
        throw new ArgumentNullException("exception");

      if (indexInfo == null)
        throw new ArgumentNullException("indexInfo");

      Exception = exception;
      IndexInfo = indexInfo;
    }

    /// <summary>
    /// The exception describing the corruption encountered.
    /// </summary>
    public CorruptIndexException Exception
    {
      get; private set;
    }

    public IndexInfo IndexInfo
    {
      get; private set;
    }
  }
}
