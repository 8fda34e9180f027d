/*
 * Calls the interlinear sync web service with JSON. Each public method checks its arguments first,
 * throwing before any request exists, then builds a request from a route template plus an
 * anonymous object of values, sets method, Accept media type and body, and returns the response
 * task unawaited. All five reply classes inherit one abstract base that holds the shared error
 * outcomes, and each adds its success payload. OnRequestCreated, a base-class hook, puts an auth
 * version header and the optional Authorization header on the request it receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.InterlinearDocumentServices.Client.Dtos;

namespace Lorvinix.InterlinearDocumentServices.Client
{
	public sealed class InterlinearDocumentClient : JsonWebServiceClientBase
	{
		/// <summary>
		/// Created holds the sync item returned by a create call.
		/// </summary>
		public sealed class CreateSyncItemResponse : InterlinearDocumentResponse
		{
			public SyncItemDto Created { get; set; }
		}

		public sealed class GetSyncItemResponse : InterlinearDocumentResponse
		{
			public SyncItemDto OK { get; set; }
		}

		public sealed class GetServerIdResponse : InterlinearDocumentResponse
		{
			public ServerIdResponseDto OK { get; set; }
		}

		public sealed class SubmitItemsResponse : InterlinearDocumentResponse
		{
			public SubmitItemsResponseDto Accepted { get; set; }
			/// <summary>
			/// RequestEntityTooLarge is a bare flag; unlike the other outcomes it carries no body.
			/// </summary>
			public bool RequestEntityTooLarge { get; set; }
		}

		public sealed class GetLatestItemsResponse : InterlinearDocumentResponse
		{
			public GetLatestItemsResponseDto OK { get; set; }
		}

		/// <summary>
		/// Base of all five reply types, holding the error outcomes they share; NotFound is a bare
		/// flag while the other three carry a parsed body.
		/// </summary>
		public abstract class InterlinearDocumentResponse : LorvinixAuthenticationWebServiceResponse
		{
			public BadRequestResponseDto BadRequest { get; set; }
			public bool NotFound { get; set; }
			public NotAcceptableResponseDto NotAcceptable { get; set; }
			public UnavailableResponseDto ServiceUnavailable { get; set; }
		}

		/// <summary>
		/// Accept media type per item kind, used by GetSyncItemAsync; a kind not listed here makes
		/// its indexer throw KeyNotFoundException. The document and line strings are also written
		/// out literally in the two create methods.
		/// </summary>
		private static readonly Dictionary<SyncItemKind, string> s_syncItemMimeTypes =
			new Dictionary<SyncItemKind, string>
			{
				{ SyncItemKind.DocumentHeading, "application/vnd.lorvinix.sync.interlinear.document+json" },
				{ SyncItemKind.LineDefinition, "application/vnd.lorvinix.sync.interlinear.line+json" },
				{ SyncItemKind.Fragment, "application/vnd.lorvinix.sync.interlinear.fragment+json" },
				{ SyncItemKind.Word, "application/vnd.lorvinix.sync.interlinear.word+json" },
				{ SyncItemKind.Preferences, "application/vnd.lorvinix.sync.interlinear.preferences+json" }
			};

		/// <summary>
		/// Null means no Authorization header is added.
		/// </summary>
		private readonly string m_authorizationHeader;
		/// <summary>
		/// Non-indented JSON settings passed with every request body this class writes.
		/// </summary>
		private readonly JsonOutputSettings m_outputSettings;

		/// <summary>
		/// Takes the base URI from application settings.
		/// </summary>
		public InterlinearDocumentClient(JsonWebServiceClientSettings settings, string authorizationHeader = null)
			: this(Properties.Settings.Default.BaseUri, settings, authorizationHeader) { }

		public InterlinearDocumentClient(Uri baseUri, JsonWebServiceClientSettings settings, string authorizationHeader = null)
			: base(baseUri, settings)
		{
			m_authorizationHeader = authorizationHeader;
			m_outputSettings = new JsonOutputSettings() { IsIndented = false };
		}

		/// <summary>
		/// Posts a new document heading to sync/docs. Only the two ids are checked; resourceId and
		/// references go into the body as given.
		/// </summary>
		public Task<CreateSyncItemResponse> CreateDocumentAsync(string serverId, string clientId, string resourceId, IEnumerable<string> references, Guid externalId)
		{
			if (serverId == null)
				throw new ArgumentNullException("serverId");
			// Null is tested before blank text, so null raises ArgumentNullException and
			// whitespace such as " " raises ArgumentException; every method taking these ids
			// repeats this order.
			if (serverId.IsNullOrWhiteSpace())
				throw new ArgumentException("serverId must not be empty or whitespace.", "serverId");
			if (clientId == null)
				throw new ArgumentNullException("clientId");
			if (clientId.IsNullOrWhiteSpace())
				throw new ArgumentException("clientId must not be empty or whitespace.", "clientId");
			// Well-formedness is ClientIdUtility's rule; a non-blank but malformed id fails here
			// with no request sent.
			if (!ClientIdUtility.IsValidClientId(clientId))
				throw new ArgumentException("clientId must be a well-formed client ID.", "clientId");

			return this.CreateRequest<CreateSyncItemResponse>("sync/docs", new { serverId, clientId })
				.WithPostMethod()
				.WithAccept("application/vnd.lorvinix.sync.interlinear.document+json")
				.WithJsonContent(new CreateDocumentHeadingDto
				{
					ResourceId = resourceId,
					References = references.ToReadOnlyCollection(),
					ExternalId = externalId.ToLowerNoDashString()
				}, m_outputSettings)
				.GetResponseAsync();
		}

		/// <summary>
		/// Adds a line definition under a document: docSyncId must be a document heading id, and
		/// its DocId fills the {docId} segment of the path.
		/// </summary>
		public Task<CreateSyncItemResponse> CreateLineDefinitionAsync(string serverId, string clientId, SyncId docSyncId, string kind)
		{
			if (serverId == null)
				throw new ArgumentNullException("serverId");
			if (serverId.IsNullOrWhiteSpace())
				throw new ArgumentException("serverId must not be empty or whitespace.", "serverId");
			if (clientId == null)
				throw new ArgumentNullException("clientId");
			if (clientId.IsNullOrWhiteSpace())
				throw new ArgumentException("clientId must not be empty or whitespace.", "clientId");
			if (!ClientIdUtility.IsValidClientId(clientId))
				throw new ArgumentException("clientId must be a well-formed client ID.", "clientId");
			if (docSyncId == null)
				throw new ArgumentNullException("docSyncId");
			if (docSyncId.Kind != SyncItemKind.DocumentHeading)
				throw new ArgumentException("kind must be DocumentHeading", "docSyncId");
			if (kind == null)
				throw new ArgumentNullException("kind");
			// Which kind strings are valid is decided by SyncItemUtility.
			if (!SyncItemUtility.IsValidLineKind(kind))
				throw new ArgumentException("kind must be a valid line kind.", "kind");

			return this.CreateRequest<CreateSyncItemResponse>("sync/docs/{docId}/lines", new { docId = docSyncId.DocId, serverId, clientId })
				.WithPostMethod()
				.WithAccept("application/vnd.lorvinix.sync.interlinear.line+json")
				.WithJsonContent(new CreateLineDefinitionDto { Kind = kind }, m_outputSettings)
				.GetResponseAsync();
		}

		/// <summary>
		/// Fetches one item by its rendered id; the Accept type comes from s_syncItemMimeTypes for
		/// the id's kind, and no server or client id is sent.
		/// </summary>
		public Task<GetSyncItemResponse> GetSyncItemAsync(SyncId syncId)
		{
			if (syncId == null)
				throw new ArgumentNullException("syncId");

			return this.CreateRequest<GetSyncItemResponse>("sync/docs/{syncId}", new { syncId = syncId.Render() })
				.WithAccept(s_syncItemMimeTypes[syncId.Kind])
				.GetResponseAsync();
		}

		/// <summary>
		/// Takes no arguments and sends only the server-id Accept type.
		/// </summary>
		public Task<GetServerIdResponse> GetServerIdAsync()
		{
			return this.CreateRequest<GetServerIdResponse>("/sync")
				.WithAccept("application/vnd.lorvinix.sync.interlinear.serverid+json")
				.GetResponseAsync();
		}

		/// <summary>
		/// Uploads a batch of items to sync/up.
		/// </summary>
		public Task<SubmitItemsResponse>  SubmitItemsAsync(string serverId, string clientId, SubmitItemsRequestDto items)
		{
			if (serverId == null)
				throw new ArgumentNullException("serverId");
			if (serverId.IsNullOrWhiteSpace())
				throw new ArgumentException("serverId must not be empty or whitespace.", "serverId");
			if (clientId == null)
				throw new ArgumentNullException("clientId");
			if (clientId.IsNullOrWhiteSpace())
				throw new ArgumentException("clientId must not be empty or whitespace.", "clientId");
			if (!ClientIdUtility.IsValidClientId(clientId))
				throw new ArgumentException("clientId must be a well-formed client ID.", "clientId");
			if (items == null)
				throw new ArgumentNullException("items");
			// Checks run in order: list present and non-empty, no null entry, then no entry with
			// any upload validation error. The null check must come first so
			// GetValidationErrorsForUpload never receives null.
			if (items.Items == null || items.Items.Count == 0)
				throw new ArgumentException("items must be non-empty.", "items");
			if (items.Items.Any(x => x == null))
				throw new ArgumentException("items must not contain null sync items.", "items");
			// One invalid item rejects the whole batch; nothing is sent.
			if (items.Items.Any(x => SyncItemUtility.GetValidationErrorsForUpload(x).Any()))
				throw new ArgumentException("items must not contain invalid sync items.", "items");

			// The whole request DTO, not just its item list, is serialized as the body.
			return this.CreateRequest<SubmitItemsResponse>("sync/up", new { serverId, clientId })
				.WithPostMethod()
				.WithAccept("application/vnd.lorvinix.sync.interlinear.up+json")
				.WithJsonContent(items, m_outputSettings)
				.GetResponseAsync();
		}

		/// <summary>
		/// Reads from sync/down; milestone is passed along unchecked beside the two ids.
		/// </summary>
		public Task<GetLatestItemsResponse> GetLatestItemsAsync(string serverId, string clientId, string milestone)
		{
			if (serverId == null)
				throw new ArgumentNullException("serverId");
			if (serverId.IsNullOrWhiteSpace())
				throw new ArgumentException("serverId must not be empty or whitespace.", "serverId");
			if (clientId == null)
				throw new ArgumentNullException("clientId");
			if (clientId.IsNullOrWhiteSpace())
				throw new ArgumentException("clientId must not be empty or whitespace.", "clientId");
			if (!ClientIdUtility.IsValidClientId(clientId))
				throw new ArgumentException("clientId must be a well-formed client ID.", "clientId");

			return this.CreateRequest<GetLatestItemsResponse>("sync/down", new { serverId, clientId, milestone })
				.WithAccept("application/vnd.lorvinix.sync.interlinear.down+json")
				.GetResponseAsync();
		}

		/// <summary>
		/// Hook given each created request: adds the auth version header and, only when one was
		/// supplied, the Authorization header.
		/// </summary>
		protected override void OnRequestCreated(WebServiceRequestBase request)
		{
			var headers = new WebHeaderCollection
			{
				{ "x-lorvinix-auth-version", "1.0" },
			};
			if (m_authorizationHeader != null)
				headers["Authorization"] = m_authorizationHeader;
			request.WithAdditionalHeaders(headers);
		}
	}
}
