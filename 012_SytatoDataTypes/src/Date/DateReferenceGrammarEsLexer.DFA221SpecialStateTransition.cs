/*
 * Resolves the one special state of lookahead DFA 221 in the Spanish date-reference lexer. It
 * peeks at the next input symbol without consuming it and maps that symbol to the number of the
 * state to move to. The method receives the DFA, the current state number and the input stream,
 * and only state 0 has rules here. A symbol that passes a test yields a state, which is returned
 * at once when it is zero or more. An unmatched symbol, or any other state number, ends in a
 * NoViableAltException that is first handed to the DFA's Error method and then thrown.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList	= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

namespace Sytato.DataTypes.Date {
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase {
    /// <summary>
    /// Returns the next state for state s of DFA 221, or throws when no transition applies; for
    /// example, s = 0 with lookahead JUL returns 1, while s = 1 falls straight through the switch
    /// to the exception.
    /// </summary>
    private int SpecialStateTransition221(DFA dfa, int s, IIntStream _input) //throws NoViableAltException
    {
    	// Local alias of the stream; every read below goes through it, and it is also the stream
    	// recorded in the exception.
    	IIntStream input = _input;
    	// Keeps the incoming state number, because s is overwritten with the target state below,
    	// so the exception can report the state the DFA was in rather than -1.
    	int _s = s;
        // Only state 0 is handled; any other value skips the switch entirely and reaches the
        // exception.
        switch (s)
        {
               	case 0: 
                   	// LA(1) looks at the next symbol without consuming it, so the stream position
                   	// is the same whether a transition is found or not.
                   	int LA221_115 = input.LA(1);
                   	
                   	 
                   	int index221_115 = input.Index;
                   	// -1 means no transition found; it stays -1 only if every test in the chain
                   	// below fails, and the check after the chain relies on that.
                   	s = -1;
                    // Tests run in order and the first hit wins, so a value that satisfied two
                    // conditions would be decided by the earlier branch. Targets are state
                    // numbers, some literal and some taken from named constants; a lookahead of
                    // 39, unless an earlier constant test already matched it, sets s to the value
                    // of CUATRO. The final branch tests many ranges of symbol values up to 65535.
                    if ( (LA221_115 == JUL) ) { s = 1; }

                    else if ( (LA221_115 == JUN) ) { s = 2; }

                    else if ( (LA221_115 == JUNIO) ) { s = 3; }

                    else if ( (LA221_115 == LETTER_D) ) { s = 4; }

                    else if ( (LA221_115 == LETTER_MARK_O) ) { s = 5; }

                    else if ( (LA221_115 == LETTER_P) ) { s = 6; }

                    else if ( (LA221_115 == LETTER_S) ) { s = 7; }

                    else if ( (LA221_115 == LO) ) { s = 8; }

                    else if ( (LA221_115 == LOS) ) { s = 9; }

                    else if ( (LA221_115 == FINES || LA221_115 == MAR) ) { s = ALREDEDOR; }

                    else if ( (LA221_115 == TEMPRANO || LA221_115 == VEINTIUNAVO) ) { s = ALREDEDORES; }

                    else if ( (LA221_115 == DIECISEISAVO) ) { s = AM; }

                    else if ( (LA221_115 == DIECISIETEAVA) ) { s = ANO; }

                    else if ( (LA221_115 == DIECISIETEAVO) ) { s = ANOS; }

                    else if ( (LA221_115 == LA) ) { s = ANTES; }

                    else if ( (LA221_115 == DIEZ) ) { s = APOSTROPHE; }

                    else if ( (LA221_115 == LAS) ) { s = APROX; }

                    else if ( (LA221_115 == DIGIT) ) { s = APROXIMADAMENTE; }

                    else if ( (LA221_115 == LETTER_A) ) { s = AUSTRAL; }

                    else if ( (LA221_115 == DOCE) ) { s = CA; }

                    else if ( (LA221_115 == LETTER_C) ) { s = CASI; }

                    else if ( (LA221_115 == DOCEAVA) ) { s = CATCH_ALL; }

                    else if ( (LA221_115 == DOCEAVO) ) { s = CATORCE; }

                    else if ( (LA221_115 == LETTER_M) ) { s = CATORCEAVA; }

                    else if ( (LA221_115 == DOMINGO) ) { s = CATORCEAVO; }

                    else if ( (LA221_115 == DOS) ) { s = CERCA; }

                    else if ( (LA221_115 == LETTER_O) ) { s = CIEN; }

                    else if ( (LA221_115 == EL) ) { s = CIERRE; }

                    else if ( (LA221_115 == EN) ) { s = CINCO; }

                    else if ( (LA221_115 == ENE) ) { s = CINCUENTA; }

                    else if ( (LA221_115 == LETTER_U) ) { s = CINCUENTAVA; }

                    else if ( (LA221_115 == ENERO) ) { s = CINCUENTAVO; }

                    else if ( (LA221_115 == LETTER_Y) ) { s = CIRCA; }

                    else if ( (LA221_115 == ENTRE) ) { s = COLON; }

                    else if ( (LA221_115 == ER) ) { s = COMIENZO; }

                    else if ( (LA221_115 == LONG_NUMBER) ) { s = COMIENZOS; }

                    else if ( (LA221_115 == FEB) ) { s = COMMA; }

                    else if ( (LA221_115 == FEBRERO) ) { s = CUARENTA; }

                    else if ( (LA221_115 == VO) ) { s = CUARENTAVA; }

                    else if ( (LA221_115 == TRECEAVO) ) { s = CUARENTAVO; }

                    else if ( (LA221_115 == LUN) ) { s = CUARTA; }

                    else if ( (LA221_115 == FIN) ) { s = CUARTO; }

                    else if ( (LA221_115 == 39 || LA221_115 == 700 || LA221_115 == 8217 || LA221_115 == 10076) ) { s = CUATRO; }

                    else if ( (LA221_115 == 45 || LA221_115 == 8208 || (LA221_115 >= 8210 && LA221_115 <= 8213) || LA221_115 == 8722) ) { s = DA; }

                    else if ( ((LA221_115 >= 9 && LA221_115 <= ANO) || LA221_115 == 32 || LA221_115 == 133 || LA221_115 == 160 || LA221_115 == 5760 || LA221_115 == 6158 || (LA221_115 >= 8192 && LA221_115 <= 8202) || (LA221_115 >= 8232 && LA221_115 <= 8233) || LA221_115 == 8239 || LA221_115 == 8287 || LA221_115 == 12288) ) { s = DASH; }

                    else if ( (LA221_115 == DC) ) { s = DC; }

                    else if ( (LA221_115 == DIECINUEVEAVA) ) { s = DE; }

                    else if ( (LA221_115 == DE) ) { s = DECADA; }

                    else if ( (LA221_115 == DA) ) { s = DECADAS; }

                    else if ( (LA221_115 == POR) ) { s = DECIMA; }

                    else if ( (LA221_115 == SABADO) ) { s = DECIMO; }

                    else if ( (LA221_115 == CUARENTAVO) ) { s = DEL; }

                    else if ( (LA221_115 == CUARTA) ) { s = DESDE; }

                    else if ( (LA221_115 >= DECADA && LA221_115 <= DIECINUEVE) ) { s = DESPUES; }

                    else if ( (LA221_115 == FINALES) ) { s = DIC; }

                    else if ( (LA221_115 == 35 || LA221_115 == 37 || (LA221_115 >= CUARTO && LA221_115 <= CUATRO) || (LA221_115 >= SEGUNDO && LA221_115 <= SEP)) ) { s = DICIEMBRE; }

                    else if ( (LA221_115 == PERIOD) ) { s = DIECINUEVE; }

                    else if ( (LA221_115 == 66 || LA221_115 == 71 || LA221_115 == 75 || LA221_115 == 87 || LA221_115 == 90 || LA221_115 == 98 || LA221_115 == 103 || LA221_115 == 107 || (LA221_115 >= LUNES && LA221_115 <= MA) || LA221_115 == 122 || LA221_115 == 180 || LA221_115 == 193 || LA221_115 == 201 || LA221_115 == 205 || LA221_115 == 209 || LA221_115 == 220 || LA221_115 == 225 || LA221_115 == 233 || LA221_115 == 237 || LA221_115 == 241 || LA221_115 == 252 || LA221_115 == 714 || LA221_115 == 769) ) { s = DIECINUEVEAVA; }

                    else if ( ((LA221_115 >= 0 && LA221_115 <= 8) || (LA221_115 >= ANOS && LA221_115 <= CINCUENTAVA) || (LA221_115 >= CIRCA && LA221_115 <= COLON) || LA221_115 == 36 || LA221_115 == 38 || (LA221_115 >= DIECINUEVEAVO && LA221_115 <= DIECISEISAVA) || (LA221_115 >= HASTA && LA221_115 <= JUEVES) || (LA221_115 >= MARZO && LA221_115 <= MIERCOLES) || (LA221_115 >= MILENIO && LA221_115 <= ONCE) || (LA221_115 >= ONCEAVO && LA221_115 <= PARTE) || (LA221_115 >= PERIODO && LA221_115 <= PM) || (LA221_115 >= PRIMAVERA && LA221_115 <= QUINTA) || (LA221_115 >= RA && LA221_115 <= SAB) || LA221_115 == SEGUNDA || (LA221_115 >= SEPTIEMBRE && LA221_115 <= SEPTIMA) || (LA221_115 >= SESENTA && LA221_115 <= SETIEMBRE) || (LA221_115 >= SEXTO && LA221_115 <= SIGLO) || (LA221_115 >= SLASH && LA221_115 <= SUR) || LA221_115 == TARDE || (LA221_115 >= TERCERA && LA221_115 <= TRECEAVA) || LA221_115 == TREINTA || (LA221_115 >= TREINTAVO && LA221_115 <= TWO_DIGIT_NUMBER) || (LA221_115 >= ULTIMO && LA221_115 <= VEINTEAVA) || (LA221_115 >= VEINTICINCO && LA221_115 <= VEINTIDOS) || (LA221_115 >= VEINTIOCHO && LA221_115 <= VEINTISIETE) || LA221_115 == VEINTIUNAVA || (LA221_115 >= VEINTIUNO && LA221_115 <= VIGESIMO) || LA221_115 == WHITESPACE || (LA221_115 >= 253 && LA221_115 <= 699) || (LA221_115 >= 701 && LA221_115 <= 713) || (LA221_115 >= 715 && LA221_115 <= 768) || (LA221_115 >= 770 && LA221_115 <= 5759) || (LA221_115 >= 5761 && LA221_115 <= 6157) || (LA221_115 >= 6159 && LA221_115 <= 8191) || (LA221_115 >= 8203 && LA221_115 <= 8207) || LA221_115 == 8209 || (LA221_115 >= 8214 && LA221_115 <= 8216) || (LA221_115 >= 8218 && LA221_115 <= 8231) || (LA221_115 >= 8234 && LA221_115 <= 8238) || (LA221_115 >= 8240 && LA221_115 <= 8286) || (LA221_115 >= 8288 && LA221_115 <= 8721) || (LA221_115 >= 8723 && LA221_115 <= 10075) || (LA221_115 >= 10077 && LA221_115 <= 12287) || (LA221_115 >= 12289 && LA221_115 <= 65535)) ) { s = DIECINUEVEAVO; }
                   	
                   	 
                   	// A result of 0 or more means a transition was found and is returned; a
                   	// negative s, which is still -1 when nothing matched, goes on to the error
                   	// path.
                   	if ( s >= 0 )
                    {
                    	return s;
                    }
                    // Reached only when no test matched, so control continues to the exception
                    // below instead of returning a state.
                    break;
        }
        // Built from the DFA description, decision number 221, the original state _s and the
        // stream, so the error identifies where prediction failed.
        NoViableAltException nvae =
            new NoViableAltException(dfa.Description, 221, _s, input);
        // The DFA's Error method is called before throwing, so any reporting it does happens even
        // if a caller later catches the exception.
        dfa.Error(nvae);
        // Throwing ends the method; no fallback state is returned in any failing case.
        throw nvae;
    }
}
} // namespace Sytato.DataTypes.Date
