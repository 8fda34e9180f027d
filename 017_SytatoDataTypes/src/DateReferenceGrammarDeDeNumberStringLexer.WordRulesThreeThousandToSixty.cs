using Antlr.Runtime;

#pragma warning disable 168, 219
#pragma warning disable 162

internal partial class DateReferenceGrammarDeDeNumberStringLexer : Lexer {
	// $ANTLR start "THREE_THOUSAND"
	[GrammarRule("THREE_THOUSAND")]
	private void mTHREE_THOUSAND()
	{
		// This rule accepts one word in exactly three spellings: all lowercase, capitalised, and
		// all caps. It picks the spelling from at most two characters, then Match checks the full
		// literal.
		try
		{
			// The token type is fixed before any input is read. All three spellings give the same
			// type, so the parser never sees which spelling was used.
			int _type = THREE_THOUSAND;
			// The default channel makes the token visible to the parser. A rule whose tokens
			// should be skipped would need a different channel.
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:84:16: ( d r e i t a u s e n d | D r e i t a u s e n d | D R E I T A U S E N D )
			int alt1 = 3;
			try 
			{
				int LA1_0 = input.LA(1);
				// A lowercase first letter commits to the lowercase spelling at once.
				// "dREITAUSEND" therefore goes to case 1 and fails in Match at the 'R'.
				if ((LA1_0 == 'd'))
				{
					alt1 = 1;
				}
				else if ((LA1_0 == 'D'))
				{
					// An uppercase first letter is shared by the capitalised and all-caps forms,
					// so the case of the second character decides between them. For "DRei", the
					// 'R' selects case 3, and Match then fails at the 'e'.
					int LA1_2 = input.LA(2);
					if ((LA1_2 == 'r'))
					{
						alt1 = 2;
					}
					else if ((LA1_2 == 'R'))
					{
						alt1 = 3;
					}
					else 
					{
					    // The first character matched but the second fits no spelling, as in "Dx".
					    // The last argument, 2, is the lookahead depth that failed.
					    NoViableAltException nvae = new NoViableAltException("", 24, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    // The first character already rules out every spelling, so the error is raised
				    // at depth 1 and nothing has been consumed.
				    NoViableAltException nvae = new NoViableAltException("", 24, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			// Characters after the second are checked only by Match. A mismatch there is reported
			// by Match, not by a NoViableAltException from the decision above.
			switch (alt1) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:84:18: d r e i t a u s e n d
					Match("dreitausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:84:43: D r e i t a u s e n d
					Match("Dreitausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:84:68: D R E I T A U S E N D
					Match("DREITAUSEND"); 
					break;
			}
			  // These are assigned only after Match returns. If any step above throws, the state
			  // keeps whatever type and channel it had before.
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "THREE_THOUSAND"

	// $ANTLR start "FOUR_THOUSAND"
	[GrammarRule("FOUR_THOUSAND")]
	private void mFOUR_THOUSAND()
	{
		// This rule accepts "viertausend" in three spellings. The decision only ever looks at v/V
		// and then i/I.
		try
		{
			int _type = FOUR_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:85:15: ( v i e r t a u s e n d | V i e r t a u s e n d | V I E R T A U S E N D )
			int alt2 = 3;
			try 
			{
				int LA2_0 = input.LA(1);
				if ((LA2_0 == 'v'))
				{
					alt2 = 1;
				}
				else if ((LA2_0 == 'V'))
				{
					int LA2_2 = input.LA(2);
					if ((LA2_2 == 'i'))
					{
						alt2 = 2;
					}
					else if ((LA2_2 == 'I'))
					{
						alt2 = 3;
					}
					else 
					{
					    // Input such as "Vx" lands here at depth 2. This decision is numbered 25,
					    // while the THREE_THOUSAND decision is 24, so the two rules' errors can be
					    // told apart.
					    NoViableAltException nvae = new NoViableAltException("", 25, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 25, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt2) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:85:17: v i e r t a u s e n d
					Match("viertausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:85:42: V i e r t a u s e n d
					Match("Viertausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:85:67: V I E R T A U S E N D
					Match("VIERTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FOUR_THOUSAND"

	// $ANTLR start "FIVE_THOUSAND"
	[GrammarRule("FIVE_THOUSAND")]
	private void mFIVE_THOUSAND()
	{
		// This rule accepts "fünftausend" in three spellings. The second character must be the
		// single precomposed ü or Ü, so a plain u followed by a combining diaeresis does not
		// match.
		try
		{
			int _type = FIVE_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:86:14: ( f ü n f t a u s e n d | F ü n f t a u s e n d | F Ü N F T A U S E N D )
			int alt3 = 3;
			try 
			{
				int LA3_0 = input.LA(1);
				if ((LA3_0 == 'f'))
				{
					alt3 = 1;
				}
				else if ((LA3_0 == 'F'))
				{
					int LA3_2 = input.LA(2);
					// This is a comparison of single characters, so it only succeeds for the
					// precomposed umlaut.
					if ((LA3_2 == 'ü'))
					{
						alt3 = 2;
					}
					else if ((LA3_2 == 'Ü'))
					{
						alt3 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 26, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 26, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt3) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:86:16: f ü n f t a u s e n d
					Match("fünftausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:86:41: F ü n f t a u s e n d
					Match("Fünftausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:86:66: F Ü N F T A U S E N D
					Match("FÜNFTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FIVE_THOUSAND"

	// $ANTLR start "SIX_THOUSAND"
	[GrammarRule("SIX_THOUSAND")]
	private void mSIX_THOUSAND()
	{
		// This rule accepts "sechstausend" in three spellings. Its decision tests the same
		// characters as SIX_THOUSANDS and SIXTY: s, or S followed by e/E.
		try
		{
			int _type = SIX_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:87:13: ( s e c h s t a u s e n d | S e c h s t a u s e n d | S E C H S T A U S E N D )
			int alt4 = 3;
			try 
			{
				int LA4_0 = input.LA(1);
				if ((LA4_0 == 's'))
				{
					alt4 = 1;
				}
				else if ((LA4_0 == 'S'))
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
					    NoViableAltException nvae = new NoViableAltException("", 27, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 27, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt4) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:87:15: s e c h s t a u s e n d
					Match("sechstausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:87:40: S e c h s t a u s e n d
					Match("Sechstausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:87:65: S E C H S T A U S E N D
					Match("SECHSTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SIX_THOUSAND"

	// $ANTLR start "SEVEN_THOUSAND"
	[GrammarRule("SEVEN_THOUSAND")]
	private void mSEVEN_THOUSAND()
	{
		// This rule accepts "siebentausend" in three spellings. Its first character, s/S, is
		// shared with the SIX rules, and i/I as the second character only separates capitalised
		// from all-caps within this rule.
		try
		{
			int _type = SEVEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:88:15: ( s i e b e n t a u s e n d | S i e b e n t a u s e n d | S I E B E N T A U S E N D )
			int alt5 = 3;
			try 
			{
				int LA5_0 = input.LA(1);
				if ((LA5_0 == 's'))
				{
					alt5 = 1;
				}
				else if ((LA5_0 == 'S'))
				{
					int LA5_2 = input.LA(2);
					if ((LA5_2 == 'i'))
					{
						alt5 = 2;
					}
					else if ((LA5_2 == 'I'))
					{
						alt5 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 28, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 28, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt5) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:88:17: s i e b e n t a u s e n d
					Match("siebentausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:88:42: S i e b e n t a u s e n d
					Match("Siebentausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:88:67: S I E B E N T A U S E N D
					Match("SIEBENTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SEVEN_THOUSAND"

	// $ANTLR start "EIGHT_THOUSAND"
	[GrammarRule("EIGHT_THOUSAND")]
	private void mEIGHT_THOUSAND()
	{
		// This rule accepts "achttausend" in three spellings. "achtzehnhundert" and
		// "achttausender" begin the same way, and Match does not check what follows "achttausend".
		try
		{
			int _type = EIGHT_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:89:15: ( a c h t t a u s e n d | A c h t t a u s e n d | A C H T T A U S E N D )
			int alt6 = 3;
			try 
			{
				int LA6_0 = input.LA(1);
				if ((LA6_0 == 'a'))
				{
					alt6 = 1;
				}
				else if ((LA6_0 == 'A'))
				{
					int LA6_2 = input.LA(2);
					if ((LA6_2 == 'c'))
					{
						alt6 = 2;
					}
					else if ((LA6_2 == 'C'))
					{
						alt6 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 29, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 29, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt6) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:89:17: a c h t t a u s e n d
					Match("achttausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:89:42: A c h t t a u s e n d
					Match("Achttausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:89:67: A C H T T A U S E N D
					Match("ACHTTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "EIGHT_THOUSAND"

	// $ANTLR start "NINE_THOUSAND"
	[GrammarRule("NINE_THOUSAND")]
	private void mNINE_THOUSAND()
	{
		// This rule accepts "neuntausend" in three spellings. Decision 30's errors are raised at
		// depth 1 for a wrong first letter and at depth 2 for "N" followed by anything other than
		// e/E.
		try
		{
			int _type = NINE_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:90:14: ( n e u n t a u s e n d | N e u n t a u s e n d | N E U N T A U S E N D )
			int alt7 = 3;
			try 
			{
				int LA7_0 = input.LA(1);
				if ((LA7_0 == 'n'))
				{
					alt7 = 1;
				}
				else if ((LA7_0 == 'N'))
				{
					int LA7_2 = input.LA(2);
					if ((LA7_2 == 'e'))
					{
						alt7 = 2;
					}
					else if ((LA7_2 == 'E'))
					{
						alt7 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 30, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 30, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt7) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:90:16: n e u n t a u s e n d
					Match("neuntausend"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:90:41: N e u n t a u s e n d
					Match("Neuntausend"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:90:66: N E U N T A U S E N D
					Match("NEUNTAUSEND"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "NINE_THOUSAND"

	// $ANTLR start "THIRTEEN_THOUSAND"
	[GrammarRule("THIRTEEN_THOUSAND")]
	private void mTHIRTEEN_THOUSAND()
	{
		// The token type is THIRTEEN_THOUSAND, but the words matched below end in "hundert", not
		// "tausend". Code that reads this token type gets one of these three spellings.
		try
		{
			int _type = THIRTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:91:18: ( d r e i z e h n h u n d e r t | D r e i z e h n h u n d e r t | D R E I Z E H N H U N D E R T )
			int alt8 = 3;
			try 
			{
				int LA8_0 = input.LA(1);
				if ((LA8_0 == 'd'))
				{
					alt8 = 1;
				}
				else if ((LA8_0 == 'D'))
				{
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
					    NoViableAltException nvae = new NoViableAltException("", 31, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 31, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt8) 
			{
				// This is the year word "dreizehnhundert". Its first two characters are the same
				// as in "dreitausend" and "dreißig", so this decision alone cannot tell those
				// rules apart.
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:91:20: d r e i z e h n h u n d e r t
					Match("dreizehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:91:45: D r e i z e h n h u n d e r t
					Match("Dreizehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:91:70: D R E I Z E H N H U N D E R T
					Match("DREIZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "THIRTEEN_THOUSAND"

	// $ANTLR start "FOURTEEN_THOUSAND"
	[GrammarRule("FOURTEEN_THOUSAND")]
	private void mFOURTEEN_THOUSAND()
	{
		// This rule uses the same two-character decision as FOUR_THOUSAND. Only Match, from the
		// fifth character on ("z" rather than "t"), separates "vierzehnhundert" from
		// "viertausend".
		try
		{
			int _type = FOURTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:92:17: ( v i e r z e h n h u n d e r t | V i e r z e h n h u n d e r t | V I E R Z E H N H U N D E R T )
			int alt9 = 3;
			try 
			{
				int LA9_0 = input.LA(1);
				if ((LA9_0 == 'v'))
				{
					alt9 = 1;
				}
				else if ((LA9_0 == 'V'))
				{
					int LA9_2 = input.LA(2);
					if ((LA9_2 == 'i'))
					{
						alt9 = 2;
					}
					else if ((LA9_2 == 'I'))
					{
						alt9 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 32, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 32, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt9) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:92:19: v i e r z e h n h u n d e r t
					Match("vierzehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:92:44: V i e r z e h n h u n d e r t
					Match("Vierzehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:92:69: V I E R Z E H N H U N D E R T
					Match("VIERZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FOURTEEN_THOUSAND"

	// $ANTLR start "FIFTEEN_THOUSAND"
	[GrammarRule("FIFTEEN_THOUSAND")]
	private void mFIFTEEN_THOUSAND()
	{
		// This rule accepts "fünfzehnhundert" in three spellings, with the same precomposed-umlaut
		// rule as the other "fünf" words.
		try
		{
			int _type = FIFTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:93:16: ( f ü n f z e h n h u n d e r t | F ü n f z e h n h u n d e r t | F Ü N F Z E H N H U N D E R T )
			int alt10 = 3;
			try 
			{
				int LA10_0 = input.LA(1);
				if ((LA10_0 == 'f'))
				{
					alt10 = 1;
				}
				else if ((LA10_0 == 'F'))
				{
					int LA10_2 = input.LA(2);
					if ((LA10_2 == 'ü'))
					{
						alt10 = 2;
					}
					else if ((LA10_2 == 'Ü'))
					{
						alt10 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 33, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 33, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt10) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:93:18: f ü n f z e h n h u n d e r t
					Match("fünfzehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:93:43: F ü n f z e h n h u n d e r t
					Match("Fünfzehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:93:68: F Ü N F Z E H N H U N D E R T
					Match("FÜNFZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FIFTEEN_THOUSAND"

	// $ANTLR start "SIXTEEN_THOUSAND"
	[GrammarRule("SIXTEEN_THOUSAND")]
	private void mSIXTEEN_THOUSAND()
	{
		// This rule accepts "sechszehnhundert" in three spellings. The s after "sech" is required
		// here, unlike in "sechzig".
		try
		{
			int _type = SIXTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:94:16: ( s e c h s z e h n h u n d e r t | S e c h s z e h n h u n d e r t | S E C H S Z E H N H U N D E R T )
			int alt11 = 3;
			try 
			{
				int LA11_0 = input.LA(1);
				if ((LA11_0 == 's'))
				{
					alt11 = 1;
				}
				else if ((LA11_0 == 'S'))
				{
					int LA11_2 = input.LA(2);
					if ((LA11_2 == 'e'))
					{
						alt11 = 2;
					}
					else if ((LA11_2 == 'E'))
					{
						alt11 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 34, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 34, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt11) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:94:18: s e c h s z e h n h u n d e r t
					Match("sechszehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:94:43: S e c h s z e h n h u n d e r t
					Match("Sechszehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:94:68: S E C H S Z E H N H U N D E R T
					Match("SECHSZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SIXTEEN_THOUSAND"

	// $ANTLR start "SEVENTEEN_THOUSAND"
	[GrammarRule("SEVENTEEN_THOUSAND")]
	private void mSEVENTEEN_THOUSAND()
	{
		// This rule accepts "siebenzehnhundert" in three spellings. The literal is exactly this
		// one, so the shorter form "siebzehnhundert" fails in Match after "sieb".
		try
		{
			int _type = SEVENTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:95:18: ( s i e b e n z e h n h u n d e r t | S i e b e n z e h n h u n d e r t | S I E B E N Z E H N H U N D E R T )
			int alt12 = 3;
			try 
			{
				int LA12_0 = input.LA(1);
				if ((LA12_0 == 's'))
				{
					alt12 = 1;
				}
				else if ((LA12_0 == 'S'))
				{
					int LA12_2 = input.LA(2);
					if ((LA12_2 == 'i'))
					{
						alt12 = 2;
					}
					else if ((LA12_2 == 'I'))
					{
						alt12 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 35, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 35, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt12) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:95:20: s i e b e n z e h n h u n d e r t
					Match("siebenzehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:95:45: S i e b e n z e h n h u n d e r t
					Match("Siebenzehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:95:70: S I E B E N Z E H N H U N D E R T
					Match("SIEBENZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SEVENTEEN_THOUSAND"

	// $ANTLR start "EIGHTEEN_THOUSAND"
	[GrammarRule("EIGHTEEN_THOUSAND")]
	private void mEIGHTEEN_THOUSAND()
	{
		// This rule accepts "achtzehnhundert" in three spellings. Its decision is the same as in
		// the other "acht" rules, with errors numbered 36.
		try
		{
			int _type = EIGHTEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:96:17: ( a c h t z e h n h u n d e r t | A c h t z e h n h u n d e r t | A C H T Z E H N H U N D E R T )
			int alt13 = 3;
			try 
			{
				int LA13_0 = input.LA(1);
				if ((LA13_0 == 'a'))
				{
					alt13 = 1;
				}
				else if ((LA13_0 == 'A'))
				{
					int LA13_2 = input.LA(2);
					if ((LA13_2 == 'c'))
					{
						alt13 = 2;
					}
					else if ((LA13_2 == 'C'))
					{
						alt13 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 36, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 36, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt13) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:96:19: a c h t z e h n h u n d e r t
					Match("achtzehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:96:44: A c h t z e h n h u n d e r t
					Match("Achtzehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:96:69: A C H T Z E H N H U N D E R T
					Match("ACHTZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "EIGHTEEN_THOUSAND"

	// $ANTLR start "NINETEEN_THOUSAND"
	[GrammarRule("NINETEEN_THOUSAND")]
	private void mNINETEEN_THOUSAND()
	{
		// This rule accepts "neunzehnhundert" in three spellings. The all-caps form must be
		// uppercase throughout, so "NEUNzehnhundert" fails in Match at the 'z'.
		try
		{
			int _type = NINETEEN_THOUSAND;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:97:18: ( n e u n z e h n h u n d e r t | N e u n z e h n h u n d e r t | N E U N Z E H N H U N D E R T )
			int alt14 = 3;
			try 
			{
				int LA14_0 = input.LA(1);
				if ((LA14_0 == 'n'))
				{
					alt14 = 1;
				}
				else if ((LA14_0 == 'N'))
				{
					int LA14_2 = input.LA(2);
					if ((LA14_2 == 'e'))
					{
						alt14 = 2;
					}
					else if ((LA14_2 == 'E'))
					{
						alt14 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 37, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 37, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt14) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:97:20: n e u n z e h n h u n d e r t
					Match("neunzehnhundert"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:97:45: N e u n z e h n h u n d e r t
					Match("Neunzehnhundert"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:97:70: N E U N Z E H N H U N D E R T
					Match("NEUNZEHNHUNDERT"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "NINETEEN_THOUSAND"

	// $ANTLR start "ONE_THOUSANDS"
	[GrammarRule("ONE_THOUSANDS")]
	private void mONE_THOUSANDS()
	{
		try
		{
			int _type = ONE_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:99:14: ( e i n t a u s e n d e r | E i n t a u s e n d e r | E I N T A U S E N D E R | t a u s e n d e | T a u s e n d e | T A U S E N D E )
			int alt15 = 6;
			try 
			{
				// The first character alone separates the two words: e/E against t/T. Only an
				// uppercase first letter needs a second character to tell the capitalised form
				// from the all-caps form.
				int LA15_0 = input.LA(1);
				if ((LA15_0 == 'e'))
				{
					alt15 = 1;
				}
				else if ((LA15_0 == 'E'))
				{
					int LA15_2 = input.LA(2);
					if ((LA15_2 == 'i'))
					{
						alt15 = 2;
					}
					else if ((LA15_2 == 'I'))
					{
						alt15 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 38, 2, input, 2);
					    throw nvae;
					}
				}
				else if ((LA15_0 == 't'))
				{
					alt15 = 4;
				}
				else if ((LA15_0 == 'T'))
				{
					int LA15_4 = input.LA(2);
					if ((LA15_4 == 'a'))
					{
						alt15 = 5;
					}
					else if ((LA15_4 == 'A'))
					{
						alt15 = 6;
					}
					else 
					{
					    // Input such as "Tx" fails at the second character. The state number is 4
					    // here, not 2, because this decision has a second uppercase branch.
					    NoViableAltException nvae = new NoViableAltException("", 38, 4, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    // Any first character other than e, E, t or T fails at depth 1, before
				    // anything is consumed.
				    NoViableAltException nvae = new NoViableAltException("", 38, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			// Two different words share one token type here. Alternatives 1–3 are "eintausender"
			// and alternatives 4–6 are "tausende", each in lowercase, capitalised and all-caps
			// spelling.
			switch (alt15) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:16: e i n t a u s e n d e r
					Match("eintausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:41: E i n t a u s e n d e r
					Match("Eintausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:66: E I N T A U S E N D E R
					Match("EINTAUSENDER"); 
					break;
				case 4 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:92: t a u s e n d e
					Match("tausende"); 
					break;
				case 5 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:114: T a u s e n d e
					Match("Tausende"); 
					break;
				case 6 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:99:136: T A U S E N D E
					Match("TAUSENDE"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "ONE_THOUSANDS"

	// $ANTLR start "TWO_THOUSANDS"
	[GrammarRule("TWO_THOUSANDS")]
	private void mTWO_THOUSANDS()
	{
		// This rule accepts "zweitausender" in three spellings. TEN and TWENTY also start with
		// z/Z, and "Zw" is the same two-character prefix as in "Zwanzig".
		try
		{
			int _type = TWO_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:100:14: ( z w e i t a u s e n d e r | Z w e i t a u s e n d e r | Z W E I T A U S E N D E R )
			int alt16 = 3;
			try 
			{
				int LA16_0 = input.LA(1);
				if ((LA16_0 == 'z'))
				{
					alt16 = 1;
				}
				else if ((LA16_0 == 'Z'))
				{
					int LA16_2 = input.LA(2);
					if ((LA16_2 == 'w'))
					{
						alt16 = 2;
					}
					else if ((LA16_2 == 'W'))
					{
						alt16 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 39, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 39, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt16) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:100:16: z w e i t a u s e n d e r
					Match("zweitausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:100:41: Z w e i t a u s e n d e r
					Match("Zweitausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:100:66: Z W E I T A U S E N D E R
					Match("ZWEITAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "TWO_THOUSANDS"

	// $ANTLR start "THREE_THOUSANDS"
	[GrammarRule("THREE_THOUSANDS")]
	private void mTHREE_THOUSANDS()
	{
		// This rule accepts "dreitausender" in three spellings. It accepts nothing that
		// THREE_THOUSAND accepts, but the two rules take identical branches for the first eleven
		// characters.
		try
		{
			int _type = THREE_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:101:16: ( d r e i t a u s e n d e r | D r e i t a u s e n d e r | D R E I T A U S E N D E R )
			int alt17 = 3;
			try 
			{
				int LA17_0 = input.LA(1);
				if ((LA17_0 == 'd'))
				{
					alt17 = 1;
				}
				else if ((LA17_0 == 'D'))
				{
					int LA17_2 = input.LA(2);
					if ((LA17_2 == 'r'))
					{
						alt17 = 2;
					}
					else if ((LA17_2 == 'R'))
					{
						alt17 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 40, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 40, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt17) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:101:18: d r e i t a u s e n d e r
					Match("dreitausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:101:43: D r e i t a u s e n d e r
					Match("Dreitausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:101:68: D R E I T A U S E N D E R
					Match("DREITAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "THREE_THOUSANDS"

	// $ANTLR start "FOUR_THOUSANDS"
	[GrammarRule("FOUR_THOUSANDS")]
	private void mFOUR_THOUSANDS()
	{
		// This rule accepts "viertausender" in three spellings. Match needs all 13 characters, so
		// input that ends after "viertausend" fails here.
		try
		{
			int _type = FOUR_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:102:15: ( v i e r t a u s e n d e r | V i e r t a u s e n d e r | V I E R T A U S E N D E R )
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
					    NoViableAltException nvae = new NoViableAltException("", 41, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 41, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt18) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:102:17: v i e r t a u s e n d e r
					Match("viertausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:102:42: V i e r t a u s e n d e r
					Match("Viertausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:102:67: V I E R T A U S E N D E R
					Match("VIERTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FOUR_THOUSANDS"

	// $ANTLR start "FIVE_THOUSANDS"
	[GrammarRule("FIVE_THOUSANDS")]
	private void mFIVE_THOUSANDS()
	{
		// This rule accepts "fünftausender" in three spellings, again only with a precomposed ü or
		// Ü.
		try
		{
			int _type = FIVE_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:103:14: ( f ü n f t a u s e n d e r | F ü n f t a u s e n d e r | F Ü N F T A U S E N D E R )
			int alt19 = 3;
			try 
			{
				int LA19_0 = input.LA(1);
				if ((LA19_0 == 'f'))
				{
					alt19 = 1;
				}
				else if ((LA19_0 == 'F'))
				{
					int LA19_2 = input.LA(2);
					if ((LA19_2 == 'ü'))
					{
						alt19 = 2;
					}
					else if ((LA19_2 == 'Ü'))
					{
						alt19 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 42, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 42, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt19) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:103:16: f ü n f t a u s e n d e r
					Match("fünftausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:103:41: F ü n f t a u s e n d e r
					Match("Fünftausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:103:66: F Ü N F T A U S E N D E R
					Match("FÜNFTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FIVE_THOUSANDS"

	// $ANTLR start "SIX_THOUSANDS"
	[GrammarRule("SIX_THOUSANDS")]
	private void mSIX_THOUSANDS()
	{
		// This rule accepts "sechstausender" in three spellings. A capital S followed by anything
		// other than e/E raises decision 43 at depth 2.
		try
		{
			int _type = SIX_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:104:13: ( s e c h s t a u s e n d e r | S e c h s t a u s e n d e r | S E C H S T A U S E N D E R )
			int alt20 = 3;
			try 
			{
				int LA20_0 = input.LA(1);
				if ((LA20_0 == 's'))
				{
					alt20 = 1;
				}
				else if ((LA20_0 == 'S'))
				{
					int LA20_2 = input.LA(2);
					if ((LA20_2 == 'e'))
					{
						alt20 = 2;
					}
					else if ((LA20_2 == 'E'))
					{
						alt20 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 43, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 43, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt20) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:104:15: s e c h s t a u s e n d e r
					Match("sechstausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:104:40: S e c h s t a u s e n d e r
					Match("Sechstausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:104:65: S E C H S T A U S E N D E R
					Match("SECHSTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SIX_THOUSANDS"

	// $ANTLR start "SEVEN_THOUSANDS"
	[GrammarRule("SEVEN_THOUSANDS")]
	private void mSEVEN_THOUSANDS()
	{
		// This rule accepts "siebentausender" in three spellings. Decision 44 looks at the second
		// character only after an uppercase S.
		try
		{
			int _type = SEVEN_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:105:15: ( s i e b e n t a u s e n d e r | S i e b e n t a u s e n d e r | S I E B E N T A U S E N D E R )
			int alt21 = 3;
			try 
			{
				int LA21_0 = input.LA(1);
				if ((LA21_0 == 's'))
				{
					alt21 = 1;
				}
				else if ((LA21_0 == 'S'))
				{
					int LA21_2 = input.LA(2);
					if ((LA21_2 == 'i'))
					{
						alt21 = 2;
					}
					else if ((LA21_2 == 'I'))
					{
						alt21 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 44, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 44, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt21) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:105:17: s i e b e n t a u s e n d e r
					Match("siebentausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:105:42: S i e b e n t a u s e n d e r
					Match("Siebentausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:105:67: S I E B E N T A U S E N D E R
					Match("SIEBENTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SEVEN_THOUSANDS"

	// $ANTLR start "EIGHT_THOUSANDS"
	[GrammarRule("EIGHT_THOUSANDS")]
	private void mEIGHT_THOUSANDS()
	{
		// This rule accepts "achttausender" in three spellings, with errors numbered 45.
		try
		{
			int _type = EIGHT_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:106:15: ( a c h t t a u s e n d e r | A c h t t a u s e n d e r | A C H T T A U S E N D E R )
			int alt22 = 3;
			try 
			{
				int LA22_0 = input.LA(1);
				if ((LA22_0 == 'a'))
				{
					alt22 = 1;
				}
				else if ((LA22_0 == 'A'))
				{
					int LA22_2 = input.LA(2);
					if ((LA22_2 == 'c'))
					{
						alt22 = 2;
					}
					else if ((LA22_2 == 'C'))
					{
						alt22 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 45, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 45, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt22) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:106:17: a c h t t a u s e n d e r
					Match("achttausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:106:42: A c h t t a u s e n d e r
					Match("Achttausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:106:67: A C H T T A U S E N D E R
					Match("ACHTTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "EIGHT_THOUSANDS"

	// $ANTLR start "NINE_THOUSANDS"
	[GrammarRule("NINE_THOUSANDS")]
	private void mNINE_THOUSANDS()
	{
		// This rule accepts "neuntausender" in three spellings, with errors numbered 46.
		try
		{
			int _type = NINE_THOUSANDS;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:107:14: ( n e u n t a u s e n d e r | N e u n t a u s e n d e r | N E U N T A U S E N D E R )
			int alt23 = 3;
			try 
			{
				int LA23_0 = input.LA(1);
				if ((LA23_0 == 'n'))
				{
					alt23 = 1;
				}
				else if ((LA23_0 == 'N'))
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
					    NoViableAltException nvae = new NoViableAltException("", 46, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 46, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt23) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:107:16: n e u n t a u s e n d e r
					Match("neuntausender"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:107:41: N e u n t a u s e n d e r
					Match("Neuntausender"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:107:66: N E U N T A U S E N D E R
					Match("NEUNTAUSENDER"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "NINE_THOUSANDS"

	// $ANTLR start "TEN"
	[GrammarRule("TEN")]
	private void mTEN()
	{
		// This rule accepts "zehn" in three spellings. At four characters it is the shortest
		// literal here, and "Zehn" is decided by e/E, while "Zwanzig" and "Zweitausender" are
		// decided by w/W.
		try
		{
			int _type = TEN;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:112:12: ( z e h n | Z e h n | Z E H N )
			int alt24 = 3;
			try 
			{
				int LA24_0 = input.LA(1);
				if ((LA24_0 == 'z'))
				{
					alt24 = 1;
				}
				else if ((LA24_0 == 'Z'))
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
					    NoViableAltException nvae = new NoViableAltException("", 47, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 47, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt24) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:112:14: z e h n
					Match("zehn"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:112:29: Z e h n
					Match("Zehn"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:112:43: Z E H N
					Match("ZEHN"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "TEN"

	// $ANTLR start "TWENTY"
	[GrammarRule("TWENTY")]
	private void mTWENTY()
	{
		// This rule accepts "zwanzig" in three spellings. Its decision is identical to
		// TWO_THOUSANDS, and Match separates the two at the third character (a against e).
		try
		{
			int _type = TWENTY;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:113:14: ( z w a n z i g | Z w a n z i g | Z W A N Z I G )
			int alt25 = 3;
			try 
			{
				int LA25_0 = input.LA(1);
				if ((LA25_0 == 'z'))
				{
					alt25 = 1;
				}
				else if ((LA25_0 == 'Z'))
				{
					int LA25_2 = input.LA(2);
					if ((LA25_2 == 'w'))
					{
						alt25 = 2;
					}
					else if ((LA25_2 == 'W'))
					{
						alt25 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 48, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 48, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt25) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:113:16: z w a n z i g
					Match("zwanzig"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:113:31: Z w a n z i g
					Match("Zwanzig"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:113:46: Z W A N Z I G
					Match("ZWANZIG"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "TWENTY"

	// $ANTLR start "THIRTY"
	[GrammarRule("THIRTY")]
	private void mTHIRTY()
	{
		// This rule accepts "dreißig" in three spellings. The spelling choice uses only d/D and
		// r/R, and the ß is checked later by Match.
		try
		{
			int _type = THIRTY;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:114:14: ( d r e i ß i g | D r e i ß i g | D R E I ß I G )
			int alt26 = 3;
			try 
			{
				int LA26_0 = input.LA(1);
				if ((LA26_0 == 'd'))
				{
					alt26 = 1;
				}
				else if ((LA26_0 == 'D'))
				{
					int LA26_2 = input.LA(2);
					if ((LA26_2 == 'r'))
					{
						alt26 = 2;
					}
					else if ((LA26_2 == 'R'))
					{
						alt26 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 49, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 49, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			// The all-caps spelling of this word keeps the lowercase ß, as in "DREIßIG". Input
			// written "DREISSIG" or with a capital ẞ takes this branch but fails in Match at the
			// fifth character.
			switch (alt26) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:114:16: d r e i ß i g
					Match("dreißig"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:114:31: D r e i ß i g
					Match("Dreißig"); 
					break;
				// The literal mixes upper case with a lowercase ß. Uppercasing the whole string
				// would change ß to "SS" and change which inputs this rule accepts.
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:114:46: D R E I ß I G
					Match("DREIßIG"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "THIRTY"

	// $ANTLR start "FORTY"
	[GrammarRule("FORTY")]
	private void mFORTY()
	{
		// This rule accepts "vierzig" in three spellings. It shares "vierz" with
		// "vierzehnhundert", and Match rejects that word at the sixth character.
		try
		{
			int _type = FORTY;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:115:13: ( v i e r z i g | V i e r z i g | V I E R Z I G )
			int alt27 = 3;
			try 
			{
				int LA27_0 = input.LA(1);
				if ((LA27_0 == 'v'))
				{
					alt27 = 1;
				}
				else if ((LA27_0 == 'V'))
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
					    NoViableAltException nvae = new NoViableAltException("", 50, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 50, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt27) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:115:15: v i e r z i g
					Match("vierzig"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:115:30: V i e r z i g
					Match("Vierzig"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:115:45: V I E R Z I G
					Match("VIERZIG"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FORTY"

	// $ANTLR start "FIFTY"
	[GrammarRule("FIFTY")]
	private void mFIFTY()
	{
		// This rule accepts "fünfzig" in three spellings, using the precomposed ü or Ü as in the
		// other "fünf" words.
		try
		{
			int _type = FIFTY;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:116:13: ( f ü n f z i g | F ü n f z i g | F Ü N F Z I G )
			int alt28 = 3;
			try 
			{
				int LA28_0 = input.LA(1);
				if ((LA28_0 == 'f'))
				{
					alt28 = 1;
				}
				else if ((LA28_0 == 'F'))
				{
					int LA28_2 = input.LA(2);
					if ((LA28_2 == 'ü'))
					{
						alt28 = 2;
					}
					else if ((LA28_2 == 'Ü'))
					{
						alt28 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 51, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 51, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt28) 
			{
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:116:15: f ü n f z i g
					Match("fünfzig"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:116:30: F ü n f z i g
					Match("Fünfzig"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:116:45: F Ü N F Z I G
					Match("FÜNFZIG"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "FIFTY"

	// $ANTLR start "SIXTY"
	[GrammarRule("SIXTY")]
	private void mSIXTY()
	{
		// This rule accepts "sechzig" in three spellings. Its errors carry decision 52, which is
		// the highest decision number used in this file.
		try
		{
			int _type = SIXTY;
			int _channel = DefaultTokenChannel;
			// Grammar/DateReferenceGrammarDeDeNumbers.g:117:13: ( s e c h z i g | S e c h z i g | S E C H Z I G )
			int alt29 = 3;
			try 
			{
				int LA29_0 = input.LA(1);
				if ((LA29_0 == 's'))
				{
					alt29 = 1;
				}
				else if ((LA29_0 == 'S'))
				{
					int LA29_2 = input.LA(2);
					if ((LA29_2 == 'e'))
					{
						alt29 = 2;
					}
					else if ((LA29_2 == 'E'))
					{
						alt29 = 3;
					}
					else 
					{
					    NoViableAltException nvae = new NoViableAltException("", 52, 2, input, 2);
					    throw nvae;
					}
				}
				else 
				{
				    NoViableAltException nvae = new NoViableAltException("", 52, 0, input, 1);
				    throw nvae;
				}
			}
			finally 
			{
			}
			switch (alt29) 
			{
				// The tens word is "sechzig", with no s after "sech", unlike the "sechs" in the
				// SIX rules. The decision above still checks only s/S and e/E, so "sechsig" is
				// chosen here and then rejected by Match at the fifth character.
				case 1 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:117:15: s e c h z i g
					Match("sechzig"); 
					break;
				case 2 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:117:30: S e c h z i g
					Match("Sechzig"); 
					break;
				case 3 :
					// Grammar/DateReferenceGrammarDeDeNumbers.g:117:45: S E C H Z I G
					Match("SECHZIG"); 
					break;
			}
			  state.type = _type;
			  state.channel = _channel;
		}
		finally 
		{
		}
	}
	// $ANTLR end "SIXTY"
}
