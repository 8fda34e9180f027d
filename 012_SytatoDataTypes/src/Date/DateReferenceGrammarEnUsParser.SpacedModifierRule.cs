/*
 * Reads one English date modifier phrase from the parser's token stream, such as about, early in,
 * the middle of or about the end of, and returns the matching DateReferenceModifier.
 * spaced_modifier works in two passes: it first peeks ahead with input.LA, without consuming
 * anything, to choose one of thirteen alternatives, then consumes that alternative with Match and
 * the about, late and end sub-rules. PredictAboutAlternative and the three token-set predicates
 * serve only the peeking pass, deciding what may follow a phrase by comparing token type values. A
 * recognition error in either pass is reported and recovered from inside the rule, which then
 * returns None.
 */
#pragma warning disable 168, 219
#pragma warning disable 164

namespace	Sytato.DataTypes.Date
{

using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    // $ANTLR start "spaced_modifier"
    // spaced_modifier returns [DateReferenceModifier modifier] : ( about | AT WS LEAST | ( THE WS )? EARLY | EARLY WS IN | VERY WS EARLY WS IN | ( THE WS )? BEGINNING WS OF | ( THE WS )? MIDDLE | ( THE WS )? MIDDLE WS OF | ( THE WS )? MID | ( THE WS )? late | late WS IN | ( THE WS )? end WS OF | about WS THE WS end WS OF );
    [GrammarRule("spaced_modifier")]
    private DateReferenceModifier spaced_modifier()
    {
        // Stays None until an alternative has consumed all of its tokens, so it is also the result
        // after a recognition error.
        DateReferenceModifier modifier = DateReferenceModifier.None;

        try {
            // The starting value is never used as a choice: every case of the switch below either
            // assigns alt3 or throws.
            int alt3 = 13;
            // LA(1) peeks at the first token without consuming it; nothing is consumed until the
            // second switch.
            int LA3_0 = input.LA(1);

            switch (LA3_0)
            {
                // Each about-starting token is one token long, so the whitespace after it is at
                // lookahead position 2; the second argument only goes into the exception if
                // prediction fails.
                case ABOUT:
                    alt3 = PredictAboutAlternative(2, 2);
                    break;
                case AFTER:
                    alt3 = PredictAboutAlternative(2, 3);
                    break;
                case APPROXIMATELY:
                    alt3 = PredictAboutAlternative(2, 4);
                    break;
                case AROUND:
                    alt3 = PredictAboutAlternative(2, 1);
                    break;
                case CIRCA:
                    alt3 = PredictAboutAlternative(2, 5);
                    break;
                case NEAR:
                    alt3 = PredictAboutAlternative(2, 8);
                    break;
                case TOWARD:
                    alt3 = PredictAboutAlternative(2, 9);
                    break;
                case TOWARDS:
                    alt3 = PredictAboutAlternative(2, 10);
                    break;
                // With a following PERIOD the phrase is "ca." and spans two tokens, so the
                // whitespace moves to position 3; without it, CA is a single token like the cases
                // above.
                case CA:
                    if (input.LA(2) == PERIOD)
                        alt3 = PredictAboutAlternative(3, BEGINNING);
                    else
                        alt3 = PredictAboutAlternative(2, 6);
                    break;
                case LETTER_C:
                    if (input.LA(2) == PERIOD)
                        alt3 = PredictAboutAlternative(3, BETWEEN);
                    else
                        alt3 = PredictAboutAlternative(2, 7);
                    break;
                // AT, BEGINNING, MID and VERY are each chosen from the first token alone, since
                // only one alternative starts with them; a wrong later token is left for Match in
                // that alternative.
                case AT:
                    alt3 = 2;
                    break;
                case BEGINNING:
                    alt3 = 6;
                    break;
                // Prediction sends CLOSE and END alike to alternative 12, so the end sub-rule is
                // entered on either token.
                case CLOSE:
                case END:
                    alt3 = 12;
                    break;
                // Example: "early in" gives EARLY, WS, IN, so LA(3) is IN and alternative 4 is
                // chosen; "early spring" has SPRING at LA(3), which IsModifierFollowToken accepts,
                // so alternative 3 is chosen.
                case EARLY:
                    {
                    if (input.LA(2) != WS)
                        throw new NoViableAltException("", IN, AROUND, input, 2);

                    int LA3_3 = input.LA(3);
                    if (LA3_3 == IN)
                        alt3 = 4;
                    else if (IsModifierFollowToken(LA3_3))
                        alt3 = 3;
                    else
                        throw new NoViableAltException("", IN, CATCH_ALL, input, 3);
                    }
                    break;
                case MID:
                    alt3 = 9;
                    break;
                // Separates "middle of" (8) from a bare "middle" (7) by the token after the
                // whitespace, in the same way as the EARLY case.
                case MIDDLE:
                    {
                    if (input.LA(2) != WS)
                        throw new NoViableAltException("", IN, AUGUST, input, 2);

                    int LA3_3 = input.LA(3);
                    if (LA3_3 == OF)
                        alt3 = 8;
                    else if (IsModifierFollowToken(LA3_3))
                        alt3 = 7;
                    else
                        throw new NoViableAltException("", IN, CE, input, 3);
                    }
                    break;
                // LATE and LATER start the late rule. The third token separates "late in" (11)
                // from plain "late" (10).
                case LATE:
                case LATER:
                    {
                    if (input.LA(2) != WS)
                        throw new NoViableAltException("", IN, AUTUMN, input, 2);

                    int LA3_3 = input.LA(3);
                    if (LA3_3 == IN)
                        alt3 = 11;
                    else if (IsModifierFollowToken(LA3_3))
                        alt3 = 10;
                    else
                        throw new NoViableAltException("", IN, CENT, input, 3);
                    }
                    break;
                // A leading "the" is optional in several alternatives, so the real choice rests on
                // the third token, after THE and its whitespace.
                case THE:
                    {
                    if (input.LA(2) != WS)
                        throw new NoViableAltException("", IN, APRIL, input, 2);

                    int LA3_3 = input.LA(3);
                    switch (LA3_3)
                    {
                        case BEGINNING:
                            alt3 = 6;
                            break;
                        case CLOSE:
                        case END:
                            alt3 = 12;
                            break;
                        case EARLY:
                            alt3 = 3;
                            break;
                        case MID:
                            alt3 = 9;
                            break;
                        // Under THE, LATE and LATER go straight to 10 without checking for IN,
                        // because the late in alternative (11) has no leading THE.
                        case LATE:
                        case LATER:
                            alt3 = 10;
                            break;
                        // With the leading THE and WS in front, the whitespace and the deciding
                        // token sit two positions further on, at 4 and 5, than in the plain MIDDLE
                        // case.
                        case MIDDLE:
                            {
                            if (input.LA(4) != WS)
                                throw new NoViableAltException("", IN, AUGUST, input, 4);

                            int LA3_5 = input.LA(5);
                            if (LA3_5 == OF)
                                alt3 = 8;
                            else if (IsModifierFollowToken(LA3_5))
                                alt3 = 7;
                            else
                                throw new NoViableAltException("", IN, CE, input, 5);
                            }
                            break;
                        default:
                            throw new NoViableAltException("", IN, CA, input, 3);
                    }
                    }
                    break;
                case VERY:
                    alt3 = 5;
                    break;
                // Any other first token cannot begin a modifier; the exception is caught below, so
                // the rule returns None.
                default:
                    throw new NoViableAltException("", IN, 0, input, 1);
            }

            // Consumes the predicted alternative; the comment in each case gives its grammar form.
            switch (alt3)
            {
                case 1:
                    // about
                    {
                    // PushFollow and PopFollow bracket each sub-rule call so that error recovery
                    // inside it uses the follow set of this call site.
                    PushFollow(Follow._about_in_spaced_modifier2010);
                    about();
                    PopFollow();

                    modifier = DateReferenceModifier.Circa;

                    }

                    break;
                case 2:
                    // AT WS LEAST
                    {
                    this.Match(input,AT,Follow._AT_in_spaced_modifier2017); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2019); 
                    this.Match(input,LEAST,Follow._LEAST_in_spaced_modifier2021); 
                    // Yields the same value as the initial one, so by the return value alone "at
                    // least" cannot be told apart from a failed parse.
                    modifier = DateReferenceModifier.None;

                    }

                    break;
                case 3:
                    // ( THE WS )? EARLY
                    {
                    // The optional THE WS prefix is entered only when the current token is THE;
                    // alt4 starting at 2 means the prefix is skipped.
                    int alt4 = 2;
                    int LA4_0 = input.LA(1);

                    if ( (LA4_0 == THE) )
                    {
                        alt4 = 1;
                    }
                    switch (alt4) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2029); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2031); 

                            }

