/*
 * Lexes German text into tokens: the rules here recognize spelled number words, fixed symbols and
 * words that can follow a number, arbitrary letter words and single leftover characters, and
 * mTokens dispatches to one of 123 token rules per call. InitDFAs must run first, because it
 * creates dfa91, dfa93, dfa99 and dfa100. mNUMBER_UNIT_WORD,
 * mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, mUNKNOWN_WORD and mTokens consult these to pick an
 * alternative from lookahead before any input is consumed. Each rule then consumes with Match,
 * MatchAny or input.Consume, and the token-defining rules end by writing their type and channel
 * into the shared recognizer state. NUMBER_UNIT_WORD and GERMAN_SPECIFIC_UNICODE_LETTERS set no
 * type and only consume characters for the rule that calls them, while failed lookahead or
 * matching ends in ANTLR recognition exceptions.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;

namespace  Sytato.DataTypes.Date 
{
			internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase
			{
				/// <summary>
				/// Lookahead predictor for the 58 alternatives of mNUMBER_UNIT_WORD; it is null
				/// until InitDFAs assigns it, so that rule must not run earlier.
				/// </summary>
				private DFA91 dfa91;
				/// <summary>
				/// Predictor for the 108 alternatives of
				/// mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE, assigned in InitDFAs like the
				/// others.
				/// </summary>
				private DFA93 dfa93;
				/// <summary>
				/// Predictor choosing among the four word shapes of mUNKNOWN_WORD.
				/// </summary>
				private DFA99 dfa99;
				/// <summary>
				/// Predictor for the 123 alternatives of mTokens; unlike the other three, InitDFAs
				/// builds it with a special-state transition handler.
				/// </summary>
				private DFA100 dfa100;

				/// <summary>
				/// Consumes one German number word or stem, each in exactly three spellings (lower
				/// case, capitalized, upper case), or, as alternative 58, whatever mAND accepts. It
				/// sets neither state.type nor state.channel, so it yields no token of its own and
				/// only advances the input for the rule that calls it. Spellings outside the three
				/// listed ones, such as 'dREI', belong to no alternative.
				/// </summary>
				[GrammarRule("NUMBER_UNIT_WORD")]
		private void mNUMBER_UNIT_WORD() 
		{
		    try
		    {
				// The initial 58 is overwritten by the prediction on the next line, so only the
				// result of Predict chooses the case.
				int alt58 = 58;
				// Predict reads lookahead without consuming it and returns the 1-based alternative
				// number. Where one literal is a prefix of another ('sech'/'sechs',
				// 'sieb'/'sieben'), it must inspect characters past the shared prefix; the
				// consuming happens afterwards in Match.
				alt58 = dfa91.Predict(input);

				switch ( alt58 ) 
				{
				    case 1 :
				    	// DateReferenceGrammarDeDe.g:642:4: 'ein'
				    	{
				    	// Match compares the literal with the input one character at a time and
				    	// consumes it; a differing character throws MismatchedTokenException.
				    	// There is no case folding, which is why each stem appears as three
				    	// separate alternatives.
				    	Match("ein"); 


				    	}
				    	break;
				    case 2 :
				    	// DateReferenceGrammarDeDe.g:643:4: 'Ein'
				    	{
				    	Match("Ein"); 


				    	}
				    	break;
				    case 3 :
				    	// DateReferenceGrammarDeDe.g:644:4: 'EIN'
				    	{
				    	Match("EIN"); 


				    	}
				    	break;
				    case 4 :
				    	// DateReferenceGrammarDeDe.g:645:4: 'zwei'
				    	{
				    	Match("zwei"); 


				    	}
				    	break;
				    case 5 :
				    	// DateReferenceGrammarDeDe.g:646:4: 'Zwei'
				    	{
				    	Match("Zwei"); 


				    	}
				    	break;
				    case 6 :
				    	// DateReferenceGrammarDeDe.g:647:4: 'ZWEI'
				    	{
				    	Match("ZWEI"); 


				    	}
				    	break;
				    case 7 :
				    	// DateReferenceGrammarDeDe.g:648:4: 'zwan'
				    	{
				    	Match("zwan"); 


				    	}
				    	break;
				    case 8 :
				    	// DateReferenceGrammarDeDe.g:649:4: 'Zwan'
				    	{
				    	Match("Zwan"); 


				    	}
				    	break;
				    case 9 :
				    	// DateReferenceGrammarDeDe.g:650:4: 'ZWAN'
				    	{
				    	Match("ZWAN"); 


				    	}
				    	break;
				    case 10 :
				    	// DateReferenceGrammarDeDe.g:651:4: 'drei'
				    	{
				    	Match("drei"); 


				    	}
				    	break;
				    case 11 :
				    	// DateReferenceGrammarDeDe.g:652:4: 'Drei'
				    	{
				    	Match("Drei"); 


				    	}
				    	break;
				    case 12 :
				    	// DateReferenceGrammarDeDe.g:653:4: 'DREI'
				    	{
				    	Match("DREI"); 


				    	}
				    	break;
				    case 13 :
				    	// DateReferenceGrammarDeDe.g:654:4: 'vier'
				    	{
				    	Match("vier"); 


				    	}
				    	break;
				    case 14 :
				    	// DateReferenceGrammarDeDe.g:655:4: 'Vier'
				    	{
				    	Match("Vier"); 


				    	}
				    	break;
				    case 15 :
				    	// DateReferenceGrammarDeDe.g:656:4: 'VIER'
				    	{
				    	Match("VIER"); 


				    	}
				    	break;
				    case 16 :
				    	// DateReferenceGrammarDeDe.g:657:4: 'fünf'
				    	{
				    	// The umlaut is compared as a single character like any other, so 'fünf'
				    	// matches only input carrying that same character; a spelling such as
				    	// 'fuenf' matches neither this nor any other alternative here.
				    	Match("fünf"); 


				    	}
				    	break;
				    case 17 :
				    	// DateReferenceGrammarDeDe.g:658:4: 'Fünf'
				    	{
				    	Match("Fünf"); 


				    	}
				    	break;
				    case 18 :
				    	// DateReferenceGrammarDeDe.g:659:4: 'FÜNF'
				    	{
				    	Match("FÜNF"); 


				    	}
				    	break;
				    case 19 :
				    	// DateReferenceGrammarDeDe.g:660:4: 'sech'
				    	{
				    	Match("sech"); 


				    	}
				    	break;
				    case 20 :
				    	// DateReferenceGrammarDeDe.g:661:4: 'Sech'
				    	{
				    	Match("Sech"); 


				    	}
				    	break;
				    case 21 :
				    	// DateReferenceGrammarDeDe.g:662:4: 'SECH'
				    	{
				    	Match("SECH"); 


				    	}
				    	break;
				    case 22 :
				    	// DateReferenceGrammarDeDe.g:663:4: 'sechs'
				    	{
				    	// 'sechs' extends 'sech' by one letter. On input 'sechs', whichever of
				    	// alternatives 19 and 22 Predict returns decides whether the final 's' is
				    	// consumed here or left for the next rule.
				    	Match("sechs"); 


				    	}
				    	break;
				    case 23 :
				    	// DateReferenceGrammarDeDe.g:664:4: 'Sechs'
				    	{
				    	Match("Sechs"); 


				    	}
				    	break;
				    case 24 :
				    	// DateReferenceGrammarDeDe.g:665:4: 'SECHS'
				    	{
				    	Match("SECHS"); 


				    	}
				    	break;
				    case 25 :
				    	// DateReferenceGrammarDeDe.g:666:4: 'sieb'
				    	{
				    	Match("sieb"); 


				    	}
				    	break;
				    case 26 :
				    	// DateReferenceGrammarDeDe.g:667:4: 'Sieb'
				    	{
				    	Match("Sieb"); 


				    	}
				    	break;
				    case 27 :
				    	// DateReferenceGrammarDeDe.g:668:4: 'SIEB'
				    	{
				    	Match("SIEB"); 


				    	}
				    	break;
				    case 28 :
				    	// DateReferenceGrammarDeDe.g:669:4: 'sieben'
				    	{
				    	// 'sieben' likewise extends 'sieb' (alternatives 25 to 27), so the same
				    	// prefix question arises.
				    	Match("sieben"); 


				    	}
				    	break;
				    case 29 :
				    	// DateReferenceGrammarDeDe.g:670:4: 'Sieben'
				    	{
				    	Match("Sieben"); 


				    	}
				    	break;
				    case 30 :
				    	// DateReferenceGrammarDeDe.g:671:4: 'SIEBEN'
				    	{
				    	Match("SIEBEN"); 


				    	}
				    	break;
				    case 31 :
				    	// DateReferenceGrammarDeDe.g:672:4: 'acht'
				    	{
				    	Match("acht"); 


				    	}
				    	break;
				    case 32 :
				    	// DateReferenceGrammarDeDe.g:673:4: 'Acht'
				    	{
				    	Match("Acht"); 


				    	}
				    	break;
				    case 33 :
				    	// DateReferenceGrammarDeDe.g:674:4: 'ACHT'
				    	{
				    	Match("ACHT"); 


				    	}
				    	break;
				    case 34 :
				    	// DateReferenceGrammarDeDe.g:675:4: 'neun'
				    	{
				    	Match("neun"); 


				    	}
				    	break;
				    case 35 :
				    	// DateReferenceGrammarDeDe.g:676:4: 'Neun'
				    	{
				    	Match("Neun"); 


				    	}
				    	break;
				    case 36 :
				    	// DateReferenceGrammarDeDe.g:677:4: 'NEUN'
				    	{
				    	Match("NEUN"); 


				    	}
				    	break;
				    case 37 :
				    	// DateReferenceGrammarDeDe.g:678:4: 'zehn'
				    	{
				    	Match("zehn"); 


				    	}
				    	break;
				    case 38 :
				    	// DateReferenceGrammarDeDe.g:679:4: 'Zehn'
				    	{
				    	Match("Zehn"); 


				    	}
				    	break;
				    case 39 :
				    	// DateReferenceGrammarDeDe.g:680:4: 'ZEHN'
				    	{
				    	Match("ZEHN"); 


				    	}
				    	break;
				    case 40 :
				    	// DateReferenceGrammarDeDe.g:681:4: 'elf'
				    	{
				    	Match("elf"); 


				    	}
				    	break;
				    case 41 :
				    	// DateReferenceGrammarDeDe.g:682:4: 'Elf'
				    	{
				    	Match("Elf"); 


				    	}
				    	break;
				    case 42 :
				    	// DateReferenceGrammarDeDe.g:683:4: 'ELF'
				    	{
				    	Match("ELF"); 


				    	}
				    	break;
				    case 43 :
				    	// DateReferenceGrammarDeDe.g:684:4: 'zwölf'
				    	{
				    	// 'zwölf' shares 'zw' with 'zwei' and 'zwan'; the third character ('e',
				    	// 'a' or 'ö') tells the three apart, and 'ZWÖLF' needs the uppercase 'Ö'.
				    	Match("zwölf"); 


				    	}
				    	break;
				    case 44 :
				    	// DateReferenceGrammarDeDe.g:685:4: 'Zwölf'
				    	{
				    	Match("Zwölf"); 


				    	}
				    	break;
				    case 45 :
				    	// DateReferenceGrammarDeDe.g:686:4: 'ZWÖLF'
				    	{
				    	Match("ZWÖLF"); 


				    	}
				    	break;
				    case 46 :
				    	// DateReferenceGrammarDeDe.g:687:4: 'ers'
				    	{
				    	Match("ers"); 


				    	}
				    	break;
				    case 47 :
				    	// DateReferenceGrammarDeDe.g:688:4: 'Ers'
				    	{
				    	Match("Ers"); 


				    	}
				    	break;
				    case 48 :
				    	// DateReferenceGrammarDeDe.g:689:4: 'ERS'
				    	{
				    	Match("ERS"); 


				    	}
				    	break;
				    case 49 :
				    	// DateReferenceGrammarDeDe.g:690:4: 'drit'
				    	{
				    	Match("drit"); 


				    	}
				    	break;
				    case 50 :
				    	// DateReferenceGrammarDeDe.g:691:4: 'Drit'
				    	{
				    	Match("Drit"); 


				    	}
				    	break;
				    case 51 :
				    	// DateReferenceGrammarDeDe.g:692:4: 'DRIT'
				    	{
				    	Match("DRIT"); 


				    	}
				    	break;
				    case 52 :
				    	// DateReferenceGrammarDeDe.g:693:4: 'hundert'
				    	{
				    	Match("hundert"); 


				    	}
				    	break;
				    case 53 :
				    	// DateReferenceGrammarDeDe.g:694:4: 'Hundert'
				    	{
				    	Match("Hundert"); 


				    	}
				    	break;
				    case 54 :
				    	// DateReferenceGrammarDeDe.g:695:4: 'HUNDERT'
				    	{
				    	Match("HUNDERT"); 


				    	}
				    	break;
				    case 55 :
				    	// DateReferenceGrammarDeDe.g:696:4: 'tausend'
				    	{
				    	Match("tausend"); 


				    	}
				    	break;
				    case 56 :
				    	// DateReferenceGrammarDeDe.g:697:4: 'Tausend'
				    	{
				    	Match("Tausend"); 


				    	}
				    	break;
				    case 57 :
				    	// DateReferenceGrammarDeDe.g:698:4: 'TAUSEND'
				    	{
				    	Match("TAUSEND"); 


				    	}
				    	break;
				    case 58 :
				    	// DateReferenceGrammarDeDe.g:700:4: AND
				    	{
				    	// Alternative 58 delegates to mAND, the same method mTokens runs as its
				    	// alternative 14, so whatever AND accepts is also accepted as a number
				    	// unit word here.
				    	mAND();

				    	}
				    	break;

				}
			}
			finally 
			{
			}
		}
		// $ANTLR end "NUMBER_UNIT_WORD"

		[GrammarRule("NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE")]
		private void mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE() 
		{
		    try
		    {
		        // Accepts one of 37 symbols and short words ('°', '%', '½', 'fA', 'QD', 'QSamabc'
		        // and so on) and emits it as a NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE
		        // token. Unlike the neighbouring rules, it predicts inline: the first switch reads
		        // LA(1), and for 'f' and 'Q' nested checks read up to LA(5), only as far as needed
		        // to separate the literals. The second switch then consumes the chosen literal in
		        // full with Match.
		        int _type = NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE;
		        // The default channel is the one the parser reads, so this token is not hidden.
		        int _channel = DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g:986:2: ( '°' | '#' | '+' | '*' | '%' | '½' | '¼' | '¾' | 'En' | 'fA' | 'fC' | 'fD' | 'ff' | 'fG' | 'fJ' | 'fR' | 'Jona' | 'Prophezeiung' | 'QapGen' | 'QD' | 'QFlor' | 'QH' | 'Qisaa' | 'QIsaa' | 'QJera' | 'QJerb' | 'QM' | 'QMelch' | 'QpNah' | 'QpPs' | 'QPsa' | 'QS' | 'QSa' | 'QSamabc' | 'QTemple' | 'QTestim' | 'QtgJob' )
				int alt92 = 37;
				// LA(1) returns the code of the next character without consuming it; the switch
				// compares that integer code with both numeric labels and char literals.
				int LA92_0 = input.LA(1);

				switch (LA92_0) 
				{
					// C# has no octal literals, so leading zeros are ignored: 0176 is decimal 176.
					// Each numeric label is the code of the single character that the selected
					// alternative then passes to Match; for example, 0035 selects alternative 2,
					// Match('#').
					case 0176:
						{
						alt92 = 1;
						}
						break;
					// Labels are not in alternative order: 43 selects alternative 3 and the later
					// 35 selects alternative 2. What must hold is that each label's alternative
					// matches that same character below.
					case 0043:
						{
						alt92 = 3;
						}
						break;
					case 0042:
						{
						alt92 = 4;
						}
						break;
					case 0035:
						{
						alt92 = 2;
						}
						break;
					case 0037:
						{
						alt92 = 5;
						}
						break;
					case 0189:
						{
						alt92 = 6;
						}
						break;
					case 0188:
						{
						alt92 = 7;
						}
						break;
					case 0190:
						{
						alt92 = 8;
						}
						break;
					// One character decides: 'En' is the only literal in this rule starting with
					// 'E', so the second character is checked only later by Match("En"), which
					// throws if it is not 'n'.
					case 'E':
						{
						alt92 = 9;
						}
						break;
					case 'f':
						{
						// Seven literals start with 'f', so LA(2) decides among 'A', 'C', 'D',
						// 'f', 'G', 'J' and 'R'; 'ff' needs a lowercase second 'f'.
						int LA92_10 = input.LA(2);

						if ( (LA92_10 == 'A') )
						{
						alt92 = 10;
						}
						else if ( (LA92_10 == 'C') )
						{
						alt92 = 11;
						}
						else if ( (LA92_10 == 'D') )
						{
						alt92 = 12;
						}
						else if ( (LA92_10 == 'f') )
						{
						alt92 = 13;
						}
						else if ( (LA92_10 == 'G') )
						{
						alt92 = 14;
						}
						else if ( (LA92_10 == 'J') )
						{
						alt92 = 15;
						}
						else if ( (LA92_10 == 'R') )
						{
						alt92 = 16;
						}

						else 
						{
							// An 'f' followed by any other character fits no alternative. The last
							// constructor argument, 2, matches the LA(2) just read; each throw in
							// this rule passes the depth of the LA call that failed, which locates
							// the failure.
							throw new NoViableAltException("", 92, 10, input, 2);
						}
						}
						break;
					case 'J':
						{
						// 'J' and 'P' are also decided on the first character, because 'Jona' and
						// 'Prophezeiung' are the only literals here with those initials; Match
						// verifies the rest.
						alt92 = 17;
						}
						break;
					case 'P':
						{
						alt92 = 18;
						}
						break;
					case 'Q':
						{
						// Nineteen literals (alternatives 19 to 37) start with 'Q'. LA(2) settles
						// most of them; for 'J', 'M', 'p', 'S' and 'T', two or more literals share
						// the prefix, so deeper LA calls follow.
						int LA92_13 = input.LA(2);

						if ( (LA92_13 == 'a') )
						{
						// 'Qa' can only begin 'QapGen', so the rest of that literal is not looked
						// at until Match.
						alt92 = 19;
						}
						else if ( (LA92_13 == 'D') )
						{
						alt92 = 20;
						}
						else if ( (LA92_13 == 'F') )
						{
						alt92 = 21;
						}
						else if ( (LA92_13 == 'H') )
						{
						alt92 = 22;
						}
						else if ( (LA92_13 == 'i') )
						{
						alt92 = 23;
						}
						else if ( (LA92_13 == 'I') )
						{
						alt92 = 24;
						}
						else if ( (LA92_13 == 'J') )
						{
						// 'QJera' and 'QJerb' differ only at the fifth character, so the chain
						// requires 'e' at LA(3) and 'r' at LA(4) before LA(5) chooses; 'QJerb'
						// ends in alternative 26.
						int LA92_27 = input.LA(3);

						if ( (LA92_27 == 'e') )
						{
						int LA92_34 = input.LA(4);

						if ( (LA92_34 == 'r') )
						{
						int LA92_42 = input.LA(5);

						if ( (LA92_42 == 'a') )
						{
						alt92 = 25;
						}
						else if ( (LA92_42 == 'b') )
						{
						alt92 = 26;
						}

						else 
						{
							throw new NoViableAltException("", 92, 42, input, 5);
						}
						}

						else 
						{
							throw new NoViableAltException("", 92, 34, input, 4);
						}
						}

						else 
						{
							// Reached when LA(3) after 'QJ' is not 'e'; the inner throws at depths
							// 4 and 5 cover a missing 'r' or a fifth character other than 'a' or
							// 'b'.
							throw new NoViableAltException("", 92, 27, input, 3);
						}
						}
						else if ( (LA92_13 == 'M') )
						{
						// 'QM' is a prefix of 'QMelch', and the choice rests on LA(3) alone: 'e'
						// commits to 'QMelch', while anything else, including whitespace, picks
						// the two-character 'QM'. So 'QMx' yields 'QM' and leaves 'x' for the next
						// token, while 'QMeta' commits to 'QMelch' and then fails inside Match at
						// the 't'.
						int LA92_28 = input.LA(3);

						if ( (LA92_28 == 'e') )
						{
						alt92 = 28;
						}
						else {
							alt92 = 27;
						}
						}
						else if ( (LA92_13 == 'p') )
						{
						// After 'Qp', only 'N' ('QpNah') or 'P' ('QpPs') is accepted. Any other
						// third character throws at depth 3, including the 'H' of 'QpHab', a
						// literal that belongs to NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE.
						int LA92_29 = input.LA(3);

						if ( (LA92_29 == 'N') )
						{
						alt92 = 29;
						}
						else if ( (LA92_29 == 'P') )
						{
						alt92 = 30;
						}

						else 
						{
							throw new NoViableAltException("", 92, 29, input, 3);
						}
						}
						else if ( (LA92_13 == 'P') )
						{
						// An uppercase second 'P' ('QPsa') is a separate branch from the lowercase
						// 'p' above; the same case split separates 'Qisaa' from 'QIsaa' and
						// 'QtgJob' from the 'QT' words.
						alt92 = 31;
						}
						else if ( (LA92_13 == 'S') )
						{
						// Three nested lengths share 'QS'. A third character other than 'a' gives
						// 'QS' (32); 'QSa' followed by anything but 'm' gives 'QSa' (33); 'QSam'
						// commits to 'QSamabc' (34). For 'QSa.', the checks see 'S', 'a', then
						// '.', so alternative 33 consumes three characters and the period is left.
						int LA92_31 = input.LA(3);

						if ( (LA92_31 == 'a') )
						{
						int LA92_40 = input.LA(4);

						if ( (LA92_40 == 'm') )
						{
						alt92 = 34;
						}
						else {
							alt92 = 33;
						}
						}
						else {
							alt92 = 32;
						}
						}
						else if ( (LA92_13 == 'T') )
						{
						// Both 'QT' literals continue with 'e', so LA(3) must be 'e', and LA(4)
						// picks 'm' for 'QTemple' or 's' for 'QTestim'; anything else throws at
						// depth 3 or 4.
						int LA92_32 = input.LA(3);

						if ( (LA92_32 == 'e') )
						{
						int LA92_41 = input.LA(4);

						if ( (LA92_41 == 'm') )
						{
						alt92 = 35;
						}
						else if ( (LA92_41 == 's') )
						{
						alt92 = 36;
						}

						else 
						{
							throw new NoViableAltException("", 92, 41, input, 4);
						}
						}

						else 
						{
							throw new NoViableAltException("", 92, 32, input, 3);
						}
						}
						else if ( (LA92_13 == 't') )
						{
						alt92 = 37;
						}

						else 
						{
							// Any second character after 'Q' outside the thirteen tested ones
							// throws at depth 2.
							throw new NoViableAltException("", 92, 13, input, 2);
						}
						}
						break;

				// A first character not listed above, including any letter other than 'E', 'f',
				// 'J', 'P' and 'Q', throws at depth 1. mTokens reaches this rule through its
				// alternative 120, so this throw concerns only input its prediction has sent here.
				default:
					throw new NoViableAltException("", 92, 0, input, 1);
				}

				// Second stage: with the alternative fixed, Match consumes the whole literal.
				// Because the first stage looked only at a distinguishing prefix, the remaining
				// characters are checked here. Input starting 'Jx' is predicted as 'Jona' and then
				// throws MismatchedTokenException from Match, not NoViableAltException.
				switch ( alt92 ) 
				{
				    case 1 :
				    	// DateReferenceGrammarDeDe.g:988:4: '°'
				    	{
				    	// Match with a single char consumes exactly one character, so the eight
				    	// symbol alternatives yield one-character tokens.
				    	Match('°'); 


				    	}
				    	break;
				    case 2 :
				    	// DateReferenceGrammarDeDe.g:989:4: '#'
				    	{
				    	Match('#'); 


				    	}
				    	break;
				    case 3 :
				    	// DateReferenceGrammarDeDe.g:990:4: '+'
				    	{
				    	Match('+'); 


				    	}
				    	break;
				    case 4 :
				    	// DateReferenceGrammarDeDe.g:991:4: '*'
				    	{
				    	Match('*'); 


				    	}
				    	break;
				    case 5 :
				    	// DateReferenceGrammarDeDe.g:992:4: '%'
				    	{
				    	Match('%'); 


				    	}
				    	break;
				    case 6 :
				    	// DateReferenceGrammarDeDe.g:993:4: '½'
				    	{
				    	Match('½'); 


				    	}
				    	break;
				    case 7 :
				    	// DateReferenceGrammarDeDe.g:994:4: '¼'
				    	{
				    	Match('¼'); 


				    	}
				    	break;
				    case 8 :
				    	// DateReferenceGrammarDeDe.g:995:4: '¾'
				    	{
				    	Match('¾'); 


				    	}
				    	break;
				    case 9 :
				    	// DateReferenceGrammarDeDe.g:996:4: 'En'
				    	{
				    	// Match stops after the literal, so once this alternative is chosen,
				    	// longer input such as 'Ende' produces an 'En' token and leaves 'de' for
				    	// the next token.
				    	Match("En"); 


				    	}
				    	break;
				    case 10 :
				    	// DateReferenceGrammarDeDe.g:997:4: 'fA'
				    	{
				    	Match("fA"); 


				    	}
				    	break;
				    case 11 :
				    	// DateReferenceGrammarDeDe.g:998:4: 'fC'
				    	{
				    	Match("fC"); 


				    	}
				    	break;
				    case 12 :
				    	// DateReferenceGrammarDeDe.g:999:4: 'fD'
				    	{
				    	Match("fD"); 


				    	}
				    	break;
				    case 13 :
				    	// DateReferenceGrammarDeDe.g:1000:4: 'ff'
				    	{
				    	Match("ff"); 


				    	}
				    	break;
				    case 14 :
				    	// DateReferenceGrammarDeDe.g:1001:4: 'fG'
				    	{
				    	Match("fG"); 


				    	}
				    	break;
				    case 15 :
				    	// DateReferenceGrammarDeDe.g:1002:4: 'fJ'
				    	{
				    	Match("fJ"); 


				    	}
				    	break;
				    case 16 :
				    	// DateReferenceGrammarDeDe.g:1003:4: 'fR'
				    	{
				    	Match("fR"); 


				    	}
				    	break;
				    case 17 :
				    	// DateReferenceGrammarDeDe.g:1004:4: 'Jona'
				    	{
				    	Match("Jona"); 


				    	}
				    	break;
				    case 18 :
				    	// DateReferenceGrammarDeDe.g:1005:4: 'Prophezeiung'
				    	{
				    	Match("Prophezeiung"); 


				    	}
				    	break;
				    case 19 :
				    	// DateReferenceGrammarDeDe.g:1006:4: 'QapGen'
				    	{
				    	Match("QapGen"); 


				    	}
				    	break;
				    case 20 :
				    	// DateReferenceGrammarDeDe.g:1007:4: 'QD'
				    	{
				    	Match("QD"); 


				    	}
				    	break;
				    case 21 :
				    	// DateReferenceGrammarDeDe.g:1008:4: 'QFlor'
				    	{
				    	Match("QFlor"); 


				    	}
				    	break;
				    case 22 :
				    	// DateReferenceGrammarDeDe.g:1009:4: 'QH'
				    	{
				    	Match("QH"); 


				    	}
				    	break;
				    case 23 :
				    	// DateReferenceGrammarDeDe.g:1010:4: 'Qisaa'
				    	{
				    	Match("Qisaa"); 


				    	}
				    	break;
				    case 24 :
				    	// DateReferenceGrammarDeDe.g:1011:4: 'QIsaa'
				    	{
				    	Match("QIsaa"); 


				    	}
				    	break;
				    case 25 :
				    	// DateReferenceGrammarDeDe.g:1012:4: 'QJera'
				    	{
				    	Match("QJera"); 


				    	}
				    	break;
				    case 26 :
				    	// DateReferenceGrammarDeDe.g:1013:4: 'QJerb'
				    	{
				    	Match("QJerb"); 


				    	}
				    	break;
				    case 27 :
				    	// DateReferenceGrammarDeDe.g:1014:4: 'QM'
				    	{
				    	Match("QM"); 


				    	}
				    	break;
				    case 28 :
				    	// DateReferenceGrammarDeDe.g:1015:4: 'QMelch'
				    	{
				    	Match("QMelch"); 


				    	}
				    	break;
				    case 29 :
				    	// DateReferenceGrammarDeDe.g:1016:4: 'QpNah'
				    	{
				    	Match("QpNah"); 


				    	}
				    	break;
				    case 30 :
				    	// DateReferenceGrammarDeDe.g:1017:4: 'QpPs'
				    	{
				    	Match("QpPs"); 


				    	}
				    	break;
				    case 31 :
				    	// DateReferenceGrammarDeDe.g:1018:4: 'QPsa'
				    	{
				    	Match("QPsa"); 


				    	}
				    	break;
				    case 32 :
				    	// DateReferenceGrammarDeDe.g:1019:4: 'QS'
				    	{
				    	Match("QS"); 


				    	}
				    	break;
				    case 33 :
				    	// DateReferenceGrammarDeDe.g:1020:4: 'QSa'
				    	{
				    	Match("QSa"); 


				    	}
				    	break;
				    case 34 :
				    	// DateReferenceGrammarDeDe.g:1021:4: 'QSamabc'
				    	{
				    	Match("QSamabc"); 


				    	}
				    	break;
				    case 35 :
				    	// DateReferenceGrammarDeDe.g:1022:4: 'QTemple'
				    	{
				    	Match("QTemple"); 


				    	}
				    	break;
				    case 36 :
				    	// DateReferenceGrammarDeDe.g:1023:4: 'QTestim'
				    	{
				    	Match("QTestim"); 


				    	}
				    	break;
				    case 37 :
				    	// DateReferenceGrammarDeDe.g:1024:4: 'QtgJob'
				    	{
				    	Match("QtgJob"); 


				    	}
				    	break;

				}

				// The runtime builds the emitted token from state.type and state.channel, so these
				// two writes decide what the parser receives. They run only after Match has
				// succeeded, because any failure throws past them.
				state.type = _type;
				state.channel = _channel;
			}
			finally 
			{
			}
		}
		// $ANTLR end "NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE"

		[GrammarRule("NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE")]
		private void mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE() 
		{
		    try
		    {
		        // Accepts one of 108 fixed words, abbreviations and symbols, such as '§',
		        // 'Kilometer', 'Prozent', 'Kapitel' and 'Seite', and emits it as a
		        // NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE token on the default channel.
		        // Alternative selection is left entirely to dfa93; the switch below only consumes
		        // the chosen literal.
		        int _type = NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE;
		        int _channel = DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g:1126:4: ( ( '§' | 'II' | 'Ackerland' | 'Ackerflächen' | 'Aqhat' | 'Aqht' | 'Achtelmeile' | 'Bar' | 'Baruch' | 'billion' | 'Bewohner' | 'Bevölkerung' | 'Band' | 'Chronik' | 'Chroniken' | 'Esr' | 'Esra' | 'Elle' | 'Ellen' | 'Einwohner' | 'Ezr' | 'Ezra' | 'Elul' | 'Fuß' | 'Gallone' | 'Gramm' | 'Hektar' | 'Hektare' | 'Henoch' | 'Herrschaften' | 'Herrschaft' | 'Joh' | 'Johannes' | 'Klem' | 'Klemens' | 'Kor' | 'Korinther' | 'kubisch' | 'Tag' | 'Tage' | 'Kilogramm' | 'kilo' | 'kg' | 'Könige' | 'Kap' | 'Kapitel' | 'Kilometer' | 'km' | 'Linien' | 'Linie' | 'Liter' | 'Litern' | 'Menschen' | 'Macc' | 'Maccabees' | 'Meilen' | 'Millionen' | 'mm' | 'Millimeter' | 'Monate' | 'MSS' | 'mal' | 'oz' | 'passim' | 'Pfund' | 'Prozent' | 'Prozentsatz' | 'Personen' | 'Pet' | 'Petrus' | 'QpHab' | 'qu' | 'Quirinius' | 'Quadrat' | 'quadratisch' | 'Regiert' | 'Sam' | 'Samuel' | 'Satan' | 'Schekel' | 'Seite' | 'Seiten' | 'Spalten' | 'sq' | 'stadia' | 'Stadion' | 'Strophen' | 'Talente' | 'Tammuz' | 'Th' | 'Thess' | 'Thessalonicher' | 'Tim' | 'Timotheus' | 'Tishri' | 'Unze' | 'unz' | 'Umfang' | 'vierkantig' | 'Volumen' | 'Verse' | 'versen' | 'Wörter' | 'Worte' | 'Yards' | 'zm' | 'Zentimeter' | 'Zeilen' ) )
				int alt93 = 108;
				// dfa93 must separate literals that are prefixes of others, such as
				// 'Bar'/'Baruch', 'Esr'/'Esra', 'Elle'/'Ellen', 'Joh'/'Johannes', 'Tag'/'Tage' and
				// 'Th'/'Thess'/'Thessalonicher'. Match then consumes exactly the literal returned,
				// so the number it picks fixes the token's length: alternative 39 on input 'Tage'
				// would leave the 'e' behind.
				alt93 = dfa93.Predict(input);

				switch ( alt93 ) 
				{
				    case 1 :
				    	// DateReferenceGrammarDeDe.g:1128:5: '§'
				    	{
				    	// '§' is the only single-character alternative here and is matched as one
				    	// char.
				    	Match('§'); 


				    	}
				    	break;
				    case 2 :
				    	// DateReferenceGrammarDeDe.g:1129:5: 'II'
				    	{
				    	// Two uppercase 'I' characters; 'ii' or 'Ii' match no alternative of this
				    	// rule.
				    	Match("II"); 


				    	}
				    	break;
				    case 3 :
				    	// DateReferenceGrammarDeDe.g:1130:5: 'Ackerland'
				    	{
				    	Match("Ackerland"); 


				    	}
				    	break;
				    case 4 :
				    	// DateReferenceGrammarDeDe.g:1131:5: 'Ackerflächen'
				    	{
				    	// 'Ackerflächen' shares 'Acker' with 'Ackerland' and differs at the sixth
				    	// character; its 'ä' must appear as that exact character in the input.
				    	Match("Ackerflächen"); 


				    	}
				    	break;
				    case 5 :
				    	// DateReferenceGrammarDeDe.g:1132:5: 'Aqhat'
				    	{
				    	Match("Aqhat"); 


				    	}
				    	break;
				    case 6 :
				    	// DateReferenceGrammarDeDe.g:1133:5: 'Aqht'
				    	{
				    	Match("Aqht"); 


				    	}
				    	break;
				    case 7 :
				    	// DateReferenceGrammarDeDe.g:1134:5: 'Achtelmeile'
				    	{
				    	Match("Achtelmeile"); 


				    	}
				    	break;
				    case 8 :
				    	// DateReferenceGrammarDeDe.g:1135:5: 'Bar'
				    	{
				    	Match("Bar"); 


				    	}
				    	break;
				    case 9 :
				    	// DateReferenceGrammarDeDe.g:1136:5: 'Baruch'
				    	{
				    	Match("Baruch"); 


				    	}
				    	break;
				    case 10 :
				    	// DateReferenceGrammarDeDe.g:1137:5: 'billion'
				    	{
				    	Match("billion"); 


				    	}
				    	break;
				    case 11 :
				    	// DateReferenceGrammarDeDe.g:1138:5: 'Bewohner'
				    	{
				    	Match("Bewohner"); 


				    	}
				    	break;
				    case 12 :
				    	// DateReferenceGrammarDeDe.g:1139:5: 'Bevölkerung'
				    	{
				    	Match("Bevölkerung"); 


				    	}
				    	break;
				    case 13 :
				    	// DateReferenceGrammarDeDe.g:1140:5: 'Band'
				    	{
				    	Match("Band"); 


				    	}
				    	break;
				    case 14 :
				    	// DateReferenceGrammarDeDe.g:1141:5: 'Chronik'
				    	{
				    	Match("Chronik"); 


				    	}
				    	break;
				    case 15 :
				    	// DateReferenceGrammarDeDe.g:1142:5: 'Chroniken'
				    	{
				    	Match("Chroniken"); 


				    	}
				    	break;
				    case 16 :
				    	// DateReferenceGrammarDeDe.g:1143:5: 'Esr'
				    	{
				    	Match("Esr"); 


				    	}
				    	break;
				    case 17 :
				    	// DateReferenceGrammarDeDe.g:1144:5: 'Esra'
				    	{
				    	Match("Esra"); 


				    	}
				    	break;
				    case 18 :
				    	// DateReferenceGrammarDeDe.g:1145:5: 'Elle'
				    	{
				    	Match("Elle"); 


				    	}
				    	break;
				    case 19 :
				    	// DateReferenceGrammarDeDe.g:1146:5: 'Ellen'
				    	{
				    	Match("Ellen"); 


				    	}
				    	break;
				    case 20 :
				    	// DateReferenceGrammarDeDe.g:1147:5: 'Einwohner'
				    	{
				    	Match("Einwohner"); 


				    	}
				    	break;
				    case 21 :
				    	// DateReferenceGrammarDeDe.g:1148:5: 'Ezr'
				    	{
				    	Match("Ezr"); 


				    	}
				    	break;
				    case 22 :
				    	// DateReferenceGrammarDeDe.g:1149:5: 'Ezra'
				    	{
				    	Match("Ezra"); 


				    	}
				    	break;
				    case 23 :
				    	// DateReferenceGrammarDeDe.g:1150:5: 'Elul'
				    	{
				    	Match("Elul"); 


				    	}
				    	break;
				    case 24 :
				    	// DateReferenceGrammarDeDe.g:1151:5: 'Fuß'
				    	{
				    	// 'Fuß' is matched with the 'ß' character itself; a spelling with 'ss' is
				    	// not among the alternatives.
				    	Match("Fuß"); 


				    	}
				    	break;
				    case 25 :
				    	// DateReferenceGrammarDeDe.g:1152:5: 'Gallone'
				    	{
				    	Match("Gallone"); 


				    	}
				    	break;
				    case 26 :
				    	// DateReferenceGrammarDeDe.g:1153:5: 'Gramm'
				    	{
				    	Match("Gramm"); 


				    	}
				    	break;
				    case 27 :
				    	// DateReferenceGrammarDeDe.g:1154:5: 'Hektar'
				    	{
				    	Match("Hektar"); 


				    	}
				    	break;
				    case 28 :
				    	// DateReferenceGrammarDeDe.g:1155:5: 'Hektare'
				    	{
				    	Match("Hektare"); 


				    	}
				    	break;
				    case 29 :
				    	// DateReferenceGrammarDeDe.g:1156:5: 'Henoch'
				    	{
				    	Match("Henoch"); 


				    	}
				    	break;
				    case 30 :
				    	// DateReferenceGrammarDeDe.g:1157:5: 'Herrschaften'
				    	{
				    	// Case numbers are the values Predict returns, not a length order.
				    	// 'Herrschaften' is 30 and its prefix 'Herrschaft' is 31, and 'Linien'
				    	// (49) also comes before its prefix 'Linie' (50), but 'Hektar' (27) comes
				    	// before 'Hektare' (28).
				    	Match("Herrschaften"); 


				    	}
				    	break;
				    case 31 :
				    	// DateReferenceGrammarDeDe.g:1158:5: 'Herrschaft'
				    	{
				    	Match("Herrschaft"); 


				    	}
				    	break;
				    case 32 :
				    	// DateReferenceGrammarDeDe.g:1159:5: 'Joh'
				    	{
				    	Match("Joh"); 


				    	}
				    	break;
				    case 33 :
				    	// DateReferenceGrammarDeDe.g:1160:5: 'Johannes'
				    	{
				    	Match("Johannes"); 


				    	}
				    	break;
				    case 34 :
				    	// DateReferenceGrammarDeDe.g:1161:5: 'Klem'
				    	{
				    	Match("Klem"); 


				    	}
				    	break;
				    case 35 :
				    	// DateReferenceGrammarDeDe.g:1162:5: 'Klemens'
				    	{
				    	Match("Klemens"); 


				    	}
				    	break;
				    case 36 :
				    	// DateReferenceGrammarDeDe.g:1163:5: 'Kor'
				    	{
				    	Match("Kor"); 


				    	}
				    	break;
				    case 37 :
				    	// DateReferenceGrammarDeDe.g:1164:5: 'Korinther'
				    	{
				    	Match("Korinther"); 


				    	}
				    	break;
				    case 38 :
				    	// DateReferenceGrammarDeDe.g:1165:5: 'kubisch'
				    	{
				    	Match("kubisch"); 


				    	}
				    	break;
				    case 39 :
				    	// DateReferenceGrammarDeDe.g:1166:5: 'Tag'
				    	{
				    	Match("Tag"); 


				    	}
				    	break;
				    case 40 :
				    	// DateReferenceGrammarDeDe.g:1167:5: 'Tage'
				    	{
				    	Match("Tage"); 


				    	}
				    	break;
				    case 41 :
				    	// DateReferenceGrammarDeDe.g:1168:5: 'Kilogramm'
				    	{
				    	Match("Kilogramm"); 


				    	}
				    	break;
				    case 42 :
				    	// DateReferenceGrammarDeDe.g:1169:5: 'kilo'
				    	{
				    	Match("kilo"); 


				    	}
				    	break;
				    case 43 :
				    	// DateReferenceGrammarDeDe.g:1170:5: 'kg'
				    	{
				    	// Lowercase abbreviations such as 'kg', 'km', 'mm', 'oz', 'qu', 'sq' and
				    	// 'zm' have no other spellings here, so 'KG' or 'Km' is not accepted.
				    	Match("kg"); 


				    	}
				    	break;
				    case 44 :
				    	// DateReferenceGrammarDeDe.g:1171:5: 'Könige'
				    	{
				    	Match("Könige"); 


				    	}
				    	break;
				    case 45 :
				    	// DateReferenceGrammarDeDe.g:1172:5: 'Kap'
				    	{
				    	Match("Kap"); 


				    	}
				    	break;
				    case 46 :
				    	// DateReferenceGrammarDeDe.g:1173:5: 'Kapitel'
				    	{
				    	Match("Kapitel"); 


				    	}
				    	break;
				    case 47 :
				    	// DateReferenceGrammarDeDe.g:1174:5: 'Kilometer'
				    	{
				    	Match("Kilometer"); 


				    	}
				    	break;
				    case 48 :
				    	// DateReferenceGrammarDeDe.g:1175:5: 'km'
				    	{
				    	Match("km"); 


				    	}
				    	break;
				    case 49 :
				    	// DateReferenceGrammarDeDe.g:1176:5: 'Linien'
				    	{
				    	Match("Linien"); 


				    	}
				    	break;
				    case 50 :
				    	// DateReferenceGrammarDeDe.g:1177:5: 'Linie'
				    	{
				    	Match("Linie"); 


				    	}
				    	break;
				    case 51 :
				    	// DateReferenceGrammarDeDe.g:1178:5: 'Liter'
				    	{
				    	Match("Liter"); 


				    	}
				    	break;
				    case 52 :
				    	// DateReferenceGrammarDeDe.g:1179:5: 'Litern'
				    	{
				    	Match("Litern"); 


				    	}
				    	break;
				    case 53 :
				    	// DateReferenceGrammarDeDe.g:1180:5: 'Menschen'
				    	{
				    	Match("Menschen"); 


				    	}
				    	break;
				    case 54 :
				    	// DateReferenceGrammarDeDe.g:1181:5: 'Macc'
				    	{
				    	Match("Macc"); 


				    	}
				    	break;
				    case 55 :
				    	// DateReferenceGrammarDeDe.g:1182:5: 'Maccabees'
				    	{
				    	Match("Maccabees"); 


				    	}
				    	break;
				    case 56 :
				    	// DateReferenceGrammarDeDe.g:1183:5: 'Meilen'
				    	{
				    	Match("Meilen"); 


				    	}
				    	break;
				    case 57 :
				    	// DateReferenceGrammarDeDe.g:1184:5: 'Millionen'
				    	{
				    	Match("Millionen"); 


				    	}
				    	break;
				    case 58 :
				    	// DateReferenceGrammarDeDe.g:1185:5: 'mm'
				    	{
				    	Match("mm"); 


				    	}
				    	break;
				    case 59 :
				    	// DateReferenceGrammarDeDe.g:1186:5: 'Millimeter'
				    	{
				    	Match("Millimeter"); 


				    	}
				    	break;
				    case 60 :
				    	// DateReferenceGrammarDeDe.g:1187:5: 'Monate'
				    	{
				    	Match("Monate"); 


				    	}
				    	break;
				    case 61 :
				    	// DateReferenceGrammarDeDe.g:1188:5: 'MSS'
				    	{
				    	Match("MSS"); 


				    	}
				    	break;
				    case 62 :
				    	// DateReferenceGrammarDeDe.g:1189:5: 'mal'
				    	{
				    	Match("mal"); 


				    	}
				    	break;
				    case 63 :
				    	// DateReferenceGrammarDeDe.g:1190:5: 'oz'
				    	{
				    	Match("oz"); 


				    	}
				    	break;
				    case 64 :
				    	// DateReferenceGrammarDeDe.g:1191:5: 'passim'
				    	{
				    	Match("passim"); 


				    	}
				    	break;
				    case 65 :
				    	// DateReferenceGrammarDeDe.g:1192:5: 'Pfund'
				    	{
				    	Match("Pfund"); 


				    	}
				    	break;
				    case 66 :
				    	// DateReferenceGrammarDeDe.g:1193:5: 'Prozent'
				    	{
				    	Match("Prozent"); 


				    	}
				    	break;
				    case 67 :
				    	// DateReferenceGrammarDeDe.g:1194:5: 'Prozentsatz'
				    	{
				    	Match("Prozentsatz"); 


				    	}
				    	break;
				    case 68 :
				    	// DateReferenceGrammarDeDe.g:1195:5: 'Personen'
				    	{
				    	Match("Personen"); 


				    	}
				    	break;
				    case 69 :
				    	// DateReferenceGrammarDeDe.g:1196:5: 'Pet'
				    	{
				    	Match("Pet"); 


				    	}
				    	break;
				    case 70 :
				    	// DateReferenceGrammarDeDe.g:1197:5: 'Petrus'
				    	{
				    	Match("Petrus"); 


				    	}
				    	break;
				    case 71 :
				    	// DateReferenceGrammarDeDe.g:1198:5: 'QpHab'
				    	{
				    	Match("QpHab"); 


				    	}
				    	break;
				    case 72 :
				    	// DateReferenceGrammarDeDe.g:1199:5: 'qu'
				    	{
				    	// 'qu' is a prefix of 'quadratisch' (75), while 'Quirinius' and 'Quadrat'
				    	// begin with an uppercase 'Q' and never compete with it.
				    	Match("qu"); 


				    	}
				    	break;
				    case 73 :
				    	// DateReferenceGrammarDeDe.g:1200:5: 'Quirinius'
				    	{
				    	Match("Quirinius"); 


				    	}
				    	break;
				    case 74 :
				    	// DateReferenceGrammarDeDe.g:1201:5: 'Quadrat'
				    	{
				    	Match("Quadrat"); 


				    	}
				    	break;
				    case 75 :
				    	// DateReferenceGrammarDeDe.g:1202:5: 'quadratisch'
				    	{
				    	Match("quadratisch"); 


				    	}
				    	break;
				    case 76 :
				    	// DateReferenceGrammarDeDe.g:1203:5: 'Regiert'
				    	{
				    	Match("Regiert"); 


				    	}
				    	break;
				    case 77 :
				    	// DateReferenceGrammarDeDe.g:1204:5: 'Sam'
				    	{
				    	Match("Sam"); 


				    	}
				    	break;
				    case 78 :
				    	// DateReferenceGrammarDeDe.g:1205:5: 'Samuel'
				    	{
				    	Match("Samuel"); 


				    	}
				    	break;
				    case 79 :
				    	// DateReferenceGrammarDeDe.g:1206:5: 'Satan'
				    	{
				    	Match("Satan"); 


				    	}
				    	break;
				    case 80 :
				    	// DateReferenceGrammarDeDe.g:1207:5: 'Schekel'
				    	{
				    	Match("Schekel"); 


				    	}
				    	break;
				    case 81 :
				    	// DateReferenceGrammarDeDe.g:1208:5: 'Seite'
				    	{
				    	Match("Seite"); 


				    	}
				    	break;
				    case 82 :
				    	// DateReferenceGrammarDeDe.g:1209:5: 'Seiten'
				    	{
				    	Match("Seiten"); 


				    	}
				    	break;
				    case 83 :
				    	// DateReferenceGrammarDeDe.g:1210:5: 'Spalten'
				    	{
				    	Match("Spalten"); 


				    	}
				    	break;
				    case 84 :
				    	// DateReferenceGrammarDeDe.g:1211:5: 'sq'
				    	{
				    	Match("sq"); 


				    	}
				    	break;
				    case 85 :
				    	// DateReferenceGrammarDeDe.g:1212:5: 'stadia'
				    	{
				    	Match("stadia"); 


				    	}
				    	break;
				    case 86 :
				    	// DateReferenceGrammarDeDe.g:1213:5: 'Stadion'
				    	{
				    	Match("Stadion"); 


				    	}
				    	break;
				    case 87 :
				    	// DateReferenceGrammarDeDe.g:1214:5: 'Strophen'
				    	{
				    	Match("Strophen"); 


				    	}
				    	break;
				    case 88 :
				    	// DateReferenceGrammarDeDe.g:1215:5: 'Talente'
				    	{
				    	Match("Talente"); 


				    	}
				    	break;
				    case 89 :
				    	// DateReferenceGrammarDeDe.g:1216:5: 'Tammuz'
				    	{
				    	Match("Tammuz"); 


				    	}
				    	break;
				    case 90 :
				    	// DateReferenceGrammarDeDe.g:1217:5: 'Th'
				    	{
				    	// 'Th', 'Thess' and 'Thessalonicher' nest three deep, each a prefix of the
				    	// next, so on 'Thessalonicher' the prediction must read past the first
				    	// five characters to choose 92 over 91.
				    	Match("Th"); 


				    	}
				    	break;
				    case 91 :
				    	// DateReferenceGrammarDeDe.g:1218:5: 'Thess'
				    	{
				    	Match("Thess"); 


				    	}
				    	break;
				    case 92 :
				    	// DateReferenceGrammarDeDe.g:1219:5: 'Thessalonicher'
				    	{
				    	Match("Thessalonicher"); 


				    	}
				    	break;
				    case 93 :
				    	// DateReferenceGrammarDeDe.g:1220:5: 'Tim'
				    	{
				    	Match("Tim"); 


				    	}
				    	break;
				    case 94 :
				    	// DateReferenceGrammarDeDe.g:1221:5: 'Timotheus'
				    	{
				    	Match("Timotheus"); 


				    	}
				    	break;
				    case 95 :
				    	// DateReferenceGrammarDeDe.g:1222:5: 'Tishri'
				    	{
				    	Match("Tishri"); 


				    	}
				    	break;
				    case 96 :
				    	// DateReferenceGrammarDeDe.g:1223:5: 'Unze'
				    	{
				    	Match("Unze"); 


				    	}
				    	break;
				    case 97 :
				    	// DateReferenceGrammarDeDe.g:1224:5: 'unz'
				    	{
				    	Match("unz"); 


				    	}
				    	break;
				    case 98 :
				    	// DateReferenceGrammarDeDe.g:1225:5: 'Umfang'
				    	{
				    	Match("Umfang"); 


				    	}
				    	break;
				    case 99 :
				    	// DateReferenceGrammarDeDe.g:1226:5: 'vierkantig'
				    	{
				    	// 'vierkantig' starts with 'vier', which NUMBER_UNIT_WORD also accepts;
				    	// within this rule, the whole word is consumed once alternative 99 is
				    	// chosen.
				    	Match("vierkantig"); 


				    	}
				    	break;
				    case 100 :
				    	// DateReferenceGrammarDeDe.g:1227:5: 'Volumen'
				    	{
				    	Match("Volumen"); 


				    	}
				    	break;
				    case 101 :
				    	// DateReferenceGrammarDeDe.g:1228:5: 'Verse'
				    	{
				    	Match("Verse"); 


				    	}
				    	break;
				    case 102 :
				    	// DateReferenceGrammarDeDe.g:1229:5: 'versen'
				    	{
				    	Match("versen"); 


				    	}
				    	break;
				    case 103 :
				    	// DateReferenceGrammarDeDe.g:1230:5: 'Wörter'
				    	{
				    	// 'Wörter' and 'Worte' already differ at the second character, 'ö' against
				    	// 'o'.
				    	Match("Wörter"); 


				    	}
				    	break;
				    case 104 :
				    	// DateReferenceGrammarDeDe.g:1231:5: 'Worte'
				    	{
				    	Match("Worte"); 


				    	}
				    	break;
				    case 105 :
				    	// DateReferenceGrammarDeDe.g:1232:5: 'Yards'
				    	{
				    	Match("Yards"); 


				    	}
				    	break;
				    case 106 :
				    	// DateReferenceGrammarDeDe.g:1233:5: 'zm'
				    	{
				    	Match("zm"); 


				    	}
				    	break;
				    case 107 :
				    	// DateReferenceGrammarDeDe.g:1234:5: 'Zentimeter'
				    	{
				    	// 'Zentimeter' and 'Zeilen' share 'Ze' and split at the third character.
				    	Match("Zentimeter"); 


				    	}
				    	break;
				    case 108 :
				    	// DateReferenceGrammarDeDe.g:1235:5: 'Zeilen'
				    	{
				    	Match("Zeilen"); 


				    	}
				    	break;

				}

				// As in NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE, type and channel are
				// stored only once the chosen literal has been fully matched.
				state.type = _type;
				state.channel = _channel;
			}
			finally 
			{
			}
		}
		// $ANTLR end "NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE"

		[GrammarRule("UNKNOWN_WORD")]
		private void mUNKNOWN_WORD() 
		{
		    try
		    {
		        // Emits a word of ASCII letters as an UNKNOWN_WORD token; the word may carry one
		        // letter from GERMAN_SPECIFIC_UNICODE_LETTERS at its start, its end or inside.
		        // dfa99 picks one of four shapes: letters only; special letter then letters;
		        // letters then special letter; or letters, special letter, letters. No shape
		        // allows digits, two special letters, or a special letter standing alone.
		        int _type = UNKNOWN_WORD;
		        int _channel = DefaultTokenChannel;
				int alt99 = 4;
				// Predict only chooses the shape; the loops below then consume greedily, and each
				// shape calls mGERMAN_SPECIFIC_UNICODE_LETTERS at most once.
				alt99 = dfa99.Predict(input);

				switch ( alt99 ) 
				{
				    case 1 :
				    	// DateReferenceGrammarDeDe.g:1271:4: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	{
				    	// DateReferenceGrammarDeDe.g:1271:4: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	int cnt94 = 0;
				    	try 
				    	{
				    		while ( true )
				    		{
				    			int alt94 = 2;
				    			try 
				    			{
				    				// Each pass peeks at one character and consumes it only if it
				    				// is an ASCII letter; the first non-letter ends the loop. For
				    				// 'abc1', three passes consume 'abc' and the fourth sees '1'.
				    				int LA94_0 = input.LA(1);

				    				if ( ((LA94_0 >= 'A' && LA94_0 <= 'Z') || (LA94_0 >= 'a' && LA94_0 <= 'z')) )
				    				{
				    					alt94 = 1;
				    				}

				    			}
				    			finally 
				    			{
				    			}
				    			if ( alt94 == 1 )
				    			{
				    				input.Consume();
				    			}
				    			else
				    			{
				    				// cnt94 counts consumed letters; a count of at least one means
				    				// the one-or-more loop is satisfied, and a non-letter simply
				    				// ends the word.
				    				if ( cnt94 >= 1 ) break;
				    					// Reached only when the very first character is not an
				    					// ASCII letter, such as a digit, so the rule cannot
				    					// produce an empty token.
				    					EarlyExitException eee94 = new EarlyExitException(94, input);
				    					throw eee94;
				    			}
				    			cnt94++;
				    		}

				    	}
				    	finally 
				    	{
				    	}


				    	}
				    	break;
				    case 2 :
				    	// DateReferenceGrammarDeDe.g:1272:4: GERMAN_SPECIFIC_UNICODE_LETTERS ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	{
				    	// Shape 2 must begin with a special letter and continue with ASCII
				    	// letters. For 'Übergröße', it consumes 'Ü', then 'bergr', and stops at
				    	// 'ö', which lies outside the ASCII ranges; the token is 'Übergr', and
				    	// 'öße' is left for the next token.
				    	mGERMAN_SPECIFIC_UNICODE_LETTERS();
				    	// DateReferenceGrammarDeDe.g:1272:36: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	int cnt95 = 0;
				    	try 
				    	{
				    		while ( true )
				    		{
				    			int alt95 = 2;
				    			try 
				    			{
				    				int LA95_0 = input.LA(1);

				    				// The two ranges compare character codes, so only unaccented
				    				// ASCII letters pass; 'ä', 'ß' and other letters stop the
				    				// loop.
				    				if ( ((LA95_0 >= 'A' && LA95_0 <= 'Z') || (LA95_0 >= 'a' && LA95_0 <= 'z')) )
				    				{
				    					alt95 = 1;
				    				}

				    			}
				    			finally 
				    			{
				    			}
				    			if ( alt95 == 1 )
				    			{
				    				input.Consume();
				    			}
				    			else
				    			{
				    				if ( cnt95 >= 1 ) break;
				    					EarlyExitException eee95 = new EarlyExitException(95, input);
				    					throw eee95;
				    			}
				    			cnt95++;
				    		}

				    	}
				    	finally 
				    	{
				    	}


				    	}
				    	break;
				    case 3 :
				    	// DateReferenceGrammarDeDe.g:1273:4: ( 'A' .. 'Z' | 'a' .. 'z' )+ GERMAN_SPECIFIC_UNICODE_LETTERS
				    	{
				    	// DateReferenceGrammarDeDe.g:1273:4: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	int cnt96 = 0;
				    	try 
				    	{
				    		while ( true )
				    		{
				    			int alt96 = 2;
				    			try 
				    			{
				    				int LA96_0 = input.LA(1);

				    				if ( ((LA96_0 >= 'A' && LA96_0 <= 'Z') || (LA96_0 >= 'a' && LA96_0 <= 'z')) )
				    				{
				    					alt96 = 1;
				    				}

				    			}
				    			finally 
				    			{
				    			}
				    			if ( alt96 == 1 )
				    			{
				    				input.Consume();
				    			}
				    			else
				    			{
				    				if ( cnt96 >= 1 ) break;
				    					EarlyExitException eee96 = new EarlyExitException(96, input);
				    					throw eee96;
				    			}
				    			cnt96++;
				    		}

				    	}
				    	finally 
				    	{
				    	}

				    	// Shape 3 ends with exactly one special letter after the ASCII letters, as
				    	// in 'Maß': the loop consumes 'Ma' and this call consumes 'ß'. If that
				    	// character is not one of the seven, MismatchedSetException propagates out
				    	// of this rule.
				    	mGERMAN_SPECIFIC_UNICODE_LETTERS();

				    	}
				    	break;
				    case 4 :
				    	// DateReferenceGrammarDeDe.g:1274:4: ( 'A' .. 'Z' | 'a' .. 'z' )+ GERMAN_SPECIFIC_UNICODE_LETTERS ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	{
				    	// DateReferenceGrammarDeDe.g:1274:4: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	int cnt97 = 0;
				    	try 
				    	{
				    		while ( true )
				    		{
				    			int alt97 = 2;
				    			try 
				    			{
				    				int LA97_0 = input.LA(1);

				    				if ( ((LA97_0 >= 'A' && LA97_0 <= 'Z') || (LA97_0 >= 'a' && LA97_0 <= 'z')) )
				    				{
				    					alt97 = 1;
				    				}

				    			}
				    			finally 
				    			{
				    			}
				    			if ( alt97 == 1 )
				    			{
				    				input.Consume();
				    			}
				    			else
				    			{
				    				if ( cnt97 >= 1 ) break;
				    					EarlyExitException eee97 = new EarlyExitException(97, input);
				    					throw eee97;
				    			}
				    			cnt97++;
				    		}

				    	}
				    	finally 
				    	{
				    	}

				    	// Shape 4 puts the special letter between two letter runs; for 'Müller',
				    	// the first loop takes 'M', this call takes 'ü', and the loop below takes
				    	// 'ller'.
				    	mGERMAN_SPECIFIC_UNICODE_LETTERS();
				    	// DateReferenceGrammarDeDe.g:1274:67: ( 'A' .. 'Z' | 'a' .. 'z' )+
				    	int cnt98 = 0;
				    	try 
				    	{
				    		while ( true )
				    		{
				    			int alt98 = 2;
				    			try 
				    			{
				    				int LA98_0 = input.LA(1);

				    				if ( ((LA98_0 >= 'A' && LA98_0 <= 'Z') || (LA98_0 >= 'a' && LA98_0 <= 'z')) )
				    				{
				    					alt98 = 1;
				    				}

				    			}
				    			finally 
				    			{
				    			}
				    			if ( alt98 == 1 )
				    			{
				    				input.Consume();
				    			}
				    			else
				    			{
				    				// The trailing loop needs at least one letter, which is what
				    				// separates shape 4 from shape 3; with none,
				    				// EarlyExitException is thrown.
				    				if ( cnt98 >= 1 ) break;
				    					EarlyExitException eee98 = new EarlyExitException(98, input);
				    					throw eee98;
				    			}
				    			cnt98++;
				    		}

				    	}
				    	finally 
				    	{
				    	}


				    	}
				    	break;

				}

				// Written only after the chosen shape has consumed its characters; a thrown
				// exception skips them.
				state.type = _type;
				state.channel = _channel;
			}
			finally 
			{
			}
		}
		// $ANTLR end "UNKNOWN_WORD"

		// $ANTLR start "GERMAN_SPECIFIC_UNICODE_LETTERS"
		[GrammarRule("GERMAN_SPECIFIC_UNICODE_LETTERS")]
		private void mGERMAN_SPECIFIC_UNICODE_LETTERS() 
		{
		    // Consumes exactly one character from the fixed set Ä, Ö, Ü, ß, ä, ö, ü and sets no
		    // token type, so it serves only as a building block inside UNKNOWN_WORD. Any other
		    // character, whether an ASCII letter or another accented letter such as 'é', raises
		    // MismatchedSetException.
		    try
		    {
				// LA(1) only peeks, so its repeated calls in this condition all see the same
				// character until Consume.
				if (input.LA(1) == 'Ä' || input.LA(1) == 'Ö' || input.LA(1) == 'Ü' || input.LA(1) == 'ß' || input.LA(1) == 'ä' || input.LA(1) == 'ö' || input.LA(1) == 'ü') 
				{
					input.Consume();
				}
				else 
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					// Recover receives the exception before it is thrown, giving the lexer its
					// recovery step; the exception still propagates, so the calling UNKNOWN_WORD
					// shape fails.
					Recover(mse);
					throw mse;
				}


			}
			finally 
			{
			}
		}

		/// <summary>
		/// Produces a one-character CATCH_ALL token from whatever character comes next. It is the
		/// last of the 123 alternatives in mTokens, so a character that dfa100 assigns to this rule
		/// still becomes a token rather than an error.
		/// </summary>
		[GrammarRule("CATCH_ALL")]
		private void mCATCH_ALL() // throws RecognitionException [2]
		{
		    try
		    {
		        int _type = CATCH_ALL;
		    		int _channel = DefaultTokenChannel;



		        	// DateReferenceGrammarDeDe.g:1308:2: ( . )
		        	// DateReferenceGrammarDeDe.g:1308:4: .
		        	{
		        	// MatchAny consumes one character without comparing it to anything.
		        	MatchAny(); 


		        	}


		        	    // Type CATCH_ALL on the default channel, so even characters no other rule
		        	    // took reach the parser as tokens.
		        	    state.type = _type;
		        	    state.channel = _channel;
		        	}
		    finally 
		  	{
		    }
		}
		// $ANTLR end "CATCH_ALL"

		public override void mTokens() // throws RecognitionException 
		{
			// DateReferenceGrammarDeDe.g:1:8: ( T__123 | T__124 | T__125 | T__126 | T__127 | T__128 | T__129 | T__130 | BCE | CE | CA | ABOUT | AFTER | AND | AUGUST | AUG | APPROXIMATELY | APRIL | APR | BETWEEN | BEGINNING | CIRCA | CHRIST | DAS | DECADE | DER | DES | DECEMBER | DEC | EARLY | END | FALL | FEBRUARY | FEB | FRI | FRIDAY | FROM | HALF | HALFYEAR | HOUR | JANUARY | JAN | JH | JAHRH | JAHRHUNDERT | JAHRHUNDERTS | JAHRHUNDERTE | JAHRHUNDERTEN | JUNE | JULY | LAST | LATE | MAY | MARCH | MIDDLE | MILLENNIUM | MON | MONDAY | NOVEMBER | NOV | OCTOBER | OCT | OR | QUARTER | SAT | SATURDAY | SEPTEMBER | SEPT | SOUTHERNHEMISPHERE | SPRING | SUMMER | SUN | SUNDAY | THE | THU | THURSDAY | TO | TUE | TUESDAY | UP_TO | WED | WEDNESDAY | WINTER | YEARS | WS | LETTER_A | LETTER_B | LETTER_C | LETTER_D | LETTER_E | LETTER_F | LETTER_I | LETTER_L | LETTER_M | LETTER_N | LETTER_K | LETTER_P | LETTER_Q | LETTER_R | LETTER_S | LETTER_V | APOSTROPHE | DASH | PERIOD | COLON | SLASH | COMMA | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | SPECIFIC_YEAR | PLURAL_NUMBER | EXPANDED_NUMBER | ORDINAL_NUMBER | CARDINAL_SPAN | CARDINAL_NUMBER | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL )
			int alt100 = 123;
			// Entry point for one token: dfa100.Predict looks ahead and returns a number from 1 to
			// 123, and the switch calls exactly that token rule. The case numbers are the values
			// Predict returns and follow the order of the rule list in the comment above;
			// inserting, removing or swapping a case would send input to the wrong rule method.
			alt100 = dfa100.Predict(input);

			switch ( alt100 ) 
			{
				case 1 :
					// DateReferenceGrammarDeDe.g:1:10: T__123
					{
					mT__123(); 


					}
					break;
				case 2 :
					// DateReferenceGrammarDeDe.g:1:17: T__124
					{
					mT__124(); 


					}
					break;
				case 3 :
					// DateReferenceGrammarDeDe.g:1:24: T__125
					{
					mT__125(); 


					}
					break;
				case 4 :
					// DateReferenceGrammarDeDe.g:1:31: T__126
					{
					mT__126(); 


					}
					break;
				case 5 :
					// DateReferenceGrammarDeDe.g:1:38: T__127
					{
					mT__127(); 


					}
					break;
				case 6 :
					// DateReferenceGrammarDeDe.g:1:45: T__128
					{
					mT__128(); 


					}
					break;
				case 7 :
					// DateReferenceGrammarDeDe.g:1:52: T__129
					{
					mT__129(); 


					}
					break;
				case 8 :
					// DateReferenceGrammarDeDe.g:1:59: T__130
					{
					mT__130(); 


					}
					break;
				case 9 :
					// DateReferenceGrammarDeDe.g:1:66: BCE
					{
					mBCE(); 


					}
					break;
				case 10 :
					// DateReferenceGrammarDeDe.g:1:70: CE
					{
					mCE(); 


					}
					break;
				case 11 :
					// DateReferenceGrammarDeDe.g:1:73: CA
					{
					mCA(); 


					}
					break;
				case 12 :
					// DateReferenceGrammarDeDe.g:1:76: ABOUT
					{
					mABOUT(); 


					}
					break;
				case 13 :
					// DateReferenceGrammarDeDe.g:1:82: AFTER
					{
					mAFTER(); 


					}
					break;
				case 14 :
					// DateReferenceGrammarDeDe.g:1:88: AND
					{
					// AND is also reachable through alternative 58 of NUMBER_UNIT_WORD, so it is
					// matched both as a token of its own here and inside that helper rule.
					mAND(); 


					}
					break;
				case 15 :
					// DateReferenceGrammarDeDe.g:1:92: AUGUST
					{
					mAUGUST(); 


					}
					break;
				case 16 :
					// DateReferenceGrammarDeDe.g:1:99: AUG
					{
					mAUG(); 


					}
					break;
				case 17 :
					// DateReferenceGrammarDeDe.g:1:103: APPROXIMATELY
					{
					mAPPROXIMATELY(); 


					}
					break;
				case 18 :
					// DateReferenceGrammarDeDe.g:1:117: APRIL
					{
					mAPRIL(); 


					}
					break;
				case 19 :
					// DateReferenceGrammarDeDe.g:1:123: APR
					{
					mAPR(); 


					}
					break;
				case 20 :
					// DateReferenceGrammarDeDe.g:1:127: BETWEEN
					{
					mBETWEEN(); 


					}
					break;
				case 21 :
					// DateReferenceGrammarDeDe.g:1:135: BEGINNING
					{
					mBEGINNING(); 


					}
					break;
				case 22 :
					// DateReferenceGrammarDeDe.g:1:145: CIRCA
					{
					mCIRCA(); 


					}
					break;
				case 23 :
					// DateReferenceGrammarDeDe.g:1:151: CHRIST
					{
					mCHRIST(); 


					}
					break;
				case 24 :
					// DateReferenceGrammarDeDe.g:1:158: DAS
					{
					mDAS(); 


					}
					break;
				case 25 :
					// DateReferenceGrammarDeDe.g:1:162: DECADE
					{
					mDECADE(); 


					}
					break;
				case 26 :
					// DateReferenceGrammarDeDe.g:1:169: DER
					{
					mDER(); 


					}
					break;
				case 27 :
					// DateReferenceGrammarDeDe.g:1:173: DES
					{
					mDES(); 


					}
					break;
				case 28 :
					// DateReferenceGrammarDeDe.g:1:177: DECEMBER
					{
					mDECEMBER(); 


					}
					break;
				case 29 :
					// DateReferenceGrammarDeDe.g:1:186: DEC
					{
					mDEC(); 


					}
					break;
				case 30 :
					// DateReferenceGrammarDeDe.g:1:190: EARLY
					{
					mEARLY(); 


					}
					break;
				case 31 :
					// DateReferenceGrammarDeDe.g:1:196: END
					{
					mEND(); 


					}
					break;
				case 32 :
					// DateReferenceGrammarDeDe.g:1:200: FALL
					{
					mFALL(); 


					}
					break;
				case 33 :
					// DateReferenceGrammarDeDe.g:1:205: FEBRUARY
					{
					mFEBRUARY(); 


					}
					break;
				case 34 :
					// DateReferenceGrammarDeDe.g:1:214: FEB
					{
					mFEB(); 


					}
					break;
				case 35 :
					// DateReferenceGrammarDeDe.g:1:218: FRI
					{
					mFRI(); 


					}
					break;
				case 36 :
					// DateReferenceGrammarDeDe.g:1:222: FRIDAY
					{
					mFRIDAY(); 


					}
					break;
				case 37 :
					// DateReferenceGrammarDeDe.g:1:229: FROM
					{
					mFROM(); 


					}
					break;
				case 38 :
					// DateReferenceGrammarDeDe.g:1:234: HALF
					{
					mHALF(); 


					}
					break;
				case 39 :
					// DateReferenceGrammarDeDe.g:1:239: HALFYEAR
					{
					mHALFYEAR(); 


					}
					break;
				case 40 :
					// DateReferenceGrammarDeDe.g:1:248: HOUR
					{
					mHOUR(); 


					}
					break;
				case 41 :
					// DateReferenceGrammarDeDe.g:1:253: JANUARY
					{
					mJANUARY(); 


					}
					break;
				case 42 :
					// DateReferenceGrammarDeDe.g:1:261: JAN
					{
					mJAN(); 


					}
					break;
				case 43 :
					// DateReferenceGrammarDeDe.g:1:265: JH
					{
					mJH(); 


					}
					break;
				case 44 :
					// DateReferenceGrammarDeDe.g:1:268: JAHRH
					{
					mJAHRH(); 


					}
					break;
				case 45 :
					// DateReferenceGrammarDeDe.g:1:274: JAHRHUNDERT
					{
					mJAHRHUNDERT(); 


					}
					break;
				case 46 :
					// DateReferenceGrammarDeDe.g:1:286: JAHRHUNDERTS
					{
					mJAHRHUNDERTS(); 


					}
					break;
				case 47 :
					// DateReferenceGrammarDeDe.g:1:299: JAHRHUNDERTE
					{
					mJAHRHUNDERTE(); 


					}
					break;
				case 48 :
					// DateReferenceGrammarDeDe.g:1:312: JAHRHUNDERTEN
					{
					mJAHRHUNDERTEN(); 


					}
					break;
				case 49 :
					// DateReferenceGrammarDeDe.g:1:326: JUNE
					{
					mJUNE(); 


					}
					break;
				case 50 :
					// DateReferenceGrammarDeDe.g:1:331: JULY
					{
					mJULY(); 


					}
					break;
				case 51 :
					// DateReferenceGrammarDeDe.g:1:336: LAST
					{
					mLAST(); 


					}
					break;
				case 52 :
					// DateReferenceGrammarDeDe.g:1:341: LATE
					{
					mLATE(); 


					}
					break;
				case 53 :
					// DateReferenceGrammarDeDe.g:1:346: MAY
					{
					mMAY(); 


					}
					break;
				case 54 :
					// DateReferenceGrammarDeDe.g:1:350: MARCH
					{
					mMARCH(); 


					}
					break;
				case 55 :
					// DateReferenceGrammarDeDe.g:1:356: MIDDLE
					{
					mMIDDLE(); 


					}
					break;
				case 56 :
					// DateReferenceGrammarDeDe.g:1:363: MILLENNIUM
					{
					mMILLENNIUM(); 


					}
					break;
				case 57 :
					// DateReferenceGrammarDeDe.g:1:374: MON
					{
					mMON(); 


					}
					break;
				case 58 :
					// DateReferenceGrammarDeDe.g:1:378: MONDAY
					{
					mMONDAY(); 


					}
					break;
				case 59 :
					// DateReferenceGrammarDeDe.g:1:385: NOVEMBER
					{
					mNOVEMBER(); 


					}
					break;
				case 60 :
					// DateReferenceGrammarDeDe.g:1:394: NOV
					{
					mNOV(); 


					}
					break;
				case 61 :
					// DateReferenceGrammarDeDe.g:1:398: OCTOBER
					{
					mOCTOBER(); 


					}
					break;
				case 62 :
					// DateReferenceGrammarDeDe.g:1:406: OCT
					{
					mOCT(); 


					}
					break;
				case 63 :
					// DateReferenceGrammarDeDe.g:1:410: OR
					{
					mOR(); 


					}
					break;
				case 64 :
					// DateReferenceGrammarDeDe.g:1:413: QUARTER
					{
					mQUARTER(); 


					}
					break;
				case 65 :
					// DateReferenceGrammarDeDe.g:1:421: SAT
					{
					mSAT(); 


					}
					break;
				case 66 :
					// DateReferenceGrammarDeDe.g:1:425: SATURDAY
					{
					mSATURDAY(); 


					}
					break;
				case 67 :
					// DateReferenceGrammarDeDe.g:1:434: SEPTEMBER
					{
					mSEPTEMBER(); 


					}
					break;
				case 68 :
					// DateReferenceGrammarDeDe.g:1:444: SEPT
					{
					mSEPT(); 


					}
					break;
				case 69 :
					// DateReferenceGrammarDeDe.g:1:449: SOUTHERNHEMISPHERE
					{
					mSOUTHERNHEMISPHERE(); 


					}
					break;
				case 70 :
					// DateReferenceGrammarDeDe.g:1:468: SPRING
					{
					mSPRING(); 


					}
					break;
				case 71 :
					// DateReferenceGrammarDeDe.g:1:475: SUMMER
					{
					mSUMMER(); 


					}
					break;
				case 72 :
					// DateReferenceGrammarDeDe.g:1:482: SUN
					{
					mSUN(); 


					}
					break;
				case 73 :
					// DateReferenceGrammarDeDe.g:1:486: SUNDAY
					{
					mSUNDAY(); 


					}
					break;
				case 74 :
					// DateReferenceGrammarDeDe.g:1:493: THE
					{
					mTHE(); 


					}
					break;
				case 75 :
					// DateReferenceGrammarDeDe.g:1:497: THU
					{
					mTHU(); 


					}
					break;
				case 76 :
					// DateReferenceGrammarDeDe.g:1:501: THURSDAY
					{
					mTHURSDAY(); 


					}
					break;
				case 77 :
					// DateReferenceGrammarDeDe.g:1:510: TO
					{
					mTO(); 


					}
					break;
				case 78 :
					// DateReferenceGrammarDeDe.g:1:513: TUE
					{
					mTUE(); 


					}
					break;
				case 79 :
					// DateReferenceGrammarDeDe.g:1:517: TUESDAY
					{
					mTUESDAY(); 


					}
					break;
				case 80 :
					// DateReferenceGrammarDeDe.g:1:525: UP_TO
					{
					mUP_TO(); 


					}
					break;
				case 81 :
					// DateReferenceGrammarDeDe.g:1:531: WED
					{
					mWED(); 


					}
					break;
				case 82 :
					// DateReferenceGrammarDeDe.g:1:535: WEDNESDAY
					{
					mWEDNESDAY(); 


					}
					break;
				case 83 :
					// DateReferenceGrammarDeDe.g:1:545: WINTER
					{
					mWINTER(); 


					}
					break;
				case 84 :
					// DateReferenceGrammarDeDe.g:1:552: YEARS
					{
					mYEARS(); 


					}
					break;
				case 85 :
					// DateReferenceGrammarDeDe.g:1:558: WS
					{
					mWS(); 


					}
					break;
				case 86 :
					// DateReferenceGrammarDeDe.g:1:561: LETTER_A
					{
					mLETTER_A(); 


					}
					break;
				case 87 :
					// DateReferenceGrammarDeDe.g:1:570: LETTER_B
					{
					mLETTER_B(); 


					}
					break;
				case 88 :
					// DateReferenceGrammarDeDe.g:1:579: LETTER_C
					{
					mLETTER_C(); 


					}
					break;
				case 89 :
					// DateReferenceGrammarDeDe.g:1:588: LETTER_D
					{
					mLETTER_D(); 


					}
					break;
				case 90 :
					// DateReferenceGrammarDeDe.g:1:597: LETTER_E
					{
					mLETTER_E(); 


					}
					break;
				case 91 :
					// DateReferenceGrammarDeDe.g:1:606: LETTER_F
					{
					mLETTER_F(); 


					}
					break;
				case 92 :
					// DateReferenceGrammarDeDe.g:1:615: LETTER_I
					{
					mLETTER_I(); 


					}
					break;
				case 93 :
					// DateReferenceGrammarDeDe.g:1:624: LETTER_L
					{
					mLETTER_L(); 


					}
					break;
				case 94 :
					// DateReferenceGrammarDeDe.g:1:633: LETTER_M
					{
					mLETTER_M(); 


					}
					break;
				case 95 :
					// DateReferenceGrammarDeDe.g:1:642: LETTER_N
					{
					mLETTER_N(); 


					}
					break;
				case 96 :
					// DateReferenceGrammarDeDe.g:1:651: LETTER_K
					{
					mLETTER_K(); 


					}
					break;
				case 97 :
					// DateReferenceGrammarDeDe.g:1:660: LETTER_P
					{
					mLETTER_P(); 


					}
					break;
				case 98 :
					// DateReferenceGrammarDeDe.g:1:669: LETTER_Q
					{
					mLETTER_Q(); 


					}
					break;
				case 99 :
					// DateReferenceGrammarDeDe.g:1:678: LETTER_R
					{
					mLETTER_R(); 


					}
					break;
				case 100 :
					// DateReferenceGrammarDeDe.g:1:687: LETTER_S
					{
					mLETTER_S(); 


					}
					break;
				case 101 :
					// DateReferenceGrammarDeDe.g:1:696: LETTER_V
					{
					mLETTER_V(); 


					}
					break;
				case 102 :
					// DateReferenceGrammarDeDe.g:1:705: APOSTROPHE
					{
					mAPOSTROPHE(); 


					}
					break;
				case 103 :
					// DateReferenceGrammarDeDe.g:1:716: DASH
					{
					mDASH(); 


					}
					break;
				case 104 :
					// DateReferenceGrammarDeDe.g:1:721: PERIOD
					{
					mPERIOD(); 


					}
					break;
				case 105 :
					// DateReferenceGrammarDeDe.g:1:728: COLON
					{
					mCOLON(); 


					}
					break;
				case 106 :
					// DateReferenceGrammarDeDe.g:1:734: SLASH
					{
					mSLASH(); 


					}
					break;
				case 107 :
					// DateReferenceGrammarDeDe.g:1:740: COMMA
					{
					mCOMMA(); 


					}
					break;
				case 108 :
					// DateReferenceGrammarDeDe.g:1:746: LEFT_PAREN
					{
					mLEFT_PAREN(); 


					}
					break;
				case 109 :
					// DateReferenceGrammarDeDe.g:1:757: RIGHT_PAREN
					{
					mRIGHT_PAREN(); 


					}
					break;
				case 110 :
					// DateReferenceGrammarDeDe.g:1:769: ONE_DIGIT_NUMBER
					{
					mONE_DIGIT_NUMBER(); 


					}
					break;
				case 111 :
					// DateReferenceGrammarDeDe.g:1:786: TWO_DIGIT_NUMBER
					{
					mTWO_DIGIT_NUMBER(); 


					}
					break;
				case 112 :
					// DateReferenceGrammarDeDe.g:1:803: THREE_DIGIT_NUMBER
					{
					mTHREE_DIGIT_NUMBER(); 


					}
					break;
				case 113 :
					// DateReferenceGrammarDeDe.g:1:822: LONG_NUMBER
					{
					mLONG_NUMBER(); 


					}
					break;
				case 114 :
					// DateReferenceGrammarDeDe.g:1:834: SPECIFIC_YEAR
					{
					mSPECIFIC_YEAR(); 


					}
					break;
				case 115 :
					// DateReferenceGrammarDeDe.g:1:848: PLURAL_NUMBER
					{
					mPLURAL_NUMBER(); 


					}
					break;
				case 116 :
					// DateReferenceGrammarDeDe.g:1:862: EXPANDED_NUMBER
					{
					mEXPANDED_NUMBER(); 


					}
					break;
				case 117 :
					// DateReferenceGrammarDeDe.g:1:878: ORDINAL_NUMBER
					{
					mORDINAL_NUMBER(); 


					}
					break;
				case 118 :
					// DateReferenceGrammarDeDe.g:1:893: CARDINAL_SPAN
					{
					mCARDINAL_SPAN(); 


					}
					break;
				case 119 :
					// DateReferenceGrammarDeDe.g:1:907: CARDINAL_NUMBER
					{
					mCARDINAL_NUMBER(); 


					}
					break;
				case 120 :
					// DateReferenceGrammarDeDe.g:1:923: NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE
					{
					// The two NON_DATE_WORDS rules, UNKNOWN_WORD and CATCH_ALL close the list,
					// after all keyword, letter, punctuation and number rules.
					mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE(); 


					}
					break;
				case 121 :
					// DateReferenceGrammarDeDe.g:1:971: NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE
					{
					mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE(); 


					}
					break;
				case 122 :
					// DateReferenceGrammarDeDe.g:1:1016: UNKNOWN_WORD
					{
					// UNKNOWN_WORD accepts any run of ASCII letters, so it overlaps many keyword
					// and word rules listed earlier; when two rules match the same text, ANTLR
					// lexers favour the alternative listed first.
					mUNKNOWN_WORD(); 


					}
					break;
				case 123 :
					// DateReferenceGrammarDeDe.g:1:1029: CATCH_ALL
					{
					mCATCH_ALL(); 


					}
					break;

			}
		}

		/// <summary>
		/// Creates the four predictors after base.InitDFAs has set up those of the base class, and
		/// passes this lexer to each. Until this runs, the four fields are null, and any rule
		/// method calling Predict on them would throw NullReferenceException.
		/// </summary>
		protected override void InitDFAs() 
		{
			base.InitDFAs();
			dfa91 = new DFA91(this);
			dfa93 = new DFA93(this);
			dfa99 = new DFA99(this);
			// Only dfa100 gets a SpecialStateTransitionHandler, which wraps
			// SpecialStateTransition100 so its prediction can run that method for states whose
			// transitions are computed in code rather than looked up.
			dfa100 = new DFA100(this, new SpecialStateTransitionHandler(SpecialStateTransition100));
		}
	}
}

#pragma warning restore 162
#pragma warning restore 168, 219
