/*
 * Runs the V3 sync engine for guided learning plans against the sync API. Each sync first sends
 * local plans that lack a server id to CreatePlansAsync and stores the document ids that come
 * back. The engine then submits changed items in batches and pulls the server's changes through
 * the nested document client. The API answers a sync up at once, but its results are held in
 * memory under a new upload id and handed back with the next sync down on the same client
 * instance. Schedules and progress whose plan heading the store lacks cause those headings to be
 * downloaded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Threading;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Syncs guided learning plans with the sync API through the V3 sync engine: new plans are created on the server
	/// first, then changed items go up and the server's changes come down; a schedule or progress whose plan the store
	/// lacks brings the plan down first.
	/// </summary>
	public sealed class GuidedLearningSyncClient : SyncV3Client
	{
		/// <param name="openRepository">Opens the local store for one sync.</param>
		/// <param name="api">The sync API.</param>
		/// <param name="syncUpLimit">The most items sent in one request; null for the engine's default.</param>
		/// <param name="userEventManager">Tells of changes on the server; may be null.</param>
		public GuidedLearningSyncClient(Func<GuidedLearningSyncClientRepository> openRepository, IGuidedLearningSyncApi api, int? syncUpLimit, IUserEventManager userEventManager)
			: base(openRepository, new DocumentClient(api ?? throw new ArgumentNullException(nameof(api))), null, userEventManager)
		{
			// Kept so that plan creation can call the API directly, outside the engine's document
			// client.
			m_api = api;
			// Used only when the engine passes no limit of its own when batching items to submit.
			m_syncUpLimit = syncUpLimit;
		}

		protected override string ShortNameCore => "GuidedLearning";

		protected override async Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState)
		{
			// The cast throws InvalidCastException if the engine passes a repository of another
			// type.
			var store = (GuidedLearningSyncClientRepository) repository;
			var documents = store.GetDocumentsWithoutId();
			if (documents.Count == 0)
				return SyncStatus.None;

			var request = new CreatePlansRequestDto
			{
				ServerId = serverId,
				ClientId = clientId,
				Plans = documents.Select(x => new CreatePlanDto { ExternalId = x.ExternalId.ToString("N"), TemplateToken = x.TemplateToken, TemplateVersion = x.TemplateVersion }).ToList(),
			};
			// A null work state means the call can't be cancelled.
			var result = await m_api.CreatePlansAsync(request, workState?.CancellationToken ?? CancellationToken.None).ConfigureAwait(false);
			if (result.IsFailure)
				return await HandleResponseErrorsAsync(repository, DocumentClient.MapError<ServerIdResponse>(result.Error)).ConfigureAwait(false);

			// A null list counts as empty: no ids are stored, yet the step still reports success.
			var created = result.Value.Plans ?? new CreatedPlanDto[0];
			// Created plans are paired with local documents by position, up to the shorter list.
			// For example, with 3 local plans and 2 results, only the first two get sync ids, and
			// their version defaults to 0 when the server gives none.
			for (int index = 0; index < documents.Count && index < created.Count; index++)
				store.SetSyncIdForItem(documents[index].InternalId, SyncId.CreateHeadingId(created[index].DocId).ToString(), created[index].Version ?? 0);
			return SyncStatus.Success;
		}

		/// <summary>
		/// An explicit maxItems wins; the configured limit applies only when maxItems is null, and
		/// if both are null the base gets null.
		/// </summary>
		protected override IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems) =>
			base.GetBatchedItemsToSubmit(repository, includeErrorItems, maxItems ?? m_syncUpLimit);

		/// <summary>
		/// Only text of the form "heading/", "schedule/" or "progress/" followed by a doc id with
		/// no slash is accepted.
		/// </summary>
		protected override bool IsValidSyncId(string syncId) => SyncId.TryParse(syncId) != null;

		protected override async Task<bool> DownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			var store = (GuidedLearningSyncClientRepository) repository;
			// Deleted items are skipped, and so are headings, which are plans themselves. Each
			// remaining plan doc id is checked once and kept only if the store lacks it. For
			// example, "schedule/a", "progress/a" and "heading/b" lead to at most one download,
			// "heading/a". SyncId.Parse throws FormatException on an id it can't read.
			var missingPlanIds = syncItems.Where(x => !x.IsDeleted).Select(x => SyncId.Parse(x.RenderedSyncId))
				.Where(x => x.Kind != SyncItemKind.Heading).Select(x => x.DocId).Distinct()
				.Where(x => !store.HasDocument(x)).Select(x => SyncId.CreateHeadingId(x).ToString()).ToList();
			if (missingPlanIds.Count != 0)
			{
				Log.Info("Downloading {0} missing plans.", missingPlanIds.Count);
				var results = await TryBatchDownloadAsync(repository, missingPlanIds).ConfigureAwait(false);
				// Only successful downloads are integrated; failed ones are dropped here, and the
				// method returns true either way.
				repository.IntegrateItems(results.Where(x => x.Status == SyncStatus.Success).Select(x => x.SyncItem));
			}
			return true;
		}

		/// <summary>
		/// The engine's document client over the sync API. A sync up is answered at once; its results are kept under a
		/// new upload id and reported with the next sync down, where the engine looks for them.
		/// </summary>
		private sealed class DocumentClient : Lorvinix.Sync.V3.DocumentClient
		{
			/// <summary>
			/// The URI and settings satisfy the base constructor; the overrides below reach the
			/// server through m_api.
			/// </summary>
			public DocumentClient(IGuidedLearningSyncApi api)
				: base(new Uri("urn:guided-learning-sync"), new JsonWebServiceClientSettings())
			{
				m_api = api;
			}

			/// <summary>
			/// The engine's response for a failed call: unavailable, not found, or a bad request with the error's code.
			/// </summary>
			public static TResponse MapError<TResponse>(ServiceErrorDto error)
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

			protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId)
			{
				// Uses the server and client ids saved by the latest sync up or sync down; before
				// either call, both are null.
				var result = await m_api.GetSyncItemsAsync(new GetSyncItemsRequestDto { ServerId = m_serverId, ClientId = m_clientId, Ids = new[] { syncId } }, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapError<SyncItemResponse>(result.Error);
				// Only an item whose id matches the request counts; if there is none, the response
				// is NotFound.
				var item = result.Value.Items?.FirstOrDefault(x => x?.Id == syncId);
				return item == null ? new SyncItemResponse { NotFound = true } : new SyncItemResponse { OK = GuidedLearningSyncItemMapping.FromDto(item) };
			}

			protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
			{
				var result = await m_api.GetSyncServerInfoAsync(new GetSyncServerInfoRequestDto { ClientId = m_clientId }, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapError<ServerIdResponse>(result.Error);
				return new ServerIdResponse { OK = new ServerIdInfo { ServerId = result.Value.ServerId } };
			}

			protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items)
			{
				// Saved so that the conflict lookup below, which has no parameters for them, sends
				// the same ids.
				m_serverId = serverId;
				m_clientId = clientId;
				// Materialized so that each item's index lines up with its entry in the API's
				// result list.
				var dtos = items.Select(GuidedLearningSyncItemMapping.ToDto).ToList();
				var result = await m_api.SyncUpAsync(new SyncUpRequestDto { ServerId = serverId, ClientId = clientId, Items = dtos }, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapError<UploadItemsResponse>(result.Error);

				var success = new List<SuccessfulItem>();
				var conflicts = new List<ConflictingItem>();
				var errors = new List<ErrorItem>();
				// A null result list is treated as empty, so every item then gets the
				// InvalidResponse error below.
				var results = result.Value.Results ?? new ServiceResult<GuidedLearningSyncItemDto>[0];
				for (int index = 0; index < dtos.Count; index++)
				{
					string id = dtos[index].Id;
					// Results match items by position. If there are fewer results than items, the
					// extra items become InvalidResponse errors; with 3 items and 2 results, the
					// third is an error.
					var itemResult = index < results.Count ? results[index] : ServiceResult.Failure(new ServiceErrorDto("InvalidResponse", "No result for the item."));
					if (itemResult.IsSuccess)
					{
						success.Add(new SuccessfulItem { Id = id, Version = itemResult.Value.Version ?? 0, Epoch = itemResult.Value.Epoch ?? 0 });
						continue;
					}

					// the server's version is recommended; the engine keeps it and sends the item again if it still differs
					var serverItem = itemResult.Error.Code == "Conflict" ? await GetSyncItemAsyncCore(id).ConfigureAwait(false) : null;
					// A conflict whose server copy can't be fetched falls back to a plain error
					// carrying the Conflict code.
					if (serverItem?.OK != null)
						conflicts.Add(new ConflictingItem { Id = id, Recommended = serverItem.OK, Conflict = serverItem.OK, Submitted = GuidedLearningSyncItemMapping.FromDto(dtos[index]) });
					else
						errors.Add(new ErrorItem { Id = id, ErrorCode = itemResult.Error.Code, Message = itemResult.Error.Message });
				}

				// The engine is told only that the upload was accepted; the stored outcome reaches
				// it with the next GetLatestItemsAsyncCore.
				string uploadId = Guid.NewGuid().ToString("N");
				m_uploads[uploadId] = new UploadResult { Id = uploadId, Success = success.AsReadOnly(), Conflicts = conflicts.AsReadOnly(), Errors = errors.AsReadOnly() };
				return new UploadItemsResponse { Accepted = new UploadInfo { UploadId = uploadId } };
			}

			protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
			{
				m_serverId = serverId;
				m_clientId = clientId;
				var result = await m_api.SyncDownAsync(new SyncDownRequestDto { ServerId = serverId, ClientId = clientId, Milestone = milestone }, CancellationToken.None).ConfigureAwait(false);
				if (result.IsFailure)
					return MapError<LatestItemsResponse>(result.Error);

				var uploads = new List<UploadResult>();
				// The keys are snapshotted first, and each upload is kept only if this call
				// removes it, so concurrent calls never report the same upload twice.
				foreach (string uploadId in m_uploads.Keys.ToList())
				{
					if (m_uploads.TryRemove(uploadId, out var upload))
						uploads.Add(upload);
				}

				// With no Next, the caller's milestone is kept; a null More means the download is
				// complete.
				return new LatestItemsResponse
				{
					OK = new LatestItems
					{
						Items = (result.Value.Items ?? new GuidedLearningSyncItemDto[0]).Select(GuidedLearningSyncItemMapping.FromDto).ToList().AsReadOnly(),
						Milestone = result.Value.Next ?? milestone,
						Partial = result.Value.More ?? false,
						Uploads = uploads.AsReadOnly(),
					},
				};
			}

			private readonly IGuidedLearningSyncApi m_api;
			/// <summary>
			/// Upload outcomes waiting for the next sync down; they are removed when reported.
			/// </summary>
			private readonly ConcurrentDictionary<string, UploadResult> m_uploads = new ConcurrentDictionary<string, UploadResult>();
			private string m_serverId;
			private string m_clientId;
		}

		private readonly IGuidedLearningSyncApi m_api;
		private readonly int? m_syncUpLimit;
	}
}
