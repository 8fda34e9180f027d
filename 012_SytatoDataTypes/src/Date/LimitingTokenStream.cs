/*
 * Wraps an ANTLR token stream and passes calls through to it, but caps movement and lookahead at
 * m_maxIndex. Consuming stops there, lookahead and Get beyond it report end of file, Seek is
 * clamped to it, and Count never exceeds it. Mark, Rewind, Release and the text methods are passed
 * on unchanged.
 */
using System;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
  // A token stream for antlr which hard limits the index of tokens it supplies to a set number.
  internal class LimitingTokenStream : ITokenStream
  {
    readonly ITokenStream m_internalStream;
    readonly int m_maxIndex;

    public LimitingTokenStream(ITokenStream internalStream, int maxIndex)
    {
      m_maxIndex = maxIndex;
      m_internalStream = internalStream;
    }

    public void Consume()
    {
      // At the limit Consume does nothing, so the parser keeps seeing the end-of-file lookahead
      // instead of moving past it.
      if (m_internalStream.Index < m_maxIndex)
        m_internalStream.Consume();
    }

    public int LA(int i)
    {
      // With m_maxIndex 5 and Index 4, LA(1) checks 5 and reads the real token, while LA(2) checks
      // 6 and reports end of file.
      if ((i + m_internalStream.Index) > m_maxIndex)
      {
        return CharStreamConstants.EndOfFile;
      }
      return m_internalStream.LA(i);
    }

    public int Mark()
    {
      return m_internalStream.Mark();
    }

    public void Rewind(int marker)
    {
      m_internalStream.Rewind(marker);
    }

    public void Rewind()
    {
      m_internalStream.Rewind();
    }

    public void Release(int marker)
    {
      m_internalStream.Release(marker);
    }

    public void Seek(int index)
    {
      m_internalStream.Seek(index > m_maxIndex ? m_maxIndex : index);
    }

    public int Index
    {
      get { return m_internalStream.Index; }
    }

    public int Count
    {
      get { return Math.Min(m_internalStream.Count, m_maxIndex); }
    }

    public string SourceName
    {
      get { return m_internalStream.SourceName; }
    }

    public IToken LT(int k)
    {
      if ((k + m_internalStream.Index) > m_maxIndex)
      {
        // A new end-of-file token is created on each call.
        return new CommonToken(CharStreamConstants.EndOfFile);
      }
      return m_internalStream.LT(k);
    }

    public IToken Get(int i)
    {
      if (i > m_maxIndex)
      {
        return new CommonToken(CharStreamConstants.EndOfFile);
      }
      return m_internalStream.Get(i);
    }

    public string ToString(int start, int stop)
    {
      return m_internalStream.ToString(start, stop);
    }

    public string ToString(IToken start, IToken stop)
    {
      return m_internalStream.ToString(start, stop);
    }

    public int Range
    {
      get { return m_internalStream.Range; }
    }

    public ITokenSource TokenSource
    {
      get { return m_internalStream.TokenSource; }
    }
  }
}
