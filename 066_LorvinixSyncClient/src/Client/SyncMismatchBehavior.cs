namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// What <see cref="ISyncClient.DetectMismatches"/> does with a mismatch it finds.
	/// </summary>
	public enum SyncMismatchBehavior
	{
		/// <summary>Only report it.</summary>
		ReportOnly,
		/// <summary>Mark the client's copy to be synced again.</summary>
		CorrectClient,
		/// <summary>Mark both clippings items to be submitted again.</summary>
		RequeueClippingsItems,
	}
}