                            break;

                    }


                    this.Match(input,EARLY,Follow._EARLY_in_spaced_modifier2035); 
                    modifier = DateReferenceModifier.Early;

                    }

                    break;
                case 4:
                    // EARLY WS IN
                    {
                    // Early in, very early in and beginning of all give Early, the same result as
                    // a bare early.
                    this.Match(input,EARLY,Follow._EARLY_in_spaced_modifier2042); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2044); 
                    this.Match(input,IN,Follow._IN_in_spaced_modifier2046); 
                    modifier = DateReferenceModifier.Early;

                    }

                    break;
                case 5:
                    // VERY WS EARLY WS IN
                    {
                    this.Match(input,VERY,Follow._VERY_in_spaced_modifier2053); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2055); 
                    this.Match(input,EARLY,Follow._EARLY_in_spaced_modifier2057); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2059); 
                    this.Match(input,IN,Follow._IN_in_spaced_modifier2061); 
                    modifier = DateReferenceModifier.Early;

                    }

                    break;
                case 6:
                    // ( THE WS )? BEGINNING WS OF
                    {
                    int alt5 = 2;
                    int LA5_0 = input.LA(1);

                    if ( (LA5_0 == THE) )
                    {
                        alt5 = 1;
                    }
                    switch (alt5) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2069); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2071); 

                            }

                            break;

                    }


                    // Reached with or without the prefix, since prediction picks 6 both for
                    // BEGINNING first and for THE WS BEGINNING.
                    this.Match(input,BEGINNING,Follow._BEGINNING_in_spaced_modifier2075); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2077); 
                    this.Match(input,OF,Follow._OF_in_spaced_modifier2079); 
                    modifier = DateReferenceModifier.Early;

                    }

                    break;
                case 7:
                    // ( THE WS )? MIDDLE
                    {
                    int alt6 = 2;
                    int LA6_0 = input.LA(1);

                    if ( (LA6_0 == THE) )
                    {
                        alt6 = 1;
                    }
                    switch (alt6) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2087); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2089); 

                            }

                            break;

                    }


                    this.Match(input,MIDDLE,Follow._MIDDLE_in_spaced_modifier2093); 
                    modifier = DateReferenceModifier.Middle;

                    }

                    break;
                case 8:
                    // ( THE WS )? MIDDLE WS OF
                    {
                    int alt7 = 2;
                    int LA7_0 = input.LA(1);

                    if ( (LA7_0 == THE) )
                    {
                        alt7 = 1;
                    }
                    switch (alt7) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2101); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2103); 

                            }

                            break;

                    }


                    // Prediction chose this over alternative 7 only after seeing OF past the
                    // whitespace, so all three matches are expected to succeed.
                    this.Match(input,MIDDLE,Follow._MIDDLE_in_spaced_modifier2107); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2109); 
                    this.Match(input,OF,Follow._OF_in_spaced_modifier2111); 
                    modifier = DateReferenceModifier.Middle;

                    }

                    break;
                case 9:
                    // ( THE WS )? MID
                    {
                    int alt8 = 2;
                    int LA8_0 = input.LA(1);

                    if ( (LA8_0 == THE) )
                    {
                        alt8 = 1;
                    }
                    switch (alt8) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2119); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2121); 

                            }

                            break;

                    }


                    this.Match(input,MID,Follow._MID_in_spaced_modifier2125); 
                    modifier = DateReferenceModifier.Middle;

                    }

                    break;
                case 10:
                    // ( THE WS )? late
                    {
                    int alt9 = 2;
                    int LA9_0 = input.LA(1);

                    if ( (LA9_0 == THE) )
                    {
                        alt9 = 1;
                    }
                    switch (alt9) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2133); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2135); 

                            }

                            break;

                    }


                    // The late sub-rule covers both LATE and LATER, as the prediction for this
                    // alternative accepts either.
                    PushFollow(Follow._late_in_spaced_modifier2139);
                    late();
                    PopFollow();

                    modifier = DateReferenceModifier.Late;

                    }

                    break;
                case 11:
                    // late WS IN
                    {
                    // Here late comes first with no optional prefix, and the WS IN that prediction
                    // saw must follow it.
                    PushFollow(Follow._late_in_spaced_modifier2146);
                    late();
                    PopFollow();

                    this.Match(input,WS,Follow._WS_in_spaced_modifier2148); 
                    this.Match(input,IN,Follow._IN_in_spaced_modifier2150); 
                    modifier = DateReferenceModifier.Late;

                    }

                    break;
                case 12:
                    // ( THE WS )? end WS OF
                    {
                    int alt10 = 2;
                    int LA10_0 = input.LA(1);

                    if ( (LA10_0 == THE) )
                    {
                        alt10 = 1;
                    }
                    switch (alt10) 
                    {
                        case 1:
                            {
                            this.Match(input,THE,Follow._THE_in_spaced_modifier2158); 
                            this.Match(input,WS,Follow._WS_in_spaced_modifier2160); 

                            }

                            break;

                    }


                    PushFollow(Follow._end_in_spaced_modifier2164);
                    end();
                    PopFollow();

                    this.Match(input,WS,Follow._WS_in_spaced_modifier2166); 
                    this.Match(input,OF,Follow._OF_in_spaced_modifier2168); 
                    // End of gives Late, like late and late in.
                    modifier = DateReferenceModifier.Late;

                    }

                    break;
                case 13:
                    // about WS THE WS end WS OF
                    {
                    // Although it begins with about, this phrase returns Late rather than Circa;
                    // PredictAboutAlternative picks it when CLOSE or END follows "about the".
                    PushFollow(Follow._about_in_spaced_modifier2175);
                    about();
                    PopFollow();

                    this.Match(input,WS,Follow._WS_in_spaced_modifier2177); 
                    this.Match(input,THE,Follow._THE_in_spaced_modifier2179); 
                    this.Match(input,WS,Follow._WS_in_spaced_modifier2181); 
                    PushFollow(Follow._end_in_spaced_modifier2183);
                    end();
                    PopFollow();

                    this.Match(input,WS,Follow._WS_in_spaced_modifier2185); 
                    this.Match(input,OF,Follow._OF_in_spaced_modifier2187); 
                    modifier = DateReferenceModifier.Late;

                    }

                    break;

            }
        }
        catch (RecognitionException re)
        {
            // If the exception came from prediction or from a match, no alternative has assigned
            // modifier yet, so None is returned after recovery.
            ReportError(re);
            Recover(input,re);
        }
        finally
        {
        }
        return modifier;
    }

    // Decides between "about ..." and "about the end of" once the about tokens are consumed;
    // wsPosition is the lookahead position of the whitespace that follows them.
    private int PredictAboutAlternative(int wsPosition, int state)
    {
        // Every about phrase here must be followed by whitespace; the state argument only goes
        // into the exception.
        if (input.LA(wsPosition) != WS)
            throw new NoViableAltException("", IN, state, input, wsPosition);

        // The token after the whitespace decides whether the longer "about the ..." path needs
        // checking.
        int next = input.LA(wsPosition + 1);
        if (next == THE)
        {
            if (input.LA(wsPosition + 2) != WS)
                throw new NoViableAltException("", IN, CENTS, input, wsPosition + 2);

            // Three tokens past the whitespace is the token after "the" and its own whitespace.
            int afterThe = input.LA(wsPosition + 3);
            if (afterThe == CLOSE || afterThe == END)
                return 13;
            // After "about the", only the smaller IsAboutTheFollowToken set counts as a plain
            // about phrase.
            if (IsAboutTheFollowToken(afterThe))
                return 1;

            throw new NoViableAltException("", IN, DEC, input, wsPosition + 3);
        }

        // Without "the", the wider IsAboutFollowToken set decides whether the about phrase is
        // complete.
        if (IsAboutFollowToken(next))
            return 1;

        throw new NoViableAltException("", IN, BCE, input, wsPosition + 1);
    }

    /// <summary>
    /// Accepts the token that may follow "about the" in a plain about phrase. Ranges compare
    /// numeric token type values, so each range holds every token type numbered between its two
    /// ends, and the bare numbers are token type values with no named constant here.
    /// </summary>
    private static bool IsAboutTheFollowToken(int token)
    {
        return token == AUTUMN || (token >= EIGHT && token <= ELEVENTH) || token == FALL ||
            (token >= FIFTEEN && token <= FOURTIETH) || token == 82 || token == 85 ||
            (token >= LONG_NUMBER && token <= LST) || token == MIDWINTER || (token >= NINE && token <= NINTH) ||
            (token >= ONE && token <= ONE_DIGIT_NUMBER) || token == SECOND || (token >= SEVEN && token <= SIXTY) ||
            token == 168 || token == 170 || (token >= TEN && token <= TENTH) || (token >= THIRD && token <= THIRTY) ||
            (token >= THREE && token <= THREE_DIGIT_NUMBER) || (token >= TWELFTH && token <= TWO_DIGIT_NUMBER) ||
            token == WINTER || (token >= YEAR && token <= YEARS);
    }

    /// <summary>
    /// Accepts the token that may follow an about phrase directly; like the other sets it depends
    /// on the numeric order of the token type constants.
    /// </summary>
    private static bool IsAboutFollowToken(int token)
    {
        return token == 5 || (token >= APR && token <= APRIL) || (token >= AUG && token <= AUGUST) ||
            (token >= AUTUMN && token <= BCE) || token == 25 || token == 35 || token == 37 ||
            (token >= EIGHT && token <= ELEVENTH) || (token >= FALL && token <= FRIDAY) || token == HUNDRED ||
            (token >= JAN && token <= LAST) || token == LATTER || (token >= LETTER_A && token <= LETTER_C) ||
            (token >= LONG_NUMBER && token <= MAY) || token == MIDWINTER || (token >= MON && token <= MONDAY) ||
            (token >= NINE && token <= NINTH) || (token >= NOV && token <= OCTOBER) ||
            (token >= ONE && token <= ONE_DIGIT_NUMBER) || (token >= SAT && token <= SIXTY) || token == SPRING ||
            (token >= SUMMER && token <= TENTH) || (token >= THIRD && token <= THOUSAND) ||
            (token >= THREE && token <= THURSDAY) || (token >= TUE && token <= TWO_DIGIT_NUMBER) ||
            (token >= WED && token <= WEDNESDAY) || token == WINTER || (token >= YEAR && token <= YEARS);
    }

    /// <summary>
    /// Accepts what may follow early, middle or late when no IN or OF comes next: the about-follow
    /// set plus every token type numbered from THE through THOUSAND.
    /// </summary>
    private static bool IsModifierFollowToken(int token)
    {
        return (token >= THE && token <= THOUSAND) || IsAboutFollowToken(token);
    }

	#region DFA

	#endregion
	}

}
