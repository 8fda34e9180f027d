/*
 * Recognises English season names, with an optional southern-hemisphere qualifier in parentheses,
 * and the small token patterns used around dates: ordinal suffixes, range and uncertainty
 * separators, circa markers and AD/CE era markers. Each rule peeks ahead with input.LA to choose
 * an alternative, then consumes tokens with Match or Consume. Any RecognitionException is caught
 * inside the rule, reported and recovered from, and the rule returns whatever result it has built
 * so far. season, circa and ad write to the frame on top of date_stack, either its score or its
 * isYearQualified flag, so they rely on an enclosing rule having pushed that frame first.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Misc;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
namespace Sytato.DataTypes.Date
{
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {

        // $ANTLR start "season"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:78:1: season returns [DatePeriodPointSeasonData seasonData] : ( basic_season | basic_season WS '(' ( SOUTHERN WS HEMISPHERE | AUSTRAL ) ')' );
        [GrammarRule("season")]
        private DatePeriodPointSeasonData season()
        {
            // $ANTLR start "season"
            DatePeriodPointSeasonData seasonData = null;
            // Winter is only a placeholder, because both alternatives overwrite matchedSeason with
            // basic_season's result before using it. If the decision below throws first,
            // seasonData stays null and null is returned.
            DateReferenceSeason matchedSeason = DateReferenceSeason.Winter;


            try
            {
                // Both alternatives begin with basic_season WS, so a third token of lookahead is
                // needed to choose between them. Two examples: "winter of 1850" gives WINTER WS OF
                // and selects 1, while "summer (austral)" gives SUMMER WS LEFT_PAREN and selects
                // 2.
                int alt2 = 2;
                int LA2_1 = input.LA(1);

                // Any token other than one of the five season words throws at depth 1 (the throw
                // below), before anything is consumed.
                if ((LA2_1 == FALL || LA2_1 == AUTUMN || LA2_1 == SPRING || LA2_1 == SUMMER || LA2_1 == WINTER))
                {
                    int LA2_2 = input.LA(2);

                    if ((LA2_2 == WS))
                    {
                        int LA2_3 = input.LA(3);

                        // The plain season is chosen only when whitespace is followed by a token
                        // that can open the rest of a date, such as a number, an ordinal word, an
                        // era marker, THE or OF. A season word followed by whitespace and any
                        // other token falls through to the parenthesis check.
                        if ((LA2_3 == AD || (LA2_3 >= BC && LA2_3 <= BCE) || LA2_3 == CE || (LA2_3 >= EIGHTEENTH && LA2_3 <= EIGHTH) || (LA2_3 >= EIGHTIETH && LA2_3 <= EIGHTY) || LA2_3 == ELEVENTH || (LA2_3 >= FIFTEENTH && LA2_3 <= FIFTH) || (LA2_3 >= FIFTIETH && LA2_3 <= FIRST) || LA2_3 == FORTY || (LA2_3 >= FOURTEENTH && LA2_3 <= FOURTIETH) || (LA2_3 >= LETTER_A && LA2_3 <= LETTER_C) || (LA2_3 >= LONG_NUMBER && LA2_3 <= LST) || LA2_3 == NINETEENTH || (LA2_3 >= NINETIETH && LA2_3 <= NINTH) || LA2_3 == OF || LA2_3 == ONE_DIGIT_NUMBER || LA2_3 == SECOND || (LA2_3 >= SEVENTEENTH && LA2_3 <= SEVENTH) || (LA2_3 >= SEVENTIETH && LA2_3 <= SEVENTY) || (LA2_3 >= SIXTEENTH && LA2_3 <= SIXTH) || (LA2_3 >= SIXTIETH && LA2_3 <= SIXTY) || LA2_3 == TENTH || (LA2_3 >= THE && LA2_3 <= THIRD) || LA2_3 == THIRTEENTH || (LA2_3 >= THIRTIETH && LA2_3 <= THIRTY) || LA2_3 == THREE_DIGIT_NUMBER || LA2_3 == TWELFTH || (LA2_3 >= TWENTIETH && LA2_3 <= TWENTY) || LA2_3 == TWO_DIGIT_NUMBER))
                        {
                            alt2 = 1;
                        }
                        else 
                        {
                            // A left parenthesis after the whitespace is the only way into the
                            // hemisphere-qualified form.
                            if ((LA2_3 == LEFT_PAREN))
                            {
                                alt2 = 2;
                            }
                            else 
                            {
                                // The third token fits neither form, so the exception is raised
                                // with the lookahead depth of 3.
                                NoViableAltException nvae =
                                    new NoViableAltException("", OR, 5, input, 3);

                                throw nvae;
                            }
                        }
                    }
                    else 
                    {
                        // Reached when the season word is not followed by whitespace, so a season
                        // word standing alone is rejected by this rule. The state value passed to
                        // the exception depends on which season word came first, and FALL and
                        // AUTUMN both give 4.
                        int nvaeState = LA2_1 == WINTER ? 1 : LA2_1 == SPRING ? 2 : LA2_1 == SUMMER ? 3 : 4;
                        NoViableAltException nvae =
                            new NoViableAltException("", OR, nvaeState, input, 2);

                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", OR, 0, input, 1);

                    throw nvae;
                }
                // The lookahead has already fixed the alternative, so the Match calls below should
                // meet the tokens they expect.
                switch (alt2) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:79:3: basic_season
                        {
                        // PushFollow records what may follow basic_season, so that recovery inside
                        // it can resynchronise; PopFollow removes that entry again once
                        // basic_season returns.
                        PushFollow(Follow._basic_season_in_season4317);
                        matchedSeason = basic_season();
                        PopFollow();

                         // Tags the result with the plain Season hint and passes 80 to AdjustScore
                         // along with the score of the innermost date_stack frame, by reference.
                         seasonData = new DatePeriodPointSeasonData(matchedSeason, DateReferenceHint.Season); DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score); 
                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:81:3: basic_season WS '(' ( SOUTHERN WS HEMISPHERE | AUSTRAL ) ')'
                        {
                        PushFollow(Follow._basic_season_in_season4330);
                        matchedSeason = basic_season();
                        PopFollow();

                        // The WS and the left parenthesis were already confirmed by the lookahead
                        // that chose this alternative.
                        Match(input, WS, Follow._WS_in_season4332); 
                        Match(input, LEFT_PAREN, Follow._LEFT_PAREN_in_season4334); 
                        // Inside the parentheses a single token decides: SOUTHERN starts the
                        // two-word form and AUSTRAL is the one-word form.
                        int alt1 = 2;
                        int LA1_1 = input.LA(1);

                        if ((LA1_1 == SOUTHERN))
                        {
                            alt1 = 1;
                        }
                        else if ((LA1_1 == AUSTRAL))
                        {
                            alt1 = 2;
                        }
                        else 
                        {
                            // Any other word inside the parentheses throws here, and the catch
                            // then leaves seasonData null.
                            NoViableAltException nvae =
                                new NoViableAltException("", ONE_DIGIT_NUMBER, 0, input, 1);

                            throw nvae;
                        }
                        switch (alt1) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:82:5: SOUTHERN WS HEMISPHERE
                                {
                                // The two-word form needs exactly one WS token between SOUTHERN
                                // and HEMISPHERE.
                                Match(input, SOUTHERN, Follow._SOUTHERN_in_season4337); 
                                Match(input, WS, Follow._WS_in_season4339); 
                                Match(input, HEMISPHERE, Follow._HEMISPHERE_in_season4341); 

                                }
                                break;
                            case 2 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:84:5: AUSTRAL
                                {
                                // AUSTRAL alone means the same as SOUTHERN HEMISPHERE, and both
                                // lead to the same result below.
                                Match(input, AUSTRAL, Follow._AUSTRAL_in_season4345); 

                                }
                                break;

                        }

                        // seasonData is assigned only after the closing parenthesis, so if any
                        // Match in this alternative throws, the method returns null.
                        Match(input, RIGHT_PAREN, Follow._RIGHT_PAREN_in_season4348); 
                         // Differs from the plain form only in the SouthernSeason hint; the score
                         // adjustment is the same 80.
                         seasonData = new DatePeriodPointSeasonData(matchedSeason, DateReferenceHint.SouthernSeason); DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score); 

                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
              // ReportError records the failure and Recover skips input to resynchronise. Control
              // then falls through to the return, so callers must allow for a null result.
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return seasonData;
        }
        // $ANTLR end "season"

        // $ANTLR start "basic_season"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:87:1: basic_season returns [DateReferenceSeason matchedSeason] : ( WINTER | SPRING | SUMMER | ( AUTUMN | FALL ) );
        [GrammarRule("basic_season")]
        private DateReferenceSeason basic_season()
        {
            // $ANTLR start "basic_season"
            DateReferenceSeason matchedSeason = DateReferenceSeason.Winter;


            try
            {
                // AUTUMN and FALL share alternative 4 and both map to Fall, so the four
                // alternatives cover five words.
                int alt3 = 4;
                int LA3_1 = input.LA(1);

                if ((LA3_1 == FALL || LA3_1 == AUTUMN))
                {
                    alt3 = 4;
                }
                else if ((LA3_1 == WINTER))
                {
                    alt3 = 1;
                }
                else if ((LA3_1 == SPRING))
                {
                    alt3 = 2;
                }
                else if ((LA3_1 == SUMMER))
                {
                    alt3 = 3;
                }
                else 
                {
                    // An unexpected token throws here and the catch returns the Winter default. A
                    // failed match therefore looks the same to callers as a real "winter".
                    NoViableAltException nvae =
                        new NoViableAltException("", PERIOD, 0, input, 1);

                    throw nvae;
                }
                switch (alt3) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:89:3: WINTER
                        {
                        // Each single-word alternative matches its token and sets the enum value
                        // that corresponds to it.
                        Match(input, WINTER, Follow._WINTER_in_basic_season4367); 
                         matchedSeason = DateReferenceSeason.Winter; 

                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:91:5: SPRING
                        {
                        Match(input, SPRING, Follow._SPRING_in_basic_season4374); 
                         matchedSeason = DateReferenceSeason.Spring; 

                        }
                        break;
                    case 3 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:93:7: SUMMER
                        {
                        Match(input, SUMMER, Follow._SUMMER_in_basic_season4381); 
                         matchedSeason = DateReferenceSeason.Summer; 

                        }
                        break;
                    case 4 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:95:7: ( AUTUMN | FALL )
                        {
                        // The set check repeats the lookahead test because the two spellings are
                        // consumed as one set, not through Match.
                        if ( input.LA(1)==AUTUMN || input.LA(1)==FALL ) 
                        {
                            input.Consume();
                            // Clearing errorRecovery after a successful consume, as Match does,
                            // lets later errors be reported again instead of being suppressed.
                            state.errorRecovery = false;
                        }
                        else 
                        {
                            // This branch is reached only if the token changed after the decision
                            // above; its MismatchedSetException is caught below like any other
                            // recognition error.
                            MismatchedSetException mse = new MismatchedSetException(null,input);
                            throw mse;
                        }
                         matchedSeason = DateReferenceSeason.Fall; 

                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            // On success this is the matched season; after an error it is Winter, or whatever was
            // set before the failure.
            return matchedSeason;
        }
        // $ANTLR end "basic_season"

        // $ANTLR start "ordinal_suffix"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:98:1: ordinal_suffix : ( ND | RD | ST | TH );
        [GrammarRule("ordinal_suffix")]
        private void ordinal_suffix()
        {
            // Accepts any one of ND, RD, ST or TH without checking it against the number before
            // it, so "21th" passes this rule. Nothing is returned, because the suffix carries no
            // value.
            try
            {
                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:99:3: ( ND | RD | ST | TH )
                {
                if ( input.LA(1)==ND||input.LA(1)==RD||input.LA(1)==ST||input.LA(1)==TH ) 
                {
                    // The token is consumed directly as a member of the set, and errorRecovery is
                    // cleared as it would be after a successful Match.
                    input.Consume();
                    state.errorRecovery = false;
                }
                else 
                {
                    // Any other token throws, and the catch below reports the error and
                    // resynchronises.
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    throw mse;
                }

                }

            }
            catch (RecognitionException re)
            {
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return ;
        }
        // $ANTLR end "ordinal_suffix"

        // $ANTLR start "range_separator"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:106:1: range_separator : ( ( WS )? DASH ( WS )? | WS to WS );
        [GrammarRule("range_separator")]
        private void range_separator()
        {
            try
            {
                // A dash may have optional whitespace on either side, whereas a word separator
                // needs whitespace on both sides. When the first token is WS, the second token
                // decides which form applies.
                int alt6 = 2;
                int LA6_1 = input.LA(1);

                // Three examples: "1990 - 1995" gives WS DASH and selects 1, "1990 to 1995" gives
                // WS TO and selects 2, and "1990-1995" starts with DASH and selects 1.
                if ((LA6_1 == WS))
                {
                    int LA6_2 = input.LA(2);

                    if ((LA6_2 == DASH))
                    {
                        alt6 = 1;
                    }
                    else if ((LA6_2 == TO || LA6_2 == UNTIL || (LA6_2 >= TILL && LA6_2 <= TO)))
                    {
                        alt6 = 2;
                    }
                    else 
                    {
                        // Whitespace followed by anything else throws at depth 2, so trailing
                        // whitespace alone is not a separator.
                        NoViableAltException nvae =
                            new NoViableAltException("", RD, 1, input, 2);

                        throw nvae;
                    }
                }
                else if ((LA6_1 == DASH))
                {
                    alt6 = 1;
                }
                else 
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", RD, 0, input, 1);

                    throw nvae;
                }
                switch (alt6) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:109:37: ( WS )? DASH ( WS )?
                        {
                         // The leading WS is optional. It is present only when the decision above
                         // saw WS before the dash.
                         int alt4 = 2;
                        int LA4_1 = input.LA(1);

                        if ((LA4_1 == WS))
                        {
                            alt4 = 1;
                        }
                        switch (alt4) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:109:38: WS
                                {
                                Match(input, WS, Follow._WS_in_range_separator4428); 

                                }
                                break;

                        }

                        Match(input, DASH, Follow._DASH_in_range_separator4431); 
                        // The trailing WS is taken whenever it is present, so this rule absorbs
                        // the whitespace after a dash and later rules do not see it.
                        int alt5 = 2;
                        int LA5_1 = input.LA(1);

                        if ((LA5_1 == WS))
                        {
                            alt5 = 1;
                        }
                        switch (alt5) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:109:47: WS
                                {
                                Match(input, WS, Follow._WS_in_range_separator4433); 

                                }
                                break;

                        }


                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:110:3: WS to WS
                        {
                        // The worded form requires whitespace on both sides of the word, so
                        // "1990to1995" is not accepted here.
                        Match(input, WS, Follow._WS_in_range_separator4439); 
                        // to() is wrapped in PushFollow/PopFollow so that its error recovery knows
                        // the closing WS comes next.
                        PushFollow(Follow._to_in_range_separator4441);
                        to();
                        PopFollow();

                        Match(input, WS, Follow._WS_in_range_separator4443); 

                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return ;
        }
        // $ANTLR end "range_separator"

        // $ANTLR start "uncertainty_separator"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:113:1: uncertainty_separator : ( ( WS )? SLASH ( WS )? | WS OR WS );
        [GrammarRule("uncertainty_separator")]
        private void uncertainty_separator()
        {
            try
            {
                // Mirrors range_separator with SLASH in place of the dash and OR in place of the
                // range words. "1850/1851" and "1850 / 1851" select 1, while "1850 or 1851" gives
                // WS OR and selects 2.
                int alt9 = 2;
                int LA9_1 = input.LA(1);

                if ((LA9_1 == WS))
                {
                    int LA9_2 = input.LA(2);

                    // With leading whitespace, the second token decides the form: OR means the
                    // worded form and SLASH means the slash form.
                    if ((LA9_2 == OR))
                    {
                        alt9 = 2;
                    }
                    else if ((LA9_2 == SLASH))
                    {
                        alt9 = 1;
                    }
                    else 
                    {
                        // Whitespace followed by anything other than OR or SLASH throws at depth
                        // 2.
                        NoViableAltException nvae =
                            new NoViableAltException("", SATURDAY, 1, input, 2);

                        throw nvae;
                    }
                }
                else if ((LA9_1 == SLASH))
                {
                    alt9 = 1;
                }
                else 
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", SATURDAY, 0, input, 1);

                    throw nvae;
                }
                switch (alt9) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:114:4: ( WS )? SLASH ( WS )?
                        {
                         // The slash form takes an optional WS before the slash, present only when
                         // the decision saw it.
                         int alt7 = 2;
                        int LA7_1 = input.LA(1);

                        if ((LA7_1 == WS))
                        {
                            alt7 = 1;
                        }
                        switch (alt7) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:114:5: WS
                                {
                                Match(input, WS, Follow._WS_in_uncertainty_separator4454); 

                                }
                                break;

                        }

                        Match(input, SLASH, Follow._SLASH_in_uncertainty_separator4457); 
                        // Whitespace after the slash is consumed whenever it is present.
                        int alt8 = 2;
                        int LA8_1 = input.LA(1);

                        if ((LA8_1 == WS))
                        {
                            alt8 = 1;
                        }
                        switch (alt8) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:114:14: WS
                                {
                                Match(input, WS, Follow._WS_in_uncertainty_separator4459); 

                                }
                                break;

                        }


                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:115:11: WS OR WS
                        {
                        // The worded form requires exactly WS OR WS, with no optional spacing.
                        Match(input, WS, Follow._WS_in_uncertainty_separator4465); 
                        Match(input, OR, Follow._OR_in_uncertainty_separator4467); 
                        Match(input, WS, Follow._WS_in_uncertainty_separator4469); 

                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return ;
        }
        // $ANTLR end "uncertainty_separator"

        // $ANTLR start "circa"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:118:1: circa : ( CIRCA | CA ( PERIOD )? | LETTER_C ( PERIOD )? );
        [GrammarRule("circa")]
        private void circa()
        {
            try
            {
                // One token chooses among the three spellings: the full word, CA with an optional
                // period, or a single letter C with an optional period.
                int alt12 = 3;
                switch ( input.LA(1) ) 
                {
                // LETTER_C also opens the fourth alternative of ad, but this rule consumes only
                // the letter and an optional period.
                case CIRCA:
                	{
                    alt12 = 1;
                    }
                    break;
                case CA:
                	{
                    alt12 = 2;
                    }
                    break;
                case LETTER_C:
                	{
                    alt12 = 3;
                    }
                    break;
                	default:
                	    // Any other first token throws before anything is consumed, and the catch
                	    // then reports the error and recovers.
                	    NoViableAltException nvae =
                	        new NoViableAltException("", SEPT, 0, input, 1);

                	    throw nvae;
                }

                switch (alt12) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:119:5: CIRCA
                        {
                        Match(input, CIRCA, Follow._CIRCA_in_circa4480); 
                         // The CIRCA and CA spellings each pass 80 to AdjustScore for the
                         // innermost date frame, whereas the LETTER_C spelling below makes no
                         // score adjustment.
                         DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score); 

                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:121:5: CA ( PERIOD )?
                        {
                        Match(input, CA, Follow._CA_in_circa4487); 
                         int alt10 = 2;
                        int LA10_1 = input.LA(1);

                        // The period after CA is taken only when it is the very next token, so
                        // whitespace between them ends the rule without it.
                        if ((LA10_1 == PERIOD))
                        {
                            alt10 = 1;
                        }
                        switch (alt10) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:121:9: PERIOD
                                {
                                Match(input, PERIOD, Follow._PERIOD_in_circa4489); 

                                }
                                break;

                        }

                         DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score); 

                        }
                        break;
                    case 3 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:123:5: LETTER_C ( PERIOD )?
                        {
                        Match(input, LETTER_C, Follow._LETTER_C_in_circa4497); 
                         int alt11 = 2;
                        int LA11_1 = input.LA(1);

                        // The LETTER_C period follows the same rule: "c." consumes both tokens,
                        // and "c" followed by anything else consumes only the letter.
                        if ((LA11_1 == PERIOD))
                        {
                            alt11 = 1;
                        }
                        switch (alt11) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:123:14: PERIOD
                                {
                                Match(input, PERIOD, Follow._PERIOD_in_circa4499); 

                                }
                                break;

                        }


                        }
                        break;

                }
            }
            catch (RecognitionException re)
            {
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return ;
        }
        // $ANTLR end "circa"

        // $ANTLR start "ad"
        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:126:1: ad : ( AD ( PERIOD )? | LETTER_A PERIOD ( WS )? LETTER_D PERIOD | CE ( PERIOD )? | LETTER_C PERIOD ( WS )? LETTER_E PERIOD );
        [GrammarRule("ad")]
        private void ad()
        {
            try
            {
                // One token chooses among four era spellings: AD with an optional period, "A." WS?
                // "D.", CE with an optional period, and "C." WS? "E.".
                int alt17 = 4;
                switch ( input.LA(1) ) 
                {
                case AD:
                	{
                    alt17 = 1;
                    }
                    break;
                case LETTER_A:
                	{
                    alt17 = 2;
                    }
                    break;
                case CE:
                	{
                    alt17 = 3;
                    }
                    break;
                case LETTER_C:
                	{
                    alt17 = 4;
                    }
                    break;
                	default:
                	    // Any other first token throws here, and the year-qualification step after
                	    // the switch is then skipped.
                	    NoViableAltException nvae =
                	        new NoViableAltException("", SEVENTH, 0, input, 1);

                	    throw nvae;
                }

                switch (alt17) 
                {
                    case 1 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:127:5: AD ( PERIOD )?
                        {
                        Match(input, AD, Follow._AD_in_ad4509); 
                         int alt13 = 2;
                        int LA13_1 = input.LA(1);

                        // As in circa, the period is optional and is taken only when it
                        // immediately follows.
                        if ((LA13_1 == PERIOD))
                        {
                            alt13 = 1;
                        }
                        switch (alt13) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:127:9: PERIOD
                                {
                                Match(input, PERIOD, Follow._PERIOD_in_ad4511); 

                                }
                                break;

                        }


                        }
                        break;
                    case 2 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:128:7: LETTER_A PERIOD ( WS )? LETTER_D PERIOD
                        {
                        Match(input, LETTER_A, Follow._LETTER_A_in_ad4516); 
                        // In the dotted forms both periods are required, and only the gap between
                        // the two letters may hold whitespace.
                        Match(input, PERIOD, Follow._PERIOD_in_ad4518); 
                         int alt14 = 2;
                        int LA14_1 = input.LA(1);

                        if ((LA14_1 == WS))
                        {
                            alt14 = 1;
                        }
                        switch (alt14) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:128:22: WS
                                {
                                Match(input, WS, Follow._WS_in_ad4520); 

                                }
                                break;

                        }

                        // A missing second letter or final period makes Match fail here, and the
                        // year is then not marked as qualified.
                        Match(input, LETTER_D, Follow._LETTER_D_in_ad4523); 
                        Match(input, PERIOD, Follow._PERIOD_in_ad4525); 

                        }
                        break;
                    case 3 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:129:7: CE ( PERIOD )?
                        {
                        Match(input, CE, Follow._CE_in_ad4529); 
                         int alt15 = 2;
                        int LA15_1 = input.LA(1);

                        if ((LA15_1 == PERIOD))
                        {
                            alt15 = 1;
                        }
                        switch (alt15) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:129:11: PERIOD
                                {
                                Match(input, PERIOD, Follow._PERIOD_in_ad4531); 

                                }
                                break;

                        }


                        }
                        break;
                    case 4 :
                        // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:130:7: LETTER_C PERIOD ( WS )? LETTER_E PERIOD
                        {
                        // The C.E. spelling repeats the A.D. pattern with LETTER_C and LETTER_E.
                        Match(input, LETTER_C, Follow._LETTER_C_in_ad4536); 
                        Match(input, PERIOD, Follow._PERIOD_in_ad4538); 
                         int alt16 = 2;
                        int LA16_1 = input.LA(1);

                        if ((LA16_1 == WS))
                        {
                            alt16 = 1;
                        }
                        switch (alt16) 
                        {
                            case 1 :
                                // S:\\SytatoDTS\\Source\\Sytato.DataTypes\\Date\\DateReferenceGrammarEnUs.g:130:22: WS
                                {
                                Match(input, WS, Follow._WS_in_ad4540); 

                                }
                                break;

                        }

                        Match(input, LETTER_E, Follow._LETTER_E_in_ad4543); 
                        Match(input, PERIOD, Follow._PERIOD_in_ad4545); 

                        }
                        break;

                }

                 // Runs only when one of the four alternatives finished without an exception. It
                 // marks the innermost date frame as year-qualified and passes 100 to AdjustScore
                 // for that frame's score.
                 date_stack.Peek().isYearQualified = true; DateReferenceGrammarParserBase.AdjustScore(100, ref date_stack.Peek().score); 
            }
            catch (RecognitionException re)
            {
              // After an error, ReportError and Recover run in that order, and the frame keeps its
              // earlier isYearQualified and score values.
              ReportError(re);
              Recover(input,re);
            }
            finally
            {
            }
            return ;
        }
        // $ANTLR end "ad"

    }

}
