/*
 * Lexer rule methods for a run of Spanish date and number words, from 'media' through 'octava',
 * which the partial lexer class uses to turn characters into typed tokens. Each method peeks at up
 * to three characters with input.LA to choose which spelling of its word to match. It then calls
 * Match for the chosen literal, and only after that writes its token type and the default channel
 * into the shared lexer state. Most words accept exactly the lowercase, capitalized and all-caps
 * spellings; the 'mie' and 'miercoles' rules add accented forms, giving six spellings each. Input
 * that fits no spelling ends the rule with an exception before the state is touched.
 */
namespace  Sytato.DataTypes.Date 
{

using System.CodeDom.Compiler;
using System.Text.RegularExpressions;
using Antlr.Runtime;


internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
	#region Grammar Rules

	// $ANTLR start "MEDIA"
	[GrammarRule("MEDIA")]
	private void mMEDIA() // throws RecognitionException [2]
	{
		// The finally block is empty, so an exception from prediction or from Match leaves the
		// rule with no cleanup and without setting state.type or state.channel.
		try
		{
			// _type holds the MEDIA token constant until the match succeeds. It is copied to
			// state.type only at the end, so a failed match never reports MEDIA.
			int _type = MEDIA;
			// Channel 0 is the runtime's default token channel, so the token is not routed to a
			// hidden channel.
			int _channel = 0;
			
			   // alt130 picks one of three spellings: 1 for 'media', 2 for 'Media', 3 for 'MEDIA'.
			   // Every branch below either assigns it or throws, so the starting value 3 is never
			   // what the switch reads.
			   int alt130 = 3;
			   	// LA(1) peeks at the next character without consuming it; nothing is consumed
			   	// until Match runs.
			   	int LA130_0 = input.LA(1);
			   	// A lowercase 'm' is enough to choose 'media'. The remaining characters are not
			   	// checked here but by Match, so 'mxdia' picks alternative 1 and then fails inside
			   	// Match at the 'x'.
			   	if ((LA130_0 == 'm'))
			   	{
			   	    alt130 = 1;
			   	}
			   	else if ((LA130_0 == 'M'))
			   	{
			   	    // After an uppercase 'M', only the second character separates 'Media' from
			   	    // 'MEDIA'. For example, 'MEdia' reads 'E' here and chooses 3, then fails in
			   	    // Match at 'd' because 'MEDIA' expects 'D'. Mixed-case forms are therefore not
			   	    // accepted.
			   	    int LA130_5 = input.LA(2);
			   	    if ((LA130_5 == 'e'))
			   	    {
			   	        alt130 = 2;
			   	    }
			   	    else if ((LA130_5 == 'E'))
			   	    {
			   	        alt130 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Any other second character, such as the 'x' in 'Mx', has no alternative.
			   	        // The last argument, 2, is the lookahead depth that failed, and 105 with
			   	        // state 2 identify the decision where prediction stopped.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 105, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    // A first character other than 'm' or 'M' means the rule was entered on input
			   	    // it cannot start with. The exception reports depth 1, and nothing has been
			   	    // consumed.
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 105, 0, input, 1);
			   	    throw nvae;
			   	}
			   	// Exactly one case runs, because alt130 is always 1, 2 or 3 at this point.
			   	switch (alt130) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1373:10: 'media'
			   	        {
			   	        	// Match consumes 'media' one character at a time and stops the rule
			   	        	// with a mismatch if any character differs, so the writes below happen
			   	        	// only for a whole literal.
			   	        	Match("media");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1374:10: 'Media'
			   	        {
			   	        	Match("Media");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1375:9: 'MEDIA'
			   	        {
			   	        	Match("MEDIA");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// These two writes happen only after a successful Match, so the token the lexer
			   	// builds from this rule carries MEDIA on channel 0.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}

	// $ANTLR start "MEDIADOS"
	[GrammarRule("MEDIADOS")]
	private void mMEDIADOS()
	{
		try
		{
			int _type = MEDIADOS;
			int _channel = 0;
			
			   // This is the same three-way case choice as the MEDIA rule. 'mediados' and 'media'
			   // share their first five letters, and this method only ever tries the eight-letter
			   // literal. So on input 'media ' it fails in Match at the space after 'media'.
			   int alt131 = 3;
			   	int LA131_0 = input.LA(1);
			   	if ((LA131_0 == 'm'))
			   	{
			   	    alt131 = 1;
			   	}
			   	else if ((LA131_0 == 'M'))
			   	{
			   	    // After 'M', the case of the second letter chooses between 'Mediados' and
			   	    // 'MEDIADOS'.
			   	    int LA131_5 = input.LA(2);
			   	    if ((LA131_5 == 'e'))
			   	    {
			   	        alt131 = 2;
			   	    }
			   	    else if ((LA131_5 == 'E'))
			   	    {
			   	        alt131 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Thrown with decision 106 and depth 2 when the letter after 'M' is
			   	        // neither 'e' nor 'E'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 106, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 106, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt131) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1378:10: 'mediados'
			   	        {
			   	        	Match("mediados");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1379:10: 'Mediados'
			   	        {
			   	        	Match("Mediados");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1380:9: 'MEDIADOS'
			   	        {
			   	        	// 'MEDIADOS' must be all capitals from here on; 'MEDIAdos' fails at
			   	        	// the first lowercase 'd'.
			   	        	Match("MEDIADOS");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// Set only after the match, so a failure anywhere above leaves state.type
			   	// unchanged by this rule.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}
	// $ANTLR end "MEDIADOS"

	// $ANTLR start "MEDIO"
	[GrammarRule("MEDIO")]
	private void mMEDIO()
	{
		try
		{
			int _type = MEDIO;
			int _channel = 0;
			
			   // alt132 encodes the spelling: 1 is lowercase, 2 is capitalized and 3 is all caps.
			   // 'medio' shares 'medi' with 'media' and 'mediados', but this rule decides only on
			   // case, never on which word follows.
			   int alt132 = 3;
			   	int LA132_0 = input.LA(1);
			   	if ((LA132_0 == 'm'))
			   	{
			   	    alt132 = 1;
			   	}
			   	else if ((LA132_0 == 'M'))
			   	{
			   	    // The lookahead stops at the second character; the 'dio' tail is left for
			   	    // Match.
			   	    int LA132_5 = input.LA(2);
			   	    if ((LA132_5 == 'e'))
			   	    {
			   	        alt132 = 2;
			   	    }
			   	    else if ((LA132_5 == 'E'))
			   	    {
			   	        alt132 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 107, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 107, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt132) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1383:10: 'medio'
			   	        {
			   	        	// On input 'media', alternative 1 is chosen and Match fails at the
			   	        	// final 'a', where 'o' is expected.
			   	        	Match("medio");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1384:10: 'Medio'
			   	        {
			   	        	Match("Medio");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1385:9: 'MEDIO'
			   	        {
			   	        	Match("MEDIO");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// Reached only once all five characters of the chosen spelling were consumed.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}

	// $ANTLR start "MENOS"
	[GrammarRule("MENOS")]
	private void mMENOS()
	{
		try
		{
			int _type = MENOS;
			int _channel = 0;
			
			   // There are three spellings of 'menos'. As in the other three-way rules, a
			   // lowercase first letter goes straight to alternative 1 without further lookahead.
			   int alt133 = 3;
			   	int LA133_0 = input.LA(1);
			   	if ((LA133_0 == 'm'))
			   	{
			   	    alt133 = 1;
			   	}
			   	else if ((LA133_0 == 'M'))
			   	{
			   	    // LA(2) is read only after an uppercase 'M'. If 'M' is the last character of
			   	    // the stream, LA(2) returns end-of-input, which is neither 'e' nor 'E', so the
			   	    // rule reaches the depth-2 exception below.
			   	    int LA133_5 = input.LA(2);
			   	    if ((LA133_5 == 'e'))
			   	    {
			   	        alt133 = 2;
			   	    }
			   	    else if ((LA133_5 == 'E'))
			   	    {
			   	        alt133 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 108, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 108, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt133) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1388:10: 'menos'
			   	        {
			   	        	// 'medio' reaching this case fails in Match at its third character,
			   	        	// 'd', where 'n' is expected.
			   	        	Match("menos");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1389:10: 'Menos'
			   	        {
			   	        	Match("Menos");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1390:9: 'MENOS'
			   	        {
			   	        	// 'MENOS' requires all five capitals; 'MENos' picks this case and
			   	        	// fails at the lowercase 'o'.
			   	        	Match("MENOS");
			   	        	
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

	// $ANTLR start "MIE"
	[GrammarRule("MIE")]
	private void mMIE()
	{
		try
		{
			int _type = MIE;
			int _channel = 0;
			
			  // alt134 distinguishes six spellings: 1 'mie', 2 'Mie', 3 'MIE', and 4 to 6 the same
			  // three with an accented e. Deciding needs three characters because the accent falls
			  // on the third letter.
			  int alt134 = 6;
			   	int LA134_0 = input.LA(1);
			   	if ((LA134_0 == 'm'))
			   	{
			   	    // After 'm', the second letter must be lowercase 'i'. An uppercase 'I' after a
			   	    // lowercase 'm' has no alternative and fails at depth 2.
			   	    int LA134_1 = input.LA(2);
			   	    if ((LA134_1 == 'i'))
			   	    {
			   	        int LA134_3 = input.LA(3);
			   	        if ((LA134_3 == 'e'))
			   	        {
			   	            alt134 = 1;
			   	        }
			   	        else if ((LA134_3 == '\u00E9'))
			   	        {
			   	            alt134 = 4;
			   	        }
			   	        else 
			   	        {
			   	            // Any other third letter, for instance the 'l' of 'mil', fails here
			   	            // with depth 3. This is how input meant for another rule is refused by
			   	            // this one before anything is consumed.
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 109, 3, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 109, 1, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else if ((LA134_0 == 'M'))
			   	{
			   	    // Under an uppercase 'M', the second letter splits the capitalized forms ('i')
			   	    // from the all-caps forms ('I').
			   	    int LA134_5 = input.LA(2);
			   	    if ((LA134_5 == 'i'))
			   	    {
			   	        int LA134_7 = input.LA(3);
			   	        if ((LA134_7 == 'e'))
			   	        {
			   	            alt134 = 2;
			   	        }
			   	        else if ((LA134_7 == '\u00E9'))
			   	        {
			   	            alt134 = 5;
			   	        }
			   	        else 
			   	        {
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 109, 4, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else if ((LA134_5 == 'I'))
			   	    {
			   	        int LA134_9 = input.LA(3);
			   	        if ((LA134_9 == 'E'))
			   	        {
			   	            alt134 = 3;
			   	        }
			   	        else if ((LA134_9 == '\u00C9'))
			   	        {
			   	            alt134 = 6;
			   	        }
			   	        else 
			   	        {
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 109, 5, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 109, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    // Depth-1 failure: the rule was called on a character other than 'm' or 'M'.
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 109, 0, input, 1);
			   	    throw nvae;
			   	}
			   	// All three letters have already been checked by this point, so every Match below
			   	// succeeds on its literal, which is exactly three characters long.
			   	switch (alt134) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1393:10: 'mie'
			   	        {
			   	        	Match("mie");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1394:10: 'Mie'
			   	        {
			   	        	Match("Mie");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1395:9: 'MIE'
			   	        {
			   	        	Match("MIE");
			   	        	
			   	        }
			   	        break;
			   	    case 4 :
			   	        // DateReferenceGrammarEs.g:1396:9: 'mié'
			   	        {
			   	        	Match("mié");
			   	        	
			   	        }
			   	        break;
			   	    case 5 :
			   	        // DateReferenceGrammarEs.g:1397:10: 'Mié'
			   	        {
			   	        	Match("Mié");
			   	        	
			   	        }
			   	        break;
			   	    case 6 :
			   	        // DateReferenceGrammarEs.g:1398:7: 'MIÉ'
			   	        {
			   	        	Match("MIÉ");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// Only three characters are consumed, so on input 'miércoles' this rule stops
			   	// after 'mié' and leaves 'rcoles' in the stream.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}

	// $ANTLR start "MIERCOLES"
	[GrammarRule("MIERCOLES")]
	private void mMIERCOLES()
	{
		try
		{
			int _type = MIERCOLES;
			int _channel = 0;
			
			  // This is the same six-way prediction as the 'mie' rule, on the same first three
			  // characters, because 'miercoles' begins with 'mie'. Only the literals in the switch
			  // differ.
			  int alt135 = 6;
			   	int LA135_0 = input.LA(1);
			   	if ((LA135_0 == 'm'))
			   	{
			   	    int LA135_1 = input.LA(2);
			   	    if ((LA135_1 == 'i'))
			   	    {
			   	        int LA135_3 = input.LA(3);
			   	        if ((LA135_3 == 'e'))
			   	        {
			   	            alt135 = 1;
			   	        }
			   	        else if ((LA135_3 == '\u00E9'))
			   	        {
			   	            alt135 = 4;
			   	        }
			   	        else 
			   	        {
			   	            // Decision 110 reports failures here, at depth 3, when the third
			   	            // character is neither a plain nor an accented lowercase e.
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 110, 3, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 110, 1, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else if ((LA135_0 == 'M'))
			   	{
			   	    int LA135_5 = input.LA(2);
			   	    if ((LA135_5 == 'i'))
			   	    {
			   	        int LA135_7 = input.LA(3);
			   	        if ((LA135_7 == 'e'))
			   	        {
			   	            alt135 = 2;
			   	        }
			   	        else if ((LA135_7 == '\u00E9'))
			   	        {
			   	            alt135 = 5;
			   	        }
			   	        else 
			   	        {
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 110, 4, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else if ((LA135_5 == 'I'))
			   	    {
			   	        int LA135_9 = input.LA(3);
			   	        if ((LA135_9 == 'E'))
			   	        {
			   	            alt135 = 3;
			   	        }
			   	        else if ((LA135_9 == '\u00C9'))
			   	        {
			   	            alt135 = 6;
			   	        }
			   	        else 
			   	        {
			   	            NoViableAltException nvae =
			   	             new NoViableAltException("", 110, 5, input, 3);
			   	            throw nvae;
			   	        }
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 110, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 110, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt135) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1401:10: 'miercoles'
			   	        {
			   	        	// Prediction covers only the first three of nine characters.
			   	        	// 'miercolas' passes the lookahead and then fails in Match at the 'a',
			   	        	// where 'e' is expected.
			   	        	Match("miercoles");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1402:10: 'Miercoles'
			   	        {
			   	        	Match("Miercoles");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1403:9: 'MIERCOLES'
			   	        {
			   	        	Match("MIERCOLES");
			   	        	
			   	        }
			   	        break;
			   	    case 4 :
			   	        // DateReferenceGrammarEs.g:1404:9: 'miércoles'
			   	        {
			   	        	// 'miércoles' and 'miercoles' have the same length and differ only in
			   	        	// the third character, which is why three characters of lookahead are
			   	        	// enough to pick the literal.
			   	        	Match("miércoles");
			   	        	
			   	        }
			   	        break;
			   	    case 5 :
			   	        // DateReferenceGrammarEs.g:1405:10: 'Miércoles'
			   	        {
			   	        	Match("Miércoles");
			   	        	
			   	        }
			   	        break;
			   	    case 6 :
			   	        // DateReferenceGrammarEs.g:1406:7: 'MIÉRCOLES'
			   	        {
			   	        	Match("MIÉRCOLES");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// Reached only when the full nine-character literal matched.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}

	// $ANTLR start "MIL"
	[GrammarRule("MIL")]
	private void mMIL()
	{
		try
		{
			int _type = MIL;
			int _channel = 0;
			
			   // There are three case forms of 'mil'. Here the second character tested is 'i' or
			   // 'I', since that is the word's second letter.
			   int alt136 = 3;
			   	int LA136_0 = input.LA(1);
			   	if ((LA136_0 == 'm'))
			   	{
			   	    alt136 = 1;
			   	}
			   	else if ((LA136_0 == 'M'))
			   	{
			   	    int LA136_5 = input.LA(2);
			   	    if ((LA136_5 == 'i'))
			   	    {
			   	        alt136 = 2;
			   	    }
			   	    else if ((LA136_5 == 'I'))
			   	    {
			   	        alt136 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Decision 111, depth 2: 'M' followed by something other than 'i' or 'I'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 111, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 111, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt136) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1411:10: 'mil'
			   	        {
			   	        	// Only three characters are matched, so on input 'milenio' this rule
			   	        	// consumes 'mil' and leaves 'enio'.
			   	        	Match("mil");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1412:10: 'Mil'
			   	        {
			   	        	Match("Mil");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1413:9: 'MIL'
			   	        {
			   	        	Match("MIL");
			   	        	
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

	// $ANTLR start "MILENIO"
	[GrammarRule("MILENIO")]
	private void mMILENIO()
	{
		try
		{
			int _type = MILENIO;
			int _channel = 0;
			
			  // Prediction does not look past the second letter, so it cannot tell 'milenio' from
			  // 'mil' or 'milenios'. It only fixes the case pattern and leaves the word itself to
			  // Match.
			  int alt137 = 3;
			   	int LA137_0 = input.LA(1);
			   	if ((LA137_0 == 'm'))
			   	{
			   	    alt137 = 1;
			   	}
			   	else if ((LA137_0 == 'M'))
			   	{
			   	    int LA137_5 = input.LA(2);
			   	    if ((LA137_5 == 'i'))
			   	    {
			   	        alt137 = 2;
			   	    }
			   	    else if ((LA137_5 == 'I'))
			   	    {
			   	        alt137 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Depth-2 failure when the letter after 'M' is neither 'i' nor 'I'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 112, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 112, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt137) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1416:10: 'milenio'
			   	        {
			   	        	// On input 'milenios' this consumes seven characters and stops before
			   	        	// the trailing 's'.
			   	        	Match("milenio");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1417:10: 'Milenio'
			   	        {
			   	        	Match("Milenio");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1418:9: 'MILENIO'
			   	        {
			   	        	Match("MILENIO");
			   	        	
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

	// $ANTLR start "MILENIOS"
	[GrammarRule("MILENIOS")]
	private void mMILENIOS()
	{
		try
		{
			int _type = MILENIOS;
			int _channel = 0;
			
			  // There are three spellings of 'milenios'. The only difference from the 'milenio'
			  // rule is the longer literal and the decision number 113 in its exceptions.
			  int alt138 = 3;
			   	int LA138_0 = input.LA(1);
			   	if ((LA138_0 == 'm'))
			   	{
			   	    alt138 = 1;
			   	}
			   	else if ((LA138_0 == 'M'))
			   	{
			   	    int LA138_5 = input.LA(2);
			   	    if ((LA138_5 == 'i'))
			   	    {
			   	        alt138 = 2;
			   	    }
			   	    else if ((LA138_5 == 'I'))
			   	    {
			   	        alt138 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 113, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 113, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt138) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1422:10: 'milenios'
			   	        {
			   	        	// Input 'milenio' followed by a space picks this case and fails in
			   	        	// Match at the space, where 's' is expected.
			   	        	Match("milenios");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1423:10: 'Milenios'
			   	        {
			   	        	Match("Milenios");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1424:9: 'MILENIOS'
			   	        {
			   	        	Match("MILENIOS");
			   	        	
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

	// $ANTLR start "MITAD"
	[GrammarRule("MITAD")]
	private void mMITAD()
	{
		try
		{
			int _type = MITAD;
			int _channel = 0;
			
			  // Case prediction for 'mitad' is keyed on 'm', then, after an uppercase 'M', on the
			  // case of the 'i'.
			  int alt139 = 3;
			   	int LA139_0 = input.LA(1);
			   	if ((LA139_0 == 'm'))
			   	{
			   	    alt139 = 1;
			   	}
			   	else if ((LA139_0 == 'M'))
			   	{
			   	    int LA139_5 = input.LA(2);
			   	    if ((LA139_5 == 'i'))
			   	    {
			   	        alt139 = 2;
			   	    }
			   	    else if ((LA139_5 == 'I'))
			   	    {
			   	        alt139 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Decision 114, depth 2: for example, 'Mu' has no alternative in this
			   	        // rule.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 114, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 114, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt139) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1428:10: 'mitad'
			   	        {
			   	        	Match("mitad");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1429:10: 'Mitad'
			   	        {
			   	        	Match("Mitad");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1430:9: 'MITAD'
			   	        {
			   	        	// 'MItad' chooses this case from its capital 'I' and then fails at the
			   	        	// lowercase 't'.
			   	        	Match("MITAD");
			   	        	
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

	// $ANTLR start "MO"
	[GrammarRule("MO")]
	private void mMO()
	{
		try
		{
			int _type = MO;
			int _channel = 0;
			
			  // For the two-letter word 'mo', the capitalized and all-caps forms are fully
			  // predicted, since the second letter is read. Only the lowercase form still relies
			  // on Match for its 'o'.
			  int alt140 = 3;
			   	int LA140_0 = input.LA(1);
			   	if ((LA140_0 == 'm'))
			   	{
			   	    alt140 = 1;
			   	}
			   	else if ((LA140_0 == 'M'))
			   	{
			   	    int LA140_5 = input.LA(2);
			   	    if ((LA140_5 == 'o'))
			   	    {
			   	        alt140 = 2;
			   	    }
			   	    else if ((LA140_5 == 'O'))
			   	    {
			   	        alt140 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 115, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 115, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt140) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1434:10: 'mo'
			   	        {
			   	        	// On 'mu', alternative 1 is chosen from the 'm' alone, and Match fails
			   	        	// at the 'u'.
			   	        	Match("mo");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1435:10: 'Mo'
			   	        {
			   	        	Match("Mo");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1436:9: 'MO'
			   	        {
			   	        	Match("MO");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// No check follows the two characters, so on input such as 'mortal' this rule
			   	// still ends after 'mo'.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}

	// $ANTLR start "MUY"
	[GrammarRule("MUY")]
	private void mMUY()
	{
		try
		{
			int _type = MUY;
			int _channel = 0;
			
			  // Spellings of 'muy'; the uppercase path reads 'u' or 'U' as its second character.
			  int alt141 = 3;
			   	int LA141_0 = input.LA(1);
			   	if ((LA141_0 == 'm'))
			   	{
			   	    alt141 = 1;
			   	}
			   	else if ((LA141_0 == 'M'))
			   	{
			   	    int LA141_5 = input.LA(2);
			   	    if ((LA141_5 == 'u'))
			   	    {
			   	        alt141 = 2;
			   	    }
			   	    else if ((LA141_5 == 'U'))
			   	    {
			   	        alt141 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Decision 116, depth 2: 'M' followed by anything but 'u' or 'U'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 116, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 116, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt141) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1440:10: 'muy'
			   	        {
			   	        	Match("muy");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1441:10: 'Muy'
			   	        {
			   	        	Match("Muy");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1442:9: 'MUY'
			   	        {
			   	        	// 'MUy' picks this case and fails in Match at the lowercase 'y'.
			   	        	Match("MUY");
			   	        	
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

	// $ANTLR start "NA"
	[GrammarRule("NA")]
	private void mNA()
	{
		try
		{
			int _type = NA;
			int _channel = 0;
			
			  // The same scheme is keyed on 'n' and 'N' instead of 'm'; the second letter decides
			  // between 'Na' and 'NA'.
			  int alt142 = 3;
			   	int LA142_0 = input.LA(1);
			   	if ((LA142_0 == 'n'))
			   	{
			   	    alt142 = 1;
			   	}
			   	else if ((LA142_0 == 'N'))
			   	{
			   	    int LA142_5 = input.LA(2);
			   	    if ((LA142_5 == 'a'))
			   	    {
			   	        alt142 = 2;
			   	    }
			   	    else if ((LA142_5 == 'A'))
			   	    {
			   	        alt142 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 117, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    // A first character other than 'n' or 'N' reaches this depth-1 failure before
			   	    // anything is consumed.
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 117, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt142) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1446:10: 'na'
			   	        {
			   	        	// Only two characters are matched, so 'nada' would yield 'na' here
			   	        	// with 'da' left over.
			   	        	Match("na");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1447:10: 'Na'
			   	        {
			   	        	Match("Na");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1448:9: 'NA'
			   	        {
			   	        	Match("NA");
			   	        	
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

	// $ANTLR start "NO"
	[GrammarRule("NO")]
	private void mNO()
	{
		try
		{
			int _type = NO;
			int _channel = 0;
			
			  // There are three spellings of 'no'. Several other 'no…' words share this start, but
			  // this rule matches only its two letters.
			  int alt143 = 3;
			   	int LA143_0 = input.LA(1);
			   	if ((LA143_0 == 'n'))
			   	{
			   	    alt143 = 1;
			   	}
			   	else if ((LA143_0 == 'N'))
			   	{
			   	    int LA143_5 = input.LA(2);
			   	    if ((LA143_5 == 'o'))
			   	    {
			   	        alt143 = 2;
			   	    }
			   	    else if ((LA143_5 == 'O'))
			   	    {
			   	        alt143 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Decision 118, depth 2: 'N' followed by anything but 'o' or 'O'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 118, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 118, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt143) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1452:10: 'no'
			   	        {
			   	        	Match("no");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1453:10: 'No'
			   	        {
			   	        	Match("No");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1454:9: 'NO'
			   	        {
			   	        	Match("NO");
			   	        	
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

	// $ANTLR start "NOV"
	[GrammarRule("NOV")]
	private void mNOV()
	{
		try
		{
			int _type = NOV;
			int _channel = 0;
			
			  // Prediction for 'nov' reads the same two characters as the 'no' rule, 'n' or 'N'
			  // and then 'o' or 'O'. The two rules therefore choose their alternative identically
			  // and differ only in the literal they match.
			  int alt144 = 3;
			   	int LA144_0 = input.LA(1);
			   	if ((LA144_0 == 'n'))
			   	{
			   	    alt144 = 1;
			   	}
			   	else if ((LA144_0 == 'N'))
			   	{
			   	    int LA144_5 = input.LA(2);
			   	    if ((LA144_5 == 'o'))
			   	    {
			   	        alt144 = 2;
			   	    }
			   	    else if ((LA144_5 == 'O'))
			   	    {
			   	        alt144 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 119, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 119, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt144) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1458:10: 'nov'
			   	        {
			   	        	// Three characters are consumed, so 'noviembre' would leave 'iembre'
			   	        	// after this rule.
			   	        	Match("nov");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1459:10: 'Nov'
			   	        {
			   	        	Match("Nov");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1460:9: 'NOV'
			   	        {
			   	        	Match("NOV");
			   	        	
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

	// $ANTLR start "NOVENA"
	[GrammarRule("NOVENA")]
	private void mNOVENA()
	{
		try
		{
			int _type = NOVENA;
			int _channel = 0;
			
			  // There are three spellings of 'novena'. Its lookahead is the same as the 'nov'
			  // rule's, so the sixth letter, which separates 'novena' from 'noveno', is checked
			  // only by Match.
			  int alt145 = 3;
			   	int LA145_0 = input.LA(1);
			   	if ((LA145_0 == 'n'))
			   	{
			   	    alt145 = 1;
			   	}
			   	else if ((LA145_0 == 'N'))
			   	{
			   	    int LA145_5 = input.LA(2);
			   	    if ((LA145_5 == 'o'))
			   	    {
			   	        alt145 = 2;
			   	    }
			   	    else if ((LA145_5 == 'O'))
			   	    {
			   	        alt145 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 120, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 120, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt145) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1464:10: 'novena'
			   	        {
			   	        	// Input 'noveno' chooses this case and fails at the last character,
			   	        	// where 'a' is expected and 'o' is found.
			   	        	Match("novena");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1465:10: 'Novena'
			   	        {
			   	        	Match("Novena");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1466:9: 'NOVENA'
			   	        {
			   	        	Match("NOVENA");
			   	        	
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

	// $ANTLR start "NOVENO"
	[GrammarRule("NOVENO")]
	private void mNOVENO()
	{
		try
		{
			int _type = NOVENO;
			int _channel = 0;
			
			  // This mirrors the 'novena' rule with a final 'o'; decision 121 identifies its
			  // exceptions.
			  int alt146 = 3;
			   	int LA146_0 = input.LA(1);
			   	if ((LA146_0 == 'n'))
			   	{
			   	    alt146 = 1;
			   	}
			   	else if ((LA146_0 == 'N'))
			   	{
			   	    int LA146_5 = input.LA(2);
			   	    if ((LA146_5 == 'o'))
			   	    {
			   	        alt146 = 2;
			   	    }
			   	    else if ((LA146_5 == 'O'))
			   	    {
			   	        alt146 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 121, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 121, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt146) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1470:10: 'noveno'
			   	        {
			   	        	Match("noveno");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1471:10: 'Noveno'
			   	        {
			   	        	Match("Noveno");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1472:9: 'NOVENO'
			   	        {
			   	        	// All six letters must be capitals; 'NOVENo' fails at its last
			   	        	// character.
			   	        	Match("NOVENO");
			   	        	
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
	// $ANTLR end "NOVENO"

	// $ANTLR start "NOVENTA"
	[GrammarRule("NOVENTA")]
	private void mNOVENTA()
	{
		try
		{
			int _type = NOVENTA;
			int _channel = 0;
			
			  // The case choice for 'noventa' again rests on the first two letters only.
			  int alt147 = 3;
			   	int LA147_0 = input.LA(1);
			   	if ((LA147_0 == 'n'))
			   	{
			   	    alt147 = 1;
			   	}
			   	else if ((LA147_0 == 'N'))
			   	{
			   	    int LA147_5 = input.LA(2);
			   	    if ((LA147_5 == 'o'))
			   	    {
			   	        alt147 = 2;
			   	    }
			   	    else if ((LA147_5 == 'O'))
			   	    {
			   	        alt147 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 122, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 122, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt147) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1476:10: 'noventa'
			   	        {
			   	        	// On 'noventava' this matches the first seven characters and stops,
			   	        	// leaving 'va'.
			   	        	Match("noventa");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1477:10: 'Noventa'
			   	        {
			   	        	Match("Noventa");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1478:9: 'NOVENTA'
			   	        {
			   	        	Match("NOVENTA");
			   	        	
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

	// $ANTLR start "NOVENTAVA"
	[GrammarRule("NOVENTAVA")]
	private void mNOVENTAVA()
	{
		try
		{
			int _type = NOVENTAVA;
			int _channel = 0;
			
			  // There are three spellings of 'noventava', which is nine letters long; everything
			  // after the second letter is left to Match.
			  int alt148 = 3;
			   	int LA148_0 = input.LA(1);
			   	if ((LA148_0 == 'n'))
			   	{
			   	    alt148 = 1;
			   	}
			   	else if ((LA148_0 == 'N'))
			   	{
			   	    int LA148_5 = input.LA(2);
			   	    if ((LA148_5 == 'o'))
			   	    {
			   	        alt148 = 2;
			   	    }
			   	    else if ((LA148_5 == 'O'))
			   	    {
			   	        alt148 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 123, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 123, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt148) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1482:10: 'noventava'
			   	        {
			   	        	// 'noventavo' shares the first eight letters and fails here on the
			   	        	// final 'o'.
			   	        	Match("noventava");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1483:10: 'Noventava'
			   	        {
			   	        	Match("Noventava");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1484:9: 'NOVENTAVA'
			   	        {
			   	        	Match("NOVENTAVA");
			   	        	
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

	// $ANTLR start "NOVENTAVO"
	[GrammarRule("NOVENTAVO")]
	private void mNOVENTAVO()
	{
		try
		{
			int _type = NOVENTAVO;
			int _channel = 0;
			
			  // This uses the same prediction as the 'noventava' rule, under decision 124; only
			  // the final vowel of the literal differs.
			  int alt149 = 3;
			   	int LA149_0 = input.LA(1);
			   	if ((LA149_0 == 'n'))
			   	{
			   	    alt149 = 1;
			   	}
			   	else if ((LA149_0 == 'N'))
			   	{
			   	    int LA149_5 = input.LA(2);
			   	    if ((LA149_5 == 'o'))
			   	    {
			   	        alt149 = 2;
			   	    }
			   	    else if ((LA149_5 == 'O'))
			   	    {
			   	        alt149 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Depth-2 failure: the character after 'N' is neither 'o' nor 'O'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 124, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 124, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt149) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1488:10: 'noventavo'
			   	        {
			   	        	Match("noventavo");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1489:10: 'Noventavo'
			   	        {
			   	        	Match("Noventavo");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1490:9: 'NOVENTAVO'
			   	        {
			   	        	Match("NOVENTAVO");
			   	        	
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

	// $ANTLR start "NOVIEMBRE"
	[GrammarRule("NOVIEMBRE")]
	private void mNOVIEMBRE()
	{
		try
		{
			int _type = NOVIEMBRE;
			int _channel = 0;
			
			  // Spellings of 'noviembre'. Its prefix 'nov' is the whole of the 'nov' rule's word,
			  // and here Match fails on 'nov' unless the character after 'v' is 'i'.
			  int alt150 = 3;
			   	int LA150_0 = input.LA(1);
			   	if ((LA150_0 == 'n'))
			   	{
			   	    alt150 = 1;
			   	}
			   	else if ((LA150_0 == 'N'))
			   	{
			   	    int LA150_5 = input.LA(2);
			   	    if ((LA150_5 == 'o'))
			   	    {
			   	        alt150 = 2;
			   	    }
			   	    else if ((LA150_5 == 'O'))
			   	    {
			   	        alt150 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 125, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 125, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt150) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1494:10: 'noviembre'
			   	        {
			   	        	Match("noviembre");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1495:10: 'Noviembre'
			   	        {
			   	        	Match("Noviembre");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1496:9: 'NOVIEMBRE'
			   	        {
			   	        	// 'NOVIEMBRE' needs all nine capitals; any lowercase letter after the
			   	        	// first two fails in Match.
			   	        	Match("NOVIEMBRE");
			   	        	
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

	// $ANTLR start "NUEVE"
	[GrammarRule("NUEVE")]
	private void mNUEVE()
	{
		try
		{
			int _type = NUEVE;
			int _channel = 0;
			
			  // There are three spellings of 'nueve'. After 'N' the second letter is 'u' or 'U',
			  // unlike the 'no…' rules, which look for 'o'.
			  int alt151 = 3;
			   	int LA151_0 = input.LA(1);
			   	if ((LA151_0 == 'n'))
			   	{
			   	    alt151 = 1;
			   	}
			   	else if ((LA151_0 == 'N'))
			   	{
			   	    int LA151_5 = input.LA(2);
			   	    if ((LA151_5 == 'u'))
			   	    {
			   	        alt151 = 2;
			   	    }
			   	    else if ((LA151_5 == 'U'))
			   	    {
			   	        alt151 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // 'No' reaching this rule fails here, with decision 126 and depth 2,
			   	        // because 'o' cannot follow 'N' in 'nueve'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 126, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 126, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt151) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1500:10: 'nueve'
			   	        {
			   	        	Match("nueve");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1501:10: 'Nueve'
			   	        {
			   	        	Match("Nueve");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1502:9: 'NUEVE'
			   	        {
			   	        	Match("NUEVE");
			   	        	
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

	// $ANTLR start "OCHENTA"
	[GrammarRule("OCHENTA")]
	private void mOCHENTA()
	{
		try
		{
			int _type = OCHENTA;
			int _channel = 0;
			
			  // Rules from here on start with 'o' or 'O' and read 'c' or 'C' as the second
			  // character.
			  int alt152 = 3;
			   	int LA152_0 = input.LA(1);
			   	if ((LA152_0 == 'o'))
			   	{
			   	    alt152 = 1;
			   	}
			   	else if ((LA152_0 == 'O'))
			   	{
			   	    int LA152_5 = input.LA(2);
			   	    if ((LA152_5 == 'c'))
			   	    {
			   	        alt152 = 2;
			   	    }
			   	    else if ((LA152_5 == 'C'))
			   	    {
			   	        alt152 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 127, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 127, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt152) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1506:10: 'ochenta'
			   	        {
			   	        	// On 'ochentava' this stops after seven characters, with 'va' left
			   	        	// unread.
			   	        	Match("ochenta");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1507:10: 'Ochenta'
			   	        {
			   	        	Match("Ochenta");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1508:9: 'OCHENTA'
			   	        {
			   	        	Match("OCHENTA");
			   	        	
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

	// $ANTLR start "OCHENTAVA"
	[GrammarRule("OCHENTAVA")]
	private void mOCHENTAVA()
	{
		try
		{
			int _type = OCHENTAVA;
			int _channel = 0;
			
			  // There are three spellings of 'ochentava', predicted from its first two characters.
			  int alt153 = 3;
			   	int LA153_0 = input.LA(1);
			   	if ((LA153_0 == 'o'))
			   	{
			   	    alt153 = 1;
			   	}
			   	else if ((LA153_0 == 'O'))
			   	{
			   	    int LA153_5 = input.LA(2);
			   	    if ((LA153_5 == 'c'))
			   	    {
			   	        alt153 = 2;
			   	    }
			   	    else if ((LA153_5 == 'C'))
			   	    {
			   	        alt153 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 128, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 128, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt153) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1512:10: 'ochentava'
			   	        {
			   	        	Match("ochentava");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1513:10: 'Ochentava'
			   	        {
			   	        	Match("Ochentava");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1514:9: 'OCHENTAVA'
			   	        {
			   	        	// 'OCHENTAVa' is chosen as all caps and fails only at its last
			   	        	// character.
			   	        	Match("OCHENTAVA");
			   	        	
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

	// $ANTLR start "OCHENTAVO"
	[GrammarRule("OCHENTAVO")]
	private void mOCHENTAVO()
	{
		try
		{
			int _type = OCHENTAVO;
			int _channel = 0;
			
			  // This uses the same two-character prediction as the 'ochentava' rule, under
			  // decision 129.
			  int alt154 = 3;
			   	int LA154_0 = input.LA(1);
			   	if ((LA154_0 == 'o'))
			   	{
			   	    alt154 = 1;
			   	}
			   	else if ((LA154_0 == 'O'))
			   	{
			   	    int LA154_5 = input.LA(2);
			   	    if ((LA154_5 == 'c'))
			   	    {
			   	        alt154 = 2;
			   	    }
			   	    else if ((LA154_5 == 'C'))
			   	    {
			   	        alt154 = 3;
			   	    }
			   	    else 
			   	    {
			   	        // Decision 129, depth 2: 'O' followed by anything but 'c' or 'C'.
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 129, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 129, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt154) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1518:10: 'ochentavo'
			   	        {
			   	        	// 'ochentava' shares eight letters with this literal and fails at the
			   	        	// last one.
			   	        	Match("ochentavo");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1519:10: 'Ochentavo'
			   	        {
			   	        	Match("Ochentavo");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1520:9: 'OCHENTAVO'
			   	        {
			   	        	Match("OCHENTAVO");
			   	        	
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

	// $ANTLR start "OCHO"
	[GrammarRule("OCHO")]
	private void mOCHO()
	{
		try
		{
			int _type = OCHO;
			int _channel = 0;
			
			  // Spellings of 'ocho'; 'ochenta' shares 'och' and is refused in Match at the 'e'.
			  int alt155 = 3;
			   	int LA155_0 = input.LA(1);
			   	if ((LA155_0 == 'o'))
			   	{
			   	    alt155 = 1;
			   	}
			   	else if ((LA155_0 == 'O'))
			   	{
			   	    int LA155_5 = input.LA(2);
			   	    if ((LA155_5 == 'c'))
			   	    {
			   	        alt155 = 2;
			   	    }
			   	    else if ((LA155_5 == 'C'))
			   	    {
			   	        alt155 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 130, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 130, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt155) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1524:10: 'ocho'
			   	        {
			   	        	// Four characters are consumed, so 'ochos' would leave the 's' for the
			   	        	// next token.
			   	        	Match("ocho");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1525:10: 'Ocho'
			   	        {
			   	        	Match("Ocho");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1526:9: 'OCHO'
			   	        {
			   	        	Match("OCHO");
			   	        	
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

	// $ANTLR start "OCT"
	[GrammarRule("OCT")]
	private void mOCT()
	{
		try
		{
			int _type = OCT;
			int _channel = 0;
			
			  // 'oct' is predicted the same way as the other 'oc' words; the third letter 't'
			  // separates it from 'ocho' and the 'ochenta' words only inside Match.
			  int alt156 = 3;
			   	int LA156_0 = input.LA(1);
			   	if ((LA156_0 == 'o'))
			   	{
			   	    alt156 = 1;
			   	}
			   	else if ((LA156_0 == 'O'))
			   	{
			   	    int LA156_5 = input.LA(2);
			   	    if ((LA156_5 == 'c'))
			   	    {
			   	        alt156 = 2;
			   	    }
			   	    else if ((LA156_5 == 'C'))
			   	    {
			   	        alt156 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 131, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 131, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt156) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1530:10: 'oct'
			   	        {
			   	        	// Three characters are consumed, so 'octava' leaves 'ava' after this
			   	        	// rule.
			   	        	Match("oct");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1531:10: 'Oct'
			   	        {
			   	        	Match("Oct");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1532:9: 'OCT'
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

	// $ANTLR start "OCTAVA"
	[GrammarRule("OCTAVA")]
	private void mOCTAVA()
	{
		try
		{
			int _type = OCTAVA;
			int _channel = 0;
			
			  // There are three spellings of 'octava'; decision 132 marks its exceptions.
			  int alt157 = 3;
			   	int LA157_0 = input.LA(1);
			   	if ((LA157_0 == 'o'))
			   	{
			   	    alt157 = 1;
			   	}
			   	else if ((LA157_0 == 'O'))
			   	{
			   	    int LA157_5 = input.LA(2);
			   	    if ((LA157_5 == 'c'))
			   	    {
			   	        alt157 = 2;
			   	    }
			   	    else if ((LA157_5 == 'C'))
			   	    {
			   	        alt157 = 3;
			   	    }
			   	    else 
			   	    {
			   	        NoViableAltException nvae =
			   	         new NoViableAltException("", 132, 2, input, 2);
			   	        throw nvae;
			   	    }
			   	}
			   	else 
			   	{
			   	    NoViableAltException nvae =
			   	     new NoViableAltException("", 132, 0, input, 1);
			   	    throw nvae;
			   	}
			   	switch (alt157) 
			   	{
			   	    case 1 :
			   	        // DateReferenceGrammarEs.g:1536:10: 'octava'
			   	        {
			   	        	// 'octavo' would fail here at the final 'o', where 'a' is expected.
			   	        	Match("octava");
			   	        	
			   	        }
			   	        break;
			   	    case 2 :
			   	        // DateReferenceGrammarEs.g:1537:10: 'Octava'
			   	        {
			   	        	Match("Octava");
			   	        	
			   	        }
			   	        break;
			   	    case 3 :
			   	        // DateReferenceGrammarEs.g:1538:9: 'OCTAVA'
			   	        {
			   	        	Match("OCTAVA");
			   	        	
			   	        }
			   	        break;
			   	
			   	}

			   	// As in the other rules here, the type and channel are written only after the
			   	// literal has matched.
			   	state.type = _type;
			   	state.channel = _channel;
			
		}
		finally 
		{
		}
	}
	#endregion Grammar Rules
}
}
