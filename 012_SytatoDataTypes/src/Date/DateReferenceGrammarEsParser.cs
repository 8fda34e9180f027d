using System;
using System.Collections.Generic;
using System.Globalization;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// The Spanish date parser, written by hand over the Spanish lexer's tokens (the generated parser of the Spanish
	/// grammar is in neither copy). It reads the forms DatePeriodRendererEs writes: days (with a time), months, years
	/// (with their halves, quarters and seasons), the cardinal years "los años 1.960", the ordinal years "siglo 20",
	/// their doubles ("5 o 6 de marzo"), ranges ("5 – 7 de marzo de 2001", "marzo a mayo de 2001", "siglos 3.º a
	/// 5.º", "44 a. C. al 30 d. C."), the modifiers "c.", "principios", "mediados" and "finales", and the era markers
	/// "a. C." and "d. C.". Like the English parser it builds its periods through DateReferenceParserUtility, so a
	/// date that does not exist (a day past the month's end, an hour past 23) gives no result.
	/// </summary>
	internal sealed class DateReferenceGrammarEsParser : DateReferenceGrammarParserBase
	{
		#region Instance variables

		List<IToken> m_tokens;
		int m_position;
		int? m_score;
		DateReference m_context;

		#endregion

		public DateReferenceGrammarEsParser(ITokenStream input)
			: base(input)
		{
		}

		/// <summary>
		/// The culture whose format settings the parser reads numbers with.
		/// </summary>
		public CultureInfo CultureInfo { get; set; }

		/// <summary>
		/// Reads the whole token stream as one date. The first form (in the order of the alternatives below) that reads
		/// every token gives the result; none gives null. The stream is left after the date's last token (trailing
		/// whitespace aside), where the data type's detection looks for the end of the date.
		/// </summary>
		public override DateReferenceParseResult ParseDate(DateReference context)
		{
			m_context = context;
			m_tokens = new List<IToken>();
			while (input.LA(1) != EOF)
			{
				m_tokens.Add(input.LT(1));
				input.Consume();
			}

			var alternatives = new Func<DateReferenceParseResult>[] { DayRange, MonthRange, OrdinalYearRange, GenericRange, Point };
			foreach (var alternative in alternatives)
			{
				m_position = 0;
				m_score = null;
				try
				{
					DateReferenceParseResult result = alternative();
					int nEnd = m_position;
					SkipWhitespace();
					if (m_position != m_tokens.Count)
						continue;

					input.Seek(m_tokens[nEnd - 1].TokenIndex + 1);
					return result;
				}
				catch (RecognitionException)
				{
				}
				catch (ArgumentException)
				{
				}
			}

			return null;
		}

		#region Dates and ranges

		/// <summary>
		/// "5 – 7 de marzo de 2001": both days in the end's month and year.
		/// </summary>
		DateReferenceParseResult DayRange()
		{
			int nStartDay = Day();
			RangeSeparator();
			int nEndDay = Day();
			int nMonth = MonthOfYear();
			DatePeriodPointParseResult year = Year();
			return GetRangeResult(DateReferenceParserUtility.TryCreateDayRange(nStartDay, nEndDay, nMonth, year, m_context));
		}

		/// <summary>
		/// "marzo a mayo de 2001": the start month in the end's year, each with its own modifier.
		/// </summary>
		DateReferenceParseResult MonthRange()
		{
			DateReferenceModifier startModifier = OptionalModifier();
			int nStartMonth = Month();
			RangeSeparator();
			DateReferenceModifier endModifier = OptionalModifier();
			int nEndMonth = Month();
			Match(DE);
			DatePeriodPointParseResult year = Year();
			return GetRangeResult(DateReferenceParserUtility.TryCreateRange(DateReferenceParserUtility.TryCreateMonthPeriod(nStartMonth, year),
				DateReferenceParserUtility.TryCreateMonthPeriod(nEndMonth, year), startModifier, endModifier, null, m_context));
		}

		/// <summary>
		/// "siglos 3.º a 5.º d. C.", "siglos finales del 3.º a principios del 5.º a. C.": the start ordinal takes the
		/// end's length and era.
		/// </summary>
		DateReferenceParseResult OrdinalYearRange()
		{
			long nBasePrecisionLength = YearPeriodName(true);
			DateReferenceModifier startModifier = OptionalModifier();
			int nStartOrdinal = Ordinal();
			RangeSeparator();
			DateReferenceModifier endModifier = OptionalModifier();
			int nEndOrdinal = Ordinal();
			DateReferenceYearQualifier? qualifier = OptionalQualifier();
			DatePeriodPointParseResult end = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(nEndOrdinal, nBasePrecisionLength, qualifier);
			return GetRangeResult(DateReferenceParserUtility.TryCreateOrdinalRange(nStartOrdinal, end, startModifier, endModifier, m_context));
		}

		/// <summary>
		/// Two dates, each written in full: "5 de marzo de 2001 al 7 de abril de 2001", "1990 – 1995", "50 – 30 a. C."
		/// (an end's era is offered to a start without one).
		/// </summary>
		DateReferenceParseResult GenericRange()
		{
			DatePeriodPointParseResult start = PointPeriod();
			RangeSeparator();
			DatePeriodPointParseResult end = PointPeriod();
			return GetRangeResult(DateReferenceParserUtility.TryCreateRange(start, end, m_context));
		}

		DateReferenceParseResult Point()
		{
			return DateReferenceParserUtility.GetParseResultFromPoint(PointPeriod(), m_context, m_score ?? DefaultScore, false);
		}

		DateReferenceParseResult GetRangeResult(DatePeriodRange range)
		{
			return DateReferenceParserUtility.GetParseResultFromRange(range, m_context, m_score ?? DefaultScore, false);
		}

		#endregion

		#region Points

		/// <summary>
		/// A modifier ("c. ", "principios de ") and the longest of the forms of one period that follows it.
		/// </summary>
		DatePeriodPointParseResult PointPeriod()
		{
			DateReferenceModifier modifier = OptionalModifier();
			DatePeriodPointParseResult period = Longest(DayPoint, DoubleDay, MonthPoint, DoubleMonth, YearPoint, PartOfPeriod, Season, CardinalYear, OrdinalYear, DoubleLong);
			return modifier == DateReferenceModifier.None ? period : DateReferenceParserUtility.ConvertToModifier(period, modifier);
		}

		/// <summary>
		/// "5 de marzo de 2001", with a time after it ("14", "9:30", "14:30:15").
		/// </summary>
		DatePeriodPointParseResult DayPoint()
		{
			int nDay = Day();
			int nMonth = MonthOfYear();
			DatePeriodPointParseResult year = Year();
			if (!IsNext(ONE_DIGIT_NUMBER, TWO_DIGIT_NUMBER))
				return DateReferenceParserUtility.TryCreateDayPeriod(nDay, nMonth, year);

			int nHour = Number();
			int? nMinute = null;
			int? nSecond = null;
			if (TryMatch(COLON))
			{
				nMinute = Number();
				if (TryMatch(COLON))
					nSecond = Number();
			}
			return DateReferenceParserUtility.TryCreateTimePeriod(new DatePeriodPointTimeData(nHour, nMinute, nSecond), nDay, nMonth, year);
		}

		/// <summary>
		/// "5 o 6 de marzo de 2001", "5/6 de marzo de 2001".
		/// </summary>
		DatePeriodPointParseResult DoubleDay()
		{
			int nStartDay = Day();
			UncertaintySeparator();
			int nEndDay = Day();
			int nMonth = MonthOfYear();
			return DateReferenceParserUtility.TryCreateTwoDayPeriod(nStartDay, DateReferenceParserUtility.TryCreateDayPeriod(nEndDay, nMonth, Year()));
		}

		DatePeriodPointParseResult MonthPoint()
		{
			int nMonth = Month();
			Match(DE);
			return DateReferenceParserUtility.TryCreateMonthPeriod(nMonth, Year());
		}

		/// <summary>
		/// "marzo o abril de 2001".
		/// </summary>
		DatePeriodPointParseResult DoubleMonth()
		{
			int nStartMonth = Month();
			UncertaintySeparator();
			int nEndMonth = Month();
			Match(DE);
			return DateReferenceParserUtility.TryCreateTwoMonthPeriod(nStartMonth, DateReferenceParserUtility.TryCreateMonthPeriod(nEndMonth, Year()));
		}

		DatePeriodPointParseResult YearPoint()
		{
			return Year();
		}

		/// <summary>
		/// Two days, months or years each written in full: "31 de marzo de 2001 o 1.º de abril de 2001", "1999 o 2000",
		/// "1 a. C. o 1 d. C.".
		/// </summary>
		DatePeriodPointParseResult DoubleLong()
		{
			DatePeriodPointParseResult start = Longest(DayWithoutTime, MonthPoint, YearPoint);
			UncertaintySeparator();
			DatePeriodPointParseResult end = Longest(DayWithoutTime, MonthPoint, YearPoint);
			return DateReferenceParserUtility.TryCreateDoublePeriod(start, end);
		}

		DatePeriodPointParseResult DayWithoutTime()
		{
			int nDay = Day();
			int nMonth = MonthOfYear();
			return DateReferenceParserUtility.TryCreateDayPeriod(nDay, nMonth, Year());
		}

		/// <summary>
		/// "segunda mitad de 1999", "4.º cuarto 1999", "1.ª mitad de los años 1.960", "segunda mitad del siglo 20".
		/// </summary>
		DatePeriodPointParseResult PartOfPeriod()
		{
			int nPart = Ordinal();
			bool bHalf = TryMatch(MITAD);
			if (!bHalf)
				Match(CUARTO);
			if (!TryMatch(DE))
				TryMatch(DEL);
			DatePeriodPointParseResult period = bHalf ? Longest(YearPoint, CardinalYear, OrdinalYear) : Year();
			return bHalf ? DateReferenceParserUtility.TryCreateHalfPeriod(nPart, period) : DateReferenceParserUtility.TryCreateQuarterYearPeriod(nPart, period);
		}

		/// <summary>
		/// "invierno de 1999", "verano de 1999 (hemisferio sur)".
		/// </summary>
		DatePeriodPointParseResult Season()
		{
			DateReferenceSeason season;
			switch (Next())
			{
				case INVIERNO: season = DateReferenceSeason.Winter; break;
				case PRIMAVERA: season = DateReferenceSeason.Spring; break;
				case VERANO: season = DateReferenceSeason.Summer; break;
				case OTONO: season = DateReferenceSeason.Fall; break;
				default: throw new RecognitionException();
			}
			AdjustScore(StrongMatchScore, ref m_score);
			Match(DE);
			DatePeriodPointParseResult year = Year();
			DateReferenceHint hint = DateReferenceHint.Season;
			if (TryMatch(LEFT_PAREN))
			{
				Match(HEMISFERIO);
				if (!TryMatch(SUR))
					Match(AUSTRAL);
				Match(RIGHT_PAREN);
				hint = DateReferenceHint.SouthernSeason;
			}
			return DateReferenceParserUtility.TryCreateSeason(new DatePeriodPointSeasonData(season, hint), year);
		}

		/// <summary>
		/// "los años 1.960", "años 1.960" (after a part), and the doubles "los años 1.960 o 1.970".
		/// </summary>
		DatePeriodPointParseResult CardinalYear()
		{
			TryMatch(LOS);
			Match(ANOS);
			AdjustScore(StrongMatchScore, ref m_score);
			long nStart = GroupedNumber();
			DateReferenceYearQualifier? startQualifier = OptionalQualifier();
			DatePeriodPointParseResult start = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(nStart);
			if (!IsNext(LETTER_O, SLASH))
				return ApplyQualifier(start, startQualifier, true);

			UncertaintySeparator();
			long nEnd = GroupedNumber();
			DateReferenceYearQualifier? endQualifier = OptionalQualifier();
			return CreateDoublePeriod(start, startQualifier, DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(nEnd), endQualifier);
		}

		/// <summary>
		/// "siglo 20", "milenio 2 d. C.", and the doubles "siglo 19.º o 20.º", "siglo primer o segundo d. C.".
		/// </summary>
		DatePeriodPointParseResult OrdinalYear()
		{
			long nBasePrecisionLength = YearPeriodName(false);
			int nStart = Ordinal();
			DateReferenceYearQualifier? startQualifier = OptionalQualifier();
			if (!IsNext(LETTER_O, SLASH))
				return DateReferenceParserUtility.TryCreateOrdinalYearPeriod(nStart, nBasePrecisionLength, startQualifier);

			UncertaintySeparator();
			int nEnd = Ordinal();
			DateReferenceYearQualifier? endQualifier = OptionalQualifier();
			return CreateDoublePeriod(DateReferenceParserUtility.TryCreateOrdinalYearPeriod(nStart, nBasePrecisionLength), startQualifier,
				DateReferenceParserUtility.TryCreateOrdinalYearPeriod(nEnd, nBasePrecisionLength), endQualifier);
		}

		/// <summary>
		/// A double of two periods whose eras are written after either or after the second alone (then shared).
		/// </summary>
		static DatePeriodPointParseResult CreateDoublePeriod(DatePeriodPointParseResult start, DateReferenceYearQualifier? startQualifier,
			DatePeriodPointParseResult end, DateReferenceYearQualifier? endQualifier)
		{
			start = startQualifier == null && endQualifier != null
				? ApplyQualifier(start, endQualifier, false)
				: ApplyQualifier(start, startQualifier, true);
			return DateReferenceParserUtility.TryCreateDoublePeriod(start, ApplyQualifier(end, endQualifier, true));
		}

		static DatePeriodPointParseResult ApplyQualifier(DatePeriodPointParseResult period, DateReferenceYearQualifier? qualifier, bool bPresent)
		{
			if (qualifier == null)
				return period;

			return bPresent
				? DateReferenceParserUtility.ConvertToPresentQualifier(period, qualifier.Value)
				: DateReferenceParserUtility.ConvertToProbableQualifier(period, qualifier.Value);
		}

		#endregion

		#region Words and numbers

		/// <summary>
		/// A year and its era, if written: "2001", "12.000", "44 a. C.".
		/// </summary>
		DatePeriodPointParseResult Year()
		{
			long nYear = GroupedNumber();
			DateReferenceYearQualifier? qualifier = OptionalQualifier();
			return qualifier == null
				? DateReferenceParserUtility.TryCreateSingleYearPeriod(nYear)
				: DateReferenceParserUtility.TryCreateSingleYearPeriod(nYear, qualifier.Value);
		}

		/// <summary>
		/// "a. C." (before Christ) or "d. C." (anno Domini); null when neither follows.
		/// </summary>
		DateReferenceYearQualifier? OptionalQualifier()
		{
			int nStart = m_position;
			DateReferenceYearQualifier? qualifier = null;
			switch (Next())
			{
				case AC: qualifier = DateReferenceYearQualifier.BC; break;
				case DC: qualifier = DateReferenceYearQualifier.AD; break;
				case LETTER_A:
				case LETTER_D:
					qualifier = Current.Type == LETTER_A ? DateReferenceYearQualifier.BC : DateReferenceYearQualifier.AD;
					if (!TryMatch(PERIOD) || !TryMatch(LETTER_C) || !TryMatch(PERIOD))
						qualifier = null;
					break;
			}
			if (qualifier == null)
				m_position = nStart;
			else
				AdjustScore(ExactMatchScore, ref m_score);
			return qualifier;
		}

		/// <summary>
		/// "c.", "principios", "mediados" or "finales", with the "de"/"del" after the last three.
		/// </summary>
		DateReferenceModifier OptionalModifier()
		{
			int nStart = m_position;
			switch (Next())
			{
				case LETTER_C:
					if (TryMatch(PERIOD))
						return DateReferenceModifier.Circa;
					break;
				case CIRCA:
					return DateReferenceModifier.Circa;
				case PRINCIPIOS:
					return PrepositionAfter(DateReferenceModifier.Early);
				case MEDIADOS:
					return PrepositionAfter(DateReferenceModifier.Middle);
				case FINALES:
					return PrepositionAfter(DateReferenceModifier.Late);
			}
			m_position = nStart;
			return DateReferenceModifier.None;
		}

		DateReferenceModifier PrepositionAfter(DateReferenceModifier modifier)
		{
			if (!TryMatch(DE))
				TryMatch(DEL);
			return modifier;
		}

		/// <summary>
		/// "–" between numbers; "a", "al" or "a la" between words.
		/// </summary>
		void RangeSeparator()
		{
			if (TryMatch(DASH) || TryMatch(AL))
				return;
			Match(LETTER_A);
			if (IsNext(PERIOD))
				throw new RecognitionException();
			TryMatch(LA);
		}

		void UncertaintySeparator()
		{
			if (!TryMatch(SLASH))
				Match(LETTER_O);
		}

		/// <summary>
		/// A day: "5" or "1.º".
		/// </summary>
		int Day()
		{
			int nDay = Number();
			int nStart = m_position;
			if (!(TryMatch(PERIOD, false) && TryMatch(ORDINAL_MASCULINE, false)))
				m_position = nStart;
			return nDay;
		}

		/// <summary>
		/// A day's month between the "de"s that join it to its day and year: "de marzo de".
		/// </summary>
		int MonthOfYear()
		{
			Match(DE);
			int nMonth = Month();
			Match(DE);
			return nMonth;
		}

		int Month()
		{
			int nMonth;
			switch (Next())
			{
				case ENERO: case ENE: nMonth = 1; break;
				case FEBRERO: case FEB: nMonth = 2; break;
				case MARZO: case MAR: nMonth = 3; break;
				case ABRIL: case ABR: nMonth = 4; break;
				case MAYO: case MAY: nMonth = 5; break;
				case JUNIO: case JUN: nMonth = 6; break;
				case JULIO: case JUL: nMonth = 7; break;
				case AGOSTO: case AGO: nMonth = 8; break;
				case SEPTIEMBRE: case SETIEMBRE: case SEP: nMonth = 9; break;
				case OCTUBRE: case OCT: nMonth = 10; break;
				case NOVIEMBRE: case NOV: nMonth = 11; break;
				case DICIEMBRE: case DIC: nMonth = 12; break;
				default: throw new RecognitionException();
			}
			AdjustScore(StrongMatchScore, ref m_score);
			return nMonth;
		}

		/// <summary>
		/// "década", "siglo", "milenio" (or their plurals) as the number of years they span.
		/// </summary>
		long YearPeriodName(bool bPlural)
		{
			int nType = Next();
			long nYears;
			if (nType == (bPlural ? DECADAS : DECADA))
				nYears = 10;
			else if (nType == (bPlural ? SIGLOS : SIGLO))
				nYears = 100;
			else if (nType == (bPlural ? MILENIOS : MILENIO))
				nYears = 1000;
			else
				throw new RecognitionException();
			AdjustScore(StrongMatchScore, ref m_score);
			return nYears;
		}

		/// <summary>
		/// An ordinal: a bare number ("20"), a number with its suffix ("3.º", "2.ª") or one of the first three as a
		/// word ("primer", "segunda", "tercer").
		/// </summary>
		int Ordinal()
		{
			int nStart = m_position;
			switch (Next())
			{
				case PRIMER: case PRIMERA: case PRIMERO: return 1;
				case SEGUNDO: case SEGUNDA: return 2;
				case TERCERO: case TERCERA: return 3;
				case UNKNOWN_WORD:
					// The lexer has no rule for the apocopated "tercer".
					if (string.Equals(Current.Text, "tercer", StringComparison.OrdinalIgnoreCase))
						return 3;
					throw new RecognitionException();
			}
			m_position = nStart;
			int nOrdinal = Number();
			int nSuffix = m_position;
			if (!(TryMatch(PERIOD, false) && (TryMatch(ORDINAL_MASCULINE, false) || TryMatch(ORDINAL_FEMININE, false))))
				m_position = nSuffix;
			return nOrdinal;
		}

		int Number()
		{
			long nNumber = GroupedNumber();
			if (nNumber > int.MaxValue)
				throw new RecognitionException();
			return (int) nNumber;
		}

		/// <summary>
		/// A number, its digits grouped as the format culture writes them ("1.960", "12.000").
		/// </summary>
		long GroupedNumber()
		{
			if (!IsNext(ONE_DIGIT_NUMBER, TWO_DIGIT_NUMBER, THREE_DIGIT_NUMBER, LONG_NUMBER))
				throw new RecognitionException();

			SkipWhitespace();
			string strNumber = m_tokens[m_position++].Text;
			string strGroupSeparator = (CultureInfo ?? CultureInfo.CurrentCulture).NumberFormat.NumberGroupSeparator;
			while (strNumber.Length <= 15 && m_position + 1 < m_tokens.Count && m_tokens[m_position].Text == strGroupSeparator
				&& m_tokens[m_position + 1].Type == THREE_DIGIT_NUMBER)
			{
				strNumber += m_tokens[m_position + 1].Text;
				m_position += 2;
			}
			long nNumber;
			if (!long.TryParse(strNumber, NumberStyles.None, CultureInfo.InvariantCulture, out nNumber))
				throw new RecognitionException();
			return nNumber;
		}

		#endregion

		#region Token matching

		/// <summary>
		/// Parses each form from the current token and keeps the one that reads the most tokens (the first of equal
		/// lengths), as the generated parsers' predictions do; its result may be null where the values it read form
		/// no date. No form read throws.
		/// </summary>
		DatePeriodPointParseResult Longest(params Func<DatePeriodPointParseResult>[] forms)
		{
			int nStart = m_position;
			int? nScore = m_score;
			int nBestEnd = -1;
			int? nBestScore = null;
			DatePeriodPointParseResult best = null;
			foreach (var form in forms)
			{
				m_position = nStart;
				m_score = nScore;
				try
				{
					DatePeriodPointParseResult result = form();
					if (m_position > nBestEnd)
					{
						nBestEnd = m_position;
						nBestScore = m_score;
						best = result;
					}
				}
				catch (RecognitionException)
				{
				}
				catch (ArgumentException)
				{
					// A period's constructor rejected the values this form read.
				}
			}
			if (nBestEnd < 0)
				throw new RecognitionException();

			m_position = nBestEnd;
			m_score = nBestScore;
			return best;
		}

		IToken Current
		{
			get { return m_tokens[m_position - 1]; }
		}

		void SkipWhitespace()
		{
			while (m_position < m_tokens.Count && m_tokens[m_position].Type == WS)
				m_position++;
		}

		/// <summary>
		/// The type of the next token other than whitespace, which is read; EOF at the end.
		/// </summary>
		int Next()
		{
			SkipWhitespace();
			return m_position < m_tokens.Count ? m_tokens[m_position++].Type : EOF;
		}

		bool IsNext(params int[] types)
		{
			int nStart = m_position;
			int nType = Next();
			m_position = nStart;
			return Array.IndexOf(types, nType) >= 0;
		}

		/// <summary>
		/// Reads the next token if it is of the type (after whitespace, unless bSkipWhitespace is false).
		/// </summary>
		bool TryMatch(int type, bool bSkipWhitespace = true)
		{
			int nStart = m_position;
			if (bSkipWhitespace)
				SkipWhitespace();
			if (m_position < m_tokens.Count && m_tokens[m_position].Type == type)
			{
				m_position++;
				return true;
			}
			m_position = nStart;
			return false;
		}

		void Match(int type)
		{
			if (!TryMatch(type))
				throw new RecognitionException();
		}

		#endregion

		#region Token types (those of DateReferenceGrammarEsLexer)

		const int EOF = DateReferenceGrammarEsLexer.EOF;
		const int ABR = DateReferenceGrammarEsLexer.ABR;
		const int ABRIL = DateReferenceGrammarEsLexer.ABRIL;
		const int AC = DateReferenceGrammarEsLexer.AC;
		const int AGO = DateReferenceGrammarEsLexer.AGO;
		const int AGOSTO = DateReferenceGrammarEsLexer.AGOSTO;
		const int AL = DateReferenceGrammarEsLexer.AL;
		const int ANOS = DateReferenceGrammarEsLexer.ANOS;
		const int AUSTRAL = DateReferenceGrammarEsLexer.AUSTRAL;
		const int CIRCA = DateReferenceGrammarEsLexer.CIRCA;
		const int COLON = DateReferenceGrammarEsLexer.COLON;
		const int CUARTO = DateReferenceGrammarEsLexer.CUARTO;
		const int DASH = DateReferenceGrammarEsLexer.DASH;
		const int DC = DateReferenceGrammarEsLexer.DC;
		const int DE = DateReferenceGrammarEsLexer.DE;
		const int DECADA = DateReferenceGrammarEsLexer.DECADA;
		const int DECADAS = DateReferenceGrammarEsLexer.DECADAS;
		const int DEL = DateReferenceGrammarEsLexer.DEL;
		const int DIC = DateReferenceGrammarEsLexer.DIC;
		const int DICIEMBRE = DateReferenceGrammarEsLexer.DICIEMBRE;
		const int ENE = DateReferenceGrammarEsLexer.ENE;
		const int ENERO = DateReferenceGrammarEsLexer.ENERO;
		const int FEB = DateReferenceGrammarEsLexer.FEB;
		const int FEBRERO = DateReferenceGrammarEsLexer.FEBRERO;
		const int FINALES = DateReferenceGrammarEsLexer.FINALES;
		const int HEMISFERIO = DateReferenceGrammarEsLexer.HEMISFERIO;
		const int INVIERNO = DateReferenceGrammarEsLexer.INVIERNO;
		const int JUL = DateReferenceGrammarEsLexer.JUL;
		const int JULIO = DateReferenceGrammarEsLexer.JULIO;
		const int JUN = DateReferenceGrammarEsLexer.JUN;
		const int JUNIO = DateReferenceGrammarEsLexer.JUNIO;
		const int LA = DateReferenceGrammarEsLexer.LA;
		const int LEFT_PAREN = DateReferenceGrammarEsLexer.LEFT_PAREN;
		const int LETTER_A = DateReferenceGrammarEsLexer.LETTER_A;
		const int LETTER_C = DateReferenceGrammarEsLexer.LETTER_C;
		const int LETTER_D = DateReferenceGrammarEsLexer.LETTER_D;
		const int LETTER_O = DateReferenceGrammarEsLexer.LETTER_O;
		const int LONG_NUMBER = DateReferenceGrammarEsLexer.LONG_NUMBER;
		const int LOS = DateReferenceGrammarEsLexer.LOS;
		const int MAR = DateReferenceGrammarEsLexer.MAR;
		const int MARZO = DateReferenceGrammarEsLexer.MARZO;
		const int MAY = DateReferenceGrammarEsLexer.MAY;
		const int MAYO = DateReferenceGrammarEsLexer.MAYO;
		const int MEDIADOS = DateReferenceGrammarEsLexer.MEDIADOS;
		const int MILENIO = DateReferenceGrammarEsLexer.MILENIO;
		const int MILENIOS = DateReferenceGrammarEsLexer.MILENIOS;
		const int MITAD = DateReferenceGrammarEsLexer.MITAD;
		const int NOV = DateReferenceGrammarEsLexer.NOV;
		const int NOVIEMBRE = DateReferenceGrammarEsLexer.NOVIEMBRE;
		const int OCT = DateReferenceGrammarEsLexer.OCT;
		const int OCTUBRE = DateReferenceGrammarEsLexer.OCTUBRE;
		const int ONE_DIGIT_NUMBER = DateReferenceGrammarEsLexer.ONE_DIGIT_NUMBER;
		const int ORDINAL_FEMININE = DateReferenceGrammarEsLexer.ORDINAL_FEMININE;
		const int ORDINAL_MASCULINE = DateReferenceGrammarEsLexer.ORDINAL_MASCULINE;
		const int OTONO = DateReferenceGrammarEsLexer.OTONO;
		const int PERIOD = DateReferenceGrammarEsLexer.PERIOD;
		const int PRIMAVERA = DateReferenceGrammarEsLexer.PRIMAVERA;
		const int PRIMER = DateReferenceGrammarEsLexer.PRIMER;
		const int PRIMERA = DateReferenceGrammarEsLexer.PRIMERA;
		const int PRIMERO = DateReferenceGrammarEsLexer.PRIMERO;
		const int PRINCIPIOS = DateReferenceGrammarEsLexer.PRINCIPIOS;
		const int RIGHT_PAREN = DateReferenceGrammarEsLexer.RIGHT_PAREN;
		const int SEGUNDA = DateReferenceGrammarEsLexer.SEGUNDA;
		const int SEGUNDO = DateReferenceGrammarEsLexer.SEGUNDO;
		const int SEP = DateReferenceGrammarEsLexer.SEP;
		const int SEPTIEMBRE = DateReferenceGrammarEsLexer.SEPTIEMBRE;
		const int SETIEMBRE = DateReferenceGrammarEsLexer.SETIEMBRE;
		const int SIGLO = DateReferenceGrammarEsLexer.SIGLO;
		const int SIGLOS = DateReferenceGrammarEsLexer.SIGLOS;
		const int SLASH = DateReferenceGrammarEsLexer.SLASH;
		const int SUR = DateReferenceGrammarEsLexer.SUR;
		const int TERCERA = DateReferenceGrammarEsLexer.TERCERA;
		const int TERCERO = DateReferenceGrammarEsLexer.TERCERO;
		const int THREE_DIGIT_NUMBER = DateReferenceGrammarEsLexer.THREE_DIGIT_NUMBER;
		const int TWO_DIGIT_NUMBER = DateReferenceGrammarEsLexer.TWO_DIGIT_NUMBER;
		const int UNKNOWN_WORD = DateReferenceGrammarEsLexer.UNKNOWN_WORD;
		const int VERANO = DateReferenceGrammarEsLexer.VERANO;
		const int WS = DateReferenceGrammarEsLexer.WS;

		#endregion
	}
}
