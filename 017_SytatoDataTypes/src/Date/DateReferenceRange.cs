/*
 * Holds a date range as a start point and an end point stored in a DataTypeReferenceRangeData. Its
 * data type, equality, ordering and sort key come from that data. Past-end comparisons and
 * past-end keys use the end point, and start keys use the start point. A range is created empty by
 * the internal constructor and then filled through TryInitialize, which all other members depend
 * on.
 */
namespace Sytato.DataTypes.Date
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Sytato.Utility;

	public class DateReferenceRange : DateReference
	{
		/// <summary>
		/// Range period factories tried in this order on the start and end periods; GetRangePeriod
		/// keeps the first non-null result.
		/// </summary>
		private static readonly ReadOnlyCollection<Func<DatePeriod, DatePeriod, DatePeriodRange>> s_rangeToPeriodFuncs = new List<Func<DatePeriod, DatePeriod, DatePeriodRange>>
		{
			DatePeriodRangeDay.TryCreateFromPeriods,
			DatePeriodRangeMonth.TryCreateFromPeriods,
			DatePeriodRangeSingleYear.TryCreateFromPeriods,
			DatePeriodRangeOrdinalYear.TryCreateFromPeriods,
			DatePeriodRangeGeneric.TryCreateFromPeriods
		}.CreateReadOnlyCollection();

		/// <inheritdoc/>
		public override DatePeriod GetPeriod()
		{
			return GetRangePeriod
			(
				this.StartPoint.GetPeriod(),
				this.EndPoint.GetPeriod()
			);
		}

		public override string SaveToString()
		{
			return this.DataType.SaveReferenceToString(this);
		}

		/// <summary>
		/// Holds the start and end points; this type only reads it, and it is set through
		/// TryInitialize.
		/// </summary>
		private DataTypeReferenceRangeData<DateReferencePoint> m_data;

		#region Properties
		/// <inheritdoc/>
		public override DateDataType DataType
		{
			get
			{
				// The range takes its data type from its start point.
				return this.m_data.Start.DataType;
			}
		}

		public override bool IsRange
		{
			get { return true; }
		}

		public override DateReferencePoint StartPoint
		{
			get { return this.m_data.Start; }
		}

		public override DateReferencePoint EndPoint
		{
			get { return this.m_data.End; }
		}

		#endregion Properties

		#region Methods
		public override bool Equals(DateReference other)
		{
			return Equals(other as DateReferenceRange);
		}

		public bool Equals(DateReferenceRange other)
		{
			if (other == null || this.DataType != other.DataType)
				return false;
			// Ranges with different data types are never equal; otherwise the stored start and end
			// data decide.
			return this.m_data.Equals(other.m_data);
		}

		public override int CompareTo(DateReferencePoint other)
		{
			// Negates the point's comparison with this range. A point whose start equals the
			// range's start returns -1, so the range returns 1 and sorts after it.
			if (other != null)
				return -other.CompareTo(this);

			return 1;
		}

		public override int CompareTo(DateReferenceRange other)
		{
			// A null argument sorts before this range.
			if (other != null)
				return this.m_data.CompareTo(other.m_data);

			return 1;
		}

		public override int GetHashCode()
		{
			return this.m_data.GetHashCode();
		}

		public override int ComparePastEndTo(DateReference other)
		{
			// our past end is after all our data
			return this.EndPoint.ComparePastEndTo(other);
		}

		public override int ComparePastEndToPastEnd(DateReference other)
		{
			// our past end is after all our data
			return this.EndPoint.ComparePastEndToPastEnd(other);
		}

		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// Returns the two stored points as separate references.
			refStart = this.m_data.Start;
			refEnd = this.m_data.End;
		}

		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// A null buffer means measure only: the key is written to a scratch stream and only
			// its byte length is returned.
			if (aby == null)
			{
				// Need to count the bits that would be written.
				int nBits = 0;
				using (var memoryStream = new System.IO.MemoryStream())
				using (var bitWriter = new BitWriter(memoryStream, Ownership.None))
				{
					var result = WriteBitsUtility.WriteBits(bitWriter, ref nBits, this.m_data.GetSortKey, 1, 1);
					// Bits are rounded up to whole bytes. For example, 9 bits gives 2 bytes.
					return new GetBytesResult((result.Length - 1) / 8 + 1, result.Success);
				}
			}
			else
			{
				using (var memoryStream = new System.IO.MemoryStream(aby.Length - nOffset))
				using (var bitWriter = new BitWriter(memoryStream, Ownership.None))
				{
					int nBits = (aby.Length - nOffset) * 8;
					// Writes the key from the range data's GetSortKey into a stream no larger than
					// the space left after nOffset, then copies the bytes into aby.
					WriteBitsUtility.WriteBits(bitWriter, ref nBits, this.m_data.GetSortKey, 1, 1);
					bitWriter.Flush();
					return GetBytesUtility.CopyBytes(memoryStream.GetBufferOrArray(), 0, (int)memoryStream.Length, aby, nOffset);
				}
			}
		}

		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			// The start key of a range is its start point's own start key.
			return m_data.Start.GetStartSortKey(aby, nOffset);
		}

		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// The past-end key of a range is the past-end key of its end point.
			return m_data.End.GetPastEndSortKey(aby, nOffset);
		}
		#endregion Methods

		#region Internal Fields
		internal DateReferenceRange()
		{
			// this is internal so we can control who initializes a range.
			// external consumers should create date references from strings.  Since
			// we do not want people to be able to create their own datetypes, the rest of
			// this class should expose the interface that is backended with DateReference.cs
		}
		#endregion Internal Fields


		#region Internal Methods
		internal static DatePeriodRange GetRangePeriod(DatePeriod start, DatePeriod end)
		{
			// Passes start and end periods to each factory, which may be null when a point has no
			// period.
			return s_rangeToPeriodFuncs.Select(func => func(start, end)).WhereNotNull().FirstOrDefault();
		}
		#endregion Internal Methods

		#region Private Methods


		internal bool TryInitialize(ThrowOnError throws, DateReferencePoint start, DateReferencePoint end)
		{
			// Fills the range data from start and end; throws controls whether a failure throws or
			// returns false.
			return this.m_data.TryInitialize(throws, start, end);
		}

		#endregion Private Methods
	}
}
