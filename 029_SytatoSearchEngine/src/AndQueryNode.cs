using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// N-ary and operator where every
	/// child node must be found in
	/// the same segment.
	/// </summary>
	public sealed class AndQueryNode : OperatorQueryNode
	{
		#region Construction
		/// <summary>
		/// Children are checked and stored by the base class.
		/// </summary>
		public AndQueryNode(IEnumerable<QueryNode> collNodes)
			: base(collNodes)
		{
		}
		#endregion

		/// <summary>
		/// Children are visited only when VisitEnter returns true; VisitLeave's result goes back to
		/// the parent.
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
