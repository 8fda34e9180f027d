/*
 * Implements the engine's document client on top of IFacilitySyncApi calls, each sent with a
 * FacilitySyncClientInfo built from a server id, a client id and the repository's ApiSchema. A
 * failed ServiceResult becomes an engine response through MapErrorResponse. A submit sorts each
 * per-item result into success, conflict or error, stores them in memory under a fresh upload id
 * and returns only that id. The next sync down drains every pending upload into its response along
 * with the downloaded items. The ids from the latest submit or download are remembered for
 * single-item lookups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Sytato.Utility.Json.Web;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// The sync engine's document client over a Facility sync API. A sync up is answered at once by the API; its results
	/// are kept under a new upload id and reported with the next sync down, where the engine looks for them.
	/// </summary>
	internal static class FacilitySyncDocumentClient
	{
		/// <summary>
		/// Creates the document client for the repository's items.
		/// </summary>
		public static DocumentClient Create<T>(IFacilitySyncApi api, IFacilitySyncClientRepository<T> repository)
			where T : IFacilitySyncItemDto => new Client<T>(api, repository);

		/// <summary>
		/// The engine's response for a failed API call: unavailable, not found, or a bad request with the error's code
		/// (e.g. "wrongServerId").
		/// </summary>
		public static TResponse MapErrorResponse<TResponse>(ServiceErrorDto error)
			where TResponse : DocumentResponse, new()
		{
			var response = new TResponse();
			if (error.Code == "ServiceUnavailable")
				response.UnavailableResponse = new UnavailableResponse { Code = error.Code };
			else if (error.Code == "NotFound")
				response.NotFound = true;
			else
				response.BadRequestResponse = new BadRequestResponse { Code = error.Code, Message = error.Message };
			return response;
		}

		/// <summary>
		/// A response that carries only an error.
		/// </summary>
		public sealed class FacilityDocumentResponse : DocumentResponse
		{
		}

		private sealed class Client<T> : DocumentClient
			where T : IFacilitySyncItemDto
		{
			public Client(IFacilitySyncApi api, IFacilitySyncClientRepository<T> repository)
				: base(new Uri("urn:facility-sync"), new JsonWebServiceClientSettings())
			{
				m_api = api;
				m_repository = repository;
				// Holds upload results from the submit that creates them until the download that
				// reports them; nothing here persists them.
				m_uploads = new ConcurrentDictionary<string, UploadResult>();
			}

			protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId)
			{
				// Uses the ids remembered from the last submit or download, so a lookup made
				// before either sends nulls.
				var result = await m_api.GetSyncItemsAsync(CreateInfo(m_serverId, m_clientId), new[] { syncId }, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<SyncItemResponse>(result.Error);
				// The item is matched by id, not by position, and a null list or null entry counts
				// as not found.
				var item = result.Value.Items?.FirstOrDefault(x => x?.Id == syncId);
				return item == null ? new SyncItemResponse { NotFound = true } : new SyncItemResponse { OK = Wrap(item) };
			}

			protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
			{
				// The server id is null because this call is how the server id is found.
				var result = await m_api.GetSyncServerInfoAsync(CreateInfo(null, m_clientId), CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<ServerIdResponse>(result.Error);
				return new ServerIdResponse { OK = new ServerIdInfo { ServerId = result.Value.ServerId } };
			}

			protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items)
			{
				m_serverId = serverId;
				m_clientId = clientId;
				// The cast throws InvalidCastException for items of another type, and the list
				// keeps its order so index i lines up with results[i].
				var dtos = items.Select(x => (IFacilitySyncItemDto) ((FacilitySyncItem<T>) x).Dto).ToList();
				var result = await m_api.SyncUpAsync(CreateInfo(serverId, clientId), dtos, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<UploadItemsResponse>(result.Error);

				var success = new List<SuccessfulItem>();
				var conflicts = new List<ConflictingItem>();
				var errors = new List<ErrorItem>();
				// With null Results, every item takes the missing-result path below and becomes an
				// "InvalidResponse" error.
				var results = result.Value.Results ?? new ServiceResult<IFacilitySyncItemDto>[0];
				for (int index = 0; index < dtos.Count; index++)
				{
					string id = dtos[index].Id;
					// Results are paired with DTOs by position; results past dtos.Count are
					// ignored, and a missing one becomes a failure.
					var itemResult = index < results.Count ? results[index] : ServiceResult.Failure(new ServiceErrorDto("InvalidResponse", "No result for the item."));
					if (itemResult.IsSuccess)
					{
						var stored = itemResult.Value;
						// A missing revision or epoch is reported as 0.
						success.Add(new SuccessfulItem { Id = id, Version = stored.RevisionNumber ?? 0, Epoch = stored.Epoch ?? 0 });
					}
					else if (itemResult.Error.Code == "Conflict")
					{
						// the server's version is recommended; the engine integrates it and sends the item again if it
						// still differs
						var serverItem = await GetSyncItemAsyncCore(id).ConfigureAwait(false);
						// If the follow-up fetch fails or finds nothing, the conflict is reported
						// as an ordinary error with code "Conflict".
						if (serverItem.OK != null)
							conflicts.Add(new ConflictingItem { Id = id, Recommended = serverItem.OK, Conflict = serverItem.OK, Submitted = Wrap(dtos[index]) });
						else
							errors.Add(new ErrorItem { Id = id, ErrorCode = itemResult.Error.Code, Message = itemResult.Error.Message });
					}
					else
					{
						errors.Add(new ErrorItem { Id = id, ErrorCode = itemResult.Error.Code, Message = itemResult.Error.Message });
					}
				}

				// The "N" format gives 32 hex digits with no hyphens.
				string uploadId = Guid.NewGuid().ToString("N");
				m_uploads[uploadId] = new UploadResult { Id = uploadId, Success = success.AsReadOnly(), Conflicts = conflicts.AsReadOnly(), Errors = errors.AsReadOnly() };
				return new UploadItemsResponse { Accepted = new UploadInfo { UploadId = uploadId } };
			}

			protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
			{
				m_serverId = serverId;
				m_clientId = clientId;
				var result = await m_api.SyncDownAsync(CreateInfo(serverId, clientId), milestone, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapErrorResponse<LatestItemsResponse>(result.Error);

				var uploads = new List<UploadResult>();
				// The keys are copied first, and each is removed by TryRemove, so every upload is
				// reported exactly once; one added meanwhile waits for the next download.
				foreach (var uploadId in m_uploads.Keys.ToList())
				{
					if (m_uploads.TryRemove(uploadId, out var upload))
						uploads.Add(upload);
				}

				// A null Next keeps the milestone that was sent, and More becomes Partial.
				return new LatestItemsResponse
				{
					OK = new LatestItems
					{
						Items = (result.Value.Items ?? new IFacilitySyncItemDto[0]).Select(Wrap).ToList().AsReadOnly(),
						Milestone = result.Value.Next ?? milestone,
						Partial = result.Value.More,
						Uploads = uploads.AsReadOnly(),
					},
				};
			}

			private FacilitySyncClientInfo CreateInfo(string serverId, string clientId) => new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema);

			/// <summary>
			/// The cast throws InvalidCastException for a DTO that is not a T.
			/// </summary>
			private static SyncItem Wrap(IFacilitySyncItemDto dto) => FacilitySyncItem.Create((T) dto);

			private readonly IFacilitySyncApi m_api;
			private readonly IFacilitySyncClientRepository<T> m_repository;
			private readonly ConcurrentDictionary<string, UploadResult> m_uploads;
			/// <summary>
			/// These are set by submit and download and read by GetSyncItemAsyncCore; they stay
			/// null until one of those runs.
			/// </summary>
			private string m_serverId;
			private string m_clientId;
		}
	}
}
