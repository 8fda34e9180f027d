#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;
using System.Text.RegularExpressions;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;


using Antlr.Runtime.Misc;

namespace Sytato.DataTypes.Date {
    /// <summary>
    /// DO NOT EDIT - THIS FILE IS AUTO GENERATED
    /// </summary>
    internal  partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {

    	// $ANTLR start "adjacent_modifier"
    	[GrammarRule("adjacent_modifier")]
    	private DateReferenceModifier adjacent_modifier() // throws RecognitionException [1]
    	{   

    	    DateReferenceModifier modifier = DateReferenceModifier.None;

    	    try 
    		{
    	    {
    	    	int alt17 = 2;
    	    	int LA17_0 = input.LA(1);

    	    	if ( (LA17_0 == THE) )
    	    	{
    	    	    alt17 = 1;
    	    	}
    	    	switch (alt17) 
    	    	{
    	    	    case 1 :
    	    	        {
    	    	        	Match(input,THE,Follow._THE_in_adjacent_modifier2205); 
    	    	        	Match(input,WS,Follow._WS_in_adjacent_modifier2207); 

    	    	        }
    	    	        break;

    	    	}

    	    	Match(input,MID,Follow._MID_in_adjacent_modifier2211); 
    	    	Match(input,DASH,Follow._DASH_in_adjacent_modifier2213); 
    	    	 modifier = DateReferenceModifier.Middle; 

    	    }

    	    }
    	    catch (RecognitionException re) 
    		{
    	        ReportError(re);
    	        Recover(input,re);
    	    }

    		return modifier;
    	}
    	// $ANTLR end "adjacent_modifier"


    	// $ANTLR start "full_month"
    	[GrammarRule("full_month")]
    	private int full_month() // throws RecognitionException [1]
    	{   

    	    int month = 0;

    	    try 
    		{
    	    int alt100 = 12;
    	    switch ( input.LA(1) ) 
    	    {
    	    case JANUARY:
    	    case JAN:
    	    	{
    	        alt100 = 1;
    	        }
    	        break;
    	    case FEBRUARY:
    	    case FEB:
    	    	{
    	        alt100 = 2;
    	        }
    	        break;
    	    case MARCH:
    	    case MAR:
    	    	{
    	        alt100 = 3;
    	        }
    	        break;
    	    case APRIL:
    	    case APR:
    	    	{
    	        alt100 = 4;
    	        }
    	        break;
    	    case MAY:
    	    	{
    	        alt100 = 5;
    	        }
    	        break;
    	    case JUNE:
    	    case JUN:
    	    	{
    	        alt100 = 6;
    	        }
    	        break;
    	    case JULY:
    	    case JUL:
    	    	{
    	        alt100 = 7;
    	        }
    	        break;
    	    case AUGUST:
    	    case AUG:
    	    	{
    	        alt100 = 8;
    	        }
    	        break;
    	    case SEPTEMBER:
    	    case SEP:
    	    case SEPT:
    	    	{
    	        alt100 = 9;
    	        }
    	        break;
    	    case OCTOBER:
    	    case OCT:
    	    	{
    	        alt100 = 10;
    	        }
    	        break;
    	    case NOVEMBER:
    	    case NOV:
    	    	{
    	        alt100 = 11;
    	        }
    	        break;
    	    case DECEMBER:
    	    case DEC:
    	    	{
    	        alt100 = 12;
    	        }
    	        break;
    	    	default:
    	    	    NoViableAltException nvae_d100s0 =
    	    	        new NoViableAltException("", 100, 0, input, 1);

    	    	    throw nvae_d100s0;
    	    }

    	    switch (alt100) 
    	    {
    	        case 1 :
    	            {
    	            	int alt78 = 2;
    	            	int LA78_0 = input.LA(1);

    	            	if ( (LA78_0 == JANUARY) )
    	            	{
    	            	    alt78 = 1;
    	            	}
    	            	else if ( (LA78_0 == JAN) )
    	            	{
    	            	    alt78 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d78s0 =
    	            	        new NoViableAltException("", 78, 0, input, 1);

    	            	    throw nvae_d78s0;
    	            	}
    	            	switch (alt78) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,JANUARY,Follow._JANUARY_in_full_month2232); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,JAN,Follow._JAN_in_full_month2236); 
    	            	        	int alt18 = 2;
    	            	        	int LA18_0 = input.LA(1);

    	            	        	if ( (LA18_0 == PERIOD) )
    	            	        	{
    	            	        	    alt18 = 1;
    	            	        	}
    	            	        	switch (alt18) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2238); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 1; 

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	int alt80 = 2;
    	            	int LA80_0 = input.LA(1);

    	            	if ( (LA80_0 == FEBRUARY) )
    	            	{
    	            	    alt80 = 1;
    	            	}
    	            	else if ( (LA80_0 == FEB) )
    	            	{
    	            	    alt80 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d80s0 =
    	            	        new NoViableAltException("", 80, 0, input, 1);

    	            	    throw nvae_d80s0;
    	            	}
    	            	switch (alt80) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,FEBRUARY,Follow._FEBRUARY_in_full_month2248); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,FEB,Follow._FEB_in_full_month2252); 
    	            	        	int alt19 = 2;
    	            	        	int LA19_0 = input.LA(1);

