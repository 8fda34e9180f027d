/*
 * Nested DFA types drive ANTLR's lookahead prediction for three decisions in the English (US)
 * date-reference parser: which alternative of a year or qualified-year rule to take. Each type
 * keeps its state tables as packed strings, unpacks them once into static arrays, and its
 * constructor hands those arrays to the fields of the runtime's DFA base class. The base class
 * then walks the tables against the token stream to choose an alternative. Description supplies
 * the grammar text of each decision, and Error is overridden so a failed prediction gets no extra
 * handling here.
 */
namespace  Sytato.DataTypes.Date 
{
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;


using Antlr.Runtime.Tree;

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
    #region DFA

    private partial class DFA114 : DFA
    {
        /// <summary>
        /// Binds decision 114 to the recognizer whose token stream it predicts over. It points the
        /// base fields at the static tables declared in the other part of this partial class, so
        /// every parser instance shares one set of arrays.
        /// </summary>
        public DFA114(BaseRecognizer recognizer)
        {
            this.recognizer = recognizer;
            decisionNumber = 114;
            eot = DFA114_eot;
            eof = DFA114_eof;
            min = DFA114_min;
            max = DFA114_max;
            accept = DFA114_accept;
            special = DFA114_special;
            transition = DFA114_transition;
        }

        /// <summary>
        /// Returns the grammar rule text behind this decision, so the runtime can name the decision
        /// when it cannot predict an alternative.
        /// </summary>
        public override string Description
        {
            get { return "471:1: special_qualified_year returns [DatePeriodPointParseResult result] : (value= special_year WS bc | ad WS value= special_year |value= special_year WS ad |value= special_year );"; }
        }
        /// <summary>
        /// The empty body means a failed prediction for this decision is not reported or recorded
        /// here.
        /// </summary>
        public override void Error(NoViableAltException nvae)
        {
        }

    }

    private partial class DFA118 : DFA
    {
        /// <summary>
        /// The table strings are in the runtime's packed form, where characters are read in pairs
        /// as a repeat count followed by a value. They stay string constants and are expanded only
        /// by the static initializers below.
        /// </summary>
        private const string DFA118_eotS =
            "X\uFFFF";
        private const string DFA118_eofS =
            "";
        private const string DFA118_minS =
            "";
        private const string DFA118_maxS =
            "";
        private const string DFA118_acceptS =
            "";
        private const string DFA118_specialS =
            "X\uFFFF}>";
        /// <summary>
        /// One packed string per DFA state, in state order. Each expands to that state's row of
        /// target states, indexed by the input symbol's offset from the state's minimum.
        /// </summary>
        private static readonly string[] DFA118_transitionS = {
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001#",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001K",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
    };

        /// <summary>
        /// Static readonly, so each table is unpacked once per type and shared by every DFA118
        /// instance; if any instance changed an element, all parsers would see it.
        /// </summary>
        static readonly short[] DFA118_eot = DFA.UnpackEncodedString(DFA118_eotS);
        static readonly short[] DFA118_eof = DFA.UnpackEncodedString(DFA118_eofS);
        static readonly char[] DFA118_min = DFA.UnpackEncodedStringToUnsignedChars(DFA118_minS);
        static readonly char[] DFA118_max = DFA.UnpackEncodedStringToUnsignedChars(DFA118_maxS);
        static readonly short[] DFA118_accept = DFA.UnpackEncodedString(DFA118_acceptS);
        static readonly short[] DFA118_special = DFA.UnpackEncodedString(DFA118_specialS);
        /// <summary>
        /// Left unassigned here because it is a jagged array that needs a separate unpack call per
        /// row, which the static constructor does.
        /// </summary>
        static readonly short[][] DFA118_transition;

        /// <summary>
        /// Static field initializers run before this body, so DFA118_transitionS is already filled
        /// when the loop reads it.
        /// </summary>
        static DFA118()
        {
            // The row count comes from the packed array, so adding or removing a state string
            // keeps the table and the state numbering aligned without further edits.
            int numStates = DFA118_transitionS.Length;
            DFA118_transition = new short[numStates][];
            for (int i=0; i < numStates; i++)
            {
                // Row i must stay at index i, because the base class looks up transitions by state
                // number.
                DFA118_transition[i] = DFA.UnpackEncodedString(DFA118_transitionS[i]);
            }
        }

        /// <summary>
        /// Same wiring as DFA114, for decision 118. The fields hold references to the shared static
        /// arrays, not per-instance copies.
        /// </summary>
        public DFA118(BaseRecognizer recognizer)
        {
            this.recognizer = recognizer;
            decisionNumber = 118;
            eot = DFA118_eot;
            eof = DFA118_eof;
            min = DFA118_min;
            max = DFA118_max;
            accept = DFA118_accept;
            special = DFA118_special;
            transition = DFA118_transition;
        }

        /// <summary>
        /// The rule text lists four alternatives, with an optional leading THE WS on the last
        /// three. Prediction therefore has to look past that prefix to the word that follows.
        /// </summary>
        public override string Description
        {
            get { return "490:1: special_year returns [DatePeriodPointParseResult result] : (value= four_or_less_digit_cardinal | ( THE WS )? value= decade_in_words | ( THE WS )? value= century_in_words | ( THE WS )? value= millennium_in_words );"; }
        }
        /// <summary>
        /// As with DFA114, a failed prediction is not reported or recorded by this override.
        /// </summary>
        public override void Error(NoViableAltException nvae)
        {
        }

    }

    private partial class DFA124 : DFA
    {
        /// <summary>
        /// The tables for decision 124 use the same packed pair format as DFA118's.
        /// </summary>
        private const string DFA124_eotS =
            "\u009A\uFFFF";
        private const string DFA124_eofS =
            "";
        private const string DFA124_minS =
            "";
        private const string DFA124_maxS =
            "";
        private const string DFA124_acceptS =
            "";
        private const string DFA124_specialS =
            "\u009A\uFFFF}>";
        /// <summary>
        /// Many consecutive states share the same row, which is why identical strings repeat. Each
        /// string still stands for its own state and must keep its position.
        /// </summary>
        private static readonly string[] DFA124_transitionS = {
			"",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001Z",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001\u001E",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001\u008E",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"",
			"",
			"",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001[",
			"\u0001["
    };

        /// <summary>
        /// Each table is unpacked once, when the type is first used, and every instance uses the
        /// same arrays.
        /// </summary>
        static readonly short[] DFA124_eot = DFA.UnpackEncodedString(DFA124_eotS);
        static readonly short[] DFA124_eof = DFA.UnpackEncodedString(DFA124_eofS);
        static readonly char[] DFA124_min = DFA.UnpackEncodedStringToUnsignedChars(DFA124_minS);
        static readonly char[] DFA124_max = DFA.UnpackEncodedStringToUnsignedChars(DFA124_maxS);
        static readonly short[] DFA124_accept = DFA.UnpackEncodedString(DFA124_acceptS);
        static readonly short[] DFA124_special = DFA.UnpackEncodedString(DFA124_specialS);
        static readonly short[][] DFA124_transition;

        /// <summary>
        /// The rows are unpacked in state order, just as in DFA118, so DFA124_transition[i] stays
        /// the row for state i.
        /// </summary>
        static DFA124()
        {
            int numStates = DFA124_transitionS.Length;
            DFA124_transition = new short[numStates][];
            for (int i=0; i < numStates; i++)
            {
                DFA124_transition[i] = DFA.UnpackEncodedString(DFA124_transitionS[i]);
            }
        }

    }
    #endregion Helperclasses

}
} // namespace 
