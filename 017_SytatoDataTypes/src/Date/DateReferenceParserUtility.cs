/*
 * Builds date parse results (a period plus a flag saying whether a BC/AD qualifier was written)
 * for years, quarters, halves, decades, centuries, ordinal eras, seasons, months, days and times.
 * It also joins two such results into a double period or a range, and turns them into final
 * DateReferenceParseResult values. A null argument or a failed sub-step is passed on as null, so
 * callers can chain calls without checking between them. Every two-point builder goes through
 * TryOrderAndAdjustPeriods, which puts start and end in order and may infer a qualifier or fill in
 * an abbreviated end year. Whether the qualifier was present decides which inference rules apply.
 */
using System;



namespace Sytato.DataTypes.Date
{
	internal static class DateReferenceParserUtility
	{
		/// <summary>
		/// Without an explicit qualifier the year is taken as AD and marked NotPresent, so later
		/// steps such as TryOrderAndAdjustPeriods or ConvertToProbableQualifier may still
		/// reinterpret it as BC. Returns null if IsValidYear rejects the year.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateSingleYearPeriod(long year)
		{
            if (!DatePeriodPointSingleYear.IsValidYear(year))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointSingleYear(year, DateReferenceYearQualifier.AD), DatePeriodYearQualifierPresence.NotPresent);
        }

