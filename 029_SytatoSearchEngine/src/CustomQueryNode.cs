using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  public abstract class CustomQueryNode : QueryNode, IHasTermId
  {
    protected abstract ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices);

    /// <summary>
    /// The reader the query processor runs for this node: the documents the provider reports hits in.
    /// </summary>
    internal SearchResultReader CreateReader(IQueryData queryData, IIndexServices indexServices, int termId)
    {
      return new CustomSearchResultReader(queryData, CreateSearchResultProvider(indexServices), termId);
    }

    /// <summary>
    /// Sealed so every custom node reaches the visitor through Visit(CustomQueryNode).
    /// </summary>
    public sealed override bool Accept(IQueryNodeVisitor visitor)
    {
      return visitor.Visit(this);
    }

    public int TermId
    {
      // A custom node has no term of its own, so TermId is always 0.
      get { return 0; }
    }
  }
}
