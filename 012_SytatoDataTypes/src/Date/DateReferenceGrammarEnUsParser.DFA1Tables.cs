/*
 * Holds the lookup tables of an ANTLR DFA nested in the en-US date reference parser, which
 * Antlr.Runtime.DFA walks to predict which grammar alternative to take.
 */
namespace Sytato.DataTypes.Date
{
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
    {
        private partial class DFA1 : Antlr.Runtime.DFA
        {
            private const string DFA1_eotS = "㢮\uffff";

            private const string DFA1_eofS = "";

            private const string DFA1_minS = "";

            private const string DFA1_maxS = "";

            private const string DFA1_acceptS = "";

            private const string DFA1_specialS = "㢮\uffff}>";

            /// <summary>
            /// Encoded transition rows, one per DFA state.
            /// </summary>
            private static readonly string[] DFA1_transitionS;

            private static readonly short[] DFA1_eot;

            private static readonly short[] DFA1_eof;

            /// <summary>
            /// Per-state lowest and highest input symbols that have an outgoing transition.
            /// </summary>
            private static readonly char[] DFA1_min;

            private static readonly char[] DFA1_max;

            /// <summary>
            /// Per-state predicted alternative, set only for accepting states.
            /// </summary>
            private static readonly short[] DFA1_accept;

            /// <summary>
            /// Per-state index of a special handler, for states whose transitions need predicates.
            /// </summary>
            private static readonly short[] DFA1_special;

            private static readonly short[][] DFA1_transition;
        }
    }
}
