namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// The sync client of notes: syncs the notes store with its service, up when a note changes and down
	/// when the user event "Notes" changes.
	/// </summary>
	public sealed class NoteSyncClient : SyncClient
	{
		public NoteSyncClient(ISyncClientRepository repository, ISyncService service, IUserEventManager userEventManager)
			: base(repository, service, new SyncClientSettings { UserEventManager = userEventManager, UserEventName = "Notes" })
		{
		}
	}
}
