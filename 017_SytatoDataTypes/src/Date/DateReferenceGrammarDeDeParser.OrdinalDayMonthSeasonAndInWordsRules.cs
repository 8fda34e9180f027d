/*
 * Recognises month names and abbreviations, season words, ordinals and number-word tokens for the
 * date-reference parser, and turns each into a plain value: a month number 1 to 12, a season enum
 * value, an int, or a year period built from an ordinal. Each rule peeks at upcoming token types
 * with input.LA to pick an alternative. It then consumes tokens with Match, or by calling another
 * rule between PushFollow and PopFollow, and sets its return value only once those tokens are
 * consumed. Every rule catches RecognitionException itself, reports it, resynchronises and returns
 * whatever its result variable held, so callers get 0, Winter or the type's default instead of an
 * exception. full_month is the only rule here that touches shared state: after a complete match it
 * adjusts the score of the top entry of date_stack, so it relies on that stack holding an entry
 * when it is called.
 */
using Antlr.Runtime;

namespace  Sytato.DataTypes.Date  {
internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
{
    // $ANTLR start "ordinal_as_integer"
    // Grammar/DateReferenceGrammar.g:1420:1: ordinal_as_integer returns [ int result ] : o= ordinal ;
    [GrammarRule("ordinal_as_integer")]
    private int ordinal_as_integer()
    {   
        // Stays 0 when a recognition error reaches the catch below before the cast result is
        // assigned, so 0 doubles as the value after a failure.
        int result = default(int);
        // Keeps the ordinal at full long width until ordinal has returned; narrowing happens in
        // one place, after the call.
        long o = default(long);

        // Any recognition error in the rule lands in this catch, which reports it and
        // resynchronises the input instead of letting the exception reach the caller.
        try 
    	{
            // Grammar/DateReferenceGrammar.g:1421:2: (o= ordinal )
            // Grammar/DateReferenceGrammar.g:1422:2: o= ordinal
            {
            	// Pushes this call site's follow set so that recovery inside ordinal knows which
            	// tokens may legally come next; the matching PopFollow after the call keeps the
            	// follow stack balanced for the rules that run afterwards.
            	PushFollow(Follow._ordinal_in_ordinal_as_integer2411);
            	// All token handling is delegated to ordinal; this rule adds only the conversion
            	// to int.
            	o = ordinal();
            	PopFollow();

            	// Explicit narrowing from long to int. In an unchecked context a value outside the
            	// int range keeps only its low 32 bits, for example 4294967297 becomes 1. Ordinals
            	// in the range of days or months pass through unchanged.
            	result = (int)o;
            }

        }
        catch (RecognitionException ex) 
    	{
        	// ReportError passes the error to the recognizer's reporting hook; the ANTLR runtime
        	// skips the report while the parser is already recovering from an earlier error, so
        	// one bad token does not produce a cascade of messages.
        	ReportError(ex);
        	// Recover consumes tokens until it reaches one in the current follow set. It first
        	// skips a token if recovery already happened at this input index, so a caller looping
        	// on this rule cannot stall at the same token.
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // The cast ordinal on success, otherwise the 0 this method started with.
        return result;
    }
    // $ANTLR end "ordinal_as_integer"

    
    // $ANTLR start "day_of_month_as_year"
    // Grammar/DateReferenceGrammar.g:1434:1: day_of_month_as_year returns [ DatePeriodPointParseResult result ] : y= ordinal ;
    [GrammarRule("day_of_month_as_year")]
    private DatePeriodPointParseResult day_of_month_as_year()
    {   
        // Left at the type's default if the ordinal cannot be recognised, so callers see that
        // default rather than an exception.
        DatePeriodPointParseResult result = default(DatePeriodPointParseResult);

        // The ordinal as read from the input; in this rule it is treated as a year, not as a day
        // of the month.
        long y = default(long);

        try 
    	{
            // Grammar/DateReferenceGrammar.g:1435:2: (y= ordinal )
            // Grammar/DateReferenceGrammar.g:1436:2: y= ordinal
            {
            	// Same follow-set bookkeeping as in ordinal_as_integer, but with the follow set of
            	// this call site, which is what recovery inside ordinal consults when it
            	// resynchronises.
            	PushFollow(Follow._ordinal_in_day_of_month_as_year2432);
            	// The same ordinal syntax that elsewhere names a day of the month; this rule gives
            	// it a year meaning instead.
            	y = ordinal();
            	PopFollow();

            	// The raw ordinal goes unchanged to TryCreateCardinalYearPeriodFromZeroBasedYear.
            	// This rule does no range check of its own, and whatever the helper returns,
            	// including any failure value, becomes the result.
            	result = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(y);
            }

        }
        catch (RecognitionException ex) 
    	{
        	// Reached only if the ordinal could not be recognised at all; the year helper is then
        	// never called and result keeps its default.
        	ReportError(ex);
        	// Resynchronises on this rule's follow set so the enclosing rule can continue after
        	// the bad ordinal.
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // The year period from the helper, or the default value after a caught error.
        return result;
    }
    // $ANTLR end "day_of_month_as_year"

    
    // $ANTLR start "full_month"
    // Grammar/DateReferenceGrammar.g:1461:1: full_month returns [ int result ] : ( ( JANUARY declenation ) | ( JAN PERIOD ) | ( FEBRUARY declenation ) | ( FEB PERIOD ) | ( MARCH declenation ) | ( APRIL declenation ) | ( APR PERIOD ) | ( MAY declenation ) | ( JUNE declenation ) | ( JULY declenation ) | ( AUGUST declenation ) | ( AUG PERIOD ) | ( SEPTEMBER declenation ) | ( SEPT PERIOD ) | ( OCTOBER declenation ) | ( OCT PERIOD ) | ( NOVEMBER declenation ) | ( NOV PERIOD ) | ( DECEMBER declenation ) | ( DEC PERIOD ) );
    [GrammarRule("full_month")]
    private int full_month()
    {   
        // 0 lies outside the month range 1 to 12, so a caller can tell the value returned after a
        // caught recognition error from every real month.
        int result = default(int);

        try 
    	{
            // Grammar/DateReferenceGrammar.g:1462:2: ( ( JANUARY declenation ) | ( JAN PERIOD ) | ( FEBRUARY declenation ) | ( FEB PERIOD ) | ( MARCH declenation ) | ( APRIL declenation ) | ( APR PERIOD ) | ( MAY declenation ) | ( JUNE declenation ) | ( JULY declenation ) | ( AUGUST declenation ) | ( AUG PERIOD ) | ( SEPTEMBER declenation ) | ( SEPT PERIOD ) | ( OCTOBER declenation ) | ( OCT PERIOD ) | ( NOVEMBER declenation ) | ( NOV PERIOD ) | ( DECEMBER declenation ) | ( DEC PERIOD ) )
            int alt100 = 12;
            // First decision: only the next token type is inspected to pick one of twelve month
            // groups. The full name and the abbreviation of a month share a group, so JAN selects
            // alternative 1 just as JANUARY does; nothing is consumed yet.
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
            // MARCH has no abbreviation token in this rule, so only the full name selects
            // alternative 3; the same holds for MAY, JUNE and JULY below.
            case MARCH:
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
            	{
                alt100 = 6;
                }
                break;
            case JULY:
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
            	// A token that is none of the month tokens listed above raises
            	// NoViableAltException before anything is consumed; the catch then reports it, the
            	// score adjustment is skipped and result stays 0.
            	default:
            	    NoViableAltException nvae_d100s0 =
            	        new NoViableAltException("", 100, 0, input);

            	    throw nvae_d100s0;
            }

            // Second step: act on the chosen group. Each group again chooses between full name and
            // abbreviation, consumes the tokens, and only then assigns the month number.
            switch (alt100) 
            {
                case 1 :
                    // Grammar/DateReferenceGrammar.g:1467:2: ( JANUARY declenation ) | ( JAN PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1467:2: ( JANUARY declenation ) | ( JAN PERIOD )
                    	int alt74 = 2;
                    	// Reads the same lookahead token again. The outer switch has already
                    	// limited it to JANUARY or JAN, so the else branch below is never reached
                    	// from that path.
                    	int LA74_0 = input.LA(1);

                    	if ( (LA74_0 == JANUARY) )
                    	{
                    	    alt74 = 1;
                    	}
                    	else if ( (LA74_0 == JAN) )
                    	{
                    	    alt74 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d74s0 =
                    	        new NoViableAltException("", 74, 0, input);

                    	    throw nvae_d74s0;
                    	}
                    	switch (alt74) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1468:4: JANUARY declenation
                    	        {
                    	        	// Consumes the JANUARY token; if the token were different,
                    	        	// Match would go through the runtime's mismatch recovery and
                    	        	// could throw into the outer catch.
                    	        	Match(input, JANUARY, Follow._JANUARY_in_full_month2453); 
                    	        	// Grammar/DateReferenceGrammar.g:1468:14: ( declenation )?
                    	        	int alt71 = 2;
                    	        	int LA71_0 = input.LA(1);

                    	        	// The optional declenation is entered only when the next token
                    	        	// type is in this fixed set of token type numbers. Any other
                    	        	// token, end of input included, ends the month at the bare
                    	        	// name without consuming anything more.
                    	        	if ( (LA71_0 == 63 || LA71_0 == 69 || (LA71_0 >= 72 && LA71_0 <= 73) || (LA71_0 >= 123 && LA71_0 <= 130)) )
                    	        	{
                    	        	    alt71 = 1;
                    	        	}
                    	        	// alt71 keeps its initial 2 when the set test failed, and the
                    	        	// switch has no case 2, so the declenation is simply skipped.
                    	        	switch (alt71) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	// The declenation's own result is discarded; the
                    	        	        	// call only consumes the inflection tokens so they
                    	        	        	// are not left over for the caller.
                    	        	        	PushFollow(Follow._declenation_in_full_month2455);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1470:4: JAN PERIOD
                    	        {
                    	        	// Abbreviation branch: JAN followed by an optional PERIOD, so
                    	        	// both the bare abbreviation and the dotted form yield month
                    	        	// 1.
                    	        	Match(input, JAN, Follow._JAN_in_full_month2460); 
                    	        	// Grammar/DateReferenceGrammar.g:1470:8: ( PERIOD )?
                    	        	int alt72 = 2;
                    	        	int LA72_0 = input.LA(1);

                    	        	// Only a PERIOD directly after the abbreviation is taken;
                    	        	// whitespace or any other token leaves the period, if one
                    	        	// comes later, for the caller.
                    	        	if ( (LA72_0 == PERIOD) )
                    	        	{
                    	        	    alt72 = 1;
                    	        	}
                    	        	switch (alt72) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2462); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// Set after either branch, so JANUARY with or without declenation and JAN
                    	// with or without a period all give 1.
                    	result = 1;
                    }
                    break;
                // February follows the same two-way pattern as January: the full name with an
                // optional declenation, or FEB with an optional period.
                case 2 :
                    // Grammar/DateReferenceGrammar.g:1475:2: ( FEBRUARY declenation ) | ( FEB PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1475:2: ( FEBRUARY declenation ) | ( FEB PERIOD )
                    	int alt77 = 2;
                    	int LA77_0 = input.LA(1);

                    	// Decided again by the same single token that the outer switch already
                    	// restricted to FEBRUARY or FEB.
                    	if ( (LA77_0 == FEBRUARY) )
                    	{
                    	    alt77 = 1;
                    	}
                    	else if ( (LA77_0 == FEB) )
                    	{
                    	    alt77 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d77s0 =
                    	        new NoViableAltException("", 77, 0, input);

                    	    throw nvae_d77s0;
                    	}
                    	switch (alt77) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1476:4: FEBRUARY declenation
                    	        {
                    	        	Match(input, FEBRUARY, Follow._FEBRUARY_in_full_month2472); 
                    	        	// Grammar/DateReferenceGrammar.g:1476:15: ( declenation )?
                    	        	int alt75 = 2;
                    	        	int LA75_0 = input.LA(1);

                    	        	// The same token-type set as for every other optional
                    	        	// declenation in this file; a change to the set has to be
                    	        	// repeated at each of these checks.
                    	        	if ( (LA75_0 == 63 || LA75_0 == 69 || (LA75_0 >= 72 && LA75_0 <= 73) || (LA75_0 >= 123 && LA75_0 <= 130)) )
                    	        	{
                    	        	    alt75 = 1;
                    	        	}
                    	        	switch (alt75) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2474);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1478:4: FEB PERIOD
                    	        {
                    	        	// FEB consumed, then at most one PERIOD; abbreviations in this
                    	        	// rule never take a declenation.
                    	        	Match(input, FEB, Follow._FEB_in_full_month2479); 
                    	        	// Grammar/DateReferenceGrammar.g:1478:8: ( PERIOD )?
                    	        	int alt76 = 2;
                    	        	int LA76_0 = input.LA(1);

                    	        	if ( (LA76_0 == PERIOD) )
                    	        	{
                    	        	    alt76 = 1;
                    	        	}
                    	        	switch (alt76) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2481); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 2 for February, whichever of the two branches ran.
                    	result = 2;
                    }
                    break;
                case 3 :
                    // Grammar/DateReferenceGrammar.g:1483:2: MARCH declenation
                    {
                    	// MARCH has only one form here: the full token and an optional
                    	// declenation, with no abbreviation branch and so no inner decision.
                    	Match(input, MARCH, Follow._MARCH_in_full_month2491); 
                    	// Grammar/DateReferenceGrammar.g:1483:8: ( declenation )?
                    	int alt78 = 2;
                    	int LA78_0 = input.LA(1);

                    	if ( (LA78_0 == 63 || LA78_0 == 69 || (LA78_0 >= 72 && LA78_0 <= 73) || (LA78_0 >= 123 && LA78_0 <= 130)) )
                    	{
                    	    alt78 = 1;
                    	}
                    	switch (alt78) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_full_month2493);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// 3 for March.
                    	result = 3;
                    }
                    break;
                case 4 :
                    // Grammar/DateReferenceGrammar.g:1485:2: ( APRIL declenation ) | ( APR PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1485:2: ( APRIL declenation ) | ( APR PERIOD )
                    	int alt81 = 2;
                    	int LA81_0 = input.LA(1);

                    	// April, August, September, October, November and December all repeat the
                    	// January pattern; only the token types and the result differ.
                    	if ( (LA81_0 == APRIL) )
                    	{
                    	    alt81 = 1;
                    	}
                    	else if ( (LA81_0 == APR) )
                    	{
                    	    alt81 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d81s0 =
                    	        new NoViableAltException("", 81, 0, input);

                    	    throw nvae_d81s0;
                    	}
                    	switch (alt81) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1486:4: APRIL declenation
                    	        {
                    	        	Match(input, APRIL, Follow._APRIL_in_full_month2503); 
                    	        	// Grammar/DateReferenceGrammar.g:1486:11: ( declenation )?
                    	        	int alt79 = 2;
                    	        	int LA79_0 = input.LA(1);

                    	        	if ( (LA79_0 == 63 || LA79_0 == 69 || (LA79_0 >= 72 && LA79_0 <= 73) || (LA79_0 >= 123 && LA79_0 <= 130)) )
                    	        	{
                    	        	    alt79 = 1;
                    	        	}
                    	        	switch (alt79) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2505);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1488:4: APR PERIOD
                    	        {
                    	        	// APR with an optional period yields the same 4 as the full
                    	        	// name.
                    	        	Match(input, APR, Follow._APR_in_full_month2510); 
                    	        	// Grammar/DateReferenceGrammar.g:1488:8: ( PERIOD )?
                    	        	int alt80 = 2;
                    	        	int LA80_0 = input.LA(1);

                    	        	if ( (LA80_0 == PERIOD) )
                    	        	{
                    	        	    alt80 = 1;
                    	        	}
                    	        	switch (alt80) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2512); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 4 for April.
                    	result = 4;
                    }
                    break;
                case 5 :
                    // Grammar/DateReferenceGrammar.g:1493:2: MAY declenation
                    {
                    	// MAY, like MARCH, has no abbreviation alternative; a period after MAY is
                    	// not consumed by this rule.
                    	Match(input, MAY, Follow._MAY_in_full_month2522); 
                    	// Grammar/DateReferenceGrammar.g:1493:7: ( declenation )?
                    	int alt82 = 2;
                    	int LA82_0 = input.LA(1);

                    	if ( (LA82_0 == 63 || LA82_0 == 69 || (LA82_0 >= 72 && LA82_0 <= 73) || (LA82_0 >= 123 && LA82_0 <= 130)) )
                    	{
                    	    alt82 = 1;
                    	}
                    	switch (alt82) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_full_month2524);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// 5 for May.
                    	result = 5;
                    }
                    break;
                case 6 :
                    // Grammar/DateReferenceGrammar.g:1495:2: JUNE declenation
                    {
                    	// JUNE likewise has only the full form with an optional declenation.
                    	Match(input, JUNE, Follow._JUNE_in_full_month2534); 
                    	// Grammar/DateReferenceGrammar.g:1495:8: ( declenation )?
                    	int alt83 = 2;
                    	int LA83_0 = input.LA(1);

                    	if ( (LA83_0 == 63 || LA83_0 == 69 || (LA83_0 >= 72 && LA83_0 <= 73) || (LA83_0 >= 123 && LA83_0 <= 130)) )
                    	{
                    	    alt83 = 1;
                    	}
                    	switch (alt83) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_full_month2536);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// 6 for June.
                    	result = 6;
                    }
                    break;
                case 7 :
                    // Grammar/DateReferenceGrammar.g:1497:2: JULY declenation
                    {
                    	// JULY likewise has only the full form with an optional declenation.
                    	Match(input, JULY, Follow._JULY_in_full_month2546); 
                    	// Grammar/DateReferenceGrammar.g:1497:8: ( declenation )?
                    	int alt84 = 2;
                    	int LA84_0 = input.LA(1);

                    	if ( (LA84_0 == 63 || LA84_0 == 69 || (LA84_0 >= 72 && LA84_0 <= 73) || (LA84_0 >= 123 && LA84_0 <= 130)) )
                    	{
                    	    alt84 = 1;
                    	}
                    	switch (alt84) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_full_month2548);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// 7 for July.
                    	result = 7;
                    }
                    break;
                case 8 :
                    // Grammar/DateReferenceGrammar.g:1499:2: ( AUGUST declenation ) | ( AUG PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1499:2: ( AUGUST declenation ) | ( AUG PERIOD )
                    	int alt87 = 2;
                    	int LA87_0 = input.LA(1);

                    	if ( (LA87_0 == AUGUST) )
                    	{
                    	    alt87 = 1;
                    	}
                    	else if ( (LA87_0 == AUG) )
                    	{
                    	    alt87 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d87s0 =
                    	        new NoViableAltException("", 87, 0, input);

                    	    throw nvae_d87s0;
                    	}
                    	switch (alt87) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1500:4: AUGUST declenation
                    	        {
                    	        	Match(input, AUGUST, Follow._AUGUST_in_full_month2558); 
                    	        	// Grammar/DateReferenceGrammar.g:1500:13: ( declenation )?
                    	        	int alt85 = 2;
                    	        	int LA85_0 = input.LA(1);

                    	        	if ( (LA85_0 == 63 || LA85_0 == 69 || (LA85_0 >= 72 && LA85_0 <= 73) || (LA85_0 >= 123 && LA85_0 <= 130)) )
                    	        	{
                    	        	    alt85 = 1;
                    	        	}
                    	        	switch (alt85) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2560);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1502:4: AUG PERIOD
                    	        {
                    	        	// AUG with an optional period, the same shape as the other
                    	        	// abbreviation branches.
                    	        	Match(input, AUG, Follow._AUG_in_full_month2565); 
                    	        	// Grammar/DateReferenceGrammar.g:1502:8: ( PERIOD )?
                    	        	int alt86 = 2;
                    	        	int LA86_0 = input.LA(1);

                    	        	if ( (LA86_0 == PERIOD) )
                    	        	{
                    	        	    alt86 = 1;
                    	        	}
                    	        	switch (alt86) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2567); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 8 for August.
                    	result = 8;
                    }
                    break;
                case 9 :
                    // Grammar/DateReferenceGrammar.g:1507:2: ( SEPTEMBER declenation ) | ( SEPT PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1507:2: ( SEPTEMBER declenation ) | ( SEPT PERIOD )
                    	int alt90 = 2;
                    	int LA90_0 = input.LA(1);

                    	if ( (LA90_0 == SEPTEMBER) )
                    	{
                    	    alt90 = 1;
                    	}
                    	else if ( (LA90_0 == SEPT) )
                    	{
                    	    alt90 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d90s0 =
                    	        new NoViableAltException("", 90, 0, input);

                    	    throw nvae_d90s0;
                    	}
                    	switch (alt90) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1508:4: SEPTEMBER declenation
                    	        {
                    	        	Match(input, SEPTEMBER, Follow._SEPTEMBER_in_full_month2577); 
                    	        	// Grammar/DateReferenceGrammar.g:1508:16: ( declenation )?
                    	        	int alt88 = 2;
                    	        	int LA88_0 = input.LA(1);

                    	        	if ( (LA88_0 == 63 || LA88_0 == 69 || (LA88_0 >= 72 && LA88_0 <= 73) || (LA88_0 >= 123 && LA88_0 <= 130)) )
                    	        	{
                    	        	    alt88 = 1;
                    	        	}
                    	        	switch (alt88) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2579);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1510:4: SEPT PERIOD
                    	        {
                    	        	// September's abbreviation token is SEPT; the period after it
                    	        	// is optional, as for the other abbreviations.
                    	        	Match(input, SEPT, Follow._SEPT_in_full_month2584); 
                    	        	// Grammar/DateReferenceGrammar.g:1510:9: ( PERIOD )?
                    	        	int alt89 = 2;
                    	        	int LA89_0 = input.LA(1);

                    	        	if ( (LA89_0 == PERIOD) )
                    	        	{
                    	        	    alt89 = 1;
                    	        	}
                    	        	switch (alt89) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2586); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 9 for September.
                    	result = 9;
                    }
                    break;
                case 10 :
                    // Grammar/DateReferenceGrammar.g:1515:2: ( OCTOBER declenation ) | ( OCT PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1515:2: ( OCTOBER declenation ) | ( OCT PERIOD )
                    	int alt93 = 2;
                    	int LA93_0 = input.LA(1);

                    	if ( (LA93_0 == OCTOBER) )
                    	{
                    	    alt93 = 1;
                    	}
                    	else if ( (LA93_0 == OCT) )
                    	{
                    	    alt93 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d93s0 =
                    	        new NoViableAltException("", 93, 0, input);

                    	    throw nvae_d93s0;
                    	}
                    	switch (alt93) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1516:4: OCTOBER declenation
                    	        {
                    	        	Match(input, OCTOBER, Follow._OCTOBER_in_full_month2596); 
                    	        	// Grammar/DateReferenceGrammar.g:1516:13: ( declenation )?
                    	        	int alt91 = 2;
                    	        	int LA91_0 = input.LA(1);

                    	        	if ( (LA91_0 == 63 || LA91_0 == 69 || (LA91_0 >= 72 && LA91_0 <= 73) || (LA91_0 >= 123 && LA91_0 <= 130)) )
                    	        	{
                    	        	    alt91 = 1;
                    	        	}
                    	        	switch (alt91) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2598);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1518:4: OCT PERIOD
                    	        {
                    	        	Match(input, OCT, Follow._OCT_in_full_month2603); 
                    	        	// Grammar/DateReferenceGrammar.g:1518:8: ( PERIOD )?
                    	        	int alt92 = 2;
                    	        	int LA92_0 = input.LA(1);

                    	        	if ( (LA92_0 == PERIOD) )
                    	        	{
                    	        	    alt92 = 1;
                    	        	}
                    	        	switch (alt92) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2605); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 10 for October.
                    	result = 10;
                    }
                    break;
                case 11 :
                    // Grammar/DateReferenceGrammar.g:1523:2: ( NOVEMBER declenation ) | ( NOV PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1523:2: ( NOVEMBER declenation ) | ( NOV PERIOD )
                    	int alt96 = 2;
                    	int LA96_0 = input.LA(1);

                    	if ( (LA96_0 == NOVEMBER) )
                    	{
                    	    alt96 = 1;
                    	}
                    	else if ( (LA96_0 == NOV) )
                    	{
                    	    alt96 = 2;
                    	}
                    	else 
                    	{
                    	    NoViableAltException nvae_d96s0 =
                    	        new NoViableAltException("", 96, 0, input);

                    	    throw nvae_d96s0;
                    	}
                    	switch (alt96) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1524:4: NOVEMBER declenation
                    	        {
                    	        	Match(input, NOVEMBER, Follow._NOVEMBER_in_full_month2615); 
                    	        	// Grammar/DateReferenceGrammar.g:1524:14: ( declenation )?
                    	        	int alt94 = 2;
                    	        	int LA94_0 = input.LA(1);

                    	        	if ( (LA94_0 == 63 || LA94_0 == 69 || (LA94_0 >= 72 && LA94_0 <= 73) || (LA94_0 >= 123 && LA94_0 <= 130)) )
                    	        	{
                    	        	    alt94 = 1;
                    	        	}
                    	        	switch (alt94) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2617);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1526:4: NOV PERIOD
                    	        {
                    	        	Match(input, NOV, Follow._NOV_in_full_month2622); 
                    	        	// Grammar/DateReferenceGrammar.g:1526:8: ( PERIOD )?
                    	        	int alt95 = 2;
                    	        	int LA95_0 = input.LA(1);

                    	        	if ( (LA95_0 == PERIOD) )
                    	        	{
                    	        	    alt95 = 1;
                    	        	}
                    	        	switch (alt95) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2624); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// 11 for November.
                    	result = 11;
                    }
                    break;
                case 12 :
                    // Grammar/DateReferenceGrammar.g:1531:2: ( DECEMBER declenation ) | ( DEC PERIOD )
                    {
                    	// Grammar/DateReferenceGrammar.g:1531:2: ( DECEMBER declenation ) | ( DEC PERIOD )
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
                    	        new NoViableAltException("", 99, 0, input);

                    	    throw nvae_d99s0;
                    	}
                    	switch (alt99) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:1532:4: DECEMBER declenation
                    	        {
                    	        	Match(input, DECEMBER, Follow._DECEMBER_in_full_month2634); 
                    	        	// Grammar/DateReferenceGrammar.g:1532:16: ( declenation )?
                    	        	int alt97 = 2;
                    	        	int LA97_0 = input.LA(1);

                    	        	if ( (LA97_0 == 63 || LA97_0 == 69 || (LA97_0 >= 72 && LA97_0 <= 73) || (LA97_0 >= 123 && LA97_0 <= 130)) )
                    	        	{
                    	        	    alt97 = 1;
                    	        	}
                    	        	switch (alt97) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        	        {
                    	        	        	PushFollow(Follow._declenation_in_full_month2636);
                    	        	        	declenation();
                    	        	        	PopFollow();


                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;
                    	    case 2 :
                    	        // Grammar/DateReferenceGrammar.g:1534:4: DEC PERIOD
                    	        {
                    	        	Match(input, DEC, Follow._DEC_in_full_month2641); 
                    	        	// Grammar/DateReferenceGrammar.g:1534:8: ( PERIOD )?
                    	        	int alt98 = 2;
                    	        	int LA98_0 = input.LA(1);

                    	        	if ( (LA98_0 == PERIOD) )
                    	        	{
                    	        	    alt98 = 1;
                    	        	}
                    	        	switch (alt98) 
                    	        	{
                    	        	    case 1 :
                    	        	        // Grammar/DateReferenceGrammar.g:0:0: PERIOD
                    	        	        {
                    	        	        	Match(input, PERIOD, Follow._PERIOD_in_full_month2643); 

                    	        	        }
                    	        	        break;

                    	        	}


                    	        }
                    	        break;

                    	}

                    	// December gives 12, the top of the 1 to 12 range this rule returns.
                    	result = 12;
                    }
                    break;

            }
             // Runs only when a month was matched without an exception, because an error jumps
             // straight to the catch. The top date_stack entry's score is passed by reference, so
             // AdjustScore updates that entry in place with the constant 80; the rule relies on
             // date_stack holding an entry at this point.
             AdjustScore(80, ref date_stack.Peek().score); 
        }
        catch (RecognitionException ex) 
    	{
        	ReportError(ex);
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // Month number 1 to 12 on success, 0 after a caught error.
        return result;
    }
    // $ANTLR end "full_month"

    
    // $ANTLR start "basic_season"
    // Grammar/DateReferenceGrammar.g:1539:1: basic_season returns [ DateReferenceSeason value ] : ( WINTER declenation | SPRING declenation | SUMMER declenation | FALL declenation );
    [GrammarRule("basic_season")]
    private DateReferenceSeason basic_season()
    {   
        // Starts as Winter, so after a caught recognition error the caller receives Winter exactly
        // as if the winter token had matched; a failed match and a real winter cannot be told
        // apart from the return value alone.
        DateReferenceSeason value = DateReferenceSeason.Winter;

        try 
    	{
            // Grammar/DateReferenceGrammar.g:1540:2: ( WINTER declenation | SPRING declenation | SUMMER declenation | FALL declenation )
            int alt105 = 4;
            // Chooses among the four season tokens by the next token alone. There are no
            // abbreviated forms, so each alternative is one token plus an optional declenation.
            switch ( input.LA(1) ) 
            {
            case WINTER:
            	{
                alt105 = 1;
                }
                break;
            case SPRING:
            	{
                alt105 = 2;
                }
                break;
            case SUMMER:
            	{
                alt105 = 3;
                }
                break;
            case FALL:
            	{
                alt105 = 4;
                }
                break;
            	// Any non-season token fails here before anything is consumed, and the initial
            	// Winter is what gets returned.
            	default:
            	    NoViableAltException nvae_d105s0 =
            	        new NoViableAltException("", 105, 0, input);

            	    throw nvae_d105s0;
            }

            switch (alt105) 
            {
                case 1 :
                    // Grammar/DateReferenceGrammar.g:1541:2: WINTER declenation
                    {
                    	Match(input, WINTER, Follow._WINTER_in_basic_season2667); 
                    	// Grammar/DateReferenceGrammar.g:1541:11: ( declenation )?
                    	int alt101 = 2;
                    	int LA101_0 = input.LA(1);

                    	// Same declenation token-type set as in full_month; other following tokens
                    	// are left for the caller.
                    	if ( (LA101_0 == 63 || LA101_0 == 69 || (LA101_0 >= 72 && LA101_0 <= 73) || (LA101_0 >= 123 && LA101_0 <= 130)) )
                    	{
                    	    alt101 = 1;
                    	}
                    	switch (alt101) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_basic_season2669);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// Assigns the value this method also started with; this branch states its
                    	// result explicitly like the other three.
                    	value = DateReferenceSeason.Winter;
                    }
                    break;
                case 2 :
                    // Grammar/DateReferenceGrammar.g:1543:2: SPRING declenation
                    {
                    	Match(input, SPRING, Follow._SPRING_in_basic_season2677); 
                    	// Grammar/DateReferenceGrammar.g:1543:9: ( declenation )?
                    	int alt102 = 2;
                    	int LA102_0 = input.LA(1);

                    	if ( (LA102_0 == 63 || LA102_0 == 69 || (LA102_0 >= 72 && LA102_0 <= 73) || (LA102_0 >= 123 && LA102_0 <= 130)) )
                    	{
                    	    alt102 = 1;
                    	}
                    	switch (alt102) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_basic_season2679);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// Spring only after SPRING and any declenation have been consumed.
                    	value = DateReferenceSeason.Spring;
                    }
                    break;
                case 3 :
                    // Grammar/DateReferenceGrammar.g:1545:2: SUMMER declenation
                    {
                    	Match(input, SUMMER, Follow._SUMMER_in_basic_season2687); 
                    	// Grammar/DateReferenceGrammar.g:1545:9: ( declenation )?
                    	int alt103 = 2;
                    	int LA103_0 = input.LA(1);

                    	if ( (LA103_0 == 63 || LA103_0 == 69 || (LA103_0 >= 72 && LA103_0 <= 73) || (LA103_0 >= 123 && LA103_0 <= 130)) )
                    	{
                    	    alt103 = 1;
                    	}
                    	switch (alt103) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_basic_season2689);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// Summer only after SUMMER and any declenation have been consumed.
                    	value = DateReferenceSeason.Summer;
                    }
                    break;
                case 4 :
                    // Grammar/DateReferenceGrammar.g:1547:2: FALL declenation
                    {
                    	Match(input, FALL, Follow._FALL_in_basic_season2697); 
                    	// Grammar/DateReferenceGrammar.g:1547:8: ( declenation )?
                    	int alt104 = 2;
                    	int LA104_0 = input.LA(1);

                    	if ( (LA104_0 == 63 || LA104_0 == 69 || (LA104_0 >= 72 && LA104_0 <= 73) || (LA104_0 >= 123 && LA104_0 <= 130)) )
                    	{
                    	    alt104 = 1;
                    	}
                    	switch (alt104) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_basic_season2699);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// Fall only after FALL and any declenation have been consumed.
                    	value = DateReferenceSeason.Fall;
                    }
                    break;

            }
        }
        catch (RecognitionException ex) 
    	{
        	ReportError(ex);
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // The season, or Winter after a caught error.
        return value;
    }
    // $ANTLR end "basic_season"

    
    // $ANTLR start "decade_in_words"
    // Grammar/DateReferenceGrammar.g:1552:1: decade_in_words returns [ int result ] : ( SPECIFIC_YEAR WS YEARS declenation | PLURAL_NUMBER | SPECIFIC_YEAR );
    [GrammarRule("decade_in_words")]
    private int decade_in_words()
    {   
        // 0 after a caught error; otherwise the number that ParseNumber derives from the matched
        // token's text.
        int result = default(int);

        // Each alternative keeps its own token variable: SPECIFIC_YEAR1 for the long form with
        // YEARS, SPECIFIC_YEAR2 for the bare number, PLURAL_NUMBER3 for the plural form.
        IToken SPECIFIC_YEAR1 = default(IToken);
        IToken SPECIFIC_YEAR2 = default(IToken);
        IToken PLURAL_NUMBER3 = default(IToken);

        try 
    	{
            // Grammar/DateReferenceGrammar.g:1553:2: ( SPECIFIC_YEAR WS YEARS declenation | PLURAL_NUMBER | SPECIFIC_YEAR )
            int alt107 = 3;
            // Up to three tokens of lookahead are needed, because the long form SPECIFIC_YEAR WS
            // YEARS and the bare SPECIFIC_YEAR begin with the same token.
            int LA107_0 = input.LA(1);

            if ( (LA107_0 == SPECIFIC_YEAR) )
            {
                // The second token decides the next step: whitespace leads to a third look, end of
                // input means the bare form, and any other token fails.
                int LA107_1 = input.LA(2);

                if ( (LA107_1 == WS) )
                {
                    // The third token decides. YEARS selects the long form; one of the listed
                    // token types selects the bare SPECIFIC_YEAR and leaves the WS and everything
                    // after it to the caller.
                    int LA107_3 = input.LA(3);

                    if ( (LA107_3 == YEARS) )
                    {
                        // Trace: for SPECIFIC_YEAR WS YEARS the rule takes alternative 1 and
                        // consumes all three tokens plus any declenation that follows.
                        alt107 = 1;
                    }
                    else if ( (LA107_3 == 13 || LA107_3 == 20 || (LA107_3 >= 59 && LA107_3 <= 61) || LA107_3 == 69 || LA107_3 == 74) )
                    {
                        // Trace: for SPECIFIC_YEAR WS followed by a token of type 13, alternative
                        // 3 consumes only the number token.
                        alt107 = 3;
                    }
                    else 
                    {
                        // SPECIFIC_YEAR and whitespace followed by a token in neither set raise
                        // NoViableAltException before anything is consumed, so the rule returns 0.
                        NoViableAltException nvae_d107s3 =
                            new NoViableAltException("", 107, 3, input, 3);

                        throw nvae_d107s3;
                    }
                }
                else if ( (LA107_1 == EOF) )
                {
                    // A number that ends the input is treated as the bare form.
                    alt107 = 3;
                }
                else 
                {
                    // A SPECIFIC_YEAR followed directly by a token other than WS or end of input
                    // is rejected here; the catch recovers and result stays 0.
                    NoViableAltException nvae_d107s1 =
                        new NoViableAltException("", 107, 1, input, 2);

                    throw nvae_d107s1;
                }
            }
            else if ( (LA107_0 == PLURAL_NUMBER) )
            {
                // PLURAL_NUMBER is a single token, so no further lookahead is needed to choose
                // alternative 2.
                alt107 = 2;
            }
            else 
            {
                // Input that starts with neither SPECIFIC_YEAR nor PLURAL_NUMBER fails at once,
                // with nothing consumed.
                NoViableAltException nvae_d107s0 =
                    new NoViableAltException("", 107, 0, input);

                throw nvae_d107s0;
            }
            switch (alt107) 
            {
                case 1 :
                    // Grammar/DateReferenceGrammar.g:1554:2: SPECIFIC_YEAR WS YEARS declenation
                    {
                    	// Keeps the number token; WS and YEARS are matched only to consume them
                    	// and carry no value.
                    	SPECIFIC_YEAR1=(IToken)Match(input, SPECIFIC_YEAR, Follow._SPECIFIC_YEAR_in_decade_in_words2721); 
                    	Match(input, WS, Follow._WS_in_decade_in_words2723); 
                    	Match(input, YEARS, Follow._YEARS_in_decade_in_words2725); 
                    	// Grammar/DateReferenceGrammar.g:1554:31: ( declenation )?
                    	int alt106 = 2;
                    	int LA106_0 = input.LA(1);

                    	// Optional declenation after YEARS, using the same token-type set as the
                    	// month and season rules.
                    	if ( (LA106_0 == 63 || LA106_0 == 69 || (LA106_0 >= 72 && LA106_0 <= 73) || (LA106_0 >= 123 && LA106_0 <= 130)) )
                    	{
                    	    alt106 = 1;
                    	}
                    	switch (alt106) 
                    	{
                    	    case 1 :
                    	        // Grammar/DateReferenceGrammar.g:0:0: declenation
                    	        {
                    	        	PushFollow(Follow._declenation_in_decade_in_words2727);
                    	        	declenation();
                    	        	PopFollow();


                    	        }
                    	        break;

                    	}

                    	// The value comes from the number token's text alone; YEARS and the
                    	// declenation add nothing to it, so the long and bare forms of the same
                    	// number give the same result.
                    	result = ParseNumber( SPECIFIC_YEAR1.Text );
                    }
                    break;
                case 2 :
                    // Grammar/DateReferenceGrammar.g:1556:2: PLURAL_NUMBER
                    {
                    	PLURAL_NUMBER3=(IToken)Match(input, PLURAL_NUMBER, Follow._PLURAL_NUMBER_in_decade_in_words2741); 
                    	// The plural form's text goes straight to ParseNumber, and the rule
                    	// applies no range check to the result.
                    	result = ParseNumber( PLURAL_NUMBER3.Text );
                    }
                    break;
                case 3 :
                    // Grammar/DateReferenceGrammar.g:1558:2: SPECIFIC_YEAR
                    {
                    	// Consumes only the number token; in the lookahead case with WS, that
                    	// whitespace stays in the input for the enclosing rule.
                    	SPECIFIC_YEAR2=(IToken)Match(input, SPECIFIC_YEAR, Follow._SPECIFIC_YEAR_in_decade_in_words2755); 
                    	// Same conversion as the long form, so SPECIFIC_YEAR alone and
                    	// SPECIFIC_YEAR WS YEARS give equal results.
                    	result = ParseNumber( SPECIFIC_YEAR2.Text );
                    }
                    break;

            }
        }
        catch (RecognitionException ex) 
    	{
        	ReportError(ex);
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // The parsed number, or 0 after a caught error.
        return result;
    }
    // $ANTLR end "decade_in_words"

    
    // $ANTLR start "millennium_in_words"
    // Grammar/DateReferenceGrammar.g:1565:1: millennium_in_words returns [ int result ] : CARDINAL_SPAN ;
    [GrammarRule("millennium_in_words")]
    private int millennium_in_words()
    {   
        // 0 after a caught error; otherwise the value ParseNumber gives for the token text.
        int result = default(int);

        IToken CARDINAL_SPAN1 = default(IToken);

        try 
    	{
            // Grammar/DateReferenceGrammar.g:1566:2: ( CARDINAL_SPAN )
            // Grammar/DateReferenceGrammar.g:1566:2: CARDINAL_SPAN
            {
            	// A single CARDINAL_SPAN token is the whole rule. On a different token Match goes
            	// through the runtime's mismatch recovery, and if that throws, the catch leaves
            	// result at 0.
            	CARDINAL_SPAN1=(IToken)Match(input, CARDINAL_SPAN, Follow._CARDINAL_SPAN_in_millennium_in_words2778); 
            	// The conversion depends entirely on ParseNumber; this rule applies no range check
            	// to the millennium number.
            	result = ParseNumber(CARDINAL_SPAN1.Text);

            }

        }
        catch (RecognitionException ex) 
    	{
        	// Reports the mismatch and, through Recover, skips to a token in the follow set so the
        	// enclosing rule can continue.
        	ReportError(ex);
        	Recover(input, ex);
        }
        finally 
    	{
                }
        // The parsed number, or 0 after a caught error.
        return result;
    }
    // $ANTLR end "millennium_in_words"

}
}
