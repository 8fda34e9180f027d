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
	    [GrammarRule("two_digit_cardinal")]
	    private int two_digit_cardinal()
	    {
	    	int c; int d; int a =  0;
	        try 
	    	{
	    	    int alt100 = 3;
	    	    int LA100_0 = input.LA(1);
	    	    int state100 = 0;
	    	    switch ( LA100_0 ) 
	    	    {
	    	    case 41:
	    	    case 47:
	    	    case 53:
	    	    case 64:
	    	    case 123:
	    	    case 153:
	    	    case 160:
	    	    case 173:
	    	    case 179:
	    	    case 197:
	    	    	{
	    	        alt100 = 1;
	    	        }
	    	        break;
	    	    case 200:
	    	        state100 = 2;
	    	        break;
	    	    case 183:
	    	        state100 = 3;
	    	        break;
	    	    case 62:
	    	        state100 = 4;
	    	        break;
	    	    case 58:
	    	        state100 = 5;
	    	        break;
	    	    case 165:
	    	        state100 = 6;
	    	        break;
	    	    case 158:
	    	        state100 = 7;
	    	        break;
	    	    case 46:
	    	        state100 = 8;
	    	        break;
	    	    case 127:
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
	    	        if ( LA100_1 == TokenTypes.EndOfFile )
	    	        {
	    	            alt100 = 3;
	    	        }
	    	        else if ( LA100_1 == DASH )
	    	        {
	    	            int LA100_2 = input.LA(3);
	    	            if ( LA100_2 == 44 || LA100_2 == 56 || LA100_2 == 61 || LA100_2 == 74 || LA100_2 == 125 || LA100_2 == 156 || LA100_2 == 163 || LA100_2 == 174 || LA100_2 == 181 || LA100_2 == 185 || LA100_2 == TWENTIES )
	    	            {
	    	                alt100 = 3;
	    	            }
	    	            else if ( LA100_2 == 40 || LA100_2 == 60 || LA100_2 == 63 || LA100_2 == 122 || LA100_2 == 138 || LA100_2 == 152 || LA100_2 == 159 || LA100_2 == 186 || LA100_2 == TWO )
	    	            {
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
	    	            if ( LA100_3 == 5 || LA100_3 == 25 || LA100_3 == 41 || LA100_3 == 44 || LA100_3 == 53 || LA100_3 == 56 || LA100_3 == 58
	    	                || LA100_3 == 123 || LA100_3 == 125 || LA100_3 == 127 || LA100_3 == 153 || LA100_3 == 156 || LA100_3 == 158
	    	                || LA100_3 == 160 || LA100_3 == 163 || LA100_3 == 165 || LA100_3 == 179 || LA100_3 == 181
	    	                || (LA100_3 >= BC && LA100_3 <= BCE) || (LA100_3 >= EIGHTY && LA100_3 <= ELEVEN)
	    	                || (LA100_3 >= FORTIES && LA100_3 <= FORTY) || LA100_3 == FOURTEEN
	    	                || (LA100_3 >= HUNDRED && LA100_3 <= HUNDREDS) || (LA100_3 >= LETTER_A && LA100_3 <= LETTER_C)
	    	                || (LA100_3 >= TEN && LA100_3 <= TENS) || (LA100_3 >= THIRTY && LA100_3 <= THOUSANDS)
	    	                || (LA100_3 >= TWELVE && LA100_3 <= TWENTIES) || LA100_3 == TWENTY )
	    	            {
	    	                alt100 = 3;
	    	            }
	    	            else if ( LA100_3 == 40 || LA100_3 == 60 || LA100_3 == 63 || LA100_3 == 122 || LA100_3 == 138 || LA100_3 == 152 || LA100_3 == 159 || LA100_3 == 186 || LA100_3 == TWO )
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
