using Lorvinix.Sync.V3;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Syncs a local store (usually a <see cref="Sqlite.SqliteSyncClientRepository{TItem}"/>) with its service
	/// (usually a <see cref="WebService.JsonSyncService{TItem}"/>) through the V3 engine. A local change
	/// of the store asks for a sync up; a change of the user event named in the settings asks for a sync
	/// down.
	/// </summary>
	public sealed class SyncClient : SyncV3Client
	{
		public SyncClient(ISyncClientRepository repository, DocumentClient service, SyncClientSettings settings)
			: base(repository.OpenSyncRepository, service, null, settings?.UserEventManager)
		{
			m_shortName = settings?.UserEventName;
			repository.ItemModified += RaiseSyncUpRequested;
		}

		protected override string ShortNameCore => m_shortName ?? base.ShortNameCore;

		readonly string m_shortName;
	}
}
