/*
 * Parses a season expression into a DatePeriodPointSeasonData, either a plain season or a season
 * followed by whitespace and a parenthesised SOUTHERNHEMISPHERE marker. Parsing runs in two
 * phases. First a nested lookahead block peeks at up to four tokens with input.LA without
 * consuming any, and sets alt71 to 1 or 2, or throws NoViableAltException. Then the switch
 * consumes the chosen alternative through basic_season and Match, builds the result with a
 * matching DateReferenceHint, and raises the score of the entry on top of date_stack. Any
 * RecognitionException from either phase is reported and recovered from inside the method, and
 * null is returned.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {

		internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
		{
			/// <summary>
			/// Rule method for "season". It returns the parsed season data, or null when prediction
			/// or matching fails. Callers must be ready for null, because errors are caught here
			/// and never reach them as a RecognitionException.
			/// </summary>
			[Antlr.Runtime.GrammarRule("season")]
			private DatePeriodPointSeasonData season()
			{
				// Stays null unless one alternative runs to its assignment. An exception before
				// that point, including one thrown by the prediction, leaves null as the return
				// value.
				DatePeriodPointSeasonData seasonData = null;
				try
				{
					// The catch of this try covers both the prediction block and the switch. A
					// NoViableAltException from lookahead and a mismatch while consuming tokens
					// are handled the same way.
					try
					{
						// basic_season | basic_season WS LEFT_PAREN SOUTHERNHEMISPHERE RIGHT_PAREN
						int alt71 = 2;
						// The prediction only reads tokens via input.LA(n) and never consumes
						// them. The input position is therefore unchanged when the switch starts.
						// Each path through this block either assigns alt71 or throws, so the
						// initial value of 2 never decides the outcome on its own.
						try
						{
							// Only four first tokens are accepted: types 120, 103, 104 and 36.
							// Each of the four branches below has the same shape and tests the
							// same token sets. The branches differ only in the state numbers they
							// pass to NoViableAltException.
							int LA71_0 = input.LA(1);
							// Branch for first token 120. The three sibling branches for 103, 104
							// and 36 repeat this logic exactly.
							if ((LA71_0 == 120))
							{
								// The second token either continues the season phrase with one of
								// twelve token types (125, 127, 129, 128, 130, 123, 124, 126, 73,
								// 63, 69, 72), or is WS directly. In the first case the decision
								// falls at LA(4). In the WS case it falls at LA(3).
								int LA71_1 = input.LA(2);
								// 125, 127 and 129 share one branch because they lead to identical
								// checks. The other nine continuation types get a branch each.
								if ((LA71_1 == 125) || (LA71_1 == 127) || (LA71_1 == 129))
								{
									// After a continuation token, WS is required at the third
									// position. Anything else throws with depth 3 and the branch's
									// own state number (5 here). A season phrase that is not
									// followed by whitespace is therefore never predicted.
									int LA71_5 = input.LA(3);
									if ((LA71_5 == WS))
									{
										// The fourth token alone picks the alternative. The one
										// before it was WS, so this is the first token after the
										// separating whitespace.
										int LA71_46 = input.LA(4);
										// A left parenthesis selects the southern-hemisphere
										// alternative. Only LEFT_PAREN is checked here;
										// SOUTHERNHEMISPHERE and RIGHT_PAREN are checked only
										// later, by Match in case 2.
										if ((LA71_46 == LEFT_PAREN))
										{
											// Worked example: tokens 120, 125, WS, LEFT_PAREN take
											// branches 21, 24 and 27, reach this line with LA(4) =
											// LEFT_PAREN, and choose alternative 2.
											alt71 = 2;
										}
										else if (((LA71_46 == 25) || (LA71_46 >= 30 && LA71_46 <= 31) || (LA71_46 == 75) || (LA71_46 == 89) || (LA71_46 == 91) || (LA71_46 >= 107 && LA71_46 <= 108) || (LA71_46 == 114) || (LA71_46 == 122)))
										{
											// Alternative 1 is chosen only when the token after
											// the whitespace is one of 25, 30, 31, 75, 89, 91,
											// 107, 108, 114 or 122. Every LA(3)/LA(4) decision
											// point in this method uses this same set.
											alt71 = 1;
										}
										else
										{
											// All failures at the final decision token use state
											// 15, whichever branch led here. The last argument is
											// the lookahead depth being examined: 4 here.
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											// Thrown inside the inner try. Handling happens in the
											// RecognitionException catch further down, which
											// reports it, recovers, and returns null.
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 5, input, 3);
								}
								else if ((LA71_1 == 128))
								{
									// Second token 128 follows the same WS-then-decide pattern as
									// the branch above. It reports state 6 if WS is missing at
									// position 3.
									int LA71_6 = input.LA(3);
									if ((LA71_6 == WS))
									{
										int LA71_47 = input.LA(4);
										if ((LA71_47 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_47 == 25) || (LA71_47 >= 30 && LA71_47 <= 31) || (LA71_47 == 75) || (LA71_47 == 89) || (LA71_47 == 91) || (LA71_47 >= 107 && LA71_47 <= 108) || (LA71_47 == 114) || (LA71_47 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 6, input, 3);
								}
								else if ((LA71_1 == 130))
								{
									// Second token 130: the same pattern, with state 7 when the
									// third token is not WS.
									int LA71_7 = input.LA(3);
									if ((LA71_7 == WS))
									{
										int LA71_48 = input.LA(4);
										if ((LA71_48 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_48 == 25) || (LA71_48 >= 30 && LA71_48 <= 31) || (LA71_48 == 75) || (LA71_48 == 89) || (LA71_48 == 91) || (LA71_48 >= 107 && LA71_48 <= 108) || (LA71_48 == 114) || (LA71_48 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 7, input, 3);
								}
								else if ((LA71_1 == 123))
								{
									// Second token 123: the same pattern, with state 8 on a
									// missing WS.
									int LA71_8 = input.LA(3);
									if ((LA71_8 == WS))
									{
										int LA71_49 = input.LA(4);
										if ((LA71_49 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_49 == 25) || (LA71_49 >= 30 && LA71_49 <= 31) || (LA71_49 == 75) || (LA71_49 == 89) || (LA71_49 == 91) || (LA71_49 >= 107 && LA71_49 <= 108) || (LA71_49 == 114) || (LA71_49 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 8, input, 3);
								}
								else if ((LA71_1 == 124))
								{
									// Second token 124: the same pattern, with state 9 on a
									// missing WS.
									int LA71_9 = input.LA(3);
									if ((LA71_9 == WS))
									{
										int LA71_50 = input.LA(4);
										if ((LA71_50 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_50 == 25) || (LA71_50 >= 30 && LA71_50 <= 31) || (LA71_50 == 75) || (LA71_50 == 89) || (LA71_50 == 91) || (LA71_50 >= 107 && LA71_50 <= 108) || (LA71_50 == 114) || (LA71_50 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 9, input, 3);
								}
								else if ((LA71_1 == 126))
								{
									// Second token 126: the same pattern, with state 10 on a
									// missing WS.
									int LA71_10 = input.LA(3);
									if ((LA71_10 == WS))
									{
										int LA71_51 = input.LA(4);
										if ((LA71_51 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_51 == 25) || (LA71_51 >= 30 && LA71_51 <= 31) || (LA71_51 == 75) || (LA71_51 == 89) || (LA71_51 == 91) || (LA71_51 >= 107 && LA71_51 <= 108) || (LA71_51 == 114) || (LA71_51 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 10, input, 3);
								}
								else if ((LA71_1 == 73))
								{
									// Second token 73: the same pattern, with state 11 on a
									// missing WS.
									int LA71_11 = input.LA(3);
									if ((LA71_11 == WS))
									{
										int LA71_52 = input.LA(4);
										if ((LA71_52 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_52 == 25) || (LA71_52 >= 30 && LA71_52 <= 31) || (LA71_52 == 75) || (LA71_52 == 89) || (LA71_52 == 91) || (LA71_52 >= 107 && LA71_52 <= 108) || (LA71_52 == 114) || (LA71_52 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 11, input, 3);
								}
								else if ((LA71_1 == 63))
								{
									// Second token 63: the same pattern, with state 12 on a
									// missing WS.
									int LA71_12 = input.LA(3);
									if ((LA71_12 == WS))
									{
										int LA71_53 = input.LA(4);
										if ((LA71_53 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_53 == 25) || (LA71_53 >= 30 && LA71_53 <= 31) || (LA71_53 == 75) || (LA71_53 == 89) || (LA71_53 == 91) || (LA71_53 >= 107 && LA71_53 <= 108) || (LA71_53 == 114) || (LA71_53 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 12, input, 3);
								}
								else if ((LA71_1 == 69))
								{
									// Second token 69: the same pattern, with state 13 on a
									// missing WS.
									int LA71_13 = input.LA(3);
									if ((LA71_13 == WS))
									{
										int LA71_54 = input.LA(4);
										if ((LA71_54 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_54 == 25) || (LA71_54 >= 30 && LA71_54 <= 31) || (LA71_54 == 75) || (LA71_54 == 89) || (LA71_54 == 91) || (LA71_54 >= 107 && LA71_54 <= 108) || (LA71_54 == 114) || (LA71_54 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 13, input, 3);
								}
								else if ((LA71_1 == 72))
								{
									// Second token 72: the same pattern, with state 14 on a
									// missing WS.
									int LA71_14 = input.LA(3);
									if ((LA71_14 == WS))
									{
										int LA71_55 = input.LA(4);
										if ((LA71_55 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_55 == 25) || (LA71_55 >= 30 && LA71_55 <= 31) || (LA71_55 == 75) || (LA71_55 == 89) || (LA71_55 == 91) || (LA71_55 >= 107 && LA71_55 <= 108) || (LA71_55 == 114) || (LA71_55 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 14, input, 3);
								}
								else if ((LA71_1 == WS))
								{
									// The WS arrives directly after the first token, so the
									// decision moves one position earlier, to LA(3). Example:
									// tokens 120, WS, 114 select alternative 1. Tokens 120, WS,
									// LEFT_PAREN select alternative 2.
									int LA71_86 = input.LA(3);
									if ((LA71_86 == LEFT_PAREN))
									{
										alt71 = 2;
									}
									else if (((LA71_86 == 25) || (LA71_86 >= 30 && LA71_86 <= 31) || (LA71_86 == 75) || (LA71_86 == 89) || (LA71_86 == 91) || (LA71_86 >= 107 && LA71_86 <= 108) || (LA71_86 == 114) || (LA71_86 == 122)))
									{
										alt71 = 1;
									}
									else
									{
										// Same shared state 15 as the depth-4 failures, but with
										// depth 3, because the decision token here is the third
										// one.
										NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 3);
										throw nvae;
									}
								}
								else
								{
									// The second token is neither a continuation type nor WS. This
									// throws with depth 2 and state 1. The 103, 104 and 36
									// branches use states 2, 3 and 4 for the same failure, so the
									// state shows which first token was seen.
									NoViableAltException nvae = new NoViableAltException("", 71, 1, input, 2);
									throw nvae;
								}
							}
							else if ((LA71_0 == 103))
							{
								// Branch for first token 103, a copy of the 120 branch. Its
								// missing-WS states run from 16 to 25 instead of 5 to 14.
								int LA71_2 = input.LA(2);
								if ((LA71_2 == 125) || (LA71_2 == 127) || (LA71_2 == 129))
								{
									// Continuation types 125, 127 and 129 after 103. WS must
									// follow at position 3, otherwise state 16 is reported.
									int LA71_16 = input.LA(3);
									if ((LA71_16 == WS))
									{
										int LA71_56 = input.LA(4);
										if ((LA71_56 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_56 == 25) || (LA71_56 >= 30 && LA71_56 <= 31) || (LA71_56 == 75) || (LA71_56 == 89) || (LA71_56 == 91) || (LA71_56 >= 107 && LA71_56 <= 108) || (LA71_56 == 114) || (LA71_56 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 16, input, 3);
								}
								else if ((LA71_2 == 128))
								{
									int LA71_17 = input.LA(3);
									if ((LA71_17 == WS))
									{
										int LA71_57 = input.LA(4);
										if ((LA71_57 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_57 == 25) || (LA71_57 >= 30 && LA71_57 <= 31) || (LA71_57 == 75) || (LA71_57 == 89) || (LA71_57 == 91) || (LA71_57 >= 107 && LA71_57 <= 108) || (LA71_57 == 114) || (LA71_57 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 17, input, 3);
								}
								else if ((LA71_2 == 130))
								{
									int LA71_18 = input.LA(3);
									if ((LA71_18 == WS))
									{
										int LA71_58 = input.LA(4);
										if ((LA71_58 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_58 == 25) || (LA71_58 >= 30 && LA71_58 <= 31) || (LA71_58 == 75) || (LA71_58 == 89) || (LA71_58 == 91) || (LA71_58 >= 107 && LA71_58 <= 108) || (LA71_58 == 114) || (LA71_58 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 18, input, 3);
								}
								else if ((LA71_2 == 123))
								{
									int LA71_19 = input.LA(3);
									if ((LA71_19 == WS))
									{
										int LA71_59 = input.LA(4);
										if ((LA71_59 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_59 == 25) || (LA71_59 >= 30 && LA71_59 <= 31) || (LA71_59 == 75) || (LA71_59 == 89) || (LA71_59 == 91) || (LA71_59 >= 107 && LA71_59 <= 108) || (LA71_59 == 114) || (LA71_59 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 19, input, 3);
								}
								else if ((LA71_2 == 124))
								{
									int LA71_20 = input.LA(3);
									if ((LA71_20 == WS))
									{
										int LA71_60 = input.LA(4);
										if ((LA71_60 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_60 == 25) || (LA71_60 >= 30 && LA71_60 <= 31) || (LA71_60 == 75) || (LA71_60 == 89) || (LA71_60 == 91) || (LA71_60 >= 107 && LA71_60 <= 108) || (LA71_60 == 114) || (LA71_60 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 20, input, 3);
								}
								else if ((LA71_2 == 126))
								{
									int LA71_21 = input.LA(3);
									if ((LA71_21 == WS))
									{
										int LA71_61 = input.LA(4);
										if ((LA71_61 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_61 == 25) || (LA71_61 >= 30 && LA71_61 <= 31) || (LA71_61 == 75) || (LA71_61 == 89) || (LA71_61 == 91) || (LA71_61 >= 107 && LA71_61 <= 108) || (LA71_61 == 114) || (LA71_61 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 21, input, 3);
								}
								else if ((LA71_2 == 73))
								{
									int LA71_22 = input.LA(3);
									if ((LA71_22 == WS))
									{
										int LA71_62 = input.LA(4);
										if ((LA71_62 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_62 == 25) || (LA71_62 >= 30 && LA71_62 <= 31) || (LA71_62 == 75) || (LA71_62 == 89) || (LA71_62 == 91) || (LA71_62 >= 107 && LA71_62 <= 108) || (LA71_62 == 114) || (LA71_62 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 22, input, 3);
								}
								else if ((LA71_2 == 63))
								{
									int LA71_23 = input.LA(3);
									if ((LA71_23 == WS))
									{
										int LA71_63 = input.LA(4);
										if ((LA71_63 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_63 == 25) || (LA71_63 >= 30 && LA71_63 <= 31) || (LA71_63 == 75) || (LA71_63 == 89) || (LA71_63 == 91) || (LA71_63 >= 107 && LA71_63 <= 108) || (LA71_63 == 114) || (LA71_63 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 23, input, 3);
								}
								else if ((LA71_2 == 69))
								{
									int LA71_24 = input.LA(3);
									if ((LA71_24 == WS))
									{
										int LA71_64 = input.LA(4);
										if ((LA71_64 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_64 == 25) || (LA71_64 >= 30 && LA71_64 <= 31) || (LA71_64 == 75) || (LA71_64 == 89) || (LA71_64 == 91) || (LA71_64 >= 107 && LA71_64 <= 108) || (LA71_64 == 114) || (LA71_64 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 24, input, 3);
								}
								else if ((LA71_2 == 72))
								{
									int LA71_25 = input.LA(3);
									if ((LA71_25 == WS))
									{
										int LA71_65 = input.LA(4);
										if ((LA71_65 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_65 == 25) || (LA71_65 >= 30 && LA71_65 <= 31) || (LA71_65 == 75) || (LA71_65 == 89) || (LA71_65 == 91) || (LA71_65 >= 107 && LA71_65 <= 108) || (LA71_65 == 114) || (LA71_65 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 25, input, 3);
								}
								else if ((LA71_2 == WS))
								{
									// Example: tokens 103, WS, LEFT_PAREN read LA(3) = LEFT_PAREN
									// here and choose alternative 2. Case 2 must then still find
									// SOUTHERNHEMISPHERE and RIGHT_PAREN after the parenthesis.
									int LA71_87 = input.LA(3);
									if ((LA71_87 == LEFT_PAREN))
									{
										alt71 = 2;
									}
									else if (((LA71_87 == 25) || (LA71_87 >= 30 && LA71_87 <= 31) || (LA71_87 == 75) || (LA71_87 == 89) || (LA71_87 == 91) || (LA71_87 >= 107 && LA71_87 <= 108) || (LA71_87 == 114) || (LA71_87 == 122)))
									{
										alt71 = 1;
									}
									else
									{
										NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 3);
										throw nvae;
									}
								}
								else
								{
									// Unexpected second token after 103: state 2 at depth 2.
									NoViableAltException nvae = new NoViableAltException("", 71, 2, input, 2);
									throw nvae;
								}
							}
							else if ((LA71_0 == 104))
							{
								// Branch for first token 104, another copy of the same logic. Its
								// missing-WS states run from 26 to 35.
								int LA71_3 = input.LA(2);
								if ((LA71_3 == 125) || (LA71_3 == 127) || (LA71_3 == 129))
								{
									int LA71_26 = input.LA(3);
									if ((LA71_26 == WS))
									{
										int LA71_66 = input.LA(4);
										if ((LA71_66 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_66 == 25) || (LA71_66 >= 30 && LA71_66 <= 31) || (LA71_66 == 75) || (LA71_66 == 89) || (LA71_66 == 91) || (LA71_66 >= 107 && LA71_66 <= 108) || (LA71_66 == 114) || (LA71_66 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 26, input, 3);
								}
								else if ((LA71_3 == 128))
								{
									int LA71_27 = input.LA(3);
									if ((LA71_27 == WS))
									{
										int LA71_67 = input.LA(4);
										if ((LA71_67 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_67 == 25) || (LA71_67 >= 30 && LA71_67 <= 31) || (LA71_67 == 75) || (LA71_67 == 89) || (LA71_67 == 91) || (LA71_67 >= 107 && LA71_67 <= 108) || (LA71_67 == 114) || (LA71_67 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 27, input, 3);
								}
								else if ((LA71_3 == 130))
								{
									int LA71_28 = input.LA(3);
									if ((LA71_28 == WS))
									{
										int LA71_68 = input.LA(4);
										if ((LA71_68 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_68 == 25) || (LA71_68 >= 30 && LA71_68 <= 31) || (LA71_68 == 75) || (LA71_68 == 89) || (LA71_68 == 91) || (LA71_68 >= 107 && LA71_68 <= 108) || (LA71_68 == 114) || (LA71_68 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 28, input, 3);
								}
								else if ((LA71_3 == 123))
								{
									int LA71_29 = input.LA(3);
									if ((LA71_29 == WS))
									{
										int LA71_69 = input.LA(4);
										if ((LA71_69 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_69 == 25) || (LA71_69 >= 30 && LA71_69 <= 31) || (LA71_69 == 75) || (LA71_69 == 89) || (LA71_69 == 91) || (LA71_69 >= 107 && LA71_69 <= 108) || (LA71_69 == 114) || (LA71_69 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 29, input, 3);
								}
								else if ((LA71_3 == 124))
								{
									int LA71_30 = input.LA(3);
									if ((LA71_30 == WS))
									{
										int LA71_70 = input.LA(4);
										if ((LA71_70 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_70 == 25) || (LA71_70 >= 30 && LA71_70 <= 31) || (LA71_70 == 75) || (LA71_70 == 89) || (LA71_70 == 91) || (LA71_70 >= 107 && LA71_70 <= 108) || (LA71_70 == 114) || (LA71_70 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 30, input, 3);
								}
								else if ((LA71_3 == 126))
								{
									int LA71_31 = input.LA(3);
									if ((LA71_31 == WS))
									{
										int LA71_71 = input.LA(4);
										if ((LA71_71 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_71 == 25) || (LA71_71 >= 30 && LA71_71 <= 31) || (LA71_71 == 75) || (LA71_71 == 89) || (LA71_71 == 91) || (LA71_71 >= 107 && LA71_71 <= 108) || (LA71_71 == 114) || (LA71_71 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 31, input, 3);
								}
								else if ((LA71_3 == 73))
								{
									int LA71_32 = input.LA(3);
									if ((LA71_32 == WS))
									{
										int LA71_72 = input.LA(4);
										if ((LA71_72 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_72 == 25) || (LA71_72 >= 30 && LA71_72 <= 31) || (LA71_72 == 75) || (LA71_72 == 89) || (LA71_72 == 91) || (LA71_72 >= 107 && LA71_72 <= 108) || (LA71_72 == 114) || (LA71_72 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 32, input, 3);
								}
								else if ((LA71_3 == 63))
								{
									int LA71_33 = input.LA(3);
									if ((LA71_33 == WS))
									{
										int LA71_73 = input.LA(4);
										if ((LA71_73 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_73 == 25) || (LA71_73 >= 30 && LA71_73 <= 31) || (LA71_73 == 75) || (LA71_73 == 89) || (LA71_73 == 91) || (LA71_73 >= 107 && LA71_73 <= 108) || (LA71_73 == 114) || (LA71_73 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 33, input, 3);
								}
								else if ((LA71_3 == 69))
								{
									int LA71_34 = input.LA(3);
									if ((LA71_34 == WS))
									{
										int LA71_74 = input.LA(4);
										if ((LA71_74 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_74 == 25) || (LA71_74 >= 30 && LA71_74 <= 31) || (LA71_74 == 75) || (LA71_74 == 89) || (LA71_74 == 91) || (LA71_74 >= 107 && LA71_74 <= 108) || (LA71_74 == 114) || (LA71_74 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 34, input, 3);
								}
								else if ((LA71_3 == 72))
								{
									int LA71_35 = input.LA(3);
									if ((LA71_35 == WS))
									{
										int LA71_75 = input.LA(4);
										if ((LA71_75 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_75 == 25) || (LA71_75 >= 30 && LA71_75 <= 31) || (LA71_75 == 75) || (LA71_75 == 89) || (LA71_75 == 91) || (LA71_75 >= 107 && LA71_75 <= 108) || (LA71_75 == 114) || (LA71_75 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 35, input, 3);
								}
								else if ((LA71_3 == WS))
								{
									// WS directly after 104: the decision is made at LA(3),
									// exactly as in the other three first-token branches.
									int LA71_88 = input.LA(3);
									if ((LA71_88 == LEFT_PAREN))
									{
										alt71 = 2;
									}
									else if (((LA71_88 == 25) || (LA71_88 >= 30 && LA71_88 <= 31) || (LA71_88 == 75) || (LA71_88 == 89) || (LA71_88 == 91) || (LA71_88 >= 107 && LA71_88 <= 108) || (LA71_88 == 114) || (LA71_88 == 122)))
									{
										alt71 = 1;
									}
									else
									{
										NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 3);
										throw nvae;
									}
								}
								else
								{
									// Unexpected second token after 104: state 3 at depth 2.
									NoViableAltException nvae = new NoViableAltException("", 71, 3, input, 2);
									throw nvae;
								}
							}
							else if ((LA71_0 == 36))
							{
								// Branch for first token 36, the last copy of the logic. Its
								// missing-WS states run from 36 to 45.
								int LA71_4 = input.LA(2);
								if ((LA71_4 == 125) || (LA71_4 == 127) || (LA71_4 == 129))
								{
									int LA71_36 = input.LA(3);
									if ((LA71_36 == WS))
									{
										int LA71_76 = input.LA(4);
										if ((LA71_76 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_76 == 25) || (LA71_76 >= 30 && LA71_76 <= 31) || (LA71_76 == 75) || (LA71_76 == 89) || (LA71_76 == 91) || (LA71_76 >= 107 && LA71_76 <= 108) || (LA71_76 == 114) || (LA71_76 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 36, input, 3);
								}
								else if ((LA71_4 == 128))
								{
									int LA71_37 = input.LA(3);
									if ((LA71_37 == WS))
									{
										int LA71_77 = input.LA(4);
										if ((LA71_77 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_77 == 25) || (LA71_77 >= 30 && LA71_77 <= 31) || (LA71_77 == 75) || (LA71_77 == 89) || (LA71_77 == 91) || (LA71_77 >= 107 && LA71_77 <= 108) || (LA71_77 == 114) || (LA71_77 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 37, input, 3);
								}
								else if ((LA71_4 == 130))
								{
									int LA71_38 = input.LA(3);
									if ((LA71_38 == WS))
									{
										int LA71_78 = input.LA(4);
										if ((LA71_78 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_78 == 25) || (LA71_78 >= 30 && LA71_78 <= 31) || (LA71_78 == 75) || (LA71_78 == 89) || (LA71_78 == 91) || (LA71_78 >= 107 && LA71_78 <= 108) || (LA71_78 == 114) || (LA71_78 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 38, input, 3);
								}
								else if ((LA71_4 == 123))
								{
									int LA71_39 = input.LA(3);
									if ((LA71_39 == WS))
									{
										int LA71_79 = input.LA(4);
										if ((LA71_79 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_79 == 25) || (LA71_79 >= 30 && LA71_79 <= 31) || (LA71_79 == 75) || (LA71_79 == 89) || (LA71_79 == 91) || (LA71_79 >= 107 && LA71_79 <= 108) || (LA71_79 == 114) || (LA71_79 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 39, input, 3);
								}
								else if ((LA71_4 == 124))
								{
									int LA71_40 = input.LA(3);
									if ((LA71_40 == WS))
									{
										int LA71_80 = input.LA(4);
										if ((LA71_80 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_80 == 25) || (LA71_80 >= 30 && LA71_80 <= 31) || (LA71_80 == 75) || (LA71_80 == 89) || (LA71_80 == 91) || (LA71_80 >= 107 && LA71_80 <= 108) || (LA71_80 == 114) || (LA71_80 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 40, input, 3);
								}
								else if ((LA71_4 == 126))
								{
									int LA71_41 = input.LA(3);
									if ((LA71_41 == WS))
									{
										int LA71_81 = input.LA(4);
										if ((LA71_81 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_81 == 25) || (LA71_81 >= 30 && LA71_81 <= 31) || (LA71_81 == 75) || (LA71_81 == 89) || (LA71_81 == 91) || (LA71_81 >= 107 && LA71_81 <= 108) || (LA71_81 == 114) || (LA71_81 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 41, input, 3);
								}
								else if ((LA71_4 == 73))
								{
									int LA71_42 = input.LA(3);
									if ((LA71_42 == WS))
									{
										int LA71_82 = input.LA(4);
										if ((LA71_82 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_82 == 25) || (LA71_82 >= 30 && LA71_82 <= 31) || (LA71_82 == 75) || (LA71_82 == 89) || (LA71_82 == 91) || (LA71_82 >= 107 && LA71_82 <= 108) || (LA71_82 == 114) || (LA71_82 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 42, input, 3);
								}
								else if ((LA71_4 == 63))
								{
									int LA71_43 = input.LA(3);
									if ((LA71_43 == WS))
									{
										int LA71_83 = input.LA(4);
										if ((LA71_83 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_83 == 25) || (LA71_83 >= 30 && LA71_83 <= 31) || (LA71_83 == 75) || (LA71_83 == 89) || (LA71_83 == 91) || (LA71_83 >= 107 && LA71_83 <= 108) || (LA71_83 == 114) || (LA71_83 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 43, input, 3);
								}
								else if ((LA71_4 == 69))
								{
									int LA71_44 = input.LA(3);
									if ((LA71_44 == WS))
									{
										int LA71_84 = input.LA(4);
										if ((LA71_84 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_84 == 25) || (LA71_84 >= 30 && LA71_84 <= 31) || (LA71_84 == 75) || (LA71_84 == 89) || (LA71_84 == 91) || (LA71_84 >= 107 && LA71_84 <= 108) || (LA71_84 == 114) || (LA71_84 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 44, input, 3);
								}
								else if ((LA71_4 == 72))
								{
									int LA71_45 = input.LA(3);
									if ((LA71_45 == WS))
									{
										int LA71_85 = input.LA(4);
										if ((LA71_85 == LEFT_PAREN))
										{
											alt71 = 2;
										}
										else if (((LA71_85 == 25) || (LA71_85 >= 30 && LA71_85 <= 31) || (LA71_85 == 75) || (LA71_85 == 89) || (LA71_85 == 91) || (LA71_85 >= 107 && LA71_85 <= 108) || (LA71_85 == 114) || (LA71_85 == 122)))
										{
											alt71 = 1;
										}
										else
										{
											NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 4);
											throw nvae;
										}
									}
									else
										throw new NoViableAltException("", 71, 45, input, 3);
								}
								else if ((LA71_4 == WS))
								{
									// Example: tokens 36, WS, 89 give LA(3) = 89. That value is in
									// the alternative-1 set, so alt71 becomes 1 and the plain
									// season is parsed.
									int LA71_89 = input.LA(3);
									if ((LA71_89 == LEFT_PAREN))
									{
										alt71 = 2;
									}
									else if (((LA71_89 == 25) || (LA71_89 >= 30 && LA71_89 <= 31) || (LA71_89 == 75) || (LA71_89 == 89) || (LA71_89 == 91) || (LA71_89 >= 107 && LA71_89 <= 108) || (LA71_89 == 114) || (LA71_89 == 122)))
									{
										alt71 = 1;
									}
									else
									{
										NoViableAltException nvae = new NoViableAltException("", 71, 15, input, 3);
										throw nvae;
									}
								}
								else
								{
									// Unexpected second token after 36: state 4 at depth 2.
									NoViableAltException nvae = new NoViableAltException("", 71, 4, input, 2);
									throw nvae;
								}
							}
							else
							{
								// The first token is none of 120, 103, 104 or 36. This throws with
								// state 0 at depth 1, before any other token is examined.
								NoViableAltException nvae = new NoViableAltException("", 71, 0, input, 1);
								throw nvae;
							}
						}
						finally
						{

						}
						// Tokens are consumed only from here on. The lookahead above has already
						// fixed which sequence is expected.
						switch (alt71)
						{
						case 1:
							// basic_season
						{
							// PushFollow and PopFollow bracket the nested rule call. This lets
							// error recovery inside basic_season know which tokens may follow it.
							// Each push must be matched by a pop, or the follow stack gets out of
							// step for later rules.
							PushFollow(Follow._basic_season_in_season2367);
							// The season value comes entirely from basic_season. This method adds
							// only the hint and the score update.
							DateReferenceSeason basic_season143 = basic_season();
							PopFollow();
							// A plain season gets DateReferenceHint.Season. The WS and the token
							// after it are not consumed here; they were only peeked at during
							// prediction.
							seasonData = new DatePeriodPointSeasonData(basic_season143, DateReferenceHint.Season);

							// Raises the score of the top entry of date_stack for a SEASON word.
							// The score field is passed by ref and changed in place. An entry must
							// already be on date_stack when this rule runs.
							DateReferenceGrammarParserBase.AdjustScore(DateReferenceWord.SEASON, ref date_stack.Peek().score);

						}
						break;
						// Southern-hemisphere alternative. It consumes the season phrase and then
						// exactly four more tokens.
						case 2:
							// basic_season WS LEFT_PAREN SOUTHERNHEMISPHERE RIGHT_PAREN
						{
							// The follow set pushed here differs from the one in case 1, because
							// what may follow basic_season differs between the two alternatives.
							PushFollow(Follow._basic_season_in_season2380);
							DateReferenceSeason basic_season144 = basic_season();
							PopFollow();
							// Match checks the four tokens in this fixed order. SOUTHERNHEMISPHERE
							// and RIGHT_PAREN were never examined by the prediction, so these
							// calls are their only check. A mismatch ends in the catch below
							// before seasonData is set.
							Match(input, WS, Follow._WS_in_season2382);
							Match(input, LEFT_PAREN, Follow._LEFT_PAREN_in_season2384);
							Match(input, SOUTHERNHEMISPHERE, Follow._SOUTHERNHEMISPHERE_in_season2386);
							Match(input, RIGHT_PAREN, Follow._RIGHT_PAREN_in_season2388);
							// Assigned only after all four Match calls, so a partly matched
							// parenthesis leaves seasonData null. The hint is what distinguishes
							// this result from case 1; the season value comes from basic_season in
							// both cases.
							seasonData = new DatePeriodPointSeasonData(basic_season144, DateReferenceHint.SouthernSeason);

							// Same SEASON score adjustment as case 1, so the hemisphere marker
							// does not change the score. This line is skipped when any earlier
							// step in this alternative throws.
							DateReferenceGrammarParserBase.AdjustScore(DateReferenceWord.SEASON, ref date_stack.Peek().score);

						}
						break;

						}
					}
					catch (RecognitionException ex)
					{
						// Reports the error first, then calls Recover, which resynchronizes the
						// input. Only RecognitionException and its subclasses are caught here; any
						// other exception propagates to the caller.
						ReportError(ex);
						Recover(input, ex);
					}
					finally
					{

					}
				}
				finally
				{
				}
				// Returns the built season data, or null if a recognition error occurred anywhere
				// before the assignment in the chosen alternative.
				return seasonData;
			}


		}
}
