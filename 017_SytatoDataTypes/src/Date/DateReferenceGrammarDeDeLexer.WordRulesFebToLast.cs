// $ANTLR 3.5.0.2 DateReferencesGrammar_DE_DE.g 2018-08-20 13:37:37

#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;


namespace  Sytato.DataTypes.Date 
{
internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase
{
    [GrammarRule("FEB")]
    private void mFEB()
    {
        // The try has only an empty finally, so a NoViableAltException or a match error raised
        // below is not handled here and passes straight to the caller.
        try
        {
            // Token type reported for this rule; it reaches state.type only after the chosen
            // spelling has been fully matched.
            int _type = FEB;
            // Channel 0 is the default token channel, so the resulting token is delivered to the
            // parser like any ordinary token.
            int _channel = 0;
            // Chosen alternative, 1 to 3 in the order of the switch below. Every branch of the
            // prediction either overwrites this value or throws, so the initial 3 never reaches
            // the switch on its own.
            int alt26 = 3;
            try
            {
                // LA(1) peeks at the current character without consuming it; the input does not
                // move until Match runs.
                int LA26_0 = input.LA(1);
                // A lowercase 'f' can only start 'feb', so one character settles the choice. The
                // remaining letters are left to Match, so 'fEB' is selected here as alternative 1
                // and then rejected by Match at its second character.
                if ( (LA26_0 == 'f') )
                {
                    alt26 = 1;
                }
                else if ( (LA26_0 == 'F') )
                {
                    // After 'F' the case of the second character picks the spelling: 'Feb' gives
                    // 'e' and alternative 2, 'FEB' gives 'E' and alternative 3. 'FEb' still picks
                    // 3 and then fails in Match on its last letter.
                    int LA26_2 = input.LA(2);
                    if ( (LA26_2 == 'e') )
                    {
                        alt26 = 2;
                    }
                    else if ( (LA26_2 == 'E') )
                    {
                        alt26 = 3;
                    }
                    else
                    {
                        // The character after 'F' fits no spelling. The arguments repeat the
                        // decision number 26, the state suffix of the lookahead variable that
                        // failed and the lookahead depth that was peeked, so the error points at
                        // the offending character.
                        NoViableAltException nvae_gt26s2 =
                            new NoViableAltException("", 26, 2, input, 2);
                        throw nvae_gt26s2;
                    }
                }
                else
                {
                    // The first character is neither 'f' nor 'F'; this is also the path taken at
                    // end of input, where LA returns the stream's end marker instead of a
                    // character.
                    NoViableAltException nvae_gt26s0 =
                        new NoViableAltException("", 26, 0, input, 1);
                    throw nvae_gt26s0;
                }
            }
            finally 	{
            }
            // Each case matches its whole spelling from the current position, including the
            // characters already peeked at, because LA did not advance the input.
            switch (alt26)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:190:7: 'feb'
                    {
                    // Match consumes the characters one by one and stops with a mismatch error at
                    // the first character that differs from the expected text.
                    Match("feb");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:191:5: 'Feb'
                    {
                    Match("Feb");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:192:5: 'FEB'
                    {
                    Match("FEB");
                    }
                    break;

            }
            // Only reached after a successful Match; the surrounding lexer reads these two fields
            // to build the token once the rule returns.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for FRI: accepts only 'fr', 'Fr' or 'FR'. It uses the same two-character test as
    /// FEB and FRIDAY, so this method does not choose between rules that start with 'f' or 'F'; it
    /// only verifies and consumes the spelling it was entered for.
    /// </summary>
    [GrammarRule("FRI")]
    private void mFRI()
    {
        try
        {
            int _type = FRI;
            int _channel = 0;
            // Alternative 1 to 3; like the other rules, every prediction path assigns it or throws
            // before the switch.
            int alt27 = 3;
            try
            {
                int LA27_0 = input.LA(1);
                // A lowercase first letter only permits 'fr', so the second character is not
                // examined during prediction.
                if ( (LA27_0 == 'f') )
                {
                    alt27 = 1;
                }
                else if ( (LA27_0 == 'F') )
                {
                    // With 'F', the second character selects the case pattern: 'r' means 'Fr' (2),
                    // 'R' means 'FR' (3).
                    int LA27_2 = input.LA(2);
                    if ( (LA27_2 == 'r') )
                    {
                        alt27 = 2;
                    }
                    else if ( (LA27_2 == 'R') )
                    {
                        alt27 = 3;
                    }
                    else
                    {
                        // Decision 27, state 2, depth 2: the character after 'F' is neither 'r'
                        // nor 'R', for example 'Fa'.
                        NoViableAltException nvae_gt27s2 =
                            new NoViableAltException("", 27, 2, input, 2);
                        throw nvae_gt27s2;
                    }
                }
                else
                {
                    // Decision 27, state 0, depth 1: the input does not start with 'f' or 'F'.
                    NoViableAltException nvae_gt27s0 =
                        new NoViableAltException("", 27, 0, input, 1);
                    throw nvae_gt27s0;
                }
            }
            finally 	{
            }
            // The switch consumes exactly two characters in every case.
            switch (alt27)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:195:7: 'fr'
                    {
                    // Only 'fr' is consumed; for input 'fr.' the trailing dot stays in the input
                    // for whatever token comes next.
                    Match("fr");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:196:5: 'Fr'
                    {
                    Match("Fr");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:197:5: 'FR'
                    {
                    Match("FR");
                    }
                    break;

            }
            // The type and channel are written only when one of the three Match calls has
            // succeeded.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for FRIDAY: the full word 'freitag' in lowercase, capitalised and all-caps
    /// spelling. Prediction peeks at no more than two characters, exactly like FRI, so the
    /// remaining five letters of the word are verified only by Match.
    /// </summary>
    [GrammarRule("FRIDAY")]
    private void mFRIDAY()
    {
        try
        {
            int _type = FRIDAY;
            int _channel = 0;
            // Alternative 1 to 3, set by the case of the first one or two characters.
            int alt28 = 3;
            try
            {
                int LA28_0 = input.LA(1);
                // Lowercase 'f' settles alternative 1 without reading further; a mixed spelling
                // such as 'frEITAG' is accepted here and rejected in Match.
                if ( (LA28_0 == 'f') )
                {
                    alt28 = 1;
                }
                else if ( (LA28_0 == 'F') )
                {
                    // Example: 'FREITAG' gives LA(2) = 'R' and alternative 3; 'FReitag' also gives
                    // 3 and then fails in Match at the third character.
                    int LA28_2 = input.LA(2);
                    if ( (LA28_2 == 'r') )
                    {
                        alt28 = 2;
                    }
                    else if ( (LA28_2 == 'R') )
                    {
                        alt28 = 3;
                    }
                    else
                    {
                        // Decision 28, state 2, depth 2: 'F' followed by anything other than 'r'
                        // or 'R'.
                        NoViableAltException nvae_gt28s2 =
                            new NoViableAltException("", 28, 2, input, 2);
                        throw nvae_gt28s2;
                    }
                }
                else
                {
                    // Decision 28, state 0, depth 1: the first character cannot start any spelling
                    // of this word.
                    NoViableAltException nvae_gt28s0 =
                        new NoViableAltException("", 28, 0, input, 1);
                    throw nvae_gt28s0;
                }
            }
            finally 	{
            }
            switch (alt28)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:200:7: 'freitag'
                    {
                    // Seven characters are consumed on success; a truncated 'freita' at the end of
                    // the input fails when Match reaches the end marker.
                    Match("freitag");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:201:5: 'Freitag'
                    {
                    Match("Freitag");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:202:5: 'FREITAG'
                    {
                    Match("FREITAG");
                    }
                    break;

            }
            // Recorded only after all seven characters have matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for FROM, which covers two words, 'von' and 'vom', each in lowercase, capitalised
    /// and all-caps form, six spellings in all. Because the words differ only in their last letter,
    /// prediction must peek up to three characters, which here is the whole word.
    /// </summary>
    [GrammarRule("FROM")]
    private void mFROM()
    {
        try
        {
            int _type = FROM;
            int _channel = 0;
            // Alternatives 1 to 3 are the 'von' spellings and 4 to 6 the 'vom' spellings, each
            // group ordered lowercase, capitalised, all caps.
            int alt29 = 6;
            try
            {
                int LA29_0 = input.LA(1);
                // A lowercase 'v' admits only lowercase continuations, so the second character
                // must be exactly 'o'.
                if ( (LA29_0 == 'v') )
                {
                    int LA29_1 = input.LA(2);
                    if ( (LA29_1 == 'o') )
                    {
                        // The third character decides the word: 'n' gives 'von' (1), 'm' gives
                        // 'vom' (4).
                        int LA29_3 = input.LA(3);
                        if ( (LA29_3 == 'n') )
                        {
                            alt29 = 1;
                        }
                        else if ( (LA29_3 == 'm') )
                        {
                            alt29 = 4;
                        }
                        else
                        {
                            // Decision 29, state 3, depth 3: 'vo' followed by any other letter,
                            // for example 'vor'.
                            NoViableAltException nvae_gt29s3 =
                                new NoViableAltException("", 29, 3, input, 3);
                            throw nvae_gt29s3;
                        }
                    }
                    else
                    {
                        // Decision 29, state 1, depth 2: 'v' followed by something other than 'o';
                        // an uppercase 'O' also lands here, since 'vOn' is not one of the
                        // spellings.
                        NoViableAltException nvae_gt29s1 =
                            new NoViableAltException("", 29, 1, input, 2);
                        throw nvae_gt29s1;
                    }
                }
                else if ( (LA29_0 == 'V') )
                {
                    // After 'V' the case of the second character selects the capitalised or the
                    // all-caps group.
                    int LA29_2 = input.LA(2);
                    if ( (LA29_2 == 'o') )
                    {
                        // Capitalised forms need a lowercase last letter: 'Von' gives 2 and 'Vom'
                        // gives 5.
                        int LA29_4 = input.LA(3);
                        if ( (LA29_4 == 'n') )
                        {
                            alt29 = 2;
                        }
                        else if ( (LA29_4 == 'm') )
                        {
                            alt29 = 5;
                        }
                        else
                        {
                            // Decision 29, state 4, depth 3: 'Vo' followed by a letter other than
                            // 'n' or 'm', including 'N' or 'M'.
                            NoViableAltException nvae_gt29s4 =
                                new NoViableAltException("", 29, 4, input, 3);
                            throw nvae_gt29s4;
                        }
                    }
                    else if ( (LA29_2 == 'O') )
                    {
                        // All-caps forms need an uppercase last letter too: 'VON' gives 3 and
                        // 'VOM' gives 6, so 'VOn' fails here in prediction rather than in Match.
                        int LA29_5 = input.LA(3);
                        if ( (LA29_5 == 'N') )
                        {
                            alt29 = 3;
                        }
                        else if ( (LA29_5 == 'M') )
                        {
                            alt29 = 6;
                        }
                        else
                        {
                            // Decision 29, state 5, depth 3: 'VO' followed by neither 'N' nor 'M'.
                            NoViableAltException nvae_gt29s5 =
                                new NoViableAltException("", 29, 5, input, 3);
                            throw nvae_gt29s5;
                        }
                    }
                    else
                    {
                        // Decision 29, state 2, depth 2: 'V' followed by neither 'o' nor 'O'.
                        NoViableAltException nvae_gt29s2 =
                            new NoViableAltException("", 29, 2, input, 2);
                        throw nvae_gt29s2;
                    }
                }
                else
                {
                    // Decision 29, state 0, depth 1: the input starts with neither 'v' nor 'V'.
                    NoViableAltException nvae_gt29s0 =
                        new NoViableAltException("", 29, 0, input, 1);
                    throw nvae_gt29s0;
                }
            }
            finally 	{
            }
            // All three characters of each spelling were already checked during prediction, so the
            // Match calls below only consume them.
            switch (alt29)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:205:7: 'von'
                    {
                    Match("von");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:206:5: 'Von'
                    {
                    Match("Von");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:207:5: 'VON'
                    {
                    Match("VON");
                    }
                    break;
                case 4 :
                    // DateReferencesGrammar_DE_DE.g:209:7: 'vom'
                    {
                    Match("vom");
                    }
                    break;
                case 5 :
                    // DateReferencesGrammar_DE_DE.g:210:5: 'Vom'
                    {
                    Match("Vom");
                    }
                    break;
                case 6 :
                    // DateReferencesGrammar_DE_DE.g:211:5: 'VOM'
                    {
                    Match("VOM");
                    }
                    break;

            }
            // Both spellings groups report the same FROM token type, so a reader of the token
            // cannot tell 'von' from 'vom' by type alone.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    [GrammarRule("HALF")]
    private void mHALF()
    {
        try
        {
            int _type = HALF;
            int _channel = 0;
            // Alternatives 1 to 3 are the 'hälfte' spellings and 4 to 6 the same spellings with a
            // trailing 's', each group ordered lowercase, capitalised, all caps.
            int alt30 = 6;
            try
            {
                int LA30_0 = input.LA(1);
                if ( (LA30_0 == 'h') )
                {
                    // A lowercase 'h' must be followed by a lowercase 'ä'; an uppercase 'Ä' after
                    // it has no alternative and throws at depth 2.
                    int LA30_1 = input.LA(2);
                    if ( (LA30_1 == '\u00E4') )
                    {
                        int LA30_3 = input.LA(3);
                        if ( (LA30_3 == 'l') )
                        {
                            int LA30_6 = input.LA(4);
                            if ( (LA30_6 == 'f') )
                            {
                                int LA30_9 = input.LA(5);
                                if ( (LA30_9 == 't') )
                                {
                                    int LA30_12 = input.LA(6);
                                    if ( (LA30_12 == 'e') )
                                    {
                                        // The seventh character only chooses the longer form: 's'
                                        // gives 'hälftes' (4), anything else, including a space,
                                        // punctuation or the end of input, gives 'hälfte' (1) and
                                        // is left unconsumed. Example: 'hälfte.' picks 1 and
                                        // leaves the dot.
                                        int LA30_15 = input.LA(7);
                                        if ( (LA30_15 == 's') )
                                        {
                                            alt30 = 4;
                                        }
                                        else
                                        {
                                            alt30 = 1;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 30, state 12, depth 6: 'hälft' followed by
                                        // something other than 'e'.
                                        NoViableAltException nvae_gt30s12 =
                                            new NoViableAltException("", 30, 12, input, 6);
                                        throw nvae_gt30s12;
                                    }

                                }
                                else
                                {
                                    // Decision 30, state 9, depth 5: 'hälf' followed by something
                                    // other than 't'.
                                    NoViableAltException nvae_gt30s9 =
                                        new NoViableAltException("", 30, 9, input, 5);
                                    throw nvae_gt30s9;
                                }

                            }
                            else
                            {
                                // Decision 30, state 6, depth 4: 'häl' followed by something other
                                // than 'f'.
                                NoViableAltException nvae_gt30s6 =
                                    new NoViableAltException("", 30, 6, input, 4);
                                throw nvae_gt30s6;
                            }

                        }
                        else
                        {
                            // Decision 30, state 3, depth 3: 'hä' followed by something other than
                            // 'l'.
                            NoViableAltException nvae_gt30s3 =
                                new NoViableAltException("", 30, 3, input, 3);
                            throw nvae_gt30s3;
                        }

                    }
                    else
                    {
                        // Decision 30, state 1, depth 2: 'h' followed by anything but a lowercase
                        // 'ä', so a plain 'a' spelling is not accepted.
                        NoViableAltException nvae_gt30s1 =
                            new NoViableAltException("", 30, 1, input, 2);
                        throw nvae_gt30s1;
                    }

                }
                else if ( (LA30_0 == 'H') )
                {
                    // After 'H' the second character is either 'ä' for the capitalised form or 'Ä'
                    // for the all-caps form; a plain 'a' is rejected.
                    int LA30_2 = input.LA(2);
                    if ( (LA30_2 == '\u00E4') )
                    {
                        int LA30_4 = input.LA(3);
                        if ( (LA30_4 == 'l') )
                        {
                            int LA30_7 = input.LA(4);
                            if ( (LA30_7 == 'f') )
                            {
                                int LA30_10 = input.LA(5);
                                if ( (LA30_10 == 't') )
                                {
                                    int LA30_13 = input.LA(6);
                                    if ( (LA30_13 == 'e') )
                                    {
                                        // Capitalised group: lowercase 's' gives 'Hälftes' (5),
                                        // anything else gives 'Hälfte' (2). Because only lowercase
                                        // 's' is tested, 'HälfteS' picks 2 and leaves the 'S' for
                                        // the next token.
                                        int LA30_16 = input.LA(7);
                                        if ( (LA30_16 == 's') )
                                        {
                                            alt30 = 5;
                                        }
                                        else
                                        {
                                            alt30 = 2;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 30, state 13, depth 6: 'Hälft' followed by
                                        // something other than a lowercase 'e'.
                                        NoViableAltException nvae_gt30s13 =
                                            new NoViableAltException("", 30, 13, input, 6);
                                        throw nvae_gt30s13;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt30s10 =
                                        new NoViableAltException("", 30, 10, input, 5);
                                    throw nvae_gt30s10;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt30s7 =
                                    new NoViableAltException("", 30, 7, input, 4);
                                throw nvae_gt30s7;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt30s4 =
                                new NoViableAltException("", 30, 4, input, 3);
                            throw nvae_gt30s4;
                        }

                    }
                    else if ( (LA30_2 == '\u00C4') )
                    {
                        // All-caps group: every later letter must be uppercase, so 'HÄlfte' throws
                        // at depth 3 with state 5.
                        int LA30_5 = input.LA(3);
                        if ( (LA30_5 == 'L') )
                        {
                            int LA30_8 = input.LA(4);
                            if ( (LA30_8 == 'F') )
                            {
                                int LA30_11 = input.LA(5);
                                if ( (LA30_11 == 'T') )
                                {
                                    int LA30_14 = input.LA(6);
                                    if ( (LA30_14 == 'E') )
                                    {
                                        // An uppercase 'S' selects 'HÄLFTES' (6); any other
                                        // seventh character, lowercase 's' included, selects
                                        // 'HÄLFTE' (3).
                                        int LA30_17 = input.LA(7);
                                        if ( (LA30_17 == 'S') )
                                        {
                                            alt30 = 6;
                                        }
                                        else
                                        {
                                            alt30 = 3;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 30, state 14, depth 6: 'HÄLFT' followed by
                                        // something other than 'E'.
                                        NoViableAltException nvae_gt30s14 =
                                            new NoViableAltException("", 30, 14, input, 6);
                                        throw nvae_gt30s14;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt30s11 =
                                        new NoViableAltException("", 30, 11, input, 5);
                                    throw nvae_gt30s11;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt30s8 =
                                    new NoViableAltException("", 30, 8, input, 4);
                                throw nvae_gt30s8;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt30s5 =
                                new NoViableAltException("", 30, 5, input, 3);
                            throw nvae_gt30s5;
                        }

                    }
                    else
                    {
                        // Decision 30, state 2, depth 2: 'H' followed by neither 'ä' nor 'Ä'.
                        NoViableAltException nvae_gt30s2 =
                            new NoViableAltException("", 30, 2, input, 2);
                        throw nvae_gt30s2;
                    }

                }
                else
                {
                    // Decision 30, state 0, depth 1: the input starts with neither 'h' nor 'H'.
                    NoViableAltException nvae_gt30s0 =
                        new NoViableAltException("", 30, 0, input, 1);
                    throw nvae_gt30s0;
                }
            }
            finally 	{
            }
            // Match consumes six or seven characters, all of which prediction has already
            // compared, so these calls only advance the input.
            switch (alt30)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:215:7: 'hälfte'
                    {
                    Match("h\u00E4lfte");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:216:5: 'Hälfte'
                    {
                    Match("H\u00E4lfte");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:217:5: 'HÄLFTE'
                    {
                    Match("H\u00C4LFTE");
                    }
                    break;
                case 4 :
                    // DateReferencesGrammar_DE_DE.g:219:7: 'hälftes'
                    {
                    Match("h\u00E4lftes");
                    }
                    break;
                case 5 :
                    // DateReferencesGrammar_DE_DE.g:220:5: 'Hälftes'
                    {
                    Match("H\u00E4lftes");
                    }
                    break;
                case 6 :
                    // DateReferencesGrammar_DE_DE.g:221:5: 'HÄLFTES'
                    {
                    Match("H\u00C4LFTES");
                    }
                    break;

            }
            // The same HALF type is reported whether or not the trailing 's' was consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for HALFYEAR: the word 'halbjahr' and the abbreviation 'halbj.', each in
    /// lowercase, capitalised and all-caps spelling. Both share the five letters 'halbj', so
    /// prediction checks those and uses the sixth character, 'a' or '.', to choose between word and
    /// abbreviation.
    /// </summary>
    [GrammarRule("HALFYEAR")]
    private void mHALFYEAR()
    {
        try
        {
            int _type = HALFYEAR;
            int _channel = 0;
            // Alternatives 1 to 3 are the full word and 4 to 6 the abbreviation with its dot, each
            // group ordered lowercase, capitalised, all caps.
            int alt31 = 6;
            try
            {
                int LA31_0 = input.LA(1);
                if ( (LA31_0 == 'h') )
                {
                    int LA31_1 = input.LA(2);
                    if ( (LA31_1 == 'a') )
                    {
                        int LA31_3 = input.LA(3);
                        if ( (LA31_3 == 'l') )
                        {
                            int LA31_6 = input.LA(4);
                            if ( (LA31_6 == 'b') )
                            {
                                int LA31_9 = input.LA(5);
                                if ( (LA31_9 == 'j') )
                                {
                                    int LA31_12 = input.LA(6);
                                    // 'a' starts the full word (1) and '.' the abbreviation (4).
                                    // Only six characters are tested, so the final 'hr' of
                                    // 'halbjahr' is left for Match to check.
                                    if ( (LA31_12 == 'a') )
                                    {
                                        alt31 = 1;
                                    }
                                    else if ( (LA31_12 == '.') )
                                    {
                                        alt31 = 4;
                                    }
                                    else
                                    {
                                        // Decision 31, state 12, depth 6: 'halbj' followed by
                                        // neither 'a' nor '.', for example 'halbjA' or 'halbj'
                                        // followed by a space.
                                        NoViableAltException nvae_gt31s12 =
                                            new NoViableAltException("", 31, 12, input, 6);
                                        throw nvae_gt31s12;
                                    }

                                }
                                else
                                {
                                    // Decision 31, state 9, depth 5: 'halb' followed by something
                                    // other than 'j'.
                                    NoViableAltException nvae_gt31s9 =
                                        new NoViableAltException("", 31, 9, input, 5);
                                    throw nvae_gt31s9;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt31s6 =
                                    new NoViableAltException("", 31, 6, input, 4);
                                throw nvae_gt31s6;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt31s3 =
                                new NoViableAltException("", 31, 3, input, 3);
                            throw nvae_gt31s3;
                        }

                    }
                    else
                    {
                        NoViableAltException nvae_gt31s1 =
                            new NoViableAltException("", 31, 1, input, 2);
                        // Decision 31, state 1, depth 2: a lowercase 'h' followed by anything
                        // other than a lowercase 'a'.
                        throw nvae_gt31s1;
                    }

                }
                else if ( (LA31_0 == 'H') )
                {
                    int LA31_2 = input.LA(2);
                    // The capitalised branch requires lowercase letters after 'H' up to and
                    // including the sixth character.
                    if ( (LA31_2 == 'a') )
                    {
                        int LA31_4 = input.LA(3);
                        if ( (LA31_4 == 'l') )
                        {
                            int LA31_7 = input.LA(4);
                            if ( (LA31_7 == 'b') )
                            {
                                int LA31_10 = input.LA(5);
                                if ( (LA31_10 == 'j') )
                                {
                                    int LA31_13 = input.LA(6);
                                    // 'Halbja' gives 2 and 'Halbj.' gives 5.
                                    if ( (LA31_13 == 'a') )
                                    {
                                        alt31 = 2;
                                    }
                                    else if ( (LA31_13 == '.') )
                                    {
                                        alt31 = 5;
                                    }
                                    else
                                    {
                                        NoViableAltException nvae_gt31s13 =
                                            new NoViableAltException("", 31, 13, input, 6);
                                        throw nvae_gt31s13;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt31s10 =
                                        new NoViableAltException("", 31, 10, input, 5);
                                    throw nvae_gt31s10;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt31s7 =
                                    new NoViableAltException("", 31, 7, input, 4);
                                throw nvae_gt31s7;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt31s4 =
                                new NoViableAltException("", 31, 4, input, 3);
                            throw nvae_gt31s4;
                        }

                    }
                    else if ( (LA31_2 == 'A') )
                    {
                        // All-caps branch: 'HALBJA' gives 3 and 'HALBJ.' gives 6. The dot has no
                        // case, so it is the same character in every spelling.
                        int LA31_5 = input.LA(3);
                        if ( (LA31_5 == 'L') )
                        {
                            int LA31_8 = input.LA(4);
                            if ( (LA31_8 == 'B') )
                            {
                                int LA31_11 = input.LA(5);
                                if ( (LA31_11 == 'J') )
                                {
                                    int LA31_14 = input.LA(6);
                                    if ( (LA31_14 == 'A') )
                                    {
                                        alt31 = 3;
                                    }
                                    else if ( (LA31_14 == '.') )
                                    {
                                        alt31 = 6;
                                    }
                                    else
                                    {
                                        NoViableAltException nvae_gt31s14 =
                                            new NoViableAltException("", 31, 14, input, 6);
                                        throw nvae_gt31s14;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt31s11 =
                                        new NoViableAltException("", 31, 11, input, 5);
                                    throw nvae_gt31s11;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt31s8 =
                                    new NoViableAltException("", 31, 8, input, 4);
                                throw nvae_gt31s8;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt31s5 =
                                new NoViableAltException("", 31, 5, input, 3);
                            throw nvae_gt31s5;
                        }

                    }
                    else
                    {
                        // Decision 31, state 2, depth 2: 'H' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt31s2 =
                            new NoViableAltException("", 31, 2, input, 2);
                        throw nvae_gt31s2;
                    }

                }
                else
                {
                    // Decision 31, state 0, depth 1: the input starts with neither 'h' nor 'H'.
                    NoViableAltException nvae_gt31s0 =
                        new NoViableAltException("", 31, 0, input, 1);
                    throw nvae_gt31s0;
                }
            }
            finally 	{
            }
            // For the abbreviations all six characters were checked above; for the full words
            // Match still has to verify the last two letters, so 'Halbjaxx' passes prediction and
            // fails here at the seventh character.
            switch (alt31)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:225:7: 'halbjahr'
                    {
                    Match("halbjahr");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:226:5: 'Halbjahr'
                    {
                    Match("Halbjahr");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:227:5: 'HALBJAHR'
                    {
                    Match("HALBJAHR");
                    }
                    break;
                case 4 :
                    // DateReferencesGrammar_DE_DE.g:229:7: 'halbj.'
                    {
                    Match("halbj.");
                    }
                    break;
                case 5 :
                    // DateReferencesGrammar_DE_DE.g:230:5: 'Halbj.'
                    {
                    Match("Halbj.");
                    }
                    break;
                case 6 :
                    // DateReferencesGrammar_DE_DE.g:231:5: 'HALBJ.'
                    {
                    Match("HALBJ.");
                    }
                    break;

            }
            // Word and abbreviation both produce the HALFYEAR type.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for HOUR: 'uhr', 'Uhr' or 'UHR', with the same two-step shape as FEB: one or two
    /// peeked characters choose the spelling and Match verifies and consumes the whole word.
    /// </summary>
    [GrammarRule("HOUR")]
    private void mHOUR()
    {
        try
        {
            int _type = HOUR;
            int _channel = 0;
            int alt32 = 3;
            try
            {
                int LA32_0 = input.LA(1);
                // 'u' can only start 'uhr', so the choice is made from one character.
                if ( (LA32_0 == 'u') )
                {
                    alt32 = 1;
                }
                else if ( (LA32_0 == 'U') )
                {
                    // The case of the second character decides: 'h' gives 'Uhr' (2) and 'H' gives
                    // 'UHR' (3).
                    int LA32_2 = input.LA(2);
                    if ( (LA32_2 == 'h') )
                    {
                        alt32 = 2;
                    }
                    else if ( (LA32_2 == 'H') )
                    {
                        alt32 = 3;
                    }
                    else
                    {
                        // Decision 32, state 2, depth 2: 'U' followed by neither 'h' nor 'H'.
                        NoViableAltException nvae_gt32s2 =
                            new NoViableAltException("", 32, 2, input, 2);
                        throw nvae_gt32s2;
                    }
                }
                else
                {
                    // Decision 32, state 0, depth 1: neither 'u' nor 'U', which also covers the
                    // end of input.
                    NoViableAltException nvae_gt32s0 =
                        new NoViableAltException("", 32, 0, input, 1);
                    throw nvae_gt32s0;
                }
            }
            finally 	{
            }
            switch (alt32)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:234:7: 'uhr'
                    {
                    // Only three characters are consumed, so input 'uhrzeit' yields 'uhr' from
                    // this rule and leaves 'zeit' in the input.
                    Match("uhr");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:235:5: 'Uhr'
                    {
                    Match("Uhr");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:236:5: 'UHR'
                    {
                    Match("UHR");
                    }
                    break;

            }
            // Recorded only after the three characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JANUARY: 'januar', 'Januar' or 'JANUAR'. Its prediction is identical to
    /// JAN's, so the two rules differ only in what Match consumes: six characters here against
    /// three there.
    /// </summary>
    [GrammarRule("JANUARY")]
    private void mJANUARY()
    {
        try
        {
            int _type = JANUARY;
            int _channel = 0;
            int alt33 = 3;
            try
            {
                int LA33_0 = input.LA(1);
                // A lowercase 'j' settles the alternative at once; the other five letters are left
                // to Match.
                if ( (LA33_0 == 'j') )
                {
                    alt33 = 1;
                }
                else if ( (LA33_0 == 'J') )
                {
                    // 'a' versus 'A' after 'J' selects the capitalised or the all-caps spelling;
                    // 'JAnuar' picks 3 and fails in Match at its third character.
                    int LA33_2 = input.LA(2);
                    if ( (LA33_2 == 'a') )
                    {
                        alt33 = 2;
                    }
                    else if ( (LA33_2 == 'A') )
                    {
                        alt33 = 3;
                    }
                    else
                    {
                        // Decision 33, state 2, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt33s2 =
                            new NoViableAltException("", 33, 2, input, 2);
                        throw nvae_gt33s2;
                    }
                }
                else
                {
                    // Decision 33, state 0, depth 1: the input starts with neither 'j' nor 'J'.
                    NoViableAltException nvae_gt33s0 =
                        new NoViableAltException("", 33, 0, input, 1);
                    throw nvae_gt33s0;
                }
            }
            finally 	{
            }
            switch (alt33)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:239:7: 'januar'
                    {
                    // Input 'jan' followed by a space fails in this Match at the fourth character,
                    // because no shorter spelling is an alternative of this rule.
                    Match("januar");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:240:5: 'Januar'
                    {
                    Match("Januar");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:241:5: 'JANUAR'
                    {
                    Match("JANUAR");
                    }
                    break;

            }
            // Written only once the six-letter spelling has matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAN, a three-letter form: 'jan', 'Jan' or 'JAN'. It consumes only those three
    /// letters, so a following character such as a dot is not part of this token.
    /// </summary>
    [GrammarRule("JAN")]
    private void mJAN()
    {
        try
        {
            int _type = JAN;
            int _channel = 0;
            int alt34 = 3;
            try
            {
                int LA34_0 = input.LA(1);
                // Lowercase 'j' gives alternative 1 without a second peek.
                if ( (LA34_0 == 'j') )
                {
                    alt34 = 1;
                }
                else if ( (LA34_0 == 'J') )
                {
                    // 'Jan' gives 2 and 'JAN' gives 3; 'JAn' picks 3 and fails in Match at the
                    // last letter.
                    int LA34_2 = input.LA(2);
                    if ( (LA34_2 == 'a') )
                    {
                        alt34 = 2;
                    }
                    else if ( (LA34_2 == 'A') )
                    {
                        alt34 = 3;
                    }
                    else
                    {
                        // Decision 34, state 2, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt34s2 =
                            new NoViableAltException("", 34, 2, input, 2);
                        throw nvae_gt34s2;
                    }
                }
                else
                {
                    // Decision 34, state 0, depth 1: no 'j' or 'J' at the current position.
                    NoViableAltException nvae_gt34s0 =
                        new NoViableAltException("", 34, 0, input, 1);
                    throw nvae_gt34s0;
                }
            }
            finally 	{
            }
            switch (alt34)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:244:7: 'jan'
                    {
                    // For input 'januar' this consumes 'jan' and leaves 'uar' in the input.
                    Match("jan");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:245:5: 'Jan'
                    {
                    Match("Jan");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:246:5: 'JAN'
                    {
                    Match("JAN");
                    }
                    break;

            }
            // Recorded only after the three letters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JH: 'Jh', 'jh' or 'JH'. Its alternatives are numbered with the capitalised
    /// form first, so prediction tests 'J' before 'j', unlike the neighbouring rules; the accepted
    /// spellings follow the same three case patterns.
    /// </summary>
    [GrammarRule("JH")]
    private void mJH()
    {
        try
        {
            int _type = JH;
            int _channel = 0;
            // Alternative 1 is 'Jh', 2 is 'jh' and 3 is 'JH'.
            int alt35 = 3;
            try
            {
                int LA35_0 = input.LA(1);
                // An uppercase 'J' must be followed by 'h' (1) or 'H' (3), both checked here.
                if ( (LA35_0 == 'J') )
                {
                    int LA35_1 = input.LA(2);
                    if ( (LA35_1 == 'h') )
                    {
                        alt35 = 1;
                    }
                    else if ( (LA35_1 == 'H') )
                    {
                        alt35 = 3;
                    }
                    else
                    {
                        // Decision 35, state 1, depth 2: 'J' followed by neither 'h' nor 'H', for
                        // example 'Ja'.
                        NoViableAltException nvae_gt35s1 =
                            new NoViableAltException("", 35, 1, input, 2);
                        throw nvae_gt35s1;
                    }
                }
                else if ( (LA35_0 == 'j') )
                {
                    // A lowercase 'j' can only be 'jh'; its 'h' is checked by Match, so 'jH' fails
                    // there.
                    alt35 = 2;
                }
                else
                {
                    // Decision 35, state 0, depth 1: the first character is neither 'J' nor 'j'.
                    NoViableAltException nvae_gt35s0 =
                        new NoViableAltException("", 35, 0, input, 1);
                    throw nvae_gt35s0;
                }
            }
            finally 	{
            }
            // Both characters of 'Jh' and 'JH' were peeked, so only the lowercase case can still
            // fail during Match.
            switch (alt35)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:249:7: 'Jh'
                    {
                    Match("Jh");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:250:5: 'jh'
                    {
                    Match("jh");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:251:5: 'JH'
                    {
                    Match("JH");
                    }
                    break;

            }
            // Recorded after the two characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAHRH: 'jahrh', 'Jahrh' or 'JAHRH', chosen by the usual first-letter test
    /// and, after 'J', a second-letter test. Longer words beginning with the same letters have
    /// rules of their own below; this method consumes just five characters.
    /// </summary>
    [GrammarRule("JAHRH")]
    private void mJAHRH()
    {
        try
        {
            int _type = JAHRH;
            int _channel = 0;
            int alt36 = 3;
            try
            {
                int LA36_0 = input.LA(1);
                // Lowercase 'j' decides alternative 1 on its own.
                if ( (LA36_0 == 'j') )
                {
                    alt36 = 1;
                }
                else if ( (LA36_0 == 'J') )
                {
                    // After 'J', 'a' selects the capitalised and 'A' the all-caps spelling.
                    int LA36_2 = input.LA(2);
                    if ( (LA36_2 == 'a') )
                    {
                        alt36 = 2;
                    }
                    else if ( (LA36_2 == 'A') )
                    {
                        alt36 = 3;
                    }
                    else
                    {
                        // Decision 36, state 2, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt36s2 =
                            new NoViableAltException("", 36, 2, input, 2);
                        throw nvae_gt36s2;
                    }
                }
                else
                {
                    // Decision 36, state 0, depth 1: neither 'j' nor 'J'.
                    NoViableAltException nvae_gt36s0 =
                        new NoViableAltException("", 36, 0, input, 1);
                    throw nvae_gt36s0;
                }
            }
            finally 	{
            }
            switch (alt36)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:254:7: 'jahrh'
                    {
                    // For input 'jahrhundert' this consumes 'jahrh' and leaves 'undert'.
                    Match("jahrh");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:255:5: 'Jahrh'
                    {
                    Match("Jahrh");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:256:5: 'JAHRH'
                    {
                    Match("JAHRH");
                    }
                    break;

            }
            // Recorded after the five characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAHRHUNDERT in lowercase, capitalised and all-caps spelling. Prediction is
    /// the same as JAHRH's, so eleven characters are verified by Match alone after at most two have
    /// been peeked.
    /// </summary>
    [GrammarRule("JAHRHUNDERT")]
    private void mJAHRHUNDERT()
    {
        try
        {
            int _type = JAHRHUNDERT;
            int _channel = 0;
            int alt37 = 3;
            try
            {
                int LA37_0 = input.LA(1);
                // Lowercase 'j' selects 'jahrhundert' immediately.
                if ( (LA37_0 == 'j') )
                {
                    alt37 = 1;
                }
                else if ( (LA37_0 == 'J') )
                {
                    // After 'J', 'a' gives 'Jahrhundert' (2) and 'A' gives 'JAHRHUNDERT' (3).
                    int LA37_2 = input.LA(2);
                    if ( (LA37_2 == 'a') )
                    {
                        alt37 = 2;
                    }
                    else if ( (LA37_2 == 'A') )
                    {
                        alt37 = 3;
                    }
                    else
                    {
                        // Decision 37, state 2, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt37s2 =
                            new NoViableAltException("", 37, 2, input, 2);
                        throw nvae_gt37s2;
                    }
                }
                else
                {
                    // Decision 37, state 0, depth 1: neither 'j' nor 'J'.
                    NoViableAltException nvae_gt37s0 =
                        new NoViableAltException("", 37, 0, input, 1);
                    throw nvae_gt37s0;
                }
            }
            finally 	{
            }
            switch (alt37)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:259:7: 'jahrhundert'
                    {
                    // Input 'jahrhunderts' matches the first eleven characters here and leaves the
                    // 's' unconsumed.
                    Match("jahrhundert");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:260:5: 'Jahrhundert'
                    {
                    Match("Jahrhundert");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:261:5: 'JAHRHUNDERT'
                    {
                    Match("JAHRHUNDERT");
                    }
                    break;

            }
            // Recorded after all eleven characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAHRHUNDERTS: 'Jahrhunderts', 'JAHRHUNDERTS' or 'jahrhunderts'. Its
    /// alternatives list the capitalised forms first, so 'J' is tested before 'j' and the
    /// alternative numbers differ from JAHRHUNDERT's even though the same three case patterns are
    /// covered.
    /// </summary>
    [GrammarRule("JAHRHUNDERTS")]
    private void mJAHRHUNDERTS()
    {
        try
        {
            int _type = JAHRHUNDERTS;
            int _channel = 0;
            // Alternative 1 is 'Jahrhunderts', 2 is 'JAHRHUNDERTS' and 3 is 'jahrhunderts'.
            int alt38 = 3;
            try
            {
                int LA38_0 = input.LA(1);
                // With 'J', the second character's case chooses between the capitalised and the
                // all-caps spelling.
                if ( (LA38_0 == 'J') )
                {
                    int LA38_1 = input.LA(2);
                    // 'a' gives 1 and 'A' gives 2.
                    if ( (LA38_1 == 'a') )
                    {
                        alt38 = 1;
                    }
                    else if ( (LA38_1 == 'A') )
                    {
                        alt38 = 2;
                    }
                    else
                    {
                        // Decision 38, state 1, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt38s1 =
                            new NoViableAltException("", 38, 1, input, 2);
                        throw nvae_gt38s1;
                    }
                }
                else if ( (LA38_0 == 'j') )
                {
                    // Lowercase 'j' can only be 'jahrhunderts'.
                    alt38 = 3;
                }
                else
                {
                    // Decision 38, state 0, depth 1: neither 'J' nor 'j'.
                    NoViableAltException nvae_gt38s0 =
                        new NoViableAltException("", 38, 0, input, 1);
                    throw nvae_gt38s0;
                }
            }
            finally 	{
            }
            // Twelve characters are consumed; mixed case after the second letter, such as
            // 'JaHRHUNDERTS', passes prediction as alternative 1 and fails in Match.
            switch (alt38)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:264:7: 'Jahrhunderts'
                    {
                    Match("Jahrhunderts");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:265:5: 'JAHRHUNDERTS'
                    {
                    Match("JAHRHUNDERTS");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:266:5: 'jahrhunderts'
                    {
                    Match("jahrhunderts");
                    }
                    break;

            }
            // Recorded after the twelve characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAHRHUNDERTE: 'jahrhunderte', 'Jahrhunderte' or 'JAHRHUNDERTE', numbered
    /// lowercase 1, capitalised 2, all caps 3 like JAHRHUNDERT. Up to two characters are peeked;
    /// Match checks the other ten.
    /// </summary>
    [GrammarRule("JAHRHUNDERTE")]
    private void mJAHRHUNDERTE()
    {
        try
        {
            int _type = JAHRHUNDERTE;
            int _channel = 0;
            int alt39 = 3;
            try
            {
                int LA39_0 = input.LA(1);
                // Lowercase 'j' gives alternative 1 directly.
                if ( (LA39_0 == 'j') )
                {
                    alt39 = 1;
                }
                else if ( (LA39_0 == 'J') )
                {
                    // 'a' after 'J' gives 2, 'A' gives 3.
                    int LA39_2 = input.LA(2);
                    if ( (LA39_2 == 'a') )
                    {
                        alt39 = 2;
                    }
                    else if ( (LA39_2 == 'A') )
                    {
                        alt39 = 3;
                    }
                    else
                    {
                        // Decision 39, state 2, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt39s2 =
                            new NoViableAltException("", 39, 2, input, 2);
                        throw nvae_gt39s2;
                    }
                }
                else
                {
                    // Decision 39, state 0, depth 1: neither 'j' nor 'J'.
                    NoViableAltException nvae_gt39s0 =
                        new NoViableAltException("", 39, 0, input, 1);
                    throw nvae_gt39s0;
                }
            }
            finally 	{
            }
            switch (alt39)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:269:7: 'jahrhunderte'
                    {
                    // Input 'jahrhunderten' matches twelve characters here and leaves the final
                    // 'n'.
                    Match("jahrhunderte");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:270:5: 'Jahrhunderte'
                    {
                    Match("Jahrhunderte");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:271:5: 'JAHRHUNDERTE'
                    {
                    Match("JAHRHUNDERTE");
                    }
                    break;

            }
            // Recorded after the twelve characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JAHRHUNDERTEN: 'Jahrhunderten', 'JAHRHUNDERTEN' or 'jahrhunderten', numbered
    /// with the capitalised forms first like JAHRHUNDERTS. Thirteen characters are consumed on
    /// success.
    /// </summary>
    [GrammarRule("JAHRHUNDERTEN")]
    private void mJAHRHUNDERTEN()
    {
        try
        {
            int _type = JAHRHUNDERTEN;
            int _channel = 0;
            // Alternative 1 is 'Jahrhunderten', 2 is 'JAHRHUNDERTEN' and 3 is 'jahrhunderten'.
            int alt40 = 3;
            try
            {
                int LA40_0 = input.LA(1);
                if ( (LA40_0 == 'J') )
                {
                    // After 'J', 'a' selects 1 and 'A' selects 2.
                    int LA40_1 = input.LA(2);
                    if ( (LA40_1 == 'a') )
                    {
                        alt40 = 1;
                    }
                    else if ( (LA40_1 == 'A') )
                    {
                        alt40 = 2;
                    }
                    else
                    {
                        // Decision 40, state 1, depth 2: 'J' followed by neither 'a' nor 'A'.
                        NoViableAltException nvae_gt40s1 =
                            new NoViableAltException("", 40, 1, input, 2);
                        throw nvae_gt40s1;
                    }
                }
                else if ( (LA40_0 == 'j') )
                {
                    // Lowercase 'j' can only be 'jahrhunderten'.
                    alt40 = 3;
                }
                else
                {
                    // Decision 40, state 0, depth 1: neither 'J' nor 'j'.
                    NoViableAltException nvae_gt40s0 =
                        new NoViableAltException("", 40, 0, input, 1);
                    throw nvae_gt40s0;
                }
            }
            finally 	{
            }
            // Only the first one or two characters were checked, so each Match here still
            // validates the remaining eleven or twelve.
            switch (alt40)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:274:7: 'Jahrhunderten'
                    {
                    Match("Jahrhunderten");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:275:5: 'JAHRHUNDERTEN'
                    {
                    Match("JAHRHUNDERTEN");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:276:5: 'jahrhunderten'
                    {
                    Match("jahrhunderten");
                    }
                    break;

            }
            // Recorded after the thirteen characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JUNE: 'juni', 'Juni' or 'JUNI'. The prediction tests 'u' or 'U' where the JA
    /// rules test 'a' or 'A'; JUNE and JULY share it exactly and differ only in the third letter,
    /// which Match checks.
    /// </summary>
    [GrammarRule("JUNE")]
    private void mJUNE()
    {
        try
        {
            int _type = JUNE;
            int _channel = 0;
            int alt41 = 3;
            try
            {
                int LA41_0 = input.LA(1);
                // Lowercase 'j' gives alternative 1 without reading further.
                if ( (LA41_0 == 'j') )
                {
                    alt41 = 1;
                }
                else if ( (LA41_0 == 'J') )
                {
                    // 'u' after 'J' gives 'Juni' (2), 'U' gives 'JUNI' (3).
                    int LA41_2 = input.LA(2);
                    if ( (LA41_2 == 'u') )
                    {
                        alt41 = 2;
                    }
                    else if ( (LA41_2 == 'U') )
                    {
                        alt41 = 3;
                    }
                    else
                    {
                        // Decision 41, state 2, depth 2: 'J' followed by neither 'u' nor 'U'.
                        NoViableAltException nvae_gt41s2 =
                            new NoViableAltException("", 41, 2, input, 2);
                        throw nvae_gt41s2;
                    }
                }
                else
                {
                    // Decision 41, state 0, depth 1: neither 'j' nor 'J'.
                    NoViableAltException nvae_gt41s0 =
                        new NoViableAltException("", 41, 0, input, 1);
                    throw nvae_gt41s0;
                }
            }
            finally 	{
            }
            switch (alt41)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:279:7: 'juni'
                    {
                    // Input 'juli' is selected as alternative 1 by the same test and fails here at
                    // the third character.
                    Match("juni");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:280:5: 'Juni'
                    {
                    Match("Juni");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:281:5: 'JUNI'
                    {
                    Match("JUNI");
                    }
                    break;

            }
            // Recorded after the four characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for JULY: 'juli', 'Juli' or 'JULI', with prediction identical to JUNE's, so the
    /// 'l' that tells the months apart is checked only by Match.
    /// </summary>
    [GrammarRule("JULY")]
    private void mJULY()
    {
        try
        {
            int _type = JULY;
            int _channel = 0;
            int alt42 = 3;
            try
            {
                int LA42_0 = input.LA(1);
                // Lowercase 'j' gives alternative 1 directly.
                if ( (LA42_0 == 'j') )
                {
                    alt42 = 1;
                }
                else if ( (LA42_0 == 'J') )
                {
                    // 'u' after 'J' gives 'Juli' (2), 'U' gives 'JULI' (3).
                    int LA42_2 = input.LA(2);
                    if ( (LA42_2 == 'u') )
                    {
                        alt42 = 2;
                    }
                    else if ( (LA42_2 == 'U') )
                    {
                        alt42 = 3;
                    }
                    else
                    {
                        // Decision 42, state 2, depth 2: 'J' followed by neither 'u' nor 'U'.
                        NoViableAltException nvae_gt42s2 =
                            new NoViableAltException("", 42, 2, input, 2);
                        throw nvae_gt42s2;
                    }
                }
                else
                {
                    // Decision 42, state 0, depth 1: neither 'j' nor 'J'.
                    NoViableAltException nvae_gt42s0 =
                        new NoViableAltException("", 42, 0, input, 1);
                    throw nvae_gt42s0;
                }
            }
            finally 	{
            }
            switch (alt42)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:284:7: 'juli'
                    {
                    // Four characters are consumed; 'jul' at the end of input fails when Match
                    // reaches the end marker.
                    Match("juli");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:285:5: 'Juli'
                    {
                    Match("Juli");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:286:5: 'JULI'
                    {
                    Match("JULI");
                    }
                    break;

            }
            // Recorded after the four characters matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

    /// <summary>
    /// Lexer rule for LAST: 'letztes', 'letzte' and 'letzten', each in lowercase, capitalised and
    /// all-caps form, nine spellings that all produce the same token type. Prediction checks the
    /// six shared letters and then peeks at the seventh to pick the ending.
    /// </summary>
    [GrammarRule("LAST")]
    private void mLAST()
    {
        try
        {
            int _type = LAST;
            int _channel = 0;
            // Alternatives 1 to 3 are 'letztes', 4 to 6 'letzte' and 7 to 9 'letzten', each group
            // ordered lowercase, capitalised, all caps.
            int alt43 = 9;
            try
            {
                int LA43_0 = input.LA(1);
                if ( (LA43_0 == 'l') )
                {
                    // A lowercase 'l' requires every following letter to be lowercase as well.
                    int LA43_1 = input.LA(2);
                    if ( (LA43_1 == 'e') )
                    {
                        int LA43_3 = input.LA(3);
                        if ( (LA43_3 == 't') )
                        {
                            int LA43_6 = input.LA(4);
                            if ( (LA43_6 == 'z') )
                            {
                                int LA43_9 = input.LA(5);
                                if ( (LA43_9 == 't') )
                                {
                                    int LA43_12 = input.LA(6);
                                    if ( (LA43_12 == 'e') )
                                    {
                                        int LA43_15 = input.LA(7);
                                        // 's' gives 'letztes' (1), 'n' gives 'letzten' (7) and
                                        // anything else gives 'letzte' (4) without consuming that
                                        // character. Example: 'letztem' picks 4, consumes 'letzte'
                                        // and leaves the 'm'.
                                        if ( (LA43_15 == 's') )
                                        {
                                            alt43 = 1;
                                        }
                                        else if ( (LA43_15 == 'n') )
                                        {
                                            alt43 = 7;
                                        }
                                        else
                                        {
                                            alt43 = 4;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 43, state 12, depth 6: 'letzt' followed by
                                        // something other than 'e'.
                                        NoViableAltException nvae_gt43s12 =
                                            new NoViableAltException("", 43, 12, input, 6);
                                        throw nvae_gt43s12;
                                    }

                                }
                                else
                                {
                                    // Decision 43, state 9, depth 5: 'letz' followed by something
                                    // other than 't'.
                                    NoViableAltException nvae_gt43s9 =
                                        new NoViableAltException("", 43, 9, input, 5);
                                    throw nvae_gt43s9;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt43s6 =
                                    new NoViableAltException("", 43, 6, input, 4);
                                throw nvae_gt43s6;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt43s3 =
                                new NoViableAltException("", 43, 3, input, 3);
                            throw nvae_gt43s3;
                        }

                    }
                    else
                    {
                        // Decision 43, state 1, depth 2: 'l' followed by anything but a lowercase
                        // 'e'.
                        NoViableAltException nvae_gt43s1 =
                            new NoViableAltException("", 43, 1, input, 2);
                        throw nvae_gt43s1;
                    }

                }
                else if ( (LA43_0 == 'L') )
                {
                    int LA43_2 = input.LA(2);
                    // After 'L', 'e' leads to the capitalised group and 'E' to the all-caps group;
                    // the capitalised group needs the remaining letters lowercase.
                    if ( (LA43_2 == 'e') )
                    {
                        int LA43_4 = input.LA(3);
                        if ( (LA43_4 == 't') )
                        {
                            int LA43_7 = input.LA(4);
                            if ( (LA43_7 == 'z') )
                            {
                                int LA43_10 = input.LA(5);
                                if ( (LA43_10 == 't') )
                                {
                                    int LA43_13 = input.LA(6);
                                    if ( (LA43_13 == 'e') )
                                    {
                                        int LA43_16 = input.LA(7);
                                        // Capitalised endings: 's' gives 2, 'n' gives 8, anything
                                        // else 5. An uppercase 'S' or 'N' counts as anything else,
                                        // so 'LetzteN' yields 'Letzte' and leaves the 'N'.
                                        if ( (LA43_16 == 's') )
                                        {
                                            alt43 = 2;
                                        }
                                        else if ( (LA43_16 == 'n') )
                                        {
                                            alt43 = 8;
                                        }
                                        else
                                        {
                                            alt43 = 5;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 43, state 13, depth 6: 'Letzt' followed by
                                        // something other than a lowercase 'e'.
                                        NoViableAltException nvae_gt43s13 =
                                            new NoViableAltException("", 43, 13, input, 6);
                                        throw nvae_gt43s13;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt43s10 =
                                        new NoViableAltException("", 43, 10, input, 5);
                                    throw nvae_gt43s10;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt43s7 =
                                    new NoViableAltException("", 43, 7, input, 4);
                                throw nvae_gt43s7;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt43s4 =
                                new NoViableAltException("", 43, 4, input, 3);
                            throw nvae_gt43s4;
                        }

                    }
                    else if ( (LA43_2 == 'E') )
                    {
                        int LA43_5 = input.LA(3);
                        if ( (LA43_5 == 'T') )
                        {
                            int LA43_8 = input.LA(4);
                            if ( (LA43_8 == 'Z') )
                            {
                                int LA43_11 = input.LA(5);
                                if ( (LA43_11 == 'T') )
                                {
                                    int LA43_14 = input.LA(6);
                                    if ( (LA43_14 == 'E') )
                                    {
                                        int LA43_17 = input.LA(7);
                                        // All-caps endings: 'S' gives 3, 'N' gives 9, anything
                                        // else 6, so a lowercase 's' after 'LETZTE' also falls to
                                        // 6.
                                        if ( (LA43_17 == 'S') )
                                        {
                                            alt43 = 3;
                                        }
                                        else if ( (LA43_17 == 'N') )
                                        {
                                            alt43 = 9;
                                        }
                                        else
                                        {
                                            alt43 = 6;
                                        }

                                    }
                                    else
                                    {
                                        // Decision 43, state 14, depth 6: 'LETZT' followed by
                                        // something other than 'E'.
                                        NoViableAltException nvae_gt43s14 =
                                            new NoViableAltException("", 43, 14, input, 6);
                                        throw nvae_gt43s14;
                                    }

                                }
                                else
                                {
                                    NoViableAltException nvae_gt43s11 =
                                        new NoViableAltException("", 43, 11, input, 5);
                                    throw nvae_gt43s11;
                                }

                            }
                            else
                            {
                                NoViableAltException nvae_gt43s8 =
                                    new NoViableAltException("", 43, 8, input, 4);
                                throw nvae_gt43s8;
                            }

                        }
                        else
                        {
                            NoViableAltException nvae_gt43s5 =
                                new NoViableAltException("", 43, 5, input, 3);
                            throw nvae_gt43s5;
                        }

                    }
                    else
                    {
                        // Decision 43, state 2, depth 2: 'L' followed by neither 'e' nor 'E'.
                        NoViableAltException nvae_gt43s2 =
                            new NoViableAltException("", 43, 2, input, 2);
                        throw nvae_gt43s2;
                    }

                }
                else
                {
                    // Decision 43, state 0, depth 1: neither 'l' nor 'L' at the current position.
                    NoViableAltException nvae_gt43s0 =
                        new NoViableAltException("", 43, 0, input, 1);
                    throw nvae_gt43s0;
                }
            }
            finally 	{
            }
            // Every character consumed by these Match calls was compared during prediction, so the
            // switch only advances the input by six or seven characters.
            switch (alt43)
            {
                case 1 :
                    // DateReferencesGrammar_DE_DE.g:289:7: 'letztes'
                    {
                    Match("letztes");
                    }
                    break;
                case 2 :
                    // DateReferencesGrammar_DE_DE.g:290:5: 'Letztes'
                    {
                    Match("Letztes");
                    }
                    break;
                case 3 :
                    // DateReferencesGrammar_DE_DE.g:291:5: 'LETZTES'
                    {
                    Match("LETZTES");
                    }
                    break;
                case 4 :
                    // DateReferencesGrammar_DE_DE.g:293:7: 'letzte'
                    {
                    Match("letzte");
                    }
                    break;
                case 5 :
                    // DateReferencesGrammar_DE_DE.g:294:5: 'Letzte'
                    {
                    Match("Letzte");
                    }
                    break;
                case 6 :
                    // DateReferencesGrammar_DE_DE.g:295:5: 'LETZTE'
                    {
                    Match("LETZTE");
                    }
                    break;
                case 7 :
                    // DateReferencesGrammar_DE_DE.g:297:7: 'letzten'
                    {
                    Match("letzten");
                    }
                    break;
                case 8 :
                    // DateReferencesGrammar_DE_DE.g:298:5: 'Letzten'
                    {
                    Match("Letzten");
                    }
                    break;
                case 9 :
                    // DateReferencesGrammar_DE_DE.g:299:5: 'LETZTEN'
                    {
                    Match("LETZTEN");
                    }
                    break;

            }
            // All nine spellings report the same LAST type, so the ending that was matched is not
            // visible in the token type.
            state.type = _type;
            state.channel = _channel;
        }
        finally 	{
        }
    }

}
}
