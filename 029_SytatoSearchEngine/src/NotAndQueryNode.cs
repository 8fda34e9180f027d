using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// N-ary and-not connector where all
	/// child nodes must not be found in the
	/// same segment.
	/// </summary>
	public sealed class NotAndQueryNode : OperatorQueryNode
	{
		#region Construction
		/// <summary>
		/// Children are checked and stored by the base class.
		/// </summary>
		public NotAndQueryNode(IEnumerable<QueryNode> collNodes)
			: base(collNodes)
		{
		}
		#endregion

		/// <summary>
		/// Children are visited only when VisitEnter returns true; VisitLeave's result tells the
		/// parent whether to keep visiting siblings.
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
