using System;
using System.Globalization;

using Antlr.Runtime;
using Antlr.Runtime.Misc;
using IList 	= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;

using Antlr.Runtime.Tree;



namespace Sytato.DataTypes.Date
{
	using System.Collections.Generic;
	using System.CodeDom.Compiler;
	using System.Runtime.CompilerServices;

	[GeneratedCode("ANTLR", "3.5.0.2")]
	[CLSCompliant(false)]
	internal partial class DateReferenceGrammarDeDeParser : DateReferenceGrammarParserBase
	{
		private DFA1 dfa1;
		private DFA14 dfa14;
		private DFA40 dfa40;
		private DFA41 dfa41;

		public DateReferenceGrammarDeDeParser(ITokenStream input)
			: this(input, new RecognizerSharedState())
		{
		}

		protected readonly ListStack<date_scope> date_stack = new ListStack<date_scope>();

		public DateReferenceGrammarDeDeParser( ITokenStream input, RecognizerSharedState state )
			: base(input, state) {
		}

		public override String[] TokenNames { get { return DateReferenceGrammarDeDeParser.tokenNames; } }

		public override DateReferenceParseResult ParseDate( DateReference context) {
			DateReferenceParseResult parseResult = date( context);
			if (this.IsFailure) {
				return null;
			}
			return parseResult;
		}

		#region Modifications
		System.Globalization.CultureInfo culture;

		internal CultureInfo CultureInfo {
			set {
				this.culture = value;
			}
		}

		public static int ParseNumber(string text) {
			var numberParser = new global::DateReferenceGrammarDeDeNumberStringParser(
				new CommonTokenStream(new global::DateReferenceGrammarDeDeNumberStringLexer(new ANTLRStringStream(text))));
			try {
				return numberParser.Parse();
			}
			catch (RecognitionException ) {
				return 0;
			}
		}
		#endregion

		[GrammarRule("date")]
		private DateReferenceParseResult date( DateReference contextParameter)
		{   	
			date_stack.Push(new date_scope(this));
			DateReferenceParseResult parseResult = null;
		
			date_stack.Peek().context = contextParameter;

			try 
			{
			    int alt1 = 4;
				try { alt1 = this.dfa1.Predict(input); }
				catch (NoViableAltException) { throw; } finally {}
				switch (alt1) 
			    {
			    	case 1 :
			    	    {
			    	    	PushFollow(Follow._date_point_in_date117);
			    	    	DatePeriodPointParseResult result = date_point();
			    	    	PopFollow();

			    	    	DateReference dr = date_stack.Peek().context;
			    	    	int score = date_stack.Peek().score ?? 80;
			    	    	parseResult = DateReferenceParserUtility.GetParseResultFromPoint(result, dr, score, date_stack.Peek().failDetect);
			    	    }
			    	    break;
			    	case 2 :
			    	    {
			    	    	PushFollow(Follow._special_date_point_in_date130);
			    	    	DatePeriodPointParseResult result = special_date_point();
			    	    	PopFollow();
			    	    	DateReference dr = date_stack.Peek().context;
			    	    	int score = date_stack.Peek().score ?? 80;
			    	    	parseResult = DateReferenceParserUtility.GetParseResultFromPoint(result, dr, score, date_stack.Peek().failDetect);
			    	    }
			    	    break;
			    	case 3 :
			    	    {
			    	    	PushFollow(Follow._date_range_in_date143);
			    	    	DatePeriodRange result = date_range();
			    	    	PopFollow();
			    	    	DateReference dr = date_stack.Peek().context;
			    	    	int score = date_stack.Peek().score ?? 80;
			    	    	parseResult = DateReferenceParserUtility.GetParseResultFromRange(result, dr, score, date_stack.Peek().failDetect);
			    	    }
			    	    break;
			    	case 4 :
			    	    {
			    	    	PushFollow(Follow._ordinal_in_date156);
			    	    	long ord = ordinal();
			    	    	PopFollow();
			    	    	parseResult = DateReferenceParserUtility.GetParseResultForOrdinalWithContext(ord, date_stack.Peek().context, 60);
			    	    }
			    	    break;
				}
			}
			catch (RecognitionException re) 
			{
				ReportError(re);
				Recover(input,re);
			}
			finally 
			{
				date_stack.Pop();
			}
			return parseResult;
		}
	}
}
