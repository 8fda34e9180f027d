/*
 * Turns English number words, comma-grouped digit tokens and weekday names into values for a
 * date-reference parser. Each rule looks at the next token with input.LA(1) and picks an
 * alternative from that one token. It then consumes the token through Match or Consume and sets a
 * fixed int or long result. All rules share the parser's token stream and recognition state, so
 * each one leaves the stream just past what it matched. A RecognitionException is caught inside
 * the rule, reported and recovered from, so callers get the default 0, or nothing from
 * day_of_week, instead of an exception.
 */
namespace  Sytato.DataTypes.Date 
{
using System;
using System.Collections;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;

using Antlr.Runtime.Tree;
using RewriteRuleITokenStream = Antlr.Runtime.Tree.RewriteRuleTokenStream;

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    #region Rules

    // $ANTLR start "separated_number"
    // Options//DateReferenceGrammarEnUs.g:9159:1: separated_number returns [long value] : (t= ONE_DIGIT_NUMBER |t= TWO_DIGIT_NUMBER |t= THREE_DIGIT_NUMBER ) (t= COMMA t= THREE_DIGIT_NUMBER )+ ;
    [GrammarRule("separated_number")]
    private long separated_number()
    {
        // Starts at 0 and stays 0 if a RecognitionException is caught before the final parse, so a
        // rule that fails returns 0 to its caller.
        long value = 0;
        // Holds the leading digit-group token. It is read with LT(1) before Consume, because after
        // Consume LT(1) would point at the next token and the leading text would be lost.
        IToken t = null;
        // Receives each trailing three-digit token that Match returns; its text, not the comma's,
        // is what gets appended.
        IToken t2 = null;


        // Collects only digit text, because commas are matched but never appended. For example,
        // the tokens "1", ",", "234", ",", "567" build "1234567".
        System.Text.StringBuilder separatedNumber = new System.Text.StringBuilder();

        // Any recognition failure in here jumps to the catch and skips the final parse, so partial
        // digits already in separatedNumber are discarded.
        try
        {
            // Options//DateReferenceGrammarEnUs.g:9159:38: ( (t= ONE_DIGIT_NUMBER |t= TWO_DIGIT_NUMBER |t= THREE_DIGIT_NUMBER ) (t= COMMA t= THREE_DIGIT_NUMBER )+ )
            // Options//DateReferenceGrammarEnUs.g:9160:1: (t= ONE_DIGIT_NUMBER |t= TWO_DIGIT_NUMBER |t= THREE_DIGIT_NUMBER ) (t= COMMA t= THREE_DIGIT_NUMBER )+
            {
            	// Peeks at the token object, not just its type, so its Text can still be read
            	// after Consume moves past it.
            	t = input.LT(1);
            	// The leading group may be any of three digit-token types, tested as one set. Any
            	// other token, including a leading COMMA, fails here.
            	if (input.LA(1) == ONE_DIGIT_NUMBER || input.LA(1) == THREE_DIGIT_NUMBER || input.LA(1) == TWO_DIGIT_NUMBER) 
            	{
            	    // Consume advances without the follow-set recovery that Match does, since the
            	    // type has just been checked.
            	    input.Consume();
            	    // Clearing errorRecovery after a good token lets the parser report the next
            	    // mismatch, instead of treating it as part of an earlier error.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // Thrown for any token outside the three-member set and caught below, so the
            	    // rule returns 0 without consuming anything itself.
            	    MismatchedSetException mse = new MismatchedSetException(null, input);
            	    throw mse;
            	}
            	
            	// The leading group is appended first, so it forms the most significant digits of
            	// the result.
            	separatedNumber.Append(t.Text);
            	// Options//DateReferenceGrammarEnUs.g:9161:3: (t= COMMA t= THREE_DIGIT_NUMBER )+
            	int cnt59 = 0;
            	// Implements the one-or-more (COMMA THREE_DIGIT_NUMBER) loop. cnt59 counts
            	// completed groups so the loop can tell the required first group from optional
            	// later ones.
            	do 
            	{
            	    // Defaults to 2, the exit choice. Only a COMMA in the lookahead selects
            	    // another group.
            	    int alt59 = 2;
            	    // A single token of lookahead decides whether another group follows.
            	    int LA59_0 = input.LA(1);
            	    
            	    // A comma commits to a group. "12," followed by anything other than a
            	    // THREE_DIGIT_NUMBER fails in Match; the number is not cut off at "12".
            	    if ( (LA59_0 == COMMA) )
            	    {
            	        alt59 = 1;
            	    }
            	    
            	
            	    // Alternative 1 reads one more comma-and-group pair. Alternative 2 means no
            	    // comma follows.
            	    if (alt59 == 1) 
            		{
            		    // Options//DateReferenceGrammarEnUs.g:9161:4: t= COMMA t= THREE_DIGIT_NUMBER
            		    Match(input,COMMA,Follow._COMMA_in_separated_number3708); 
            		    // Only a THREE_DIGIT_NUMBER token may follow the comma; any other token
            		    // type makes Match fail and leads to the catch below.
            		    t2 = (IToken)Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_separated_number3714); 
            		    // Appending t2 rather than the comma token keeps separators out of the
            		    // string, so the parse below sees plain digits.
            		    separatedNumber.Append(t2.Text);
            		}
            		else
            		{
            		    // Leaving is allowed only after at least one group. A lone leading group
            		    // such as "42" with no comma does not satisfy this rule.
            		    if ( cnt59 >= 1 ) break;
            	            // Raised when the one-or-more loop matched zero times. It is caught
            	            // below like any other recognition error, and the rule returns 0.
            	            EarlyExitException eee =
            	                new EarlyExitException(132, input);
            	            throw eee;
            		}
            		// Counted only after a whole comma-and-group pair has matched, so a failed
            		// pair never counts toward the minimum of one.
            		cnt59++;
            	} while (true);
            	
            	
            	// Parses the comma-free digit string under the invariant culture. The bool result
            	// is not checked. When parsing fails, value is set to 0 and that 0 is returned;
            	// for example "9,223,372,036,854,775,808" builds 9223372036854775808, one past
            	// Int64.MaxValue.
            	Int64.TryParse(separatedNumber.ToString(), System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
            
            
            }

        }
        catch (RecognitionException re) 
    	{
            // The error is handled here and not passed up as an exception, so the calling rule
            // carries on with whatever value this rule returns.
            ReportError(re);
            // Recover resynchronizes the token stream so parsing can go on after a malformed
            // number.
            Recover(input, re);
    	}
        finally 
    	{
        }
        // The parsed number, or 0 after a recognition error or a failed parse.
        return value;
    }
    // $ANTLR end "separated_number"


