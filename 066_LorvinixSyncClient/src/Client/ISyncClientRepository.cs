using System;
using Lorvinix.Sync.V3;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// The local store of a <see cref="SyncClient"/>.
	/// </summary>
	public interface ISyncClientRepository
	{
		/// <summary>
		/// This store's id at the service, made once and kept.
		/// </summary>
		string ClientId { get; }

		/// <summary>
		/// Raised when an item changed locally (the client then asks for a sync up).
		/// </summary>
		event EventHandler ItemModified;

		/// <summary>
		/// Opens the store for one sync.
		/// </summary>
		SyncClientRepository OpenSyncRepository();
	}
}
