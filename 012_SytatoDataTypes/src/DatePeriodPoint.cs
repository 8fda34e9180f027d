/*
 * Abstract base for period points that hold a year qualifier, a multiplier, an optional part
 * number and a modifier, all fixed at construction. Each ConvertTo method copies the current
 * values, swaps in one or two of them and passes them to the subclass's ConvertTo, so it returns a
 * new instance and leaves this one unchanged. Subclasses supply the next period, the base period
 * and the point data that ToPoint wraps in a DateReferencePoint. The static helpers convert
 * precision lengths between multiplied and base form.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    namespace Date
    {
        public abstract class DatePeriodPoint : DatePeriod, IEquatable<DatePeriodPoint>
        {
            private readonly DateReferenceYearQualifier m_qualifier;
            private readonly DatePeriodPointMultiplier m_multiplier;
            private readonly int? m_part;
            private readonly DateReferenceModifier m_modifier;

            /// <summary>
            /// Plain form with no multiplier, no part and no modifier.
            /// </summary>
            protected DatePeriodPoint(DateReferenceYearQualifier qualifier)
                : this(qualifier, DatePeriodPointMultiplier.None, null, DateReferenceModifier.None)
            {
            }

            protected DatePeriodPoint(DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier,
                                      int? part, DateReferenceModifier modifier)
            {
                m_qualifier = qualifier;
                m_multiplier = multiplier;
                m_part = part;
                m_modifier = modifier;
            }

            /// <summary>
            /// Range check for quarter numbers, 1 to 4 inclusive.
            /// </summary>
            public static bool IsValidQuarter(int quarter)
            {
                return quarter >= 1 && quarter <= 4;
            }

            /// <summary>
            /// Range check for half numbers, 1 or 2.
            /// </summary>
            public static bool IsValidHalf(int half)
            {
                return half >= 1 && half <= 2;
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

            /// <summary>
            /// Keeps multiplier, part and modifier, and changes only the qualifier.
            /// </summary>
            public DatePeriodPoint ConvertToQualifier(DateReferenceYearQualifier newQualifier)
            {
                return ConvertTo(newQualifier, m_multiplier, m_part, m_modifier);
            }

            public DatePeriodPoint ConvertToModifier(DateReferenceModifier newModifier)
            {
                return ConvertTo(m_qualifier, m_multiplier, m_part, newModifier);
            }

            /// <summary>
            /// A half number outside 1 to 2 throws ArgumentException. Otherwise the result has
            /// multiplier Half with that number as its part, and keeps qualifier and modifier.
            /// </summary>
            public DatePeriodPoint ConvertToHalfPeriod(int half)
            {
                if (half < 1 || half > 2)
                {
                    throw new ArgumentException(StringUtility.FormatInvariant("Invalid half value:{0}", half));
                }

                return ConvertTo(m_qualifier, DatePeriodPointMultiplier.Half, half, m_modifier);
            }

            /// <summary>
            /// Sets multiplier Double and clears the part.
            /// </summary>
            public DatePeriodPoint ConvertToDoublePeriod()
            {
                return ConvertTo(m_qualifier, DatePeriodPointMultiplier.Double, null, m_modifier);
            }

            /// <summary>
            /// The DateReferencePoint constructor validates the data from ToPointData and throws
            /// FormatException if it is not a valid point.
            /// </summary>
            public DateReferencePoint ToPoint(DateDataType dataType)
            {
                return new DateReferencePoint(dataType, ToPointData());
            }

            public abstract DatePeriodPoint GetNextPeriod();

            public abstract DateReferencePointData ToPointData();

            public abstract DatePeriodPoint GetBasePeriod();

            public abstract bool Equals(DatePeriodPoint other);

            /// <summary>
            /// Subclasses build a new instance of their own type from these four values.
            /// </summary>
            protected abstract DatePeriodPoint ConvertTo(DateReferenceYearQualifier newQualifier,
                                                         DatePeriodPointMultiplier newMultiplier, int? newPart,
                                                         DateReferenceModifier newModifier);

            /// <summary>
            /// Maps a length counted in multiplied periods back to base periods. Double halves it,
            /// Half doubles it and Quarter multiplies it by 4, so Half with 3 gives 6. Any other
            /// multiplier throws ArgumentException.
            /// </summary>
            protected static long ConvertActualToBasePrecisionLength(long actualPrecisionLength,
                                                                     DatePeriodPointMultiplier multiplier)
            {
                switch (multiplier)
                {
                    case DatePeriodPointMultiplier.None:
                        return actualPrecisionLength;

                    case DatePeriodPointMultiplier.Double:
                        return actualPrecisionLength/2;

                    case DatePeriodPointMultiplier.Half:
                        return actualPrecisionLength*2;

                    case DatePeriodPointMultiplier.Quarter:
                        return actualPrecisionLength*4;

                    default:
                        throw new ArgumentException(StringUtility.FormatInvariant("Unknown multiplier: {0}", multiplier),
                                                    "multiplier");
                }
            }

            /// <summary>
            /// Inverse of ConvertActualToBasePrecisionLength, using integer division. Base 10 under
            /// Quarter gives 2, which converts back to 8, so a round trip is exact only when the
            /// base divides evenly. Base 10 under Double gives 20 and converts back to 10.
            /// </summary>
            protected static long ConvertBaseToActualPrecisionLength(long basePrecisionLength,
                                                                     DatePeriodPointMultiplier multiplier)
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
                        throw new ArgumentException(StringUtility.FormatInvariant("Unknown multiplier: {0}", multiplier),
                                                    "multiplier");
                }
            }
        }
    }
}
