namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Parser for Date Reference Grammar. This is an ANTLR grammar.
    /// </summary>
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {

        #region Parser Rules

        /// <summary>
        /// This rule parses a date point, a moment in time. There are many date point types.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("date_point")]
        private DatePeriodPointParseResult date_point()
        {
            // Stays null if a RecognitionException is caught, so callers get null from a failed
            // parse.
            var result = default(DatePeriodPointParseResult);
            // Stays None when no prefix is present, and is passed to ConvertToModifier unchanged.
            var modifier = DateReferenceModifier.None;
            var basicParsed = default(DatePeriodPointParseResult);
            try
            {
                // DateReferenceGrammarEnUs.g:55:5: ( modifier_prefix )? basic_date_point
                int alt9 = 2;
                {
                    // Looks up to four tokens ahead without consuming any, to decide whether the
                    // optional modifier_prefix is present. If no branch matches, alt9 stays 2 and
                    // the prefix is skipped.
                    int LA9_0 = input.LA(1);
                    if ((LA9_0 == ABOUT || LA9_0 == AFTER || LA9_0 == APPROXIMATELY || LA9_0 == AROUND || LA9_0 == AT || LA9_0 == BEGINNING || LA9_0 == CA || LA9_0 == CIRCA || LA9_0 == CLOSE || LA9_0 == EARLY || LA9_0 == END || LA9_0 == LATE || LA9_0 == LATER || LA9_0 == MID || LA9_0 == MIDDLE || LA9_0 == NEAR || LA9_0 == TOWARD || LA9_0 == TOWARDS || LA9_0 == VERY))
                    {
                        alt9 = 1;
                    }
                    else if ((LA9_0 == THE))
                    {
                        // THE counts as a prefix only when WS and one of the words below follow
                        // it. Any other "the" is left for basic_date_point.
                        int LA9_2 = input.LA(2);
                        if ((LA9_2 == WS))
                        {
                            switch (input.LA(3))
                            {
                                case BEGINNING:
                                case CLOSE:
                                case EARLY:
                                case END:
                                case LATE:
                                case LATER:
                                case MID:
                                case MIDDLE:
                                    {
                                        alt9 = 1;
                                    }
                                    break;
                            }
                        }
                    }
                    else if ((LA9_0 == LETTER_C))
                    {
                        // LETTER_C starts a prefix when WS follows it, or when PERIOD, WS and a
                        // token that can open a date follow it. Otherwise it is left for
                        // basic_date_point.
                        int LA9_17 = input.LA(2);
                        if ((LA9_17 == PERIOD))
                        {
                            int LA9_22 = input.LA(3);
                            if ((LA9_22 == WS))
                            {
                                int LA9_24 = input.LA(4);
                                if ((LA9_24 == AD || (LA9_24 >= APR && LA9_24 <= APRIL) || (LA9_24 >= AUG && LA9_24 <= AUGUST) || (LA9_24 >= AUTUMN && LA9_24 <= BCE) || LA9_24 == CE || LA9_24 == DEC || LA9_24 == DECEMBER || (LA9_24 >= EIGHTEENTH && LA9_24 <= EIGHTH) || (LA9_24 >= EIGHTIETH && LA9_24 <= EIGHTY) || LA9_24 == ELEVENTH || (LA9_24 >= FALL && LA9_24 <= FEBRUARY) || (LA9_24 >= FIFTEENTH && LA9_24 <= FIFTH) || (LA9_24 >= FIFTIETH && LA9_24 <= FIRST) || LA9_24 == FORTY || (LA9_24 >= FOURTEENTH && LA9_24 <= FRIDAY) || (LA9_24 >= JAN && LA9_24 <= LAST) || LA9_24 == LATTER || (LA9_24 >= LETTER_A && LA9_24 <= LETTER_C) || (LA9_24 >= LONG_NUMBER && LA9_24 <= MAY) || LA9_24 == MIDWINTER || (LA9_24 >= MON && LA9_24 <= MONDAY) || LA9_24 == NINETEENTH || (LA9_24 >= NINETIETH && LA9_24 <= NINTH) || (LA9_24 >= NOV && LA9_24 <= OCTOBER) || LA9_24 == ONE_DIGIT_NUMBER || (LA9_24 >= SAT && LA9_24 <= SEPTEMBER) || (LA9_24 >= SEVENTEENTH && LA9_24 <= SEVENTH) || (LA9_24 >= SEVENTIETH && LA9_24 <= SEVENTY) || (LA9_24 >= SIXTEENTH && LA9_24 <= SIXTH) || (LA9_24 >= SIXTIETH && LA9_24 <= SIXTY) || LA9_24 == SPRING || (LA9_24 >= SUMMER && LA9_24 <= SUNDAY) || LA9_24 == TENTH || (LA9_24 >= THE && LA9_24 <= THIRD) || LA9_24 == THIRTEENTH || (LA9_24 >= THIRTIETH && LA9_24 <= THIRTY) || (LA9_24 >= THREE_DIGIT_NUMBER && LA9_24 <= THURSDAY) || (LA9_24 >= TUE && LA9_24 <= TWELFTH) || (LA9_24 >= TWENTIETH && LA9_24 <= TWENTY) || LA9_24 == TWO_DIGIT_NUMBER || (LA9_24 >= WED && LA9_24 <= WEDNESDAY) || LA9_24 == WINTER || (LA9_24 >= YEAR && LA9_24 <= YEARS)))
                                {
                                    alt9 = 1;
                                }
                            }
                        }
                        else if ((LA9_17 == WS))
                        {
                            alt9 = 1;
                        }
                    }
                }

                switch (alt9)
                {
                    case 1:
                        {
                            // DateReferenceGrammarEnUs.g:55:6: modifier_prefix
                            this.PushFollow(Follow._modifier_prefix_in_date_point755);
                            modifier = this.modifier_prefix();
                            this.PopFollow();
                        }
                        break;
                }

                // Runs whether or not a prefix matched, so a date point with no modifier still
                // parses.
                this.PushFollow(Follow._basic_date_point_in_date_point762);
                basicParsed = this.basic_date_point();
                this.PopFollow();

                result = DateReferenceParserUtility.ConvertToModifier(basicParsed, modifier);
            }
            catch (Antlr.Runtime.RecognitionException e)
            {
                // The error is reported before Recover resynchronises by consuming tokens. The
                // method then returns result, which is still null if the failure came before
                // ConvertToModifier.
                this.ReportError(e);
                this.Recover(input, e);
            }

            return result;
        }

        #endregion

    }
}
