/*
 * Recognises single Spanish words in a few fixed spellings: all lowercase, capitalised, all
 * uppercase and, for some words, forms with an accented é or É. Each rule method first peeks ahead
 * through input.LA, which does not consume, to choose one spelling. It throws NoViableAltException
 * when no spelling fits. It then calls Match with that whole literal and, only if that succeeds,
 * writes its token type and the default channel into the shared lexer state. All methods read the
 * same input stream and write the same state object, so each call leaves its result in state.type
 * and state.channel rather than returning it.
 */
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

namespace Sytato.DataTypes.Date
{
	using System.Collections.Generic;
	using Antlr.Runtime;
	using CollectionUtils = Antlr.Runtime.CollectionUtils;

	internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
	{
		// $ANTLR start "CINCO"
		[GrammarRule("CINCO")]
		private void mCINCO() // throws RecognitionException [2]
		{
			// The number 29 is written to state.type only after the whole literal has matched, so
			// a failing rule leaves the previous type in place.
			int _type = 29;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			// The starting value 3 never decides anything: every path below either overwrites
			// alt24 or throws.
			int alt24 = 3;
			// One character is enough on the lowercase path, because only "cinco" starts with 'c'
			// here; the rest of the word is checked by Match, which starts again at this same
			// character.
			int LA24_0 = input.LA(1);
			if ((LA24_0 == 'c'))
			{
				alt24 = 1;
			}
			else if ((LA24_0 == 'C'))
			{
				// Capital 'C' begins both "Cinco" and "CINCO", so the second character decides.
				// For example, "Cinco" gives 'i', which selects 2, and "CINCO" gives 'I', which
				// selects 3.
				int LA24_2 = input.LA(2);
				if ((LA24_2 == 'i'))
				{
					alt24 = 2;
				}
				else if ((LA24_2 == 'I'))
				{
					alt24 = 3;
				}
				else
				{
					// Reached for input such as "Cx". The trailing 2 matches the LA(2) position
					// that was tested, so the error points at the second character.
					NoViableAltException nvae24 =
						new NoViableAltException("", 24, 2, input, 2);
					throw nvae24;
				}
			}
			else
			{
				// Any first character other than 'c' or 'C' stops the rule here, before anything
				// is consumed.
				NoViableAltException nvae24 =
					new NoViableAltException("", 24, 0, input, 1);
				throw nvae24;
			}

			switch (alt24)
			{
				case 1:
					{
					// Mixed forms such as "cINCO" land here because only the first character was
					// checked, and Match then fails at 'I'. Input "cincos" succeeds and leaves 's'
					// unread, because nothing checks what follows the literal.
					Match("cinco"); 

					}
					break;
				case 2:
					{
					// "CiNCO" selects this spelling from its first two characters and then fails
					// inside Match at the third one, 'N'.
					Match("Cinco"); 

					}
					break;
				case 3:
					{
					// "CInco" is routed here by its capital 'I' and fails at 'n', so only exact
					// all-caps input reaches the end.
					Match("CINCO"); 

					}
					break;

			}
			// Runs only after a complete match and marks the token as type 29 on the default
			// channel.
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CINCO"

		// $ANTLR start "CINCUENTA"
		[GrammarRule("CINCUENTA")]
		private void mCINCUENTA() // throws RecognitionException [2]
		{
			// This decision sees at most two characters, and "cinco", "cincuenta" and
			// "cincuentava" all share them, so it cannot tell those words apart. Once called, the
			// rule accepts only the nine letters of its own word.
			int _type = 30;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt25 = 3;
			int LA25_0 = input.LA(1);
			if ((LA25_0 == 'c'))
			{
				alt25 = 1;
			}
			else if ((LA25_0 == 'C'))
			{
				int LA25_2 = input.LA(2);
				// The same 'i'/'I' split as in the shorter word applies, so "CINCuenta" is sent to
				// the all-caps literal and fails at its fifth character.
				if ((LA25_2 == 'i'))
				{
					alt25 = 2;
				}
				else if ((LA25_2 == 'I'))
				{
					alt25 = 3;
				}
				else
				{
					NoViableAltException nvae25 =
						new NoViableAltException("", 25, 2, input, 2);
					throw nvae25;
				}
			}
			else
			{
				NoViableAltException nvae25 =
					new NoViableAltException("", 25, 0, input, 1);
				throw nvae25;
			}

			switch (alt25)
			{
				case 1:
					{
					// On "cincuentava" this literal matches the first nine characters and leaves
					// "va" unread.
					Match("cincuenta"); 

					}
					break;
				case 2:
					{
					Match("Cincuenta"); 

					}
					break;
				case 3:
					{
					Match("CINCUENTA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CINCUENTA"

		// $ANTLR start "CINCUENTAVA"
		[GrammarRule("CINCUENTAVA")]
		private void mCINCUENTAVA() // throws RecognitionException [2]
		{
			// Type 31 is set only if all eleven characters match.
			int _type = 31;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt26 = 3;
			int LA26_0 = input.LA(1);
			if ((LA26_0 == 'c'))
			{
				alt26 = 1;
			}
			else if ((LA26_0 == 'C'))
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
					NoViableAltException nvae26 =
						new NoViableAltException("", 26, 2, input, 2);
					throw nvae26;
				}
			}
			else
			{
				NoViableAltException nvae26 =
					new NoViableAltException("", 26, 0, input, 1);
				throw nvae26;
			}

			switch (alt26)
			{
				case 1:
					{
					// "cincuenta" followed by a space gets through nine characters and fails at
					// the tenth, where 'v' is expected.
					Match("cincuentava"); 

					}
					break;
				case 2:
					{
					Match("Cincuentava"); 

					}
					break;
				case 3:
					{
					Match("CINCUENTAVA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CINCUENTAVA"

		// $ANTLR start "CINCUENTAVO"
		[GrammarRule("CINCUENTAVO")]
		private void mCINCUENTAVO() // throws RecognitionException [2]
		{
			// This word differs from the previous rule's word only in its last letter, so
			// "cincuentava" passes ten characters of Match here and fails at the eleventh.
			int _type = 32;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt27 = 3;
			int LA27_0 = input.LA(1);
			if ((LA27_0 == 'c'))
			{
				alt27 = 1;
			}
			else if ((LA27_0 == 'C'))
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
					NoViableAltException nvae27 =
						new NoViableAltException("", 27, 2, input, 2);
					throw nvae27;
				}
			}
			else
			{
				NoViableAltException nvae27 =
					new NoViableAltException("", 27, 0, input, 1);
				throw nvae27;
			}

			switch (alt27)
			{
				case 1:
					{
					// The choice of spelling depends only on the first two characters, so the 'o'
					// versus 'a' ending is enforced by Match alone.
					Match("cincuentavo"); 

					}
					break;
				case 2:
					{
					Match("Cincuentavo"); 

					}
					break;
				case 3:
					{
					Match("CINCUENTAVO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CINCUENTAVO"

		// $ANTLR start "CIRCA"
		[GrammarRule("CIRCA")]
		private void mCIRCA() // throws RecognitionException [2]
		{
			// Type 33 follows the same commit-after-match order.
			int _type = 33;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt28 = 3;
			int LA28_0 = input.LA(1);
			if ((LA28_0 == 'c'))
			{
				alt28 = 1;
			}
			else if ((LA28_0 == 'C'))
			{
				int LA28_2 = input.LA(2);
				// The second letter 'i' is shared with the "cinc" words; the 'r' that tells them
				// apart is compared only by Match.
				if ((LA28_2 == 'i'))
				{
					alt28 = 2;
				}
				else if ((LA28_2 == 'I'))
				{
					alt28 = 3;
				}
				else
				{
					NoViableAltException nvae28 =
						new NoViableAltException("", 28, 2, input, 2);
					throw nvae28;
				}
			}
			else
			{
				NoViableAltException nvae28 =
					new NoViableAltException("", 28, 0, input, 1);
				throw nvae28;
			}

			switch (alt28)
			{
				case 1:
					{
					// "cinco" sent to this rule fails at its third character, 'n' instead of 'r'.
					Match("circa"); 

					}
					break;
				case 2:
					{
					Match("Circa"); 

					}
					break;
				case 3:
					{
					Match("CIRCA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CIRCA"

		// $ANTLR start "COMIENZO"
		[GrammarRule("COMIENZO")]
		private void mCOMIENZO() // throws RecognitionException [2]
		{
			// The capitalised and all-caps spellings are told apart by their second letter, 'o' or
			// 'O'.
			int _type = 35;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt29 = 3;
			int LA29_0 = input.LA(1);
			if ((LA29_0 == 'c'))
			{
				alt29 = 1;
			}
			else if ((LA29_0 == 'C'))
			{
				int LA29_2 = input.LA(2);
				if ((LA29_2 == 'o'))
				{
					alt29 = 2;
				}
				else if ((LA29_2 == 'O'))
				{
					alt29 = 3;
				}
				else
				{
					NoViableAltException nvae29 =
						new NoViableAltException("", 29, 2, input, 2);
					throw nvae29;
				}
			}
			else
			{
				NoViableAltException nvae29 =
					new NoViableAltException("", 29, 0, input, 1);
				throw nvae29;
			}

			switch (alt29)
			{
				case 1:
					{
					// "comienzos" matches here and leaves the final 's' for whatever reads next.
					Match("comienzo"); 

					}
					break;
				case 2:
					{
					Match("Comienzo"); 

					}
					break;
				case 3:
					{
					Match("COMIENZO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "COMIENZO"

		// $ANTLR start "COMIENZOS"
		[GrammarRule("COMIENZOS")]
		private void mCOMIENZOS() // throws RecognitionException [2]
		{
			// The decision is identical to the singular rule; only the literal length differs.
			int _type = 36;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt30 = 3;
			int LA30_0 = input.LA(1);
			if ((LA30_0 == 'c'))
			{
				alt30 = 1;
			}
			else if ((LA30_0 == 'C'))
			{
				int LA30_2 = input.LA(2);
				if ((LA30_2 == 'o'))
				{
					alt30 = 2;
				}
				else if ((LA30_2 == 'O'))
				{
					alt30 = 3;
				}
				else
				{
					NoViableAltException nvae30 =
						new NoViableAltException("", 30, 2, input, 2);
					throw nvae30;
				}
			}
			else
			{
				NoViableAltException nvae30 =
					new NoViableAltException("", 30, 0, input, 1);
				throw nvae30;
			}

			switch (alt30)
			{
				case 1:
					{
					// If the input ends right after "comienzo", Match fails when it looks for the
					// ninth character.
					Match("comienzos"); 

					}
					break;
				case 2:
					{
					Match("Comienzos"); 

					}
					break;
				case 3:
					{
					Match("COMIENZOS"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "COMIENZOS"

		// $ANTLR start "CUARENTA"
		[GrammarRule("CUARENTA")]
		private void mCUARENTA() // throws RecognitionException [2]
		{
			// The second letter is 'u' or 'U' for every "cua..." word below, so these rules all
			// share this decision shape.
			int _type = 38;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt31 = 3;
			int LA31_0 = input.LA(1);
			if ((LA31_0 == 'c'))
			{
				alt31 = 1;
			}
			else if ((LA31_0 == 'C'))
			{
				int LA31_2 = input.LA(2);
				if ((LA31_2 == 'u'))
				{
					alt31 = 2;
				}
				else if ((LA31_2 == 'U'))
				{
					alt31 = 3;
				}
				else
				{
					NoViableAltException nvae31 =
						new NoViableAltException("", 31, 2, input, 2);
					throw nvae31;
				}
			}
			else
			{
				NoViableAltException nvae31 =
					new NoViableAltException("", 31, 0, input, 1);
				throw nvae31;
			}

			switch (alt31)
			{
				case 1:
					{
					// "cuarentava" matches the first eight characters and leaves "va" unread.
					Match("cuarenta"); 

					}
					break;
				case 2:
					{
					Match("Cuarenta"); 

					}
					break;
				case 3:
					{
					Match("CUARENTA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUARENTA"

		// $ANTLR start "CUARENTAVA"
		[GrammarRule("CUARENTAVA")]
		private void mCUARENTAVA() // throws RecognitionException [2]
		{
			// Type 39 is set after ten characters match.
			int _type = 39;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt32 = 3;
			int LA32_0 = input.LA(1);
			if ((LA32_0 == 'c'))
			{
				alt32 = 1;
			}
			else if ((LA32_0 == 'C'))
			{
				int LA32_2 = input.LA(2);
				if ((LA32_2 == 'u'))
				{
					alt32 = 2;
				}
				else if ((LA32_2 == 'U'))
				{
					alt32 = 3;
				}
				else
				{
					NoViableAltException nvae32 =
						new NoViableAltException("", 32, 2, input, 2);
					throw nvae32;
				}
			}
			else
			{
				NoViableAltException nvae32 =
					new NoViableAltException("", 32, 0, input, 1);
				throw nvae32;
			}

			switch (alt32)
			{
				case 1:
					{
					// A trailing 'o' in place of the final 'a' fails at the tenth position.
					Match("cuarentava"); 

					}
					break;
				case 2:
					{
					Match("Cuarentava"); 

					}
					break;
				case 3:
					{
					Match("CUARENTAVA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUARENTAVA"

		// $ANTLR start "CUARENTAVO"
		[GrammarRule("CUARENTAVO")]
		private void mCUARENTAVO() // throws RecognitionException [2]
		{
			// Type 40 mirrors the rule above with a different final letter.
			int _type = 40;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt33 = 3;
			int LA33_0 = input.LA(1);
			if ((LA33_0 == 'c'))
			{
				alt33 = 1;
			}
			else if ((LA33_0 == 'C'))
			{
				int LA33_2 = input.LA(2);
				if ((LA33_2 == 'u'))
				{
					alt33 = 2;
				}
				else if ((LA33_2 == 'U'))
				{
					alt33 = 3;
				}
				else
				{
					NoViableAltException nvae33 =
						new NoViableAltException("", 33, 2, input, 2);
					throw nvae33;
				}
			}
			else
			{
				NoViableAltException nvae33 =
					new NoViableAltException("", 33, 0, input, 1);
				throw nvae33;
			}

			switch (alt33)
			{
				case 1:
					{
					// All ten characters must match before state is written.
					Match("cuarentavo"); 

					}
					break;
				case 2:
					{
					Match("Cuarentavo"); 

					}
					break;
				case 3:
					{
					Match("CUARENTAVO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUARENTAVO"

		// $ANTLR start "CUARTA"
		[GrammarRule("CUARTA")]
		private void mCUARTA() // throws RecognitionException [2]
		{
			// This word and the next share "cuart", so only the last Match comparison separates
			// them.
			int _type = 41;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt34 = 3;
			int LA34_0 = input.LA(1);
			if ((LA34_0 == 'c'))
			{
				alt34 = 1;
			}
			else if ((LA34_0 == 'C'))
			{
				int LA34_2 = input.LA(2);
				if ((LA34_2 == 'u'))
				{
					alt34 = 2;
				}
				else if ((LA34_2 == 'U'))
				{
					alt34 = 3;
				}
				else
				{
					NoViableAltException nvae34 =
						new NoViableAltException("", 34, 2, input, 2);
					throw nvae34;
				}
			}
			else
			{
				NoViableAltException nvae34 =
					new NoViableAltException("", 34, 0, input, 1);
				throw nvae34;
			}

			switch (alt34)
			{
				case 1:
					{
					// "cuarto" given to this rule fails at the sixth character.
					Match("cuarta"); 

					}
					break;
				case 2:
					{
					Match("Cuarta"); 

					}
					break;
				case 3:
					{
					Match("CUARTA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUARTA"

		// $ANTLR start "CUARTO"
		[GrammarRule("CUARTO")]
		private void mCUARTO() // throws RecognitionException [2]
		{
			// Type 42 is set only when all six letters match.
			int _type = 42;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt35 = 3;
			int LA35_0 = input.LA(1);
			if ((LA35_0 == 'c'))
			{
				alt35 = 1;
			}
			else if ((LA35_0 == 'C'))
			{
				int LA35_2 = input.LA(2);
				if ((LA35_2 == 'u'))
				{
					alt35 = 2;
				}
				else if ((LA35_2 == 'U'))
				{
					alt35 = 3;
				}
				else
				{
					NoViableAltException nvae35 =
						new NoViableAltException("", 35, 2, input, 2);
					throw nvae35;
				}
			}
			else
			{
				NoViableAltException nvae35 =
					new NoViableAltException("", 35, 0, input, 1);
				throw nvae35;
			}

			switch (alt35)
			{
				case 1:
					{
					// "cuatro" given to this rule fails at the fourth character, 'r' against 't'.
					Match("cuarto"); 

					}
					break;
				case 2:
					{
					Match("Cuarto"); 

					}
					break;
				case 3:
					{
					Match("CUARTO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUARTO"

		// $ANTLR start "CUATRO"
		[GrammarRule("CUATRO")]
		private void mCUATRO() // throws RecognitionException [2]
		{
			// Type 43 shares the 'u'/'U' decision with the other "cua..." rules.
			int _type = 43;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt36 = 3;
			int LA36_0 = input.LA(1);
			if ((LA36_0 == 'c'))
			{
				alt36 = 1;
			}
			else if ((LA36_0 == 'C'))
			{
				int LA36_2 = input.LA(2);
				if ((LA36_2 == 'u'))
				{
					alt36 = 2;
				}
				else if ((LA36_2 == 'U'))
				{
					alt36 = 3;
				}
				else
				{
					NoViableAltException nvae36 =
						new NoViableAltException("", 36, 2, input, 2);
					throw nvae36;
				}
			}
			else
			{
				NoViableAltException nvae36 =
					new NoViableAltException("", 36, 0, input, 1);
				throw nvae36;
			}

			switch (alt36)
			{
				case 1:
					{
					// Only the first letter was checked on this path, so "cuarto" reaches here and
					// fails inside Match at its fourth character.
					Match("cuatro"); 

					}
					break;
				case 2:
					{
					Match("Cuatro"); 

					}
					break;
				case 3:
					{
					Match("CUATRO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "CUATRO"

		// $ANTLR start "DA"
		[GrammarRule("DA")]
		private void mDA() // throws RecognitionException [2]
		{
			// Two-letter rule: on the capital path the second character alone picks between "Da"
			// and "DA".
			int _type = 44;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt37 = 3;
			int LA37_0 = input.LA(1);
			if ((LA37_0 == 'd'))
			{
				alt37 = 1;
			}
			else if ((LA37_0 == 'D'))
			{
				// Because the word is only two letters long, this lookahead covers the whole word
				// for the capitalised forms.
				int LA37_2 = input.LA(2);
				if ((LA37_2 == 'a'))
				{
					alt37 = 2;
				}
				else if ((LA37_2 == 'A'))
				{
					alt37 = 3;
				}
				else
				{
					NoViableAltException nvae37 =
						new NoViableAltException("", 37, 2, input, 2);
					throw nvae37;
				}
			}
			else
			{
				NoViableAltException nvae37 =
					new NoViableAltException("", 37, 0, input, 1);
				throw nvae37;
			}

			switch (alt37)
			{
				case 1:
					{
					// On the lowercase path the second letter is unchecked, so "de" reaches here
					// and fails at 'e'.
					Match("da"); 

					}
					break;
				case 2:
					{
					Match("Da"); 

					}
					break;
				case 3:
					{
					Match("DA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DA"

		// $ANTLR start "DC"
		[GrammarRule("DC")]
		private void mDC() // throws RecognitionException [2]
		{
			// Same shape as the rule above, with 'c' or 'C' as the second letter.
			int _type = 46;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt38 = 3;
			int LA38_0 = input.LA(1);
			if ((LA38_0 == 'd'))
			{
				alt38 = 1;
			}
			else if ((LA38_0 == 'D'))
			{
				int LA38_2 = input.LA(2);
				if ((LA38_2 == 'c'))
				{
					alt38 = 2;
				}
				else if ((LA38_2 == 'C'))
				{
					alt38 = 3;
				}
				else
				{
					NoViableAltException nvae38 =
						new NoViableAltException("", 38, 2, input, 2);
					throw nvae38;
				}
			}
			else
			{
				NoViableAltException nvae38 =
					new NoViableAltException("", 38, 0, input, 1);
				throw nvae38;
			}

			switch (alt38)
			{
				case 1:
					{
					// "dc" is consumed in full; a following character is left unread.
					Match("dc"); 

					}
					break;
				case 2:
					{
					Match("Dc"); 

					}
					break;
				case 3:
					{
					Match("DC"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DC"

		// $ANTLR start "DE"
		[GrammarRule("DE")]
		private void mDE() // throws RecognitionException [2]
		{
			// Type 47 uses the same two-character decision with 'e' or 'E'.
			int _type = 47;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt39 = 3;
			int LA39_0 = input.LA(1);
			if ((LA39_0 == 'd'))
			{
				alt39 = 1;
			}
			else if ((LA39_0 == 'D'))
			{
				int LA39_2 = input.LA(2);
				if ((LA39_2 == 'e'))
				{
					alt39 = 2;
				}
				else if ((LA39_2 == 'E'))
				{
					alt39 = 3;
				}
				else
				{
					NoViableAltException nvae39 =
						new NoViableAltException("", 39, 2, input, 2);
					throw nvae39;
				}
			}
			else
			{
				NoViableAltException nvae39 =
					new NoViableAltException("", 39, 0, input, 1);
				throw nvae39;
			}

			switch (alt39)
			{
				case 1:
					{
					// "del" and "desde" also start with "de"; this rule matches the first two
					// characters and leaves the rest unread.
					Match("de"); 

					}
					break;
				case 2:
					{
					Match("De"); 

					}
					break;
				case 3:
					{
					Match("DE"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DE"

		// $ANTLR start "DECADA"
		[GrammarRule("DECADA")]
		private void mDECADA() // throws RecognitionException [2]
		{
			// Six spellings: the three plain forms plus accented "década", "Década" and "DÉCADA".
			int _type = 48;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt40 = 6;
			int LA40_0 = input.LA(1);
			if ((LA40_0 == 'd'))
			{
				// A lowercase 'd' now also needs the second character, because both "decada" and
				// "década" start with it.
				int LA40_1 = input.LA(2);
				if ((LA40_1 == 'e'))
				{
					alt40 = 1;
				}
				else if ((LA40_1 == '\u00E9'))
				{
					alt40 = 4;
				}
				else
				{
					// "dÉcada" fails here, because the lowercase path accepts only 'e' or 'é' as
					// the second character.
					NoViableAltException nvae40 =
						new NoViableAltException("", 40, 1, input, 2);
					throw nvae40;
				}
			}
			else if ((LA40_0 == 'D'))
			{
				switch (input.LA(2))
				{
				case 'e':
					{
					alt40 = 2;
					}
					break;
				case 'E':
					{
					alt40 = 3;
					}
					break;
				case '\u00E9':
					{
					alt40 = 5;
					}
					break;
				case '\u00C9':
					{
					alt40 = 6;
					}
					break;
				default:
					{
						// "Dx" and similar input fail here, before anything is consumed.
						NoViableAltException nvae40 =
							new NoViableAltException("", 40, 2, input, 2);
						throw nvae40;
					}
				}
			}
			else
			{
				NoViableAltException nvae40 =
					new NoViableAltException("", 40, 0, input, 1);
				throw nvae40;
			}

			switch (alt40)
			{
				case 1:
					{
					Match("decada"); 

					}
					break;
				case 2:
					{
					Match("Decada"); 

					}
					break;
				case 3:
					{
					Match("DECADA"); 

					}
					break;
				case 4:
					{
					Match("década"); 

					}
					break;
				case 5:
					{
					// "DéCADA" is routed here by its second character and then fails at 'C',
					// because this literal continues in lowercase.
					Match("Década"); 

					}
					break;
				case 6:
					{
					// Reached only for 'É' after 'D'; plain "DECADA" goes to case 3.
					Match("DÉCADA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DECADA"

		// $ANTLR start "DECADAS"
		[GrammarRule("DECADAS")]
		private void mDECADAS() // throws RecognitionException [2]
		{
			// The decision tree is the same as the singular rule; only the literals gain a final
			// 's'.
			int _type = 49;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt41 = 6;
			int LA41_0 = input.LA(1);
			if ((LA41_0 == 'd'))
			{
				int LA41_1 = input.LA(2);
				if ((LA41_1 == 'e'))
				{
					alt41 = 1;
				}
				else if ((LA41_1 == '\u00E9'))
				{
					alt41 = 4;
				}
				else
				{
					NoViableAltException nvae41 =
						new NoViableAltException("", 41, 1, input, 2);
					throw nvae41;
				}
			}
			else if ((LA41_0 == 'D'))
			{
				switch (input.LA(2))
				{
				case 'e':
					{
					alt41 = 2;
					}
					break;
				case 'E':
					{
					alt41 = 3;
					}
					break;
				case '\u00E9':
					{
					alt41 = 5;
					}
					break;
				case '\u00C9':
					{
					alt41 = 6;
					}
					break;
				default:
					{
						NoViableAltException nvae41 =
							new NoViableAltException("", 41, 2, input, 2);
						throw nvae41;
					}
				}
			}
			else
			{
				NoViableAltException nvae41 =
					new NoViableAltException("", 41, 0, input, 1);
				throw nvae41;
			}

			switch (alt41)
			{
				case 1:
					{
					// "decada" followed by a space fails at the seventh character.
					Match("decadas"); 

					}
					break;
				case 2:
					{
					Match("Decadas"); 

					}
					break;
				case 3:
					{
					Match("DECADAS"); 

					}
					break;
				case 4:
					{
					Match("décadas"); 

					}
					break;
				case 5:
					{
					// "Década" without the final 's' fails when Match reaches the seventh
					// position.
					Match("Décadas"); 

					}
					break;
				case 6:
					{
					Match("DÉCADAS"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DECADAS"

		// $ANTLR start "DECIMA"
		[GrammarRule("DECIMA")]
		private void mDECIMA() // throws RecognitionException [2]
		{
			// The same six-way accent decision, applied to a word whose first two letters are "de"
			// or "dé".
			int _type = 50;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt42 = 6;
			int LA42_0 = input.LA(1);
			if ((LA42_0 == 'd'))
			{
				int LA42_1 = input.LA(2);
				if ((LA42_1 == 'e'))
				{
					alt42 = 1;
				}
				else if ((LA42_1 == '\u00E9'))
				{
					alt42 = 4;
				}
				else
				{
					NoViableAltException nvae42 =
						new NoViableAltException("", 42, 1, input, 2);
					throw nvae42;
				}
			}
			else if ((LA42_0 == 'D'))
			{
				switch (input.LA(2))
				{
				case 'e':
					{
					alt42 = 2;
					}
					break;
				case 'E':
					{
					alt42 = 3;
					}
					break;
				case '\u00E9':
					{
					alt42 = 5;
					}
					break;
				case '\u00C9':
					{
					alt42 = 6;
					}
					break;
				default:
					{
						NoViableAltException nvae42 =
							new NoViableAltException("", 42, 2, input, 2);
						throw nvae42;
					}
				}
			}
			else
			{
				NoViableAltException nvae42 =
					new NoViableAltException("", 42, 0, input, 1);
				throw nvae42;
			}

			switch (alt42)
			{
				case 1:
					{
					// "decimo" fails at the last character here, 'o' against 'a'.
					Match("decima"); 

					}
					break;
				case 2:
					{
					Match("Decima"); 

					}
					break;
				case 3:
					{
					Match("DECIMA"); 

					}
					break;
				case 4:
					{
					Match("décima"); 

					}
					break;
				case 5:
					{
					Match("Décima"); 

					}
					break;
				case 6:
					{
					// "DÉCIMA" is the only accented all-caps form accepted; "DéCIMA" fails inside
					// case 5's literal.
					Match("DÉCIMA"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DECIMA"

		// $ANTLR start "DECIMO"
		[GrammarRule("DECIMO")]
		private void mDECIMO() // throws RecognitionException [2]
		{
			// Type 51 differs from the previous rule only in the final letter of each literal.
			int _type = 51;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt43 = 6;
			int LA43_0 = input.LA(1);
			if ((LA43_0 == 'd'))
			{
				int LA43_1 = input.LA(2);
				if ((LA43_1 == 'e'))
				{
					alt43 = 1;
				}
				else if ((LA43_1 == '\u00E9'))
				{
					alt43 = 4;
				}
				else
				{
					NoViableAltException nvae43 =
						new NoViableAltException("", 43, 1, input, 2);
					throw nvae43;
				}
			}
			else if ((LA43_0 == 'D'))
			{
				switch (input.LA(2))
				{
				case 'e':
					{
					alt43 = 2;
					}
					break;
				case 'E':
					{
					alt43 = 3;
					}
					break;
				case '\u00E9':
					{
					alt43 = 5;
					}
					break;
				case '\u00C9':
					{
					alt43 = 6;
					}
					break;
				default:
					{
						NoViableAltException nvae43 =
							new NoViableAltException("", 43, 2, input, 2);
						throw nvae43;
					}
				}
			}
			else
			{
				NoViableAltException nvae43 =
					new NoViableAltException("", 43, 0, input, 1);
				throw nvae43;
			}

			switch (alt43)
			{
				case 1:
					{
					// "décimo" selects case 4 by its 'é' and never reaches this literal.
					Match("decimo"); 

					}
					break;
				case 2:
					{
					Match("Decimo"); 

					}
					break;
				case 3:
					{
					Match("DECIMO"); 

					}
					break;
				case 4:
					{
					Match("décimo"); 

					}
					break;
				case 5:
					{
					Match("Décimo"); 

					}
					break;
				case 6:
					{
					Match("DÉCIMO"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DECIMO"

		// $ANTLR start "DEL"
		[GrammarRule("DEL")]
		private void mDEL() // throws RecognitionException [2]
		{
			// The accent variants are not needed here, so the usual three-way decision on the
			// first two characters is used.
			int _type = 52;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt44 = 3;
			int LA44_0 = input.LA(1);
			if ((LA44_0 == 'd'))
			{
				alt44 = 1;
			}
			else if ((LA44_0 == 'D'))
			{
				int LA44_2 = input.LA(2);
				if ((LA44_2 == 'e'))
				{
					alt44 = 2;
				}
				else if ((LA44_2 == 'E'))
				{
					alt44 = 3;
				}
				else
				{
					NoViableAltException nvae44 =
						new NoViableAltException("", 44, 2, input, 2);
					throw nvae44;
				}
			}
			else
			{
				NoViableAltException nvae44 =
					new NoViableAltException("", 44, 0, input, 1);
				throw nvae44;
			}

			switch (alt44)
			{
				case 1:
					{
					// On input "de " this fails at the third character, where 'l' is expected.
					Match("del"); 

					}
					break;
				case 2:
					{
					Match("Del"); 

					}
					break;
				case 3:
					{
					Match("DEL"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DEL"

		// $ANTLR start "DESDE"
		[GrammarRule("DESDE")]
		private void mDESDE() // throws RecognitionException [2]
		{
			// Type 53 uses the same decision as the rule above; the words part only from the third
			// letter on.
			int _type = 53;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt45 = 3;
			int LA45_0 = input.LA(1);
			if ((LA45_0 == 'd'))
			{
				alt45 = 1;
			}
			else if ((LA45_0 == 'D'))
			{
				int LA45_2 = input.LA(2);
				if ((LA45_2 == 'e'))
				{
					alt45 = 2;
				}
				else if ((LA45_2 == 'E'))
				{
					alt45 = 3;
				}
				else
				{
					NoViableAltException nvae45 =
						new NoViableAltException("", 45, 2, input, 2);
					throw nvae45;
				}
			}
			else
			{
				NoViableAltException nvae45 =
					new NoViableAltException("", 45, 0, input, 1);
				throw nvae45;
			}

			switch (alt45)
			{
				case 1:
					{
					// "del" given to this rule fails at the third character, 'l' against 's'.
					Match("desde"); 

					}
					break;
				case 2:
					{
					Match("Desde"); 

					}
					break;
				case 3:
					{
					Match("DESDE"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DESDE"

		// $ANTLR start "DESPUES"
		[GrammarRule("DESPUES")]
		private void mDESPUES() // throws RecognitionException [2]
		{
			// The accent falls on the sixth letter, so the decision has to look up to six
			// characters ahead.
			int _type = 54;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt46 = 6;
			int LA46_0 = input.LA(1);
			if ((LA46_0 == 'd'))
			{
				int LA46_1 = input.LA(2);
				if ((LA46_1 == 'e'))
				{
					// Each level checks the next fixed letter. A mismatch at position n throws
					// with n as the last argument, so "desde" fails at LA(4) with 4.
					int LA46_3 = input.LA(3);
					if ((LA46_3 == 's'))
					{
						int LA46_6 = input.LA(4);
						if ((LA46_6 == 'p'))
						{
							int LA46_9 = input.LA(5);
							if ((LA46_9 == 'u'))
							{
								int LA46_12 = input.LA(6);
								if ((LA46_12 == 'e'))
								{
									alt46 = 1;
								}
								else if ((LA46_12 == '\u00E9'))
								{
									alt46 = 4;
								}
								else
								{
									NoViableAltException nvae46 =
										new NoViableAltException("", 46, 12, input, 6);
									throw nvae46;
								}
							}
							else
							{
								NoViableAltException nvae46 =
									new NoViableAltException("", 46, 9, input, 5);
								throw nvae46;
							}
						}
						else
						{
							NoViableAltException nvae46 =
								new NoViableAltException("", 46, 6, input, 4);
							throw nvae46;
						}
					}
					else
					{
						NoViableAltException nvae46 =
							new NoViableAltException("", 46, 3, input, 3);
						throw nvae46;
					}
				}
				else
				{
					NoViableAltException nvae46 =
						new NoViableAltException("", 46, 1, input, 2);
					throw nvae46;
				}
			}
			else if ((LA46_0 == 'D'))
			{
				// After capital 'D', a lowercase 'e' leads to the capitalised spellings and 'E'
				// leads to the all-caps spellings.
				int LA46_2 = input.LA(2);
				if ((LA46_2 == 'e'))
				{
					int LA46_5 = input.LA(3);
					if ((LA46_5 == 's'))
					{
						int LA46_8 = input.LA(4);
						if ((LA46_8 == 'p'))
						{
							int LA46_11 = input.LA(5);
							if ((LA46_11 == 'u'))
							{
								int LA46_14 = input.LA(6);
								// For example, "Después" reads D, e, s, p, u, é and selects 5; the
								// final 's' is checked only by Match.
								if ((LA46_14 == 'e'))
								{
									alt46 = 2;
								}
								else if ((LA46_14 == '\u00E9'))
								{
									alt46 = 5;
								}
								else
								{
									NoViableAltException nvae46 =
										new NoViableAltException("", 46, 13, input, 6);
									throw nvae46;
								}
							}
							else
							{
								NoViableAltException nvae46 =
									new NoViableAltException("", 46, 10, input, 5);
								throw nvae46;
							}
						}
						else
						{
							NoViableAltException nvae46 =
								new NoViableAltException("", 46, 7, input, 4);
							throw nvae46;
						}
					}
					else
					{
						NoViableAltException nvae46 =
							new NoViableAltException("", 46, 4, input, 3);
						throw nvae46;
					}
				}
				else if ((LA46_2 == 'E'))
				{
					// The all-caps path requires 'S', 'P' and 'U' in capitals, so "DEspues" fails
					// here at LA(3).
					int LA46_7 = input.LA(3);
					if ((LA46_7 == 'S'))
					{
						int LA46_10 = input.LA(4);
						if ((LA46_10 == 'P'))
						{
							int LA46_13 = input.LA(5);
							if ((LA46_13 == 'U'))
							{
								int LA46_15 = input.LA(6);
								if ((LA46_15 == 'E'))
								{
									alt46 = 3;
								}
								else if ((LA46_15 == '\u00C9'))
								{
									alt46 = 6;
								}
								else
								{
									NoViableAltException nvae46 =
										new NoViableAltException("", 46, 14, input, 6);
									throw nvae46;
								}
							}
							else
							{
								NoViableAltException nvae46 =
									new NoViableAltException("", 46, 11, input, 5);
								throw nvae46;
							}
						}
						else
						{
							NoViableAltException nvae46 =
								new NoViableAltException("", 46, 8, input, 4);
							throw nvae46;
						}
					}
					else
					{
						NoViableAltException nvae46 =
							new NoViableAltException("", 46, 5, input, 3);
						throw nvae46;
					}
				}
				else
				{
					// Reached when capital 'D' is followed by anything other than 'e' or 'E'.
					NoViableAltException nvae46 =
						new NoViableAltException("", 46, 2, input, 2);
					throw nvae46;
				}
			}
			else
			{
				NoViableAltException nvae46 =
					new NoViableAltException("", 46, 0, input, 1);
				throw nvae46;
			}

			switch (alt46)
			{
				case 1:
					{
					// LA never consumed anything, so Match reads all seven characters again from
					// the start.
					Match("despues"); 

					}
					break;
				case 2:
					{
					Match("Despues"); 

					}
					break;
				case 3:
					{
					Match("DESPUES"); 

					}
					break;
				case 4:
					{
					Match("después"); 

					}
					break;
				case 5:
					{
					Match("Después"); 

					}
					break;
				case 6:
					{
					Match("DESPUÉS"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DESPUES"

		// $ANTLR start "DIC"
		[GrammarRule("DIC")]
		private void mDIC() // throws RecognitionException [2]
		{
			// Type 55 marks the three-letter form; it shares its first three letters with the next
			// rule.
			int _type = 55;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt47 = 3;
			int LA47_0 = input.LA(1);
			if ((LA47_0 == 'd'))
			{
				alt47 = 1;
			}
			else if ((LA47_0 == 'D'))
			{
				int LA47_2 = input.LA(2);
				if ((LA47_2 == 'i'))
				{
					alt47 = 2;
				}
				else if ((LA47_2 == 'I'))
				{
					alt47 = 3;
				}
				else
				{
					NoViableAltException nvae47 =
						new NoViableAltException("", 47, 2, input, 2);
					throw nvae47;
				}
			}
			else
			{
				NoViableAltException nvae47 =
					new NoViableAltException("", 47, 0, input, 1);
				throw nvae47;
			}

			switch (alt47)
			{
				case 1:
					{
					// On "diciembre" this matches only "dic" and leaves "iembre" unread.
					Match("dic"); 

					}
					break;
				case 2:
					{
					Match("Dic"); 

					}
					break;
				case 3:
					{
					Match("DIC"); 

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DIC"

		// $ANTLR start "DICIEMBRE"
		[GrammarRule("DICIEMBRE")]
		private void mDICIEMBRE() // throws RecognitionException [2]
		{
			// The decision is the same as for the three-letter form; only Match enforces the full
			// nine letters.
			int _type = 56;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			{
			int alt48 = 3;
			int LA48_0 = input.LA(1);
			if ((LA48_0 == 'd'))
			{
				alt48 = 1;
			}
			else if ((LA48_0 == 'D'))
			{
				int LA48_2 = input.LA(2);
				if ((LA48_2 == 'i'))
				{
					alt48 = 2;
				}
				else if ((LA48_2 == 'I'))
				{
					alt48 = 3;
				}
				else
				{
					NoViableAltException nvae48 =
						new NoViableAltException("", 48, 2, input, 2);
					throw nvae48;
				}
			}
			else
			{
				NoViableAltException nvae48 =
					new NoViableAltException("", 48, 0, input, 1);
				throw nvae48;
			}

			switch (alt48)
			{
				case 1:
					{
					// "dic" followed by a space fails at the fourth character, where 'i' is
					// expected.
					Match("diciembre"); 

					}
					break;
				case 2:
					{
					Match("Diciembre"); 

					}
					break;
				case 3:
					{
					Match("DICIEMBRE"); 

					}
					break;

			}
			// As in every rule here, state is written only after a successful match.
			state.type = _type;
			state.channel = _channel;
			}
		}
		// $ANTLR end "DICIEMBRE"
	}
}
