/*
 * Recognizes a fixed set of word tokens in the character stream, and accepts each word in exactly
 * three spellings: all lower case, initial capital, or all capitals. Every rule method works in
 * two steps. First it peeks at one or two lookahead values with input.LA and compares them with
 * the lexer's own constants to pick one of three alternatives, throwing NoViableAltException when
 * none fits. Only then does it call Match with the chosen literal, which consumes the characters.
 * At the end it writes its token type and the default channel into the shared state object, which
 * the ANTLR lexer base reads to build the emitted token.
 */
using Antlr.Runtime;

using IList 				= System.Collections.IList;
using ArrayList 			= System.Collections.ArrayList;

using IDictionary			= System.Collections.IDictionary;
using Hashtable 			= System.Collections.Hashtable;


namespace 	Sytato.DataTypes.Date
{
	internal 	partial 	class 	DateReferenceGrammarEsLexer 	: 	DateReferenceGrammarLexerBase 
	{
		// Rule Methods 
		//	$ANTLR start "ANTES"
		[GrammarRule("ANTES")]
		private void mANTES()
		{
			// Token type for this rule. Both constants are copied into the shared lexer state at
			// the very end of the method, after Match has consumed the literal, so nothing here
			// changes state while prediction is running.
			const int _type = ANTES;
			// DefaultTokenChannel places the token on the channel a parser reads, as opposed to
			// the hidden channel ANTLR uses for text that is skipped.
			const int _channel = DefaultTokenChannel;
			// The initial 3 is never used as it stands: every branch of the next switch either
			// reassigns alt3 or throws before alt3 is read.
			int alt3=3;
			// Prediction only peeks and consumes nothing. The first lookahead value is compared
			// with the lexer's constants JUL and DIECISEISAVO, not with character literals, and
			// any other value goes to the default branch.
			switch (input.LA(1))
			{
			case JUL:
				{
				// A single lookahead value equal to JUL is enough to choose the all-lower-case
				// spelling; no second value is examined.
				alt3 = 1;
				}
				break;
			case DIECISEISAVO:
				{
				// DIECISEISAVO in first position is shared by the two capitalized spellings, so a
				// second lookahead value is needed to choose between them.
				int LA3_2 = input.LA(2);

				// LETTER_O selects 'Antes' and EL selects 'ANTES'. These two comparisons are the
				// only thing this method uses to tell the initial-capital form from the
				// all-capitals form before Match runs.
				if ((LA3_2==LETTER_O))
				{
					alt3 = 2;
				}
				else if ((LA3_2==EL))
				{
					alt3 = 3;
				}
				else 
				{
					// The capitalized branch saw neither LETTER_O nor EL. The exception carries
					// decision 12 and state 2, which identify this rule's decision in the error.
					NoViableAltException nvae =
						new NoViableAltException("", 12, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				// Any first value other than JUL or DIECISEISAVO ends the rule here, with state 0,
				// before any input has been consumed.
				NoViableAltException nvae =
					new NoViableAltException("", 12, 0, input, 1);

				throw nvae;
				}
			}

			// Prediction looked at no more than two values, so the rest of the word is checked
			// only inside Match. Match compares the literal character by character and consumes
			// it.
			switch (alt3) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:48:5: 'antes'
				{
				// Only three literals appear in this switch, so a mixed form such as 'aNTES' can
				// never complete this rule.
				Match("antes"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:49:5: 'Antes'
				{
				// Initial-capital form; it is reached only through the LETTER_O branch.
				Match("Antes"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:50:5: 'ANTES'
				{
				// All-capitals form; it is reached only through the EL branch.
				Match("ANTES"); 


				}
				break;

			}
			// These fields are written last, so they are set only on the path that called Match;
			// the lexer base builds the token from them.
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "ANTES"


		// $ANTLR start "APROX"
		[GrammarRule("APROX")]
		private void mAPROX()
		{
			// APROX token. The first value is tested exactly as in ANTES (JUL for lower case,
			// DIECISEISAVO for the capitalized forms), but the second value is compared with
			// LETTER_S and ENE.
			const int _type = APROX;
			const int _channel = DefaultTokenChannel;
			int alt9=3;
			switch (input.LA(1))
			{
			case JUL:
				{
				alt9 = 1;
				}
				break;
			case DIECISEISAVO:
				{
				// Example: first value DIECISEISAVO and second value ENE give alt9 = 3, so Match
				// then requires exactly 'APROX'. A second value of LETTER_S gives alt9 = 2 and
				// 'Aprox'.
				int LA9_2 = input.LA(2);

				if ((LA9_2==LETTER_S))
				{
					alt9 = 2;
				}
				else if ((LA9_2==ENE))
				{
					alt9 = 3;
				}
				else 
				{
					// Decision 13, state 2: the capitalized branch found neither LETTER_S nor ENE
					// in second position.
					NoViableAltException nvae =
						new NoViableAltException("", 13, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				// State 0: the first value was neither JUL nor DIECISEISAVO, and nothing has been
				// consumed.
				NoViableAltException nvae =
					new NoViableAltException("", 13, 0, input, 1);

				throw nvae;
				}
			}

			// Matching 'aprox' does not look past the fifth character, so input that begins with
			// 'aproximadamente' also passes this rule's own check.
			switch (alt9) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:89:5: 'aprox'
				{
				Match("aprox"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:90:5: 'Aprox'
				{
				Match("Aprox"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:91:5: 'APROX'
				{
				Match("APROX"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "APROX"


		// $ANTLR start "APROXIMADAMENTE"
		[GrammarRule("APROXIMADAMENTE")]
		private void mAPROXIMADAMENTE()
		{
			// APROXIMADAMENTE token. Its prediction is identical to APROX (JUL, then LETTER_S or
			// ENE), so the difference between the two words is checked only by Match over all
			// fifteen characters.
			const int _type = APROXIMADAMENTE;
			const int _channel = DefaultTokenChannel;
			int alt10=3;
			switch (input.LA(1))
			{
			case JUL:
				{
				alt10 = 1;
				}
				break;
			case DIECISEISAVO:
				{
				int LA10_2 = input.LA(2);

				if ((LA10_2==LETTER_S))
				{
					alt10 = 2;
				}
				else if ((LA10_2==ENE))
				{
					alt10 = 3;
				}
				else 
				{
					// Decision 14; it is raised under the same conditions as in APROX, and only
					// the number differs.
					NoViableAltException nvae =
						new NoViableAltException("", 14, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 14, 0, input, 1);

				throw nvae;
				}
			}

			// Every alternative consumes a full fifteen-character literal. A shorter prefix such
			// as 'aprox' fails inside Match here, at the sixth character.
			switch (alt10) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:93:5: 'aproximadamente'
				{
				Match("aproximadamente"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:94:5: 'Aproximadamente'
				{
				Match("Aproximadamente"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:95:5: 'APROXIMADAMENTE'
				{
				// A partly capitalized form such as 'APROXimadamente' matches none of the three
				// literals, so it cannot produce this token.
				Match("APROXIMADAMENTE"); 


				}
				break;

			}
			// The token takes the APROXIMADAMENTE type even though the prediction steps were the
			// same as for APROX.
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "APROXIMADAMENTE"


		// $ANTLR start "AUSTRAL"
		[GrammarRule("AUSTRAL")]
		private void mAUSTRAL()
		{
			// AUSTRAL token. The first value is tested as in the other words above, and the second
			// value is LOS for 'Austral' and FEBRERO for 'AUSTRAL'.
			const int _type = AUSTRAL;
			const int _channel = DefaultTokenChannel;
			int alt13=3;
			switch (input.LA(1))
			{
			case JUL:
				{
				alt13 = 1;
				}
				break;
			case DIECISEISAVO:
				{
				int LA13_2 = input.LA(2);

				// LOS and FEBRERO are the same second-position pair that the CUARENTA and CUARTA
				// rules use further down.
				if ((LA13_2==LOS))
				{
					alt13 = 2;
				}
				else if ((LA13_2==FEBRERO))
				{
					alt13 = 3;
				}
				else 
				{
					// Decision 15, state 2.
					NoViableAltException nvae =
						new NoViableAltException("", 15, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 15, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt13) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:107:5: 'austral'
				{
				Match("austral"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:108:5: 'Austral'
				{
				Match("Austral"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:109:5: 'AUSTRAL'
				{
				Match("AUSTRAL"); 


				}
				break;

			}
			// Same closing step as every rule: type AUSTRAL, on the default channel.
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "AUSTRAL"


		// $ANTLR start "CA"
		[GrammarRule("CA")]
		private void mCA()
		{
			// CA token, the shortest of the words starting with C. Lower case is chosen when the
			// first value is JUN, and the capitalized forms when it is DIECISIETEAVA. The second
			// value is then compared with JUL and DIECISEISAVO, the constants that open the words
			// above.
			const int _type = CA;
			const int _channel = DefaultTokenChannel;
			int alt32=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt32 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				// Example: DIECISIETEAVA followed by JUL gives alt32 = 2 and Match("Ca").
				// DIECISIETEAVA followed by DIECISEISAVO gives alt32 = 3 and Match("CA").
				int LA32_2 = input.LA(2);

				if ((LA32_2==JUL))
				{
					alt32 = 2;
				}
				else if ((LA32_2==DIECISEISAVO))
				{
					alt32 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 16, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 16, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt32) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:223:4: 'ca'
				{
				// Two characters only. Match stops after them, so it also succeeds at the start of
				// longer words such as 'casi' or 'catorce'.
				Match("ca"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:224:4: 'Ca'
				{
				Match("Ca"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:225:4: 'CA'
				{
				Match("CA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CA"


		// $ANTLR start "CASI"
		[GrammarRule("CASI")]
		private void mCASI()
		{
			// CASI token. Prediction is the same JUN or DIECISIETEAVA test, then JUL or
			// DIECISEISAVO, as in CA, so only Match tells these four characters apart from CA.
			const int _type = CASI;
			const int _channel = DefaultTokenChannel;
			int alt33=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt33 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA33_2 = input.LA(2);

				if ((LA33_2==JUL))
				{
					alt33 = 2;
				}
				else if ((LA33_2==DIECISEISAVO))
				{
					alt33 = 3;
				}
				else 
				{
					// Decision 17: the capitalized branch saw neither JUL nor DIECISEISAVO in
					// second position.
					NoViableAltException nvae =
						new NoViableAltException("", 17, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 17, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt33) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:227:4: 'casi'
				{
				// The third and fourth characters, 's' and 'i', are checked only here; prediction
				// never reaches them.
				Match("casi"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:228:4: 'Casi'
				{
				Match("Casi"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:229:4: 'CASI'
				{
				Match("CASI"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CASI"


		// $ANTLR start "CATORCE"
		[GrammarRule("CATORCE")]
		private void mCATORCE()
		{
			// CATORCE, CATORCEAVA and CATORCEAVO all share CA's prediction. Each of them depends
			// on the length of its literal, 7 or 10 characters, to decide how much input it
			// consumes.
			const int _type = CATORCE;
			const int _channel = DefaultTokenChannel;
			int alt34=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt34 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA34_2 = input.LA(2);

				if ((LA34_2==JUL))
				{
					alt34 = 2;
				}
				else if ((LA34_2==DIECISEISAVO))
				{
					alt34 = 3;
				}
				else 
				{
					// Decision 18, state 2.
					NoViableAltException nvae =
						new NoViableAltException("", 18, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 18, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt34) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:231:5: 'catorce'
				{
				// Seven characters, which are also the first seven of 'catorceava' and
				// 'catorceavo'.
				Match("catorce"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:232:5: 'Catorce'
				{
				Match("Catorce"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:233:5: 'CATORCE'
				{
				Match("CATORCE"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CATORCE"


		// $ANTLR start "CATORCEAVA"
		[GrammarRule("CATORCEAVA")]
		private void mCATORCEAVA()
		{
			// CATORCEAVA token. Its literals differ from those of CATORCEAVO only in the final
			// letter.
			const int _type = CATORCEAVA;
			const int _channel = DefaultTokenChannel;
			int alt35=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt35 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA35_2 = input.LA(2);

				if ((LA35_2==JUL))
				{
					alt35 = 2;
				}
				else if ((LA35_2==DIECISEISAVO))
				{
					alt35 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 19, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 19, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt35) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:235:5: 'catorceava'
				{
				// All ten characters must be present; input of 'catorce' alone fails at the
				// eighth.
				Match("catorceava"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:236:5: 'Catorceava'
				{
				Match("Catorceava"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:237:5: 'CATORCEAVA'
				{
				Match("CATORCEAVA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CATORCEAVA"


		// $ANTLR start "CATORCEAVO"
		[GrammarRule("CATORCEAVO")]
		private void mCATORCEAVO()
		{
			// CATORCEAVO token, the same as CATORCEAVA except that it ends in 'o'. Prediction
			// cannot tell the two apart, because both test the same two values.
			const int _type = CATORCEAVO;
			const int _channel = DefaultTokenChannel;
			int alt36=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt36 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA36_2 = input.LA(2);

				if ((LA36_2==JUL))
				{
					alt36 = 2;
				}
				else if ((LA36_2==DIECISEISAVO))
				{
					alt36 = 3;
				}
				else 
				{
					// Decision 20; the exception structure is the same as in the two rules before
					// it.
					NoViableAltException nvae =
						new NoViableAltException("", 20, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 20, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt36) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:239:5: 'catorceavo'
				{
				Match("catorceavo"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:240:5: 'Catorceavo'
				{
				Match("Catorceavo"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:241:5: 'CATORCEAVO'
				{
				Match("CATORCEAVO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CATORCEAVO"


		// $ANTLR start "CERCA"
		[GrammarRule("CERCA")]
		private void mCERCA()
		{
			// CERCA token. The first value is tested as for the other words starting with C, and
			// the second value is LA for 'Cerca' and DIEZ for 'CERCA'.
			const int _type = CERCA;
			const int _channel = DefaultTokenChannel;
			int alt38=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt38 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA38_2 = input.LA(2);

				// CERCA is the only rule here that uses the LA and DIEZ pair.
				if ((LA38_2==LA))
				{
					alt38 = 2;
				}
				else if ((LA38_2==DIEZ))
				{
					alt38 = 3;
				}
				else 
				{
					// Decision 21: the capitalized branch saw neither LA nor DIEZ.
					NoViableAltException nvae =
						new NoViableAltException("", 21, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 21, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt38) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:248:5: 'cerca'
				{
				Match("cerca"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:249:5: 'Cerca'
				{
				Match("Cerca"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:250:5: 'CERCA'
				{
				Match("CERCA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CERCA"


		// $ANTLR start "CIEN"
		[GrammarRule("CIEN")]
		private void mCIEN()
		{
			// CIEN begins a group of seven rules: CIEN, CIERRE, CINCO, CINCUENTA, CINCUENTAVA,
			// CINCUENTAVO and CIRCA. All of them are predicted by JUN, or by DIECISIETEAVA
			// followed by LETTER_C for initial capital or DOCEAVA for all capitals.
			const int _type = CIEN;
			const int _channel = DefaultTokenChannel;
			int alt40=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt40 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA40_2 = input.LA(2);

				// Example: DIECISIETEAVA then LETTER_C gives alt40 = 2 and Match("Cien");
				// DIECISIETEAVA then DOCEAVA gives alt40 = 3 and Match("CIEN").
				if ((LA40_2==LETTER_C))
				{
					alt40 = 2;
				}
				else if ((LA40_2==DOCEAVA))
				{
					alt40 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 22, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 22, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt40) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:254:5: 'cien'
				{
				Match("cien"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:255:5: 'Cien'
				{
				Match("Cien"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:256:5: 'CIEN'
				{
				Match("CIEN"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CIEN"


		// $ANTLR start "CIERRE"
		[GrammarRule("CIERRE")]
		private void mCIERRE()
		{
			// CIERRE token, with prediction identical to CIEN.
			const int _type = CIERRE;
			const int _channel = DefaultTokenChannel;
			int alt41=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt41 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA41_2 = input.LA(2);

				if ((LA41_2==LETTER_C))
				{
					alt41 = 2;
				}
				else if ((LA41_2==DOCEAVA))
				{
					alt41 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 23, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 23, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt41) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:258:5: 'cierre'
				{
				// Six characters. Input 'cien' fails here at the fourth character, where this
				// literal expects 'r'.
				Match("cierre"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:259:5: 'Cierre'
				{
				Match("Cierre"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:260:5: 'CIERRE'
				{
				Match("CIERRE"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CIERRE"


		// $ANTLR start "CINCO"
		[GrammarRule("CINCO")]
		private void mCINCO()
		{
			// CINCO token, predicted the same way as CIEN.
			const int _type = CINCO;
			const int _channel = DefaultTokenChannel;
			int alt42=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt42 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA42_2 = input.LA(2);

				if ((LA42_2==LETTER_C))
				{
					alt42 = 2;
				}
				else if ((LA42_2==DOCEAVA))
				{
					alt42 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 24, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 24, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt42) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:262:5: 'cinco'
				{
				// 'cinco' and 'cincuenta' share four characters, so Match separates them at the
				// fifth: 'o' against 'u'.
				Match("cinco"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:263:5: 'Cinco'
				{
				Match("Cinco"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:264:5: 'CINCO'
				{
				Match("CINCO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CINCO"


		// $ANTLR start "CINCUENTA"
		[GrammarRule("CINCUENTA")]
		private void mCINCUENTA()
		{
			// CINCUENTA token, whose literal has nine characters.
			const int _type = CINCUENTA;
			const int _channel = DefaultTokenChannel;
			int alt43=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt43 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA43_2 = input.LA(2);

				if ((LA43_2==LETTER_C))
				{
					alt43 = 2;
				}
				else if ((LA43_2==DOCEAVA))
				{
					alt43 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 25, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 25, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt43) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:266:5: 'cincuenta'
				{
				// CINCUENTAVA and CINCUENTAVO extend this literal by two characters, so those
				// longer words also start with exactly these nine.
				Match("cincuenta"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:267:5: 'Cincuenta'
				{
				Match("Cincuenta"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:268:5: 'CINCUENTA'
				{
				Match("CINCUENTA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CINCUENTA"


		// $ANTLR start "CINCUENTAVA"
		[GrammarRule("CINCUENTAVA")]
		private void mCINCUENTAVA()
		{
			// CINCUENTAVA token, with the same LETTER_C and DOCEAVA decision as CIEN; decision
			// number 26.
			const int _type = CINCUENTAVA;
			const int _channel = DefaultTokenChannel;
			int alt44=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt44 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA44_2 = input.LA(2);

				if ((LA44_2==LETTER_C))
				{
					alt44 = 2;
				}
				else if ((LA44_2==DOCEAVA))
				{
					alt44 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 26, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 26, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt44) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:270:5: 'cincuentava'
				{
				// Eleven characters. Match needs the whole literal, so 'cincuenta' on its own
				// cannot complete this rule.
				Match("cincuentava"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:271:5: 'Cincuentava'
				{
				Match("Cincuentava"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:272:5: 'CINCUENTAVA'
				{
				Match("CINCUENTAVA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CINCUENTAVA"


		// $ANTLR start "CINCUENTAVO"
		[GrammarRule("CINCUENTAVO")]
		private void mCINCUENTAVO()
		{
			// CINCUENTAVO token: same prediction and decision shape as CINCUENTAVA, with the
			// literal ending in 'o'.
			const int _type = CINCUENTAVO;
			const int _channel = DefaultTokenChannel;
			int alt45=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt45 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA45_2 = input.LA(2);

				if ((LA45_2==LETTER_C))
				{
					alt45 = 2;
				}
				else if ((LA45_2==DOCEAVA))
				{
					alt45 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 27, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				// Decision 27, state 0: the first value was neither JUN nor DIECISIETEAVA.
				NoViableAltException nvae =
					new NoViableAltException("", 27, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt45) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:274:5: 'cincuentavo'
				{
				Match("cincuentavo"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:275:5: 'Cincuentavo'
				{
				Match("Cincuentavo"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:276:5: 'CINCUENTAVO'
				{
				Match("CINCUENTAVO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CINCUENTAVO"


		// $ANTLR start "CIRCA"
		[GrammarRule("CIRCA")]
		private void mCIRCA()
		{
			// CIRCA token. 'Circa' and 'CIRCA' are separated by LETTER_C and DOCEAVA in second
			// position, as in CIEN, whereas CERCA tests LA and DIEZ.
			const int _type = CIRCA;
			const int _channel = DefaultTokenChannel;
			int alt46=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt46 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA46_2 = input.LA(2);

				// LETTER_C leads to alt46 = 2, 'Circa'; DOCEAVA leads to alt46 = 3, 'CIRCA'.
				if ((LA46_2==LETTER_C))
				{
					alt46 = 2;
				}
				else if ((LA46_2==DOCEAVA))
				{
					alt46 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 28, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 28, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt46) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:278:5: 'circa'
				{
				Match("circa"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:279:5: 'Circa'
				{
				Match("Circa"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:280:5: 'CIRCA'
				{
				Match("CIRCA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CIRCA"


		// $ANTLR start "COMIENZO"
		[GrammarRule("COMIENZO")]
		private void mCOMIENZO()
		{
			// COMIENZO token. The first value is tested as in the other words starting with C, and
			// the second is LETTER_P for 'Comienzo' and EN for 'COMIENZO'.
			const int _type = COMIENZO;
			const int _channel = DefaultTokenChannel;
			int alt47=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt47 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA47_2 = input.LA(2);

				// The same LETTER_P and EN pair is used by COMIENZOS and by no other rule in this
				// file.
				if ((LA47_2==LETTER_P))
				{
					alt47 = 2;
				}
				else if ((LA47_2==EN))
				{
					alt47 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 29, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 29, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt47) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:282:5: 'comienzo'
				{
				Match("comienzo"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:283:5: 'Comienzo'
				{
				Match("Comienzo"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:284:5: 'COMIENZO'
				{
				Match("COMIENZO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "COMIENZO"


		// $ANTLR start "COMIENZOS"
		[GrammarRule("COMIENZOS")]
		private void mCOMIENZOS()
		{
			// COMIENZOS token, with prediction identical to COMIENZO.
			const int _type = COMIENZOS;
			const int _channel = DefaultTokenChannel;
			int alt48=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt48 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA48_2 = input.LA(2);

				if ((LA48_2==LETTER_P))
				{
					alt48 = 2;
				}
				else if ((LA48_2==EN))
				{
					alt48 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 30, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 30, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt48) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:286:5: 'comienzos'
				{
				// The literal is 'comienzo' plus a trailing 's'; Match in the shorter rule stops
				// after eight characters.
				Match("comienzos"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:287:5: 'Comienzos'
				{
				Match("Comienzos"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:288:5: 'COMIENZOS'
				{
				Match("COMIENZOS"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "COMIENZOS"


		// $ANTLR start "CUARENTA"
		[GrammarRule("CUARENTA")]
		private void mCUARENTA()
		{
			// CUARENTA, CUARENTAVA, CUARENTAVO, CUARTA, CUARTO and CUATRO all compare the second
			// value with LOS and FEBRERO, the same pair AUSTRAL uses.
			const int _type = CUARENTA;
			const int _channel = DefaultTokenChannel;
			int alt49=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt49 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA49_2 = input.LA(2);

				// LOS selects the initial-capital spelling and FEBRERO the all-capitals spelling.
				if ((LA49_2==LOS))
				{
					alt49 = 2;
				}
				else if ((LA49_2==FEBRERO))
				{
					alt49 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 31, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 31, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt49) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:290:5: 'cuarenta'
				{
				Match("cuarenta"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:291:5: 'Cuarenta'
				{
				Match("Cuarenta"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:292:5: 'CUARENTA'
				{
				Match("CUARENTA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUARENTA"


		// $ANTLR start "CUARENTAVA"
		[GrammarRule("CUARENTAVA")]
		private void mCUARENTAVA()
		{
			const int _type = CUARENTAVA;
			const int _channel = DefaultTokenChannel;
			int alt50=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt50 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA50_2 = input.LA(2);

				if ((LA50_2==LOS))
				{
					alt50 = 2;
				}
				else if ((LA50_2==FEBRERO))
				{
					alt50 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 32, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 32, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt50) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:294:5: 'cuarentava'
				{
				// Ten characters: 'cuarenta' followed by 'va'.
				Match("cuarentava"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:295:5: 'Cuarentava'
				{
				Match("Cuarentava"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:296:5: 'CUARENTAVA'
				{
				Match("CUARENTAVA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUARENTAVA"


		// $ANTLR start "CUARENTAVO"
		[GrammarRule("CUARENTAVO")]
		private void mCUARENTAVO()
		{
			const int _type = CUARENTAVO;
			const int _channel = DefaultTokenChannel;
			int alt51=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt51 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA51_2 = input.LA(2);

				if ((LA51_2==LOS))
				{
					alt51 = 2;
				}
				else if ((LA51_2==FEBRERO))
				{
					alt51 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 33, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 33, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt51) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:298:5: 'cuarentavo'
				{
				Match("cuarentavo"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:299:5: 'Cuarentavo'
				{
				Match("Cuarentavo"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:300:5: 'CUARENTAVO'
				{
				Match("CUARENTAVO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUARENTAVO"


		// $ANTLR start "CUARTA"
		[GrammarRule("CUARTA")]
		private void mCUARTA()
		{
			// CUARTA token, with the same prediction as CUARENTA.
			const int _type = CUARTA;
			const int _channel = DefaultTokenChannel;
			int alt52=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt52 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA52_2 = input.LA(2);

				if ((LA52_2==LOS))
				{
					alt52 = 2;
				}
				else if ((LA52_2==FEBRERO))
				{
					alt52 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 34, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 34, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt52) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:302:5: 'cuarta'
				{
				// This literal shares 'cuar' with 'cuarenta', so Match separates the two words at
				// the fifth character: 't' against 'e'.
				Match("cuarta"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:303:5: 'Cuarta'
				{
				Match("Cuarta"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:304:5: 'CUARTA'
				{
				Match("CUARTA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUARTA"


		// $ANTLR start "CUARTO"
		[GrammarRule("CUARTO")]
		private void mCUARTO()
		{
			// CUARTO token. Its literals differ from CUARTA's only in the last character.
			const int _type = CUARTO;
			const int _channel = DefaultTokenChannel;
			int alt53=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt53 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA53_2 = input.LA(2);

				if ((LA53_2==LOS))
				{
					alt53 = 2;
				}
				else if ((LA53_2==FEBRERO))
				{
					alt53 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 35, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 35, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt53) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:306:5: 'cuarto'
				{
				// The final 'o' is the only character that distinguishes this literal from
				// 'cuarta'.
				Match("cuarto"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:307:5: 'Cuarto'
				{
				Match("Cuarto"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:308:5: 'CUARTO'
				{
				Match("CUARTO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUARTO"


		// $ANTLR start "CUATRO"
		[GrammarRule("CUATRO")]
		private void mCUATRO()
		{
			// CUATRO token, with the same LOS or FEBRERO decision in second position.
			const int _type = CUATRO;
			const int _channel = DefaultTokenChannel;
			int alt54=3;
			switch (input.LA(1))
			{
			case JUN:
				{
				alt54 = 1;
				}
				break;
			case DIECISIETEAVA:
				{
				int LA54_2 = input.LA(2);

				if ((LA54_2==LOS))
				{
					alt54 = 2;
				}
				else if ((LA54_2==FEBRERO))
				{
					alt54 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 36, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 36, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt54) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:310:5: 'cuatro'
				{
				// 'cuatro' departs from 'cuarto' at the fourth character, 't' against 'r', so only
				// Match tells the two apart.
				Match("cuatro"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:311:5: 'Cuatro'
				{
				Match("Cuatro"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:312:5: 'CUATRO'
				{
				Match("CUATRO"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "CUATRO"


		// $ANTLR start "DA"
		[GrammarRule("DA")]
		private void mDA()
		{
			// DA token. Lower case is predicted when the first value is JUNIO and the capitalized
			// forms when it is DIECISIETEAVO. The second value reuses JUL and DIECISEISAVO, as CA
			// does.
			const int _type = DA;
			const int _channel = DefaultTokenChannel;
			int alt60=3;
			switch (input.LA(1))
			{
			case JUNIO:
				{
				alt60 = 1;
				}
				break;
			case DIECISIETEAVO:
				{
				int LA60_2 = input.LA(2);

				if ((LA60_2==JUL))
				{
					alt60 = 2;
				}
				else if ((LA60_2==DIECISEISAVO))
				{
					alt60 = 3;
				}
				else 
				{
					// Decision 37, state 2: neither JUL nor DIECISEISAVO followed DIECISIETEAVO.
					NoViableAltException nvae =
						new NoViableAltException("", 37, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				NoViableAltException nvae =
					new NoViableAltException("", 37, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt60) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:350:3: 'da'
				{
				// Two characters. As with CA, Match also succeeds at the start of longer input
				// that begins with 'da'.
				Match("da"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:351:3: 'Da'
				{
				Match("Da"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:352:3: 'DA'
				{
				Match("DA"); 


				}
				break;

			}
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "DA"


		// $ANTLR start "DC"
		[GrammarRule("DC")]
		private void mDC()
		{
			// DC token. The first value is tested as in DA, but the second value is compared with
			// JUN and DIECISIETEAVA, which separates 'Dc' from 'DC'.
			const int _type = DC;
			const int _channel = DefaultTokenChannel;
			int alt61=3;
			switch (input.LA(1))
			{
			case JUNIO:
				{
				alt61 = 1;
				}
				break;
			case DIECISIETEAVO:
				{
				int LA61_2 = input.LA(2);

				// Example: DIECISIETEAVO then DIECISIETEAVA gives alt61 = 3, and Match("DC") then
				// needs exactly those two capitals.
				if ((LA61_2==JUN))
				{
					alt61 = 2;
				}
				else if ((LA61_2==DIECISIETEAVA))
				{
					alt61 = 3;
				}
				else 
				{
					NoViableAltException nvae =
						new NoViableAltException("", 38, 2, input, 2);

					throw nvae;
				}
				}
				break;
			default:
				{
				// Decision 38. The decision numbers in this file run without gaps from 12 in
				// ANTES, and each following rule uses the next number.
				NoViableAltException nvae =
					new NoViableAltException("", 38, 0, input, 1);

				throw nvae;
				}
			}

			switch (alt61) 
			{
			case 1 :
				// DateReferenceGrammarEs.g:356:3: 'dc'
				{
				Match("dc"); 


				}
				break;
			case 2 :
				// DateReferenceGrammarEs.g:357:3: 'Dc'
				{
				Match("Dc"); 


				}
				break;
			case 3 :
				// DateReferenceGrammarEs.g:358:3: 'DC'
				{
				Match("DC"); 


				}
				break;

			}
			// The closing step shared by every rule sets type DC on the default channel.
			state.type = _type; state.channel = _channel;
		}
		// $ANTLR end "DC"
	}

}
