using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// The two decisions of the en-US date parser whose generated tables were lost: DFA57 chooses among the 29 forms
	/// of basic_date_point and DFA101 among the 15 forms of qualified_year, by parsing each form in turn.
	/// </summary>
	internal partial class DateReferenceGrammarEnUsParser
	{
		private sealed class DFA57 : SpeculativeDFA
		{
			public DFA57(DateReferenceGrammarEnUsParser parser)
				: base(parser, 57, 29, () => parser.basic_date_point())
			{
			}
		}

		private sealed class DFA101 : SpeculativeDFA
		{
			public DFA101(DateReferenceGrammarEnUsParser parser)
				: base(parser, 101, 15, () => parser.qualified_year())
			{
			}
		}

		/// <summary>
		/// Runs the decision's rule once per alternative, the rule's own call to Predict answering with the
		/// alternative being tried; calls nested inside that alternative predict afresh.
		/// </summary>
		private abstract class SpeculativeDFA : DFA
		{
			protected SpeculativeDFA(DateReferenceGrammarEnUsParser parser, int decisionNumber, int alternativeCount, System.Action parseRule)
			{
				this.recognizer = parser;
				this.decisionNumber = decisionNumber;
				m_parser = parser;
				m_alternativeCount = alternativeCount;
				m_parseRule = parseRule;
			}

			public override int Predict(IIntStream input)
			{
				if (m_forcedAlternative != 0)
				{
					int nAlternative = m_forcedAlternative;
					m_forcedAlternative = 0;
					return nAlternative;
				}

				return m_parser.PredictBySpeculation(m_alternativeCount, decisionNumber, nAlternative =>
				{
					m_forcedAlternative = nAlternative;
					try
					{
						m_parseRule();
					}
					finally
					{
						m_forcedAlternative = 0;
					}
				});
			}

			private readonly DateReferenceGrammarEnUsParser m_parser;
			private readonly int m_alternativeCount;
			private readonly System.Action m_parseRule;
			private int m_forcedAlternative;
		}
	}
}
