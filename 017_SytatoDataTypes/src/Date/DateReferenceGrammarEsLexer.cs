#pragma warning disable CS0104
#pragma warning disable CS0108
#pragma warning disable CS1591
#pragma warning disable CS1717
#pragma warning disable CS0162


using Antlr.Runtime;
using System.Collections.Generic;
using System;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;

using IDictionary = System.Collections.IDictionary;
namespace Sytato.DataTypes.Date
{
	using System.CodeDom.Compiler;

	[System.CLSCompliant(false)]
	[GeneratedCode("ANTLR", "3.5.0.1")]
	partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
	{
		private DFA221 dfa221;

		public override int CatchAllToken { get { return 22; } }
		public DateReferenceGrammarEsLexer( ICharStream input )
			: this(input, new RecognizerSharedState())
		{
		}

		public DateReferenceGrammarEsLexer( ICharStream input, RecognizerSharedState state )
			: base(input, state)
		{
		}

		// $ANTLR start "LETTER_A"
		[GrammarRule("LETTER_A")]
		private void mLETTER_A()
		{
			try
			{
				int _type = LETTER_A;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='A'||input.LA(1)=='a'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_A"

		// $ANTLR start "LETTER_C"
		[GrammarRule("LETTER_C")]
		private void mLETTER_C()
		{
			try
			{
				int _type = LETTER_C;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='C'||input.LA(1)=='c'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_C"

		// $ANTLR start "LETTER_D"
		[GrammarRule("LETTER_D")]
		private void mLETTER_D()
		{
			try
			{
				int _type = LETTER_D;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='D'||input.LA(1)=='d'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_D"

		// $ANTLR start "LETTER_J"
		[GrammarRule("LETTER_J")]
		private void mLETTER_J()
		{
			try
			{
				int _type = LETTER_J;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='J'||input.LA(1)=='j'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_J"

		// $ANTLR start "LETTER_M"
		[GrammarRule("LETTER_M")]
		private void mLETTER_M()
		{
			try
			{
				int _type = LETTER_M;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='M'||input.LA(1)=='m'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_M"

		// $ANTLR start "LETTER_O"
		[GrammarRule("LETTER_O")]
		private void mLETTER_O()
		{
			try
			{
				int _type = LETTER_O;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='O'||input.LA(1)=='o'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_O"

		// $ANTLR start "LETTER_P"
		[GrammarRule("LETTER_P")]
		private void mLETTER_P()
		{
			try
			{
				int _type = LETTER_P;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='P'||input.LA(1)=='p'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_P"

		// $ANTLR start "LETTER_S"
		[GrammarRule("LETTER_S")]
		private void mLETTER_S()
		{
			try
			{
				int _type = LETTER_S;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='S'||input.LA(1)=='s'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_S"

		// $ANTLR start "LETTER_U"
		[GrammarRule("LETTER_U")]
		private void mLETTER_U()
		{
			try
			{
				int _type = LETTER_U;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='U'||input.LA(1)=='u'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_U"

		// $ANTLR start "LETTER_Y"
		[GrammarRule("LETTER_Y")]
		private void mLETTER_Y()
		{
			try
			{
				int _type = LETTER_Y;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='Y'||input.LA(1)=='y'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_Y"

		// $ANTLR start "LETTER_MARK_O"
		[GrammarRule("LETTER_MARK_O")]
		private void mLETTER_MARK_O()
		{
			try
			{
				int _type = LETTER_MARK_O;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				if ((input.LA(1)=='Ó'||input.LA(1)=='ó'))
				{
					input.Consume();
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					Recover(mse);
					throw mse;
				}


				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "LETTER_MARK_O"

		// $ANTLR start "ABR"
		[GrammarRule("ABR")]
		private void mABR()
		{
			try
			{
				int _type = ABR;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt1 = 3;
				try
				{
				int LA1_0 = input.LA(1);
				if ((LA1_0=='a'))
				{
					alt1 = 1;
				}
				else if ((LA1_0=='A'))
				{
					int LA1_2 = input.LA(2);
					if ((LA1_2=='b'))
					{
						alt1 = 2;
					}
					else if ((LA1_2=='B'))
					{
						alt1 = 3;
					}

					else
					{
						NoViableAltException nvae_d1s2 =
							new NoViableAltException("", 1, 2, input, 2);
						throw nvae_d1s2;
					}
				}

				else
				{
					NoViableAltException nvae_d1s0 =
						new NoViableAltException("", 1, 0, input, 1);
					throw nvae_d1s0;
				}
				}
				finally
				{
				}

				switch (alt1)
				{
				case 1 :
					{
					Match("abr"); 


					}
					break;
				case 2 :
					{
					Match("Abr"); 


					}
					break;
				case 3 :
					{
					Match("ABR"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ABR"

		// $ANTLR start "ABRIL"
		[GrammarRule("ABRIL")]
		private void mABRIL()
		{
			try
			{
				int _type = ABRIL;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt2 = 3;
				try
				{
				int LA2_0 = input.LA(1);
				if ((LA2_0=='a'))
				{
					alt2 = 1;
				}
				else if ((LA2_0=='A'))
				{
					int LA2_2 = input.LA(2);
					if ((LA2_2=='b'))
					{
						alt2 = 2;
					}
					else if ((LA2_2=='B'))
					{
						alt2 = 3;
					}

					else
					{
						NoViableAltException nvae_d2s2 =
							new NoViableAltException("", 2, 2, input, 2);
						throw nvae_d2s2;
					}
				}

				else
				{
					NoViableAltException nvae_d2s0 =
						new NoViableAltException("", 2, 0, input, 1);
					throw nvae_d2s0;
				}
				}
				finally
				{
				}

				switch (alt2)
				{
				case 1 :
					{
					Match("abril"); 


					}
					break;
				case 2 :
					{
					Match("Abril"); 


					}
					break;
				case 3 :
					{
					Match("ABRIL"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ABRIL"

		// $ANTLR start "AC"
		[GrammarRule("AC")]
		private void mAC()
		{
			try
			{
				int _type = AC;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt3 = 3;
				try
				{
				int LA3_0 = input.LA(1);
				if ((LA3_0=='a'))
				{
					alt3 = 1;
				}
				else if ((LA3_0=='A'))
				{
					int LA3_2 = input.LA(2);
					if ((LA3_2=='c'))
					{
						alt3 = 2;
					}
					else if ((LA3_2=='C'))
					{
						alt3 = 3;
					}

					else
					{
						NoViableAltException nvae_d3s2 =
							new NoViableAltException("", 3, 2, input, 2);
						throw nvae_d3s2;
					}
				}

				else
				{
					NoViableAltException nvae_d3s0 =
						new NoViableAltException("", 3, 0, input, 1);
					throw nvae_d3s0;
				}
				}
				finally
				{
				}

				switch (alt3)
				{
				case 1 :
					{
					Match("ac"); 


					}
					break;
				case 2 :
					{
					Match("Ac"); 


					}
					break;
				case 3 :
					{
					Match("AC"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AC"

		// $ANTLR start "AGO"
		[GrammarRule("AGO")]
		private void mAGO()
		{
			try
			{
				int _type = AGO;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt4 = 3;
				try
				{
				int LA4_0 = input.LA(1);
				if ((LA4_0=='a'))
				{
					alt4 = 1;
				}
				else if ((LA4_0=='A'))
				{
					int LA4_2 = input.LA(2);
					if ((LA4_2=='g'))
					{
						alt4 = 2;
					}
					else if ((LA4_2=='G'))
					{
						alt4 = 3;
					}

					else
					{
						NoViableAltException nvae_d4s2 =
							new NoViableAltException("", 4, 2, input, 2);
						throw nvae_d4s2;
					}
				}

				else
				{
					NoViableAltException nvae_d4s0 =
						new NoViableAltException("", 4, 0, input, 1);
					throw nvae_d4s0;
				}
				}
				finally
				{
				}

				switch (alt4)
				{
				case 1 :
					{
					Match("ago"); 


					}
					break;
				case 2 :
					{
					Match("Ago"); 


					}
					break;
				case 3 :
					{
					Match("AGO"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AGO"

		// $ANTLR start "AGOSTO"
		[GrammarRule("AGOSTO")]
		private void mAGOSTO()
		{
			try
			{
				int _type = AGOSTO;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt5 = 3;
				try
				{
				int LA5_0 = input.LA(1);
				if ((LA5_0=='a'))
				{
					alt5 = 1;
				}
				else if ((LA5_0=='A'))
				{
					int LA5_2 = input.LA(2);
					if ((LA5_2=='g'))
					{
						alt5 = 2;
					}
					else if ((LA5_2=='G'))
					{
						alt5 = 3;
					}

					else
					{
						NoViableAltException nvae_d5s2 =
							new NoViableAltException("", 5, 2, input, 2);
						throw nvae_d5s2;
					}
				}

				else
				{
					NoViableAltException nvae_d5s0 =
						new NoViableAltException("", 5, 0, input, 1);
					throw nvae_d5s0;
				}
				}
				finally
				{
				}

				switch (alt5)
				{
				case 1 :
					{
					Match("agosto"); 


					}
					break;
				case 2 :
					{
					Match("Agosto"); 


					}
					break;
				case 3 :
					{
					Match("AGOSTO"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AGOSTO"

		// $ANTLR start "AL"
		[GrammarRule("AL")]
		private void mAL()
		{
			try
			{
				int _type = AL;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt6 = 3;
				try
				{
				int LA6_0 = input.LA(1);
				if ((LA6_0=='a'))
				{
					alt6 = 1;
				}
				else if ((LA6_0=='A'))
				{
					int LA6_2 = input.LA(2);
					if ((LA6_2=='l'))
					{
						alt6 = 2;
					}
					else if ((LA6_2=='L'))
					{
						alt6 = 3;
					}

					else
					{
						NoViableAltException nvae_d6s2 =
							new NoViableAltException("", 6, 2, input, 2);
						throw nvae_d6s2;
					}
				}

				else
				{
					NoViableAltException nvae_d6s0 =
						new NoViableAltException("", 6, 0, input, 1);
					throw nvae_d6s0;
				}
				}
				finally
				{
				}

				switch (alt6)
				{
				case 1 :
					{
					Match("al"); 


					}
					break;
				case 2 :
					{
					Match("Al"); 


					}
					break;
				case 3 :
					{
					Match("AL"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AL"

		// $ANTLR start "ALREDEDOR"
		[GrammarRule("ALREDEDOR")]
		private void mALREDEDOR()
		{
			try
			{
				int _type = ALREDEDOR;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt7 = 3;
				try
				{
				int LA7_0 = input.LA(1);
				if ((LA7_0=='a'))
				{
					alt7 = 1;
				}
				else if ((LA7_0=='A'))
				{
					int LA7_2 = input.LA(2);
					if ((LA7_2=='l'))
					{
						alt7 = 2;
					}
					else if ((LA7_2=='L'))
					{
						alt7 = 3;
					}

					else
					{
						NoViableAltException nvae_d7s2 =
							new NoViableAltException("", 7, 2, input, 2);
						throw nvae_d7s2;
					}
				}

				else
				{
					NoViableAltException nvae_d7s0 =
						new NoViableAltException("", 7, 0, input, 1);
					throw nvae_d7s0;
				}
				}
				finally
				{
				}

				switch (alt7)
				{
				case 1 :
					{
					Match("alrededor"); 


					}
					break;
				case 2 :
					{
					Match("Alrededor"); 


					}
					break;
				case 3 :
					{
					Match("ALREDEDOR"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ALREDEDOR"

		// $ANTLR start "ALREDEDORES"
		[GrammarRule("ALREDEDORES")]
		private void mALREDEDORES()
		{
			try
			{
				int _type = ALREDEDORES;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt8 = 3;
				try
				{
				int LA8_0 = input.LA(1);
				if ((LA8_0=='a'))
				{
					alt8 = 1;
				}
				else if ((LA8_0=='A'))
				{
					int LA8_2 = input.LA(2);
					if ((LA8_2=='l'))
					{
						alt8 = 2;
					}
					else if ((LA8_2=='L'))
					{
						alt8 = 3;
					}

					else
					{
						NoViableAltException nvae_d8s2 =
							new NoViableAltException("", 8, 2, input, 2);
						throw nvae_d8s2;
					}
				}

				else
				{
					NoViableAltException nvae_d8s0 =
						new NoViableAltException("", 8, 0, input, 1);
					throw nvae_d8s0;
				}
				}
				finally
				{
				}

				switch (alt8)
				{
				case 1 :
					{
					Match("alrededores"); 


					}
					break;
				case 2 :
					{
					Match("Alrededores"); 


					}
					break;
				case 3 :
					{
					Match("ALREDEDORES"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ALREDEDORES"

		// $ANTLR start "AM"
		[GrammarRule("AM")]
		private void mAM()
		{
			try
			{
				int _type = AM;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt9 = 3;
				try
				{
				int LA9_0 = input.LA(1);
				if ((LA9_0=='a'))
				{
					alt9 = 1;
				}
				else if ((LA9_0=='A'))
				{
					int LA9_2 = input.LA(2);
					if ((LA9_2=='m'))
					{
						alt9 = 2;
					}
					else if ((LA9_2=='M'))
					{
						alt9 = 3;
					}

					else
					{
						NoViableAltException nvae_d9s2 =
							new NoViableAltException("", 9, 2, input, 2);
						throw nvae_d9s2;
					}
				}

				else
				{
					NoViableAltException nvae_d9s0 =
						new NoViableAltException("", 9, 0, input, 1);
					throw nvae_d9s0;
				}
				}
				finally
				{
				}

				switch (alt9)
				{
				case 1 :
					{
					Match("am"); 


					}
					break;
				case 2 :
					{
					Match("Am"); 


					}
					break;
				case 3 :
					{
					Match("AM"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AM"

		// $ANTLR start "ANO"
		[GrammarRule("ANO")]
		private void mANO()
		{
			try
			{
				int _type = ANO;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt10 = 6;
				try
				{
				int LA10_0 = input.LA(1);
				if ((LA10_0=='a'))
				{
					int LA10_1 = input.LA(2);
					if ((LA10_1=='n'))
					{
						alt10 = 1;
					}
					else if ((LA10_1=='ñ'))
					{
						alt10 = 4;
					}

					else
					{
						NoViableAltException nvae_d10s1 =
							new NoViableAltException("", 10, 1, input, 2);
						throw nvae_d10s1;
					}
				}

				else if ((LA10_0=='A'))
				{
					int LA10_2 = input.LA(2);
					if ((LA10_2=='n'))
					{
						alt10 = 2;
					}

					else if ((LA10_2=='N'))
					{
						alt10 = 3;
					}

					else if ((LA10_2=='ñ'))
					{
						alt10 = 5;
					}

					else if ((LA10_2=='Ñ'))
					{
						alt10 = 6;
					}

					else
					{
						NoViableAltException nvae_d10s2 =
							new NoViableAltException("", 10, 2, input, 2);
						throw nvae_d10s2;
					}
				}

				else
				{
					NoViableAltException nvae_d10s0 =
						new NoViableAltException("", 10, 0, input, 1);
					throw nvae_d10s0;
				}
				}
				finally
				{
				}

				switch (alt10)
				{
				case 1 :
					{
					Match("ano"); 


					}
					break;
				case 2 :
					{
					Match("Ano"); 


					}
					break;
				case 3 :
					{
					Match("ANO"); 


					}
					break;
				case 4 :
					{
					Match("año"); 


					}
					break;
				case 5 :
					{
					Match("Año"); 


					}
					break;
				case 6 :
					{
					Match("AÑO"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ANO"

		// $ANTLR start "ANOS"
		[GrammarRule("ANOS")]
		private void mANOS()
		{
			try
			{
				int _type = ANOS;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt11 = 6;
				try
				{
				int LA11_0 = input.LA(1);
				if ((LA11_0=='a'))
				{
					int LA11_1 = input.LA(2);
					if ((LA11_1=='n'))
					{
						alt11 = 1;
					}
					else if ((LA11_1=='ñ'))
					{
						alt11 = 4;
					}

					else
					{
						NoViableAltException nvae_d11s1 =
							new NoViableAltException("", 11, 1, input, 2);
						throw nvae_d11s1;
					}
				}

				else if ((LA11_0=='A'))
				{
					int LA11_2 = input.LA(2);
					if ((LA11_2=='n'))
					{
						alt11 = 2;
					}

					else if ((LA11_2=='N'))
					{
						alt11 = 3;
					}

					else if ((LA11_2=='ñ'))
					{
						alt11 = 5;
					}

					else if ((LA11_2=='Ñ'))
					{
						alt11 = 6;
					}

					else
					{
						NoViableAltException nvae_d11s2 =
							new NoViableAltException("", 11, 2, input, 2);
						throw nvae_d11s2;
					}
				}

				else
				{
					NoViableAltException nvae_d11s0 =
						new NoViableAltException("", 11, 0, input, 1);
					throw nvae_d11s0;
				}
				}
				finally
				{
				}

				switch (alt11)
				{
				case 1 :
					{
					Match("anos"); 


					}
					break;
				case 2 :
					{
					Match("Anos"); 


					}
					break;
				case 3 :
					{
					Match("ANOS"); 


					}
					break;
				case 4 :
					{
					Match("años"); 


					}
					break;
				case 5 :
					{
					Match("Años"); 


					}
					break;
				case 6 :
					{
					Match("AÑOS"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ANOS"

		// $ANTLR start "ANTES"
		[GrammarRule("ANTES")]
		private void mANTES()
		{
			try
			{
				int _type = ANTES;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt12 = 3;
				try
				{
				int LA12_0 = input.LA(1);
				if ((LA12_0=='a'))
				{
					alt12 = 1;
				}
				else if ((LA12_0=='A'))
				{
					int LA12_2 = input.LA(2);
					if ((LA12_2=='n'))
					{
						alt12 = 2;
					}
					else if ((LA12_2=='N'))
					{
						alt12 = 3;
					}

					else
					{
						NoViableAltException nvae_d12s2 =
							new NoViableAltException("", 12, 2, input, 2);
						throw nvae_d12s2;
					}
				}

				else
				{
					NoViableAltException nvae_d12s0 =
						new NoViableAltException("", 12, 0, input, 1);
					throw nvae_d12s0;
				}
				}
				finally
				{
				}

				switch (alt12)
				{
				case 1 :
					{
					Match("antes"); 


					}
					break;
				case 2 :
					{
					Match("Antes"); 


					}
					break;
				case 3 :
					{
					Match("ANTES"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "ANTES"

		// $ANTLR start "APROX"
		[GrammarRule("APROX")]
		private void mAPROX()
		{
			try
			{
				int _type = APROX;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt13 = 3;
				try
				{
				int LA13_0 = input.LA(1);
				if ((LA13_0=='a'))
				{
					alt13 = 1;
				}
				else if ((LA13_0=='A'))
				{
					int LA13_2 = input.LA(2);
					if ((LA13_2=='p'))
					{
						alt13 = 2;
					}
					else if ((LA13_2=='P'))
					{
						alt13 = 3;
					}

					else
					{
						NoViableAltException nvae_d13s2 =
							new NoViableAltException("", 13, 2, input, 2);
						throw nvae_d13s2;
					}
				}

				else
				{
					NoViableAltException nvae_d13s0 =
						new NoViableAltException("", 13, 0, input, 1);
					throw nvae_d13s0;
				}
				}
				finally
				{
				}

				switch (alt13)
				{
				case 1 :
					{
					Match("aprox"); 


					}
					break;
				case 2 :
					{
					Match("Aprox"); 


					}
					break;
				case 3 :
					{
					Match("APROX"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "APROX"

		// $ANTLR start "APROXIMADAMENTE"
		[GrammarRule("APROXIMADAMENTE")]
		private void mAPROXIMADAMENTE()
		{
			try
			{
				int _type = APROXIMADAMENTE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt14 = 3;
				try
				{
				int LA14_0 = input.LA(1);
				if ((LA14_0=='a'))
				{
					alt14 = 1;
				}
				else if ((LA14_0=='A'))
				{
					int LA14_2 = input.LA(2);
					if ((LA14_2=='p'))
					{
						alt14 = 2;
					}
					else if ((LA14_2=='P'))
					{
						alt14 = 3;
					}

					else
					{
						NoViableAltException nvae_d14s2 =
							new NoViableAltException("", 14, 2, input, 2);
						throw nvae_d14s2;
					}
				}

				else
				{
					NoViableAltException nvae_d14s0 =
						new NoViableAltException("", 14, 0, input, 1);
					throw nvae_d14s0;
				}
				}
				finally
				{
				}

				switch (alt14)
				{
				case 1 :
					{
					Match("aproximadamente"); 


					}
					break;
				case 2 :
					{
					Match("Aproximadamente"); 


					}
					break;
				case 3 :
					{
					Match("APROXIMADAMENTE"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "APROXIMADAMENTE"

		// $ANTLR start "AUSTRAL"
		[GrammarRule("AUSTRAL")]
		private void mAUSTRAL()
		{
			try
			{
				int _type = AUSTRAL;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt15 = 3;
				try
				{
				int LA15_0 = input.LA(1);
				if ((LA15_0=='a'))
				{
					alt15 = 1;
				}
				else if ((LA15_0=='A'))
				{
					int LA15_2 = input.LA(2);
					if ((LA15_2=='u'))
					{
						alt15 = 2;
					}
					else if ((LA15_2=='U'))
					{
						alt15 = 3;
					}

					else
					{
						NoViableAltException nvae_d15s2 =
							new NoViableAltException("", 15, 2, input, 2);
						throw nvae_d15s2;
					}
				}

				else
				{
					NoViableAltException nvae_d15s0 =
						new NoViableAltException("", 15, 0, input, 1);
					throw nvae_d15s0;
				}
				}
				finally
				{
				}

				switch (alt15)
				{
				case 1 :
					{
					Match("austral"); 


					}
					break;
				case 2 :
					{
					Match("Austral"); 


					}
					break;
				case 3 :
					{
					Match("AUSTRAL"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "AUSTRAL"

		// $ANTLR start "CA"
		[GrammarRule("CA")]
		private void mCA()
		{
			try
			{
				int _type = CA;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt16 = 3;
				try
				{
				int LA16_0 = input.LA(1);
				if ((LA16_0=='c'))
				{
					alt16 = 1;
				}
				else if ((LA16_0=='C'))
				{
					int LA16_2 = input.LA(2);
					if ((LA16_2=='a'))
					{
						alt16 = 2;
					}
					else if ((LA16_2=='A'))
					{
						alt16 = 3;
					}

					else
					{
						NoViableAltException nvae_d16s2 =
							new NoViableAltException("", 16, 2, input, 2);
						throw nvae_d16s2;
					}
				}

				else
				{
					NoViableAltException nvae_d16s0 =
						new NoViableAltException("", 16, 0, input, 1);
					throw nvae_d16s0;
				}
				}
				finally
				{
				}

				switch (alt16)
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
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CA"

		// $ANTLR start "CASI"
		[GrammarRule("CASI")]
		private void mCASI()
		{
			try
			{
				int _type = CASI;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt17 = 3;
				try
				{
				int LA17_0 = input.LA(1);
				if ((LA17_0=='c'))
				{
					alt17 = 1;
				}
				else if ((LA17_0=='C'))
				{
					int LA17_2 = input.LA(2);
					if ((LA17_2=='a'))
					{
						alt17 = 2;
					}
					else if ((LA17_2=='A'))
					{
						alt17 = 3;
					}

					else
					{
						NoViableAltException nvae_d17s2 =
							new NoViableAltException("", 17, 2, input, 2);
						throw nvae_d17s2;
					}
				}

				else
				{
					NoViableAltException nvae_d17s0 =
						new NoViableAltException("", 17, 0, input, 1);
					throw nvae_d17s0;
				}
				}
				finally
				{
				}

				switch (alt17)
				{
				case 1 :
					{
					Match("casi"); 


					}
					break;
				case 2 :
					{
					Match("Casi"); 


					}
					break;
				case 3 :
					{
					Match("CASI"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CASI"

		// $ANTLR start "CATORCE"
		[GrammarRule("CATORCE")]
		private void mCATORCE()
		{
			try
			{
				int _type = CATORCE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt18 = 3;
				try
				{
				int LA18_0 = input.LA(1);
				if ((LA18_0=='c'))
				{
					alt18 = 1;
				}
				else if ((LA18_0=='C'))
				{
					int LA18_2 = input.LA(2);
					if ((LA18_2=='a'))
					{
						alt18 = 2;
					}
					else if ((LA18_2=='A'))
					{
						alt18 = 3;
					}

					else
					{
						NoViableAltException nvae_d18s2 =
							new NoViableAltException("", 18, 2, input, 2);
						throw nvae_d18s2;
					}
				}

				else
				{
					NoViableAltException nvae_d18s0 =
						new NoViableAltException("", 18, 0, input, 1);
					throw nvae_d18s0;
				}
				}
				finally
				{
				}

				switch (alt18)
				{
				case 1 :
					{
					Match("catorce"); 


					}
					break;
				case 2 :
					{
					Match("Catorce"); 


					}
					break;
				case 3 :
					{
					Match("CATORCE"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CATORCE"

		// $ANTLR start "CATORCEAVA"
		[GrammarRule("CATORCEAVA")]
		private void mCATORCEAVA()
		{
			try
			{
				int _type = CATORCEAVA;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt19 = 3;
				try
				{
				int LA19_0 = input.LA(1);
				if ((LA19_0=='c'))
				{
					alt19 = 1;
				}
				else if ((LA19_0=='C'))
				{
					int LA19_2 = input.LA(2);
					if ((LA19_2=='a'))
					{
						alt19 = 2;
					}
					else if ((LA19_2=='A'))
					{
						alt19 = 3;
					}

					else
					{
						NoViableAltException nvae_d19s2 =
							new NoViableAltException("", 19, 2, input, 2);
						throw nvae_d19s2;
					}
				}

				else
				{
					NoViableAltException nvae_d19s0 =
						new NoViableAltException("", 19, 0, input, 1);
					throw nvae_d19s0;
				}
				}
				finally
				{
				}

				switch (alt19)
				{
				case 1 :
					{
					Match("catorceava"); 


					}
					break;
				case 2 :
					{
					Match("Catorceava"); 


					}
					break;
				case 3 :
					{
					Match("CATORCEAVA"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CATORCEAVA"

		// $ANTLR start "CATORCEAVO"
		[GrammarRule("CATORCEAVO")]
		private void mCATORCEAVO()
		{
			try
			{
				int _type = CATORCEAVO;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt20 = 3;
				try
				{
				int LA20_0 = input.LA(1);
				if ((LA20_0=='c'))
				{
					alt20 = 1;
				}
				else if ((LA20_0=='C'))
				{
					int LA20_2 = input.LA(2);
					if ((LA20_2=='a'))
					{
						alt20 = 2;
					}
					else if ((LA20_2=='A'))
					{
						alt20 = 3;
					}

					else
					{
						NoViableAltException nvae_d20s2 =
							new NoViableAltException("", 20, 2, input, 2);
						throw nvae_d20s2;
					}
				}

				else
				{
					NoViableAltException nvae_d20s0 =
						new NoViableAltException("", 20, 0, input, 1);
					throw nvae_d20s0;
				}
				}
				finally
				{
				}

				switch (alt20)
				{
				case 1 :
					{
					Match("catorceavo"); 


					}
					break;
				case 2 :
					{
					Match("Catorceavo"); 


					}
					break;
				case 3 :
					{
					Match("CATORCEAVO"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CATORCEAVO"

		// $ANTLR start "CERCA"
		[GrammarRule("CERCA")]
		private void mCERCA()
		{
			try
			{
				int _type = CERCA;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt21 = 3;
				try
				{
				int LA21_0 = input.LA(1);
				if ((LA21_0=='c'))
				{
					alt21 = 1;
				}
				else if ((LA21_0=='C'))
				{
					int LA21_2 = input.LA(2);
					if ((LA21_2=='e'))
					{
						alt21 = 2;
					}
					else if ((LA21_2=='E'))
					{
						alt21 = 3;
					}

					else
					{
						NoViableAltException nvae_d21s2 =
							new NoViableAltException("", 21, 2, input, 2);
						throw nvae_d21s2;
					}
				}

				else
				{
					NoViableAltException nvae_d21s0 =
						new NoViableAltException("", 21, 0, input, 1);
					throw nvae_d21s0;
				}
				}
				finally
				{
				}

				switch (alt21)
				{
				case 1 :
					{
					Match("cerca"); 


					}
					break;
				case 2 :
					{
					Match("Cerca"); 


					}
					break;
				case 3 :
					{
					Match("CERCA"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CERCA"

		// $ANTLR start "CIEN"
		[GrammarRule("CIEN")]
		private void mCIEN()
		{
			try
			{
				int _type = CIEN;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt22 = 3;
				try
				{
				int LA22_0 = input.LA(1);
				if ((LA22_0=='c'))
				{
					alt22 = 1;
				}
				else if ((LA22_0=='C'))
				{
					int LA22_2 = input.LA(2);
					if ((LA22_2=='i'))
					{
						alt22 = 2;
					}
					else if ((LA22_2=='I'))
					{
						alt22 = 3;
					}

					else
					{
						NoViableAltException nvae_d22s2 =
							new NoViableAltException("", 22, 2, input, 2);
						throw nvae_d22s2;
					}
				}

				else
				{
					NoViableAltException nvae_d22s0 =
						new NoViableAltException("", 22, 0, input, 1);
					throw nvae_d22s0;
				}
				}
				finally
				{
				}

				switch (alt22)
				{
				case 1 :
					{
					Match("cien"); 


					}
					break;
				case 2 :
					{
					Match("Cien"); 


					}
					break;
				case 3 :
					{
					Match("CIEN"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CIEN"

		// $ANTLR start "CIERRE"
		[GrammarRule("CIERRE")]
		private void mCIERRE()
		{
			try
			{
				int _type = CIERRE;
				int _channel = DEFAULT_TOKEN_CHANNEL;
				int alt23 = 3;
				try
				{
				int LA23_0 = input.LA(1);
				if ((LA23_0=='c'))
				{
					alt23 = 1;
				}
				else if ((LA23_0=='C'))
				{
					int LA23_2 = input.LA(2);
					if ((LA23_2=='i'))
					{
						alt23 = 2;
					}
					else if ((LA23_2=='I'))
					{
						alt23 = 3;
					}

					else
					{
						NoViableAltException nvae_d23s2 =
							new NoViableAltException("", 23, 2, input, 2);
						throw nvae_d23s2;
					}
				}

				else
				{
					NoViableAltException nvae_d23s0 =
						new NoViableAltException("", 23, 0, input, 1);
					throw nvae_d23s0;
				}
				}
				finally
				{
				}

				switch (alt23)
				{
				case 1 :
					{
					Match("cierre"); 


					}
					break;
				case 2 :
					{
					Match("Cierre"); 


					}
					break;
				case 3 :
					{
					Match("CIERRE"); 


					}
					break;

				}
				this.state.type = _type;
				this.state.channel = _channel;
			}
			finally
			{
			}
		}
		// $ANTLR end "CIERRE"

	}
}
