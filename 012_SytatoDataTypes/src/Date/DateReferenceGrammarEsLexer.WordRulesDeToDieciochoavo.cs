/*
 * Turns the Spanish words de, del, desde, después, década, décadas, décima, décimo, dic,
 * diciembre, diecinueve, dieciocho and the -ava/-avo ordinals of the last two into tokens for one
 * partial lexer class. Each rule method peeks at up to six upcoming characters with input.LA to
 * pick which spelling is present: all lowercase, capitalized, all capitals, and for some words the
 * same three with an accented é or É. It then calls Match on that whole literal to consume it.
 * Prediction inspects only the characters that differ between spellings, so Match is what checks
 * the rest and rejects any other text. When prediction meets an unknown character it throws
 * NoViableAltException before consuming anything; otherwise the method ends by writing its token
 * type and the default channel into the shared state that the ANTLR lexer reads to build the
 * token.
 */
namespace Sytato.DataTypes.Date
{
    using Antlr.Runtime;
    using IList 		= System.Collections.IList;
    using ArrayList 	= System.Collections.ArrayList;

    using IDictionary	= System.Collections.IDictionary;
    using Hashtable 	= System.Collections.Hashtable;


    internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase {
    	// $ANTLR start "DE"
    	[GrammarRule("DE")]
    	private void mDE()
    	{
    		// The token type and channel are held in locals and copied into state only at the very
    		// end, so a rule that throws partway leaves state.type and state.channel as they were.
    		int _type = DE;
    		// No rule in this group diverts its token to another channel; each one uses the
    		// default.
    		int _channel = DefaultTokenChannel;

    		// ( 'de' | 'De' | 'DE' )
    		int alt185 = 3;
    		// LA(1) peeks without consuming. Here a lowercase d can only start 'de', so
    		// alternative 1 is chosen at once and the 'e' is left for Match to check. A mixed form
    		// such as 'dE' is therefore predicted as 'de' and then rejected inside Match.
    		int LA185_0 = input.LA(1);
    		if ( (LA185_0 == 'd') )
    		{
    			alt185 = 1;
    		}
    		else if ( (LA185_0 == 'D') )
    		{
    			// After a capital D, the second character separates 'De' from 'DE'; for input
    			// 'DE', LA(2) is 'E' and alternative 3 is chosen.
    			int LA185_2 = input.LA(2);
    			if ( (LA185_2 == 'e') )
    			{
    				alt185 = 2;
    			}
    			else if ( (LA185_2 == 'E') )
    			{
    				alt185 = 3;
    			}
    			else
    			{
    				// Any other second character means no spelling of the word fits, and the
    				// exception is raised before a single character has been consumed.
    				NoViableAltException nvae_d185s2 =
    					new NoViableAltException("", 39, 2, input, 2);

    				throw nvae_d185s2;
    			}
    		}
    		else
    		{
    			// A first character other than d or D fails the same way. The numeric arguments
    			// differ between the two throw sites, so each failure point raises a distinct
    			// exception.
    			NoViableAltException nvae_d185s0 =
    				new NoViableAltException("", 39, 0, input, 1);

    			throw nvae_d185s0;
    		}
    		// Match consumes the whole literal from the current position, since LA never advanced
    		// it. It therefore enforces the characters that prediction skipped and rejects input
    		// that diverges partway.
    		switch (alt185)
    		{
    			case 1 :
    				// 'de'
    				{
    				Match("de"); 

    				}
    				break;
    			case 2 :
    				// 'De'
    				{
    				Match("De"); 

    				}
    				break;
    			case 3 :
    				// 'DE'
    				{
    				Match("DE"); 

    				}
    				break;

    		}

        	// Reached once Match completes without throwing; this is how the token type DE is
        	// handed back to the lexer.
        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DE"

    	// $ANTLR start "DECADA"
    	[GrammarRule("DECADA")]
    	private void mDECADA()
    	{
    		int _type = DECADA;
    		int _channel = DefaultTokenChannel;

    		// ( 'decada' | 'Decada' | 'DECADA' | 'década' | 'Década' | 'DÉCADA' )
    		int alt186 = 6;
    		// A lowercase first letter is not enough here. 'decada' and 'década' differ at the
    		// second character, so LA(2) is read in this branch too.
    		int LA186_0 = input.LA(1);
    		if ( (LA186_0 == 'd') )
    		{
    			int LA186_1 = input.LA(2);
    			if ( (LA186_1 == 'e') )
    			{
    				alt186 = 1;
    			}
    			else if ( (LA186_1 == '\u00E9') )
    			{
    				alt186 = 4;
    			}
    			else
    			{
    				NoViableAltException nvae_d186s1 =
    					new NoViableAltException("", 40, 1, input, 2);

    				throw nvae_d186s1;
    			}
    		}
    		else if ( (LA186_0 == 'D') )
    		{
    			int LA186_2 = input.LA(2);
    			if ( (LA186_2 == 'e') )
    			{
    				alt186 = 2;
    			}
    			else if ( (LA186_2 == 'E') )
    			{
    				alt186 = 3;
    			}
    			else if ( (LA186_2 == '\u00E9') )
    			{
    				alt186 = 5;
    			}
    			else if ( (LA186_2 == '\u00C9') )
    			{
    				alt186 = 6;
    			}
    			else
    			{
    				// A second character outside these four, such as a digit, ends prediction here
    				// with nothing consumed.
    				NoViableAltException nvae_d186s2 =
    					new NoViableAltException("", 40, 2, input, 2);

    				throw nvae_d186s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d186s0 =
    				new NoViableAltException("", 40, 0, input, 1);

    			throw nvae_d186s0;
    		}
    		// Cases 3 and 6 differ only in the accented capital. A mixed spelling such as 'DEcada'
    		// is predicted as alternative 3 and then rejected by Match at the third character, c
    		// versus C.
    		switch (alt186)
    		{
    			case 1 :
    				// 'decada'
    				{
    				Match("decada"); 

    				}
    				break;
    			case 2 :
    				// 'Decada'
    				{
    				Match("Decada"); 

    				}
    				break;
    			case 3 :
    				// 'DECADA'
    				{
    				Match("DECADA"); 

    				}
    				break;
    			case 4 :
    				// 'década'
    				{
    				Match("década"); 

    				}
    				break;
    			case 5 :
    				// 'Década'
    				{
    				Match("Década"); 

    				}
    				break;
    			case 6 :
    				// 'DÉCADA'
    				{
    				Match("DÉCADA"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DECADA"

    	// $ANTLR start "DECADAS"
    	[GrammarRule("DECADAS")]
    	private void mDECADAS()
    	{
    		int _type = DECADAS;
    		int _channel = DefaultTokenChannel;

    		// ( 'decadas' | 'Decadas' | 'DECADAS' | 'décadas' | 'Décadas' | 'DÉCADAS' )
    		int alt187 = 6;
    		// Prediction is character for character the same as for the singular word. Only the
    		// Match literals, which end in an extra s, differ, so the predicted characters alone
    		// do not tell the two words apart.
    		int LA187_0 = input.LA(1);
    		if ( (LA187_0 == 'd') )
    		{
    			int LA187_1 = input.LA(2);
    			if ( (LA187_1 == 'e') )
    			{
    				alt187 = 1;
    			}
    			else if ( (LA187_1 == '\u00E9') )
    			{
    				alt187 = 4;
    			}
    			else
    			{
    				NoViableAltException nvae_d187s1 =
    					new NoViableAltException("", 41, 1, input, 2);

    				throw nvae_d187s1;
    			}
    		}
    		else if ( (LA187_0 == 'D') )
    		{
    			int LA187_2 = input.LA(2);
    			if ( (LA187_2 == 'e') )
    			{
    				alt187 = 2;
    			}
    			else if ( (LA187_2 == 'E') )
    			{
    				alt187 = 3;
    			}
    			else if ( (LA187_2 == '\u00E9') )
    			{
    				alt187 = 5;
    			}
    			else if ( (LA187_2 == '\u00C9') )
    			{
    				alt187 = 6;
    			}
    			else
    			{
    				NoViableAltException nvae_d187s2 =
    					new NoViableAltException("", 41, 2, input, 2);

    				throw nvae_d187s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d187s0 =
    				new NoViableAltException("", 41, 0, input, 1);

    			throw nvae_d187s0;
    		}
    		// Each literal is seven characters long. Match consumes all seven or rejects the
    		// input, so the singular form by itself cannot complete this rule.
    		switch (alt187)
    		{
    			case 1 :
    				// 'decadas'
    				{
    				Match("decadas"); 

    				}
    				break;
    			case 2 :
    				// 'Decadas'
    				{
    				Match("Decadas"); 

    				}
    				break;
    			case 3 :
    				// 'DECADAS'
    				{
    				Match("DECADAS"); 

    				}
    				break;
    			case 4 :
    				// 'décadas'
    				{
    				Match("décadas"); 

    				}
    				break;
    			case 5 :
    				// 'Décadas'
    				{
    				Match("Décadas"); 

    				}
    				break;
    			case 6 :
    				// 'DÉCADAS'
    				{
    				Match("DÉCADAS"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DECADAS"

    	// $ANTLR start "DECIMA"
    	[GrammarRule("DECIMA")]
    	private void mDECIMA()
    	{
    		int _type = DECIMA;
    		int _channel = DefaultTokenChannel;

    		// ( 'decima' | 'Decima' | 'DECIMA' | 'décima' | 'Décima' | 'DÉCIMA' )
    		int alt188 = 6;
    		// This uses the same two-level prediction: the first letter decides the case, and the
    		// second decides case and accent. Letters after the second are never peeked here.
    		int LA188_0 = input.LA(1);
    		if ( (LA188_0 == 'd') )
    		{
    			int LA188_1 = input.LA(2);
    			if ( (LA188_1 == 'e') )
    			{
    				alt188 = 1;
    			}
    			else if ( (LA188_1 == '\u00E9') )
    			{
    				alt188 = 4;
    			}
    			else
    			{
    				NoViableAltException nvae_d188s1 =
    					new NoViableAltException("", 42, 1, input, 2);

    				throw nvae_d188s1;
    			}
    		}
    		else if ( (LA188_0 == 'D') )
    		{
    			int LA188_2 = input.LA(2);
    			if ( (LA188_2 == 'e') )
    			{
    				alt188 = 2;
    			}
    			else if ( (LA188_2 == 'E') )
    			{
    				alt188 = 3;
    			}
    			else if ( (LA188_2 == '\u00E9') )
    			{
    				alt188 = 5;
    			}
    			else if ( (LA188_2 == '\u00C9') )
    			{
    				alt188 = 6;
    			}
    			else
    			{
    				NoViableAltException nvae_d188s2 =
    					new NoViableAltException("", 42, 2, input, 2);

    				throw nvae_d188s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d188s0 =
    				new NoViableAltException("", 42, 0, input, 1);

    			throw nvae_d188s0;
    		}
    		// Only the final letter separates these literals from those of the masculine rule that
    		// follows, and only Match checks it.
    		switch (alt188)
    		{
    			case 1 :
    				// 'decima'
    				{
    				Match("decima"); 

    				}
    				break;
    			case 2 :
    				// 'Decima'
    				{
    				Match("Decima"); 

    				}
    				break;
    			case 3 :
    				// 'DECIMA'
    				{
    				Match("DECIMA"); 

    				}
    				break;
    			case 4 :
    				// 'décima'
    				{
    				Match("décima"); 

    				}
    				break;
    			case 5 :
    				// 'Décima'
    				{
    				Match("Décima"); 

    				}
    				break;
    			case 6 :
    				// 'DÉCIMA'
    				{
    				Match("DÉCIMA"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DECIMA"

    	// $ANTLR start "DECIMO"
    	[GrammarRule("DECIMO")]
    	private void mDECIMO()
    	{
    		int _type = DECIMO;
    		int _channel = DefaultTokenChannel;

    		// ( 'decimo' | 'Decimo' | 'DECIMO' | 'décimo' | 'Décimo' | 'DÉCIMO' )
    		int alt189 = 6;
    		// This has the same shape as the feminine rule. Input 'decima' passes this prediction
    		// and then fails in Match at the sixth character, because 'decimo' is expected.
    		int LA189_0 = input.LA(1);
    		if ( (LA189_0 == 'd') )
    		{
    			int LA189_1 = input.LA(2);
    			if ( (LA189_1 == 'e') )
    			{
    				alt189 = 1;
    			}
    			else if ( (LA189_1 == '\u00E9') )
    			{
    				alt189 = 4;
    			}
    			else
    			{
    				NoViableAltException nvae_d189s1 =
    					new NoViableAltException("", 43, 1, input, 2);

    				throw nvae_d189s1;
    			}
    		}
    		else if ( (LA189_0 == 'D') )
    		{
    			int LA189_2 = input.LA(2);
    			if ( (LA189_2 == 'e') )
    			{
    				alt189 = 2;
    			}
    			else if ( (LA189_2 == 'E') )
    			{
    				alt189 = 3;
    			}
    			else if ( (LA189_2 == '\u00E9') )
    			{
    				alt189 = 5;
    			}
    			else if ( (LA189_2 == '\u00C9') )
    			{
    				alt189 = 6;
    			}
    			else
    			{
    				NoViableAltException nvae_d189s2 =
    					new NoViableAltException("", 43, 2, input, 2);

    				throw nvae_d189s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d189s0 =
    				new NoViableAltException("", 43, 0, input, 1);

    			throw nvae_d189s0;
    		}
    		switch (alt189)
    		{
    			case 1 :
    				// 'decimo'
    				{
    				Match("decimo"); 

    				}
    				break;
    			case 2 :
    				// 'Decimo'
    				{
    				Match("Decimo"); 

    				}
    				break;
    			case 3 :
    				// 'DECIMO'
    				{
    				Match("DECIMO"); 

    				}
    				break;
    			case 4 :
    				// 'décimo'
    				{
    				Match("décimo"); 

    				}
    				break;
    			case 5 :
    				// 'Décimo'
    				{
    				Match("Décimo"); 

    				}
    				break;
    			case 6 :
    				// 'DÉCIMO'
    				{
    				Match("DÉCIMO"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DECIMO"

    	// $ANTLR start "DEL"
    	[GrammarRule("DEL")]
    	private void mDEL()
    	{
    		int _type = DEL;
    		int _channel = DefaultTokenChannel;

    		// ( 'del' | 'Del' | 'DEL' )
    		int alt190 = 3;
    		// As in the 'de' rule, a lowercase d commits to 'del' at once. Both rules begin with
    		// the same two letters and differ only in the third letter that Match requires here.
    		int LA190_0 = input.LA(1);
    		if ( (LA190_0 == 'd') )
    		{
    			alt190 = 1;
    		}
    		else if ( (LA190_0 == 'D') )
    		{
    			// 'Del' and 'DEL' split on the second character; 'DEl' is predicted as 'DEL' and
    			// fails in Match on the final l.
    			int LA190_2 = input.LA(2);
    			if ( (LA190_2 == 'e') )
    			{
    				alt190 = 2;
    			}
    			else if ( (LA190_2 == 'E') )
    			{
    				alt190 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d190s2 =
    					new NoViableAltException("", 44, 2, input, 2);

    				throw nvae_d190s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d190s0 =
    				new NoViableAltException("", 44, 0, input, 1);

    			throw nvae_d190s0;
    		}
    		switch (alt190)
    		{
    			case 1 :
    				// 'del'
    				{
    				Match("del"); 

    				}
    				break;
    			case 2 :
    				// 'Del'
    				{
    				Match("Del"); 

    				}
    				break;
    			case 3 :
    				// 'DEL'
    				{
    				Match("DEL"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DEL"

    	// $ANTLR start "DESDE"
    	[GrammarRule("DESDE")]
    	private void mDESDE()
    	{
    		int _type = DESDE;
    		int _channel = DefaultTokenChannel;

    		// ( 'desde' | 'Desde' | 'DESDE' )
    		int alt191 = 3;
    		// There are three spellings and no accented form, so a lowercase d goes straight to
    		// 'desde'.
    		int LA191_0 = input.LA(1);
    		if ( (LA191_0 == 'd') )
    		{
    			alt191 = 1;
    		}
    		else if ( (LA191_0 == 'D') )
    		{
    			// For 'Desde', LA(2) is 'e' and gives alternative 2; for 'DESDE' it is 'E' and
    			// gives 3.
    			int LA191_2 = input.LA(2);
    			if ( (LA191_2 == 'e') )
    			{
    				alt191 = 2;
    			}
    			else if ( (LA191_2 == 'E') )
    			{
    				alt191 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d191s2 =
    					new NoViableAltException("", 45, 2, input, 2);

    				throw nvae_d191s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d191s0 =
    				new NoViableAltException("", 45, 0, input, 1);

    			throw nvae_d191s0;
    		}
    		// Match checks every remaining character, so 'DesDE' is predicted as 'Desde' and fails
    		// at its fourth character.
    		switch (alt191)
    		{
    			case 1 :
    				// 'desde'
    				{
    				Match("desde"); 

    				}
    				break;
    			case 2 :
    				// 'Desde'
    				{
    				Match("Desde"); 

    				}
    				break;
    			case 3 :
    				// 'DESDE'
    				{
    				Match("DESDE"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DESDE"

    	// $ANTLR start "DESPUES"
    	[GrammarRule("DESPUES")]
    	private void mDESPUES()
    	{
    		int _type = DESPUES;
    		int _channel = DefaultTokenChannel;

    		// ( 'despues' | 'Despues' | 'DESPUES' | 'después' | 'Después' | 'DESPUÉS' )
    		int alt192 = 6;
    		// The accent sits on the sixth character, so this rule cannot decide at the second. It
    		// walks LA(2) through LA(6), checking every letter on the way, and the case of each
    		// letter is fixed by the branch already taken.
    		int LA192_0 = input.LA(1);
    		if ( (LA192_0 == 'd') )
    		{
    			int LA192_1 = input.LA(2);
    			// After a lowercase d, only a lowercase e is accepted, so 'dE' is rejected here
    			// during prediction and never reaches Match.
    			if ( (LA192_1 == 'e') )
    			{
    				int LA192_3 = input.LA(3);
    				if ( (LA192_3 == 's') )
    				{
    					int LA192_6 = input.LA(4);
    					if ( (LA192_6 == 'p') )
    					{
    						int LA192_9 = input.LA(5);
    						if ( (LA192_9 == 'u') )
    						{
    							int LA192_12 = input.LA(6);
    							if ( (LA192_12 == 'e') )
    							{
    								alt192 = 1;
    							}
    							else if ( (LA192_12 == '\u00E9') )
    							{
    								alt192 = 4;
    							}
    							else
    							{
    								// In each nested else, the last constructor argument equals
    								// the lookahead position whose check failed. Example:
    								// 'despXes' fails the LA(5) test and throws with 5, still with
    								// nothing consumed.
    								NoViableAltException nvae_d192s12 =
    									new NoViableAltException("", 46, 12, input, 6);

    								throw nvae_d192s12;
    							}
    						}
    						else
    						{
    							NoViableAltException nvae_d192s9 =
    								new NoViableAltException("", 46, 9, input, 5);

    							throw nvae_d192s9;
    						}
    					}
    					else
    					{
    						NoViableAltException nvae_d192s6 =
    							new NoViableAltException("", 46, 6, input, 4);

    						throw nvae_d192s6;
    					}
    				}
    				else
    				{
    					NoViableAltException nvae_d192s3 =
    						new NoViableAltException("", 46, 3, input, 3);

    					throw nvae_d192s3;
    				}
    			}
    			else
    			{
    				NoViableAltException nvae_d192s1 =
    					new NoViableAltException("", 46, 1, input, 2);

    				throw nvae_d192s1;
    			}
    		}
    		else if ( (LA192_0 == 'D') )
    		{
    			int LA192_2 = input.LA(2);
    			// A capital D followed by lowercase e commits to mixed case: s, p and u must be
    			// lowercase, and only 'e' or 'é' may come sixth, so 'DespuÉs' is rejected.
    			if ( (LA192_2 == 'e') )
    			{
    				int LA192_4 = input.LA(3);
    				if ( (LA192_4 == 's') )
    				{
    					int LA192_7 = input.LA(4);
    					if ( (LA192_7 == 'p') )
    					{
    						int LA192_10 = input.LA(5);
    						if ( (LA192_10 == 'u') )
    						{
    							int LA192_13 = input.LA(6);
    							if ( (LA192_13 == 'e') )
    							{
    								alt192 = 2;
    							}
    							else if ( (LA192_13 == '\u00E9') )
    							{
    								alt192 = 5;
    							}
    							else
    							{
    								NoViableAltException nvae_d192s13 =
    									new NoViableAltException("", 46, 13, input, 6);

    								throw nvae_d192s13;
    							}
    						}
    						else
    						{
    							NoViableAltException nvae_d192s10 =
    								new NoViableAltException("", 46, 10, input, 5);

    							throw nvae_d192s10;
    						}
    					}
    					else
    					{
    						NoViableAltException nvae_d192s7 =
    							new NoViableAltException("", 46, 7, input, 4);

    						throw nvae_d192s7;
    					}
    				}
    				else
    				{
    					NoViableAltException nvae_d192s4 =
    						new NoViableAltException("", 46, 4, input, 3);

    					throw nvae_d192s4;
    				}
    			}
    			else if ( (LA192_2 == 'E') )
    			{
    				int LA192_5 = input.LA(3);
    				if ( (LA192_5 == 'S') )
    				{
    					int LA192_8 = input.LA(4);
    					if ( (LA192_8 == 'P') )
    					{
    						int LA192_11 = input.LA(5);
    						if ( (LA192_11 == 'U') )
    						{
    							int LA192_14 = input.LA(6);
    							if ( (LA192_14 == 'E') )
    							{
    								alt192 = 3;
    							}
    							else if ( (LA192_14 == '\u00C9') )
    							{
    								alt192 = 6;
    							}
    							else
    							{
    								NoViableAltException nvae_d192s14 =
    									new NoViableAltException("", 46, 14, input, 6);

    								throw nvae_d192s14;
    							}
    						}
    						else
    						{
    							NoViableAltException nvae_d192s11 =
    								new NoViableAltException("", 46, 11, input, 5);

    							throw nvae_d192s11;
    						}
    					}
    					else
    					{
    						NoViableAltException nvae_d192s8 =
    							new NoViableAltException("", 46, 8, input, 4);

    						throw nvae_d192s8;
    					}
    				}
    				else
    				{
    					NoViableAltException nvae_d192s5 =
    						new NoViableAltException("", 46, 5, input, 3);

    					throw nvae_d192s5;
    				}
    			}
    			else
    			{
    				NoViableAltException nvae_d192s2 =
    					new NoViableAltException("", 46, 2, input, 2);

    				throw nvae_d192s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d192s0 =
    				new NoViableAltException("", 46, 0, input, 1);

    			throw nvae_d192s0;
    		}
    		// Six characters have been verified by now. Match re-reads them from the start and
    		// also checks the seventh, the final s or S.
    		switch (alt192)
    		{
    			case 1 :
    				// 'despues'
    				{
    				Match("despues"); 

    				}
    				break;
    			case 2 :
    				// 'Despues'
    				{
    				Match("Despues"); 

    				}
    				break;
    			case 3 :
    				// 'DESPUES'
    				{
    				Match("DESPUES"); 

    				}
    				break;
    			case 4 :
    				// 'después'
    				{
    				Match("después"); 

    				}
    				break;
    			case 5 :
    				// 'Después'
    				{
    				Match("Después"); 

    				}
    				break;
    			case 6 :
    				// 'DESPUÉS'
    				{
    				Match("DESPUÉS"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DESPUES"

    	// $ANTLR start "DIC"
    	[GrammarRule("DIC")]
    	private void mDIC()
    	{
    		int _type = DIC;
    		int _channel = DefaultTokenChannel;

    		// ( 'dic' | 'Dic' | 'DIC' )
    		int alt193 = 3;
    		// The second letter here is i rather than e, but the decision works as in the other
    		// three-spelling rules: a lowercase d decides at once, and a capital D looks at LA(2).
    		int LA193_0 = input.LA(1);
    		if ( (LA193_0 == 'd') )
    		{
    			alt193 = 1;
    		}
    		else if ( (LA193_0 == 'D') )
    		{
    			int LA193_2 = input.LA(2);
    			if ( (LA193_2 == 'i') )
    			{
    				alt193 = 2;
    			}
    			else if ( (LA193_2 == 'I') )
    			{
    				alt193 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d193s2 =
    					new NoViableAltException("", 47, 2, input, 2);

    				throw nvae_d193s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d193s0 =
    				new NoViableAltException("", 47, 0, input, 1);

    			throw nvae_d193s0;
    		}
    		// Match stops after three characters, so this rule on its own also succeeds on the
    		// first three letters of 'diciembre'.
    		switch (alt193)
    		{
    			case 1 :
    				// 'dic'
    				{
    				Match("dic"); 

    				}
    				break;
    			case 2 :
    				// 'Dic'
    				{
    				Match("Dic"); 

    				}
    				break;
    			case 3 :
    				// 'DIC'
    				{
    				Match("DIC"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIC"

    	// $ANTLR start "DICIEMBRE"
    	[GrammarRule("DICIEMBRE")]
    	private void mDICIEMBRE()
    	{
    		int _type = DICIEMBRE;
    		int _channel = DefaultTokenChannel;

    		// ( 'diciembre' | 'Diciembre' | 'DICIEMBRE' )
    		int alt194 = 3;
    		// The nine-character literal is predicted from at most two characters, and Match
    		// verifies the remaining seven.
    		int LA194_0 = input.LA(1);
    		if ( (LA194_0 == 'd') )
    		{
    			alt194 = 1;
    		}
    		else if ( (LA194_0 == 'D') )
    		{
    			// Example: 'Diciembre' gives LA(2) 'i', which is alternative 2. 'DIciembre' gives
    			// 'I', which is alternative 3, and Match then fails at the third character, c
    			// versus C.
    			int LA194_2 = input.LA(2);
    			if ( (LA194_2 == 'i') )
    			{
    				alt194 = 2;
    			}
    			else if ( (LA194_2 == 'I') )
    			{
    				alt194 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d194s2 =
    					new NoViableAltException("", 48, 2, input, 2);

    				throw nvae_d194s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d194s0 =
    				new NoViableAltException("", 48, 0, input, 1);

    			throw nvae_d194s0;
    		}
    		switch (alt194)
    		{
    			case 1 :
    				// 'diciembre'
    				{
    				Match("diciembre"); 

    				}
    				break;
    			case 2 :
    				// 'Diciembre'
    				{
    				Match("Diciembre"); 

    				}
    				break;
    			case 3 :
    				// 'DICIEMBRE'
    				{
    				Match("DICIEMBRE"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DICIEMBRE"

    	// $ANTLR start "DIECINUEVE"
    	[GrammarRule("DIECINUEVE")]
    	private void mDIECINUEVE()
    	{
    		int _type = DIECINUEVE;
    		int _channel = DefaultTokenChannel;

    		// ( 'diecinueve' | 'Diecinueve' | 'DIECINUEVE' )
    		int alt195 = 3;
    		// This word has no accented spelling here, so three alternatives are enough.
    		int LA195_0 = input.LA(1);
    		if ( (LA195_0 == 'd') )
    		{
    			alt195 = 1;
    		}
    		else if ( (LA195_0 == 'D') )
    		{
    			int LA195_2 = input.LA(2);
    			if ( (LA195_2 == 'i') )
    			{
    				alt195 = 2;
    			}
    			else if ( (LA195_2 == 'I') )
    			{
    				alt195 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d195s2 =
    					new NoViableAltException("", 49, 2, input, 2);

    				throw nvae_d195s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d195s0 =
    				new NoViableAltException("", 49, 0, input, 1);

    			throw nvae_d195s0;
    		}
    		// Match consumes all ten characters. Like 'dic', this rule also succeeds on the first
    		// ten letters of the ordinal that begins with this word.
    		switch (alt195)
    		{
    			case 1 :
    				// 'diecinueve'
    				{
    				Match("diecinueve"); 

    				}
    				break;
    			case 2 :
    				// 'Diecinueve'
    				{
    				Match("Diecinueve"); 

    				}
    				break;
    			case 3 :
    				// 'DIECINUEVE'
    				{
    				Match("DIECINUEVE"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECINUEVE"

    	// $ANTLR start "DIECINUEVEAVA"
    	[GrammarRule("DIECINUEVEAVA")]
    	private void mDIECINUEVEAVA()
    	{
    		int _type = DIECINUEVEAVA;
    		int _channel = DefaultTokenChannel;

    		// ( 'diecinueveava' | 'Diecinueveava' | 'DIECINUEVEAVA' )
    		int alt196 = 3;
    		// Prediction is the same as for 'diecinueve'. Only Match, running over thirteen
    		// characters, separates the ordinal from the cardinal.
    		int LA196_0 = input.LA(1);
    		if ( (LA196_0 == 'd') )
    		{
    			alt196 = 1;
    		}
    		else if ( (LA196_0 == 'D') )
    		{
    			int LA196_2 = input.LA(2);
    			if ( (LA196_2 == 'i') )
    			{
    				alt196 = 2;
    			}
    			else if ( (LA196_2 == 'I') )
    			{
    				alt196 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d196s2 =
    					new NoViableAltException("", 50, 2, input, 2);

    				throw nvae_d196s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d196s0 =
    				new NoViableAltException("", 50, 0, input, 1);

    			throw nvae_d196s0;
    		}
    		// Case is all or nothing after the first letter. 'DIECINUEVEava' is predicted as
    		// alternative 3 and rejected by Match at the eleventh character, A versus a.
    		switch (alt196)
    		{
    			case 1 :
    				// 'diecinueveava'
    				{
    				Match("diecinueveava"); 

    				}
    				break;
    			case 2 :
    				// 'Diecinueveava'
    				{
    				Match("Diecinueveava"); 

    				}
    				break;
    			case 3 :
    				// 'DIECINUEVEAVA'
    				{
    				Match("DIECINUEVEAVA"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECINUEVEAVA"

    	// $ANTLR start "DIECINUEVEAVO"
    	[GrammarRule("DIECINUEVEAVO")]
    	private void mDIECINUEVEAVO()
    	{
    		int _type = DIECINUEVEAVO;
    		int _channel = DefaultTokenChannel;

    		// ( 'diecinueveavo' | 'Diecinueveavo' | 'DIECINUEVEAVO' )
    		int alt197 = 3;
    		// Every predicted character is shared with the feminine ordinal. The two differ only
    		// in the thirteenth letter, which Match checks.
    		int LA197_0 = input.LA(1);
    		if ( (LA197_0 == 'd') )
    		{
    			alt197 = 1;
    		}
    		else if ( (LA197_0 == 'D') )
    		{
    			int LA197_2 = input.LA(2);
    			if ( (LA197_2 == 'i') )
    			{
    				alt197 = 2;
    			}
    			else if ( (LA197_2 == 'I') )
    			{
    				alt197 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d197s2 =
    					new NoViableAltException("", 51, 2, input, 2);

    				throw nvae_d197s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d197s0 =
    				new NoViableAltException("", 51, 0, input, 1);

    			throw nvae_d197s0;
    		}
    		switch (alt197)
    		{
    			case 1 :
    				// 'diecinueveavo'
    				{
    				Match("diecinueveavo"); 

    				}
    				break;
    			case 2 :
    				// 'Diecinueveavo'
    				{
    				Match("Diecinueveavo"); 

    				}
    				break;
    			case 3 :
    				// 'DIECINUEVEAVO'
    				{
    				Match("DIECINUEVEAVO"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECINUEVEAVO"

    	// $ANTLR start "DIECIOCHO"
    	[GrammarRule("DIECIOCHO")]
    	private void mDIECIOCHO()
    	{
    		int _type = DIECIOCHO;
    		int _channel = DefaultTokenChannel;

    		// ( 'dieciocho' | 'Dieciocho' | 'DIECIOCHO' )
    		int alt198 = 3;
    		// There are nine characters and three spellings. Prediction reads one or two
    		// characters and never reaches the sixth letter, where this word departs from
    		// 'diecinueve'.
    		int LA198_0 = input.LA(1);
    		if ( (LA198_0 == 'd') )
    		{
    			alt198 = 1;
    		}
    		else if ( (LA198_0 == 'D') )
    		{
    			int LA198_2 = input.LA(2);
    			if ( (LA198_2 == 'i') )
    			{
    				alt198 = 2;
    			}
    			else if ( (LA198_2 == 'I') )
    			{
    				alt198 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d198s2 =
    					new NoViableAltException("", 52, 2, input, 2);

    				throw nvae_d198s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d198s0 =
    				new NoViableAltException("", 52, 0, input, 1);

    			throw nvae_d198s0;
    		}
    		// As with the other cardinals, a successful Match here leaves whatever follows unread,
    		// so the same call succeeds at the start of 'dieciochoava'.
    		switch (alt198)
    		{
    			case 1 :
    				// 'dieciocho'
    				{
    				Match("dieciocho"); 

    				}
    				break;
    			case 2 :
    				// 'Dieciocho'
    				{
    				Match("Dieciocho"); 

    				}
    				break;
    			case 3 :
    				// 'DIECIOCHO'
    				{
    				Match("DIECIOCHO"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECIOCHO"

    	// $ANTLR start "DIECIOCHOAVA"
    	[GrammarRule("DIECIOCHOAVA")]
    	private void mDIECIOCHOAVA()
    	{
    		int _type = DIECIOCHOAVA;
    		int _channel = DefaultTokenChannel;

    		// ( 'dieciochoava' | 'Dieciochoava' | 'DIECIOCHOAVA' )
    		int alt199 = 3;
    		// For this twelve-character ordinal, prediction settles only the case pattern; Match
    		// checks the full literal.
    		int LA199_0 = input.LA(1);
    		if ( (LA199_0 == 'd') )
    		{
    			alt199 = 1;
    		}
    		else if ( (LA199_0 == 'D') )
    		{
    			int LA199_2 = input.LA(2);
    			if ( (LA199_2 == 'i') )
    			{
    				alt199 = 2;
    			}
    			else if ( (LA199_2 == 'I') )
    			{
    				alt199 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d199s2 =
    					new NoViableAltException("", 53, 2, input, 2);

    				throw nvae_d199s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d199s0 =
    				new NoViableAltException("", 53, 0, input, 1);

    			throw nvae_d199s0;
    		}
    		// Example: 'Dieciochoava' gives 'D' then 'i', which is alternative 2, and Match
    		// consumes all twelve characters.
    		switch (alt199)
    		{
    			case 1 :
    				// 'dieciochoava'
    				{
    				Match("dieciochoava"); 

    				}
    				break;
    			case 2 :
    				// 'Dieciochoava'
    				{
    				Match("Dieciochoava"); 

    				}
    				break;
    			case 3 :
    				// 'DIECIOCHOAVA'
    				{
    				Match("DIECIOCHOAVA"); 

    				}
    				break;

    		}

        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECIOCHOAVA"

    	// $ANTLR start "DIECIOCHOAVO"
    	[GrammarRule("DIECIOCHOAVO")]
    	private void mDIECIOCHOAVO()
    	{
    		int _type = DIECIOCHOAVO;
    		int _channel = DefaultTokenChannel;

    		// ( 'dieciochoavo' | 'Dieciochoavo' | 'DIECIOCHOAVO' )
    		int alt200 = 3;
    		// This is identical to the feminine rule up to the last letter. Input 'dieciochoava'
    		// would pass this prediction and fail in Match at the twelfth character.
    		int LA200_0 = input.LA(1);
    		if ( (LA200_0 == 'd') )
    		{
    			alt200 = 1;
    		}
    		else if ( (LA200_0 == 'D') )
    		{
    			int LA200_2 = input.LA(2);
    			if ( (LA200_2 == 'i') )
    			{
    				alt200 = 2;
    			}
    			else if ( (LA200_2 == 'I') )
    			{
    				alt200 = 3;
    			}
    			else
    			{
    				NoViableAltException nvae_d200s2 =
    					new NoViableAltException("", 54, 2, input, 2);

    				throw nvae_d200s2;
    			}
    		}
    		else
    		{
    			NoViableAltException nvae_d200s0 =
    				new NoViableAltException("", 54, 0, input, 1);

    			throw nvae_d200s0;
    		}
    		switch (alt200)
    		{
    			case 1 :
    				// 'dieciochoavo'
    				{
    				Match("dieciochoavo"); 

    				}
    				break;
    			case 2 :
    				// 'Dieciochoavo'
    				{
    				Match("Dieciochoavo"); 

    				}
    				break;
    			case 3 :
    				// 'DIECIOCHOAVO'
    				{
    				Match("DIECIOCHOAVO"); 

    				}
    				break;

    		}

        	// As in every rule here, the type and channel are written last, after the literal has
        	// been consumed.
        	state.type = _type;
        	state.channel = _channel;
        }
        // $ANTLR end "DIECIOCHOAVO"
    }
}
