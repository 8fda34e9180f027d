/*
 * Represents a whole year, a two-year span, or a half or quarter of a year, stored as a positive
 * year number plus an AD/BC qualifier held by the DatePeriodPoint base. Instances are built
 * directly, from point data, or from a year period combined with a season or quarter. They can be
 * stepped forward with GetNextPeriod or turned back into point data with ToPointData. The
 * Multiplier picks the span and Part (1 to 4, or null) picks which half or quarter. ToPointData
 * and TryCreateFromPointData translate between these and a signed year with a precision counted in
 * years or months.
 */
using System;
using System.Xml.Schema;

using Sytato.Utility;

namespace Sytato.DataTypes.Date {
    public class DatePeriodPointSingleYear : DatePeriodPoint, IEquatable<DatePeriodPointSingleYear> {
        /// <summary>
        /// Always positive once constructed; the era is carried by Qualifier, not by the sign.
        /// </summary>
        private readonly long m_year;
        private readonly DateReferenceHint m_hint;

        public DatePeriodPointSingleYear(long year, DateReferenceYearQualifier qualifier) :
            this(year, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceHint.None, DateReferenceModifier.None) {
        }

        public DatePeriodPointSingleYear(long year, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceHint hint,
            DateReferenceModifier modifier) :
            base(qualifier, multiplier, part, modifier) {
            // Signed years must be split into magnitude and qualifier before they reach here,
            // since zero and negatives throw.
            if (year <= 0)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid year:{0}", year));
            // A null part compares false on both sides and passes; only a present part outside 1
            // to 4 throws.
            if (part < 1 || part > 4)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid part:{0}", part));
            m_year = year;
            m_hint = hint;
        }

        public long Year {
            get { return m_year; }
        }

        public DateReferenceHint Hint {
            get { return m_hint; }
        }

        public override DatePeriodPoint GetNextPeriod() {
            int yearIncrement = 0;
            int? newPart = null;
            // Whole and double-year periods jump by one or two years; halves and quarters step to
            // the next part and roll into the following year after their last part, e.g. quarter 4
            // of 2000 becomes quarter 1 of 2001.
            if (Multiplier == DatePeriodPointMultiplier.None)
                yearIncrement = 1;
            else if (Multiplier == DatePeriodPointMultiplier.Double)
                yearIncrement = 2;
            else if (Multiplier == DatePeriodPointMultiplier.Half) {
                if (Part == 1)
                    newPart = Part + 1;
                else if (Part == 2) {
                    yearIncrement = 1;
                    newPart = 1;
                }
            } else if (Multiplier == DatePeriodPointMultiplier.Quarter) {
                if (Part < 4)
                    newPart = Part + 1;
                else if (Part == 4) {
                    newPart = 1;
                    yearIncrement = 1;
                }
            }

            // BC years count down, so moving forward subtracts from the stored year.
            if (Qualifier == DateReferenceYearQualifier.BC)
                yearIncrement = -yearIncrement;
            long newYear = m_year + yearIncrement;
            DateReferenceYearQualifier newQualifier = Qualifier;
            // Crossing zero switches to AD with no year 0: stepping 1 BC by one year gives 0,
            // which becomes 1 AD; stepping 1 BC as a double gives -1, which becomes 2 AD.
            if (newYear <= 0) {
                newQualifier = DateReferenceYearQualifier.AD;
                newYear = -newYear + 1;
            }
            return new DatePeriodPointSingleYear(newYear, newQualifier, Multiplier, newPart, m_hint, Modifier);
        }

