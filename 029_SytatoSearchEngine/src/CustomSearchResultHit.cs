namespace Sytato.SearchEngine
{
  /// <summary>
  /// Represents a single hit within custom search results.
  /// </summary>
  public class CustomSearchResultHit
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomSearchResultHit"/> class, with the specified value for
    /// <see cref="Offset"/>, <see cref="Length"/>, <see cref="WordOffset"/>, and <see cref="WordLength"/>.
    /// </summary>
    /// <param name="offset">
    /// See <see cref="Offset"/>.
    /// </param>
    /// <param name="length">
    /// See <see cref="Length"/>.
    /// </param>
    /// <param name="wordOffset">
    /// See <see cref="WordOffset"/>.
    /// </param>
    /// <param name="wordLength">
    /// See <see cref="WordLength"/>.
    /// </param>
    public CustomSearchResultHit(int offset, int length, int wordOffset, int wordLength)
    {
      // The values are stored without checks. CompositeCustomSearchResultProvider reads Offset
      // plus Length as the end of the hit. It treats a WordOffset of -1 as meaning no word
      // position, and WordLength is then ignored.
      m_offset = offset;
      m_length = length;
      m_wordOffset = wordOffset;
      m_wordLength = wordLength;
    }

    #region Properties

    /// <summary>
    /// Gets the offset of the hit in UTF-8 bytes.
    /// </summary>
    public int Offset
    {
      get { return m_offset; }
    }

    /// <summary>
    /// Gets the length of the hit in UTF-8 bytes.
    /// </summary>
    public int Length
    {
      get { return m_length; }
    }

    /// <summary>
    /// Gets the offset of the hit in word indices, or -1 if it cannot be calculated.
    /// </summary>
    public int WordOffset
    {
      get { return m_wordOffset; }
    }

    /// <summary>
    /// Gets the length of the hit in words, or -1 if it cannot be calculated.
    /// </summary>
    public int WordLength
    {
      get { return m_wordLength; }
    }
    #endregion Properties

    #region Data members

    private readonly int m_offset;
    private readonly int m_length;
    private readonly int m_wordOffset;
    private readonly int m_wordLength;

    #endregion Data members
  }
}
