/*
 * Turns a run of tokens for a clock time into a DatePeriodPointTimeData: a bare number, a number
 * with a twelve-hour marker, hour:minute, or hour:minute:second, each of the colon forms
 * optionally followed by a marker. time peeks up to three tokens to choose between a bare number
 * and specific_time. specific_time peeks up to four tokens to pick one of its three shapes, and
 * calls twelve_hour_period for a 0 or 12 hour offset. All three rules share the parser's input
 * stream and follow stack, so each PushFollow is paired with a PopFollow around a sub-rule call.
 * Each rule catches RecognitionException, reports it, recovers, and returns whatever it had built
 * so far, which for the two time rules can be null.
 */
namespace Sytato.DataTypes.Date
{
using Antlr.Runtime;


internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    // $ANTLR start "time"
    [GrammarRule("time")]
    private DatePeriodPointTimeData time()
    {   
        // Stays null when prediction throws before an alternative runs, so callers of time must be
        // ready for a null result.
        DatePeriodPointTimeData time_ = null;

        DatePeriodPointTimeData specific_time1 = null;
    
    
        // Value of a bare hour number, kept as long until it is cast to int for the constructor.
        long  Number2 = 0;
        try{
            // Prediction result: 1 means specific_time and 2 means a bare number. Every path
            // through the switch below either sets it or throws.
            int alt2=2;
            // Prediction only peeks with LA and consumes nothing. The first token must be one of
            // the four number token kinds. Any other token throws NoViableAltException, which the
            // catch below reports before null is returned.
            switch ( input.LA(1) ) 
            {
            // For a one-digit number the second token decides. The same decision table repeats
            // unchanged for the two-digit, three-digit and long number kinds.
            case ONE_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                // A marker token, a LETTER_A or LETTER_P token, or a colon straight after the
                // number means a clock time, such as 7 followed by PM or 7 followed by COLON 30.
                case AM:
                case COLON:
                case LETTER_A:
                case LETTER_P:
                case PM:
                    {
                    alt2 = 1;
                    }
                    break;
                // End of input or a dash means the number stands alone as an hour, as with the 7
                // in 7-9.
                case EOF:
                case DASH:
                    {
                    alt2 = 2;
                    }
                    break;
                // Whitespace by itself does not settle the choice, so a third token is read.
                case WS:
                	{
                    int LA2_5 = input.LA(3);
                    
                    // After the space, a connective (AND, ON, UNTIL, a DASH, or a token numbered
                    // from TILL through TO) marks a bare hour, as in 7 followed by a space and TO.
                    // The TILL..TO test compares token type numbers, so it admits any token type
                    // numbered between those two.
                    if ( (LA2_5 == AND || LA2_5 == DASH || LA2_5 == ON || (LA2_5 >= TILL && LA2_5 <= TO) || LA2_5 == UNTIL) ) 
                    {
                        alt2 = 2;
                    }
                    else if ( (LA2_5 == AM || LA2_5 == LETTER_A || LA2_5 == LETTER_P || LA2_5 == PM) ) 
                    {
                        // A marker after the space, such as 7, a space, then PM, is handed to
                        // specific_time.
                        alt2 = 1;
                    }
                    else 
                    {
                        // No other third token has a valid reading here; the exception records the
                        // decision and state where prediction failed.
                        NoViableAltException nvae_d2s5 =
                            new NoViableAltException("", 58, 5, input, 3);
                    
                        throw nvae_d2s5;
                    }
                    }
                    break;
                // A second token outside the listed kinds cannot follow a number in a time, so
                // prediction fails at this state.
                default:
                    NoViableAltException nvae_d2s1 =
                        new NoViableAltException("", 58, 1, input, 2);
                
                    throw nvae_d2s1;
                }
                
                }
                break;
            // Two-digit numbers are routed exactly like one-digit ones, so 12 followed by COLON
            // splits from 12 followed by DASH the same way.
            case TWO_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case COLON:
                case LETTER_A:
                case LETTER_P:
                case PM:
                    {
                    alt2 = 1;
                    }
                    break;
                case EOF:
                case DASH:
                    {
                    alt2 = 2;
                    }
                    break;
                // As in the one-digit case, whitespace defers the choice to the third token.
                case WS:
                	{
                    int LA2_5 = input.LA(3);
                    
                    if ( (LA2_5 == AND || LA2_5 == DASH || LA2_5 == ON || (LA2_5 >= TILL && LA2_5 <= TO) || LA2_5 == UNTIL) ) 
                    {
                        alt2 = 2;
                    }
                    else if ( (LA2_5 == AM || LA2_5 == LETTER_A || LA2_5 == LETTER_P || LA2_5 == PM) ) 
                    {
                        alt2 = 1;
                    }
                    else 
                    {
                        // Same failure as in the one-digit case, raised with the same state for
                        // every number kind.
                        NoViableAltException nvae_d2s5 =
                            new NoViableAltException("", 58, 5, input, 3);
                    
                        throw nvae_d2s5;
                    }
                    }
                    break;
                default:
                    // A two-digit number followed by an unexpected token fails with its own state.
                    NoViableAltException nvae_d2s2 =
                        new NoViableAltException("", 58, 2, input, 2);
                
                    throw nvae_d2s2;
                }
                
                }
                break;
            // Three-digit numbers follow the same table; prediction looks only at token kinds,
            // never at the numeric value.
            case THREE_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case COLON:
                case LETTER_A:
                case LETTER_P:
                case PM:
                    {
                    alt2 = 1;
                    }
                    break;
                case EOF:
                case DASH:
                    {
                    alt2 = 2;
                    }
                    break;
                case WS:
                	{
                    int LA2_5 = input.LA(3);
                    
                    if ( (LA2_5 == AND || LA2_5 == DASH || LA2_5 == ON || (LA2_5 >= TILL && LA2_5 <= TO) || LA2_5 == UNTIL) ) 
                    {
                        alt2 = 2;
                    }
                    else if ( (LA2_5 == AM || LA2_5 == LETTER_A || LA2_5 == LETTER_P || LA2_5 == PM) ) 
                    {
                        alt2 = 1;
                    }
                    else 
                    {
                        NoViableAltException nvae_d2s5 =
                            new NoViableAltException("", 58, 5, input, 3);
                    
                        throw nvae_d2s5;
                    }
                    }
                    break;
                default:
                    NoViableAltException nvae_d2s3 =
                        new NoViableAltException("", 58, 3, input, 2);
                
                    throw nvae_d2s3;
                }
                
                }
                break;
            // Long numbers are routed the same way as the shorter kinds.
            case LONG_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case COLON:
                case LETTER_A:
                case LETTER_P:
                case PM:
                    {
                    alt2 = 1;
                    }
                    break;
                case EOF:
                case DASH:
                    {
                    alt2 = 2;
                    }
                    break;
                case WS:
                	{
                    int LA2_5 = input.LA(3);
                    
                    if ( (LA2_5 == AND || LA2_5 == DASH || LA2_5 == ON || (LA2_5 >= TILL && LA2_5 <= TO) || LA2_5 == UNTIL) ) 
                    {
                        alt2 = 2;
                    }
                    else if ( (LA2_5 == AM || LA2_5 == LETTER_A || LA2_5 == LETTER_P || LA2_5 == PM) ) 
                    {
                        alt2 = 1;
                    }
                    else 
                    {
                        NoViableAltException nvae_d2s5 =
                            new NoViableAltException("", 58, 5, input, 3);
                    
                        throw nvae_d2s5;
                    }
                    }
                    break;
                default:
                    NoViableAltException nvae_d2s4 =
                        new NoViableAltException("", 58, 4, input, 2);
                
                    throw nvae_d2s4;
                }
                
                }
                break;
            // A first token that is not a number kind fails before any input is consumed.
            default:
                NoViableAltException nvae_d2s0 =
                    new NoViableAltException("", 58, 0, input, 1);
            
                throw nvae_d2s0;
            }
        
            // Only now is input consumed, along the alternative chosen above.
            switch (alt2) 
            {
                case 1 :
                    {
                    	// PushFollow records what may follow specific_time so error recovery
                    	// inside it can resynchronise; PopFollow must run after it returns to keep
                    	// the follow stack balanced.
                    	PushFollow(Follow._specific_time_in_time1783);
                    	specific_time1 = specific_time();
                    	PopFollow();
                    	
                    	 // specific_time may itself return null after recovering from an error,
                    	 // and that null passes straight through.
                    	 time_ = specific_time1; 
                    
                    }
                    break;
                case 2 :
                    {
                    	PushFollow(Follow._number_in_time1796);
                    	Number2 = number();
                    	PopFollow();
                    	
                    	 // A bare number becomes a time with only the hour set: the 7 in 7 to 9
                    	 // becomes hour 7.
                    	 time_ = new DatePeriodPointTimeData((int)Number2); 
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Prediction failures and mismatches land here; ReportError records the error and
            // Recover skips tokens to resynchronise, after which time_ is returned unchanged.
            ReportError(re);
            Recover(input,re);
        }
        // Null whenever prediction failed before any alternative ran.
        return time_;
    }
    // $ANTLR end "time"

    // $ANTLR start "specific_time"
    [GrammarRule("specific_time")]
    private DatePeriodPointTimeData specific_time()
    {   
        // Stays null if prediction throws, so the caller may receive null.
        DatePeriodPointTimeData time_ = null;

        // Each alternative has its own locals, set only on the path that alternative takes.
        long  Number3 = 0;
        // Starts at 0 and is then set by twelve_hour_period, so the hour-with-marker form adds 0
        // or 12.
        int twelve_hour_period4 = 0;

        long  Number5 = 0;
        long  Number6 = 0;
        // Stays 0 when the optional marker is absent, so hour:minute without a marker keeps its
        // hour unchanged.
        int twelve_hour_period7 = 0;

        long  Number8 = 0;
        long  Number9 = 0;
        long  Number10 = 0;
        int twelve_hour_period11 = 0;
    
    
        try{
            // 1 is a number with a marker (7 PM), 2 is hour:minute (7:30), and 3 is
            // hour:minute:second (7:30:15).
            int alt7=3;
            // As in time, the first token must be one of the four number kinds or prediction
            // fails.
            switch ( input.LA(1) ) 
            {
            case ONE_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                // A marker, LETTER_A, LETTER_P or whitespace right after the number picks the
                // hour-with-marker form. Unlike time, whitespace decides here without looking
                // further.
                case AM:
                case LETTER_A:
                case LETTER_P:
                case PM:
                case WS:
                	{
                    alt7 = 1;
                    }
                    break;
                // A colon needs two more tokens: the minute number and whatever follows it.
                case COLON:
                	{
                    // The token after the colon must also be a number kind.
                    switch ( input.LA(3) ) 
                    {
                    case ONE_DIGIT_NUMBER:
                    	{
                        int LA7_7 = input.LA(4);
                        
                        // After hour:minute, end of input, a marker, a LETTER_A or LETTER_P token,
                        // a dash or a space close the time, as in 7:30 PM or 7:30-8:00.
                        if ( (LA7_7 == EOF || LA7_7 == AM || LA7_7 == DASH || LA7_7 == LETTER_A || LA7_7 == LETTER_P || LA7_7 == PM || LA7_7 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_7 == COLON) ) 
                        {
                            // A second colon means seconds follow, as in 7:30:15.
                            alt7 = 3;
                        }
                        else 
                        {
                            // Any other token after the minutes has no valid reading.
                            NoViableAltException nvae_d7s7 =
                                new NoViableAltException("", 64, 7, input, 4);
                        
                            throw nvae_d7s7;
                        }
                        }
                        break;
                    case TWO_DIGIT_NUMBER:
                    	{
                        int LA7_8 = input.LA(4);
                        
                        if ( (LA7_8 == EOF || LA7_8 == AM || LA7_8 == DASH || LA7_8 == LETTER_A || LA7_8 == LETTER_P || LA7_8 == PM || LA7_8 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_8 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s8 =
                                new NoViableAltException("", 64, 8, input, 4);
                        
                            throw nvae_d7s8;
                        }
                        }
                        break;
                    case THREE_DIGIT_NUMBER:
                    	{
                        int LA7_9 = input.LA(4);
                        
                        if ( (LA7_9 == EOF || LA7_9 == AM || LA7_9 == DASH || LA7_9 == LETTER_A || LA7_9 == LETTER_P || LA7_9 == PM || LA7_9 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_9 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s9 =
                                new NoViableAltException("", 64, 9, input, 4);
                        
                            throw nvae_d7s9;
                        }
                        }
                        break;
                    case LONG_NUMBER:
                    	{
                        int LA7_10 = input.LA(4);
                        
                        if ( (LA7_10 == EOF || LA7_10 == AM || LA7_10 == DASH || LA7_10 == LETTER_A || LA7_10 == LETTER_P || LA7_10 == PM || LA7_10 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_10 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s10 =
                                new NoViableAltException("", 64, 10, input, 4);
                        
                            throw nvae_d7s10;
                        }
                        }
                        break;
                    // A colon followed by a non-number fails here.
                    default:
                        NoViableAltException nvae_d7s6 =
                            new NoViableAltException("", 64, 6, input, 3);
                    
                        throw nvae_d7s6;
                    }
                
                    }
                    break;
                // After the hour number only a marker, whitespace or a colon is valid in this
                // rule.
                default:
                    NoViableAltException nvae_d7s1 =
                        new NoViableAltException("", 64, 1, input, 2);
                
                    throw nvae_d7s1;
                }
                
                }
                break;
            // Two-digit hours use the same four-token table as one-digit hours.
            case TWO_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case LETTER_A:
                case LETTER_P:
                case PM:
                case WS:
                	{
                    alt7 = 1;
                    }
                    break;
                // Colon case for two-digit hours, identical to the one-digit case.
                case COLON:
                	{
                    switch ( input.LA(3) ) 
                    {
                    case ONE_DIGIT_NUMBER:
                    	{
                        int LA7_7 = input.LA(4);
                        
                        if ( (LA7_7 == EOF || LA7_7 == AM || LA7_7 == DASH || LA7_7 == LETTER_A || LA7_7 == LETTER_P || LA7_7 == PM || LA7_7 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_7 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s7 =
                                new NoViableAltException("", 64, 7, input, 4);
                        
                            throw nvae_d7s7;
                        }
                        }
                        break;
                    case TWO_DIGIT_NUMBER:
                    	{
                        int LA7_8 = input.LA(4);
                        
                        if ( (LA7_8 == EOF || LA7_8 == AM || LA7_8 == DASH || LA7_8 == LETTER_A || LA7_8 == LETTER_P || LA7_8 == PM || LA7_8 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_8 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s8 =
                                new NoViableAltException("", 64, 8, input, 4);
                        
                            throw nvae_d7s8;
                        }
                        }
                        break;
                    case THREE_DIGIT_NUMBER:
                    	{
                        int LA7_9 = input.LA(4);
                        
                        if ( (LA7_9 == EOF || LA7_9 == AM || LA7_9 == DASH || LA7_9 == LETTER_A || LA7_9 == LETTER_P || LA7_9 == PM || LA7_9 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_9 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s9 =
                                new NoViableAltException("", 64, 9, input, 4);
                        
                            throw nvae_d7s9;
                        }
                        }
                        break;
                    case LONG_NUMBER:
                    	{
                        int LA7_10 = input.LA(4);
                        
                        if ( (LA7_10 == EOF || LA7_10 == AM || LA7_10 == DASH || LA7_10 == LETTER_A || LA7_10 == LETTER_P || LA7_10 == PM || LA7_10 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_10 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s10 =
                                new NoViableAltException("", 64, 10, input, 4);
                        
                            throw nvae_d7s10;
                        }
                        }
                        break;
                    default:
                        NoViableAltException nvae_d7s6 =
                            new NoViableAltException("", 64, 6, input, 3);
                    
                        throw nvae_d7s6;
                    }
                
                    }
                    break;
                default:
                    // A two-digit hour followed by an unexpected token fails with its own state.
                    NoViableAltException nvae_d7s2 =
                        new NoViableAltException("", 64, 2, input, 2);
                
                    throw nvae_d7s2;
                }
                
                }
                break;
            // Three-digit hours use the same table; their value is not checked during prediction.
            case THREE_DIGIT_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case LETTER_A:
                case LETTER_P:
                case PM:
                case WS:
                	{
                    alt7 = 1;
                    }
                    break;
                case COLON:
                	{
                    switch ( input.LA(3) ) 
                    {
                    case ONE_DIGIT_NUMBER:
                    	{
                        int LA7_7 = input.LA(4);
                        
                        if ( (LA7_7 == EOF || LA7_7 == AM || LA7_7 == DASH || LA7_7 == LETTER_A || LA7_7 == LETTER_P || LA7_7 == PM || LA7_7 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_7 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s7 =
                                new NoViableAltException("", 64, 7, input, 4);
                        
                            throw nvae_d7s7;
                        }
                        }
                        break;
                    case TWO_DIGIT_NUMBER:
                    	{
                        int LA7_8 = input.LA(4);
                        
                        if ( (LA7_8 == EOF || LA7_8 == AM || LA7_8 == DASH || LA7_8 == LETTER_A || LA7_8 == LETTER_P || LA7_8 == PM || LA7_8 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_8 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s8 =
                                new NoViableAltException("", 64, 8, input, 4);
                        
                            throw nvae_d7s8;
                        }
                        }
                        break;
                    case THREE_DIGIT_NUMBER:
                    	{
                        int LA7_9 = input.LA(4);
                        
                        if ( (LA7_9 == EOF || LA7_9 == AM || LA7_9 == DASH || LA7_9 == LETTER_A || LA7_9 == LETTER_P || LA7_9 == PM || LA7_9 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_9 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s9 =
                                new NoViableAltException("", 64, 9, input, 4);
                        
                            throw nvae_d7s9;
                        }
                        }
                        break;
                    case LONG_NUMBER:
                    	{
                        int LA7_10 = input.LA(4);
                        
                        if ( (LA7_10 == EOF || LA7_10 == AM || LA7_10 == DASH || LA7_10 == LETTER_A || LA7_10 == LETTER_P || LA7_10 == PM || LA7_10 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_10 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s10 =
                                new NoViableAltException("", 64, 10, input, 4);
                        
                            throw nvae_d7s10;
                        }
                        }
                        break;
                    default:
                        NoViableAltException nvae_d7s6 =
                            new NoViableAltException("", 64, 6, input, 3);
                    
                        throw nvae_d7s6;
                    }
                
                    }
                    break;
                default:
                    NoViableAltException nvae_d7s3 =
                        new NoViableAltException("", 64, 3, input, 2);
                
                    throw nvae_d7s3;
                }
                
                }
                break;
            // Long numbers are routed the same way as the other number kinds.
            case LONG_NUMBER:
            	{
                switch ( input.LA(2) ) 
                {
                case AM:
                case LETTER_A:
                case LETTER_P:
                case PM:
                case WS:
                	{
                    alt7 = 1;
                    }
                    break;
                case COLON:
                	{
                    switch ( input.LA(3) ) 
                    {
                    case ONE_DIGIT_NUMBER:
                    	{
                        int LA7_7 = input.LA(4);
                        
                        if ( (LA7_7 == EOF || LA7_7 == AM || LA7_7 == DASH || LA7_7 == LETTER_A || LA7_7 == LETTER_P || LA7_7 == PM || LA7_7 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_7 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s7 =
                                new NoViableAltException("", 64, 7, input, 4);
                        
                            throw nvae_d7s7;
                        }
                        }
                        break;
                    case TWO_DIGIT_NUMBER:
                    	{
                        int LA7_8 = input.LA(4);
                        
                        if ( (LA7_8 == EOF || LA7_8 == AM || LA7_8 == DASH || LA7_8 == LETTER_A || LA7_8 == LETTER_P || LA7_8 == PM || LA7_8 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_8 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s8 =
                                new NoViableAltException("", 64, 8, input, 4);
                        
                            throw nvae_d7s8;
                        }
                        }
                        break;
                    case THREE_DIGIT_NUMBER:
                    	{
                        int LA7_9 = input.LA(4);
                        
                        if ( (LA7_9 == EOF || LA7_9 == AM || LA7_9 == DASH || LA7_9 == LETTER_A || LA7_9 == LETTER_P || LA7_9 == PM || LA7_9 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_9 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s9 =
                                new NoViableAltException("", 64, 9, input, 4);
                        
                            throw nvae_d7s9;
                        }
                        }
                        break;
                    case LONG_NUMBER:
                    	{
                        int LA7_10 = input.LA(4);
                        
                        if ( (LA7_10 == EOF || LA7_10 == AM || LA7_10 == DASH || LA7_10 == LETTER_A || LA7_10 == LETTER_P || LA7_10 == PM || LA7_10 == WS) ) 
                        {
                            alt7 = 2;
                        }
                        else if ( (LA7_10 == COLON) ) 
                        {
                            alt7 = 3;
                        }
                        else 
                        {
                            NoViableAltException nvae_d7s10 =
                                new NoViableAltException("", 64, 10, input, 4);
                        
                            throw nvae_d7s10;
                        }
                        }
                        break;
                    default:
                        NoViableAltException nvae_d7s6 =
                            new NoViableAltException("", 64, 6, input, 3);
                    
                        throw nvae_d7s6;
                    }
                
                    }
                    break;
                default:
                    NoViableAltException nvae_d7s4 =
                        new NoViableAltException("", 64, 4, input, 2);
                
                    throw nvae_d7s4;
                }
                
                }
                break;
            // A first token that is not a number kind fails before anything is consumed.
            default:
                NoViableAltException nvae_d7s0 =
                    new NoViableAltException("", 64, 0, input, 1);
            
                throw nvae_d7s0;
            }
        
            // Consumption starts here along the chosen alternative.
            switch (alt7) 
            {
                case 1 :
                    {
                    	PushFollow(Follow._number_in_specific_time1819);
                    	Number3 = number();
                    	PopFollow();
                    	
                    	// One optional whitespace token between the number and the marker is
                    	// consumed if present, so both 7PM and 7 PM parse.
                    	int alt3 = 2;
                    	int LA3_0 = input.LA(1);
                    	
                    	if ( (LA3_0 == WS) )
                    	{
                    	    alt3 = 1;
                    	}
                    	switch (alt3) 
                    	{
                    	    case 1 :
                    	        {
                    	        	Match(input,WS,Follow._WS_in_specific_time1821); 
                    	        
                    	        }
                    	        break;
                    	
                    	}

                    	
                    	// Read again after the optional space so the test sees the marker rather
                    	// than the space.
                    	int LA3_1 = input.LA(1);
                    	// On a twelve-hour clock 12 opens its half-day, so it is reset to 0 before
                    	// the offset is added: 12 AM gives 0 + 0 = 0 and 12 PM gives 0 + 12 = 12.
                    	// The marker test leaves 12 unchanged when no marker follows.
                    	if ( Number3 == 12 && (LA3_1 == AM || LA3_1 == LETTER_A || LA3_1 == LETTER_P || LA3_1 == PM) )
                    	{
                    	    Number3 = 0;
                    	}
                    	// twelve_hour_period catches its own errors, so a token that is not a
                    	// marker leaves the offset at 0 rather than failing this rule.
                    	PushFollow(Follow._twelve_hour_period_in_specific_time1828);
                    	twelve_hour_period4 = twelve_hour_period();
                    	PopFollow();
                    	
                    	 // The hour is the number plus the offset: 7 PM gives 7 + 12 = 19 and 7 AM
                    	 // gives 7 + 0 = 7.
                    	 time_ = new DatePeriodPointTimeData((int)Number3 + twelve_hour_period4); 
                    
                    }
                    break;
                case 2 :
                    {
                    	// Hour, then the colon, then the minutes, each consumed in order.
                    	PushFollow(Follow._number_in_specific_time1841);
                    	Number5 = number();
                    	PopFollow();
                    	
                    	Match(input,COLON,Follow._COLON_in_specific_time1843); 
                    	PushFollow(Follow._number_in_specific_time1849);
                    	Number6 = number();
                    	PopFollow();
                    	
                    	// The marker is optional. It is taken when the next token is a marker, or
                    	// a space followed by a marker; a space followed by anything else, as in
                    	// 7:30 to 8:00, stays in the stream for the caller.
                    	int alt4 = 2;
                    	int LA4_0 = input.LA(1);
                    	
                    	if ( (LA4_0 == WS) )
                    	{
                    	    int LA4_1 = input.LA(2);
                    	    
                    	    if ( (LA4_1 == AM || LA4_1 == LETTER_A || LA4_1 == LETTER_P || LA4_1 == PM) )
                    	    {
                    	        alt4 = 1;
                    	    }
                    	}
                    	else if ( (LA4_0 == AM || LA4_0 == LETTER_A || LA4_0 == LETTER_P || LA4_0 == PM) )
                    	{
                    	    alt4 = 1;
                    	}
                    	switch (alt4) 
                    	{
                    	    case 1 :
                    	        {
                    	        	// Inside the marker branch, a leading space is consumed if
                    	        	// there is one.
                    	        	int alt5 = 2;
                    	        	int LA5_0 = input.LA(1);
                    	        	
                    	        	if ( (LA5_0 == WS) )
                    	        	{
                    	        	    alt5 = 1;
                    	        	}
                    	        	switch (alt5) 
                    	        	{
                    	        	    case 1 :
                    	        	        {
                    	        	        	Match(input,WS,Follow._WS_in_specific_time1852); 
                    	        	        
                    	        	        }
                    	        	        break;
                    	        	
                    	        	}

                    	        	
                    	        	PushFollow(Follow._twelve_hour_period_in_specific_time1859);
                    	        	twelve_hour_period7 = twelve_hour_period();
                    	        	PopFollow();
                    	        	// As in the first form, 12 becomes 0 only when a marker is
                    	        	// present: 12:30 AM gives hour 0, 12:30 PM gives 0 + 12 = 12,
                    	        	// and a plain 12:30 stays at hour 12.
                    	        	if (Number5 == 12) Number5 = 0;
                    	        
                    	        }
                    	        break;
                    	
                    	}

                    	
                    	 // For 7:45 PM this gives hour 7 + 12 = 19 and minute 45. The minute goes
                    	 // to the constructor exactly as parsed.
                    	 time_ = new DatePeriodPointTimeData((int)Number5 + twelve_hour_period7, (int)Number6); 
                    
                    }
                    break;
                case 3 :
                    {
                    	// Hour, colon, minutes, colon, seconds, each a number token consumed in
                    	// order.
                    	PushFollow(Follow._number_in_specific_time1874);
                    	Number8 = number();
                    	PopFollow();
                    	
                    	Match(input,COLON,Follow._COLON_in_specific_time1876); 
                    	PushFollow(Follow._number_in_specific_time1882);
                    	Number9 = number();
                    	PopFollow();
                    	
                    	Match(input,COLON,Follow._COLON_in_specific_time1884); 
                    	PushFollow(Follow._number_in_specific_time1890);
                    	Number10 = number();
                    	PopFollow();
                    	
                    	// The same optional-marker test as the hour:minute form: a space not
                    	// followed by a marker is left unconsumed.
                    	int alt6 = 2;
                    	int LA6_0 = input.LA(1);
                    	
                    	if ( (LA6_0 == WS) )
                    	{
                    	    int LA6_1 = input.LA(2);
                    	    
                    	    if ( (LA6_1 == AM || LA6_1 == LETTER_A || LA6_1 == LETTER_P || LA6_1 == PM) )
                    	    {
                    	        alt6 = 1;
                    	    }
                    	}
                    	else if ( (LA6_0 == AM || LA6_0 == LETTER_A || LA6_0 == LETTER_P || LA6_0 == PM) )
                    	{
                    	    alt6 = 1;
                    	}
                    	switch (alt6) 
                    	{
                    	    case 1 :
                    	        {
                    	        	// A leading space before the marker is consumed if present.
                    	        	int alt8 = 2;
                    	        	int LA8_0 = input.LA(1);
                    	        	
                    	        	if ( (LA8_0 == WS) )
                    	        	{
                    	        	    alt8 = 1;
                    	        	}
                    	        	switch (alt8) 
                    	        	{
                    	        	    case 1 :
                    	        	        {
                    	        	        	Match(input,WS,Follow._WS_in_specific_time1893); 
                    	        	        
                    	        	        }
                    	        	        break;
                    	        	
                    	        	}

                    	        	
                    	        	PushFollow(Follow._twelve_hour_period_in_specific_time1900);
                    	        	twelve_hour_period11 = twelve_hour_period();
                    	        	PopFollow();
                    	        	// 12 resets to 0 only when a marker is present, so 12:00:05 AM
                    	        	// gives hour 0.
                    	        	if (Number8 == 12) Number8 = 0;
                    	        
                    	        }
                    	        break;
                    	
                    	}

                    	
                    	 // For 1:02:03 PM this gives hour 1 + 12 = 13, minute 2 and second 3.
                    	 time_ = new DatePeriodPointTimeData((int)Number8 + twelve_hour_period11, (int)Number9, (int)Number10); 
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Errors raised by prediction or by Match are reported and recovered here, leaving
            // time_ as it was.
            ReportError(re);
            Recover(input,re);
        }
        // May be null after a recovered error.
        return time_;
    }
    // $ANTLR end "specific_time"

    // $ANTLR start "twelve_hour_period"
    [GrammarRule("twelve_hour_period")]
    private int twelve_hour_period()
    {   
        // Hours to add: 0 for an AM-side marker, 12 for a PM-side marker. It is also the value
        // returned after a recovered error.
        int offset = 0;

    
        try{
            int alt9=2;
            // AM or LETTER_A selects the morning offset, and LETTER_P or PM the afternoon offset.
            // Any other token throws, and the catch below turns that into a return of 0.
            switch ( input.LA(1) ) 
            {
            case AM:
            case LETTER_A:
            	{
                alt9 = 1;
                }
                break;
            case LETTER_P:
            case PM:
            	{
                alt9 = 2;
                }
                break;
            default:
                NoViableAltException nvae_d9s0 =
                    new NoViableAltException("", 65, 0, input, 1);
            
                throw nvae_d9s0;
            }
        
            switch (alt9) 
            {
                case 1 :
                    {
                    	// am() only consumes the marker; its return value is not used, and the
                    	// offset is fixed here.
                    	PushFollow(Follow._am_in_twelve_hour_period1922);
                    	am();
                    	PopFollow();
                    	
                    	 offset = 0; 
                    
                    }
                    break;
                case 2 :
                    {
                    	// pm() consumes the marker; the 12-hour offset is set here, not taken from
                    	// pm().
                    	PushFollow(Follow._pm_in_twelve_hour_period1929);
                    	pm();
                    	PopFollow();
                    	
                    	 offset = 12; 
                    
                    }
                    break;
            
            }
        }
        catch (RecognitionException re) 
    	{
            // Because the error is caught here, a missing marker does not unwind specific_time;
            // the caller goes on with an offset of 0.
            ReportError(re);
            Recover(input,re);
        }
        // Either 0 or 12.
        return offset;
    }
    // $ANTLR end "twelve_hour_period"

}
}
