/*
 * Recognizes English keyword tokens, from the thirties through years, each in three exact
 * spellings: all lowercase, initial capital, and all uppercase. All 27 rule methods have the same
 * shape. Each peeks at the first input character with input.LA(1), and on one branch also at the
 * second with input.LA(2), to pick an alternative. It throws NoViableAltException when the peeked
 * characters fit none, and otherwise calls Match on the chosen literal, which consumes it. Only
 * after Match succeeds does it write the token type and DEFAULT_TOKEN_CHANNEL into the shared
 * recognizer state, from which the ANTLR lexer builds the token.
 */
namespace Sytato.DataTypes.Date
{
	using Stream = System.IO.Stream;
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;
	using IDictionary	= System.Collections.IDictionary;
	using Antlr.Runtime.Tree;

	using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

	internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
	{
		// $ANTLR start "THIRTIES"
		[GrammarRule("THIRTIES")]
		private void mTHIRTIES()
		{
			// The token type is held in a local and copied into state.type only at the end, so a
			// failed prediction or Match leaves state.type and state.channel untouched.
			int _type = THIRTIES;
			// DEFAULT_TOKEN_CHANNEL makes the token visible to a parser reading the default
			// channel, unlike tokens placed on a hidden channel.
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:178:10: ( 'thirties' | 'Thirties' | 'THIRTIES' )
			int alt1 = 3;
			// LA(1) only peeks and consumes nothing, so Match later starts at the same position
			// prediction looked at.
			int LA1_0 = input.LA(1);
			// Only the lowercase spelling differs from the other two at its first character, so
			// equality with MILLENNIUM settles the choice with one peek.
			if ((LA1_0 == MILLENNIUM))
			{
				alt1 = 1;
			}
			else if ((LA1_0 == LATER))
			{
				// 'Thirties' and 'THIRTIES' begin with the same character and part only at the
				// second, so this branch needs the second peek.
				int LA1_2 = input.LA(2);
				// LST selects the capital-initial literal, HEMISPHERE the all-uppercase one.
				if ((LA1_2 == LST))
				{
					alt1 = 2;
				}
				else if ((LA1_2 == HEMISPHERE))
				{
					alt1 = 3;
				}
				else 
				{
					// Neither expected second character was found; the last argument, 2, records
					// that the failure came at the second lookahead, and 149 is this rule's
					// decision number.
					NoViableAltException nvae_d1s2 =
						new NoViableAltException("", 149, 2, input, 2);
					throw nvae_d1s2;
				}
			}
			else 
			{
				// A first character that matches neither constant fails here with lookahead depth
				// 1, before anything is consumed.
				NoViableAltException nvae_d1s0 =
					new NoViableAltException("", 149, 0, input, 1);
				throw nvae_d1s0;
			}
			// alt1 is 1, 2 or 3 at this point because every other path has thrown, so the switch
			// needs no default.
			switch (alt1) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:178:14: 'thirties'
				{
				// Prediction saw at most two characters. If this branch is chosen for the input
				// 'thirtieth', Match agrees on seven characters and fails at the eighth, 't'
				// against 's'.
				Match("thirties"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:178:25: 'Thirties'
				{
				Match("Thirties"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:178:36: 'THIRTIES'
				{
				Match("THIRTIES"); 

				}
				break;

			}
			// Runs only after Match returns, so a token type is recorded only for a word matched
			// in full.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THIRTIES"

		// $ANTLR start "THIRTIETH"
		[GrammarRule("THIRTIETH")]
		private void mTHIRTIETH()
		{
			// Same scheme as mTHIRTIES, under decision 150. The literals share the seven-character
			// prefix 'thirtie', so only Match tells the two rules apart, not the lookahead.
			int _type = THIRTIETH;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:179:10: ( 'thirtieth' | 'Thirtieth' | 'THIRTIETH' )
			int alt2 = 3;
			int LA2_0 = input.LA(1);
			if ((LA2_0 == MILLENNIUM))
			{
				alt2 = 1;
			}
			else if ((LA2_0 == LATER))
			{
				// Second peek for the two spellings that share a first character, using the same
				// LST and HEMISPHERE tests as mTHIRTIES.
				int LA2_2 = input.LA(2);
				if ((LA2_2 == LST))
				{
					alt2 = 2;
				}
				else if ((LA2_2 == HEMISPHERE))
				{
					alt2 = 3;
				}
				else 
				{
					// Decision 150, state 2: the input fit this rule's first character but neither
					// of its second characters.
					NoViableAltException nvae_d2s2 =
						new NoViableAltException("", 150, 2, input, 2);
					throw nvae_d2s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d2s0 =
					new NoViableAltException("", 150, 0, input, 1);
				throw nvae_d2s0;
			}
			switch (alt2) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:179:14: 'thirtieth'
				{
				// Nine characters are consumed on success. Match stops at the end of the literal
				// and does not examine the next character.
				Match("thirtieth"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:179:25: 'Thirtieth'
				{
				Match("Thirtieth"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:179:36: 'THIRTIETH'
				{
				Match("THIRTIETH"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THIRTIETH"

		// $ANTLR start "THIRTY"
		[GrammarRule("THIRTY")]
		private void mTHIRTY()
		{
			// THIRTY is the stem from which 'thirties' and 'thirtieth' diverge at the sixth
			// character, 'y' against 'i'. The two-character lookahead cannot see that far, so this
			// method checks only its own literal.
			int _type = THIRTY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:181:10: ( 'thirty' | 'Thirty' | 'THIRTY' )
			int alt3 = 3;
			int LA3_0 = input.LA(1);
			if ((LA3_0 == MILLENNIUM))
			{
				alt3 = 1;
			}
			else if ((LA3_0 == LATER))
			{
				// Decision 151 reads the second character only after the first has equaled LATER.
				int LA3_2 = input.LA(2);
				if ((LA3_2 == LST))
				{
					alt3 = 2;
				}
				else if ((LA3_2 == HEMISPHERE))
				{
					alt3 = 3;
				}
				else 
				{
					NoViableAltException nvae_d3s2 =
						new NoViableAltException("", 151, 2, input, 2);
					throw nvae_d3s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d3s0 =
					new NoViableAltException("", 151, 0, input, 1);
				throw nvae_d3s0;
			}
			switch (alt3) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:181:14: 'thirty'
				{
				// Consumes exactly six characters. For the input 'thirtyfive', the remaining
				// 'five' stays unread after this rule.
				Match("thirty"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:181:25: 'Thirty'
				{
				Match("Thirty"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:181:36: 'THIRTY'
				{
				Match("THIRTY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THIRTY"

		// $ANTLR start "THOUSAND"
		[GrammarRule("THOUSAND")]
		private void mTHOUSAND()
		{
			// Decision 152. THOUSAND and THOUSANDS differ only in the trailing 's' of each literal
			// and in the decision number, so an edit to one rule's lookahead has a twin in the
			// other.
			int _type = THOUSAND;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:183:10: ( 'thousand' | 'Thousand' | 'THOUSAND' )
			int alt4 = 3;
			int LA4_0 = input.LA(1);
			if ((LA4_0 == MILLENNIUM))
			{
				alt4 = 1;
			}
			else if ((LA4_0 == LATER))
			{
				// These literals share their first two characters, spelling by spelling, with the
				// 'thirt' words, and the same LST and HEMISPHERE tests appear at the second
				// position.
				int LA4_2 = input.LA(2);
				if ((LA4_2 == LST))
				{
					alt4 = 2;
				}
				else if ((LA4_2 == HEMISPHERE))
				{
					alt4 = 3;
				}
				else 
				{
					NoViableAltException nvae_d4s2 =
						new NoViableAltException("", 152, 2, input, 2);
					throw nvae_d4s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d4s0 =
					new NoViableAltException("", 152, 0, input, 1);
				throw nvae_d4s0;
			}
			switch (alt4) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:183:14: 'thousand'
				{
				// On the input 'thousands' this consumes the first eight characters and leaves the
				// final 's' unread.
				Match("thousand"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:183:25: 'Thousand'
				{
				Match("Thousand"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:183:36: 'THOUSAND'
				{
				Match("THOUSAND"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THOUSAND"

		// $ANTLR start "THOUSANDS"
		[GrammarRule("THOUSANDS")]
		private void mTHOUSANDS()
		{
			// Decision 153, the nine-character plural.
			int _type = THOUSANDS;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:185:10: ( 'thousands' | 'Thousands' | 'THOUSANDS' )
			int alt5 = 3;
			int LA5_0 = input.LA(1);
			if ((LA5_0 == MILLENNIUM))
			{
				alt5 = 1;
			}
			else if ((LA5_0 == LATER))
			{
				int LA5_2 = input.LA(2);
				if ((LA5_2 == LST))
				{
					alt5 = 2;
				}
				else if ((LA5_2 == HEMISPHERE))
				{
					alt5 = 3;
				}
				else 
				{
					// Raised with lookahead depth 2 when the first character equaled LATER but the
					// second matched neither LST nor HEMISPHERE.
					NoViableAltException nvae_d5s2 =
						new NoViableAltException("", 153, 2, input, 2);
					throw nvae_d5s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d5s0 =
					new NoViableAltException("", 153, 0, input, 1);
				throw nvae_d5s0;
			}
			switch (alt5) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:185:14: 'thousands'
				{
				// Match consumes characters as they agree, so a mismatch at any of the nine throws
				// with the earlier ones already consumed and the token type unset.
				Match("thousands"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:185:25: 'Thousands'
				{
				Match("Thousands"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:185:36: 'THOUSANDS'
				{
				Match("THOUSANDS"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THOUSANDS"

		// $ANTLR start "THREE"
		[GrammarRule("THREE")]
		private void mTHREE()
		{
			// Decision 154, using the same MILLENNIUM, LATER, LST and HEMISPHERE tests as the
			// other 'th' words.
			int _type = THREE;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:187:10: ( 'three' | 'Three' | 'THREE' )
			int alt6 = 3;
			int LA6_0 = input.LA(1);
			if ((LA6_0 == MILLENNIUM))
			{
				alt6 = 1;
			}
			else if ((LA6_0 == LATER))
			{
				// Match('Three') runs only when LA(1) equals LATER and LA(2) equals LST;
				// Match('THREE') needs LATER and then HEMISPHERE.
				int LA6_2 = input.LA(2);
				if ((LA6_2 == LST))
				{
					alt6 = 2;
				}
				else if ((LA6_2 == HEMISPHERE))
				{
					alt6 = 3;
				}
				else 
				{
					NoViableAltException nvae_d6s2 =
						new NoViableAltException("", 154, 2, input, 2);
					throw nvae_d6s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d6s0 =
					new NoViableAltException("", 154, 0, input, 1);
				throw nvae_d6s0;
			}
			switch (alt6) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:187:14: 'three'
				{
				// Five characters are consumed on success.
				Match("three"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:187:25: 'Three'
				{
				Match("Three"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:187:36: 'THREE'
				{
				Match("THREE"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THREE"

		// $ANTLR start "THU"
		[GrammarRule("THU")]
		private void mTHU()
		{
			// Decision 155, the three-letter abbreviation. 'thursday' begins with the same three
			// characters, and this rule, once called, consumes just those three.
			int _type = THU;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:189:8: ( 'thu' | 'Thu' | 'THU' )
			int alt7 = 3;
			int LA7_0 = input.LA(1);
			if ((LA7_0 == MILLENNIUM))
			{
				alt7 = 1;
			}
			else if ((LA7_0 == LATER))
			{
				int LA7_2 = input.LA(2);
				if ((LA7_2 == LST))
				{
					alt7 = 2;
				}
				else if ((LA7_2 == HEMISPHERE))
				{
					alt7 = 3;
				}
				else 
				{
					NoViableAltException nvae_d7s2 =
						new NoViableAltException("", 155, 2, input, 2);
					throw nvae_d7s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d7s0 =
					new NoViableAltException("", 155, 0, input, 1);
				throw nvae_d7s0;
			}
			switch (alt7) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:189:12: 'thu'
				{
				// Consumes three characters and requires no word boundary after them.
				Match("thu"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:189:20: 'Thu'
				{
				Match("Thu"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:189:28: 'THU'
				{
				Match("THU"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THU"

		// $ANTLR start "THURSDAY"
		[GrammarRule("THURSDAY")]
		private void mTHURSDAY()
		{
			// Decision 156. This is the full day name, sharing the 'thu' prefix with mTHU, so the
			// two rules have identical lookahead and only Match separates them.
			int _type = THURSDAY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:191:10: ( 'thursday' | 'Thursday' | 'THURSDAY' )
			int alt8 = 3;
			int LA8_0 = input.LA(1);
			if ((LA8_0 == MILLENNIUM))
			{
				alt8 = 1;
			}
			else if ((LA8_0 == LATER))
			{
				int LA8_2 = input.LA(2);
				if ((LA8_2 == LST))
				{
					alt8 = 2;
				}
				else if ((LA8_2 == HEMISPHERE))
				{
					alt8 = 3;
				}
				else 
				{
					NoViableAltException nvae_d8s2 =
						new NoViableAltException("", 156, 2, input, 2);
					throw nvae_d8s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d8s0 =
					new NoViableAltException("", 156, 0, input, 1);
				throw nvae_d8s0;
			}
			switch (alt8) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:191:14: 'thursday'
				{
				// If this branch is chosen for the input 'thur', Match consumes four characters
				// and fails at the fifth, where the input has ended before 's'.
				Match("thursday"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:191:25: 'Thursday'
				{
				Match("Thursday"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:191:36: 'THURSDAY'
				{
				Match("THURSDAY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "THURSDAY"

		// $ANTLR start "TILL"
		[GrammarRule("TILL")]
		private void mTILL()
		{
			// Decision 157. Unlike the 'th' rules above, the second-position tests here are MAR
			// and HUNDRED, while the first-position tests are still MILLENNIUM and LATER.
			int _type = TILL;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:193:10: ( 'till' | 'Till' | 'TILL' )
			int alt9 = 3;
			int LA9_0 = input.LA(1);
			if ((LA9_0 == MILLENNIUM))
			{
				alt9 = 1;
			}
			else if ((LA9_0 == LATER))
			{
				int LA9_2 = input.LA(2);
				// MAR selects 'Till' and HUNDRED selects 'TILL'; mWINTER tests the same pair at
				// the second position.
				if ((LA9_2 == MAR))
				{
					alt9 = 2;
				}
				else if ((LA9_2 == HUNDRED))
				{
					alt9 = 3;
				}
				else 
				{
					NoViableAltException nvae_d9s2 =
						new NoViableAltException("", 157, 2, input, 2);
					throw nvae_d9s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d9s0 =
					new NoViableAltException("", 157, 0, input, 1);
				throw nvae_d9s0;
			}
			switch (alt9) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:193:14: 'till'
				{
				// Four characters. Nothing here rejects a following letter, so the input 'tilled'
				// leaves 'ed' unread after this rule.
				Match("till"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:193:21: 'Till'
				{
				Match("Till"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:193:28: 'TILL'
				{
				Match("TILL"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TILL"

		// $ANTLR start "TO"
		[GrammarRule("TO")]
		private void mTO()
		{
			// Decision 158. This two-character literal is the shortest in this file and the prefix
			// of both 'toward' and 'towards'.
			int _type = TO;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:196:8: ( 'to' | 'To' | 'TO' )
			int alt10 = 3;
			int LA10_0 = input.LA(1);
			if ((LA10_0 == MILLENNIUM))
			{
				alt10 = 1;
			}
			else if ((LA10_0 == LATER))
			{
				int LA10_2 = input.LA(2);
				// MIL selects 'To' and JULY selects 'TO'; mTOWARD and mTOWARDS test the same pair.
				if ((LA10_2 == MIL))
				{
					alt10 = 2;
				}
				else if ((LA10_2 == JULY))
				{
					alt10 = 3;
				}
				else 
				{
					NoViableAltException nvae_d10s2 =
						new NoViableAltException("", 158, 2, input, 2);
					throw nvae_d10s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d10s0 =
					new NoViableAltException("", 158, 0, input, 1);
				throw nvae_d10s0;
			}
			switch (alt10) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:196:11: 'to'
				{
				// For the input 'towards', this consumes only the first two characters and leaves
				// the other five for the next token.
				Match("to"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:196:17: 'To'
				{
				Match("To"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:196:23: 'TO'
				{
				Match("TO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TO"

		// $ANTLR start "TOWARD"
		[GrammarRule("TOWARD")]
		private void mTOWARD()
		{
			// Decision 159. The literal has six characters, and the lookahead is identical to that
			// of mTO and mTOWARDS.
			int _type = TOWARD;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:198:10: ( 'toward' | 'Toward' | 'TOWARD' )
			int alt11 = 3;
			int LA11_0 = input.LA(1);
			if ((LA11_0 == MILLENNIUM))
			{
				alt11 = 1;
			}
			else if ((LA11_0 == LATER))
			{
				int LA11_2 = input.LA(2);
				if ((LA11_2 == MIL))
				{
					alt11 = 2;
				}
				else if ((LA11_2 == JULY))
				{
					alt11 = 3;
				}
				else 
				{
					NoViableAltException nvae_d11s2 =
						new NoViableAltException("", 159, 2, input, 2);
					throw nvae_d11s2;
				}
			}
			else 
			{
				// Depth-1 failure when the first character equals neither MILLENNIUM nor LATER.
				NoViableAltException nvae_d11s0 =
					new NoViableAltException("", 159, 0, input, 1);
				throw nvae_d11s0;
			}
			switch (alt11) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:198:14: 'toward'
				{
				// The input 'towards' matched here consumes six characters and leaves the 's'.
				Match("toward"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:198:25: 'Toward'
				{
				Match("Toward"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:198:36: 'TOWARD'
				{
				Match("TOWARD"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TOWARD"

		// $ANTLR start "TOWARDS"
		[GrammarRule("TOWARDS")]
		private void mTOWARDS()
		{
			// Decision 160, the seven-character plural and the longest of the three 'to' words.
			int _type = TOWARDS;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:200:10: ( 'towards' | 'Towards' | 'TOWARDS' )
			int alt12 = 3;
			int LA12_0 = input.LA(1);
			if ((LA12_0 == MILLENNIUM))
			{
				alt12 = 1;
			}
			else if ((LA12_0 == LATER))
			{
				int LA12_2 = input.LA(2);
				if ((LA12_2 == MIL))
				{
					alt12 = 2;
				}
				else if ((LA12_2 == JULY))
				{
					alt12 = 3;
				}
				else 
				{
					NoViableAltException nvae_d12s2 =
						new NoViableAltException("", 160, 2, input, 2);
					throw nvae_d12s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d12s0 =
					new NoViableAltException("", 160, 0, input, 1);
				throw nvae_d12s0;
			}
			switch (alt12) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:200:14: 'towards'
				{
				// A failure inside Match can come at any of the seven characters, well beyond the
				// two that prediction peeked at.
				Match("towards"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:200:25: 'Towards'
				{
				Match("Towards"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:200:36: 'TOWARDS'
				{
				Match("TOWARDS"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TOWARDS"

		// $ANTLR start "TUE"
		[GrammarRule("TUE")]
		private void mTUE()
		{
			// Decision 161. The second-position tests switch to ML and LATTER, the same pair
			// mTUESDAY uses.
			int _type = TUE;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:202:8: ( 'tue' | 'Tue' | 'TUE' )
			int alt13 = 3;
			int LA13_0 = input.LA(1);
			if ((LA13_0 == MILLENNIUM))
			{
				alt13 = 1;
			}
			else if ((LA13_0 == LATER))
			{
				int LA13_2 = input.LA(2);
				// ML selects 'Tue' and LATTER selects 'TUE'; the same two constants are the
				// first-position tests of mUNTIL.
				if ((LA13_2 == ML))
				{
					alt13 = 2;
				}
				else if ((LA13_2 == LATTER))
				{
					alt13 = 3;
				}
				else 
				{
					NoViableAltException nvae_d13s2 =
						new NoViableAltException("", 161, 2, input, 2);
					throw nvae_d13s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d13s0 =
					new NoViableAltException("", 161, 0, input, 1);
				throw nvae_d13s0;
			}
			switch (alt13) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:202:12: 'tue'
				{
				// Three characters, the prefix of 'tuesday'.
				Match("tue"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:202:20: 'Tue'
				{
				Match("Tue"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:202:28: 'TUE'
				{
				Match("TUE"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TUE"

		// $ANTLR start "TUESDAY"
		[GrammarRule("TUESDAY")]
		private void mTUESDAY()
		{
			// Decision 162, with the same lookahead as mTUE.
			int _type = TUESDAY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:204:10: ( 'tuesday' | 'Tuesday' | 'TUESDAY' )
			int alt14 = 3;
			int LA14_0 = input.LA(1);
			if ((LA14_0 == MILLENNIUM))
			{
				alt14 = 1;
			}
			else if ((LA14_0 == LATER))
			{
				int LA14_2 = input.LA(2);
				if ((LA14_2 == ML))
				{
					alt14 = 2;
				}
				else if ((LA14_2 == LATTER))
				{
					alt14 = 3;
				}
				else 
				{
					NoViableAltException nvae_d14s2 =
						new NoViableAltException("", 162, 2, input, 2);
					throw nvae_d14s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d14s0 =
					new NoViableAltException("", 162, 0, input, 1);
				throw nvae_d14s0;
			}
			switch (alt14) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:204:14: 'tuesday'
				{
				// If this branch is chosen for the input 'tues', Match consumes four characters
				// and fails at the fifth, where the input has ended before 'd'.
				Match("tuesday"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:204:25: 'Tuesday'
				{
				Match("Tuesday"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:204:36: 'TUESDAY'
				{
				Match("TUESDAY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TUESDAY"

		// $ANTLR start "TWELFTH"
		[GrammarRule("TWELFTH")]
		private void mTWELFTH()
		{
			// Decision 163 opens the 'tw' words, whose second-position tests are MONDAY and
			// LEFT_PAREN.
			int _type = TWELFTH;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:206:10: ( 'twelfth' | 'Twelfth' | 'TWELFTH' )
			int alt15 = 3;
			int LA15_0 = input.LA(1);
			if ((LA15_0 == MILLENNIUM))
			{
				alt15 = 1;
			}
			else if ((LA15_0 == LATER))
			{
				// Only the LATER branch takes a second peek; the lowercase alternative is decided
				// from one character.
				int LA15_2 = input.LA(2);
				if ((LA15_2 == MONDAY))
				{
					alt15 = 2;
				}
				else if ((LA15_2 == LEFT_PAREN))
				{
					alt15 = 3;
				}
				else 
				{
					NoViableAltException nvae_d15s2 =
						new NoViableAltException("", 163, 2, input, 2);
					throw nvae_d15s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d15s0 =
					new NoViableAltException("", 163, 0, input, 1);
				throw nvae_d15s0;
			}
			switch (alt15) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:206:14: 'twelfth'
				{
				// Seven characters. 'twelfth' and 'twelve' share 'twel' and diverge at the fifth
				// character, which Match checks, not prediction.
				Match("twelfth"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:206:25: 'Twelfth'
				{
				Match("Twelfth"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:206:36: 'TWELFTH'
				{
				Match("TWELFTH"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWELFTH"

		// $ANTLR start "TWELVE"
		[GrammarRule("TWELVE")]
		private void mTWELVE()
		{
			// Decision 164, with the same lookahead tests as mTWELFTH.
			int _type = TWELVE;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:208:10: ( 'twelve' | 'Twelve' | 'TWELVE' )
			int alt16 = 3;
			int LA16_0 = input.LA(1);
			if ((LA16_0 == MILLENNIUM))
			{
				alt16 = 1;
			}
			else if ((LA16_0 == LATER))
			{
				int LA16_2 = input.LA(2);
				if ((LA16_2 == MONDAY))
				{
					alt16 = 2;
				}
				else if ((LA16_2 == LEFT_PAREN))
				{
					alt16 = 3;
				}
				else 
				{
					// An unexpected second character ends the rule here with no input consumed.
					NoViableAltException nvae_d16s2 =
						new NoViableAltException("", 164, 2, input, 2);
					throw nvae_d16s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d16s0 =
					new NoViableAltException("", 164, 0, input, 1);
				throw nvae_d16s0;
			}
			switch (alt16) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:208:14: 'twelve'
				{
				// Six characters consumed on success; Match('twelve') runs only when LA(1) equals
				// MILLENNIUM.
				Match("twelve"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:208:25: 'Twelve'
				{
				Match("Twelve"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:208:36: 'TWELVE'
				{
				Match("TWELVE"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWELVE"

		// $ANTLR start "TWENTIES"
		[GrammarRule("TWENTIES")]
		private void mTWENTIES()
		{
			// Decision 165. 'twenties', 'twentieth' and 'twenty' all begin with 'twent' and share
			// this lookahead, so only the full literal comparison separates them.
			int _type = TWENTIES;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:210:10: ( 'twenties' | 'Twenties' | 'TWENTIES' )
			int alt17 = 3;
			int LA17_0 = input.LA(1);
			if ((LA17_0 == MILLENNIUM))
			{
				alt17 = 1;
			}
			else if ((LA17_0 == LATER))
			{
				int LA17_2 = input.LA(2);
				if ((LA17_2 == MONDAY))
				{
					alt17 = 2;
				}
				else if ((LA17_2 == LEFT_PAREN))
				{
					alt17 = 3;
				}
				else 
				{
					NoViableAltException nvae_d17s2 =
						new NoViableAltException("", 165, 2, input, 2);
					throw nvae_d17s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d17s0 =
					new NoViableAltException("", 165, 0, input, 1);
				throw nvae_d17s0;
			}
			switch (alt17) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:210:14: 'twenties'
				{
				// Eight characters. On the input 'twenty', this branch fails at the sixth
				// character, 'y' against 'i'.
				Match("twenties"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:210:25: 'Twenties'
				{
				Match("Twenties"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:210:36: 'TWENTIES'
				{
				Match("TWENTIES"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWENTIES"

		// $ANTLR start "TWENTIETH"
		[GrammarRule("TWENTIETH")]
		private void mTWENTIETH()
		{
			// Decision 166. The nine-character literal departs from 'twenties' only at the eighth
			// character.
			int _type = TWENTIETH;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:212:10: ( 'twentieth' | 'Twentieth' | 'TWENTIETH' )
			int alt18 = 3;
			int LA18_0 = input.LA(1);
			if ((LA18_0 == MILLENNIUM))
			{
				alt18 = 1;
			}
			else if ((LA18_0 == LATER))
			{
				int LA18_2 = input.LA(2);
				if ((LA18_2 == MONDAY))
				{
					alt18 = 2;
				}
				else if ((LA18_2 == LEFT_PAREN))
				{
					alt18 = 3;
				}
				else 
				{
					NoViableAltException nvae_d18s2 =
						new NoViableAltException("", 166, 2, input, 2);
					throw nvae_d18s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d18s0 =
					new NoViableAltException("", 166, 0, input, 1);
				throw nvae_d18s0;
			}
			switch (alt18) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:212:14: 'twentieth'
				{
				// The token type is set only after all nine characters of 'twentieth' have
				// matched.
				Match("twentieth"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:212:25: 'Twentieth'
				{
				Match("Twentieth"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:212:36: 'TWENTIETH'
				{
				Match("TWENTIETH"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWENTIETH"

		// $ANTLR start "TWENTY"
		[GrammarRule("TWENTY")]
		private void mTWENTY()
		{
			// Decision 167, the six-character stem of the 'twent' words.
			int _type = TWENTY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:214:10: ( 'twenty' | 'Twenty' | 'TWENTY' )
			int alt19 = 3;
			int LA19_0 = input.LA(1);
			if ((LA19_0 == MILLENNIUM))
			{
				alt19 = 1;
			}
			else if ((LA19_0 == LATER))
			{
				int LA19_2 = input.LA(2);
				// MONDAY selects 'Twenty' and LEFT_PAREN selects 'TWENTY'.
				if ((LA19_2 == MONDAY))
				{
					alt19 = 2;
				}
				else if ((LA19_2 == LEFT_PAREN))
				{
					alt19 = 3;
				}
				else 
				{
					NoViableAltException nvae_d19s2 =
						new NoViableAltException("", 167, 2, input, 2);
					throw nvae_d19s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d19s0 =
					new NoViableAltException("", 167, 0, input, 1);
				throw nvae_d19s0;
			}
			switch (alt19) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:214:14: 'twenty'
				{
				// Consumes six characters, so the input 'twentyone' leaves 'one' unread.
				Match("twenty"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:214:25: 'Twenty'
				{
				Match("Twenty"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:214:36: 'TWENTY'
				{
				Match("TWENTY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWENTY"

		// $ANTLR start "TWO"
		[GrammarRule("TWO")]
		private void mTWO()
		{
			// Decision 168. The literal shares only 'tw' with the other 'tw' words, yet uses the
			// same two-character lookahead.
			int _type = TWO;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:216:8: ( 'two' | 'Two' | 'TWO' )
			int alt20 = 3;
			int LA20_0 = input.LA(1);
			if ((LA20_0 == MILLENNIUM))
			{
				alt20 = 1;
			}
			else if ((LA20_0 == LATER))
			{
				int LA20_2 = input.LA(2);
				if ((LA20_2 == MONDAY))
				{
					alt20 = 2;
				}
				else if ((LA20_2 == LEFT_PAREN))
				{
					alt20 = 3;
				}
				else 
				{
					NoViableAltException nvae_d20s2 =
						new NoViableAltException("", 168, 2, input, 2);
					throw nvae_d20s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d20s0 =
					new NoViableAltException("", 168, 0, input, 1);
				throw nvae_d20s0;
			}
			switch (alt20) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:216:12: 'two'
				{
				// If this branch is chosen for the input 'twelve', Match fails at the third
				// character, 'e' against 'o'.
				Match("two"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:216:20: 'Two'
				{
				Match("Two"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:216:28: 'TWO'
				{
				Match("TWO"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "TWO"

		// $ANTLR start "UNTIL"
		[GrammarRule("UNTIL")]
		private void mUNTIL()
		{
			// Decision 169. This is the first rule in this file whose first-position tests are ML
			// and LATTER rather than MILLENNIUM and LATER.
			int _type = UNTIL;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:219:10: ( 'until' | 'Until' | 'UNTIL' )
			int alt21 = 3;
			int LA21_0 = input.LA(1);
			if ((LA21_0 == ML))
			{
				alt21 = 1;
			}
			else if ((LA21_0 == LATTER))
			{
				int LA21_2 = input.LA(2);
				// MIDWINTER selects 'Until' and JUL selects 'UNTIL'.
				if ((LA21_2 == MIDWINTER))
				{
					alt21 = 2;
				}
				else if ((LA21_2 == JUL))
				{
					alt21 = 3;
				}
				else 
				{
					NoViableAltException nvae_d21s2 =
						new NoViableAltException("", 169, 2, input, 2);
					throw nvae_d21s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d21s0 =
					new NoViableAltException("", 169, 0, input, 1);
				throw nvae_d21s0;
			}
			switch (alt21) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:219:14: 'until'
				{
				// Five characters. No other rule here has a literal that begins with 'until' or
				// that 'until' begins with.
				Match("until"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:219:22: 'Until'
				{
				Match("Until"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:219:29: 'UNTIL'
				{
				Match("UNTIL"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "UNTIL"

		// $ANTLR start "VERY"
		[GrammarRule("VERY")]
		private void mVERY()
		{
			// Decision 170, with MON and LEAST as first-position tests and LETTER_Q and FRIDAY as
			// second-position tests.
			int _type = VERY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:221:10: ( 'very' | 'Very' | 'VERY' )
			int alt22 = 3;
			int LA22_0 = input.LA(1);
			if ((LA22_0 == MON))
			{
				alt22 = 1;
			}
			else if ((LA22_0 == LEAST))
			{
				int LA22_2 = input.LA(2);
				if ((LA22_2 == LETTER_Q))
				{
					alt22 = 2;
				}
				else if ((LA22_2 == FRIDAY))
				{
					alt22 = 3;
				}
				else 
				{
					// Depth-2 failure after LA(1) equaled LEAST.
					NoViableAltException nvae_d22s2 =
						new NoViableAltException("", 170, 2, input, 2);
					throw nvae_d22s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d22s0 =
					new NoViableAltException("", 170, 0, input, 1);
				throw nvae_d22s0;
			}
			switch (alt22) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:221:14: 'very'
				{
				// Only the three listed spellings are accepted; forms such as 'vERY' or 'VeRY'
				// fail either in prediction or in Match.
				Match("very"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:221:24: 'Very'
				{
				Match("Very"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:221:34: 'VERY'
				{
				Match("VERY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "VERY"

		// $ANTLR start "WED"
		[GrammarRule("WED")]
		private void mWED()
		{
			// Decision 171. The first-position tests, MONDAY and LEFT_PAREN, are the pair the 'tw'
			// words test second; the second-position pair matches mVERY and mYEAR.
			int _type = WED;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:223:8: ( 'wed' | 'Wed' | 'WED' )
			int alt23 = 3;
			int LA23_0 = input.LA(1);
			if ((LA23_0 == MONDAY))
			{
				alt23 = 1;
			}
			else if ((LA23_0 == LEFT_PAREN))
			{
				// Match('Wed') runs only when LA(1) equals LEFT_PAREN and LA(2) equals LETTER_Q.
				int LA23_2 = input.LA(2);
				if ((LA23_2 == LETTER_Q))
				{
					alt23 = 2;
				}
				else if ((LA23_2 == FRIDAY))
				{
					alt23 = 3;
				}
				else 
				{
					NoViableAltException nvae_d23s2 =
						new NoViableAltException("", 171, 2, input, 2);
					throw nvae_d23s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d23s0 =
					new NoViableAltException("", 171, 0, input, 1);
				throw nvae_d23s0;
			}
			switch (alt23) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:223:12: 'wed'
				{
				// Three characters, the prefix of 'wednesday'; this rule consumes just those
				// three.
				Match("wed"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:223:20: 'Wed'
				{
				Match("Wed"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:223:28: 'WED'
				{
				Match("WED"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "WED"

		// $ANTLR start "WEDNESDAY"
		[GrammarRule("WEDNESDAY")]
		private void mWEDNESDAY()
		{
			// Decision 172, with the same lookahead as mWED.
			int _type = WEDNESDAY;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:225:10: ( 'wednesday' | 'Wednesday' | 'WEDNESDAY' )
			int alt24 = 3;
			int LA24_0 = input.LA(1);
			if ((LA24_0 == MONDAY))
			{
				alt24 = 1;
			}
			else if ((LA24_0 == LEFT_PAREN))
			{
				int LA24_2 = input.LA(2);
				if ((LA24_2 == LETTER_Q))
				{
					alt24 = 2;
				}
				else if ((LA24_2 == FRIDAY))
				{
					alt24 = 3;
				}
				else 
				{
					NoViableAltException nvae_d24s2 =
						new NoViableAltException("", 172, 2, input, 2);
					throw nvae_d24s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d24s0 =
					new NoViableAltException("", 172, 0, input, 1);
				throw nvae_d24s0;
			}
			switch (alt24) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:225:14: 'wednesday'
				{
				// Match consumes characters as they agree, so a mismatch at the sixth of the nine
				// throws with five already consumed.
				Match("wednesday"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:225:25: 'Wednesday'
				{
				Match("Wednesday"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:225:36: 'WEDNESDAY'
				{
				Match("WEDNESDAY"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "WEDNESDAY"

		// $ANTLR start "WINTER"
		[GrammarRule("WINTER")]
		private void mWINTER()
		{
			// Decision 173. The first-position tests are those of mWED, but the second-position
			// pair, MAR and HUNDRED, is shared with mTILL.
			int _type = WINTER;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:227:10: ( 'winter' | 'Winter' | 'WINTER' )
			int alt25 = 3;
			int LA25_0 = input.LA(1);
			if ((LA25_0 == MONDAY))
			{
				alt25 = 1;
			}
			else if ((LA25_0 == LEFT_PAREN))
			{
				int LA25_2 = input.LA(2);
				if ((LA25_2 == MAR))
				{
					alt25 = 2;
				}
				else if ((LA25_2 == HUNDRED))
				{
					alt25 = 3;
				}
				else 
				{
					NoViableAltException nvae_d25s2 =
						new NoViableAltException("", 173, 2, input, 2);
					throw nvae_d25s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d25s0 =
					new NoViableAltException("", 173, 0, input, 1);
				throw nvae_d25s0;
			}
			switch (alt25) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:227:14: 'winter'
				{
				// Six characters consumed on success.
				Match("winter"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:227:25: 'Winter'
				{
				Match("Winter"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:227:36: 'WINTER'
				{
				Match("WINTER"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "WINTER"

		// $ANTLR start "YEAR"
		[GrammarRule("YEAR")]
		private void mYEAR()
		{
			// Decision 174, with NEAR and LETTER_B as first-position tests and LETTER_Q and FRIDAY
			// as second-position tests.
			int _type = YEAR;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:229:8: ( 'year' | 'Year' | 'YEAR' )
			int alt26 = 3;
			int LA26_0 = input.LA(1);
			if ((LA26_0 == NEAR))
			{
				alt26 = 1;
			}
			else if ((LA26_0 == LETTER_B))
			{
				// Only the branch taken when LA(1) equals LETTER_B needs the second character;
				// 'year' is decided from LA(1) alone.
				int LA26_2 = input.LA(2);
				if ((LA26_2 == LETTER_Q))
				{
					alt26 = 2;
				}
				else if ((LA26_2 == FRIDAY))
				{
					alt26 = 3;
				}
				else 
				{
					NoViableAltException nvae_d26s2 =
						new NoViableAltException("", 174, 2, input, 2);
					throw nvae_d26s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d26s0 =
					new NoViableAltException("", 174, 0, input, 1);
				throw nvae_d26s0;
			}
			switch (alt26) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:229:12: 'year'
				{
				// Four characters. On the input 'years' this leaves the final 's' unread.
				Match("year"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:229:20: 'Year'
				{
				Match("Year"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:229:28: 'YEAR'
				{
				Match("YEAR"); 

				}
				break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "YEAR"

		// $ANTLR start "YEARS"
		[GrammarRule("YEARS")]
		private void mYEARS()
		{
			// Decision 175, the last here. The plural differs from mYEAR only in its literals and
			// decision number.
			int _type = YEARS;
			int _channel = DEFAULT_TOKEN_CHANNEL;
			// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:231:10: ( 'years' | 'Years' | 'YEARS' )
			int alt27 = 3;
			int LA27_0 = input.LA(1);
			if ((LA27_0 == NEAR))
			{
				alt27 = 1;
			}
			else if ((LA27_0 == LETTER_B))
			{
				int LA27_2 = input.LA(2);
				if ((LA27_2 == LETTER_Q))
				{
					alt27 = 2;
				}
				else if ((LA27_2 == FRIDAY))
				{
					alt27 = 3;
				}
				else 
				{
					NoViableAltException nvae_d27s2 =
						new NoViableAltException("", 175, 2, input, 2);
					throw nvae_d27s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d27s0 =
					new NoViableAltException("", 175, 0, input, 1);
				throw nvae_d27s0;
			}
			switch (alt27) 
			{
			case 1:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:231:14: 'years'
				{
				// Five characters. If this branch is chosen for the input 'year' at the end of the
				// input, Match fails at the fifth position.
				Match("years"); 

				}
				break;
			case 2:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:231:25: 'Years'
				{
				Match("Years"); 

				}
				break;
			case 3:
				// Util/DateParser/EnUsParser/Grammar/DateReferenceGrammarEnUs.g:231:36: 'YEARS'
				{
				Match("YEARS"); 

				}
				break;

			}
			// As in the other rules here, type and channel are written last, so they describe only
			// a completed match.
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "YEARS"

	}

} // namespace Sytato.DataTypes.Date
