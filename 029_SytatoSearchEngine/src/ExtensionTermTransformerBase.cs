using System.Collections.Generic;

namespace Sytato.SearchEngine
{
  // COMPONENT //////////////////////////////////////////////////////////

  /// <summary>
  /// A class that you can derive from to implement query tree transformations that target an extension query term.
  /// </summary>
  public abstract class ExtensionTermTransformerBase<T> : QueryTreeTransformerBase where T : ExtensionQueryTerm
  {
    // CODE ///////////////////////////////////////////////////////////////

    /// <summary>
    /// A virtual method you should override to handle query tree transformations that target an extension query term.
    /// </summary>
    /// <param name="originalTerm">The original term to transform.</param>
    /// <param name="ancestors">The current query node ancestry.</param>
    /// <returns>The new term that the original term transforms into. If this transformation does not handle the original term, it must return the original term.</returns>
    protected abstract QueryTerm TransformExtensionTerm(T originalTerm, IEnumerable<QueryTerm> ancestors);

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an extension query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformExtensionTerm(ExtensionQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
    {
      // as T yields null for an extension term of any other type. Such a term is passed through
      // unchanged.
      var term = termOriginal as T;
      // Only terms of type T reach the abstract overload that subclasses implement.
      return term == null ? termOriginal : TransformExtensionTerm(term, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an AND EQUALS query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original term.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformAndEqualsTerm(AndEqualsQueryTerm termOriginal, IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
    {
      // The transformed children go to the base unchanged. Sealing keeps TransformExtensionTerm(T,
      // ...) as the only override point for subclasses.
      return base.TransformAndEqualsTerm(termOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an AND node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformAndNode(AndQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed and left to the base, so a subclass cannot change how AND nodes and their
      // transformed children are handled.
      return base.TransformAndNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an AND NOT node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformNotAndNode(NotAndQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so NOT AND nodes always get the base handling, whatever the subclass does.
      return base.TransformNotAndNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a custom node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformCustomNode(CustomQueryNode nodeOriginal, IEnumerable<QueryNode> seqAncestors)
    {
      // Custom nodes carry no extension term of type T, so the base handling is kept and cannot be
      // overridden here.
      return base.TransformCustomNode(nodeOriginal, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a custom term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformCustomTerm(CustomQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
    {
      // Custom terms are not extension terms, so they always get the base handling.
      return base.TransformCustomTerm(termOriginal, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a data type reference pattern term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformDataTypeReferencePatternTerm(DataTypeReferencePatternQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
    {
      // Sealed to keep data type reference pattern terms on the base path for every subclass.
      return base.TransformDataTypeReferencePatternTerm(termOriginal, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a data type reference term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformDataTypeReferenceTerm(DataTypeReferenceQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
    {
      // Sealed to keep data type reference terms on the base path for every subclass.
      return base.TransformDataTypeReferenceTerm(termOriginal, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a MULTI query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original term.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformMultiTerm(MultiQueryTerm termOriginal, IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
    {
      // The transformed children of a MULTI term go to the base as given. Extension terms among
      // them have already passed through TransformExtensionTerm.
      return base.TransformMultiTerm(termOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a NOT EQUALS query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original term.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformNotEqualsTerm(NotEqualsQueryTerm termOriginal, IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
    {
      // Sealed so NOT EQUALS terms and their transformed children always take the base path.
      return base.TransformNotEqualsTerm(termOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an INTERSECTS node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformIntersectsNode(IntersectsQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so INTERSECTS nodes always take the base path.
      return base.TransformIntersectsNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an NOT INTERSECTS node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformNotIntersectsNode(NotIntersectsQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so NOT INTERSECTS nodes always take the base path.
      return base.TransformNotIntersectsNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting an OR node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformOrNode(OrQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so OR nodes always take the base path.
      return base.TransformOrNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a PHRASE query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original term.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformPhraseTerm(PhraseQueryTerm termOriginal, IList<QueryTerm> listTransformedChildren, IEnumerable<QueryTerm> seqAncestors)
    {
      // The transformed children of a PHRASE term go to the base as given, so extension terms
      // inside a phrase are still routed through the T overload.
      return base.TransformPhraseTerm(termOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a PROXIMITY node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformProximityNode(ProximityQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so PROXIMITY nodes always take the base path.
      return base.TransformProximityNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a NOT PROXIMITY node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformNotProximityNode(NotProximityQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so NOT PROXIMITY nodes always take the base path.
      return base.TransformNotProximityNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a term node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="termTransformed">The transformed query term.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformTermNode(TermQueryNode nodeOriginal, QueryTerm termTransformed, IEnumerable<QueryNode> seqAncestors)
    {
      // termTransformed is handed to the base unchanged; a subclass cannot intercept term nodes
      // here.
      return base.TransformTermNode(nodeOriginal, termTransformed, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a TEXT query term.
    /// </summary>
    /// <param name="termOriginal">The original term to transform.</param>
    /// <param name="seqAncestors">The ancestry of the original term.</param>
    /// <returns>Either the original term, or a new term that the original term transforms into.</returns>
    protected sealed override QueryTerm TransformTextTerm(TextQueryTerm termOriginal, IEnumerable<QueryTerm> seqAncestors)
    {
      // TEXT terms are not extension terms, so they always get the base handling.
      return base.TransformTextTerm(termOriginal, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a WITHIN node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformWithinNode(WithinQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so WITHIN nodes always take the base path.
      return base.TransformWithinNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }

    /// <summary>
    /// A sealed method that blocks query tree transformations from targeting a NOT WITHIN node.
    /// </summary>
    /// <param name="nodeOriginal">The original node to transform.</param>
    /// <param name="listTransformedChildren">The updated children of the original node.</param>
    /// <param name="seqAncestors">The ancestry of the original node.</param>
    /// <returns>Either the original node, or a new node that the original node transforms into.</returns>
    protected sealed override QueryNode TransformNotWithinNode(NotWithinQueryNode nodeOriginal, IList<QueryNode> listTransformedChildren, IEnumerable<QueryNode> seqAncestors)
    {
      // Sealed so NOT WITHIN nodes always take the base path.
      return base.TransformNotWithinNode(nodeOriginal, listTransformedChildren, seqAncestors);
    }
  }
}
