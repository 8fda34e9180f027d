/*
 * Parses an English date range and returns a DatePeriodRange, or null when recognition fails.
 * Predict on dfa23 picks one of fourteen alternatives. Each alternative matches its tokens in
 * order and calls sub-rules such as date_point, qualified_year, ordinal, full_month and
 * day_of_month, wrapping each call in PushFollow and PopFollow. The parsed parts, plus the context
 * at the top of the shared date_stack, go to a DateReferenceParserUtility factory, and several
 * alternatives also adjust that entry's score. Recognition errors are reported and recovered from
 * inside the method, so a failure reaches callers as a null result.
 */
using Antlr.Runtime;
namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{

							/// <summary>
							/// Registered under the grammar rule name date_range. result is
							/// assigned only at the end of a branch that completes, so any earlier
							/// failure returns null.
							/// </summary>
							[GrammarRule("date_range")]
							DatePeriodRange date_range()
							{
								// Stays null unless a branch reaches its factory call.
								DatePeriodRange result = null;
								// These hold sub-rule results, and each alternative fills only the
								// ones it uses. start and end come from date_point. b1, e1 and
								// year come from qualified_year.
								DatePeriodPointParseResult start = null;
								DatePeriodPointParseResult end = null;
								// m2 and m3 are the two months of a month-to-month range. m5 is
								// the single month shared by both days of a day range.
								int m2 = 0;
								int m3 = 0;
								DatePeriodPointParseResult year = null;
								DatePeriodPointParseResult b1 = null;
								DatePeriodPointParseResult e1 = null;
								// d22, d23 and d32 hold ordinal values. d22 is the lone ordinal of
								// an ordinal-plus-year range. d23 and d32 are the first and last
								// day of an ordinal day range.
								long d22 = 0L;
								// m4 and p2 start as None, so a factory still gets a defined
								// modifier when an optional modifier_prefix is absent. m4 is the
								// leading modifier and p2 the one before the closing year.
								DateReferenceModifier m4 = DateReferenceModifier.None;
								long d23 = 0L;
								long d32 = 0L;
								int m5 = 0;
								DateReferenceModifier p2 = DateReferenceModifier.None;
								// m6 and m7 are the first and last day_of_month values of a day
								// range.
								int m6 = 0;
								int m7 = 0;
								try
								{
									// 16 is only an initial value; Predict overwrites it before
									// the switch reads it.
									int alt23 = 16;
									try
									{
										// Looks ahead through dfa23 without consuming tokens and
										// returns the number of the alternative to run.
										alt23 = this.dfa23.Predict(this.input);
									}
									catch (NoViableAltException)
									{
										// Rethrown unchanged. In the ANTLR runtime
										// NoViableAltException is a RecognitionException, so the
										// outer handler reports it and recovers, leaving result
										// null.
										throw;
									}
									// Each case matches one range shape from left to right. Match
									// and the sub-rule calls consume tokens, so the order of calls
									// must follow the order of the words.
									switch (alt23)
									{
									// Shape: optional FROM WS, then date_point, range_separator,
									// date_point.
									case 1:
									{
										// alt6 defaults to 2, which has no case and so skips the
										// optional part. Only a FROM token switches it to 1. The
										// later altN decisions follow the same pattern.
										int alt6 = 2;
										// LA(1) reads the type of the next token without consuming
										// it.
										int LA = this.input.LA(1);
										if (LA == FROM)
										{
											alt6 = 1;
										}
										switch (alt6)
										{
										case 1:
											this.Match(this.input, FROM, DateReferenceGrammarEnUsParser.Follow._FROM_in_date_range176);
											this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range178);
											break;
										}
										// PushFollow records which tokens may follow this
										// sub-rule, so error recovery inside date_point can
										// resynchronise. Each PushFollow needs its PopFollow after
										// the call, or the follow stack gets out of step.
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._date_point_in_date_range186);
										start = this.date_point();
										this.PopFollow();
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range188);
										this.range_separator();
										this.PopFollow();
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._date_point_in_date_range194);
										end = this.date_point();
										this.PopFollow();
										// The context comes from the top entry of date_stack,
										// which an enclosing rule must have pushed before
										// date_range runs.
										result = DateReferenceParserUtility.TryCreateRange(start, end, date_stack.Peek().context);
										// The score field is passed by ref, so the adjustment is
										// written into the date_stack entry shared with the
										// enclosing rule.
										DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(start, end, result, ref date_stack.Peek().score);
										break;
									}
									// Shape: BETWEEN WS full_month WS AND WS full_month, optional
									// COMMA, WS, qualified_year. Both months use the one year.
									case 2:
										this.Match(this.input, BETWEEN, DateReferenceGrammarEnUsParser.Follow._BETWEEN_in_date_range203);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range205);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range211);
										m2 = this.full_month();
										this.PopFollow();
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range213);
										this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range215);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range217);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range223);
										m3 = this.full_month();
										this.PopFollow();
									{
										// The COMMA after the second month is optional, but the WS
										// matched next is required either way.
										int alt7 = 2;
										int LA2 = this.input.LA(1);
										if (LA2 == COMMA)
										{
											alt7 = 1;
										}
										switch (alt7)
										{
										case 1:
											this.Match(this.input, COMMA, DateReferenceGrammarEnUsParser.Follow._COMMA_in_date_range225);
											break;
										}
									}
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range228);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range234);
									year = this.qualified_year();
									this.PopFollow();
									result = DateReferenceParserUtility.TryCreateMonthRange(m2, m3, year, date_stack.Peek().context);
									break;
									// Shape: BETWEEN WS date_point WS AND WS date_point. Unlike
									// alternative 1, the endpoints are joined by AND with spaces
									// rather than by range_separator.
									case 3:
										this.Match(this.input, BETWEEN, DateReferenceGrammarEnUsParser.Follow._BETWEEN_in_date_range243);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range245);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._date_point_in_date_range251);
										start = this.date_point();
										this.PopFollow();
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range253);
										this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range255);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range257);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._date_point_in_date_range263);
										end = this.date_point();
										this.PopFollow();
										result = DateReferenceParserUtility.TryCreateRange(start, end, date_stack.Peek().context);
										DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(start, end, result, ref date_stack.Peek().score);
										break;
									// Shape: BETWEEN WS qualified_year range_separator
									// qualified_year, with both endpoints given as years only.
									case 4:
										this.Match(this.input, BETWEEN, DateReferenceGrammarEnUsParser.Follow._BETWEEN_in_date_range272);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range274);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range280);
										b1 = this.qualified_year();
										this.PopFollow();
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range282);
										this.range_separator();
										this.PopFollow();
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range288);
										e1 = this.qualified_year();
										this.PopFollow();
										result = DateReferenceParserUtility.TryCreateRange(b1, e1, date_stack.Peek().context);
										DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(b1, e1, result, ref date_stack.Peek().score);
										break;
									// Shape: BETWEEN WS THE WS ordinal WS AND WS qualified_year.
									// The ordinal in d22 and the year in e1 go to
									// TryCreateOrdinalRange.
									case 5:
										this.Match(this.input, BETWEEN, DateReferenceGrammarEnUsParser.Follow._BETWEEN_in_date_range297);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range299);
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range301);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range303);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range309);
										d22 = this.ordinal();
										this.PopFollow();
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range311);
										this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range313);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range315);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range321);
										e1 = this.qualified_year();
										this.PopFollow();
										result = DateReferenceParserUtility.TryCreateOrdinalRange(d22, e1, date_stack.Peek().context);
										DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(start, end, result, ref date_stack.Peek().score);
										break;
									// Shape: optional modifier_prefix, optional THE WS, ordinal WS
									// to WS ordinal WS full_month WS qualified_year. This is a day
									// range within one month of one year.
									case 6:
									{
										// A leading THE goes to modifier_prefix only when LA(2) is
										// WS and LA(3) is BEGINNING, CLOSE, EARLY, END or a LATE
										// or MID token. For example, THE WS EARLY sets alt8 to 1,
										// but THE WS FIRST leaves it at 2, and the optional THE WS
										// step below then matches that THE.
										int alt8 = 2;
										int LA3 = this.input.LA(1);
										if (LA3 == THE)
										{
											int LA4 = this.input.LA(2);
											if (LA4 == WS)
											{
												int LA5 = this.input.LA(3);
												// Range tests such as LA5 >= LATE && LA5 <= LATER
												// depend on those token types being numbered next to
												// each other. Renumbering the token set would change
												// what these tests accept.
												if (LA5 == BEGINNING || LA5 == CLOSE || LA5 == EARLY || LA5 == END || (LA5 >= LATE && LA5 <= LATER) || (LA5 >= MID && LA5 <= MIDDLE))
												{
													alt8 = 1;
												}
											}
										}
										else if (LA3 == ABOUT || LA3 == AFTER || LA3 == APPROXIMATELY || (LA3 >= AROUND && LA3 <= AT) || LA3 == BEGINNING || LA3 == CA || (LA3 >= CIRCA && LA3 <= CLOSE) || LA3 == EARLY || LA3 == END || (LA3 >= LATE && LA3 <= LATER) || LA3 == LETTER_C || (LA3 >= MID && LA3 <= MIDDLE) || LA3 == NEAR || (LA3 >= TOWARD && LA3 <= TOWARDS) || LA3 == VERY)
										{
											alt8 = 1;
										}
										switch (alt8)
										{
										case 1:
											this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range334);
											m4 = this.modifier_prefix();
											this.PopFollow();
											break;
										}
									}
									{
										// This runs even after modifier_prefix, so an article may
										// still come between the modifier and the ordinal.
										int alt9 = 2;
										int LA6 = this.input.LA(1);
										if (LA6 == THE)
										{
											alt9 = 1;
										}
										switch (alt9)
										{
										case 1:
											this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range338);
											this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range340);
											break;
										}
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range348);
									// d23 is the first day; d32, read after the to sub-rule, is
									// the last day.
									d23 = this.ordinal();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range350);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._to_in_date_range352);
									this.to();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range354);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range360);
									d32 = this.ordinal();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range362);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range368);
									m5 = this.full_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range370);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range376);
									year = this.qualified_year();
									this.PopFollow();
									result = DateReferenceParserUtility.TryCreateDayRange(d23, d32, m5, year, date_stack.Peek().context);
									break;
									// Shape: optional FROM WS, optional modifier_prefix, optional
									// THE WS, ordinal, then range_separator or DASH WS to WS, then
									// optional modifier_prefix and qualified_year.
									case 7:
									{
										int alt11 = 2;
										int LA7 = this.input.LA(1);
										if (LA7 == FROM)
										{
											alt11 = 1;
										}
										switch (alt11)
										{
										case 1:
											this.Match(this.input, FROM, DateReferenceGrammarEnUsParser.Follow._FROM_in_date_range386);
											this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range388);
											break;
										}
									}
									{
										// THE counts as a modifier here by the same test as in
										// alternative 6: THE WS must be followed by one of the
										// listed position words.
										int alt12 = 2;
										int LA8 = this.input.LA(1);
										if (LA8 == THE)
										{
											int LA9 = this.input.LA(2);
											if (LA9 == WS)
											{
												int LA5 = this.input.LA(3);
												if (LA5 == BEGINNING || LA5 == CLOSE || LA5 == EARLY || LA5 == END || (LA5 >= LATE && LA5 <= LATER) || (LA5 >= MID && LA5 <= MIDDLE))
												{
													alt12 = 1;
												}
											}
										}
										else if (LA8 == ABOUT || LA8 == AFTER || LA8 == APPROXIMATELY || (LA8 >= AROUND && LA8 <= AT) || LA8 == BEGINNING || LA8 == CA || (LA8 >= CIRCA && LA8 <= CLOSE) || LA8 == EARLY || LA8 == END || (LA8 >= LATE && LA8 <= LATER) || LA8 == LETTER_C || (LA8 >= MID && LA8 <= MIDDLE) || LA8 == NEAR || (LA8 >= TOWARD && LA8 <= TOWARDS) || LA8 == VERY)
										{
											alt12 = 1;
										}
										switch (alt12)
										{
										case 1:
											this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range396);
											m4 = this.modifier_prefix();
											this.PopFollow();
											break;
										}
									}
									// The optional article before the ordinal, consumed here when
									// the prefix test above did not take it.
									int alt13 = 2;
									int LA10 = this.input.LA(1);
									if (LA10 == THE)
									{
										alt13 = 1;
									}
									switch (alt13)
									{
									case 1:
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range400);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range402);
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range410);
									d22 = this.ordinal();
									this.PopFollow();
									// Chooses how the ordinal joins the closing year. WS goes to
									// range_separator. A DASH needs more lookahead: DASH WS
									// followed by TILL, TO or UNTIL takes the DASH WS to WS path.
									// DASH followed by a date-starting token, directly or after
									// WS, goes to range_separator.
									int alt14 = 2;
									int LA11 = this.input.LA(1);
									if (LA11 == WS)
									{
										alt14 = 1;
									}
									else if (LA11 == DASH)
									{
										int LA12 = this.input.LA(2);
										if (LA12 == WS)
										{
											int LA13 = this.input.LA(3);
											// For example, DASH WS UNTIL sets alt14 to 2, while
											// DASH WS FIRST sets it to 1 and leaves the dash for
											// range_separator.
											if ((LA13 >= TILL && LA13 <= TO) || LA13 == UNTIL)
											{
												alt14 = 2;
											}
											else if ((LA13 >= ABOUT && LA13 <= AFTER) || LA13 == APPROXIMATELY || (LA13 >= AROUND && LA13 <= AT) || (LA13 >= BC && LA13 <= BEGINNING) || LA13 == CA || LA13 == CE ||
												(LA13 >= CIRCA && LA13 <= CLOSE) || LA13 == EARLY || (LA13 >= EIGHTEENTH && LA13 <= EIGHTH) || (LA13 >= EIGHTIETH && LA13 <= EIGHTY) || (LA13 >= ELEVENTH && LA13 <= END) ||
												(LA13 >= FIFTEENTH && LA13 <= FIFTH) || (LA13 >= FIFTIETH && LA13 <= FIRST) || LA13 == FORTY || (LA13 >= FOURTEENTH && LA13 <= FOURTIETH) || (LA13 >= LATE && LA13 <= LATER) ||
												(LA13 >= LETTER_A && LA13 <= LETTER_C) || (LA13 >= LONG_NUMBER && LA13 <= LST) || (LA13 >= MID && LA13 <= MIDDLE) || LA13 == NEAR || LA13 == NINETEENTH || (LA13 >= NINETIETH && LA13 <= NINTH) ||
												LA13 == ONE_DIGIT_NUMBER || LA13 == SECOND || (LA13 >= SEVENTEENTH && LA13 <= SEVENTH) || (LA13 >= SEVENTIETH && LA13 <= SEVENTY) || (LA13 >= SIXTEENTH && LA13 <= SIXTH) || (LA13 >= SIXTIETH && LA13 <= SIXTY) ||
												LA13 == TENTH || (LA13 >= THE && LA13 <= THIRD) || LA13 == THIRTEENTH || (LA13 >= THIRTIETH && LA13 <= THIRTY) || LA13 == THREE_DIGIT_NUMBER || (LA13 >= TOWARD && LA13 <= TOWARDS) ||
												LA13 == TWELFTH || (LA13 >= TWENTIETH && LA13 <= TWENTY) || LA13 == TWO_DIGIT_NUMBER || LA13 == VERY)
											{
												alt14 = 1;
											}
											else
											{
												// No shape fits DASH WS followed by this token, so
												// the outer catch reports the error and recovers.
												NoViableAltException nvae = new NoViableAltException("", 9, 3, this.input, 3);
												throw nvae;
											}
										}
										else if ((LA12 >= ABOUT && LA12 <= AFTER) || LA12 == APPROXIMATELY || (LA12 >= AROUND && LA12 <= AT) || (LA12 >= BC && LA12 <= BEGINNING) || LA12 == CA || LA12 == CE ||
											(LA12 >= CIRCA && LA12 <= CLOSE) || LA12 == EARLY || (LA12 >= EIGHTEENTH && LA12 <= EIGHTH) || (LA12 >= EIGHTIETH && LA12 <= EIGHTY) || (LA12 >= ELEVENTH && LA12 <= END) ||
											(LA12 >= FIFTEENTH && LA12 <= FIFTH) || (LA12 >= FIFTIETH && LA12 <= FIRST) || LA12 == FORTY || (LA12 >= FOURTEENTH && LA12 <= FOURTIETH) || (LA12 >= LATE && LA12 <= LATER) ||
											(LA12 >= LETTER_A && LA12 <= LETTER_C) || (LA12 >= LONG_NUMBER && LA12 <= LST) || (LA12 >= MID && LA12 <= MIDDLE) || LA12 == NEAR || LA12 == NINETEENTH || (LA12 >= NINETIETH && LA12 <= NINTH) ||
											LA12 == ONE_DIGIT_NUMBER || LA12 == SECOND || (LA12 >= SEVENTEENTH && LA12 <= SEVENTH) || (LA12 >= SEVENTIETH && LA12 <= SEVENTY) || (LA12 >= SIXTEENTH && LA12 <= SIXTH) || (LA12 >= SIXTIETH && LA12 <= SIXTY) ||
											LA12 == TENTH || (LA12 >= THE && LA12 <= THIRD) || LA12 == THIRTEENTH || (LA12 >= THIRTIETH && LA12 <= THIRTY) || LA12 == THREE_DIGIT_NUMBER || (LA12 >= TOWARD && LA12 <= TOWARDS) ||
											LA12 == TWELFTH || (LA12 >= TWENTIETH && LA12 <= TWENTY) || LA12 == TWO_DIGIT_NUMBER || LA12 == VERY)
										{
											alt14 = 1;
										}
										else
										{
											// Raised when DASH is followed by a token that is
											// neither WS nor a date-starting token.
											NoViableAltException nvae = new NoViableAltException("", 9, 2, this.input, 2);
											throw nvae;
										}
									}
									else
									{
										// After the ordinal, only WS or DASH can continue this
										// alternative.
										NoViableAltException nvae = new NoViableAltException("", 9, 0, this.input, 1);
										throw nvae;
									}
									switch (alt14)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range413);
										this.range_separator();
										this.PopFollow();
										break;
									case 2:
										// The dash, the spaces and the to sub-rule are matched one
										// by one here rather than through range_separator.
										this.Match(this.input, DASH, DateReferenceGrammarEnUsParser.Follow._DASH_in_date_range417);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range419);
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._to_in_date_range421);
										this.to();
										this.PopFollow();
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range423);
										break;
									}
									// This is the optional modifier before the closing year. Most
									// tokens decide it at once. LETTER_C and THE each need
									// more lookahead before they count as a prefix, so a year or
									// day that starts with the same token is not taken as one.
									int alt15 = 2;
									int LA14 = this.input.LA(1);
									switch (LA14)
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
										alt15 = 1;
										break;
									case LETTER_C:
									{
										// LETTER_C is a prefix only when it is followed by a
										// period, a space and a date-starting token, or directly
										// by a space. If not, it stays for qualified_year.
										int LA15 = this.input.LA(2);
										if (LA15 == PERIOD)
										{
											int LA16 = this.input.LA(3);
											if (LA16 == WS)
											{
												int LA17 = this.input.LA(4);
												// For example, LETTER_C PERIOD WS TWO_DIGIT_NUMBER
												// sets alt15 to 1. LETTER_C PERIOD followed by
												// anything other than WS leaves it at 2, so those
												// tokens go to qualified_year.
												if (LA17 == AD || (LA17 >= BC && LA17 <= BCE) || LA17 == CE || (LA17 >= EIGHTEENTH && LA17 <= EIGHTH) || (LA17 >= EIGHTIETH && LA17 <= EIGHTY) || LA17 == ELEVENTH ||
													(LA17 >= FIFTEENTH && LA17 <= FIFTH) || (LA17 >= FIFTIETH && LA17 <= FIRST) || LA17 == FORTY || (LA17 >= FOURTEENTH && LA17 <= FOURTIETH) || (LA17 >= LETTER_A && LA17 <= LETTER_C) ||
													(LA17 >= LONG_NUMBER && LA17 <= LST) || LA17 == NINETEENTH || (LA17 >= NINETIETH && LA17 <= NINTH) || LA17 == ONE_DIGIT_NUMBER || LA17 == SECOND || (LA17 >= SEVENTEENTH && LA17 <= SEVENTH) ||
													(LA17 >= SEVENTIETH && LA17 <= SEVENTY) || (LA17 >= SIXTEENTH && LA17 <= SIXTH) || (LA17 >= SIXTIETH && LA17 <= SIXTY) || LA17 == TENTH || (LA17 >= THE && LA17 <= THIRD) ||
													LA17 == THIRTEENTH || (LA17 >= THIRTIETH && LA17 <= THIRTY) || LA17 == THREE_DIGIT_NUMBER || LA17 == TWELFTH || (LA17 >= TWENTIETH && LA17 <= TWENTY) || LA17 == TWO_DIGIT_NUMBER)
												{
													alt15 = 1;
												}
											}
										}
										else if (LA15 == WS)
										{
											// When a space follows directly, LETTER_C is taken as
											// a prefix without checking the token after the space.
											alt15 = 1;
										}
										break;
									}
									case THE:
									{
										// THE is a prefix only when a space and one of the
										// listed tokens follow. This is the same test used for
										// "the" before the first ordinal.
										int LA18 = this.input.LA(2);
										if (LA18 == WS)
										{
											int LA19 = this.input.LA(3);
											if (LA19 == BEGINNING || LA19 == CLOSE || LA19 == EARLY || LA19 == END || (LA19 >= LATE && LA19 <= LATER) || (LA19 >= MID && LA19 <= MIDDLE))
											{
												alt15 = 1;
											}
										}
										break;
									}
									}
									// p2 stays None when alt15 is 2.
									switch (alt15)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range430);
										p2 = this.modifier_prefix();
										this.PopFollow();
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range437);
									e1 = this.qualified_year();
									this.PopFollow();
									// m4 is the modifier before the ordinal and p2 the one before
									// the year; either may be None.
									result = DateReferenceParserUtility.TryCreateOrdinalRange(d22, e1, m4, p2, date_stack.Peek().context);
									break;
								// Shape: optional modifier_prefix, optional THE WS, ordinal WS AND
								// WS, optional modifier_prefix, qualified_year. The parts go to
								// TryCreateContiguousOrdinalRange.
								case 8:
									int alt16 = 2;
									int LA20 = this.input.LA(1);
									// Same THE and modifier-token test as at the start of
									// alternatives 6 and 7.
									if (LA20 == THE)
									{
										int LA21 = this.input.LA(2);
										if (LA21 == WS)
										{
											int LA21v = this.input.LA(3);
											if (LA21v == BEGINNING || LA21v == CLOSE || LA21v == EARLY || LA21v == END || (LA21v >= LATE && LA21v <= LATER) || (LA21v >= MID && LA21v <= MIDDLE))
											{
												alt16 = 1;
											}
										}
									}
									else if (LA20 == ABOUT || LA20 == AFTER || LA20 == APPROXIMATELY || (LA20 >= AROUND && LA20 <= AT) || LA20 == BEGINNING || LA20 == CA || (LA20 >= CIRCA && LA20 <= CLOSE) || LA20 == EARLY || LA20 == END || (LA20 >= LATE && LA20 <= LATER) || LA20 == LETTER_C || (LA20 >= MID && LA20 <= MIDDLE) || LA20 == NEAR || (LA20 >= TOWARD && LA20 <= TOWARDS) || LA20 == VERY)
									{
										alt16 = 1;
									}
									switch (alt16)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range450);
										m4 = this.modifier_prefix();
										this.PopFollow();
										break;
									}
									int alt17 = 2;
									int LA22 = this.input.LA(1);
									if (LA22 == THE)
									{
										alt17 = 1;
									}
									switch (alt17)
									{
									case 1:
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range454);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range456);
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range464);
									d22 = this.ordinal();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range466);
									this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range468);
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range470);
									int alt18 = 2;
									int LA23 = this.input.LA(1);
									// Decides the modifier before the closing year with the same
									// LETTER_C and THE lookahead as alternative 7. A plain
									// modifier token decides it at once.
									switch (LA23)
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
										alt18 = 1;
										break;
									case LETTER_C:
									{
										int LA24 = this.input.LA(2);
										if (LA24 == PERIOD)
										{
											int LA25 = this.input.LA(3);
											if (LA25 == WS)
											{
												int LA26 = this.input.LA(4);
												if (LA26 == AD || (LA26 >= BC && LA26 <= BCE) || LA26 == CE || (LA26 >= EIGHTEENTH && LA26 <= EIGHTH) || (LA26 >= EIGHTIETH && LA26 <= EIGHTY) || LA26 == ELEVENTH ||
													(LA26 >= FIFTEENTH && LA26 <= FIFTH) || (LA26 >= FIFTIETH && LA26 <= FIRST) || LA26 == FORTY || (LA26 >= FOURTEENTH && LA26 <= FOURTIETH) || (LA26 >= LETTER_A && LA26 <= LETTER_C) ||
													(LA26 >= LONG_NUMBER && LA26 <= LST) || LA26 == NINETEENTH || (LA26 >= NINETIETH && LA26 <= NINTH) || LA26 == ONE_DIGIT_NUMBER || LA26 == SECOND || (LA26 >= SEVENTEENTH && LA26 <= SEVENTH) ||
													(LA26 >= SEVENTIETH && LA26 <= SEVENTY) || (LA26 >= SIXTEENTH && LA26 <= SIXTH) || (LA26 >= SIXTIETH && LA26 <= SIXTY) || LA26 == TENTH || (LA26 >= THE && LA26 <= THIRD) ||
													LA26 == THIRTEENTH || (LA26 >= THIRTIETH && LA26 <= THIRTY) || LA26 == THREE_DIGIT_NUMBER || LA26 == TWELFTH || (LA26 >= TWENTIETH && LA26 <= TWENTY) || LA26 == TWO_DIGIT_NUMBER)
												{
													alt18 = 1;
												}
											}
										}
										else if (LA24 == WS)
										{
											alt18 = 1;
										}
										break;
									}
									case THE:
									{
										int LA27 = this.input.LA(2);
										if (LA27 == WS)
										{
											int LA27v = this.input.LA(3);
											if (LA27v == BEGINNING || LA27v == CLOSE || LA27v == EARLY || LA27v == END || (LA27v >= LATE && LA27v <= LATER) || (LA27v >= MID && LA27v <= MIDDLE))
											{
												alt18 = 1;
											}
										}
										break;
									}
									}
									switch (alt18)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range476);
										p2 = this.modifier_prefix();
										this.PopFollow();
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range483);
									e1 = this.qualified_year();
									this.PopFollow();
									// Both modifiers are passed, each None when its prefix was
									// absent.
									result = DateReferenceParserUtility.TryCreateContiguousOrdinalRange(d22, e1, m4, p2, date_stack.Peek().context);
									break;
								// Shape: optional modifier_prefix, optional THE WS, ordinal WS AND
								// WS ordinal WS full_month WS qualified_year. It is the day range
								// of alternative 6 joined by AND instead of to.
								case 9:
									int alt19 = 2;
									int LA28 = this.input.LA(1);
									if (LA28 == THE)
									{
										int LA29 = this.input.LA(2);
										if (LA29 == WS)
										{
											int LA29v = this.input.LA(3);
											if (LA29v == BEGINNING || LA29v == CLOSE || LA29v == EARLY || LA29v == END || (LA29v >= LATE && LA29v <= LATER) || (LA29v >= MID && LA29v <= MIDDLE))
											{
												alt19 = 1;
											}
										}
									}
									else if (LA28 == ABOUT || LA28 == AFTER || LA28 == APPROXIMATELY || (LA28 >= AROUND && LA28 <= AT) || LA28 == BEGINNING || LA28 == CA || (LA28 >= CIRCA && LA28 <= CLOSE) || LA28 == EARLY || LA28 == END || (LA28 >= LATE && LA28 <= LATER) || LA28 == LETTER_C || (LA28 >= MID && LA28 <= MIDDLE) || LA28 == NEAR || (LA28 >= TOWARD && LA28 <= TOWARDS) || LA28 == VERY)
									{
										alt19 = 1;
									}
									switch (alt19)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range496);
										m4 = this.modifier_prefix();
										this.PopFollow();
										break;
									}
									int alt20 = 2;
									int LA30 = this.input.LA(1);
									if (LA30 == THE)
									{
										alt20 = 1;
									}
									switch (alt20)
									{
									case 1:
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range500);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range502);
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range510);
									d23 = this.ordinal();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range512);
									this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range514);
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range516);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._ordinal_in_date_range522);
									d32 = this.ordinal();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range362);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range528);
									m5 = this.full_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range370);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range534);
									year = this.qualified_year();
									this.PopFollow();
									// This overload also receives m4, the leading modifier or
									// None.
									result = DateReferenceParserUtility.TryCreateDayRange(d23, d32, m5, year, m4, date_stack.Peek().context);
									break;
								// Shape: optional modifier_prefix, full_month range_separator
								// full_month, optional COMMA, WS, qualified_year.
								case 10:
									int alt21 = 2;
									int LA31 = this.input.LA(1);
									// Unlike the other prefix decisions in this method, a THE here
									// selects modifier_prefix on one token alone, with no check of
									// LA(2) or LA(3).
									if (LA31 == ABOUT || LA31 == AFTER || LA31 == APPROXIMATELY || (LA31 >= AROUND && LA31 <= AT) || LA31 == BEGINNING || LA31 == CA || (LA31 >= CIRCA && LA31 <= CLOSE) || LA31 == EARLY || LA31 == END || (LA31 >= LATE && LA31 <= LATER) || LA31 == LETTER_C || (LA31 >= MID && LA31 <= MIDDLE) || LA31 == NEAR || LA31 == THE || (LA31 >= TOWARD && LA31 <= TOWARDS) || LA31 == VERY)
									{
										alt21 = 1;
									}
									switch (alt21)
									{
									case 1:
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._modifier_prefix_in_date_range547);
										m4 = this.modifier_prefix();
										this.PopFollow();
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range554);
									m2 = this.full_month();
									this.PopFollow();
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range556);
									this.range_separator();
									this.PopFollow();
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range562);
									m3 = this.full_month();
									this.PopFollow();
									int alt22 = 2;
									int LA32 = this.input.LA(1);
									if (LA32 == COMMA)
									{
										alt22 = 1;
									}
									switch (alt22)
									{
									case 1:
										this.Match(this.input, COMMA, DateReferenceGrammarEnUsParser.Follow._COMMA_in_date_range564);
										break;
									}
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range567);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range573);
									year = this.qualified_year();
									this.PopFollow();
									// m2 and m3 share one year; m4 is None when no prefix was
									// read.
									result = DateReferenceParserUtility.TryCreateMonthRange(m2, m3, year, m4, date_stack.Peek().context);
									break;
								// Shape: full_month WS day_of_month range_separator day_of_month,
								// optional COMMA, WS, qualified_year. Both days fall in the one
								// month m5.
								case 11:
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range586);
									m5 = this.full_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range588);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_date_range594);
									m6 = this.day_of_month();
									this.PopFollow();
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range596);
									this.range_separator();
									this.PopFollow();
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_date_range602);
									m7 = this.day_of_month();
									this.PopFollow();
									int alt28 = 2;
									int LA33 = this.input.LA(1);
									if (LA33 == COMMA)
									{
										alt28 = 1;
									}
									switch (alt28)
									{
									case 1:
										this.Match(this.input, COMMA, DateReferenceGrammarEnUsParser.Follow._COMMA_in_date_range604);
										break;
									}
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range607);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range613);
									year = this.qualified_year();
									this.PopFollow();
									// Arguments go in the order first day, last day, month, year,
									// the same order the ordinal day ranges use.
									result = DateReferenceParserUtility.TryCreateDayRange(m6, m7, m5, year, date_stack.Peek().context);
									break;
								// Shape: optional THE WS, day_of_month WS AND WS day_of_month WS
								// full_month WS qualified_year.
								case 12:
									int alt24 = 2;
									int LA34 = this.input.LA(1);
									if (LA34 == THE)
									{
										alt24 = 1;
									}
									switch (alt24)
									{
									case 1:
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range623);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range625);
										break;
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_date_range633);
									m6 = this.day_of_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range635);
									this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range637);
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range639);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._day_of_month_in_date_range645);
									m7 = this.day_of_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range647);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._full_month_in_date_range653);
									m5 = this.full_month();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range655);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range661);
									year = this.qualified_year();
									this.PopFollow();
									result = DateReferenceParserUtility.TryCreateDayRange(m6, m7, m5, year, date_stack.Peek().context);
									break;
								// Shape: optional THE WS, year_word, qualified_year
								// range_separator qualified_year. year_word returns nothing that
								// is kept; it only has to be present.
								case 13:
								{
									int alt25 = 2;
									int LA35 = this.input.LA(1);
									if (LA35 == THE)
									{
										alt25 = 1;
									}
									switch (alt25)
									{
									case 1:
										this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range672);
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range674);
										break;
									}
								}
								this.PushFollow(DateReferenceGrammarEnUsParser.Follow._year_word_in_date_range678);
								this.year_word();
								this.PopFollow();
								this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range685);
								b1 = this.qualified_year();
								this.PopFollow();
								this.PushFollow(DateReferenceGrammarEnUsParser.Follow._range_separator_in_date_range687);
								this.range_separator();
								this.PopFollow();
								this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range693);
								e1 = this.qualified_year();
								this.PopFollow();
								// Same factory and score adjustment as alternative 4, which has
								// BETWEEN where this one has the year_word lead.
								result = DateReferenceParserUtility.TryCreateRange(b1, e1, date_stack.Peek().context);
								DateReferenceGrammarParserBase.DowngradeScoreForBcYearRanges(b1, e1, result, ref date_stack.Peek().score);
								break;
								// Shape: an optional group of optional THE WS, year_word and WS,
								// then qualified_year WS AND WS qualified_year. The years go to
								// TryCreateContiguousRange.
								case 14:
								{
									// The year_word group is entered for YEAR through YEARS, or
									// for THE when WS and YEAR through YEARS follow it. A THE
									// followed by anything else leaves alt27 at 2 and is left for
									// qualified_year.
									int alt27 = 2;
									int LA36 = this.input.LA(1);
									if (LA36 == THE)
									{
										int LA37 = this.input.LA(2);
										if (LA37 == WS)
										{
											int LA38 = this.input.LA(3);
											if (LA38 >= YEAR && LA38 <= YEARS)
											{
												alt27 = 1;
											}
										}
									}
									else if (LA36 >= YEAR && LA36 <= YEARS)
									{
										alt27 = 1;
									}
									switch (alt27)
									{
									case 1:
									{
										int alt26 = 2;
										int LA39 = this.input.LA(1);
										if (LA39 == THE)
										{
											alt26 = 1;
										}
										switch (alt26)
										{
										case 1:
											this.Match(this.input, THE, DateReferenceGrammarEnUsParser.Follow._THE_in_date_range704);
											this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range706);
											break;
										}
										this.PushFollow(DateReferenceGrammarEnUsParser.Follow._year_word_in_date_range710);
										this.year_word();
										this.PopFollow();
										this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range712);
										break;
									}
									}
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range720);
									b1 = this.qualified_year();
									this.PopFollow();
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range722);
									this.Match(this.input, AND, DateReferenceGrammarEnUsParser.Follow._AND_in_date_range724);
									this.Match(this.input, WS, DateReferenceGrammarEnUsParser.Follow._WS_in_date_range726);
									this.PushFollow(DateReferenceGrammarEnUsParser.Follow._qualified_year_in_date_range732);
									e1 = this.qualified_year();
									this.PopFollow();
									result = DateReferenceParserUtility.TryCreateContiguousRange(b1, e1, date_stack.Peek().context);
									break;
								}
								}
							}
							catch (RecognitionException ex)
							{
								// ReportError records the failure. Recover then discards tokens
								// until it finds one it can resume from, so the caller continues
								// past the bad range with result still null.
								this.ReportError(ex);
								this.Recover(this.input, ex);
							}
							// Holds whatever the chosen factory returned, or null if recognition
							// failed before that call.
							return result;
						}
	}
}
