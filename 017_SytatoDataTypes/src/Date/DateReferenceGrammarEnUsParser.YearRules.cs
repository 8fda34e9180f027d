/*
 * Parses English year expressions (bare years, decades, centuries, millennia, and years qualified
 * with BC or AD) into DatePeriodPointParseResult values, using ANTLR rule methods on a partial
 * parser class. Each rule picks an alternative by lookahead, either through a DFA prediction or by
 * checking tokens with LA. It then matches tokens and sub-rules, bracketing each sub-rule call
 * with PushFollow/PopFollow, and passes the captured number to a DateReferenceParserUtility
 * factory. special_date_point chooses between a year with an optional modifier prefix and a
 * specific time. special_qualified_year adds a BC/AD qualifier around special_year, which builds
 * on the *_in_words rules that return plain integers. Some alternatives raise the score on the top
 * date_stack entry, and every rule reports and recovers from a RecognitionException instead of
 * propagating it.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Misc;

using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{
		// $ANTLR start "year"
		[GrammarRule("year")]
		private DatePeriodPointParseResult year()
		{
			// Stays null unless a chosen alternative assigns it, so a recognition error raised
			// before the factory call makes the rule return null.
			DatePeriodPointParseResult result = null;

			// number248 holds the bare-year number, number249 is shared by the decade, century and
			// plain "s" forms, and ord250 is shared by the two ordinal forms.
			long number248 = 0;
			long number249 = 0;
			long ord250 = 0;

			try
			{
				// The initial 6 is always overwritten by Predict. The six forms share leading
				// tokens (an optional "the" and a number or ordinal), so a single-token check
				// cannot tell them apart.
				int alt111 = 6;
				try
				{
					alt111 = dfa111.Predict(this.input);
				}
				catch (NoViableAltException)
				{
					// NoViableAltException is a RecognitionException, so after this rethrow the
					// handler at the end of the method reports and recovers, and the method
					// returns null.
					throw;
				}
				switch (alt111)
				{
					// A bare number becomes a single-year period.
					case 1:
					{
						PushFollow(Follow._number_in_year2697);
						number248 = number();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateSingleYearPeriod(number248);

						// TryCreateSingleYearPeriod can return null, so the score is raised only
						// when a period was actually built; ref updates the score field of the
						// innermost date_stack entry itself.
						if (result != null)
						{
							AdjustScore(60, ref this.date_stack.Peek().score);
						}

					}
					break;
					// Decade form: optional "the", number, optional apostrophe, the letter s,
					// whitespace, then the decade rule; 10 is passed to the factory, against 100
					// for the century form.
					case 2:
					{
						// Optional-token pattern used throughout: the default 2 has no case in the
						// switch below, so nothing is matched unless the next token is THE.
						int alt97 = 2;
						try
						{
							// LA only peeks at the next token without consuming it; the tokens are
							// consumed later by Match.
							int LA97_0 = this.input.LA(1);
							if ((LA97_0 == THE))
							{
								alt97 = 1;
							}
						}
						finally
						{
						}
						switch (alt97)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_year2707);
								Match(input, WS, Follow._WS_in_year2709);
							}
							break;
						}

						PushFollow(Follow._number_in_year2717);
						number249 = number();
						PopFollow();

						// Same optional pattern for the apostrophe, so both "1980's" and "1980s"
						// token sequences are accepted.
						int alt99 = 2;
						try
						{
							int LA99_0 = this.input.LA(1);
							if ((LA99_0 == APOSTROPHE))
							{
								alt99 = 1;
							}
						}
						finally
						{
						}
						switch (alt99)
						{
							case 1:
							{
								Match(input, APOSTROPHE, Follow._APOSTROPHE_in_year2719);
							}
							break;
						}

						Match(input, LETTER_S, Follow._LETTER_S_in_year2722);
						Match(input, WS, Follow._WS_in_year2724);
						PushFollow(Follow._decade_in_year2726);
						decade();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(number249, 10);
					}
					break;
					// Century form: the same prefix as the decade form, but it ends with the
					// century rule and passes 100 to the factory.
					case 3:
					{
						int alt101 = 2;
						try
						{
							int LA101_0 = this.input.LA(1);
							if ((LA101_0 == THE))
							{
								alt101 = 1;
							}
						}
						finally
						{
						}
						switch (alt101)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_year2736);
								Match(input, WS, Follow._WS_in_year2738);
							}
							break;
						}

						PushFollow(Follow._number_in_year2746);
						number249 = number();
						PopFollow();
						{
							int alt102 = 2;
							try
							{
								int LA102_0 = this.input.LA(1);
								if ((LA102_0 == APOSTROPHE))
								{
									alt102 = 1;
								}
							}
							finally
							{
							}
							switch (alt102)
							{
								case 1:
								{
									Match(input, APOSTROPHE, Follow._APOSTROPHE_in_year2748);
								}
								break;
							}

							Match(input, LETTER_S, Follow._LETTER_S_in_year2751);
							Match(input, WS, Follow._WS_in_year2753);
							PushFollow(Follow._century_in_year2755);
							century();
							PopFollow();
						}

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(number249, 100);
					}
					break;
					// Plain "s" form: it stops right after the letter s, with no whitespace or
					// trailing word, and the zero-based-year factory receives the number
					// unchanged.
					case 4:
					{
						int alt104 = 2;
						try
						{
							int LA104_0 = this.input.LA(1);
							if ((LA104_0 == THE))
							{
								alt104 = 1;
							}
						}
						finally
						{
						}
						switch (alt104)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_year2765);
								Match(input, WS, Follow._WS_in_year2767);
							}
							break;
						}

						PushFollow(Follow._number_in_year2775);
						number249 = number();
						PopFollow();
						{
							int alt105 = 2;
							try
							{
								int LA105_0 = this.input.LA(1);
								if ((LA105_0 == APOSTROPHE))
								{
									alt105 = 1;
								}
							}
							finally
							{
							}
							switch (alt105)
							{
								case 1:
								{
									Match(input, APOSTROPHE, Follow._APOSTROPHE_in_year2777);
								}
								break;
							}

							Match(input, LETTER_S, Follow._LETTER_S_in_year2780);
						}

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(number249);
					}
					break;
					// Ordinal century form: optional "the", an ordinal, a separator, then the
					// century rule; the ordinal and 100 go to TryCreateOrdinalYearPeriod.
					case 5:
					{
						int alt106 = 2;
						try
						{
							int LA106_0 = this.input.LA(1);
							if ((LA106_0 == THE))
							{
								alt106 = 1;
							}
						}
						finally
						{
						}
						switch (alt106)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_year2790);
								Match(input, WS, Follow._WS_in_year2792);
							}
							break;
						}

						PushFollow(Follow._ordinal_in_year2800);
						ord250 = ordinal();
						PopFollow();

						// Three separators are possible: DASH alone, WS alone, or DASH then WS.
						// After a DASH a second token is needed to decide: WS selects DASH-WS, and
						// a token from a fixed set selects DASH alone.
						int alt107 = 3;
						try
						{
							int LA107_0 = this.input.LA(1);
							if ((LA107_0 == DASH))
							{
								int LA107_1 = this.input.LA(2);
								if ((LA107_1 == WS))
								{
									alt107 = 3;
								}
								else if ((LA107_1 >= 26 && LA107_1 <= 29) || LA107_1 == 90)
								{
									alt107 = 1;
								}
								else
								{
									// Thrown before result is assigned, so the outer handler
									// recovers and this rule returns null.
									throw new NoViableAltException("", 109, 1, this.input, 2);
								}
							}
							else if ((LA107_0 == WS))
							{
								alt107 = 2;
							}
							else
							{
								// Any token other than DASH or WS after the ordinal is rejected
								// here.
								throw new NoViableAltException("", 109, 0, this.input, 1);
							}
						}
						finally
						{
						}
						switch (alt107)
						{
							case 1:
							{
								Match(input, DASH, Follow._DASH_in_year2803);
							}
							break;
							case 2:
							{
								Match(input, WS, Follow._WS_in_year2807);
							}
							break;
							case 3:
							{
								Match(input, DASH, Follow._DASH_in_year2811);
								Match(input, WS, Follow._WS_in_year2813);
							}
							break;
						}

						PushFollow(Follow._century_in_year2816);
						century();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(ord250, 100);
					}
					break;
					// Ordinal millennium form: unlike the century form, only whitespace may
					// separate the ordinal from the millennium rule, and 1000 is passed to the
					// factory.
					case 6:
					{
						int alt108 = 2;
						try
						{
							int LA108_0 = this.input.LA(1);
							if ((LA108_0 == THE))
							{
								alt108 = 1;
							}
						}
						finally
						{
						}
						switch (alt108)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_year2826);
								Match(input, WS, Follow._WS_in_year2828);
							}
							break;
						}

						PushFollow(Follow._ordinal_in_year2836);
						ord250 = ordinal();
						PopFollow();
						Match(input, WS, Follow._WS_in_year2838);

						PushFollow(Follow._millennium_in_year2840);
						millennium();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(ord250, 1000);
					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "year"

		// $ANTLR start "special_date_point"
		[GrammarRule("special_date_point")]
		private DatePeriodPointParseResult special_date_point()
		{
			DatePeriodPointParseResult result = null;

			// Defaults to None, so ConvertToModifier still receives a defined modifier when no
			// prefix is present.
			DateReferenceModifier mod32 = DateReferenceModifier.None;

			try
			{
				// One token decides the branch. The first set, which includes THE and HUNDRED,
				// leads to the optionally prefixed qualified year. The second set of four token
				// types leads to a specific time. Anything else throws, and the method returns
				// null.
				int alt113 = 2;
				try
				{
					int LA113_0 = this.input.LA(1);
					if ((LA113_0 >= 4 && LA113_0 <= 6)
						|| LA113_0 == 10
						|| (LA113_0 >= 13 && LA113_0 <= 14)
						|| LA113_0 == 21
						|| LA113_0 == 23
						|| LA113_0 == 25
						|| (LA113_0 >= 30 && LA113_0 <= 31)
						|| (LA113_0 >= 39 && LA113_0 <= 41)
						|| LA113_0 == 44
						|| (LA113_0 >= 46 && LA113_0 <= 47)
						|| LA113_0 == 49
						|| LA113_0 == 53
						|| LA113_0 == 56
						|| LA113_0 == 58
						|| (LA113_0 >= 60 && LA113_0 <= 64)
						|| LA113_0 == HUNDRED
						|| (LA113_0 >= 83 && LA113_0 <= 84)
						|| LA113_0 == 88
						|| LA113_0 == 90
						|| (LA113_0 >= 108 && LA113_0 <= 109)
						|| (LA113_0 >= 121 && LA113_0 <= 123)
						|| LA113_0 == 125
						|| LA113_0 == 127
						|| LA113_0 == 138
						|| (LA113_0 >= 152 && LA113_0 <= 153)
						|| LA113_0 == 156
						|| (LA113_0 >= 158 && LA113_0 <= 160)
						|| LA113_0 == 163
						|| LA113_0 == 165
						|| (LA113_0 >= 173 && LA113_0 <= 174)
						|| LA113_0 == THE
						|| LA113_0 == 179
						|| LA113_0 == 181
						|| (LA113_0 >= 183 && LA113_0 <= 184)
						|| LA113_0 == 186
						|| (LA113_0 >= 192 && LA113_0 <= 193)
						|| (LA113_0 >= 197 && LA113_0 <= 198)
						|| (LA113_0 >= 200 && LA113_0 <= 201)
						|| LA113_0 == 205)
					{
						alt113 = 1;
					}
					else if (LA113_0 == 103
							|| LA113_0 == 139
							|| LA113_0 == 187
							|| LA113_0 == 202)
					{
						alt113 = 2;
					}
					else
					{
						throw new NoViableAltException("", 113, 0, this.input, 1);
					}
				}
				finally
				{
				}

				switch (alt113)
				{
					case 1:
					{
						// Decides whether a modifier_prefix comes first; the default 2 means no
						// prefix. A THE counts as a prefix only when it is followed by WS and a
						// token from a small set. Otherwise the THE is left for special_year's own
						// optional article.
						int alt112 = 2;
						try
						{
							int LA112_0 = this.input.LA(1);
							if (LA112_0 == THE)
							{
								if (this.input.LA(2) == WS)
								{
									int LA112_3 = this.input.LA(3);
									if (LA112_3 == 21
										|| LA112_3 == 31
										|| LA112_3 == 39
										|| LA112_3 == 49
										|| (LA112_3 >= 83 && LA112_3 <= 84)
										|| (LA112_3 >= 108 && LA112_3 <= 109))
									{
										alt112 = 1;
									}
								}
							}
							else if (LA112_0 == 4
									|| LA112_0 == 6
									|| LA112_0 == 10
									|| LA112_0 == 13
									|| LA112_0 == 14
									|| LA112_0 == 21
									|| LA112_0 == 23
									|| LA112_0 == 30
									|| LA112_0 == 31
									|| LA112_0 == 39
									|| LA112_0 == 49
									|| LA112_0 == 83
									|| LA112_0 == 84
									|| LA112_0 == 108
									|| LA112_0 == 109
									|| LA112_0 == 121
									|| LA112_0 == 192
									|| LA112_0 == 193
									|| LA112_0 == 205)
							{
								alt112 = 1;
							}
							else if (LA112_0 == 90)
							{
								int LA112_2 = this.input.LA(2);
								if (LA112_2 == 141)
								{
									if (this.input.LA(3) == WS)
									{
										int LA112_4 = this.input.LA(4);
										if (LA112_4 == 5
											|| LA112_4 == 25
											|| (LA112_4 >= 40 && LA112_4 <= 41)
											|| LA112_4 == 44
											|| (LA112_4 >= 46 && LA112_4 <= 47)
											|| LA112_4 == 53
											|| LA112_4 == 56
											|| LA112_4 == 58
											|| (LA112_4 >= 60 && LA112_4 <= 64)
											|| LA112_4 == HUNDRED
											|| LA112_4 == 88
											|| LA112_4 == 90
											|| (LA112_4 >= 122 && LA112_4 <= 123)
											|| LA112_4 == 125
											|| LA112_4 == 127
											|| LA112_4 == 138
											|| (LA112_4 >= 152 && LA112_4 <= 153)
											|| LA112_4 == 156
											|| (LA112_4 >= 158 && LA112_4 <= 160)
											|| LA112_4 == 163
											|| LA112_4 == 165
											|| (LA112_4 >= 173 && LA112_4 <= 174)
											|| LA112_4 == THE
											|| LA112_4 == 179
											|| LA112_4 == 181
											|| (LA112_4 >= 183 && LA112_4 <= 184)
											|| LA112_4 == 186
											|| (LA112_4 >= 197 && LA112_4 <= 198)
											|| (LA112_4 >= 200 && LA112_4 <= 201))
										{
											alt112 = 1;
										}
									}
								}
								else if (LA112_2 == WS)
								{
									alt112 = 1;
								}
							}
						}
						finally
						{
						}

						switch (alt112)
						{
							case 1:
							{
								PushFollow(Follow._modifier_prefix_in_special_date_point2863);
								mod32 = modifier_prefix();
								PopFollow();
							}
							break;
						}

						PushFollow(Follow._special_qualified_year_in_special_date_point2870);
						var special_qualified_year245 = special_qualified_year();
						PopFollow();

						// The prefix modifier, or None, is combined with the qualified year.
						result = DateReferenceParserUtility.ConvertToModifier(special_qualified_year245, mod32);
					}
					break;
					// Specific-time branch: the parsed time is combined with the context of the
					// innermost date_stack entry.
					case 2:
					{
						PushFollow(Follow._specific_time_in_special_date_point2883);
						DatePeriodPointTimeData specific_time246 = specific_time();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateTimePeriodWithContext(specific_time246,
							this.date_stack.Peek().context);

						// The score is raised only when TryCreateTimePeriodWithContext produced a
						// result.
						if (result != null)
						{
							AdjustScore(60, ref this.date_stack.Peek().score);
						}

					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "special_date_point"

		// $ANTLR start "special_qualified_year"
		[GrammarRule("special_qualified_year")]
		private DatePeriodPointParseResult special_qualified_year()
		{
			DatePeriodPointParseResult result = null;

			DatePeriodPointParseResult special_year251 = null;
			DatePeriodPointParseResult special_year252 = null;
			DatePeriodPointParseResult special_year253 = null;
			DatePeriodPointParseResult special_year254 = null;

			try
			{
				int alt117 = 4;
				try
				{
					// Chooses among four forms: year BC, AD year, year AD, or an unqualified year.
					// BC is accepted only after the year, while AD may come before or after it.
					alt117 = dfa114.Predict(this.input);
				}
				catch (NoViableAltException)
				{
					throw;
				}
				switch (alt117)
				{
					// Year followed by whitespace and BC; the year result gets the BC qualifier.
					case 1:
					{
						PushFollow(Follow._special_year_in_special_qualified_year2904);
						special_year251 = special_year();
						PopFollow();
						Match(input, WS, Follow._WS_in_special_qualified_year2906);

						PushFollow(Follow._bc_in_special_qualified_year2908);
						bc();
						PopFollow();

						result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year251,
							DateReferenceYearQualifier.BC);
					}
					break;
					// AD before the year, separated by whitespace.
					case 2:
					{
						PushFollow(Follow._ad_in_special_qualified_year2917);
						ad();
						PopFollow();
						Match(input, WS, Follow._WS_in_special_qualified_year2919);

						PushFollow(Follow._special_year_in_special_qualified_year2925);
						special_year252 = special_year();
						PopFollow();

						result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year252,
							DateReferenceYearQualifier.AD);
					}
					break;
					case 3:
					{
						PushFollow(Follow._special_year_in_special_qualified_year2938);
						special_year253 = special_year();
						PopFollow();
						Match(input, WS, Follow._WS_in_special_qualified_year2940);

						PushFollow(Follow._ad_in_special_qualified_year2942);
						ad();
						PopFollow();

						result = DateReferenceParserUtility.ConvertToPresentQualifier(special_year253,
							DateReferenceYearQualifier.AD);
					}
					break;
					// No qualifier: the special_year result is returned unchanged.
					case 4:
					{
						PushFollow(Follow._special_year_in_special_qualified_year2955);
						special_year254 = special_year();
						PopFollow();

						result = special_year254;

					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "special_qualified_year"

		// $ANTLR start "special_year"
		[GrammarRule("special_year")]
		private DatePeriodPointParseResult special_year()
		{
			DatePeriodPointParseResult result = null;

			// These hold the integer values that the four special_year alternatives pass to the
			// factories.
			int cardinal255 = 0;
			int decade_in_words256 = 0;
			int century_in_words257 = 0;
			int millennium_in_words258 = 0;

			try
			{
				int alt121 = 4;
				try
				{
					// The prediction chooses among a cardinal of at most four digits, a decade, a
					// century, and a millennium written in words.
					alt121 = dfa118.Predict(this.input);
				}
				catch (NoViableAltException)
				{
					throw;
				}
				switch (alt121)
				{
					// A cardinal of four or fewer digits becomes a single year, and the score is
					// raised only if the factory returned a period.
					case 1:
					{
						PushFollow(Follow._four_or_less_digit_cardinal_in_special_year2978);
						cardinal255 = four_or_less_digit_cardinal();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateSingleYearPeriod(cardinal255);

						if (result != null)
						{
							AdjustScore(60, ref this.date_stack.Peek().score);
						}

					}
					break;
					// Optional "the" followed by a decade in words; the integer from
					// decade_in_words is passed with 10.
					case 2:
					{
						int alt119 = 2;
						try
						{
							int LA119_0 = this.input.LA(1);
							if ((LA119_0 == THE))
							{
								alt119 = 1;
							}
						}
						finally
						{
						}
						switch (alt119)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_special_year2988);
								Match(input, WS, Follow._WS_in_special_year2990);
							}
							break;
						}

						PushFollow(Follow._decade_in_words_in_special_year2998);
						decade_in_words256 = decade_in_words();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(decade_in_words256, 10);
					}
					break;
					// Optional "the" followed by a century in words; for example, a cardinal of 19
					// yields 1900, passed with 100.
					case 3:
					{
						int alt120 = 2;
						try
						{
							int LA120_0 = this.input.LA(1);
							if ((LA120_0 == THE))
							{
								alt120 = 1;
							}
						}
						finally
						{
						}
						switch (alt120)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_special_year3008);
								Match(input, WS, Follow._WS_in_special_year3010);
							}
							break;
						}

						PushFollow(Follow._century_in_words_in_special_year3018);
						century_in_words257 = century_in_words();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(century_in_words257, 100);
					}
					break;
					// Optional "the" followed by a millennium in words; for example, a cardinal of
					// 2 yields 2000, passed with 1000.
					case 4:
					{
						int alt123 = 2;
						try
						{
							int LA123_0 = this.input.LA(1);
							if ((LA123_0 == THE))
							{
								alt123 = 1;
							}
						}
						finally
						{
						}
						switch (alt123)
						{
							case 1:
							{
								Match(input, THE, Follow._THE_in_special_year3028);
								Match(input, WS, Follow._WS_in_special_year3030);
							}
							break;
						}

						PushFollow(Follow._millennium_in_words_in_special_year3038);
						millennium_in_words258 = millennium_in_words();
						PopFollow();

						result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(millennium_in_words258, 1000);
					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "special_year"

		// $ANTLR start "millennium_in_words"
		[GrammarRule("millennium_in_words")]
		private int millennium_in_words()
		{
			// Stays 0 if recognition fails before the multiplication.
			int result = 0;

			int two_or_one_digit_cardinal261 = 0;

			try
			{
				{
					PushFollow(Follow._two_or_one_digit_cardinal_in_millennium_in_words3061);
					two_or_one_digit_cardinal261 = two_or_one_digit_cardinal();
					PopFollow();

					// Exactly one separator token, DASH or WS, is consumed. Clearing errorRecovery
					// marks a successful match, just as Match does for single tokens.
					if (this.input.LA(1) == DASH || this.input.LA(1) == WS)
					{
						this.input.Consume();
						this.state.errorRecovery = false;
					}
					else
					{
						// Caught below, so the rule returns 0 instead of a millennium value.
						throw new MismatchedSetException(null, this.input);
					}

					Match(input, THOUSANDS, Follow._THOUSANDS_in_millennium_in_words3071);

					// For example, two_or_one_digit_cardinal returning 3 gives 3000.
					result = 1000 * two_or_one_digit_cardinal261;

				}

			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "millennium_in_words"

		// $ANTLR start "century_in_words"
		[GrammarRule("century_in_words")]
		private int century_in_words()
		{
			int result = 0;

			int two_or_one_digit_cardinal259 = 0;

			try
			{
				{
					PushFollow(Follow._two_or_one_digit_cardinal_in_century_in_words3094);
					two_or_one_digit_cardinal259 = two_or_one_digit_cardinal();
					PopFollow();

					// Same one-token DASH-or-WS separator as in millennium_in_words; any other
					// token throws, and the rule returns 0.
					if (this.input.LA(1) == DASH || this.input.LA(1) == WS)
					{
						this.input.Consume();
						this.state.errorRecovery = false;
					}
					else
					{
						throw new MismatchedSetException(null, this.input);
					}

					Match(input, HUNDREDS, Follow._HUNDREDS_in_century_in_words3104);

					// For example, 19 gives 1900.
					result = 100 * two_or_one_digit_cardinal259;

				}

			}
			catch (RecognitionException re)
			{
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "century_in_words"

		// $ANTLR start "decade_in_words"
		[GrammarRule("decade_in_words")]
		private int decade_in_words()
		{
			int result = 0;

			int tens_decade260 = 0;
			int two_or_one_digit_cardinal262 = 0;
			int tens_decade263 = 0;

			try
			{
				// The first alternative starts with one of the nine tokens listed below and uses
				// tens_decade alone. The second starts with a cardinal that gives the hundreds,
				// followed by tens_decade.
				int alt126 = 2;
				try
				{
					int LA126_0 = this.input.LA(1);
					if (LA126_0 == 44
						|| LA126_0 == 56
						|| LA126_0 == 61
						|| LA126_0 == 125
						|| LA126_0 == 156
						|| LA126_0 == 163
						|| LA126_0 == 174
						|| LA126_0 == 181
						|| LA126_0 == 198)
					{
						alt126 = 1;
					}
					else if ((LA126_0 >= 40 && LA126_0 <= 41)
							|| (LA126_0 >= 46 && LA126_0 <= 47)
							|| LA126_0 == 53
							|| LA126_0 == 58
							|| LA126_0 == 60
							|| (LA126_0 >= 62 && LA126_0 <= 64)
							|| (LA126_0 >= 122 && LA126_0 <= 123)
							|| LA126_0 == 127
							|| LA126_0 == 138
							|| (LA126_0 >= 152 && LA126_0 <= 153)
							|| (LA126_0 >= 158 && LA126_0 <= 160)
							|| LA126_0 == 165
							|| LA126_0 == 173
							|| LA126_0 == 179
							|| LA126_0 == 183
							|| LA126_0 == 186
							|| LA126_0 == 197
							|| (LA126_0 >= 200 && LA126_0 <= 201))
					{
						alt126 = 2;
					}
					else
					{
						throw new NoViableAltException("", 120, 0, this.input, 1);
					}
				}
				finally
				{
				}

				switch (alt126)
				{
					case 1:
					{
						PushFollow(Follow._tens_decade_in_decade_in_words3127);
						tens_decade260 = tens_decade();
						PopFollow();

						// With no leading cardinal, the tens_decade value is the whole result.
						result = tens_decade260;

					}
					break;
					case 2:
					{
						PushFollow(Follow._two_or_one_digit_cardinal_in_decade_in_words3140);
						two_or_one_digit_cardinal262 = two_or_one_digit_cardinal();
						PopFollow();

						// The separator after the cardinal can be WS, DASH, or WS HUNDRED WS.
						// After WS, a HUNDRED selects the long form, and a token from the same
						// nine-token set as the first alternative selects plain WS; any other
						// token throws.
						int alt127 = 3;
						try
						{
							int LA127_0 = this.input.LA(1);
							if ((LA127_0 == WS))
							{
								int LA127_1 = this.input.LA(2);
								if (LA127_1 == HUNDRED)
								{
									alt127 = 3;
								}
								else if (LA127_1 == 44
										 || LA127_1 == 56
										 || LA127_1 == 61
										 || LA127_1 == 125
										 || LA127_1 == 156
										 || LA127_1 == 163
										 || LA127_1 == 174
										 || LA127_1 == 181
										 || LA127_1 == 198)
								{
									alt127 = 1;
								}
								else
								{
									throw new NoViableAltException("", 119, 1, input, 2);
								}
							}
							else if (LA127_0 == DASH)
							{
								alt127 = 2;
							}
							else
							{
								throw new NoViableAltException("", 119, 0, this.input, 1);
							}
						}
						finally
						{
						}
						switch (alt127)
						{
							case 1:
							{
								Match(input, WS, Follow._WS_in_decade_in_words3143);
							}
							break;
							case 2:
							{
								Match(input, DASH, Follow._DASH_in_decade_in_words3147);
							}
							break;
							// Long form, where a HUNDRED word sits between the cardinal and the
							// tens part.
							case 3:
							{
								Match(input, WS, Follow._WS_in_decade_in_words3151);
								Match(input, HUNDRED, Follow._HUNDRED_in_decade_in_words3153);
								Match(input, WS, Follow._WS_in_decade_in_words3155);
							}
							break;
						}

						PushFollow(Follow._tens_decade_in_decade_in_words3162);
						tens_decade263 = tens_decade();
						PopFollow();

						// Worked example: if two_or_one_digit_cardinal returns 19 and tens_decade
						// returns 80, the result is 19 * 100 + 80 = 1980.
						result = two_or_one_digit_cardinal262 * 100 + tens_decade263;

					}
					break;

				}
			}
			catch (RecognitionException re)
			{
				// After recovery the method returns the initial 0 or an earlier assigned value,
				// because result is assigned only at the end of each alternative.
				ReportError(re);
				Recover(input, re);
			}
			finally
			{
			}
			return result;
		}
		// $ANTLR end "decade_in_words"
	}
}
