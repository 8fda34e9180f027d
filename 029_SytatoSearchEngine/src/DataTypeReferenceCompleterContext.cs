/*
 * Completion context for a data type reference, holding the data type, its alias and a match, each
 * of which may be absent, next to the completion text and query segment kept by the base class.
 */
using JetBrains.Annotations;
using Sytato.DataTypes;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  public class DataTypeReferenceCompleterContext : CompleterContext
  {
    [CanBeNull]
    public string DataTypeAlias
    {
      get { return m_dataTypeAlias; }
    }

    [CanBeNull]
    public DataType DataType
    {
      get { return m_dataType; }
    }

    /// <summary>
    /// Null when no match was supplied to the constructor.
    /// </summary>
    public DataTypeReferenceMatch? Match
    {
      get { return m_match; }
    }

    public DataTypeReferenceCompleterContext(DataType dataType, string dataTypeAlias, DataTypeReferenceMatch? match, string completionText, StringSegment queryContext)
      : base(completionText, queryContext)
    {
      m_dataTypeAlias = dataTypeAlias;
      m_dataType = dataType;
      m_match = match;
    }

    // FIELDS /////////////////////////////////////////////////////////////

    private readonly string m_dataTypeAlias;
    private readonly DataType m_dataType;
    private readonly DataTypeReferenceMatch? m_match;
  }
}
