using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Represents the AND NOT logical query operator.
	/// The first node contains terms that must be present at the given location.
	/// The terms in the following nodes must not be present.
	/// </summary>

	public sealed class AndNotQueryNode : OperatorQueryNode
	{
		public AndNotQueryNode(IEnumerable<QueryNode> collNodes)
			: base(collNodes)
		{
		}

		/// <summary>
		/// The children are visited only when VisitEnter allows it, but VisitLeave is always
		/// called, and its result is returned.
		/// </summary>
		public override bool Accept(IQueryNodeVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException("visitor");
			}
			// The visitors know this operator as NotAndQueryNode (the first child and none of the others).
			return new NotAndQueryNode(Children).Accept(visitor);
		}
	}
}
