/*
 * Holds three lookahead decisions for the US English date-reference parser, each a nested subclass
 * of the ANTLR 3 runtime DFA. Each constructor points the inherited fields (eot, eof, min, max,
 * accept, special, transition) at static arrays, so the base class can walk those tables to choose
 * one alternative of a grammar rule. For DFA118 and DFA124 the arrays are decoded from encoded
 * strings once, by static field initializers and a static constructor, before the first instance
 * is built, and every instance of a class then shares them. Each class names its rule through
 * Description and overrides Error with an empty body.
 */
namespace Sytato.DataTypes.Date {
    using Antlr.Runtime;
    
    
    internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
        
        private partial class DFA114 : Antlr.Runtime.DFA {
            
            /// <summary>
            /// Binds this decision to the parser that owns it and assigns the shared static DFA114_
            /// arrays to the inherited fields. Assigning an array copies only the reference, so
            /// every DFA114 instance reads the same tables.
            /// </summary>
            public DFA114(BaseRecognizer recognizer) {
                this.recognizer = recognizer;
                // Identifies this decision among the parser's numbered decisions and matches the
                // number in the class name.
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
            /// The text reproduces the grammar rule this decision serves, so a
            /// no-viable-alternative report can name the rule and its alternatives.
            /// </summary>
            public override string Description {
                get {
                    // Four alternatives are listed, numbered 1 to 4 in order. For example, input
                    // shaped as ad WS special_year selects alternative 2, and a bare special_year
                    // selects alternative 4.
                    return "471:1: special_qualified_year returns [DatePeriodPointParseResult result] : (value= special_year WS bc | ad WS value= special_year |value= special_year WS ad |value= special_year );";
                }
            }
            
            /// <summary>
            /// The body is empty, so this override adds nothing when prediction finds no viable
            /// alternative. What follows is left to the base DFA.
            /// </summary>
            public override void Error(NoViableAltException nvae) {
            }
        }
        
        /// <summary>
        /// Chooses among the four alternatives of special_year. Its tables live only in this class
        /// as encoded strings that are decoded once for all instances.
        /// </summary>
        private class DFA118 : Antlr.Runtime.DFA {
            
            /// <summary>
            /// These strings are encoded input to the runtime's unpack helpers, not readable text.
            /// Changing any character changes the decoded table the prediction walks.
            /// </summary>
            private static readonly string DFA118_eotS = "X\uFFFF";
            
            private static readonly string DFA118_eofS = "";
            
            private static readonly string DFA118_minS = "";
            
            private static readonly string DFA118_maxS = "";
            
            private static readonly string DFA118_acceptS = "";
            
            /// <summary>
            /// Decoded into the special array, which marks the states whose transitions the base
            /// class resolves through special-state handling instead of the plain transition rows.
            /// </summary>
            private static readonly string DFA118_specialS = "X\uFFFF}>";
            
            /// <summary>
            /// One encoded string per DFA state. Its position in the array is the state number that
            /// the decoded transition row belongs to.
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
                    "",
                    ""};
            
            /// <summary>
            /// Static field initializers run in textual order, so each encoded string must be
            /// declared above the array decoded from it. Otherwise the unpack call would receive
            /// null.
            /// </summary>
            private static readonly short[] DFA118_eot = Antlr.Runtime.DFA.UnpackEncodedString(DFA118_eotS);
            
            private static readonly short[] DFA118_eof = Antlr.Runtime.DFA.UnpackEncodedString(DFA118_eofS);
            
            /// <summary>
            /// min and max are unpacked as chars rather than shorts because they hold per-state
            /// bounds on the token types that have outgoing edges.
            /// </summary>
            private static readonly char[] DFA118_min = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars(DFA118_minS);
            
            private static readonly char[] DFA118_max = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars(DFA118_maxS);
            
            /// <summary>
            /// The accept array maps accepting states to the alternative number the prediction
            /// returns.
            /// </summary>
            private static readonly short[] DFA118_accept = Antlr.Runtime.DFA.UnpackEncodedString(DFA118_acceptS);
            
            private static readonly short[] DFA118_special = Antlr.Runtime.DFA.UnpackEncodedString(DFA118_specialS);
            
            /// <summary>
            /// Declared without an initializer because it is jagged and is filled row by row in the
            /// static constructor.
            /// </summary>
            private static readonly short[][] DFA118_transition;
            
            /// <summary>
            /// Runs once, after all static field initializers, so DFA118_transitionS is already set
            /// when it is read here.
            /// </summary>
            static DFA118() {
                // The row count comes from the number of encoded strings, so adding or removing a
                // string changes the state count of the decoded table.
                int numStates = DFA118_transitionS.Length;
                DFA118_transition = new short[numStates][];
                for (int i=0; i < numStates; i++) {
                    // Each state's row is decoded separately, producing a jagged array whose row i
                    // lists the target states for edges leaving state i.
                    DFA118_transition[i] = Antlr.Runtime.DFA.UnpackEncodedString(DFA118_transitionS[i]);
                }
            }
            
