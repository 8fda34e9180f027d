/*
 * Base for query operator nodes that own an ordered, non-empty list of non-null children. The list
 * is copied at construction and never changed afterwards. Subclasses use AcceptForChildren to pass
 * a visitor down in order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.SearchEngine
{
	public abstract class OperatorQueryNode : QueryNode
	{
		#region Construction
		protected OperatorQueryNode(IEnumerable<QueryNode> seqNodes)
		{
			if (seqNodes == null)
			{
				throw new ArgumentNullException("seqNodes");
			}

			if (!seqNodes.Any())
			{
				throw new ArgumentException("seqNodes must not be empty", "seqNodes");
			}

			if (seqNodes.Any(n => n == null))
			{
				throw new ArgumentException("All nodes must be non-null.", "seqNodes");
			}

			this.m_listNodes = new List<QueryNode>(seqNodes);
		}
		#endregion

		public QueryNode GetChild(int nChild)
		{
			if (nChild < 0 || nChild >= this.m_listNodes.Count)
			{
				throw new ArgumentOutOfRangeException("nChild", "Outside bounds of collection.");
			}
			return this.m_listNodes[nChild];
		}

		public int ChildCount
		{
			get { return this.m_listNodes.Count; }
		}

		internal ReadOnlyCollection<QueryNode> Children
		{
			// Returns a read-only wrapper over the internal list, not a copy.
			get { return this.m_listNodes.AsReadOnly(); }
		}

		/// <summary>
		/// Visits children in list order and stops at the first child whose Accept returns false,
		/// so any later siblings are skipped.
		/// </summary>
		protected void AcceptForChildren(IQueryNodeVisitor visitor)
		{
			foreach (var childNode in this.m_listNodes)
			{
				if (!childNode.Accept(visitor))
				{
					break;
				}
			}
		}
		#region Member Variables
		private readonly List<QueryNode> m_listNodes;
		#endregion
	}
}
