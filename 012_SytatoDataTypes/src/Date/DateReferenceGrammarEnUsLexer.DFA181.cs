/*
 * Predicts which token rule the English date lexer's Tokens rule should match next, as ANTLR
 * decision 181, by walking the static DFA181_ tables that the constructor binds into the base DFA.
 * States flagged in the special table are resolved by the handler passed to the constructor.
 * Warnings for unused locals and unreachable code are silenced for this file.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime;

namespace Sytato.DataTypes.Date {
internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {
	private partial class DFA181 : DFA
	{
		public DFA181(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
			: base(specialStateTransition)
		{
			// The recognizer is the lexer whose character stream this prediction reads.
			this.recognizer = recognizer;
			// Carried into NoViableAltException so that a failed prediction can be traced to this
			// decision.
			this.decisionNumber = 181;
			// In ANTLR's scheme, eot and eof give the next state at end of token and end of input,
			// min and max bound the characters each state's transition row covers, and accept maps
			// final states to alternative numbers.
			this.eot = DFA181_eot;
			this.eof = DFA181_eof;
			this.min = DFA181_min;
			this.max = DFA181_max;
			this.accept = DFA181_accept;
			this.special = DFA181_special;
			this.transition = DFA181_transition;
		}
	
		/// <summary>
		/// ANTLR reports this text when the decision fails, and the list order gives the
		/// alternative numbers that accept returns.
		/// </summary>
		public override string Description { get { return "1:1: Tokens : ( LETTER_A | LETTER_B | LETTER_C | LETTER_D | LETTER_E | LETTER_F | LETTER_H | LETTER_I | LETTER_K | LETTER_M | LETTER_N | LETTER_P | LETTER_Q | LETTER_L | LETTER_S | ABOUT | AD | AFTER | AM | AND | APPROXIMATELY | APR | APRIL | AROUND | AT | AUG | AUGUST | AUSTRAL | AUTUMN | BC | BCE | BEGINNING | BETWEEN | CA | CE | CENT | CENTS | CENTURIES | CENTURY | CIRCA | CLOSE | DEC | DECADE | DECEMBER | EARLY | EIGHT | EIGHTEEN | EIGHTEENTH | EIGHTH | EIGHTIES | EIGHTIETH | EIGHTY | ELEVEN | ELEVENTH | END | FALL | FEB | FEBRUARY | FIFTEEN | FIFTEENTH | FIFTH | FIFTIES | FIFTIETH | FIFTY | FIRST | FIVE | FORTIES | FORTY | FOUR | FOURTEEN | FOURTEENTH | FOURTH | FOURTIETH | FRI | FRIDAY | FROM | HALF | HEMISPHERE | HUNDRED | HUNDREDS | IN | JAN | JANUARY | JUL | JULY | JUN | JUNE | LAST | LATE | LATER | LATTER | LEAST | LST | MAR | MARCH | MAY | MID | MIDDLE | MIDWINTER | MIL | MILL | MILLENIA | MILLENIUM | MILLENNIA | MILLENNIUM | ML | MON | MONDAY | ND | NEAR | NINE | NINETEEN | NINETEENTH | NINETIES | NINETIETH | NINETY | NINTEENTH | NINTH | NOV | NOVEMBER | OCT | OCTOBER | OF | ON | ONE | OR | PM | QUARTER | RD | SAT | SATURDAY | SECOND | SEP | SEPT | SEPTEMBER | SEVEN | SEVENTEEN | SEVENTEENTH | SEVENTH | SEVENTIES | SEVENTIETH | SEVENTY | SIX | SIXTEEN | SIXTEENTH | SIXTH | SIXTIES | SIXTIETH | SIXTY | SOUTHERN | SPRING | ST | SUMMER | SUN | SUNDAY | TEN | TENS | TENTH | TH | THE | THIRD | THIRTEEN | THIRTEENTH | THIRTIES | THIRTIETH | THIRTY | THOUSAND | THOUSANDS | THREE | THU | THURSDAY | TILL | TO | TOWARD | TOWARDS | TUE | TUESDAY | TWELFTH | TWELVE | TWENTIES | TWENTIETH | TWENTY | TWO | UNTIL | VERY | WED | WEDNESDAY | WINTER | YEAR | YEARS | APOSTROPHE | DASH | WS | PERIOD | COLON | SLASH | COMMA | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL );"; }
		}
		/// <summary>
		/// Left empty, so a failed prediction gets no extra handling here.
		/// </summary>
		public override void Error(NoViableAltException nvae)
		{
		}
	}
}
}
