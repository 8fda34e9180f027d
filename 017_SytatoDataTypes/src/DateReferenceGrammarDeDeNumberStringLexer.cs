using Antlr.Runtime;

[System.CodeDom.Compiler.GeneratedCodeAttribute("ANTLR", "3.5.0.2")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarDeDeNumberStringLexer : Antlr.Runtime.Lexer {
	private DateReferenceGrammarDeDeNumberStringLexer.DFA117 dfa117;
	public DateReferenceGrammarDeDeNumberStringLexer(Antlr.Runtime.ICharStream input) : this(input, new Antlr.Runtime.RecognizerSharedState()) {
	}
	public DateReferenceGrammarDeDeNumberStringLexer(Antlr.Runtime.ICharStream input, Antlr.Runtime.RecognizerSharedState state) : base(input, state) {
	}
	// $ANTLR start "T__149"
	[Antlr.Runtime.GrammarRule("T__149")]
	private void mT__149() {
		try {
			int _type939 = 149;
			int _channel939 = 0;
			Match("EN"); 
			this.state.type = _type939;
			this.state.channel = _channel939;
		}
		finally {
		}
	}
	// $ANTLR end "T__149"

	// $ANTLR start "T__150"
	[Antlr.Runtime.GrammarRule("T__150")]
	private void mT__150() {
		try {
			int _type1024 = 150;
			int _channel1024 = 0;
			Match("en"); 
			this.state.type = _type1024;
			this.state.channel = _channel1024;
		}
		finally {
		}
	}
	// $ANTLR end "T__150"

	// $ANTLR start "AND"
	[Antlr.Runtime.GrammarRule("AND")]
	private void mAND() {
		try {
			int _type3439 = 4;
			int _channel3439 = 0;
			int alt3439 = 3;
			try {
				int LA3439_0 = input.LA(1);
				if ((LA3439_0 == 117)) {
					alt3439 = 1;
				}
				else if ((LA3439_0 == 85)) {
					int LA3439_2 = input.LA(2);
					if ((LA3439_2 == 110)) {
						alt3439 = 2;
					}
					else if ((LA3439_2 == 78)) {
						alt3439 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 1, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 1, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3439) {
			case 1:
				Match("und"); 
				break;
			case 2:
				Match("Und"); 
				break;
			case 3:
				Match("UND"); 
				break;
			}
			this.state.type = _type3439;
			this.state.channel = _channel3439;
		}
		finally {
		}
	}
	// $ANTLR end "AND"

	// $ANTLR start "LETTER_E"
	[Antlr.Runtime.GrammarRule("LETTER_E")]
	private void mLETTER_E() {
		try {
			int _type3455 = 60;
			int _channel3455 = 0;
			if (input.LA(1) == 'E' || input.LA(1) == 'e') {
				input.Consume();
			}
			else {
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}
			this.state.type = _type3455;
			this.state.channel = _channel3455;
		}
		finally {
		}
	}
	// $ANTLR end "LETTER_E"

	// $ANTLR start "LETTER_N"
	[Antlr.Runtime.GrammarRule("LETTER_N")]
	private void mLETTER_N() {
		try {
			int _type3461 = 61;
			int _channel3461 = 0;
			if (input.LA(1) == 'N' || input.LA(1) == 'n') {
				input.Consume();
			}
			else {
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}
			this.state.type = _type3461;
			this.state.channel = _channel3461;
		}
		finally {
		}
	}
	// $ANTLR end "LETTER_N"

	// $ANTLR start "LETTER_S"
	[Antlr.Runtime.GrammarRule("LETTER_S")]
	private void mLETTER_S() {
		try {
			int _type3467 = 62;
			int _channel3467 = 0;
			if (input.LA(1) == 'S' || input.LA(1) == 's') {
				input.Consume();
			}
			else {
				MismatchedSetException mse = new MismatchedSetException(null,input);
				Recover(mse);
				throw mse;
			}
			this.state.type = _type3467;
			this.state.channel = _channel3467;
		}
		finally {
		}
	}
	// $ANTLR end "LETTER_S"

	// $ANTLR start "ONE"
	[Antlr.Runtime.GrammarRule("ONE")]
	private void mONE() {
		try {
			int _type3473 = 79;
			int _channel3473 = 0;
			int alt3473 = 3;
			try {
				int LA3473_0 = input.LA(1);
				if ((LA3473_0 == 101)) {
					alt3473 = 1;
				}
				else if ((LA3473_0 == 69)) {
					int LA3473_2 = input.LA(2);
					if ((LA3473_2 == 105)) {
						alt3473 = 2;
					}
					else if ((LA3473_2 == 73)) {
						alt3473 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 2, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 2, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3473) {
			case 1:
				Match("ein"); 
				break;
			case 2:
				Match("Ein"); 
				break;
			case 3:
				Match("EIN"); 
				break;
			}
			this.state.type = _type3473;
			this.state.channel = _channel3473;
		}
		finally {
		}
	}
	// $ANTLR end "ONE"

	// $ANTLR start "TWO"
	[Antlr.Runtime.GrammarRule("TWO")]
	private void mTWO() {
		try {
			int _type3498 = 145;
			int _channel3498 = 0;
			int alt3498 = 3;
			try {
				int LA3498_0 = input.LA(1);
				if ((LA3498_0 == 122)) {
					alt3498 = 1;
				}
				else if ((LA3498_0 == 90)) {
					int LA3498_2 = input.LA(2);
					if ((LA3498_2 == 119)) {
						alt3498 = 2;
					}
					else if ((LA3498_2 == 87)) {
						alt3498 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 3, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 3, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3498) {
			case 1:
				Match("zwei"); 
				break;
			case 2:
				Match("Zwei"); 
				break;
			case 3:
				Match("ZWEI"); 
				break;
			}
			this.state.type = _type3498;
			this.state.channel = _channel3498;
		}
		finally {
		}
	}
	// $ANTLR end "TWO"

	// $ANTLR start "THREE"
	[Antlr.Runtime.GrammarRule("THREE")]
	private void mTHREE() {
		try {
			int _type3522 = 135;
			int _channel3522 = 0;
			int alt3522 = 3;
			try {
				int LA3522_0 = input.LA(1);
				if ((LA3522_0 == 100)) {
					alt3522 = 1;
				}
				else if ((LA3522_0 == 68)) {
					int LA3522_2 = input.LA(2);
					if ((LA3522_2 == 114)) {
						alt3522 = 2;
					}
					else if ((LA3522_2 == 82)) {
						alt3522 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 4, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 4, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3522) {
			case 1:
				Match("drei"); 
				break;
			case 2:
				Match("Drei"); 
				break;
			case 3:
				Match("DREI"); 
				break;
			}
			this.state.type = _type3522;
			this.state.channel = _channel3522;
		}
		finally {
		}
	}
	// $ANTLR end "THREE"

	// $ANTLR start "FOUR"
	[Antlr.Runtime.GrammarRule("FOUR")]
	private void mFOUR() {
		try {
			int _type3552 = 44;
			int _channel3552 = 0;
			int alt3552 = 3;
			try {
				int LA3552_0 = input.LA(1);
				if ((LA3552_0 == 118)) {
					alt3552 = 1;
				}
				else if ((LA3552_0 == 86)) {
					int LA3552_2 = input.LA(2);
					if ((LA3552_2 == 105)) {
						alt3552 = 2;
					}
					else if ((LA3552_2 == 73)) {
						alt3552 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 5, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 5, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3552) {
			case 1:
				Match("vier"); 
				break;
			case 2:
				Match("Vier"); 
				break;
			case 3:
				Match("VIER"); 
				break;
			}
			this.state.type = _type3552;
			this.state.channel = _channel3552;
		}
		finally {
		}
	}
	// $ANTLR end "FOUR"

	// $ANTLR start "FIVE"
	[Antlr.Runtime.GrammarRule("FIVE")]
	private void mFIVE() {
		try {
			int _type3583 = 39;
			int _channel3583 = 0;
			int alt3583 = 3;
			try {
				int LA3583_0 = input.LA(1);
				if ((LA3583_0 == 102)) {
					alt3583 = 1;
				}
				else if ((LA3583_0 == 70)) {
					int LA3583_2 = input.LA(2);
					if ((LA3583_2 == 252)) {
						alt3583 = 2;
					}
					else if ((LA3583_2 == 220)) {
						alt3583 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 6, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 6, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3583) {
			case 1:
				Match("fünf"); 
				break;
			case 2:
				Match("Fünf"); 
				break;
			case 3:
				Match("FÜNF"); 
				break;
			}
			this.state.type = _type3583;
			this.state.channel = _channel3583;
		}
		finally {
		}
	}
	// $ANTLR end "FIVE"

	// $ANTLR start "SIX"
	[Antlr.Runtime.GrammarRule("SIX")]
	private void mSIX() {
		try {
			int _type3614 = 102;
			int _channel3614 = 0;
			int alt3614 = 6;
			try {
				int LA3614_0 = input.LA(1);
				if ((LA3614_0 == 115)) {
					int LA3614_1 = input.LA(2);
					if ((LA3614_1 == 101)) {
						int LA3614_3 = input.LA(3);
						if ((LA3614_3 == 99)) {
							int LA3614_5 = input.LA(4);
							if ((LA3614_5 == 104)) {
								int LA3614_7 = input.LA(5);
								if ((LA3614_7 == 115)) {
									alt3614 = 4;
								}
								else {
									alt3614 = 1;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 7, 6, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 7, 3, input, 3);
							throw nvae;
						}
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 7, 1, input, 2);
						throw nvae;
					}
				}
				else if ((LA3614_0 == 83)) {
					int LA3614_2 = input.LA(2);
					if ((LA3614_2 == 101)) {
						int LA3614_4 = input.LA(3);
						if ((LA3614_4 == 99)) {
							int LA3614_6 = input.LA(4);
							if ((LA3614_6 == 104)) {
								int LA3614_8 = input.LA(5);
								if ((LA3614_8 == 115)) {
									alt3614 = 5;
								}
								else {
									alt3614 = 2;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 7, 7, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 7, 4, input, 3);
							throw nvae;
						}
					}
					else if ((LA3614_2 == 69)) {
						int LA3614_5 = input.LA(3);
						if ((LA3614_5 == 67)) {
							int LA3614_6 = input.LA(4);
							if ((LA3614_6 == 72)) {
								int LA3614_8 = input.LA(5);
								if ((LA3614_8 == 83)) {
									alt3614 = 6;
								}
								else {
									alt3614 = 3;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 7, 8, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 7, 5, input, 3);
							throw nvae;
						}
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 7, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 7, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3614) {
			case 1:
				Match("sech"); 
				break;
			case 2:
				Match("Sech"); 
				break;
			case 3:
				Match("SECH"); 
				break;
			case 4:
				Match("sechs"); 
				break;
			case 5:
				Match("Sechs"); 
				break;
			case 6:
				Match("SECHS"); 
				break;
			}
			this.state.type = _type3614;
			this.state.channel = _channel3614;
		}
		finally {
		}
	}
	// $ANTLR end "SIX"

	// $ANTLR start "SEVEN"
	[Antlr.Runtime.GrammarRule("SEVEN")]
	private void mSEVEN() {
		try {
			int _type3673 = 86;
			int _channel3673 = 0;
			int alt3673 = 6;
			try {
				int LA3673_0 = input.LA(1);
				if ((LA3673_0 == 115)) {
					int LA3673_1 = input.LA(2);
					if ((LA3673_1 == 105)) {
						int LA3673_3 = input.LA(3);
						if ((LA3673_3 == 101)) {
							int LA3673_5 = input.LA(4);
							if ((LA3673_5 == 98)) {
								int LA3673_7 = input.LA(5);
								if ((LA3673_7 == 101)) {
									alt3673 = 4;
								}
								else {
									alt3673 = 1;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 8, 6, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 8, 3, input, 3);
							throw nvae;
						}
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 8, 1, input, 2);
						throw nvae;
					}
				}
				else if ((LA3673_0 == 83)) {
					int LA3673_2 = input.LA(2);
					if ((LA3673_2 == 105)) {
						int LA3673_4 = input.LA(3);
						if ((LA3673_4 == 101)) {
							int LA3673_6 = input.LA(4);
							if ((LA3673_6 == 98)) {
								int LA3673_8 = input.LA(5);
								if ((LA3673_8 == 101)) {
									alt3673 = 5;
								}
								else {
									alt3673 = 2;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 8, 7, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 8, 4, input, 3);
							throw nvae;
						}
					}
					else if ((LA3673_2 == 73)) {
						int LA3673_5 = input.LA(3);
						if ((LA3673_5 == 69)) {
							int LA3673_6 = input.LA(4);
							if ((LA3673_6 == 66)) {
								int LA3673_8 = input.LA(5);
								if ((LA3673_8 == 69)) {
									alt3673 = 6;
								}
								else {
									alt3673 = 3;
								}
							}
							else {
								NoViableAltException nvae = new NoViableAltException("", 8, 8, input, 4);
								throw nvae;
							}
						}
						else {
							NoViableAltException nvae = new NoViableAltException("", 8, 5, input, 3);
							throw nvae;
						}
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 8, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 8, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3673) {
			case 1:
				Match("sieb"); 
				break;
			case 2:
				Match("Sieb"); 
				break;
			case 3:
				Match("SIEB"); 
				break;
			case 4:
				Match("sieben"); 
				break;
			case 5:
				Match("Sieben"); 
				break;
			case 6:
				Match("SIEBEN"); 
				break;
			}
			this.state.type = _type3673;
			this.state.channel = _channel3673;
		}
		finally {
		}
	}
	// $ANTLR end "SEVEN"

	// $ANTLR start "EIGHT"
	[Antlr.Runtime.GrammarRule("EIGHT")]
	private void mEIGHT() {
		try {
			int _type3732 = 6;
			int _channel3732 = 0;
			int alt3732 = 3;
			try {
				int LA3732_0 = input.LA(1);
				if ((LA3732_0 == 97)) {
					alt3732 = 1;
				}
				else if ((LA3732_0 == 65)) {
					int LA3732_2 = input.LA(2);
					if ((LA3732_2 == 99)) {
						alt3732 = 2;
					}
					else if ((LA3732_2 == 67)) {
						alt3732 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 9, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 9, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3732) {
			case 1:
				Match("acht"); 
				break;
			case 2:
				Match("Acht"); 
				break;
			case 3:
				Match("ACHT"); 
				break;
			}
			this.state.type = _type3732;
			this.state.channel = _channel3732;
		}
		finally {
		}
	}
	// $ANTLR end "EIGHT"

	// $ANTLR start "NINE"
	[Antlr.Runtime.GrammarRule("NINE")]
	private void mNINE() {
		try {
			int _type3764 = 63;
			int _channel3764 = 0;
			int alt3764 = 3;
			try {
				int LA3764_0 = input.LA(1);
				if ((LA3764_0 == 110)) {
					alt3764 = 1;
				}
				else if ((LA3764_0 == 78)) {
					int LA3764_2 = input.LA(2);
					if ((LA3764_2 == 101)) {
						alt3764 = 2;
					}
					else if ((LA3764_2 == 69)) {
						alt3764 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 10, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 10, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3764) {
			case 1:
				Match("neun"); 
				break;
			case 2:
				Match("Neun"); 
				break;
			case 3:
				Match("NEUN"); 
				break;
			}
			this.state.type = _type3764;
			this.state.channel = _channel3764;
		}
		finally {
		}
	}
	// $ANTLR end "NINE"

	// $ANTLR start "ELEVEN"
	[Antlr.Runtime.GrammarRule("ELEVEN")]
	private void mELEVEN() {
		try {
			int _type3796 = 22;
			int _channel3796 = 0;
			int alt3796 = 3;
			try {
				int LA3796_0 = input.LA(1);
				if ((LA3796_0 == 101)) {
					alt3796 = 1;
				}
				else if ((LA3796_0 == 69)) {
					int LA3796_2 = input.LA(2);
					if ((LA3796_2 == 108)) {
						alt3796 = 2;
					}
					else if ((LA3796_2 == 76)) {
						alt3796 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 11, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 11, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt3796) {
			case 1:
				Match("elf"); 
				break;
			case 2:
				Match("Elf"); 
				break;
			case 3:
				Match("ELF"); 
				break;
			}
			this.state.type = _type3796;
			this.state.channel = _channel3796;
		}
		finally {
		}
	}
	// $ANTLR end "ELEVEN"

	// $ANTLR start "TWELVE"
	[Antlr.Runtime.GrammarRule("TWELVE")]
	private void mTWELVE() {
		try {
			int _type4247 = 140;
			int _channel4247 = 0;
			int alt4247 = 3;
			try {
				int LA4247_0 = input.LA(1);
				if ((LA4247_0 == 122)) {
					alt4247 = 1;
				}
				else if ((LA4247_0 == 90)) {
					int LA4247_2 = input.LA(2);
					if ((LA4247_2 == 119)) {
						alt4247 = 2;
					}
					else if ((LA4247_2 == 87)) {
						alt4247 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 12, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 12, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4247) {
			case 1:
				Match("zwölf"); 
				break;
			case 2:
				Match("Zwölf"); 
				break;
			case 3:
				Match("ZWÖLF"); 
				break;
			}
			this.state.type = _type4247;
			this.state.channel = _channel4247;
		}
		finally {
		}
	}
	// $ANTLR end "TWELVE"

	// $ANTLR start "THIRTEEN"
	[Antlr.Runtime.GrammarRule("THIRTEEN")]
	private void mTHIRTEEN() {
		try {
			int _type4285 = 124;
			int _channel4285 = 0;
			Match("dreizehn"); 
			this.state.type = _type4285;
			this.state.channel = _channel4285;
		}
		finally {
		}
	}
	// $ANTLR end "THIRTEEN"

	// $ANTLR start "FOURTEEN"
	[Antlr.Runtime.GrammarRule("FOURTEEN")]
	private void mFOURTEEN() {
		try {
			int _type4311 = 45;
			int _channel4311 = 0;
			Match("vierzehn"); 
			this.state.type = _type4311;
			this.state.channel = _channel4311;
		}
		finally {
		}
	}
	// $ANTLR end "FOURTEEN"

	// $ANTLR start "FIFTEEN"
	[Antlr.Runtime.GrammarRule("FIFTEEN")]
	private void mFIFTEEN() {
		try {
			int _type4325 = 24;
			int _channel4325 = 0;
			Match("fünfzehn"); 
			this.state.type = _type4325;
			this.state.channel = _channel4325;
		}
		finally {
		}
	}
	// $ANTLR end "FIFTEEN"

	// $ANTLR start "SIXTEEN"
	[Antlr.Runtime.GrammarRule("SIXTEEN")]
	private void mSIXTEEN() {
		try {
			int _type4339 = 103;
			int _channel4339 = 0;
			Match("sechzehn"); 
			this.state.type = _type4339;
			this.state.channel = _channel4339;
		}
		finally {
		}
	}
	// $ANTLR end "SIXTEEN"

	// $ANTLR start "SEVENTEEN"
	[Antlr.Runtime.GrammarRule("SEVENTEEN")]
	private void mSEVENTEEN() {
		try {
			int _type4353 = 87;
			int _channel4353 = 0;
			Match("siebzehn"); 
			this.state.type = _type4353;
			this.state.channel = _channel4353;
		}
		finally {
		}
	}
	// $ANTLR end "SEVENTEEN"

	// $ANTLR start "EIGHTEEN"
	[Antlr.Runtime.GrammarRule("EIGHTEEN")]
	private void mEIGHTEEN() {
		try {
			int _type4367 = 7;
			int _channel4367 = 0;
			Match("achtzehn"); 
			this.state.type = _type4367;
			this.state.channel = _channel4367;
		}
		finally {
		}
	}
	// $ANTLR end "EIGHTEEN"

	// $ANTLR start "NINETEEN"
	[Antlr.Runtime.GrammarRule("NINETEEN")]
	private void mNINETEEN() {
		try {
			int _type4381 = 64;
			int _channel4381 = 0;
			Match("neunzehn"); 
			this.state.type = _type4381;
			this.state.channel = _channel4381;
		}
		finally {
		}
	}
	// $ANTLR end "NINETEEN"

	// $ANTLR start "ONE_HUNDRED"
	[Antlr.Runtime.GrammarRule("ONE_HUNDRED")]
	private void mONE_HUNDRED() {
		try {
			int _type4403 = 80;
			int _channel4403 = 0;
			int alt4403 = 3;
			try {
				int LA4403_0 = input.LA(1);
				if ((LA4403_0 == 101)) {
					alt4403 = 1;
				}
				else if ((LA4403_0 == 69)) {
					int LA4403_2 = input.LA(2);
					if ((LA4403_2 == 105)) {
						alt4403 = 2;
					}
					else if ((LA4403_2 == 73)) {
						alt4403 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 13, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 13, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4403) {
			case 1:
				Match("einhundert"); 
				break;
			case 2:
				Match("Einhundert"); 
				break;
			case 3:
				Match("EINHUNDERT"); 
				break;
			}
			this.state.type = _type4403;
			this.state.channel = _channel4403;
		}
		finally {
		}
	}
	// $ANTLR end "ONE_HUNDRED"

	// $ANTLR start "TWO_HUNDRED"
	[Antlr.Runtime.GrammarRule("TWO_HUNDRED")]
	private void mTWO_HUNDRED() {
		try {
			int _type4428 = 146;
			int _channel4428 = 0;
			int alt4428 = 3;
			try {
				int LA4428_0 = input.LA(1);
				if ((LA4428_0 == 122)) {
					alt4428 = 1;
				}
				else if ((LA4428_0 == 90)) {
					int LA4428_2 = input.LA(2);
					if ((LA4428_2 == 119)) {
						alt4428 = 2;
					}
					else if ((LA4428_2 == 87)) {
						alt4428 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 14, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 14, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4428) {
			case 1:
				Match("zweihundert"); 
				break;
			case 2:
				Match("Zweihundert"); 
				break;
			case 3:
				Match("ZWEIHUNDERT"); 
				break;
			}
			this.state.type = _type4428;
			this.state.channel = _channel4428;
		}
		finally {
		}
	}
	// $ANTLR end "TWO_HUNDRED"

	// $ANTLR start "THREE_HUNDRED"
	[Antlr.Runtime.GrammarRule("THREE_HUNDRED")]
	private void mTHREE_HUNDRED() {
		try {
			int _type4453 = 136;
			int _channel4453 = 0;
			int alt4453 = 3;
			try {
				int LA4453_0 = input.LA(1);
				if ((LA4453_0 == 100)) {
					alt4453 = 1;
				}
				else if ((LA4453_0 == 68)) {
					int LA4453_2 = input.LA(2);
					if ((LA4453_2 == 114)) {
						alt4453 = 2;
					}
					else if ((LA4453_2 == 82)) {
						alt4453 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 15, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 15, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4453) {
			case 1:
				Match("dreihundert"); 
				break;
			case 2:
				Match("Dreihundert"); 
				break;
			case 3:
				Match("DREIHUNDERT"); 
				break;
			}
			this.state.type = _type4453;
			this.state.channel = _channel4453;
		}
		finally {
		}
	}
	// $ANTLR end "THREE_HUNDRED"

	// $ANTLR start "FOUR_HUNDRED"
	[Antlr.Runtime.GrammarRule("FOUR_HUNDRED")]
	private void mFOUR_HUNDRED() {
		try {
			int _type4478 = 56;
			int _channel4478 = 0;
			int alt4478 = 3;
			try {
				int LA4478_0 = input.LA(1);
				if ((LA4478_0 == 118)) {
					alt4478 = 1;
				}
				else if ((LA4478_0 == 86)) {
					int LA4478_2 = input.LA(2);
					if ((LA4478_2 == 105)) {
						alt4478 = 2;
					}
					else if ((LA4478_2 == 73)) {
						alt4478 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 16, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 16, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4478) {
			case 1:
				Match("vierhundert"); 
				break;
			case 2:
				Match("Vierhundert"); 
				break;
			case 3:
				Match("VIERHUNDERT"); 
				break;
			}
			this.state.type = _type4478;
			this.state.channel = _channel4478;
		}
		finally {
		}
	}
	// $ANTLR end "FOUR_HUNDRED"

	// $ANTLR start "FIVE_HUNDRED"
	[Antlr.Runtime.GrammarRule("FIVE_HUNDRED")]
	private void mFIVE_HUNDRED() {
		try {
			int _type4503 = 40;
			int _channel4503 = 0;
			int alt4503 = 3;
			try {
				int LA4503_0 = input.LA(1);
				if ((LA4503_0 == 102)) {
					alt4503 = 1;
				}
				else if ((LA4503_0 == 70)) {
					int LA4503_2 = input.LA(2);
					if ((LA4503_2 == 252)) {
						alt4503 = 2;
					}
					else if ((LA4503_2 == 220)) {
						alt4503 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 17, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 17, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4503) {
			case 1:
				Match("fünfhundert"); 
				break;
			case 2:
				Match("Fünfhundert"); 
				break;
			case 3:
				Match("FÜNFHUNDERT"); 
				break;
			}
			this.state.type = _type4503;
			this.state.channel = _channel4503;
		}
		finally {
		}
	}
	// $ANTLR end "FIVE_HUNDRED"

	// $ANTLR start "SIX_HUNDRED"
	[Antlr.Runtime.GrammarRule("SIX_HUNDRED")]
	private void mSIX_HUNDRED() {
		try {
			int _type4531 = 115;
			int _channel4531 = 0;
			int alt4531 = 3;
			try {
				int LA4531_0 = input.LA(1);
				if ((LA4531_0 == 115)) {
					alt4531 = 1;
				}
				else if ((LA4531_0 == 83)) {
					int LA4531_2 = input.LA(2);
					if ((LA4531_2 == 101)) {
						alt4531 = 2;
					}
					else if ((LA4531_2 == 69)) {
						alt4531 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 18, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 18, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4531) {
			case 1:
				Match("sechshundert"); 
				break;
			case 2:
				Match("Sechshundert"); 
				break;
			case 3:
				Match("SECHSHUNDERT"); 
				break;
			}
			this.state.type = _type4531;
			this.state.channel = _channel4531;
		}
		finally {
		}
	}
	// $ANTLR end "SIX_HUNDRED"

	// $ANTLR start "SEVEN_HUNDRED"
	[Antlr.Runtime.GrammarRule("SEVEN_HUNDRED")]
	private void mSEVEN_HUNDRED() {
		try {
			int _type4559 = 99;
			int _channel4559 = 0;
			int alt4559 = 3;
			try {
				int LA4559_0 = input.LA(1);
				if ((LA4559_0 == 115)) {
					alt4559 = 1;
				}
				else if ((LA4559_0 == 83)) {
					int LA4559_2 = input.LA(2);
					if ((LA4559_2 == 105)) {
						alt4559 = 2;
					}
					else if ((LA4559_2 == 73)) {
						alt4559 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 19, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 19, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4559) {
			case 1:
				Match("siebenhundert"); 
				break;
			case 2:
				Match("Siebenhundert"); 
				break;
			case 3:
				Match("SIEBENHUNDERT"); 
				break;
			}
			this.state.type = _type4559;
			this.state.channel = _channel4559;
		}
		finally {
		}
	}
	// $ANTLR end "SEVEN_HUNDRED"

	// $ANTLR start "EIGHT_HUNDRED"
	[Antlr.Runtime.GrammarRule("EIGHT_HUNDRED")]
	private void mEIGHT_HUNDRED() {
		try {
			int _type4587 = 19;
			int _channel4587 = 0;
			int alt4587 = 3;
			try {
				int LA4587_0 = input.LA(1);
				if ((LA4587_0 == 97)) {
					alt4587 = 1;
				}
				else if ((LA4587_0 == 65)) {
					int LA4587_2 = input.LA(2);
					if ((LA4587_2 == 99)) {
						alt4587 = 2;
					}
					else if ((LA4587_2 == 67)) {
						alt4587 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 20, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 20, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4587) {
			case 1:
				Match("achthundert"); 
				break;
			case 2:
				Match("Achthundert"); 
				break;
			case 3:
				Match("ACHTHUNDERT"); 
				break;
			}
			this.state.type = _type4587;
			this.state.channel = _channel4587;
		}
		finally {
		}
	}
	// $ANTLR end "EIGHT_HUNDRED"

	// $ANTLR start "NINE_HUNDRED"
	[Antlr.Runtime.GrammarRule("NINE_HUNDRED")]
	private void mNINE_HUNDRED() {
		try {
			int _type4615 = 73;
			int _channel4615 = 0;
			int alt4615 = 3;
			try {
				int LA4615_0 = input.LA(1);
				if ((LA4615_0 == 110)) {
					alt4615 = 1;
				}
				else if ((LA4615_0 == 78)) {
					int LA4615_2 = input.LA(2);
					if ((LA4615_2 == 101)) {
						alt4615 = 2;
					}
					else if ((LA4615_2 == 69)) {
						alt4615 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 21, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 21, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4615) {
			case 1:
				Match("neunhundert"); 
				break;
			case 2:
				Match("Neunhundert"); 
				break;
			case 3:
				Match("NEUNHUNDERT"); 
				break;
			}
			this.state.type = _type4615;
			this.state.channel = _channel4615;
		}
		finally {
		}
	}
	// $ANTLR end "NINE_HUNDRED"

	// $ANTLR start "ONE_THOUSAND"
	[Antlr.Runtime.GrammarRule("ONE_THOUSAND")]
	private void mONE_THOUSAND() {
		try {
			int _type4643 = 81;
			int _channel4643 = 0;
			int alt4643 = 3;
			try {
				int LA4643_0 = input.LA(1);
				if ((LA4643_0 == 101)) {
					alt4643 = 1;
				}
				else if ((LA4643_0 == 69)) {
					int LA4643_2 = input.LA(2);
					if ((LA4643_2 == 105)) {
						alt4643 = 2;
					}
					else if ((LA4643_2 == 73)) {
						alt4643 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 22, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 22, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4643) {
			case 1:
				Match("eintausend"); 
				break;
			case 2:
				Match("Eintausend"); 
				break;
			case 3:
				Match("EINTAUSEND"); 
				break;
			}
			this.state.type = _type4643;
			this.state.channel = _channel4643;
		}
		finally {
		}
	}
	// $ANTLR end "ONE_THOUSAND"

	// $ANTLR start "TWO_THOUSAND"
	[Antlr.Runtime.GrammarRule("TWO_THOUSAND")]
	private void mTWO_THOUSAND() {
		try {
			int _type4671 = 147;
			int _channel4671 = 0;
			int alt4671 = 3;
			try {
				int LA4671_0 = input.LA(1);
				if ((LA4671_0 == 122)) {
					alt4671 = 1;
				}
				else if ((LA4671_0 == 90)) {
					int LA4671_2 = input.LA(2);
					if ((LA4671_2 == 119)) {
						alt4671 = 2;
					}
					else if ((LA4671_2 == 87)) {
						alt4671 = 3;
					}
					else {
						NoViableAltException nvae = new NoViableAltException("", 23, 2, input, 2);
						throw nvae;
					}
				}
				else {
					NoViableAltException nvae = new NoViableAltException("", 23, 0, input, 1);
					throw nvae;
				}
			} finally {
			}
			switch (alt4671) {
			case 1:
				Match("zweitausend"); 
				break;
			case 2:
				Match("Zweitausend"); 
				break;
			case 3:
				Match("ZWEITAUSEND"); 
				break;
			}
			this.state.type = _type4671;
			this.state.channel = _channel4671;
		}
		finally {
		}
	}
	// $ANTLR end "TWO_THOUSAND"
}
