/*
 * Represents a span of years counted by ordinal, such as the 20th century or the 3rd millennium
 * BC, as a period point that can be stepped forward and converted to and from
 * DateReferencePointData. An ordinal and a base length of 1000 or 100 map to a signed start year,
 * and a multiplier selects the whole span, a double span or one of two halves.
 * TryCreateFromPointData inverts ToPointData by trying each supported base length against the
 * data's precision and year alignment, returning null when none fits.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
	public class DatePeriodPointOrdinalYear: DatePeriodPoint, IEquatable<DatePeriodPointOrdinalYear>
	{
		/// <summary>
		/// One-based count of base-length spans from the AD/BC boundary, counted away from it in
		/// each direction.
		/// </summary>
		private readonly int m_ordinal;
		/// <summary>
		/// Length in years of one undoubled, unhalved span; TryCreateFromPointData only produces
		/// 1000 or 100.
		/// </summary>
		private readonly long m_basePrecisionLength;

		public DatePeriodPointOrdinalYear (int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
			: this (ordinal, basePrecisionLength, qualifier, DatePeriodPointMultiplier.None, null, DateReferenceModifier.None)
		{
		}

		public DatePeriodPointOrdinalYear (int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier, DatePeriodPointMultiplier multiplier, int? part, DateReferenceModifier modifier)
			: base (qualifier, multiplier, part, modifier)
		{
			// A null part passes the part check because lifted comparisons with null are false, so
			// only Half points carry a part.
			if (ordinal <= 0)
				throw new ArgumentException (StringUtility.FormatInvariant ("Invalid ordinal:{0}", ordinal));
			if (basePrecisionLength <= 1)
				throw new ArgumentException (StringUtility.FormatInvariant ("Invalid basePrecisionLength:{0}", basePrecisionLength));
			if (multiplier == DatePeriodPointMultiplier.Quarter)
				throw new ArgumentException (StringUtility.FormatInvariant ("Invalid multiplier:{0}", multiplier));
			if (part < 1 || part > 2)
				throw new ArgumentException (StringUtility.FormatInvariant ("Invalid part:{0}", part));

			this.m_ordinal = ordinal;
			this.m_basePrecisionLength = basePrecisionLength;
		}

		public int Ordinal
		{
			get { return m_ordinal; }
		}

		public long BasePrecisionLength
		{
			get { return m_basePrecisionLength; }
		}

		/// <summary>
		/// AD steps the ordinal up and BC steps it down, since later BC spans have smaller
		/// ordinals; Double moves two spans at once.
		/// </summary>
		public override DatePeriodPoint GetNextPeriod ()
		{
			DateReferenceYearQualifier nextQualifier = this.Qualifier;
			int nextOrdinal = m_ordinal;
			int? nextPart = Part;
			if (Multiplier == DatePeriodPointMultiplier.None || Multiplier == DatePeriodPointMultiplier.Double || (Multiplier == DatePeriodPointMultiplier.Half && Part == 2))
			{
				int delta = (this.Qualifier == DateReferenceYearQualifier.AD ? 1 : -1);
				if (Multiplier == DatePeriodPointMultiplier.Double)
					delta *= 2;
				nextOrdinal += delta;
				// There is no ordinal zero, so stepping past 1 BC lands in AD: ordinal 1 BC gives
				// 0, which becomes 1 AD; Double from 1 BC gives -1, which becomes 2 AD.
				if (nextOrdinal <= 0)
				{
					nextOrdinal = -nextOrdinal + 1;
					nextQualifier = DateReferenceYearQualifier.AD;
				}
				if (Multiplier == DatePeriodPointMultiplier.Half && Part == 2)
					nextPart = 1;
			}
			else if (Multiplier == DatePeriodPointMultiplier.Half)
			{
				// The first half advances to the second half of the same span without changing the
				// ordinal.
				if (Part == 1)
				{
					nextPart = Part + 1;
				}
			}
			return new DatePeriodPointOrdinalYear (nextOrdinal, m_basePrecisionLength, nextQualifier, Multiplier, nextPart, Modifier);
		}

		/// <summary>
		/// Starts from the span's signed first year and, for the second half, shifts by the actual
		/// precision length, which TryCreateFromPointData pairs with half the base for Half.
		/// </summary>
		public override DateReferencePointData ToPointData ()
		{
			long precisionLength = GetActualPrecisionLength ();
			long year = ConvertOrdinalToSignedYear(m_ordinal, m_basePrecisionLength, this.Qualifier);
			// With ordinal 3 BC, base 100 and Half part 2, the year is -300 + 50 = -250.
			if (Part == 2)
				year += precisionLength;
			return new DateReferencePointData {
				Year = year,
				PrecisionLength = precisionLength,
				PrecisionUnit = DateReferencePrecisionUnit.Year,
				Modifier = this.Modifier
			};
		}

		public override DatePeriodPoint GetBasePeriod ()
		{
			// Keeps the ordinal, qualifier and modifier but drops the multiplier and part, giving
			// the whole single span.
			return new DatePeriodPointOrdinalYear (m_ordinal, m_basePrecisionLength, this.Qualifier, DatePeriodPointMultiplier.None, null, Modifier);
		}

		public override bool Equals (object obj)
		{
			return obj is DatePeriodPointOrdinalYear && Equals ((DatePeriodPointOrdinalYear) obj);
		}

		public override bool Equals (DatePeriodPoint other)
		{
			return other is DatePeriodPointOrdinalYear && Equals ((DatePeriodPointOrdinalYear) other);
		}

		public bool Equals (DatePeriodPointOrdinalYear other)
		{
			// Part is compared as a nullable, so two points with no part are equal in that field.
			return other != null &&
				m_ordinal == other.m_ordinal &&
				m_basePrecisionLength == other.m_basePrecisionLength &&
				this.Qualifier == other.Qualifier &&
				this.Multiplier == other.Multiplier &&
				this.Part == other.Part &&
				this.Modifier == other.Modifier;
		}

		public override int GetHashCode ()
		{
			// Part.GetHashCode returns 0 when Part is null.
			return HashCodeUtility.CombineHashCodes (m_ordinal, m_basePrecisionLength.GetHashCode (), Qualifier.GetHashCode (), Multiplier.GetHashCode (), Part.GetHashCode (), Modifier.GetHashCode ());
		}

		internal override void Accept (IDatePeriodVisitor visitor)
		{
			visitor.Visit (this);
		}

		public override string ToString ()
		{
			return StringUtility.FormatInvariant ("OrdinalYearPeriod: Ordinal:{0}, BasePrecisionLength:{1}, Qualifier:{2}, Multiplier:{3}, Part:{4}",
				m_ordinal, m_basePrecisionLength, Qualifier, Multiplier, Part);
		}

		/// <summary>
		/// Reruns the constructor checks, so a Quarter multiplier or an out-of-range part throws
		/// here.
		/// </summary>
		protected override DatePeriodPoint ConvertTo (DateReferenceYearQualifier newQualifier, DatePeriodPointMultiplier newMultiplier, int? newPart, DateReferenceModifier newModifier)
		{
			return new DatePeriodPointOrdinalYear (m_ordinal, m_basePrecisionLength, newQualifier, newMultiplier, newPart, newModifier);
		}

		internal static bool IsValidOrdinalYearPeriod (int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
		{
			return DatePeriodPointSingleYear.IsValidYear (ConvertOrdinalToSignedYear (ordinal, basePrecisionLength, qualifier));
		}

		internal static DatePeriodPoint TryCreateFromPointData (DateReferencePointData data)
		{
			// Only year-precision data can describe an ordinal year span.
			if (data.PrecisionUnit != DateReferencePrecisionUnit.Year)
				return null;

			DateReferenceYearQualifier qualifier;
			long year;
			DatePeriodPointSingleYear.GetYearAndQualifierFromPointData (data, out year, out qualifier);

			long precisionLength = data.PrecisionLength;
			bool found = false;
			int ordinal = 0;

			// Need to check doubles before the actual values in case the precision is the same
			// because the doubles will technically take precedence.
			long basePrecisionLength = precisionLength;
			DatePeriodPointMultiplier multiplier = DatePeriodPointMultiplier.None;
			int? part = null;
			// Each base is tried in turn; if the year is not aligned to it, the loop moves to the
			// next base and the multiplier set here is overwritten or ignored.
			foreach (long supportedBasePrecision in s_supportedBasePrecisionLengths)
			{
				basePrecisionLength = supportedBasePrecision;
				bool basePrecisionMatchesYear;
				if (precisionLength == basePrecisionLength || precisionLength == basePrecisionLength * 2)
				{
					multiplier = (precisionLength == basePrecisionLength) ? DatePeriodPointMultiplier.None : DatePeriodPointMultiplier.Double;
					// AD spans start one year after a multiple of the base, e.g. 1901 for base
					// 100; BC spans start at an exact multiple, e.g. 300.
					basePrecisionMatchesYear = ((qualifier == DateReferenceYearQualifier.AD && (year - 1) % basePrecisionLength == 0) || (qualifier == DateReferenceYearQualifier.BC && year % basePrecisionLength == 0));
					if (basePrecisionMatchesYear)
					{
						// bc yyyyy      --> BC:
						// ad yyyyy + 1  --> AD:((yyyyy - 1 + 1m - 1) / 1m) + 1    (yyyyy -1 + m - 1) % m == 0
						ordinal = (qualifier == DateReferenceYearQualifier.AD) ? ((int)((year - 1) / basePrecisionLength) + 1) : ((int)(year / basePrecisionLength));
						found = true;
						break;
					}
				}
				else if (precisionLength == basePrecisionLength / 2)
				{
					multiplier = DatePeriodPointMultiplier.Half;
					// The half is aligned to its own length, so year 1951 AD with precision 50
					// passes because 1950 % 50 == 0.
					basePrecisionMatchesYear = ((qualifier == DateReferenceYearQualifier.AD && (year - 1) % precisionLength == 0) || (qualifier == DateReferenceYearQualifier.BC && year % precisionLength == 0));
					if (basePrecisionMatchesYear)
					{
						if (qualifier == DateReferenceYearQualifier.AD)
						{
							// ad yyyyy + 1  --> AD:((yyyyy - 1 + .5m - 1) / 1m) + 1    (yyyyy -1 + m - .5) % m == 0
							part = (((year - 1) % basePrecisionLength == 0) ? 1 : 2);
							// Year 1951 AD is part 2 because 1950 % 100 != 0, and its ordinal is
							// ((1951 - 50 - 1) / 100) + 1 = 20.
							ordinal = ((part == 1) ? ((int)((year - 1)/ basePrecisionLength) + 1) : ((int)((year - precisionLength - 1) / basePrecisionLength) + 1));
						}
						else
						{
							// ad yyyyy + .5 --> BC:
							part = ((year % basePrecisionLength == 0) ? 1 : 2);
							// Year 250 BC with precision 50 is part 2, and its ordinal is (250 +
							// 50) / 100 = 3, matching ToPointData's -300 + 50.
							ordinal = ((part == 1) ? ((int)(year / basePrecisionLength)) : ((int)((year + precisionLength) / basePrecisionLength)));
						}
						found = true;
						break;
					}
				}
			}

			// Data whose precision or year fits no supported base yields null rather than an
			// exception.
			if (!found)
				return null;

			return new DatePeriodPointOrdinalYear (ordinal, basePrecisionLength, qualifier, multiplier, part, data.Modifier);
		}

		private static long ConvertOrdinalToSignedYear (int ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
		{
			// Ordinal 20, base 100, AD gives 1901; ordinal 3, base 100, BC gives -300.
			return (qualifier == DateReferenceYearQualifier.AD) ? ((ordinal - 1) * basePrecisionLength + 1) : (-(ordinal * basePrecisionLength));
		}

		private long GetActualPrecisionLength ()
		{
			return ConvertBaseToActualPrecisionLength (m_basePrecisionLength, Multiplier);
		}

		/// <summary>
		/// The order is descending, so 1000 is tried before 100 in TryCreateFromPointData.
		/// </summary>
		private static readonly ReadOnlyCollection<long> s_supportedBasePrecisionLengths = ListUtility.CreateReadOnlyCollection (1000L, 100L); // Need to check in descending order
	}
}
