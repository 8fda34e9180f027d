/*
 * Recognizes a fixed set of Spanish date and number words as lexer tokens, from SUR through
 * VEINTIDOS. Each word is accepted in only a few spellings. Every rule method works in two phases.
 * First it peeks one or two characters ahead to pick a spelling, or throws NoViableAltException
 * when none fits. Then it calls Match with that spelling's literal, which consumes the characters.
 * Only after Match returns does it write the rule's token type and the default channel into the
 * shared recognizer state, which the ANTLR lexer reads when it emits the token.
 */
namespace Sytato.DataTypes.Date {
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
	// $ANTLR start "SUR"
	[GrammarRule("SUR")]
	private void mSUR()
	{
		// The token type and channel are kept in locals and copied into state only at the end. A
		// prediction or match error thrown before then leaves state.type and state.channel
		// unchanged.
		var _type = SUR;
		var _channel = TokenChannels.Default;
		// The starting value 3 never survives. Every branch of the prediction switch either
		// assigns an alternative or throws before the second switch runs.
		int alt23 = 3;
		// LA peeks without consuming, and LA(1) is the next character. A first character equal to
		// LO selects the lowercase spelling at once. ER is shared by the two spellings that start
		// alike, so a second character is needed to tell them apart.
		switch (input.LA(1))
		{
		case LO:
			{
				alt23 = 1;
			}
			break;
		case ER:
			{
				// The second character splits the shared prefix: LOS selects alternative 2 (Sur)
				// and FEBRERO selects alternative 3 (SUR).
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
					// Two characters were examined and neither second-character case applies.
					// Nothing has been consumed yet, so the input position is where the rule
					// began.
					var nvae = new NoViableAltException("", QUINCEAVA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				// The first character opens none of the accepted spellings. The error is raised
				// before anything is consumed.
				var nvae = new NoViableAltException("", QUINCEAVA, 0, input, 1);

				throw nvae;
			}
		}

		// Match consumes the chosen literal one character at a time. A difference beyond the
		// characters checked during prediction is caught here instead, for example at the third
		// character of "sur".
		switch (alt23)
		{
		case 1:
			{
				{
					Match("sur");
				}
			}
			break;
		case 2:
			{
				{
					Match("Sur");
				}
			}
			break;
		case 3:
			{
				{
					Match("SUR");
				}
			}
			break;
		}
		// Setting these only after Match means the token is reported as SUR on the default channel
		// only when one whole spelling was consumed, three characters in every alternative.
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "SUR"

	// $ANTLR start "TA"
	[GrammarRule("TA")]
	private void mTA()
	{
		// Accepts exactly ta, Ta or TA. Any other casing fails either in the prediction switch or
		// inside Match.
		var _type = TA;
		var _channel = TokenChannels.Default;
		int alt16 = 3;
		switch (input.LA(1))
		{
		// LONG_NUMBER as the first character selects the lowercase form directly. FEB needs the
		// second character to choose between Ta and TA.
		case LONG_NUMBER:
			{
				alt16 = 1;
			}
			break;
		case FEB:
			{
				int LA16_2 = input.LA(2);
				if ((LA16_2 == JUL))
				{
					alt16 = 2;
				}
				else if ((LA16_2 == DIECISEISAVO))
				{
					alt16 = 3;
				}
				else
				{
					// The third argument is 2 here and 0 in the default branch, so the exception
					// records whether the first or the second character ruled out every spelling.
					var nvae = new NoViableAltException("", QUINCEAVO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", QUINCEAVO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt16)
		{
		case 1:
			{
				{
					// Match("ta") consumes two characters; the token text is then those two
					// characters.
					Match("ta");
				}
			}
			break;
		case 2:
			{
				{
					Match("Ta");
				}
			}
			break;
		case 3:
			{
				{
					Match("TA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TA"

	// $ANTLR start "TARDE"
	[GrammarRule("TARDE")]
	private void mTARDE()
	{
		// Prediction uses the same four constants as TA. These checks therefore choose only the
		// casing once this rule is running; they do not tell tarde apart from ta.
		var _type = TARDE;
		var _channel = TokenChannels.Default;
		int alt14 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt14 = 1;
			}
			break;
		case FEB:
			{
				int LA14_2 = input.LA(2);
				if ((LA14_2 == JUL))
				{
					alt14 = 2;
				}
				else if ((LA14_2 == DIECISEISAVO))
				{
					alt14 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", QUINTA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", QUINTA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt14)
		{
		case 1:
			{
				{
					// Match("tarde") consumes five characters. A shorter input such as "tar" fails
					// inside Match after prediction has already succeeded.
					Match("tarde");
				}
			}
			break;
		case 2:
			{
				{
					Match("Tarde");
				}
			}
			break;
		case 3:
			{
				{
					Match("TARDE");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TARDE"

	// $ANTLR start "TEMPRANO"
	[GrammarRule("TEMPRANO")]
	private void mTEMPRANO()
	{
		// Accepts temprano, Temprano or TEMPRANO. The first character is tested against
		// LONG_NUMBER and FEB, and the second against LA and DIEZ.
		var _type = TEMPRANO;
		var _channel = TokenChannels.Default;
		int alt12 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt12 = 1;
			}
			break;
		case FEB:
			{
				int LA12_2 = input.LA(2);
				// LA picks the capitalized form and DIEZ the all-uppercase form. Any other second
				// character throws before consuming.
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
					var nvae = new NoViableAltException("", QUINTO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", QUINTO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt12)
		{
		case 1:
			{
				{
					// Match("temprano") consumes eight characters when the whole literal is
					// present.
					Match("temprano");
				}
			}
			break;
		case 2:
			{
				{
					Match("Temprano");
				}
			}
			break;
		case 3:
			{
				{
					Match("TEMPRANO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TEMPRANO"

	// $ANTLR start "TERCERA"
	[GrammarRule("TERCERA")]
	private void mTERCERA()
	{
		// TERCERA predicts with the same constants as TEMPRANO and TERCERO. The matched word is
		// fixed by which rule method runs, not by these checks.
		var _type = TERCERA;
		var _channel = TokenChannels.Default;
		int alt37 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt37 = 1;
			}
			break;
		case FEB:
			{
				int LA37_2 = input.LA(2);
				if ((LA37_2 == LA))
				{
					alt37 = 2;
				}
				else if ((LA37_2 == DIEZ))
				{
					alt37 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", RA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", RA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt37)
		{
		case 1:
			{
				{
					// Match("tercera") consumes seven characters. Its only difference from tercero
					// is the last one, so a "tercero" input fails here only at its final
					// character.
					Match("tercera");
				}
			}
			break;
		case 2:
			{
				{
					Match("Tercera");
				}
			}
			break;
		case 3:
			{
				{
					Match("TERCERA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TERCERA"

	// $ANTLR start "TERCERO"
	[GrammarRule("TERCERO")]
	private void mTERCERO()
	{
		// Same prediction as TERCERA. Only the final letter of the literal passed to Match
		// separates the two rules.
		var _type = TERCERO;
		var _channel = TokenChannels.Default;
		int alt27 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt27 = 1;
			}
			break;
		case FEB:
			{
				int LA27_2 = input.LA(2);
				if ((LA27_2 == LA))
				{
					alt27 = 2;
				}
				else if ((LA27_2 == DIEZ))
				{
					alt27 = 3;
				}
				else
				{
					// The exception gets RIGHT_PAREN as its second argument, the value this rule
					// passes to NoViableAltException in both error branches.
					var nvae = new NoViableAltException("", RIGHT_PAREN, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", RIGHT_PAREN, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt27)
		{
		case 1:
			{
				{
					// Match("tercero") consumes seven characters.
					Match("tercero");
				}
			}
			break;
		case 2:
			{
				{
					Match("Tercero");
				}
			}
			break;
		case 3:
			{
				{
					Match("TERCERO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TERCERO"

	// $ANTLR start "TO"
	[GrammarRule("TO")]
	private void mTO()
	{
		// Accepts to, To or TO. Here the second-character constants are LETTER_P and EN instead of
		// the pairs the neighbouring T rules use.
		var _type = TO;
		var _channel = TokenChannels.Default;
		int alt19 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt19 = 1;
			}
			break;
		case FEB:
			{
				int LA19_2 = input.LA(2);
				// LETTER_P selects To and EN selects TO. Any other second character throws without
				// consuming.
				if ((LA19_2 == LETTER_P))
				{
					alt19 = 2;
				}
				else if ((LA19_2 == EN))
				{
					alt19 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", RO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", RO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt19)
		{
		case 1:
			{
				{
					// Match("to") consumes two characters, the shortest span in this group along
					// with ta.
					Match("to");
				}
			}
			break;
		case 2:
			{
				{
					Match("To");
				}
			}
			break;
		case 3:
			{
				{
					Match("TO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TO"

	// $ANTLR start "TRECE"
	[GrammarRule("TRECE")]
	private void mTRECE()
	{
		// TRECE, TRECEAVA, TRECEAVO, TREINTA, TREINTAVA, TREINTAVO, TRES and TRIMESTRE all predict
		// with LONG_NUMBER, FEB, LETTER_Y and ENTRE. In each of them the prediction picks only the
		// casing.
		var _type = TRECE;
		var _channel = TokenChannels.Default;
		int alt24 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt24 = 1;
			}
			break;
		case FEB:
			{
				int LA24_2 = input.LA(2);
				if ((LA24_2 == LETTER_Y))
				{
					alt24 = 2;
				}
				else if ((LA24_2 == ENTRE))
				{
					alt24 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", ROMAN_NUMERAL, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", ROMAN_NUMERAL, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt24)
		{
		case 1:
			{
				{
					// Match("trece") consumes five characters. Because treceava starts with these
					// same letters, which word applies depends on which rule method is running.
					Match("trece");
				}
			}
			break;
		case 2:
			{
				{
					Match("Trece");
				}
			}
			break;
		case 3:
			{
				{
					Match("TRECE");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TRECE"

	// $ANTLR start "TRECEAVA"
	[GrammarRule("TRECEAVA")]
	private void mTRECEAVA()
	{
		// Same prediction as TRECE. The error branches use SAB as the second argument to
		// NoViableAltException.
		var _type = TRECEAVA;
		var _channel = TokenChannels.Default;
		int alt25 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt25 = 1;
			}
			break;
		case FEB:
			{
				int LA25_2 = input.LA(2);
				if ((LA25_2 == LETTER_Y))
				{
					alt25 = 2;
				}
				else if ((LA25_2 == ENTRE))
				{
					alt25 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SAB, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SAB, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt25)
		{
		case 1:
			{
				{
					// Match("treceava") consumes eight characters: the five of trece plus "ava".
					Match("treceava");
				}
			}
			break;
		case 2:
			{
				{
					Match("Treceava");
				}
			}
			break;
		case 3:
			{
				{
					Match("TRECEAVA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TRECEAVA"

	// $ANTLR start "TRECEAVO"
	[GrammarRule("TRECEAVO")]
	private void mTRECEAVO()
	{
		// Identical to TRECEAVA except for the final literal character and the token type
		// TRECEAVO.
		var _type = TRECEAVO;
		var _channel = TokenChannels.Default;
		int alt26 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt26 = 1;
			}
			break;
		case FEB:
			{
				int LA26_2 = input.LA(2);
				if ((LA26_2 == LETTER_Y))
				{
					alt26 = 2;
				}
				else if ((LA26_2 == ENTRE))
				{
					alt26 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SABADO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SABADO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt26)
		{
		case 1:
			{
				{
					// Match("treceavo") consumes eight characters. Only its last character differs
					// from treceava.
					Match("treceavo");
				}
			}
			break;
		case 2:
			{
				{
					Match("Treceavo");
				}
			}
			break;
		case 3:
			{
				{
					Match("TRECEAVO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TRECEAVO"

	// $ANTLR start "TREINTA"
	[GrammarRule("TREINTA")]
	private void mTREINTA()
	{
		// Accepts treinta, Treinta or TREINTA, using the same prediction constants as TRECE.
		var _type = TREINTA;
		var _channel = TokenChannels.Default;
		int alt15 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt15 = 1;
			}
			break;
		case FEB:
			{
				int LA15_2 = input.LA(2);
				if ((LA15_2 == LETTER_Y))
				{
					alt15 = 2;
				}
				else if ((LA15_2 == ENTRE))
				{
					alt15 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEGUNDA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEGUNDA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt15)
		{
		case 1:
			{
				{
					// Match("treinta") consumes seven characters.
					Match("treinta");
				}
			}
			break;
		case 2:
			{
				{
					Match("Treinta");
				}
			}
			break;
		case 3:
			{
				{
					Match("TREINTA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TREINTA"

	// $ANTLR start "TREINTAVA"
	[GrammarRule("TREINTAVA")]
	private void mTREINTAVA()
	{
		// Same prediction as TREINTA. The literal extends treinta by "va", so Match consumes nine
		// characters.
		var _type = TREINTAVA;
		var _channel = TokenChannels.Default;
		int alt28 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt28 = 1;
			}
			break;
		case FEB:
			{
				int LA28_2 = input.LA(2);
				if ((LA28_2 == LETTER_Y))
				{
					alt28 = 2;
				}
				else if ((LA28_2 == ENTRE))
				{
					alt28 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEGUNDO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEGUNDO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt28)
		{
		case 1:
			{
				{
					// An input reading only "treinta" fails here, at the eighth character, after
					// prediction has already succeeded.
					Match("treintava");
				}
			}
			break;
		case 2:
			{
				{
					Match("Treintava");
				}
			}
			break;
		case 3:
			{
				{
					Match("TREINTAVA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TREINTAVA"

	// $ANTLR start "TREINTAVO"
	[GrammarRule("TREINTAVO")]
	private void mTREINTAVO()
	{
		// Identical to TREINTAVA except for the final letter of each literal and the token type
		// TREINTAVO.
		var _type = TREINTAVO;
		var _channel = TokenChannels.Default;
		int alt29 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt29 = 1;
			}
			break;
		case FEB:
			{
				int LA29_2 = input.LA(2);
				if ((LA29_2 == LETTER_Y))
				{
					alt29 = 2;
				}
				else if ((LA29_2 == ENTRE))
				{
					alt29 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEIS, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEIS, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt29)
		{
		case 1:
			{
				{
					// Match("treintavo") consumes nine characters.
					Match("treintavo");
				}
			}
			break;
		case 2:
			{
				{
					Match("Treintavo");
				}
			}
			break;
		case 3:
			{
				{
					Match("TREINTAVO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TREINTAVO"

	// $ANTLR start "TRES"
	[GrammarRule("TRES")]
	private void mTRES()
	{
		// Accepts tres, Tres or TRES with the shared LETTER_Y and ENTRE second-character checks.
		var _type = TRES;
		var _channel = TokenChannels.Default;
		int alt20 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt20 = 1;
			}
			break;
		case FEB:
			{
				int LA20_2 = input.LA(2);
				if ((LA20_2 == LETTER_Y))
				{
					alt20 = 2;
				}
				else if ((LA20_2 == ENTRE))
				{
					alt20 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEP, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEP, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt20)
		{
		case 1:
			{
				{
					// Match("tres") consumes four characters.
					Match("tres");
				}
			}
			break;
		case 2:
			{
				{
					Match("Tres");
				}
			}
			break;
		case 3:
			{
				{
					Match("TRES");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TRES"

	// $ANTLR start "TRIMESTRE"
	[GrammarRule("TRIMESTRE")]
	private void mTRIMESTRE()
	{
		// Accepts trimestre, Trimestre or TRIMESTRE, predicted like the other words beginning with
		// "tr".
		var _type = TRIMESTRE;
		var _channel = TokenChannels.Default;
		int alt33 = 3;
		switch (input.LA(1))
		{
		case LONG_NUMBER:
			{
				alt33 = 1;
			}
			break;
		case FEB:
			{
				int LA33_2 = input.LA(2);
				if ((LA33_2 == LETTER_Y))
				{
					alt33 = 2;
				}
				else if ((LA33_2 == ENTRE))
				{
					alt33 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEPTIEMBRE, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEPTIEMBRE, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt33)
		{
		case 1:
			{
				{
					// Match("trimestre") consumes nine characters. A mismatch at any of them after
					// the first two raises the error from Match, not NoViableAltException.
					Match("trimestre");
				}
			}
			break;
		case 2:
			{
				{
					Match("Trimestre");
				}
			}
			break;
		case 3:
			{
				{
					Match("TRIMESTRE");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "TRIMESTRE"

	// $ANTLR start "ULTIMA"
	[GrammarRule("ULTIMA")]
	private void mULTIMA()
	{
		// Accepts six spellings: unaccented and accented forms, each in lowercase, capitalized and
		// all uppercase. All six yield the same ULTIMA token type.
		var _type = ULTIMA;
		var _channel = TokenChannels.Default;
		// The starting value 6 is overwritten on every path that reaches the second switch.
		int alt5 = 6;
		// The first character code is compared with four literal values. Two of them map straight
		// to a lowercase form (alternatives 1 and 4). The other two each open a pair that the
		// second character splits.
		switch (this.input.LA(1))
		{
		case 117:
			{
				alt5 = 1;
				break;
			}
		case 85:
			{
				int LA5_2 = this.input.LA(2);
				// DOMINGO as the second character gives the all-uppercase form and LETTER_M gives
				// the capitalized one. The test order is the reverse of the alternative numbering:
				// 3 is checked before 2.
				if (LA5_2 == DOMINGO)
				{
					alt5 = 3;
				}
				else if (LA5_2 == LETTER_M)
				{
					alt5 = 2;
				}
				else
				{
					// The third argument is 2 in this branch and 4 in the accented branch, so the
					// exception records which pair failed.
					var nvae = new NoViableAltException("", SEPTIMA, 2, this.input, 2);
					throw nvae;
				}

				break;
			}
		// Each accented form is its own alternative because Match compares characters exactly. An
		// accented first character never falls into the unaccented branches.
		case 250:
			{
				alt5 = 4;
				break;
			}
		case 218:
			{
				// Same split as the unaccented pair: DOMINGO gives alternative 6 (ÚLTIMA) and
				// LETTER_M gives alternative 5 (Última).
				int LA5_6 = this.input.LA(2);
				if (LA5_6 == DOMINGO)
				{
					alt5 = 6;
				}
				else if (LA5_6 == LETTER_M)
				{
					alt5 = 5;
				}
				else
				{
					var nvae = new NoViableAltException("", SEPTIMA, 4, this.input, 2);
					throw nvae;
				}

				break;
			}
		default:
			{
				var nvae = new NoViableAltException("", SEPTIMA, 0, this.input, 1);
				throw nvae;
			}
		}

		switch (alt5)
		{
		case 1:
			{
				this.Match("ultima");
				break;
			}
		case 2:
			{
				this.Match("Ultima");
				break;
			}
		case 3:
			{
				this.Match("ULTIMA");
				break;
			}
		case 4:
			{
				// The accented literal still has six characters, so the consumed span is the same
				// length as "ultima".
				this.Match("última");
				break;
			}
		case 5:
			{
				this.Match("Última");
				break;
			}
		case 6:
			{
				this.Match("ÚLTIMA");
				break;
			}
		}
		// Reached only after one of the six literals fully matched.
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "ULTIMA"

	// $ANTLR start "ULTIMO"
	[GrammarRule("ULTIMO")]
	private void mULTIMO()
	{
		// Mirrors ULTIMA with the same four first-character codes and the same second-character
		// constants. Only the final letter of each literal and the token type differ, so the
		// casing choice works the same way.
		var _type = ULTIMO;
		var _channel = TokenChannels.Default;
		int alt1 = 6;
		switch (this.input.LA(1))
		{
		case 117:
			{
				alt1 = 1;
				break;
			}
		case 85:
			{
				int LA1_2 = this.input.LA(2);
				if (LA1_2 == DOMINGO)
				{
					alt1 = 3;
				}
				else if (LA1_2 == LETTER_M)
				{
					alt1 = 2;
				}
				else
				{
					var nvae = new NoViableAltException("", SEPTIMO, 2, this.input, 2);
					throw nvae;
				}

				break;
			}
		case 250:
			{
				alt1 = 4;
				break;
			}
		case 218:
			{
				// As in ULTIMA, DOMINGO leads to the all-uppercase accented form and LETTER_M to
				// the capitalized one.
				int LA1_6 = this.input.LA(2);
				if (LA1_6 == DOMINGO)
				{
					alt1 = 6;
				}
				else if (LA1_6 == LETTER_M)
				{
					alt1 = 5;
				}
				else
				{
					var nvae = new NoViableAltException("", SEPTIMO, 4, this.input, 2);
					throw nvae;
				}

				break;
			}
		default:
			{
				var nvae = new NoViableAltException("", SEPTIMO, 0, this.input, 1);
				throw nvae;
			}
		}

		switch (alt1)
		{
		case 1:
			{
				this.Match("ultimo");
				break;
			}
		case 2:
			{
				this.Match("Ultimo");
				break;
			}
		case 3:
			{
				this.Match("ULTIMO");
				break;
			}
		case 4:
			{
				// "último" and "ultimo" both produce ULTIMO; the accent changes only which
				// alternative runs.
				this.Match("último");
				break;
			}
		case 5:
			{
				this.Match("Último");
				break;
			}
		case 6:
			{
				this.Match("ÚLTIMO");
				break;
			}
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "ULTIMO"

	// $ANTLR start "UNA"
	[GrammarRule("UNA")]
	private void mUNA()
	{
		// Accepts una, Una or UNA. The first character is tested against LOS and FEBRERO, and the
		// second against LETTER_O and EL.
		var _type = UNA;
		var _channel = TokenChannels.Default;
		int alt9 = 3;
		switch (input.LA(1))
		{
		case LOS:
			{
				alt9 = 1;
			}
			break;
		case FEBRERO:
			{
				int LA9_2 = input.LA(2);
				// LETTER_O selects the capitalized form and EL the uppercase form. Any other
				// second character throws without consuming.
				if ((LA9_2 == LETTER_O))
				{
					alt9 = 2;
				}
				else if ((LA9_2 == EL))
				{
					alt9 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SESENTA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SESENTA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt9)
		{
		case 1:
			{
				{
					// Match("una") consumes three characters.
					Match("una");
				}
			}
			break;
		case 2:
			{
				{
					Match("Una");
				}
			}
			break;
		case 3:
			{
				{
					Match("UNA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "UNA"

	// $ANTLR start "UNO"
	[GrammarRule("UNO")]
	private void mUNO()
	{
		// Same prediction as UNA. The error branches pass SESENTAVA to NoViableAltException, and
		// the literals end in "o" instead of "a".
		var _type = UNO;
		var _channel = TokenChannels.Default;
		int alt2 = 3;
		switch (input.LA(1))
		{
		case LOS:
			{
				alt2 = 1;
			}
			break;
		case FEBRERO:
			{
				int LA2_2 = input.LA(2);
				if ((LA2_2 == LETTER_O))
				{
					alt2 = 2;
				}
				else if ((LA2_2 == EL))
				{
					alt2 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SESENTAVA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SESENTAVA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt2)
		{
		case 1:
			{
				{
					// Match("uno") consumes three characters. Only its last character separates it
					// from una.
					Match("uno");
				}
			}
			break;
		case 2:
			{
				{
					Match("Uno");
				}
			}
			break;
		case 3:
			{
				{
					Match("UNO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "UNO"

	// $ANTLR start "VA"
	[GrammarRule("VA")]
	private void mVA()
	{
		// Accepts va, Va or VA. The first character is tested against LUN and FIN. The
		// second-character constants, JUL and DIECISEISAVO, are the same ones TA uses.
		var _type = VA;
		var _channel = TokenChannels.Default;
		int alt16 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt16 = 1;
			}
			break;
		case FIN:
			{
				int LA16_2 = input.LA(2);
				if ((LA16_2 == JUL))
				{
					alt16 = 2;
				}
				else if ((LA16_2 == DIECISEISAVO))
				{
					alt16 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SESENTAVO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SESENTAVO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt16)
		{
		case 1:
			{
				{
					// Match("va") consumes two characters.
					Match("va");
				}
			}
			break;
		case 2:
			{
				{
					Match("Va");
				}
			}
			break;
		case 3:
			{
				{
					Match("VA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VA"

	// $ANTLR start "VEINTE"
	[GrammarRule("VEINTE")]
	private void mVEINTE()
	{
		// VEINTE, VEINTEAVA, VEINTEAVO, VEINTICINCO, VEINTICUATRO and VEINTIDOS all predict with
		// LUN, FIN, LA and DIEZ. Each rule's prediction therefore chooses only the casing.
		var _type = VEINTE;
		var _channel = TokenChannels.Default;
		int alt13 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt13 = 1;
			}
			break;
		case FIN:
			{
				int LA13_2 = input.LA(2);
				if ((LA13_2 == LA))
				{
					alt13 = 2;
				}
				else if ((LA13_2 == DIEZ))
				{
					alt13 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SETENTA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SETENTA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt13)
		{
		case 1:
			{
				{
					// Match("veinte") consumes six characters.
					Match("veinte");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veinte");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTE");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTE"

	// $ANTLR start "VEINTEAVA"
	[GrammarRule("VEINTEAVA")]
	private void mVEINTEAVA()
	{
		// Same prediction as VEINTE. The literal adds "ava", so Match consumes nine characters,
		// and "veinte" alone fails at the seventh.
		var _type = VEINTEAVA;
		var _channel = TokenChannels.Default;
		int alt18 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt18 = 1;
			}
			break;
		case FIN:
			{
				int LA18_2 = input.LA(2);
				if ((LA18_2 == LA))
				{
					alt18 = 2;
				}
				else if ((LA18_2 == DIEZ))
				{
					alt18 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SETENTAVA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SETENTAVA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt18)
		{
		case 1:
			{
				{
					// A mismatch past the second character raises the error from Match, after
					// prediction has already accepted the rule.
					Match("veinteava");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veinteava");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTEAVA");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTEAVA"

	// $ANTLR start "VEINTEAVO"
	[GrammarRule("VEINTEAVO")]
	private void mVEINTEAVO()
	{
		// Identical to VEINTEAVA except for the final letter of each literal and the token type
		// VEINTEAVO.
		var _type = VEINTEAVO;
		var _channel = TokenChannels.Default;
		int alt17 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt17 = 1;
			}
			break;
		case FIN:
			{
				int LA17_2 = input.LA(2);
				if ((LA17_2 == LA))
				{
					alt17 = 2;
				}
				else if ((LA17_2 == DIEZ))
				{
					alt17 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SETENTAVO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SETENTAVO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt17)
		{
		case 1:
			{
				{
					// Match("veinteavo") consumes nine characters.
					Match("veinteavo");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veinteavo");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTEAVO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTEAVO"

	// $ANTLR start "VEINTICINCO"
	[GrammarRule("VEINTICINCO")]
	private void mVEINTICINCO()
	{
		// Accepts veinticinco, Veinticinco or VEINTICINCO.
		var _type = VEINTICINCO;
		var _channel = TokenChannels.Default;
		int alt10 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt10 = 1;
			}
			break;
		case FIN:
			{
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
					var nvae = new NoViableAltException("", SETIEMBRE, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SETIEMBRE, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt10)
		{
		case 1:
			{
				{
					// Match("veinticinco") consumes eleven characters. It shares its first six
					// letters, "veinti", with the other veinti- rules below.
					Match("veinticinco");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veinticinco");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTICINCO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTICINCO"

	// $ANTLR start "VEINTICUATRO"
	[GrammarRule("VEINTICUATRO")]
	private void mVEINTICUATRO()
	{
		// Same prediction as VEINTICINCO; the error branches pass SEXTA.
		var _type = VEINTICUATRO;
		var _channel = TokenChannels.Default;
		int alt8 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt8 = 1;
			}
			break;
		case FIN:
			{
				int LA8_2 = input.LA(2);
				if ((LA8_2 == LA))
				{
					alt8 = 2;
				}
				else if ((LA8_2 == DIEZ))
				{
					alt8 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEXTA, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEXTA, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt8)
		{
		case 1:
			{
				{
					// Match("veinticuatro") consumes twelve characters, the longest literal in
					// this group.
					Match("veinticuatro");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veinticuatro");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTICUATRO");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTICUATRO"

	// $ANTLR start "VEINTIDOS"
	[GrammarRule("VEINTIDOS")]
	private void mVEINTIDOS()
	{
		// Last rule in the group. It has the same structure as the other veinti- words, with its
		// errors tagged SEXTO.
		var _type = VEINTIDOS;
		var _channel = TokenChannels.Default;
		int alt6 = 3;
		switch (input.LA(1))
		{
		case LUN:
			{
				alt6 = 1;
			}
			break;
		case FIN:
			{
				int LA6_2 = input.LA(2);
				if ((LA6_2 == LA))
				{
					alt6 = 2;
				}
				else if ((LA6_2 == DIEZ))
				{
					alt6 = 3;
				}
				else
				{
					var nvae = new NoViableAltException("", SEXTO, 2, input, 2);

					throw nvae;
				}
			}
			break;
		default:
			{
				var nvae = new NoViableAltException("", SEXTO, 0, input, 1);

				throw nvae;
			}
		}

		switch (alt6)
		{
		case 1:
			{
				{
					// Match("veintidos") consumes nine characters. As in every rule here, state is
					// updated only after this call returns.
					Match("veintidos");
				}
			}
			break;
		case 2:
			{
				{
					Match("Veintidos");
				}
			}
			break;
		case 3:
			{
				{
					Match("VEINTIDOS");
				}
			}
			break;
		}
		this.state.type = _type;
		this.state.channel = _channel;
	}
	// $ANTLR end "VEINTIDOS"
}
} // namespace
