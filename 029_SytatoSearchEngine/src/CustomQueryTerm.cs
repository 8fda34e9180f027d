using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  public abstract class CustomQueryTerm : QueryTerm
  {
    protected abstract ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices);

    /// <summary>
    /// Sealed so every subclass is always visited as a CustomQueryTerm.
    /// </summary>
    public sealed override bool Accept(IQueryTermVisitor visitor)
    {
      return visitor.Visit(this);
    }
  }
}
