using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// An <see cref="IFacilitySyncApi"/> that uses <see cref="INotesApi"/>.
	/// </summary>
	public sealed class NotesApiSyncClient : IFacilitySyncApi
	{
		/// <summary>
		/// Constructs a <see cref="NotesApiSyncClient"/>.
		/// </summary>
		/// <param name="api">The <see cref="INotesApi"/>.</param>
		public NotesApiSyncClient(INotesApi api)
			: this(api, null)
		{
		}

		/// <summary>
		/// Constructs a <see cref="NotesApiSyncClient"/>.
		/// </summary>
		/// <param name="api">The <see cref="INotesApi"/>.</param>
		/// <param name="loggingService">The logging service</param>
		public NotesApiSyncClient(INotesApi api, LoggingService loggingService)
		{
			// Api is stored without a null check, so a null value fails on the first call rather
			// than here.
			m_api = api;
			// Falls back to the default logging service when none is given, which is what the
			// one-argument constructor relies on.
			m_logger = (loggingService ?? LoggingService.Default).GetLogger(nameof(NotesApiSyncClient));
		}

		/// <summary>
		/// Gets information about the sync server.
		/// </summary>
		/// <param name="clientInfo">The client's sync info.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<IFacilityGetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(FacilitySyncClientInfo clientInfo, CancellationToken cancellationToken)
		{
			// Map with an identity lambda upcasts the response DTO to the interface type and
			// carries a failure through unchanged.
			return (await m_api.GetSyncServerInfoAsync(new GetSyncServerInfoRequestDto { ClientId = clientInfo.ClientId, Schema = clientInfo.Schema }, cancellationToken)
				.ConfigureAwait(false)).Map<IFacilityGetSyncServerInfoResponseDto>(x => x);
		}

		/// <summary>
		/// Gets items.
		/// </summary>
		/// <param name="clientInfo">The client's sync info.</param>
		/// <param name="itemIds">The IDs of the items to download.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<IFacilityGetSyncItemsResponseDto>> GetSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<string> itemIds, CancellationToken cancellationToken)
		{
			// The IDs are materialized once so the same list is both sent and logged, without
			// enumerating the caller's sequence twice.
			var itemIdList = itemIds.ToList();
			var result = (await m_api.GetSyncItemsAsync(new GetSyncItemsRequestDto
			{
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				ServerId = clientInfo.ServerId,
				ItemIds = itemIdList,
			}, cancellationToken).ConfigureAwait(false));
			// Only the first 10 IDs are listed to keep the log line short; for example, 25 IDs log
			// a count of 25 with 10 names. This line is written even when the download failed.
			m_logger.Info("Downloaded {0} sync items: {1}", itemIdList.Count, string.Join(", ", itemIdList.Take(10)));
			return result.Map<IFacilityGetSyncItemsResponseDto>(x => x);
		}

		/// <summary>
		/// Uploads and creates items.
		/// </summary>
		/// <param name="clientInfo">The client's sync info.</param>
		/// <param name="items">The info about the changed and deleted notes.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<IFacilityCreateSyncItemsResponseDto>> CreateSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken)
		{
			// Each item is cast to SyncItemDto, so items of any other IFacilitySyncItemDto type
			// throw InvalidCastException. Null items are sent as a null list.
			return (await m_api.CreateSyncItemsAsync(new CreateSyncItemsRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Items = items?.Select(x => (SyncItemDto) x).ToList(),
			}, cancellationToken).ConfigureAwait(false)).Map<IFacilityCreateSyncItemsResponseDto>(x => x);
		}

		/// <summary>
		/// Uploads changes and gets the next set of changes to upload.
		/// </summary>
		/// <param name="clientInfo">The client's sync info.</param>
		/// <param name="items">The info about the changed and deleted notes.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<IFacilitySyncUpResponseDto>> SyncUpAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken)
		{
			// The same cast rule as CreateSyncItemsAsync applies, and null items stay null.
			return (await m_api.SyncUpAsync(new SyncUpRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Items = items?.Select(x => (SyncItemDto) x).ToList(),
			}, cancellationToken).ConfigureAwait(false)).Map<IFacilitySyncUpResponseDto>(x => x);
		}

		/// <summary>
		/// Downloads changes.
		/// </summary>
		/// <param name="clientInfo">The client's sync info.</param>
		/// <param name="since">The sync token for the earliest change; pass null for the initial sync.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<IFacilitySyncDownResponseDto>> SyncDownAsync(FacilitySyncClientInfo clientInfo, string since, CancellationToken cancellationToken)
		{
			// A null since is sent as-is and marks the initial sync.
			return (await m_api.SyncDownAsync(new SyncDownRequestDto
			{
				ServerId = clientInfo.ServerId,
				ClientId = clientInfo.ClientId,
				Schema = clientInfo.Schema,
				Since = since,
			}, cancellationToken).ConfigureAwait(false)).Map<IFacilitySyncDownResponseDto>(x => x);
		}

		readonly INotesApi m_api;
		readonly Logger m_logger;
	}
}
