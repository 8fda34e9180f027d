/*
 * Renders date periods as Spanish text on top of DatePeriodRenderer. It adds the "de" preposition
 * after cardinal-year period names and formats cardinal years with group separators. It gives day
 * 1 its own suffix, writes ordinal years as bare numerals, and picks gendered ordinal suffixes and
 * range separator words. Modifier text is followed by "del" or "de", chosen by whether an article
 * is needed. The base renderer calls these hooks while it fills the shared Variables dictionary;
 * the range helpers use the base's GetRenderingStartPoint and GetRenderingEndPoint.
 */
using Sytato.Utility;
using System;

namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// This class defines how to render date period objects in the es culture.
  /// </summary>
   internal class DatePeriodRendererEs : DatePeriodRenderer
  {
    public DatePeriodRendererEs(DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style,
      DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle, DateDataType dataType)
      : base(period, dateCultureInfo, style, yearQualifierStyle, ordinalRenderStyle, dataType)
    {
    }

    public override void Visit(DatePeriodPointCardinalYear period)
    {
      base.Visit(period);
      // The preposition stays empty when there is no optional year period name, so no dangling
      // "de" is rendered.
      Variables["optionalYearPeriodNamePreposition"] = StringUtility.IsNullOrEmpty(Variables["optionalYearPeriodName"]) ? String.Empty : RenderTitle("de", "preposition");
    }

    protected override string RenderYear(long year, DatePeriod period)
    {
      if (period is DatePeriodPointCardinalYear)
      {
        // "N0" formats with the group separators of FormatCultureInfo and no decimal digits.
        return year.ToString("N0", FormatCultureInfo);
      }

      return base.RenderYear(year, period);
    }

    protected override string RenderDay(int day)
    {
      if (day == 1)
      {
        // Only day 1 gets the special "1Special" ordinal suffix; all other days use the base
        // rendering.
        return day.ToString(FormatCultureInfo) + RenderTitle("1Special", "ordinalSuffix");
      }

      return base.RenderDay(day);
    }

    protected override string RenderOrdinal(int ordinal, DateDataTypeCultureGender gender, bool useOrdinalWordHint, DatePeriod period, bool isPartOrdinal = false)
    {
      DatePeriodPointOrdinalYear periodOrdinalYear = period as DatePeriodPointOrdinalYear;
      // Part ordinals, non-ordinal-year periods and double ordinal years go to the base. Any other
      // ordinal year is a bare numeral; for example, 19 renders as "19".
      if (isPartOrdinal || periodOrdinalYear == null || periodOrdinalYear.Multiplier == DatePeriodPointMultiplier.Double)
      {
        return base.RenderOrdinal(ordinal, gender, useOrdinalWordHint, period, isPartOrdinal);
      }

      return ordinal.ToString(FormatCultureInfo);
    }

    protected override string RenderOrdinalSuffix(int ordinal, DateDataTypeCultureGender gender)
    {
      if (ordinal <= 0)
      {
        throw new ArgumentOutOfRangeException("ordinal", "ordinal must be > 0");
      }

      string ordinalSuffixNumeric;

      // Maps the ordinal to a suffix group: 1, 2 and 3 each have their own group, 4 to 6 share
      // "4", 7 to 10 each have their own, and everything above 10 uses "11". For example, 5 with
      // Masculine looks up "4Masculine".
      if (ordinal == 1)
      {
        ordinalSuffixNumeric = "1";
      }
      else if (ordinal == 2)
      {
        ordinalSuffixNumeric = "2";
      }
      else if (ordinal == 3)
      {
        ordinalSuffixNumeric = "3";
      }
      else if (ordinal >= 4 && ordinal <= 6)
      {
        ordinalSuffixNumeric = "4";
      }
      else if (ordinal == 7)
      {
        ordinalSuffixNumeric = "7";
      }
      else if (ordinal == 8)
      {
        ordinalSuffixNumeric = "8";
      }
      else if (ordinal == 9)
      {
        ordinalSuffixNumeric = "9";
      }
      else if (ordinal == 10)
      {
        ordinalSuffixNumeric = "10";
      }
      else
      {
        ordinalSuffixNumeric = "11";
      }

      // The gender name is appended to the group key, so each group needs one table entry per
      // gender.
      string gendernizedTitle = ordinalSuffixNumeric + gender.ToString();
      return this.DateCultureInfo.TitleTables.RenderValue(gendernizedTitle, "ordinalSuffix", Style, this.DateCultureInfo, this.DataType);
    }

    protected override string RenderModifier(DateReferenceModifier modifier, DatePeriod localPeriod, DatePeriod completePeriod)
    {
      string presentation = base.RenderModifier(modifier, localPeriod, completePeriod);

      // Early, Middle and Late are followed by "del" when an article is needed and "de" otherwise,
      // then a space. Other modifiers keep the base text.
      if (modifier == DateReferenceModifier.Early || modifier == DateReferenceModifier.Middle || modifier == DateReferenceModifier.Late)
      {
          presentation += StringUtility.FormatInvariant("{0} ", RenderTitle(NeedsArticleForModifierPreposition(localPeriod, completePeriod) ? "del" : "de", "preposition"));
      }
      
      return presentation;
    }

    protected override DateDataTypeCultureGender GetGenderForBasePrecisionLength(long basePrecisionLength)
    {
      // Decades are feminine, and centuries and millennia are masculine. Any other precision
      // throws.
      switch (basePrecisionLength)
      {
        case 10:
          return DateDataTypeCultureGender.Feminine;
        case 100:
          return DateDataTypeCultureGender.Masculine;
        case 1000:
          return DateDataTypeCultureGender.Masculine;
        default:
          throw new InvalidOperationException(StringUtility.FormatInvariant("Should not be calling GetGenderForBasePrecisionLength for {0}", basePrecisionLength));
      }
    }

    protected override DateDataTypeCultureGender GetGenderForMultiplier(DatePeriodPointMultiplier multiplier)
    {
      // Only Half (feminine) and Quarter (masculine) are valid here; any other multiplier throws.
      switch (multiplier)
      {
        case DatePeriodPointMultiplier.Half:
          return DateDataTypeCultureGender.Feminine;
        case DatePeriodPointMultiplier.Quarter:
          return DateDataTypeCultureGender.Masculine;
        default:
          throw new InvalidOperationException(StringUtility.FormatInvariant("Should not be calling GetGenderForMultiplier for {0}", multiplier.ToString()));
      }
    }

    protected override string GetTimeFormat(DatePeriodPointTime period)
    {
      if (period.Minute.HasValue)
      {
        if (period.Second.HasValue)
        {
          // show hours, min, sec
          return "T";
        }

        // show hours, min
        return "t";
      }

      // show hour
      return "%H";
    }

    protected override string GetRangeSeparatorWord(DatePeriodRange range)
    {
      DateDataTypeCultureGender articleGender = this.GetArticleGenderForRangeSeparator(range);
      // The separator key is "range" plus the end point's gender; for example, "rangeMasculine".
      return RenderTitle(StringUtility.FormatInvariant("range{0}", articleGender), "separatorWord");
    }

    #region private methods

    private DateDataTypeCultureGender GetArticleGenderForRangeSeparator(DatePeriodRange range)
    {
      // The gender is taken from the range's end point as it will be rendered.
      return this.GetArticleGenderForRangeSeparator(this.GetRenderingEndPoint(range));
    }

    private DateDataTypeCultureGender GetArticleGenderForRangeSeparator(DatePeriodPoint point)
    {
      // Days, times and plain single years (no modifier and no multiplier) are masculine, and Half
      // is feminine. Everything else takes its gender from the modifier.
      return (point is DatePeriodPointDay || point is DatePeriodPointTime || (point is DatePeriodPointSingleYear && point.Modifier == DateReferenceModifier.None && point.Multiplier == DatePeriodPointMultiplier.None)) ? DateDataTypeCultureGender.Masculine : point.Multiplier == DatePeriodPointMultiplier.Half ? DateDataTypeCultureGender.Feminine : GetGenderForModifier(point.Modifier);
    }

    private bool NeedsArticleForModifierPreposition(DatePeriod localPeriod, DatePeriod completePeriod)
    {
      DatePeriodRangeOrdinalYear calculatedCompleteRange = completePeriod as DatePeriodRangeOrdinalYear;
      // Cardinal-year and month locals never need the article. Otherwise it is needed unless the
      // complete period is an ordinal-year range whose rendered end has no modifier while its
      // start has one.
      return !(localPeriod is DatePeriodPointCardinalYear) && !(localPeriod is DatePeriodPointMonth)
        && (calculatedCompleteRange == null || this.GetRenderingEndPoint(calculatedCompleteRange).Modifier != DateReferenceModifier.None || this.GetRenderingStartPoint(calculatedCompleteRange).Modifier == DateReferenceModifier.None);
    }

    private DateDataTypeCultureGender GetGenderForModifier(DateReferenceModifier modifier)
    {
      // Only Middle carries a gender (feminine); None, Circa, Early and Late give None, and
      // unknown values throw.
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
        default:
          throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown modifier: {0}", modifier));
      }
    }

    #endregion
  }
}
