using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.FacilitySync
{
	/// <summary>
	/// An item that is synced through a Facility sync API.
	/// </summary>
	public interface IFacilitySyncItemDto
	{
		/// <summary>
		/// The sync id of the item.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// True if the item is a tombstone.
		/// </summary>
		bool IsDeleted { get; }

		/// <summary>
		/// The server revision number, if the item has been synced.
		/// </summary>
		long? RevisionNumber { get; }

		/// <summary>
		/// The server epoch, if the item has been synced.
		/// </summary>
		int? Epoch { get; }

		/// <summary>
		/// When the item was last modified.
		/// </summary>
		DateTimeOffset Modified { get; }

		/// <summary>
		/// Extra properties of the item, as JSON, if any.
		/// </summary>
		string ExtraJson { get; }

		/// <summary>
		/// True if the content of the item (not its sync data) equals the content of the other item.
		/// </summary>
		bool IsContentEquivalentTo(IFacilitySyncItemDto other);
	}

	/// <summary>
	/// Identifies the sync client to the sync API.
	/// </summary>
	public sealed class FacilitySyncClientInfo
	{
		/// <summary>
		/// Creates the client info.
		/// </summary>
		public FacilitySyncClientInfo(string serverId, string clientId, int schema)
		{
			ServerId = serverId;
			ClientId = clientId;
			Schema = schema;
		}

		/// <summary>
		/// The server id, null before the first sync.
		/// </summary>
		public string ServerId { get; }

		/// <summary>
		/// The client id.
		/// </summary>
		public string ClientId { get; }

		/// <summary>
		/// The API schema version of the client.
		/// </summary>
		public int Schema { get; }
	}

	/// <summary>
	/// The sync methods of a Facility service.
	/// </summary>
	public interface IFacilitySyncApi
	{
		Task<ServiceResult<IFacilityGetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(FacilitySyncClientInfo clientInfo, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilityGetSyncItemsResponseDto>> GetSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<string> itemIds, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilityCreateSyncItemsResponseDto>> CreateSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilitySyncUpResponseDto>> SyncUpAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken);

		Task<ServiceResult<IFacilitySyncDownResponseDto>> SyncDownAsync(FacilitySyncClientInfo clientInfo, string since, CancellationToken cancellationToken);
	}

	/// <summary>
	/// The server info: its id.
	/// </summary>
	public interface IFacilityGetSyncServerInfoResponseDto
	{
		string ServerId { get; }
	}

	/// <summary>
	/// The requested items (missing ones are left out).
	/// </summary>
	public interface IFacilityGetSyncItemsResponseDto
	{
		IReadOnlyList<IFacilitySyncItemDto> Items { get; }
	}

	/// <summary>
	/// One result per item sent, in the same order: the created item (with its server id) or an error.
	/// </summary>
	public interface IFacilityCreateSyncItemsResponseDto
	{
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> Results { get; }
	}

	/// <summary>
	/// One result per item sent, in the same order: the item as stored (with its new revision) or an error
	/// (a conflict carries no item).
	/// </summary>
	public interface IFacilitySyncUpResponseDto
	{
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> Results { get; }
	}

	/// <summary>
	/// The items changed since the milestone, the next milestone and whether more remain.
	/// </summary>
	public interface IFacilitySyncDownResponseDto
	{
		IReadOnlyList<IFacilitySyncItemDto> Items { get; }

		string Next { get; }

		bool More { get; }
	}
}
