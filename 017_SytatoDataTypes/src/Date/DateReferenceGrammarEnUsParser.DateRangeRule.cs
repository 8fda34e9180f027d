/*
 * Recognises one English date-range phrase and turns it into a DatePeriodRange for the enclosing
 * date rule. The DFA dfa23 first picks one of fourteen alternatives from the upcoming tokens. The
 * chosen case then matches its tokens in a fixed order, calling sub-rules such as date_point,
 * qualified_year, full_month, ordinal, day_of_month and modifier_prefix, each wrapped in
 * PushFollow/PopFollow. It then passes the captured values, plus the context on top of date_stack,
 * to a DateReferenceParserUtility factory. Several cases also lower the score held in that same
 * stack frame. A recognition error is reported and recovered, and the method returns whatever
 * range was assigned before the error, so a caller can get null.
 */
namespace  Sytato.DataTypes.Date 
{


	using Antlr.Runtime;

	using Sytato.DataTypes.Languages;
	using Sytato.Globalization.Date;

	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{
		/// <summary>
		/// Only one alternative runs per call. range is set only by that alternative's final
		/// action, which runs after every token of the alternative has been matched. The method
		/// reads date_stack.Peek(), so an enclosing rule must already have pushed a frame holding
		/// context and score.
		/// </summary>
		[GrammarRule("date_range")]
		private DatePeriodRange date_range()
		{
			// Stays null when matching fails before the action, and is returned as is after
			// recovery.
			DatePeriodRange range = null;

			// These locals are shared across alternatives; for example, date_point3 is filled by
			// case 1 or case 3. Since only one case runs per call, values from different
			// alternatives never mix.
			DatePeriodPointParseResult date_point3 = null;
			DatePeriodPointParseResult date_point4 = null;
			// The month and day values start at 0 and are only read by the alternatives that
			// assign them.
			int full_month5 = 0;
			int full_month6 = 0;
			DatePeriodPointParseResult qualified_year7 = null;
			DatePeriodPointParseResult range_begin9 = null;
			DatePeriodPointParseResult range_end10 = null;
			// Ordinals are held as long, while full_month and day_of_month yield int, so the
			// day-range factory gets long arguments in cases 6 and 9 and int arguments in cases 11
			// and 12.
			long ordinal11 = 0L;
			int full_month13 = 0;
			// Modifiers default to None, so a factory that takes modifiers gets None whenever the
			// optional modifier_prefix was skipped.
			DateReferenceModifier modifier_prefix15 = DateReferenceModifier.None;
			long ordinal16 = 0L;
			long ordinal17 = 0L;
			DateReferenceModifier modifier_prefix18 = DateReferenceModifier.None;
			int day_of_month19 = 0;
			int day_of_month20 = 0;

			try
			{
				// The starting value 14 is overwritten at once by Predict, which looks as far
				// ahead as it needs. If no alternative fits, the failure surfaces as a
				// RecognitionException and is handled by the catch at the end.
				int alt23 = 14;
				alt23 = dfa23.Predict(input);

				// Each case below is one shape of range phrase; the comments on each case give the
				// token order it expects.
				switch (alt23)
				{
				// Shape: optional FROM WS, then date_point, range_separator, date_point.
				case 1:
					{
					{
					// Every optional part in this method follows the same pattern: the alt
					// variable starts at 2, which means skip, and becomes 1 only when lookahead
					// shows the optional tokens are present. The empty try/finally around the peek
					// has no effect.
					int alt1 = 2;
					try 
						{
						// LA(1) only peeks at the next token type and consumes nothing. Here token
						// 70 is the one later matched with the FROM follow set.
						int LA1_0 = input.LA(1);

						if ((LA1_0 == 70))
						{
						    alt1 = 1;
						}
					}
					finally
					{
					}
					switch (alt1)
					{
					case 1:
						{
						// Match consumes the expected token type or throws. The follow set is used
						// only for error recovery.
						Match(input,70,Follow._FROM_in_date_range176); 
						Match(input,210,Follow._WS_in_date_range178); 
						}
						break;

					}

					// PushFollow records what may come after the sub-rule so recovery inside
					// date_point can resynchronise. PopFollow must be paired with it so the follow
					// stack stays balanced.
					PushFollow(Follow._date_point_in_date_range186);
					date_point3 = date_point();
					PopFollow();

					// The result of range_separator is not kept; the call is made only to consume
					// the separator tokens.
					PushFollow(Follow._range_separator_in_date_range188);
					range_separator();
					PopFollow();

					PushFollow(Follow._date_point_in_date_range194);
					date_point4 = date_point();
					PopFollow();


					    // The range is built from the two parsed points and the frame context.
					    range = DateReferenceParserUtility.TryCreateRange(date_point3, date_point4, date_stack.Peek().context);
					    // The score is passed by ref to a field of the object returned by Peek, so
					    // the enclosing rule sees the change in its own frame.
					    DowngradeScoreForBcYearRanges(date_point3, date_point4, range, ref date_stack.Peek().score);

					}
					}
					break;
				// Shape: BETWEEN WS month WS AND WS month, an optional COMMA, then WS and a
				// qualified year. The year applies to both months.
				case 2:
					{
					{
					Match(input,22,Follow._BETWEEN_in_date_range203); 
					Match(input,210,Follow._WS_in_date_range205); 
					PushFollow(Follow._full_month_in_date_range211);
					full_month5 = full_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range213); 
					Match(input,8,Follow._AND_in_date_range215); 
					Match(input,210,Follow._WS_in_date_range217); 
					PushFollow(Follow._full_month_in_date_range223);
					full_month6 = full_month();
					PopFollow();

					// The comma is optional, but the WS after it is required. So "month, year" and
					// "month year" both match, while a comma with no following whitespace does
					// not.
					int alt2 = 2;
					try 
						{
						int LA2_0 = input.LA(1);

						if ((LA2_0 == 33))
						{
						    alt2 = 1;
						}
					}
					finally
					{
					}
					switch (alt2)
					{
					case 1:
						{
						Match(input,33,Follow._COMMA_in_date_range225); 
						}
						break;

					}

					Match(input,210,Follow._WS_in_date_range228); 
					PushFollow(Follow._qualified_year_in_date_range234);
					qualified_year7 = qualified_year();
					PopFollow();


					    // Two month numbers and one year go to the month-range factory. Bounds on
					    // the month values are left to that factory.
					    range = DateReferenceParserUtility.TryCreateMonthRange(full_month5, full_month6, qualified_year7, date_stack.Peek().context);

					}
					}
					break;
				// Shape: BETWEEN WS date_point WS AND WS date_point. It shares the same range
				// build and score step as case 1.
				case 3:
					{
					{
					Match(input,22,Follow._BETWEEN_in_date_range243); 
					Match(input,210,Follow._WS_in_date_range245); 
					PushFollow(Follow._date_point_in_date_range251);
					date_point3 = date_point();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range253); 
					Match(input,8,Follow._AND_in_date_range255); 
					Match(input,210,Follow._WS_in_date_range257); 
					PushFollow(Follow._date_point_in_date_range263);
					date_point4 = date_point();
					PopFollow();


					    range = DateReferenceParserUtility.TryCreateRange(date_point3, date_point4, date_stack.Peek().context);
					    DowngradeScoreForBcYearRanges(date_point3, date_point4, range, ref date_stack.Peek().score);

					}
					}
					break;
				// Shape: BETWEEN WS qualified_year range_separator qualified_year. The years are
				// stored in range_begin9 and range_end10.
				case 4:
					{
					{
					Match(input,22,Follow._BETWEEN_in_date_range272); 
					Match(input,210,Follow._WS_in_date_range274); 
					PushFollow(Follow._qualified_year_in_date_range280);
					range_begin9 = qualified_year();
					PopFollow();

					PushFollow(Follow._range_separator_in_date_range282);
					range_separator();
					PopFollow();

					PushFollow(Follow._qualified_year_in_date_range288);
					range_end10 = qualified_year();
					PopFollow();


					    range = DateReferenceParserUtility.TryCreateRange(range_begin9, range_end10, date_stack.Peek().context);
					    DowngradeScoreForBcYearRanges(range_begin9, range_end10, range, ref date_stack.Peek().score);

					}
					}
					break;
				// Shape: BETWEEN WS THE WS ordinal WS AND WS qualified_year. THE is required here,
				// unlike the optional THE in the cases after it.
				case 5:
					{
					{
					Match(input,22,Follow._BETWEEN_in_date_range297); 
					Match(input,210,Follow._WS_in_date_range299); 
					Match(input,177,Follow._THE_in_date_range301); 
					Match(input,210,Follow._WS_in_date_range303); 
					PushFollow(Follow._ordinal_in_date_range309);
					ordinal11 = ordinal();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range311); 
					Match(input,8,Follow._AND_in_date_range313); 
					Match(input,210,Follow._WS_in_date_range315); 
					PushFollow(Follow._qualified_year_in_date_range321);
					range_end10 = qualified_year();
					PopFollow();


					    // The ordinal and end year go to the ordinal-range factory, which is
					    // called without modifiers.
					    range = DateReferenceParserUtility.TryCreateOrdinalRange(ordinal11, range_end10, date_stack.Peek().context);
					    DowngradeScoreForBcYearRanges(date_point3, date_point4, range, ref date_stack.Peek().score);

					}
					}
					break;
				// Shape: optional modifier_prefix, optional THE WS, ordinal WS to WS ordinal WS
				// month WS year.
				case 6:
					{
					{
					// Token 177 is matched with the THE follow set just below, and it can also
					// start a modifier_prefix. When 177 comes first, the parser takes the modifier
					// only if WS follows and then one of the tokens listed under LA(3). Otherwise
					// 177 is left for the optional THE. Any other first token takes the modifier
					// only if it is in the second list.
					int alt3 = 2;
					try 
						{
						int LA3_0 = input.LA(1);
						if ((LA3_0 == 177))
						{
						    int LA3_1 = input.LA(2);
						    if ((LA3_1 == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt3 = 1;
						            }
						            break;
						        }
						    }
						}
					    else
						{
						    switch (LA3_0) 
						    {
						        case 4:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 21:
						        case 23:
						        case 30:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 90:
						        case 108:
						        case 109:
						        case 121:
						        case 192:
						        case 193:
						        case 205:
						            {
						            alt3 = 1;
						            }
						            break;
						    }
						}
					}
					finally
					{
					}
					switch (alt3)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range334);
						modifier_prefix15 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					// This check runs after any modifier has been consumed, so a 177 here is the
					// optional THE before the ordinal.
					int alt4 = 2;
					try 
						{
						int LA4_0 = input.LA(1);

						if ((LA4_0 == 177))
						{
						    alt4 = 1;
						}
					}
					finally
					{
					}
					switch (alt4)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range338); 
						Match(input,210,Follow._WS_in_date_range340); 
						}
						break;

					}

					PushFollow(Follow._ordinal_in_date_range348);
					ordinal16 = ordinal();
					PopFollow();

					// Every gap in this shape is an explicit WS match, so missing whitespace
					// between the ordinal, to, month and year makes Match throw.
					Match(input,210,Follow._WS_in_date_range350); 
					PushFollow(Follow._to_in_date_range352);
					to();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range354); 
					PushFollow(Follow._ordinal_in_date_range360);
					ordinal17 = ordinal();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range362); 
					PushFollow(Follow._full_month_in_date_range368);
					full_month13 = full_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range370); 
					PushFollow(Follow._qualified_year_in_date_range376);
					qualified_year7 = qualified_year();
					PopFollow();


					    // The two ordinals become the first and last day within the given month
					    // and year. modifier_prefix15 is parsed in this case but is not passed to
					    // this factory overload.
					    range = DateReferenceParserUtility.TryCreateDayRange(ordinal16, ordinal17, full_month13, qualified_year7,
					                                          date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional FROM WS, optional modifier, optional THE WS, ordinal, then a
				// separator, an optional second modifier, and an end qualified_year.
				case 7:
					{
					{
					// Same optional-FROM test as in case 1; token 70 goes with the FROM follow
					// set.
					int alt5 = 2;
					try 
						{
						int LA5_0 = input.LA(1);

						if ((LA5_0 == 70))
						{
						    alt5 = 1;
						}
					}
					finally
					{
					}
					switch (alt5)
					{
					case 1:
						{
						Match(input,70,Follow._FROM_in_date_range386); 
						Match(input,210,Follow._WS_in_date_range388); 
						}
						break;

					}

					// Same three-token test as in case 6, separating a modifier from a leading
					// optional THE.
					int alt6 = 2;
					try 
						{
						int LA6_0 = input.LA(1);
						if ((LA6_0 == 177))
						{
						    int LA6_1 = input.LA(2);
						    if ((LA6_1 == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt6 = 1;
						            }
						            break;
						        }
						    }
						}
					    else
						{
						    switch (LA6_0) 
						    {
						        case 4:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 21:
						        case 23:
						        case 30:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 90:
						        case 108:
						        case 109:
						        case 121:
						        case 192:
						        case 193:
						        case 205:
						            {
						            alt6 = 1;
						            }
						            break;
						    }
						}
					}
					finally
					{
					}
					switch (alt6)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range396);
						modifier_prefix15 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					int alt7 = 2;
					try 
						{
						int LA7_0 = input.LA(1);

						if ((LA7_0 == 177))
						{
						    alt7 = 1;
						}
					}
					finally
					{
					}
					switch (alt7)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range400); 
						Match(input,210,Follow._WS_in_date_range402); 
						}
						break;

					}

					PushFollow(Follow._ordinal_in_date_range410);
					ordinal11 = ordinal();
					PopFollow();

					// This chooses how the ordinal and end year are joined. WS picks
					// range_separator. Token 34, matched with the DASH follow set, needs a further
					// look. If WS and then one of 190, 191 or 204 follow, the parser takes the
					// DASH WS to WS form (choice 2). If WS and a token from the long list follow,
					// it uses range_separator. Anything else throws NoViableAltException.
					int alt8 = 2;
					try 
						{
						int LA8_0 = input.LA(1);

						if ((LA8_0 == 210))
						{
						    alt8 = 1;
						}
						else if ((LA8_0 == 34))
						{
						    // The second token decides whether a third must be examined. For
						    // example, 34 then 210 then 190 goes to choice 2, while 34 then 210
						    // then 4 goes to choice 1.
						    int LA8_1 = input.LA(2);

						    if ((LA8_1 == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 190:
						        case 191:
						        case 204:
						            {
						            alt8 = 2;
						            }
						            break;
						        case 4:
						        case 5:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 19:
						        case 20:
						        case 21:
						        case 23:
						        case 25:
						        case 30:
						        case 31:
						        case 39:
						        case 42:
						        case 43:
						        case 45:
						        case 46:
						        case 48:
						        case 49:
						        case 54:
						        case 55:
						        case 57:
						        case 58:
						        case 59:
						        case 62:
						        case 65:
						        case 66:
						        case 67:
						        case 83:
						        case 84:
						        case 88:
						        case 89:
						        case 90:
						        case 103:
						        case 104:
						        case 108:
						        case 109:
						        case 121:
						        case 124:
						        case 126:
						        case 127:
						        case 128:
						        case 129:
						        case 139:
						        case 148:
						        case 154:
						        case 155:
						        case 157:
						        case 158:
						        case 161:
						        case 162:
						        case 164:
						        case 165:
						        case 175:
						        case 177:
						        case 178:
						        case 180:
						        case 182:
						        case 183:
						        case 187:
						        case 192:
						        case 193:
						        case 196:
						        case 199:
						        case 200:
						        case 202:
						        case 205:
						            {
						            alt8 = 1;
						            }
						            break;
						        default:
						            {
						            // The dash is followed by whitespace and then a token that
						            // neither form accepts, so no alternative fits. The thrown
						            // exception is caught at the end of the method.
						            NoViableAltException nvae = new NoViableAltException("", 9, 3, input, 3);
						            throw nvae;
						            }
						        }
						    }
						    else
						    {
						        // The dash is followed directly by something other than WS. It is
						        // accepted as range_separator only if that token is in this list.
						        switch (LA8_1)
						        {
						        case 4:
						        case 5:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 19:
						        case 20:
						        case 21:
						        case 23:
						        case 25:
						        case 30:
						        case 31:
						        case 39:
						        case 42:
						        case 43:
						        case 45:
						        case 46:
						        case 48:
						        case 49:
						        case 54:
						        case 55:
						        case 57:
						        case 58:
						        case 59:
						        case 62:
						        case 65:
						        case 66:
						        case 67:
						        case 83:
						        case 84:
						        case 88:
						        case 89:
						        case 90:
						        case 103:
						        case 104:
						        case 108:
						        case 109:
						        case 121:
						        case 124:
						        case 126:
						        case 127:
						        case 128:
						        case 129:
						        case 139:
						        case 148:
						        case 154:
						        case 155:
						        case 157:
						        case 158:
						        case 161:
						        case 162:
						        case 164:
						        case 165:
						        case 175:
						        case 177:
						        case 178:
						        case 180:
						        case 182:
						        case 183:
						        case 187:
						        case 192:
						        case 193:
						        case 196:
						        case 199:
						        case 200:
						        case 202:
						        case 205:
						            {
						            alt8 = 1;
						            }
						            break;
						        default:
						            {
						            NoViableAltException nvae = new NoViableAltException("", 9, 2, input, 2);
						            throw nvae;
						            }
						        }
						    }
						}
						else 
						{
						    // The token after the ordinal is neither WS nor a dash. This form
						    // needs one of the two, so parsing of this alternative stops here.
						    NoViableAltException nvae = new NoViableAltException("", 9, 0, input, 1);

						    throw nvae;
						}
					}
					finally
					{
					}
					// Choice 1 lets range_separator consume the joining tokens. Choice 2 matches
					// DASH WS, then the to sub-rule, then WS.
					switch (alt8)
					{
					case 1:
						{
						PushFollow(Follow._range_separator_in_date_range413);
						range_separator();
						PopFollow();

						}
						break;
					case 2:
						{
						Match(input,34,Follow._DASH_in_date_range417); 
						Match(input,210,Follow._WS_in_date_range419); 
						PushFollow(Follow._to_in_date_range421);
						to();
						PopFollow();

						Match(input,210,Follow._WS_in_date_range423); 
						}
						break;

					}

					// This decides whether a second modifier comes before the end year. Token 177
					// needs WS plus a listed third token, as in the first modifier test. The
					// listed single tokens take the modifier directly. Token 90 is special: it
					// takes the modifier when followed by WS, or by 141, WS and a token from the
					// inner list. In every other case 90 is left for qualified_year.
					int alt9 = 2;
					try 
						{
						switch (input.LA(1))
						{
						case 177:
						    {
						    if ((input.LA(2) == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt9 = 1;
						            }
						            break;
						        }
						    }
						    }
						    break;
						case 4:
						case 6:
						case 10:
						case 13:
						case 14:
						case 21:
						case 23:
						case 30:
						case 31:
						case 39:
						case 49:
						case 83:
						case 84:
						case 108:
						case 109:
						case 121:
						case 192:
						case 193:
						case 205:
						    {
						    alt9 = 1;
						    }
						    break;
						case 90:
						    {
						    // A two-token peek is not enough when 141 follows 90, so the parser
						    // looks up to four tokens ahead before committing to modifier_prefix.
						    int LA9_1 = input.LA(2);

						    if ((LA9_1 == 141))
						    {
						        if ((input.LA(3) == 210))
						        {
						            switch (input.LA(4))
						            {
						            case 5:
						            case 19:
						            case 20:
						            case 25:
						            case 42:
						            case 43:
						            case 45:
						            case 46:
						            case 48:
						            case 54:
						            case 55:
						            case 57:
						            case 58:
						            case 59:
						            case 62:
						            case 65:
						            case 66:
						            case 67:
						            case 88:
						            case 89:
						            case 90:
						            case 103:
						            case 104:
						            case 124:
						            case 126:
						            case 127:
						            case 128:
						            case 129:
						            case 139:
						            case 148:
						            case 154:
						            case 155:
						            case 157:
						            case 158:
						            case 161:
						            case 162:
						            case 164:
						            case 165:
						            case 175:
						            case 177:
						            case 178:
						            case 180:
						            case 182:
						            case 183:
						            case 187:
						            case 196:
						            case 199:
						            case 200:
						            case 202:
						                {
						                alt9 = 1;
						                }
						                break;
						            }
						        }
						    }
						    else if ((LA9_1 == 210))
						    {
						        alt9 = 1;
						    }
						    }
						    break;
						}
					}
					finally
					{
					}
					// When the second modifier is skipped, modifier_prefix18 stays None and
					// qualified_year consumes the tokens that were peeked.
					switch (alt9)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range430);
						modifier_prefix18 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					PushFollow(Follow._qualified_year_in_date_range437);
					range_end10 = qualified_year();
					PopFollow();


					    // The start modifier and end modifier are passed separately, so each can
					    // qualify its own end of the range.
					    range = DateReferenceParserUtility.TryCreateOrdinalRange(ordinal11, range_end10, modifier_prefix15, modifier_prefix18, date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional modifier, optional THE WS, ordinal WS AND WS, optional modifier,
				// qualified_year.
				case 8:
					{
					{
					// Same three-token test as in cases 6 and 7, keeping a modifier apart from the
					// optional THE.
					int alt10 = 2;
					try 
						{
						int LA10_0 = input.LA(1);
						if ((LA10_0 == 177))
						{
						    int LA10_1 = input.LA(2);
						    if ((LA10_1 == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt10 = 1;
						            }
						            break;
						        }
						    }
						}
					    else
						{
						    switch (LA10_0) 
						    {
						        case 4:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 21:
						        case 23:
						        case 30:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 90:
						        case 108:
						        case 109:
						        case 121:
						        case 192:
						        case 193:
						        case 205:
						            {
						            alt10 = 1;
						            }
						            break;
						    }
						}
					}
					finally
					{
					}
					switch (alt10)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range450);
						modifier_prefix15 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					int alt11 = 2;
					try 
						{
						int LA11_0 = input.LA(1);

						if ((LA11_0 == 177))
						{
						    alt11 = 1;
						}
					}
					finally
					{
					}
					switch (alt11)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range454); 
						Match(input,210,Follow._WS_in_date_range456); 
						}
						break;

					}

					PushFollow(Follow._ordinal_in_date_range464);
					ordinal11 = ordinal();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range466); 
					Match(input,8,Follow._AND_in_date_range468); 
					Match(input,210,Follow._WS_in_date_range470); 

					// Same decision as the second-modifier test in case 7, including the
					// four-token look for 90 followed by 141.
					int alt12 = 2;
					try 
						{
						switch (input.LA(1))
						{
						case 177:
						    {
						    if ((input.LA(2) == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt12 = 1;
						            }
						            break;
						        }
						    }
						    }
						    break;
						case 4:
						case 6:
						case 10:
						case 13:
						case 14:
						case 21:
						case 23:
						case 30:
						case 31:
						case 39:
						case 49:
						case 83:
						case 84:
						case 108:
						case 109:
						case 121:
						case 192:
						case 193:
						case 205:
						    {
						    alt12 = 1;
						    }
						    break;
						case 90:
						    {
						    int LA12_1 = input.LA(2);

						    if ((LA12_1 == 141))
						    {
						        if ((input.LA(3) == 210))
						        {
						            switch (input.LA(4))
						            {
						            case 5:
						            case 19:
						            case 20:
						            case 25:
						            case 42:
						            case 43:
						            case 45:
						            case 46:
						            case 48:
						            case 54:
						            case 55:
						            case 57:
						            case 58:
						            case 59:
						            case 62:
						            case 65:
						            case 66:
						            case 67:
						            case 88:
						            case 89:
						            case 90:
						            case 103:
						            case 104:
						            case 124:
						            case 126:
						            case 127:
						            case 128:
						            case 129:
						            case 139:
						            case 148:
						            case 154:
						            case 155:
						            case 157:
						            case 158:
						            case 161:
						            case 162:
						            case 164:
						            case 165:
						            case 175:
						            case 177:
						            case 178:
						            case 180:
						            case 182:
						            case 183:
						            case 187:
						            case 196:
						            case 199:
						            case 200:
						            case 202:
						                {
						                alt12 = 1;
						                }
						                break;
						            }
						        }
						    }
						    else if ((LA12_1 == 210))
						    {
						        alt12 = 1;
						    }
						    }
						    break;
						}
					}
					finally
					{
					}
					switch (alt12)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range476);
						modifier_prefix18 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					PushFollow(Follow._qualified_year_in_date_range483);
					range_end10 = qualified_year();
					PopFollow();


					    // This calls the contiguous-ordinal factory rather than
					    // TryCreateOrdinalRange. That difference is the only thing separating the
					    // AND form here from the separator form in case 7.
					    range = DateReferenceParserUtility.TryCreateContiguousOrdinalRange(ordinal11, range_end10, modifier_prefix15, modifier_prefix18, date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional modifier, optional THE WS, ordinal WS AND WS ordinal WS month WS
				// year. It is the AND counterpart of case 6.
				case 9:
					{
					{
					int alt13 = 2;
					try 
						{
						int LA13_0 = input.LA(1);
						if ((LA13_0 == 177))
						{
						    int LA13_1 = input.LA(2);
						    if ((LA13_1 == 210))
						    {
						        switch (input.LA(3))
						        {
						        case 21:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 108:
						        case 109:
						            {
						            alt13 = 1;
						            }
						            break;
						        }
						    }
						}
					    else
						{
						    switch (LA13_0) 
						    {
						        case 4:
						        case 6:
						        case 10:
						        case 13:
						        case 14:
						        case 21:
						        case 23:
						        case 30:
						        case 31:
						        case 39:
						        case 49:
						        case 83:
						        case 84:
						        case 90:
						        case 108:
						        case 109:
						        case 121:
						        case 192:
						        case 193:
						        case 205:
						            {
						            alt13 = 1;
						            }
						            break;
						    }
						}
					}
					finally
					{
					}
					switch (alt13)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range496);
						modifier_prefix15 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					int alt14 = 2;
					try 
						{
						int LA14_0 = input.LA(1);

						if ((LA14_0 == 177))
						{
						    alt14 = 1;
						}
					}
					finally
					{
					}
					switch (alt14)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range500); 
						Match(input,210,Follow._WS_in_date_range502); 
						}
						break;

					}

					PushFollow(Follow._ordinal_in_date_range510);
					ordinal16 = ordinal();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range512); 
					Match(input,8,Follow._AND_in_date_range514); 
					Match(input,210,Follow._WS_in_date_range516); 
					PushFollow(Follow._ordinal_in_date_range522);
					ordinal17 = ordinal();
					PopFollow();

					// The follow sets here are shared with case 6 but only matter during recovery.
					// The tokens matched are WS in both places.
					Match(input,210,Follow._WS_in_date_range362); 
					PushFollow(Follow._full_month_in_date_range528);
					full_month13 = full_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range370); 
					PushFollow(Follow._qualified_year_in_date_range534);
					qualified_year7 = qualified_year();
					PopFollow();


					    // Unlike case 6, this call passes modifier_prefix15 to the day-range
					    // factory.
					    range = DateReferenceParserUtility.TryCreateDayRange(ordinal16, ordinal17, full_month13, qualified_year7, modifier_prefix15,
					                                          date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional modifier, month range_separator month, an optional COMMA, then
				// WS and a qualified year.
				case 10:
					{
					{
					// No optional THE follows the modifier in this shape. So 177 is in the
					// single-token set, and taking the modifier needs no further lookahead.
					int alt15 = 2;
					try 
						{
						switch (input.LA(1))
						{
						case 4:
						case 6:
						case 10:
						case 13:
						case 14:
						case 21:
						case 23:
						case 30:
						case 31:
						case 39:
						case 49:
						case 83:
						case 84:
						case 90:
						case 108:
						case 109:
						case 121:
						case 177:
						case 192:
						case 193:
						case 205:
						    {
						    alt15 = 1;
						    }
						    break;
						}
					}
					finally
					{
					}
					switch (alt15)
					{
					case 1:
						{
						PushFollow(Follow._modifier_prefix_in_date_range547);
						modifier_prefix15 = modifier_prefix();
						PopFollow();

						}
						break;

					}

					PushFollow(Follow._full_month_in_date_range554);
					full_month5 = full_month();
					PopFollow();

					PushFollow(Follow._range_separator_in_date_range556);
					range_separator();
					PopFollow();

					PushFollow(Follow._full_month_in_date_range562);
					full_month6 = full_month();
					PopFollow();

					int alt16 = 2;
					try 
						{
						int LA16_0 = input.LA(1);

						if ((LA16_0 == 33))
						{
						    alt16 = 1;
						}
					}
					finally
					{
					}
					switch (alt16)
					{
					case 1:
						{
						Match(input,33,Follow._COMMA_in_date_range564); 
						}
						break;

					}

					Match(input,210,Follow._WS_in_date_range567); 
					PushFollow(Follow._qualified_year_in_date_range573);
					qualified_year7 = qualified_year();
					PopFollow();


					    // This is the same month-range factory as case 2, plus the modifier, which
					    // is None when skipped.
					    range = DateReferenceParserUtility.TryCreateMonthRange(full_month5, full_month6, qualified_year7, modifier_prefix15, date_stack.Peek().context);

					}
					}
					break;
				// Shape: month WS day range_separator day, an optional COMMA, then WS and a
				// qualified year. Both days fall in the one month.
				case 11:
					{
					{
					PushFollow(Follow._full_month_in_date_range586);
					full_month13 = full_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range588); 
					PushFollow(Follow._day_of_month_in_date_range594);
					day_of_month19 = day_of_month();
					PopFollow();

					PushFollow(Follow._range_separator_in_date_range596);
					range_separator();
					PopFollow();

					PushFollow(Follow._day_of_month_in_date_range602);
					day_of_month20 = day_of_month();
					PopFollow();

					// Same optional-comma handling as case 2: the comma may be left out, but the
					// WS that follows is always matched.
					int alt17 = 2;
					try 
						{
						int LA17_0 = input.LA(1);

						if ((LA17_0 == 33))
						{
						    alt17 = 1;
						}
					}
					finally
					{
					}
					switch (alt17)
					{
					case 1:
						{
						Match(input,33,Follow._COMMA_in_date_range604); 
						}
						break;

					}

					Match(input,210,Follow._WS_in_date_range607); 
					PushFollow(Follow._qualified_year_in_date_range613);
					qualified_year7 = qualified_year();
					PopFollow();


					    // The day numbers are passed to the same day-range factory as case 6,
					    // without a modifier.
					    range = DateReferenceParserUtility.TryCreateDayRange(day_of_month19, day_of_month20, full_month13, qualified_year7,
					                                          date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional THE WS, day WS AND WS day WS month WS year.
				case 12:
					{
					{
					// The optional THE is detected by a single peek at 177, since no modifier can
					// come first in this shape.
					int alt18 = 2;
					try 
						{
						int LA18_0 = input.LA(1);

						if ((LA18_0 == 177))
						{
						    alt18 = 1;
						}
					}
					finally
					{
					}
					switch (alt18)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range623); 
						Match(input,210,Follow._WS_in_date_range625); 
						}
						break;

					}

					PushFollow(Follow._day_of_month_in_date_range633);
					day_of_month19 = day_of_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range635); 
					Match(input,8,Follow._AND_in_date_range637); 
					Match(input,210,Follow._WS_in_date_range639); 
					PushFollow(Follow._day_of_month_in_date_range645);
					day_of_month20 = day_of_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range647); 
					PushFollow(Follow._full_month_in_date_range653);
					full_month13 = full_month();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range655); 
					PushFollow(Follow._qualified_year_in_date_range661);
					qualified_year7 = qualified_year();
					PopFollow();


					    // Same factory call as case 11; only the token shape before it differs.
					    range = DateReferenceParserUtility.TryCreateDayRange(day_of_month19, day_of_month20, full_month13, qualified_year7,
					                                          date_stack.Peek().context);

					}
					}
					break;
				// Shape: optional THE WS, year_word, qualified_year range_separator
				// qualified_year. There is no WS match between year_word and the first year here.
				case 13:
					{
					{
					int alt19 = 2;
					try 
						{
						int LA19_0 = input.LA(1);

						if ((LA19_0 == 177))
						{
						    alt19 = 1;
						}
					}
					finally
					{
					}
					switch (alt19)
					{
					case 1:
						{
						Match(input,177,Follow._THE_in_date_range672); 
						Match(input,210,Follow._WS_in_date_range674); 
						}
						break;

					}

					PushFollow(Follow._year_word_in_date_range678);
					year_word();
					PopFollow();

					PushFollow(Follow._qualified_year_in_date_range685);
					range_begin9 = qualified_year();
					PopFollow();

					PushFollow(Follow._range_separator_in_date_range687);
					range_separator();
					PopFollow();

					PushFollow(Follow._qualified_year_in_date_range693);
					range_end10 = qualified_year();
					PopFollow();


					    // Built and score-adjusted the same way as cases 1, 3 and 4.
					    range = DateReferenceParserUtility.TryCreateRange(range_begin9, range_end10, date_stack.Peek().context);
					    DowngradeScoreForBcYearRanges(range_begin9, range_end10, range, ref date_stack.Peek().score);

					}
					}
					break;
				// Shape: an optional group of [THE WS] year_word WS, then qualified_year WS AND WS
				// qualified_year.
				case 14:
					{
					{
					// The group is entered when the first token is 211 or 212, or when 177 and WS
					// come before one of them. If 177 is followed by anything else, the group is
					// skipped and qualified_year gets the 177.
					int alt20 = 2;
					try 
						{
						int LA20_0 = input.LA(1);
						if ((LA20_0 == 177))
						{
						    int LA20_1 = input.LA(2);
						    if ((LA20_1 == 210))
						    {
						        int LA20_2 = input.LA(3);
						        // This is a range test, so both 211 and 212 count as the start of
						        // year_word.
						        if ((LA20_2 >= 211 && LA20_2 <= 212))
						        {
						            alt20 = 1;
						        }
						    }
						}
					    else if ((LA20_0 >= 211 && LA20_0 <= 212))
						{
						    alt20 = 1;
						}
					}
					finally
					{
					}
					switch (alt20)
					{
					case 1:
						{
						// Inside the group, THE is optional again. A 177 at this point was already
						// checked by the outer test.
						int alt21 = 2;
						try 
						{
						int LA21_0 = input.LA(1);

						if ((LA21_0 == 177))
						{
						    alt21 = 1;
						}
						}
						finally
						{
						}
						switch (alt21)
						{
						case 1:
							{
							Match(input,177,Follow._THE_in_date_range704); 
							Match(input,210,Follow._WS_in_date_range706); 
							}
							break;

						}

						PushFollow(Follow._year_word_in_date_range710);
						year_word();
						PopFollow();

						Match(input,210,Follow._WS_in_date_range712); 
						}
						break;

					}

					PushFollow(Follow._qualified_year_in_date_range720);
					range_begin9 = qualified_year();
					PopFollow();

					Match(input,210,Follow._WS_in_date_range722); 
					Match(input,8,Follow._AND_in_date_range724); 
					Match(input,210,Follow._WS_in_date_range726); 
					PushFollow(Follow._qualified_year_in_date_range732);
					range_end10 = qualified_year();
					PopFollow();


					    // This calls the contiguous-range factory with no score adjustment, unlike
					    // the separator form in case 13.
					    range = DateReferenceParserUtility.TryCreateContiguousRange(range_begin9, range_end10, date_stack.Peek().context);

					}
					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				// ReportError records the error, and Recover skips input to resynchronise. Nothing
				// is rethrown, so the caller continues with the returned value. When the failure
				// was in matching, that value is null.
				ReportError(re);
				Recover(input,re);
			}
			finally
			{
			}
			// Returns the factory result from the chosen alternative, or null if that alternative
			// never reached its action.
			return range;
		}
	}
}
