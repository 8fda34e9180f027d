using System;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
	[System.CLSCompliant(false)]
	internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
	{
		public const int EOF=-1;
		public const int ABOUT=4;
		public const int AD=5;
		public const int AFTER=6;
		public const int AM=7;
		public const int AND=8;
		public const int APOSTROPHE=9;
		public const int APPROXIMATELY=10;
		public const int APR=11;
		public const int APRIL=12;
		public const int AROUND=13;
		public const int AT=14;
		public const int AUG=15;
		public const int AUGUST=16;
		public const int AUSTRAL=17;
		public const int AUTUMN=18;
		public const int BC=19;
		public const int BCE=20;
		public const int BEGINNING=21;
		public const int BETWEEN=22;
		public const int CA=23;
		public const int CATCH_ALL=24;
		public const int CE=25;
		public const int CENT=26;
		public const int CENTS=27;
		public const int CENTURIES=28;
		public const int CENTURY=29;
		public const int CIRCA=30;
		public const int CLOSE=31;
		public const int COLON=32;
		public const int COMMA=33;
		public const int DASH=34;
		public const int DEC=35;
		public const int DECADE=36;
		public const int DECEMBER=37;
		public const int DIGIT=38;
		public const int EARLY=39;
		public const int EIGHT=40;
		public const int EIGHTEEN=41;
		public const int EIGHTEENTH=42;
		public const int EIGHTH=43;
		public const int EIGHTIES=44;
		public const int EIGHTIETH=45;
		public const int EIGHTY=46;
		public const int ELEVEN=47;
		public const int ELEVENTH=48;
		public const int END=49;
		public const int FALL=50;
		public const int FEB=51;
		public const int FEBRUARY=52;
		public const int FIFTEEN=53;
		public const int FIFTEENTH=54;
		public const int FIFTH=55;
		public const int FIFTIES=56;
		public const int FIFTIETH=57;
		public const int FIFTY=58;
		public const int FIRST=59;
		public const int FIVE=60;
		public const int FORTIES=61;
		public const int FORTY=62;
		public const int FOUR=63;
		public const int FOURTEEN=64;
		public const int FOURTEENTH=65;
		public const int FOURTH=66;
		public const int FOURTIETH=67;
		public const int FRI=68;
		public const int FRIDAY=69;
		public const int FROM=70;
		public const int HALF=71;
		public const int HEMISPHERE=72;
		public const int HUNDRED=73;
		public const int HUNDREDS=74;
		public const int IN=75;
		public const int JAN=76;
		public const int JANUARY=77;
		public const int JUL=78;
		public const int JULY=79;
		public const int JUN=80;
		public const int JUNE=81;
		public const int LAST=82;
		public const int LATE=83;
		public const int LATER=84;
		public const int LATTER=85;
		public const int LEAST=86;
		public const int LEFT_PAREN=87;
		public const int LETTER_A=88;
		public const int LETTER_B=89;
		public const int LETTER_C=90;
		public const int LETTER_D=91;
		public const int LETTER_E=92;
		public const int LETTER_F=93;
		public const int LETTER_H=94;
		public const int LETTER_I=95;
		public const int LETTER_K=96;
		public const int LETTER_L=97;
		public const int LETTER_M=98;
		public const int LETTER_N=99;
		public const int LETTER_P=100;
		public const int LETTER_Q=101;
		public const int LETTER_S=102;
		public const int LONG_NUMBER=103;
		public const int LST=104;
		public const int MAR=105;
		public const int MARCH=106;
		public const int MAY=107;
		public const int MID=108;
		public const int MIDDLE=109;
		public const int MIDWINTER=110;
		public const int MIL=111;
		public const int MILL=112;
		public const int MILLENIA=113;
		public const int MILLENIUM=114;
		public const int MILLENNIA=115;
		public const int MILLENNIUM=116;
		public const int ML=117;
		public const int MON=118;
		public const int MONDAY=119;
		public const int ND=120;
		public const int NEAR=121;
		public const int NINE=122;
		public const int NINETEEN=123;
		public const int NINETEENTH=124;
		public const int NINETIES=125;
		public const int NINETIETH=126;
		public const int NINETY=127;
		public const int NINTEENTH=128;
		public const int NINTH=129;
		public const int NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE=130;
		public const int NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE=131;
		public const int NOV=132;
		public const int NOVEMBER=133;
		public const int OCT=134;
		public const int OCTOBER=135;
		public const int OF=136;
		public const int ON=137;
		public const int ONE=138;
		public const int ONE_DIGIT_NUMBER=139;
		public const int OR=140;
		public const int PERIOD=141;
		public const int PM=142;
		public const int QUARTER=143;
		public const int RD=144;
		public const int RIGHT_PAREN=145;
		public const int SAT=146;
		public const int SATURDAY=147;
		public const int SECOND=148;
		public const int SEP=149;
		public const int SEPT=150;
		public const int SEPTEMBER=151;
		public const int SEVEN=152;
		public const int SEVENTEEN=153;
		public const int SEVENTEENTH=154;
		public const int SEVENTH=155;
		public const int SEVENTIES=156;
		public const int SEVENTIETH=157;
		public const int SEVENTY=158;
		public const int SIX=159;
		public const int SIXTEEN=160;
		public const int SIXTEENTH=161;
		public const int SIXTH=162;
		public const int SIXTIES=163;
		public const int SIXTIETH=164;
		public const int SIXTY=165;
		public const int SLASH=166;
		public const int SOUTHERN=167;
		public const int SPRING=168;
		public const int ST=169;
		public const int SUMMER=170;
		public const int SUN=171;
		public const int SUNDAY=172;
		public const int TEN=173;
		public const int TENS=174;
		public const int TENTH=175;
		public const int TH=176;
		public const int THE=177;
		public const int THIRD=178;
		public const int THIRTEEN=179;
		public const int THIRTEENTH=180;
		public const int THIRTIES=181;
		public const int THIRTIETH=182;
		public const int THIRTY=183;
		public const int THOUSAND=184;
		public const int THOUSANDS=185;
		public const int THREE=186;
		public const int THREE_DIGIT_NUMBER=187;
		public const int THU=188;
		public const int THURSDAY=189;
		public const int TILL=190;
		public const int TO=191;
		public const int TOWARD=192;
		public const int TOWARDS=193;
		public const int TUE=194;
		public const int TUESDAY=195;
		public const int TWELFTH=196;
		public const int TWELVE=197;
		public const int TWENTIES=198;
		public const int TWENTIETH=199;
		public const int TWENTY=200;
		public const int TWO=201;
		public const int TWO_DIGIT_NUMBER=202;
		public const int UNKNOWN_WORD=203;
		public const int UNTIL=204;
		public const int VERY=205;
		public const int WED=206;
		public const int WEDNESDAY=207;
		public const int WHITESPACE=208;
		public const int WINTER=209;
		public const int WS=210;
		public const int YEAR=211;
		public const int YEARS=212;
			
		private DateReferenceGrammarEnUsLexer.DFA179 dfa179;
		private DateReferenceGrammarEnUsLexer.DFA181 dfa181;
		public override int CatchAllToken
		{
			get { return CATCH_ALL; }
		}

						
		public DateReferenceGrammarEnUsLexer() 
		{
		}
		
		public DateReferenceGrammarEnUsLexer(ICharStream input)
			: this(input, new RecognizerSharedState())
		{
		}
		
		public DateReferenceGrammarEnUsLexer(ICharStream input, RecognizerSharedState state)
			: base(input, state)
		{
		}

		public override string GrammarFileName
		{
		    get { return "DateReferenceGrammarEnUs.g";} 
		}

		// $ANTLR start "LETTER_A"
		[GrammarRule("LETTER_A")]
		private void mLETTER_A()
		{
			int _type = LETTER_A;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FOURTEENTH||input.LA(1)==LETTER_L )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_A"

		// $ANTLR start "LETTER_B"
		[GrammarRule("LETTER_B")]
		private void mLETTER_B()
		{
			int _type = LETTER_B;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FOURTH||input.LA(1)==LETTER_M )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_B"

		// $ANTLR start "LETTER_C"
		[GrammarRule("LETTER_C")]
		private void mLETTER_C()
		{
			int _type = LETTER_C;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FOURTIETH||input.LA(1)==LETTER_N )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_C"

		// $ANTLR start "LETTER_D"
		[GrammarRule("LETTER_D")]
		private void mLETTER_D()
		{
			int _type = LETTER_D;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FRI||input.LA(1)==LETTER_P )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_D"

		// $ANTLR start "LETTER_E"
		[GrammarRule("LETTER_E")]
		private void mLETTER_E()
		{
			int _type = LETTER_E;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FRIDAY||input.LA(1)==LETTER_Q )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_E"

		// $ANTLR start "LETTER_F"
		[GrammarRule("LETTER_F")]
		private void mLETTER_F()
		{
			int _type = LETTER_F;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==FROM||input.LA(1)==LETTER_S )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_F"

		// $ANTLR start "LETTER_H"
		[GrammarRule("LETTER_H")]
		private void mLETTER_H()
		{
			int _type = LETTER_H;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==HEMISPHERE||input.LA(1)==LST )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_H"

		// $ANTLR start "LETTER_I"
		[GrammarRule("LETTER_I")]
		private void mLETTER_I()
		{
			int _type = LETTER_I;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==HUNDRED||input.LA(1)==MAR )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_I"

		// $ANTLR start "LETTER_K"
		[GrammarRule("LETTER_K")]
		private void mLETTER_K()
		{
			int _type = LETTER_K;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==IN||input.LA(1)==MAY )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_K"

		// $ANTLR start "LETTER_M"
		[GrammarRule("LETTER_M")]
		private void mLETTER_M()
		{
			int _type = LETTER_M;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==JANUARY||input.LA(1)==MIDDLE )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_M"

		// $ANTLR start "LETTER_N"
		[GrammarRule("LETTER_N")]
		private void mLETTER_N()
		{
			int _type = LETTER_N;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==JUL||input.LA(1)==MIDWINTER )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_N"

		// $ANTLR start "LETTER_P"
		[GrammarRule("LETTER_P")]
		private void mLETTER_P()
		{
			int _type = LETTER_P;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==JUN||input.LA(1)==MILL )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_P"

		// $ANTLR start "LETTER_Q"
		[GrammarRule("LETTER_Q")]
		private void mLETTER_Q()
		{
			int _type = LETTER_Q;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==JUNE||input.LA(1)==MILLENIA )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_Q"

		// $ANTLR start "LETTER_L"
		[GrammarRule("LETTER_L")]
		private void mLETTER_L()
		{
			int _type = LETTER_L;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==JAN||input.LA(1)==MID )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_L"

		// $ANTLR start "LETTER_S"
		[GrammarRule("LETTER_S")]
		private void mLETTER_S()
		{
			int _type = LETTER_S;
			int _channel = DefaultTokenChannel;
			if ( input.LA(1)==LATE||input.LA(1)==MILLENNIA )
			{
				input.Consume();
			}
			else 
			{
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}


			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "LETTER_S"

		// $ANTLR start "ABOUT"
		[GrammarRule("ABOUT")]
		private void mABOUT()
		{
			int _type = ABOUT;
			int _channel = DefaultTokenChannel;
			int alt2=3;
			int LA2_0 = input.LA(1);
			
			if ( (LA2_0==LETTER_L) )
			{
				alt2 = 1;
			}
			else if ( (LA2_0==FOURTEENTH) )
			{
				int LA2_2 = input.LA(2);
				
				if ( (LA2_2==LETTER_M) )
				{
					alt2 = 2;
				}
				else if ( (LA2_2==FOURTH) )
				{
					alt2 = 3;
				}
				else 
				{
					NoViableAltException nvae_d2s2 =
						new NoViableAltException("", 1, 2, input, 2);

					throw nvae_d2s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d2s0 =
					new NoViableAltException("", 1, 0, input, 1);

				throw nvae_d2s0;
			}
			switch (alt2) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:589:7: 'about'
					{
					Match("about"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:590:7: 'About'
					{
					Match("About"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:591:7: 'ABOUT'
					{
					Match("ABOUT"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "ABOUT"

		// $ANTLR start "AD"
		[GrammarRule("AD")]
		private void mAD()
		{
			int _type = AD;
			int _channel = DefaultTokenChannel;
			int alt3=3;
			int LA3_0 = input.LA(1);
			
			if ( (LA3_0==LETTER_L) )
			{
				alt3 = 1;
			}
			else if ( (LA3_0==FOURTEENTH) )
			{
				int LA3_2 = input.LA(2);
				
				if ( (LA3_2==LETTER_P) )
				{
					alt3 = 2;
				}
				else if ( (LA3_2==FRI) )
				{
					alt3 = 3;
				}
				else 
				{
					NoViableAltException nvae_d3s2 =
						new NoViableAltException("", 2, 2, input, 2);

					throw nvae_d3s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d3s0 =
					new NoViableAltException("", 2, 0, input, 1);

				throw nvae_d3s0;
			}
			switch (alt3) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:596:5: 'ad'
					{
					Match("ad"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:597:7: 'Ad'
					{
					Match("Ad"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:598:7: 'AD'
					{
					Match("AD"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AD"

		// $ANTLR start "AFTER"
		[GrammarRule("AFTER")]
		private void mAFTER()
		{
			int _type = AFTER;
			int _channel = DefaultTokenChannel;
			int alt4=3;
			int LA4_0 = input.LA(1);
			
			if ( (LA4_0==LETTER_L) )
			{
				alt4 = 1;
			}
			else if ( (LA4_0==FOURTEENTH) )
			{
				int LA4_2 = input.LA(2);
				
				if ( (LA4_2==LETTER_S) )
				{
					alt4 = 2;
				}
				else if ( (LA4_2==FROM) )
				{
					alt4 = 3;
				}
				else 
				{
					NoViableAltException nvae_d4s2 =
						new NoViableAltException("", 3, 2, input, 2);

					throw nvae_d4s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d4s0 =
					new NoViableAltException("", 3, 0, input, 1);

				throw nvae_d4s0;
			}
			switch (alt4) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:603:8: 'after'
					{
					Match("after"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:604:8: 'After'
					{
					Match("After"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:605:8: 'AFTER'
					{
					Match("AFTER"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AFTER"

		// $ANTLR start "AM"
		[GrammarRule("AM")]
		private void mAM()
		{
			int _type = AM;
			int _channel = DefaultTokenChannel;
			int alt5=3;
			int LA5_0 = input.LA(1);
			
			if ( (LA5_0==LETTER_L) )
			{
				alt5 = 1;
			}
			else if ( (LA5_0==FOURTEENTH) )
			{
				int LA5_2 = input.LA(2);
				
				if ( (LA5_2==MIDDLE) )
				{
					alt5 = 2;
				}
				else if ( (LA5_2==JANUARY) )
				{
					alt5 = 3;
				}
				else 
				{
					NoViableAltException nvae_d5s2 =
						new NoViableAltException("", 4, 2, input, 2);

					throw nvae_d5s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d5s0 =
					new NoViableAltException("", 4, 0, input, 1);

				throw nvae_d5s0;
			}
			switch (alt5) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:610:6: 'am'
					{
					Match("am"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:611:7: 'Am'
					{
					Match("Am"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:612:7: 'AM'
					{
					Match("AM"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AM"

		// $ANTLR start "AND"
		[GrammarRule("AND")]
		private void mAND()
		{
			int _type = AND;
			int _channel = DefaultTokenChannel;
			int alt6=3;
			int LA6_0 = input.LA(1);
			
			if ( (LA6_0==LETTER_L) )
			{
				alt6 = 1;
			}
			else if ( (LA6_0==FOURTEENTH) )
			{
				int LA6_2 = input.LA(2);
				
				if ( (LA6_2==MIDWINTER) )
				{
					alt6 = 2;
				}
				else if ( (LA6_2==JUL) )
				{
					alt6 = 3;
				}
				else 
				{
					NoViableAltException nvae_d6s2 =
						new NoViableAltException("", 5, 2, input, 2);

					throw nvae_d6s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d6s0 =
					new NoViableAltException("", 5, 0, input, 1);

				throw nvae_d6s0;
			}
			switch (alt6) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:617:7: 'and'
					{
					Match("and"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:618:7: 'And'
					{
					Match("And"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:619:7: 'AND'
					{
					Match("AND"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AND"

		// $ANTLR start "APPROXIMATELY"
		[GrammarRule("APPROXIMATELY")]
		private void mAPPROXIMATELY()
		{
			int _type = APPROXIMATELY;
			int _channel = DefaultTokenChannel;
			int alt7=3;
			int LA7_0 = input.LA(1);
			
			if ( (LA7_0==LETTER_L) )
			{
				alt7 = 1;
			}
			else if ( (LA7_0==FOURTEENTH) )
			{
				int LA7_2 = input.LA(2);
				
				if ( (LA7_2==MILL) )
				{
					alt7 = 2;
				}
				else if ( (LA7_2==JUN) )
				{
					alt7 = 3;
				}
				else 
				{
					NoViableAltException nvae_d7s2 =
						new NoViableAltException("", 6, 2, input, 2);

					throw nvae_d7s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d7s0 =
					new NoViableAltException("", 6, 0, input, 1);

				throw nvae_d7s0;
			}
			switch (alt7) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:624:16: 'approximately'
					{
					Match("approximately"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:625:9: 'Approximately'
					{
					Match("Approximately"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:626:7: 'APPROXIMATELY'
					{
					Match("APPROXIMATELY"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "APPROXIMATELY"

		// $ANTLR start "APR"
		[GrammarRule("APR")]
		private void mAPR()
		{
			int _type = APR;
			int _channel = DefaultTokenChannel;
			int alt8=3;
			int LA8_0 = input.LA(1);
			
			if ( (LA8_0==LETTER_L) )
			{
				alt8 = 1;
			}
			else if ( (LA8_0==FOURTEENTH) )
			{
				int LA8_2 = input.LA(2);
				
				if ( (LA8_2==MILL) )
				{
					alt8 = 2;
				}
				else if ( (LA8_2==JUN) )
				{
					alt8 = 3;
				}
				else 
				{
					NoViableAltException nvae_d8s2 =
						new NoViableAltException("", 7, 2, input, 2);

					throw nvae_d8s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d8s0 =
					new NoViableAltException("", 7, 0, input, 1);

				throw nvae_d8s0;
			}
			switch (alt8) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:631:7: 'apr'
					{
					Match("apr"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:632:9: 'Apr'
					{
					Match("Apr"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:633:7: 'APR'
					{
					Match("APR"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "APR"

		// $ANTLR start "APRIL"
		[GrammarRule("APRIL")]
		private void mAPRIL()
		{
			int _type = APRIL;
			int _channel = DefaultTokenChannel;
			int alt9=3;
			int LA9_0 = input.LA(1);
			
			if ( (LA9_0==LETTER_L) )
			{
				alt9 = 1;
			}
			else if ( (LA9_0==FOURTEENTH) )
			{
				int LA9_2 = input.LA(2);
				
				if ( (LA9_2==MILL) )
				{
					alt9 = 2;
				}
				else if ( (LA9_2==JUN) )
				{
					alt9 = 3;
				}
				else 
				{
					NoViableAltException nvae_d9s2 =
						new NoViableAltException("", 8, 2, input, 2);

					throw nvae_d9s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d9s0 =
					new NoViableAltException("", 8, 0, input, 1);

				throw nvae_d9s0;
			}
			switch (alt9) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:638:8: 'april'
					{
					Match("april"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:639:7: 'April'
					{
					Match("April"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:640:7: 'APRIL'
					{
					Match("APRIL"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "APRIL"

		// $ANTLR start "AROUND"
		[GrammarRule("AROUND")]
		private void mAROUND()
		{
			int _type = AROUND;
			int _channel = DefaultTokenChannel;
			int alt10=3;
			int LA10_0 = input.LA(1);
			
			if ( (LA10_0==LETTER_L) )
			{
				alt10 = 1;
			}
			else if ( (LA10_0==FOURTEENTH) )
			{
				int LA10_2 = input.LA(2);
				
				if ( (LA10_2==MILLENIUM) )
				{
					alt10 = 2;
				}
				else if ( (LA10_2==LAST) )
				{
					alt10 = 3;
				}
				else 
				{
					NoViableAltException nvae_d10s2 =
						new NoViableAltException("", 9, 2, input, 2);

					throw nvae_d10s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d10s0 =
					new NoViableAltException("", 9, 0, input, 1);

				throw nvae_d10s0;
			}
			switch (alt10) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:645:8: 'around'
					{
					Match("around"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:646:9: 'Around'
					{
					Match("Around"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:647:8: 'AROUND'
					{
					Match("AROUND"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AROUND"

		// $ANTLR start "AT"
		[GrammarRule("AT")]
		private void mAT()
		{
			int _type = AT;
			int _channel = DefaultTokenChannel;
			int alt11=3;
			int LA11_0 = input.LA(1);
			
			if ( (LA11_0==LETTER_L) )
			{
				alt11 = 1;
			}
			else if ( (LA11_0==FOURTEENTH) )
			{
				int LA11_2 = input.LA(2);
				
				if ( (LA11_2==MILLENNIUM) )
				{
					alt11 = 2;
				}
				else if ( (LA11_2==LATER) )
				{
					alt11 = 3;
				}
				else 
				{
					NoViableAltException nvae_d11s2 =
						new NoViableAltException("", 10, 2, input, 2);

					throw nvae_d11s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d11s0 =
					new NoViableAltException("", 10, 0, input, 1);

				throw nvae_d11s0;
			}
			switch (alt11) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:652:4: 'at'
					{
					Match("at"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:653:6: 'At'
					{
					Match("At"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:654:6: 'AT'
					{
					Match("AT"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AT"

		// $ANTLR start "AUG"
		[GrammarRule("AUG")]
		private void mAUG()
		{
			int _type = AUG;
			int _channel = DefaultTokenChannel;
			int alt12=3;
			int LA12_0 = input.LA(1);
			
			if ( (LA12_0==LETTER_L) )
			{
				alt12 = 1;
			}
			else if ( (LA12_0==FOURTEENTH) )
			{
				int LA12_2 = input.LA(2);
				
				if ( (LA12_2==ML) )
				{
					alt12 = 2;
				}
				else if ( (LA12_2==LATTER) )
				{
					alt12 = 3;
				}
				else 
				{
					NoViableAltException nvae_d12s2 =
						new NoViableAltException("", 11, 2, input, 2);

					throw nvae_d12s2;
				}
			}
			else 
			{
				NoViableAltException nvae_d12s0 =
					new NoViableAltException("", 11, 0, input, 1);

				throw nvae_d12s0;
			}
			switch (alt12) 
			{
				case 1 :
					// DateReferenceGrammarEnUs.g:659:7: 'aug'
					{
					Match("aug"); 
			

					}
					break;
				case 2 :
					// DateReferenceGrammarEnUs.g:660:7: 'Aug'
					{
					Match("Aug"); 
			

					}
					break;
				case 3 :
					// DateReferenceGrammarEnUs.g:661:7: 'AUG'
					{
					Match("AUG"); 
			

					}
					break;

			}
			state.type = _type;
			state.channel = _channel;
		}
		// $ANTLR end "AUG"
	}
}
