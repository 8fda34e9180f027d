namespace Sytato.SearchEngine.Parser
{
    /// <summary>
    /// A boolean query expression matching one expression within another.
    /// </summary>
    internal sealed class WithinBooleanQueryExpression : BooleanQueryExpression
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="exprLeft">The left expression.</param>
        /// <param name="exprRight">The right expression.</param>
        /// <param name="hasImpliedEnd">Whether the expression has an implied end.</param>
        /// <param name="isNot">Whether the expression is negated.</param>
        public WithinBooleanQueryExpression(QueryExpression exprLeft, QueryExpression exprRight, bool hasImpliedEnd, bool isNot)
            : base(exprLeft, exprRight, hasImpliedEnd, isNot)
        {
            // Left is added before right. The order of the nodes handed to the within node follows
            // this order.
            AddExpression(exprLeft);
            AddExpression(exprRight);
        }

        /// <summary>
        /// Converts the expression to a query node.
        /// </summary>
        /// <param name="settings">The parser settings.</param>
        /// <returns>The query node.</returns>
        public override QueryNode ConvertToQueryNode(QueryParserSettings settings)
        {
            return CreateQueryNodeFromExpressions(nodes =>
            {
                // IsNot only chooses the node type; the child nodes are built the same way in both
                // cases.
                if (!IsNot)
                    return new WithinQueryNode(nodes);
                return new NotWithinQueryNode(nodes);
            }, settings);
        }
    }
}