        public override DateReferencePointData ToPointData() {
            // Point data uses a signed year: AD stays positive and BC becomes negative.
            long year = Qualifier == DateReferenceYearQualifier.AD ? m_year : -m_year;
            long precisionLength;
            DateReferencePrecisionUnit precisionUnit;
            int month = 1;
            switch (Multiplier) {
                case DatePeriodPointMultiplier.Double:
                    precisionLength = 2;
                    precisionUnit = DateReferencePrecisionUnit.Year;
                    break;
                case DatePeriodPointMultiplier.None:
                    precisionLength = 1;
                    precisionUnit = DateReferencePrecisionUnit.Year;
                    break;
                case DatePeriodPointMultiplier.Half:
                    precisionLength = 6;
                    precisionUnit = DateReferencePrecisionUnit.Month;
                    if (!Part.HasValue)
                        throw new InvalidOperationException("Part has no value for half year.");
                    // Half part 1 starts in January and part 2 in July (1 + 1*6).
                    month = 1 + (Part.Value - 1)*6;
                    break;
                case DatePeriodPointMultiplier.Quarter:
                    precisionLength = 3;
                    precisionUnit = DateReferencePrecisionUnit.Month;
                    if (!Part.HasValue)
                        throw new InvalidOperationException("Part has no value for quarter year.");
                    // Quarter part N starts at month 1 + (N-1)*3, so part 3 gives July.
                    month = 1 + (Part.Value - 1)*3;
                    break;
                default:
                    throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown multiplier:{0}", Multiplier));
            }
            return new DateReferencePointData {
                Year = year,
                PrecisionLength = precisionLength,
                PrecisionUnit = precisionUnit,
                Month = month,
                Hint = m_hint,
                Modifier = Modifier
            };
        }

        public override DatePeriodPoint GetBasePeriod() {
            // Drops multiplier and part so the result covers the whole year, keeping era, hint and
            // modifier.
            return new DatePeriodPointSingleYear(m_year, Qualifier, DatePeriodPointMultiplier.None, null, Hint, Modifier);
        }

        public override bool Equals(object obj) {
            return ((obj is DatePeriodPointSingleYear) && Equals((DatePeriodPointSingleYear) obj));
        }

        public override bool Equals(DatePeriodPoint other) {
            return ((other is DatePeriodPointSingleYear) && Equals((DatePeriodPointSingleYear) other));
        }

        /// <summary>
        /// Hint and Modifier count toward equality, so the same quarter with different hints is not
        /// equal; GetHashCode combines exactly these fields.
        /// </summary>
        public bool Equals(DatePeriodPointSingleYear other) {
            return ((other != null) && (m_year == other.m_year) && Qualifier == other.Qualifier && Multiplier == other.Multiplier &&
                    Part == other.Part && m_hint == other.m_hint && Modifier == other.Modifier);
        }

        public override int GetHashCode() {
            return HashCodeUtility.CombineHashCodes(m_year.GetHashCode(), Qualifier.GetHashCode(), Multiplier.GetHashCode(), Part.GetHashCode(), m_hint.GetHashCode(), Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor) {
            visitor.Visit(this);
        }

        public override string ToString() {
            return StringUtility.FormatInvariant("YearPeriod: Year:{0}, Qualifier:{1}, Multiplier:{2}, Part:{3}, Hint:{4}", m_year, Qualifier, Multiplier, Part, m_hint);
        }

        /// <summary>
        /// Keeps year and hint and takes everything else from the arguments; the constructor
        /// re-checks the part range.
        /// </summary>
        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier) {
            return new DatePeriodPointSingleYear(m_year, newQualifier, newMultiplier, newPart, m_hint, newModifier);
        }

        /// <summary>
        /// Accepts any nonzero value, including negatives that the constructor would reject.
        /// </summary>
        internal static bool IsValidYear(long year) {
            return year != 0;
        }

        internal static DatePeriodPointSingleYear TryCreateSeason(DatePeriodPointSeasonData seasonData, DatePeriodPoint yearPeriod) {
            if (!(yearPeriod is DatePeriodPointSingleYear))
                return null;
            DatePeriodPointSingleYear singleYear = (DatePeriodPointSingleYear)yearPeriod;
            int newPart = GetPartForSeason(seasonData.Season, seasonData.Hint);
            // The quarter comes only from the season and hint; any multiplier or part on
            // yearPeriod is dropped and the modifier is reset.
            return new DatePeriodPointSingleYear(singleYear.Year, singleYear.Qualifier, DatePeriodPointMultiplier.Quarter, newPart, seasonData.Hint,
                DateReferenceModifier.None);
        }

