using System;

namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// Abstract base class for all instances of a date reference.
  /// </summary>
  public abstract class DateReference : DataTypeReference,
      IEquatable<DateReference>, IComparable<DateReference>,
      IComparable<DateReferencePoint>, IComparable<DateReferenceRange>,
      IStandardRangedReferenceDefinition<DateReferencePoint>
  {
    #region properties
    /// <summary>
    /// The date data type used for casting, comparison and serialization of this reference.
    /// </summary>
    public abstract DateDataType DataType { get; }

    /// <summary>
    /// StartPoint is the first complete date reference
    /// </summary>
    public abstract DateReferencePoint StartPoint { get; }

    /// <summary>
    /// EndPoint is the first complete date reference after "StartPoint"
    /// (i.e., StartPoint.AdjacentNext)
    /// </summary>
    public abstract DateReferencePoint EndPoint { get; }
    #endregion

    #region public methods
    public abstract DatePeriod GetPeriod();
    #endregion

    #region IEquatable<DateReference> members
    /// <summary>
    /// Checks if this instance is equal to the other DateReference instance.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public abstract bool Equals(DateReference other);
    #endregion

    #region IComparable<DateReferencePoint> members
    /// <summary>
    /// Compares this DateReference to the provided DateReferencePoint instance.
    /// </summary>
    public abstract int CompareTo(DateReferencePoint other);
    #endregion

    #region IComparable<DateReferenceRange> members
    /// <summary>
    /// Compares this DateReference to the provided range instance.
    /// </summary>
    public abstract int CompareTo(DateReferenceRange other);
    #endregion

    #region internal methods
    public abstract override string SaveToString();

    public abstract override int GetHashCode();

    public abstract int ComparePastEndTo(DateReference other);

    public abstract int ComparePastEndToPastEnd(DateReference other);
    #endregion

    #region base overrides
    /// <summary>
    /// Checks if this instance is equal to the other instance (not necessarily a date).
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public override bool Equals(DataTypeReference other)
    {
      // A non-date argument becomes null here, and the typed Equals handles null.
      return Equals(other as DateReference);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as DateReference);
    }

    public override int CompareTo(DataTypeReference other)
    {
      // CastReference is given "other" as the parameter name for its errors, so mixing data types
      // is not silently compared.
      return CompareTo(DataType.CastReference(other, "other"));
    }

    public override int CompareTo(object obj)
    {
      return Sytato.Utility.ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
    }
    #endregion

    #region IComparable<DateReference> members
    /// <summary>
    /// Compares this DateReference to the other DateReference.
    /// </summary>
    public int CompareTo(DateReference other)
    {
      // A null reference sorts before any reference.
      if (other == null)
        return 1;

      // Dispatches on IsRange, so IsRange must agree with the concrete type or the cast throws.
      if (other.IsRange)
        return CompareTo((DateReferenceRange)other);
      else
        return CompareTo((DateReferencePoint)other);
    }
    #endregion

    #region IStandardRangedReferenceDefinition<DateReferencePoint> members
    public sealed override RangeCompare CompareToRange(DataTypeReference other)
    {
      return CompareToRange(DataType.CastReference(other, "other"));
    }

    /// <summary>
    /// Compares this reference/range to another reference/range or null.
    /// </summary>
    public RangeCompare CompareToRange(DateReference other)
    {
      // Overlap is worked out by the shared hierarchy algorithm over DateReferencePoint.
      return DataTypeAlgorithms.HierarchyReferenceCompareToRange<DateReferencePoint>(this, other);
    }
    #endregion

    #region public methods
    public sealed override bool Intersects(DataTypeReference other)
    {
      return Intersects(DataType.CastReference(other, "other"));
    }

    public bool Intersects(DateReference other)
    {
      // Intersects is derived from CompareToRange, so both always agree.
      return CompareToRange(other).Intersects;
    }
    #endregion

    #region private members
    public override int ComparePastEndTo(DataTypeReference other)
    {
      return ComparePastEndTo(DataType.CastReference(other, "other"));
    }

    public override int ComparePastEndToPastEnd(DataTypeReference other)
    {
      return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
    }

    #endregion

    #region internal methods
    public override Sytato.Utility.GetBytesResult SaveToBytes(byte[] aby, int nOffset)
    {
      // Serialization is delegated to the data type so the byte layout stays in one place.
      return DataType.ReferenceToBytes(this, aby, nOffset);
    }
    #endregion

    #region Protected members
    protected override Sytato.DataTypes.Core.DataType DataTypeCore { get { return this.DataType; } }
    #endregion
  }
}
