/*
 * Recognizes English words from 'tenth' through 'wednesday' (number words, ordinals, decades,
 * weekday names and their short forms, and words such as 'to', 'till', 'until', 'toward' and
 * 'very') in exactly three spellings each: all lowercase, capitalized, or all uppercase. Every
 * rule follows the same path. It peeks at one or two characters through input.LA to predict the
 * spelling, and throws NoViableAltException when neither letter case fits. It then calls Match
 * with the whole literal to consume and check it. Only after Match returns does it write its token
 * type and channel into the shared state object, which is how the result leaves the method. Mixed
 * spellings such as 'tHird' pass prediction but do not fit the literal that Match then checks.
 */
using System.Collections;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;
using List = System.Collections.IList;
using ArrayList = System.Collections.Generic.List<object>;
namespace Sytato.DataTypes.Date
{
#pragma warning disable 168, 219
#pragma warning disable 162

    internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {

    // $ANTLR start TENTH
    [GrammarRule("TENTH")]
    private void mTENTH()
    {
    	// Exceptions raised by the prediction or by Match leave this try and reach the caller, so
    	// the type and channel assignments at its end run only after the whole word has been
    	// consumed.
    	try
    	{
    		// Token type the caller reads back from state.type; each rule shown here carries a
    		// different value, e.g. 175 here, 176 for TH and 177 for THE.
    		int _type = 175;
    		// Channel 0 is the ANTLR default channel, so the token produced for this word goes to
    		// the parser instead of being hidden.
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1182:7: ( 'tenth' | 'Tenth' | 'TENTH' )
    		int alt143 = 3;
    		// DebugExitDecision sits in the finally so the debug enter/exit pair stays balanced
    		// even when one of the NoViableAltException throws below leaves the block.
    		try { DebugEnterDecision(143, false);
    		// LA(1) peeks at the next character code without consuming it; 116 is 't', and because
    		// only one spelling starts in lowercase, that character alone settles on 'tenth'.
    		int LA143_0 = input.LA(1);
    		if ((LA143_0 == 116))
    		{
    		    alt143 = 1;
    		}
    		else if ((LA143_0 == 84))
    		{
    		    // Capital 'T' (84) opens both 'Tenth' and 'TENTH', so the second character
    		    // decides: 101 ('e') selects the capitalized spelling and 69 ('E') the uppercase
    		    // one.
    		    int LA143_2 = input.LA(2);
    		    if ((LA143_2 == 101))
    		    {
    		        alt143 = 2;
    		    }
    		    else if ((LA143_2 == 69))
    		    {
    		        alt143 = 3;
    		    }
    		    else 
    		    {
    		        // Reached when a capital T is followed by anything other than 'e' or 'E', for
    		        // example "Tx", or by the end of input.
    		        NoViableAltException nvae_d143s2 =
    		            new NoViableAltException("", 143, 2, input, 2);

    		        // The failure is reported to the debug listener before it is thrown, so a
    		        // debugger sees it where prediction stopped rather than only where it is
    		        // caught.
    		        DebugRecognitionException(nvae_d143s2);
    		        throw nvae_d143s2;
    		    }
    		}
    		else 
    		{
    		    // Any first character other than 't' or 'T' ends prediction at state 0 after a
    		    // single character of look-ahead, for instance input beginning with 'x'.
    		    NoViableAltException nvae_d143s0 =
    		        new NoViableAltException("", 143, 0, input, 1);

    		    DebugRecognitionException(nvae_d143s0);
    		    throw nvae_d143s0;
    		}
    		} finally { DebugExitDecision(143); }
    		// Prediction saw at most two characters, so the chosen case's Match must check the
    		// rest: "teNTH" picks case 1 and then fails inside Match at 'N'.
    		switch (alt143)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1183:3: 'tenth'
    		        {
    		        	DebugLocation(1183, 3);
    		        	// On "tenth" Match consumes all five characters; on "tenths" it also stops
    		        	// after five, leaving 's' in the input for whatever is scanned next.
    		        	Match("tenth"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1183:13: 'Tenth'
    		        {
    		        	DebugLocation(1183, 13);
    		        	Match("Tenth"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1183:23: 'TENTH'
    		        {
    		        	DebugLocation(1183, 23);
    		        	Match("TENTH"); 


    		        }
    		        break;

    		}
    		// The method returns nothing; writing the type and channel into the shared lexer state
    		// is how it hands its result back.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "TENTH"

    // $ANTLR start TH
    [GrammarRule("TH")]
    private void mTH()
    {
    	try
    	{
    		// 176 identifies TH; it is stored into state.type only after one of the three
    		// spellings has been matched.
    		int _type = 176;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1186:7: ( 'th' | 'Th' | 'TH' )
    		int alt144 = 3;
    		try { DebugEnterDecision(144, false);
    		// For a lowercase start only the 't' is examined here; the following 'h' is left for
    		// Match("th") to confirm.
    		int LA144_0 = input.LA(1);
    		if ((LA144_0 == 116))
    		{
    		    alt144 = 1;
    		}
    		else if ((LA144_0 == 84))
    		{
    		    // 104 is 'h' and 72 is 'H', so "Th" goes to case 2 and "TH" to case 3.
    		    int LA144_2 = input.LA(2);
    		    if ((LA144_2 == 104))
    		    {
    		        alt144 = 2;
    		    }
    		    else if ((LA144_2 == 72))
    		    {
    		        alt144 = 3;
    		    }
    		    else 
    		    {
    		        // A capital T followed by, say, 'o' fails here at state 2 after two characters
    		        // of look-ahead; this rule only throws and does not try other words that also
    		        // start with T.
    		        NoViableAltException nvae_d144s2 =
    		            new NoViableAltException("", 144, 2, input, 2);

    		        DebugRecognitionException(nvae_d144s2);
    		        throw nvae_d144s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d144s0 =
    		        new NoViableAltException("", 144, 0, input, 1);

    		    DebugRecognitionException(nvae_d144s0);
    		    throw nvae_d144s0;
    		}
    		} finally { DebugExitDecision(144); }
    		// Mixed case such as "tH" is predicted as case 1, because only the first letter
    		// decides for a lowercase start, and is then rejected by Match("th") at the 'H'.
    		switch (alt144)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1187:3: 'th'
    		        {
    		        	DebugLocation(1187, 3);
    		        	// Match("th") consumes exactly two characters whatever follows, so on
    		        	// "the" this method stops after "th"; it does not itself choose between TH
    		        	// and longer words such as THE.
    		        	Match("th"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1187:10: 'Th'
    		        {
    		        	DebugLocation(1187, 10);
    		        	Match("Th"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1187:17: 'TH'
    		        {
    		        	DebugLocation(1187, 17);
    		        	Match("TH"); 


    		        }
    		        break;

    		}
    		// Both assignments depend on Match having returned normally; they set the kind of
    		// token to emit and keep it on the default channel.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "TH"

    // $ANTLR start THE
    [GrammarRule("THE")]
    private void mTHE()
    {
    	try
    	{
    		// 177 is THE's token type; the prediction below is the same as in TH and THIRD, so
    		// those rules differ only in the literal that Match checks.
    		int _type = 177;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1190:7: ( 'the' | 'The' | 'THE' )
    		int alt145 = 3;
    		try { DebugEnterDecision(145, false);
    		// Example "THE": LA(1) is 84 rather than 116, so the second character has to be read
    		// before a spelling can be chosen.
    		int LA145_0 = input.LA(1);
    		if ((LA145_0 == 116))
    		{
    		    alt145 = 1;
    		}
    		else if ((LA145_0 == 84))
    		{
    		    // LA(2) is 72 ('H') for "THE", selecting case 3; for "The" it would be 104 ('h'),
    		    // selecting case 2.
    		    int LA145_2 = input.LA(2);
    		    if ((LA145_2 == 104))
    		    {
    		        alt145 = 2;
    		    }
    		    else if ((LA145_2 == 72))
    		    {
    		        alt145 = 3;
    		    }
    		    else 
    		    {
    		        // This state is entered only after a capital T, so its error carries state 2,
    		        // which tells it apart from the first-character failure at state 0 below.
    		        NoViableAltException nvae_d145s2 =
    		            new NoViableAltException("", 145, 2, input, 2);

    		        DebugRecognitionException(nvae_d145s2);
    		        throw nvae_d145s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d145s0 =
    		        new NoViableAltException("", 145, 0, input, 1);

    		    DebugRecognitionException(nvae_d145s0);
    		    throw nvae_d145s0;
    		}
    		} finally { DebugExitDecision(145); }
    		// An input of "THe" is predicted as case 3 by its first two letters and then fails
    		// inside Match("THE") at the lowercase 'e'.
    		switch (alt145)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1191:3: 'the'
    		        {
    		        	DebugLocation(1191, 3);
    		        	// On success the input advances by three characters, leaving the position
    		        	// just after the word.
    		        	Match("the"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1191:11: 'The'
    		        {
    		        	DebugLocation(1191, 11);
    		        	Match("The"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1191:19: 'THE'
    		        {
    		        	DebugLocation(1191, 19);
    		        	Match("THE"); 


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
    // $ANTLR end "THE"

    // $ANTLR start THIRD
    [GrammarRule("THIRD")]
    private void mTHIRD()
    {
    	try
    	{
    		// 178 for THIRD; like every rule here it reaches state.type only at the end, after the
    		// literal has been consumed.
    		int _type = 178;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1194:7: ( 'third' | 'Third' | 'THIRD' )
    		int alt146 = 3;
    		try { DebugEnterDecision(146, false);
    		// Same 116/84 split as the other T rules: a lowercase 't' commits straight to 'third'
    		// with no second look.
    		int LA146_0 = input.LA(1);
    		if ((LA146_0 == 116))
    		{
    		    alt146 = 1;
    		}
    		else if ((LA146_0 == 84))
    		{
    		    // For "Third" LA(2) is 104, giving case 2; for "THIRD" it is 72, giving case 3.
    		    int LA146_2 = input.LA(2);
    		    if ((LA146_2 == 104))
    		    {
    		        alt146 = 2;
    		    }
    		    else if ((LA146_2 == 72))
    		    {
    		        alt146 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d146s2 =
    		            new NoViableAltException("", 146, 2, input, 2);

    		        DebugRecognitionException(nvae_d146s2);
    		        throw nvae_d146s2;
    		    }
    		}
    		else 
    		{
    		    // Input that starts with any letter other than 't' or 'T', or has no characters
    		    // left, ends here after one character of look-ahead.
    		    NoViableAltException nvae_d146s0 =
    		        new NoViableAltException("", 146, 0, input, 1);

    		    DebugRecognitionException(nvae_d146s0);
    		    throw nvae_d146s0;
    		}
    		} finally { DebugExitDecision(146); }
    		// The letters after "th" or "Th" or "TH" are never predicted; they are verified one by
    		// one by the Match in the selected case.
    		switch (alt146)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1195:3: 'third'
    		        {
    		        	DebugLocation(1195, 3);
    		        	// Five characters are consumed on success, so the next scan starts right
    		        	// after the 'd'.
    		        	Match("third"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1195:13: 'Third'
    		        {
    		        	DebugLocation(1195, 13);
    		        	Match("Third"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1195:23: 'THIRD'
    		        {
    		        	DebugLocation(1195, 23);
    		        	Match("THIRD"); 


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
    // $ANTLR end "THIRD"

    // $ANTLR start THIRTEEN
    [GrammarRule("THIRTEEN")]
    private void mTHIRTEEN()
    {
    	try
    	{
    		// 179 for THIRTEEN, distinct from the 180 used by THIRTEENTH even though the two words
    		// share their first eight letters.
    		int _type = 179;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1198:9: ( 'thirteen' | 'Thirteen' | 'THIRTEEN' )
    		int alt147 = 3;
    		try { DebugEnterDecision(147, false);
    		// Only 't' (116) and 'T' (84) can start this word; every other first character falls
    		// through to the state 0 error.
    		int LA147_0 = input.LA(1);
    		if ((LA147_0 == 116))
    		{
    		    alt147 = 1;
    		}
    		else if ((LA147_0 == 84))
    		{
    		    // The tie-breaker after a capital T is the 'h': 104 for the capitalized spelling,
    		    // 72 for the uppercase one.
    		    int LA147_2 = input.LA(2);
    		    if ((LA147_2 == 104))
    		    {
    		        alt147 = 2;
    		    }
    		    else if ((LA147_2 == 72))
    		    {
    		        alt147 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d147s2 =
    		            new NoViableAltException("", 147, 2, input, 2);

    		        DebugRecognitionException(nvae_d147s2);
    		        throw nvae_d147s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d147s0 =
    		        new NoViableAltException("", 147, 0, input, 1);

    		    DebugRecognitionException(nvae_d147s0);
    		    throw nvae_d147s0;
    		}
    		} finally { DebugExitDecision(147); }
    		// Example "Thirteen": 84 then 104 select case 2, and Match("Thirteen") then consumes
    		// eight characters.
    		switch (alt147)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1199:3: 'thirteen'
    		        {
    		        	DebugLocation(1199, 3);
    		        	// "thirteenth" also begins with these eight letters; this method would
    		        	// consume them and leave "th", since it makes no check on what follows the
    		        	// word.
    		        	Match("thirteen"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1199:15: 'Thirteen'
    		        {
    		        	DebugLocation(1199, 15);
    		        	Match("Thirteen"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1199:29: 'THIRTEEN'
    		        {
    		        	DebugLocation(1199, 29);
    		        	Match("THIRTEEN"); 


    		        }
    		        break;

    		}
    		// Reached only when the selected Match returned, so a partly matched word never
    		// produces a token type here.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "THIRTEEN"

    // $ANTLR start THIRTEENTH
    [GrammarRule("THIRTEENTH")]
    private void mTHIRTEENTH()
    {
    	try
    	{
    		// 180 for THIRTEENTH; prediction is identical to THIRTEEN's, so the two rules are told
    		// apart only by the literal Match checks.
    		int _type = 180;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1202:12: ( 'thirteenth' | 'Thirteenth' | 'THIRTEENTH' )
    		int alt148 = 3;
    		try { DebugEnterDecision(148, false);
    		// A lowercase first letter goes straight to case 1 because no other spelling begins
    		// with 't'.
    		int LA148_0 = input.LA(1);
    		if ((LA148_0 == 116))
    		{
    		    alt148 = 1;
    		}
    		else if ((LA148_0 == 84))
    		{
    		    // 104 ('h') picks 'Thirteenth', 72 ('H') picks 'THIRTEENTH'; any other second
    		    // character, such as 'x', throws below.
    		    int LA148_2 = input.LA(2);
    		    if ((LA148_2 == 104))
    		    {
    		        alt148 = 2;
    		    }
    		    else if ((LA148_2 == 72))
    		    {
    		        alt148 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d148s2 =
    		            new NoViableAltException("", 148, 2, input, 2);

    		        DebugRecognitionException(nvae_d148s2);
    		        throw nvae_d148s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d148s0 =
    		        new NoViableAltException("", 148, 0, input, 1);

    		    DebugRecognitionException(nvae_d148s0);
    		    throw nvae_d148s0;
    		}
    		} finally { DebugExitDecision(148); }
    		// Example "THIRTEENTH": LA(1) = 84, LA(2) = 72, so case 3 runs and Match checks all
    		// ten characters.
    		switch (alt148)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1203:3: 'thirteenth'
    		        {
    		        	DebugLocation(1203, 3);
    		        	// Match("thirteenth") on the shorter input "thirteen" runs out of text
    		        	// after eight characters and reports a mismatch instead of returning.
    		        	Match("thirteenth"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1203:17: 'Thirteenth'
    		        {
    		        	DebugLocation(1203, 17);
    		        	Match("Thirteenth"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1203:33: 'THIRTEENTH'
    		        {
    		        	DebugLocation(1203, 33);
    		        	Match("THIRTEENTH"); 


    		        }
    		        break;

    		}
    		// The token type and channel become visible to the caller only at this point.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "THIRTEENTH"

    // $ANTLR start THIRTIES
    [GrammarRule("THIRTIES")]
    private void mTHIRTIES()
    {
    	try
    	{
    		// 181 for THIRTIES; it and THIRTIETH share "thirtie", so neither rule can be chosen by
    		// look-ahead alone.
    		int _type = 181;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1206:10: ( 'thirties' | 'Thirties' | 'THIRTIES' )
    		int alt149 = 3;
    		try { DebugEnterDecision(149, false);
    		// The first character picks between the lowercase spelling and the two that start with
    		// a capital T.
    		int LA149_0 = input.LA(1);
    		if ((LA149_0 == 116))
    		{
    		    alt149 = 1;
    		}
    		else if ((LA149_0 == 84))
    		{
    		    // Second character 104 ('h') or 72 ('H') splits the two capitalized spellings;
    		    // anything else throws at state 2.
    		    int LA149_2 = input.LA(2);
    		    if ((LA149_2 == 104))
    		    {
    		        alt149 = 2;
    		    }
    		    else if ((LA149_2 == 72))
    		    {
    		        alt149 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d149s2 =
    		            new NoViableAltException("", 149, 2, input, 2);

    		        DebugRecognitionException(nvae_d149s2);
    		        throw nvae_d149s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d149s0 =
    		        new NoViableAltException("", 149, 0, input, 1);

    		    DebugRecognitionException(nvae_d149s0);
    		    throw nvae_d149s0;
    		}
    		} finally { DebugExitDecision(149); }
    		// Example "ThIRTIES": predicted as case 2 from "Th", then Match("Thirties") fails at
    		// the capital 'I'.
    		switch (alt149)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1207:3: 'thirties'
    		        {
    		        	DebugLocation(1207, 3);
    		        	// Eight characters are consumed on success.
    		        	Match("thirties"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1207:14: 'Thirties'
    		        {
    		        	DebugLocation(1207, 14);
    		        	Match("Thirties"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1207:27: 'THIRTIES'
    		        {
    		        	DebugLocation(1207, 27);
    		        	Match("THIRTIES"); 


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
    // $ANTLR end "THIRTIES"

    // $ANTLR start THIRTIETH
    [GrammarRule("THIRTIETH")]
    private void mTHIRTIETH()
    {
    	try
    	{
    		// 182 for THIRTIETH.
    		int _type = 182;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1210:11: ( 'thirtieth' | 'Thirtieth' | 'THIRTIETH' )
    		int alt150 = 3;
    		try { DebugEnterDecision(150, false);
    		// As in every rule here, LA(1) is only peeked, so a failed prediction leaves the input
    		// position unchanged.
    		int LA150_0 = input.LA(1);
    		if ((LA150_0 == 116))
    		{
    		    alt150 = 1;
    		}
    		else if ((LA150_0 == 84))
    		{
    		    // Reached only after a capital 'T'; 104 means 'Thirtieth' and 72 means
    		    // 'THIRTIETH'.
    		    int LA150_2 = input.LA(2);
    		    if ((LA150_2 == 104))
    		    {
    		        alt150 = 2;
    		    }
    		    else if ((LA150_2 == 72))
    		    {
    		        alt150 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d150s2 =
    		            new NoViableAltException("", 150, 2, input, 2);

    		        DebugRecognitionException(nvae_d150s2);
    		        throw nvae_d150s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d150s0 =
    		        new NoViableAltException("", 150, 0, input, 1);

    		    DebugRecognitionException(nvae_d150s0);
    		    throw nvae_d150s0;
    		}
    		} finally { DebugExitDecision(150); }
    		// The trailing "eth" that distinguishes this word from "thirties" is checked only
    		// inside Match, never during prediction.
    		switch (alt150)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1211:3: 'thirtieth'
    		        {
    		        	DebugLocation(1211, 3);
    		        	// Nine characters are consumed on "thirtieth"; on "thirties" this call
    		        	// fails at the 's'.
    		        	Match("thirtieth"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1211:15: 'Thirtieth'
    		        {
    		        	DebugLocation(1211, 15);
    		        	Match("Thirtieth"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1211:29: 'THIRTIETH'
    		        {
    		        	DebugLocation(1211, 29);
    		        	Match("THIRTIETH"); 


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
    // $ANTLR end "THIRTIETH"

    // $ANTLR start THIRTY
    [GrammarRule("THIRTY")]
    private void mTHIRTY()
    {
    	try
    	{
    		// 183 for THIRTY.
    		int _type = 183;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1214:8: ( 'thirty' | 'Thirty' | 'THIRTY' )
    		int alt151 = 3;
    		try { DebugEnterDecision(151, false);
    		// Example "thirty": LA(1) = 116, so case 1 is chosen without reading a second
    		// character.
    		int LA151_0 = input.LA(1);
    		if ((LA151_0 == 116))
    		{
    		    alt151 = 1;
    		}
    		else if ((LA151_0 == 84))
    		{
    		    // Example "THIRTY": LA(1) = 84 and LA(2) = 72, giving case 3.
    		    int LA151_2 = input.LA(2);
    		    if ((LA151_2 == 104))
    		    {
    		        alt151 = 2;
    		    }
    		    else if ((LA151_2 == 72))
    		    {
    		        alt151 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d151s2 =
    		            new NoViableAltException("", 151, 2, input, 2);

    		        DebugRecognitionException(nvae_d151s2);
    		        throw nvae_d151s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d151s0 =
    		        new NoViableAltException("", 151, 0, input, 1);

    		    DebugRecognitionException(nvae_d151s0);
    		    throw nvae_d151s0;
    		}
    		} finally { DebugExitDecision(151); }
    		// "thirty" shares its first five letters with THIRTIES and THIRTIETH; the 'y' is what
    		// Match uses to reject those inputs here.
    		switch (alt151)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1215:3: 'thirty'
    		        {
    		        	DebugLocation(1215, 3);
    		        	// Six characters are consumed on success.
    		        	Match("thirty"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1215:12: 'Thirty'
    		        {
    		        	DebugLocation(1215, 12);
    		        	Match("Thirty"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1215:23: 'THIRTY'
    		        {
    		        	DebugLocation(1215, 23);
    		        	Match("THIRTY"); 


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
    // $ANTLR end "THIRTY"

    // $ANTLR start THOUSAND
    [GrammarRule("THOUSAND")]
    private void mTHOUSAND()
    {
    	try
    	{
    		// 184 for THOUSAND.
    		int _type = 184;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1218:9: ( 'thousand' | 'Thousand' | 'THOUSAND' )
    		int alt152 = 3;
    		try { DebugEnterDecision(152, false);
    		// Only the first letter's case is tested at this step; the 'o' that sets this word
    		// apart from the other T words is left to Match.
    		int LA152_0 = input.LA(1);
    		if ((LA152_0 == 116))
    		{
    		    alt152 = 1;
    		}
    		else if ((LA152_0 == 84))
    		{
    		    // 104 and 72 are the lowercase and uppercase 'h' that split the capitalized
    		    // spellings.
    		    int LA152_2 = input.LA(2);
    		    if ((LA152_2 == 104))
    		    {
    		        alt152 = 2;
    		    }
    		    else if ((LA152_2 == 72))
    		    {
    		        alt152 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d152s2 =
    		            new NoViableAltException("", 152, 2, input, 2);

    		        DebugRecognitionException(nvae_d152s2);
    		        throw nvae_d152s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d152s0 =
    		        new NoViableAltException("", 152, 0, input, 1);

    		    DebugRecognitionException(nvae_d152s0);
    		    throw nvae_d152s0;
    		}
    		} finally { DebugExitDecision(152); }
    		// Example "Thousand": 84 then 104 select case 2, and Match("Thousand") consumes eight
    		// characters.
    		switch (alt152)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1219:3: 'thousand'
    		        {
    		        	DebugLocation(1219, 3);
    		        	// On "thousands" this call stops after eight characters and leaves the
    		        	// 's', because it does not look beyond the literal.
    		        	Match("thousand"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1219:14: 'Thousand'
    		        {
    		        	DebugLocation(1219, 14);
    		        	Match("Thousand"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1219:27: 'THOUSAND'
    		        {
    		        	DebugLocation(1219, 27);
    		        	Match("THOUSAND"); 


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
    // $ANTLR end "THOUSAND"

    // $ANTLR start THOUSANDS
    [GrammarRule("THOUSANDS")]
    private void mTHOUSANDS()
    {
    	try
    	{
    		// 185 for THOUSANDS.
    		int _type = 185;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1222:10: ( 'thousands' | 'Thousands' | 'THOUSANDS' )
    		int alt153 = 3;
    		try { DebugEnterDecision(153, false);
    		// Same first-letter test as THOUSAND, so the two rules predict identically for any
    		// input.
    		int LA153_0 = input.LA(1);
    		if ((LA153_0 == 116))
    		{
    		    alt153 = 1;
    		}
    		else if ((LA153_0 == 84))
    		{
    		    // Capital T followed by something other than 'h' or 'H', such as 'o', throws below
    		    // at state 2.
    		    int LA153_2 = input.LA(2);
    		    if ((LA153_2 == 104))
    		    {
    		        alt153 = 2;
    		    }
    		    else if ((LA153_2 == 72))
    		    {
    		        alt153 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d153s2 =
    		            new NoViableAltException("", 153, 2, input, 2);

    		        DebugRecognitionException(nvae_d153s2);
    		        throw nvae_d153s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d153s0 =
    		        new NoViableAltException("", 153, 0, input, 1);

    		    DebugRecognitionException(nvae_d153s0);
    		    throw nvae_d153s0;
    		}
    		} finally { DebugExitDecision(153); }
    		// Example "thousand" with no trailing 's': case 1 is predicted, then
    		// Match("thousands") reports a mismatch at the missing ninth character.
    		switch (alt153)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1223:3: 'thousands'
    		        {
    		        	DebugLocation(1223, 3);
    		        	// Nine characters are consumed on success.
    		        	Match("thousands"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1223:15: 'Thousands'
    		        {
    		        	DebugLocation(1223, 15);
    		        	Match("Thousands"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1223:29: 'THOUSANDS'
    		        {
    		        	DebugLocation(1223, 29);
    		        	Match("THOUSANDS"); 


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
    // $ANTLR end "THOUSANDS"

    // $ANTLR start THREE
    [GrammarRule("THREE")]
    private void mTHREE()
    {
    	try
    	{
    		// 186 for THREE.
    		int _type = 186;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1226:7: ( 'three' | 'Three' | 'THREE' )
    		int alt154 = 3;
    		try { DebugEnterDecision(154, false);
    		// Lowercase 't' needs no further look because only one spelling starts with it.
    		int LA154_0 = input.LA(1);
    		if ((LA154_0 == 116))
    		{
    		    alt154 = 1;
    		}
    		else if ((LA154_0 == 84))
    		{
    		    // 104 ('h') selects 'Three', 72 ('H') selects 'THREE'.
    		    int LA154_2 = input.LA(2);
    		    if ((LA154_2 == 104))
    		    {
    		        alt154 = 2;
    		    }
    		    else if ((LA154_2 == 72))
    		    {
    		        alt154 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d154s2 =
    		            new NoViableAltException("", 154, 2, input, 2);

    		        DebugRecognitionException(nvae_d154s2);
    		        throw nvae_d154s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d154s0 =
    		        new NoViableAltException("", 154, 0, input, 1);

    		    DebugRecognitionException(nvae_d154s0);
    		    throw nvae_d154s0;
    		}
    		} finally { DebugExitDecision(154); }
    		// Example "THRee": predicted as case 3 from "TH", then Match("THREE") fails at the
    		// first lowercase 'e'.
    		switch (alt154)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1227:3: 'three'
    		        {
    		        	DebugLocation(1227, 3);
    		        	// Five characters are consumed on success.
    		        	Match("three"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1227:11: 'Three'
    		        {
    		        	DebugLocation(1227, 11);
    		        	Match("Three"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1227:19: 'THREE'
    		        {
    		        	DebugLocation(1227, 19);
    		        	Match("THREE"); 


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
    // $ANTLR end "THREE"

    // $ANTLR start THU
    [GrammarRule("THU")]
    private void mTHU()
    {
    	try
    	{
    		// 188 for THU, the three-letter form whose letters also open THURSDAY.
    		int _type = 188;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1230:6: ( 'thu' | 'Thu' | 'THU' )
    		int alt155 = 3;
    		try { DebugEnterDecision(155, false);
    		// Example "Thu": LA(1) = 84, so the second character must decide.
    		int LA155_0 = input.LA(1);
    		if ((LA155_0 == 116))
    		{
    		    alt155 = 1;
    		}
    		else if ((LA155_0 == 84))
    		{
    		    // LA(2) = 104 for "Thu", selecting case 2; "THU" gives 72 and case 3.
    		    int LA155_2 = input.LA(2);
    		    if ((LA155_2 == 104))
    		    {
    		        alt155 = 2;
    		    }
    		    else if ((LA155_2 == 72))
    		    {
    		        alt155 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d155s2 =
    		            new NoViableAltException("", 155, 2, input, 2);

    		        DebugRecognitionException(nvae_d155s2);
    		        throw nvae_d155s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d155s0 =
    		        new NoViableAltException("", 155, 0, input, 1);

    		    DebugRecognitionException(nvae_d155s0);
    		    throw nvae_d155s0;
    		}
    		} finally { DebugExitDecision(155); }
    		// Any failure after this point comes from Match, not from the decision, so it is not a
    		// NoViableAltException from this method.
    		switch (alt155)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1231:3: 'thu'
    		        {
    		        	DebugLocation(1231, 3);
    		        	// Three characters are consumed; on "thursday" the remaining "rsday" stays
    		        	// in the input.
    		        	Match("thu"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1231:9: 'Thu'
    		        {
    		        	DebugLocation(1231, 9);
    		        	Match("Thu"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1231:15: 'THU'
    		        {
    		        	DebugLocation(1231, 15);
    		        	Match("THU"); 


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
    // $ANTLR end "THU"

    // $ANTLR start THURSDAY
    [GrammarRule("THURSDAY")]
    private void mTHURSDAY()
    {
    	try
    	{
    		// 189 for THURSDAY.
    		int _type = 189;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1234:10: ( 'thursday' | 'Thursday' | 'THURSDAY' )
    		int alt156 = 3;
    		try { DebugEnterDecision(156, false);
    		// The 116/84 test is the same as in THU, so prediction cannot separate the two words.
    		int LA156_0 = input.LA(1);
    		if ((LA156_0 == 116))
    		{
    		    alt156 = 1;
    		}
    		else if ((LA156_0 == 84))
    		{
    		    // Second character 104 or 72 splits 'Thursday' from 'THURSDAY'.
    		    int LA156_2 = input.LA(2);
    		    if ((LA156_2 == 104))
    		    {
    		        alt156 = 2;
    		    }
    		    else if ((LA156_2 == 72))
    		    {
    		        alt156 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d156s2 =
    		            new NoViableAltException("", 156, 2, input, 2);

    		        DebugRecognitionException(nvae_d156s2);
    		        throw nvae_d156s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d156s0 =
    		        new NoViableAltException("", 156, 0, input, 1);

    		    DebugRecognitionException(nvae_d156s0);
    		    throw nvae_d156s0;
    		}
    		} finally { DebugExitDecision(156); }
    		// Example "thursday": case 1 is chosen from the first letter alone, and
    		// Match("thursday") then checks all eight characters.
    		switch (alt156)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1235:3: 'thursday'
    		        {
    		        	DebugLocation(1235, 3);
    		        	// On the shorter input "thu" this call runs out of text after three
    		        	// characters and reports a mismatch.
    		        	Match("thursday"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1235:15: 'Thursday'
    		        {
    		        	DebugLocation(1235, 15);
    		        	Match("Thursday"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1235:29: 'THURSDAY'
    		        {
    		        	DebugLocation(1235, 29);
    		        	Match("THURSDAY"); 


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
    // $ANTLR end "THURSDAY"

    // $ANTLR start TILL
    [GrammarRule("TILL")]
    private void mTILL()
    {
    	try
    	{
    		// 190 for TILL.
    		int _type = 190;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1238:7: ( 'till' | 'Till' | 'TILL' )
    		int alt157 = 3;
    		try { DebugEnterDecision(157, false);
    		// First letter 116 ('t') or 84 ('T') as in the other T rules.
    		int LA157_0 = input.LA(1);
    		if ((LA157_0 == 116))
    		{
    		    alt157 = 1;
    		}
    		else if ((LA157_0 == 84))
    		{
    		    // Unlike the TH words, the tie-breaker here is the 'i': 105 ('i') selects 'Till'
    		    // and 73 ('I') selects 'TILL'.
    		    int LA157_2 = input.LA(2);
    		    if ((LA157_2 == 105))
    		    {
    		        alt157 = 2;
    		    }
    		    else if ((LA157_2 == 73))
    		    {
    		        alt157 = 3;
    		    }
    		    else 
    		    {
    		        // "Th", for example, fails here, because only 'i' or 'I' may follow a capital
    		        // T in this rule.
    		        NoViableAltException nvae_d157s2 =
    		            new NoViableAltException("", 157, 2, input, 2);

    		        DebugRecognitionException(nvae_d157s2);
    		        throw nvae_d157s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d157s0 =
    		        new NoViableAltException("", 157, 0, input, 1);

    		    DebugRecognitionException(nvae_d157s0);
    		    throw nvae_d157s0;
    		}
    		} finally { DebugExitDecision(157); }
    		// Example "TiLL": predicted as case 2 from "Ti", then Match("Till") fails at the
    		// capital 'L'.
    		switch (alt157)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1239:3: 'till'
    		        {
    		        	DebugLocation(1239, 3);
    		        	// Four characters are consumed on success.
    		        	Match("till"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1239:12: 'Till'
    		        {
    		        	DebugLocation(1239, 12);
    		        	Match("Till"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1239:21: 'TILL'
    		        {
    		        	DebugLocation(1239, 21);
    		        	Match("TILL"); 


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
    // $ANTLR end "TILL"

    // $ANTLR start TO
    [GrammarRule("TO")]
    private void mTO()
    {
    	try
    	{
    		// 191 for TO.
    		int _type = 191;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1242:5: ( 'to' | 'To' | 'TO' )
    		int alt158 = 3;
    		try { DebugEnterDecision(158, false);
    		// A lowercase 't' selects 'to' directly; the 'o' is confirmed by Match.
    		int LA158_0 = input.LA(1);
    		if ((LA158_0 == 116))
    		{
    		    alt158 = 1;
    		}
    		else if ((LA158_0 == 84))
    		{
    		    // 111 ('o') selects 'To' and 79 ('O') selects 'TO'.
    		    int LA158_2 = input.LA(2);
    		    if ((LA158_2 == 111))
    		    {
    		        alt158 = 2;
    		    }
    		    else if ((LA158_2 == 79))
    		    {
    		        alt158 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d158s2 =
    		            new NoViableAltException("", 158, 2, input, 2);

    		        DebugRecognitionException(nvae_d158s2);
    		        throw nvae_d158s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d158s0 =
    		        new NoViableAltException("", 158, 0, input, 1);

    		    DebugRecognitionException(nvae_d158s0);
    		    throw nvae_d158s0;
    		}
    		} finally { DebugExitDecision(158); }
    		// Example "To": 84 then 111 give case 2, and Match("To") consumes both characters.
    		switch (alt158)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1243:3: 'to'
    		        {
    		        	DebugLocation(1243, 3);
    		        	// Only two characters are consumed, so on "toward" this rule leaves
    		        	// "ward"; choosing TOWARD instead is not decided in this method.
    		        	Match("to"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1243:8: 'To'
    		        {
    		        	DebugLocation(1243, 8);
    		        	Match("To"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1243:13: 'TO'
    		        {
    		        	DebugLocation(1243, 13);
    		        	Match("TO"); 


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
    // $ANTLR end "TO"

    // $ANTLR start TOWARD
    [GrammarRule("TOWARD")]
    private void mTOWARD()
    {
    	try
    	{
    		// 192 for TOWARD.
    		int _type = 192;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1246:8: ( 'toward' | 'Toward' | 'TOWARD' )
    		int alt159 = 3;
    		try { DebugEnterDecision(159, false);
    		// The first letter is tested exactly as in TO, and the second character below uses the
    		// same 111 and 79 codes.
    		int LA159_0 = input.LA(1);
    		if ((LA159_0 == 116))
    		{
    		    alt159 = 1;
    		}
    		else if ((LA159_0 == 84))
    		{
    		    // 111 ('o') picks 'Toward' and 79 ('O') picks 'TOWARD'.
    		    int LA159_2 = input.LA(2);
    		    if ((LA159_2 == 111))
    		    {
    		        alt159 = 2;
    		    }
    		    else if ((LA159_2 == 79))
    		    {
    		        alt159 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d159s2 =
    		            new NoViableAltException("", 159, 2, input, 2);

    		        DebugRecognitionException(nvae_d159s2);
    		        throw nvae_d159s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d159s0 =
    		        new NoViableAltException("", 159, 0, input, 1);

    		    DebugRecognitionException(nvae_d159s0);
    		    throw nvae_d159s0;
    		}
    		} finally { DebugExitDecision(159); }
    		// Example "TOWARD": LA(1) = 84, LA(2) = 79, case 3, then Match checks six characters.
    		switch (alt159)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1249:3: 'toward'
    		        {
    		        	DebugLocation(1249, 3);
    		        	// On "towards" this call stops after six characters and leaves the 's' in
    		        	// the input.
    		        	Match("toward"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1249:14: 'Toward'
    		        {
    		        	DebugLocation(1249, 14);
    		        	Match("Toward"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1249:29: 'TOWARD'
    		        {
    		        	DebugLocation(1249, 29);
    		        	Match("TOWARD"); 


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
    // $ANTLR end "TOWARD"

    // $ANTLR start TOWARDS
    [GrammarRule("TOWARDS")]
    private void mTOWARDS()
    {
    	try
    	{
    		// 193 for TOWARDS.
    		int _type = 193;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1252:9: ( 'towards' | 'Towards' | 'TOWARDS' )
    		int alt160 = 3;
    		try { DebugEnterDecision(160, false);
    		// Prediction matches TOWARD's exactly, so only the final 's' checked by Match
    		// separates the two rules.
    		int LA160_0 = input.LA(1);
    		if ((LA160_0 == 116))
    		{
    		    alt160 = 1;
    		}
    		else if ((LA160_0 == 84))
    		{
    		    // Capital T followed by anything other than 'o' or 'O' throws at state 2 below.
    		    int LA160_2 = input.LA(2);
    		    if ((LA160_2 == 111))
    		    {
    		        alt160 = 2;
    		    }
    		    else if ((LA160_2 == 79))
    		    {
    		        alt160 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d160s2 =
    		            new NoViableAltException("", 160, 2, input, 2);

    		        DebugRecognitionException(nvae_d160s2);
    		        throw nvae_d160s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d160s0 =
    		        new NoViableAltException("", 160, 0, input, 1);

    		    DebugRecognitionException(nvae_d160s0);
    		    throw nvae_d160s0;
    		}
    		} finally { DebugExitDecision(160); }
    		// Example "toward" without an 's': case 1 is predicted, then Match("towards") reports
    		// a mismatch where the 's' should be.
    		switch (alt160)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1253:3: 'towards'
    		        {
    		        	DebugLocation(1253, 3);
    		        	// Seven characters are consumed on success.
    		        	Match("towards"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1253:15: 'Towards'
    		        {
    		        	DebugLocation(1253, 15);
    		        	Match("Towards"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1253:31: 'TOWARDS'
    		        {
    		        	DebugLocation(1253, 31);
    		        	Match("TOWARDS"); 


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
    // $ANTLR end "TOWARDS"

    // $ANTLR start TUE
    [GrammarRule("TUE")]
    private void mTUE()
    {
    	try
    	{
    		// 194 for TUE.
    		int _type = 194;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1256:6: ( 'tue' | 'Tue' | 'TUE' )
    		int alt161 = 3;
    		try { DebugEnterDecision(161, false);
    		// Lowercase 't' commits to 'tue' without reading further.
    		int LA161_0 = input.LA(1);
    		if ((LA161_0 == 116))
    		{
    		    alt161 = 1;
    		}
    		else if ((LA161_0 == 84))
    		{
    		    // The tie-breaker is the 'u': 117 ('u') selects 'Tue' and 85 ('U') selects 'TUE'.
    		    int LA161_2 = input.LA(2);
    		    if ((LA161_2 == 117))
    		    {
    		        alt161 = 2;
    		    }
    		    else if ((LA161_2 == 85))
    		    {
    		        alt161 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d161s2 =
    		            new NoViableAltException("", 161, 2, input, 2);

    		        DebugRecognitionException(nvae_d161s2);
    		        throw nvae_d161s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d161s0 =
    		        new NoViableAltException("", 161, 0, input, 1);

    		    DebugRecognitionException(nvae_d161s0);
    		    throw nvae_d161s0;
    		}
    		} finally { DebugExitDecision(161); }
    		// Example "TUe": predicted as case 3 from "TU", then Match("TUE") fails at the
    		// lowercase 'e'.
    		switch (alt161)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1257:3: 'tue'
    		        {
    		        	DebugLocation(1257, 3);
    		        	// Three characters are consumed; on "tuesday" the remaining "sday" stays
    		        	// in the input.
    		        	Match("tue"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1257:9: 'Tue'
    		        {
    		        	DebugLocation(1257, 9);
    		        	Match("Tue"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1257:15: 'TUE'
    		        {
    		        	DebugLocation(1257, 15);
    		        	Match("TUE"); 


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
    // $ANTLR end "TUE"

    // $ANTLR start TUESDAY
    [GrammarRule("TUESDAY")]
    private void mTUESDAY()
    {
    	try
    	{
    		// 195 for TUESDAY.
    		int _type = 195;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1260:10: ( 'tuesday' | 'Tuesday' | 'TUESDAY' )
    		int alt162 = 3;
    		try { DebugEnterDecision(162, false);
    		// Same first-letter test as TUE, so the two rules cannot be separated before Match.
    		int LA162_0 = input.LA(1);
    		if ((LA162_0 == 116))
    		{
    		    alt162 = 1;
    		}
    		else if ((LA162_0 == 84))
    		{
    		    // 117 or 85 after a capital T picks the capitalized or uppercase spelling.
    		    int LA162_2 = input.LA(2);
    		    if ((LA162_2 == 117))
    		    {
    		        alt162 = 2;
    		    }
    		    else if ((LA162_2 == 85))
    		    {
    		        alt162 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d162s2 =
    		            new NoViableAltException("", 162, 2, input, 2);

    		        DebugRecognitionException(nvae_d162s2);
    		        throw nvae_d162s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d162s0 =
    		        new NoViableAltException("", 162, 0, input, 1);

    		    DebugRecognitionException(nvae_d162s0);
    		    throw nvae_d162s0;
    		}
    		} finally { DebugExitDecision(162); }
    		// Example "Tuesday": 84 then 117 select case 2, and Match("Tuesday") consumes seven
    		// characters.
    		switch (alt162)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1261:3: 'tuesday'
    		        {
    		        	DebugLocation(1261, 3);
    		        	// On the shorter input "tue" this call runs out of text after three
    		        	// characters and reports a mismatch.
    		        	Match("tuesday"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1261:15: 'Tuesday'
    		        {
    		        	DebugLocation(1261, 15);
    		        	Match("Tuesday"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1261:29: 'TUESDAY'
    		        {
    		        	DebugLocation(1261, 29);
    		        	Match("TUESDAY"); 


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
    // $ANTLR end "TUESDAY"

    // $ANTLR start TWELFTH
    [GrammarRule("TWELFTH")]
    private void mTWELFTH()
    {
    	try
    	{
    		// 196 for TWELFTH.
    		int _type = 196;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1264:10: ( 'twelfth' | 'Twelfth' | 'TWELFTH' )
    		int alt163 = 3;
    		try { DebugEnterDecision(163, false);
    		// First letter 116 or 84 as before.
    		int LA163_0 = input.LA(1);
    		if ((LA163_0 == 116))
    		{
    		    alt163 = 1;
    		}
    		else if ((LA163_0 == 84))
    		{
    		    // The tie-breaker here is the 'w': 119 ('w') selects 'Twelfth' and 87 ('W')
    		    // selects 'TWELFTH'.
    		    int LA163_2 = input.LA(2);
    		    if ((LA163_2 == 119))
    		    {
    		        alt163 = 2;
    		    }
    		    else if ((LA163_2 == 87))
    		    {
    		        alt163 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d163s2 =
    		            new NoViableAltException("", 163, 2, input, 2);

    		        DebugRecognitionException(nvae_d163s2);
    		        throw nvae_d163s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d163s0 =
    		        new NoViableAltException("", 163, 0, input, 1);

    		    DebugRecognitionException(nvae_d163s0);
    		    throw nvae_d163s0;
    		}
    		} finally { DebugExitDecision(163); }
    		// Example "TWELFTH": LA(1) = 84, LA(2) = 87, case 3, then Match checks all seven
    		// characters.
    		switch (alt163)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1265:3: 'twelfth'
    		        {
    		        	DebugLocation(1265, 3);
    		        	// On "twelve" this call fails at the 'v', since the two words part after
    		        	// "twel".
    		        	Match("twelfth"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1265:15: 'Twelfth'
    		        {
    		        	DebugLocation(1265, 15);
    		        	Match("Twelfth"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1265:29: 'TWELFTH'
    		        {
    		        	DebugLocation(1265, 29);
    		        	Match("TWELFTH"); 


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
    // $ANTLR end "TWELFTH"

    // $ANTLR start TWELVE
    [GrammarRule("TWELVE")]
    private void mTWELVE()
    {
    	try
    	{
    		// 197 for TWELVE.
    		int _type = 197;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1268:8: ( 'twelve' | 'Twelve' | 'TWELVE' )
    		int alt164 = 3;
    		try { DebugEnterDecision(164, false);
    		// Lowercase 't' selects 'twelve' directly.
    		int LA164_0 = input.LA(1);
    		if ((LA164_0 == 116))
    		{
    		    alt164 = 1;
    		}
    		else if ((LA164_0 == 84))
    		{
    		    // 119 selects 'Twelve' and 87 selects 'TWELVE'; any other character after a
    		    // capital T throws below.
    		    int LA164_2 = input.LA(2);
    		    if ((LA164_2 == 119))
    		    {
    		        alt164 = 2;
    		    }
    		    else if ((LA164_2 == 87))
    		    {
    		        alt164 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d164s2 =
    		            new NoViableAltException("", 164, 2, input, 2);

    		        DebugRecognitionException(nvae_d164s2);
    		        throw nvae_d164s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d164s0 =
    		        new NoViableAltException("", 164, 0, input, 1);

    		    DebugRecognitionException(nvae_d164s0);
    		    throw nvae_d164s0;
    		}
    		} finally { DebugExitDecision(164); }
    		// Example "TwELVE": predicted as case 2 from "Tw", then Match("Twelve") fails at the
    		// capital 'E'.
    		switch (alt164)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1269:3: 'twelve'
    		        {
    		        	DebugLocation(1269, 3);
    		        	// Six characters are consumed on success.
    		        	Match("twelve"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1269:13: 'Twelve'
    		        {
    		        	DebugLocation(1269, 13);
    		        	Match("Twelve"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1269:25: 'TWELVE'
    		        {
    		        	DebugLocation(1269, 25);
    		        	Match("TWELVE"); 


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
    // $ANTLR end "TWELVE"

    // $ANTLR start TWENTIES
    [GrammarRule("TWENTIES")]
    private void mTWENTIES()
    {
    	try
    	{
    		// 198 for TWENTIES.
    		int _type = 198;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1272:10: ( 'twenties' | 'Twenties' | 'TWENTIES' )
    		int alt165 = 3;
    		try { DebugEnterDecision(165, false);
    		// The same two-character prediction serves every TW word in this class, so all of them
    		// predict alike.
    		int LA165_0 = input.LA(1);
    		if ((LA165_0 == 116))
    		{
    		    alt165 = 1;
    		}
    		else if ((LA165_0 == 84))
    		{
    		    // 119 ('w') or 87 ('W') after a capital T decides the spelling.
    		    int LA165_2 = input.LA(2);
    		    if ((LA165_2 == 119))
    		    {
    		        alt165 = 2;
    		    }
    		    else if ((LA165_2 == 87))
    		    {
    		        alt165 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d165s2 =
    		            new NoViableAltException("", 165, 2, input, 2);

    		        DebugRecognitionException(nvae_d165s2);
    		        throw nvae_d165s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d165s0 =
    		        new NoViableAltException("", 165, 0, input, 1);

    		    DebugRecognitionException(nvae_d165s0);
    		    throw nvae_d165s0;
    		}
    		} finally { DebugExitDecision(165); }
    		// Example "Twenties": 84 then 119 give case 2, and Match consumes eight characters.
    		switch (alt165)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1273:3: 'twenties'
    		        {
    		        	DebugLocation(1273, 3);
    		        	// On "twentieth" this call fails at the 'e' after "twenti".
    		        	Match("twenties"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1273:16: 'Twenties'
    		        {
    		        	DebugLocation(1273, 16);
    		        	Match("Twenties"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1273:31: 'TWENTIES'
    		        {
    		        	DebugLocation(1273, 31);
    		        	Match("TWENTIES"); 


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
    // $ANTLR end "TWENTIES"

    // $ANTLR start TWENTIETH
    [GrammarRule("TWENTIETH")]
    private void mTWENTIETH()
    {
    	try
    	{
    		// 199 for TWENTIETH.
    		int _type = 199;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1276:11: ( 'twentieth' | 'Twentieth' | 'TWENTIETH' )
    		int alt166 = 3;
    		try { DebugEnterDecision(166, false);
    		// Lowercase first letter: case 1 with no second look.
    		int LA166_0 = input.LA(1);
    		if ((LA166_0 == 116))
    		{
    		    alt166 = 1;
    		}
    		else if ((LA166_0 == 84))
    		{
    		    // Capital T followed by 119 or 87 selects case 2 or case 3.
    		    int LA166_2 = input.LA(2);
    		    if ((LA166_2 == 119))
    		    {
    		        alt166 = 2;
    		    }
    		    else if ((LA166_2 == 87))
    		    {
    		        alt166 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d166s2 =
    		            new NoViableAltException("", 166, 2, input, 2);

    		        DebugRecognitionException(nvae_d166s2);
    		        throw nvae_d166s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d166s0 =
    		        new NoViableAltException("", 166, 0, input, 1);

    		    DebugRecognitionException(nvae_d166s0);
    		    throw nvae_d166s0;
    		}
    		} finally { DebugExitDecision(166); }
    		// Example "TWENTIETH": LA(1) = 84, LA(2) = 87, case 3, then nine characters are
    		// checked by Match.
    		switch (alt166)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1277:3: 'twentieth'
    		        {
    		        	DebugLocation(1277, 3);
    		        	// Nine characters are consumed on success.
    		        	Match("twentieth"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1277:17: 'Twentieth'
    		        {
    		        	DebugLocation(1277, 17);
    		        	Match("Twentieth"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1277:33: 'TWENTIETH'
    		        {
    		        	DebugLocation(1277, 33);
    		        	Match("TWENTIETH"); 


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
    // $ANTLR end "TWENTIETH"

    // $ANTLR start TWENTY
    [GrammarRule("TWENTY")]
    private void mTWENTY()
    {
    	try
    	{
    		// 200 for TWENTY.
    		int _type = 200;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1280:8: ( 'twenty' | 'Twenty' | 'TWENTY' )
    		int alt167 = 3;
    		try { DebugEnterDecision(167, false);
    		// Example "twenty": LA(1) = 116, so case 1 is taken at once.
    		int LA167_0 = input.LA(1);
    		if ((LA167_0 == 116))
    		{
    		    alt167 = 1;
    		}
    		else if ((LA167_0 == 84))
    		{
    		    // 119 picks 'Twenty' and 87 picks 'TWENTY'.
    		    int LA167_2 = input.LA(2);
    		    if ((LA167_2 == 119))
    		    {
    		        alt167 = 2;
    		    }
    		    else if ((LA167_2 == 87))
    		    {
    		        alt167 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d167s2 =
    		            new NoViableAltException("", 167, 2, input, 2);

    		        DebugRecognitionException(nvae_d167s2);
    		        throw nvae_d167s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d167s0 =
    		        new NoViableAltException("", 167, 0, input, 1);

    		    DebugRecognitionException(nvae_d167s0);
    		    throw nvae_d167s0;
    		}
    		} finally { DebugExitDecision(167); }
    		// "twenty" shares "twent" with TWENTIES and TWENTIETH; the 'y' checked by Match is
    		// what separates it from them.
    		switch (alt167)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1281:3: 'twenty'
    		        {
    		        	DebugLocation(1281, 3);
    		        	// Six characters are consumed on success.
    		        	Match("twenty"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1281:14: 'Twenty'
    		        {
    		        	DebugLocation(1281, 14);
    		        	Match("Twenty"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1281:27: 'TWENTY'
    		        {
    		        	DebugLocation(1281, 27);
    		        	Match("TWENTY"); 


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
    // $ANTLR end "TWENTY"

    // $ANTLR start TWO
    [GrammarRule("TWO")]
    private void mTWO()
    {
    	try
    	{
    		// 201 for TWO.
    		int _type = 201;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1284:5: ( 'two' | 'Two' | 'TWO' )
    		int alt168 = 3;
    		try { DebugEnterDecision(168, false);
    		// First letter 116 or 84 as in the other T rules.
    		int LA168_0 = input.LA(1);
    		if ((LA168_0 == 116))
    		{
    		    alt168 = 1;
    		}
    		else if ((LA168_0 == 84))
    		{
    		    // 119 ('w') selects 'Two' and 87 ('W') selects 'TWO'.
    		    int LA168_2 = input.LA(2);
    		    if ((LA168_2 == 119))
    		    {
    		        alt168 = 2;
    		    }
    		    else if ((LA168_2 == 87))
    		    {
    		        alt168 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d168s2 =
    		            new NoViableAltException("", 168, 2, input, 2);

    		        DebugRecognitionException(nvae_d168s2);
    		        throw nvae_d168s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d168s0 =
    		        new NoViableAltException("", 168, 0, input, 1);

    		    DebugRecognitionException(nvae_d168s0);
    		    throw nvae_d168s0;
    		}
    		} finally { DebugExitDecision(168); }
    		// Example "TwO": predicted as case 2 from "Tw", then Match("Two") fails at the capital
    		// 'O'.
    		switch (alt168)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1285:3: 'two'
    		        {
    		        	DebugLocation(1285, 3);
    		        	// Three characters are consumed; on "twofold" this call would still stop
    		        	// after "two".
    		        	Match("two"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1285:9: 'Two'
    		        {
    		        	DebugLocation(1285, 9);
    		        	Match("Two"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1285:15: 'TWO'
    		        {
    		        	DebugLocation(1285, 15);
    		        	Match("TWO"); 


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
    // $ANTLR end "TWO"

    // $ANTLR start UNTIL
    [GrammarRule("UNTIL")]
    private void mUNTIL()
    {
    	try
    	{
    		// 204 for UNTIL.
    		int _type = 204;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1287:7: ( 'until' | 'Until' | 'UNTIL' )
    		int alt169 = 3;
    		try { DebugEnterDecision(169, false);
    		// Here the first letter is 'u': 117 for lowercase, 85 for uppercase; the same 117 was
    		// the second-character test in TUE.
    		int LA169_0 = input.LA(1);
    		if ((LA169_0 == 117))
    		{
    		    alt169 = 1;
    		}
    		else if ((LA169_0 == 85))
    		{
    		    // The tie-breaker is the 'n': 110 ('n') selects 'Until' and 78 ('N') selects
    		    // 'UNTIL'.
    		    int LA169_2 = input.LA(2);
    		    if ((LA169_2 == 110))
    		    {
    		        alt169 = 2;
    		    }
    		    else if ((LA169_2 == 78))
    		    {
    		        alt169 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d169s2 =
    		            new NoViableAltException("", 169, 2, input, 2);

    		        DebugRecognitionException(nvae_d169s2);
    		        throw nvae_d169s2;
    		    }
    		}
    		else 
    		{
    		    // Any first character other than 'u' or 'U', including 't', fails here after one
    		    // character of look-ahead.
    		    NoViableAltException nvae_d169s0 =
    		        new NoViableAltException("", 169, 0, input, 1);

    		    DebugRecognitionException(nvae_d169s0);
    		    throw nvae_d169s0;
    		}
    		} finally { DebugExitDecision(169); }
    		// Example "UNTIL": LA(1) = 85, LA(2) = 78, so case 3 runs and Match checks five
    		// characters.
    		switch (alt169)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1288:3: 'until'
    		        {
    		        	DebugLocation(1288, 3);
    		        	// Five characters are consumed on success.
    		        	Match("until"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1288:12: 'Until'
    		        {
    		        	DebugLocation(1288, 12);
    		        	Match("Until"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1288:21: 'UNTIL'
    		        {
    		        	DebugLocation(1288, 21);
    		        	Match("UNTIL"); 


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
    // $ANTLR end "UNTIL"

    // $ANTLR start VERY
    [GrammarRule("VERY")]
    private void mVERY()
    {
    	try
    	{
    		// 205 for VERY.
    		int _type = 205;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1291:7: ( 'very' | 'Very' | 'VERY' )
    		int alt170 = 3;
    		try { DebugEnterDecision(170, false);
    		// The first letter is 'v': 118 for lowercase, 86 for uppercase.
    		int LA170_0 = input.LA(1);
    		if ((LA170_0 == 118))
    		{
    		    alt170 = 1;
    		}
    		else if ((LA170_0 == 86))
    		{
    		    // 101 ('e') selects 'Very' and 69 ('E') selects 'VERY', the same codes TENTH tests
    		    // after its capital T.
    		    int LA170_2 = input.LA(2);
    		    if ((LA170_2 == 101))
    		    {
    		        alt170 = 2;
    		    }
    		    else if ((LA170_2 == 69))
    		    {
    		        alt170 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d170s2 =
    		            new NoViableAltException("", 170, 2, input, 2);

    		        DebugRecognitionException(nvae_d170s2);
    		        throw nvae_d170s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d170s0 =
    		        new NoViableAltException("", 170, 0, input, 1);

    		    DebugRecognitionException(nvae_d170s0);
    		    throw nvae_d170s0;
    		}
    		} finally { DebugExitDecision(170); }
    		// Example "VeRY": predicted as case 2 from "Ve", then Match("Very") fails at the
    		// capital 'R'.
    		switch (alt170)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1292:3: 'very'
    		        {
    		        	DebugLocation(1292, 3);
    		        	// Four characters are consumed on success.
    		        	Match("very"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1292:12: 'Very'
    		        {
    		        	DebugLocation(1292, 12);
    		        	Match("Very"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1292:21: 'VERY'
    		        {
    		        	DebugLocation(1292, 21);
    		        	Match("VERY"); 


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
    // $ANTLR end "VERY"

    // $ANTLR start WED
    [GrammarRule("WED")]
    private void mWED()
    {
    	try
    	{
    		// 206 for WED.
    		int _type = 206;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1295:6: ( 'wed' | 'Wed' | 'WED' )
    		int alt171 = 3;
    		try { DebugEnterDecision(171, false);
    		// The first letter is 'w': 119 for lowercase, 87 for uppercase; the same codes serve
    		// as the second-character test in the TW rules.
    		int LA171_0 = input.LA(1);
    		if ((LA171_0 == 119))
    		{
    		    alt171 = 1;
    		}
    		else if ((LA171_0 == 87))
    		{
    		    // 101 ('e') selects 'Wed' and 69 ('E') selects 'WED'.
    		    int LA171_2 = input.LA(2);
    		    if ((LA171_2 == 101))
    		    {
    		        alt171 = 2;
    		    }
    		    else if ((LA171_2 == 69))
    		    {
    		        alt171 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d171s2 =
    		            new NoViableAltException("", 171, 2, input, 2);

    		        DebugRecognitionException(nvae_d171s2);
    		        throw nvae_d171s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d171s0 =
    		        new NoViableAltException("", 171, 0, input, 1);

    		    DebugRecognitionException(nvae_d171s0);
    		    throw nvae_d171s0;
    		}
    		} finally { DebugExitDecision(171); }
    		// Example "Wed": 87 then 101 give case 2, and Match("Wed") consumes three characters.
    		switch (alt171)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1296:3: 'wed'
    		        {
    		        	DebugLocation(1296, 3);
    		        	// On "wednesday" this call stops after "wed" and leaves "nesday" in the
    		        	// input.
    		        	Match("wed"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1296:9: 'Wed'
    		        {
    		        	DebugLocation(1296, 9);
    		        	Match("Wed"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1296:15: 'WED'
    		        {
    		        	DebugLocation(1296, 15);
    		        	Match("WED"); 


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
    // $ANTLR end "WED"

    // $ANTLR start WEDNESDAY
    [GrammarRule("WEDNESDAY")]
    private void mWEDNESDAY()
    {
    	try
    	{
    		// 207 for WEDNESDAY.
    		int _type = 207;
    		int _channel = 0;
    		// DateReferenceGrammarEnUs.g:1299:10: ( 'wednesday' | 'Wednesday' | 'WEDNESDAY' )
    		int alt172 = 3;
    		try { DebugEnterDecision(172, false);
    		// Prediction is identical to WED's, so the two rules are told apart only by the
    		// literal Match checks.
    		int LA172_0 = input.LA(1);
    		if ((LA172_0 == 119))
    		{
    		    alt172 = 1;
    		}
    		else if ((LA172_0 == 87))
    		{
    		    // Capital W followed by anything other than 'e' or 'E' throws at state 2 below.
    		    int LA172_2 = input.LA(2);
    		    if ((LA172_2 == 101))
    		    {
    		        alt172 = 2;
    		    }
    		    else if ((LA172_2 == 69))
    		    {
    		        alt172 = 3;
    		    }
    		    else 
    		    {
    		        NoViableAltException nvae_d172s2 =
    		            new NoViableAltException("", 172, 2, input, 2);

    		        DebugRecognitionException(nvae_d172s2);
    		        throw nvae_d172s2;
    		    }
    		}
    		else 
    		{
    		    NoViableAltException nvae_d172s0 =
    		        new NoViableAltException("", 172, 0, input, 1);

    		    DebugRecognitionException(nvae_d172s0);
    		    throw nvae_d172s0;
    		}
    		} finally { DebugExitDecision(172); }
    		// Example "wednesday": LA(1) = 119, case 1, then Match checks all nine characters.
    		switch (alt172)
    		{
    		    case 1:
    		        DebugEnterAlt(1);
    		        // DateReferenceGrammarEnUs.g:1300:3: 'wednesday'
    		        {
    		        	DebugLocation(1300, 3);
    		        	// On the shorter input "wed" this call runs out of text after three
    		        	// characters and reports a mismatch.
    		        	Match("wednesday"); 


    		        }
    		        break;
    		    case 2:
    		        DebugEnterAlt(2);
    		        // DateReferenceGrammarEnUs.g:1300:15: 'Wednesday'
    		        {
    		        	DebugLocation(1300, 15);
    		        	Match("Wednesday"); 


    		        }
    		        break;
    		    case 3:
    		        DebugEnterAlt(3);
    		        // DateReferenceGrammarEnUs.g:1300:29: 'WEDNESDAY'
    		        {
    		        	DebugLocation(1300, 29);
    		        	Match("WEDNESDAY"); 


    		        }
    		        break;

    		}
    		// As in every rule here, the type and channel are written only once the whole word has
    		// been consumed.
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally
    	{
    	}
    }
    // $ANTLR end "WEDNESDAY"
    }
}
