/*
 * Names the indexer's possible states, numbered implicitly from zero in declaration order.
 */
namespace BRIVIVEX.Indexer
{
	[Sytato.Utility.ObjectiveCVisible]
	public enum IndexerStatus
		{
		NotRunning,
		Initializing,
		Downloading,
		PreparingLibrary,
		IndexingLibrary,
		BackgroundDownloading,
		WaitingToDownload,
		/// <summary>
		/// HasUpdates is 7, and inserting or reordering members shifts these implicit numeric
		/// values.
		/// </summary>
		HasUpdates
	}
}
