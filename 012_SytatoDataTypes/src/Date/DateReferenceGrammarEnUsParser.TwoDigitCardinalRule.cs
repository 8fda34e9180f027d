using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 	= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

#pragma warning disable 168, 219
#pragma warning disable 162

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser : global::Sytato.DataTypes.Date.DateReferenceGrammarParserBase
	{
	    /// <summary>
	    /// Parses a number from ten to ninety-nine spelled as words. On any recognition error it
	    /// reports, recovers and returns 0, because a is assigned only after an alternative fully
	    /// matches.
	    /// </summary>
	    [GrammarRule("two_digit_cardinal")]
	    private int two_digit_cardinal()
	    {
	    	int c; int d; int a =  0;
	        try 
	    	{
	    	    // Defaults to the bare decile alternative. A teen word switches to 1, and a decile
	    	    // word is settled by looking up to two more tokens ahead.
	    	    int alt100 = 3;
	    	    int LA100_0 = input.LA(1);
	    	    int state100 = 0;
	    	    // The first token picks the path. Teen words always mean tens_cardinal. A decile
	    	    // word sets a non-zero state so that the next tokens decide. Any other token
	    	    // throws here.
	    	    switch ( LA100_0 ) 
	    	    {
	    	    case EIGHTEEN:
	    	    case ELEVEN:
	    	    case FIFTEEN:
	    	    case FOURTEEN:
	    	    case NINETEEN:
	    	    case SEVENTEEN:
	    	    case SIXTEEN:
	    	    case TEN:
	    	    case THIRTEEN:
	    	    case TWELVE:
	    	    	{
	    	        alt100 = 1;
	    	        }
	    	        break;
	    	    case TWENTY:
	    	        state100 = 2;
	    	        break;
	    	    case THIRTY:
	    	        state100 = 3;
	    	        break;
	    	    case FORTY:
	    	        state100 = 4;
	    	        break;
	    	    case FIFTY:
	    	        state100 = 5;
	    	        break;
	    	    case SIXTY:
	    	        state100 = 6;
	    	        break;
	    	    case SEVENTY:
	    	        state100 = 7;
	    	        break;
	    	    case EIGHTY:
	    	        state100 = 8;
	    	        break;
	    	    case NINETY:
	    	        state100 = 9;
	    	        break;
	    	    default:
	    	        NoViableAltException nvae_d100s0 =
	    	            new NoViableAltException("", NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, 0, input, 1);
	    	    
	    	        throw nvae_d100s0;
	    	    }
	    	    if ( state100 != 0 )
	    	    {
	    	        int LA100_1 = input.LA(2);
	    	        // A decile at end of input stands alone.
	    	        if ( LA100_1 == TokenTypes.EndOfFile )
	    	        {
	    	            alt100 = 3;
	    	        }
	    	        else if ( LA100_1 == DASH )
	    	        {
	    	            int LA100_2 = input.LA(3);
	    	            // A dash followed by a plural such as THOUSANDS or TWENTIES is left for
	    	            // the caller, so the decile stands alone.
	    	            if ( LA100_2 == EIGHTIES || LA100_2 == FIFTIES || LA100_2 == FORTIES || LA100_2 == HUNDREDS || LA100_2 == NINETIES || LA100_2 == SEVENTIES || LA100_2 == SIXTIES || LA100_2 == TENS || LA100_2 == THIRTIES || LA100_2 == THOUSANDS || LA100_2 == TWENTIES )
	    	            {
	    	                alt100 = 3;
	    	            }
	    	            else if ( LA100_2 == EIGHT || LA100_2 == FIVE || LA100_2 == FOUR || LA100_2 == NINE || LA100_2 == ONE || LA100_2 == SEVEN || LA100_2 == SIX || LA100_2 == THREE || LA100_2 == TWO )
	    	            {
	    	                // A dash followed by a digit word makes a compound such as
	    	                // "forty-two".
	    	                alt100 = 2;
	    	            }
	    	            else
	    	            {
	    	                NoViableAltException nvae_d100s2 =
	    	                    new NoViableAltException("", NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, APR, input, 3);
	    	            
	    	                throw nvae_d100s2;
	    	            }
	    	        }
	    	        else if ( LA100_1 == WS )
	    	        {
	    	            int LA100_3 = input.LA(3);
	    	            // After whitespace, a following number word or era word (AD, BC, CE) means
	    	            // the decile stands alone. The range checks depend on the token types'
	    	            // numbering, so reordering the grammar's tokens changes what they cover.
	    	            if ( LA100_3 == AD || LA100_3 == CE || LA100_3 == EIGHTEEN || LA100_3 == EIGHTIES || LA100_3 == FIFTEEN || LA100_3 == FIFTIES || LA100_3 == FIFTY
	    	                || LA100_3 == NINETEEN || LA100_3 == NINETIES || LA100_3 == NINETY || LA100_3 == SEVENTEEN || LA100_3 == SEVENTIES || LA100_3 == SEVENTY
	    	                || LA100_3 == SIXTEEN || LA100_3 == SIXTIES || LA100_3 == SIXTY || LA100_3 == THIRTEEN || LA100_3 == THIRTIES
	    	                || (LA100_3 >= BC && LA100_3 <= BCE) || (LA100_3 >= EIGHTY && LA100_3 <= ELEVEN)
	    	                || (LA100_3 >= FORTIES && LA100_3 <= FORTY) || LA100_3 == FOURTEEN
	    	                || (LA100_3 >= HUNDRED && LA100_3 <= HUNDREDS) || (LA100_3 >= LETTER_A && LA100_3 <= LETTER_C)
	    	                || (LA100_3 >= TEN && LA100_3 <= TENS) || (LA100_3 >= THIRTY && LA100_3 <= THOUSANDS)
	    	                || (LA100_3 >= TWELVE && LA100_3 <= TWENTIES) || LA100_3 == TWENTY )
	    	            {
	    	                alt100 = 3;
	    	            }
	    	            else if ( LA100_3 == EIGHT || LA100_3 == FIVE || LA100_3 == FOUR || LA100_3 == NINE || LA100_3 == ONE || LA100_3 == SEVEN || LA100_3 == SIX || LA100_3 == THREE || LA100_3 == TWO )
	    	            {
	    	                alt100 = 2;
	    	            }
	    	            else
	    	            {
	    	                NoViableAltException nvae_d100s3 =
	    	                    new NoViableAltException("", NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, APPROXIMATELY, input, 3);
	    	            
	    	                throw nvae_d100s3;
	    	            }
	    	        }
	    	        else
	    	        {
	    	            // Any other follower fails, even though a bare decile could match. The
	    	            // catch below then returns 0.
	    	            NoViableAltException nvae_d100s1 =
	    	                new NoViableAltException("", NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, state100, input, 2);
	    	        
	    	            throw nvae_d100s1;
	    	        }
	    	    }
	    	    switch (alt100) 
	    	    {
	    	    	case 1 :
	    	    	    // tens_cardinal
	    	    	    {
	    	    	    	    	PushFollow(Follow._tens_cardinal_in_two_digit_cardinal3622);
	    	    	    	    	c = tens_cardinal();
	    	    	    	    	PopFollow();
	    	    	    	    	

	    	    	    	    					a = c;
	    	    	    	    				
	    	    	    }
	    	    	    break;
	    	    	case 2 :
	    	    	    // cardinal_decile ( DASH | WS ) one_digit_cardinal
	    	    	    {
	    	    	    	    	PushFollow(Follow._cardinal_decile_in_two_digit_cardinal3635);
	    	    	    	    	c = cardinal_decile();
	    	    	    	    	PopFollow();
	    	    	    	    	

	    	    	    	    					// Either separator is accepted and consumed. A
	    	    	    	    					// decile without one fails here, after
	    	    	    	    					// cardinal_decile has already consumed its token.
	    	    	    	    					if ( input.LA(1)==DASH || input.LA(1)==WS ) 
	    	    	    	    					{
	    	    	    	    					    input.Consume();
	    	    	    	    					    state.errorRecovery = false;
	    	    	    	    					} 
	    	    	    	    					else 
	    	    	    	    					{
	    	    	    	    					    MismatchedSetException mse = new MismatchedSetException(null,input);
	    	    	    	    					    throw mse;
	    	    	    	    					}
	    	    	    	    					

	    	    	    	    					PushFollow(Follow._one_digit_cardinal_in_two_digit_cardinal3649);
	    	    	    	    					d = one_digit_cardinal();
	    	    	    	    					PopFollow();
	    	    	    	    					

	    	    	    	    					// The decile's value and the digit's value are
	    	    	    	    					// added.
	    	    	    	    					a = c + d;
	    	    	    	    				
	    	    	    }
	    	    	    break;
	    	    	case 3 :
	    	    	    // cardinal_decile
	    	    	    {
	    	    	    	    	PushFollow(Follow._cardinal_decile_in_two_digit_cardinal3662);
	    	    	    	    	c = cardinal_decile();
	    	    	    	    	PopFollow();
	    	    	    	    	

	    	    	    	    					a = c;
	    	    	    	    				
	    	    	    }
	    	    	    break;
	    	    
	    	    }
	        }
	        catch (RecognitionException re) 
	    	{
	    	    ReportError(re);
	    		Recover(input,re);
	        }
	        return a;
	    }
	}
}
