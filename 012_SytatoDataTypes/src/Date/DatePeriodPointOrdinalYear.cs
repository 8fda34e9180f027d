/*
 * Represents a numbered millennium or century as a date period point, with ordinals counted away
 * from the era boundary. The ordinal and a base length give a start year. TryCreateFromPointData
 * only produces a base of 1000 or 100. The inherited multiplier either widens the span to two
 * bases or halves it, with a part of 1 or 2. TryCreateFromPointData reads year-precision
 * DateReferencePointData into such a point, ToPointData writes one back, and GetNextPeriod steps
 * forward in time, crossing from BC to AD. Equality and the hash cover ordinal, base length,
 * qualifier, multiplier, part and modifier.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public class DatePeriodPointOrdinalYear : DatePeriodPoint,IEquatable<DatePeriodPointOrdinalYear>
    {
        private readonly int m_ordinal;
        private readonly long m_basePrecisionLength;

        public DatePeriodPointOrdinalYear(int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
            : this(ordinal, basePrecisionLength, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceModifier.None)
        {
        }
        public DatePeriodPointOrdinalYear(int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceModifier modifier)
            : base(qualifier, multiplier, part, modifier)
        {
            // Ordinals start at 1 in both eras, so zero or negative values never reach
            // ConvertOrdinalToSignedYear.
            if (ordinal <= 0)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid ordinal:{0}", ordinal));
            }
            // The base length must exceed one year; the constructor accepts any larger value,
            // though TryCreateFromPointData only produces 1000 or 100.
            if (basePrecisionLength <= 1L)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid basePrecisionLength:{0}", basePrecisionLength));
            }
            // Quarter is refused here, which leaves None, Double and Half as the multipliers
            // GetNextPeriod steps through.
            if (multiplier == DatePeriodPointMultiplier.Quarter)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid multiplier:{0}", multiplier));
            }
            // A null part passes this check because lifted comparisons with null are false; a
            // present part must be 1 or 2.
            if(part < 1 || part > 2)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid part:{0}", part));
            }

            m_ordinal = ordinal;
            m_basePrecisionLength = basePrecisionLength;
        }

        public int Ordinal { get { return m_ordinal; } }
        public long BasePrecisionLength { get { return m_basePrecisionLength; } }

        /// <summary>
        /// Builds the next span of the same size. None and Double move the ordinal by one or two.
        /// Half turns part 1 into part 2 in place, and part 2 into part 1 of the next ordinal.
        /// </summary>
        public override DatePeriodPoint GetNextPeriod()
        {
            var newQualifier = Qualifier;
            var newOrdinal = m_ordinal;
            var newPart = Part;
            if(((Multiplier == DatePeriodPointMultiplier.None)||(Multiplier == DatePeriodPointMultiplier.Double))
               ||(Multiplier == DatePeriodPointMultiplier.Half && Part == 2))
            {
                // In BC, ordinals grow into the past, so moving forward in time decreases them.
                var move = (Qualifier == DateReferenceYearQualifier.AD) ? 1 : -1;
                if (Multiplier == DatePeriodPointMultiplier.Double) move *= 2;

                newOrdinal += move;
                // Reaching zero or below means the step crossed into AD; ordinal 1 BC with move -1
                // gives 0, which becomes -0 + 1 = ordinal 1 AD.
                if (newOrdinal <= 0)
                {
                    newOrdinal = -newOrdinal + 1;
                    newQualifier = DateReferenceYearQualifier.AD;
                }
                if (Multiplier == DatePeriodPointMultiplier.Half && Part == 2)
                {
                    newPart = 1;
                }
            }
            else if (Multiplier == DatePeriodPointMultiplier.Half && Part == 1)
            {
                newPart = Part + 1;
            }

            return new DatePeriodPointOrdinalYear(newOrdinal, m_basePrecisionLength, newQualifier, Multiplier, newPart, Modifier);
        }

        /// <summary>
        /// Produces year-unit data whose Year is the signed start year and whose length is the
        /// actual length for the current multiplier.
        /// </summary>
        public override DateReferencePointData ToPointData()
        {
            var precisionLength = GetActualPrecisionLength();

            long signedYear = ConvertOrdinalToSignedYear(m_ordinal, m_basePrecisionLength, Qualifier);
            // The second part starts one actual precision length after the ordinal's own start.
            if(Part == 2) signedYear += precisionLength;

            return new DateReferencePointData
            {
                Year = signedYear,
                PrecisionLength = precisionLength,
                PrecisionUnit = DateReferencePrecisionUnit.Year,
                Modifier = Modifier,
            };
        }

        /// <summary>
        /// Drops multiplier and part but keeps ordinal, base length, qualifier and modifier.
        /// </summary>
        public override DatePeriodPoint GetBasePeriod()
        {
            return new DatePeriodPointOrdinalYear(m_ordinal, m_basePrecisionLength, Qualifier, DatePeriodPointMultiplier.None, null, Modifier);
        }

        public override bool Equals(object obj)
        {
            return (obj is DatePeriodPointOrdinalYear) && Equals((DatePeriodPointOrdinalYear) obj);
        }
        public override bool Equals(DatePeriodPoint other)
        {
            return (other is DatePeriodPointOrdinalYear) && Equals((DatePeriodPointOrdinalYear) other);
        }
        /// <summary>
        /// Two points are equal only when every field that GetHashCode combines matches, which
        /// keeps equality and hashing consistent.
        /// </summary>
        public bool Equals(DatePeriodPointOrdinalYear other)
        {
            return (other != null)
                && (m_ordinal == other.m_ordinal)
                && (m_basePrecisionLength == other.m_basePrecisionLength)
                && (Qualifier == other.Qualifier)
                && (Multiplier == other.Multiplier)
                && (Part == other.Part)
                && (Modifier == other.Modifier);
        }
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(m_ordinal, m_basePrecisionLength.GetHashCode(), Qualifier.GetHashCode(), Multiplier.GetHashCode(), Part.GetHashCode(), Modifier.GetHashCode());
        }

        internal override void Accept(IDatePeriodVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return StringUtility.FormatInvariant("OrdinalYearPeriod: Ordinal:{0}, BasePrecisionLength:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}", m_ordinal, m_basePrecisionLength, Qualifier, Multiplier, Part);
        }

        /// <summary>
        /// Rebuilds with the same ordinal and base length, so the constructor's checks also apply
        /// to the new multiplier and part; a Quarter target throws.
        /// </summary>
        protected override DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
        {
            return new DatePeriodPointOrdinalYear(m_ordinal, m_basePrecisionLength, newQualifier, newMultiplier, newPart, newModifier);
        }

        /// <summary>
        /// Valid when the converted signed start year is not zero.
        /// </summary>
        internal static bool IsValidOrdinalYearPeriod(int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
        {
            return DatePeriodPointSingleYear.IsValidYear(ConvertOrdinalToSignedYear(ordinal, basePrecisionLength, qualifier));
        }

        /// <summary>
        /// Searches the supported bases for one whose length, double length or half length equals
        /// the data's length and whose start year lines up with the data's year. Returns null when
        /// nothing fits or the unit is not years.
        /// </summary>
        internal static DatePeriodPoint TryCreateFromPointData(DateReferencePointData data)
        {
            if(data.PrecisionUnit != DateReferencePrecisionUnit.Year) return null;

            DateReferenceYearQualifier qualifier;
            long yearWithoutSign;
            DatePeriodPointSingleYear.GetYearAndQualifierFromPointData(data, out yearWithoutSign, out qualifier);

            var dataPrecisionLength = data.PrecisionLength;
            var found = false;
            var ordinal = 0;
            var basePrecisionLength = dataPrecisionLength;
            var multiplier = DatePeriodPointMultiplier.None;
            int? part = null;
            // The candidate lengths for base 1000 (1000, 2000, 500) and for base 100 (100, 200,
            // 50) never overlap, so at most one base can be selected for a given length.
            foreach(var supportedBasePrecisionLength in s_supportedBasePrecisionLengths)
            {
                basePrecisionLength = supportedBasePrecisionLength;
                var selected = false;
                if(dataPrecisionLength == basePrecisionLength)
                {
                    selected = true;
                }
                else if(dataPrecisionLength == basePrecisionLength * 2)
                {
                    selected = true;
                }

                if(selected)
                {
                    multiplier = dataPrecisionLength == basePrecisionLength ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;

                    // AD spans start at years 1, base + 1, 2·base + 1 and so on; e.g. year 1901
                    // with length 100 gives 1900 / 100 + 1 = ordinal 20.
                    if (qualifier == DateReferenceYearQualifier.AD && (yearWithoutSign - 1) % basePrecisionLength == 0)
                    {
                        ordinal = (int) ((yearWithoutSign - 1)/basePrecisionLength) + 1;
                        found = true;
                        break;
                    }
                    // BC spans start at multiples of the base; e.g. year 300 BC with length 100
                    // gives ordinal 3.
                    if (qualifier == DateReferenceYearQualifier.BC && (yearWithoutSign%basePrecisionLength == 0))
                    {
                        ordinal = (int) (yearWithoutSign/basePrecisionLength);
                        found = true;
                        break;
                    }
                }
                else if(dataPrecisionLength == (basePrecisionLength/2))
                {
                    multiplier = DatePeriodPointMultiplier.Half;
                    // A half span must start on a multiple of the half length counted from year 1;
                    // a start on a full base boundary is part 1, otherwise part 2.
                    if (qualifier == DateReferenceYearQualifier.AD
                        && ((yearWithoutSign - 1)%dataPrecisionLength == 0))
                    {
                        part = ((yearWithoutSign - 1)%basePrecisionLength == 0) ? 1 : 2;
                        // For part 2 the half length is stepped back before dividing; e.g. year
                        // 1501 with length 500 under base 1000 gives part 2 and ordinal (1501 -
                        // 500 - 1) / 1000 + 1 = 2.
                        ordinal = (((yearWithoutSign - 1) % basePrecisionLength == 0) || (part == 1)) ? (int) ((yearWithoutSign - 1)/basePrecisionLength) + 1 : (int) ((yearWithoutSign - dataPrecisionLength - 1)/basePrecisionLength) + 1;
                        found = true;
                        break;
                    }
                    if (qualifier == DateReferenceYearQualifier.BC && (yearWithoutSign%dataPrecisionLength == 0))
                    {
                        part = (yearWithoutSign%basePrecisionLength == 0) ? 1 : 2;
                        // For BC part 2 the half length is added before dividing; e.g. 500 BC with
                        // length 500 gives part 2 and ordinal (500 + 500) / 1000 = 1.
                        ordinal = (((yearWithoutSign % basePrecisionLength == 0) || (part == 1)) ? (int) (yearWithoutSign/basePrecisionLength) : (int) ((yearWithoutSign + dataPrecisionLength)/basePrecisionLength));
                        found = true;
                        break;
                    }
                }
            }

            if(!found) return null;

            return new DatePeriodPointOrdinalYear(ordinal, basePrecisionLength, qualifier, multiplier, part, data.Modifier);
        }

        /// <summary>
        /// AD ordinal n starts at (n - 1)·base + 1 and BC ordinal n at -(n·base); e.g. with base
        /// 1000, ordinal 2 AD gives 1001 and ordinal 1 BC gives -1000.
        /// </summary>
        private static long ConvertOrdinalToSignedYear(int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
        {
            return (qualifier == DateReferenceYearQualifier.AD)
                ? ((ordinal - 1) * basePrecisionLength + 1)
                : -(ordinal * basePrecisionLength);
        }

        /// <summary>
        /// Delegates to the base-class conversion, so Double and Half change the length used by
        /// ToPointData.
        /// </summary>
        private long GetActualPrecisionLength()
        {
            return ConvertBaseToActualPrecisionLength(m_basePrecisionLength, Multiplier);
        }

        /// <summary>
        /// The bases TryCreateFromPointData tries, in this order.
        /// </summary>
        private static readonly ReadOnlyCollection<long> s_supportedBasePrecisionLengths = ListUtility.CreateReadOnlyCollection(new long[] { 1000L, 100L });
    }
}
