/*
 * Reads notebooks, notes and note markup from a SQLite database through a connector factory taken
 * from the settings, and maps the rows into API response objects. Each public method opens its own
 * connector with OpenConnector, runs its queries and disposes the connector when it finishes.
 * Notebook searches load every matching row, then sort, skip past the paging key and take a page
 * in memory. The validated user ID is passed to every notebook mapping, and the constructor
 * creates empty caches for each instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Torbevex.Data;
using Torbevex.FacilitySync;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Provides access to a SQLite notes repository.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Checks the settings in order and fails on the first problem: null settings throws
		/// ArgumentNullException, while a missing OpenConnector, UserId or DigitalLibraryService,
		/// or a UserId of zero or less, throws ArgumentException. Logging falls back to
		/// LoggingService.Default when no logging service is given.
		/// </summary>
		public SqliteNotesClientRepository(SqliteNotesClientRepositorySettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			Log = (settings.LoggingService ?? LoggingService.Default).GetLogger("SqliteNotesClientRepository");
			m_openConnector = settings.OpenConnector ?? throw new ArgumentException("OpenConnector is required.", nameof(settings));
			m_whenDisposed = settings.WhenDisposed;

			// The property pattern rejects a null UserId before the range check, and binds the
			// unwrapped int for that check.
			if (settings.UserId is not { } userId)
				throw new ArgumentException("UserId is required.", nameof(settings));
			m_userId = userId;
			if (m_userId <= 0)
				throw new ArgumentException("Invalid UserId.", nameof(settings));
			// Keeps an invariant-culture string form of the ID so it isn't formatted again on each
			// use.
			m_userIdAsString = m_userId.ToInvariantString();

			m_digitalLibraryService = settings.DigitalLibraryService ?? throw new ArgumentException("DigitalLibraryService is required.", nameof(settings));

			m_cache = new NotesDataMapperCache();
			m_milestonesCache = new AsyncInMemoryCache<MilestonesData>();
			m_wordNumberSetsToCache = new Dictionary<(long NotebookId, int CategoryId, int WordNumber), WordNumberSet>();
		}

		public string ShortName => "NotesApi";
		public int ApiSchema => 7;
		/// <summary>
		/// Always positive, because the constructor rejects any value of zero or less.
		/// </summary>
		public int UserId => m_userId;

		/// <summary>
		/// Returns IsNotebookMissing when no row matches; a deleted notebook is found only when
		/// includeHidden is true. When fields is null, only NotebookId is filled in and Notebook
		/// stays null.
		/// </summary>
		public async Task<GetNotebookResponse> GetNotebookAsync(string externalId, ICollection<NotebookField> fields, bool includeHidden, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();

			var notebookRecord = connector.QueryFirstOrDefault<NotebookRecord>(
				$@"
				select {s_notebookColumnsSql}
				from Notebooks nb
				where ExternalId = @ExternalId {(includeHidden ? "" : "and IsDeleted = 0")};
				",
				("ExternalId", externalId));
			if (notebookRecord == null)
				return new GetNotebookResponse { IsNotebookMissing = true };

			var notebook = fields != null ? await NotesDataUtility.GetNotebookFromRecordAsync(notebookRecord, m_userId, fields, cancellationToken).ConfigureAwait(false) : null;
			// A non-null notebook means fields was non-null, so the null-forgiving operator holds
			// here.
			if (notebook != null && fields!.Contains(NotebookField.NoteCount))
			{
				// count(*) comes back as a long and is narrowed to int; it counts only notes that
				// are neither deleted nor trashed.
				notebook.NoteCount = (int) connector.QueryFirstOrDefault<long>(
					@"
					select count(*)
					from Notes
					where NotebookExternalId = @ExternalId and IsDeleted = 0 and IsTrashed = 0;
					",
					("ExternalId", externalId));
			}

			return new GetNotebookResponse { NotebookId = notebookRecord.NotebookId, Notebook = notebook };
		}

		/// <summary>
		/// Keyset paging: the rows are ordered by the requested sort with NotebookId as a
		/// tie-break, rows up to and including NextKey are skipped, and at most Limit rows are
		/// returned.
		/// </summary>
		public async Task<FindNotebooksResponse> FindNotebooksAsync(FindNotebooksRequest request, CancellationToken cancellationToken)
		{
			var isTrashed = request.IsTrashed;
			// The clamp keeps limit + 1 below from overflowing when a caller passes int.MaxValue.
			var limit = Math.Min(request.Limit, int.MaxValue - 1);
			var nextKey = request.NextKey;
			var fields = request.Fields;
			var language = new LanguageName(request.Locale.Language);
			var stringComparer = request.Locale.StringComparer;

			using var connector = OpenConnector();
			// SQL only filters out deleted and syncing notebooks and selects the trash state;
			// AsEnumerable makes the sorting and paging below run in memory.
			var queryNotebooks = connector.Query<NotebookRecord>(
				$@"
				select {s_notebookColumnsSql}
				from Notebooks nb
				where IsDeleted = 0 and IsTrashed = @IsTrashed and IsSyncing = 0;
				",
				("IsTrashed", isTrashed))
				.AsEnumerable();

			// Caches title sort keys by ExternalId, because both the ordering and the paging
			// predicate call GetTitleSortKey and each key would otherwise be built twice.
			Dictionary<string, string>? sortTitles = request.Sort == NotebookSort.Title ? new() : null;
			// Creation and modification dates are strings compared ordinally, matching the
			// string.CompareOrdinal calls in the paging predicates.
			var sortOrder = StringComparer.Ordinal;
			string GetTitleSortKey(NotebookRecord notebookRecord)
			{
				if (!sortTitles!.TryGetValue(notebookRecord.ExternalId, out var sortTitle))
				{
					sortTitle = Notebooks.GetTitleSortKey(language, stringComparer, notebookRecord.Role, notebookRecord.ContentOrigin, notebookRecord.DefaultTitle, notebookRecord.CustomTitle, notebookRecord.ExternalId);
					sortTitles.Add(notebookRecord.ExternalId, sortTitle);
				}
				return sortTitle;
			}

			// Each branch ends in a NotebookId tie-break, so the order is total and a next key
			// points to exactly one position.
			if (request.Sort == null)
			{
				queryNotebooks = queryNotebooks
					.OrderBy(x => x.NotebookId);
			}
			else if (request.Sort == NotebookSort.CreatedDesc)
			{
				queryNotebooks = queryNotebooks
					.OrderByDescending(x => x.CreatedDate, sortOrder)
					.ThenByDescending(x => x.NotebookId);
			}
			else if (request.Sort == NotebookSort.CreatedAsc)
			{
				queryNotebooks = queryNotebooks
					.OrderBy(x => x.CreatedDate, sortOrder)
					.ThenBy(x => x.NotebookId);
			}
			else if (request.Sort == NotebookSort.ModifiedDesc)
			{
				queryNotebooks = queryNotebooks
					.OrderByDescending(x => x.ModifiedDate, sortOrder)
					.ThenByDescending(x => x.NotebookId);
			}
			else if (request.Sort == NotebookSort.ModifiedAsc)
			{
				queryNotebooks = queryNotebooks
					.OrderBy(x => x.ModifiedDate, sortOrder)
					.ThenBy(x => x.NotebookId);
			}
			else if (request.Sort == NotebookSort.Title)
			{
				queryNotebooks = queryNotebooks
					.OrderBy(x => GetTitleSortKey(x), stringComparer)
					.ThenBy(x => x.NotebookId);
			}
			else
			{
				// Any sort value not handled above fails before a query result is consumed.
				throw new InvalidOperationException($"Unexpected sort: {request.Sort}");
			}

			// Each predicate keeps only rows strictly after the key in the same order as above.
			// For example, with CreatedDesc and a key of ("B", 10), the row ("A", 50) is kept,
			// ("B", 9) is kept, and ("B", 10) is dropped.
			if (nextKey != null)
			{
				Func<NotebookRecord, bool> predicate;
				if (request.Sort == null)
				{
					predicate = x => x.NotebookId > nextKey.NotebookId;
				}
				else if (request.Sort == NotebookSort.CreatedDesc)
				{
#pragma warning disable SA1114 // Parameter list should follow declaration
					predicate = x => (string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) < 0) ||
#pragma warning restore SA1114 // Parameter list should follow declaration
						(
							(string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) == 0) &&
							(x.NotebookId < nextKey.NotebookId)
						);
				}
				else if (request.Sort == NotebookSort.CreatedAsc)
				{
#pragma warning disable SA1114
					predicate = x => (string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) > 0) ||
									 (
										 (string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) == 0) &&
										 (x.NotebookId > nextKey.NotebookId)
									 );
#pragma warning restore SA1114 // Parameter list should follow declaration
				}
				else if (request.Sort == NotebookSort.ModifiedDesc)
				{
#pragma warning disable SA1114 // Parameter list should follow declaration
					predicate = x => (string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) < 0) ||
#pragma warning restore SA1114 // Parameter list should follow declaration
						(
							(string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) == 0) &&
							(x.NotebookId < nextKey.NotebookId)
						);
				}
				else if (request.Sort == NotebookSort.ModifiedAsc)
				{
#pragma warning disable SA1114
					predicate = x => (string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) > 0) ||
#pragma warning restore SA1114 // Parameter list should follow declaration
						(
							(string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) == 0) &&
							(x.NotebookId > nextKey.NotebookId)
						);
				}
				else if (request.Sort == NotebookSort.Title)
				{
#pragma warning disable SA1114 // Parameter list should follow declaration
					// Compares titles with the same locale comparer used for the Title ordering,
					// so paging agrees with the sort.
					predicate = x => (stringComparer.Compare(GetTitleSortKey(x), nextKey.SortTitle) > 0) ||
#pragma warning restore SA1114 // Parameter list should follow declaration
						(
							(stringComparer.Compare(GetTitleSortKey(x), nextKey.SortTitle) == 0) &&
							(x.NotebookId > nextKey.NotebookId)
						);
				}
				else
				{
					throw new InvalidOperationException($"Unexpected sort: {request.Sort}");
				}
				queryNotebooks = queryNotebooks.Where(predicate);
			}

			// Taking one extra row shows whether another page exists: with limit 20 and 21 rows,
			// Partial is true and only 20 rows are mapped.
			queryNotebooks = queryNotebooks.Take(limit + 1);
			var notebookRecords = queryNotebooks.ToList();
			var notebooks = new List<NotebookDto>();
			// Collected in the same loop as notebooks, so the two lists line up by position for
			// the Zip below.
			var noteCountNotebookIds = fields.Contains(NotebookField.NoteCount) ? new List<string>() : null;
			foreach (var notebookRecord in notebookRecords.Take(limit))
			{
				notebooks.Add(await NotesDataUtility.GetNotebookFromRecordAsync(notebookRecord, m_userId, fields, cancellationToken).ConfigureAwait(false));
				noteCountNotebookIds?.Add(notebookRecord.ExternalId);
			}
			if (noteCountNotebookIds is { Count: > 0 })
			{
				// One grouped query fetches the counts for the whole page, with the IDs escaped
				// and inlined as literals. A notebook with no live notes has no row in the result,
				// so GetValueOrDefault gives it 0.
				var noteCountByNotebookId = connector.EnumerateNoCache<NoteCountRecord>(
					$@"
					select NotebookExternalId, count(*) as NoteCount
					from Notes
					where NotebookExternalId in ({noteCountNotebookIds.Select(EscapeSqlString).Join(", ")}) and IsDeleted = 0 and IsTrashed = 0
					group by NotebookExternalId;")
					.ToDictionary(x => x.NotebookExternalId, x => (int) x.NoteCount);
				foreach (var notebookAndId in EnumerableUtility.Zip(notebooks, noteCountNotebookIds))
					notebookAndId.First.NoteCount = noteCountByNotebookId.GetValueOrDefault(notebookAndId.Second);
			}

			// The key comes from the last returned row: with limit 20 and 21 rows, index 19 is
			// used; with 5 rows, index 4. If no rows were found or limit is 0, the incoming key is
			// returned unchanged.
			var nextKeyForResponse = notebookRecords.Count != 0 && limit != 0 ? NotesDataUtility.CreateNextNotebookKeyForNotebookRecord(notebookRecords[Math.Min(notebookRecords.Count - 1, limit - 1)], request.Sort) : nextKey;

			return new FindNotebooksResponse
			{
				Notebooks = notebooks,
				NextKey = nextKeyForResponse,
				Partial = notebookRecords.Count >= limit + 1,
			};
		}

		public async Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(string resourceId, string resourceVersion, int limit, int? next, ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource>? sources, ICollection<NoteField>? noteFields, NoteAnchorSettings? anchorSettings, IReadOnlyList<string>? filterNoteIds, CancellationToken cancellationToken)
		{
			// Each `is not (null or …)` check throws only when the setting is present and set to
			// some other value.
			if (anchorSettings?.Policy is not (null or NoteAnchorPolicy.Minimal))
				throw new ArgumentException($"An {nameof(anchorSettings)} Policy other than Minimal is not supported by this repository implementation.", nameof(anchorSettings));
			if (anchorSettings?.HtmlEncodeFormat is not (null or false))
				throw new ArgumentException($"An {nameof(anchorSettings)} HtmlEncodeFormat other than false is not supported by this repository implementation.", nameof(anchorSettings));
			if (anchorSettings?.NoteDataFormat is not (null or NoteDataFormat.Html))
				throw new ArgumentException($"An {nameof(anchorSettings)} format other than HTML is not supported by this repository implementation.", nameof(anchorSettings));

			// Cancellation is reported through IsCanceled, both before and after the query, rather
			// than by throwing.
			if (cancellationToken.IsCancellationRequested)
				return new GetNotesMarkupResponse { IsCanceled = true };

			// The repository's own text-range query for ranges (offset and length), as FindNotesAsync uses it.
			var result = await GetNotesMarkupForRangesAsync(resourceId, resourceVersion, limit, noteKindId: null, ranges.ToList(), sources.ToList(), noteFields?.ToList(), anchorSettings, filterNoteIds, cancellationToken).ConfigureAwait(false);
			if (cancellationToken.IsCancellationRequested)
				return new GetNotesMarkupResponse { IsCanceled = true };
			return result;
		}

		/// <summary>
		/// Builds a single range from startOffset to 0 when going backward, or to int.MaxValue when
		/// going forward. For example, offset 500 forward becomes (500, int.MaxValue).
		/// </summary>
		public async Task<GetNotesMarkupResponse> GetSubsequentNotesMarkupAsync(string resourceId, string resourceVersion, int limit, int? next, int startOffset, bool backward, ICollection<NoteField>? noteFields, NoteAnchorSettings? anchorSettings, IReadOnlyList<string>? filterNoteIds, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
				return new GetNotesMarkupResponse { IsCanceled = true };

			// The using block encloses the await, so the connector stays open until the markup
			// query finishes.
			using (var connector = OpenConnector())
			{
				var notesDataMapper = CreateNotesDataMapper(connector);
				var result = await NotesDataUtility.GetNotesMarkupForRangesAsync(
					notesDataMapper, resourceId, resourceVersion,
					limit, next,
					new[] { (startOffset, backward ? 0 : int.MaxValue) },
					noteFields: noteFields, anchorSettings: anchorSettings, filterNoteIds: filterNoteIds,
					cancellationToken: cancellationToken).ConfigureAwait(false);
				if (cancellationToken.IsCancellationRequested)
					return new GetNotesMarkupResponse { IsCanceled = true };
				return result;
			}
		}

		/// <summary>
		/// For each style, finds the ExternalIds of non-deleted notes that have that style and
		/// belong to the notebooks listed by the subquery, which include non-deleted Personal and
		/// Group notebooks. Results keep the input order of styles.
		/// </summary>
		public async Task<IReadOnlyList<NotesWithNoteStyle>> GetNotesWithNoteStylesAsync(IReadOnlyList<NoteStyleDto> styles, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			var notesDataMapper = CreateNotesDataMapper(connector);
			var result = new List<NotesWithNoteStyle>(styles.Count);
			foreach (var style in styles)
			{
				// Unlike the markup methods, cancellation here throws OperationCanceledException.
				cancellationToken.ThrowIfCancellationRequested();
				// Highlight must be set, because .Value on a null nullable throws
				// InvalidOperationException.
				var noteStyleId = notesDataMapper.GetNoteStyleId(NotesCoreUtility.GetInternalNoteStyleName(style.Highlight!.Value, style.MarkupStyle));

				// For a style with no highlight, notes with a null NoteStyleId also match.
				string predicate = style.Highlight is not (NoteHighlight.None)
					? $"NoteStyleId = @NoteStyleId"
					: $"(NoteStyleId = @NoteStyleId or NoteStyleId is null)";

				// The role values are inlined as integers taken from the enum, and only the style
				// ID is passed as a parameter.
				var noteIds = connector.Query<string>($@"
					select ExternalId
					from Notes
					where IsDeleted = 0 and {predicate} and
						NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and (Role in ({(int) NotebookRole.Personal}, {(int) NotebookRole.Group})));
					", ("NoteStyleId", noteStyleId));

				result.Add(new NotesWithNoteStyle { Style = style, NoteIds = noteIds });
			}

			return result;
		}

		private const string c_noteSyncIdPrefix = "note/";
		private const string c_notebookSyncIdPrefix = "notebook/";
		private const int c_maxCachedWordNumberCount = 100;

		private readonly int m_userId;
		private readonly string m_userIdAsString;
		private readonly INotesDigitalLibraryService m_digitalLibraryService;
		private readonly Func<DbConnector> m_openConnector;
		private Action? m_whenDisposed;
		private readonly NotesDataMapperCache m_cache;
		private readonly AsyncInMemoryCache<MilestonesData> m_milestonesCache;
		private readonly Dictionary<(long NotebookId, int CategoryId, int WordNumber), WordNumberSet> m_wordNumberSetsToCache;
		private DataTypePreferences? m_dataTypePreferences;
		private string? m_bibleBookOrderSql;
		/// <summary>
		/// Created with a count of one and a maximum of one, so at most one caller holds it at a
		/// time.
		/// </summary>
		private readonly SemaphoreSlim m_bibleDataTypeNamesSemaphore = new(1, 1);
	}
}
