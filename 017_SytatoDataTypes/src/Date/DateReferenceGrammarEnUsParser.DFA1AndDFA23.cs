namespace  Sytato.DataTypes.Date 
{
	using System;

	using Antlr.Runtime;

	using IToken		 = Antlr.Runtime.IToken;
	using CommonToken	 = Antlr.Runtime.CommonToken;
	using RecognitionException = Antlr.Runtime.RecognitionException;
	using MismatchedTokenException = Antlr.Runtime.MismatchedTokenException;
	using MismatchedSetException =Antlr.Runtime.MismatchedSetException;
	using NoViableAltException = Antlr.Runtime.NoViableAltException;


using System.CodeDom.Compiler;
#pragma warning disable 168, 219
#pragma warning disable 162

#pragma warning disable 168, 219
#pragma warning disable 162

[GeneratedCode("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase {
	private partial class DFA1 : DFA {
		private static readonly short[] DFA1_eot;

		private static readonly short[] DFA1_eof;

		private static readonly char[] DFA1_min;

		private static readonly char[] DFA1_max;

		private static readonly short[] DFA1_accept;

		private static readonly short[] DFA1_special;

		private static readonly short[][] DFA1_transition;

		public DFA1(BaseRecognizer recognizer) {
			this.recognizer = recognizer;
			this.decisionNumber = 1;
			this.eot = DFA1_eot;
			this.eof = DFA1_eof;
			this.min = DFA1_min;
			this.max = DFA1_max;
			this.accept = DFA1_accept;
			this.special = DFA1_special;
			this.transition = DFA1_transition;
		}

		public override string Description { get { return "30:1: date[DateReference contextParameter] returns [DateReferenceParseResult result] : (pointValue= date_point |pointValue= special_date_point |rangeValue= date_range |ordinalValue= ordinal );"; } }

		public override void Error(NoViableAltException nvae) {
		
		}
	}
	private partial class DFA23 : DFA {
		private static readonly string[] DFA23_transitionS;

		private static readonly short[] DFA23_eot;

		private static readonly short[] DFA23_eof;

		private static readonly char[] DFA23_min;

		private static readonly char[] DFA23_max;

		private static readonly short[] DFA23_accept;

		private static readonly short[] DFA23_special;

		private static readonly short[][] DFA23_transition;
	}

}
}
