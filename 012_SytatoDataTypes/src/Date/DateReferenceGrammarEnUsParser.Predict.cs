using System;
using System.Collections.Generic;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// The decisions of the en-US date parser whose generated tables were lost: DFA1 chooses among the 4 forms of
	/// date, DFA23 among the 14 of date_range, DFA57 among the 29 of basic_date_point and DFA101 among the 15 of
	/// qualified_year, each by parsing the forms in turn (PredictBySpeculation).
	/// </summary>
	internal partial class DateReferenceGrammarEnUsParser
	{
		private partial class DFA1
		{
			public DFA1(BaseRecognizer recognizer)
			{
				this.recognizer = recognizer;
				this.decisionNumber = 1;
			}

			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 4, () => parser.date(parser.date_stack.Peek().context));
			}
		}

		private partial class DFA23
		{
			private static readonly short[] DFA23_eot;
			private static readonly short[] DFA23_eof;
			private static readonly char[] DFA23_min;
			private static readonly char[] DFA23_max;
			private static readonly short[] DFA23_accept;
			private static readonly short[] DFA23_special;
			private static readonly short[][] DFA23_transition;

			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 14, () => parser.date_range());
			}
		}

		private sealed class DFA57 : DFA
		{
			public DFA57(BaseRecognizer recognizer)
			{
				this.recognizer = recognizer;
				this.decisionNumber = 57;
			}

			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 29, () => parser.basic_date_point());
			}
		}

		private sealed class DFA101 : DFA
		{
			public DFA101(BaseRecognizer recognizer)
			{
				this.recognizer = recognizer;
				this.decisionNumber = 101;
			}

			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 15, () => parser.qualified_year());
			}
		}

		/// <summary>
		/// Runs the decision's rule once per alternative, the rule's own call to Predict answering with the
		/// alternative being tried; calls nested inside that alternative predict afresh.
		/// </summary>
		private int PredictSpeculatively(int decisionNumber, int alternativeCount, Action parseRule)
		{
			int nForced;
			if (m_forcedAlternatives.TryGetValue(decisionNumber, out nForced))
			{
				m_forcedAlternatives.Remove(decisionNumber);
				return nForced;
			}

			return PredictBySpeculation(alternativeCount, decisionNumber, nAlternative =>
			{
				m_forcedAlternatives[decisionNumber] = nAlternative;
				try
				{
					parseRule();
				}
				finally
				{
					m_forcedAlternatives.Remove(decisionNumber);
				}
			});
		}

		private readonly Dictionary<int, int> m_forcedAlternatives = new Dictionary<int, int>();
	}
}
