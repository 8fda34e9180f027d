using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  ///<summary>
  /// The result of performing a search, which holds search results and statistical information.
  ///</summary>
  [ObjectiveCVisible]
  public sealed class ExecuteQueryResult
  {
    #region Data Members

    ///<summary>
    /// Initializes a static instance of the <see cref="ExecuteQueryResult"/> class.
    ///</summary>
    public static ExecuteQueryResult Empty = new ExecuteQueryResult( IndexStatus.Normal );

    private readonly IndexStatus m_status;
    private readonly ReadOnlyCollection<SearchResult> m_collResults;
    private readonly int m_nDocumentCount;
    private readonly int m_nResultCount;
    private readonly int m_nTotalHitCount;

    #endregion

    ///<summary>
    /// Initializes a new instance of the <see cref="ExecuteQueryResult"/> class.
    ///</summary>
    ///<param name="status">Indicates the feature set of the index.</param>
    internal ExecuteQueryResult( IndexStatus status )
    {
      // The counts stay at zero. Empty is built through this constructor with IndexStatus.Normal.
      m_status = status;
      m_collResults = ListUtility.CreateReadOnlyCollection<SearchResult>(); // Always !null
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="ExecuteQueryResult"/> class.
    ///</summary>
    ///<param name="listResults">
    /// A collection of <see cref="SearchResult"/>s that meet the search query's criteria.
    ///</param>
    ///<param name="nDocumentCount">
    /// The number of documents in the index that was searched.
    ///</param>
    ///<param name="nResultCount">
    /// The number of search results that was found.
    ///</param>
    ///<param name="nTotalHitCount">
    /// The total number of times that the query terms were hit in all documents.
    ///</param>
    internal ExecuteQueryResult(IEnumerable<SearchResult> listResults, int nDocumentCount, int nResultCount, int nTotalHitCount)
    {
      // A result from this constructor always reports IndexStatus.Normal. The sequence is copied
      // into a list, so it is enumerated once here and later changes to it are not seen. A null
      // sequence fails here.
      m_status = IndexStatus.Normal;
      m_collResults = listResults.ToList().AsReadOnly();
      m_nDocumentCount = nDocumentCount;
      // The counts are stored as given, and nResultCount is not checked against the number of
      // items in Results.
      m_nResultCount = nResultCount;
      m_nTotalHitCount = nTotalHitCount;
    }

    /// <summary>
    /// Gets the status of the index on which a query was executed.
    /// The status indicates whether certain search capabilities were used.
    /// </summary>
    public IndexStatus Status
    {
      get { return m_status; }
    }
    
    ///<summary>
    /// Gets a list of search results, ordered by descending relevance if a relevance-based query was performed.
    ///<para/>
    /// Each search result represents a document that matches the query's criteria. The search result has the document ID,
    /// meaning, and the hits for the query, or null if hits are not encoded within the index metadata (as is the case with
    /// non-heavy indexes).
    ///</summary>
    public ReadOnlyCollection<SearchResult> Results
    {
      get { return m_collResults; }
    }

    ///<summary>
    /// Gets the total number of documents in the index.
    ///</summary>
    public int DocumentCount
    {
      get { return m_nDocumentCount; }
    }

    ///<summary>
    /// Gets the result count.
    ///</summary>
    ///<value>The result count.</value>
    public int ResultCount
    {
      get { return m_nResultCount; }
    }

    ///<summary>
    /// Gets the total number of times that all of the query terms were hit within the documents that matched the criteria.
    ///</summary>
    public int HitCount
    {
      get { return m_nTotalHitCount; }
    }
  }
}
