namespace Sytato.DataTypes.Date {
    internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {
        
        /// <summary>
        /// A token rule with three fixed spellings that all give AUGUST: all lower case, initial
        /// capital, and all capitals. A mixed form such as "aUgust" matches none of the
        /// alternatives.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("AUGUST")]
		private void mAUGUST() {
			int type = AUGUST;
			int channel = DEFAULT_TOKEN_CHANNEL;
			// The initial 3 is never used as is, because every branch below either assigns alt22
			// or throws.
			var alt22 = 3;
			// LA only peeks, so no input is consumed until Match runs in the chosen case.
			int LA22_0 = input.LA(1);
			if ( (LA22_0 == LETTER_L) )
			{
				alt22 = 1;
			}
			else if ( (LA22_0 == FOURTEENTH) )
			{
				// A second symbol is read only on this branch, because FOURTEENTH alone does not
				// separate alternative 2 from alternative 3.
				var LA22_2 = input.LA(2);
				if ( (LA22_2 == ML) )
				{
					alt22 = 2;
				}
				else if ( (LA22_2 == LATTER) )
				{
					alt22 = 3;
				}
				else
				{
					// Decision 12, state 2: the first symbol was FOURTEENTH, but the second was
					// neither ML nor LATTER. Nothing has been consumed yet.
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 12, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				// Decision 12, state 0: the first symbol fits no alternative.
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 12, 0, input, 1);
				throw nvae;
			}

			var switch22 = alt22;
			switch (switch22)
			{
			    case 1:
				{
					// Match consumes the whole literal or fails at the first differing character,
					// so a cut-off word such as "augus" fails here and not in the lookahead above.
					Match("august"); 
				}
			    break;
			    case 2:
				{
					Match("August"); 
				}
			    break;
			    case 3:
				{
					Match("AUGUST"); 
				}
			    break;
			}
			// These assignments run only after Match succeeds, so a failure inside Match skips
			// them.
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 13 uses the same tests as mAUGUST. LETTER_L picks "austral", and FOURTEENTH
        /// followed by ML or LATTER picks "Austral" or "AUSTRAL".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("AUSTRAL")]
		private void mAUSTRAL() {
			int type = AUSTRAL;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt23 = 3;
			int LA23_0 = input.LA(1);
			if ( (LA23_0 == LETTER_L) )
			{
				alt23 = 1;
			}
			else if ( (LA23_0 == FOURTEENTH) )
			{
				var LA23_2 = input.LA(2);
				if ( (LA23_2 == ML) )
				{
					alt23 = 2;
				}
				else if ( (LA23_2 == LATTER) )
				{
					alt23 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 13, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 13, 0, input, 1);
				throw nvae;
			}

			var switch23 = alt23;
			switch (switch23)
			{
			    case 1:
				{
					Match("austral"); 
				}
			    break;
			    case 2:
				{
					Match("Austral"); 
				}
			    break;
			    case 3:
				{
					Match("AUSTRAL"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 14 uses the same lookahead tests as mAUGUST and mAUSTRAL. Only the literal
        /// passed to Match differs.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("AUTUMN")]
		private void mAUTUMN() {
			int type = AUTUMN;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt24 = 3;
			int LA24_0 = input.LA(1);
			if ( (LA24_0 == LETTER_L) )
			{
				alt24 = 1;
			}
			else if ( (LA24_0 == FOURTEENTH) )
			{
				var LA24_2 = input.LA(2);
				if ( (LA24_2 == ML) )
				{
					alt24 = 2;
				}
				else if ( (LA24_2 == LATTER) )
				{
					alt24 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 14, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 14, 0, input, 1);
				throw nvae;
			}

			var switch24 = alt24;
			switch (switch24)
			{
			    case 1:
				{
					Match("autumn"); 
				}
			    break;
			    case 2:
				{
					Match("Autumn"); 
				}
			    break;
			    case 3:
				{
					Match("AUTUMN"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 15, LETTER_M picks "bc", and FOURTH followed by LETTER_N or FOURTIETH picks
        /// "Bc" or "BC".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("BC")]
		private void mBC() {
			int type = BC;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt25 = 3;
			int LA25_0 = input.LA(1);
			if ( (LA25_0 == LETTER_M) )
			{
				alt25 = 1;
			}
			else if ( (LA25_0 == FOURTH) )
			{
				var LA25_2 = input.LA(2);
				if ( (LA25_2 == LETTER_N) )
				{
					alt25 = 2;
				}
				else if ( (LA25_2 == FOURTIETH) )
				{
					alt25 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 15, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 15, 0, input, 1);
				throw nvae;
			}

			var switch25 = alt25;
			switch (switch25)
			{
			    case 1:
				{
					Match("bc"); 
				}
			    break;
			    case 2:
				{
					Match("Bc"); 
				}
			    break;
			    case 3:
				{
					Match("BC"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// The lookahead in decision 16 is identical to mBC's, so nothing before Match separates
        /// "bce" from "bc". Match does that by requiring the final e.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("BCE")]
		private void mBCE() {
			int type = BCE;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt26 = 3;
			int LA26_0 = input.LA(1);
			if ( (LA26_0 == LETTER_M) )
			{
				alt26 = 1;
			}
			else if ( (LA26_0 == FOURTH) )
			{
				var LA26_2 = input.LA(2);
				if ( (LA26_2 == LETTER_N) )
				{
					alt26 = 2;
				}
				else if ( (LA26_2 == FOURTIETH) )
				{
					alt26 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 16, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 16, 0, input, 1);
				throw nvae;
			}

			var switch26 = alt26;
			switch (switch26)
			{
			    case 1:
				{
					Match("bce"); 
				}
			    break;
			    case 2:
				{
					Match("Bce"); 
				}
			    break;
			    case 3:
				{
					Match("BCE"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 17, LETTER_M picks lower case, and FOURTH followed by LETTER_Q or FRIDAY
        /// picks "Beginning" or "BEGINNING".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("BEGINNING")]
		private void mBEGINNING() {
			int type = BEGINNING;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt27 = 3;
			int LA27_0 = input.LA(1);
			if ( (LA27_0 == LETTER_M) )
			{
				alt27 = 1;
			}
			else if ( (LA27_0 == FOURTH) )
			{
				var LA27_2 = input.LA(2);
				if ( (LA27_2 == LETTER_Q) )
				{
					alt27 = 2;
				}
				else if ( (LA27_2 == FRIDAY) )
				{
					alt27 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 17, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 17, 0, input, 1);
				throw nvae;
			}

			var switch27 = alt27;
			switch (switch27)
			{
			    case 1:
				{
					Match("beginning"); 
				}
			    break;
			    case 2:
				{
					Match("Beginning"); 
				}
			    break;
			    case 3:
				{
					Match("BEGINNING"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 18 uses the same tests as mBEGINNING. The second-symbol checks here differ from
        /// mBC's (LETTER_Q and FRIDAY instead of LETTER_N and FOURTIETH).
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("BETWEEN")]
		private void mBETWEEN() {
			int type = BETWEEN;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt28 = 3;
			int LA28_0 = input.LA(1);
			if ( (LA28_0 == LETTER_M) )
			{
				alt28 = 1;
			}
			else if ( (LA28_0 == FOURTH) )
			{
				var LA28_2 = input.LA(2);
				if ( (LA28_2 == LETTER_Q) )
				{
					alt28 = 2;
				}
				else if ( (LA28_2 == FRIDAY) )
				{
					alt28 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 18, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 18, 0, input, 1);
				throw nvae;
			}

			var switch28 = alt28;
			switch (switch28)
			{
			    case 1:
				{
					Match("between"); 
				}
			    break;
			    case 2:
				{
					Match("Between"); 
				}
			    break;
			    case 3:
				{
					Match("BETWEEN"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 19, LETTER_N picks "ca", and FOURTIETH followed by LETTER_L or FOURTEENTH
        /// picks "Ca" or "CA".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CA")]
		private void mCA() {
			int type = CA;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt29 = 3;
			int LA29_0 = input.LA(1);
			if ( (LA29_0 == LETTER_N) )
			{
				alt29 = 1;
			}
			else if ( (LA29_0 == FOURTIETH) )
			{
				var LA29_2 = input.LA(2);
				if ( (LA29_2 == LETTER_L) )
				{
					alt29 = 2;
				}
				else if ( (LA29_2 == FOURTEENTH) )
				{
					alt29 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 19, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 19, 0, input, 1);
				throw nvae;
			}

			var switch29 = alt29;
			switch (switch29)
			{
			    case 1:
				{
					Match("ca"); 
				}
			    break;
			    case 2:
				{
					Match("Ca"); 
				}
			    break;
			    case 3:
				{
					Match("CA"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 20 has the same first-symbol test as mCA, but its second symbol must be
        /// LETTER_Q or FRIDAY, not LETTER_L or FOURTEENTH.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CE")]
		private void mCE() {
			int type = CE;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt30 = 3;
			int LA30_0 = input.LA(1);
			if ( (LA30_0 == LETTER_N) )
			{
				alt30 = 1;
			}
			else if ( (LA30_0 == FOURTIETH) )
			{
				var LA30_2 = input.LA(2);
				if ( (LA30_2 == LETTER_Q) )
				{
					alt30 = 2;
				}
				else if ( (LA30_2 == FRIDAY) )
				{
					alt30 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 20, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 20, 0, input, 1);
				throw nvae;
			}

			var switch30 = alt30;
			switch (switch30)
			{
			    case 1:
				{
					Match("ce"); 
				}
			    break;
			    case 2:
				{
					Match("Ce"); 
				}
			    break;
			    case 3:
				{
					Match("CE"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 21 uses the same tests as mCE. For input "Cents", this rule's Match("Cent")
        /// consumes four characters and leaves the "s" in the input.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CENT")]
		private void mCENT() {
			int type = CENT;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt31 = 3;
			int LA31_0 = input.LA(1);
			if ( (LA31_0 == LETTER_N) )
			{
				alt31 = 1;
			}
			else if ( (LA31_0 == FOURTIETH) )
			{
				var LA31_2 = input.LA(2);
				if ( (LA31_2 == LETTER_Q) )
				{
					alt31 = 2;
				}
				else if ( (LA31_2 == FRIDAY) )
				{
					alt31 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 21, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 21, 0, input, 1);
				throw nvae;
			}

			var switch31 = alt31;
			switch (switch31)
			{
			    case 1:
				{
					Match("cent"); 
				}
			    break;
			    case 2:
				{
					Match("Cent"); 
				}
			    break;
			    case 3:
				{
					Match("CENT"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 22 uses the same tests as mCE and mCENT. Only the longer literal tells this
        /// rule apart.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CENTS")]
		private void mCENTS() {
			int type = CENTS;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt32 = 3;
			int LA32_0 = input.LA(1);
			if ( (LA32_0 == LETTER_N) )
			{
				alt32 = 1;
			}
			else if ( (LA32_0 == FOURTIETH) )
			{
				var LA32_2 = input.LA(2);
				if ( (LA32_2 == LETTER_Q) )
				{
					alt32 = 2;
				}
				else if ( (LA32_2 == FRIDAY) )
				{
					alt32 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 22, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 22, 0, input, 1);
				throw nvae;
			}

			var switch32 = alt32;
			switch (switch32)
			{
			    case 1:
				{
					Match("cents"); 
				}
			    break;
			    case 2:
				{
					Match("Cents"); 
				}
			    break;
			    case 3:
				{
					Match("CENTS"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 23 uses the same tests as mCE. Match needs all nine characters of the chosen
        /// spelling.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CENTURIES")]
		private void mCENTURIES() {
			int type = CENTURIES;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt33 = 3;
			int LA33_0 = input.LA(1);
			if ( (LA33_0 == LETTER_N) )
			{
				alt33 = 1;
			}
			else if ( (LA33_0 == FOURTIETH) )
			{
				var LA33_2 = input.LA(2);
				if ( (LA33_2 == LETTER_Q) )
				{
					alt33 = 2;
				}
				else if ( (LA33_2 == FRIDAY) )
				{
					alt33 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 23, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 23, 0, input, 1);
				throw nvae;
			}

			var switch33 = alt33;
			switch (switch33)
			{
			    case 1:
				{
					Match("centuries"); 
				}
			    break;
			    case 2:
				{
					Match("Centuries"); 
				}
			    break;
			    case 3:
				{
					Match("CENTURIES"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 24 uses the same tests as mCE. "Centuries" fails here at the "i", after
        /// "Centur" has been consumed.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CENTURY")]
		private void mCENTURY() {
			int type = CENTURY;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt34 = 3;
			int LA34_0 = input.LA(1);
			if ( (LA34_0 == LETTER_N) )
			{
				alt34 = 1;
			}
			else if ( (LA34_0 == FOURTIETH) )
			{
				var LA34_2 = input.LA(2);
				if ( (LA34_2 == LETTER_Q) )
				{
					alt34 = 2;
				}
				else if ( (LA34_2 == FRIDAY) )
				{
					alt34 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 24, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 24, 0, input, 1);
				throw nvae;
			}

			var switch34 = alt34;
			switch (switch34)
			{
			    case 1:
				{
					Match("century"); 
				}
			    break;
			    case 2:
				{
					Match("Century"); 
				}
			    break;
			    case 3:
				{
					Match("CENTURY"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 25, after FOURTIETH, MAR picks "Circa" and HUNDRED picks "CIRCA". Any other
        /// second symbol throws before anything is consumed.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CIRCA")]
		private void mCIRCA() {
			int type = CIRCA;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt35 = 3;
			int LA35_0 = input.LA(1);
			if ( (LA35_0 == LETTER_N) )
			{
				alt35 = 1;
			}
			else if ( (LA35_0 == FOURTIETH) )
			{
				var LA35_2 = input.LA(2);
				if ( (LA35_2 == MAR) )
				{
					alt35 = 2;
				}
				else if ( (LA35_2 == HUNDRED) )
				{
					alt35 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 25, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 25, 0, input, 1);
				throw nvae;
			}

			var switch35 = alt35;
			switch (switch35)
			{
			    case 1:
				{
					Match("circa"); 
				}
			    break;
			    case 2:
				{
					Match("Circa"); 
				}
			    break;
			    case 3:
				{
					Match("CIRCA"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 26, after FOURTIETH, MID picks "Close" and JAN picks "CLOSE".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("CLOSE")]
		private void mCLOSE() {
			int type = CLOSE;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt36 = 3;
			int LA36_0 = input.LA(1);
			if ( (LA36_0 == LETTER_N) )
			{
				alt36 = 1;
			}
			else if ( (LA36_0 == FOURTIETH) )
			{
				var LA36_2 = input.LA(2);
				if ( (LA36_2 == MID) )
				{
					alt36 = 2;
				}
				else if ( (LA36_2 == JAN) )
				{
					alt36 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 26, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 26, 0, input, 1);
				throw nvae;
			}

			var switch36 = alt36;
			switch (switch36)
			{
			    case 1:
				{
					Match("close"); 
				}
			    break;
			    case 2:
				{
					Match("Close"); 
				}
			    break;
			    case 3:
				{
					Match("CLOSE"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 27, LETTER_P picks "dec", and FRI followed by LETTER_Q or FRIDAY picks "Dec"
        /// or "DEC". For input "December", Match("Dec") consumes three characters and leaves
        /// "ember".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("DEC")]
		private void mDEC() {
			int type = DEC;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt37 = 3;
			int LA37_0 = input.LA(1);
			if ( (LA37_0 == LETTER_P) )
			{
				alt37 = 1;
			}
			else if ( (LA37_0 == FRI) )
			{
				var LA37_2 = input.LA(2);
				if ( (LA37_2 == LETTER_Q) )
				{
					alt37 = 2;
				}
				else if ( (LA37_2 == FRIDAY) )
				{
					alt37 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 27, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 27, 0, input, 1);
				throw nvae;
			}

			var switch37 = alt37;
			switch (switch37)
			{
			    case 1:
				{
					Match("dec"); 
				}
			    break;
			    case 2:
				{
					Match("Dec"); 
				}
			    break;
			    case 3:
				{
					Match("DEC"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 28 uses the same tests as mDEC. Only the literal differs.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("DECADE")]
		private void mDECADE() {
			int type = DECADE;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt38 = 3;
			int LA38_0 = input.LA(1);
			if ( (LA38_0 == LETTER_P) )
			{
				alt38 = 1;
			}
			else if ( (LA38_0 == FRI) )
			{
				var LA38_2 = input.LA(2);
				if ( (LA38_2 == LETTER_Q) )
				{
					alt38 = 2;
				}
				else if ( (LA38_2 == FRIDAY) )
				{
					alt38 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 28, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 28, 0, input, 1);
				throw nvae;
			}

			var switch38 = alt38;
			switch (switch38)
			{
			    case 1:
				{
					Match("decade"); 
				}
			    break;
			    case 2:
				{
					Match("Decade"); 
				}
			    break;
			    case 3:
				{
					Match("DECADE"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 29 uses the same tests as mDEC and mDECADE.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("DECEMBER")]
		private void mDECEMBER() {
			int type = DECEMBER;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt39 = 3;
			int LA39_0 = input.LA(1);
			if ( (LA39_0 == LETTER_P) )
			{
				alt39 = 1;
			}
			else if ( (LA39_0 == FRI) )
			{
				var LA39_2 = input.LA(2);
				if ( (LA39_2 == LETTER_Q) )
				{
					alt39 = 2;
				}
				else if ( (LA39_2 == FRIDAY) )
				{
					alt39 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 29, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 29, 0, input, 1);
				throw nvae;
			}

			var switch39 = alt39;
			switch (switch39)
			{
			    case 1:
				{
					Match("december"); 
				}
			    break;
			    case 2:
				{
					Match("December"); 
				}
			    break;
			    case 3:
				{
					Match("DECEMBER"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 30, LETTER_Q picks "early", and FRIDAY followed by LETTER_L or FOURTEENTH
        /// picks "Early" or "EARLY".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EARLY")]
		private void mEARLY() {
			int type = EARLY;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt40 = 3;
			int LA40_0 = input.LA(1);
			if ( (LA40_0 == LETTER_Q) )
			{
				alt40 = 1;
			}
			else if ( (LA40_0 == FRIDAY) )
			{
				var LA40_2 = input.LA(2);
				if ( (LA40_2 == LETTER_L) )
				{
					alt40 = 2;
				}
				else if ( (LA40_2 == FOURTEENTH) )
				{
					alt40 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 30, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 30, 0, input, 1);
				throw nvae;
			}

			var switch40 = alt40;
			switch (switch40)
			{
			    case 1:
				{
					Match("early"); 
				}
			    break;
			    case 2:
				{
					Match("Early"); 
				}
			    break;
			    case 3:
				{
					Match("EARLY"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 31, LETTER_Q picks "eight", and FRIDAY followed by MAR or HUNDRED picks
        /// "Eight" or "EIGHT". For input "Eighteen", this rule consumes five characters and leaves
        /// "een".
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHT")]
		private void mEIGHT() {
			int type = EIGHT;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt41 = 3;
			int LA41_0 = input.LA(1);
			if ( (LA41_0 == LETTER_Q) )
			{
				alt41 = 1;
			}
			else if ( (LA41_0 == FRIDAY) )
			{
				var LA41_2 = input.LA(2);
				if ( (LA41_2 == MAR) )
				{
					alt41 = 2;
				}
				else if ( (LA41_2 == HUNDRED) )
				{
					alt41 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 31, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 31, 0, input, 1);
				throw nvae;
			}

			var switch41 = alt41;
			switch (switch41)
			{
			    case 1:
				{
					Match("eight"); 
				}
			    break;
			    case 2:
				{
					Match("Eight"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHT"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 32 uses the same tests as mEIGHT.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTEEN")]
		private void mEIGHTEEN() {
			int type = EIGHTEEN;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt42 = 3;
			int LA42_0 = input.LA(1);
			if ( (LA42_0 == LETTER_Q) )
			{
				alt42 = 1;
			}
			else if ( (LA42_0 == FRIDAY) )
			{
				var LA42_2 = input.LA(2);
				if ( (LA42_2 == MAR) )
				{
					alt42 = 2;
				}
				else if ( (LA42_2 == HUNDRED) )
				{
					alt42 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 32, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 32, 0, input, 1);
				throw nvae;
			}

			var switch42 = alt42;
			switch (switch42)
			{
			    case 1:
				{
					Match("eighteen"); 
				}
			    break;
			    case 2:
				{
					Match("Eighteen"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTEEN"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 33 uses the same tests as mEIGHT. Match needs all ten characters.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTEENTH")]
		private void mEIGHTEENTH() {
			int type = EIGHTEENTH;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt43 = 3;
			int LA43_0 = input.LA(1);
			if ( (LA43_0 == LETTER_Q) )
			{
				alt43 = 1;
			}
			else if ( (LA43_0 == FRIDAY) )
			{
				var LA43_2 = input.LA(2);
				if ( (LA43_2 == MAR) )
				{
					alt43 = 2;
				}
				else if ( (LA43_2 == HUNDRED) )
				{
					alt43 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 33, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 33, 0, input, 1);
				throw nvae;
			}

			var switch43 = alt43;
			switch (switch43)
			{
			    case 1:
				{
					Match("eighteenth"); 
				}
			    break;
			    case 2:
				{
					Match("Eighteenth"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTEENTH"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 34 uses the same tests as mEIGHT. "Eighth" and "Eighty" share five characters
        /// and split at the sixth inside Match.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTH")]
		private void mEIGHTH() {
			int type = EIGHTH;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt44 = 3;
			int LA44_0 = input.LA(1);
			if ( (LA44_0 == LETTER_Q) )
			{
				alt44 = 1;
			}
			else if ( (LA44_0 == FRIDAY) )
			{
				var LA44_2 = input.LA(2);
				if ( (LA44_2 == MAR) )
				{
					alt44 = 2;
				}
				else if ( (LA44_2 == HUNDRED) )
				{
					alt44 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 34, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 34, 0, input, 1);
				throw nvae;
			}

			var switch44 = alt44;
			switch (switch44)
			{
			    case 1:
				{
					Match("eighth"); 
				}
			    break;
			    case 2:
				{
					Match("Eighth"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTH"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 35 uses the same tests as mEIGHT.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTIES")]
		private void mEIGHTIES() {
			int type = EIGHTIES;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt45 = 3;
			int LA45_0 = input.LA(1);
			if ( (LA45_0 == LETTER_Q) )
			{
				alt45 = 1;
			}
			else if ( (LA45_0 == FRIDAY) )
			{
				var LA45_2 = input.LA(2);
				if ( (LA45_2 == MAR) )
				{
					alt45 = 2;
				}
				else if ( (LA45_2 == HUNDRED) )
				{
					alt45 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 35, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 35, 0, input, 1);
				throw nvae;
			}

			var switch45 = alt45;
			switch (switch45)
			{
			    case 1:
				{
					Match("eighties"); 
				}
			    break;
			    case 2:
				{
					Match("Eighties"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTIES"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 36 uses the same tests as mEIGHT.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTIETH")]
		private void mEIGHTIETH() {
			int type = EIGHTIETH;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt46 = 3;
			int LA46_0 = input.LA(1);
			if ( (LA46_0 == LETTER_Q) )
			{
				alt46 = 1;
			}
			else if ( (LA46_0 == FRIDAY) )
			{
				var LA46_2 = input.LA(2);
				if ( (LA46_2 == MAR) )
				{
					alt46 = 2;
				}
				else if ( (LA46_2 == HUNDRED) )
				{
					alt46 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 36, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 36, 0, input, 1);
				throw nvae;
			}

			var switch46 = alt46;
			switch (switch46)
			{
			    case 1:
				{
					Match("eightieth"); 
				}
			    break;
			    case 2:
				{
					Match("Eightieth"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTIETH"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// Decision 37 uses the same tests as mEIGHT.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("EIGHTY")]
		private void mEIGHTY() {
			int type = EIGHTY;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt47 = 3;
			int LA47_0 = input.LA(1);
			if ( (LA47_0 == LETTER_Q) )
			{
				alt47 = 1;
			}
			else if ( (LA47_0 == FRIDAY) )
			{
				var LA47_2 = input.LA(2);
				if ( (LA47_2 == MAR) )
				{
					alt47 = 2;
				}
				else if ( (LA47_2 == HUNDRED) )
				{
					alt47 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 37, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 37, 0, input, 1);
				throw nvae;
			}

			var switch47 = alt47;
			switch (switch47)
			{
			    case 1:
				{
					Match("eighty"); 
				}
			    break;
			    case 2:
				{
					Match("Eighty"); 
				}
			    break;
			    case 3:
				{
					Match("EIGHTY"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
 
        
        /// <summary>
        /// In decision 38, LETTER_Q picks "eleven", and FRIDAY followed by MID or JAN picks
        /// "Eleven" or "ELEVEN". The second-symbol tests match mCLOSE's, not mEIGHT's.
        /// </summary>
        [global::Antlr.Runtime.GrammarRule("ELEVEN")]
		private void mELEVEN() {
			int type = ELEVEN;
			int channel = DEFAULT_TOKEN_CHANNEL;
			var alt48 = 3;
			int LA48_0 = input.LA(1);
			if ( (LA48_0 == LETTER_Q) )
			{
				alt48 = 1;
			}
			else if ( (LA48_0 == FRIDAY) )
			{
				var LA48_2 = input.LA(2);
				if ( (LA48_2 == MID) )
				{
					alt48 = 2;
				}
				else if ( (LA48_2 == JAN) )
				{
					alt48 = 3;
				}
				else
				{
					var nvae = new global::Antlr.Runtime.NoViableAltException("", 38, 2, input, 2);
					throw nvae;
				}
			}
			else
			{
				var nvae = new global::Antlr.Runtime.NoViableAltException("", 38, 0, input, 1);
				throw nvae;
			}

			var switch48 = alt48;
			switch (switch48)
			{
			    case 1:
				{
					Match("eleven"); 
				}
			    break;
			    case 2:
				{
					Match("Eleven"); 
				}
			    break;
			    case 3:
				{
					Match("ELEVEN"); 
				}
			    break;
			}
			state.type = type;
			state.channel = channel;
		}
    }
    
    
}
