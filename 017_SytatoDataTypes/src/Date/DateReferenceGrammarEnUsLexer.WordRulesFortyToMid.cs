/*
 * Recognizes English number, weekday, month and time words for the date lexer, with one private
 * rule method per word. Each method accepts exactly three spellings of its word: all lower case,
 * capitalized, and all upper case. It peeks at the first character, and for an upper-case first
 * letter also at the second, to choose which spelling to try. It then calls Match on that literal
 * to consume it and afterwards writes the rule's token type and the default channel into the
 * lexer's shared state. A first or second character that fits no spelling raises
 * NoViableAltException before anything is consumed, while a mismatch later in the literal is
 * reported by Match.
 */
#region Using directives

using System;
using System.Linq;

using Antlr.Runtime;

using BPT = Sytato.DataTypes.Bible.BibleParsingTokens;

#endregion

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
	{
		// $ANTLR start "FORTY"
		[GrammarRule("FORTY")]
		private void mFORTY()
		{
			// The try has an empty finally and no catch, so any exception from the lookahead
			// checks or from Match reaches whoever invoked the rule unchanged.
			try {
				// The FORTY token constant is captured here, but it only reaches the shared state
				// at the end, after Match has returned.
				int _type = FORTY;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:109:7: ( 'forty' | 'Forty' | 'FORTY' )
				int alt53 = 3;
				// LA(1) peeks at the next character without consuming it, so the input stays at
				// the start of the word while the spelling is chosen. At end of input it yields a
				// value equal to neither letter and falls to the final else.
				int LA53_0 = input.LA(1);

				// A lower-case 'f' can only begin 'forty', so alternative 1 is chosen without
				// looking further. The rest is left to Match, so 'fORTY' picks this branch and
				// then fails at its second character.
				if ( (LA53_0 == 'f') ) {
					alt53 = 1;
				}
				else if ( (LA53_0 == 'F') ) {
					// An upper-case 'F' starts both 'Forty' and 'FORTY', so the second character
					// decides. For 'Forty' LA(2) is 'o', giving alternative 2; for 'FORTY' it is
					// 'O', giving alternative 3.
					int LA53_2 = input.LA(2);

					if ( (LA53_2 == 'o') ) {
						alt53 = 2;
					}
					else if ( (LA53_2 == 'O') ) {
						alt53 = 3;
					}
					else {
						// Reached when the first letter is 'F' but the second is neither 'o' nor
						// 'O', for example 'Fx'. Decision 53 and state 2 identify this spot, and
						// the last argument matches the lookahead depth just read.
						var nvae_2 = new NoViableAltException("", 53, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					// Any first character other than 'f' or 'F' lands here, so the rule rejects
					// the input before consuming anything. The last argument 1 reflects that only
					// LA(1) was examined.
					var nvae_0 = new NoViableAltException("", 53, 0, input, 1);

					throw nvae_0;
				}

				// Only one or two characters were checked above, so the chosen literal is matched
				// in full here. For example, 'FoRTY' picks alternative 2 and then fails inside
				// Match("Forty") at the 'R'.
				switch (alt53) {
					case 1:
						// DateReferenceGrammarEnUs.g:109:9: 'forty'
						Match("forty"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:109:19: 'Forty'
						Match("Forty"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:109:29: 'FORTY'
						Match("FORTY"); 

						break;
				}
				// The type and channel are published through the shared lexer state, which the
				// ANTLR lexer uses to build the emitted token. DEFAULT_TOKEN_CHANNEL keeps the
				// token on the channel a parser reads.
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FORTY"

		// $ANTLR start "FOUR"
		[GrammarRule("FOUR")]
		private void mFOUR()
		{
			try {
				// Tagged with FOUR; the lookahead below is the same two-step case check as for
				// FORTY, with 'o' or 'O' as the deciding second letter.
				int _type = FOUR;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:110:6: ( 'four' | 'Four' | 'FOUR' )
				int alt54 = 3;
				int LA54_0 = input.LA(1);

				// Committing on 'f' alone means input 'fourteen' would be consumed here as just
				// 'four', leaving 'teen' in the input; this method never compares against the
				// longer four-words.
				if ( (LA54_0 == 'f') ) {
					alt54 = 1;
				}
				else if ( (LA54_0 == 'F') ) {
					int LA54_2 = input.LA(2);

					if ( (LA54_2 == 'o') ) {
						alt54 = 2;
					}
					else if ( (LA54_2 == 'O') ) {
						alt54 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 54, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 54, 0, input, 1);

					throw nvae_0;
				}

				// For 'FOur', LA(2) is 'O', so alternative 3 is chosen, and Match("FOUR") then
				// fails at the lower-case 'u'.
				switch (alt54) {
					case 1:
						// DateReferenceGrammarEnUs.g:110:8: 'four'
						Match("four"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:110:17: 'Four'
						Match("Four"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:110:26: 'FOUR'
						Match("FOUR"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FOUR"

		// $ANTLR start "FOURTEEN"
		[GrammarRule("FOURTEEN")]
		private void mFOURTEEN()
		{
			try {
				// Tagged with FOURTEEN; its literals share their first four characters with FOUR,
				// FOURTH and FOURTIETH, but only the casing is decided here.
				int _type = FOURTEEN;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:111:11: ( 'fourteen' | 'Fourteen' | 'FOURTEEN' )
				int alt55 = 3;
				int LA55_0 = input.LA(1);

				if ( (LA55_0 == 'f') ) {
					alt55 = 1;
				}
				else if ( (LA55_0 == 'F') ) {
					int LA55_2 = input.LA(2);

					if ( (LA55_2 == 'o') ) {
						alt55 = 2;
					}
					else if ( (LA55_2 == 'O') ) {
						alt55 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 55, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 55, 0, input, 1);

					throw nvae_0;
				}

				// For 'Fourteen', LA(2) is 'o', giving alternative 2, and all eight characters are
				// consumed by Match. A mixed form such as 'FourTeen' fails inside Match at the
				// upper-case 'T'.
				switch (alt55) {
					case 1:
						// DateReferenceGrammarEnUs.g:111:13: 'fourteen'
						Match("fourteen"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:111:26: 'Fourteen'
						Match("Fourteen"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:111:39: 'FOURTEEN'
						Match("FOURTEEN"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FOURTEEN"

		// $ANTLR start "FOURTEENTH"
		[GrammarRule("FOURTEENTH")]
		private void mFOURTEENTH()
		{
			try {
				// Tagged with FOURTEENTH; each literal is the FOURTEEN literal of the same casing
				// followed by 'th' or 'TH'.
				int _type = FOURTEENTH;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:112:13: ( 'fourteenth' | 'Fourteenth' | 'FOURTEENTH' )
				int alt56 = 3;
				int LA56_0 = input.LA(1);

				if ( (LA56_0 == 'f') ) {
					alt56 = 1;
				}
				else if ( (LA56_0 == 'F') ) {
					// For 'FOURTEENTH', LA(1) is 'F' and LA(2) is 'O', so alternative 3 is chosen
					// before Match checks the remaining eight characters.
					int LA56_2 = input.LA(2);

					if ( (LA56_2 == 'o') ) {
						alt56 = 2;
					}
					else if ( (LA56_2 == 'O') ) {
						alt56 = 3;
					}
					else {
						// Input such as 'F4' fails here with decision 56, state 2, before any
						// character is consumed.
						var nvae_2 = new NoViableAltException("", 56, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 56, 0, input, 1);

					throw nvae_0;
				}

				switch (alt56) {
					case 1:
						// DateReferenceGrammarEnUs.g:112:15: 'fourteenth'
						Match("fourteenth"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:112:30: 'Fourteenth'
						Match("Fourteenth"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:112:45: 'FOURTEENTH'
						Match("FOURTEENTH"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FOURTEENTH"

		// $ANTLR start "FOURTH"
		[GrammarRule("FOURTH")]
		private void mFOURTH()
		{
			try {
				// Tagged with FOURTH; the same three-casing choice applies, keyed on 'f', or on
				// 'F' followed by 'o' or 'O'.
				int _type = FOURTH;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:113:9: ( 'fourth' | 'Fourth' | 'FOURTH' )
				int alt57 = 3;
				int LA57_0 = input.LA(1);

				if ( (LA57_0 == 'f') ) {
					alt57 = 1;
				}
				else if ( (LA57_0 == 'F') ) {
					int LA57_2 = input.LA(2);

					if ( (LA57_2 == 'o') ) {
						alt57 = 2;
					}
					else if ( (LA57_2 == 'O') ) {
						alt57 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 57, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 57, 0, input, 1);

					throw nvae_0;
				}

				// Exactly six characters are consumed. For input 'fourths' the trailing 's' is
				// left unread, since nothing here looks past the literal.
				switch (alt57) {
					case 1:
						// DateReferenceGrammarEnUs.g:113:11: 'fourth'
						Match("fourth"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:113:22: 'Fourth'
						Match("Fourth"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:113:33: 'FOURTH'
						Match("FOURTH"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FOURTH"

		// $ANTLR start "FOURTIETH"
		[GrammarRule("FOURTIETH")]
		private void mFOURTIETH()
		{
			try {
				// Tagged with FOURTIETH; the literals are nine characters and keep the spelling
				// 'fourtieth' exactly as written.
				int _type = FOURTIETH;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:114:11: ( 'fourtieth' | 'Fourtieth' | 'FOURTIETH' )
				int alt58 = 3;
				int LA58_0 = input.LA(1);

				if ( (LA58_0 == 'f') ) {
					alt58 = 1;
				}
				else if ( (LA58_0 == 'F') ) {
					int LA58_2 = input.LA(2);

					if ( (LA58_2 == 'o') ) {
						alt58 = 2;
					}
					else if ( (LA58_2 == 'O') ) {
						alt58 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 58, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 58, 0, input, 1);

					throw nvae_0;
				}

				// 'Fourtieth' gives LA(2) 'o' and alternative 2. 'FOURtieth' gives LA(2) 'O' and
				// alternative 3, then fails inside Match("FOURTIETH") at the lower-case 't'.
				switch (alt58) {
					case 1:
						// DateReferenceGrammarEnUs.g:114:13: 'fourtieth'
						Match("fourtieth"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:114:26: 'Fourtieth'
						Match("Fourtieth"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:114:39: 'FOURTIETH'
						Match("FOURTIETH"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FOURTIETH"

		// $ANTLR start "FRI"
		[GrammarRule("FRI")]
		private void mFRI()
		{
			try {
				// Tagged with FRI; after an upper-case 'F' the deciding second letter here is 'r'
				// or 'R', unlike the four-words above.
				int _type = FRI;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:115:5: ( 'fri' | 'Fri' | 'FRI' )
				int alt59 = 3;
				int LA59_0 = input.LA(1);

				if ( (LA59_0 == 'f') ) {
					alt59 = 1;
				}
				else if ( (LA59_0 == 'F') ) {
					int LA59_2 = input.LA(2);

					// For 'Fri', LA(2) is 'r', giving alternative 2; for 'FRI', it is 'R', giving
					// alternative 3.
					if ( (LA59_2 == 'r') ) {
						alt59 = 2;
					}
					else if ( (LA59_2 == 'R') ) {
						alt59 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 59, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 59, 0, input, 1);

					throw nvae_0;
				}

				// Only three characters are consumed, so given 'friday' this rule alone would
				// leave 'day' unread.
				switch (alt59) {
					case 1:
						// DateReferenceGrammarEnUs.g:115:7: 'fri'
						Match("fri"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:115:17: 'Fri'
						Match("Fri"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:115:27: 'FRI'
						Match("FRI"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FRI"

		// $ANTLR start "FRIDAY"
		[GrammarRule("FRIDAY")]
		private void mFRIDAY()
		{
			try {
				// Tagged with FRIDAY; its literals extend the FRI literals of the same casing by
				// 'day' or 'DAY'.
				int _type = FRIDAY;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:116:8: ( 'friday' | 'Friday' | 'FRIDAY' )
				int alt60 = 3;
				int LA60_0 = input.LA(1);

				if ( (LA60_0 == 'f') ) {
					alt60 = 1;
				}
				else if ( (LA60_0 == 'F') ) {
					int LA60_2 = input.LA(2);

					if ( (LA60_2 == 'r') ) {
						alt60 = 2;
					}
					else if ( (LA60_2 == 'R') ) {
						alt60 = 3;
					}
					else {
						// Input like 'Fo' fails here, because after an upper-case 'F' only 'r' or
						// 'R' is accepted.
						var nvae_2 = new NoViableAltException("", 60, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 60, 0, input, 1);

					throw nvae_0;
				}

				switch (alt60) {
					case 1:
						// DateReferenceGrammarEnUs.g:116:10: 'friday'
						Match("friday"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:116:21: 'Friday'
						Match("Friday"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:116:32: 'FRIDAY'
						Match("FRIDAY"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FRIDAY"

		// $ANTLR start "FROM"
		[GrammarRule("FROM")]
		private void mFROM()
		{
			try {
				// Tagged with FROM; it shares the 'fr', 'Fr' and 'FR' starts with FRI and FRIDAY,
				// so the second-letter test alone cannot tell these words apart.
				int _type = FROM;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:117:6: ( 'from' | 'From' | 'FROM' )
				int alt61 = 3;
				int LA61_0 = input.LA(1);

				if ( (LA61_0 == 'f') ) {
					alt61 = 1;
				}
				else if ( (LA61_0 == 'F') ) {
					int LA61_2 = input.LA(2);

					if ( (LA61_2 == 'r') ) {
						alt61 = 2;
					}
					else if ( (LA61_2 == 'R') ) {
						alt61 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 61, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 61, 0, input, 1);

					throw nvae_0;
				}

				// Given 'Fri', this rule still picks alternative 2 from LA(2) 'r' and only fails
				// inside Match("From") at the 'i'.
				switch (alt61) {
					case 1:
						// DateReferenceGrammarEnUs.g:117:8: 'from'
						Match("from"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:117:18: 'From'
						Match("From"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:117:28: 'FROM'
						Match("FROM"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "FROM"

		// $ANTLR start "HALF"
		[GrammarRule("HALF")]
		private void mHALF()
		{
			try {
				// Tagged with HALF; the deciding letters here are 'h' or 'H', and then 'a' or 'A'.
				int _type = HALF;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:118:6: ( 'half' | 'Half' | 'HALF' )
				int alt62 = 3;
				int LA62_0 = input.LA(1);

				if ( (LA62_0 == 'h') ) {
					alt62 = 1;
				}
				else if ( (LA62_0 == 'H') ) {
					int LA62_2 = input.LA(2);

					if ( (LA62_2 == 'a') ) {
						alt62 = 2;
					}
					else if ( (LA62_2 == 'A') ) {
						alt62 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 62, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					// Any first character other than 'h' or 'H', such as 'f', raises
					// NoViableAltException for decision 62 with lookahead depth 1.
					var nvae_0 = new NoViableAltException("", 62, 0, input, 1);

					throw nvae_0;
				}

				switch (alt62) {
					case 1:
						// DateReferenceGrammarEnUs.g:118:8: 'half'
						Match("half"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:118:18: 'Half'
						Match("Half"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:118:28: 'HALF'
						Match("HALF"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "HALF"

		// $ANTLR start "HEMISPHERE"
		[GrammarRule("HEMISPHERE")]
		private void mHEMISPHERE()
		{
			try {
				// Tagged with HEMISPHERE; the literals are ten characters, with 'e' or 'E' as the
				// second letter.
				int _type = HEMISPHERE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:123:12: ( 'hemisphere' | 'Hemisphere' | 'HEMISPHERE' )
				int alt63 = 3;
				int LA63_0 = input.LA(1);

				if ( (LA63_0 == 'h') ) {
					alt63 = 1;
				}
				else if ( (LA63_0 == 'H') ) {
					int LA63_2 = input.LA(2);

					if ( (LA63_2 == 'e') ) {
						alt63 = 2;
					}
					else if ( (LA63_2 == 'E') ) {
						alt63 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 63, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 63, 0, input, 1);

					throw nvae_0;
				}

				// For 'Hemisphere', LA(2) 'e' picks alternative 2. For 'HEmisphere', LA(2) 'E'
				// picks alternative 3, and Match("HEMISPHERE") fails at the lower-case 'm'.
				switch (alt63) {
					case 1:
						// DateReferenceGrammarEnUs.g:123:14: 'hemisphere'
						Match("hemisphere"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:123:29: 'Hemisphere'
						Match("Hemisphere"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:123:44: 'HEMISPHERE'
						Match("HEMISPHERE"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "HEMISPHERE"

		// $ANTLR start "HUNDRED"
		[GrammarRule("HUNDRED")]
		private void mHUNDRED()
		{
			try {
				// Tagged with HUNDRED; the second letter is 'u' or 'U' after an upper-case 'H'.
				int _type = HUNDRED;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:124:8: ( 'hundred' | 'Hundred' | 'HUNDRED' )
				int alt64 = 3;
				int LA64_0 = input.LA(1);

				if ( (LA64_0 == 'h') ) {
					alt64 = 1;
				}
				else if ( (LA64_0 == 'H') ) {
					int LA64_2 = input.LA(2);

					if ( (LA64_2 == 'u') ) {
						alt64 = 2;
					}
					else if ( (LA64_2 == 'U') ) {
						alt64 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 64, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 64, 0, input, 1);

					throw nvae_0;
				}

				// Seven characters are consumed, so on 'hundreds' this rule leaves the final 's'
				// unread; HUNDREDS is a separate rule.
				switch (alt64) {
					case 1:
						// DateReferenceGrammarEnUs.g:124:10: 'hundred'
						Match("hundred"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:124:22: 'Hundred'
						Match("Hundred"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:124:34: 'HUNDRED'
						Match("HUNDRED"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "HUNDRED"

		// $ANTLR start "HUNDREDS"
		[GrammarRule("HUNDREDS")]
		private void mHUNDREDS()
		{
			try {
				// Tagged with HUNDREDS; each literal is the HUNDRED literal of the same casing
				// plus 's' or 'S'.
				int _type = HUNDREDS;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:125:9: ( 'hundreds' | 'Hundreds' | 'HUNDREDS' )
				int alt65 = 3;
				int LA65_0 = input.LA(1);

				if ( (LA65_0 == 'h') ) {
					alt65 = 1;
				}
				else if ( (LA65_0 == 'H') ) {
					int LA65_2 = input.LA(2);

					if ( (LA65_2 == 'u') ) {
						alt65 = 2;
					}
					else if ( (LA65_2 == 'U') ) {
						alt65 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 65, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 65, 0, input, 1);

					throw nvae_0;
				}

				// 'HUNDREDs' picks alternative 3 and fails in Match at the final lower-case 's',
				// since each spelling must keep one casing throughout.
				switch (alt65) {
					case 1:
						// DateReferenceGrammarEnUs.g:125:11: 'hundreds'
						Match("hundreds"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:125:24: 'Hundreds'
						Match("Hundreds"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:125:37: 'HUNDREDS'
						Match("HUNDREDS"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "HUNDREDS"

		// $ANTLR start "IN"
		[GrammarRule("IN")]
		private void mIN()
		{
			try {
				// Tagged with IN; this is the shortest rule here, with two characters per literal.
				int _type = IN;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:126:4: ( 'in' | 'In' | 'IN' )
				int alt66 = 3;
				int LA66_0 = input.LA(1);

				if ( (LA66_0 == 'i') ) {
					alt66 = 1;
				}
				else if ( (LA66_0 == 'I') ) {
					int LA66_2 = input.LA(2);

					// After an upper-case 'I', the second letter checked here is also the last
					// one, and Match reads it again when consuming the literal.
					if ( (LA66_2 == 'n') ) {
						alt66 = 2;
					}
					else if ( (LA66_2 == 'N') ) {
						alt66 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 66, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 66, 0, input, 1);

					throw nvae_0;
				}

				// 'iN' picks alternative 1 from the lower-case 'i' and then fails in Match("in")
				// at the 'N'; 'In' and 'IN' succeed.
				switch (alt66) {
					case 1:
						// DateReferenceGrammarEnUs.g:126:6: 'in'
						Match("in"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:126:15: 'In'
						Match("In"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:126:24: 'IN'
						Match("IN"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "IN"

		// $ANTLR start "JAN"
		[GrammarRule("JAN")]
		private void mJAN()
		{
			try {
				// Tagged with JAN; the word starts with 'j' or 'J', followed by 'a' or 'A'.
				int _type = JAN;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:131:5: ( 'jan' | 'Jan' | 'JAN' )
				int alt67 = 3;
				int LA67_0 = input.LA(1);

				if ( (LA67_0 == 'j') ) {
					alt67 = 1;
				}
				else if ( (LA67_0 == 'J') ) {
					int LA67_2 = input.LA(2);

					if ( (LA67_2 == 'a') ) {
						alt67 = 2;
					}
					else if ( (LA67_2 == 'A') ) {
						alt67 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 67, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 67, 0, input, 1);

					throw nvae_0;
				}

				// Three characters are consumed; for 'january' the rule stops after 'jan' and
				// leaves 'uary' in the input.
				switch (alt67) {
					case 1:
						// DateReferenceGrammarEnUs.g:131:7: 'jan'
						Match("jan"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:131:17: 'Jan'
						Match("Jan"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:131:27: 'JAN'
						Match("JAN"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JAN"

		// $ANTLR start "JANUARY"
		[GrammarRule("JANUARY")]
		private void mJANUARY()
		{
			try {
				// Tagged with JANUARY; the literals are seven characters and begin with the JAN
				// literal of the same casing.
				int _type = JANUARY;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:132:8: ( 'january' | 'January' | 'JANUARY' )
				int alt68 = 3;
				int LA68_0 = input.LA(1);

				if ( (LA68_0 == 'j') ) {
					alt68 = 1;
				}
				else if ( (LA68_0 == 'J') ) {
					int LA68_2 = input.LA(2);

					if ( (LA68_2 == 'a') ) {
						alt68 = 2;
					}
					else if ( (LA68_2 == 'A') ) {
						alt68 = 3;
					}
					else {
						// Reached for input like 'Ju', which starts a different word; this rule
						// accepts only 'a' or 'A' after an upper-case 'J'.
						var nvae_2 = new NoViableAltException("", 68, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 68, 0, input, 1);

					throw nvae_0;
				}

				switch (alt68) {
					case 1:
						// DateReferenceGrammarEnUs.g:132:10: 'january'
						Match("january"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:132:22: 'January'
						Match("January"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:132:34: 'JANUARY'
						Match("JANUARY"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JANUARY"

		// $ANTLR start "JUL"
		[GrammarRule("JUL")]
		private void mJUL()
		{
			try {
				// Tagged with JUL; JUL and JUN share the 'Ju' and 'JU' starts, so the
				// second-letter test here accepts both and leaves the third letter to Match.
				int _type = JUL;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:133:5: ( 'jul' | 'Jul' | 'JUL' )
				int alt69 = 3;
				int LA69_0 = input.LA(1);

				if ( (LA69_0 == 'j') ) {
					alt69 = 1;
				}
				else if ( (LA69_0 == 'J') ) {
					int LA69_2 = input.LA(2);

					if ( (LA69_2 == 'u') ) {
						alt69 = 2;
					}
					else if ( (LA69_2 == 'U') ) {
						alt69 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 69, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 69, 0, input, 1);

					throw nvae_0;
				}

				// Given 'Jun', alternative 2 is chosen and Match("Jul") fails at the 'n'.
				switch (alt69) {
					case 1:
						// DateReferenceGrammarEnUs.g:133:7: 'jul'
						Match("jul"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:133:17: 'Jul'
						Match("Jul"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:133:27: 'JUL'
						Match("JUL"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JUL"

		// $ANTLR start "JULY"
		[GrammarRule("JULY")]
		private void mJULY()
		{
			try {
				// Tagged with JULY; the four-character literals extend JUL with 'y' or 'Y'.
				int _type = JULY;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:134:8: ( 'july' | 'July' | 'JULY' )
				int alt70 = 3;
				int LA70_0 = input.LA(1);

				if ( (LA70_0 == 'j') ) {
					alt70 = 1;
				}
				else if ( (LA70_0 == 'J') ) {
					int LA70_2 = input.LA(2);

					if ( (LA70_2 == 'u') ) {
						alt70 = 2;
					}
					else if ( (LA70_2 == 'U') ) {
						alt70 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 70, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 70, 0, input, 1);

					throw nvae_0;
				}

				// 'JULy' picks alternative 3 from LA(2) 'U' and fails in Match("JULY") at the
				// lower-case 'y'.
				switch (alt70) {
					case 1:
						// DateReferenceGrammarEnUs.g:134:10: 'july'
						Match("july"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:134:22: 'July'
						Match("July"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:134:34: 'JULY'
						Match("JULY"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JULY"

		// $ANTLR start "JUN"
		[GrammarRule("JUN")]
		private void mJUN()
		{
			try {
				// Tagged with JUN; it is decided exactly like JUL, so the difference only shows up
				// in Match at the third character.
				int _type = JUN;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:135:5: ( 'jun' | 'Jun' | 'JUN' )
				int alt71 = 3;
				int LA71_0 = input.LA(1);

				if ( (LA71_0 == 'j') ) {
					alt71 = 1;
				}
				else if ( (LA71_0 == 'J') ) {
					int LA71_2 = input.LA(2);

					if ( (LA71_2 == 'u') ) {
						alt71 = 2;
					}
					else if ( (LA71_2 == 'U') ) {
						alt71 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 71, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 71, 0, input, 1);

					throw nvae_0;
				}

				// 'jun' consumes three characters; on 'june' the 'e' remains unread by this rule.
				switch (alt71) {
					case 1:
						// DateReferenceGrammarEnUs.g:135:7: 'jun'
						Match("jun"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:135:17: 'Jun'
						Match("Jun"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:135:27: 'JUN'
						Match("JUN"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JUN"

		// $ANTLR start "JUNE"
		[GrammarRule("JUNE")]
		private void mJUNE()
		{
			try {
				// Tagged with JUNE; each of the three literals is four characters.
				int _type = JUNE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:136:8: ( 'june' | 'June' | 'JUNE' )
				int alt72 = 3;
				int LA72_0 = input.LA(1);

				if ( (LA72_0 == 'j') ) {
					alt72 = 1;
				}
				else if ( (LA72_0 == 'J') ) {
					int LA72_2 = input.LA(2);

					if ( (LA72_2 == 'u') ) {
						alt72 = 2;
					}
					else if ( (LA72_2 == 'U') ) {
						alt72 = 3;
					}
					else {
						// After an upper-case 'J', anything other than 'u' or 'U', for example
						// 'Ja', ends here with decision 72, state 2.
						var nvae_2 = new NoViableAltException("", 72, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 72, 0, input, 1);

					throw nvae_0;
				}

				switch (alt72) {
					case 1:
						// DateReferenceGrammarEnUs.g:136:10: 'june'
						Match("june"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:136:22: 'June'
						Match("June"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:136:34: 'JUNE'
						Match("JUNE"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "JUNE"

		// $ANTLR start "LAST"
		[GrammarRule("LAST")]
		private void mLAST()
		{
			try {
				// Tagged with LAST; the 'l' or 'L' start and the 'a' or 'A' second letter are
				// shared with LATE, LATER and LATTER.
				int _type = LAST;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:138:7: ( 'last' | 'Last' | 'LAST' )
				int alt73 = 3;
				int LA73_0 = input.LA(1);

				if ( (LA73_0 == 'l') ) {
					alt73 = 1;
				}
				else if ( (LA73_0 == 'L') ) {
					int LA73_2 = input.LA(2);

					if ( (LA73_2 == 'a') ) {
						alt73 = 2;
					}
					else if ( (LA73_2 == 'A') ) {
						alt73 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 73, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 73, 0, input, 1);

					throw nvae_0;
				}

				// 'Last' matches fully. 'Late' also reaches alternative 2 and then fails in
				// Match("Last") at its third character, 't' where 's' is expected.
				switch (alt73) {
					case 1:
						// DateReferenceGrammarEnUs.g:138:9: 'last'
						Match("last"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:138:19: 'Last'
						Match("Last"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:138:29: 'LAST'
						Match("LAST"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LAST"

		// $ANTLR start "LATE"
		[GrammarRule("LATE")]
		private void mLATE()
		{
			try {
				// Tagged with LATE; the literals are four characters.
				int _type = LATE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:139:6: ( 'late' | 'Late' | 'LATE' )
				int alt74 = 3;
				int LA74_0 = input.LA(1);

				if ( (LA74_0 == 'l') ) {
					alt74 = 1;
				}
				else if ( (LA74_0 == 'L') ) {
					int LA74_2 = input.LA(2);

					if ( (LA74_2 == 'a') ) {
						alt74 = 2;
					}
					else if ( (LA74_2 == 'A') ) {
						alt74 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 74, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 74, 0, input, 1);

					throw nvae_0;
				}

				// Match consumes exactly 'late', 'Late' or 'LATE', so on 'later' the 'r' is left
				// unread by this rule.
				switch (alt74) {
					case 1:
						// DateReferenceGrammarEnUs.g:139:8: 'late'
						Match("late"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:139:18: 'Late'
						Match("Late"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:139:28: 'LATE'
						Match("LATE"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LATE"

		// $ANTLR start "LATER"
		[GrammarRule("LATER")]
		private void mLATER()
		{
			try {
				// Tagged with LATER; each literal is the LATE literal of the same casing plus 'r'
				// or 'R'.
				int _type = LATER;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:140:7: ( 'later' | 'Later' | 'LATER' )
				int alt75 = 3;
				int LA75_0 = input.LA(1);

				if ( (LA75_0 == 'l') ) {
					alt75 = 1;
				}
				else if ( (LA75_0 == 'L') ) {
					int LA75_2 = input.LA(2);

					if ( (LA75_2 == 'a') ) {
						alt75 = 2;
					}
					else if ( (LA75_2 == 'A') ) {
						alt75 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 75, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 75, 0, input, 1);

					throw nvae_0;
				}

				// 'LATEr' picks alternative 3 and then fails in Match("LATER") at the final
				// lower-case 'r'.
				switch (alt75) {
					case 1:
						// DateReferenceGrammarEnUs.g:140:9: 'later'
						Match("later"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:140:19: 'Later'
						Match("Later"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:140:29: 'LATER'
						Match("LATER"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LATER"

		// $ANTLR start "LATTER"
		[GrammarRule("LATTER")]
		private void mLATTER()
		{
			try {
				// Tagged with LATTER; the literals are six characters and differ from LATER by the
				// doubled 't'.
				int _type = LATTER;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:141:8: ( 'latter' | 'Latter' | 'LATTER' )
				int alt76 = 3;
				int LA76_0 = input.LA(1);

				if ( (LA76_0 == 'l') ) {
					alt76 = 1;
				}
				else if ( (LA76_0 == 'L') ) {
					int LA76_2 = input.LA(2);

					if ( (LA76_2 == 'a') ) {
						alt76 = 2;
					}
					else if ( (LA76_2 == 'A') ) {
						alt76 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 76, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 76, 0, input, 1);

					throw nvae_0;
				}

				// 'Latter' picks alternative 2. Input 'Later' also picks it and then fails in
				// Match("Latter") at the fourth character, 'e' where 't' is expected.
				switch (alt76) {
					case 1:
						// DateReferenceGrammarEnUs.g:141:10: 'latter'
						Match("latter"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:141:22: 'Latter'
						Match("Latter"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:141:34: 'LATTER'
						Match("LATTER"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LATTER"

		// $ANTLR start "LEAST"
		[GrammarRule("LEAST")]
		private void mLEAST()
		{
			try {
				// Tagged with LEAST; the second letter is 'e' or 'E' after an upper-case 'L'.
				int _type = LEAST;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:142:7: ( 'least' | 'Least' | 'LEAST' )
				int alt77 = 3;
				int LA77_0 = input.LA(1);

				if ( (LA77_0 == 'l') ) {
					alt77 = 1;
				}
				else if ( (LA77_0 == 'L') ) {
					int LA77_2 = input.LA(2);

					if ( (LA77_2 == 'e') ) {
						alt77 = 2;
					}
					else if ( (LA77_2 == 'E') ) {
						alt77 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 77, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					// Any first character other than 'l' or 'L' raises NoViableAltException for
					// decision 77 with depth 1.
					var nvae_0 = new NoViableAltException("", 77, 0, input, 1);

					throw nvae_0;
				}

				switch (alt77) {
					case 1:
						// DateReferenceGrammarEnUs.g:142:9: 'least'
						Match("least"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:142:19: 'Least'
						Match("Least"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:142:29: 'LEAST'
						Match("LEAST"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LEAST"

		// $ANTLR start "LST"
		[GrammarRule("LST")]
		private void mLST()
		{
			try {
				// Tagged with LST; the literals are three characters, with 's' or 'S' as the
				// second letter.
				int _type = LST;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:159:5: ( 'lst' | 'Lst' | 'LST' )
				int alt78 = 3;
				int LA78_0 = input.LA(1);

				if ( (LA78_0 == 'l') ) {
					alt78 = 1;
				}
				else if ( (LA78_0 == 'L') ) {
					int LA78_2 = input.LA(2);

					if ( (LA78_2 == 's') ) {
						alt78 = 2;
					}
					else if ( (LA78_2 == 'S') ) {
						alt78 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 78, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 78, 0, input, 1);

					throw nvae_0;
				}

				// 'Lst' picks alternative 2 from LA(2) 's'. 'LSt' picks alternative 3 and fails in
				// Match("LST") at the lower-case 't'.
				switch (alt78) {
					case 1:
						// DateReferenceGrammarEnUs.g:159:7: 'lst'
						Match("lst"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:159:17: 'Lst'
						Match("Lst"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:159:27: 'LST'
						Match("LST"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "LST"

		// $ANTLR start "MAR"
		[GrammarRule("MAR")]
		private void mMAR()
		{
			try {
				// Tagged with MAR; the 'm' or 'M' start followed by 'a' or 'A' is shared with
				// MARCH and MAY.
				int _type = MAR;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:160:5: ( 'mar' | 'Mar' | 'MAR' )
				int alt79 = 3;
				int LA79_0 = input.LA(1);

				if ( (LA79_0 == 'm') ) {
					alt79 = 1;
				}
				else if ( (LA79_0 == 'M') ) {
					int LA79_2 = input.LA(2);

					if ( (LA79_2 == 'a') ) {
						alt79 = 2;
					}
					else if ( (LA79_2 == 'A') ) {
						alt79 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 79, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 79, 0, input, 1);

					throw nvae_0;
				}

				// Only three characters are consumed, so on 'march' the 'ch' remains unread by
				// this rule. On 'May', alternative 2 is chosen and Match("Mar") fails at the 'y'.
				switch (alt79) {
					case 1:
						// DateReferenceGrammarEnUs.g:160:7: 'mar'
						Match("mar"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:160:17: 'Mar'
						Match("Mar"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:160:27: 'MAR'
						Match("MAR"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "MAR"

		// $ANTLR start "MARCH"
		[GrammarRule("MARCH")]
		private void mMARCH()
		{
			try {
				// Tagged with MARCH; the five-character literals extend MAR by 'ch' or 'CH'.
				int _type = MARCH;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:161:7: ( 'march' | 'March' | 'MARCH' )
				int alt80 = 3;
				int LA80_0 = input.LA(1);

				if ( (LA80_0 == 'm') ) {
					alt80 = 1;
				}
				else if ( (LA80_0 == 'M') ) {
					int LA80_2 = input.LA(2);

					if ( (LA80_2 == 'a') ) {
						alt80 = 2;
					}
					else if ( (LA80_2 == 'A') ) {
						alt80 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 80, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 80, 0, input, 1);

					throw nvae_0;
				}

				// 'MARch' picks alternative 3 from LA(2) 'A' and fails in Match("MARCH") at the
				// lower-case 'c'.
				switch (alt80) {
					case 1:
						// DateReferenceGrammarEnUs.g:161:9: 'march'
						Match("march"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:161:21: 'March'
						Match("March"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:161:33: 'MARCH'
						Match("MARCH"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "MARCH"

		// $ANTLR start "MAY"
		[GrammarRule("MAY")]
		private void mMAY()
		{
			try {
				// Tagged with MAY; it uses the same 'a' or 'A' test as MAR, so the third letter is
				// checked only by Match.
				int _type = MAY;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:162:5: ( 'may' | 'May' | 'MAY' )
				int alt81 = 3;
				int LA81_0 = input.LA(1);

				if ( (LA81_0 == 'm') ) {
					alt81 = 1;
				}
				else if ( (LA81_0 == 'M') ) {
					int LA81_2 = input.LA(2);

					if ( (LA81_2 == 'a') ) {
						alt81 = 2;
					}
					else if ( (LA81_2 == 'A') ) {
						alt81 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 81, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 81, 0, input, 1);

					throw nvae_0;
				}

				// 'may', 'May' and 'MAY' each consume three characters. 'mAY' picks alternative 1
				// and fails in Match("may") at the 'A'.
				switch (alt81) {
					case 1:
						// DateReferenceGrammarEnUs.g:162:7: 'may'
						Match("may"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:162:17: 'May'
						Match("May"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:162:27: 'MAY'
						Match("MAY"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "MAY"

		// $ANTLR start "MID"
		[GrammarRule("MID")]
		private void mMID()
		{
			try {
				// Tagged with MID; the second letter must be 'i' or 'I' after an upper-case 'M',
				// so input 'Ma' fails here with NoViableAltException rather than inside Match.
				int _type = MID;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				// DateReferenceGrammarEnUs.g:165:5: ( 'mid' | 'Mid' | 'MID' )
				int alt82 = 3;
				int LA82_0 = input.LA(1);

				if ( (LA82_0 == 'm') ) {
					alt82 = 1;
				}
				else if ( (LA82_0 == 'M') ) {
					int LA82_2 = input.LA(2);

					if ( (LA82_2 == 'i') ) {
						alt82 = 2;
					}
					else if ( (LA82_2 == 'I') ) {
						alt82 = 3;
					}
					else {
						var nvae_2 = new NoViableAltException("", 82, 2, input, 2);

						throw nvae_2;
					}
				}
				else {
					var nvae_0 = new NoViableAltException("", 82, 0, input, 1);

					throw nvae_0;
				}

				// For 'MID', LA(2) 'I' selects alternative 3; after Match returns, the MID type
				// and default channel are written to the shared state.
				switch (alt82) {
					case 1:
						// DateReferenceGrammarEnUs.g:165:7: 'mid'
						Match("mid"); 

						break;
					case 2:
						// DateReferenceGrammarEnUs.g:165:17: 'Mid'
						Match("Mid"); 

						break;
					case 3:
						// DateReferenceGrammarEnUs.g:165:27: 'MID'
						Match("MID"); 

						break;
				}
				state.type = _type;
				state.channel = _channel;
			}
			finally {
			}
		}
		// $ANTLR end "MID"
	}
}
