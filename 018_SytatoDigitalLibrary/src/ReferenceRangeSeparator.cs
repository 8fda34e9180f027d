/*
 * Marks a separator entry among reference ranges. It carries only a title, reports IsSeparator as
 * true, has no name or references, and returns itself when converted.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary
  {
  public sealed class ReferenceRangeSeparator : ReferenceRange
    {
    private readonly string m_strTitle;
    public ReferenceRangeSeparator(string strTitle)
      {
      if (strTitle == null)
        {
        throw new ArgumentNullException("strTitle");
        }

      m_strTitle = strTitle;
      }

    public override bool IsUserDefined
      {
      get
        {
        return false;
        }
      }

    public override bool IsSeparator
      {
      get
        {
        return true;
        }
      }

    public override NamedBibleReferenceRange? Name
      {
      get
        {
        return null;
        }
      }

    public override ReadOnlyCollection<DataTypeReference> SavedReferences
      {
      get
        {
        return null;
        }
      }

    /// <summary>
    /// Both reference properties return null rather than an empty collection, so code reading them
    /// on a separator gets null.
    /// </summary>
    public override ReadOnlyCollection<DataTypeReference> References
      {
      get
        {
        return null;
        }
      }

    public override string Title
      {
      get
        {
        return m_strTitle;
        }
      }

    public override ReferenceRange ConvertTo(DataType dtConvertTo)
      {
      return this;
      }

    /// <summary>
    /// Any two separators are equal whatever their titles, so GetHashCode below returns a fixed
    /// constant to stay consistent with that.
    /// </summary>
    public override bool Equals(ReferenceRange other)
      {
      return other as ReferenceRangeSeparator != null;
      }

    public override int GetHashCode()
      {
      return 314159265;
      }
    }
  }
