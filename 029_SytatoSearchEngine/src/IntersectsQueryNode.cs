/*
 * Operator query node whose visitor walk mirrors the other composite nodes: enter, children,
 * leave.
 */
using System;
using System.Collections.Generic;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  public sealed class IntersectsQueryNode : OperatorQueryNode
  {
    #region Construction

    public IntersectsQueryNode(IEnumerable<QueryNode> collNodes) : base(collNodes)
    {
    }

    #endregion Construction
    
    #region Methods

    public override bool Accept(IQueryNodeVisitor visitor)
    {
      if (visitor == null)
        throw new ArgumentNullException("visitor");

      // VisitEnter decides whether the children are visited; VisitLeave always runs and its result
      // is returned.
      if (visitor.VisitEnter(this))
        AcceptForChildren(visitor);

      return visitor.VisitLeave(this);
    }
    #endregion Methods
  }
}
