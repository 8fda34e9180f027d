using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// An NotesApi interface to a local cache (repository) - i.e., a client-side NotesApi service.
	/// </summary>
	public sealed class ClientNotesApi : INotesApiCore, INotesApi
	{
		/// <summary>
		/// Constructs a <see cref="ClientNotesApi"/>.
		/// </summary>
		/// <param name="settings">The <see cref="ClientNotesApiSettings"/>.</param>
		public ClientNotesApi(ClientNotesApiSettings settings)
		{
			// Settings are checked before any member is set, so a null argument fails with
			// ArgumentNullException rather than a NullReferenceException from the lines below.
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			// Falls back to the default logging service, so settings without a LoggingService
			// still get a working logger.
			Log = (settings.LoggingService ?? LoggingService.Default).GetLogger("ClientNotesApi");
			// The repository is required because every event and cache call below goes through it;
			// a missing one fails at construction instead of on first use.
			m_repository = settings.Repository ?? throw new ArgumentException("Repository required.", nameof(settings));
			// LocaleManager and DigitalLibraryService are required and throw here, while a missing
			// Clock falls back to NotesApiClock.Default. CallerKind is passed through unchecked,
			// so an unset value gives the enum default.
			m_commonNotesApi = new CommonNotesApi(NotesApiKind.Client, m_repository, settings.LocaleManager ?? throw new ArgumentException("LocaleManager required.", nameof(settings)),
				settings.DigitalLibraryService ?? throw new ArgumentException("DigitalLibraryService required.", nameof(settings)), settings.Clock ?? NotesApiClock.Default, settings.CallerKind == NotesApiCallerKind.Migrator, Log);
		}

		/// <summary>
		/// Raised when one or more items change.
		/// </summary>
		public event EventHandler<NotesApiDataChangeEventArgs> DataChanged
		{
			// The repository handler is attached only when the first subscriber arrives, so an
			// instance with no listeners puts no handler on the repository. The check must come
			// before the add, because afterwards the field is never null.
			add
			{
				if (m_dataChanged == null)
					m_repository.ItemChanged += RepositoryItemChanged;
				m_dataChanged += value;
			}
			remove
			{
				// The repository handler is detached only after removal leaves no subscribers.
				// Removing a delegate that was never added leaves the field unchanged, so the
				// repository handler stays attached. These accessors are not synchronized, so
				// concurrent add and remove calls can leave the repository subscription out of
				// step with the field.
				m_dataChanged -= value;
				if (m_dataChanged == null)
					m_repository.ItemChanged -= RepositoryItemChanged;
			}
		}

		/// <summary>
		/// Raised when anchors have been updated.
		/// </summary>
		public event EventHandler AnchorsUpdated
		{
			// Uses the same lazy pattern as DataChanged: the repository is hooked only while this
			// event has at least one subscriber.
			add
			{
				if (m_anchorsUpdated == null)
					m_repository.AnchorsUpdated += RepositoryAnchorsUpdated;
				m_anchorsUpdated += value;
			}
			remove
			{
				// Unhooks from the repository only once the last subscriber is gone.
				m_anchorsUpdated -= value;
				if (m_anchorsUpdated == null)
					m_repository.AnchorsUpdated -= RepositoryAnchorsUpdated;
			}
		}

		/// <summary>
		/// Raised when the cache should be saved.
		/// </summary>
		public event EventHandler NeedsCacheSave
		{
			// Uses the same lazy pattern as DataChanged, for the repository's NeedsCacheSave
			// event.
			add
			{
				if (m_needsCacheSave == null)
					m_repository.NeedsCacheSave += RepositoryNeedsCacheSave;
				m_needsCacheSave += value;
			}
			remove
			{
				// Unhooks from the repository only once the last subscriber is gone.
				m_needsCacheSave -= value;
				if (m_needsCacheSave == null)
					m_repository.NeedsCacheSave -= RepositoryNeedsCacheSave;
			}
		}

		/// <summary>
		/// Gets notes data.
		/// </summary>
		/// <param name="request">The <see cref="GetNotesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken)
		{
			// Each wrapper below times the delegated call and logs the elapsed milliseconds after
			// it completes. An exception from the call skips the log line entirely.
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.GetNotesAsync(request, cancellationToken).ConfigureAwait(false);
			// Logs the requested count and the first ID rather than the returned notes. A null Ids
			// list logs blanks, and the line is written whether or not the result succeeded.
			Log.Info("Got {0} notes, e.g. {1}. ({2}ms)", request.Ids?.Count, request.Ids?.FirstOrDefault(), stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Finds notes data.
		/// </summary>
		/// <param name="request">The <see cref="FindNotesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.FindNotesAsync(request, cancellationToken).ConfigureAwait(false);
			// A failed ServiceResult gives a null value, which routes to the Warn branch. Success
			// logs the note count, with null treated as 0.
			if (result.GetValueOrDefault() is { } response)
			{
				// The facet phrase appears only for a nonzero count; for example, 3 facets reads
				// "Found 12 notes and 3 facets."
				Log.Info("Found {0} notes{1}. ({2}ms) {3}", response.Notes?.Count ?? 0, response.Facets?.Count is int n && n != 0 ? $" and {n} facets": "", stopwatch.ElapsedMilliseconds, request);
			}
			else
			{
				Log.Warn("Failed to find notes. ({0}ms) {1}", stopwatch.ElapsedMilliseconds, request);
			}
			return result;
		}

		/// <summary>
		/// Creates notes.
		/// </summary>
		/// <param name="request">The <see cref="CreateNotesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.CreateNotesAsync(request, cancellationToken).ConfigureAwait(false);
			// The logged count adds Notes and Operations, each defaulting to 0 when null; for
			// example, 2 notes and 1 operation log as 3.
			Log.Info("Created {0} notes. ({1}ms)", (request.Notes?.Count ?? 0) + (request.Operations?.Count ?? 0), stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Edits notes.
		/// </summary>
		/// <param name="request">The <see cref="EditNotesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.EditNotesAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Edited {0} notes. ({1}ms)", request.Ids?.Count, stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Gets notebooks data.
		/// </summary>
		/// <param name="request">The <see cref="GetNotebooksRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.GetNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Got {0} notebooks, e.g. {1}. ({2}ms)", request.Ids?.Count, request.Ids?.FirstOrDefault(), stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Finds notebooks data.
		/// </summary>
		/// <param name="request">The <see cref="FindNotebooksRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.FindNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
			// This follows the same success and failure split as FindNotesAsync.
			if (result.GetValueOrDefault() is { } response)
			{
				Log.Info("Found {0} notebooks. ({1}ms) {2}", response.Notebooks?.Count ?? 0, stopwatch.ElapsedMilliseconds, request);
			}
			else
			{
				Log.Warn("Failed to find notebooks. ({0}ms) {1}", stopwatch.ElapsedMilliseconds, request);
			}
			return result;
		}

		/// <summary>
		/// Creates notebooks.
		/// </summary>
		/// <param name="request">The <see cref="CreateNotebooksRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.CreateNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
			// The logged count is Notebooks plus Operations, with null treated as 0.
			Log.Info("Created {0} notebooks. ({1}ms)", (request.Notebooks?.Count ?? 0) + (request.Operations?.Count ?? 0), stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Edits notebooks.
		/// </summary>
		/// <param name="request">The <see cref="EditNotebooksRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.EditNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Edited {0} notebooks. ({1}ms)", request.Ids?.Count, stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Gets notes markup.
		/// </summary>
		/// <param name="request">The <see cref="GetNotesMarkupRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.GetNotesMarkupAsync(request, cancellationToken).ConfigureAwait(false);
			// Calls that take 100 ms or more log at Warn, faster ones at Info; for example, 99 ms
			// logs Info and 100 ms logs Warn. A failed result logs a count of 0.
			Log.Write(stopwatch.ElapsedMilliseconds < 100 ? LogLevel.Info : LogLevel.Warn, "Got {0} notes markups. ({1}ms) {2}", result.GetValueOrDefault()?.Markups?.Count ?? 0, stopwatch.ElapsedMilliseconds, request);
			return result;
		}

		/// <summary>
		/// Gets statuses for note styles.
		/// </summary>
		/// <param name="request">The <see cref="GetNoteStyleStatusesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.GetNoteStyleStatusesAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Got note style statuses. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Changes note styles.
		/// </summary>
		/// <param name="request">The <see cref="ChangeNoteStylesRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.ChangeNoteStylesAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Changed note styles. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Gets tag completions.
		/// </summary>
		/// <param name="request">The <see cref="AutocompleteTagsRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.AutocompleteTagsAsync(request, cancellationToken).ConfigureAwait(false);
			Log.Info("Autocompleted tags. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="request">The <see cref="GetSyncServerInfoRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) => throw new NotSupportedException();

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="request">The <see cref="CreateSyncItemsRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken) => throw new NotSupportedException();

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="request">The <see cref="GetSyncItemsRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken) => throw new NotSupportedException();

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="request">The <see cref="SyncUpRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken) => throw new NotSupportedException();

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="request">The <see cref="SyncDownRequestDto"/>.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken) => throw new NotSupportedException();

		/// <summary>
		/// Updates the current resources.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.UpdateCurrentResourcesAsync(cancellationToken).ConfigureAwait(false);
			Log.Info("Updated current resources. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Detects anchors needing update in the specified notes.
		/// </summary>
		/// <param name="noteIds">The IDs of the notes to check.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.DetectAnchorsNeedingUpdateAsync(noteIds, cancellationToken).ConfigureAwait(false);
			Log.Info("Detected anchors needing update. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Updates anchors.
		/// </summary>
		/// <param name="settings">The UpdateAnchors settings.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_commonNotesApi.UpdateAnchorsAsync(settings, cancellationToken).ConfigureAwait(false);
			Log.Info("Updated anchors. ({0}ms)", stopwatch.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Saves the word number cache.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task SaveWordNumberCacheAsync(CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			// This goes directly to the repository, bypassing CommonNotesApi.
			await m_repository.SaveCacheAsync(cancellationToken).ConfigureAwait(false);
			Log.Info("Saved word number cache. ({0}ms)", stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Marks anchors in all notes as needing update.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			await m_repository.AllAnchorsNeedUpdateAsync(cancellationToken).ConfigureAwait(false);
			Log.Info("All anchors need update. ({0}ms)", stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Gets the ID of every resource where one or more notes have labels.
		/// </summary>
		/// <param name="cancellationToken">The <see cref="CancellationToken"/>.</param>
		public async Task<IReadOnlyList<string>> GetResourceIdsWithLabels(CancellationToken cancellationToken)
		{
			var stopwatch = Stopwatch.StartNew();
			var result = await m_repository.GetResourceIdsWithLabels(cancellationToken).ConfigureAwait(false);
			// Result.Count is read with no null check, so this relies on the repository never
			// returning null.
			Log.Info("Got {0} resource IDs with labels. ({1}ms)", result.Count, stopwatch.ElapsedMilliseconds);
			return result;
		}

		private void RepositoryItemChanged(object sender, FacilitySyncItemChangeEventArgs args)
		{
			// The cast assumes the repository raises only NotesApiDataChangeEventArgs; any other
			// FacilitySyncItemChangeEventArgs would throw InvalidCastException here.
			m_dataChanged?.Invoke(this, (NotesApiDataChangeEventArgs) args);
		}

		private void RepositoryAnchorsUpdated(object sender, EventArgs e)
		{
			// The repository's EventArgs is passed on unchanged, with this API as the sender.
			m_anchorsUpdated?.Invoke(this, e);
		}

		private void RepositoryNeedsCacheSave(object sender, EventArgs e)
		{
			m_needsCacheSave?.Invoke(this, e);
		}

		private Logger Log { get; }

		readonly INotesClientRepository m_repository;
		readonly CommonNotesApi m_commonNotesApi;
		EventHandler<NotesApiDataChangeEventArgs> m_dataChanged;
		EventHandler m_anchorsUpdated;
		EventHandler m_needsCacheSave;
	}
}
