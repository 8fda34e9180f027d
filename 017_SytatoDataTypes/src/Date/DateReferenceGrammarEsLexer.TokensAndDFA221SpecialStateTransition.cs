/*
 * Splits input text into tokens one at a time: mTokens asks the decision automaton dfa221 which of
 * 247 numbered token rules applies at the current position, then runs the matching rule method.
 * InitDFAs must run before mTokens, because it builds dfa221 and wires SpecialStateTransition221
 * in as the handler for states the automaton cannot resolve from its tables alone. That handler
 * covers only the start state: it reads one lookahead character and sorts it into one of 59
 * character classes. Otherwise it raises NoViableAltException. The nested DFA221 class holds the
 * static tables that drive every other prediction step.
 */
namespace Sytato.DataTypes.Date
{
	#pragma warning disable SA1413 // Use trailing commas
	using System.Collections.Generic;
	using Antlr.Runtime;
	using Debug = System.Diagnostics.Debug;
	using IList = System.Collections.IList;

	internal partial class DateReferenceGrammarEsLexer : global::Sytato.DataTypes.Date.DateReferenceGrammarLexerBase
	{
		/// <summary>
		/// Matches exactly one token per call, and the rule method called here consumes its
		/// characters. The case numbers are the alternative numbers produced by dfa221, so
		/// renumbering or reordering cases would send input to the wrong rule. There is no default
		/// branch, so a value outside 1 to 247 would return without matching anything.
		/// </summary>
		public override void mTokens()
		{
			// Predict walks the lookahead through the DFA221 tables and rewinds the stream before
			// returning, so the chosen rule method starts matching at the same character the
			// prediction started from.
			int alternative = dfa221.Predict(input);
			switch (alternative)
			{
			// Cases 1 to 11 are single-letter rules. Which one runs depends only on the number
			// Predict returns, not on the method names.
			case 1:
				mLETTER_A();
				break;
			case 2:
				mLETTER_C();
				break;
			case 3:
				mLETTER_D();
				break;
			case 4:
				mLETTER_J();
				break;
			case 5:
				mLETTER_M();
				break;
			case 6:
				mLETTER_O();
				break;
			case 7:
				mLETTER_P();
				break;
			case 8:
				mLETTER_S();
				break;
			case 9:
				mLETTER_U();
				break;
			case 10:
				mLETTER_Y();
				break;
			case 11:
				mLETTER_MARK_O();
				break;
			case 12:
				mABR();
				break;
			// ABR and ABRIL are separate alternatives that share a prefix. The automaton has to
			// look past the first three characters to tell them apart, and the same holds for many
			// pairs below, such as ANO and ANOS or DOCE, DOCEAVA and DOCEAVO.
			case 13:
				mABRIL();
				break;
			case 14:
				mAC();
				break;
			case 15:
				mAGO();
				break;
			case 16:
				mAGOSTO();
				break;
			case 17:
				mAL();
				break;
			case 18:
				mALREDEDOR();
				break;
			case 19:
				mALREDEDORES();
				break;
			case 20:
				mAM();
				break;
			case 21:
				mANO();
				break;
			case 22:
				mANOS();
				break;
			case 23:
				mANTES();
				break;
			case 24:
				mAPROX();
				break;
			case 25:
				mAPROXIMADAMENTE();
				break;
			case 26:
				mAUSTRAL();
				break;
			case 27:
				mCA();
				break;
			case 28:
				mCASI();
				break;
			case 29:
				mCATORCE();
				break;
			case 30:
				mCATORCEAVA();
				break;
			case 31:
				mCATORCEAVO();
				break;
			case 32:
				mCERCA();
				break;
			case 33:
				mCIEN();
				break;
			case 34:
				mCIERRE();
				break;
			case 35:
				mCINCO();
				break;
			case 36:
				mCINCUENTA();
				break;
			case 37:
				mCINCUENTAVA();
				break;
			case 38:
				mCINCUENTAVO();
				break;
			case 39:
				mCIRCA();
				break;
			case 40:
				mCOMIENZO();
				break;
			case 41:
				mCOMIENZOS();
				break;
			case 42:
				mCUARENTA();
				break;
			case 43:
				mCUARENTAVA();
				break;
			case 44:
				mCUARENTAVO();
				break;
			case 45:
				mCUARTA();
				break;
			case 46:
				mCUARTO();
				break;
			case 47:
				mCUATRO();
				break;
			case 48:
				mDA();
				break;
			case 49:
				mDC();
				break;
			case 50:
				mDE();
				break;
			case 51:
				mDECADA();
				break;
			case 52:
				mDECADAS();
				break;
			case 53:
				mDECIMA();
				break;
			case 54:
				mDECIMO();
				break;
			case 55:
				mDEL();
				break;
			case 56:
				mDESDE();
				break;
			case 57:
				mDESPUES();
				break;
			case 58:
				mDIC();
				break;
			case 59:
				mDICIEMBRE();
				break;
			case 60:
				mDIECINUEVE();
				break;
			case 61:
				mDIECINUEVEAVA();
				break;
			case 62:
				mDIECINUEVEAVO();
				break;
			case 63:
				mDIECIOCHO();
				break;
			case 64:
				mDIECIOCHOAVA();
				break;
			case 65:
				mDIECIOCHOAVO();
				break;
			case 66:
				mDIECISEIS();
				break;
			case 67:
				mDIECISEISAVA();
				break;
			case 68:
				mDIECISEISAVO();
				break;
			case 69:
				mDIECISIETE();
				break;
			case 70:
				mDIECISIETEAVA();
				break;
			case 71:
				mDIECISIETEAVO();
				break;
			case 72:
				mDIEZ();
				break;
			case 73:
				mDO();
				break;
			case 74:
				mDOCE();
				break;
			case 75:
				mDOCEAVA();
				break;
			case 76:
				mDOCEAVO();
				break;
			case 77:
				mDOM();
				break;
			case 78:
				mDOMINGO();
				break;
			case 79:
				mDOS();
				break;
			case 80:
				mEL();
				break;
			case 81:
				mEN();
				break;
			case 82:
				mENE();
				break;
			case 83:
				mENERO();
				break;
			case 84:
				mENTRE();
				break;
			case 85:
				mER();
				break;
			case 86:
				mFEB();
				break;
			case 87:
				mFEBRERO();
				break;
			case 88:
				mFIN();
				break;
			case 89:
				mFINAL();
				break;
			case 90:
				mFINALES();
				break;
			case 91:
				mFINES();
				break;
			case 92:
				mHACIA();
				break;
			case 93:
				mHASTA();
				break;
			case 94:
				mHEMISFERIO();
				break;
			case 95:
				mINVIERNO();
				break;
			case 96:
				mJESUCRISTO();
				break;
			case 97:
				mJUE();
				break;
			case 98:
				mJUEVES();
				break;
			case 99:
				mJUL();
				break;
			case 100:
				mJULIO();
				break;
			case 101:
				mJUN();
				break;
			case 102:
				mJUNIO();
				break;
			case 103:
				mLA();
				break;
			case 104:
				mLAS();
				break;
			case 105:
				mLO();
				break;
			case 106:
				mLOS();
				break;
			case 107:
				mLUN();
				break;
			case 108:
				mLUNES();
				break;
			case 109:
				mMA();
				break;
			case 110:
				mMAR();
				break;
			case 111:
				mMARTES();
				break;
			case 112:
				mMARZO();
				break;
			case 113:
				mMAS();
				break;
			case 114:
				mMAY();
				break;
			case 115:
				mMAYO();
				break;
			case 116:
				mMEDIA();
				break;
			case 117:
				mMEDIADOS();
				break;
			case 118:
				mMEDIO();
				break;
			case 119:
				mMENOS();
				break;
			case 120:
				mMIE();
				break;
			case 121:
				mMIERCOLES();
				break;
			case 122:
				mMIL();
				break;
			case 123:
				mMILENIO();
				break;
			case 124:
				mMILENIOS();
				break;
			case 125:
				mMITAD();
				break;
			case 126:
				mMO();
				break;
			case 127:
				mMUY();
				break;
			case 128:
				mNA();
				break;
			case 129:
				mNO();
				break;
			case 130:
				mNOV();
				break;
			case 131:
				mNOVENA();
				break;
			case 132:
				mNOVENO();
				break;
			case 133:
				mNOVENTA();
				break;
			case 134:
				mNOVENTAVA();
				break;
			case 135:
				mNOVENTAVO();
				break;
			case 136:
				mNOVIEMBRE();
				break;
			case 137:
				mNUEVE();
				break;
			case 138:
				mOCHENTA();
				break;
			case 139:
				mOCHENTAVA();
				break;
			case 140:
				mOCHENTAVO();
				break;
			case 141:
				mOCHO();
				break;
			case 142:
				mOCT();
				break;
			case 143:
				mOCTAVA();
				break;
			case 144:
				mOCTAVO();
				break;
			case 145:
				mOCTUBRE();
				break;
			case 146:
				mONCE();
				break;
			case 147:
				mONCEAVA();
				break;
			case 148:
				mONCEAVO();
				break;
			case 149:
				mOTONO();
				break;
			case 150:
				mPARTE();
				break;
			case 151:
				mPERIODO();
				break;
			case 152:
				mPM();
				break;
			case 153:
				mPOR();
				break;
			case 154:
				mPRIMAVERA();
				break;
			case 155:
				mPRIMER();
				break;
			case 156:
				mPRIMERA();
				break;
			case 157:
				mPRIMERO();
				break;
			case 158:
				mPRINCIPIOS();
				break;
			case 159:
				mQUINCE();
				break;
			case 160:
				mQUINCEAVA();
				break;
			case 161:
				mQUINCEAVO();
				break;
			case 162:
				mQUINTA();
				break;
			case 163:
				mQUINTO();
				break;
			case 164:
				mRA();
				break;
			case 165:
				mRO();
				break;
			case 166:
				mSAB();
				break;
			case 167:
				mSABADO();
				break;
			case 168:
				mSEGUNDA();
				break;
			case 169:
				mSEGUNDO();
				break;
			case 170:
				mSEIS();
				break;
			case 171:
				mSEP();
				break;
			case 172:
				mSEPTIEMBRE();
				break;
			case 173:
				mSEPTIMA();
				break;
			case 174:
				mSEPTIMO();
				break;
			case 175:
				mSESENTA();
				break;
			case 176:
				mSESENTAVA();
				break;
			case 177:
				mSESENTAVO();
				break;
			case 178:
				mSETENTA();
				break;
			case 179:
				mSETENTAVA();
				break;
			case 180:
				mSETENTAVO();
				break;
			case 181:
				mSETIEMBRE();
				break;
			case 182:
				mSEXTA();
				break;
			case 183:
				mSEXTO();
				break;
			case 184:
				mSIETE();
				break;
			case 185:
				mSIGLO();
				break;
			case 186:
				mSIGLOS();
				break;
			case 187:
				mSS();
				break;
			case 188:
				mSUR();
				break;
			case 189:
				mTA();
				break;
			case 190:
				mTARDE();
				break;
			case 191:
				mTEMPRANO();
				break;
			case 192:
				mTERCERA();
				break;
			case 193:
				mTERCERO();
				break;
			case 194:
				mTO();
				break;
			case 195:
				mTRECE();
				break;
			case 196:
				mTRECEAVA();
				break;
			case 197:
				mTRECEAVO();
				break;
			case 198:
				mTREINTA();
				break;
			case 199:
				mTREINTAVA();
				break;
			case 200:
				mTREINTAVO();
				break;
			case 201:
				mTRES();
				break;
			case 202:
				mTRIMESTRE();
				break;
			case 203:
				mULTIMA();
				break;
			case 204:
				mULTIMO();
				break;
			case 205:
				mUNA();
				break;
			case 206:
				mUNO();
				break;
			case 207:
				mVA();
				break;
			case 208:
				mVEINTE();
				break;
			case 209:
				mVEINTEAVA();
				break;
			case 210:
				mVEINTEAVO();
				break;
			case 211:
				mVEINTICINCO();
				break;
			case 212:
				mVEINTICUATRO();
				break;
			case 213:
				mVEINTIDOS();
				break;
			case 214:
				mVEINTINUEVE();
				break;
			case 215:
				mVEINTIOCHO();
				break;
			case 216:
				mVEINTISEIS();
				break;
			case 217:
				mVEINTISIETE();
				break;
			case 218:
				mVEINTITRES();
				break;
			case 219:
				mVEINTIUNAVA();
				break;
			case 220:
				mVEINTIUNAVO();
				break;
			case 221:
				mVEINTIUNO();
				break;
			case 222:
				mVERANO();
				break;
			case 223:
				mVIE();
				break;
			case 224:
				mVIERNES();
				break;
			case 225:
				mVIGESIMA();
				break;
			case 226:
				mVIGESIMO();
				break;
			case 227:
				mVO();
				break;
			// Cases 228 to 238 are single punctuation and whitespace rules. Each maps to one of
			// the character classes sorted out in state 0 of SpecialStateTransition221.
			case 228:
				mAPOSTROPHE();
				break;
			case 229:
				mDASH();
				break;
			case 230:
				mWS();
				break;
			case 231:
				mPERIOD();
				break;
			case 232:
				mCOLON();
				break;
			case 233:
				mSLASH();
				break;
			case 234:
				mCOMMA();
				break;
			case 235:
				mORDINAL_FEMININE();
				break;
			case 236:
				mORDINAL_MASCULINE();
				break;
			case 237:
				mLEFT_PAREN();
				break;
			case 238:
				mRIGHT_PAREN();
				break;
			// Cases 239 to 242 split digit runs by length. The automaton decides which one applies
			// by how many digits follow.
			case 239:
				mONE_DIGIT_NUMBER();
				break;
			case 240:
				mTWO_DIGIT_NUMBER();
				break;
			case 241:
				mTHREE_DIGIT_NUMBER();
				break;
			case 242:
				mLONG_NUMBER();
				break;
			case 243:
				mROMAN_NUMERAL();
				break;
			// Cases 244 to 247 are the fallbacks. Ordinary date words have their own alternatives
			// above, so these take input that none of the specific word, punctuation or number
			// rules claimed.
			case 244:
				mNON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE();
				break;
			case 245:
				mNON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE();
				break;
			case 246:
				mUNKNOWN_WORD();
				break;
			case 247:
				mCATCH_ALL();
				break;
			}
		}

