/*
 * Base for parsed boolean operators that keep a flat list of child expressions. Subclass
 * constructors fill the list through the AddExpression overloads. The generic overload splices in
 * the children of a child of the exact same type with the same IsNot, so a AND b AND c becomes one
 * list of three. Conversion maps the list to query nodes through a factory supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.SearchEngine.PortableFacade;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	#region Class BooleanQueryExpression
	internal abstract class BooleanQueryExpression : QueryExpression
	{
		private readonly List<QueryExpression> m_listExpressions;
		private readonly bool m_hasImpliedEnd;
		public bool IsNot { get; } 

		public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
		{
			// Completions come only from the last child, and only when the expression has an
			// implied end; otherwise the result is an empty collection.
			if (!m_hasImpliedEnd || m_listExpressions.Count == 0)
				return ListUtility.CreateReadOnlyCollection<CompleterContext>();

			return m_listExpressions.Last().GetCompleterContexts(settings);
		}

		protected BooleanQueryExpression(QueryExpression exprLeft, QueryExpression exprRight, bool hasImpliedEnd, bool isNot)
			: base(exprLeft.QuerySegment.Union(exprRight.QuerySegment))
		{
			m_listExpressions = new List<QueryExpression>();
			m_hasImpliedEnd = hasImpliedEnd;
			IsNot = isNot;
		}

		/// <summary>
		/// Adds an expression without combining it with any other expression.
		/// </summary>
		/// <param name="expr">The expression.</param>
		protected void AddExpression(QueryExpression expr)
		{
			m_listExpressions.Add(expr);
		}

		// This is what combines duplicate boolean operators in the parse tree.
		protected void AddExpression<TSameExpression>(QueryExpression expr)
		{
			if (expr.GetType() == typeof(TSameExpression) && IsNot == ((BooleanQueryExpression)expr).IsNot)
			{
				m_listExpressions.AddRange(((BooleanQueryExpression)expr).m_listExpressions);
			}
			else
			{
				m_listExpressions.Add(expr);
			}
		}

		protected QueryNode CreateQueryNodeFromExpressions(
			Func<IEnumerable<QueryNode>, QueryNode> fnCreateNode, QueryParserSettings settings)
		{
			var listValidNodes = ConvertToNodes(m_listExpressions, settings);
			// The result is null rather than an empty node when no child converts to a valid node.
			return listValidNodes.Count != 0 ? fnCreateNode(listValidNodes) : null;
		}
	}
	#endregion
}
