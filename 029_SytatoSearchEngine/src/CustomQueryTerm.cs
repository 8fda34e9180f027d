using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  public abstract class CustomQueryTerm : QueryTerm
  {
    protected abstract ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices);

    /// <summary>
    /// The reader the query processor runs for this term: the documents the provider reports hits in.
    /// </summary>
    internal SearchResultReader CreateReader(IQueryData queryData, IIndexServices indexServices, int termId)
    {
      return new CustomSearchResultReader(queryData, CreateSearchResultProvider(indexServices), termId);
    }

    /// <summary>
    /// Sealed so every subclass is always visited as a CustomQueryTerm.
    /// </summary>
    public sealed override bool Accept(IQueryTermVisitor visitor)
    {
      return visitor.Visit(this);
    }
  }
}
