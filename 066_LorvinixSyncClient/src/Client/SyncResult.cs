namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// The outcome of one sync.
	/// </summary>
	public enum SyncResult
	{
		Success,
		/// <summary>The client sent something the server refused, or the sync was canceled.</summary>
		ClientError,
		/// <summary>The server answered with something the client can't use.</summary>
		ServerError,
		/// <summary>The local store can't be synced.</summary>
		FatalError,
		/// <summary>The server is busy or down; try later.</summary>
		ServerUnavailable,
	}
}
