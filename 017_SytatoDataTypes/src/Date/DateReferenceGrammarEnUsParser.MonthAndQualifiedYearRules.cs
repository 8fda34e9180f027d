/*
 * Parses three pieces of US English date references from a token stream: a "mid-" modifier, a
 * month name, and a year that may carry an era marker. Each rule method reads upcoming token types
 * through input.LA, consumes tokens with Match against follow sets held in Follow, and returns a
 * value to the rule that called it. full_month also adjusts the score on the frame at the top of
 * date_stack, so it relies on an enclosing rule having pushed that frame first. qualified_year
 * calls other rules (year, bc, ad, number, separated_number) and turns their output into a period
 * through DateReferenceParserUtility. Recognition errors are reported and recovered inside each
 * method, which then returns whatever value had been set, usually its initial default.
 */
using Antlr.Runtime;
namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser
	{
		#region Rules

		// $ANTLR start adjacent_modifier
		// adjacent_modifier returns [DateReferenceModifier value = DateReferenceModifier.None] : ( THE WS )? MID DASH ;
		[GrammarRule("adjacent_modifier")]
		private DateReferenceModifier adjacent_modifier()
		{   
            // Set to Middle only after MID and DASH have both been matched; if a
            // RecognitionException is raised earlier, the caller gets None.
            DateReferenceModifier value = DateReferenceModifier.None;
            
			try 
			{
				// ( THE WS )? MID DASH
				{

				// ( THE WS )?
				int alt28 = 2;
				// One token of lookahead decides the optional prefix: a THE token selects
				// alternative 1, and anything else leaves alt28 at 2 so the prefix is skipped
				// without consuming input.
				try 
				{
					int LA28_0 = input.LA(1);

					if ( (LA28_0 == THE) )
					{
					    alt28 = 1;
					}
				}
				finally 
				{
				}
				switch (alt28) 
				{
				    case 1:
				        // THE WS
				        {
				        	// THE must be followed by exactly one WS token; a THE with no WS after
				        	// it fails here instead of being skipped as an absent prefix.
				        	Match(input,THE,Follow._THE_in_adjacent_modifier2205); 
				        	Match(input,WS,Follow._WS_in_adjacent_modifier2207); 

				        }
				        break;

				}


				// MID and DASH are both required, so a MID token without a DASH after it is a
				// recognition error rather than a None result.
				Match(input,MID,Follow._MID_in_adjacent_modifier2211); 

				Match(input,DASH,Follow._DASH_in_adjacent_modifier2213); 

				// The optional THE WS prefix does not change the result; every path that reaches
				// this point yields Middle.
				value = DateReferenceModifier.Middle;

				}
			}
			catch (RecognitionException re) 
			{
			    // Errors are handled locally: the error is reported, Recover skips input tokens to
			    // resynchronise, and the method still returns normally to its caller.
			    ReportError(re);
			    Recover(input,re);
			}
			finally 
			{
			}
			return value;
		}
		// $ANTLR end adjacent_modifier

		// $ANTLR start full_month
		// full_month returns [int value = 0] : ( ( JAN ( PERIOD )? | JANUARY ) | ( FEB ( PERIOD )? | FEBRUARY ) | ( MAR ( PERIOD )? | MARCH ) | ( APR ( PERIOD )? | APRIL ) | MAY | ( JUN ( PERIOD )? | JUNE ) | ( JUL ( PERIOD )? | JULY ) | ( AUG ( PERIOD )? | AUGUST ) | ( SEP ( PERIOD )? | SEPT ( PERIOD )? | SEPTEMBER ) | ( OCT ( PERIOD )? | OCTOBER ) | ( NOV ( PERIOD )? | NOVEMBER ) | ( DEC ( PERIOD )? | DECEMBER ) );
		[GrammarRule("full_month")]
		private int full_month()
		{   
            // Zero is the no-month result: matched months are numbered 1 to 12, so 0 comes back
            // only when recognition fails before a branch assigns its number.
            int value = 0;
        
			try 
			{
				// The first token alone picks the month; abbreviated and full spellings of the
				// same month share one alternative, and any other token type raises
				// NoViableAltException, which is caught by the handler at the end.
				int alt100 = 12;
				try 
				{
					int LA100_0 = input.LA(1);

					if ( (LA100_0 == JAN || LA100_0 == JANUARY) )
					{
					    alt100 = 1;
					}
					else if ( (LA100_0 == FEB || LA100_0 == FEBRUARY) )
					{
					    alt100 = 2;
					}
					else if ( (LA100_0 == MAR || LA100_0 == MARCH) )
					{
					    alt100 = 3;
					}
					else if ( (LA100_0 == APR || LA100_0 == APRIL) )
					{
					    alt100 = 4;
					}
					else if ( (LA100_0 == MAY) )
					{
					    alt100 = 5;
					}
					else if ( (LA100_0 == JUN || LA100_0 == JUNE) )
					{
					    alt100 = 6;
					}
					else if ( (LA100_0 == JUL || LA100_0 == JULY) )
					{
					    alt100 = 7;
					}
					else if ( (LA100_0 == AUG || LA100_0 == AUGUST) )
					{
					    alt100 = 8;
					}
					else if ( (LA100_0 == SEP || LA100_0 == SEPT || LA100_0 == SEPTEMBER) )
					{
					    alt100 = 9;
					}
					else if ( (LA100_0 == OCT || LA100_0 == OCTOBER) )
					{
					    alt100 = 10;
					}
					else if ( (LA100_0 == NOV || LA100_0 == NOVEMBER) )
					{
					    alt100 = 11;
					}
					else if ( (LA100_0 == DEC || LA100_0 == DECEMBER) )
					{
					    alt100 = 12;
					}
					else 
					{
					    // The exception is thrown rather than returned, so control jumps straight
					    // to the RecognitionException handler and the score adjustment after the
					    // switch is skipped.
					    NoViableAltException nvae_d100s0 =
					        new NoViableAltException("", 100, 0, input, 1);

					    throw nvae_d100s0;
					}
				}
				finally 
				{
				}
				// Each case resolves the spelling with its own nested decision, matches the
				// tokens, then stores the month number; the cases differ only in token types and
				// the number assigned.
				switch (alt100) 
				{
				case 1:
					// ( JAN ( PERIOD )? | JANUARY )
					{
					// Within a month the same token is checked again to choose the spelling: the
					// full name is matched on its own, while the abbreviation may be followed by
					// one PERIOD.
					int alt78 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt78) 
					{
					    case 1:
					        // JANUARY
					        {
					        	Match(input,JANUARY,Follow._JANUARY_in_full_month2232); 

					        }
					        break;
					    case 2:
					        // JAN ( PERIOD )?
					        {
					        	Match(input,JAN,Follow._JAN_in_full_month2236); 

					        	// The trailing PERIOD is optional and consumed only if it is the
					        	// very next token; JAN followed by PERIOD consumes two tokens,
					        	// while JAN followed by WS consumes one and leaves the WS for the
					        	// caller.
					        	int alt77 = 2;
					        	try 
					        	{
					        		int LA77_0 = input.LA(1);

					        		if ( (LA77_0 == PERIOD) )
					        		{
					        		    alt77 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt77) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2238); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					// The number is assigned after whichever spelling matched, so JANUARY, JAN and
					// JAN PERIOD all give 1.
					value = 1;

					}
					break;
				case 2:
					// ( FEB ( PERIOD )? | FEBRUARY )
					{
					int alt80 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt80) 
					{
					    case 1:
					        // FEBRUARY
					        {
					        	Match(input,FEBRUARY,Follow._FEBRUARY_in_full_month2248); 

					        }
					        break;
					    case 2:
					        // FEB ( PERIOD )?
					        {
					        	Match(input,FEB,Follow._FEB_in_full_month2252); 

					        	int alt79 = 2;
					        	try 
					        	{
					        		int LA79_0 = input.LA(1);

					        		if ( (LA79_0 == PERIOD) )
					        		{
					        		    alt79 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt79) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2254); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 2;

					}
					break;
				case 3:
					// ( MAR ( PERIOD )? | MARCH )
					{
					int alt82 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt82) 
					{
					    case 1:
					        // MARCH
					        {
					        	Match(input,MARCH,Follow._MARCH_in_full_month2264); 

					        }
					        break;
					    case 2:
					        // MAR ( PERIOD )?
					        {
					        	Match(input,MAR,Follow._MAR_in_full_month2268); 

					        	int alt81 = 2;
					        	try 
					        	{
					        		int LA81_0 = input.LA(1);

					        		if ( (LA81_0 == PERIOD) )
					        		{
					        		    alt81 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt81) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2270); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 3;

					}
					break;
				case 4:
					// ( APR ( PERIOD )? | APRIL )
					{
					int alt84 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt84) 
					{
					    case 1:
					        // APRIL
					        {
					        	Match(input,APRIL,Follow._APRIL_in_full_month2280); 

					        }
					        break;
					    case 2:
					        // APR ( PERIOD )?
					        {
					        	Match(input,APR,Follow._APR_in_full_month2284); 

					        	int alt83 = 2;
					        	try 
					        	{
					        		int LA83_0 = input.LA(1);

					        		if ( (LA83_0 == PERIOD) )
					        		{
					        		    alt83 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt83) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2286); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 4;

					}
					break;
				case 5:
					// MAY
					{
					// MAY has a single spelling and no optional PERIOD, so no nested decision is
					// needed.
					Match(input,MAY,Follow._MAY_in_full_month2296); 
					value = 5;

					}
					break;
				case 6:
					// ( JUN ( PERIOD )? | JUNE )
					{
					int alt86 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt86) 
					{
					    case 1:
					        // JUNE
					        {
					        	Match(input,JUNE,Follow._JUNE_in_full_month2305); 

					        }
					        break;
					    case 2:
					        // JUN ( PERIOD )?
					        {
					        	Match(input,JUN,Follow._JUN_in_full_month2309); 

					        	int alt85 = 2;
					        	try 
					        	{
					        		int LA85_0 = input.LA(1);

					        		if ( (LA85_0 == PERIOD) )
					        		{
					        		    alt85 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt85) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2311); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 6;

					}
					break;
				case 7:
					// ( JUL ( PERIOD )? | JULY )
					{
					int alt88 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt88) 
					{
					    case 1:
					        // JULY
					        {
					        	Match(input,JULY,Follow._JULY_in_full_month2321); 

					        }
					        break;
					    case 2:
					        // JUL ( PERIOD )?
					        {
					        	Match(input,JUL,Follow._JUL_in_full_month2325); 

					        	int alt87 = 2;
					        	try 
					        	{
					        		int LA87_0 = input.LA(1);

					        		if ( (LA87_0 == PERIOD) )
					        		{
					        		    alt87 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt87) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2327); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 7;

					}
					break;
				case 8:
					// ( AUG ( PERIOD )? | AUGUST )
					{
					int alt90 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt90) 
					{
					    case 1:
					        // AUGUST
					        {
					        	Match(input,AUGUST,Follow._AUGUST_in_full_month2337); 

					        }
					        break;
					    case 2:
					        // AUG ( PERIOD )?
					        {
					        	Match(input,AUG,Follow._AUG_in_full_month2341); 

					        	int alt89 = 2;
					        	try 
					        	{
					        		int LA89_0 = input.LA(1);

					        		if ( (LA89_0 == PERIOD) )
					        		{
					        		    alt89 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt89) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2343); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 8;

					}
					break;
				case 9:
					// ( SEP ( PERIOD )? | SEPT ( PERIOD )? | SEPTEMBER )
					{
					// This month has three spellings, so the nested decision defaults to
					// alternative 3 rather than 2.
					int alt93 = 3;
					try 
					{
						int LA93_0 = input.LA(1);

						if ( (LA93_0 == SEPTEMBER) )
						{
						    alt93 = 1;
						}
						else if ( (LA93_0 == SEP) )
						{
						    alt93 = 2;
						}
						else if ( (LA93_0 == SEPT) )
						{
						    alt93 = 3;
						}
						else 
						{
						    NoViableAltException nvae_d93s0 =
						        new NoViableAltException("", 93, 0, input, 1);

						    throw nvae_d93s0;
						}
					}
					finally 
					{
					}
					switch (alt93) 
					{
					    case 1:
					        // SEPTEMBER
					        {
					        	Match(input,SEPTEMBER,Follow._SEPTEMBER_in_full_month2353); 

					        }
					        break;
					    case 2:
					        // SEP ( PERIOD )?
					        {
					        	Match(input,SEP,Follow._SEP_in_full_month2357); 

					        	int alt91 = 2;
					        	try 
					        	{
					        		int LA91_0 = input.LA(1);

					        		if ( (LA91_0 == PERIOD) )
					        		{
					        		    alt91 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt91) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2359); 

					        	        }
					        	        break;

					        	}


					        }
					        break;
					    case 3:
					        // SEPT ( PERIOD )?
					        {
					        	// Traced: for SEPT followed by PERIOD the outer decision picks 9,
					        	// this branch matches SEPT then PERIOD, and value becomes 9.
					        	Match(input,SEPT,Follow._SEPT_in_full_month2364); 

					        	int alt92 = 2;
					        	try 
					        	{
					        		int LA92_0 = input.LA(1);

					        		if ( (LA92_0 == PERIOD) )
					        		{
					        		    alt92 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt92) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2366); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 9;

					}
					break;
				case 10:
					// ( OCT ( PERIOD )? | OCTOBER )
					{
					int alt95 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt95) 
					{
					    case 1:
					        // OCTOBER
					        {
					        	Match(input,OCTOBER,Follow._OCTOBER_in_full_month2376); 

					        }
					        break;
					    case 2:
					        // OCT ( PERIOD )?
					        {
					        	Match(input,OCT,Follow._OCT_in_full_month2380); 

					        	int alt94 = 2;
					        	try 
					        	{
					        		int LA94_0 = input.LA(1);

					        		if ( (LA94_0 == PERIOD) )
					        		{
					        		    alt94 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt94) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2382); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 10;

					}
					break;
				case 11:
					// ( NOV ( PERIOD )? | NOVEMBER )
					{
					int alt97 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt97) 
					{
					    case 1:
					        // NOVEMBER
					        {
					        	Match(input,NOVEMBER,Follow._NOVEMBER_in_full_month2392); 

					        }
					        break;
					    case 2:
					        // NOV ( PERIOD )?
					        {
					        	Match(input,NOV,Follow._NOV_in_full_month2396); 

					        	int alt96 = 2;
					        	try 
					        	{
					        		int LA96_0 = input.LA(1);

					        		if ( (LA96_0 == PERIOD) )
					        		{
					        		    alt96 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt96) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2398); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 11;

					}
					break;
				case 12:
					// ( DEC ( PERIOD )? | DECEMBER )
					{
					int alt99 = 2;
					try 
					{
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
					}
					finally 
					{
					}
					switch (alt99) 
					{
					    case 1:
					        // DECEMBER
					        {
					        	Match(input,DECEMBER,Follow._DECEMBER_in_full_month2408); 

					        }
					        break;
					    case 2:
					        // DEC ( PERIOD )?
					        {
					        	Match(input,DEC,Follow._DEC_in_full_month2412); 

					        	int alt98 = 2;
					        	try 
					        	{
					        		int LA98_0 = input.LA(1);

					        		if ( (LA98_0 == PERIOD) )
					        		{
					        		    alt98 = 1;
					        		}
					        	}
					        	finally 
					        	{
					        	}
					        	switch (alt98) 
					        	{
					        	    case 1:
					        	        // PERIOD
					        	        {
					        	        	Match(input,PERIOD,Follow._PERIOD_in_full_month2414); 

					        	        }
					        	        break;

					        	}


					        }
					        break;

					}

					value = 12;

					}
					break;

				}

				// Reached only after a month was matched and its number stored; it passes the
				// score field of the frame on top of date_stack by ref together with 80, so an
				// enclosing rule must have pushed that frame before calling full_month. Every
				// spelling of every month passes the same 80.
				DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score);

			}
			catch (RecognitionException re) 
			{
			    // A failed month match leaves value at 0 and the score on date_stack untouched.
			    ReportError(re);
			    Recover(input,re);
			}
			finally 
			{
			}
			return value;
		}
		// $ANTLR end full_month

		// $ANTLR start qualified_year
		// qualified_year returns [DatePeriodPointParseResult value = null] : ( bc WS year | year WS bc | ad WS year | year WS ad | year | year WS LEFT_PAREN bc RIGHT_PAREN | separated_number WS bc | bc WS separated_number | separated_number WS ad | ad WS separated_number | separated_number | bc number | number bc | ad number | number ad );
		[GrammarRule("qualified_year")]
		private DatePeriodPointParseResult qualified_year()
		{   
            // Stays null unless one of the fifteen alternatives reaches its assignment.
            DatePeriodPointParseResult value = null;
        
			try 
			{
				int alt101 = 15;
				try 
				{
					// dfa101 predicts the alternative from as many upcoming tokens as needed,
					// because many alternatives begin alike (year, separated_number or number
					// followed by nothing, WS bc, WS ad or a parenthesised bc) and one token
					// cannot tell them apart.
					alt101 = dfa101.Predict(input);
				}
				catch (NoViableAltException)
				{
				    // A failed prediction is rethrown unchanged and handled by the outer
				    // RecognitionException handler, so value stays null.
				    throw;
				}
				switch (alt101) 
				{
				case 1:
					// bc WS year
					{
					// PushFollow and PopFollow bracket every sub-rule call so that error recovery
					// inside that rule knows which tokens may follow it here; keep them paired if
					// a call is added or removed.
					PushFollow(Follow._bc_in_qualified_year2439);
					// The result of bc is not used; taking this alternative is what selects the BC
					// qualifier.
					bc();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2441); 

					PushFollow(Follow._year_in_qualified_year2447);
					// year returns a parse result already, so here the qualifier is applied to
					// that result instead of building a new period from a number.
					DatePeriodPointParseResult year9 = year();
					PopFollow();


					value = DateReferenceParserUtility.ConvertToPresentQualifier(year9, DateReferenceYearQualifier.BC);
					}
					break;
				case 2:
					// year WS bc
					{
					PushFollow(Follow._year_in_qualified_year2460);
					// Gives the same BC result as alternative 1 with the marker after the year;
					// only the token order differs.
					DatePeriodPointParseResult year10 = year();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2462); 

					PushFollow(Follow._bc_in_qualified_year2464);
					bc();
					PopFollow();


					value = DateReferenceParserUtility.ConvertToPresentQualifier(year10, DateReferenceYearQualifier.BC);
					}
					break;
				case 3:
					// ad WS year
					{
					PushFollow(Follow._ad_in_qualified_year2473);
					ad();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2475); 

					PushFollow(Follow._year_in_qualified_year2481);
					DatePeriodPointParseResult year11 = year();
					PopFollow();


					// The AD alternatives mirror the BC ones and pass
					// DateReferenceYearQualifier.AD instead.
					value = DateReferenceParserUtility.ConvertToPresentQualifier(year11, DateReferenceYearQualifier.AD);
					}
					break;
				case 4:
					// year WS ad
					{
					PushFollow(Follow._year_in_qualified_year2494);
					DatePeriodPointParseResult year12 = year();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2496); 

					PushFollow(Follow._ad_in_qualified_year2498);
					ad();
					PopFollow();


					value = DateReferenceParserUtility.ConvertToPresentQualifier(year12, DateReferenceYearQualifier.AD);
					}
					break;
				case 5:
					// year
					{
					PushFollow(Follow._year_in_qualified_year2511);
					DatePeriodPointParseResult year13 = year();
					PopFollow();


					// A year with no era marker is passed through unchanged.
					value = year13;
					}
					break;
				case 6:
					// year WS LEFT_PAREN bc RIGHT_PAREN
					{
					PushFollow(Follow._year_in_qualified_year2524);
					DatePeriodPointParseResult year14 = year();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2526); 

					// Only the BC marker has a parenthesised form in this rule; an AD marker in
					// parentheses is not one of the fifteen alternatives.
					Match(input,LEFT_PAREN,Follow._LEFT_PAREN_in_qualified_year2528); 

					PushFollow(Follow._bc_in_qualified_year2530);
					bc();
					PopFollow();


					Match(input,RIGHT_PAREN,Follow._RIGHT_PAREN_in_qualified_year2532); 

					value = DateReferenceParserUtility.ConvertToPresentQualifier(year14, DateReferenceYearQualifier.BC);
					}
					break;
				case 7:
					// separated_number WS bc
					{
					PushFollow(Follow._separated_number_in_qualified_year2545);
					// separated_number returns a long rather than a parse result, so these
					// alternatives build the period themselves.
					long separated_number15 = separated_number();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2547); 

					PushFollow(Follow._bc_in_qualified_year2549);
					bc();
					PopFollow();


					// TryCreateSingleYearPeriod turns the number into a single-year period, with
					// the era taken from which alternative matched rather than from the bc result.
					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(separated_number15, DateReferenceYearQualifier.BC);
					}
					break;
				case 8:
					// bc WS separated_number
					{
					PushFollow(Follow._bc_in_qualified_year2558);
					bc();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2560); 

					PushFollow(Follow._separated_number_in_qualified_year2566);
					long separated_number16 = separated_number();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(separated_number16, DateReferenceYearQualifier.BC);
					}
					break;
				case 9:
					// separated_number WS ad
					{
					PushFollow(Follow._separated_number_in_qualified_year2579);
					long separated_number17 = separated_number();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2581); 

					PushFollow(Follow._ad_in_qualified_year2583);
					ad();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(separated_number17, DateReferenceYearQualifier.AD);
					}
					break;
				case 10:
					// ad WS separated_number
					{
					PushFollow(Follow._ad_in_qualified_year2592);
					ad();
					PopFollow();


					Match(input,WS,Follow._WS_in_qualified_year2594); 

					PushFollow(Follow._separated_number_in_qualified_year2600);
					long separated_number18 = separated_number();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(separated_number18, DateReferenceYearQualifier.AD);
					}
					break;
				case 11:
					// separated_number
					{
					PushFollow(Follow._separated_number_in_qualified_year2613);
					long separated_number19 = separated_number();
					PopFollow();


					// With no era marker, the overload without a qualifier argument is used.
					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(separated_number19);
					}
					break;
				case 12:
					// bc number
					{
					// Alternatives 12 to 15 match the era marker and the number with no WS token
					// between them, and use number instead of separated_number.
					PushFollow(Follow._bc_in_qualified_year2622);
					bc();
					PopFollow();


					PushFollow(Follow._number_in_qualified_year2628);
					long number20 = number();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(number20, DateReferenceYearQualifier.BC);
					}
					break;
				case 13:
					// number bc
					{
					PushFollow(Follow._number_in_qualified_year2641);
					long number21 = number();
					PopFollow();


					PushFollow(Follow._bc_in_qualified_year2643);
					bc();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(number21, DateReferenceYearQualifier.BC);
					}
					break;
				case 14:
					// ad number
					{
					PushFollow(Follow._ad_in_qualified_year2652);
					ad();
					PopFollow();


					PushFollow(Follow._number_in_qualified_year2658);
					long number22 = number();
					PopFollow();


					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(number22, DateReferenceYearQualifier.AD);
					}
					break;
				case 15:
					// number ad
					{
					PushFollow(Follow._number_in_qualified_year2671);
					long number23 = number();
					PopFollow();


					PushFollow(Follow._ad_in_qualified_year2673);
					ad();
					PopFollow();


					// Traced: number then ad selects alternative 15, the number is read as a long
					// and handed to TryCreateSingleYearPeriod with AD.
					value = DateReferenceParserUtility.TryCreateSingleYearPeriod(number23, DateReferenceYearQualifier.AD);
					}
					break;

				}
			}
			catch (RecognitionException re) 
			{
			    // After recovery the method returns whatever value held, normally null, so callers
			    // must handle a null result.
			    ReportError(re);
			    Recover(input,re);
			}
			finally 
			{
			}
			return value;
		}
		// $ANTLR end qualified_year

		#endregion Rules
	}
}
