#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;


#pragma warning disable 1591

namespace  Sytato.DataTypes.Date 
{
	internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase 
	{
		// $ANTLR start "FIN"
		[GrammarRule("FIN")]
		private void mFIN()
		{
			// _type and _channel reach state only after Match has succeeded, so a rule that throws
			// never writes its own token type into the shared state.
			int _type = FIN;
			int _channel = 0;

			// The initial 3 never decides the outcome: every path that reaches the switch
			// overwrites alt2, and every other path throws.
			int alt2 = 3;
			int LA2_0 = input.LA(1);

			// If the first lookahead equals LAS, the lowercase alternative is chosen without a
			// second peek, and Match("fin") alone decides whether the following characters fit.
			if ((LA2_0 == LAS))
			{
				alt2 = 1;
			}
			else if ((LA2_0 == DIGIT))
			{
				// A second peek is needed only after DIGIT, because both the capitalized and the
				// uppercase spelling start from this branch. LETTER_C at position 2 selects the
				// capitalized form and DOCEAVA selects the uppercase form.
				int LA2_2 = input.LA(2);

				if ((LA2_2 == LETTER_C))
				{
					alt2 = 2;
				}
				else if ((LA2_2 == DOCEAVA))
				{
					alt2 = 3;
				}
				else 
				{
					// The constructor arguments record where the choice failed: 77 is passed as
					// the decision number, and state 2 marks a failure on the second symbol,
					// against state 0 below for the first.
					NoViableAltException nvae = new NoViableAltException("", 77, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 77, 0, input, 1);
				throw nvae;
			}
			// Match consumes the whole literal and raises a mismatch if any character differs, so
			// the type and channel assignments after the switch run only after a full match.
			switch (alt2) 
			{
			case 1:
				{
				Match("fin"); 

				}
				break;
			case 2:
				{
				Match("Fin"); 

				}
				break;
			case 3:
				{
				Match("FIN"); 

				}
				break;

			}
			// Channel 0 is ANTLR's default channel, so the parser receives this token rather than
			// having it hidden.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "FIN"

		// $ANTLR start "FINAL"
		[GrammarRule("FINAL")]
		private void mFINAL()
		{
			int _type = FINAL;
			int _channel = 0;

			// The decision uses the same constants as FIN (LAS, then DIGIT followed by LETTER_C or
			// DOCEAVA), so it picks only the spelling. The letters beyond the two peeked symbols
			// are checked only by Match.
			int alt3 = 3;
			int LA3_0 = input.LA(1);

			if ((LA3_0 == LAS))
			{
				alt3 = 1;
			}
			else if ((LA3_0 == DIGIT))
			{
				int LA3_2 = input.LA(2);

				if ((LA3_2 == LETTER_C))
				{
					alt3 = 2;
				}
				else if ((LA3_2 == DOCEAVA))
				{
					alt3 = 3;
				}
				else 
				{
					// Passing 78 here instead of FIN's 77 lets error reports tell the two rules
					// apart even though their tests are identical.
					NoViableAltException nvae = new NoViableAltException("", 78, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 78, 0, input, 1);
				throw nvae;
			}
			// For example, once alternative 2 is chosen, Match("Final") must see all five
			// characters; a shorter or different word throws even though the lookahead succeeded.
			switch (alt3) 
			{
			case 1:
				{
				Match("final"); 

				}
				break;
			case 2:
				{
				Match("Final"); 

				}
				break;
			case 3:
				{
				Match("FINAL"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "FINAL"

		// $ANTLR start "FINALES"
		[GrammarRule("FINALES")]
		private void mFINALES()
		{
			int _type = FINALES;
			int _channel = 0;

			int alt4 = 3;
			// Only two symbols are examined before the rule commits, although every accepted
			// literal here is seven characters long.
			int LA4_0 = input.LA(1);

			if ((LA4_0 == LAS))
			{
				alt4 = 1;
			}
			else if ((LA4_0 == DIGIT))
			{
				int LA4_2 = input.LA(2);

				if ((LA4_2 == LETTER_C))
				{
					alt4 = 2;
				}
				else if ((LA4_2 == DOCEAVA))
				{
					alt4 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 79, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 79, 0, input, 1);
				throw nvae;
			}
			// Only these three spellings are accepted. A word with mixed casing inside it, such as
			// "fiNales", equals none of the three literals, so whichever branch is taken, Match
			// fails.
			switch (alt4) 
			{
			case 1:
				{
				Match("finales"); 

				}
				break;
			case 2:
				{
				Match("Finales"); 

				}
				break;
			case 3:
				{
				Match("FINALES"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "FINALES"

		// $ANTLR start "FINES"
		[GrammarRule("FINES")]
		private void mFINES()
		{
			// FINES repeats the FIN decision exactly; the number 80 passed to the exceptions is
			// the only part of its decision logic that differs.
			int _type = FINES;
			int _channel = 0;

			int alt5 = 3;
			int LA5_0 = input.LA(1);

			if ((LA5_0 == LAS))
			{
				alt5 = 1;
			}
			else if ((LA5_0 == DIGIT))
			{
				int LA5_2 = input.LA(2);

				if ((LA5_2 == LETTER_C))
				{
					alt5 = 2;
				}
				else if ((LA5_2 == DOCEAVA))
				{
					alt5 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 80, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				// input.LA only peeks, so when this throws, nothing has been consumed and the
				// input still sits where the rule began.
				NoViableAltException nvae = new NoViableAltException("", 80, 0, input, 1);
				throw nvae;
			}
			switch (alt5) 
			{
			case 1:
				{
				Match("fines"); 

				}
				break;
			case 2:
				{
				Match("Fines"); 

				}
				break;
			case 3:
				{
				Match("FINES"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "FINES"

		// $ANTLR start "HACIA"
		[GrammarRule("HACIA")]
		private void mHACIA()
		{
			int _type = HACIA;
			int _channel = 0;

			int alt8 = 3;
			// This rule tests other constants: LETTER_A at position 1 selects the lowercase form,
			// while DOCE leads to a second peek.
			int LA8_0 = input.LA(1);

			if ((LA8_0 == LETTER_A))
			{
				alt8 = 1;
			}
			else if ((LA8_0 == DOCE))
			{
				int LA8_2 = input.LA(2);

				// At position 2, JUL selects "Hacia" and DIECISEISAVO selects "HACIA"; any other
				// symbol throws with state 2.
				if ((LA8_2 == JUL))
				{
					alt8 = 2;
				}
				else if ((LA8_2 == DIECISEISAVO))
				{
					alt8 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 81, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 81, 0, input, 1);
				throw nvae;
			}
			switch (alt8) 
			{
			case 1:
				{
				Match("hacia"); 

				}
				break;
			case 2:
				{
				Match("Hacia"); 

				}
				break;
			case 3:
				{
				Match("HACIA"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "HACIA"

		// $ANTLR start "HASTA"
		[GrammarRule("HASTA")]
		private void mHASTA()
		{
			int _type = HASTA;
			int _channel = 0;

			// The decision is identical to HACIA's apart from number 82, so both rules commit on
			// the same lookahead and differ only in the literal Match requires.
			int alt9 = 3;
			int LA9_0 = input.LA(1);

			if ((LA9_0 == LETTER_A))
			{
				alt9 = 1;
			}
			else if ((LA9_0 == DOCE))
			{
				int LA9_2 = input.LA(2);

				if ((LA9_2 == JUL))
				{
					alt9 = 2;
				}
				else if ((LA9_2 == DIECISEISAVO))
				{
					alt9 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 82, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 82, 0, input, 1);
				throw nvae;
			}
			switch (alt9) 
			{
			case 1:
				{
				// For alternative 1, Match("hasta") consumes five characters, after which the
				// token is given type HASTA.
				Match("hasta"); 

				}
				break;
			case 2:
				{
				Match("Hasta"); 

				}
				break;
			case 3:
				{
				Match("HASTA"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "HASTA"

		// $ANTLR start "HEMISFERIO"
		[GrammarRule("HEMISFERIO")]
		private void mHEMISFERIO()
		{
			int _type = HEMISFERIO;
			int _channel = 0;

			int alt10 = 3;
			int LA10_0 = input.LA(1);

			if ((LA10_0 == LETTER_A))
			{
				alt10 = 1;
			}
			else if ((LA10_0 == DOCE))
			{
				// The first peek is the same as in HACIA and HASTA (LETTER_A, DOCE), but here the
				// second peek compares against LA and DIEZ to split the capitalized and uppercase
				// forms.
				int LA10_2 = input.LA(2);

				if ((LA10_2 == LA))
				{
					alt10 = 2;
				}
				else if ((LA10_2 == DIEZ))
				{
					alt10 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 83, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 83, 0, input, 1);
				throw nvae;
			}
			// The ten-character literal is verified only by Match, because the decision looked at
			// no more than two symbols.
			switch (alt10) 
			{
			case 1:
				{
				Match("hemisferio"); 

				}
				break;
			case 2:
				{
				Match("Hemisferio"); 

				}
				break;
			case 3:
				{
				Match("HEMISFERIO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "HEMISFERIO"

		// $ANTLR start "INVIERNO"
		[GrammarRule("INVIERNO")]
		private void mINVIERNO()
		{
			int _type = INVIERNO;
			int _channel = 0;

			int alt11 = 3;
			// LETTER_C at position 1 leads straight to the lowercase form. DOCEAVA leads to a
			// second peek, where LETTER_O selects the capitalized form and EL the uppercase one.
			int LA11_0 = input.LA(1);

			if ((LA11_0 == LETTER_C))
			{
				alt11 = 1;
			}
			else if ((LA11_0 == DOCEAVA))
			{
				int LA11_2 = input.LA(2);

				if ((LA11_2 == LETTER_O))
				{
					alt11 = 2;
				}
				else if ((LA11_2 == EL))
				{
					alt11 = 3;
				}
				else 
				{
					// Decision 84, state 2: the first symbol matched DOCEAVA but the second was
					// neither LETTER_O nor EL.
					NoViableAltException nvae = new NoViableAltException("", 84, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 84, 0, input, 1);
				throw nvae;
			}
			switch (alt11) 
			{
			case 1:
				{
				Match("invierno"); 

				}
				break;
			case 2:
				{
				Match("Invierno"); 

				}
				break;
			case 3:
				{
				Match("INVIERNO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "INVIERNO"

		// $ANTLR start "JESUCRISTO"
		[GrammarRule("JESUCRISTO")]
		private void mJESUCRISTO()
		{
			int _type = JESUCRISTO;
			int _channel = 0;

			int alt12 = 3;
			// The first peek uses LETTER_D and DOCEAVO, as the JUE group below does, but the
			// second peek compares against LA and DIEZ, the pair HEMISFERIO uses.
			int LA12_0 = input.LA(1);

			if ((LA12_0 == LETTER_D))
			{
				alt12 = 1;
			}
			else if ((LA12_0 == DOCEAVO))
			{
				int LA12_2 = input.LA(2);

				if ((LA12_2 == LA))
				{
					alt12 = 2;
				}
				else if ((LA12_2 == DIEZ))
				{
					alt12 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 85, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 85, 0, input, 1);
				throw nvae;
			}
			// Whichever branch was chosen, the full ten-character literal must follow, or Match
			// raises a mismatch.
			switch (alt12) 
			{
			case 1:
				{
				Match("jesucristo"); 

				}
				break;
			case 2:
				{
				Match("Jesucristo"); 

				}
				break;
			case 3:
				{
				Match("JESUCRISTO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JESUCRISTO"

		// $ANTLR start "JUE"
		[GrammarRule("JUE")]
		private void mJUE()
		{
			int _type = JUE;
			int _channel = 0;

			int alt13 = 3;
			// JUE, JUEVES, JUL, JULIO, JUN and JUNIO all use this same decision (LETTER_D; or
			// DOCEAVO then LOS or FEBRERO), numbered 86 through 91. The lookahead therefore cannot
			// tell these words apart, and each rule's Match literal is what rejects the wrong
			// word.
			int LA13_0 = input.LA(1);

			if ((LA13_0 == LETTER_D))
			{
				alt13 = 1;
			}
			else if ((LA13_0 == DOCEAVO))
			{
				int LA13_2 = input.LA(2);

				if ((LA13_2 == LOS))
				{
					alt13 = 2;
				}
				else if ((LA13_2 == FEBRERO))
				{
					alt13 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 86, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 86, 0, input, 1);
				throw nvae;
			}
			// With alternative 3, Match("JUE") succeeds on input beginning "JUEVES" as well,
			// consuming three characters and leaving "VES" unconsumed.
			switch (alt13) 
			{
			case 1:
				{
				Match("jue"); 

				}
				break;
			case 2:
				{
				Match("Jue"); 

				}
				break;
			case 3:
				{
				Match("JUE"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JUE"

		// $ANTLR start "JUEVES"
		[GrammarRule("JUEVES")]
		private void mJUEVES()
		{
			int _type = JUEVES;
			int _channel = 0;

			int alt14 = 3;
			// This is the same decision as JUE, with decision number 87.
			int LA14_0 = input.LA(1);

			if ((LA14_0 == LETTER_D))
			{
				alt14 = 1;
			}
			else if ((LA14_0 == DOCEAVO))
			{
				int LA14_2 = input.LA(2);

				if ((LA14_2 == LOS))
				{
					alt14 = 2;
				}
				else if ((LA14_2 == FEBRERO))
				{
					alt14 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 87, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 87, 0, input, 1);
				throw nvae;
			}
			// An input of just "jue" passes the lookahead for alternative 1 but fails inside
			// Match("jueves") once the input differs or runs out.
			switch (alt14) 
			{
			case 1:
				{
				Match("jueves"); 

				}
				break;
			case 2:
				{
				Match("Jueves"); 

				}
				break;
			case 3:
				{
				Match("JUEVES"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JUEVES"

		// $ANTLR start "JUL"
		[GrammarRule("JUL")]
		private void mJUL()
		{
			int _type = JUL;
			int _channel = 0;

			int alt15 = 3;
			// This is the same decision as JUE and JUEVES, with decision number 88.
			int LA15_0 = input.LA(1);

			if ((LA15_0 == LETTER_D))
			{
				alt15 = 1;
			}
			else if ((LA15_0 == DOCEAVO))
			{
				int LA15_2 = input.LA(2);

				if ((LA15_2 == LOS))
				{
					alt15 = 2;
				}
				else if ((LA15_2 == FEBRERO))
				{
					alt15 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 88, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 88, 0, input, 1);
				throw nvae;
			}
			// When the first peek equals DOCEAVO and the second equals LOS, alternative 2 runs and
			// Match("Jul") consumes three characters.
			switch (alt15) 
			{
			case 1:
				{
				Match("jul"); 

				}
				break;
			case 2:
				{
				Match("Jul"); 

				}
				break;
			case 3:
				{
				Match("JUL"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JUL"

		// $ANTLR start "JULIO"
		[GrammarRule("JULIO")]
		private void mJULIO()
		{
			int _type = JULIO;
			int _channel = 0;

			int alt16 = 3;
			int LA16_0 = input.LA(1);

			if ((LA16_0 == LETTER_D))
			{
				alt16 = 1;
			}
			else if ((LA16_0 == DOCEAVO))
			{
				int LA16_2 = input.LA(2);

				if ((LA16_2 == LOS))
				{
					alt16 = 2;
				}
				else if ((LA16_2 == FEBRERO))
				{
					alt16 = 3;
				}
				else 
				{
					// Decision 89, state 2: the first symbol matched DOCEAVO but the second was
					// neither LOS nor FEBRERO.
					NoViableAltException nvae = new NoViableAltException("", 89, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 89, 0, input, 1);
				throw nvae;
			}
			switch (alt16) 
			{
			case 1:
				{
				Match("julio"); 

				}
				break;
			case 2:
				{
				Match("Julio"); 

				}
				break;
			case 3:
				{
				Match("JULIO"); 

				}
				break;

			}
			// The same type is recorded whichever of the three spellings matched, so later stages
			// cannot distinguish "julio" from "JULIO" by token type.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JULIO"

		// $ANTLR start "JUN"
		[GrammarRule("JUN")]
		private void mJUN()
		{
			int _type = JUN;
			int _channel = 0;

			// This is the same decision as the other J rules, with decision number 90.
			int alt17 = 3;
			int LA17_0 = input.LA(1);

			if ((LA17_0 == LETTER_D))
			{
				alt17 = 1;
			}
			else if ((LA17_0 == DOCEAVO))
			{
				int LA17_2 = input.LA(2);

				if ((LA17_2 == LOS))
				{
					alt17 = 2;
				}
				else if ((LA17_2 == FEBRERO))
				{
					alt17 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 90, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 90, 0, input, 1);
				throw nvae;
			}
			// Match("jun") also succeeds on the first three characters of "junio", leaving the
			// last two unconsumed.
			switch (alt17) 
			{
			case 1:
				{
				Match("jun"); 

				}
				break;
			case 2:
				{
				Match("Jun"); 

				}
				break;
			case 3:
				{
				Match("JUN"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JUN"

		// $ANTLR start "JUNIO"
		[GrammarRule("JUNIO")]
		private void mJUNIO()
		{
			int _type = JUNIO;
			int _channel = 0;

			int alt18 = 3;
			// This is the same decision again, with decision number 91.
			int LA18_0 = input.LA(1);

			if ((LA18_0 == LETTER_D))
			{
				alt18 = 1;
			}
			else if ((LA18_0 == DOCEAVO))
			{
				int LA18_2 = input.LA(2);

				if ((LA18_2 == LOS))
				{
					alt18 = 2;
				}
				else if ((LA18_2 == FEBRERO))
				{
					alt18 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 91, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 91, 0, input, 1);
				throw nvae;
			}
			switch (alt18) 
			{
			case 1:
				{
				Match("junio"); 

				}
				break;
			case 2:
				{
				Match("Junio"); 

				}
				break;
			case 3:
				{
				Match("JUNIO"); 

				}
				break;

			}
			// Type and channel are written only after the switch, so they are set only after the
			// full five-character literal has matched.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "JUNIO"

		// $ANTLR start "LA"
		[GrammarRule("LA")]
		private void mLA()
		{
			int _type = LA;
			int _channel = 0;

			int alt19 = 3;
			// LA and LAS share this decision: LETTER_M selects the lowercase form, or DOMINGO
			// followed by JUL or DIECISEISAVO selects the capitalized or uppercase form.
			int LA19_0 = input.LA(1);

			if ((LA19_0 == LETTER_M))
			{
				alt19 = 1;
			}
			else if ((LA19_0 == DOMINGO))
			{
				int LA19_2 = input.LA(2);

				if ((LA19_2 == JUL))
				{
					alt19 = 2;
				}
				else if ((LA19_2 == DIECISEISAVO))
				{
					alt19 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 92, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 92, 0, input, 1);
				throw nvae;
			}
			// The literal here is two characters, so an input of "las" satisfies Match("la") and
			// leaves the final letter unconsumed.
			switch (alt19) 
			{
			case 1:
				{
				Match("la"); 

				}
				break;
			case 2:
				{
				Match("La"); 

				}
				break;
			case 3:
				{
				Match("LA"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LA"

		// $ANTLR start "LAS"
		[GrammarRule("LAS")]
		private void mLAS()
		{
			int _type = LAS;
			int _channel = 0;

			int alt20 = 3;
			// This is the same decision as LA, with decision number 93.
			int LA20_0 = input.LA(1);

			if ((LA20_0 == LETTER_M))
			{
				alt20 = 1;
			}
			else if ((LA20_0 == DOMINGO))
			{
				int LA20_2 = input.LA(2);

				if ((LA20_2 == JUL))
				{
					alt20 = 2;
				}
				else if ((LA20_2 == DIECISEISAVO))
				{
					alt20 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 93, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 93, 0, input, 1);
				throw nvae;
			}
			switch (alt20) 
			{
			case 1:
				{
				Match("las"); 

				}
				break;
			case 2:
				{
				Match("Las"); 

				}
				break;
			case 3:
				{
				Match("LAS"); 

				}
				break;

			}
			// The three-character literal has been fully consumed by the time the type is
			// recorded.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LAS"

		// $ANTLR start "LO"
		[GrammarRule("LO")]
		private void mLO()
		{
			int _type = LO;
			int _channel = 0;

			int alt21 = 3;
			// LO and LOS share LETTER_M and DOMINGO with LA and LAS but split on LETTER_P or EN at
			// the second peek.
			int LA21_0 = input.LA(1);

			if ((LA21_0 == LETTER_M))
			{
				alt21 = 1;
			}
			else if ((LA21_0 == DOMINGO))
			{
				int LA21_2 = input.LA(2);

				if ((LA21_2 == LETTER_P))
				{
					alt21 = 2;
				}
				else if ((LA21_2 == EN))
				{
					alt21 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 94, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 94, 0, input, 1);
				throw nvae;
			}
			// Match("lo") also succeeds on the first two characters of "los" in the same case,
			// leaving the trailing letter unconsumed.
			switch (alt21) 
			{
			case 1:
				{
				Match("lo"); 

				}
				break;
			case 2:
				{
				Match("Lo"); 

				}
				break;
			case 3:
				{
				Match("LO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LO"

		// $ANTLR start "LOS"
		[GrammarRule("LOS")]
		private void mLOS()
		{
			int _type = LOS;
			int _channel = 0;

			int alt22 = 3;
			// This is the same decision as LO, with decision number 95.
			int LA22_0 = input.LA(1);

			if ((LA22_0 == LETTER_M))
			{
				alt22 = 1;
			}
			else if ((LA22_0 == DOMINGO))
			{
				int LA22_2 = input.LA(2);

				if ((LA22_2 == LETTER_P))
				{
					alt22 = 2;
				}
				else if ((LA22_2 == EN))
				{
					alt22 = 3;
				}
				else 
				{
					// Decision 95, state 2: the first symbol matched DOMINGO but the second was
					// neither LETTER_P nor EN.
					NoViableAltException nvae = new NoViableAltException("", 95, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 95, 0, input, 1);
				throw nvae;
			}
			switch (alt22) 
			{
			case 1:
				{
				Match("los"); 

				}
				break;
			case 2:
				{
				Match("Los"); 

				}
				break;
			case 3:
				{
				Match("LOS"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LOS"

		// $ANTLR start "LUN"
		[GrammarRule("LUN")]
		private void mLUN()
		{
			int _type = LUN;
			int _channel = 0;

			int alt23 = 3;
			// The first peek again uses LETTER_M and DOMINGO, but the second peek uses LOS or
			// FEBRERO, the same pair as the J rules.
			int LA23_0 = input.LA(1);

			if ((LA23_0 == LETTER_M))
			{
				alt23 = 1;
			}
			else if ((LA23_0 == DOMINGO))
			{
				int LA23_2 = input.LA(2);

				if ((LA23_2 == LOS))
				{
					alt23 = 2;
				}
				else if ((LA23_2 == FEBRERO))
				{
					alt23 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 96, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 96, 0, input, 1);
				throw nvae;
			}
			// As with JUE and JUEVES, the shorter literal "lun" also matches the start of "lunes".
			switch (alt23) 
			{
			case 1:
				{
				Match("lun"); 

				}
				break;
			case 2:
				{
				Match("Lun"); 

				}
				break;
			case 3:
				{
				Match("LUN"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LUN"

		// $ANTLR start "LUNES"
		[GrammarRule("LUNES")]
		private void mLUNES()
		{
			int _type = LUNES;
			int _channel = 0;

			int alt24 = 3;
			// This is the same decision as LUN, with decision number 97.
			int LA24_0 = input.LA(1);

			if ((LA24_0 == LETTER_M))
			{
				alt24 = 1;
			}
			else if ((LA24_0 == DOMINGO))
			{
				int LA24_2 = input.LA(2);

				if ((LA24_2 == LOS))
				{
					alt24 = 2;
				}
				else if ((LA24_2 == FEBRERO))
				{
					alt24 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 97, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 97, 0, input, 1);
				throw nvae;
			}
			switch (alt24) 
			{
			case 1:
				{
				Match("lunes"); 

				}
				break;
			case 2:
				{
				Match("Lunes"); 

				}
				break;
			case 3:
				{
				Match("LUNES"); 

				}
				break;

			}
			// The token type is recorded only after all five characters have matched.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LUNES"

		// $ANTLR start "MA"
		[GrammarRule("MA")]
		private void mMA()
		{
			int _type = MA;
			int _channel = 0;

			int alt25 = 3;
			// MA, MAR, MARTES, MARZO, MAS, MAY and MAYO share this decision: LETTER_MARK_O selects
			// the lowercase form, or DOS followed by JUL or DIECISEISAVO selects the capitalized
			// or uppercase form. Their decision numbers run from 98 to 104.
			int LA25_0 = input.LA(1);

			if ((LA25_0 == LETTER_MARK_O))
			{
				alt25 = 1;
			}
			else if ((LA25_0 == DOS))
			{
				int LA25_2 = input.LA(2);

				if ((LA25_2 == JUL))
				{
					alt25 = 2;
				}
				else if ((LA25_2 == DIECISEISAVO))
				{
					alt25 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 98, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 98, 0, input, 1);
				throw nvae;
			}
			// The literal here is two characters, so Match("ma") succeeds on the start of any
			// longer word in this group written in the same case.
			switch (alt25) 
			{
			case 1:
				{
				Match("ma"); 

				}
				break;
			case 2:
				{
				Match("Ma"); 

				}
				break;
			case 3:
				{
				Match("MA"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MA"

		// $ANTLR start "MAR"
		[GrammarRule("MAR")]
		private void mMAR()
		{
			int _type = MAR;
			int _channel = 0;

			int alt26 = 3;
			// This is the same decision as MA, with decision number 99.
			int LA26_0 = input.LA(1);

			if ((LA26_0 == LETTER_MARK_O))
			{
				alt26 = 1;
			}
			else if ((LA26_0 == DOS))
			{
				int LA26_2 = input.LA(2);

				if ((LA26_2 == JUL))
				{
					alt26 = 2;
				}
				else if ((LA26_2 == DIECISEISAVO))
				{
					alt26 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 99, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 99, 0, input, 1);
				throw nvae;
			}
			// For alternative 3, Match("MAR") consumes three characters; in "MARZO" or "MARTES"
			// the rest stays unconsumed.
			switch (alt26) 
			{
			case 1:
				{
				Match("mar"); 

				}
				break;
			case 2:
				{
				Match("Mar"); 

				}
				break;
			case 3:
				{
				Match("MAR"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MAR"

		// $ANTLR start "MARTES"
		[GrammarRule("MARTES")]
		private void mMARTES()
		{
			int _type = MARTES;
			int _channel = 0;

			int alt27 = 3;
			int LA27_0 = input.LA(1);

			if ((LA27_0 == LETTER_MARK_O))
			{
				alt27 = 1;
			}
			else if ((LA27_0 == DOS))
			{
				int LA27_2 = input.LA(2);

				if ((LA27_2 == JUL))
				{
					alt27 = 2;
				}
				else if ((LA27_2 == DIECISEISAVO))
				{
					alt27 = 3;
				}
				else 
				{
					// Decision 100, state 2: the first symbol matched DOS but the second was
					// neither JUL nor DIECISEISAVO.
					NoViableAltException nvae = new NoViableAltException("", 100, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 100, 0, input, 1);
				throw nvae;
			}
			// "martes" is six characters, so input such as "mar" passes the two-symbol decision
			// and then fails inside Match.
			switch (alt27) 
			{
			case 1:
				{
				Match("martes"); 

				}
				break;
			case 2:
				{
				Match("Martes"); 

				}
				break;
			case 3:
				{
				Match("MARTES"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MARTES"

		// $ANTLR start "MARZO"
		[GrammarRule("MARZO")]
		private void mMARZO()
		{
			int _type = MARZO;
			int _channel = 0;

			int alt28 = 3;
			int LA28_0 = input.LA(1);

			if ((LA28_0 == LETTER_MARK_O))
			{
				alt28 = 1;
			}
			else if ((LA28_0 == DOS))
			{
				int LA28_2 = input.LA(2);

				if ((LA28_2 == JUL))
				{
					alt28 = 2;
				}
				else if ((LA28_2 == DIECISEISAVO))
				{
					alt28 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 101, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 101, 0, input, 1);
				throw nvae;
			}
			// The lookahead is the same as in MAR; only the literal "marzo" in one of its three
			// casings is accepted.
			switch (alt28) 
			{
			case 1:
				{
				Match("marzo"); 

				}
				break;
			case 2:
				{
				Match("Marzo"); 

				}
				break;
			case 3:
				{
				Match("MARZO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MARZO"

		// $ANTLR start "MAS"
		[GrammarRule("MAS")]
		private void mMAS()
		{
			int _type = MAS;
			int _channel = 0;

			int alt29 = 3;
			// This is the same decision as the rest of the MA group, with decision number 102.
			int LA29_0 = input.LA(1);

			if ((LA29_0 == LETTER_MARK_O))
			{
				alt29 = 1;
			}
			else if ((LA29_0 == DOS))
			{
				int LA29_2 = input.LA(2);

				if ((LA29_2 == JUL))
				{
					alt29 = 2;
				}
				else if ((LA29_2 == DIECISEISAVO))
				{
					alt29 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 102, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 102, 0, input, 1);
				throw nvae;
			}
			// Match("mas") requires exactly these three characters in one of the three casings;
			// "mAs" matches none of the three literals, so Match fails whichever branch is taken.
			switch (alt29) 
			{
			case 1:
				{
				Match("mas"); 

				}
				break;
			case 2:
				{
				Match("Mas"); 

				}
				break;
			case 3:
				{
				Match("MAS"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MAS"

		// $ANTLR start "MAY"
		[GrammarRule("MAY")]
		private void mMAY()
		{
			int _type = MAY;
			int _channel = 0;

			int alt30 = 3;
			int LA30_0 = input.LA(1);

			if ((LA30_0 == LETTER_MARK_O))
			{
				alt30 = 1;
			}
			else if ((LA30_0 == DOS))
			{
				int LA30_2 = input.LA(2);

				if ((LA30_2 == JUL))
				{
					alt30 = 2;
				}
				else if ((LA30_2 == DIECISEISAVO))
				{
					alt30 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 103, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 103, 0, input, 1);
				throw nvae;
			}
			// Match("may") also succeeds on the first three characters of "mayo", leaving the
			// final letter unconsumed.
			switch (alt30) 
			{
			case 1:
				{
				Match("may"); 

				}
				break;
			case 2:
				{
				Match("May"); 

				}
				break;
			case 3:
				{
				Match("MAY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MAY"

		// $ANTLR start "MAYO"
		[GrammarRule("MAYO")]
		private void mMAYO()
		{
			int _type = MAYO;
			int _channel = 0;

			int alt31 = 3;
			// This is the same decision again, with decision number 104, the last in this group.
			int LA31_0 = input.LA(1);

			if ((LA31_0 == LETTER_MARK_O))
			{
				alt31 = 1;
			}
			else if ((LA31_0 == DOS))
			{
				int LA31_2 = input.LA(2);

				if ((LA31_2 == JUL))
				{
					alt31 = 2;
				}
				else if ((LA31_2 == DIECISEISAVO))
				{
					alt31 = 3;
				}
				else 
				{
					NoViableAltException nvae = new NoViableAltException("", 104, 2, input, 2);
					throw nvae;
				}
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 104, 0, input, 1);
				throw nvae;
			}
			switch (alt31) 
			{
			case 1:
				{
				Match("mayo"); 

				}
				break;
			case 2:
				{
				Match("Mayo"); 

				}
				break;
			case 3:
				{
				Match("MAYO"); 

				}
				break;

			}
			// As in every rule here, type and channel are written only on this success path, after
			// the whole literal has been consumed.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "MAYO"
	}
}
#pragma warning restore 162
#pragma warning restore 168, 219
