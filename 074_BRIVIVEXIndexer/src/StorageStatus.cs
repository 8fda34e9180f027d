namespace BRIVIVEX.Indexer
{
	/// <summary>
	/// Defines how the indexer will interact with the machine depending on the amount of storage left
	/// </summary>
	[Sytato.Utility.ObjectiveCVisible]
	public enum StorageStatus : int
	{
		/// <summary>
		/// Skip discovering new resources
		/// </summary>
		DiscoveryLow = 0,

		/// <summary>
		/// Canceled downloads, still indexing
		/// </summary>
		DownloadingLow = 1,

		/// <summary>
		/// Canceled all activity except existing resource version checks
		/// </summary>
		IndexingLow = 2,

		/// <summary>
		/// This just marks that downloads and indexing are able to work normally
		/// </summary>
		Normal = 3
	}
}
