/*
 * Recognizes one US-English date expression at the current token position and turns it into a
 * DatePeriodPointParseResult. The rule first asks dfa57 which of its 29 alternatives applies. It
 * then consumes that alternative's tokens, using Match for literal tokens and sub-rules such as
 * full_month, day_of_month, ordinal, season and qualified_year for the rest. The collected values
 * go to a DateReferenceParserUtility factory whose result becomes the return value. Alternatives
 * 28 and 29 build nothing and instead set failDetect on the innermost date_stack frame.
 * Recognition errors are reported and recovered from inside the method rather than passed to the
 * caller.
 */
namespace Sytato.DataTypes.Date {
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

    using IDictionary
								= System.Collections.IDictionary;
using Hashtable                  = System.Collections.Hashtable;

	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
		/// <summary>
		/// The attribute labels the method with the grammar rule name basic_date_point. On return
		/// the token stream sits just after the tokens of the chosen alternative. The result is
		/// whatever that alternative's factory call produced, or the year result itself in
		/// alternatives 26 and 27. It is null for alternatives 28 and 29 and whenever a recognition
		/// exception reached the catch block.
		/// </summary>
		[GrammarRule("basic_date_point")]
		private DatePeriodPointParseResult basic_date_point()
		{
			// p is assigned only as the last statement of an alternative. It therefore stays null
			// unless the chosen alternative runs to completion.
			DatePeriodPointParseResult p = null;

			// t1 receives the time from time() in alternatives 1 and 2 and from specific_time() in
			// alternative 3. It is passed first to TryCreateTimePeriod.
			DatePeriodPointTimeData t1 = null;
			// These ints hold the values returned by full_month and day_of_month, and their roles
			// are not fixed per name. For example, d8 receives full_month in alternatives 4 to 9
			// but day_of_month in alternatives 16 and 17. Read each alternative's factory call to
			// see which variable is the month and which is the day.
			int d1 = default(int), d3 = default(int), d4 = default(int), d5 = default(int), d6 = default(int);
			// y1, y2 and y3 receive qualified_year results. Which one an alternative uses varies:
			// y3 in alternatives 3 to 14, y2 for a second year in 2, 16, 18, 20 and 23, and y1
			// elsewhere.
			DatePeriodPointParseResult y1 = null;
			// seas is only filled by alternative 10, from season().
			DatePeriodPointSeasonData seas = null;
			// These longs come from ordinal() or number(). o1 is used in alternatives 11, 21 and
			// 25, o2 in 13 and 24, and o3 in 15.
			long o1 = default(long), o2 = default(long), o3 = default(long);
			// m1 starts as None, so alternative 15 passes None to TryCreateDoubleOrdinalYearPeriod
			// when no modifier_prefix precedes the year.
			DateReferenceModifier m1 = DateReferenceModifier.None;
			DatePeriodPointParseResult y2 = null;
			int d2 = default(int), d7 = default(int);
			DatePeriodPointParseResult y3 = null;
			int d8 = default(int), d9 = default(int);

			try 
	    	{
	    		// The initial 29 is overwritten at once. dfa57.Predict inspects upcoming tokens
	    		// without consuming them and returns the alternative number the switch below
	    		// handles. When no alternative fits, it raises a NoViableAltException, which ends
	    		// in the catch block.
	    		int alt57 = 29;
	    		alt57 = dfa57.Predict(input);
	    		switch (alt57) 
	    		{
	    		   	// Alternative 1 has the form time WS ON WS full_month WS day_of_month [COMMA]
	    		   	// WS qualified_year. It is the only form in which the time comes before the
	    		   	// date.
	    		   	case 1 :
	    		   	    {
	    		   	    	// Each sub-rule call is bracketed by PushFollow and PopFollow. The
	    		   	    	// pushed set lists the tokens that may follow the sub-rule at this
	    		   	    	// point, and error recovery inside the callee uses it to
	    		   	    	// resynchronise. Every PushFollow needs its PopFollow on the success
	    		   	    	// path, or later recoveries would consult the wrong set.
	    		   	    	PushFollow(Follow._time_in_basic_date_point783);
	    		   	    	t1 = time();
	    		   	    	PopFollow();

	    		   	    	// Match consumes the current token if it has the given type. On a
	    		   	    	// mismatch the runtime may recover by inserting or skipping one token
	    		   	    	// using the given follow set; otherwise it throws a
	    		   	    	// RecognitionException, which the catch block handles.
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point785); 
	    		   	    	Match(input, ON, Follow._ON_in_basic_date_point787); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point789); 
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point795);
	    		   	    	d1 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point797); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point803);
	    		   	    	d2 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	// This is the optional comma. alt2 defaults to 2, which skips it, and
	    		   	    	// becomes 1 only when the very next token is COMMA. So both "day,
	    		   	    	// year" and "day year" are accepted, while the WS before the year
	    		   	    	// stays mandatory either way.
	    		   	    	int alt2 = 2;
	    		   	    	int LA2_0 = input.LA(1);

	    		   	    	if ( (LA2_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt2 = 1;
	    		   	    	}
	    		   	    	switch (alt2) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point805); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point808); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point814);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // TryCreateTimePeriod takes the day before the month (d2, d1) even
	    		   	    	  // though the text gives the month first. Keep this argument order
	    		   	    	  // when adding time alternatives.
	    		   	    	  p = DateReferenceParserUtility.TryCreateTimePeriod(t1, d2, d1, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 2 gives the full date first and the time last: full_month WS
	    		   	// day_of_month [COMMA] WS qualified_year WS AT WS time.
	    		   	case 2 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point827);
	    		   	    	d3 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point829); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point835);
	    		   	    	d4 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt3 = 2;
	    		   	    	int LA3_0 = input.LA(1);

	    		   	    	if ( (LA3_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt3 = 1;
	    		   	    	}
	    		   	    	switch (alt3) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point837); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point840); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point846);
	    		   	    	y2 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point848); 
	    		   	    	Match(input, AT, Follow._AT_in_basic_date_point850); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point852); 
	    		   	    	PushFollow(Follow._time_in_basic_date_point858);
	    		   	    	// t1 is reused for the trailing time. Nothing from alternative 1
	    		   	    	// survives here, because only one case runs per call.
	    		   	    	t1 = time();
	    		   	    	PopFollow();

	    		   	    	  // This uses the same factory and argument order as alternative 1:
	    		   	    	  // time, day (d4), month (d3), year (y2).
	    		   	    	  p = DateReferenceParserUtility.TryCreateTimePeriod(t1, d4, d3, y2);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 3 is like alternative 2 but without the AT keyword. The time
	    		   	// follows the year after a single WS and is read by specific_time instead of
	    		   	// time.
	    		   	case 3 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point871);
	    		   	    	d5 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point873); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point879);
	    		   	    	d6 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt4 = 2;
	    		   	    	int LA4_0 = input.LA(1);

	    		   	    	if ( (LA4_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt4 = 1;
	    		   	    	}
	    		   	    	switch (alt4) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point881); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point884); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point890);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point892); 
	    		   	    	PushFollow(Follow._specific_time_in_basic_date_point898);
	    		   	    	t1 = specific_time();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateTimePeriod(t1, d6, d5, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 4 has the form day_of_week COMMA WS full_month WS day_of_month
	    		   	// [COMMA] WS qualified_year. The weekday's value is discarded and not checked
	    		   	// against the date. The comma after it is required, so a missing comma makes
	    		   	// Match fail.
	    		   	case 4 :
	    		   	    {
	    		   	    	PushFollow(Follow._day_of_week_in_basic_date_point907);
	    		   	    	day_of_week();
	    		   	    	PopFollow();

	    		   	    	Match(input, COMMA, Follow._COMMA_in_basic_date_point909); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point911); 
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point917);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point919); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point925);
	    		   	    	d9 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt5 = 2;
	    		   	    	int LA5_0 = input.LA(1);

	    		   	    	if ( (LA5_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt5 = 1;
	    		   	    	}
	    		   	    	switch (alt5) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point927); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point930); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point936);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // TryCreateDayPeriod takes (day, month, year). Here d9 is the day
	    		   	    	  // and d8 the month.
	    		   	    	  p = DateReferenceParserUtility.TryCreateDayPeriod(d9, d8, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 5 is the same month-day-year form as alternative 4 without the
	    		   	// leading weekday, and it uses the same factory.
	    		   	case 5 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point949);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point951); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point957);
	    		   	    	d9 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt6 = 2;
	    		   	    	int LA6_0 = input.LA(1);

	    		   	    	if ( (LA6_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt6 = 1;
	    		   	    	}
	    		   	    	switch (alt6) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point959); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point962); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point968);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateDayPeriod(d9, d8, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 6 is the day-first form: [THE WS] day_of_month WS full_month WS
	    		   	// qualified_year. Its arguments reach TryCreateDayPeriod in the same order as
	    		   	// in alternatives 4 and 5.
	    		   	case 6 :
	    		   	    {
	    		   	    	int alt7 = 2;
	    		   	    	int LA7_0 = input.LA(1);

	    		   	    	// The article is optional. When THE is present it must be followed by
	    		   	    	// WS, and both are then consumed.
	    		   	    	if ( (LA7_0 == THE) )
	    		   	    	{
	    		   	    	    alt7 = 1;
	    		   	    	}
	    		   	    	switch (alt7) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point978); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point980); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point988);
	    		   	    	d9 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point990); 
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point996);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point998); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1004);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateDayPeriod(d9, d8, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 7 is a month with a year and no day: full_month, then either WS
	    		   	// OF or COMMA, then WS qualified_year.
	    		   	case 7 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1017);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	int alt8 = 2;
	    		   	    	int LA8_0 = input.LA(1);

	    		   	    	// Unlike the optional commas elsewhere, one of the two connectors is
	    		   	    	// required here. WS selects the "WS OF" form and COMMA selects the
	    		   	    	// comma; any other token raises NoViableAltException immediately.
	    		   	    	if ( (LA8_0 == WS) )
	    		   	    	{
	    		   	    	    alt8 = 1;
	    		   	    	}
	    		   	    	else if ( (LA8_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt8 = 2;
	    		   	    	}
	    		   	    	else 
	    		   	    	{
	    		   	    	    NoViableAltException nvae_d8_8 =
	    		   	    	        new NoViableAltException("", CLOSE, 0, input, 1);

	    		   	    	    throw nvae_d8_8;
	    		   	    	}
	    		   	    	switch (alt8) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1020); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1022); 

	    		   	    	        }
	    		   	    	        break;
	    		   	    	    case 2 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1026); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1029); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1035);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The month and year alone go to TryCreateMonthPeriod, so the result
	    		   	    	  // is not narrowed to a day.
	    		   	    	  p = DateReferenceParserUtility.TryCreateMonthPeriod(d8, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 8 has the form [day_of_week COMMA WS] full_month WS
	    		   	// qualified_year, meaning a month and year with an optional weekday in front.
	    		   	case 8 :
	    		   	    {
	    		   	    	int alt9 = 2;
	    		   	    	int LA9_0 = input.LA(1);

	    		   	    	// The weekday test compares token types against ranges such as
	    		   	    	// FRI..FRIDAY and MON..MONDAY. It relies on those token constants
	    		   	    	// being numbered so that each range covers exactly the wanted tokens.
	    		   	    	if ( ((LA9_0 >= FRI && LA9_0 <= FRIDAY) || (LA9_0 >= MON && LA9_0 <= MONDAY) || (LA9_0 >= SAT && LA9_0 <= SATURDAY) || (LA9_0 >= SUN && LA9_0 <= SUNDAY) || (LA9_0 >= THU && LA9_0 <= THURSDAY) || (LA9_0 >= TUE && LA9_0 <= TUESDAY) || (LA9_0 >= WED && LA9_0 <= WEDNESDAY)) )
	    		   	    	{
	    		   	    	    alt9 = 1;
	    		   	    	}
	    		   	    	switch (alt9) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._day_of_week_in_basic_date_point1045);
	    		   	    	        	day_of_week();
	    		   	    	        	PopFollow();

	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1047); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1049); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1057);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1059); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1065);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // Unlike every other alternative, this one also passes
	    		   	    	  // date_stack.Peek().context, the context stored in the innermost
	    		   	    	  // date_stack frame, together with the month and year. An enclosing
	    		   	    	  // rule must have pushed a frame before this runs.
	    		   	    	  p = DateReferenceParserUtility.TryCreateMonthOrDayPeriodWithContext(d8, y3, date_stack.Peek().context);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 9 has the form full_month WS day_of_month WS OF WS
	    		   	// qualified_year. It produces a day period in the same way as alternatives 4
	    		   	// to 6.
	    		   	case 9 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1078);
	    		   	    	d8 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1080); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point1086);
	    		   	    	d9 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1088); 
	    		   	    	Match(input, OF, Follow._OF_in_basic_date_point1090); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1092); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1098);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateDayPeriod(d9, d8, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 10 is a season with a year: [THE WS] season [WS OF] WS
	    		   	// qualified_year, built by TryCreateSeason.
	    		   	case 10 :
	    		   	    {
	    		   	    	int alt10 = 2;
	    		   	    	int LA10_0 = input.LA(1);

	    		   	    	if ( (LA10_0 == THE) )
	    		   	    	{
	    		   	    	    alt10 = 1;
	    		   	    	}
	    		   	    	switch (alt10) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1108); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1110); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._season_in_basic_date_point1118);
	    		   	    	seas = season();
	    		   	    	PopFollow();

	    		   	    	int alt11 = 2;
	    		   	    	int LA11_0 = input.LA(1);

	    		   	    	// A second token of lookahead is needed because the mandatory WS
	    		   	    	// before the year also begins with WS. Only WS followed by OF enters
	    		   	    	// the optional part. For season WS OF WS year, WS OF is consumed here
	    		   	    	// and the next Match takes the second WS. For season WS year, the part
	    		   	    	// is skipped and that Match takes the only WS.
	    		   	    	if ( (LA11_0 == WS) )
	    		   	    	{
	    		   	    	    int LA11_1 = input.LA(2);

	    		   	    	    if ( (LA11_1 == OF) )
	    		   	    	    {
	    		   	    	        alt11 = 1;
	    		   	    	    }
	    		   	    	}
	    		   	    	switch (alt11) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1121); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1123); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1127); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1133);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateSeason(seas, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 11 is a quarter: [THE WS] ordinal WS QUARTER [WS OF] WS
	    		   	// qualified_year. The ordinal's value o1 is passed as the quarter number.
	    		   	case 11 :
	    		   	    {
	    		   	    	int alt12 = 2;
	    		   	    	int LA12_0 = input.LA(1);

	    		   	    	if ( (LA12_0 == THE) )
	    		   	    	{
	    		   	    	    alt12 = 1;
	    		   	    	}
	    		   	    	switch (alt12) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1143); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1145); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._ordinal_in_basic_date_point1153);
	    		   	    	o1 = ordinal();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1155); 
	    		   	    	Match(input, QUARTER, Follow._QUARTER_in_basic_date_point1157); 
	    		   	    	int alt13 = 2;
	    		   	    	int LA13_0 = input.LA(1);

	    		   	    	// Two tokens are checked here for the same reason as in the season
	    		   	    	// alternative: a lone WS still belongs to the mandatory separator
	    		   	    	// before the year.
	    		   	    	if ( (LA13_0 == WS) )
	    		   	    	{
	    		   	    	    int LA13_1 = input.LA(2);

	    		   	    	    if ( (LA13_1 == OF) )
	    		   	    	    {
	    		   	    	        alt13 = 1;
	    		   	    	    }
	    		   	    	}
	    		   	    	switch (alt13) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1160); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1162); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1166); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1172);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateQuarterYearPeriod(o1, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 12 is LAST QUARTER: [THE WS] LAST WS QUARTER [WS OF] WS
	    		   	// qualified_year.
	    		   	case 12 :
	    		   	    {
	    		   	    	int alt14 = 2;
	    		   	    	int LA14_0 = input.LA(1);

	    		   	    	if ( (LA14_0 == THE) )
	    		   	    	{
	    		   	    	    alt14 = 1;
	    		   	    	}
	    		   	    	switch (alt14) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1182); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1184); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, LAST, Follow._LAST_in_basic_date_point1188); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1190); 
	    		   	    	Match(input, QUARTER, Follow._QUARTER_in_basic_date_point1192); 
	    		   	    	int alt15 = 2;
	    		   	    	int LA15_0 = input.LA(1);

	    		   	    	if ( (LA15_0 == WS) )
	    		   	    	{
	    		   	    	    int LA15_1 = input.LA(2);

	    		   	    	    if ( (LA15_1 == OF) )
	    		   	    	    {
	    		   	    	        alt15 = 1;
	    		   	    	    }
	    		   	    	}
	    		   	    	switch (alt15) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1195); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1197); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1201); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1207);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // LAST QUARTER passes the literal 4 where alternative 11 passes the
	    		   	    	  // parsed ordinal. It is therefore built as quarter number 4 of the
	    		   	    	  // year.
	    		   	    	  p = DateReferenceParserUtility.TryCreateQuarterYearPeriod(4, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 13 is a half-year: [THE WS] ordinal WS HALF [WS OF] WS
	    		   	// qualified_year, with the ordinal o2 passed as the half number.
	    		   	case 13 :
	    		   	    {
	    		   	    	int alt16 = 2;
	    		   	    	int LA16_0 = input.LA(1);

	    		   	    	if ( (LA16_0 == THE) )
	    		   	    	{
	    		   	    	    alt16 = 1;
	    		   	    	}
	    		   	    	switch (alt16) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1217); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1219); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._ordinal_in_basic_date_point1227);
	    		   	    	o2 = ordinal();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1229); 
	    		   	    	Match(input, HALF, Follow._HALF_in_basic_date_point1231); 
	    		   	    	int alt17 = 2;
	    		   	    	int LA17_0 = input.LA(1);

	    		   	    	if ( (LA17_0 == WS) )
	    		   	    	{
	    		   	    	    int LA17_1 = input.LA(2);

	    		   	    	    if ( (LA17_1 == OF) )
	    		   	    	    {
	    		   	    	        alt17 = 1;
	    		   	    	    }
	    		   	    	}
	    		   	    	switch (alt17) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1234); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1236); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1240); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1246);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateHalfPeriod(o2, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 14 accepts LAST or LATTER before HALF and builds the second half
	    		   	// of the year.
	    		   	case 14 :
	    		   	    {
	    		   	    	int alt18 = 2;
	    		   	    	int LA18_0 = input.LA(1);

	    		   	    	if ( (LA18_0 == THE) )
	    		   	    	{
	    		   	    	    alt18 = 1;
	    		   	    	}
	    		   	    	switch (alt18) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1256); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1258); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	// LAST and LATTER are accepted as a token set. A matching token is
	    		   	    	// consumed directly, and state.errorRecovery is cleared just as a
	    		   	    	// successful Match would do. Any other token raises
	    		   	    	// MismatchedSetException, which the catch block handles.
	    		   	    	if ( input.LA(1) == LAST || input.LA(1) == LATTER )
	    		   	    	{
	    		   	    	    input.Consume();
	    		   	    	    state.errorRecovery = false;
	    		   	    	}
	    		   	    	else 
	    		   	    	{
	    		   	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
	    		   	    	    throw mse;
	    		   	    	}

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1268); 
	    		   	    	Match(input, HALF, Follow._HALF_in_basic_date_point1270); 
	    		   	    	int alt19 = 2;
	    		   	    	int LA19_0 = input.LA(1);

	    		   	    	if ( (LA19_0 == WS) )
	    		   	    	{
	    		   	    	    int LA19_1 = input.LA(2);

	    		   	    	    if ( (LA19_1 == OF) )
	    		   	    	    {
	    		   	    	        alt19 = 1;
	    		   	    	    }
	    		   	    	}
	    		   	    	switch (alt19) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1273); 
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1275); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1279); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1285);
	    		   	    	y3 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The literal 2 takes the place of the parsed ordinal used in
	    		   	    	  // alternative 13, so "last half" and "latter half" both build half
	    		   	    	  // number 2.
	    		   	    	  p = DateReferenceParserUtility.TryCreateHalfPeriod(2, y3);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 15 has the form [THE WS] ordinal, then a separator, then an
	    		   	// optional modifier_prefix, then qualified_year. The three values go to
	    		   	// TryCreateDoubleOrdinalYearPeriod.
	    		   	case 15 :
	    		   	    {
	    		   	    	int alt20 = 2;
	    		   	    	int LA20_0 = input.LA(1);

	    		   	    	if ( (LA20_0 == THE) )
	    		   	    	{
	    		   	    	    alt20 = 1;
	    		   	    	}
	    		   	    	switch (alt20) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1295); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1297); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._ordinal_in_basic_date_point1305);
	    		   	    	o3 = ordinal();
	    		   	    	PopFollow();

	    		   	    	// This chooses the separator form. SLASH or WS leads straight into
	    		   	    	// uncertainty_separator. DASH needs a second token: DASH OR selects
	    		   	    	// the literal DASH OR WS form, and DASH followed by SLASH or WS
	    		   	    	// selects DASH plus uncertainty_separator. Any other token, after the
	    		   	    	// ordinal or after DASH, raises NoViableAltException.
	    		   	    	int alt21 = 3;
	    		   	    	switch ( input.LA(1) ) 
	    		   	    	{
	    		   	    	case SLASH:
	    		   	    	case WS:
	    		   	    		{
	    		   	    	    alt21 = 1;
	    		   	    	    }
	    		   	    		break;
	    		   	    	case DASH:
	    		   	    		{
	    		   	    	    int LA21_4 = input.LA(2);

	    		   	    	    if ( (LA21_4 == OR) )
	    		   	    	    {
	    		   	    	        alt21 = 3;
	    		   	    	    }
	    		   	    	    else if ( (LA21_4 == SLASH || LA21_4 == WS) )
	    		   	    	    {
	    		   	    	        alt21 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d21_4 =
	    		   	    	            new NoViableAltException("", EIGHTIES, 2, input, 2);

	    		   	    	        throw nvae_d21_4;
	    		   	    	    }
	    		   	    	    }
	    		   	    		break;
	    		   	    	default:
	    		   	    	    NoViableAltException nvae_d21_0 =
	    		   	    	        new NoViableAltException("", EIGHTIES, 0, input, 1);

	    		   	    	    throw nvae_d21_0;
	    		   	    	}

	    		   	    	switch (alt21) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._uncertainty_separator_in_basic_date_point1308);
	    		   	    	        	uncertainty_separator();
	    		   	    	        	PopFollow();

	    		   	    	        }
	    		   	    	        break;
	    		   	    	    case 2 :
	    		   	    	        {
	    		   	    	        	Match(input, DASH, Follow._DASH_in_basic_date_point1312); 
	    		   	    	        	PushFollow(Follow._uncertainty_separator_in_basic_date_point1314);
	    		   	    	        	uncertainty_separator();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;
	    		   	    	    case 3 :
	    		   	    	        {
	    		   	    	        	Match(input, DASH, Follow._DASH_in_basic_date_point1318); 
	    		   	    	        	Match(input, OR, Follow._OR_in_basic_date_point1320); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1322); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	// This decides whether a modifier_prefix precedes the year. The tokens
	    		   	    	// listed directly decide on their own. By default alt22 is 2, which
	    		   	    	// means no modifier: m1 stays None and the tokens are left for
	    		   	    	// qualified_year.
	    		   	    	int alt22 = 2;
	    		   	    	switch ( input.LA(1) ) 
	    		   	    	{
	    		   	    	case ABOUT:
	    		   	    	case AFTER:
	    		   	    	case APPROXIMATELY:
	    		   	    	case AROUND:
	    		   	    	case AT:
	    		   	    	case BEGINNING:
	    		   	    	case CA:
	    		   	    	case CIRCA:
	    		   	    	case CLOSE:
	    		   	    	case EARLY:
	    		   	    	case END:
	    		   	    	case LATE:
	    		   	    	case LATER:
	    		   	    	case MID:
	    		   	    	case MIDDLE:
	    		   	    	case NEAR:
	    		   	    	case TOWARD:
	    		   	    	case TOWARDS:
	    		   	    	case VERY:
	    		   	    		{
	    		   	    	    alt22 = 1;
	    		   	    	    }
	    		   	    	    break;
	    		   	    	// LETTER_C alone cannot decide. A modifier is chosen only for LETTER_C
	    		   	    	// WS, or for LETTER_C PERIOD WS followed by one of the token types
	    		   	    	// listed at the fourth position. Every other sequence starting with
	    		   	    	// LETTER_C is left for qualified_year.
	    		   	    	case LETTER_C:
	    		   	    		{
	    		   	    	    int LA22_2 = input.LA(2);

	    		   	    	    if ( (LA22_2 == PERIOD) )
	    		   	    	    {
	    		   	    	        int LA22_17 = input.LA(3);

	    		   	    	        if ( (LA22_17 == WS) )
	    		   	    	        {
	    		   	    	            int LA22_18 = input.LA(4);

	    		   	    	            if ( (LA22_18 == AD ||
	    		   	    	                  (LA22_18 >= BC && LA22_18 <= BCE) ||
	    		   	    	                  LA22_18 == CE ||
	    		   	    	                  (LA22_18 >= EIGHTEENTH && LA22_18 <= EIGHTH) ||
	    		   	    	                  (LA22_18 >= EIGHTIETH && LA22_18 <= EIGHTY) ||
	    		   	    	                  LA22_18 == ELEVENTH ||
	    		   	    	                  (LA22_18 >= FIFTEENTH && LA22_18 <= FIFTH) ||
	    		   	    	                  (LA22_18 >= FIFTIETH && LA22_18 <= FIRST) ||
	    		   	    	                  LA22_18 == FORTY ||
	    		   	    	                  (LA22_18 >= FOURTEENTH && LA22_18 <= FOURTIETH) ||
	    		   	    	                  (LA22_18 >= LETTER_A && LA22_18 <= LETTER_C) ||
	    		   	    	                  (LA22_18 >= LONG_NUMBER && LA22_18 <= LST) ||
	    		   	    	                  LA22_18 == NINETEENTH ||
	    		   	    	                  (LA22_18 >= NINETIETH && LA22_18 <= NINTH) ||
	    		   	    	                  LA22_18 == ONE_DIGIT_NUMBER ||
	    		   	    	                  LA22_18 == SECOND ||
	    		   	    	                  (LA22_18 >= SEVENTEENTH && LA22_18 <= SEVENTH) ||
	    		   	    	                  (LA22_18 >= SEVENTIETH && LA22_18 <= SEVENTY) ||
	    		   	    	                  (LA22_18 >= SIXTEENTH && LA22_18 <= SIXTH) ||
	    		   	    	                  (LA22_18 >= SIXTIETH && LA22_18 <= SIXTY) ||
	    		   	    	                  LA22_18 == TENTH ||
	    		   	    	                  (LA22_18 >= THE && LA22_18 <= THIRD) ||
	    		   	    	                  LA22_18 == THIRTEENTH ||
	    		   	    	                  (LA22_18 >= THIRTIETH && LA22_18 <= THIRTY) ||
	    		   	    	                  LA22_18 == THREE_DIGIT_NUMBER ||
	    		   	    	                  LA22_18 == TWELFTH ||
	    		   	    	                  (LA22_18 >= TWENTIETH && LA22_18 <= TWENTY) ||
	    		   	    	                  LA22_18 == TWO_DIGIT_NUMBER) )
	    		   	    	            {
	    		   	    	                alt22 = 1;
	    		   	    	            }
	    		   	    	        }
	    		   	    	    }
	    		   	    	    else if ( (LA22_2 == WS) )
	    		   	    	    {
	    		   	    	        alt22 = 1;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	// THE starts a modifier only when followed by WS and then BEGINNING,
	    		   	    	// CLOSE, EARLY, END, or a type in the LATE..LATER or MID..MIDDLE
	    		   	    	// ranges. Otherwise THE is left for qualified_year to consume.
	    		   	    	case THE:
	    		   	    		{
	    		   	    	    int LA22_7 = input.LA(2);

	    		   	    	    if ( (LA22_7 == WS) )
	    		   	    	    {
	    		   	    	        int LA22_16 = input.LA(3);

	    		   	    	        if ( (LA22_16 == BEGINNING || LA22_16 == CLOSE || LA22_16 == EARLY || LA22_16 == END || (LA22_16 >= LATE && LA22_16 <= LATER) || (LA22_16 >= MID && LA22_16 <= MIDDLE)) )
	    		   	    	        {
	    		   	    	            alt22 = 1;
	    		   	    	        }
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	}

	    		   	    	switch (alt22) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._modifier_prefix_in_basic_date_point1330);
	    		   	    	        	m1 = modifier_prefix();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1338);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The ordinal o3, the year y1 and the modifier m1 are combined here;
	    		   	    	  // m1 is None when no prefix was found.
	    		   	    	  p = DateReferenceParserUtility.TryCreateDoubleOrdinalYearPeriod(o3, y1, m1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 16 is two full dates joined by uncertainty_separator. Each date
	    		   	// has the form full_month WS day_of_month [COMMA] WS qualified_year.
	    		   	case 16 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1351);
	    		   	    	d1 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1353); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point1359);
	    		   	    	d2 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt23 = 2;
	    		   	    	int LA23_0 = input.LA(1);

	    		   	    	if ( (LA23_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt23 = 1;
	    		   	    	}
	    		   	    	switch (alt23) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1361); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1364); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1370);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1374);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1380);
	    		   	    	d7 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1382); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point1388);
	    		   	    	d8 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt24 = 2;
	    		   	    	int LA24_0 = input.LA(1);

	    		   	    	if ( (LA24_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt24 = 1;
	    		   	    	}
	    		   	    	switch (alt24) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1390); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1393); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1399);
	    		   	    	y2 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The arguments form two triples, each in day, month, year order:
	    		   	    	  // (d2, d1, y1) for the first date and (d8, d7, y2) for the second.
	    		   	    	  // In this alternative d8 holds a day, not a month.
	    		   	    	  p = DateReferenceParserUtility.TryCreateTwoDayPeriod(d2, d1, y1, d8, d7, y2);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 17 is two days in one month: full_month WS day_of_month,
	    		   	// separator, day_of_month [COMMA] WS qualified_year.
	    		   	case 17 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1412);
	    		   	    	d1 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1414); 
	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point1420);
	    		   	    	d2 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1422);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._day_of_month_in_basic_date_point1428);
	    		   	    	d8 = day_of_month();
	    		   	    	PopFollow();

	    		   	    	int alt25 = 2;
	    		   	    	int LA25_0 = input.LA(1);

	    		   	    	if ( (LA25_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt25 = 1;
	    		   	    	}
	    		   	    	switch (alt25) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1430); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1433); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1439);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The second date reuses d1 and y1, so both days share the single
	    		   	    	  // month and year. The year is written once, after the second day.
	    		   	    	  p = DateReferenceParserUtility.TryCreateTwoDayPeriod(d2, d1, y1, d8, d1, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 18 is two month-year pairs: full_month WS qualified_year,
	    		   	// separator, full_month WS qualified_year.
	    		   	case 18 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1452);
	    		   	    	d1 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1454); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1460);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1462);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1468);
	    		   	    	d7 = full_month();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1470); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1476);
	    		   	    	y2 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // The arguments go in (month, year) pairs, first the start pair and
	    		   	    	  // then the end pair.
	    		   	    	  p = DateReferenceParserUtility.TryCreateTwoMonthPeriod(d1, y1, d7, y2);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 19 is two months sharing one year: full_month, separator,
	    		   	// full_month [COMMA] WS qualified_year.
	    		   	case 19 :
	    		   	    {
	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1489);
	    		   	    	d1 = full_month();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1491);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._full_month_in_basic_date_point1497);
	    		   	    	d7 = full_month();
	    		   	    	PopFollow();

	    		   	    	int alt26 = 2;
	    		   	    	int LA26_0 = input.LA(1);

	    		   	    	if ( (LA26_0 == COMMA) )
	    		   	    	{
	    		   	    	    alt26 = 1;
	    		   	    	}
	    		   	    	switch (alt26) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, COMMA, Follow._COMMA_in_basic_date_point1499); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1502); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1508);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // y1 is passed for both months because the text gives only one year.
	    		   	    	  p = DateReferenceParserUtility.TryCreateTwoMonthPeriod(d1, y1, d7, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 20 is two years joined by uncertainty_separator, passed in order
	    		   	// to TryCreateDoublePeriod.
	    		   	case 20 :
	    		   	    {
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1521);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1523);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1529);
	    		   	    	y2 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateDoublePeriod(y1, y2);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 21 has the form [THE WS] ordinal WS decade WS OF WS
	    		   	// qualified_year. The decade rule's value is discarded, so only o1 and y1
	    		   	// reach TryCreateDecade.
	    		   	case 21 :
	    		   	    {
	    		   	    	int alt27 = 2;
	    		   	    	int LA27_0 = input.LA(1);

	    		   	    	if ( (LA27_0 == THE) )
	    		   	    	{
	    		   	    	    alt27 = 1;
	    		   	    	}
	    		   	    	switch (alt27) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1539); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1541); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._ordinal_in_basic_date_point1549);
	    		   	    	o1 = ordinal();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1551); 
	    		   	    	PushFollow(Follow._decade_in_basic_date_point1553);
	    		   	    	decade();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1555); 
	    		   	    	Match(input, OF, Follow._OF_in_basic_date_point1557); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1559); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1565);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateDecade(o1, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 22 is the same decade form with LAST in place of the ordinal. It
	    		   	// needs no ordinal, and only the year is passed to TryCreateLastDecade.
	    		   	case 22 :
	    		   	    {
	    		   	    	int alt28 = 2;
	    		   	    	int LA28_0 = input.LA(1);

	    		   	    	if ( (LA28_0 == THE) )
	    		   	    	{
	    		   	    	    alt28 = 1;
	    		   	    	}
	    		   	    	switch (alt28) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1575); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1577); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, LAST, Follow._LAST_in_basic_date_point1581); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1583); 
	    		   	    	PushFollow(Follow._decade_in_basic_date_point1585);
	    		   	    	decade();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1587); 
	    		   	    	Match(input, OF, Follow._OF_in_basic_date_point1589); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1591); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1597);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateLastDecade(y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 23 is a winter spanning two years: [THE WS] MIDWINTER|WINTER WS
	    		   	// [OF WS] qualified_year, separator, qualified_year.
	    		   	case 23 :
	    		   	    {
	    		   	    	int alt29 = 2;
	    		   	    	int LA29_0 = input.LA(1);

	    		   	    	if ( (LA29_0 == THE) )
	    		   	    	{
	    		   	    	    alt29 = 1;
	    		   	    	}
	    		   	    	switch (alt29) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1607); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1609); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	// This uses the same set-match pattern as the LAST/LATTER case. One of
	    		   	    	// the two winter tokens is consumed directly, and anything else throws
	    		   	    	// MismatchedSetException.
	    		   	    	if ( input.LA(1) == MIDWINTER || input.LA(1) == WINTER )
	    		   	    	{
	    		   	    	    input.Consume();
	    		   	    	    state.errorRecovery = false;
	    		   	    	}
	    		   	    	else 
	    		   	    	{
	    		   	    	    MismatchedSetException mse = new MismatchedSetException(null,input);
	    		   	    	    throw mse;
	    		   	    	}

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1619); 
	    		   	    	int alt30 = 2;
	    		   	    	int LA30_0 = input.LA(1);

	    		   	    	// A single token of lookahead is enough here because the WS after the
	    		   	    	// season word has already been consumed. The optional part is OF
	    		   	    	// followed by its own WS.
	    		   	    	if ( (LA30_0 == OF) )
	    		   	    	{
	    		   	    	    alt30 = 1;
	    		   	    	}
	    		   	    	switch (alt30) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, OF, Follow._OF_in_basic_date_point1622); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1624); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1632);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._uncertainty_separator_in_basic_date_point1634);
	    		   	    	uncertainty_separator();
	    		   	    	PopFollow();

	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1640);
	    		   	    	y2 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  // Both years go to TryCreateWinterSeason in text order.
	    		   	    	  p = DateReferenceParserUtility.TryCreateWinterSeason(y1, y2);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 24 has the form number LETTER_H WS qualified_year. LETTER_H must
	    		   	// directly follow the number, with no WS between them, and the number o2 is
	    		   	// passed as the half number.
	    		   	case 24 :
	    		   	    {
	    		   	    	PushFollow(Follow._number_in_basic_date_point1653);
	    		   	    	o2 = number();
	    		   	    	PopFollow();

	    		   	    	Match(input, LETTER_H, Follow._LETTER_H_in_basic_date_point1655); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1657); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1663);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateHalfPeriod(o2, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 25 is the quarter counterpart: number LETTER_Q WS
	    		   	// qualified_year, with o1 passed as the quarter number.
	    		   	case 25 :
	    		   	    {
	    		   	    	PushFollow(Follow._number_in_basic_date_point1676);
	    		   	    	o1 = number();
	    		   	    	PopFollow();

	    		   	    	Match(input, LETTER_Q, Follow._LETTER_Q_in_basic_date_point1678); 
	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1680); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1686);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = DateReferenceParserUtility.TryCreateQuarterYearPeriod(o1, y1);

	    		   	    }
	    		   	    break;
	    		   	// Alternative 26 is a bare year. The qualified_year result is returned as it
	    		   	// is, without a factory call.
	    		   	case 26 :
	    		   	    {
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1699);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = y1;

	    		   	    }
	    		   	    break;
	    		   	// Alternative 27 has the form [THE WS] year_word WS qualified_year. The
	    		   	// year_word value is discarded, and the year result itself becomes p.
	    		   	case 27 :
	    		   	    {
	    		   	    	int alt31 = 2;
	    		   	    	int LA31_0 = input.LA(1);

	    		   	    	if ( (LA31_0 == THE) )
	    		   	    	{
	    		   	    	    alt31 = 1;
	    		   	    	}
	    		   	    	switch (alt31) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	Match(input, THE, Follow._THE_in_basic_date_point1709); 
	    		   	    	        	Match(input, WS, Follow._WS_in_basic_date_point1711); 

	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	PushFollow(Follow._year_word_in_basic_date_point1715);
	    		   	    	year_word();
	    		   	    	PopFollow();

	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1717); 
	    		   	    	PushFollow(Follow._qualified_year_in_basic_date_point1723);
	    		   	    	y1 = qualified_year();
	    		   	    	PopFollow();

	    		   	    	  p = y1;

	    		   	    }
	    		   	    break;
	    		   	// Alternative 28 is a number joined directly to a non-date word. It consumes
	    		   	// those tokens but builds no result, so p stays null.
	    		   	case 28 :
	    		   	    {
	    		   	    	int alt32 = 2;
	    		   	    	// This chooses between number and separated_number. For one-, two- or
	    		   	    	// three-digit numbers, a second token of COMMA selects
	    		   	    	// separated_number, while COLON, LETTER_I, LETTER_Q,
	    		   	    	// NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE or the listed LETTER
	    		   	    	// ranges select plain number. Any other second token raises
	    		   	    	// NoViableAltException. LONG_NUMBER always selects plain number
	    		   	    	// without further lookahead.
	    		   	    	switch ( input.LA(1) ) 
	    		   	    	{
	    		   	    	case ONE_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA32_1 = input.LA(2);

	    		   	    	    if ( (LA32_1 == COLON || (LA32_1 >= LETTER_A && LA32_1 <= LETTER_B) || (LA32_1 >= LETTER_D && LA32_1 <= LETTER_F) || LA32_1 == LETTER_I || (LA32_1 >= LETTER_L && LA32_1 <= LETTER_N) || LA32_1 == LETTER_Q || LA32_1 == NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE) )
	    		   	    	    {
	    		   	    	        alt32 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA32_1 == COMMA) )
	    		   	    	    {
	    		   	    	        alt32 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d32_1 =
	    		   	    	            new NoViableAltException("", FIFTH, 1, input, 2);

	    		   	    	        throw nvae_d32_1;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case TWO_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA32_2 = input.LA(2);

	    		   	    	    if ( (LA32_2 == COLON || (LA32_2 >= LETTER_A && LA32_2 <= LETTER_B) || (LA32_2 >= LETTER_D && LA32_2 <= LETTER_F) || LA32_2 == LETTER_I || (LA32_2 >= LETTER_L && LA32_2 <= LETTER_N) || LA32_2 == LETTER_Q || LA32_2 == NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE) )
	    		   	    	    {
	    		   	    	        alt32 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA32_2 == COMMA) )
	    		   	    	    {
	    		   	    	        alt32 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d32_2 =
	    		   	    	            new NoViableAltException("", FIFTH, 2, input, 2);

	    		   	    	        throw nvae_d32_2;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case THREE_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA32_3 = input.LA(2);

	    		   	    	    if ( (LA32_3 == COLON || (LA32_3 >= LETTER_A && LA32_3 <= LETTER_B) || (LA32_3 >= LETTER_D && LA32_3 <= LETTER_F) || LA32_3 == LETTER_I || (LA32_3 >= LETTER_L && LA32_3 <= LETTER_N) || LA32_3 == LETTER_Q || LA32_3 == NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE) )
	    		   	    	    {
	    		   	    	        alt32 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA32_3 == COMMA) )
	    		   	    	    {
	    		   	    	        alt32 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d32_3 =
	    		   	    	            new NoViableAltException("", FIFTH, 3, input, 2);

	    		   	    	        throw nvae_d32_3;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case LONG_NUMBER:
	    		   	    		{
	    		   	    	    alt32 = 1;
	    		   	    	    }
	    		   	    	    break;
	    		   	    	default:
	    		   	    	    NoViableAltException nvae_d32_0 =
	    		   	    	        new NoViableAltException("", FIFTH, 0, input, 1);

	    		   	    	    throw nvae_d32_0;
	    		   	    	}

	    		   	    	switch (alt32) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._number_in_basic_date_point1734);
	    		   	    	        	number();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;
	    		   	    	    case 2 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._separated_number_in_basic_date_point1738);
	    		   	    	        	separated_number();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	// No WS is matched before this sub-rule, so the non-date word must
	    		   	    	// follow the number directly.
	    		   	    	PushFollow(Follow._non_date_after_number_without_whitespace_in_basic_date_point1741);
	    		   	    	non_date_after_number_without_whitespace();
	    		   	    	PopFollow();

	    		   	    	// Besides consuming tokens, this flag on the innermost date_stack
	    		   	    	// frame is the only effect of this alternative. It requires a frame to
	    		   	    	// have been pushed by an enclosing rule.
	    		   	    	date_stack.Peek().failDetect = true;

	    		   	    }
	    		   	    break;
	    		   	// Alternative 29 is the whitespace counterpart of alternative 28: a number or
	    		   	// separated_number, then WS, then non_date_after_number_with_whitespace.
	    		   	case 29 :
	    		   	    {
	    		   	    	int alt33 = 2;
	    		   	    	// For one-, two- or three-digit numbers, a second token of WS selects
	    		   	    	// plain number and COMMA selects separated_number; anything else
	    		   	    	// raises NoViableAltException. LONG_NUMBER always selects plain
	    		   	    	// number.
	    		   	    	switch ( input.LA(1) ) 
	    		   	    	{
	    		   	    	case ONE_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA33_1 = input.LA(2);

	    		   	    	    if ( (LA33_1 == WS) )
	    		   	    	    {
	    		   	    	        alt33 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA33_1 == COMMA) )
	    		   	    	    {
	    		   	    	        alt33 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d33_1 =
	    		   	    	            new NoViableAltException("", FIFTIES, 1, input, 2);

	    		   	    	        throw nvae_d33_1;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case TWO_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA33_2 = input.LA(2);

	    		   	    	    if ( (LA33_2 == WS) )
	    		   	    	    {
	    		   	    	        alt33 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA33_2 == COMMA) )
	    		   	    	    {
	    		   	    	        alt33 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d33_2 =
	    		   	    	            new NoViableAltException("", FIFTIES, 2, input, 2);

	    		   	    	        throw nvae_d33_2;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case THREE_DIGIT_NUMBER:
	    		   	    		{
	    		   	    	    int LA33_3 = input.LA(2);

	    		   	    	    if ( (LA33_3 == WS) )
	    		   	    	    {
	    		   	    	        alt33 = 1;
	    		   	    	    }
	    		   	    	    else if ( (LA33_3 == COMMA) )
	    		   	    	    {
	    		   	    	        alt33 = 2;
	    		   	    	    }
	    		   	    	    else 
	    		   	    	    {
	    		   	    	        NoViableAltException nvae_d33_3 =
	    		   	    	            new NoViableAltException("", FIFTIES, 3, input, 2);

	    		   	    	        throw nvae_d33_3;
	    		   	    	    }
	    		   	    	    }
	    		   	    	    break;
	    		   	    	case LONG_NUMBER:
	    		   	    		{
	    		   	    	    alt33 = 1;
	    		   	    	    }
	    		   	    	    break;
	    		   	    	default:
	    		   	    	    NoViableAltException nvae_d33_0 =
	    		   	    	        new NoViableAltException("", FIFTIES, 0, input, 1);

	    		   	    	    throw nvae_d33_0;
	    		   	    	}

	    		   	    	switch (alt33) 
	    		   	    	{
	    		   	    	    case 1 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._number_in_basic_date_point1751);
	    		   	    	        	number();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;
	    		   	    	    case 2 :
	    		   	    	        {
	    		   	    	        	PushFollow(Follow._separated_number_in_basic_date_point1755);
	    		   	    	        	separated_number();
	    		   	    	        	PopFollow();


	    		   	    	        }
	    		   	    	        break;

	    		   	    	}


	    		   	    	Match(input, WS, Follow._WS_in_basic_date_point1758); 
	    		   	    	PushFollow(Follow._non_date_after_number_with_whitespace_in_basic_date_point1760);
	    		   	    	non_date_after_number_with_whitespace();
	    		   	    	PopFollow();

	    		   	    	// As in alternative 28, the only result is the failDetect flag on the
	    		   	    	// innermost date_stack frame, and p is left null.
	    		   	    	date_stack.Peek().failDetect = true;

	    		   	    }
	    		   	    break;
	    		}
	    }
		catch (RecognitionException re) 
		{
		    // ReportError records the error; while state.errorRecovery is set, the runtime
		    // suppresses further reports. Recover then skips tokens until it reaches one in the
		    // current follow set. Nothing is rethrown, so the caller carries on with p. A factory
		    // call is always the last step of an alternative, so p is still null here.
		    ReportError(re);
		    Recover(input, re);
		}
	    // The result is returned whether the alternative completed or was cut short by a caught
	    // error.
	    return p;

	}

       
	}
}
