#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
 [System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.2")]
 [System.CLSCompliant(false)]
	internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase
	{
		#region Rule Methods

		// $ANTLR start "SEPTEMBER"
		[GrammarRule("SEPTEMBER")]
		private void mSEPTEMBER()
		{
			try
			{
			    int _type = SEPTEMBER;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt59 = 3;
			    		

				int LA59_0 = input.LA(1);
				if ((LA59_0 == 's'))
				{
					alt59 = 1;
				}
				else if ((LA59_0 == 'S'))
				{
					int LA59_2 = input.LA(2);
					if ((LA59_2 == 'e'))
					{
						alt59 = 2;
					}
					else if ((LA59_2 == 'E'))
					{
						alt59 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 59, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 59, 0, input, 1);
					throw nvae;
				}

				switch (alt59)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:89:14: 'september'
						{
						Match("september"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:90:14: 'September'
						{
						Match("September"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:91:14: 'SEPTEMBER'
						{
						Match("SEPTEMBER"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SEPTEMBER"

		// $ANTLR start "SEPT"
		[GrammarRule("SEPT")]
		private void mSEPT()
		{
			try
			{
			    int _type = SEPT;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt60 = 3;
			    		

				int LA60_0 = input.LA(1);
				if ((LA60_0 == 's'))
				{
					alt60 = 1;
				}
				else if ((LA60_0 == 'S'))
				{
					int LA60_2 = input.LA(2);
					if ((LA60_2 == 'e'))
					{
						alt60 = 2;
					}
					else if ((LA60_2 == 'E'))
					{
						alt60 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 60, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 60, 0, input, 1);
					throw nvae;
				}

				switch (alt60)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:94:8: 'sept'
						{
						Match("sept"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:95:8: 'Sept'
						{
						Match("Sept"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:96:8: 'SEPT'
						{
						Match("SEPT"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SEPT"

		// $ANTLR start "SOUTHERNHEMISPHERE"
		[GrammarRule("SOUTHERNHEMISPHERE")]
		private void mSOUTHERNHEMISPHERE()
		{
			try
			{
			    int _type = SOUTHERNHEMISPHERE;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt61 = 3;
			    		

				int LA61_0 = input.LA(1);
				if ((LA61_0 == 's'))
				{
					alt61 = 1;
				}
				else if ((LA61_0 == 'S'))
				{
					int LA61_2 = input.LA(2);
					if ((LA61_2 == 'ü'))
					{
						alt61 = 2;
					}
					else if ((LA61_2 == 'Ü'))
					{
						alt61 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 61, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 61, 0, input, 1);
					throw nvae;
				}

				switch (alt61)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:99:22: 'südhalbkugel'
						{
						Match("südhalbkugel"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:100:22: 'Südhalbkugel'
						{
						Match("Südhalbkugel"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:101:22: 'SÜDHALBKUGEL'
						{
						Match("SÜDHALBKUGEL"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SOUTHERNHEMISPHERE"

		// $ANTLR start "SPRING"
		[GrammarRule("SPRING")]
		private void mSPRING()
		{
			try
			{
			    int _type = SPRING;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt62 = 6;
			    		

				int LA62_0 = input.LA(1);
				if ((LA62_0 == 'f'))
				{
					int LA62_2 = input.LA(2);
					if ((LA62_2 == 'r'))
					{
						int LA62_4 = input.LA(3);
						if ((LA62_4 == 'ü'))
						{
							int LA62_6 = input.LA(4);
							if ((LA62_6 == 'h'))
							{
								int LA62_9 = input.LA(5);
								if ((LA62_9 == 'l'))
								{
									alt62 = 1;
								}
								else if ((LA62_9 == 'j'))
								{
									alt62 = 4;
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 62, 9, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 62, 6, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 62, 3, input, 3);
							throw nvae;
						}
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 62, 1, input, 2);
						throw nvae;
					}
				}
				else if ((LA62_0 == 'F'))
				{
					int LA62_3 = input.LA(2);
					if ((LA62_3 == 'r'))
					{
						int LA62_5 = input.LA(3);
						if ((LA62_5 == 'ü'))
						{
							int LA62_7 = input.LA(4);
							if ((LA62_7 == 'h'))
							{
								int LA62_10 = input.LA(5);
								if ((LA62_10 == 'l'))
								{
									alt62 = 2;
								}
								else if ((LA62_10 == 'j'))
								{
									alt62 = 5;
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 62, 10, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 62, 7, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 62, 4, input, 3);
							throw nvae;
						}
					}
					else if ((LA62_3 == 'R'))
					{
						int LA62_8 = input.LA(3);
						if ((LA62_8 == 'Ü'))
						{
							int LA62_11 = input.LA(4);
							if ((LA62_11 == 'H'))
							{
								int LA62_12 = input.LA(5);
								if ((LA62_12 == 'L'))
								{
									alt62 = 3;
								}
								else if ((LA62_12 == 'J'))
								{
									alt62 = 6;
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 62, 11, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 62, 8, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 62, 5, input, 3);
							throw nvae;
						}
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 62, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 62, 0, input, 1);
					throw nvae;
				}

				switch (alt62)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:104:13: 'frühling'
						{
						Match("frühling"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:105:13: 'Frühling'
						{
						Match("Frühling"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:106:13: 'FRÜHLING'
						{
						Match("FRÜHLING"); 



						}
						break;
					case 4:
						// DateReferenceGrammarDeDe.g3:107:8: 'frühjahr'
						{
						Match("frühjahr"); 



						}
						break;
					case 5:
						// DateReferenceGrammarDeDe.g3:108:8: 'Frühjahr'
						{
						Match("Frühjahr"); 



						}
						break;
					case 6:
						// DateReferenceGrammarDeDe.g3:109:8: 'FRÜHJAHR'
						{
						Match("FRÜHJAHR"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SPRING"

		// $ANTLR start "SUMMER"
		[GrammarRule("SUMMER")]
		private void mSUMMER()
		{
			try
			{
			    int _type = SUMMER;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt63 = 3;
			    		

				int LA63_0 = input.LA(1);
				if ((LA63_0 == 's'))
				{
					alt63 = 1;
				}
				else if ((LA63_0 == 'S'))
				{
					int LA63_2 = input.LA(2);
					if ((LA63_2 == 'o'))
					{
						alt63 = 2;
					}
					else if ((LA63_2 == 'O'))
					{
						alt63 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 63, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 63, 0, input, 1);
					throw nvae;
				}

				switch (alt63)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:112:12: 'sommer'
						{
						Match("sommer"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:113:12: 'Sommer'
						{
						Match("Sommer"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:114:12: 'SOMMER'
						{
						Match("SOMMER"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SUMMER"

		// $ANTLR start "SUN"
		[GrammarRule("SUN")]
		private void mSUN()
		{
			try
			{
			    int _type = SUN;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt64 = 3;
			    		

				int LA64_0 = input.LA(1);
				if ((LA64_0 == 's'))
				{
					alt64 = 1;
				}
				else if ((LA64_0 == 'S'))
				{
					int LA64_2 = input.LA(2);
					if ((LA64_2 == 'o'))
					{
						alt64 = 2;
					}
					else if ((LA64_2 == 'O'))
					{
						alt64 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 64, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 64, 0, input, 1);
					throw nvae;
				}

				switch (alt64)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:117:6: 'so'
						{
						Match("so"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:118:6: 'So'
						{
						Match("So"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:119:6: 'SO'
						{
						Match("SO"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SUN"

		// $ANTLR start "SUNDAY"
		[GrammarRule("SUNDAY")]
		private void mSUNDAY()
		{
			try
			{
			    int _type = SUNDAY;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt65 = 3;
			    		

				int LA65_0 = input.LA(1);
				if ((LA65_0 == 's'))
				{
					alt65 = 1;
				}
				else if ((LA65_0 == 'S'))
				{
					int LA65_2 = input.LA(2);
					if ((LA65_2 == 'o'))
					{
						alt65 = 2;
					}
					else if ((LA65_2 == 'O'))
					{
						alt65 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 65, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 65, 0, input, 1);
					throw nvae;
				}

				switch (alt65)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:122:10: 'sonntag'
						{
						Match("sonntag"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:123:10: 'Sonntag'
						{
						Match("Sonntag"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:124:10: 'SONNTAG'
						{
						Match("SONNTAG"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "SUNDAY"

		// $ANTLR start "THE"
		[GrammarRule("THE")]
		private void mTHE()
		{
			try
			{
			    int _type = THE;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt66 = 3;
			    		

				int LA66_0 = input.LA(1);
				if ((LA66_0 == 'd'))
				{
					alt66 = 1;
				}
				else if ((LA66_0 == 'D'))
				{
					int LA66_2 = input.LA(2);
					if ((LA66_2 == 'e'))
					{
						alt66 = 2;
					}
					else if ((LA66_2 == 'E'))
					{
						alt66 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 66, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 66, 0, input, 1);
					throw nvae;
				}

				switch (alt66)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:127:6: 'dem'
						{
						Match("dem"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:128:6: 'Dem'
						{
						Match("Dem"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:129:6: 'DEM'
						{
						Match("DEM"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "THE"

		// $ANTLR start "THU"
		[GrammarRule("THU")]
		private void mTHU()
		{
			try
			{
			    int _type = THU;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt67 = 3;
			    		

				int LA67_0 = input.LA(1);
				if ((LA67_0 == 'd'))
				{
					alt67 = 1;
				}
				else if ((LA67_0 == 'D'))
				{
					int LA67_2 = input.LA(2);
					if ((LA67_2 == 'o'))
					{
						alt67 = 2;
					}
					else if ((LA67_2 == 'O'))
					{
						alt67 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 67, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 67, 0, input, 1);
					throw nvae;
				}

				switch (alt67)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:132:6: 'do'
						{
						Match("do"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:133:6: 'Do'
						{
						Match("Do"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:134:6: 'DO'
						{
						Match("DO"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "THU"

		// $ANTLR start "THURSDAY"
		[GrammarRule("THURSDAY")]
		private void mTHURSDAY()
		{
			try
			{
			    int _type = THURSDAY;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt68 = 3;
			    		

				int LA68_0 = input.LA(1);
				if ((LA68_0 == 'd'))
				{
					alt68 = 1;
				}
				else if ((LA68_0 == 'D'))
				{
					int LA68_2 = input.LA(2);
					if ((LA68_2 == 'o'))
					{
						alt68 = 2;
					}
					else if ((LA68_2 == 'O'))
					{
						alt68 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 68, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 68, 0, input, 1);
					throw nvae;
				}

				switch (alt68)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:137:14: 'donnerstag'
						{
						Match("donnerstag"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:138:14: 'Donnerstag'
						{
						Match("Donnerstag"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:139:14: 'DONNERSTAG'
						{
						Match("DONNERSTAG"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "THURSDAY"

		// $ANTLR start "TO"
		[GrammarRule("TO")]
		private void mTO()
		{
			try
			{
			    int _type = TO;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt69 = 3;
			    		

				int LA69_0 = input.LA(1);
				if ((LA69_0 == 'b'))
				{
					alt69 = 1;
				}
				else if ((LA69_0 == 'B'))
				{
					int LA69_2 = input.LA(2);
					if ((LA69_2 == 'i'))
					{
						alt69 = 2;
					}
					else if ((LA69_2 == 'I'))
					{
						alt69 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 69, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 69, 0, input, 1);
					throw nvae;
				}

				switch (alt69)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:142:6: 'bis'
						{
						Match("bis"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:143:6: 'Bis'
						{
						Match("Bis"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:144:6: 'BIS'
						{
						Match("BIS"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "TO"

		// $ANTLR start "TUE"
		[GrammarRule("TUE")]
		private void mTUE()
		{
			try
			{
			    int _type = TUE;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt70 = 3;
			    		

				int LA70_0 = input.LA(1);
				if ((LA70_0 == 'd'))
				{
					alt70 = 1;
				}
				else if ((LA70_0 == 'D'))
				{
					int LA70_2 = input.LA(2);
					if ((LA70_2 == 'i'))
					{
						alt70 = 2;
					}
					else if ((LA70_2 == 'I'))
					{
						alt70 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 70, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 70, 0, input, 1);
					throw nvae;
				}

				switch (alt70)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:147:6: 'di'
						{
						Match("di"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:148:6: 'Di'
						{
						Match("Di"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:149:6: 'DI'
						{
						Match("DI"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "TUE"

		// $ANTLR start "TUESDAY"
		[GrammarRule("TUESDAY")]
		private void mTUESDAY()
		{
			try
			{
			    int _type = TUESDAY;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt71 = 3;
			    		

				int LA71_0 = input.LA(1);
				if ((LA71_0 == 'd'))
				{
					alt71 = 1;
				}
				else if ((LA71_0 == 'D'))
				{
					int LA71_2 = input.LA(2);
					if ((LA71_2 == 'i'))
					{
						alt71 = 2;
					}
					else if ((LA71_2 == 'I'))
					{
						alt71 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 71, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 71, 0, input, 1);
					throw nvae;
				}

				switch (alt71)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:152:12: 'dienstag'
						{
						Match("dienstag"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:153:12: 'Dienstag'
						{
						Match("Dienstag"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:154:12: 'DIENSTAG'
						{
						Match("DIENSTAG"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "TUESDAY"

		// $ANTLR start "UP_TO"
		[GrammarRule("UP_TO")]
		private void mUP_TO()
		{
			try
			{
			    int _type = UP_TO;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt72 = 3;
			    		

				int LA72_0 = input.LA(1);
				if ((LA72_0 == 'z'))
				{
					alt72 = 1;
				}
				else if ((LA72_0 == 'Z'))
				{
					int LA72_2 = input.LA(2);
					if ((LA72_2 == 'u'))
					{
						alt72 = 2;
					}
					else if ((LA72_2 == 'U'))
					{
						alt72 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 72, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 72, 0, input, 1);
					throw nvae;
				}

				switch (alt72)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:157:8: 'zum'
						{
						Match("zum"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:158:8: 'Zum'
						{
						Match("Zum"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:159:8: 'ZUM'
						{
						Match("ZUM"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "UP_TO"

		// $ANTLR start "WED"
		[GrammarRule("WED")]
		private void mWED()
		{
			try
			{
			    int _type = WED;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt73 = 3;
			    		

				int LA73_0 = input.LA(1);
				if ((LA73_0 == 'm'))
				{
					alt73 = 1;
				}
				else if ((LA73_0 == 'M'))
				{
					int LA73_2 = input.LA(2);
					if ((LA73_2 == 'i'))
					{
						alt73 = 2;
					}
					else if ((LA73_2 == 'I'))
					{
						alt73 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 73, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 73, 0, input, 1);
					throw nvae;
				}

				switch (alt73)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:162:6: 'mi'
						{
						Match("mi"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:163:6: 'Mi'
						{
						Match("Mi"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:164:6: 'MI'
						{
						Match("MI"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "WED"

		// $ANTLR start "WEDNESDAY"
		[GrammarRule("WEDNESDAY")]
		private void mWEDNESDAY()
		{
			try
			{
			    int _type = WEDNESDAY;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt74 = 3;
			    		

				int LA74_0 = input.LA(1);
				if ((LA74_0 == 'm'))
				{
					alt74 = 1;
				}
				else if ((LA74_0 == 'M'))
				{
					int LA74_2 = input.LA(2);
					if ((LA74_2 == 'i'))
					{
						alt74 = 2;
					}
					else if ((LA74_2 == 'I'))
					{
						alt74 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 74, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 74, 0, input, 1);
					throw nvae;
				}

				switch (alt74)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:167:12: 'mittwoch'
						{
						Match("mittwoch"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:168:12: 'Mittwoch'
						{
						Match("Mittwoch"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:169:12: 'MITTWOCH'
						{
						Match("MITTWOCH"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "WEDNESDAY"

		// $ANTLR start "WINTER"
		[GrammarRule("WINTER")]
		private void mWINTER()
		{
			try
			{
			    int _type = WINTER;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt75 = 3;
			    		

				int LA75_0 = input.LA(1);
				if ((LA75_0 == 'w'))
				{
					alt75 = 1;
				}
				else if ((LA75_0 == 'W'))
				{
					int LA75_2 = input.LA(2);
					if ((LA75_2 == 'i'))
					{
						alt75 = 2;
					}
					else if ((LA75_2 == 'I'))
					{
						alt75 = 3;
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 75, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 75, 0, input, 1);
					throw nvae;
				}

				switch (alt75)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:172:14: 'winter'
						{
						Match("winter"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:173:14: 'Winter'
						{
						Match("Winter"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:174:14: 'WINTER'
						{
						Match("WINTER"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "WINTER"

		// $ANTLR start "YEARS"
		[GrammarRule("YEARS")]
		private void mYEARS()
		{
			try
			{
			    int _type = YEARS;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;

			    			int alt76 = 6;
			    		

				int LA76_0 = input.LA(1);
				if ((LA76_0 == 'j'))
				{
					int LA76_2 = input.LA(2);
					if ((LA76_2 == 'a'))
					{
						int LA76_4 = input.LA(3);
						if ((LA76_4 == 'h'))
						{
							int LA76_6 = input.LA(4);
							if ((LA76_6 == 'r'))
							{
								int LA76_9 = input.LA(5);
								if ((LA76_9 == 'e'))
								{
									int LA76_12 = input.LA(6);
									if ((LA76_12 == 's'))
									{
										alt76 = 4;
									}
									else
									{
										alt76 = 1;
									}
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 76, 9, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 76, 6, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 76, 3, input, 3);
							throw nvae;
						}
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 76, 1, input, 2);
						throw nvae;
					}
				}
				else if ((LA76_0 == 'J'))
				{
					int LA76_3 = input.LA(2);
					if ((LA76_3 == 'a'))
					{
						int LA76_5 = input.LA(3);
						if ((LA76_5 == 'h'))
						{
							int LA76_7 = input.LA(4);
							if ((LA76_7 == 'r'))
							{
								int LA76_10 = input.LA(5);
								if ((LA76_10 == 'e'))
								{
									int LA76_13 = input.LA(6);
									if ((LA76_13 == 's'))
									{
										alt76 = 5;
									}
									else
									{
										alt76 = 2;
									}
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 76, 10, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 76, 7, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 76, 4, input, 3);
							throw nvae;
						}
					}
					else if ((LA76_3 == 'A'))
					{
						int LA76_8 = input.LA(3);
						if ((LA76_8 == 'H'))
						{
							int LA76_11 = input.LA(4);
							if ((LA76_11 == 'R'))
							{
								int LA76_14 = input.LA(5);
								if ((LA76_14 == 'E'))
								{
									int LA76_16 = input.LA(6);
									if ((LA76_16 == 'S'))
									{
										alt76 = 6;
									}
									else
									{
										alt76 = 3;
									}
								}
								else
								{
									NoViableAltException nvae = new NoViableAltException("", 76, 11, input, 5);
									throw nvae;
								}
							}
							else
							{
								NoViableAltException nvae = new NoViableAltException("", 76, 8, input, 4);
								throw nvae;
							}
						}
						else
						{
							NoViableAltException nvae = new NoViableAltException("", 76, 5, input, 3);
							throw nvae;
						}
					}
					else
					{
						NoViableAltException nvae = new NoViableAltException("", 76, 2, input, 2);
						throw nvae;
					}
				}
				else
				{
					NoViableAltException nvae = new NoViableAltException("", 76, 0, input, 1);
					throw nvae;
				}

				switch (alt76)
				{
					case 1:
						// DateReferenceGrammarDeDe.g3:177:11: 'jahre'
						{
						Match("jahre"); 



						}
						break;
					case 2:
						// DateReferenceGrammarDeDe.g3:178:11: 'Jahre'
						{
						Match("Jahre"); 



						}
						break;
					case 3:
						// DateReferenceGrammarDeDe.g3:179:11: 'JAHRE'
						{
						Match("JAHRE"); 



						}
						break;
					case 4:
						// DateReferenceGrammarDeDe.g3:180:11: 'jahres'
						{
						Match("jahres"); 



						}
						break;
					case 5:
						// DateReferenceGrammarDeDe.g3:181:11: 'Jahres'
						{
						Match("Jahres"); 



						}
						break;
					case 6:
						// DateReferenceGrammarDeDe.g3:182:11: 'JAHRES'
						{
						Match("JAHRES"); 



						}
						break;

				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "YEARS"

		// $ANTLR start "WS"
		[GrammarRule("WS")]
		private void mWS()
		{
			try
			{
			    int _type = WS;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
			    {
			    	int cnt77 = 0;
			    	while (true)
			    	{
			    	    int alt77 = 2;
			    	    try 
			    	    {
			    	    	int LA77_0 = input.LA(1);

			    	    	if ( ((LA77_0 >= '\t' && LA77_0 <= '\r') || LA77_0 == ' ' || LA77_0 == '\u0085' || LA77_0 == '\u00A0' || LA77_0 == '\u1680' || LA77_0 == '\u180E' || (LA77_0 >= '\u2000' && LA77_0 <= '\u200A') || (LA77_0 >= '\u2028' && LA77_0 <= '\u2029') || LA77_0 == '\u202F' || LA77_0 == '\u205F' || LA77_0 == '\u3000') )
			    	    	{
			    	    	    alt77 = 1;
			    	    	}


			    	    }
			    	    finally { }

			    	    if (alt77 == 1)
			    	    {
			    	    	input.Consume();
			    	    }
			    	    else
			    	    {
			    	    	if (cnt77 >= 1)
			    	    		break;
			    	    	EarlyExitException eee = new EarlyExitException( 77, input );
			    	    	throw eee;
			    	    }
			    	    cnt77++;
			    	}
			    }

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "WS"

		// $ANTLR start "LETTER_A"
		[GrammarRule("LETTER_A")]
		private void mLETTER_A()
		{
			try
			{
			    int _type = LETTER_A;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:187:10: ( ( 'a' | 'A' ) )
				// DateReferenceGrammarDeDe.g3:187:12: ( 'a' | 'A' )
				{
					if ( input.LA(1) == 'A' || input.LA(1) == 'a' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_A"

		// $ANTLR start "LETTER_B"
		[GrammarRule("LETTER_B")]
		private void mLETTER_B()
		{
			try
			{
			    int _type = LETTER_B;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:188:10: ( ( 'b' | 'B' ) )
				// DateReferenceGrammarDeDe.g3:188:12: ( 'b' | 'B' )
				{
					if ( input.LA(1) == 'B' || input.LA(1) == 'b' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_B"

		// $ANTLR start "LETTER_C"
		[GrammarRule("LETTER_C")]
		private void mLETTER_C()
		{
			try
			{
			    int _type = LETTER_C;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:189:10: ( ( 'c' | 'C' ) )
				// DateReferenceGrammarDeDe.g3:189:12: ( 'c' | 'C' )
				{
					if ( input.LA(1) == 'C' || input.LA(1) == 'c' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_C"

		// $ANTLR start "LETTER_D"
		[GrammarRule("LETTER_D")]
		private void mLETTER_D()
		{
			try
			{
			    int _type = LETTER_D;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:190:10: ( ( 'd' | 'D' ) )
				// DateReferenceGrammarDeDe.g3:190:12: ( 'd' | 'D' )
				{
					if ( input.LA(1) == 'D' || input.LA(1) == 'd' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_D"

		// $ANTLR start "LETTER_E"
		[GrammarRule("LETTER_E")]
		private void mLETTER_E()
		{
			try
			{
			    int _type = LETTER_E;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:191:10: ( ( 'e' | 'E' ) )
				// DateReferenceGrammarDeDe.g3:191:12: ( 'e' | 'E' )
				{
					if ( input.LA(1) == 'E' || input.LA(1) == 'e' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_E"

		// $ANTLR start "LETTER_F"
		[GrammarRule("LETTER_F")]
		private void mLETTER_F()
		{
			try
			{
			    int _type = LETTER_F;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:192:10: ( ( 'f' | 'F' ) )
				// DateReferenceGrammarDeDe.g3:192:12: ( 'f' | 'F' )
				{
					if ( input.LA(1) == 'F' || input.LA(1) == 'f' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_F"

		// $ANTLR start "LETTER_I"
		[GrammarRule("LETTER_I")]
		private void mLETTER_I()
		{
			try
			{
			    int _type = LETTER_I;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:193:10: ( ( 'i' | 'I' ) )
				// DateReferenceGrammarDeDe.g3:193:12: ( 'i' | 'I' )
				{
					if ( input.LA(1) == 'I' || input.LA(1) == 'i' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_I"

		// $ANTLR start "LETTER_L"
		[GrammarRule("LETTER_L")]
		private void mLETTER_L()
		{
			try
			{
			    int _type = LETTER_L;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:194:10: ( ( 'l' | 'L' ) )
				// DateReferenceGrammarDeDe.g3:194:12: ( 'l' | 'L' )
				{
					if ( input.LA(1) == 'L' || input.LA(1) == 'l' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_L"

		// $ANTLR start "LETTER_M"
		[GrammarRule("LETTER_M")]
		private void mLETTER_M()
		{
			try
			{
			    int _type = LETTER_M;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:195:10: ( ( 'm' | 'M' ) )
				// DateReferenceGrammarDeDe.g3:195:12: ( 'm' | 'M' )
				{
					if ( input.LA(1) == 'M' || input.LA(1) == 'm' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_M"

		// $ANTLR start "LETTER_N"
		[GrammarRule("LETTER_N")]
		private void mLETTER_N()
		{
			try
			{
			    int _type = LETTER_N;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:196:10: ( ( 'n' | 'N' ) )
				// DateReferenceGrammarDeDe.g3:196:12: ( 'n' | 'N' )
				{
					if ( input.LA(1) == 'N' || input.LA(1) == 'n' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_N"

		// $ANTLR start "LETTER_K"
		[GrammarRule("LETTER_K")]
		private void mLETTER_K()
		{
			try
			{
			    int _type = LETTER_K;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:197:10: ( ( 'k' | 'K' ) )
				// DateReferenceGrammarDeDe.g3:197:12: ( 'k' | 'K' )
				{
					if ( input.LA(1) == 'K' || input.LA(1) == 'k' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_K"

		// $ANTLR start "LETTER_P"
		[GrammarRule("LETTER_P")]
		private void mLETTER_P()
		{
			try
			{
			    int _type = LETTER_P;
				int _channel = DateReferenceGrammarDeDeLexer.DefaultTokenChannel;
				// DateReferenceGrammarDeDe.g3:198:10: ( ( 'p' | 'P' ) )
				// DateReferenceGrammarDeDe.g3:198:12: ( 'p' | 'P' )
				{
					if ( input.LA(1) == 'P' || input.LA(1) == 'p' ) 
					{
					    input.Consume();
					}
					else 
					{
					    MismatchedSetException mse = new MismatchedSetException(null,input);
					    Recover(mse);
					    throw mse;
					}



				}

			    state.type = _type;
			    state.channel = _channel;
			}
			finally { }
		}
		// $ANTLR end "LETTER_P"

		#endregion Rule Methods
	}
}