    // $ANTLR start "one_digit_ordinal"
    // Options//DateReferenceGrammarEnUs.g:9165:1: one_digit_ordinal returns [int value] : ( FIRST | LST | SECOND | THIRD | FOURTH | FIFTH | SIXTH | SEVENTH | EIGHTH | NINTH );
    [GrammarRule("one_digit_ordinal")]
    private int one_digit_ordinal()
    {
        // 0 is returned only on error; every successful alternative gives a value from 1 to 9.
        int value = 0;
        // Same two-step shape as the other word rules: the first switch maps the lookahead to an
        // alternative number, and the second matches that token and sets value.
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9165:38: ( FIRST | LST | SECOND | THIRD | FOURTH | FIFTH | SIXTH | SEVENTH | EIGHTH | NINTH )
            int alt60 = 10;
            // Decides from one token of lookahead without consuming it. The token is consumed
            // later by Match in the chosen case.
            switch ( input.LA(1) ) 
            {
            case FIRST:
            	{
                alt60 = 1;
                }
                break;
            // LST is a token type of its own, but its alternative gives the same value as FIRST.
            case LST:
            	{
                alt60 = 2;
                }
                break;
            case SECOND:
            	{
                alt60 = 3;
                }
                break;
            case THIRD:
            	{
                alt60 = 4;
                }
                break;
            case FOURTH:
            	{
                alt60 = 5;
                }
                break;
            case FIFTH:
            	{
                alt60 = 6;
                }
                break;
            case SIXTH:
            	{
                alt60 = 7;
                }
                break;
            case SEVENTH:
            	{
                alt60 = 8;
                }
                break;
            case EIGHTH:
            	{
                alt60 = 9;
                }
                break;
            case NINTH:
            	{
                alt60 = 10;
                }
                break;
            	// Any token outside the ten listed types ends up here. The exception is caught
            	// below, so the rule returns 0 and consumes nothing itself.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 133, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // Each case re-matches the token type that selected it. From case 2 on, value is the
            // alternative number minus one; for example, case 10 (NINTH) gives 9. Case 1 (FIRST)
            // is the exception and gives 1.
            switch (alt60) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9166:3: FIRST
                    {
                    	// Match consumes the token. The Follow set passed with it is what the
                    	// runtime uses to resynchronize if the token does not match.
                    	Match(input,FIRST,Follow._FIRST_in_one_digit_ordinal3738); 
                    	value = 1;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9167:5: LST
                    {
                    	Match(input,LST,Follow._LST_in_one_digit_ordinal3745); 
                    	// Shares the value 1 with FIRST, so callers cannot tell which of the two
                    	// tokens was read.
                    	value = 1;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9168:5: SECOND
                    {
                    	Match(input,SECOND,Follow._SECOND_in_one_digit_ordinal3752); 
                    	value = 2;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9169:5: THIRD
                    {
                    	Match(input,THIRD,Follow._THIRD_in_one_digit_ordinal3759); 
                    	value = 3;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9170:5: FOURTH
                    {
                    	Match(input,FOURTH,Follow._FOURTH_in_one_digit_ordinal3766); 
                    	value = 4;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9171:5: FIFTH
                    {
                    	Match(input,FIFTH,Follow._FIFTH_in_one_digit_ordinal3773); 
                    	value = 5;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9172:5: SIXTH
                    {
                    	Match(input,SIXTH,Follow._SIXTH_in_one_digit_ordinal3780); 
                    	value = 6;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9173:5: SEVENTH
                    {
                    	Match(input,SEVENTH,Follow._SEVENTH_in_one_digit_ordinal3787); 
                    	value = 7;
                    
                    }
                    break;
                case 9 :
                    // Options//DateReferenceGrammarEnUs.g:9174:5: EIGHTH
                    {
                    	Match(input,EIGHTH,Follow._EIGHTH_in_one_digit_ordinal3794); 
                    	value = 8;
                    
                    }
                    break;
                case 10 :
                    // Options//DateReferenceGrammarEnUs.g:9175:5: NINTH
                    {
                    	Match(input,NINTH,Follow._NINTH_in_one_digit_ordinal3801); 
                    	value = 9;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Handled in place like the other rules, so a bad ordinal gives its caller 0 and no
            // exception.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 1 to 9 on success, 0 after an error.
        return value;
    }
    // $ANTLR end "one_digit_ordinal"


    // $ANTLR start "two_digit_ordinal"
    // Options//DateReferenceGrammarEnUs.g:9179:1: two_digit_ordinal returns [int value] : ( TENTH | ELEVENTH | TWELFTH | THIRTEENTH | FOURTEENTH | FIFTEENTH | SIXTEENTH | SEVENTEENTH | EIGHTEENTH | NINTEENTH | NINETEENTH | TWENTIETH | THIRTIETH | FOURTIETH | FIFTIETH | SIXTIETH | SEVENTIETH | EIGHTIETH | NINETIETH );
    [GrammarRule("two_digit_ordinal")]
    private int two_digit_ordinal()
    {
        // 0 only on error. A success gives 10 to 19 or a multiple of ten from 20 to 90.
        int value = 0;
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9180:5: ( TENTH | ELEVENTH | TWELFTH | THIRTEENTH | FOURTEENTH | FIFTEENTH | SIXTEENTH | SEVENTEENTH | EIGHTEENTH | NINTEENTH | NINETEENTH | TWENTIETH | THIRTIETH | FOURTIETH | FIFTIETH | SIXTIETH | SEVENTIETH | EIGHTIETH | NINETIETH )
            int alt61 = 19;
            // Nineteen alternatives are chosen from one token of lookahead; the value mapping is
            // in the second switch.
            switch ( input.LA(1) ) 
            {
            case TENTH:
            	{
                alt61 = 1;
                }
                break;
            case ELEVENTH:
            	{
                alt61 = 2;
                }
                break;
            case TWELFTH:
            	{
                alt61 = 3;
                }
                break;
            case THIRTEENTH:
            	{
                alt61 = 4;
                }
                break;
            case FOURTEENTH:
            	{
                alt61 = 5;
                }
                break;
            case FIFTEENTH:
            	{
                alt61 = 6;
                }
                break;
            case SIXTEENTH:
            	{
                alt61 = 7;
                }
                break;
            case SEVENTEENTH:
            	{
                alt61 = 8;
                }
                break;
            case EIGHTEENTH:
            	{
                alt61 = 9;
                }
                break;
            // NINTEENTH and the NINETEENTH case below are separate token types that both resolve
            // to 19.
            case NINTEENTH:
            	{
                alt61 = 10;
                }
                break;
            case NINETEENTH:
            	{
                alt61 = 11;
                }
                break;
            case TWENTIETH:
            	{
                alt61 = 12;
                }
                break;
            case THIRTIETH:
            	{
                alt61 = 13;
                }
                break;
            case FOURTIETH:
            	{
                alt61 = 14;
                }
                break;
            case FIFTIETH:
            	{
                alt61 = 15;
                }
                break;
            case SIXTIETH:
            	{
                alt61 = 16;
                }
                break;
            case SEVENTIETH:
            	{
                alt61 = 17;
                }
                break;
            case EIGHTIETH:
            	{
                alt61 = 18;
                }
                break;
            case NINETIETH:
            	{
                alt61 = 19;
                }
                break;
            	// Any other token, including a one-digit ordinal, fails here, and the rule returns
            	// 0.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 134, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // Cases 1 to 10 give 9 plus the alternative number; for example, case 4 (THIRTEENTH)
            // gives 13. Case 11 repeats 19. Cases 12 to 19 give (alternative minus 10) times 10;
            // for example, case 14 (FOURTIETH) gives 40.
            switch (alt61) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9180:7: TENTH
                    {
                    	Match(input,TENTH,Follow._TENTH_in_two_digit_ordinal3817); 
                    	value = 10;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9181:7: ELEVENTH
                    {
                    	Match(input,ELEVENTH,Follow._ELEVENTH_in_two_digit_ordinal3824); 
                    	value = 11;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9182:7: TWELFTH
                    {
                    	Match(input,TWELFTH,Follow._TWELFTH_in_two_digit_ordinal3831); 
                    	value = 12;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9183:7: THIRTEENTH
                    {
                    	Match(input,THIRTEENTH,Follow._THIRTEENTH_in_two_digit_ordinal3838); 
                    	value = 13;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9184:7: FOURTEENTH
                    {
                    	Match(input,FOURTEENTH,Follow._FOURTEENTH_in_two_digit_ordinal3845); 
                    	value = 14;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9185:7: FIFTEENTH
                    {
                    	Match(input,FIFTEENTH,Follow._FIFTEENTH_in_two_digit_ordinal3852); 
                    	value = 15;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9186:7: SIXTEENTH
                    {
                    	Match(input,SIXTEENTH,Follow._SIXTEENTH_in_two_digit_ordinal3859); 
                    	value = 16;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9187:7: SEVENTEENTH
                    {
                    	Match(input,SEVENTEENTH,Follow._SEVENTEENTH_in_two_digit_ordinal3866); 
                    	value = 17;
                    
                    }
                    break;
                case 9 :
                    // Options//DateReferenceGrammarEnUs.g:9188:7: EIGHTEENTH
                    {
                    	Match(input,EIGHTEENTH,Follow._EIGHTEENTH_in_two_digit_ordinal3873); 
                    	value = 18;
                    
                    }
                    break;
                case 10 :
                    // Options//DateReferenceGrammarEnUs.g:9189:7: NINTEENTH
                    {
                    	Match(input,NINTEENTH,Follow._NINTEENTH_in_two_digit_ordinal3880); 
                    	value = 19;
                    
                    }
                    break;
                case 11 :
                    // Options//DateReferenceGrammarEnUs.g:9190:7: NINETEENTH
                    {
                    	Match(input,NINETEENTH,Follow._NINETEENTH_in_two_digit_ordinal3887); 
                    	// Same value as case 10, so either token type yields 19.
                    	value = 19;
                    
                    }
                    break;
                case 12 :
                    // Options//DateReferenceGrammarEnUs.g:9191:7: TWENTIETH
                    {
                    	Match(input,TWENTIETH,Follow._TWENTIETH_in_two_digit_ordinal3894); 
                    	// From here on only round tens from 20 upward are produced; this rule
                    	// returns no value between them such as 21.
                    	value = 20;
                    
                    }
                    break;
                case 13 :
                    // Options//DateReferenceGrammarEnUs.g:9192:7: THIRTIETH
                    {
                    	Match(input,THIRTIETH,Follow._THIRTIETH_in_two_digit_ordinal3901); 
                    	value = 30;
                    
                    }
                    break;
                case 14 :
                    // Options//DateReferenceGrammarEnUs.g:9193:7: FOURTIETH
                    {
                    	Match(input,FOURTIETH,Follow._FOURTIETH_in_two_digit_ordinal3908); 
                    	value = 40;
                    
                    }
                    break;
                case 15 :
                    // Options//DateReferenceGrammarEnUs.g:9194:7: FIFTIETH
                    {
                    	Match(input,FIFTIETH,Follow._FIFTIETH_in_two_digit_ordinal3915); 
                    	value = 50;
                    
                    }
                    break;
                case 16 :
                    // Options//DateReferenceGrammarEnUs.g:9195:7: SIXTIETH
                    {
                    	Match(input,SIXTIETH,Follow._SIXTIETH_in_two_digit_ordinal3922); 
                    	value = 60;
                    
                    }
                    break;
                case 17 :
                    // Options//DateReferenceGrammarEnUs.g:9196:7: SEVENTIETH
                    {
                    	Match(input,SEVENTIETH,Follow._SEVENTIETH_in_two_digit_ordinal3929); 
                    	value = 70;
                    
                    }
                    break;
                case 18 :
                    // Options//DateReferenceGrammarEnUs.g:9197:7: EIGHTIETH
                    {
                    	Match(input,EIGHTIETH,Follow._EIGHTIETH_in_two_digit_ordinal3936); 
                    	value = 80;
                    
                    }
                    break;
                case 19 :
                    // Options//DateReferenceGrammarEnUs.g:9198:7: NINETIETH
                    {
                    	Match(input,NINETIETH,Follow._NINETIETH_in_two_digit_ordinal3943); 
                    	value = 90;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // On a mismatch the error is reported and the stream recovered, leaving value at 0.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 10 to 19, a round ten from 20 to 90, or 0 after an error.
        return value;
    }
    // $ANTLR end "two_digit_ordinal"


    // $ANTLR start "tens_cardinal"
    // Options//DateReferenceGrammarEnUs.g:9200:1: tens_cardinal returns [int value] : ( TEN | ELEVEN | TWELVE | THIRTEEN | FOURTEEN | FIFTEEN | SIXTEEN | SEVENTEEN | EIGHTEEN | NINETEEN );
    [GrammarRule("tens_cardinal")]
    private int tens_cardinal()
    {
        // 0 only on error. A success gives 10 to 19.
        int value = 0;
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9201:5: ( TEN | ELEVEN | TWELVE | THIRTEEN | FOURTEEN | FIFTEEN | SIXTEEN | SEVENTEEN | EIGHTEEN | NINETEEN )
            int alt62 = 10;
            // Selects among the ten teen words from one token of lookahead.
            switch ( input.LA(1) ) 
            {
            case TEN:
            	{
                alt62 = 1;
                }
                break;
            case ELEVEN:
            	{
                alt62 = 2;
                }
                break;
            case TWELVE:
            	{
                alt62 = 3;
                }
                break;
            case THIRTEEN:
            	{
                alt62 = 4;
                }
                break;
            case FOURTEEN:
            	{
                alt62 = 5;
                }
                break;
            case FIFTEEN:
            	{
                alt62 = 6;
                }
                break;
            case SIXTEEN:
            	{
                alt62 = 7;
                }
                break;
            case SEVENTEEN:
            	{
                alt62 = 8;
                }
                break;
            case EIGHTEEN:
            	{
                alt62 = 9;
                }
                break;
            case NINETEEN:
            	{
                alt62 = 10;
                }
                break;
            	// Any other token fails here, and the rule returns 0 having consumed nothing
            	// itself.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 135, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // value is 9 plus the alternative number: case 1 (TEN) gives 10 and case 10 (NINETEEN)
            // gives 19.
            switch (alt62) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9201:7: TEN
                    {
                    	Match(input,TEN,Follow._TEN_in_tens_cardinal3960); 
                    	value = 10;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9202:7: ELEVEN
                    {
                    	Match(input,ELEVEN,Follow._ELEVEN_in_tens_cardinal3967); 
                    	value = 11;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9203:7: TWELVE
                    {
                    	Match(input,TWELVE,Follow._TWELVE_in_tens_cardinal3974); 
                    	value = 12;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9204:7: THIRTEEN
                    {
                    	Match(input,THIRTEEN,Follow._THIRTEEN_in_tens_cardinal3981); 
                    	value = 13;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9205:7: FOURTEEN
                    {
                    	Match(input,FOURTEEN,Follow._FOURTEEN_in_tens_cardinal3988); 
                    	value = 14;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9206:7: FIFTEEN
                    {
                    	Match(input,FIFTEEN,Follow._FIFTEEN_in_tens_cardinal3995); 
                    	value = 15;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9207:7: SIXTEEN
                    {
                    	Match(input,SIXTEEN,Follow._SIXTEEN_in_tens_cardinal4002); 
                    	value = 16;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9208:7: SEVENTEEN
                    {
                    	Match(input,SEVENTEEN,Follow._SEVENTEEN_in_tens_cardinal4009); 
                    	value = 17;
                    
                    }
                    break;
                case 9 :
                    // Options//DateReferenceGrammarEnUs.g:9209:7: EIGHTEEN
                    {
                    	Match(input,EIGHTEEN,Follow._EIGHTEEN_in_tens_cardinal4016); 
                    	value = 18;
                    
                    }
                    break;
                case 10 :
                    // Options//DateReferenceGrammarEnUs.g:9210:7: NINETEEN
                    {
                    	Match(input,NINETEEN,Follow._NINETEEN_in_tens_cardinal4023); 
                    	value = 19;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Reported and recovered here, so callers see 0 and no exception for a bad teen word.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 10 to 19, or 0 after an error.
        return value;
    }
    // $ANTLR end "tens_cardinal"


    // $ANTLR start "cardinal_decile"
    // Options//DateReferenceGrammarEnUs.g:9212:1: cardinal_decile returns [int value] : ( TWENTY | THIRTY | FORTY | FIFTY | SIXTY | SEVENTY | EIGHTY | NINETY );
    [GrammarRule("cardinal_decile")]
    private int cardinal_decile()
    {
        // 0 only on error. A success gives a multiple of ten from 20 to 90.
        int value = 0;
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9213:5: ( TWENTY | THIRTY | FORTY | FIFTY | SIXTY | SEVENTY | EIGHTY | NINETY )
            int alt63 = 8;
            // Eight decile words are told apart from one token of lookahead.
            switch ( input.LA(1) ) 
            {
            case TWENTY:
            	{
                alt63 = 1;
                }
                break;
            case THIRTY:
            	{
                alt63 = 2;
                }
                break;
            case FORTY:
            	{
                alt63 = 3;
                }
                break;
            case FIFTY:
            	{
                alt63 = 4;
                }
                break;
            case SIXTY:
            	{
                alt63 = 5;
                }
                break;
            case SEVENTY:
            	{
                alt63 = 6;
                }
                break;
            case EIGHTY:
            	{
                alt63 = 7;
                }
                break;
            case NINETY:
            	{
                alt63 = 8;
                }
                break;
            	// TEN is not in this set, so the lowest value this rule gives is 20.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 136, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // value is (alternative number plus 1) times 10: case 1 (TWENTY) gives 20 and case 8
            // (NINETY) gives 90.
            switch (alt63) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9213:7: TWENTY
                    {
                    	Match(input,TWENTY,Follow._TWENTY_in_cardinal_decile4040); 
                    	value = 20;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9214:7: THIRTY
                    {
                    	Match(input,THIRTY,Follow._THIRTY_in_cardinal_decile4047); 
                    	value = 30;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9215:7: FORTY
                    {
                    	Match(input,FORTY,Follow._FORTY_in_cardinal_decile4054); 
                    	value = 40;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9216:7: FIFTY
                    {
                    	Match(input,FIFTY,Follow._FIFTY_in_cardinal_decile4061); 
                    	value = 50;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9217:7: SIXTY
                    {
                    	Match(input,SIXTY,Follow._SIXTY_in_cardinal_decile4068); 
                    	value = 60;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9218:7: SEVENTY
                    {
                    	Match(input,SEVENTY,Follow._SEVENTY_in_cardinal_decile4075); 
                    	value = 70;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9219:7: EIGHTY
                    {
                    	Match(input,EIGHTY,Follow._EIGHTY_in_cardinal_decile4082); 
                    	value = 80;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9220:7: NINETY
                    {
                    	Match(input,NINETY,Follow._NINETY_in_cardinal_decile4089); 
                    	value = 90;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // A mismatch is reported and recovered from, so the rule falls through to return 0.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 20 to 90 in steps of ten, or 0 after an error.
        return value;
    }
    // $ANTLR end "cardinal_decile"


    // $ANTLR start "one_digit_cardinal"
    // Options//DateReferenceGrammarEnUs.g:9222:1: one_digit_cardinal returns [int value] : ( ONE | TWO | THREE | FOUR | FIVE | SIX | SEVEN | EIGHT | NINE );
    [GrammarRule("one_digit_cardinal")]
    private int one_digit_cardinal()
    {
        // No token here maps to zero, so a returned 0 can only come from a caught error.
        int value = 0;
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9223:5: ( ONE | TWO | THREE | FOUR | FIVE | SIX | SEVEN | EIGHT | NINE )
            int alt64 = 9;
            // Chooses among nine number words from one token of lookahead.
            switch ( input.LA(1) ) 
            {
            case ONE:
            	{
                alt64 = 1;
                }
                break;
            case TWO:
            	{
                alt64 = 2;
                }
                break;
            case THREE:
            	{
                alt64 = 3;
                }
                break;
            case FOUR:
            	{
                alt64 = 4;
                }
                break;
            case FIVE:
            	{
                alt64 = 5;
                }
                break;
            case SIX:
            	{
                alt64 = 6;
                }
                break;
            case SEVEN:
            	{
                alt64 = 7;
                }
                break;
            case EIGHT:
            	{
                alt64 = 8;
                }
                break;
            case NINE:
            	{
                alt64 = 9;
                }
                break;
            	// Any token other than ONE through NINE ends here and becomes a 0 result.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 137, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // value equals the alternative number: case 1 (ONE) gives 1 and case 9 (NINE) gives 9.
            switch (alt64) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9223:7: ONE
                    {
                    	Match(input,ONE,Follow._ONE_in_one_digit_cardinal4106); 
                    	value = 1;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9224:7: TWO
                    {
                    	Match(input,TWO,Follow._TWO_in_one_digit_cardinal4113); 
                    	value = 2;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9225:7: THREE
                    {
                    	Match(input,THREE,Follow._THREE_in_one_digit_cardinal4120); 
                    	value = 3;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9226:7: FOUR
                    {
                    	Match(input,FOUR,Follow._FOUR_in_one_digit_cardinal4127); 
                    	value = 4;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9227:7: FIVE
                    {
                    	Match(input,FIVE,Follow._FIVE_in_one_digit_cardinal4134); 
                    	value = 5;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9228:7: SIX
                    {
                    	Match(input,SIX,Follow._SIX_in_one_digit_cardinal4141); 
                    	value = 6;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9229:7: SEVEN
                    {
                    	Match(input,SEVEN,Follow._SEVEN_in_one_digit_cardinal4148); 
                    	value = 7;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9230:7: EIGHT
                    {
                    	Match(input,EIGHT,Follow._EIGHT_in_one_digit_cardinal4155); 
                    	value = 8;
                    
                    }
                    break;
                case 9 :
                    // Options//DateReferenceGrammarEnUs.g:9231:7: NINE
                    {
                    	Match(input,NINE,Follow._NINE_in_one_digit_cardinal4162); 
                    	value = 9;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Handled in place, like the other rules in this file.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 1 to 9, or 0 after an error.
        return value;
    }
    // $ANTLR end "one_digit_cardinal"


    // $ANTLR start "tens_decade"
    // Options//DateReferenceGrammarEnUs.g:9233:1: tens_decade returns [int value] : ( TENS | TWENTIES | THIRTIES | FORTIES | FIFTIES | SIXTIES | SEVENTIES | EIGHTIES | NINETIES );
    [GrammarRule("tens_decade")]
    private int tens_decade()
    {
        // 0 only on error. A success gives a multiple of ten from 10 to 90.
        int value = 0;
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9234:5: ( TENS | TWENTIES | THIRTIES | FORTIES | FIFTIES | SIXTIES | SEVENTIES | EIGHTIES | NINETIES )
            int alt65 = 9;
            // Nine decade words are chosen from one token of lookahead.
            switch ( input.LA(1) ) 
            {
            // TENS yields 10, the same number TEN yields in tens_cardinal, though it is a
            // different token type.
            case TENS:
            	{
                alt65 = 1;
                }
                break;
            case TWENTIES:
            	{
                alt65 = 2;
                }
                break;
            case THIRTIES:
            	{
                alt65 = 3;
                }
                break;
            case FORTIES:
            	{
                alt65 = 4;
                }
                break;
            case FIFTIES:
            	{
                alt65 = 5;
                }
                break;
            case SIXTIES:
            	{
                alt65 = 6;
                }
                break;
            case SEVENTIES:
            	{
                alt65 = 7;
                }
                break;
            case EIGHTIES:
            	{
                alt65 = 8;
                }
                break;
            case NINETIES:
            	{
                alt65 = 9;
                }
                break;
            	// Any token outside the nine decade words fails here, and the rule returns 0.
            	default:
            	    NoViableAltException nvae =
            	        new NoViableAltException("", 138, 0, input, 1);
            	
            	    throw nvae;
            }
            
            // value is the alternative number times 10: case 1 (TENS) gives 10 and case 9
            // (NINETIES) gives 90.
            switch (alt65) 
            {
                case 1 :
                    // Options//DateReferenceGrammarEnUs.g:9235:3: TENS
                    {
                    	Match(input,TENS,Follow._TENS_in_tens_decade4179); 
                    	value = 10;
                    
                    }
                    break;
                case 2 :
                    // Options//DateReferenceGrammarEnUs.g:9236:5: TWENTIES
                    {
                    	Match(input,TWENTIES,Follow._TWENTIES_in_tens_decade4186); 
                    	value = 20;
                    
                    }
                    break;
                case 3 :
                    // Options//DateReferenceGrammarEnUs.g:9237:5: THIRTIES
                    {
                    	Match(input,THIRTIES,Follow._THIRTIES_in_tens_decade4193); 
                    	value = 30;
                    
                    }
                    break;
                case 4 :
                    // Options//DateReferenceGrammarEnUs.g:9238:5: FORTIES
                    {
                    	Match(input,FORTIES,Follow._FORTIES_in_tens_decade4200); 
                    	value = 40;
                    
                    }
                    break;
                case 5 :
                    // Options//DateReferenceGrammarEnUs.g:9239:5: FIFTIES
                    {
                    	Match(input,FIFTIES,Follow._FIFTIES_in_tens_decade4207); 
                    	value = 50;
                    
                    }
                    break;
                case 6 :
                    // Options//DateReferenceGrammarEnUs.g:9240:5: SIXTIES
                    {
                    	Match(input,SIXTIES,Follow._SIXTIES_in_tens_decade4214); 
                    	value = 60;
                    
                    }
                    break;
                case 7 :
                    // Options//DateReferenceGrammarEnUs.g:9241:5: SEVENTIES
                    {
                    	Match(input,SEVENTIES,Follow._SEVENTIES_in_tens_decade4221); 
                    	value = 70;
                    
                    }
                    break;
                case 8 :
                    // Options//DateReferenceGrammarEnUs.g:9242:5: EIGHTIES
                    {
                    	Match(input,EIGHTIES,Follow._EIGHTIES_in_tens_decade4228); 
                    	value = 80;
                    
                    }
                    break;
                case 9 :
                    // Options//DateReferenceGrammarEnUs.g:9243:5: NINETIES
                    {
                    	Match(input,NINETIES,Follow._NINETIES_in_tens_decade4235); 
                    	value = 90;
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Errors are reported and recovered here, so no exception reaches the caller.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
        // 10 to 90 in steps of ten, or 0 after an error.
        return value;
    }
    // $ANTLR end "tens_decade"


    // $ANTLR start "day_of_week"
    // Options//DateReferenceGrammarEnUs.g:9256:1: day_of_week : ( SUN | MON | TUE | WED | THU | FRI | SAT | SUNDAY | MONDAY | TUESDAY | WEDNESDAY | THURSDAY | FRIDAY | SATURDAY );
    [GrammarRule("day_of_week")]
    private void day_of_week()
    {
        // Only checks and consumes a weekday token. It returns no value, so callers learn nothing
        // about which day was read.
        try 
    	{
            // Options//DateReferenceGrammarEnUs.g:9257:3: ( SUN | MON | TUE | WED | THU | FRI | SAT | SUNDAY | MONDAY | TUESDAY | WEDNESDAY | THURSDAY | FRIDAY | SATURDAY )
            // Options//DateReferenceGrammarEnUs.g:
            {
            	// Fourteen token types are tested as seven inclusive ranges, each running from a
            	// short name to the matching full name, such as FRI to FRIDAY. Each range accepts
            	// every token type numbered from its lower bound to its upper bound.
            	if ( (input.LA(1) >= FRI && input.LA(1) <= FRIDAY) || (input.LA(1) >= MON && input.LA(1) <= MONDAY) || (input.LA(1) >= SAT && input.LA(1) <= SATURDAY) || (input.LA(1) >= SUN && input.LA(1) <= SUNDAY) || (input.LA(1) >= THU && input.LA(1) <= THURSDAY) || (input.LA(1) >= TUE && input.LA(1) <= TUESDAY) || (input.LA(1) >= WED && input.LA(1) <= WEDNESDAY) ) 
            	{
            	    // Consume is used instead of Match because the type has already been checked
            	    // against the ranges.
            	    input.Consume();
            	    // Leaves error-recovery mode after a good token, so the next mismatch is
            	    // reported.
            	    state.errorRecovery = false;
            	}
            	else 
            	{
            	    // Any token outside the seven ranges is rejected here and handled by the catch
            	    // below.
            	    MismatchedSetException mse = new MismatchedSetException(null, input);
            	    throw mse;
            	}
            
            
            }

        }
        catch (RecognitionException re) 
    	{
            // Reported and recovered here; the calling rule continues with the stream past the
            // recovery point.
            ReportError(re);
            Recover(input, re);
    	}
        finally 
    	{
        }
    }
    // $ANTLR end "day_of_week"
    #endregion Rules


}
}
