namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Receives the items on which client and server disagree.
	/// </summary>
	public interface ISyncMismatchReporter
	{
		/// <summary>
		/// Reports one mismatch as the JSON of the client's and the server's copy; either is null when that
		/// side has no copy.
		/// </summary>
		void OnMismatch(string clientItemJson, string serverItemJson);
	}
}
