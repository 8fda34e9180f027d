// Stand-in for the maker's notes web service (Torbevex.NotesApi.v1): the host hands each request to the notes API's own
// NotesApiHttpHandler, which calls an in-memory INotesApi that keeps the sync items of each user (the Authorization
// header names the user) and runs the sync calls. The notes calls proper are the client's own (078 ClientNotesApi);
// the service answers them with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Newtonsoft.Json;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;

namespace ServiceStandIns
{
	/// <summary>
	/// Serves <see cref="InMemoryNotesApi"/> through <see cref="NotesApiHttpHandler"/>, one per user.
	/// </summary>
	public sealed class NotesHandler : ServiceHandler
	{
		public NotesHandler()
		{
			m_handler = new NotesApiHttpHandler(request => GetUserApi(request.Headers.Authorization?.ToString() ?? ""));
		}

		/// <summary>
		/// The server id reported to clients.
		/// </summary>
		public string ServerId { get; } = Guid.NewGuid().ToString("N");

		/// <summary>
		/// The notes service of one user (the value of the Authorization header, or "" without one).
		/// </summary>
		public InMemoryNotesApi GetUserApi(string user)
		{
			lock (m_users)
			{
				if (!m_users.TryGetValue(user, out var api))
					m_users.Add(user, api = new InMemoryNotesApi(ServerId, user));
				return api;
			}
		}

		public override bool TryHandle(HttpListenerContext context, string path) => TryHandleWith(m_handler, context, path);

		protected override ServiceReply Handle(ServiceRequest request) => null;

		private readonly NotesApiHttpHandler m_handler;
		private readonly Dictionary<string, InMemoryNotesApi> m_users = new Dictionary<string, InMemoryNotesApi>();
	}

	/// <summary>
	/// The sync side of the notes service for one user: items kept by id with a revision each; every stored change takes
	/// the next number of the user's change sequence, which is also the sync-down milestone.
	/// </summary>
	public sealed class InMemoryNotesApi : INotesApi
	{
		public InMemoryNotesApi(string serverId, string user)
		{
			m_serverId = serverId;
			m_user = user;
		}

		/// <summary>
		/// The items stored for the user.
		/// </summary>
		public IReadOnlyList<SyncItemDto> Items
		{
			get { lock (m_lock) return m_items.Values.Select(x => x.Item).ToList(); }
		}

		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success(new GetSyncServerInfoResponseDto { ServerId = m_serverId, Schema = request.Schema }));

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<GetSyncItemsResponseDto>>(ServiceResult.Failure(error));
				var items = (request.ItemIds ?? new string[0]).Where(m_items.ContainsKey).Select(x => Copy(m_items[x].Item)).ToList();
				return Task.FromResult(ServiceResult.Success(new GetSyncItemsResponseDto { Items = items }));
			}
		}

		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<CreateSyncItemsResponseDto>>(ServiceResult.Failure(error));
				var results = new List<ServiceResult<SyncItemDto>>();
				foreach (var item in request.Items ?? new SyncItemDto[0])
				{
					if (item == null)
						results.Add(ServiceResult.Failure(SyncErrors.CreateInvalidItem("The item is missing.")));
					else if (item.Id != null && m_items.ContainsKey(item.Id))
						results.Add(ServiceResult.Failure(ServiceErrors.CreateConflict("The item already exists.")));
					else
						results.Add(ServiceResult.Success(Store(item, item.Id ?? Guid.NewGuid().ToString("N"))));
				}
				return Task.FromResult(ServiceResult.Success(new CreateSyncItemsResponseDto { Results = results }));
			}
		}

		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			lock (m_lock)
			{
				if (CheckServer(request.ServerId) is ServiceErrorDto error)
					return Task.FromResult<ServiceResult<SyncUpResponseDto>>(ServiceResult.Failure(error));
				var results = new List<ServiceResult<SyncItemDto>>();
				foreach (var item in request.Items ?? new SyncItemDto[0])
				{
					if (item?.Id == null)
						results.Add(ServiceResult.Failure(SyncErrors.CreateInvalidItem("'id' is missing.")));
					else if (m_items.TryGetValue(item.Id, out var stored) && stored.Item.Sync?.RevisionNumber != item.Sync?.RevisionNumber)
						results.Add(ServiceResult.Failure(ServiceErrors.CreateConflict("The item was changed on the server.")));
					else
						results.Add(ServiceResult.Success(Store(item, item.Id)));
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
				long since = long.TryParse(request.Since, out var value) ? value : 0;
				var items = m_items.Values.Where(x => x.Sequence > since).OrderBy(x => x.Sequence).Select(x => Copy(x.Item)).ToList();
				return Task.FromResult(ServiceResult.Success(new SyncDownResponseDto { Items = items, Next = m_sequence.ToString(), More = false }));
			}
		}

		public Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotesResponseDto>();
		public Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken) => NotServed<FindNotesResponseDto>();
		public Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken) => NotServed<CreateNotesResponseDto>();
		public Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken) => NotServed<EditNotesResponseDto>();
		public Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotebooksResponseDto>();
		public Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<FindNotebooksResponseDto>();
		public Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<CreateNotebooksResponseDto>();
		public Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<EditNotebooksResponseDto>();
		public Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotesMarkupResponseDto>();
		public Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken) => NotServed<GetNoteStyleStatusesResponseDto>();
		public Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken) => NotServed<ChangeNoteStylesResponseDto>();
		public Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken) => NotServed<AutocompleteTagsResponseDto>();

		private static Task<ServiceResult<T>> NotServed<T>() =>
			Task.FromResult<ServiceResult<T>>(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The notes stand-in serves only the sync methods.")));

		private ServiceErrorDto CheckServer(string serverId) =>
			serverId != null && serverId != m_serverId ? new ServiceErrorDto("wrongServerId", "The server id is not this server's.") : null;

		private SyncItemDto Store(SyncItemDto item, string id)
		{
			var stored = Copy(item);
			stored.Id = id;
			var previous = m_items.TryGetValue(id, out var old) ? old.Item.Sync?.RevisionNumber ?? 0 : 0;
			stored.Sync = new SyncDataDto
			{
				IsDeleted = item.Sync?.IsDeleted,
				RevisionNumber = previous + 1,
				Epoch = 1,
				Modified = item.Sync?.Modified ?? NotesApiUtility.RenderDateTime(DateTime.UtcNow),
				User = item.Sync?.User ?? m_user,
				Extra = item.Sync?.Extra,
			};
			m_items[id] = (stored, ++m_sequence);
			return Copy(stored);
		}

		private static SyncItemDto Copy(SyncItemDto item) => JsonConvert.DeserializeObject<SyncItemDto>(JsonConvert.SerializeObject(item));

		private readonly object m_lock = new object();
		private readonly string m_serverId;
		private readonly string m_user;
		private readonly Dictionary<string, (SyncItemDto Item, long Sequence)> m_items = new Dictionary<string, (SyncItemDto, long)>();
		private long m_sequence;
	}
}
