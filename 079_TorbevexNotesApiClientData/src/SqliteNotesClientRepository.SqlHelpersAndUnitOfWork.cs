/*
 * Builds SQL fragments and parameter lists for a SQLite notes store, and implements a unit of work
 * that runs note and sync-item reads and writes on one connector inside one transaction. Text
 * spliced directly into SQL goes through EscapeSqlString or invariant number formatting. LIKE
 * patterns are escaped with backslashes and paired with the clause from GetSqlLikeEscapeSql.
 * GetNotesAsync reads notes in batches, can also gather text-range anchor lookups, and answers in
 * the order the IDs were requested. CreateNoteSyncItemAsync inserts a note row and its sync item,
 * reading each back through last_insert_rowid right after its insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.Reflection;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Comparers;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using GetNotebooksResponse = Torbevex.NotesApi.Core.GetNotebooksResponse;
using GetNoteResponse = Torbevex.NotesApi.Core.GetNoteResponse;
using GetNotesResponse = Torbevex.NotesApi.Core.GetNotesResponse;
using GetNoteStatisticsResponse = Torbevex.NotesApi.Core.GetNoteStatisticsResponse;
using GetSyncItemResponse = Torbevex.NotesApi.Core.GetSyncItemResponse;
using NoteAnchorInputFacetRecord = Torbevex.NotesApi.ClientCore.Data.NoteAnchorInputFacetRecord;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// A SQLite-based repository for Notes.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		public static int DatabaseVersion => 35;

		/// <summary>
		/// Pairs each value with a name made of the base name, an underscore and its position, so
		/// "Id" with {7, 9} yields ("Id_0", 7) and ("Id_1", 9), matching the names
		/// CreateIndexedParameterNames gives for the same name and count.
		/// </summary>
		private static IEnumerable<(string Name, object Value)> CreateIndexedSqlParameterValues<T>(string name, IEnumerable<T> values) =>
			values.Select((value, i) => (string.Format("{0}_{1}", name, i), (object) value));

		/// <summary>
		/// Yields the same indexed names without values, e.g. "Id" and 3 give Id_0, Id_1 and Id_2,
		/// so a caller can list them in SQL and bind the values separately.
		/// </summary>
		private static IEnumerable<string> CreateIndexedParameterNames(string name, int count) =>
			Enumerable.Range(0, count).Select(i => string.Format("{0}_{1}", name, i));

		/// <summary>
		/// Returns the " escape '\'" clause to be appended to a SQLite "like"/"glob" expression, if necessary.
		/// </summary>
		/// <param name="value">The value to be searched for within the "like"/"glob" pattern.</param>
		/// <returns>Zero or more characters to be appended to a SQLite "like"/"glob" expression.</returns>
		private static string GetSqlLikeEscapeSql(string value)
		{
			// The clause is needed only when the raw value holds a backslash, percent or
			// underscore, the characters EscapeSqlLike prefixes; "50%" gets it, "abc" gets an
			// empty string.
			if (value.IndexOfAny(s_sqliteLikeWildcards) != -1)
				return " escape '\\'";
			return "";
		}

		/// <summary>
		/// Backslash is doubled first so the backslashes added before % and _ are not doubled
		/// again; "a_b%" becomes "a\_b\%". It only works with the escape clause from
		/// GetSqlLikeEscapeSql for the same raw value.
		/// </summary>
		private static string EscapeSqlLike(string value) => value.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");

		/// <summary>
		/// Wraps the value in single quotes and doubles each embedded quote, so it's becomes
		/// 'it''s'; used where external IDs are spliced into "in" lists rather than bound.
		/// </summary>
		private static string EscapeSqlString(string value) => "'" + value.Replace("'", "''") + "'";

		/// <summary>
		/// Both tracker kinds forward each change to ItemChanged; the null-conditional call does
		/// nothing when no handler is attached.
		/// </summary>
		private ChangeTracker CreateLocalChangeTracker() =>
			ChangeTracker.CreateLocal(x => ItemChanged?.Invoke(this, x));

		private ChangeTracker CreateSyncChangeTracker() =>
			ChangeTracker.CreateSync(x => ItemChanged?.Invoke(this, x));

		/// <summary>
		/// Each call builds a new SQLite mapper over the given connector, wrapped in a caching
		/// mapper that shares the repository's m_cache.
		/// </summary>
		private INotesDataMapper CreateNotesDataMapper(DbConnector connector) => new CachedNotesDataMapper(new SqliteNotesDataMapper(connector), m_cache);

		private static void GetTextRangeLookupsForNotes(
			DbConnector connector,
			ICollection<long> noteIds,
			Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>> textRangeLookupsByNoteId,
			NoteAnchorSettings anchorSettings
		)
		{
			// A null dictionary means the caller wants no lookups, and an empty ID list would
			// produce an invalid "in ()" clause, so both return early.
			if (textRangeLookupsByNoteId == null || noteIds.Count == 0)
				return;
			// Only ranges with a non-negative offset are read; the left outer join keeps ranges
			// without a facet reference, giving them a null Reference.
			foreach (var row in connector.EnumerateNoCache<(long NoteId, int AnchorIndex, int Offset, int PastEnd, string Reference, string Version)>(@"
					select tr.NoteId, tr.AnchorIndex, tr.Offset, tr.PastEnd, fr.Reference, rv.Version
					from NoteAnchorTextRanges tr
					inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
					left outer join NoteAnchorFacetReferences fr on tr.NoteId = fr.NoteId and tr.AnchorIndex = fr.AnchorIndex
					where tr.NoteId in (" + StringUtility.Join(noteIds.Select(x => x.ToInvariantString()), ", ") + @") and tr.Offset >= 0;"
			))
			{
				var lookups = textRangeLookupsByNoteId.GetOrAddValue(row.NoteId);
				var anchorIndex = row.AnchorIndex;
				// The settings choose which parts are filled: TextRangeTargetFields controls
				// version, offset and length, TextRangeReferenceField the reference. Length is
				// PastEnd minus Offset, so a range from 10 to 25 gives 15.
				var lookup = new NoteAnchorTextRangeLookupDto
				{
					Version = anchorSettings.TextRangeTargetFields ? row.Version : null,
					Offset = anchorSettings.TextRangeTargetFields ? row.Offset : (int?) null,
					Length = anchorSettings.TextRangeTargetFields ? row.PastEnd - row.Offset : (int?) null,
					Reference = anchorSettings.TextRangeReferenceField ? row.Reference : null,
				};
				lookups.Add((anchorIndex, lookup));
			}
		}

		/// <summary>
		/// Returns an extra condition on alias n, so the caller's query must select from Notes as
		/// n. Null means no filter and gives an empty string; an empty list, or IDs matching no
		/// rows, give " and 0", which makes the where clause false.
		/// </summary>
		private static string CreateAndFilterNoteIdsSql(IReadOnlyList<string> filterNoteIds, DbConnector connector)
		{
			if (filterNoteIds == null)
				return "";

			var noteIds = filterNoteIds.Count == 0 ? Array.Empty<long>() : connector.Query<long>($@"select NoteId from Notes where ExternalId in ({StringUtility.Join(filterNoteIds.Select(EscapeSqlString), ", ")});");
			if (noteIds.Count == 0)
				return " and 0";
			return $@" and n.NoteId in ({StringUtility.Join(noteIds.Select(x => x.ToInvariantString()), ",")})";
		}

		private Logger Log { get; }

		private static readonly string s_noteColumnsSql = StringUtility.Join(DtoInfo.GetInfo<NoteRecord>().Properties.Select(x => $@"n.{x.Name}"), ", ");
		private static readonly string s_notebookColumnsSql = StringUtility.Join(DtoInfo.GetInfo<NotebookRecord>().Properties.Select(x => $@"nb.{x.Name}"), ", ");
		private static readonly string s_syncItemColumnsSql = StringUtility.Join(DtoInfo.GetInfo<SyncItemRecord>().Properties.Select(x => $@"s.{x.Name}"), ", ");
		private static readonly char[] s_sqliteLikeWildcards = new[] { '\\', '%', '_' };
		/// <summary>
		/// Returns the tracker already in the list for this note ID or creates, registers and
		/// returns a sync tracker, so repeated calls with one ID share one tracker; the search is
		/// linear.
		/// </summary>
		private ChangeTracker GetNoteTracker(string noteId, List<ChangeTracker> trackers)
		{
			var changeTracker = trackers.FirstOrDefault(x => x.NoteId == noteId);
			if (changeTracker == null)
			{
				changeTracker = CreateSyncChangeTracker();
				changeTracker.NoteId = noteId;
				trackers.Add(changeTracker);
			}

			return changeTracker;
		}

		/// <summary>
		/// Same as GetNoteTracker but keyed on NotebookId.
		/// </summary>
		private ChangeTracker GetNotebookTracker(string notebookId, List<ChangeTracker> trackers)
		{
			var changeTracker = trackers.FirstOrDefault(x => x.NotebookId == notebookId);
			if (changeTracker == null)
			{
				changeTracker = CreateSyncChangeTracker();
				changeTracker.NotebookId = notebookId;
				trackers.Add(changeTracker);
			}

			return changeTracker;
		}

		/// <summary>
		/// Carries one note's anchor record lists and the nullable IDs of its anchor targets; it
		/// has no logic of its own.
		/// </summary>
		private sealed class NoteAnchorData
		{
			public long NoteId { get; set; }
			public int RefCount { get; set; }
			public List<NoteAnchorTextRangeRecord> TextRangeRecords { get; set; }
			public List<NoteAnchorReferenceRecord> ReferenceRecords { get; set; }
			public List<NoteAnchorHeadwordRecord> HeadwordRecords { get; set; }
			public List<NoteAnchorFacetReferenceRecord> FacetReferenceRecords { get; set; }
			public int? AnchorResourceIdId { get; set; }
			public int? AnchorDataTypeId { get; set; }
			public int? AnchorBibleBook { get; set; }
			public int? AnchorLanguageId { get; set; }
			public int? AnchorWorkflowTemplateIdId { get; set; }
			public int? AnchorWorkflowKeyId { get; set; }
			public int? AnchorGuideSectionId { get; set; }
			public int? AnchorInputIdId { get; set; }
		}

		private sealed partial class SqliteUnitOfWork : INotesCommonUnitOfWork
		{
			private readonly SqliteNotesClientRepository m_repository;
			private readonly DbConnector m_connector;
			private readonly IDisposable m_transaction;
			private readonly List<ChangeTracker> m_trackers;

			/// <summary>
			/// Opens the connector and begins the transaction before construction, so every
			/// operation of the unit shares them. Nothing is awaited, so this runs synchronously
			/// and never checks the token.
			/// </summary>
			public static async Task<INotesCommonUnitOfWork> CreateAsync(SqliteNotesClientRepository repository, CancellationToken cancellationToken)
			{
				var syncItemChangeTracker = repository.CreateLocalChangeTracker();
				var connector = repository.OpenConnector();
				var disposeTransaction = connector.BeginTransaction();
				return new SqliteUnitOfWork(repository, connector, disposeTransaction, syncItemChangeTracker);
			}

			// GetNotes

			// note: this method currently only returns what is in the database, so modified objects must be saved before calling this method.

			public async Task<IReadOnlyList<GetNoteResponse>> GetNotesAsync(IReadOnlyList<string> externalIds, ICollection<NoteField> fields, NoteAnchorSettings anchorSettings, bool includeHidden, CancellationToken cancellationToken)
			{
				// Duplicate IDs are accepted and each gets its own response.
				if (externalIds.Count == 0)
					throw new ArgumentException("Must specify at least one ID.", nameof(externalIds));

				// NoteId and ExternalId are always read because records are keyed by ExternalId
				// and responses and lookups need NoteId; the set keeps field-driven columns from
				// repeating them.
				var noteColumns = new HashSet<string> { "NoteId", "ExternalId" };
				NotesDataUtility.AddNoteRecordColumnsForFields(noteColumns, fields);
				var noteColumnsSql = StringUtility.Join(noteColumns.Select(x => $@"n.{x}"), ", ");

				// Null here also makes noteIds null in every batch, so no anchor query runs.
				var textRangeLookupsByNoteId = NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(fields, anchorSettings) ? new Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>>() : null;
				var records = new Dictionary<string, NoteRecord>();

				foreach (var externalIdBatch in externalIds.EnumerateBatches(c_maxCachedWordNumberCount))
				{
					cancellationToken.ThrowIfCancellationRequested();

					var noteIds = textRangeLookupsByNoteId != null ? new List<long>() : null;

					// Unless includeHidden, deleted notes are dropped, and a note is kept only if
					// it is trashed or its notebook ID is empty or names a notebook neither
					// deleted nor trashed. The "select ''" lets notes outside any notebook
					// through; an untrashed note in a trashed notebook is excluded.
					foreach (var record in m_connector.EnumerateNoCache<NoteRecord>(@"
						select " + noteColumnsSql + @"
						from Notes n
						where ExternalId in (" + StringUtility.Join(externalIdBatch.Select(EscapeSqlString), ", ") + @")" + (includeHidden ? "" : " and IsDeleted = 0 and (IsTrashed = 1 or NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0))") + @";"
					))
					{
						records[record.ExternalId] = record;
						noteIds?.Add(record.NoteId);
					}

					// Lookups are fetched per batch, only for notes found in that batch.
					if (noteIds?.Count > 0)
						GetTextRangeLookupsForNotes(m_connector, noteIds, textRangeLookupsByNoteId, anchorSettings);
				}

				var responses = new List<GetNoteResponse>();
				// Responses follow the requested order; IDs not found or filtered out get an
				// IsNoteMissing entry.
				foreach (var id in externalIds)
				{
					var record = records.GetValueOrDefault(id);
					if (record == null)
					{
						responses.Add(new GetNoteResponse { IsNoteMissing = true });
						continue;
					}

					// With null fields no DTO is built and the response carries only NoteId.
					var noteDto = fields == null ? null : await NotesDataUtility.GetNoteFromRecordAsync(record, m_repository.m_userId, fields, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false);
					NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, record.NoteId, noteDto);
					responses.Add(new GetNoteResponse
					{
						NoteId = record.NoteId,
						Note = noteDto,
					});
				}

				return responses;
			}

			// note sync

			public async Task<GetSyncItemResponse> GetNoteSyncItemAsync(long noteId, SyncItemKind kind, CancellationToken cancellationToken)
			{
				var (noteRecord, syncItemRecord) = m_connector.QueryFirstOrDefault<(NoteRecord, SyncItemRecord)>(@"
					select " + s_noteColumnsSql + @", null, " + s_syncItemColumnsSql + @"
					from Notes n
					left outer join SyncItems s on n.NoteId = s.NoteId and s.Kind = @Kind
					where n.NoteId = @NoteId;",
					("NoteId", noteId),
					("Kind", SyncItemKindMapper.Map(kind))
				);
				// A note that exists but has no sync item of this kind still returns its role,
				// with a null Item.
				if (noteRecord == null)
					return new GetSyncItemResponse { IsDocMissing = true };

				return new GetSyncItemResponse { Item = syncItemRecord == null ? null : await NotesDataUtility.MapToSyncItemAsync(syncItemRecord, noteRecord, m_repository.m_userId, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false), DocRole = noteRecord.Role };
			}

			// create

			public async Task<SyncItemDto> CreateNoteSyncItemAsync(NoteHeadingDto heading, CancellationToken cancellationToken)
			{
				var userIdAsString = m_repository.m_userIdAsString;
				// The new note starts deleted, untrashed, outside any notebook and with Editor
				// role; CreatedBy and ModifiedBy are stored as null when the creator is the
				// current user, and the modified date equals the creation date.
				m_connector.Execute(@"
					insert into Notes (ExternalId, RevisionToken, ImportId, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy, IsTrashed, IsDeleted, Kind, NotebookExternalId, Role)
					values (@ExternalId, @RevisionToken, @ImportId, @CreatedDate, @CreatedBy, @ModifiedDate, @ModifiedBy, @IsTrashed, @IsDeleted, @Kind, @NotebookExternalId, @Role);",
					("ExternalId", heading.ExternalId),
					("RevisionToken", NotesCoreUtility.CreateGuidString()),
					("ImportId", heading.ImportId),
					("CreatedDate", heading.Created),
					("CreatedBy", heading.CreatedBy != userIdAsString ? heading.CreatedBy : null),
					("ModifiedDate", heading.Created),
					("ModifiedBy", heading.CreatedBy != userIdAsString ? heading.CreatedBy : null),
					("IsTrashed", false),
					("IsDeleted", true),
					("Kind", NoteKindIdMapper.Map(heading.NoteKind.GetValueOrDefault().MapNoteKind())),
					("NotebookExternalId", ""),
					("Role", RoleId.Editor)
				);

				// Only these seven columns are reported to the local tracker; ImportId, IsTrashed,
				// IsDeleted, NotebookExternalId and Role are written but not reported.
				GetLocalChangeTrackerForNote(heading.ExternalId).AddColumnNames(nameof(NoteRecord.ExternalId), nameof(NoteRecord.RevisionToken), nameof(NoteRecord.CreatedDate), nameof(NoteRecord.CreatedBy), nameof(NoteRecord.ModifiedDate), nameof(NoteRecord.ModifiedBy), nameof(NoteRecord.Kind));

				// Must run before the SyncItems insert, because last_insert_rowid then refers to
				// the sync item row instead.
				var record = m_connector.QueryFirst<NoteRecord>(@"
					select " + s_noteColumnsSql + @"
					from Notes n
					where NoteId = last_insert_rowid();");

				// The sync item mirrors the note: kind Doc, deleted, sync state 1 and the creation
				// time as ModifiedUtc.
				m_connector.Execute(@"
					insert into SyncItems (Kind, NoteId, ModifiedUtc, SyncState, IsDeleted)
					values (@Kind, @NoteId, @ModifiedUtc, @SyncState, @IsDeleted);",
					("Kind", SyncItemKindMapper.Map(SyncItemKind.Doc)),
					("NoteId", record.NoteId),
					("ModifiedUtc", heading.Created),
					("SyncState", 1),
					("IsDeleted", true));

				// Here last_insert_rowid refers to the sync item just inserted, which is mapped
				// together with the note record read earlier.
				return await NotesDataUtility.MapToSyncItemAsync(m_connector.QueryFirstOrDefault<SyncItemRecord>(@"
					select " + s_syncItemColumnsSql + @"
					from SyncItems s
					where SyncItemId = last_insert_rowid();"), record, m_repository.m_userId, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false);
			}
		}
	}
}
