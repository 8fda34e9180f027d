/*
 * Recognizes German ordinal words from fiftieth to ninetieth as lexer tokens on the ANTLR 3
 * runtime, plus a catch-all that takes any single character. mTokens asks the prediction automaton
 * in dfa117 which of its 147 alternatives fits the upcoming input, then calls the matching rule
 * method. Each rule method consumes its literal from the shared input stream and records its token
 * type and channel in the shared lexer state, which is where the finished token's kind is read
 * from. InitDFAs must run before mTokens, because that is where dfa117 is built. The automaton
 * calls back into SpecialStateTransition117 to make its first-character decision.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using Antlr.Runtime;

#pragma warning disable 8981, 162

namespace BibleCore.DateReference.De_De
{
internal partial class DateReferenceGrammarDeDeNumberStringLexer : Lexer
{
    /// <summary>
    /// Prediction automaton behind mTokens. It stays null until InitDFAs assigns it, so any call to
    /// mTokens before that fails on the Predict call.
    /// </summary>
    private DFA117 dfa117;

    /// <summary>
    /// Matches only the bare lowercase stem with no ending, in a single spelling. The capitalized
    /// and all-uppercase spellings exist only for the -n and -s forms below.
    /// </summary>
    [GrammarRule("FIFTIETH")]
    private void mFIFTIETH()
    {
		try {
    // Kept in locals and copied into the shared state only after the match has succeeded. A failed
    // match therefore leaves no type or channel behind from this rule.
    int _type = FIFTIETH;
    		int _channel = DefaultTokenChannel;
    		{
    		// Match consumes the whole literal character by character. A differing character stops
    		// it with a recognition error, so no token of this type is produced from partial
    		// input.
    		Match("fünfzigste"); 


    		}


    		// The token type and channel are handed over through the lexer state rather than a
    		// return value. The caller that builds the token reads them after mTokens returns.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Accepts the form ending in -n in three spellings: all lowercase, capitalized, and all
    /// uppercase. Mixed casings such as a lowercase word with one capital letter in the middle are
    /// rejected.
    /// </summary>
    [GrammarRule("FIFTIETH_N")]
    private void mFIFTIETH_N()
    {
		try {
    int _type = FIFTIETH_N;
    		int _channel = DefaultTokenChannel;
    		// Starts at the last alternative, but every path through the lookahead block below
    		// either overwrites it or throws.
    		int alt110 = 3;
    		try 
    		{
    		    // LA(1) peeks at the next character without consuming it, so the decision leaves
    		    // the stream where it was for Match.
    		    int LA110_0 = input.LA(1);

    		    // Only the lowercase literal starts with a lowercase letter, so a single character
    		    // of lookahead is enough to pick alternative 1.
    		    if ((LA110_0 == 102))
    		    {
    		        alt110 = 1;
    		    }
    		    else if ((LA110_0 == 70))
    		    {
    		        // The capitalized and uppercase literals share their first letter, so the
    		        // second character has to decide between them. In this word they differ at the
    		        // umlaut, which is why it is compared here.
    		        int LA110_2 = input.LA(2);

    		        if ((LA110_2 == 252))
    		        {
    		            alt110 = 2;
    		        }
    		        else if ((LA110_2 == 220))
    		        {
    		            alt110 = 3;
    		        }
    		        else 
    		        {
    		            // The exception carries the decision and state numbers so an error report
    		            // can locate the failing choice. This branch sees a capital first letter
    		            // followed by a character that fits neither spelling.
    		            NoViableAltException nvae110 =
    		                new NoViableAltException("", 107, 2, input, 2);

    		            throw nvae110;
    		        }
    		    }
    		    else 
    		    {
    		        // Any first character other than the two initials of this word ends up here,
    		        // before anything has been consumed.
    		        NoViableAltException nvae110 =
    		            new NoViableAltException("", 107, 0, input, 1);

    		        throw nvae110;
    		    }
    		}
    		finally 
    		{
            }
    		// By now the spelling is fixed, so Match only has to confirm the remaining characters
    		// of that one literal.
    		switch (alt110) 
    		{
    		    case 1 :
    		        {
    		        Match("fünfzigsten"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Fünfzigsten"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("FÜNFZIGSTEN"); 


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

    /// <summary>
    /// Same three-spelling scheme as the -n rule above, for the form ending in -s. The two rules
    /// share their lookahead tests, and only the final letter of each literal separates them.
    /// </summary>
    [GrammarRule("FIFTIETH_S")]
    private void mFIFTIETH_S()
    {
		try {
    int _type = FIFTIETH_S;
    		int _channel = DefaultTokenChannel;
    		int alt111 = 3;
    		try 
    		{
    		    int LA111_0 = input.LA(1);

    		    // Picks the lowercase spelling from the first character alone. If, for example,
    		    // the input reads "fünfzigstes", alternative 1 is taken and Match then checks all
    		    // eleven characters.
    		    if ((LA111_0 == 102))
    		    {
    		        alt111 = 1;
    		    }
    		    else if ((LA111_0 == 70))
    		    {
    		        int LA111_2 = input.LA(2);

    		        if ((LA111_2 == 252))
    		        {
    		            alt111 = 2;
    		        }
    		        else if ((LA111_2 == 220))
    		        {
    		            alt111 = 3;
    		        }
    		        else 
    		        {
    		            // The capital initial is present, but the second character belongs to
    		            // neither the capitalized nor the uppercase literal.
    		            NoViableAltException nvae111 =
    		                new NoViableAltException("", 108, 2, input, 2);

    		            throw nvae111;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae111 =
    		            new NoViableAltException("", 108, 0, input, 1);

    		        throw nvae111;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt111) 
    		{
    		    case 1 :
    		        {
    		        Match("fünfzigstes"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Fünfzigstes"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("FÜNFZIGSTES"); 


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

    /// <summary>
    /// Lowercase stem of sixtieth with no ending. It matches the same way as the fiftieth stem rule
    /// above.
    /// </summary>
    [GrammarRule("SIXTIETH")]
    private void mSIXTIETH()
    {
		try {
    int _type = SIXTIETH;
    		int _channel = DefaultTokenChannel;
    		{
    		Match("sechzigste"); 


    		}


    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Three spellings of the -n form. Here the capitalized and uppercase literals both start with
    /// a capital S and differ only in the case of their second letter, so the second lookahead
    /// compares a lowercase against an uppercase letter.
    /// </summary>
    [GrammarRule("SIXTIETH_N")]
    private void mSIXTIETH_N()
    {
		try {
    int _type = SIXTIETH_N;
    		int _channel = DefaultTokenChannel;
    		int alt112 = 3;
    		try 
    		{
    		    int LA112_0 = input.LA(1);

    		    if ((LA112_0 == 115))
    		    {
    		        alt112 = 1;
    		    }
    		    else if ((LA112_0 == 83))
    		    {
    		        // Second-position lookahead. It runs only after a capital initial, because the
    		        // lowercase spelling has already been settled by the first character.
    		        int LA112_2 = input.LA(2);

    		        if ((LA112_2 == 101))
    		        {
    		            alt112 = 2;
    		        }
    		        else if ((LA112_2 == 69))
    		        {
    		            alt112 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae112 =
    		                new NoViableAltException("", 109, 2, input, 2);

    		            throw nvae112;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae112 =
    		            new NoViableAltException("", 109, 0, input, 1);

    		        throw nvae112;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt112) 
    		{
    		    case 1 :
    		        {
    		        Match("sechzigsten"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Sechzigsten"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("SECHZIGSTEN"); 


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

    /// <summary>
    /// The -s form of sixtieth. Its lookahead is identical to the -n rule, and only the last
    /// character of the chosen literal differs.
    /// </summary>
    [GrammarRule("SIXTIETH_S")]
    private void mSIXTIETH_S()
    {
		try {
    int _type = SIXTIETH_S;
    		int _channel = DefaultTokenChannel;
    		int alt113 = 3;
    		try 
    		{
    		    int LA113_0 = input.LA(1);

    		    if ((LA113_0 == 115))
    		    {
    		        alt113 = 1;
    		    }
    		    else if ((LA113_0 == 83))
    		    {
    		        int LA113_2 = input.LA(2);

    		        if ((LA113_2 == 101))
    		        {
    		            alt113 = 2;
    		        }
    		        else if ((LA113_2 == 69))
    		        {
    		            alt113 = 3;
    		        }
    		        else 
    		        {
    		            // Both error branches throw before any input is consumed, so the stream
    		            // position is unchanged when the error propagates.
    		            NoViableAltException nvae113 =
    		                new NoViableAltException("", 110, 2, input, 2);

    		            throw nvae113;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae113 =
    		            new NoViableAltException("", 110, 0, input, 1);

    		        throw nvae113;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt113) 
    		{
    		    case 1 :
    		        {
    		        Match("sechzigstes"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Sechzigstes"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("SECHZIGSTES"); 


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

    /// <summary>
    /// Lowercase stem of seventieth. It shares its first letter with the sixtieth rules, so
    /// mTokens' prediction, not this method, is what keeps them apart.
    /// </summary>
    [GrammarRule("SEVENTIETH")]
    private void mSEVENTIETH()
    {
		try {
    int _type = SEVENTIETH;
    		int _channel = DefaultTokenChannel;
    		{
    		Match("siebzigste"); 


    		}


    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// The -n form of seventieth. The second-character tests distinguish its capitalized and
    /// uppercase spellings by the case of the letter after the capital S.
    /// </summary>
    [GrammarRule("SEVENTIETH_N")]
    private void mSEVENTIETH_N()
    {
		try {
    int _type = SEVENTIETH_N;
    		int _channel = DefaultTokenChannel;
    		int alt114 = 3;
    		try 
    		{
    		    int LA114_0 = input.LA(1);

    		    if ((LA114_0 == 115))
    		    {
    		        alt114 = 1;
    		    }
    		    else if ((LA114_0 == 83))
    		    {
    		        // A second letter that belongs to the sixtieth literals lands in the error
    		        // branch here. Such input is only correct if mTokens routed to this rule by
    		        // mistake.
    		        int LA114_2 = input.LA(2);

    		        if ((LA114_2 == 105))
    		        {
    		            alt114 = 2;
    		        }
    		        else if ((LA114_2 == 73))
    		        {
    		            alt114 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae114 =
    		                new NoViableAltException("", 111, 2, input, 2);

    		            throw nvae114;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae114 =
    		            new NoViableAltException("", 111, 0, input, 1);

    		        throw nvae114;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt114) 
    		{
    		    case 1 :
    		        {
    		        Match("siebzigsten"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Siebzigsten"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("SIEBZIGSTEN"); 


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

    /// <summary>
    /// The -s form of seventieth, with the same lookahead as its -n counterpart.
    /// </summary>
    [GrammarRule("SEVENTIETH_S")]
    private void mSEVENTIETH_S()
    {
		try {
    int _type = SEVENTIETH_S;
    		int _channel = DefaultTokenChannel;
    		int alt115 = 3;
    		try 
    		{
    		    int LA115_0 = input.LA(1);

    		    if ((LA115_0 == 115))
    		    {
    		        alt115 = 1;
    		    }
    		    else if ((LA115_0 == 83))
    		    {
    		        int LA115_2 = input.LA(2);

    		        if ((LA115_2 == 105))
    		        {
    		            alt115 = 2;
    		        }
    		        else if ((LA115_2 == 73))
    		        {
    		            alt115 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae115 =
    		                new NoViableAltException("", 112, 2, input, 2);

    		            throw nvae115;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae115 =
    		            new NoViableAltException("", 112, 0, input, 1);

    		        throw nvae115;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt115) 
    		{
    		    case 1 :
    		        {
    		        Match("siebzigstes"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Siebzigstes"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("SIEBZIGSTES"); 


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

    /// <summary>
    /// Lowercase stem of eightieth.
    /// </summary>
    [GrammarRule("EIGHTIETH")]
    private void mEIGHTIETH()
    {
		try {
    int _type = EIGHTIETH;
    		int _channel = DefaultTokenChannel;
    		{
    		Match("achtzigste"); 


    		}


    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// The -n form of eightieth in its three spellings. The capitalized and uppercase literals
    /// share their capital initial and are told apart by the case of the second letter.
    /// </summary>
    [GrammarRule("EIGHTIETH_N")]
    private void mEIGHTIETH_N()
    {
		try {
    int _type = EIGHTIETH_N;
    		int _channel = DefaultTokenChannel;
    		int alt116 = 3;
    		try 
    		{
    		    int LA116_0 = input.LA(1);

    		    if ((LA116_0 == 97))
    		    {
    		        alt116 = 1;
    		    }
    		    else if ((LA116_0 == 65))
    		    {
    		        int LA116_2 = input.LA(2);

    		        if ((LA116_2 == 99))
    		        {
    		            alt116 = 2;
    		        }
    		        else if ((LA116_2 == 67))
    		        {
    		            alt116 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae116 =
    		                new NoViableAltException("", 113, 2, input, 2);

    		            throw nvae116;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae116 =
    		            new NoViableAltException("", 113, 0, input, 1);

    		        throw nvae116;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt116) 
    		{
    		    case 1 :
    		        {
    		        Match("achtzigsten"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Achtzigsten"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("ACHTZIGSTEN"); 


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

    /// <summary>
    /// The -s form of eightieth. It mirrors the -n rule, and the literal's final letter is the only
    /// difference.
    /// </summary>
    [GrammarRule("EIGHTIETH_S")]
    private void mEIGHTIETH_S()
    {
		try {
    int _type = EIGHTIETH_S;
    		int _channel = DefaultTokenChannel;
    		int alt117 = 3;
    		try 
    		{
    		    int LA117_0 = input.LA(1);

    		    if ((LA117_0 == 97))
    		    {
    		        alt117 = 1;
    		    }
    		    else if ((LA117_0 == 65))
    		    {
    		        int LA117_2 = input.LA(2);

    		        if ((LA117_2 == 99))
    		        {
    		            alt117 = 2;
    		        }
    		        else if ((LA117_2 == 67))
    		        {
    		            alt117 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae117 =
    		                new NoViableAltException("", 114, 2, input, 2);

    		            throw nvae117;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae117 =
    		            new NoViableAltException("", 114, 0, input, 1);

    		        throw nvae117;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt117) 
    		{
    		    case 1 :
    		        {
    		        Match("achtzigstes"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Achtzigstes"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("ACHTZIGSTES"); 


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

    /// <summary>
    /// Lowercase stem of ninetieth.
    /// </summary>
    [GrammarRule("NINETIETH")]
    private void mNINETIETH()
    {
		try {
    int _type = NINETIETH;
    		int _channel = DefaultTokenChannel;
    		{
    		Match("neunzigste"); 


    		}


    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// The -n form of ninetieth in three spellings. One lookahead character picks the lowercase
    /// spelling, and two are needed for the others.
    /// </summary>
    [GrammarRule("NINETIETH_N")]
    private void mNINETIETH_N()
    {
		try {
    int _type = NINETIETH_N;
    		int _channel = DefaultTokenChannel;
    		int alt118 = 3;
    		try 
    		{
    		    int LA118_0 = input.LA(1);

    		    if ((LA118_0 == 110))
    		    {
    		        alt118 = 1;
    		    }
    		    else if ((LA118_0 == 78))
    		    {
    		        int LA118_2 = input.LA(2);

    		        if ((LA118_2 == 101))
    		        {
    		            alt118 = 2;
    		        }
    		        else if ((LA118_2 == 69))
    		        {
    		            alt118 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae118 =
    		                new NoViableAltException("", 115, 2, input, 2);

    		            throw nvae118;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae118 =
    		            new NoViableAltException("", 115, 0, input, 1);

    		        throw nvae118;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt118) 
    		{
    		    case 1 :
    		        {
    		        Match("neunzigsten"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Neunzigsten"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("NEUNZIGSTEN"); 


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

    /// <summary>
    /// The -s form of ninetieth. It mirrors the -n rule above.
    /// </summary>
    [GrammarRule("NINETIETH_S")]
    private void mNINETIETH_S()
    {
		try {
    int _type = NINETIETH_S;
    		int _channel = DefaultTokenChannel;
    		int alt119 = 3;
    		try 
    		{
    		    int LA119_0 = input.LA(1);

    		    if ((LA119_0 == 110))
    		    {
    		        alt119 = 1;
    		    }
    		    else if ((LA119_0 == 78))
    		    {
    		        int LA119_2 = input.LA(2);

    		        if ((LA119_2 == 101))
    		        {
    		            alt119 = 2;
    		        }
    		        else if ((LA119_2 == 69))
    		        {
    		            alt119 = 3;
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae119 =
    		                new NoViableAltException("", 116, 2, input, 2);

    		            throw nvae119;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae119 =
    		            new NoViableAltException("", 116, 0, input, 1);

    		        throw nvae119;
    		    }
    		}
    		finally 
    		{
            }
    		switch (alt119) 
    		{
    		    case 1 :
    		        {
    		        Match("neunzigstes"); 


    		        }
    		        break;
    		    case 2 :
    		        {
    		        Match("Neunzigstes"); 


    		        }
    		        break;
    		    case 3 :
    		        {
    		        Match("NEUNZIGSTES"); 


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

    /// <summary>
    /// Fallback rule that turns any single character into a token. Input that no word rule matches
    /// therefore still yields a token instead of stopping the lexer.
    /// </summary>
    [GrammarRule("CATCH_ALL")]
    private void mCATCH_ALL()
    {
		try {
    int _type = CATCH_ALL;
    		int _channel = DefaultTokenChannel;
    		{
    		// MatchAny consumes exactly one character, whatever it is. An input of "x", for
    		// example, becomes a one-character CATCH_ALL token.
    		MatchAny(); 

    		}


    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Entry point for each token. The automaton predicts one alternative from the upcoming
    /// characters, and exactly one rule method then consumes input and sets the token type. Cases
    /// 132 to 146 dispatch to the ordinal rules defined above, and case 147 to the catch-all.
    /// </summary>
    public override void mTokens()
    {
        // The initial value is always replaced by Predict's result or skipped by the rethrow. The
        // switch never runs with this default.
        int alt120 = 147;
    	try 
    	{
    	    // Predict simulates the automaton over lookahead without consuming input. Because the
    	    // rules' literals share long prefixes, such as a stem and its -n form, the prediction
    	    // has to look past the stem to tell them apart.
    	    alt120 = dfa117.Predict(input);
    	}
    	catch (NoViableAltException)
    	{

    	    // Prediction failures are passed on unchanged. The switch is then not reached, and no
    	    // rule consumes any input.
    	    throw;
    	}
        switch (alt120) 
    	{
    	    // T__149 and T__150 are dispatched like any other rule. Their literals are not part of
    	    // this code.
    	    case 1 :
    	        {
    	        mT__149(); 

    	        }
    	        break;
    	    case 2 :
    	        {
    	        mT__150(); 

    	        }
    	        break;
    	    case 3 :
    	        {
    	        mAND(); 

    	        }
    	        break;
    	    case 4 :
    	        {
    	        mLETTER_E(); 

    	        }
    	        break;
    	    case 5 :
    	        {
    	        mLETTER_N(); 

    	        }
    	        break;
    	    case 6 :
    	        {
    	        mLETTER_S(); 

    	        }
    	        break;
    	    case 7 :
    	        {
    	        mONE(); 

    	        }
    	        break;
    	    case 8 :
    	        {
    	        mTWO(); 

    	        }
    	        break;
    	    case 9 :
    	        {
    	        mTHREE(); 

    	        }
    	        break;
    	    case 10 :
    	        {
    	        mFOUR(); 

    	        }
    	        break;
    	    case 11 :
    	        {
    	        mFIVE(); 

    	        }
    	        break;
    	    case 12 :
    	        {
    	        mSIX(); 

    	        }
    	        break;
    	    case 13 :
    	        {
    	        mSEVEN(); 

    	        }
    	        break;
    	    case 14 :
    	        {
    	        mEIGHT(); 

    	        }
    	        break;
    	    case 15 :
    	        {
    	        mNINE(); 

    	        }
    	        break;
    	    case 16 :
    	        {
    	        mELEVEN(); 

    	        }
    	        break;
    	    case 17 :
    	        {
    	        mTWELVE(); 

    	        }
    	        break;
    	    case 18 :
    	        {
    	        mTHIRTEEN(); 

    	        }
    	        break;
    	    case 19 :
    	        {
    	        mFOURTEEN(); 

    	        }
    	        break;
    	    case 20 :
    	        {
    	        mFIFTEEN(); 

    	        }
    	        break;
    	    case 21 :
    	        {
    	        mSIXTEEN(); 

    	        }
    	        break;
    	    case 22 :
    	        {
    	        mSEVENTEEN(); 

    	        }
    	        break;
    	    case 23 :
    	        {
    	        mEIGHTEEN(); 

    	        }
    	        break;
    	    case 24 :
    	        {
    	        mNINETEEN(); 

    	        }
    	        break;
    	    case 25 :
    	        {
    	        mONE_HUNDRED(); 

    	        }
    	        break;
    	    case 26 :
    	        {
    	        mTWO_HUNDRED(); 

    	        }
    	        break;
    	    case 27 :
    	        {
    	        mTHREE_HUNDRED(); 

    	        }
    	        break;
    	    case 28 :
    	        {
    	        mFOUR_HUNDRED(); 

    	        }
    	        break;
    	    case 29 :
    	        {
    	        mFIVE_HUNDRED(); 

    	        }
    	        break;
    	    case 30 :
    	        {
    	        mSIX_HUNDRED(); 

    	        }
    	        break;
    	    case 31 :
    	        {
    	        mSEVEN_HUNDRED(); 

    	        }
    	        break;
    	    case 32 :
    	        {
    	        mEIGHT_HUNDRED(); 

    	        }
    	        break;
    	    case 33 :
    	        {
    	        mNINE_HUNDRED(); 

    	        }
    	        break;
    	    case 34 :
    	        {
    	        mONE_THOUSAND(); 

    	        }
    	        break;
    	    case 35 :
    	        {
    	        mTWO_THOUSAND(); 

    	        }
    	        break;
    	    case 36 :
    	        {
    	        mTHREE_THOUSAND(); 

    	        }
    	        break;
    	    case 37 :
    	        {
    	        mFOUR_THOUSAND(); 

    	        }
    	        break;
    	    case 38 :
    	        {
    	        mFIVE_THOUSAND(); 

    	        }
    	        break;
    	    case 39 :
    	        {
    	        mSIX_THOUSAND(); 

    	        }
    	        break;
    	    case 40 :
    	        {
    	        mSEVEN_THOUSAND(); 

    	        }
    	        break;
    	    case 41 :
    	        {
    	        mEIGHT_THOUSAND(); 

    	        }
    	        break;
    	    case 42 :
    	        {
    	        mNINE_THOUSAND(); 

    	        }
    	        break;
    	    case 43 :
    	        {
    	        mTHIRTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 44 :
    	        {
    	        mFOURTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 45 :
    	        {
    	        mFIFTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 46 :
    	        {
    	        mSIXTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 47 :
    	        {
    	        mSEVENTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 48 :
    	        {
    	        mEIGHTEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 49 :
    	        {
    	        mNINETEEN_THOUSAND(); 

    	        }
    	        break;
    	    case 50 :
    	        {
    	        mONE_THOUSANDS(); 

    	        }
    	        break;
    	    case 51 :
    	        {
    	        mTWO_THOUSANDS(); 

    	        }
    	        break;
    	    case 52 :
    	        {
    	        mTHREE_THOUSANDS(); 

    	        }
    	        break;
    	    case 53 :
    	        {
    	        mFOUR_THOUSANDS(); 

    	        }
    	        break;
    	    case 54 :
    	        {
    	        mFIVE_THOUSANDS(); 

    	        }
    	        break;
    	    case 55 :
    	        {
    	        mSIX_THOUSANDS(); 

    	        }
    	        break;
    	    case 56 :
    	        {
    	        mSEVEN_THOUSANDS(); 

    	        }
    	        break;
    	    case 57 :
    	        {
    	        mEIGHT_THOUSANDS(); 

    	        }
    	        break;
    	    case 58 :
    	        {
    	        mNINE_THOUSANDS(); 

    	        }
    	        break;
    	    case 59 :
    	        {
    	        mTEN(); 

    	        }
    	        break;
    	    case 60 :
    	        {
    	        mTWENTY(); 

    	        }
    	        break;
    	    case 61 :
    	        {
    	        mTHIRTY(); 

    	        }
    	        break;
    	    case 62 :
    	        {
    	        mFORTY(); 

    	        }
    	        break;
    	    case 63 :
    	        {
    	        mFIFTY(); 

    	        }
    	        break;
    	    case 64 :
    	        {
    	        mSIXTY(); 

    	        }
    	        break;
    	    case 65 :
    	        {
    	        mSEVENTY(); 

    	        }
    	        break;
    	    case 66 :
    	        {
    	        mEIGHTY(); 

    	        }
    	        break;
    	    case 67 :
    	        {
    	        mNINETY(); 

    	        }
    	        break;
    	    case 68 :
    	        {
    	        mTENHUNDRED(); 

    	        }
    	        break;
    	    case 69 :
    	        {
    	        mHUNDRED(); 

    	        }
    	        break;
    	    case 70 :
    	        {
    	        mTHOUSAND(); 

    	        }
    	        break;
    	    case 71 :
    	        {
    	        mTHOUSANDS(); 

    	        }
    	        break;
    	    case 72 :
    	        {
    	        mFIRST(); 

    	        }
    	        break;
    	    case 73 :
    	        {
    	        mFIRST_N(); 

    	        }
    	        break;
    	    case 74 :
    	        {
    	        mFIRST_S(); 

    	        }
    	        break;
    	    case 75 :
    	        {
    	        mSECOND(); 

    	        }
    	        break;
    	    case 76 :
    	        {
    	        mSECOND_N(); 

    	        }
    	        break;
    	    case 77 :
    	        {
    	        mSECOND_S(); 

    	        }
    	        break;
    	    case 78 :
    	        {
    	        mTHIRD(); 

    	        }
    	        break;
    	    case 79 :
    	        {
    	        mTHIRD_N(); 

    	        }
    	        break;
    	    case 80 :
    	        {
    	        mTHIRD_S(); 

    	        }
    	        break;
    	    case 81 :
    	        {
    	        mFOURTH(); 

    	        }
    	        break;
    	    case 82 :
    	        {
    	        mFOURTH_N(); 

    	        }
    	        break;
    	    case 83 :
    	        {
    	        mFOURTH_S(); 

    	        }
    	        break;
    	    case 84 :
    	        {
    	        mFIFTH(); 

    	        }
    	        break;
    	    case 85 :
    	        {
    	        mFIFTH_N(); 

    	        }
    	        break;
    	    case 86 :
    	        {
    	        mFIFTH_S(); 

    	        }
    	        break;
    	    case 87 :
    	        {
    	        mSIXTH(); 

    	        }
    	        break;
    	    case 88 :
    	        {
    	        mSIXTH_N(); 

    	        }
    	        break;
    	    case 89 :
    	        {
    	        mSIXTH_S(); 

    	        }
    	        break;
    	    case 90 :
    	        {
    	        mSEVENTH(); 

    	        }
    	        break;
    	    case 91 :
    	        {
    	        mSEVENTH_N(); 

    	        }
    	        break;
    	    case 92 :
    	        {
    	        mSEVENTH_S(); 

    	        }
    	        break;
    	    case 93 :
    	        {
    	        mEIGHTH(); 

    	        }
    	        break;
    	    case 94 :
    	        {
    	        mEIGHTH_N(); 

    	        }
    	        break;
    	    case 95 :
    	        {
    	        mEIGHTH_S(); 

    	        }
    	        break;
    	    case 96 :
    	        {
    	        mNINTH(); 

    	        }
    	        break;
    	    case 97 :
    	        {
    	        mNINTH_N(); 

    	        }
    	        break;
    	    case 98 :
    	        {
    	        mNINTH_S(); 

    	        }
    	        break;
    	    case 99 :
    	        {
    	        mTENTH(); 

    	        }
    	        break;
    	    case 100 :
    	        {
    	        mELEVENTH(); 

    	        }
    	        break;
    	    case 101 :
    	        {
    	        mTWELFTH(); 

    	        }
    	        break;
    	    case 102 :
    	        {
    	        mTHIRTEENTH(); 

    	        }
    	        break;
    	    case 103 :
    	        {
    	        mTHIRTEENTH_N(); 

    	        }
    	        break;
    	    case 104 :
    	        {
    	        mTHIRTEENTH_S(); 

    	        }
    	        break;
    	    case 105 :
    	        {
    	        mFOURTEENTH(); 

    	        }
    	        break;
    	    case 106 :
    	        {
    	        mFOURTEENTH_N(); 

    	        }
    	        break;
    	    case 107 :
    	        {
    	        mFOURTEENTH_S(); 

    	        }
    	        break;
    	    case 108 :
    	        {
    	        mFIFTEENTH(); 

    	        }
    	        break;
    	    case 109 :
    	        {
    	        mFIFTEENTH_N(); 

    	        }
    	        break;
    	    case 110 :
    	        {
    	        mFIFTEENTH_S(); 

    	        }
    	        break;
    	    case 111 :
    	        {
    	        mSIXTEENTH(); 

    	        }
    	        break;
    	    case 112 :
    	        {
    	        mSIXTEENTH_N(); 

    	        }
    	        break;
    	    case 113 :
    	        {
    	        mSIXTEENTH_S(); 

    	        }
    	        break;
    	    case 114 :
    	        {
    	        mSEVENTEENTH(); 

    	        }
    	        break;
    	    case 115 :
    	        {
    	        mSEVENTEENTH_N(); 

    	        }
    	        break;
    	    case 116 :
    	        {
    	        mSEVENTEENTH_S(); 

    	        }
    	        break;
    	    case 117 :
    	        {
    	        mEIGHTEENTH(); 

    	        }
    	        break;
    	    case 118 :
    	        {
    	        mEIGHTEENTH_N(); 

    	        }
    	        break;
    	    case 119 :
    	        {
    	        mEIGHTEENTH_S(); 

    	        }
    	        break;
    	    case 120 :
    	        {
    	        mNINETEENTH(); 

    	        }
    	        break;
    	    case 121 :
    	        {
    	        mNINETEENTH_N(); 

    	        }
    	        break;
    	    case 122 :
    	        {
    	        mNINETEENTH_S(); 

    	        }
    	        break;
    	    case 123 :
    	        {
    	        mTWENTIETH(); 

    	        }
    	        break;
    	    case 124 :
    	        {
    	        mTWENTIETH_N(); 

    	        }
    	        break;
    	    case 125 :
    	        {
    	        mTWENTIETH_S(); 

    	        }
    	        break;
    	    case 126 :
    	        {
    	        mTHIRTIETH(); 

    	        }
    	        break;
    	    case 127 :
    	        {
    	        mTHIRTIETH_N(); 

    	        }
    	        break;
    	    case 128 :
    	        {
    	        mTHIRTIETH_S(); 

    	        }
    	        break;
    	    case 129 :
    	        {
    	        mFOURTIETH(); 

    	        }
    	        break;
    	    case 130 :
    	        {
    	        mFOURTIETH_N(); 

    	        }
    	        break;
    	    case 131 :
    	        {
    	        mFOURTIETH_S(); 

    	        }
    	        break;
    	    case 132 :
    	        {
    	        // The bare stem only wins the prediction when the characters that follow do not
    	        // continue into the -n or -s literal.
    	        mFIFTIETH(); 

    	        }
    	        break;
    	    case 133 :
    	        {
    	        mFIFTIETH_N(); 

    	        }
    	        break;
    	    case 134 :
    	        {
    	        mFIFTIETH_S(); 

    	        }
    	        break;
    	    case 135 :
    	        {
    	        mSIXTIETH(); 

    	        }
    	        break;
    	    case 136 :
    	        {
    	        mSIXTIETH_N(); 

    	        }
    	        break;
    	    case 137 :
    	        {
    	        mSIXTIETH_S(); 

    	        }
    	        break;
    	    case 138 :
    	        {
    	        mSEVENTIETH(); 

    	        }
    	        break;
    	    case 139 :
    	        {
    	        mSEVENTIETH_N(); 

    	        }
    	        break;
    	    case 140 :
    	        {
    	        mSEVENTIETH_S(); 

    	        }
    	        break;
    	    case 141 :
    	        {
    	        mEIGHTIETH(); 

    	        }
    	        break;
    	    case 142 :
    	        {
    	        mEIGHTIETH_N(); 

    	        }
    	        break;
    	    case 143 :
    	        {
    	        mEIGHTIETH_S(); 

    	        }
    	        break;
    	    case 144 :
    	        {
    	        mNINETIETH(); 

    	        }
    	        break;
    	    case 145 :
    	        {
    	        mNINETIETH_N(); 

    	        }
    	        break;
    	    case 146 :
    	        {
    	        mNINETIETH_S(); 

    	        }
    	        break;
    	    // Last alternative. The automaton predicts it for characters that begin none of the
    	    // word rules.
    	    case 147 :
    	        {
    	        mCATCH_ALL(); 

    	        }
    	        break;

    	}

    }

    /// <summary>
    /// Builds the prediction automaton used by mTokens. The base initialization runs first, so
    /// anything it sets up is already in place before dfa117 is created.
    /// </summary>
    protected override void InitDFAs()
    {
        base.InitDFAs();
        // The automaton receives this lexer and a delegate to SpecialStateTransition117. States
        // marked special in its tables are resolved by calling that method instead of by table
        // lookup.
        dfa117 = new DFA117( this, new SpecialStateTransitionHandler(SpecialStateTransition117) );
    }

    /// <summary>
    /// Resolves special state 0, the automaton's first-character decision, into a concrete next
    /// state. It returns the new state number, or throws if the state is not one it handles.
    /// </summary>
    private int SpecialStateTransition117(DFA dfa, int s, IIntStream _input) //throws NoViableAltException
    {
    	IIntStream input = _input;
    	int _s = s;
        // -1 marks that no transition was chosen. Any state other than 0 keeps this value and
        // falls through to the error below.
        s = -1;
        // Peeks at the first character without consuming it, so a later rule method can still
        // match from the start of the token.
        int LA117_0 = input.LA(1);
        int index117_1 = input.Index;
        // For state 0, every possible lookahead value leads to a state: a branch or the final else
        // always assigns s. The error path is therefore reachable only for other state numbers.
        if (_s == 0)
        {
            // Each of the 22 specific first-character codes tested in this chain has its own
            // state, numbered 1 to 22. From there the tables continue toward the word rules that
            // begin with that character.
            if ((LA117_0 == 69))
            {
                s = 1;
            }

            else if ((LA117_0 == 101))
            {
                s = 2;
            }

            else if ((LA117_0 == 117))
            {
                s = 3;
            }

            else if ((LA117_0 == 85))
            {
                s = 4;
            }

            else if ((LA117_0 == 110))
            {
                s = 5;
            }

            else if ((LA117_0 == 115))
            {
                s = 6;
            }

            else if ((LA117_0 == 122))
            {
                s = 7;
            }

            else if ((LA117_0 == 90))
            {
                s = 8;
            }

            else if ((LA117_0 == 100))
            {
                s = 9;
            }

            else if ((LA117_0 == 68))
            {
                s = 10;
            }

            else if ((LA117_0 == 118))
            {
                s = 11;
            }

            else if ((LA117_0 == 86))
            {
                s = 12;
            }

            else if ((LA117_0 == 102))
            {
                s = 13;
            }

            else if ((LA117_0 == 70))
            {
                s = 14;
            }

            else if ((LA117_0 == 83))
            {
                s = 15;
            }

            else if ((LA117_0 == 97))
            {
                s = 16;
            }

            else if ((LA117_0 == 65))
            {
                s = 17;
            }

            else if ((LA117_0 == 78))
            {
                s = 18;
            }

            else if ((LA117_0 == 116))
            {
                s = 19;
            }

            else if ((LA117_0 == 84))
            {
                s = 20;
            }

            else if ((LA117_0 == 104))
            {
                s = 21;
            }

            else if ((LA117_0 == 72))
            {
                // Every code in the 0 to 65535 range that is not listed above goes to state 24.
                // Values outside that range, such as a negative end-of-input code, fall to state
                // 23 instead.
                s = 22;
            }

            else if (((LA117_0 >= 0 && LA117_0 <= 64) || (LA117_0 >= 66 && LA117_0 <= 67) || LA117_0 == 71 || (LA117_0 >= 73 && LA117_0 <= 77) || (LA117_0 >= 79 && LA117_0 <= 82) || (LA117_0 >= 87 && LA117_0 <= 89) || (LA117_0 >= 91 && LA117_0 <= 96) || (LA117_0 >= 98 && LA117_0 <= 99) || LA117_0 == 103 || (LA117_0 >= 105 && LA117_0 <= 109) || (LA117_0 >= 111 && LA117_0 <= 114) || (LA117_0 >= 119 && LA117_0 <= 121) || (LA117_0 >= 123 && LA117_0 <= 65535)))
            {
                s = 24;
            }

            else
            	  s = 23;
        }

        // A non-negative result is a valid next state and goes straight back to the automaton.
        if ( s >= 0 ) return s;
        // Reports which decision and which special state failed, using the automaton's own
        // description as the message.
        NoViableAltException nvae117 = new NoViableAltException(dfa.Description, 117, _s, input);
        // The automaton's error hook runs before the throw, so error reporting happens even if the
        // caller catches the exception.
        dfa.Error(nvae117);
        throw nvae117;
    }

    private partial class DFA117 : DFA
    {
        /// <summary>
        /// Per-state transition rows in string form. Together with the arrays below, they make up
        /// the automaton's state tables.
        /// </summary>
        private static readonly string[] DFA117_transitionS;
        /// <summary>
        /// For each state, the target taken on end-of-token when no character transition applies.
        /// </summary>
        private static readonly short[] DFA117_eot;
        /// <summary>
        /// For each state, the target taken on end of input.
        /// </summary>
        private static readonly short[] DFA117_eof;
        /// <summary>
        /// Lowest character each state has a table transition for. Together with the maximum, it
        /// bounds the index into that state's row.
        /// </summary>
        private static readonly char[] DFA117_min;
        /// <summary>
        /// Highest character each state has a table transition for. Characters above it get no
        /// table transition from that state.
        /// </summary>
        private static readonly char[] DFA117_max;
        /// <summary>
        /// For accepting states, the alternative number that Predict returns to mTokens.
        /// </summary>
        private static readonly short[] DFA117_accept;
        /// <summary>
        /// For special states, the number passed to SpecialStateTransition117 in place of a table
        /// lookup.
        /// </summary>
        private static readonly short[] DFA117_special;
        /// <summary>
        /// Next-state rows indexed by character offset from the state's minimum, one row per state.
        /// </summary>
        private static readonly short[][] DFA117_transition;
    }
}
}
