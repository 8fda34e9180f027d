using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public class YearMonthDayReference : DataTypeReference, IEquatable<YearMonthDayReference>, IComparable<YearMonthDayReference>
	{
		/// <summary>
		/// Orders by year, then month, then day; a later field decides only when the earlier ones
		/// tie.
		/// </summary>
		private static readonly Func<YearMonthDayReference, YearMonthDayReference, int> s_comparison =
			ComparisonUtility.CreateChainedComparison(
				new Func<YearMonthDayReference, YearMonthDayReference, int>[]
				{
					( left, right ) => left.m_nYear.CompareTo( right.m_nYear ), // compares YearMonthDayReference.m_nYear values.
					( left, right ) => left.m_nMonth.CompareTo( right.m_nMonth ), // compares YearMonthDayReference.m_nMonth values.
					( left, right ) => left.m_nDay.CompareTo( right.m_nDay ), // compares YearMonthDayReference.m_nDay values.
				} );

		private readonly YearMonthDayDataType m_dt;
		private readonly int m_nYear;
		private readonly int m_nMonth;
		private readonly int m_nDay;

		/// <summary>
		/// Writes the data type's name under "dt" and the year, month and day.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("dt", m_dt.Name);
			info.AddValue("year", m_nYear);
			info.AddValue("month", m_nMonth);
			info.AddValue("day", m_nDay);
		}

		public YearMonthDayDataType DataType
		{
			get { return m_dt; }
		}

		public int Year
		{
			get { return m_nYear; }
		}

		public int Month
		{
			get { return m_nMonth; }
		}

		public int Day
		{
			get { return m_nDay; }
		}

		public override bool IsRange
		{
			get { return false; }
		}

		public bool Equals( YearMonthDayReference other )
		{
			// References of different data types are never equal, even for the same date.
			if( other == null || this.DataType != other.DataType )
				return false; // if other is null/invalid, then return false

			if( m_nYear != other.m_nYear || m_nMonth != other.m_nMonth || m_nDay != other.m_nDay )
				return false;

			return true;
		}

		public override bool Equals( DataTypeReference other )
		{
			return Equals( other as YearMonthDayReference );
		}

		public override bool Equals( object obj )
		{
			return Equals( obj as YearMonthDayReference );
		}

		public override int GetHashCode()
		{
			// The hash leaves out the data type; equal references still hash alike, which is all
			// the contract requires.
			return HashCodeUtility.CombineHashCodes( m_nYear.GetHashCode(), m_nMonth.GetHashCode(), m_nDay.GetHashCode() );
		}

		internal YearMonthDayReference( YearMonthDayDataType dt, int nYear, int nMonth, int nDay )
		{
			m_dt = dt;
			m_nYear = nYear;
			m_nMonth = nMonth;
			m_nDay = nDay;
		}

		internal static YearMonthDayReference FromData( YearMonthDayDataType dt, string strData )
		{
			YearMonthDayReference reference;
			if( !TryFromString( dt, strData, '.', out reference ) )
				throw new FormatException( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", strData ) );

			return reference;
		}

		internal string ToData()
		{
			return string.Join( ".", m_nYear.ToString(), m_nMonth.ToString(), m_nDay.ToString() );
		}

		public int CompareTo( YearMonthDayReference other )
		{
			if( other == null )
				return 1; // anything is greater than null
			// Ordering across data types is not defined, so this throws instead of returning a
			// result.
			if( this.DataType != other.DataType )
				throw new WrongDataTypeException( null, "other" );

			return s_comparison( this, other );
		}

		public override int CompareTo( DataTypeReference other )
		{
			return CompareTo( DataType.CastReference( other, "other" ) );
		}

		public override int CompareTo( object obj )
		{
			return CompareTo( obj as DataTypeReference );
		}

		public override RangeCompare CompareToRange( DataTypeReference other )
		{
			// Any reference that is not a YearMonthDayReference arrives as null and so compares as
			// greater.
			return new RangeCompare( CompareTo( other as YearMonthDayReference ) );
		}

		private static bool TryFromString( YearMonthDayDataType dt, string strData, char chSplit, out YearMonthDayReference reference )
		{
			reference = null;

			// split it apart
			string[] aStrings = strData.Split( new[] { chSplit }, 3 );
			if( aStrings.Length != 3 )
				return false;

			// get the integer values
			int nYear;
			int nMonth;
			int nDay;
			if( int.TryParse( aStrings[0], out nYear ) && int.TryParse( aStrings[1], out nMonth ) && int.TryParse( aStrings[2], out nDay ) )
			{
				reference = dt.TryCreateReference( nYear, nMonth, nDay );
			}

			return reference != null;
		}

		public override string SaveToString()
		{
			return DataType.SaveReferenceToString( this );
		}

		public override GetBytesResult SaveToBytes( byte[] aby, int nOffset )
		{
			// save the year as a short
			GetBytesHandler handlerYear = GetBytesUtility.CreateHandler( BitConverter.GetBytes( Convert.ToUInt16( m_nYear ) ) );
			GetBytesHandler handlerMonth = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nMonth ) } );
			GetBytesHandler handlerDay = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nDay ) } );

			// join the byte values and return the results
			return GetBytesUtility.JoinBytes( aby, nOffset,
				// prefix
				null,

				// separator
				null,

				// suffix
				null,

				// array of handlers to save the bytes
				handlerYear,
				handlerMonth,
				handlerDay );
		}

		/// <summary>
		/// A single date is its own start and end.
		/// </summary>
		public override void SplitRange( out DataTypeReference refStart, out DataTypeReference refEnd )
		{
			refStart = refEnd = this;
		}

		/// <summary>
		/// Same layout as SaveToBytes plus a trailing zero byte. GetPastEndSortKey ends in a one
		/// byte instead, so a date's past-end key sorts just after its start key.
		/// </summary>
		public override GetBytesResult GetSortKey( byte[] aby, int nOffset )
		{
			// save the year as a short
			GetBytesHandler handlerYear = GetBytesUtility.CreateHandler( BitConverter.GetBytes( Convert.ToUInt16( m_nYear ) ) );
			GetBytesHandler handlerMonth = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nMonth ) } );
			GetBytesHandler handlerDay = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nDay ) } );

			// join the byte values and return the results
			return GetBytesUtility.JoinBytes( aby, nOffset,
				// prefix
				null,

				// separator
				null,

				// suffix
				DataTypeAlgorithms.ZeroByte,

				// array of handlers to save the bytes
				handlerYear,
				handlerMonth,
				handlerDay );
		}

		public override GetBytesResult GetPastEndSortKey( byte[] aby, int nOffset )
		{
			// save the year as a short
			GetBytesHandler handlerYear = GetBytesUtility.CreateHandler( BitConverter.GetBytes( Convert.ToUInt16( m_nYear ) ) );
			GetBytesHandler handlerMonth = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nMonth ) } );
			GetBytesHandler handlerDay = GetBytesUtility.CreateHandler( new byte[] { Convert.ToByte( m_nDay ) } );

			// join the byte values and return the results
			return GetBytesUtility.JoinBytes( aby, nOffset,
				// prefix
				null,

				// separator
				null,

				// suffix
				DataTypeAlgorithms.OneByte,

				// array of handlers to save the bytes
				handlerYear,
				handlerMonth,
				handlerDay );
		}

		/// <summary>
		/// Not a range, so the start key is the ordinary sort key.
		/// </summary>
		public override GetBytesResult GetStartSortKey( byte[] aby, int nOffset )
		{
			return GetSortKey( aby, nOffset );
		}

		public override int ComparePastEndTo( DataTypeReference other )
		{
			return ComparePastEndTo( other as YearMonthDayReference );
		}

		/// <summary>
		/// The past-end point of a date is later than the date itself; a null other still gives 1.
		/// </summary>
		public int ComparePastEndTo( YearMonthDayReference other )
		{
			// calculate the regular comparison
			int nCompare = CompareTo( other );

			// if they're different in any way, the result is definitive
			if ( nCompare != 0 )
				return nCompare;

			// otherwise, "this" has already past-ended, while
			// "other" is just reaching "this", so "other" is less
			return 1;
		}

		public override int ComparePastEndToPastEnd( DataTypeReference other )
		{
			return ComparePastEndToPastEnd( other as YearMonthDayReference );
		}

		/// <summary>
		/// Both sides are past their own end, so the plain date order holds.
		/// </summary>
		public int ComparePastEndToPastEnd( YearMonthDayReference other )
		{
			return CompareTo( other );
		}

		protected override DataType DataTypeCore
		{
			get { return this.DataType; }
		}
	}
}
