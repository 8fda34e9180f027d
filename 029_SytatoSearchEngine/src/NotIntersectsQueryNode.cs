using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// N-ary not-intersects connector where all
	/// child nodes must not be found in the
	/// same segment.
	/// </summary>
	public sealed class NotIntersectsQueryNode : OperatorQueryNode
	{
		#region Construction
		/// <summary>
		/// Children are checked and stored by the base class.
		/// </summary>
		public NotIntersectsQueryNode(IEnumerable<QueryNode> nodes)
			: base(nodes)
		{
		}
		#endregion

		/// <summary>
		/// VisitLeave always runs, even when VisitEnter skips the children, and its result decides
		/// whether siblings are visited.
		/// </summary>
		public override bool Accept(IQueryNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}

			if (visitor.VisitEnter(this))
			{
				AcceptForChildren(visitor);
			}
			return visitor.VisitLeave(this);
		}
	}
}
