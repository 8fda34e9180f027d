/*
 * Parses clock times, days of the month and the modifier words that may come before a date
 * reference. Each rule reads tokens from the shared input stream and picks one of its alternatives
 * by peeking up to four tokens ahead with input.LA(k). It then calls the sub-rules for that
 * alternative and builds its return value from their results. time hands anything with a colon or
 * a twelve-hour marker to specific_time, which in turn asks twelve_hour_period for an hour offset
 * of 0 or 12. Every rule reports and recovers from recognition errors itself, so a failed parse
 * still returns the rule's default value rather than throwing.
 */
namespace Sytato.DataTypes.Date
{
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    /// <summary>
    /// Returns either a full clock time or a bare hour. The choice is made before anything is
    /// consumed, by looking at what follows the first number. Returns null when the input cannot be
    /// parsed, because the catch below reports the error and recovers, leaving value untouched.
    /// </summary>
    [Antlr.Runtime.GrammarRule("time")]
	private DatePeriodPointTimeData time()
	{
		// Stays null unless one of the two alternatives completes; callers must be ready for a
		// null time after a recognition error.
		DatePeriodPointTimeData value = null;

		DatePeriodPointTimeData specific_time17 = default(DatePeriodPointTimeData);
		long number18 = default(long);

		// DebugEnterRule here pairs with DebugExitRule in the outer finally, so the debug trace
		// stays balanced even when an exception leaves the rule.
		try { DebugEnterRule(GrammarFileName, "time");
		DebugLocation(123, 2);
		try
		{
			// Starts at alternative 2 but is always overwritten: every path through the switch
			// below either assigns it or throws.
			int alt58 = 2;
			try { DebugEnterDecision(58, decisionCanBacktrack[58]);
			// The first token must be one of 139, 202, 187 or 103, the same four tokens that begin
			// a number in the other rules here; anything else falls to the default and throws. The
			// second and sometimes third token then decide between the alternatives. For example,
			// "7" followed by end of input picks the bare number, "7:30" picks specific_time
			// because of the colon, and "7 pm" picks specific_time because the token after the
			// whitespace is a twelve-hour marker.
			switch ( input.LA(1) )
			{
			case 139:
				{
				int LA58_1 = input.LA(2);
				// End of input or token 34 right after the number means nothing time-like follows,
				// so the number stands alone as an hour.
				if ((LA58_1==EOF||LA58_1==34))
				{
					alt58 = 2;
				}
				else if ((LA58_1==COLON||LA58_1==7||LA58_1==88||LA58_1==100||LA58_1==142))
				{
					// A colon or one of the twelve-hour marker tokens (7, 88, 100, 142) directly
					// after the number means a full time follows.
					alt58 = 1;
				}
				else if ((LA58_1==WS))
				{
					// Whitespace alone cannot decide, so the rule looks one token further: a
					// marker token after the space means a time such as "7 pm", while tokens 8,
					// 34, 137, 190, 191 or 204 leave the number on its own.
					int LA58_5 = input.LA(3);
					if ((LA58_5==8||LA58_5==34||LA58_5==137||(LA58_5>=190 && LA58_5<=191)||LA58_5==204))
					{
						alt58 = 2;
					}
					else if ((LA58_5==7||LA58_5==88||LA58_5==100||LA58_5==142))
					{
						alt58 = 1;
					}
					else
					{
						// Thrown when the third token fits neither set; the catch at the end of
						// the rule turns it into a reported error and recovery instead of letting
						// it escape.
						NoViableAltException nvae = new NoViableAltException("", 58, 5, input, 3);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 58, 1, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			// Same three-token test as for token 139; only the state number in the exceptions
			// differs.
			case 202:
				{
				int LA58_2 = input.LA(2);
				if ((LA58_2==EOF||LA58_2==34))
				{
					alt58 = 2;
				}
				else if ((LA58_2==COLON||LA58_2==7||LA58_2==88||LA58_2==100||LA58_2==142))
				{
					alt58 = 1;
				}
				else if ((LA58_2==WS))
				{
					int LA58_5 = input.LA(3);
					if ((LA58_5==8||LA58_5==34||LA58_5==137||(LA58_5>=190 && LA58_5<=191)||LA58_5==204))
					{
						alt58 = 2;
					}
					else if ((LA58_5==7||LA58_5==88||LA58_5==100||LA58_5==142))
					{
						alt58 = 1;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 58, 5, input, 3);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 58, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			case 187:
				{
				int LA58_3 = input.LA(2);
				if ((LA58_3==EOF||LA58_3==34))
				{
					alt58 = 2;
				}
				else if ((LA58_3==COLON||LA58_3==7||LA58_3==88||LA58_3==100||LA58_3==142))
				{
					alt58 = 1;
				}
				else if ((LA58_3==WS))
				{
					int LA58_5 = input.LA(3);
					if ((LA58_5==8||LA58_5==34||LA58_5==137||(LA58_5>=190 && LA58_5<=191)||LA58_5==204))
					{
						alt58 = 2;
					}
					else if ((LA58_5==7||LA58_5==88||LA58_5==100||LA58_5==142))
					{
						alt58 = 1;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 58, 5, input, 3);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 58, 3, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			case 103:
				{
				int LA58_4 = input.LA(2);
				if ((LA58_4==EOF||LA58_4==34))
				{
					alt58 = 2;
				}
				else if ((LA58_4==COLON||LA58_4==7||LA58_4==88||LA58_4==100||LA58_4==142))
				{
					alt58 = 1;
				}
				else if ((LA58_4==WS))
				{
					int LA58_5 = input.LA(3);
					if ((LA58_5==8||LA58_5==34||LA58_5==137||(LA58_5>=190 && LA58_5<=191)||LA58_5==204))
					{
						alt58 = 2;
					}
					else if ((LA58_5==7||LA58_5==88||LA58_5==100||LA58_5==142))
					{
						alt58 = 1;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 58, 5, input, 3);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 58, 4, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			// Any first token that cannot start a number ends the rule with an error before
			// anything is consumed.
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 58, 0, input, 1);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}

			}
			finally { DebugExitDecision(58); }
			// Only now are tokens consumed, following the alternative chosen above.
			switch (alt58)
			{
			case 1:
				DebugEnterAlt(1);
				// DateReferenceGrammar.g:128:3: specific_time
				{
				DebugLocation(128, 3);
				// PushFollow records what may legally follow this call so Recover can
				// resynchronise after an error inside specific_time; PopFollow must run after
				// every such call to keep the follow stack balanced.
				PushFollow(Follow._specific_time_in_time1783);
				specific_time17 = specific_time();
				PopFollow();

				DebugLocation(128, 16);
				 value = specific_time17; 
				}
				break;
			case 2:
				DebugEnterAlt(2);
				// DateReferenceGrammar.g:129:5: number
				{
				DebugLocation(129, 5);
				PushFollow(Follow._number_in_time1796);
				number18 = number();
				PopFollow();

				DebugLocation(129, 12);
				 // A bare number becomes an hour with no minutes or seconds, for example "7" gives
				 // hour 7, minute null, second null. The long is cast to int without any range
				 // check.
				 value = new DatePeriodPointTimeData((int) number18, null, null); 
				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			// ReportError logs the problem and Recover skips tokens until one that may follow this
			// rule, so the caller continues with value still null.
			ReportError(re);
			Recover(input, re);
		}
		DebugLocation(131, 1);
		} finally { DebugExitRule(GrammarFileName, "time"); }
		// Returns null after a recognition error, otherwise the time built by the chosen
		// alternative.
		return value;

	}

    /// <summary>
    /// Parses a time in one of three shapes: an hour with a required twelve-hour marker,
    /// hour:minute with an optional marker, or hour:minute:second with an optional marker. The hour
    /// is shifted by the marker's offset. Alternatives 2 and 3 turn an hour of 12 into 0 only when
    /// a marker is present, so "12:30" keeps hour 12 while "12:30 am" gives hour 0. After a
    /// recognition error the method returns null.
    /// </summary>
    [Antlr.Runtime.GrammarRule("specific_time")]
	private DatePeriodPointTimeData specific_time()
	{
		DatePeriodPointTimeData value = null;

		// h, m and sec hold the raw number results; s is the twelve-hour offset and stays 0 when
		// no marker is parsed.
		long h = default(long);
		int s = default(int);
		long m = default(long);
		long sec = default(long);

		try { DebugEnterRule(GrammarFileName, "specific_time");
		DebugLocation(133, 2);
		try
		{
			// The three alternatives all start with a number, so up to four tokens of lookahead
			// are needed to tell them apart.
			int alt64 = 3;
			try { DebugEnterDecision(64, decisionCanBacktrack[64]);
			switch ( input.LA(1) )
			{
			case 139:
				{
				// A marker token or whitespace straight after the first number can only be the
				// "number WS? marker" form.
				switch ( input.LA(2) )
				{
				case 7:
				case 88:
				case 100:
				case 142:
				case WS:
					{
					alt64 = 1;
					}
					break;
				// After a colon the third token must again start a number, and the fourth token
				// decides: another colon means hour:minute:second, while end of input, token 34,
				// whitespace or a marker token means hour:minute.
				case COLON:
					{
					switch ( input.LA(3) )
					{
					case 139:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							// For example "7:30" followed by end of input, or "7:30pm", chooses
							// hour:minute.
							alt64 = 2;
							}
							break;
						case COLON:
							{
							// For example "7:30:15" has a second colon at the fourth token and
							// chooses hour:minute:second.
							alt64 = 3;
							}
							break;
						default:
							{
								// The state number passed here (7 to 10) records which third token
								// was seen, so the reported error tells the cases apart.
								NoViableAltException nvae = new NoViableAltException("", 64, 7, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 202:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 8, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 187:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 9, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 103:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 10, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					default:
						{
							NoViableAltException nvae = new NoViableAltException("", 64, 6, input, 3);

							DebugRecognitionException(nvae);
							throw nvae;
						}
					}

					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 64, 1, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			// Identical decision for a first token of 202; only the state number in the
			// second-token exception differs.
			case 202:
				{
				switch ( input.LA(2) )
				{
				case 7:
				case 88:
				case 100:
				case 142:
				case WS:
					{
					alt64 = 1;
					}
					break;
				case COLON:
					{
					switch ( input.LA(3) )
					{
					case 139:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 7, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 202:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 8, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 187:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 9, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 103:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 10, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					default:
						{
							NoViableAltException nvae = new NoViableAltException("", 64, 6, input, 3);

							DebugRecognitionException(nvae);
							throw nvae;
						}
					}

					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 64, 2, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			case 187:
				{
				switch ( input.LA(2) )
				{
				case 7:
				case 88:
				case 100:
				case 142:
				case WS:
					{
					alt64 = 1;
					}
					break;
				case COLON:
					{
					switch ( input.LA(3) )
					{
					case 139:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 7, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 202:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 8, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 187:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 9, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 103:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 10, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					default:
						{
							NoViableAltException nvae = new NoViableAltException("", 64, 6, input, 3);

							DebugRecognitionException(nvae);
							throw nvae;
						}
					}

					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 64, 3, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			case 103:
				{
				switch ( input.LA(2) )
				{
				case 7:
				case 88:
				case 100:
				case 142:
				case WS:
					{
					alt64 = 1;
					}
					break;
				case COLON:
					{
					switch ( input.LA(3) )
					{
					case 139:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 7, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 202:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 8, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 187:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 9, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					case 103:
						{
						switch ( input.LA(4) )
						{
						case EOF:
						case 7:
						case 34:
						case 88:
						case 100:
						case 142:
						case WS:
							{
							alt64 = 2;
							}
							break;
						case COLON:
							{
							alt64 = 3;
							}
							break;
						default:
							{
								NoViableAltException nvae = new NoViableAltException("", 64, 10, input, 4);

								DebugRecognitionException(nvae);
								throw nvae;
							}
						}

						}
						break;
					default:
						{
							NoViableAltException nvae = new NoViableAltException("", 64, 6, input, 3);

							DebugRecognitionException(nvae);
							throw nvae;
						}
					}

					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 64, 4, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			// A first token that cannot begin a number gives no viable alternative, which is
			// caught and recovered from below.
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 64, 0, input, 1);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}

			}
			finally { DebugExitDecision(64); }
			switch (alt64)
			{
			case 1:
				DebugEnterAlt(1);
				// DateReferenceGrammar.g:133:7: number WS? twelve_hour_period
				{
				DebugLocation(133, 7);
				PushFollow(Follow._number_in_specific_time1819);
				h = number();
				PopFollow();

				DebugLocation(133, 14);
				// DateReferenceGrammar.g:133:14: ( WS )?
				int alt59 = 2;
				try { DebugEnterSubRule(59);
				try { DebugEnterDecision(59, decisionCanBacktrack[59]);
				int LA59_1 = input.LA(1);

				if ((LA59_1==WS))
				{
					alt59 = 1;
				}
				} finally { DebugExitDecision(59); }
				switch (alt59)
				{
				case 1:
					DebugEnterAlt(1);
					// DateReferenceGrammar.g:0:0: WS
					{
					DebugLocation(133, 14);
					Match(input, WS, Follow._WS_in_specific_time1821); 

					}
					break;

				}
				} finally { DebugExitSubRule(59); }

				DebugLocation(133, 18);
				PushFollow(Follow._twelve_hour_period_in_specific_time1828);
				// The marker is required in this alternative; its result is 0 or 12 and is added
				// to the hour on the next line.
				s = twelve_hour_period();
				PopFollow();

				DebugLocation(133, 41);
				 // The hour is the number plus the period offset, for example 7 + 12 = 19 for "7
				 // pm", with 12 counted as 0. Neither value is range-checked here.
				 value = new DatePeriodPointTimeData(((int) h == 12 ? 0 : (int) h) + s, null, null); 
				}
				break;
			case 2:
				DebugEnterAlt(2);
				// DateReferenceGrammar.g:134:7: number COLON number ( WS? twelve_hour_period )?
				{
				DebugLocation(134, 7);
				PushFollow(Follow._number_in_specific_time1841);
				h = number();
				PopFollow();

				DebugLocation(134, 14);
				// Match throws a recognition error if the token is not a colon, which the catch at
				// the end of the rule handles.
				Match(input,COLON,Follow._COLON_in_specific_time1843); 
				DebugLocation(134, 20);
				PushFollow(Follow._number_in_specific_time1849);
				m = number();
				PopFollow();

				// ( WS? twelve_hour_period )?
				int alt61 = 2;
				try { DebugEnterSubRule(61);
				try { DebugEnterDecision(61, decisionCanBacktrack[61]);
				int LA61_1 = input.LA(1);

				if ((LA61_1==WS))
				{
					int LA61_2 = input.LA(2);

					if ((LA61_2==7||LA61_2==88||LA61_2==100||LA61_2==142))
					{
						alt61 = 1;
					}
				}
				else if ((LA61_1==7||LA61_1==88||LA61_1==100||LA61_1==142))
				{
					alt61 = 1;
				}
				} finally { DebugExitDecision(61); }
				switch (alt61)
				{
				case 1:
					DebugEnterAlt(1);
					{
					DebugLocation(134, 27);
					// DateReferenceGrammar.g:134:27: ( WS )?
					int alt60 = 2;
					try { DebugEnterSubRule(60);
					try { DebugEnterDecision(60, decisionCanBacktrack[60]);
					int LA60_1 = input.LA(1);

					if ((LA60_1==WS))
					{
						alt60 = 1;
					}
					} finally { DebugExitDecision(60); }
					switch (alt60)
					{
					case 1:
						DebugEnterAlt(1);
						// DateReferenceGrammar.g:0:0: WS
						{
						DebugLocation(134, 27);
						Match(input, WS, Follow._WS_in_specific_time1852); 

						}
						break;

					}
					} finally { DebugExitSubRule(60); }

					DebugLocation(134, 31);
					PushFollow(Follow._twelve_hour_period_in_specific_time1859);
					s = twelve_hour_period();
					PopFollow();
					// The 12 to 0 reset happens only when a marker is parsed. "12:30 pm" gives 0 +
					// 12 = 12 and "12:30 am" gives 0, while a plain "12:30" keeps 12 with s still
					// 0.
					if (h == 12) h = 0;

					}
					break;

				}
				} finally { DebugExitSubRule(61); }

				DebugLocation(134, 54);
				 // For example "7:30 pm" gives hour 19, minute 30, no seconds; "7:30" gives hour
				 // 7, minute 30.
				 value = new DatePeriodPointTimeData((int) h + s, (int) m, null); 
				}
				break;
			case 3:
				DebugEnterAlt(3);
				// DateReferenceGrammar.g:135:7: number COLON number COLON number ( WS? twelve_hour_period )?
				{
				DebugLocation(135, 7);
				PushFollow(Follow._number_in_specific_time1874);
				h = number();
				PopFollow();

				DebugLocation(135, 14);
				Match(input,COLON,Follow._COLON_in_specific_time1876); 
				DebugLocation(135, 20);
				PushFollow(Follow._number_in_specific_time1882);
				m = number();
				PopFollow();

				DebugLocation(135, 27);
				Match(input,COLON,Follow._COLON_in_specific_time1884); 
				DebugLocation(135, 33);
				PushFollow(Follow._number_in_specific_time1890);
				// Seconds follow the second colon and, like the hour and minute, are not
				// range-checked.
				sec = number();
				PopFollow();

				// ( WS? twelve_hour_period )?
				int alt63 = 2;
				try { DebugEnterSubRule(63);
				// Same rule as for hour:minute: whitespace is consumed only when a marker token
				// follows it.
				try { DebugEnterDecision(63, decisionCanBacktrack[63]);
				int LA63_1 = input.LA(1);

				if ((LA63_1==WS))
				{
					int LA63_2 = input.LA(2);

					if ((LA63_2==7||LA63_2==88||LA63_2==100||LA63_2==142))
					{
						alt63 = 1;
					}
				}
				else if ((LA63_1==7||LA63_1==88||LA63_1==100||LA63_1==142))
				{
					alt63 = 1;
				}
				} finally { DebugExitDecision(63); }
				switch (alt63)
				{
				case 1:
					DebugEnterAlt(1);
					{
					DebugLocation(135, 40);
					// DateReferenceGrammar.g:135:40: ( WS )?
					int alt62 = 2;
					try { DebugEnterSubRule(62);
					try { DebugEnterDecision(62, decisionCanBacktrack[62]);
					int LA62_1 = input.LA(1);

					if ((LA62_1==WS))
					{
						alt62 = 1;
					}
					} finally { DebugExitDecision(62); }
					switch (alt62)
					{
					case 1:
						DebugEnterAlt(1);
						// DateReferenceGrammar.g:0:0: WS
						{
						DebugLocation(135, 40);
						Match(input, WS, Follow._WS_in_specific_time1893); 

						}
						break;

					}
					} finally { DebugExitSubRule(62); }

					DebugLocation(135, 44);
					PushFollow(Follow._twelve_hour_period_in_specific_time1900);
					s = twelve_hour_period();
					PopFollow();
					// Same reset as in hour:minute, applied only when a marker was parsed.
					if (h == 12) h = 0;

					}
					break;

				}
				} finally { DebugExitSubRule(63); }

				DebugLocation(135, 67);
				 // For example "11:05:09 pm" gives hour 23, minute 5, second 9.
				 value = new DatePeriodPointTimeData((int) h + s, (int) m, (int) sec); 
				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		DebugLocation(138, 1);
		} finally { DebugExitRule(GrammarFileName, "specific_time"); }
		return value;

	}

    /// <summary>
    /// Converts a twelve-hour marker into an hour offset: 0 for the am form and 12 for the pm form.
    /// The caller adds the offset to the hour it has already parsed. After a recognition error it
    /// returns 0, the same as am.
    /// </summary>
    [Antlr.Runtime.GrammarRule("twelve_hour_period")]
	private int twelve_hour_period()
	{
		int value = 0;

		try { DebugEnterRule(GrammarFileName, "twelve_hour_period");
		DebugLocation(140, 2);
		try
		{
			int alt65 = 2;
			try { DebugEnterDecision(65, decisionCanBacktrack[65]);
			// Tokens 7 and 88 lead to am, tokens 100 and 142 lead to pm; any other token throws
			// and is recovered from below.
			switch ( input.LA(1) )
			{
			case 7:
			case 88:
				{
				alt65 = 1;
				}
				break;
			case 100:
			case 142:
				{
				alt65 = 2;
				}
				break;
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 65, 0, input, 1);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}

			}
			finally { DebugExitDecision(65); }
			switch (alt65)
			{
			case 1:
				DebugEnterAlt(1);
				// DateReferenceGrammar.g:141:2: am
				{
				DebugLocation(141, 2);
				PushFollow(Follow._am_in_twelve_hour_period1922);
				am();
				PopFollow();

				DebugLocation(141, 5);
				 // am adds nothing, so "7 am" keeps hour 7.
				 value = 0; 
				}
				break;
			case 2:
				DebugEnterAlt(2);
				// DateReferenceGrammar.g:143:2: pm
				{
				DebugLocation(143, 2);
				PushFollow(Follow._pm_in_twelve_hour_period1929);
				pm();
				PopFollow();

				DebugLocation(143, 5);
				 // pm adds twelve, so "7 pm" becomes 19 in specific_time.
				 value = 12; 
				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			// After recovery value is still 0, so a failed marker quietly behaves like am.
			ReportError(re);
			Recover(input, re);
		}
		DebugLocation(146, 1);
		} finally { DebugExitRule(GrammarFileName, "twelve_hour_period"); }
		return value;

	}

    /// <summary>
    /// Reads a day of the month as either a plain number or an ordinal, and returns it as an int
    /// with no check that it is a valid day. After a recognition error it returns 0.
    /// </summary>
    [Antlr.Runtime.GrammarRule("day_of_month")]
	private int day_of_month()
	{
		int value = 0;

		long num = default(long);
		long ord = default(long);

		try { DebugEnterRule(GrammarFileName, "day_of_month");
		DebugLocation(148, 2);
		try
		{
			int alt66 = 2;
			try { DebugEnterDecision(66, decisionCanBacktrack[66]);
			// A number-start token can begin either form, so the second token decides. Tokens that
			// cannot begin a number go straight to the ordinal alternative.
			switch ( input.LA(1) )
			{
			case 139:
				{
				switch ( input.LA(2) )
				{
				// Tokens 33, 34, 166 or whitespace after the first token mean a plain number such
				// as "5".
				case 33:
				case 34:
				case 166:
				case WS:
					{
					alt66 = 1;
					}
					break;
				// Tokens 120, 144, 169 or 176 after the first token mean the number is part of an
				// ordinal, so ordinal parses both tokens together.
				case 120:
				case 144:
				case 169:
				case 176:
					{
					alt66 = 2;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 66, 1, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			case 202:
				{
				switch ( input.LA(2) )
				{
				case 33:
				case 34:
				case 166:
				case WS:
					{
					alt66 = 1;
					}
					break;
				case 120:
				case 144:
				case 169:
				case 176:
					{
					alt66 = 2;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 66, 2, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			case 187:
				{
				switch ( input.LA(2) )
				{
				case 33:
				case 34:
				case 166:
				case WS:
					{
					alt66 = 1;
					}
					break;
				case 120:
				case 144:
				case 169:
				case 176:
					{
					alt66 = 2;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 66, 3, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			case 103:
				{
				switch ( input.LA(2) )
				{
				case 33:
				case 34:
				case 166:
				case WS:
					{
					alt66 = 1;
					}
					break;
				case 120:
				case 144:
				case 169:
				case 176:
					{
					alt66 = 2;
					}
					break;
				default:
					{
						NoViableAltException nvae = new NoViableAltException("", 66, 4, input, 2);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}

				}
				break;
			// These first tokens can only begin an ordinal, so no second token is needed.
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
			case 104:
			case 124:
			case 126:
			case 127:
			case 128:
			case 129:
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
			case 178:
			case 180:
			case 182:
			case 183:
			case 196:
			case 199:
			case 200:
				{
				alt66 = 2;
				}
				break;
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 66, 0, input, 1);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}

			}
			finally { DebugExitDecision(66); }
			switch (alt66)
			{
			case 1:
				DebugEnterAlt(1);
				// DateReferenceGrammar.g:149:2: num= number
				{
				DebugLocation(149, 5);
				PushFollow(Follow._number_in_day_of_month1948);
				num = number();
				PopFollow();

				DebugLocation(149, 12);
				 // The long from number is cast to int as is; for example "31" gives 31 and "99"
				 // also passes through unchanged.
				 value = (int) num; 
				}
				break;
			case 2:
				DebugEnterAlt(2);
				// DateReferenceGrammar.g:150:2: ord= ordinal
				{
				DebugLocation(150, 6);
				PushFollow(Follow._ordinal_in_day_of_month1959);
				ord = ordinal();
				PopFollow();

				DebugLocation(150, 14);
				 // The ordinal result is used directly as the day, cast from long to int the same
				 // way as the plain number.
				 value = (int) ord; 
				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			ReportError(re);
			Recover(input, re);
		}
		DebugLocation(153, 1);
		} finally { DebugExitRule(GrammarFileName, "day_of_month"); }
		return value;

	}

    /// <summary>
    /// Chooses between a modifier written directly against what follows and one that must be
    /// separated from it by whitespace, and returns the modifier from the matching sub-rule. The
    /// spaced form also consumes its trailing whitespace, so the caller always resumes at the next
    /// word. After a recognition error it returns DateReferenceModifier.None.
    /// </summary>
    [Antlr.Runtime.GrammarRule("modifier_prefix")]
	private DateReferenceModifier modifier_prefix()
	{
		DateReferenceModifier value = DateReferenceModifier.None;

		DateReferenceModifier adjacent_modifier33 = default(DateReferenceModifier);
		DateReferenceModifier spaced_modifier34 = default(DateReferenceModifier);

		try { DebugEnterRule(GrammarFileName, "modifier_prefix");
		DebugLocation(155, 2);
		try
		{
			int alt67 = 2;
			try { DebugEnterDecision(67, decisionCanBacktrack[67]);
			// Most first tokens settle the choice at once, but tokens 177 and 108 need up to four
			// tokens of lookahead.
			switch ( input.LA(1) )
			{
			// Token 177 must be followed by whitespace. If token 108 comes next, the fourth token
			// decides as in the 108 case below; tokens 21, 31, 39, 49, 83, 84 or 109 in third
			// place mean the spaced form.
			case 177:
				{
				int LA67_1 = input.LA(2);
				if ((LA67_1==WS))
				{
					int LA67_4 = input.LA(3);
					if ((LA67_4==108))
					{
						int LA67_9 = input.LA(4);
						// Token 34 right after 108 selects the adjacent form, whitespace selects
						// the spaced form.
						if ((LA67_9==34))
						{
							alt67 = 1;
						}
						else if ((LA67_9==WS))
						{
							alt67 = 2;
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 67, 2, input, 4);

							DebugRecognitionException(nvae);
							throw nvae;
						}
					}
					else if ((LA67_4==21||LA67_4==31||LA67_4==39||LA67_4==49||LA67_4==83||LA67_4==84||LA67_4==109))
					{
						alt67 = 2;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 67, 4, input, 3);

						DebugRecognitionException(nvae);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 67, 1, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			// Token 108 first: token 34 next means the adjacent form, whitespace next means the
			// spaced form, anything else throws.
			case 108:
				{
				int LA67_2 = input.LA(2);
				if ((LA67_2==34))
				{
					alt67 = 1;
				}
				else if ((LA67_2==WS))
				{
					alt67 = 2;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 67, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
				}
				break;
			// These first tokens only ever begin the spaced form.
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
			case 109:
			case 121:
			case 192:
			case 193:
			case 205:
				{
				alt67 = 2;
				}
				break;
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 67, 0, input, 1);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}

			}
			finally { DebugExitDecision(67); }
			switch (alt67)
			{
			case 1:
				DebugEnterAlt(1);
				// DateReferenceGrammar.g:156:4: adjacent_modifier
				{
				DebugLocation(156, 4);
				PushFollow(Follow._adjacent_modifier_in_modifier_prefix1980);
				adjacent_modifier33 = adjacent_modifier();
				PopFollow();

				DebugLocation(156, 22);
				 // The adjacent modifier's result is returned without consuming anything further.
				 value = adjacent_modifier33; 
				}
				break;
			case 2:
				DebugEnterAlt(2);
				// DateReferenceGrammar.g:157:4: spaced_modifier WS
				{
				DebugLocation(157, 4);
				PushFollow(Follow._spaced_modifier_in_modifier_prefix1991);
				spaced_modifier34 = spaced_modifier();
				PopFollow();

				DebugLocation(157, 20);
				// The whitespace after a spaced modifier is required; if it is missing Match
				// throws and the rule recovers with value still None.
				Match(input,WS,Follow._WS_in_modifier_prefix1993); 
				DebugLocation(157, 23);
				 value = spaced_modifier34; 
				}
				break;

			}
		}
		catch (RecognitionException re)
		{
			// After recovery value is still DateReferenceModifier.None, so callers cannot tell a
			// failed prefix from the absence of one.
			ReportError(re);
			Recover(input, re);
		}
		DebugLocation(159, 1);
		} finally { DebugExitRule(GrammarFileName, "modifier_prefix"); }
		return value;

	}
}
}
