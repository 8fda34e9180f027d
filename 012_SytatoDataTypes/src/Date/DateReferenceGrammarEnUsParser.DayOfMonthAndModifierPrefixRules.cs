/*
 * Holds two rules of the en-US date-reference parser: day_of_month reads a day as a plain number
 * or as an ordinal, and modifier_prefix reads a modifier word written before a date reference.
 * Each rule first peeks at upcoming tokens with input.LA without consuming them, picks one
 * alternative, then calls the matching sub-rule between PushFollow and PopFollow. A
 * RecognitionException is reported and recovered from inside the rule, so callers get the rule's
 * default value rather than an exception.
 */
namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
        [Antlr.Runtime.GrammarRuleAttribute("day_of_month")]
        private int day_of_month() {
            int rval = 0;
            // Both number() and ordinal() return long, so the result is held here before being
            // narrowed to int.
            long n = 0L;
            try {
                // Selects the alternative: 1 parses with number(), 2 with ordinal(); the starting
                // value is always overwritten or an exception is thrown.
                int alt2=2;
                switch (input.LA(1)) {
                case ONE_DIGIT_NUMBER:
                    {
                    // A digit token alone does not settle the choice, so the token after it
                    // decides: a separator means a plain number, and an ordinal suffix means an
                    // ordinal.
                    int cnt1 = input.LA(2);
                    switch (cnt1) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        // Example: "7/4" gives ONE_DIGIT_NUMBER then SLASH, so the day is parsed
                        // as the number 7.
                        alt2=1;
                        break;
                    case ND:
                    case RD:
                    case ST:
                    case TH:
                        // Example: "7th" gives ONE_DIGIT_NUMBER then TH, so the whole "7th" goes
                        // to ordinal().
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s1 =
                            new Antlr.Runtime.NoViableAltException("", 66, 1, input, 2);

                        // Any other token after the digits, such as end of input, cannot start
                        // either alternative and is caught below.
                        throw nvae_d2s1;
                    }
                    }
                    break;
                // Spelled-out words, cardinal tens such as TWENTY as well as ordinals, are always
                // routed to ordinal() after one token of lookahead.
                case EIGHTEENTH:
                case EIGHTH:
                case EIGHTIETH:
                case EIGHTY:
                case ELEVENTH:
                case FIFTEENTH:
                case FIFTH:
                case FIFTIETH:
                case FIFTY:
                case FIRST:
                case FORTY:
                case FOURTEENTH:
                case FOURTH:
                case FOURTIETH:
                case LST:
                case NINETEENTH:
                case NINETIETH:
                case NINETY:
                case NINTEENTH:
                case NINTH:
                case SECOND:
                case SEVENTEENTH:
                case SEVENTH:
                case SEVENTIETH:
                case SEVENTY:
                case SIXTEENTH:
                case SIXTH:
                case SIXTIETH:
                case SIXTY:
                case TENTH:
                case THIRD:
                case THIRTEENTH:
                case THIRTIETH:
                case THIRTY:
                case TWELFTH:
                case TWENTIETH:
                case TWENTY:
                    {
                    alt2=2;
                    }
                    break;
                // TWO_DIGIT_NUMBER, THREE_DIGIT_NUMBER and LONG_NUMBER use the same second-token
                // test as ONE_DIGIT_NUMBER; the lexer's digit count does not limit the day here.
                case TWO_DIGIT_NUMBER:
                    {
                    int cnt2 =
                        input.LA(2);
                    switch (cnt2) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case ND:
                    case RD:
                    case ST:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s2 =
                            new Antlr.Runtime.NoViableAltException("", 66, 2, input, 2);

                        throw nvae_d2s2;
                    }
                    }
                    break;
                case THREE_DIGIT_NUMBER:
                    {
                    int cnt3 =
                        input.LA(2);
                    switch (cnt3) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case ND:
                    case RD:
                    case ST:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s3 =
                            new Antlr.Runtime.NoViableAltException("", 66, 3, input, 2);

                        throw nvae_d2s3;
                    }
                    }
                    break;
                case LONG_NUMBER:
                    {
                    int cnt4 =
                        input.LA(2);
                    switch (cnt4) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case ND:
                    case RD:
                    case ST:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s4 =
                            new Antlr.Runtime.NoViableAltException("", 66, 4, input, 2);

                        throw nvae_d2s4;
                    }
                    }
                    break;
                default:
                    Antlr.Runtime.NoViableAltException nvae_d2s0 =
                        new Antlr.Runtime.NoViableAltException("", 66, 0, input, 1);

                    throw nvae_d2s0;
                }

                switch (alt2) {
                case 1:
                	{
                    // The pushed follow set tells error recovery inside number() which tokens may
                    // come after a day; it must be popped after the call returns.
                    this.PushFollow(Follow._number_in_day_of_month1948);
                    n = number();
                    PopFollow();

                    // The long is narrowed to int; in an unchecked context a value outside int
                    // range keeps only its low 32 bits.
                    rval = (int)n;
                    }
                    break;
                case 2:
                    {
                    this.PushFollow(Follow._ordinal_in_day_of_month1959);
                    n = ordinal();
                    PopFollow();

                    rval = (int)n;
                    }
                    break;
                }
            } catch(Antlr.Runtime.RecognitionException re) {
                // ReportError records the problem and Recover moves the input past it, so if the
                // exception came before rval was set the rule returns 0.
                ReportError(re);
                Recover(input,re);
            }
            return rval;
        }
        [Antlr.Runtime.GrammarRuleAttribute("modifier_prefix")]
        private DateReferenceModifier modifier_prefix() {
            // None is returned if a recognition error is caught before a modifier is read.
            DateReferenceModifier rval = DateReferenceModifier.None;
            DateReferenceModifier op2 = DateReferenceModifier.None;
            try {
                // Alternative 1 reads an adjacent_modifier, one joined to what follows by a dash,
                // and alternative 2 reads a spaced_modifier followed by a whitespace token.
                int alt4=2;
                switch (input.LA(1)) {
                case ABOUT:
                case AFTER:
                case APPROXIMATELY:
                case AROUND:
                case AT:
                case BEGINNING:
                case CA:
                case CIRCA:
                case CLOSE:
                case EARLY:
                case END:
                case LATE:
                case LATER:
                case LETTER_C:
                case MIDDLE:
                case NEAR:
                case TOWARD:
                case TOWARDS:
                case VERY:
                    {
                    // Single modifier words always take the spaced path.
                    alt4=2;
                    }
                    break;
                case THE:
                    {
                    // After THE, a whitespace token is required; without it no alternative fits
                    // and the exception below is thrown.
                    int cnt3 =
                        input.LA(2);
                    if ( (cnt3==WS) ) {
                        int cnt456 =
                            input.LA(3);
                        // The third token names the modifier; only MID needs a fourth token to
                        // decide between the two forms.
                        switch (cnt456) {
                        case BEGINNING:
                        case CLOSE:
                        case EARLY:
                        case END:
                        case LATE:
                        case LATER:
                        case MIDDLE:
                            {
                            alt4=2;
                            }
                            break;
                        case MID:
                            {
                            int cnt4 =
                                input.LA(4);
                            switch (cnt4) {
                            case DASH:
                                {
                                // Example: "the mid-" reads as THE, WS, MID, DASH, so the dashed
                                // adjacent form is used.
                                alt4=1;
                                }
                                break;
                            case WS:
                                {
                                // Example: "the mid " reads as THE, WS, MID, WS, so the spaced
                                // form is used.
                                alt4=2;
                                }
                                break;
                            default:
                                Antlr.Runtime.NoViableAltException nvae_d4s3 =
                                    new Antlr.Runtime.NoViableAltException("", 67, 2, input, 4);

                                throw nvae_d4s3;
                            }
                            }
                            break;
                        default:
                            Antlr.Runtime.NoViableAltException nvae_d4s4 =
                                new Antlr.Runtime.NoViableAltException("", 67, 4, input, 3);

                            throw nvae_d4s4;
                        }
                    } else {
                        Antlr.Runtime.NoViableAltException nvae_d4s1 =
                            new Antlr.Runtime.NoViableAltException("", 67, 1, input, 2);

                        throw nvae_d4s1;
                    }
                    }
                    break;
                // A bare MID is decided by the very next token: "mid-" goes to adjacent_modifier
                // and "mid " to spaced_modifier.
                case MID:
                    {
                    int cnt5 =
                        input.LA(2);
                    switch (cnt5) {
                    case DASH:
                        {
                        alt4=1;
                        }
                        break;
                    case WS:
                        {
                        alt4=2;
                        }
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d4s2 =
                            new Antlr.Runtime.NoViableAltException("", 67, 2, input, 2);

                        throw nvae_d4s2;
                    }
                    }
                    break;
                default:
                    Antlr.Runtime.NoViableAltException nvae_d4s0 =
                        new Antlr.Runtime.NoViableAltException("", 67, 0, input, 1);

                    throw nvae_d4s0;
                }

                switch (alt4) {
                case 1:
                	{
                    // The adjacent path consumes no trailing whitespace, since the dash already
                    // joins the modifier to the next part.
                    this.PushFollow(Follow._adjacent_modifier_in_modifier_prefix1980);
                    op2 = adjacent_modifier();
                    PopFollow();

                     rval = op2; 
                    }
                    break;
                case 2:
                    {
                    this.PushFollow(Follow._spaced_modifier_in_modifier_prefix1991);
                    op2 = spaced_modifier();
                    PopFollow();

                    // The spaced path must also consume the whitespace after the modifier; for
                    // "the middle " the WS after MIDDLE is matched here, and a missing WS raises a
                    // RecognitionException.
                    this.Match(input,WS,Follow._WS_in_modifier_prefix1993); 
                     rval = op2; 
                    }
                    break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                // After reporting and recovering, rval keeps whatever value it had, None if the
                // error came before the sub-rule returned.
                ReportError(re);
                Recover(input,re);
            }
            return rval;
        }
    }
}
