/*
 * Holds the lookup tables for two ANTLR prediction automata that the en-US date reference parser
 * uses to choose between grammar alternatives. The static constructor of DFA111 unpacks compact
 * encoded strings into static arrays once per type. Each DFA111 instance constructor then points
 * the base DFA fields at those shared arrays and sets its decision number. DFA114 declares its
 * static readonly table fields here.
 */
namespace Sytato.DataTypes.Date
{
	using Antlr.Runtime;
	using IList 		= System.Collections.IList;
	using ArrayList 	= System.Collections.ArrayList;

	using IDictionary	= System.Collections.IDictionary;
	using Dictionary	= System.Collections.Generic.Dictionary<object, object>;

	
	internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
	{
		private partial class DFA111 : DFA
		{
			static DFA111() 
			{
				// Each string encodes one state's outgoing transitions, so the array length sets
				// the number of states that the loop below unpacks.
				DFA111_transitionS = new string[] {
					"",
					"",
					"",
					"",
					"",
					"\u0001/",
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
					"\u0001-",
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
				DFA111_eot = DFA.UnpackEncodedString("U\uffff");
				DFA111_eof = DFA.UnpackEncodedString("");
				DFA111_min = DFA.UnpackEncodedStringToUnsignedChars("");
				DFA111_max = DFA.UnpackEncodedStringToUnsignedChars("");
				DFA111_accept = DFA.UnpackEncodedString("");
				DFA111_special = DFA.UnpackEncodedString("U\uffff}>");
				// Deriving the row count from the encoded strings keeps the unpacked transition
				// table row-aligned with them.
				int numStates = DFA111_transitionS.Length;
				DFA111_transition = new short[numStates][];
				for ( int i = 0; i < numStates; i++ ) 
				{
					DFA111_transition[i] = DFA.UnpackEncodedString(DFA111_transitionS[i]);
				}
			}

			public DFA111( BaseRecognizer recognizer )
			{
				this.recognizer = recognizer;
				// The decision number tells the ANTLR runtime which grammar decision this
				// automaton predicts, and it appears in error reports.
				this.decisionNumber = 111;
				this.eot = DFA111_eot;
				this.eof = DFA111_eof;
				this.min = DFA111_min;
				this.max = DFA111_max;
				this.accept = DFA111_accept;
				this.special = DFA111_special;
				// These assign array references, so all instances share one set of tables, and
				// changing an element affects every parser.
				this.transition = DFA111_transition;
			}

			public override string Description
			{
				// The ANTLR runtime uses this text when describing a failed prediction; it lists
				// the alternatives of the year rule that this automaton chooses between.
				get { return "424:1: year returns [DatePeriodPointParseResult result] : (value= number | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S WS decade | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S WS century | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S | ( THE WS )? value= ordinal ( DASH | WS | DASH WS ) century | ( THE WS )? value= ordinal WS millennium );"; }
			}

			public override void Error(NoViableAltException nvae) {
			}
		}

		private partial class DFA114 : DFA
		{
			/// <summary>
			/// Because these fields are static readonly, they can only be assigned in a static
			/// constructor or field initializer of DFA114.
			/// </summary>
			private static readonly string[] DFA114_transitionS;
			private static readonly short[] DFA114_eot;
			private static readonly short[] DFA114_eof;
			private static readonly char[] DFA114_min;
			private static readonly char[] DFA114_max;
			private static readonly short[] DFA114_accept;
			private static readonly short[] DFA114_special;
			private static readonly short[][] DFA114_transition;
		}

	}
}
