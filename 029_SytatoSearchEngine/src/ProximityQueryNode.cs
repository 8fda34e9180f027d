/*
 * Represents a proximity query over a sequence of child nodes. It carries a direction and one
 * optional distance for each adjacent pair of children, checks them at construction and exposes
 * them read-only. Visitors walk the node through enter and leave callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    public sealed class ProximityQueryNode : OperatorQueryNode
    {
        public ProximityQueryNode(ProximityDirection direction, ICollection<ProximityDistance?> distances, IEnumerable<QueryNode> seqNodes)
            : base(seqNodes)
        {
            // Direction is a flag set, and at least one of Before or After must be set; a value
            // with neither throws.
            if ((direction & ProximityDirection.Before) == 0 && (direction & ProximityDirection.After) == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(direction));
            }

            if (distances == null)
            {
                throw new ArgumentNullException(nameof(distances));
            }

            // ChildCount comes from the base after it has taken seqNodes. For example, three
            // children need exactly two distances, and a null entry is allowed.
            if (distances.Count != ChildCount - 1)
            {
                throw new ArgumentException($"{nameof(distances)} must contain one fewer item than {nameof(seqNodes)}", nameof(distances));
            }

            m_direction = direction;
            // Copies the distances into a new list, so later changes to the caller's collection do
            // not reach this node.
            m_distances = distances.ToList().AsReadOnly();
        }

        public override bool Accept(IQueryNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            // Children are visited only when VisitEnter returns true, but VisitLeave always runs
            // and its result is returned.
            if (visitor.VisitEnter(this))
            {
                AcceptForChildren(visitor);
            }

            return visitor.VisitLeave(this);
        }

        public ProximityDirection Direction => m_direction;

        public ReadOnlyCollection<ProximityDistance?> Distances => m_distances;

        private readonly ProximityDirection m_direction;
        private readonly ReadOnlyCollection<ProximityDistance?> m_distances;
    }
}
