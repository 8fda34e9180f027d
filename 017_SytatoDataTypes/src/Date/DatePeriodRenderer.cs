/*
 * Turns a DatePeriod into display text through a visitor and a named presentation template. Render
 * clears the state of the previous call and dispatches the period to the matching Visit overload.
 * That Visit fills the shared Variables dictionary and picks exactly one presentation name.
 * RenderPresentation then joins the template's literal parts with the variable values, squeezes
 * runs of spaces and trims the result. Derived cultures supply the ordinal suffixes and
 * grammatical genders; most words come from the culture's title tables through RenderTitle.
 */
using System.Text;

namespace Sytato.DataTypes.Date
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Sytato.Utility;

    /// <summary>
    /// Base for culture-specific renderers. One instance is bound to a single period and set of
    /// styles, so every Render call repeats the same visit on freshly cleared state.
    /// </summary>
    internal abstract class DatePeriodRenderer : IDatePeriodVisitor
    {
        /// <summary>
        /// The style argument is not consulted; every style maps to RenderBc. Under RenderBc, BC is
        /// always shown and AD only for early or millennial periods (see RenderAd).
        /// </summary>
        public static DateYearQualifierRenderStyle GetYearQualifierStyle(DataTypeRenderStyle style)
        {
            // force use of BC because we can't reliably render AD and there isn't a better option
            return DateYearQualifierRenderStyle.RenderBc;
        }

        public static DatePeriodOrdinalRenderStyle GetOrdinalRenderStyle(DataTypeRenderStyle style)
        {
            // Both compact styles use digit ordinals; every other style spells out small ordinals,
            // for example the word for 2 in place of "2nd", when the period allows it.
            return style == DataTypeRenderStyle.Compact || style == DataTypeRenderStyle.CompactForward
                ? DatePeriodOrdinalRenderStyle.Numerals
                : DatePeriodOrdinalRenderStyle.FirstFewAsWords;
        }

        public string Render()
        {
            // Reset must run before the visit, because SetPresentationName throws if a name is
            // still left from an earlier Render.
            Reset();
            // Double dispatch: the period calls back the Visit overload for its own concrete type,
            // which fills Variables and sets m_presentationName.
            m_period.Accept(this);

            Verify.IsNotNull(m_presentationName);
            // The visit only chose a name; the culture's presentation table maps that name to its
            // template parts.
            DatePeriodPresentation presentation = m_dateCultureInfo.Presentations[m_presentationName];
            return RenderPresentation(presentation);
        }

        public DateDataTypeCultureInfo DateCultureInfo
        {
            get { return m_dateCultureInfo; }
        }

        public DateDataType DataType
        {
            get { return m_dataType; }
        }

        public CultureInfo FormatCultureInfo
        {
            get { return m_formatCultureInfo; }
        }

        public DataTypeRenderStyle Style
        {
            get { return m_style; }
        }

        /// <summary>
        /// Fills the shared point values plus the year and the optional period name, then picks the
        /// presentation from the multiplier. Double covers a period together with the one after its
        /// base period; Half has no extra variables here.
        /// </summary>
        public virtual void Visit(DatePeriodPointCardinalYear period)
        {
            AddCommonPointValues(period);
            Variables["zeroBasedYear"] = RenderYear(period.ZeroBasedYear, period);
            var periodName = DatePeriodPointCardinalYear.TryCreateFromZeroBasedYear(period.ZeroBasedYear, period.Qualifier);
            // The period name is left empty when no named period exists for this year and
            // qualifier, or when the named period has the same base length as this one. Otherwise
            // the base length, for example "100", is the key into the yearPeriodName table.
            Variables["optionalYearPeriodName"] = periodName == null || period.BasePrecisionLength == periodName.BasePrecisionLength
                ? string.Empty
                : RenderTitle(period.BasePrecisionLength.ToString(CultureInfo.InvariantCulture), "yearPeriodName");

            switch (period.Multiplier)
            {
                case DatePeriodPointMultiplier.Double:
                    {
                        Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                        // The second half of the double is the period that follows the base
                        // period, so both years come from the same base length.
                        var basePeriod = period.GetBasePeriod();
                        var nextPeriod = (DatePeriodPointCardinalYear)basePeriod.GetNextPeriod();
                        Variables["nextPeriodZeroBasedYear"] = RenderYear(nextPeriod.ZeroBasedYear, period);
                        // With a shared qualifier the era is written once, in the short form. With
                        // differing qualifiers the long form prints the second era explicitly.
                        if (period.Qualifier == nextPeriod.Qualifier)
                        {
                            SetPresentationName("PointCardinalYearPeriodDoubleShort");
                            if (AreDatesSwapped(period))
                            {
                                // When both halves are BC the two years are exchanged, so the
                                // template shows them in reverse of the visit order.
                                SwapVariables("zeroBasedYear", "nextPeriodZeroBasedYear");
                            }
                        }
                        else
                        {
                            SetPresentationName("PointCardinalYearPeriodDoubleLong");
                            // ForceRenderAd ignores the year size, so when the eras differ the AD
                            // half is marked even for late years.
                            Variables["nextPeriodAd"] = ForceRenderAd(nextPeriod.Qualifier);
                            Variables["nextPeriodBc"] = RenderBc(nextPeriod.Qualifier);
                        }
                        break;
                    }
                case DatePeriodPointMultiplier.None:
                    SetPresentationName("PointCardinalYearPeriod");
                    break;
                case DatePeriodPointMultiplier.Half:
                    // Only Compact selects the short half form; CompactForward and the other
                    // styles get the long one.
                    SetPresentationName(Style == DataTypeRenderStyle.Compact ? "PointCardinalYearPeriodHalfShort" : "PointCardinalYearPeriodHalfLong");
                    break;
                default:
                    throw new InvalidOperationException("Unsupported multiplier:{0}".FormatInvariant(period.Multiplier));
            }
        }

        /// <summary>
        /// Day points render year, month name and day. A Double day adds the following day and,
        /// when the month, year or era changes, the full second date.
        /// </summary>
        public virtual void Visit(DatePeriodPointDay period)
        {
            AddCommonPointValues(period);
            Variables["year"] = RenderYear(period.Year, period);
            Variables["month"] = RenderMonth(period.Month);
            Variables["day"] = RenderDay(period.Day);
            switch (period.Multiplier)
            {
                case DatePeriodPointMultiplier.Double:
                    Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                    var nextPeriod = (DatePeriodPointDay)period.GetBasePeriod().GetNextPeriod();
                    Variables["nextPeriodDay"] = RenderDay(nextPeriod.Day);
                    // The short form repeats only the day, so it is valid only when the year,
                    // month and qualifier all match, for example "5/6 March".
                    if ((period.Year == nextPeriod.Year) && (period.Month == nextPeriod.Month) && (period.Qualifier == nextPeriod.Qualifier))
                    {
                        SetPresentationName("PointDayPeriodDoubleShort");
                    }
                    else
                    {
                        SetPresentationName("PointDayPeriodDoubleLong");
                        Variables["nextPeriodYear"] = RenderYear(nextPeriod.Year, period);
                        // A change of era forces AD onto the second date; within the same era AD
                        // appears only when RenderAd's year rules call for it.
                        Variables["nextPeriodAd"] = period.Qualifier != nextPeriod.Qualifier
                            ? ForceRenderAd(nextPeriod.Qualifier)
                            : RenderAd(nextPeriod.Qualifier, period);
                        Variables["nextPeriodBc"] = RenderBc(nextPeriod.Qualifier);
                        Variables["nextPeriodMonth"] = RenderMonth(nextPeriod.Month);
                    }
                    break;
                case DatePeriodPointMultiplier.None:
                    SetPresentationName("PointDayPeriod");
                    break;
                default:
                    throw new InvalidOperationException("Unknown multiplier:{0}".FormatInvariant(period.Multiplier));
            }
        }

        /// <summary>
        /// Month points render year and month name. A Double month adds the following month and,
        /// when the year or era changes, the second year and its era marks.
        /// </summary>
        public virtual void Visit(DatePeriodPointMonth period)
        {
            AddCommonPointValues(period);
            Variables["year"] = RenderYear(period.Year, period);
            Variables["month"] = RenderMonth(period.Month);
            switch (period.Multiplier)
            {
                case DatePeriodPointMultiplier.Double:
                    Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                    var nextPeriod = (DatePeriodPointMonth)period.GetBasePeriod().GetNextPeriod();
                    Variables["nextPeriodMonth"] = RenderMonth(nextPeriod.Month);
                    if ((period.Year == nextPeriod.Year) && (period.Qualifier == nextPeriod.Qualifier))
                    {
                        SetPresentationName("PointMonthPeriodDoubleShort");
                    }
                    else
                    {
                        SetPresentationName("PointMonthPeriodDoubleLong");
                        Variables["nextPeriodYear"] = RenderYear(nextPeriod.Year, period);
                        Variables["nextPeriodAd"] = ForceRenderAd(nextPeriod.Qualifier);
                        Variables["nextPeriodBc"] = RenderBc(nextPeriod.Qualifier);
                    }
                    break;
                case DatePeriodPointMultiplier.None:
                    SetPresentationName("PointMonthPeriod");
                    break;
                default:
                    throw new InvalidOperationException("Unknown multiplier:{0}".FormatInvariant(period.Multiplier));
            }
        }

        /// <summary>
        /// The word hint is computed once from the whole period, so both ordinals of a Double use
        /// the same form: both words or both numerals.
        /// </summary>
        public virtual void Visit(DatePeriodPointOrdinalYear period)
        {
            bool useOrdinalWordHint = UsesOrdinalWords(period);

            AddCommonPointValues(period);
            // The gender comes from the base length, for example 100 or 1000, so a culture can
            // inflect the ordinal to agree with the period's noun.
            DateDataTypeCultureGender gender = GetGenderForBasePrecisionLength(period.BasePrecisionLength);
            Variables["ordinal"] = RenderOrdinal(period.Ordinal, gender, useOrdinalWordHint, period);
            // The base length, for example "100", is the key into the yearPeriodName table.
            Variables["yearPeriodName"] = RenderTitle(period.BasePrecisionLength.ToString(CultureInfo.InvariantCulture), "yearPeriodName");
            switch (period.Multiplier)
            {
                case DatePeriodPointMultiplier.Double:
                    {
                        Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                        var nextPeriod = (DatePeriodPointOrdinalYear)period.GetBasePeriod().GetNextPeriod();
                        // The next ordinal is rendered with this period's gender and hint, so its
                        // form matches the first ordinal.
                        Variables["nextOrdinal"] = RenderOrdinal(nextPeriod.Ordinal, gender, useOrdinalWordHint, period);
                        if (period.Qualifier == nextPeriod.Qualifier)
                        {
                            SetPresentationName("PointOrdinalYearPeriodDoubleShort");
                            if (AreDatesSwapped(period))
                            {
                                // For two BC halves the ordinals are exchanged, matching the swap
                                // done for cardinal years.
                                SwapVariables("ordinal", "nextOrdinal");
                            }
                        }
                        else
                        {
                            SetPresentationName("PointOrdinalYearPeriodDoubleLong");
                            Variables["nextPeriodAd"] = ForceRenderAd(nextPeriod.Qualifier);
                            Variables["nextPeriodBc"] = RenderBc(nextPeriod.Qualifier);
                        }
                        break;
                    }
                case DatePeriodPointMultiplier.None:
                    SetPresentationName("PointOrdinalYearPeriod");
                    break;
                case DatePeriodPointMultiplier.Half:
                    SetPresentationName(Style == DataTypeRenderStyle.Compact ? "PointOrdinalYearPeriodHalfShort" : "PointOrdinalYearPeriodHalfLong");
                    break;
                default:
                    throw new InvalidOperationException("Unsupported multiplier:{0}".FormatInvariant(period.Multiplier));
            }
        }

        /// <summary>
        /// Single-year points support all four multipliers; Half and Quarter either name the part
        /// generically or, with a season hint, name a season.
        /// </summary>
        public virtual void Visit(DatePeriodPointSingleYear period)
        {
            AddCommonPointValues(period);
            Variables["year"] = RenderYear(period.Year, period);
            switch (period.Multiplier)
            {
                case DatePeriodPointMultiplier.Double:
                    {
                        Variables["uncertaintySeparator"] = RenderUncertaintySeparator();
                        var nextPeriod = (DatePeriodPointSingleYear)period.GetBasePeriod().GetNextPeriod();
                        Variables["nextPeriodYear"] = RenderYear(nextPeriod.Year, period);
                        if (period.Qualifier == nextPeriod.Qualifier)
                        {
                            SetPresentationName("PointSingleYearPeriodDoubleShort");
                        }
                        else
                        {
                            SetPresentationName("PointSingleYearPeriodDoubleLong");
                            Variables["nextPeriodAd"] = ForceRenderAd(nextPeriod.Qualifier);
                            Variables["nextPeriodBc"] = RenderBc(nextPeriod.Qualifier);
                        }
                        break;
                    }
                case DatePeriodPointMultiplier.None:
                    SetPresentationName("PointSingleYearPeriod");
                    break;
                case DatePeriodPointMultiplier.Half:
                    // Half and unhinted Quarter both go through the overridable
                    // GetPresentationName, so a culture can pick another template for parts.
                    SetPresentationName(GetPresentationName(period, Style));
                    break;
                case DatePeriodPointMultiplier.Quarter:
                    switch (period.Hint)
                    {
                        case DateReferenceHint.None:
                            SetPresentationName(GetPresentationName(period, Style));
                            break;
                        case DateReferenceHint.Season:
                            SetPresentationName("PointSingleYearPeriodSeason");
                            // A season needs a quarter number; parts 1 to 4 map to seasons and any
                            // other value throws.
                            Verify.IsNotNull(period.Part);
                            DateReferenceSeason season;
                            // Northern mapping: part 1 is Winter and part 3 is Summer. The enum
                            // name is the key into the season table.
                            switch (period.Part.Value)
                            {
                                case 1:
                                    season = DateReferenceSeason.Winter;
                                    break;
                                case 2:
                                    season = DateReferenceSeason.Spring;
                                    break;
                                case 3:
                                    season = DateReferenceSeason.Summer;
                                    break;
                                case 4:
                                    season = DateReferenceSeason.Fall;
                                    break;
                                default:
                                    throw new InvalidOperationException(
                                        "Unknown season for quarter:{0}, hint:{1}".FormatInvariant(period.Part.Value, period.Hint));
                            }

                            Variables["season"] = RenderTitle(season.ToString(), "season");
                            // Set to empty rather than left out, because the season template may
                            // refer to the hemisphere variable and RenderPresentation throws on
                            // any variable that is missing.
                            Variables["hemisphere"] = string.Empty;
                            break;
                        case DateReferenceHint.SouthernSeason:
                            SetPresentationName("PointSingleYearPeriodSeason");
                            Verify.IsNotNull(period.Part);
                            DateReferenceSeason season2;
                            // The southern mapping is shifted by two quarters from the northern
                            // one: part 1 is Summer and part 3 is Winter.
                            switch (period.Part.Value)
                            {
                                case 1:
                                    season2 = DateReferenceSeason.Summer;
                                    break;
                                case 2:
                                    season2 = DateReferenceSeason.Fall;
                                    break;
                                case 3:
                                    season2 = DateReferenceSeason.Winter;
                                    break;
                                case 4:
                                    season2 = DateReferenceSeason.Spring;
                                    break;
                                default:
                                    throw new InvalidOperationException(
                                        "Unknown season for quarter:{0}, hint:{1}".FormatInvariant(period.Part.Value, period.Hint));
                            }

                            Variables["season"] = RenderTitle(season2.ToString(), "season");
                            Variables["hemisphere"] = RenderTitle("Southern", "hemisphere");
                            break;
                        default:
                            throw new InvalidOperationException("Unknown hint:{0}".FormatInvariant(period.Hint));
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unknown multiplier:{0}".FormatInvariant(period.Multiplier));
            }
        }

        public virtual void Visit(DatePeriodPointTime period)
        {
            // Time points use a single template whatever their precision; the time variable
            // carries the precision through its format string.
            SetPresentationName("PointTimePeriod");
            AddCommonPointValues(period);
            Variables["year"] = RenderYear(period.Year, period);
            Variables["month"] = RenderMonth(period.Month);
            Variables["day"] = RenderDay(period.Day);
            int hour = period.Hour;
            int minute = period.Minute == null ? 0 : period.Minute.Value; // seconds could only be non-null if minutes is non-null
            int second = period.Second == null ? 0 : period.Second.Value;
            // Only the time of day is formatted, so the date parts of this DateTime are
            // placeholders and never appear in the output.
            DateTime time = new DateTime(1, 1, 1, hour, minute, second);
            Variables["time"] = time.ToString(GetTimeFormat(period), FormatCultureInfo);
        }

        /// <summary>
        /// Day ranges share a month, year and era, so all of these come from the end day; only the
        /// start day number is read from the start side.
        /// </summary>
        public virtual void Visit(DatePeriodRangeDay period)
        {
            SetPresentationName("RangeDayPeriod");
            Variables["month"] = RenderMonth(period.EndDayPeriod.Month);
            Variables["year"] = RenderYear(period.EndDayPeriod.Year, period);
            Variables["ad"] = RenderAd(period.EndDayPeriod.Qualifier, period);
            Variables["bc"] = RenderBc(period.EndDayPeriod.Qualifier);
            Variables["startDay"] = RenderDay(period.StartDay);
            Variables["endDay"] = RenderDay(period.EndDayPeriod.Day);
            Variables["rangeSeparator"] = RenderRangeSeparator(period);
        }

        /// <summary>
        /// Each end is rendered as a whole period by a fresh render through the culture info, and
        /// then joined with the range separator.
        /// </summary>
        public virtual void Visit(DatePeriodRangeGeneric period)
        {
            SetPresentationName("RangeGenericPeriod");
            // Mixed eras, for example 50 BC to AD 20, switch to AlwaysIncludeFull so each end
            // carries its own era mark.
            var yearQualifierStyle = period.StartPeriod.Qualifier == period.EndPeriod.Qualifier
                ? m_yearQualifierStyle
                : DateYearQualifierRenderStyle.AlwaysIncludeFull;
            // Word ordinals are kept only if both ends qualify; otherwise both ends fall back to
            // numerals so the two sides match.
            var ordinalRenderStyle =
                m_ordinalRenderStyle == DatePeriodOrdinalRenderStyle.FirstFewAsWords &&
                UsesOrdinalWords(period.StartPeriod) && UsesOrdinalWords(period.EndPeriod)
                    ? DatePeriodOrdinalRenderStyle.FirstFewAsWords
                    : DatePeriodOrdinalRenderStyle.Numerals;
            Variables["startPeriod"] = DateCultureInfo.RenderPeriod(
                period.StartPeriod, m_style, yearQualifierStyle: yearQualifierStyle, ordinalRenderStyle: ordinalRenderStyle);
            Variables["endPeriod"] = DateCultureInfo.RenderPeriod(
                period.EndPeriod, m_style, yearQualifierStyle: yearQualifierStyle, ordinalRenderStyle: ordinalRenderStyle);
            Variables["rangeSeparator"] = RenderRangeSeparator(period);
        }

        /// <summary>
        /// Only the start month is rendered here; the end month with its year and era is rendered
        /// as a whole period under this renderer's year qualifier style.
        /// </summary>
        public virtual void Visit(DatePeriodRangeMonth period)
        {
            SetPresentationName("RangeMonthPeriod");
            Variables["startModifier"] = RenderModifier(period.StartModifier, period, period);
            Variables["startMonth"] = RenderMonth(period.StartMonth);
            Variables["endPeriod"] = DateCultureInfo.RenderPeriod(period.EndMonthPeriod, m_style, yearQualifierStyle: m_yearQualifierStyle);
            Variables["rangeSeparator"] = RenderRangeSeparator(period);
        }

        /// <summary>
        /// The gender from the end period serves both ordinals, and the word hint covers both ends,
        /// so start and end always share one form.
        /// </summary>
        public virtual void Visit(DatePeriodRangeOrdinalYear period)
        {
            SetPresentationName("RangeOrdinalYearPeriod");

            DateDataTypeCultureGender endGender = GetGenderForBasePrecisionLength(period.EndYearPeriod.BasePrecisionLength);
            bool useOrdinalWordHint = UsesOrdinalWords(period);
            Variables["startModifier"] = RenderModifier(period.StartModifier, period, period);
            Variables["startOrdinal"] = RenderOrdinal(period.StartOrdinal, endGender, useOrdinalWordHint, period);
            Variables["endModifier"] = RenderModifier(period.EndYearPeriod.Modifier, period.EndYearPeriod, period);
            Variables["endOrdinal"] = RenderOrdinal(period.EndYearPeriod.Ordinal, endGender, useOrdinalWordHint, period);
            // When the end is BC both the modifiers and the ordinals are exchanged, keeping each
            // modifier next to its own ordinal.
            if (AreDatesSwapped(period))
            {
                SwapVariables("startModifier", "endModifier");
                SwapVariables("startOrdinal", "endOrdinal");
            }

            // Plural period name from the end's base length, for example the plural noun for "100"
            // in that table.
            Variables["yearPeriodNamePlural"] = RenderTitle(period.EndYearPeriod.BasePrecisionLength.ToString(CultureInfo.InvariantCulture), "yearPeriodNamePlural");
            Variables["ad"] = RenderAd(period.EndYearPeriod.Qualifier, period);
            Variables["bc"] = RenderBc(period.EndYearPeriod.Qualifier);
            Variables["rangeSeparator"] = RenderRangeSeparator(period);
        }

        public virtual void Visit(DatePeriodRangeSingleYear period)
        {
            Variables["startYear"] = RenderYear(period.StartYearPeriod.Year, period);
            Variables["endYear"] = RenderYear(period.EndYearPeriod.Year, period);
            Variables["startModifier"] = RenderModifier(period.StartPeriod.Modifier, period.StartPeriod, period);
            Variables["endModifier"] = RenderModifier(period.EndPeriod.Modifier, period.EndPeriod, period);
            Variables["bc"] = RenderBc(period.StartPeriod.Qualifier); // both have the same qualifier
            Variables["rangeSeparator"] = RenderRangeSeparator(period);
            // A simple range whose ends share an era writes AD only when RenderAd's year rules
            // call for it; any other range forces AD onto the end.
            if (DatePeriodRangeSingleYear.IsSimpleYearRange(period.StartYearPeriod, period.EndYearPeriod) &&
                 period.StartPeriod.Qualifier == period.EndPeriod.Qualifier)
            {
                SetPresentationName("RangeSingleYearPeriodSameQualifier");
                Variables["ad"] = RenderAd(period.EndPeriod.Qualifier, period);
            }
            else
            {
                SetPresentationName("RangeSingleYearPeriodDifferentQualifier");
                Variables["ad"] = ForceRenderAd(period.EndPeriod.Qualifier);
            }
        }

        public virtual string GetPresentationName(DatePeriodPoint period, DataTypeRenderStyle renderStyle)
        {
            // The parameters are not read; only the renderer's own Style decides: Compact gives
            // the short part template, every other style the long one.
            return Style == DataTypeRenderStyle.Compact ? "PointSingleYearPeriodPartShort" : "PointSingleYearPeriodPartLong";
        }

        protected DatePeriodRenderer([NotNull] DatePeriod period, [NotNull] DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style,
                DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle, DateDataType dataType)
        {
            m_period = period;
            m_dateCultureInfo = dateCultureInfo;
            // The format culture is read once from the date culture; RenderYear, RenderDay and the
            // time format all use it.
            m_formatCultureInfo = dateCultureInfo.Culture.FormatCultureInfo;
            m_style = style;
            m_yearQualifierStyle = yearQualifierStyle;
            m_ordinalRenderStyle = ordinalRenderStyle;
            // The dictionary is created once and cleared by Reset on each Render, so its contents
            // belong to the current render only.
            m_variables = new Dictionary<string, string>();
            m_dataType = dataType;
        }

        // returns a time format string whose precision matches the time period
        // for date/times with seconds precision it returns the time value formatted for long time
        // for date/times with only minutes precision it returns the time value formatted for the short time
        // for all other date/times it returns just the hour followed by the AM/PM designator
        protected virtual string GetTimeFormat(DatePeriodPointTime period)
        {
            if (period.Minute != null)
            {
                return period.Second != null
                    ? "T"
                    : "t";
            }

            // Hour-only precision shows the 12-hour hour with its designator, for example hour 14
            // formats as "2 PM" in en-US.
            return "h tt";
        }

        protected Dictionary<string, string> Variables
        {
            get { return m_variables; }
        }

        protected virtual string RenderYear(long year, DatePeriod period)
        {
            // Years up to 9999 are written without grouping, so 1999 stays "1999"; from 10000
            // grouping applies, so 12345 becomes "12,345" in a culture that groups with commas.
            return year < 10000 ? year.ToString(FormatCultureInfo) : year.ToString("#,#", FormatCultureInfo);
        }

        protected virtual string RenderDay(int day)
        {
            return day.ToString(FormatCultureInfo);
        }

        protected virtual string RenderOrdinal(int ordinal, DateDataTypeCultureGender gender, bool useOrdinalWordHint, DatePeriod period,
            bool isPartOrdinal = false)
        {
            // Words are used only when the caller's hint and this renderer's style both allow them
            // and the ordinal is 1, 2 or 3. Example: ordinal 4 always takes the numeral path, "4"
            // plus the culture's suffix.
            if (useOrdinalWordHint && m_ordinalRenderStyle == DatePeriodOrdinalRenderStyle.FirstFewAsWords && ordinal >= 1 &&
                ordinal <= 3)
            {
                // The title key joins the ordinal with the gender, so the word table can hold one
                // entry for each gender.
                return RenderTitle("{0}{1}".FormatInvariant(ordinal, gender), "ordinalWords");
            }

            return "{0}{1}".FormatInvariant(ordinal.ToString(FormatCultureInfo), RenderOrdinalSuffix(ordinal, gender)); // ex: 3 + rd -> 3rd
        }

        protected virtual string GetRangeSeparatorWord(DatePeriodRange range)
        {
            return RenderTitle("range", "separatorWord");
        }
        protected abstract string RenderOrdinalSuffix(int ordinal, DateDataTypeCultureGender gender);

        protected abstract DateDataTypeCultureGender GetGenderForBasePrecisionLength(long basePrecisionLength);

        protected abstract DateDataTypeCultureGender GetGenderForMultiplier(DatePeriodPointMultiplier multiplier);

        /// <summary>
        /// The two period arguments are not read here but are passed on to overrides; the result
        /// keeps its own trailing space so templates can place it straight before the value.
        /// </summary>
        protected virtual string RenderModifier(DateReferenceModifier modifier, DatePeriod localPeriod, DatePeriod completePeriod)
        {
            // An empty result lets the template's surrounding spaces collapse in
            // RenderPresentation.
            if (modifier == DateReferenceModifier.None)
            {
                return "";
            }

            var result = RenderTitle(modifier.ToString(), "modifier");
            if (!StringUtility.EndsWith(result, '-'))
            {
                // dash values do not have a trailing space because the dash must connect with the period value
                result += " ";
            }

            return result;
        }

        /// <summary>
        /// True only for Double cardinal or ordinal year points whose two halves are both BC, and
        /// for ordinal year ranges ending in BC. Callers then exchange their start and end values.
        /// </summary>
        protected bool AreDatesSwapped(DatePeriod period)
        {
            // BC cardinal year uses zero based year so needs to be adjusted
            var cardinalYear = period as DatePeriodPointCardinalYear;
            if (cardinalYear != null && cardinalYear.Multiplier == DatePeriodPointMultiplier.Double &&
                cardinalYear.Qualifier == DateReferenceYearQualifier.BC &&
                cardinalYear.GetBasePeriod().GetNextPeriod().Qualifier == DateReferenceYearQualifier.BC)
            {
                return true;
            }

            var pointOrdinalYear = period as DatePeriodPointOrdinalYear;
            if (pointOrdinalYear != null && pointOrdinalYear.Multiplier == DatePeriodPointMultiplier.Double &&
                pointOrdinalYear.Qualifier == DateReferenceYearQualifier.BC &&
                pointOrdinalYear.GetBasePeriod().GetNextPeriod().Qualifier == DateReferenceYearQualifier.BC)
            {
                return true;
            }

            var rangeOrdinalYear = period as DatePeriodRangeOrdinalYear;
            return rangeOrdinalYear != null && rangeOrdinalYear.EndYearPeriod.Qualifier == DateReferenceYearQualifier.BC;
        }

        /// <summary>
        /// Range helpers that return the point to show first or last, taking the BC swap into
        /// account.
        /// </summary>
        protected DatePeriodPoint GetRenderingStartPoint(DatePeriodRange range)
        {
            return AreDatesSwapped(range) ? range.EndPeriod : range.StartPeriod;
        }

        protected DatePeriodPoint GetRenderingEndPoint(DatePeriodRange range)
        {
            return AreDatesSwapped(range) ? range.StartPeriod : range.EndPeriod;
        }

        /// <summary>
        /// Point: true when its year is at most 1000. Range: true when its end year is at most
        /// 1000. Example: a point in AD 800 needs AD, one in AD 1200 does not. Any other period
        /// type gives false.
        /// </summary>
        private static bool DoesYearRequireAd(DatePeriod period)
        {
            return (period is DatePeriodPoint && ((DatePeriodPoint)period).ToPointData().Year <= 1000) || (period is DatePeriodRange && !(((DatePeriodRange)period).ToRangeData().End.Year > 1000));
        }

        /// <summary>
        /// Periods whose base length is exactly 1000, whether a cardinal point, an ordinal point or
        /// an ordinal range's end, count as millennial.
        /// </summary>
        private static bool IsMillennialPeriod(DatePeriod period)
        {
            return
                (period is DatePeriodPointCardinalYear && ((DatePeriodPointCardinalYear)period).BasePrecisionLength == 1000) ||
                (period is DatePeriodPointOrdinalYear && ((DatePeriodPointOrdinalYear)period).BasePrecisionLength == 1000) ||
                (period is DatePeriodRangeOrdinalYear && ((DatePeriodRangeOrdinalYear)period).EndYearPeriod.BasePrecisionLength == 1000);
        }

        /// <summary>
        /// Day ranges, and single-year ranges with one era and no end modifier, have digits on both
        /// sides of the separator, so they get the dash form in every style.
        /// </summary>
        private static bool IsRangeSeparatorSurroundedByNumbers(DatePeriodRange range)
        {
            return range is DatePeriodRangeDay ||
                   (range is DatePeriodRangeSingleYear && ((DatePeriodRangeSingleYear)range).StartPeriod.Qualifier ==
                    ((DatePeriodRangeSingleYear)range).EndPeriod.Qualifier && ((DatePeriodRangeSingleYear)range).EndPeriod.Modifier == DateReferenceModifier.None);
        }

        private void SwapVariables(string leftName, string rightName)
        {
            // Both variables must already be present; this exchanges only the dictionary values.
            string temp = Variables[leftName];
            Variables[leftName] = Variables[rightName];
            Variables[rightName] = temp;
        }

        private void Reset()
        {
            // Clears the name and the variables so that no value from an earlier visit can leak
            // into this render.
            m_presentationName = null;
            m_variables.Clear();
        }

        protected void SetPresentationName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Ensures each visit chooses exactly one template; a second call in the same render
            // throws.
            if (m_presentationName != null)
            {
                throw new ArgumentException("SetPresentationName can only be called once per render");
            }

            m_presentationName = name;
        }

        /// <summary>
        /// Every point visit calls this first, so modifier, ad and bc are always defined for point
        /// templates.
        /// </summary>
        protected void AddCommonPointValues(DatePeriodPoint period)
        {
            Variables["modifier"] = RenderModifier(period.Modifier, period, period);
            Variables["ad"] = RenderAd(period.Qualifier, period);
            Variables["bc"] = RenderBc(period.Qualifier);
            // Part variables exist only when Part is set; a template that refers to them for a
            // period without a part fails in RenderPresentation with an unknown variable.
            if (period.Part.HasValue)
            {
                Variables["partValue"] = period.Part.Value.ToString(DateCultureInfo.Culture.FormatCultureInfo);
                // Part ordinals always allow words, so the first three parts can be spelled out
                // when the ordinal style allows it.
                Variables["partOrdinal"] = RenderOrdinal(period.Part.Value, GetGenderForMultiplier(period.Multiplier), true, period, true);
                Variables["partName"] = RenderTitle(period.Multiplier.ToString(), "partName");
            }
        }

        /// <summary>
        /// Shows AD under AlwaysIncludeFull or RenderBc whatever the year, which is what separates
        /// it from RenderAd; BC or any other qualifier yields an empty string.
        /// </summary>
        protected string ForceRenderAd(DateReferenceYearQualifier qualifier)
        {
            if (qualifier != DateReferenceYearQualifier.AD)
            {
                return "";
            }

            if (m_yearQualifierStyle != DateYearQualifierRenderStyle.AlwaysIncludeFull && m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc)
            {
                return "";
            }

            return RenderTitle(qualifier.ToString(), "yearQualifier");
        }

        protected string RenderAd(DateReferenceYearQualifier qualifier, DatePeriod period)
        {
            if (qualifier != DateReferenceYearQualifier.AD)
            {
                return "";
            }

            // AlwaysIncludeFull always shows AD. RenderBc shows it only for a year up to 1000 or a
            // millennial period, so AD 500 gets the mark while AD 1999 does not. Every other style
            // shows nothing.
            if (m_yearQualifierStyle != DateYearQualifierRenderStyle.AlwaysIncludeFull &&
                (m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc || (!DoesYearRequireAd(period) && !IsMillennialPeriod(period))))
            {
                return "";
            }

            return RenderTitle(qualifier.ToString(), "yearQualifier");
        }

        /// <summary>
        /// BC is shown under AlwaysIncludeFull and RenderBc, whatever the year.
        /// </summary>
        protected string RenderBc(DateReferenceYearQualifier qualifier)
        {
            if (qualifier != DateReferenceYearQualifier.BC)
            {
                return "";
            }

            if (m_yearQualifierStyle != DateYearQualifierRenderStyle.AlwaysIncludeFull && m_yearQualifierStyle != DateYearQualifierRenderStyle.RenderBc)
            {
                return "";
            }

            return RenderTitle(qualifier.ToString(), "yearQualifier");
        }

        protected string RenderMonth(int month)
        {
            // The month number in invariant form, for example "3", is the key into the monthName
            // table.
            return RenderTitle(month.ToString(CultureInfo.InvariantCulture), "monthName");
        }

        protected string RenderRangeSeparator(DatePeriodRange range)
        {
            // Word separators are used only in non-compact styles when the separator does not sit
            // between digits. A month range in a full style, for example, gets " word ".
            if (m_style != DataTypeRenderStyle.Compact && m_style != DataTypeRenderStyle.CompactForward && !IsRangeSeparatorSurroundedByNumbers(range))
            {
                return " {0} ".FormatInvariant(GetRangeSeparatorWord(range));
            }

            // The dash form is padded with narrow spaces rather than plain ones, so the
            // space-collapsing step in RenderPresentation leaves it as it is.
            return "\u2009–\u2009";
        }

        protected string RenderUncertaintySeparator()
        {
            // Non-compact styles use a spaced word between the two uncertain values; the compact
            // styles use a bare slash, for example "1990/1991".
            return m_style != DataTypeRenderStyle.Compact && m_style != DataTypeRenderStyle.CompactForward
                ? " {0} ".FormatInvariant(RenderTitle("uncertainty", "separatorWord"))
                : "/";
        }

        protected string RenderTitle(string value, string titleTable)
        {
            // All culture words go through this single lookup, which also receives the style and
            // data type so a title table can vary its text by them.
            return DateCultureInfo.TitleTables.RenderValue(value, titleTable, Style, DateCultureInfo, DataType);
        }

        protected bool UsesOrdinalWords(DatePeriod period)
        {
            var pointOrdinalYear = period as DatePeriodPointOrdinalYear;
            var rangeOrdinalYear = period as DatePeriodRangeOrdinalYear;

            // Point: ordinals 1 to 3 qualify, but for a Double only 1 and 2 do, so ordinal 3
            // Double falls back to numerals. Range: both ordinals must lie between 1 and 3. Any
            // other period type gives false.
            return (pointOrdinalYear != null && pointOrdinalYear.Ordinal >= 1 &&
                    ((pointOrdinalYear.Multiplier != DatePeriodPointMultiplier.Double && pointOrdinalYear.Ordinal <= 3) || 
                    (pointOrdinalYear.Multiplier == DatePeriodPointMultiplier.Double && pointOrdinalYear.Ordinal <= 2))) || 
                   (rangeOrdinalYear != null && rangeOrdinalYear.StartOrdinal >= 1 && rangeOrdinalYear.StartOrdinal <= 3 &&
                   rangeOrdinalYear.EndYearPeriod.Ordinal >= 1 && rangeOrdinalYear.EndYearPeriod.Ordinal <= 3);
        }

        private readonly DatePeriod m_period;
        private readonly DateDataTypeCultureInfo m_dateCultureInfo;
        private readonly CultureInfo m_formatCultureInfo;
        private readonly DataTypeRenderStyle m_style;
        private readonly DateYearQualifierRenderStyle m_yearQualifierStyle;
        private readonly DatePeriodOrdinalRenderStyle m_ordinalRenderStyle;
        /// <summary>
        /// Filled by the Visit methods and the shared helpers, and read by RenderPresentation; its
        /// keys must match the variable names used in the culture's templates.
        /// </summary>
        private readonly Dictionary<string, string> m_variables; // key is variable name, value is variable value
        private readonly DateDataType m_dataType;

        /// <summary>
        /// Null between renders; set once per render by SetPresentationName.
        /// </summary>
        private string m_presentationName;

        /// <summary>
        /// Walks the template in order: literal parts are copied and variable parts are looked up.
        /// A variable that no Visit set throws and names the variable, the culture and the
        /// presentation.
        /// </summary>
        private string RenderPresentation(DatePeriodPresentation presentation)
        {
            StringBuilder result = new StringBuilder();
            foreach (DatePeriodPresentationPart part in presentation.Parts)
            {
                if (part.Content != null)
                {
                    result.Append(part.Content);
                }
                else
                {
                    if (!m_variables.ContainsKey(part.Variable))
                    {
                        throw new InvalidOperationException("Unknown variable: {0} in culture: {1} and presentation: {2}".FormatInvariant(
                            part.Variable, m_dateCultureInfo.Culture.LanguageName, presentation.Name));
                    }

                    result.Append(m_variables[part.Variable]);
                }
            }

            var presentationText = result.ToString();
            // Empty variables leave doubled spaces, which are squeezed here. Example:
            // "{modifier}1990 {ad}" with both empty gives "1990 ", and the trim makes it "1990".
            presentationText = s_extraWhitespace.Replace(presentationText, " ");
            return presentationText.Trim();
        }

        /// <summary>
        /// Matches runs of the plain space only; tabs and narrow spaces are left alone.
        /// </summary>
        private static readonly Regex s_extraWhitespace = new Regex(" +");
    }
}
