/*
 * Holds the static tables for the DFA181 recognizer in the en-US date reference lexer. Packed
 * string constants are expanded once, when the type initializes, into the arrays that the ANTLR
 * runtime DFA base class walks to choose which lexer alternative to follow.
 */
namespace Sytato.DataTypes.Date
{
    using Antlr.Runtime;
    using System.Collections.Generic;
    using IList = System.Collections.IList;
    using ArrayList = System.Collections.ArrayList;
    using IDictionary = System.Collections.IDictionary;
    using Hashtable = System.Collections.Hashtable;
    
    internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
    {
        private partial class DFA181 : DFA
        {
            private const string DFA181_eotS =
                "";
            private const string DFA181_eofS =
                "\u07ee\uffff";
            private const string DFA181_minS =
                "";
            private const string DFA181_maxS =
                "";
            private const string DFA181_acceptS =
                "";
            private const string DFA181_specialS =
                "\x01\x00\u07ed\uffff}>";
            private static readonly string[] DFA181_transitionS = {
                    "",
                    "",
                    "",
                    ""
                    };
        
            /// <summary>
            /// UnpackEncodedString reads its input as pairs of a repeat count and a value and
            /// expands them into a short array.
            /// </summary>
            private static readonly short[] DFA181_eot = DFA.UnpackEncodedString(DFA181_eotS);
            private static readonly short[] DFA181_eof = DFA.UnpackEncodedString(DFA181_eofS);
            /// <summary>
            /// Minimum and maximum use the char variant because they hold the character bounds of
            /// each state's transitions.
            /// </summary>
            private static readonly char[] DFA181_min = DFA.UnpackEncodedStringToUnsignedChars(DFA181_minS);
            private static readonly char[] DFA181_max = DFA.UnpackEncodedStringToUnsignedChars(DFA181_maxS);
            private static readonly short[] DFA181_accept = DFA.UnpackEncodedString(DFA181_acceptS);
            private static readonly short[] DFA181_special = DFA.UnpackEncodedString(DFA181_specialS);
            /// <summary>
            /// Each state's row is unpacked separately, giving a jagged array indexed by state.
            /// </summary>
            private static readonly short[][] DFA181_transition = System.Array.ConvertAll(DFA181_transitionS, DFA.UnpackEncodedString);
        }
    }
}
