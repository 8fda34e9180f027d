using System;
using System.Collections.Generic;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// The decisions of the en-US date parser, whose generated tables were lost (the DFA classes hold empty or
	/// partial tables): DFA1 chooses among the 4 forms of date, DFA23 among the 14 of date_range, DFA57 among the 29
	/// of basic_date_point, DFA101 among the 15 of qualified_year, DFA111, DFA114 and DFA118 among the forms of
	/// year, special_qualified_year and special_year, DFA124 and DFA126 among those of the cardinals; each by
	/// parsing the forms in turn (PredictBySpeculation).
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

		private partial class DFA111
		{
			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 6, () => parser.year());
			}
		}

		private partial class DFA114
		{
			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 4, () => parser.special_qualified_year());
			}
		}

		private partial class DFA118
		{
			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 4, () => parser.special_year());
			}
		}

		private partial class DFA124
		{
			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 2, () => parser.four_or_less_digit_cardinal());
			}
		}

		private partial class DFA126
		{
			public override int Predict(IIntStream input)
			{
				var parser = (DateReferenceGrammarEnUsParser) recognizer;
				return parser.PredictSpeculatively(decisionNumber, 4, () => parser.four_digit_cardinal());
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

			// A trial's actions may mark the enclosing date scope (score, BC seen, failDetect); the marks of
			// forms that are not chosen are undone.
			date_scope scope = date_stack.Count == 0 ? null : date_stack.Peek();
			int? nScore = scope == null ? null : scope.score;
			bool isYearQualified = scope != null && scope.isYearQualified;
			bool failDetect = scope != null && scope.failDetect;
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
					if (scope != null)
					{
						scope.score = nScore;
						scope.isYearQualified = isYearQualified;
						scope.failDetect = failDetect;
					}
				}
			});
		}

		private readonly Dictionary<int, int> m_forcedAlternatives = new Dictionary<int, int>();
	}
}
