/*
 * Represents a milestone in a Lorvinix resource as a text segment inside either a reference index
 * or a headword index. Its position, text range, display articles and neighbouring milestones are
 * computed on demand from the segment's offset and length through the resource's factory methods.
 * Equality and ordering require the same resource and index, while hashing combines the resource
 * id with the saved string. SaveToString writes the index key and start offset, and
 * CreateMilestoneFromParameters reads them back to rebuild the milestone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Lorvinix
{
  /// <summary>
  /// A milestone in a Lorvinix resource, located by its text segment within a reference or headword
  /// index.
  /// </summary>
  sealed class LorvinixResourceMilestone : TextSegmentResourceMilestone, IEquatable<LorvinixResourceMilestone>, IComparable<LorvinixResourceMilestone>
  {
    /// <summary>
    /// Typed copy of the resource also given to the base, kept so the Lorvinix-specific position,
    /// range and milestone factories can be called.
    /// </summary>
    LorvinixResource m_resource;

    #region Constructors
    public LorvinixResourceMilestone (LorvinixResource resource, TextSegmentIndex index, TextSegment ts, System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.DataTypeReference> listReferences)
      : base(resource, index, ts, listReferences)
    {
      m_resource = resource;
    }

    public LorvinixResourceMilestone (LorvinixResource resource, TextSegmentIndex index, TextSegment ts)
      : base(resource, index, ts)
    {
      m_resource = resource;
    }
    #endregion

    #region ResourceMilestone properties
    public override ResourceMilestoneIndex Index
    {
      get { return new LorvinixResourceMilestoneIndex(m_resource, TextSegmentIndex); }
    }

    public override ResourcePosition Position
    {
      get
      {
        TextSegment ts = TextSegment;
        return m_resource.CreatePositionFromIndexedOffset(ts.Offset);
      }
    }

    public override ResourceTextRange TextRange
    {
      get
      {
        TextSegment ts = TextSegment;
        return m_resource.CreateTextRangeFromIndexedOffset(ts.Offset, ts.Length);
      }
    }

    public override ResourceMilestone NextMilestone
    {
      get
      {
        TextSegment ts = TextSegment;
        // The next milestone is sought at the first offset past this segment: offset 10 with
        // length 5 gives 15, and the Last fallback handles an offset beyond the final segment.
        uint uiStartOffset = (uint)(ts.Length + ts.Offset);
        return m_resource.CreateMilestoneAtOffset(TextSegmentIndex, uiStartOffset, ResourceMilestoneFallback.Last);
      }
    }

    public override ResourceMilestone PreviousMilestone
    {
      get
      {
        TextSegment ts = TextSegment;
        // The previous milestone is sought one before this segment's start, so offset 10 looks at
        // 9 and LastBefore picks the segment at or before it.
        uint uiStartOffset = (uint) (ts.Offset - 1);
        return m_resource.CreateMilestoneAtOffset(TextSegmentIndex, uiStartOffset, ResourceMilestoneFallback.LastBefore);
      }
    }
    #endregion

    #region Public methods
    public sealed override void GetDisplayArticles (out ResourceDisplayArticle articleFirst, out ResourceDisplayArticle articleLast)
    {
      TextSegment ts = TextSegment;
      articleFirst = m_resource.CreatePositionFromIndexedOffset (ts.Offset).DisplayArticle;
      ts = TextSegment;
      int offsetLast = ts.Offset - 1;
      // The last article comes from the segment's final character, offset plus length minus one:
      // offset 10 with length 5 gives 14.
      articleLast = m_resource.CreatePositionFromIndexedOffset ((int)ts.Length + offsetLast).DisplayArticle;
    }

    public sealed override bool Equals (object obj)
    {
      return Equals(obj as LorvinixResourceMilestone);
    }

    public sealed override bool Equals (ResourceMilestone other)
    {
      return Equals(other as LorvinixResourceMilestone);
    }

    /// <summary>
    /// Null gives false; otherwise the resources must be equivalent and both the index and the
    /// segment must match.
    /// </summary>
    public bool Equals (LorvinixResourceMilestone other)
    {
      return (null != other
              && m_resource.IsEquivalentTo(other.m_resource)
              && TextSegmentIndex == other.TextSegmentIndex
              && TextSegment == other.TextSegment);
    }

    public sealed override int GetHashCode ()
    {
      // The saved string carries the index key and start offset, so the hash reflects both the
      // index and the position.
      return HashCodeUtility.CombineHashCodes(m_resource.ResourceId.GetHashCode(), SaveToString().GetHashCode());
    }

    public sealed override int CompareTo (ResourceMilestone other)
    {
      return ComparableImpl.CompareToObject(this, other);
    }

    /// <include file='..\DigitalLibrary\Resource\BibleResourceMilestone.xml' path='BibleResourceMilestone/CompareTo'/>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Correctly handled with a default exception")]
    public int CompareTo (LorvinixResourceMilestone other)
    {
      // A null milestone sorts before any milestone.
      if (null == other)
      {
        return 1;
      }

      // Ordering is only defined within one resource and one index, so mismatches throw instead of
      // returning an order.
      if (!m_resource.IsEquivalentTo(other.m_resource))
      {
        throw new ArgumentException("Underlying Resources for ResourceMilestones are different.");
      }

      if (TextSegmentIndex != other.TextSegmentIndex)
      {
        throw new ArgumentException("Underlying MilestoneIndexes for ResourceMilestones are different.");
      }

      TextSegment otherTS = other.TextSegment;
      TextSegment ts = TextSegment;
      return ts.CompareTo(otherTS);
    }

    public sealed override string SaveToString ()
    {
      ParametersDictionary pd;

      // Headword indexes are keyed by language and reference indexes by data type name, and
      // CreateMilestoneFromParameters relies on these key names. The offset uses the invariant
      // culture so it parses back the same way.
      if (IsHeadwordIndex)
      {
        TextSegmentHeadwordIndex index = (TextSegmentHeadwordIndex)TextSegmentIndex;
        pd = m_resource.CreateResourceParameters("Language", index.Language.ToString(),
                                                  "StartSegment", TextSegment.Offset.ToString(CultureInfo.InvariantCulture));
      }
      else
      {
        pd = m_resource.CreateResourceParameters("DataType", ((TextSegmentReferenceIndex)TextSegmentIndex).DataType.Name,
                                                  "StartSegment", TextSegment.Offset.ToString(CultureInfo.InvariantCulture));
      }
      return pd.ToString();
    }
    #endregion

    #region Internal methods
    internal static LorvinixResourceMilestone CreateMilestoneFromParameters (LorvinixResource resource, ParametersDictionary pd)
    {
      uint offsetStart; 
      string sName = null;
      string sLanguage = null;
      // NumberStyles.None accepts only digits, so a sign, space or separator makes the parse fail
      // and null is returned.
      if (UInt32.TryParse(pd["StartSegment"], NumberStyles.None, CultureInfo.InvariantCulture, out offsetStart))
      {
        pd.TryGetValue("DataType", out sName);
        // A non-empty data type wins; only without one is the milestone treated as a headword
        // milestone for the stored language.
        if (!string.IsNullOrEmpty(sName))
        {
          // Fallback None asks for the milestone at exactly the stored offset.
          return resource.CreateMilestoneAtOffsetForDataType(sName, offsetStart, ResourceMilestoneFallback.None);
        }

        pd.TryGetValue("Language", out sLanguage);
        LanguageName headwordLng = new LanguageName(sLanguage);
        return resource.CreateMilestoneAtOffsetForHeadword(headwordLng, offsetStart, ResourceMilestoneFallback.None);
      }
      return null;
    }
    #endregion
  }
}
