/*
 * Recognizes Spanish date words from "octavo" to "segundo" in a few fixed spellings, with one
 * private lexer method per word. Each method works in two steps. First it peeks ahead with
 * input.LA to pick one spelling, and throws NoViableAltException as soon as a peeked character
 * fits none. Then it calls Match with that spelling's literal, which consumes the characters. Only
 * when Match returns are state.type and state.channel written, so a token type is recorded only
 * for text the method actually consumed. Debug hooks bracket every decision and alternative, and
 * each decision's exit hook sits in a finally block.
 */
namespace Sytato.DataTypes.Date
{
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;
	using Antlr.Runtime.Tree;
	using CollectionUtils = Antlr.Runtime.CollectionUtils;

	using System.CodeDom.Compiler;

internal partial 	class DateReferenceGrammarEsLexer : Sytato.DataTypes.Date.DateReferenceGrammarLexerBase 
{
    /// <summary>
    /// Accepts "octavo", "Octavo" or "OCTAVO". A mixed form such as "OCtavo" still passes the
    /// decision, because the second character 'C' picks the all-caps spelling. It then fails inside
    /// Match at the third character, where 'T' was expected and 't' was found.
    /// </summary>
    [GrammarRule("OCTAVO")]
    private void mOCTAVO()
    {
    	try
    	{
            // The token type is held in a local and written to state only after the literal has
            // matched, so a failure part-way through never records OCTAVO.
            int _type = OCTAVO;
    		// Every method in this class puts its token on DefaultTokenChannel; none of them
    		// routes a word to another channel.
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:130:7: ( 'octavo' | 'Octavo' | 'OCTAVO' )
    		int alt133 = 3;
    		// DebugEnterDecision is paired with DebugExitDecision in the finally below, so the
    		// exit hook also runs when a NoViableAltException leaves the block.
    		// decisionCanBacktrack must have an entry at index 133 for this line not to throw.
    		try { DebugEnterDecision(133, decisionCanBacktrack[133]);
    		// LA(1) peeks without consuming. A lowercase 'o' settles the choice at once because
    		// only one spelling starts in lowercase, and the remaining letters are left for Match
    		// to check.
    		int LA133_0 = input.LA(1);

    		if ((LA133_0 == 'o'))
    		{
    		    alt133 = 1;
    		}
    		else if ((LA133_0 == 'O'))
    		{
    		    // After an uppercase 'O', the second character separates the two remaining
    		    // spellings: "Oc..." gives alternative 2 and "OC..." gives alternative 3.
    		    int LA133_2 = input.LA(2);

    		    if ((LA133_2 == 'c'))
    		    {
    		        alt133 = 2;
    		    }
    		    else if ((LA133_2 == 'C'))
    		    {
    		        alt133 = 3;
    		    }
    		    else 
    		    {
    		        // Reached for input such as "Ox". The last argument is 2 because the second
    		        // peeked character is the one that fit no spelling.
    		        NoViableAltException nvae = new NoViableAltException("", 133, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        // Only LA has been used so far, so no character has been consumed when this
    		        // exception leaves the method.
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // Any first character other than 'o' or 'O' ends here with depth 1. This includes
    		    // end of input, whose LA value equals no letter.
    		    NoViableAltException nvae = new NoViableAltException("", 133, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(133); }
    		// Every path through the decision either set alt133 or threw, so the starting value 3
    		// never reaches this switch unchanged.
    		switch (alt133) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:130:9: 'octavo'
    		        {
    		        	DebugLocation(130, 9);
    		        	// Match checks the whole literal one character at a time. For example,
    		        	// "octava" passes the decision on its 'o' alone and fails here at the
    		        	// sixth character, 'a' against 'o'.
    		        	Match("octavo"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:131:9: 'Octavo'
    		        {
    		        	DebugLocation(131, 9);
    		        	Match("Octavo"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:132:9: 'OCTAVO'
    		        {
    		        	DebugLocation(132, 9);
    		        	Match("OCTAVO"); 


    		        }
    		        break;

    		}
    		// The method returns nothing, so these two fields are the only way its result reaches
    		// the caller. They are set only on this path, after Match returned normally.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Has the same shape as the OCTAVO method and the same first three letters. Because its
    /// decision never looks past the second character, input "octavo" picks spelling 1 here and
    /// fails in Match at the fourth character, 'a' against 'u'.
    /// </summary>
    [GrammarRule("OCTUBRE")]
    private void mOCTUBRE()
    {
    	try
    	{
            int _type = OCTUBRE;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:136:8: ( 'octubre' | 'Octubre' | 'OCTUBRE' )
    		int alt134 = 3;
    		// Decision 134 has its own debug bracket and its own decisionCanBacktrack entry,
    		// separate from the neighbouring rules.
    		try { DebugEnterDecision(134, decisionCanBacktrack[134]);
    		int LA134_0 = input.LA(1);

    		// Only one spelling begins with lowercase 'o', so a lowercase first character settles
    		// the decision without reading further.
    		if ((LA134_0 == 'o'))
    		{
    		    alt134 = 1;
    		}
    		else if ((LA134_0 == 'O'))
    		{
    		    // "Oct..." gives alternative 2 and "OCT..." gives 3. A difference that appears
    		    // only at the third character, as in "OcT", is left for Match to reject.
    		    int LA134_2 = input.LA(2);

    		    if ((LA134_2 == 'c'))
    		    {
    		        alt134 = 2;
    		    }
    		    else if ((LA134_2 == 'C'))
    		    {
    		        alt134 = 3;
    		    }
    		    else 
    		    {
    		        // An uppercase 'O' followed by anything but 'c' or 'C' ends here, reported at
    		        // lookahead depth 2.
    		        NoViableAltException nvae = new NoViableAltException("", 134, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // The first character was neither 'o' nor 'O', so no spelling can start here.
    		    NoViableAltException nvae = new NoViableAltException("", 134, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(134); }
    		switch (alt134) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:136:10: 'octubre'
    		        {
    		        	DebugLocation(136, 10);
    		        	// On success Match consumes exactly seven characters, and the type written
    		        	// below is OCTUBRE.
    		        	Match("octubre"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:137:10: 'Octubre'
    		        {
    		        	DebugLocation(137, 10);
    		        	Match("Octubre"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:138:10: 'OCTUBRE'
    		        {
    		        	DebugLocation(138, 10);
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

    /// <summary>
    /// Matches only the four-letter word. On input "onceava", both the decision and Match succeed
    /// after "once", leaving "ava" unread. So the choice between this method and the ONCEAVA or
    /// ONCEAVO methods cannot come from this method's own decision.
    /// </summary>
    [GrammarRule("ONCE")]
    private void mONCE()
    {
    	try
    	{
            int _type = ONCE;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:142:6: ( 'once' | 'Once' | 'ONCE' )
    		int alt135 = 3;
    		try { DebugEnterDecision(135, decisionCanBacktrack[135]);
    		// A lowercase 'o' is enough to choose alternative 1; Match then checks "nce".
    		int LA135_0 = input.LA(1);

    		if ((LA135_0 == 'o'))
    		{
    		    alt135 = 1;
    		}
    		else if ((LA135_0 == 'O'))
    		{
    		    // The second character, 'n' or 'N', decides between the capitalized and the
    		    // all-caps spelling.
    		    int LA135_2 = input.LA(2);

    		    if ((LA135_2 == 'n'))
    		    {
    		        alt135 = 2;
    		    }
    		    else if ((LA135_2 == 'N'))
    		    {
    		        alt135 = 3;
    		    }
    		    else 
    		    {
    		        // For example, "Oc" reaches here: the first character fits, but no spelling of
    		        // this word has 'c' second.
    		        NoViableAltException nvae = new NoViableAltException("", 135, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // Raised at lookahead depth 1, before anything was consumed.
    		    NoViableAltException nvae = new NoViableAltException("", 135, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(135); }
    		switch (alt135) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:142:8: 'once'
    		        {
    		        	DebugLocation(142, 8);
    		        	// Consumes four characters on success and does not look at what follows
    		        	// them.
    		        	Match("once"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:143:8: 'Once'
    		        {
    		        	DebugLocation(143, 8);
    		        	Match("Once"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:144:8: 'ONCE'
    		        {
    		        	DebugLocation(144, 8);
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

    /// <summary>
    /// Shares its first six letters with ONCEAVO and its first four with ONCE, yet its decision
    /// still stops at the second character. So "onceavo" passes here and fails in Match at the
    /// seventh character, 'o' against 'a'.
    /// </summary>
    [GrammarRule("ONCEAVA")]
    private void mONCEAVA()
    {
    	try
    	{
            int _type = ONCEAVA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:148:9: ( 'onceava' | 'Onceava' | 'ONCEAVA' )
    		int alt136 = 3;
    		try { DebugEnterDecision(136, decisionCanBacktrack[136]);
    		int LA136_0 = input.LA(1);

    		if ((LA136_0 == 'o'))
    		{
    		    alt136 = 1;
    		}
    		else if ((LA136_0 == 'O'))
    		{
    		    // "Onceava" gives 2 and "ONCEAVA" gives 3. "OnCEAVA" is sent to 2 and rejected by
    		    // Match at its third character.
    		    int LA136_2 = input.LA(2);

    		    if ((LA136_2 == 'n'))
    		    {
    		        alt136 = 2;
    		    }
    		    else if ((LA136_2 == 'N'))
    		    {
    		        alt136 = 3;
    		    }
    		    else 
    		    {
    		        // The exception carries decision 136 and state 2, the point reached after an
    		        // uppercase 'O'.
    		        NoViableAltException nvae = new NoViableAltException("", 136, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 136, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(136); }
    		switch (alt136) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:148:11: 'onceava'
    		        {
    		        	DebugLocation(148, 11);
    		        	// Matching this literal consumes seven characters before the type is set
    		        	// below.
    		        	Match("onceava"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:149:11: 'Onceava'
    		        {
    		        	DebugLocation(149, 11);
    		        	Match("Onceava"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:150:11: 'ONCEAVA'
    		        {
    		        	DebugLocation(150, 11);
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

    /// <summary>
    /// The last letter of the word separates this method from the ONCEAVA method, but that letter
    /// is checked only by Match. So "onceava" passes the decision and fails at its seventh
    /// character.
    /// </summary>
    [GrammarRule("ONCEAVO")]
    private void mONCEAVO()
    {
    	try
    	{
            int _type = ONCEAVO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:154:9: ( 'onceavo' | 'Onceavo' | 'ONCEAVO' )
    		int alt137 = 3;
    		try { DebugEnterDecision(137, decisionCanBacktrack[137]);
    		int LA137_0 = input.LA(1);

    		if ((LA137_0 == 'o'))
    		{
    		    alt137 = 1;
    		}
    		else if ((LA137_0 == 'O'))
    		{
    		    // Only the second character is peeked on the uppercase path; every later letter of
    		    // "Onceavo" or "ONCEAVO" is checked by Match.
    		    int LA137_2 = input.LA(2);

    		    if ((LA137_2 == 'n'))
    		    {
    		        alt137 = 2;
    		    }
    		    else if ((LA137_2 == 'N'))
    		    {
    		        alt137 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 137, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // Thrown at depth 1 for any first character other than 'o' or 'O'.
    		    NoViableAltException nvae = new NoViableAltException("", 137, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(137); }
    		switch (alt137) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:154:11: 'onceavo'
    		        {
    		        	DebugLocation(154, 11);
    		        	// On "onceavos", Match consumes "onceavo" and leaves the trailing 's' in
    		        	// the input.
    		        	Match("onceavo"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:155:11: 'Onceavo'
    		        {
    		        	DebugLocation(155, 11);
    		        	Match("Onceavo"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:156:11: 'ONCEAVO'
    		        {
    		        	DebugLocation(156, 11);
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

    /// <summary>
    /// Accepts six spellings: three case forms, each with a plain 'n' or with 'ñ' in the fourth
    /// position. The two lowercase spellings first differ at that fourth character, so this
    /// decision peeks up to four characters before it can choose.
    /// </summary>
    [GrammarRule("OTONO")]
    private void mOTONO()
    {
    	try
    	{
            int _type = OTONO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:160:7: ( 'otono' | 'Otono' | 'OTONO' | 'otoño' | 'Otoño' | 'OTOÑO' )
    		int alt138 = 6;
    		try { DebugEnterDecision(138, decisionCanBacktrack[138]);
    		// Unlike the three-spelling rules, a lowercase first character does not settle the
    		// choice here, because both "otono" and "otoño" start with 'o'.
    		int LA138_0 = input.LA(1);

    		if ((LA138_0 == 'o'))
    		{
    		    // Positions two and three are checked in the decision as well as in Match. So
    		    // input such as "oxono" is rejected here, at depth 2, instead of inside Match.
    		    int LA138_1 = input.LA(2);

    		    if ((LA138_1 == 't'))
    		    {
    		        int LA138_3 = input.LA(3);

    		        if ((LA138_3 == 'o'))
    		        {
    		            int LA138_5 = input.LA(4);

    		            if ((LA138_5 == 'n'))
    		            {
    		                alt138 = 1;
    		            }
    		            else if ((LA138_5 == '\u00F1'))
    		            {
    		                alt138 = 4;
    		            }
    		            else 
    		            {
    		                // A fourth character other than 'n' or 'ñ', as in "otoxo", ends here
    		                // at depth 4. The three characters before it were only peeked, so
    		                // nothing has been consumed.
    		                NoViableAltException nvae = new NoViableAltException("", 138, 6, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            // Reached when the third character after "ot" is not 'o', for example
    		            // "otro"; reported at depth 3.
    		            NoViableAltException nvae = new NoViableAltException("", 138, 3, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else 
    		    {
    		        // Reached when a lowercase 'o' is not followed by 't'.
    		        NoViableAltException nvae = new NoViableAltException("", 138, 1, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else if ((LA138_0 == 'O'))
    		{
    		    // The capitalized and all-caps spellings part at the second character, 't' or 'T'.
    		    // Only after that is the fourth character read to decide between 'n' and 'ñ'.
    		    int LA138_2 = input.LA(2);

    		    if ((LA138_2 == 't'))
    		    {
    		        int LA138_4 = input.LA(3);

    		        if ((LA138_4 == 'o'))
    		        {
    		            // On the capitalized path the third character must be lowercase 'o', so
    		            // "OtOno" is rejected at depth 3.
    		            int LA138_6 = input.LA(4);

    		            if ((LA138_6 == 'n'))
    		            {
    		                // "Otono" gives 2 and "Otoño" gives 5.
    		                alt138 = 2;
    		            }
    		            else if ((LA138_6 == '\u00F1'))
    		            {
    		                alt138 = 5;
    		            }
    		            else 
    		            {
    		                NoViableAltException nvae = new NoViableAltException("", 138, 7, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae = new NoViableAltException("", 138, 4, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else if ((LA138_2 == 'T'))
    		    {
    		        int LA138_5 = input.LA(3);

    		        if ((LA138_5 == 'O'))
    		        {
    		            int LA138_7 = input.LA(4);

    		            if ((LA138_7 == 'N'))
    		            {
    		                alt138 = 3;
    		            }
    		            else if ((LA138_7 == '\u00D1'))
    		            {
    		                alt138 = 6;
    		            }
    		            else 
    		            {
    		                // A mixed form such as "OTOñO" ends here, because a lowercase 'ñ' is
    		                // not accepted on the all-caps path.
    		                NoViableAltException nvae = new NoViableAltException("", 138, 8, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae = new NoViableAltException("", 138, 5, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else 
    		    {
    		        // Reached when an uppercase 'O' is followed by neither 't' nor 'T'.
    		        NoViableAltException nvae = new NoViableAltException("", 138, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // Any first character other than 'o' or 'O' is rejected before deeper peeks.
    		    NoViableAltException nvae = new NoViableAltException("", 138, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(138); }
    		// alt138 starts at 6, but every non-throwing path above overwrites it with the
    		// spelling that matched.
    		switch (alt138) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:160:9: 'otono'
    		        {
    		        	DebugLocation(160, 9);
    		        	Match("otono"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:161:9: 'Otono'
    		        {
    		        	DebugLocation(161, 9);
    		        	Match("Otono"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:162:9: 'OTONO'
    		        {
    		        	DebugLocation(162, 9);
    		        	Match("OTONO"); 


    		        }
    		        break;
    		    case 4 :
    		        DebugEnterAlt(4);
    		        // Lexers\\datereferencegrammares.g:163:9: 'otoño'
    		        {
    		        	DebugLocation(163, 9);
    		        	// Match compares 'ñ' as one character. Input that writes it as 'n'
    		        	// followed by a combining tilde takes the 'n' branch above and then fails
    		        	// in Match("otono") at the fifth character.
    		        	Match("otoño"); 


    		        }
    		        break;
    		    case 5 :
    		        DebugEnterAlt(5);
    		        // Lexers\\datereferencegrammares.g:164:9: 'Otoño'
    		        {
    		        	DebugLocation(164, 9);
    		        	Match("Otoño"); 


    		        }
    		        break;
    		    case 6 :
    		        DebugEnterAlt(6);
    		        // Lexers\\datereferencegrammares.g:165:9: 'OTOÑO'
    		        {
    		        	DebugLocation(165, 9);
    		        	// Both the Ñ and the surrounding capitals must match exactly; the decision
    		        	// has already checked the first four characters.
    		        	Match("OTOÑO"); 


    		        }
    		        break;

    		}
    		// On success the type is OTONO whichever of the six spellings was consumed, so the
    		// spelling survives only in the consumed text.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Accepts three forms of the word. The first letter 'p' is shared with the PERIODO, PM, POR,
    /// PRIMAVERA, PRIMER and PRINCIPIOS methods, so this method's decision cannot tell them apart:
    /// on "por" it picks spelling 1 and Match fails at the second character.
    /// </summary>
    [GrammarRule("PARTE")]
    private void mPARTE()
    {
    	try
    	{
            int _type = PARTE;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:169:7: ( 'parte' | 'Parte' | 'PARTE' )
    		int alt139 = 3;
    		try { DebugEnterDecision(139, decisionCanBacktrack[139]);
    		int LA139_0 = input.LA(1);

    		if ((LA139_0 == 'p'))
    		{
    		    alt139 = 1;
    		}
    		else if ((LA139_0 == 'P'))
    		{
    		    // After an uppercase 'P', 'a' selects "Parte" and 'A' selects "PARTE"; any other
    		    // second character throws below.
    		    int LA139_2 = input.LA(2);

    		    if ((LA139_2 == 'a'))
    		    {
    		        alt139 = 2;
    		    }
    		    else if ((LA139_2 == 'A'))
    		    {
    		        alt139 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 139, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // The exception records decision 139 at depth 1; nothing has been consumed.
    		    NoViableAltException nvae = new NoViableAltException("", 139, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(139); }
    		switch (alt139) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:169:9: 'parte'
    		        {
    		        	DebugLocation(169, 9);
    		        	// Consumes five characters; "partes" would leave its trailing 's' for the
    		        	// next token.
    		        	Match("parte"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:170:9: 'Parte'
    		        {
    		        	DebugLocation(170, 9);
    		        	Match("Parte"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:171:9: 'PARTE'
    		        {
    		        	DebugLocation(171, 9);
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

    /// <summary>
    /// Accepts six spellings: three case forms, each with a plain 'i' or an accented 'í' in the
    /// fourth position. As in the OTONO method, this forces the decision to peek four characters
    /// deep before choosing.
    /// </summary>
    [GrammarRule("PERIODO")]
    private void mPERIODO()
    {
    	try
    	{
            int _type = PERIODO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:175:7: ( 'periodo' | 'Periodo' | 'PERIODO' | 'período' | 'Período' | 'PERÍODO' )
    		int alt140 = 6;
    		try { DebugEnterDecision(140, decisionCanBacktrack[140]);
    		int LA140_0 = input.LA(1);

    		if ((LA140_0 == 'p'))
    		{
    		    int LA140_1 = input.LA(2);

    		    // A lowercase start must continue with "er". Input such as "parte" is rejected
    		    // here at depth 2 instead of inside Match.
    		    if ((LA140_1 == 'e'))
    		    {
    		        int LA140_3 = input.LA(3);

    		        if ((LA140_3 == 'r'))
    		        {
    		            int LA140_5 = input.LA(4);

    		            if ((LA140_5 == 'i'))
    		            {
    		                alt140 = 1;
    		            }
    		            else if ((LA140_5 == '\u00ED'))
    		            {
    		                alt140 = 4;
    		            }
    		            else 
    		            {
    		                // A fourth character other than 'i' or 'í', as in "pero", ends the
    		                // decision at depth 4.
    		                NoViableAltException nvae = new NoViableAltException("", 140, 6, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            // "pe" followed by anything but 'r' fails here at depth 3.
    		            NoViableAltException nvae = new NoViableAltException("", 140, 3, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 140, 1, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else if ((LA140_0 == 'P'))
    		{
    		    // For an uppercase 'P', the second character 'e' leads to the capitalized
    		    // spellings and 'E' to the all-caps ones.
    		    int LA140_2 = input.LA(2);

    		    if ((LA140_2 == 'e'))
    		    {
    		        int LA140_4 = input.LA(3);

    		        if ((LA140_4 == 'r'))
    		        {
    		            int LA140_6 = input.LA(4);

    		            // On the capitalized path the fourth character picks "Periodo" (2) or
    		            // "Período" (5); an uppercase 'Í' here is rejected.
    		            if ((LA140_6 == 'i'))
    		            {
    		                alt140 = 2;
    		            }
    		            else if ((LA140_6 == '\u00ED'))
    		            {
    		                alt140 = 5;
    		            }
    		            else 
    		            {
    		                // Thrown for a capitalized start whose fourth character is neither 'i'
    		                // nor 'í'.
    		                NoViableAltException nvae = new NoViableAltException("", 140, 7, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae = new NoViableAltException("", 140, 4, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else if ((LA140_2 == 'E'))
    		    {
    		        int LA140_5 = input.LA(3);

    		        if ((LA140_5 == 'R'))
    		        {
    		            int LA140_7 = input.LA(4);

    		            if ((LA140_7 == 'I'))
    		            {
    		                alt140 = 3;
    		            }
    		            else if ((LA140_7 == '\u00CD'))
    		            {
    		                alt140 = 6;
    		            }
    		            else 
    		            {
    		                // A mixed form such as "PERíODO" ends here, because only uppercase 'I'
    		                // or 'Í' is accepted on this path.
    		                NoViableAltException nvae = new NoViableAltException("", 140, 8, input, 4);

    		                DebugRecognitionException(nvae);
    		                throw nvae;
    		            }
    		        }
    		        else 
    		        {
    		            NoViableAltException nvae = new NoViableAltException("", 140, 5, input, 3);

    		            DebugRecognitionException(nvae);
    		            throw nvae;
    		        }
    		    }
    		    else 
    		    {
    		        // An uppercase 'P' followed by neither 'e' nor 'E', such as the start of
    		        // "Parte", is rejected here.
    		        NoViableAltException nvae = new NoViableAltException("", 140, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 140, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(140); }
    		// Each of the six cases matches a different literal, but all of them set the same
    		// PERIODO type below.
    		switch (alt140) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:175:9: 'periodo'
    		        {
    		        	DebugLocation(175, 9);
    		        	Match("periodo"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:176:9: 'Periodo'
    		        {
    		        	DebugLocation(176, 9);
    		        	Match("Periodo"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:177:9: 'PERIODO'
    		        {
    		        	DebugLocation(177, 9);
    		        	Match("PERIODO"); 


    		        }
    		        break;
    		    case 4 :
    		        DebugEnterAlt(4);
    		        // Lexers\\datereferencegrammares.g:178:9: 'período'
    		        {
    		        	DebugLocation(178, 9);
    		        	// The accented literal is seven characters long, the same as "periodo", so
    		        	// both spellings consume the same number of characters.
    		        	Match("período"); 


    		        }
    		        break;
    		    case 5 :
    		        DebugEnterAlt(5);
    		        // Lexers\\datereferencegrammares.g:179:9: 'Período'
    		        {
    		        	DebugLocation(179, 9);
    		        	Match("Período"); 


    		        }
    		        break;
    		    case 6 :
    		        DebugEnterAlt(6);
    		        // Lexers\\datereferencegrammares.g:180:9: 'PERÍODO'
    		        {
    		        	DebugLocation(180, 9);
    		        	Match("PERÍODO"); 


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
    /// The shortest words in this class are two letters long. "pM" picks alternative 1 and fails in
    /// Match at the second character. A 'P' followed by anything but 'm' or 'M' throws from the
    /// decision itself.
    /// </summary>
    [GrammarRule("PM")]
    private void mPM()
    {
    	try
    	{
            int _type = PM;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:184:5: ( 'pm' | 'Pm' | 'PM' )
    		int alt141 = 3;
    		try { DebugEnterDecision(141, decisionCanBacktrack[141]);
    		int LA141_0 = input.LA(1);

    		// The lowercase form is chosen from 'p' alone, so "pa..." is sent to Match("pm") and
    		// fails there instead of in the decision.
    		if ((LA141_0 == 'p'))
    		{
    		    alt141 = 1;
    		}
    		else if ((LA141_0 == 'P'))
    		{
    		    // The second character is both the decider and the final letter, so on this path
    		    // the decision has already checked the whole word.
    		    int LA141_2 = input.LA(2);

    		    if ((LA141_2 == 'm'))
    		    {
    		        alt141 = 2;
    		    }
    		    else if ((LA141_2 == 'M'))
    		    {
    		        alt141 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 141, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 141, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(141); }
    		switch (alt141) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:184:7: 'pm'
    		        {
    		        	DebugLocation(184, 7);
    		        	// On "pmx", Match consumes "pm" and leaves 'x'; this method does not
    		        	// require anything after the word.
    		        	Match("pm"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:185:7: 'Pm'
    		        {
    		        	DebugLocation(185, 7);
    		        	Match("Pm"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:186:7: 'PM'
    		        {
    		        	DebugLocation(186, 7);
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

    /// <summary>
    /// Accepts "por", "Por" or "POR". Input "parte" picks spelling 1 from its 'p' and fails in
    /// Match at the second character, 'a' against 'o'.
    /// </summary>
    [GrammarRule("POR")]
    private void mPOR()
    {
    	try
    	{
            int _type = POR;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:190:5: ( 'por' | 'Por' | 'POR' )
    		int alt142 = 3;
    		try { DebugEnterDecision(142, decisionCanBacktrack[142]);
    		int LA142_0 = input.LA(1);

    		if ((LA142_0 == 'p'))
    		{
    		    alt142 = 1;
    		}
    		else if ((LA142_0 == 'P'))
    		{
    		    // 'o' leads to "Por" and 'O' to "POR"; "PA..." throws below at depth 2.
    		    int LA142_2 = input.LA(2);

    		    if ((LA142_2 == 'o'))
    		    {
    		        alt142 = 2;
    		    }
    		    else if ((LA142_2 == 'O'))
    		    {
    		        alt142 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 142, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 142, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(142); }
    		switch (alt142) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:190:7: 'por'
    		        {
    		        	DebugLocation(190, 7);
    		        	// On "porque", Match consumes only "por" and leaves the rest of the word
    		        	// unread.
    		        	Match("por"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:191:7: 'Por'
    		        {
    		        	DebugLocation(191, 7);
    		        	Match("Por"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:192:7: 'POR'
    		        {
    		        	DebugLocation(192, 7);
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

    /// <summary>
    /// Starts with the same four letters as the PRIMER methods. "primer" passes this decision and
    /// fails in Match at the fifth character, 'e' against 'a'.
    /// </summary>
    [GrammarRule("PRIMAVERA")]
    private void mPRIMAVERA()
    {
    	try
    	{
            int _type = PRIMAVERA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:196:11: ( 'primavera' | 'Primavera' | 'PRIMAVERA' )
    		int alt143 = 3;
    		try { DebugEnterDecision(143, decisionCanBacktrack[143]);
    		int LA143_0 = input.LA(1);

    		if ((LA143_0 == 'p'))
    		{
    		    alt143 = 1;
    		}
    		else if ((LA143_0 == 'P'))
    		{
    		    // The decision reads only up to the 'r' or 'R'. The "imavera" part is checked
    		    // solely by Match.
    		    int LA143_2 = input.LA(2);

    		    if ((LA143_2 == 'r'))
    		    {
    		        alt143 = 2;
    		    }
    		    else if ((LA143_2 == 'R'))
    		    {
    		        alt143 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 143, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 143, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(143); }
    		switch (alt143) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:196:13: 'primavera'
    		        {
    		        	DebugLocation(196, 13);
    		        	// The nine-character literal is consumed as a whole, or the call fails at
    		        	// the first differing character.
    		        	Match("primavera"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:197:13: 'Primavera'
    		        {
    		        	DebugLocation(197, 13);
    		        	Match("Primavera"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:198:13: 'PRIMAVERA'
    		        {
    		        	DebugLocation(198, 13);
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

    /// <summary>
    /// On "primera" or "primero" this method matches "primer" and leaves the final letter unread.
    /// It therefore does not by itself choose the longer word when several of these methods could
    /// apply.
    /// </summary>
    [GrammarRule("PRIMER")]
    private void mPRIMER()
    {
    	try
    	{
            int _type = PRIMER;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:202:8: ( 'primer' | 'Primer' | 'PRIMER' )
    		int alt144 = 3;
    		try { DebugEnterDecision(144, decisionCanBacktrack[144]);
    		int LA144_0 = input.LA(1);

    		if ((LA144_0 == 'p'))
    		{
    		    alt144 = 1;
    		}
    		else if ((LA144_0 == 'P'))
    		{
    		    // The second character, 'r' or 'R', splits the capitalized and all-caps spellings,
    		    // as in every three-spelling method here.
    		    int LA144_2 = input.LA(2);

    		    if ((LA144_2 == 'r'))
    		    {
    		        alt144 = 2;
    		    }
    		    else if ((LA144_2 == 'R'))
    		    {
    		        alt144 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 144, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 144, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(144); }
    		switch (alt144) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:202:10: 'primer'
    		        {
    		        	DebugLocation(202, 10);
    		        	// Consumes six characters; a following 'a' or 'o' stays in the input.
    		        	Match("primer"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:203:10: 'Primer'
    		        {
    		        	DebugLocation(203, 10);
    		        	Match("Primer"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:204:10: 'PRIMER'
    		        {
    		        	DebugLocation(204, 10);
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

    /// <summary>
    /// Differs from PRIMERO only in its seventh letter, which only Match checks: "primero" fails
    /// here at that character.
    /// </summary>
    [GrammarRule("PRIMERA")]
    private void mPRIMERA()
    {
    	try
    	{
            int _type = PRIMERA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:208:9: ( 'primera' | 'Primera' | 'PRIMERA' )
    		int alt145 = 3;
    		try { DebugEnterDecision(145, decisionCanBacktrack[145]);
    		int LA145_0 = input.LA(1);

    		if ((LA145_0 == 'p'))
    		{
    		    alt145 = 1;
    		}
    		else if ((LA145_0 == 'P'))
    		{
    		    // "Primera" gives 2 and "PRIMERA" gives 3; "PRimera" is sent to 3 and fails in
    		    // Match at its third character.
    		    int LA145_2 = input.LA(2);

    		    if ((LA145_2 == 'r'))
    		    {
    		        alt145 = 2;
    		    }
    		    else if ((LA145_2 == 'R'))
    		    {
    		        alt145 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 145, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 145, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(145); }
    		switch (alt145) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:208:11: 'primera'
    		        {
    		        	DebugLocation(208, 11);
    		        	// Seven characters are consumed on success.
    		        	Match("primera"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:209:11: 'Primera'
    		        {
    		        	DebugLocation(209, 11);
    		        	Match("Primera"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:210:11: 'PRIMERA'
    		        {
    		        	DebugLocation(210, 11);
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

    /// <summary>
    /// Accepts "primero" in three case forms; "primera" passes the decision and fails at the
    /// seventh character in Match.
    /// </summary>
    [GrammarRule("PRIMERO")]
    private void mPRIMERO()
    {
    	try
    	{
            int _type = PRIMERO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:214:9: ( 'primero' | 'Primero' | 'PRIMERO' )
    		int alt146 = 3;
    		try { DebugEnterDecision(146, decisionCanBacktrack[146]);
    		int LA146_0 = input.LA(1);

    		if ((LA146_0 == 'p'))
    		{
    		    alt146 = 1;
    		}
    		else if ((LA146_0 == 'P'))
    		{
    		    // Only the case of the second letter is inspected; mixed casing later in the word
    		    // is caught by Match.
    		    int LA146_2 = input.LA(2);

    		    if ((LA146_2 == 'r'))
    		    {
    		        alt146 = 2;
    		    }
    		    else if ((LA146_2 == 'R'))
    		    {
    		        alt146 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 146, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    // The first character was neither 'p' nor 'P'.
    		    NoViableAltException nvae = new NoViableAltException("", 146, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(146); }
    		switch (alt146) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:214:11: 'primero'
    		        {
    		        	DebugLocation(214, 11);
    		        	// A successful match consumes seven characters before state is updated.
    		        	Match("primero"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:215:11: 'Primero'
    		        {
    		        	DebugLocation(215, 11);
    		        	Match("Primero"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:216:11: 'PRIMERO'
    		        {
    		        	DebugLocation(216, 11);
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

    /// <summary>
    /// Holds the longest literals in this class, ten characters. "primer" passes this decision and
    /// fails in Match at the fourth character, 'm' against 'n'.
    /// </summary>
    [GrammarRule("PRINCIPIOS")]
    private void mPRINCIPIOS()
    {
    	try
    	{
            int _type = PRINCIPIOS;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:220:11: ( 'principios' | 'Principios' | 'PRINCIPIOS' )
    		int alt147 = 3;
    		try { DebugEnterDecision(147, decisionCanBacktrack[147]);
    		int LA147_0 = input.LA(1);

    		if ((LA147_0 == 'p'))
    		{
    		    alt147 = 1;
    		}
    		else if ((LA147_0 == 'P'))
    		{
    		    // An uppercase 'P' followed by 'r' gives the capitalized form, and by 'R' the
    		    // all-caps form.
    		    int LA147_2 = input.LA(2);

    		    if ((LA147_2 == 'r'))
    		    {
    		        alt147 = 2;
    		    }
    		    else if ((LA147_2 == 'R'))
    		    {
    		        alt147 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 147, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 147, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(147); }
    		switch (alt147) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:220:13: 'principios'
    		        {
    		        	DebugLocation(220, 13);
    		        	// If the input ends part-way through, for example "princip", Match fails
    		        	// at the first missing position.
    		        	Match("principios"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:221:13: 'Principios'
    		        {
    		        	DebugLocation(221, 13);
    		        	Match("Principios"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:222:13: 'PRINCIPIOS'
    		        {
    		        	DebugLocation(222, 13);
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

    /// <summary>
    /// Accepts "quince" in three case forms. On "quinceava" it consumes "quince" and leaves "ava".
    /// </summary>
    [GrammarRule("QUINCE")]
    private void mQUINCE()
    {
    	try
    	{
            int _type = QUINCE;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:226:8: ( 'quince' | 'Quince' | 'QUINCE' )
    		int alt148 = 3;
    		try { DebugEnterDecision(148, decisionCanBacktrack[148]);
    		int LA148_0 = input.LA(1);

    		// Only one spelling begins with lowercase 'q', so that single character decides
    		// alternative 1.
    		if ((LA148_0 == 'q'))
    		{
    		    alt148 = 1;
    		}
    		else if ((LA148_0 == 'Q'))
    		{
    		    // After 'Q', 'u' gives "Quince" and 'U' gives "QUINCE".
    		    int LA148_2 = input.LA(2);

    		    if ((LA148_2 == 'u'))
    		    {
    		        alt148 = 2;
    		    }
    		    else if ((LA148_2 == 'U'))
    		    {
    		        alt148 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 148, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 148, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(148); }
    		switch (alt148) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:226:10: 'quince'
    		        {
    		        	DebugLocation(226, 10);
    		        	// Six characters are consumed, and the type QUINCE is written only after
    		        	// this call returns.
    		        	Match("quince"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:227:10: 'Quince'
    		        {
    		        	DebugLocation(227, 10);
    		        	Match("Quince"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:228:10: 'QUINCE'
    		        {
    		        	DebugLocation(228, 10);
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

    /// <summary>
    /// Shares its first eight letters with QUINCEAVO. "quinceavo" passes the decision and fails in
    /// Match at the ninth character, 'o' against 'a'.
    /// </summary>
    [GrammarRule("QUINCEAVA")]
    private void mQUINCEAVA()
    {
    	try
    	{
            int _type = QUINCEAVA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:232:11: ( 'quinceava' | 'Quinceava' | 'QUINCEAVA' )
    		int alt149 = 3;
    		try { DebugEnterDecision(149, decisionCanBacktrack[149]);
    		int LA149_0 = input.LA(1);

    		if ((LA149_0 == 'q'))
    		{
    		    alt149 = 1;
    		}
    		else if ((LA149_0 == 'Q'))
    		{
    		    // The second character decides the case form; the remaining seven letters are
    		    // Match's job.
    		    int LA149_2 = input.LA(2);

    		    if ((LA149_2 == 'u'))
    		    {
    		        alt149 = 2;
    		    }
    		    else if ((LA149_2 == 'U'))
    		    {
    		        alt149 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 149, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 149, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(149); }
    		switch (alt149) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:232:13: 'quinceava'
    		        {
    		        	DebugLocation(232, 13);
    		        	// A full match consumes nine characters.
    		        	Match("quinceava"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:233:13: 'Quinceava'
    		        {
    		        	DebugLocation(233, 13);
    		        	Match("Quinceava"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:234:13: 'QUINCEAVA'
    		        {
    		        	DebugLocation(234, 13);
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

    /// <summary>
    /// Accepts "quinceavo" in three case forms; "quinceava" fails in Match at its ninth character.
    /// </summary>
    [GrammarRule("QUINCEAVO")]
    private void mQUINCEAVO()
    {
    	try
    	{
            int _type = QUINCEAVO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:238:11: ( 'quinceavo' | 'Quinceavo' | 'QUINCEAVO' )
    		int alt150 = 3;
    		try { DebugEnterDecision(150, decisionCanBacktrack[150]);
    		int LA150_0 = input.LA(1);

    		if ((LA150_0 == 'q'))
    		{
    		    alt150 = 1;
    		}
    		else if ((LA150_0 == 'Q'))
    		{
    		    // 'u' selects the capitalized spelling and 'U' the all-caps one; "Qx" throws below
    		    // at depth 2.
    		    int LA150_2 = input.LA(2);

    		    if ((LA150_2 == 'u'))
    		    {
    		        alt150 = 2;
    		    }
    		    else if ((LA150_2 == 'U'))
    		    {
    		        alt150 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 150, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 150, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(150); }
    		switch (alt150) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:238:13: 'quinceavo'
    		        {
    		        	DebugLocation(238, 13);
    		        	// On success nine characters are consumed and QUINCEAVO is recorded.
    		        	Match("quinceavo"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:239:13: 'Quinceavo'
    		        {
    		        	DebugLocation(239, 13);
    		        	Match("Quinceavo"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:240:13: 'QUINCEAVO'
    		        {
    		        	DebugLocation(240, 13);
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

    /// <summary>
    /// Accepts "quinta" in three case forms. "quince" passes the decision and fails in Match at the
    /// fifth character, 'c' against 't'.
    /// </summary>
    [GrammarRule("QUINTA")]
    private void mQUINTA()
    {
    	try
    	{
            int _type = QUINTA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:244:8: ( 'quinta' | 'Quinta' | 'QUINTA' )
    		int alt151 = 3;
    		try { DebugEnterDecision(151, decisionCanBacktrack[151]);
    		int LA151_0 = input.LA(1);

    		if ((LA151_0 == 'q'))
    		{
    		    alt151 = 1;
    		}
    		else if ((LA151_0 == 'Q'))
    		{
    		    // Same second-character split as the other 'Q' methods: 'u' gives 2 and 'U' gives
    		    // 3.
    		    int LA151_2 = input.LA(2);

    		    if ((LA151_2 == 'u'))
    		    {
    		        alt151 = 2;
    		    }
    		    else if ((LA151_2 == 'U'))
    		    {
    		        alt151 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 151, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 151, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(151); }
    		switch (alt151) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:244:10: 'quinta'
    		        {
    		        	DebugLocation(244, 10);
    		        	// Consumes six characters; "quintas" leaves the 's' behind.
    		        	Match("quinta"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:245:10: 'Quinta'
    		        {
    		        	DebugLocation(245, 10);
    		        	Match("Quinta"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:246:10: 'QUINTA'
    		        {
    		        	DebugLocation(246, 10);
    		        	Match("QUINTA"); 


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
    /// Differs from QUINTA only at the sixth letter, so "quinta" fails here inside Match at that
    /// character.
    /// </summary>
    [GrammarRule("QUINTO")]
    private void mQUINTO()
    {
    	try
    	{
            int _type = QUINTO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:250:8: ( 'quinto' | 'Quinto' | 'QUINTO' )
    		int alt152 = 3;
    		try { DebugEnterDecision(152, decisionCanBacktrack[152]);
    		int LA152_0 = input.LA(1);

    		if ((LA152_0 == 'q'))
    		{
    		    alt152 = 1;
    		}
    		else if ((LA152_0 == 'Q'))
    		{
    		    // Peeks only the second character; the rest of "Quinto" or "QUINTO" is checked by
    		    // Match.
    		    int LA152_2 = input.LA(2);

    		    if ((LA152_2 == 'u'))
    		    {
    		        alt152 = 2;
    		    }
    		    else if ((LA152_2 == 'U'))
    		    {
    		        alt152 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 152, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 152, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(152); }
    		switch (alt152) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:250:10: 'quinto'
    		        {
    		        	DebugLocation(250, 10);
    		        	// Six characters are consumed on success.
    		        	Match("quinto"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:251:10: 'Quinto'
    		        {
    		        	DebugLocation(251, 10);
    		        	Match("Quinto"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:252:10: 'QUINTO'
    		        {
    		        	DebugLocation(252, 10);
    		        	Match("QUINTO"); 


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
    /// Two-letter rule: "ro" picks alternative 1 from its 'r' and fails in Match at the second
    /// character, 'o' against 'a'.
    /// </summary>
    [GrammarRule("RA")]
    private void mRA()
    {
    	try
    	{
            int _type = RA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:256:4: ( 'ra' | 'Ra' | 'RA' )
    		int alt153 = 3;
    		try { DebugEnterDecision(153, decisionCanBacktrack[153]);
    		int LA153_0 = input.LA(1);

    		if ((LA153_0 == 'r'))
    		{
    		    alt153 = 1;
    		}
    		else if ((LA153_0 == 'R'))
    		{
    		    // For an uppercase 'R', 'a' gives "Ra" and 'A' gives "RA"; these two characters
    		    // are the whole word.
    		    int LA153_2 = input.LA(2);

    		    if ((LA153_2 == 'a'))
    		    {
    		        alt153 = 2;
    		    }
    		    else if ((LA153_2 == 'A'))
    		    {
    		        alt153 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 153, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 153, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(153); }
    		switch (alt153) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:256:6: 'ra'
    		        {
    		        	DebugLocation(256, 6);
    		        	// Match consumes two characters; on longer input such as "rato" the
    		        	// remaining "to" is left unread.
    		        	Match("ra"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:257:6: 'Ra'
    		        {
    		        	DebugLocation(257, 6);
    		        	Match("Ra"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:258:6: 'RA'
    		        {
    		        	DebugLocation(258, 6);
    		        	Match("RA"); 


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
    /// Mirrors the RA method: "ra" passes this decision and fails in Match at its second character.
    /// </summary>
    [GrammarRule("RO")]
    private void mRO()
    {
    	try
    	{
            int _type = RO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:262:4: ( 'ro' | 'Ro' | 'RO' )
    		int alt154 = 3;
    		try { DebugEnterDecision(154, decisionCanBacktrack[154]);
    		int LA154_0 = input.LA(1);

    		if ((LA154_0 == 'r'))
    		{
    		    alt154 = 1;
    		}
    		else if ((LA154_0 == 'R'))
    		{
    		    // 'o' selects "Ro" and 'O' selects "RO"; the decision alone has already seen both
    		    // letters on this path.
    		    int LA154_2 = input.LA(2);

    		    if ((LA154_2 == 'o'))
    		    {
    		        alt154 = 2;
    		    }
    		    else if ((LA154_2 == 'O'))
    		    {
    		        alt154 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 154, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 154, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(154); }
    		switch (alt154) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:262:6: 'ro'
    		        {
    		        	DebugLocation(262, 6);
    		        	// Two characters are consumed on success.
    		        	Match("ro"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:263:6: 'Ro'
    		        {
    		        	DebugLocation(263, 6);
    		        	Match("Ro"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:264:6: 'RO'
    		        {
    		        	DebugLocation(264, 6);
    		        	Match("RO"); 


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
    /// Accepts six spellings, with an optional accent on the second letter. Because the accent sits
    /// right after the first letter, both case paths must peek at the second character. The
    /// uppercase path needs four outcomes, which is why it uses a switch.
    /// </summary>
    [GrammarRule("SAB")]
    private void mSAB()
    {
    	try
    	{
            int _type = SAB;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:268:5: ( 'sab' | 'Sab' | 'SAB' | 'sáb' | 'Sáb' | 'SÁB' )
    		int alt155 = 6;
    		try { DebugEnterDecision(155, decisionCanBacktrack[155]);
    		int LA155_0 = input.LA(1);

    		if ((LA155_0 == 's'))
    		{
    		    int LA155_1 = input.LA(2);

    		    if ((LA155_1 == 'a'))
    		    {
    		        alt155 = 1;
    		    }
    		    else if ((LA155_1 == '\u00E1'))
    		    {
    		        alt155 = 4;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 155, 1, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else if ((LA155_0 == 'S'))
    		{
    		    switch (input.LA(2))
    		    {
    		    case 'a':
    		    	{
    		        alt155 = 2;
    		        }
    		        break;
    		    case 'A':
    		    	{
    		        alt155 = 3;
    		        }
    		        break;
    		    case '\u00E1':
    		    	{
    		        alt155 = 5;
    		        }
    		        break;
    		    case '\u00C1':
    		    	{
    		        alt155 = 6;
    		        }
    		        break;
    		    	// Any other second character after 'S', such as 'e' in "Segunda", is rejected
    		    	// here at depth 2.
    		    	default:
    		    	    {
    		    	        NoViableAltException nvae = new NoViableAltException("", 155, 2, input, 2);

    		    	        DebugRecognitionException(nvae);
    		    	        throw nvae;
    		    	    }
    		    }

    		}
    		else 
    		{
    		    // The first character was neither 's' nor 'S'.
    		    NoViableAltException nvae = new NoViableAltException("", 155, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(155); }
    		switch (alt155) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:268:7: 'sab'
    		        {
    		        	DebugLocation(268, 7);
    		        	// On "sabado", Match consumes "sab" and leaves "ado". So this method's
    		        	// decision does not choose between the short and the long word.
    		        	Match("sab"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:269:7: 'Sab'
    		        {
    		        	DebugLocation(269, 7);
    		        	Match("Sab"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:270:7: 'SAB'
    		        {
    		        	DebugLocation(270, 7);
    		        	Match("SAB"); 


    		        }
    		        break;
    		    case 4 :
    		        DebugEnterAlt(4);
    		        // Lexers\\datereferencegrammares.g:271:7: 'sáb'
    		        {
    		        	DebugLocation(271, 7);
    		        	Match("sáb"); 


    		        }
    		        break;
    		    case 5 :
    		        DebugEnterAlt(5);
    		        // Lexers\\datereferencegrammares.g:272:7: 'Sáb'
    		        {
    		        	DebugLocation(272, 7);
    		        	Match("Sáb"); 


    		        }
    		        break;
    		    case 6 :
    		        DebugEnterAlt(6);
    		        // Lexers\\datereferencegrammares.g:273:7: 'SÁB'
    		        {
    		        	DebugLocation(273, 7);
    		        	// "SÁb" was sent to alternative 6 by its 'Á', and it fails here at the
    		        	// third character because 'B' is required.
    		        	Match("SÁB"); 


    		        }
    		        break;

    		}
    		// The SAB type is set for all six spellings; which spelling matched is not stored
    		// separately.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

    /// <summary>
    /// Same decision shape as the SAB method, since both words start with "sab" or "sáb". "SÁbado"
    /// picks alternative 6 and fails in Match at the third character.
    /// </summary>
    [GrammarRule("SABADO")]
    private void mSABADO()
    {
    	try
    	{
            int _type = SABADO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:277:7: ( 'sabado' | 'Sabado' | 'SABADO' | 'sábado' | 'Sábado' | 'SÁBADO' )
    		int alt156 = 6;
    		try { DebugEnterDecision(156, decisionCanBacktrack[156]);
    		int LA156_0 = input.LA(1);

    		if ((LA156_0 == 's'))
    		{
    		    // The second character is needed even for a lowercase start, because "sabado" and
    		    // "sábado" share their first letter.
    		    int LA156_1 = input.LA(2);

    		    if ((LA156_1 == 'a'))
    		    {
    		        alt156 = 1;
    		    }
    		    else if ((LA156_1 == '\u00E1'))
    		    {
    		        alt156 = 4;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 156, 1, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else if ((LA156_0 == 'S'))
    		{
    		    switch (input.LA(2))
    		    {
    		    case 'a':
    		    	{
    		        alt156 = 2;
    		        }
    		        break;
    		    case 'A':
    		    	{
    		        alt156 = 3;
    		        }
    		        break;
    		    case '\u00E1':
    		    	{
    		        alt156 = 5;
    		        }
    		        break;
    		    case '\u00C1':
    		    	{
    		        alt156 = 6;
    		        }
    		        break;
    		    	default:
    		    	    {
    		    	        NoViableAltException nvae = new NoViableAltException("", 156, 2, input, 2);

    		    	        DebugRecognitionException(nvae);
    		    	        throw nvae;
    		    	    }
    		    }

    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 156, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(156); }
    		switch (alt156) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:277:9: 'sabado'
    		        {
    		        	DebugLocation(277, 9);
    		        	// On "sab" alone, this literal fails at the fourth position, which does
    		        	// not exist in the input.
    		        	Match("sabado"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:278:9: 'Sabado'
    		        {
    		        	DebugLocation(278, 9);
    		        	Match("Sabado"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:279:9: 'SABADO'
    		        {
    		        	DebugLocation(279, 9);
    		        	Match("SABADO"); 


    		        }
    		        break;
    		    case 4 :
    		        DebugEnterAlt(4);
    		        // Lexers\\datereferencegrammares.g:280:9: 'sábado'
    		        {
    		        	DebugLocation(280, 9);
    		        	// The accented literal has the same length as "sabado", so both consume
    		        	// six characters.
    		        	Match("sábado"); 


    		        }
    		        break;
    		    case 5 :
    		        DebugEnterAlt(5);
    		        // Lexers\\datereferencegrammares.g:281:9: 'Sábado'
    		        {
    		        	DebugLocation(281, 9);
    		        	Match("Sábado"); 


    		        }
    		        break;
    		    case 6 :
    		        DebugEnterAlt(6);
    		        // Lexers\\datereferencegrammares.g:282:9: 'SÁBADO'
    		        {
    		        	DebugLocation(282, 9);
    		        	Match("SÁBADO"); 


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
    /// Accepts "segunda" in three case forms. "segundo" passes the decision and fails in Match at
    /// the seventh character, 'o' against 'a'.
    /// </summary>
    [GrammarRule("SEGUNDA")]
    private void mSEGUNDA()
    {
    	try
    	{
            int _type = SEGUNDA;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:286:9: ( 'segunda' | 'Segunda' | 'SEGUNDA' )
    		int alt157 = 3;
    		try { DebugEnterDecision(157, decisionCanBacktrack[157]);
    		int LA157_0 = input.LA(1);

    		if ((LA157_0 == 's'))
    		{
    		    alt157 = 1;
    		}
    		else if ((LA157_0 == 'S'))
    		{
    		    // After 'S', 'e' selects "Segunda" and 'E' selects "SEGUNDA". "Sa..." is rejected
    		    // here even though the SAB methods accept it.
    		    int LA157_2 = input.LA(2);

    		    if ((LA157_2 == 'e'))
    		    {
    		        alt157 = 2;
    		    }
    		    else if ((LA157_2 == 'E'))
    		    {
    		        alt157 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 157, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 157, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(157); }
    		switch (alt157) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:286:11: 'segunda'
    		        {
    		        	DebugLocation(286, 11);
    		        	// Consumes seven characters on success.
    		        	Match("segunda"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:287:11: 'Segunda'
    		        {
    		        	DebugLocation(287, 11);
    		        	Match("Segunda"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:288:11: 'SEGUNDA'
    		        {
    		        	DebugLocation(288, 11);
    		        	Match("SEGUNDA"); 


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
    /// Accepts "segundo" in three case forms; "segunda" reaches Match and fails at its seventh
    /// character.
    /// </summary>
    [GrammarRule("SEGUNDO")]
    private void mSEGUNDO()
    {
    	try
    	{
            int _type = SEGUNDO;
    		int _channel = DefaultTokenChannel;
    		// Lexers\\datereferencegrammares.g:292:9: ( 'segundo' | 'Segundo' | 'SEGUNDO' )
    		int alt158 = 3;
    		try { DebugEnterDecision(158, decisionCanBacktrack[158]);
    		int LA158_0 = input.LA(1);

    		if ((LA158_0 == 's'))
    		{
    		    alt158 = 1;
    		}
    		else if ((LA158_0 == 'S'))
    		{
    		    // Only the second character is peeked. "SeGUNDO" is sent to alternative 2 and
    		    // fails in Match at its third character.
    		    int LA158_2 = input.LA(2);

    		    if ((LA158_2 == 'e'))
    		    {
    		        alt158 = 2;
    		    }
    		    else if ((LA158_2 == 'E'))
    		    {
    		        alt158 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae = new NoViableAltException("", 158, 2, input, 2);

    		        DebugRecognitionException(nvae);
    		        throw nvae;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae = new NoViableAltException("", 158, 0, input, 1);

    		    DebugRecognitionException(nvae);
    		    throw nvae;
    		}
    		} finally { DebugExitDecision(158); }
    		switch (alt158) 
    		{
    		    case 1 :
    		        DebugEnterAlt(1);
    		        // Lexers\\datereferencegrammares.g:292:11: 'segundo'
    		        {
    		        	DebugLocation(292, 11);
    		        	// Seven characters are consumed before the type is written.
    		        	Match("segundo"); 


    		        }
    		        break;
    		    case 2 :
    		        DebugEnterAlt(2);
    		        // Lexers\\datereferencegrammares.g:293:11: 'Segundo'
    		        {
    		        	DebugLocation(293, 11);
    		        	Match("Segundo"); 


    		        }
    		        break;
    		    case 3 :
    		        DebugEnterAlt(3);
    		        // Lexers\\datereferencegrammares.g:294:11: 'SEGUNDO'
    		        {
    		        	DebugLocation(294, 11);
    		        	Match("SEGUNDO"); 


    		        }
    		        break;

    		}
    		// As in every method of this class, type and channel are set only after a successful
    		// Match.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally 
    	{
        }
    }

}
}
