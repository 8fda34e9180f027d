/*
 * Picks which of the lexer's token rules matches at the current input position, using a lookahead
 * automaton. The constructor hands the automaton's state tables and a special-state handler to the
 * base DFA class, which walks them to predict an alternative. Description names the decision and
 * its alternatives.
 */
namespace Sytato.DataTypes.Date
{
    using Antlr.Runtime;

    using IList = System.Collections.IList;

    internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase
    {
        private partial class DFA100 : DFA
        {
            public DFA100(BaseRecognizer recognizer, SpecialStateTransitionHandler specialStateTransition)
                : base(specialStateTransition)
            {
                this.recognizer = recognizer;
                // Identifies this automaton as the lexer's decision 100 in the base class's
                // prediction.
                this.decisionNumber = 100;
                // Each table is indexed by automaton state; min and max bound the input characters
                // each state's transition row covers.
                this.eot = DFA100_eot;
                this.eof = DFA100_eof;
                this.min = DFA100_min;
                this.max = DFA100_max;
                this.accept = DFA100_accept;
                // States marked special are resolved through the handler given to the constructor,
                // not by the transition table alone.
                this.special = DFA100_special;
                this.transition = DFA100_transition;

            }

            public override string Description
            {
                get
                {
                    // Lists the Tokens rule's alternatives in the order the automaton predicts
                    // among them.
                    return "1:1: Tokens : ( T__123 | T__124 | T__125 | T__126 | T__127 | T__128 | T__129 | T__130 | BCE | CE | CA | ABOUT | AFTER | AND | AUGUST | AUG | APPROXIMATELY | APRIL | APR | BETWEEN | BEGINNING | CIRCA | CHRIST | DAS | DECADE | DER | DES | DECEMBER | DEC | EARLY | END | FALL | FEBRUARY | FEB | FRI | FRIDAY | FROM | HALF | HALFYEAR | HOUR | JANUARY | JAN | JH | JAHRH | JAHRHUNDERT | JAHRHUNDERTS | JAHRHUNDERTE | JAHRHUNDERTEN | JUNE | JULY | LAST | LATE | MAY | MARCH | MIDDLE | MILLENNIUM | MON | MONDAY | NOVEMBER | NOV | OCTOBER | OCT | OR | QUARTER | SAT | SATURDAY | SEPTEMBER | SEPT | SOUTHERNHEMISPHERE | SPRING | SUMMER | SUN | SUNDAY | THE | THU | THURSDAY | TO | TUE | TUESDAY | UP_TO | WED | WEDNESDAY | WINTER | YEARS | WS | LETTER_A | LETTER_B | LETTER_C | LETTER_D | LETTER_E | LETTER_F | LETTER_I | LETTER_L | LETTER_M | LETTER_N | LETTER_K | LETTER_P | LETTER_Q | LETTER_R | LETTER_S | LETTER_V | APOSTROPHE | DASH | PERIOD | COLON | SLASH | COMMA | LEFT_PAREN | RIGHT_PAREN | ONE_DIGIT_NUMBER | TWO_DIGIT_NUMBER | THREE_DIGIT_NUMBER | LONG_NUMBER | SPECIFIC_YEAR | PLURAL_NUMBER | EXPANDED_NUMBER | ORDINAL_NUMBER | CARDINAL_SPAN | CARDINAL_NUMBER | NON_DATE_WORDS_AFTER_NUMBER_WITHOUT_WHITESPACE | NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE | UNKNOWN_WORD | CATCH_ALL );";
                }
            }

            /// <summary>
            /// The empty body adds no handling of its own when no alternative matches.
            /// </summary>
            public override void Error(NoViableAltException nvae)
            {
            }
        }
    }
}
