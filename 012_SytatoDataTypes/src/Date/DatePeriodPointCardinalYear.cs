using System;
using System.Collections.ObjectModel;

using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// A run of BasePrecisionLength years (from the supported 1000, 100 and 10) starting at
    /// ZeroBasedYear, counted away from the BC/AD boundary on the Qualifier's side. Double spans
    /// two runs, and Half splits one run into Part 1 and Part 2.
    /// </summary>
    public class DatePeriodPointCardinalYear : DatePeriodPoint, IEquatable<DatePeriodPointCardinalYear>
    {
        public DatePeriodPointCardinalYear(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier) :
            this(zeroBasedYear, basePrecisionLength, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceModifier.None)
        {
        }

        public DatePeriodPointCardinalYear(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier) :
            this(zeroBasedYear, basePrecisionLength, qualifier, multiplier, null, DateReferenceModifier.None)
        {
        }

        /// <summary>
        /// Rules: ZeroBasedYear is never negative, the base length is at least 2, Part is null, 1
        /// or 2, and Quarter is rejected. Other pairings of multiplier and part are not checked
        /// here.
        /// </summary>
        public DatePeriodPointCardinalYear(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceModifier modifier) :
            base(qualifier, multiplier, part, modifier)
        {
            if (zeroBasedYear < 0)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid zeroBasedYear:{0}", zeroBasedYear));

            if (basePrecisionLength <= 1)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid basePrecisionLength:{0}", basePrecisionLength));

            if (part != null && (part < 1 || part > 2))
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid part:{0}", part));

            if (multiplier == DatePeriodPointMultiplier.Quarter)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));

            m_zeroBasedYear = zeroBasedYear;
            m_basePrecisionLength = basePrecisionLength;
        }

        public long ZeroBasedYear { get { return m_zeroBasedYear; } }
        public long BasePrecisionLength { get { return m_basePrecisionLength; } }

        public override DatePeriodPoint GetNextPeriod()
        {
            DatePeriodPoint retPeriod = null;

            switch (Multiplier)
            {
                case DatePeriodPointMultiplier.None:
                case DatePeriodPointMultiplier.Double:
                    {
                        // BC years count toward the boundary, so stepping forward shrinks
                        // ZeroBasedYear there. Example: AD 10 with length 10 and no multiplier
                        // steps to AD 20, and BC 20 steps to BC 10.
                        long nextZeroBasedYear = (Qualifier == DateReferenceYearQualifier.AD) ? m_zeroBasedYear + GetActualPrecisionLength() : m_zeroBasedYear - GetActualPrecisionLength();
                        DateReferenceYearQualifier nextQualifier = Qualifier;

                        // now check for flip flop
                        if (nextZeroBasedYear < 0)
                        {
                            // Crossing below BC 0, the last BC run, switches to AD counted on
                            // from AD 0. Example: with length 10, BC 10 steps to BC 0, BC 0 to
                            // AD 0, and a BC 0 double to the AD 10 double.
                            nextZeroBasedYear = -nextZeroBasedYear - m_basePrecisionLength;
                            nextQualifier = DateReferenceYearQualifier.AD;
                        }

                        retPeriod = new DatePeriodPointCardinalYear(nextZeroBasedYear, m_basePrecisionLength,
                            nextQualifier,
                            this.Multiplier, this.Part, this.Modifier);
                    }
                    break;
                case DatePeriodPointMultiplier.Half:
                    // Part 1 moves to Part 2 of the same run. Any other Part, including null,
                    // leaves the result null.
                    if (Part == 1)
                    {
                        retPeriod = new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength,
                            this.Qualifier, this.Multiplier, (Part != null ? Part + 1 : null), this.Modifier);
                    }
                    else if (Part == 2)
                    {
                        // The second half advances by a whole base length into Part 1 of the next
                        // run. Crossing below BC 0 switches to AD 0, as above.
                        long nextYear = (Qualifier == DateReferenceYearQualifier.AD) ? m_zeroBasedYear + m_basePrecisionLength : m_zeroBasedYear - m_basePrecisionLength;
                        DateReferenceYearQualifier nextQualifier = Qualifier;
                        if (nextYear < 0)
                        {
                            nextYear = -nextYear - m_basePrecisionLength;
                            nextQualifier = DateReferenceYearQualifier.AD;
                        }

                        retPeriod = new DatePeriodPointCardinalYear(nextYear, m_basePrecisionLength, nextQualifier,
                            this.Multiplier, 1, this.Modifier);
                    }
                    break;
                default:
                    // The constructor refuses Quarter, so only a multiplier value not listed above
                    // reaches this.
                    throw new NotSupportedException(StringUtility.FormatInvariant("Multiplier not supported: {0}", Multiplier));
            }

            return retPeriod;
        }

        public override DateReferencePointData ToPointData()
        {
            // AD runs store their first year directly, and BC runs map to the most negative year
            // of the run. Example: BC 1500 with length 100 gives -1599. Part 2 then moves forward
            // by the actual precision length.
            long year = (Qualifier == DateReferenceYearQualifier.AD) ? m_zeroBasedYear : -(m_zeroBasedYear + m_basePrecisionLength - 1);
            if (Part != null && Part == 2)
            {
                year += GetActualPrecisionLength();
            }

            DateReferencePointData data = new DateReferencePointData
            {
                Year = year,
                PrecisionUnit = DateReferencePrecisionUnit.Year,
                PrecisionLength = GetActualPrecisionLength(),
                Modifier = Modifier,
            };

            return data;
        }

        public override DatePeriodPoint GetBasePeriod()
        {
            // Drops the multiplier and part, so a half or a double maps back to its whole single
            // run.
            return new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength, this.Qualifier,
                DatePeriodPointMultiplier.None, null, this.Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointCardinalYear) && Equals((DatePeriodPointCardinalYear)obj);
        }

        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointCardinalYear) && Equals((DatePeriodPointCardinalYear)other);
        }

        /// <summary>
        /// Compares all six fields. GetHashCode combines the same six, and both must change
        /// together.
        /// </summary>
        public bool Equals(DatePeriodPointCardinalYear other)
        {
            return other != null &&
                m_zeroBasedYear == other.m_zeroBasedYear &&
                m_basePrecisionLength == other.m_basePrecisionLength &&
                this.Qualifier == other.Qualifier &&
                this.Multiplier == other.Multiplier && this.Part == other.Part && this.Modifier == other.Modifier;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_zeroBasedYear.GetHashCode(),
                m_basePrecisionLength.GetHashCode(),
                this.Qualifier.GetHashCode(), this.Multiplier.GetHashCode(), this.Part.GetHashCode(), this.Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("CardinalYearPeriod: ZeroBasedYear:{0}, BasePrecisionLength:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}, Modifier:{5}",
                m_zeroBasedYear, m_basePrecisionLength, this.Qualifier, this.Multiplier, this.Part, this.Modifier);
        }

        /// <summary>
        /// Keeps the year and the base length. The constructor re-checks the new combination and
        /// throws on Quarter or a bad part.
        /// </summary>
        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointCardinalYear(m_zeroBasedYear, m_basePrecisionLength,
                newQualifier, newMultiplier, newPart, newModifier);
        }

        internal static bool IsValidCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength, DateReferenceYearQualifier qualifier)
        {
            // Both the first year and the year one base length past it must be valid years.
            return DatePeriodPointSingleYear.IsValidYear(zeroBasedYear) &&
                DatePeriodPointSingleYear.IsValidYear((zeroBasedYear + basePrecisionLength)); // not bounding check
        }

        /// <summary>Attempts to create an instance indicating it represents a cardinal year _if and only if_ it meets certain criteria</summary>
        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            // Only Year precision can describe a cardinal year, so anything else returns null.
            if (data.PrecisionUnit != DateReferencePrecisionUnit.Year)
                return null;

            DateReferenceYearQualifier qualifier;
            long zeroBasedYear;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out zeroBasedYear, out qualifier);

            long precisionLength = data.PrecisionLength;
            bool success = false;

            long finalYear = zeroBasedYear;

            long basePrecisionLength = precisionLength;
            DatePeriodPointMultiplier multiplier = DatePeriodPointMultiplier.None;
            int? part = null;

            // Each candidate overwrites basePrecisionLength and multiplier, so they only mean
            // something once success is set. No precision length matches two candidates, because
            // the exact, double and half values of 1000, 100 and 10 are all distinct.
            foreach (var bpl in s_supportedBasePrecisionLengths)
            {
                // search for either exact length match (in the case of None multiplier) or
                // double the length match (in the case of Double multiplier)
                basePrecisionLength = bpl;
                if (precisionLength == basePrecisionLength || precisionLength == basePrecisionLength * 2)
                {
                    multiplier = (precisionLength == basePrecisionLength) ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;

                    // found matching precisionLength, need to adjust the base year, currently has been mapped by year unit
                    // 1600AD -> 1-(x * r) AD, for some valid r
                    if (qualifier == DateReferenceYearQualifier.AD && (zeroBasedYear % basePrecisionLength == 0))
                    {
                        // AD needs a start on a multiple of the base. Example: AD 1600 with length
                        // 100 gives None at 1600, and with length 200 it gives Double of 100 at
                        // 1600.
                        finalYear = zeroBasedYear; // 1-(x * r) is the beginning of some 2 * r length
                        success = true;
                        break;
                    }
                    // 1600AD -> 1-(x * r) + (-2* r) BC, for some valid r
                    else if (qualifier == DateReferenceYearQualifier.BC && (zeroBasedYear + 1) % basePrecisionLength == 0)
                    {
                        // BC data points at the far end of the run, one less than a multiple of
                        // the base. Example: BC 1599 with length 100 gives finalYear 1500, which
                        // ToPointData turns back into -1599.
                        finalYear = zeroBasedYear + 1 - basePrecisionLength; // map to correct 1-(x * r) + (-2* r) BC
                        success = true;
                        break;
                    }
                }
                else if (precisionLength == basePrecisionLength / 2)
                {
                    multiplier = DatePeriodPointMultiplier.Half;

                    // found matching precisionLength, need to adjust the base year, currently has been mapped by year unit
                    // 1600AD -> 1-(x * r) AD, for some valid r
                    if (qualifier == DateReferenceYearQualifier.AD && zeroBasedYear % precisionLength == 0)
                    {
                        // Example: AD 1650 with length 50 matches half of 100. Since 1650 is not a
                        // multiple of 100, this gives Part 2 and finalYear 1600.
                        part = ((zeroBasedYear % basePrecisionLength == 0) ? 1 : 2);
                        finalYear = (zeroBasedYear % basePrecisionLength == 0) ? zeroBasedYear : zeroBasedYear - precisionLength;
                        success = true;
                        break;
                    }
                    // 1600AD -> 1-(x * r) + (-r) BC, for some valid r
                    else if (qualifier == DateReferenceYearQualifier.BC && (zeroBasedYear + 1) % precisionLength == 0)
                    {
                        // Rebase to the start of the run before choosing the part. Example: BC
                        // 1549 with length 50 gives adjustedYear 1450, Part 2 and finalYear 1500.
                        // BC 1599 gives adjustedYear 1500, Part 1 and finalYear 1500.
                        long adjustedYear = zeroBasedYear + 1 - basePrecisionLength;
                        part = adjustedYear % basePrecisionLength == 0 ? 1 : 2;
                        finalYear = adjustedYear + ((part == 1) ? 0 : precisionLength);
                        success = true;
                        break;
                    }
                }
            }

            if (!success)
            {
                return null;
            }

            return new DatePeriodPointCardinalYear(finalYear, basePrecisionLength,
                qualifier, multiplier, part, data.Modifier);
        }

        /// <summary>from a zero based year meant to reflect a cardinal year, create a valid Cardinal Year Period</summary>
        /// <remarks>
        /// for example, our CardinalYear, numbered 2 represents 11-20 A.D., our internal representation of 2 is
        ///   10 (not 11!).
        /// zero based year would be 10, basePrecisionLength 10
        /// other examples: 100 -> CardinalYear index 10, since its the first decade representing 110-200 A.D., our
        ///   internal representation is 100. zeroBasedYear = 100, basePrecisionLength = 100.
        /// internal representation of X hundreds is 100, internal representation of Y millennia is 1000
        /// </remarks>
        internal static DatePeriodPointCardinalYear TryCreateFromZeroBasedYear(long zeroBasedYear, DateReferenceYearQualifier qualifier)
        {
            // Picks the largest supported length that divides the year and keeps the run valid.
            // Example: 2000 gives 1000, 1600 gives 100 and 1610 gives 10. A year that is not a
            // multiple of 10 returns null.
            long? basePrecisionLength = null;
            foreach (var bpl in s_supportedBasePrecisionLengths)
            {
                if (IsValidCardinalYearPeriod(zeroBasedYear, bpl, qualifier) && (zeroBasedYear % bpl == 0))
                {
                    basePrecisionLength = bpl;
                    break;
                }
            }

            if (basePrecisionLength == null)
                return null; // not a valid Zero Based Year

            return new DatePeriodPointCardinalYear(zeroBasedYear, (long)basePrecisionLength, qualifier);
        }

        #region private functions

        private long GetActualPrecisionLength()
        {
            return DatePeriodPoint.ConvertBaseToActualPrecisionLength(m_basePrecisionLength, Multiplier);
        }

        #endregion // private functions

        #region private variables

        private readonly long m_zeroBasedYear;
        private readonly long m_basePrecisionLength;
        /// <summary>
        /// Largest first. TryCreateFromZeroBasedYear relies on this order to prefer the widest run.
        /// </summary>
        private static readonly ReadOnlyCollection<long> s_supportedBasePrecisionLengths = ListUtility.CreateReadOnlyCollection<long>(1000, 100, 10);

        #endregion // private variables
    }
}
