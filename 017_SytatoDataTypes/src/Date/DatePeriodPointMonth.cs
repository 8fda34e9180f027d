/*
 * Represents one calendar month, or a two-month span when the multiplier is Double, identified by
 * a year, a month number and the base class's qualifier and modifier. Rollover past December and
 * conversion to point data go through the single-year period from GetYearPeriod, so year stepping
 * and year encoding follow that type's rules. The day type builds on this one in the same way,
 * using a month period to cross month ends. Instances come from the constructor, from a
 * single-year period, or from point data with Month precision.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// A specific month year period, such as date 1974-5 or May, 1974.
    /// </summary>
    public class DatePeriodPointMonth : DatePeriodPoint, IEquatable<DatePeriodPointMonth>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DatePeriodPointMonth(Int64 year, int month, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, DateReferenceModifier modifier)
            : base(qualifier, multiplier, null, modifier)
        {
            // The multiplier is checked before the year and month, so a bad multiplier is reported
            // first; Half and any other value throw. The part is always passed to the base as
            // null.
            if (multiplier != DatePeriodPointMultiplier.None
                && multiplier != DatePeriodPointMultiplier.Double)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));
            }

            if (!DatePeriodPointSingleYear.IsValidYear(year))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            }

            if (!DateReferencePoint.IsMonthValid(month))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid month:{0}", month));
            }

            m_year = year;
            m_month = month;
        }

        /// <summary>
        /// Date year point.
        /// </summary>
        public Int64 Year
        {
            get { return m_year; }
        }

        /// <summary>
        /// The single-year period is built from only the year and qualifier, leaving out the
        /// multiplier and modifier; GetNextPeriod and ToPointData both rely on it.
        /// </summary>
        public DatePeriodPointSingleYear GetYearPeriod()
        {
            return new DatePeriodPointSingleYear(m_year, Qualifier);
        }

        public int Month
        {
            get { return m_month; }
        }

        /// <summary>
        /// Advances by one month for None and two for Double. Past December the month wraps by 12,
        /// and the year comes from the single-year period's GetNextPeriod. The qualifier is read
        /// from that result rather than kept from this instance. For example, a double period on
        /// November gives 13, which wraps to January of the following year.
        /// </summary>
        public override DatePeriodPoint GetNextPeriod()
        {
            int monthOffset = Multiplier == DatePeriodPointMultiplier.None ? 1 : 2;
            int nextMonth = m_month + monthOffset;
            Int64 nextYear = m_year;
            DateReferenceYearQualifier nextQualifier = Qualifier;

            if (nextMonth > 12)
            {
                // A single subtraction covers the wrap; e.g. December with a double span gives 14,
                // which becomes 2.
                nextMonth -= 12;

                DatePeriodPointSingleYear nextYearPeriod = (DatePeriodPointSingleYear)GetYearPeriod().GetNextPeriod();
                nextQualifier = nextYearPeriod.Qualifier;
                nextYear = nextYearPeriod.Year;
            }

            return new DatePeriodPointMonth(nextYear, nextMonth, nextQualifier, Multiplier, Modifier);
        }

        public override DateReferencePointData ToPointData()
        {
            // Year fields and the qualifier-dependent year encoding come from the single-year
            // period. The month, precision length and unit are written over them, and the modifier
            // is set here because it is not passed to the year period.
            DateReferencePointData data = GetYearPeriod().ToPointData();
            data.Month = m_month;
            data.PrecisionLength = (Multiplier == DatePeriodPointMultiplier.None ? 1 : 2);
            data.PrecisionUnit = DateReferencePrecisionUnit.Month;
            data.Modifier = Modifier;

            return data;
        }

        public override DatePeriodPoint GetBasePeriod()
        {
            // Drops the multiplier but keeps year, month, qualifier and modifier, giving a
            // one-month period for the same month.
            return new DatePeriodPointMonth(m_year, m_month, Qualifier, DatePeriodPointMultiplier.None, Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointMonth) && Equals((DatePeriodPointMonth)obj);
        }

        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointMonth) && Equals((DatePeriodPointMonth)other);
        }

        public bool Equals(DatePeriodPointMonth other)
        {
            // Part is compared too, so equality covers the same fields that GetHashCode combines.
            return other != null
                && m_year == other.m_year
                && m_month == other.m_month
                && Qualifier == other.Qualifier
                && Multiplier == other.Multiplier
                && Part == other.Part
                && Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_year.GetHashCode(),
                m_month,
                Qualifier.GetHashCode(),
                Multiplier.GetHashCode(),
                Part.GetHashCode(),
                Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override String ToString()
        {
            return StringUtility.FormatInvariant(
                "MonthPeriod: Year:{0}, Month:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}, Modifier:{5}",
                m_year, m_month, Qualifier, Multiplier, Part, Modifier);
        }

        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointMonth(m_year, m_month, newQualifier, newMultiplier, newModifier);
        }

        /// <summary>
        /// The qualifier is accepted but not used here; validity depends only on the year and the
        /// month number.
        /// </summary>
        internal static bool IsValidMonthPeriod(Int64 year, int month, DateReferenceYearQualifier qualifier)
        {
            return DatePeriodPointSingleYear.IsValidYear(year) && DateReferencePoint.IsMonthValid(month);
        }

        /// <summary>
        /// Returns null when the year period is not a single year or the month is invalid. The
        /// result takes its year and qualifier from the year period and has no multiplier or
        /// modifier.
        /// </summary>
        internal static DatePeriodPointMonth TryCreate(int month, DatePeriodPoint yearPeriod)
        {
            if (!(yearPeriod is DatePeriodPointSingleYear))
            {
                return null;
            }

            DatePeriodPointSingleYear datePeriodSingleYear = (DatePeriodPointSingleYear)yearPeriod;
            if (!IsValidMonthPeriod(datePeriodSingleYear.Year, month, datePeriodSingleYear.Qualifier))
            {
                return null;
            }

            return new DatePeriodPointMonth(datePeriodSingleYear.Year, month, datePeriodSingleYear.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only Month precision with a length of one or two is accepted; anything else returns
            // null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Month
                || data.PrecisionLength != 1 && data.PrecisionLength != 2)
            {
                return null;
            }

            DateReferenceYearQualifier qualifier;
            Int64 year;

            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);
            int month = data.Month;
            DatePeriodPointMultiplier multiplier = (data.PrecisionLength == 1 ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double);

            // The month number is not validated first, so an invalid month in the data throws
            // ArgumentException from the constructor instead of returning null.
            return new DatePeriodPointMonth(year, month, qualifier, multiplier, data.Modifier);
        }

        #region Fields

        private readonly Int64 m_year;
        private readonly int m_month;

        #endregion
    }
}
