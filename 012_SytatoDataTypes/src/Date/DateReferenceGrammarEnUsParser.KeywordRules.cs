/*
 * Recognizes the short keyword phrases that appear inside US English date references: era markers
 * such as BC, AM/PM, century, millennium, decade and year words, words that mark a date as
 * approximate, range connectors, end words, and the tokens that show a number is not a date. Each
 * rule reads the next token with input.LA(1), picks a spelling, and then matches or consumes it. A
 * failure inside a rule is reported and recovered there, so the caller keeps parsing. bc, century,
 * millennium and year_word also change the date_scope on top of date_stack, so a scope must be
 * pushed before they run. InitDFAs builds the prediction tables, tokenNames gives each token type
 * a display name, and date_scope holds the state for each date.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;

using Antlr.Runtime;
using Hashtable = System.Collections.Generic.Dictionary < object, object >;
using ArrayList = System.Collections.IList;
using Sytato.DataTypes.Date;

namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
	/// <summary>
	/// Matches an era marker in one of three spellings: BC, the lettered B. C. form (optionally
	/// followed by E.), or BCE, where BC and BCE may carry a trailing period. After a full match it
	/// marks the date on top of date_stack as year-qualified and adds 100 to its score, so the
	/// enclosing date rule must already have pushed a date_scope.
	/// </summary>
	private void bc()  
	{
		// Every path sits inside this try. Both NoViableAltException and a mismatch raised by
		// Match are RecognitionExceptions, so they are reported and recovered below instead of
		// reaching the caller. In that case the flag and score updates after the switch never run.
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:441:7: ( BC ( PERIOD )? | LETTER_B PERIOD ( WS )? LETTER_C PERIOD ( LETTER_E PERIOD )? | BCE ( PERIOD )? )
    	    int alt3 = 3;
    	    // One token of lookahead is enough to choose, because BC, LETTER_B and BCE each start
    	    // exactly one alternative; any other token makes the rule fail.
    	    switch ( input.LA(1) ) 
    	    {
    	    case BC:
    	    	{
    	        alt3 = 1;
    	        }
    	        break;
    	    case LETTER_B:
    	    	{
    	        alt3 = 2;
    	        }
    	        break;
    	    case BCE:
    	    	{
    	        alt3 = 3;
    	        }
    	        break;
    	    	default:
    	    	    NoViableAltException nvae_d3s0 =
    	    	        new NoViableAltException("", 160, 0, input);
    	    	
    	    	    throw nvae_d3s0;
    	    }
    	    
    	    switch (alt3) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:442:13: BC ( PERIOD )?
    	            {
    	            	// The BC token is matched first; only then is the next token inspected for
    	            	// an optional period.
    	            	Match(input,BC,Follow._BC_in_bc4557); 
    	            	// Date\\DateReferenceGrammarEn_US.g:442:16: ( PERIOD )?
    	            	int alt1 = 2;
    	            	// The optional period is taken only if it is the very next token;
    	            	// otherwise nothing more is consumed. For example, "BC." uses two tokens
    	            	// and "BC" followed by a digit uses one.
    	            	int LA1_0 = input.LA(1);
    	            	
    	            	if ( (LA1_0 == PERIOD) )
    	            	{
    	                	alt1 = 1;
    	            	}
    	            	switch (alt1) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4559); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:443:14: LETTER_B PERIOD ( WS )? LETTER_C PERIOD ( LETTER_E PERIOD )?
    	            {
    	            	// The lettered form must appear in exactly this order: LETTER_B, PERIOD,
    	            	// at most one WS token, LETTER_C, PERIOD. Whitespace is allowed only
    	            	// between "B." and "C.".
    	            	Match(input,LETTER_B,Follow._LETTER_B_in_bc4564); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_bc4566); 
    	            	// Date\\DateReferenceGrammarEn_US.g:443:30: ( WS )?
    	            	int alt2 = 2;
    	            	int LA2_0 = input.LA(1);
    	            	
    	            	if ( (LA2_0 == WS) )
    	            	{
    	                	alt2 = 1;
    	            	}
    	            	switch (alt2) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: WS
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_bc4568); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            	
    	            	Match(input,LETTER_C,Follow._LETTER_C_in_bc4571); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_bc4573); 
    	            	// Date\\DateReferenceGrammarEn_US.g:443:43: ( LETTER_E PERIOD )?
    	            	int alt5 = 2;
    	            	int LA5_0 = input.LA(1);
    	            	
    	            	// The "E." pair is entered only when the next token is LETTER_E. If that
    	            	// LETTER_E is not followed by a PERIOD, Match fails and the catch block
    	            	// handles it, so no year flag or score is set.
    	            	if ( (LA5_0 == LETTER_E) )
    	            	{
    	                	alt5 = 1;
    	            	}
    	            	switch (alt5) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:443:44: LETTER_E PERIOD
    	            	        {
    	            	        	Match(input,LETTER_E,Follow._LETTER_E_in_bc4576); 
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4578); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            
    	            }
    	            break;
    	        case 3 :
    	            // Date\\DateReferenceGrammarEn_US.g:444:11: BCE ( PERIOD )?
    	            {
    	            	// BCE behaves like BC: the token, then an optional period decided by one
    	            	// token of lookahead.
    	            	Match(input,BCE,Follow._BCE_in_bc4584); 
    	            	// Date\\DateReferenceGrammarEn_US.g:444:15: ( PERIOD )?
    	            	int alt4 = 2;
    	            	int LA4_0 = input.LA(1);
    	            	
    	            	if ( (LA4_0 == PERIOD) )
    	            	{
    	                	alt4 = 1;
    	            	}
    	            	switch (alt4) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_bc4586); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            
    	            }
    	            break;
    	    
    	    }
    	    
    	    // Reached only when every Match above succeeded. Peek reads the top scope without
    	    // removing it, so the enclosing date rule still owns that entry.
    	    date_stack.Peek().isYearQualified = true;
    		// score is a nullable field passed by ref, so AdjustScore works on the value stored in
    		// the top scope entry itself. Example: a plain "BC" leads to one adjustment of 100 on
    		// that date.
    		AdjustScore(100, ref date_stack.Peek().score);
    			
        }
        catch (RecognitionException re) 
        {
        	// ReportError records the problem, then Recover skips input based on the follow sets
        	// so parsing can go on after the bad token; the method returns normally either way.
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Matches the morning marker either as the single AM token or as "A." "M." with at most one WS
	/// token between the two pairs. Unlike bc, it leaves the date scope and its score unchanged.
	/// </summary>
	private void am()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:455:8: ( AM | LETTER_A PERIOD ( WS )? LETTER_M PERIOD )
    	    int alt6 = 2;
    	    int LA6_0 = input.LA(1);
    	    
    	    // AM and LETTER_A are the only tokens that can start this rule; anything else goes to
    	    // the NoViableAltException path and is recovered below.
    	    if ( (LA6_0 == AM) )
    	    {
    	        alt6 = 1;
    	    }
    	    else if ( (LA6_0 == LETTER_A) )
    	    {
    	        alt6 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d6s0 =
    	            new NoViableAltException("", 162, 0, input);
    	    
    	        throw nvae_d6s0;
    	    }
    	    switch (alt6) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:456:13: AM
    	            {
    	            	Match(input,AM,Follow._AM_in_am4599); 
    	            
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:457:13: LETTER_A PERIOD ( WS )? LETTER_M PERIOD
    	            {
    	            	// The spelled-out form needs both periods; "A M" without periods fails at
    	            	// the second Match and is recovered in the catch block.
    	            	Match(input,LETTER_A,Follow._LETTER_A_in_am4603); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_am4605); 
    	            	// Date\\DateReferenceGrammarEn_US.g:457:29: ( WS )?
    	            	int alt5 = 2;
    	            	int LA5_0 = input.LA(1);
    	            	
    	            	// Only one WS token is checked for, so a second whitespace token before
    	            	// LETTER_M makes the LETTER_M match fail.
    	            	if ( (LA5_0 == WS) )
    	            	{
    	                	alt5 = 1;
    	            	}
    	            	switch (alt5) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: WS
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_am4607); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            	
    	            	Match(input,LETTER_M,Follow._LETTER_M_in_am4610); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_am4612); 
    	            
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Same structure as am, for the afternoon marker: the PM token, or "P." "M." with at most one
	/// WS token between. No score change.
	/// </summary>
	private void pm()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:465:8: ( PM | LETTER_P PERIOD ( WS )? LETTER_M PERIOD )
    	    int alt9 = 2;
    	    int LA9_0 = input.LA(1);
    	    
    	    // PM and LETTER_P are the only tokens that can start this rule.
    	    if ( (LA9_0 == PM) )
    	    {
    	        alt9 = 1;
    	    }
    	    else if ( (LA9_0 == LETTER_P) )
    	    {
    	        alt9 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d9s0 =
    	            new NoViableAltException("", 164, 0, input);
    	    
    	        throw nvae_d9s0;
    	    }
    	    switch (alt9) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:466:13: PM
    	            {
    	            	Match(input,PM,Follow._PM_in_pm4619); 
    	            
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:467:13: LETTER_P PERIOD ( WS )? LETTER_M PERIOD
    	            {
    	            	Match(input,LETTER_P,Follow._LETTER_P_in_pm4623); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_pm4625); 
    	            	// Date\\DateReferenceGrammarEn_US.g:467:29: ( WS )?
    	            	int alt8 = 2;
    	            	int LA8_0 = input.LA(1);
    	            	
    	            	if ( (LA8_0 == WS) )
    	            	{
    	                	alt8 = 1;
    	            	}
    	            	switch (alt8) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: WS
    	            	        {
    	            	        	Match(input,WS,Follow._WS_in_pm4627); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            	
    	            	Match(input,LETTER_M,Follow._LETTER_M_in_pm4630); 
    	            	Match(input,PERIOD,Follow._PERIOD_in_pm4632); 
    	            
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Matches a century word (CENT, CENTS, CENTURY, CENTURIES) or the bare letter C with an
	/// optional period. Only the word forms add 80 to the current date's score; the abbreviation
	/// adds nothing.
	/// </summary>
	private void century()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:477:8: ( CENT | CENTS | CENTURY | CENTURIES | LETTER_C ( PERIOD )? )
    	    int alt12 = 2;
    	    int LA12_0 = input.LA(1);
    	    
    	    // This range test works because CENT, CENTS, CENTURIES and CENTURY have consecutive
    	    // token types in that order, as listed in tokenNames. Adding a token type that falls
    	    // between them would silently widen this branch.
    	    if ( ((LA12_0 >= CENT && LA12_0 <= CENTURY)) )
    	    {
    	        alt12 = 1;
    	    }
    	    else if ( (LA12_0 == LETTER_C) )
    	    {
    	        alt12 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d12s0 =
    	            new NoViableAltException("", 169, 0, input);
    	    
    	        throw nvae_d12s0;
    	    }
    	    switch (alt12) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:478:13: ( CENTURY | CENTURIES | CENT ( PERIOD )? | CENTS ( PERIOD )? )
    	            {
    	            	int alt10 = 4;
    	            	// The same token is examined again to pick the exact word. CENT and CENTS
    	            	// may be followed by a period; CENTURY and CENTURIES may not.
    	            	switch ( input.LA(1) ) 
    	            	{
    	            	case CENTURY:
    	            		{
    	            	    alt10 = 1;
    	            	    }
    	            	    break;
    	            	case CENTURIES:
    	            		{
    	            	    alt10 = 2;
    	            	    }
    	            	    break;
    	            	case CENT:
    	            		{
    	            	    alt10 = 3;
    	            	    }
    	            	    break;
    	            	case CENTS:
    	            		{
    	            	    alt10 = 4;
    	            	    }
    	            	    break;
    	            		default:
    	            		    NoViableAltException nvae_d10s0 =
    	            		        new NoViableAltException("", 167, 0, input);
    	            	
    	            		    throw nvae_d10s0;
    	            	}
    	            	
    	            	switch (alt10) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:478:16: CENTURY
    	            	        {
    	            	        	Match(input,CENTURY,Follow._CENTURY_in_century4643); 
    	            	        
    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:479:16: CENTURIES
    	            	        {
    	            	        	Match(input,CENTURIES,Follow._CENTURIES_in_century4647); 
    	            	        
    	            	        }
    	            	        break;
    	            	    case 3 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:480:16: CENT ( PERIOD )?
    	            	        {
    	            	        	Match(input,CENT,Follow._CENT_in_century4651); 
    	            	        	// Date\\DateReferenceGrammarEn_US.g:480:21: ( PERIOD )?
    	            	        	int alt11 = 2;
    	            	        	int LA11_0 = input.LA(1);
    	            	        	
    	            	        	// The period after CENT is optional and is consumed only when
    	            	        	// it is the immediate next token.
    	            	        	if ( (LA11_0 == PERIOD) )
    	            	        	{
    	            	            	alt11 = 1;
    	            	        	}
    	            	        	switch (alt11) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_century4653); 
    	            	        	        
    	            	        	        }
    	            	        	        break;
    	            	        	
    	            	        	}
    	            	        
    	            	        }
    	            	        break;
    	            	    case 4 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:481:16: CENTS ( PERIOD )?
    	            	        {
    	            	        	Match(input,CENTS,Follow._CENTS_in_century4658); 
    	            	        	// Date\\DateReferenceGrammarEn_US.g:481:22: ( PERIOD )?
    	            	        	int alt14 = 2;
    	            	        	int LA14_0 = input.LA(1);
    	            	        	
    	            	        	if ( (LA14_0 == PERIOD) )
    	            	        	{
    	            	            	alt14 = 1;
    	            	        	}
    	            	        	switch (alt14) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_century4660); 
    	            	        	        
    	            	        	        }
    	            	        	        break;
    	            	        	
    	            	        	}
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            	
    	            	// Runs after any of the four words and their optional period. Example:
    	            	// "centuries" adds 80, and so does "cent." (CENT then PERIOD), while "C."
    	            	// never reaches this line.
    	            	AdjustScore(80, ref date_stack.Peek().score);
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:489:13: LETTER_C ( PERIOD )?
    	            {
    	            	// The single-letter abbreviation leaves the score unchanged; a following
    	            	// period is consumed only if it comes next.
    	            	Match(input,LETTER_C,Follow._LETTER_C_in_century4669); 
    	            	// Date\\DateReferenceGrammarEn_US.g:493:13: ( PERIOD )?
    	            	int alt13 = 2;
    	            	int LA13_0 = input.LA(1);
    	            	
    	            	if ( (LA13_0 == PERIOD) )
    	            	{
    	                	alt13 = 1;
    	            	}
    	            	switch (alt13) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_century4671); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Matches a millennium word. The four full spellings are consumed as one set and add 80 to the
	/// current date's score. The abbreviations ML, MIL and MILL (the last two with an optional
	/// period) are matched without changing the score.
	/// </summary>
	private void millennium()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:497:8: ( ( MILLENIA | MILLENIUM | MILLENNIA | MILLENNIUM ) | ( ML | MIL ( PERIOD )? | MILL ( PERIOD )? ) )
    	    int alt17 = 2;
    	    int LA17_0 = input.LA(1);
    	    
    	    // MILLENIA through MILLENNIUM are four consecutive token types. MIL and MILL are
    	    // adjacent, so a range covers them. ML comes after MILLENNIUM in the type order,
    	    // outside both ranges, so it needs its own equality test.
    	    if ( ((LA17_0 >= MILLENIA && LA17_0 <= MILLENNIUM)) )
    	    {
    	        alt17 = 1;
    	    }
    	    else if ( ((LA17_0 >= MIL && LA17_0 <= MILL) || LA17_0 == ML) )
    	    {
    	        alt17 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d17s0 =
    	            new NoViableAltException("", 173, 0, input);
    	    
    	        throw nvae_d17s0;
    	    }
    	    switch (alt17) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:498:13: ( MILLENIA | MILLENIUM | MILLENNIA | MILLENNIUM )
    	            {
    	            	// The full spellings are matched as a set. Consume takes the token
    	            	// directly, and errorRecovery is cleared so that later errors are reported
    	            	// again after any earlier recovery.
    	            	if ( (input.LA(1) >= MILLENIA && input.LA(1) <= MILLENNIUM) ) 
    	            	{
    	                	input.Consume();
    	                	state.errorRecovery = false;
    	            	}
    	            	else 
    	            	{
    	                	// Only reachable if the token changed since the outer test; the
    	                	// MismatchedSetException is caught below like every other recognition
    	                	// failure, and the score is then not adjusted.
    	                	MismatchedSetException mse = new MismatchedSetException(null,input);
    	                	throw mse;
    	            	}
    	            	
    	            	
    	            	// Only full spellings reach here. Example: "millennia" adds 80, while
    	            	// "mil." does not.
    	            	AdjustScore(80, ref date_stack.Peek().score);
    	            	
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:503:13: ( ML | MIL ( PERIOD )? | MILL ( PERIOD )? )
    	            {
    	            	// Date\\DateReferenceGrammarEn_US.g:503:13: ( ML | MIL ( PERIOD )? | MILL ( PERIOD )? )
    	            	int alt15 = 3;
    	            	// The abbreviation branch picks its spelling from the same token that
    	            	// passed the outer range or ML test.
    	            	switch ( input.LA(1) ) 
    	            	{
    	            	case ML:
    	            		{
    	            	    alt15 = 1;
    	            	    }
    	            	    break;
    	            	case MIL:
    	            		{
    	            	    alt15 = 2;
    	            	    }
    	            	    break;
    	            	case MILL:
    	            		{
    	            	    alt15 = 3;
    	            	    }
    	            	    break;
    	            		default:
    	            		    NoViableAltException nvae_d15s0 =
    	            		        new NoViableAltException("", 172, 0, input);
    	            	
    	            		    throw nvae_d15s0;
    	            	}
    	            	
    	            	switch (alt15) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:504:16: ML
    	            	        {
    	            	        	// ML takes no period; a period that follows it is left for the
    	            	        	// caller to handle.
    	            	        	Match(input,ML,Follow._ML_in_millennium4704); 
    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:507:16: MIL ( PERIOD )?
    	            	        {
    	            	        	Match(input,MIL,Follow._MIL_in_millennium4708); 
    	            	        	// Date\\DateReferenceGrammarEn_US.g:507:20: ( PERIOD )?
    	            	        	int alt13 = 2;
    	            	        	int LA13_0 = input.LA(1);
    	            	        	
    	            	        	if ( (LA13_0 == PERIOD) )
    	            	        	{
    	            	            	alt13 = 1;
    	            	        	}
    	            	        	switch (alt13) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_millennium4710); 
    	            	        	        
    	            	        	        }
    	            	        	        break;
    	            	        	
    	            	        	}
    	            	        
    	            	        }
    	            	        break;
    	            	    case 3 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:508:16: MILL ( PERIOD )?
    	            	        {
    	            	        	Match(input,MILL,Follow._MILL_in_millennium4715); 
    	            	        	// Date\\DateReferenceGrammarEn_US.g:508:21: ( PERIOD )?
    	            	        	int alt16 = 2;
    	            	        	int LA16_0 = input.LA(1);
    	            	        	
    	            	        	if ( (LA16_0 == PERIOD) )
    	            	        	{
    	            	            	alt16 = 1;
    	            	        	}
    	            	        	switch (alt16) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_millennium4717); 
    	            	        	        
    	            	        	        }
    	            	        	        break;
    	            	        	
    	            	        	}
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Matches a decade word: DEC with an optional period, or DECADE. Neither form changes the date
	/// scope or score.
	/// </summary>
	private void decade()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:514:8: ( DEC ( PERIOD )? | DECADE )
    	    int alt20 = 2;
    	    int LA20_0 = input.LA(1);
    	    
    	    // DEC and DECADE are the only valid first tokens; anything else is reported and
    	    // recovered.
    	    if ( (LA20_0 == DEC) )
    	    {
    	        alt20 = 1;
    	    }
    	    else if ( (LA20_0 == DECADE) )
    	    {
    	        alt20 = 2;
    	    }
    	    else 
    	    {
    	        NoViableAltException nvae_d20s0 =
    	            new NoViableAltException("", 175, 0, input);
    	    
    	        throw nvae_d20s0;
    	    }
    	    switch (alt20) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:515:13: DEC ( PERIOD )?
    	            {
    	            	Match(input,DEC,Follow._DEC_in_decade4730); 
    	            	// Date\\DateReferenceGrammarEn_US.g:515:17: ( PERIOD )?
    	            	int alt18 = 2;
    	            	int LA18_0 = input.LA(1);
    	            	
    	            	if ( (LA18_0 == PERIOD) )
    	            	{
    	                	alt18 = 1;
    	            	}
    	            	switch (alt18) 
    	            	{
    	            	    case 1 :
    	            	        // Date\\DateReferenceGrammarEn_US.g:0:0: PERIOD
    	            	        {
    	            	        	Match(input,PERIOD,Follow._PERIOD_in_decade4732); 
    	            	        
    	            	        }
    	            	        break;
    	            	
    	            	}
    	            
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:516:13: DECADE
    	            {
    	            	Match(input,DECADE,Follow._DECADE_in_decade4737); 
    	            
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Consumes YEAR or YEARS, which are adjacent token types, and then adds 80 to the current
	/// date's score.
	/// </summary>
	private void year_word()  
	{
		try 
    	{
    	    // A token outside the YEAR..YEARS range raises MismatchedSetException, which the catch
    	    // below handles, so the score is not adjusted.
    	    if ( (input.LA(1) >= YEAR && input.LA(1) <= YEARS) ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	    
    	    
    	    AdjustScore(80, ref date_stack.Peek().score);
    	    
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Consumes LATE or LATER, which are adjacent token types. LATTER comes right after LATER in
	/// the type order and is therefore rejected by this range. No score change.
	/// </summary>
	private void late()  
	{
		try 
    	{
    	    if ( (input.LA(1) >= LATE && input.LA(1) <= LATER) ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Matches one word meaning "approximately": APPROXIMATELY, ABOUT, AFTER, AROUND, NEAR, TOWARD
	/// or TOWARDS as single tokens, or whatever the circa rule accepts.
	/// </summary>
	private void about()  
	{
		try 
    	{
    	    // Date\\DateReferenceGrammarEn_US.g:538:9: ( APPROXIMATELY | ABOUT | AFTER | AROUND | CIRCA | NEAR | TOWARD | TOWARDS )
    	    int alt22 = 8;
    	    switch ( input.LA(1) ) 
    	    {
    	    case APPROXIMATELY:
    	    	{
    	        alt22 = 1;
    	        }
    	        break;
    	    case ABOUT:
    	    	{
    	        alt22 = 2;
    	        }
    	        break;
    	    case AFTER:
    	    	{
    	        alt22 = 3;
    	        }
    	        break;
    	    case AROUND:
    	    	{
    	        alt22 = 4;
    	        }
    	        break;
    	    // CA, LETTER_C and CIRCA all lead to alternative 5, where the circa rule itself
    	    // decides how to match them.
    	    case CA:
    	    case LETTER_C:
    	    case CIRCA:
    	    	{
    	        alt22 = 5;
    	        }
    	        break;
    	    case NEAR:
    	    	{
    	        alt22 = 6;
    	        }
    	        break;
    	    case TOWARD:
    	    	{
    	        alt22 = 7;
    	        }
    	        break;
    	    case TOWARDS:
    	    	{
    	        alt22 = 8;
    	        }
    	        break;
    	    	default:
    	    	    NoViableAltException nvae_d22s0 =
    	    	        new NoViableAltException("", 176, 0, input);
    	    
    	    	    throw nvae_d22s0;
    	    }
    	    
    	    switch (alt22) 
    	    {
    	        case 1 :
    	            // Date\\DateReferenceGrammarEn_US.g:539:13: APPROXIMATELY
    	            {
    	            	Match(input,APPROXIMATELY,Follow._APPROXIMATELY_in_about4788); 
    	            
    	            }
    	            break;
    	        case 2 :
    	            // Date\\DateReferenceGrammarEn_US.g:540:13: ABOUT
    	            {
    	            	Match(input,ABOUT,Follow._ABOUT_in_about4780); 
    	            
    	            }
    	            break;
    	        case 3 :
    	            // Date\\DateReferenceGrammarEn_US.g:541:13: AFTER
    	            {
    	            	Match(input,AFTER,Follow._AFTER_in_about4784); 
    	            
    	            }
    	            break;
    	        case 4 :
    	            // Date\\DateReferenceGrammarEn_US.g:542:13: AROUND
    	            {
    	            	Match(input,AROUND,Follow._AROUND_in_about4776); 
    	            
    	            }
    	            break;
    	        case 5 :
    	            // Date\\DateReferenceGrammarEn_US.g:543:13: circa
    	            {
    	            	// PushFollow before the call and PopFollow after it keep the follow stack
    	            	// in step with the rule nesting, so that recovery inside circa knows which
    	            	// tokens may follow it within about.
    	            	PushFollow(Follow._circa_in_about4792);
    	            	circa();
    	            	PopFollow();
    	            	
    	            
    	            }
    	            break;
    	        case 6 :
    	            // Date\\DateReferenceGrammarEn_US.g:544:13: NEAR
    	            {
    	            	Match(input,NEAR,Follow._NEAR_in_about4796); 
    	            
    	            }
    	            break;
    	        case 7 :
    	            // Date\\DateReferenceGrammarEn_US.g:545:13: TOWARD
    	            {
    	            	Match(input,TOWARD,Follow._TOWARD_in_about4800); 
    	            
    	            }
    	            break;
    	        case 8 :
    	            // Date\\DateReferenceGrammarEn_US.g:546:13: TOWARDS
    	            {
    	            	Match(input,TOWARDS,Follow._TOWARDS_in_about4804); 
    	            
    	            }
    	            break;
    	    
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Consumes a single CLOSE or END token. Any other token is reported and recovered without
	/// consuming it as part of this rule.
	/// </summary>
	private void end()  
	{
		try 
    	{
    	    if ( input.LA(1) == CLOSE || input.LA(1) == END ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Consumes one range connector: TILL and TO are adjacent types covered by one range, and UNTIL
	/// is checked separately. Example: "until" passes through the second test, "to" through the
	/// first.
	/// </summary>
	private void to()  
	{
		try 
    	{
    	    if ( (input.LA(1) >= TILL && input.LA(1) <= TO) || input.LA(1) == UNTIL ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	    
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Consumes one token that, when it comes directly after a number with no whitespace in
	/// between, shows the number is not a date: a COLON, one of certain single letters, or a
	/// NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE token.
	/// </summary>
	private void non_date_after_number_without_whitespace()  
	{
		try 
    	{
    	    // The letter ranges follow the token type order. LETTER_A..LETTER_B is A and B;
    	    // LETTER_D..LETTER_F is D, E and F; LETTER_L..LETTER_N is L, M and N. LETTER_C,
    	    // LETTER_H, LETTER_K, LETTER_P and LETTER_S are not accepted here.
    	    if ( input.LA(1) == COLON || (input.LA(1) >= LETTER_A && input.LA(1) <= LETTER_B) || (input.LA(1) >= LETTER_D && input.LA(1) <= LETTER_F) || input.LA(1) == LETTER_I || (input.LA(1) >= LETTER_L && input.LA(1) <= LETTER_N) || input.LA(1) == LETTER_Q || input.LA(1) == NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Like the rule above, but for tokens that come after a number and whitespace: only LETTER_F,
	/// LETTER_K, LETTER_M, LETTER_P or a NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE token. For
	/// example, K and P are accepted here but not in the no-whitespace rule, while A is accepted
	/// only there.
	/// </summary>
	private void non_date_after_number_with_whitespace()  
	{
		try 
    	{
    	    if ( input.LA(1) == LETTER_F || input.LA(1) == LETTER_K || input.LA(1) == LETTER_M || input.LA(1) == LETTER_P || input.LA(1) == NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE ) 
    	    {
    	        input.Consume();
    	        state.errorRecovery = false;
    	    }
    	    else 
    	    {
    	        MismatchedSetException mse = new MismatchedSetException(null,input);
    	        throw mse;
    	    }
    	}
        catch (RecognitionException re) 
        {
        	ReportError(re);
        	Recover(input,re);
        }
        finally 
    	{
        }
    }

	/// <summary>
	/// Runs the base initialization first, then creates this parser's nine prediction tables, each
	/// bound to this instance. The fields must be set before any decision that uses them is reached
	/// during parsing.
	/// </summary>
	protected override void InitDFAs()
	{
		base.InitDFAs();
		dfa1 = new DFA1(this);
		dfa23 = new DFA23(this);
		dfa57 = new DFA57(this);
		dfa101 = new DFA101(this);
		dfa111 = new DFA111(this);
		dfa114 = new DFA114(this);
		dfa118 = new DFA118(this);
		dfa124 = new DFA124(this);
		dfa126 = new DFA126(this);
	}


	/// <summary>
	/// Display names indexed by token type, starting with the four reserved entries before ABOUT.
	/// The range tests in the rules above rely on the same order of types that this list shows, so
	/// reordering the types would break those tests.
	/// </summary>
	internal static readonly string[] tokenNames = new string[] {
		"<invalid>", "<EOR>", "<DOWN>", "<UP>", "ABOUT", "AD", "AFTER", "AM", "AND", "APOSTROPHE", "APPROXIMATELY", "APR", "APRIL", "AROUND", "AT", "AUG", "AUGUST", "AUSTRAL", "AUTUMN", "BC", "BCE", "BEGINNING", "BETWEEN", "CA", "CATCH_ALL", "CE", "CENT", "CENTS", "CENTURIES", "CENTURY", "CIRCA", "CLOSE", "COLON", "COMMA", "DASH", "DEC", "DECADE", "DECEMBER", "DIGIT", "EARLY", "EIGHT", "EIGHTEEN", "EIGHTEENTH", "EIGHTH", "EIGHTIES", "EIGHTIETH", "EIGHTY", "ELEVEN", "ELEVENTH", "END", "FALL", "FEB", "FEBRUARY", "FIFTEEN", "FIFTEENTH", "FIFTH", "FIFTIES", "FIFTIETH", "FIFTY", "FIRST", "FIVE", "FORTIES", "FORTY", "FOUR", "FOURTEEN", "FOURTEENTH", "FOURTH", "FOURTIETH", "FRI", "FRIDAY", "FROM", "HALF", "HEMISPHERE", "HUNDRED", "HUNDREDS", "IN", "JAN", "JANUARY", "JUL", "JULY", "JUN", "JUNE", "LAST", "LATE", "LATER", "LATTER", "LEAST", "LEFT_PAREN", "LETTER_A", "LETTER_B", "LETTER_C", "LETTER_D", "LETTER_E", "LETTER_F", "LETTER_H", "LETTER_I", "LETTER_K", "LETTER_L", "LETTER_M", "LETTER_N", "LETTER_P", "LETTER_Q", "LETTER_S", "LONG_NUMBER", "LST", "MAR", "MARCH", "MAY", "MID", "MIDDLE", "MIDWINTER", "MIL", "MILL", "MILLENIA", "MILLENIUM", "MILLENNIA", "MILLENNIUM", "ML", "MON", "MONDAY", "ND", "NEAR", "NINE", "NINETEEN", "NINETEENTH", "NINETIES", "NINETIETH", "NINETY", "NINTEENTH", "NINTH", "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE", "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE", "NOV", "NOVEMBER", "OCT", "OCTOBER", "OF", "ON", "ONE", "ONE_DIGIT_NUMBER", "OR", "PERIOD", "PM", "QUARTER", "RD", "RIGHT_PAREN", "SAT", "SATURDAY", "SECOND", "SEP", "SEPT", "SEPTEMBER", "SEVEN", "SEVENTEEN", "SEVENTEENTH", "SEVENTH", "SEVENTIES", "SEVENTIETH", "SEVENTY", "SIX", "SIXTEEN", "SIXTEENTH", "SIXTH", "SIXTIES", "SIXTIETH", "SIXTY", "SLASH", "SOUTHERN", "SPRING", "ST", "SUMMER", "SUN", "SUNDAY", "TEN", "TENS", "TENTH", "TH", "THE", "THIRD", "THIRTEEN", "THIRTEENTH", "THIRTIES", "THIRTIETH", "THIRTY", "THOUSAND", "THOUSANDS", "THREE", "THREE_DIGIT_NUMBER", "THU", "THURSDAY", "TILL", "TO", "TOWARD", "TOWARDS", "TUE", "TUESDAY", "TWELFTH", "TWELVE", "TWENTIES", "TWENTIETH", "TWENTY", "TWO", "TWO_DIGIT_NUMBER", "UNKNOWN_WORD", "UNTIL", "VERY", "WED", "WEDNESDAY", "WHITESPACE", "WINTER", "WS", "YEAR", "YEARS"
	};

	/// <summary>
	/// Holds the state for one date while it is being parsed. It is stored on date_stack, and the
	/// rules here read and change only the top entry through Peek.
	/// </summary>
	protected sealed class date_scope
	{
		/// <summary>
		/// Nullable and null until first adjusted; it is passed by ref to AdjustScore. In these
		/// rules bc adds 100, and the century, millennium and year words add 80 each.
		/// </summary>
		public int? score;
		/// <summary>
		/// Starts false; among these rules only bc sets it, and only after a complete era marker
		/// has matched.
		/// </summary>
		public bool isYearQualified;
		/// <summary>
		/// A flag that starts false; no rule here reads or writes it.
		/// </summary>
		public bool failDetect;
		/// <summary>
		/// The DateReference for this scope; it stays null until some other code assigns it.
		/// </summary>
		public DateReference context;

		/// <summary>
		/// The grammar argument is not stored and the body is empty, so a new scope starts with a
		/// null score, both flags false and a null context.
		/// </summary>
		public date_scope(DateReferenceGrammarEnUsParser grammar)
		{
		}
	}


#pragma warning restore 168, 219
}
} // namespace Sytato.DataTypes.Date
