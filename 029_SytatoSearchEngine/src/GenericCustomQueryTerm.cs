using System;

using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
  /// <summary>
  /// Represents a custom term that is initialized by a delegate provided by the caller.
  /// </summary>
  sealed public class GenericCustomQueryTerm : CustomQueryTerm
  {
    #region Construction
    
    /// <summary>
    /// Initializes a new instance of the <see cref="GenericCustomQueryTerm"/> class.
    /// </summary>
    /// <param name="createProvider">
    /// The function that creates a <see cref="ICustomSearchResultProvider"/> object during query execution for this
    /// term.
    /// </param>
    public GenericCustomQueryTerm(Func<IIndexServices, ICustomSearchResultProvider> createProvider)
    {
      // Checked here so that a null delegate fails at construction rather than when the query
      // runs.
      if (createProvider == null)
        throw new ArgumentNullException("createProvider");

      m_createProvider = createProvider;
    }
    #endregion Construction

    #region Methods

    protected override ICustomSearchResultProvider CreateSearchResultProvider(IIndexServices indexServices)
    {
      // The delegate runs on each call, and whatever it returns, including null, is passed on
      // unchanged.
      return m_createProvider(indexServices);
    }
    
    #endregion Methods
    
    #region Data members

    private readonly Func<IIndexServices, ICustomSearchResultProvider> m_createProvider;
    
    #endregion Data members
  }
}
