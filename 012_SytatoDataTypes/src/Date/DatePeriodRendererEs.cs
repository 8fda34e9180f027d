/*
 * Renders date periods for this culture by overriding chosen hooks of DatePeriodRenderer and
 * deferring to the base for every other case. The overrides change how cardinal-year numbers, day
 * 1, ordinal years and Early/Middle/Late modifiers are rendered. Grammatical genders are worked
 * out from precision lengths, multipliers, modifiers and range end points, and each gender picks a
 * keyed entry in the culture's title tables ("ordinalSuffix", "separatorWord", "preposition"). The
 * range separator and the modifier preposition both look at the start and end points of the
 * complete period.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json.Linq;

namespace Sytato.DataTypes.Date
{
	internal class DatePeriodRendererEs : DatePeriodRenderer
	{
		public DatePeriodRendererEs(DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style, DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle)
			: base(period, dateCultureInfo, style, yearQualifierStyle, ordinalRenderStyle)
		{
		}

		public override void Visit(DatePeriodPointCardinalYear period)
		{
			// The base visit runs first because the check below reads
			// Variables["optionalYearPeriodName"]; when that entry is null or empty the
			// preposition is set to an empty string, so no stray preposition appears.
			base.Visit(period);

			Variables["optionalYearPeriodNamePreposition"] = StringUtility.IsNullOrEmpty(Variables["optionalYearPeriodName"]) ? String.Empty : RenderTitle("de", "preposition");
		}

		protected override string RenderYear(long year, DatePeriod period)
		{
			if (period is DatePeriodPointCardinalYear)
			{
				// "N0" gives digit grouping with no decimals, so 12000 becomes "12.000" when the
				// culture groups with '.'.
				return year.ToString("N0", FormatCultureInfo);
			}

			return base.RenderYear(year, period);
		}

		protected override string RenderDay(int day)
		{
			// Only day 1 gets the number followed by the "1Special" ordinal suffix; every other
			// day is rendered by the base.
			if (day == 1)
			{
				return day.ToString(FormatCultureInfo) + RenderTitle("1Special", "ordinalSuffix");
			}

			return base.RenderDay(day);
		}

		protected override string RenderOrdinal(int ordinal, DateDataTypeCultureGender gender, bool useOrdinalWordHint, DatePeriod period, bool isPartOrdinal = false)
		{
			var ordinalPeriod = period as DatePeriodPointOrdinalYear;
			// A whole ordinal-year point whose multiplier is not Double is rendered as a bare
			// number with no suffix; part ordinals and doubled periods go to the base.
			if (!isPartOrdinal && ordinalPeriod != null && ordinalPeriod.Multiplier != DatePeriodPointMultiplier.Double)
			{
				return ordinal.ToString(FormatCultureInfo);
			}

			return base.RenderOrdinal(ordinal, gender, useOrdinalWordHint, period, isPartOrdinal);
		}

		protected override string RenderOrdinalSuffix(int ordinal, DateDataTypeCultureGender gender)
		{
			if (ordinal <= 0)
			{
				throw new ArgumentOutOfRangeException("ordinal", "ordinal must be > 0");
			}

			string suffixID;
			// Ordinals 4 to 6 share the key "4" and every ordinal above 10 shares "11".
			switch (ordinal)
			{
				case 1:
					suffixID = "1";
					break;
				case 2:
					suffixID = "2";
					break;
				case 3:
					suffixID = "3";
					break;
				case 4:
				case 5:
				case 6:
					suffixID = "4";
					break;
				case 7:
					suffixID = "7";
					break;
				case 8:
					suffixID = "8";
					break;
				case 9:
					suffixID = "9";
					break;
				case 10:
					suffixID = "10";
					break;
				default:
					suffixID = "11";
					break;
			}

			// The gender's enum name is appended to the key, so ordinal 5 with Feminine looks up
			// "4Feminine".
			suffixID += gender.ToString();
			return DateCultureInfo.TitleTables.RenderValue(suffixID, "ordinalSuffix", Style);
		}

		protected override string RenderModifier(DateReferenceModifier modifier, DatePeriod localPeriod, DatePeriod completePeriod)
		{
			string renderedModifier = base.RenderModifier(modifier, localPeriod, completePeriod);

			// Only Early, Middle and Late get a following preposition plus a space: "del" when an
			// article is needed, otherwise "de".
			if (modifier == DateReferenceModifier.Early || modifier == DateReferenceModifier.Middle || modifier == DateReferenceModifier.Late)
			{
				renderedModifier += StringUtility.FormatInvariant("{0} ", RenderTitle(NeedsArticleForModifierPreposition(localPeriod, completePeriod) ? "del" : "de", "preposition"));
			}

			return renderedModifier;
		}

		/// <summary>
		/// Only lengths 10, 100 and 1000 are handled; 10 is feminine and any other length throws.
		/// </summary>
		protected override DateDataTypeCultureGender GetGenderForBasePrecisionLength(long basePrecisionLength)
		{
			switch (basePrecisionLength)
			{
				case 10L:
					return DateDataTypeCultureGender.Feminine;
				case 100L:
					return DateDataTypeCultureGender.Masculine;
				case 1000L:
					return DateDataTypeCultureGender.Masculine;
			}
			throw new InvalidOperationException(StringUtility.FormatInvariant("Should not be calling GetGenderForBasePrecisionLength for {0}", basePrecisionLength));
		}

		/// <summary>
		/// Only Half and Quarter are handled; any other multiplier throws.
		/// </summary>
		protected override DateDataTypeCultureGender GetGenderForMultiplier(DatePeriodPointMultiplier multiplier)
		{
			switch (multiplier)
			{
				case DatePeriodPointMultiplier.Half:
					return DateDataTypeCultureGender.Feminine;
				case DatePeriodPointMultiplier.Quarter:
					return DateDataTypeCultureGender.Masculine;
			}
			throw new InvalidOperationException(StringUtility.FormatInvariant("Should not be calling GetGenderForMultiplier for {0}", multiplier.ToString()));
		}

		protected override string GetTimeFormat(DatePeriodPointTime period)
		{
			if (period.Minute == null)
			{
				// The leading % makes "H" a custom hour specifier; on its own, "H" would be read
				// as a standard format string.
				return "%H";
			}

			// "T" is the long time pattern, which includes seconds, and "t" is the short pattern.
			return period.Second != null ? "T" : "t";
		}

		protected override string GetRangeSeparatorWord(DatePeriodRange range)
		{
			DateDataTypeCultureGender endpointGender = GetArticleGenderForRangeSeparator(range);
			// The key combines "range" with the end point's gender, for example "rangeMasculine".
			return RenderTitle(StringUtility.FormatInvariant("range{0}", endpointGender), "separatorWord");
		}

		DateDataTypeCultureGender GetArticleGenderForRangeSeparator(DatePeriodRange range)
		{
			return GetArticleGenderForRangeSeparator(GetRenderingEndPoint(range));
		}

		DateDataTypeCultureGender GetArticleGenderForRangeSeparator(DatePeriodPoint point)
		{
			// Days, times and plain full single years count as masculine; other points are
			// feminine when halved, and otherwise take the modifier's gender.
			if (point is DatePeriodPointDay || point is DatePeriodPointTime || (point is DatePeriodPointSingleYear && point.Modifier == DateReferenceModifier.None && point.Multiplier == DatePeriodPointMultiplier.Full))
			{
				return DateDataTypeCultureGender.Masculine;
			}

			return point.Multiplier == DatePeriodPointMultiplier.Half ? DateDataTypeCultureGender.Feminine : GetGenderForModifier(point.Modifier);
		}

		bool NeedsArticleForModifierPreposition(DatePeriod localPeriod, DatePeriod completePeriod)
		{
			DatePeriodRangeOrdinalYear ordinalRange = completePeriod as DatePeriodRangeOrdinalYear;
			// Cardinal years and months never take the article. For an ordinal-year range it is
			// left out only when the end has no modifier and the start has one. For example, start
			// Early and end None give "de".
			return !(localPeriod is DatePeriodPointCardinalYear) &&
				!(localPeriod is DatePeriodPointMonth) &&
				(ordinalRange == null || GetRenderingEndPoint(ordinalRange).Modifier != DateReferenceModifier.None || GetRenderingStartPoint(ordinalRange).Modifier == DateReferenceModifier.None);
		}

		DateDataTypeCultureGender GetGenderForModifier(DateReferenceModifier modifier)
		{
			// Middle is the only modifier with a gender (Feminine); values outside the five listed
			// throw.
			switch (modifier)
			{
				case DateReferenceModifier.None:
					return DateDataTypeCultureGender.None;
				case DateReferenceModifier.Circa:
					return DateDataTypeCultureGender.None;
				case DateReferenceModifier.Early:
					return DateDataTypeCultureGender.None;
				case DateReferenceModifier.Middle:
					return DateDataTypeCultureGender.Feminine;
				case DateReferenceModifier.Late:
					return DateDataTypeCultureGender.None;
			}
			throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown modifier: {0}", modifier));
		}
	}
}
