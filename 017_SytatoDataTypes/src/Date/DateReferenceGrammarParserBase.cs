/*
 * Base for the date parsers: it notes whether ANTLR error recovery ran, which derived parsers read
 * as IsFailure, and it offers score helpers that keep the best score and lower a full score for
 * uncertain BC year ranges. Derived parsers implement ParseDate to build the result.
 */
using System;
using System.Linq;

using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Sytato.DataTypes.Date
{
    internal abstract class DateReferenceGrammarParserBase : Parser
    {
        protected DateReferenceGrammarParserBase(ITokenStream input, RecognizerSharedState state)
            : base(input, state)
        { }

        private bool m_isFailure;
        public override void Recover(IIntStream inputStream, RecognitionException exception)
        {
            base.Recover(inputStream, exception);
            // Set after base recovery and never cleared here, so one recovered error marks the
            // whole parse as failed.
            m_isFailure = true;
        }

        protected static void AdjustScore(int newScore, ref int? score)
        {
            // A null score or a higher new one wins: with a score of 70, a new 90 replaces it,
            // while a new 60 leaves 70.
            if (!score.HasValue || newScore > score.Value)
                score = newScore;
        }

        //Years like 45 to 64 BC can get ambiguous.  45 could be quantifier.
        //To prevent talmud shekalim [22a] from detecting first century CE year, downgrade the score.
        protected static void DowngradeScoreForBcYearRanges(
            DatePeriodPointParseResult startYearPeriod, DatePeriodPointParseResult endYearPeriod, DatePeriodRange range,
            ref int? score)
        {
            if (score.HasValue && score.Value == 100 &&
                startYearPeriod != null && startYearPeriod.Period is DatePeriodPointSingleYear &&
                endYearPeriod != null && endYearPeriod.Period is DatePeriodPointSingleYear &&
                range != null && range.StartPeriod != null && range.EndPeriod != null &&
                range.StartPeriod.Qualifier == DateQuantifier.BC && range.EndPeriod.Qualifier == DateQuantifier.BC)
            {
                if (startYearPeriod.QualifierPresence == QualifierPresence.Missing ||
                    endYearPeriod.QualifierPresence == QualifierPresence.Missing)
                {
                    // The floor of log10 is the digit count minus one, so 45 to 64 (both 1) keeps
                    // 100 while 9 to 45 (0 versus 1) drops to 80.
                    if ((int)Math.Floor(Math.Log10(((DatePeriodPointSingleYear)startYearPeriod.Period).Year)) != (int)Math.Floor(Math.Log10(((DatePeriodPointSingleYear)endYearPeriod.Period).Year)))
                        score = 80;
                }
            }
        }

        protected bool IsFailure { get { return m_isFailure; } }

        public abstract DateReferenceParseResult ParseDate(DateReference context);
    }
}
