/*
 * Turns US English number and ordinal phrases, such as digits with a suffix, ordinal words,
 * "twenty-first" or "two thousand and five", into integer values. Each method is one rule of the
 * parser: it chooses an alternative by peeking at tokens on the shared input stream, or by asking
 * a prediction DFA, then consumes tokens with Match and nested rule calls and combines the subrule
 * results arithmetically. ordinal relies on number for digit forms, and both cardinal rules build
 * on three_or_less_digit_cardinal. Every rule reports and recovers from its own recognition errors
 * and then returns its result variable as it stood, so a failed parse usually yields 0.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
namespace  Sytato.DataTypes.Date 
{
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase 
{
    // $ANTLR start "ordinal"
    [GrammarRule("ordinal")]
    private long ordinal()
    {
    	// r is assigned only as the last step of each alternative, so if a subrule or Match throws
    	// partway through, the method returns 0.
    	long r = 0;
        
      	// d1 is a long because number() returns long, while the word-based subrules return int.
      	long d1 = default(long);
    
    	int d2 = default(int);
    
    	int d3 = default(int);
    
    	int d4 = default(int);

    	int d5 = default(int);


        try 
    	{
            // The starting value is never used: every case of the switch below either sets alt5 or
            // throws.
            int alt5 = 5;
            // One token is enough to tell digit forms, unit ordinal words and teen or tens ordinal
            // words apart; only the cardinal tens words need a second token.
            switch ( input.LA(1) ) 
            {
            case ONE_DIGIT_NUMBER:
            case TWO_DIGIT_NUMBER:
            case THREE_DIGIT_NUMBER:
            case LONG_NUMBER:
            	{
                alt5 = 1;
                }
                break;
            case EIGHTH:
            case FIFTH:
            case FIRST:
            case FOURTH:
            case LST:
            case NINTH:
            case SECOND:
            case SEVENTH:
            case SIXTH:
            case THIRD:
            	{
                alt5 = 2;
                }
                break;
            case EIGHTEENTH:
            case EIGHTIETH:
            case ELEVENTH:
            case FIFTEENTH:
            case FIFTIETH:
            case FOURTEENTH:
            case FOURTIETH:
            case NINETEENTH:
            case NINETIETH:
            case NINTEENTH:
            case SEVENTEENTH:
            case SEVENTIETH:
            case SIXTEENTH:
            case SIXTIETH:
            case TENTH:
            case THIRTEENTH:
            case THIRTIETH:
            case TWELFTH:
            case TWENTIETH:
            	{
                alt5 = 3;
                }
                break;
            // After a cardinal tens word, the next token chooses between the space-separated form
            // (alt 4) and the hyphenated form (alt 5). Any other follower throws, so a bare
            // "twenty" is never accepted as an ordinal by this rule.
            case TWENTY:
            	{
                int LA5_4 = input.LA(2);

                if ( (LA5_4 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_4 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    // The throw does not leave the method; NoViableAltException is a
                    // RecognitionException, so the catch at the bottom reports it and recovers.
                    NoViableAltException nvae_d5s4 =
                        new NoViableAltException("", 122, 4, input, 2);

                    throw nvae_d5s4;
                }
                }
                break;
            case THIRTY:
            	{
                int LA5_5 = input.LA(2);

                if ( (LA5_5 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_5 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s5 =
                        new NoViableAltException("", 122, 5, input, 2);

                    throw nvae_d5s5;
                }
                }
                break;
            case FORTY:
            	{
                int LA5_6 = input.LA(2);

                if ( (LA5_6 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_6 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s6 =
                        new NoViableAltException("", 122, 6, input, 2);

                    throw nvae_d5s6;
                }
                }
                break;
            case FIFTY:
            	{
                int LA5_7 = input.LA(2);

                if ( (LA5_7 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_7 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s7 =
                        new NoViableAltException("", 122, 7, input, 2);

                    throw nvae_d5s7;
                }
                }
                break;
            case SIXTY:
            	{
                int LA5_8 = input.LA(2);

                if ( (LA5_8 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_8 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s8 =
                        new NoViableAltException("", 122, 8, input, 2);

                    throw nvae_d5s8;
                }
                }
                break;
            case SEVENTY:
            	{
                int LA5_9 = input.LA(2);

                if ( (LA5_9 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_9 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s9 =
                        new NoViableAltException("", 122, 9, input, 2);

                    throw nvae_d5s9;
                }
                }
                break;
            case EIGHTY:
            	{
                int LA5_10 = input.LA(2);

                if ( (LA5_10 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_10 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s10 =
                        new NoViableAltException("", 122, 10, input, 2);

                    throw nvae_d5s10;
                }
                }
                break;
            case NINETY:
            	{
                int LA5_11 = input.LA(2);

                if ( (LA5_11 == WS) )
                {
                    alt5 = 4;
                }
                else if ( (LA5_11 == DASH) )
                {
                    alt5 = 5;
                }
                else 
                {
                    NoViableAltException nvae_d5s11 =
                        new NoViableAltException("", 122, 11, input, 2);

                    throw nvae_d5s11;
                }
                }
                break;
            default:
            	{
                    // The first token cannot begin any ordinal form; this is handled by the same
                    // catch below.
                    NoViableAltException nvae_d5s0 =
                        new NoViableAltException("", 122, 0, input, 1);

                    throw nvae_d5s0;
            }
            }

            switch (alt5) 
            {
                case 1 :
                    {
                    	// Each subrule call is wrapped in PushFollow and PopFollow so the
                    	// follow-set stack that Recover relies on stays balanced.
                    	PushFollow(Follow._number_in_ordinal3186);
                    	d1 = number();
                    	PopFollow();

                    	PushFollow(Follow._ordinal_suffix_in_ordinal3188);
                    	ordinal_suffix();
                    	PopFollow();

                    	// A trailing PERIOD, as in "3rd.", is optional and is consumed only when
                    	// it is the very next token.
                    	int alt1 = 2;
                    	int LA1_0 = input.LA(1);

                    	if ( (LA1_0 == PERIOD) )
                    	{
                        	alt1 = 1;
                    	}
                    	switch (alt1) 
                    	{
                        	case 1 :
                            	{
                            		Match(input,PERIOD,Follow._PERIOD_in_ordinal3190); 
                            	}
                            	break;

                    	}
                                                       // The suffix adds nothing to the value and is not
                                                       // checked against the number here: if number()
                                                       // yields 21 for "21st", r is 21.
                                                       r = d1; 
                    }
                    break;
                case 2 :
                    {
                    	PushFollow(Follow._one_digit_ordinal_in_ordinal3202);
                    	d2 = one_digit_ordinal();
                    	PopFollow();

                    	 r = d2; 
                    }
                    break;
                case 3 :
                    {
                    	PushFollow(Follow._two_digit_ordinal_in_ordinal3213);
                    	d3 = two_digit_ordinal();
                    	PopFollow();

                    	 r = d3; 
                    }
                    break;
                case 4 :
                    {
                    	PushFollow(Follow._cardinal_decile_in_ordinal3224);
                    	d4 = cardinal_decile();
                    	PopFollow();

                    	Match(input,WS,Follow._WS_in_ordinal3226); 
                    	PushFollow(Follow._one_digit_ordinal_in_ordinal3232);
                    	d5 = one_digit_ordinal();
                    	PopFollow();

                    	 // Worked example: if cardinal_decile yields 20 and one_digit_ordinal
                    	 // yields 3, "twenty third" gives r = 23.
                    	 r = d4 + d5; 
                    }
                    break;
                case 5 :
                    {
                    	PushFollow(Follow._cardinal_decile_in_ordinal3243);
                    	d4 = cardinal_decile();
                    	PopFollow();

                    	Match(input,DASH,Follow._DASH_in_ordinal3245); 
                    	PushFollow(Follow._one_digit_ordinal_in_ordinal3251);
                    	d5 = one_digit_ordinal();
                    	PopFollow();

                    	 // Same sum as the space-separated form, so "twenty-third" and "twenty
                    	 // third" give the same value.
                    	 r = d4 + d5; 
                    }
                    break;

            }

        }
        catch (RecognitionException re) 
    	{
            // Recover skips tokens to resynchronise the stream, and the exception is not rethrown,
            // so the caller cannot tell a failed parse from an ordinal that really evaluates to 0.
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return r;
    }

    // $ANTLR start "number"
    [GrammarRule("number")]
    private long number()
    {
    	long r = 0;
        
      	IToken d = null;

        try 
    	{
            // The four alternatives differ only in which token type is matched; each one converts
            // the token text the same way.
            int alt6 = 4;
            switch ( input.LA(1) ) 
            {
            case ONE_DIGIT_NUMBER:
            	{
                alt6 = 1;
                }
                break;
            case TWO_DIGIT_NUMBER:
            	{
                alt6 = 2;
                }
                break;
            case THREE_DIGIT_NUMBER:
            	{
                alt6 = 3;
                }
                break;
            case LONG_NUMBER:
            	{
                alt6 = 4;
                }
                break;
            	default:
            	    NoViableAltException nvae_d6s0 =
            	        new NoViableAltException("", 123, 0, input, 1);

            	    throw nvae_d6s0;
            }

            switch (alt6) 
            {
                case 1 :
                    {
                    	// Match hands back the consumed token, and the cast to IToken gives access
                    	// to its text.
                    	d=(IToken)Match(input,ONE_DIGIT_NUMBER,Follow._ONE_DIGIT_NUMBER_in_number3273); 
                    	                         // NumberStyles.None accepts only decimal digits,
                    	                         // with no sign, surrounding whitespace or group
                    	                         // separators, so "07" gives 7. The TryParse result
                    	                         // is ignored: if the text cannot be parsed, r is set
                    	                         // to 0 and that is returned.
                    	                         long.TryParse(d.Text, NumberStyles.None, CultureInfo.InvariantCulture, out r); 
                    }
                    break;
                case 2 :
                    {
                    	d=(IToken)Match(input,TWO_DIGIT_NUMBER,Follow._TWO_DIGIT_NUMBER_in_number3286); 
                    	                         long.TryParse(d.Text, NumberStyles.None, CultureInfo.InvariantCulture, out r); 
                    }
                    break;
                case 3 :
                    {
                    	d=(IToken)Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_number3299); 
                    	                         long.TryParse(d.Text, NumberStyles.None, CultureInfo.InvariantCulture, out r); 
                    }
                    break;
                case 4 :
                    {
                    	d=(IToken)Match(input,LONG_NUMBER,Follow._LONG_NUMBER_in_number3312); 
                    	                         // For LONG_NUMBER a value above long.MaxValue makes
                    	                         // TryParse fail, which silently turns the result
                    	                         // into 0.
                    	                         long.TryParse(d.Text, NumberStyles.None, CultureInfo.InvariantCulture, out r); 
                    }
                    break;

            }

        }
        catch (RecognitionException re) 
    	{
            // Errors are absorbed here as in ordinal, leaving r at 0 when the Match failed.
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return r;
    }

    // $ANTLR start "four_or_less_digit_cardinal"
    [GrammarRule("four_or_less_digit_cardinal")]
    private int four_or_less_digit_cardinal()
    {
    	int r = 0;
        
      	int d1 = default(int);

    	int d2 = default(int);


        try 
    	{
            int alt7 = 2;
            try 
    	    {
                // Both alternatives can begin with a three_or_less_digit_cardinal phrase, so a
                // fixed short lookahead cannot separate them; the DFA reads further ahead, for
                // instance to see whether THOUSAND follows.
                alt7 = dfa124.Predict(input);
            }
            catch (NoViableAltException) 
        	{
                // Rethrowing sends a prediction failure to the outer catch, so it is reported and
                // recovered like any other mismatch.
                throw;
            }
            switch (alt7) 
            {
                case 1 :
                    {
                    	PushFollow(Follow._three_or_less_digit_cardinal_in_four_or_less_digit_cardinal3335);
                    	d1 = three_or_less_digit_cardinal();
                    	PopFollow();

                    	 // A phrase of three or fewer digits passes through unchanged; only
                    	 // four-digit phrases are combined arithmetically.
                    	 r = d1; 
                    }
                    break;
                case 2 :
                    {
                    	PushFollow(Follow._four_digit_cardinal_in_four_or_less_digit_cardinal3346);
                    	d2 = four_digit_cardinal();
                    	PopFollow();

                    	 r = d2; 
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
        return r;
    }

    // $ANTLR start "four_digit_cardinal"
    [GrammarRule("four_digit_cardinal")]
    private int four_digit_cardinal()
    {
    	// r stays 0 unless one of the four alternatives completes.
    	int r = 0;
        
      	int o1a = default(int);

    	int o2a = default(int);

    	int o1b = default(int);


        try 
    	{
            int alt10 = 4;
            try 
    	    {
                // The DFA chooses among four shapes: "X thousand [and] Y", "X thousand", "thousand
                // Y" and a bare "thousand". Alternatives 1 and 2 share the "X thousand" prefix, so
                // the choice depends on what follows THOUSAND.
                alt10 = dfa126.Predict(input);
            }
            catch (NoViableAltException) 
        	{
                throw;
            }
            switch (alt10) 
            {
                case 1 :
                    {
                    	PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3367);
                    	o1a = three_or_less_digit_cardinal();
                    	PopFollow();

                    	Match(input,WS,Follow._WS_in_four_digit_cardinal3369); 
                    	Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3371); 
                    	int alt8 = 2;
                    	int LA8_0 = input.LA(1);

                    	// This looks two tokens ahead, so the optional pair is taken only when WS
                    	// is followed by AND. A WS followed by anything else is left for the
                    	// WS that must be matched before the second group.
                    	if ( (LA8_0 == WS) )
                    	{
                        	int LA8_1 = input.LA(2);

                        	if ( (LA8_1 == AND) )
                        	{
                            	alt8 = 1;
                        	}
                    	}
                    	switch (alt8) 
                    	{
                        	case 1 :
                            	{
                            		// The optional WS AND pair must be consumed before the
                            		// mandatory WS at the next step; otherwise the group matched
                            		// after it would begin at AND.
                            		Match(input,WS,Follow._WS_in_four_digit_cardinal3374); 
                            		Match(input,AND,Follow._AND_in_four_digit_cardinal3376); 
                            	}
                            	break;

                    	}

                    	Match(input,WS,Follow._WS_in_four_digit_cardinal3380); 
                    	PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3386);
                    	o2a = three_or_less_digit_cardinal();
                    	PopFollow();

                    	 // Worked example: for "two thousand and five", if the groups yield 2 and
                    	 // 5, r = 2 * 1000 + 5 = 2005; the "and" adds nothing.
                    	 r = o1a * 1000 + o2a; 
                    }
                    break;
                case 2 :
                    {
                    	PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3399);
                    	o1a = three_or_less_digit_cardinal();
                    	PopFollow();

                    	Match(input,WS,Follow._WS_in_four_digit_cardinal3401); 
                    	Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3403); 
                    	 // With no trailing group, the multiplier alone sets the value: "three
                    	 // thousand" gives 3 * 1000 = 3000.
                    	 r = o1a * 1000; 
                    }
                    break;
                case 3 :
                    {
                    	// A leading THOUSAND with no multiplier counts as one thousand.
                    	Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3412); 
                    	Match(input,WS,Follow._WS_in_four_digit_cardinal3414); 
                    	PushFollow(Follow._three_or_less_digit_cardinal_in_four_digit_cardinal3420);
                    	o1b = three_or_less_digit_cardinal();
                    	PopFollow();

                    	 // Worked example: "thousand twelve" with a group of 12 gives r = 1000 +
                    	 // 12 = 1012.
                    	 r = 1000 + o1b; 
                    }
                    break;
                case 4 :
                    {
                    	Match(input,THOUSAND,Follow._THOUSAND_in_four_digit_cardinal3429); 
                    	 // A lone THOUSAND evaluates to 1000.
                    	 r = 1000; 
                    }
                    break;

            }

        }
        catch (RecognitionException re) 
    	{
            // As in the other rules, the error is reported and recovered here rather than passed
            // on, so callers receive 0 when no alternative completed.
            ReportError(re);
            Recover(input,re);
        }
        finally 
    	{
        }
        return r;
    }
}
}
