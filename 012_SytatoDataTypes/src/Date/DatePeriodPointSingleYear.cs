/*
 * Represents one calendar year, or a two-year span, half year or quarter year of it. It stores an
 * unsigned year, an AD/BC qualifier and a hint. Points come in through TryCreateFromPointData,
 * TryCreateQuarter and TryCreateSeason and go out through ToPointData, which maps halves and
 * quarters to month-unit data. GetNextPeriod steps forward in time, counting BC years down and
 * turning the step past 1 BC into 1 AD. The static helpers that split and rebuild signed years are
 * also used by the ordinal-year and time points.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointSingleYear : DatePeriodPoint, IEquatable<DatePeriodPointSingleYear>
    {
        /// <summary>
        /// Always positive; the era is carried by the inherited Qualifier.
        /// </summary>
        private readonly long m_year;
        /// <summary>
        /// Part of equality and the hash; TryCreateSeason sets it from the season data, and
        /// GetPartForSeason uses SouthernSeason to shift the quarter.
        /// </summary>
        private readonly DateReferenceHint m_hint;

        public DatePeriodPointSingleYear(long year, DateReferenceYearQualifier qualifier) : this(year, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceHint.None, DateReferenceModifier.None)
        {
        }

        public DatePeriodPointSingleYear(long year, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceHint hint, DateReferenceModifier modifier) : base(qualifier, multiplier, part, modifier)
        {
            // Zero is rejected, so signed year 0 in point data cannot produce a point.
            if (year <= 0) throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            // Null passes because lifted comparisons with null are false; a present part must be 1
            // to 4, even for a half year.
            if(part < 1 || part > 4) throw new ArgumentException(StringUtility.FormatInvariant("Invalid part:{0}", part));

            m_year = year;
            m_hint = hint;
        }

        public long Year { get { return m_year; } }
        public DateReferenceHint Hint { get { return m_hint; } }

        /// <summary>
        /// Works out how many years to move and which part follows; only the last half or last
        /// quarter carries into the next year.
        /// </summary>
        public override DatePeriodPoint GetNextPeriod()
        {
            int change = 0;
            int? newPart = null;
            if(Multiplier == DatePeriodPointMultiplier.None)
            {
                change = 1;
            }
            else if(Multiplier == DatePeriodPointMultiplier.Double)
            {
                change = 2;
            }
            else if(Multiplier == DatePeriodPointMultiplier.Half)
            {
                if(Part == 1)
                {
                    newPart = Part + 1;
                }
                else if(Part == 2)
                {
                    change = 1;
                    newPart = 1;
                }
            }
            else if(Multiplier == DatePeriodPointMultiplier.Quarter)
            {
                if (Part < 4)
                {
                    newPart = Part + 1;
                }
                else if(Part == 4)
                {
                    newPart = 1;
                    change = 1;
                }
            }

            // BC years count down toward the era boundary, so a forward step lowers the number.
            if (Qualifier == DateReferenceYearQualifier.BC) change = -change;
            var newYear = m_year + change;
            var newQualifier = Qualifier;
            // A result of zero or less has crossed into AD; 1 BC with change -1 gives 0, which
            // becomes -0 + 1 = year 1 AD.
            if(newYear <= 0)
            {
                newQualifier = DateReferenceYearQualifier.AD;
                newYear = -newYear + 1;
            }

            return new DatePeriodPointSingleYear(newYear, newQualifier, Multiplier, newPart, m_hint, Modifier);
        }

        /// <summary>
        /// Whole-year multipliers stay in year units with Month 1. Half and quarter years become 6-
        /// or 3-month spans whose first month comes from the part; e.g. quarter part 3 gives 1 +
        /// 2·3 = 7.
        /// </summary>
        public override DateReferencePointData ToPointData()
        {
            var signedYear = (Qualifier == DateReferenceYearQualifier.AD)
                ? m_year
                : -m_year;
			var precisionLength = 1L;
	        var precisionUnit = DateReferencePrecisionUnit.Year;
	        var Month = 1;
            switch (Multiplier)
            {
		        case DatePeriodPointMultiplier.Double:
    	            precisionLength = 2;
        	        break;
	            case DatePeriodPointMultiplier.None:
    	            precisionLength = 1;
        	        break;
	            case DatePeriodPointMultiplier.Half:
    	            precisionLength = 6;
					precisionUnit = DateReferencePrecisionUnit.Month;
					// A half or quarter without a part has no starting month, so it throws rather
					// than picking one.
					if(Part == null) throw new InvalidOperationException("Part has no value for half year.");
    	            Month = 1 + (Part.Value - 1) * 6;
        	        break;
	            case DatePeriodPointMultiplier.Quarter:
    	            precisionLength = 3;
					precisionUnit = DateReferencePrecisionUnit.Month;
					if(Part == null) throw new InvalidOperationException("Part has no value for quarter year.");
    	            Month = 1 + (Part.Value - 1) * 3;
	                break;
    	        // Any other multiplier value throws InvalidOperationException.
    	        default:
        	        throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown multiplier:{0}", Multiplier));
            }

            return new DateReferencePointData
            {
                Year = signedYear,
                PrecisionLength = precisionLength,
                PrecisionUnit = precisionUnit,
                Month = Month,
                Hint = m_hint,
                Modifier = Modifier,
            };
        }

        /// <summary>
        /// Drops multiplier and part but keeps year, qualifier, hint and modifier.
        /// </summary>
        public override DatePeriodPoint GetBasePeriod()
        {
            return new DatePeriodPointSingleYear(m_year, Qualifier, DatePeriodPointMultiplier.None, null, Hint, Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointSingleYear) && Equals((DatePeriodPointSingleYear) obj);
        }
        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointSingleYear) && Equals((DatePeriodPointSingleYear) other);
        }
        public bool Equals(DatePeriodPointSingleYear other)
        {
            return (other != null)
                && (m_year == other.m_year)
                && (Qualifier == other.Qualifier)
                && (Multiplier == other.Multiplier)
                && (Part == other.Part)
                && (m_hint == other.m_hint)
                && (Modifier == other.Modifier);
        }
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(m_year.GetHashCode(), Qualifier.GetHashCode(), Multiplier.GetHashCode(), Part.GetHashCode(), m_hint.GetHashCode(), Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("YearPeriod: Year:{0}, Qualifier:{1}, Multiplier:{2}, Part:{3}, Hint:{4}", m_year, Qualifier, Multiplier, Part, m_hint);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointSingleYear(m_year, newQualifier, newMultiplier, newPart, m_hint, newModifier);
        }

        /// <summary>
        /// Only signed year zero is invalid, since the sign carries the era.
        /// </summary>
        internal static bool IsValidYear(long year)
        {
            return year != 0;
        }

        /// <summary>
        /// Returns null unless the period is a single year. Otherwise it keeps that year and
        /// qualifier, marks the quarter chosen from season and hint, stores the hint and resets the
        /// modifier.
        /// </summary>
        internal static DatePeriodPointSingleYear TryCreateSeason(DatePeriodPointSeasonData seasonData, DatePeriodPoint yearPeriod)
        {
            if (!(yearPeriod is DatePeriodPointSingleYear)) return null;

            var singleYearPeriod = (DatePeriodPointSingleYear) yearPeriod;

            var partForQuarter = GetPartForSeason(seasonData.Season, seasonData.Hint);

            return new DatePeriodPointSingleYear(singleYearPeriod.Year, singleYearPeriod.Qualifier, DatePeriodPointMultiplier.Quarter, partForQuarter, seasonData.Hint, DateReferenceModifier.None);
        }

        /// <summary>
        /// Returns null for a non-single-year period or for a quarter number that IsValidQuarter
        /// rejects; hint and modifier are reset.
        /// </summary>
        internal static DatePeriodPointSingleYear TryCreateQuarter(int quarter, DatePeriodPoint yearPeriod)
        {
            if (!(yearPeriod is DatePeriodPointSingleYear)) return null;

            if (!IsValidQuarter(quarter)) return null;

            var singleYearPeriod = (DatePeriodPointSingleYear)yearPeriod;

            return new DatePeriodPointSingleYear(singleYearPeriod.Year, singleYearPeriod.Qualifier, DatePeriodPointMultiplier.Quarter, quarter, DateReferenceHint.None, DateReferenceModifier.None);
        }

        /// <summary>
        /// Admits year units of length up to 2 or month units of length 2 to 6. It then keeps only
        /// year units, 6-month halves and 3-month quarters; other month lengths end as null.
        /// </summary>
        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            if((data.PrecisionUnit != DateReferencePrecisionUnit.Year|| data.PrecisionLength>2) && 
                (data.PrecisionUnit != DateReferencePrecisionUnit.Month || data.PrecisionLength>6 || data.PrecisionLength<=1))
                return null;

            var found = false;
            var multiplier = DatePeriodPointMultiplier.None;
            int? part = null;
            if(data.PrecisionUnit == DateReferencePrecisionUnit.Year)
            {
                found = true;
                if (data.PrecisionLength == 2)
                {
                    multiplier = DatePeriodPointMultiplier.Double;
                }
            }
            else if(data.PrecisionUnit == DateReferencePrecisionUnit.Month)
            {
                if(data.PrecisionLength == 6)
                {
                    multiplier = DatePeriodPointMultiplier.Half;
                    // The part comes from the starting month; e.g. month 7 gives (7 - 1) / 6 + 1 =
                    // 2, and for quarters month 8 gives (8 - 1) / 3 + 1 = 3.
                    part = (data.Month - 1)/6 + 1;
                    found = true;
                }
                else if(data.PrecisionLength == 3)
                {
                    multiplier = DatePeriodPointMultiplier.Quarter;
                    part = (data.Month - 1)/3 + 1;
                    found = true;
                }
            }

            long year;
            DateReferenceYearQualifier qualifier;
            GetYearAndQualifierFromPointData(data, out year, out qualifier);

            if(!found) return null;

            // A data year of 0 reaches the constructor as 0 and raises ArgumentException.
            return new DatePeriodPointSingleYear(Math.Abs(data.Year), qualifier, multiplier, part, data.Hint, data.Modifier);
        }

        /// <summary>
        /// Positive years map to AD, and zero and negative years map to BC; the magnitude is
        /// returned as the year.
        /// </summary>
        internal static void GetYearAndQualifierFromPointData(DateReferencePointData data, out long year, out DateReferenceYearQualifier qualifier)
        {
            year = Math.Abs(data.Year);
            qualifier = (data.Year > 0) ? DateReferenceYearQualifier.AD : DateReferenceYearQualifier.BC;
        }

        internal static long GetSignedYearFromYearAndQualifier(long unsignedYear, DateReferenceYearQualifier qualifier)
        {
            return (qualifier == DateReferenceYearQualifier.AD) ? unsignedYear : -unsignedYear;
        }

        /// <summary>
        /// Northern seasons map Winter through Fall to quarters 1 to 4. SouthernSeason shifts each
        /// season by two quarters, so southern Summer is quarter 1 and southern Winter is quarter
        /// 3.
        /// </summary>
        private static int GetPartForSeason(DateReferenceSeason season, DateReferenceHint hint)
        {
            switch(season)
            {
                case DateReferenceSeason.Winter:
                    return (hint == DateReferenceHint.SouthernSeason) ? 3 : 1;
                case DateReferenceSeason.Spring:
                    return (hint == DateReferenceHint.SouthernSeason) ? 4 : 2;
                case DateReferenceSeason.Summer:
                    return (hint == DateReferenceHint.SouthernSeason) ? 1 : 3;
                case DateReferenceSeason.Fall:
                    return (hint == DateReferenceHint.SouthernSeason) ? 2 : 4;
                default:
                    throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown season:{0}", season));
            }
        }
    }
}