		#region DFA

		#pragma warning disable 162, 219

		/// <summary>
		/// Called by the lexer base to set up its decision automata. The delegate passed here is
		/// what lets DFA221 delegate its special states back to this instance.
		/// </summary>
		protected override void InitDFAs()
		{
			// Runs the base set-up before dfa221 is assigned, so this override adds its own
			// automaton on top of whatever the base prepares.
			base.InitDFAs();
			this.dfa221 = new global::Sytato.DataTypes.Date.DateReferenceGrammarEsLexer.DFA221(this, new SpecialStateTransitionHandler(SpecialStateTransition221));
		}

		#pragma warning restore 162, 219

		/// <summary>
		/// Resolves a special state of dfa221 by returning the next state number. Only state 0 is
		/// handled. Any other state leaves s at -1 and ends in NoViableAltException.
		/// </summary>
		private int SpecialStateTransition221(DFA dfa, int s, IIntStream _input)
		{
			IIntStream stream = _input;
			int state = s;
			// Reuses s as the result, with -1 meaning that no transition was found.
			s = -1;
			// Peeks at the next character without consuming it, so the stream position is the same
			// after this handler returns.
			int la = stream.LA(1);
			if (state == 0)
			{
				// The branches are tested in order and the first match wins. Case matters: 'a'
				// goes to 1 but 'A' to 12, and 'x' goes to 58 while 'X' goes to 55. 'Y' and 'y'
				// share 10, and the two accented O forms share 11. Several Unicode apostrophes,
				// dashes and space characters are folded into states 43, 44 and 45. The last
				// branch spans every UTF-16 code unit, so from state 0 the only failing input is a
				// value outside that range. For example, at end of input LA(1) returns -1, no
				// branch matches, s stays -1 and the method throws.
				if (la == 'a')
					s = 1;
				else if (la == 'c')
					s = 2;
				else if (la == 'd')
					s = 3;
				else if (la == 'j')
					s = 4;
				else if (la == 'm')
					s = 5;
				else if (la == 'o')
					s = 6;
				else if (la == 'p')
					s = 7;
				else if (la == 's')
					s = 8;
				else if (la == 'u')
					s = 9;
				else if (la == 'Y' || la == 'y')
					s = 10;
				else if (la == '\u00D3' || la == '\u00F3')
					s = 11;
				else if (la == 'A')
					s = 12;
				else if (la == 'C')
					s = 13;
				else if (la == 'D')
					s = 14;
				else if (la == 'e')
					s = 15;
				else if (la == 'E')
					s = 16;
				else if (la == 'f')
					s = 17;
				else if (la == 'F')
					s = 18;
				else if (la == 'h')
					s = 19;
				else if (la == 'H')
					s = 20;
				else if (la == 'i')
					s = 21;
				else if (la == 'I')
					s = 22;
				else if (la == 'J')
					s = 23;
				else if (la == 'l')
					s = 24;
				else if (la == 'L')
					s = 25;
				else if (la == 'M')
					s = 26;
				else if (la == 'n')
					s = 27;
				else if (la == 'N')
					s = 28;
				else if (la == 'O')
					s = 29;
				else if (la == 'P')
					s = 30;
				else if (la == 'q')
					s = 31;
				else if (la == 'Q')
					s = 32;
				else if (la == 'r')
					s = 33;
				else if (la == 'R')
					s = 34;
				else if (la == 'S')
					s = 35;
				else if (la == 't')
					s = 36;
				else if (la == 'T')
					s = 37;
				else if (la == 'U')
					s = 38;
				else if (la == '\u00FA')
					s = 39;
				else if (la == '\u00DA')
					s = 40;
				else if (la == 'v')
					s = 41;
				else if (la == 'V')
					s = 42;
				else if (la == '\'' || la == '\u02BC' || la == '\u2019' || la == '\u275C')
					s = 43;
				else if (la == '-' || la == '\u2010' || (la >= '\u2012' && la <= '\u2015') || la == '\u2212')
					s = 44;
				else if ((la >= '\t' && la <= '\r') || la == ' ' || la == '\u0085' || la == '\u00A0' || la == '\u1680' || la == '\u180E' ||
					(la >= '\u2000' && la <= '\u200A') || (la >= '\u2028' && la <= '\u2029') || la == '\u202F' || la == '\u205F' || la == '\u3000')
					s = 45;
				else if (la == '.')
					s = 46;
				else if (la == ':')
					s = 47;
				else if (la == '/')
					s = 48;
				else if (la == ',')
					s = 49;
				else if (la == '\u00AA')
					s = 50;
				else if (la == '\u00BA')
					s = 51;
				else if (la == '(')
					s = 52;
				else if (la == ')')
					s = 53;
				else if (la >= '0' && la <= '9')
					s = 54;
				else if (la == 'X')
					s = 55;
				else if (la == '#' || la == '%' || (la >= '*' && la <= '+') || (la >= '\u00BC' && la <= '\u00BE'))
					s = 56;
				else if (la == '\u00A7')
					s = 57;
				else if (la == 'B' || la == 'G' || la == 'K' || la == 'W' || la == 'Z' || la == 'b' || la == 'g' || la == 'k' ||
					(la >= 'w' && la <= 'x') || la == 'z' || la == '\u00B4' || la == '\u00C1' || la == '\u00C9' || la == '\u00CD' ||
					la == '\u00D1' || la == '\u00DC' || la == '\u00E1' || la == '\u00E9' || la == '\u00ED' || la == '\u00F1' ||
					la == '\u00FC' || la == '\u02CA' || la == '\u0301')
					s = 58;
				else if (la >= '\u0000' && la <= '\uFFFF')
					s = 59; // any other character
			}

			// Any non-negative value is a valid next state for the automaton to continue from.
			if (s >= 0)
				return s;

			// Records decision 221, the state that failed and the stream, so the error reports
			// where prediction stopped.
			NoViableAltException nvae = new NoViableAltException(dfa.Description, 221, state, stream);
			// Gives the automaton a chance to report the failure before the exception leaves the
			// lexer.
			dfa.Error(nvae);
			throw nvae;
		}

