using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.Sync.Patch;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using V3SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Lorvinix.Sync.WebService
{
	/// <summary>
	/// The JSON sync service of one kind of item, under its service URI:
	/// <list type="bullet">
	/// <item>GET {uri} → 200 {"serverId", "previousIds":[{"serverId","epoch"}]}</item>
	/// <item>GET {uri}/items/{id} → 200 item, 404</item>
	/// <item>POST {uri}/up?serverId=&amp;clientId= {"items":[item…]} → 202 {"uploadId"}, 413, 400 {"code","message"}, 503 {"code"}</item>
	/// <item>GET {uri}/down?serverId=&amp;clientId=&amp;milestone= → 200 {"items":[item…], "milestone", "partial", "requests":[id…],
	/// "uploads":[{"id", "success":[{"id","version","epoch"}], "conflicts":[{"id","orig","con","sub","rec"}], "errors":[{"id","errorCode","message"}]}]}</item>
	/// </list>
	/// An item is the JSON of <typeparamref name="TItem"/> ("id", "del", "mod", "version" and its content), plus "epoch" from the server;
	/// a submitted item may instead be a patch: {"id", "del", "version" (the one it is based on), "patch":{changed properties}, "patchCheck"}.
	/// </summary>
	public sealed class JsonSyncService<TItem> : DocumentClient
		where TItem : SyncItem
	{
		public JsonSyncService(Uri serviceUri, string clientId, WebServiceRequestSettings settings)
			: this(serviceUri, clientId, settings, null)
		{
		}

		/// <param name="inputSettings">How the service's answers are read; null ignores properties this client doesn't know.</param>
		public JsonSyncService(Uri serviceUri, string clientId, WebServiceRequestSettings settings, JsonInputSettings inputSettings)
			: base(serviceUri, new JsonWebServiceClientSettings { RequestSettings = settings, JsonInputSettings = inputSettings })
		{
			ClientId = clientId;
		}

		/// <summary>
		/// The client id of the store synced through this service.
		/// </summary>
		public string ClientId { get; }

		/// <summary>
		/// Whether the JSON sent is indented (easier to read on a developer's service).
		/// </summary>
		public bool IndentsJson { get; set; }

		/// <summary>
		/// Whether submitted items are sent compressed (see <see cref="CompressedWebRequestUtility"/>).
		/// </summary>
		public bool CompressesRequestContent { get; set; }

		protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId)
		{
			ItemResponse response = await CreateRequest<ItemResponse>("items/{id}", new { id = syncId }).GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new SyncItemResponse { OK = ToSyncItem(response.OK) });
		}

		protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
		{
			ServerIdJsonResponse response = await CreateRequest<ServerIdJsonResponse>("").GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new ServerIdResponse { OK = response.OK });
		}

		protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<V3SyncItem> items)
		{
			var body = new JObject(new JProperty("items", new JArray(items.Select(ToJson))));
			AutoWebServiceRequest<UploadJsonResponse> request = CreateRequest<UploadJsonResponse>("up", new { serverId, clientId = clientId ?? ClientId })
				.WithPostMethod();
			if (CompressesRequestContent)
				request = request.WithContentCompression();
			UploadJsonResponse response = await request
				.WithJsonContent(body, new JsonOutputSettings { IsIndented = IndentsJson })
				.GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new UploadItemsResponse { Accepted = response.Accepted, RequestEntityTooLarge = response.RequestEntityTooLarge });
		}

		protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
		{
			LatestJsonResponse response = await CreateRequest<LatestJsonResponse>("down", new { serverId, clientId = clientId ?? ClientId, milestone })
				.GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new LatestItemsResponse { OK = response.OK == null ? null : ToLatestItems(response.OK) });
		}

		/// <summary>
		/// The item of a JSON object; an item that fails validation becomes an <see cref="InvalidSyncItem"/>.
		/// </summary>
		private static V3SyncItem ToSyncItem(JObject json)
		{
			if (json == null)
				return null;
			int? epoch = (int?) json["epoch"];
			TItem item = json.ToObject<TItem>();
			try
			{
				item.Validate();
			}
			catch (SyncItemException ex)
			{
				return new InvalidSyncItem(item.Id ?? "", new[] { ex.Message }, item.IsDeleted, item.RevisionNumber, epoch, item.ModifiedDate ?? DateTimeOffset.UtcNow, json.ToString(Formatting.None));
			}
			return new WrappedSyncItem<TItem>(item, epoch);
		}

		private static JObject ToJson(V3SyncItem item)
		{
			var wrapped = item as WrappedSyncItem<TItem>;
			if (wrapped == null)
				throw new ArgumentException("The item is not a " + typeof(TItem).Name + ".", nameof(item));

			// a patch goes with the version it is based on instead of the item's content
			if (wrapped.Item is IJsonPatchableSyncItem patchable && patchable.Patch != null)
			{
				return new JObject
				{
					["id"] = wrapped.Item.Id,
					["del"] = false,
					["version"] = wrapped.Item.RevisionNumber,
					["patch"] = patchable.Patch.Changes.DeepClone(),
					["patchCheck"] = patchable.PatchCheck,
				};
			}
			return JsonPatch.GetContent(wrapped.Item, false);
		}

		private static LatestItems ToLatestItems(LatestItemsDto dto)
		{
			return new LatestItems
			{
				Items = dto.Items.EmptyIfNull().Select(ToSyncItem).ToReadOnlyCollection(),
				Milestone = dto.Milestone,
				Partial = dto.Partial,
				Requests = dto.Requests,
				Uploads = dto.Uploads?.Select(upload => new UploadResult
				{
					Id = upload.Id,
					Success = upload.Success.EmptyIfNull().ToReadOnlyCollection(),
					Errors = upload.Errors.EmptyIfNull().ToReadOnlyCollection(),
					Conflicts = upload.Conflicts.EmptyIfNull().Select(conflict => new ConflictingItem
					{
						Id = conflict.Id,
						Original = ToSyncItem(conflict.Original),
						Conflict = ToSyncItem(conflict.Conflict),
						Submitted = ToSyncItem(conflict.Submitted),
						Recommended = ToSyncItem(conflict.Recommended),
					}).ToReadOnlyCollection(),
				}).ToReadOnlyCollection(),
			};
		}

		private static T MapErrors<T>(JsonResponse response, T result)
			where T : DocumentResponse
		{
			result.BadRequestResponse = response.BadRequest;
			result.NotAcceptableResponse = response.NotAcceptable;
			result.NotFound = response.NotFound;
			result.UnavailableResponse = response.ServiceUnavailable;
			return result;
		}

		private abstract class JsonResponse
		{
			public BadRequestResponse BadRequest { get; set; }

			public NotAcceptableResponse NotAcceptable { get; set; }

			public bool NotFound { get; set; }

			public UnavailableResponse ServiceUnavailable { get; set; }
		}

		private sealed class ItemResponse : JsonResponse
		{
			public JObject OK { get; set; }
		}

		private sealed class ServerIdJsonResponse : JsonResponse
		{
			public ServerIdInfo OK { get; set; }
		}

		private sealed class UploadJsonResponse : JsonResponse
		{
			public UploadInfo Accepted { get; set; }

			public bool RequestEntityTooLarge { get; set; }
		}

		private sealed class LatestJsonResponse : JsonResponse
		{
			public LatestItemsDto OK { get; set; }
		}

		private sealed class LatestItemsDto
		{
			public List<JObject> Items { get; set; }

			public string Milestone { get; set; }

			public bool Partial { get; set; }

			public ReadOnlyCollection<string> Requests { get; set; }

			public List<UploadResultDto> Uploads { get; set; }
		}

		private sealed class UploadResultDto
		{
			public string Id { get; set; }

			public List<SuccessfulItem> Success { get; set; }

			public List<ConflictDto> Conflicts { get; set; }

			public List<ErrorItem> Errors { get; set; }
		}

		private sealed class ConflictDto
		{
			public string Id { get; set; }

			[JsonProperty("orig")]
			public JObject Original { get; set; }

			[JsonProperty("con")]
			public JObject Conflict { get; set; }

			[JsonProperty("sub")]
			public JObject Submitted { get; set; }

			[JsonProperty("rec")]
			public JObject Recommended { get; set; }
		}
	}
}
