/*
 * Models the period a date stands for. DatePeriod is an abstract root that visitors can accept.
 * DatePeriodPoint is an immutable point made of a year qualifier, a multiplier, an optional part
 * and a modifier. Each Convert method changes one aspect and builds the new instance through the
 * abstract ConvertTo, so subclasses create their own types. ConvertBaseToActualPrecisionLength
 * scales a base length by the multiplier.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
    public abstract class DatePeriod
    {
        internal abstract void Accept(IDatePeriodVisitor visitor);
    }

    /// <summary>
    /// A specific period of time, described by its year qualifier, multiplier, part and modifier.
    /// </summary>
    public abstract class DatePeriodPoint : DatePeriod, IEquatable<DatePeriodPoint>
    {
        #region static/factory methods

        /// <summary>
        /// A quarter is valid only from 1 to 4.
        /// </summary>
        public static bool IsValidQuarter(int quarter)
        {
            return quarter >= 1 && quarter <= 4;
        }

        /// <summary>
        /// A half is valid only as 1 or 2.
        /// </summary>
        public static bool IsValidHalf(int half)
        {
            return half >= 1 && half <= 2;
        }
        #endregion

        protected DatePeriodPoint(DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier,
            int? part, DateReferenceModifier modifier)
        {
            m_qualifier = qualifier;
            m_multiplier = multiplier;
            m_part = part;
            m_modifier = modifier;
        }

        public DateReferenceYearQualifier Qualifier
        {
            get { return m_qualifier; }
        }

        public DatePeriodPointMultiplier Multiplier
        {
            get { return m_multiplier; }
        }

        public int? Part
        {
            get { return m_part; }
        }

        public DateReferenceModifier Modifier
        {
            get { return m_modifier; }
        }

        public DatePeriodPoint ConvertToQualifier(DateReferenceYearQualifier newQualifier)
        {
            return ConvertTo(newQualifier, m_multiplier, m_part, m_modifier);
        }

        public DatePeriodPoint ConvertToModifier(DateReferenceModifier newModifier)
        {
            return ConvertTo(m_qualifier, m_multiplier, m_part, newModifier);
        }

        /// <summary>
        /// Rejects any half outside 1 and 2 with ArgumentException, then keeps the qualifier and
        /// modifier and switches to the Half multiplier.
        /// </summary>
        public DatePeriodPoint ConvertToHalfPeriod(int half)
        {
            if (half < 1 || half > 2)
                throw new ArgumentException(StringUtility.FormatInvariant("Invalid half value:{0}", half));

            return ConvertTo(m_qualifier, DatePeriodPointMultiplier.Half, half, m_modifier);
        }

        /// <summary>
        /// A doubled period has no part, so the part becomes null whatever it was before.
        /// </summary>
        public DatePeriodPoint ConvertToDoublePeriod()
        {
            return ConvertTo(m_qualifier, DatePeriodPointMultiplier.Double, null, m_modifier);
        }

        public abstract DatePeriodPoint GetNextPeriod();

        public abstract DateReferencePointData ToPointData();

        public abstract DatePeriodPoint GetBasePeriod();

        public abstract bool Equals(DatePeriodPoint other);

        protected abstract DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier,
            DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier);

        /// <summary>
        /// Uses integer arithmetic, so halving and quartering truncate. A base of 10 gives 20
        /// doubled, 5 halved and 2 quartered. A multiplier outside the four known values throws
        /// ArgumentException.
        /// </summary>
        protected static long ConvertBaseToActualPrecisionLength(long basePrecisionLength, DatePeriodPointMultiplier multiplier)
        {
            switch (multiplier)
            {
                case DatePeriodPointMultiplier.None:
                    return basePrecisionLength;
                case DatePeriodPointMultiplier.Double:
                    return basePrecisionLength*2;
                case DatePeriodPointMultiplier.Half:
                    return basePrecisionLength/2;
                case DatePeriodPointMultiplier.Quarter:
                    return basePrecisionLength/4;
                default:
                    throw new ArgumentException(StringUtility.FormatInvariant("Unknown multiplier: {0}", multiplier), "multiplier");
            }
        }

        private readonly DateReferenceYearQualifier m_qualifier;
        private readonly DatePeriodPointMultiplier m_multiplier;
        private readonly int? m_part;
        private readonly DateReferenceModifier m_modifier;
    }
}
