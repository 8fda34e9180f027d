/*
 * Turns English number words, weekday words and comma-grouped digit runs into values for the en-US
 * date reference parser, as recursive-descent rules that all read from the parser's shared token
 * stream. Each word rule peeks at the next token with LA(1) to pick an alternative, then matches
 * that token and returns a fixed value for it. separated_number instead joins the digit text of a
 * comma-grouped run and parses it as a long, and day_of_week only consumes a weekday token. No
 * rule passes a RecognitionException to its caller: each reports it, resynchronises the stream
 * through Recover and returns its default (0, or nothing for day_of_week).
 */
using System.Collections.Generic;
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using System.Text;
using System.Globalization;

namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
	/// <summary>
	/// Reads a number written in comma-separated groups, such as tokens "12" "," "345" "," "678",
	/// and returns its value as a long. The first token may be any of three token types, but every
	/// later group must be a COMMA followed by a THREE_DIGIT_NUMBER, and at least one such group is
	/// required. The text of the digit tokens is concatenated without the commas and parsed at the
	/// end, so the example gives "12345678" and the result 12345678.
	/// </summary>
	[GrammarRule("separated_number")]
	private long separated_number()
	{
		// Stays 0 if the rule fails before parsing, and TryParse also writes 0 when the joined
		// digits cannot be parsed as a long, for example when the value exceeds long.MaxValue.
		long number = 0;
		
		IToken tok = null;
		// Holds each THREE_DIGIT_NUMBER after a comma; despite its name it is reassigned for every
		// group, not only the first.
		IToken first = null;

		// Collects only the digit text of the matched tokens; COMMA tokens are matched but never
		// appended.
		var result = new System.Text.StringBuilder();

		
		try 
    	{
    	    {
    	    	// The token is captured before it is consumed so that its text is still available
    	    	// once the stream has moved past it.
    	    	tok = (IToken)input.LT(1);
    	    	// Set membership is tested by token type, so the first group can come from any of
    	    	// the three accepted types.
    	    	if (input.LA(1) == THREE_DIGIT_NUMBER || input.LA(1) == 139 || input.LA(1) == 202)
    	    	{
    	    	    input.Consume();
    	    	    // A token that matched clears error-recovery mode, so later syntax errors are
    	    	    // reported again instead of being treated as follow-on errors.
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // A leading token outside the accepted set aborts the rule; the exception is
    	    	    // caught below and the method returns 0.
    	    	    throw new MismatchedSetException(null, input);
    	    	}

    	    	result.Append(tok.Text);
    	    	// Counts the comma groups read so far; the loop may end only once this is at least
    	    	// 1.
    	    	int cnt72 = 0;
    	    	try 
    	    	{
    	    	    // Reads one ", NNN" group per pass and stops at the first lookahead that is
    	    	    // not a COMMA.
    	    	    while (true)
    	    	    {
    	    	        int alt72 = 2;
    	    	        try 
    	    	        {
    	    	        	// The choice rests on a single token of lookahead: only a COMMA starts
    	    	        	// another group, and any other token ends the loop.
    	    	        	if ((input.LA(1) == COMMA))
    	    	        	{
    	    	        	    alt72 = 1;
    	    	        	}
    	    	        }
    	    	        finally 
    	    	        {
    	    	         
    	    	        }
    	    	        if (alt72 == 1)
    	    		    {
    	    			        {
    	    			        	Match(input,COMMA,Follow._COMMA_in_separated_number3708); 
    	    			        	// After a comma the group must be a THREE_DIGIT_NUMBER; a
    	    			        	// mismatch here that Match cannot recover from ends the rule
    	    			        	// through the catch block below.
    	    			        	first = (IToken)Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_separated_number3714); 
    	    			        	result.Append(first.Text);

    	    			        }
    	    		    }
    	    		    else
    	    		    {
    	    			    	// Ending the loop is allowed only after one or more groups, so a
    	    			    	// lone number with no comma is not accepted by this rule.
    	    			    	if (cnt72 >= 1) break;
    	    			    	
    	    					// Reached when no comma follows the first token; the exception is
    	    					// handled by the catch below, which reports it and returns 0.
    	    					EarlyExitException eee72_ =
    	    						new EarlyExitException(132, input);
    	    					throw eee72_;
    	    	        }
    	    	        cnt72++;
    	    	    }
    	    	
    	    	}
    	    	finally 
    	    	{
    	    	}

    	    	// The TryParse result is not checked, so a run that does not parse yields 0 rather
    	    	// than an error. With "1" then ",000" the joined text is "1000" and number becomes
    	    	// 1000.
    	    	long.TryParse(result.ToString(), NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number);

    	    }

    	}

    	catch (RecognitionException re) 
    	{
    		// ReportError records the problem and Recover then skips input to resynchronise,
    		// leaving number as it was, normally 0.
    		ReportError(re);
    		Recover(input,re);
    	}

    	finally 
    	{
        }
        
        // Callers receive 0 both when the rule failed and when the digits themselves were all
        // zeros, so 0 alone does not show which happened.
        return number;
	}

	/// <summary>
	/// Maps a single ordinal word token to its value from 1 to 9, with FIRST and LST both giving 1.
	/// Like the other word rules here it works in two steps: a switch on LA(1) chooses the
	/// alternative number, then a second switch matches that token and sets the value. Every
	/// successful path returns a non-zero value, so 0 means the rule failed.
	/// </summary>
	[GrammarRule("one_digit_ordinal")]
	private int one_digit_ordinal()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    // The starting value is always replaced by a case below or left unused when the
    	    // default branch throws.
    	    int alt73 = 10;
    	    try 
    	    {
    	    	// Only the type of the next token is examined here; nothing is consumed until the
    	    	// matching step below.
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case FIRST:
    	    		{
    	    	    alt73 = 1;
    	    	    }
    	    	    break;
    	    	// LST is a second way to write the first ordinal and leads to the same value as
    	    	// FIRST.
    	    	case LST:
    	    		{
    	    	    alt73 = 2;
    	    	    }
    	    	    break;
    	    	case SECOND:
    	    		{
    	    	    alt73 = 3;
    	    	    }
    	    	    break;
    	    	case THIRD:
    	    		{
    	    	    alt73 = 4;
    	    	    }
    	    	    break;
    	    	case FOURTH:
    	    		{
    	    	    alt73 = 5;
    	    	    }
    	    	    break;
    	    	case FIFTH:
    	    		{
    	    	    alt73 = 6;
    	    	    }
    	    	    break;
    	    	case SIXTH:
    	    		{
    	    	    alt73 = 7;
    	    	    }
    	    	    break;
    	    	case SEVENTH:
    	    		{
    	    	    alt73 = 8;
    	    	    }
    	    	    break;
    	    	case EIGHTH:
    	    		{
    	    	    alt73 = 9;
    	    	    }
    	    	    break;
    	    	case NINTH:
    	    		{
    	    	    alt73 = 10;
    	    	    }
    	    	    break;
    			// A token that is not one of the ten ordinal words ends the rule with a
    			// NoViableAltException, which the catch below reports before the method returns 0.
    			default:
    			    NoViableAltException nvae_d73s0 =
    			        new NoViableAltException("", 133, 0, input, 1);
    	
    			    throw nvae_d73s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    // Consumes the predicted token with Match and assigns its fixed value; the alternative
    	    // numbers line up one-to-one with the cases of the switch above.
    	    switch (alt73) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,FIRST,Follow._FIRST_in_one_digit_ordinal3738); 
    	            	number = 1;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,LST,Follow._LST_in_one_digit_ordinal3745); 
    	            	// Same value as the FIRST alternative, so callers cannot tell which
    	            	// spelling was used.
    	            	number = 1;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,SECOND,Follow._SECOND_in_one_digit_ordinal3752); 
    	            	number = 2;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,THIRD,Follow._THIRD_in_one_digit_ordinal3759); 
    	            	number = 3;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,FOURTH,Follow._FOURTH_in_one_digit_ordinal3766); 
    	            	number = 4;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,FIFTH,Follow._FIFTH_in_one_digit_ordinal3773); 
    	            	number = 5;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,SIXTH,Follow._SIXTH_in_one_digit_ordinal3780); 
    	            	number = 6;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,SEVENTH,Follow._SEVENTH_in_one_digit_ordinal3787); 
    	            	number = 7;

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	Match(input,EIGHTH,Follow._EIGHTH_in_one_digit_ordinal3794); 
    	            	number = 8;

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	Match(input,NINTH,Follow._NINTH_in_one_digit_ordinal3801); 
    	            	number = 9;

    	            }
    	            break;

    	    }
    	}
    	catch (RecognitionException re) 
    	{
    		// After a failed prediction or match the stream is resynchronised and number keeps its
    		// initial 0.
    		ReportError(re);
    		Recover(input,re);
    	}
    	finally 
    	{
        }
        // 0 here always means failure, because every alternative assigns a value between 1 and 9.
        return number;
	}

	/// <summary>
	/// Maps an ordinal word from tenth to nineteenth, or a tens ordinal from twentieth to
	/// ninetieth, to its value; compound ordinals such as twenty-first are not handled by this
	/// rule. It uses the same predict-then-match steps as one_digit_ordinal and returns 0 only when
	/// the token is none of the nineteen accepted words.
	/// </summary>
	[GrammarRule("two_digit_ordinal")]
	private int two_digit_ordinal()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    // Nineteen alternatives for eighteen distinct values, because two token types both
    	    // stand for nineteen.
    	    int alt74 = 19;
    	    try 
    	    {
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case TENTH:
    	    		{
    	    	    alt74 = 1;
    	    	    }
    	    	    break;
    	    	case ELEVENTH:
    	    		{
    	    	    alt74 = 2;
    	    	    }
    	    	    break;
    	    	case TWELFTH:
    	    		{
    	    	    alt74 = 3;
    	    	    }
    	    	    break;
    	    	case THIRTEENTH:
    	    		{
    	    	    alt74 = 4;
    	    	    }
    	    	    break;
    	    	case FOURTEENTH:
    	    		{
    	    	    alt74 = 5;
    	    	    }
    	    	    break;
    	    	case FIFTEENTH:
    	    		{
    	    	    alt74 = 6;
    	    	    }
    	    	    break;
    	    	case SIXTEENTH:
    	    		{
    	    	    alt74 = 7;
    	    	    }
    	    	    break;
    	    	case SEVENTEENTH:
    	    		{
    	    	    alt74 = 8;
    	    	    }
    	    	    break;
    	    	case EIGHTEENTH:
    	    		{
    	    	    alt74 = 9;
    	    	    }
    	    	    break;
    	    	// NINTEENTH and NINETEENTH are separate token types, so both spellings are listed
    	    	// and both lead to 19.
    	    	case NINTEENTH:
    	    		{
    	    	    alt74 = 10;
    	    	    }
    	    	    break;
    	    	case NINETEENTH:
    	    		{
    	    	    alt74 = 11;
    	    	    }
    	    	    break;
    	    	case TWENTIETH:
    	    		{
    	    	    alt74 = 12;
    	    	    }
    	    	    break;
    	    	case THIRTIETH:
    	    		{
    	    	    alt74 = 13;
    	    	    }
    	    	    break;
    	    	case FOURTIETH:
    	    		{
    	    	    alt74 = 14;
    	    	    }
    	    	    break;
    	    	case FIFTIETH:
    	    		{
    	    	    alt74 = 15;
    	    	    }
    	    	    break;
    	    	case SIXTIETH:
    	    		{
    	    	    alt74 = 16;
    	    	    }
    	    	    break;
    	    	case SEVENTIETH:
    	    		{
    	    	    alt74 = 17;
    	    	    }
    	    	    break;
    	    	case EIGHTIETH:
    	    		{
    	    	    alt74 = 18;
    	    	    }
    	    	    break;
    	    	case NINETIETH:
    	    		{
    	    	    alt74 = 19;
    	    	    }
    	    	    break;
    			default:
    			    NoViableAltException nvae_d74s0 =
    			        new NoViableAltException("", 134, 0, input, 1);
    	
    			    // An unlisted token raises NoViableAltException, which is caught below; the
    			    // method then returns 0.
    			    throw nvae_d74s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    switch (alt74) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,TENTH,Follow._TENTH_in_two_digit_ordinal3817); 
    	            	number = 10;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,ELEVENTH,Follow._ELEVENTH_in_two_digit_ordinal3824); 
    	            	number = 11;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,TWELFTH,Follow._TWELFTH_in_two_digit_ordinal3831); 
    	            	number = 12;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,THIRTEENTH,Follow._THIRTEENTH_in_two_digit_ordinal3838); 
    	            	number = 13;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,FOURTEENTH,Follow._FOURTEENTH_in_two_digit_ordinal3845); 
    	            	number = 14;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,FIFTEENTH,Follow._FIFTEENTH_in_two_digit_ordinal3852); 
    	            	number = 15;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,SIXTEENTH,Follow._SIXTEENTH_in_two_digit_ordinal3859); 
    	            	number = 16;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,SEVENTEENTH,Follow._SEVENTEENTH_in_two_digit_ordinal3866); 
    	            	number = 17;

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	Match(input,EIGHTEENTH,Follow._EIGHTEENTH_in_two_digit_ordinal3873); 
    	            	number = 18;

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	Match(input,NINTEENTH,Follow._NINTEENTH_in_two_digit_ordinal3880); 
    	            	number = 19;

    	            }
    	            break;
    	        case 11 :
    	            {
    	            	// Gives 19 just as the NINTEENTH alternative does, so either spelling
    	            	// produces the same result.
    	            	Match(input,NINETEENTH,Follow._NINETEENTH_in_two_digit_ordinal3887); 
    	            	number = 19;

    	            }
    	            break;
    	        case 12 :
    	            {
    	            	Match(input,TWENTIETH,Follow._TWENTIETH_in_two_digit_ordinal3894); 
    	            	number = 20;

    	            }
    	            break;
    	        case 13 :
    	            {
    	            	Match(input,THIRTIETH,Follow._THIRTIETH_in_two_digit_ordinal3901); 
    	            	number = 30;

    	            }
    	            break;
    	        case 14 :
    	            {
    	            	Match(input,FOURTIETH,Follow._FOURTIETH_in_two_digit_ordinal3908); 
    	            	number = 40;

    	            }
    	            break;
    	        case 15 :
    	            {
    	            	Match(input,FIFTIETH,Follow._FIFTIETH_in_two_digit_ordinal3915); 
    	            	number = 50;

    	            }
    	            break;
    	        case 16 :
    	            {
    	            	Match(input,SIXTIETH,Follow._SIXTIETH_in_two_digit_ordinal3922); 
    	            	number = 60;

    	            }
    	            break;
    	        case 17 :
    	            {
    	            	Match(input,SEVENTIETH,Follow._SEVENTIETH_in_two_digit_ordinal3929); 
    	            	number = 70;

    	            }
    	            break;
    	        case 18 :
    	            {
    	            	Match(input,EIGHTIETH,Follow._EIGHTIETH_in_two_digit_ordinal3936); 
    	            	number = 80;

    	            }
    	            break;
    	        case 19 :
    	            {
    	            	Match(input,NINETIETH,Follow._NINETIETH_in_two_digit_ordinal3943); 
    	            	number = 90;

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
        // Successful values are 10 to 19 or a multiple of ten from 20 to 90, so 0 signals a failed
        // match.
        return number;
	}

	/// <summary>
	/// Maps the cardinal words ten to nineteen to the values 10 to 19 through a single token of
	/// lookahead. The predicted token is then matched and its fixed value returned; any other token
	/// makes the rule report an error and return 0.
	/// </summary>
	[GrammarRule("tens_cardinal")]
	private int tens_cardinal()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    // Every case of the switch below overwrites this value, and the default branch throws,
    	    // so it is never read as is.
    	    int alt75 = 10;
    	    try 
    	    {
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case TEN:
    	    		{
    	    	    alt75 = 1;
    	    	    }
    	    	    break;
    	    	case ELEVEN:
    	    		{
    	    	    alt75 = 2;
    	    	    }
    	    	    break;
    	    	case TWELVE:
    	    		{
    	    	    alt75 = 3;
    	    	    }
    	    	    break;
    	    	case THIRTEEN:
    	    		{
    	    	    alt75 = 4;
    	    	    }
    	    	    break;
    	    	case FOURTEEN:
    	    		{
    	    	    alt75 = 5;
    	    	    }
    	    	    break;
    	    	case FIFTEEN:
    	    		{
    	    	    alt75 = 6;
    	    	    }
    	    	    break;
    	    	case SIXTEEN:
    	    		{
    	    	    alt75 = 7;
    	    	    }
    	    	    break;
    	    	case SEVENTEEN:
    	    		{
    	    	    alt75 = 8;
    	    	    }
    	    	    break;
    	    	case EIGHTEEN:
    	    		{
    	    	    alt75 = 9;
    	    	    }
    	    	    break;
    	    	case NINETEEN:
    	    		{
    	    	    alt75 = 10;
    	    	    }
    	    	    break;
    			// Anything other than ten to nineteen ends the rule here, through the catch below,
    			// with a result of 0.
    			default:
    			    NoViableAltException nvae_d75s0 =
    			        new NoViableAltException("", 135, 0, input, 1);
    	
    			    throw nvae_d75s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    switch (alt75) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,TEN,Follow._TEN_in_tens_cardinal3960); 
    	            	number = 10;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,ELEVEN,Follow._ELEVEN_in_tens_cardinal3967); 
    	            	number = 11;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,TWELVE,Follow._TWELVE_in_tens_cardinal3974); 
    	            	number = 12;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,THIRTEEN,Follow._THIRTEEN_in_tens_cardinal3981); 
    	            	number = 13;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,FOURTEEN,Follow._FOURTEEN_in_tens_cardinal3988); 
    	            	number = 14;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,FIFTEEN,Follow._FIFTEEN_in_tens_cardinal3995); 
    	            	number = 15;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,SIXTEEN,Follow._SIXTEEN_in_tens_cardinal4002); 
    	            	number = 16;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,SEVENTEEN,Follow._SEVENTEEN_in_tens_cardinal4009); 
    	            	number = 17;

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	Match(input,EIGHTEEN,Follow._EIGHTEEN_in_tens_cardinal4016); 
    	            	number = 18;

    	            }
    	            break;
    	        case 10 :
    	            {
    	            	Match(input,NINETEEN,Follow._NINETEEN_in_tens_cardinal4023); 
    	            	number = 19;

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
        // A result of 0 means no word matched, since every accepted word gives 10 or more.
        return number;
	}

	/// <summary>
	/// Maps the cardinal tens words twenty to ninety to 20, 30 and so on up to 90. Ten is not in
	/// this set; it is read by tens_cardinal instead. The rule adds nothing to the value, so any
	/// unit that follows, as in twenty-five, is not read here.
	/// </summary>
	[GrammarRule("cardinal_decile")]
	private int cardinal_decile()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    int alt76 = 8;
    	    try 
    	    {
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case TWENTY:
    	    		{
    	    	    alt76 = 1;
    	    	    }
    	    	    break;
    	    	case THIRTY:
    	    		{
    	    	    alt76 = 2;
    	    	    }
    	    	    break;
    	    	case FORTY:
    	    		{
    	    	    alt76 = 3;
    	    	    }
    	    	    break;
    	    	case FIFTY:
    	    		{
    	    	    alt76 = 4;
    	    	    }
    	    	    break;
    	    	case SIXTY:
    	    		{
    	    	    alt76 = 5;
    	    	    }
    	    	    break;
    	    	case SEVENTY:
    	    		{
    	    	    alt76 = 6;
    	    	    }
    	    	    break;
    	    	case EIGHTY:
    	    		{
    	    	    alt76 = 7;
    	    	    }
    	    	    break;
    	    	case NINETY:
    	    		{
    	    	    alt76 = 8;
    	    	    }
    	    	    break;
    			// A token outside twenty to ninety ends the rule with NoViableAltException,
    			// reported below, and the method returns 0.
    			default:
    			    NoViableAltException nvae_d76s0 =
    			        new NoViableAltException("", 136, 0, input, 1);
    	
    			    throw nvae_d76s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    switch (alt76) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,TWENTY,Follow._TWENTY_in_cardinal_decile4040); 
    	            	number = 20;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,THIRTY,Follow._THIRTY_in_cardinal_decile4047); 
    	            	number = 30;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,FORTY,Follow._FORTY_in_cardinal_decile4054); 
    	            	number = 40;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,FIFTY,Follow._FIFTY_in_cardinal_decile4061); 
    	            	number = 50;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,SIXTY,Follow._SIXTY_in_cardinal_decile4068); 
    	            	number = 60;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,SEVENTY,Follow._SEVENTY_in_cardinal_decile4075); 
    	            	number = 70;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,EIGHTY,Follow._EIGHTY_in_cardinal_decile4082); 
    	            	number = 80;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,NINETY,Follow._NINETY_in_cardinal_decile4089); 
    	            	number = 90;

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
        // Every accepted word gives a multiple of ten between 20 and 90, so 0 always marks
        // failure.
        return number;
	}

	/// <summary>
	/// Maps the cardinal words one to nine to 1 to 9, using the same predict-then-match steps as
	/// the other word rules. Zero has no alternative, so a returned 0 can only mean that the rule
	/// failed.
	/// </summary>
	[GrammarRule("one_digit_cardinal")]
	private int one_digit_cardinal()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    int alt77 = 9;
    	    try 
    	    {
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case ONE:
    	    		{
    	    	    alt77 = 1;
    	    	    }
    	    	    break;
    	    	case TWO:
    	    		{
    	    	    alt77 = 2;
    	    	    }
    	    	    break;
    	    	case THREE:
    	    		{
    	    	    alt77 = 3;
    	    	    }
    	    	    break;
    	    	case FOUR:
    	    		{
    	    	    alt77 = 4;
    	    	    }
    	    	    break;
    	    	case FIVE:
    	    		{
    	    	    alt77 = 5;
    	    	    }
    	    	    break;
    	    	case SIX:
    	    		{
    	    	    alt77 = 6;
    	    	    }
    	    	    break;
    	    	case SEVEN:
    	    		{
    	    	    alt77 = 7;
    	    	    }
    	    	    break;
    	    	case EIGHT:
    	    		{
    	    	    alt77 = 8;
    	    	    }
    	    	    break;
    	    	case NINE:
    	    		{
    	    	    alt77 = 9;
    	    	    }
    	    	    break;
    			// Any token other than one to nine ends the rule here; the catch below reports the
    			// error and the method returns 0.
    			default:
    			    NoViableAltException nvae_d77s0 =
    			        new NoViableAltException("", 137, 0, input, 1);
    	
    			    throw nvae_d77s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    switch (alt77) 
    	    {
    	        case 1 :
    	            {
    	            	Match(input,ONE,Follow._ONE_in_one_digit_cardinal4106); 
    	            	number = 1;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,TWO,Follow._TWO_in_one_digit_cardinal4113); 
    	            	number = 2;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,THREE,Follow._THREE_in_one_digit_cardinal4120); 
    	            	number = 3;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,FOUR,Follow._FOUR_in_one_digit_cardinal4127); 
    	            	number = 4;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,FIVE,Follow._FIVE_in_one_digit_cardinal4134); 
    	            	number = 5;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,SIX,Follow._SIX_in_one_digit_cardinal4141); 
    	            	number = 6;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,SEVEN,Follow._SEVEN_in_one_digit_cardinal4148); 
    	            	number = 7;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,EIGHT,Follow._EIGHT_in_one_digit_cardinal4155); 
    	            	number = 8;

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	Match(input,NINE,Follow._NINE_in_one_digit_cardinal4162); 
    	            	number = 9;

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
        // Returns 1 to 9 when a word matched, otherwise 0 after error recovery.
        return number;
	}

	/// <summary>
	/// Maps decade words from "tens" to "nineties" to the first year-of-decade value, so TWENTIES
	/// gives 20 and NINETIES gives 90. It returns only the tens part; no century is added here.
	/// </summary>
	[GrammarRule("tens_decade")]
	private int tens_decade()
	{
		
		int number = 0;
		
		
		try 
    	{
    	    int alt78 = 9;
    	    try 
    	    {
    	    	switch ( input.LA(1) ) 
    	    	{
    	    	case TENS:
    	    		{
    	    	    alt78 = 1;
    	    	    }
    	    	    break;
    	    	case TWENTIES:
    	    		{
    	    	    alt78 = 2;
    	    	    }
    	    	    break;
    	    	case THIRTIES:
    	    		{
    	    	    alt78 = 3;
    	    	    }
    	    	    break;
    	    	case FORTIES:
    	    		{
    	    	    alt78 = 4;
    	    	    }
    	    	    break;
    	    	case FIFTIES:
    	    		{
    	    	    alt78 = 5;
    	    	    }
    	    	    break;
    	    	case SIXTIES:
    	    		{
    	    	    alt78 = 6;
    	    	    }
    	    	    break;
    	    	case SEVENTIES:
    	    		{
    	    	    alt78 = 7;
    	    	    }
    	    	    break;
    	    	case EIGHTIES:
    	    		{
    	    	    alt78 = 8;
    	    	    }
    	    	    break;
    	    	case NINETIES:
    	    		{
    	    	    alt78 = 9;
    	    	    }
    	    	    break;
    			default:
    			    NoViableAltException nvae_d78s0 =
    			        new NoViableAltException("", 138, 0, input, 1);
    	
    			    throw nvae_d78s0;
    	    	}
    	    
    	    }
    		finally 
    		{
    	    }
    	    switch (alt78) 
    	    {
    	        case 1 :
    	            {
    	            	// The TENS token counts as the decade starting at 10, in the same way as
    	            	// the other decade words.
    	            	Match(input,TENS,Follow._TENS_in_tens_decade4179); 
    	            	number = 10;

    	            }
    	            break;
    	        case 2 :
    	            {
    	            	Match(input,TWENTIES,Follow._TWENTIES_in_tens_decade4186); 
    	            	number = 20;

    	            }
    	            break;
    	        case 3 :
    	            {
    	            	Match(input,THIRTIES,Follow._THIRTIES_in_tens_decade4193); 
    	            	number = 30;

    	            }
    	            break;
    	        case 4 :
    	            {
    	            	Match(input,FORTIES,Follow._FORTIES_in_tens_decade4200); 
    	            	number = 40;

    	            }
    	            break;
    	        case 5 :
    	            {
    	            	Match(input,FIFTIES,Follow._FIFTIES_in_tens_decade4207); 
    	            	number = 50;

    	            }
    	            break;
    	        case 6 :
    	            {
    	            	Match(input,SIXTIES,Follow._SIXTIES_in_tens_decade4214); 
    	            	number = 60;

    	            }
    	            break;
    	        case 7 :
    	            {
    	            	Match(input,SEVENTIES,Follow._SEVENTIES_in_tens_decade4221); 
    	            	number = 70;

    	            }
    	            break;
    	        case 8 :
    	            {
    	            	Match(input,EIGHTIES,Follow._EIGHTIES_in_tens_decade4228); 
    	            	number = 80;

    	            }
    	            break;
    	        case 9 :
    	            {
    	            	Match(input,NINETIES,Follow._NINETIES_in_tens_decade4235); 
    	            	number = 90;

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
        // Decade words give 10 to 90 in steps of ten; 0 shows that the next token was not a decade
        // word.
        return number;
	}

	/// <summary>
	/// Accepts and consumes one weekday token in either its short or its full form, and returns no
	/// value, so this rule does not record which day was read. A non-weekday token is reported and
	/// skipped over through error recovery.
	/// </summary>
	[GrammarRule("day_of_week")]
	private void day_of_week()
	{
		
		try 
    	{
    	    {
    	    	// Each range test covers every token type from a day's short form up to its full
    	    	// name, so the check depends on each day's token types being numbered
    	    	// contiguously; reordering the token types would change which tokens are accepted.
    	    	if ((input.LA(1) >= FRI && input.LA(1) <= FRIDAY) || (input.LA(1) >= MON && input.LA(1) <= MONDAY) || (input.LA(1) >= SAT && input.LA(1) <= SATURDAY) || (input.LA(1) >= SUN && input.LA(1) <= SUNDAY) || (input.LA(1) >= THU && input.LA(1) <= THURSDAY) || (input.LA(1) >= TUE && input.LA(1) <= TUESDAY) || (input.LA(1) >= WED && input.LA(1) <= WEDNESDAY))
    	    	{
    	    	    // Only one token is consumed, so a weekday written as more than one token is
    	    	    // not covered by this rule.
    	    	    input.Consume();
    	    	    state.errorRecovery = false;
    	    	}
    	    	else 
    	    	{
    	    	    // Raised when the lookahead falls in none of the seven ranges; it is handled
    	    	    // by the catch below rather than passed to the caller.
    	    	    throw new MismatchedSetException(null, input);
    	    	}

    	    }

    	}

    	catch (RecognitionException re) 
    	{
    		// The error is only reported and recovered from, so the caller continues parsing and
    		// cannot tell from the return that no weekday was read.
    		ReportError(re);
    		Recover(input,re);
    	}

    	finally 
    	{
        }
        // The rule has no return value; success or failure shows only in the stream position and
        // in the reported errors.
        return;
	}
}
}
