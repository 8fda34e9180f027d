/*
 * Date data type holding year, month and day as separate numbers and creating
 * YearMonthDayReference values for them. References come from explicit numbers via CreateReference
 * or TryCreateReference, from saved text or bytes via the Load overrides, or from parsed fields
 * via BuildParsedReferenceCore. When the parsed fields lack a month or year,
 * BuildParsedReferenceCore fills it in so the date lands on or after today.
 */
using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class YearMonthDayDataType : StandardDataType<YearMonthDayReference>
	{
		private YearMonthDayDataType(string strName)
			: base(strName)
		{
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			YearMonthDayDataType dt = new YearMonthDayDataType(strName);
			dt.Initialize();

			return dt;
		}

		/// <summary>
		/// Day is checked only against 1–31, not against the month's length, so month 2 with day 31
		/// passes.
		/// </summary>
		public YearMonthDayReference CreateReference(int nYear, int nMonth, int nDay)
		{
			if (nMonth < 1 || nMonth > 12)
				throw new ArgumentException("Invalid month", "nMonth");

			if (nDay < 1 || nDay > 31)
				throw new ArgumentException("Invalid day", "nDay");

			YearMonthDayReference reference = this.TryCreateReference(nYear, nMonth, nDay);
			if (reference == null)
				throw new ArgumentException("One or more of the parameter values are invalid.");

			return reference;
		}

		/// <summary>
		/// Two bytes of year plus one byte each for month and day, each followed by the marker byte
		/// that GetSortKey joins them with.
		/// </summary>
		public override int? MaxSortKeyLength
		{
			get { return 7; }
		}

		protected override YearMonthDayReference LoadReferenceFromStringData(StringSegment segData)
		{
			return YearMonthDayReference.FromData(this, segData.ToString());
		}


		/// <summary>
		/// Reads a signed 16-bit year in the machine's byte order, then one byte each for month and
		/// day, the order SaveToBytes writes them. A month or day out of range raises
		/// FormatException.
		/// </summary>
		protected override YearMonthDayReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			int nYear = BitConverter.ToInt16(aby, nOffset);
			int nMonth = Convert.ToInt16(aby[nOffset + 2]);
			int nDay = Convert.ToInt16(aby[nOffset + 3]);
			nBytesRead = 4;

			YearMonthDayReference dt = this.TryCreateReference(nYear, nMonth, nDay);
			if (dt == null)
				throw new FormatException();

			return dt;
		}

		/// <summary>
		/// Render formats see month as argument 0, day as 1 and year as 2.
		/// </summary>
		protected override object[] GetRenderValuesForReference(YearMonthDayReference reference)
		{
			return new object[] { reference.Month, reference.Day, reference.Year };
		}

		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			IFormatProvider cArg = infoCulture.Culture.FormatCultureInfo;
			cArg = GetTitleTableFormatProvider(style, infoCulture, cArg);

			return cArg;
		}

		protected override YearMonthDayReference BuildParsedReferenceCore(SortedList<string, object> listFields,
																	  Culture culture, string strContextType, object context,
																	  StandardDataTypeParseSettings settings, ref int nScore)
		{
			object fieldValue;
			DateTime today = DateTime.Today;

			// A weekday field wins over every other field: 8 gives today and 7 gives tomorrow.
			// Other values are compared with today's DayOfWeek (Sunday is 0) and roll into next
			// week once that day has passed. On a Wednesday (3), 1 gives -3+1+7 = 5 days ahead, 5
			// gives 2 days ahead and 3 gives today.
			if (listFields.TryGetValue("weekday", out fieldValue) && fieldValue is string)
			{
				int nDiffWeek;
				if (!int.TryParse(fieldValue as string, out nDiffWeek))
					throw new FormatException();

				DateTime dt;
				if (nDiffWeek == 8)
					dt = today;
				else
					if (nDiffWeek == 7)
						dt = today.AddDays(+1);
					else
						if (nDiffWeek < (int)today.DayOfWeek)
							dt = today.AddDays(-(int)today.DayOfWeek + nDiffWeek + 7);
						else
							dt = today.AddDays(-(int)today.DayOfWeek + nDiffWeek);

				return new YearMonthDayReference(this, dt.Year, dt.Month, dt.Day);
			}


			if (!listFields.TryGetValue("day", out fieldValue) || !(fieldValue is int?))
				throw new FormatException();

			int nDay = ((int?)fieldValue).Value;

			int nMonth;
			// Month comes from an int 'nMonth' field, else from a numeric 'month' string. Failing
			// both, a day on or after today's day keeps this month and an earlier day takes next
			// month: today the 20th with day 5 gives next month.
			if (listFields.TryGetValue("nMonth", out fieldValue))
			{
				nMonth = ((int?)fieldValue).Value;
			}
			else if (!listFields.TryGetValue("month", out fieldValue) || !int.TryParse(fieldValue as string, out nMonth))
			{
				nMonth = nDay >= today.Day ? today.Month : today.AddMonths(+1).Month;
			}

			int nYear;
			// Without a year, a month and day already passed this year moves to next year, as when
			// an inferred month 1 follows a December today.
			if (listFields.TryGetValue("year", out fieldValue) && fieldValue is int?)
			{
				nYear = ((int?)fieldValue).Value;
			}
			else if (nMonth <= today.Month && (nMonth != today.Month || nDay < today.Day))
			{
				nYear = today.AddYears(+1).Year;
			}
			else
			{
				nYear = today.Year;
			}

			return new YearMonthDayReference(this, nYear, nMonth, nDay);
		}

		internal string SaveReferenceToString(YearMonthDayReference reference)
		{
			return this.Name + "." + reference.ToData();
		}

		/// <summary>
		/// Returns null for a month outside 1–12 or a day outside 1–31; the year is not checked.
		/// </summary>
		internal YearMonthDayReference TryCreateReference(int nYear, int nMonth, int nDay)
		{
			if (nMonth < 1 || nMonth > 12)
				return null;

			if (nDay < 1 || nDay > 31)
				return null;

			return new YearMonthDayReference(this, nYear, nMonth, nDay);
		}
	}
}
