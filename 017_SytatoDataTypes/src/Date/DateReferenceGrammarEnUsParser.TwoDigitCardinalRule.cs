/*
 * Parses a two-digit number phrase from the token stream and returns its integer value. It looks
 * ahead up to three tokens to choose one of three forms: a single tens_cardinal token sequence, a
 * cardinal_decile joined by token 34 or 210 to a one_digit_cardinal (the two values are added), or
 * a cardinal_decile on its own. The follow-set stack is pushed before and popped after each
 * sub-rule call so error recovery knows what may come next. Recognition errors are reported and
 * recovered from here rather than propagated, and the method then returns 0.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {
        // $ANTLR start "two_digit_cardinal"
        [Antlr.Runtime.GrammarRule("two_digit_cardinal")]
        private int two_digit_cardinal() {
            // Stays 0 unless an alternative finishes, so a failed parse yields 0 to the caller.
            int retval = 0;

            int value = default(int);

            int value_1 = default(int);

            try {
                // Only a starting value; each branch below either sets a definite alternative or
                // throws.
                int alt131 = 3;
                try {
                    int LA131_0 = input.LA(1);
                    // A first token in this set can only start tens_cardinal, so one token of
                    // lookahead settles alternative 1.
                    if ((LA131_0 == 41) || (LA131_0 == 47) || (LA131_0 == 53) || (LA131_0 == 64)
                        || (LA131_0 == 123) || (LA131_0 == 153) || (LA131_0 == 160) || (LA131_0 == 173)
                        || (LA131_0 == 179) || (LA131_0 == 197)) {
                        alt131 = 1;
                    }
                    else if ((LA131_0 == 46) || (LA131_0 == 58) || (LA131_0 == 62) || (LA131_0 == 127)
                        || (LA131_0 == 158) || (LA131_0 == 165) || (LA131_0 == 183) || (LA131_0 == 200)) {
                        // These first tokens start a cardinal_decile, so the second token decides
                        // whether a joined one_digit_cardinal follows.
                        int LA131_1 = input.LA(2);
                        // End of input (-1) right after the decile means nothing can be joined, so
                        // the decile stands alone.
                        if (LA131_1 == -1) {
                            alt131 = 3;
                        }
                        else if (LA131_1 == 34) {
                            // After token 34 the decision needs a third token, because the same
                            // second token can lead to either form.
                            int LA131_11 = input.LA(3);
                            if ((LA131_11 == 44) || (LA131_11 == 56) || (LA131_11 == 61) || (LA131_11 == 74)
                                || (LA131_11 == 125) || (LA131_11 == 156) || (LA131_11 == 163) || (LA131_11 == 174)
                                || (LA131_11 == 181) || (LA131_11 == 185) || (LA131_11 == 198)) {
                                // Third tokens in this set choose the standalone decile; token 34
                                // is then left for whatever rule follows.
                                alt131 = 3;
                            }
                            else if ((LA131_11 == 40) || (LA131_11 == 60) || (LA131_11 == 63) || (LA131_11 == 122)
                                || (LA131_11 == 138) || (LA131_11 == 152) || (LA131_11 == 159) || (LA131_11 == 186)
                                || (LA131_11 == 201)) {
                                // Third tokens in this set start a one_digit_cardinal, so the
                                // decile, separator and digit form one number.
                                alt131 = 2;
                            }
                            else {
                                NoViableAltException nvae131_11 = new NoViableAltException("", 131, 11, input, 3);
                                throw nvae131_11;
                            }
                        }
                        else if (LA131_1 == 210) {
                            // Token 210 as the separator gets its own third-token check, with a
                            // wider set that keeps the decile alone.
                            int LA131_10 = input.LA(3);
                            if ((LA131_10 == 5)
                                || ((LA131_10 >= 19) && (LA131_10 <= 20))
                                || (LA131_10 == 25) || (LA131_10 == 41) || (LA131_10 == 44)
                                || ((LA131_10 >= 46) && (LA131_10 <= 47))
                                || (LA131_10 == 53) || (LA131_10 == 56) || (LA131_10 == 58)
                                || ((LA131_10 >= 61) && (LA131_10 <= 62))
                                || (LA131_10 == 64)
                                || ((LA131_10 >= 73) && (LA131_10 <= 74))
                                || ((LA131_10 >= 88) && (LA131_10 <= 90))
                                || (LA131_10 == 123) || (LA131_10 == 125) || (LA131_10 == 127)
                                || (LA131_10 == 153) || (LA131_10 == 156) || (LA131_10 == 158)
                                || (LA131_10 == 160) || (LA131_10 == 163) || (LA131_10 == 165)
                                || ((LA131_10 >= 173) && (LA131_10 <= 174))
                                || (LA131_10 == 179) || (LA131_10 == 181)
                                || ((LA131_10 >= 183) && (LA131_10 <= 185))
                                || ((LA131_10 >= 197) && (LA131_10 <= 198))
                                || (LA131_10 == 200)) {
                                // Any of these third tokens means the 210 token belongs to the
                                // surrounding input, not to this number.
                                alt131 = 3;
                            }
                            else if ((LA131_10 == 40) || (LA131_10 == 60) || (LA131_10 == 63) || (LA131_10 == 122)
                                || (LA131_10 == 138) || (LA131_10 == 152) || (LA131_10 == 159) || (LA131_10 == 186)
                                || (LA131_10 == 201)) {
                                alt131 = 2;
                            }
                            else {
                                NoViableAltException nvae131_10 = new NoViableAltException("", 131, 10, input, 3);
                                throw nvae131_10;
                            }
                        }
                        else {
                            // The decision state carried by the exception depends on which first
                            // token was seen. For example, a first token of 62 reports state 4.
                            int stateNumber;
                            switch (LA131_0) {
                                case 200:
                                    stateNumber = 2;
                                    break;
                                case 183:
                                    stateNumber = 3;
                                    break;
                                case 62:
                                    stateNumber = 4;
                                    break;
                                case 58:
                                    stateNumber = 5;
                                    break;
                                case 165:
                                    stateNumber = 6;
                                    break;
                                case 158:
                                    stateNumber = 7;
                                    break;
                                case 46:
                                    stateNumber = 8;
                                    break;
                                default:
                                    stateNumber = 9;
                                    break;
                            }
                            NoViableAltException nvae131_1 = new NoViableAltException("", 131, stateNumber, input, 2);
                            throw nvae131_1;
                        }
                    }
                    else {
                        NoViableAltException nvae131_0 = new NoViableAltException("", 131, 0, input, 1);
                        throw nvae131_0;
                    }
                } finally {
                }
                // Runs the chosen alternative; alt131 is always 1, 2 or 3 here, because every
                // other path threw.
                switch (alt131) {
                    case 1:
                    {
                        // Push and pop bracket each sub-rule call so its follow set is only active
                        // while that rule runs.
                        PushFollow(Follow._tens_cardinal_in_two_digit_cardinal3622);
                        value = tens_cardinal();
                        PopFollow();

                        retval = value;

                    }
                        break;
                    case 2:
                    {
                        PushFollow(Follow._cardinal_decile_in_two_digit_cardinal3635);
                        value = cardinal_decile();
                        PopFollow();

                        // The separator between the two parts may be either token 34 or token 210;
                        // any other token is a mismatch.
                        if ((input.LA(1) == 34) || (input.LA(1) == 210)) {
                            input.Consume();
                            // Clears recovery mode after a successful match, so later errors are
                            // reported again.
                            state.errorRecovery = false;
                        }
                        else {
                            MismatchedSetException mse = new MismatchedSetException(null, input);
                            throw mse;
                        }

                        PushFollow(Follow._one_digit_cardinal_in_two_digit_cardinal3649);
                        value_1 = one_digit_cardinal();
                        PopFollow();

                        // The full number is the sum of the two parts. For example, if
                        // cardinal_decile returned 40 and one_digit_cardinal returned 7, retval is
                        // 47.
                        retval = (value + value_1);

                    }
                        break;
                    case 3:
                    {
                        PushFollow(Follow._cardinal_decile_in_two_digit_cardinal3662);
                        value = cardinal_decile();
                        PopFollow();

                        retval = value;

                    }
                        break;

                }
            } catch (Antlr.Runtime.RecognitionException re) {
                // The error is reported and the input is resynchronised, but nothing is rethrown,
                // so the caller cannot tell a failure from a result.
                ReportError(re);
                Recover(input,re);
            } finally {
            }
            // Returns either the value of the alternative that completed or 0 when an exception
            // stopped the parse before the value was set.
            return retval;
        }
    }
}
