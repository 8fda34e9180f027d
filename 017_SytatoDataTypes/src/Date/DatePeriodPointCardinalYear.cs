using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// A period aligned to a cardinal year length (1000, 100 or 10 from the lookups below),
    /// optionally doubled or halved. The zero-based year is never negative; the qualifier carries
    /// the era, and ToPointData turns a BC start into a signed year.
    /// </summary>
    public class DatePeriodPointCardinalYear : DatePeriodPoint, IEquatable<DatePeriodPointCardinalYear>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="zeroBasedYear">Zero-based year precision at the cardinal year level.</param>
        /// <param name="basePrecisionLength">
        /// Length of the cardinal year precision; 1000, 100, 10. This parameter represents the length
        /// of the period regardless of qualifier, multiplier or whether or not the period corresponds
        /// to a hemisphere.
        /// </param>
        /// <param name="qualifier">Qualifier.</param>
        public DatePeriodPointCardinalYear(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier)
            : this(zeroBasedYear, basePrecisionLength, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceModifier.None)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="zeroBasedYear">Zero-based year precision at the cardinal year level.</param>
        /// <param name="basePrecisionLength">
        /// Length of the cardinal year precision; 1000, 100, 10. This parameter represents the length
        /// of the period regardless of qualifier, multiplier or whether or not the period corresponds
        /// to a hemisphere.
        /// </param>
        /// <param name="qualifier">Qualifier.</param>
        /// <param name="multiplier">Multiplier.</param>
        /// <param name="part">1st or 2nd half of the hemipshere (specified with a multiplier of Half).</param>
        /// <param name="modifier">Modifier.</param>
        public DatePeriodPointCardinalYear(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceModifier modifier)
            : base(qualifier, multiplier, part, modifier)
        {
            // Negative years are rejected because the era comes from the qualifier, not from the
            // sign.
            if (zeroBasedYear < 0)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid zeroBasedYear:{0}", zeroBasedYear));
            }

            // Rejects lengths of 1 or less; any larger value passes here, even though the lookups
            // below only produce 1000, 100 and 10.
            if (basePrecisionLength <= 1)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid basePrecisionLength:{0}", basePrecisionLength));
            }

            // A null part passes, because lifted comparisons with null are false; only a non-null
            // value outside 1..2 throws.
            if (part < 1 || part > 2)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid part:{0}", part));
            }

            // Quarter is the only multiplier refused here, so None, Double and Half all reach
            // GetNextPeriod.
            if (multiplier == DatePeriodPointMultiplier.Quarter)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));
            }

            m_zeroBasedYear = zeroBasedYear;
            m_basePrecisionLength = basePrecisionLength;
        }

        /// <summary>
        /// Zero-based year at the cardinal year level.
        /// </summary>
        public Int64 ZeroBasedYear { get { return m_zeroBasedYear; } }

        /// <summary>
        /// Base length of the precision; 1000, 100, 10.
        /// </summary>
        public Int64 BasePrecisionLength { get { return m_basePrecisionLength; } }

        /// <summary>
        /// Gets the next point period. 
        /// </summary>
        /// <returns>The next point period.</returns>
        public override DatePeriodPoint GetNextPeriod()
        {
            // Stays null, and is returned as null, for a Half period whose part is null.
            DatePeriodPoint nextPeriod = null;
            switch (Multiplier)
            {
                case DatePeriodPointMultiplier.None:
                case DatePeriodPointMultiplier.Double:
                    {
                        Int64 nextYear;
                        if (Qualifier == DateReferenceYearQualifier.AD)
                        {
                            // None and Double step by the length after the multiplier is applied;
                            // AD moves away from zero, BC toward it.
                            nextYear = m_zeroBasedYear + GetActualPrecisionLength();
                        }
                        else
                        {
                            nextYear = m_zeroBasedYear - GetActualPrecisionLength();
                        }

                        DateReferenceYearQualifier nextQualifier = Qualifier;
                        // Crossing below zero switches to AD, counted on from AD 0; e.g. BC 100
                        // with length 100 steps to BC 0, BC 0 steps to AD 0, and a BC 0 double
                        // steps to the AD 100 double.
                        if (nextYear < 0)
                        {
                            nextYear = -nextYear - m_basePrecisionLength;
                            nextQualifier = DateReferenceYearQualifier.AD;
                        }

                        nextPeriod = new DatePeriodPointCardinalYear(nextYear, m_basePrecisionLength, nextQualifier, Multiplier, Part, Modifier);
                    }
                    break;
                case DatePeriodPointMultiplier.Half:
                    {
                        switch (Part)
                        {
                            // The first half steps to the second half of the same base period.
                            case 1:
                                nextPeriod = new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength, Qualifier, Multiplier, Part + 1, Modifier);
                                break;
                            case 2:
                                {
                                    Int64 nextYear;
                                    if (Qualifier == DateReferenceYearQualifier.AD)
                                    {
                                        // The second half steps by the full base length, not the
                                        // halved one, to reach the first half of the next base
                                        // period.
                                        nextYear = m_zeroBasedYear + m_basePrecisionLength;
                                    }
                                    else
                                    {
                                        nextYear = m_zeroBasedYear - m_basePrecisionLength;
                                    }

                                    // Crossing below zero switches to the first half of AD 0, as
                                    // the None/Double branch does; e.g. BC 100, length 100, part 2
                                    // steps to BC 0 part 1.
                                    DateReferenceYearQualifier nextQualifier = Qualifier;
                                    if (nextYear < 0)
                                    {
                                        nextYear = 0;
                                        nextQualifier = DateReferenceYearQualifier.AD;
                                    }

                                    nextPeriod = new DatePeriodPointCardinalYear(nextYear, m_basePrecisionLength, nextQualifier, Multiplier, 1, Modifier);
                                }
                                break;
                        }
                    }
                    break;
                default:
                    throw new NotSupportedException(StringUtility.FormatInvariant("Multiplier not supported: {0}", Multiplier));
            }

            return nextPeriod;
        }

        /// <summary>
        /// Get the out point data.
        /// </summary>
        public override DateReferencePointData ToPointData()
        {
            // A BC start moves to the far end of the span: BC 100 with length 100 gives -199.
            Int64 year = Qualifier == DateReferenceYearQualifier.AD ? m_zeroBasedYear : -(m_zeroBasedYear + m_basePrecisionLength - 1);
            // Adding the actual length moves the start past the first half.
            if (Part != null && Part == 2)
            {
                year += GetActualPrecisionLength();
            }

            return new DateReferencePointData
            {
                Year = year,
                PrecisionUnit = DateReferencePrecisionUnit.Year,
                PrecisionLength = GetActualPrecisionLength(),
                Modifier = Modifier,
            };
        }

        /// <summary>
        /// Drops multiplier and part but keeps qualifier and modifier.
        /// </summary>
        public override DatePeriodPoint GetBasePeriod()
        {
            return new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength, Qualifier, DatePeriodPointMultiplier.None, null, Modifier);
        }

        /// <summary>
        /// Equals override.
        /// </summary>
        /// <param name="obj">Object being compared.</param>
        /// <returns>True if instances are equal.</returns>
        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointCardinalYear) && Equals((DatePeriodPointCardinalYear)obj);
        }

        /// <summary>
        /// Equals override.
        /// </summary>
        /// <param name="other">Object being compared.</param>
        /// <returns>True if instances are equal.</returns>
        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointCardinalYear) && Equals((DatePeriodPointCardinalYear)other);
        }

        /// <summary>
        /// Returns whether the current instance is equal to the specified DatePeriodPointCardinalYear. 
        /// </summary>
        /// <param name="other">A DatePeriodPointCardinalYear to compare to the current instance.</param>
        /// <returns>True if the current instance equals the other instance, otherwise returns false.</returns>
        public bool Equals(DatePeriodPointCardinalYear other)
        {
            // Part is compared, so the two halves of one base period are different values.
            return other != null 
                && m_zeroBasedYear == other.m_zeroBasedYear 
                && m_basePrecisionLength == other.m_basePrecisionLength 
                && Qualifier == other.Qualifier
                && Multiplier == other.Multiplier
                && Part == other.Part
                && Modifier == other.Modifier;
        }

        /// <summary>
        /// GetHashCode override.
        /// </summary>
        /// <returns>GetHashCode is overridden to allow this object to be used in a hashtable like data structure and must be consistant with Equals().</returns>
        public override int GetHashCode()
        {
            // Uses the same six fields as Equals, so equal instances always get equal hash codes.
            return HashCodeUtility.CombineHashCodes(
                m_zeroBasedYear.GetHashCode(), 
                m_basePrecisionLength.GetHashCode(),
                Qualifier.GetHashCode(),
                Multiplier.GetHashCode(),
                Part.GetHashCode(),
                Modifier.GetHashCode());
        }

        /// <summary>
        /// Accepts a IDatePeriodVisitor for visiting each DatePeriodPoint subtype.
        /// Double dispatch is used to allow the IDatePeriodVisitor to implement different visiting
        /// behavior for each DatePeriodPoint subtype.
        /// </summary>
        /// <param name="visitor">The DatePeriodPoint visitor to visit this object.</param>
        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant(
                "CardinalYearPeriod: ZeroBasedYear:{0}, BasePrecisionLength:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}, Modifier:{5}",
                m_zeroBasedYear, m_basePrecisionLength, Qualifier, Multiplier, Part, Modifier);
        }

        /// <summary>
        /// Transform object based on supplied paramters.
        /// </summary>
        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength, newQualifier, newMultiplier, newPart, newModifier);
        }

        /// <param name="zeroBasedYear">Must be greater than or equal to zero.</param>
        /// <param name="basePrecisionLength">Only lengths of 1000, 100, and 10 are supported.</param>
        /// <returns>true if valid.</returns>
        internal static bool IsValidCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier)
        {
            // Note zeroBasedYear must be zero or greater.
            return DatePeriodPointSingleYear.IsValidYear(zeroBasedYear) && DatePeriodPointSingleYear.IsValidYear(zeroBasedYear + basePrecisionLength);
        }

        /// <summary>
        /// Attempts to create a cardinal year period point from the provided input point data.
        /// </summary>
        /// <returns>A newly constructed cardinal year range, otherwise returns null if the requirements were not met.</returns>
        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only year-unit data can become a cardinal period; any other unit returns null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Year)
            {
                return null;
            }

            DateReferenceYearQualifier qualifier;
            Int64 year;

            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out year, out qualifier);
            Int64 dataPrecisionLength = data.PrecisionLength;

            bool isCenturyCreated = false;
            Int64 baseYear = year;
            Int64 basePrecisionLength = dataPrecisionLength;
            DatePeriodPointMultiplier multiplier = DatePeriodPointMultiplier.None;
            int? part = null;

            // Lengths are tried from 1000 down. Each data length (L, 2L or L/2) matches only one
            // base L, so a misaligned start ends in null instead of falling back to a smaller
            // length.
            foreach (long pl in s_supportedBasePrecisionLengths)
            {
                basePrecisionLength = pl;

                if (dataPrecisionLength == basePrecisionLength || dataPrecisionLength == basePrecisionLength * 2)
                {
                    // Set before the alignment check; only used once a match breaks out of the
                    // loop.
                    multiplier = dataPrecisionLength == basePrecisionLength ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;

                    // AD starts must be a multiple of the base length, e.g. 1900 with length 100.
                    if (qualifier == DateReferenceYearQualifier.AD && year % basePrecisionLength == 0)
                    {
                        baseYear = year;
                        isCenturyCreated = true;
                        break;
                    }
                    else if (qualifier == DateReferenceYearQualifier.BC && (year + 1) % basePrecisionLength == 0)
                    {
                        // Inverse of the BC formula in ToPointData: BC year 199 with length 100
                        // gives zeroBasedYear 100.
                        baseYear = year + 1 - basePrecisionLength;
                        isCenturyCreated = true;
                        break;
                    }
                }
                else if (dataPrecisionLength == basePrecisionLength / 2)
                {
                    multiplier = DatePeriodPointMultiplier.Half;

                    if (qualifier == DateReferenceYearQualifier.AD && year % dataPrecisionLength == 0)
                    {
                        // An AD half aligned to the base length is part 1; otherwise it is part 2,
                        // one half later: 1950 with length 50 gives base 1900, part 2.
                        part = year % basePrecisionLength == 0 ? 1 : 2;
                        baseYear = year % basePrecisionLength == 0 ? year : year - dataPrecisionLength;
                        isCenturyCreated = true;
                        break;
                    }
                    else if (qualifier == DateReferenceYearQualifier.BC && (year + 1) % dataPrecisionLength == 0)
                    {
                        // BC year 149 with length 50 gives nextYear 50, which is not a multiple of
                        // 100, so part 2 with zeroBasedYear 100. BC year 199 gives part 1 with
                        // zeroBasedYear 100.
                        long nextYear = year + 1 - basePrecisionLength;
                        part = nextYear % basePrecisionLength == 0 ? 1 : 2;
                        baseYear = part == 1 ? nextYear : nextYear + dataPrecisionLength;
                        isCenturyCreated = true;
                        break;
                    }
                }
            }

            // Also reached for data lengths that match no supported form, e.g. 300.
            if (!isCenturyCreated)
            {
                return null;
            }

            return new DatePeriodPointCardinalYear(baseYear, basePrecisionLength, qualifier, multiplier, part, data.Modifier);
        }

        /// <summary>
        /// Attempts to create a correct size cardinal year from a given zero-based year and qualifier.
        /// </summary>
        /// <param name="zeroBasedYear">Must be greater than or equal to zero.</param>
        /// <returns>A newly constructed cardinal year period, otherwise returns null if the requirements were not met.</returns>
        internal static DatePeriodPointCardinalYear TryCreateFromZeroBasedYear(long zeroBasedYear, DateReferenceYearQualifier qualifier)
        {
            long? precisionLength = null;
            foreach (long pl in s_supportedBasePrecisionLengths)
            {
                // Takes the largest supported length that divides the year and keeps both ends
                // valid: 1900 gives 100, 1905 gives null. Zero divides by 1000, so it gets 1000
                // when that range is valid.
                if (IsValidCardinalYearPeriod(zeroBasedYear, pl, qualifier) && zeroBasedYear % pl == 0)
                {
                    precisionLength = pl;
                    break;
                }
            }

            if (precisionLength == null)
            {
                return null;
            }

            return new DatePeriodPointCardinalYear(zeroBasedYear, precisionLength.Value, qualifier);
        }

        /// <summary>
        /// Gets the actual precision length. The actual precision is calculated from the base precision and the multiplier.
        /// </summary>
        /// <returns>The actual precision length.</returns>
        private Int64 GetActualPrecisionLength()
        {
            return ConvertBaseToActualPrecisionLength(m_basePrecisionLength, Multiplier);
        }

        #region Fields

        private readonly Int64 m_zeroBasedYear;
        private readonly Int64 m_basePrecisionLength;

        /// <summary>
        /// Order matters: both lookups take the first match, so larger lengths win.
        /// </summary>
        private static readonly ReadOnlyCollection<long> s_supportedBasePrecisionLengths =
            ListUtility.CreateReadOnlyCollection(1000L, 100L, 10L);

        #endregion
    }
}
