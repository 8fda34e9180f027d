#pragma warning disable 168, 219
#pragma warning disable 162

using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

namespace Sytato.DataTypes.Date {
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
    private partial class DFA124 : DFA {
        /// <summary>
        /// Assigns references to the shared static tables into the base DFA fields, so every DFA124
        /// instance reads the same arrays.
        /// </summary>
        public DFA124(BaseRecognizer recognizer) {
            this.recognizer = recognizer;
            // The decision number identifies this choice point to the runtime and appears in
            // no-viable-alternative exceptions.
            this.decisionNumber = 124;
            this.eot = DFA124_eot;
            this.eof = DFA124_eof;
            this.min = DFA124_min;
            this.max = DFA124_max;
            this.accept = DFA124_accept;
            this.special = DFA124_special;
            this.transition = DFA124_transition;
        }

        /// <summary>
        /// Grammar rule text with its position, naming the two alternatives this decision resolves;
        /// it is readable text for the decision.
        /// </summary>
        public override string Description {
            get { return "553:1: four_or_less_digit_cardinal returns [int result] : (value= three_or_less_digit_cardinal |value= four_digit_cardinal );"; }
        }

        /// <summary>
        /// Left empty, so a failed prediction triggers no extra action here, and the base
        /// prediction code decides what follows.
        /// </summary>
        public override void Error(NoViableAltException nvae) {
        }
    }

    private partial class DFA126 : DFA {
        private const string DFA126_eotS = "\u00A0\uFFFF";
        private const string DFA126_eofS = "";
        private const string DFA126_minS = "";
        private const string DFA126_maxS = "";
        private const string DFA126_acceptS = "";
        private const string DFA126_specialS = "\u00A0\uFFFF}>";
        /// <summary>
        /// Holds one encoded string per DFA state, and each string becomes that state's row in the
        /// transition table.
        /// </summary>
        private static readonly string[] DFA126_transitionS;

        private static readonly short[] DFA126_eot;
        private static readonly short[] DFA126_eof;
        private static readonly char[] DFA126_min;
        private static readonly char[] DFA126_max;
        private static readonly short[] DFA126_accept;
        private static readonly short[] DFA126_special;
        private static readonly short[][] DFA126_transition;

        /// <summary>
        /// Runs once before DFA126 is first used, so decoding happens a single time and all parser
        /// instances share the resulting arrays.
        /// </summary>
        static DFA126() {
            DFA126_transitionS = new string[] {
                "", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "", "", "", "", "", "", "", "", "\u0001!", "\u0001\"",
                "", "", "", "", "", "", "\u0001]", "\u0001_", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "", "", "", "", "", "", "", "",
                "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "\u0001\u001E", "\u0001\u001E", "\u0001\u001E", "\u0001\u001E",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "", "", "", "", "", "", "", "", "", "", "", "",
                "\u0001$", "", "", "", "", "", "\u0001\u0094",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "", "", "", "", "", "", "", "",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "", "", "",
                "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`", "\u0001`",
                "\u0001`", "\u0001`"
            };

            // Each packed string is a run of count/value pairs that the runtime expands into a
            // flat array.
            DFA126_eot = DFA.UnpackEncodedString(DFA126_eotS);
            DFA126_eof = DFA.UnpackEncodedString(DFA126_eofS);
            DFA126_min = DFA.UnpackEncodedStringToUnsignedChars(DFA126_minS);
            DFA126_max = DFA.UnpackEncodedStringToUnsignedChars(DFA126_maxS);
            DFA126_accept = DFA.UnpackEncodedString(DFA126_acceptS);
            DFA126_special = DFA.UnpackEncodedString(DFA126_specialS);

            // The number of states follows the length of the string array, so adding or removing a
            // state string changes the table size directly.
            int numStates = DFA126_transitionS.Length;
            DFA126_transition = new short[numStates][];
            for (int i = 0; i < numStates; i++) {
                DFA126_transition[i] = DFA.UnpackEncodedString(DFA126_transitionS[i]);
            }
        }

        /// <summary>
        /// Like DFA124, this points the base fields at the static arrays built above and tags the
        /// decision as 126.
        /// </summary>
        public DFA126(BaseRecognizer recognizer) {
            this.recognizer = recognizer;
            this.decisionNumber = 126;
            this.eot = DFA126_eot;
            this.eof = DFA126_eof;
            this.min = DFA126_min;
            this.max = DFA126_max;
            this.accept = DFA126_accept;
            this.special = DFA126_special;
            this.transition = DFA126_transition;
        }

        /// <summary>
        /// The four alternatives differ in whether a cardinal comes before THOUSAND and whether a
        /// lower cardinal follows it, optionally after AND, and the tables choose among them.
        /// </summary>
        public override string Description {
            get { return "558:1: four_digit_cardinal returns [int result] : (thousandsValue= three_or_less_digit_cardinal WS THOUSAND ( WS AND )? WS lowerValue= three_or_less_digit_cardinal |thousandsValue= three_or_less_digit_cardinal WS THOUSAND | THOUSAND WS lowerValue= three_or_less_digit_cardinal | THOUSAND );"; }
        }

        /// <summary>
        /// Left empty, as in DFA124, so the base prediction logic alone decides what a failed
        /// prediction does.
        /// </summary>
        public override void Error(NoViableAltException nvae) {
        }
    }
}

}
