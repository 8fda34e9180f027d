/*
 * Represents a passage list tied to a document as a reference range, with its saved references
 * produced by a supplied function. The public constructor wraps that function in a LazyObject.
 * Converting to another data type builds a new instance through the private constructor, reusing
 * the same LazyObject, title and document id. Equality and hashing add the document id to the
 * comparison the base class provides, so two lists with the same references but different
 * documents are not equal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
  {
  public sealed class PassageListReferenceRange : ConvertingReferenceRangeBase
    {
    private readonly string m_strTitle;
    private readonly string m_strDocumentId;
    /// <summary>
    /// Every instance made by DoConvertTo shares this object, so all conversions of one list read
    /// the same source of references.
    /// </summary>
    private readonly LazyObject<ReadOnlyCollection<DataTypeReference>> m_lazySavedReferences;

    public PassageListReferenceRange(string strTitle, Func<ReadOnlyCollection<DataTypeReference>> references, string strDocumentId, DataType dtConvertTo)
      : this(strTitle, new LazyObject<ReadOnlyCollection<DataTypeReference>>(references), strDocumentId, dtConvertTo)
      {
      }

    private PassageListReferenceRange(string strTitle, LazyObject<ReadOnlyCollection<DataTypeReference>> references, string strDocumentId, DataType dtConvertTo)
      : base(dtConvertTo)
      {
      if (strTitle == null)
        {
        throw new ArgumentNullException("strTitle");
        }

      if (references == null)
        {
        throw new ArgumentNullException("references");
        }

      if (strDocumentId == null)
        {
        throw new ArgumentNullException("strDocumentId");
        }

      m_strTitle = strTitle;
      m_strDocumentId = strDocumentId;
      m_lazySavedReferences = references;
      }

    protected override ReferenceRange DoConvertTo(DataType dtConvertTo)
      {
      return new PassageListReferenceRange(m_strTitle, m_lazySavedReferences, m_strDocumentId, dtConvertTo);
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
        return false;
        }
      }

    public override NamedBibleReferenceRange? Name
      {
      get
        {
        return null;
        }
      }

    /// <summary>
    /// Reads the references through the lazy wrapper's Value instead of holding them as a field set
    /// at construction.
    /// </summary>
    public override ReadOnlyCollection<DataTypeReference> SavedReferences
      {
      get
        {
        return m_lazySavedReferences.Value;
        }
      }

    public override string Title
      {
      get
        {
        return m_strTitle;
        }
      }

    public override bool Equals(ReferenceRange obj)
      {
      return Equals(obj as PassageListReferenceRange);
      }

    public override int GetHashCode()
      {
      // Appends the document id's hash to the base hash data, which keeps hashing consistent with
      // Equals, since Equals also requires equal document ids.
      return HashCodeUtility.CombineHashCodes(GetHashCodeData().Append(m_strDocumentId.GetHashCode()).ToArray());
      }

    public bool Equals(PassageListReferenceRange other)
      {
      return (other != null) && (m_strDocumentId == other.m_strDocumentId) && IsEqualTo(other);
      }
    }
  }