            /// <summary>
            /// Works like the DFA114 constructor, but its arrays are the ones decoded above. The
            /// numbered decision and the tables must stay paired.
            /// </summary>
            public DFA118(BaseRecognizer recognizer) {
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
            /// Three of the four alternatives begin with the optional THE WS prefix, so seeing THE
            /// alone cannot decide among them. The table has to look further ahead.
            /// </summary>
            public override string Description {
                get {
                    // Alternative 1 is a plain four_or_less_digit_cardinal. Alternatives 2, 3 and
                    // 4 are the decade, century and millennium word forms.
                    return "490:1: special_year returns [DatePeriodPointParseResult result] : (value= four_or_less_digit_cardinal | ( THE WS )? value= decade_in_words | ( THE WS )? value= century_in_words | ( THE WS )? value= millennium_in_words );";
                }
            }
            
            /// <summary>
            /// The body is empty, the same as in DFA114, so a failed prediction for special_year
            /// adds no behaviour here.
            /// </summary>
            public override void Error(NoViableAltException nvae) {
            }
        }
        
        /// <summary>
        /// Chooses between the two alternatives of four_or_less_digit_cardinal, using the same
        /// encoded-table pattern as DFA118.
        /// </summary>
        private class DFA124 : Antlr.Runtime.DFA {
            
            /// <summary>
            /// Encoded input for the eot table. As with DFA118, its content is meaningful only
            /// through the unpack helper.
            /// </summary>
            private static readonly string DFA124_eotS = "\x9A\uFFFF";
            
            private static readonly string DFA124_eofS = "";
            
            private static readonly string DFA124_minS = "";
            
            private static readonly string DFA124_maxS = "";
            
            private static readonly string DFA124_acceptS = "";
            
            private static readonly string DFA124_specialS = "\x9A\uFFFF}>";
            
            /// <summary>
            /// One encoded transition row per state, indexed by state number. Many rows repeat the
            /// same encoding, so those states share identical outgoing edges.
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
                    "\u0001["};
            
            /// <summary>
            /// These decodes depend on the encoded strings declared above them, for the same
            /// field-order reason as in DFA118.
            /// </summary>
            private static readonly short[] DFA124_eot = Antlr.Runtime.DFA.UnpackEncodedString(DFA124_eotS);
            
            private static readonly short[] DFA124_eof = Antlr.Runtime.DFA.UnpackEncodedString(DFA124_eofS);
            
            private static readonly char[] DFA124_min = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars(DFA124_minS);
            
            private static readonly char[] DFA124_max = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars(DFA124_maxS);
            
            private static readonly short[] DFA124_accept = Antlr.Runtime.DFA.UnpackEncodedString(DFA124_acceptS);
            
            private static readonly short[] DFA124_special = Antlr.Runtime.DFA.UnpackEncodedString(DFA124_specialS);
            
            /// <summary>
            /// Left unassigned here and built by the static constructor below, one decoded row per
            /// entry in DFA124_transitionS.
            /// </summary>
            private static readonly short[][] DFA124_transition;
            
            /// <summary>
            /// Decodes every transition row once per application domain before the first DFA124 is
            /// constructed. All instances then reuse the result.
            /// </summary>
            static DFA124() {
                int numStates = DFA124_transitionS.Length;
                DFA124_transition = new short[numStates][];
                for (int i=0; i < numStates; i++) {
                    DFA124_transition[i] = Antlr.Runtime.DFA.UnpackEncodedString(DFA124_transitionS[i]);
                }
            }
            
            /// <summary>
            /// Assigns the DFA124 tables and decision number 124 to the inherited fields for the
            /// given recognizer.
            /// </summary>
            public DFA124(BaseRecognizer recognizer) {
                this.recognizer = recognizer;
                decisionNumber = 124;
                eot = DFA124_eot;
                eof = DFA124_eof;
                min = DFA124_min;
                max = DFA124_max;
                accept = DFA124_accept;
                special = DFA124_special;
                transition = DFA124_transition;
            }
            
            /// <summary>
            /// Prediction returns 1 for three_or_less_digit_cardinal and 2 for four_digit_cardinal,
            /// following the order in this text.
            /// </summary>
            public override string Description {
                get {
                    return "553:1: four_or_less_digit_cardinal returns [int result] : (value= three_or_less_digit_cardinal |value= four_digit_cardinal );";
                }
            }
            
            /// <summary>
            /// The body is empty, the same as the other two decisions, so nothing extra happens
            /// here when neither cardinal alternative matches.
            /// </summary>
            public override void Error(NoViableAltException nvae) {
            }
        }
    }
}
