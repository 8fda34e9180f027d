/*
 * Rebuilds an immutable query tree bottom-up, letting a subclass replace any node or term while
 * every untouched subtree keeps its original object. Transform hands a private Visitor to the
 * root's Accept. The visitor keeps a stack of State frames: it pushes one on each VisitEnter and
 * pops it on the matching VisitLeave, where the protected Transform* callback gets the original,
 * the transformed children gathered in that frame, and the ancestors still on the stack. Each
 * callback result is appended to the parent frame, so the root frame ends up holding the new tree.
 * Term trees inside a TermQueryNode use the same stack but collect into ChildTerms instead of
 * ChildNodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /* Uses the visitor pattern to transform an immutable query tree of query nodes
     * and query terms.
     * 
     * NOTE: The caller must examine the resulting nodes to determine whether the
     *       transformation is necessary or desired.  If no modifications were introduced
     *       by the transform callbacks, the transform may return the original node.
     * NOTE: The default implementation returns all nodes without transforming them.
     */
    public abstract class QueryTreeTransformerBase
    {
        /// <summary>
        /// A fresh Visitor is built on every call, so the transformer holds no walk state between
        /// calls. The result is read from the root frame only after Accept has walked the whole
        /// tree, and it is null if nothing was added to that frame.
        /// </summary>
        public QueryNode Transform(QueryNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            Visitor visitor = new Visitor(this);
            node.Accept(visitor);
            return visitor.Result;
        }

        /// <summary>
        /// Every operator callback gets its children already transformed, in child order, and its
        /// ancestors nearest first, not including nodeOriginal itself. An override may return any
        /// node but null, because the visitor verifies the result is non-null before adding it to
        /// the parent's children. The default hands TransformOperator a factory that runs only when
        /// some child changed.
        /// </summary>
        protected virtual QueryNode TransformAndNode(AndQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new AndQueryNode(l));
        }

        protected virtual QueryNode TransformNotAndNode(NotAndQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new NotAndQueryNode(l));
        }

        protected virtual QueryNode TransformIntersectsNode(IntersectsQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new IntersectsQueryNode(l));
        }

        protected virtual QueryNode TransformNotIntersectsNode(NotIntersectsQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new NotIntersectsQueryNode(l));
        }

        protected virtual QueryNode TransformOrNode(OrQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new OrQueryNode(l));
        }

        /// <summary>
        /// Only the children are replaced; Direction and Distances are carried over from
        /// nodeOriginal, so a rebuilt proximity node keeps its distance settings.
        /// </summary>
        protected virtual QueryNode TransformProximityNode(ProximityQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new ProximityQueryNode(nodeOriginal.Direction, nodeOriginal.Distances, l));
        }

        /// <summary>
        /// As with ProximityQueryNode, the rebuilt node reuses the original Direction and Distances
        /// around the new children.
        /// </summary>
        protected virtual QueryNode TransformNotProximityNode(NotProximityQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new NotProximityQueryNode(nodeOriginal.Direction, nodeOriginal.Distances, l));
        }

        /// <summary>
        /// termTransformed is whatever the walk of nodeOriginal.Term produced. For example, if
        /// every term callback returns its input, each parent term returns its original too, the ==
        /// test holds and nodeOriginal comes back unchanged. Any other term object yields a new
        /// TermQueryNode with the same TermId.
        /// </summary>
        protected virtual QueryNode TransformTermNode(TermQueryNode nodeOriginal, QueryTerm termTransformed,
            IEnumerable<QueryNode> seqAncestors)
        {
            if (nodeOriginal.Term == termTransformed)
            {
                return nodeOriginal;
            }
            return new TermQueryNode(termTransformed, nodeOriginal.TermId, false);
        }

        protected virtual QueryNode TransformWithinNode(WithinQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new WithinQueryNode(l));
        }

        protected virtual QueryNode TransformNotWithinNode(NotWithinQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
        {
            return TransformOperator(nodeOriginal, listTransformedChildren,
                l => new NotWithinQueryNode(l));
        }

        /// <summary>
        /// No frame is pushed for a custom node and its contents are not walked, so the default can
        /// only return it as it is; seqAncestors holds the enclosing operator nodes.
        /// </summary>
        protected virtual QueryNode TransformCustomNode(CustomQueryNode nodeOriginal,
            IEnumerable<QueryNode> seqAncestors)
        {
            return nodeOriginal;
        }

        /// <summary>
        /// Term callbacks get ancestors drawn only from terms in the same term tree, nearest first.
        /// The enclosing TermQueryNode and its operator nodes are left out because their frames
        /// have no CurrentTerm. A rebuilt multi, and, intersects or phrase term gets the original
        /// query text and its print flag copied onto it.
        /// </summary>
        protected virtual QueryTerm TransformMultiTerm(MultiQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => CopyOriginalQueryText(new MultiQueryTerm(l), termOriginal));
        }

        protected virtual QueryTerm TransformAndTerm(AndQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => CopyOriginalQueryText(new AndQueryTerm(l), termOriginal));
        }

        protected virtual QueryTerm TransformIntersectsTerm(IntersectsQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => CopyOriginalQueryText(new IntersectsQueryTerm(l), termOriginal));
        }

        /// <summary>
        /// Besides the query text, the original Origin is passed to the new PhraseQueryTerm so that
        /// only its children differ.
        /// </summary>
        protected virtual QueryTerm TransformPhraseTerm(PhraseQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => CopyOriginalQueryText(new PhraseQueryTerm(termOriginal.Origin, l), termOriginal));
        }

        /// <summary>
        /// Unlike the four parent terms above, AndEquals and NotEquals terms are rebuilt without
        /// copying the original query text.
        /// </summary>
        protected virtual QueryTerm TransformAndEqualsTerm(AndEqualsQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => new AndEqualsQueryTerm(l));
        }

        protected virtual QueryTerm TransformNotEqualsTerm(NotEqualsQueryTerm termOriginal,
            IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
        {
            return TransformParentTerm(termOriginal, listTransformedChildren,
                l => new NotEqualsQueryTerm(l));
        }

        /// <summary>
        /// The leaf term defaults return their input. An override that returns a different object
        /// makes each parent term up to the TermQueryNode rebuild, because each parent compares its
        /// children by index.
        /// </summary>
        protected virtual QueryTerm TransformTextTerm(TextQueryTerm termOriginal,
            IEnumerable<QueryTerm> seqAncestors)
        {
            return termOriginal;
        }

        protected virtual QueryTerm TransformDataTypeReferenceTerm(DataTypeReferenceQueryTerm termOriginal,
            IEnumerable<QueryTerm> seqAncestors)
        {
            return termOriginal;
        }

        protected virtual QueryTerm TransformDataTypeReferencePatternTerm(DataTypeReferencePatternQueryTerm termOriginal,
            IEnumerable<QueryTerm> seqAncestors)
        {
            return termOriginal;
        }

        protected virtual QueryTerm TransformCustomTerm(CustomQueryTerm termOriginal,
            IEnumerable<QueryTerm> seqAncestors)
        {
            return termOriginal;
        }

        protected virtual QueryTerm TransformExtensionTerm(ExtensionQueryTerm termOriginal,
            IEnumerable<QueryTerm> seqAncestors)
        {
            return termOriginal;
        }

        #region helpers

        /// <summary>
        /// Example: original children [x, y] with transformed [x, y2]. Index 1 differs, so fnCreate
        /// builds a new operator over [x, y2]. With [x, y] the original is returned, so an
        /// unchanged subtree keeps its identity, and its parent's comparison also finds no change.
        /// </summary>
        private static QueryNode TransformOperator(OperatorQueryNode nodeOriginal,
            IList<QueryNode> listTransformedChildren,
            Func<IList<QueryNode>, QueryNode> fnCreate)
        {
            bool blnDifferent = false;
            if (nodeOriginal.ChildCount == listTransformedChildren.Count)
            {
                for (int i = 0; i < nodeOriginal.ChildCount; i++)
                {
                    if (nodeOriginal.GetChild(i) != listTransformedChildren[i])
                    {
                        blnDifferent = true;
                        break;
                    }
                }
            }

            // Returning nodeOriginal rather than an equal copy lets callers tell that no callback
            // changed anything below this node.
            if (!blnDifferent)
            {
                return nodeOriginal;
            }

            return fnCreate(listTransformedChildren);
        }

        /// <summary>
        /// Mirrors TransformOperator for parent terms, walking TermCount and GetTerm; the original
        /// term comes back unless some transformed child differs at its index.
        /// </summary>
        private static QueryTerm TransformParentTerm(MultiQueryTermBase termOriginal,
            IList<QueryTerm> listTransformedChildren,
            Func<IList<QueryTerm>, QueryTerm> fnCreate)
        {
            bool blnDifferent = false;
            if (termOriginal.TermCount == listTransformedChildren.Count)
            {
                for (int i = 0; i < termOriginal.TermCount; i++)
                {
                    if (termOriginal.GetTerm(i) != listTransformedChildren[i])
                    {
                        blnDifferent = true;
                        break;
                    }
                }
            }

            if (!blnDifferent)
            {
                return termOriginal;
            }

            return fnCreate(listTransformedChildren);
        }

        /// <summary>
        /// Returns destination so the factory lambdas can build and annotate the new term in one
        /// expression.
        /// </summary>
        private static T CopyOriginalQueryText<T>(T destination, T source) where T : QueryTerm
        {
            destination.SetOriginalQueryText(source.OriginalQueryText, source.ShouldPrintOriginalQueryText);
            return destination;
        }

        #endregion

        #region visitor

        /// <summary>
        /// Implements both visitor interfaces so one stack can serve operator nodes and the term
        /// trees nested under TermQueryNode. Each entering callback pushes a frame and each leaving
        /// callback pops it, so the top frame always collects the children of the item being
        /// walked.
        /// </summary>
        private class Visitor : IQueryNodeVisitor, IQueryTermVisitor
        {
            /// <summary>
            /// Used as a stack, with the last element as the top. The first element is the root
            /// frame, and a complete walk leaves only it.
            /// </summary>
            private readonly List<State> m_listState;
            private readonly QueryTreeTransformerBase m_transformer;

            public Visitor(QueryTreeTransformerBase transformer)
            {
                this.m_transformer = transformer;
                this.m_listState = new List<State>();

                // The root frame has a null CurrentNode, so it gathers the transformed root node
                // without ever showing up as an ancestor.
                PushState((QueryNode) null);
            }

            public QueryNode Result
            {
                get
                {
                    // A count of one means every frame pushed during the walk has been popped. The
                    // second check holds because only the root node adds itself to this frame.
                    Verify.IsTrue(m_listState.Count == 1);
                    if (CurrentState.ChildNodes.Count == 0)
                    {
                        return null;
                    }
                    Verify.IsTrue(CurrentState.ChildNodes.Count == 1);
                    return CurrentState.ChildNodes[0];
                }
            }

            /// <summary>
            /// The pushed frame receives the transformed children until VisitLeave pops it; every
            /// other operator VisitEnter below does the same.
            /// </summary>
            public bool VisitEnter(AndQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(NotAndQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(IntersectsQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(NotIntersectsQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(OrQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(ProximityQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(NotProximityQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(WithinQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            public bool VisitEnter(NotWithinQueryNode node)
            {
                this.PushState(node);
                return true;
            }

            /// <summary>
            /// Each operator VisitLeave sends the node to its own protected callback through
            /// VisitLeaveQueryNode, which binds the method group to the generic delegate.
            /// </summary>
            public bool VisitLeave(AndQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformAndNode);
            }

            public bool VisitLeave(NotAndQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformNotAndNode);
            }

            public bool VisitLeave(IntersectsQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformIntersectsNode);
            }

            public bool VisitLeave(NotIntersectsQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformNotIntersectsNode);
            }

            public bool VisitLeave(OrQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformOrNode);
            }

            public bool VisitLeave(ProximityQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformProximityNode);
            }

            public bool VisitLeave(NotProximityQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformNotProximityNode);
            }

            public bool VisitLeave(WithinQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformWithinNode);
            }

            public bool VisitLeave(NotWithinQueryNode node)
            {
                return this.VisitLeaveQueryNode(node, this.m_transformer.TransformNotWithinNode);
            }

            /// <summary>
            /// A frame is pushed for the node so the term walk has a place to collect its
            /// transformed root term at ChildTerms[0]. The frame is popped before
            /// TransformTermNode, so the node is not listed among its own ancestors.
            /// </summary>
            public bool Visit(TermQueryNode node)
            {
                this.PushState(node);
                node.Term.Accept(this);
                var term = CurrentState.ChildTerms[0];
                Verify.IsNotNull(term);
                this.PopState();

                QueryNode nodeTransformed = this.m_transformer.TransformTermNode(node, term, GetAncestorNodesOnStack());
                Verify.IsNotNull(nodeTransformed);
                CurrentState.ChildNodes.Add(nodeTransformed);
                return true;
            }

            /// <summary>
            /// Handled as a leaf: the result goes straight into the enclosing frame, with no frame
            /// of its own.
            /// </summary>
            public bool Visit(CustomQueryNode node)
            {
                QueryNode nodeTransformed = this.m_transformer.TransformCustomNode(node, GetAncestorNodesOnStack());
                Verify.IsNotNull(nodeTransformed);
                CurrentState.ChildNodes.Add(nodeTransformed);
                return true;
            }

            /// <summary>
            /// Term frames carry CurrentTerm and leave CurrentNode null, so GetAncestorNodesOnStack
            /// skips them.
            /// </summary>
            public bool VisitEnter(MultiQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitEnter(AndQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitEnter(IntersectsQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitEnter(PhraseQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitEnter(AndEqualsQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitEnter(NotEqualsQueryTerm term)
            {
                this.PushState(term);
                return true;
            }

            public bool VisitLeave(MultiQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformMultiTerm);
            }

            public bool VisitLeave(AndQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformAndTerm);
            }

            public bool VisitLeave(IntersectsQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformIntersectsTerm);
            }

            public bool VisitLeave(PhraseQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformPhraseTerm);
            }

            public bool VisitLeave(AndEqualsQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformAndEqualsTerm);
            }

            public bool VisitLeave(NotEqualsQueryTerm term)
            {
                return this.VisitLeaveTerm(term, this.m_transformer.TransformNotEqualsTerm);
            }

            /// <summary>
            /// Leaf terms add their result to the top frame's ChildTerms. For a lone term, that
            /// frame is the one pushed by Visit(TermQueryNode).
            /// </summary>
            public bool Visit(TextQueryTerm term)
            {
                var termTransformed = this.m_transformer.TransformTextTerm(term, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            public bool Visit(DataTypeReferenceQueryTerm term)
            {
                var termTransformed = this.m_transformer.TransformDataTypeReferenceTerm(term, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            public bool Visit(DataTypeReferencePatternQueryTerm term)
            {
                var termTransformed = this.m_transformer.TransformDataTypeReferencePatternTerm(term, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            public bool Visit(CustomQueryTerm term)
            {
                var termTransformed = this.m_transformer.TransformCustomTerm(term, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            public bool Visit(ExtensionQueryTerm term)
            {
                var termTransformed = this.m_transformer.TransformExtensionTerm(term, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            /// <summary>
            /// The frame is popped before the callback runs, so the ancestors exclude term. The
            /// result joins the parent frame, which is the TermQueryNode's frame when term is the
            /// root of its term tree.
            /// </summary>
            private bool VisitLeaveTerm<TTerm>(TTerm term, Func<TTerm,
                IList<QueryTerm>, IEnumerable<QueryTerm>, QueryTerm> fnTransform) where TTerm : QueryTerm
            {
                var state = this.PopState();
                var termTransformed = fnTransform(term, state.ChildTerms, GetAncestorTermsOnStack());
                Verify.IsNotNull(termTransformed);
                CurrentState.ChildTerms.Add(termTransformed);
                return true;
            }

            /// <summary>
            /// Same order as VisitLeaveTerm: pop, transform with the collected children and
            /// remaining ancestors, then append to the parent frame.
            /// </summary>
            private bool VisitLeaveQueryNode<TNode>(TNode node, Func<TNode,
                IList<QueryNode>, IEnumerable<QueryNode>, QueryNode> fnTransform) where TNode : QueryNode
            {
                State state = this.PopState();
                QueryNode nodeTransformed = fnTransform(node, state.ChildNodes, GetAncestorNodesOnStack());
                Verify.IsNotNull(nodeTransformed);
                CurrentState.ChildNodes.Add(nodeTransformed);
                return true;
            }

            /// <summary>
            /// AsEnumerable picks LINQ's Reverse rather than List.Reverse, which would reverse the
            /// stack in place. The query runs lazily against the live stack, so a callback should
            /// enumerate it before returning instead of keeping it.
            /// </summary>
            private IEnumerable<QueryNode> GetAncestorNodesOnStack()
            {
                return m_listState.AsEnumerable().Reverse().Where(item => item.CurrentNode != null).Select(item => item.CurrentNode);
            }

            // get's the Ancestors on the stack excluding the current term
            private IEnumerable<QueryTerm> GetAncestorTermsOnStack()
            {
                return m_listState.AsEnumerable().Reverse().Where(item => item.CurrentTerm != null).Select(item => item.CurrentTerm);
            }

            private void PushState(QueryNode nodeCurrent)
            {
                m_listState.Add(new State(nodeCurrent));
            }

            private void PushState(QueryTerm termCurrent)
            {
                m_listState.Add(new State(termCurrent));
            }

            /// <summary>
            /// The top frame; the root frame keeps the list from being empty while the walk runs.
            /// </summary>
            private State CurrentState
            {
                get
                {
                    return m_listState[m_listState.Count - 1];
                }
            }

            private State PopState()
            {
                int index = m_listState.Count - 1;
                State state = m_listState[index];
                m_listState.RemoveAt(index);
                return state;
            }

            /// <summary>
            /// One frame per node or term being walked. At most one of CurrentNode and CurrentTerm
            /// is set, and the root frame sets neither.
            /// </summary>
            private class State
            {
                public State(QueryNode nodeCurrent) : this()
                {
                    this.CurrentNode = nodeCurrent;
                }

                public State(QueryTerm termCurrent) : this()
                {
                    this.CurrentTerm = termCurrent;
                }

                private State()
                {
                    this.ChildNodes = new List<QueryNode>();
                    this.ChildTerms = new List<QueryTerm>();
                }

                public List<QueryNode> ChildNodes { get; private set; }
                public List<QueryTerm> ChildTerms { get; private set; }
                public QueryNode CurrentNode { get; private set; }
                public QueryTerm CurrentTerm { get; private set; }
            }
        }

        #endregion
    }
}
