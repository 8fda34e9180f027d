/*
 * Holds the prediction tables for the German date-reference lexer, spread across partial class
 * files. Each nested DFA subclass keeps static encoded tables. The tables are unpacked once in a
 * static constructor and passed to the base DFA by the instance constructor. The base class then
 * walks them to choose among the alternatives of one lexer rule. Description returns that rule's
 * grammar text, and the Error overrides add no handling of their own.
 */
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using Stack 		= Antlr.Runtime.Collections.StackList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime;
using Stream		= System.IO.Stream ;
using TextReader	= System.IO.TextReader;
using StringReader  = System.IO.StringReader;

namespace Sytato.DataTypes.Date 
{
	internal partial class DateReferenceGrammarDeDeLexer : DateReferenceGrammarLexerBase {

		private partial class DFA93 : DFA
		{

			/// <summary>
			/// Returns the grammar text for this decision, which lists the literal words the rule
			/// matches; prediction itself does not use this text.
			/// </summary>
			public override string Description
			{
				get { return "776:1: NON_DATE_WORDS_AFTER_NUMBER_WITH_WHITESPACE : ( '\\u00A7' | 'II' | 'Ackerland' | 'Ackerflächen' | 'Aqhat' | 'Aqht' | 'Achtelmeile' | 'Bar' | 'Baruch' | \'billion\' | 'Bewohner' | 'Bevölkerung' | 'Band' | 'Chronik' | 'Chroniken' | 'Esr' | 'Esra' | 'Elle' | 'Ellen' | 'Einwohner' | 'Ezr' | 'Ezra' | 'Elul' | 'Fuß' | 'Gallone' | 'Gramm' | 'Hektar' | 'Hektare' | 'Henoch' | 'Herrschaften' | 'Herrschaft' | 'Joh' | 'Johannes' | 'Klem' | 'Klemens' | 'Kor' | 'Korinther' | 'kubisch' | 'Tag' | 'Tage' | 'Kilogramm' | 'kilo' | 'kg' | 'Könige' | 'Kap' | 'Kapitel' | 'Kilometer' | 'km' | 'Linien' | 'Linie' | 'Liter' | 'Litern' | 'Menschen' | 'Macc' | 'Maccabees' | \'Meilen\' | 'Millionen' | 'mm' | 'Millimeter' | 'Monate' | 'MSS' | \'mal\' | 'oz' | 'passim' | 'Pfund' | 'Prozent' | 'Prozentsatz' | 'Personen' | 'Pet' | 'Petrus' | 'QpHab' | 'qu' | 'Quirinius' | 'Quadrat' | 'quadratisch' | 'Regiert' | 'Sam' | 'Samuel' | 'Satan' | 'Schekel' | 'Seite' | 'Seiten' | 'Spalten' | 'sq' | 'stadia' | 'Stadion' | 'Strophen' | 'Talente' | 'Tammuz' | 'Th' | 'Thess' | 'Thessalonicher' | 'Tim' | 'Timotheus' | 'Tishri' | 'Unze' | 'unz' | 'Umfang' | 'vierkantig' | 'Volumen' | 'Verse' | 'versen' | 'Wörter' | 'Worte' | 'Yards' | 'zm' | 'Zentimeter' | 'Zeilen' );"; }
			}

			/// <summary>
			/// Does nothing, so a failed prediction in this decision adds no reporting here.
			/// </summary>
			public override void Error(NoViableAltException nvae)
			{
				

			}

		}
		private class DFA99 : DFA
		{
			/// <summary>
			/// Holds one encoded string per DFA state, and the array length sets the state count
			/// that the static constructor uses. A new state therefore needs a new entry here.
			/// </summary>
			private static readonly string[] DFA99_transitionS =
				{
				"",
				"",
				"",
				"",
				"",
				"",
				""
				};

			/// <summary>
			/// These tables are unpacked once per type and shared by reference among all DFA99
			/// instances, so none of them may be modified.
			/// </summary>
			private static readonly short[] DFA99_eot = DFA.UnpackEncodedString("");
			private static readonly short[] DFA99_eof = DFA.UnpackEncodedString("\u0007\uffff");
			private static readonly char[] DFA99_min = DFA.UnpackEncodedStringToUnsignedChars("");
			private static readonly char[] DFA99_max = DFA.UnpackEncodedStringToUnsignedChars("");
			private static readonly short[] DFA99_accept = DFA.UnpackEncodedString("");
			private static readonly short[] DFA99_special = DFA.UnpackEncodedString("\u0007\uffff}>");
			private static readonly short[][] DFA99_transition;

			/// <summary>
			/// Runs once before first use and turns each encoded row into its transition array.
			/// Every row string is empty, so each of the seven rows becomes an empty array.
			/// </summary>
			static DFA99() {
				int numStates = DFA99_transitionS.Length;
				DFA99_transition = new short[numStates][];
				for (int i=0; i < numStates; i++) 
				{
    					DFA99_transition[i] = DFA.UnpackEncodedString(DFA99_transitionS[i]);
    				}
			}
	
		    /// <summary>
		    /// Points the base DFA fields at the shared static tables and records 99 as the
		    /// decision number; recognizer is the lexer whose input the prediction reads.
		    /// </summary>
		    public DFA99(BaseRecognizer recognizer) 
		    {
		    	this.recognizer = recognizer;
		        this.decisionNumber = 99;
		        this.eot = DFA99_eot;
		        this.eof = DFA99_eof;
		        this.min = DFA99_min;
		        this.max = DFA99_max;
		        this.accept = DFA99_accept;
		        this.special = DFA99_special;
		        this.transition = DFA99_transition;
		    }
		    public override string Description 
		    {
				// Gives the grammar text of UNKNOWN_WORD, whose four alternatives differ in where
				// the German-specific letters may sit among runs of ASCII letters.
				get { return "803:1: UNKNOWN_WORD : ( ( \'a\' .. \'z\' | \'A\' .. \'Z\' )+ | GERMAN_SPECIFIC_UNICODE_LETTERS ( \'a\' .. \'z\' | \'A\' .. \'Z\' )+ | ( \'a\' .. \'z\' | \'A\' .. \'Z\' )+ GERMAN_SPECIFIC_UNICODE_LETTERS | ( \'a\' .. \'z\' | \'A\' .. \'Z\' )+ GERMAN_SPECIFIC_UNICODE_LETTERS ( \'a\' .. \'z\' | \'A\' .. \'Z\' )+ );"; }
			}

			public override void Error(NoViableAltException nvae)
			{
			}
		}

		private partial class DFA100 : DFA
		{
			/// <summary>
			/// These fields play the same roles as the DFA99 tables. Being static readonly, they
			/// can be assigned only by a static initializer or a static constructor.
			/// </summary>
			private static readonly string[] DFA100_transitionS;

			private static readonly short[] DFA100_eot;
			private static readonly short[] DFA100_eof;
			private static readonly char[] DFA100_min;
			private static readonly char[] DFA100_max;
			private static readonly short[] DFA100_accept;
			private static readonly short[] DFA100_special;
			private static readonly short[][] DFA100_transition;
		}

	}
}
