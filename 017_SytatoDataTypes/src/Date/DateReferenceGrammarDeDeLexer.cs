using Antlr.Runtime;
using System;

namespace  Sytato.DataTypes.Date 
{
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.2")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase {
    private DateReferenceGrammarDeDeLexer.DFA91 dfa91;
	private DateReferenceGrammarDeDeLexer.DFA93 dfa93;
	private DateReferenceGrammarDeDeLexer.DFA99 dfa99;
	private DateReferenceGrammarDeDeLexer.DFA100 dfa100;


	public override int CatchAllToken { get { return CATCH_ALL; } }

    public DateReferenceGrammarDeDeLexer(ICharStream input)
		: this(input, new RecognizerSharedState())
	{
    }
    public DateReferenceGrammarDeDeLexer(ICharStream input, RecognizerSharedState state)
		: base(input, state)
	{
    }
    [GrammarRule("T__123")]
    private void mT__123()
    	{
    		try
    		{
    			int _type = T__123;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match('E'); 

    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__123"
    [GrammarRule("T__124")]
    private void mT__124()
    	{
    		try
    		{
    			int _type = T__124;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("EN"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__124"
    [GrammarRule("T__125")]
    private void mT__125()
    	{
    		try
    		{
    			int _type = T__125;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("ER"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__125"
    [GrammarRule("T__126")]
    private void mT__126()
    	{
    		try
    		{
    			int _type = T__126;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("ES"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__126"
    [GrammarRule("T__127")]
    private void mT__127()
    	{
    		try
    		{
    			int _type = T__127;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("Er"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__127"
    [GrammarRule("T__128")]
    private void mT__128()
    	{
    		try
    		{
    			int _type = T__128;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("en"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__128"
    [GrammarRule("T__129")]
    private void mT__129()
    	{
    		try
    		{
    			int _type = T__129;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("er"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__129"
    [GrammarRule("T__130")]
    private void mT__130()
    	{
    		try
    		{
    			int _type = T__130;
    			int _channel = DefaultTokenChannel;
    		
    			{
    			Match("es"); 


    			}
    
    			state.type = _type;
    			state.channel = _channel;
    		}
    		finally 
            {
    		}
    	}
    // $ANTLR end "T__130"
    [GrammarRule("BCE")]
    private void mBCE()
    	{
    		try
    		{
    			int _type = BCE;
    			int _channel = DefaultTokenChannel;
    		
    			int alt13 = 3;
    			int LA13_0 = input.LA(1);
    			if ((LA13_0 == 'b'))
    			{
    				alt13 = 1;
    			}
    			else if ((LA13_0 == 'B'))
    			{
    				int LA13_2 = input.LA(2);
    				if ((LA13_2 == 'c'))
    				{
    					alt13 = 2;
    				}
    				else if ((LA13_2 == 'C'))
    				{
    					alt13 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d13s2 =
    						new NoViableAltException("", 1, 2, input, 2);
    
    					throw nvae_d13s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d13s0 =
    					new NoViableAltException("", 1, 0, input, 1);
    
    				throw nvae_d13s0;
    			}
    			switch (alt13) 
    			{
    				case 1 :
    					{
    					Match("bce"); 


    					}
    					break;
    				case 2 :
    					{
    					Match("Bce"); 


    					}
    					break;
    				case 3 :
    					{
    					Match("BCE"); 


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
    // $ANTLR end "BCE"
    [GrammarRule("CE")]
    private void mCE()
    	{
    		try
    		{
    			int _type = CE;
    			int _channel = DefaultTokenChannel;
    		
    			int alt14 = 3;
    			int LA14_0 = input.LA(1);
    			if ((LA14_0 == 'c'))
    			{
    				alt14 = 1;
    			}
    			else if ((LA14_0 == 'C'))
    			{
    				int LA14_2 = input.LA(2);
    				if ((LA14_2 == 'e'))
    				{
    					alt14 = 2;
    				}
    				else if ((LA14_2 == 'E'))
    				{
    					alt14 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d14s2 =
    						new NoViableAltException("", 2, 2, input, 2);
    
    					throw nvae_d14s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d14s0 =
    					new NoViableAltException("", 2, 0, input, 1);
    
    				throw nvae_d14s0;
    			}
    			switch (alt14) 
    			{
    				case 1 :
    					{
    					Match("ce"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Ce"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("CE"); 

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
    // $ANTLR end "CE"
    [GrammarRule("CA")]
    private void mCA()
    	{
    		try
    		{
    			int _type = CA;
    			int _channel = DefaultTokenChannel;
    		
    			int alt15 = 3;
    			int LA15_0 = input.LA(1);
    			if ((LA15_0 == 'c'))
    			{
    				alt15 = 1;
    			}
    			else if ((LA15_0 == 'C'))
    			{
    				int LA15_2 = input.LA(2);
    				if ((LA15_2 == 'a'))
    				{
    					alt15 = 2;
    				}
    				else if ((LA15_2 == 'A'))
    				{
    					alt15 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d15s2 =
    						new NoViableAltException("", 3, 2, input, 2);
    
    					throw nvae_d15s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d15s0 =
    					new NoViableAltException("", 3, 0, input, 1);
    
    				throw nvae_d15s0;
    			}
    			switch (alt15) 
    			{
    				case 1 :
    					{
    					Match("ca"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Ca"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("CA"); 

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
    // $ANTLR end "CA"
    [GrammarRule("ABOUT")]
    private void mABOUT()
    	{
    		try
    		{
    			int _type = ABOUT;
    			int _channel = DefaultTokenChannel;
    		
    			int alt16 = 3;
    			int LA16_0 = input.LA(1);
    			if ((LA16_0 == 'u'))
    			{
    				alt16 = 1;
    			}
    			else if ((LA16_0 == 'U'))
    			{
    				int LA16_2 = input.LA(2);
    				if ((LA16_2 == 'm'))
    				{
    					alt16 = 2;
    				}
    				else if ((LA16_2 == 'M'))
    				{
    					alt16 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d16s2 =
    						new NoViableAltException("", 4, 2, input, 2);
    
    					throw nvae_d16s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d16s0 =
    					new NoViableAltException("", 4, 0, input, 1);
    
    				throw nvae_d16s0;
    			}
    			switch (alt16) 
    			{
    				case 1 :
    					{
    					Match("um"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Um"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("UM"); 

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
    // $ANTLR end "ABOUT"
    [GrammarRule("AFTER")]
    private void mAFTER()
    	{
    		try
    		{
    			int _type = AFTER;
    			int _channel = DefaultTokenChannel;
    		
    			int alt17 = 3;
    			int LA17_0 = input.LA(1);
    			if ((LA17_0 == 'n'))
    			{
    				alt17 = 1;
    			}
    			else if ((LA17_0 == 'N'))
    			{
    				int LA17_2 = input.LA(2);
    				if ((LA17_2 == 'a'))
    				{
    					alt17 = 2;
    				}
    				else if ((LA17_2 == 'A'))
    				{
    					alt17 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d17s2 =
    						new NoViableAltException("", 5, 2, input, 2);
    
    					throw nvae_d17s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d17s0 =
    					new NoViableAltException("", 5, 0, input, 1);
    
    				throw nvae_d17s0;
    			}
    			switch (alt17) 
    			{
    				case 1 :
    					{
    					Match("nach"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Nach"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("NACH"); 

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
    // $ANTLR end "AFTER"
    [GrammarRule("AND")]
    private void mAND()
    	{
    		try
    		{
    			int _type = AND;
    			int _channel = DefaultTokenChannel;
    		
    			int alt18 = 3;
    			int LA18_0 = input.LA(1);
    			if ((LA18_0 == 'u'))
    			{
    				alt18 = 1;
    			}
    			else if ((LA18_0 == 'U'))
    			{
    				int LA18_2 = input.LA(2);
    				if ((LA18_2 == 'n'))
    				{
    					alt18 = 2;
    				}
    				else if ((LA18_2 == 'N'))
    				{
    					alt18 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d18s2 =
    						new NoViableAltException("", 6, 2, input, 2);
    
    					throw nvae_d18s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d18s0 =
    					new NoViableAltException("", 6, 0, input, 1);
    
    				throw nvae_d18s0;
    			}
    			switch (alt18) 
    			{
    				case 1 :
    					{
    					Match("und"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Und"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("UND"); 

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
    // $ANTLR end "AND"
    [GrammarRule("AUGUST")]
    private void mAUGUST()
    	{
    		try
    		{
    			int _type = AUGUST;
    			int _channel = DefaultTokenChannel;
    		
    			int alt19 = 3;
    			int LA19_0 = input.LA(1);
    			if ((LA19_0 == 'a'))
    			{
    				alt19 = 1;
    			}
    			else if ((LA19_0 == 'A'))
    			{
    				int LA19_2 = input.LA(2);
    				if ((LA19_2 == 'u'))
    				{
    					alt19 = 2;
    				}
    				else if ((LA19_2 == 'U'))
    				{
    					alt19 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d19s2 =
    						new NoViableAltException("", 7, 2, input, 2);
    
    					throw nvae_d19s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d19s0 =
    					new NoViableAltException("", 7, 0, input, 1);
    
    				throw nvae_d19s0;
    			}
    			switch (alt19) 
    			{
    				case 1 :
    					{
    					Match("august"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("August"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("AUGUST"); 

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
    // $ANTLR end "AUGUST"
    [GrammarRule("AUG")]
    private void mAUG()
    	{
    		try
    		{
    			int _type = AUG;
    			int _channel = DefaultTokenChannel;
    		
    			int alt20 = 3;
    			int LA20_0 = input.LA(1);
    			if ((LA20_0 == 'a'))
    			{
    				alt20 = 1;
    			}
    			else if ((LA20_0 == 'A'))
    			{
    				int LA20_2 = input.LA(2);
    				if ((LA20_2 == 'u'))
    				{
    					alt20 = 2;
    				}
    				else if ((LA20_2 == 'U'))
    				{
    					alt20 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d20s2 =
    						new NoViableAltException("", 8, 2, input, 2);
    
    					throw nvae_d20s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d20s0 =
    					new NoViableAltException("", 8, 0, input, 1);
    
    				throw nvae_d20s0;
    			}
    			switch (alt20) 
    			{
    				case 1 :
    					{
    					Match("aug"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Aug"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("AUG"); 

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
    // $ANTLR end "AUG"
    [GrammarRule("APPROXIMATELY")]
    private void mAPPROXIMATELY()
    	{
    		try
    		{
    			int _type = APPROXIMATELY;
    			int _channel = DefaultTokenChannel;
    		
    			int alt21 = 3;
    			int LA21_0 = input.LA(1);
    			if ((LA21_0 == 'e'))
    			{
    				alt21 = 1;
    			}
    			else if ((LA21_0 == 'E'))
    			{
    				int LA21_2 = input.LA(2);
    				if ((LA21_2 == 't'))
    				{
    					alt21 = 2;
    				}
    				else if ((LA21_2 == 'T'))
    				{
    					alt21 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d21s2 =
    						new NoViableAltException("", 9, 2, input, 2);
    
    					throw nvae_d21s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d21s0 =
    					new NoViableAltException("", 9, 0, input, 1);
    
    				throw nvae_d21s0;
    			}
    			switch (alt21) 
    			{
    				case 1 :
    					{
    					Match("etwa"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Etwa"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("ETWA"); 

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
    // $ANTLR end "APPROXIMATELY"
    [GrammarRule("APRIL")]
    private void mAPRIL()
    	{
    		try
    		{
    			int _type = APRIL;
    			int _channel = DefaultTokenChannel;
    		
    			int alt22 = 3;
    			int LA22_0 = input.LA(1);
    			if ((LA22_0 == 'a'))
    			{
    				alt22 = 1;
    			}
    			else if ((LA22_0 == 'A'))
    			{
    				int LA22_2 = input.LA(2);
    				if ((LA22_2 == 'p'))
    				{
    					alt22 = 2;
    				}
    				else if ((LA22_2 == 'P'))
    				{
    					alt22 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d22s2 =
    						new NoViableAltException("", 10, 2, input, 2);
    
    					throw nvae_d22s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d22s0 =
    					new NoViableAltException("", 10, 0, input, 1);
    
    				throw nvae_d22s0;
    			}
    			switch (alt22) 
    			{
    				case 1 :
    					{
    					Match("april"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("April"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("APRIL"); 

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
    // $ANTLR end "APRIL"
    [GrammarRule("APR")]
    private void mAPR()
    	{
    		try
    		{
    			int _type = APR;
    			int _channel = DefaultTokenChannel;
    		
    			int alt23 = 3;
    			int LA23_0 = input.LA(1);
    			if ((LA23_0 == 'a'))
    			{
    				alt23 = 1;
    			}
    			else if ((LA23_0 == 'A'))
    			{
    				int LA23_2 = input.LA(2);
    				if ((LA23_2 == 'p'))
    				{
    					alt23 = 2;
    				}
    				else if ((LA23_2 == 'P'))
    				{
    					alt23 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d23s2 =
    						new NoViableAltException("", 11, 2, input, 2);
    
    					throw nvae_d23s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d23s0 =
    					new NoViableAltException("", 11, 0, input, 1);
    
    				throw nvae_d23s0;
    			}
    			switch (alt23) 
    			{
    				case 1 :
    					{
    					Match("apr"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Apr"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("APR"); 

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
    // $ANTLR end "APR"
    [GrammarRule("BETWEEN")]
    private void mBETWEEN()
    	{
    		try
    		{
    			int _type = BETWEEN;
    			int _channel = DefaultTokenChannel;
    		
    			int alt24 = 3;
    			int LA24_0 = input.LA(1);
    			if ((LA24_0 == 'z'))
    			{
    				alt24 = 1;
    			}
    			else if ((LA24_0 == 'Z'))
    			{
    				int LA24_2 = input.LA(2);
    				if ((LA24_2 == 'w'))
    				{
    					alt24 = 2;
    				}
    				else if ((LA24_2 == 'W'))
    				{
    					alt24 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d24s2 =
    						new NoViableAltException("", 12, 2, input, 2);
    
    					throw nvae_d24s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d24s0 =
    					new NoViableAltException("", 12, 0, input, 1);
    
    				throw nvae_d24s0;
    			}
    			switch (alt24) 
    			{
    				case 1 :
    					{
    					Match("zwischen"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Zwischen"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("ZWISCHEN"); 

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
    // $ANTLR end "BETWEEN"
    [GrammarRule("BEGINNING")]
    private void mBEGINNING()
    	{
    		try
    		{
    			int _type = BEGINNING;
    			int _channel = DefaultTokenChannel;
    		
    			int alt25 = 3;
    			int LA25_0 = input.LA(1);
    			if ((LA25_0 == 'a'))
    			{
    				alt25 = 1;
    			}
    			else if ((LA25_0 == 'A'))
    			{
    				int LA25_2 = input.LA(2);
    				if ((LA25_2 == 'n'))
    				{
    					alt25 = 2;
    				}
    				else if ((LA25_2 == 'N'))
    				{
    					alt25 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d25s2 =
    						new NoViableAltException("", 13, 2, input, 2);
    
    					throw nvae_d25s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d25s0 =
    					new NoViableAltException("", 13, 0, input, 1);
    
    				throw nvae_d25s0;
    			}
    			switch (alt25) 
    			{
    				case 1 :
    					{
    					Match("anfang"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Anfang"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("ANFANG"); 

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
    // $ANTLR end "BEGINNING"
    [GrammarRule("CIRCA")]
    private void mCIRCA()
    	{
    		try
    		{
    			int _type = CIRCA;
    			int _channel = DefaultTokenChannel;
    		
    			int alt26 = 3;
    			int LA26_0 = input.LA(1);
    			if ((LA26_0 == 'c'))
    			{
    				alt26 = 1;
    			}
    			else if ((LA26_0 == 'C'))
    			{
    				int LA26_2 = input.LA(2);
    				if ((LA26_2 == 'i'))
    				{
    					alt26 = 2;
    				}
    				else if ((LA26_2 == 'I'))
    				{
    					alt26 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d26s2 =
    						new NoViableAltException("", 14, 2, input, 2);
    
    					throw nvae_d26s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d26s0 =
    					new NoViableAltException("", 14, 0, input, 1);
    
    				throw nvae_d26s0;
    			}
    			switch (alt26) 
    			{
    				case 1 :
    					{
    					Match("circa"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Circa"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("CIRCA"); 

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
    // $ANTLR end "CIRCA"
    [GrammarRule("CHRIST")]
    private void mCHRIST()
    	{
    		try
    		{
    			int _type = CHRIST;
    			int _channel = DefaultTokenChannel;
    		
    			int alt27 = 3;
    			int LA27_0 = input.LA(1);
    			if ((LA27_0 == 'c'))
    			{
    				alt27 = 1;
    			}
    			else if ((LA27_0 == 'C'))
    			{
    				int LA27_2 = input.LA(2);
    				if ((LA27_2 == 'h'))
    				{
    					alt27 = 2;
    				}
    				else if ((LA27_2 == 'H'))
    				{
    					alt27 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d27s2 =
    						new NoViableAltException("", 15, 2, input, 2);
    
    					throw nvae_d27s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d27s0 =
    					new NoViableAltException("", 15, 0, input, 1);
    
    				throw nvae_d27s0;
    			}
    			switch (alt27) 
    			{
    				case 1 :
    					{
    					Match("chr"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Chr"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("CHR"); 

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
    // $ANTLR end "CHRIST"
    [GrammarRule("DAS")]
    private void mDAS()
    	{
    		try
    		{
    			int _type = DAS;
    			int _channel = DefaultTokenChannel;
    		
    			int alt28 = 3;
    			int LA28_0 = input.LA(1);
    			if ((LA28_0 == 'd'))
    			{
    				alt28 = 1;
    			}
    			else if ((LA28_0 == 'D'))
    			{
    				int LA28_2 = input.LA(2);
    				if ((LA28_2 == 'a'))
    				{
    					alt28 = 2;
    				}
    				else if ((LA28_2 == 'A'))
    				{
    					alt28 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d28s2 =
    						new NoViableAltException("", 16, 2, input, 2);
    
    					throw nvae_d28s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d28s0 =
    					new NoViableAltException("", 16, 0, input, 1);
    
    				throw nvae_d28s0;
    			}
    			switch (alt28) 
    			{
    				case 1 :
    					{
    					Match("das"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Das"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("DAS"); 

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
    // $ANTLR end "DAS"
    [GrammarRule("DECADE")]
    private void mDECADE()
    	{
    		try
    		{
    			int _type = DECADE;
    			int _channel = DefaultTokenChannel;
    		
    			int alt29 = 6;
    			int LA29_0 = input.LA(1);
    			if ((LA29_0 == 'j'))
    			{
    				int LA29_1 = input.LA(2);
    				if ((LA29_1 == 'z'))
    				{
    					alt29 = 1;
    				}
    				else if ((LA29_1 == 'a'))
    				{
    					alt29 = 4;
    				}
    				else 
    				{
    					NoViableAltException nvae_d29s1 =
    						new NoViableAltException("", 17, 1, input, 2);
    
    					throw nvae_d29s1;
    				}
    			}
    			else if ((LA29_0 == 'J'))
    			{
    				switch (input.LA(2))
    				{
    				case 'z':
    					{
    					alt29 = 2;
    					}
    					break;
    				case 'Z':
    					{
    					alt29 = 3;
    					}
    					break;
    				case 'a':
    					{
    					alt29 = 5;
    					}
    					break;
    				case 'A':
    					{
    					alt29 = 6;
    					}
    					break;
    				default:
    					{
    						NoViableAltException nvae_d29s2 =
    							new NoViableAltException("", 17, 2, input, 2);
    
    						throw nvae_d29s2;
    					}
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d29s0 =
    					new NoViableAltException("", 17, 0, input, 1);
    
    				throw nvae_d29s0;
    			}
    			switch (alt29) 
    			{
    				case 1 :
    					{
    					Match("jz."); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Jz."); 

    					}
    					break;
    				case 3 :
    					{
    					Match("JZ."); 

    					}
    					break;
    				case 4 :
    					{
    					Match("jahrzehnt"); 

    					}
    					break;
    				case 5 :
    					{
    					Match("Jahrzehnt"); 

    					}
    					break;
    				case 6 :
    					{
    					Match("JAHRZEHNT"); 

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
    // $ANTLR end "DECADE"
    [GrammarRule("DER")]
    private void mDER()
    	{
    		try
    		{
    			int _type = DER;
    			int _channel = DefaultTokenChannel;
    		
    			int alt30 = 3;
    			int LA30_0 = input.LA(1);
    			if ((LA30_0 == 'd'))
    			{
    				alt30 = 1;
    			}
    			else if ((LA30_0 == 'D'))
    			{
    				int LA30_2 = input.LA(2);
    				if ((LA30_2 == 'e'))
    				{
    					alt30 = 2;
    				}
    				else if ((LA30_2 == 'E'))
    				{
    					alt30 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d30s2 =
    						new NoViableAltException("", 18, 2, input, 2);
    
    					throw nvae_d30s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d30s0 =
    					new NoViableAltException("", 18, 0, input, 1);
    
    				throw nvae_d30s0;
    			}
    			switch (alt30) 
    			{
    				case 1 :
    					{
    					Match("der"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Der"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("DER"); 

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
    // $ANTLR end "DER"
    [GrammarRule("DES")]
    private void mDES()
    	{
    		try
    		{
    			int _type = DES;
    			int _channel = DefaultTokenChannel;
    		
    			int alt31 = 3;
    			int LA31_0 = input.LA(1);
    			if ((LA31_0 == 'd'))
    			{
    				alt31 = 1;
    			}
    			else if ((LA31_0 == 'D'))
    			{
    				int LA31_2 = input.LA(2);
    				if ((LA31_2 == 'e'))
    				{
    					alt31 = 2;
    				}
    				else if ((LA31_2 == 'E'))
    				{
    					alt31 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d31s2 =
    						new NoViableAltException("", 19, 2, input, 2);
    
    					throw nvae_d31s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d31s0 =
    					new NoViableAltException("", 19, 0, input, 1);
    
    				throw nvae_d31s0;
    			}
    			switch (alt31) 
    			{
    				case 1 :
    					{
    					Match("des"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Des"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("DES"); 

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
    // $ANTLR end "DES"
    [GrammarRule("DECEMBER")]
    private void mDECEMBER()
    	{
    		try
    		{
    			int _type = DECEMBER;
    			int _channel = DefaultTokenChannel;
    		
    			int alt32 = 3;
    			int LA32_0 = input.LA(1);
    			if ((LA32_0 == 'd'))
    			{
    				alt32 = 1;
    			}
    			else if ((LA32_0 == 'D'))
    			{
    				int LA32_2 = input.LA(2);
    				if ((LA32_2 == 'e'))
    				{
    					alt32 = 2;
    				}
    				else if ((LA32_2 == 'E'))
    				{
    					alt32 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d32s2 =
    						new NoViableAltException("", 20, 2, input, 2);
    
    					throw nvae_d32s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d32s0 =
    					new NoViableAltException("", 20, 0, input, 1);
    
    				throw nvae_d32s0;
    			}
    			switch (alt32) 
    			{
    				case 1 :
    					{
    					Match("dezember"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Dezember"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("DEZEMBER"); 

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
    // $ANTLR end "DECEMBER"
    [GrammarRule("DEC")]
    private void mDEC()
    	{
    		try
    		{
    			int _type = DEC;
    			int _channel = DefaultTokenChannel;
    		
    			int alt33 = 3;
    			int LA33_0 = input.LA(1);
    			if ((LA33_0 == 'd'))
    			{
    				alt33 = 1;
    			}
    			else if ((LA33_0 == 'D'))
    			{
    				int LA33_2 = input.LA(2);
    				if ((LA33_2 == 'e'))
    				{
    					alt33 = 2;
    				}
    				else if ((LA33_2 == 'E'))
    				{
    					alt33 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d33s2 =
    						new NoViableAltException("", 21, 2, input, 2);
    
    					throw nvae_d33s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d33s0 =
    					new NoViableAltException("", 21, 0, input, 1);
    
    				throw nvae_d33s0;
    			}
    			switch (alt33) 
    			{
    				case 1 :
    					{
    					Match("dez"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Dez"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("DEZ"); 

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
    // $ANTLR end "DEC"
    [GrammarRule("EARLY")]
    private void mEARLY()
    	{
    		try
    		{
    			int _type = EARLY;
    			int _channel = DefaultTokenChannel;
    		
    			int alt34 = 9;
    			int LA34_0 = input.LA(1);
    			if ((LA34_0 == 'f'))
    			{
    				int LA34_1 = input.LA(2);
    				if ((LA34_1 == 'r'))
    				{
    					int LA34_4 = input.LA(3);
    					if ((LA34_4 == '\u00fc'))
    					{
    						int LA34_7 = input.LA(4);
    						if ((LA34_7 == 'h'))
    						{
    							int LA34_10 = input.LA(5);
    							if ((LA34_10 == 'e'))
    							{
    								int LA34_13 = input.LA(6);
    								if ((LA34_13 == 's'))
    								{
    									alt34 = 7;
    								}
    								else 
    								{
    									alt34 = 4;
    								}
    							}
    							else 
    							{
    								alt34 = 1;
    							}
    						}
    						else 
    						{
    							NoViableAltException nvae_d34s7 =
    								new NoViableAltException("", 22, 6, input, 4);
    
    							throw nvae_d34s7;
    						}
    					}
    					else 
    					{
    						NoViableAltException nvae_d34s4 =
    							new NoViableAltException("", 22, 3, input, 3);
    
    						throw nvae_d34s4;
    					}
    				}
    				else 
    				{
    					NoViableAltException nvae_d34s1 =
    						new NoViableAltException("", 22, 1, input, 2);
    
    					throw nvae_d34s1;
    				}
    			}
    			else if ((LA34_0 == 'F'))
    			{
    				int LA34_2 = input.LA(2);
    				if ((LA34_2 == 'r'))
    				{
    					int LA34_6 = input.LA(3);
    					if ((LA34_6 == '\u00fc'))
    					{
    						int LA34_9 = input.LA(4);
    						if ((LA34_9 == 'h'))
    						{
    							int LA34_12 = input.LA(5);
    							if ((LA34_12 == 'e'))
    							{
    								int LA34_15 = input.LA(6);
    								if ((LA34_15 == 's'))
    								{
    									alt34 = 8;
    								}
    								else 
    								{
    									alt34 = 5;
    								}
    							}
    							else 
    							{
    								alt34 = 2;
    							}
    						}
    						else 
    						{
    							NoViableAltException nvae_d34s8 =
    								new NoViableAltException("", 22, 7, input, 4);
    
    							throw nvae_d34s8;
    						}
    					}
    					else 
    					{
    						NoViableAltException nvae_d34s5 =
    							new NoViableAltException("", 22, 4, input, 3);
    
    						throw nvae_d34s5;
    					}
    				}
    				else if ((LA34_2 == 'R'))
    				{
    					int LA34_7 = input.LA(3);
    					if ((LA34_7 == '\u00dc'))
    					{
    						int LA34_10 = input.LA(4);
    						if ((LA34_10 == 'H'))
    						{
    							int LA34_13 = input.LA(5);
    							if ((LA34_13 == 'E'))
    							{
    								int LA34_16 = input.LA(6);
    								if ((LA34_16 == 'S'))
    								{
    									alt34 = 9;
    								}
    								else 
    								{
    									alt34 = 6;
    								}
    							}
    							else 
    							{
    								alt34 = 3;
    							}
    						}
    						else 
    						{
    							NoViableAltException nvae_d34s9 =
    								new NoViableAltException("", 22, 8, input, 4);
    
    							throw nvae_d34s9;
    						}
    					}
    					else 
    					{
    						NoViableAltException nvae_d34s6 =
    							new NoViableAltException("", 22, 5, input, 3);
    
    						throw nvae_d34s6;
    					}
    				}
    				else 
    				{
    					NoViableAltException nvae_d34s2 =
    						new NoViableAltException("", 22, 2, input, 2);
    
    					throw nvae_d34s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d34s0 =
    					new NoViableAltException("", 22, 0, input, 1);
    
    				throw nvae_d34s0;
    			}
    			switch (alt34) 
    			{
    				case 1 :
    					{
    					Match("früh"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Früh"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("FRÜH"); 

    					}
    					break;
    				case 4 :
    					{
    					Match("frühe"); 

    					}
    					break;
    				case 5 :
    					{
    					Match("Frühe"); 

    					}
    					break;
    				case 6 :
    					{
    					Match("FRÜHE"); 

    					}
    					break;
    				case 7 :
    					{
    					Match("frühes"); 

    					}
    					break;
    				case 8 :
    					{
    					Match("Frühes"); 

    					}
    					break;
    				case 9 :
    					{
    					Match("FRÜHES"); 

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
    // $ANTLR end "EARLY"
    [GrammarRule("END")]
    private void mEND()
    	{
    		try
    		{
    			int _type = END;
    			int _channel = DefaultTokenChannel;
    		
    			int alt35 = 3;
    			int LA35_0 = input.LA(1);
    			if ((LA35_0 == 'e'))
    			{
    				alt35 = 1;
    			}
    			else if ((LA35_0 == 'E'))
    			{
    				int LA35_2 = input.LA(2);
    				if ((LA35_2 == 'n'))
    				{
    					alt35 = 2;
    				}
    				else if ((LA35_2 == 'N'))
    				{
    					alt35 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d35s2 =
    						new NoViableAltException("", 23, 2, input, 2);
    
    					throw nvae_d35s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d35s0 =
    					new NoViableAltException("", 23, 0, input, 1);
    
    				throw nvae_d35s0;
    			}
    			switch (alt35) 
    			{
    				case 1 :
    					{
    					Match("ende"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Ende"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("ENDE"); 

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
    // $ANTLR end "END"
    [GrammarRule("FALL")]
    private void mFALL()
    	{
    		try
    		{
    			int _type = FALL;
    			int _channel = DefaultTokenChannel;
    		
    			int alt36 = 3;
    			int LA36_0 = input.LA(1);
    			if ((LA36_0 == 'h'))
    			{
    				alt36 = 1;
    			}
    			else if ((LA36_0 == 'H'))
    			{
    				int LA36_2 = input.LA(2);
    				if ((LA36_2 == 'e'))
    				{
    					alt36 = 2;
    				}
    				else if ((LA36_2 == 'E'))
    				{
    					alt36 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d36s2 =
    						new NoViableAltException("", 24, 2, input, 2);
    
    					throw nvae_d36s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d36s0 =
    					new NoViableAltException("", 24, 0, input, 1);
    
    				throw nvae_d36s0;
    			}
    			switch (alt36) 
    			{
    				case 1 :
    					{
    					Match("herbst"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Herbst"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("HERBST"); 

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
    // $ANTLR end "FALL"
    [GrammarRule("FEBRUARY")]
    private void mFEBRUARY()
    	{
    		try
    		{
    			int _type = FEBRUARY;
    			int _channel = DefaultTokenChannel;
    		
    			int alt37 = 3;
    			int LA37_0 = input.LA(1);
    			if ((LA37_0 == 'f'))
    			{
    				alt37 = 1;
    			}
    			else if ((LA37_0 == 'F'))
    			{
    				int LA37_2 = input.LA(2);
    				if ((LA37_2 == 'e'))
    				{
    					alt37 = 2;
    				}
    				else if ((LA37_2 == 'E'))
    				{
    					alt37 = 3;
    				}
    				else 
    				{
    					NoViableAltException nvae_d37s2 =
    						new NoViableAltException("", 25, 2, input, 2);
    
    					throw nvae_d37s2;
    				}
    			}
    			else 
    			{
    				NoViableAltException nvae_d37s0 =
    					new NoViableAltException("", 25, 0, input, 1);
    
    				throw nvae_d37s0;
    			}
    			switch (alt37) 
    			{
    				case 1 :
    					{
    					Match("februar"); 

    					}
    					break;
    				case 2 :
    					{
    					Match("Februar"); 

    					}
    					break;
    				case 3 :
    					{
    					Match("FEBRUAR"); 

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
    // $ANTLR end "FEBRUARY"
}
}
