/*
 * Turns Spanish date text into tokens: ordinal keywords, punctuation and symbols, whitespace runs,
 * numbers grouped by digit count, Roman numerals, any other Latin-script word, and a one-character
 * catch-all. For each token, mTokens asks dfa221 which rule applies at the current input position
 * and then runs that rule's method. The method peeks with input.LA, consumes with input.Consume or
 * Match, or throws a recognition exception. Rules that make tokens end by writing their type and
 * the default channel into the shared state object, which the base lexer reads to build the token.
 * mWHITESPACE and mDIGIT write no type, and mDIGIT is the step the fixed-length number rules
 * repeat. InitDFAs has to run before the first mTokens call, because mTokens reads dfa221.
 */
namespace Sytato.DataTypes.Date {
using Antlr.Runtime;

internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase 
{
    // $ANTLR start VIGESIMO
    [GrammarRule("VIGESIMO")]
    private void mVIGESIMO()
    {
    	// The finally block is empty, so any exception thrown below leaves the method before
    	// state.type and state.channel are written; the base lexer gets no VIGESIMO type for a
    	// failed attempt.
    	try
    	{
    		// Type and channel are held in locals and copied into state only after the whole word
    		// has matched.
    		int _type = VIGESIMO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:92:11: ( 'vigesimo' | 'Vigesimo' | 'VIGESIMO' | 'vigésimo' | 'Vigésimo' | 'VIGÉSIMO' )
    		int alt215 = 6;
    		// Peeks at the first character without consuming it. The decision needs up to four
    		// characters of lookahead, because the six spellings differ only in letter case and in
    		// whether the fourth character carries an accent.
    		int LA215_0 = input.LA(1);

    		// A lowercase 'v' allows only the two all-lowercase spellings, so a mixed form such as
    		// 'vIGESIMO' fails at the second character with a NoViableAltException.
    		if ( (LA215_0 == 'v') )
    		{
    			// After 'v' the second character must be 'i'; anything else ends the rule with
    			// lookahead depth 2.
    			int LA215_1 = input.LA(2);

    			if ( (LA215_1 == 'i') )
    			{
    				int LA215_3 = input.LA(3);

    				if ( (LA215_3 == 'g') )
    				{
    					// The fourth character is the only place where the plain and accented
    					// lowercase spellings differ: 'e' selects alternative 1, while 233 selects
    					// alternative 4, whose Match literal is the accented spelling.
    					int LA215_6 = input.LA(4);

    					if ( (LA215_6 == 'e') )
    					{
    						alt215 = 1;
    					}
    					else if ( (LA215_6 == 233) )
    					{
    						alt215 = 4;
    					}
    					else 
    					{
    						// The exception records decision 215, the state number reached (6
    						// here) and, as its last argument, how many characters had been
    						// examined, so an error shows how far the spelling got.
    						NoViableAltException nvae =
    							new NoViableAltException("", 215, 6, input, 4);

    						// Nothing has been consumed yet, because LA only peeks, so the input
    						// position is still at the start of the word when this exception
    						// propagates.
    						throw nvae;
    					}
    				}
    				else 
    				{
    					// 'vi' followed by anything but 'g' fails with lookahead depth 3.
    					NoViableAltException nvae =
    						new NoViableAltException("", 215, 3, input, 3);

    					throw nvae;
    				}
    			}
    			else 
    			{
    				// Reached for 'v' plus a second character other than 'i', for example
    				// 'vIGESIMO'.
    				NoViableAltException nvae =
    					new NoViableAltException("", 215, 1, input, 2);

    				throw nvae;
    			}
    		}
    		else if ( (LA215_0 == 'V') )
    		{
    			// A capital 'V' leaves two shapes open, 'Vi…' for the capitalized spellings and
    			// 'VI…' for the all-caps ones; the second character picks the branch.
    			int LA215_2 = input.LA(2);

    			if ( (LA215_2 == 'i') )
    			{
    				int LA215_4 = input.LA(3);

    				if ( (LA215_4 == 'g') )
    				{
    					// Same split as the lowercase branch: 'e' gives alternative 2 and 233
    					// gives alternative 5, the capitalized accented spelling.
    					int LA215_7 = input.LA(4);

    					if ( (LA215_7 == 'e') )
    					{
    						alt215 = 2;
    					}
    					else if ( (LA215_7 == 233) )
    					{
    						alt215 = 5;
    					}
    					else 
    					{
    						NoViableAltException nvae =
    							new NoViableAltException("", 215, 7, input, 4);

    						throw nvae;
    					}
    				}
    				else 
    				{
    					// 'Vi' must continue with lowercase 'g'; 'ViGESIMO' ends here with
    					// lookahead depth 3.
    					NoViableAltException nvae =
    						new NoViableAltException("", 215, 4, input, 3);

    					throw nvae;
    				}
    			}
    			else if ( (LA215_2 == 'I') )
    			{
    				// In the all-caps branch the third character must be uppercase 'G'; 'VIgesimo'
    				// fails with lookahead depth 3.
    				int LA215_5 = input.LA(3);

    				if ( (LA215_5 == 'G') )
    				{
    					// The accented letter is uppercase here, so the fourth character is
    					// compared with 'E' for alternative 3 and with 201 for alternative 6.
    					int LA215_8 = input.LA(4);

    					if ( (LA215_8 == 'E') )
    					{
    						alt215 = 3;
    					}
    					else if ( (LA215_8 == 201) )
    					{
    						alt215 = 6;
    					}
    					else 
    					{
    						NoViableAltException nvae =
    							new NoViableAltException("", 215, 8, input, 4);

    						throw nvae;
    					}
    				}
    				else 
    				{
    					NoViableAltException nvae =
    						new NoViableAltException("", 215, 5, input, 3);

    					throw nvae;
    				}
    			}
    			else 
    			{
    				// 'V' followed by neither 'i' nor 'I' ends the rule at lookahead depth 2.
    				NoViableAltException nvae =
    					new NoViableAltException("", 215, 2, input, 2);

    				throw nvae;
    			}
    		}
    		else 
    		{
    			// Any first character other than 'v' or 'V' ends the rule at lookahead depth 1,
    			// before anything is consumed.
    			NoViableAltException nvae =
    				new NoViableAltException("", 215, 0, input, 1);

    			throw nvae;
    		}
    		// Lookahead checked only four characters, so each case re-reads the full
    		// eight-character literal with Match. For 'vigesimx', alternative 1 is chosen and
    		// Match then throws on the final 'x'.
    		switch (alt215) 
    		{
    		    case 1 :
    		        // DateReferenceGrammarEs.g:92:13: 'vigesimo'
    		        {
    		        	// Match compares the input with the literal one character at a time and
    		        	// consumes it on success.
    		        	Match("vigesimo"); 


    		        }
    		        break;
    		    case 2 :
    		        // DateReferenceGrammarEs.g:92:26: 'Vigesimo'
    		        {
    		        	Match("Vigesimo"); 


    		        }
    		        break;
    		    case 3 :
    		        // DateReferenceGrammarEs.g:92:39: 'VIGESIMO'
    		        {
    		        	Match("VIGESIMO"); 


    		        }
    		        break;
    		    case 4 :
    		        // DateReferenceGrammarEs.g:92:52: 'vigésimo'
    		        {
    		        	// This literal and the 233 test above must agree on the fourth character.
    		        	// If one changes without the other, the lookahead picks this case and
    		        	// Match then fails.
    		        	Match("vigésimo"); 


    		        }
    		        break;
    		    case 5 :
    		        // DateReferenceGrammarEs.g:92:65: 'Vigésimo'
    		        {
    		        	Match("Vigésimo"); 


    		        }
    		        break;
    		    case 6 :
    		        // DateReferenceGrammarEs.g:92:78: 'VIGÉSIMO'
    		        {
    		        	// The all-caps accented form; its fourth character is the one tested
    		        	// against 201.
    		        	Match("VIGÉSIMO"); 


    		        }
    		        break;

    		}
    		// Written only after a full match, so the base lexer emits one VIGESIMO token covering
    		// all eight characters, on the default channel.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end VIGESIMO

    // $ANTLR start VO
    [GrammarRule("VO")]
    private void mVO()
    {
    	try
    	{
    		int _type = VO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:93:5: ( 'vo' | 'Vo' | 'VO' )
    		int alt216 = 3;
    		// Decides among 'vo', 'Vo' and 'VO' by peeking at one or two characters.
    		int LA216_0 = input.LA(1);

    		// A lowercase 'v' is enough to choose alternative 1, because only 'vo' starts with it.
    		// The second character is checked later by Match, so 'vO' fails there with a mismatch
    		// rather than a NoViableAltException.
    		if ( (LA216_0 == 'v') )
    		{
    			alt216 = 1;
    		}
    		else if ( (LA216_0 == 'V') )
    		{
    			// After 'V', the case of the second character picks between 'Vo' and 'VO'.
    			int LA216_2 = input.LA(2);

    			if ( (LA216_2 == 'o') )
    			{
    				alt216 = 2;
    			}
    			else if ( (LA216_2 == 'O') )
    			{
    				alt216 = 3;
    			}
    			else 
    			{
    				// 'V' followed by anything but 'o' or 'O' fails at lookahead depth 2.
    				NoViableAltException nvae =
    					new NoViableAltException("", 216, 2, input, 2);

    				throw nvae;
    			}
    		}
    		else 
    		{
    			// A first character other than 'v' or 'V' fails at depth 1, with nothing consumed.
    			NoViableAltException nvae =
    				new NoViableAltException("", 216, 0, input, 1);

    			throw nvae;
    		}
    		// For alternatives 2 and 3 the lookahead has already confirmed both characters, so
    		// Match cannot fail on them; only alternative 1 still checks its second character
    		// here.
    		switch (alt216) 
    		{
    		    case 1 :
    		        // DateReferenceGrammarEs.g:93:7: 'vo'
    		        {
    		        	Match("vo"); 


    		        }
    		        break;
    		    case 2 :
    		        // DateReferenceGrammarEs.g:93:14: 'Vo'
    		        {
    		        	Match("Vo"); 


    		        }
    		        break;
    		    case 3 :
    		        // DateReferenceGrammarEs.g:93:21: 'VO'
    		        {
    		        	Match("VO"); 


    		        }
    		        break;

    		}
    		// Every successful VO token is exactly two characters long.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end VO

    // $ANTLR start APOSTROPHE
    [GrammarRule("APOSTROPHE")]
    private void mAPOSTROPHE()
    {
    	try
    	{
    		int _type = APOSTROPHE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:94:11: ( '\\'' | '\\u02bc' | '\\u2019' | '\\u275c' )
    		// DateReferenceGrammarEs.g:
    		{
    			// Accepts one of four apostrophe-like characters, so typographic quotes produce
    			// the same token type as the ASCII one: the ASCII apostrophe, U+02BC modifier
    			// letter apostrophe, U+2019 right single quotation mark and U+275C heavy single
    			// comma quotation mark ornament.
    			if ( input.LA(1) == '\'' || input.LA(1) == '\u02bc' || input.LA(1) == '\u2019' || input.LA(1) == '\u275c' ) 
    			{
    				// Exactly one character is consumed, so two apostrophes in a row become two
    				// APOSTROPHE tokens.
    				input.Consume();
    			}
    			else 
    			{
    				// On any other character a MismatchedSetException is built at the current
    				// position and handed to the base lexer's Recover. It is then rethrown, so
    				// mTokens and its caller see the failure.
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end APOSTROPHE

    // $ANTLR start DASH
    [GrammarRule("DASH")]
    private void mDASH()
    {
    	try
    	{
    		int _type = DASH;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:95:5: ( '-' | '\\u2010' | '\\u2012' .. '\\u2015' | '\\u2212' )
    		// DateReferenceGrammarEs.g:
    		{
    			// Accepts the ASCII hyphen-minus, U+2010 hyphen, the range U+2012 to U+2015
    			// (figure dash, en dash, em dash, horizontal bar) and U+2212 minus sign. U+2011
    			// non-breaking hyphen lies outside the range and is not a DASH.
    			if ( input.LA(1) == '-' || input.LA(1) == '\u2010' || (input.LA(1) >= '\u2012' && input.LA(1) <= '\u2015') || input.LA(1) == '\u2212' ) 
    			{
    				// One dash character per token, so '--' yields two DASH tokens.
    				input.Consume();
    			}
    			else 
    			{
    				// Same failure path as APOSTROPHE: Recover runs, then the set exception is
    				// rethrown.
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end DASH

    // $ANTLR start WS
    [GrammarRule("WS")]
    private void mWS()
    {
    	try
    	{
    		int _type = WS;
    		// The channel is the default one, not a hidden channel, so WS tokens reach the parser
    		// like any other token.
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:99:3: ( ( WHITESPACE )+ )
    		// DateReferenceGrammarEs.g:99:10: ( WHITESPACE )+
    		{
    			// DateReferenceGrammarEs.g:99:10: ( WHITESPACE )+
    			int cnt217 = 0;
    			// Loop for one or more whitespace characters. cnt217 counts those consumed, so the
    			// exit branch can tell an empty run from a finished one.
    			while ( true )
    			{
    				int alt217 = 2;
    				int LA217_0 = input.LA(1);

    				// The whitespace set is tab through carriage return (U+0009 to U+000D), space,
    				// U+0085 next line, U+00A0 no-break space, U+1680, U+180E, U+2000 to U+200A,
    				// U+2028 and U+2029 line and paragraph separators, U+202F, U+205F and U+3000.
    				if ( ((LA217_0 >= '\t' && LA217_0 <= '\r') || LA217_0 == ' ' || LA217_0 == '\u0085' || LA217_0 == '\u00a0' || LA217_0 == '\u1680' || LA217_0 == '\u180e' || (LA217_0 >= '\u2000' && LA217_0 <= '\u200a') || (LA217_0 >= '\u2028' && LA217_0 <= '\u2029') || LA217_0 == '\u202f' || LA217_0 == '\u205f' || LA217_0 == '\u3000') )
    				{
    					alt217 = 1;
    				}


    				switch (alt217) 
    				{
    					case 1 :
    						// DateReferenceGrammarEs.g:
    						{
    							// The same set is tested again before consuming. The outer test
    							// has just passed on the same unconsumed character, so this branch
    							// consumes it.
    							if ( (input.LA(1) >= '\t' && input.LA(1) <= '\r') || input.LA(1) == ' ' || input.LA(1) == '\u0085' || input.LA(1) == '\u00a0' || input.LA(1) == '\u1680' || input.LA(1) == '\u180e' || (input.LA(1) >= '\u2000' && input.LA(1) <= '\u200a') || (input.LA(1) >= '\u2028' && input.LA(1) <= '\u2029') || input.LA(1) == '\u202f' || input.LA(1) == '\u205f' || input.LA(1) == '\u3000' ) 
    							{
    								input.Consume();
    							}
    							else 
    							{
    								MismatchedSetException mse = new MismatchedSetException(null,input);
    								Recover(mse);
    								throw mse;
    							}


    						}
    						break;

    					default:
    						// Exits once at least one character was taken. For two spaces followed
    						// by '12', both spaces are consumed, '1' fails the set test and the
    						// loop leaves with cnt217 at 2.
    						if ( cnt217 >= 1 ) goto loop217;
    						// Zero whitespace characters means the rule was entered on a
    						// non-whitespace character; this is reported as EarlyExitException for
    						// decision 217.
    						EarlyExitException eee = new EarlyExitException( 217, input );
    						throw eee;
    				}
    				// Counted only after a character was consumed, because the default branch
    				// either jumps out or throws before reaching this line.
    				cnt217++;
    			}
    			loop217:
    				;	// Stops C# compiler whinging that label 'loop217' has no statements

    		}

    		// One WS token covers the whole run, including line breaks mixed with spaces.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end WS

    // $ANTLR start WHITESPACE
    [GrammarRule("WHITESPACE")]
    private void mWHITESPACE()
    {
    	// Consumes one character from the same set as WS, but writes neither state.type nor
    	// state.channel, so it sets no token kind of its own.
    	try
    	{
    		// DateReferenceGrammarEs.g:103:16: ( '\\t' .. '\\r' | ' ' | '\\u0085' | '\\u00a0' | '\\u1680' | '\\u180e' | '\\u2000' .. '\\u200a' | '\\u2028' | '\\u2029' | '\\u202f' | '\\u205f' | '\\u3000' )
    		// DateReferenceGrammarEs.g:
    		{
    			if ( (input.LA(1) >= '\t' && input.LA(1) <= '\r') || input.LA(1) == ' ' || input.LA(1) == '\u0085' || input.LA(1) == '\u00a0' || input.LA(1) == '\u1680' || input.LA(1) == '\u180e' || (input.LA(1) >= '\u2000' && input.LA(1) <= '\u200a') || (input.LA(1) >= '\u2028' && input.LA(1) <= '\u2029') || input.LA(1) == '\u202f' || input.LA(1) == '\u205f' || input.LA(1) == '\u3000' ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				// A non-whitespace character takes the same Recover-then-throw path as the
    				// other set rules.
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end WHITESPACE

    // $ANTLR start PERIOD
    [GrammarRule("PERIOD")]
    private void mPERIOD()
    {
    	try
    	{
    		int _type = PERIOD;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:104:8: ( '.' )
    		// DateReferenceGrammarEs.g:104:15: '.'
    		{
    			// Match(char) consumes the character if it equals '.' and throws otherwise, so a
    			// PERIOD token is always one character.
    			Match('.'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end PERIOD

    // $ANTLR start COLON
    [GrammarRule("COLON")]
    private void mCOLON()
    {
    	try
    	{
    		int _type = COLON;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:105:7: ( ':' )
    		// DateReferenceGrammarEs.g:105:15: ':'
    		{
    			// One ':' per token, matched the same way as PERIOD.
    			Match(':'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end COLON

    // $ANTLR start SLASH
    [GrammarRule("SLASH")]
    private void mSLASH()
    {
    	try
    	{
    		int _type = SLASH;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:106:7: ( '/' )
    		// DateReferenceGrammarEs.g:106:17: '/'
    		{
    			// One ASCII '/' per token; other slash-like characters are not accepted by this
    			// rule.
    			Match('/'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end SLASH

    // $ANTLR start COMMA
    [GrammarRule("COMMA")]
    private void mCOMMA()
    {
    	try
    	{
    		int _type = COMMA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:107:7: ( ',' )
    		// DateReferenceGrammarEs.g:107:15: ','
    		{
    			// One ASCII ',' per token.
    			Match(','); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end COMMA

    // $ANTLR start ORDINAL_FEMININE
    [GrammarRule("ORDINAL_FEMININE")]
    private void mORDINAL_FEMININE()
    {
    	try
    	{
    		int _type = ORDINAL_FEMININE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:108:19: ( '\\u00aa' )
    		// DateReferenceGrammarEs.g:108:27: '\\u00aa'
    		{
    			// Only the precomposed U+00AA feminine ordinal indicator ª is accepted; a plain or
    			// raised 'a' does not match here.
    			Match('\u00aa'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end ORDINAL_FEMININE

    // $ANTLR start ORDINAL_MASCULINE
    [GrammarRule("ORDINAL_MASCULINE")]
    private void mORDINAL_MASCULINE()
    {
    	try
    	{
    		int _type = ORDINAL_MASCULINE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:109:20: ( '\\u00ba' )
    		// DateReferenceGrammarEs.g:109:28: '\\u00ba'
    		{
    			// Only U+00BA, the masculine ordinal indicator º. The look-alike degree sign
    			// U+00B0 is a different character and does not match.
    			Match('\u00ba'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end ORDINAL_MASCULINE

    // $ANTLR start LEFT_PAREN
    [GrammarRule("LEFT_PAREN")]
    private void mLEFT_PAREN()
    {
    	try
    	{
    		int _type = LEFT_PAREN;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:110:11: ( '(' )
    		// DateReferenceGrammarEs.g:110:19: '('
    		{
    			// One ASCII '(' per token.
    			Match('('); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end LEFT_PAREN

    // $ANTLR start RIGHT_PAREN
    [GrammarRule("RIGHT_PAREN")]
    private void mRIGHT_PAREN()
    {
    	try
    	{
    		int _type = RIGHT_PAREN;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:111:12: ( ')' )
    		// DateReferenceGrammarEs.g:111:20: ')'
    		{
    			// One ASCII ')' per token; nothing here checks that parentheses are balanced.
    			Match(')'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end RIGHT_PAREN

    // $ANTLR start ONE_DIGIT_NUMBER
    [GrammarRule("ONE_DIGIT_NUMBER")]
    private void mONE_DIGIT_NUMBER()
    {
    	try
    	{
    		int _type = ONE_DIGIT_NUMBER;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:115:19: ( '0' .. '9' )
    		// DateReferenceGrammarEs.g:
    		{
    			// One ASCII digit from '0' to '9'; digits from other scripts fail this range test.
    			if ( (input.LA(1) >= '0' && input.LA(1) <= '9') ) 
    			{
    				// Consumes exactly one digit; whether one digit or a longer run is lexed is
    				// decided before this rule is entered.
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end ONE_DIGIT_NUMBER

    // $ANTLR start TWO_DIGIT_NUMBER
    [GrammarRule("TWO_DIGIT_NUMBER")]
    private void mTWO_DIGIT_NUMBER()
    {
    	try
    	{
    		int _type = TWO_DIGIT_NUMBER;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:116:20: ( DIGIT DIGIT )
    		// DateReferenceGrammarEs.g:116:28: DIGIT DIGIT
    		{
    			// Two mDIGIT calls in sequence. Each consumes one digit or throws, so '7a' fails
    			// on the second call, after the '7' has been taken.
    			mDIGIT(); 

    			mDIGIT(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end TWO_DIGIT_NUMBER

    // $ANTLR start THREE_DIGIT_NUMBER
    [GrammarRule("THREE_DIGIT_NUMBER")]
    private void mTHREE_DIGIT_NUMBER()
    {
    	try
    	{
    		int _type = THREE_DIGIT_NUMBER;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:117:22: ( DIGIT DIGIT DIGIT )
    		// DateReferenceGrammarEs.g:117:30: DIGIT DIGIT DIGIT
    		{
    			// Three digits exactly, taken one mDIGIT call at a time; a non-digit at any of the
    			// three positions throws.
    			mDIGIT(); 

    			mDIGIT(); 

    			mDIGIT(); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end THREE_DIGIT_NUMBER

    // $ANTLR start LONG_NUMBER
    [GrammarRule("LONG_NUMBER")]
    private void mLONG_NUMBER()
    {
    	try
    	{
    		int _type = LONG_NUMBER;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:118:13: ( DIGIT DIGIT DIGIT ( DIGIT )+ )
    		// DateReferenceGrammarEs.g:118:21: DIGIT DIGIT DIGIT ( DIGIT )+
    		{
    			// Three fixed digits followed by a loop that needs at least one more, so a
    			// LONG_NUMBER always has four or more digits. '2024' consumes '202' here and '4'
    			// in the loop.
    			mDIGIT(); 

    			mDIGIT(); 

    			mDIGIT(); 

    			// DateReferenceGrammarEs.g:118:39: ( DIGIT )+
    			int cnt218 = 0;
    			// The loop has no upper bound, so a run of twelve digits becomes one token. The
    			// text is never converted to a number here, so its length cannot overflow anything
    			// in this rule.
    			while ( true )
    			{
    				int alt218 = 2;
    				int LA218_0 = input.LA(1);

    				if ( ((LA218_0 >= '0' && LA218_0 <= '9')) )
    				{
    					alt218 = 1;
    				}


    				switch (alt218) 
    				{
    					case 1 :
    						// DateReferenceGrammarEs.g:
    						{
    							if ( (input.LA(1) >= '0' && input.LA(1) <= '9') ) 
    							{
    								input.Consume();
    							}
    							else 
    							{
    								MismatchedSetException mse = new MismatchedSetException(null,input);
    								Recover(mse);
    								throw mse;
    							}


    						}
    						break;

    					default:
    						// Leaves once at least one extra digit was taken; the first non-digit
    						// stays in the input for the next token.
    						if ( cnt218 >= 1 ) goto loop218;
    						// '123' followed by a space reaches here with cnt218 at 0, so three
    						// digits alone cannot form this token and EarlyExitException is
    						// thrown.
    						EarlyExitException eee = new EarlyExitException( 218, input );
    						throw eee;
    				}
    				cnt218++;
    			}
    			loop218:
    				;	// Stops C# compiler whinging that label 'loop218' has no statements

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end LONG_NUMBER

    // $ANTLR start DIGIT
    [GrammarRule("DIGIT")]
    private void mDIGIT()
    {
    	// Consumes one ASCII digit and sets no token type, so the type that is emitted is whatever
    	// the calling number rule sets.
    	try
    	{
    		// DateReferenceGrammarEs.g:120:13: ( '0' .. '9' )
    		// DateReferenceGrammarEs.g:
    		{
    			if ( (input.LA(1) >= '0' && input.LA(1) <= '9') ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				// A non-digit fails here. When called from the number rules, the digits
    				// already consumed by earlier mDIGIT calls stay consumed.
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end DIGIT

    // $ANTLR start ROMAN_NUMERAL
    [GrammarRule("ROMAN_NUMERAL")]
    private void mROMAN_NUMERAL()
    {
    	try
    	{
    		int _type = ROMAN_NUMERAL;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:122:15: ( ( 'C' .. 'D' | 'I' | 'L' .. 'M' | 'V' | 'X' )+ )
    		// DateReferenceGrammarEs.g:122:23: ( 'C' .. 'D' | 'I' | 'L' .. 'M' | 'V' | 'X' )+
    		{
    			// DateReferenceGrammarEs.g:122:23: ( 'C' .. 'D' | 'I' | 'L' .. 'M' | 'V' | 'X' )+
    			int cnt219 = 0;
    			// Takes one or more uppercase letters from C, D, I, L, M, V and X ('C'..'D' and
    			// 'L'..'M' are two-letter ranges); lowercase 'xiv' is not matched.
    			while ( true )
    			{
    				int alt219 = 2;
    				int LA219_0 = input.LA(1);

    				// No ordering rules are checked, so 'IIIIM' or 'VX' forms one token just like
    				// 'XIV'; the rule yields only the text, not a value.
    				if ( ((LA219_0 >= 'C' && LA219_0 <= 'D') || LA219_0 == 'I' || (LA219_0 >= 'L' && LA219_0 <= 'M') || LA219_0 == 'V' || LA219_0 == 'X') )
    				{
    					alt219 = 1;
    				}


    				switch (alt219) 
    				{
    					case 1 :
    						// DateReferenceGrammarEs.g:
    						{
    							if ( (input.LA(1) >= 'C' && input.LA(1) <= 'D') || input.LA(1) == 'I' || (input.LA(1) >= 'L' && input.LA(1) <= 'M') || input.LA(1) == 'V' || input.LA(1) == 'X' ) 
    							{
    								input.Consume();
    							}
    							else 
    							{
    								MismatchedSetException mse = new MismatchedSetException(null,input);
    								Recover(mse);
    								throw mse;
    							}


    						}
    						break;

    					default:
    						// For 'MCMXC,' the loop consumes five letters, stops at ',' with
    						// cnt219 at 5 and leaves the comma for COMMA.
    						if ( cnt219 >= 1 ) goto loop219;
    						// Entering on a letter outside the set with no numeral consumed throws
    						// EarlyExitException for decision 219.
    						EarlyExitException eee = new EarlyExitException( 219, input );
    						throw eee;
    				}
    				cnt219++;
    			}
    			loop219:
    				;	// Stops C# compiler whinging that label 'loop219' has no statements

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end ROMAN_NUMERAL

    // $ANTLR start NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE
    [GrammarRule("NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE")]
    private void mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE()
    {
    	try
    	{
    		int _type = NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:126:99: ( '#' | '%' | '*' .. '+' | '\\u00bc' .. '\\u00be' )
    		// DateReferenceGrammarEs.g:
    		{
    			// One character from '#', '%', '*', '+' or the vulgar fractions ¼, ½ and ¾ (U+00BC
    			// to U+00BE); '*'..'+' is a two-character range.
    			if ( input.LA(1) == '#' || input.LA(1) == '%' || (input.LA(1) >= '*' && input.LA(1) <= '+') || (input.LA(1) >= '\u00bc' && input.LA(1) <= '\u00be') ) 
    			{
    				input.Consume();
    			}
    			else 
    			{
    				MismatchedSetException mse = new MismatchedSetException(null,input);
    				Recover(mse);
    				throw mse;
    			}


    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE

    // $ANTLR start NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE
    [GrammarRule("NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE")]
    private void mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE()
    {
    	try
    	{
    		int _type = NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:127:89: ( '\\u00a7' )
    		// DateReferenceGrammarEs.g:127:97: '\\u00a7'
    		{
    			// Only the section sign § (U+00A7) is accepted.
    			Match('\u00a7'); 

    		}

    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE

    // $ANTLR start UNKNOWN_WORD
    [GrammarRule("UNKNOWN_WORD")]
    private void mUNKNOWN_WORD()
    {
    	try
    	{
    		int _type = UNKNOWN_WORD;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:130:32: ( ( 'A' .. 'Z' | 'a' .. 'z' | '\\u00b4' | '\\u00c1' | '\\u00c9' | '\\u00cd' | '\\u00d1' | '\\u00d3' | '\\u00da' | '\\u00dc' | '\\u00e1' | '\\u00e9' | '\\u00ed' | '\\u00f1' | '\\u00f3' | '\\u00fa' | '\\u00fc' | '\\u02ca' | '\\u0301' )+ )
    		// DateReferenceGrammarEs.g:130:34: ( 'A' .. 'Z' | 'a' .. 'z' | '\\u00b4' | '\\u00c1' | '\\u00c9' | '\\u00cd' | '\\u00d1' | '\\u00d3' | '\\u00da' | '\\u00dc' | '\\u00e1' | '\\u00e9' | '\\u00ed' | '\\u00f1' | '\\u00f3' | '\\u00fa' | '\\u00fc' | '\\u02ca' | '\\u0301' )+
    		{
    			// DateReferenceGrammarEs.g:130:34: ( 'A' .. 'Z' | 'a' .. 'z' | '\\u00b4' | '\\u00c1' | '\\u00c9' | '\\u00cd' | '\\u00d1' | '\\u00d3' | '\\u00da' | '\\u00dc' | '\\u00e1' | '\\u00e9' | '\\u00ed' | '\\u00f1' | '\\u00f3' | '\\u00fa' | '\\u00fc' | '\\u02ca' | '\\u0301' )+
    			int cnt220 = 0;
    			// One or more letters; cnt220 counts them so that a word of zero letters throws
    			// instead of producing an empty token.
    			while ( true )
    			{
    				int alt220 = 2;
    				int LA220_0 = input.LA(1);

    				// The set holds ASCII letters, Á É Í Ñ Ó Ú Ü in both cases, the acute accent
    				// U+00B4, the modifier acute U+02CA and the combining acute U+0301, so an 'e'
    				// followed by a combining accent stays within one word. Letters such as 'ç' or
    				// 'à' are outside the set and end the word.
    				if ( (LA220_0 >= 'A' && LA220_0 <= 'Z') || (LA220_0 >= 'a' && LA220_0 <= 'z') || LA220_0 == '\u00b4' || LA220_0 == '\u00c1' || LA220_0 == '\u00c9' || LA220_0 == '\u00cd' || LA220_0 == '\u00d1' || LA220_0 == '\u00d3' || LA220_0 == '\u00da' || LA220_0 == '\u00dc' || LA220_0 == '\u00e1' || LA220_0 == '\u00e9' || LA220_0 == '\u00ed' || LA220_0 == '\u00f1' || LA220_0 == '\u00f3' || LA220_0 == '\u00fa' || LA220_0 == '\u00fc' || LA220_0 == '\u02ca' || LA220_0 == '\u0301' )
    				{
    					alt220 = 1;
    				}


    				switch (alt220) 
    				{
    					case 1 :
    						// DateReferenceGrammarEs.g:
    						{
    							if ( (input.LA(1) >= 'A' && input.LA(1) <= 'Z') || (input.LA(1) >= 'a' && input.LA(1) <= 'z') || input.LA(1) == '\u00b4' || input.LA(1) == '\u00c1' || input.LA(1) == '\u00c9' || input.LA(1) == '\u00cd' || input.LA(1) == '\u00d1' || input.LA(1) == '\u00d3' || input.LA(1) == '\u00da' || input.LA(1) == '\u00dc' || input.LA(1) == '\u00e1' || input.LA(1) == '\u00e9' || input.LA(1) == '\u00ed' || input.LA(1) == '\u00f1' || input.LA(1) == '\u00f3' || input.LA(1) == '\u00fa' || input.LA(1) == '\u00fc' || input.LA(1) == '\u02ca' || input.LA(1) == '\u0301' ) 
    							{
    								input.Consume();
    							}
    							else 
    							{
    								MismatchedSetException mse = new MismatchedSetException(null,input);
    								Recover(mse);
    								throw mse;
    							}


    						}
    						break;

    					default:
    						// For 'mañana 5' the loop takes six characters, including ñ (U+00F1),
    						// stops at the space with cnt220 at 6, and the space is left for WS.
    						if ( cnt220 >= 1 ) goto loop220;
    						EarlyExitException eee = new EarlyExitException( 220, input );
    						throw eee;
    				}
    				cnt220++;
    			}
    			loop220:
    				;	// Stops C# compiler whinging that label 'loop220' has no statements

    		}

    		// Any run of these letters gets this single type, whatever the word is.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end UNKNOWN_WORD

    // $ANTLR start CATCH_ALL
    [GrammarRule("CATCH_ALL")]
    private void mCATCH_ALL()
    {
    	try
    	{
    		int _type = CATCH_ALL;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:130:591: ( . )
    		// DateReferenceGrammarEs.g:130:599: .
    		{
    			// MatchAny consumes the next character with no set test, so any character the
    			// other rules do not take can still get a token of its own.
    			MatchAny(); 

    		}

    		// Like the other rules, a CATCH_ALL token goes to the default channel, so the parser
    		// receives it.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        	// do for sure before leaving
    	}
    }
    // $ANTLR end CATCH_ALL

    override public void mTokens() // throws RecognitionException 
    {
        // DateReferenceGrammarEs.g:1:8: ( LETTER_A | LETTER_C | LETTER_D | LETTER_J | LETTER_M | LETTER_O | LETTER_P | LETTER_S | LETTER_U | LETTER_Y | LETTER_MARK_O | ABR | ABRIL | AC | AGO | AGOSTO | AL | ALREDEDOR | ALREDEDORES | AM | ANO | ANOS | ANTES | APROX | APROXIMADAMENTE | AUSTRAL | CA | CASI | CATORCE | CATORCEAVA | CATORCEAVO | CERCA | CIEN | CIERRE | CINCO | CINCUENTA | CINCUENTAVA | CINCUENTAVO | CIRCA | COMIENZO | COMIENZOS | CUARENTA | CUARENTAVA | CUARENTAVO | CUARTA | CUARTO | CUATRO | DA | DC | DE | DECADA | DECADAS | DECIMA | DECIMO | DEL | DESDE | DESPUES | DIC | DICIEMBRE | DIECINUEVE | DIECINUEVEAVA | DIECINUEVEAVO | DIECIOCHO | DIECIOCHOAVA | DIECIOCHOAVO | DIECISEIS | DIECISEISAVA | DIECISEISAVO | DIECISIETE | DIECISIETEAVA | DIECISIETEAVO | DIEZ | DO | DOCE | DOCEAVA | DOCEAVO | DOM | DOMINGO | DOS | EL | EN | ENE | ENERO | ENTRE | ER | FEB | FEBRERO | FIN | FINAL | FINALES | FINES | HACIA | HASTA | HEMISFERIO | INVIERNO | JESUCRISTO | JUE | JUEVES | JUL | JULIO | JUN | JUNIO | LA | LAS | LO | LOS | LUN | LUNES | MA | MAR | MARTES | MARZO | MAS | MAY | MAYO | MEDIA | MEDIADOS | MEDIO | MENOS | MIE | MIERCOLES | MIL | MILENIO | MILENIOS | MITAD | MO | MUY | NA | NO | NOV | NOVENA | NOVENO | NOVENTA | NOVENTAVA | NOVENTAVO | NOVIEMBRE | NUEVE | OCHENTA | OCHENTAVA | OCHENTAVO | OCHO | OCT | OCTAVA | OCTAVO | OCTUBRE | ONCE | ONCEAVA | ONCEAVO | OTONO | PARTE | PERIODO | PM | POR | PRIMAVERA | PRIMER | PRIMERA | PRIMERO | PRINCIPIOS | QUINCE | QUINCEAVA | QUINCEAVO | QUINTA | QUINTO | RA | RO | SAB | SABADO | SEGUNDA | SEGUNDO | SEIS | SEP | SEPTIEMBRE | SEPTIMA | SEPTIMO | SESENTA | SESENTAVA | SESENTAVO | SETENTA | SETENTAVA | SETENTAVO | SETIEMBRE | SEXTA | SEXTO | SIETE | SIGLO | SIGLOS | SS | SUR | TA | TARDE | TEMPRANO | TERCERA | TERCERO | TO | TRECE | TRECEAVA | TRECEAVO | TREINTA | TREINTAVA | TREINTAVO | TRES | TRIMESTRE | ULTIMA | ULTIMO | UNA | UNO | VA | VEINTE | VEINTEAVA | VEINTEAVO | VEINTICINCO | VEINTICUATRO | VEINTIDOS | VEINTINUEVE | VEINTIOCHO | VEINTISEIS | VEINTISIETE | VEINTITRES | VEINTIUNAVA | VEINTIUNAVO | VEINTIUNO | VERANO | VIE | VIERNES | VIGESIMA | VIGESIMO | VO | APOSTROPHE | DASH | WS | PERIOD | COLON | SLASH | COMMA | ORDINAL_FEMININE | ORDINAL_MASCULINE | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | ROMAN_NUMERAL | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL )
        int alt221 = 247;
        // Predict looks ahead from the current position without consuming and returns a 1-based
        // rule number, following the order of the list in the comment above: 1 is LETTER_A, 228 is
        // APOSTROPHE and 247 is CATCH_ALL. The 247 assigned just before is always overwritten.
        alt221 = dfa221.Predict(input);
        // Each case calls one rule method, which alone sets the token's extent and type. Any
        // exception it throws passes straight out of mTokens.
        switch (alt221) 
        {
            // Cases 1 to 227 are word rules. Their methods check the spelling, while this switch
            // only runs the rule the prediction named.
            case 1 :
                // LETTER_A
                {
                	mLETTER_A(); 


                }
                break;
            case 2 :
                // LETTER_C
                {
                	mLETTER_C(); 


                }
                break;
            case 3 :
                // LETTER_D
                {
                	mLETTER_D(); 


                }
                break;
            case 4 :
                // LETTER_J
                {
                	mLETTER_J(); 


                }
                break;
            case 5 :
                // LETTER_M
                {
                	mLETTER_M(); 


                }
                break;
            case 6 :
                // LETTER_O
                {
                	mLETTER_O(); 


                }
                break;
            case 7 :
                // LETTER_P
                {
                	mLETTER_P(); 


                }
                break;
            case 8 :
                // LETTER_S
                {
                	mLETTER_S(); 


                }
                break;
            case 9 :
                // LETTER_U
                {
                	mLETTER_U(); 


                }
                break;
            case 10 :
                // LETTER_Y
                {
                	mLETTER_Y(); 


                }
                break;
            case 11 :
                // LETTER_MARK_O
                {
                	mLETTER_MARK_O(); 


                }
                break;
            case 12 :
                // ABR
                {
                	mABR(); 


                }
                break;
            case 13 :
                // ABRIL
                {
                	mABRIL(); 


                }
                break;
            case 14 :
                // AC
                {
                	mAC(); 


                }
                break;
            case 15 :
                // AGO
                {
                	mAGO(); 


                }
                break;
            case 16 :
                // AGOSTO
                {
                	mAGOSTO(); 


                }
                break;
            case 17 :
                // AL
                {
                	mAL(); 


                }
                break;
            case 18 :
                // ALREDEDOR
                {
                	mALREDEDOR(); 


                }
                break;
            case 19 :
                // ALREDEDORES
                {
                	mALREDEDORES(); 


                }
                break;
            case 20 :
                // AM
                {
                	mAM(); 


                }
                break;
            case 21 :
                // ANO
                {
                	mANO(); 


                }
                break;
            case 22 :
                // ANOS
                {
                	mANOS(); 


                }
                break;
            case 23 :
                // ANTES
                {
                	mANTES(); 


                }
                break;
            case 24 :
                // APROX
                {
                	mAPROX(); 


                }
                break;
            case 25 :
                // APROXIMADAMENTE
                {
                	mAPROXIMADAMENTE(); 


                }
                break;
            case 26 :
                // AUSTRAL
                {
                	mAUSTRAL(); 


                }
                break;
            case 27 :
                // CA
                {
                	mCA(); 


                }
                break;
            case 28 :
                // CASI
                {
                	mCASI(); 


                }
                break;
            case 29 :
                // CATORCE
                {
                	mCATORCE(); 


                }
                break;
            case 30 :
                // CATORCEAVA
                {
                	mCATORCEAVA(); 


                }
                break;
            case 31 :
                // CATORCEAVO
                {
                	mCATORCEAVO(); 


                }
                break;
            case 32 :
                // CERCA
                {
                	mCERCA(); 


                }
                break;
            case 33 :
                // CIEN
                {
                	mCIEN(); 


                }
                break;
            case 34 :
                // CIERRE
                {
                	mCIERRE(); 


                }
                break;
            case 35 :
                // CINCO
                {
                	mCINCO(); 


                }
                break;
            case 36 :
                // CINCUENTA
                {
                	mCINCUENTA(); 


                }
                break;
            case 37 :
                // CINCUENTAVA
                {
                	mCINCUENTAVA(); 


                }
                break;
            case 38 :
                // CINCUENTAVO
                {
                	mCINCUENTAVO(); 


                }
                break;
            case 39 :
                // CIRCA
                {
                	mCIRCA(); 


                }
                break;
            case 40 :
                // COMIENZO
                {
                	mCOMIENZO(); 


                }
                break;
            case 41 :
                // COMIENZOS
                {
                	mCOMIENZOS(); 


                }
                break;
            case 42 :
                // CUARENTA
                {
                	mCUARENTA(); 


                }
                break;
            case 43 :
                // CUARENTAVA
                {
                	mCUARENTAVA(); 


                }
                break;
            case 44 :
                // CUARENTAVO
                {
                	mCUARENTAVO(); 


                }
                break;
            case 45 :
                // CUARTA
                {
                	mCUARTA(); 


                }
                break;
            case 46 :
                // CUARTO
                {
                	mCUARTO(); 


                }
                break;
            case 47 :
                // CUATRO
                {
                	mCUATRO(); 


                }
                break;
            case 48 :
                // DA
                {
                	mDA(); 


                }
                break;
            case 49 :
                // DC
                {
                	mDC(); 


                }
                break;
            case 50 :
                // DE
                {
                	mDE(); 


                }
                break;
            case 51 :
                // DECADA
                {
                	mDECADA(); 


                }
                break;
            case 52 :
                // DECADAS
                {
                	mDECADAS(); 


                }
                break;
            case 53 :
                // DECIMA
                {
                	mDECIMA(); 


                }
                break;
            case 54 :
                // DECIMO
                {
                	mDECIMO(); 


                }
                break;
            case 55 :
                // DEL
                {
                	mDEL(); 


                }
                break;
            case 56 :
                // DESDE
                {
                	mDESDE(); 


                }
                break;
            case 57 :
                // DESPUES
                {
                	mDESPUES(); 


                }
                break;
            case 58 :
                // DIC
                {
                	mDIC(); 


                }
                break;
            case 59 :
                // DICIEMBRE
                {
                	mDICIEMBRE(); 


                }
                break;
            case 60 :
                // DIECINUEVE
                {
                	mDIECINUEVE(); 


                }
                break;
            case 61 :
                // DIECINUEVEAVA
                {
                	mDIECINUEVEAVA(); 


                }
                break;
            case 62 :
                // DIECINUEVEAVO
                {
                	mDIECINUEVEAVO(); 


                }
                break;
            case 63 :
                // DIECIOCHO
                {
                	mDIECIOCHO(); 


                }
                break;
            case 64 :
                // DIECIOCHOAVA
                {
                	mDIECIOCHOAVA(); 


                }
                break;
            case 65 :
                // DIECIOCHOAVO
                {
                	mDIECIOCHOAVO(); 


                }
                break;
            case 66 :
                // DIECISEIS
                {
                	mDIECISEIS(); 


                }
                break;
            case 67 :
                // DIECISEISAVA
                {
                	mDIECISEISAVA(); 


                }
                break;
            case 68 :
                // DIECISEISAVO
                {
                	mDIECISEISAVO(); 


                }
                break;
            case 69 :
                // DIECISIETE
                {
                	mDIECISIETE(); 


                }
                break;
            case 70 :
                // DIECISIETEAVA
                {
                	mDIECISIETEAVA(); 


                }
                break;
            case 71 :
                // DIECISIETEAVO
                {
                	mDIECISIETEAVO(); 


                }
                break;
            case 72 :
                // DIEZ
                {
                	mDIEZ(); 


                }
                break;
            case 73 :
                // DO
                {
                	mDO(); 


                }
                break;
            case 74 :
                // DOCE
                {
                	mDOCE(); 


                }
                break;
            case 75 :
                // DOCEAVA
                {
                	mDOCEAVA(); 


                }
                break;
            case 76 :
                // DOCEAVO
                {
                	mDOCEAVO(); 


                }
                break;
            case 77 :
                // DOM
                {
                	mDOM(); 


                }
                break;
            case 78 :
                // DOMINGO
                {
                	mDOMINGO(); 


                }
                break;
            case 79 :
                // DOS
                {
                	mDOS(); 


                }
                break;
            case 80 :
                // EL
                {
                	mEL(); 


                }
                break;
            case 81 :
                // EN
                {
                	mEN(); 


                }
                break;
            case 82 :
                // ENE
                {
                	mENE(); 


                }
                break;
            case 83 :
                // ENERO
                {
                	mENERO(); 


                }
                break;
            case 84 :
                // ENTRE
                {
                	mENTRE(); 


                }
                break;
            case 85 :
                // ER
                {
                	mER(); 


                }
                break;
            case 86 :
                // FEB
                {
                	mFEB(); 


                }
                break;
            case 87 :
                // FEBRERO
                {
                	mFEBRERO(); 


                }
                break;
            case 88 :
                // FIN
                {
                	mFIN(); 


                }
                break;
            case 89 :
                // FINAL
                {
                	mFINAL(); 


                }
                break;
            case 90 :
                // FINALES
                {
                	mFINALES(); 


                }
                break;
            case 91 :
                // FINES
                {
                	mFINES(); 


                }
                break;
            case 92 :
                // HACIA
                {
                	mHACIA(); 


                }
                break;
            case 93 :
                // HASTA
                {
                	mHASTA(); 


                }
                break;
            case 94 :
                // HEMISFERIO
                {
                	mHEMISFERIO(); 


                }
                break;
            case 95 :
                // INVIERNO
                {
                	mINVIERNO(); 


                }
                break;
            case 96 :
                // JESUCRISTO
                {
                	mJESUCRISTO(); 


                }
                break;
            case 97 :
                // JUE
                {
                	mJUE(); 


                }
                break;
            case 98 :
                // JUEVES
                {
                	mJUEVES(); 


                }
                break;
            case 99 :
                // JUL
                {
                	mJUL(); 


                }
                break;
            case 100 :
                // JULIO
                {
                	mJULIO(); 


                }
                break;
            case 101 :
                // JUN
                {
                	mJUN(); 


                }
                break;
            case 102 :
                // JUNIO
                {
                	mJUNIO(); 


                }
                break;
            case 103 :
                // LA
                {
                	mLA(); 


                }
                break;
            case 104 :
                // LAS
                {
                	mLAS(); 


                }
                break;
            case 105 :
                // LO
                {
                	mLO(); 


                }
                break;
            case 106 :
                // LOS
                {
                	mLOS(); 


                }
                break;
            case 107 :
                // LUN
                {
                	mLUN(); 


                }
                break;
            case 108 :
                // LUNES
                {
                	mLUNES(); 


                }
                break;
            case 109 :
                // MA
                {
                	mMA(); 


                }
                break;
            case 110 :
                // MAR
                {
                	mMAR(); 


                }
                break;
            case 111 :
                // MARTES
                {
                	mMARTES(); 


                }
                break;
            case 112 :
                // MARZO
                {
                	mMARZO(); 


                }
                break;
            case 113 :
                // MAS
                {
                	mMAS(); 


                }
                break;
            case 114 :
                // MAY
                {
                	mMAY(); 


                }
                break;
            case 115 :
                // MAYO
                {
                	mMAYO(); 


                }
                break;
            case 116 :
                // MEDIA
                {
                	mMEDIA(); 


                }
                break;
            case 117 :
                // MEDIADOS
                {
                	mMEDIADOS(); 


                }
                break;
            case 118 :
                // MEDIO
                {
                	mMEDIO(); 


                }
                break;
            case 119 :
                // MENOS
                {
                	mMENOS(); 


                }
                break;
            case 120 :
                // MIE
                {
                	mMIE(); 


                }
                break;
            case 121 :
                // MIERCOLES
                {
                	mMIERCOLES(); 


                }
                break;
            case 122 :
                // MIL
                {
                	mMIL(); 


                }
                break;
            case 123 :
                // MILENIO
                {
                	mMILENIO(); 


                }
                break;
            case 124 :
                // MILENIOS
                {
                	mMILENIOS(); 


                }
                break;
            case 125 :
                // MITAD
                {
                	mMITAD(); 


                }
                break;
            case 126 :
                // MO
                {
                	mMO(); 


                }
                break;
            case 127 :
                // MUY
                {
                	mMUY(); 


                }
                break;
            case 128 :
                // NA
                {
                	mNA(); 


                }
                break;
            case 129 :
                // NO
                {
                	mNO(); 


                }
                break;
            case 130 :
                // NOV
                {
                	mNOV(); 


                }
                break;
            case 131 :
                // NOVENA
                {
                	mNOVENA(); 


                }
                break;
            case 132 :
                // NOVENO
                {
                	mNOVENO(); 


                }
                break;
            case 133 :
                // NOVENTA
                {
                	mNOVENTA(); 


                }
                break;
            case 134 :
                // NOVENTAVA
                {
                	mNOVENTAVA(); 


                }
                break;
            case 135 :
                // NOVENTAVO
                {
                	mNOVENTAVO(); 


                }
                break;
            case 136 :
                // NOVIEMBRE
                {
                	mNOVIEMBRE(); 


                }
                break;
            case 137 :
                // NUEVE
                {
                	mNUEVE(); 


                }
                break;
            case 138 :
                // OCHENTA
                {
                	mOCHENTA(); 


                }
                break;
            case 139 :
                // OCHENTAVA
                {
                	mOCHENTAVA(); 


                }
                break;
            case 140 :
                // OCHENTAVO
                {
                	mOCHENTAVO(); 


                }
                break;
            case 141 :
                // OCHO
                {
                	mOCHO(); 


                }
                break;
            case 142 :
                // OCT
                {
                	mOCT(); 


                }
                break;
            case 143 :
                // OCTAVA
                {
                	mOCTAVA(); 


                }
                break;
            case 144 :
                // OCTAVO
                {
                	mOCTAVO(); 


                }
                break;
            case 145 :
                // OCTUBRE
                {
                	mOCTUBRE(); 


                }
                break;
            case 146 :
                // ONCE
                {
                	mONCE(); 


                }
                break;
            case 147 :
                // ONCEAVA
                {
                	mONCEAVA(); 


                }
                break;
            case 148 :
                // ONCEAVO
                {
                	mONCEAVO(); 


                }
                break;
            case 149 :
                // OTONO
                {
                	mOTONO(); 


                }
                break;
            case 150 :
                // PARTE
                {
                	mPARTE(); 


                }
                break;
            case 151 :
                // PERIODO
                {
                	mPERIODO(); 


                }
                break;
            case 152 :
                // PM
                {
                	mPM(); 


                }
                break;
            case 153 :
                // POR
                {
                	mPOR(); 


                }
                break;
            case 154 :
                // PRIMAVERA
                {
                	mPRIMAVERA(); 


                }
                break;
            case 155 :
                // PRIMER
                {
                	mPRIMER(); 


                }
                break;
            case 156 :
                // PRIMERA
                {
                	mPRIMERA(); 


                }
                break;
            case 157 :
                // PRIMERO
                {
                	mPRIMERO(); 


                }
                break;
            case 158 :
                // PRINCIPIOS
                {
                	mPRINCIPIOS(); 


                }
                break;
            case 159 :
                // QUINCE
                {
                	mQUINCE(); 


                }
                break;
            case 160 :
                // QUINCEAVA
                {
                	mQUINCEAVA(); 


                }
                break;
            case 161 :
                // QUINCEAVO
                {
                	mQUINCEAVO(); 


                }
                break;
            case 162 :
                // QUINTA
                {
                	mQUINTA(); 


                }
                break;
            case 163 :
                // QUINTO
                {
                	mQUINTO(); 


                }
                break;
            case 164 :
                // RA
                {
                	mRA(); 


                }
                break;
            case 165 :
                // RO
                {
                	mRO(); 


                }
                break;
            case 166 :
                // SAB
                {
                	mSAB(); 


                }
                break;
            case 167 :
                // SABADO
                {
                	mSABADO(); 


                }
                break;
            case 168 :
                // SEGUNDA
                {
                	mSEGUNDA(); 


                }
                break;
            case 169 :
                // SEGUNDO
                {
                	mSEGUNDO(); 


                }
                break;
            case 170 :
                // SEIS
                {
                	mSEIS(); 


                }
                break;
            case 171 :
                // SEP
                {
                	mSEP(); 


                }
                break;
            case 172 :
                // SEPTIEMBRE
                {
                	mSEPTIEMBRE(); 


                }
                break;
            case 173 :
                // SEPTIMA
                {
                	mSEPTIMA(); 


                }
                break;
            case 174 :
                // SEPTIMO
                {
                	mSEPTIMO(); 


                }
                break;
            case 175 :
                // SESENTA
                {
                	mSESENTA(); 


                }
                break;
            case 176 :
                // SESENTAVA
                {
                	mSESENTAVA(); 


                }
                break;
            case 177 :
                // SESENTAVO
                {
                	mSESENTAVO(); 


                }
                break;
            case 178 :
                // SETENTA
                {
                	mSETENTA(); 


                }
                break;
            case 179 :
                // SETENTAVA
                {
                	mSETENTAVA(); 


                }
                break;
            case 180 :
                // SETENTAVO
                {
                	mSETENTAVO(); 


                }
                break;
            case 181 :
                // SETIEMBRE
                {
                	mSETIEMBRE(); 


                }
                break;
            case 182 :
                // SEXTA
                {
                	mSEXTA(); 


                }
                break;
            case 183 :
                // SEXTO
                {
                	mSEXTO(); 


                }
                break;
            case 184 :
                // SIETE
                {
                	mSIETE(); 


                }
                break;
            case 185 :
                // SIGLO
                {
                	mSIGLO(); 


                }
                break;
            case 186 :
                // SIGLOS
                {
                	mSIGLOS(); 


                }
                break;
            case 187 :
                // SS
                {
                	mSS(); 


                }
                break;
            case 188 :
                // SUR
                {
                	mSUR(); 


                }
                break;
            case 189 :
                // TA
                {
                	mTA(); 


                }
                break;
            case 190 :
                // TARDE
                {
                	mTARDE(); 


                }
                break;
            case 191 :
                // TEMPRANO
                {
                	mTEMPRANO(); 


                }
                break;
            case 192 :
                // TERCERA
                {
                	mTERCERA(); 


                }
                break;
            case 193 :
                // TERCERO
                {
                	mTERCERO(); 


                }
                break;
            case 194 :
                // TO
                {
                	mTO(); 


                }
                break;
            case 195 :
                // TRECE
                {
                	mTRECE(); 


                }
                break;
            case 196 :
                // TRECEAVA
                {
                	mTRECEAVA(); 


                }
                break;
            case 197 :
                // TRECEAVO
                {
                	mTRECEAVO(); 


                }
                break;
            case 198 :
                // TREINTA
                {
                	mTREINTA(); 


                }
                break;
            case 199 :
                // TREINTAVA
                {
                	mTREINTAVA(); 


                }
                break;
            case 200 :
                // TREINTAVO
                {
                	mTREINTAVO(); 


                }
                break;
            case 201 :
                // TRES
                {
                	mTRES(); 


                }
                break;
            case 202 :
                // TRIMESTRE
                {
                	mTRIMESTRE(); 


                }
                break;
            case 203 :
                // ULTIMA
                {
                	mULTIMA(); 


                }
                break;
            case 204 :
                // ULTIMO
                {
                	mULTIMO(); 


                }
                break;
            case 205 :
                // UNA
                {
                	mUNA(); 


                }
                break;
            case 206 :
                // UNO
                {
                	mUNO(); 


                }
                break;
            case 207 :
                // VA
                {
                	mVA(); 


                }
                break;
            case 208 :
                // VEINTE
                {
                	mVEINTE(); 


                }
                break;
            case 209 :
                // VEINTEAVA
                {
                	mVEINTEAVA(); 


                }
                break;
            case 210 :
                // VEINTEAVO
                {
                	mVEINTEAVO(); 


                }
                break;
            case 211 :
                // VEINTICINCO
                {
                	mVEINTICINCO(); 


                }
                break;
            case 212 :
                // VEINTICUATRO
                {
                	mVEINTICUATRO(); 


                }
                break;
            case 213 :
                // VEINTIDOS
                {
                	mVEINTIDOS(); 


                }
                break;
            case 214 :
                // VEINTINUEVE
                {
                	mVEINTINUEVE(); 


                }
                break;
            case 215 :
                // VEINTIOCHO
                {
                	mVEINTIOCHO(); 


                }
                break;
            case 216 :
                // VEINTISEIS
                {
                	mVEINTISEIS(); 


                }
                break;
            case 217 :
                // VEINTISIETE
                {
                	mVEINTISIETE(); 


                }
                break;
            case 218 :
                // VEINTITRES
                {
                	mVEINTITRES(); 


                }
                break;
            case 219 :
                // VEINTIUNAVA
                {
                	mVEINTIUNAVA(); 


                }
                break;
            case 220 :
                // VEINTIUNAVO
                {
                	mVEINTIUNAVO(); 


                }
                break;
            case 221 :
                // VEINTIUNO
                {
                	mVEINTIUNO(); 


                }
                break;
            case 222 :
                // VERANO
                {
                	mVERANO(); 


                }
                break;
            case 223 :
                // VIE
                {
                	mVIE(); 


                }
                break;
            case 224 :
                // VIERNES
                {
                	mVIERNES(); 


                }
                break;
            case 225 :
                // VIGESIMA
                {
                	mVIGESIMA(); 


                }
                break;
            // mVIGESIMO repeats its own four-character test, so input it disagrees with surfaces
            // as a NoViableAltException from inside that method.
            case 226 :
                // VIGESIMO
                {
                	mVIGESIMO(); 


                }
                break;
            // mVO consumes only two characters, so if this case is chosen at the start of a longer
            // word, the rest of the word starts a new token.
            case 227 :
                // VO
                {
                	mVO(); 


                }
                break;
            // From here on the cases are punctuation and symbols that each take one character,
            // except WS, which takes a run.
            case 228 :
                // APOSTROPHE
                {
                	mAPOSTROPHE(); 


                }
                break;
            case 229 :
                // DASH
                {
                	mDASH(); 


                }
                break;
            // Consecutive spaces, tabs and line breaks come out as one WS token, because mWS loops
            // over the whole run.
            case 230 :
                // WS
                {
                	mWS(); 


                }
                break;
            case 231 :
                // PERIOD
                {
                	mPERIOD(); 


                }
                break;
            case 232 :
                // COLON
                {
                	mCOLON(); 


                }
                break;
            case 233 :
                // SLASH
                {
                	mSLASH(); 


                }
                break;
            case 234 :
                // COMMA
                {
                	mCOMMA(); 


                }
                break;
            // No rule in this class consumes a digit and ª or º together, so text like '1º' lexes
            // as a number token followed by an ordinal-indicator token.
            case 235 :
                // ORDINAL_FEMININE
                {
                	mORDINAL_FEMININE(); 


                }
                break;
            case 236 :
                // ORDINAL_MASCULINE
                {
                	mORDINAL_MASCULINE(); 


                }
                break;
            case 237 :
                // LEFT_PAREN
                {
                	mLEFT_PAREN(); 


                }
                break;
            case 238 :
                // RIGHT_PAREN
                {
                	mRIGHT_PAREN(); 


                }
                break;
            // The four numeric cases split digit runs by count: one, two, three, or four and more,
            // each rule consuming exactly its own count.
            case 239 :
                // ONE_DIGIT_NUMBER
                {
                	mONE_DIGIT_NUMBER(); 


                }
                break;
            case 240 :
                // TWO_DIGIT_NUMBER
                {
                	mTWO_DIGIT_NUMBER(); 


                }
                break;
            case 241 :
                // THREE_DIGIT_NUMBER
                {
                	mTHREE_DIGIT_NUMBER(); 


                }
                break;
            case 242 :
                // LONG_NUMBER
                {
                	mLONG_NUMBER(); 


                }
                break;
            // 'V' begins both ROMAN_NUMERAL and the uppercase forms of VO and VIGESIMO. The
            // prediction decides which runs, and mROMAN_NUMERAL on 'VO' would stop after the 'V'.
            case 243 :
                // ROMAN_NUMERAL
                {
                	mROMAN_NUMERAL(); 


                }
                break;
            case 244 :
                // NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE
                {
                	mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE(); 


                }
                break;
            case 245 :
                // NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE
                {
                	mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE(); 


                }
                break;
            // The UNKNOWN_WORD set contains every first letter of the keyword literals in this
            // class, such as 'v' and 'V', so keyword cases win over it only through the
            // prediction.
            case 246 :
                // UNKNOWN_WORD
                {
                	mUNKNOWN_WORD(); 


                }
                break;
            // Last case; mCATCH_ALL takes one character of any kind.
            case 247 :
                // CATCH_ALL
                {
                	mCATCH_ALL(); 


                }
                break;

        }
    }


    /// <summary>
    /// Builds dfa221, which mTokens reads on every call, so this has to run before the first token
    /// is requested.
    /// </summary>
    protected override void InitDFAs()
    {
    	// The base initialization runs first; only then is this lexer's own DFA created.
    	base.InitDFAs();
    	// The DFA gets this lexer, so it can read its input, and a delegate to
    	// SpecialStateTransition221, which it calls for states resolved by code rather than by its
    	// transition tables.
    	dfa221 = new DFA221(this, new SpecialStateTransitionHandler(SpecialStateTransition221));
    }
} // end of class DateReferenceGrammarEsLexer

} // end of namespace Sytato.DataTypes.Date
