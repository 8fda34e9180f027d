using System;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;

namespace Sytato.DataTypes.Date
{

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
	public const int EOF = -1;
	public const int ABR = 4;
	public const int ABRIL = 5;
	public const int AC = 6;
	public const int AGO = 7;
	public const int AGOSTO = 8;
	public const int AL = 9;
	public const int ALREDEDOR = 10;
	public const int ALREDEDORES = 11;
	public const int AM = 12;
	public const int ANO = 13;
	public const int ANOS = 14;
	public const int ANTES = 15;
	public const int APOSTROPHE = 16;
	public const int APROX = 17;
	public const int APROXIMADAMENTE = 18;
	public const int AUSTRAL = 19;
	public const int CA = 20;
	public const int CASI = 21;
	public const int CATCH_ALL = 22;
	public const int CATORCE = 23;
	public const int CATORCEAVA = 24;
	public const int CATORCEAVO = 25;
	public const int CERCA = 26;
	public const int CIEN = 27;
	public const int CIERRE = 28;
	public const int CINCO = 29;
	public const int CINCUENTA = 30;
	public const int CINCUENTAVA = 31;
	public const int CINCUENTAVO = 32;
	public const int CIRCA = 33;
	public const int COLON = 34;
	public const int COMIENZO = 35;
	public const int COMIENZOS = 36;
	public const int COMMA = 37;
	public const int CUARENTA = 38;
	public const int CUARENTAVA = 39;
	public const int CUARENTAVO = 40;
	public const int CUARTA = 41;
	public const int CUARTO = 42;
	public const int CUATRO = 43;
	public const int DA = 44;
	public const int DASH = 45;
	public const int DC = 46;
	public const int DE = 47;
	public const int DECADA = 48;
	public const int DECADAS = 49;
	public const int DECIMA = 50;
	public const int DECIMO = 51;
	public const int DEL = 52;
	public const int DESDE = 53;
	public const int DESPUES = 54;
	public const int DIC = 55;
	public const int DICIEMBRE = 56;
	public const int DIECINUEVE = 57;
	public const int DIECINUEVEAVA = 58;
	public const int DIECINUEVEAVO = 59;
	public const int DIECIOCHO = 60;
	public const int DIECIOCHOAVA = 61;
	public const int DIECIOCHOAVO = 62;
	public const int DIECISEIS = 63;
	public const int DIECISEISAVA = 64;
	public const int DIECISEISAVO = 65;
	public const int DIECISIETE = 66;
	public const int DIECISIETEAVA = 67;
	public const int DIECISIETEAVO = 68;
	public const int DIEZ = 69;
	public const int DIGIT = 70;
	public const int DO = 71;
	public const int DOCE = 72;
	public const int DOCEAVA = 73;
	public const int DOCEAVO = 74;
	public const int DOM = 75;
	public const int DOMINGO = 76;
	public const int DOS = 77;
	public const int EL = 78;
	public const int EN = 79;
	public const int ENE = 80;
	public const int ENERO = 81;
	public const int ENTRE = 82;
	public const int ER = 83;
	public const int FEB = 84;
	public const int FEBRERO = 85;
	public const int FIN = 86;
	public const int FINAL = 87;
	public const int FINALES = 88;
	public const int FINES = 89;
	public const int HACIA = 90;
	public const int HASTA = 91;
	public const int HEMISFERIO = 92;
	public const int INVIERNO = 93;
	public const int JESUCRISTO = 94;
	public const int JUE = 95;
	public const int JUEVES = 96;
	public const int JUL = 97;
	public const int JULIO = 98;
	public const int JUN = 99;
	public const int JUNIO = 100;
	public const int LA = 101;
	public const int LAS = 102;
	public const int LEFT_PAREN = 103;
	public const int LETTER_A = 104;
	public const int LETTER_C = 105;
	public const int LETTER_D = 106;
	public const int LETTER_J = 107;
	public const int LETTER_M = 108;
	public const int LETTER_MARK_O = 109;
	public const int LETTER_O = 110;
	public const int LETTER_P = 111;
	public const int LETTER_S = 112;
	public const int LETTER_U = 113;
	public const int LETTER_Y = 114;
	public const int LO = 115;
	public const int LONG_NUMBER = 116;
	public const int LOS = 117;
	public const int LUN = 118;
	public const int LUNES = 119;
	public const int MA = 120;
	public const int MAR = 121;
	public const int MARTES = 122;
	public const int MARZO = 123;
	public const int MAS = 124;
	public const int MAY = 125;
	public const int MAYO = 126;
	public const int MEDIA = 127;
	public const int MEDIADOS = 128;
	public const int MEDIO = 129;
	public const int MENOS = 130;
	public const int MIE = 131;
	public const int MIERCOLES = 132;
	public const int MIL = 133;
	public const int MILENIO = 134;
	public const int MILENIOS = 135;
	public const int MITAD = 136;
	public const int MO = 137;
	public const int MUY = 138;
	public const int NA = 139;
	public const int NO = 140;
	public const int NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE = 141;
	public const int NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE = 142;
	public const int NOV = 143;
	public const int NOVENA = 144;
	public const int NOVENO = 145;
	public const int NOVENTA = 146;
	public const int NOVENTAVA = 147;
	public const int NOVENTAVO = 148;
	public const int NOVIEMBRE = 149;
	public const int NUEVE = 150;
	public const int OCHENTA = 151;
	public const int OCHENTAVA = 152;
	public const int OCHENTAVO = 153;
	public const int OCHO = 154;
	public const int OCT = 155;
	public const int OCTAVA = 156;
	public const int OCTAVO = 157;
	public const int OCTUBRE = 158;
	public const int ONCE = 159;
	public const int ONCEAVA = 160;
	public const int ONCEAVO = 161;
	public const int ONE_DIGIT_NUMBER = 162;
	public const int ORDINAL_FEMININE = 163;
	public const int ORDINAL_MASCULINE = 164;
	public const int OTONO = 165;
	public const int PARTE = 166;
	public const int PERIOD = 167;
	public const int PERIODO = 168;
	public const int PM = 169;
	public const int POR = 170;
	public const int PRIMAVERA = 171;
	public const int PRIMER = 172;
	public const int PRIMERA = 173;
	public const int PRIMERO = 174;
	public const int PRINCIPIOS = 175;
	public const int QUINCE = 176;
	public const int QUINCEAVA = 177;
	public const int QUINCEAVO = 178;
	public const int QUINTA = 179;
	public const int QUINTO = 180;
	public const int RA = 181;
	public const int RIGHT_PAREN = 182;
	public const int RO = 183;
	public const int ROMAN_NUMERAL = 184;
	public const int SAB = 185;
	public const int SABADO = 186;
	public const int SEGUNDA = 187;
	public const int SEGUNDO = 188;
	public const int SEIS = 189;
	public const int SEP = 190;
	public const int SEPTIEMBRE = 191;
	public const int SEPTIMA = 192;
	public const int SEPTIMO = 193;
	public const int SESENTA = 194;
	public const int SESENTAVA = 195;
	public const int SESENTAVO = 196;
	public const int SETENTA = 197;
	public const int SETENTAVA = 198;
	public const int SETENTAVO = 199;
	public const int SETIEMBRE = 200;
	public const int SEXTA = 201;
	public const int SEXTO = 202;
	public const int SIETE = 203;
	public const int SIGLO = 204;
	public const int SIGLOS = 205;
	public const int SLASH = 206;
	public const int SS = 207;
	public const int SUR = 208;
	public const int TA = 209;
	public const int TARDE = 210;
	public const int TEMPRANO = 211;
	public const int TERCERA = 212;
	public const int TERCERO = 213;
	public const int THREE_DIGIT_NUMBER = 214;
	public const int TO = 215;
	public const int TRECE = 216;
	public const int TRECEAVA = 217;
	public const int TRECEAVO = 218;
	public const int TREINTA = 219;
	public const int TREINTAVA = 220;
	public const int TREINTAVO = 221;
	public const int TRES = 222;
	public const int TRIMESTRE = 223;
	public const int TWO_DIGIT_NUMBER = 224;
	public const int ULTIMA = 225;
	public const int ULTIMO = 226;
	public const int UNA = 227;
	public const int UNKNOWN_WORD = 228;
	public const int UNO = 229;
	public const int VA = 230;
	public const int VEINTE = 231;
	public const int VEINTEAVA = 232;
	public const int VEINTEAVO = 233;
	public const int VEINTICINCO = 234;
	public const int VEINTICUATRO = 235;
	public const int VEINTIDOS = 236;
	public const int VEINTINUEVE = 237;
	public const int VEINTIOCHO = 238;
	public const int VEINTISEIS = 239;
	public const int VEINTISIETE = 240;
	public const int VEINTITRES = 241;
	public const int VEINTIUNAVA = 242;
	public const int VEINTIUNAVO = 243;
	public const int VEINTIUNO = 244;
	public const int VERANO = 245;
	public const int VIE = 246;
	public const int VIERNES = 247;
	public const int VIGESIMA = 248;
	public const int VIGESIMO = 249;
	public const int VO = 250;
	public const int WHITESPACE = 251;
	public const int WS = 252;

