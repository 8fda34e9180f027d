/*
 * Recognises twelve Spanish date words as private rule methods of a partial ANTLR lexer class.
 * Each is accepted in lowercase, capitalised and all-uppercase form, and three of them
 * (veintiseis, veintitres, vigesima) also in an accented form. Every method first peeks ahead with
 * input.LA, which reads characters without consuming them, to pick one spelling. If a peeked
 * character fits no spelling it throws NoViableAltException, with the input still at the start of
 * the word. Otherwise it calls Match on the chosen literal, which consumes the word and checks it
 * character by character. Only after Match returns does the method copy its token type and the
 * default channel into the shared state, where the lexer picks them up to build the token. The
 * decision numbers passed to the exceptions run from 203 to 214, one per method in the order
 * shown, so an error report names the rule that failed.
 */
using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
#pragma warning disable 162, 219, 414
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
    // $ANTLR start "VEINTINUEVE"
	[GrammarRule("VEINTINUEVE")]
    private void mVEINTINUEVE()
	{
		// Accepts veintinueve, Veintinueve or VEINTINUEVE and gives the result the VEINTINUEVE
		// token type. The type is kept in a local and written to state only at the end, so a Match
		// failure never records it.
		int _type = VEINTINUEVE;
		// The default channel is the one a parser reads, so these tokens reach the parser rather
		// than being hidden from it.
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// The starting value is always overwritten or abandoned: every branch below either assigns
    	// alt8 or throws. So the switch sees only 1, 2 or 3.
    	int alt8 = 3;
    	// Peeking at position 1 does not move the input; only the Match calls in the switch
    	// consume characters.
    	int LA8_0 = input.LA(1);

    	// The lowercase spelling is the only one whose first character differs from the other two,
    	// so one character of lookahead is enough to choose it.
    	if ( (LA8_0 == LUN) )
    	{
    	    alt8 = 1;
    	}
    	else if ( (LA8_0 == FIN) )
    	{
    	    // Veintinueve and VEINTINUEVE share their first character, so the second character is
    	    // what separates them.
    	    int LA8_2 = input.LA(2);

    	    if ( (LA8_2 == LA) )
    	    {
    	        alt8 = 2;
    	    }
    	    else if ( (LA8_2 == DIEZ) )
    	    {
    	        alt8 = 3;
    	    }
    	    else
    	    {
    	        // Reached when the first character fitted but the second fits neither capitalised
    	        // nor uppercase spelling. The last argument, 2, equals the lookahead position that
    	        // failed, and 203 identifies this rule's decision.
    	        NoViableAltException nvae_d8s2 =
    	            new NoViableAltException("", 203, 2, input, 2);

    	        throw nvae_d8s2;
    	    }
    	}
    	else
    	{
    	    // No spelling begins with the peeked character. Nothing has been consumed yet, so the
    	    // input still points at the start of the word when this propagates.
    	    NoViableAltException nvae_d8s0 =
    	        new NoViableAltException("", 203, 0, input, 1);

    	    throw nvae_d8s0;
    	}
    	// Prediction looked at no more than two characters, so Match is what verifies the rest.
    	// For example, with the text veintiocho, case 1 is chosen and Match("veintinueve") fails
    	// at the seventh character, where o and n differ.
    	switch (alt8)
    	{
    	    case 1 :
    	        {
    	        	Match("veintinueve"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintinueve"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTINUEVE"); 


    	        }
    	        break;

    	}
        // These writes come after the switch, so if a Match call throws they are skipped and the
        // lexer never sees this rule's type for input that did not match.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTINUEVE"

    // $ANTLR start "VEINTIOCHO"
	[GrammarRule("VEINTIOCHO")]
    private void mVEINTIOCHO()
	{
		// Uses the same three-way shape as mVEINTINUEVE for veintiocho, Veintiocho and VEINTIOCHO,
		// and reports prediction errors under decision 204.
		int _type = VEINTIOCHO;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Every path below assigns alt9 or throws, so the value 3 here never decides anything by
    	// itself.
    	int alt9 = 3;
    	int LA9_0 = input.LA(1);

    	if ( (LA9_0 == LUN) )
    	{
    	    alt9 = 1;
    	}
    	else if ( (LA9_0 == FIN) )
    	{
    	    // Reached only when the first character has already ruled out the lowercase spelling.
    	    // A second peek chooses between Veintiocho and VEINTIOCHO.
    	    int LA9_2 = input.LA(2);

    	    if ( (LA9_2 == LA) )
    	    {
    	        alt9 = 2;
    	    }
    	    else if ( (LA9_2 == DIEZ) )
    	    {
    	        alt9 = 3;
    	    }
    	    else
    	    {
    	        // Thrown with depth 2, meaning the first character fitted and the second did not.
    	        NoViableAltException nvae_d9s2 =
    	            new NoViableAltException("", 204, 2, input, 2);

    	        throw nvae_d9s2;
    	    }
    	}
    	else
    	{
    	    // Thrown with depth 1, before any character has been consumed.
    	    NoViableAltException nvae_d9s0 =
    	        new NoViableAltException("", 204, 0, input, 1);

    	    throw nvae_d9s0;
    	}
    	switch (alt9)
    	{
    	    case 1 :
    	        {
    	        	// Prediction only vouched for the first character, so Match checks the other
    	        	// nine. Given veintinueve, this case is still chosen and Match stops at the
    	        	// seventh character.
    	        	Match("veintiocho"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintiocho"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTIOCHO"); 


    	        }
    	        break;

    	}
        // Reached only if the chosen Match returned normally.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTIOCHO"

    // $ANTLR start "VEINTISEIS"
	[GrammarRule("VEINTISEIS")]
    private void mVEINTISEIS()
	{
		// Accepts six spellings: three letter cases, each with and without an accent on the second
		// e (veintiseis and veintiséis). Each accented spelling agrees with its plain one for the
		// first seven characters, so prediction has to read eight positions deep before it can
		// choose.
		int _type = VEINTISEIS;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Cases 1 to 3 are the plain spellings in lowercase, capitalised and uppercase order, and
    	// cases 4 to 6 are the accented ones in the same order. Subtracting three from an accented
    	// case gives the case with the same letter case.
    	int alt10 = 6;
    	int LA10_0 = input.LA(1);

    	// The lowercase chain starts here and can end only in case 1 or case 4.
    	if ( (LA10_0 == LUN) )
    	{
    	    // Positions 2 through 7 must each equal one fixed constant, and any other character
    	    // throws at once. In every throw along this chain, the last exception argument equals
    	    // the position that failed.
    	    int LA10_1 = input.LA(2);

    	    if ( (LA10_1 == LA) )
    	    {
    	        int LA10_3 = input.LA(3);

    	        if ( (LA10_3 == LETTER_C) )
    	        {
    	            int LA10_4 = input.LA(4);

    	            if ( (LA10_4 == LETTER_O) )
    	            {
    	                int LA10_5 = input.LA(5);

    	                if ( (LA10_5 == LONG_NUMBER) )
    	                {
    	                    int LA10_6 = input.LA(6);

    	                    if ( (LA10_6 == LETTER_C) )
    	                    {
    	                        int LA10_7 = input.LA(7);

    	                        if ( (LA10_7 == LO) )
    	                        {
    	                            int LA10_8 = input.LA(8);

    	                            // Position 8 is where veintiseis and veintiséis first differ.
    	                            // LA selects the plain form and VEINTEAVO the accented one.
    	                            if ( (LA10_8 == LA) )
    	                            {
    	                                alt10 = 1;
    	                            }
    	                            else if ( (LA10_8 == VEINTEAVO) )
    	                            {
    	                                alt10 = 4;
    	                            }
    	                            else
    	                            {
    	                                // The first seven characters fitted but the eighth fits
    	                                // neither form. State 18 at depth 8 marks this dead end in
    	                                // the lowercase chain.
    	                                NoViableAltException nvae_d10s8 =
    	                                    new NoViableAltException("", 205, 18, input, 8);

    	                                throw nvae_d10s8;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            // Depth 7: the text left the lowercase chain one position
    	                            // before the accent split.
    	                            NoViableAltException nvae_d10s7 =
    	                                new NoViableAltException("", 205, 15, input, 7);

    	                            throw nvae_d10s7;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d10s6 =
    	                            new NoViableAltException("", 205, 12, input, 6);

    	                        throw nvae_d10s6;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d10s5 =
    	                        new NoViableAltException("", 205, 9, input, 5);

    	                    throw nvae_d10s5;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d10s4 =
    	                    new NoViableAltException("", 205, 6, input, 4);

    	                throw nvae_d10s4;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d10s3 =
    	                new NoViableAltException("", 205, 3, input, 3);

    	            throw nvae_d10s3;
    	        }
    	    }
    	    else
    	    {
    	        // Depth 2: the first character chose the lowercase chain but the second did not
    	        // continue it.
    	        NoViableAltException nvae_d10s1 =
    	            new NoViableAltException("", 205, 1, input, 2);

    	        throw nvae_d10s1;
    	    }
    	}
    	else if ( (LA10_0 == FIN) )
    	{
    	    // The second character splits the capitalised chain (LA) from the uppercase chain
    	    // (DIEZ).
    	    int LA10_2 = input.LA(2);

    	    // Veintiseis and veintiseis differ only in their first letter, so the capitalised
    	    // chain compares positions 2 through 8 with exactly the same constants as the
    	    // lowercase chain.
    	    if ( (LA10_2 == LA) )
    	    {
    	        int LA10_9 = input.LA(3);

    	        if ( (LA10_9 == LETTER_C) )
    	        {
    	            int LA10_10 = input.LA(4);

    	            if ( (LA10_10 == LETTER_O) )
    	            {
    	                int LA10_11 = input.LA(5);

    	                if ( (LA10_11 == LONG_NUMBER) )
    	                {
    	                    int LA10_12 = input.LA(6);

    	                    if ( (LA10_12 == LETTER_C) )
    	                    {
    	                        int LA10_13 = input.LA(7);

    	                        if ( (LA10_13 == LO) )
    	                        {
    	                            int LA10_14 = input.LA(8);

    	                            // This is the same eighth-position split as in the lowercase
    	                            // chain, ending in case 2 or case 5.
    	                            if ( (LA10_14 == LA) )
    	                            {
    	                                alt10 = 2;
    	                            }
    	                            else if ( (LA10_14 == VEINTEAVO) )
    	                            {
    	                                alt10 = 5;
    	                            }
    	                            else
    	                            {
    	                                // Uses state 19 rather than 18, so an error shows that the
    	                                // capitalised chain was being followed.
    	                                NoViableAltException nvae_d10s14 =
    	                                    new NoViableAltException("", 205, 19, input, 8);

    	                                throw nvae_d10s14;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            NoViableAltException nvae_d10s13 =
    	                                new NoViableAltException("", 205, 16, input, 7);

    	                            throw nvae_d10s13;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d10s12 =
    	                            new NoViableAltException("", 205, 13, input, 6);

    	                        throw nvae_d10s12;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d10s11 =
    	                        new NoViableAltException("", 205, 10, input, 5);

    	                    throw nvae_d10s11;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d10s10 =
    	                    new NoViableAltException("", 205, 7, input, 4);

    	                throw nvae_d10s10;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d10s9 =
    	                new NoViableAltException("", 205, 4, input, 3);

    	            throw nvae_d10s9;
    	        }
    	    }
    	    else if ( (LA10_2 == DIEZ) )
    	    {
    	        // The uppercase chain has its own constants for positions 3 through 7, because
    	        // every one of its letters is uppercase.
    	        int LA10_15 = input.LA(3);

    	        if ( (LA10_15 == DOCEAVA) )
    	        {
    	            int LA10_16 = input.LA(4);

    	            if ( (LA10_16 == EL) )
    	            {
    	                int LA10_17 = input.LA(5);

    	                if ( (LA10_17 == FEB) )
    	                {
    	                    int LA10_18 = input.LA(6);

    	                    if ( (LA10_18 == DOCEAVA) )
    	                    {
    	                        int LA10_19 = input.LA(7);

    	                        if ( (LA10_19 == ER) )
    	                        {
    	                            int LA10_20 = input.LA(8);

    	                            // In the uppercase chain, DIEZ picks VEINTISEIS and SEXTA
    	                            // picks VEINTISÉIS at the eighth position.
    	                            if ( (LA10_20 == DIEZ) )
    	                            {
    	                                alt10 = 3;
    	                            }
    	                            else if ( (LA10_20 == SEXTA) )
    	                            {
    	                                alt10 = 6;
    	                            }
    	                            else
    	                            {
    	                                // State 20 at depth 8 marks the uppercase chain's dead
    	                                // end, distinct from 18 and 19 in the other two chains.
    	                                NoViableAltException nvae_d10s20 =
    	                                    new NoViableAltException("", 205, 20, input, 8);

    	                                throw nvae_d10s20;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            NoViableAltException nvae_d10s19 =
    	                                new NoViableAltException("", 205, 17, input, 7);

    	                            throw nvae_d10s19;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d10s18 =
    	                            new NoViableAltException("", 205, 14, input, 6);

    	                        throw nvae_d10s18;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d10s17 =
    	                        new NoViableAltException("", 205, 11, input, 5);

    	                    throw nvae_d10s17;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d10s16 =
    	                    new NoViableAltException("", 205, 8, input, 4);

    	                throw nvae_d10s16;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d10s15 =
    	                new NoViableAltException("", 205, 5, input, 3);

    	            throw nvae_d10s15;
    	        }
    	    }
    	    else
    	    {
    	        // The second character starts neither the capitalised chain nor the uppercase one.
    	        NoViableAltException nvae_d10s2 =
    	            new NoViableAltException("", 205, 2, input, 2);

    	        throw nvae_d10s2;
    	    }
    	}
    	else
    	{
    	    // The first character starts no spelling at all, and the input is unchanged.
    	    NoViableAltException nvae_d10s0 =
    	        new NoViableAltException("", 205, 0, input, 1);

    	    throw nvae_d10s0;
    	}
    	// Prediction has checked eight characters, but Match re-reads every character as it
    	// consumes it and alone checks positions 9 and 10. Given veintiséix, case 4 is chosen and
    	// Match fails at the tenth character.
    	switch (alt10)
    	{
    	    case 1 :
    	        {
    	        	Match("veintiseis"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintiseis"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTISEIS"); 


    	        }
    	        break;
    	    case 4 :
    	        {
    	        	Match("veintiséis"); 


    	        }
    	        break;
    	    case 5 :
    	        {
    	        	Match("Veintiséis"); 


    	        }
    	        break;
    	    case 6 :
    	        {
    	        	Match("VEINTISÉIS"); 


    	        }
    	        break;

    	}
        // Reached only after one of the six Match calls has returned.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTISEIS"

    // $ANTLR start "VEINTISIETE"
	[GrammarRule("VEINTISIETE")]
    private void mVEINTISIETE()
	{
		// Uses the three-way prediction of mVEINTINUEVE under decision 206. One character
		// separates veintisiete from the two spellings that start with a capital, and a second
		// character separates Veintisiete from VEINTISIETE.
		int _type = VEINTISIETE;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Each branch below assigns alt11 or throws, so only 1, 2 or 3 can reach the switch.
    	int alt11 = 3;
    	int LA11_0 = input.LA(1);

    	if ( (LA11_0 == LUN) )
    	{
    	    alt11 = 1;
    	}
    	else if ( (LA11_0 == FIN) )
    	{
    	    int LA11_2 = input.LA(2);

    	    if ( (LA11_2 == LA) )
    	    {
    	        alt11 = 2;
    	    }
    	    else if ( (LA11_2 == DIEZ) )
    	    {
    	        alt11 = 3;
    	    }
    	    else
    	    {
    	        // The first character fitted but the second fits neither capitalised nor uppercase
    	        // form, so the depth is 2.
    	        NoViableAltException nvae_d11s2 =
    	            new NoViableAltException("", 206, 2, input, 2);

    	        throw nvae_d11s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d11s0 =
    	        new NoViableAltException("", 206, 0, input, 1);

    	    throw nvae_d11s0;
    	}
    	switch (alt11)
    	{
    	    case 1 :
    	        {
    	        	// Only the first character was checked before this call, so Match rejects
    	        	// look-alike text such as veintiseis at its eighth character, where i and s
    	        	// differ.
    	        	Match("veintisiete"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintisiete"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTISIETE"); 


    	        }
    	        break;

    	}
        // Written after Match, so a mismatch leaves these fields without this rule's values.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTISIETE"

    // $ANTLR start "VEINTITRES"
	[GrammarRule("VEINTITRES")]
    private void mVEINTITRES()
	{
		// Accepts six spellings, as mVEINTISEIS does. Here the accent falls on the ninth
		// character, since veintitres and veintitrés agree on their first eight. So every chain
		// runs one position deeper and throws with depths up to 9, under decision 207.
		int _type = VEINTITRES;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Cases 1 to 3 are the plain spellings and cases 4 to 6 the accented ones, each group
    	// ordered lowercase, capitalised, uppercase.
    	int alt12 = 6;
    	int LA12_0 = input.LA(1);

    	// The lowercase chain must pass positions 2 through 8 before position 9 can choose between
    	// case 1 and case 4.
    	if ( (LA12_0 == LUN) )
    	{
    	    int LA12_1 = input.LA(2);

    	    if ( (LA12_1 == LA) )
    	    {
    	        int LA12_3 = input.LA(3);

    	        if ( (LA12_3 == LETTER_C) )
    	        {
    	            int LA12_4 = input.LA(4);

    	            if ( (LA12_4 == LETTER_O) )
    	            {
    	                int LA12_5 = input.LA(5);

    	                if ( (LA12_5 == LONG_NUMBER) )
    	                {
    	                    int LA12_6 = input.LA(6);

    	                    if ( (LA12_6 == LETTER_C) )
    	                    {
    	                        int LA12_7 = input.LA(7);

    	                        if ( (LA12_7 == LONG_NUMBER) )
    	                        {
    	                            int LA12_8 = input.LA(8);

    	                            if ( (LA12_8 == LETTER_Y) )
    	                            {
    	                                int LA12_9 = input.LA(9);

    	                                // The ninth position decides the accent: LA gives the
    	                                // plain form and VEINTEAVO the accented one. Any other
    	                                // character throws with depth 9.
    	                                if ( (LA12_9 == LA) )
    	                                {
    	                                    alt12 = 1;
    	                                }
    	                                else if ( (LA12_9 == VEINTEAVO) )
    	                                {
    	                                    alt12 = 4;
    	                                }
    	                                else
    	                                {
    	                                    // The exception's state numbers at depth 9 are 21, 22
    	                                    // and 23 for the lowercase, capitalised and uppercase
    	                                    // chains, so an error shows which chain was being
    	                                    // followed.
    	                                    NoViableAltException nvae_d12s9 =
    	                                        new NoViableAltException("", 207, 21, input, 9);

    	                                    throw nvae_d12s9;
    	                                }
    	                            }
    	                            else
    	                            {
    	                                NoViableAltException nvae_d12s8 =
    	                                    new NoViableAltException("", 207, 18, input, 8);

    	                                throw nvae_d12s8;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            NoViableAltException nvae_d12s7 =
    	                                new NoViableAltException("", 207, 15, input, 7);

    	                            throw nvae_d12s7;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d12s6 =
    	                            new NoViableAltException("", 207, 12, input, 6);

    	                        throw nvae_d12s6;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d12s5 =
    	                        new NoViableAltException("", 207, 9, input, 5);

    	                    throw nvae_d12s5;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d12s4 =
    	                    new NoViableAltException("", 207, 6, input, 4);

    	                throw nvae_d12s4;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d12s3 =
    	                new NoViableAltException("", 207, 3, input, 3);

    	            throw nvae_d12s3;
    	        }
    	    }
    	    else
    	    {
    	        NoViableAltException nvae_d12s1 =
    	            new NoViableAltException("", 207, 1, input, 2);

    	        throw nvae_d12s1;
    	    }
    	}
    	else if ( (LA12_0 == FIN) )
    	{
    	    // The second character sends the text to the capitalised chain (LA) or the uppercase
    	    // chain (DIEZ). Anything else throws with depth 2.
    	    int LA12_2 = input.LA(2);

    	    if ( (LA12_2 == LA) )
    	    {
    	        // Veintitres differs from veintitres only in its first letter, so this chain
    	        // repeats the lowercase chain's constants for positions 3 through 9.
    	        int LA12_10 = input.LA(3);

    	        if ( (LA12_10 == LETTER_C) )
    	        {
    	            int LA12_11 = input.LA(4);

    	            if ( (LA12_11 == LETTER_O) )
    	            {
    	                int LA12_12 = input.LA(5);

    	                if ( (LA12_12 == LONG_NUMBER) )
    	                {
    	                    int LA12_13 = input.LA(6);

    	                    if ( (LA12_13 == LETTER_C) )
    	                    {
    	                        int LA12_14 = input.LA(7);

    	                        if ( (LA12_14 == LONG_NUMBER) )
    	                        {
    	                            int LA12_15 = input.LA(8);

    	                            if ( (LA12_15 == LETTER_Y) )
    	                            {
    	                                int LA12_16 = input.LA(9);

    	                                if ( (LA12_16 == LA) )
    	                                {
    	                                    alt12 = 2;
    	                                }
    	                                else if ( (LA12_16 == VEINTEAVO) )
    	                                {
    	                                    alt12 = 5;
    	                                }
    	                                else
    	                                {
    	                                    NoViableAltException nvae_d12s16 =
    	                                        new NoViableAltException("", 207, 22, input, 9);

    	                                    throw nvae_d12s16;
    	                                }
    	                            }
    	                            else
    	                            {
    	                                NoViableAltException nvae_d12s15 =
    	                                    new NoViableAltException("", 207, 19, input, 8);

    	                                throw nvae_d12s15;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            NoViableAltException nvae_d12s14 =
    	                                new NoViableAltException("", 207, 16, input, 7);

    	                            throw nvae_d12s14;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d12s13 =
    	                            new NoViableAltException("", 207, 13, input, 6);

    	                        throw nvae_d12s13;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d12s12 =
    	                        new NoViableAltException("", 207, 10, input, 5);

    	                    throw nvae_d12s12;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d12s11 =
    	                    new NoViableAltException("", 207, 7, input, 4);

    	                throw nvae_d12s11;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d12s10 =
    	                new NoViableAltException("", 207, 4, input, 3);

    	            throw nvae_d12s10;
    	        }
    	    }
    	    else if ( (LA12_2 == DIEZ) )
    	    {
    	        // The uppercase chain uses its own constants for positions 3 through 8 and splits
    	        // at position 9 on DIEZ versus SEXTA.
    	        int LA12_17 = input.LA(3);

    	        if ( (LA12_17 == DOCEAVA) )
    	        {
    	            int LA12_18 = input.LA(4);

    	            if ( (LA12_18 == EL) )
    	            {
    	                int LA12_19 = input.LA(5);

    	                if ( (LA12_19 == FEB) )
    	                {
    	                    int LA12_20 = input.LA(6);

    	                    if ( (LA12_20 == DOCEAVA) )
    	                    {
    	                        int LA12_21 = input.LA(7);

    	                        if ( (LA12_21 == FEB) )
    	                        {
    	                            int LA12_22 = input.LA(8);

    	                            if ( (LA12_22 == ENTRE) )
    	                            {
    	                                int LA12_23 = input.LA(9);

    	                                // DIEZ selects VEINTITRES and SEXTA selects VEINTITRÉS.
    	                                if ( (LA12_23 == DIEZ) )
    	                                {
    	                                    alt12 = 3;
    	                                }
    	                                else if ( (LA12_23 == SEXTA) )
    	                                {
    	                                    alt12 = 6;
    	                                }
    	                                else
    	                                {
    	                                    NoViableAltException nvae_d12s23 =
    	                                        new NoViableAltException("", 207, 23, input, 9);

    	                                    throw nvae_d12s23;
    	                                }
    	                            }
    	                            else
    	                            {
    	                                NoViableAltException nvae_d12s22 =
    	                                    new NoViableAltException("", 207, 20, input, 8);

    	                                throw nvae_d12s22;
    	                            }
    	                        }
    	                        else
    	                        {
    	                            NoViableAltException nvae_d12s21 =
    	                                new NoViableAltException("", 207, 17, input, 7);

    	                            throw nvae_d12s21;
    	                        }
    	                    }
    	                    else
    	                    {
    	                        NoViableAltException nvae_d12s20 =
    	                            new NoViableAltException("", 207, 14, input, 6);

    	                        throw nvae_d12s20;
    	                    }
    	                }
    	                else
    	                {
    	                    NoViableAltException nvae_d12s19 =
    	                        new NoViableAltException("", 207, 11, input, 5);

    	                    throw nvae_d12s19;
    	                }
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d12s18 =
    	                    new NoViableAltException("", 207, 8, input, 4);

    	                throw nvae_d12s18;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d12s17 =
    	                new NoViableAltException("", 207, 5, input, 3);

    	            throw nvae_d12s17;
    	        }
    	    }
    	    else
    	    {
    	        NoViableAltException nvae_d12s2 =
    	            new NoViableAltException("", 207, 2, input, 2);

    	        throw nvae_d12s2;
    	    }
    	}
    	else
    	{
    	    // The first character starts no spelling, so this throws with depth 1 and nothing
    	    // consumed.
    	    NoViableAltException nvae_d12s0 =
    	        new NoViableAltException("", 207, 0, input, 1);

    	    throw nvae_d12s0;
    	}
    	// Each case consumes the whole literal. Prediction vouched for nine characters, and Match
    	// alone confirms the tenth.
    	switch (alt12)
    	{
    	    case 1 :
    	        {
    	        	Match("veintitres"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintitres"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTITRES"); 


    	        }
    	        break;
    	    case 4 :
    	        {
    	        	Match("veintitrés"); 


    	        }
    	        break;
    	    case 5 :
    	        {
    	        	Match("Veintitrés"); 


    	        }
    	        break;
    	    case 6 :
    	        {
    	        	Match("VEINTITRÉS"); 


    	        }
    	        break;

    	}
        // Reached only when the chosen literal matched in full.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTITRES"

    // $ANTLR start "VEINTIUNAVA"
	[GrammarRule("VEINTIUNAVA")]
    private void mVEINTIUNAVA()
	{
		// Accepts the three letter cases of veintiunava under decision 208, chosen with at most
		// two characters of lookahead.
		int _type = VEINTIUNAVA;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Every path assigns alt13 or throws before the switch.
    	int alt13 = 3;
    	int LA13_0 = input.LA(1);

    	if ( (LA13_0 == LUN) )
    	{
    	    alt13 = 1;
    	}
    	else if ( (LA13_0 == FIN) )
    	{
    	    int LA13_2 = input.LA(2);

    	    if ( (LA13_2 == LA) )
    	    {
    	        alt13 = 2;
    	    }
    	    else if ( (LA13_2 == DIEZ) )
    	    {
    	        alt13 = 3;
    	    }
    	    else
    	    {
    	        // The second character fits neither Veintiunava nor VEINTIUNAVA, so the depth is
    	        // 2.
    	        NoViableAltException nvae_d13s2 =
    	            new NoViableAltException("", 208, 2, input, 2);

    	        throw nvae_d13s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d13s0 =
    	        new NoViableAltException("", 208, 0, input, 1);

    	    throw nvae_d13s0;
    	}
    	switch (alt13)
    	{
    	    case 1 :
    	        {
    	        	// Prediction looked only at the first character, which veintiunava shares with
    	        	// veintiunavo and veintiuno. Only Match checks the ending, so given
    	        	// veintiunavo this call fails at the eleventh character.
    	        	Match("veintiunava"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintiunava"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTIUNAVA"); 


    	        }
    	        break;

    	}
        // Set last so that a Match exception skips it.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTIUNAVA"

    // $ANTLR start "VEINTIUNAVO"
	[GrammarRule("VEINTIUNAVO")]
    private void mVEINTIUNAVO()
	{
		// Uses the same three-way pattern for veintiunavo under decision 209. Its spellings share
		// their first ten characters with the VEINTIUNAVA rule's and differ only in the last.
		int _type = VEINTIUNAVO;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Every branch below either sets alt14 or throws.
    	int alt14 = 3;
    	int LA14_0 = input.LA(1);

    	if ( (LA14_0 == LUN) )
    	{
    	    alt14 = 1;
    	}
    	else if ( (LA14_0 == FIN) )
    	{
    	    int LA14_2 = input.LA(2);

    	    if ( (LA14_2 == LA) )
    	    {
    	        alt14 = 2;
    	    }
    	    else if ( (LA14_2 == DIEZ) )
    	    {
    	        alt14 = 3;
    	    }
    	    else
    	    {
    	        // Depth 2: the first character fitted and the second did not.
    	        NoViableAltException nvae_d14s2 =
    	            new NoViableAltException("", 209, 2, input, 2);

    	        throw nvae_d14s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d14s0 =
    	        new NoViableAltException("", 209, 0, input, 1);

    	    throw nvae_d14s0;
    	}
    	switch (alt14)
    	{
    	    case 1 :
    	        {
    	        	// Given veintiuno, this case is chosen from the first character, and Match
    	        	// fails at the ninth character, where a and o differ.
    	        	Match("veintiunavo"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintiunavo"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTIUNAVO"); 


    	        }
    	        break;

    	}
        // Reached only after a full match.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTIUNAVO"

    // $ANTLR start "VEINTIUNO"
	[GrammarRule("VEINTIUNO")]
    private void mVEINTIUNO()
	{
		// Accepts veintiuno, Veintiuno or VEINTIUNO under decision 210, with the same one- or
		// two-character prediction as the rules above.
		int _type = VEINTIUNO;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// The switch receives only values assigned in the branches below, because every other path
    	// throws.
    	int alt15 = 3;
    	int LA15_0 = input.LA(1);

    	if ( (LA15_0 == LUN) )
    	{
    	    alt15 = 1;
    	}
    	else if ( (LA15_0 == FIN) )
    	{
    	    int LA15_2 = input.LA(2);

    	    if ( (LA15_2 == LA) )
    	    {
    	        alt15 = 2;
    	    }
    	    else if ( (LA15_2 == DIEZ) )
    	    {
    	        alt15 = 3;
    	    }
    	    else
    	    {
    	        // Thrown at depth 2 when the second character fits neither of the capital-initial
    	        // spellings.
    	        NoViableAltException nvae_d15s2 =
    	            new NoViableAltException("", 210, 2, input, 2);

    	        throw nvae_d15s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d15s0 =
    	        new NoViableAltException("", 210, 0, input, 1);

    	    throw nvae_d15s0;
    	}
    	switch (alt15)
    	{
    	    case 1 :
    	        {
    	        	// Match checks only these nine characters and does not look past them. Text
    	        	// such as veintiunos matches in full and leaves the trailing s for the next
    	        	// token, while veintiunavo fails at the ninth character.
    	        	Match("veintiuno"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Veintiuno"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VEINTIUNO"); 


    	        }
    	        break;

    	}
        // Not reached if Match threw.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VEINTIUNO"

    // $ANTLR start "VERANO"
	[GrammarRule("VERANO")]
    private void mVERANO()
	{
		// Accepts verano, Verano or VERANO under decision 211, again choosing by the first
		// character and, for a capital V, by the second.
		int _type = VERANO;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Each path below assigns alt16 or throws.
    	int alt16 = 3;
    	int LA16_0 = input.LA(1);

    	if ( (LA16_0 == LUN) )
    	{
    	    alt16 = 1;
    	}
    	else if ( (LA16_0 == FIN) )
    	{
    	    int LA16_2 = input.LA(2);

    	    if ( (LA16_2 == LA) )
    	    {
    	        alt16 = 2;
    	    }
    	    else if ( (LA16_2 == DIEZ) )
    	    {
    	        alt16 = 3;
    	    }
    	    else
    	    {
    	        // The second character fits neither Verano nor VERANO, so the depth is 2.
    	        NoViableAltException nvae_d16s2 =
    	            new NoViableAltException("", 211, 2, input, 2);

    	        throw nvae_d16s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d16s0 =
    	        new NoViableAltException("", 211, 0, input, 1);

    	    throw nvae_d16s0;
    	}
    	switch (alt16)
    	{
    	    case 1 :
    	        {
    	        	// The first character alone chose this literal, so Match is what rejects other
    	        	// words that start the same way.
    	        	Match("verano"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Verano"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VERANO"); 


    	        }
    	        break;

    	}
        // Written only after the literal has been consumed in full.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VERANO"

    // $ANTLR start "VIE"
	[GrammarRule("VIE")]
    private void mVIE()
	{
		// Accepts vie, Vie or VIE under decision 212. Unlike the rules above, the capitalised and
		// uppercase forms are split by comparing the second character with LETTER_C and DOCEAVA.
		int _type = VIE;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Every branch assigns alt17 or throws, so only 1 to 3 reach the switch.
    	int alt17 = 3;
    	int LA17_0 = input.LA(1);

    	if ( (LA17_0 == LUN) )
    	{
    	    alt17 = 1;
    	}
    	else if ( (LA17_0 == FIN) )
    	{
    	    int LA17_2 = input.LA(2);

    	    if ( (LA17_2 == LETTER_C) )
    	    {
    	        alt17 = 2;
    	    }
    	    else if ( (LA17_2 == DOCEAVA) )
    	    {
    	        alt17 = 3;
    	    }
    	    else
    	    {
    	        // Depth 2: the text begins like the capitalised or uppercase spelling, but the
    	        // second character fits neither.
    	        NoViableAltException nvae_d17s2 =
    	            new NoViableAltException("", 212, 2, input, 2);

    	        throw nvae_d17s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d17s0 =
    	        new NoViableAltException("", 212, 0, input, 1);

    	    throw nvae_d17s0;
    	}
    	switch (alt17)
    	{
    	    case 1 :
    	        {
    	        	// This three-character literal is also how viernes begins. Match stops after
    	        	// vie and leaves any following characters in the input, so the choice between
    	        	// this rule and mVIERNES is not made inside either method.
    	        	Match("vie"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Vie"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VIE"); 


    	        }
    	        break;

    	}
        // The token type is recorded only once the three characters have matched.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VIE"

    // $ANTLR start "VIERNES"
	[GrammarRule("VIERNES")]
    private void mVIERNES()
	{
		// Accepts viernes, Viernes or VIERNES under decision 213. Its prediction compares the same
		// constants at the same positions as mVIE, because the two words share their first three
		// characters, so only Match tells them apart.
		int _type = VIERNES;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Every path sets alt18 or throws.
    	int alt18 = 3;
    	int LA18_0 = input.LA(1);

    	if ( (LA18_0 == LUN) )
    	{
    	    alt18 = 1;
    	}
    	else if ( (LA18_0 == FIN) )
    	{
    	    int LA18_2 = input.LA(2);

    	    if ( (LA18_2 == LETTER_C) )
    	    {
    	        alt18 = 2;
    	    }
    	    else if ( (LA18_2 == DOCEAVA) )
    	    {
    	        alt18 = 3;
    	    }
    	    else
    	    {
    	        // Thrown at depth 2, matching the equivalent point in mVIE but under this rule's
    	        // own decision number.
    	        NoViableAltException nvae_d18s2 =
    	            new NoViableAltException("", 213, 2, input, 2);

    	        throw nvae_d18s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d18s0 =
    	        new NoViableAltException("", 213, 0, input, 1);

    	    throw nvae_d18s0;
    	}
    	switch (alt18)
    	{
    	    case 1 :
    	        {
    	        	// Given only vie followed by other text, this case is still chosen, and Match
    	        	// fails at the fourth character.
    	        	Match("viernes"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Viernes"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VIERNES"); 


    	        }
    	        break;

    	}
        // Reached only when all seven characters matched.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VIERNES"

    // $ANTLR start "VIGESIMA"
	[GrammarRule("VIGESIMA")]
    private void mVIGESIMA()
	{
		// Accepts six spellings of vigesima under decision 214. The plain and accented forms agree
		// on their first three characters, so prediction runs four positions deep.
		int _type = VIGESIMA;
		int _channel = DEFAULT_TOKEN_CHANNEL;

    	// Cases 1 to 3 are the plain spellings and cases 4 to 6 the accented ones, each in
    	// lowercase, capitalised, uppercase order.
    	int alt19 = 6;
    	int LA19_0 = input.LA(1);

    	if ( (LA19_0 == LUN) )
    	{
    	    // The lowercase chain checks positions 2 and 3 against LETTER_C and LEFT_PAREN before
    	    // the accent split at position 4.
    	    int LA19_1 = input.LA(2);

    	    if ( (LA19_1 == LETTER_C) )
    	    {
    	        int LA19_2 = input.LA(3);

    	        if ( (LA19_2 == LEFT_PAREN) )
    	        {
    	            int LA19_4 = input.LA(4);

    	            // The same pair of constants, LA and VEINTEAVO, separates plain from accented
    	            // in the lowercase and capitalised chains of all three six-way rules here.
    	            // DIEZ and SEXTA do the same in their uppercase chains.
    	            if ( (LA19_4 == LA) )
    	            {
    	                alt19 = 1;
    	            }
    	            else if ( (LA19_4 == VEINTEAVO) )
    	            {
    	                alt19 = 4;
    	            }
    	            else
    	            {
    	                // State 6 at depth 4 is the lowercase chain's dead end; the capitalised
    	                // and uppercase chains use 7 and 8.
    	                NoViableAltException nvae_d19s4 =
    	                    new NoViableAltException("", 214, 6, input, 4);

    	                throw nvae_d19s4;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d19s2 =
    	                new NoViableAltException("", 214, 3, input, 3);

    	            throw nvae_d19s2;
    	        }
    	    }
    	    else
    	    {
    	        NoViableAltException nvae_d19s1 =
    	            new NoViableAltException("", 214, 1, input, 2);

    	        throw nvae_d19s1;
    	    }
    	}
    	else if ( (LA19_0 == FIN) )
    	{
    	    // The second character picks the capitalised chain (LETTER_C) or the uppercase chain
    	    // (DOCEAVA). This rule therefore uses different constants at position 2 than the
    	    // veinti rules, which use LA and DIEZ.
    	    int LA19_3 = input.LA(2);

    	    if ( (LA19_3 == LETTER_C) )
    	    {
    	        int LA19_6 = input.LA(3);

    	        // The capitalised chain repeats the lowercase chain's constants for positions 2
    	        // and 3, ending in case 2 or case 5.
    	        if ( (LA19_6 == LEFT_PAREN) )
    	        {
    	            int LA19_7 = input.LA(4);

    	            if ( (LA19_7 == LA) )
    	            {
    	                alt19 = 2;
    	            }
    	            else if ( (LA19_7 == VEINTEAVO) )
    	            {
    	                alt19 = 5;
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d19s7 =
    	                    new NoViableAltException("", 214, 7, input, 4);

    	                throw nvae_d19s7;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d19s4 =
    	                new NoViableAltException("", 214, 4, input, 3);

    	            throw nvae_d19s4;
    	        }
    	    }
    	    else if ( (LA19_3 == DOCEAVA) )
    	    {
    	        int LA19_8 = input.LA(3);

    	        // The uppercase chain checks DO at position 3, then splits on DIEZ (VIGESIMA) or
    	        // SEXTA (VIGÉSIMA) at position 4.
    	        if ( (LA19_8 == DO) )
    	        {
    	            int LA19_9 = input.LA(4);

    	            if ( (LA19_9 == DIEZ) )
    	            {
    	                alt19 = 3;
    	            }
    	            else if ( (LA19_9 == SEXTA) )
    	            {
    	                alt19 = 6;
    	            }
    	            else
    	            {
    	                NoViableAltException nvae_d19s9 =
    	                    new NoViableAltException("", 214, 8, input, 4);

    	                throw nvae_d19s9;
    	            }
    	        }
    	        else
    	        {
    	            NoViableAltException nvae_d19s8 =
    	                new NoViableAltException("", 214, 5, input, 3);

    	            throw nvae_d19s8;
    	        }
    	    }
    	    else
    	    {
    	        // The second character fits neither the capitalised nor the uppercase chain, so
    	        // the depth is 2.
    	        NoViableAltException nvae_d19s2 =
    	            new NoViableAltException("", 214, 2, input, 2);

    	        throw nvae_d19s2;
    	    }
    	}
    	else
    	{
    	    NoViableAltException nvae_d19s0 =
    	        new NoViableAltException("", 214, 0, input, 1);

    	    throw nvae_d19s0;
    	}
    	// Prediction vouched for four characters, and Match confirms the remaining four. Given
    	// vigésimo, case 4 is chosen and Match fails at the eighth character.
    	switch (alt19)
    	{
    	    case 1 :
    	        {
    	        	Match("vigesima"); 


    	        }
    	        break;
    	    case 2 :
    	        {
    	        	Match("Vigesima"); 


    	        }
    	        break;
    	    case 3 :
    	        {
    	        	Match("VIGESIMA"); 


    	        }
    	        break;
    	    case 4 :
    	        {
    	        	Match("vigésima"); 


    	        }
    	        break;
    	    case 5 :
    	        {
    	        	Match("Vigésima"); 


    	        }
    	        break;
    	    case 6 :
    	        {
    	        	Match("VIGÉSIMA"); 


    	        }
    	        break;

    	}
        // Reached only after one of the six literals has been consumed in full.
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "VIGESIMA"
}
}
#pragma warning restore 162, 219, 414
