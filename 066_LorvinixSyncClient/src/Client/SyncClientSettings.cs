namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Settings of a <see cref="SyncClient"/>.
	/// </summary>
	public sealed class SyncClientSettings
	{
		/// <summary>
		/// Tells the client when the server has new data; may be null.
		/// </summary>
		public IUserEventManager UserEventManager { get; set; }

		/// <summary>
		/// The user event (and short name) of the synced data.
		/// </summary>
		public string UserEventName { get; set; }

		/// <summary>
		/// The most items one submit sends; null leaves it to the engine.
		/// </summary>
		public int? MaxItemsPerSubmit { get; set; }
	}
}
