namespace Sytato.DataTypes.Date {
    using System;
    using System.CodeDom.Compiler;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("ANTLR", "3.5.0.1")]
    [System.CLSCompliant(false)]
    internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {
        private DFA179 dfa179;
        private DFA181 dfa181;

        public override int CatchAllToken {
            get {
                return 24;
            }
        }

        public DateReferenceGrammarEnUsLexer(ICharStream input)
            : this(input, new RecognizerSharedState()) {
        }

        public DateReferenceGrammarEnUsLexer(ICharStream input, RecognizerSharedState state)
            : base(input, state) {
        }

        /**LetterA - A/a character in case insensitive.
          Matches: A|a
        */
        [GrammarRule("LETTER_A")]
        private void mLETTER_A() {
            try {
                {
                int _type = LETTER_A;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'A' || input.LA(1) == 'a') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterB - B/b character in case insensitive.
          Matches: B|b
        */
        [GrammarRule("LETTER_B")]
        private void mLETTER_B() {
            try {
                {
                int _type = LETTER_B;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'B' || input.LA(1) == 'b') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterC - C/c character in case insensitive.
          Matches: C|c
        */
        [GrammarRule("LETTER_C")]
        private void mLETTER_C() {
            try {
                {
                int _type = LETTER_C;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'C' || input.LA(1) == 'c') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterD - D/d character in case insensitive.
          Matches: D|d
        */
        [GrammarRule("LETTER_D")]
        private void mLETTER_D() {
            try {
                {
                int _type = LETTER_D;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'D' || input.LA(1) == 'd') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterE - E/e character in case insensitive.
          Matches: E|e
        */
        [GrammarRule("LETTER_E")]
        private void mLETTER_E() {
            try {
                {
                int _type = LETTER_E;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'E' || input.LA(1) == 'e') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterF - F/f character in case insensitive.
          Matches: F|f
        */
        [GrammarRule("LETTER_F")]
        private void mLETTER_F() {
            try {
                {
                int _type = LETTER_F;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'F' || input.LA(1) == 'f') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterH - H/h character in case insensitive.
          Matches: H|h
        */
        [GrammarRule("LETTER_H")]
        private void mLETTER_H() {
            try {
                {
                int _type = LETTER_H;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'H' || input.LA(1) == 'h') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterI - I/i character in case insensitive.
          Matches: I|i
        */
        [GrammarRule("LETTER_I")]
        private void mLETTER_I() {
            try {
                {
                int _type = LETTER_I;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'I' || input.LA(1) == 'i') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterK - K/k character in case insensitive.
          Matches: K|k
        */
        [GrammarRule("LETTER_K")]
        private void mLETTER_K() {
            try {
                {
                int _type = LETTER_K;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'K' || input.LA(1) == 'k') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterM - M/m character in case insensitive.
          Matches: M|m
        */
        [GrammarRule("LETTER_M")]
        private void mLETTER_M() {
            try {
                {
                int _type = LETTER_M;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'M' || input.LA(1) == 'm') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterN - N/n character in case insensitive.
          Matches: N|n
        */
        [GrammarRule("LETTER_N")]
        private void mLETTER_N() {
            try {
                {
                int _type = LETTER_N;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'N' || input.LA(1) == 'n') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterP - P/p character in case insensitive.
          Matches: P|p
        */
        [GrammarRule("LETTER_P")]
        private void mLETTER_P() {
            try {
                {
                int _type = LETTER_P;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'P' || input.LA(1) == 'p') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterQ - Q/q character in case insensitive.
          Matches: Q|q
        */
        [GrammarRule("LETTER_Q")]
        private void mLETTER_Q() {
            try {
                {
                int _type = LETTER_Q;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'Q' || input.LA(1) == 'q') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterL - L/l character in case insensitive.
          Matches: L|l
        */
        [GrammarRule("LETTER_L")]
        private void mLETTER_L() {
            try {
                {
                int _type = LETTER_L;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'L' || input.LA(1) == 'l') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        /**LetterS - S/s character in case insensitive.
          Matches: S|s
        */
        [GrammarRule("LETTER_S")]
        private void mLETTER_S() {
            try {
                {
                int _type = LETTER_S;
                int _channel = DefaultTokenChannel;
                if (input.LA(1) == 'S' || input.LA(1) == 's') {input.Consume();}
                else { MismatchedSetException mse = new MismatchedSetException(null, input); Recover(mse); throw mse;}



                state.type = _type;
                state.channel = _channel;
                }
            } finally {
            }
        }

        // $ANTLR start "ABOUT"
        // DateReferenceGrammarEn.g:2753:7: ( 'about' | 'About' | 'ABOUT' )
        [GrammarRule("ABOUT")]
        private void mABOUT()
        {
            try {
            	int _type = ABOUT;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2754:10: ( 'about' | 'About' | 'ABOUT' )
            	int alt1 = 3;
            	try {
            	    int LA1_0 = input.LA(1);

            	    if ( (LA1_0 == 'a') )
            	    {
            	        alt1 = 1;
            	    }
            	    else if ( (LA1_0 == 'A') )
            	    {
            	        int LA1_2 = input.LA(2);

            	        if ( (LA1_2 == 'b') )
            	        {
            	            alt1 = 2;
            	        }
            	        else if ( (LA1_2 == 'B') )
            	        {
            	            alt1 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d1s2 =
            	                new NoViableAltException("", 1, 2, input, 2);

            	            throw nvae_d1s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d1s0 =
            	            new NoViableAltException("", 1, 0, input);

            	        throw nvae_d1s0;
            	    }
            	} finally {
            	}
            	switch (alt1)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2754:12: 'about'
            	        {
            	        	Match("about"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2754:20: 'About'
            	        {
            	        	Match("About"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2754:28: 'ABOUT'
            	        {
            	        	Match("ABOUT"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "ABOUT"

        // $ANTLR start "AD"
        // DateReferenceGrammarEn.g:2755:4: ( 'ad' | 'Ad' | 'AD' )
        [GrammarRule("AD")]
        private void mAD()
        {
            try {
            	int _type = AD;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2756:7: ( 'ad' | 'Ad' | 'AD' )
            	int alt2 = 3;
            	try {
            	    int LA2_0 = input.LA(1);

            	    if ( (LA2_0 == 'a') )
            	    {
            	        alt2 = 1;
            	    }
            	    else if ( (LA2_0 == 'A') )
            	    {
            	        int LA2_2 = input.LA(2);

            	        if ( (LA2_2 == 'd') )
            	        {
            	            alt2 = 2;
            	        }
            	        else if ( (LA2_2 == 'D') )
            	        {
            	            alt2 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d2s2 =
            	                new NoViableAltException("", 2, 2, input, 2);

            	            throw nvae_d2s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d2s0 =
            	            new NoViableAltException("", 2, 0, input);

            	        throw nvae_d2s0;
            	    }
            	} finally {
            	}
            	switch (alt2)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2756:9: 'ad'
            	        {
            	        	Match("ad"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2756:16: 'Ad'
            	        {
            	        	Match("Ad"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2756:23: 'AD'
            	        {
            	        	Match("AD"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AD"

        // $ANTLR start "AFTER"
        // DateReferenceGrammarEn.g:2757:7: ( 'after' | 'After' | 'AFTER' )
        [GrammarRule("AFTER")]
        private void mAFTER()
        {
            try {
            	int _type = AFTER;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2758:10: ( 'after' | 'After' | 'AFTER' )
            	int alt3 = 3;
            	try {
            	    int LA3_0 = input.LA(1);

            	    if ( (LA3_0 == 'a') )
            	    {
            	        alt3 = 1;
            	    }
            	    else if ( (LA3_0 == 'A') )
            	    {
            	        int LA3_2 = input.LA(2);

            	        if ( (LA3_2 == 'f') )
            	        {
            	            alt3 = 2;
            	        }
            	        else if ( (LA3_2 == 'F') )
            	        {
            	            alt3 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d3s2 =
            	                new NoViableAltException("", 3, 2, input, 2);

            	            throw nvae_d3s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d3s0 =
            	            new NoViableAltException("", 3, 0, input);

            	        throw nvae_d3s0;
            	    }
            	} finally {
            	}
            	switch (alt3)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2758:12: 'after'
            	        {
            	        	Match("after"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2758:21: 'After'
            	        {
            	        	Match("After"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2758:29: 'AFTER'
            	        {
            	        	Match("AFTER"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AFTER"

        // $ANTLR start "AM"
        // DateReferenceGrammarEn.g:2759:4: ( 'am' | 'Am' | 'AM' )
        [GrammarRule("AM")]
        private void mAM()
        {
            try {
            	int _type = AM;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2760:7: ( 'am' | 'Am' | 'AM' )
            	int alt4 = 3;
            	try {
            	    int LA4_0 = input.LA(1);

            	    if ( (LA4_0 == 'a') )
            	    {
            	        alt4 = 1;
            	    }
            	    else if ( (LA4_0 == 'A') )
            	    {
            	        int LA4_2 = input.LA(2);

            	        if ( (LA4_2 == 'm') )
            	        {
            	            alt4 = 2;
            	        }
            	        else if ( (LA4_2 == 'M') )
            	        {
            	            alt4 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d4s2 =
            	                new NoViableAltException("", 4, 2, input, 2);

            	            throw nvae_d4s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d4s0 =
            	            new NoViableAltException("", 4, 0, input);

            	        throw nvae_d4s0;
            	    }
            	} finally {
            	}
            	switch (alt4)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2760:9: 'am'
            	        {
            	        	Match("am"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2760:16: 'Am'
            	        {
            	        	Match("Am"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2760:23: 'AM'
            	        {
            	        	Match("AM"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AM"

        // $ANTLR start "AND"
        // DateReferenceGrammarEn.g:2761:5: ( 'and' | 'And' | 'AND' )
        [GrammarRule("AND")]
        private void mAND()
        {
            try {
            	int _type = AND;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2762:8: ( 'and' | 'And' | 'AND' )
            	int alt5 = 3;
            	try {
            	    int LA5_0 = input.LA(1);

            	    if ( (LA5_0 == 'a') )
            	    {
            	        alt5 = 1;
            	    }
            	    else if ( (LA5_0 == 'A') )
            	    {
            	        int LA5_2 = input.LA(2);

            	        if ( (LA5_2 == 'n') )
            	        {
            	            alt5 = 2;
            	        }
            	        else if ( (LA5_2 == 'N') )
            	        {
            	            alt5 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d5s2 =
            	                new NoViableAltException("", 5, 2, input, 2);

            	            throw nvae_d5s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d5s0 =
            	            new NoViableAltException("", 5, 0, input);

            	        throw nvae_d5s0;
            	    }
            	} finally {
            	}
            	switch (alt5)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2762:10: 'and'
            	        {
            	        	Match("and"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2762:18: 'And'
            	        {
            	        	Match("And"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2762:26: 'AND'
            	        {
            	        	Match("AND"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AND"

        // $ANTLR start "APPROXIMATELY"
        // DateReferenceGrammarEn.g:2763:15: ( 'approximately' | 'Approximately' | 'APPROXIMATELY' )
        [GrammarRule("APPROXIMATELY")]
        private void mAPPROXIMATELY()
        {
            try {
            	int _type = APPROXIMATELY;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2764:18: ( 'approximately' | 'Approximately' | 'APPROXIMATELY' )
            	int alt6 = 3;
            	try {
            	    int LA6_0 = input.LA(1);

            	    if ( (LA6_0 == 'a') )
            	    {
            	        alt6 = 1;
            	    }
            	    else if ( (LA6_0 == 'A') )
            	    {
            	        int LA6_2 = input.LA(2);

            	        if ( (LA6_2 == 'p') )
            	        {
            	            alt6 = 2;
            	        }
            	        else if ( (LA6_2 == 'P') )
            	        {
            	            alt6 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d6s2 =
            	                new NoViableAltException("", 6, 2, input, 2);

            	            throw nvae_d6s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d6s0 =
            	            new NoViableAltException("", 6, 0, input);

            	        throw nvae_d6s0;
            	    }
            	} finally {
            	}
            	switch (alt6)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2764:20: 'approximately'
            	        {
            	        	Match("approximately"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2764:35: 'Approximately'
            	        {
            	        	Match("Approximately"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2764:52: 'APPROXIMATELY'
            	        {
            	        	Match("APPROXIMATELY"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "APPROXIMATELY"

        // $ANTLR start "APR"
        // DateReferenceGrammarEn.g:2765:6: ( 'apr' | 'Apr' | 'APR' )
        [GrammarRule("APR")]
        private void mAPR()
        {
            try {
            	int _type = APR;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2766:9: ( 'apr' | 'Apr' | 'APR' )
            	int alt7 = 3;
            	try {
            	    int LA7_0 = input.LA(1);

            	    if ( (LA7_0 == 'a') )
            	    {
            	        alt7 = 1;
            	    }
            	    else if ( (LA7_0 == 'A') )
            	    {
            	        int LA7_2 = input.LA(2);

            	        if ( (LA7_2 == 'p') )
            	        {
            	            alt7 = 2;
            	        }
            	        else if ( (LA7_2 == 'P') )
            	        {
            	            alt7 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d7s2 =
            	                new NoViableAltException("", 7, 2, input, 2);

            	            throw nvae_d7s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d7s0 =
            	            new NoViableAltException("", 7, 0, input);

            	        throw nvae_d7s0;
            	    }
            	} finally {
            	}
            	switch (alt7)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2766:11: 'apr'
            	        {
            	        	Match("apr"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2766:19: 'Apr'
            	        {
            	        	Match("Apr"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2766:27: 'APR'
            	        {
            	        	Match("APR"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "APR"

        // $ANTLR start "APRIL"
        // DateReferenceGrammarEn.g:2767:7: ( 'april' | 'April' | 'APRIL' )
        [GrammarRule("APRIL")]
        private void mAPRIL()
        {
            try {
            	int _type = APRIL;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2768:10: ( 'april' | 'April' | 'APRIL' )
            	int alt8 = 3;
            	try {
            	    int LA8_0 = input.LA(1);

            	    if ( (LA8_0 == 'a') )
            	    {
            	        alt8 = 1;
            	    }
            	    else if ( (LA8_0 == 'A') )
            	    {
            	        int LA8_2 = input.LA(2);

            	        if ( (LA8_2 == 'p') )
            	        {
            	            alt8 = 2;
            	        }
            	        else if ( (LA8_2 == 'P') )
            	        {
            	            alt8 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d8s2 =
            	                new NoViableAltException("", 8, 2, input, 2);

            	            throw nvae_d8s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d8s0 =
            	            new NoViableAltException("", 8, 0, input);

            	        throw nvae_d8s0;
            	    }
            	} finally {
            	}
            	switch (alt8)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2768:12: 'april'
            	        {
            	        	Match("april"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2768:21: 'April'
            	        {
            	        	Match("April"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2768:29: 'APRIL'
            	        {
            	        	Match("APRIL"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "APRIL"

        // $ANTLR start "AROUND"
        // DateReferenceGrammarEn.g:2769:8: ( 'around' | 'Around' | 'AROUND' )
        [GrammarRule("AROUND")]
        private void mAROUND()
        {
            try {
            	int _type = AROUND;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2770:11: ( 'around' | 'Around' | 'AROUND' )
            	int alt9 = 3;
            	try {
            	    int LA9_0 = input.LA(1);

            	    if ( (LA9_0 == 'a') )
            	    {
            	        alt9 = 1;
            	    }
            	    else if ( (LA9_0 == 'A') )
            	    {
            	        int LA9_2 = input.LA(2);

            	        if ( (LA9_2 == 'r') )
            	        {
            	            alt9 = 2;
            	        }
            	        else if ( (LA9_2 == 'R') )
            	        {
            	            alt9 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d9s2 =
            	                new NoViableAltException("", 9, 2, input, 2);

            	            throw nvae_d9s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d9s0 =
            	            new NoViableAltException("", 9, 0, input);

            	        throw nvae_d9s0;
            	    }
            	} finally {
            	}
            	switch (alt9)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2770:13: 'around'
            	        {
            	        	Match("around"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2770:22: 'Around'
            	        {
            	        	Match("Around"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2770:31: 'AROUND'
            	        {
            	        	Match("AROUND"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AROUND"

        // $ANTLR start "AT"
        // DateReferenceGrammarEn.g:2771:4: ( 'at' | 'At' | 'AT' )
        [GrammarRule("AT")]
        private void mAT()
        {
            try {
            	int _type = AT;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2772:7: ( 'at' | 'At' | 'AT' )
            	int alt10 = 3;
            	try {
            	    int LA10_0 = input.LA(1);

            	    if ( (LA10_0 == 'a') )
            	    {
            	        alt10 = 1;
            	    }
            	    else if ( (LA10_0 == 'A') )
            	    {
            	        int LA10_2 = input.LA(2);

            	        if ( (LA10_2 == 't') )
            	        {
            	            alt10 = 2;
            	        }
            	        else if ( (LA10_2 == 'T') )
            	        {
            	            alt10 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d10s2 =
            	                new NoViableAltException("", 10, 2, input, 2);

            	            throw nvae_d10s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d10s0 =
            	            new NoViableAltException("", 10, 0, input);

            	        throw nvae_d10s0;
            	    }
            	} finally {
            	}
            	switch (alt10)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2772:9: 'at'
            	        {
            	        	Match("at"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2772:16: 'At'
            	        {
            	        	Match("At"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2772:23: 'AT'
            	        {
            	        	Match("AT"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AT"

        // $ANTLR start "AUG"
        // DateReferenceGrammarEn.g:2773:5: ( 'aug' | 'Aug' | 'AUG' )
        [GrammarRule("AUG")]
        private void mAUG()
        {
            try {
            	int _type = AUG;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2774:8: ( 'aug' | 'Aug' | 'AUG' )
            	int alt11 = 3;
            	try {
            	    int LA11_0 = input.LA(1);

            	    if ( (LA11_0 == 'a') )
            	    {
            	        alt11 = 1;
            	    }
            	    else if ( (LA11_0 == 'A') )
            	    {
            	        int LA11_2 = input.LA(2);

            	        if ( (LA11_2 == 'u') )
            	        {
            	            alt11 = 2;
            	        }
            	        else if ( (LA11_2 == 'U') )
            	        {
            	            alt11 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d11s2 =
            	                new NoViableAltException("", 11, 2, input, 2);

            	            throw nvae_d11s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d11s0 =
            	            new NoViableAltException("", 11, 0, input);

            	        throw nvae_d11s0;
            	    }
            	} finally {
            	}
            	switch (alt11)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2774:10: 'aug'
            	        {
            	        	Match("aug"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2774:18: 'Aug'
            	        {
            	        	Match("Aug"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2774:26: 'AUG'
            	        {
            	        	Match("AUG"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AUG"

        // $ANTLR start "AUGUST"
        // DateReferenceGrammarEn.g:2775:8: ( 'august' | 'August' | 'AUGUST' )
        [GrammarRule("AUGUST")]
        private void mAUGUST()
        {
            try {
            	int _type = AUGUST;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2776:11: ( 'august' | 'August' | 'AUGUST' )
            	int alt12 = 3;
            	try {
            	    int LA12_0 = input.LA(1);

            	    if ( (LA12_0 == 'a') )
            	    {
            	        alt12 = 1;
            	    }
            	    else if ( (LA12_0 == 'A') )
            	    {
            	        int LA12_2 = input.LA(2);

            	        if ( (LA12_2 == 'u') )
            	        {
            	            alt12 = 2;
            	        }
            	        else if ( (LA12_2 == 'U') )
            	        {
            	            alt12 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d12s2 =
            	                new NoViableAltException("", 12, 2, input, 2);

            	            throw nvae_d12s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d12s0 =
            	            new NoViableAltException("", 12, 0, input);

            	        throw nvae_d12s0;
            	    }
            	} finally {
            	}
            	switch (alt12)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2776:13: 'august'
            	        {
            	        	Match("august"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2776:24: 'August'
            	        {
            	        	Match("August"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2776:35: 'AUGUST'
            	        {
            	        	Match("AUGUST"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AUGUST"

        // $ANTLR start "AUSTRAL"
        // DateReferenceGrammarEn.g:2777:9: ( 'austral' | 'Austral' | 'AUSTRAL' )
        [GrammarRule("AUSTRAL")]
        private void mAUSTRAL()
        {
            try {
            	int _type = AUSTRAL;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2778:12: ( 'austral' | 'Austral' | 'AUSTRAL' )
            	int alt13 = 3;
            	try {
            	    int LA13_0 = input.LA(1);

            	    if ( (LA13_0 == 'a') )
            	    {
            	        alt13 = 1;
            	    }
            	    else if ( (LA13_0 == 'A') )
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
            	        else {
            	            NoViableAltException nvae_d13s2 =
            	                new NoViableAltException("", 13, 2, input, 2);

            	            throw nvae_d13s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d13s0 =
            	            new NoViableAltException("", 13, 0, input);

            	        throw nvae_d13s0;
            	    }
            	} finally {
            	}
            	switch (alt13)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2778:14: 'austral'
            	        {
            	        	Match("austral"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2778:25: 'Austral'
            	        {
            	        	Match("Austral"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2778:36: 'AUSTRAL'
            	        {
            	        	Match("AUSTRAL"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AUSTRAL"

        // $ANTLR start "AUTUMN"
        // DateReferenceGrammarEn.g:2779:8: ( 'autumn' | 'Autumn' | 'AUTUMN' )
        [GrammarRule("AUTUMN")]
        private void mAUTUMN()
        {
            try {
            	int _type = AUTUMN;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2780:11: ( 'autumn' | 'Autumn' | 'AUTUMN' )
            	int alt14 = 3;
            	try {
            	    int LA14_0 = input.LA(1);

            	    if ( (LA14_0 == 'a') )
            	    {
            	        alt14 = 1;
            	    }
            	    else if ( (LA14_0 == 'A') )
            	    {
            	        int LA14_2 = input.LA(2);

            	        if ( (LA14_2 == 'u') )
            	        {
            	            alt14 = 2;
            	        }
            	        else if ( (LA14_2 == 'U') )
            	        {
            	            alt14 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d14s2 =
            	                new NoViableAltException("", 14, 2, input, 2);

            	            throw nvae_d14s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d14s0 =
            	            new NoViableAltException("", 14, 0, input);

            	        throw nvae_d14s0;
            	    }
            	} finally {
            	}
            	switch (alt14)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2780:13: 'autumn'
            	        {
            	        	Match("autumn"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2780:24: 'Autumn'
            	        {
            	        	Match("Autumn"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2780:35: 'AUTUMN'
            	        {
            	        	Match("AUTUMN"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "AUTUMN"

        // $ANTLR start "BC"
        // DateReferenceGrammarEn.g:2781:4: ( 'bc' | 'Bc' | 'BC' )
        [GrammarRule("BC")]
        private void mBC()
        {
            try {
            	int _type = BC;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2782:7: ( 'bc' | 'Bc' | 'BC' )
            	int alt15 = 3;
            	try {
            	    int LA15_0 = input.LA(1);

            	    if ( (LA15_0 == 'b') )
            	    {
            	        alt15 = 1;
            	    }
            	    else if ( (LA15_0 == 'B') )
            	    {
            	        int LA15_2 = input.LA(2);

            	        if ( (LA15_2 == 'c') )
            	        {
            	            alt15 = 2;
            	        }
            	        else if ( (LA15_2 == 'C') )
            	        {
            	            alt15 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d15s2 =
            	                new NoViableAltException("", 15, 2, input, 2);

            	            throw nvae_d15s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d15s0 =
            	            new NoViableAltException("", 15, 0, input);

            	        throw nvae_d15s0;
            	    }
            	} finally {
            	}
            	switch (alt15)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2782:9: 'bc'
            	        {
            	        	Match("bc"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2782:16: 'Bc'
            	        {
            	        	Match("Bc"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2782:23: 'BC'
            	        {
            	        	Match("BC"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "BC"

        // $ANTLR start "BCE"
        // DateReferenceGrammarEn.g:2783:5: ( 'bce' | 'Bce' | 'BCE' )
        [GrammarRule("BCE")]
        private void mBCE()
        {
            try {
            	int _type = BCE;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2784:8: ( 'bce' | 'Bce' | 'BCE' )
            	int alt16 = 3;
            	try {
            	    int LA16_0 = input.LA(1);

            	    if ( (LA16_0 == 'b') )
            	    {
            	        alt16 = 1;
            	    }
            	    else if ( (LA16_0 == 'B') )
            	    {
            	        int LA16_2 = input.LA(2);

            	        if ( (LA16_2 == 'c') )
            	        {
            	            alt16 = 2;
            	        }
            	        else if ( (LA16_2 == 'C') )
            	        {
            	            alt16 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d16s2 =
            	                new NoViableAltException("", 16, 2, input, 2);

            	            throw nvae_d16s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d16s0 =
            	            new NoViableAltException("", 16, 0, input);

            	        throw nvae_d16s0;
            	    }
            	} finally {
            	}
            	switch (alt16)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2784:10: 'bce'
            	        {
            	        	Match("bce"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2784:18: 'Bce'
            	        {
            	        	Match("Bce"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2784:26: 'BCE'
            	        {
            	        	Match("BCE"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "BCE"

        // $ANTLR start "BEGINNING"
        // DateReferenceGrammarEn.g:2785:10: ( 'beginning' | 'Beginning' | 'BEGINNING' )
        [GrammarRule("BEGINNING")]
        private void mBEGINNING()
        {
            try {
            	int _type = BEGINNING;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2786:13: ( 'beginning' | 'Beginning' | 'BEGINNING' )
            	int alt17 = 3;
            	try {
            	    int LA17_0 = input.LA(1);

            	    if ( (LA17_0 == 'b') )
            	    {
            	        alt17 = 1;
            	    }
            	    else if ( (LA17_0 == 'B') )
            	    {
            	        int LA17_2 = input.LA(2);

            	        if ( (LA17_2 == 'e') )
            	        {
            	            alt17 = 2;
            	        }
            	        else if ( (LA17_2 == 'E') )
            	        {
            	            alt17 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d17s2 =
            	                new NoViableAltException("", 17, 2, input, 2);

            	            throw nvae_d17s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d17s0 =
            	            new NoViableAltException("", 17, 0, input);

            	        throw nvae_d17s0;
            	    }
            	} finally {
            	}
            	switch (alt17)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2786:15: 'beginning'
            	        {
            	        	Match("beginning"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2786:27: 'Beginning'
            	        {
            	        	Match("Beginning"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2786:39: 'BEGINNING'
            	        {
            	        	Match("BEGINNING"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "BEGINNING"

        // $ANTLR start "BETWEEN"
        // DateReferenceGrammarEn.g:2787:9: ( 'between' | 'Between' | 'BETWEEN' )
        [GrammarRule("BETWEEN")]
        private void mBETWEEN()
        {
            try {
            	int _type = BETWEEN;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2788:12: ( 'between' | 'Between' | 'BETWEEN' )
            	int alt18 = 3;
            	try {
            	    int LA18_0 = input.LA(1);

            	    if ( (LA18_0 == 'b') )
            	    {
            	        alt18 = 1;
            	    }
            	    else if ( (LA18_0 == 'B') )
            	    {
            	        int LA18_2 = input.LA(2);

            	        if ( (LA18_2 == 'e') )
            	        {
            	            alt18 = 2;
            	        }
            	        else if ( (LA18_2 == 'E') )
            	        {
            	            alt18 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d18s2 =
            	                new NoViableAltException("", 18, 2, input, 2);

            	            throw nvae_d18s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d18s0 =
            	            new NoViableAltException("", 18, 0, input);

            	        throw nvae_d18s0;
            	    }
            	} finally {
            	}
            	switch (alt18)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2788:14: 'between'
            	        {
            	        	Match("between"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2788:24: 'Between'
            	        {
            	        	Match("Between"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2788:34: 'BETWEEN'
            	        {
            	        	Match("BETWEEN"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "BETWEEN"

        // $ANTLR start "CA"
        // DateReferenceGrammarEn.g:2789:4: ( 'ca' | 'Ca' | 'CA' )
        [GrammarRule("CA")]
        private void mCA()
        {
            try {
            	int _type = CA;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2790:7: ( 'ca' | 'Ca' | 'CA' )
            	int alt19 = 3;
            	try {
            	    int LA19_0 = input.LA(1);

            	    if ( (LA19_0 == 'c') )
            	    {
            	        alt19 = 1;
            	    }
            	    else if ( (LA19_0 == 'C') )
            	    {
            	        int LA19_2 = input.LA(2);

            	        if ( (LA19_2 == 'a') )
            	        {
            	            alt19 = 2;
            	        }
            	        else if ( (LA19_2 == 'A') )
            	        {
            	            alt19 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d19s2 =
            	                new NoViableAltException("", 19, 2, input, 2);

            	            throw nvae_d19s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d19s0 =
            	            new NoViableAltException("", 19, 0, input);

            	        throw nvae_d19s0;
            	    }
            	} finally {
            	}
            	switch (alt19)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2790:9: 'ca'
            	        {
            	        	Match("ca"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2790:16: 'Ca'
            	        {
            	        	Match("Ca"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2790:23: 'CA'
            	        {
            	        	Match("CA"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "CA"

        // $ANTLR start "CE"
        // DateReferenceGrammarEn.g:2791:4: ( 'ce' | 'Ce' | 'CE' )
        [GrammarRule("CE")]
        private void mCE()
        {
            try {
            	int _type = CE;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2792:7: ( 'ce' | 'Ce' | 'CE' )
            	int alt20 = 3;
            	try {
            	    int LA20_0 = input.LA(1);

            	    if ( (LA20_0 == 'c') )
            	    {
            	        alt20 = 1;
            	    }
            	    else if ( (LA20_0 == 'C') )
            	    {
            	        int LA20_2 = input.LA(2);

            	        if ( (LA20_2 == 'e') )
            	        {
            	            alt20 = 2;
            	        }
            	        else if ( (LA20_2 == 'E') )
            	        {
            	            alt20 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d20s2 =
            	                new NoViableAltException("", 20, 2, input, 2);

            	            throw nvae_d20s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d20s0 =
            	            new NoViableAltException("", 20, 0, input);

            	        throw nvae_d20s0;
            	    }
            	} finally {
            	}
            	switch (alt20)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2792:9: 'ce'
            	        {
            	        	Match("ce"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2792:16: 'Ce'
            	        {
            	        	Match("Ce"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2792:23: 'CE'
            	        {
            	        	Match("CE"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "CE"

        // $ANTLR start "CENT"
        // DateReferenceGrammarEn.g:2793:5: ( 'cent' | 'Cent' | 'CENT' )
        [GrammarRule("CENT")]
        private void mCENT()
        {
            try {
            	int _type = CENT;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2794:8: ( 'cent' | 'Cent' | 'CENT' )
            	int alt21 = 3;
            	try {
            	    int LA21_0 = input.LA(1);

            	    if ( (LA21_0 == 'c') )
            	    {
            	        alt21 = 1;
            	    }
            	    else if ( (LA21_0 == 'C') )
            	    {
            	        int LA21_2 = input.LA(2);

            	        if ( (LA21_2 == 'e') )
            	        {
            	            alt21 = 2;
            	        }
            	        else if ( (LA21_2 == 'E') )
            	        {
            	            alt21 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d21s2 =
            	                new NoViableAltException("", 21, 2, input, 2);

            	            throw nvae_d21s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d21s0 =
            	            new NoViableAltException("", 21, 0, input);

            	        throw nvae_d21s0;
            	    }
            	} finally {
            	}
            	switch (alt21)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2794:10: 'cent'
            	        {
            	        	Match("cent"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2794:18: 'Cent'
            	        {
            	        	Match("Cent"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2794:26: 'CENT'
            	        {
            	        	Match("CENT"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "CENT"

        // $ANTLR start "CENTS"
        // DateReferenceGrammarEn.g:2795:6: ( 'cents' | 'Cents' | 'CENTS' )
        [GrammarRule("CENTS")]
        private void mCENTS()
        {
            try {
            	int _type = CENTS;
            	int _channel = DefaultTokenChannel;
            	// DateReferenceGrammarEn.g:2796:9: ( 'cents' | 'Cents' | 'CENTS' )
            	int alt22 = 3;
            	try {
            	    int LA22_0 = input.LA(1);

            	    if ( (LA22_0 == 'c') )
            	    {
            	        alt22 = 1;
            	    }
            	    else if ( (LA22_0 == 'C') )
            	    {
            	        int LA22_2 = input.LA(2);

            	        if ( (LA22_2 == 'e') )
            	        {
            	            alt22 = 2;
            	        }
            	        else if ( (LA22_2 == 'E') )
            	        {
            	            alt22 = 3;
            	        }
            	        else {
            	            NoViableAltException nvae_d22s2 =
            	                new NoViableAltException("", 22, 2, input, 2);

            	            throw nvae_d22s2;
            	        }
            	    }
            	    else {
            	        NoViableAltException nvae_d22s0 =
            	            new NoViableAltException("", 22, 0, input);

            	        throw nvae_d22s0;
            	    }
            	} finally {
            	}
            	switch (alt22)
            	{
            	    case 1 :
            	        // DateReferenceGrammarEn.g:2796:11: 'cents'
            	        {
            	        	Match("cents"); 

            	        }
            	        break;
            	    case 2 :
            	        // DateReferenceGrammarEn.g:2796:19: 'Cents'
            	        {
            	        	Match("Cents"); 

            	        }
            	        break;
            	    case 3 :
            	        // DateReferenceGrammarEn.g:2796:27: 'CENTS'
            	        {
            	        	Match("CENTS"); 

            	        }
            	        break;

            	}
                state.type = _type;
                state.channel = _channel;
            }
            finally {
            }
        }
        // $ANTLR end "CENTS"
    }
}
