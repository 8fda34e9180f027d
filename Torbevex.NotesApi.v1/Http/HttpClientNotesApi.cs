using System;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.NotesApi.v1.Http
{
	/// <summary>
	/// The notes API over HTTP.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientNotesApi : HttpClientService, INotesApi
	{
		public HttpClientNotesApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://notesapi.example/v1"))
		{
		}

		public Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetNotesMapping, request, cancellationToken);

		public Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.FindNotesMapping, request, cancellationToken);

		public Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.CreateNotesMapping, request, cancellationToken);

		public Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.EditNotesMapping, request, cancellationToken);

		public Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetNotebooksMapping, request, cancellationToken);

		public Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.FindNotebooksMapping, request, cancellationToken);

		public Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.CreateNotebooksMapping, request, cancellationToken);

		public Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.EditNotebooksMapping, request, cancellationToken);

		public Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetNotesMarkupMapping, request, cancellationToken);

		public Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetNoteStyleStatusesMapping, request, cancellationToken);

		public Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.ChangeNoteStylesMapping, request, cancellationToken);

		public Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.AutocompleteTagsMapping, request, cancellationToken);

		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetSyncServerInfoMapping, request, cancellationToken);

		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.CreateSyncItemsMapping, request, cancellationToken);

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.GetSyncItemsMapping, request, cancellationToken);

		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.SyncUpMapping, request, cancellationToken);

		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(NotesApiHttpMapping.SyncDownMapping, request, cancellationToken);
	}
}
