/*
 * Builds the date periods a parser recognises (single, cardinal and ordinal years, decades,
 * seasons, months, days, times) as DatePeriodPointParseResult values, each pairing a period with
 * whether a BC/AD qualifier was stated. It also joins two such results into a double period or a
 * DatePeriodRange, and wraps the outcome in a DateReferenceParseResult. Factory methods return
 * null on invalid or null input, and most callers pass that null straight on, so one failed part
 * makes the whole combination null. Every pairing goes through TryOrderAndAdjustPeriods, which may
 * swap, re-qualify or expand the two ends before the contiguity check or the range build. The
 * class holds no mutable state; only two constants are shared.
 */
using System;
using System.Linq;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Stateless helpers; every member is static and works only on its arguments and the objects
    /// they reach.
    /// </summary>
    internal static class DateReferenceParserUtility
    {
        /// <summary>
        /// Qualifier given to every period whose input carries none; such periods are still open to
        /// re-qualification later.
        /// </summary>
        public const DateReferenceYearQualifier DefaultYearQualifier = DateReferenceYearQualifier.AD;
        /// <summary>
        /// Presence paired with default-qualified periods; NotPresent is what lets
        /// ConvertToProbableQualifier and the ordering rules still change the qualifier.
        /// </summary>
        public const DatePeriodYearQualifierPresence DefaultYearQualifierPresence = DatePeriodYearQualifierPresence.NotPresent;

        #region Single yeat period

        /// <summary>
        /// Returns null when DatePeriodPointSingleYear rejects the year; otherwise an AD year
        /// marked NotPresent, which later steps may still turn into BC.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateSingleYearPeriod(long year)
        {
            if (!DatePeriodPointSingleYear.IsValidYear(year))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointSingleYear(year, DefaultYearQualifier), DefaultYearQualifierPresence);
        }

        /// <summary>
        /// Unlike the overload above, the caller's qualifier counts as stated, so it is marked
        /// Present and ConvertToProbableQualifier will leave it unchanged.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateSingleYearPeriod(long year, DateReferenceYearQualifier qualifier)
        {
            if (!DatePeriodPointSingleYear.IsValidYear(year))
                return null;

            // Present here is what lets the first rule in TryOrderAndAdjustPeriods accept a
            // start-before-end pair without re-qualifying it.
            const DatePeriodYearQualifierPresence presence = DatePeriodYearQualifierPresence.Present;
            return new DatePeriodPointParseResult(new DatePeriodPointSingleYear(year, qualifier), presence);
        }

        /// <summary>
        /// Quarter validation happens inside TryCreateQuarter, not here; the long is cast to int
        /// first. The year's presence is carried over through ConvertToNewPeriod.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateQuarterYearPeriod(long quarterValue, DatePeriodPointParseResult yearPeriod)
        {
            if (yearPeriod == null)
                return null;

            var covertedYear = DatePeriodPointSingleYear.TryCreateQuarter((int) quarterValue, yearPeriod.Period);
            return yearPeriod.ConvertToNewPeriod(covertedYear);
        }

        /// <summary>
        /// The half number is checked here with IsValidHalf before conversion, whereas quarter
        /// checking is left to the period class.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateHalfPeriod(long halfValue, DatePeriodPointParseResult yearPeriod)
        {
            if (yearPeriod == null || !DatePeriodPoint.IsValidHalf((int) halfValue))
                return null;

            DatePeriodPoint convertedYear = yearPeriod.Period.ConvertToHalfPeriod((int) halfValue);
            return yearPeriod.ConvertToNewPeriod(convertedYear);
        }
        #endregion

        #region Cardinal year period

        /// <summary>
        /// Shorthand for a cardinal period whose qualifier was not written in the input.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength)
        {
            return TryCreateCardinalYearPeriod(zeroBasedYear, basePrecisionLength, DatePeriodYearQualifierPresence.NotPresent);
        }

        /// <summary>
        /// Validation and construction always use the default AD qualifier; qualifierPresence is
        /// only stored on the result and does not change the period itself.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength, DatePeriodYearQualifierPresence qualifierPresence)
        {
            if (!DatePeriodPointCardinalYear.IsValidCardinalYearPeriod(zeroBasedYear, basePrecisionLength, DefaultYearQualifier))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointCardinalYear(zeroBasedYear, basePrecisionLength, DefaultYearQualifier), qualifierPresence);
        }
        #endregion

        #region Seasons

        /// <summary>
        /// Both the season data and the year must be non-null; season validity is decided by
        /// TryCreateSeason, whose result is attached to the year's parse result.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateSeason(DatePeriodPointSeasonData seasonData, DatePeriodPointParseResult year)
        {
            if (seasonData == null || year == null)
                return null;

            var convertedYear = DatePeriodPointSingleYear.TryCreateSeason(seasonData, year.Period);
            return year.ConvertToNewPeriod(convertedYear);
        }

        /// <summary>
        /// startYear is checked for null but not used beyond that; the winter season is built on
        /// endYear's period and takes endYear's presence.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateWinterSeason(DatePeriodPointParseResult startYear, DatePeriodPointParseResult endYear)
        {
            if (startYear == null || endYear == null)
                return null;

            var seasonData = new DatePeriodPointSeasonData(DateReferenceSeason.Winter, DateReferenceHint.None);
            return endYear.ConvertToNewPeriod(DatePeriodPointSingleYear.TryCreateSeason(seasonData, endYear.Period));
        }
        #endregion

        #region Decade

        /// <summary>
        /// Tries to read the number as a zero-based cardinal period; if TryCreateFromZeroBasedYear
        /// refuses it, the same number is retried as a plain AD single year, so the result may be
        /// either kind.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateCardinalYearPeriodFromZeroBasedYear(long zeroBasedYear)
        {
            var cardinal = DatePeriodPointCardinalYear.TryCreateFromZeroBasedYear(zeroBasedYear, DefaultYearQualifier);
            if (cardinal == null)
                return TryCreateSingleYearPeriod(zeroBasedYear);

            return new DatePeriodPointParseResult(cardinal, DatePeriodYearQualifierPresence.NotPresent);
        }

        /// <summary>
        /// Builds the Nth decade inside the given period by shifting its point data forward by
        /// 10*(decade-1) years and setting a ten-year precision. Returns null for a decade outside
        /// 1..10, a null year, or point data the cardinal period rejects.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDecade(long decade, DatePeriodPointParseResult year)
        {
            if (!IsValidDecade(decade, year))
                return null;

            DateReferencePointData decadeData = year.Period.ToPointData();
            decadeData.Add(10 * (decade - 1), DateReferencePrecisionUnit.Year);
            decadeData.PrecisionLength = 10;
            decadeData.PrecisionUnit = DateReferencePrecisionUnit.Year;

            // After the shift, a positive year ending in 1 moves down by one and a negative year
            // ending in 0 moves up by one: for example 1921 becomes 1920 and -30 becomes -29. Year
            // 1 itself is left alone because of the strict "> 1".
            if (decadeData.Year > 1 && decadeData.Year%10 == 1)
            {
                decadeData.Year -= 1;
            }
            else if (decadeData.Year < 0 && decadeData.Year % 10 == 0)
            {
                decadeData.Year += 1;
            }

            // The adjusted data may still be refused, for example when the year no longer fits a
            // ten-year cardinal period, and then the whole decade fails.
            var cardinalYear = DatePeriodPointCardinalYear.TryCreateFromPointData(decadeData);
            if (cardinalYear == null)
                return null;

            return year.ConvertToNewPeriod(cardinalYear);
        }

        /// <summary>
        /// The last decade is decade 10, the highest value IsValidDecade accepts.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateLastDecade(DatePeriodPointParseResult year)
        {
            return TryCreateDecade(10, year);
        }

        /// <summary>
        /// True only for a non-null year and a decade from 1 to 10 inclusive.
        /// </summary>
        public static bool IsValidDecade(long decade, DatePeriodPointParseResult year)
        {
            return !(year == null || (decade < 1 || decade > 10));
        }
        #endregion

        #region Century

        /// <summary>
        /// Re-reads a cardinal millennium's ZeroBasedYear with a 100-year precision, keeping its
        /// stated presence. Any non-cardinal period, or null, gives null.
        /// </summary>
        public static DatePeriodPointParseResult TryConvertToCardinalCentury(DatePeriodPointParseResult millenium)
        {
            DatePeriodPointParseResult century = null;
            if (millenium == null || !(millenium.Period is DatePeriodPointCardinalYear))
                return century;

            var cardinalMillenium = (DatePeriodPointCardinalYear) millenium.Period;
            century = TryCreateCardinalYearPeriod(cardinalMillenium.ZeroBasedYear, 100, millenium.QualifierPresence);
            return century;
        }
        #endregion

        #region Ordinal year

        /// <summary>
        /// A null qualifier falls back to the default AD overload; otherwise the value is passed
        /// on.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength,
                                                                            DateReferenceYearQualifier? qualifier)
        {
            if (qualifier == null)
                return TryCreateOrdinalYearPeriod(ordinal, basePrecisionLength);

            return TryCreateOrdinalYearPeriod(ordinal, basePrecisionLength, qualifier.Value);
        }

        /// <summary>
        /// The ordinal is cast to int before validation. Even with an explicit qualifier the result
        /// is marked NotPresent, so ConvertToProbableQualifier can still replace that qualifier
        /// later.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength,
                                                                            DateReferenceYearQualifier qualifier)
        {
            var ordinalAsInt = (int) ordinal;
            if (!DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(ordinalAsInt, basePrecisionLength, qualifier))
                return null;

            var resultYear = new DatePeriodPointOrdinalYear(ordinalAsInt, basePrecisionLength, qualifier);
            return new DatePeriodPointParseResult(resultYear, DatePeriodYearQualifierPresence.NotPresent);
        }

        public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength)
        {
            return TryCreateOrdinalYearPeriod(ordinal, basePrecisionLength, DefaultYearQualifier);
        }
        #endregion

        #region Double years

        /// <summary>
        /// Both ordinals are first built as AD and unqualified; TryCreateLongDoublePeriod then
        /// forces the start to BC and the end to AD, as in a span that crosses year zero.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateLongDoubleOrdinalYearPeriod(long startOrdinal, long endOrdinal, long basePrecisionLength)
        {
            var startPeriod = TryCreateOrdinalYearPeriod(startOrdinal, basePrecisionLength);
            var endPeriod = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength);
            return TryCreateLongDoublePeriod(startPeriod, endPeriod);
        }

        /// <summary>
        /// Both ordinals share basePrecisionLength and the default AD qualifier; the pair is
        /// accepted only if the end directly follows the start.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDoubleOrdinalYearPeriod(long startOrdinal, long endOrdinal, long basePrecisionLength)
        {
            var startPeriod = TryCreateOrdinalYearPeriod(startOrdinal, basePrecisionLength);
            var endPeriod = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength);
            return TryCreateDoublePeriod(startPeriod, endPeriod);
        }

        /// <summary>
        /// The start ordinal copies the end's base precision and qualifier, so "3rd and 4th century
        /// BC" makes both parts BC. endModifier goes to the end only. The result is null when
        /// endYear is not an ordinal period or the start ordinal is invalid.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDoubleOrdinalYearPeriod(long startOrdinal, DatePeriodPointParseResult endYear, DateReferenceModifier endModifier)
        {
            DatePeriodPointParseResult period = null;
            var start = (int) startOrdinal;
            if(endYear != null && endYear.Period is DatePeriodPointOrdinalYear)
            {
                var ordinalEndYear = (DatePeriodPointOrdinalYear) endYear.Period;
                var startPeriod = DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(start, ordinalEndYear.BasePrecisionLength, ordinalEndYear.Qualifier)
                                          ? new DatePeriodPointOrdinalYear(start, ordinalEndYear.BasePrecisionLength, ordinalEndYear.Qualifier)
                                          : null;

                if (startPeriod != null)
                    period = TryCreateDoublePeriod(new DatePeriodPointParseResult(startPeriod, DatePeriodYearQualifierPresence.NotPresent), ConvertToModifier(endYear, endModifier));
            }

            return period;
        }

        /// <summary>
        /// Each side may separately become a cardinal period or a single year via the fallback, so
        /// the contiguity test may compare different kinds.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDoubleCardinalYearPeriod(long startZeroBasedYear, long endZeroBasedYear)
        {
            var startPeriod = TryCreateCardinalYearPeriodFromZeroBasedYear(startZeroBasedYear);
            var endPeriod = TryCreateCardinalYearPeriodFromZeroBasedYear(endZeroBasedYear);
            return TryCreateDoublePeriod(startPeriod, endPeriod);
        }

        /// <summary>
        /// Both years get default AD and NotPresent, so TryOrderAndAdjustPeriods may still
        /// re-qualify both as BC or expand a shortened end year.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDoubleYearPeriod(long startYear, long endYear)
        {
            var startPoint = TryCreateSingleYearPeriod(startYear);
            var endPoint = TryCreateSingleYearPeriod(endYear);
            return TryCreateDoublePeriod(startPoint, endPoint);
        }
        #endregion

        #region Relative qualifier

        /// <summary>
        /// Applies the qualifier and marks it as stated (Present), whatever presence the input had.
        /// </summary>
        public static DatePeriodPointParseResult ConvertToPresentQualifier(DatePeriodPointParseResult parseResult, DateReferenceYearQualifier qualifier)
        {
            if (parseResult == null)
                return null;

            var period = parseResult.Period;

            // Will be true when start year is BC and end year is AD
            // because ConvertToYearQualifier will only convert the begining
            // eg. BC 10 - 10
            // It will not convert the begining to AD. It has to be BC 10 - AD 10
            if (period.Multiplier == DatePeriodPointMultiplier.Double && period.Qualifier == DateReferenceYearQualifier.AD && qualifier ==
                DateReferenceYearQualifier.BC)
            {
                // The modifier is captured before the period is rebuilt and reapplied at the end
                // of the chain, so the rebuilt double period keeps it.
                DateReferenceModifier modifier = period.Modifier;
                period = period.GetBasePeriod().GetNextPeriod().ConvertToDoublePeriod().ConvertToModifier(modifier);
            }

            // The result is always a new parse result marked Present, even when the qualifier
            // already matched.
            return new DatePeriodPointParseResult(period.ConvertToQualifier(qualifier), DatePeriodYearQualifierPresence.Present);
        }

        /// <summary>
        /// Changes only an unstated qualifier; a null input, or one whose qualifier is Present, is
        /// returned as the same instance. It goes through ConvertToNewPeriod rather than building a
        /// result marked Present.
        /// </summary>
        public static DatePeriodPointParseResult ConvertToProbableQualifier(DatePeriodPointParseResult parseResult, DateReferenceYearQualifier qualifier)
        {
            if (parseResult == null || parseResult.QualifierPresence != DatePeriodYearQualifierPresence.NotPresent)
                return parseResult;

            var newPeriod = parseResult.Period.ConvertToQualifier(qualifier);
            return parseResult.ConvertToNewPeriod(newPeriod);
        }
        #endregion

        #region Month period

        /// <summary>
        /// Month validation is left to DatePeriodPointMonth.TryCreate; whatever it returns is
        /// handed to ConvertToNewPeriod.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateMonthPeriod(int month, DatePeriodPointParseResult year)
        {
            return year == null ? null : year.ConvertToNewPeriod(DatePeriodPointMonth.TryCreate(month, year.Period));
        }

        /// <summary>
        /// Handles an input like "March 12" where the number could be a year or a day. If the
        /// number has no stated qualifier, is a single year, fits IsDayValid, and the context's end
        /// point is a single year, the number is read as a day in that context year. In every other
        /// case the number stays a year and a month period is built.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateMonthOrDayPeriodWithContext(int month, DatePeriodPointParseResult year, DateReference context)
        {
            DatePeriodPointParseResult parseResult = null;
            if (context != null && year != null && year.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && year.Period is DatePeriodPointSingleYear)
            {
                var singleYear = (DatePeriodPointSingleYear) year.Period;
                // The year is cast to int for the day check, so only small numbers such as 12
                // pass; a value like 1990 keeps the month-and-year reading.
                if (DateReferencePoint.IsDayValid((int) singleYear.Year))
                {
                    var day = singleYear.Year;
                    DateReferencePoint endPoint = context.EndPoint;
                    DatePeriod period = endPoint.GetPeriod();
                    if (period is DatePeriodPointSingleYear)
                    {
                        var yearPeriod = (DatePeriodPointSingleYear) period;
                        // Only the context's year and qualifier are copied; the new result is
                        // marked NotPresent whatever the context's own qualifier state was.
                        var singleYearPeriod = new DatePeriodPointSingleYear(yearPeriod.Year, yearPeriod.Qualifier);
                        var singleYearPeriodResult = new DatePeriodPointParseResult(singleYearPeriod,
                                                                                    DatePeriodYearQualifierPresence.NotPresent);
                        parseResult = TryCreateDayPeriod(day, month, singleYearPeriodResult);
                    }
                }
            }

            // Falls back to the month reading when the day reading was not tried or
            // TryCreateDayPeriod gave null.
            return parseResult ?? TryCreateMonthPeriod(month, year);
        }

        /// <summary>
        /// The start month is placed in the end month's own year, so "March-April 1990" puts March
        /// in 1990 too. The start is marked NotPresent, and the pair must be contiguous to succeed.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTwoMonthPeriod(int startMonth, DatePeriodPointParseResult endMonthPeriod)
        {
            DatePeriodPointParseResult parseResult = null;
            if (endMonthPeriod != null && endMonthPeriod.Period is DatePeriodPointMonth)
            {
                var endMonth = (DatePeriodPointMonth) endMonthPeriod.Period;
                parseResult = TryCreateDoublePeriod(
                    new DatePeriodPointParseResult(DatePeriodPointMonth.TryCreate(startMonth, endMonth.GetYearPeriod()),
                                                   DatePeriodYearQualifierPresence.NotPresent), endMonthPeriod);
            }

            return parseResult;
        }

        /// <summary>
        /// Both years must be non-null; each month is built in its own year and the two must then
        /// be contiguous.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTwoMonthPeriod(int startMonth, DatePeriodPointParseResult startYear,
                                                                       int endMonth, DatePeriodPointParseResult endYear)
        {
            if (startYear == null || endYear == null)
                return null;

            return TryCreateDoublePeriod(TryCreateMonthPeriod(startMonth, startYear), TryCreateMonthPeriod(endMonth, endYear));
        }
        #endregion

        #region Day period

        /// <summary>
        /// The start day takes the end day's month and year, so "3-4 May 1990" reads 3 as 3 May
        /// 1990; null unless the end is a day period.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTwoDayPeriod(int startDay, DatePeriodPointParseResult endDayPeriod)
        {
            if (endDayPeriod == null || !(endDayPeriod.Period is DatePeriodPointDay))
                return null;

            var endDay = (DatePeriodPointDay) endDayPeriod.Period;
            return TryCreateDoublePeriod(new DatePeriodPointParseResult(DatePeriodPointDay.TryCreate(startDay, endDay.Month, endDay.GetMonthPeriod().GetYearPeriod()),
                DatePeriodYearQualifierPresence.NotPresent), endDayPeriod);
        }

        /// <summary>
        /// The long day is cast to int; day-in-month validation is left to
        /// DatePeriodPointDay.TryCreate.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDayPeriod(long day, int month, DatePeriodPointParseResult year)
        {
            return year == null ? null : year.ConvertToNewPeriod(DatePeriodPointDay.TryCreate((int) day, month, year.Period));
        }

        /// <summary>
        /// Each day is built in its own month and year, so this form can join days across month or
        /// year boundaries if they are adjacent.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTwoDayPeriod(int startDay, int startMonth, DatePeriodPointParseResult startYear, int endDay, int endMonth, DatePeriodPointParseResult endYear)
        {
            if (startYear == null || endYear == null)
                return null;

            return TryCreateDoublePeriod(TryCreateDayPeriod(startDay, startMonth, startYear), TryCreateDayPeriod(endDay, endMonth, endYear));
        }
        #endregion

        #region Time period

        /// <summary>
        /// All date parts come from the arguments plus the year period; time validation is inside
        /// TryCreateFromTimeData.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTimePeriod(DatePeriodPointTimeData timeData, int day, int month, DatePeriodPointParseResult year)
        {
            return year == null ? null : year.ConvertToNewPeriod(DatePeriodPointTime.TryCreateFromTimeData(year.Period, month, day, timeData));
        }

        /// <summary>
        /// Attaches a time to the day the context refers to. A context that is already a time is
        /// first reduced to its day. A context that resolves to anything other than a day, or a
        /// time TryCreateFromTimeData rejects, gives null.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateTimePeriodWithContext(DatePeriodPointTimeData timeData, DateReference context)
        {
            if (context == null)
                return null;

            DatePeriodPointParseResult parseResult = null;
            var periodForMatching = context.GetPeriod();
            if(periodForMatching is DatePeriodPointTime)
            {
                periodForMatching = ((DatePeriodPointTime) periodForMatching).GetDayPeriod();
            }

            if (periodForMatching is DatePeriodPointDay)
            {
                var dayPeriod = (DatePeriodPointDay) periodForMatching;
                var timePeriod = DatePeriodPointTime.TryCreateFromTimeData(dayPeriod.GetMonthPeriod().GetYearPeriod(),
                                                                    dayPeriod.Month,
                                                                    dayPeriod.Day, timeData);

                if (timePeriod != null)
                    parseResult = new DatePeriodPointParseResult(
                        timePeriod, DatePeriodYearQualifierPresence.NotPresent);
            }

            return parseResult;
        }
        #endregion

        #region Range

        /// <summary>
        /// Applies the modifier to the start of the range only; the end is kept. Only the three
        /// range kinds handled here are rebuilt, and any other range is returned unchanged.
        /// </summary>
        public static DatePeriodRange ConvertToModifier(DatePeriodRange range, DateReferenceModifier modifier)
        {
            var converted = range;
            if (range is DatePeriodRangeGeneric)
            {
                var rangeGeneric = (DatePeriodRangeGeneric) range;
                converted = new DatePeriodRangeGeneric(rangeGeneric.StartPeriod.ConvertToModifier(modifier), rangeGeneric.EndPeriod);
            }
            else if(range is DatePeriodRangeOrdinalYear)
            {
                var rangeOrdinal = (DatePeriodRangeOrdinalYear) range;
                // An ordinal range stores its start as a bare ordinal number, so the modifier goes
                // into the constructor instead of onto a start period.
                converted = new DatePeriodRangeOrdinalYear(modifier, rangeOrdinal.StartOrdinal, rangeOrdinal.EndYearPeriod);
            }
            else if (range is DatePeriodRangeSingleYear)
            {
                var rangeYear = (DatePeriodRangeSingleYear) range;
                converted = new DatePeriodRangeSingleYear((DatePeriodPointSingleYear) rangeYear.StartPeriod.ConvertToModifier(modifier), rangeYear.EndYearPeriod);
            }
            return converted;
        }

        /// <summary>
        /// Null-tolerant wrapper that replaces the period with a modified copy and keeps the
        /// presence through ConvertToNewPeriod.
        /// </summary>
        public static DatePeriodPointParseResult ConvertToModifier(DatePeriodPointParseResult parseResult, DateReferenceModifier modifier)
        {
            if (parseResult == null)
                return null;

            return parseResult.ConvertToNewPeriod(parseResult.Period.ConvertToModifier(modifier));
        }

        /// <summary>
        /// To be used internally. This method assumes that the start and end period is BC and AD respectively.
        /// This method is used primarily to handle the case where start and end values may be 0. Zero is not
        /// a valid year and can not be converted to qualifiers. Zero then by default becomes AD, creating an 
        /// invalid state where start = AD and end = AD. This method will pre-convert any valid start period
        /// to BC to prevent this from happening.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateLongDoublePeriod(DatePeriodPointParseResult start,
                                                                                  DatePeriodPointParseResult end)
        {
            var convertedStart = ConvertToPresentQualifier(start, DateReferenceYearQualifier.BC);
            var convertedEnd = ConvertToPresentQualifier(end, DateReferenceYearQualifier.AD);
            // Both ends are now Present, so when the BC start compares before the AD end, the
            // first rule in TryOrderAndAdjustPeriods accepts the pair as is.
            return TryCreateDoublePeriod(convertedStart, convertedEnd);
        }

        /// <summary>
        /// To be used internally. This method will attempt to create a valid double time period.
        /// </summary>
        public static DatePeriodPointParseResult TryCreateDoublePeriod(DatePeriodPointParseResult start,
                                                                       DatePeriodPointParseResult end)
        {
            // Produces one period that stands for two adjacent periods, such as two consecutive
            // years. It is null when either side is null, when ordering fails, or when the ordered
            // end is not the period right after the start.
            if (start == null || end == null)
                return null;

            // Passed by ref because ordering may swap the two or replace either with a
            // re-qualified or expanded copy; the later checks must see those versions. No context
            // is used for a double period.
            var adjusted = TryOrderAndAdjustPeriods(ref start, ref end, null);
            if(!adjusted || !ArePeriodsContiguous(start.Period, end.Period))
                return null;

            // The start's modifier wins; the end's is used only when the start has none.
            DateReferenceModifier modifier = CombineModifiersPreferringFirst(start, end);
            var withCombinedModifier = start.Period.ConvertToModifier(modifier);
            // The start period, converted to a double period, represents the whole pair; the end
            // is not kept. The pair counts as qualified if either side was Present.
            return new DatePeriodPointParseResult(withCombinedModifier.ConvertToDoublePeriod(), CombinePresence(start, end));
        }

        public static DatePeriodRange TryCreateRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end,
                                                         DateReferenceModifier startModifier,
                                                         DateReferenceModifier endModifier,
                                                         DateReferenceYearQualifier? qualifier,
                                                         DateReference context)
        {
            // Modifiers are applied before any qualifier so the qualifier conversion works on the
            // modified periods.
            var startWithModifier = ConvertToModifier(start, startModifier);
            var endWithModifier = ConvertToModifier(end, endModifier);

            if (qualifier == null)
                return TryCreateRange(startWithModifier, endWithModifier, context);

            // For an input like "10 - 20 BC", the end's qualifier is written and becomes Present,
            // while the start only takes it if it had none of its own, so an explicit "AD 10 - 20
            // BC" start keeps AD.
            return TryCreateRange(ConvertToProbableQualifier(startWithModifier, qualifier.Value),
                                  ConvertToPresentQualifier(endWithModifier, qualifier.Value), context);
        }

        public static DatePeriodRange TryCreateRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end,
                                                         DateReferenceYearQualifier qualifier, DateReference context)
        {
            // Same qualifier handling as above, without modifiers.
            return TryCreateRange(ConvertToProbableQualifier(start, qualifier),
                                  ConvertToPresentQualifier(end, qualifier), context);
        }

        /// <summary>
        /// Unlike the double period, a range only needs the ends to be orderable; a gap between
        /// them is allowed. Null when either end is null or both compare equal with no rule
        /// applying.
        /// </summary>
        public static DatePeriodRange TryCreateRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end, DateReference context)
        {
            if (start == null || end == null)
                return null;

            bool adjusted = TryOrderAndAdjustPeriods(ref start, ref end, context);
            if(!adjusted)
                return null;

            return DateReferenceRange.GetRangePeriod(start.Period, end.Period);
        }

        /// <summary>
        /// Same as TryCreateRange but also requires the end to be the period directly after the
        /// start.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end, DateReference context)
        {
            if (start == null || end == null)
                return null;

            bool adjusted = TryOrderAndAdjustPeriods(ref start, ref end, context);
            if (!adjusted || !ArePeriodsContiguous(start.Period, end.Period))
                return null;

            return DateReferenceRange.GetRangePeriod(start.Period, end.Period);
        }

        /// <summary>
        /// The raw year becomes an AD unqualified single year; if it is invalid, both day periods
        /// are null and so is the range.
        /// </summary>
        public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, long year, DateReference context)
        {
            var period = TryCreateSingleYearPeriod(year);
            return TryCreateRange(TryCreateDayPeriod(startDay, month, period), TryCreateDayPeriod(endDay, month, period), context);
        }

        public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, DatePeriodPointParseResult year, DateReference context)
        {
            return TryCreateDayRange(startDay, endDay, month, year, DateReferenceModifier.None, context);
        }

        /// <summary>
        /// Only the start day takes the modifier; the end day is built without one.
        /// </summary>
        public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, DatePeriodPointParseResult year, DateReferenceModifier startModifier, DateReference context)
        {
            if (year == null)
                return null;

            var start = ConvertToModifier(TryCreateDayPeriod(startDay, month, year), startModifier);
            var end = TryCreateDayPeriod(endDay, month, year);

            return TryCreateRange(start, end, context);
        }

        /// <summary>
        /// Both months share one AD unqualified year built from the raw number.
        /// </summary>
        public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth, long year,
                                                          DateReference context)
        {
            var period = TryCreateSingleYearPeriod(year);
            return TryCreateRange(TryCreateMonthPeriod(startMonth, period), TryCreateMonthPeriod(endMonth, period),
                                  context);
        }

        /// <summary>
        /// Only the start month takes the modifier.
        /// </summary>
        public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth,
                                                          DatePeriodPointParseResult year,
                                                          DateReferenceModifier startModifier, DateReference context)
        {
            if (year == null)
                return null;

            var start = ConvertToModifier(TryCreateMonthPeriod(startMonth, year), startModifier);
            var end = TryCreateMonthPeriod(endMonth, year);
            return TryCreateRange(start, end, context);
        }

        /// <summary>
        /// Both months share the given year's parse result, including its presence.
        /// </summary>
        public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth,
                                                          DatePeriodPointParseResult year,
                                                          DateReference context)
        {
            if (year == null)
                return null;

            var start = TryCreateMonthPeriod(startMonth, year);
            var end = TryCreateMonthPeriod(endMonth, year);
            return TryCreateRange(start, end, context);
        }

        /// <summary>
        /// The start ordinal is derived from the unmodified end, taking its base precision and
        /// qualifier; endModifier is applied afterwards and only to the end.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long ordinal, DatePeriodPointParseResult end,
                                                          DateReferenceModifier startModifier, DateReferenceModifier endModifier,
                                                          DateReference context)
        {
            var start = GetStartOrdinalPeriod(ordinal, end, startModifier);
            return TryCreateContiguousRange(start, ConvertToModifier(end, endModifier), context);
        }

        /// <summary>
        /// No modifiers; start and end must still be adjacent ordinals, such as 3rd and 4th.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long ordinal, DatePeriodPointParseResult end, DateReference context)
        {
            var start = GetStartOrdinalPeriod(ordinal, end, DateReferenceModifier.None);
            return TryCreateContiguousRange(start, end, context);
        }

        /// <summary>
        /// Pins the qualifier to AD explicitly rather than through the default overload.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceModifier endModifier, DateReference context)
        {
            return TryCreateContiguousOrdinalRange(startOrdinal, endOrdinal, basePrecisionLength, DateReferenceYearQualifier.AD, endModifier, context);
        }

        /// <summary>
        /// The end modifier is applied after the end ordinal is built, so an invalid ordinal gives
        /// null before any modifier matters.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceYearQualifier qualifier, DateReferenceModifier endModifier, DateReference context)
        {
            var modifierEnd = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier);
            return TryCreateContiguousOrdinalRange(startOrdinal, ConvertToModifier(modifierEnd, endModifier), context);
        }

        /// <summary>
        /// The end's qualifier flows into the start through GetStartOrdinalPeriod, so both sides
        /// share it.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceYearQualifier qualifier, DateReference context)
        {
            var end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier);
            return TryCreateContiguousOrdinalRange(startOrdinal, end, context);
        }

        /// <summary>
        /// End ordinal uses the default AD qualifier, and the start copies it.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReference context)
        {
            var end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength);
            return TryCreateContiguousOrdinalRange(startOrdinal, end, context);
        }

        /// <summary>
        /// A null qualifier falls back to AD through the nullable overload of
        /// TryCreateOrdinalYearPeriod.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReferenceYearQualifier? qualifier, DateReference context)
        {
            var end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier);
            return TryCreateContiguousOrdinalRange(startOrdinal, end, startModifier, endModifier, context);
        }

        /// <summary>
        /// Like the contiguous version, but a gap between the two ordinals is allowed.
        /// </summary>
        public static DatePeriodRange TryCreateOrdinalRange(long ordinal, DatePeriodPointParseResult end,
                                                          DateReferenceModifier startModifier, DateReferenceModifier endModifier,
                                                          DateReference context)
        {
            var start = GetStartOrdinalPeriod(ordinal, end, startModifier);
            return TryCreateRange(start, ConvertToModifier(end, endModifier), context);
        }

        /// <summary>
        /// startModifier is baked into the start ordinal; the end is used as given.
        /// </summary>
        public static DatePeriodRange TryCreateOrdinalRange(long ordinal, DatePeriodPointParseResult end,
                                                          DateReferenceModifier startModifier, DateReference context)
        {
            var start = GetStartOrdinalPeriod(ordinal, end, startModifier);
            return TryCreateRange(start, end, context);
        }

        /// <summary>
        /// No modifiers on either side.
        /// </summary>
        public static DatePeriodRange TryCreateOrdinalRange(long ordinal, DatePeriodPointParseResult end, DateReference context)
        {
            var start = GetStartOrdinalPeriod(ordinal, end, DateReferenceModifier.None);
            return TryCreateRange(start, end, context);
        }

        /// <summary>
        /// Builds the end from raw numbers, then defers to the ordinal range overload with both
        /// modifiers.
        /// </summary>
        public static DatePeriodRange TryCreateOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReferenceYearQualifier? qualifier, DateReference context)
        {
            var end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier);
            return TryCreateOrdinalRange(startOrdinal, end, startModifier, endModifier, context);
        }
        #endregion

        #region Convert to result

        /// <summary>
        /// failDetect takes priority over everything, including a null point. A context point, or a
        /// context range whose two ends share a qualifier, lends its qualifier only when the
        /// point's own qualifier was not stated. The result is null when the final point data fails
        /// DateReferencePoint.IsDataValid.
        /// </summary>
        public static DateReferenceParseResult GetParseResultFromPoint(DatePeriodPointParseResult point, DateReference context, int score, bool failDetect)
        {
            if (failDetect)
                return DateReferenceParseResult.CreateFailDetectResult();

            if (point == null)
                return null;

            // Context will appropriately set everything but the presence of BC and AD
            // Presense will always be NotPresent. (Except when the point has its own
            // BC, AD or C marker that will always take priority.)
            if (context is DateReferencePoint)
            {
                var contextPoint = (DateReferencePoint) context;
                point = ConvertToProbableQualifier(point, contextPoint.YearQualifier);
            }
            else if (context is DateReferenceRange)
            {
                var contextRange = (DateReferenceRange) context;
                if (contextRange.StartPoint.YearQualifier == contextRange.EndPoint.YearQualifier)
                {
                    point = ConvertToProbableQualifier(point, contextRange.StartPoint.YearQualifier);
                }
            }

            DateReferencePointData pointData = point.Period.ToPointData();
            if (!DateReferencePoint.IsDataValid(pointData))
                return null;

            return new DateReferenceParseResult(point.Period.ToPointData (), score);
        }

        /// <summary>
        /// failDetect wins first; otherwise both ends of the range's data must pass IsDataValid.
        /// The context is not used here.
        /// </summary>
        public static DateReferenceParseResult GetParseResultFromRange(DatePeriodRange range, DateReference context, int score, bool failDetect)
        {
            if (failDetect)
                return DateReferenceParseResult.CreateFailDetectResult();

            if (range == null)
                return null;

            DateReferenceRangeData rangeData = range.ToRangeData();
            if (!DateReferencePoint.IsDataValid(rangeData.Start) || !DateReferencePoint.IsDataValid(rangeData.End))
                return null;

            return new DateReferenceParseResult(rangeData, score);
        }

        /// <summary>
        /// Reads a bare number against the context. With an ordinal-year context it becomes a
        /// sibling ordinal with the same base precision and qualifier. With a day context it
        /// becomes another day in the same month and year, so context "5 May" and 7 give 7 May. Any
        /// other context, or an invalid number, gives null.
        /// </summary>
        public static DateReferenceParseResult GetParseResultForOrdinalWithContext(long ordinal, DateReference context,
                                                                                    int matchingScore)
        {
            if (context == null)
                return null;

            DatePeriodPoint ordinalPeriod = null;
            var contextPeriod = context.GetPeriod();
            if (contextPeriod is DatePeriodPointOrdinalYear)
            {
                var contextOrdinalYear = (DatePeriodPointOrdinalYear) contextPeriod;
                var ordinalAsInt = (int) ordinal;
                if (DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(ordinalAsInt, contextOrdinalYear.BasePrecisionLength, contextOrdinalYear.Qualifier))
                    ordinalPeriod = new DatePeriodPointOrdinalYear(ordinalAsInt, contextOrdinalYear.BasePrecisionLength,
                                                                   contextOrdinalYear.Qualifier);
            }
            else if(contextPeriod is DatePeriodPointDay)
            {
                var contextDay = (DatePeriodPointDay) contextPeriod;
                if (DatePeriodPointDay.IsValidDayPeriod(contextDay.Year, contextDay.Month, (int) ordinal, contextDay.Qualifier))
                    ordinalPeriod = new DatePeriodPointDay(contextDay.Year, contextDay.Month, (int) ordinal,
                                                           contextDay.Qualifier, DatePeriodPointMultiplier.None,
                                                           DateReferenceModifier.None);
            }

            if (ordinalPeriod == null)
                return null;

            return new DateReferenceParseResult(ordinalPeriod.ToPointData(), matchingScore);
        }
        #endregion

        /// <summary>
        /// The start ordinal copies the end's base precision and qualifier and takes startModifier.
        /// It is marked NotPresent. Null when the end is missing or not an ordinal year, or when
        /// the ordinal is invalid for that precision and qualifier.
        /// </summary>
        private static DatePeriodPointParseResult GetStartOrdinalPeriod(long ordinal, DatePeriodPointParseResult end, DateReferenceModifier startModifier)
        {
            if (end == null || !(end.Period is DatePeriodPointOrdinalYear))
                return null;

            var endOrdinal = (DatePeriodPointOrdinalYear) end.Period;
            DatePeriodPointOrdinalYear start = null;
            if (DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod((int) ordinal, endOrdinal.BasePrecisionLength,
                                                                    endOrdinal.Qualifier))
            {
                start = new DatePeriodPointOrdinalYear((int) ordinal, endOrdinal.BasePrecisionLength,
                                                       endOrdinal.Qualifier, DatePeriodPointMultiplier.None, null,
                                                       startModifier);
            }

            return start == null ? null : new DatePeriodPointParseResult(start, DatePeriodYearQualifierPresence.NotPresent);
        }

        /// <summary>
        /// A null start counts as not contiguous; a null end also fails, because object.Equals with
        /// one null argument is false.
        /// </summary>
        private static bool ArePeriodsContiguous(DatePeriodPoint start, DatePeriodPoint end)
        {
            // Clean the modifiers before comparison. Presence of equality 
            // modifiers give a false negative result where our only concern is the far end
            // of the range and the period to come after it.
            return start != null && object.Equals(start.GetNextPeriod().ConvertToModifier(DateReferenceModifier.None), end.ConvertToModifier(DateReferenceModifier.None));
        }

        /// <summary>
        /// Puts the two ends into start-before-end order, possibly changing their qualifiers or
        /// expanding a shortened end year. The rules are tried in sequence; the first that applies
        /// sets ordered and the rest are skipped. Each rule that changes start or end also sets
        /// ordered, so the comparison made at the top stays valid for the later rules. Returns
        /// false only when the ends compare equal and no earlier rule applied.
        /// </summary>
        private static bool TryOrderAndAdjustPeriods(ref DatePeriodPointParseResult start, ref DatePeriodPointParseResult end, DateReference context)
        {
            var ordered = false;
            var startData = start.Period.ToPointData();
            var endData = end.Period.ToPointData();
            // Negative when start is before end, positive when after, zero when equal, based on
            // the periods as first received.
            var startIsLessThanEnd = startData.CompareValuesTo(endData);

            // BC 30 - AD 30 OK
            if (!ordered && startIsLessThanEnd < 0 && start.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.QualifierPresence == DatePeriodYearQualifierPresence.Present)
            {
                ordered = true; // Already correctly sorted and qualifier has explicitly been defined
            }

            // Unstated start, stated BC end, as in "30 - 20 BC": the start is tried with the end's
            // qualifier and adopts it if it then comes before the end.
            if (!ordered && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.Period.Qualifier == DateReferenceYearQualifier.BC)
            {
                var startAd = start.Period.ConvertToQualifier(end.Period.Qualifier).ToPointData();
                if (startAd.CompareValuesTo(endData) < 0) // start < end
                {
                    start = ConvertToProbableQualifier(start, end.Period.Qualifier);
                    ordered = true;
                }
            }

            // Mirror case, as in "BC 30 - 20": a stated BC start gives its qualifier to an
            // unstated end when that keeps the start earlier.
            if (!ordered && start.QualifierPresence == DatePeriodYearQualifierPresence.Present && start.Period.Qualifier == DateReferenceYearQualifier.BC && end.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent)
            {
                var endAd = end.Period.ConvertToQualifier(start.Period.Qualifier).ToPointData();
                if (startData.CompareValuesTo(endAd) < 0) // start < end
                {
                    end = ConvertToProbableQualifier(end, start.Period.Qualifier);
                    ordered = true;
                }
            }
            
            // Reached with the same qualifier conditions as the rule above it only when the start
            // as BC was not earlier. If the start as BC is later, the two swap and the old start,
            // now BC, becomes the end: "20 - 30 BC" becomes 30 BC to 20 BC.
            if (!ordered && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.Period.Qualifier == DateReferenceYearQualifier.BC)
            {
                var startBc = start.Period.ConvertToQualifier(DateReferenceYearQualifier.BC).ToPointData();
                if (startBc.CompareValuesTo(endData) > 0) // start > end
                {
                    var proposedStart = ConvertToProbableQualifier(start, end.Period.Qualifier);
                    start = end;
                    end = proposedStart;
                    ordered = true;
                }
            }

            // Expands a shortened AD end year using the start's leading digits. It applies only to
            // two single AD years when there is no context or both context ends are AD.
            if (!ordered && start.Period.Qualifier == DateReferenceYearQualifier.AD && end.Period.Qualifier == DateReferenceYearQualifier.AD && start.Period is DatePeriodPointSingleYear && end.Period is DatePeriodPointSingleYear && (context == null || IsCommonQualifierEqual(context, DateReferenceYearQualifier.AD)))
            {
                var startSingleYear = (DatePeriodPointSingleYear) start.Period;
                var endSingleYear = (DatePeriodPointSingleYear) end.Period;
                // Log10 gives the digit count minus one: 1990 gives 3 and 95 gives 1.
                var startLength = (int) Math.Log10(startSingleYear.Year);
                var endLength = (int) Math.Log10(endSingleYear.Year);
                if (startLength > endLength) // For this rule to apply, end needs to have same or lesser length than start.
                {
                    // With 1990 and 95: multiplier is 10^2 = 100, firstOfNextSize is 1990/100*100
                    // = 1900, and the candidate is 1995. That is later than 1990, so the end
                    // becomes 1995. With 1990 and 85 the candidate 1985 is earlier, so this rule
                    // is skipped and the swap rule below applies instead.
                    var multiplier = (long) Math.Pow(10, endLength + 1); // first of next size (eg 2000's vs 200's)
                    long firstOfNextSize = startSingleYear.Year / multiplier * multiplier;
                    var candidate = endSingleYear.Year + firstOfNextSize;
                    if (startSingleYear.Year < candidate)
                    {
                        // Copies every other attribute of the original end so only the year
                        // changes.
                        var correctedEnd = new DatePeriodPointSingleYear(candidate, endSingleYear.Qualifier,
                                                                         endSingleYear.Multiplier,
                                                                         endSingleYear.Part,
                                                                         endSingleYear.Hint,
                                                                         endSingleYear.Modifier);
                        end = end.ConvertToNewPeriod(correctedEnd);
                        ordered = true;
                    }
                }
            }

            // Both unstated: if the pair is reversed as AD but ordered as BC, both are taken as
            // BC. For example "30 - 20", when BC years compare in the opposite order to AD years,
            // becomes 30 BC to 20 BC instead of being swapped.
            if (!ordered && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent)
            {
                var startAdData = ConvertToProbableQualifier(start, DateReferenceYearQualifier.AD).Period.ToPointData();
                var endAdData = ConvertToProbableQualifier(end, DateReferenceYearQualifier.AD).Period.ToPointData();
                var startBcData = ConvertToProbableQualifier(start, DateReferenceYearQualifier.BC).Period.ToPointData();
                var endBcData = ConvertToProbableQualifier(end, DateReferenceYearQualifier.BC).Period.ToPointData();
                if (startAdData.CompareValuesTo(endAdData) > 0 && startBcData.CompareValuesTo(endBcData) < 0)
                {
                    start = ConvertToProbableQualifier(start, DateReferenceYearQualifier.BC);
                    end = ConvertToProbableQualifier(end, DateReferenceYearQualifier.BC);
                    ordered = true;
                }
            }

            // Plain reversal using the comparison made before any rule ran; both ends keep their
            // qualifiers.
            if (!ordered && startIsLessThanEnd > 0)
            {
                var swap = start;
                start = end;
                end = swap;
                ordered = true;
            }

            // Already in order with no adjustment needed; an equal comparison (zero) falls through
            // and the method returns false.
            if (!ordered && startIsLessThanEnd < 0)
            {
                ordered = true;
            }
           
            return ordered;
        }

        /// <summary>
        /// True only when both the start and end points of the reference carry the given qualifier;
        /// a single-point context has both ends checked the same way.
        /// </summary>
        private static bool IsCommonQualifierEqual(DateReference reference, DateReferenceYearQualifier qualifier)
        {
            return reference.StartPoint.YearQualifier == qualifier &&
                   reference.EndPoint.YearQualifier == qualifier;
        }

        /// <summary>
        /// The combined result counts as qualified when either side stated its qualifier.
        /// </summary>
        private static DatePeriodYearQualifierPresence CombinePresence(DatePeriodPointParseResult first,
                                                                       DatePeriodPointParseResult second)
        {
            return first.QualifierPresence == DatePeriodYearQualifierPresence.Present ||
                   second.QualifierPresence == DatePeriodYearQualifierPresence.Present
                       ? DatePeriodYearQualifierPresence.Present
                       : DatePeriodYearQualifierPresence.NotPresent;
        }

        /// <summary>
        /// Null-tolerant: a null or unmodified first defers to second, and None results when
        /// neither has a modifier.
        /// </summary>
        private static DateReferenceModifier CombineModifiersPreferringFirst(DatePeriodPointParseResult first,
                                                                             DatePeriodPointParseResult second)
        {
            if (first == null || first.Period.Modifier == DateReferenceModifier.None)
            {
                return second == null || second.Period.Modifier == DateReferenceModifier.None ? DateReferenceModifier.None : second.Period.Modifier;
            }
            return first.Period.Modifier;
        }
    }
}
