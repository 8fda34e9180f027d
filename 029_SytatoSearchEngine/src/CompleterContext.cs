using Sytato.Utility;

namespace Sytato.SearchEngine
{
  /// <summary>
  /// Base for completion contexts. It holds the text used to complete the node and the query
  /// segment around it, and subclasses mark the kind of item being completed.
  /// </summary>
  public abstract class CompleterContext
  {
    ///<summary>
    /// Gets the text that will be used to complete the current node.
    ///</summary>
    public string CompletionText
    {
      get { return m_completionText; }
    }

    ///<summary>
    /// Gets the context of the query that is available for completion.
    ///</summary>
    public StringSegment QueryContext
    {
      get { return m_queryContext; }
    }

    /// <summary>
    /// Neither argument is checked.
    /// </summary>
    protected CompleterContext(string completionText, StringSegment queryContext)
    {
      m_completionText = completionText;
      m_queryContext = queryContext;
    }

    // FIELDS /////////////////////////////////////////////////////////////

    private readonly string m_completionText;
    private readonly StringSegment m_queryContext;
  }
}