    	            	        	if ( (LA19_0 == PERIOD) )
    	            	        	{
    	            	        	    alt19 = 1;
    	            	        	}
    	            	        	switch (alt19) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2254); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 2; 

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	int alt82 = 2;
    	            	int LA82_0 = input.LA(1);

    	            	if ( (LA82_0 == MARCH) )
    	            	{
    	            	    alt82 = 1;
    	            	}
    	            	else if ( (LA82_0 == MAR) )
    	            	{
    	            	    alt82 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d82s0 =
    	            	        new NoViableAltException("", 82, 0, input, 1);

    	            	    throw nvae_d82s0;
    	            	}
    	            	switch (alt82) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,MARCH,Follow._MARCH_in_full_month2264); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,MAR,Follow._MAR_in_full_month2268); 
    	            	        	int alt20 = 2;
    	            	        	int LA20_0 = input.LA(1);

    	            	        	if ( (LA20_0 == PERIOD) )
    	            	        	{
    	            	        	    alt20 = 1;
    	            	        	}
    	            	        	switch (alt20) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2270); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 3; 

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	int alt84 = 2;
    	            	int LA84_0 = input.LA(1);

    	            	if ( (LA84_0 == APRIL) )
    	            	{
    	            	    alt84 = 1;
    	            	}
    	            	else if ( (LA84_0 == APR) )
    	            	{
    	            	    alt84 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d84s0 =
    	            	        new NoViableAltException("", 84, 0, input, 1);

    	            	    throw nvae_d84s0;
    	            	}
    	            	switch (alt84) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,APRIL,Follow._APRIL_in_full_month2280); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,APR,Follow._APR_in_full_month2284); 
    	            	        	int alt21 = 2;
    	            	        	int LA21_0 = input.LA(1);

    	            	        	if ( (LA21_0 == PERIOD) )
    	            	        	{
    	            	        	    alt21 = 1;
    	            	        	}
    	            	        	switch (alt21) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2286); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 4; 

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,MAY,Follow._MAY_in_full_month2296); 
    	            	 month = 5; 

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	int alt86 = 2;
    	            	int LA86_0 = input.LA(1);

    	            	if ( (LA86_0 == JUNE) )
    	            	{
    	            	    alt86 = 1;
    	            	}
    	            	else if ( (LA86_0 == JUN) )
    	            	{
    	            	    alt86 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d86s0 =
    	            	        new NoViableAltException("", 86, 0, input, 1);

    	            	    throw nvae_d86s0;
    	            	}
    	            	switch (alt86) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,JUNE,Follow._JUNE_in_full_month2305); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,JUN,Follow._JUN_in_full_month2309); 
    	            	        	int alt22 = 2;
    	            	        	int LA22_0 = input.LA(1);

    	            	        	if ( (LA22_0 == PERIOD) )
    	            	        	{
    	            	        	    alt22 = 1;
    	            	        	}
    	            	        	switch (alt22) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2311); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 6; 

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	int alt88 = 2;
    	            	int LA88_0 = input.LA(1);

    	            	if ( (LA88_0 == JULY) )
    	            	{
    	            	    alt88 = 1;
    	            	}
    	            	else if ( (LA88_0 == JUL) )
    	            	{
    	            	    alt88 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d88s0 =
    	            	        new NoViableAltException("", 88, 0, input, 1);

    	            	    throw nvae_d88s0;
    	            	}
    	            	switch (alt88) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,JULY,Follow._JULY_in_full_month2321); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,JUL,Follow._JUL_in_full_month2325); 
    	            	        	int alt23 = 2;
    	            	        	int LA23_0 = input.LA(1);

    	            	        	if ( (LA23_0 == PERIOD) )
    	            	        	{
    	            	        	    alt23 = 1;
    	            	        	}
    	            	        	switch (alt23) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2327); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 7; 

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	int alt90 = 2;
    	            	int LA90_0 = input.LA(1);

    	            	if ( (LA90_0 == AUGUST) )
    	            	{
    	            	    alt90 = 1;
    	            	}
    	            	else if ( (LA90_0 == AUG) )
    	            	{
    	            	    alt90 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d90s0 =
    	            	        new NoViableAltException("", 90, 0, input, 1);

    	            	    throw nvae_d90s0;
    	            	}
    	            	switch (alt90) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,AUGUST,Follow._AUGUST_in_full_month2337); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,AUG,Follow._AUG_in_full_month2341); 
    	            	        	int alt24 = 2;
    	            	        	int LA24_0 = input.LA(1);

    	            	        	if ( (LA24_0 == PERIOD) )
    	            	        	{
    	            	        	    alt24 = 1;
    	            	        	}
    	            	        	switch (alt24) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2343); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 8; 

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	int alt93 = 3;
    	            	switch ( input.LA(1) ) 
    	            	{
    	            	case SEPTEMBER:
    	            		{
    	            	    alt93 = 1;
    	            	    }
    	            	    break;
    	            	case SEP:
    	            		{
    	            	    alt93 = 2;
    	            	    }
    	            	    break;
    	            	case SEPT:
    	            		{
    	            	    alt93 = 3;
    	            	    }
    	            	    break;
    	            		default:
    	            		    NoViableAltException nvae_d93s0 =
    	            		        new NoViableAltException("", 93, 0, input, 1);

    	            		    throw nvae_d93s0;
    	            	}

    	            	switch (alt93) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,SEPTEMBER,Follow._SEPTEMBER_in_full_month2353); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,SEP,Follow._SEP_in_full_month2357); 
    	            	        	int alt25 = 2;
    	            	        	int LA25_0 = input.LA(1);

    	            	        	if ( (LA25_0 == PERIOD) )
    	            	        	{
    	            	        	    alt25 = 1;
    	            	        	}
    	            	        	switch (alt25) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2359); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;
    	            	    case 3 :
    	            	        {
    	            	        	Match(input,SEPT,Follow._SEPT_in_full_month2364); 
    	            	        	int alt26 = 2;
    	            	        	int LA26_0 = input.LA(1);

    	            	        	if ( (LA26_0 == PERIOD) )
    	            	        	{
    	            	        	    alt26 = 1;
    	            	        	}
    	            	        	switch (alt26) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2366); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 9; 

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	int alt95 = 2;
    	            	int LA95_0 = input.LA(1);

    	            	if ( (LA95_0 == OCTOBER) )
    	            	{
    	            	    alt95 = 1;
    	            	}
    	            	else if ( (LA95_0 == OCT) )
    	            	{
    	            	    alt95 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d95s0 =
    	            	        new NoViableAltException("", 95, 0, input, 1);

    	            	    throw nvae_d95s0;
    	            	}
    	            	switch (alt95) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,OCTOBER,Follow._OCTOBER_in_full_month2376); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,OCT,Follow._OCT_in_full_month2380); 
    	            	        	int alt27 = 2;
    	            	        	int LA27_0 = input.LA(1);

    	            	        	if ( (LA27_0 == PERIOD) )
    	            	        	{
    	            	        	    alt27 = 1;
    	            	        	}
    	            	        	switch (alt27) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2382); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 10; 

    	            }
    	            break;
    	        case 11 :
    	            {
    	            	int alt97 = 2;
    	            	int LA97_0 = input.LA(1);

    	            	if ( (LA97_0 == NOVEMBER) )
    	            	{
    	            	    alt97 = 1;
    	            	}
    	            	else if ( (LA97_0 == NOV) )
    	            	{
    	            	    alt97 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d97s0 =
    	            	        new NoViableAltException("", 97, 0, input, 1);

    	            	    throw nvae_d97s0;
    	            	}
    	            	switch (alt97) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,NOVEMBER,Follow._NOVEMBER_in_full_month2392); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,NOV,Follow._NOV_in_full_month2396); 
    	            	        	int alt28 = 2;
    	            	        	int LA28_0 = input.LA(1);

    	            	        	if ( (LA28_0 == PERIOD) )
    	            	        	{
    	            	        	    alt28 = 1;
    	            	        	}
    	            	        	switch (alt28) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2398); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 11; 

    	            }
    	            break;
    	        case 12 :
    	            {
    	            	int alt99 = 2;
    	            	int LA99_0 = input.LA(1);

    	            	if ( (LA99_0 == DECEMBER) )
    	            	{
    	            	    alt99 = 1;
    	            	}
    	            	else if ( (LA99_0 == DEC) )
    	            	{
    	            	    alt99 = 2;
    	            	}
    	            	else
    	            	{
    	            	    NoViableAltException nvae_d99s0 =
    	            	        new NoViableAltException("", 99, 0, input, 1);

    	            	    throw nvae_d99s0;
    	            	}
    	            	switch (alt99) 
    	            	{
    	            	    case 1 :
    	            	        {
    	            	        	Match(input,DECEMBER,Follow._DECEMBER_in_full_month2408); 

    	            	        }
    	            	        break;
    	            	    case 2 :
    	            	        {
    	            	        	Match(input,DEC,Follow._DEC_in_full_month2412); 
    	            	        	int alt29 = 2;
    	            	        	int LA29_0 = input.LA(1);

    	            	        	if ( (LA29_0 == PERIOD) )
    	            	        	{
    	            	        	    alt29 = 1;
    	            	        	}
    	            	        	switch (alt29) 
    	            	        	{
    	            	        	    case 1 :
    	            	        	        {
    	            	        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2414); 

    	            	        	        }
    	            	        	        break;

    	            	        	}

    	            	        }
    	            	        break;

    	            	}

    	            	 month = 12; 

    	            }
    	            break;

    	    }

    	     AdjustScore(80, ref date_stack.Peek().score); 
    	    }
    	    catch (RecognitionException re) 
    		{
    	        ReportError(re);
    	        Recover(input,re);
    	    }

    		return month;
    	}
    	// $ANTLR end "full_month"


    	// $ANTLR start "qualified_year"
    	[GrammarRule("qualified_year")]
    	private DatePeriodPointParseResult qualified_year() // throws RecognitionException [1]
    	{   

    	    DatePeriodPointParseResult result = null;
    	    DatePeriodPointParseResult year1 = null;

    	    long separatedNumber = 0;

    	    try 
    		{
    	    int alt44 = 15;
    	    try 
    	    {
    	        alt44 = dfa101.Predict(input);
    	    }
    	    catch (NoViableAltException nvae) {
    	    	throw;
    	    }
    	    switch (alt44) 
    	    {
    	        case 1 :
    	            {
    	            	PushFollow(Follow._bc_in_qualified_year2439);
    	            	bc();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2441); 
    	            	PushFollow(Follow._year_in_qualified_year2447);
    	            	year1 = year();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.ConvertToPresentQualifier(year1, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	PushFollow(Follow._year_in_qualified_year2460);
    	            	year1 = year();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2462); 
    	            	PushFollow(Follow._bc_in_qualified_year2464);
    	            	bc();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.ConvertToPresentQualifier(year1, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	PushFollow(Follow._ad_in_qualified_year2473);
    	            	ad();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2475); 
    	            	PushFollow(Follow._year_in_qualified_year2481);
    	            	year1 = year();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.ConvertToPresentQualifier(year1, DateReferenceYearQualifier.AD); 

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	PushFollow(Follow._year_in_qualified_year2494);
    	            	year1 = year();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2496); 
    	            	PushFollow(Follow._ad_in_qualified_year2498);
    	            	ad();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.ConvertToPresentQualifier(year1, DateReferenceYearQualifier.AD); 

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	PushFollow(Follow._year_in_qualified_year2511);
    	            	year1 = year();
    	            	state._fsp--;

    	            	 result = year1; 

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	PushFollow(Follow._year_in_qualified_year2524);
    	            	year1 = year();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2526); 
    	            	Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_qualified_year2528); 
    	            	PushFollow(Follow._bc_in_qualified_year2530);
    	            	bc();
    	            	state._fsp--;

    	            	Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_qualified_year2532); 
    	            	 result = DateReferenceParserUtility.ConvertToPresentQualifier(year1, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	PushFollow(Follow._separated_number_in_qualified_year2545);
    	            	separatedNumber = separated_number();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2547); 
    	            	PushFollow(Follow._bc_in_qualified_year2549);
    	            	bc();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	PushFollow(Follow._bc_in_qualified_year2558);
    	            	bc();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2560); 
    	            	PushFollow(Follow._separated_number_in_qualified_year2566);
    	            	separatedNumber = separated_number();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	PushFollow(Follow._separated_number_in_qualified_year2579);
    	            	separatedNumber = separated_number();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2581); 
    	            	PushFollow(Follow._ad_in_qualified_year2583);
    	            	ad();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.AD); 

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	PushFollow(Follow._ad_in_qualified_year2592);
    	            	ad();
    	            	state._fsp--;

    	            	Match(input,WS,Follow._WS_in_qualified_year2594); 
    	            	PushFollow(Follow._separated_number_in_qualified_year2600);
    	            	separatedNumber = separated_number();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.AD); 

    	            }
    	            break;
    	        case 11 :
    	            {
    	            	PushFollow(Follow._separated_number_in_qualified_year2613);
    	            	separatedNumber = separated_number();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber); 

    	            }
    	            break;
    	        case 12 :
    	            {
    	            	PushFollow(Follow._bc_in_qualified_year2622);
    	            	bc();
    	            	state._fsp--;

    	            	PushFollow(Follow._number_in_qualified_year2628);
    	            	separatedNumber = number();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 13 :
    	            {
    	            	PushFollow(Follow._number_in_qualified_year2641);
    	            	separatedNumber = number();
    	            	state._fsp--;

    	            	PushFollow(Follow._bc_in_qualified_year2643);
    	            	bc();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.BC); 

    	            }
    	            break;
    	        case 14 :
    	            {
    	            	PushFollow(Follow._ad_in_qualified_year2652);
    	            	ad();
    	            	state._fsp--;

    	            	PushFollow(Follow._number_in_qualified_year2658);
    	            	separatedNumber = number();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.AD); 

    	            }
    	            break;
    	        case 15 :
    	            {
    	            	PushFollow(Follow._number_in_qualified_year2671);
    	            	separatedNumber = number();
    	            	state._fsp--;

    	            	PushFollow(Follow._ad_in_qualified_year2673);
    	            	ad();
    	            	state._fsp--;

    	            	 result = DateReferenceParserUtility.TryCreateSingleYearPeriod(separatedNumber, DateReferenceYearQualifier.AD); 

    	            }
    	            break;

    	    }
    	    }
    	    catch (RecognitionException re) 
    		{
    	        ReportError(re);
    	        Recover(input,re);
    	    }

    		return result;
    	}
    	// $ANTLR end "qualified_year"

    }
}
