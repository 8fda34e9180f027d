namespace Sytato.DataTypes.Date
{
	using System;
	using Sytato.Utility;

	/// <summary>
	/// Holds the values of a date reference point.
	/// It also provides the Add method to move the point by a number of units.
	/// </summary>
	public class DateReferencePointData
	{
		private long m_year;
		private int m_month;
		private int m_day;
		private int m_hour;
		private int m_minute;
		private int m_second;
		private DateReferencePrecisionUnit m_precisionUnit;
		private long m_precisionLength;
		private DateReferenceModifier m_modifier;
		private DateReferenceHint m_hint;

		/// <summary>
		/// Default Constructor.  This constructor sets all of the values to there defaults as defined in the
		/// DateReferencePoint class.
		/// </summary>
		public DateReferencePointData()
		{
			// Year 1 January 1 at Year precision of length 1 is the smallest valid point.
			this.m_year = 1;
			this.m_month = 1;
			this.m_day = 1;
			this.m_hour = 0;
			this.m_minute = 0;
			this.m_second = 0;
			this.m_precisionUnit = DateReferencePrecisionUnit.Year;
			this.m_precisionLength = 1;
			this.m_modifier = DateReferenceModifier.None;
			this.m_hint = DateReferenceHint.None;
		}

		/// <summary>
		/// Property for Year.
		/// </summary>
		public long Year
		{
			get { return this.m_year; }
			set { this.m_year = value; }
		}

		/// <summary>
		/// Property for Month.
		/// </summary>
		public int Month
		{
			get { return this.m_month; }
			set { this.m_month = value; }
		}

		/// <summary>
		/// Property for Day.
		/// </summary>
		public int Day
		{
			get { return this.m_day; }
			set { this.m_day = value; }
		}

		/// <summary>
		/// Property for Hour.
		/// </summary>
		public int Hour
		{
			get { return this.m_hour; }
			set { this.m_hour = value; }
		}

		/// <summary>
		/// Property for Minute.
		/// </summary>
		public int Minute
		{
			get { return this.m_minute; }
			set { this.m_minute = value; }
		}

		/// <summary>
		/// Property for the Seconds portion of the time.
		/// </summary>
		public int Second
		{
			get { return this.m_second; }
			set { this.m_second = value; }
		}

		/// <summary>
		/// Property for the Units of this precision.  This property tells what the length portion of the data actually
		/// means.  IE if length is 5 and precisionUnit is Minute, then this is either 12:34, 12:35, 12:36, 12:37, or
		/// 12:38, depending on what the rest of the data says.
		/// </summary>
		public DateReferencePrecisionUnit PrecisionUnit
		{
			get { return this.m_precisionUnit; }
			set { this.m_precisionUnit = value; }
		}

		/// <summary>
		/// Property for the precision length of this date.  This determines how many of the given units the length is.
		/// </summary>
		public long PrecisionLength
		{
			get { return this.m_precisionLength; }
			set { this.m_precisionLength = value; }
		}

		/// <summary>
		/// Property for the modifier of the date.  This is designed to give an additional 
		/// attribute to the sort algorithm to break ties.
		/// </summary>
		public DateReferenceModifier Modifier
		{
			get { return this.m_modifier; }
			set { this.m_modifier = value; }
		}

		/// <summary>
		/// Property for the hint of the date.  This is designed to add another attribute to the sort
		/// algorithm to break ties when the dates are more similar.
		/// </summary>
		public DateReferenceHint Hint
		{
			get { return this.m_hint; }
			set { this.m_hint = value; }
		}

		/// <summary>
		/// Overridden ToString method.  Provides additional debugging information.
		/// </summary>
		/// <returns>A string containing the values of the DateReferencePointData
		/// in a human readable format.</returns>
		public override string ToString()
		{
			return StringUtility.FormatInvariant("PointData: Year:{0}, Month:{1}, Day:{2}, Hour:{3}, Minute:{4}, Second:{5}, PrecisionUnit:{6}, PrecisionLength:{7}, Modifier:{8}, Hint:{9}", this.m_year, this.m_month, this.m_day, this.m_hour, this.m_minute, this.m_second, this.m_precisionUnit, this.m_precisionLength, this.m_modifier, this.m_hint);
		}

		/// <summary>
		/// Checks to see if the values specified (Year, Month ... Second) are equal to the values
		/// stored in this instance.
		/// </summary>
		/// <param name="other">Another DateReferencePointData.  If this is null, the values will not be equal.</param>
		/// <returns>true if both objects contain the same value.</returns>
		internal bool ValuesEqual(DateReferencePointData other)
		{
			// Only the date and time values are compared; precision, modifier and hint are not.
			if (other == null)
				return false;

			return this.m_year == other.m_year &&
				this.m_month == other.m_month &&
				this.m_day == other.m_day &&
				this.m_hour == other.m_hour &&
				this.m_minute == other.m_minute &&
				this.m_second == other.m_second;
		}

		/// <summary>
		/// Orders by year, month, day, hour, minute, second; a null other sorts before this.
		/// </summary>
		internal int CompareValuesTo(DateReferencePointData other)
		{
			if (other == null)
				return 1;

			int comparison = this.m_year.CompareTo(other.m_year);
			if (comparison != 0)
				return comparison;

			comparison = this.m_month.CompareTo(other.m_month);
			if (comparison != 0)
				return comparison;

			comparison = this.m_day.CompareTo(other.m_day);
			if (comparison != 0)
				return comparison;

			comparison = this.m_hour.CompareTo(other.m_hour);
			if (comparison != 0)
				return comparison;

			comparison = this.m_minute.CompareTo(other.m_minute);
			if (comparison != 0)
				return comparison;

			comparison = this.m_second.CompareTo(other.m_second);

			return comparison;
		}

		/// <summary>
		/// Utility funciton.
		/// Adds the specified amount of the given unit to this object's current
		/// values.  This function adjusts each portion of the date (year, month, etc...) and
		/// normalizes those values to their legal ranges, and forwards any excess amounts.
		/// </summary>
		/// <param name="value">Integer value.  The amount you want to add to this point.</param>
		/// <param name="unit">The unit you want to add.</param>
		/// <example>
		/// Given the point { Year=1900, Month=1, Day=3, Hour=2, Minute=34, Second=56,...Year (Unit3)}
		/// Point.Add(30, PrecisionUnit.Minute) will result in { Year=1900, Month=1, Day=3, Hour=3, Minute=4, Second=56}
		/// Point.Add(10, PrecisionUnit.Year) will result in { Year=1910, Month=1, Day=3, Hour=2, Minute=34, Second=56}
		/// Notice that in the first example the hour increased as well since we added minutes past a full hour.<br/>
		/// Also Notice that in the second example, although we modified the value, we did not change the values of the
		/// other units since they will not be reflected in rendering this value.
		/// </example>
		internal void Add(long value, DateReferencePrecisionUnit unit)
		{
			// Only positive amounts move forward; zero returns at once, and Day's loop does
			// nothing for negatives.
			if (value == 0)
				return;

			const long maxInt = int.MaxValue;

			// Only years may exceed int range; other units are cast to int below.
			if (value > maxInt && unit != DateReferencePrecisionUnit.Year)
				throw new ArgumentException(StringUtility.FormatInvariant("Value {0} is too large for unit {1}", value, unit));

			int originalValue = (int)value;
			switch (unit)
			{
				case DateReferencePrecisionUnit.Year:
					m_year += value;

					// There is no year 0, so skip it when moving from BC into AD
					if ((m_year >= 0) && (m_year < value))
						m_year++;
					break;

				case DateReferencePrecisionUnit.Month:
					m_month = AdjustAndCarry(m_month + (int)originalValue, 1, 12,
						delegate(long v)
						{
							Add(v, DateReferencePrecisionUnit.Year);
						});
					break;

				case DateReferencePrecisionUnit.Day:
					// Days don't wrap the same way,
					while (value > 0)
					{
						// Days carry month by month since month lengths differ, e.g. Jan 30 plus 5
						// gives Feb 4.
						int sum = m_day + (int)value;
						int daysInMonth = DateReferencePoint.GetDaysInMonth(m_year, m_month);
						if (sum > daysInMonth)
						{
							// The step to day 1 of the next month uses one of the added days,
							// hence the minus one.
							value = (sum - daysInMonth - 1);
							sum = 1;
							Add(1, DateReferencePrecisionUnit.Month);
						}
						else
						{
							value = 0;
						}
						m_day = sum;
					}
					break;

				case DateReferencePrecisionUnit.Hour:
					m_hour = AdjustAndCarry(m_hour + (int)originalValue, 0, 23,
						delegate(long v)
						{
							Add(v, DateReferencePrecisionUnit.Day);
						});
					break;

				case DateReferencePrecisionUnit.Minute:
					m_minute = AdjustAndCarry(m_minute + (int)originalValue, 0, 59,
						delegate(long v)
						{
							Add(v, DateReferencePrecisionUnit.Hour);
						});
					break;

				case DateReferencePrecisionUnit.Second:
					m_second = AdjustAndCarry(m_second + (int)originalValue, 0, 59,
						delegate(long v)
						{
							Add(v, DateReferencePrecisionUnit.Minute);
						});
					break;
			}
		}

		private static int AdjustAndCarry(int newValue, int minValue, int maxValue, Action<long> addToHigherUnit)
		{
			if (newValue > maxValue)
			{
				// we are moving past the end
				int rolloverElements = (maxValue - minValue) + 1;
				// Carry is the whole number of rollovers, e.g. minute 50 plus 30 gives 80, so
				// carry 1 and minute 20.
				long subMax = (newValue - minValue) / rolloverElements;
				// The remainder is taken from minValue so it fits ranges starting at 0 or 1.
				newValue = ((newValue - minValue) % rolloverElements) + minValue;

				// Add to the next highest unit.
				addToHigherUnit(subMax);
			}

			return newValue;
		}


	}
}
