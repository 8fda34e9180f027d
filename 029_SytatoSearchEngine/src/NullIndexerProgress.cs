/*
 * Progress sink whose every method, including Initialize, is empty, for use where an indexer needs
 * an IIndexerProgress but progress reports should be discarded.
 */
namespace Sytato.SearchEngine
{
  public sealed class NullIndexerProgress : IIndexerProgress
  {
    #region IIndexerProgress Members

    public void Initialize(int nDocumentCount, int nThreadCount)
    {
    }

    public void SetDocumentIndexingProgress(double fDocumentsIndexed)
    {
    }

    public void SetPostingsIndexingProgress(double fProgress)
    {
    }

    public void SetOtherMergeProgress(double fProgress)
    {
    }

    public void SetPostingsMergeProgress(double fProgress)
    {
    }

    public void SetTermDocumentIndexingProgress(double fProgress)
    {
    }
    #endregion

    #region Construction/Destruction

    public NullIndexerProgress()
    {
    }

    #endregion
  }
}
