/*
 * Recognizes single Spanish date words as lexer tokens, with one private rule method per word:
 * month names and their short forms, weekday names and their short forms, season and period words,
 * articles and prepositions. Every method follows the same path. It looks at the first input
 * character and, when that letter is uppercase, at the second, to choose among exactly three
 * spellings: all lowercase, first letter capitalized, or all uppercase. It then calls Match on the
 * chosen literal and stores the rule's token type and the default channel in the shared recognizer
 * state. A first or second character outside the accepted pair raises NoViableAltException before
 * any input is consumed, and a later mismatch fails inside Match, so mixed spellings such as "fEB"
 * or "FeB" are not accepted by these methods.
 */
namespace Sytato.DataTypes.Date {
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;

		using System.Collections.Generic;

internal partial 	class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase {
		
	

	// $ANTLR start FEB
	[GrammarRule("FEB")]
	private void mFEB()
	{
		try
		{
			// The token type comes from the lexer's own FEB constant and is held locally. It is
			// copied into state only after the whole literal has matched, so a failed match leaves
			// state.type unset by this rule.
			int _type = DateReferenceGrammarEsLexer.FEB;
			int _channel = DefaultTokenChannel;
			{
			// Every path through the decision below either assigns alt75 or throws, so this
			// initial value is never used as it stands.
			int alt75 = 3;
			// The try/finally pairs DebugEnterDecision with DebugExitDecision for decision 75,
			// even when a NoViableAltException leaves the block. decisionCanBacktrack is indexed
			// by the same decision number, so renumbering a decision means changing both.
			try { DebugEnterDecision(75, decisionCanBacktrack[75]);
			// One character of lookahead is enough for a lowercase start, because 'f' can only
			// lead to "feb". LA does not consume anything. At end of input it returns the
			// end-of-file marker, which equals no letter and falls through to the final else.
			int LA75_0 = input.LA(1);
			if (LA75_0 == 'f')
			{
				alt75 = 1;
			}
			else if (LA75_0 == 'F')
			{
				// An uppercase 'F' starts both "Feb" and "FEB", so the second character decides.
				// "Feb..." gives 'e' and alternative 2, while "FEB..." gives 'E' and alternative
				// 3.
				int LA75_2 = input.LA(2);

				if ((LA75_2 == 'e'))
				{
					alt75 = 2;
				}
				else if ((LA75_2 == 'E'))
				{
					alt75 = 3;
				}
				else
				{
					// Reached for input such as "Fx" or "F1", where the first character fits but
					// the second fits neither spelling. The error records decision 75 at state 2
					// and goes to the debug hook before it is thrown.
					NoViableAltException nvae = new NoViableAltException("", 75, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				// Any first character other than 'f' or 'F', including the end-of-file marker,
				// stops the rule at state 0 of decision 75 without consuming input.
				NoViableAltException nvae = new NoViableAltException("", 75, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(75); }
			// The chosen alternative fixes the whole spelling, and Match then checks every
			// character of it. For "FeB", the 'e' picks alternative 2, and Match("Feb") fails at
			// the third character 'B'.
			switch (alt75) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Match consumes exactly the literal and looks no further. On input "febrero" it
				// succeeds after three characters, so choosing between FEB and FEBRERO is not
				// decided inside this method.
				Match("feb"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Feb"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FEB"); 

				}
				break;

			}

			}

			// These two assignments run only after a successful Match and give the token the FEB
			// type on the default channel. An exception from any earlier step skips both.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FEB"

	// $ANTLR start FEBRERO
	[GrammarRule("FEBRERO")]
	private void mFEBRERO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.FEBRERO;
			int _channel = DefaultTokenChannel;
			{
			int alt76 = 3;
			try { DebugEnterDecision(76, decisionCanBacktrack[76]);
			// Decision 76 has the same shape as decision 75 in mFEB. A lowercase 'f' commits to
			// "febrero" at once, while 'F' needs the second character: 'e' for "Febrero" or 'E'
			// for "FEBRERO".
			int LA76_0 = input.LA(1);
			if (LA76_0 == 'f')
			{
				alt76 = 1;
			}
			else if (LA76_0 == 'F')
			{
				int LA76_2 = input.LA(2);

				if ((LA76_2 == 'e'))
				{
					alt76 = 2;
				}
				else if ((LA76_2 == 'E'))
				{
					alt76 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 76, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 76, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(76); }
			switch (alt76) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// On "febrero de", Match consumes the seven letters and stops before the space.
				// "feBrero" picks this alternative from its 'f' and fails at the 'B'.
				Match("febrero"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Febrero"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FEBRERO"); 

				}
				break;

			}

			}

			// This point is reached only when one of the three full spellings matched.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FEBRERO"

	// $ANTLR start FIN
	[GrammarRule("FIN")]
	private void mFIN()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.FIN;
			int _channel = DefaultTokenChannel;
			{
			int alt77 = 3;
			try { DebugEnterDecision(77, decisionCanBacktrack[77]);
			int LA77_0 = input.LA(1);
			if (LA77_0 == 'f')
			{
				alt77 = 1;
			}
			else if (LA77_0 == 'F')
			{
				// For "Fin", the second character 'i' selects alternative 2, and for "FIN", 'I'
				// selects alternative 3. "Fa" has neither and throws at state 2 of decision 77.
				int LA77_2 = input.LA(2);

				if ((LA77_2 == 'i'))
				{
					alt77 = 2;
				}
				else if ((LA77_2 == 'I'))
				{
					alt77 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 77, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 77, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(77); }
			switch (alt77) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// On input "finales" or "fines" this Match also succeeds after three characters,
				// because only the literal is checked. Which of the prefix-sharing rules FIN,
				// FINAL, FINALES and FINES applies is not settled here.
				Match("fin"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Fin"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FIN"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FIN"

	// $ANTLR start FINAL
	[GrammarRule("FINAL")]
	private void mFINAL()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.FINAL;
			int _channel = DefaultTokenChannel;
			{
			int alt78 = 3;
			try { DebugEnterDecision(78, decisionCanBacktrack[78]);
			// Decision 78 examines the same two characters as decision 77 in mFIN: 'f'/'F', then
			// 'i'/'I'. The lookahead therefore accepts the same inputs for both rules, and only
			// the literal given to Match differs.
			int LA78_0 = input.LA(1);
			if (LA78_0 == 'f')
			{
				alt78 = 1;
			}
			else if (LA78_0 == 'F')
			{
				int LA78_2 = input.LA(2);

				if ((LA78_2 == 'i'))
				{
					alt78 = 2;
				}
				else if ((LA78_2 == 'I'))
				{
					alt78 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 78, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 78, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(78); }
			switch (alt78) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("final"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// "Final" matches here and "FINAL" under alternative 3. "FINal" takes alternative
				// 3 from its 'I' and fails at the lowercase 'a'.
				Match("Final"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FINAL"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FINAL"

	// $ANTLR start FINALES
	[GrammarRule("FINALES")]
	private void mFINALES()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.FINALES;
			int _channel = DefaultTokenChannel;
			{
			int alt79 = 3;
			try { DebugEnterDecision(79, decisionCanBacktrack[79]);
			int LA79_0 = input.LA(1);
			if (LA79_0 == 'f')
			{
				alt79 = 1;
			}
			else if (LA79_0 == 'F')
			{
				// In decision 79 the second character is the only check before Match. "Fxnales" is
				// rejected here at state 2, while "Finxles" passes the decision and is rejected
				// inside Match at the 'x'.
				int LA79_2 = input.LA(2);

				if ((LA79_2 == 'i'))
				{
					alt79 = 2;
				}
				else if ((LA79_2 == 'I'))
				{
					alt79 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 79, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 79, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(79); }
			switch (alt79) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("finales"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Finales"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FINALES"); 

				}
				break;

			}

			}

			// state.type receives FINALES only after all seven characters have matched in one of
			// the three spellings.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FINALES"

	// $ANTLR start FINES
	[GrammarRule("FINES")]
	private void mFINES()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.FINES;
			int _channel = DefaultTokenChannel;
			{
			int alt80 = 3;
			try { DebugEnterDecision(80, decisionCanBacktrack[80]);
			int LA80_0 = input.LA(1);
			if (LA80_0 == 'f')
			{
				alt80 = 1;
			}
			else if (LA80_0 == 'F')
			{
				// Decision 80 splits the same way: 'F' followed by 'i' picks "Fines", and 'F'
				// followed by 'I' picks "FINES".
				int LA80_2 = input.LA(2);

				if ((LA80_2 == 'i'))
				{
					alt80 = 2;
				}
				else if ((LA80_2 == 'I'))
				{
					alt80 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 80, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 80, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(80); }
			switch (alt80) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Match stops after the five letters of "fines", and any characters that follow
				// are left unconsumed in the input stream.
				Match("fines"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Fines"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("FINES"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "FINES"

	// $ANTLR start HACIA
	[GrammarRule("HACIA")]
	private void mHACIA()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.HACIA;
			int _channel = DefaultTokenChannel;
			{
			int alt81 = 3;
			try { DebugEnterDecision(81, decisionCanBacktrack[81]);
			// Here the tests are 'h'/'H', then 'a'/'A' (decision 81). "hasta" passes this decision
			// because both words start with "ha", and it is rejected only when Match reaches its
			// third character 's'.
			int LA81_0 = input.LA(1);
			if (LA81_0 == 'h')
			{
				alt81 = 1;
			}
			else if (LA81_0 == 'H')
			{
				int LA81_2 = input.LA(2);

				if ((LA81_2 == 'a'))
				{
					alt81 = 2;
				}
				else if ((LA81_2 == 'A'))
				{
					alt81 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 81, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 81, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(81); }
			switch (alt81) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("hacia"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Hacia"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("HACIA"); 

				}
				break;

			}

			}

			// These assignments are skipped when Match fails partway through the word.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "HACIA"

	// $ANTLR start HASTA
	[GrammarRule("HASTA")]
	private void mHASTA()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.HASTA;
			int _channel = DefaultTokenChannel;
			{
			int alt82 = 3;
			try { DebugEnterDecision(82, decisionCanBacktrack[82]);
			int LA82_0 = input.LA(1);
			if (LA82_0 == 'h')
			{
				alt82 = 1;
			}
			else if (LA82_0 == 'H')
			{
				// Decision 82 repeats decision 81's checks exactly. For "Hacia" this rule still
				// picks alternative 2, and Match("Hasta") fails at the 'c'.
				int LA82_2 = input.LA(2);

				if ((LA82_2 == 'a'))
				{
					alt82 = 2;
				}
				else if ((LA82_2 == 'A'))
				{
					alt82 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 82, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 82, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(82); }
			switch (alt82) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("hasta"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Hasta"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("HASTA"); 

				}
				break;

			}

			}

			// The HASTA type is stored only once the full five-letter literal has been consumed.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "HASTA"

	// $ANTLR start HEMISFERIO
	[GrammarRule("HEMISFERIO")]
	private void mHEMISFERIO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.HEMISFERIO;
			int _channel = DefaultTokenChannel;
			{
			int alt83 = 3;
			try { DebugEnterDecision(83, decisionCanBacktrack[83]);
			int LA83_0 = input.LA(1);
			if (LA83_0 == 'h')
			{
				alt83 = 1;
			}
			else if (LA83_0 == 'H')
			{
				// Here the second character must be 'e' or 'E' (decision 83). "Hasta" therefore
				// throws NoViableAltException at state 2 instead of failing inside Match.
				int LA83_2 = input.LA(2);

				if ((LA83_2 == 'e'))
				{
					alt83 = 2;
				}
				else if ((LA83_2 == 'E'))
				{
					alt83 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 83, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 83, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(83); }
			switch (alt83) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("hemisferio"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Hemisferio"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// On this branch all ten characters must be uppercase, so "HEMISFERIo" fails at
				// the final 'o'.
				Match("HEMISFERIO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "HEMISFERIO"

	// $ANTLR start INVIERNO
	[GrammarRule("INVIERNO")]
	private void mINVIERNO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.INVIERNO;
			int _channel = DefaultTokenChannel;
			{
			int alt84 = 3;
			try { DebugEnterDecision(84, decisionCanBacktrack[84]);
			int LA84_0 = input.LA(1);
			// Decision 84 tests 'i'/'I', then 'n'/'N'. A lowercase 'i' commits to "invierno"
			// without looking at the second character.
			if (LA84_0 == 'i')
			{
				alt84 = 1;
			}
			else if (LA84_0 == 'I')
			{
				int LA84_2 = input.LA(2);

				if ((LA84_2 == 'n'))
				{
					alt84 = 2;
				}
				else if ((LA84_2 == 'N'))
				{
					alt84 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 84, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 84, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(84); }
			switch (alt84) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("invierno"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Invierno"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// "INVierno" takes this alternative from its 'N' and fails at the first lowercase
				// letter, the 'v'.
				Match("INVIERNO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "INVIERNO"

	// $ANTLR start JESUCRISTO
	[GrammarRule("JESUCRISTO")]
	private void mJESUCRISTO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JESUCRISTO;
			int _channel = DefaultTokenChannel;
			{
			int alt85 = 3;
			try { DebugEnterDecision(85, decisionCanBacktrack[85]);
			int LA85_0 = input.LA(1);
			if (LA85_0 == 'j')
			{
				alt85 = 1;
			}
			else if (LA85_0 == 'J')
			{
				// After a 'J', the second character 'e'/'E' picks between "Jesucristo" and
				// "JESUCRISTO". "Jueves" gives 'u' and throws at state 2 of decision 85.
				int LA85_2 = input.LA(2);

				if ((LA85_2 == 'e'))
				{
					alt85 = 2;
				}
				else if ((LA85_2 == 'E'))
				{
					alt85 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 85, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 85, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(85); }
			switch (alt85) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Match checks all ten characters of the lowercase literal, one by one, in order.
				Match("jesucristo"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Jesucristo"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("JESUCRISTO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JESUCRISTO"

	// $ANTLR start JUE
	[GrammarRule("JUE")]
	private void mJUE()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JUE;
			int _channel = DefaultTokenChannel;
			{
			int alt86 = 3;
			try { DebugEnterDecision(86, decisionCanBacktrack[86]);
			int LA86_0 = input.LA(1);
			if (LA86_0 == 'j')
			{
				alt86 = 1;
			}
			else if (LA86_0 == 'J')
			{
				// Decisions 86 to 91 (JUE, JUEVES, JUL, JULIO, JUN, JUNIO) all test 'j'/'J', then
				// 'u'/'U'. The lookahead accepts the same inputs for all six rules, and only Match
				// tells them apart.
				int LA86_2 = input.LA(2);

				if ((LA86_2 == 'u'))
				{
					alt86 = 2;
				}
				else if ((LA86_2 == 'U'))
				{
					alt86 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 86, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 86, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(86); }
			switch (alt86) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// On "jueves" this Match succeeds after three characters. "jul" also picks this
				// alternative and fails at 'l' against the expected 'e'.
				Match("jue"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Jue"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("JUE"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JUE"

	// $ANTLR start JUEVES
	[GrammarRule("JUEVES")]
	private void mJUEVES()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JUEVES;
			int _channel = DefaultTokenChannel;
			{
			int alt87 = 3;
			try { DebugEnterDecision(87, decisionCanBacktrack[87]);
			int LA87_0 = input.LA(1);
			if (LA87_0 == 'j')
			{
				alt87 = 1;
			}
			else if (LA87_0 == 'J')
			{
				// Decision 87 checks only "Ju" or "JU" here, so "Julio" reaches Match("Jueves")
				// and fails at the 'l'.
				int LA87_2 = input.LA(2);

				if ((LA87_2 == 'u'))
				{
					alt87 = 2;
				}
				else if ((LA87_2 == 'U'))
				{
					alt87 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 87, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 87, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(87); }
			switch (alt87) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("jueves"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Jueves"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// "JUEVES" requires every letter to be uppercase. "JUEves" takes alternative 3
				// from its 'U' and fails at the first lowercase letter, the 'v'.
				Match("JUEVES"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JUEVES"

	// $ANTLR start JUL
	[GrammarRule("JUL")]
	private void mJUL()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JUL;
			int _channel = DefaultTokenChannel;
			{
			int alt88 = 3;
			try { DebugEnterDecision(88, decisionCanBacktrack[88]);
			int LA88_0 = input.LA(1);
			if (LA88_0 == 'j')
			{
				alt88 = 1;
			}
			else if (LA88_0 == 'J')
			{
				int LA88_2 = input.LA(2);

				if ((LA88_2 == 'u'))
				{
					alt88 = 2;
				}
				else if ((LA88_2 == 'U'))
				{
					alt88 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 88, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 88, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(88); }
			switch (alt88) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// On "julio", matching "jul" stops after three characters. "jun" takes this
				// alternative too and fails at the 'n'.
				Match("jul"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Jul"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("JUL"); 

				}
				break;

			}

			}

			// The JUL type is stored only when the three characters matched.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JUL"

	// $ANTLR start JULIO
	[GrammarRule("JULIO")]
	private void mJULIO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JULIO;
			int _channel = DefaultTokenChannel;
			{
			int alt89 = 3;
			try { DebugEnterDecision(89, decisionCanBacktrack[89]);
			int LA89_0 = input.LA(1);
			if (LA89_0 == 'j')
			{
				alt89 = 1;
			}
			else if (LA89_0 == 'J')
			{
				int LA89_2 = input.LA(2);

				if ((LA89_2 == 'u'))
				{
					alt89 = 2;
				}
				else if ((LA89_2 == 'U'))
				{
					alt89 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 89, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 89, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(89); }
			switch (alt89) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("julio"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// "Julio" is alternative 2. "JUlio" takes alternative 3 from its 'U' and fails at
				// the lowercase 'l'.
				Match("Julio"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("JULIO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JULIO"

	// $ANTLR start JUN
	[GrammarRule("JUN")]
	private void mJUN()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JUN;
			int _channel = DefaultTokenChannel;
			{
			int alt90 = 3;
			try { DebugEnterDecision(90, decisionCanBacktrack[90]);
			int LA90_0 = input.LA(1);
			if (LA90_0 == 'j')
			{
				alt90 = 1;
			}
			else if (LA90_0 == 'J')
			{
				int LA90_2 = input.LA(2);

				if ((LA90_2 == 'u'))
				{
					alt90 = 2;
				}
				else if ((LA90_2 == 'U'))
				{
					alt90 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 90, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 90, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(90); }
			switch (alt90) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Three characters are consumed here, so this Match also succeeds on "junio".
				Match("jun"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Jun"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("JUN"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JUN"

	// $ANTLR start JUNIO
	[GrammarRule("JUNIO")]
	private void mJUNIO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.JUNIO;
			int _channel = DefaultTokenChannel;
			{
			int alt91 = 3;
			try { DebugEnterDecision(91, decisionCanBacktrack[91]);
			int LA91_0 = input.LA(1);
			if (LA91_0 == 'j')
			{
				alt91 = 1;
			}
			else if (LA91_0 == 'J')
			{
				int LA91_2 = input.LA(2);

				if ((LA91_2 == 'u'))
				{
					alt91 = 2;
				}
				else if ((LA91_2 == 'U'))
				{
					alt91 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 91, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 91, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(91); }
			switch (alt91) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("junio"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Junio"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// "JUNIO" matches all five uppercase letters. "JUNio" fails at the 'i'.
				Match("JUNIO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "JUNIO"

	// $ANTLR start LA
	[GrammarRule("LA")]
	private void mLA()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LA;
			int _channel = DefaultTokenChannel;
			{
			int alt92 = 3;
			try { DebugEnterDecision(92, decisionCanBacktrack[92]);
			// Decision 92: 'l' commits to "la", and for 'L', 'a' picks "La" while 'A' picks "LA".
			// The method name mLA has no link to the input.LA lookahead calls inside it.
			int LA92_0 = input.LA(1);
			if (LA92_0 == 'l')
			{
				alt92 = 1;
			}
			else if (LA92_0 == 'L')
			{
				int LA92_2 = input.LA(2);

				if ((LA92_2 == 'a'))
				{
					alt92 = 2;
				}
				else if ((LA92_2 == 'A'))
				{
					alt92 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 92, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 92, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(92); }
			switch (alt92) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Only two characters are checked. "las" and "la " both succeed here, and "lunes"
				// also picks this alternative from its 'l' but fails at the 'u'.
				Match("la"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("La"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("LA"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LA"

	// $ANTLR start LAS
	[GrammarRule("LAS")]
	private void mLAS()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LAS;
			int _channel = DefaultTokenChannel;
			{
			int alt93 = 3;
			try { DebugEnterDecision(93, decisionCanBacktrack[93]);
			int LA93_0 = input.LA(1);
			if (LA93_0 == 'l')
			{
				alt93 = 1;
			}
			else if (LA93_0 == 'L')
			{
				// Decision 93 repeats the checks of decision 92, so "La" and "Las" pass the same
				// lookahead.
				int LA93_2 = input.LA(2);

				if ((LA93_2 == 'a'))
				{
					alt93 = 2;
				}
				else if ((LA93_2 == 'A'))
				{
					alt93 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 93, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 93, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(93); }
			switch (alt93) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Input "la" followed by a space picks this alternative and fails at the space,
				// which is where Match expects the 's'.
				Match("las"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Las"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("LAS"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LAS"

	// $ANTLR start LO
	[GrammarRule("LO")]
	private void mLO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LO;
			int _channel = DefaultTokenChannel;
			{
			int alt94 = 3;
			try { DebugEnterDecision(94, decisionCanBacktrack[94]);
			int LA94_0 = input.LA(1);
			if (LA94_0 == 'l')
			{
				alt94 = 1;
			}
			else if (LA94_0 == 'L')
			{
				// The second character must be 'o' or 'O' (decision 94). "La" therefore throws at
				// state 2 rather than failing in Match.
				int LA94_2 = input.LA(2);

				if ((LA94_2 == 'o'))
				{
					alt94 = 2;
				}
				else if ((LA94_2 == 'O'))
				{
					alt94 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 94, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 94, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(94); }
			switch (alt94) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Two characters are consumed, so this also succeeds at the start of "los".
				Match("lo"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Lo"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("LO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LO"

	// $ANTLR start LOS
	[GrammarRule("LOS")]
	private void mLOS()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LOS;
			int _channel = DefaultTokenChannel;
			{
			int alt95 = 3;
			try { DebugEnterDecision(95, decisionCanBacktrack[95]);
			int LA95_0 = input.LA(1);
			if (LA95_0 == 'l')
			{
				alt95 = 1;
			}
			else if (LA95_0 == 'L')
			{
				// Decision 95 accepts the same first two characters as decision 94 in mLO.
				int LA95_2 = input.LA(2);

				if ((LA95_2 == 'o'))
				{
					alt95 = 2;
				}
				else if ((LA95_2 == 'O'))
				{
					alt95 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 95, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 95, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(95); }
			switch (alt95) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("los"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Los"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// "LOs" takes alternative 3 from its 'O' and fails at the lowercase 's'.
				Match("LOS"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LOS"

	// $ANTLR start LUN
	[GrammarRule("LUN")]
	private void mLUN()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LUN;
			int _channel = DefaultTokenChannel;
			{
			int alt96 = 3;
			try { DebugEnterDecision(96, decisionCanBacktrack[96]);
			int LA96_0 = input.LA(1);
			if (LA96_0 == 'l')
			{
				alt96 = 1;
			}
			else if (LA96_0 == 'L')
			{
				int LA96_2 = input.LA(2);

				// The second character 'u'/'U' (decision 96) separates this rule from LA, LAS, LO
				// and LOS, which need 'a' or 'o' there.
				if ((LA96_2 == 'u'))
				{
					alt96 = 2;
				}
				else if ((LA96_2 == 'U'))
				{
					alt96 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 96, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 96, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(96); }
			switch (alt96) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// Three characters are consumed, so this Match also succeeds at the start of
				// "lunes".
				Match("lun"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Lun"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("LUN"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LUN"

	// $ANTLR start LUNES
	[GrammarRule("LUNES")]
	private void mLUNES()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.LUNES;
			int _channel = DefaultTokenChannel;
			{
			int alt97 = 3;
			try { DebugEnterDecision(97, decisionCanBacktrack[97]);
			int LA97_0 = input.LA(1);
			if (LA97_0 == 'l')
			{
				alt97 = 1;
			}
			else if (LA97_0 == 'L')
			{
				int LA97_2 = input.LA(2);

				// Decision 97 accepts the same first two characters as decision 96 in mLUN.
				if ((LA97_2 == 'u'))
				{
					alt97 = 2;
				}
				else if ((LA97_2 == 'U'))
				{
					alt97 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 97, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 97, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(97); }
			switch (alt97) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("lunes"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Lunes"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// Every letter must be uppercase, so "LUNes" fails at the 'e'.
				Match("LUNES"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "LUNES"

	// $ANTLR start MA
	[GrammarRule("MA")]
	private void mMA()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MA;
			int _channel = DefaultTokenChannel;
			{
			int alt98 = 3;
			try { DebugEnterDecision(98, decisionCanBacktrack[98]);
			int LA98_0 = input.LA(1);
			// Decisions 98 to 104 (MA, MAR, MARTES, MARZO, MAS, MAY, MAYO) all test 'm'/'M', then
			// 'a'/'A', so their lookahead accepts the same inputs.
			if (LA98_0 == 'm')
			{
				alt98 = 1;
			}
			else if (LA98_0 == 'M')
			{
				int LA98_2 = input.LA(2);

				if ((LA98_2 == 'a'))
				{
					alt98 = 2;
				}
				else if ((LA98_2 == 'A'))
				{
					alt98 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 98, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 98, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(98); }
			switch (alt98) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// "ma" consumes two characters and also succeeds on "martes", "marzo", "mas",
				// "may" and "mayo", because nothing after the literal is checked.
				Match("ma"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Ma"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MA"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MA"

	// $ANTLR start MAR
	[GrammarRule("MAR")]
	private void mMAR()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MAR;
			int _channel = DefaultTokenChannel;
			{
			int alt99 = 3;
			try { DebugEnterDecision(99, decisionCanBacktrack[99]);
			int LA99_0 = input.LA(1);
			if (LA99_0 == 'm')
			{
				alt99 = 1;
			}
			else if (LA99_0 == 'M')
			{
				int LA99_2 = input.LA(2);

				if ((LA99_2 == 'a'))
				{
					alt99 = 2;
				}
				else if ((LA99_2 == 'A'))
				{
					alt99 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 99, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 99, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(99); }
			switch (alt99) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				// "mar" succeeds as the start of "martes" and "marzo". "mas" fails at the 's'.
				Match("mar"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Mar"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MAR"); 

				}
				break;

			}

			}

			// The MAR type is stored only after all three characters have matched.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MAR"

	// $ANTLR start MARTES
	[GrammarRule("MARTES")]
	private void mMARTES()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MARTES;
			int _channel = DefaultTokenChannel;
			{
			int alt100 = 3;
			try { DebugEnterDecision(100, decisionCanBacktrack[100]);
			int LA100_0 = input.LA(1);
			if (LA100_0 == 'm')
			{
				alt100 = 1;
			}
			else if (LA100_0 == 'M')
			{
				int LA100_2 = input.LA(2);

				if ((LA100_2 == 'a'))
				{
					alt100 = 2;
				}
				else if ((LA100_2 == 'A'))
				{
					alt100 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 100, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 100, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(100); }
			switch (alt100) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("martes"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// "Martes" matches here. "Marzo" takes the same alternative and fails at 'z'
				// against the expected 't'.
				Match("Martes"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MARTES"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MARTES"

	// $ANTLR start MARZO
	[GrammarRule("MARZO")]
	private void mMARZO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MARZO;
			int _channel = DefaultTokenChannel;
			{
			int alt101 = 3;
			try { DebugEnterDecision(101, decisionCanBacktrack[101]);
			int LA101_0 = input.LA(1);
			if (LA101_0 == 'm')
			{
				alt101 = 1;
			}
			else if (LA101_0 == 'M')
			{
				int LA101_2 = input.LA(2);

				if ((LA101_2 == 'a'))
				{
					alt101 = 2;
				}
				else if ((LA101_2 == 'A'))
				{
					alt101 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 101, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 101, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(101); }
			switch (alt101) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("marzo"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// "Marzo" is alternative 2. "MARzo" takes alternative 3 from its 'A' and fails at
				// the lowercase 'z'.
				Match("Marzo"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MARZO"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MARZO"

	// $ANTLR start MAS
	[GrammarRule("MAS")]
	private void mMAS()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MAS;
			int _channel = DefaultTokenChannel;
			{
			int alt102 = 3;
			try { DebugEnterDecision(102, decisionCanBacktrack[102]);
			int LA102_0 = input.LA(1);
			if (LA102_0 == 'm')
			{
				alt102 = 1;
			}
			else if (LA102_0 == 'M')
			{
				// An accented "Más" gives 'á' as its second character. That equals neither 'a' nor
				// 'A', so decision 102 throws at state 2.
				int LA102_2 = input.LA(2);

				if ((LA102_2 == 'a'))
				{
					alt102 = 2;
				}
				else if ((LA102_2 == 'A'))
				{
					alt102 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 102, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 102, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(102); }
			switch (alt102) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("mas"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// Only the three unaccented letters are accepted. "Mar" takes this alternative and
				// fails at the 'r'.
				Match("Mas"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MAS"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MAS"

	// $ANTLR start MAY
	[GrammarRule("MAY")]
	private void mMAY()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MAY;
			int _channel = DefaultTokenChannel;
			{
			int alt103 = 3;
			try { DebugEnterDecision(103, decisionCanBacktrack[103]);
			int LA103_0 = input.LA(1);
			if (LA103_0 == 'm')
			{
				alt103 = 1;
			}
			else if (LA103_0 == 'M')
			{
				int LA103_2 = input.LA(2);

				if ((LA103_2 == 'a'))
				{
					alt103 = 2;
				}
				else if ((LA103_2 == 'A'))
				{
					alt103 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 103, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 103, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(103); }
			switch (alt103) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("may"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				// "May" matches here. On "Mayo" it succeeds after three characters, leaving the
				// 'o' unconsumed.
				Match("May"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				Match("MAY"); 

				}
				break;

			}

			}

			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MAY"

	// $ANTLR start MAYO
	[GrammarRule("MAYO")]
	private void mMAYO()
	{
		try
		{
			int _type = DateReferenceGrammarEsLexer.MAYO;
			int _channel = DefaultTokenChannel;
			{
			int alt104 = 3;
			try { DebugEnterDecision(104, decisionCanBacktrack[104]);
			int LA104_0 = input.LA(1);
			if (LA104_0 == 'm')
			{
				alt104 = 1;
			}
			else if (LA104_0 == 'M')
			{
				int LA104_2 = input.LA(2);

				if ((LA104_2 == 'a'))
				{
					alt104 = 2;
				}
				else if ((LA104_2 == 'A'))
				{
					alt104 = 3;
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 104, 2, input, 2);

					DebugRecognitionException(nvae);
					throw nvae;
				}
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 104, 0, input, 1);

				DebugRecognitionException(nvae);
				throw nvae;
			}
			} finally { DebugExitDecision(104); }
			switch (alt104) 
			{
			case 1 :
				DebugEnterAlt(1);
				{
				Match("mayo"); 

				}
				break;
			case 2 :
				DebugEnterAlt(2);
				{
				Match("Mayo"); 

				}
				break;
			case 3 :
				DebugEnterAlt(3);
				{
				// "MAYO" matches all four uppercase letters. "MAYo" takes this alternative from
				// its 'A' and fails at the final 'o'.
				Match("MAYO"); 

				}
				break;

			}

			}

			// As in every rule above, the type and channel are written only after the chosen
			// spelling has matched in full.
			state.type = _type;
			state.channel = _channel;
		}
		finally 
    	{
    	}
	}
	// $ANTLR end "MAYO"
	}
}
