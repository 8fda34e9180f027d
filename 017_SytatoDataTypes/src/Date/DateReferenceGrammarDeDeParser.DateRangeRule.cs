/*
 * Recognises a date range expression in DateReferenceGrammarDeDeParser and turns it into a
 * DatePeriodRange. A DFA prediction picks one of the ten alternatives handled in the switch. Each
 * alternative consumes fixed tokens with Match and calls sub-rules (date_point, ordinal,
 * ordinal_as_integer, full_month, qualified_year, modifier_prefix, definite_article,
 * range_separator), each wrapped in PushFollow and PopFollow. The collected parts go to a
 * DateReferenceParserUtility TryCreate* method together with the context on the top entry of
 * date_stack. Some alternatives then pass that entry's score by reference to
 * DowngradeScoreForBcYearRanges. A recognition error is reported and recovered from inside the
 * rule, and the method then returns null.
 */
#pragma warning disable 169
#pragma warning disable 162
#pragma warning disable 219
#pragma warning disable 168
#pragma warning disable 108

using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using Antlr.Runtime.Misc;

namespace Sytato.DataTypes.Date
{
    internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
    {
        /// <summary>
        /// Parses one date range and returns what the matching TryCreate* builder produced. It
        /// returns null when a recognition error is caught, or when the predicted alternative is
        /// not one of the ten cases. Before the call, date_stack must already hold an entry,
        /// because every alternative reads context from date_stack.Peek().
        /// </summary>
        [Antlr.Runtime.GrammarRule("date_range")]
        private DatePeriodRange date_range()
        {
            // Stays null until the chosen alternative has consumed all of its input and reached
            // its TryCreate* call. That is what the catch path returns.
            DatePeriodRange RetVal = null;
            // Start and end points for alternatives 1 and 8, which parse two full date_point
            // sub-rules.
            DatePeriodPointParseResult o = null;
            DatePeriodPointParseResult p = null;
            // Modifier read before the first ordinal or month in alternatives 2, 3 and 4. If no
            // modifier_prefix appears, it stays None, and the builder receives None.
            DateReferenceModifier fromModifier = DateReferenceModifier.None;
            // Set only by alternatives 2, 3 and 10. Elsewhere it keeps 0 and is not passed on.
            long ord = 0;
            // Modifier read just before the year in alternatives 2 and 3. It is kept apart from
            // fromModifier so the start and the end can each carry their own.
            DateReferenceModifier m = DateReferenceModifier.None;
            DatePeriodPointParseResult y = null;
            // Month numbers returned by full_month. Alternatives 5 and 6 fill only m2, and the one
            // month is used for both days.
            int m1 = 0;
            int m2 = 0;
            // Day values from ordinal_as_integer, used by alternatives 5 and 6 only.
            int d1 = 0;
            int d2 = 0;

            // Covers both the prediction and every alternative, so any RecognitionException from
            // Predict, Match or a sub-rule ends in the single catch below.
            try
            {
                // The initial 10 is never read: Predict either overwrites it or throws before the
                // switch is reached.
                int alt14 = 10;
                try
                {
                    // Looks ahead in the input without consuming anything. One token is not enough
                    // to choose here. For example, alternatives 7 to 10 all begin with token 15
                    // followed by token 121, and alternatives 2, 3 and 4 share the same optional
                    // prefixes.
                    alt14 = dfa14.Predict(input);
                }
                catch (NoViableAltException nvae)
                {
                    // Rethrows the prediction failure unchanged. NoViableAltException derives from
                    // RecognitionException in the ANTLR runtime, so the outer catch reports it and
                    // recovers.
                    throw;
                }

                // Dispatches on the predicted alternative. A value outside 1 to 10 matches no
                // case, consumes nothing and leaves RetVal null.
                switch (alt14)
                {
                    // Two date points joined by range_separator, optionally preceded by the token
                    // pair 41 and 121.
                    case 1:
                        {
                            int alt1 = 2;
                            // LA(1) peeks at the type of the next token without consuming it. alt1
                            // keeps its default of 2, which skips the optional pair, unless that
                            // token is 41.
                            switch (input.LA(1))
                            {
                                case 41:
                                    {
                                        alt1 = 1;
                                    }
                                    break;
                            }

                            switch (alt1)
                            {
                                case 1:
                                    {
                                        // The two tokens of the optional prefix are matched in
                                        // order. Token 41 without a following 121 cannot be
                                        // matched here.
                                        Match(input, 41,
                                            DateReferenceGrammarDeDeParser.Follow._FROM_in_date_range209);
                                        Match(input, 121,
                                            DateReferenceGrammarDeDeParser.Follow._WS_in_date_range211);

                                    }
                                    break;

                            }

                            // Every sub-rule call is bracketed by PushFollow and PopFollow, so the
                            // follow-set stack the runtime uses for error recovery stays balanced.
                            // Wrap any new sub-rule call the same way.
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._date_point_in_date_range219);
                            // Start point of the range.
                            o = date_point();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._range_separator_in_date_range221);
                            // Only consumes the separator. Its result, if any, is not kept.
                            range_separator();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._date_point_in_date_range227);
                            // End point of the range.
                            p = date_point();

                            PopFollow();

                            // Builds the range from the two points, using the context stored on
                            // the top date_stack entry.
                            RetVal = DateReferenceParserUtility.TryCreateRange(o, p, date_stack.Peek().context);
                            // Passing the score by ref means any change the helper makes lands on
                            // the entry Peek returns. This call follows the TryCreate* call in
                            // alternatives 1, 8, 9 and 10.
                            DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(o, p, RetVal,
                                ref date_stack.Peek().score);


                        }
                        break;
                    // Optional 41 and 121 prefix, optional modifier, optional article, an ordinal,
                    // range_separator, optional modifier, then a qualified year. The parts are
                    // built by TryCreateOrdinalRange with both modifiers.
                    case 2:
                        {
                            int alt2 = 2;
                            // The same optional prefix check as in alternative 1, reached
                            // separately because the prediction already chose this alternative.
                            switch (input.LA(1))
                            {
                                case 41:
                                    {
                                        alt2 = 1;
                                    }
                                    break;
                            }

                            switch (alt2)
                            {
                                case 1:
                                    {
                                        Match(input, 41,
                                            DateReferenceGrammarDeDeParser.Follow._FROM_in_date_range237);
                                        Match(input, 121,
                                            DateReferenceGrammarDeDeParser.Follow._WS_in_date_range239);

                                    }
                                    break;

                            }

                            // modifier_prefix is parsed only when the next token is one of these
                            // thirteen types. Otherwise fromModifier stays None and nothing is
                            // consumed.
                            int alt3 = 2;
                            switch (input.LA(1))
                            {
                                case 4:
                                case 5:
                                case 8:
                                case 14:
                                case 16:
                                case 22:
                                case 33:
                                case 34:
                                case 56:
                                case 57:
                                case 61:
                                case 78:
                                case 121:
                                    {
                                        alt3 = 1;
                                    }
                                    break;
                            }

                            switch (alt3)
                            {
                                case 1:
                                    {
                                        PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_range247);
                                        fromModifier = modifier_prefix();

                                        PopFollow();

                                    }
                                    break;

                            }

                            // An article is parsed only when the next token is one of these four
                            // types.
                            int alt4 = 2;
                            switch (input.LA(1))
                            {
                                case 25:
                                case 30:
                                case 31:
                                case 107:
                                    {
                                        alt4 = 1;
                                    }
                                    break;
                            }

                            switch (alt4)
                            {
                                case 1:
                                    {
                                        PushFollow(
                                            DateReferenceGrammarDeDeParser.Follow._definite_article_in_date_range251);
                                        // The article is only consumed, and its return value is
                                        // not kept.
                                        definite_article();

                                        PopFollow();

                                        // The token 121 after the article belongs to the same
                                        // optional piece. An article is therefore accepted only
                                        // when that token follows it.
                                        Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range253);

                                    }
                                    break;

                            }

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_in_date_range261);
                            // The ordinal is read as a long, unlike ordinal_as_integer in
                            // alternatives 5 and 6, which yields an int.
                            ord = ordinal();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._range_separator_in_date_range263);
                            range_separator();

                            PopFollow();

                            // The same thirteen-token check as before, this time for the modifier
                            // that applies to the year side.
                            int alt5 = 2;
                            switch (input.LA(1))
                            {
                                case 4:
                                case 5:
                                case 8:
                                case 14:
                                case 16:
                                case 22:
                                case 33:
                                case 34:
                                case 56:
                                case 57:
                                case 61:
                                case 78:
                                case 121:
                                    {
                                        alt5 = 1;
                                    }
                                    break;
                            }

                            switch (alt5)
                            {
                                case 1:
                                    {
                                        PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_range269);
                                        m = modifier_prefix();

                                        PopFollow();

                                    }
                                    break;

                            }

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range276);
                            // Only one year is parsed, and the builder applies it to the whole
                            // ordinal range.
                            y = qualified_year(false);

                            PopFollow();

                            // With no modifiers in the input, both modifier arguments arrive as
                            // None and ord carries the parsed ordinal.
                            RetVal = DateReferenceParserUtility.TryCreateOrdinalRange(ord, y, fromModifier, m,
                                date_stack.Peek().context);


                        }
                        break;
                    // The same layout as alternative 2, except that the ordinal is joined to the
                    // year part by tokens 121, 6 and 121 instead of range_separator. The result
                    // comes from TryCreateContiguousOrdinalRange.
                    case 3:
                        {
                            int alt7 = 2;
                            switch (input.LA(1))
                            {
                                case 4:
                                case 5:
                                case 8:
                                case 14:
                                case 16:
                                case 22:
                                case 33:
                                case 34:
                                case 56:
                                case 57:
                                case 61:
                                case 78:
                                case 121:
                                    {
                                        alt7 = 1;
                                    }
                                    break;
                            }

                            switch (alt7)
                            {
                                case 1:
                                    {
                                        PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_range290);
                                        fromModifier = modifier_prefix();

                                        PopFollow();

                                    }
                                    break;

                            }

                            // Optional article with its trailing token 121, as in alternative 2.
                            int alt8 = 2;
                            switch (input.LA(1))
                            {
                                case 25:
                                case 30:
                                case 31:
                                case 107:
                                    {
                                        alt8 = 1;
                                    }
                                    break;
                            }

                            switch (alt8)
                            {
                                case 1:
                                    {
                                        PushFollow(
                                            DateReferenceGrammarDeDeParser.Follow._definite_article_in_date_range294);
                                        definite_article();

                                        PopFollow();

                                        Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range296);

                                    }
                                    break;

                            }

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_in_date_range304);
                            ord = ordinal();

                            PopFollow();

                            // These three Matches must occur in exactly this order: token 121 on
                            // both sides of token 6.
                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range306);

                            Match(input, 6, DateReferenceGrammarDeDeParser.Follow._AND_in_date_range308);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range310);

                            // Optional modifier stored in m for the year side.
                            int alt9 = 2;
                            switch (input.LA(1))
                            {
                                case 4:
                                case 5:
                                case 8:
                                case 14:
                                case 16:
                                case 22:
                                case 33:
                                case 34:
                                case 56:
                                case 57:
                                case 61:
                                case 78:
                                case 121:
                                    {
                                        alt9 = 1;
                                    }
                                    break;
                            }

                            switch (alt9)
                            {
                                case 1:
                                    {
                                        PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_range316);
                                        m = modifier_prefix();

                                        PopFollow();

                                    }
                                    break;

                            }

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range323);
                            y = qualified_year(false);

                            PopFollow();

                            // Receives the same five kinds of argument as TryCreateOrdinalRange in
                            // alternative 2, but uses a different builder.
                            RetVal = DateReferenceParserUtility.TryCreateContiguousOrdinalRange(ord, y, fromModifier,
                                m, date_stack.Peek().context);


                        }
                        break;
                    // Optional modifier and article, then two full_month values joined by
                    // range_separator, token 121, and a qualified year. Only fromModifier is
                    // collected, and m stays None.
                    case 4:
                        {
                            int alt11 = 2;
                            switch (input.LA(1))
                            {
                                case 4:
                                case 5:
                                case 8:
                                case 14:
                                case 16:
                                case 22:
                                case 33:
                                case 34:
                                case 56:
                                case 57:
                                case 61:
                                case 78:
                                case 121:
                                    {
                                        alt11 = 1;
                                    }
                                    break;
                            }

                            switch (alt11)
                            {
                                case 1:
                                    {
                                        PushFollow(DateReferenceGrammarDeDeParser.Follow._modifier_prefix_in_date_range337);
                                        fromModifier = modifier_prefix();

                                        PopFollow();

                                    }
                                    break;

                            }

                            int alt12 = 2;
                            switch (input.LA(1))
                            {
                                case 25:
                                case 30:
                                case 31:
                                case 107:
                                    {
                                        alt12 = 1;
                                    }
                                    break;
                            }

                            switch (alt12)
                            {
                                case 1:
                                    {
                                        PushFollow(
                                            DateReferenceGrammarDeDeParser.Follow._definite_article_in_date_range341);
                                        definite_article();

                                        PopFollow();

                                        Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range343);

                                    }
                                    break;

                            }

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range351);
                            // First month of the range.
                            m1 = full_month();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._range_separator_in_date_range353);
                            range_separator();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range359);
                            // Last month of the range. A single token 121 must follow before the
                            // year.
                            m2 = full_month();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range361);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range367);
                            y = qualified_year(false);

                            PopFollow();

                            // Both months share the one year y, and fromModifier is passed along
                            // with them.
                            RetVal = DateReferenceParserUtility.TryCreateMonthRange(m1, m2, y, fromModifier,
                                date_stack.Peek().context);


                        }
                        break;
                    // Two day numbers joined by range_separator, then one month and a year, each
                    // preceded by token 121.
                    case 5:
                        {
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_as_integer_in_date_range381);
                            // First day. No modifier or article may come before it in this
                            // alternative.
                            d1 = ordinal_as_integer();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._range_separator_in_date_range383);
                            range_separator();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_as_integer_in_date_range389);
                            d2 = ordinal_as_integer();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range391);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range397);
                            // One month is parsed, and it applies to both days.
                            m2 = full_month();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range399);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range405);
                            y = qualified_year(false);

                            PopFollow();

                            // If d1 is 3 and d2 is 5, the call is TryCreateDayRange(3, 5, m2, y,
                            // context). m1 is not used and keeps 0.
                            RetVal = DateReferenceParserUtility.TryCreateDayRange(d1, d2, m2, y,
                                date_stack.Peek().context);


                        }
                        break;
                    // The same as alternative 5, but the days are joined by tokens 121, 6 and 121
                    // instead of range_separator. The same builder is used.
                    case 6:
                        {
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_as_integer_in_date_range419);
                            d1 = ordinal_as_integer();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range421);

                            Match(input, 6, DateReferenceGrammarDeDeParser.Follow._AND_in_date_range423);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range425);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_as_integer_in_date_range431);
                            d2 = ordinal_as_integer();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range433);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range439);
                            m2 = full_month();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range441);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range447);
                            y = qualified_year(false);

                            PopFollow();

                            // Identical builder call to alternative 5, so the two surface forms
                            // yield the same kind of range.
                            RetVal = DateReferenceParserUtility.TryCreateDayRange(d1, d2, m2, y,
                                date_stack.Peek().context);


                        }
                        break;
                    // Token 15 and token 121, two months joined by tokens 121, 6 and 121, an
                    // optional token 24, token 121, then a year. The months are built by the
                    // TryCreateMonthRange overload that takes no modifier.
                    case 7:
                        {
                            Match(input, 15,
                                DateReferenceGrammarDeDeParser.Follow._BETWEEN_in_date_range457);
                            Match(input, 121,
                                DateReferenceGrammarDeDeParser.Follow._WS_in_date_range459);
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range465);
                            m1 = full_month();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range467);

                            Match(input, 6, DateReferenceGrammarDeDeParser.Follow._AND_in_date_range469);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range471);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._full_month_in_date_range477);
                            m2 = full_month();

                            PopFollow();

                            // alt13 becomes 1 only when the next token is 24. Token 24 is optional
                            // and sits before the required token 121.
                            int alt13 = 2;
                            switch (input.LA(1))
                            {
                                case 24:
                                    {
                                        alt13 = 1;
                                    }
                                    break;
                            }

                            switch (alt13)
                            {
                                case 1:
                                    {
                                        Match(input, 24,
                                            DateReferenceGrammarDeDeParser.Follow._COMMA_in_date_range479);

                                    }
                                    break;

                            }

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range482);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range488);
                            y = qualified_year(false);

                            PopFollow();

                            // Unlike alternative 4, no modifier is passed, because this form never
                            // parses one.
                            RetVal = DateReferenceParserUtility.TryCreateMonthRange(m1, m2, y,
                                date_stack.Peek().context);


                        }
                        break;
                    // Token 15 and token 121, then two date points joined by tokens 121, 6 and
                    // 121. The range is built and scored in the same way as in alternative 1.
                    case 8:
                        {
                            Match(input, 15,
                                DateReferenceGrammarDeDeParser.Follow._BETWEEN_in_date_range498);
                            Match(input, 121,
                                DateReferenceGrammarDeDeParser.Follow._WS_in_date_range500);
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._date_point_in_date_range506);
                            o = date_point();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range508);

                            Match(input, 6, DateReferenceGrammarDeDeParser.Follow._AND_in_date_range510);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range512);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._date_point_in_date_range518);
                            p = date_point();

                            PopFollow();

                            // Same two-point builder as alternative 1, with o and p set by this
                            // alternative's date_point calls.
                            RetVal = DateReferenceParserUtility.TryCreateRange(o, p, date_stack.Peek().context);
                            DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(o, p, RetVal,
                                ref date_stack.Peek().score);


                        }
                        break;
                    // Token 15 and token 121, then two qualified years joined by range_separator.
                    // The years are treated as the two points of an ordinary range.
                    case 9:
                        {
                            Match(input, 15,
                                DateReferenceGrammarDeDeParser.Follow._BETWEEN_in_date_range527);
                            Match(input, 121,
                                DateReferenceGrammarDeDeParser.Follow._WS_in_date_range529);
                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range535);
                            // The start year is kept in a block-local variable. The end year goes
                            // into y.
                            DatePeriodPointParseResult startYear = qualified_year(false);

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._range_separator_in_date_range538);
                            range_separator();

                            PopFollow();

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range544);
                            y = qualified_year(false);

                            PopFollow();

                            // Both years reach TryCreateRange as points, so year-to-year input
                            // uses the same builder as alternatives 1 and 8.
                            RetVal = DateReferenceParserUtility.TryCreateRange(startYear, y, date_stack.Peek().context);
                            DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(startYear, y, RetVal,
                                ref date_stack.Peek().score);


                        }
                        break;
                    // Token 15, token 121 and token 107, each required here, then token 121, an
                    // ordinal, tokens 121, 6 and 121, and a qualified year. Token 107 is one of
                    // the four optional article types in alternatives 2 to 4, but in this
                    // alternative it must be present.
                    case 10:
                        {
                            Match(input, 15,
                                DateReferenceGrammarDeDeParser.Follow._BETWEEN_in_date_range554);
                            Match(input, 121,
                                DateReferenceGrammarDeDeParser.Follow._WS_in_date_range556);

                            Match(input, 107, DateReferenceGrammarDeDeParser.Follow._THE_in_date_range558);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range560);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._ordinal_in_date_range566);
                            ord = ordinal();

                            PopFollow();

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range568);

                            Match(input, 6, DateReferenceGrammarDeDeParser.Follow._AND_in_date_range570);

                            Match(input, 121, DateReferenceGrammarDeDeParser.Follow._WS_in_date_range572);

                            PushFollow(DateReferenceGrammarDeDeParser.Follow._qualified_year_in_date_range578);
                            y = qualified_year(false);

                            PopFollow();

                            // This is the three-argument overload of TryCreateOrdinalRange, with
                            // no modifiers, because this form does not parse modifier_prefix.
                            RetVal = DateReferenceParserUtility.TryCreateOrdinalRange(ord, y,
                                date_stack.Peek().context);
                            DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(o, p, RetVal,
                                ref date_stack.Peek().score);


                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
                // The error is reported first. Recover then moves the input forward so parsing can
                // continue after this rule. Failures from Predict, Match or a sub-rule happen
                // before the alternative's TryCreate* call, so RetVal is still null in that case.
                ReportError(re);
                Recover(input, re);
            }
            finally
            {
            }

            // Returns the built range, or null after a caught error or an unhandled prediction
            // value.
            return RetVal;
        }
    }
}
