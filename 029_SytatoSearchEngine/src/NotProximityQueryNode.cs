/*
 * Defines a negated proximity operator node holding a direction and one optional distance per gap
 * between adjacent children. Accept lets a visitor enter the node, walk its children, then leave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// N-ary not-near connector where all
	/// child nodes must not be found together
	/// in any of the listed proximity.
	/// </summary>
	public sealed class NotProximityQueryNode : OperatorQueryNode
	{
		#region Construction
		public NotProximityQueryNode(
			ProximityDirection direction,
			ICollection<ProximityDistance?> distances,
			IEnumerable<QueryNode> nodes)
			: base(nodes)
		{
			// The direction must carry the Before or After flag, or both; a value with neither
			// throws.
			if ((direction & ProximityDirection.Before) == 0 &&
				(direction & ProximityDirection.After) == 0)
			{
				throw new ArgumentOutOfRangeException("direction");
			}

			if (distances == null)
			{
				throw new ArgumentNullException("distances");
			}

			// The base constructor has already checked and stored the children. For example, three
			// children need exactly two distances, and null entries are allowed.
			if (distances.Count != this.ChildCount - 1)
			{
				throw new ArgumentException("distances must contain one fewer item than nodes", "distances");
			}

			this.Direction = direction;
			// Snapshot copy, so later edits to the caller's collection do not change this node.
			this.Distances = distances.ToList().AsReadOnly();
		}
		#endregion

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

		public ProximityDirection Direction { get; }

		public System.Collections.ObjectModel.ReadOnlyCollection<ProximityDistance?> Distances { get; }
	}
}
