// Stand-in for the maker's guided learning web service (Torbevex.GuidedLearningApi): the host hands each request to the
// API's own GuidedLearningApiHttpHandler and GuidedLearningSyncApiHttpHandler. Templates are kept in memory in every
// version that AddTemplate was given (a test or the host's owner adds them); the set's ETag changes with each one. Plans,
// schedules and progress are kept per user (the Authorization header names the user) with a version each; every stored
// change takes the next number of the user's change sequence, which is also the sync-down milestone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Newtonsoft.Json;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Contract;
using Torbevex.GuidedLearningApi.Sync.v1.Http;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves the templates and the per-user <see cref="InMemoryGuidedLearningSyncApi"/>.
	/// </summary>
	public sealed class GuidedLearningHandler : ServiceHandler, IGuidedLearningApi
	{
		public GuidedLearningHandler()
		{
			m_templateHandler = new GuidedLearningApiHttpHandler(this);
			m_syncHandler = new GuidedLearningSyncApiHttpHandler(request => GetUserApi(request.Headers.Authorization?.ToString() ?? ""));
		}

		/// <summary>
		/// The server id reported to clients.
		/// </summary>
		public string ServerId { get; } = Guid.NewGuid().ToString("N");

		/// <summary>
		/// Adds a template version (the latest added is the current one of its token).
		/// </summary>
		public void AddTemplate(GuidedLearningTemplateDto template)
		{
			lock (m_templates)
			{
				if (!m_templates.TryGetValue(template.Token, out var versions))
					m_templates.Add(template.Token, versions = new List<GuidedLearningTemplateDto>());
				versions.Add(Copy(template));
				m_etag = Guid.NewGuid().ToString("N");
			}
		}

		/// <summary>
		/// The sync service of one user (the value of the Authorization header, or "" without one).
		/// </summary>
		public InMemoryGuidedLearningSyncApi GetUserApi(string user)
		{
			lock (m_users)
			{
				if (!m_users.TryGetValue(user, out var api))
					m_users.Add(user, api = new InMemoryGuidedLearningSyncApi(ServerId));
				return api;
			}
		}

		public Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_templates)
			{
				if (request.Next == null && request.IfNoneMatch != null && request.IfNoneMatch == m_etag)
					return Task.FromResult(ServiceResult.Success(new GetTemplatesResponseDto { ETag = m_etag, NotModified = true }));

				var tokens = request.Tokens?.Split(',');
				var current = m_templates.Where(x => tokens == null || tokens.Contains(x.Key)).OrderBy(x => x.Key, StringComparer.Ordinal).Select(x => Copy(x.Value.Last())).ToList();
				int offset = int.TryParse(request.Next, out int next) ? next : 0;
				int limit = Math.Max(1, request.Limit ?? 100);
				return Task.FromResult(ServiceResult.Success(new GetTemplatesResponseDto
				{
					Templates = current.Skip(offset).Take(limit).ToList(),
					Next = offset + limit < current.Count ? (offset + limit).ToString() : null,
					ETag = m_etag,
				}));
			}
		}

		public Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_templates)
			{
				var template = request.Token != null && m_templates.TryGetValue(request.Token, out var versions) ?
					versions.LastOrDefault(x => request.Version == null || x.Version == request.Version) : null;
				return Task.FromResult(template == null ? ServiceResult.Failure(ServiceErrors.CreateNotFound("No such template.")) :
					(ServiceResult<GetTemplateResponseDto>) ServiceResult.Success(new GetTemplateResponseDto { Template = Copy(template) }));
			}
		}

		public override bool TryHandle(HttpListenerContext context, string path) =>
			path.StartsWith("sync/", StringComparison.OrdinalIgnoreCase) ? TryHandleWith(m_syncHandler, context, path) : TryHandleWith(m_templateHandler, context, path);

		protected override ServiceReply Handle(ServiceRequest request) => null;

		private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

		private readonly GuidedLearningApiHttpHandler m_templateHandler;
		private readonly GuidedLearningSyncApiHttpHandler m_syncHandler;
		private readonly Dictionary<string, List<GuidedLearningTemplateDto>> m_templates = new Dictionary<string, List<GuidedLearningTemplateDto>>();
		private readonly Dictionary<string, InMemoryGuidedLearningSyncApi> m_users = new Dictionary<string, InMemoryGuidedLearningSyncApi>();
		private string m_etag = Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// The sync side of the guided learning service for one user.
	/// </summary>
	public sealed class InMemoryGuidedLearningSyncApi : IGuidedLearningSyncApi
	{
		public InMemoryGuidedLearningSyncApi(string serverId)
		{
			m_serverId = serverId;
		}

		/// <summary>
		/// The items stored for the user.
		/// </summary>
		public IReadOnlyList<GuidedLearningSyncItemDto> Items
		{
			get { lock (m_lock) return m_items.Values.Select(x => Copy(x.Item)).ToList(); }
		}

		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success(new GetSyncServerInfoResponseDto { ServerId = m_serverId }));

		/// <summary>
		/// Gives each plan its document id (the same one again for a plan created before), at version 0: its heading is
		/// stored by the sync up that follows.
		/// </summary>
		public Task<ServiceResult<CreatePlansResponseDto>> CreatePlansAsync(CreatePlansRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<CreatePlansResponseDto>>(ServiceResult.Failure(error));
				var created = new List<CreatedPlanDto>();
				foreach (var plan in request.Plans ?? new CreatePlanDto[0])
				{
					if (!m_docIds.TryGetValue(plan.ExternalId ?? "", out string docId))
					{
						m_docIds.Add(plan.ExternalId ?? "", docId = Guid.NewGuid().ToString("N"));
						m_createdPlans.Add(docId, Copy(plan));
					}
					created.Add(new CreatedPlanDto { ExternalId = plan.ExternalId, DocId = docId, Version = 0 });
				}
				return Task.FromResult(ServiceResult.Success(new CreatePlansResponseDto { Plans = created }));
			}
		}

		/// <summary>
		/// Stores each item unless the server has another version of it (a conflict). A plan's heading keeps the external id
		/// and template that the plan was created with.
		/// </summary>
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<SyncUpResponseDto>>(ServiceResult.Failure(error));
				var results = new List<ServiceResult<GuidedLearningSyncItemDto>>();
				foreach (var item in request.Items ?? new GuidedLearningSyncItemDto[0])
				{
					if (item?.Id == null)
						results.Add(ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("id")));
					else if (m_items.TryGetValue(item.Id, out var stored) && (stored.Item.Version ?? 0) != (item.Version ?? 0))
						results.Add(ServiceResult.Failure(ServiceErrors.CreateConflict("The item was changed on the server.")));
					else
						results.Add(ServiceResult.Success(Store(item)));
				}
				return Task.FromResult(ServiceResult.Success(new SyncUpResponseDto { Results = results }));
			}
		}

		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<SyncDownResponseDto>>(ServiceResult.Failure(error));
				long since = long.TryParse(request.Milestone, out long value) ? value : 0;
				var changed = m_items.Values.Where(x => x.Sequence > since).OrderBy(x => x.Sequence).Take(c_pageSize + 1).ToList();
				var page = changed.Take(c_pageSize).ToList();
				return Task.FromResult(ServiceResult.Success(new SyncDownResponseDto
				{
					Items = page.Select(x => Copy(x.Item)).ToList(),
					Next = (page.Count == 0 ? since : page.Last().Sequence).ToString(),
					More = changed.Count > c_pageSize,
				}));
			}
		}

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<GetSyncItemsResponseDto>>(ServiceResult.Failure(error));
				var items = (request.Ids ?? new string[0]).Where(m_items.ContainsKey).Select(x => Copy(m_items[x].Item)).ToList();
				return Task.FromResult(ServiceResult.Success(new GetSyncItemsResponseDto { Items = items }));
			}
		}

		private ServiceErrorDto CheckServer(string serverId) =>
			serverId != null && serverId != m_serverId ? new ServiceErrorDto("wrongServerId", "The server id is not this server's.") : null;

		private GuidedLearningSyncItemDto Store(GuidedLearningSyncItemDto item)
		{
			var stored = Copy(item);
			// a plan's external id and template are the server's from its creation; a heading that leaves them out keeps them
			if (stored.Heading != null && m_createdPlans.TryGetValue(item.Id.Substring(item.Id.IndexOf('/') + 1), out var created))
			{
				stored.Heading.ExternalId = stored.Heading.ExternalId ?? created.ExternalId;
				stored.Heading.TemplateToken = stored.Heading.TemplateToken ?? created.TemplateToken;
				stored.Heading.TemplateVersion = stored.Heading.TemplateVersion ?? created.TemplateVersion;
			}
			stored.Version = (m_items.TryGetValue(item.Id, out var old) ? old.Item.Version ?? 0 : item.Version ?? 0) + 1;
			stored.Epoch = 1;
			m_items[item.Id] = (stored, ++m_sequence);
			return Copy(stored);
		}

		private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

		const int c_pageSize = 100;

		private readonly object m_lock = new object();
		private readonly string m_serverId;
		private readonly Dictionary<string, string> m_docIds = new Dictionary<string, string>();
		private readonly Dictionary<string, CreatePlanDto> m_createdPlans = new Dictionary<string, CreatePlanDto>();
		private readonly Dictionary<string, (GuidedLearningSyncItemDto Item, long Sequence)> m_items = new Dictionary<string, (GuidedLearningSyncItemDto, long)>();
		private long m_sequence;
	}
}
