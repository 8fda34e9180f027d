/*
 * Holds the packed prediction tables for two lookahead decisions of the US English date-reference
 * parser and turns them into the arrays that the ANTLR DFA base class walks when it predicts. For
 * DFA111, static fields unpack the encoded strings once per type, and the static constructor
 * unpacks one transition row per state. Each instance constructor then points the base class
 * fields at those shared arrays. DFA111 predicts which alternative of the year rule applies, while
 * DFA114 declares the same set of table fields for another decision.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using System.CodeDom.Compiler;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;



namespace  Sytato.DataTypes.Date 
{
	using IStreamIterator = Antlr.Runtime.ITokenStream;

internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
	#region DFA


	private partial class DFA111 : DFA
	{
		private const string DFA111_eotS =
			"U\uffff";
		private const string DFA111_eofS =
			"";
		private const string DFA111_minS =
			"";
		private const string DFA111_maxS =
			"";
		private const string DFA111_acceptS =
			"";
		private const string DFA111_specialS =
			"U\uffff}>";
		/// <summary>
		/// Each entry is the encoded transition row of one state. Most rows are empty, and only two
		/// of them hold entries.
		/// </summary>
		private static readonly string[] DFA111_transitionS =
			{
				"",
				"",
				"",
				"",
				"",
				"\x1"+"/",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"\x1"+"-",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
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
		/// Each string is unpacked once, when the type initializes. UnpackEncodedString reads
		/// count/value pairs, so an empty string yields an empty array.
		/// </summary>
		private static readonly short[] DFA111_eot = DFA.UnpackEncodedString(DFA111_eotS);
		private static readonly short[] DFA111_eof = DFA.UnpackEncodedString(DFA111_eofS);
		private static readonly char[] DFA111_min = DFA.UnpackEncodedStringToUnsignedChars(DFA111_minS);
		private static readonly char[] DFA111_max = DFA.UnpackEncodedStringToUnsignedChars(DFA111_maxS);
		private static readonly short[] DFA111_accept = DFA.UnpackEncodedString(DFA111_acceptS);
		private static readonly short[] DFA111_special = DFA.UnpackEncodedString(DFA111_specialS);
		private static readonly short[][] DFA111_transition;

		static DFA111()
		{
			// The row count defines the number of states, so the jagged array lines up index for
			// index with the encoded rows.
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
			// The decision number ties this DFA to one decision of the parser. The assignments
			// below hand the same static arrays to every instance rather than copying them.
			this.decisionNumber = 111;
			this.eot = DFA111_eot;
			this.eof = DFA111_eof;
			this.min = DFA111_min;
			this.max = DFA111_max;
			this.accept = DFA111_accept;
			this.special = DFA111_special;
			this.transition = DFA111_transition;

		}

		public override string Description
		{
			// Gives the text of the year rule, whose six alternatives this DFA chooses between.
			get { return "424:1: year returns [DatePeriodPointParseResult result] : (value= number | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S WS decade | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S WS century | ( THE WS )? value= number ( APOSTROPHE )? LETTER_S | ( THE WS )? value= ordinal ( DASH | WS | DASH WS ) century | ( THE WS )? value= ordinal WS millennium );"; }
		}

		public override void Error(NoViableAltException nvae)
		{

		}
	}


	private partial class DFA114 : DFA
	{
		/// <summary>
		/// These use the same table layout as DFA111, applied to a separate decision of the parser.
		/// </summary>
		private const string DFA114_eotS =
			"ȏ\uffff";
		private const string DFA114_eofS =
			"";
		private const string DFA114_minS =
			"";
		private const string DFA114_maxS =
			"";
		private const string DFA114_acceptS =
			"";
		private const string DFA114_specialS =
			"ȏ\uffff}>";
		private static readonly string[] DFA114_transitionS;

		private static readonly short[] DFA114_eot;
		private static readonly short[] DFA114_eof;
		private static readonly char[] DFA114_min;
		private static readonly char[] DFA114_max;
		private static readonly short[] DFA114_accept;
		private static readonly short[] DFA114_special;
		private static readonly short[][] DFA114_transition;
	}
	#endregion DFA

}
}
