/*
 * Recognizes German date words for a lexer: each private m-method reads one word (a lateness
 * qualifier, a month, a weekday or its abbreviation, a word for middle, millennium or quarter, or
 * 'oder') and marks the current token with that rule's type. Every method works in two phases.
 * First it peeks at upcoming characters through input.LA, only as deep as needed, to choose which
 * spelling applies, throwing NoViableAltException when none can start there. Then Match consumes
 * the whole chosen literal and checks any characters the peek skipped. Only the listed case forms
 * are accepted, and on success each method writes its token type and the default channel into the
 * shared lexer state.
 */
namespace  Sytato.DataTypes.Date 
{
    using System.CodeDom.Compiler;
    using Antlr.Runtime;
    using IList 		= System.Collections.IList;
    using ArrayList 	= System.Collections.ArrayList;
    using IDictionary	= System.Collections.IDictionary;
    using Hashtable 	= System.Collections.Hashtable;
    using Antlr.Runtime.Tree;
	
	#pragma warning disable 168, 219
	#pragma warning disable 162
	
	internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase {

	    // $ANTLR start "LATE"
    [GrammarRule("LATE")]
    private void mLATE()
    {
        // Recognizes 'spät', 'späte' and 'spätes' in lower, capitalized and all-caps form, nine
        // alternatives in all. The three lengths share a prefix, so the choice needs up to six
        // characters of lookahead, and the longest ending actually present is chosen.
        try
        {
            // The type and channel are captured here but written to state only after the literal
            // has been consumed, so a failed match never publishes this rule's type.
            int _type = LATE;
            // The token goes on the default channel rather than a hidden one.
            int _channel = DefaultTokenChannel;

            // ( 'spät' | 'Spät' | 'SPÄT' | 'späte' | 'Späte' | 'SPÄTE' | 'spätes' | 'Spätes' | 'SPÄTES' )
            int alt9 = 9;
            // Decision 44 is wrapped by DebugEnterDecision and, in the finally clause,
            // DebugExitDecision, so the debug exit is reported even when a NoViableAltException
            // leaves the block.
            try { DebugEnterDecision(44, decisionCanBacktrack[44]);
            // The branches compare Unicode character codes: 115 is 's', 112 'p', 228 'ä', 116 't',
            // 101 'e'; the capital paths use 83 'S', 80 'P', 196 'Ä', 84 'T', 69 'E'. LA only
            // peeks, so no character is consumed during this decision.
            int LA9_0 = input.LA(1);

            // Lowercase path: every character of 'spät' is confirmed before any ending is
            // considered, so a bad stem fails here rather than in Match.
            if ((LA9_0 == 115))
            {
                int LA9_1 = input.LA(2);

                if ((LA9_1 == 112))
                {
                    int LA9_3 = input.LA(3);

                    if ((LA9_3 == 228))
                    {
                        int LA9_5 = input.LA(4);

                        // Once 'spät' is confirmed, only the endings remain to be decided.
                        if ((LA9_5 == 116))
                        {
                            int LA9_7 = input.LA(5);

                            // The fifth character separates the bare form from the e-endings.
                            // Anything other than 'e', including end of input (LA then yields
                            // EOF), selects 'spät'. Example: in 'spät ' the fifth character is a
                            // space, so alt 1 is chosen.
                            if ((LA9_7 == 101))
                            {
                                int LA9_9 = input.LA(6);

                                // The sixth character 's' selects 'spätes', and anything else
                                // selects 'späte'. Example: 'spätere' has 'r' at depth 6, so alt 4
                                // matches only 'späte' and leaves 're' for the next token.
                                if ((LA9_9 == 115))
                                {
                                    alt9 = 7;
                                }
                                else
                                {
                                    alt9 = 4;
                                }
                            }
                            else
                            {
                                alt9 = 1;
                            }
                        }
                        else
                        {
                            // The fourth character is not 't', so no variant can continue. The
                            // last constructor argument, 4, is the lookahead depth of the failed
                            // check and equals the LA(4) just read; 6 is the decision state.
                            NoViableAltException nvae = 
                                new NoViableAltException("", 44, 6, input, 4);

                            // The failure is reported to the debug hooks before it is thrown, so a
                            // listener sees it even if a caller catches the exception.
                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        // The third character is not 'ä'. For example, 'spat' without the umlaut
                        // is rejected here at depth 3.
                        NoViableAltException nvae = 
                            new NoViableAltException("", 44, 3, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 's' followed by anything but 'p' cannot begin this word, and the failure is
                    // reported at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 44, 1, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else if ((LA9_0 == 83))
            {
                // Capital 'S' leads to two subtrees, and the second character alone chooses
                // between them: lowercase 'p' for the capitalized 'Spät...' forms and uppercase
                // 'P' for the all-caps 'SPÄT...' forms.
                int LA9_2 = input.LA(2);

                if ((LA9_2 == 112))
                {
                    int LA9_4 = input.LA(3);

                    if ((LA9_4 == 228))
                    {
                        int LA9_6 = input.LA(4);

                        if ((LA9_6 == 116))
                        {
                            int LA9_8 = input.LA(5);

                            // The ending logic matches the lowercase path: 'e' at depth 5 and 's'
                            // at depth 6 select 'Späte' (alt 5) or 'Spätes' (alt 8), and a non-'e'
                            // falls back to 'Spät' (alt 2).
                            if ((LA9_8 == 101))
                            {
                                int LA9_10 = input.LA(6);

                                if ((LA9_10 == 115))
                                {
                                    alt9 = 8;
                                }
                                else
                                {
                                    alt9 = 5;
                                }
                            }
                            else
                            {
                                alt9 = 2;
                            }
                        }
                        else
                        {
                            // 'Spä' followed by something other than 't' fails at depth 4.
                            NoViableAltException nvae = 
                                new NoViableAltException("", 44, 7, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        // A lowercase 'ä' is required after 'Sp', so 'SpÄt' is rejected here at
                        // depth 3.
                        NoViableAltException nvae = 
                            new NoViableAltException("", 44, 4, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA9_2 == 80))
                {
                    // The all-caps subtree requires 196 'Ä' and then 84 'T', so 'SPät' fails at
                    // depth 3 and mixed-case words are never accepted.
                    int LA9_5 = input.LA(3);

                    if ((LA9_5 == 196))
                    {
                        int LA9_7 = input.LA(4);

                        if ((LA9_7 == 84))
                        {
                            int LA9_9 = input.LA(5);

                            // Depth 5 'E' and depth 6 'S' choose among 'SPÄT', 'SPÄTE' and
                            // 'SPÄTES', falling back to the shorter form in the same way. A
                            // lowercase ending such as 'SPÄTe' therefore yields alt 3 and matches
                            // only 'SPÄT'.
                            if ((LA9_9 == 69))
                            {
                                int LA9_11 = input.LA(6);

                                if ((LA9_11 == 83))
                                {
                                    alt9 = 9;
                                }
                                else
                                {
                                    alt9 = 6;
                                }
                            }
                            else
                            {
                                alt9 = 3;
                            }
                        }
                        else
                        {
                            // 'SPÄ' followed by anything other than 'T' has no viable variant.
                            NoViableAltException nvae = 
                                new NoViableAltException("", 44, 8, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 44, 5, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 'S' followed by neither 'p' nor 'P' cannot start any of the nine forms.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 44, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // The first character is neither 's' nor 'S', so the rule cannot start here at
                // all, reported at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 44, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(44); }
            // Every path of the decision above either assigns alt9 or throws, so the switch always
            // receives one of the nine values set there. Each case number follows the order of the
            // alternatives in the rule comment.
            switch (alt9) 
            {
            	case 1 :
            	    {
            	    	// The prediction has already confirmed all four characters, so Match only
            	    	// consumes them. A fifth character that was peeked at stays in the input.
            	    	Match("spät"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Spät"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("SPÄT"); 

            	    }
            	    break;
            	case 4 :
            	    {
            	    	// Consumes five characters. The sixth, which was peeked at and found not
            	    	// to be 's', remains unconsumed.
            	    	Match("späte"); 

            	    }
            	    break;
            	case 5 :
            	    {
            	    	Match("Späte"); 

            	    }
            	    break;
            	case 6 :
            	    {
            	    	Match("SPÄTE"); 

            	    }
            	    break;
            	case 7 :
            	    {
            	    	Match("spätes"); 

            	    }
            	    break;
            	case 8 :
            	    {
            	    	Match("Spätes"); 

            	    }
            	    break;
            	case 9 :
            	    {
            	    	Match("SPÄTES"); 

            	    }
            	    break;

            }
            // Setting the type in the shared state is what makes the text just consumed a LATE
            // token. It runs only after a Match call has returned normally.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "LATE"

    // $ANTLR start "MAY"
    [GrammarRule("MAY")]
    private void mMAY()
    {
        // Recognizes 'mai', 'Mai' and 'MAI'. The decision looks only as far as needed to tell the
        // forms apart, leaving the remaining letters for Match to verify.
        try
        {
            int _type = MAY;
            int _channel = DefaultTokenChannel;

            // ( 'mai' | 'Mai' | 'MAI' )
            int alt10 = 3;
            try { DebugEnterDecision(45, decisionCanBacktrack[45]);
            // Codes used here: 109 'm', 77 'M', 97 'a', 65 'A'.
            int LA10_0 = input.LA(1);

            if ((LA10_0 == 109))
            {
                // Lowercase 'm' commits to 'mai' without any further check. Input such as 'mo'
                // still selects alt 1, and Match('mai') then throws a mismatch at the second
                // character instead of a NoViableAltException.
                alt10 = 1;
            }
            else if ((LA10_0 == 77))
            {
                // After 'M', the case of the second letter separates 'Mai' from 'MAI'. Mixed input
                // such as 'MAi' selects alt 3 and fails inside Match on the lowercase 'i'.
                int LA10_2 = input.LA(2);

                if ((LA10_2 == 97))
                {
                    alt10 = 2;
                }
                else if ((LA10_2 == 65))
                {
                    alt10 = 3;
                }
                else
                {
                    // 'M' followed by neither 'a' nor 'A' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 45, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // Any first character other than 'm' or 'M' rejects the rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 45, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(45); }
            // Match checks the letters the decision skipped, for example 'ai' after 'm' in alt 1,
            // or the final 'i' in alts 2 and 3.
            switch (alt10) 
            {
            	case 1 :
            	    {
            	    	Match("mai"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Mai"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("MAI"); 

            	    }
            	    break;

            }
            // The MAY type and channel are recorded only after the three characters have been
            // consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MAY"

    // $ANTLR start "MARCH"
    [GrammarRule("MARCH")]
    private void mMARCH()
    {
        // Recognizes 'märz', 'März' and 'MÄRZ'. The umlaut is part of every literal, so spellings
        // with 'ae' or a plain 'a' are not handled by this rule.
        try
        {
            int _type = MARCH;
            int _channel = DefaultTokenChannel;

            // ( 'märz' | 'März' | 'MÄRZ' )
            int alt11 = 3;
            try { DebugEnterDecision(46, decisionCanBacktrack[46]);
            // 109 'm' and 77 'M' separate the lowercase form from the others. After 'M', the case
            // of the umlaut (228 'ä' or 196 'Ä') decides between capitalized and all-caps.
            int LA11_0 = input.LA(1);

            if ((LA11_0 == 109))
            {
                // Lowercase 'm' commits to 'märz' without peeking further, and Match then checks
                // 'ärz'. Example: 'marz' selects alt 1 and fails in Match at the second character.
                alt11 = 1;
            }
            else if ((LA11_0 == 77))
            {
                int LA11_2 = input.LA(2);

                // Unlike mMAY, the second character compared here is the umlaut itself, so 'Marz'
                // never reaches Match.
                if ((LA11_2 == 228))
                {
                    alt11 = 2;
                }
                else if ((LA11_2 == 196))
                {
                    alt11 = 3;
                }
                else
                {
                    // An 'M' not followed by 'ä' or 'Ä' fails at depth 2, which rejects 'Marz' and
                    // 'MARZ'.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 46, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // Input that does not start with 'm' or 'M' is rejected at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 46, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(46); }
            // Each case consumes exactly four characters, and Match verifies the trailing 'rz' or
            // 'RZ'.
            switch (alt11) 
            {
            	case 1 :
            	    {
            	    	Match("märz"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("März"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("MÄRZ"); 

            	    }
            	    break;

            }
            // Publishing MARCH as the token type happens only after the literal has been fully
            // consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MARCH"

    // $ANTLR start "MIDDLE"
    [GrammarRule("MIDDLE")]
    private void mMIDDLE()
    {
        // Recognizes 'mitte' and 'mittleres' in three case forms each. Both words share 'mitt', so
        // the decision reads five characters before they diverge.
        try
        {
            int _type = MIDDLE;
            int _channel = DefaultTokenChannel;

            // ( 'mitte' | 'Mitte' | 'MITTE' | 'mittleres' | 'Mittleres' | 'MITTLERES' )
            int alt12 = 6;
            try { DebugEnterDecision(47, decisionCanBacktrack[47]);
            // Codes used here: 109 'm', 105 'i', 116 't', 101 'e', 108 'l'; capitals 77 'M', 73
            // 'I', 84 'T', 69 'E', 76 'L'.
            int LA12_0 = input.LA(1);

            if ((LA12_0 == 109))
            {
                int LA12_1 = input.LA(2);

                if ((LA12_1 == 105))
                {
                    int LA12_3 = input.LA(3);

                    if ((LA12_3 == 116))
                    {
                        int LA12_5 = input.LA(4);

                        if ((LA12_5 == 116))
                        {
                            int LA12_7 = input.LA(5);

                            // The fifth character chooses: 'e' means 'mitte' and 'l' means
                            // 'mittleres'. Example: 'mittlere' selects alt 4 here, then
                            // Match('mittleres') fails because the input ends without the final
                            // 's'.
                            if ((LA12_7 == 101))
                            {
                                alt12 = 1;
                            }
                            else if ((LA12_7 == 108))
                            {
                                alt12 = 4;
                            }
                            else
                            {
                                // 'mitt' followed by anything else, including end of input, has no
                                // viable variant, and the failure is reported at depth 5.
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 47, 9, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            // Each earlier break in the shared prefix throws with its own state
                            // number and the depth of the LA call that failed (4, 3 or 2).
                            NoViableAltException nvae = 
                                new NoViableAltException("", 47, 6, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 47, 3, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 47, 1, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else if ((LA12_0 == 77))
            {
                // After 'M', lowercase 'i' leads to the capitalized forms and uppercase 'I' to the
                // all-caps forms.
                int LA12_2 = input.LA(2);

                if ((LA12_2 == 105))
                {
                    int LA12_4 = input.LA(3);

                    if ((LA12_4 == 116))
                    {
                        int LA12_6 = input.LA(4);

                        if ((LA12_6 == 116))
                        {
                            int LA12_8 = input.LA(5);

                            // The fifth character splits the capitalized forms the same way: 'e'
                            // gives 'Mitte' (alt 2) and 'l' gives 'Mittleres' (alt 5).
                            if ((LA12_8 == 101))
                            {
                                alt12 = 2;
                            }
                            else if ((LA12_8 == 108))
                            {
                                alt12 = 5;
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 47, 10, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 47, 7, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 47, 4, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA12_2 == 73))
                {
                    // The all-caps path requires 'T', 'T' and then 'E' or 'L'. For example,
                    // 'MITte' fails at depth 4 because 't' is not 84.
                    int LA12_5 = input.LA(3);

                    if ((LA12_5 == 84))
                    {
                        int LA12_7 = input.LA(4);

                        if ((LA12_7 == 84))
                        {
                            int LA12_9 = input.LA(5);

                            // 69 'E' selects 'MITTE' (alt 3) and 76 'L' selects 'MITTLERES' (alt
                            // 6).
                            if ((LA12_9 == 69))
                            {
                                alt12 = 3;
                            }
                            else if ((LA12_9 == 76))
                            {
                                alt12 = 6;
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 47, 11, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 47, 8, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 47, 5, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 'M' followed by neither 'i' nor 'I' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 47, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // Input that does not start with 'm' or 'M' is rejected at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 47, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(47); }
            // The decision has already confirmed the first five characters. Match consumes those
            // and still checks the tail, for example 'eres' in the 'mittleres' forms.
            switch (alt12) 
            {
            	case 1 :
            	    {
            	    	Match("mitte"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Mitte"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("MITTE"); 

            	    }
            	    break;
            	case 4 :
            	    {
            	    	Match("mittleres"); 

            	    }
            	    break;
            	case 5 :
            	    {
            	    	Match("Mittleres"); 

            	    }
            	    break;
            	case 6 :
            	    {
            	    	Match("MITTLERES"); 

            	    }
            	    break;

            }
            // MIDDLE is published as the token type only after the literal has matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MIDDLE"

    // $ANTLR start "MILLENNIUM"
    [GrammarRule("MILLENNIUM")]
    private void mMILLENNIUM()
    {
        // Recognizes abbreviations and full forms of the millennium word: 'jt.', 'jtsd.' and
        // 'jahrtausend' with or without a final 's', across three case styles, twelve alternatives
        // in all. The styles are not uniform: the lowercase and capitalized abbreviations end in a
        // period, but the all-caps 'JT' and 'JTSD' have none.
        try
        {
            int _type = MILLENNIUM;
            int _channel = DefaultTokenChannel;

            // ( 'jt.' | 'Jt.' | 'JT' | 'jtsd.' | 'Jtsd.' | 'JTSD' | 'Jahrtausend' | 'JAHRTAUSEND' | 'jahrtausend' | 'Jahrtausends' | 'JAHRTAUSENDS' | 'jahrtausends' )
            int alt13 = 12;
            try { DebugEnterDecision(48, decisionCanBacktrack[48]);
            // Codes used here: 106 'j', 74 'J', 116 't', 84 'T', 46 '.', 115 's', 83 'S', 97 'a',
            // 65 'A'. The deeper checks follow the letters of 'jahrtausend' in the matching case.
            int LA13_0 = input.LA(1);

            if ((LA13_0 == 106))
            {
                int LA13_1 = input.LA(2);

                // After 'jt', the third character alone separates 'jt.' (46) from 'jtsd.' (115).
                // The 'd.' after the 's' is left for Match to verify.
                if ((LA13_1 == 116))
                {
                    int LA13_3 = input.LA(3);

                    if ((LA13_3 == 46))
                    {
                        alt13 = 1;
                    }
                    else if ((LA13_3 == 115))
                    {
                        // Example: 'jtsx' selects alt 4 here, and Match('jtsd.') then throws at
                        // the fourth character.
                        alt13 = 4;
                    }
                    else
                    {
                        // 'jt' followed by anything but '.' or 's' is rejected at depth 3, so a
                        // bare 'jt' without the period is not accepted in lowercase.
                        NoViableAltException nvae = 
                            new NoViableAltException("", 48, 3, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA13_1 == 97))
                {
                    // 'ja' starts the long form. Every letter up to the end of 'jahrtausend' is
                    // checked, and the twelfth character then decides whether a genitive 's'
                    // follows.
                    int LA13_4 = input.LA(3);

                    if ((LA13_4 == 104))
                    {
                        int LA13_5 = input.LA(4);

                        if ((LA13_5 == 114))
                        {
                            int LA13_6 = input.LA(5);

                            if ((LA13_6 == 116))
                            {
                                int LA13_7 = input.LA(6);

                                if ((LA13_7 == 97))
                                {
                                    int LA13_8 = input.LA(7);

                                    if ((LA13_8 == 117))
                                    {
                                        int LA13_9 = input.LA(8);

                                        if ((LA13_9 == 115))
                                        {
                                            int LA13_10 = input.LA(9);

                                            if ((LA13_10 == 101))
                                            {
                                                int LA13_11 = input.LA(10);

                                                if ((LA13_11 == 110))
                                                {
                                                    int LA13_12 = input.LA(11);

                                                    if ((LA13_12 == 100))
                                                    {
                                                        int LA13_13 = input.LA(12);

                                                        // A twelfth character 's' gives 'jahrtausends'.
                                                        // Anything else, including end of input, gives
                                                        // 'jahrtausend'. Example: 'jahrtausende' has 'e' at
                                                        // depth 12, so alt 9 matches eleven characters and
                                                        // leaves the 'e'.
                                                        if ((LA13_13 == 115))
                                                        {
                                                            alt13 = 12;
                                                        }
                                                        else
                                                        {
                                                            alt13 = 9;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A break inside 'jahrtausend' throws with the depth
                                                        // of the first wrong letter. The state numbers from
                                                        // 36 down to 11 record how far the prefix got.
                                                        NoViableAltException nvae = 
                                                            new NoViableAltException("", 48, 36, input, 11);

                                                        DebugRecognitionException(nvae);
                                                        throw nvae;
                                                    }
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = 
                                                        new NoViableAltException("", 48, 33, input, 10);

                                                    DebugRecognitionException(nvae);
                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = 
                                                    new NoViableAltException("", 48, 30, input, 9);

                                                DebugRecognitionException(nvae);
                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = 
                                                new NoViableAltException("", 48, 27, input, 8);

                                            DebugRecognitionException(nvae);
                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 48, 24, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 48, 21, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 48, 18, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 48, 11, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 48, 4, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 'j' followed by neither 't' nor 'a' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 48, 1, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else if ((LA13_0 == 74))
            {
                // 'J' opens four paths: 't' for 'Jt.' or 'Jtsd.', 'a' for 'Jahrtausend' with or
                // without 's', 'T' for 'JT' or 'JTSD', and 'A' for the all-caps long forms.
                int LA13_2 = input.LA(2);

                if ((LA13_2 == 116))
                {
                    int LA13_4 = input.LA(3);

                    // As in lowercase, the third character is '.' for 'Jt.' (alt 2) or 's' for
                    // 'Jtsd.' (alt 5).
                    if ((LA13_4 == 46))
                    {
                        alt13 = 2;
                    }
                    else if ((LA13_4 == 115))
                    {
                        alt13 = 5;
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 48, 5, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA13_2 == 97))
                {
                    int LA13_5 = input.LA(3);

                    if ((LA13_5 == 104))
                    {
                        int LA13_6 = input.LA(4);

                        if ((LA13_6 == 114))
                        {
                            int LA13_7 = input.LA(5);

                            if ((LA13_7 == 116))
                            {
                                int LA13_8 = input.LA(6);

                                if ((LA13_8 == 97))
                                {
                                    int LA13_9 = input.LA(7);

                                    if ((LA13_9 == 117))
                                    {
                                        int LA13_10 = input.LA(8);

                                        if ((LA13_10 == 115))
                                        {
                                            int LA13_11 = input.LA(9);

                                            if ((LA13_11 == 101))
                                            {
                                                int LA13_12 = input.LA(10);

                                                if ((LA13_12 == 110))
                                                {
                                                    int LA13_13 = input.LA(11);

                                                    if ((LA13_13 == 100))
                                                    {
                                                        int LA13_14 = input.LA(12);

                                                        // A twelfth character 's' selects 'Jahrtausends'
                                                        // (alt 10), otherwise 'Jahrtausend' (alt 7).
                                                        if ((LA13_14 == 115))
                                                        {
                                                            alt13 = 10;
                                                        }
                                                        else
                                                        {
                                                            alt13 = 7;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        NoViableAltException nvae = 
                                                            new NoViableAltException("", 48, 37, input, 11);

                                                        DebugRecognitionException(nvae);
                                                        throw nvae;
                                                    }
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = 
                                                        new NoViableAltException("", 48, 34, input, 10);

                                                    DebugRecognitionException(nvae);
                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = 
                                                    new NoViableAltException("", 48, 31, input, 9);

                                                DebugRecognitionException(nvae);
                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = 
                                                new NoViableAltException("", 48, 28, input, 8);

                                            DebugRecognitionException(nvae);
                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 48, 25, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 48, 22, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 48, 19, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 48, 16, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 48, 7, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA13_2 == 84))
                {
                    // After 'JT', this decision cannot fail. 'S' as the third character selects
                    // 'JTSD', and every other character, including end of input, selects the
                    // two-letter 'JT'. So 'JTX' yields this token for 'JT' and leaves the 'X'.
                    int LA13_6 = input.LA(3);

                    if ((LA13_6 == 83))
                    {
                        // Example: 'JTSA' selects alt 6, and Match('JTSD') then fails on the 'A'.
                        alt13 = 6;
                    }
                    else
                    {
                        alt13 = 3;
                    }
                }
                else if ((LA13_2 == 65))
                {
                    // The all-caps long form checks every letter of 'JAHRTAUSEND' and then looks
                    // for 'S' at depth 12.
                    int LA13_7 = input.LA(3);

                    if ((LA13_7 == 72))
                    {
                        int LA13_8 = input.LA(4);

                        if ((LA13_8 == 82))
                        {
                            int LA13_9 = input.LA(5);

                            if ((LA13_9 == 84))
                            {
                                int LA13_10 = input.LA(6);

                                if ((LA13_10 == 65))
                                {
                                    int LA13_11 = input.LA(7);

                                    if ((LA13_11 == 85))
                                    {
                                        int LA13_12 = input.LA(8);

                                        if ((LA13_12 == 83))
                                        {
                                            int LA13_13 = input.LA(9);

                                            if ((LA13_13 == 69))
                                            {
                                                int LA13_14 = input.LA(10);

                                                if ((LA13_14 == 78))
                                                {
                                                    int LA13_15 = input.LA(11);

                                                    if ((LA13_15 == 68))
                                                    {
                                                        int LA13_16 = input.LA(12);

                                                        // 83 'S' at depth 12 gives 'JAHRTAUSENDS' (alt 11),
                                                        // otherwise 'JAHRTAUSEND' (alt 8). A lowercase 's'
                                                        // there falls back to alt 8.
                                                        if ((LA13_16 == 83))
                                                        {
                                                            alt13 = 11;
                                                        }
                                                        else
                                                        {
                                                            alt13 = 8;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        NoViableAltException nvae = 
                                                            new NoViableAltException("", 48, 38, input, 11);

                                                        DebugRecognitionException(nvae);
                                                        throw nvae;
                                                    }
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = 
                                                        new NoViableAltException("", 48, 35, input, 10);

                                                    DebugRecognitionException(nvae);
                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = 
                                                    new NoViableAltException("", 48, 32, input, 9);

                                                DebugRecognitionException(nvae);
                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = 
                                                new NoViableAltException("", 48, 29, input, 8);

                                            DebugRecognitionException(nvae);
                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 48, 26, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 48, 23, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 48, 20, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 48, 17, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 48, 8, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 'J' followed by a letter other than 't', 'a', 'T' or 'A' fails at depth 2.
                    // Mixed forms such as 'JAhrtausend' are therefore rejected further down, not
                    // here.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 48, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // A first character other than 'j' or 'J' rejects this rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 48, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(48); }
            // Case numbers follow the order of the alternatives in the rule comment, not case or
            // length. The values assigned above (for example 12 for 'jahrtausends' and 9 for
            // 'jahrtausend') must stay in step with these cases.
            switch (alt13) 
            {
            	case 1 :
            	    {
            	    	// The period is part of the literal and is consumed together with the
            	    	// letters.
            	    	Match("jt."); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Jt."); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	// Only two characters are consumed, so the text after 'JT' remains for the
            	    	// next token.
            	    	Match("JT"); 

            	    }
            	    break;
            	case 4 :
            	    {
            	    	Match("jtsd."); 

            	    }
            	    break;
            	case 5 :
            	    {
            	    	Match("Jtsd."); 

            	    }
            	    break;
            	case 6 :
            	    {
            	    	Match("JTSD"); 

            	    }
            	    break;
            	case 7 :
            	    {
            	    	Match("Jahrtausend"); 

            	    }
            	    break;
            	case 8 :
            	    {
            	    	Match("JAHRTAUSEND"); 

            	    }
            	    break;
            	case 9 :
            	    {
            	    	Match("jahrtausend"); 

            	    }
            	    break;
            	case 10 :
            	    {
            	    	Match("Jahrtausends"); 

            	    }
            	    break;
            	case 11 :
            	    {
            	    	Match("JAHRTAUSENDS"); 

            	    }
            	    break;
            	case 12 :
            	    {
            	    	Match("jahrtausends"); 

            	    }
            	    break;

            }
            // MILLENNIUM becomes the token type only after one of the twelve literals has been
            // consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MILLENNIUM"

    // $ANTLR start "MON"
    [GrammarRule("MON")]
    private void mMON()
    {
        // Recognizes the two-letter abbreviation 'mo' in three case forms. It consumes only two
        // characters and does not look past them, so nothing in this method tells 'mo' apart from
        // a longer word that starts with it.
        try
        {
            int _type = MON;
            int _channel = DefaultTokenChannel;

            // ( 'mo' | 'Mo' | 'MO' )
            int alt14 = 3;
            try { DebugEnterDecision(49, decisionCanBacktrack[49]);
            // Codes used here: 109 'm', 77 'M', 111 'o', 79 'O'.
            int LA14_0 = input.LA(1);

            if ((LA14_0 == 109))
            {
                // Lowercase 'm' commits at once, and Match('mo') then checks the 'o'.
                alt14 = 1;
            }
            else if ((LA14_0 == 77))
            {
                // The case of the second letter chooses 'Mo' or 'MO'. 'Ma' fails here at depth 2.
                int LA14_2 = input.LA(2);

                if ((LA14_2 == 111))
                {
                    alt14 = 2;
                }
                else if ((LA14_2 == 79))
                {
                    alt14 = 3;
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 49, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // A first character other than 'm' or 'M' rejects the rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 49, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(49); }
            // Each case consumes exactly two characters.
            switch (alt14) 
            {
            	case 1 :
            	    {
            	    	Match("mo"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Mo"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("MO"); 

            	    }
            	    break;

            }
            // MON is published only after both characters have been consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MON"

    // $ANTLR start "MONDAY"
    [GrammarRule("MONDAY")]
    private void mMONDAY()
    {
        // Recognizes 'montag' in three case forms. The decision is two characters deep, exactly as
        // in mMON, because the case of the first two letters already fixes the variant; Match
        // checks the remaining 'ntag'.
        try
        {
            int _type = MONDAY;
            int _channel = DefaultTokenChannel;

            // ( 'montag' | 'Montag' | 'MONTAG' )
            int alt15 = 3;
            try { DebugEnterDecision(50, decisionCanBacktrack[50]);
            int LA15_0 = input.LA(1);

            if ((LA15_0 == 109))
            {
                // Example: 'monat' selects alt 1, and Match('montag') throws at the fourth
                // character.
                alt15 = 1;
            }
            else if ((LA15_0 == 77))
            {
                // 'MOntag' selects alt 3 and then fails inside Match on the lowercase 'n', so
                // mixed forms are rejected.
                int LA15_2 = input.LA(2);

                if ((LA15_2 == 111))
                {
                    alt15 = 2;
                }
                else if ((LA15_2 == 79))
                {
                    alt15 = 3;
                }
                else
                {
                    // 'M' followed by neither 'o' nor 'O' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 50, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                NoViableAltException nvae = 
                    new NoViableAltException("", 50, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(50); }
            // Match consumes all six characters and verifies the four that were not peeked at.
            switch (alt15) 
            {
            	case 1 :
            	    {
            	    	Match("montag"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Montag"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("MONTAG"); 

            	    }
            	    break;

            }
            // MONDAY is set as the token type only after a full match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "MONDAY"

    // $ANTLR start "NOVEMBER"
    [GrammarRule("NOVEMBER")]
    private void mNOVEMBER()
    {
        // Recognizes 'november', 'November' and 'NOVEMBER'. Two characters of lookahead fix the
        // variant, and Match checks the other six.
        try
        {
            int _type = NOVEMBER;
            int _channel = DefaultTokenChannel;

            // ( 'november' | 'November' | 'NOVEMBER' )
            int alt16 = 3;
            try { DebugEnterDecision(51, decisionCanBacktrack[51]);
            // Codes used here: 110 'n', 78 'N', 111 'o', 79 'O'.
            int LA16_0 = input.LA(1);

            if ((LA16_0 == 110))
            {
                // Lowercase 'n' commits immediately. A wrong later letter surfaces as a mismatch
                // from Match, not as a NoViableAltException.
                alt16 = 1;
            }
            else if ((LA16_0 == 78))
            {
                int LA16_2 = input.LA(2);

                if ((LA16_2 == 111))
                {
                    alt16 = 2;
                }
                else if ((LA16_2 == 79))
                {
                    alt16 = 3;
                }
                else
                {
                    // 'N' with neither 'o' nor 'O' next fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 51, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // A first character other than 'n' or 'N' rejects the rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 51, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(51); }
            // Each literal is eight characters long and is consumed in full.
            switch (alt16) 
            {
            	case 1 :
            	    {
            	    	Match("november"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("November"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("NOVEMBER"); 

            	    }
            	    break;

            }
            // NOVEMBER becomes the token type only after the whole word has matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "NOVEMBER"

    // $ANTLR start "NOV"
    [GrammarRule("NOV")]
    private void mNOV()
    {
        // Recognizes the abbreviation 'nov' in three case forms, using the same two-character
        // decision as mNOVEMBER. No trailing period is part of these literals.
        try
        {
            int _type = NOV;
            int _channel = DefaultTokenChannel;

            // ( 'nov' | 'Nov' | 'NOV' )
            int alt17 = 3;
            try { DebugEnterDecision(52, decisionCanBacktrack[52]);
            int LA17_0 = input.LA(1);

            if ((LA17_0 == 110))
            {
                // Example: 'nox' still selects alt 1, and the mismatch appears in Match at the
                // third character.
                alt17 = 1;
            }
            else if ((LA17_0 == 78))
            {
                int LA17_2 = input.LA(2);

                if ((LA17_2 == 111))
                {
                    alt17 = 2;
                }
                else if ((LA17_2 == 79))
                {
                    alt17 = 3;
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 52, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                NoViableAltException nvae = 
                    new NoViableAltException("", 52, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(52); }
            // Each case consumes three characters and leaves what follows untouched.
            switch (alt17) 
            {
            	case 1 :
            	    {
            	    	Match("nov"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Nov"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("NOV"); 

            	    }
            	    break;

            }
            // NOV is recorded as the token type only after the three characters have matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "NOV"

    // $ANTLR start "OCTOBER"
    [GrammarRule("OCTOBER")]
    private void mOCTOBER()
    {
        // Recognizes 'oktober', 'Oktober' and 'OKTOBER', spelled with a 'k'.
        try
        {
            int _type = OCTOBER;
            int _channel = DefaultTokenChannel;

            // ( 'oktober' | 'Oktober' | 'OKTOBER' )
            int alt18 = 3;
            try { DebugEnterDecision(53, decisionCanBacktrack[53]);
            // Codes used here: 111 'o', 79 'O', 107 'k', 75 'K'.
            int LA18_0 = input.LA(1);

            if ((LA18_0 == 111))
            {
                // Lowercase 'o' commits to 'oktober' without checking further, so 'october' fails
                // inside Match at its second character.
                alt18 = 1;
            }
            else if ((LA18_0 == 79))
            {
                // After 'O', the case of the 'k' chooses between 'Oktober' and 'OKTOBER'.
                // 'October' fails here at depth 2.
                int LA18_2 = input.LA(2);

                if ((LA18_2 == 107))
                {
                    alt18 = 2;
                }
                else if ((LA18_2 == 75))
                {
                    alt18 = 3;
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 53, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // A first character other than 'o' or 'O' rejects the rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 53, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(53); }
            // Match verifies the letters after the first two and consumes all seven.
            switch (alt18) 
            {
            	case 1 :
            	    {
            	    	Match("oktober"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Oktober"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("OKTOBER"); 

            	    }
            	    break;

            }
            // OCTOBER is set as the token type only after a full match.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "OCTOBER"

    // $ANTLR start "OCT"
    [GrammarRule("OCT")]
    private void mOCT()
    {
        // Recognizes the abbreviation 'okt' in three case forms. The decision has the same shape
        // as in mOCTOBER, and only the literals are shorter.
        try
        {
            int _type = OCT;
            int _channel = DefaultTokenChannel;

            // ( 'okt' | 'Okt' | 'OKT' )
            int alt19 = 3;
            try { DebugEnterDecision(54, decisionCanBacktrack[54]);
            int LA19_0 = input.LA(1);

            if ((LA19_0 == 111))
            {
                // Lowercase 'o' commits at once, and Match('okt') checks the 'k' and 't'.
                alt19 = 1;
            }
            else if ((LA19_0 == 79))
            {
                int LA19_2 = input.LA(2);

                if ((LA19_2 == 107))
                {
                    alt19 = 2;
                }
                else if ((LA19_2 == 75))
                {
                    alt19 = 3;
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 54, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // Input that does not start with 'o' or 'O' is rejected at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 54, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(54); }
            // Each case consumes exactly three characters, with no trailing period.
            switch (alt19) 
            {
            	case 1 :
            	    {
            	    	Match("okt"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Okt"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("OKT"); 

            	    }
            	    break;

            }
            // OCT is published only after the three characters have been consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "OCT"

    // $ANTLR start "OR"
    [GrammarRule("OR")]
    private void mOR()
    {
        // Recognizes 'oder', 'Oder' and 'ODER'.
        try
        {
            int _type = OR;
            int _channel = DefaultTokenChannel;

            // ( 'oder' | 'Oder' | 'ODER' )
            int alt20 = 3;
            try { DebugEnterDecision(55, decisionCanBacktrack[55]);
            // Codes used here: 111 'o', 79 'O', 100 'd', 68 'D'.
            int LA20_0 = input.LA(1);

            if ((LA20_0 == 111))
            {
                // 'o' commits to 'oder' even though the 'okt' words also begin with 'o'. This
                // method chooses only among its own spellings, so 'okt' reaching it fails in
                // Match.
                alt20 = 1;
            }
            else if ((LA20_0 == 79))
            {
                // After 'O', the case of the 'd' decides between 'Oder' and 'ODER'.
                int LA20_2 = input.LA(2);

                if ((LA20_2 == 100))
                {
                    alt20 = 2;
                }
                else if ((LA20_2 == 68))
                {
                    alt20 = 3;
                }
                else
                {
                    // 'O' followed by neither 'd' nor 'D' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 55, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                NoViableAltException nvae = 
                    new NoViableAltException("", 55, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(55); }
            // Match consumes four characters and checks the 'er' or 'ER'.
            switch (alt20) 
            {
            	case 1 :
            	    {
            	    	Match("oder"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Oder"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("ODER"); 

            	    }
            	    break;

            }
            // OR becomes the token type only after the word has matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "OR"

    // $ANTLR start "QUARTER"
    [GrammarRule("QUARTER")]
    private void mQUARTER()
    {
        // Recognizes 'quartal' and its endings 's', 'e' and 'en', each in lower, capitalized and
        // all-caps form, twelve alternatives in all. The decision reads the shared seven-letter
        // stem and up to two more characters, then picks the longest ending present.
        try
        {
            int _type = QUARTER;
            int _channel = DefaultTokenChannel;

            // ( 'quartal' | 'Quartal' | 'QUARTAL' | 'quartals' | 'Quartals' | 'QUARTALS' | 'quartale' | 'Quartale' | 'QUARTALE' | 'quartalen' | 'Quartalen' | 'QUARTALEN' )
            int alt21 = 12;
            try { DebugEnterDecision(56, decisionCanBacktrack[56]);
            // Codes used here: 113 'q', 81 'Q', 117 'u', 85 'U', 97 'a', 65 'A', 114 'r', 82 'R',
            // 116 't', 84 'T', 108 'l', 76 'L', 101 'e', 69 'E', 115 's', 83 'S', 110 'n', 78 'N'.
            int LA21_0 = input.LA(1);

            if ((LA21_0 == 113))
            {
                int LA21_1 = input.LA(2);

                if ((LA21_1 == 117))
                {
                    int LA21_3 = input.LA(3);

                    if ((LA21_3 == 97))
                    {
                        int LA21_5 = input.LA(4);

                        if ((LA21_5 == 114))
                        {
                            int LA21_7 = input.LA(5);

                            if ((LA21_7 == 116))
                            {
                                int LA21_9 = input.LA(6);

                                if ((LA21_9 == 97))
                                {
                                    int LA21_11 = input.LA(7);

                                    if ((LA21_11 == 108))
                                    {
                                        // The eighth character picks the ending: 'e' needs one
                                        // more look, 's' gives 'quartals', and anything else gives
                                        // the bare 'quartal'.
                                        int LA21_13 = input.LA(8);

                                        if ((LA21_13 == 101))
                                        {
                                            int LA21_15 = input.LA(9);

                                            // A ninth character 'n' gives 'quartalen', otherwise
                                            // 'quartale'. Example: 'quartalende' selects alt 10
                                            // and leaves 'de' for the next token.
                                            if ((LA21_15 == 110))
                                            {
                                                alt21 = 10;
                                            }
                                            else
                                            {
                                                alt21 = 7;
                                            }
                                        }
                                        else if ((LA21_13 == 115))
                                        {
                                            alt21 = 4;
                                        }
                                        else
                                        {
                                            // Example: 'quartal.' has '.' at depth 8, so alt 1
                                            // matches seven characters and leaves the period.
                                            alt21 = 1;
                                        }
                                    }
                                    else
                                    {
                                        // A broken stem such as 'quartil' fails at depth 7; each
                                        // earlier state reports the depth of the first wrong
                                        // letter.
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 56, 15, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 56, 12, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 56, 9, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 56, 6, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 56, 3, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 56, 1, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else if ((LA21_0 == 81))
            {
                // 'Q' splits on the case of the second letter: 'u' for the capitalized
                // 'Quartal...' forms and 'U' for all caps.
                int LA21_2 = input.LA(2);

                if ((LA21_2 == 117))
                {
                    int LA21_4 = input.LA(3);

                    if ((LA21_4 == 97))
                    {
                        int LA21_6 = input.LA(4);

                        if ((LA21_6 == 114))
                        {
                            int LA21_8 = input.LA(5);

                            if ((LA21_8 == 116))
                            {
                                int LA21_10 = input.LA(6);

                                if ((LA21_10 == 97))
                                {
                                    int LA21_12 = input.LA(7);

                                    if ((LA21_12 == 108))
                                    {
                                        int LA21_14 = input.LA(8);

                                        // The capitalized forms use the same ending choice,
                                        // producing alts 2, 5, 8 and 11.
                                        if ((LA21_14 == 101))
                                        {
                                            int LA21_16 = input.LA(9);

                                            if ((LA21_16 == 110))
                                            {
                                                alt21 = 11;
                                            }
                                            else
                                            {
                                                alt21 = 8;
                                            }
                                        }
                                        else if ((LA21_14 == 115))
                                        {
                                            alt21 = 5;
                                        }
                                        else
                                        {
                                            alt21 = 2;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 56, 16, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 56, 13, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 56, 10, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 56, 7, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 56, 4, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else if ((LA21_2 == 85))
                {
                    // The all-caps stem must be uppercase throughout. For example, 'QUartal' fails
                    // at depth 3.
                    int LA21_5 = input.LA(3);

                    if ((LA21_5 == 65))
                    {
                        int LA21_7 = input.LA(4);

                        if ((LA21_7 == 82))
                        {
                            int LA21_9 = input.LA(5);

                            if ((LA21_9 == 84))
                            {
                                int LA21_11 = input.LA(6);

                                if ((LA21_11 == 65))
                                {
                                    int LA21_13 = input.LA(7);

                                    if ((LA21_13 == 76))
                                    {
                                        int LA21_15 = input.LA(8);

                                        // All-caps endings look for 'E', 'S' and 'N'. A lowercase
                                        // ending such as 'QUARTALs' falls through to alt 3 and
                                        // matches only 'QUARTAL'.
                                        if ((LA21_15 == 69))
                                        {
                                            int LA21_17 = input.LA(9);

                                            if ((LA21_17 == 78))
                                            {
                                                alt21 = 12;
                                            }
                                            else
                                            {
                                                alt21 = 9;
                                            }
                                        }
                                        else if ((LA21_15 == 83))
                                        {
                                            alt21 = 6;
                                        }
                                        else
                                        {
                                            alt21 = 3;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = 
                                            new NoViableAltException("", 56, 17, input, 7);

                                        DebugRecognitionException(nvae);
                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = 
                                        new NoViableAltException("", 56, 14, input, 6);

                                    DebugRecognitionException(nvae);
                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = 
                                    new NoViableAltException("", 56, 11, input, 5);

                                DebugRecognitionException(nvae);
                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = 
                                new NoViableAltException("", 56, 8, input, 4);

                            DebugRecognitionException(nvae);
                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = 
                            new NoViableAltException("", 56, 5, input, 3);

                        DebugRecognitionException(nvae);
                        throw nvae;
                    }
                }
                else
                {
                    // 'Q' followed by neither 'u' nor 'U' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 56, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // Input that does not start with 'q' or 'Q' is rejected at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 56, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(56); }
            // Every character of the chosen literal was already confirmed by the decision above,
            // so Match here only consumes.
            switch (alt21) 
            {
            	case 1 :
            	    {
            	    	Match("quartal"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Quartal"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("QUARTAL"); 

            	    }
            	    break;
            	case 4 :
            	    {
            	    	Match("quartals"); 

            	    }
            	    break;
            	case 5 :
            	    {
            	    	Match("Quartals"); 

            	    }
            	    break;
            	case 6 :
            	    {
            	    	Match("QUARTALS"); 

            	    }
            	    break;
            	case 7 :
            	    {
            	    	Match("quartale"); 

            	    }
            	    break;
            	case 8 :
            	    {
            	    	Match("Quartale"); 

            	    }
            	    break;
            	case 9 :
            	    {
            	    	Match("QUARTALE"); 

            	    }
            	    break;
            	case 10 :
            	    {
            	    	Match("quartalen"); 

            	    }
            	    break;
            	case 11 :
            	    {
            	    	Match("Quartalen"); 

            	    }
            	    break;
            	case 12 :
            	    {
            	    	Match("QUARTALEN"); 

            	    }
            	    break;

            }
            // QUARTER becomes the token type only after one of the twelve literals has been
            // consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "QUARTER"

    // $ANTLR start "SAT"
    [GrammarRule("SAT")]
    private void mSAT()
    {
        // Recognizes the two-letter abbreviation 'sa' in three case forms. It consumes two
        // characters and does not examine what follows.
        try
        {
            int _type = SAT;
            int _channel = DefaultTokenChannel;

            // ( 'sa' | 'Sa' | 'SA' )
            int alt22 = 3;
            try { DebugEnterDecision(57, decisionCanBacktrack[57]);
            // Codes used here: 115 's', 83 'S', 97 'a', 65 'A'.
            int LA22_0 = input.LA(1);

            // Lowercase 's' commits at once, and Match('sa') then verifies the 'a', so 'so' fails
            // inside Match.
            if ((LA22_0 == 115))
            {
                alt22 = 1;
            }
            else if ((LA22_0 == 83))
            {
                // After 'S', the case of the 'a' chooses 'Sa' or 'SA'.
                int LA22_2 = input.LA(2);

                if ((LA22_2 == 97))
                {
                    alt22 = 2;
                }
                else if ((LA22_2 == 65))
                {
                    alt22 = 3;
                }
                else
                {
                    NoViableAltException nvae = 
                        new NoViableAltException("", 57, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                // A first character other than 's' or 'S' rejects the rule at depth 1.
                NoViableAltException nvae = 
                    new NoViableAltException("", 57, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(57); }
            // Each case consumes exactly two characters.
            switch (alt22) 
            {
            	case 1 :
            	    {
            	    	Match("sa"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Sa"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("SA"); 

            	    }
            	    break;

            }
            // SAT is recorded only after both characters have matched.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "SAT"

    // $ANTLR start "SATURDAY"
    [GrammarRule("SATURDAY")]
    private void mSATURDAY()
    {
        // Recognizes 'samstag' in three case forms, using the same two-character decision as mSAT.
        // Match checks the remaining 'mstag' afterwards.
        try
        {
            int _type = SATURDAY;
            int _channel = DefaultTokenChannel;

            // ( 'samstag' | 'Samstag' | 'SAMSTAG' )
            int alt23 = 3;
            try { DebugEnterDecision(58, decisionCanBacktrack[58]);
            int LA23_0 = input.LA(1);

            if ((LA23_0 == 115))
            {
                // Example: 'sams' followed by a space selects alt 1, and Match('samstag') fails at
                // the fifth character.
                alt23 = 1;
            }
            else if ((LA23_0 == 83))
            {
                // After 'S', the case of the second letter decides between 'Samstag' and
                // 'SAMSTAG'. 'SAmstag' selects alt 3 and fails inside Match.
                int LA23_2 = input.LA(2);

                if ((LA23_2 == 97))
                {
                    alt23 = 2;
                }
                else if ((LA23_2 == 65))
                {
                    alt23 = 3;
                }
                else
                {
                    // 'S' followed by neither 'a' nor 'A' fails at depth 2.
                    NoViableAltException nvae = 
                        new NoViableAltException("", 58, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else
            {
                NoViableAltException nvae = 
                    new NoViableAltException("", 58, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            } finally { DebugExitDecision(58); }
            // Match consumes all seven characters of the chosen spelling.
            switch (alt23) 
            {
            	case 1 :
            	    {
            	    	Match("samstag"); 

            	    }
            	    break;
            	case 2 :
            	    {
            	    	Match("Samstag"); 

            	    }
            	    break;
            	case 3 :
            	    {
            	    	Match("SAMSTAG"); 

            	    }
            	    break;

            }
            // SATURDAY becomes the token type only after the full word has been consumed.
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end "SATURDAY"

	}
}
