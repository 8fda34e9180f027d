namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
        /// <summary>
        /// Picks between number() and ordinal() by peeking at up to two tokens without consuming
        /// any. Returns 0 if neither fits, because recognition errors are reported and recovered
        /// from here rather than passed to the caller.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("day_of_month")]
        private int day_of_month() {
            // Stays 0 when the catch block below handles a failure, so callers get 0 rather than
            // an exception.
            int rval = 0;
            long n = 0L;
            try {
                int alt2=2;
                switch (((Antlr.Runtime.IIntStream)input).LA(1)) {
                case ONE_DIGIT_NUMBER:
                    {
                    // A numeral alone is ambiguous. Followed by WS, COMMA, SLASH or DASH it is
                    // read as a plain number, as in "4, "; followed by TH or one of the other
                    // listed tokens it is read as an ordinal, as in "4th".
                    int cnt1 = ((Antlr.Runtime.IIntStream)input).LA(2);
                    switch (cnt1) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case 120:
                    case 144:
                    case 169:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s1 =
                            new Antlr.Runtime.NoViableAltException("", 66, 1, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d2s1;
                    }
                    }
                    break;
                // These first tokens can only start an ordinal, so one token of lookahead settles
                // the choice.
                case 42:
                case 43:
                case 45:
                case 46:
                case 48:
                case 54:
                case 55:
                case 57:
                case 58:
                case 59:
                case 62:
                case 65:
                case FOURTH:
                case FOURTIETH:
                case LST:
                case 124:
                case 126:
                case 127:
                case 128:
                case 129:
                case 148:
                case 154:
                case 155:
                case 157:
                case 158:
                case 161:
                case 162:
                case 164:
                case 165:
                case 175:
                case 178:
                case 180:
                case 182:
                case 183:
                case 196:
                case 199:
                case 200:
                    {
                    alt2=2;
                    }
                    break;
                // These three first tokens get the same two-token test as ONE_DIGIT_NUMBER, with a
                // different state number in the exception.
                case 202:
                    {
                    int cnt2 =
                        ((Antlr.Runtime.IIntStream)input).LA(2);
                    switch (cnt2) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case 120:
                    case 144:
                    case 169:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s2 =
                            new Antlr.Runtime.NoViableAltException("", 66, 2, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d2s2;
                    }
                    }
                    break;
                case 187:
                    {
                    int cnt3 =
                        ((Antlr.Runtime.IIntStream)input).LA(2);
                    switch (cnt3) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case 120:
                    case 144:
                    case 169:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s3 =
                            new Antlr.Runtime.NoViableAltException("", 66, 3, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d2s3;
                    }
                    }
                    break;
                case 103:
                    {
                    int cnt4 =
                        ((Antlr.Runtime.IIntStream)input).LA(2);
                    switch (cnt4) {
                    case WS:
                    case COMMA:
                    case SLASH:
                    case DASH:
                        alt2=1;
                        break;
                    case 120:
                    case 144:
                    case 169:
                    case TH:
                        alt2=2;
                        break;
                    default:
                        Antlr.Runtime.NoViableAltException nvae_d2s4 =
                            new Antlr.Runtime.NoViableAltException("", 66, 4, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d2s4;
                    }
                    }
                    break;
                // No other first token can start a day of the month.
                default:
                    Antlr.Runtime.NoViableAltException nvae_d2s0 =
                        new Antlr.Runtime.NoViableAltException("", 66, 0, (Antlr.Runtime.IIntStream)input, 1);

                    throw nvae_d2s0;
                }

                switch (alt2) {
                case 1:
                	{
                    // The follow set is pushed so that a failure inside the sub-rule can
                    // resynchronize on tokens that may come after a day. Each push is paired with
                    // the PopFollow after the call.
                    this.PushFollow(Follow._number_in_day_of_month1948);
                    n = number();
                    PopFollow();

                    // The long from number() is narrowed to int with a plain cast.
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
                // Reports the error and skips input to a resynchronization point. rval keeps its
                // default.
                ReportError(re);
                Recover(input,re);
            }
            return rval;
        }
        /// <summary>
        /// Chooses the adjacent form when MID is directly followed by DASH, as in "mid-" or "the
        /// mid-". Every other accepted prefix takes the spaced form and must be followed by WS.
        /// Returns None on failure.
        /// </summary>
        [Antlr.Runtime.GrammarRuleAttribute("modifier_prefix")]
        private DateReferenceModifier modifier_prefix() {
            DateReferenceModifier rval = DateReferenceModifier.None;
            DateReferenceModifier op2 = DateReferenceModifier.None;
            try {
                int alt4=2;
                switch (((Antlr.Runtime.IIntStream)input).LA(1)) {
                case 4:
                case 6:
                case 10:
                case 13:
                case 14:
                case 21:
                case CA:
                case 30:
                case 31:
                case 39:
                case END:
                case LATE:
                case LATER:
                case 90:
                case MIDDLE:
                case 121:
                case 192:
                case 193:
                case 205:
                    {
                    alt4=2;
                    }
                    break;
                // A leading THE needs up to four tokens of lookahead: THE, WS, the modifier, and
                // for MID the token after it.
                case THE:
                    {
                    int cnt3 =
                        ((Antlr.Runtime.IIntStream)input).LA(2);
                    // THE must be followed by WS, otherwise no alternative fits.
                    if ( (cnt3==WS) ) {
                        int cnt456 =
                            ((Antlr.Runtime.IIntStream)input).LA(3);
                        // After "the " only this subset of the bare modifier tokens is accepted.
                        // CA and the other tokens listed for the bare case fail here.
                        switch (cnt456) {
                        case 21:
                        case 31:
                        case 39:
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
                                ((Antlr.Runtime.IIntStream)input).LA(4);
                            // "the mid-" selects the adjacent form and "the mid " the spaced form.
                            // Anything else after MID is an error.
                            switch (cnt4) {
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
                                Antlr.Runtime.NoViableAltException nvae_d4s3 =
                                    new Antlr.Runtime.NoViableAltException("", 67, 2, (Antlr.Runtime.IIntStream)input, 4);

                                throw nvae_d4s3;
                            }
                            }
                            break;
                        default:
                            Antlr.Runtime.NoViableAltException nvae_d4s4 =
                                new Antlr.Runtime.NoViableAltException("", 67, 4, (Antlr.Runtime.IIntStream)input, 3);

                            throw nvae_d4s4;
                        }
                    } else {
                        Antlr.Runtime.NoViableAltException nvae_d4s1 =
                            new Antlr.Runtime.NoViableAltException("", 67, 1, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d4s1;
                    }
                    }
                    break;
                case MID:
                    {
                    int cnt5 =
                        ((Antlr.Runtime.IIntStream)input).LA(2);
                    // Same DASH versus WS test as above, without the leading THE.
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
                            new Antlr.Runtime.NoViableAltException("", 67, 2, (Antlr.Runtime.IIntStream)input, 2);

                        throw nvae_d4s2;
                    }
                    }
                    break;
                default:
                    Antlr.Runtime.NoViableAltException nvae_d4s0 =
                        new Antlr.Runtime.NoViableAltException("", 67, 0, (Antlr.Runtime.IIntStream)input, 1);

                    throw nvae_d4s0;
                }

                switch (alt4) {
                case 1:
                	{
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

                    // Only the spaced form consumes a WS token. The adjacent form was chosen
                    // because DASH, not WS, follows MID.
                    this.Match(input,WS,Follow._WS_in_modifier_prefix1993); 
                     rval = op2; 
                    }
                    break;
                }
            }
            catch (Antlr.Runtime.RecognitionException re) {
                ReportError(re);
                Recover(input,re);
            }
            return rval;
        }
    }
}
