/*
 * Picks which Spanish date token rule matches at the current input position by running a
 * table-driven automaton from the ANTLR runtime. The constructor binds decision 221 and its lookup
 * tables to the base DFA, which steps through the transition table one character at a time until
 * an accept state names the token. States marked special are resolved through the handler passed
 * in. The empty error override keeps this decision from reporting anything itself.
 */
namespace Sytato.DataTypes.Date
{
	#pragma warning disable 168, 219
	#pragma warning disable 162
	using Antlr.Runtime;
	 

	internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
	{
		private partial class DFA221 : DFA
		{
			/// <summary>
			/// The recognizer is kept so the base DFA can read its input and report against it. The
			/// special-state handler settles states that the tables alone cannot decide.
			/// </summary>
			public DFA221(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
				: base(specialStateTransition)
			{
				this.recognizer = recognizer;
				// Tags this decision in runtime diagnostics and in no-viable-alternative
				// exceptions.
				this.decisionNumber = 221;
				this.eot = DFA221_eot;
				this.eof = DFA221_eof;
				// Together with max, this bounds the characters each state accepts. A character
				// inside the range indexes that state's transition row at character minus min, so
				// with min 'a', the character 'c' selects column 2.
				this.min = DFA221_min;
				this.max = DFA221_max;
				this.accept = DFA221_accept;
				this.special = DFA221_special;
				this.transition = DFA221_transition;
			}

			/// <summary>
			/// Diagnostic text listing every alternative of the Tokens rule this decision chooses
			/// among.
			/// </summary>
			public override string Description { get { return "1:1: Tokens : ( LETTER_A | LETTER_C | LETTER_D | LETTER_J | LETTER_M | LETTER_O | LETTER_P | LETTER_S | LETTER_U | LETTER_Y | LETTER_MARK_O | ABR | ABRIL | AC | AGO | AGOSTO | AL | ALREDEDOR | ALREDEDORES | AM | ANO | ANOS | ANTES | APROX | APROXIMADAMENTE | AUSTRAL | CA | CASI | CATORCE | CATORCEAVA | CATORCEAVO | CERCA | CIEN | CIERRE | CINCO | CINCUENTA | CINCUENTAVA | CINCUENTAVO | CIRCA | COMIENZO | COMIENZOS | CUARENTA | CUARENTAVA | CUARENTAVO | CUARTA | CUARTO | CUATRO | DA | DC | DE | DECADA | DECADAS | DECIMA | DECIMO | DEL | DESDE | DESPUES | DIC | DICIEMBRE | DIECINUEVE | DIECINUEVEAVA | DIECINUEVEAVO | DIECIOCHO | DIECIOCHOAVA | DIECIOCHOAVO | DIECISEIS | DIECISEISAVA | DIECISEISAVO | DIECISIETE | DIECISIETEAVA | DIECISIETEAVO | DIEZ | DO | DOCE | DOCEAVA | DOCEAVO | DOM | DOMINGO | DOS | EL | EN | ENE | ENERO | ENTRE | ER | FEB | FEBRERO | FIN | FINAL | FINALES | FINES | HACIA | HASTA | HEMISFERIO | INVIERNO | JESUCRISTO | JUE | JUEVES | JUL | JULIO | JUN | JUNIO | LA | LAS | LO | LOS | LUN | LUNES | MA | MAR | MARTES | MARZO | MAS | MAY | MAYO | MEDIA | MEDIADOS | MEDIO | MENOS | MIE | MIERCOLES | MIL | MILENIO | MILENIOS | MITAD | MO | MUY | NA | NO | NOV | NOVENA | NOVENO | NOVENTA | NOVENTAVA | NOVENTAVO | NOVIEMBRE | NUEVE | OCHENTA | OCHENTAVA | OCHENTAVO | OCHO | OCT | OCTAVA | OCTAVO | OCTUBRE | ONCE | ONCEAVA | ONCEAVO | OTONO | PARTE | PERIODO | PM | POR | PRIMAVERA | PRIMER | PRIMERA | PRIMERO | PRINCIPIOS | QUINCE | QUINCEAVA | QUINCEAVO | QUINTA | QUINTO | RA | RO | SAB | SABADO | SEGUNDA | SEGUNDO | SEIS | SEP | SEPTIEMBRE | SEPTIMA | SEPTIMO | SESENTA | SESENTAVA | SESENTAVO | SETENTA | SETENTAVA | SETENTAVO | SETIEMBRE | SEXTA | SEXTO | SIETE | SIGLO | SIGLOS | SS | SUR | TA | TARDE | TEMPRANO | TERCERA | TERCERO | TO | TRECE | TRECEAVA | TRECEAVO | TREINTA | TREINTAVA | TREINTAVO | TRES | TRIMESTRE | ULTIMA | ULTIMO | UNA | UNO | VA | VEINTE | VEINTEAVA | VEINTEAVO | VEINTICINCO | VEINTICUATRO | VEINTIDOS | VEINTINUEVE | VEINTIOCHO | VEINTISEIS | VEINTISIETE | VEINTITRES | VEINTIUNAVA | VEINTIUNAVO | VEINTIUNO | VERANO | VIE | VIERNES | VIGESIMA | VIGESIMO | VO | APOSTROPHE | DASH | WS | PERIOD | COLON | SLASH | COMMA | ORDINAL_FEMININE | ORDINAL_MASCULINE | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | ROMAN_NUMERAL | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL );"; } }

			/// <summary>
			/// Left empty, so nothing is reported from here when no alternative fits the input.
			/// </summary>
			public override void Error(NoViableAltException nvae)
			{
			}
		}
	}
}
