/*
 * Parses one date expression from the token stream and returns it as a DatePeriodPointParseResult.
 * A prediction over the upcoming tokens picks one of 25 alternatives. Each alternative matches its
 * tokens in order and calls sub-rules for months, days, ordinals, seasons and years. It then
 * passes their values to a DateReferenceParserUtility factory method. Some alternatives read or
 * write the top entry of date_stack through Peek, so an entry must already be on that stack when
 * they run. Recognition errors are reported and recovered inside the rule, which then returns
 * whatever result was set so far, possibly null.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
#pragma warning disable 168, 219
#pragma warning disable 162

internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase {
	#region Rules
			// $ANTLR start "basic_date_point"
			[GrammarRule("basic_date_point")]
			private DatePeriodPointParseResult basic_date_point() // throws RecognitionException [1]
			{   
				// Stays null unless the chosen alternative builds a result. Alternatives 24 and
				// 25, a middle number outside 1 to 12 in alternative 7, and errors caught below
				// all leave it null.
				DatePeriodPointParseResult parent = null;

				// These locals are shared across the alternatives. c holds the int returned by
				// full_month in alternatives 1, 3 to 6, 13 and 14.
				int c = default(int);
				// In most alternatives year holds the main qualified_year result. In alternative
				// 14 it holds the result of day_of_month_as_year instead.
				DatePeriodPointParseResult year = default(DatePeriodPointParseResult);
				// frm1mon and frm2mon hold the two full_month values of the range forms in
				// alternatives 2, 8 and 9. Alternative 11 uses frm1mon alone.
				int frm1mon = default(int);
				int frm2mon = default(int);
				// d1 and d2 are the two days of a day range and d is a single day. d3 is the day
				// that follows a weekday in alternative 13.
				int d1 = default(int);
				int d2 = default(int);
				int d = default(int);
				int d3 = default(int);
				// year2 is the second year of the year ranges in alternatives 12 and 15. d12yrs
				// and d21yrs are the separate years of the two endpoints in alternatives 8 and 9.
				DatePeriodPointParseResult year2 = default(DatePeriodPointParseResult);
				DatePeriodPointParseResult d12yrs = default(DatePeriodPointParseResult);
				DatePeriodPointParseResult d21yrs = default(DatePeriodPointParseResult);
				long s = default(long);
				// s is the ordinal of alternative 16. dm keeps its default value when no
				// modifier_prefix is present and is passed on in that state.
				DateReferenceModifier dm = default(DateReferenceModifier);

				try 
				{
					// The initial 25 is overwritten at once by the prediction, which looks ahead
					// and returns a value from 1 to 25. If no alternative fits, the prediction
					// throws a RecognitionException, which the catch below handles.
					int alt40 = 25;
					alt40 = dfa40.Predict(input);
					switch (alt40) 
					{
					// A month followed by WS and a year becomes a one-month period. Every sub-rule
					// call sits between PushFollow and PopFollow so the runtime knows which tokens
					// may follow during error recovery, and each pair must stay balanced.
					case 1:
						// full_month WS qualified_year
						{
						PushFollow(Follow._full_month_in_basic_date_point602);
						c = full_month();
						PopFollow();

						// Match consumes one token of the given type. Its Follow set is used only
						// if the runtime has to recover from a mismatch.
						Match(input,WS,Follow._WS_in_basic_date_point604); 
						PushFollow(Follow._qualified_year_in_basic_date_point610);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateMonthPeriod(c, year);
						}
						break;
					// The two months around the separator share one year, so year is passed for
					// both endpoints. For example, months 3 and 4 with one year produce a period
					// built from (3, year) and (4, year).
					case 2:
						// full_month uncertainty_separator full_month WS qualified_year
						{
						PushFollow(Follow._full_month_in_basic_date_point626);
						frm1mon = full_month();
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point628);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._full_month_in_basic_date_point634);
						frm2mon = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point636); 
						PushFollow(Follow._qualified_year_in_basic_date_point642);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateTwoMonthPeriod(frm1mon, year, frm2mon, year);
						}
						break;
					// The two days share one month and one year, so c and year are each passed
					// twice to TryCreateTwoDayPeriod.
					case 3:
						// ordinal_as_integer uncertainty_separator ordinal_as_integer COMMA? WS full_month WS qualified_year
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point656);
						d1 = ordinal_as_integer();
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point658);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._ordinal_as_integer_in_basic_date_point664);
						d2 = ordinal_as_integer();
						PopFollow();

						// An optional COMMA is decided on one token of lookahead. alt15 defaults
						// to 2, which matches no case, so the switch consumes nothing unless the
						// next token is COMMA. The same pattern handles the other optional commas
						// and whitespace in this rule.
						int alt15 = 2;
						int LA15_0 = input.LA(1);

						if ((LA15_0 == COMMA))
						{
							alt15 = 1;
						}
						switch (alt15) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point666); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point669); 
						PushFollow(Follow._full_month_in_basic_date_point675);
						c = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point677); 
						PushFollow(Follow._qualified_year_in_basic_date_point683);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateTwoDayPeriod(d1, c, year, d2, c, year);
						}
						break;
					// This form is day, month, year, ABOUT and then a time. Case 5 has the same
					// start followed by specific_time without ABOUT, and case 6 stops after the
					// year. The prediction above chooses among the three.
					case 4:
						// ordinal_as_integer WS full_month COMMA? WS qualified_year WS ABOUT WS? time
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point697);
						d = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point699); 
						PushFollow(Follow._full_month_in_basic_date_point705);
						c = full_month();
						PopFollow();

						int alt16 = 2;
						int LA16_0 = input.LA(1);

						if ((LA16_0 == COMMA))
						{
							alt16 = 1;
						}
						switch (alt16) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point707); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point710); 
						PushFollow(Follow._qualified_year_in_basic_date_point716);
						year = qualified_year(false);
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point719); 
						Match(input,ABOUT,Follow._ABOUT_in_basic_date_point722); 
						// The whitespace after ABOUT is optional, so the time may follow ABOUT
						// directly.
						int alt17 = 2;
						int LA17_0 = input.LA(1);

						if ((LA17_0 == WS))
						{
							alt17 = 1;
						}
						switch (alt17) 
						{
						case 1:
							{
							Match(input,WS,Follow._WS_in_basic_date_point724); 
							}
							break;

						}

						PushFollow(Follow._time_in_basic_date_point732);
						DatePeriodPointTimeData about_time = time();
						PopFollow();

						// TryCreateTimePeriod takes the time data first, then day, month and year,
						// in the same order as in case 5.
						parent = DateReferenceParserUtility.TryCreateTimePeriod(about_time, d, c, year);
						}
						break;
					case 5:
						// ordinal_as_integer WS full_month COMMA? WS qualified_year WS specific_time
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point745);
						d = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point747); 
						PushFollow(Follow._full_month_in_basic_date_point753);
						c = full_month();
						PopFollow();

						int alt18 = 2;
						int LA18_0 = input.LA(1);

						if ((LA18_0 == COMMA))
						{
							alt18 = 1;
						}
						switch (alt18) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point755); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point758); 
						PushFollow(Follow._qualified_year_in_basic_date_point764);
						year = qualified_year(false);
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point767); 
						PushFollow(Follow._specific_time_in_basic_date_point773);
						DatePeriodPointTimeData exact_time = specific_time();
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateTimePeriod(exact_time, d, c, year);
						}
						break;
					// This is the plain day, month and year form, with an optional comma after the
					// month.
					case 6:
						// ordinal_as_integer WS full_month COMMA? WS qualified_year
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point786);
						d = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point788); 
						PushFollow(Follow._full_month_in_basic_date_point794);
						c = full_month();
						PopFollow();

						int alt19 = 2;
						int LA19_0 = input.LA(1);

						if ((LA19_0 == COMMA))
						{
							alt19 = 1;
						}
						switch (alt19) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point796); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point799); 
						PushFollow(Follow._qualified_year_in_basic_date_point805);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateDayPeriod(d, c, year);
						}
						break;
					// This is the all-numeric day, month, year form. The middle number becomes the
					// month only if it lies between 1 and 12. For example, 5 13 with a year leaves
					// parent null and the score unchanged, while 5 3 builds a day period and calls
					// AdjustScore with 80 on the score of the top date_stack entry.
					case 7:
						// ordinal_as_integer WS ordinal_as_integer WS qualified_year
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point819);
						d = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point821); 
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point827);
						int d2mon = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point829); 
						PushFollow(Follow._qualified_year_in_basic_date_point835);
						year = qualified_year(false);
						PopFollow();

						if ((d2mon <= 12 && d2mon >= 1))
						{
							parent = DateReferenceParserUtility.TryCreateDayPeriod(d, d2mon, year);
							DateReferenceGrammarParserBase.AdjustScore(80, ref date_stack.Peek().score);
						}
						}
						break;
					// This is a month-year to month-year range. Unlike case 2, each endpoint keeps
					// its own year.
					case 8:
						// full_month WS qualified_year uncertainty_separator full_month WS qualified_year
						{
						PushFollow(Follow._full_month_in_basic_date_point849);
						frm1mon = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point851); 
						PushFollow(Follow._qualified_year_in_basic_date_point857);
						d12yrs = qualified_year(false);
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point860);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._full_month_in_basic_date_point866);
						frm2mon = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point868); 
						PushFollow(Follow._qualified_year_in_basic_date_point874);
						d21yrs = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateTwoMonthPeriod(frm1mon, d12yrs, frm2mon, d21yrs);
						}
						break;
					// A full day, month and year appears on both sides of the separator. All six
					// values go to TryCreateTwoDayPeriod in endpoint order.
					case 9:
						// ordinal_as_integer WS full_month WS qualified_year uncertainty_separator ordinal_as_integer WS full_month WS qualified_year
						{
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point888);
						d1 = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point890); 
						PushFollow(Follow._full_month_in_basic_date_point896);
						frm1mon = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point898); 
						PushFollow(Follow._qualified_year_in_basic_date_point904);
						d12yrs = qualified_year(false);
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point909);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._ordinal_as_integer_in_basic_date_point915);
						d2 = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point917); 
						PushFollow(Follow._full_month_in_basic_date_point923);
						frm2mon = full_month();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point925); 
						PushFollow(Follow._qualified_year_in_basic_date_point931);
						d21yrs = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateTwoDayPeriod(d1, frm1mon, d12yrs, d2, frm2mon, d21yrs);
						}
						break;
					case 10:
						// definite_article? season WS qualified_year
						{
						// The article is optional. The token types tested here are the ones for
						// which the code enters definite_article, and a matched article must be
						// followed by WS.
						int alt20 = 2;
						int LA20_0 = input.LA(1);

						if ((LA20_0 == 25 || (LA20_0 >= 30 && LA20_0 <= 31) || LA20_0 == 107))
						{
							alt20 = 1;
						}
						switch (alt20) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point942);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point944); 
							}
							break;

						}

						PushFollow(Follow._season_in_basic_date_point952);
						DatePeriodPointSeasonData season_data = season();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point954); 
						PushFollow(Follow._qualified_year_in_basic_date_point960);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateSeason(season_data, year);
						}
						break;
					// A month is followed directly by qualified_year with no WS token between
					// them. Otherwise this is the same as case 1.
					case 11:
						// full_month qualified_year
						{
						PushFollow(Follow._full_month_in_basic_date_point974);
						frm1mon = full_month();
						PopFollow();

						PushFollow(Follow._qualified_year_in_basic_date_point980);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateMonthPeriod(frm1mon, year);
						}
						break;
					// WINTER is followed by a year, a separator and a second year, and both years
					// go to TryCreateWinterSeason in order. No WS token is matched around the
					// separator here.
					case 12:
						// definite_article? WINTER WS qualified_year uncertainty_separator qualified_year
						{
						int alt21 = 2;
						int LA21_0 = input.LA(1);

						if ((LA21_0 == 25 || (LA21_0 >= 30 && LA21_0 <= 31) || LA21_0 == 107))
						{
							alt21 = 1;
						}
						switch (alt21) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point993);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point995); 
							}
							break;

						}

						Match(input,WINTER,Follow._WINTER_in_basic_date_point999); 
						Match(input,WS,Follow._WS_in_basic_date_point1001); 
						PushFollow(Follow._qualified_year_in_basic_date_point1007);
						year = qualified_year(false);
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point1010);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._qualified_year_in_basic_date_point1016);
						year2 = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateWinterSeason(year, year2);
						}
						break;
					// This form is weekday, day, month and year. The value from day_of_week is
					// discarded, so only d3, c and year build the result and the weekday is never
					// checked against the date.
					case 13:
						// day_of_week COMMA? WS ordinal_as_integer WS full_month COMMA? WS qualified_year
						{
						PushFollow(Follow._day_of_week_in_basic_date_point1026);
						day_of_week();
						PopFollow();

						int alt22 = 2;
						int LA22_0 = input.LA(1);

						if ((LA22_0 == COMMA))
						{
							alt22 = 1;
						}
						switch (alt22) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point1028); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point1031); 
						PushFollow(Follow._ordinal_as_integer_in_basic_date_point1037);
						d3 = ordinal_as_integer();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1039); 
						PushFollow(Follow._full_month_in_basic_date_point1045);
						c = full_month();
						PopFollow();

						int alt23 = 2;
						int LA23_0 = input.LA(1);

						if ((LA23_0 == COMMA))
						{
							alt23 = 1;
						}
						switch (alt23) 
						{
						case 1:
							{
							Match(input,COMMA,Follow._COMMA_in_basic_date_point1047); 
							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point1050); 
						PushFollow(Follow._qualified_year_in_basic_date_point1056);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateDayPeriod(d3, c, year);
						}
						break;
					// A leading weekday, with an optional comma and a required WS, is entered only
					// when the next token is in the tested set. The day-of-month number is parsed
					// as a year result and passed with the month and the context of the top
					// date_stack entry to TryCreateMonthOrDayPeriodWithContext.
					case 14:
						// ( day_of_week COMMA? WS )? day_of_month_as_year WS full_month
						{
						int alt25 = 2;
						int LA25_0 = input.LA(1);

						if (((LA25_0 >= 39 && LA25_0 <= 40) || (LA25_0 >= 80 && LA25_0 <= 81) || (LA25_0 >= 96 && LA25_0 <= 97) || (LA25_0 >= 105 && LA25_0 <= 106) || (LA25_0 >= 109 && LA25_0 <= 110) || (LA25_0 >= 112 && LA25_0 <= 113) || (LA25_0 >= 117 && LA25_0 <= 118)))
						{
							alt25 = 1;
						}
						switch (alt25) 
						{
						case 1:
							{
							PushFollow(Follow._day_of_week_in_basic_date_point1067);
							day_of_week();
							PopFollow();

							int alt24 = 2;
							int LA24_0 = input.LA(1);

							if ((LA24_0 == COMMA))
							{
								alt24 = 1;
							}
							switch (alt24) 
							{
							case 1:
								{
								Match(input,COMMA,Follow._COMMA_in_basic_date_point1069); 
								}
								break;

							}

							Match(input,WS,Follow._WS_in_basic_date_point1072); 
							}
							break;

						}

						PushFollow(Follow._day_of_month_as_year_in_basic_date_point1080);
						year = day_of_month_as_year();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1082); 
						PushFollow(Follow._full_month_in_basic_date_point1088);
						c = full_month();
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateMonthOrDayPeriodWithContext(c, year, date_stack.Peek().context);
						}
						break;
					// Two years around a separator go to TryCreateDoublePeriod in order.
					case 15:
						// qualified_year uncertainty_separator qualified_year
						{
						PushFollow(Follow._qualified_year_in_basic_date_point1101);
						year = qualified_year(false);
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point1104);
						uncertainty_separator();
						PopFollow();

						PushFollow(Follow._qualified_year_in_basic_date_point1110);
						year2 = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateDoublePeriod(year, year2);
						}
						break;
					// An ordinal and a separator are followed by an optional modifier, an optional
					// article and then the year.
					case 16:
						// ordinal uncertainty_separator modifier_prefix? definite_article? qualified_year
						{
						PushFollow(Follow._ordinal_in_basic_date_point1124);
						s = ordinal();
						PopFollow();

						PushFollow(Follow._uncertainty_separator_in_basic_date_point1126);
						uncertainty_separator();
						PopFollow();

						int alt26 = 2;
						int LA26_0 = input.LA(1);

						// modifier_prefix is entered when the next token is in this set, which
						// includes WS. Otherwise dm keeps its default value.
						if (((LA26_0 >= 4 && LA26_0 <= 5) || LA26_0 == 8 || LA26_0 == 14 || LA26_0 == 16 || LA26_0 == 22 || (LA26_0 >= 33 && LA26_0 <= 34) || (LA26_0 >= 56 && LA26_0 <= 57) || LA26_0 == 61 || LA26_0 == 78 || LA26_0 == WS))
						{
							alt26 = 1;
						}
						switch (alt26) 
						{
						case 1:
							{
							PushFollow(Follow._modifier_prefix_in_basic_date_point1133);
							dm = modifier_prefix();
							PopFollow();

							}
							break;

						}

						int alt27 = 2;
						int LA27_0 = input.LA(1);

						// The article needs two tokens of lookahead. It is taken only when the
						// token after the candidate article is also in the second set, otherwise
						// the candidate is left for qualified_year. Unlike the other article
						// checks, no WS is matched after the article here.
						if ((LA27_0 == 25 || (LA27_0 >= 30 && LA27_0 <= 31) || LA27_0 == 107))
						{
							int LA27_1 = input.LA(2);

							if ((LA27_1 == 25 || (LA27_1 >= 30 && LA27_1 <= 31) || LA27_1 == 75 || LA27_1 == 89 || LA27_1 == 91 || (LA27_1 >= 107 && LA27_1 <= 108) || LA27_1 == 114 || LA27_1 == 122))
							{
								alt27 = 1;
							}
						}
						switch (alt27) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1137);
							definite_article();
							PopFollow();

							}
							break;

						}

						PushFollow(Follow._qualified_year_in_basic_date_point1144);
						year = qualified_year(false);
						PopFollow();

						// dm is passed even when no modifier was read, in which case it still
						// holds its default value.
						parent = DateReferenceParserUtility.TryCreateDoubleOrdinalYearPeriod(s, year, dm);
						}
						break;
					// This form is an ordinal, then decade, then a year. This case and cases 18 to
					// 20 call qualified_year with true, while every other alternative passes
					// false.
					case 17:
						// definite_article? ordinal WS decade WS qualified_year
						{
						int alt28 = 2;
						int LA28_0 = input.LA(1);

						if ((LA28_0 == 25 || (LA28_0 >= 30 && LA28_0 <= 31) || LA28_0 == 107))
						{
							alt28 = 1;
						}
						switch (alt28) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1155);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1157); 
							}
							break;

						}

						PushFollow(Follow._ordinal_in_basic_date_point1165);
						long order = ordinal();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1167); 
						PushFollow(Follow._decade_in_basic_date_point1169);
						decade();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1171); 
						PushFollow(Follow._qualified_year_in_basic_date_point1177);
						year = qualified_year(true);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateDecade(order, year);
						}
						break;
					// LAST takes the place of the ordinal, so TryCreateLastDecade receives only
					// the year.
					case 18:
						// definite_article? LAST WS decade WS qualified_year
						{
						int alt29 = 2;
						int LA29_0 = input.LA(1);

						if ((LA29_0 == 25 || (LA29_0 >= 30 && LA29_0 <= 31) || LA29_0 == 107))
						{
							alt29 = 1;
						}
						switch (alt29) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1190);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1192); 
							}
							break;

						}

						Match(input,LAST,Follow._LAST_in_basic_date_point1196); 
						Match(input,WS,Follow._WS_in_basic_date_point1198); 
						PushFollow(Follow._decade_in_basic_date_point1200);
						decade();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1202); 
						PushFollow(Follow._qualified_year_in_basic_date_point1208);
						year = qualified_year(true);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateLastDecade(year);
						}
						break;
					// This form is an ordinal, the QUARTER token and a year. The ordinal, as a
					// long, goes to TryCreateQuarterYearPeriod.
					case 19:
						// definite_article? ordinal WS QUARTER WS qualified_year
						{
						int alt30 = 2;
						int LA30_0 = input.LA(1);

						if ((LA30_0 == 25 || (LA30_0 >= 30 && LA30_0 <= 31) || LA30_0 == 107))
						{
							alt30 = 1;
						}
						switch (alt30) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1222);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1224); 
							}
							break;

						}

						PushFollow(Follow._ordinal_in_basic_date_point1232);
						long quarter_ordinal = ordinal();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1234); 
						Match(input,QUARTER,Follow._QUARTER_in_basic_date_point1236); 
						Match(input,WS,Follow._WS_in_basic_date_point1238); 
						PushFollow(Follow._qualified_year_in_basic_date_point1244);
						year = qualified_year(true);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateQuarterYearPeriod(quarter_ordinal, year);
						}
						break;
					// Here the quarter comes from LETTER_Q directly followed by a number, with no
					// WS between them. It then uses the same factory call as case 19.
					case 20:
						// definite_article? LETTER_Q number WS qualified_year
						{
						int alt31 = 2;
						int LA31_0 = input.LA(1);

						if ((LA31_0 == 25 || (LA31_0 >= 30 && LA31_0 <= 31) || LA31_0 == 107))
						{
							alt31 = 1;
						}
						switch (alt31) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1256);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1258); 
							}
							break;

						}

						Match(input,LETTER_Q,Follow._LETTER_Q_in_basic_date_point1262); 
						PushFollow(Follow._number_in_basic_date_point1268);
						long quarter_number = number();
						PopFollow();

						Match(input,WS,Follow._WS_in_basic_date_point1270); 
						PushFollow(Follow._qualified_year_in_basic_date_point1276);
						year = qualified_year(true);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateQuarterYearPeriod(quarter_number, year);
						}
						break;
					// Half-year from an ordinal. The ordinal must be followed by WS and then
					// either HALFYEAR or the token that starts half. Any other pair throws
					// NoViableAltException, which the catch below handles, and parent stays null.
					case 21:
						// definite_article? ordinal ( WS HALFYEAR WS | WS half WS definite_article? WS ) qualified_year
						{
						int alt32 = 2;
						int LA32_0 = input.LA(1);

						if ((LA32_0 == 25 || (LA32_0 >= 30 && LA32_0 <= 31) || LA32_0 == 107))
						{
							alt32 = 1;
						}
						switch (alt32) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1287);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1289); 
							}
							break;

						}

						PushFollow(Follow._ordinal_in_basic_date_point1297);
						long half_year = ordinal();
						PopFollow();

						int alt34 = 2;
						int LA34_0 = input.LA(1);

						if ((LA34_0 == WS))
						{
							int LA34_1 = input.LA(2);

							if ((LA34_1 == HALFYEAR))
							{
								alt34 = 1;
							}
							else if ((LA34_1 == 43))
							{
								alt34 = 2;
							}
							else 
							{
								NoViableAltException nvae_d34s1 =
									new NoViableAltException("", 34, 1, input, 2);

								throw nvae_d34s1;
							}
						}
						else 
						{
							NoViableAltException nvae_d34s0 =
								new NoViableAltException("", 34, 0, input, 1);

							throw nvae_d34s0;
						}
						switch (alt34) 
						{
						case 1:
							// WS HALFYEAR WS
							{
							Match(input,WS,Follow._WS_in_basic_date_point1300); 
							Match(input,HALFYEAR,Follow._HALFYEAR_in_basic_date_point1302); 
							Match(input,WS,Follow._WS_in_basic_date_point1304); 
							}
							break;
						case 2:
							// WS half WS definite_article? WS
							{
							Match(input,WS,Follow._WS_in_basic_date_point1308); 
							PushFollow(Follow._half_in_basic_date_point1310);
							half();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1313); 
							int alt33 = 2;
							int LA33_0 = input.LA(1);

							// The article is optional but the WS before and after it is not.
							// Without an article, half must therefore be followed by two WS
							// tokens.
							if ((LA33_0 == 25 || (LA33_0 >= 30 && LA33_0 <= 31) || LA33_0 == 107))
							{
								alt33 = 1;
							}
							switch (alt33) 
							{
							case 1:
								{
								PushFollow(Follow._definite_article_in_basic_date_point1315);
								definite_article();
								PopFollow();

								}
								break;

							}

							Match(input,WS,Follow._WS_in_basic_date_point1319); 
							}
							break;

						}

						PushFollow(Follow._qualified_year_in_basic_date_point1326);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateHalfPeriod(half_year, year);
						}
						break;
					// After late no ordinal is read and the half number is fixed at 2. This form
					// therefore always passes 2 to TryCreateHalfPeriod.
					case 22:
						// definite_article? late ( WS definite_article )? ( WS HALFYEAR WS | WS half WS ) qualified_year
						{
						int alt35 = 2;
						int LA35_0 = input.LA(1);

						if ((LA35_0 == 25 || (LA35_0 >= 30 && LA35_0 <= 31) || LA35_0 == 107))
						{
							alt35 = 1;
						}
						switch (alt35) 
						{
						case 1:
							{
							PushFollow(Follow._definite_article_in_basic_date_point1337);
							definite_article();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1339); 
							}
							break;

						}

						PushFollow(Follow._late_in_basic_date_point1343);
						late();
						PopFollow();

						int alt36 = 2;
						int LA36_0 = input.LA(1);

						// The optional pair of WS and article is taken only when the WS is
						// followed by an article token. Otherwise the WS is left for the half-year
						// block that follows, which also starts with WS.
						if ((LA36_0 == WS))
						{
							int LA36_1 = input.LA(2);

							if ((LA36_1 == 25 || (LA36_1 >= 30 && LA36_1 <= 31) || LA36_1 == 107))
							{
								alt36 = 1;
							}
						}
						switch (alt36) 
						{
						case 1:
							{
							Match(input,WS,Follow._WS_in_basic_date_point1346); 
							PushFollow(Follow._definite_article_in_basic_date_point1348);
							definite_article();
							PopFollow();

							}
							break;

						}

						int alt37 = 2;
						int LA37_0 = input.LA(1);

						if ((LA37_0 == WS))
						{
							int LA37_1 = input.LA(2);

							if ((LA37_1 == HALFYEAR))
							{
								alt37 = 1;
							}
							else if ((LA37_1 == 43))
							{
								alt37 = 2;
							}
							else 
							{
								NoViableAltException nvae_d37s1 =
									new NoViableAltException("", 37, 1, input, 2);

								throw nvae_d37s1;
							}
						}
						else 
						{
							NoViableAltException nvae_d37s0 =
								new NoViableAltException("", 37, 0, input, 1);

							throw nvae_d37s0;
						}
						switch (alt37) 
						{
						case 1:
							// WS HALFYEAR WS
							{
							Match(input,WS,Follow._WS_in_basic_date_point1353); 
							Match(input,HALFYEAR,Follow._HALFYEAR_in_basic_date_point1355); 
							Match(input,WS,Follow._WS_in_basic_date_point1357); 
							}
							break;
						case 2:
							// WS half WS
							{
							Match(input,WS,Follow._WS_in_basic_date_point1361); 
							PushFollow(Follow._half_in_basic_date_point1363);
							half();
							PopFollow();

							Match(input,WS,Follow._WS_in_basic_date_point1365); 
							}
							break;

						}

						PushFollow(Follow._qualified_year_in_basic_date_point1372);
						year = qualified_year(false);
						PopFollow();

						parent = DateReferenceParserUtility.TryCreateHalfPeriod(2, year);
						}
						break;
					// A bare year is returned as the qualified_year result itself, with no factory
					// call.
					case 23:
						// qualified_year
						{
						PushFollow(Follow._qualified_year_in_basic_date_point1386);
						year = qualified_year(false);
						PopFollow();

						parent = year;
						}
						break;
					// A number directly followed by non-date text is matched only so it can be
					// rejected. parent stays null and failDetect is set on the top date_stack
					// entry.
					case 24:
						// ( number | separated_number ) non_date_after_number_without_whitespace
						{
						int alt38 = 2;
						// For three of the leading token types the choice between number and
						// separated_number takes two tokens. A second token of 92 selects
						// separated_number, one from the listed set selects number, and anything
						// else throws. Token 75 selects number after one token.
						switch (input.LA(1))
						{
						case 89:
							{
							int LA38_1 = input.LA(2);

							if ((LA38_1 == 23 || (LA38_1 >= 59 && LA38_1 <= 60) || (LA38_1 >= 62 && LA38_1 <= 65) || (LA38_1 >= 67 && LA38_1 <= 69) || LA38_1 == 71 || LA38_1 == 82))
							{
								alt38 = 1;
							}
							else if ((LA38_1 == 92))
							{
								alt38 = 2;
							}
							else 
							{
								NoViableAltException nvae_d38s1 =
									new NoViableAltException("", 38, 1, input, 2);

								throw nvae_d38s1;
							}
							}
							break;
						case 114:
							{
							int LA38_2 = input.LA(2);

							if ((LA38_2 == 23 || (LA38_2 >= 59 && LA38_2 <= 60) || (LA38_2 >= 62 && LA38_2 <= 65) || (LA38_2 >= 67 && LA38_2 <= 69) || LA38_2 == 71 || LA38_2 == 82))
							{
								alt38 = 1;
							}
							else if ((LA38_2 == 92))
							{
								alt38 = 2;
							}
							else 
							{
								NoViableAltException nvae_d38s2 =
									new NoViableAltException("", 38, 2, input, 2);

								throw nvae_d38s2;
							}
							}
							break;
						case 108:
							{
							int LA38_3 = input.LA(2);

							if ((LA38_3 == 23 || (LA38_3 >= 59 && LA38_3 <= 60) || (LA38_3 >= 62 && LA38_3 <= 65) || (LA38_3 >= 67 && LA38_3 <= 69) || LA38_3 == 71 || LA38_3 == 82))
							{
								alt38 = 1;
							}
							else if ((LA38_3 == 92))
							{
								alt38 = 2;
							}
							else 
							{
								NoViableAltException nvae_d38s3 =
									new NoViableAltException("", 38, 3, input, 2);

								throw nvae_d38s3;
							}
							}
							break;
						case 75:
							{
							alt38 = 1;
							}
							break;
						default:
							{
								NoViableAltException nvae_d38s0 =
									new NoViableAltException("", 38, 0, input, 1);

								throw nvae_d38s0;
							}
						}
						switch (alt38) 
						{
						case 1:
							// number
							{
							PushFollow(Follow._number_in_basic_date_point1397);
							number();
							PopFollow();

							}
							break;
						case 2:
							// separated_number
							{
							PushFollow(Follow._separated_number_in_basic_date_point1401);
							separated_number();
							PopFollow();

							}
							break;

						}

						PushFollow(Follow._non_date_after_number_without_whitespace_in_basic_date_point1404);
						non_date_after_number_without_whitespace();
						PopFollow();

						// failDetect is set only after the whole non-date suffix has matched. An
						// error before this point jumps to the catch and leaves failDetect
						// unchanged.
						date_stack.Peek().failDetect = true;
						}
						break;
					// This is the same rejection as case 24, with WS between the number and the
					// non-date text. Here a second token of WS selects number.
					case 25:
						// ( number | separated_number ) WS non_date_after_number_with_whitespace
						{
						int alt39 = 2;
						switch (input.LA(1))
						{
						case 89:
							{
							int LA39_1 = input.LA(2);

							if ((LA39_1 == WS))
							{
								alt39 = 1;
							}
							else if ((LA39_1 == 92))
							{
								alt39 = 2;
							}
							else 
							{
								NoViableAltException nvae_d39s1 =
									new NoViableAltException("", 39, 1, input, 2);

								throw nvae_d39s1;
							}
							}
							break;
						case 114:
							{
							int LA39_2 = input.LA(2);

							if ((LA39_2 == WS))
							{
								alt39 = 1;
							}
							else if ((LA39_2 == 92))
							{
								alt39 = 2;
							}
							else 
							{
								NoViableAltException nvae_d39s2 =
									new NoViableAltException("", 39, 2, input, 2);

								throw nvae_d39s2;
							}
							}
							break;
						case 108:
							{
							int LA39_3 = input.LA(2);

							if ((LA39_3 == WS))
							{
								alt39 = 1;
							}
							else if ((LA39_3 == 92))
							{
								alt39 = 2;
							}
							else 
							{
								NoViableAltException nvae_d39s3 =
									new NoViableAltException("", 39, 3, input, 2);

								throw nvae_d39s3;
							}
							}
							break;
						case 75:
							{
							alt39 = 1;
							}
							break;
						default:
							{
								NoViableAltException nvae_d39s0 =
									new NoViableAltException("", 39, 0, input, 1);

								throw nvae_d39s0;
							}
						}
						switch (alt39) 
						{
						case 1:
							// number
							{
							PushFollow(Follow._number_in_basic_date_point1414);
							number();
							PopFollow();

							}
							break;
						case 2:
							// separated_number
							{
							PushFollow(Follow._separated_number_in_basic_date_point1418);
							separated_number();
							PopFollow();

							}
							break;

						}

						Match(input,WS,Follow._WS_in_basic_date_point1421); 
						PushFollow(Follow._non_date_after_number_with_whitespace_in_basic_date_point1423);
						non_date_after_number_with_whitespace();
						PopFollow();

						date_stack.Peek().failDetect = true;
						}
						break;

					}
				}
				catch (RecognitionException re)
				{
					// The error is reported and the runtime skips tokens to resynchronise using
					// the follow sets pushed above. The exception is not rethrown, so the caller
					// carries on parsing.
					ReportError(re);
					Recover(input,re);
				}
				finally
				{
				}

				// This can be null after an error, after a rejection in cases 7, 24 or 25, or when
				// a TryCreate method returned null, so callers must handle null.
				return parent;
			}
			// $ANTLR end "basic_date_point"
	#endregion Rules


}
}
    


#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 168
