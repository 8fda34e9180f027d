#pragma warning disable 168, 219
#pragma warning disable 162

using System.Collections.Generic;
using System.Collections;

using Antlr.Runtime.Tree;

using Antlr.Runtime;
    using Stack = System.Collections.Stack;
using Sytato.DataTypes.Core;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Globalization;
using Sytato.RichText;

#region SIMPLE

namespace Sytato.DataTypes.Date
{
#region BASIC POINTS

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
	#region Rule
	// $ANTLR start "basic_date_point"
	[GrammarRule("basic_date_point")]
	private DatePeriodPointParseResult basic_date_point()
	{   
		// result stays null unless the chosen branch reaches its factory call, or case 26 or 27
		// copies the year result. Cases 28 and 29 never set it, so callers get null there and must
		// read failDetect instead.
		DatePeriodPointParseResult result = null;


		// The locals are shared by all branches, and only one branch runs per call. The suffixed
		// copies (q2, q3, d2, d3, m2, m3) hold the second end in branches that read two dates,
		// months or years, so the first end's values are not overwritten. o, o2 and o3 are long
		// because ordinal and number return long.
		DatePeriodPointTimeData t = null;
		int d = 0;
		int m = 0;
		DatePeriodPointParseResult q = null;
		DatePeriodPointSeasonData s = null;
		long o = 0;
		long o2 = 0;
		long o3 = 0;
		// md stays None when case 15 finds no modifier prefix, and that None is what the factory
		// then receives.
		DateReferenceModifier md = DateReferenceModifier.None;
		DatePeriodPointParseResult q2 = null;
		int d2 = 0;
		int m2 = 0;
		DatePeriodPointParseResult q3 = null;
		int d3 = 0;
		int m3 = 0;

		try 
    	{
			// 29 is only a starting value; Predict either overwrites it with the chosen
			// alternative number or throws.
			int alt58 = 29;
			try 
			{
				// The DFA may look many tokens ahead without consuming them. That is what
				// separates alternatives sharing a long prefix, such as cases 2, 3, 5 and 16,
				// which all start with month, whitespace and day.
				alt58 = dfa57.Predict(input);
			}
			catch ( NoViableAltException nvae ) {
				// The rethrow passes the failure to the outer RecognitionException handler, which
				// reports it and recovers; prediction itself consumes nothing.
				throw;
			}
			finally
			{
			}

			switch (alt58) 
			{
			// Case 1: a time, then " on ", then month, day, an optional comma and the year. The
			// time comes first here, unlike in cases 2 and 3.
			case 1 :
				{
				// PushFollow records which tokens may follow this sub-rule, so that recovery
				// inside time can resynchronize. PopFollow removes that entry once time returns,
				// which keeps the follow stack balanced.
				PushFollow(DateReferenceGrammarEnUsParser.Follow._time_in_basic_date_point783);
				t = time();
				PopFollow();

				// Match consumes the token only if it has the expected type; otherwise recovery is
				// attempted or a recognition error reaches the handler below.
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point785); 
				Match(input,ON,DateReferenceGrammarEnUsParser.Follow._ON_in_basic_date_point787); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point789); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point795);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point797); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point803);
				d = day_of_month();
				PopFollow();

				// The comma after the day is optional, and one token of lookahead decides it.
				// Whitespace is required afterwards either way, so both "March 5 2010" and "March
				// 5, 2010" pass.
				int alt33 = 2;
				try 
				{
					int LA33_0 = input.LA(1);

					if ( (LA33_0 == COMMA) )
					{
						alt33 = 1;
					}
				}
				finally
				{
				}
				switch (alt33) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point805); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point808); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point814);
				q = qualified_year();
				PopFollow();


				    	// Cases 2 and 3 call the same factory. The argument order is always time,
				    	// day, month, year, whatever order the words appeared in.
				    	result = DateReferenceParserUtility.TryCreateTimePeriod(t, d, m, q);

				}
				break;
			// Case 2: the date first, then " at " and a time.
			case 2 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point827);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point829); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point835);
				d = day_of_month();
				PopFollow();

				int alt36 = 2;
				try 
				{
					int LA36_0 = input.LA(1);

					if ( (LA36_0 == COMMA) )
					{
						alt36 = 1;
					}
				}
				finally
				{
				}
				switch (alt36) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point837); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point840); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point846);
				q = qualified_year();
				PopFollow();

				// The whitespace, AT and whitespace are all mandatory here; no lookahead is needed
				// because the DFA already chose this branch.
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point848); 
				Match(input,AT,DateReferenceGrammarEnUsParser.Follow._AT_in_basic_date_point850); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point852); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._time_in_basic_date_point858);
				t = time();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateTimePeriod(t, d, m, q);

				}
				break;
			// Case 3: like case 2, but the time follows after a single whitespace token with no
			// "at", and it is parsed by specific_time rather than time.
			case 3 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point871);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point873); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point879);
				d = day_of_month();
				PopFollow();

				int alt41 = 2;
				try 
				{
					int LA41_0 = input.LA(1);

					if ( (LA41_0 == COMMA) )
					{
						alt41 = 1;
					}
				}
				finally
				{
				}
				switch (alt41) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point881); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point884); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point890);
				q = qualified_year();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point892); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._specific_time_in_basic_date_point898);
				t = specific_time();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateTimePeriod(t, d, m, q);

				}
				break;
			// Case 4: weekday, comma, whitespace, then a month-day-year date. The weekday's value
			// is discarded and is not checked against the date.
			case 4 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_week_in_basic_date_point907);
				day_of_week();
				PopFollow();

				// Unlike the comma after the day, the comma after the weekday is mandatory in this
				// branch.
				Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point909); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point911); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point917);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point919); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point925);
				d = day_of_month();
				PopFollow();

				int alt46 = 2;
				try 
				{
					int LA46_0 = input.LA(1);

					if ( (LA46_0 == COMMA) )
					{
						alt46 = 1;
					}
				}
				finally
				{
				}
				switch (alt46) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point927); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point930); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point936);
				q = qualified_year();
				PopFollow();


				    	// Builds a day period from day, month and year; cases 5, 6 and 9 use the
				    	// same factory.
				    	result = DateReferenceParserUtility.TryCreateDayPeriod(d, m, q);

				}
				break;
			// Case 5: the plain month-day-year form. For example, "March 5, 2010" gives m from
			// March, d = 5 and q from "2010".
			case 5 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point949);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point951); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point957);
				d = day_of_month();
				PopFollow();

				int alt49 = 2;
				try 
				{
					int LA49_0 = input.LA(1);

					if ( (LA49_0 == COMMA) )
					{
						alt49 = 1;
					}
				}
				finally
				{
				}
				switch (alt49) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point959); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point962); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point968);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDayPeriod(d, m, q);

				}
				break;
			// Case 6: the day comes before the month, with an optional leading "the ", as in "the
			// 5 March 2010". No comma is accepted in this form.
			case 6 :
				{
				// THE alone decides the optional prefix; when THE is present, whitespace must
				// follow it.
				int alt52 = 2;
				try 
				{
					int LA52_0 = input.LA(1);

					if ( (LA52_0 == THE) )
					{
						alt52 = 1;
					}
				}
				finally
				{
				}
				switch (alt52) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point978); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point980); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point988);
				d = day_of_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point990); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point996);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point998); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1004);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDayPeriod(d, m, q);

				}
				break;
			// Case 7: month and year with no day, joined by " of" or ",", then whitespace and the
			// year, as in "March of 2010" or "March, 2010".
			case 7 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1017);
				m = full_month();
				PopFollow();

				// Unlike the other optional joins, one of these two is required. Any token after
				// the month other than WS or COMMA throws NoViableAltException, which the outer
				// handler catches.
				int alt57 = 2;
				try 
				{
					int LA57_0 = input.LA(1);

					if ( (LA57_0 == WS) )
					{
						alt57 = 1;
					}
					else if ( (LA57_0 == COMMA) )
					{
						alt57 = 2;
					}
					else 
					{
						NoViableAltException nvae_d31s0 =
							new NoViableAltException("", 31, 0, input, 1);

						throw nvae_d31s0;
					}
				}
				finally
				{
				}
				switch (alt57) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1020); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1022); 
						}
						break;
					case 2 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1026); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1029); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1035);
				q = qualified_year();
				PopFollow();


				    	// Builds a month period; d keeps its default 0 and is not passed.
				    	result = DateReferenceParserUtility.TryCreateMonthPeriod(m, q);

				}
				break;
			// Case 8: month and year separated only by whitespace, optionally led by a weekday and
			// a comma.
			case 8 :
				{
				// The optional weekday is taken only when the next token falls in one of the
				// listed ranges; otherwise parsing goes straight to full_month.
				int alt59 = 2;
				try 
				{
					int LA59_0 = input.LA(1);

					if ( ((LA59_0 >= 68 && LA59_0 <= 69) || (LA59_0 >= 118 && LA59_0 <= 119) || (LA59_0 >= 146 && LA59_0 <= 147) || (LA59_0 >= 171 && LA59_0 <= 172) || (LA59_0 >= 188 && LA59_0 <= 189) || (LA59_0 >= 194 && LA59_0 <= 195) || (LA59_0 >= 206 && LA59_0 <= 207)) )
					{
						alt59 = 1;
					}
				}
				finally
				{
				}
				switch (alt59) 
				{
					case 1 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_week_in_basic_date_point1045);
						day_of_week();
						PopFollow();

						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1047); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1049); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1057);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1059); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1065);
				q = qualified_year();
				PopFollow();


				    	// Unlike the other factories, this one also receives the context held by
				    	// the top date_stack entry. An entry must therefore already be on the
				    	// stack when this branch runs; Peek reads it without removing it.
				    	result = DateReferenceParserUtility.TryCreateMonthOrDayPeriodWithContext(m, q, date_stack.Peek().context);

				}
				break;
			// Case 9: month, day, " of ", year, with whitespace on both sides of "of", as in
			// "March 5 of 2010"; no comma is accepted.
			case 9 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1078);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1080); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point1086);
				d = day_of_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1088); 
				Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1090); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1092); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1098);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDayPeriod(d, m, q);

				}
				break;
			// Case 10: an optional "the ", a season, an optional " of", then whitespace and a
			// year.
			case 10 :
				{
				int alt66 = 2;
				try 
				{
					int LA66_0 = input.LA(1);

					if ( (LA66_0 == THE) )
					{
						alt66 = 1;
					}
				}
				finally
				{
				}
				switch (alt66) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1108); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1110); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._season_in_basic_date_point1118);
				s = season();
				PopFollow();

				// Two tokens of lookahead are needed here. A WS always comes before the year, so
				// WS alone does not show that " of" is present; only WS followed by OF takes the
				// option. With "winter 2010", LA(2) is not OF, so the option is skipped and that
				// WS is matched afterwards.
				int alt68 = 2;
				try 
				{
					int LA68_0 = input.LA(1);

					if ( (LA68_0 == WS) )
					{
						int LA68_1 = input.LA(2);

						if ( (LA68_1 == OF) )
						{
							alt68 = 1;
						}
					}
				}
				finally
				{
				}
				switch (alt68) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1121); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1123); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1127); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1133);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateSeason(s, q);

				}
				break;
			// Case 11: an optional "the ", an ordinal, "quarter", an optional " of", then the
			// year. The ordinal becomes the quarter number passed on, so "second" gives o = 2.
			case 11 :
				{
				int alt71 = 2;
				try 
				{
					int LA71_0 = input.LA(1);

					if ( (LA71_0 == THE) )
					{
						alt71 = 1;
					}
				}
				finally
				{
				}
				switch (alt71) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1143); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1145); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_basic_date_point1153);
				o = ordinal();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1155); 
				Match(input,QUARTER,DateReferenceGrammarEnUsParser.Follow._QUARTER_in_basic_date_point1157); 
				// Same WS-then-OF two-token check as in case 10, for the same reason.
				int alt74 = 2;
				try 
				{
					int LA74_0 = input.LA(1);

					if ( (LA74_0 == WS) )
					{
						int LA74_1 = input.LA(2);

						if ( (LA74_1 == OF) )
						{
							alt74 = 1;
						}
					}
				}
				finally
				{
				}
				switch (alt74) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1160); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1162); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1166); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1172);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateQuarterYearPeriod(o, q);

				}
				break;
			// Case 12: "last quarter" of a year, passed to the factory as quarter number 4.
			case 12 :
				{
				int alt77 = 2;
				try 
				{
					int LA77_0 = input.LA(1);

					if ( (LA77_0 == THE) )
					{
						alt77 = 1;
					}
				}
				finally
				{
				}
				switch (alt77) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1182); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1184); 
						}
						break;

				}


				Match(input,LAST,DateReferenceGrammarEnUsParser.Follow._LAST_in_basic_date_point1188); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1190); 
				Match(input,QUARTER,DateReferenceGrammarEnUsParser.Follow._QUARTER_in_basic_date_point1192); 
				int alt80 = 2;
				try 
				{
					int LA80_0 = input.LA(1);

					if ( (LA80_0 == WS) )
					{
						int LA80_1 = input.LA(2);

						if ( (LA80_1 == OF) )
						{
							alt80 = 1;
						}
					}
				}
				finally
				{
				}
				switch (alt80) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1195); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1197); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1201); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1207);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateQuarterYearPeriod(4, q);

				}
				break;
			// Case 13: an ordinal half of a year. For example, "the first half of 2010" gives o2 =
			// 1.
			case 13 :
				{
				int alt83 = 2;
				try 
				{
					int LA83_0 = input.LA(1);

					if ( (LA83_0 == THE) )
					{
						alt83 = 1;
					}
				}
				finally
				{
				}
				switch (alt83) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1217); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1219); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_basic_date_point1227);
				o2 = ordinal();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1229); 
				Match(input,HALF,DateReferenceGrammarEnUsParser.Follow._HALF_in_basic_date_point1231); 
				int alt86 = 2;
				try 
				{
					int LA86_0 = input.LA(1);

					if ( (LA86_0 == WS) )
					{
						int LA86_1 = input.LA(2);

						if ( (LA86_1 == OF) )
						{
							alt86 = 1;
						}
					}
				}
				finally
				{
				}
				switch (alt86) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1234); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1236); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1240); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1246);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateHalfPeriod(o2, q);

				}
				break;
			// Case 14: LAST, or one other token in the same slot, followed by "half". Both produce
			// half number 2.
			case 14 :
				{
				int alt89 = 2;
				try 
				{
					int LA89_0 = input.LA(1);

					if ( (LA89_0 == THE) )
					{
						alt89 = 1;
					}
				}
				finally
				{
				}
				switch (alt89) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1256); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1258); 
						}
						break;

				}


				// A set match: either token is consumed directly instead of through Match, and
				// errorRecovery is cleared, as Match does on success. Any other token throws
				// MismatchedSetException.
				if ( input.LA(1) == LAST || input.LA(1) == 85 ) 
				{
					input.Consume();
					state.errorRecovery = false;
				}
				else 
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1268); 
				Match(input,HALF,DateReferenceGrammarEnUsParser.Follow._HALF_in_basic_date_point1270); 
				int alt92 = 2;
				try 
				{
					int LA92_0 = input.LA(1);

					if ( (LA92_0 == WS) )
					{
						int LA92_1 = input.LA(2);

						if ( (LA92_1 == OF) )
						{
							alt92 = 1;
						}
					}
				}
				finally
				{
				}
				switch (alt92) 
				{
					case 1 :
						{
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1273); 
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1275); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1279); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1285);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateHalfPeriod(2, q);

				}
				break;
			// Case 15: an ordinal, a separator, an optional modifier prefix and a year. The
			// factory receives the ordinal, the year and the modifier.
			case 15 :
				{
				int alt95 = 2;
				try 
				{
					int LA95_0 = input.LA(1);

					if ( (LA95_0 == THE) )
					{
						alt95 = 1;
					}
				}
				finally
				{
				}
				switch (alt95) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1295); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1297); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_basic_date_point1305);
				o3 = ordinal();
				PopFollow();

				// Picks the form of the separator. Token 166 or WS goes to uncertainty_separator.
				// A DASH needs a second token to decide: OR means DASH, OR and WS are matched in
				// sequence, while 166 or WS means a dash followed by uncertainty_separator.
				// Anything else throws.
				int alt99 = 3;
				try 
				{
					int LA99_0 = input.LA(1);

					if ( (LA99_0 == 166 || LA99_0 == WS) )
					{
						alt99 = 1;
					}
					else if ( (LA99_0 == DASH) )
					{
						int LA99_2 = input.LA(2);

						if ( (LA99_2 == OR) )
						{
							alt99 = 3;
						}
						else if ( (LA99_2 == 166 || LA99_2 == WS) )
						{
							alt99 = 2;
						}
						else 
						{
							NoViableAltException nvae_d44s2 =
								new NoViableAltException("", 44, 2, input, 2);

							throw nvae_d44s2;
						}
					}
					else 
					{
						NoViableAltException nvae_d44s0 =
							new NoViableAltException("", 44, 0, input, 1);

						throw nvae_d44s0;
					}
				}
				finally
				{
				}
				switch (alt99) 
				{
					case 1 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1308);
						uncertainty_separator();
						PopFollow();

						}
						break;
					case 2 :
						{
						Match(input,DASH,DateReferenceGrammarEnUsParser.Follow._DASH_in_basic_date_point1312); 
						PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1314);
						uncertainty_separator();
						PopFollow();

						}
						break;
					case 3 :
						{
						Match(input,DASH,DateReferenceGrammarEnUsParser.Follow._DASH_in_basic_date_point1318); 
						Match(input,OR,DateReferenceGrammarEnUsParser.Follow._OR_in_basic_date_point1320); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1322); 
						}
						break;

				}


				// The modifier prefix is taken only when up to four tokens of lookahead fit its
				// start. THE needs WS and one of the listed tokens after it. Token 90 needs either
				// WS next, or token 141, then WS, then a listed token. Otherwise md stays None and
				// the year is parsed directly.
				int alt104 = 2;
				try 
				{
					switch ( input.LA(1) ) 
					{
					case THE:
						{
						int LA104_1 = input.LA(2);

						if ( (LA104_1 == WS) )
						{
							int LA104_3 = input.LA(3);

							if ( (LA104_3 == 21 || LA104_3 == 31 || LA104_3 == 39 || LA104_3 == 49 || (LA104_3 >= 83 && LA104_3 <= 84) || (LA104_3 >= 108 && LA104_3 <= 109)) )
							{
								alt104 = 1;
							}
						}
						}
						break;
					case 4:
					case 6:
					case 10:
					case 13:
					case AT:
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
						alt104 = 1;
						}
						break;
					case 90:
						{
						int LA104_2 = input.LA(2);

						if ( (LA104_2 == 141) )
						{
							if ( (input.LA(3) == WS) )
							{
								int LA104_4 = input.LA(4);

								if ( (LA104_4 == 5 || (LA104_4 >= 19 && LA104_4 <= 20) || LA104_4 == 25 || (LA104_4 >= 42 && LA104_4 <= 43) || (LA104_4 >= 45 && LA104_4 <= 46) || LA104_4 == 48 || (LA104_4 >= 54 && LA104_4 <= 55) || (LA104_4 >= 57 && LA104_4 <= 59) || LA104_4 == 62 || (LA104_4 >= 65 && LA104_4 <= 67) || (LA104_4 >= 88 && LA104_4 <= 90) || (LA104_4 >= 103 && LA104_4 <= 104) || LA104_4 == 124 || (LA104_4 >= 126 && LA104_4 <= 129) || LA104_4 == 139 || LA104_4 == 148 || (LA104_4 >= 154 && LA104_4 <= 155) || (LA104_4 >= 157 && LA104_4 <= 158) || (LA104_4 >= 161 && LA104_4 <= 162) || (LA104_4 >= 164 && LA104_4 <= 165) || LA104_4 == 175 || (LA104_4 >= 177 && LA104_4 <= 178) || LA104_4 == 180 || (LA104_4 >= 182 && LA104_4 <= 183) || LA104_4 == 187 || LA104_4 == 196 || (LA104_4 >= 199 && LA104_4 <= 200) || LA104_4 == 202) )
								{
									alt104 = 1;
								}
							}
						}
						else if ( (LA104_2 == WS) )
						{
							alt104 = 1;
						}
						}
						break;
					}
				}
				finally
				{
				}
				switch (alt104) 
				{
					case 1 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_basic_date_point1330);
						md = modifier_prefix();
						PopFollow();

						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1338);
				q2 = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDoubleOrdinalYearPeriod(o3, q2, md);

				}
				break;
			// Case 16: two full month-day-year dates joined by an uncertainty separator, each with
			// its own optional comma before its year.
			case 16 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1351);
				m2 = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1353); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point1359);
				d2 = day_of_month();
				PopFollow();

				int alt110 = 2;
				try 
				{
					int LA110_0 = input.LA(1);

					if ( (LA110_0 == COMMA) )
					{
						alt110 = 1;
					}
				}
				finally
				{
				}
				switch (alt110) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1361); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1364); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1370);
				q3 = qualified_year();
				PopFollow();

				// No WS token is matched before or after the separator in this rule, so any
				// spacing around it is left to uncertainty_separator.
				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1374);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1380);
				m3 = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1382); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point1388);
				d3 = day_of_month();
				PopFollow();

				int alt112 = 2;
				try 
				{
					int LA112_0 = input.LA(1);

					if ( (LA112_0 == COMMA) )
					{
						alt112 = 1;
					}
				}
				finally
				{
				}
				switch (alt112) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1390); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1393); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1399);
				q2 = qualified_year();
				PopFollow();


				    	// The first end is d2, m2, q3 and the second is d3, m3, q2; each end is
				    	// given as day, month, year.
				    	result = DateReferenceParserUtility.TryCreateTwoDayPeriod(d2, m2, q3, d3, m3, q2);

				}
				break;
			// Case 17: one month, two days joined by a separator, then one year. m and q are
			// passed for both ends, so both days fall in the same month and year.
			case 17 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1412);
				m = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1414); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point1420);
				d2 = day_of_month();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1422);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_basic_date_point1428);
				d3 = day_of_month();
				PopFollow();

				int alt117 = 2;
				try 
				{
					int LA117_0 = input.LA(1);

					if ( (LA117_0 == COMMA) )
					{
						alt117 = 1;
					}
				}
				finally
				{
				}
				switch (alt117) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1430); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1433); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1439);
				q = qualified_year();
				PopFollow();


				    	// The same two-day factory as case 16, with the shared month and year
				    	// repeated in both ends.
				    	result = DateReferenceParserUtility.TryCreateTwoDayPeriod(d2, m, q, d3, m, q);

				}
				break;
			// Case 18: two month-year pairs joined by a separator. No comma is accepted between a
			// month and its year in this form.
			case 18 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1452);
				m2 = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1454); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1460);
				q3 = qualified_year();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1462);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1468);
				m3 = full_month();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1470); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1476);
				q2 = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateTwoMonthPeriod(m2, q3, m3, q2);

				}
				break;
			// Case 19: two months joined by a separator, then one shared year, passed to both
			// ends. A comma before the year is optional.
			case 19 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1489);
				m2 = full_month();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1491);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_basic_date_point1497);
				m3 = full_month();
				PopFollow();

				int alt126 = 2;
				try 
				{
					int LA126_0 = input.LA(1);

					if ( (LA126_0 == COMMA) )
					{
						alt126 = 1;
					}
				}
				finally
				{
				}
				switch (alt126) 
				{
					case 1 :
						{
						Match(input,COMMA,DateReferenceGrammarEnUsParser.Follow._COMMA_in_basic_date_point1499); 
						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1502); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1508);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateTwoMonthPeriod(m2, q, m3, q);

				}
				break;
			// Case 20: two years joined by a separator; the first year goes in as q3 and the
			// second as q2.
			case 20 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1521);
				q3 = qualified_year();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1523);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1529);
				q2 = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDoublePeriod(q3, q2);

				}
				break;
			// Case 21: an optional "the ", an ordinal, a decade word, " of ", then a year. o4
			// exists only in this branch. The value of decade() is not used, so only the ordinal
			// and the year reach the factory.
			case 21 :
				{
				int alt129 = 2;
				try 
				{
					int LA129_0 = input.LA(1);

					if ( (LA129_0 == THE) )
					{
						alt129 = 1;
					}
				}
				finally
				{
				}
				switch (alt129) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1539); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1541); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_basic_date_point1549);
				long o4 = ordinal();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1551); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._decade_in_basic_date_point1553);
				decade();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1555); 
				Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1557); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1559); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1565);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateDecade(o4, q);

				}
				break;
			// Case 22: "last", a decade word and " of " before a year; only the year is passed on.
			case 22 :
				{
				int alt134 = 2;
				try 
				{
					int LA134_0 = input.LA(1);

					if ( (LA134_0 == THE) )
					{
						alt134 = 1;
					}
				}
				finally
				{
				}
				switch (alt134) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1575); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1577); 
						}
						break;

				}


				Match(input,LAST,DateReferenceGrammarEnUsParser.Follow._LAST_in_basic_date_point1581); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1583); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._decade_in_basic_date_point1585);
				decade();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1587); 
				Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1589); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1591); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1597);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateLastDecade(q);

				}
				break;
			// Case 23: one of two tokens, whitespace, an optional "of ", then two years joined by
			// a separator. The first and second years are handed to TryCreateWinterSeason in that
			// order.
			case 23 :
				{
				int alt139 = 2;
				try 
				{
					int LA139_0 = input.LA(1);

					if ( (LA139_0 == THE) )
					{
						alt139 = 1;
					}
				}
				finally
				{
				}
				switch (alt139) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1607); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1609); 
						}
						break;

				}


				// A set match, as in case 14: either token is consumed directly, and anything else
				// throws MismatchedSetException.
				if ( input.LA(1) == 110 || input.LA(1) == 209 ) 
				{
					input.Consume();
					state.errorRecovery = false;
				}
				else 
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1619); 
				int alt141 = 2;
				try 
				{
					int LA141_0 = input.LA(1);

					// OF is checked directly here because the whitespace before it has already
					// been consumed. The option takes OF and the whitespace after it.
					if ( (LA141_0 == OF) )
					{
						alt141 = 1;
					}
				}
				finally
				{
				}
				switch (alt141) 
				{
					case 1 :
						{
						Match(input,OF,DateReferenceGrammarEnUsParser.Follow._OF_in_basic_date_point1622); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1624); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1632);
				q3 = qualified_year();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._uncertainty_separator_in_basic_date_point1634);
				uncertainty_separator();
				PopFollow();

				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1640);
				q2 = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateWinterSeason(q3, q2);

				}
				break;
			// Case 24: a number directly followed by LETTER_H with no space between, then
			// whitespace and a year. The number becomes the half number, as in case 13.
			case 24 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._number_in_basic_date_point1653);
				// o2 is reused for the half number. Because each call runs a single branch, no
				// value carries over from case 13.
				o2 = number();
				PopFollow();

				Match(input,LETTER_H,DateReferenceGrammarEnUsParser.Follow._LETTER_H_in_basic_date_point1655); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1657); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1663);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateHalfPeriod(o2, q);

				}
				break;
			// Case 25: a number directly followed by LETTER_Q, then whitespace and a year. The
			// number becomes the quarter number, as in case 11.
			case 25 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._number_in_basic_date_point1676);
				o = number();
				PopFollow();

				Match(input,LETTER_Q,DateReferenceGrammarEnUsParser.Follow._LETTER_Q_in_basic_date_point1678); 
				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1680); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1686);
				q = qualified_year();
				PopFollow();


				    	result = DateReferenceParserUtility.TryCreateQuarterYearPeriod(o, q);

				}
				break;
			// Case 26: a bare year; the year's own parse result is returned unchanged.
			case 26 :
				{
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1699);
				q = qualified_year();
				PopFollow();


				    	result = q;

				}
				break;
			// Case 27: an optional "the ", a year_word, whitespace and a year. The year_word is
			// required but not used, and the year result is returned as is.
			case 27 :
				{
				int alt146 = 2;
				try 
				{
					int LA146_0 = input.LA(1);

					if ( (LA146_0 == THE) )
					{
						alt146 = 1;
					}
				}
				finally
				{
				}
				switch (alt146) 
				{
					case 1 :
						{
						Match(input,THE,DateReferenceGrammarEnUsParser.Follow._THE_in_basic_date_point1709); 
						Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1711); 
						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._year_word_in_basic_date_point1715);
				year_word();
				PopFollow();

				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1717); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_basic_date_point1723);
				q = qualified_year();
				PopFollow();


				    	result = q;

				}
				break;
			// Case 28: a number directly followed by text that is not a date. Nothing is built;
			// the branch only sets failDetect on the top date_stack entry, and result stays null.
			case 28 :
				{
				// Picks number or separated_number. After token 139, 202 or 187, a COMMA as the
				// second token means separated_number, and any of the listed tokens means number.
				// Token 103 always means number, and anything else throws.
				int alt148 = 2;
				try 
				{
					switch ( input.LA(1) ) 
					{
					case 139:
						{
						int LA148_1 = input.LA(2);

						if ( (LA148_1 == 32 || (LA148_1 >= 88 && LA148_1 <= 89) || (LA148_1 >= 91 && LA148_1 <= 93) || LA148_1 == 95 || (LA148_1 >= 97 && LA148_1 <= 99) || LA148_1 == LETTER_Q || LA148_1 == 130) )
						{
							alt148 = 1;
						}
						else if ( (LA148_1 == COMMA) )
						{
							alt148 = 2;
						}
						else 
						{
							NoViableAltException nvae_d55s1 =
								new NoViableAltException("", 55, 1, input, 2);

							throw nvae_d55s1;
						}
						}
						break;
					case 202:
						{
						int LA148_2 = input.LA(2);

						if ( (LA148_2 == 32 || (LA148_2 >= 88 && LA148_2 <= 89) || (LA148_2 >= 91 && LA148_2 <= 93) || LA148_2 == 95 || (LA148_2 >= 97 && LA148_2 <= 99) || LA148_2 == LETTER_Q || LA148_2 == 130) )
						{
							alt148 = 1;
						}
						else if ( (LA148_2 == COMMA) )
						{
							alt148 = 2;
						}
						else 
						{
							NoViableAltException nvae_d55s2 =
								new NoViableAltException("", 55, 2, input, 2);

							throw nvae_d55s2;
						}
						}
						break;
					case 187:
						{
						int LA148_3 = input.LA(2);

						if ( (LA148_3 == 32 || (LA148_3 >= 88 && LA148_3 <= 89) || (LA148_3 >= 91 && LA148_3 <= 93) || LA148_3 == 95 || (LA148_3 >= 97 && LA148_3 <= 99) || LA148_3 == LETTER_Q || LA148_3 == 130) )
						{
							alt148 = 1;
						}
						else if ( (LA148_3 == COMMA) )
						{
							alt148 = 2;
						}
						else 
						{
							NoViableAltException nvae_d55s3 =
								new NoViableAltException("", 55, 3, input, 2);

							throw nvae_d55s3;
						}
						}
						break;
					case 103:
						{
						alt148 = 1;
						}
						break;
					default:
						{
						NoViableAltException nvae_d55s0 =
							new NoViableAltException("", 55, 0, input, 1);

						throw nvae_d55s0;
						}
					}

				}
				finally
				{
				}
				switch (alt148) 
				{
					case 1 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._number_in_basic_date_point1734);
						number();
						PopFollow();

						}
						break;
					case 2 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._separated_number_in_basic_date_point1738);
						separated_number();
						PopFollow();

						}
						break;

				}


				PushFollow(DateReferenceGrammarEnUsParser.Follow._non_date_after_number_without_whitespace_in_basic_date_point1741);
				non_date_after_number_without_whitespace();
				PopFollow();


				    	// failDetect is set on the existing top entry, so, as in case 8, an entry
				    	// must already be on date_stack.
				    	this.date_stack.Peek().failDetect = true;

				}
				break;
			// Case 29: like case 28, except that whitespace separates the number from the non-date
			// text that follows.
			case 29 :
				{
				// After token 139, 202 or 187, a WS as the next token means number and a COMMA
				// means separated_number. The WS is then matched explicitly below, before the
				// non-date text.
				int alt149 = 2;
				try 
				{
					switch ( input.LA(1) ) 
					{
					case 139:
						{
						int LA149_1 = input.LA(2);

						if ( (LA149_1 == WS) )
						{
							alt149 = 1;
						}
						else if ( (LA149_1 == COMMA) )
						{
							alt149 = 2;
						}
						else 
						{
							NoViableAltException nvae_d56s1 =
								new NoViableAltException("", 56, 1, input, 2);

							throw nvae_d56s1;
						}
						}
						break;
					case 202:
						{
						int LA149_2 = input.LA(2);

						if ( (LA149_2 == WS) )
						{
							alt149 = 1;
						}
						else if ( (LA149_2 == COMMA) )
						{
							alt149 = 2;
						}
						else 
						{
							NoViableAltException nvae_d56s2 =
								new NoViableAltException("", 56, 2, input, 2);

							throw nvae_d56s2;
						}
						}
						break;
					case 187:
						{
						int LA149_3 = input.LA(2);

						if ( (LA149_3 == WS) )
						{
							alt149 = 1;
						}
						else if ( (LA149_3 == COMMA) )
						{
							alt149 = 2;
						}
						else 
						{
							NoViableAltException nvae_d56s3 =
								new NoViableAltException("", 56, 3, input, 2);

							throw nvae_d56s3;
						}
						}
						break;
					case 103:
						{
						alt149 = 1;
						}
						break;
					default:
						{
						NoViableAltException nvae_d56s0 =
							new NoViableAltException("", 56, 0, input, 1);

						throw nvae_d56s0;
						}
					}

				}
				finally
				{
				}
				switch (alt149) 
				{
					case 1 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._number_in_basic_date_point1751);
						number();
						PopFollow();

						}
						break;
					case 2 :
						{
						PushFollow(DateReferenceGrammarEnUsParser.Follow._separated_number_in_basic_date_point1755);
						separated_number();
						PopFollow();

						}
						break;

				}


				Match(input,WS,DateReferenceGrammarEnUsParser.Follow._WS_in_basic_date_point1758); 
				PushFollow(DateReferenceGrammarEnUsParser.Follow._non_date_after_number_with_whitespace_in_basic_date_point1760);
				non_date_after_number_with_whitespace();
				PopFollow();


				    	this.date_stack.Peek().failDetect = true;

				}
				break;

			}
		}
		catch (RecognitionException re) 
		{
			// Every RecognitionException ends up here, including the NoViableAltException and
			// MismatchedSetException thrown above and errors from Match and the sub-rules.
			// ReportError records it and Recover skips input to resynchronize. The method then
			// returns whatever result holds, which is null when the failure came before the
			// branch's assignment.
			ReportError(re);
			Recover(input,re);
		}
		finally 
		{
    	}

		return result;
	}
	#endregion Rule

}
#endregion BASIC POINTS
}
#endregion SIMPLE
