/*
 * Defines the prediction automaton that the Spanish date-reference lexer uses to decide which
 * token rule matches at the current input position. The nested DFA221 class binds decision number
 * 221 to its static state tables: end-of-token, end-of-file, minimum and maximum character ranges,
 * accept, special and transition arrays. It passes them to the ANTLR runtime DFA base class, which
 * walks them during prediction. States that the tables mark as special are resolved through the
 * handler delegate supplied at construction.
 */
namespace Sytato.DataTypes.Date
{
	using System.Collections.Generic;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Hashtable 	= System.Collections.Hashtable;

	using Antlr.Runtime;

	internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
	{
		#region DFA
		private partial class DFA221 : DFA
		{
			/// <summary>
			/// The recognizer is the owning lexer, whose input the base class reads while
			/// predicting. The handler is called for special states that plain table lookup cannot
			/// decide.
			/// </summary>
			public DFA221( BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
				: base(specialStateTransition)
			{
				this.recognizer = recognizer;
				// The number is carried into NoViableAltException reports, so a failure can be
				// traced back to this decision.
				this.decisionNumber = 221;
				this.eot = DFA221_eot;
				this.eof = DFA221_eof;
				this.min = DFA221_min;
				this.max = DFA221_max;
				this.accept = DFA221_accept;
				this.special = DFA221_special;
				this.transition = DFA221_transition;

			}

			/// <summary>
			/// Names the decision in error reports as the lexer's Tokens rule, listing every token
			/// alternative. A failed prediction here means no token rule fits the input.
			/// </summary>
			public override string Description
			{ 
				get { return "1:1: Tokens : ( LETTER_A | LETTER_C | LETTER_D | LETTER_J | LETTER_M | LETTER_O | LETTER_P | LETTER_S | LETTER_U | LETTER_Y | LETTER_MARK_O | ABR | ABRIL | AC | AGO | AGOSTO | AL | ALREDEDOR | ALREDEDORES | AM | ANO | ANOS | ANTES | APROX | APROXIMADAMENTE | AUSTRAL | CA | CASI | CATORCE | CATORCEAVA | CATORCEAVO | CERCA | CIEN | CIERRE | CINCO | CINCUENTA | CINCUENTAVA | CINCUENTAVO | CIRCA | COMIENZO | COMIENZOS | CUARENTA | CUARENTAVA | CUARENTAVO | CUARTA | CUARTO | CUATRO | DA | DC | DE | DECADA | DECADAS | DECIMA | DECIMO | DEL | DESDE | DESPUES | DIC | DICIEMBRE | DIECINUEVE | DIECINUEVEAVA | DIECINUEVEAVO | DIECIOCHO | DIECIOCHOAVA | DIECIOCHOAVO | DIECISEIS | DIECISEISAVA | DIECISEISAVO | DIECISIETE | DIECISIETEAVA | DIECISIETEAVO | DIEZ | DO | DOCE | DOCEAVA | DOCEAVO | DOM | DOMINGO | DOS | EL | EN | ENE | ENERO | ENTRE | ER | FEB | FEBRERO | FIN | FINAL | FINALES | FINES | HACIA | HASTA | HEMISFERIO | INVIERNO | JESUCRISTO | JUE | JUEVES | JUL | JULIO | JUN | JUNIO | LA | LAS | LO | LOS | LUN | LUNES | MA | MAR | MARTES | MARZO | MAS | MAY | MAYO | MEDIA | MEDIADOS | MEDIO | MENOS | MIE | MIERCOLES | MIL | MILENIO | MILENIOS | MITAD | MO | MUY | NA | NO | NOV | NOVENA | NOVENO | NOVENTA | NOVENTAVA | NOVENTAVO | NOVIEMBRE | NUEVE | OCHENTA | OCHENTAVA | OCHENTAVO | OCHO | OCT | OCTAVA | OCTAVO | OCTUBRE | ONCE | ONCEAVA | ONCEAVO | OTONO | PARTE | PERIODO | PM | POR | PRIMAVERA | PRIMER | PRIMERA | PRIMERO | PRINCIPIOS | QUINCE | QUINCEAVA | QUINCEAVO | QUINTA | QUINTO | RA | RO | SAB | SABADO | SEGUNDA | SEGUNDO | SEIS | SEP | SEPTIEMBRE | SEPTIMA | SEPTIMO | SESENTA | SESENTAVA | SESENTAVO | SETENTA | SETENTAVA | SETENTAVO | SETIEMBRE | SEXTA | SEXTO | SIETE | SIGLO | SIGLOS | SS | SUR | TA | TARDE | TEMPRANO | TERCERA | TERCERO | TO | TRECE | TRECEAVA | TRECEAVO | TREINTA | TREINTAVA | TREINTAVO | TRES | TRIMESTRE | ULTIMA | ULTIMO | UNA | UNO | VA | VEINTE | VEINTEAVA | VEINTEAVO | VEINTICINCO | VEINTICUATRO | VEINTIDOS | VEINTINUEVE | VEINTIOCHO | VEINTISEIS | VEINTISIETE | VEINTITRES | VEINTIUNAVA | VEINTIUNAVO | VEINTIUNO | VERANO | VIE | VIERNES | VIGESIMA | VIGESIMO | VO | APOSTROPHE | DASH | WS | PERIOD | COLON | SLASH | COMMA | ORDINAL_FEMININE | ORDINAL_MASCULINE | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | ROMAN_NUMERAL | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL );"; }
			}

			/// <summary>
			/// Empty override: the DFA itself reports nothing when no alternative is viable, so any
			/// handling is left to whoever catches the exception.
			/// </summary>
			public override void Error(NoViableAltException nvae)
			{
			}
		}
		#endregion
	}
}
