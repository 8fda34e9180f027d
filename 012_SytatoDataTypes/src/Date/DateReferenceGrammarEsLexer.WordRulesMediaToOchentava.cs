/*
 * Recognizes one Spanish keyword per private rule method, covering the words from MEDIA to
 * OCHENTAVA. Each word is accepted in three spellings: all lowercase, initial capital and all
 * uppercase. MIE and MIERCOLES also accept their accented forms. Every method runs the same steps
 * in order: peek one to three characters with input.LA without consuming anything, pick an
 * alternative number, throw NoViableAltException if no spelling can start there, and call Match on
 * the whole chosen literal, which consumes it. Only after Match returns does the method write its
 * token type and the default channel into the shared recognizer state, from which the lexer builds
 * the token. None of these methods chooses between words that share a prefix; each checks only its
 * own word.
 */
using System.Collections.Generic;

using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using System.CodeDom.Compiler;

namespace Sytato.DataTypes.Date {
#pragma warning disable 168, 219
#pragma warning disable 162

internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
    // $ANTLR start MEDIA
    [GrammarRule("MEDIA")]
    private void mMEDIA()
    {
    		// The type and channel are held in locals and copied into state only at the end. If
    		// prediction throws or Match fails, state.type and state.channel are left as they
    		// were.
    		int _type = DateReferenceGrammarEsLexer.MEDIA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		// Starts at the number of the last alternative. Every branch below either assigns it
    		// or throws, so the switch always sees a value chosen from the input.
    		int alt2 = 3;
    		// LA(1) peeks at the next character without consuming it. At end of input it yields
    		// the runtime's end-of-file marker, which equals neither 'm' nor 'M', so empty input
    		// ends in the exception below.
    		int LA2_0 = input.LA(1);
    		// Only the all-lowercase spelling begins with 'm', so one character is enough to pick
    		// alternative 1. The remaining letters are checked by Match alone, so input such as
    		// 'mXdia' gets past this test and fails inside Match.
    		if ( (LA2_0 == 'm') )
    		{
    			alt2 = 1;
    		}
    		else if ( (LA2_0 == 'M') )
    		{
    			// 'Media' and 'MEDIA' both begin with 'M', so the case of the second character
    			// separates them: 'Me' picks 2 and 'ME' picks 3. Mixed input such as 'MEdia' still
    			// picks 3 and then fails in Match at the 'd'.
    			int LA2_2 = input.LA(2);
    			if ( (LA2_2 == 'e') )
    			{
    				alt2 = 2;
    			}
    			else if ( (LA2_2 == 'E') )
    			{
    				alt2 = 3;
    			}
    			else
    			{
    				// Only LA has run so far, so this exception leaves the input position where
    				// the rule started. Nothing has been consumed and nothing has been written to
    				// state.
    				NoViableAltException nvae = new NoViableAltException("", 105, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			// Reached when the first character is neither 'm' nor 'M', for example 'x', a
    			// digit or end of input.
    			NoViableAltException nvae =
    				new NoViableAltException("", 105, 0, input, 1);
    			throw nvae;
    		}
    		// Each case hands the full literal to Match. Match compares and consumes it character
    		// by character and reports a mismatch through the runtime at the first difference.
    		switch (alt2)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("media"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Media"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MEDIA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		// Set only after Match has consumed the literal. The token built from state therefore
    		// gets type MEDIA on the default channel, which is the channel a parser normally
    		// reads.
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MEDIADOS
    [GrammarRule("MEDIADOS")]
    private void mMEDIADOS()
    {
    		// Uses the same three-spelling scheme as MEDIA, even though 'media' is a prefix of
    		// 'mediados'. This method always demands all eight letters, so input 'media ' predicts
    		// alternative 1 and then fails in Match at the space.
    		int _type = DateReferenceGrammarEsLexer.MEDIADOS;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt3 = 3;
    		int LA3_0 = input.LA(1);
    		if ( (LA3_0 == 'm') )
    		{
    			alt3 = 1;
    		}
    		else if ( (LA3_0 == 'M') )
    		{
    			// Trace for 'MEDIADOS': LA(1) is 'M' and LA(2) is 'E', so alt3 becomes 3.
    			// Match("MEDIADOS") then consumes all eight characters.
    			int LA3_2 = input.LA(2);
    			if ( (LA3_2 == 'e') )
    			{
    				alt3 = 2;
    			}
    			else if ( (LA3_2 == 'E') )
    			{
    				alt3 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 106, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			// As in the other rules, a first character other than 'm' or 'M' fails here
    			// without consuming input.
    			NoViableAltException nvae =
    				new NoViableAltException("", 106, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt3)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("mediados"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Mediados"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MEDIADOS"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		// MEDIADOS is recorded only after a full eight-character match. A partial match never
    		// reaches these assignments.
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MEDIO
    [GrammarRule("MEDIO")]
    private void mMEDIO()
    {
    		// Shares the prefix 'medi' with MEDIA and MEDIADOS, so the two-character prediction is
    		// the same as theirs. The fifth character 'o', which is what makes this word differ,
    		// is checked only by Match.
    		int _type = DateReferenceGrammarEsLexer.MEDIO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt4 = 3;
    		int LA4_0 = input.LA(1);
    		if ( (LA4_0 == 'm') )
    		{
    			alt4 = 1;
    		}
    		else if ( (LA4_0 == 'M') )
    		{
    			int LA4_2 = input.LA(2);
    			if ( (LA4_2 == 'e') )
    			{
    				alt4 = 2;
    			}
    			else if ( (LA4_2 == 'E') )
    			{
    				alt4 = 3;
    			}
    			else
    			{
    				// Reached for 'M' followed by anything other than 'e' or 'E', for example
    				// 'Mx'. A lowercase start never tests its second character during prediction.
    				NoViableAltException nvae = new NoViableAltException("", 107, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 107, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt4)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("medio"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Medio"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MEDIO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MENOS
    [GrammarRule("MENOS")]
    private void mMENOS()
    {
    		// Differs from the MEDI words at the third character, which prediction never reads.
    		// The 'n' in 'menos' is verified only when Match runs.
    		int _type = DateReferenceGrammarEsLexer.MENOS;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt5 = 3;
    		int LA5_0 = input.LA(1);
    		if ( (LA5_0 == 'm') )
    		{
    			alt5 = 1;
    		}
    		else if ( (LA5_0 == 'M') )
    		{
    			int LA5_2 = input.LA(2);
    			if ( (LA5_2 == 'e') )
    			{
    				alt5 = 2;
    			}
    			else if ( (LA5_2 == 'E') )
    			{
    				alt5 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 108, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 108, 0, input, 1);
    			throw nvae;
    		}
    		// Example: for 'Menos', LA(1) is 'M' and LA(2) is 'e', so alt5 is 2 and Match("Menos")
    		// consumes five characters.
    		switch (alt5)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("menos"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Menos"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MENOS"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MIE
    [GrammarRule("MIE")]
    private void mMIE()
    {
    		// Six spellings exist here: each of the three case forms, with either plain 'e' or
    		// accented 'é' as the third letter. Prediction may therefore look up to three
    		// characters ahead.
    		int _type = DateReferenceGrammarEsLexer.MIE;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		// Initialized to 6, the last alternative. As in the three-spelling rules, every branch
    		// assigns it or throws.
    		int alt6 = 6;
    		int LA6_0 = input.LA(1);
    		if ( (LA6_0 == 'm') )
    		{
    			// A lowercase 'm' still leaves two spellings, 'mie' and 'mié'. The second
    			// character must be 'i' and the third decides between them; 'mi' followed by
    			// anything else throws before anything is consumed.
    			int LA6_1 = input.LA(2);
    			if ( (LA6_1 == 'i') )
    			{
    				int LA6_3 = input.LA(3);
    				// 'mie' gives 1 and 'mié' gives 4. The unaccented spellings are numbered first
    				// (1 to 3) and the accented ones after them (4 to 6), in the same case order.
    				if ( (LA6_3 == 'e') )
    				{
    					alt6 = 1;
    				}
    				else if ( (LA6_3 == 'é') )
    				{
    					alt6 = 4;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 109, 3, input, 3);
    					throw nvae;
    				}
    
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 109, 1, input, 2);
    				throw nvae;
    			}
    
    		}
    		else if ( (LA6_0 == 'M') )
    		{
    			// An uppercase 'M' splits by the case of the second letter into initial capital
    			// ('Mi') and all caps ('MI'). Each branch is then split by the accent on the third
    			// letter.
    			int LA6_2 = input.LA(2);
    			if ( (LA6_2 == 'i') )
    			{
    				int LA6_4 = input.LA(3);
    				if ( (LA6_4 == 'e') )
    				{
    					alt6 = 2;
    				}
    				else if ( (LA6_4 == 'é') )
    				{
    					// 'Mié' gives 5. The accent must be on a lowercase 'é' to match the
    					// lowercase 'i' before it.
    					alt6 = 5;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 109, 4, input, 3);
    					throw nvae;
    				}
    
    			}
    			else if ( (LA6_2 == 'I') )
    			{
    				int LA6_5 = input.LA(3);
    				// In the all-caps branch the accented letter must be uppercase 'É'. 'MIé'
    				// matches neither test and throws here.
    				if ( (LA6_5 == 'E') )
    				{
    					alt6 = 3;
    				}
    				else if ( (LA6_5 == 'É') )
    				{
    					alt6 = 6;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 109, 5, input, 3);
    					throw nvae;
    				}
    
    			}
    			else
    			{
    				// Thrown for 'M' followed by a letter other than 'i' or 'I', for example 'Ma'.
    				NoViableAltException nvae = new NoViableAltException("", 109, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 109, 0, input, 1);
    			throw nvae;
    		}
    		// Each case passes Match the literal the prediction chose. The accented literals
    		// contain é or É as single characters, so the input must supply them in that composed
    		// form.
    		switch (alt6)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("mie"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Mie"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MIE"); 
    		  	
    		  	}
    		  	break;
    		  	case 4 :
    		  	    {
    		  	    Match("mié"); 
    		  	
    		  	}
    		  	break;
    		  	case 5 :
    		  	    {
    		  	    Match("Mié"); 
    		  	
    		  	}
    		  	break;
    		  	case 6 :
    		  	    {
    		  	    Match("MIÉ"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		// The same type, MIE, is recorded for all six spellings, so later stages see no
    		// difference between the accented and unaccented forms.
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MIERCOLES
    [GrammarRule("MIERCOLES")]
    private void mMIERCOLES()
    {
    		int _type = DateReferenceGrammarEsLexer.MIERCOLES;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt7 = 6;
    		int LA7_0 = input.LA(1);
    		if ( (LA7_0 == 'm') )
    		{
    			int LA7_1 = input.LA(2);
    			if ( (LA7_1 == 'i') )
    			{
    				int LA7_3 = input.LA(3);
    				if ( (LA7_3 == 'e') )
    				{
    					alt7 = 1;
    				}
    				else if ( (LA7_3 == '\u00E9') )
    				{
    					alt7 = 4;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 110, 3, input, 3);
    					throw nvae;
    				}
    
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 110, 1, input, 2);
    				throw nvae;
    			}
    
    		}
    		else if ( (LA7_0 == 'M') )
    		{
    			int LA7_2 = input.LA(2);
    			if ( (LA7_2 == 'i') )
    			{
    				// In the initial-capital branch, 'Mie' picks 2 and 'Mié' picks 5. The rest of
    				// 'rcoles' is left to Match.
    				int LA7_4 = input.LA(3);
    				if ( (LA7_4 == 'e') )
    				{
    					alt7 = 2;
    				}
    				else if ( (LA7_4 == '\u00E9') )
    				{
    					alt7 = 5;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 110, 4, input, 3);
    					throw nvae;
    				}
    
    			}
    			else if ( (LA7_2 == 'I') )
    			{
    				int LA7_5 = input.LA(3);
    				if ( (LA7_5 == 'E') )
    				{
    					alt7 = 3;
    				}
    				else if ( (LA7_5 == '\u00C9') )
    				{
    					// 'MIÉ' picks 6. 'MIÉrcoles' would still fail later in Match, because
    					// alternative 6 requires every letter to be uppercase.
    					alt7 = 6;
    				}
    				else
    				{
    					NoViableAltException nvae = new NoViableAltException("", 110, 5, input, 3);
    					throw nvae;
    				}
    
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 110, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 110, 0, input, 1);
    			throw nvae;
    		}
    		// Case 4 trace: for 'miércoles', the first three characters are 'm', 'i', 'é', so alt7
    		// is 4 and Match("miércoles") consumes nine characters.
    		switch (alt7)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("miercoles"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Miercoles"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MIERCOLES"); 
    		  	
    		  	}
    		  	break;
    		  	case 4 :
    		  	    {
    		  	    Match("miércoles"); 
    		  	
    		  	}
    		  	break;
    		  	case 5 :
    		  	    {
    		  	    Match("Miércoles"); 
    		  	
    		  	}
    		  	break;
    		  	case 6 :
    		  	    {
    		  	    Match("MIÉRCOLES"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		// One type, MIERCOLES, covers all six spellings, whether accented or not.
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MIL
    [GrammarRule("MIL")]
    private void mMIL()
    {
    		// Returns to three spellings. 'mil' is a prefix of 'milenio' and 'milenios', and like
    		// those rules this one reads at most two characters before Match.
    		int _type = DateReferenceGrammarEsLexer.MIL;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt8 = 3;
    		int LA8_0 = input.LA(1);
    		if ( (LA8_0 == 'm') )
    		{
    			alt8 = 1;
    		}
    		else if ( (LA8_0 == 'M') )
    		{
    			// 'Mi' gives 2 and 'MI' gives 3. 'Mil' and 'MIL' are the only capitalized forms
    			// accepted.
    			int LA8_2 = input.LA(2);
    			if ( (LA8_2 == 'i') )
    			{
    				alt8 = 2;
    			}
    			else if ( (LA8_2 == 'I') )
    			{
    				alt8 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 111, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 111, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt8)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("mil"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Mil"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MIL"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MILENIO
    [GrammarRule("MILENIO")]
    private void mMILENIO()
    {
    		// 'milenio' and 'milenios' share seven characters. This method consumes exactly seven,
    		// so on input 'milenios' it would match 'milenio' and leave the 's' for the next
    		// token.
    		int _type = DateReferenceGrammarEsLexer.MILENIO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt9 = 3;
    		int LA9_0 = input.LA(1);
    		if ( (LA9_0 == 'm') )
    		{
    			alt9 = 1;
    		}
    		else if ( (LA9_0 == 'M') )
    		{
    			int LA9_2 = input.LA(2);
    			if ( (LA9_2 == 'i') )
    			{
    				alt9 = 2;
    			}
    			else if ( (LA9_2 == 'I') )
    			{
    				alt9 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 112, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 112, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt9)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("milenio"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Milenio"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MILENIO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MILENIOS
    [GrammarRule("MILENIOS")]
    private void mMILENIOS()
    {
    		// Consumes all eight characters of its literal. On input 'milenio' alone it predicts
    		// alternative 1 and then fails in Match at the missing 's'.
    		int _type = DateReferenceGrammarEsLexer.MILENIOS;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt10 = 3;
    		int LA10_0 = input.LA(1);
    		if ( (LA10_0 == 'm') )
    		{
    			alt10 = 1;
    		}
    		else if ( (LA10_0 == 'M') )
    		{
    			int LA10_2 = input.LA(2);
    			if ( (LA10_2 == 'i') )
    			{
    				alt10 = 2;
    			}
    			else if ( (LA10_2 == 'I') )
    			{
    				alt10 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 113, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 113, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt10)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("milenios"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Milenios"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MILENIOS"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MITAD
    [GrammarRule("MITAD")]
    private void mMITAD()
    {
    		// Like MIL and MIE, only the second character ('i' or 'I') is tested before Match.
    		// Which word follows, such as 'mitad' rather than 'mil', is not checked by this
    		// prediction.
    		int _type = DateReferenceGrammarEsLexer.MITAD;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt11 = 3;
    		int LA11_0 = input.LA(1);
    		if ( (LA11_0 == 'm') )
    		{
    			alt11 = 1;
    		}
    		else if ( (LA11_0 == 'M') )
    		{
    			int LA11_2 = input.LA(2);
    			if ( (LA11_2 == 'i') )
    			{
    				alt11 = 2;
    			}
    			else if ( (LA11_2 == 'I') )
    			{
    				alt11 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 114, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 114, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt11)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("mitad"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Mitad"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MITAD"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MO
    [GrammarRule("MO")]
    private void mMO()
    {
    		// A two-letter word. For 'Mo' and 'MO', prediction has already read both characters
    		// that Match will compare, yet Match still has to consume them.
    		int _type = DateReferenceGrammarEsLexer.MO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt12 = 3;
    		int LA12_0 = input.LA(1);
    		if ( (LA12_0 == 'm') )
    		{
    			alt12 = 1;
    		}
    		else if ( (LA12_0 == 'M') )
    		{
    			int LA12_2 = input.LA(2);
    			// 'Mo' gives 2 and 'MO' gives 3. 'mO' gives 1 from its lowercase 'm' and then
    			// fails in Match at the 'O'.
    			if ( (LA12_2 == 'o') )
    			{
    				alt12 = 2;
    			}
    			else if ( (LA12_2 == 'O') )
    			{
    				alt12 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 115, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 115, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt12)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("mo"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Mo"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start MUY
    [GrammarRule("MUY")]
    private void mMUY()
    {
    		// Example: for 'MUY', LA(1) is 'M' and LA(2) is 'U', so alt13 is 3 and Match("MUY")
    		// consumes three characters.
    		int _type = DateReferenceGrammarEsLexer.MUY;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt13 = 3;
    		int LA13_0 = input.LA(1);
    		if ( (LA13_0 == 'm') )
    		{
    			alt13 = 1;
    		}
    		else if ( (LA13_0 == 'M') )
    		{
    			int LA13_2 = input.LA(2);
    			if ( (LA13_2 == 'u') )
    			{
    				alt13 = 2;
    			}
    			else if ( (LA13_2 == 'U') )
    			{
    				alt13 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 116, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 116, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt13)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("muy"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Muy"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("MUY"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NA
    [GrammarRule("NA")]
    private void mNA()
    {
    		// Only 'na', 'Na' and 'NA' are accepted. 'nA' picks alternative 1 from its lowercase
    		// 'n' and then fails in Match at the 'A'.
    		int _type = DateReferenceGrammarEsLexer.NA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt14 = 3;
    		int LA14_0 = input.LA(1);
    		if ( (LA14_0 == 'n') )
    		{
    			alt14 = 1;
    		}
    		else if ( (LA14_0 == 'N') )
    		{
    			int LA14_2 = input.LA(2);
    			if ( (LA14_2 == 'a') )
    			{
    				alt14 = 2;
    			}
    			else if ( (LA14_2 == 'A') )
    			{
    				alt14 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 117, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 117, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt14)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("na"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Na"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NO
    [GrammarRule("NO")]
    private void mNO()
    {
    		// 'no' is also the start of NOV, NOVENA, NOVENO and the other NOV words. This method
    		// consumes only two characters, whatever follows them.
    		int _type = DateReferenceGrammarEsLexer.NO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt15 = 3;
    		int LA15_0 = input.LA(1);
    		if ( (LA15_0 == 'n') )
    		{
    			alt15 = 1;
    		}
    		else if ( (LA15_0 == 'N') )
    		{
    			int LA15_2 = input.LA(2);
    			if ( (LA15_2 == 'o') )
    			{
    				alt15 = 2;
    			}
    			else if ( (LA15_2 == 'O') )
    			{
    				alt15 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 118, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 118, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt15)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("no"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("No"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOV
    [GrammarRule("NOV")]
    private void mNOV()
    {
    		// Matches only the three-letter form. On input 'noviembre' it would consume just 'nov'
    		// and leave the rest for later tokens.
    		int _type = DateReferenceGrammarEsLexer.NOV;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt16 = 3;
    		int LA16_0 = input.LA(1);
    		if ( (LA16_0 == 'n') )
    		{
    			alt16 = 1;
    		}
    		else if ( (LA16_0 == 'N') )
    		{
    			int LA16_2 = input.LA(2);
    			if ( (LA16_2 == 'o') )
    			{
    				alt16 = 2;
    			}
    			else if ( (LA16_2 == 'O') )
    			{
    				alt16 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 119, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 119, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt16)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("nov"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Nov"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOV"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVENA
    [GrammarRule("NOVENA")]
    private void mNOVENA()
    {
    		// Predicts from 'n', 'No' or 'NO' like every NOV word. The sixth letter 'a' is what
    		// separates it from NOVENO, and only Match checks it.
    		int _type = DateReferenceGrammarEsLexer.NOVENA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt17 = 3;
    		int LA17_0 = input.LA(1);
    		if ( (LA17_0 == 'n') )
    		{
    			alt17 = 1;
    		}
    		else if ( (LA17_0 == 'N') )
    		{
    			int LA17_2 = input.LA(2);
    			if ( (LA17_2 == 'o') )
    			{
    				alt17 = 2;
    			}
    			else if ( (LA17_2 == 'O') )
    			{
    				alt17 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 120, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 120, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt17)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("novena"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Novena"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVENA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVENO
    [GrammarRule("NOVENO")]
    private void mNOVENO()
    {
    		// Differs from NOVENA only in its last letter. Both rules make the same two-character
    		// prediction, so on input 'novena' this method picks alternative 1 and fails in Match
    		// at the final 'a'.
    		int _type = DateReferenceGrammarEsLexer.NOVENO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt18 = 3;
    		int LA18_0 = input.LA(1);
    		if ( (LA18_0 == 'n') )
    		{
    			alt18 = 1;
    		}
    		else if ( (LA18_0 == 'N') )
    		{
    			int LA18_2 = input.LA(2);
    			if ( (LA18_2 == 'o') )
    			{
    				alt18 = 2;
    			}
    			else if ( (LA18_2 == 'O') )
    			{
    				alt18 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 121, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 121, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt18)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("noveno"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Noveno"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVENO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVENTA
    [GrammarRule("NOVENTA")]
    private void mNOVENTA()
    {
    		// 'noventa' is a prefix of 'noventava' and 'noventavo'. This method consumes seven
    		// characters and leaves any following 'va' or 'vo' unconsumed.
    		int _type = DateReferenceGrammarEsLexer.NOVENTA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt19 = 3;
    		int LA19_0 = input.LA(1);
    		if ( (LA19_0 == 'n') )
    		{
    			alt19 = 1;
    		}
    		else if ( (LA19_0 == 'N') )
    		{
    			int LA19_2 = input.LA(2);
    			if ( (LA19_2 == 'o') )
    			{
    				alt19 = 2;
    			}
    			else if ( (LA19_2 == 'O') )
    			{
    				alt19 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 122, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 122, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt19)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("noventa"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Noventa"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVENTA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVENTAVA
    [GrammarRule("NOVENTAVA")]
    private void mNOVENTAVA()
    {
    		// Trace for 'Noventava': LA(1) is 'N' and LA(2) is 'o', so alt20 is 2 and
    		// Match("Noventava") consumes nine characters.
    		int _type = DateReferenceGrammarEsLexer.NOVENTAVA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt20 = 3;
    		int LA20_0 = input.LA(1);
    		if ( (LA20_0 == 'n') )
    		{
    			alt20 = 1;
    		}
    		else if ( (LA20_0 == 'N') )
    		{
    			int LA20_2 = input.LA(2);
    			if ( (LA20_2 == 'o') )
    			{
    				alt20 = 2;
    			}
    			else if ( (LA20_2 == 'O') )
    			{
    				alt20 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 123, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 123, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt20)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("noventava"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Noventava"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVENTAVA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVENTAVO
    [GrammarRule("NOVENTAVO")]
    private void mNOVENTAVO()
    {
    		// Differs from NOVENTAVA only at the ninth character, 'o' instead of 'a'. The two
    		// rules predict identically from their first two characters.
    		int _type = DateReferenceGrammarEsLexer.NOVENTAVO;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt21 = 3;
    		int LA21_0 = input.LA(1);
    		if ( (LA21_0 == 'n') )
    		{
    			alt21 = 1;
    		}
    		else if ( (LA21_0 == 'N') )
    		{
    			int LA21_2 = input.LA(2);
    			if ( (LA21_2 == 'o') )
    			{
    				alt21 = 2;
    			}
    			else if ( (LA21_2 == 'O') )
    			{
    				alt21 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 124, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 124, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt21)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("noventavo"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Noventavo"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVENTAVO"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NOVIEMBRE
    [GrammarRule("NOVIEMBRE")]
    private void mNOVIEMBRE()
    {
    		// Trace for 'Noviembre': LA(1) is 'N' and LA(2) is 'o', so alt22 is 2.
    		// Match("Noviembre") then consumes nine characters and the token gets type NOVIEMBRE.
    		int _type = DateReferenceGrammarEsLexer.NOVIEMBRE;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt22 = 3;
    		int LA22_0 = input.LA(1);
    		if ( (LA22_0 == 'n') )
    		{
    			alt22 = 1;
    		}
    		else if ( (LA22_0 == 'N') )
    		{
    			int LA22_2 = input.LA(2);
    			if ( (LA22_2 == 'o') )
    			{
    				alt22 = 2;
    			}
    			else if ( (LA22_2 == 'O') )
    			{
    				alt22 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 125, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 125, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt22)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("noviembre"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Noviembre"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NOVIEMBRE"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start NUEVE
    [GrammarRule("NUEVE")]
    private void mNUEVE()
    {
    		// Same scheme as the NOV words, but the uppercase branch tests the second character
    		// for 'u' or 'U' rather than 'o' or 'O'.
    		int _type = DateReferenceGrammarEsLexer.NUEVE;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt23 = 3;
    		int LA23_0 = input.LA(1);
    		if ( (LA23_0 == 'n') )
    		{
    			alt23 = 1;
    		}
    		else if ( (LA23_0 == 'N') )
    		{
    			int LA23_2 = input.LA(2);
    			if ( (LA23_2 == 'u') )
    			{
    				alt23 = 2;
    			}
    			else if ( (LA23_2 == 'U') )
    			{
    				alt23 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 126, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 126, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt23)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("nueve"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Nueve"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("NUEVE"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start OCHENTA
    [GrammarRule("OCHENTA")]
    private void mOCHENTA()
    {
    		// The first character is tested for 'o' or 'O', and the uppercase branch then tests
    		// the second for 'c' or 'C'. 'ochenta' is a prefix of 'ochentava', and this method
    		// consumes only its own seven characters.
    		int _type = DateReferenceGrammarEsLexer.OCHENTA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt24 = 3;
    		int LA24_0 = input.LA(1);
    		if ( (LA24_0 == 'o') )
    		{
    			alt24 = 1;
    		}
    		else if ( (LA24_0 == 'O') )
    		{
    			int LA24_2 = input.LA(2);
    			if ( (LA24_2 == 'c') )
    			{
    				alt24 = 2;
    			}
    			else if ( (LA24_2 == 'C') )
    			{
    				alt24 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 127, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 127, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt24)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("ochenta"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Ochenta"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("OCHENTA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		state.type = _type;
    		state.channel = _channel;
    }

    // $ANTLR start OCHENTAVA
    [GrammarRule("OCHENTAVA")]
    private void mOCHENTAVA()
    {
    		// Requires all nine characters of its chosen spelling. On input 'ochenta' alone it
    		// fails in Match at the missing 'va'.
    		int _type = DateReferenceGrammarEsLexer.OCHENTAVA;
    		int _channel = DateReferenceGrammarEsLexer.DEFAULT_TOKEN_CHANNEL;
    
    		int alt25 = 3;
    		int LA25_0 = input.LA(1);
    		if ( (LA25_0 == 'o') )
    		{
    			alt25 = 1;
    		}
    		else if ( (LA25_0 == 'O') )
    		{
    			int LA25_2 = input.LA(2);
    			if ( (LA25_2 == 'c') )
    			{
    				alt25 = 2;
    			}
    			else if ( (LA25_2 == 'C') )
    			{
    				alt25 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae = new NoViableAltException("", 128, 2, input, 2);
    				throw nvae;
    			}
    
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 128, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt25)
          	{
    	
    		  	case 1 :
    		  	    {
    		  	    Match("ochentava"); 
    		  	
    		  	}
    		  	break;
    		  	case 2 :
    		  	    {
    		  	    Match("Ochentava"); 
    		  	
    		  	}
    		  	break;
    		  	case 3 :
    		  	    {
    		  	    Match("OCHENTAVA"); 
    		  	
    		  	}
    		  	break;
    	
    		}
    		// As in every rule here, type OCHENTAVA and the default channel reach state only after
    		// the full literal has been consumed.
    		state.type = _type;
    		state.channel = _channel;
    }

}

}
