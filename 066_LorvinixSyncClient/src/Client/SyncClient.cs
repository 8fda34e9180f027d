using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lorvinix.Sync.V3;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Syncs a local store (usually a <see cref="Sqlite.SqliteSyncClientRepository{TItem}"/>) with its service
	/// (usually a <see cref="WebService.JsonSyncService{TItem}"/>) through the V3 engine. A local change
	/// of the store asks for a sync up; a change of the user event named in the settings asks for a sync
	/// down.
	/// </summary>
	public class SyncClient : SyncV3Client
	{
		/// <summary>
		/// Makes the sync client of a kind of user data.
		/// </summary>
		public interface IFactory
		{
			SyncClient CreateSyncClient();
		}

		public SyncClient(ISyncClientRepository repository, ISyncService service, SyncClientSettings settings)
			: base(repository.OpenSyncRepository, service, null, settings?.UserEventManager)
		{
			m_shortName = settings?.UserEventName;
			m_maxItemsPerSubmit = settings?.MaxItemsPerSubmit;
			repository.ItemModified += RaiseSyncUpRequested;
		}

		protected override string ShortNameCore => m_shortName ?? base.ShortNameCore;

		protected override IEnumerable<ReadOnlyCollection<V3.SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			return base.GetBatchedItemsToSubmit(repository, includeErrorItems, maxItems ?? m_maxItemsPerSubmit);
		}

		readonly string m_shortName;
		readonly int? m_maxItemsPerSubmit;
	}
}
