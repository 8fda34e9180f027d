using System;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  ///<summary>
  /// Represents the file format capabilities of an index.
  ///</summary>
  internal sealed class IndexCapabilities
  {
    // CODE ///////////////////////////////////////////////////////////////

    ///<summary>
    /// Creates an instance of the <see cref="IndexCapabilities"/> class based off of a <see cref="IndexFileFormat"/>
    /// enumeration value.
    ///</summary>
    ///<param name="fileFormat">
    /// The file format to create a capabilities object for.
    ///</param>
    ///<returns>
    /// The capabilities object for the specific file format.
    ///</returns>
    ///<exception cref="ArgumentOutOfRangeException">
    /// <para>The value of <paramref name="fileFormat"/> does not exist within <see cref="IndexFileFormat"/>.</para>
    ///</exception>
    public static IndexCapabilities FromFileFormat(IndexFileFormat fileFormat)
    {
      // Maps each enum member to the number the capability checks compare against: Original is 7,
      // FloatingPointMathSkipList is 10, and SkipList is 11.
      int fileFormatVersion;

      switch (fileFormat)
      {
        case IndexFileFormat.Original:
          fileFormatVersion = 7;
          break;

        case IndexFileFormat.FloatingPointMathSkipList:
          fileFormatVersion = 10;
          break;

        case IndexFileFormat.SkipList:
          fileFormatVersion = 11;
          break;

        // Any other value is rejected here, including an integer cast to IndexFileFormat.
        default:
          throw new ArgumentOutOfRangeException("fileFormat");
      }

      return new IndexCapabilities(fileFormatVersion);
    }

    ///<summary>
    /// Gets a value indicating whether the file format supports the use of 64-bit section total postings.
    ///</summary>
    ///<value>
    /// <see langword="true"/> if the file format supports the use of 64-bit section total postings. <see langword="false"/>
    /// otherwise.
    ///</value>
    /// <remarks>
    /// This property was introduced in file format version 7.
    /// </remarks>
    public bool Has64BitSectionTotalPostingCounts
    {
      // True for every format FromFileFormat can produce, since the lowest version is 7.
      get { return m_fileFormatVersion >= 7; }
    }

    /// <summary>
    /// Gets a value indicating whether the file format supports the use of minimum document offset values in the metadata
    /// file.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the file format supports the use of minimum document offset values in the metadata file.
    /// <see langword="false"/> otherwise.
    /// </value>
    /// <remarks>
    /// This property was introduced in file format version 8.
    /// </remarks>
    public bool HasMinimumDocumentOffsetValues
    {
      // Of the mapped formats, this is false for Original (7) and true for 10 and 11.
      get { return m_fileFormatVersion >= 8; }
    }

    ///<summary>
    /// Gets the file format version of this capabilities object.
    ///</summary>
    ///<value>
    /// The file format version of this capabilities object.
    ///</value>
    internal int FileFormatVersion
    {
      get { return m_fileFormatVersion; }
    }

    /// <summary>
    /// Gets a value indicating whether the file format version associated with this capability object supports the use of
    /// empty document metadata lengths.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the file format version associated with this capability object supports the use of empty
    /// document metadata lengths; <see langword="false"/> otherwise.
    /// </value>
    public bool SupportsEmptyDocumentMetadata
    {
      // True only for 10 and 11 among the mapped formats, so it is false for Original.
      get { return m_fileFormatVersion >= 10; }
    }

    /// <summary>
    /// Gets a value indicating whether the underlying index file format supports skip lists.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if the index format supports skip lists; otherwise <see langword="false"/>.
    /// </value>
    public bool SupportsSkipLists
    {
      // Same threshold as HasMinimumDocumentOffsetValues: false for Original and true for both
      // skip list formats.
      get { return (m_fileFormatVersion >= 8); }
    }

    /// <summary>
    /// Gets a value indicating whether
    /// <see cref="SearchInternalConstants.PostingsV11ExpectedWordOffsetDeltaForExchangeRepresentation"/> uses integer
    /// math.
    /// </summary>
    /// <value>
    /// <see langword="true"/> if <see cref="SearchInternalConstants.PostingsV11ExpectedWordOffsetDeltaForExchangeRepresentation"/> 
    /// uses integer math; <see langword="false"/> otherwise.
    /// </value>
    /// <remarks>
    /// This was introduced in file format version 11.
    /// </remarks>
    public bool UsesIntegerMathForExpectedWordOffsetDelta
    {
      // Only SkipList (11) qualifies; FloatingPointMathSkipList (10) does not.
      get { return m_fileFormatVersion >= 11; }
    }

    ///<summary>
    /// Gets the <see cref="IndexFileFormat"/> corresponding to the file format version represented by this
    /// <see cref="IndexCapabilities"/> instance.
    ///</summary>
    ///<value>
    /// The <see cref="IndexFileFormat"/> corresponding to the file format version.
    ///</value>
    /// <exception cref="InvalidOperationException">
    /// <para>The value of the file format version is invalid.</para>
    /// </exception>
    internal IndexFileFormat IndexFileFormat
    {
      get
      {
        // Must stay the inverse of FromFileFormat. A version from the internal constructor with no
        // mapping, such as 8 or 9, throws here.
        switch (m_fileFormatVersion)
        {
          case 7:
            return IndexFileFormat.Original;
          case 10:
            return IndexFileFormat.FloatingPointMathSkipList;
          case 11:
            return IndexFileFormat.SkipList;
          default:
            throw new InvalidOperationException("Unknown file format version: {0}".FormatInvariant(m_fileFormatVersion));
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexCapabilities"/> class.
    /// </summary>
    /// <param name="fileFormatVersion">
    /// The file format version.
    /// </param>
    internal IndexCapabilities(int fileFormatVersion)
    {
      // Not validated, so any number is kept. The boolean properties still work by threshold, and
      // only IndexFileFormat throws for an unmapped version.
      m_fileFormatVersion = fileFormatVersion;
    }

    // DATA MEMBERS ///////////////////////////////////////////////////////

    private readonly int m_fileFormatVersion;
  }
}
