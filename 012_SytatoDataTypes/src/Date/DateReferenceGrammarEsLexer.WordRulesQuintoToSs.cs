/*
 * Recognizes a run of Spanish word tokens for a date-reference lexer, one method per token,
 * covering ordinals, numbers, month and weekday names and short forms from QUINTO to SS. Each
 * method peeks at no more than two characters of the shared input stream to pick a spelling: all
 * lowercase, capitalized or all uppercase, plus accented forms for words such as sábado and
 * séptimo. It then matches the whole chosen literal with Match, which consumes the input, and only
 * afterwards writes the token type and default channel into the shared lexer state. A first or
 * second character outside the expected set ends the method with a NoViableAltException before
 * anything is consumed, while casing that differs later in the word fails inside Match.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
internal partial class DateReferenceGrammarEsLexer {
	/// <summary>
	/// Accepts quinto, Quinto or QUINTO. A lowercase q commits to the lowercase spelling at once,
	/// while an uppercase Q needs the second character to tell the capitalized form from the
	/// all-caps one.
	/// </summary>
	[GrammarRule("QUINTO")]
	private void mQUINTO()
	{
		// Type and channel are kept in locals and copied into state only at the end, so a failure
		// that throws leaves state as it was.
		int _type = QUINTO;
		int _channel = DefaultTokenChannel;

		int alt3 = 3;
		// LA(1) only peeks at the next character; nothing is consumed until Match runs in the
		// switch below.
		int LA3_0 = input.LA(1);

		// Example: for input quinto this test hits and alternative 1 is chosen without looking at
		// the second character; Match checks the remaining letters.
		if ((LA3_0 == 'q'))
		{
			alt3 = 1;
		}
		else if ((LA3_0 == 'Q'))
		{
			// After an uppercase Q, a second character U selects QUINTO and u selects Quinto; any
			// other second character has no viable spelling and throws.
			int LA3_2 = input.LA(2);

			if ((LA3_2 == 'U'))
			{
				alt3 = 3;
			}
			else if ((LA3_2 == 'u'))
			{
				alt3 = 2;
			}
			else
			{
				// The last argument is the lookahead depth at which the choice failed, 2 here
				// because Q was accepted and the following character was rejected.
				NoViableAltException nvae =
					new NoViableAltException("", OCHENTAVA, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			// Depth 1: the first character was neither q nor Q, so no spelling of this word can
			// start here.
			NoViableAltException nvae =
				new NoViableAltException("", OCHENTAVA, 0, input, 1);

			throw nvae;
		}
		// Each case matches its full literal. Input that agrees on the inspected characters but
		// differs later fails inside Match, for example QuINTO picks alternative 2 from Q and u
		// and then breaks on the uppercase I.
		switch (alt3)
		{
			case 1:
			{
				Match("quinto"); 


			}
			break;
			case 2:
			{
				Match("Quinto"); 


			}
			break;
			case 3:
			{
				Match("QUINTO"); 


			}
			break;

		}
		// Reached only once the chosen Match call has returned; the token is placed on the default
		// channel, so it is not hidden from the token stream.
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "QUINTO"

	// $ANTLR start "RA"
	[GrammarRule("RA")]
	private void mRA()
	{
		// Accepts ra, Ra or RA with the same two-step decision as QUINTO: a lowercase r commits
		// immediately, an uppercase R looks at whether a or A follows.
		int _type = RA;
		int _channel = DefaultTokenChannel;

		int alt4 = 3;
		int LA4_0 = input.LA(1);

		if ((LA4_0 == 'r'))
		{
			alt4 = 1;
		}
		else if ((LA4_0 == 'R'))
		{
			int LA4_2 = input.LA(2);

			// Example: RA gives A as second character and alternative 3, Ra gives a and
			// alternative 2. A mixed form such as rA still takes alternative 1 from the lowercase
			// r and then fails in Match on the A.
			if ((LA4_2 == 'A'))
			{
				alt4 = 3;
			}
			else if ((LA4_2 == 'a'))
			{
				alt4 = 2;
			}
			else
			{
				// Depth 2: R was accepted but the next character was neither a nor A.
				NoViableAltException nvae =
					new NoViableAltException("", OCHENTAVO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCHENTAVO, 0, input, 1);

			throw nvae;
		}
		// For uppercase input this two-letter word has already been fully inspected by the
		// lookahead, and Match walks the same two characters again while consuming them.
		switch (alt4)
		{
			case 1:
			{
				Match("ra"); 


			}
			break;
			case 2:
			{
				Match("Ra"); 


			}
			break;
			case 3:
			{
				Match("RA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "RA"

	// $ANTLR start "RO"
	[GrammarRule("RO")]
	private void mRO()
	{
		// Accepts ro, Ro or RO, deciding exactly as RA does but on o or O after an uppercase R.
		int _type = RO;
		int _channel = DefaultTokenChannel;

		int alt5 = 3;
		int LA5_0 = input.LA(1);

		if ((LA5_0 == 'r'))
		{
			alt5 = 1;
		}
		else if ((LA5_0 == 'R'))
		{
			int LA5_2 = input.LA(2);

			// Example: RO takes alternative 3, Ro alternative 2; rO takes alternative 1 and fails
			// in Match.
			if ((LA5_2 == 'O'))
			{
				alt5 = 3;
			}
			else if ((LA5_2 == 'o'))
			{
				alt5 = 2;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCHO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCHO, 0, input, 1);

			throw nvae;
		}
		// Match consumes exactly two characters, so whatever follows RO is left for the next
		// token.
		switch (alt5)
		{
			case 1:
			{
				Match("ro"); 


			}
			break;
			case 2:
			{
				Match("Ro"); 


			}
			break;
			case 3:
			{
				Match("RO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "RO"

	// $ANTLR start "SAB"
	[GrammarRule("SAB")]
	private void mSAB()
	{
		// Accepts six spellings: sab, Sab and SAB without accent and sáb, Sáb and SÁB with it.
		// Unlike the unaccented words, even a lowercase s needs the second character here, because
		// a and á start different literals.
		int _type = SAB;
		int _channel = DefaultTokenChannel;

		int alt6 = 6;
		int LA6_0 = input.LA(1);

		if ((LA6_0 == 's'))
		{
			int LA6_1 = input.LA(2);

			// After a lowercase s only a or á are allowed; an uppercase A or Á after s matches
			// none of the six spellings and throws at depth 2.
			if ((LA6_1 == 'a'))
			{
				alt6 = 1;
			}
			else if ((LA6_1 == 'á'))
			{
				alt6 = 4;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCT, 1, input, 2);

				throw nvae;
			}
		}
		else if ((LA6_0 == 'S'))
		{
			// After an uppercase S four second characters are accepted: a for Sab, A for SAB, á
			// for Sáb and Á for SÁB.
			int LA6_2 = input.LA(2);

			if ((LA6_2 == 'a'))
			{
				alt6 = 2;
			}
			else if ((LA6_2 == 'A'))
			{
				alt6 = 3;
			}
			else if ((LA6_2 == 'á'))
			{
				alt6 = 5;
			}
			else if ((LA6_2 == 'Á'))
			{
				alt6 = 6;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCT, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCT, 0, input, 1);

			throw nvae;
		}
		// Example: Sáb yields S then á, alternative 5, and Match consumes all three characters.
		// SAb picks alternative 3 from S and A and then fails in Match on the lowercase b.
		switch (alt6)
		{
			case 1:
			{
				Match("sab"); 


			}
			break;
			case 2:
			{
				Match("Sab"); 


			}
			break;
			case 3:
			{
				Match("SAB"); 


			}
			break;
			case 4:
			{
				Match("sáb"); 


			}
			break;
			case 5:
			{
				Match("Sáb"); 


			}
			break;
			case 6:
			{
				Match("SÁB"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SAB"

	// $ANTLR start "SABADO"
	[GrammarRule("SABADO")]
	private void mSABADO()
	{
		// Same six-way split as SAB, applied to the full word: sabado, Sabado, SABADO, sábado,
		// Sábado and SÁBADO.
		int _type = SABADO;
		int _channel = DefaultTokenChannel;

		int alt7 = 6;
		int LA7_0 = input.LA(1);

		if ((LA7_0 == 's'))
		{
			int LA7_1 = input.LA(2);

			if ((LA7_1 == 'a'))
			{
				alt7 = 1;
			}
			else if ((LA7_1 == 'á'))
			{
				alt7 = 4;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCTAVA, 1, input, 2);

				throw nvae;
			}
		}
		else if ((LA7_0 == 'S'))
		{
			// Example: SÁBADO gives S then Á and alternative 6; Sabado gives S then a and
			// alternative 2.
			int LA7_2 = input.LA(2);

			if ((LA7_2 == 'a'))
			{
				alt7 = 2;
			}
			else if ((LA7_2 == 'A'))
			{
				alt7 = 3;
			}
			else if ((LA7_2 == 'á'))
			{
				alt7 = 5;
			}
			else if ((LA7_2 == 'Á'))
			{
				alt7 = 6;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCTAVA, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCTAVA, 0, input, 1);

			throw nvae;
		}
		// Every literal here carries its accent, if any, on the second character, which the
		// lookahead has already compared, so Match only has to confirm the plain letters that
		// follow; an accent anywhere else makes Match fail.
		switch (alt7)
		{
			case 1:
			{
				Match("sabado"); 


			}
			break;
			case 2:
			{
				Match("Sabado"); 


			}
			break;
			case 3:
			{
				Match("SABADO"); 


			}
			break;
			case 4:
			{
				Match("sábado"); 


			}
			break;
			case 5:
			{
				Match("Sábado"); 


			}
			break;
			case 6:
			{
				Match("SÁBADO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SABADO"

	// $ANTLR start "SEGUNDA"
	[GrammarRule("SEGUNDA")]
	private void mSEGUNDA()
	{
		// Accepts segunda, Segunda or SEGUNDA; the lowercase form is chosen from the first
		// character alone.
		int _type = SEGUNDA;
		int _channel = DefaultTokenChannel;

		int alt8 = 3;
		int LA8_0 = input.LA(1);

		if ((LA8_0 == 's'))
		{
			alt8 = 1;
		}
		else if ((LA8_0 == 'S'))
		{
			int LA8_2 = input.LA(2);

			// After an uppercase S, e selects Segunda and E selects SEGUNDA.
			if ((LA8_2 == 'e'))
			{
				alt8 = 2;
			}
			else if ((LA8_2 == 'E'))
			{
				alt8 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCTAVO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCTAVO, 0, input, 1);

			throw nvae;
		}
		// Example: SEGUNDA takes alternative 3 and Match consumes seven characters; SEgunda also
		// takes alternative 3 and fails on the lowercase g.
		switch (alt8)
		{
			case 1:
			{
				Match("segunda"); 


			}
			break;
			case 2:
			{
				Match("Segunda"); 


			}
			break;
			case 3:
			{
				Match("SEGUNDA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEGUNDA"

	// $ANTLR start "SEGUNDO"
	[GrammarRule("SEGUNDO")]
	private void mSEGUNDO()
	{
		// Accepts segundo, Segundo or SEGUNDO with the same decision on e or E after an uppercase
		// S.
		int _type = SEGUNDO;
		int _channel = DefaultTokenChannel;

		int alt9 = 3;
		int LA9_0 = input.LA(1);

		if ((LA9_0 == 's'))
		{
			alt9 = 1;
		}
		else if ((LA9_0 == 'S'))
		{
			int LA9_2 = input.LA(2);

			if ((LA9_2 == 'e'))
			{
				alt9 = 2;
			}
			else if ((LA9_2 == 'E'))
			{
				alt9 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OCTUBRE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OCTUBRE, 0, input, 1);

			throw nvae;
		}
		// The literal differs from SEGUNDA only in its last letter, and this method compares that
		// letter only inside Match.
		switch (alt9)
		{
			case 1:
			{
				Match("segundo"); 


			}
			break;
			case 2:
			{
				Match("Segundo"); 


			}
			break;
			case 3:
			{
				Match("SEGUNDO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEGUNDO"

	// $ANTLR start "SEIS"
	[GrammarRule("SEIS")]
	private void mSEIS()
	{
		// Accepts seis, Seis or SEIS; a lowercase s commits at once, an uppercase S needs e or E
		// next.
		int _type = SEIS;
		int _channel = DefaultTokenChannel;

		int alt10 = 3;
		int LA10_0 = input.LA(1);

		if ((LA10_0 == 's'))
		{
			alt10 = 1;
		}
		else if ((LA10_0 == 'S'))
		{
			int LA10_2 = input.LA(2);

			if ((LA10_2 == 'e'))
			{
				alt10 = 2;
			}
			else if ((LA10_2 == 'E'))
			{
				alt10 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ONCE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ONCE, 0, input, 1);

			throw nvae;
		}
		// Example: Seis gives S then e and alternative 2; SEIS gives E and alternative 3.
		switch (alt10)
		{
			case 1:
			{
				Match("seis"); 


			}
			break;
			case 2:
			{
				Match("Seis"); 


			}
			break;
			case 3:
			{
				Match("SEIS"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEIS"

	// $ANTLR start "SEP"
	[GrammarRule("SEP")]
	private void mSEP()
	{
		// Accepts sep, Sep or SEP as a three-letter literal.
		int _type = SEP;
		int _channel = DefaultTokenChannel;

		int alt11 = 3;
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
				NoViableAltException nvae =
					new NoViableAltException("", ONCEAVA, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ONCEAVA, 0, input, 1);

			throw nvae;
		}
		// Match consumes exactly three characters and does not look past the p, so any letters
		// after it remain in the input for the next token.
		switch (alt11)
		{
			case 1:
			{
				Match("sep"); 


			}
			break;
			case 2:
			{
				Match("Sep"); 


			}
			break;
			case 3:
			{
				Match("SEP"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEP"

	// $ANTLR start "SEPTIEMBRE"
	[GrammarRule("SEPTIEMBRE")]
	private void mSEPTIEMBRE()
	{
		// Accepts septiembre, Septiembre or SEPTIEMBRE, chosen by the first character and, after
		// an uppercase S, by e or E.
		int _type = SEPTIEMBRE;
		int _channel = DefaultTokenChannel;

		int alt12 = 3;
		int LA12_0 = input.LA(1);

		if ((LA12_0 == 's'))
		{
			alt12 = 1;
		}
		else if ((LA12_0 == 'S'))
		{
			int LA12_2 = input.LA(2);

			if ((LA12_2 == 'e'))
			{
				alt12 = 2;
			}
			else if ((LA12_2 == 'E'))
			{
				alt12 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ONCEAVO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ONCEAVO, 0, input, 1);

			throw nvae;
		}
		// Example: Septiembre gives S then e, alternative 2, and Match consumes ten characters.
		switch (alt12)
		{
			case 1:
			{
				Match("septiembre"); 


			}
			break;
			case 2:
			{
				Match("Septiembre"); 


			}
			break;
			case 3:
			{
				Match("SEPTIEMBRE"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEPTIEMBRE"

	// $ANTLR start "SEPTIMA"
	[GrammarRule("SEPTIMA")]
	private void mSEPTIMA()
	{
		// Accepts six spellings, with é in second position for the accented ones: septima,
		// Septima, SEPTIMA, séptima, Séptima and SÉPTIMA.
		int _type = SEPTIMA;
		int _channel = DefaultTokenChannel;

		int alt13 = 6;
		int LA13_0 = input.LA(1);

		if ((LA13_0 == 's'))
		{
			int LA13_1 = input.LA(2);

			// After a lowercase s, e chooses septima and é chooses séptima; any other second
			// character throws at depth 2.
			if ((LA13_1 == 'e'))
			{
				alt13 = 1;
			}
			else if ((LA13_1 == 'é'))
			{
				alt13 = 4;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ONE_DIGIT_NUMBER, 1, input, 2);

				throw nvae;
			}
		}
		else if ((LA13_0 == 'S'))
		{
			// After an uppercase S, e, E, é and É choose Septima, SEPTIMA, Séptima and SÉPTIMA
			// respectively.
			int LA13_2 = input.LA(2);

			if ((LA13_2 == 'e'))
			{
				alt13 = 2;
			}
			else if ((LA13_2 == 'E'))
			{
				alt13 = 3;
			}
			else if ((LA13_2 == 'é'))
			{
				alt13 = 5;
			}
			else if ((LA13_2 == 'É'))
			{
				alt13 = 6;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ONE_DIGIT_NUMBER, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ONE_DIGIT_NUMBER, 0, input, 1);

			throw nvae;
		}
		// Example: SÉPTIMA gives S then É and alternative 6; séptima gives s then é and
		// alternative 4.
		switch (alt13)
		{
			case 1:
			{
				Match("septima"); 


			}
			break;
			case 2:
			{
				Match("Septima"); 


			}
			break;
			case 3:
			{
				Match("SEPTIMA"); 


			}
			break;
			case 4:
			{
				Match("séptima"); 


			}
			break;
			case 5:
			{
				Match("Séptima"); 


			}
			break;
			case 6:
			{
				Match("SÉPTIMA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEPTIMA"

	// $ANTLR start "SEPTIMO"
	[GrammarRule("SEPTIMO")]
	private void mSEPTIMO()
	{
		// Accepts the same six-way set of spellings as SEPTIMA, ending in o: septimo, Septimo,
		// SEPTIMO, séptimo, Séptimo and SÉPTIMO.
		int _type = SEPTIMO;
		int _channel = DefaultTokenChannel;

		int alt14 = 6;
		int LA14_0 = input.LA(1);

		if ((LA14_0 == 's'))
		{
			int LA14_1 = input.LA(2);

			if ((LA14_1 == 'e'))
			{
				alt14 = 1;
			}
			else if ((LA14_1 == 'é'))
			{
				alt14 = 4;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ORDINAL_FEMININE, 1, input, 2);

				throw nvae;
			}
		}
		else if ((LA14_0 == 'S'))
		{
			// Accented and unaccented uppercase spellings are told apart purely by this second
			// character, E against É.
			int LA14_2 = input.LA(2);

			if ((LA14_2 == 'e'))
			{
				alt14 = 2;
			}
			else if ((LA14_2 == 'E'))
			{
				alt14 = 3;
			}
			else if ((LA14_2 == 'é'))
			{
				alt14 = 5;
			}
			else if ((LA14_2 == 'É'))
			{
				alt14 = 6;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ORDINAL_FEMININE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ORDINAL_FEMININE, 0, input, 1);

			throw nvae;
		}
		// The final o is compared only inside Match, since the lookahead stops at the second
		// character.
		switch (alt14)
		{
			case 1:
			{
				Match("septimo"); 


			}
			break;
			case 2:
			{
				Match("Septimo"); 


			}
			break;
			case 3:
			{
				Match("SEPTIMO"); 


			}
			break;
			case 4:
			{
				Match("séptimo"); 


			}
			break;
			case 5:
			{
				Match("Séptimo"); 


			}
			break;
			case 6:
			{
				Match("SÉPTIMO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEPTIMO"

	// $ANTLR start "SESENTA"
	[GrammarRule("SESENTA")]
	private void mSESENTA()
	{
		// Accepts sesenta, Sesenta or SESENTA; after an uppercase S the second character e or E
		// decides between the last two.
		int _type = SESENTA;
		int _channel = DefaultTokenChannel;

		int alt15 = 3;
		int LA15_0 = input.LA(1);

		if ((LA15_0 == 's'))
		{
			alt15 = 1;
		}
		else if ((LA15_0 == 'S'))
		{
			int LA15_2 = input.LA(2);

			if ((LA15_2 == 'e'))
			{
				alt15 = 2;
			}
			else if ((LA15_2 == 'E'))
			{
				alt15 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", ORDINAL_MASCULINE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", ORDINAL_MASCULINE, 0, input, 1);

			throw nvae;
		}
		// Example: SESENTA takes alternative 3 and Match consumes seven characters.
		switch (alt15)
		{
			case 1:
			{
				Match("sesenta"); 


			}
			break;
			case 2:
			{
				Match("Sesenta"); 


			}
			break;
			case 3:
			{
				Match("SESENTA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SESENTA"

	// $ANTLR start "SESENTAVA"
	[GrammarRule("SESENTAVA")]
	private void mSESENTAVA()
	{
		// Accepts sesentava, Sesentava or SESENTAVA with the same first- and second-character
		// decision as SESENTA.
		int _type = SESENTAVA;
		int _channel = DefaultTokenChannel;

		int alt16 = 3;
		int LA16_0 = input.LA(1);

		if ((LA16_0 == 's'))
		{
			alt16 = 1;
		}
		else if ((LA16_0 == 'S'))
		{
			int LA16_2 = input.LA(2);

			if ((LA16_2 == 'e'))
			{
				alt16 = 2;
			}
			else if ((LA16_2 == 'E'))
			{
				alt16 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", OTONO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", OTONO, 0, input, 1);

			throw nvae;
		}
		// Match requires all nine characters, so input that stops after sesenta fails here.
		switch (alt16)
		{
			case 1:
			{
				Match("sesentava"); 


			}
			break;
			case 2:
			{
				Match("Sesentava"); 


			}
			break;
			case 3:
			{
				Match("SESENTAVA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SESENTAVA"

	// $ANTLR start "SESENTAVO"
	[GrammarRule("SESENTAVO")]
	private void mSESENTAVO()
	{
		// Accepts sesentavo, Sesentavo or SESENTAVO.
		int _type = SESENTAVO;
		int _channel = DefaultTokenChannel;

		int alt17 = 3;
		int LA17_0 = input.LA(1);

		if ((LA17_0 == 's'))
		{
			alt17 = 1;
		}
		else if ((LA17_0 == 'S'))
		{
			int LA17_2 = input.LA(2);

			if ((LA17_2 == 'e'))
			{
				alt17 = 2;
			}
			else if ((LA17_2 == 'E'))
			{
				alt17 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", PARTE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PARTE, 0, input, 1);

			throw nvae;
		}
		// Apart from the last letter this literal is the same as SESENTAVA; the difference is
		// checked only by Match.
		switch (alt17)
		{
			case 1:
			{
				Match("sesentavo"); 


			}
			break;
			case 2:
			{
				Match("Sesentavo"); 


			}
			break;
			case 3:
			{
				Match("SESENTAVO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SESENTAVO"

	// $ANTLR start "SETENTA"
	[GrammarRule("SETENTA")]
	private void mSETENTA()
	{
		// Accepts setenta, Setenta or SETENTA, deciding on the first character and, after an
		// uppercase S, on e or E.
		int _type = SETENTA;
		int _channel = DefaultTokenChannel;

		int alt18 = 3;
		int LA18_0 = input.LA(1);

		if ((LA18_0 == 's'))
		{
			alt18 = 1;
		}
		else if ((LA18_0 == 'S'))
		{
			int LA18_2 = input.LA(2);

			if ((LA18_2 == 'e'))
			{
				alt18 = 2;
			}
			else if ((LA18_2 == 'E'))
			{
				alt18 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", PERIOD, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PERIOD, 0, input, 1);

			throw nvae;
		}
		// Example: Setenta gives S then e and alternative 2; setenta is chosen from the lowercase
		// s alone.
		switch (alt18)
		{
			case 1:
			{
				Match("setenta"); 


			}
			break;
			case 2:
			{
				Match("Setenta"); 


			}
			break;
			case 3:
			{
				Match("SETENTA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SETENTA"

	// $ANTLR start "SETENTAVA"
	[GrammarRule("SETENTAVA")]
	private void mSETENTAVA()
	{
		// Accepts setentava, Setentava or SETENTAVA.
		int _type = SETENTAVA;
		int _channel = DefaultTokenChannel;

		int alt19 = 3;
		int LA19_0 = input.LA(1);

		if ((LA19_0 == 's'))
		{
			alt19 = 1;
		}
		else if ((LA19_0 == 'S'))
		{
			int LA19_2 = input.LA(2);

			if ((LA19_2 == 'e'))
			{
				alt19 = 2;
			}
			else if ((LA19_2 == 'E'))
			{
				alt19 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", PERIODO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PERIODO, 0, input, 1);

			throw nvae;
		}
		// Match consumes all nine characters of the chosen spelling or fails on the first that
		// differs.
		switch (alt19)
		{
			case 1:
			{
				Match("setentava"); 


			}
			break;
			case 2:
			{
				Match("Setentava"); 


			}
			break;
			case 3:
			{
				Match("SETENTAVA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SETENTAVA"

	// $ANTLR start "SETENTAVO"
	[GrammarRule("SETENTAVO")]
	private void mSETENTAVO()
	{
		// Accepts setentavo, Setentavo or SETENTAVO.
		int _type = SETENTAVO;
		int _channel = DefaultTokenChannel;

		int alt20 = 3;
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
				NoViableAltException nvae =
					new NoViableAltException("", PM, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PM, 0, input, 1);

			throw nvae;
		}
		// The lookahead only separates casing; the final o is compared inside Match.
		switch (alt20)
		{
			case 1:
			{
				Match("setentavo"); 


			}
			break;
			case 2:
			{
				Match("Setentavo"); 


			}
			break;
			case 3:
			{
				Match("SETENTAVO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SETENTAVO"

	// $ANTLR start "SETIEMBRE"
	[GrammarRule("SETIEMBRE")]
	private void mSETIEMBRE()
	{
		// Accepts setiembre, Setiembre or SETIEMBRE, a literal without the p that SEPTIEMBRE has,
		// handled as its own token type.
		int _type = SETIEMBRE;
		int _channel = DefaultTokenChannel;

		int alt21 = 3;
		int LA21_0 = input.LA(1);

		if ((LA21_0 == 's'))
		{
			alt21 = 1;
		}
		else if ((LA21_0 == 'S'))
		{
			int LA21_2 = input.LA(2);

			if ((LA21_2 == 'e'))
			{
				alt21 = 2;
			}
			else if ((LA21_2 == 'E'))
			{
				alt21 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", POR, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", POR, 0, input, 1);

			throw nvae;
		}
		// Example: SETIEMBRE gives S then E and alternative 3; SeTIEMBRE takes alternative 2 and
		// fails in Match on the T.
		switch (alt21)
		{
			case 1:
			{
				Match("setiembre"); 


			}
			break;
			case 2:
			{
				Match("Setiembre"); 


			}
			break;
			case 3:
			{
				Match("SETIEMBRE"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SETIEMBRE"

	// $ANTLR start "SEXTA"
	[GrammarRule("SEXTA")]
	private void mSEXTA()
	{
		// Accepts sexta, Sexta or SEXTA.
		int _type = SEXTA;
		int _channel = DefaultTokenChannel;

		int alt22 = 3;
		int LA22_0 = input.LA(1);

		if ((LA22_0 == 's'))
		{
			alt22 = 1;
		}
		else if ((LA22_0 == 'S'))
		{
			int LA22_2 = input.LA(2);

			if ((LA22_2 == 'e'))
			{
				alt22 = 2;
			}
			else if ((LA22_2 == 'E'))
			{
				alt22 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", PRIMAVERA, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PRIMAVERA, 0, input, 1);

			throw nvae;
		}
		// Match consumes five characters for any of the three spellings.
		switch (alt22)
		{
			case 1:
			{
				Match("sexta"); 


			}
			break;
			case 2:
			{
				Match("Sexta"); 


			}
			break;
			case 3:
			{
				Match("SEXTA"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEXTA"

	// $ANTLR start "SEXTO"
	[GrammarRule("SEXTO")]
	private void mSEXTO()
	{
		// Accepts sexto, Sexto or SEXTO with the same decision as SEXTA.
		int _type = SEXTO;
		int _channel = DefaultTokenChannel;

		int alt23 = 3;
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
				NoViableAltException nvae =
					new NoViableAltException("", PRIMER, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PRIMER, 0, input, 1);

			throw nvae;
		}
		// The final o is compared only inside Match.
		switch (alt23)
		{
			case 1:
			{
				Match("sexto"); 


			}
			break;
			case 2:
			{
				Match("Sexto"); 


			}
			break;
			case 3:
			{
				Match("SEXTO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SEXTO"

	// $ANTLR start "SIETE"
	[GrammarRule("SIETE")]
	private void mSIETE()
	{
		// Accepts siete, Siete or SIETE; here the second character checked after an uppercase S is
		// i or I.
		int _type = SIETE;
		int _channel = DefaultTokenChannel;

		int alt24 = 3;
		int LA24_0 = input.LA(1);

		if ((LA24_0 == 's'))
		{
			alt24 = 1;
		}
		else if ((LA24_0 == 'S'))
		{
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
				NoViableAltException nvae =
					new NoViableAltException("", PRIMERA, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PRIMERA, 0, input, 1);

			throw nvae;
		}
		switch (alt24)
		{
			case 1:
			{
				Match("siete"); 


			}
			break;
			case 2:
			{
				Match("Siete"); 


			}
			break;
			case 3:
			{
				Match("SIETE"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SIETE"

	// $ANTLR start "SIGLO"
	[GrammarRule("SIGLO")]
	private void mSIGLO()
	{
		int _type = SIGLO;
		int _channel = DefaultTokenChannel;

		int alt25 = 3;
		int LA25_0 = input.LA(1);

		if ((LA25_0 == 's'))
		{
			alt25 = 1;
		}
		else if ((LA25_0 == 'S'))
		{
			int LA25_2 = input.LA(2);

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
				NoViableAltException nvae =
					new NoViableAltException("", PRIMERO, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PRIMERO, 0, input, 1);

			throw nvae;
		}
		// Match consumes exactly five characters and leaves any following s in the input.
		switch (alt25)
		{
			case 1:
			{
				Match("siglo"); 


			}
			break;
			case 2:
			{
				Match("Siglo"); 


			}
			break;
			case 3:
			{
				Match("SIGLO"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SIGLO"

	// $ANTLR start "SIGLOS"
	[GrammarRule("SIGLOS")]
	private void mSIGLOS()
	{
		// Accepts siglos, Siglos or SIGLOS, the six-letter literal that extends SIGLO by a final
		// s.
		int _type = SIGLOS;
		int _channel = DefaultTokenChannel;

		int alt26 = 3;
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
				NoViableAltException nvae =
					new NoViableAltException("", PRINCIPIOS, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", PRINCIPIOS, 0, input, 1);

			throw nvae;
		}
		// Match fails if the final s is absent, for example on input siglo followed by a space.
		switch (alt26)
		{
			case 1:
			{
				Match("siglos"); 


			}
			break;
			case 2:
			{
				Match("Siglos"); 


			}
			break;
			case 3:
			{
				Match("SIGLOS"); 


			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SIGLOS"

	// $ANTLR start "SS"
	[GrammarRule("SS")]
	private void mSS()
	{
		// Accepts ss, Ss or SS. After an uppercase S, the second character s or S is the whole
		// rest of the token.
		int _type = SS;
		int _channel = DefaultTokenChannel;

		int alt27 = 3;
		int LA27_0 = input.LA(1);

		if ((LA27_0 == 's'))
		{
			alt27 = 1;
		}
		else if ((LA27_0 == 'S'))
		{
			int LA27_2 = input.LA(2);

			// Example: Ss gives alternative 2 and SS gives alternative 3; sS takes alternative 1
			// and fails in Match on the uppercase S.
			if ((LA27_2 == 's'))
			{
				alt27 = 2;
			}
			else if ((LA27_2 == 'S'))
			{
				alt27 = 3;
			}
			else
			{
				NoViableAltException nvae =
					new NoViableAltException("", QUINCE, 2, input, 2);

				throw nvae;
			}
		}
		else
		{
			NoViableAltException nvae =
				new NoViableAltException("", QUINCE, 0, input, 1);

			throw nvae;
		}
		// For uppercase input the lookahead has already examined both characters, and Match
		// compares and consumes them again.
		switch (alt27)
		{
			case 1:
			{
				Match("ss"); 


			}
			break;
			case 2:
			{
				Match("Ss"); 


			}
			break;
			case 3:
			{
				Match("SS"); 


			}
			break;

		}
		// As in every method here, type and channel are written only after the two characters have
		// been consumed.
		state.type = _type;
		state.channel = _channel;
	}
	// $ANTLR end "SS"
}
}
