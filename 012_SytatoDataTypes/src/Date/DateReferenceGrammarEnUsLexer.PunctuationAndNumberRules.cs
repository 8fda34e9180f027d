/*
 * Lexer rules that recognise punctuation, whitespace, runs of digits, fixed lists of words and
 * symbols that may follow a number, plain letter words, and a single-character fallback, each as a
 * private method of the partial lexer class. Every token rule keeps its token type and the default
 * channel in locals and consumes characters from the shared character stream `input`. Only after
 * the whole match succeeds does it copy type and channel into the shared `state`. mWHITESPACE and
 * mDIGIT set no type and only add characters to the rule that calls them. Failures surface as
 * ANTLR recognition exceptions, raised either by the rules themselves or by the runtime's Match
 * calls.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
#pragma warning disable 168, 219
#pragma warning disable 162

internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
{
    /// <summary>
    /// GrammarRuleAttribute ties each method to the grammar rule named in its argument, and every
    /// rule method here carries one. mAPOSTROPHE accepts one character out of a set of four and
    /// gives all four the single token type APOSTROPHE, so later stages need not tell them apart.
    /// </summary>
    [Antlr.Runtime.GrammarRuleAttribute("APOSTROPHE")]
    private void mAPOSTROPHE()
    {
        // Type and channel stay in locals until the match has finished. If a match throws, the
        // writes to state at the end never run, so a failed rule never publishes a half-set token
        // type. DefaultTokenChannel puts the token on the normal channel that the parser reads.
        int type = APOSTROPHE; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2388:2: ( '\\'' | '\\u02bc' | '\\u2019' | '\\u275c' )
            // DateReferenceGrammarEnUs.g3:
            {
                if (input.LA(1) == EARLY || input.LA(1) == 700 || input.LA(1) == 8217 || input.LA(1) == 10076) {
                    // Consume advances the stream by exactly one character, which becomes the
                    // whole text of this token.
                    input.Consume();
                } else {
                    // The failure is reported as a set mismatch at the current input position.
                    // Null is passed where the expected set would go.
                    MismatchedSetException mse = new MismatchedSetException(null, input);
                    // Recover runs before the throw so the runtime's recovery step can move past
                    // the rejected character. The exception still propagates out of the rule
                    // afterwards, and the type and channel writes below are skipped.
                    Recover(mse);
                    throw mse;
                }
            }

            // These writes are reached only after a successful match. They publish the token type
            // and channel for the token built once this rule returns.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    /// <summary>
    /// mDASH accepts one dash-like character out of seven alternatives and gives every one of them
    /// the token type DASH.
    /// </summary>
    [Antlr.Runtime.GrammarRuleAttribute("DASH")]
    private void mDASH()
    {
        int type = DASH; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2448:2: ( '-' | '\\u2010' | '\\u2012' | '\\u2013' | '\\u2014' | '\\u2015' | '\\u2212' )
            // DateReferenceGrammarEnUs.g3:
            {
                if (input.LA(1) == EIGHTIETH || input.LA(1) == 8208 || (input.LA(1) >= 8210 && input.LA(1) <= 8213) || input.LA(1) == 8722)
                {
                    input.Consume();
                }
                else
                {
                    // The failure path is the same as in mAPOSTROPHE: build a set mismatch,
                    // recover, then throw. A character outside the set therefore never becomes a
                    // DASH token.
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    Recover(mse);
                    throw mse;
                }


            }

            // Publishing happens only on success, exactly as in the other token rules.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    /// <summary>
    /// mWS groups a run of one or more whitespace characters into a single WS token. Each character
    /// is checked and consumed by mWHITESPACE.
    /// </summary>
    [Antlr.Runtime.GrammarRuleAttribute("WS")]
    private void mWS()
    {
        // The channel is left at DefaultTokenChannel, so WS tokens are emitted on the normal
        // channel rather than a hidden one, and whatever reads this lexer's tokens receives them.
        int type = WS; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2585:5: ( ( WHITESPACE )+ )
            // DateReferenceGrammarEnUs.g3:2585:9: ( WHITESPACE )+
            {
            	// cnt1 counts completed iterations. It decides whether leaving the loop is a
            	// normal end (at least one character matched) or an EarlyExitException (nothing
            	// matched).
            	int cnt1 = 0;
            	do 
            	{
            	    // alt1 starts at 2, the exit choice, and becomes 1 only when the next
            	    // character can start another WHITESPACE.
            	    int alt1 = 2;
            	    // The lookahead is peeked once and reused by the whole condition below.
            	    int LA1_0 = input.LA(1);
            	    
            	    // The loop's own test of LA(1) decides whether to go round again. Any
            	    // character it admits is handed to mWHITESPACE, which throws
            	    // MismatchedSetException unless its own test admits that same character. These
            	    // two tests therefore need to agree character for character.
            	    if ( (LA1_0 >= 9 && LA1_0 <= AROUND) || LA1_0 == 32 || LA1_0 == 133 || LA1_0 == 160 || LA1_0 == 5760 || LA1_0 == 6158 || (LA1_0 >= 8192 && LA1_0 <= 8202) || (LA1_0 >= 8232 && LA1_0 <= 8233) || LA1_0 == 8239 || LA1_0 == 8287 || LA1_0 == 12288 ) {
            	        alt1 = 1;
            	    }
            	    
            	
            	    // Case 1 consumes one more whitespace character; the default case decides
            	    // between a normal exit and an error.
            	    switch (alt1) 
            		{
            			case 1 :
            			    // DateReferenceGrammarEnUs.g3:2588:11: WHITESPACE
            			    {
            			    	// Consumes exactly one whitespace character; the next iteration
            			    	// then looks at the following one.
            			    	mWHITESPACE(); 
            			
            			    }
            			    break;
            	
            			default:
            			    // Leaving is normal once at least one character has been matched.
            			    // Worked case: for two spaces followed by 'x', iterations one and two
            			    // consume the spaces, the third iteration sees 'x', cnt1 is 2, and
            			    // control jumps to loop1.
            			    if (cnt1 >= 1) goto loop1;
            		            // When cnt1 is still 0, the rule has matched nothing, so an
            		            // EarlyExitException is raised. The constant TH is passed as the
            		            // decision value carried by the exception.
            		            EarlyExitException eee2 =
            		                new EarlyExitException(TH, input);
            		            throw eee2;
            	    }
            	    // cnt1 is incremented only after mWHITESPACE returns without throwing, so it
            	    // always equals the number of whitespace characters this rule has consumed.
            	    cnt1++;
            	} while (true);
            	
            	loop1:
            		;	// Stops C# compiler whinging that label 'loop1' has no statements


            }

            // Reached only after the loop exits normally, that is, after one or more whitespace
            // characters.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR start "WHITESPACE"
    [Antlr.Runtime.GrammarRuleAttribute("WHITESPACE")]
    private void mWHITESPACE()
    {
        // No type or channel is set, so this rule never produces a token of its own. The character
        // it consumes simply becomes part of the text of the calling rule, here mWS.
        try {
            // DateReferenceGrammarEnUs.g3:2603:5: ( '\\u0009' .. '\\u000d' | ' ' | '\\u0085' | '\\u00a0' | '\\u1680' | '\\u3000' | '\\u2000' | '\\u2001' | '\\u2002' | '\\u2003' | '\\u2004' | '\\u2005' | '\\u2006' | '\\u2007' | '\\u2008' | '\\u2009' | '\\u200a' | '\\u202f' | '\\u205f' | '\\u180e' | '\\u2028' | '\\u2029' )
            // DateReferenceGrammarEnUs.g3:
            {
                // Several LA(1) peeks test the same current character. The ranges 9..AROUND,
                // 8192..8202 and 8232..8233 each admit a block of code points, and the other
                // comparisons admit single characters. For example, 8195 lies inside 8192..8202
                // and is accepted, while 8203, just past that range, matches no comparison and is
                // rejected.
                if ( (input.LA(1) >= 9 && input.LA(1) <= AROUND) || input.LA(1) == COLON || input.LA(1) == NOVEMBER || input.LA(1) == SIXTEEN || input.LA(1) == 5760 || input.LA(1) == 6158 || (input.LA(1) >= 8192 && input.LA(1) <= 8202) || (input.LA(1) >= 8232 && input.LA(1) <= 8233) || input.LA(1) == 8239 || input.LA(1) == 8287 || input.LA(1) == 12288 ) {
                    input.Consume();
                }
            	else {
                    // A rejected character goes through Recover and then surfaces as
                    // MismatchedSetException in mWS, which does not catch it.
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    Recover(mse);
                    throw mse;
                }


            }

        }
        finally {
        }
    }

    /// <summary>
    /// mPERIOD and the five rules after it each match one fixed character with Match(int). Match
    /// consumes the character on success and throws MismatchedTokenException otherwise; these rules
    /// make no Recover call of their own.
    /// </summary>
    [Antlr.Runtime.GrammarRuleAttribute("PERIOD")]
    private void mPERIOD()
    {
        int type = PERIOD; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2643:8: ( '.' )
            // DateReferenceGrammarEnUs.g3:2643:10: '.'
            {
            	// The expected character is given by the constant EIGHTY, not by a character
            	// literal. Match compares it with the current input character.
            	Match(EIGHTY); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "PERIOD"

    // $ANTLR start "COLON"
    [Antlr.Runtime.GrammarRuleAttribute("COLON")]
    private void mCOLON()
    {
        // Same shape as mPERIOD: one fixed character, then type COLON on the default channel.
        int type = COLON; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2647:7: ( ':' )
            // DateReferenceGrammarEnUs.g3:2647:9: ':'
            {
            	// The expected character comes from the constant FIFTY.
            	Match(FIFTY); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "COLON"

    // $ANTLR start "SLASH"
    [Antlr.Runtime.GrammarRuleAttribute("SLASH")]
    private void mSLASH()
    {
        // Same single-character shape, producing a SLASH token.
        int type = SLASH; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2649:7: ( '/' )
            // DateReferenceGrammarEnUs.g3:2649:9: '/'
            {
            	// The expected character comes from the constant ELEVEN.
            	Match(ELEVEN); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "SLASH"

    // $ANTLR start "COMMA"
    [Antlr.Runtime.GrammarRuleAttribute("COMMA")]
    private void mCOMMA()
    {
        // Same single-character shape, producing a COMMA token.
        int type = COMMA; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2651:7: ( ',' )
            // DateReferenceGrammarEnUs.g3:2651:9: ','
            {
            	// The expected character comes from the constant EIGHTIES.
            	Match(EIGHTIES); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "COMMA"

    // $ANTLR start "LEFT_PAREN"
    [Antlr.Runtime.GrammarRuleAttribute("LEFT_PAREN")]
    private void mLEFT_PAREN()
    {
        // Same single-character shape, producing a LEFT_PAREN token.
        int type = LEFT_PAREN; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2655:11: ( '(' )
            // DateReferenceGrammarEnUs.g3:2655:13: '('
            {
            	// The expected character comes from the constant EIGHT.
            	Match(EIGHT); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "LEFT_PAREN"

    // $ANTLR start "RIGHT_PAREN"
    [Antlr.Runtime.GrammarRuleAttribute("RIGHT_PAREN")]
    private void mRIGHT_PAREN()
    {
        // Same single-character shape, producing a RIGHT_PAREN token.
        int type = RIGHT_PAREN; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2659:12: ( ')' )
            // DateReferenceGrammarEnUs.g3:2659:14: ')'
            {
            	// The expected character comes from the constant EIGHTEEN.
            	Match(EIGHTEEN); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "RIGHT_PAREN"

    // $ANTLR start "ONE_DIGIT_NUMBER"
    [Antlr.Runtime.GrammarRuleAttribute("ONE_DIGIT_NUMBER")]
    private void mONE_DIGIT_NUMBER()
    {
        // Consumes exactly one digit through mDIGIT and types it ONE_DIGIT_NUMBER. Nothing here
        // looks at the following character, so on input '42' this rule alone stops after '4'.
        int type = ONE_DIGIT_NUMBER; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2761:2: ( DIGIT )
            // DateReferenceGrammarEnUs.g3:2761:4: DIGIT
            {
            	mDIGIT(); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "ONE_DIGIT_NUMBER"

    // $ANTLR start "TWO_DIGIT_NUMBER"
    [Antlr.Runtime.GrammarRuleAttribute("TWO_DIGIT_NUMBER")]
    private void mTWO_DIGIT_NUMBER()
    {
        // TWO_DIGIT_NUMBER needs exactly two digits in a row and reads nothing beyond them.
        int type = TWO_DIGIT_NUMBER; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2765:2: ( DIGIT DIGIT )
            // DateReferenceGrammarEnUs.g3:2765:4: DIGIT DIGIT
            {
            	// If the second character is not a digit, the second mDIGIT throws after the first
            	// digit has already been consumed. The type write below is then skipped.
            	mDIGIT(); 
            	mDIGIT(); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "TWO_DIGIT_NUMBER"

    // $ANTLR start "THREE_DIGIT_NUMBER"
    [Antlr.Runtime.GrammarRuleAttribute("THREE_DIGIT_NUMBER")]
    private void mTHREE_DIGIT_NUMBER()
    {
        // THREE_DIGIT_NUMBER needs exactly three consecutive digits. A fourth digit, if present,
        // is left in the stream for whatever comes next.
        int type = THREE_DIGIT_NUMBER; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2768:2: ( DIGIT DIGIT DIGIT )
            // DateReferenceGrammarEnUs.g3:2768:4: DIGIT DIGIT DIGIT
            {
            	// Each call consumes one digit or throws; the three calls run strictly in order.
            	mDIGIT(); 
            	mDIGIT(); 
            	mDIGIT(); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "THREE_DIGIT_NUMBER"

    // $ANTLR start "LONG_NUMBER"
    [Antlr.Runtime.GrammarRuleAttribute("LONG_NUMBER")]
    private void mLONG_NUMBER()
    {
        // LONG_NUMBER requires at least four digits: three fixed mDIGIT calls followed by a
        // one-or-more loop. The loop keeps taking digits as long as they continue, so the token
        // covers the whole digit run.
        int type = LONG_NUMBER; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2771:2: ( DIGIT DIGIT DIGIT ( DIGIT )+ )
            // DateReferenceGrammarEnUs.g3:2771:4: DIGIT DIGIT DIGIT ( DIGIT )+
            {
            	// The three leading digits are mandatory, and a non-digit in any of these
            	// positions throws from mDIGIT.
            	mDIGIT(); 
            	mDIGIT(); 
            	mDIGIT(); 
            	// DateReferenceGrammarEnUs.g3:2771:25: ( DIGIT )+
            	int cnt2 = 0;
            	do 
            	{
            	    // alt2 defaults to 2, the exit choice, and becomes 1 only when another digit
            	    // follows.
            	    int alt2 = 2;
            	    int LA2_0 = input.LA(1);
            	    
            	    // The continuation test uses the same ELEVENTH..FIFTIETH range as mDIGIT, so
            	    // every character that keeps the loop going is accepted by the mDIGIT call
            	    // below.
            	    if ( (LA2_0 >= ELEVENTH && LA2_0 <= FIFTIETH) ) {
            	        alt2 = 1;
            	    }
            	    
            	
            	    switch (alt2) 
            		{
            			case 1 :
            			    // DateReferenceGrammarEnUs.g3:2771:26: DIGIT
            			    {
            			    	// Consumes the digit that the test above has just admitted.
            			    	mDIGIT(); 
            			
            			    }
            			    break;
            	
            			default:
            			    // Worked case: for '2024-', the fixed calls take '202', the loop takes
            			    // '4' (cnt2 becomes 1), then sees '-' and exits. For '123-', the loop
            			    // sees '-' while cnt2 is 0 and throws, so exactly three digits never
            			    // form a LONG_NUMBER.
            			    if (cnt2 >= 1) goto loop2;
            		            // The constant THE is passed as the decision value carried by the
            		            // exception.
            		            EarlyExitException eee3 =
            		                new EarlyExitException(THE, input);
            		            throw eee3;
            	    }
            	    // cnt2 counts only digits beyond the first three; for '123456' it ends at 3.
            	    cnt2++;
            	} while (true);
            	
            	loop2:
            		;	// Stops C# compiler whinging that label 'loop2' has no statements


            }

            // Reached only when four or more digits were consumed.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "LONG_NUMBER"

    // $ANTLR start "DIGIT"
    [Antlr.Runtime.GrammarRuleAttribute("DIGIT")]
    private void mDIGIT()
    {
        // mDIGIT sets no type or channel. It consumes one character in the ELEVENTH..FIFTIETH
        // range on behalf of whichever number rule calls it, or recovers and throws
        // MismatchedSetException.
        try {
            // DateReferenceGrammarEnUs.g3:2880:2: ( '0' .. '9' )
            // DateReferenceGrammarEnUs.g3:
            {
            	// Both bounds are inclusive. A character below ELEVENTH or above FIFTIETH takes
            	// the else branch.
            	if ( (input.LA(1) >= ELEVENTH && input.LA(1) <= FIFTIETH) ) {
                    input.Consume();
                }
            	else {
                    MismatchedSetException mse = new MismatchedSetException(null,input);
                    Recover(mse);
                    throw mse;
                }


            }

        }
        finally {
        }
    }

    // $ANTLR end "DIGIT"

    // $ANTLR start "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE"
    [Antlr.Runtime.GrammarRuleAttribute("NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE")]
    private void mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE()
    {
        // Picks one of 40 alternatives by a nested decision tree over the lookahead, then matches
        // the chosen symbol or literal in full. The tree reads only as many characters as it needs
        // to tell alternatives apart, from one up to five, and consumes none of them.
        int type = NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:2885:2: ( '\\u00b0' | '#' | '+' | '*' | '%' | '\\u00bd' | '\\u00bc' | '\\u00be' | 'Bar' | 'Clem' | 'En' | 'fA' | 'fC' | 'fD' | 'ff' | 'fG' | 'fJ' | 'fR' | 'Jonah' | 'Prophecy' | 'QapGen' | 'QD' | 'QFlor' | 'QH' | 'Qisaa' | 'QIsaa' | 'QJera' | 'QJerb' | 'QM' | 'QMelch' | 'QpHab' | 'QpNah' | 'QpPs' | 'QPsa' | 'QS' | 'QSa' | 'QSamabc' | 'QTemple' | 'QTestim' | 'QtgJob' )
            int alt3 = 40;
            // The first character is peeked once and reused by every band and switch below. On
            // every path that reaches the final switch, alt3 is either assigned or an exception
            // has been thrown, so its initial value of 40 is always replaced.
            int LA3_0 = input.LA(1);
            
            // The first character is split into three bands by comparing it with HUNDREDS and then
            // LETTER_S. Each band has its own switch, and a character that matches no case in its
            // band throws NoViableAltException.
            if ( LA3_0 <= HUNDREDS ) {
                switch ( LA3_0 ) {
                // Cases 35, 37, 42 and 43 select alternatives 2, 5, 4 and 3. The cases are ordered
                // by character value, not by alternative number.
                case 35:
                    {
                    alt3 = 2;
                    }
                    break;
                case 37:
                    {
                    alt3 = 5;
                    }
                    break;
                case 42:
                    {
                    alt3 = 4;
                    }
                    break;
                case 43:
                    {
                    alt3 = 3;
                    }
                    break;
                case 66:
                    {
                    alt3 = 9;
                    }
                    break;
                case 67:
                    {
                    // Some alternatives are selected through named constants such as
                    // APPROXIMATELY, APR and BC. alt3 is compared only as a number in the final
                    // switch, so each constant's value must equal the case label of the literal
                    // meant to be matched.
                    alt3 = APPROXIMATELY;
                    }
                    break;
                case 69:
                    {
                    alt3 = APR;
                    }
                    break;
                case 74:
                    {
                    alt3 = BC;
                    }
                    break;
                default:
                    // The numbers passed here are the decision number 178, the state where
                    // prediction stopped, and the lookahead depth reached. Each throw site in this
                    // method reports its own state and depth.
                    NoViableAltException nvae_d3s0 =
                        new NoViableAltException("", 178, 0, input, 1);
                
                    throw nvae_d3s0;
                }
                
            }
            else if ( LA3_0 <= LETTER_S ) {
                // The second band is keyed on 80, 102 and 81. For 80 the first character alone
                // decides, while 102 and 81 need the second character.
                switch ( LA3_0 ) {
                case 80:
                    {
                    alt3 = BCE;
                    }
                    break;
                case 102:
                    {
                    // input.LA(2) peeks at the second character without consuming the first, so
                    // the later Match still starts at the beginning of the word.
                    switch ( input.LA(2) ) {
                    // For first character 102, seven second characters map to seven alternatives.
                    // Any other second character fails at depth 2.
                    case 65:
                        {
                        alt3 = APRIL;
                        }
                        break;
                    case 67:
                        {
                        alt3 = AROUND;
                        }
                        break;
                    case 68:
                        {
                        alt3 = AT;
                        }
                        break;
                    case 102:
                        {
                        alt3 = AUG;
                        }
                        break;
                    case 71:
                        {
                        alt3 = AUGUST;
                        }
                        break;
                    case 74:
                        {
                        alt3 = AUSTRAL;
                        }
                        break;
                    case 82:
                        {
                        alt3 = AUTUMN;
                        }
                        break;
                    default:
                        NoViableAltException nvae_d3s2 =
                            new NoViableAltException("", 178, 12, input, 2);
                    
                        throw nvae_d3s2;
                    }
                
                    }
                    break;
                case 81:
                    {
                    // First character 81 has the widest fan-out: the second character chooses
                    // among thirteen branches, and four of them read further before deciding.
                    switch ( input.LA(2) ) {
                    case 97:
                        {
                        alt3 = BEGINNING;
                        }
                        break;
                    case 68:
                        {
                        alt3 = BETWEEN;
                        }
                        break;
                    case 70:
                        {
                        alt3 = CA;
                        }
                        break;
                    case 72:
                        {
                        alt3 = CATCH_ALL;
                        }
                        break;
                    case 105:
                        {
                        alt3 = CE;
                        }
                        break;
                    case 73:
                        {
                        alt3 = CENT;
                        }
                        break;
                    case 74:
                        {
                        // This branch needs three more characters. LA(3) must be LETTER_Q and
                        // LA(4) must be MILLENIUM, and only LA(5) separates the alternatives
                        // labelled CENTS and CENTURIES. A mismatch at any step throws with depth
                        // 3, 4 or 5.
                        int LA3_36 = input.LA(3);
                        
                        if ( (LA3_36 == LETTER_Q) ) {
                            int LA3_69 = input.LA(4);
                            
                            if ( (LA3_69 == MILLENIUM) ) {
                                int LA3_152 = input.LA(5);
                                
                                if ( (LA3_152 == LETTER_L) ) {
                                    alt3 = CENTS;
                                }
                                else if ( (LA3_152 == LETTER_M) ) {
                                    alt3 = CENTURIES;
                                }
                                else {
                                    NoViableAltException nvae_d3s152 =
                                        new NoViableAltException("", 178, 45, input, 5);
                                
                                    throw nvae_d3s152;
                                }
                            }
                            else {
                                NoViableAltException nvae_d3s69 =
                                    new NoViableAltException("", 178, 36, input, 4);
                            
                                throw nvae_d3s69;
                            }
                        }
                        else {
                            NoViableAltException nvae_d3s36 =
                                new NoViableAltException("", 178, 29, input, 3);
                        
                            throw nvae_d3s36;
                        }
                        }
                        break;
                    case 77:
                        {
                        // Here the third character alone decides, and there is no error path:
                        // LETTER_Q selects CIRCA and anything else selects CENTURY. The rest of
                        // the word is checked later, when Match compares the full literal.
                        int LA3_37 = input.LA(3);
                        
                        if ( (LA3_37 == LETTER_Q) ) {
                            alt3 = CIRCA;
                        }
                        else {
                            alt3 = CENTURY;
                        }
                        }
                        break;
                    case 112:
                        {
                        // The third character chooses between three alternatives; any other value
                        // throws with depth 3.
                        switch ( input.LA(3) ) {
                        case 72:
                            {
                            alt3 = CLOSE;
                            }
                            break;
                        case 78:
                            {
                            alt3 = COLON;
                            }
                            break;
                        case 80:
                            {
                            alt3 = COMMA;
                            }
                            break;
                        default:
                            NoViableAltException nvae_d3s40 =
                                new NoViableAltException("", 178, 31, input, 3);
                        
                            throw nvae_d3s40;
                        }
                    
                        }
                        break;
                    case 80:
                        {
                        alt3 = DASH;
                        }
                        break;
                    case 83:
                        {
                        // Three outcomes, none of them an error. DECEMBER needs LETTER_L followed
                        // by MIDDLE; DECADE needs LETTER_L followed by anything else; DEC is
                        // chosen whenever the third character is not LETTER_L. This is how
                        // literals that share a prefix are told apart before anything is consumed.
                        int LA3_40 = input.LA(3);
                        
                        if ( (LA3_40 == LETTER_L) ) {
                            int LA3_70 = input.LA(4);
                            
                            if ( (LA3_70 == MIDDLE) ) {
                                alt3 = DECEMBER;
                            }
                            else {
                                alt3 = DECADE;
                            }
                        }
                        else {
                            alt3 = DEC;
                        }
                        }
                        break;
                    case 84:
                        {
                        // Both LA(3) and LA(4) must hit one of the listed values. Otherwise
                        // NoViableAltException reports depth 3 or depth 4.
                        int LA3_41 = input.LA(3);
                        
                        if ( (LA3_41 == LETTER_Q) ) {
                            int LA3_71 = input.LA(4);
                            
                            if ( (LA3_71 == MIDDLE) ) {
                                alt3 = DIGIT;
                            }
                            else if ( (LA3_71 == MILLENNIA) ) {
                                alt3 = EARLY;
                            }
                            else {
                                NoViableAltException nvae_d3s71 =
                                    new NoViableAltException("", 178, 44, input, 4);
                            
                                throw nvae_d3s71;
                            }
                        }
                        else {
                            NoViableAltException nvae_d3s41 =
                                new NoViableAltException("", 178, 34, input, 3);
                        
                            throw nvae_d3s41;
                        }
                        }
                        break;
                    case 116:
                        {
                        alt3 = EIGHT;
                        }
                        break;
                    default:
                        NoViableAltException nvae_d3s11 =
                            new NoViableAltException("", 178, 15, input, 2);
                    
                        throw nvae_d3s11;
                    }
                
                    }
                    break;
                default:
                    // A first character inside the second band but not among 80, 81 or 102 fails
                    // at state 0, depth 1.
                    NoViableAltException nvae_d3s0 =
                        new NoViableAltException("", 178, 0, input, 1);
                
                    throw nvae_d3s0;
                }
                
            }
            else {
                switch ( LA3_0 ) {
                case 176:
                    {
                    alt3 = 1;
                    }
                    break;
                case 189:
                    {
                    alt3 = 6;
                    }
                    break;
                case 188:
                    {
                    alt3 = 7;
                    }
                    break;
                case 190:
                    {
                    alt3 = 8;
                    }
                    break;
                default:
                    NoViableAltException nvae_d3s0 =
                        new NoViableAltException("", 178, 0, input, 1);
                
                    throw nvae_d3s0;
                }
            
            }
            // Only now are characters consumed, and each case matches one alternative in full. If
            // the input diverges from the predicted literal, Match throws MismatchedTokenException
            // and the type is not published.
            switch (alt3) 
            {
            	case 1 :
            	    // DateReferenceGrammarEnUs.g3:2885:4: '\\u00b0'
            	    {
            	    	// Alternatives 1 through 8 are single characters, each given by a constant
            	    	// (TH here) and matched with Match(int).
            	    	Match(TH); 
            	
            	    }
            	    break;
            	case 2 :
            	    // DateReferenceGrammarEnUs.g3:2888:4: '#'
            	    {
            	    	Match(DEC); 
            	
            	    }
            	    break;
            	case 3 :
            	    // DateReferenceGrammarEnUs.g3:2891:4: '+'
            	    {
            	    	Match(EIGHTH); 
            	
            	    }
            	    break;
            	case 4 :
            	    // DateReferenceGrammarEnUs.g3:2894:4: '*'
            	    {
            	    	Match(EIGHTEENTH); 
            	
            	    }
            	    break;
            	case 5 :
            	    // DateReferenceGrammarEnUs.g3:2897:4: '%'
            	    {
            	    	Match(DECEMBER); 
            	
            	    }
            	    break;
            	case 6 :
            	    // DateReferenceGrammarEnUs.g3:2900:4: '\\u00bd'
            	    {
            	    	Match(THURSDAY); 
            	
            	    }
            	    break;
            	case 7 :
            	    // DateReferenceGrammarEnUs.g3:2903:4: '\\u00bc'
            	    {
            	    	Match(THU); 
            	
            	    }
            	    break;
            	case 8 :
            	    // DateReferenceGrammarEnUs.g3:2906:4: '\\u00be'
            	    {
            	    	Match(TILL); 
            	
            	    }
            	    break;
            	case 9 :
            	    // DateReferenceGrammarEnUs.g3:2909:4: 'Bar'
            	    {
            	    	// From alternative 9 onwards, Match(string) consumes the whole literal
            	    	// character by character. 'Bar' consumes exactly three characters even if
            	    	// more letters follow.
            	    	Match("Bar"); 
            	
            	    }
            	    break;
            	case 10 :
            	    // DateReferenceGrammarEnUs.g3:2912:4: 'Clem'
            	    {
            	    	Match("Clem"); 
            	
            	    }
            	    break;
            	case 11 :
            	    // DateReferenceGrammarEnUs.g3:2915:4: 'En'
            	    {
            	    	Match("En"); 
            	
            	    }
            	    break;
            	case 12 :
            	    // DateReferenceGrammarEnUs.g3:2918:4: 'fA'
            	    {
            	    	// 'fA' through 'fR' differ only in their second character; prediction
            	    	// already checked it, and Match checks it again while consuming.
            	    	Match("fA"); 
            	
            	    }
            	    break;
            	case 13 :
            	    // DateReferenceGrammarEnUs.g3:2921:4: 'fC'
            	    {
            	    	Match("fC"); 
            	
            	    }
            	    break;
            	case 14 :
            	    // DateReferenceGrammarEnUs.g3:2924:4: 'fD'
            	    {
            	    	Match("fD"); 
            	
            	    }
            	    break;
            	case 15 :
            	    // DateReferenceGrammarEnUs.g3:2927:4: 'ff'
            	    {
            	    	Match("ff"); 
            	
            	    }
            	    break;
            	case 16 :
            	    // DateReferenceGrammarEnUs.g3:2930:4: 'fG'
            	    {
            	    	Match("fG"); 
            	
            	    }
            	    break;
            	case 17 :
            	    // DateReferenceGrammarEnUs.g3:2933:4: 'fJ'
            	    {
            	    	Match("fJ"); 
            	
            	    }
            	    break;
            	case 18 :
            	    // DateReferenceGrammarEnUs.g3:2936:4: 'fR'
            	    {
            	    	Match("fR"); 
            	
            	    }
            	    break;
            	case 19 :
            	    // DateReferenceGrammarEnUs.g3:2939:4: 'Jonah'
            	    {
            	    	Match("Jonah"); 
            	
            	    }
            	    break;
            	case 20 :
            	    // DateReferenceGrammarEnUs.g3:2942:4: 'Prophecy'
            	    {
            	    	Match("Prophecy"); 
            	
            	    }
            	    break;
            	case 21 :
            	    // DateReferenceGrammarEnUs.g3:2945:4: 'QapGen'
            	    {
            	    	// The Q-prefixed literals form the largest group, which is why prediction
            	    	// for them reaches the deepest lookahead.
            	    	Match("QapGen"); 
            	
            	    }
            	    break;
            	case 22 :
            	    // DateReferenceGrammarEnUs.g3:2948:4: 'QD'
            	    {
            	    	Match("QD"); 
            	
            	    }
            	    break;
            	case 23 :
            	    // DateReferenceGrammarEnUs.g3:2951:4: 'QFlor'
            	    {
            	    	Match("QFlor"); 
            	
            	    }
            	    break;
            	case 24 :
            	    // DateReferenceGrammarEnUs.g3:2954:4: 'QH'
            	    {
            	    	Match("QH"); 
            	
            	    }
            	    break;
            	case 25 :
            	    // DateReferenceGrammarEnUs.g3:2957:4: 'Qisaa'
            	    {
            	    	Match("Qisaa"); 
            	
            	    }
            	    break;
            	case 26 :
            	    // DateReferenceGrammarEnUs.g3:2960:4: 'QIsaa'
            	    {
            	    	Match("QIsaa"); 
            	
            	    }
            	    break;
            	case 27 :
            	    // DateReferenceGrammarEnUs.g3:2963:4: 'QJera'
            	    {
            	    	// 'QJera' and 'QJerb' differ only in their fifth character, so prediction
            	    	// must read five characters before it can choose between them.
            	    	Match("QJera"); 
            	
            	    }
            	    break;
            	case 28 :
            	    // DateReferenceGrammarEnUs.g3:2966:4: 'QJerb'
            	    {
            	    	Match("QJerb"); 
            	
            	    }
            	    break;
            	case 29 :
            	    // DateReferenceGrammarEnUs.g3:2969:4: 'QM'
            	    {
            	    	Match("QM"); 
            	
            	    }
            	    break;
            	case 30 :
            	    // DateReferenceGrammarEnUs.g3:2972:4: 'QMelch'
            	    {
            	    	// 'QM' and 'QMelch' share a prefix. Which of the two runs is fixed by the
            	    	// prediction, and Match consumes only that literal's length.
            	    	Match("QMelch"); 
            	
            	    }
            	    break;
            	case 31 :
            	    // DateReferenceGrammarEnUs.g3:2975:4: 'QpHab'
            	    {
            	    	Match("QpHab"); 
            	
            	    }
            	    break;
            	case 32 :
            	    // DateReferenceGrammarEnUs.g3:2978:4: 'QpNah'
            	    {
            	    	Match("QpNah"); 
            	
            	    }
            	    break;
            	case 33 :
            	    // DateReferenceGrammarEnUs.g3:2981:4: 'QpPs'
            	    {
            	    	Match("QpPs"); 
            	
            	    }
            	    break;
            	case 34 :
            	    // DateReferenceGrammarEnUs.g3:2984:4: 'QPsa'
            	    {
            	    	Match("QPsa"); 
            	
            	    }
            	    break;
            	case 35 :
            	    // DateReferenceGrammarEnUs.g3:2987:4: 'QS'
            	    {
            	    	Match("QS"); 
            	
            	    }
            	    break;
            	case 36 :
            	    // DateReferenceGrammarEnUs.g3:2990:4: 'QSa'
            	    {
            	    	// 'QS', 'QSa' and 'QSamabc' nest inside one another. The predicted
            	    	// alternative decides how many characters become part of this token.
            	    	Match("QSa"); 
            	
            	    }
            	    break;
            	case 37 :
            	    // DateReferenceGrammarEnUs.g3:2993:4: 'QSamabc'
            	    {
            	    	Match("QSamabc"); 
            	
            	    }
            	    break;
            	case 38 :
            	    // DateReferenceGrammarEnUs.g3:2996:4: 'QTemple'
            	    {
            	    	Match("QTemple"); 
            	
            	    }
            	    break;
            	case 39 :
            	    // DateReferenceGrammarEnUs.g3:2999:4: 'QTestim'
            	    {
            	    	Match("QTestim"); 
            	
            	    }
            	    break;
            	case 40 :
            	    // DateReferenceGrammarEnUs.g3:3002:4: 'QtgJob'
            	    {
            	    	Match("QtgJob"); 
            	
            	    }
            	    break;
            
            }
            // Reached only after the predicted literal has been consumed in full.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE"

    // $ANTLR start "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE"
    [Antlr.Runtime.GrammarRuleAttribute("NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE")]
    private void mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE()
    {
        // Recognises one of 86 words or symbols. Unlike the rule above, prediction is not spelled
        // out inline; it is delegated to dfa179.
        int type = NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:3007:2: ( '\\u00a7' | 'acre' | 'acres' | 'Aqhat' | 'Aqht' | 'Bar' | 'Baruch' | 'billion' | 'Ch' | 'chapters' | 'Chronicles' | 'Clem' | 'Clement' | 'cm' | 'columns' | 'Cor' | 'Corinthians' | 'cu' | 'cubic' | 'cubit' | 'cubits' | 'day' | 'days' | 'Elul' | 'Enoch' | 'Esd' | 'Esdras' | 'Ezr' | 'Ezra' | 'ft' | 'furlongs' | 'gal' | 'gm' | 'hectares' | 'II' | 'inhabitants' | 'Jn' | 'John' | 'kg' | 'kgs' | 'Kgs' | 'Kings' | 'km' | 'lbs' | 'lines' | 'liters' | 'Macc' | 'Maccabees' | 'mi' | 'million' | 'mm' | 'months' | 'MSS' | 'oz' | 'pages' | 'passim' | 'percent' | 'persons' | 'Pet' | 'Peter' | 'QpHab' | 'qu' | 'Quirinius' | 'Reigns' | 'Sam' | 'Samuel' | 'Satan' | 'shekels' | 'sq' | 'square' | 'stadia' | 'stadium' | 'talents' | 'Tammuz' | 'Th' | 'Thess' | 'Thessalonians' | 'Tim' | 'times' | 'Timothy' | 'Tishri' | 'verses' | 'vol' | 'vols' | 'words' | 'yds' )
            int alt4 = 86;
            // dfa179.Predict looks at the upcoming characters and returns the alternative number,
            // 1 to 86, as used by the switch below. ANTLR's DFA prediction marks and rewinds the
            // stream, so nothing is consumed until the chosen Match runs. The initial 86 is
            // overwritten here.
            alt4 = dfa179.Predict(input);
            switch (alt4) 
            {
            	case 1 :
            	    // DateReferenceGrammarEnUs.g3:3007:4: '\\u00a7'
            	    {
            	    	// The expected character for alternative 1 is given by the constant
            	    	// SOUTHERN.
            	    	Match(SOUTHERN); 
            	
            	    }
            	    break;
            	case 2 :
            	    // DateReferenceGrammarEnUs.g3:3010:4: 'acre'
            	    {
            	    	// 'acre' and 'acres' share a prefix. The prediction decides whether a
            	    	// trailing 's' belongs to this token, and Match consumes only the
            	    	// predicted length.
            	    	Match("acre"); 
            	
            	    }
            	    break;
            	case 3 :
            	    // DateReferenceGrammarEnUs.g3:3013:4: 'acres'
            	    {
            	    	Match("acres"); 
            	
            	    }
            	    break;
            	case 4 :
            	    // DateReferenceGrammarEnUs.g3:3016:4: 'Aqhat'
            	    {
            	    	Match("Aqhat"); 
            	
            	    }
            	    break;
            	case 5 :
            	    // DateReferenceGrammarEnUs.g3:3019:4: 'Aqht'
            	    {
            	    	Match("Aqht"); 
            	
            	    }
            	    break;
            	case 6 :
            	    // DateReferenceGrammarEnUs.g3:3022:4: 'Bar'
            	    {
            	    	// 'Bar' also appears in the rule above. Within this rule, prediction must
            	    	// separate it from 'Baruch'.
            	    	Match("Bar"); 
            	
            	    }
            	    break;
            	case 7 :
            	    // DateReferenceGrammarEnUs.g3:3025:4: 'Baruch'
            	    {
            	    	Match("Baruch"); 
            	
            	    }
            	    break;
            	case 8 :
            	    // DateReferenceGrammarEnUs.g3:3028:4: 'billion'
            	    {
            	    	Match("billion"); 
            	
            	    }
            	    break;
            	case 9 :
            	    // DateReferenceGrammarEnUs.g3:3031:4: 'Ch'
            	    {
            	    	// 'Ch' and 'Chronicles' share a prefix, and Match for 'Ch' consumes
            	    	// exactly two characters.
            	    	Match("Ch"); 
            	
            	    }
            	    break;
            	case 10 :
            	    // DateReferenceGrammarEnUs.g3:3034:4: 'chapters'
            	    {
            	    	Match("chapters"); 
            	
            	    }
            	    break;
            	case 11 :
            	    // DateReferenceGrammarEnUs.g3:3037:4: 'Chronicles'
            	    {
            	    	Match("Chronicles"); 
            	
            	    }
            	    break;
            	case 12 :
            	    // DateReferenceGrammarEnUs.g3:3040:4: 'Clem'
            	    {
            	    	Match("Clem"); 
            	
            	    }
            	    break;
            	case 13 :
            	    // DateReferenceGrammarEnUs.g3:3043:4: 'Clement'
            	    {
            	    	Match("Clement"); 
            	
            	    }
            	    break;
            	case 14 :
            	    // DateReferenceGrammarEnUs.g3:3046:4: 'cm'
            	    {
            	    	Match("cm"); 
            	
            	    }
            	    break;
            	case 15 :
            	    // DateReferenceGrammarEnUs.g3:3049:4: 'columns'
            	    {
            	    	Match("columns"); 
            	
            	    }
            	    break;
            	case 16 :
            	    // DateReferenceGrammarEnUs.g3:3052:4: 'Cor'
            	    {
            	    	Match("Cor"); 
            	
            	    }
            	    break;
            	case 17 :
            	    // DateReferenceGrammarEnUs.g3:3055:4: 'Corinthians'
            	    {
            	    	Match("Corinthians"); 
            	
            	    }
            	    break;
            	case 18 :
            	    // DateReferenceGrammarEnUs.g3:3058:4: 'cu'
            	    {
            	    	// 'cu', 'cubic', 'cubit' and 'cubits' form a chain of shared prefixes, and
            	    	// the prediction picks exactly one of the four.
            	    	Match("cu"); 
            	
            	    }
            	    break;
            	case 19 :
            	    // DateReferenceGrammarEnUs.g3:3061:4: 'cubic'
            	    {
            	    	Match("cubic"); 
            	
            	    }
            	    break;
            	case 20 :
            	    // DateReferenceGrammarEnUs.g3:3064:4: 'cubit'
            	    {
            	    	Match("cubit"); 
            	
            	    }
            	    break;
            	case 21 :
            	    // DateReferenceGrammarEnUs.g3:3067:4: 'cubits'
            	    {
            	    	Match("cubits"); 
            	
            	    }
            	    break;
            	case 22 :
            	    // DateReferenceGrammarEnUs.g3:3070:4: 'day'
            	    {
            	    	Match("day"); 
            	
            	    }
            	    break;
            	case 23 :
            	    // DateReferenceGrammarEnUs.g3:3073:4: 'days'
            	    {
            	    	Match("days"); 
            	
            	    }
            	    break;
            	case 24 :
            	    // DateReferenceGrammarEnUs.g3:3076:4: 'Elul'
            	    {
            	    	Match("Elul"); 
            	
            	    }
            	    break;
            	case 25 :
            	    // DateReferenceGrammarEnUs.g3:3079:4: 'Enoch'
            	    {
            	    	Match("Enoch"); 
            	
            	    }
            	    break;
            	case 26 :
            	    // DateReferenceGrammarEnUs.g3:3082:4: 'Esd'
            	    {
            	    	Match("Esd"); 
            	
            	    }
            	    break;
            	case 27 :
            	    // DateReferenceGrammarEnUs.g3:3085:4: 'Esdras'
            	    {
            	    	Match("Esdras"); 
            	
            	    }
            	    break;
            	case 28 :
            	    // DateReferenceGrammarEnUs.g3:3088:4: 'Ezr'
            	    {
            	    	Match("Ezr"); 
            	
            	    }
            	    break;
            	case 29 :
            	    // DateReferenceGrammarEnUs.g3:3091:4: 'Ezra'
            	    {
            	    	Match("Ezra"); 
            	
            	    }
            	    break;
            	case 30 :
            	    // DateReferenceGrammarEnUs.g3:3094:4: 'ft'
            	    {
            	    	Match("ft"); 
            	
            	    }
            	    break;
            	case 31 :
            	    // DateReferenceGrammarEnUs.g3:3097:4: 'furlongs'
            	    {
            	    	Match("furlongs"); 
            	
            	    }
            	    break;
            	case 32 :
            	    // DateReferenceGrammarEnUs.g3:3100:4: 'gal'
            	    {
            	    	Match("gal"); 
            	
            	    }
            	    break;
            	case 33 :
            	    // DateReferenceGrammarEnUs.g3:3103:4: 'gm'
            	    {
            	    	Match("gm"); 
            	
            	    }
            	    break;
            	case 34 :
            	    // DateReferenceGrammarEnUs.g3:3106:4: 'hectares'
            	    {
            	    	Match("hectares"); 
            	
            	    }
            	    break;
            	case 35 :
            	    // DateReferenceGrammarEnUs.g3:3109:4: 'II'
            	    {
            	    	Match("II"); 
            	
            	    }
            	    break;
            	case 36 :
            	    // DateReferenceGrammarEnUs.g3:3112:4: 'inhabitants'
            	    {
            	    	Match("inhabitants"); 
            	
            	    }
            	    break;
            	case 37 :
            	    // DateReferenceGrammarEnUs.g3:3115:4: 'Jn'
            	    {
            	    	Match("Jn"); 
            	
            	    }
            	    break;
            	case 38 :
            	    // DateReferenceGrammarEnUs.g3:3118:4: 'John'
            	    {
            	    	Match("John"); 
            	
            	    }
            	    break;
            	case 39 :
            	    // DateReferenceGrammarEnUs.g3:3121:4: 'kg'
            	    {
            	    	// Match compares characters exactly, so case matters: 'kgs' and 'Kgs' are
            	    	// separate alternatives, and 'KG' matches neither 'kg' nor 'Kgs'.
            	    	Match("kg"); 
            	
            	    }
            	    break;
            	case 40 :
            	    // DateReferenceGrammarEnUs.g3:3124:4: 'kgs'
            	    {
            	    	Match("kgs"); 
            	
            	    }
            	    break;
            	case 41 :
            	    // DateReferenceGrammarEnUs.g3:3127:4: 'Kgs'
            	    {
            	    	Match("Kgs"); 
            	
            	    }
            	    break;
            	case 42 :
            	    // DateReferenceGrammarEnUs.g3:3130:4: 'Kings'
            	    {
            	    	Match("Kings"); 
            	
            	    }
            	    break;
            	case 43 :
            	    // DateReferenceGrammarEnUs.g3:3133:4: 'km'
            	    {
            	    	Match("km"); 
            	
            	    }
            	    break;
            	case 44 :
            	    // DateReferenceGrammarEnUs.g3:3136:4: 'lbs'
            	    {
            	    	Match("lbs"); 
            	
            	    }
            	    break;
            	case 45 :
            	    // DateReferenceGrammarEnUs.g3:3139:4: 'lines'
            	    {
            	    	Match("lines"); 
            	
            	    }
            	    break;
            	case 46 :
            	    // DateReferenceGrammarEnUs.g3:3142:4: 'liters'
            	    {
            	    	Match("liters"); 
            	
            	    }
            	    break;
            	case 47 :
            	    // DateReferenceGrammarEnUs.g3:3145:4: 'Macc'
            	    {
            	    	// 'Macc' and 'Maccabees' share a prefix, and the shorter literal consumes
            	    	// only four characters.
            	    	Match("Macc"); 
            	
            	    }
            	    break;
            	case 48 :
            	    // DateReferenceGrammarEnUs.g3:3148:4: 'Maccabees'
            	    {
            	    	Match("Maccabees"); 
            	
            	    }
            	    break;
            	case 49 :
            	    // DateReferenceGrammarEnUs.g3:3151:4: 'mi'
            	    {
            	    	Match("mi"); 
            	
            	    }
            	    break;
            	case 50 :
            	    // DateReferenceGrammarEnUs.g3:3154:4: 'million'
            	    {
            	    	Match("million"); 
            	
            	    }
            	    break;
            	case 51 :
            	    // DateReferenceGrammarEnUs.g3:3157:4: 'mm'
            	    {
            	    	Match("mm"); 
            	
            	    }
            	    break;
            	case 52 :
            	    // DateReferenceGrammarEnUs.g3:3160:4: 'months'
            	    {
            	    	Match("months"); 
            	
            	    }
            	    break;
            	case 53 :
            	    // DateReferenceGrammarEnUs.g3:3163:4: 'MSS'
            	    {
            	    	Match("MSS"); 
            	
            	    }
            	    break;
            	case 54 :
            	    // DateReferenceGrammarEnUs.g3:3166:4: 'oz'
            	    {
            	    	Match("oz"); 
            	
            	    }
            	    break;
            	case 55 :
            	    // DateReferenceGrammarEnUs.g3:3169:4: 'pages'
            	    {
            	    	Match("pages"); 
            	
            	    }
            	    break;
            	case 56 :
            	    // DateReferenceGrammarEnUs.g3:3172:4: 'passim'
            	    {
            	    	Match("passim"); 
            	
            	    }
            	    break;
            	case 57 :
            	    // DateReferenceGrammarEnUs.g3:3175:4: 'percent'
            	    {
            	    	Match("percent"); 
            	
            	    }
            	    break;
            	case 58 :
            	    // DateReferenceGrammarEnUs.g3:3178:4: 'persons'
            	    {
            	    	Match("persons"); 
            	
            	    }
            	    break;
            	case 59 :
            	    // DateReferenceGrammarEnUs.g3:3181:4: 'Pet'
            	    {
            	    	Match("Pet"); 
            	
            	    }
            	    break;
            	case 60 :
            	    // DateReferenceGrammarEnUs.g3:3184:4: 'Peter'
            	    {
            	    	Match("Peter"); 
            	
            	    }
            	    break;
            	case 61 :
            	    // DateReferenceGrammarEnUs.g3:3187:4: 'QpHab'
            	    {
            	    	// 'QpHab' appears in both this rule and the rule above, each time as an
            	    	// ordinary alternative.
            	    	Match("QpHab"); 
            	
            	    }
            	    break;
            	case 62 :
            	    // DateReferenceGrammarEnUs.g3:3190:4: 'qu'
            	    {
            	    	Match("qu"); 
            	
            	    }
            	    break;
            	case 63 :
            	    // DateReferenceGrammarEnUs.g3:3193:4: 'Quirinius'
            	    {
            	    	Match("Quirinius"); 
            	
            	    }
            	    break;
            	case 64 :
            	    // DateReferenceGrammarEnUs.g3:3196:4: 'Reigns'
            	    {
            	    	Match("Reigns"); 
            	
            	    }
            	    break;
            	case 65 :
            	    // DateReferenceGrammarEnUs.g3:3199:4: 'Sam'
            	    {
            	    	Match("Sam"); 
            	
            	    }
            	    break;
            	case 66 :
            	    // DateReferenceGrammarEnUs.g3:3202:4: 'Samuel'
            	    {
            	    	Match("Samuel"); 
            	
            	    }
            	    break;
            	case 67 :
            	    // DateReferenceGrammarEnUs.g3:3205:4: 'Satan'
            	    {
            	    	Match("Satan"); 
            	
            	    }
            	    break;
            	case 68 :
            	    // DateReferenceGrammarEnUs.g3:3208:4: 'shekels'
            	    {
            	    	Match("shekels"); 
            	
            	    }
            	    break;
            	case 69 :
            	    // DateReferenceGrammarEnUs.g3:3211:4: 'sq'
            	    {
            	    	Match("sq"); 
            	
            	    }
            	    break;
            	case 70 :
            	    // DateReferenceGrammarEnUs.g3:3214:4: 'square'
            	    {
            	    	Match("square"); 
            	
            	    }
            	    break;
            	case 71 :
            	    // DateReferenceGrammarEnUs.g3:3217:4: 'stadia'
            	    {
            	    	Match("stadia"); 
            	
            	    }
            	    break;
            	case 72 :
            	    // DateReferenceGrammarEnUs.g3:3220:4: 'stadium'
            	    {
            	    	Match("stadium"); 
            	
            	    }
            	    break;
            	case 73 :
            	    // DateReferenceGrammarEnUs.g3:3223:4: 'talents'
            	    {
            	    	Match("talents"); 
            	
            	    }
            	    break;
            	case 74 :
            	    // DateReferenceGrammarEnUs.g3:3226:4: 'Tammuz'
            	    {
            	    	Match("Tammuz"); 
            	
            	    }
            	    break;
            	case 75 :
            	    // DateReferenceGrammarEnUs.g3:3229:4: 'Th'
            	    {
            	    	// 'Th', 'Thess' and 'Thessalonians' nest inside one another, and the
            	    	// predicted alternative sets how much text is consumed.
            	    	Match("Th"); 
            	
            	    }
            	    break;
            	case 76 :
            	    // DateReferenceGrammarEnUs.g3:3232:4: 'Thess'
            	    {
            	    	Match("Thess"); 
            	
            	    }
            	    break;
            	case 77 :
            	    // DateReferenceGrammarEnUs.g3:3235:4: 'Thessalonians'
            	    {
            	    	Match("Thessalonians"); 
            	
            	    }
            	    break;
            	case 78 :
            	    // DateReferenceGrammarEnUs.g3:3238:4: 'Tim'
            	    {
            	    	// 'Tim' and 'times' differ in the case of their first letter, so they
            	    	// belong to different branches of the prediction.
            	    	Match("Tim"); 
            	
            	    }
            	    break;
            	case 79 :
            	    // DateReferenceGrammarEnUs.g3:3241:4: 'times'
            	    {
            	    	Match("times"); 
            	
            	    }
            	    break;
            	case 80 :
            	    // DateReferenceGrammarEnUs.g3:3244:4: 'Timothy'
            	    {
            	    	Match("Timothy"); 
            	
            	    }
            	    break;
            	case 81 :
            	    // DateReferenceGrammarEnUs.g3:3247:4: 'Tishri'
            	    {
            	    	Match("Tishri"); 
            	
            	    }
            	    break;
            	case 82 :
            	    // DateReferenceGrammarEnUs.g3:3250:4: 'verses'
            	    {
            	    	Match("verses"); 
            	
            	    }
            	    break;
            	case 83 :
            	    // DateReferenceGrammarEnUs.g3:3253:4: 'vol'
            	    {
            	    	Match("vol"); 
            	
            	    }
            	    break;
            	case 84 :
            	    // DateReferenceGrammarEnUs.g3:3256:4: 'vols'
            	    {
            	    	Match("vols"); 
            	
            	    }
            	    break;
            	case 85 :
            	    // DateReferenceGrammarEnUs.g3:3259:4: 'words'
            	    {
            	    	Match("words"); 
            	
            	    }
            	    break;
            	case 86 :
            	    // DateReferenceGrammarEnUs.g3:3262:4: 'yds'
            	    {
            	    	Match("yds"); 
            	
            	    }
            	    break;
            
            }
            // Reached only after the predicted word has been consumed in full.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE"

    // $ANTLR start "UNKNOWN_WORD"
    [Antlr.Runtime.GrammarRuleAttribute("UNKNOWN_WORD")]
    private void mUNKNOWN_WORD()
    {
        // Collects one or more letters from the two ranges into a single UNKNOWN_WORD token. The
        // first character outside both ranges ends the run and is left in the stream.
        int type = UNKNOWN_WORD; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:3273:8: ( ( 'A' .. 'Z' | 'a' .. 'z' )+ )
            // DateReferenceGrammarEnUs.g3:3273:12: ( 'A' .. 'Z' | 'a' .. 'z' )+
            {
            	// cnt5 counts the letters consumed and decides between a normal exit and an
            	// EarlyExitException.
            	int cnt5 = 0;
            	do 
            	{
            	    int alt5 = 2;
            	    int LA5_0 = input.LA(1);
            	    
            	    // The ranges FOURTEENTH..LETTER_C and LETTER_L..NINE are both inclusive, and a
            	    // character in either one continues the loop.
            	    if ( (LA5_0 >= FOURTEENTH && LA5_0 <= LETTER_C) || (LA5_0 >= LETTER_L && LA5_0 <= NINE) ) {
            	        alt5 = 1;
            	    }
            	    
            	
            	    switch (alt5) 
            		{
            			case 1 :
            			    // DateReferenceGrammarEnUs.g3:3273:12: 'A' .. 'Z' | 'a' .. 'z'
            			    {
            			    	// The same two-range test is repeated before consuming, so any
            			    	// character that passed the loop test also passes here and is
            			    	// consumed.
            			    	if ( (input.LA(1) >= FOURTEENTH && input.LA(1) <= LETTER_C) || (input.LA(1) >= LETTER_L && input.LA(1) <= NINE) ) {
            			            input.Consume();
            			        }
            			    	else {
            			            MismatchedSetException mse = new MismatchedSetException(null,input);
            			            Recover(mse);
            			            throw mse;
            			        }
            			
            			
            			    }
            			    break;
            	
            			default:
            			    // Worked case: for 'Abc,', three letters are consumed, cnt5 reaches 3,
            			    // the comma fails the test, and control jumps to loop5. A leading
            			    // comma leaves cnt5 at 0 and raises EarlyExitException, with
            			    // THIRTEENTH as the decision value.
            			    if (cnt5 >= 1) goto loop5;
            		            EarlyExitException eee5 =
            		                new EarlyExitException(THIRTEENTH, input);
            		            throw eee5;
            	    }
            	    // Incremented once per consumed letter.
            	    cnt5++;
            	} while (true);
            	
            	loop5:
            		;	// Stops C# compiler whinging that label 'loop5' has no statements


            }

            // Reached only after at least one letter was consumed.
            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "UNKNOWN_WORD"

    // $ANTLR start "CATCH_ALL"
    [Antlr.Runtime.GrammarRuleAttribute("CATCH_ALL")]
    private void mCATCH_ALL()
    {
        // mCATCH_ALL gives a token type to any single character, whatever it is.
        int type = CATCH_ALL; int channel = DefaultTokenChannel; try {
            // DateReferenceGrammarEnUs.g3:3279:12: ( . )
            // DateReferenceGrammarEnUs.g3:3279:14: .
            {
            	// MatchAny consumes the current character without comparing it to anything. A run
            	// of three such characters needs three separate calls, each producing its own
            	// CATCH_ALL token.
            	MatchAny(); 

            }

            state.type = type;
        state.channel = channel;
        }
        finally {
        }
    }

    // $ANTLR end "CATCH_ALL"

}
}
