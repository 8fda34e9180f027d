#pragma warning disable 168, 219
#pragma warning disable 162


using System.Collections.Generic;
using Antlr.Runtime;
using Stack = System.Collections.Generic.Stack<object>;

namespace  Sytato.DataTypes.Date 
{

internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase {
    private partial class DFA40 : DFA {

    /// <summary>
    /// The recognizer given here supplies the token stream the base DFA reads lookahead from while
    /// predicting.
    /// </summary>
    public DFA40( BaseRecognizer recognizer ) {
        this.recognizer = recognizer;
        // The decision number identifies this choice point when prediction fails and an exception
        // is built.
        this.decisionNumber = 40;
        // Table fields hold array references to the shared static tables, so no per-instance copy
        // is made.
        this.eot = DFA40_eot;
        this.eof = DFA40_eof;
        this.min = DFA40_min;
        this.max = DFA40_max;
        this.accept = DFA40_accept;
        this.special = DFA40_special;
        this.transition = DFA40_transition;
    }

    /// <summary>
    /// Lists the alternatives of basic_date_point in order; the alternative number predicted by
    /// this DFA is the position of the chosen branch in this text.
    /// </summary>
    override public string Description {
        get { return "141:1: basic_date_point returns [DatePeriodPointParseResult result] : (monthValue= full_month WS yearPeriod= qualified_year[false] |startMonth= full_month uncertainty_separator endMonth= full_month WS yearPeriod= qualified_year[false] |startDay= ordinal_as_integer uncertainty_separator endDay= ordinal_as_integer ( COMMA )? WS monthValue= full_month WS yearPeriod= qualified_year[false] |dayValue= ordinal_as_integer WS monthValue= full_month ( COMMA )? WS yearPeriod= qualified_year[false] WS ( ABOUT ( WS )? ) timeData= time |dayValue= ordinal_as_integer WS monthValue= full_month ( COMMA )? WS yearPeriod= qualified_year[false] WS timeDataSpecificTime= specific_time |dayValue= ordinal_as_integer WS monthValue= full_month ( COMMA )? WS yearPeriod= qualified_year[false] |dayValue= ordinal_as_integer WS monthOrdinal= ordinal_as_integer WS yearPeriod= qualified_year[false] |startMonth= full_month WS startYearPeriod= qualified_year[false] uncertainty_separator endMonth= full_month WS endYearPeriod= qualified_year[false] |startDay= ordinal_as_integer WS startMonth= full_month WS startYearPeriod= qualified_year[false] uncertainty_separator endDay= ordinal_as_integer WS endMonth= full_month WS endYearPeriod= qualified_year[false] | ( definite_article WS )? seasonData= season WS yearPeriod= qualified_year[false] |startMonth= full_month yearPeriod= qualified_year[false] | ( definite_article WS )? WINTER WS startYearPeriod= qualified_year[false] uncertainty_separator endYearPeriod= qualified_year[false] | day_of_week ( COMMA )? WS dayValue= ordinal_as_integer WS monthValue= full_month ( COMMA )? WS yearPeriod= qualified_year[false] | ( day_of_week ( COMMA )? WS )? dayAsYearPeriod= day_of_month_as_year WS monthValue= full_month |startYearPeriod= qualified_year[false] uncertainty_separator endYearPeriod= qualified_year[false] |startYearOrdinal= ordinal uncertainty_separator (modifier= modifier_prefix )? ( definite_article )? endYearPeriod= qualified_year[false] | ( definite_article WS )? decadeNumber= ordinal WS decade WS yearPeriod= qualified_year[true] | ( definite_article WS )? LAST WS decade WS yearPeriod= qualified_year[true] | ( definite_article WS )? quarterOrdinalValue= ordinal WS QUARTER WS yearPeriod= qualified_year[true] | ( definite_article WS )? LETTER_Q quarterCardinalValue= number WS yearPeriod= qualified_year[true] | ( definite_article WS )? ordinalHalfValue= ordinal ( WS HALFYEAR WS | WS half ( WS ( definite_article )? ) WS ) yearPeriod= qualified_year[false] | ( definite_article WS )? late ( WS definite_article )? ( WS HALFYEAR WS | WS half WS ) yearPeriod= qualified_year[false] |yearPeriod= qualified_year[false] | ( number | separated_number ) non_date_after_number_without_whitespace | ( number | separated_number ) WS non_date_after_number_with_whitespace );"; }
    }

    /// <summary>
    /// Left empty, so this DFA does no reporting of its own when no alternative fits the lookahead.
    /// </summary>
    public override void Error(NoViableAltException nvae) {
    }

}

 
    /// <summary>
    /// Decides among the ten alternatives of qualified_year, for example a year followed by an era
    /// marker, a bare year, or a separated number.
    /// </summary>
    private class DFA41 : DFA {
        /// <summary>
        /// Packed strings in the ANTLR run-length form are unpacked into per-state arrays below;
        /// their contents are not meant to be read by hand.
        /// </summary>
        private const string DFA41_eotS =
            "O\uffff";
        /// <summary>
        /// Unpacks to, per state, the state to move to when input ends there.
        /// </summary>
        private const string DFA41_eofS =
            "\u0001\uffff\u0005\u0009\u0003\uffff\u0001\u0009\u0019\uffff\u0001"+
            "\u0009\u0001\uffff\u0001\u0009\u0007\uffff";
        /// <summary>
        /// Unpacks to the lowest token type each state has an explicit transition for; together
        /// with the max table it bounds the index into that state's transition row.
        /// </summary>
        private const string DFA41_minS =
            "\u0001\u0015\u0001!\u0001<\u0001*\u0001\u0015\u0001>\u0002\uffff\u0001!\u0002\uffff\u0001"+
            "\u0015\u0004\uffff\u0007!\n\uffff\u0001!\u0001A\u0004!\u0006\uffff";
        /// <summary>
        /// Unpacks to the highest token type each state accepts; a lookahead above this falls
        /// outside the state's row.
        /// </summary>
        private const string DFA41_maxS =
            "\u0001\u0015\u0001&\u0001<\u0001*\u0001\u0015\u0001@\u0002\uffff\u0001:\u0002\uffff"+
            "\u0001*\u0004\uffff\u0007:\n\uffff\u0001>\u0001G\u0004:\u0006\uffff";
        /// <summary>
        /// Unpacks to the predicted alternative for accepting states, with other states marked as
        /// non-accepting.
        /// </summary>
        private const string DFA41_acceptS =
            "\u0006\uffff\u0001\u0002\u0001\u0003\u0001\uffff\u0001\u0001\u0001\uffff\u0001"+
            "\u0005\u0001\u0007\u0001\b\u0001\u0006";
        /// <summary>
        /// Unpacks to, per state, whether it needs special handling beyond the plain tables.
        /// </summary>
        private const string DFA41_specialS =
            "O\uffff}>";

        /// <summary>
        /// One packed row per DFA state; an empty string unpacks to an empty row, giving that state
        /// no explicit token transitions.
        /// </summary>
        private static readonly string[] DFA41_transitionS = {
            "",
            "",
            "",
            "",
            "",
            "\u0001\u000f",
            "\u0001\u0010",
            "\u0001\u0011",
            "",
            "",
            "",
            "",
            "",
            "",
            "\u0001\u0011",
            "",
            "",
            "",
            "",
            "",
            "",
            "\u00010",
            "\u00011",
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
            "\u00017",
            "\u00018",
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
            "\u0001\u001d",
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
        /// The unpacker reads pairs of count and value, so a pair of 3 and 7 would expand to three
        /// entries of 7.
        /// </summary>
        private static readonly short[] DFA41_eot = DFA.UnpackEncodedString(DFA41_eotS);
        private static readonly short[] DFA41_eof = DFA.UnpackEncodedString(DFA41_eofS);
        /// <summary>
        /// The min and max tables are unpacked as unsigned chars because they are compared directly
        /// against token types.
        /// </summary>
        private static readonly char[] DFA41_min = DFA.UnpackEncodedStringToUnsignedChars(DFA41_minS);
        private static readonly char[] DFA41_max = DFA.UnpackEncodedStringToUnsignedChars(DFA41_maxS);
        private static readonly short[] DFA41_accept = DFA.UnpackEncodedString(DFA41_acceptS);
        private static readonly short[] DFA41_special = DFA.UnpackEncodedString(DFA41_specialS);
        /// <summary>
        /// Filled by the static constructor, since each row needs its own unpacking call.
        /// </summary>
        private static readonly short[][] DFA41_transition;

        /// <summary>
        /// Runs once before first use, so the unpacking cost is paid a single time for all
        /// instances.
        /// </summary>
        static DFA41() {
            int numStates = DFA41_transitionS.Length;
            DFA41_transition = new short[numStates][];
            // Row i of the result is state i; this order must match the state numbers used in the
            // other tables.
            for ( int i = 0; i < numStates; i++ ) {
                DFA41_transition[i] = DFA.UnpackEncodedString(DFA41_transitionS[i]);
            }
        }

        /// <summary>
        /// Wires the shared static tables into the base DFA so Predict can run against them.
        /// </summary>
        public DFA41( BaseRecognizer recognizer ) {
            this.recognizer = recognizer;
            this.decisionNumber = 41;
            this.eot = DFA41_eot;
            this.eof = DFA41_eof;
            this.min = DFA41_min;
            this.max = DFA41_max;
            this.accept = DFA41_accept;
            this.special = DFA41_special;
            this.transition = DFA41_transition;
        }

        override public string Description {
            // Gives the qualified_year rule text; forceCardinalYear is passed through to the year
            // rule in the first five alternatives.
            get { return "270:1: qualified_year[bool forceCardinalYear] returns [DatePeriodPointParseResult result] : (value= year[forceCardinalYear] WS bc |value= year[forceCardinalYear] WS ad |value= year[forceCardinalYear] |value= year[forceCardinalYear] WS LEFT_PAREN bc RIGHT_PAREN |value= year[forceCardinalYear] WS LEFT_PAREN ad RIGHT_PAREN |yearValue= separated_number WS bc |yearValue= separated_number WS ad |yearValue= separated_number |yearValueBcPost= number bc |yearValueAdPost= number ad );"; }
        }

        /// <summary>
        /// Empty as in DFA40, so a failed prediction here adds no extra handling at this hook.
        /// </summary>
        public override void Error(NoViableAltException nvae) {
        }

    }

}
}
