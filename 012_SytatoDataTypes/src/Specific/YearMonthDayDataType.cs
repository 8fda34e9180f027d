using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class YearMonthDayDataType : StandardDataType<YearMonthDayReference>
	{
		public static DataType Create( DataTypeManager dtm, string strName )
		{
			YearMonthDayDataType dt = new YearMonthDayDataType( strName );
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Throws ArgumentException for a month outside 1 to 12 or a day outside 1 to 31, the same
		/// bounds TryCreateReference applies.
		/// </summary>
		public YearMonthDayReference CreateReference( int nYear, int nMonth, int nDay )
		{
			if( nMonth < 1 || nMonth > 12 )
				throw new ArgumentException( "Invalid month", "nMonth" );
			if( nDay < 1 || nDay > 31 )
				throw new ArgumentException( "Invalid day", "nDay" );

			YearMonthDayReference reference = TryCreateReference( nYear, nMonth, nDay );
			if( reference == null )
				throw new ArgumentException( "One or more of the parameter values are invalid." );

			return reference;
		}

		public override int? MaxSortKeyLength
		{
			// Two bytes of year and one each of month and day, each followed by the marker byte
			// that GetSortKey joins them with.
			get { return 7; }
		}

		protected override YearMonthDayReference LoadReferenceFromStringData( StringSegment segData )
		{
			return YearMonthDayReference.FromData( this, segData.ToString() );
		}

		protected override YearMonthDayReference LoadReferenceFromBytes( byte[] aby, int nOffset,
			out int nBytesRead )
		{
			// Reads two bytes of year in machine byte order, then one byte of month and one of
			// day. It always consumes 4 bytes, and a month or day out of range raises
			// FormatException.
			int nYear = BitConverter.ToInt16( aby, nOffset );
			int nMonth = Convert.ToInt16( aby[nOffset + 2] );
			int nDay = Convert.ToInt16( aby[nOffset + 3] );

			nBytesRead = 4;

			YearMonthDayReference reference = TryCreateReference( nYear, nMonth, nDay );
			if( reference == null )
				throw new FormatException();
			return reference;
		}

		protected override object[] GetRenderValuesForReference( YearMonthDayReference reference )
		{
			// Order is month, day, year, so format strings see month as {0}, day as {1} and year
			// as {2}.
			object[] aValues = new object[3];
			aValues[0] = reference.Month;
			aValues[1] = reference.Day;
			aValues[2] = reference.Year;
			return aValues;
		}

		protected override IFormatProvider GetFormatProvider( StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style )
		{
			// get the default format provider
			IFormatProvider provider = infoCulture.Culture.FormatCultureInfo;

			// if we're rendering a title table reference, then get the proper custom
			// format provider
			provider = GetTitleTableFormatProvider( style, infoCulture, provider );

			return provider;
		}

		protected override YearMonthDayReference BuildParsedReferenceCore( SortedList<string, object> listFields,
			Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings,
			ref int nScore )
		{
			object oValue;

			// a weekday resolves to the next date falling on that weekday
			DateTime dtToday = DateTime.Today;
			if( listFields.TryGetValue( "weekday", out oValue ) && oValue is string )
			{
				int nWeekday;
				if( !int.TryParse( oValue as string, out nWeekday ) )
					throw new FormatException();

				DateTime dtWeekday;
				// 8 means today and 7 means tomorrow; 0 to 6 follow DayOfWeek with Sunday as 0. An
				// earlier weekday wraps forward: if today is Wednesday (3), Monday (1) gives 1 - 3
				// + 7 = 5 days ahead. Today's own weekday gives today.
				if( nWeekday == 8 )
					dtWeekday = dtToday;
				else if( nWeekday == 7 )
					dtWeekday = dtToday.AddDays( 1 );
				else if( nWeekday < (int) dtToday.DayOfWeek )
					dtWeekday = dtToday.AddDays( nWeekday - (int) dtToday.DayOfWeek + 7 );
				else
					dtWeekday = dtToday.AddDays( nWeekday - (int) dtToday.DayOfWeek );

				return new YearMonthDayReference( this, dtWeekday.Year, dtWeekday.Month, dtWeekday.Day );
			}

			// make sure we have a day, which is required for all
			// ymd references
			int nDay;
			if( !listFields.TryGetValue( "day", out oValue ) || !( oValue is int? ) )
				throw new FormatException();
			nDay = ( (int?)oValue ).Value;

			// if we have a month, throw it in there; otherwise, default
			// to the current month if the specified day is after today's
			// day of the month, otherwise default to the next month
			int nMonth;
			// "nMonth" carries a boxed int and "month" a numeric string; either one skips the
			// default below.
			if( listFields.TryGetValue( "nMonth", out oValue ) )
			{
				nMonth = ( (int?)oValue ).Value;
			}
			else if( !listFields.TryGetValue( "month", out oValue ) || !int.TryParse( oValue as string, out nMonth ) )
			{
				DateTime dt = DateTime.Today;
				// If today is the 15th, day 10 gives next month and day 20 gives this month. In
				// December, AddMonths rolls over to January.
				nMonth = ( nDay < dt.Day ? dt.AddMonths( 1 ).Month : dt.Month );
			}

			// if we have a year, specify it
			int nYear;
			if( listFields.TryGetValue( "year", out oValue ) && oValue is int? )
			{
				nYear = ( (int?)oValue ).Value;
			}
			else
			{
				// otherwise, default to this year if the month specified is
				// after today's month, otherwise, default to next year
				DateTime dt = DateTime.Today;
				// A month and day not before today keep this year. If today is the 15th of month
				// 3, month 3 with day 10 gives next year.
				nYear = ( ( ( nMonth > dt.Month ) || ( nMonth == dt.Month && nDay >= dt.Day ) ) ? dt.Year : dt.AddYears( 1 ).Year );
			}

			return new YearMonthDayReference( this, nYear, nMonth, nDay );
		}

		internal string SaveReferenceToString( YearMonthDayReference reference )
		{
			return Name + "." + reference.ToData();
		}

		/// <summary>
		/// Returns null on a bad month or day. CreateReference and the byte and string loaders turn
		/// that null into their own exceptions.
		/// </summary>
		internal YearMonthDayReference TryCreateReference( int nYear, int nMonth, int nDay )
		{
			if( nMonth < 1 || nMonth > 12 )
				return null;
			if( nDay < 1 || nDay > 31 )
				return null;

			return new YearMonthDayReference( this, nYear, nMonth, nDay );
		}

		private YearMonthDayDataType( string strName )
			: base( strName )
		{
		}
	}
}
