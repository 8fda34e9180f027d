using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Represents a Within query; a composite node whose results are
	/// combined from its child QueryNodes
	/// </summary>
	public sealed class WithinQueryNode : OperatorQueryNode
	{
		/// <summary>Creates a new instance</summary>
		public WithinQueryNode(IEnumerable<QueryNode> collNodes) : base(collNodes)
		{
		}

		/// <summary>Visits the node and all of its children if the visitor requests</summary>
		public override bool Accept(IQueryNodeVisitor visitor)
		{
			if (visitor == null) throw new ArgumentNullException(nameof(visitor));

			// Children are visited only when VisitEnter agrees, but VisitLeave is always called
			// and its result is returned.
			if (visitor.VisitEnter(this))
				AcceptForChildren(visitor);

			return visitor.VisitLeave(this);
		}
	}
}
