using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class ExpressionGroupQueryExpression : QueryExpression
	{
		/// <summary>
		/// The list must be non-empty: the segment spans from the first expression to the last.
		/// </summary>
		public ExpressionGroupQueryExpression(List<QueryExpression> listExpressions)
			: base(listExpressions[0].QuerySegment.Union(listExpressions[listExpressions.Count - 1].QuerySegment))
		{
			m_listExpressions = listExpressions;
		}

		public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
		{
			// collect all the trailing un-attributed text expressions in the group and treat them as a single contiguous string
			TermAttributes lastAttributes = null;
			var isFirst = true;
			// This walks backwards from the end and stops at the first non-text term or change of
			// attributes. The lambda mutates isFirst and lastAttributes, so it relies on being
			// enumerated once, in order.
			var lastTextExpressions = m_listExpressions.InReverse().Select(x =>
			{
				var termExpr = x as TermQueryExpression;
				if (termExpr == null || (!isFirst && termExpr.Attributes != lastAttributes))
				{
					return null;
				}

				isFirst = false;
				lastAttributes = termExpr.Attributes;

				if (x is TextTermQueryExpression)
					return x;
				// also include a tokenized "field term" if it only includes numeric characters
				else if (x is FieldTermQueryExpression && ((FieldTermQueryExpression) x).HasNumericTextTerm() &&
						 ((FieldTermQueryExpression) x).Attributes == null)
					return new TextTermQueryExpression(x.QuerySegment, null, true);
				else
					return null;
			}).TakeWhile(x => x != null).Reverse().ToList();

			// handle single "plain" text group at top level by just forwarding to the last expression because if it is not simple text
			// it can offer a more granular context
			if (lastTextExpressions.Count == 0)
			{
				return m_listExpressions.Last().GetCompleterContexts(settings);
			}

			var text = string.Join(" ", lastTextExpressions.Select(x => x.QuerySegment.ToString()).ToArray());
			var querySegment = lastTextExpressions.Select(x => x.QuerySegment)
				.Aggregate((left, right) => left.Union(right));
			// Extending to the following segment lets the completion replace text up to the
			// cursor.
			querySegment = querySegment.Union(querySegment.After());

			// if all the sub expressions are text terms, provide text completer
			return ListUtility.CreateReadOnlyCollection<CompleterContext>(
					new TextCompleterContext(text, querySegment));
		}

		public override QueryNode ConvertToQueryNode(QueryParserSettings settings)
		{
			var listRequired = new List<QueryNode>();
			var listProhibited = new List<QueryNode>();
			CreateQueryNodes(listRequired, listProhibited, settings);

			// if the required list has any AndQueryNodes, use their children instead since the extra grouping is unnecessary
			var required = listRequired.Where(node => !(node is AndQueryNode))
												.Concat(listRequired.Where(node => node is AndQueryNode)
															 .SelectMany(node => ((AndQueryNode) node).Children)).ToList();
			QueryNode queryNode = required.Count == 0 ? null : new AndQueryNode(required);

			// The required node is inserted first, ahead of the prohibited nodes. If only
			// prohibited nodes exist, they are discarded and null is returned.
			if (listProhibited.Count > 0 && required.Count != 0)
			{
				listProhibited.Insert(0, queryNode);
				queryNode = new NotAndQueryNode(listProhibited);
			}
			return queryNode;
		}

		/// <summary>
		/// Nested groups add their terms to the same two lists, so exclusions inside a group apply
		/// to the whole outer group.
		/// </summary>
		void CreateQueryNodes(ICollection<QueryNode> listRequired, ICollection<QueryNode> listProhibited, QueryParserSettings settings)
		{
			foreach (QueryExpression expr in m_listExpressions)
			{
				var groupExpr = expr as ExpressionGroupQueryExpression;
				if (groupExpr != null)
					groupExpr.CreateQueryNodes(listRequired, listProhibited, settings);
				else
				{
					var inc = (expr as TermQueryExpression)?.Include;
					// Only term expressions with Include == false are prohibited. Non-terms and a
					// null Include count as required.
					AddQueryNodeToList(inc == false ? listProhibited : listRequired, expr, settings);
				}
			}
		}

		private static void AddQueryNodeToList(ICollection<QueryNode> list, QueryExpression expr, QueryParserSettings settings)
		{
			QueryNode node = expr.ConvertToQueryNode(settings);
			if (node != null)
				list.Add(node);
		}

		internal List<QueryExpression> Expressions
		{
			get { return m_listExpressions; }
		}

		readonly List<QueryExpression> m_listExpressions;
	}
}
