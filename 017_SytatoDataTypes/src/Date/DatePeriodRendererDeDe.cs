/*
 * Renders date periods as German (de-DE) text on top of DatePeriodRenderer. Each Visit override
 * first lets the base visitor fill the shared Variables dictionary. It then rewrites entries such
 * as yearPeriodName, partName, partOrdinal, time, rangeSeparator and yearPeriodNamePlural, mostly
 * to append German plural "s" endings or to add titles. Cardinal years with a base precision above
 * 10 are turned into ordinal-year periods, both as points and as the start of generic ranges, and
 * re-dispatched so the ordinal rules apply. The protected overrides (RenderOrdinal,
 * RenderModifier, RenderYear, RenderDay, gender and time-format hooks) are called back by the base
 * while it builds those variables. Many rules apply only to long-style rendering, meaning the Long
 * or TemporalReference style.
 */
using Sytato.Utility;
using System;

namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// This class defines how to render date period objects in the de-DE culture.
  /// </summary>
  class DatePeriodRendererDeDe : DatePeriodRenderer
  {
    /// <summary>
    /// Passes every argument to the base renderer unchanged; all German behaviour lives in the
    /// overrides below.
    /// </summary>
    public DatePeriodRendererDeDe(DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style,
      DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle, DateDataType dataType)
      : base(period, dateCultureInfo, style, yearQualifierStyle, ordinalRenderStyle, dataType)
    {
    }

    public override void Visit(DatePeriodPointCardinalYear period)
    {
      // Precisions above 10 (for example 100 or 1000) are rendered as ordinals, such as "the 19th
      // century", rather than as cardinal years.
      if (period.BasePrecisionLength > 10)
      {
        // For example, ZeroBasedYear 1800 with precision 100 gives 1800 / 100 + 1 = 19. Qualifier,
        // multiplier, part and modifier are carried over so the ordinal keeps the same meaning.
        DatePeriodPointOrdinalYear ordinalYear = new DatePeriodPointOrdinalYear(
          Convert.ToInt32((period.ZeroBasedYear / period.BasePrecisionLength) + 1), period.BasePrecisionLength,
          period.Qualifier, period.Multiplier, period.Part, period.Modifier);

        // Re-dispatches to the ordinal-year overload, which applies its own plural rule. The
        // return skips all cardinal-year handling below.
        Visit(ordinalYear);
        return;
      }

      base.Visit(period);

      // Runs only when the base created optionalYearPeriodName but left it empty. In that case it
      // is filled with the "Years" title, preceded by a space.
      if (Variables.ContainsKey("optionalYearPeriodName") && String.IsNullOrEmpty(Variables["optionalYearPeriodName"]))
      {
        Variables["optionalYearPeriodName"] = " " + RenderTitle("Years", "yearPeriodName");
        // A plain year period with no multiplier and no modifier clears yearPeriodName, so the
        // years word appears only once, through optionalYearPeriodName.
        if (period.Multiplier == DatePeriodPointMultiplier.None && period.Modifier == DateReferenceModifier.None)
        {
          Variables["yearPeriodName"] = String.Empty;
          return;
        }

        // Half and double periods use the "Years" title, preceded by a space, as their period
        // name.
        if (period.Multiplier == DatePeriodPointMultiplier.Half || period.Multiplier == DatePeriodPointMultiplier.Double)
        {
          Variables["yearPeriodName"] = " " + RenderTitle("Years", "yearPeriodName");
          return;
        }

        // All other cases use the precision itself as the title key; for example, precision 10
        // looks up "10" in the yearPeriodName table.
        Variables["yearPeriodName"] = RenderTitle(period.BasePrecisionLength.ToString(FormatCultureInfo), "yearPeriodName");
        if (IsLongStyleRendering() && (period.Multiplier == DatePeriodPointMultiplier.Half || period.Multiplier == DatePeriodPointMultiplier.Double))
        {
          Variables["yearPeriodName"] = Variables["yearPeriodName"] + "s";
        }
      }
      else if (Variables.ContainsKey("optionalYearPeriodName") && !String.IsNullOrEmpty(Variables["optionalYearPeriodName"]) && IsLongStyleRendering() && period.Modifier == DateReferenceModifier.Middle)
      {
        // Add s for plural
        Variables["optionalYearPeriodName"] = Variables["optionalYearPeriodName"] + "s";
      }
    }

    /// <summary>
    /// Adjusts single-year parts after the base has rendered them: half years get their own part
    /// name, and middle quarters get plural endings.
    /// </summary>
    public override void Visit(DatePeriodPointSingleYear period)
    {
      base.Visit(period);

      // For half years, partName is replaced by the HalfYear title. In long style, partOrdinal
      // also gets a plural "s", but only if the base produced one.
      if (period.Multiplier == DatePeriodPointMultiplier.Half)
      {
        Variables["partName"] = RenderTitle("HalfYear", "partName");
        if (Variables.ContainsKey("partOrdinal") && IsLongStyleRendering())
        {
          // Add s for plural
          Variables["partOrdinal"] = Variables["partOrdinal"] + "s";
        }

        return;
      }

      // For a middle quarter, partName becomes plural in long or short style. The ContainsKey
      // check guards against the base not setting partName.
      if (period.Multiplier == DatePeriodPointMultiplier.Quarter && period.Modifier == DateReferenceModifier.Middle && Variables.ContainsKey("partName"))
      {
        if (IsLongStyleRendering() || Style == DataTypeRenderStyle.Short)
        {
          // Add s for plural
          Variables["partName"] = Variables["partName"] + "s";
        }
      }
    }

    public override void Visit(DatePeriodPointOrdinalYear period)
    {
      base.Visit(period);

      if (IsLongStyleRendering())
      {
        // Because && binds tighter than ||, this reads: half, or (middle and not double). A middle
        // double therefore keeps the singular form.
        if (period.Multiplier == DatePeriodPointMultiplier.Half || period.Modifier == DateReferenceModifier.Middle && period.Multiplier != DatePeriodPointMultiplier.Double)
        {
          // Add s for plural
          Variables["yearPeriodName"] = Variables["yearPeriodName"] + "s";
        }
      }
    }

    /// <summary>
    /// Visit a DatePeriodPointTime.
    /// </summary>
    /// <param name="period"></param>
    public override void Visit(DatePeriodPointTime period)
    {
      base.Visit(period);

      // Appends the Hour title after the rendered time, but only if the base produced a "time"
      // variable.
      if (Variables.ContainsKey("time"))
      {
        Variables["time"] = Variables["time"] + " " + RenderTitle("Hour", "partName");
      }
    }


    public override void Visit(DatePeriodRangeDay period)
    {
      base.Visit(period);
      // In long style, the symbolic separator between day ranges is replaced by the range word,
      // with a space on each side.
      if (IsLongStyleRendering())
      {
        Variables["rangeSeparator"] = " " + GetRangeSeparatorWord(period) + " ";
      }
    }

    public override void Visit(DatePeriodRangeGeneric period)
    {
      // Single decade
      DatePeriodPointCardinalYear start = period.StartPeriod as DatePeriodPointCardinalYear;
      // Handles a range from a cardinal century or millennium to an ordinal year. The start is
      // converted with the same formula as the point case, so both ends render as ordinals.
      if (start != null && start.BasePrecisionLength > 10 && period.EndPeriod is DatePeriodPointOrdinalYear)
      {
        // Convert start to ordinal
        DatePeriodRangeOrdinalYear ordinals = DatePeriodRangeOrdinalYear.TryCreateFromPeriods(new DatePeriodPointOrdinalYear(
          Convert.ToInt32((start.ZeroBasedYear / start.BasePrecisionLength) + 1), start.BasePrecisionLength,
          start.Qualifier, start.Multiplier, start.Part, start.Modifier), period.EndPeriod);

        // TryCreateFromPeriods may return null, in which case the generic rendering below is used.
        if (ordinals != null)
        {
          Visit(ordinals);
          return;
        }
      }

      base.Visit(period);
    }

    public override void Visit(DatePeriodRangeOrdinalYear period)
    {
      base.Visit(period);

      if (IsLongStyleRendering())
      {
        // AdjustEndings returns "s" or null; null leaves the plural period name unchanged.
        string ending = AdjustEndings(period);

        if (ending != null)
        {
          Variables["yearPeriodNamePlural"] = Variables["yearPeriodNamePlural"] + ending;
        }
      }
    }

    protected override string RenderYear(long year, DatePeriod period)
    {
      DatePeriodPointCardinalYear cardinalYear = period as DatePeriodPointCardinalYear;
      // decade
      if (cardinalYear != null && cardinalYear != null && cardinalYear.BasePrecisionLength == 10)
      {
        // A decade (precision 10) renders as the year followed directly by the DecadesRange
        // qualifier title, with no space between them.
        return String.Format("{0}{1}", year, RenderTitle("DecadesRange", "yearQualifier"));
      }

      return base.RenderYear(year, period);
    }

    /// <summary>
    /// The checks run in order and the first one that matches decides the result. Cases that none
    /// of them handle fall back to the base renderer.
    /// </summary>
    protected override string RenderOrdinal(int ordinal, DateDataTypeCultureGender gender, bool useOrdinalWordHint, DatePeriod period, bool isPartOrdinal = false)
    {
      DatePeriodPointOrdinalYear periodOrdinalYear = period as DatePeriodPointOrdinalYear;
      // For an ordinal-year point, ordinal words are used only for a part ordinal with the word
      // hint in long style. Otherwise the result is a numeral with a period; for example, 19 gives
      // "19.".
      if (periodOrdinalYear != null)
      {
        if (isPartOrdinal && useOrdinalWordHint && IsLongStyleRendering())
        {
          bool isMiddle = periodOrdinalYear.Modifier == DateReferenceModifier.Middle;
          // The ordinalSuffix table is consulted only for a middle modifier, using a key such as
          // "2Genitive". Otherwise the suffix is empty and titleKey is not used.
          string titleKey = isMiddle ? String.Format("{0}Genitive", ordinal) : String.Format("{0}{1}", ordinal, gender);
          string ordinalSuffix = !isMiddle ? "" : this.DateCultureInfo.TitleTables.RenderValue(titleKey, "ordinalSuffix", Style, this.DateCultureInfo, this.DataType);
          return RenderTitle(String.Format("{0}{1}", ordinal, gender), "ordinalWords") + ordinalSuffix;
        }
       
        return ordinal.ToString(FormatCultureInfo) + ".";
      }

      DatePeriodRangeOrdinalYear rangeOrdinalYear = period as DatePeriodRangeOrdinalYear;
      if (rangeOrdinalYear != null)
      {
        // For ordinal-year ranges, a numeral with a period is returned unless the style is long,
        // the ordinal is 3 or less, and the word hint is set. Only those cases fall through and
        // can become words.
        if (!IsLongStyleRendering() || ordinal > 3 || !useOrdinalWordHint)
        {
          return ordinal.ToString(FormatCultureInfo) + ".";
        }
      }

      if (useOrdinalWordHint && GetOrdinalRenderStyle(Style) == DatePeriodOrdinalRenderStyle.FirstFewAsWords)
      {
        DatePeriodPoint point = period as DatePeriodPoint;
        // quarter
        if (point != null && point.Multiplier == DatePeriodPointMultiplier.Quarter)
        {

          // For quarters in FirstFewAsWords style, the ordinal word gets "n" after a middle
          // modifier and "s" otherwise.
          return RenderTitle(String.Format("{0}{1}", ordinal, gender), "ordinalWords")
                 + (point.Modifier == DateReferenceModifier.Middle ? "n" : "s");
        }
      }

      // Closest to the spec we can get using the period information we have
      if (isPartOrdinal)
      {
        DatePeriodPoint point = period as DatePeriodPoint;
        if (point != null)
        {
          // For part ordinals, quarters get a numeral with a period, except in BibleOutline style,
          // which drops the period. Half parts get "N." only outside long style; long-style halves
          // fall through.
          if (point?.Multiplier == DatePeriodPointMultiplier.Quarter)
          {
            if (Style != DataTypeRenderStyle.BibleOutline)
            {
              return ordinal.ToString(FormatCultureInfo) + ".";
            }
            else
            {
              // If it is a bible outline style map, skip the period.
              return ordinal.ToString(FormatCultureInfo);
            }
          }
          else if (point?.Multiplier == DatePeriodPointMultiplier.Half)
          {
            if (!IsLongStyleRendering())
            {
              return ordinal.ToString(FormatCultureInfo) + ".";
            }
          }
        }
      }

      // Any remaining non-part ordinal with the word hint becomes a plain numeral with a period.
      // Everything else goes to the base.
      if (useOrdinalWordHint && !isPartOrdinal)
      {
        return ordinal.ToString(FormatCultureInfo) + ".";
      }

      return base.RenderOrdinal(ordinal, gender, useOrdinalWordHint, period, isPartOrdinal);
    }

    protected override string RenderOrdinalSuffix(int ordinal, DateDataTypeCultureGender gender)
    {
      // Rejects zero and negative ordinals before the table lookup.
      if (ordinal <= 0)
      {
        throw new ArgumentOutOfRangeException("ordinal", "ordinal must be > 0");
      }

      // The key is the ordinal followed by the gender name; for example, 3 with Neuter looks up
      // "3Neuter".
      return DateCultureInfo.TitleTables.RenderValue(String.Format("{0}{1}", ordinal, gender), "ordinalSuffix", Style, DateCultureInfo, DataType);
    }

    protected override string RenderModifier(DateReferenceModifier modifier, DatePeriod localPeriod, DatePeriod completePeriod)
    {
      string presentation = String.Empty;
      // Middle always goes through GetMiddleModifierPreposition. Other modifiers are special-cased
      // for single years and months; all remaining periods use the base text with German endings
      // fixed up.
      if (modifier == DateReferenceModifier.Middle)
      {
        presentation = GetMiddleModifierPreposition(localPeriod, completePeriod);
      }
      else
      {
        // Special case: for the German translation, exceptions for monthes and single years
        if (localPeriod is DatePeriodPointSingleYear || localPeriod is DatePeriodPointMonth)
        {
          switch (modifier)
          {
            case DateReferenceModifier.Early:
              // Early and Late on a single year or month use the Beginning and End titles plus a
              // trailing space. This replaces the base wording.
              presentation = RenderTitle("Beginning", "modifier") + " ";
              break;
            case DateReferenceModifier.Late:
              presentation = RenderTitle("End", "modifier") + " ";
              break;
            default:
              presentation = base.RenderModifier(modifier, localPeriod, completePeriod);
              break;
          }
        }
        else
        {
          presentation = base.RenderModifier(modifier, localPeriod, completePeriod);

          // fix up endings
          if (modifier == DateReferenceModifier.Early || modifier == DateReferenceModifier.Late)
          {
            // When the complete period is not an ordinal year, ordinal locals get the trimmed text
            // plus "s ", and cardinal decades keep the base text. Other cardinal years get "s ",
            // and any other period type re-renders through the base.
            if (!(completePeriod is DatePeriodPointOrdinalYear))
            {
              presentation = (localPeriod is DatePeriodRangeOrdinalYear || localPeriod is DatePeriodPointOrdinalYear) ? presentation.Trim() + "s " :
                (localPeriod is DatePeriodPointCardinalYear) ? (((DatePeriodPointCardinalYear)localPeriod).BasePrecisionLength == 10 ? presentation : presentation.Trim() + "s ") :
                base.RenderModifier(modifier, localPeriod, completePeriod);
            }
            else
            {
              DatePeriodPointOrdinalYear completeOrdinal = completePeriod as DatePeriodPointOrdinalYear;
              // Inside an ordinal-year complete period, "s " is added unless the multiplier is
              // Half.
              if (completeOrdinal != null && completeOrdinal.Multiplier != DatePeriodPointMultiplier.Half)
              {
                presentation = presentation.Trim() + "s ";
              }
            }
          }
        }
      }

      return presentation;
    }

    protected override string RenderDay(int day)
    {
      // German day numerals end with a period; for example, 5 renders as "5.".
      return day.ToString(FormatCultureInfo) + ".";
    }

    /// <summary>
    /// The choice depends on the renderer's Style, not on renderStyle. Outside BibleOutline the
    /// long part template is always used. In BibleOutline, quarters of single years get their own
    /// short template.
    /// </summary>
    public override string GetPresentationName(DatePeriodPoint period, DataTypeRenderStyle renderStyle)
    {
      if (Style != DataTypeRenderStyle.BibleOutline)
      {
        return "PointSingleYearPeriodPartLong";
      }

      if (period.Multiplier == DatePeriodPointMultiplier.Quarter && period is DatePeriodPointSingleYear)
      {
        return "PointSingleYearQuarterPeriodPartShort";
      }

      return "PointSingleYearPeriodPartShort";
    }

    protected override DateDataTypeCultureGender GetGenderForBasePrecisionLength(long basePrecisionLength)
    {
      // All three supported precisions (decade, century, millennium) are neuter. Any other value
      // throws, so callers may only pass 10, 100 or 1000.
      switch (basePrecisionLength)
      {
        case 10:
          return DateDataTypeCultureGender.Neuter;
        case 100:
          return DateDataTypeCultureGender.Neuter;
        case 1000:
          return DateDataTypeCultureGender.Neuter;
        default:
          throw new InvalidOperationException(String.Format("Should not be calling GetGenderForBasePrecisionLength for {0}", basePrecisionLength));
      }
    }

    protected override DateDataTypeCultureGender GetGenderForMultiplier(DatePeriodPointMultiplier multiplier)
    {
      // Every multiplier is treated as neuter in German.
      return DateDataTypeCultureGender.Neuter;
    }

    protected override string GetTimeFormat(DatePeriodPointTime period)
    {
      // These are .NET date/time format strings. "T" gives hours, minutes and seconds; "t" gives
      // hours and minutes. "%H" makes H a single custom specifier, so only the 24-hour hour is
      // shown.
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
      // German uses one separator word for every range type; the range argument is ignored.
      return RenderTitle("range", "separatorWord");
    }

    #region private methods

    /// <summary>
    /// Builds the "middle of" phrase: the NounMiddle modifier title plus an article chosen by the
    /// complete period's type. A month local gets the title alone, and unsupported complete period
    /// types throw.
    /// </summary>
    private string GetMiddleModifierPreposition(DatePeriod localPeriod, DatePeriod completePeriod)
    {
      if (localPeriod is DatePeriodPointMonth)
      {
        return RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + " ";
      }

      string presentation = String.Empty;
      if (completePeriod is DatePeriodRangeOrdinalYear)
      {
        // Ordinal-year ranges take the neuter article, preceded by a space.
        string articleNominative = " " + RenderTitle("NounNeuter", "article");
        presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + articleNominative + " ";
      }
      else if (completePeriod is DatePeriodPointOrdinalYear)
      {
        DatePeriodPointOrdinalYear calculatedCompleteOrdinal = completePeriod as DatePeriodPointOrdinalYear;
        bool isModifierMiddle = calculatedCompleteOrdinal != null && calculatedCompleteOrdinal.Modifier == DateReferenceModifier.Middle;
        // Uses the neuter article unless the multiplier is Half or the precision is not positive;
        // those cases take the feminine singular article.
        string article = (calculatedCompleteOrdinal.BasePrecisionLength > 0 && calculatedCompleteOrdinal.Multiplier != DatePeriodPointMultiplier.Half) ? RenderTitle("NounNeuter", "article") : RenderTitle("NounFemaleSinglar", "article");

        // A middle ordinal that will be written as words keeps only the modifier and article,
        // without repeating the ordinal.
        if (isModifierMiddle && this.UsesOrdinalWords(calculatedCompleteOrdinal) && GetOrdinalRenderStyle(Style) == DatePeriodOrdinalRenderStyle.FirstFewAsWords)
        {
          // Only use the modifer here, the ordials are a little strange for 'middle of the 2 (ordinal ( Stunden) der 10 Stunde'
          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + " " + article + " ";
        }
        else
        {
          // For centuries, the article is dropped for a middle double and for the Circa, Early and
          // Late modifiers.
          if (calculatedCompleteOrdinal.BasePrecisionLength == 100)
          {
            DateReferenceModifier modifier = calculatedCompleteOrdinal.Modifier;
            if ((calculatedCompleteOrdinal.Multiplier == DatePeriodPointMultiplier.Double && modifier == DateReferenceModifier.Middle)
              || modifier == DateReferenceModifier.Circa || modifier == DateReferenceModifier.Early || modifier == DateReferenceModifier.Late)
            {
              article = String.Empty;
            }
          }

          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + " " + article + " ";
        }
      }
      else if (completePeriod is DatePeriodPointSingleYear)
      {
        DatePeriodPointSingleYear singleYear = completePeriod as DatePeriodPointSingleYear;
        // A middle single year written as ordinal words gets just the modifier title, with no
        // article and no trailing space; a null title becomes an empty string.
        if (singleYear != null && singleYear.Modifier == DateReferenceModifier.Middle && this.UsesOrdinalWords(singleYear) && GetOrdinalRenderStyle(Style) == DatePeriodOrdinalRenderStyle.FirstFewAsWords)
        {
          // Only use the modifer here, the ordials are a little strange for 'middle of the 2 (ordinal ( Stunden) der 10 Stunde'
          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") ?? "";
        }
        else
        {
          // Drop article without part and multiplier
          string article = (!singleYear.Part.HasValue && singleYear.Multiplier == DatePeriodPointMultiplier.None) ? String.Empty : " " + RenderTitle("NounNeuter", "article");
          // The article is dropped when the single year has neither a part nor a multiplier.
          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + article + " ";
        }
      }
      else if (completePeriod is DatePeriodPointCardinalYear)
      {
        DatePeriodPointCardinalYear cardinalYear = completePeriod as DatePeriodPointCardinalYear;
        if (cardinalYear != null && cardinalYear.Modifier == DateReferenceModifier.Middle && this.UsesOrdinalWords(cardinalYear) && GetOrdinalRenderStyle(Style) == DatePeriodOrdinalRenderStyle.FirstFewAsWords)
        {
          // Only use the modifer here, the ordials are a little strange for 'middle of the 2 (ordinal ( Stunden) der 10 Stunde'
          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") ?? "";
        }
        else
        {
          // Decades take the feminine singular article; all other cardinal years take the neuter
          // article.
          string article = cardinalYear.BasePrecisionLength == 10 ? RenderTitle("NounFemaleSinglar", "article") : RenderTitle("NounNeuter", "article");
          presentation = RenderTitle(String.Format("Noun{0}", DateReferenceModifier.Middle), "modifier") + " " + article + " ";
        }
      }
      else
      {
        throw new InvalidOperationException("Period type is not supported");
      }

      return presentation;
    }

    private bool IsLongStyleRendering()
    {
      // Long-style rules apply to both the Long and TemporalReference render styles.
      return Style == DataTypeRenderStyle.Long || Style == DataTypeRenderStyle.TemporalReference;
    }

    /// <summary>
    /// Handle weird cases for appending ending
    /// </summary>
    /// <param name="period"></param>
    /// <returns></returns>
    private string AdjustEndings(DatePeriodRangeOrdinalYear period)
    {
      // Returns "s" or null, depending on the precision of the range end and on the start and end
      // modifier pair.
      bool useWords = this.UsesOrdinalWords(period);

      string customLastEnding = null;
      // Yearly
      if (period.EndYearPeriod.BasePrecisionLength >= 1000)
      {
        // Because && binds tighter than ||, only the first and eighth clauses test useWords. Both
        // allow Circa→Middle, so here the result does not depend on useWords. It is "s" when the
        // end is Middle and the start is None, Circa, Early, Middle or Late, or when the start is
        // Middle and the end is Circa or None.
        if (!useWords && period.StartModifier == DateReferenceModifier.Circa && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Circa ||
          period.StartModifier == DateReferenceModifier.Early && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.None && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Late && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.None
          ||
          useWords && period.StartModifier == DateReferenceModifier.Circa && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Circa ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.None ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Early && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Late && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.None && period.EndPeriod.Modifier == DateReferenceModifier.Middle)
        {
          customLastEnding = "s";
        }
      }

      // Decade or single
      if (period.EndYearPeriod.BasePrecisionLength < 1000)
      {

        // Below precision 1000, without words the same start/end pairs as above give "s". With
        // words, the end being Middle is enough whatever the start, plus Middle→Circa and
        // Middle→None.
        if (!useWords && (period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Circa ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.None && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Early && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Late && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Circa && period.EndPeriod.Modifier == DateReferenceModifier.Middle ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.None)
          ||
          useWords && (period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.Circa ||
          period.StartModifier == DateReferenceModifier.Middle && period.EndPeriod.Modifier == DateReferenceModifier.None ||
          period.EndPeriod.Modifier == DateReferenceModifier.Middle))
        {
          customLastEnding = "s";
        }
      }

      return customLastEnding;
    }

    #endregion
  }
}
