/*
 * Parses one special date point by peeking at the next token and choosing between two paths. The
 * first path parses an optional modifier prefix, an optional definite article and then a special
 * qualified year, and folds the modifier into the year result. The second path parses a specific
 * time, turns it into a period using the context on the top frame of date_stack, and raises that
 * frame's score. Recognition errors are reported and recovered from inside the method rather than
 * thrown to the caller.
 */
namespace Sytato.DataTypes.Date {
using Antlr.Runtime;
using Antlr.Runtime.Misc;

internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase {

// $ANTLR start "special_date_point"
// Date/DateReferenceGrammarDeDe.g:186:1: special_date_point returns [DatePeriodPointParseResult result] : ( ( modifier_prefix )? ( definite_article )? special_qualified_year | specific_time );
[GrammarRule("special_date_point")]
private DatePeriodPointParseResult special_date_point() {
    // Stays null if error recovery runs before an assignment, or if the time path cannot build a
    // period.
    DatePeriodPointParseResult result = null;

    // Keeps None when no prefix is parsed, so ConvertToModifier then gets None.
    DateReferenceModifier modifier = DateReferenceModifier.None;

    try {
    	// Date/DateReferenceGrammarDeDe.g:187:2: ( ( modifier_prefix )? ( definite_article )? special_qualified_year | specific_time )
    	int alt25 = 2;
    	try {
    	    int LA25_1 = input.LA(1);
    	    // One token of lookahead picks the path, and a leading WS token counts toward the
    	    // first path. A token in neither set raises NoViableAltException, which the outer
    	    // catch handles.
    	    if (((LA25_1>=4 && LA25_1<=5)||LA25_1==8||LA25_1==14||(LA25_1>=16 && LA25_1<=18)||LA25_1==22||LA25_1==25||(LA25_1>=30 && LA25_1<=31)||(LA25_1>=33 && LA25_1<=35)||(LA25_1>=56 && LA25_1<=57)||LA25_1==61||LA25_1==78||LA25_1==93||LA25_1==102||LA25_1==107||LA25_1==WS))
    	    {
    	        alt25 = 1;
    	    }
    	    else if ((LA25_1==75||LA25_1==89||LA25_1==108||LA25_1==114))
    	    {
    	        alt25 = 2;
    	    }
    	    else
    	    {
    	        NoViableAltException nvae = new NoViableAltException("", 54, 0, input, 1);
    	        throw nvae;
    	    }
    	}
    	finally 
    	{
    	}
    	switch (alt25) 
    	{
    	    case 1 :
    	        // Date/DateReferenceGrammarDeDe.g:188:4: ( modifier_prefix )? ( definite_article )? special_qualified_year
    	        {
    	        	// Date/DateReferenceGrammarDeDe.g:188:4: ( modifier_prefix )?
    	        	int alt23 = 2;
    	        	try {
    	        	    int LA23_1 = input.LA(1);
    	        	    if (((LA23_1>=4 && LA23_1<=5)||LA23_1==8||LA23_1==14||LA23_1==16||LA23_1==22||(LA23_1>=33 && LA23_1<=34)||(LA23_1>=56 && LA23_1<=57)||LA23_1==61||LA23_1==78))
    	        	    {
    	        	        alt23 = 1;
    	        	    }
    	        	    else if ((LA23_1==WS))
    	        	    {
    	        	        // After a leading WS the second token decides. For example, WS
    	        	        // followed by token 14 parses the prefix, while WS followed by any
    	        	        // token outside that set skips the prefix.
    	        	        int LA23_2 = input.LA(2);
    	        	        if ((LA23_2==14||(LA23_2>=33 && LA23_2<=34)||(LA23_2>=56 && LA23_2<=57)||LA23_2==78))
    	        	        {
    	        	            alt23 = 1;
    	        	        }
    	        	    }
    	        	}
    	        	finally 
    	        	{
    	        	}
    	        	switch (alt23) 
    	        	{
    	        	    case 1 :
    	        	        // Date/DateReferenceGrammarDeDe.g:0:0: modifier_prefix
    	        	        {
    	        	        	// PushFollow and PopFollow wrap each subrule call so that error
    	        	        	// recovery knows which tokens may come next.
    	        	        	PushFollow(Follow._modifier_prefix_in_special_date_point1811);
    	        	        	modifier=modifier_prefix();
    	        	        	PopFollow();


    	        	        }
    	        	        break;

    	        	}

    	        	// Date/DateReferenceGrammarDeDe.g:189:3: ( definite_article )?
    	        	int alt24 = 2;
    	        	try {
    	        	    int LA24_1 = input.LA(1);
    	        	    if ((LA24_1==25||(LA24_1>=30 && LA24_1<=31)||LA24_1==107))
    	        	    {
    	        	        alt24 = 1;
    	        	    }
    	        	}
    	        	finally 
    	        	{
    	        	}
    	        	switch (alt24) 
    	        	{
    	        	    case 1 :
    	        	        // Date/DateReferenceGrammarDeDe.g:0:0: definite_article
    	        	        {
    	        	        	PushFollow(Follow._definite_article_in_special_date_point1815);
    	        	        	definite_article();
    	        	        	PopFollow();

    	        	        	// The article must be followed by a WS token, or Match throws a
    	        	        	// RecognitionException.
    	        	        	Match(input,WS,Follow._WS_in_special_date_point1817); 

    	        	        }
    	        	        break;

    	        	}

    	        	PushFollow(Follow._special_qualified_year_in_special_date_point1825);
    	        	DatePeriodPointParseResult special_qualified_year66 = special_qualified_year();
    	        	PopFollow();


    	        	// Applies the parsed modifier, or None, to the year result.
    	        	result = DateReferenceParserUtility.ConvertToModifier(special_qualified_year66, modifier);

    	        }
    	        break;
    	    case 2 :
    	        // Date/DateReferenceGrammarDeDe.g:193:4: specific_time
    	        {
    	        	PushFollow(Follow._specific_time_in_special_date_point1838);
    	        	DatePeriodPointTimeData specific_time67 = specific_time();
    	        	PopFollow();


    	        	// Reads the context from the innermost date_stack frame, so the stack must
    	        	// hold a frame when this path runs.
    	        	result = DateReferenceParserUtility.TryCreateTimePeriodWithContext(specific_time67,
    	        	                                                             date_stack.Peek().context);

    	        	// The score is raised only when a time period was actually created.
    	        	if (result != null)
    	        	{
    	        		AdjustScore(60, ref date_stack.Peek().score);
    	        	}

    	        }
    	        break;

    	}
    }

    catch (RecognitionException re) 
    {
    	// Reporting and recovering here means the method returns whatever result held before the
    	// error, usually null.
    	ReportError(re);
    	Recover(input,re);

    }

    finally 
    {
    }
    return result;
}
// $ANTLR end "special_date_point"
}
}