		private partial class DFA221 : global::Antlr.Runtime.DFA
		{
			/// <summary>
			/// Compact string form of the per-state transition rows.
			/// </summary>
			private static readonly string[] DFA221_transitionS;
			/// <summary>
			/// Per-state target taken on the end-of-token transition, with -1 where there is none.
			/// </summary>
			private static readonly short[] DFA221_eot;
			/// <summary>
			/// Highest character each state has a table transition for. Characters above it fall
			/// outside that state's row.
			/// </summary>
			private static readonly char[] DFA221_max;
			/// <summary>
			/// Alternative number predicted when a state accepts. This is the value that mTokens
			/// switches on.
			/// </summary>
			private static readonly short[] DFA221_accept;
			/// <summary>
			/// Per-state target taken when the input is exhausted.
			/// </summary>
			private static readonly short[] DFA221_eof;
			/// <summary>
			/// Lowest character each state has a table transition for. A character c is looked up
			/// at offset c minus this value in the state's row.
			/// </summary>
			private static readonly char[] DFA221_min;
			/// <summary>
			/// Marks which states need SpecialStateTransition221 instead of a table lookup, which
			/// includes state 0 as handled above.
			/// </summary>
			private static readonly short[] DFA221_special;
			/// <summary>
			/// One row of target states per state, indexed by character offset from DFA221_min.
			/// </summary>
			private static readonly short[][] DFA221_transition;
		}

		#endregion
	}
}
