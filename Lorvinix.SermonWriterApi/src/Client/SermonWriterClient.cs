using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi.Client
{
	/// <summary>
	/// The client of the Sermon Writer service: its sermon sync service (headings and blocks of sermon documents) and the
	/// exports of documents. Routes below the base URI:
	/// <list type="bullet">
	/// <item>GET sync → 200 {"serverId", "previousIds"}</item>
	/// <item>GET sync/item?id= → 200 item, 404</item>
	/// <item>POST sync/docs?serverId=&amp;clientId= {"externalId"} → 201 {"id", "version"} (the new document's heading), 400 {"code","message"}</item>
	/// <item>POST sync/up?serverId=&amp;clientId= {"items":[item…]} → 202 {"uploadId"}, 413, 400 {"code","message"}</item>
	/// <item>GET sync/down?serverId=&amp;clientId=&amp;milestone= → 200 {"items", "milestone", "partial", "requests", "uploads"}</item>
	/// <item>POST documents/exports {"documentIds":[…]} → 200 {"documentExports":[{"documentId","exports"}]}, 400 {"code","message"}</item>
	/// </list>
	/// An item is the JSON of a <see cref="DocumentHeadingSyncItem"/> or <see cref="BlockSyncItem"/> (see <see cref="SermonWriterSyncItemJson"/>).
	/// </summary>
	public sealed class SermonWriterClient : DocumentClient
	{
		public SermonWriterClient(Uri baseUri, JsonWebServiceClientSettings settings)
			: base(baseUri, settings)
		{
		}

		/// <summary>
		/// The exports of the documents (ids as lower-case hex without dashes), without their other extra properties.
		/// </summary>
		public Task<GetExportsWithoutExtrasResponse> GetExportsWithoutExtrasAsync(IEnumerable<string> documentIds, CancellationToken cancellationToken)
		{
			if (documentIds == null)
				throw new ArgumentNullException(nameof(documentIds));
			return CreateRequest<GetExportsWithoutExtrasResponse>("documents/exports")
				.WithPostMethod()
				.WithJsonContent(new { documentIds = documentIds.ToList() })
				.GetResponseAsync(cancellationToken);
		}

		/// <summary>
		/// Creates on the server the document of an external id; the answer names its heading's sync id and version.
		/// </summary>
		public Task<CreateDocumentResponse> CreateDocumentAsync(string serverId, string clientId, Guid externalId, CancellationToken cancellationToken)
		{
			return CreateRequest<CreateDocumentResponse>("sync/docs", new { serverId, clientId })
				.WithPostMethod()
				.WithJsonContent(new { externalId = externalId.ToLowerNoDashString() })
				.GetResponseAsync(cancellationToken);
		}

		protected override async Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId)
		{
			ItemResponse response = await CreateRequest<ItemResponse>("sync/item", new { id = syncId }).GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new SyncItemResponse { OK = ToSyncItem(response.OK) });
		}

		protected override async Task<ServerIdResponse> GetServerIdAsyncCore()
		{
			ServerIdJsonResponse response = await CreateRequest<ServerIdJsonResponse>("sync").GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new ServerIdResponse { OK = response.OK });
		}

		protected override async Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items)
		{
			var body = new JObject { ["items"] = new JArray(items.Select(ToJson)) };
			UploadJsonResponse response = await CreateRequest<UploadJsonResponse>("sync/up", new { serverId, clientId })
				.WithPostMethod()
				.WithJsonContent(body)
				.GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new UploadItemsResponse { Accepted = response.Accepted, RequestEntityTooLarge = response.RequestEntityTooLarge });
		}

		protected override async Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone)
		{
			LatestJsonResponse response = await CreateRequest<LatestJsonResponse>("sync/down", new { serverId, clientId, milestone }).GetResponseAsync().ConfigureAwait(false);
			return MapErrors(response, new LatestItemsResponse { OK = response.OK == null ? null : ToLatestItems(response.OK) });
		}

		/// <summary>
		/// The item of a JSON object; one that can't be read becomes an <see cref="InvalidSyncItem"/>.
		/// </summary>
		private static SyncItem ToSyncItem(JObject json)
		{
			if (json == null)
				return null;
			try
			{
				return SermonWriterSyncItemJson.FromJson(json);
			}
			catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is Newtonsoft.Json.JsonException)
			{
				return new InvalidSyncItem((string) json["id"] ?? "", new[] { ex.Message }, (bool?) json["del"] ?? false, (long?) json["version"], (int?) json["epoch"],
					DateTimeOffset.UtcNow, json.ToString(Newtonsoft.Json.Formatting.None));
			}
		}

		private static JObject ToJson(SyncItem item)
		{
			var sermonItem = item as SermonWriterSyncItem;
			if (sermonItem == null)
				throw new ArgumentException("The item is not a sermon sync item.", nameof(item));
			return SermonWriterSyncItemJson.ToJson(sermonItem);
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
						Original = ToSyncItem(conflict.Orig),
						Conflict = ToSyncItem(conflict.Con),
						Submitted = ToSyncItem(conflict.Sub),
						Recommended = ToSyncItem(conflict.Rec),
					}).ToReadOnlyCollection(),
				}).ToReadOnlyCollection(),
			};
		}

		private static T MapErrors<T>(JsonResponse response, T result)
			where T : DocumentResponse
		{
			result.BadRequestResponse = response.BadRequest;
			result.NotFound = response.NotFound;
			result.UnavailableResponse = response.ServiceUnavailable;
			return result;
		}

		private abstract class JsonResponse : AutoWebServiceResponse
		{
			public BadRequestResponse BadRequest { get; set; }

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

			public JObject Orig { get; set; }

			public JObject Con { get; set; }

			public JObject Sub { get; set; }

			public JObject Rec { get; set; }
		}
	}

	/// <summary>
	/// The answer to <see cref="SermonWriterClient.GetExportsWithoutExtrasAsync"/>.
	/// </summary>
	public sealed class GetExportsWithoutExtrasResponse : AutoWebServiceResponse
	{
		public DocumentExportsWithoutExtrasResultDto OK { get; set; }

		public BadRequestResponse BadRequest { get; set; }
	}

	public sealed class DocumentExportsWithoutExtrasResultDto
	{
		public ReadOnlyCollection<DocumentExportsWithoutExtrasDto> DocumentExports { get; set; }
	}

	/// <summary>
	/// The answer to <see cref="SermonWriterClient.CreateDocumentAsync"/>.
	/// </summary>
	public sealed class CreateDocumentResponse : AutoWebServiceResponse
	{
		public CreatedDocumentDto Created { get; set; }

		public BadRequestResponse BadRequest { get; set; }

		public UnavailableResponse ServiceUnavailable { get; set; }
	}

	/// <summary>
	/// A document created on the server: its heading's sync id and version.
	/// </summary>
	public sealed class CreatedDocumentDto
	{
		public string Id { get; set; }

		public long Version { get; set; }
	}
}