        internal static DatePeriodPointSingleYear TryCreateQuarter(int quarter, DatePeriodPoint yearPeriod) {
            if (!(yearPeriod is DatePeriodPointSingleYear))
                return null;
            // Quarters failing IsValidQuarter yield null rather than reaching the constructor.
            if (!IsValidQuarter(quarter))
                return null;
            DatePeriodPointSingleYear singleYear = (DatePeriodPointSingleYear)yearPeriod;
            return new DatePeriodPointSingleYear(singleYear.Year, singleYear.Qualifier, DatePeriodPointMultiplier.Quarter, quarter, DateReferenceHint.None,
                DateReferenceModifier.None);
        }

        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data) {
            // Only a precision of at most two years, or of more than one month, passes this
            // filter; among month lengths only 6 and 3 succeed below, so e.g. 2 months ends in
            // null.
            if ((data.PrecisionUnit != DateReferencePrecisionUnit.Year || data.PrecisionLength > 2) &&
                (data.PrecisionUnit != DateReferencePrecisionUnit.Month || data.PrecisionLength <= 1))
                return null;
            bool success = false;
            DatePeriodPointMultiplier multiplier = DatePeriodPointMultiplier.None;
            int? part = null;
            if (data.PrecisionUnit == DateReferencePrecisionUnit.Year) {
                success = true;
                // Any year length other than 2 that passed the filter gives a plain single year.
                if (data.PrecisionLength == 2)
                    multiplier = DatePeriodPointMultiplier.Double;
            } else if (data.PrecisionUnit == DateReferencePrecisionUnit.Month) {
                if (data.PrecisionLength == 6) {
                    multiplier = DatePeriodPointMultiplier.Half;
                    // Maps the month to its half: month 7 gives (7-1)/6+1 = 2.
                    part = (data.Month - 1)/6 + 1;
                    success = true;
                } else if (data.PrecisionLength == 3) {
                    multiplier = DatePeriodPointMultiplier.Quarter;
                    // Any month inside a quarter picks that quarter: month 8 gives (8-1)/3+1 = 3.
                    part = (data.Month - 1)/3 + 1;
                    success = true;
                }
            }
            long year;
            DateReferenceYearQualifier qualifier;
            GetYearAndQualifierFromPointData(data, out year, out qualifier);

            if (!success)
                return null;
            // The sign is dropped here and kept in qualifier; a Year of 0 yields BC with magnitude
            // 0, which the constructor rejects with ArgumentException.
            return new DatePeriodPointSingleYear(Math.Abs(data.Year), qualifier, multiplier, part, data.Hint, data.Modifier);
        }

        internal static void GetYearAndQualifierFromPointData(DateReferencePointData data, out long year, out DateReferenceYearQualifier qualifier) {
            year = Math.Abs(data.Year);
            // Zero counts as BC; e.g. -44 gives year 44 with qualifier BC.
            qualifier = data.Year > 0 ? DateReferenceYearQualifier.AD : DateReferenceYearQualifier.BC;
        }

        internal static long GetSignedYearFromYearAndQualifier(long unsignedYear, DateReferenceYearQualifier qualifier) {
            // Inverse of GetYearAndQualifierFromPointData for nonzero years: 44 with BC gives -44.
            return qualifier == DateReferenceYearQualifier.AD ? unsignedYear : -unsignedYear;
        }

        private static int GetPartForSeason(DateReferenceSeason season, DateReferenceHint hint) {
            int part;
            switch (season) {
                case DateReferenceSeason.Winter:
                    // Any hint other than SouthernSeason uses the northern mapping (winter Q1
                    // through fall Q4); the southern hint shifts each season by two quarters, so
                    // winter becomes Q3 and summer Q1.
                    part = hint != DateReferenceHint.SouthernSeason ? 1 : 3;
                    break;
                case DateReferenceSeason.Spring:
                    part = hint != DateReferenceHint.SouthernSeason ? 2 : 4;
                    break;
                case DateReferenceSeason.Summer:
                    part = hint != DateReferenceHint.SouthernSeason ? 3 : 1;
                    break;
                case DateReferenceSeason.Fall:
                    part = hint != DateReferenceHint.SouthernSeason ? 4 : 2;
                    break;
                default:
                    throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown season:{0}", season));
            }
            return part;
        }
    }
}
