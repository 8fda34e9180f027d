/*
 * Holds the lexer DFA's tables: packed string constants, and static readonly arrays that are set
 * once and shared by every DFA221 instance.
 */
namespace Sytato.DataTypes.Date {
    using Antlr.Runtime;
    
    
    internal partial class DateReferenceGrammarEsLexer : Sytato.DataTypes.Date.DateReferenceGrammarLexerBase {
        
        private partial class DFA221 : DFA {
            /// <summary>
            /// Each string constant is the packed ANTLR encoding of the array with the matching
            /// name below.
            /// </summary>
            private const string DFA221_eotS = "";
            
            private const string DFA221_eofS = "ࢵ\uffff";
            
            private const string DFA221_minS = "";
            
            private const string DFA221_maxS = "";
            
            private const string DFA221_acceptS = "";
            
            private const string DFA221_specialS = "\u0001\0ࢴ\uffff}>";
            
            private static readonly string[] DFA221_transitionS;
            
            private static readonly short[] DFA221_eot;
            
            private static readonly short[] DFA221_eof;
            
            /// <summary>
            /// Min and max give each state's lowest and highest input character.
            /// </summary>
            private static readonly char[] DFA221_min;
            
            private static readonly char[] DFA221_max;
            
            private static readonly short[] DFA221_accept;
            
            /// <summary>
            /// Special marks states whose next move ANTLR's DFA works out at run time rather than
            /// from the plain tables.
            /// </summary>
            private static readonly short[] DFA221_special;
            
            /// <summary>
            /// Each state has one row, indexed by the input character minus that state's minimum.
            /// </summary>
            private static readonly short[][] DFA221_transition;
        }
    }
}