		/// <summary>
		/// Same as the overload above, but the caller's qualifier is used and marked Present, which
		/// fixes the era against later inference.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateSingleYearPeriod(long year, DateReferenceYearQualifier qualifier)
		{
            if (!DatePeriodPointSingleYear.IsValidYear(year))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointSingleYear(year, qualifier), DatePeriodYearQualifierPresence.Present);
        }

		/// <summary>
		/// Checking the quarter number is left to TryCreateQuarter. The result keeps the year's
		/// parse result and holds the quarter period in place of the year.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateQuarterYearPeriod(long quarterValue, DatePeriodPointParseResult yearPeriod)
		{
            if (yearPeriod == null)
                return null;

            return yearPeriod.ConvertToNewPeriod(DatePeriodPointSingleYear.TryCreateQuarter((int)quarterValue, yearPeriod.Period));
        }

		/// <summary>
		/// The half number is checked here with IsValidHalf before the year period is converted. An
		/// invalid half or a null year gives null.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateHalfPeriod(long halfValue, DatePeriodPointParseResult yearPeriod)
		{
            if (yearPeriod == null || !DatePeriodPoint.IsValidHalf((int)halfValue))
                return null;

            return yearPeriod.ConvertToNewPeriod(yearPeriod.Period.ConvertToHalfPeriod((int)halfValue));
        }

		/// <summary>
		/// Shorthand for the overload below, with the qualifier marked NotPresent.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength)
		{
            return TryCreateCardinalYearPeriod(zeroBasedYear, basePrecisionLength, DatePeriodYearQualifierPresence.NotPresent);
        }

		/// <summary>
		/// The period is always built as AD, whatever qualifierPresence says. The presence flag is
		/// only carried on, so callers such as TryConvertToCardinalCentury can keep an earlier
		/// result's presence.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateCardinalYearPeriod(long zeroBasedYear, long basePrecisionLength, DatePeriodYearQualifierPresence qualifierPresence)
		{
            if (!DatePeriodPointCardinalYear.IsValidCardinalYearPeriod(zeroBasedYear, basePrecisionLength, DateReferenceYearQualifier.AD))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointCardinalYear(zeroBasedYear, basePrecisionLength, DateReferenceYearQualifier.AD), qualifierPresence);
        }

		/// <summary>
		/// Both the season data and the year must be non-null. Turning the season into a period is
		/// left to TryCreateSeason, which is given the year's period.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateSeason(DatePeriodPointSeasonData seasonData, DatePeriodPointParseResult year)
		{
            if (seasonData == null || year == null)
                return null;

            return year.ConvertToNewPeriod(DatePeriodPointSingleYear.TryCreateSeason(seasonData, year.Period));
        }

		/// <summary>
		/// startYear is only checked for null. The winter season is anchored in endYear's period,
		/// with no hint.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateWinterSeason(DatePeriodPointParseResult startYear, DatePeriodPointParseResult endYear)
		{
            if (startYear == null || endYear == null)
                return null;

            DatePeriodPointParseResult year = endYear;
            return year.ConvertToNewPeriod(DatePeriodPointSingleYear.TryCreateSeason(new DatePeriodPointSeasonData(DateReferenceSeason.Winter, DateReferenceHint.None), year.Period));
        }

		/// <summary>
		/// Tries a cardinal (multi-year) period first. If TryCreateFromZeroBasedYear gives null,
		/// the same number is parsed again as a plain single AD year, so a number that cannot be a
		/// cardinal period still gives a result.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateCardinalYearPeriodFromZeroBasedYear(long zeroBasedYear)
		{
            DatePeriodPoint period = DatePeriodPointCardinalYear.TryCreateFromZeroBasedYear(zeroBasedYear, DateReferenceYearQualifier.AD);
            if (period == null)
                return TryCreateSingleYearPeriod(zeroBasedYear);

            return new DatePeriodPointParseResult(period, DatePeriodYearQualifierPresence.NotPresent);
        }

		/// <summary>
		/// Decade 1..10 counts within the year period's span. The point data moves forward
		/// 10*(decade-1) years and gets a 10-year precision. For example, decade 3 moves the start
		/// by 20 years.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDecade(long decade, DatePeriodPointParseResult year)
		{
            if (!IsValidDecade(decade, year))
                return null;

            DateReferencePointData data = year.Period.ToPointData();
            data.Add(10 * (decade - 1), DateReferencePrecisionUnit.Year);
            data.PrecisionLength = 10;
            data.PrecisionUnit = DateReferencePrecisionUnit.Year;

            // Moves the decade start to a multiple of ten on the positive side: 1921 becomes 1920.
            // A negative year ending in 0 moves up instead: -20 becomes -19. Years of 1 or less
            // ending in 1 are left as they are.
            if (data.Year > 1 && (data.Year % 10) == 1)
                data.Year--;
            else if (data.Year < 0 && (data.Year % 10) == 0)
                data.Year++;

            DatePeriodPoint decadePoint = DatePeriodPointCardinalYear.TryCreateFromPointData(data);
            if (decadePoint == null)
                return null;

            return year.ConvertToNewPeriod(decadePoint);
        }

		/// <summary>
		/// "Last decade" is decade 10, the final one of the ten that IsValidDecade allows.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateLastDecade(DatePeriodPointParseResult year)
		{
            return TryCreateDecade(10, year);
        }

		/// <summary>
		/// Accepts decades 1 to 10 inclusive, and only when a year result exists. TryCreateDecade
		/// relies on this null check before it reads year.Period.
		/// </summary>
		public static bool IsValidDecade(long decade, DatePeriodPointParseResult year)
		{
            return year != null && decade >= 1 && decade <= 10;
        }

		/// <summary>
		/// Only a cardinal-year period can be converted. Its zero-based year is kept and the
		/// precision is set to 100 years, which turns for example a millennium result into the
		/// century that starts at the same zero-based year. The original qualifier presence is
		/// kept.
		/// </summary>
		public static DatePeriodPointParseResult TryConvertToCardinalCentury(DatePeriodPointParseResult millenium)
		{
            DatePeriodPointParseResult result = null;

            if (millenium != null && millenium.Period is DatePeriodPointCardinalYear)
                result = TryCreateCardinalYearPeriod(((DatePeriodPointCardinalYear)millenium.Period).ZeroBasedYear, 100, millenium.QualifierPresence);

            return result;
        }

		/// <summary>
		/// Sends a missing qualifier to the AD/NotPresent overload and a given one to the Present
		/// overload.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength, DateReferenceYearQualifier? qualifier)
		{
            if (!qualifier.HasValue)
                return TryCreateOrdinalYearPeriod(ordinal, basePrecisionLength);
            else
                return TryCreateOrdinalYearPeriod(ordinal, basePrecisionLength, qualifier.Value);
        }

		/// <summary>
		/// The ordinal is cast to int, so a long value outside the int range wraps before it is
		/// checked. The result is marked Present because the caller gave the qualifier.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength, DateReferenceYearQualifier qualifier)
		{
            int ordinalValue = (int)ordinal;
            if (!DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(ordinalValue, basePrecisionLength, qualifier))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointOrdinalYear(ordinalValue, basePrecisionLength, qualifier), DatePeriodYearQualifierPresence.Present);
        }

		/// <summary>
		/// Same as above, but always AD and marked NotPresent, so the era can still be inferred
		/// later.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateOrdinalYearPeriod(long ordinal, long basePrecisionLength)
		{
            int ordinalValue = (int)ordinal;
            if (!DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(ordinalValue, basePrecisionLength, DateReferenceYearQualifier.AD))
                return null;

            return new DatePeriodPointParseResult(new DatePeriodPointOrdinalYear(ordinalValue, basePrecisionLength, DateReferenceYearQualifier.AD), DatePeriodYearQualifierPresence.NotPresent);
        }

		/// <summary>
		/// Both ordinals are built as AD/NotPresent first. TryCreateLongDoublePeriod then forces
		/// start to BC and end to AD, which describes a span that crosses the era boundary.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateLongDoubleOrdinalYearPeriod(long startOrdinal, long endOrdinal, long basePrecisionLength)
		{
            DatePeriodPointParseResult start = TryCreateOrdinalYearPeriod(startOrdinal, basePrecisionLength);
            DatePeriodPointParseResult end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength);

            return TryCreateLongDoublePeriod(start, end);
        }

		/// <summary>
		/// Both ordinals are built with the same base precision and as AD/NotPresent.
		/// TryCreateDoublePeriod then requires the end to directly follow the start.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDoubleOrdinalYearPeriod(long startOrdinal, long endOrdinal, long basePrecisionLength)
		{
            DatePeriodPointParseResult start = TryCreateOrdinalYearPeriod(startOrdinal, basePrecisionLength);
            DatePeriodPointParseResult end = TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength);

            return TryCreateDoublePeriod(start, end);
        }

		/// <summary>
		/// The start ordinal takes its base precision and qualifier from the end, so a bare number
		/// before a full ordinal is read on the same scale. An end that is not an ordinal year
		/// gives null. The end modifier goes only to the end before the two are combined.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDoubleOrdinalYearPeriod(long startOrdinal, DatePeriodPointParseResult endYear, DateReferenceModifier endModifier)
		{
            DatePeriodPointParseResult result = null;
            int startOrdinalValue = (int)startOrdinal;

            DatePeriodPointParseResult start = null;
            if (endYear != null && endYear.Period is DatePeriodPointOrdinalYear)
            {
                DatePeriodPointOrdinalYear ordinalEnd = (DatePeriodPointOrdinalYear)endYear.Period;
                DatePeriodPointOrdinalYear ordinalStart = null;

                if (DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod(startOrdinalValue, ordinalEnd.BasePrecisionLength, ordinalEnd.Qualifier))
                    ordinalStart = new DatePeriodPointOrdinalYear(startOrdinalValue, ordinalEnd.BasePrecisionLength, ordinalEnd.Qualifier);

                // An invalid start ordinal gives no result.
                if (ordinalStart == null)
                    return null;

                start = new DatePeriodPointParseResult(ordinalStart, DatePeriodYearQualifierPresence.NotPresent);
                result = TryCreateDoublePeriod(start, ConvertToModifier(endYear, endModifier));
            }

            return result;
        }

		/// <summary>
		/// Each end may fall back to a single year on its own, so the two ends can be of different
		/// period types. TryCreateDoublePeriod then decides whether they are contiguous.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDoubleCardinalYearPeriod(long startZeroBasedYear, long endZeroBasedYear)
		{
            DatePeriodPointParseResult start = TryCreateCardinalYearPeriodFromZeroBasedYear(startZeroBasedYear);
            DatePeriodPointParseResult end = TryCreateCardinalYearPeriodFromZeroBasedYear(endZeroBasedYear);

            return TryCreateDoublePeriod(start, end);
        }

		/// <summary>
		/// Forces the qualifier and marks the result Present. A double AD period that becomes BC is
		/// first rebuilt from the period after its base, again as a double with the same modifier,
		/// and only then is the qualifier changed.
		/// </summary>
		public static DatePeriodPointParseResult ConvertToPresentQualifier(DatePeriodPointParseResult parseResult, DateReferenceYearQualifier qualifier)
		{
            if (parseResult == null)
                return null;

            DatePeriodPoint period = parseResult.Period;

            if (period.Multiplier == DatePeriodPointMultiplier.Double
                && period.Qualifier == DateReferenceYearQualifier.AD
                && qualifier == DateReferenceYearQualifier.BC)
            {
                DateReferenceModifier modifier = period.Modifier;
                period = period.GetBasePeriod().GetNextPeriod().ConvertToDoublePeriod().ConvertToModifier(modifier);
            }

            return new DatePeriodPointParseResult(period.ConvertToQualifier(qualifier), DatePeriodYearQualifierPresence.Present);
        }

		/// <summary>
		/// Only results whose qualifier was NotPresent take the suggested qualifier. Explicit
		/// results, and null, are returned unchanged. This is how context or the other end of a
		/// range fills in a missing era.
		/// </summary>
		public static DatePeriodPointParseResult ConvertToProbableQualifier(DatePeriodPointParseResult parseResult, DateReferenceYearQualifier qualifier)
		{
            if (parseResult == null || parseResult.QualifierPresence != DatePeriodYearQualifierPresence.NotPresent)
                return parseResult;

            return parseResult.ConvertToNewPeriod(parseResult.Period.ConvertToQualifier(qualifier));
        }

		/// <summary>
		/// Checking the month is left to DatePeriodPointMonth.TryCreate on the year's period.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateMonthPeriod(int month, DatePeriodPointParseResult year)
		{
            if (year != null)
                return year.ConvertToNewPeriod(DatePeriodPointMonth.TryCreate(month, year.Period));
            else
                return null;
        }

		/// <summary>
		/// Handles input where the number read as a year could be a day. It applies when the year
		/// is an unqualified single year whose value passes IsDayValid and the context ends in a
		/// single year. For example, month 3 with "year" 12 becomes day 12 of month 3 in the
		/// context's end year.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateMonthOrDayPeriodWithContext(int month, DatePeriodPointParseResult year, DateReference context)
		{
            DatePeriodPointParseResult result = null;

            if (context != null && year != null && year.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && year.Period is DatePeriodPointSingleYear)
            {
                DatePeriodPointSingleYear singleYear = (DatePeriodPointSingleYear)year.Period;

                if (DateReferencePoint.IsDayValid((int)singleYear.Year))
                {
                    long day = singleYear.Year;
                    DatePeriod endPeriod = context.EndPoint.GetPeriod();

                    if (endPeriod is DatePeriodPointSingleYear)
                    {
                        DatePeriodPointSingleYear contextEndPeriod = (DatePeriodPointSingleYear)endPeriod;
                        DatePeriodPointParseResult yearResult = new DatePeriodPointParseResult(new DatePeriodPointSingleYear(contextEndPeriod.Year, contextEndPeriod.Qualifier), DatePeriodYearQualifierPresence.NotPresent);

                        result = TryCreateDayPeriod(day, month, yearResult);
                    }
                }
            }

            // If the day reading does not apply or fails, the input is parsed as month plus year
            // after all.
            return result ?? TryCreateMonthPeriod(month, year);
        }

		/// <summary>
		/// The start month is placed in the end month's year, so only the end needs a year. The end
		/// must be a month period, otherwise the result is null.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTwoMonthPeriod(int startMonth, DatePeriodPointParseResult endMonthPeriod)
		{
            DatePeriodPointParseResult result = null;

            if (endMonthPeriod != null && endMonthPeriod.Period is DatePeriodPointMonth)
            {
                DatePeriodPointMonth month = (DatePeriodPointMonth)endMonthPeriod.Period;
                DatePeriodPointMonth startMonthPeriod = DatePeriodPointMonth.TryCreate(startMonth, month.GetYearPeriod());
                if (startMonthPeriod == null)
                    return null;

                DatePeriodPointParseResult start = new DatePeriodPointParseResult(startMonthPeriod, DatePeriodYearQualifierPresence.NotPresent);

                result = TryCreateDoublePeriod(start, endMonthPeriod);
            }

            return result;
        }

		/// <summary>
		/// Each month gets its own year, so the two months may fall in different years. They must
		/// still be contiguous for TryCreateDoublePeriod to accept them.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTwoMonthPeriod(int startMonth, DatePeriodPointParseResult startYear, int endMonth, DatePeriodPointParseResult endYear)
		{
            if (startYear == null || endYear == null)
                return null;

            DatePeriodPointParseResult start = TryCreateMonthPeriod(startMonth, startYear);
            DatePeriodPointParseResult end = TryCreateMonthPeriod(endMonth, endYear);

            return TryCreateDoublePeriod(start, end);
        }

		/// <summary>
		/// The start day borrows the end day's month and year. The pair is only accepted if the end
		/// day is the day right after the start day.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTwoDayPeriod(int startDay, DatePeriodPointParseResult endDayPeriod)
		{
            if (endDayPeriod == null || !(endDayPeriod.Period is DatePeriodPointDay))
                return null;

            DatePeriodPointDay day = (DatePeriodPointDay)endDayPeriod.Period;
            DatePeriodPointDay startDayPeriod = DatePeriodPointDay.TryCreate(startDay, day.Month, day.GetMonthPeriod().GetYearPeriod());
            if (startDayPeriod == null)
                return null;

            DatePeriodPointParseResult start = new DatePeriodPointParseResult(startDayPeriod, DatePeriodYearQualifierPresence.NotPresent);

            return TryCreateDoublePeriod(start, endDayPeriod);
        }

		/// <summary>
		/// The day is cast to int. Whether the day exists in that month and year is left to
		/// DatePeriodPointDay.TryCreate.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDayPeriod(long day, int month, DatePeriodPointParseResult year)
		{
            if (year != null)
                return year.ConvertToNewPeriod(DatePeriodPointDay.TryCreate((int)day, month, year.Period));
            else
                return null;
        }

		/// <summary>
		/// Each day gets its own month and year. Both must build and be contiguous for a result.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTwoDayPeriod(int startDay, int startMonth, DatePeriodPointParseResult startYear, int endDay, int endMonth, DatePeriodPointParseResult endYear)
		{
            if (startYear == null || endYear == null)
                return null;

            DatePeriodPointParseResult start = TryCreateDayPeriod(startDay, startMonth, startYear);
            DatePeriodPointParseResult end = TryCreateDayPeriod(endDay, endMonth, endYear);

            return TryCreateDoublePeriod(start, end);
        }

		/// <summary>
		/// The time is built from the year period plus the given month, day and time data. A null
		/// year gives null.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTimePeriod(DatePeriodPointTimeData timeData, int day, int month, DatePeriodPointParseResult year)
		{
            if (year != null)
                return year.ConvertToNewPeriod(DatePeriodPointTime.TryCreateFromTimeData(year.Period, month, day, timeData));
            else
                return null;
        }

		/// <summary>
		/// Takes its date from the context: a time context is reduced to its day first. If the
		/// context is then not a day, or the time data fails, the result is null.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateTimePeriodWithContext(DatePeriodPointTimeData timeData, DateReference context)
		{
            if (context == null)
                return null;

            DatePeriodPointParseResult result = null;
            DatePeriod period = context.GetPeriod();

            if (period is DatePeriodPointTime)
                period = ((DatePeriodPointTime)period).GetDayPeriod();

            if (period is DatePeriodPointDay)
            {
                DatePeriodPointDay day = (DatePeriodPointDay)period;
                DatePeriodPointTime time = DatePeriodPointTime.TryCreateFromTimeData(day.GetMonthPeriod().GetYearPeriod(), day.Month, day.Day, timeData);
                if (time != null)
                    result = new DatePeriodPointParseResult(time, DatePeriodYearQualifierPresence.NotPresent);
            }

            return result;
        }

		/// <summary>
		/// Applies the modifier to the period and keeps the parse result's other data. A null
		/// result gives null.
		/// </summary>
		public static DatePeriodPointParseResult ConvertToModifier(DatePeriodPointParseResult parseResult, DateReferenceModifier modifier)
		{
            if (parseResult == null)
                return null;

            return parseResult.ConvertToNewPeriod(parseResult.Period.ConvertToModifier(modifier));
        }

		/// <summary>
		/// Marks the start as BC and the end as AD, both Present, before the contiguity check, so
		/// rule 1 of TryOrderAndAdjustPeriods keeps the start first whenever it compares lower.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateLongDoublePeriod(DatePeriodPointParseResult start, DatePeriodPointParseResult end)
		{
			return TryCreateDoublePeriod(ConvertToPresentQualifier(start, DateReferenceYearQualifier.BC), ConvertToPresentQualifier(end, DateReferenceYearQualifier.AD));
		}

		/// <summary>
		/// The result is one double period built from the earlier end after ordering. Its modifier
		/// is the first non-None modifier of start and end, and it is marked Present if either end
		/// was Present. Ends that are equal, out of order in a way that cannot be fixed, or not
		/// directly adjacent give null.
		/// </summary>
		public static DatePeriodPointParseResult TryCreateDoublePeriod(DatePeriodPointParseResult start, DatePeriodPointParseResult end)
		{
			if (start == null || end == null)
				return null;

			if (!TryOrderAndAdjustPeriods(ref start, ref end, null) || !ArePeriodsContiguous(start.Period, end.Period))
				return null;

			DatePeriod result = start.Period.ConvertToModifier(CombineModifiersPreferringFirst(start, end)).ConvertToDoublePeriod();
			return new DatePeriodPointParseResult(result, CombinePresence(start, end));
		}

		/// <summary>
		/// Modifiers go on first. With a qualifier, the end is forced to it while the start only
		/// takes it when its own qualifier is missing. For example, in "300 to 200 BC" the BC
		/// applies to both, but an explicit AD on the start is kept.
		/// </summary>
		public static DatePeriodRange TryCreateRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReferenceYearQualifier? qualifier, DateReference context)
		{
            DatePeriodPointParseResult startResult = ConvertToModifier(start, startModifier);
            DatePeriodPointParseResult endResult = ConvertToModifier(end, endModifier);

            if (!qualifier.HasValue)
                return TryCreateRange(startResult, endResult, context);
            else
            {
                startResult = ConvertToProbableQualifier(startResult, qualifier.Value);
                endResult = ConvertToPresentQualifier(endResult, qualifier.Value);
            }

            return TryCreateRange(startResult, endResult, context);
        }

		/// <summary>
		/// Unlike TryCreateContiguousRange, the two ends may be any distance apart. Ordering may
		/// still swap them or change their qualifiers.
		/// </summary>
		public static DatePeriodRange TryCreateRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end, DateReference context)
		{
            if (start == null || end == null)
                return null;

            if (!TryOrderAndAdjustPeriods(ref start, ref end, context))
                return null;

            return DateReferenceRange.GetRangePeriod(start.Period, end.Period);
        }

        /// <summary>
        /// Same as TryCreateRange, but the end must be the period directly after the start, with
        /// modifiers ignored.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousRange(DatePeriodPointParseResult start, DatePeriodPointParseResult end, DateReference context)
        {
            if (start == null || end == null)
                return null;

            if (!TryOrderAndAdjustPeriods(ref start, ref end, context) || !ArePeriodsContiguous(start.Period, end.Period))
                return null;

            return DateReferenceRange.GetRangePeriod(start.Period, end.Period);
        }

		/// <summary>
		/// The numeric year is read as an unqualified AD single year. Both days share it and the
		/// month, and an invalid year makes both ends null.
		/// </summary>
		public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, long year, DateReference context)
		{
            DatePeriodPointParseResult parseResultYear = TryCreateSingleYearPeriod(year);
            DatePeriodPointParseResult start = TryCreateDayPeriod(startDay, month, parseResultYear);
            DatePeriodPointParseResult end = TryCreateDayPeriod(endDay, month, parseResultYear);

            return TryCreateRange(start, end, context);
        }

		public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, DatePeriodPointParseResult year, DateReference context)
		{
            return TryCreateDayRange(startDay, endDay, month, year, DateReferenceModifier.None, context);
        }

		/// <summary>
		/// Only the start day gets the modifier. A null year leaves both ends null, and
		/// TryCreateRange then returns null.
		/// </summary>
		public static DatePeriodRange TryCreateDayRange(long startDay, long endDay, int month, DatePeriodPointParseResult year, DateReferenceModifier startModifier, DateReference context)
		{
            DatePeriodPointParseResult start = null;
            DatePeriodPointParseResult end = null;

            if (year != null)
            {
                start = ConvertToModifier(TryCreateDayPeriod(startDay, month, year), startModifier);
                end = TryCreateDayPeriod(endDay, month, year);
            }

            return TryCreateRange(start, end, context);
        }

		/// <summary>
		/// Both months share one unqualified AD single year built from the numeric year.
		/// </summary>
		public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth, long year, DateReference context)
		{
            DatePeriodPointParseResult parseResultYear = TryCreateSingleYearPeriod(year);
            DatePeriodPointParseResult start = TryCreateMonthPeriod(startMonth, parseResultYear);
            DatePeriodPointParseResult end = TryCreateMonthPeriod(endMonth, parseResultYear);

            return TryCreateRange(start, end, context);
        }

		/// <summary>
		/// Like the day range above: the modifier goes on the start month only.
		/// </summary>
		public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth, DatePeriodPointParseResult year, DateReferenceModifier startModifier, DateReference context)
		{
            DatePeriodPointParseResult start = null;
            DatePeriodPointParseResult end = null;

            if (year != null)
            {
                start = ConvertToModifier(TryCreateMonthPeriod(startMonth, year), startModifier);
                end = TryCreateMonthPeriod(endMonth, year);
            }

            return TryCreateRange(start, end, context);
        }

		public static DatePeriodRange TryCreateMonthRange(int startMonth, int endMonth, DatePeriodPointParseResult year, DateReference context)
		{
            DatePeriodPointParseResult start = null;
            DatePeriodPointParseResult end = null;

            if (year != null)
            {
                start = TryCreateMonthPeriod(startMonth, year);
                end = TryCreateMonthPeriod(endMonth, year);
            }

            return TryCreateRange(start, end, context);
        }

		/// <summary>
		/// The bare start ordinal takes its scale and qualifier from the end, which must be an
		/// ordinal year. Each end gets its own modifier, and the two must be adjacent.
		/// </summary>
		public static DatePeriodRange TryCreateContiguousOrdinalRange(long ordinal, DatePeriodPointParseResult end, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReference context)
		{
            return TryCreateContiguousRange(GetStartOrdinalPeriod(ordinal, end, startModifier), ConvertToModifier(end, endModifier), context);
        }

        /// <summary>
        /// The end ordinal gets the optional qualifier. The start then copies it through
        /// GetStartOrdinalPeriod.
        /// </summary>
        public static DatePeriodRange TryCreateContiguousOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReferenceYearQualifier? qualifier, DateReference context)
        {
            return TryCreateContiguousOrdinalRange(startOrdinal, TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier), startModifier, endModifier, context);
        }

		/// <summary>
		/// Same as the contiguous form, but any gap between the two ordinals is allowed.
		/// </summary>
		public static DatePeriodRange TryCreateOrdinalRange(long ordinal, DatePeriodPointParseResult end, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReference context)
		{
            return TryCreateRange(GetStartOrdinalPeriod(ordinal, end, startModifier), ConvertToModifier(end, endModifier), context);
        }

		public static DatePeriodRange TryCreateOrdinalRange(long ordinal, DatePeriodPointParseResult end, DateReference context)
		{
            return TryCreateRange(GetStartOrdinalPeriod(ordinal, end, DateReferenceModifier.None), end, context);
        }

		public static DatePeriodRange TryCreateOrdinalRange(long startOrdinal, long endOrdinal, long basePrecisionLength, DateReferenceModifier startModifier, DateReferenceModifier endModifier, DateReferenceYearQualifier? qualifier, DateReference context)
		{
            return TryCreateOrdinalRange(startOrdinal, TryCreateOrdinalYearPeriod(endOrdinal, basePrecisionLength, qualifier), startModifier, endModifier, context);
        }

		/// <summary>
		/// A fail-detect request is checked before anything else, so it wins even when point is
		/// null. The context's era is then offered to an unqualified point: the era of a point
		/// context, or of a range context only when both of its ends agree.
		/// </summary>
		public static DateReferenceParseResult GetParseResultFromPoint(DatePeriodPointParseResult point, DateReference context, int score, bool failDetect)
		{
            if (failDetect)
                return DateReferenceParseResult.CreateFailDetectResult();
                  
            if (point == null)
                return null;

            if (context is DateReferencePoint && point != null)
                point = ConvertToProbableQualifier(point, ((DateReferencePoint)context).YearQualifier);
            else if (context is DateReferenceRange)
            {
                DateReferenceRange range = (DateReferenceRange)context;

                if (range.StartPoint.YearQualifier == range.EndPoint.YearQualifier)
                    point = ConvertToProbableQualifier(point, range.StartPoint.YearQualifier);
            }

            // The final point data must pass IsDataValid, otherwise the parse is dropped.
            if (!DateReferencePoint.IsDataValid(point.Period.ToPointData()))
                return null;

            return new DateReferenceParseResult(point.Period.ToPointData(), score);
        }

		/// <summary>
		/// Both ends of the range data are checked, and one invalid end drops the whole range.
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
		/// Reads a bare number as a replacement for the context's own number. With an ordinal-year
		/// context it becomes that ordinal on the same scale and era. With a day context it becomes
		/// that day of the same month and year: for example, 5 after a context of the 3rd gives the
		/// 5th. Other context types give null.
		/// </summary>
		public static DateReferenceParseResult GetParseResultForOrdinalWithContext(long ordinal, DateReference context, int matchingScore)
		{
            if (context == null)
                return null;

            DatePeriodPoint point = null;
            DatePeriod period = context.GetPeriod();

            if (period is DatePeriodPointOrdinalYear)
            {
                DatePeriodPointOrdinalYear year = (DatePeriodPointOrdinalYear)period;
                if (DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod((int)ordinal, year.BasePrecisionLength, year.Qualifier))
                    point = new DatePeriodPointOrdinalYear((int)ordinal, year.BasePrecisionLength, year.Qualifier);
            }
            else if (period is DatePeriodPointDay)
            {
                DatePeriodPointDay day = (DatePeriodPointDay)period;
                if (DatePeriodPointDay.IsValidDayPeriod(day.Year, day.Month, (int)ordinal, day.Qualifier))
                    point = new DatePeriodPointDay(day.Year, day.Month, (int)ordinal, day.Qualifier, DatePeriodPointMultiplier.None, DateReferenceModifier.None);
            }

            if (point == null)
                return null;

            return new DateReferenceParseResult(point.ToPointData(), matchingScore);
        }

		/// <summary>
		/// Builds an unqualified start ordinal on the end's base precision and qualifier, with the
		/// start modifier. Null if the end is missing, not an ordinal year, or the ordinal is
		/// invalid on that scale.
		/// </summary>
		private static DatePeriodPointParseResult GetStartOrdinalPeriod(long ordinal, DatePeriodPointParseResult end, DateReferenceModifier startModifier)
		{
            if (end == null || !(end.Period is DatePeriodPointOrdinalYear))
                return null;

            DatePeriodPointOrdinalYear ordinalEnd = (DatePeriodPointOrdinalYear)end.Period;
            DatePeriodPointOrdinalYear ordinalStart = null;

            if (DatePeriodPointOrdinalYear.IsValidOrdinalYearPeriod((int)ordinal, ordinalEnd.BasePrecisionLength, ordinalEnd.Qualifier))
                ordinalStart = new DatePeriodPointOrdinalYear((int)ordinal, ordinalEnd.BasePrecisionLength, ordinalEnd.Qualifier, DatePeriodPointMultiplier.None, null, startModifier);

            if (ordinalStart == null)
                return null;

            return new DatePeriodPointParseResult(ordinalStart, DatePeriodYearQualifierPresence.NotPresent);
        }

		/// <summary>
		/// Two periods are contiguous when the start's next period equals the end once both
		/// modifiers are removed, so for example an "early" modifier does not block adjacency. A
		/// null start counts as not contiguous.
		/// </summary>
		private static bool ArePeriodsContiguous(DatePeriodPoint start, DatePeriodPoint end)
		{
            return start != null && object.Equals(start.GetNextPeriod().ConvertToModifier(DateReferenceModifier.None), end.ConvertToModifier(DateReferenceModifier.None));
        }

		/// <summary>
		/// Rules are tried in order. The first that fires sets willOrder, and later rules are then
		/// skipped. start and end are passed by ref, so callers receive the swapped or
		/// reinterpreted results. The result is false only when no rule fires, which happens when
		/// the ends compare equal and no qualifier or year adjustment applies.
		/// </summary>
		private static bool TryOrderAndAdjustPeriods(ref DatePeriodPointParseResult start, ref DatePeriodPointParseResult end, DateReference context)
		{
			bool willOrder = false;
			DateReferencePointData startData = start.Period.ToPointData();
			DateReferencePointData endData = end.Period.ToPointData();

			// This comparison is taken once from the original data. The last two rules use it even
			// after earlier rules have looked at converted values.
			int comparison = startData.CompareValuesTo(endData);

			// Rule 1: both eras were written and start already comes first, so nothing changes.
			if (comparison < 0 && start.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.QualifierPresence == DatePeriodYearQualifierPresence.Present)
				willOrder = true;

			// Rule 2: an unqualified start before an explicit BC end takes the BC era if, read as
			// BC, it still comes first.
			if (!willOrder && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.Period.Qualifier == DateReferenceYearQualifier.BC && start.Period.ConvertToQualifier(end.Period.Qualifier).ToPointData().CompareValuesTo(endData) < 0)
			{
				start = ConvertToProbableQualifier(start, end.Period.Qualifier);
				willOrder = true;
			}

			// Rule 3: the mirror case, where an explicit BC start passes its era to an unqualified
			// end that comes later when read as BC.
			if (!willOrder && start.QualifierPresence == DatePeriodYearQualifierPresence.Present && start.Period.Qualifier == DateReferenceYearQualifier.BC && end.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && startData.CompareValuesTo(end.Period.ConvertToQualifier(start.Period.Qualifier).ToPointData()) < 0)
			{
				end = ConvertToProbableQualifier(end, start.Period.Qualifier);
				willOrder = true;
			}

			// Rule 4: an unqualified start that, read as BC, falls after an explicit BC end is
			// made BC and the two are swapped.
			if (!willOrder && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.Present && end.Period.Qualifier == DateReferenceYearQualifier.BC && start.Period.ConvertToQualifier(DateReferenceYearQualifier.BC).ToPointData().CompareValuesTo(endData) > 0)
			{
				DatePeriodPointParseResult temp = ConvertToProbableQualifier(start, end.Period.Qualifier);
				start = end;
				end = temp;
				willOrder = true;
			}

			// Rule 5 applies only to AD single years, and only without context or with a context
			// whose start and end are both AD.
			if (!willOrder && start.Period.Qualifier == DateReferenceYearQualifier.AD && end.Period.Qualifier == DateReferenceYearQualifier.AD && start.Period is DatePeriodPointSingleYear && end.Period is DatePeriodPointSingleYear)
			{
				// Apply the start year's leading digits to an abbreviated end year
				if ((context == null || IsCommonQualifierEqual(context, DateReferenceYearQualifier.AD)))
				{
					DatePeriodPointSingleYear singleYearStart = (DatePeriodPointSingleYear)start.Period;
					DatePeriodPointSingleYear singleYearEnd = (DatePeriodPointSingleYear)end.Period;
					// Log10 truncated gives the digit count minus one: 1995 gives 3, and 98 gives
					// 1.
					int startDigits = (int)Math.Log10(singleYearStart.Year);
					int endDigits = (int)Math.Log10(singleYearEnd.Year);

					if (startDigits > endDigits)
					{
						// For 1995 and 98: the divisor is 100, the masked start is 1900, and the
						// new end is 1998, which is accepted because it is after 1995. For 1995
						// and 5 the new end would be 1995, which is not later than the start, so
						// the end is left unchanged.
						long divisor = (long)Math.Pow(10, endDigits + 1);
						long maskedHighDigitsStart = (singleYearStart.Year / divisor) * divisor;
						long newYearEnd = singleYearEnd.Year + maskedHighDigitsStart;

						if (singleYearStart.Year < newYearEnd)
						{
							DatePeriodPointSingleYear adjustedYear = new DatePeriodPointSingleYear(newYearEnd, singleYearEnd.Qualifier, singleYearEnd.Multiplier, singleYearEnd.Part, singleYearEnd.Hint, singleYearEnd.Modifier);
							end = end.ConvertToNewPeriod(adjustedYear);
							willOrder = true;
						}
					}
				}
			}

			// Rule 6: two unqualified ends that are out of order as AD but in order as BC are both
			// read as BC.
			if (!willOrder && start.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && end.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent && ConvertToProbableQualifier(start, DateReferenceYearQualifier.AD).Period.ToPointData().CompareValuesTo(ConvertToProbableQualifier(end, DateReferenceYearQualifier.AD).Period.ToPointData()) > 0 && ConvertToProbableQualifier(start, DateReferenceYearQualifier.BC).Period.ToPointData().CompareValuesTo(ConvertToProbableQualifier(end, DateReferenceYearQualifier.BC).Period.ToPointData()) < 0)
			{
				start = ConvertToProbableQualifier(start, DateReferenceYearQualifier.BC);
				end = ConvertToProbableQualifier(end, DateReferenceYearQualifier.BC);
				willOrder = true;
			}

			// Rule 7: otherwise, ends in the wrong order are just swapped, with their qualifiers
			// unchanged.
			if (!willOrder && comparison > 0)
			{
				DatePeriodPointParseResult temp = start;
				start = end;
				end = temp;
				willOrder = true;
			}

			// Rule 8: ends already in order are accepted as they are.
			if (!willOrder && comparison < 0)
				willOrder = true;

			return willOrder;
		}

		/// <summary>
		/// True only when both the start and the end point of the reference carry the given
		/// qualifier.
		/// </summary>
		private static bool IsCommonQualifierEqual(DateReference reference, DateReferenceYearQualifier qualifier)
		{
			return reference.StartPoint.YearQualifier == qualifier && reference.EndPoint.YearQualifier == qualifier;
		}

		/// <summary>
		/// Present wins: the combined result is NotPresent only when neither side was Present.
		/// </summary>
		private static DatePeriodYearQualifierPresence CombinePresence(DatePeriodPointParseResult first, DatePeriodPointParseResult second)
		{
			return first.QualifierPresence != DatePeriodYearQualifierPresence.Present && second.QualifierPresence != DatePeriodYearQualifierPresence.Present ? DatePeriodYearQualifierPresence.NotPresent : DatePeriodYearQualifierPresence.Present;
		}

		/// <summary>
		/// Takes the first side's modifier unless it is None, then the second side's. If both are
		/// None or missing, the result is None.
		/// </summary>
		private static DateReferenceModifier CombineModifiersPreferringFirst(DatePeriodPointParseResult first, DatePeriodPointParseResult second)
		{
			return first != null && first.Period.Modifier != DateReferenceModifier.None ? first.Period.Modifier : ((second == null || second.Period.Modifier == DateReferenceModifier.None) ? DateReferenceModifier.None : second.Period.Modifier);
		}
	}
}
