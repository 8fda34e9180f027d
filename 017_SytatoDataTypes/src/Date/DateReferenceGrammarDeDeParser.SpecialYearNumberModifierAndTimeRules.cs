/*
 * Recognises pieces of a date reference from lexer tokens: a year given as digits or as a decade
 * or millennium word, a circa/early/middle/late modifier, ordinal and plain numbers, clock times,
 * and numbers grouped by periods. Each rule peeks ahead with input.LA to pick an alternative, then
 * matches tokens, calling sub-rules between PushFollow and PopFollow so error recovery knows what
 * may follow. Results are built through DateReferenceParserUtility or DatePeriodPointTimeData, and
 * special_year also raises the score held on top of date_stack. Every rule catches
 * RecognitionException, reports it, recovers, and returns whatever value it had reached, so a
 * failed parse yields null, zero or None rather than an exception.
 */
using System.Globalization;
using System.Text;

using Antlr.Runtime;

namespace  Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
	{
		// $ANTLR start "special_year"
		[GrammarRule("special_year")]
		private DatePeriodPointParseResult special_year()
		{
			// Stays null when the chosen form builds no period or when recognition fails before an
			// assignment.
			DatePeriodPointParseResult value = null;

			
			try 
			{
				// Picks one of three forms: a digit year (1), a decade word (2), or a millennium
				// word with or without period (3). A leading WS is resolved by the token after
				// it; any other token after WS has no viable form.
				int alt58 = 3;
				switch (input.LA(1)) 
				{
				case CARDINAL_NUMBER:
				case EXPANDED_NUMBER:
					{
					alt58 = 1;
					}
					break;
				case WS:
					{
					int LA58_2 = input.LA(2);
					// Only DECADE_IN_WORDS leads to form 2 and the factor of 10. Both millennium
					// words, with or without period, reach form 3 and the factor of 1000.
					if ((LA58_2 == DECADE_IN_WORDS))
					{
						alt58 = 2;
					}
					else if ((LA58_2 == MILLENNIUM_IN_WORDS || LA58_2 == MILLENNIUM_IN_WORDS_WITH_PERIOD))
					{
						alt58 = 3;
					}
					else 
					{
						throw new NoViableAltException("", 58, 2, input, 2);
					}
					}
					break;
				case DECADE_IN_WORDS:
					{
					alt58 = 2;
					}
					break;
				case MILLENNIUM_IN_WORDS:
				case MILLENNIUM_IN_WORDS_WITH_PERIOD:
					{
					alt58 = 3;
					}
					break;
				default:
					{
					throw new NoViableAltException("", 58, 0, input, 1);
					}
				}
				// Only form 1 adjusts the score; forms 2 and 3 assign their result without
				// touching date_stack.
				switch (alt58) 
				{
				case 1:
					{
					PushFollow(Follow._four_or_less_digit_cardinal_in_special_year1920);
					int four_or_less_digit_cardinal154 = four_or_less_digit_cardinal();
					PopFollow();

					 // TryCreateSingleYearPeriod may give null, which is why the score change
					 // below is guarded.
					 value = DateReferenceParserUtility.TryCreateSingleYearPeriod(four_or_less_digit_cardinal154); 
					if (value != null)
					{
					    // The +60 goes into the score of the entry on top of date_stack, so
					    // date_stack must hold an entry whenever a digit year is parsed here.
					    AdjustScore(60, ref date_stack.Peek().score);
					}

					}
					break;
				case 2:
					{
					// The WS is optional: "WS DECADE_IN_WORDS" and a bare DECADE_IN_WORDS both
					// reach decade_in_words, and the WS is consumed so the sub-rule starts at the
					// word.
					int alt59 = 2;
					int LA59_1 = input.LA(1);

					if ((LA59_1 == WS))
					{
						alt59 = 1;
					}
					switch (alt59) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_special_year1930); 
						}
						break;

					}

					PushFollow(Follow._decade_in_words_in_special_year1938);
					int decade_in_words155 = decade_in_words();
					PopFollow();

					value = DateReferenceParserUtility.TryCreateCardinalYearPeriod(decade_in_words155, 10);

					}
					break;
				case 3:
					{
					// Same optional-WS handling as form 2, here in front of the millennium word.
					int alt60 = 2;
					int LA60_1 = input.LA(1);

					if ((LA60_1 == WS))
					{
						alt60 = 1;
					}
					switch (alt60) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_special_year1949); 
						}
						break;

					}

					PushFollow(Follow._millennium_in_words_in_special_year1957);
					int millennium_in_words156 = millennium_in_words();
					PopFollow();

					value = DateReferenceParserUtility.TryCreateCardinalYearPeriod(millennium_in_words156, 1000);

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			// After a RecognitionException this is null unless form 1 had already assigned a
			// period.
			return value;
		}
		// $ANTLR end "special_year"

		// $ANTLR start "four_or_less_digit_cardinal"
		[GrammarRule("four_or_less_digit_cardinal")]
		private int four_or_less_digit_cardinal()
		{
			// Zero is returned if neither token type matches and recovery takes over.
			int value = 0;

			try 
			{
				// Both alternatives end in ParseNumber on the token text; they differ only in
				// which token type is matched. This rule itself checks no digit count.
				int alt61 = 2;
				int LA61_1 = input.LA(1);

				if ((LA61_1 == EXPANDED_NUMBER))
				{
					alt61 = 1;
				}
				else if ((LA61_1 == CARDINAL_NUMBER))
				{
					alt61 = 2;
				}
				else 
				{
					throw new NoViableAltException("", 59, 0, input, 1);
				}
				switch (alt61) 
				{
				case 1:
					{
					IToken EXPANDED_NUMBER157 = (IToken)Match(input,EXPANDED_NUMBER,Follow._EXPANDED_NUMBER_in_four_or_less_digit_cardinal1980); 
					 // The null guard passes null text to ParseNumber when Match returned no
					 // token.
					 value = ParseNumber((EXPANDED_NUMBER157!=null?EXPANDED_NUMBER157.Text:null)); 

					}
					break;
				case 2:
					{
					IToken CARDINAL_NUMBER158 = (IToken)Match(input,CARDINAL_NUMBER,Follow._CARDINAL_NUMBER_in_four_or_less_digit_cardinal1991); 
					 value = ParseNumber((CARDINAL_NUMBER158!=null?CARDINAL_NUMBER158.Text:null)); 

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return value;
		}
		// $ANTLR end "four_or_less_digit_cardinal"

		// $ANTLR start "modifier_prefix"
		[GrammarRule("modifier_prefix")]
		private DateReferenceModifier modifier_prefix()
		{
			// Needs a modifier followed by exactly one WS; the WS is consumed here, so the
			// caller's next rule starts at the token after it.
			DateReferenceModifier modifier = DateReferenceModifier.None;

			
			try 
			{
				{
				PushFollow(Follow._spaced_modifier_in_modifier_prefix2012);
				DateReferenceModifier spaced_modifier159 = spaced_modifier();
				PopFollow();

				// If this WS is missing, the catch runs before the assignment below, so None is
				// returned even though the modifier word was already consumed.
				Match(input,WS,Follow._WS_in_modifier_prefix2014); 
				modifier = spaced_modifier159;

				}

			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			// None means either no modifier was recognised or the parse failed.
			return modifier;
		}
		// $ANTLR end "modifier_prefix"

		// $ANTLR start "spaced_modifier"
		[GrammarRule("spaced_modifier")]
		private DateReferenceModifier spaced_modifier()
		{
			DateReferenceModifier value = DateReferenceModifier.None;

			
			try 
			{
				// Alternatives: 1 = about-words giving Circa, 2 = early-words, 3 = middle, 4 =
				// late-words. A leading WS is resolved by the token after it.
				int alt63 = 4;
				switch (input.LA(1)) 
				{
				case ABOUT:
				case APPROXIMATELY:
				case ASSUMED:
				case CIRCA:
				case PRESUMED:
				case UNGEFAEHR:
					{
					alt63 = 1;
					}
					break;
				case WS:
					{
					// Only early, middle and late words may follow a leading WS; a WS followed by
					// an about-word has no viable form, so the about group never takes a leading
					// space.
					switch (input.LA(2)) 
					{
					case EARLY:
					case FRUEH:
						{
						alt63 = 2;
						}
						break;
					case MIDDLE:
						{
						alt63 = 3;
						}
						break;
					case LATE:
					case SPAET:
					case SPAETER:
						{
						alt63 = 4;
						}
						break;
					default:
						{
						throw new NoViableAltException("", 63, 2, input, 2);
						}
					}
					}
					break;
				case EARLY:
				case FRUEH:
					{
					alt63 = 2;
					}
					break;
				case MIDDLE:
					{
					alt63 = 3;
					}
					break;
				case LATE:
				case SPAET:
				case SPAETER:
					{
					alt63 = 4;
					}
					break;
				default:
					{
					throw new NoViableAltException("", 63, 0, input, 1);
					}
				}

				switch (alt63) 
				{
				case 1:
					{
					PushFollow(Follow._about_in_spaced_modifier2031);
					about();
					PopFollow();

					// All six about-style tokens collapse into the single Circa modifier.
					value = DateReferenceModifier.Circa;

					}
					break;
				case 2:
					{
					// Optional leading WS, consumed only when present so early() sees the word
					// itself.
					int alt62 = 2;
					int LA62_1 = input.LA(1);

					if ((LA62_1 == WS))
					{
						alt62 = 1;
					}
					switch (alt62) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_spaced_modifier2039); 
						}
						break;

					}

					PushFollow(Follow._early_in_spaced_modifier2043);
					early();
					PopFollow();

					value = DateReferenceModifier.Early;

					}
					break;
				case 3:
					{
					// Same optional WS as form 2, before the middle word.
					int alt63_1 = 2;
					int LA63_1 = input.LA(1);

					if ((LA63_1 == WS))
					{
						alt63_1 = 1;
					}
					switch (alt63_1) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_spaced_modifier2051); 
						}
						break;

					}

					PushFollow(Follow._middle_in_spaced_modifier2055);
					middle();
					PopFollow();

					value = DateReferenceModifier.Middle;

					}
					break;
				case 4:
					{
					// Same optional WS again, before the late word.
					int alt64 = 2;
					int LA64_1 = input.LA(1);

					if ((LA64_1 == WS))
					{
						alt64 = 1;
					}
					switch (alt64) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_spaced_modifier2063); 
						}
						break;

					}

					PushFollow(Follow._late_in_spaced_modifier2067);
					late();
					PopFollow();

					value = DateReferenceModifier.Late;

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			// Stays None after a failed recognition, the same as when no modifier is present.
			return value;
		}
		// $ANTLR end "spaced_modifier"

		// $ANTLR start "ordinal"
		[GrammarRule("ordinal")]
		private long ordinal()
		{
			long value = 0;

			
			try 
			{
				// Form 1 is a plain digit token followed by a PERIOD, such as "3."; form 2 is a
				// single ORDINAL_NUMBER token.
				int alt65 = 2;
				int LA65_1 = input.LA(1);

				if ((LA65_1 == LONG_NUMBER || LA65_1 == ONE_DIGIT_NUMBER || LA65_1 == THREE_DIGIT_NUMBER || LA65_1 == TWO_DIGIT_NUMBER))
				{
					alt65 = 1;
				}
				else if ((LA65_1 == ORDINAL_NUMBER))
				{
					alt65 = 2;
				}
				else 
				{
					throw new NoViableAltException("", 64, 0, input, 1);
				}
				switch (alt65) 
				{
				case 1:
					{
					PushFollow(Follow._number_in_ordinal2088);
					long number165 = number();
					PopFollow();

					// If the PERIOD is missing the catch runs before the assignment below, so the
					// rule returns 0 even though the number was read.
					Match(input,PERIOD,Follow._PERIOD_in_ordinal2090); 
					value = number165;

					}
					break;
				case 2:
					{
					IToken ORDINAL_NUMBER166 = (IToken)Match(input,ORDINAL_NUMBER,Follow._ORDINAL_NUMBER_in_ordinal2101); 
					{
					 // The ordinal token's text goes through ParseNumber, not through number().
					 value = ParseNumber((ORDINAL_NUMBER166!=null?ORDINAL_NUMBER166.Text:null)); 
					}


					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return value;
		}
		// $ANTLR end "ordinal"

		// $ANTLR start "number"
		[GrammarRule("number")]
		private long number()
		{
			// Zero is also what a failed TryParse leaves, so callers cannot tell "0" from a parse
			// failure.
			long value = 0;

			try 
			{
				// The four alternatives differ only in the token type matched; each parses the
				// token text the same way.
				int alt66 = 4;
				switch (input.LA(1)) 
				{
				case ONE_DIGIT_NUMBER:
					{
					alt66 = 1;
					}
					break;
				case TWO_DIGIT_NUMBER:
					{
					alt66 = 2;
					}
					break;
				case THREE_DIGIT_NUMBER:
					{
					alt66 = 3;
					}
					break;
				case LONG_NUMBER:
					{
					alt66 = 4;
					}
					break;
				default:
					{
					throw new NoViableAltException("", 65, 0, input, 1);
					}
				}
				switch (alt66) 
				{
				case 1:
					{
					IToken ONE_DIGIT_NUMBER167 = (IToken)Match(input,ONE_DIGIT_NUMBER,Follow._ONE_DIGIT_NUMBER_in_number2122); 
					// NumberStyles.None accepts only digits, with no sign, spaces or separators;
					// the bool result is ignored, so text that does not parse, or a LONG_NUMBER
					// beyond long.MaxValue, leaves value at 0. Leading zeros are fine: "07" gives
					// 7.
					long.TryParse((ONE_DIGIT_NUMBER167!=null?ONE_DIGIT_NUMBER167.Text:null), NumberStyles.None, CultureInfo.InvariantCulture, out value);

					}
					break;
				case 2:
					{
					IToken TWO_DIGIT_NUMBER168 = (IToken)Match(input,TWO_DIGIT_NUMBER,Follow._TWO_DIGIT_NUMBER_in_number2135); 
					long.TryParse((TWO_DIGIT_NUMBER168!=null?TWO_DIGIT_NUMBER168.Text:null), NumberStyles.None, CultureInfo.InvariantCulture, out value);

					}
					break;
				case 3:
					{
					IToken THREE_DIGIT_NUMBER169 = (IToken)Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_number2148); 
					long.TryParse((THREE_DIGIT_NUMBER169!=null?THREE_DIGIT_NUMBER169.Text:null), NumberStyles.None, CultureInfo.InvariantCulture, out value);

					}
					break;
				case 4:
					{
					IToken LONG_NUMBER170 = (IToken)Match(input,LONG_NUMBER,Follow._LONG_NUMBER_in_number2161); 
					long.TryParse((LONG_NUMBER170!=null?LONG_NUMBER170.Text:null), NumberStyles.None, CultureInfo.InvariantCulture, out value);

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return value;
		}
		// $ANTLR end "number"

		// $ANTLR start "time"
		[GrammarRule("time")]
		private DatePeriodPointTimeData time()
		{
			// Null is returned only after a recognition failure; both successful forms produce
			// time data.
			DatePeriodPointTimeData timeData = null;

			 // Holds the bare hour for form 2.
			 long number171 = 0; 
			try 
			{
				// Form 1 (specific_time) is chosen when the number is followed by COLON, or by WS
				// then HOUR; form 2 (bare number) when it is followed by EOF or RPAREN, or by WS
				// then AM, RPAREN or TONIGHT. For "7 AM", ONE_DIGIT_NUMBER WS AM picks form 2 and
				// leaves WS and AM for the caller.
				int alt67 = 2;
				switch (input.LA(1)) 
				{
				case ONE_DIGIT_NUMBER:
					{
					// The same three-token check is repeated for each of the four number token
					// types; only the error codes differ.
					switch (input.LA(2)) 
					{
					case WS:
						{
						switch (input.LA(3)) 
						{
						case HOUR:
							{
							alt67 = 1;
							}
							break;
						case AM:
						case RPAREN:
						case TONIGHT:
							{
							alt67 = 2;
							}
							break;
						default:
							{
							throw new NoViableAltException("", 66, 5, input, 3);
							}
						}
						}
						break;
					case COLON:
						{
						alt67 = 1;
						}
						break;
					case EOF:
					case RPAREN:
						{
						alt67 = 2;
						}
						break;
					default:
						{
						throw new NoViableAltException("", 66, 1, input, 2);
						}
					}

					}
					break;
				case TWO_DIGIT_NUMBER:
					{
					switch (input.LA(2)) 
					{
					case WS:
						{
						switch (input.LA(3)) 
						{
						case HOUR:
							{
							alt67 = 1;
							}
							break;
						case AM:
						case RPAREN:
						case TONIGHT:
							{
							alt67 = 2;
							}
							break;
						default:
							{
							throw new NoViableAltException("", 66, 5, input, 3);
							}
						}
						}
						break;
					case COLON:
						{
						alt67 = 1;
						}
						break;
					case EOF:
					case RPAREN:
						{
						alt67 = 2;
						}
						break;
					default:
						{
						throw new NoViableAltException("", 66, 2, input, 2);
						}
					}

					}
					break;
				case THREE_DIGIT_NUMBER:
					{
					switch (input.LA(2)) 
					{
					case WS:
						{
						switch (input.LA(3)) 
						{
						case HOUR:
							{
							alt67 = 1;
							}
							break;
						case AM:
						case RPAREN:
						case TONIGHT:
							{
							alt67 = 2;
							}
							break;
						default:
							{
							throw new NoViableAltException("", 66, 5, input, 3);
							}
						}
						}
						break;
					case COLON:
						{
						alt67 = 1;
						}
						break;
					case EOF:
					case RPAREN:
						{
						alt67 = 2;
						}
						break;
					default:
						{
						throw new NoViableAltException("", 66, 3, input, 2);
						}
					}

					}
					break;
				case LONG_NUMBER:
					{
					switch (input.LA(2)) 
					{
					case WS:
						{
						switch (input.LA(3)) 
						{
						case HOUR:
							{
							alt67 = 1;
							}
							break;
						case AM:
						case RPAREN:
						case TONIGHT:
							{
							alt67 = 2;
							}
							break;
						default:
							{
							throw new NoViableAltException("", 66, 5, input, 3);
							}
						}
						}
						break;
					case COLON:
						{
						alt67 = 1;
						}
						break;
					case EOF:
					case RPAREN:
						{
						alt67 = 2;
						}
						break;
					default:
						{
						throw new NoViableAltException("", 66, 4, input, 2);
						}
					}

					}
					break;
				default:
					{
					throw new NoViableAltException("", 66, 0, input, 1);
					}
				}

				switch (alt67) 
				{
				case 1:
					{
					PushFollow(Follow._specific_time_in_time2184);
					// specific_time is only entered with lookahead that already fixed its form, so
					// its own decision repeats part of this one.
					DatePeriodPointTimeData specific_time172 = specific_time();
					PopFollow();

					 timeData = specific_time172; 

					}
					break;
				case 2:
					{
					PushFollow(Follow._number_in_time2197);
					number171 = number();
					PopFollow();

					 // A bare number becomes the hour, with minute and second left null.
					 timeData = new DatePeriodPointTimeData((int)number171, null, null); 

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return timeData;
		}
		// $ANTLR end "time"

		// $ANTLR start "specific_time"
		[GrammarRule("specific_time")]
		private DatePeriodPointTimeData specific_time()
		{
			DatePeriodPointTimeData value = null;

			// Each part is read as long by number() and cast to int when the time data is built.
			long hour = 0;
			long minute = 0;
			long second = 0;
			
			try 
			{
				// Forms: 1 = hour WS HOUR, 2 = hour:minute, 3 = hour:minute:second. After hour and
				// COLON, the token after the minute (LA(4)) decides: another COLON means seconds
				// follow; EOF, RPAREN or WS ends at the minute. For "14:30:05" the tokens
				// TWO_DIGIT_NUMBER COLON TWO_DIGIT_NUMBER COLON select form 3.
				int alt71 = 3;
				switch (input.LA(1)) 
				{
				case ONE_DIGIT_NUMBER:
					{
					// A WS right after the hour selects form 1, which then requires HOUR after it;
					// any other token after WS fails inside form 1.
					int LA71_1 = input.LA(2);

					if ((LA71_1 == WS))
					{
						alt71 = 1;
					}
					else if ((LA71_1 == COLON))
					{
						int LA71_11 = input.LA(3);

						if ((LA71_11 == ONE_DIGIT_NUMBER))
						{
							int LA71_20 = input.LA(4);

							if ((LA71_20 == EOF || LA71_20 == RPAREN || LA71_20 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_20 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 7, input, 4);
							}
						}
						else if ((LA71_11 == TWO_DIGIT_NUMBER))
						{
							int LA71_21 = input.LA(4);

							if ((LA71_21 == EOF || LA71_21 == RPAREN || LA71_21 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_21 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 8, input, 4);
							}
						}
						else if ((LA71_11 == THREE_DIGIT_NUMBER))
						{
							int LA71_22 = input.LA(4);

							if ((LA71_22 == EOF || LA71_22 == RPAREN || LA71_22 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_22 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 9, input, 4);
							}
						}
						else if ((LA71_11 == LONG_NUMBER))
						{
							int LA71_23 = input.LA(4);

							if ((LA71_23 == EOF || LA71_23 == RPAREN || LA71_23 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_23 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 10, input, 4);
							}
						}
						else 
						{
							throw new NoViableAltException("", 69, 6, input, 3);
						}
					}
					else 
					{
						throw new NoViableAltException("", 69, 1, input, 2);
					}
					}
					break;
				case TWO_DIGIT_NUMBER:
					{
					int LA71_2 = input.LA(2);

					if ((LA71_2 == WS))
					{
						alt71 = 1;
					}
					else if ((LA71_2 == COLON))
					{
						int LA71_12 = input.LA(3);

						if ((LA71_12 == ONE_DIGIT_NUMBER))
						{
							int LA71_24 = input.LA(4);

							if ((LA71_24 == EOF || LA71_24 == RPAREN || LA71_24 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_24 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 7, input, 4);
							}
						}
						else if ((LA71_12 == TWO_DIGIT_NUMBER))
						{
							int LA71_25 = input.LA(4);

							if ((LA71_25 == EOF || LA71_25 == RPAREN || LA71_25 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_25 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 8, input, 4);
							}
						}
						else if ((LA71_12 == THREE_DIGIT_NUMBER))
						{
							int LA71_26 = input.LA(4);

							if ((LA71_26 == EOF || LA71_26 == RPAREN || LA71_26 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_26 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 9, input, 4);
							}
						}
						else if ((LA71_12 == LONG_NUMBER))
						{
							int LA71_27 = input.LA(4);

							if ((LA71_27 == EOF || LA71_27 == RPAREN || LA71_27 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_27 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 10, input, 4);
							}
						}
						else 
						{
							throw new NoViableAltException("", 69, 6, input, 3);
						}
					}
					else 
					{
						throw new NoViableAltException("", 69, 2, input, 2);
					}
					}
					break;
				case THREE_DIGIT_NUMBER:
					{
					int LA71_3 = input.LA(2);

					if ((LA71_3 == WS))
					{
						alt71 = 1;
					}
					else if ((LA71_3 == COLON))
					{
						int LA71_13 = input.LA(3);

						if ((LA71_13 == ONE_DIGIT_NUMBER))
						{
							int LA71_28 = input.LA(4);

							if ((LA71_28 == EOF || LA71_28 == RPAREN || LA71_28 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_28 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 7, input, 4);
							}
						}
						else if ((LA71_13 == TWO_DIGIT_NUMBER))
						{
							int LA71_29 = input.LA(4);

							if ((LA71_29 == EOF || LA71_29 == RPAREN || LA71_29 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_29 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 8, input, 4);
							}
						}
						else if ((LA71_13 == THREE_DIGIT_NUMBER))
						{
							int LA71_30 = input.LA(4);

							if ((LA71_30 == EOF || LA71_30 == RPAREN || LA71_30 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_30 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 9, input, 4);
							}
						}
						else if ((LA71_13 == LONG_NUMBER))
						{
							int LA71_31 = input.LA(4);

							if ((LA71_31 == EOF || LA71_31 == RPAREN || LA71_31 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_31 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 10, input, 4);
							}
						}
						else 
						{
							throw new NoViableAltException("", 69, 6, input, 3);
						}
					}
					else 
					{
						throw new NoViableAltException("", 69, 3, input, 2);
					}
					}
					break;
				case LONG_NUMBER:
					{
					int LA71_4 = input.LA(2);

					if ((LA71_4 == WS))
					{
						alt71 = 1;
					}
					else if ((LA71_4 == COLON))
					{
						int LA71_14 = input.LA(3);

						if ((LA71_14 == ONE_DIGIT_NUMBER))
						{
							int LA71_32 = input.LA(4);

							if ((LA71_32 == EOF || LA71_32 == RPAREN || LA71_32 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_32 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 7, input, 4);
							}
						}
						else if ((LA71_14 == TWO_DIGIT_NUMBER))
						{
							int LA71_33 = input.LA(4);

							if ((LA71_33 == EOF || LA71_33 == RPAREN || LA71_33 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_33 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 8, input, 4);
							}
						}
						else if ((LA71_14 == THREE_DIGIT_NUMBER))
						{
							int LA71_34 = input.LA(4);

							if ((LA71_34 == EOF || LA71_34 == RPAREN || LA71_34 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_34 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 9, input, 4);
							}
						}
						else if ((LA71_14 == LONG_NUMBER))
						{
							int LA71_35 = input.LA(4);

							if ((LA71_35 == EOF || LA71_35 == RPAREN || LA71_35 == WS))
							{
								alt71 = 2;
							}
							else if ((LA71_35 == COLON))
							{
								alt71 = 3;
							}
							else 
							{
								throw new NoViableAltException("", 69, 10, input, 4);
							}
						}
						else 
						{
							throw new NoViableAltException("", 69, 6, input, 3);
						}
					}
					else 
					{
						throw new NoViableAltException("", 69, 4, input, 2);
					}
					}
					break;
				default:
					{
					throw new NoViableAltException("", 69, 0, input, 1);
					}
				}
				switch (alt71) 
				{
				case 1:
					{
					PushFollow(Follow._number_in_specific_time2220);
					hour = number();
					PopFollow();

					// In form 1 the WS and HOUR are mandatory and consumed.
					Match(input,WS,Follow._WS_in_specific_time2222); 
					Match(input,HOUR,Follow._HOUR_in_specific_time2224); 
					 value = new DatePeriodPointTimeData((int)hour, null, null); 

					}
					break;
				case 2:
					{
					PushFollow(Follow._number_in_specific_time2237);
					hour = number();
					PopFollow();

					Match(input,COLON,Follow._COLON_in_specific_time2239); 
					PushFollow(Follow._number_in_specific_time2245);
					minute = number();
					PopFollow();

					// A trailing "WS HOUR" is consumed only when both tokens are present; a WS
					// followed by anything else stays in the input for the caller.
					int alt68 = 2;
					int LA68_1 = input.LA(1);

					if ((LA68_1 == WS))
					{
						int LA68_2 = input.LA(2);

						if ((LA68_2 == HOUR))
						{
							alt68 = 1;
						}
					}
					switch (alt68) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_specific_time2248); 
						Match(input,HOUR,Follow._HOUR_in_specific_time2250); 
						}
						break;

					}

					 // Seconds stay null in the two-part form.
					 value = new DatePeriodPointTimeData((int)hour, (int?)minute, null); 

					}
					break;
				case 3:
					{
					PushFollow(Follow._number_in_specific_time2265);
					hour = number();
					PopFollow();

					Match(input,COLON,Follow._COLON_in_specific_time2267); 
					PushFollow(Follow._number_in_specific_time2273);
					minute = number();
					PopFollow();

					Match(input,COLON,Follow._COLON_in_specific_time2275); 
					PushFollow(Follow._number_in_specific_time2281);
					second = number();
					PopFollow();

					// Same optional trailing HOUR check as in form 2.
					int alt69 = 2;
					int LA69_1 = input.LA(1);

					if ((LA69_1 == WS))
					{
						int LA69_2 = input.LA(2);

						if ((LA69_2 == HOUR))
						{
							alt69 = 1;
						}
					}
					switch (alt69) 
					{
					case 1:
						{
						Match(input,WS,Follow._WS_in_specific_time2284); 
						Match(input,HOUR,Follow._HOUR_in_specific_time2286); 
						}
						break;

					}

					 // All three parts are set in this form.
					 value = new DatePeriodPointTimeData((int)hour, (int?)minute, (int?)second); 

					}
					break;

				}
			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return value;
		}
		// $ANTLR end "specific_time"

		// $ANTLR start "separated_number"
		[GrammarRule("separated_number")]
		private long separated_number()
		{
			// Zero is returned when no group follows the first number or a group is malformed.
			long value = 0;

			// Reused for the first number and for each later group, so it always holds the last
			// token read.
			IToken n = null;

					// Collects the digit text of all groups; the periods are never appended.
					StringBuilder valueString = new StringBuilder();
				
			try 
			{
				{
				n = (IToken)input.LT(1);
				// The first group may have one to three digits; a LONG_NUMBER here throws
				// MismatchedSetException.
				if (input.LA(1) == ONE_DIGIT_NUMBER || input.LA(1) == THREE_DIGIT_NUMBER || input.LA(1) == TWO_DIGIT_NUMBER)
				{
					input.Consume();
					// Leaves error-recovery mode after a good match, so later errors get reported
					// again.
					state.errorRecovery=false;
				}
				else 
				{
					throw new MismatchedSetException(null,input);
				}

				 valueString.Append((n!=null?n.Text:null)); 
				// Counts the ".ddd" groups read; at least one is required.
				int cnt72 = 0;
				while (true)
				{
					int alt72 = 2;
					int LA72_1 = input.LA(1);

					// The loop goes on as long as the next token is a PERIOD.
					if ((LA72_1 == PERIOD))
					{
						alt72 = 1;
					}

					if (alt72 == 1)
					{
						Match(input,PERIOD,Follow._PERIOD_in_separated_number2333); 
						// Every group after a period must be a THREE_DIGIT_NUMBER; a period
						// followed by anything else fails the whole rule.
						n = (IToken)Match(input,THREE_DIGIT_NUMBER,Follow._THREE_DIGIT_NUMBER_in_separated_number2339); 
						 valueString.Append((n!=null?n.Text:null)); 
					}
					else
					{
						// Ends the loop once at least one group has been read; with no group at
						// all, EarlyExitException is thrown and caught below, leaving 0.
						if (cnt72 >= 1)
							break;

						throw new EarlyExitException(70, input);
					}
					cnt72++;
				}

				 // Example: "1.234.567" gives the tokens "1", ".", "234", ".", "567", builds
				 // "1234567" and parses to 1234567. The bool is ignored, so a digit string too
				 // long for long leaves 0.
				 long.TryParse(valueString.ToString(), NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value); 

				}

			}

					catch (RecognitionException recognitionException)
				{
					ReportError(recognitionException);
					Recover(input, recognitionException);
				}
		
			return value;
		}

		// $ANTLR end "separated_number"
	}
}
