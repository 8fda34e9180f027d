/*
 * Recognises individual words for the lexer. Each private rule method starts at the current input
 * position and peeks ahead with input.LA, up to four characters, to choose which spelling of its
 * word is present, then consumes that whole spelling with Match. Most rules accept three
 * spellings: all lowercase, capitalised, and all uppercase. The OTONO and PERIODO rules accept
 * six, adding forms with 'ñ' or 'í'. The chosen token type and the default channel go into the
 * shared recognizer state only at the end of each method. A character the peek does not expect
 * raises NoViableAltException before any input is consumed.
 */
using Antlr.Runtime;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;



using System.Collections.Generic;



namespace Sytato.DataTypes.Date {
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase {
    // $ANTLR start "OCHENTAVO"
    [GrammarRule("OCHENTAVO")]
    private void mOCHENTAVO()
    {
    	// The try has an empty finally and no catch, so every exception raised below leaves the
    	// method unchanged.
    	try
    	{
            // OCHENTAVO is the token-type constant of the same name. It stays in a local and is
            // copied into state.type only at the end, so an exception thrown before then leaves
            // state.type as it was.
            int _type = OCHENTAVO;
    		// Tokens from this rule are put on the default channel.
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:114:3: ( ochentavo | Ochentavo | OCHENTAVO )
    		int alt75 = 3;
    		// LA(1) peeks at the first character without consuming it. Every test in the decision
    		// below is a peek, so the input is still at the rule start when the chosen Match runs.
    		int LA75_0 = input.LA(1);

    		// A lowercase 'o' can only begin the all-lowercase spelling, so alt 1 is chosen
    		// without looking further, and Match checks the remaining letters. For example,
    		// 'oCHENTAVO' selects alt 1 and then fails inside Match at the 'C'.
    		if ( (LA75_0 == 'o') )
    		{
    			alt75 = 1;
    		}
    		else if ( (LA75_0 == 'O') )
    		{
    			// An uppercase 'O' starts both 'Ochentavo' and 'OCHENTAVO', so the case of the
    			// second character decides: 'Oc' gives alt 2 and 'OC' gives alt 3.
    			int LA75_2 = input.LA(2);

    			if ( (LA75_2 == 'c') )
    			{
    				alt75 = 2;
    			}
    			else if ( (LA75_2 == 'C') )
    			{
    				alt75 = 3;
    			}
    			else
    			{
    				// Reached for input such as 'Ox', or an 'O' at the end of input, where the
    				// second character is neither 'c' nor 'C'. The arguments give decision 75,
    				// decision state 2 and depth 2, which matches the LA(2) just tested.
    				NoViableAltException nvae =
    					new NoViableAltException("", 75, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			// Any first character other than 'o' or 'O' fails at depth 1 from state 0, and
    			// nothing has been consumed yet.
    			NoViableAltException nvae =
    				new NoViableAltException("", 75, 0, input, 1);

    			throw nvae;

    		}
    		// Each case consumes the full literal for the chosen spelling. Match compares
    		// character by character and stops at the first difference.
    		switch (alt75)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:114:6: ochentavo
    		        {
    		        	// 'ochentavo' and 'ocho' share only their first three characters, so this
    		        	// Match fails at the fourth character on 'ocho' input.
    		        	Match("ochentavo"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:115:5: Ochentavo
    		        {
    		        	Match("Ochentavo"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:116:5: OCHENTAVO
    		        {
    		        	Match("OCHENTAVO"); 


    		        }
    		        break;

    		}
            // These two assignments run only after the selected Match has returned, and they
            // record the rule's result in the shared recognizer state.
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCHENTAVO"

    // $ANTLR start "OCHO"
    [GrammarRule("OCHO")]
    private void mOCHO()
    {
    	try
    	{
            // The method follows the same pattern as OCHENTAVO: the type and channel wait in
            // locals until matching is done.
            int _type = OCHO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:118:3: ( ocho | Ocho | OCHO )
    		int alt76 = 3;
    		int LA76_0 = input.LA(1);

    		// Lowercase input is judged by its first letter alone. 'oChO' therefore picks alt 1
    		// here and fails inside Match at the second character.
    		if ( (LA76_0 == 'o') )
    		{
    			alt76 = 1;
    		}
    		else if ( (LA76_0 == 'O') )
    		{
    			// Only the second letter is tested, so 'Ocho' and 'OCHO' are told apart by 'c'
    			// versus 'C'. 'OcHO' still selects alt 2 and then fails in Match at the 'H'.
    			int LA76_2 = input.LA(2);

    			if ( (LA76_2 == 'c') )
    			{
    				alt76 = 2;
    			}
    			else if ( (LA76_2 == 'C') )
    			{
    				alt76 = 3;
    			}
    			else
    			{
    				// An 'O' followed by anything but 'c' or 'C' is rejected at depth 2 from
    				// decision state 2.
    				NoViableAltException nvae =
    					new NoViableAltException("", 76, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 76, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt76)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:118:6: ocho
    		        {
    		        	// Match consumes exactly four characters. Any letters after 'ocho' are not
    		        	// examined by this rule.
    		        	Match("ocho"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:119:5: Ocho
    		        {
    		        	Match("Ocho"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:120:5: OCHO
    		        {
    		        	Match("OCHO"); 


    		        }
    		        break;

    		}
            // Reached only when the chosen Match has returned.
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCHO"

    // $ANTLR start "OCT"
    [GrammarRule("OCT")]
    private void mOCT()
    {
    	try
    	{
            // OCT is the token-type constant that this rule reports.
            int _type = OCT;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:122:2: ( oct | Oct | OCT )
    		int alt77 = 3;
    		// The three spellings here are prefixes of the OCTAVA, OCTAVO and OCTUBRE spellings,
    		// and the decision looks at no more than two characters. Input 'octubre' therefore
    		// satisfies this decision just as 'oct' does.
    		int LA77_0 = input.LA(1);

    		if ( (LA77_0 == 'o') )
    		{
    			alt77 = 1;
    		}
    		else if ( (LA77_0 == 'O') )
    		{
    			int LA77_2 = input.LA(2);

    			if ( (LA77_2 == 'c') )
    			{
    				alt77 = 2;
    			}
    			else if ( (LA77_2 == 'C') )
    			{
    				alt77 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 77, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			// A first character other than 'o' or 'O' fails at depth 1. This includes the end
    			// of input, whose LA value is neither letter.
    			NoViableAltException nvae =
    				new NoViableAltException("", 77, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt77)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:122:5: oct
    		        {
    		        	// Match consumes only these three characters. On input 'octava' it
    		        	// succeeds and leaves 'ava' unread, because nothing here checks the
    		        	// character that follows.
    		        	Match("oct"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:123:5: Oct
    		        {
    		        	Match("Oct"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:124:5: OCT
    		        {
    		        	Match("OCT"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCT"

    // $ANTLR start "OCTAVA"
    [GrammarRule("OCTAVA")]
    private void mOCTAVA()
    {
    	try
    	{
            // OCTAVA is the token-type constant that this rule reports.
            int _type = OCTAVA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:126:3: ( octava | Octava | OCTAVA )
    		int alt78 = 3;
    		int LA78_0 = input.LA(1);

    		if ( (LA78_0 == 'o') )
    		{
    			alt78 = 1;
    		}
    		else if ( (LA78_0 == 'O') )
    		{
    			// For example, 'Octava' gives LA(2) = 'c' and alt 2, while 'OCTAVA' gives 'C' and
    			// alt 3. Letters from the third onward are never peeked, so 'OCtava' takes alt 3
    			// and then fails in Match at the 't'.
    			int LA78_2 = input.LA(2);

    			if ( (LA78_2 == 'c') )
    			{
    				alt78 = 2;
    			}
    			else if ( (LA78_2 == 'C') )
    			{
    				alt78 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 78, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 78, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt78)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:126:6: octava
    		        {
    		        	// 'octava' shares its first five characters with 'octavo', so on that
    		        	// input the sixth character is the first that can make this Match fail.
    		        	Match("octava"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:127:5: Octava
    		        {
    		        	Match("Octava"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:128:5: OCTAVA
    		        {
    		        	Match("OCTAVA"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCTAVA"

    // $ANTLR start "OCTAVO"
    [GrammarRule("OCTAVO")]
    private void mOCTAVO()
    {
    	try
    	{
            // OCTAVO is the token-type constant that this rule reports.
            int _type = OCTAVO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:130:3: ( octavo | Octavo | OCTAVO )
    		int alt79 = 3;
    		int LA79_0 = input.LA(1);

    		if ( (LA79_0 == 'o') )
    		{
    			alt79 = 1;
    		}
    		else if ( (LA79_0 == 'O') )
    		{
    			// The decision is the same as in OCTAVA: 'c' gives alt 2 and 'C' gives alt 3, and
    			// only two characters are peeked.
    			int LA79_2 = input.LA(2);

    			if ( (LA79_2 == 'c') )
    			{
    				alt79 = 2;
    			}
    			else if ( (LA79_2 == 'C') )
    			{
    				alt79 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 79, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 79, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt79)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:130:6: octavo
    		        {
    		        	// On 'octava' this fails only at the final character, where 'o' is
    		        	// expected and 'a' is found.
    		        	Match("octavo"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:131:5: Octavo
    		        {
    		        	Match("Octavo"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:132:5: OCTAVO
    		        {
    		        	Match("OCTAVO"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCTAVO"

    // $ANTLR start "OCTUBRE"
    [GrammarRule("OCTUBRE")]
    private void mOCTUBRE()
    {
    	try
    	{
            // OCTUBRE is the token-type constant that this rule reports.
            int _type = OCTUBRE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:134:4: ( octubre | Octubre | OCTUBRE )
    		int alt80 = 3;
    		int LA80_0 = input.LA(1);

    		if ( (LA80_0 == 'o') )
    		{
    			alt80 = 1;
    		}
    		else if ( (LA80_0 == 'O') )
    		{
    			// 'Octubre' and 'OCTUBRE' are separated by the second character alone. Everything
    			// from 't' onward is left for Match to verify.
    			int LA80_2 = input.LA(2);

    			if ( (LA80_2 == 'c') )
    			{
    				alt80 = 2;
    			}
    			else if ( (LA80_2 == 'C') )
    			{
    				alt80 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 80, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 80, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt80)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:134:7: octubre
    		        {
    		        	// 'octubre' parts from 'octava' and 'octavo' at the fourth character, 'u'
    		        	// versus 'a'.
    		        	Match("octubre"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:135:5: Octubre
    		        {
    		        	Match("Octubre"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:136:5: OCTUBRE
    		        {
    		        	Match("OCTUBRE"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OCTUBRE"

    // $ANTLR start "ONCE"
    [GrammarRule("ONCE")]
    private void mONCE()
    {
    	try
    	{
            // ONCE is the token-type constant that this rule reports.
            int _type = ONCE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:138:2: ( once | Once | ONCE )
    		int alt81 = 3;
    		int LA81_0 = input.LA(1);

    		if ( (LA81_0 == 'o') )
    		{
    			alt81 = 1;
    		}
    		else if ( (LA81_0 == 'O') )
    		{
    			int LA81_2 = input.LA(2);

    			// After 'O' the second letter tested here is 'n', unlike the 'c' tested in the OCH
    			// and OCT rules above.
    			if ( (LA81_2 == 'n') )
    			{
    				alt81 = 2;
    			}
    			else if ( (LA81_2 == 'N') )
    			{
    				alt81 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 81, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 81, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt81)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:138:5: once
    		        {
    		        	// The same prefix also begins ONCEAVA and ONCEAVO. On input 'onceava' this
    		        	// Match would succeed after four characters and leave 'ava' in the stream.
    		        	Match("once"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:139:5: Once
    		        {
    		        	Match("Once"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:140:5: ONCE
    		        {
    		        	Match("ONCE"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "ONCE"

    // $ANTLR start "ONCEAVA"
    [GrammarRule("ONCEAVA")]
    private void mONCEAVA()
    {
    	try
    	{
            // ONCEAVA is the token-type constant that this rule reports.
            int _type = ONCEAVA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:142:3: ( onceava | Onceava | ONCEAVA )
    		int alt82 = 3;
    		int LA82_0 = input.LA(1);

    		if ( (LA82_0 == 'o') )
    		{
    			alt82 = 1;
    		}
    		else if ( (LA82_0 == 'O') )
    		{
    			// For example, 'Onceava' gives LA(2) = 'n' and alt 2, while 'ONCEAVA' gives 'N'
    			// and alt 3.
    			int LA82_2 = input.LA(2);

    			if ( (LA82_2 == 'n') )
    			{
    				alt82 = 2;
    			}
    			else if ( (LA82_2 == 'N') )
    			{
    				alt82 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 82, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 82, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt82)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:142:6: onceava
    		        {
    		        	// 'onceava' shares six characters with 'onceavo', so on that input Match
    		        	// fails only at the seventh character.
    		        	Match("onceava"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:143:5: Onceava
    		        {
    		        	Match("Onceava"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:144:5: ONCEAVA
    		        {
    		        	Match("ONCEAVA"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "ONCEAVA"

    // $ANTLR start "ONCEAVO"
    [GrammarRule("ONCEAVO")]
    private void mONCEAVO()
    {
    	try
    	{
            // ONCEAVO is the token-type constant that this rule reports.
            int _type = ONCEAVO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:146:3: ( onceavo | Onceavo | ONCEAVO )
    		int alt83 = 3;
    		int LA83_0 = input.LA(1);

    		if ( (LA83_0 == 'o') )
    		{
    			alt83 = 1;
    		}
    		else if ( (LA83_0 == 'O') )
    		{
    			// The case of the second character alone picks between the capitalised spelling
    			// and the all-caps spelling.
    			int LA83_2 = input.LA(2);

    			if ( (LA83_2 == 'n') )
    			{
    				alt83 = 2;
    			}
    			else if ( (LA83_2 == 'N') )
    			{
    				alt83 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 83, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 83, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt83)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:146:6: onceavo
    		        {
    		        	// On the shorter input 'once', Match runs out of matching characters after
    		        	// the fourth and fails at the fifth.
    		        	Match("onceavo"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:147:5: Onceavo
    		        {
    		        	Match("Onceavo"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:148:5: ONCEAVO
    		        {
    		        	Match("ONCEAVO"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "ONCEAVO"

    // $ANTLR start "OTONO"
    [GrammarRule("OTONO")]
    private void mOTONO()
    {
    	try
    	{
            // OTONO is the token-type constant, and all six spellings below report it.
            int _type = OTONO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:150:2: ( otono | Otono | OTONO | otoño | Otoño | OTOÑO )
    		int alt84 = 6;
    		// All six spellings share their first three letters and first differ at the fourth,
    		// where 'n' and 'ñ' split. The decision may therefore peek four characters deep before
    		// it chooses.
    		int LA84_0 = input.LA(1);

    		// The lowercase branch accepts only a lowercase 't' in position 2 and 'o' in position
    		// 3. Then 'n' picks alt 1 and 'ñ' picks alt 4. For example, 'otoño' peeks o, t, o, ñ
    		// and selects alt 4.
    		if ( (LA84_0 == 'o') )
    		{
    			int LA84_1 = input.LA(2);

    			if ( (LA84_1 == 't') )
    			{
    				int LA84_3 = input.LA(3);

    				if ( (LA84_3 == 'o') )
    				{
    					int LA84_6 = input.LA(4);

    					if ( (LA84_6 == 'n') )
    					{
    						alt84 = 1;
    					}
    					else if ( (LA84_6 == 'ñ') )
    					{
    						// 'ñ' is a single char literal, so only the precomposed letter
    						// qualifies. An 'n' followed by a separate combining tilde is read as
    						// 'n' and selects alt 1, whose Match then fails at the combining mark.
    						alt84 = 4;
    					}
    					else
    					{
    						// The fourth character is neither 'n' nor 'ñ', as in 'otoxo', so the
    						// error is reported at depth 4 from decision state 6.
    						NoViableAltException nvae =
    							new NoViableAltException("", 84, 6, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					// The third character is not 'o', so input such as 'otO' fails at depth 3.
    					NoViableAltException nvae =
    						new NoViableAltException("", 84, 3, input, 3);

    					throw nvae;

    				}
    			}
    			else
    			{
    				// A lowercase 'o' followed by anything but 't' fails at depth 2. An uppercase
    				// 'T' is not accepted after a lowercase first letter.
    				NoViableAltException nvae =
    					new NoViableAltException("", 84, 1, input, 2);

    				throw nvae;

    			}
    		}
    		else if ( (LA84_0 == 'O') )
    		{
    			// After 'O', a lowercase 't' commits to the capitalised alts 2 and 5, and an
    			// uppercase 'T' commits to the all-caps alts 3 and 6. The third and fourth
    			// characters must then keep that same case.
    			int LA84_2 = input.LA(2);

    			if ( (LA84_2 == 't') )
    			{
    				int LA84_4 = input.LA(3);

    				if ( (LA84_4 == 'o') )
    				{
    					int LA84_7 = input.LA(4);

    					if ( (LA84_7 == 'n') )
    					{
    						alt84 = 2;
    					}
    					else if ( (LA84_7 == 'ñ') )
    					{
    						alt84 = 5;
    					}
    					else
    					{
    						NoViableAltException nvae =
    							new NoViableAltException("", 84, 7, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					// Input such as 'OtO' fails here at depth 3, because the capitalised
    					// branch requires a lowercase 'o' in the third position.
    					NoViableAltException nvae =
    						new NoViableAltException("", 84, 4, input, 3);

    					throw nvae;

    				}
    			}
    			else if ( (LA84_2 == 'T') )
    			{
    				int LA84_5 = input.LA(3);

    				// For example, 'OTOÑO' peeks O, T, O, Ñ and selects alt 6. 'OTONO' differs
    				// only at the fourth peek and selects alt 3.
    				if ( (LA84_5 == 'O') )
    				{
    					int LA84_8 = input.LA(4);

    					if ( (LA84_8 == 'N') )
    					{
    						alt84 = 3;
    					}
    					else if ( (LA84_8 == 'Ñ') )
    					{
    						alt84 = 6;
    					}
    					else
    					{
    						NoViableAltException nvae =
    							new NoViableAltException("", 84, 8, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					// Mixed case such as 'OTono' is rejected at the third character, before
    					// any input is consumed.
    					NoViableAltException nvae =
    						new NoViableAltException("", 84, 5, input, 3);

    					throw nvae;

    				}
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 84, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			// Only 'o' and 'O' can start this rule, and any other first character fails at
    			// depth 1.
    			NoViableAltException nvae =
    				new NoViableAltException("", 84, 0, input, 1);

    			throw nvae;

    		}
    		// The lookahead has already confirmed the first four characters, so each Match below
    		// can fail only at the fifth character.
    		switch (alt84)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:150:5: otono
    		        {
    		        	Match("otono"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:151:5: Otono
    		        {
    		        	Match("Otono"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:152:5: OTONO
    		        {
    		        	Match("OTONO"); 


    		        }
    		        break;
    		    case 4:
    		        // DateReferenceGrammarEs.g:153:5: otoño
    		        {
    		        	Match("otoño"); 


    		        }
    		        break;
    		    case 5:
    		        // DateReferenceGrammarEs.g:154:5: Otoño
    		        {
    		        	Match("Otoño"); 


    		        }
    		        break;
    		    case 6:
    		        // DateReferenceGrammarEs.g:155:5: OTOÑO
    		        {
    		        	Match("OTOÑO"); 


    		        }
    		        break;

    		}
            // Every spelling, accented or not, yields the same OTONO type.
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "OTONO"

    // $ANTLR start "PARTE"
    [GrammarRule("PARTE")]
    private void mPARTE()
    {
    	try
    	{
            // PARTE is the token-type constant that this rule reports.
            int _type = PARTE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:157:4: ( parte | Parte | PARTE )
    		int alt85 = 3;
    		int LA85_0 = input.LA(1);

    		// A lowercase 'p' alone selects alt 1, even though 'p' also begins the other rules
    		// below. If this method were entered on 'pm', it would fail inside Match at the second
    		// character.
    		if ( (LA85_0 == 'p') )
    		{
    			alt85 = 1;
    		}
    		else if ( (LA85_0 == 'P') )
    		{
    			// The second-character test here is 'a' versus 'A'.
    			int LA85_2 = input.LA(2);

    			if ( (LA85_2 == 'a') )
    			{
    				alt85 = 2;
    			}
    			else if ( (LA85_2 == 'A') )
    			{
    				alt85 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 85, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 85, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt85)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:157:7: parte
    		        {
    		        	// Consumes five characters and leaves whatever follows unread.
    		        	Match("parte"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:158:5: Parte
    		        {
    		        	Match("Parte"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:159:5: PARTE
    		        {
    		        	Match("PARTE"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PARTE"

    // $ANTLR start "PERIODO"
    [GrammarRule("PERIODO")]
    private void mPERIODO()
    {
    	try
    	{
            // PERIODO is the token-type constant, and all six spellings below report it.
            int _type = PERIODO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:161:4: ( periodo | Periodo | PERIODO | período | Período | PERÍODO )
    		int alt86 = 6;
    		// As in OTONO, the accented and unaccented spellings first differ at the fourth
    		// character, 'i' versus 'í', so the decision peeks four characters deep.
    		int LA86_0 = input.LA(1);

    		if ( (LA86_0 == 'p') )
    		{
    			int LA86_1 = input.LA(2);

    			if ( (LA86_1 == 'e') )
    			{
    				int LA86_3 = input.LA(3);

    				if ( (LA86_3 == 'r') )
    				{
    					int LA86_6 = input.LA(4);

    					// For example, 'período' peeks p, e, r, í and selects alt 4, while
    					// 'periodo' has 'i' in the same position and selects alt 1.
    					if ( (LA86_6 == 'i') )
    					{
    						alt86 = 1;
    					}
    					else if ( (LA86_6 == 'í') )
    					{
    						alt86 = 4;
    					}
    					else
    					{
    						// The fourth character is neither form of 'i', as in 'perxodo', so the
    						// error is reported at depth 4 from state 6.
    						NoViableAltException nvae =
    							new NoViableAltException("", 86, 6, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					NoViableAltException nvae =
    						new NoViableAltException("", 86, 3, input, 3);

    					throw nvae;

    				}
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 86, 1, input, 2);

    				throw nvae;

    			}
    		}
    		else if ( (LA86_0 == 'P') )
    		{
    			int LA86_2 = input.LA(2);

    			// 'Pe' leads to the capitalised alts 2 and 5, and 'PE' leads to the all-caps alts
    			// 3 and 6. After that, the third character must be 'r' or 'R' respectively.
    			if ( (LA86_2 == 'e') )
    			{
    				int LA86_4 = input.LA(3);

    				if ( (LA86_4 == 'r') )
    				{
    					int LA86_7 = input.LA(4);

    					if ( (LA86_7 == 'i') )
    					{
    						alt86 = 2;
    					}
    					else if ( (LA86_7 == 'í') )
    					{
    						alt86 = 5;
    					}
    					else
    					{
    						NoViableAltException nvae =
    							new NoViableAltException("", 86, 7, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					// 'PeR' is rejected here at depth 3, because the capitalised branch needs
    					// a lowercase 'r'.
    					NoViableAltException nvae =
    						new NoViableAltException("", 86, 4, input, 3);

    					throw nvae;

    				}
    			}
    			else if ( (LA86_2 == 'E') )
    			{
    				int LA86_5 = input.LA(3);

    				if ( (LA86_5 == 'R') )
    				{
    					int LA86_8 = input.LA(4);

    					if ( (LA86_8 == 'I') )
    					{
    						alt86 = 3;
    					}
    					else if ( (LA86_8 == 'Í') )
    					{
    						alt86 = 6;
    					}
    					else
    					{
    						// The uppercase 'Í' is tested only after 'PER', so 'PERíODO' fails
    						// here at depth 4 from state 8.
    						NoViableAltException nvae =
    							new NoViableAltException("", 86, 8, input, 4);

    						throw nvae;

    					}
    				}
    				else
    				{
    					NoViableAltException nvae =
    						new NoViableAltException("", 86, 5, input, 3);

    					throw nvae;

    				}
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 86, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 86, 0, input, 1);

    			throw nvae;

    		}
    		// With four characters already confirmed, each Match can fail only from the fifth
    		// character onward. For example, 'periodx' fails at its last character.
    		switch (alt86)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:161:7: periodo
    		        {
    		        	Match("periodo"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:162:5: Periodo
    		        {
    		        	Match("Periodo"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:163:5: PERIODO
    		        {
    		        	Match("PERIODO"); 


    		        }
    		        break;
    		    case 4:
    		        // DateReferenceGrammarEs.g:164:5: período
    		        {
    		        	Match("período"); 


    		        }
    		        break;
    		    case 5:
    		        // DateReferenceGrammarEs.g:165:5: Período
    		        {
    		        	Match("Período"); 


    		        }
    		        break;
    		    case 6:
    		        // DateReferenceGrammarEs.g:166:5: PERÍODO
    		        {
    		        	Match("PERÍODO"); 


    		        }
    		        break;

    		}
            // Every spelling, accented or not, yields the same PERIODO type.
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PERIODO"

    // $ANTLR start "PM"
    [GrammarRule("PM")]
    private void mPM()
    {
    	try
    	{
            // PM is the token-type constant that this rule reports.
            int _type = PM;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:168:2: ( pm | Pm | PM )
    		int alt87 = 3;
    		int LA87_0 = input.LA(1);

    		// For this two-letter word, 'p' picks alt 1 at once, while 'P' needs the second
    		// character. For example, 'Pm' gives alt 2, 'PM' gives alt 3, and 'pM' takes alt 1 and
    		// fails in Match at the 'M'.
    		if ( (LA87_0 == 'p') )
    		{
    			alt87 = 1;
    		}
    		else if ( (LA87_0 == 'P') )
    		{
    			// For the uppercase spellings, the second peek is the last character of the word.
    			// Once alt 2 or alt 3 is chosen, both characters have already been seen.
    			int LA87_2 = input.LA(2);

    			if ( (LA87_2 == 'm') )
    			{
    				alt87 = 2;
    			}
    			else if ( (LA87_2 == 'M') )
    			{
    				alt87 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 87, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 87, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt87)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:168:5: pm
    		        {
    		        	// Consumes two characters, and any text after 'pm' is left for the next
    		        	// token.
    		        	Match("pm"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:169:5: Pm
    		        {
    		        	Match("Pm"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:170:5: PM
    		        {
    		        	Match("PM"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PM"

    // $ANTLR start "POR"
    [GrammarRule("POR")]
    private void mPOR()
    {
    	try
    	{
            // POR is the token-type constant that this rule reports.
            int _type = POR;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:172:3: ( por | Por | POR )
    		int alt88 = 3;
    		int LA88_0 = input.LA(1);

    		if ( (LA88_0 == 'p') )
    		{
    			alt88 = 1;
    		}
    		else if ( (LA88_0 == 'P') )
    		{
    			// The second-character test is 'o' versus 'O'. For 'Por', that leaves only the
    			// final 'r' to be checked when Match runs.
    			int LA88_2 = input.LA(2);

    			if ( (LA88_2 == 'o') )
    			{
    				alt88 = 2;
    			}
    			else if ( (LA88_2 == 'O') )
    			{
    				alt88 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 88, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 88, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt88)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:172:6: por
    		        {
    		        	// Consumes three characters and leaves whatever follows unread.
    		        	Match("por"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:173:5: Por
    		        {
    		        	Match("Por"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:174:5: POR
    		        {
    		        	Match("POR"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "POR"

    // $ANTLR start "PRIMAVERA"
    [GrammarRule("PRIMAVERA")]
    private void mPRIMAVERA()
    {
    	try
    	{
            // PRIMAVERA is the token-type constant that this rule reports.
            int _type = PRIMAVERA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:176:4: ( primavera | Primavera | PRIMAVERA )
    		int alt89 = 3;
    		// PRIMAVERA, PRIMER, PRIMERA, PRIMERO and PRINCIPIOS all begin with 'pri', yet each of
    		// their decisions inspects at most two characters. Which of these words is actually
    		// present is settled only by each Match.
    		int LA89_0 = input.LA(1);

    		if ( (LA89_0 == 'p') )
    		{
    			alt89 = 1;
    		}
    		else if ( (LA89_0 == 'P') )
    		{
    			int LA89_2 = input.LA(2);

    			if ( (LA89_2 == 'r') )
    			{
    				alt89 = 2;
    			}
    			else if ( (LA89_2 == 'R') )
    			{
    				alt89 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 89, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 89, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt89)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:176:7: primavera
    		        {
    		        	// This literal has nine characters. On 'primer', Match fails at the fifth
    		        	// character, where 'a' is expected and 'e' is found.
    		        	Match("primavera"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:177:5: Primavera
    		        {
    		        	Match("Primavera"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:178:5: PRIMAVERA
    		        {
    		        	Match("PRIMAVERA"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PRIMAVERA"

    // $ANTLR start "PRIMER"
    [GrammarRule("PRIMER")]
    private void mPRIMER()
    {
    	try
    	{
            // PRIMER is the token-type constant that this rule reports.
            int _type = PRIMER;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:180:3: ( primer | Primer | PRIMER )
    		int alt90 = 3;
    		int LA90_0 = input.LA(1);

    		if ( (LA90_0 == 'p') )
    		{
    			alt90 = 1;
    		}
    		else if ( (LA90_0 == 'P') )
    		{
    			// The second character must be 'r' or 'R', and its case chooses between alt 2 and
    			// alt 3.
    			int LA90_2 = input.LA(2);

    			if ( (LA90_2 == 'r') )
    			{
    				alt90 = 2;
    			}
    			else if ( (LA90_2 == 'R') )
    			{
    				alt90 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 90, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 90, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt90)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:180:6: primer
    		        {
    		        	// Consumes six characters and stops. On 'primera' or 'primero' it would
    		        	// succeed and leave the final letter unread.
    		        	Match("primer"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:181:5: Primer
    		        {
    		        	Match("Primer"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:182:5: PRIMER
    		        {
    		        	Match("PRIMER"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PRIMER"

    // $ANTLR start "PRIMERA"
    [GrammarRule("PRIMERA")]
    private void mPRIMERA()
    {
    	try
    	{
            // PRIMERA is the token-type constant that this rule reports.
            int _type = PRIMERA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:184:3: ( primera | Primera | PRIMERA )
    		int alt91 = 3;
    		int LA91_0 = input.LA(1);

    		if ( (LA91_0 == 'p') )
    		{
    			alt91 = 1;
    		}
    		else if ( (LA91_0 == 'P') )
    		{
    			// For example, 'Primera' gives 'r' and alt 2, while 'PRIMERA' gives 'R' and alt 3.
    			int LA91_2 = input.LA(2);

    			if ( (LA91_2 == 'r') )
    			{
    				alt91 = 2;
    			}
    			else if ( (LA91_2 == 'R') )
    			{
    				alt91 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 91, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 91, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt91)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:184:6: primera
    		        {
    		        	// 'primera' shares six characters with 'primero', so the seventh character
    		        	// decides whether this Match succeeds.
    		        	Match("primera"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:185:5: Primera
    		        {
    		        	Match("Primera"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:186:5: PRIMERA
    		        {
    		        	Match("PRIMERA"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PRIMERA"

    // $ANTLR start "PRIMERO"
    [GrammarRule("PRIMERO")]
    private void mPRIMERO()
    {
    	try
    	{
            // PRIMERO is the token-type constant that this rule reports.
            int _type = PRIMERO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:188:4: ( primero | Primero | PRIMERO )
    		int alt92 = 3;
    		int LA92_0 = input.LA(1);

    		if ( (LA92_0 == 'p') )
    		{
    			alt92 = 1;
    		}
    		else if ( (LA92_0 == 'P') )
    		{
    			// Only two characters are peeked, so 'PRimero' picks alt 3 and fails in Match at
    			// the 'i'.
    			int LA92_2 = input.LA(2);

    			if ( (LA92_2 == 'r') )
    			{
    				alt92 = 2;
    			}
    			else if ( (LA92_2 == 'R') )
    			{
    				alt92 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 92, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 92, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt92)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:188:7: primero
    		        {
    		        	// On 'primera', this Match fails at the final character, where 'o' is
    		        	// expected and 'a' is found.
    		        	Match("primero"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:189:5: Primero
    		        {
    		        	Match("Primero"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:190:5: PRIMERO
    		        {
    		        	Match("PRIMERO"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PRIMERO"

    // $ANTLR start "PRINCIPIOS"
    [GrammarRule("PRINCIPIOS")]
    private void mPRINCIPIOS()
    {
    	try
    	{
            // PRINCIPIOS is the token-type constant that this rule reports.
            int _type = PRINCIPIOS;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:192:5: ( principios | Principios | PRINCIPIOS )
    		int alt93 = 3;
    		int LA93_0 = input.LA(1);

    		if ( (LA93_0 == 'p') )
    		{
    			alt93 = 1;
    		}
    		else if ( (LA93_0 == 'P') )
    		{
    			// The second-character test is 'r' versus 'R', the same test used by the other
    			// 'pri' rules.
    			int LA93_2 = input.LA(2);

    			if ( (LA93_2 == 'r') )
    			{
    				alt93 = 2;
    			}
    			else if ( (LA93_2 == 'R') )
    			{
    				alt93 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 93, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 93, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt93)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:192:7: principios
    		        {
    		        	// This is the longest literal in the file, at ten characters. On 'primer',
    		        	// Match fails at the fourth character, where 'n' is expected.
    		        	Match("principios"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:193:5: Principios
    		        {
    		        	Match("Principios"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:194:5: PRINCIPIOS
    		        {
    		        	Match("PRINCIPIOS"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "PRINCIPIOS"

    // $ANTLR start "QUINCE"
    [GrammarRule("QUINCE")]
    private void mQUINCE()
    {
    	try
    	{
            // QUINCE is the token-type constant that this rule reports.
            int _type = QUINCE;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:196:3: ( quince | Quince | QUINCE )
    		int alt94 = 3;
    		int LA94_0 = input.LA(1);

    		// Only 'q' and 'Q' are accepted as first characters. For uppercase input, the second
    		// test is 'u' versus 'U'.
    		if ( (LA94_0 == 'q') )
    		{
    			alt94 = 1;
    		}
    		else if ( (LA94_0 == 'Q') )
    		{
    			int LA94_2 = input.LA(2);

    			if ( (LA94_2 == 'u') )
    			{
    				alt94 = 2;
    			}
    			else if ( (LA94_2 == 'U') )
    			{
    				alt94 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 94, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 94, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt94)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:196:6: quince
    		        {
    		        	// 'quince' is a prefix of 'quinceava' and 'quinceavo'. On those inputs
    		        	// this Match succeeds after six characters and leaves the rest unread.
    		        	Match("quince"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:197:5: Quince
    		        {
    		        	Match("Quince"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:198:5: QUINCE
    		        {
    		        	Match("QUINCE"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "QUINCE"

    // $ANTLR start "QUINCEAVA"
    [GrammarRule("QUINCEAVA")]
    private void mQUINCEAVA()
    {
    	try
    	{
            // QUINCEAVA is the token-type constant that this rule reports.
            int _type = QUINCEAVA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:200:3: ( quinceava | Quinceava | QUINCEAVA )
    		int alt95 = 3;
    		int LA95_0 = input.LA(1);

    		if ( (LA95_0 == 'q') )
    		{
    			alt95 = 1;
    		}
    		else if ( (LA95_0 == 'Q') )
    		{
    			// For example, 'Quinceava' gives 'u' and alt 2, while 'QUINCEAVA' gives 'U' and
    			// alt 3.
    			int LA95_2 = input.LA(2);

    			if ( (LA95_2 == 'u') )
    			{
    				alt95 = 2;
    			}
    			else if ( (LA95_2 == 'U') )
    			{
    				alt95 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 95, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 95, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt95)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:200:6: quinceava
    		        {
    		        	// 'quinceava' shares eight characters with 'quinceavo', so on that input
    		        	// Match fails only at the ninth character.
    		        	Match("quinceava"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:201:5: Quinceava
    		        {
    		        	Match("Quinceava"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:202:5: QUINCEAVA
    		        {
    		        	Match("QUINCEAVA"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "QUINCEAVA"

    // $ANTLR start "QUINCEAVO"
    [GrammarRule("QUINCEAVO")]
    private void mQUINCEAVO()
    {
    	try
    	{
            // QUINCEAVO is the token-type constant that this rule reports.
            int _type = QUINCEAVO;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:204:3: ( quinceavo | Quinceavo | QUINCEAVO )
    		int alt96 = 3;
    		int LA96_0 = input.LA(1);

    		if ( (LA96_0 == 'q') )
    		{
    			alt96 = 1;
    		}
    		else if ( (LA96_0 == 'Q') )
    		{
    			// Mixed case after the second character, as in 'QUinceavo', still selects alt 3
    			// and is caught later by Match.
    			int LA96_2 = input.LA(2);

    			if ( (LA96_2 == 'u') )
    			{
    				alt96 = 2;
    			}
    			else if ( (LA96_2 == 'U') )
    			{
    				alt96 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 96, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 96, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt96)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:204:6: quinceavo
    		        {
    		        	// On 'quince', Match runs past the sixth character and fails at the
    		        	// seventh.
    		        	Match("quinceavo"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:205:5: Quinceavo
    		        {
    		        	Match("Quinceavo"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:206:5: QUINCEAVO
    		        {
    		        	Match("QUINCEAVO"); 


    		        }
    		        break;

    		}
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "QUINCEAVO"

    // $ANTLR start "QUINTA"
    [GrammarRule("QUINTA")]
    private void mQUINTA()
    {
    	try
    	{
            // QUINTA is the token-type constant that this rule reports.
            int _type = QUINTA;
    		int _channel = DefaultTokenChannel;
    		// DateReferenceGrammarEs.g:208:3: ( quinta | Quinta | QUINTA )
    		int alt97 = 3;
    		int LA97_0 = input.LA(1);

    		if ( (LA97_0 == 'q') )
    		{
    			alt97 = 1;
    		}
    		else if ( (LA97_0 == 'Q') )
    		{
    			// The second-character test is 'u' versus 'U', the same test as in the QUINCE
    			// rules.
    			int LA97_2 = input.LA(2);

    			if ( (LA97_2 == 'u') )
    			{
    				alt97 = 2;
    			}
    			else if ( (LA97_2 == 'U') )
    			{
    				alt97 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae =
    					new NoViableAltException("", 97, 2, input, 2);

    				throw nvae;

    			}
    		}
    		else
    		{
    			NoViableAltException nvae =
    				new NoViableAltException("", 97, 0, input, 1);

    			throw nvae;

    		}
    		switch (alt97)
    		{
    		    case 1:
    		        // DateReferenceGrammarEs.g:208:6: quinta
    		        {
    		        	// On 'quince', Match fails at the fifth character, where 't' is expected
    		        	// and 'c' is found.
    		        	Match("quinta"); 


    		        }
    		        break;
    		    case 2:
    		        // DateReferenceGrammarEs.g:209:5: Quinta
    		        {
    		        	Match("Quinta"); 


    		        }
    		        break;
    		    case 3:
    		        // DateReferenceGrammarEs.g:210:5: QUINTA
    		        {
    		        	Match("QUINTA"); 


    		        }
    		        break;

    		}
            // Reached only after the chosen Match has returned, and it sets the type and channel
            // for the QUINTA token.
            state.type = _type;
            state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "QUINTA"
}

}
