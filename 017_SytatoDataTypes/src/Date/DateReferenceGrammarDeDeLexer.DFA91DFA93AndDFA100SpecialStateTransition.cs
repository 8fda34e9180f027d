/*
 * Holds lookahead prediction tables for two decisions of the de-DE date-reference lexer, plus the
 * coded state switch for a third decision. DFA91 and DFA93 each keep one encoded transition string
 * per state in a static array. A static constructor unpacks these once per type, and each instance
 * constructor points the base Antlr.Runtime.DFA fields at those shared tables, so every lexer
 * instance reuses them. The base DFA then walks the tables against the input to choose an
 * alternative. SpecialStateTransition100 takes a DFA and its current state, reads one lookahead
 * character and returns the next state, or reports and throws a NoViableAltException when nothing
 * applies.
 */
namespace Sytato.DataTypes.Date
{
	using System;

	using IIntStream = Antlr.Runtime.IIntStream;
	using ANTLR = Antlr.Runtime;

	/** Lexer for date/time reference grammar - de-DE.
	 */
	partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase
    {
        /// <summary>
        /// Prediction automaton for decision 91, the choice among the NUMBER_UNIT_WORD alternatives
        /// quoted in Description. Its tables are static and filled before the first instance
        /// exists, so building one per lexer costs only a few field assignments.
        /// </summary>
        private class DFA91 : Antlr.Runtime.DFA
        {
            /// <summary>
            /// Entry i holds the encoded transitions out of state i. The array length fixes how
            /// many states the static constructor unpacks, so entries must stay in state order and
            /// a state is added by adding a string here.
            /// </summary>
            private static readonly string[] DFA91_transitionS =
                {
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001%",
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
                    "\u0001I",
                    "\u0001J",
                    "\u0001K",
                    "\u0001L",
                    "\u0001M",
                    "\u0001N",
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
                    "\u0001O",
                    "\u0001P",
                    "\u0001Q",
                    "\u0001R",
                    "\u0001S",
                    "\u0001T",
                    "\u0001U",
                    "\u0001W",
                    "\u0001Y",
                    "\u0001[",
                    "\u0001]",
                    "\u0001_",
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
            /// Each table below is unpacked from its encoded form when the type is initialized and
            /// is shared by every DFA91 instance. The base DFA indexes these tables by state
            /// number, so their lengths and order have to agree with DFA91_transitionS.
            /// </summary>
            private static readonly short[] DFA91_eot = Antlr.Runtime.DFA.UnpackEncodedString("");
            private static readonly short[] DFA91_eof = Antlr.Runtime.DFA.UnpackEncodedString("a\uFFFF");
            private static readonly char[] DFA91_min = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars("");
            private static readonly char[] DFA91_max = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars("");
            private static readonly short[] DFA91_accept = Antlr.Runtime.DFA.UnpackEncodedString("");
            /// <summary>
            /// The special table flags states whose next state is chosen by code rather than by the
            /// transition table. The base DFA hands those states to a special-state hook instead of
            /// reading DFA91_transition.
            /// </summary>
            private static readonly short[] DFA91_special = Antlr.Runtime.DFA.UnpackEncodedString("a\uFFFF}>");
            /// <summary>
            /// Filled only by the static constructor, with one unpacked array per entry of
            /// DFA91_transitionS. Readonly fixes only the outer reference, so the inner arrays are
            /// shared data that every instance reads.
            /// </summary>
            private static readonly short[][] DFA91_transition;

            /// <summary>
            /// Runs once before DFA91 is first used, so the unpacking cost is paid once per type
            /// and not once per lexer.
            /// </summary>
            static DFA91()
            {
                // The state count comes from the encoded array, so the unpacked table can never be
                // shorter or longer than it.
                int numStates = DFA91_transitionS.Length;
                DFA91_transition = new short[numStates][];
                for ( int i = 0; i < numStates; i++ )
                {
                    // Unpacking entry i into slot i keeps the state numbers of the encoded and
                    // unpacked tables aligned.
                    DFA91_transition[i] = Antlr.Runtime.DFA.UnpackEncodedString(DFA91_transitionS[i]);
                }
            }


            /// <summary>
            /// Copies references to the shared static tables into the base DFA fields. Nothing is
            /// cloned, so every instance reads the same arrays.
            /// </summary>
            public DFA91(Antlr.Runtime.BaseRecognizer recognizer)
            {
                this.recognizer = recognizer;
                // The decision number identifies this choice to the runtime and travels with
                // errors raised for it.
                this.decisionNumber = 91;
                this.eot = DFA91_eot;
                this.eof = DFA91_eof;
                this.min = DFA91_min;
                this.max = DFA91_max;
                this.accept = DFA91_accept;
                // Without the special table, states flagged in DFA91_special would be looked up in
                // the transition table instead of being handed to code.
                this.special = DFA91_special;
                this.transition = DFA91_transition;
            }

            public override string Description
            {
                // Rule text for this decision. Callers pass dfa.Description into
                // NoViableAltException, as SpecialStateTransition100 does, so the message names
                // the rule and lists its alternatives.
                get { return "763:1: fragment NUMBER_UNIT_WORD : ( 'ein' | 'Ein' | 'EIN' | 'zwei' | 'Zwei' | 'ZWEI' | 'zwan' | 'Zwan' | 'ZWAN' | 'drei' | 'Drei' | 'DREI' | 'vier' | 'Vier' | 'VIER' | 'fünf' | 'Fünf' | 'FÜNF' | 'sech' | 'Sech' | 'SECH' | 'sechs' | 'Sechs' | 'SECHS' | 'sieb' | 'Sieb' | 'SIEB' | 'sieben' | 'Sieben' | 'SIEBEN' | 'acht' | 'Acht' | 'ACHT' | 'neun' | 'Neun' | 'NEUN' | 'zehn' | 'Zehn' | 'ZEHN' | 'elf' | 'Elf' | 'ELF' | 'zwölf' | 'Zwölf' | 'ZWÖLF' | 'ers' | 'Ers' | 'ERS' | 'drit' | 'Drit' | 'DRIT' | 'hundert' | 'Hundert' | 'HUNDERT' | 'tausend' | 'Tausend' | 'TAUSEND' | AND );"; }
            }

            /// <summary>
            /// Left empty, so calling Error on this DFA reports nothing. Code that calls it, such
            /// as SpecialStateTransition100, still throws the exception afterwards, so the failure
            /// is not lost.
            /// </summary>
            public override void Error(Antlr.Runtime.NoViableAltException nvae)
            {
            }
        }
        private partial class DFA93 : Antlr.Runtime.DFA
        {
            /// <summary>
            /// Same layout as DFA91_transitionS, here for decision 93. Entry i encodes the
            /// transitions out of state i, and the entries must stay in state order.
            /// </summary>
            private static readonly string[] DFA93_transitionS =
                {
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001&",
                    "",
                    "",
                    "",
                    "\u0001-",
                    "\u0001.",
                    "",
                    "",
                    "",
                    "\u0001;",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001H",
                    "",
                    "",
                    "",
                    "\u0001Q\u0001P",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001X",
                    "",
                    "\u0001[",
                    "",
                    "\u0001_\u0001^",
                    "\u0001`",
                    "\u0001a",
                    "",
                    "",
                    "\u0001d",
                    "",
                    "",
                    "",
                    "\u0001h",
                    "\u0001i",
                    "\u0001j",
                    "\u0001k",
                    "",
                    "\u0001l",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001p",
                    "",
                    "",
                    "",
                    "\u0001x",
                    "\u0001y",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001z",
                    "",
                    "",
                    "",
                    "\u0001\u007F",
                    "",
                    "",
                    "\u0001\u0083",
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
                    "\u0001\u0088",
                    "",
                    "",
                    "\u0001\u008B",
                    "",
                    "",
                    "",
                    "\u0001\u008D",
                    "\u0001\u008E",
                    "\u0001\u0090",
                    "",
                    "\u0001\u0091",
                    "\u0001\u0093",
                    "",
                    "\u0001\u0094",
                    "\u0001\u0095",
                    "\u0001\u0097",
                    "\u0001\u0098",
                    "\u0001\u009A",
                    "\u0001\u009B",
                    "\u0001\u009D",
                    "",
                    "",
                    "\u0001\u009F",
                    "",
                    "\u0001\u00A0",
                    "",
                    "\u0001¢",
                    "\u0001£",
                    "",
                    "",
                    "\u0001¤",
                    "\u0001¥",
                    "\u0001¦",
                    "",
                    "\u0001§",
                    "",
                    "",
                    "",
                    "",
                    "\u0001©",
                    "",
                    "\u0001«",
                    "",
                    "",
                    "",
                    "",
                    "\u0001¬",
                    "",
                    "",
                    "",
                    "",
                    "\u0001\u00AD",
                    "",
                    "",
                    "\u0001®",
                    "",
                    "",
                    "\u0001°",
                    "\u0001±",
                    "",
                    "",
                    "\u0001²",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001¶",
                    "",
                    "",
                    "\u0001·",
                    "\u0001¸",
                    "\u0001¹",
                    "\u0001»",
                    "\u0001¼",
                    "",
                    "",
                    "",
                    "",
                    "\u0001½",
                    "",
                    "\u0001À",
                    "",
                    "",
                    "\u0001Á",
                    "\u0001Â",
                    "",
                    "",
                    "",
                    "",
                    "\u0001Ã",
                    "\u0001Å",
                    "\u0001Ç",
                    "",
                    "",
                    "",
                    "\u0001Ë",
                    "\u0001Ì",
                    "",
                    "",
                    "\u0001Î",
                    "\u0001Ï",
                    "\u0001Ñ",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    "\u0001Ò",
                    "",
                    "",
                    "\u0001Ó",
                    "",
                    "",
                    "\u0001Õ",
                    "\u0001Ö",
                    "",
                    "",
                    "\u0001Ø",
                    "",
                    "",
                    "\u0001Ù",
                    "\u0001Ú",
                    "",
                    ""
                };

            /// <summary>
            /// Like the DFA91 tables, these are unpacked once at type initialization and shared by
            /// every DFA93 instance. Their lengths must match the state count of DFA93_transitionS.
            /// </summary>
            private static readonly short[] DFA93_eot = Antlr.Runtime.DFA.UnpackEncodedString("");
            private static readonly short[] DFA93_eof = Antlr.Runtime.DFA.UnpackEncodedString("Ü\uFFFF");
            private static readonly char[] DFA93_min = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars("");
            private static readonly char[] DFA93_max = Antlr.Runtime.DFA.UnpackEncodedStringToUnsignedChars("");
            private static readonly short[] DFA93_accept = Antlr.Runtime.DFA.UnpackEncodedString("");
            /// <summary>
            /// This table flags the decision 93 states whose next state comes from code rather than
            /// from DFA93_transition.
            /// </summary>
            private static readonly short[] DFA93_special = Antlr.Runtime.DFA.UnpackEncodedString("Ü\uFFFF}>");
            /// <summary>
            /// Filled only by the static constructor below, with one unpacked array per encoded
            /// state string.
            /// </summary>
            private static readonly short[][] DFA93_transition;

            /// <summary>
            /// Runs once per type before DFA93 is first used, so no instance pays for the
            /// unpacking.
            /// </summary>
            static DFA93()
            {
                // The number of unpacked states follows the number of encoded strings, so the two
                // tables always have the same length.
                int numStates = DFA93_transitionS.Length;
                DFA93_transition = new short[numStates][];
                for ( int i = 0; i < numStates; i++ )
                {
                    // Unpacking keeps the index, so state i in DFA93_transitionS becomes
                    // DFA93_transition[i].
                    DFA93_transition[i] = Antlr.Runtime.DFA.UnpackEncodedString(DFA93_transitionS[i]);
                }
            }

            /// <summary>
            /// Binds the shared decision 93 tables to the given recognizer by reference, so each
            /// instance adds no per-table memory.
            /// </summary>
            public DFA93(Antlr.Runtime.BaseRecognizer recognizer)
            {
                this.recognizer = recognizer;
                // This decision number goes with every prediction and error for this automaton and
                // must stay 93 to match its tables.
                this.decisionNumber = 93;
                this.eot = DFA93_eot;
                this.eof = DFA93_eof;
                this.min = DFA93_min;
                this.max = DFA93_max;
                this.accept = DFA93_accept;
                this.special = DFA93_special;
                this.transition = DFA93_transition;
            }
        }

        /// <summary>
        /// Computes the next state for decision 100 when the automaton reaches a state that is
        /// handled by code. Only state 0 is handled. It peeks at one character and maps it to a
        /// state from 1 to 70 through an ordered chain of tests. Any other incoming state, or a
        /// character that no test accepts, ends in a NoViableAltException.
        /// </summary>
        int SpecialStateTransition100(Antlr.Runtime.DFA dfa, int s, IIntStream _input)
        {
            Antlr.Runtime.IIntStream input = _input;
            // _s keeps the incoming state for the test below and for the exception. s is reused as
            // the result and starts at -1, which means no transition has been found.
            int _s = s;
            s = -1;
            int LA100_0 = input.LA(1);
            int index100_0 = input.Index;
            // State 0 is the only special state this method handles. For any other _s, control
            // skips straight to the exception.
            if ((_s == 0))
            {
                if ((LA100_0 == 'E')) { s = 1; }
                else if ((LA100_0 == 'e')) { s = 2; }
                else if ((LA100_0 == 'b')) { s = 3; }
                else if ((LA100_0 == 'B')) { s = 4; }
                else if ((LA100_0 == 'c')) { s = 5; }
                else if ((LA100_0 == 'C')) { s = 6; }
                else if ((LA100_0 == 'u')) { s = 7; }
                else if ((LA100_0 == 'U')) { s = 8; }
                else if ((LA100_0 == 'n')) { s = 9; }
                else if ((LA100_0 == 'N')) { s = 10; }
                else if ((LA100_0 == 'a')) { s = 11; }
                else if ((LA100_0 == 'A')) { s = 12; }
                else if ((LA100_0 == 'z')) { s = 13; }
                else if ((LA100_0 == 'Z')) { s = 14; }
                else if ((LA100_0 == 'd')) { s = 15; }
                else if ((LA100_0 == 'D')) { s = 16; }
                else if ((LA100_0 == 'j')) { s = 17; }
                else if ((LA100_0 == 'J')) { s = 18; }
                else if ((LA100_0 == 'f')) { s = 19; }
                else if ((LA100_0 == 'F')) { s = 20; }
                else if ((LA100_0 == 'h')) { s = 21; }
                else if ((LA100_0 == 'H')) { s = 22; }
                else if ((LA100_0 == 'v')) { s = 23; }
                else if ((LA100_0 == 'V')) { s = 24; }
                else if ((LA100_0 == 'l')) { s = 25; }
                else if ((LA100_0 == 'L')) { s = 26; }
                else if ((LA100_0 == 's')) { s = 27; }
                else if ((LA100_0 == 'S')) { s = 28; }
                else if ((LA100_0 == 'm')) { s = 29; }
                else if ((LA100_0 == 'M')) { s = 30; }
                else if ((LA100_0 == 'o')) { s = 31; }
                else if ((LA100_0 == 'O')) { s = 32; }
                else if ((LA100_0 == 'q')) { s = 33; }
                else if ((LA100_0 == 'Q')) { s = 34; }
                else if ((LA100_0 == 'w')) { s = 35; }
                else if ((LA100_0 == 'W')) { s = 36; }
                else if ((((((LA100_0 >= '\t' && LA100_0 <= '\r') || LA100_0 == ' ') || LA100_0 == '\u0085') || LA100_0 == '\u00A0') || LA100_0 == '\u1680') || LA100_0 == '\u180E' || (LA100_0 >= '\u2000' && LA100_0 <= '\u200A') || (LA100_0 >= '\u2028' && LA100_0 <= '\u2029') || LA100_0 == '\u202F' || LA100_0 == '\u205F' || LA100_0 == '\u3000') { s = 37; }
                else if ((LA100_0 == 'I')) { s = 38; }
                else if ((LA100_0 == 'K')) { s = 39; }
                else if ((LA100_0 == 'P')) { s = 40; }
                else if ((LA100_0 == 'R')) { s = 41; }
                else if ((((LA100_0 == '\'' || LA100_0 == '\u02BC') || LA100_0 == '\u2019') || LA100_0 == '\u275C')) { s = 42; }
                else if (((((LA100_0 == '-' || LA100_0 == '\u2010') || (LA100_0 >= '\u2012' && LA100_0 <= '\u2015')) || LA100_0 == '\u2212')))
                {
                    s = 43;
                }
                else if ((LA100_0 == '.')) { s = 44; }
                else if ((LA100_0 == ':')) { s = 45; }
                else if ((LA100_0 == '/')) { s = 46; }
                else if ((LA100_0 == ',')) { s = 47; }
                else if ((LA100_0 == '(')) { s = 48; }
                else if ((LA100_0 == ')')) { s = 49; }
                else if (((LA100_0 >= '0' && LA100_0 <= '9'))) { s = 50; }
                else if ((LA100_0 == 't')) { s = 51; }
                else if ((LA100_0 == 'T')) { s = 52; }
                else if ((LA100_0 == '\u00B0')) { s = 53; }
                else if ((LA100_0 == '#')) { s = 54; }
                else if ((LA100_0 == '+')) { s = 55; }
                else if ((LA100_0 == '*')) { s = 56; }
                else if ((LA100_0 == '%')) { s = 57; }
                else if ((LA100_0 == '\u00BD')) { s = 58; }
                else if ((LA100_0 == '\u00BC')) { s = 59; }
                else if ((LA100_0 == '\u00BE')) { s = 60; }
                else if ((LA100_0 == 'p')) { s = 61; }
                else if ((LA100_0 == '\u00A7')) { s = 62; }
                else if ((LA100_0 == 'i')) { s = 63; }
                else if ((LA100_0 == 'G')) { s = 64; }
                else if ((LA100_0 == 'k')) { s = 65; }
                else if ((LA100_0 == 'r')) { s = 66; }
                else if ((LA100_0 == 'Y')) { s = 67; }
                else if ((((LA100_0 == 'X' || LA100_0 == 'g') || (LA100_0 >= 'x' && LA100_0 <= 'y')))) { s = 68; }
                else if ((((LA100_0 == '\u00C4' || LA100_0 == '\u00D6') || LA100_0 == '\u00DC') || LA100_0 == '\u00DF' || LA100_0 == '\u00E4' || LA100_0 == '\u00F6' || LA100_0 == '\u00FC')) { s = 69; }
                else if (((LA100_0 >= '\u0000' && LA100_0 <= '\b') || (LA100_0 >= '\u000E' && LA100_0 <= '\u001F') || LA100_0 == '!' || LA100_0 == '\"' || LA100_0 == '$' || LA100_0 == '&' || (LA100_0 >= ';' && LA100_0 <= '@') || (LA100_0 >= '[' && LA100_0 <= '`') || (LA100_0 >= '{' && LA100_0 <= '\u0084') || (LA100_0 >= '\u0086' && LA100_0 <= '\u009F') || (LA100_0 >= '\u00A1' && LA100_0 <= '\u00A6') || (LA100_0 >= '\u00A8' && LA100_0 <= '\u00AF') || (LA100_0 >= '\u00B1' && LA100_0 <= '\u00BB') || (LA100_0 >= '\u00BF' && LA100_0 <= '\u00C3') || (LA100_0 >= '\u00C5' && LA100_0 <= '\u00D5') || (LA100_0 >= '\u00D7' && LA100_0 <= '\u00DB') || (LA100_0 >= '\u00DD' && LA100_0 <= '\u00DE') || (LA100_0 >= '\u00E0' && LA100_0 <= '\u00E3') || (LA100_0 >= '\u00E5' && LA100_0 <= '\u00F5') || (LA100_0 >= '\u00F7' && LA100_0 <= '\u00FB') || (LA100_0 >= '\u00FD' && LA100_0 <= '\u02BB') || (LA100_0 >= '\u02BD' && LA100_0 <= '\u167F') || (LA100_0 >= '\u1681' && LA100_0 <= '\u180D') || (LA100_0 >= '\u180F' && LA100_0 <= '\u1FFF') || (LA100_0 >= '\u200B' && LA100_0 <= '\u2018') || LA100_0 == '\u201A' || (LA100_0 >= '\u201B' && LA100_0 <= '\u2027') || (LA100_0 >= '\u202A' && LA100_0 <= '\u202E') || (LA100_0 >= '\u202F' && LA100_0 <= '\u2030') || (LA100_0 >= '\u2031' && LA100_0 <= '\u205E') || (LA100_0 >= '\u2060' && LA100_0 <= '\u20AC') || (LA100_0 >= '\u20AD' && LA100_0 <= '\u243F') || (LA100_0 >= '\u2440' && LA100_0 <= '\u24FF') || (LA100_0 >= '\u2500' && LA100_0 <= '\u2600') || (LA100_0 >= '\u2601' && LA100_0 <= '\u26FF') || (LA100_0 >= '\u2700' && LA100_0 <= '\uFFFF'))) { s = 70; }
                // A matched test returns at once. When s is still -1, for example on a negative
                // lookahead value, control falls through to the exception.
                if (s >= 0)
                    return s;
            }
            // The exception carries the rule description, decision 100 and the incoming state _s
            // rather than -1, so the report shows where prediction stopped.
            Antlr.Runtime.NoViableAltException nvae =
            new Antlr.Runtime.NoViableAltException(dfa.Description, 100, _s, input);
            // Lets the given DFA react before the throw. For DFA91 this hook is empty, so the DFA
            // passed in decides whether anything is reported here.
            dfa.Error(nvae);
            // Thrown on every path that finds no state, so callers never receive -1 from this
            // method.
            throw nvae;
        }
    }
}
