using Sytato.SearchEngine.PortableFacade;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	#region Class AndBooleanQueryExpression
	internal sealed class AndBooleanQueryExpression : BooleanQueryExpression
	{
		/// <summary>
		/// Nested AND operands are flattened into this node's list, so a AND b AND c becomes one
		/// node with three children.
		/// </summary>
		public AndBooleanQueryExpression(QueryExpression exprLeft, QueryExpression exprRight, bool hasImpliedEnd, bool isNot)
			: base(exprLeft, exprRight, hasImpliedEnd, isNot)
		{
			AddExpression<AndBooleanQueryExpression>(exprLeft);

			// If this is a not query add it without combining since the not combines with the previous expression.
			if (isNot)
				AddExpression(exprRight);
			else
				AddExpression<AndBooleanQueryExpression>(exprRight);
		}

		public override QueryNode ConvertToQueryNode(QueryParserSettings settings)
		{
			// Returns null when no child converts to a valid node.
			return CreateQueryNodeFromExpressions(nodes => IsNot ? (QueryNode)new NotAndQueryNode(nodes) : new AndQueryNode(nodes), settings);
		}
	}
	#endregion
}
