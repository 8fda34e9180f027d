using System;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
internal abstract class DateReferenceGrammarParserBase : Parser {
	public const int ExactMatchScore = 100;
	public const int StrongMatchScore = 80;
	public const int WeakMatchScore = 60;
	public const int DefaultScore = 80;

	bool m_isFailure;

	public abstract DateReferenceParseResult ParseDate(DateReference context);

	public override void Recover(IIntStream inputStream, RecognitionException exception) {
		base.Recover(inputStream, exception);
		// Recovery lets parsing carry on, so this flag is the only record that the input did not
		// fully match.
		m_isFailure = true;
	}

	protected DateReferenceGrammarParserBase(ITokenStream input) : base(input) {}
	protected DateReferenceGrammarParserBase(ITokenStream input, RecognizerSharedState state) : base(input, state) {}

	/// <summary>
	/// Keeps the highest score seen, and null means none yet. Starting from 60, passing 80 gives
	/// 80, and passing 60 afterwards leaves it at 80.
	/// </summary>
	protected static void AdjustScore(int newScore, ref Nullable<int> score) {
		if (!score.HasValue || newScore > score)
			score = newScore;
	}

	protected static void DowngradeScoreForBcYearRanges(DatePeriodPointParseResult startYearPeriod, DatePeriodPointParseResult endYearPeriod, DatePeriodRange range, ref Nullable<int> score) {
		if (score.HasValue && score.Value == ExactMatchScore
			&& startYearPeriod != null && startYearPeriod.Period is DatePeriodPointSingleYear
			&& endYearPeriod != null && endYearPeriod.Period is DatePeriodPointSingleYear
			&& range != null && range.StartPeriod != null && range.EndPeriod != null
			&& range.StartPeriod.Qualifier == DateReferenceYearQualifier.BC && range.EndPeriod.Qualifier == DateReferenceYearQualifier.BC) {
			// If one qualified the other inherited the qualifier and thus wasn't "contained" in the text
			if (startYearPeriod.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent
				|| endYearPeriod.QualifierPresence == DatePeriodYearQualifierPresence.NotPresent) {
				// Compares digit counts. floor(log10(1500)) is 3 and floor(log10(300)) is 2, so
				// "1500 to 300 BC" drops to 80 while "400 to 300 BC" stays at 100.
				if ((int) Math.Floor(Math.Log10(((DatePeriodPointSingleYear)startYearPeriod.Period).Year)) != (int) Math.Floor(Math.Log10(((DatePeriodPointSingleYear)endYearPeriod.Period).Year)))
					score = 80;
			}
		}
	}

	protected bool IsFailure {
		get { return m_isFailure; }
	}

	/// <summary>
	/// Predicts a decision whose generated lookahead tables were lost: each alternative is parsed in turn from the
	/// current token and the input rewound, and the alternative that parses without error (and without its actions
	/// rejecting the values read) over the most tokens is chosen (of equal lengths the first, as ANTLR resolves ambiguity). The parser's error state is restored.
	/// </summary>
	protected int PredictBySpeculation(int alternativeCount, int decisionNumber, Action<int> parseAlternative) {
		int nStart = input.Index;
		bool isFailure = m_isFailure;
		bool errorRecovery = state.errorRecovery;
		int nSyntaxErrors = state.syntaxErrors;
		int nFsp = state._fsp;
		int nBest = 0;
		int nBestLength = -1;
		for (int nAlternative = 1; nAlternative <= alternativeCount; nAlternative++) {
			int nMarker = input.Mark();
			m_isFailure = false;
			state.errorRecovery = false;
			try {
				parseAlternative(nAlternative);
				if (!m_isFailure && input.Index - nStart > nBestLength) {
					nBest = nAlternative;
					nBestLength = input.Index - nStart;
				}
			} catch (RecognitionException) {
			} catch (ArgumentException) {
				// A rule action rejected the values this form read (an ordinal of 0, a day past the month's end).
			}
			input.Rewind(nMarker);
			state._fsp = nFsp;
		}

		m_isFailure = isFailure;
		state.errorRecovery = errorRecovery;
		state.syntaxErrors = nSyntaxErrors;
		if (nBest == 0)
			throw new NoViableAltException("", decisionNumber, 0, input);
		return nBest;
	}
}
}
