using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;

namespace Torbevex.NotesApi.v1.Http
{
	/// <summary>
	/// HTTP handler for <see cref="INotesApi"/>.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NotesApiHttpHandler : ServiceHttpHandler
	{
		public NotesApiHttpHandler(INotesApi service, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_getService = _ => service ?? throw new ArgumentNullException(nameof(service));
		}

		public NotesApiHttpHandler(Func<HttpRequestMessage, INotesApi> getService, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_getService = getService ?? throw new ArgumentNullException(nameof(getService));
		}

		public override async Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetNotesMapping, httpRequest, m_getService(httpRequest).GetNotesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.FindNotesMapping, httpRequest, m_getService(httpRequest).FindNotesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.CreateNotesMapping, httpRequest, m_getService(httpRequest).CreateNotesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.EditNotesMapping, httpRequest, m_getService(httpRequest).EditNotesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetNotebooksMapping, httpRequest, m_getService(httpRequest).GetNotebooksAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.FindNotebooksMapping, httpRequest, m_getService(httpRequest).FindNotebooksAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.CreateNotebooksMapping, httpRequest, m_getService(httpRequest).CreateNotebooksAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.EditNotebooksMapping, httpRequest, m_getService(httpRequest).EditNotebooksAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetNotesMarkupMapping, httpRequest, m_getService(httpRequest).GetNotesMarkupAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetNoteStyleStatusesMapping, httpRequest, m_getService(httpRequest).GetNoteStyleStatusesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.ChangeNoteStylesMapping, httpRequest, m_getService(httpRequest).ChangeNoteStylesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.AutocompleteTagsMapping, httpRequest, m_getService(httpRequest).AutocompleteTagsAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetSyncServerInfoMapping, httpRequest, m_getService(httpRequest).GetSyncServerInfoAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.CreateSyncItemsMapping, httpRequest, m_getService(httpRequest).CreateSyncItemsAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.GetSyncItemsMapping, httpRequest, m_getService(httpRequest).GetSyncItemsAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.SyncUpMapping, httpRequest, m_getService(httpRequest).SyncUpAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(NotesApiHttpMapping.SyncDownMapping, httpRequest, m_getService(httpRequest).SyncDownAsync, cancellationToken)).ConfigureAwait(true);
		}

		private readonly Func<HttpRequestMessage, INotesApi> m_getService;
	}
}
