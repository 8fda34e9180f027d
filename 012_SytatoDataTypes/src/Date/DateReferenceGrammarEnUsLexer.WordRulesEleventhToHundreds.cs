using System;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

#pragma warning disable 162, 219

namespace Sytato.DataTypes.Date
{
	internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
	{
	    /// <summary>
	    /// Matches "eleventh", "Eleventh" or "ELEVENTH" from the current input position. Any other
	    /// casing, such as "eLeventh", fails either in the lookahead below or inside Match. The
	    /// attribute ties the method to the grammar rule of the same name.
	    /// </summary>
	    [Antlr.Runtime.GrammarRuleAttribute("ELEVENTH")]
		private void mELEVENTH()
	    {
				// The token type is kept in a local and written to state only at the end, so a
				// rule that throws part way leaves state.type as it was.
				int _type = ELEVENTH;
			
		    // The default channel makes the token visible to the parser rather than hidden.
		    int _channel = TokenChannels.Default;
			
			// The starting value 3 never survives: every branch below either overwrites alt3 or
			// throws.
			int alt3=3;
			// LA(1) peeks at the current character without consuming it, so a failed decision
			// leaves the input where it was.
			int LA3_0 = input.LA(1);
			// Only one of the three spellings starts with a lower-case letter, so a single
			// character is enough to choose it.
			if ( (LA3_0=='e') )
			{
				alt3=1;
			}
			else if ( (LA3_0=='E') )
			{
				// "Eleventh" and "ELEVENTH" share the leading 'E', so the second character
				// decides: "El" picks the capitalized form (2) and "EL" the upper-case form (3).
				int LA3_2 = input.LA(2);
				if ( (LA3_2=='l') )
				{
					alt3=2;
				}
				else if ( (LA3_2=='L') )
				{
					alt3=3;
				}
				else
				{
					// An upper-case 'E' followed by anything other than 'l' or 'L' fits no
					// spelling, and the rule throws before consuming any input.
					NoViableAltException nvae_d3s2 =
						new NoViableAltException("", 39, 2, input, 2);
					throw nvae_d3s2;
				}
			}
			else
			{
				// Any other first character, including the end-of-input marker, fits none of the
				// three spellings.
				NoViableAltException nvae_d3s0 =
					new NoViableAltException("", 39, 0, input, 1);
				throw nvae_d3s0;
			}
			// Lookahead checked only one or two characters, so Match checks the rest. For
			// "eLEVENTH", alternative 1 is chosen and Match("eleventh") fails at the second
			// character.
			switch (alt3) 
			{
				case 1 :
					{
					Match("eleventh"); 
	
					}
					break;
				case 2 :
					{
					Match("Eleventh"); 
	
					}
					break;
				case 3 :
					{
					Match("ELEVENTH"); 
	
					}
					break;
			
			}
			// These writes run only after Match has consumed the whole literal, and they set the
			// type and channel of the token that is then produced.
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "ELEVENTH"

	    // $ANTLR start "END"
	    [Antlr.Runtime.GrammarRuleAttribute("END")]
		private void mEND()
	    {
				// END follows the same three-spelling decision as ELEVENTH, using 'e'/'E' and then
				// 'n'/'N'.
				int _type = END;
			
		    int _channel = TokenChannels.Default;
			
			// For the input "END", LA(1) is 'E' and LA(2) is 'N', so alt4 becomes 3 and
			// Match("END") consumes three characters.
			int alt4=3;
			int LA4_0 = input.LA(1);
			if ( (LA4_0=='e') )
			{
				alt4=1;
			}
			else if ( (LA4_0=='E') )
			{
				int LA4_2 = input.LA(2);
				if ( (LA4_2=='n') )
				{
					alt4=2;
				}
				else if ( (LA4_2=='N') )
				{
					alt4=3;
				}
				else
				{
					// Input such as "Ex" throws here, because 'x' is neither case of the expected
					// second letter.
					NoViableAltException nvae_d4s2 =
						new NoViableAltException("", 40, 2, input, 2);
					throw nvae_d4s2;
				}
			}
			else
			{
				NoViableAltException nvae_d4s0 =
					new NoViableAltException("", 40, 0, input, 1);
				throw nvae_d4s0;
			}
			switch (alt4) 
			{
				case 1 :
					{
					// Match consumes only the three letters and looks at nothing after them, so
					// what follows "end" is left to the next token.
					Match("end"); 
	
					}
					break;
				case 2 :
					{
					Match("End"); 
	
					}
					break;
				case 3 :
					{
					Match("END"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "END"

	    // $ANTLR start "FALL"
	    [Antlr.Runtime.GrammarRuleAttribute("FALL")]
		private void mFALL()
	    {
				// FALL is chosen by 'f'/'F' and then 'a'/'A', the same shape as the rules above.
				int _type = FALL;
			
		    int _channel = TokenChannels.Default;
			
			int alt5=3;
			int LA5_0 = input.LA(1);
			if ( (LA5_0=='f') )
			{
				alt5=1;
			}
			else if ( (LA5_0=='F') )
			{
				// Only the case of the second character is tested here. Its letter is checked in
				// full later, when Match compares the rest of the literal.
				int LA5_2 = input.LA(2);
				if ( (LA5_2=='a') )
				{
					alt5=2;
				}
				else if ( (LA5_2=='A') )
				{
					alt5=3;
				}
				else
				{
					NoViableAltException nvae_d5s2 =
						new NoViableAltException("", 41, 2, input, 2);
					throw nvae_d5s2;
				}
			}
			else
			{
				NoViableAltException nvae_d5s0 =
					new NoViableAltException("", 41, 0, input, 1);
				throw nvae_d5s0;
			}
			switch (alt5) 
			{
				case 1 :
					{
					Match("fall"); 
	
					}
					break;
				case 2 :
					{
					// A mixed spelling such as "FaLL" takes alternative 2 and fails in
					// Match("Fall") at the third character.
					Match("Fall"); 
	
					}
					break;
				case 3 :
					{
					Match("FALL"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FALL"

	    // $ANTLR start "FEB"
	    [Antlr.Runtime.GrammarRuleAttribute("FEB")]
		private void mFEB()
	    {
				// FEB is chosen the same way, with 'e'/'E' as the second character.
				int _type = FEB;
			
		    int _channel = TokenChannels.Default;
			
			int alt6=3;
			int LA6_0 = input.LA(1);
			if ( (LA6_0=='f') )
			{
				alt6=1;
			}
			else if ( (LA6_0=='F') )
			{
				int LA6_2 = input.LA(2);
				if ( (LA6_2=='e') )
				{
					alt6=2;
				}
				else if ( (LA6_2=='E') )
				{
					alt6=3;
				}
				else
				{
					NoViableAltException nvae_d6s2 =
						new NoViableAltException("", 42, 2, input, 2);
					throw nvae_d6s2;
				}
			}
			else
			{
				NoViableAltException nvae_d6s0 =
					new NoViableAltException("", 42, 0, input, 1);
				throw nvae_d6s0;
			}
			switch (alt6) 
			{
				case 1 :
					{
					// Only the three letters are consumed, so on "february" this rule would stop
					// after "feb". FEBRUARY is a separate rule.
					Match("feb"); 
	
					}
					break;
				case 2 :
					{
					Match("Feb"); 
	
					}
					break;
				case 3 :
					{
					Match("FEB"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FEB"

	    // $ANTLR start "FEBRUARY"
	    [Antlr.Runtime.GrammarRuleAttribute("FEBRUARY")]
		private void mFEBRUARY()
	    {
				// FEBRUARY is chosen with the same first two characters as FEB. Within this rule
				// they pick only the casing, not between the two words.
				int _type = FEBRUARY;
			
		    int _channel = TokenChannels.Default;
			
			int alt7=3;
			int LA7_0 = input.LA(1);
			if ( (LA7_0=='f') )
			{
				alt7=1;
			}
			else if ( (LA7_0=='F') )
			{
				// For "February", LA(1) is 'F' and LA(2) is 'e', giving alternative 2. "FEBRUARY"
				// gives 'E' and alternative 3.
				int LA7_2 = input.LA(2);
				if ( (LA7_2=='e') )
				{
					alt7=2;
				}
				else if ( (LA7_2=='E') )
				{
					alt7=3;
				}
				else
				{
					NoViableAltException nvae_d7s2 =
						new NoViableAltException("", 43, 2, input, 2);
					throw nvae_d7s2;
				}
			}
			else
			{
				NoViableAltException nvae_d7s0 =
					new NoViableAltException("", 43, 0, input, 1);
				throw nvae_d7s0;
			}
			switch (alt7) 
			{
				case 1 :
					{
					Match("february"); 
	
					}
					break;
				case 2 :
					{
					Match("February"); 
	
					}
					break;
				case 3 :
					{
					Match("FEBRUARY"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FEBRUARY"

	    // $ANTLR start "FIFTEEN"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTEEN")]
		private void mFIFTEEN()
	    {
				// FIFTEEN decides on 'f'/'F' and then 'i'/'I'.
				int _type = FIFTEEN;
			
		    int _channel = TokenChannels.Default;
			
			int alt8=3;
			int LA8_0 = input.LA(1);
			if ( (LA8_0=='f') )
			{
				alt8=1;
			}
			else if ( (LA8_0=='F') )
			{
				int LA8_2 = input.LA(2);
				if ( (LA8_2=='i') )
				{
					alt8=2;
				}
				else if ( (LA8_2=='I') )
				{
					alt8=3;
				}
				else
				{
					NoViableAltException nvae_d8s2 =
						new NoViableAltException("", 44, 2, input, 2);
					throw nvae_d8s2;
				}
			}
			else
			{
				NoViableAltException nvae_d8s0 =
					new NoViableAltException("", 44, 0, input, 1);
				throw nvae_d8s0;
			}
			switch (alt8) 
			{
				case 1 :
					{
					// Seven characters are consumed. On "fifteenth" this rule would stop before
					// "th", because nothing after the literal is inspected.
					Match("fifteen"); 
	
					}
					break;
				case 2 :
					{
					Match("Fifteen"); 
	
					}
					break;
				case 3 :
					{
					Match("FIFTEEN"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTEEN"

	    // $ANTLR start "FIFTEENTH"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTEENTH")]
		private void mFIFTEENTH()
	    {
				// FIFTEENTH checks the same first two characters as FIFTEEN, FIFTH, FIFTIES,
				// FIFTIETH, FIFTY, FIRST and FIVE. The lookahead here only fixes the casing.
				int _type = FIFTEENTH;
			
		    int _channel = TokenChannels.Default;
			
			int alt9=3;
			int LA9_0 = input.LA(1);
			if ( (LA9_0=='f') )
			{
				alt9=1;
			}
			else if ( (LA9_0=='F') )
			{
				int LA9_2 = input.LA(2);
				if ( (LA9_2=='i') )
				{
					alt9=2;
				}
				else if ( (LA9_2=='I') )
				{
					alt9=3;
				}
				else
				{
					NoViableAltException nvae_d9s2 =
						new NoViableAltException("", 45, 2, input, 2);
					throw nvae_d9s2;
				}
			}
			else
			{
				NoViableAltException nvae_d9s0 =
					new NoViableAltException("", 45, 0, input, 1);
				throw nvae_d9s0;
			}
			switch (alt9) 
			{
				case 1 :
					{
					// Match compares all nine characters. Input "fifteen " fails at the space,
					// where 't' is expected.
					Match("fifteenth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fifteenth"); 
	
					}
					break;
				case 3 :
					{
					Match("FIFTEENTH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTEENTH"

	    // $ANTLR start "FIFTH"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTH")]
		private void mFIFTH()
	    {
				// FIFTH is the same three-spelling rule, with 'i'/'I' as the second character.
				int _type = FIFTH;
			
		    int _channel = TokenChannels.Default;
			
			int alt10=3;
			int LA10_0 = input.LA(1);
			if ( (LA10_0=='f') )
			{
				alt10=1;
			}
			else if ( (LA10_0=='F') )
			{
				int LA10_2 = input.LA(2);
				if ( (LA10_2=='i') )
				{
					alt10=2;
				}
				else if ( (LA10_2=='I') )
				{
					alt10=3;
				}
				else
				{
					// "Fx..." or "F1..." reaches this branch; nothing has been consumed when the
					// exception is thrown.
					NoViableAltException nvae_d10s2 =
						new NoViableAltException("", 46, 2, input, 2);
					throw nvae_d10s2;
				}
			}
			else
			{
				NoViableAltException nvae_d10s0 =
					new NoViableAltException("", 46, 0, input, 1);
				throw nvae_d10s0;
			}
			switch (alt10) 
			{
				case 1 :
					{
					Match("fifth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fifth"); 
	
					}
					break;
				case 3 :
					{
					Match("FIFTH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTH"

	    // $ANTLR start "FIFTIES"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTIES")]
		private void mFIFTIES()
	    {
				// FIFTIES follows the same decision.
				int _type = FIFTIES;
			
		    int _channel = TokenChannels.Default;
			
			int alt11=3;
			int LA11_0 = input.LA(1);
			if ( (LA11_0=='f') )
			{
				alt11=1;
			}
			else if ( (LA11_0=='F') )
			{
				int LA11_2 = input.LA(2);
				if ( (LA11_2=='i') )
				{
					alt11=2;
				}
				else if ( (LA11_2=='I') )
				{
					alt11=3;
				}
				else
				{
					NoViableAltException nvae_d11s2 =
						new NoViableAltException("", 47, 2, input, 2);
					throw nvae_d11s2;
				}
			}
			else
			{
				NoViableAltException nvae_d11s0 =
					new NoViableAltException("", 47, 0, input, 1);
				throw nvae_d11s0;
			}
			switch (alt11) 
			{
				case 1 :
					{
					Match("fifties"); 
	
					}
					break;
				case 2 :
					{
					Match("Fifties"); 
	
					}
					break;
				case 3 :
					{
					// The upper-case spelling must be upper case throughout. "FIFTies" takes
					// alternative 3 and fails in Match at the fifth character.
					Match("FIFTIES"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTIES"

	    // $ANTLR start "FIFTIETH"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTIETH")]
		private void mFIFTIETH()
	    {
				// FIFTIETH follows the same decision.
				int _type = FIFTIETH;
			
		    int _channel = TokenChannels.Default;
			
			int alt12=3;
			int LA12_0 = input.LA(1);
			if ( (LA12_0=='f') )
			{
				alt12=1;
			}
			else if ( (LA12_0=='F') )
			{
				int LA12_2 = input.LA(2);
				if ( (LA12_2=='i') )
				{
					alt12=2;
				}
				else if ( (LA12_2=='I') )
				{
					alt12=3;
				}
				else
				{
					NoViableAltException nvae_d12s2 =
						new NoViableAltException("", 48, 2, input, 2);
					throw nvae_d12s2;
				}
			}
			else
			{
				NoViableAltException nvae_d12s0 =
					new NoViableAltException("", 48, 0, input, 1);
				throw nvae_d12s0;
			}
			switch (alt12) 
			{
				case 1 :
					{
					// Eight characters are consumed.
					Match("fiftieth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fiftieth"); 
	
					}
					break;
				case 3 :
					{
					Match("FIFTIETH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTIETH"

	    // $ANTLR start "FIFTY"
	    [Antlr.Runtime.GrammarRuleAttribute("FIFTY")]
		private void mFIFTY()
	    {
				// FIFTY follows the same decision. On "fifties" its Match("fifty") would fail at
				// the fifth character, 'i' against 'y'.
				int _type = FIFTY;
			
		    int _channel = TokenChannels.Default;
			
			int alt13=3;
			int LA13_0 = input.LA(1);
			if ( (LA13_0=='f') )
			{
				alt13=1;
			}
			else if ( (LA13_0=='F') )
			{
				int LA13_2 = input.LA(2);
				if ( (LA13_2=='i') )
				{
					alt13=2;
				}
				else if ( (LA13_2=='I') )
				{
					alt13=3;
				}
				else
				{
					NoViableAltException nvae_d13s2 =
						new NoViableAltException("", 49, 2, input, 2);
					throw nvae_d13s2;
				}
			}
			else
			{
				NoViableAltException nvae_d13s0 =
					new NoViableAltException("", 49, 0, input, 1);
				throw nvae_d13s0;
			}
			switch (alt13) 
			{
				case 1 :
					{
					Match("fifty"); 
	
					}
					break;
				case 2 :
					{
					Match("Fifty"); 
	
					}
					break;
				case 3 :
					{
					Match("FIFTY"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIFTY"

	    // $ANTLR start "FIRST"
	    [Antlr.Runtime.GrammarRuleAttribute("FIRST")]
		private void mFIRST()
	    {
				// FIRST follows the same decision. Its 'r' is checked only in Match, at the third
				// character.
				int _type = FIRST;
			
		    int _channel = TokenChannels.Default;
			
			int alt14=3;
			int LA14_0 = input.LA(1);
			if ( (LA14_0=='f') )
			{
				alt14=1;
			}
			else if ( (LA14_0=='F') )
			{
				int LA14_2 = input.LA(2);
				if ( (LA14_2=='i') )
				{
					alt14=2;
				}
				else if ( (LA14_2=='I') )
				{
					alt14=3;
				}
				else
				{
					NoViableAltException nvae_d14s2 =
						new NoViableAltException("", 50, 2, input, 2);
					throw nvae_d14s2;
				}
			}
			else
			{
				NoViableAltException nvae_d14s0 =
					new NoViableAltException("", 50, 0, input, 1);
				throw nvae_d14s0;
			}
			switch (alt14) 
			{
				case 1 :
					{
					Match("first"); 
	
					}
					break;
				case 2 :
					{
					Match("First"); 
	
					}
					break;
				case 3 :
					{
					Match("FIRST"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIRST"

	    // $ANTLR start "FIVE"
	    [Antlr.Runtime.GrammarRuleAttribute("FIVE")]
		private void mFIVE()
	    {
				// FIVE follows the same decision. Input "Fire" takes alternative 2 and fails in
				// Match("Five") at the third character.
				int _type = FIVE;
			
		    int _channel = TokenChannels.Default;
			
			int alt15=3;
			int LA15_0 = input.LA(1);
			if ( (LA15_0=='f') )
			{
				alt15=1;
			}
			else if ( (LA15_0=='F') )
			{
				int LA15_2 = input.LA(2);
				if ( (LA15_2=='i') )
				{
					alt15=2;
				}
				else if ( (LA15_2=='I') )
				{
					alt15=3;
				}
				else
				{
					NoViableAltException nvae_d15s2 =
						new NoViableAltException("", 51, 2, input, 2);
					throw nvae_d15s2;
				}
			}
			else
			{
				NoViableAltException nvae_d15s0 =
					new NoViableAltException("", 51, 0, input, 1);
				throw nvae_d15s0;
			}
			switch (alt15) 
			{
				case 1 :
					{
					Match("five"); 
	
					}
					break;
				case 2 :
					{
					Match("Five"); 
	
					}
					break;
				case 3 :
					{
					Match("FIVE"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FIVE"

	    // $ANTLR start "FORTIES"
	    [Antlr.Runtime.GrammarRuleAttribute("FORTIES")]
		private void mFORTIES()
	    {
				// FORTIES decides on 'f'/'F' and then 'o'/'O'.
				int _type = FORTIES;
			
		    int _channel = TokenChannels.Default;
			
			int alt16=3;
			int LA16_0 = input.LA(1);
			if ( (LA16_0=='f') )
			{
				alt16=1;
			}
			else if ( (LA16_0=='F') )
			{
				int LA16_2 = input.LA(2);
				if ( (LA16_2=='o') )
				{
					alt16=2;
				}
				else if ( (LA16_2=='O') )
				{
					alt16=3;
				}
				else
				{
					NoViableAltException nvae_d16s2 =
						new NoViableAltException("", 52, 2, input, 2);
					throw nvae_d16s2;
				}
			}
			else
			{
				NoViableAltException nvae_d16s0 =
					new NoViableAltException("", 52, 0, input, 1);
				throw nvae_d16s0;
			}
			switch (alt16) 
			{
				case 1 :
					{
					// Seven characters are consumed.
					Match("forties"); 
	
					}
					break;
				case 2 :
					{
					Match("Forties"); 
	
					}
					break;
				case 3 :
					{
					Match("FORTIES"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FORTIES"

	    // $ANTLR start "FORTY"
	    [Antlr.Runtime.GrammarRuleAttribute("FORTY")]
		private void mFORTY()
	    {
				// FORTY follows the same decision.
				int _type = FORTY;
			
		    int _channel = TokenChannels.Default;
			
			int alt17=3;
			int LA17_0 = input.LA(1);
			if ( (LA17_0=='f') )
			{
				alt17=1;
			}
			else if ( (LA17_0=='F') )
			{
				int LA17_2 = input.LA(2);
				if ( (LA17_2=='o') )
				{
					alt17=2;
				}
				else if ( (LA17_2=='O') )
				{
					alt17=3;
				}
				else
				{
					NoViableAltException nvae_d17s2 =
						new NoViableAltException("", 53, 2, input, 2);
					throw nvae_d17s2;
				}
			}
			else
			{
				NoViableAltException nvae_d17s0 =
					new NoViableAltException("", 53, 0, input, 1);
				throw nvae_d17s0;
			}
			switch (alt17) 
			{
				case 1 :
					{
					Match("forty"); 
	
					}
					break;
				case 2 :
					{
					Match("Forty"); 
	
					}
					break;
				case 3 :
					{
					Match("FORTY"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FORTY"

	    // $ANTLR start "FOUR"
	    [Antlr.Runtime.GrammarRuleAttribute("FOUR")]
		private void mFOUR()
	    {
				// FOUR follows the same decision. Only four characters are consumed, so on
				// "fourteen" it would stop before "teen".
				int _type = FOUR;
			
		    int _channel = TokenChannels.Default;
			
			int alt18=3;
			int LA18_0 = input.LA(1);
			if ( (LA18_0=='f') )
			{
				alt18=1;
			}
			else if ( (LA18_0=='F') )
			{
				int LA18_2 = input.LA(2);
				if ( (LA18_2=='o') )
				{
					alt18=2;
				}
				else if ( (LA18_2=='O') )
				{
					alt18=3;
				}
				else
				{
					NoViableAltException nvae_d18s2 =
						new NoViableAltException("", 54, 2, input, 2);
					throw nvae_d18s2;
				}
			}
			else
			{
				NoViableAltException nvae_d18s0 =
					new NoViableAltException("", 54, 0, input, 1);
				throw nvae_d18s0;
			}
			switch (alt18) 
			{
				case 1 :
					{
					Match("four"); 
	
					}
					break;
				case 2 :
					{
					Match("Four"); 
	
					}
					break;
				case 3 :
					{
					Match("FOUR"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FOUR"

	    // $ANTLR start "FOURTEEN"
	    [Antlr.Runtime.GrammarRuleAttribute("FOURTEEN")]
		private void mFOURTEEN()
	    {
				// FOURTEEN follows the same decision, with eight characters checked by Match.
				int _type = FOURTEEN;
			
		    int _channel = TokenChannels.Default;
			
			int alt19=3;
			int LA19_0 = input.LA(1);
			if ( (LA19_0=='f') )
			{
				alt19=1;
			}
			else if ( (LA19_0=='F') )
			{
				int LA19_2 = input.LA(2);
				if ( (LA19_2=='o') )
				{
					alt19=2;
				}
				else if ( (LA19_2=='O') )
				{
					alt19=3;
				}
				else
				{
					NoViableAltException nvae_d19s2 =
						new NoViableAltException("", 55, 2, input, 2);
					throw nvae_d19s2;
				}
			}
			else
			{
				NoViableAltException nvae_d19s0 =
					new NoViableAltException("", 55, 0, input, 1);
				throw nvae_d19s0;
			}
			switch (alt19) 
			{
				case 1 :
					{
					Match("fourteen"); 
	
					}
					break;
				case 2 :
					{
					Match("Fourteen"); 
	
					}
					break;
				case 3 :
					{
					Match("FOURTEEN"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FOURTEEN"

	    // $ANTLR start "FOURTEENTH"
	    [Antlr.Runtime.GrammarRuleAttribute("FOURTEENTH")]
		private void mFOURTEENTH()
	    {
				// FOURTEENTH follows the same decision, with ten characters checked by Match.
				int _type = FOURTEENTH;
			
		    int _channel = TokenChannels.Default;
			
			int alt20=3;
			int LA20_0 = input.LA(1);
			if ( (LA20_0=='f') )
			{
				alt20=1;
			}
			else if ( (LA20_0=='F') )
			{
				int LA20_2 = input.LA(2);
				if ( (LA20_2=='o') )
				{
					alt20=2;
				}
				else if ( (LA20_2=='O') )
				{
					alt20=3;
				}
				else
				{
					NoViableAltException nvae_d20s2 =
						new NoViableAltException("", 56, 2, input, 2);
					throw nvae_d20s2;
				}
			}
			else
			{
				NoViableAltException nvae_d20s0 =
					new NoViableAltException("", 56, 0, input, 1);
				throw nvae_d20s0;
			}
			switch (alt20) 
			{
				case 1 :
					{
					Match("fourteenth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fourteenth"); 
	
					}
					break;
				case 3 :
					{
					Match("FOURTEENTH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FOURTEENTH"

	    // $ANTLR start "FOURTH"
	    [Antlr.Runtime.GrammarRuleAttribute("FOURTH")]
		private void mFOURTH()
	    {
				// FOURTH follows the same decision, with six characters checked by Match.
				int _type = FOURTH;
			
		    int _channel = TokenChannels.Default;
			
			int alt21=3;
			int LA21_0 = input.LA(1);
			if ( (LA21_0=='f') )
			{
				alt21=1;
			}
			else if ( (LA21_0=='F') )
			{
				int LA21_2 = input.LA(2);
				if ( (LA21_2=='o') )
				{
					alt21=2;
				}
				else if ( (LA21_2=='O') )
				{
					alt21=3;
				}
				else
				{
					NoViableAltException nvae_d21s2 =
						new NoViableAltException("", 57, 2, input, 2);
					throw nvae_d21s2;
				}
			}
			else
			{
				NoViableAltException nvae_d21s0 =
					new NoViableAltException("", 57, 0, input, 1);
				throw nvae_d21s0;
			}
			switch (alt21) 
			{
				case 1 :
					{
					Match("fourth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fourth"); 
	
					}
					break;
				case 3 :
					{
					Match("FOURTH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FOURTH"

	    // $ANTLR start "FOURTIETH"
	    [Antlr.Runtime.GrammarRuleAttribute("FOURTIETH")]
		private void mFOURTIETH()
	    {
				// FOURTIETH follows the same decision, with nine characters checked by Match.
				int _type = FOURTIETH;
			
		    int _channel = TokenChannels.Default;
			
			int alt22=3;
			int LA22_0 = input.LA(1);
			if ( (LA22_0=='f') )
			{
				alt22=1;
			}
			else if ( (LA22_0=='F') )
			{
				int LA22_2 = input.LA(2);
				if ( (LA22_2=='o') )
				{
					alt22=2;
				}
				else if ( (LA22_2=='O') )
				{
					alt22=3;
				}
				else
				{
					NoViableAltException nvae_d22s2 =
						new NoViableAltException("", 58, 2, input, 2);
					throw nvae_d22s2;
				}
			}
			else
			{
				NoViableAltException nvae_d22s0 =
					new NoViableAltException("", 58, 0, input, 1);
				throw nvae_d22s0;
			}
			switch (alt22) 
			{
				case 1 :
					{
					Match("fourtieth"); 
	
					}
					break;
				case 2 :
					{
					Match("Fourtieth"); 
	
					}
					break;
				case 3 :
					{
					Match("FOURTIETH"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FOURTIETH"

	    // $ANTLR start "FRI"
	    [Antlr.Runtime.GrammarRuleAttribute("FRI")]
		private void mFRI()
	    {
				// FRI decides on 'f'/'F' and then 'r'/'R'.
				int _type = FRI;
			
		    int _channel = TokenChannels.Default;
			
			int alt23=3;
			int LA23_0 = input.LA(1);
			if ( (LA23_0=='f') )
			{
				alt23=1;
			}
			else if ( (LA23_0=='F') )
			{
				int LA23_2 = input.LA(2);
				if ( (LA23_2=='r') )
				{
					alt23=2;
				}
				else if ( (LA23_2=='R') )
				{
					alt23=3;
				}
				else
				{
					NoViableAltException nvae_d23s2 =
						new NoViableAltException("", 59, 2, input, 2);
					throw nvae_d23s2;
				}
			}
			else
			{
				NoViableAltException nvae_d23s0 =
					new NoViableAltException("", 59, 0, input, 1);
				throw nvae_d23s0;
			}
			switch (alt23) 
			{
				case 1 :
					{
					// Three characters are consumed. On "friday" this rule would stop after "fri";
					// FRIDAY is its own rule.
					Match("fri"); 
	
					}
					break;
				case 2 :
					{
					Match("Fri"); 
	
					}
					break;
				case 3 :
					{
					Match("FRI"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FRI"

	    // $ANTLR start "FRIDAY"
	    [Antlr.Runtime.GrammarRuleAttribute("FRIDAY")]
		private void mFRIDAY()
	    {
				// FRIDAY follows the same decision as FRI.
				int _type = FRIDAY;
			
		    int _channel = TokenChannels.Default;
			
			int alt24=3;
			int LA24_0 = input.LA(1);
			if ( (LA24_0=='f') )
			{
				alt24=1;
			}
			else if ( (LA24_0=='F') )
			{
				int LA24_2 = input.LA(2);
				if ( (LA24_2=='r') )
				{
					alt24=2;
				}
				else if ( (LA24_2=='R') )
				{
					alt24=3;
				}
				else
				{
					NoViableAltException nvae_d24s2 =
						new NoViableAltException("", 60, 2, input, 2);
					throw nvae_d24s2;
				}
			}
			else
			{
				NoViableAltException nvae_d24s0 =
					new NoViableAltException("", 60, 0, input, 1);
				throw nvae_d24s0;
			}
			switch (alt24) 
			{
				case 1 :
					{
					Match("friday"); 
	
					}
					break;
				case 2 :
					{
					Match("Friday"); 
	
					}
					break;
				case 3 :
					{
					Match("FRIDAY"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FRIDAY"

	    // $ANTLR start "FROM"
	    [Antlr.Runtime.GrammarRuleAttribute("FROM")]
		private void mFROM()
	    {
				// FROM follows the same decision. For "From", LA(2) is 'r', giving alternative 2,
				// and Match then checks 'o' and 'm'.
				int _type = FROM;
			
		    int _channel = TokenChannels.Default;
			
			int alt25=3;
			int LA25_0 = input.LA(1);
			if ( (LA25_0=='f') )
			{
				alt25=1;
			}
			else if ( (LA25_0=='F') )
			{
				int LA25_2 = input.LA(2);
				if ( (LA25_2=='r') )
				{
					alt25=2;
				}
				else if ( (LA25_2=='R') )
				{
					alt25=3;
				}
				else
				{
					NoViableAltException nvae_d25s2 =
						new NoViableAltException("", 61, 2, input, 2);
					throw nvae_d25s2;
				}
			}
			else
			{
				NoViableAltException nvae_d25s0 =
					new NoViableAltException("", 61, 0, input, 1);
				throw nvae_d25s0;
			}
			switch (alt25) 
			{
				case 1 :
					{
					Match("from"); 
	
					}
					break;
				case 2 :
					{
					Match("From"); 
	
					}
					break;
				case 3 :
					{
					Match("FROM"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "FROM"

	    // $ANTLR start "HALF"
	    [Antlr.Runtime.GrammarRuleAttribute("HALF")]
		private void mHALF()
	    {
				// HALF decides on 'h'/'H' and then 'a'/'A'.
				int _type = HALF;
			
		    int _channel = TokenChannels.Default;
			
			int alt26=3;
			int LA26_0 = input.LA(1);
			if ( (LA26_0=='h') )
			{
				alt26=1;
			}
			else if ( (LA26_0=='H') )
			{
				int LA26_2 = input.LA(2);
				if ( (LA26_2=='a') )
				{
					alt26=2;
				}
				else if ( (LA26_2=='A') )
				{
					alt26=3;
				}
				else
				{
					NoViableAltException nvae_d26s2 =
						new NoViableAltException("", 62, 2, input, 2);
					throw nvae_d26s2;
				}
			}
			else
			{
				NoViableAltException nvae_d26s0 =
					new NoViableAltException("", 62, 0, input, 1);
				throw nvae_d26s0;
			}
			switch (alt26) 
			{
				case 1 :
					{
					Match("half"); 
	
					}
					break;
				case 2 :
					{
					Match("Half"); 
	
					}
					break;
				case 3 :
					{
					Match("HALF"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "HALF"

	    // $ANTLR start "HEMISPHERE"
	    [Antlr.Runtime.GrammarRuleAttribute("HEMISPHERE")]
		private void mHEMISPHERE()
	    {
				// HEMISPHERE follows the same decision, with 'e'/'E' second. Match checks all ten
				// characters.
				int _type = HEMISPHERE;
			
		    int _channel = TokenChannels.Default;
			
			int alt27=3;
			int LA27_0 = input.LA(1);
			if ( (LA27_0=='h') )
			{
				alt27=1;
			}
			else if ( (LA27_0=='H') )
			{
				int LA27_2 = input.LA(2);
				if ( (LA27_2=='e') )
				{
					alt27=2;
				}
				else if ( (LA27_2=='E') )
				{
					alt27=3;
				}
				else
				{
					NoViableAltException nvae_d27s2 =
						new NoViableAltException("", 63, 2, input, 2);
					throw nvae_d27s2;
				}
			}
			else
			{
				NoViableAltException nvae_d27s0 =
					new NoViableAltException("", 63, 0, input, 1);
				throw nvae_d27s0;
			}
			switch (alt27) 
			{
				case 1 :
					{
					Match("hemisphere"); 
	
					}
					break;
				case 2 :
					{
					Match("Hemisphere"); 
	
					}
					break;
				case 3 :
					{
					Match("HEMISPHERE"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "HEMISPHERE"

	    // $ANTLR start "HUNDRED"
	    [Antlr.Runtime.GrammarRuleAttribute("HUNDRED")]
		private void mHUNDRED()
	    {
				// HUNDRED decides on 'h'/'H' and then 'u'/'U'.
				int _type = HUNDRED;
			
		    int _channel = TokenChannels.Default;
			
			int alt28=3;
			int LA28_0 = input.LA(1);
			if ( (LA28_0=='h') )
			{
				alt28=1;
			}
			else if ( (LA28_0=='H') )
			{
				int LA28_2 = input.LA(2);
				if ( (LA28_2=='u') )
				{
					alt28=2;
				}
				else if ( (LA28_2=='U') )
				{
					alt28=3;
				}
				else
				{
					NoViableAltException nvae_d28s2 =
						new NoViableAltException("", 64, 2, input, 2);
					throw nvae_d28s2;
				}
			}
			else
			{
				NoViableAltException nvae_d28s0 =
					new NoViableAltException("", 64, 0, input, 1);
				throw nvae_d28s0;
			}
			switch (alt28) 
			{
				case 1 :
					{
					// Seven characters are consumed. On "hundreds" this rule would stop before the
					// final 's'.
					Match("hundred"); 
	
					}
					break;
				case 2 :
					{
					Match("Hundred"); 
	
					}
					break;
				case 3 :
					{
					Match("HUNDRED"); 
	
					}
					break;
			
			}
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "HUNDRED"

	    // $ANTLR start "HUNDREDS"
	    [Antlr.Runtime.GrammarRuleAttribute("HUNDREDS")]
		private void mHUNDREDS()
	    {
				// HUNDREDS uses the same lookahead as HUNDRED. Match needs the trailing 's', so
				// "hundred " fails at the space.
				int _type = HUNDREDS;
			
		    int _channel = TokenChannels.Default;
			
			int alt29=3;
			int LA29_0 = input.LA(1);
			if ( (LA29_0=='h') )
			{
				alt29=1;
			}
			else if ( (LA29_0=='H') )
			{
				int LA29_2 = input.LA(2);
				if ( (LA29_2=='u') )
				{
					alt29=2;
				}
				else if ( (LA29_2=='U') )
				{
					alt29=3;
				}
				else
				{
					NoViableAltException nvae_d29s2 =
						new NoViableAltException("", 65, 2, input, 2);
					throw nvae_d29s2;
				}
			}
			else
			{
				NoViableAltException nvae_d29s0 =
					new NoViableAltException("", 65, 0, input, 1);
				throw nvae_d29s0;
			}
			switch (alt29) 
			{
				case 1 :
					{
					Match("hundreds"); 
	
					}
					break;
				case 2 :
					{
					Match("Hundreds"); 
	
					}
					break;
				case 3 :
					{
					Match("HUNDREDS"); 
	
					}
					break;
			
			}
			// As in every rule here, type and channel are written last, after the whole word has
			// been consumed.
			state.type = _type;
	        state.channel = _channel;
	    }
	    // $ANTLR end "HUNDREDS"
	}
}
