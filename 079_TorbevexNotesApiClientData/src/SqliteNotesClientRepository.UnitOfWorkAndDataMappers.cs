/*
 * Applies incoming sync items to the local Sqlite store inside one unit of work, and maps lookup
 * names to integer ids. TryUpdateNoteSyncItemAsync reads the note and its sync row, updates or
 * inserts that row, then passes the item to the repository's UpdateNoteAsync. Each affected note
 * gets one change tracker, shared for the life of the unit of work. Changes are committed only
 * through FinishAsync; Dispose then releases the transaction, the connector and the trackers. The
 * mappers turn names into ids, inserting a row when one is missing. A caching wrapper keeps
 * results in dictionaries that can be shared by any number of mapper instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Json;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// A local Sqlite data store for synchronizing and performing basic CRUD activities on Notes.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>
	{
		private sealed partial class SqliteUnitOfWork : INotesCommonUnitOfWork, IDisposable
		{
			/// <summary>
			/// Returns false only when the update of an existing SyncItems row matched no rows; in
			/// that case the note itself is left untouched. Missing notes or note headings throw
			/// instead of returning false.
			/// </summary>
			public async Task<bool> TryUpdateNoteSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken)
			{
				// The note's key comes from the item's sync id, and the sync id's Kind chooses
				// which SyncItems row belongs to this item.
				SyncId syncId = SyncItemUtility.GetSyncId(item);
				long docId = NotesCoreUtility.GetDocId(syncId);
				SyncItemKind itemKind = syncId.Kind;

				// The left outer join still returns the note row when it has no sync row of this
				// kind. That case leaves the second record null, which is handled below.
				var record = m_connector.QueryFirst<(NoteRecord, SyncItemRecord)>(@"
					select " + s_noteColumnsSql + @", null, " + s_syncItemColumnsSql + @"
					from Notes n
					left outer join SyncItems s on n.NoteId = s.NoteId and s.Kind = @Kind
					where n.NoteId = @NoteId;", ("NoteId", docId), ("Kind", SyncItemKindMapper.Map(itemKind)));

				NoteRecord dbNote = record.Item1;
				SyncItemRecord dbItem = record.Item2;

				// The tracker is fetched before any write so that every column change made for
				// this note in this unit of work lands on one tracker.
				var localChangeTracker = GetLocalChangeTrackerForNote(dbNote.ExternalId);

				// A null sync record means this note has no row of this kind yet, so a new record
				// is built and later inserted.
				if (dbItem is null)
				{
					// The Note-kind row is the note heading. Other kinds can be created on demand,
					// but the heading must already exist.
					if (itemKind == SyncItemKind.Note)
						throw new InvalidOperationException("Missing note heading for '" + item.Id + "'.");

					// New rows of other kinds take their SyncDocId from the note's heading row.
					// Here the heading is known to exist, because the kind is not Note and the
					// read did not fail.
					string syncDocId = m_connector.QueryFirstOrDefault<string>(@"
						select SyncDocId
						from SyncItems
						where NoteId = @NoteId and Kind = @Kind;", ("NoteId", docId), ("Kind", SyncItemKindMapper.Map(SyncItemKind.Note)));

					dbItem = new SyncItemRecord
					{
						Kind = itemKind,
						NoteId = docId,
						SyncDocId = syncDocId,
					};
				}

				// A null IsDeleted on the incoming item is stored as not deleted.
				dbItem.IsDeleted = item.Sync.IsDeleted ?? false;
				dbItem.ModifiedUtc = item.Sync.Modified;

				// The item must belong to this repository's user; items from another user are
				// rejected before anything is written.
				Verify.IsTrue(item.Sync.User == m_repository.m_userIdAsString);

				// The editor is cleared and the state set to Modified for both the update path and
				// the insert path.
				dbItem.LastEditorId = null;
				dbItem.SyncState = SyncState.Modified;

				// A record loaded from the database has a positive SyncItemId. A record built
				// above keeps the default of 0 and takes the insert branch.
				if (dbItem.SyncItemId > 0)
				{
					int count = m_connector.Execute(@"
						update SyncItems set
							IsDeleted = @IsDeleted,
							ModifiedUtc = @ModifiedUtc,
							LastEditorId = @LastEditorId,
							SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("IsDeleted", dbItem.IsDeleted),
						("ModifiedUtc", dbItem.ModifiedUtc),
						("LastEditorId", dbItem.LastEditorId),
						("SyncState", dbItem.SyncState),
						("SyncItemId", dbItem.SyncItemId));

					// Zero rows means the row read above no longer exists under that id, so the
					// caller is told the update did not apply.
					if (count == 0)
						return false;

					// SyncItemId identifies a single row, so any count other than 0 or 1 fails
					// this check.
					Verify.IsTrue(count == 1);
				}
				else
				{
					// No SyncItemId is supplied here; the database assigns it when the row is
					// inserted.
					m_connector.Execute(@"
						insert into SyncItems (NoteId, Kind, IsDeleted, SyncDocId, SyncState, ModifiedUtc, LastEditorId)
						values (@NoteId, @Kind, @IsDeleted, @SyncDocId, @SyncState, @ModifiedUtc, @LastEditorId);",
						("NoteId", dbItem.NoteId),
						("Kind", SyncItemKindMapper.Map(dbItem.Kind)),
						("IsDeleted", dbItem.IsDeleted),
						("SyncDocId", dbItem.SyncDocId),
						("SyncState", dbItem.SyncState),
						("ModifiedUtc", dbItem.ModifiedUtc),
						("LastEditorId", dbItem.LastEditorId));
				}
				// The note columns are updated only after its sync row is written, and they use
				// the same connector and tracker as the steps above.
				await m_repository.UpdateNoteAsync(m_connector, dbNote, itemKind, item, localChangeTracker, false, cancellationToken).ConfigureAwait(false);
				return true;
			}

			/// <summary>
			/// Runs synchronously despite the async signature. If no note has that ExternalId,
			/// nothing is updated, but RevisionToken is still added to that id's tracker.
			/// </summary>
			public async Task SetNoteRevisionAsync(string externalId, string revision, CancellationToken cancellationToken)
			{
				m_connector.Execute(@"
					update Notes
					set RevisionToken = @RevisionToken
					where ExternalId = @ExternalId;",
					("RevisionToken", revision), ("ExternalId", externalId));
				// Recording the column name puts the revision change on the note's tracker
				// alongside the other edits in this unit of work.
				GetLocalChangeTrackerForNote(externalId).AddColumnName("RevisionToken");
			}

			/// <summary>
			/// Returns the notebook's notes that are not deleted and whose IsTrashed is 0 or 1,
			/// sorted by Rank in memory. OrderBy is stable, so for ranks (3, 1, 3) the result is 1,
			/// 3, 3 and the two 3s keep their query order.
			/// </summary>
			public async Task<List<(long docId, long rank)>> GetNotebookNoteRanksAsync(string notebookId, CancellationToken cancellationToken)
			{
				return m_connector.Enumerate<(long NoteId, long Rank)>(@"
					select NoteId, Rank
					from Notes
					where NotebookExternalId = @NotebookExternalId and IsDeleted = 0 and IsTrashed in (0, 1);",
					("NotebookExternalId", notebookId))
					.OrderBy(x => x.Rank)
					.ToList();
			}

			/// <summary>
			/// This is the only commit in the unit of work; work done without calling it is not
			/// committed here.
			/// </summary>
			public async Task FinishAsync(CancellationToken cancellationToken)
			{
				m_connector.CommitTransaction();
			}

			/// <summary>
			/// The transaction is disposed before the connector it was begun on, and the trackers
			/// are disposed last.
			/// </summary>
			public void Dispose()
			{
				m_transaction.Dispose();
				m_connector.Dispose();
				foreach (var tracker in m_trackers)
					tracker.Dispose();
			}

			/// <summary>
			/// The tracker list starts empty and fills lazily through GetLocalChangeTrackerForNote.
			/// </summary>
			private SqliteUnitOfWork(SqliteNotesClientRepository repository, DbConnector connector, IDisposable transaction, ChangeTracker tracker)
			{
				m_repository = repository;
				m_transaction = transaction;
				m_connector = connector;
				m_trackers = new List<ChangeTracker>();
			}

			/// <summary>
			/// Searches the trackers by ExternalId and creates one only on first use, so there is
			/// at most one tracker per note id. The search is a linear scan over the trackers
			/// already created.
			/// </summary>
			private ChangeTracker GetLocalChangeTrackerForNote(string noteId)
			{
				var tracker = m_trackers.FirstOrDefault(x => x.NoteId == noteId);
				if (tracker is null)
				{
					tracker = m_repository.CreateLocalChangeTracker();
					tracker.NoteId = noteId;
					m_trackers.Add(tracker);
				}
				return tracker;
			}
		}

		/// <summary>
		/// Holds separate maps for each direction, so caching a name-to-id result does not fill the
		/// id-to-name map. Concurrent dictionaries let mapper instances on several threads share
		/// one cache.
		/// </summary>
		private sealed class NotesDataMapperCache
		{
			public readonly ConcurrentDictionary<int, string> NoteIndicatorNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteIndicatorIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> NoteColorNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteColorIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> NoteStyleNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteStyleIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<(string, string), long> ResourceVersionIds = new ConcurrentDictionary<(string, string), long>();
			public readonly ConcurrentDictionary<int, string> DataTypeNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> DataTypeIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> LanguageNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> LanguageIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> ResourceIds = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> ResourceIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> WorkflowTemplateIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> WorkflowKeyIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> GuideSections = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> GuideSectionIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> InputIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> TagIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, string> CachedStrings = new ConcurrentDictionary<string, string>();
		}

		/// <summary>
		/// Wraps another mapper and keeps its results in the shared cache. When a key is missing,
		/// GetOrAdd calls the inner mapper, and under contention that call may run more than once
		/// for the same key.
		/// </summary>
		private sealed class CachedNotesDataMapper : INotesDataMapper
		{
			public CachedNotesDataMapper(INotesDataMapper inner, NotesDataMapperCache cache)
			{
				m_inner = inner;
				m_cache = cache;
			}

			/// <summary>
			/// Id-to-name lookups never expire, so a name is read from the database at most once
			/// per cache unless concurrent misses race.
			/// </summary>
			public string GetNoteIndicatorName(int id) => m_cache.NoteIndicatorNames.GetOrAdd(id, m_inner.GetNoteIndicatorName);
			public int GetNoteIndicatorId(string name) => m_cache.NoteIndicatorIds.GetOrAdd(name, m_inner.GetNoteIndicatorId);
			public string GetNoteColorName(int id) => m_cache.NoteColorNames.GetOrAdd(id, m_inner.GetNoteColorName);
			public int GetNoteColorId(string name) => m_cache.NoteColorIds.GetOrAdd(name, m_inner.GetNoteColorId);
			public string GetNoteStyleName(int id) => m_cache.NoteStyleNames.GetOrAdd(id, m_inner.GetNoteStyleName);
			public int GetNoteStyleId(string name) => m_cache.NoteStyleIds.GetOrAdd(name, m_inner.GetNoteStyleId);

			/// <summary>
			/// Only non-null results are cached. A lookup with createIfMissing false that finds
			/// nothing is sent to the inner mapper again on the next call, while a cached id is
			/// returned whatever createIfMissing says.
			/// </summary>
			public long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing)
			{
				if (m_cache.ResourceVersionIds.TryGetValue((resourceId, resourceVersion), out var id))
					return id;
				var result = m_inner.TryGetResourceVersionId(resourceId, resourceVersion, createIfMissing);
				if (result is not null)
					m_cache.ResourceVersionIds.TryAdd((resourceId, resourceVersion), result.Value);
				return result;
			}

			/// <summary>
			/// Same caching rule as above: a missing data type is looked up again on each call
			/// until the inner mapper returns an id.
			/// </summary>
			public int? TryGetDataTypeId(string dataTypeName, bool createIfMissing)
			{
				if (m_cache.DataTypeIds.TryGetValue(dataTypeName, out var id))
					return id;
				var result = m_inner.TryGetDataTypeId(dataTypeName, createIfMissing);
				if (result is not null)
					m_cache.DataTypeIds.TryAdd(dataTypeName, result.Value);
				return result;
			}

			public int? TryGetLanguageId(string languageName, bool createIfMissing)
			{
				if (m_cache.LanguageIds.TryGetValue(languageName, out var id))
					return id;
				var result = m_inner.TryGetLanguageId(languageName, createIfMissing);
				if (result is not null)
					m_cache.LanguageIds.TryAdd(languageName, result.Value);
				return result;
			}

			public int? TryGetResourceIdId(string resourceId, bool createIfMissing)
			{
				if (m_cache.ResourceIdIds.TryGetValue(resourceId, out var id))
					return id;
				var result = m_inner.TryGetResourceIdId(resourceId, createIfMissing);
				if (result is not null)
					m_cache.ResourceIdIds.TryAdd(resourceId, result.Value);
				return result;
			}

			/// <summary>
			/// Workflow template ids follow the same rule, using the WorkflowTemplateIdIds map.
			/// </summary>
			public int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing)
			{
				if (m_cache.WorkflowTemplateIdIds.TryGetValue(templateId, out var id))
					return id;
				var result = m_inner.TryGetWorkflowTemplateIdId(templateId, createIfMissing);
				if (result is not null)
					m_cache.WorkflowTemplateIdIds.TryAdd(templateId, result.Value);
				return result;
			}

			public int? TryGetWorkflowKeyId(string key, bool createIfMissing)
			{
				if (m_cache.WorkflowKeyIds.TryGetValue(key, out var id))
					return id;
				var result = m_inner.TryGetWorkflowKeyId(key, createIfMissing);
				if (result is not null)
					m_cache.WorkflowKeyIds.TryAdd(key, result.Value);
				return result;
			}

			public int? TryGetGuideSectionId(string key, bool createIfMissing)
			{
				if (m_cache.GuideSectionIds.TryGetValue(key, out var id))
					return id;
				var result = m_inner.TryGetGuideSectionId(key, createIfMissing);
				if (result is not null)
					m_cache.GuideSectionIds.TryAdd(key, result.Value);
				return result;
			}

			public int? TryGetInputIdId(string key, bool createIfMissing)
			{
				if (m_cache.InputIdIds.TryGetValue(key, out var id))
					return id;
				var result = m_inner.TryGetInputIdId(key, createIfMissing);
				if (result is not null)
					m_cache.InputIdIds.TryAdd(key, result.Value);
				return result;
			}

			/// <summary>
			/// Tag ids follow the same rule; once a tag's id is stored it is never looked up again
			/// through this wrapper.
			/// </summary>
			public int? TryGetTagId(string tagText, bool createIfMissing)
			{
				if (m_cache.TagIds.TryGetValue(tagText, out var id))
					return id;
				var result = m_inner.TryGetTagId(tagText, createIfMissing);
				if (result is not null)
					m_cache.TagIds.TryAdd(tagText, result.Value);
				return result;
			}

			public string GetDataTypeName(int id) => m_cache.DataTypeNames.GetOrAdd(id, m_inner.GetDataTypeName);
			public string GetLanguageName(int id) => m_cache.LanguageNames.GetOrAdd(id, m_inner.GetLanguageName);
			public string GetResourceId(int id) => m_cache.ResourceIds.GetOrAdd(id, m_inner.GetResourceId);
			public string GetGuideSection(int id) => m_cache.GuideSections.GetOrAdd(id, m_inner.GetGuideSection);
			/// <summary>
			/// Each distinct value is stored once, so later calls with an equal string return the
			/// instance held in the cache.
			/// </summary>
			public string GetCachedString(string value) => m_cache.CachedStrings.GetOrAdd(value, m_inner.GetCachedString);

			/// <summary>
			/// Anchor queries depend on range, direction and filters, so they are passed straight
			/// through and never cached.
			/// </summary>
			public IReadOnlyList<(int Offset, int PastEnd, NoteRecord Note)> GetTextRangeAnchors(long resourceVersionId, int offset, int pastEnd, bool backward,
				IReadOnlyCollection<string> noteColumns, IReadOnlyList<string> filterNoteIds) =>
				m_inner.GetTextRangeAnchors(resourceVersionId, offset, pastEnd, backward, noteColumns, filterNoteIds);

			private readonly INotesDataMapper m_inner;
			private readonly NotesDataMapperCache m_cache;
		}

		private sealed partial class SqliteNotesDataMapper : INotesDataMapper
		{
			/// <summary>
			/// Every instance lookup below runs on this connector, and any transaction already open
			/// on it is joined rather than replaced.
			/// </summary>
			public SqliteNotesDataMapper(DbConnector connector)
			{
				m_connector = connector;
			}

			public string GetNoteIndicatorName(int id)
			{
				return m_connector.QueryFirst<string>("select Name from NoteIndicators where NoteIndicatorId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Get-or-create: an empty name is rejected. A transaction is begun only if none is
			/// active, so the select and insert run together, and it is committed only by the call
			/// that began it. When the name already exists, the using block disposes the unused
			/// transaction without a commit, since nothing was written.
			/// </summary>
			public int GetNoteIndicatorId(string name)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				bool isNewTransaction = m_connector.Transaction is null;
				using (isNewTransaction ? m_connector.BeginTransaction() : null)
				{
					int? noteIndicatorId = (int?) m_connector.QueryFirstOrDefault<long?>("select NoteIndicatorId from NoteIndicators where Name = @Name;", ("Name", name));

					if (noteIndicatorId is not null)
						return noteIndicatorId.Value;

					// last_insert_rowid returns the id of the row just inserted. For example, the
					// first call with a new name gets the new row's id, and a second call finds
					// that row through the select above.
					noteIndicatorId = (int) m_connector.QueryFirst<long>("insert into NoteIndicators (Name) values (@Name); select last_insert_rowid();", ("Name", name));

					if (isNewTransaction)
						m_connector.CommitTransaction();

					return noteIndicatorId.Value;
				}
			}

			public string GetNoteColorName(int id)
			{
				return m_connector.QueryFirst<string>("select Name from NoteColors where NoteColorId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Same get-or-create pattern as GetNoteIndicatorId, applied to NoteColors.
			/// </summary>
			public int GetNoteColorId(string name)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				bool isNewTransaction = m_connector.Transaction is null;
				using (isNewTransaction ? m_connector.BeginTransaction() : null)
				{
					int? noteColorId = (int?) m_connector.QueryFirstOrDefault<long?>("select NoteColorId from NoteColors where Name = @Name;", ("Name", name));

					if (noteColorId is not null)
						return noteColorId.Value;

					noteColorId = (int) m_connector.QueryFirst<long>("insert into NoteColors (Name) values (@Name); select last_insert_rowid();", ("Name", name));

					if (isNewTransaction)
						m_connector.CommitTransaction();

					return noteColorId.Value;
				}
			}

			public string GetNoteStyleName(int id)
			{
				return m_connector.QueryFirst<string>("select Name from NoteStyles where NoteStyleId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Delegates to the static overload so code holding only a connector can resolve style
			/// ids the same way.
			/// </summary>
			public int GetNoteStyleId(string name) => GetNoteStyleId(name, m_connector);

			/// <summary>
			/// Same get-or-create pattern applied to NoteStyles, using the given connector's
			/// transaction state.
			/// </summary>
			public static int GetNoteStyleId(string name, DbConnector connector)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				bool isNewTransaction = connector.Transaction is null;
				using (isNewTransaction ? connector.BeginTransaction() : null)
				{
					int? noteStyleId = (int?) connector.QueryFirstOrDefault<long?>("select NoteStyleId from NoteStyles where Name = @Name;", ("Name", name));

					if (noteStyleId is not null)
						return noteStyleId.Value;

					noteStyleId = (int) connector.QueryFirst<long>("insert into NoteStyles (Name) values (@Name); select last_insert_rowid();", ("Name", name));

					if (isNewTransaction)
						connector.CommitTransaction();

					return noteStyleId.Value;
				}
			}

			public long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing)
				=> TryGetResourceVersionId(resourceId, resourceVersion, createIfMissing, m_connector);

			/// <summary>
			/// A transaction is begun only when creation is allowed and none is active, so pure
			/// lookups run without one. With createIfMissing false a missing pair returns null;
			/// otherwise the pair is inserted and its new id returned.
			/// </summary>
			public static long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing, DbConnector connector)
			{
				long? resourceVersionId;

				bool isNewTransaction = createIfMissing && connector.Transaction is null;
				using (isNewTransaction ? connector.BeginTransaction() : null)
				{
					resourceVersionId = connector.QueryFirstOrDefault<long?>("select ResourceVersionId from ResourceVersions where ResourceId = @ResourceId and Version = @Version;",
						("ResourceId", resourceId), ("Version", resourceVersion));

					if (!createIfMissing || resourceVersionId is not null)
						return resourceVersionId;

					resourceVersionId = connector.QueryFirst<long>("insert into ResourceVersions (ResourceId, Version) values (@ResourceId, @Version); select last_insert_rowid();",
						("ResourceId", resourceId), ("Version", resourceVersion));

					if (isNewTransaction)
						connector.CommitTransaction();
				}

				return resourceVersionId;
			}

			/// <summary>
			/// The ResourceVersionId pattern applied to DataTypes; the id is read as long and
			/// narrowed to int.
			/// </summary>
			public int? TryGetDataTypeId(string dataTypeName, bool createIfMissing)
			{
				int? dataTypeId;

				bool isNewTransaction = createIfMissing && m_connector.Transaction is null;
				using (isNewTransaction ? m_connector.BeginTransaction() : null)
				{
					dataTypeId = (int?) m_connector.QueryFirstOrDefault<long?>("select DataTypeId from DataTypes where Name = @Name;",
						("Name", dataTypeName));

					if (!createIfMissing || dataTypeId is not null)
						return dataTypeId;

					dataTypeId = (int) m_connector.QueryFirst<long>("insert into DataTypes (Name) values (@Name); select last_insert_rowid();",
						("Name", dataTypeName));

					if (isNewTransaction)
						m_connector.CommitTransaction();
				}

				return dataTypeId;
			}

			/// <summary>
			/// The same pattern applied to Languages: null when missing and createIfMissing is
			/// false, otherwise the existing or newly inserted id.
			/// </summary>
			public int? TryGetLanguageId(string languageName, bool createIfMissing)
			{
				int? languageId;

				bool isNewTransaction = createIfMissing && m_connector.Transaction is null;
				using (isNewTransaction ? m_connector.BeginTransaction() : null)
				{
					languageId = (int?) m_connector.QueryFirstOrDefault<long?>("select LanguageId from Languages where Name = @Name;",
						("Name", languageName));

					if (!createIfMissing || languageId is not null)
						return languageId;

					languageId = (int) m_connector.QueryFirst<long>("insert into Languages (Name) values (@Name); select last_insert_rowid();",
						("Name", languageName));

					if (isNewTransaction)
						m_connector.CommitTransaction();
				}

				return languageId;
			}

			/// <summary>
			/// The same pattern applied to ResourceIds, keyed by the ResourceId string.
			/// </summary>
			public int? TryGetResourceIdId(string resourceId, bool createIfMissing)
			{
				int? resourceIdId;

				bool isNewTransaction = createIfMissing && m_connector.Transaction is null;
				using (isNewTransaction ? m_connector.BeginTransaction() : null)
				{
					resourceIdId = (int?) m_connector.QueryFirstOrDefault<long?>("select ResourceIdId from ResourceIds where ResourceId = @ResourceId;",
						("ResourceId", resourceId));

					if (!createIfMissing || resourceIdId is not null)
						return resourceIdId;

					resourceIdId = (int) m_connector.QueryFirst<long>("insert into ResourceIds (ResourceId) values (@ResourceId); select last_insert_rowid();",
						("ResourceId", resourceId));

					if (isNewTransaction)
						m_connector.CommitTransaction();
				}

				return resourceIdId;
			}

			/// <summary>
			/// Delegates to the static overload that takes a connector, passing this mapper's own
			/// connector.
			/// </summary>
			public int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing)
				=> TryGetWorkflowTemplateIdId(templateId, createIfMissing, m_connector);

			/// <summary>
			/// Transactions begun on this connector are visible to the Transaction checks above,
			/// which is how nested calls join an outer transaction.
			/// </summary>
			private readonly DbConnector m_connector;
		}
	}
}
