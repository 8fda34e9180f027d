/*
 * Recognises fixed German ordinal words, from siebtes up to the vierzig forms, as lexer tokens.
 * Each private method consumes one word from the shared character stream, then records its token
 * type and the default channel in the lexer's shared state. Words ending in n or s accept three
 * spellings: all lowercase, capitalised and all uppercase. The method picks one by peeking at the
 * first character and, when that is uppercase, at the second; any other start throws
 * NoViableAltException before anything is consumed. The bare forms ending in e match only their
 * lowercase spelling. Where a choice exists it is made before Match, and every method writes the
 * state fields only after Match returns.
 */
using System.CodeDom.Compiler;
using Antlr.Runtime;

using Lexer = Antlr.Runtime.Lexer;

    internal partial class DateReferenceGrammarDeDeNumberStringLexer : Lexer {
    // $ANTLR start "SEVENTH_S"
    [GrammarRule("SEVENTH_S")]
    private void mSEVENTH_S() {
    	// Matches SEVENTH_S as siebtes, Siebtes or SIEBTES. A lowercase first character settles
    	// the choice alone, while an uppercase S needs the second character to tell the
    	// capitalised spelling from the uppercase one. Mixed spellings still pick an alternative
    	// but then fail inside Match. For SiEBTES, the second character i selects alternative 2,
    	// and Match("Siebtes") stops at the third character E.
    	try {
    		int _type = SEVENTH_S;
    		int _channel = DefaultTokenChannel;
                    // Every path through the first switch either assigns alt80 or throws, so this
                    // starting value only gives the variable a definite value before the switch.
                    int alt80 = 3;
                    switch (input.LA(1))
                    {
            // Only one spelling begins with lowercase s, so no second character is examined on
            // this path.
            case 's':
            {
                alt80 = 1;
            }
            break;
            case 'S':
            {
                // Peeks at the second character without consuming it; Siebtes and SIEBTES first
                // differ here, i against I.
                int LA80_2 = input.LA(2);
                if ( (LA80_2 == 'i') )
                {
                    alt80 = 2;
                }
                else if ( (LA80_2 == 'I') )
                {
                    alt80 = 3;
                }
                else 
                {
                	// An uppercase S followed by anything else, such as the E in SEBTES, starts
                	// none of the three spellings. The exception records decision 80 and state 2,
                	// and the stream position is unchanged because only LA has been used so far.
                	NoViableAltException nvae =
                		new NoViableAltException("", 80, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any first character other than s or S ends the rule here with
                        	// decision 80, state 0. This includes the end-of-input value that LA
                        	// returns.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 80, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt80) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:941:11: ( 's' 'i' 'e' 'b' 't' 'e' 's' )
            	    {
            	    	// Consumes all seven characters or fails partway. A truncated word such as
            	    	// siebt followed by a space is not accepted by this alternative.
            	    	Match("siebtes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:942:11: ( 'S' 'i' 'e' 'b' 't' 'e' 's' )
            	    {
            	    	Match("Siebtes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:943:11: ( 'S' 'I' 'E' 'B' 'T' 'E' 'S' )
            	    {
            	    	Match("SIEBTES"); 
            
            	    }
            	    break;
                    }
                    // These two assignments run only after Match succeeded, so a failed match
                    // leaves the token type and channel unset by this method.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTH")]
        private void mEIGHTH() {
        	// Matches EIGHTH as achte, Achte or ACHTE, using the same three-way lookahead. Match
        	// consumes exactly the literal and looks no further. Given achten, alternative 1
        	// consumes achte and leaves n as the next character, so this method does not separate
        	// achte from achten or achtzehnte.
        	try {
        		int _type = EIGHTH;
        		int _channel = DefaultTokenChannel;
                    int alt81 = 3;
                    switch (input.LA(1))
                    {
            case 'a':
            {
                alt81 = 1;
            }
            break;
            case 'A':
            {
                // A then c selects Achte (alternative 2); A then C selects ACHTE (alternative 3).
                int LA81_2 = input.LA(2);
                if ( (LA81_2 == 'c') )
                {
                    alt81 = 2;
                }
                else if ( (LA81_2 == 'C') )
                {
                    alt81 = 3;
                }
                else 
                {
                	// For example, Ab or A followed by a space reaches this throw, reporting
                	// decision 81, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 81, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// A first character other than a or A gives decision 81, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 81, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt81) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:953:11: ( 'a' 'c' 'h' 't' 'e' )
            	    {
            	    	Match("achte"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:954:11: ( 'A' 'c' 'h' 't' 'e' )
            	    {
            	    	Match("Achte"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:955:11: ( 'A' 'C' 'H' 'T' 'E' )
            	    {
            	    	Match("ACHTE"); 
            
            	    }
            	    break;
                    }
                    // The token type and channel are published only once all five characters have
                    // matched.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTH_N")]
        private void mEIGHTH_N() {
        	// Matches EIGHTH_N as achten, Achten or ACHTEN. These are one character longer than
        	// the EIGHTH spellings and share their first five characters. Two characters of
        	// lookahead are still enough, because capitalisation is fully decided by the first
        	// two.
        	try {
        		int _type = EIGHTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt82 = 3;
                    switch (input.LA(1))
                    {
            case 'a':
            {
                alt82 = 1;
            }
            break;
            case 'A':
            {
                // c selects the capitalised spelling and C the uppercase one; nothing is consumed
                // yet.
                int LA82_2 = input.LA(2);
                if ( (LA82_2 == 'c') )
                {
                    alt82 = 2;
                }
                else if ( (LA82_2 == 'C') )
                {
                    alt82 = 3;
                }
                else 
                {
                	// Reports decision 82, state 2, for an A not followed by c or C.
                	NoViableAltException nvae =
                		new NoViableAltException("", 82, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 82, state 0, for any first character but a or A.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 82, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt82) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:965:11: ( 'a' 'c' 'h' 't' 'e' 'n' )
            	    {
            	    	// Consumes six characters. For achte followed by a space, Match fails at
            	    	// the sixth character because it expects n.
            	    	Match("achten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:966:11: ( 'A' 'c' 'h' 't' 'e' 'n' )
            	    {
            	    	Match("Achten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:967:11: ( 'A' 'C' 'H' 'T' 'E' 'N' )
            	    {
            	    	Match("ACHTEN"); 
            
            	    }
            	    break;
                    }
                    // Reached only after a full match, so EIGHTH_N is recorded only for one of the
                    // three complete spellings.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTH_S")]
        private void mEIGHTH_S() {
        	// Matches EIGHTH_S as achtes, Achtes or ACHTES. Its lookahead is identical to that of
        	// EIGHTH and EIGHTH_N, so the first two characters never distinguish these three
        	// rules. Only the literal passed to Match and the stored type differ.
        	try {
        		int _type = EIGHTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt83 = 3;
                    switch (input.LA(1))
                    {
            case 'a':
            {
                alt83 = 1;
            }
            break;
            case 'A':
            {
                // Second character c gives Achtes; C gives ACHTES.
                int LA83_2 = input.LA(2);
                if ( (LA83_2 == 'c') )
                {
                    alt83 = 2;
                }
                else if ( (LA83_2 == 'C') )
                {
                    alt83 = 3;
                }
                else 
                {
                	// An A followed by anything else reports decision 83, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 83, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any other first character reports decision 83, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 83, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt83) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:977:11: ( 'a' 'c' 'h' 't' 'e' 's' )
            	    {
            	    	// Consumes six characters; the final s is what separates this literal from
            	    	// achten.
            	    	Match("achtes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:978:11: ( 'A' 'c' 'h' 't' 'e' 's' )
            	    {
            	    	Match("Achtes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:979:11: ( 'A' 'C' 'H' 'T' 'E' 'S' )
            	    {
            	    	Match("ACHTES"); 
            
            	    }
            	    break;
                    }
                    // The type and channel are written last, after the whole literal was consumed.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINTH")]
        private void mNINTH() {
        	// Matches NINTH as neunte, Neunte or NEUNTE. A lowercase n decides at once, while N
        	// needs the second character e or E. For NeUNTE, e selects alternative 2 and
        	// Match("Neunte") fails at U.
        	try {
        		int _type = NINTH;
        		int _channel = DefaultTokenChannel;
                    int alt84 = 3;
                    switch (input.LA(1))
                    {
            case 'n':
            {
                alt84 = 1;
            }
            break;
            case 'N':
            {
                // Neunte and NEUNTE first differ in the second character, which is peeked here.
                int LA84_2 = input.LA(2);
                if ( (LA84_2 == 'e') )
                {
                    alt84 = 2;
                }
                else if ( (LA84_2 == 'E') )
                {
                    alt84 = 3;
                }
                else 
                {
                	// An N followed by anything other than e or E reports decision 84, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 84, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any first character but n or N reports decision 84, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 84, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt84) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:989:11: ( 'n' 'e' 'u' 'n' 't' 'e' )
            	    {
            	    	// Consumes six characters; neunten would leave its trailing n in the
            	    	// stream after this match.
            	    	Match("neunte"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:990:11: ( 'N' 'e' 'u' 'n' 't' 'e' )
            	    {
            	    	Match("Neunte"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:991:11: ( 'N' 'E' 'U' 'N' 'T' 'E' )
            	    {
            	    	Match("NEUNTE"); 
            
            	    }
            	    break;
                    }
                    // Set only after the successful match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINTH_N")]
        private void mNINTH_N() {
        	// Matches NINTH_N as neunten, Neunten or NEUNTEN, using the same lookahead as NINTH.
        	// The longer literal is the only difference in how the input is read.
        	try {
        		int _type = NINTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt85 = 3;
                    switch (input.LA(1))
                    {
            case 'n':
            {
                alt85 = 1;
            }
            break;
            case 'N':
            {
                // e selects Neunten; E selects NEUNTEN.
                int LA85_2 = input.LA(2);
                if ( (LA85_2 == 'e') )
                {
                    alt85 = 2;
                }
                else if ( (LA85_2 == 'E') )
                {
                    alt85 = 3;
                }
                else 
                {
                	// Reports decision 85, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 85, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 85, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 85, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt85) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1001:11: ( 'n' 'e' 'u' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes seven characters; neunte followed by a space fails at the
            	    	// seventh.
            	    	Match("neunten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1002:11: ( 'N' 'e' 'u' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Neunten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1003:11: ( 'N' 'E' 'U' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("NEUNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after all seven characters matched.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINTH_S")]
        private void mNINTH_S() {
        	// Matches NINTH_S as neuntes, Neuntes or NEUNTES. Its lookahead is the same as for
        	// NINTH and NINTH_N, and it differs from NINTH_N only in the final character s.
        	try {
        		int _type = NINTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt86 = 3;
                    switch (input.LA(1))
                    {
            case 'n':
            {
                alt86 = 1;
            }
            break;
            case 'N':
            {
                // e selects Neuntes; E selects NEUNTES.
                int LA86_2 = input.LA(2);
                if ( (LA86_2 == 'e') )
                {
                    alt86 = 2;
                }
                else if ( (LA86_2 == 'E') )
                {
                    alt86 = 3;
                }
                else 
                {
                	// Reports decision 86, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 86, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 86, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 86, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt86) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1013:11: ( 'n' 'e' 'u' 'n' 't' 'e' 's' )
            	    {
            	    	// Seven characters, ending in s.
            	    	Match("neuntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1014:11: ( 'N' 'e' 'u' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Neuntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1015:11: ( 'N' 'E' 'U' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("NEUNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match, so NINTH_S is never recorded for partial input.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("TENTH")]
        private void mTENTH() {
        	// Has no decision and matches only lowercase zehnte. Zehnte or ZEHNTE therefore fails
        	// in Match at the first character, not with NoViableAltException.
        	try {
        		int _type = TENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1025:11: ( 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("zehnte"); 
                    }
                    // Written only when all six characters matched.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("ELEVENTH")]
        private void mELEVENTH() {
        	// Matches only lowercase elfte, five characters with no lookahead decision; any
        	// capitalised spelling fails at the first character inside Match.
        	try {
        		int _type = ELEVENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1027:11: ( 'e' 'l' 'f' 't' 'e' )
                    {
                    	Match("elfte"); 
                    }
                    // Set after the five-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("TWELFTH")]
        private void mTWELFTH() {
        	// Matches only lowercase zwölfte. The ö is a single character, so the literal is seven
        	// characters long, and an input writing oe in its place fails at the third character.
        	try {
        		int _type = TWELFTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1029:11: ( 'z' 'w' 'ö' 'l' 'f' 't' 'e' )
                    {
                    	Match("zwölfte"); 
                    }
                    // Set after the seven-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTEENTH")]
        private void mTHIRTEENTH() {
        	// Matches only lowercase dreizehnte, ten characters, with no lookahead decision.
        	// Capitalised forms fail in Match at the first character.
        	try {
        		int _type = THIRTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1035:11: ( 'd' 'r' 'e' 'i' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("dreizehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTEENTH_N")]
        private void mTHIRTEENTH_N() {
        	// Matches THIRTEENTH_N as dreizehnten, Dreizehnten or DREIZEHNTEN. For DReizehnten,
        	// the second character R picks alternative 3, and Match("DREIZEHNTEN") then fails at
        	// the lowercase e.
        	try {
        		int _type = THIRTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt87 = 3;
                    switch (input.LA(1))
                    {
            case 'd':
            {
                alt87 = 1;
            }
            break;
            case 'D':
            {
                // r selects Dreizehnten; R selects DREIZEHNTEN.
                int LA87_2 = input.LA(2);
                if ( (LA87_2 == 'r') )
                {
                    alt87 = 2;
                }
                else if ( (LA87_2 == 'R') )
                {
                    alt87 = 3;
                }
                else 
                {
                	// A D followed by anything else reports decision 87, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 87, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any first character but d or D reports decision 87, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 87, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt87) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1041:11: ( 'd' 'r' 'e' 'i' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters. Plain dreizehnte, without the n, fails at
            	    	// the end here.
            	    	Match("dreizehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1042:11: ( 'D' 'r' 'e' 'i' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Dreizehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1043:11: ( 'D' 'R' 'E' 'I' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("DREIZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the eleven characters matched.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTEENTH_S")]
        private void mTHIRTEENTH_S() {
        	// Matches THIRTEENTH_S as dreizehntes, Dreizehntes or DREIZEHNTES. Its lookahead is
        	// the same as for THIRTEENTH_N, and only the last character of each literal differs.
        	try {
        		int _type = THIRTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt88 = 3;
                    switch (input.LA(1))
                    {
            case 'd':
            {
                alt88 = 1;
            }
            break;
            case 'D':
            {
                // r selects Dreizehntes; R selects DREIZEHNTES.
                int LA88_2 = input.LA(2);
                if ( (LA88_2 == 'r') )
                {
                    alt88 = 2;
                }
                else if ( (LA88_2 == 'R') )
                {
                    alt88 = 3;
                }
                else 
                {
                	// Reports decision 88, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 88, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 88, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 88, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt88) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1053:11: ( 'd' 'r' 'e' 'i' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("dreizehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1054:11: ( 'D' 'r' 'e' 'i' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Dreizehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1055:11: ( 'D' 'R' 'E' 'I' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("DREIZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match completes.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTEENTH")]
        private void mFOURTEENTH() {
        	// Matches only lowercase vierzehnte, ten characters. Vierzehnte fails in Match at its
        	// first character.
        	try {
        		int _type = FOURTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1067:11: ( 'v' 'i' 'e' 'r' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("vierzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTEENTH_N")]
        private void mFOURTEENTH_N() {
        	try {
        		int _type = FOURTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt89 = 3;
                    switch (input.LA(1))
                    {
            case 'v':
            {
                alt89 = 1;
            }
            break;
            case 'V':
            {
                int LA89_2 = input.LA(2);
                if ( (LA89_2 == 'i') )
                {
                    alt89 = 2;
                }
                else if ( (LA89_2 == 'I') )
                {
                    alt89 = 3;
                }
                else 
                {
                	// A V followed by anything else, such as Vx, reports decision 89, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 89, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any first character but v or V reports decision 89, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 89, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt89) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1073:11: ( 'v' 'i' 'e' 'r' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters.
            	    	Match("vierzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1074:11: ( 'V' 'i' 'e' 'r' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Vierzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1075:11: ( 'V' 'I' 'E' 'R' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("VIERZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after a full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTEENTH_S")]
        private void mFOURTEENTH_S() {
        	// Matches FOURTEENTH_S as vierzehntes, Vierzehntes or VIERZEHNTES, choosing among them
        	// the same way as FOURTEENTH_N.
        	try {
        		int _type = FOURTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt90 = 3;
                    switch (input.LA(1))
                    {
            case 'v':
            {
                alt90 = 1;
            }
            break;
            case 'V':
            {
                int LA90_2 = input.LA(2);
                if ( (LA90_2 == 'i') )
                {
                    alt90 = 2;
                }
                else if ( (LA90_2 == 'I') )
                {
                    alt90 = 3;
                }
                else 
                {
                	// Reports decision 90, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 90, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 90, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 90, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt90) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1085:11: ( 'v' 'i' 'e' 'r' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("vierzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1086:11: ( 'V' 'i' 'e' 'r' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Vierzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1087:11: ( 'V' 'I' 'E' 'R' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("VIERZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the eleven characters matched.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FIFTEENTH")]
        private void mFIFTEENTH() {
        	// Matches only lowercase fünfzehnte. The ü is one character, giving ten characters in
        	// all, so an input spelling it ue fails at the second character.
        	try {
        		int _type = FIFTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1099:11: ( 'f' '\\u00fc' 'n' 'f' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("fünfzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FIFTEENTH_N")]
        private void mFIFTEENTH_N() {
        	// Matches FIFTEENTH_N as fünfzehnten, Fünfzehnten or FÜNFZEHNTEN. After an uppercase
        	// F, the second character is compared with the single characters ü and Ü. A plain u or
        	// U, as in Fuenfzehnten, therefore throws NoViableAltException.
        	try {
        		int _type = FIFTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt91 = 3;
                    switch (input.LA(1))
                    {
            case 'f':
            {
                alt91 = 1;
            }
            break;
            case 'F':
            {
                int LA91_2 = input.LA(2);
                // The escapes are lowercase ü for the capitalised spelling and uppercase Ü for the
                // all-uppercase one.
                if ( (LA91_2 == '\u00FC') )
                {
                    alt91 = 2;
                }
                else if ( (LA91_2 == '\u00DC') )
                {
                    alt91 = 3;
                }
                else 
                {
                	// Reports decision 91, state 2, for an F followed by anything but ü or Ü.
                	NoViableAltException nvae =
                		new NoViableAltException("", 91, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 91, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 91, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt91) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1105:11: ( 'f' '\\u00fc' 'n' 'f' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters, with ü counted as one.
            	    	Match("fünfzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1106:11: ( 'F' '\\u00fc' 'n' 'f' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Fünfzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1107:11: ( 'F' '\\u00dc' 'N' 'F' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("FÜNFZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FIFTEENTH_S")]
        private void mFIFTEENTH_S() {
        	// Matches FIFTEENTH_S as fünfzehntes, Fünfzehntes or FÜNFZEHNTES. It uses the same ü
        	// and Ü test as FIFTEENTH_N and differs only in the final s.
        	try {
        		int _type = FIFTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt92 = 3;
                    switch (input.LA(1))
                    {
            case 'f':
            {
                alt92 = 1;
            }
            break;
            case 'F':
            {
                // ü selects Fünfzehntes; Ü selects FÜNFZEHNTES.
                int LA92_2 = input.LA(2);
                if ( (LA92_2 == '\u00FC') )
                {
                    alt92 = 2;
                }
                else if ( (LA92_2 == '\u00DC') )
                {
                    alt92 = 3;
                }
                else 
                {
                	// Reports decision 92, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 92, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 92, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 92, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt92) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1117:11: ( 'f' '\\u00fc' 'n' 'f' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("fünfzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1118:11: ( 'F' '\\u00fc' 'n' 'f' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Fünfzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1119:11: ( 'F' '\\u00dc' 'N' 'F' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("FÜNFZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SIXTEENTH")]
        private void mSIXTEENTH() {
        	// Matches only lowercase sechzehnte, ten characters, with no lookahead decision.
        	try {
        		int _type = SIXTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1135:11: ( 's' 'e' 'c' 'h' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("sechzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SIXTEENTH_N")]
        private void mSIXTEENTH_N() {
        	// Matches SIXTEENTH_N as sechzehnten, Sechzehnten or SECHZEHNTEN. Its second-character
        	// test uses e and E, whereas the SEVENTH_S and SEVENTEENTH rules, which also begin
        	// with s or S, test i and I.
        	try {
        		int _type = SIXTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt93 = 3;
                    switch (input.LA(1))
                    {
            case 's':
            {
                alt93 = 1;
            }
            break;
            case 'S':
            {
                // e selects Sechzehnten; E selects SECHZEHNTEN.
                int LA93_2 = input.LA(2);
                if ( (LA93_2 == 'e') )
                {
                    alt93 = 2;
                }
                else if ( (LA93_2 == 'E') )
                {
                    alt93 = 3;
                }
                else 
                {
                	// Reports decision 93, state 2. An S followed by i lands here as well, since
                	// this rule accepts only e or E.
                	NoViableAltException nvae =
                		new NoViableAltException("", 93, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 93, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 93, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt93) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1141:11: ( 's' 'e' 'c' 'h' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters.
            	    	Match("sechzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1142:11: ( 'S' 'e' 'c' 'h' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Sechzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1143:11: ( 'S' 'E' 'C' 'H' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("SECHZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after a full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SIXTEENTH_S")]
        private void mSIXTEENTH_S() {
        	// Matches SIXTEENTH_S as sechzehntes, Sechzehntes or SECHZEHNTES. Its lookahead is the
        	// same as for SIXTEENTH_N.
        	try {
        		int _type = SIXTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt94 = 3;
                    switch (input.LA(1))
                    {
            case 's':
            {
                alt94 = 1;
            }
            break;
            case 'S':
            {
                // e selects Sechzehntes; E selects SECHZEHNTES.
                int LA94_2 = input.LA(2);
                if ( (LA94_2 == 'e') )
                {
                    alt94 = 2;
                }
                else if ( (LA94_2 == 'E') )
                {
                    alt94 = 3;
                }
                else 
                {
                	// Reports decision 94, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 94, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 94, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 94, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt94) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1153:11: ( 's' 'e' 'c' 'h' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("sechzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1154:11: ( 'S' 'e' 'c' 'h' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Sechzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1155:11: ( 'S' 'E' 'C' 'H' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("SECHZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SEVENTEENTH")]
        private void mSEVENTEENTH() {
        	// Matches only lowercase siebzehnte, ten characters. It shares the prefix sieb with
        	// siebtes but is not compared against it here.
        	try {
        		int _type = SEVENTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1169:11: ( 's' 'i' 'e' 'b' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("siebzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SEVENTEENTH_N")]
        private void mSEVENTEENTH_N() {
        	// Matches SEVENTEENTH_N as siebzehnten, Siebzehnten or SIEBZEHNTEN, with the same
        	// lookahead as SEVENTH_S: s decides at once, while S needs i or I.
        	try {
        		int _type = SEVENTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt95 = 3;
                    switch (input.LA(1))
                    {
            case 's':
            {
                alt95 = 1;
            }
            break;
            case 'S':
            {
                int LA95_2 = input.LA(2);
                if ( (LA95_2 == 'i') )
                {
                    alt95 = 2;
                }
                else if ( (LA95_2 == 'I') )
                {
                    alt95 = 3;
                }
                else 
                {
                	// Reports decision 95, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 95, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 95, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 95, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt95) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1175:11: ( 's' 'i' 'e' 'b' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters. For siebtes, Match fails at the fifth
            	    	// character, because it expects z where the input has t.
            	    	Match("siebzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1176:11: ( 'S' 'i' 'e' 'b' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Siebzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1177:11: ( 'S' 'I' 'E' 'B' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("SIEBZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("SEVENTEENTH_S")]
        private void mSEVENTEENTH_S() {
        	// Matches SEVENTEENTH_S as siebzehntes, Siebzehntes or SIEBZEHNTES, choosing among
        	// them the same way as SEVENTEENTH_N.
        	try {
        		int _type = SEVENTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt96 = 3;
                    switch (input.LA(1))
                    {
            case 's':
            {
                alt96 = 1;
            }
            break;
            case 'S':
            {
                int LA96_2 = input.LA(2);
                if ( (LA96_2 == 'i') )
                {
                    alt96 = 2;
                }
                else if ( (LA96_2 == 'I') )
                {
                    alt96 = 3;
                }
                else 
                {
                	// Reports decision 96, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 96, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 96, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 96, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt96) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1187:11: ( 's' 'i' 'e' 'b' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("siebzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1188:11: ( 'S' 'i' 'e' 'b' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Siebzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1189:11: ( 'S' 'I' 'E' 'B' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("SIEBZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTEENTH")]
        private void mEIGHTEENTH() {
        	// Matches only lowercase achtzehnte, ten characters, with no lookahead decision.
        	try {
        		int _type = EIGHTEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1205:11: ( 'a' 'c' 'h' 't' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("achtzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTEENTH_N")]
        private void mEIGHTEENTH_N() {
        	// Matches EIGHTEENTH_N as achtzehnten, Achtzehnten or ACHTZEHNTEN. It uses the same a
        	// and A, then c or C, lookahead as the EIGHTH rules.
        	try {
        		int _type = EIGHTEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt97 = 3;
                    switch (input.LA(1))
                    {
            case 'a':
            {
                alt97 = 1;
            }
            break;
            case 'A':
            {
                // c selects Achtzehnten; C selects ACHTZEHNTEN.
                int LA97_2 = input.LA(2);
                if ( (LA97_2 == 'c') )
                {
                    alt97 = 2;
                }
                else if ( (LA97_2 == 'C') )
                {
                    alt97 = 3;
                }
                else 
                {
                	// Reports decision 97, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 97, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 97, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 97, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt97) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1211:11: ( 'a' 'c' 'h' 't' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters; achten fails at the fifth, where z is
            	    	// expected.
            	    	Match("achtzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1212:11: ( 'A' 'c' 'h' 't' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Achtzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1213:11: ( 'A' 'C' 'H' 'T' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("ACHTZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("EIGHTEENTH_S")]
        private void mEIGHTEENTH_S() {
        	// Matches EIGHTEENTH_S as achtzehntes, Achtzehntes or ACHTZEHNTES, choosing the
        	// spelling the same way as EIGHTEENTH_N.
        	try {
        		int _type = EIGHTEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt98 = 3;
                    switch (input.LA(1))
                    {
            case 'a':
            {
                alt98 = 1;
            }
            break;
            case 'A':
            {
                // c selects Achtzehntes; C selects ACHTZEHNTES.
                int LA98_2 = input.LA(2);
                if ( (LA98_2 == 'c') )
                {
                    alt98 = 2;
                }
                else if ( (LA98_2 == 'C') )
                {
                    alt98 = 3;
                }
                else 
                {
                	// Reports decision 98, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 98, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 98, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 98, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt98) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1223:11: ( 'a' 'c' 'h' 't' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("achtzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1224:11: ( 'A' 'c' 'h' 't' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Achtzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1225:11: ( 'A' 'C' 'H' 'T' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("ACHTZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINETEENTH")]
        private void mNINETEENTH() {
        	// Matches only lowercase neunzehnte, ten characters, with no lookahead decision.
        	try {
        		int _type = NINETEENTH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1243:11: ( 'n' 'e' 'u' 'n' 'z' 'e' 'h' 'n' 't' 'e' )
                    {
                    	Match("neunzehnte"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINETEENTH_N")]
        private void mNINETEENTH_N() {
        	// Matches NINETEENTH_N as neunzehnten, Neunzehnten or NEUNZEHNTEN. It uses the same n
        	// and N, then e or E, lookahead as the NINTH rules.
        	try {
        		int _type = NINETEENTH_N;
        		int _channel = DefaultTokenChannel;
                    int alt99 = 3;
                    switch (input.LA(1))
                    {
            case 'n':
            {
                alt99 = 1;
            }
            break;
            case 'N':
            {
                // e selects Neunzehnten; E selects NEUNZEHNTEN.
                int LA99_2 = input.LA(2);
                if ( (LA99_2 == 'e') )
                {
                    alt99 = 2;
                }
                else if ( (LA99_2 == 'E') )
                {
                    alt99 = 3;
                }
                else 
                {
                	// Reports decision 99, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 99, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 99, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 99, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt99) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1249:11: ( 'n' 'e' 'u' 'n' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters; neunten fails at the fifth, where z is
            	    	// expected.
            	    	Match("neunzehnten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1250:11: ( 'N' 'e' 'u' 'n' 'z' 'e' 'h' 'n' 't' 'e' 'n' )
            	    {
            	    	Match("Neunzehnten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1251:11: ( 'N' 'E' 'U' 'N' 'Z' 'E' 'H' 'N' 'T' 'E' 'N' )
            	    {
            	    	Match("NEUNZEHNTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("NINETEENTH_S")]
        private void mNINETEENTH_S() {
        	// Matches NINETEENTH_S as neunzehntes, Neunzehntes or NEUNZEHNTES, choosing the
        	// spelling the same way as NINETEENTH_N.
        	try {
        		int _type = NINETEENTH_S;
        		int _channel = DefaultTokenChannel;
                    int alt100 = 3;
                    switch (input.LA(1))
                    {
            case 'n':
            {
                alt100 = 1;
            }
            break;
            case 'N':
            {
                // e selects Neunzehntes; E selects NEUNZEHNTES.
                int LA100_2 = input.LA(2);
                if ( (LA100_2 == 'e') )
                {
                    alt100 = 2;
                }
                else if ( (LA100_2 == 'E') )
                {
                    alt100 = 3;
                }
                else 
                {
                	// Reports decision 100, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 100, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 100, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 100, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt100) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1261:11: ( 'n' 'e' 'u' 'n' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("neunzehntes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1262:11: ( 'N' 'e' 'u' 'n' 'z' 'e' 'h' 'n' 't' 'e' 's' )
            	    {
            	    	Match("Neunzehntes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1263:11: ( 'N' 'E' 'U' 'N' 'Z' 'E' 'H' 'N' 'T' 'E' 'S' )
            	    {
            	    	Match("NEUNZEHNTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("TWENTIETH")]
        private void mTWENTIETH() {
        	// Matches only lowercase zwanzigste, ten characters, with no lookahead decision.
        	try {
        		int _type = TWENTIETH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1279:11: ( 'z' 'w' 'a' 'n' 'z' 'i' 'g' 's' 't' 'e' )
                    {
                    	Match("zwanzigste"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("TWENTIETH_N")]
        private void mTWENTIETH_N() {
        	// Matches TWENTIETH_N as zwanzigsten, Zwanzigsten or ZWANZIGSTEN. A lowercase z
        	// decides at once; Z needs w or W as the second character.
        	try {
        		int _type = TWENTIETH_N;
        		int _channel = DefaultTokenChannel;
                    int alt101 = 3;
                    switch (input.LA(1))
                    {
            case 'z':
            {
                alt101 = 1;
            }
            break;
            case 'Z':
            {
                // w selects Zwanzigsten; W selects ZWANZIGSTEN.
                int LA101_2 = input.LA(2);
                if ( (LA101_2 == 'w') )
                {
                    alt101 = 2;
                }
                else if ( (LA101_2 == 'W') )
                {
                    alt101 = 3;
                }
                else 
                {
                	// A Z followed by anything else reports decision 101, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 101, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Any first character but z or Z reports decision 101, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 101, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt101) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1285:11: ( 'z' 'w' 'a' 'n' 'z' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters.
            	    	Match("zwanzigsten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1286:11: ( 'Z' 'w' 'a' 'n' 'z' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	Match("Zwanzigsten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1287:11: ( 'Z' 'W' 'A' 'N' 'Z' 'I' 'G' 'S' 'T' 'E' 'N' )
            	    {
            	    	Match("ZWANZIGSTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("TWENTIETH_S")]
        private void mTWENTIETH_S() {
        	// Matches TWENTIETH_S as zwanzigstes, Zwanzigstes or ZWANZIGSTES, choosing the
        	// spelling the same way as TWENTIETH_N.
        	try {
        		int _type = TWENTIETH_S;
        		int _channel = DefaultTokenChannel;
                    int alt102 = 3;
                    switch (input.LA(1))
                    {
            case 'z':
            {
                alt102 = 1;
            }
            break;
            case 'Z':
            {
                // w selects Zwanzigstes; W selects ZWANZIGSTES.
                int LA102_2 = input.LA(2);
                if ( (LA102_2 == 'w') )
                {
                    alt102 = 2;
                }
                else if ( (LA102_2 == 'W') )
                {
                    alt102 = 3;
                }
                else 
                {
                	// Reports decision 102, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 102, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 102, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 102, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt102) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1297:11: ( 'z' 'w' 'a' 'n' 'z' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("zwanzigstes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1298:11: ( 'Z' 'w' 'a' 'n' 'z' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	Match("Zwanzigstes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1299:11: ( 'Z' 'W' 'A' 'N' 'Z' 'I' 'G' 'S' 'T' 'E' 'S' )
            	    {
            	    	Match("ZWANZIGSTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTIETH")]
        private void mTHIRTIETH() {
        	// Matches only lowercase dreißigste. The ß is one character, giving ten characters in
        	// all, so dreissigste fails at the fifth character.
        	try {
        		int _type = THIRTIETH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1315:11: ( 'd' 'r' 'e' 'i' '\\u00df' 'i' 'g' 's' 't' 'e' )
                    {
                    	Match("dreißigste"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTIETH_N")]
        private void mTHIRTIETH_N() {
        	// Matches THIRTIETH_N as dreißigsten, Dreißigsten or DREISSIGSTEN. The lowercase and
        	// capitalised spellings keep ß, while the uppercase one writes SS. The literals are
        	// therefore eleven, eleven and twelve characters long.
        	try {
        		int _type = THIRTIETH_N;
        		int _channel = DefaultTokenChannel;
                    int alt103 = 3;
                    switch (input.LA(1))
                    {
            case 'd':
            {
                alt103 = 1;
            }
            break;
            case 'D':
            {
                // r selects Dreißigsten; R selects DREISSIGSTEN.
                int LA103_2 = input.LA(2);
                if ( (LA103_2 == 'r') )
                {
                    alt103 = 2;
                }
                else if ( (LA103_2 == 'R') )
                {
                    alt103 = 3;
                }
                else 
                {
                	// Reports decision 103, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 103, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 103, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 103, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt103) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1321:11: ( 'd' 'r' 'e' 'i' '\\u00df' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters, with ß counted as one.
            	    	Match("dreißigsten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1322:11: ( 'D' 'r' 'e' 'i' '\\u00df' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	Match("Dreißigsten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1323:11: ( 'D' 'R' 'E' 'I' 'S' 'S' 'I' 'G' 'S' 'T' 'E' 'N' )
            	    {
            	    	// Twelve characters, because SS stands where the other spellings have ß.
            	    	// An input DREIßIGSTEN picks this alternative through its second character
            	    	// R, then fails at the fifth character.
            	    	Match("DREISSIGSTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("THIRTIETH_S")]
        private void mTHIRTIETH_S() {
        	// Matches THIRTIETH_S as dreißigstes, Dreißigstes or DREISSIGSTES. As in THIRTIETH_N,
        	// the uppercase literal is one character longer because it writes SS for ß.
        	try {
        		int _type = THIRTIETH_S;
        		int _channel = DefaultTokenChannel;
                    int alt104 = 3;
                    switch (input.LA(1))
                    {
            case 'd':
            {
                alt104 = 1;
            }
            break;
            case 'D':
            {
                // r selects Dreißigstes; R selects DREISSIGSTES.
                int LA104_2 = input.LA(2);
                if ( (LA104_2 == 'r') )
                {
                    alt104 = 2;
                }
                else if ( (LA104_2 == 'R') )
                {
                    alt104 = 3;
                }
                else 
                {
                	// Reports decision 104, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 104, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 104, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 104, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt104) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1333:11: ( 'd' 'r' 'e' 'i' '\\u00df' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("dreißigstes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1334:11: ( 'D' 'r' 'e' 'i' '\\u00df' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	Match("Dreißigstes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1335:11: ( 'D' 'R' 'E' 'I' 'S' 'S' 'I' 'G' 'S' 'T' 'E' 'S' )
            	    {
            	    	// Twelve characters, with SS in place of ß.
            	    	Match("DREISSIGSTES"); 
            
            	    }
            	    break;
                    }
                    // Written after the match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTIETH")]
        private void mFOURTIETH() {
        	// Matches only lowercase vierzigste, ten characters. It shares vierz with vierzehnte
        	// but is not compared against it here; vierzehnte fails at the sixth character.
        	try {
        		int _type = FOURTIETH;
        		int _channel = DefaultTokenChannel;
                    // DeDeNumberString.g:1347:11: ( 'v' 'i' 'e' 'r' 'z' 'i' 'g' 's' 't' 'e' )
                    {
                    	Match("vierzigste"); 
                    }
                    // Set after the ten-character match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTIETH_N")]
        private void mFOURTIETH_N() {
        	// Matches FOURTIETH_N as vierzigsten, Vierzigsten or VIERZIGSTEN, with the same v and
        	// V, then i or I, lookahead as the FOURTEENTH rules.
        	try {
        		int _type = FOURTIETH_N;
        		int _channel = DefaultTokenChannel;
                    int alt105 = 3;
                    switch (input.LA(1))
                    {
            case 'v':
            {
                alt105 = 1;
            }
            break;
            case 'V':
            {
                int LA105_2 = input.LA(2);
                if ( (LA105_2 == 'i') )
                {
                    alt105 = 2;
                }
                else if ( (LA105_2 == 'I') )
                {
                    alt105 = 3;
                }
                else 
                {
                	// Reports decision 105, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 105, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 105, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 105, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt105) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1353:11: ( 'v' 'i' 'e' 'r' 'z' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	// Consumes eleven characters.
            	    	Match("vierzigsten"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1354:11: ( 'V' 'i' 'e' 'r' 'z' 'i' 'g' 's' 't' 'e' 'n' )
            	    {
            	    	Match("Vierzigsten"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1355:11: ( 'V' 'I' 'E' 'R' 'Z' 'I' 'G' 'S' 'T' 'E' 'N' )
            	    {
            	    	Match("VIERZIGSTEN"); 
            
            	    }
            	    break;
                    }
                    // Published only after the full match.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
        [GrammarRule("FOURTIETH_S")]
        private void mFOURTIETH_S() {
        	// Matches FOURTIETH_S as vierzigstes, Vierzigstes or VIERZIGSTES, choosing the
        	// spelling the same way as FOURTIETH_N.
        	try {
        		int _type = FOURTIETH_S;
        		int _channel = DefaultTokenChannel;
                    int alt106 = 3;
                    switch (input.LA(1))
                    {
            case 'v':
            {
                alt106 = 1;
            }
            break;
            case 'V':
            {
                int LA106_2 = input.LA(2);
                if ( (LA106_2 == 'i') )
                {
                    alt106 = 2;
                }
                else if ( (LA106_2 == 'I') )
                {
                    alt106 = 3;
                }
                else 
                {
                	// Reports decision 106, state 2.
                	NoViableAltException nvae =
                		new NoViableAltException("", 106, 2, input, 2);
                	throw nvae;
                }
            }
            break;
                        default:
                        {
                        	// Reports decision 106, state 0.
                        	NoViableAltException nvae =
                        	    new NoViableAltException("", 106, 0, input, 1);
                        	throw nvae;
                        }
                    }
                    switch (alt106) 
                    {
            	case 1 :
            	    // DeDeNumberString.g:1365:11: ( 'v' 'i' 'e' 'r' 'z' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	// Eleven characters, ending in s.
            	    	Match("vierzigstes"); 
            
            	    }
            	    break;
            	case 2 :
            	    // DeDeNumberString.g:1366:11: ( 'V' 'i' 'e' 'r' 'z' 'i' 'g' 's' 't' 'e' 's' )
            	    {
            	    	Match("Vierzigstes"); 
            
            	    }
            	    break;
            	case 3 :
            	    // DeDeNumberString.g:1367:11: ( 'V' 'I' 'E' 'R' 'Z' 'I' 'G' 'S' 'T' 'E' 'S' )
            	    {
            	    	Match("VIERZIGSTES"); 
            
            	    }
            	    break;
                    }
                    // As in every rule here, the token type and channel are set only after the
                    // literal has been fully consumed.
                    state.type = _type;
                    state.channel = _channel;
        	}
        	finally
        	{
        	}
        }
    }
