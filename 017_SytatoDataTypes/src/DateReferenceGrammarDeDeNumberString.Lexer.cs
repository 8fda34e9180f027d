/*
 * Turns German number words and ordinals into lexer tokens: the tens from siebzig to neunzig,
 * hundert and zehnhundert, tausend and its tausende/tausender forms, and the ordinals erste to
 * siebte with their -n and -s endings. Each rule method accepts exactly three spellings of its
 * word: all lowercase, capitalized, or all uppercase. A method first peeks at the input with
 * input.LA, which does not consume anything, to choose the spelling. It then calls Match on that
 * literal to consume it and writes the token type and the default channel into the shared lexer
 * state. No method checks what follows its literal, so choosing between rules that share a prefix
 * happens outside these methods.
 */
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;

internal partial class DateReferenceGrammarDeDeNumberStringLexer : Lexer {
	/// <summary>
	/// Matches siebzig in one of three spellings. Example: for "Siebzig", LA(1) is 'S' and LA(2) is
	/// 'i', so alt1 becomes 2 and Match("Siebzig") consumes all seven characters.
	/// </summary>
	[GrammarRule("SEVENTY")]
	private void mSEVENTY()
	{
		try
		{
			// _type and _channel reach the shared state only at the end, after Match has
			// succeeded, so a failed match never records this token type.
			int _type = SEVENTY;
			int _channel = TokenChannels.Default;
			// The starting value 3 never decides the branch on its own, because every path below
			// either assigns alt1 or throws.
			int alt1 = 3;
			try
			{
				int LA1_0 = input.LA(1);
				// A lowercase first letter selects the all-lowercase spelling at once. The
				// remaining letters are checked only by Match, so an input like "sIEBZIG" gets
				// past this point and is rejected inside Match.
				if ((LA1_0 == 's'))
				{
					alt1 = 1;
				}
				else if ((LA1_0 == 'S'))
				{
					// The second character matters only after a capital first letter: lowercase
					// 'i' means the capitalized form and uppercase 'I' means the all-caps form. A
					// mixed spelling such as "SiEBZIG" still takes branch 2 and fails later in
					// Match.
					int LA1_2 = input.LA(2);
					if ((LA1_2 == 'i'))
					{
						alt1 = 2;
					}
					else if ((LA1_2 == 'I'))
					{
						alt1 = 3;
					}
					else
					{
						// No accepted spelling has 'S' followed by anything else, so prediction
						// stops here. The last constructor argument, 2, is the lookahead position
						// that was examined.
						NoViableAltException nvae_d1s2 =
							new NoViableAltException("", 53, 2, input, 2);
						throw nvae_d1s2;
					}
				}
				else
				{
					// Any first character other than 's' or 'S' rules this token out entirely, and
					// position 1 is reported.
					NoViableAltException nvae_d1s0 =
						new NoViableAltException("", 53, 0, input, 1);
					throw nvae_d1s0;
				}
			}
			finally
			{
			}
			switch (alt1) 
			{
			case 1:
				{
				// Match consumes the literal one character at a time and signals a mismatch at the
				// first character that differs, so no partial token is produced.
				Match("siebzig"); 

				}
				break;
			case 2:
				{
				Match("Siebzig"); 

				}
				break;
			case 3:
				{
				Match("SIEBZIG"); 

				}
				break;

			}
			// Storing the type and channel in the shared state is how the base lexer learns which
			// token was just recognized. Default-channel tokens are the ones the parser sees.
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Same three-way choice as mSEVENTY, for achtzig: 'a' selects lowercase, and 'A' followed by
	/// 'c' or 'C' selects the capitalized or all-caps form.
	/// </summary>
	[GrammarRule("EIGHTY")]
	private void mEIGHTY()
	{
		try
		{
			int _type = EIGHTY;
			int _channel = TokenChannels.Default;
			int alt2 = 3;
			try
			{
				int LA2_0 = input.LA(1);
				if ((LA2_0 == 'a'))
				{
					alt2 = 1;
				}
				else if ((LA2_0 == 'A'))
				{
					// Example: for "ACHTZIG", LA(2) is 'C', so alt2 becomes 3 and the all-caps
					// literal is matched.
					int LA2_2 = input.LA(2);
					if ((LA2_2 == 'c'))
					{
						alt2 = 2;
					}
					else if ((LA2_2 == 'C'))
					{
						alt2 = 3;
					}
					else
					{
						NoViableAltException nvae_d2s2 =
							new NoViableAltException("", 54, 2, input, 2);
						throw nvae_d2s2;
					}
				}
				else
				{
					// Reached for any first character other than 'a' or 'A'. The reported depth is
					// 1.
					NoViableAltException nvae_d2s0 =
						new NoViableAltException("", 54, 0, input, 1);
					throw nvae_d2s0;
				}
			}
			finally
			{
			}
			switch (alt2) 
			{
			case 1:
				{
				Match("achtzig"); 

				}
				break;
			case 2:
				{
				Match("Achtzig"); 

				}
				break;
			case 3:
				{
				Match("ACHTZIG"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches neunzig in three spellings. The choice rests on 'n' versus 'N' and then on the case
	/// of the 'e' that follows.
	/// </summary>
	[GrammarRule("NINETY")]
	private void mNINETY()
	{
		try
		{
			int _type = NINETY;
			int _channel = TokenChannels.Default;
			int alt3 = 3;
			try
			{
				int LA3_0 = input.LA(1);
				if ((LA3_0 == 'n'))
				{
					alt3 = 1;
				}
				else if ((LA3_0 == 'N'))
				{
					int LA3_2 = input.LA(2);
					if ((LA3_2 == 'e'))
					{
						alt3 = 2;
					}
					else if ((LA3_2 == 'E'))
					{
						alt3 = 3;
					}
					else
					{
						// An 'N' followed by anything other than 'e' or 'E' fails here, before
						// Match is called.
						NoViableAltException nvae_d3s2 =
							new NoViableAltException("", 55, 2, input, 2);
						throw nvae_d3s2;
					}
				}
				else
				{
					NoViableAltException nvae_d3s0 =
						new NoViableAltException("", 55, 0, input, 1);
					throw nvae_d3s0;
				}
			}
			finally
			{
			}
			switch (alt3) 
			{
			case 1:
				{
				// Only the first two characters were checked by prediction, so Match verifies the
				// other five.
				Match("neunzig"); 

				}
				break;
			case 2:
				{
				Match("Neunzig"); 

				}
				break;
			case 3:
				{
				Match("NEUNZIG"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches the eleven-letter zehnhundert. Even so, prediction reads only two characters,
	/// 'z'/'Z' and then 'e'/'E', and everything after them is left to Match.
	/// </summary>
	[GrammarRule("TENHUNDRED")]
	private void mTENHUNDRED()
	{
		try
		{
			int _type = TENHUNDRED;
			int _channel = TokenChannels.Default;
			int alt4 = 3;
			try
			{
				int LA4_0 = input.LA(1);
				if ((LA4_0 == 'z'))
				{
					alt4 = 1;
				}
				else if ((LA4_0 == 'Z'))
				{
					int LA4_2 = input.LA(2);
					if ((LA4_2 == 'e'))
					{
						alt4 = 2;
					}
					else if ((LA4_2 == 'E'))
					{
						alt4 = 3;
					}
					else
					{
						// A 'Z' followed by a character other than 'e' or 'E' cannot begin any
						// spelling of this word.
						NoViableAltException nvae_d4s2 =
							new NoViableAltException("", 56, 2, input, 2);
						throw nvae_d4s2;
					}
				}
				else
				{
					NoViableAltException nvae_d4s0 =
						new NoViableAltException("", 56, 0, input, 1);
					throw nvae_d4s0;
				}
			}
			finally
			{
			}
			switch (alt4) 
			{
			case 1:
				{
				// If the input ends partway through, for example "zehnhun", prediction has already
				// succeeded, so the failure comes from Match.
				Match("zehnhundert"); 

				}
				break;
			case 2:
				{
				Match("Zehnhundert"); 

				}
				break;
			case 3:
				{
				Match("ZEHNHUNDERT"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches hundert in three spellings, choosing by 'h'/'H' and then by the case of the 'u'.
	/// </summary>
	[GrammarRule("HUNDRED")]
	private void mHUNDRED()
	{
		try
		{
			int _type = HUNDRED;
			int _channel = TokenChannels.Default;
			int alt5 = 3;
			try
			{
				int LA5_0 = input.LA(1);
				if ((LA5_0 == 'h'))
				{
					alt5 = 1;
				}
				else if ((LA5_0 == 'H'))
				{
					int LA5_2 = input.LA(2);
					if ((LA5_2 == 'u'))
					{
						alt5 = 2;
					}
					else if ((LA5_2 == 'U'))
					{
						alt5 = 3;
					}
					else
					{
						NoViableAltException nvae_d5s2 =
							new NoViableAltException("", 57, 2, input, 2);
						throw nvae_d5s2;
					}
				}
				else
				{
					NoViableAltException nvae_d5s0 =
						new NoViableAltException("", 57, 0, input, 1);
					throw nvae_d5s0;
				}
			}
			finally
			{
			}
			switch (alt5) 
			{
			case 1:
				{
				// Because the method stops at the end of the literal, any following characters
				// stay in the input for the next token.
				Match("hundert"); 

				}
				break;
			case 2:
				{
				Match("Hundert"); 

				}
				break;
			case 3:
				{
				Match("HUNDERT"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches only the seven-letter tausend. Since the method does not look past the literal, on
	/// "tausende" it would consume "tausend" and leave the 'e' in the input.
	/// </summary>
	[GrammarRule("THOUSAND")]
	private void mTHOUSAND()
	{
		try
		{
			int _type = THOUSAND;
			int _channel = TokenChannels.Default;
			int alt6 = 3;
			try
			{
				int LA6_0 = input.LA(1);
				if ((LA6_0 == 't'))
				{
					alt6 = 1;
				}
				else if ((LA6_0 == 'T'))
				{
					int LA6_2 = input.LA(2);
					// Example: for "Tausend", LA(2) is lowercase 'a', so alt6 becomes 2.
					if ((LA6_2 == 'a'))
					{
						alt6 = 2;
					}
					else if ((LA6_2 == 'A'))
					{
						alt6 = 3;
					}
					else
					{
						NoViableAltException nvae_d6s2 =
							new NoViableAltException("", 58, 2, input, 2);
						throw nvae_d6s2;
					}
				}
				else
				{
					NoViableAltException nvae_d6s0 =
						new NoViableAltException("", 58, 0, input, 1);
					throw nvae_d6s0;
				}
			}
			finally
			{
			}
			switch (alt6) 
			{
			case 1:
				{
				Match("tausend"); 

				}
				break;
			case 2:
				{
				Match("Tausend"); 

				}
				break;
			case 3:
				{
				Match("TAUSEND"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Accepts six spellings, tausende and tausender in lowercase, capitalized and all-caps form.
	/// Unlike the other rules, prediction reads up to nine characters, because the -e and -er forms
	/// share their first eight characters and only the ninth tells them apart.
	/// </summary>
	[GrammarRule("THOUSANDS")]
	private void mTHOUSANDS()
	{
		try
		{
			int _type = THOUSANDS;
			int _channel = TokenChannels.Default;
			// Every path through the prediction below either assigns alt7 or throws, so the
			// starting value never survives to the switch.
			int alt7 = 7;
			try
			{
				int LA7_0 = input.LA(1);
				// After a lowercase 't', every later character is compared against a lowercase
				// letter only. An input like "tAUSENDE" is therefore rejected here with a
				// NoViableAltException, not later in Match.
				if ((LA7_0 == 't'))
				{
					int LA7_2 = input.LA(2);
					if ((LA7_2 == 'a'))
					{
						int LA7_4 = input.LA(3);
						if ((LA7_4 == 'u'))
						{
							int LA7_7 = input.LA(4);
							if ((LA7_7 == 's'))
							{
								int LA7_10 = input.LA(5);
								if ((LA7_10 == 'e'))
								{
									int LA7_13 = input.LA(6);
									if ((LA7_13 == 'n'))
									{
										int LA7_16 = input.LA(7);
										if ((LA7_16 == 'd'))
										{
											// Position 8 must be 'e'. A bare "tausend" followed by
											// a space or by the end of input fails at this point,
											// so this rule never produces the seven-letter word.
											int LA7_19 = input.LA(8);
											if ((LA7_19 == 'e'))
											{
												int LA7_22 = input.LA(9);
												// The ninth character picks the ending: 'r' selects
												// "tausender" (alt 5), and anything else, including
												// the end of input, selects "tausende" (alt 2).
												// Example: "tausende " has a space at position 9,
												// which gives alt 2 and an eight-character match.
												if ((LA7_22 == 'r'))
												{
													alt7 = 5;
												}
												else 
												{
													alt7 = 2;
												}
											}
											else 
											{
												// The last constructor argument again names the
												// failing lookahead position, 8 here, and matches
												// the LA call just above.
												NoViableAltException nvae_d7s19 =
													new NoViableAltException("", 59, 19, input, 8);
												throw nvae_d7s19;
											}
										}
										else 
										{
											NoViableAltException nvae_d7s16 =
												new NoViableAltException("", 59, 16, input, 7);
											throw nvae_d7s16;
										}
									}
									else 
									{
										NoViableAltException nvae_d7s13 =
											new NoViableAltException("", 59, 13, input, 6);
										throw nvae_d7s13;
									}
								}
								else 
								{
									NoViableAltException nvae_d7s10 =
										new NoViableAltException("", 59, 10, input, 5);
									throw nvae_d7s10;
								}
							}
							else 
							{
								NoViableAltException nvae_d7s7 =
									new NoViableAltException("", 59, 7, input, 4);
								throw nvae_d7s7;
							}
						}
						else 
						{
							// Each failure deeper in the chain reports one more position: 3 here,
							// 4 for the next check, and so on up to 8.
							NoViableAltException nvae_d7s4 =
								new NoViableAltException("", 59, 4, input, 3);
							throw nvae_d7s4;
						}
					}
					else 
					{
						NoViableAltException nvae_d7s2 =
							new NoViableAltException("", 59, 2, input, 2);
						throw nvae_d7s2;
					}
				}
				else if ((LA7_0 == 'T'))
				{
					// After a capital 'T', the second character splits the path: lowercase 'a'
					// leads to the capitalized form and 'A' to the all-caps form. Each path then
					// requires that case for every remaining letter.
					int LA7_3 = input.LA(2);
					if ((LA7_3 == 'a'))
					{
						int LA7_5 = input.LA(3);
						if ((LA7_5 == 'u'))
						{
							int LA7_8 = input.LA(4);
							if ((LA7_8 == 's'))
							{
								int LA7_11 = input.LA(5);
								if ((LA7_11 == 'e'))
								{
									int LA7_14 = input.LA(6);
									if ((LA7_14 == 'n'))
									{
										int LA7_17 = input.LA(7);
										if ((LA7_17 == 'd'))
										{
											int LA7_20 = input.LA(8);
											if ((LA7_20 == 'e'))
											{
												int LA7_23 = input.LA(9);
												// The ninth-character test for the capitalized form:
												// 'r' gives alt 6, otherwise alt 3.
												if ((LA7_23 == 'r'))
												{
													alt7 = 6;
												}
												else 
												{
													alt7 = 3;
												}
											}
											else 
											{
												NoViableAltException nvae_d7s20 =
													new NoViableAltException("", 59, 20, input, 8);
												throw nvae_d7s20;
											}
										}
										else 
										{
											NoViableAltException nvae_d7s17 =
												new NoViableAltException("", 59, 17, input, 7);
											throw nvae_d7s17;
										}
									}
									else 
									{
										NoViableAltException nvae_d7s14 =
											new NoViableAltException("", 59, 14, input, 6);
										throw nvae_d7s14;
									}
								}
								else 
								{
									NoViableAltException nvae_d7s11 =
										new NoViableAltException("", 59, 11, input, 5);
									throw nvae_d7s11;
								}
							}
							else 
							{
								NoViableAltException nvae_d7s8 =
									new NoViableAltException("", 59, 8, input, 4);
								throw nvae_d7s8;
							}
						}
						else 
						{
							NoViableAltException nvae_d7s5 =
								new NoViableAltException("", 59, 5, input, 3);
							throw nvae_d7s5;
						}
					}
					else if ((LA7_3 == 'A'))
					{
						// On the all-caps path every later letter must be uppercase, so "TAusende"
						// fails at position 3.
						int LA7_6 = input.LA(3);
						if ((LA7_6 == 'U'))
						{
							int LA7_9 = input.LA(4);
							if ((LA7_9 == 'S'))
							{
								int LA7_12 = input.LA(5);
								if ((LA7_12 == 'E'))
								{
									int LA7_15 = input.LA(6);
									if ((LA7_15 == 'N'))
									{
										int LA7_18 = input.LA(7);
										if ((LA7_18 == 'D'))
										{
											int LA7_21 = input.LA(8);
											if ((LA7_21 == 'E'))
											{
												int LA7_24 = input.LA(9);
												// In the all-caps form only an uppercase 'R' at
												// position 9 counts. "TAUSENDEr" gives alt 4, Match
												// consumes "TAUSENDE", and the lowercase 'r' is left
												// in the input.
												if ((LA7_24 == 'R'))
												{
													alt7 = 7;
												}
												else 
												{
													alt7 = 4;
												}
											}
											else 
											{
												NoViableAltException nvae_d7s21 =
													new NoViableAltException("", 59, 21, input, 8);
												throw nvae_d7s21;
											}
										}
										else 
										{
											NoViableAltException nvae_d7s18 =
												new NoViableAltException("", 59, 18, input, 7);
											throw nvae_d7s18;
										}
									}
									else 
									{
										NoViableAltException nvae_d7s15 =
											new NoViableAltException("", 59, 15, input, 6);
										throw nvae_d7s15;
									}
								}
								else 
								{
									NoViableAltException nvae_d7s12 =
										new NoViableAltException("", 59, 12, input, 5);
									throw nvae_d7s12;
								}
							}
							else 
							{
								NoViableAltException nvae_d7s9 =
									new NoViableAltException("", 59, 9, input, 4);
								throw nvae_d7s9;
							}
						}
						else 
						{
							NoViableAltException nvae_d7s6 =
								new NoViableAltException("", 59, 6, input, 3);
							throw nvae_d7s6;
						}
					}
					else 
					{
						NoViableAltException nvae_d7s3 =
							new NoViableAltException("", 59, 3, input, 2);
						throw nvae_d7s3;
					}
				}
				else
				{
					// Any first character other than 't' or 'T' fails at position 1.
					NoViableAltException nvae_d7s0 =
						new NoViableAltException("", 59, 0, input, 1);
					throw nvae_d7s0;
				}
			}
			finally
			{
			}
			// Prediction only peeked through LA, so the input still stands at the token's first
			// character and Match re-reads all eight or nine characters it has already checked.
			switch (alt7) 
			{
			case 1:
				{
				}
				break;
			case 2:
				{
				Match("tausende"); 

				}
				break;
			case 3:
				{
				Match("Tausende"); 

				}
				break;
			case 4:
				{
				Match("TAUSENDE"); 

				}
				break;
			case 5:
				{
				// The nine-character form. A following 's', as in "tausenders", is not consumed
				// and stays for the next token.
				Match("tausender"); 

				}
				break;
			case 6:
				{
				Match("Tausender"); 

				}
				break;
			case 7:
				{
				Match("TAUSENDER"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches erste in three spellings. It shares its first five letters with the FIRST_N and
	/// FIRST_S rules but never reads the character after the literal. On "ersten" it would
	/// therefore consume "erste" and leave the 'n'.
	/// </summary>
	[GrammarRule("FIRST")]
	private void mFIRST()
	{
		try
		{
			int _type = FIRST;
			int _channel = TokenChannels.Default;
			int alt8 = 3;
			try
			{
				int LA8_0 = input.LA(1);
				if ((LA8_0 == 'e'))
				{
					alt8 = 1;
				}
				else if ((LA8_0 == 'E'))
				{
					// An 'E' must be followed by 'r' or 'R'. The lowercase branch above does not
					// look at the second letter at all.
					int LA8_2 = input.LA(2);
					if ((LA8_2 == 'r'))
					{
						alt8 = 2;
					}
					else if ((LA8_2 == 'R'))
					{
						alt8 = 3;
					}
					else
					{
						NoViableAltException nvae_d8s2 =
							new NoViableAltException("", 60, 2, input, 2);
						throw nvae_d8s2;
					}
				}
				else
				{
					NoViableAltException nvae_d8s0 =
						new NoViableAltException("", 60, 0, input, 1);
					throw nvae_d8s0;
				}
			}
			finally
			{
			}
			switch (alt8) 
			{
			case 1:
				{
				// Five characters are consumed. Lookahead was limited to two, so "erst" followed
				// by a different letter fails inside Match.
				Match("erste"); 

				}
				break;
			case 2:
				{
				Match("Erste"); 

				}
				break;
			case 3:
				{
				Match("ERSTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches ersten. The prediction is the same two-character test as in mFIRST, so the trailing
	/// 'n' is checked by Match alone.
	/// </summary>
	[GrammarRule("FIRST_N")]
	private void mFIRST_N()
	{
		try
		{
			int _type = FIRST_N;
			int _channel = TokenChannels.Default;
			int alt9 = 3;
			try
			{
				int LA9_0 = input.LA(1);
				if ((LA9_0 == 'e'))
				{
					alt9 = 1;
				}
				else if ((LA9_0 == 'E'))
				{
					int LA9_2 = input.LA(2);
					if ((LA9_2 == 'r'))
					{
						alt9 = 2;
					}
					else if ((LA9_2 == 'R'))
					{
						alt9 = 3;
					}
					else
					{
						// Same failure as in the other ordinal rules: an uppercase first letter
						// followed by a letter that fits no spelling, reported at position 2.
						NoViableAltException nvae_d9s2 =
							new NoViableAltException("", 61, 2, input, 2);
						throw nvae_d9s2;
					}
				}
				else
				{
					NoViableAltException nvae_d9s0 =
						new NoViableAltException("", 61, 0, input, 1);
					throw nvae_d9s0;
				}
			}
			finally
			{
			}
			switch (alt9) 
			{
			case 1:
				{
				Match("ersten"); 

				}
				break;
			case 2:
				{
				Match("Ersten"); 

				}
				break;
			case 3:
				{
				Match("ERSTEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches erstes. Example: for "ERSTES", LA(1) is 'E' and LA(2) is 'R', so alt10 becomes 3 and
	/// Match consumes all six uppercase letters.
	/// </summary>
	[GrammarRule("FIRST_S")]
	private void mFIRST_S()
	{
		try
		{
			int _type = FIRST_S;
			int _channel = TokenChannels.Default;
			int alt10 = 3;
			try
			{
				int LA10_0 = input.LA(1);
				if ((LA10_0 == 'e'))
				{
					alt10 = 1;
				}
				else if ((LA10_0 == 'E'))
				{
					int LA10_2 = input.LA(2);
					if ((LA10_2 == 'r'))
					{
						alt10 = 2;
					}
					else if ((LA10_2 == 'R'))
					{
						alt10 = 3;
					}
					else
					{
						NoViableAltException nvae_d10s2 =
							new NoViableAltException("", 62, 2, input, 2);
						throw nvae_d10s2;
					}
				}
				else
				{
					NoViableAltException nvae_d10s0 =
						new NoViableAltException("", 62, 0, input, 1);
					throw nvae_d10s0;
				}
			}
			finally
			{
			}
			switch (alt10) 
			{
			case 1:
				{
				// Whether the sixth letter is really 's' is decided only here, since prediction
				// stopped at the second character.
				Match("erstes"); 

				}
				break;
			case 2:
				{
				Match("Erstes"); 

				}
				break;
			case 3:
				{
				Match("ERSTES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches zweite in three spellings. Like mTENHUNDRED it starts with 'z' or 'Z', but here the
	/// second letter must be 'w' or 'W'.
	/// </summary>
	[GrammarRule("SECOND")]
	private void mSECOND()
	{
		try
		{
			int _type = SECOND;
			int _channel = TokenChannels.Default;
			int alt11 = 3;
			try
			{
				int LA11_0 = input.LA(1);
				if ((LA11_0 == 'z'))
				{
					alt11 = 1;
				}
				else if ((LA11_0 == 'Z'))
				{
					int LA11_2 = input.LA(2);
					if ((LA11_2 == 'w'))
					{
						alt11 = 2;
					}
					else if ((LA11_2 == 'W'))
					{
						alt11 = 3;
					}
					else
					{
						// "Ze..." is not accepted by this method. It fails at position 2, even
						// though another rule in this lexer starts with those letters.
						NoViableAltException nvae_d11s2 =
							new NoViableAltException("", 63, 2, input, 2);
						throw nvae_d11s2;
					}
				}
				else
				{
					NoViableAltException nvae_d11s0 =
						new NoViableAltException("", 63, 0, input, 1);
					throw nvae_d11s0;
				}
			}
			finally
			{
			}
			switch (alt11) 
			{
			case 1:
				{
				Match("zweite"); 

				}
				break;
			case 2:
				{
				Match("Zweite"); 

				}
				break;
			case 3:
				{
				Match("ZWEITE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches zweiten. Prediction is identical to mZWEITE, so the final 'n' is verified only by
	/// Match.
	/// </summary>
	[GrammarRule("SECOND_N")]
	private void mSECOND_N()
	{
		try
		{
			int _type = SECOND_N;
			int _channel = TokenChannels.Default;
			int alt12 = 3;
			try
			{
				int LA12_0 = input.LA(1);
				if ((LA12_0 == 'z'))
				{
					alt12 = 1;
				}
				else if ((LA12_0 == 'Z'))
				{
					int LA12_2 = input.LA(2);
					if ((LA12_2 == 'w'))
					{
						alt12 = 2;
					}
					else if ((LA12_2 == 'W'))
					{
						alt12 = 3;
					}
					else
					{
						NoViableAltException nvae_d12s2 =
							new NoViableAltException("", 64, 2, input, 2);
						throw nvae_d12s2;
					}
				}
				else
				{
					NoViableAltException nvae_d12s0 =
						new NoViableAltException("", 64, 0, input, 1);
					throw nvae_d12s0;
				}
			}
			finally
			{
			}
			switch (alt12) 
			{
			case 1:
				{
				// Seven characters are consumed. A shorter input such as "zweite" followed by a
				// space fails on the eighth.
				Match("zweiten"); 

				}
				break;
			case 2:
				{
				Match("Zweiten"); 

				}
				break;
			case 3:
				{
				Match("ZWEITEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches zweites, the -s counterpart of mSECOND_N, choosing the spelling in the same way.
	/// </summary>
	[GrammarRule("SECOND_S")]
	private void mSECOND_S()
	{
		try
		{
			int _type = SECOND_S;
			int _channel = TokenChannels.Default;
			int alt13 = 3;
			try
			{
				int LA13_0 = input.LA(1);
				if ((LA13_0 == 'z'))
				{
					alt13 = 1;
				}
				else if ((LA13_0 == 'Z'))
				{
					int LA13_2 = input.LA(2);
					if ((LA13_2 == 'w'))
					{
						alt13 = 2;
					}
					else if ((LA13_2 == 'W'))
					{
						alt13 = 3;
					}
					else
					{
						NoViableAltException nvae_d13s2 =
							new NoViableAltException("", 65, 2, input, 2);
						throw nvae_d13s2;
					}
				}
				else
				{
					NoViableAltException nvae_d13s0 =
						new NoViableAltException("", 65, 0, input, 1);
					throw nvae_d13s0;
				}
			}
			finally
			{
			}
			switch (alt13) 
			{
			case 1:
				{
				// The trailing 's' is checked only here.
				Match("zweites"); 

				}
				break;
			case 2:
				{
				Match("Zweites"); 

				}
				break;
			case 3:
				{
				Match("ZWEITES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches dritte. The choice rests on 'd'/'D' and then on the case of the 'r'.
	/// </summary>
	[GrammarRule("THIRD")]
	private void mTHIRD()
	{
		try
		{
			int _type = THIRD;
			int _channel = TokenChannels.Default;
			int alt14 = 3;
			try
			{
				int LA14_0 = input.LA(1);
				if ((LA14_0 == 'd'))
				{
					alt14 = 1;
				}
				else if ((LA14_0 == 'D'))
				{
					int LA14_2 = input.LA(2);
					if ((LA14_2 == 'r'))
					{
						alt14 = 2;
					}
					else if ((LA14_2 == 'R'))
					{
						alt14 = 3;
					}
					else
					{
						// A 'D' followed by anything but 'r' or 'R' fails at position 2.
						NoViableAltException nvae_d14s2 =
							new NoViableAltException("", 66, 2, input, 2);
						throw nvae_d14s2;
					}
				}
				else
				{
					NoViableAltException nvae_d14s0 =
						new NoViableAltException("", 66, 0, input, 1);
					throw nvae_d14s0;
				}
			}
			finally
			{
			}
			switch (alt14) 
			{
			case 1:
				{
				Match("dritte"); 

				}
				break;
			case 2:
				{
				Match("Dritte"); 

				}
				break;
			case 3:
				{
				Match("DRITTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches dritten. Like the other -n rules, it leaves the final letter to Match.
	/// </summary>
	[GrammarRule("THIRD_N")]
	private void mTHIRD_N()
	{
		try
		{
			int _type = THIRD_N;
			int _channel = TokenChannels.Default;
			int alt15 = 3;
			try
			{
				int LA15_0 = input.LA(1);
				if ((LA15_0 == 'd'))
				{
					alt15 = 1;
				}
				else if ((LA15_0 == 'D'))
				{
					int LA15_2 = input.LA(2);
					if ((LA15_2 == 'r'))
					{
						alt15 = 2;
					}
					else if ((LA15_2 == 'R'))
					{
						alt15 = 3;
					}
					else
					{
						NoViableAltException nvae_d15s2 =
							new NoViableAltException("", 67, 2, input, 2);
						throw nvae_d15s2;
					}
				}
				else
				{
					NoViableAltException nvae_d15s0 =
						new NoViableAltException("", 67, 0, input, 1);
					throw nvae_d15s0;
				}
			}
			finally
			{
			}
			switch (alt15) 
			{
			case 1:
				{
				// If the input is only "dritte", Match fails at the missing seventh character.
				Match("dritten"); 

				}
				break;
			case 2:
				{
				Match("Dritten"); 

				}
				break;
			case 3:
				{
				Match("DRITTEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches drittes. The prediction is the same as in mTHIRD and mTHIRD_N.
	/// </summary>
	[GrammarRule("THIRD_S")]
	private void mTHIRD_S()
	{
		try
		{
			int _type = THIRD_S;
			int _channel = TokenChannels.Default;
			int alt16 = 3;
			try
			{
				int LA16_0 = input.LA(1);
				if ((LA16_0 == 'd'))
				{
					alt16 = 1;
				}
				else if ((LA16_0 == 'D'))
				{
					int LA16_2 = input.LA(2);
					if ((LA16_2 == 'r'))
					{
						alt16 = 2;
					}
					else if ((LA16_2 == 'R'))
					{
						alt16 = 3;
					}
					else
					{
						NoViableAltException nvae_d16s2 =
							new NoViableAltException("", 68, 2, input, 2);
						throw nvae_d16s2;
					}
				}
				else
				{
					NoViableAltException nvae_d16s0 =
						new NoViableAltException("", 68, 0, input, 1);
					throw nvae_d16s0;
				}
			}
			finally
			{
			}
			switch (alt16) 
			{
			case 1:
				{
				// Match consumes seven characters, and anything after them is left for the next
				// token.
				Match("drittes"); 

				}
				break;
			case 2:
				{
				Match("Drittes"); 

				}
				break;
			case 3:
				{
				Match("DRITTES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches vierte. The choice rests on 'v'/'V' and then on the case of the 'i'.
	/// </summary>
	[GrammarRule("FOURTH")]
	private void mFOURTH()
	{
		try
		{
			int _type = FOURTH;
			int _channel = TokenChannels.Default;
			int alt17 = 3;
			try
			{
				int LA17_0 = input.LA(1);
				if ((LA17_0 == 'v'))
				{
					alt17 = 1;
				}
				else if ((LA17_0 == 'V'))
				{
					int LA17_2 = input.LA(2);
					if ((LA17_2 == 'i'))
					{
						alt17 = 2;
					}
					else if ((LA17_2 == 'I'))
					{
						alt17 = 3;
					}
					else
					{
						// A 'V' followed by a letter other than 'i' or 'I' fails at position 2.
						NoViableAltException nvae_d17s2 =
							new NoViableAltException("", 69, 2, input, 2);
						throw nvae_d17s2;
					}
				}
				else
				{
					NoViableAltException nvae_d17s0 =
						new NoViableAltException("", 69, 0, input, 1);
					throw nvae_d17s0;
				}
			}
			finally
			{
			}
			switch (alt17) 
			{
			case 1:
				{
				Match("vierte"); 

				}
				break;
			case 2:
				{
				Match("Vierte"); 

				}
				break;
			case 3:
				{
				Match("VIERTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches vierten, using the same two-character prediction as mFOURTH.
	/// </summary>
	[GrammarRule("FOURTH_N")]
	private void mFOURTH_N()
	{
		try
		{
			int _type = FOURTH_N;
			int _channel = TokenChannels.Default;
			int alt18 = 3;
			try
			{
				int LA18_0 = input.LA(1);
				if ((LA18_0 == 'v'))
				{
					alt18 = 1;
				}
				else if ((LA18_0 == 'V'))
				{
					int LA18_2 = input.LA(2);
					if ((LA18_2 == 'i'))
					{
						alt18 = 2;
					}
					else if ((LA18_2 == 'I'))
					{
						alt18 = 3;
					}
					else
					{
						NoViableAltException nvae_d18s2 =
							new NoViableAltException("", 70, 2, input, 2);
						throw nvae_d18s2;
					}
				}
				else
				{
					NoViableAltException nvae_d18s0 =
						new NoViableAltException("", 70, 0, input, 1);
					throw nvae_d18s0;
				}
			}
			finally
			{
			}
			switch (alt18) 
			{
			case 1:
				{
				// The final 'n' is verified only by Match.
				Match("vierten"); 

				}
				break;
			case 2:
				{
				Match("Vierten"); 

				}
				break;
			case 3:
				{
				Match("VIERTEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches viertes, the -s counterpart of mFOURTH_N.
	/// </summary>
	[GrammarRule("FOURTH_S")]
	private void mFOURTH_S()
	{
		try
		{
			int _type = FOURTH_S;
			int _channel = TokenChannels.Default;
			int alt19 = 3;
			try
			{
				int LA19_0 = input.LA(1);
				if ((LA19_0 == 'v'))
				{
					alt19 = 1;
				}
				else if ((LA19_0 == 'V'))
				{
					int LA19_2 = input.LA(2);
					if ((LA19_2 == 'i'))
					{
						alt19 = 2;
					}
					else if ((LA19_2 == 'I'))
					{
						alt19 = 3;
					}
					else
					{
						NoViableAltException nvae_d19s2 =
							new NoViableAltException("", 71, 2, input, 2);
						throw nvae_d19s2;
					}
				}
				else
				{
					NoViableAltException nvae_d19s0 =
						new NoViableAltException("", 71, 0, input, 1);
					throw nvae_d19s0;
				}
			}
			finally
			{
			}
			switch (alt19) 
			{
			case 1:
				{
				// The final 's' is verified only by Match.
				Match("viertes"); 

				}
				break;
			case 2:
				{
				Match("Viertes"); 

				}
				break;
			case 3:
				{
				Match("VIERTES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches fünfte in three spellings. The second character is the umlauted u, lowercase after
	/// 'F' for the capitalized form and uppercase for the all-caps form.
	/// </summary>
	[GrammarRule("FIFTH")]
	private void mFIFTH()
	{
		try
		{
			int _type = FIFTH;
			int _channel = TokenChannels.Default;
			int alt20 = 3;
			try
			{
				int LA20_0 = input.LA(1);
				if ((LA20_0 == 'f'))
				{
					alt20 = 1;
				}
				else if ((LA20_0 == 'F'))
				{
					int LA20_2 = input.LA(2);
					// The lookahead compares the umlaut by its Unicode code point, while the Match
					// literals spell it directly. Both must denote the same character, or
					// prediction succeeds and Match then fails.
					if ((LA20_2 == '\u00FC'))
					{
						alt20 = 2;
					}
					else if ((LA20_2 == '\u00DC'))
					{
						alt20 = 3;
					}
					else
					{
						NoViableAltException nvae_d20s2 =
							new NoViableAltException("", 72, 2, input, 2);
						throw nvae_d20s2;
					}
				}
				else
				{
					// Any first character other than 'f' or 'F' fails at position 1.
					NoViableAltException nvae_d20s0 =
						new NoViableAltException("", 72, 0, input, 1);
					throw nvae_d20s0;
				}
			}
			finally
			{
			}
			switch (alt20) 
			{
			case 1:
				{
				Match("fünfte"); 

				}
				break;
			case 2:
				{
				Match("Fünfte"); 

				}
				break;
			case 3:
				{
				Match("FÜNFTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches fünften. It uses the same umlaut test on the second character as mFIFTH.
	/// </summary>
	[GrammarRule("FIFTH_N")]
	private void mFIFTH_N()
	{
		try
		{
			int _type = FIFTH_N;
			int _channel = TokenChannels.Default;
			int alt21 = 3;
			try
			{
				int LA21_0 = input.LA(1);
				if ((LA21_0 == 'f'))
				{
					alt21 = 1;
				}
				else if ((LA21_0 == 'F'))
				{
					int LA21_2 = input.LA(2);
					if ((LA21_2 == '\u00FC'))
					{
						alt21 = 2;
					}
					else if ((LA21_2 == '\u00DC'))
					{
						alt21 = 3;
					}
					else
					{
						NoViableAltException nvae_d21s2 =
							new NoViableAltException("", 73, 2, input, 2);
						throw nvae_d21s2;
					}
				}
				else
				{
					NoViableAltException nvae_d21s0 =
						new NoViableAltException("", 73, 0, input, 1);
					throw nvae_d21s0;
				}
			}
			finally
			{
			}
			switch (alt21) 
			{
			case 1:
				{
				// Seven characters are consumed, counting the umlaut as one.
				Match("fünften"); 

				}
				break;
			case 2:
				{
				Match("Fünften"); 

				}
				break;
			case 3:
				{
				Match("FÜNFTEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches fünftes. Only the trailing 's' differs from mFIFTH_N, and only Match checks it.
	/// </summary>
	[GrammarRule("FIFTH_S")]
	private void mFIFTH_S()
	{
		try
		{
			int _type = FIFTH_S;
			int _channel = TokenChannels.Default;
			int alt22 = 3;
			try
			{
				int LA22_0 = input.LA(1);
				if ((LA22_0 == 'f'))
				{
					alt22 = 1;
				}
				else if ((LA22_0 == 'F'))
				{
					int LA22_2 = input.LA(2);
					if ((LA22_2 == '\u00FC'))
					{
						alt22 = 2;
					}
					else if ((LA22_2 == '\u00DC'))
					{
						alt22 = 3;
					}
					else
					{
						NoViableAltException nvae_d22s2 =
							new NoViableAltException("", 74, 2, input, 2);
						throw nvae_d22s2;
					}
				}
				else
				{
					NoViableAltException nvae_d22s0 =
						new NoViableAltException("", 74, 0, input, 1);
					throw nvae_d22s0;
				}
			}
			finally
			{
			}
			switch (alt22) 
			{
			case 1:
				{
				// The final 's' is verified here, not in the prediction.
				Match("fünftes"); 

				}
				break;
			case 2:
				{
				Match("Fünftes"); 

				}
				break;
			case 3:
				{
				Match("FÜNFTES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches sechste. After 'S' the second letter must be 'e' or 'E', which differs from mSEVENTY
	/// and mSEVENTH, where it is 'i' or 'I'.
	/// </summary>
	[GrammarRule("SIXTH")]
	private void mSIXTH()
	{
		try
		{
			int _type = SIXTH;
			int _channel = TokenChannels.Default;
			int alt23 = 3;
			try
			{
				int LA23_0 = input.LA(1);
				if ((LA23_0 == 's'))
				{
					alt23 = 1;
				}
				else if ((LA23_0 == 'S'))
				{
					int LA23_2 = input.LA(2);
					if ((LA23_2 == 'e'))
					{
						alt23 = 2;
					}
					else if ((LA23_2 == 'E'))
					{
						alt23 = 3;
					}
					else
					{
						// "Si..." is rejected here at position 2, even though other rules in this
						// lexer accept that start.
						NoViableAltException nvae_d23s2 =
							new NoViableAltException("", 75, 2, input, 2);
						throw nvae_d23s2;
					}
				}
				else
				{
					NoViableAltException nvae_d23s0 =
						new NoViableAltException("", 75, 0, input, 1);
					throw nvae_d23s0;
				}
			}
			finally
			{
			}
			switch (alt23) 
			{
			case 1:
				{
				Match("sechste"); 

				}
				break;
			case 2:
				{
				Match("Sechste"); 

				}
				break;
			case 3:
				{
				Match("SECHSTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches sechsten in three spellings, using the same prediction as mSIXTH.
	/// </summary>
	[GrammarRule("SIXTH_N")]
	private void mSIXTH_N()
	{
		try
		{
			int _type = SIXTH_N;
			int _channel = TokenChannels.Default;
			int alt24 = 3;
			try
			{
				int LA24_0 = input.LA(1);
				if ((LA24_0 == 's'))
				{
					alt24 = 1;
				}
				else if ((LA24_0 == 'S'))
				{
					int LA24_2 = input.LA(2);
					if ((LA24_2 == 'e'))
					{
						alt24 = 2;
					}
					else if ((LA24_2 == 'E'))
					{
						alt24 = 3;
					}
					else
					{
						NoViableAltException nvae_d24s2 =
							new NoViableAltException("", 76, 2, input, 2);
						throw nvae_d24s2;
					}
				}
				else
				{
					NoViableAltException nvae_d24s0 =
						new NoViableAltException("", 76, 0, input, 1);
					throw nvae_d24s0;
				}
			}
			finally
			{
			}
			switch (alt24) 
			{
			case 1:
				{
				// Eight characters are consumed, and the final 'n' is checked only by Match.
				Match("sechsten"); 

				}
				break;
			case 2:
				{
				Match("Sechsten"); 

				}
				break;
			case 3:
				{
				Match("SECHSTEN"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches sechstes, the -s counterpart of mSIXTH_N.
	/// </summary>
	[GrammarRule("SIXTH_S")]
	private void mSIXTH_S()
	{
		try
		{
			int _type = SIXTH_S;
			int _channel = TokenChannels.Default;
			int alt25 = 3;
			try
			{
				int LA25_0 = input.LA(1);
				if ((LA25_0 == 's'))
				{
					alt25 = 1;
				}
				else if ((LA25_0 == 'S'))
				{
					int LA25_2 = input.LA(2);
					if ((LA25_2 == 'e'))
					{
						alt25 = 2;
					}
					else if ((LA25_2 == 'E'))
					{
						alt25 = 3;
					}
					else
					{
						NoViableAltException nvae_d25s2 =
							new NoViableAltException("", 77, 2, input, 2);
						throw nvae_d25s2;
					}
				}
				else
				{
					NoViableAltException nvae_d25s0 =
						new NoViableAltException("", 77, 0, input, 1);
					throw nvae_d25s0;
				}
			}
			finally
			{
			}
			switch (alt25) 
			{
			case 1:
				{
				// The final 's' is verified only here.
				Match("sechstes"); 

				}
				break;
			case 2:
				{
				Match("Sechstes"); 

				}
				break;
			case 3:
				{
				Match("SECHSTES"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches siebte. It shares the first four letters "sieb" with siebzig and uses the same
	/// two-character prediction as mSEVENTY, so this method cannot tell the two words apart; Match
	/// fails at the fifth letter if the input is siebzig.
	/// </summary>
	[GrammarRule("SEVENTH")]
	private void mSEVENTH()
	{
		try
		{
			int _type = SEVENTH;
			int _channel = TokenChannels.Default;
			int alt26 = 3;
			try
			{
				int LA26_0 = input.LA(1);
				if ((LA26_0 == 's'))
				{
					alt26 = 1;
				}
				else if ((LA26_0 == 'S'))
				{
					int LA26_2 = input.LA(2);
					if ((LA26_2 == 'i'))
					{
						alt26 = 2;
					}
					else if ((LA26_2 == 'I'))
					{
						alt26 = 3;
					}
					else
					{
						// A capital 'S' followed by anything but 'i' or 'I' fails at position 2.
						NoViableAltException nvae_d26s2 =
							new NoViableAltException("", 78, 2, input, 2);
						throw nvae_d26s2;
					}
				}
				else
				{
					NoViableAltException nvae_d26s0 =
						new NoViableAltException("", 78, 0, input, 1);
					throw nvae_d26s0;
				}
			}
			finally
			{
			}
			switch (alt26) 
			{
			case 1:
				{
				Match("siebte"); 

				}
				break;
			case 2:
				{
				Match("Siebte"); 

				}
				break;
			case 3:
				{
				Match("SIEBTE"); 

				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}

	/// <summary>
	/// Matches siebten, the -n form of mSEVENTH, using the same two-character prediction.
	/// </summary>
	[GrammarRule("SEVENTH_N")]
	private void mSEVENTH_N()
	{
		try
		{
			int _type = SEVENTH_N;
			int _channel = TokenChannels.Default;
			int alt27 = 3;
			try
			{
				int LA27_0 = input.LA(1);
				if ((LA27_0 == 's'))
				{
					alt27 = 1;
				}
				else if ((LA27_0 == 'S'))
				{
					int LA27_2 = input.LA(2);
					if ((LA27_2 == 'i'))
					{
						alt27 = 2;
					}
					else if ((LA27_2 == 'I'))
					{
						alt27 = 3;
					}
					else
					{
						NoViableAltException nvae_d27s2 =
							new NoViableAltException("", 79, 2, input, 2);
						throw nvae_d27s2;
					}
				}
				else
				{
					NoViableAltException nvae_d27s0 =
						new NoViableAltException("", 79, 0, input, 1);
					throw nvae_d27s0;
				}
			}
			finally
			{
			}
			switch (alt27) 
			{
			case 1:
				{
				// Seven characters are consumed. Given "siebte" alone, Match fails at the missing
				// 'n'.
				Match("siebten"); 

				}
				break;
			case 2:
				{
				Match("Siebten"); 

				}
				break;
			case 3:
				{
				Match("SIEBTEN"); 

				}
				break;

			}
			// As in every rule here, type and channel are recorded only after the whole literal
			// has been matched.
			state.type = _type; state.channel = _channel;
		}
		finally
		{
		}
	}
}
