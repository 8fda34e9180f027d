/*
 * Recognizes English number and ordinal words, decade words, season and weekday words, and a few
 * short words such as 'st', 'th' and 'the' as single lexer tokens. Each rule accepts exactly three
 * spellings of its word: all lowercase, capitalized, or all uppercase. Every rule method works in
 * two steps: it peeks at the first one or two characters with input.LA to pick which spelling to
 * expect, then calls Match to consume the whole literal. Peeking consumes nothing, so a failed
 * choice throws NoViableAltException with the stream position unchanged, while a failed Match
 * reports a mismatch partway through the word. On success each rule writes its token type and the
 * default channel into the shared recognizer state, and the lexer builds the emitted token from
 * there.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
        internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
        {
            // $ANTLR start "SEVENTEEN"
            [GrammarRule("SEVENTEEN")]
            private void mSEVENTEEN()
            {
                // The token type is held in a local and written to the shared state only at the
                // end, so if this rule throws on the way, it leaves state.type as it was.
                int _type = SEVENTEEN;
                // DefaultTokenChannel is the channel the parser reads from, so this token is not
                // hidden from it.
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                // alt9 picks which spelling Match will check: 1 for lowercase, 2 for capitalized,
                // 3 for all uppercase. The starting value 3 is overwritten on every path that does
                // not throw.
                int alt9 = 3;
                // LA(1) peeks at the next character without consuming it. A lowercase 's' is
                // enough to choose the lowercase spelling, so the second character is never
                // examined on that path.
                int LA9_0 = input.LA(1);
                if ( (LA9_0 == 's'))
                {
                    alt9 = 1;
                }
                else if ( (LA9_0 == 'S') )
                {
                    // After an uppercase 'S', the case of the second character tells 'Seventeen'
                    // from 'SEVENTEEN'. For input 'SEVENTEEN', LA(2) is 'E', so alt9 becomes 3.
                    int LA9_3 = input.LA(2);
                    if ( (LA9_3 == 'e') )
                    {
                        alt9 = 2;
                    }
                    else if ( (LA9_3 == 'E') )
                    {
                        alt9 = 3;
                    }

                    else
                    {
                        // Any other second character means no spelling can match. This includes
                        // end of input after a lone 'S'. Here 9 is this rule's decision number and
                        // 2 is the state where the check failed.
                        NoViableAltException nvae =
                            new NoViableAltException("", 9, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Reached when the first character is neither 's' nor 'S'. Only LA has been
                    // used, so nothing has been consumed when this is thrown.
                    NoViableAltException nvae =
                        new NoViableAltException("", 9, 0, input);

                    throw nvae;
                }

                switch (alt9)
                {
                case 1:
                    {
                    		// Match consumes the literal one character at a time. The decision
                    		// checked only a prefix, so mixed case is caught here: 'sEVENTEEN'
                    		// takes alt 1 and fails at the second character, and 'SEventeen' takes
                    		// alt 3 and fails at the third. On input 'seventeenth' this rule stops
                    		// after nine characters and leaves 'th' in the stream, because nothing
                    		// after the literal is examined.
                    		Match("seventeen"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventeen"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTEEN"); 


                    }
                    break;

                }
                // Writing type and channel into state is how the rule's result reaches the emitted
                // token; the method itself returns nothing.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTEEN"

            // $ANTLR start "SEVENTEENTH"
            [GrammarRule("SEVENTEENTH")]
            private void mSEVENTEENTH()
            {
                // The lookahead below tests only 's'/'S' and 'e'/'E'. Every SEVEN word in this
                // class starts with those letters, so the test picks only the case pattern, not
                // which word is being read.
                int _type = SEVENTEENTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt10 = 3;
                int LA10_0 = input.LA(1);
                // For 'seventeenth', LA(1) is 's' and alt10 becomes 1 at once.
                if ( (LA10_0 == 's'))
                {
                    alt10 = 1;
                }
                else if ( (LA10_0 == 'S') )
                {
                    // For 'Seventeenth', LA(2) is 'e', giving alt10 = 2; for 'SEVENTEENTH' it is
                    // 'E', giving alt10 = 3.
                    int LA10_3 = input.LA(2);
                    if ( (LA10_3 == 'e') )
                    {
                        alt10 = 2;
                    }
                    else if ( (LA10_3 == 'E') )
                    {
                        alt10 = 3;
                    }

                    else
                    {
                        // Decision 10, state 2: an uppercase 'S' followed by anything but 'e' or
                        // 'E', such as 'Sixteenth', fails here before any character is consumed.
                        NoViableAltException nvae =
                            new NoViableAltException("", 10, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 10, state 0: the first character rules out all three spellings.
                    NoViableAltException nvae =
                        new NoViableAltException("", 10, 0, input);

                    throw nvae;
                }

                switch (alt10)
                {
                case 1:
                    {
                    		// All eleven characters are consumed in the chosen case. 'SEVENTEENth'
                    		// takes alt 3, consumes nine characters, and fails at the tenth.
                    		Match("seventeenth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventeenth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTEENTH"); 


                    }
                    break;

                }
                // The type is SEVENTEENTH whichever spelling matched, so later stages see no
                // difference in case.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTEENTH"

            // $ANTLR start "SEVENTH"
            [GrammarRule("SEVENTH")]
            private void mSEVENTH()
            {
                // Only the token type and the literals set this rule apart; the lookahead and
                // Match steps follow the same three-spelling scheme.
                int _type = SEVENTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt11 = 3;
                int LA11_0 = input.LA(1);
                if ( (LA11_0 == 's'))
                {
                    alt11 = 1;
                }
                else if ( (LA11_0 == 'S') )
                {
                    // 'Seventh' gives LA(2) = 'e' and alt11 = 2; 'SEVENTH' gives 'E' and alt11 =
                    // 3.
                    int LA11_3 = input.LA(2);
                    if ( (LA11_3 == 'e') )
                    {
                        alt11 = 2;
                    }
                    else if ( (LA11_3 == 'E') )
                    {
                        alt11 = 3;
                    }

                    else
                    {
                        // Decision 11, state 2: 'S' is followed by a character of neither case of
                        // 'e'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 11, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 11, state 0: the first character is not 's' or 'S', for example a
                    // digit, so no spelling of this word is possible.
                    NoViableAltException nvae =
                        new NoViableAltException("", 11, 0, input);

                    throw nvae;
                }

                switch (alt11)
                {
                case 1:
                    {
                    		// 'seventh' has seven characters. 'seVenth' passes the decision on its
                    		// first character and Match rejects it at the third.
                    		Match("seventh"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventh"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTH"); 


                    }
                    break;

                }
                // Type and channel are set only after Match has consumed the whole word.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTH"

            // $ANTLR start "SEVENTIES"
            [GrammarRule("SEVENTIES")]
            private void mSEVENTIES()
            {
                // The result is the SEVENTIES token type, written to state after a full match.
                int _type = SEVENTIES;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt12 = 3;
                int LA12_0 = input.LA(1);
                // A lowercase first letter commits to 'seventies' without checking the second
                // character.
                if ( (LA12_0 == 's'))
                {
                    alt12 = 1;
                }
                else if ( (LA12_0 == 'S') )
                {
                    // With 'S' first, only the case of the second character is tested, which is
                    // enough to tell 'Seventies' from 'SEVENTIES'.
                    int LA12_3 = input.LA(2);
                    if ( (LA12_3 == 'e') )
                    {
                        alt12 = 2;
                    }
                    else if ( (LA12_3 == 'E') )
                    {
                        alt12 = 3;
                    }

                    else
                    {
                        // An uppercase 'S' followed by, say, 'x' fails here as decision 12, state
                        // 2.
                        NoViableAltException nvae =
                            new NoViableAltException("", 12, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 12, 0, input);

                    throw nvae;
                }

                switch (alt12)
                {
                case 1:
                    {
                    		// Matches the nine-character decade word. 'seventiesx' would leave 'x'
                    		// in the stream, since nothing after the literal is examined.
                    		Match("seventies"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventies"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTIES"); 


                    }
                    break;

                }
                // The same SEVENTIES type results from all three accepted spellings.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTIES"

            // $ANTLR start "SEVENTIETH"
            [GrammarRule("SEVENTIETH")]
            private void mSEVENTIETH()
            {
                // The token type is fixed here and written to state only after the literal has
                // been matched.
                int _type = SEVENTIETH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt13 = 3;
                int LA13_0 = input.LA(1);
                // For 'seventieth', LA(1) is 's', so alt13 is 1 and the rest of the word is left
                // to Match.
                if ( (LA13_0 == 's'))
                {
                    alt13 = 1;
                }
                else if ( (LA13_0 == 'S') )
                {
                    // For 'Seventieth', LA(2) is 'e' and alt13 becomes 2; 'SEVENTIETH' gives 'E'
                    // and alt13 = 3.
                    int LA13_3 = input.LA(2);
                    if ( (LA13_3 == 'e') )
                    {
                        alt13 = 2;
                    }
                    else if ( (LA13_3 == 'E') )
                    {
                        alt13 = 3;
                    }

                    else
                    {
                        // Decision 13, state 2. An input of just 'S' ends up here, because LA(2)
                        // then returns end of file.
                        NoViableAltException nvae =
                            new NoViableAltException("", 13, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 13, state 0: nothing has been consumed, so the caller's position is
                    // unchanged.
                    NoViableAltException nvae =
                        new NoViableAltException("", 13, 0, input);

                    throw nvae;
                }

                switch (alt13)
                {
                case 1:
                    {
                    		// Ten characters are consumed. 'sevenTieth' passes the one-character
                    		// decision and fails in Match at the sixth character.
                    		Match("seventieth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventieth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTIETH"); 


                    }
                    break;

                }
                // The type does not record which of the three case forms was read.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTIETH"

            // $ANTLR start "SEVENTY"
            [GrammarRule("SEVENTY")]
            private void mSEVENTY()
            {
                // This rule recognizes the plain decade number in the same three case forms as its
                // neighbours.
                int _type = SEVENTY;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt14 = 3;
                int LA14_0 = input.LA(1);
                // The lowercase branch needs one character of lookahead; the uppercase branches
                // need two.
                if ( (LA14_0 == 's'))
                {
                    alt14 = 1;
                }
                else if ( (LA14_0 == 'S') )
                {
                    // 'Seventy' gives LA(2) = 'e' and alt14 = 2; 'SEVENTY' gives 'E' and alt14 =
                    // 3.
                    int LA14_3 = input.LA(2);
                    if ( (LA14_3 == 'e') )
                    {
                        alt14 = 2;
                    }
                    else if ( (LA14_3 == 'E') )
                    {
                        alt14 = 3;
                    }

                    else
                    {
                        // Decision 14, state 2: the character after 'S' is not 'e' or 'E'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 14, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 14, state 0: the first character is not 's' or 'S'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 14, 0, input);

                    throw nvae;
                }

                switch (alt14)
                {
                case 1:
                    {
                    		// Seven characters are consumed. On input 'seventytwo' this rule stops
                    		// after 'seventy' and leaves 'two' in the stream.
                    		Match("seventy"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Seventy"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SEVENTY"); 


                    }
                    break;

                }
                // The SEVENTY type is written only after the full match succeeds.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SEVENTY"

            // $ANTLR start "SIX"
            [GrammarRule("SIX")]
            private void mSIX()
            {
                // The SIX family checks 'i'/'I' as its second character where the SEVEN family
                // checks 'e'/'E'.
                int _type = SIX;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt15 = 3;
                int LA15_0 = input.LA(1);
                // A lowercase 's' commits to 'six' at once.
                if ( (LA15_0 == 's'))
                {
                    alt15 = 1;
                }
                else if ( (LA15_0 == 'S') )
                {
                    // With 'S' first, 'Six' gives LA(2) = 'i' and alt15 = 2; 'SIX' gives 'I' and
                    // alt15 = 3.
                    int LA15_3 = input.LA(2);
                    if ( (LA15_3 == 'i') )
                    {
                        alt15 = 2;
                    }
                    else if ( (LA15_3 == 'I') )
                    {
                        alt15 = 3;
                    }

                    else
                    {
                        // Decision 15, state 2. For example, 'Seven' reaching this rule fails here
                        // because its second character is 'e'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 15, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 15, state 0: the first character cannot begin any spelling of
                    // 'six'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 15, 0, input);

                    throw nvae;
                }

                switch (alt15)
                {
                case 1:
                    {
                    		// Three characters are consumed. 'siX' takes alt 1 and fails at the
                    		// third character after consuming two.
                    		Match("six"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Six"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIX"); 


                    }
                    break;

                }
                // The SIX type is set the same way for 'six', 'Six' and 'SIX'.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIX"

            // $ANTLR start "SIXTEEN"
            [GrammarRule("SIXTEEN")]
            private void mSIXTEEN()
            {
                // As with the other SIX words, the lookahead checks 's'/'S' and then 'i'/'I'.
                int _type = SIXTEEN;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt16 = 3;
                int LA16_0 = input.LA(1);
                // Lowercase first letter: alt16 = 1, with no check of the second character.
                if ( (LA16_0 == 's'))
                {
                    alt16 = 1;
                }
                else if ( (LA16_0 == 'S') )
                {
                    // For 'Sixteen', LA(2) is 'i' and alt16 = 2; for 'SIXTEEN' it is 'I' and alt16
                    // = 3.
                    int LA16_3 = input.LA(2);
                    if ( (LA16_3 == 'i') )
                    {
                        alt16 = 2;
                    }
                    else if ( (LA16_3 == 'I') )
                    {
                        alt16 = 3;
                    }

                    else
                    {
                        // Decision 16, state 2: the character after 'S' is neither 'i' nor 'I'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 16, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 16, state 0: the input does not start with 's' or 'S'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 16, 0, input);

                    throw nvae;
                }

                switch (alt16)
                {
                case 1:
                    {
                    		// Seven characters are consumed. 'sixteenth' through this rule would
                    		// stop after 'sixteen' and leave 'th' behind.
                    		Match("sixteen"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixteen"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTEEN"); 


                    }
                    break;

                }
                // The SIXTEEN type and the default channel are stored for the emitted token.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTEEN"

            // $ANTLR start "SIXTEENTH"
            [GrammarRule("SIXTEENTH")]
            private void mSIXTEENTH()
            {
                // The ordinal form uses the same two-character case decision as 'sixteen'.
                int _type = SIXTEENTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt17 = 3;
                int LA17_0 = input.LA(1);
                // For 'sixteenth', LA(1) = 's' and alt17 becomes 1.
                if ( (LA17_0 == 's'))
                {
                    alt17 = 1;
                }
                else if ( (LA17_0 == 'S') )
                {
                    // 'Sixteenth' gives LA(2) = 'i' and alt17 = 2; 'SIXTEENTH' gives 'I' and alt17
                    // = 3.
                    int LA17_3 = input.LA(2);
                    if ( (LA17_3 == 'i') )
                    {
                        alt17 = 2;
                    }
                    else if ( (LA17_3 == 'I') )
                    {
                        alt17 = 3;
                    }

                    else
                    {
                        // Decision 17, state 2: 'S' followed by a character that is neither 'i'
                        // nor 'I'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 17, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 17, 0, input);

                    throw nvae;
                }

                switch (alt17)
                {
                case 1:
                    {
                    		// Nine characters are consumed. 'SIXTEENth' takes alt 3 and fails at
                    		// the eighth character, 't' against 'T'.
                    		Match("sixteenth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixteenth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTEENTH"); 


                    }
                    break;

                }
                // SIXTEENTH is written as the type once all nine characters have matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTEENTH"

            // $ANTLR start "SIXTH"
            [GrammarRule("SIXTH")]
            private void mSIXTH()
            {
                // This rule reads the short ordinal in the same three case forms.
                int _type = SIXTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt18 = 3;
                int LA18_0 = input.LA(1);
                // A lowercase 's' selects 'sixth' immediately.
                if ( (LA18_0 == 's'))
                {
                    alt18 = 1;
                }
                else if ( (LA18_0 == 'S') )
                {
                    // 'Sixth' gives LA(2) = 'i' and alt18 = 2; 'SIXTH' gives 'I' and alt18 = 3.
                    int LA18_3 = input.LA(2);
                    if ( (LA18_3 == 'i') )
                    {
                        alt18 = 2;
                    }
                    else if ( (LA18_3 == 'I') )
                    {
                        alt18 = 3;
                    }

                    else
                    {
                        // Decision 18, state 2: the second character rules out all three
                        // spellings.
                        NoViableAltException nvae =
                            new NoViableAltException("", 18, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 18, 0, input);

                    throw nvae;
                }

                switch (alt18)
                {
                case 1:
                    {
                    		// Five characters are consumed. 'sixTH' fails at the fourth character
                    		// after 'six' has been consumed.
                    		Match("sixth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTH"); 


                    }
                    break;

                }
                // The type is SIXTH whichever case form matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTH"

            // $ANTLR start "SIXTIES"
            [GrammarRule("SIXTIES")]
            private void mSIXTIES()
            {
                // The decade word is recognized by the same case decision used for the other SIX
                // words.
                int _type = SIXTIES;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt19 = 3;
                int LA19_0 = input.LA(1);
                if ( (LA19_0 == 's'))
                {
                    alt19 = 1;
                }
                else if ( (LA19_0 == 'S') )
                {
                    // 'Sixties' gives LA(2) = 'i' and alt19 = 2; 'SIXTIES' gives 'I' and alt19 =
                    // 3.
                    int LA19_3 = input.LA(2);
                    if ( (LA19_3 == 'i') )
                    {
                        alt19 = 2;
                    }
                    else if ( (LA19_3 == 'I') )
                    {
                        alt19 = 3;
                    }

                    else
                    {
                        // Decision 19, state 2: 'S' followed by something other than 'i' or 'I'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 19, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 19, state 0: the input does not start with either case of 's'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 19, 0, input);

                    throw nvae;
                }

                switch (alt19)
                {
                case 1:
                    {
                    		// Seven characters are consumed. 'sixtiesx' would leave 'x' unread,
                    		// since nothing after the literal is examined.
                    		Match("sixties"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixties"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTIES"); 


                    }
                    break;

                }
                // SIXTIES is recorded as the token type after the full match.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTIES"

            // $ANTLR start "SIXTIETH"
            [GrammarRule("SIXTIETH")]
            private void mSIXTIETH()
            {
                // This rule reads the ordinal of sixty; its decision has the same shape as the
                // other SIX rules.
                int _type = SIXTIETH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt20 = 3;
                int LA20_0 = input.LA(1);
                // For 'sixtieth', LA(1) = 's' and alt20 = 1.
                if ( (LA20_0 == 's'))
                {
                    alt20 = 1;
                }
                else if ( (LA20_0 == 'S') )
                {
                    // 'Sixtieth' gives LA(2) = 'i' and alt20 = 2; 'SIXTIETH' gives 'I' and alt20 =
                    // 3.
                    int LA20_3 = input.LA(2);
                    if ( (LA20_3 == 'i') )
                    {
                        alt20 = 2;
                    }
                    else if ( (LA20_3 == 'I') )
                    {
                        alt20 = 3;
                    }

                    else
                    {
                        // Decision 20, state 2: the second character is not 'i' or 'I'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 20, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 20, 0, input);

                    throw nvae;
                }

                switch (alt20)
                {
                case 1:
                    {
                    		// Eight characters are consumed. 'Sixtieth' cannot arrive here,
                    		// because an uppercase first letter always routes to alt 2 or 3.
                    		Match("sixtieth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixtieth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTIETH"); 


                    }
                    break;

                }
                // The token type is SIXTIETH for all three accepted spellings.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTIETH"

            // $ANTLR start "SIXTY"
            [GrammarRule("SIXTY")]
            private void mSIXTY()
            {
                // This rule reads the plain number in three case forms.
                int _type = SIXTY;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt21 = 3;
                int LA21_0 = input.LA(1);
                if ( (LA21_0 == 's'))
                {
                    alt21 = 1;
                }
                else if ( (LA21_0 == 'S') )
                {
                    // 'Sixty' gives LA(2) = 'i' and alt21 = 2; 'SIXTY' gives 'I' and alt21 = 3.
                    int LA21_3 = input.LA(2);
                    if ( (LA21_3 == 'i') )
                    {
                        alt21 = 2;
                    }
                    else if ( (LA21_3 == 'I') )
                    {
                        alt21 = 3;
                    }

                    else
                    {
                        // Decision 21, state 2: 'S' is not followed by either case of 'i'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 21, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 21, state 0: the first character is not 's' or 'S'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 21, 0, input);

                    throw nvae;
                }

                switch (alt21)
                {
                case 1:
                    {
                    		// Five characters are consumed. On input 'sixtyfive' the rule stops
                    		// after 'sixty' and leaves 'five' in the stream.
                    		Match("sixty"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sixty"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SIXTY"); 


                    }
                    break;

                }
                // SIXTY is written to state after the literal matches.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SIXTY"

            // $ANTLR start "SOUTHERN"
            [GrammarRule("SOUTHERN")]
            private void mSOUTHERN()
            {
                // Here the second-character check is on 'o'/'O' rather than the 'e' or 'i' used by
                // the number words.
                int _type = SOUTHERN;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt22 = 3;
                int LA22_0 = input.LA(1);
                // A lowercase 's' commits to 'southern'; the remaining seven characters are left
                // to Match.
                if ( (LA22_0 == 's'))
                {
                    alt22 = 1;
                }
                else if ( (LA22_0 == 'S') )
                {
                    // 'Southern' gives LA(2) = 'o' and alt22 = 2; 'SOUTHERN' gives 'O' and alt22 =
                    // 3.
                    int LA22_3 = input.LA(2);
                    if ( (LA22_3 == 'o') )
                    {
                        alt22 = 2;
                    }
                    else if ( (LA22_3 == 'O') )
                    {
                        alt22 = 3;
                    }

                    else
                    {
                        // Decision 22, state 2: for example, 'Spring' reaching this rule fails
                        // here on 'p'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 22, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 22, state 0: no spelling of this word starts with the current
                    // character.
                    NoViableAltException nvae =
                        new NoViableAltException("", 22, 0, input);

                    throw nvae;
                }

                switch (alt22)
                {
                case 1:
                    {
                    		// Eight characters are consumed. 'soUthern' fails at the third
                    		// character after consuming 'so'.
                    		Match("southern"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Southern"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SOUTHERN"); 


                    }
                    break;

                }
                // The SOUTHERN type is set only when the whole word has matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SOUTHERN"

            // $ANTLR start "SPRING"
            [GrammarRule("SPRING")]
            private void mSPRING()
            {
                // The season word is decided by 's'/'S' and then 'p'/'P'.
                int _type = SPRING;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt23 = 3;
                int LA23_0 = input.LA(1);
                // For 'spring', LA(1) = 's' gives alt23 = 1.
                if ( (LA23_0 == 's'))
                {
                    alt23 = 1;
                }
                else if ( (LA23_0 == 'S') )
                {
                    // 'Spring' gives LA(2) = 'p' and alt23 = 2; 'SPRING' gives 'P' and alt23 = 3.
                    int LA23_3 = input.LA(2);
                    if ( (LA23_3 == 'p') )
                    {
                        alt23 = 2;
                    }
                    else if ( (LA23_3 == 'P') )
                    {
                        alt23 = 3;
                    }

                    else
                    {
                        // Decision 23, state 2: 'S' is followed by neither 'p' nor 'P'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 23, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 23, state 0: the first character is not either case of 's'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 23, 0, input);

                    throw nvae;
                }

                switch (alt23)
                {
                case 1:
                    {
                    		// Six characters are consumed. 'sPring' passes the one-character
                    		// decision and fails at the second character.
                    		Match("spring"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Spring"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SPRING"); 


                    }
                    break;

                }
                // SPRING is recorded as the type for all three spellings.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SPRING"

            // $ANTLR start "ST"
            [GrammarRule("ST")]
            private void mST()
            {
                // The literal here is only two characters, so the lookahead for the uppercase
                // spellings already covers the whole word.
                int _type = ST;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt24 = 3;
                int LA24_0 = input.LA(1);
                // A lowercase 's' selects 'st'. Input 'sT' still takes this path and then fails in
                // Match at the 'T' after consuming 's'.
                if ( (LA24_0 == 's'))
                {
                    alt24 = 1;
                }
                else if ( (LA24_0 == 'S') )
                {
                    // 'St' gives LA(2) = 't' and alt24 = 2; 'ST' gives 'T' and alt24 = 3. Both
                    // characters are then already checked, so Match on these two paths cannot
                    // fail.
                    int LA24_3 = input.LA(2);
                    if ( (LA24_3 == 't') )
                    {
                        alt24 = 2;
                    }
                    else if ( (LA24_3 == 'T') )
                    {
                        alt24 = 3;
                    }

                    else
                    {
                        // Decision 24, state 2: for example, 'Sun' reaching this rule fails here
                        // because its second character is 'u'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 24, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 24, state 0: the first character is not 's' or 'S'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 24, 0, input);

                    throw nvae;
                }

                switch (alt24)
                {
                case 1:
                    {
                    		// Only two characters are consumed. On 'stop' this rule would take
                    		// 'st' and leave 'op' for later.
                    		Match("st"); 


                    }
                    break;
                case 2:
                    {
                    		Match("St"); 


                    }
                    break;
                case 3:
                    {
                    		Match("ST"); 


                    }
                    break;

                }
                // ST is written as the type once both characters are matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "ST"

            // $ANTLR start "SUMMER"
            [GrammarRule("SUMMER")]
            private void mSUMMER()
            {
                // The season word is decided by 's'/'S' and then 'u'/'U', the same test the SUN
                // rules use.
                int _type = SUMMER;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt25 = 3;
                int LA25_0 = input.LA(1);
                // For 'summer', LA(1) = 's' gives alt25 = 1.
                if ( (LA25_0 == 's'))
                {
                    alt25 = 1;
                }
                else if ( (LA25_0 == 'S') )
                {
                    // 'Summer' gives LA(2) = 'u' and alt25 = 2; 'SUMMER' gives 'U' and alt25 = 3.
                    int LA25_3 = input.LA(2);
                    if ( (LA25_3 == 'u') )
                    {
                        alt25 = 2;
                    }
                    else if ( (LA25_3 == 'U') )
                    {
                        alt25 = 3;
                    }

                    else
                    {
                        // Decision 25, state 2: 'S' followed by a character that is neither 'u'
                        // nor 'U'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 25, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 25, 0, input);

                    throw nvae;
                }

                switch (alt25)
                {
                case 1:
                    {
                    		// Six characters are consumed. 'sunday' sent down this path fails at
                    		// the third character, 'n' against 'm', after 'su' has been consumed.
                    		Match("summer"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Summer"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SUMMER"); 


                    }
                    break;

                }
                // The SUMMER type is set after the full match.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SUMMER"

            // $ANTLR start "SUN"
            [GrammarRule("SUN")]
            private void mSUN()
            {
                // The three-letter weekday abbreviation follows the same case decision as 'summer'
                // and 'sunday'.
                int _type = SUN;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt26 = 3;
                int LA26_0 = input.LA(1);
                // A lowercase 's' gives alt26 = 1 without checking further.
                if ( (LA26_0 == 's'))
                {
                    alt26 = 1;
                }
                else if ( (LA26_0 == 'S') )
                {
                    // 'Sun' gives LA(2) = 'u' and alt26 = 2; 'SUN' gives 'U' and alt26 = 3.
                    int LA26_3 = input.LA(2);
                    if ( (LA26_3 == 'u') )
                    {
                        alt26 = 2;
                    }
                    else if ( (LA26_3 == 'U') )
                    {
                        alt26 = 3;
                    }

                    else
                    {
                        // Decision 26, state 2: the second character is not 'u' or 'U'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 26, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 26, state 0: the first character is not 's' or 'S'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 26, 0, input);

                    throw nvae;
                }

                switch (alt26)
                {
                case 1:
                    {
                    		// Three characters are consumed. On input 'sunday' this rule stops
                    		// after 'sun' and leaves 'day' in the stream.
                    		Match("sun"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sun"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SUN"); 


                    }
                    break;

                }
                // SUN is the type for 'sun', 'Sun' and 'SUN' alike.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SUN"

            // $ANTLR start "SUNDAY"
            [GrammarRule("SUNDAY")]
            private void mSUNDAY()
            {
                // The full weekday name is read with the same 's'/'S' then 'u'/'U' decision as
                // 'sun'.
                int _type = SUNDAY;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt27 = 3;
                int LA27_0 = input.LA(1);
                // For 'sunday', LA(1) = 's' gives alt27 = 1.
                if ( (LA27_0 == 's'))
                {
                    alt27 = 1;
                }
                else if ( (LA27_0 == 'S') )
                {
                    // 'Sunday' gives LA(2) = 'u' and alt27 = 2; 'SUNDAY' gives 'U' and alt27 = 3.
                    int LA27_3 = input.LA(2);
                    if ( (LA27_3 == 'u') )
                    {
                        alt27 = 2;
                    }
                    else if ( (LA27_3 == 'U') )
                    {
                        alt27 = 3;
                    }

                    else
                    {
                        // Decision 27, state 2: 'S' followed by anything other than 'u' or 'U'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 27, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 27, 0, input);

                    throw nvae;
                }

                switch (alt27)
                {
                case 1:
                    {
                    		// Six characters are consumed. 'sun' followed by a space fails at the
                    		// fourth character, after 'sun' has been consumed.
                    		Match("sunday"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Sunday"); 


                    }
                    break;
                case 3:
                    {
                    		Match("SUNDAY"); 


                    }
                    break;

                }
                // SUNDAY is written as the type after all six characters have matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "SUNDAY"

            // $ANTLR start "TEN"
            [GrammarRule("TEN")]
            private void mTEN()
            {
                // The T words use 't'/'T' as the first character. 'ten' and its forms check
                // 'e'/'E' second.
                int _type = TEN;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt28 = 3;
                int LA28_0 = input.LA(1);
                // A lowercase 't' gives alt28 = 1 immediately.
                if ( (LA28_0 == 't'))
                {
                    alt28 = 1;
                }
                else if ( (LA28_0 == 'T') )
                {
                    // 'Ten' gives LA(2) = 'e' and alt28 = 2; 'TEN' gives 'E' and alt28 = 3.
                    int LA28_3 = input.LA(2);
                    if ( (LA28_3 == 'e') )
                    {
                        alt28 = 2;
                    }
                    else if ( (LA28_3 == 'E') )
                    {
                        alt28 = 3;
                    }

                    else
                    {
                        // Decision 28, state 2: for example, 'The' reaching this rule fails here
                        // on 'h'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 28, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 28, state 0: the first character is not 't' or 'T'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 28, 0, input);

                    throw nvae;
                }

                switch (alt28)
                {
                case 1:
                    {
                    		// Three characters are consumed. On 'tenth' this rule would take 'ten'
                    		// and leave 'th' behind.
                    		Match("ten"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Ten"); 


                    }
                    break;
                case 3:
                    {
                    		Match("TEN"); 


                    }
                    break;

                }
                // TEN is recorded as the type once the literal is matched.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "TEN"

            // $ANTLR start "TENS"
            [GrammarRule("TENS")]
            private void mTENS()
            {
                // The plural decade word shares its 't'/'T' and 'e'/'E' decision with 'ten' and
                // 'tenth'.
                int _type = TENS;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt29 = 3;
                int LA29_0 = input.LA(1);
                // For 'tens', LA(1) = 't' gives alt29 = 1.
                if ( (LA29_0 == 't'))
                {
                    alt29 = 1;
                }
                else if ( (LA29_0 == 'T') )
                {
                    // 'Tens' gives LA(2) = 'e' and alt29 = 2; 'TENS' gives 'E' and alt29 = 3.
                    int LA29_3 = input.LA(2);
                    if ( (LA29_3 == 'e') )
                    {
                        alt29 = 2;
                    }
                    else if ( (LA29_3 == 'E') )
                    {
                        alt29 = 3;
                    }

                    else
                    {
                        // Decision 29, state 2: the character after 'T' is not 'e' or 'E'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 29, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 29, state 0: the first character is not either case of 't'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 29, 0, input);

                    throw nvae;
                }

                switch (alt29)
                {
                case 1:
                    {
                    		// Four characters are consumed. 'tenS' fails at the fourth character
                    		// after 'ten' has been consumed.
                    		Match("tens"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Tens"); 


                    }
                    break;
                case 3:
                    {
                    		Match("TENS"); 


                    }
                    break;

                }
                // The TENS type is written whichever case form was read.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "TENS"

            // $ANTLR start "TENTH"
            [GrammarRule("TENTH")]
            private void mTENTH()
            {
                // The ordinal of ten uses the same two-character case decision as 'ten'.
                int _type = TENTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt30 = 3;
                int LA30_0 = input.LA(1);
                // A lowercase 't' commits to 'tenth'.
                if ( (LA30_0 == 't'))
                {
                    alt30 = 1;
                }
                else if ( (LA30_0 == 'T') )
                {
                    // 'Tenth' gives LA(2) = 'e' and alt30 = 2; 'TENTH' gives 'E' and alt30 = 3.
                    int LA30_3 = input.LA(2);
                    if ( (LA30_3 == 'e') )
                    {
                        alt30 = 2;
                    }
                    else if ( (LA30_3 == 'E') )
                    {
                        alt30 = 3;
                    }

                    else
                    {
                        // Decision 30, state 2: 'T' followed by a character that is neither 'e'
                        // nor 'E'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 30, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 30, 0, input);

                    throw nvae;
                }

                switch (alt30)
                {
                case 1:
                    {
                    		// Five characters are consumed. 'tens' sent down this path fails at
                    		// the fourth character, 's' against 't'.
                    		Match("tenth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Tenth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("TENTH"); 


                    }
                    break;

                }
                // TENTH is set as the type after the full match.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "TENTH"

            // $ANTLR start "TH"
            [GrammarRule("TH")]
            private void mTH()
            {
                // Like 'st', this literal is two characters, so on the uppercase paths the
                // lookahead has already verified the whole word.
                int _type = TH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt31 = 3;
                int LA31_0 = input.LA(1);
                // A lowercase 't' selects 'th'. 'tH' takes this path and fails in Match at the
                // second character.
                if ( (LA31_0 == 't'))
                {
                    alt31 = 1;
                }
                else if ( (LA31_0 == 'T') )
                {
                    // 'Th' gives LA(2) = 'h' and alt31 = 2; 'TH' gives 'H' and alt31 = 3. Match
                    // then succeeds on both paths, since both characters were already peeked.
                    int LA31_3 = input.LA(2);
                    if ( (LA31_3 == 'h') )
                    {
                        alt31 = 2;
                    }
                    else if ( (LA31_3 == 'H') )
                    {
                        alt31 = 3;
                    }

                    else
                    {
                        // Decision 31, state 2: 'T' followed by neither 'h' nor 'H', for example
                        // 'Ten'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 31, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 31, state 0: the first character is not 't' or 'T'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 31, 0, input);

                    throw nvae;
                }

                switch (alt31)
                {
                case 1:
                    {
                    		// Two characters are consumed. On 'the' this rule would take 'th' and
                    		// leave 'e' unread.
                    		Match("th"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Th"); 


                    }
                    break;
                case 3:
                    {
                    		Match("TH"); 


                    }
                    break;

                }
                // TH is written as the type once both characters match.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "TH"

            // $ANTLR start "THE"
            [GrammarRule("THE")]
            private void mTHE()
            {
                // The TH words all begin with 't'/'T' and 'h'/'H', so the decision picks only the
                // case pattern.
                int _type = THE;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt32 = 3;
                int LA32_0 = input.LA(1);
                // For 'the', LA(1) = 't' gives alt32 = 1.
                if ( (LA32_0 == 't'))
                {
                    alt32 = 1;
                }
                else if ( (LA32_0 == 'T') )
                {
                    // 'The' gives LA(2) = 'h' and alt32 = 2; 'THE' gives 'H' and alt32 = 3.
                    int LA32_3 = input.LA(2);
                    if ( (LA32_3 == 'h') )
                    {
                        alt32 = 2;
                    }
                    else if ( (LA32_3 == 'H') )
                    {
                        alt32 = 3;
                    }

                    else
                    {
                        // Decision 32, state 2: the character after 'T' is not either case of 'h'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 32, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 32, state 0: the input does not start with 't' or 'T'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 32, 0, input);

                    throw nvae;
                }

                switch (alt32)
                {
                case 1:
                    {
                    		// Three characters are consumed. 'thE' takes alt 1 and fails at the
                    		// third character after consuming 'th'.
                    		Match("the"); 


                    }
                    break;
                case 2:
                    {
                    		Match("The"); 


                    }
                    break;
                case 3:
                    {
                    		Match("THE"); 


                    }
                    break;

                }
                // The THE type is recorded for all three spellings.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "THE"

            // $ANTLR start "THIRD"
            [GrammarRule("THIRD")]
            private void mTHIRD()
            {
                // The ordinal 'third' is decided by 't'/'T' then 'h'/'H', like the other TH words.
                int _type = THIRD;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt33 = 3;
                int LA33_0 = input.LA(1);
                // A lowercase 't' gives alt33 = 1.
                if ( (LA33_0 == 't'))
                {
                    alt33 = 1;
                }
                else if ( (LA33_0 == 'T') )
                {
                    // 'Third' gives LA(2) = 'h' and alt33 = 2; 'THIRD' gives 'H' and alt33 = 3.
                    int LA33_3 = input.LA(2);
                    if ( (LA33_3 == 'h') )
                    {
                        alt33 = 2;
                    }
                    else if ( (LA33_3 == 'H') )
                    {
                        alt33 = 3;
                    }

                    else
                    {
                        // Decision 33, state 2: 'T' followed by something other than 'h' or 'H'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 33, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 33, 0, input);

                    throw nvae;
                }

                switch (alt33)
                {
                case 1:
                    {
                    		// Five characters are consumed. 'thirteen' sent down this path fails
                    		// at the fifth character, 't' against 'd', after 'thir' has been
                    		// consumed.
                    		Match("third"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Third"); 


                    }
                    break;
                case 3:
                    {
                    		Match("THIRD"); 


                    }
                    break;

                }
                // THIRD is written as the type once the literal matches.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "THIRD"

            // $ANTLR start "THIRTEEN"
            [GrammarRule("THIRTEEN")]
            private void mTHIRTEEN()
            {
                // The number word shares its first two letters with 'third' and 'thirteenth', so
                // the lookahead settles only the case.
                int _type = THIRTEEN;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt34 = 3;
                int LA34_0 = input.LA(1);
                // For 'thirteen', LA(1) = 't' gives alt34 = 1.
                if ( (LA34_0 == 't'))
                {
                    alt34 = 1;
                }
                else if ( (LA34_0 == 'T') )
                {
                    // 'Thirteen' gives LA(2) = 'h' and alt34 = 2; 'THIRTEEN' gives 'H' and alt34 =
                    // 3.
                    int LA34_3 = input.LA(2);
                    if ( (LA34_3 == 'h') )
                    {
                        alt34 = 2;
                    }
                    else if ( (LA34_3 == 'H') )
                    {
                        alt34 = 3;
                    }

                    else
                    {
                        // Decision 34, state 2: the second character is not 'h' or 'H'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 34, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 34, state 0: the first character is not 't' or 'T'.
                    NoViableAltException nvae =
                        new NoViableAltException("", 34, 0, input);

                    throw nvae;
                }

                switch (alt34)
                {
                case 1:
                    {
                    		// Eight characters are consumed. On 'thirteenth' this rule stops after
                    		// 'thirteen' and leaves 'th' in the stream.
                    		Match("thirteen"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Thirteen"); 


                    }
                    break;
                case 3:
                    {
                    		Match("THIRTEEN"); 


                    }
                    break;

                }
                // THIRTEEN is the type for all three accepted spellings.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "THIRTEEN"

            // $ANTLR start "THIRTEENTH"
            [GrammarRule("THIRTEENTH")]
            private void mTHIRTEENTH()
            {
                // The ordinal uses the same 't'/'T' then 'h'/'H' case decision as the other TH
                // words.
                int _type = THIRTEENTH;
                int _channel = Antlr.Runtime.BaseRecognizer.DefaultTokenChannel;

                int alt35 = 3;
                int LA35_0 = input.LA(1);
                // For 'thirteenth', LA(1) = 't' gives alt35 = 1.
                if ( (LA35_0 == 't'))
                {
                    alt35 = 1;
                }
                else if ( (LA35_0 == 'T') )
                {
                    // 'Thirteenth' gives LA(2) = 'h' and alt35 = 2; 'THIRTEENTH' gives 'H' and
                    // alt35 = 3.
                    int LA35_3 = input.LA(2);
                    if ( (LA35_3 == 'h') )
                    {
                        alt35 = 2;
                    }
                    else if ( (LA35_3 == 'H') )
                    {
                        alt35 = 3;
                    }

                    else
                    {
                        // Decision 35, state 2: 'T' followed by a character that is neither 'h'
                        // nor 'H'.
                        NoViableAltException nvae =
                            new NoViableAltException("", 35, 2, input, 2);

                        throw nvae;
                    }
                }

                else
                {
                    // Decision 35, state 0: the first character cannot start any spelling of this
                    // word.
                    NoViableAltException nvae =
                        new NoViableAltException("", 35, 0, input);

                    throw nvae;
                }

                switch (alt35)
                {
                case 1:
                    {
                    		// Ten characters are consumed. 'THIRTEENth' takes alt 3 and fails at
                    		// the ninth character, 't' against 'T', after eight have been
                    		// consumed.
                    		Match("thirteenth"); 


                    }
                    break;
                case 2:
                    {
                    		Match("Thirteenth"); 


                    }
                    break;
                case 3:
                    {
                    		Match("THIRTEENTH"); 


                    }
                    break;

                }
                // THIRTEENTH is written as the type, together with the default channel, only after
                // the full match.
                state.type = _type;
    			state.channel = _channel;
            }
            // $ANTLR end "THIRTEENTH"
        }
}
