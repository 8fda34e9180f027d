/*
 * Lexer rules that each recognize one English date word, from CENTURIES through FORTIES, in
 * exactly three spellings: all lower case, capitalized, or all upper case. Each rule peeks at one
 * or two characters to pick a spelling, and throws NoViableAltException if neither case of the
 * expected letter is there. It then calls Match with the chosen literal, which consumes the rest.
 * Only after Match returns does a rule write its token type and the default channel into the
 * shared lexer state. Rules never look past their own literal, so a word that is a prefix of a
 * longer word is not told apart here.
 */
using Antlr.Runtime;

#pragma warning disable 162, 219
namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
{
    /// <summary>
    /// Accepts "centuries", "Centuries" or "CENTURIES" and nothing in between. For "Centuries",
    /// LA(1) is 'C' and LA(2) is 'e', giving alternative 2; for "CENTURIES", LA(2) is 'E', giving
    /// 3. A mixed form such as "cENTURIES" still takes alternative 1, because a lower-case first
    /// letter is enough to choose. Match("centuries") then fails at the 'E', so mixed casings are
    /// rejected one way or the other.
    /// </summary>
    [GrammarRule("CENTURIES")]
    private void mCENTURIES()
    {
        try
        {
            // Holds this rule's token type constant until the end of the method, so the token is
            // labeled CENTURIES whichever of the three spellings matched.
            int _type = CENTURIES;
            // Tokens on the default channel are the ones a channel-filtering token stream hands on
            // to a parser, so these words take part in parsing instead of being skipped like
            // hidden-channel text.
            int _channel = DefaultTokenChannel;

            // Every path through the lookahead block below either assigns alt23 or throws, so the
            // initial value never decides the switch by itself.
            int alt23 = 3;
            try
            {
                // LA(1) peeks at the next character without consuming it. A lower-case 'c' commits
                // straight to the all-lower-case literal, because no other accepted spelling
                // starts that way.
                int LA23_0 = input.LA(1);
                if (LA23_0 == 'c')
                {
                    alt23 = 1;
                }
                else if (LA23_0 == 'C')
                {
                    // Only an upper-case first letter is ambiguous, between "Centuries" and
                    // "CENTURIES", so the case of the second character settles it. If the input
                    // ends right after "C", LA(2) yields the end-of-input marker and control falls
                    // to the exception below.
                    int LA23_2 = input.LA(2);
                    if (LA23_2 == 'e')
                    {
                        alt23 = 2;
                    }
                    else if (LA23_2 == 'E')
                    {
                        alt23 = 3;
                    }
                    else
                    {
                        // Decision 23 and state 2 identify where prediction failed, and the last
                        // argument, 2, matches the lookahead position that was examined. The throw
                        // comes before Match, so no character has been consumed when it
                        // propagates.
                        NoViableAltException nvae = new NoViableAltException("", 23, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    // Reached when the first character is neither 'c' nor 'C', for example a
                    // digit. State 0 with lookahead position 1 marks the failure on the very first
                    // character.
                    NoViableAltException nvae = new NoViableAltException("", 23, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt23)
            {
            case 1:
                {
                    // Match consumes all nine characters, including the one or two that prediction
                    // only peeked at. Input such as "centurie" at end of stream passes prediction
                    // and then fails here, on the missing final 's'.
                    Match("centuries"); 
                }
                break;
            case 2:
                {
                    Match("Centuries"); 
                }
                break;
            case 3:
                {
                    Match("CENTURIES"); 
                }
                break;
            }
            // These two assignments run only if no exception was thrown above. They tell the lexer
            // which type and channel to give the text just consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "century", "Century" or "CENTURY", using the same first-letter and second-letter
    /// test as the plural rule. The two words agree through "centur" and differ only at the seventh
    /// character. Prediction looks at no more than "Ce", so this rule fails on "centuries" inside
    /// Match, at the 'i', rather than during prediction.
    /// </summary>
    [GrammarRule("CENTURY")]
    private void mCENTURY()
    {
        try
        {
            int _type = CENTURY;
            int _channel = DefaultTokenChannel;

            int alt24 = 3;
            try
            {
                int LA24_0 = input.LA(1);
                if (LA24_0 == 'c')
                {
                    alt24 = 1;
                }
                else if (LA24_0 == 'C')
                {
                    // For "CEntury", LA(2) is 'E', so alternative 3 is chosen. Match("CENTURY")
                    // then fails at the lower-case 'n'; no path accepts a spelling whose casing
                    // changes after the second letter.
                    int LA24_2 = input.LA(2);
                    if (LA24_2 == 'e')
                    {
                        alt24 = 2;
                    }
                    else if (LA24_2 == 'E')
                    {
                        alt24 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 24, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 24, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt24)
            {
            case 1:
                {
                    // Consumes seven characters. On success the input sits just after the 'y', and
                    // anything that follows is left for the next token.
                    Match("century"); 
                }
                break;
            case 2:
                {
                    Match("Century"); 
                }
                break;
            case 3:
                {
                    Match("CENTURY"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "circa", "Circa" or "CIRCA". The second-character test is on 'i' and 'I' instead of
    /// 'e', because that is the letter after the C in this word. "Circa" takes alternative 2 and
    /// "CIRCA" takes alternative 3.
    /// </summary>
    [GrammarRule("CIRCA")]
    private void mCIRCA()
    {
        try
        {
            int _type = CIRCA;
            int _channel = DefaultTokenChannel;

            int alt25 = 3;
            try
            {
                int LA25_0 = input.LA(1);
                if (LA25_0 == 'c')
                {
                    alt25 = 1;
                }
                else if (LA25_0 == 'C')
                {
                    int LA25_2 = input.LA(2);
                    if (LA25_2 == 'i')
                    {
                        alt25 = 2;
                    }
                    else if (LA25_2 == 'I')
                    {
                        alt25 = 3;
                    }
                    else
                    {
                        // For input starting "Cl", neither 'i' nor 'I' is found at position 2, so
                        // decision 25 throws here without consuming anything, even though "Cl" is
                        // a valid start for another word.
                        NoViableAltException nvae = new NoViableAltException("", 25, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 25, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt25)
            {
            case 1:
                {
                    // Five characters are consumed on success. "circ" followed by end of input
                    // passes prediction on the 'c' alone and then fails inside Match.
                    Match("circa"); 
                }
                break;
            case 2:
                {
                    Match("Circa"); 
                }
                break;
            case 3:
                {
                    Match("CIRCA"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "close", "Close" or "CLOSE". Trace for "Close": LA(1) is 'C', LA(2) is 'l', so alt26
    /// becomes 2 and Match("Close") consumes five characters. "CIRCA" sent into this rule fails at
    /// position 2, because 'I' is neither 'l' nor 'L'.
    /// </summary>
    [GrammarRule("CLOSE")]
    private void mCLOSE()
    {
        try
        {
            int _type = CLOSE;
            int _channel = DefaultTokenChannel;

            int alt26 = 3;
            try
            {
                int LA26_0 = input.LA(1);
                if (LA26_0 == 'c')
                {
                    alt26 = 1;
                }
                else if (LA26_0 == 'C')
                {
                    // The second letter of this word is 'l', so only 'l' and 'L' separate the
                    // capitalized spelling from the all-upper-case one.
                    int LA26_2 = input.LA(2);
                    if (LA26_2 == 'l')
                    {
                        alt26 = 2;
                    }
                    else if (LA26_2 == 'L')
                    {
                        alt26 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 26, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 26, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt26)
            {
            case 1:
                {
                    Match("close"); 
                }
                break;
            case 2:
                {
                    Match("Close"); 
                }
                break;
            case 3:
                {
                    // Reached only for 'C' followed by 'L'. Match still checks the remaining
                    // "OSE", so "CLOSe" fails at its final letter.
                    Match("CLOSE"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts the three-letter "dec", "Dec" or "DEC". Nothing checks what follows, so on input
    /// "December" this rule, if invoked, consumes only "Dec" and leaves "ember" in the stream.
    /// </summary>
    [GrammarRule("DEC")]
    private void mDEC()
    {
        try
        {
            int _type = DEC;
            int _channel = DefaultTokenChannel;

            int alt27 = 3;
            try
            {
                int LA27_0 = input.LA(1);
                if (LA27_0 == 'd')
                {
                    alt27 = 1;
                }
                else if (LA27_0 == 'D')
                {
                    // For "Dec", LA(2) is 'e', which selects alternative 2. For "DEc", LA(2) is
                    // 'E', so alternative 3 is chosen and Match fails at the final 'c'.
                    int LA27_2 = input.LA(2);
                    if (LA27_2 == 'e')
                    {
                        alt27 = 2;
                    }
                    else if (LA27_2 == 'E')
                    {
                        alt27 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 27, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 27, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt27)
            {
            case 1:
                {
                    // Prediction has already seen two of the three characters, so Match only adds
                    // a check on the 'c' before consuming all three.
                    Match("dec"); 
                }
                break;
            case 2:
                {
                    Match("Dec"); 
                }
                break;
            case 3:
                {
                    Match("DEC"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Prediction here is identical to that of the three-letter rule: a lower-case 'd', or 'D'
    /// followed by 'e' or 'E'. The two rules differ only in the literal passed to Match. "Decade"
    /// goes to alternative 2 and consumes six characters.
    /// </summary>
    [GrammarRule("DECADE")]
    private void mDECADE()
    {
        try
        {
            int _type = DECADE;
            int _channel = DefaultTokenChannel;

            int alt28 = 3;
            try
            {
                int LA28_0 = input.LA(1);
                if (LA28_0 == 'd')
                {
                    alt28 = 1;
                }
                else if (LA28_0 == 'D')
                {
                    int LA28_2 = input.LA(2);
                    if (LA28_2 == 'e')
                    {
                        alt28 = 2;
                    }
                    else if (LA28_2 == 'E')
                    {
                        alt28 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 28, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    // A first character other than 'd' or 'D' throws with state 0. An upper-case
                    // 'D' followed by anything but 'e' or 'E' throws from the state-2 branch
                    // above.
                    NoViableAltException nvae = new NoViableAltException("", 28, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt28)
            {
            case 1:
                {
                    // "dec" at end of input passes prediction and then fails here after three
                    // characters, since the literal needs six.
                    Match("decade"); 
                }
                break;
            case 2:
                {
                    Match("Decade"); 
                }
                break;
            case 3:
                {
                    Match("DECADE"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "december", "December" or "DECEMBER". The word shares "DEC" with the decade
    /// spelling, so "DECADE" passes prediction on 'D' and 'E' and then fails inside Match at the
    /// fourth character, where 'A' is found instead of 'E'.
    /// </summary>
    [GrammarRule("DECEMBER")]
    private void mDECEMBER()
    {
        try
        {
            int _type = DECEMBER;
            int _channel = DefaultTokenChannel;

            int alt29 = 3;
            try
            {
                int LA29_0 = input.LA(1);
                if (LA29_0 == 'd')
                {
                    alt29 = 1;
                }
                else if (LA29_0 == 'D')
                {
                    // Only the case of the second letter is tested. The 'C' and everything after
                    // it are left to Match.
                    int LA29_2 = input.LA(2);
                    if (LA29_2 == 'e')
                    {
                        alt29 = 2;
                    }
                    else if (LA29_2 == 'E')
                    {
                        alt29 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 29, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 29, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt29)
            {
            case 1:
                {
                    // Eight characters are consumed. "dec" alone, or "decade", fails here at the
                    // fourth character.
                    Match("december"); 
                }
                break;
            case 2:
                {
                    Match("December"); 
                }
                break;
            case 3:
                {
                    Match("DECEMBER"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "early", "Early" or "EARLY". The second-character test is on 'a' and 'A'. Trace for
    /// "EARLY": LA(1) is 'E' and LA(2) is 'A', so alt30 becomes 3 and Match("EARLY") consumes five
    /// characters.
    /// </summary>
    [GrammarRule("EARLY")]
    private void mEARLY()
    {
        try
        {
            int _type = EARLY;
            int _channel = DefaultTokenChannel;

            int alt30 = 3;
            try
            {
                int LA30_0 = input.LA(1);
                if (LA30_0 == 'e')
                {
                    alt30 = 1;
                }
                else if (LA30_0 == 'E')
                {
                    int LA30_2 = input.LA(2);
                    if (LA30_2 == 'a')
                    {
                        alt30 = 2;
                    }
                    else if (LA30_2 == 'A')
                    {
                        alt30 = 3;
                    }
                    else
                    {
                        // For input beginning "Ei" or "El", which start other E words, this rule
                        // throws here because the second letter is not 'a' or 'A'.
                        NoViableAltException nvae = new NoViableAltException("", 30, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 30, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt30)
            {
            case 1:
                {
                    Match("early"); 
                }
                break;
            case 2:
                {
                    Match("Early"); 
                }
                break;
            case 3:
                {
                    Match("EARLY"); 
                }
                break;
            }
            // Reached only after all five characters matched, so the EARLY type is never set for
            // partial input.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eight", "Eight" or "EIGHT". No check follows the literal, so on "eighteen" this
    /// rule, if invoked, consumes "eight" and leaves "een" behind, and on "eighty" it leaves "y".
    /// </summary>
    [GrammarRule("EIGHT")]
    private void mEIGHT()
    {
        try
        {
            int _type = EIGHT;
            int _channel = DefaultTokenChannel;

            int alt31 = 3;
            try
            {
                int LA31_0 = input.LA(1);
                if (LA31_0 == 'e')
                {
                    alt31 = 1;
                }
                else if (LA31_0 == 'E')
                {
                    // The second letter is 'i' for every EIGHT word, so this test sends "Eighteen"
                    // and "Eight" down the same alternative. Only Match tells them apart.
                    int LA31_2 = input.LA(2);
                    if (LA31_2 == 'i')
                    {
                        alt31 = 2;
                    }
                    else if (LA31_2 == 'I')
                    {
                        alt31 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 31, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 31, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt31)
            {
            case 1:
                {
                    // Consumes five characters. Prediction has verified the first one, and Match
                    // checks all five.
                    Match("eight"); 
                }
                break;
            case 2:
                {
                    Match("Eight"); 
                }
                break;
            case 3:
                {
                    Match("EIGHT"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eighteen", "Eighteen" or "EIGHTEEN". On "eighteenth" this rule consumes the first
    /// eight characters and leaves "th" unconsumed. "eight" followed by a space passes prediction
    /// and then fails inside Match at the sixth character.
    /// </summary>
    [GrammarRule("EIGHTEEN")]
    private void mEIGHTEEN()
    {
        try
        {
            int _type = EIGHTEEN;
            int _channel = DefaultTokenChannel;

            int alt32 = 3;
            try
            {
                int LA32_0 = input.LA(1);
                if (LA32_0 == 'e')
                {
                    alt32 = 1;
                }
                else if (LA32_0 == 'E')
                {
                    int LA32_2 = input.LA(2);
                    if (LA32_2 == 'i')
                    {
                        alt32 = 2;
                    }
                    else if (LA32_2 == 'I')
                    {
                        alt32 = 3;
                    }
                    else
                    {
                        // Decision 32, state 2: an upper-case 'E' whose second letter is not 'i'
                        // or 'I', such as "Eleven", ends here with nothing consumed.
                        NoViableAltException nvae = new NoViableAltException("", 32, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 32, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt32)
            {
            case 1:
                {
                    Match("eighteen"); 
                }
                break;
            case 2:
                {
                    // Alternative 2 accepts only this exact capitalization; "EIghteen" would have
                    // been sent to alternative 3 and failed there.
                    Match("Eighteen"); 
                }
                break;
            case 3:
                {
                    Match("EIGHTEEN"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts the ten-character "eighteenth", "Eighteenth" or "EIGHTEENTH". "Eighteen" followed by
    /// a space passes prediction on 'E' and 'i' and then fails inside Match at the ninth character,
    /// where a space is found instead of 't'.
    /// </summary>
    [GrammarRule("EIGHTEENTH")]
    private void mEIGHTEENTH()
    {
        try
        {
            int _type = EIGHTEENTH;
            int _channel = DefaultTokenChannel;

            int alt33 = 3;
            try
            {
                int LA33_0 = input.LA(1);
                if (LA33_0 == 'e')
                {
                    alt33 = 1;
                }
                else if (LA33_0 == 'E')
                {
                    // The same 'i'/'I' test as the other EIGHT rules, so prediction can never tell
                    // this word from "Eight" or "Eighty"; that distinction comes only from Match.
                    int LA33_2 = input.LA(2);
                    if (LA33_2 == 'i')
                    {
                        alt33 = 2;
                    }
                    else if (LA33_2 == 'I')
                    {
                        alt33 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 33, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 33, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt33)
            {
            case 1:
                {
                    Match("eighteenth"); 
                }
                break;
            case 2:
                {
                    Match("Eighteenth"); 
                }
                break;
            case 3:
                {
                    // All ten upper-case characters must follow. "EIGHTEEN" at end of input fails
                    // after eight of them.
                    Match("EIGHTEENTH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eighth", "Eighth" or "EIGHTH". The word differs from "eighty" only at the sixth
    /// character, so "eighty" passes prediction and then fails inside Match at the 'y', where 'h'
    /// is expected.
    /// </summary>
    [GrammarRule("EIGHTH")]
    private void mEIGHTH()
    {
        try
        {
            int _type = EIGHTH;
            int _channel = DefaultTokenChannel;

            int alt34 = 3;
            try
            {
                int LA34_0 = input.LA(1);
                if (LA34_0 == 'e')
                {
                    alt34 = 1;
                }
                else if (LA34_0 == 'E')
                {
                    // Once LA(1) is 'E', the second letter decides between capitalized and
                    // all-capital spellings; "EIGHTH" has 'I' there and takes alternative 3.
                    int LA34_2 = input.LA(2);
                    if (LA34_2 == 'i')
                    {
                        alt34 = 2;
                    }
                    else if (LA34_2 == 'I')
                    {
                        alt34 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 34, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 34, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt34)
            {
            case 1:
                {
                    // Six characters are consumed. Because "eighth" is not a prefix of any other
                    // EIGHT literal in this file, a match here cannot stop partway through one of
                    // those words.
                    Match("eighth"); 
                }
                break;
            case 2:
                {
                    Match("Eighth"); 
                }
                break;
            case 3:
                {
                    Match("EIGHTH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eighties", "Eighties" or "EIGHTIES". It shares "eightie" with the ordinal spelling,
    /// and the two literals first differ at the eighth character, 's' here against 't' there.
    /// </summary>
    [GrammarRule("EIGHTIES")]
    private void mEIGHTIES()
    {
        try
        {
            int _type = EIGHTIES;
            int _channel = DefaultTokenChannel;

            int alt35 = 3;
            try
            {
                int LA35_0 = input.LA(1);
                if (LA35_0 == 'e')
                {
                    alt35 = 1;
                }
                else if (LA35_0 == 'E')
                {
                    // Trace for "Eighties": LA(1) is 'E', LA(2) is 'i', so alt35 becomes 2 and
                    // Match("Eighties") consumes eight characters.
                    int LA35_2 = input.LA(2);
                    if (LA35_2 == 'i')
                    {
                        alt35 = 2;
                    }
                    else if (LA35_2 == 'I')
                    {
                        alt35 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 35, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 35, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt35)
            {
            case 1:
                {
                    // "eightieth" passes prediction and then fails here at the eighth character,
                    // after seven characters agree.
                    Match("eighties"); 
                }
                break;
            case 2:
                {
                    Match("Eighties"); 
                }
                break;
            case 3:
                {
                    Match("EIGHTIES"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eightieth", "Eightieth" or "EIGHTIETH", which is nine characters. "eighty" passes
    /// prediction and then fails in Match at the sixth character, where 'y' is found instead of
    /// 'i'.
    /// </summary>
    [GrammarRule("EIGHTIETH")]
    private void mEIGHTIETH()
    {
        try
        {
            int _type = EIGHTIETH;
            int _channel = DefaultTokenChannel;

            int alt36 = 3;
            try
            {
                int LA36_0 = input.LA(1);
                if (LA36_0 == 'e')
                {
                    alt36 = 1;
                }
                else if (LA36_0 == 'E')
                {
                    int LA36_2 = input.LA(2);
                    if (LA36_2 == 'i')
                    {
                        alt36 = 2;
                    }
                    else if (LA36_2 == 'I')
                    {
                        alt36 = 3;
                    }
                    else
                    {
                        // An 'E' followed by anything other than 'i' or 'I', including end of
                        // input, ends prediction here with decision 36.
                        NoViableAltException nvae = new NoViableAltException("", 36, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 36, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt36)
            {
            case 1:
                {
                    Match("eightieth"); 
                }
                break;
            case 2:
                {
                    Match("Eightieth"); 
                }
                break;
            case 3:
                {
                    // The all-upper-case literal is checked in full, so "EIGHTIETh" fails only at
                    // its last character.
                    Match("EIGHTIETH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eighty", "Eighty" or "EIGHTY". "eightieth" and "eighties" both fail in Match at the
    /// sixth character. "eighty-" succeeds and leaves the hyphen for the next token, because
    /// nothing after the 'y' is examined.
    /// </summary>
    [GrammarRule("EIGHTY")]
    private void mEIGHTY()
    {
        try
        {
            int _type = EIGHTY;
            int _channel = DefaultTokenChannel;

            int alt37 = 3;
            try
            {
                int LA37_0 = input.LA(1);
                if (LA37_0 == 'e')
                {
                    alt37 = 1;
                }
                else if (LA37_0 == 'E')
                {
                    // Only the second letter's case is read here. An upper-case 'E' followed by
                    // 'i' commits to "Eighty" even if later letters are upper case.
                    int LA37_2 = input.LA(2);
                    if (LA37_2 == 'i')
                    {
                        alt37 = 2;
                    }
                    else if (LA37_2 == 'I')
                    {
                        alt37 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 37, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 37, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt37)
            {
            case 1:
                {
                    // Six characters are consumed on success.
                    Match("eighty"); 
                }
                break;
            case 2:
                {
                    Match("Eighty"); 
                }
                break;
            case 3:
                {
                    Match("EIGHTY"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eleven", "Eleven" or "ELEVEN". The second-character test uses 'l' and 'L'. On
    /// "eleventh" this rule consumes "eleven" and leaves "th", since the input after the literal is
    /// not inspected.
    /// </summary>
    [GrammarRule("ELEVEN")]
    private void mELEVEN()
    {
        try
        {
            int _type = ELEVEN;
            int _channel = DefaultTokenChannel;

            int alt38 = 3;
            try
            {
                int LA38_0 = input.LA(1);
                if (LA38_0 == 'e')
                {
                    alt38 = 1;
                }
                else if (LA38_0 == 'E')
                {
                    // Trace for "ELEVEN": LA(1) is 'E' and LA(2) is 'L', so alt38 becomes 3.
                    // "Eight" would fail here, because its second letter is 'i'.
                    int LA38_2 = input.LA(2);
                    if (LA38_2 == 'l')
                    {
                        alt38 = 2;
                    }
                    else if (LA38_2 == 'L')
                    {
                        alt38 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 38, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 38, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt38)
            {
            case 1:
                {
                    // Consumes six characters; "elev" at end of input fails inside Match.
                    Match("eleven"); 
                }
                break;
            case 2:
                {
                    Match("Eleven"); 
                }
                break;
            case 3:
                {
                    Match("ELEVEN"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "eleventh", "Eleventh" or "ELEVENTH". "Eleven" followed by a space passes prediction
    /// and then fails in Match at the seventh character.
    /// </summary>
    [GrammarRule("ELEVENTH")]
    private void mELEVENTH()
    {
        try
        {
            int _type = ELEVENTH;
            int _channel = DefaultTokenChannel;

            int alt39 = 3;
            try
            {
                int LA39_0 = input.LA(1);
                if (LA39_0 == 'e')
                {
                    alt39 = 1;
                }
                else if (LA39_0 == 'E')
                {
                    // Shares its second-letter test with the cardinal rule, so prediction alone
                    // cannot separate the two words.
                    int LA39_2 = input.LA(2);
                    if (LA39_2 == 'l')
                    {
                        alt39 = 2;
                    }
                    else if (LA39_2 == 'L')
                    {
                        alt39 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 39, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 39, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt39)
            {
            case 1:
                {
                    Match("eleventh"); 
                }
                break;
            case 2:
                {
                    Match("Eleventh"); 
                }
                break;
            case 3:
                {
                    // Eight upper-case characters are required; "ELEVENTh" fails only at the final
                    // 'h'.
                    Match("ELEVENTH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts the three-letter "end", "End" or "END". The second-character test is on 'n' and 'N'.
    /// On "ending" the rule consumes "end" and leaves "ing", because no character after the literal
    /// is examined.
    /// </summary>
    [GrammarRule("END")]
    private void mEND()
    {
        try
        {
            int _type = END;
            int _channel = DefaultTokenChannel;

            int alt40 = 3;
            try
            {
                int LA40_0 = input.LA(1);
                if (LA40_0 == 'e')
                {
                    alt40 = 1;
                }
                else if (LA40_0 == 'E')
                {
                    // For "En", alternative 2 is chosen; for "EN", alternative 3. "Early" and
                    // "Eleven" fail here because 'a' and 'l' are not 'n' or 'N'.
                    int LA40_2 = input.LA(2);
                    if (LA40_2 == 'n')
                    {
                        alt40 = 2;
                    }
                    else if (LA40_2 == 'N')
                    {
                        alt40 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 40, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 40, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt40)
            {
            case 1:
                {
                    // Three characters: the 'e' and 'n' already seen in prediction, plus the 'd',
                    // which only Match checks.
                    Match("end"); 
                }
                break;
            case 2:
                {
                    Match("End"); 
                }
                break;
            case 3:
                {
                    Match("END"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fall", "Fall" or "FALL". The second-character test is on 'a' and 'A'. Failure
    /// differs by case of the first letter: "feb" takes alternative 1 and fails inside Match at the
    /// 'e', while "Feb" fails during prediction here with NoViableAltException.
    /// </summary>
    [GrammarRule("FALL")]
    private void mFALL()
    {
        try
        {
            int _type = FALL;
            int _channel = DefaultTokenChannel;

            int alt41 = 3;
            try
            {
                int LA41_0 = input.LA(1);
                if (LA41_0 == 'f')
                {
                    alt41 = 1;
                }
                else if (LA41_0 == 'F')
                {
                    int LA41_2 = input.LA(2);
                    if (LA41_2 == 'a')
                    {
                        alt41 = 2;
                    }
                    else if (LA41_2 == 'A')
                    {
                        alt41 = 3;
                    }
                    else
                    {
                        // Decision 41, state 2: an upper-case 'F' whose second letter is not 'a'
                        // or 'A', so no character has been consumed.
                        NoViableAltException nvae = new NoViableAltException("", 41, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 41, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt41)
            {
            case 1:
                {
                    // Consumes four characters. "fal" at end of input fails inside Match.
                    Match("fall"); 
                }
                break;
            case 2:
                {
                    Match("Fall"); 
                }
                break;
            case 3:
                {
                    Match("FALL"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts the three-letter "feb", "Feb" or "FEB". On "February" this rule consumes "Feb" and
    /// leaves "ruary" in the stream.
    /// </summary>
    [GrammarRule("FEB")]
    private void mFEB()
    {
        try
        {
            int _type = FEB;
            int _channel = DefaultTokenChannel;

            int alt42 = 3;
            try
            {
                int LA42_0 = input.LA(1);
                if (LA42_0 == 'f')
                {
                    alt42 = 1;
                }
                else if (LA42_0 == 'F')
                {
                    // Trace for "FEB": LA(1) is 'F', LA(2) is 'E', so alt42 becomes 3 and
                    // Match("FEB") consumes three characters.
                    int LA42_2 = input.LA(2);
                    if (LA42_2 == 'e')
                    {
                        alt42 = 2;
                    }
                    else if (LA42_2 == 'E')
                    {
                        alt42 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 42, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 42, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt42)
            {
            case 1:
                {
                    // Only the 'b' goes unchecked by prediction, and Match checks it along with
                    // the two characters already seen.
                    Match("feb"); 
                }
                break;
            case 2:
                {
                    Match("Feb"); 
                }
                break;
            case 3:
                {
                    Match("FEB"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "february", "February" or "FEBRUARY". Its prediction is identical to that of the
    /// three-letter FEB rule, so "Feb" followed by a space passes prediction and then fails inside
    /// Match at the fourth character.
    /// </summary>
    [GrammarRule("FEBRUARY")]
    private void mFEBRUARY()
    {
        try
        {
            int _type = FEBRUARY;
            int _channel = DefaultTokenChannel;

            int alt43 = 3;
            try
            {
                int LA43_0 = input.LA(1);
                if (LA43_0 == 'f')
                {
                    alt43 = 1;
                }
                else if (LA43_0 == 'F')
                {
                    // The case of the 'e' after the 'F' selects the spelling. "FEbruary" goes to
                    // alternative 3 and then fails at the 'b'.
                    int LA43_2 = input.LA(2);
                    if (LA43_2 == 'e')
                    {
                        alt43 = 2;
                    }
                    else if (LA43_2 == 'E')
                    {
                        alt43 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 43, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 43, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt43)
            {
            case 1:
                {
                    // Eight characters are consumed on success.
                    Match("february"); 
                }
                break;
            case 2:
                {
                    Match("February"); 
                }
                break;
            case 3:
                {
                    Match("FEBRUARY"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fifteen", "Fifteen" or "FIFTEEN". The test is on 'i' and 'I', as in every other F
    /// word in this file except "fall", "feb", "february" and "forties". "fifth" passes prediction
    /// and then fails in Match at the fifth character, where 'h' is found instead of 'e'.
    /// </summary>
    [GrammarRule("FIFTEEN")]
    private void mFIFTEEN()
    {
        try
        {
            int _type = FIFTEEN;
            int _channel = DefaultTokenChannel;

            int alt44 = 3;
            try
            {
                int LA44_0 = input.LA(1);
                if (LA44_0 == 'f')
                {
                    alt44 = 1;
                }
                else if (LA44_0 == 'F')
                {
                    // "First", "Five" and "Fifty" all have 'i' here too, so all of them pass this
                    // test; the rest of the word is checked only in Match.
                    int LA44_2 = input.LA(2);
                    if (LA44_2 == 'i')
                    {
                        alt44 = 2;
                    }
                    else if (LA44_2 == 'I')
                    {
                        alt44 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 44, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 44, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt44)
            {
            case 1:
                {
                    // Seven characters. On "fifteenth" the rule consumes "fifteen" and leaves
                    // "th".
                    Match("fifteen"); 
                }
                break;
            case 2:
                {
                    Match("Fifteen"); 
                }
                break;
            case 3:
                {
                    Match("FIFTEEN"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts the nine-character "fifteenth", "Fifteenth" or "FIFTEENTH". "Fifteen" followed by a
    /// space passes prediction and then fails inside Match at the eighth character.
    /// </summary>
    [GrammarRule("FIFTEENTH")]
    private void mFIFTEENTH()
    {
        try
        {
            int _type = FIFTEENTH;
            int _channel = DefaultTokenChannel;

            int alt45 = 3;
            try
            {
                int LA45_0 = input.LA(1);
                if (LA45_0 == 'f')
                {
                    alt45 = 1;
                }
                else if (LA45_0 == 'F')
                {
                    int LA45_2 = input.LA(2);
                    if (LA45_2 == 'i')
                    {
                        alt45 = 2;
                    }
                    else if (LA45_2 == 'I')
                    {
                        alt45 = 3;
                    }
                    else
                    {
                        // Decision 45, state 2: 'F' followed by something other than 'i' or 'I',
                        // for example "Forties" with its 'o'.
                        NoViableAltException nvae = new NoViableAltException("", 45, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 45, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt45)
            {
            case 1:
                {
                    Match("fifteenth"); 
                }
                break;
            case 2:
                {
                    Match("Fifteenth"); 
                }
                break;
            case 3:
                {
                    // All nine upper-case letters are required.
                    Match("FIFTEENTH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fifth", "Fifth" or "FIFTH". It shares "fift" with "fifteen", "fifties", "fiftieth"
    /// and "fifty", and it differs from each of them at the fifth character. So any of those words
    /// fails here inside Match, after four characters agree.
    /// </summary>
    [GrammarRule("FIFTH")]
    private void mFIFTH()
    {
        try
        {
            int _type = FIFTH;
            int _channel = DefaultTokenChannel;

            int alt46 = 3;
            try
            {
                int LA46_0 = input.LA(1);
                if (LA46_0 == 'f')
                {
                    alt46 = 1;
                }
                else if (LA46_0 == 'F')
                {
                    // For "FIfth", LA(2) is 'I', so alternative 3 is chosen and Match("FIFTH")
                    // fails at the lower-case 'f'.
                    int LA46_2 = input.LA(2);
                    if (LA46_2 == 'i')
                    {
                        alt46 = 2;
                    }
                    else if (LA46_2 == 'I')
                    {
                        alt46 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 46, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 46, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt46)
            {
            case 1:
                {
                    // Five characters are consumed on success.
                    Match("fifth"); 
                }
                break;
            case 2:
                {
                    Match("Fifth"); 
                }
                break;
            case 3:
                {
                    Match("FIFTH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fifties", "Fifties" or "FIFTIES". It shares "fiftie" with the ordinal spelling, and
    /// the two differ at the seventh character, 's' against 't'. "fifty" fails in Match at the
    /// fifth character.
    /// </summary>
    [GrammarRule("FIFTIES")]
    private void mFIFTIES()
    {
        try
        {
            int _type = FIFTIES;
            int _channel = DefaultTokenChannel;

            int alt47 = 3;
            try
            {
                int LA47_0 = input.LA(1);
                if (LA47_0 == 'f')
                {
                    alt47 = 1;
                }
                else if (LA47_0 == 'F')
                {
                    // Trace for "Fifties": LA(1) is 'F' and LA(2) is 'i', so alt47 becomes 2 and
                    // Match("Fifties") consumes seven characters.
                    int LA47_2 = input.LA(2);
                    if (LA47_2 == 'i')
                    {
                        alt47 = 2;
                    }
                    else if (LA47_2 == 'I')
                    {
                        alt47 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 47, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 47, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt47)
            {
            case 1:
                {
                    // "fiftieth" passes prediction and then fails here at the seventh character.
                    Match("fifties"); 
                }
                break;
            case 2:
                {
                    Match("Fifties"); 
                }
                break;
            case 3:
                {
                    Match("FIFTIES"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fiftieth", "Fiftieth" or "FIFTIETH", which is eight characters. Prediction reads at
    /// most "Fi", so "fifth", "fifty" and "fifties" all reach Match. They then fail at the fifth,
    /// fifth and seventh characters respectively.
    /// </summary>
    [GrammarRule("FIFTIETH")]
    private void mFIFTIETH()
    {
        try
        {
            int _type = FIFTIETH;
            int _channel = DefaultTokenChannel;

            int alt48 = 3;
            try
            {
                int LA48_0 = input.LA(1);
                if (LA48_0 == 'f')
                {
                    alt48 = 1;
                }
                else if (LA48_0 == 'F')
                {
                    int LA48_2 = input.LA(2);
                    if (LA48_2 == 'i')
                    {
                        alt48 = 2;
                    }
                    else if (LA48_2 == 'I')
                    {
                        alt48 = 3;
                    }
                    else
                    {
                        // An upper-case 'F' with a second letter other than 'i' or 'I', or with no
                        // second character at all, ends here.
                        NoViableAltException nvae = new NoViableAltException("", 48, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 48, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt48)
            {
            case 1:
                {
                    Match("fiftieth"); 
                }
                break;
            case 2:
                {
                    Match("Fiftieth"); 
                }
                break;
            case 3:
                {
                    // Every one of the eight upper-case characters is compared; "FIFTIETh" fails
                    // only at the last one.
                    Match("FIFTIETH"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "fifty", "Fifty" or "FIFTY". On "fifty-five" this rule consumes "fifty" and leaves
    /// "-five", since nothing past the 'y' is inspected.
    /// </summary>
    [GrammarRule("FIFTY")]
    private void mFIFTY()
    {
        try
        {
            int _type = FIFTY;
            int _channel = DefaultTokenChannel;

            int alt49 = 3;
            try
            {
                int LA49_0 = input.LA(1);
                if (LA49_0 == 'f')
                {
                    alt49 = 1;
                }
                else if (LA49_0 == 'F')
                {
                    // Trace for "FIFTY": LA(1) is 'F', LA(2) is 'I', so alt49 becomes 3 and
                    // Match("FIFTY") consumes five characters.
                    int LA49_2 = input.LA(2);
                    if (LA49_2 == 'i')
                    {
                        alt49 = 2;
                    }
                    else if (LA49_2 == 'I')
                    {
                        alt49 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 49, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 49, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt49)
            {
            case 1:
                {
                    // "fifties" fails here at the fifth character, where 'i' is found instead of
                    // 'y'.
                    Match("fifty"); 
                }
                break;
            case 2:
                {
                    Match("Fifty"); 
                }
                break;
            case 3:
                {
                    Match("FIFTY"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "first", "First" or "FIRST". The word differs from the "fif" words and from "five"
    /// at the third character. Prediction stops at the second character, so those words fail inside
    /// Match after two characters agree.
    /// </summary>
    [GrammarRule("FIRST")]
    private void mFIRST()
    {
        try
        {
            int _type = FIRST;
            int _channel = DefaultTokenChannel;

            int alt50 = 3;
            try
            {
                int LA50_0 = input.LA(1);
                if (LA50_0 == 'f')
                {
                    alt50 = 1;
                }
                else if (LA50_0 == 'F')
                {
                    // Only the case of the 'i' decides the spelling; the 'r' is checked only by
                    // Match.
                    int LA50_2 = input.LA(2);
                    if (LA50_2 == 'i')
                    {
                        alt50 = 2;
                    }
                    else if (LA50_2 == 'I')
                    {
                        alt50 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 50, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 50, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt50)
            {
            case 1:
                {
                    // Five characters are consumed on success; "fir" at end of input fails inside
                    // Match.
                    Match("first"); 
                }
                break;
            case 2:
                {
                    Match("First"); 
                }
                break;
            case 3:
                {
                    Match("FIRST"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "five", "Five" or "FIVE". On "fiver" this rule consumes "five" and leaves "r",
    /// because no character after the literal is examined. "fifty" fails in Match at the third
    /// character.
    /// </summary>
    [GrammarRule("FIVE")]
    private void mFIVE()
    {
        try
        {
            int _type = FIVE;
            int _channel = DefaultTokenChannel;

            int alt51 = 3;
            try
            {
                int LA51_0 = input.LA(1);
                if (LA51_0 == 'f')
                {
                    alt51 = 1;
                }
                else if (LA51_0 == 'F')
                {
                    // For "FIve", LA(2) is 'I', so alternative 3 is chosen and Match("FIVE") fails
                    // at the lower-case 'v'.
                    int LA51_2 = input.LA(2);
                    if (LA51_2 == 'i')
                    {
                        alt51 = 2;
                    }
                    else if (LA51_2 == 'I')
                    {
                        alt51 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 51, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 51, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt51)
            {
            case 1:
                {
                    // Four characters are consumed on success.
                    Match("five"); 
                }
                break;
            case 2:
                {
                    Match("Five"); 
                }
                break;
            case 3:
                {
                    Match("FIVE"); 
                }
                break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    /// <summary>
    /// Accepts "forties", "Forties" or "FORTIES". The second-character test is on 'o' and 'O'.
    /// Failure depends on the first letter's case: "fifties" takes alternative 1 and fails inside
    /// Match at the 'i', while "Fifties" fails during prediction here with NoViableAltException.
    /// </summary>
    [GrammarRule("FORTIES")]
    private void mFORTIES()
    {
        try
        {
            int _type = FORTIES;
            int _channel = DefaultTokenChannel;

            int alt52 = 3;
            try
            {
                int LA52_0 = input.LA(1);
                if (LA52_0 == 'f')
                {
                    alt52 = 1;
                }
                else if (LA52_0 == 'F')
                {
                    // Trace for "Forties": LA(1) is 'F', LA(2) is 'o', so alt52 becomes 2 and
                    // Match("Forties") consumes seven characters.
                    int LA52_2 = input.LA(2);
                    if (LA52_2 == 'o')
                    {
                        alt52 = 2;
                    }
                    else if (LA52_2 == 'O')
                    {
                        alt52 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 52, 2, input, 2);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 52, 0, input, 1);
                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt52)
            {
            case 1:
                {
                    // Seven characters; "fort" at end of input passes prediction and then fails
                    // inside Match.
                    Match("forties"); 
                }
                break;
            case 2:
                {
                    Match("Forties"); 
                }
                break;
            case 3:
                {
                    Match("FORTIES"); 
                }
                break;
            }
            // Runs only after the full literal has matched, setting the FORTIES type and the
            // default channel for the consumed text.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
}
}
