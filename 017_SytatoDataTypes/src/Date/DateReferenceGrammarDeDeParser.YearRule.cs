/*
 * Recognizes one year expression at the current token position and turns it into a
 * DatePeriodPointParseResult through DateReferenceParserUtility. The method works in two phases.
 * First, it peeks up to six tokens ahead, without consuming any, to pick one of seven alternatives
 * in alt51. Then a switch consumes the tokens for that alternative through sub-rule calls and
 * Match, and builds the result from the parsed number. The method relies on shared parser state
 * from the other parts of the partial class: the input stream, the follow-set stack behind
 * PushFollow/PopFollow, and date_stack, whose top entry's score is adjusted. A failed prediction
 * or match raises a RecognitionException, which the method reports and recovers from itself,
 * returning null instead of propagating.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
	{
		/// <summary>
		/// Returns null when no alternative fits, when a RecognitionException is raised while
		/// consuming, or when alternatives 2 to 7 read a number of 0. Alternative 1 hands its
		/// number to TryCreateSingleYearPeriod with no zero check.
		/// </summary>
		[GrammarRule("year")]
		private DatePeriodPointParseResult year(bool forceCardinalYear)
		{
			// Assigned only as the last step of an alternative, after every token of that
			// alternative has been matched, so any exception raised earlier leaves it null.
			DatePeriodPointParseResult result = null;

			// Holds the number for alternatives 2, 4 and 5. Zero acts as the "nothing usable"
			// value: the later `!= 0` checks skip the factory call and keep result null.
			long number0 = 0;

			// number1 holds the number for alternative 3 (from number()) and alternative 7 (from
			// ordinal()). number2 holds the ordinal for alternative 6.
			long number1 = 0;
			long number2 = 0;

			try
			{
				// Every branch of the prediction below either assigns alt51 or throws, so this
				// starting 7 never reaches the switch unchanged.
				int alt51 = 7;
				try
				{
					// LA only peeks, so the whole prediction consumes nothing. Tokens are first
					// consumed inside the switch at the end of the prediction.
					int LA51_1 = input.LA(1);

					// First tokens 89, 114, 108 and 75 get identical sub-trees that differ only in
					// the state number of their fallback exception. They can lead to alternatives
					// 1, 2, 3, 5, 6 or 7, never 4. Example: tokens 89, 121, 28 give alternative 2;
					// 89, -1 gives alternative 1.
					if (LA51_1 == 89)
					{
						switch (input.LA(2))
						{
						// -1 is the end-of-stream value of LA. End of stream or 26 directly after
						// the first token means a bare number, which is alternative 1.
						case -1:
						case 26:
							{
								alt51 = 1;
							}
							break;
						// A second token of 92 leads only to the ordinal() alternatives. Token 121
						// must follow, and the fourth token then decides: 79 gives alternative 7
						// (millennium), and 46–50 or 53 gives alternative 6 (century).
						case 92:
							{
								int LA51_3 = input.LA(3);

								if (LA51_3 == 121)
								{
									int LA51_12 = input.LA(4);

									switch (LA51_12)
									{
									case 79:
										{
											alt51 = 7;
										}
										break;
									case 46:
									case 47:
									case 48:
									case 49:
									case 50:
									case 53:
										{
											alt51 = 6;
										}
										break;
									default:
										{
											// The arguments are decision 51, the state reached,
											// and a depth equal to the LA index just read. This
											// exception and all the others in the prediction are
											// caught by the handler at the end of the method.
											NoViableAltException nvae =
												new NoViableAltException("", 51, 13, input, 4);

											throw nvae;
										}
									}
								}
								else
								{
									// Reaching here means the token after 92 was not 121; none of
									// the ordinal alternatives can continue without it.
									NoViableAltException nvae =
										new NoViableAltException("", 51, 11, input, 3);

									throw nvae;
								}
							}
							break;
						// A second token of 100 also ends the year at the number, like end of
						// stream, so alternative 1 is chosen.
						case 100:
							{
								alt51 = 1;
							}
							break;
						// The first token followed by 121 needs a third token to decide. The long
						// list means the year stops at the number (alternative 1), 28 means a
						// decade follows (alternative 2), and 46–50 or 53 means a century follows,
						// parsed with number() (alternative 3).
						case 121:
							{
								switch (input.LA(3))
								{
								case 100:
								case 114:
								case 108:
								case 58:
								case 59:
								case 60:
								case 61:
								case 13:
								case 4:
								case 6:
								case 20:
								case 69:
								case 74:
								case 75:
								case 89:
								case 90:
								case 111:
								case 26:
									{
										alt51 = 1;
									}
									break;
								case 28:
									{
										alt51 = 2;
									}
									break;
								case 46:
								case 47:
								case 48:
								case 49:
								case 50:
								case 53:
									{
										alt51 = 3;
									}
									break;
								default:
									{
										// A third token outside all three lists cannot continue
										// any year alternative, so prediction fails at depth 3.
										NoViableAltException nvae =
											new NoViableAltException("", 51, 8, input, 3);

										throw nvae;
									}
								}
							}
							break;
						// 125, 127 and 129 are the same tokens the switch later checks before
						// calling years_suffex. After them, 121 and a fourth token of 28 pick
						// alternative 2. Any token on the longer list picks alternative 5.
						// Example: 89, 125, 121, 28 gives 2; 89, 125, 121, 122 gives 5.
						case 125:
						case 127:
						case 129:
							{
								int LA51_11 = input.LA(3);

								if (LA51_11 == 121)
								{
									switch (input.LA(4))
									{
									case 69:
									case 74:
									case 75:
									case 89:
									case 90:
									case 100:
									case 108:
									case 111:
									case 114:
									case 122:
									case 26:
									case 58:
									case 59:
									case 60:
									case 61:
									case 13:
									case 4:
									case 6:
									case 20:
										{
											alt51 = 5;
										}
										break;
									case 28:
										{
											alt51 = 2;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 16, input, 4);

											throw nvae;
										}
									}
								}
								else if (LA51_11 == -1 || LA51_11 == 26 || LA51_11 == 100)
								{
									alt51 = 5;
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 10, input, 3);

									throw nvae;
								}
							}
							break;
						// 126 and 128 fall through to the same error as any other unexpected
						// second token.
						case 126:
						case 128:
						default:
							{
								// The state value 1 identifies this first-token branch (89). The
								// sibling branches for 114, 108 and 75 use 2, 3 and 4.
								NoViableAltException nvae =
									new NoViableAltException("", 51, 1, input, 2);

								throw nvae;
							}
						}
					}
					else if (LA51_1 == 114)
					{
						switch (input.LA(2))
						{
						case -1:
						case 26:
							{
								alt51 = 1;
							}
							break;
						case 92:
							{
								int LA51_3 = input.LA(3);

								if (LA51_3 == 121)
								{
									int LA51_12 = input.LA(4);

									switch (LA51_12)
									{
									case 79:
										{
											alt51 = 7;
										}
										break;
									case 46:
									case 47:
									case 48:
									case 49:
									case 50:
									case 53:
										{
											alt51 = 6;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 13, input, 4);

											throw nvae;
										}
									}
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 11, input, 3);

									throw nvae;
								}
							}
							break;
						case 100:
							{
								alt51 = 1;
							}
							break;
						case 121:
							{
								switch (input.LA(3))
								{
								case 100:
								case 114:
								case 108:
								case 58:
								case 59:
								case 60:
								case 61:
								case 13:
								case 4:
								case 6:
								case 20:
								case 69:
								case 74:
								case 75:
								case 89:
								case 90:
								case 111:
								case 26:
									{
										alt51 = 1;
									}
									break;
								case 28:
									{
										alt51 = 2;
									}
									break;
								case 46:
								case 47:
								case 48:
								case 49:
								case 50:
								case 53:
									{
										alt51 = 3;
									}
									break;
								default:
									{
										NoViableAltException nvae =
											new NoViableAltException("", 51, 8, input, 3);

										throw nvae;
									}
								}
							}
							break;
						case 125:
						case 127:
						case 129:
							{
								int LA51_15 = input.LA(3);

								if (LA51_15 == 121)
								{
									switch (input.LA(4))
									{
									case 69:
									case 74:
									case 75:
									case 89:
									case 90:
									case 100:
									case 108:
									case 111:
									case 114:
									case 122:
									case 26:
									case 58:
									case 59:
									case 60:
									case 61:
									case 13:
									case 4:
									case 6:
									case 20:
										{
											alt51 = 5;
										}
										break;
									case 28:
										{
											alt51 = 2;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 16, input, 4);

											throw nvae;
										}
									}
								}
								else if (LA51_15 == -1 || LA51_15 == 26 || LA51_15 == 100)
								{
									alt51 = 5;
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 10, input, 3);

									throw nvae;
								}
							}
							break;
						case 126:
						case 128:
						default:
							{
								NoViableAltException nvae =
									new NoViableAltException("", 51, 2, input, 2);

								throw nvae;
							}
						}
					}
					else if (LA51_1 == 108)
					{
						switch (input.LA(2))
						{
						case -1:
						case 26:
							{
								alt51 = 1;
							}
							break;
						case 92:
							{
								int LA51_3 = input.LA(3);

								if (LA51_3 == 121)
								{
									int LA51_12 = input.LA(4);

									switch (LA51_12)
									{
									case 79:
										{
											alt51 = 7;
										}
										break;
									case 46:
									case 47:
									case 48:
									case 49:
									case 50:
									case 53:
										{
											alt51 = 6;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 13, input, 4);

											throw nvae;
										}
									}
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 11, input, 3);

									throw nvae;
								}
							}
							break;
						case 100:
							{
								alt51 = 1;
							}
							break;
						case 121:
							{
								switch (input.LA(3))
								{
								case 100:
								case 114:
								case 108:
								case 58:
								case 59:
								case 60:
								case 61:
								case 13:
								case 4:
								case 6:
								case 20:
								case 69:
								case 74:
								case 75:
								case 89:
								case 90:
								case 111:
								case 26:
									{
										alt51 = 1;
									}
									break;
								case 28:
									{
										alt51 = 2;
									}
									break;
								case 46:
								case 47:
								case 48:
								case 49:
								case 50:
								case 53:
									{
										alt51 = 3;
									}
									break;
								default:
									{
										NoViableAltException nvae =
											new NoViableAltException("", 51, 8, input, 3);

										throw nvae;
									}
								}
							}
							break;
						case 125:
						case 127:
						case 129:
							{
								int LA51_15 = input.LA(3);

								if (LA51_15 == 121)
								{
									switch (input.LA(4))
									{
									case 69:
									case 74:
									case 75:
									case 89:
									case 90:
									case 100:
									case 108:
									case 111:
									case 114:
									case 122:
									case 26:
									case 58:
									case 59:
									case 60:
									case 61:
									case 13:
									case 4:
									case 6:
									case 20:
										{
											alt51 = 5;
										}
										break;
									case 28:
										{
											alt51 = 2;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 16, input, 4);

											throw nvae;
										}
									}
								}
								else if (LA51_15 == -1 || LA51_15 == 26 || LA51_15 == 100)
								{
									alt51 = 5;
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 10, input, 3);

									throw nvae;
								}
							}
							break;
						case 126:
						case 128:
						default:
							{
								NoViableAltException nvae =
									new NoViableAltException("", 51, 3, input, 2);

								throw nvae;
							}
						}
					}
					else if (LA51_1 == 75)
					{
						switch (input.LA(2))
						{
						case -1:
						case 26:
							{
								alt51 = 1;
							}
							break;
						case 92:
							{
								int LA51_3 = input.LA(3);

								if (LA51_3 == 121)
								{
									int LA51_12 = input.LA(4);

									switch (LA51_12)
									{
									case 79:
										{
											alt51 = 7;
										}
										break;
									case 46:
									case 47:
									case 48:
									case 49:
									case 50:
									case 53:
										{
											alt51 = 6;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 13, input, 4);

											throw nvae;
										}
									}
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 11, input, 3);

									throw nvae;
								}
							}
							break;
						case 100:
							{
								alt51 = 1;
							}
							break;
						case 121:
							{
								switch (input.LA(3))
								{
								case 100:
								case 114:
								case 108:
								case 58:
								case 59:
								case 60:
								case 61:
								case 13:
								case 4:
								case 6:
								case 20:
								case 69:
								case 74:
								case 75:
								case 89:
								case 90:
								case 111:
								case 26:
									{
										alt51 = 1;
									}
									break;
								case 28:
									{
										alt51 = 2;
									}
									break;
								case 46:
								case 47:
								case 48:
								case 49:
								case 50:
								case 53:
									{
										alt51 = 3;
									}
									break;
								default:
									{
										NoViableAltException nvae =
											new NoViableAltException("", 51, 8, input, 3);

										throw nvae;
									}
								}
							}
							break;
						case 125:
						case 127:
						case 129:
							{
								int LA51_15 = input.LA(3);

								if (LA51_15 == 121)
								{
									switch (input.LA(4))
									{
									case 69:
									case 74:
									case 75:
									case 89:
									case 90:
									case 100:
									case 108:
									case 111:
									case 114:
									case 122:
									case 26:
									case 58:
									case 59:
									case 60:
									case 61:
									case 13:
									case 4:
									case 6:
									case 20:
										{
											alt51 = 5;
										}
										break;
									case 28:
										{
											alt51 = 2;
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 16, input, 4);

											throw nvae;
										}
									}
								}
								else if (LA51_15 == -1 || LA51_15 == 26 || LA51_15 == 100)
								{
									alt51 = 5;
								}
								else
								{
									NoViableAltException nvae =
										new NoViableAltException("", 51, 10, input, 3);

									throw nvae;
								}
							}
							break;
						case 126:
						case 128:
						default:
							{
								NoViableAltException nvae =
									new NoViableAltException("", 51, 4, input, 2);

								throw nvae;
							}
						}
					}
					else if ((LA51_1 >= 30 && LA51_1 <= 31) || LA51_1 == 25 || LA51_1 == 107)
					{
						int LA51_5 = input.LA(2);

						// After the article only 121 is allowed; any other second token fails with
						// state 5 at depth 2.
						if (LA51_5 == 121)
						{
							switch (input.LA(3))
							{
							// From here the sub-trees repeat the ones for a leading 89, 114, 108
							// or 75, shifted two tokens to the right.
							case 89:
								{
									switch (input.LA(4))
									{
									// As before, 92 after the number's first token restricts the
									// choice to alternatives 6 and 7, decided by LA(6).
									case 92:
										{
											int LA51_17 = input.LA(5);

											if (LA51_17 == 121)
											{
												int LA51_26 = input.LA(6);

												switch (LA51_26)
												{
												case 79:
													{
														alt51 = 7;
													}
													break;
												case 46:
												case 47:
												case 48:
												case 49:
												case 50:
												case 53:
													{
														alt51 = 6;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 13, input, 6);

														throw nvae;
													}
												}
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 11, input, 5);

												throw nvae;
											}
										}
										break;
									// The suffix path: after 125, 127 or 129 the same choice
									// between alternatives 5 and 2 follows, read at depths 5 and
									// 6.
									case 125:
									case 127:
									case 129:
										{
											int LA51_20 = input.LA(5);

											if (LA51_20 == 121)
											{
												int LA51_28 = input.LA(6);

												switch (LA51_28)
												{
												case 69:
												case 74:
												case 75:
												case 89:
												case 90:
												case 100:
												case 108:
												case 111:
												case 114:
												case 122:
												case 26:
												case 58:
												case 59:
												case 60:
												case 61:
												case 13:
												case 4:
												case 6:
												case 20:
													{
														alt51 = 5;
													}
													break;
												case 28:
													{
														alt51 = 2;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 16, input, 6);

														throw nvae;
													}
												}
											}
											else if (LA51_20 == -1 || LA51_20 == 26 || LA51_20 == 100)
											{
												alt51 = 5;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 10, input, 5);

												throw nvae;
											}
										}
										break;
									// With an article present, 121 directly after the number
									// leaves only a decade (28, alternative 2) or a century (46–50
									// or 53, alternative 3). A bare number is not an option here,
									// so any other token fails with state 24.
									case 121:
										{
											int LA51_21 = input.LA(5);

											if (LA51_21 == 28)
											{
												alt51 = 2;
											}
											else if ((LA51_21 >= 46 && LA51_21 <= 50) || LA51_21 == 53)
											{
												alt51 = 3;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 24, input, 5);

												throw nvae;
											}
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 18, input, 4);

											throw nvae;
										}
									}
								}
								break;
							// Same as the 89 sub-tree under an article, except the
							// unexpected-fourth-token error uses state 19.
							case 114:
								{
									switch (input.LA(4))
									{
									case 92:
										{
											int LA51_17 = input.LA(5);

											if (LA51_17 == 121)
											{
												int LA51_26 = input.LA(6);

												switch (LA51_26)
												{
												case 79:
													{
														alt51 = 7;
													}
													break;
												case 46:
												case 47:
												case 48:
												case 49:
												case 50:
												case 53:
													{
														alt51 = 6;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 13, input, 6);

														throw nvae;
													}
												}
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 11, input, 5);

												throw nvae;
											}
										}
										break;
									case 125:
									case 127:
									case 129:
										{
											int LA51_20 = input.LA(5);

											if (LA51_20 == 121)
											{
												int LA51_28 = input.LA(6);

												switch (LA51_28)
												{
												case 69:
												case 74:
												case 75:
												case 89:
												case 90:
												case 100:
												case 108:
												case 111:
												case 114:
												case 122:
												case 26:
												case 58:
												case 59:
												case 60:
												case 61:
												case 13:
												case 4:
												case 6:
												case 20:
													{
														alt51 = 5;
													}
													break;
												case 28:
													{
														alt51 = 2;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 16, input, 6);

														throw nvae;
													}
												}
											}
											else if (LA51_20 == -1 || LA51_20 == 26 || LA51_20 == 100)
											{
												alt51 = 5;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 10, input, 5);

												throw nvae;
											}
										}
										break;
									case 121:
										{
											int LA51_21 = input.LA(5);

											if (LA51_21 == 28)
											{
												alt51 = 2;
											}
											else if ((LA51_21 >= 46 && LA51_21 <= 50) || LA51_21 == 53)
											{
												alt51 = 3;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 24, input, 5);

												throw nvae;
											}
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 19, input, 4);

											throw nvae;
										}
									}
								}
								break;
							// Same as the 89 sub-tree under an article, with fallback state 20.
							case 108:
								{
									switch (input.LA(4))
									{
									case 92:
										{
											int LA51_17 = input.LA(5);

											if (LA51_17 == 121)
											{
												int LA51_26 = input.LA(6);

												switch (LA51_26)
												{
												case 79:
													{
														alt51 = 7;
													}
													break;
												case 46:
												case 47:
												case 48:
												case 49:
												case 50:
												case 53:
													{
														alt51 = 6;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 13, input, 6);

														throw nvae;
													}
												}
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 11, input, 5);

												throw nvae;
											}
										}
										break;
									case 125:
									case 127:
									case 129:
										{
											int LA51_20 = input.LA(5);

											if (LA51_20 == 121)
											{
												int LA51_28 = input.LA(6);

												switch (LA51_28)
												{
												case 69:
												case 74:
												case 75:
												case 89:
												case 90:
												case 100:
												case 108:
												case 111:
												case 114:
												case 122:
												case 26:
												case 58:
												case 59:
												case 60:
												case 61:
												case 13:
												case 4:
												case 6:
												case 20:
													{
														alt51 = 5;
													}
													break;
												case 28:
													{
														alt51 = 2;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 16, input, 6);

														throw nvae;
													}
												}
											}
											else if (LA51_20 == -1 || LA51_20 == 26 || LA51_20 == 100)
											{
												alt51 = 5;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 10, input, 5);

												throw nvae;
											}
										}
										break;
									case 121:
										{
											int LA51_21 = input.LA(5);

											if (LA51_21 == 28)
											{
												alt51 = 2;
											}
											else if ((LA51_21 >= 46 && LA51_21 <= 50) || LA51_21 == 53)
											{
												alt51 = 3;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 24, input, 5);

												throw nvae;
											}
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 20, input, 4);

											throw nvae;
										}
									}
								}
								break;
							// Same as the 89 sub-tree under an article, with fallback state 21.
							case 75:
								{
									switch (input.LA(4))
									{
									case 92:
										{
											int LA51_17 = input.LA(5);

											if (LA51_17 == 121)
											{
												int LA51_26 = input.LA(6);

												switch (LA51_26)
												{
												case 79:
													{
														alt51 = 7;
													}
													break;
												case 46:
												case 47:
												case 48:
												case 49:
												case 50:
												case 53:
													{
														alt51 = 6;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 13, input, 6);

														throw nvae;
													}
												}
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 11, input, 5);

												throw nvae;
											}
										}
										break;
									case 125:
									case 127:
									case 129:
										{
											int LA51_20 = input.LA(5);

											if (LA51_20 == 121)
											{
												int LA51_28 = input.LA(6);

												switch (LA51_28)
												{
												case 69:
												case 74:
												case 75:
												case 89:
												case 90:
												case 100:
												case 108:
												case 111:
												case 114:
												case 122:
												case 26:
												case 58:
												case 59:
												case 60:
												case 61:
												case 13:
												case 4:
												case 6:
												case 20:
													{
														alt51 = 5;
													}
													break;
												case 28:
													{
														alt51 = 2;
													}
													break;
												default:
													{
														NoViableAltException nvae =
															new NoViableAltException("", 51, 16, input, 6);

														throw nvae;
													}
												}
											}
											else if (LA51_20 == -1 || LA51_20 == 26 || LA51_20 == 100)
											{
												alt51 = 5;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 10, input, 5);

												throw nvae;
											}
										}
										break;
									case 121:
										{
											int LA51_21 = input.LA(5);

											if (LA51_21 == 28)
											{
												alt51 = 2;
											}
											else if ((LA51_21 >= 46 && LA51_21 <= 50) || LA51_21 == 53)
											{
												alt51 = 3;
											}
											else
											{
												NoViableAltException nvae =
													new NoViableAltException("", 51, 24, input, 5);

												throw nvae;
											}
										}
										break;
									default:
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 21, input, 4);

											throw nvae;
										}
									}
								}
								break;
							// 122 after the article is enough to commit to alternative 4 without
							// reading further.
							case 122:
								{
									alt51 = 4;
								}
								break;
							// 91 after the article can only start an ordinal form. It requires 121
							// next, then 79 for alternative 7 or 46–50 or 53 for alternative 6.
							case 91:
								{
									if (input.LA(4) == 121)
									{
										int LA51_6 = input.LA(5);

										if (LA51_6 == 79)
										{
											alt51 = 7;
										}
										else if ((LA51_6 >= 46 && LA51_6 <= 50) || LA51_6 == 53)
										{
											alt51 = 6;
										}
										else
										{
											NoViableAltException nvae =
												new NoViableAltException("", 51, 13, input, 5);

											throw nvae;
										}
									}
									else
									{
										NoViableAltException nvae =
											new NoViableAltException("", 51, 7, input, 4);

										throw nvae;
									}
								}
								break;
							default:
								{
									// A third token after the article that starts no known number,
									// ordinal or 122 fails at depth 3 with state 12.
									NoViableAltException nvae =
										new NoViableAltException("", 51, 12, input, 3);

									throw nvae;
								}
							}
						}
						else
						{
							NoViableAltException nvae =
								new NoViableAltException("", 51, 5, input, 2);

							throw nvae;
						}
					}
					else if (LA51_1 == 122)
					{
						// With no article, a leading 122 commits straight to alternative 4, which
						// then matches 122, 121 and a number.
						alt51 = 4;
					}
					else if (LA51_1 == 91)
					{
						// Unlike 89, 114, 108 and 75, a leading 91 never leads to the number
						// alternatives. Only 121 followed by a century token (alternative 6) or 79
						// (alternative 7) is accepted.
						if (input.LA(2) == 121)
						{
							int LA51_9 = input.LA(3);

							if ((LA51_9 >= 46 && LA51_9 <= 50) || LA51_9 == 53)
							{
								alt51 = 6;
							}
							else if (LA51_9 == 79)
							{
								alt51 = 7;
							}
							else
							{
								NoViableAltException nvae =
									new NoViableAltException("", 51, 13, input, 3);

								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae =
								new NoViableAltException("", 51, 7, input, 2);

							throw nvae;
						}
					}
					else
					{
						// No year alternative starts with this token, so prediction fails at depth
						// 1 with state 0.
						NoViableAltException nvae =
							new NoViableAltException("", 51, 0, input, 1);

						throw nvae;
					}
				}
				finally
				{
				}
				// Consumption phase. Every case from 2 to 7 repeats the optional article step,
				// because prediction only chose the shape and did not consume the article.
				switch (alt51)
				{
				case 1:
					{
						// Each sub-rule call is wrapped by PushFollow and PopFollow so the
						// follow-set stack used by recovery inside that call reflects what comes
						// after it here. The two calls must stay paired on every path.
						PushFollow(Follow._number_in_year1633);
						long number3 = number();
						PopFollow();

						// TryCreateSingleYearPeriod may return null, and the score is then left
						// untouched.
						result = DateReferenceParserUtility.TryCreateSingleYearPeriod(number3);

						// Alternative 1 is the only one that adjusts a score. Passing the field by
						// ref makes the change land in the top date_stack entry itself, so an
						// entry must already be on date_stack when this rule runs.
						if (result != null)
							DateReferenceGrammarParserBase.AdjustScore(60, ref date_stack.Peek().score);
					}
					break;
				case 2:
					{
						// Defaults to 2 (skip the article). One token of lookahead is enough here
						// because the outer prediction has already fixed the alternative.
						int alt52 = 2;
						try
						{
							int LA52_1 = input.LA(1);

							if (LA52_1 == 25 || (LA52_1 >= 30 && LA52_1 <= 31) || LA52_1 == 107)
							{
								alt52 = 1;
							}
						}
						finally
						{
						}
						switch (alt52)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1643);
								definite_article();
								PopFollow();

								// The article is always followed by a 121 before the number,
								// matching the shape prediction checked.
								Match(input, 121, Follow._WS_in_year1645);
							}
							break;
						}
						PushFollow(Follow._number_in_year1653);
						number0 = number();
						PopFollow();

						// The suffix is optional here and taken only when the next token is 125,
						// 127 or 129. Example: for 89, 125, 121, 28 it is consumed; for 89, 121,
						// 28 it is skipped.
						int alt53 = 2;
						try
						{
							int LA53_1 = input.LA(1);

							if (LA53_1 == 125 || LA53_1 == 127 || LA53_1 == 129)
							{
								alt53 = 1;
							}
						}
						finally
						{
						}
						switch (alt53)
						{
						case 1:
							{
								PushFollow(Follow._years_suffex_in_year1655);
								years_suffex();
								PopFollow();
							}
							break;
						}

						// The 121 and decade() are required. A mismatch here raises into the
						// handler at the end, leaving result null.
						Match(input, 121, Follow._WS_in_year1658);

						PushFollow(Follow._decade_in_year1660);
						decade();
						PopFollow();

						// A number of 0 yields no result. Otherwise the number is passed with 10.
						// Example: number() returns 20, so the call is
						// TryCreateCardinalYearPeriod(20, 10).
						if (number0 != 0)
						{
							result = DateReferenceParserUtility.TryCreateCardinalYearPeriod(number0, 10);
						}
					}
					break;
				case 3:
					{
						// Alternative 3 reuses the optional article pattern, then reads the number
						// with number() rather than ordinal().
						int alt54 = 2;
						try
						{
							int LA54_1 = input.LA(1);

							if (LA54_1 == 25 || (LA54_1 >= 30 && LA54_1 <= 31) || LA54_1 == 107)
							{
								alt54 = 1;
							}
						}
						finally
						{
						}
						switch (alt54)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1670);
								definite_article();
								PopFollow();

								Match(input, 121, Follow._WS_in_year1672);
							}
							break;
						}
						PushFollow(Follow._number_in_year1680);
						number1 = number();
						PopFollow();

						// No suffix is allowed between the number and the century here, unlike the
						// suffix path of alternative 2.
						Match(input, 121, Follow._WS_in_year1682);

						PushFollow(Follow._century_in_year1684);
						century();
						PopFollow();

						// Example: number() returns 19, so the call is
						// TryCreateOrdinalYearPeriod(19, 100). Alternative 6 makes the same call
						// with a value from ordinal().
						if (number1 != 0)
						{
							result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(number1, 100);
						}
					}
					break;
				case 4:
					{
						// Alternative 4 places 122 before the number, whereas alternative 5 places
						// it after the number.
						int alt55 = 2;
						try
						{
							int LA55_1 = input.LA(1);

							if (LA55_1 == 25 || (LA55_1 >= 30 && LA55_1 <= 31) || LA55_1 == 107)
							{
								alt55 = 1;
							}
						}
						finally
						{
						}
						switch (alt55)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1694);
								definite_article();
								PopFollow();

								Match(input, 121, Follow._WS_in_year1696);
							}
							break;
						}

						// 122 and then 121 must appear in this order before the number; prediction
						// already saw 122 in this position.
						Match(input, 122, Follow._YEARS_in_year1700);

						Match(input, 121, Follow._WS_in_year1702);

						PushFollow(Follow._number_in_year1708);
						number0 = number();
						PopFollow();

						if (number0 != 0)
						{
							// The same zero-based factory as alternative 5, so both token orders
							// lead to the same kind of result for the same number.
							result = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(number0);
						}
					}
					break;
				case 5:
					{
						// Alternative 5 has the number followed by a mandatory years_suffex, plus
						// an optional 121 and 122 tail.
						int alt56 = 2;
						try
						{
							int LA56_1 = input.LA(1);

							if (LA56_1 == 25 || (LA56_1 >= 30 && LA56_1 <= 31) || LA56_1 == 107)
							{
								alt56 = 1;
							}
						}
						finally
						{
						}
						switch (alt56)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1718);
								definite_article();
								PopFollow();

								Match(input, 121, Follow._WS_in_year1720);
							}
							break;
						}
						PushFollow(Follow._number_in_year1728);
						number0 = number();
						PopFollow();

						// Unlike alternative 2, the suffix is required here; prediction chose this
						// alternative only after seeing 125, 127 or 129.
						PushFollow(Follow._years_suffex_in_year1730);
						years_suffex();
						PopFollow();

						// The tail is taken only when the next two tokens are 121 then 122. A 121
						// followed by anything else is left unconsumed for the caller. Example:
						// for suffix, 121, 122 the tail is read; for suffix, 121, 100 it is not.
						int alt57 = 2;
						try
						{
							int LA57_1 = input.LA(1);

							if (LA57_1 == 121)
							{
								int LA57_2 = input.LA(2);

								if (LA57_2 == 122)
								{
									alt57 = 1;
								}
							}
						}
						finally
						{
						}
						switch (alt57)
						{
						case 1:
							{
								Match(input, 121, Follow._WS_in_year1733);

								Match(input, 122, Follow._YEARS_in_year1735);

								// After 122, declenation is called only when the next token is 63,
								// 69, 72–73 or 123–130; otherwise the tail ends at 122.
								int alt58 = 2;
								try
								{
									int LA58_1 = input.LA(1);

									if (LA58_1 == 63 || LA58_1 == 69 || (LA58_1 >= 72 && LA58_1 <= 73) || (LA58_1 >= 123 && LA58_1 <= 130))
									{
										alt58 = 1;
									}
								}
								finally
								{
								}
								switch (alt58)
								{
								case 1:
									{
										PushFollow(Follow._declenation_in_year1737);
										declenation();
										PopFollow();
									}
									break;
								}
							}
							break;
						}
						// The tail does not change the result. With or without it, a nonzero
						// number goes to TryCreateCardinalYearPeriodFromZeroBasedYear.
						if (number0 != 0)
						{
							result = DateReferenceParserUtility.TryCreateCardinalYearPeriodFromZeroBasedYear(number0);
						}
					}
					break;
				case 6:
					{
						// Alternative 6 has the same shape as alternative 3 but reads its value
						// with ordinal().
						int alt59 = 2;
						try
						{
							int LA59_1 = input.LA(1);

							if (LA59_1 == 25 || (LA59_1 >= 30 && LA59_1 <= 31) || LA59_1 == 107)
							{
								alt59 = 1;
							}
						}
						finally
						{
						}
						switch (alt59)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1750);
								definite_article();
								PopFollow();

								Match(input, 121, Follow._WS_in_year1752);
							}
							break;
						}
						PushFollow(Follow._ordinal_in_year1760);
						number2 = ordinal();
						PopFollow();

						Match(input, 121, Follow._WS_in_year1762);

						PushFollow(Follow._century_in_year1764);
						century();
						PopFollow();

						// Example: ordinal() returns 3, so the call is
						// TryCreateOrdinalYearPeriod(3, 100); a 0 leaves result null.
						if (number2 != 0)
						{
							result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(number2, 100);
						}
					}
					break;
				case 7:
					{
						// Alternative 7 has the same shape as alternative 6 but ends with
						// millennium() and passes 1000.
						int alt60 = 2;
						try
						{
							int LA60_1 = input.LA(1);

							if (LA60_1 == 25 || (LA60_1 >= 30 && LA60_1 <= 31) || LA60_1 == 107)
							{
								alt60 = 1;
							}
						}
						finally
						{
						}
						switch (alt60)
						{
						case 1:
							{
								PushFollow(Follow._definite_article_in_year1774);
								definite_article();
								PopFollow();

								Match(input, 121, Follow._WS_in_year1776);
							}
							break;
						}
						PushFollow(Follow._ordinal_in_year1784);
						// number1 is reused here; alternatives 3 and 7 never both run in one call,
						// so sharing the variable is harmless.
						number1 = ordinal();
						PopFollow();

						Match(input, 121, Follow._WS_in_year1786);

						PushFollow(Follow._millennium_in_year1788);
						millennium();
						PopFollow();

						// Example: ordinal() returns 2, so the call is
						// TryCreateOrdinalYearPeriod(2, 1000).
						if (number1 != 0)
						{
							result = DateReferenceParserUtility.TryCreateOrdinalYearPeriod(number1, 1000);
						}
					}
					break;
				}
			}
			catch (RecognitionException re)
			{
				// Prediction failures (NoViableAltException) and any RecognitionException raised
				// while consuming end up here. Because result is assigned only as an alternative's
				// last step, it is still null at this point.
				ReportError(re);
				// Runs after ReportError, so the error is recorded before Recover moves the input
				// position. The method then returns normally rather than rethrowing.
				Recover(input, re);
			}
			finally
			{
			}
			// Holds either the factory's return value, which may itself be null, or null after an
			// error or a zero number.
			return result;
		}
	}
}
