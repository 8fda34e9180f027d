/*
 * Joins two term expressions into one term whose query segment spans both. Conversion passes both
 * parts to CreateTermFromValidExpressions with a factory that wraps the terms in an
 * AndEqualsQueryTerm.
 */
using System.Linq;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class AndEqualsTermQueryExpression : TermQueryExpression
	{
		private readonly TermQueryExpression m_exprLeft;
		private readonly TermQueryExpression m_exprRight;

		public AndEqualsTermQueryExpression(TermQueryExpression exprLeft, TermQueryExpression exprRight, bool hasImpliedEnd)
			: base(exprLeft.QuerySegment.Union(exprRight.QuerySegment), null, hasImpliedEnd)
		{
			m_exprLeft = exprLeft;
			m_exprRight = exprRight;
		}

		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			return CreateTermFromValidExpressions(lTerms => (QueryTerm)new AndEqualsQueryTerm(lTerms), settings,
				m_exprLeft, m_exprRight);
		}

		/// <summary>
		/// Attributes are handed to both parts because conversion builds its term from the parts,
		/// not from this wrapper.
		/// </summary>
		protected override void OnAddAttributes(TermAttributes taNew)
		{
			m_exprLeft.AddAttributes(taNew);
			m_exprRight.AddAttributes(taNew);
		}
	}
}