    private DFA221 dfa221;

    public override int CatchAllToken {
        get { return CATCH_ALL; }
    }

    public DateReferenceGrammarEsLexer() 
    {
    }
    public DateReferenceGrammarEsLexer( ICharStream input )
        : this(input, new RecognizerSharedState())
    {
    }
    public DateReferenceGrammarEsLexer( ICharStream input, RecognizerSharedState state )
        : base( input, state )
    {

    }

    public override string GrammarFileName
    {
	    get { return "DateReferenceGrammarEs.g";} 
    }

	// $ANTLR start "LETTER_A"
	[GrammarRule("LETTER_A")]
	private void mLETTER_A()
	{
		int type = LETTER_A;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == DIECISEISAVO || input.LA(1) == JUL ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_A"

	// $ANTLR start "LETTER_C"
	[GrammarRule("LETTER_C")]
	private void mLETTER_C()
	{
		int type = LETTER_C;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == DIECISIETEAVA || input.LA(1) == JUN ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_C"

	// $ANTLR start "LETTER_D"
	[GrammarRule("LETTER_D")]
	private void mLETTER_D()
	{
		int type = LETTER_D;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == DIECISIETEAVO || input.LA(1) == JUNIO ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_D"

	// $ANTLR start "LETTER_J"
	[GrammarRule("LETTER_J")]
	private void mLETTER_J()
	{
		int type = LETTER_J;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == DOCEAVO || input.LA(1) == LETTER_D ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_J"

	// $ANTLR start "LETTER_M"
	[GrammarRule("LETTER_M")]
	private void mLETTER_M()
	{
		int type = LETTER_M;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == DOS || input.LA(1) == LETTER_MARK_O ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_M"

	// $ANTLR start "LETTER_O"
	[GrammarRule("LETTER_O")]
	private void mLETTER_O()
	{
		int type = LETTER_O;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == EN || input.LA(1) == LETTER_P ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_O"

	// $ANTLR start "LETTER_P"
	[GrammarRule("LETTER_P")]
	private void mLETTER_P()
	{
		int type = LETTER_P;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == ENE || input.LA(1) == LETTER_S ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_P"

	// $ANTLR start "LETTER_S"
	[GrammarRule("LETTER_S")]
	private void mLETTER_S()
	{
		int type = LETTER_S;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == ER || input.LA(1) == LO ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_S"

	// $ANTLR start "LETTER_U"
	[GrammarRule("LETTER_U")]
	private void mLETTER_U()
	{
		int type = LETTER_U;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == FEBRERO || input.LA(1) == LOS ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_U"

	// $ANTLR start "LETTER_Y"
	[GrammarRule("LETTER_Y")]
	private void mLETTER_Y()
	{
		int type = LETTER_Y;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == FINES || input.LA(1) == MAR ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_Y"

	// $ANTLR start "LETTER_MARK_O"
	[GrammarRule("LETTER_MARK_O")]
	private void mLETTER_MARK_O()
	{
		int type = LETTER_MARK_O;
		int channel = DefaultTokenChannel;
		if ( input.LA(1) == TEMPRANO || input.LA(1) == VEINTIUNAVO ) {
			input.Consume();
		} else {
			MismatchedSetException mse = new MismatchedSetException(null,input);
			Recover(mse);
			throw mse;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "LETTER_MARK_O"

	// $ANTLR start "ABR"
	[GrammarRule("ABR")]
	private void mABR()
	{
		int type = ABR;
		int channel = DefaultTokenChannel;
		int alt3 = 3;
		int LA3_0 = input.LA(1);
		if ((LA3_0 == JUL)) {
			alt3 = 1;
		} else if ((LA3_0 == DIECISEISAVO)) {
			int LA3_2 = input.LA(2);
			if ((LA3_2 == JULIO)) {
				alt3 = 2;
			} else if ((LA3_2 == DIECISIETE)) {
				alt3 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 1, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 1, 0, input, 1);
		    throw nvae;
		}
		switch (alt3) {
		case 1:

			Match("abr");
			break;
		case 2:

			Match("Abr");
			break;
		case 3:

			Match("ABR");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ABR"

	// $ANTLR start "ABRIL"
	[GrammarRule("ABRIL")]
	private void mABRIL()
	{
		int type = ABRIL;
		int channel = DefaultTokenChannel;
		int alt4 = 3;
		int LA4_0 = input.LA(1);
		if ((LA4_0 == JUL)) {
			alt4 = 1;
		} else if ((LA4_0 == DIECISEISAVO)) {
			int LA4_2 = input.LA(2);
			if ((LA4_2 == JULIO)) {
				alt4 = 2;
			} else if ((LA4_2 == DIECISIETE)) {
				alt4 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 2, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 2, 0, input, 1);
		    throw nvae;
		}
		switch (alt4) {
		case 1:

			Match("abril");
			break;
		case 2:

			Match("Abril");
			break;
		case 3:

			Match("ABRIL");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ABRIL"

	// $ANTLR start "AC"
	[GrammarRule("AC")]
	private void mAC()
	{
		int type = AC;
		int channel = DefaultTokenChannel;
		int alt5 = 3;
		int LA5_0 = input.LA(1);
		if ((LA5_0 == JUL)) {
			alt5 = 1;
		} else if ((LA5_0 == DIECISEISAVO)) {
			int LA5_2 = input.LA(2);
			if ((LA5_2 == JUN)) {
				alt5 = 2;
			} else if ((LA5_2 == DIECISIETEAVA)) {
				alt5 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 3, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 3, 0, input, 1);
		    throw nvae;
		}
		switch (alt5) {
		case 1:

			Match("ac");
			break;
		case 2:

			Match("Ac");
			break;
		case 3:

			Match("AC");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "AC"

	// $ANTLR start "AGO"
	[GrammarRule("AGO")]
	private void mAGO()
	{
		int type = AGO;
		int channel = DefaultTokenChannel;
		int alt6 = 3;
		int LA6_0 = input.LA(1);
		if ((LA6_0 == JUL)) {
			alt6 = 1;
		} else if ((LA6_0 == DIECISEISAVO)) {
			int LA6_2 = input.LA(2);
			if ((LA6_2 == LEFT_PAREN)) {
				alt6 = 2;
			} else if ((LA6_2 == DO)) {
				alt6 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 4, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 4, 0, input, 1);
		    throw nvae;
		}
		switch (alt6) {
		case 1:

			Match("ago");
			break;
		case 2:

			Match("Ago");
			break;
		case 3:

			Match("AGO");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "AGO"

	// $ANTLR start "AGOSTO"
	[GrammarRule("AGOSTO")]
	private void mAGOSTO()
	{
		int type = AGOSTO;
		int channel = DefaultTokenChannel;
		int alt7 = 3;
		int LA7_0 = input.LA(1);
		if ((LA7_0 == JUL)) {
			alt7 = 1;
		} else if ((LA7_0 == DIECISEISAVO)) {
			int LA7_2 = input.LA(2);
			if ((LA7_2 == LEFT_PAREN)) {
				alt7 = 2;
			} else if ((LA7_2 == DO)) {
				alt7 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 5, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 5, 0, input, 1);
		    throw nvae;
		}
		switch (alt7) {
		case 1:

			Match("agosto");
			break;
		case 2:

			Match("Agosto");
			break;
		case 3:

			Match("AGOSTO");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "AGOSTO"

	// $ANTLR start "AL"
	[GrammarRule("AL")]
	private void mAL()
	{
		int type = AL;
		int channel = DefaultTokenChannel;
		int alt8 = 3;
		int LA8_0 = input.LA(1);
		if ((LA8_0 == JUL)) {
			alt8 = 1;
		} else if ((LA8_0 == DIECISEISAVO)) {
			int LA8_2 = input.LA(2);
			if ((LA8_2 == LETTER_M)) {
				alt8 = 2;
			} else if ((LA8_2 == DOMINGO)) {
				alt8 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 6, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 6, 0, input, 1);
		    throw nvae;
		}
		switch (alt8) {
		case 1:

			Match("al");
			break;
		case 2:

			Match("Al");
			break;
		case 3:

			Match("AL");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "AL"

	// $ANTLR start "ALREDEDOR"
	[GrammarRule("ALREDEDOR")]
	private void mALREDEDOR()
	{
		int type = ALREDEDOR;
		int channel = DefaultTokenChannel;
		int alt9 = 3;
		int LA9_0 = input.LA(1);
		if ((LA9_0 == JUL)) {
			alt9 = 1;
		} else if ((LA9_0 == DIECISEISAVO)) {
			int LA9_2 = input.LA(2);
			if ((LA9_2 == LETTER_M)) {
				alt9 = 2;
			} else if ((LA9_2 == DOMINGO)) {
				alt9 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 7, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 7, 0, input, 1);
		    throw nvae;
		}
		switch (alt9) {
		case 1:

			Match("alrededor");
			break;
		case 2:

			Match("Alrededor");
			break;
		case 3:

			Match("ALREDEDOR");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ALREDEDOR"

	// $ANTLR start "ALREDEDORES"
	[GrammarRule("ALREDEDORES")]
	private void mALREDEDORES()
	{
		int type = ALREDEDORES;
		int channel = DefaultTokenChannel;
		int alt10 = 3;
		int LA10_0 = input.LA(1);
		if ((LA10_0 == JUL)) {
			alt10 = 1;
		} else if ((LA10_0 == DIECISEISAVO)) {
			int LA10_2 = input.LA(2);
			if ((LA10_2 == LETTER_M)) {
				alt10 = 2;
			} else if ((LA10_2 == DOMINGO)) {
				alt10 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 8, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 8, 0, input, 1);
		    throw nvae;
		}
		switch (alt10) {
		case 1:

			Match("alrededores");
			break;
		case 2:

			Match("Alrededores");
			break;
		case 3:

			Match("ALREDEDORES");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ALREDEDORES"

	// $ANTLR start "AM"
	[GrammarRule("AM")]
	private void mAM()
	{
		int type = AM;
		int channel = DefaultTokenChannel;
		int alt11 = 3;
		int LA11_0 = input.LA(1);
		if ((LA11_0 == JUL)) {
			alt11 = 1;
		} else if ((LA11_0 == DIECISEISAVO)) {
			int LA11_2 = input.LA(2);
			if ((LA11_2 == LETTER_MARK_O)) {
				alt11 = 2;
			} else if ((LA11_2 == DOS)) {
				alt11 = 3;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 9, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 9, 0, input, 1);
		    throw nvae;
		}
		switch (alt11) {
		case 1:

			Match("am");
			break;
		case 2:

			Match("Am");
			break;
		case 3:

			Match("AM");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "AM"

	// $ANTLR start "ANO"
	[GrammarRule("ANO")]
	private void mANO()
	{
		int type = ANO;
		int channel = DefaultTokenChannel;
		int alt12 = 6;
		int LA12_0 = input.LA(1);
		if ((LA12_0 == JUL)) {
			int LA12_1 = input.LA(2);
			if ((LA12_1 == LETTER_O)) {
				alt12 = 1;
			} else if ((LA12_1 == VEINTITRES)) {
				alt12 = 4;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 10, 1, input, 2);
			    throw nvae;
			}
		} else if ((LA12_0 == DIECISEISAVO)) {
			int LA12_2 = input.LA(2);
			if ((LA12_2 == LETTER_O)) {
				alt12 = 2;
			} else if ((LA12_2 == EL)) {
				alt12 = 3;
			} else if ((LA12_2 == VEINTITRES)) {
				alt12 = 5;
			} else if ((LA12_2 == TA)) {
				alt12 = 6;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 10, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 10, 0, input, 1);
		    throw nvae;
		}
		switch (alt12) {
		case 1:

			Match("ano");
			break;
		case 2:

			Match("Ano");
			break;
		case 3:

			Match("ANO");
			break;
		case 4:

			Match("año");
			break;
		case 5:

			Match("Año");
			break;
		case 6:

			Match("AÑO");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ANO"

	// $ANTLR start "ANOS"
	[GrammarRule("ANOS")]
	private void mANOS()
	{
		int type = ANOS;
		int channel = DefaultTokenChannel;
		int alt13 = 6;
		int LA13_0 = input.LA(1);
		if ((LA13_0 == JUL)) {
			int LA13_1 = input.LA(2);
			if ((LA13_1 == LETTER_O)) {
				alt13 = 1;
			} else if ((LA13_1 == VEINTITRES)) {
				alt13 = 4;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 11, 1, input, 2);
			    throw nvae;
			}
		} else if ((LA13_0 == DIECISEISAVO)) {
			int LA13_2 = input.LA(2);
			if ((LA13_2 == LETTER_O)) {
				alt13 = 2;
			} else if ((LA13_2 == EL)) {
				alt13 = 3;
			} else if ((LA13_2 == VEINTITRES)) {
				alt13 = 5;
			} else if ((LA13_2 == TA)) {
				alt13 = 6;
			} else {
			    NoViableAltException nvae =
			        new NoViableAltException("", 11, 2, input, 2);
			    throw nvae;
			}
		} else {
		    NoViableAltException nvae =
		        new NoViableAltException("", 11, 0, input, 1);
		    throw nvae;
		}
		switch (alt13) {
		case 1:

			Match("anos");
			break;
		case 2:

			Match("Anos");
			break;
		case 3:

			Match("ANOS");
			break;
		case 4:

			Match("años");
			break;
		case 5:

			Match("Años");
			break;
		case 6:

			Match("AÑOS");
			break;
		}
		state.type = type;
		state.channel = channel;
	}
	// $ANTLR end "ANOS"

}
}
