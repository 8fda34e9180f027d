using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// Represents a start/end pair of date reference points. A range where one of the reference points is null
  /// is not valid since a null reference (DateReference.Empty) represents an invalid reference. It must be
  /// able to be compared with other datatypes to be valid, which is why a reference implements IComparable.
  /// </summary>
  [Serializable]
  public class DateReferenceRange : DateReference
  {
    /// <summary>
    /// A date range cannot be created from outside of the assembly.
    /// </summary>
    internal DateReferenceRange() : 
      base()
    {
      // Starts empty; TryInitialize supplies the start and end points.
      m_data = new DataTypeReferenceRangeData<DateReferencePoint>();
    }

    /// <summary>
    /// Order matters: the most specific shapes come first and the generic range last, since it
    /// accepts any two point periods. GetRangePeriod keeps the first non-null result.
    /// </summary>
    private static readonly ReadOnlyCollection<Func<DatePeriod, DatePeriod, DatePeriodRange>> s_rangeToPeriodFuncs = ListUtility.CreateReadOnlyCollection(new Func<DatePeriod, DatePeriod, DatePeriodRange>[]
      {
        DatePeriodRangeDay.TryCreateFromPeriods,
        DatePeriodRangeMonth.TryCreateFromPeriods,
        DatePeriodRangeSingleYear.TryCreateFromPeriods,
        DatePeriodRangeOrdinalYear.TryCreateFromPeriods,
        DatePeriodRangeGeneric.TryCreateFromPeriods 
      }
    );
    
    internal static DatePeriodRange GetRangePeriod(DatePeriod start, DatePeriod end)
    {
      // Returns null when no creator accepts the pair, for example when either period is not a
      // DatePeriodPoint.
      return s_rangeToPeriodFuncs.Select(func => func(start, end)).WhereNotNull().FirstOrDefault();
    }

    public override DatePeriod GetPeriod()
    {
      return GetRangePeriod(StartPoint.GetPeriod(), EndPoint.GetPeriod());
    }

    internal bool TryInitialize(ThrowOnError throws, DateReferencePoint start, DateReferencePoint end)
    {
      return m_data.TryInitialize(throws, start, end);
    }

    internal DateReference FixValidState()
    {
      // A range whose ends are the same point stands as that point.
      return m_data.Start.Equals(m_data.End) ? m_data.Start : this;
    }

    public override string SaveToString()
    {
      return DataType.SaveReferenceToString(this);
    }

    public override DateDataType DataType
    {
      get
      {
        // The range's data type is taken from the start point. Equals compares it before comparing
        // the point data.
        return m_data.Start.DataType;
      }
    }

    public override bool IsRange
    {
      get
      {
        return true;
      }
    }

    public override DateReferencePoint StartPoint
    { 
      get 
      {
        return m_data.Start;
      } 
    }

    public override DateReferencePoint EndPoint
    { 
      get 
      {
        return m_data.End;
      } 
    }

    public override bool Equals(DateReference other)
    {
      return Equals(other as DateReferenceRange);
    }

    public bool Equals(DateReferenceRange other)
    {
      if (ReferenceEquals(other, null) || DataType != other.DataType)
      {
        return false;
      }
      return m_data.Equals(other.m_data);
    }

    public override int CompareTo(DateReferencePoint other)
    {
      if (!ReferenceEquals(other, null))
      {
        // Delegates to the point's comparison and negates it, so a point and a range order the
        // same way from either side.
        return -other.CompareTo(this);
      }
      // A null argument sorts before any range.
      return 1;
    }

    public override int CompareTo(DateReferenceRange other)
    {
      if (!ReferenceEquals(other, null))
      {
        return m_data.CompareTo(other.m_data);
      }
      return 1;
    }

    public override int GetHashCode()
    {
      return m_data.GetHashCode();
    }

    public override int ComparePastEndTo(DateReference other)
    {
      // Past-end comparisons depend only on the end point.
      return this.EndPoint.ComparePastEndTo(other);
    }

    public override int ComparePastEndToPastEnd(DateReference other)
    {
      return this.EndPoint.ComparePastEndToPastEnd(other);
    }

    public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
    {
      refStart = m_data.Start;
      refEnd = m_data.End;
    }
    ///<summary>The range's sort key comes wholly from its start and end points.</summary>
    public override Utility.GetBytesResult GetSortKey( byte[] aby, int nOffset )
    {
      return m_data.GetSortKey(aby, nOffset);
    }
    ///<summary>return the encoded sort key for the given byte array </summary>
    public override Utility.GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
    {
      return m_data.Start.GetStartSortKey(aby, nOffset);
    }

    ///<summary>return the encoded sort key for the given byte array </summary>
    public override Utility.GetBytesResult GetPastEndSortKey( byte[] aby, int nOffset )
    {
      return m_data.End.GetPastEndSortKey(aby, nOffset);
    }


    [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
      {
        throw new ArgumentNullException("info");
      }
      // Base data is written before the range data. The serialization constructor reads them in
      // the same order.
      base.GetObjectData(info, context);
      m_data.GetObjectData(info, context);
    }

    /// <summary>
    /// Special constructor used during serialization.
    /// </summary>
    ///<param name="info"> serialization info </param>
    ///<param name="context"> serialization context </param>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    private DateReferenceRange(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Rebuilds the start/end pair from the entries written by GetObjectData.
      m_data = new DataTypeReferenceRangeData<DateReferencePoint>(info, context);
    }

    private DataTypeReferenceRangeData<DateReferencePoint> m_data;
  }
}
